// Stand-in for the AppsFlyer Unity SDK: prints the key, user, launch and events it is given. Not
// the SDK's code.
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) => Debug.Log($"AppsFlyer.setAppsFlyerKey({key})");
    public static void setCustomerUserID(string id) => Debug.Log($"AppsFlyer.setCustomerUserID({id})");
    public static void trackAppLaunch() => Debug.Log("AppsFlyer.trackAppLaunch()");
    public static void trackEvent(string eventName, string value) => Debug.Log($"AppsFlyer.trackEvent({eventName}, {value})");
}
