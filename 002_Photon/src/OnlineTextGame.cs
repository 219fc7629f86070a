/*
 * Static helpers that return localized lobby and match messages for online play. Each one looks up
 * a fixed key and passes through the given arguments.
 */
using Vellatix;
using Vellatix.UI;
using UnityEngine;

public static class OnlineTextGame
{
	public static string FindRoom()
	{
		return LanguageInfoUtils.Localize("pr_online_find_room");
	}

	public static string CreateRoom()
	{
		return LanguageInfoUtils.Localize("pr_online_create_room");
	}

	public static string WaitForPlayers(int now, int max)
	{
		// The current and maximum player counts are passed as format arguments.
		return LanguageInfoUtils.Localize("pr_online_wait_for_players", now, max);
	}

	public static string FindGameError()
	{
		return LanguageInfoUtils.Localize("pr_online_find_game_error");
	}
	
	public static string PlayerLose(string userName)
	{
		return LanguageInfoUtils.Localize("pr_online_player_lost", userName);
	}
}
