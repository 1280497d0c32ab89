/*
 * Sends one Firebase Analytics event named by category, with the action and value as its two
 * parameters.
 */
using Firebase.Analytics;

public static class AnalyticsManager
{
    public static void LogEvent(string category, string action, long value)
    {
        FirebaseAnalytics.LogEvent(category, new Parameter("action", action), new Parameter("value", value));
    }
}
