// Stand-in for the Facebook SDK (Facebook.Unity): sign-in, Graph API, app requests, app events, Canvas payments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult { string Error { get; } IDictionary<string, object> ResultDictionary { get; } string RawResult { get; } }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IPayResult : IResult { }

    class Result : ILoginResult, IGraphResult, IAppRequestResult, IPayResult
    {
        /// <summary>
        /// Never set, so no result ever reports an error, unlike the SDK, which sets it after a
        /// failed call.
        /// </summary>
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }

        public Result(JToken raw)
        {
            RawResult = raw.ToString(Formatting.None);
            ResultDictionary = Plain(raw) as Dictionary<string, object> ?? new Dictionary<string, object>();
        }

        static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return t.Select(Plain).ToList();
                case JTokenType.Integer: return t.Value<long>();
                case JTokenType.Float: return t.Value<double>();
                case JTokenType.Null: return null;
                default: return ((JValue)t).Value is bool b ? b : t.ToString();
            }
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }
        public string UserId { get; set; }
        public IEnumerable<string> Permissions { get; set; }
    }

    public static class AppEventName { public const string ActivatedApp = "fb_mobile_activate_app"; }

    public static class FB
    {
        static int ids;
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => LogAppEvent(AppEventName.ActivatedApp);

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var old = AccessToken.CurrentAccessToken?.Permissions ?? new string[0];
            // Grants every requested permission under a fixed user id without any dialog, while
            // the SDK shows a login dialog in which the user may refuse or cancel.
            var t = AccessToken.CurrentAccessToken = new AccessToken { UserId = "10000", Permissions = old.Union(permissions ?? new string[0]).ToList() };
            Host.Log("Facebook: logged in as " + t.UserId + " with " + string.Join(",", t.Permissions));
            callback?.Invoke(new Result(JObject.FromObject(new { user_id = t.UserId, granted_permissions = t.Permissions })));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            string path = query.TrimStart('/').Split('?')[0];
            JToken r;
            if (method == HttpMethod.GET)
            {
                // GET answers come from the JSON file named by FB_GRAPH_FILE, keyed by path with
                // the query string dropped, so fields are ignored; an unknown path gives an empty
                // data list instead of a Graph API call.
                string f = Environment.GetEnvironmentVariable("FB_GRAPH_FILE");
                JObject g = f != null && File.Exists(f) ? JObject.Parse(File.ReadAllText(f)) : new JObject();
                r = g[path] ?? JObject.Parse("{\"data\":[]}");
            }
            else
            {
                r = new JObject { ["id"] = (++ids).ToString() };
                Host.Log("Facebook: " + method + " " + path + (formData == null ? "" : " " + JsonConvert.SerializeObject(formData)) + " -> id " + ids);
            }
            callback?.Invoke(new Result(r));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
            => API(query, method, callback, formData.fields.Concat(formData.files.Select(f => new KeyValuePair<string, string>(f.Key, f.Value.Length + " bytes"))).ToDictionary(kv => kv.Key, kv => kv.Value));

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var list = (to ?? new string[0]).ToList();
            string id = "request" + (++ids);
            Host.Log("Facebook: app request '" + message + "' to " + string.Join(",", list) + " -> " + id);
            callback?.Invoke(new Result(JObject.FromObject(new { request = id, to = list })));
        }

        public static void LogAppEvent(string logEvent) => Host.Log("Facebook: " + logEvent);

        public static class Canvas
        {
            public static Func<string, bool> Billing = _ => false;

            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                // A payment succeeds only when Billing says so, which by default it never does, so
                // the order comes back as canceled; the SDK opens a payment dialog instead.
                bool paid = Billing(product);
                Host.Log("Facebook: pay " + product + " x" + quantity + " order " + requestId + (paid ? " -> paid" : " -> unpaid"));
                JObject r = paid
                    ? new JObject { ["payment_id"] = (++ids).ToString(), ["amount"] = "1", ["quantity"] = quantity.ToString(), ["request_id"] = requestId, ["status"] = "completed" }
                    : new JObject { ["error_code"] = 1383010, ["error_message"] = "User canceled the order." };
                callback?.Invoke(new Result(r));
            }
        }
    }
}
