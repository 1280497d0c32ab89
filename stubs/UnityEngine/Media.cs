// Stand-in for Unity's engine (UnityEngine): textures (real PNG in and out), sprites, sound and animation state.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;
namespace UnityEngine;

public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

public class Texture : Object
{
	public int width { get; protected set; }
	public int height { get; protected set; }
}

public class Texture2D : Texture
{
	internal byte[] px;
	static Texture2D white;
	public static Texture2D whiteTexture => white ??= new Texture2D(4, 4) { name = "UnityWhite" }.Fill(255);
	public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
	public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
	{
		this.width = width; this.height = height;
		px = new byte[width * height * 4];
	}
	Texture2D Fill(byte v) { for (int i = 0; i < px.Length; i++) px[i] = (i & 3) == 3 ? (byte)255 : v; return this; }
	/// <summary>
	/// Fills every pixel with opaque black and ignores the source rect and destination; Unity
	/// copies pixels from the active render target.
	/// </summary>
	public void ReadPixels(Rect source, int destX, int destY) => Fill(0);
	public void Apply() { }
	public byte[] EncodeToPNG()
	{
		using var s = new MemoryStream();
		new ImageWriter().WritePng(px, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s);
		return s.ToArray();
	}
	public bool LoadImage(byte[] data)
	{
		try
		{
			var r = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			width = r.Width; height = r.Height; px = r.Data;
			return true;
		}
		catch { return false; }
	}
}

public class Sprite : Object
{
	public Texture2D texture { get; private set; }
	public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) => new() { texture = texture, name = texture?.name };
}

public class SpriteRenderer : Behaviour
{
	public Sprite sprite;
	public Color color = Color.white;
}

public class AudioClip : Object
{
	public float length { get; internal set; }
}

public class AudioSource : Behaviour
{
	public AudioClip clip;
	public bool loop;
	double start = -1;
	public bool isPlaying => clip && start >= 0 && (loop || Time.U < start + clip.length);
	public void Play() => start = Time.U;
	public void Stop() => start = -1;
}

public class Animator : Behaviour
{
	/// <summary>
	/// Does nothing in this stub; Unity switches the animator to the named state.
	/// </summary>
	public void Play(string stateName, int layer = -1, float normalizedTime = 0) { }
}
