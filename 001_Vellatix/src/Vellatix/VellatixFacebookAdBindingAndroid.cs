/*
 * Bridges Unity C# to an Android Java class that loads interstitial ads. Init only stores the ad
 * id and callback target in static fields, and ShowInterstitial later hands them to Java with the
 * current activity, so Init should run first. On other platforms the Java object stays null and
 * the Java calls are skipped.
 */
using UnityEngine;

namespace Vellatix
{
	public class VellatixFacebookAdBindingAndroid 
	{
		// Singleton
		private static AndroidJavaObject _jo = null;
		private static AndroidJavaObject _objActivity;
		
		/// <summary>
		/// Set only by Init and read on each show; they stay null until Init runs.
		/// </summary>
		private static string _id;
		private static string _callbackGameObjectName;
		private static string _callbackFailMethod;

		// Empty constructor
		public VellatixFacebookAdBindingAndroid ()
		{
		}
		
		// Retrieving the Singleton class and store it in a hidden variable
		static VellatixFacebookAdBindingAndroid ()
		{
			// The static constructor runs once, so the Java object is created at most once per app
			// run.
			if (Application.platform != RuntimePlatform.Android)
				return;
			_jo = new AndroidJavaObject("com.vellatix.facebookads.VellatixFacebookAds");
		}


        private static void init(string id, string callbackGameObjectName, string callbackFailMethod) {
			_id = id;
			_callbackGameObjectName = callbackGameObjectName;
			_callbackFailMethod = callbackFailMethod;
		}


        private static void setTestDeviceHash(string hash) {
			if (_jo != null)
			{
				_jo.CallStatic("setTestDevice", hash);
			}
		}
		
		
        private static void showAd() 
        {
			if (_jo != null)
			{
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				// Fetched on every show, so the activity current at that moment is passed.
				_objActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				
				_jo.CallStatic("loadInterstitialAd", _objActivity, _id, _callbackGameObjectName, _callbackFailMethod);
			}
		}
		
		
		//***************************************************************************
		// Bridging Methods
		//***************************************************************************
		
		public static void Init(string id, string callbackGameObjectName, string callbackFailMethod) {
			init(id, callbackGameObjectName, callbackFailMethod);
		}


		public static void SetTestDeviceHash(string hash) {
			setTestDeviceHash(hash);
		}


        /// Shows an interstitial ad banner 
        public static void ShowInterstitial() {
			showAd();
		}
	}
}
