// Stand-in for Prime31's Flurry plug-in for Android: prints the session, user and events it is
// given. Not the plug-in's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool a, bool b) => Debug.Log($"FlurryAndroid.onStartSession({apiKey}, {a}, {b})");
    public static void setUserID(string userId) => Debug.Log($"FlurryAndroid.setUserID({userId})");
    public static void logEvent(string eventName) => Debug.Log($"FlurryAndroid.logEvent({eventName})");
    public static void logEvent(string eventName, Dictionary<string, string> parameters)
        => Debug.Log($"FlurryAndroid.logEvent({eventName}, {string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))})");
}
