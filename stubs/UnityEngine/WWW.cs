// Stand-in for Unity's engine (UnityEngine): WWW downloads (real GET/POST of http(s) and file URLs) and forms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
namespace UnityEngine;

public class WWW : CustomYieldInstruction, IDisposable
{
	volatile bool d;
	byte[] b;
	string err;
	public string url { get; }
	public WWW(string url) : this(url, (WWWForm)null) { }
	public WWW(string url, WWWForm form)
	{
		this.url = url;
		Task.Run(async () =>
		{
			try
			{
				var u = new Uri(url);
				if (u.IsFile) b = File.ReadAllBytes(u.LocalPath);
				else
				{
					using var h = new HttpClient();
					var r = form == null ? await h.GetAsync(u) : await h.PostAsync(u, form.Content());
					b = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e.Message; }
			d = true;
		});
	}
	public float progress => d ? 1 : 0;
	public string error => d ? err : null;
	public byte[] bytes => d && b != null ? b : Array.Empty<byte>();
	public string text => Encoding.UTF8.GetString(bytes);
	public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
	public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
	public override bool keepWaiting => !d;
	public void Dispose() { }
	public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
}

public class WWWForm
{
	public readonly Dictionary<string, string> fields = new();
	public readonly Dictionary<string, byte[]> files = new();
	public void AddField(string fieldName, string value) => fields[fieldName] = value;
	public void AddField(string fieldName, int i) => fields[fieldName] = i.ToString();
	public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) => files[fieldName] = contents;
	internal HttpContent Content()
	{
		if (files.Count == 0) return new FormUrlEncodedContent(fields);
		var m = new MultipartFormDataContent();
		foreach (var f in fields) m.Add(new StringContent(f.Value), f.Key);
		foreach (var f in files) m.Add(new ByteArrayContent(f.Value), f.Key, f.Key);
		return m;
	}
}
