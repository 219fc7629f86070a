/*
 * The game's texts for its messages and questions, in the current language.
 */
using System.Collections.Generic;

/// <summary>
/// Each method turns a fixed localization key into text through Localize, passing a quest or port
/// title, a money amount or a ship title as the argument where the message takes one; the two lock
/// messages share Titles to fill in a list of quest titles.
/// </summary>
public static class TextGame
{
	public static string StartNewGame()
	{
		return "pr_start_new_game".Localize();
	}

	public static string MapExit()
	{
		return "pr_map_exit".Localize();
	}

	public static string NeedBattleRes()
	{
		return "pr_need_battle_res".Localize();
	}

	/// <summary>
	/// The same message, for a battle that needs count more supplies.
	/// </summary>
	public static string NeedBattleRes(int count)
	{
		// A positive count is appended in brackets, so 3 gives the message followed by " (3)";
		// zero or less gives the same text as the overload without a count.
		return "pr_need_battle_res".Localize() + (count > 0 ? " (" + count + ")" : "");
	}

	public static string NeedTravelRes()
	{
		return "pr_need_travel_res".Localize();
	}

	public static string LoseQuest(QuestInfo quest)
	{
		return "pr_lose_quest".Localize(quest.GetTitle());
	}

	public static string WinGamecap(int money)
	{
		return "pr_win_gamecap".Localize(money);
	}

	public static string LoseGamecap(int money)
	{
		return "pr_lose_gamecap".Localize(money);
	}

	public static string NoMoreBattleResource(PortCellInfo port)
	{
		return "pr_no_more_battle_res".Localize(port.GetTitle());
	}

	public static string NoMoreTravelResource(PortCellInfo port)
	{
		return "pr_no_more_travel_res".Localize(port.GetTitle());
	}

	public static string LockInfiniteBattleByQuests(IEnumerable<QuestInfo> quests)
	{
		return "pr_lock_infinite_battle".Localize(Titles(quests));
	}

	public static string LockMultiplayerByQuests(IEnumerable<QuestInfo> quests)
	{
		return "pr_lock_multiplayer".Localize(Titles(quests));
	}

	public static string ShipNotificationTitle()
	{
		return "pr_ship_notification_title".Localize();
	}

	public static string ShipNotificationText(string shipTitle)
	{
		return "pr_ship_notification_text".Localize(shipTitle);
	}

	public static string ShipNotificationMessage()
	{
		return "pr_ship_notification_message".Localize();
	}

	public static string DailyBonusNotificationTitle()
	{
		return "pr_daily_bonus_notification_title".Localize();
	}

	public static string DailyBonusNotificationText()
	{
		return "pr_daily_bonus_notification_text".Localize();
	}

	public static string DailyBonusNotificationMessage()
	{
		return "pr_daily_bonus_notification_message".Localize();
	}

	private static string Titles(IEnumerable<QuestInfo> quests)
	{
		// Titles are joined with a comma and a space, so two quests give "A, B"; no quests give an
		// empty string, which is still passed to Localize.
		return string.Join(", ", quests.Select(q => q.GetTitle()).ToArray());
	}
}
