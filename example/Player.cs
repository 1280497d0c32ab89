using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Typed input for the running scene: click, drag, key, wait, screen.
public static class Player
{
    public static string Do(string command)
    {
        var sb = new StringBuilder();
        var log = Host.Log;
        var con = Console.Out;
        Host.Log = s => sb.AppendLine(s);
        Console.SetOut(new StringWriter(sb));
        try
        {
            Run(command.Trim(), sb);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            Host.Log = log;
            Console.SetOut(con);
        }
        return sb.ToString();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string c, StringBuilder sb)
    {
        var p = c.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (p.Length > 0 ? p[0] : "")
        {
            case "":
                break;
            case "click":
                Click(c.Substring(5).Trim(), sb);
                break;
            case "drag":
                Drag(F(p[1]), F(p[2]), F(p[3]), F(p[4]));
                break;
            case "key":
                if (p[1] != "escape" && p[1] != "back") { sb.AppendLine("keys: escape"); break; }
                Host.PressKey(KeyCode.Escape);
                Host.Frame();
                break;
            case "wait":
                Host.Run(F(p[1]));
                break;
            case "screen":
                foreach (var g in Host.Objects)
                    if (!g.transform.parent) Show(g, 0, sb);
                break;
            default:
                sb.AppendLine("commands: click NAME | drag X1 Y1 X2 Y2 | key escape | wait SECONDS | screen");
                break;
        }
    }

    // The names from the root (or from below stop) down to the object.
    internal static string Path(GameObject g, Transform stop = null)
    {
        var s = g.name;
        for (var t = g.transform.parent; t && t != stop; t = t.parent) s = t.name + "/" + s;
        return s;
    }

    // The topmost (last drawn) active object of that name (or path suffix) with a Button or Toggle.
    static void Click(string name, StringBuilder sb)
    {
        GameObject hit = null;
        foreach (var g in Host.Objects)
        {
            var path = Path(g);
            if ((path == name || path.EndsWith("/" + name)) && g.activeInHierarchy && (g.GetComponent<Button>() || g.GetComponent<Toggle>()))
                hit = g;
        }
        if (!hit)
        {
            sb.AppendLine("no active button or toggle named " + name);
            return;
        }
        var b = hit.GetComponent<Button>();
        if (b && (!b.enabled || !b.interactable))
        {
            sb.AppendLine(name + " is not interactable: nothing happens");
            return;
        }
        try
        {
            if (b) b.onClick.Invoke();
            else hit.GetComponent<Toggle>().isOn = !hit.GetComponent<Toggle>().isOn;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        Host.Frame();
    }

    static void Drag(float x1, float y1, float x2, float y2)
    {
        Host.Mouse(new Vector3(x1, y1, 0), true, true, false);
        Host.Frame();
        for (int i = 1; i <= 4; i++)
        {
            Host.Mouse(new Vector3(x1 + (x2 - x1) * i / 4, y1 + (y2 - y1) * i / 4, 0), false, true, false);
            Host.Frame();
        }
        var end = new Vector3(x2, y2, 0);
        Host.Mouse(end, false, false, true);
        Host.Frame();
        Host.Mouse(end, false, false, false);
        Host.Frame();
    }

    static int I(float f) => (int)Math.Round(f);

    static void Show(GameObject g, int depth, StringBuilder sb)
    {
        if (!g.activeSelf) return;
        sb.Append(' ', depth * 2).Append(g.name);
        var tx = g.GetComponent<Text>();
        if (tx && !string.IsNullOrEmpty(tx.text)) sb.Append(" \"").Append(tx.text.Replace("\n", "\\n")).Append('"');
        var e = g.GetComponent<ItemEmoji>();
        var ri = g.GetComponent<RawImage>();
        if (e) sb.Append(" [emoji:").Append(ri && ri.texture ? ri.texture.name : "no picture").Append(']');
        var b = g.GetComponent<Button>();
        if (b) sb.Append(b.enabled && b.interactable ? " [button]" : " [button, not interactable]");
        var t = g.GetComponent<Toggle>();
        if (t) sb.Append(t.isOn ? " [toggle on]" : " [toggle off]");
        var im = g.GetComponent<Image>();
        if (im && im.sprite) sb.Append(" [sprite:").Append(im.sprite.name).Append(']');
        if (!e && ri && ri.texture) sb.Append(string.IsNullOrEmpty(ri.texture.name) ? " [texture]" : " [texture:" + ri.texture.name + "]");
        var c = g.GetComponent<Collider2D>();
        if (c && c.enabled)
        {
            var p = (Vector2)g.transform.position + c.offset;
            var s = c is BoxCollider2D x && x.size != Vector2.zero ? x.size : g.GetComponent<RectTransform>().sizeDelta;
            sb.Append($" collider@({I(p.x)},{I(p.y)} {I(s.x)}x{I(s.y)})");
        }
        sb.AppendLine();
        for (int i = 0; i < g.transform.childCount; i++)
            Show(g.transform.GetChild(i).gameObject, depth + 1, sb);
    }
}
