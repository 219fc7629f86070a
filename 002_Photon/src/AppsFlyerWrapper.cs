/*
 * Forwards GAEvents to AppsFlyer. Start sets the dev key, uses the device unique identifier as the
 * customer ID and tracks the launch. While enabled, the component listens on its own Event
 * channel. FireAppsFlyerEvent broadcasts onto that channel, and OnEvent turns each event into an
 * AppsFlyer event name and value.
 */
using UnityEngine;

public class AppsFlyerWrapper : MonoBehaviour
{
    public enum EventType
    {
        Event
    }	
	
	[SerializeField]
	//Your Apps Flyer Dev Key
	private string _key;
	
	[SerializeField]
	//Your Apps Flyer App Id
	private string _appId;
	
	
	#region Unity lifecycle
	
	private void OnEnable()
	{
		Messenger.AddListener<GAEvent>(AppsFlyerWrapper.EventType.Event, OnEvent);
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener<GAEvent>(AppsFlyerWrapper.EventType.Event, OnEvent);
	}
	
	private void Start()
	{
		InitAppsFlyer();
	}
	
	#endregion

	
	#region Own methods
	
	private void InitAppsFlyer()
	{
		AppsFlyer.setAppsFlyerKey( _key );		
		AppsFlyer.setCustomerUserID( SystemInfo.deviceUniqueIdentifier );
		AppsFlyer.trackAppLaunch();
	}
	
	/// <summary>
	/// Events with no category or no action are dropped. The name is category:action, plus :label
	/// when a label exists; for example Shop, Buy and Gold give Shop:Buy:Gold. The value is sent as
	/// its string form.
	/// </summary>
	private void OnEvent(GAEvent e)
	{
		if (e == null || e.category == null || e.action == null)
		{
			return;
		}
		
		string eventName = string.Format("{0}:{1}",e.category, e.action);

		if (e.label != null)
		{
			eventName += ":" + e.label;
		}

		AppsFlyer.trackEvent(eventName, e.value.ToString());
		
		Debug.Log(string.Format("Event {0} with value {1} sended to AppsFlyer", eventName, e.value));			
	}
	
	/// <summary>
	/// The event goes to whichever listeners the Messenger holds for this channel, which includes
	/// each enabled AppsFlyerWrapper.
	/// </summary>
	public static void FireAppsFlyerEvent(GAEvent e)
	{
		Messenger.Invoke<GAEvent>(EventType.Event, e);
	}
	
	#endregion
}
