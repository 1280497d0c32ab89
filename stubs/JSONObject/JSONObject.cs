// Stand-in for the JSONObject library (global JSONObject), handed on to Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    readonly JToken token;

    JSONObject(JToken t) { token = t; }

    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        token = string.IsNullOrWhiteSpace(str) ? JValue.CreateNull() : JToken.Parse(str);
    }

    public int Count => token is JContainer c ? c.Count : 0;
    public List<string> keys => (token as JObject)?.Properties().Select(p => p.Name).ToList();
    public JSONObject this[string name] => token is JObject o && o.ContainsKey(name) ? new JSONObject(o[name]) : null;
    public override string ToString() => token.ToString(Newtonsoft.Json.Formatting.None);
}
