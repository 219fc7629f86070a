/*
 * Hands the game's analytics events to the wrappers, which listen for them through Messenger.
 */
public static class AnalyticsHelper
{
	public enum EventType
	{
		Event,
	}

	public static void FireGoogleAnalyticEvent(GAEvent e)
	{
		Messenger.Invoke(EventType.Event, e);
	}

	public static void ClickEvent(string action, string label)
	{
		FireGoogleAnalyticEvent(new GAEvent { category = "Click", action = action, label = label });
	}
}
