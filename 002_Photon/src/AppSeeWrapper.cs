/*
 * Listens for GAEvents on the AppSee analytics channel while enabled, and stops when disabled; it
 * also offers static entry points for screen and event calls.
 */
using UnityEngine;

public class AppSeeWrapper : MonoBehaviour
{
	void Start()
	{
	}

	void OnEnable()
	{
		Messenger.AddListener<GAEvent>(AnalyticsHelper.EventType.AppSee, LogEvent);
	}

	void OnDisable()
	{
		Messenger.RemoveListener<GAEvent>(AnalyticsHelper.EventType.AppSee, LogEvent);
	}

    private void LogEvent(GAEvent e)
	{
	}

	public static void StartScreen( string screenName )
	{
    }
    
    public static void FireEvent(GAEvent e)
	{
    }
}
