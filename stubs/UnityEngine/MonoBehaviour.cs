// Stand-in for Unity's engine (UnityEngine): scripts, their messages, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
	internal bool awake, on, started;
	public Coroutine StartCoroutine(IEnumerator routine) => Co.Start(this, routine);
	public void StopAllCoroutines() => Co.StopAll(this);
	public void Invoke(string methodName, float time) => Host.invokes.Add(new Inv { b = this, m = methodName, t = Time.T + time });
	public static void print(object message) => Debug.Log(message);
}

sealed class Inv { internal MonoBehaviour b; internal string m; internal double t; }

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) => s = seconds; }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public abstract class CustomYieldInstruction : IEnumerator
{
	public abstract bool keepWaiting { get; }
	public object Current => null;
	public bool MoveNext() => keepWaiting;
	public void Reset() { }
}

public sealed class Coroutine : YieldInstruction
{
	internal MonoBehaviour b;
	internal IEnumerator e;
	internal bool done, eof;
	internal double until;
	internal int frame;
	internal Coroutine wait, waiter;
}

static class Co
{
	internal static Coroutine Start(MonoBehaviour b, IEnumerator e)
	{
		if (e == null) return null;
		if (!b.gameObject.activeInHierarchy)
		{
			Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
			return null;
		}
		var c = new Coroutine { b = b, e = e };
		Host.cos.Add(c);
		Step(c);
		return c;
	}
	internal static void Step(Coroutine c)
	{
		while (true)
		{
			bool more;
			try { more = c.e.MoveNext(); }
			catch (Exception x) { Debug.LogException(x); more = false; }
			if (c.done) return;
			if (!more)
			{
				Stop(c);
				if (c.waiter is { done: false } w && w.wait == c) { w.wait = null; Step(w); }
				return;
			}
			c.eof = false; c.wait = null; c.until = 0; c.frame = Time.frameCount;
			switch (c.e.Current)
			{
				case WaitForSeconds s: c.until = Time.T + s.s; return;
				case WaitForEndOfFrame: c.eof = true; return;
				case Coroutine s: if (s.done) continue; s.waiter = c; c.wait = s; return;
				case IEnumerator n:
					var s2 = Start(c.b, n);
					if (s2 == null || s2.done) continue;
					s2.waiter = c; c.wait = s2; return;
				default: return;
			}
		}
	}
	internal static void Stop(Coroutine c) { c.done = true; Host.cos.Remove(c); }
	internal static void StopAll(MonoBehaviour b) { foreach (var c in Host.cos.Where(c => ReferenceEquals(c.b, b)).ToList()) Stop(c); }
}

static class Life
{
	static readonly Dictionary<(Type, string), MethodInfo> cache = new();
	internal static MethodInfo Find(Type t, string n)
	{
		if (cache.TryGetValue((t, n), out var f)) return f;
		for (var x = t; f == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
			f = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == n && m.GetParameters().Length < 2);
		return cache[(t, n)] = f;
	}
	internal static void Call(MonoBehaviour b, MethodInfo f, object v = null) => Run(b, f, f.GetParameters().Length == 0 ? null : new[] { v });
	static void Run(MonoBehaviour b, MethodInfo f, object[] args)
	{
		try { if (f.Invoke(b, args) is IEnumerator e) b.StartCoroutine(e); }
		catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
		catch (Exception x) { Debug.LogException(x); }
	}
	internal static void Msg(MonoBehaviour b, string n) { if (Find(b.GetType(), n) is { } f && f.GetParameters().Length == 0) Run(b, f, null); }

	internal static void Activate(GameObject g)
	{
		if (Host.building || !g.activeInHierarchy) return;
		foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.dead && g.activeInHierarchy) Wake(m);
		foreach (var k in g.rt.kids.ToArray()) Activate(k.gameObject);
	}
	internal static void Wake(MonoBehaviour m)
	{
		if (!m.awake) { m.awake = true; Msg(m, "Awake"); }
		if (m.en && !m.dead && m.gameObject.activeInHierarchy) On(m);
	}
	static void On(MonoBehaviour m) { if (!m.on) { m.on = true; Msg(m, "OnEnable"); } }
	static void Off(MonoBehaviour m) { if (m.on) { m.on = false; Msg(m, "OnDisable"); } }
	internal static void Deactivate(GameObject g)
	{
		foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) { Co.StopAll(m); Off(m); }
		foreach (var k in g.rt.kids.ToArray()) if (k.gameObject.self) Deactivate(k.gameObject);
	}
	internal static void Changed(GameObject g, bool was)
	{
		bool now = g.activeInHierarchy;
		if (was && !now) Deactivate(g);
		else if (!was && now) Activate(g);
	}
	internal static void Enabled(Behaviour b)
	{
		if (b is not MonoBehaviour m || Host.building || !m.awake || !m.gameObject.activeInHierarchy) return;
		if (m.en) On(m);
		else Off(m);
	}
	/// <summary>
	/// A Transform falls through to the last branch and is only marked destroyed; Unity refuses to
	/// destroy a Transform component and leaves it in place.
	/// </summary>
	internal static void Kill(Object o)
	{
		if (!o) return;
		if (o is GameObject g)
		{
			if (g.activeInHierarchy) Deactivate(g);
			g.rt.Sibs.Remove(g.rt);
			Bury(g);
		}
		else if (o is Component c && c is not Transform)
		{
			if (c is MonoBehaviour m) { Co.StopAll(m); Off(m); End(m); }
			c.gameObject.comps.Remove(c);
			c.dead = true;
		}
		else o.dead = true;
	}
	static void End(MonoBehaviour m) { if (m.awake) Msg(m, "OnDestroy"); Host.invokes.RemoveAll(i => ReferenceEquals(i.b, m)); }
	static void Bury(GameObject g)
	{
		foreach (var c in g.comps.ToArray()) { if (c is MonoBehaviour m) { Co.StopAll(m); End(m); } c.dead = true; }
		g.dead = true;
		foreach (var k in g.rt.kids.ToArray()) Bury(k.gameObject);
	}
}
