// Stand-in for Unity's engine (UnityEngine): game objects, their components, activation and messages.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine;

public sealed class GameObject : Object
{
	internal readonly List<Component> comps = new();
	internal readonly RectTransform rt;
	internal bool self = true, prefab;
	public string tag = "Untagged";
	public GameObject(string name = "New Game Object")
	{
		this.name = name;
		// Every object gets a RectTransform here, where Unity gives objects outside UI a plain
		// Transform.
		rt = new RectTransform { gameObject = this };
		comps.Add(rt);
		Host.roots.Add(rt);
	}
	public Transform transform => rt;
	public GameObject gameObject => this;
	public bool activeSelf => self;
	public bool activeInHierarchy => !dead && !prefab && Chain;
	internal bool Chain => self && (rt.par == null || rt.par.gameObject.Chain);
	public void SetActive(bool value)
	{
		if (self == value) return;
		bool was = activeInHierarchy;
		self = value;
		Life.Changed(this, was);
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type t)
	{
		if (typeof(Transform).IsAssignableFrom(t)) return rt;
		var c = (Component)Activator.CreateInstance(t, true);
		c.gameObject = this;
		comps.Add(c);
		if (c is MonoBehaviour m && activeInHierarchy && !Host.building) Life.Wake(m);
		return c;
	}
	public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
	public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
	void Collect<T>(List<T> l, bool all)
	{
		if (!all && !Chain) return;
		l.AddRange(comps.OfType<T>());
		foreach (var k in rt.kids) k.gameObject.Collect(l, all);
	}

	public static GameObject Find(string name)
	{
		var p = name.Trim('/').Split('/');
		return Host.Active().FirstOrDefault(g => Path(g.rt, p, p.Length - 1));
	}
	static bool Path(Transform t, string[] p, int i) => t.name == p[i] && (i == 0 || t.par != null && Path(t.par, p, i - 1));

	public void SendMessage(string methodName, object value = null, SendMessageOptions options = 0) => Msg(methodName, value, options, false);
	public void SendMessage(string methodName, SendMessageOptions options) => Msg(methodName, null, options, false);
	public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = 0) => Msg(methodName, parameter, options, true);
	public void BroadcastMessage(string methodName, SendMessageOptions options) => Msg(methodName, null, options, true);
	void Msg(string m, object v, SendMessageOptions o, bool deep)
	{
		if (Send(this, m, v, deep) == 0 && o == 0) Debug.LogError("SendMessage " + m + " has no receiver!");
	}
	static int Send(GameObject g, string m, object v, bool deep)
	{
		if (!g.activeInHierarchy) return 0;
		int n = 0;
		foreach (var c in g.comps.ToArray())
			if (c is MonoBehaviour b && !b.dead && Life.Find(b.GetType(), m) is { } f) { n++; Life.Call(b, f, v); }
		if (deep) foreach (var k in g.rt.kids.ToArray()) n += Send(k.gameObject, m, v, true);
		return n;
	}
}
