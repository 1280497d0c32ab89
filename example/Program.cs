using System;
using System.Text;
using UnityEngine;

// The start: builds the main scene and plays it from typed commands on stdin, one a line;
// --ios makes the host an iPhone; with --level N it shows the level preview tool's layout of that level instead.
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Reset();
        if (Array.IndexOf(args, "--ios") >= 0)
            Application.platform = RuntimePlatform.IPhonePlayer;
        int i = Array.IndexOf(args, "--level");
        if (i >= 0)
        {
            Console.Write(Preview(int.Parse(args[i + 1])));
            return;
        }
        MainScene.Build();
        Console.Write(Player.Do("wait 0.5"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Console.Write(Player.Do(line));
        }
    }

    // The sprites that Level laid out for level n: path, texture, position.
    public static string Preview(int n)
    {
        var sb = new StringBuilder();
        var log = Host.Log;
        Host.Log = s => sb.AppendLine(s);
        Level lv;
        try { lv = MainScene.BuildLevel(n); }
        finally { Host.Log = log; }
        if (!lv) return "no level " + n + " in Resources/Levels\n";
        sb.AppendLine("Level " + n + ": " + lv.curData.question + " (emoji settings: " + lv.shortNames.Count + " names)");
        foreach (var g in Host.Objects)
        {
            var r = g.GetComponent<SpriteRenderer>();
            if (!r) continue;
            var p = g.transform.position;
            sb.AppendLine($"{Player.Path(g, lv.transform)} sprite:{(r.sprite && r.sprite.texture ? r.sprite.texture.name : "none")} at ({p.x},{p.y})");
        }
        return sb.ToString();
    }
}
