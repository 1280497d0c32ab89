// Stand-in for Unity's engine (UnityEngine): values, math, platform facts, attributes and logging.
using System;
using System.IO;
namespace UnityEngine;

[Serializable]
public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero => default;
	public float magnitude => MathF.Sqrt(x * x + y * y);
	public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
	public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
	public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
	public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
	public override bool Equals(object o) => o is Vector2 v && this == v;
	public override int GetHashCode() => HashCode.Combine(x, y);
	public override string ToString() => $"({x:F1}, {y:F1})";
}

[Serializable]
public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => default;
	public static Vector3 one => new(1, 1, 1);
	public static Vector3 up => new(0, 1, 0);
	public static Vector3 down => new(0, -1, 0);
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public override bool Equals(object o) => o is Vector3 v && this == v;
	public override int GetHashCode() => HashCode.Combine(x, y, z);
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

[Serializable]
public struct Quaternion
{
	/// <summary>
	/// Keeps only Euler angles, so the default value is the identity; in Unity a default Quaternion
	/// has four zero components and is not the identity.
	/// </summary>
	internal Vector3 e;
	public static Quaternion identity => default;
}

[Serializable]
public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new(1, 1, 1);
	public static Color clear => new(0, 0, 0, 0);
	public static Color gray => new(.5f, .5f, .5f);
	public static Color red => new(1, 0, 0);
	public static Color LerpUnclamped(Color x, Color y, float t) => new(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
	public static bool operator ==(Color x, Color y) => MathF.Abs(x.r - y.r) + MathF.Abs(x.g - y.g) + MathF.Abs(x.b - y.b) + MathF.Abs(x.a - y.a) < 1e-4f;
	public static bool operator !=(Color x, Color y) => !(x == y);
	public static implicit operator Color(Color32 c) => new(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	public override bool Equals(object o) => o is Color c && this == c;
	public override int GetHashCode() => HashCode.Combine(r, g, b, a);
	public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

[Serializable]
public struct Color32
{
	public byte r, g, b, a;
	public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	static byte B(float f) => (byte)MathF.Round(Math.Clamp(f, 0, 1) * 255);
	public static implicit operator Color32(Color c) => new(B(c.r), B(c.g), B(c.b), B(c.a));
}

[Serializable]
public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Mathf
{
	public static float Floor(float f) => MathF.Floor(f);
	public static float Round(float f) => MathF.Round(f);
	public static int Max(int a, int b) => Math.Max(a, b);
}

public static class Random
{
	/// <summary>
	/// Starts from a fixed seed of 1, so every run draws the same numbers; Unity seeds its
	/// generator differently at each launch.
	/// </summary>
	static System.Random r = new(1);
	public static void InitState(int seed) => r = new(seed);
	public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
	/// <summary>
	/// Can return min but never max, since NextDouble stays below 1; Unity's float Range may also
	/// return max.
	/// </summary>
	public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
}

public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319 }
public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class HideInInspector : Attribute { }
public class SerializeField : Attribute { }
public class ExecuteInEditMode : Attribute { }

public static class Screen
{
	/// <summary>
	/// Fixed sizes in this stub; Unity reports the real screen.
	/// </summary>
	public static int width = 720, height = 1280;
}

public static class Application
{
	public static RuntimePlatform platform;
	public static bool isEditor;
	public static string identifier = "com.emoji.game", productName = "Emoji Puzzle", version = "1.0";
	public static string persistentDataPath { get; private set; }
	static Application() => Init();
	internal static void Init()
	{
		// Always Android in this stub; Unity reports the platform it actually runs on.
		platform = RuntimePlatform.Android;
		var p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
		persistentDataPath = string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/EmojiGame") : p;
		Directory.CreateDirectory(persistentDataPath);
	}
	/// <summary>
	/// Only logs the request; Unity opens the link.
	/// </summary>
	public static void OpenURL(string url) => Host.Log("Phone opens " + url);
	public static void Quit() => Host.Log("Phone closes the app (Application.Quit)");
}

public static class SystemInfo
{
	public static string deviceUniqueIdentifier = "emoji-device-0001";
}

public static class Debug
{
	public static void Log(object message) => Host.Log(message?.ToString() ?? "Null");
	public static void LogError(object message) => Host.Log("Error: " + message);
	public static void LogException(Exception e) => Host.Log("Exception: " + e);
}
