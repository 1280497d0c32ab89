// Stand-in for the analytics SDKs (Firebase.Analytics, GameAnalyticsSDK, AppsFlyer, UnityEngine.Analytics): each prints the event.
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal string text;
        public Parameter(string parameterName, string parameterValue) { text = parameterName + "=" + parameterValue; }
        public Parameter(string parameterName, long parameterValue) : this(parameterName, parameterValue.ToString()) { }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up", ParameterLevel = "level";
        public static bool Enabled { get; private set; }

        public static void SetAnalyticsCollectionEnabled(bool enabled) { Enabled = enabled; Print("collection " + (enabled ? "on" : "off")); }
        public static void SetUserId(string userId) => Print("user " + userId);
        public static void LogEvent(string name, string parameterName, long parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        /// <summary>
        /// Events only go to the host log, with none of the name or parameter limits that Firebase
        /// Analytics applies.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters) => Print(name + " " + string.Join(" ", parameters.Select(p => p.text)));

        static void Print(string s) => UnityEngine.Host.Log("Firebase: " + s.TrimEnd());
    }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
            => UnityEngine.Host.Log("GameAnalytics: progression " + progressionStatus + " " + progression01);

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
            => UnityEngine.Host.Log("GameAnalytics: business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
    }
}

public static class AppsFlyer
{
    public static void trackEvent(string eventName, string eventValue) => UnityEngine.Host.Log("AppsFlyer: " + eventName + " " + eventValue);
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Host.Log("UnityAnalytics: " + customEventName);
    }
}
