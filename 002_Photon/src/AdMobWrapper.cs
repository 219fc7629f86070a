/*
 * Adapts AdsProvider to AdMob interstitials on Android, requesting one with the serialized key on
 * preload and showing it only when ready.
 */
using UnityEngine;

public class AdMobWrapper : AdsProvider
{
    [SerializeField]
    private string _key = null;

    public override void InitProvider()
    {
    }

    public override void PreloadFullscreen()
    {
        AdMobAndroid.requestInterstital(_key);
    }

    public override bool IsFullscreenReady()
    {
        return AdMobAndroid.isInterstitalReady();
    }

    public override void ShowFullscreen()
    {
        // If nothing has loaded, the call does nothing, so PreloadFullscreen must run first.
        if (AdMobAndroid.isInterstitalReady())
        {
            AdMobAndroid.displayInterstital();
        }
    }
}
