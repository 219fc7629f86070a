/*
 * Wraps native iOS interstitial ad functions linked into the app, calling them only on the iPhone
 * player so other platforms do nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public static class MobileCoreBindingIOS
{
	/// <summary>
	/// "__Internal" binds to symbols statically linked into the iOS build rather than to a separate
	/// library.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _initMobileCore(string hash,bool debug);

	[DllImport("__Internal")]
	private static extern void _showInterstitialAdMobileCore();

	[DllImport("__Internal")]
	private static extern bool _isInterstitialAdMobileCoreReady();

    public static void Init(string hash,bool debug)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			_initMobileCore(hash,debug);
        }
    }

    public static void Show()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			_showInterstitialAdMobileCore();
        }
    }

    public static bool IsReady
    {
        get
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return _isInterstitialAdMobileCoreReady();
            }
            // Off iOS the ad is always reported as not ready, so callers never attempt a native
            // call.
            return false;
        }
    }

}
