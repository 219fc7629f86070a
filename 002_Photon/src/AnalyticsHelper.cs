/*
 * Hands the game's analytics events to the wrappers, which listen for them through Messenger.
 */
public static class AnalyticsHelper
{
	public enum EventType
	{
		Event,
		GameAnalyticsEvent,
		FlurryEvent,
		FacebookEvent,
		AppSee,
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

	/// <summary>
	/// Hands the event to every wrapper: Google (which forwards it to GameAnalytics), Flurry,
	/// AppsFlyer and Facebook.
	/// </summary>
	public static void FireEventToAll(GAEvent e)
	{
		FireGoogleAnalyticEvent(e);
		FlurryWrapper.FireFlurryEvent(e);
		AppsFlyerWrapper.FireAppsFlyerEvent(e);
		Messenger.Invoke(EventType.FacebookEvent, e);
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
