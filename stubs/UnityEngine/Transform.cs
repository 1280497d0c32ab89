// Stand-in for Unity's engine (UnityEngine): the transform hierarchy in screen pixels.
using System;
using System.Collections.Generic;
namespace UnityEngine;

public class Transform : Component
{
	internal Transform par;
	internal readonly List<Transform> kids = new();
	internal Vector3 lp, ls = Vector3.one, e;
	internal List<Transform> Sibs => par?.kids ?? Host.roots;
	public Vector3 localPosition { get => lp; set => lp = value; }
	/// <summary>
	/// World position is the sum of local positions up the parent chain, ignoring parent scale and
	/// rotation, which Unity applies.
	/// </summary>
	public Vector3 position { get => par == null ? lp : par.position + lp; set => lp = par == null ? value : value - par.position; }
	public Vector3 localScale { get => ls; set => ls = value; }
	public Transform parent { get => par; set => SetParent(value); }
	public int childCount => kids.Count;
	public Transform GetChild(int index) => kids[index];
	public void Translate(Vector3 v) => lp += v;
	public void Translate(float x, float y, float z) => lp += new Vector3(x, y, z);
	public void Rotate(float x, float y, float z) => e += new Vector3(x, y, z);
	public Transform Find(string name)
	{
		var t = this;
		foreach (var p in name.Split('/')) if ((t = t.kids.Find(k => k.name == p)) == null) break;
		return t;
	}
	public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (ReferenceEquals(t, p)) return true; return false; }
	public int GetSiblingIndex() => Sibs.IndexOf(this);
	public void SetSiblingIndex(int index) { var l = Sibs; l.Remove(this); l.Insert(Math.Clamp(index, 0, l.Count), this); }
	public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
	public void SetParent(Transform p) => SetParent(p, true);
	public void SetParent(Transform p, bool worldPositionStays)
	{
		if (p != null && p.IsChildOf(this)) return;
		var w = position;
		bool was = gameObject.activeInHierarchy;
		Move(p);
		if (worldPositionStays) position = w;
		Life.Changed(gameObject, was);
	}
	internal void Move(Transform p) { Sibs.Remove(this); par = p; Sibs.Add(this); }
}

public sealed class RectTransform : Transform
{
	public Vector2 sizeDelta;
	public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
	public Vector3 anchoredPosition3D { get => lp; set => lp = value; }
}
