/*
 * Sends GAEvents to Flurry through the Android API. Awake records the singleton and starts a
 * session with the Android key, and Start sets the user ID to the device name. While enabled,
 * SendEvent listens on the FlurryEvent channel, which FireFlurryEvent broadcasts to. SendEvent
 * builds either a bare tutorial event or a named event with label and value parameters. Every path
 * ends in LogEvent, which uses the parameterless Flurry call when the dictionary is empty and
 * writes a debug line.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FlurryWrapper : MonoBehaviour
{
	#region Private variables

	[SerializeField]
	private string _appleApiKey;
	[SerializeField]
	private string _androidApiKey;
	
	/// <summary>
	/// Holds the last instance whose Awake ran; it is not cleared when that object is destroyed.
	/// </summary>
	private static FlurryWrapper _instance;
    
    #endregion
    
    #region Properties
    
    public static FlurryWrapper instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// Returns the Android key, which Awake passes to the session start.
	/// </summary>
	private string _apiKey { get { return _androidApiKey; } }	

    #endregion
	
    #region Unity lifecycle
    void Awake() 
	{
        _instance = this;
	    // The session starts here, before OnEnable subscribes SendEvent and before Start sets the
	    // user ID.
	    FlurryAndroid.onStartSession( _apiKey, false, false );
    }

	void Start()
	{
		FlurryAndroid.setUserID(SystemInfo.deviceName);
	}

	void OnEnable()
	{
		Messenger.AddListener<GAEvent>(AnalyticsHelper.EventType.FlurryEvent, SendEvent);
	}

	void OnDisable()
	{
		Messenger.RemoveListener<GAEvent>(AnalyticsHelper.EventType.FlurryEvent, SendEvent);
	}

    #endregion

    #region Own methods

    public void SendEvent(GAEvent e)
	{
		// The default name is category.action, for example Shop.Buy.
		string eventName = string.Format( "{0}.{1}", e.category, e.action.ToString() );

		// A tutorial event with the Tutorial action becomes a parameterless event named action
		// then label with a space between, for example "Tutorial Step1".
		if ( e is GATutorial && e.action.Equals(GATutorial.ActionType.Tutorial))
        {
            eventName = string.Format("{0} {1}", e.action, e.label);
			SendSimpleEvent( eventName );
        }
        else // eventos normales
        {
            SendEventWithParameters(eventName, e.label, e.value.ToString() );
        }
    }

    public void SendEventWithParameters(string eventName, string label, string value)
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        // Parameters are added only when present. An event with no label and a value of -1
        // therefore ends with an empty dictionary and is logged without parameters.
        if (label != null)
        {
            eventParameters.Add("label", label);
        }
	
        if (value != null && value != "-1") // value == "-1" significa que se trata de un 1er hit de go action
        {
            eventParameters.Add("value", value);
        }
		LogEvent(eventName, eventParameters);
	}

	private void LogEvent(string eventName, Dictionary<string, string> args)
	{
        // An empty dictionary selects the parameterless Flurry overload.
        if (args.Count > 0)
        {
            FlurryAndroid.logEvent(eventName, args);
        }
        else
        {
            FlurryAndroid.logEvent(eventName);
        }

        string eventString = string.Format("Flurry event {0} sended", eventName);

        if (args.Count > 0)
        {
            foreach (KeyValuePair<string, string> pair in args)
            {
                // Example debug line: Flurry event Shop.Buy sended<label>[Gold]<value>[5].
                eventString += string.Format("<{0}>[{1}]", pair.Key, pair.Value);
            }
		}
        Debug.Log(eventString);
	}
	    
    public void SendSimpleEvent(string eventString)
	{		
		LogEvent(eventString, new Dictionary<string, string>() );
	}
    
    /// <summary>
    /// Broadcasts on AnalyticsHelper.EventType.FlurryEvent, which enabled wrappers send to Flurry.
    /// </summary>
    public static void FireFlurryEvent(GAEvent e)
	{
		Messenger.Invoke<GAEvent>(AnalyticsHelper.EventType.FlurryEvent , e);
    }

    #endregion
}
