// Stand-in for Prime31's AdMob plug-in for Android: the interstitial calls the game makes. No ad
// ever loads here, so none is ready and showing does nothing. Not the plug-in's code.
using UnityEngine;

public static class AdMobAndroid
{
    public static void requestInterstital(string adUnitId)
    {
        Debug.Log("AdMob: interstitial requested for " + adUnitId);
    }

    public static bool isInterstitalReady()
    {
        return false;
    }

    public static void displayInterstital()
    {
    }
}
