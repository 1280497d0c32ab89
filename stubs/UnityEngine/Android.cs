// Stand-in for Unity's engine (UnityEngine): the Android Java bridge as a device that prints started activities.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine;

public class AndroidJavaObject
{
	public readonly string className;
	public readonly Dictionary<string, object> fields = new(), extras = new();
	public AndroidJavaObject(string className, params object[] args)
	{
		this.className = className;
		if (args.Length > 0) fields["value"] = args[0];
	}
	static T As<T>(object v) => v is T t ? t : default;
	public void Call(string methodName, params object[] args) => Call<object>(methodName, args);
	public T Call<T>(string methodName, params object[] args)
	{
		// Only logs the intent here; nothing is launched.
		if (methodName == "startActivity") Host.Log("Android startActivity: " + args[0]);
		if (methodName == "putExtra") { extras[args[0] + ""] = args[1]; return As<T>(this); }
		if (methodName.StartsWith("set") && args.Length == 1) { fields[methodName[3..].ToLower()] = args[0]; return As<T>(this); }
		return As<T>(fields.GetValueOrDefault(methodName.StartsWith("get") ? methodName[3..].ToLower() : methodName));
	}
	public T GetStatic<T>(string fieldName)
	{
		// ACTION_ and EXTRA_ constants are built from the field name, and currentActivity is a new
		// object on each read rather than the running activity.
		return As<T>(fieldName == "currentActivity" ? new AndroidJavaObject("android.app.Activity")
			: fieldName.StartsWith("ACTION_") ? "android.intent.action." + fieldName[7..]
			: fieldName.StartsWith("EXTRA_") ? "android.intent.extra." + fieldName[6..]
			: fields.GetValueOrDefault(fieldName));
	}
	public T CallStatic<T>(string methodName, params object[] args)
	{
		if (methodName == "parse") return As<T>(new AndroidJavaObject(className, args[0]));
		if (methodName != "createChooser") return default;
		var c = new AndroidJavaObject("android.content.Intent");
		c.fields["action"] = "android.intent.action.CHOOSER";
		c.extras["android.intent.extra.INTENT"] = args[0];
		c.extras["android.intent.extra.TITLE"] = args[1];
		return As<T>(c);
	}
	public override string ToString() => className == "android.content.Intent"
		? "Intent { " + string.Join(", ", fields.Concat(extras).Select(f => f.Key + "=" + f.Value)) + " }"
		: fields.TryGetValue("value", out var v) ? v + "" : className;
}

public class AndroidJavaClass : AndroidJavaObject
{
	public AndroidJavaClass(string className) : base(className) { }
}
