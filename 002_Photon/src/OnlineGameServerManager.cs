/*
 * The endless battle's leaderboards on the game server: the top players and the player's friends,
 * best score first, and the scores posted after a battle.
 */
using System;
using System.Collections;
using UnityEngine;

public class OnlineGameServerManager : MonoBehaviour
{
	private const string Board = "infinite";

	private static OnlineGameServerManager _instance;

	public static OnlineGameServerManager instance
	{
		get { return _instance; }
	}

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	public IEnumerator GetTopLeaderboardPlayers(Action<OnlineLeaderboardRecord[]> completed)
	{
		return GameServer.CoQuery("scores", false, hash => completed(Records(hash)), "board", Board, "count", GameServer.TopCount);
	}

	public IEnumerator GetFriendsLeaderboardPlayers(Action<OnlineLeaderboardRecord[]> completed)
	{
		return GameServer.CoQuery("scores", false, hash => completed(Records(hash)), "board", Board, "friendsOf", GameServer.playerId);
	}

	/// <summary>
	/// Posts the endless-battle score of a finished battle for the local player.
	/// </summary>
	public IEnumerator PostScores(BattleRoomResult result)
	{
		return GameServer.CoQuery("scores", true, hash => { }, "board", Board, "id", GameServer.playerId, "userName", result.localPlayer.userName, "score", result.customData.GetInt32("infiniteBattleScores"));
	}

	private static OnlineLeaderboardRecord[] Records(Hash reply)
	{
		return GameServer.GetChildren(reply, "records").Select(h => JsonUtils.CreateInstance<OnlineLeaderboardRecord>(h)).ToArray();
	}
}
