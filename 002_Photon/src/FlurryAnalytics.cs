using UnityEngine;

public class FlurryAnalytics : MonoBehaviour
{
    public enum EventType
    {
	    /// <summary> 
		/// Event (FAEvent) fired when sending any event to Flurry.  
		/// </summary>
        Event
    }

    #region Unity lifecycle

    void OnEnable()
    {
        Messenger.AddListener<FAEvent>(EventType.Event, OnEventFire);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<FAEvent>(EventType.Event, OnEventFire);
    }

    #endregion

    /// <summary>
    /// Subscribed while enabled, but received FAEvents are discarded.
    /// </summary>
    private void OnEventFire(FAEvent e)
    {
    }

}
