/*
 * Hands the game's analytics events to the wrappers, which listen for them through Messenger.
 */
public static class AnalyticsHelper
{
	public enum EventType
	{
		Event,
		GameAnalyticsEvent,
	}

	public static void FireGoogleAnalyticEvent(GAEvent e)
	{
		Messenger.Invoke(EventType.Event, e);
	}

	public static void ClickEvent(string action, string label)
	{
		FireGoogleAnalyticEvent(new GAEvent { category = "Click", action = action, label = label });
	}

	public static void FireGameAnalyticsEvent(GAEvent e)
	{
		Messenger.Invoke(EventType.GameAnalyticsEvent, e);
	}

	public static void FireEventToAll(GAEvent e)
	{
		FireGoogleAnalyticEvent(e);
		FireGameAnalyticsEvent(e);
	}

	/// <summary>
	/// Reports the player's money and special resource after something took them.
	/// </summary>
	public static void CheckResourceReplenished(string where)
	{
		var profile = Profile.instance;
		FireGameAnalyticsEvent(new GAEvent { category = "Resources", action = where, label = "money " + profile.money + ", specRes " + profile.specRes });
	}

	/// <summary>
	/// Reports the game's currency spent on something.
	/// </summary>
	public static void SpendCurrency(GACurrencuSpending.ActionType action, string what, int count)
	{
		FireEventToAll(new GACurrencuSpending { action = action, label = what, value = count });
	}

	/// <summary>
	/// Reports a surrender out of a battle.
	/// </summary>
	public static void CheckSurrendEndlessBattle()
	{
		FireGameAnalyticsEvent(new GAEvent { category = "Battle", action = "Surrender", label = Scenes.instance.current });
	}
}
