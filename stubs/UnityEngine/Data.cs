// Stand-in for Unity's engine (UnityEngine): saved preferences, JSON, resources and text assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
namespace UnityEngine;

public static class PlayerPrefs
{
	static Dictionary<string, object> d = new();
	static string F => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
	static PlayerPrefs() => Load();
	internal static void Load()
	{
		d = new();
		if (File.Exists(F))
			foreach (var p in JObject.Parse(File.ReadAllText(F)).Properties())
				d[p.Name] = p.Value.Type switch { JTokenType.Integer => (int)p.Value, JTokenType.Float => (float)p.Value, _ => (string)p.Value };
	}
	public static void Save() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(F, JsonConvert.SerializeObject(d, Formatting.Indented)); }
	/// <summary>
	/// Writes the file on every changed value, where Unity keeps changes in memory until Save or
	/// quit.
	/// </summary>
	static void Set(string k, object v) { if (d.TryGetValue(k, out var o) && Equals(o, v)) return; d[k] = v; Save(); }
	public static void SetInt(string key, int value) => Set(key, value);
	public static void SetString(string key, string value) => Set(key, value);
	public static int GetInt(string key, int defaultValue = 0) => d.TryGetValue(key, out var o) && o is int i ? i : defaultValue;
	public static string GetString(string key, string defaultValue = "") => d.TryGetValue(key, out var o) && o is string s ? s : defaultValue;
	public static bool HasKey(string key) => d.ContainsKey(key);
	public static void DeleteKey(string key) { d.Remove(key); Save(); }
	public static void DeleteAll() { d.Clear(); Save(); }
}

public static class JsonUtility
{
	static readonly JsonSerializerSettings S = new() { ContractResolver = new R() };
	public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, S);
	public static string ToJson(object obj, bool prettyPrint = false) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, S);
	class R : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type t) =>
			t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Ok(f.FieldType)).Cast<MemberInfo>().ToList();
		protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms) { var p = base.CreateProperty(m, ms); p.Readable = p.Writable = true; return p; }
		static bool Ok(Type t) => t.IsArray ? Ok(t.GetElementType())
			: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Ok(t.GetGenericArguments()[0])
			: t.IsPrimitive || t.IsEnum || t == typeof(string) || !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
	}
}

public static class Resources
{
	internal static readonly Dictionary<string, Object> cache = new();
	public static Object Load(string path)
	{
		if (cache.TryGetValue(path, out var o)) return o;
		// Reads files beside the program rather than built assets, and only .json, .txt and .png
		// files are recognised.
		var b = Path.Combine(AppContext.BaseDirectory, "Resources", path);
		var f = new[] { ".json", ".txt" }.Select(x => b + x).FirstOrDefault(File.Exists);
		if (f != null) o = new TextAsset(File.ReadAllText(f));
		else if (File.Exists(b + ".png")) { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(b + ".png")); o = t; }
		if (o != null) o.name = Path.GetFileName(path);
		return cache[path] = o;
	}
	public static T Load<T>(string path) where T : Object => Load(path) as T;
	/// <summary>
	/// Does nothing here, so the cache keeps every loaded asset alive.
	/// </summary>
	public static void UnloadUnusedAssets() { }
}

public class TextAsset : Object
{
	public TextAsset() : this("") { }
	public TextAsset(string text) => this.text = text;
	public string text { get; }
	public override string ToString() => text;
}
