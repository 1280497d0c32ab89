// Stand-in for Unity's engine (UnityEngine): the host that runs the frame loop, time, input, layout and 2D raycasts.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine;

public static class Host
{
	public static float FrameTime = 1f / 30f;
	public static Action<string> Log = Console.WriteLine;
	internal static readonly List<Transform> roots = new();
	internal static readonly List<Coroutine> cos = new();
	internal static readonly List<Inv> invokes = new();
	internal static readonly List<Object> doomed = new();
	internal static readonly List<Action> later = new();
	internal static bool building;
	const double Eps = 1e-6;

	public static void Reset()
	{
		foreach (var t in roots) Forget(t.gameObject);
		roots.Clear(); cos.Clear(); invokes.Clear(); later.Clear(); doomed.Clear(); building = false;
		LeanTween.Reset();
		Time.T = Time.U = 0; Time.frameCount = 0; Time.timeScale = 1; Time.dt = FrameTime;
		Input.down = Input.held = Input.up = false; Input.keys.Clear(); Input.pos = default;
		Application.Init(); PlayerPrefs.Load(); Resources.cache.Clear(); Random.InitState(1);
		EventSystems.EventSystem.current = null; Social.Reset();
	}
	static void Forget(GameObject g) { g.dead = true; foreach (var c in g.comps) c.dead = true; foreach (var k in g.rt.kids) Forget(k.gameObject); }

	public static void BeginScene() => building = true;
	public static void EndScene() { building = false; foreach (var t in roots.ToArray()) Life.Activate(t.gameObject); }
	public static void MakePrefab(GameObject go) { go.prefab = true; foreach (var k in go.rt.kids) MakePrefab(k.gameObject); }

	public static IEnumerable<GameObject> Objects => Live();
	internal static List<GameObject> Live(bool activeOnly = false) { var l = new List<GameObject>(); foreach (var t in roots) Walk(t, l, activeOnly); return l; }
	// Destroyed objects are out of the tree, so pruning inactive subtrees leaves the activeInHierarchy ones.
	static void Walk(Transform t, List<GameObject> l, bool activeOnly) { if (t.gameObject.prefab || activeOnly && !t.gameObject.self) return; l.Add(t.gameObject); foreach (var k in t.kids) Walk(k, l, activeOnly); }
	internal static List<GameObject> Active() => Live(true);
	static List<MonoBehaviour> Scripts() => Active().SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
	static void Each(string msg) { foreach (var m in Scripts()) if (m.on && m.started && !m.dead) Life.Msg(m, msg); }

	public static void Frame()
	{
		Time.frameCount++; Time.dt = FrameTime * Time.timeScale;
		foreach (var m in Scripts()) if (m.on && !m.started && !m.dead) { m.started = true; Life.Msg(m, "Start"); }
		foreach (var g in Active()) if (g.GetComponent<UI.HorizontalLayoutGroup>() is { enabled: true } h) h.Lay();
		Each("Update");
		foreach (var a in later.ToArray()) { later.Remove(a); try { a(); } catch (Exception e) { Debug.LogException(e); } }
		foreach (var i in invokes.ToArray())
			if (invokes.Contains(i) && Time.T >= i.t - Eps)
			{
				invokes.Remove(i);
				if (i.b.dead) continue;
				if (Life.Find(i.b.GetType(), i.m) is { } f) Life.Call(i.b, f);
				else Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.m + " couldn't be called.");
			}
		foreach (var c in cos.ToArray())
			if (!c.done && !c.eof && c.frame < Time.frameCount && (c.wait != null ? c.wait.done : Time.T >= c.until - Eps)) Co.Step(c);
		Each("LateUpdate");
		LeanTween.Update();
		foreach (var c in cos.ToArray()) if (!c.done && c.eof) Co.Step(c);
		foreach (var d in doomed.ToArray()) { doomed.Remove(d); Life.Kill(d); }
		Time.T += Time.dt; Time.U += FrameTime;
		Input.down = Input.up = false; Input.keys.Clear();
	}
	public static void Run(float seconds) { for (double u = 0; u < seconds - Eps; u += FrameTime) Frame(); }
	public static void Mouse(Vector3 position, bool down, bool held, bool up) { Input.pos = position; Input.down = down; Input.held = held; Input.up = up; }
	public static void PressKey(KeyCode key) => Input.keys.Add(key);
	public static void Later(Action answer) => later.Add(answer); // an outside service's answer, on the next frame
}

public static class Time
{
	internal static double T, U;
	internal static float dt = 1f / 30;
	public static float timeScale = 1;
	public static int frameCount;
	public static float time => (float)T;
	public static float deltaTime => dt;
}

public static class Input
{
	internal static Vector3 pos;
	internal static bool down, held, up;
	internal static readonly HashSet<KeyCode> keys = new();
	public static bool multiTouchEnabled = true;
	public static Vector3 mousePosition => pos;
	/// <summary>
	/// Only button 0 ever reports a press here; Unity also reports the right and middle buttons.
	/// </summary>
	public static bool GetMouseButtonDown(int button) => button == 0 && down;
	public static bool GetMouseButton(int button) => button == 0 && held;
	public static bool GetMouseButtonUp(int button) => button == 0 && up;
	public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
}

public class Collider2D : Behaviour
{
	public Vector2 offset;
	/// <summary>
	/// Tests an axis-aligned box sized by BoxCollider2D.size, or by the RectTransform's sizeDelta
	/// when that size is zero, and ignores rotation and scale, which Unity's colliders follow.
	/// </summary>
	internal bool Holds(Vector2 p)
	{
		var s = this is BoxCollider2D b && b.size != Vector2.zero ? b.size : ((RectTransform)transform).sizeDelta;
		var c = (Vector2)transform.position + offset;
		return Math.Abs(p.x - c.x) <= s.x / 2 && Math.Abs(p.y - c.y) <= s.y / 2;
	}
}
public class BoxCollider2D : Collider2D { public Vector2 size; }

public struct RaycastHit2D
{
	public Collider2D collider;
	public Transform transform => collider ? collider.transform : null;
	public static implicit operator bool(RaycastHit2D h) => h.collider;
}

public static class Physics2D
{
	/// <summary>
	/// Ignores direction and only tests whether origin lies inside an enabled collider on an active
	/// object, keeping the last match in tree order; Unity casts along the direction and returns
	/// the nearest hit.
	/// </summary>
	public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
	{
		Collider2D hit = null;
		foreach (var g in Host.Active())
			foreach (var c in g.comps) if (c is Collider2D k && k.en && k.Holds(origin)) hit = k;
		return new RaycastHit2D { collider = hit };
	}
}
