// Stand-in for Prime31's Facebook plug-in for Android: prints the app events it is given. Not the
// plug-in's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FacebookAndroid
{
    public static void logEvent(string eventName, double valueToSum, Dictionary<string, object> parameters)
        => Debug.Log($"FacebookAndroid.logEvent({eventName}, {valueToSum}, {string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))})");
}
