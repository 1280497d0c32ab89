// Stand-in for the LeanTween tween library: tweens of position, scale, colour and sprite frames, advanced by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInSine, easeOutSine, easeInOutSine, easeOutBounce, easeInBack, easeOutBack, once, clamp, pingPong }

public class LTDescr
{
	internal GameObject g;
	internal float time, delay, passed;
	internal int legs = 1, frames;
	internal bool pp, started, destroy;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action init, done;
	internal Action<float> apply;
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setEaseOutBounce() => setEase(LeanTweenType.easeOutBounce);
	public LTDescr setLoopPingPong(int loops = -1) { pp = true; legs = loops < 1 ? -1 : loops * 2; return this; }
	public LTDescr setLoopOnce() { pp = false; legs = 1; return this; }
	public LTDescr setOnComplete(Action onComplete) { done = onComplete; return this; }
	public LTDescr setDestroyOnComplete(bool doesDestroy) { destroy = doesDestroy; return this; }
	public LTDescr setFrameRate(float frameRate) { time = frames / frameRate; return this; }

	internal bool Tick(float dt)
	{
		if (!g) return true;
		passed += dt;
		float t = passed - delay;
		if (t < 0) return false;
		if (!started) { started = true; init?.Invoke(); }
		int leg = time > 0 ? (int)Math.Min(t / time, int.MaxValue) : int.MaxValue;
		bool end = legs > 0 && leg >= legs;
		float f = end ? (pp ? 0 : 1) : t / time - leg;
		if (!end && pp && leg % 2 == 1) f = 1 - f;
		apply(Ease(f));
		return end;
	}
	/// <summary>
	/// Only easeInQuad, easeInOutQuad and easeOutBounce are shaped here; every other type, such as
	/// easeOutQuad or easeOutBack, runs linearly, unlike LeanTween, which implements each one.
	/// </summary>
	float Ease(float r) => ease switch
	{
		LeanTweenType.easeInQuad => r * r,
		LeanTweenType.easeInOutQuad => r < .5f ? 2 * r * r : -1 + (4 - 2 * r) * r,
		LeanTweenType.easeOutBounce => r < 1 / 2.75f ? 7.5625f * r * r : r < 2 / 2.75f ? 7.5625f * (r -= 1.5f / 2.75f) * r + .75f
			: r < 2.5f / 2.75f ? 7.5625f * (r -= 2.25f / 2.75f) * r + .9375f : 7.5625f * (r -= 2.625f / 2.75f) * r + .984375f,
		_ => r
	};
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new();
	static LTDescr Add<V>(GameObject g, float time, Func<V> get, Action<V> set, V to, Func<V, V, float, V> lerp)
	{
		var d = new LTDescr { g = g, time = time };
		V from = default;
		d.init = () => from = get();
		d.apply = r => set(lerp(from, to, r));
		tweens.Add(d);
		return d;
	}
	static LTDescr V3(GameObject g, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to) => Add(g, time, get, set, to, (a, b, r) => a + (b - a) * r);
	static LTDescr F(GameObject g, float time, Func<float> get, Action<float> set, float to) => Add(g, time, get, set, to, (a, b, r) => a + (b - a) * r);
	static LTDescr Col(GameObject g, float time, bool text, Color to)
	{
		Graphic gr = text ? g.GetComponent<Text>() : g.GetComponent<Graphic>();
		var s = g.GetComponent<SpriteRenderer>();
		Color from = default;
		var d = new LTDescr { g = g, time = time };
		d.init = () => from = gr ? gr.color : s ? s.color : Color.white;
		d.apply = r => { var c = Color.LerpUnclamped(from, to, r); if (gr) gr.color = c; else if (s) s.color = c; };
		tweens.Add(d);
		return d;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { var t = gameObject.transform; return V3(gameObject, time, () => t.position, v => t.position = v, to); }
	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) => V3(rectTrans.gameObject, time, () => rectTrans.anchoredPosition3D, v => rectTrans.anchoredPosition3D = v, to);
	public static LTDescr moveX(GameObject gameObject, float to, float time) { var t = gameObject.transform; return F(gameObject, time, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), to); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { var t = gameObject.transform; return F(gameObject, time, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), to); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { var t = gameObject.transform; return V3(gameObject, time, () => t.localScale, v => t.localScale = v, to); }
	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) => scale(rectTrans.gameObject, to, time);
	public static LTDescr scaleX(GameObject gameObject, float to, float time) { var t = gameObject.transform; return F(gameObject, time, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), to); }
	public static LTDescr scaleY(GameObject gameObject, float to, float time) { var t = gameObject.transform; return F(gameObject, time, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), to); }
	public static LTDescr color(RectTransform rectTrans, Color to, float time) => Col(rectTrans.gameObject, time, false, to);
	public static LTDescr textColor(RectTransform rectTrans, Color to, float time) => Col(rectTrans.gameObject, time, true, to);
	public static LTDescr play(RectTransform rectTransform, Sprite[] sprites)
	{
		var img = rectTransform.GetComponent<Image>();
		var d = new LTDescr { g = rectTransform.gameObject, frames = sprites.Length, time = sprites.Length / 30f, legs = -1 };
		d.apply = f => { if (img && sprites.Length > 0) img.sprite = sprites[Math.Min(sprites.Length - 1, (int)(f * sprites.Length))]; };
		tweens.Add(d);
		return d;
	}
	public static void cancel(GameObject gameObject) => tweens.RemoveAll(d => ReferenceEquals(d.g, gameObject));
	public static bool isTweening(GameObject gameObject) => tweens.Exists(d => ReferenceEquals(d.g, gameObject));

	internal static void Reset() => tweens.Clear();
	internal static void Update()
	{
		foreach (var d in tweens.ToArray())
		{
			if (!tweens.Contains(d)) continue;
			bool end;
			try { end = d.Tick(Time.deltaTime); }
			catch (Exception e) { Debug.LogException(e); end = true; }
			if (!end) continue;
			tweens.Remove(d);
			try { d.done?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
			if (d.destroy && d.g) UnityEngine.Object.Destroy(d.g);
		}
	}
}
