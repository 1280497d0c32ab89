// Stand-in for Unity's engine (UnityEngine): objects, components, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
namespace UnityEngine;
#pragma warning disable CS0660, CS0661

public class Object
{
	static int ids;
	int id = ++ids;
	string n;
	internal bool dead;
	public virtual string name { get => n; set => n = value; }
	public override string ToString() => name + " (" + GetType().FullName + ")";
	static bool Nul(Object o) => o is null || o.dead;
	public static implicit operator bool(Object o) => !Nul(o);
	public static bool operator ==(Object a, Object b) => Nul(a) ? Nul(b) : ReferenceEquals(a, b);
	public static bool operator !=(Object a, Object b) => !(a == b);

	public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null, default);
	public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => Clone(original, parent, worldPositionStays, null, default);
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => Clone(original, parent, true, position, rotation);
	public static void Destroy(Object obj) { if (obj) Host.doomed.Add(obj); }
	public static void DestroyImmediate(Object obj) => Life.Kill(obj);
	/// <summary>
	/// Does nothing, as this stub never loads scenes; Unity keeps the object alive across scene
	/// loads.
	/// </summary>
	public static void DontDestroyOnLoad(Object target) { }
	public static Object FindObjectOfType(Type t) => Host.Active().SelectMany(g => g.comps.Cast<Object>().Prepend(g)).FirstOrDefault(t.IsInstanceOfType);
	public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static T Clone<T>(T o, Transform parent, bool world, Vector3? pos, Quaternion rot) where T : Object
	{
		if (o is not GameObject && o is not Component)
		{
			var a = (Object)((Object)o).MemberwiseClone();
			a.id = ++ids; a.name = o.name + "(Clone)";
			return (T)a;
		}
		var src = o as GameObject ?? ((Component)(Object)o).gameObject;
		var map = new Dictionary<Object, Object>();
		var pairs = new List<(Component s, Component d)>();
		var g = Copy(src, null, map, pairs);
		// Copies every instance field declared below MonoBehaviour, Behaviour or Component,
		// private and non-serialized ones included; Unity's Instantiate copies only serialized
		// fields.
		foreach (var (s, d) in pairs)
			for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(All)) f.SetValue(d, Map(f.GetValue(s), map));
		g.name = src.name + "(Clone)";
		var tr = g.rt;
		if (parent != null) tr.Move(parent);
		if (pos is Vector3 p) { tr.position = p; tr.e = rot.e; }
		else if (parent == null || world) tr.position = src.transform.position;
		Life.Activate(g);
		return (T)(o is GameObject ? g : map[o]);
	}

	static GameObject Copy(GameObject s, Transform p, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
	{
		var g = new GameObject(s.name) { tag = s.tag, self = s.self };
		RectTransform t = g.rt, st = s.rt;
		if (p != null) t.Move(p);
		t.lp = st.lp; t.ls = st.ls; t.e = st.e; t.sizeDelta = st.sizeDelta;
		map[s] = g; map[st] = t;
		foreach (var c in s.comps)
			if (c is not Transform)
			{
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.gameObject = g; g.comps.Add(d); map[c] = d; pairs.Add((c, d));
				if (d is Behaviour b) b.en = ((Behaviour)c).en;
			}
		foreach (var k in st.kids) Copy(k.gameObject, t, map, pairs);
		return g;
	}

	static object Map(object v, Dictionary<Object, Object> m)
	{
		switch (v)
		{
			case Object o: return m.TryGetValue(o, out var c) ? c : o;
			case UnityEventBase e: return e.Clone(x => Map(x, m));
			case Array a when a.Rank == 1:
				var b = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < b.Length; i++) b.SetValue(Map(b.GetValue(i), m), i);
				return b;
			case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) n.Add(Map(x, m));
				return n;
			default: return v;
		}
	}
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public string tag { get => gameObject.tag; set => gameObject.tag = value; }
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = 0) => gameObject.SendMessage(methodName, value, options);
	public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);
	public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = 0) => gameObject.BroadcastMessage(methodName, parameter, options);
	public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, null, options);
}

public class Behaviour : Component
{
	internal bool en = true;
	public bool enabled { get => en; set { if (en != value) { en = value; Life.Enabled(this); } } }
}
