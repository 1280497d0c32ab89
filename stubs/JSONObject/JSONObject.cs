// Stand-in for the JSONObject library (global JSONObject), handed on to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

public class JSONObject
{
    readonly JToken token;

    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        token = string.IsNullOrWhiteSpace(str) ? JValue.CreateNull() : JToken.Parse(str);
    }

    public int Count => token is JContainer c ? c.Count : 0;
}
