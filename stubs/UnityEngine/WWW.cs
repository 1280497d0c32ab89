// Stand-in for Unity's engine (UnityEngine): WWW downloads (real GET of http(s) and file URLs) and forms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
namespace UnityEngine;

public class WWW : CustomYieldInstruction
{
	volatile bool d;
	byte[] b;
	string err;
	public WWW(string url)
	{
		Task.Run(async () =>
		{
			try
			{
				var u = new Uri(url);
				if (u.IsFile) b = File.ReadAllBytes(u.LocalPath);
				else
				{
					using var h = new HttpClient();
					var r = await h.GetAsync(u);
					b = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e.Message; }
			d = true;
		});
	}
	public string error => d ? err : null;
	public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(d && b != null ? b : Array.Empty<byte>());
	public override bool keepWaiting => !d;
	public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
}

public class WWWForm
{
	public readonly Dictionary<string, string> fields = new();
	public readonly Dictionary<string, byte[]> files = new();
	public void AddField(string fieldName, string value) => fields[fieldName] = value;
	/// <summary>
	/// This stub drops fileName and mimeType and keeps one entry per field name, while Unity's
	/// WWWForm sends both with the file part and keeps repeated fields.
	/// </summary>
	public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) => files[fieldName] = contents;
}
