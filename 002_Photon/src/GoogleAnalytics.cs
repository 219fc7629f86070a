/*
 * Receives GAEvents on the general Event channel while enabled. It sends each one as a Google
 * Universal Analytics event hit, then hands the same event to
 * AnalyticsHelper.FireGameAnalyticsEvent. Awake records the singleton.
 */
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    #region Private variables
    private static GoogleAnalytics _instance;
    #endregion
    
    #region Properties
    public static GoogleAnalytics instance
	{
		get { return _instance; }
	}
    #endregion
    
	#region Unity lifecycle
	void Awake() 
	{
		_instance = this;
	}

    void OnEnable()
    {
        Messenger.AddListener<GAEvent>(AnalyticsHelper.EventType.Event, OnEventFire);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<GAEvent>(AnalyticsHelper.EventType.Event, OnEventFire);
    }
    #endregion
    
    #region Own methods
	
	private void OnEventFire(GAEvent e)
	{
        string eventCategory = e.category;

        // A null category skips both the hit and the hand-off to GameAnalytics.
        if (eventCategory != null)
        {
            string eventAction = e.action.ToString();

            string eventLabel = e.label;
            int eventValue = e.value;
			
		    Analytics.gua.sendEventHit(eventCategory, eventAction, eventLabel, eventValue);			
			
			Debug.Log(string.Format( "Event {0}:{1} sended (eventLabel: {2}, eventValue: {3})", eventCategory, eventAction, eventLabel, eventValue ));
	
			// This forward runs only after the hit has been sent and logged.
			AnalyticsHelper.FireGameAnalyticsEvent(e);
		}
	}
	#endregion
	
}
