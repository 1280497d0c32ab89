using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Net;

public class ZUtils
{
    public string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;

        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are limiting the array to 80 so we don't have
                        //to parse the entire html document feel free to 
                        //adjust (probably stay under 300)
                        char[] cs = new char[80];
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }

        return html;
    }
    void Start()
    {
        string htmlText = GetHtmlFromUri("http://google.com");
        if (htmlText == string.Empty)
        {
            //No connection
        }
        else if (!htmlText.Contains("schema.org/WebPage"))
        {
            //Redirecting since the beginning of googles html contains that 
            //phrase and it was not found
        }
    }
    private IEnumerator checkInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("http://google.com");

        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

}
