// Stand-in for Unity's engine (UnityEngine.UI): UI graphics, controls and the row layout.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
	public Color color = Color.white;
	public virtual Texture mainTexture => Texture2D.whiteTexture;
}
public class Text : Graphic
{
	public string text = "";
}
public class Image : Graphic
{
	public Sprite sprite;
	public override Texture mainTexture => sprite ? sprite.texture : base.mainTexture;
}
public class RawImage : Graphic
{
	public Texture texture;
	public override Texture mainTexture => texture ? texture : base.mainTexture;
}

public class Selectable : MonoBehaviour
{
	public bool interactable = true;
}
public class Button : Selectable
{
	public ButtonClickedEvent onClick = new();
	public class ButtonClickedEvent : UnityEvent { }
}
public class Toggle : Selectable
{
	bool v = true;
	public ToggleEvent onValueChanged = new();
	public bool isOn { get => v; set { if (v != value) { v = value; onValueChanged.Invoke(v); } } }
	public void SetIsOnWithoutNotify(bool value) => v = value;
	public class ToggleEvent : UnityEvent<bool> { }
}
public class Slider : Selectable { }
public class ScrollRect : MonoBehaviour
{
	public RectTransform content;
	public Vector2 normalizedPosition;
	public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition.y = value; }
}
public class LayoutElement : MonoBehaviour { public bool ignoreLayout; }

public class HorizontalLayoutGroup : MonoBehaviour
{
	public float spacing;
	/// <summary>
	/// Wraps children onto new centred rows once the group's width would be exceeded; Unity's
	/// HorizontalLayoutGroup keeps every child in a single row.
	/// </summary>
	internal void Lay()
	{
		var t = (RectTransform)transform;
		var rows = new List<List<RectTransform>>();
		float x = 0, s = spacing;
		foreach (RectTransform k in t.kids)
		{
			if (!k.gameObject.activeInHierarchy || k.GetComponent<LayoutElement>() is { enabled: true, ignoreLayout: true }) continue;
			float w = k.sizeDelta.x;
			if (rows.Count == 0 || t.sizeDelta.x > 0 && x > 0 && x + w > t.sizeDelta.x) { rows.Add(new()); x = 0; }
			rows[^1].Add(k);
			x += w + s;
		}
		float y = (rows.Sum(r => r.Max(k => k.sizeDelta.y)) + s * (rows.Count - 1)) / 2;
		foreach (var r in rows)
		{
			float h = r.Max(k => k.sizeDelta.y), cx = -(r.Sum(k => k.sizeDelta.x) + s * (r.Count - 1)) / 2;
			foreach (var k in r) { k.lp = new Vector3(cx + k.sizeDelta.x / 2, y - h / 2, k.lp.z); cx += k.sizeDelta.x + s; }
			y -= h + s;
		}
	}
}
