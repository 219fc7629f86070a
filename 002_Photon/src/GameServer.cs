/*
 * The game's client of its web server, at the URL of the setting GAME_SERVER_URL: queries run
 * through Web, and a reply with an error (the server's "error" field or a failed request) comes
 * back as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameServer
{
	public const int TopCount = 50;

	public static string url
	{
		get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL"); }
	}

	/// <summary>
	/// The player's id on the server: the device's.
	/// </summary>
	public static string playerId
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	/// <summary>
	/// Sends the query (args are names and values in turn) and hands its reply to completed.
	/// </summary>
	public static void Query(string path, bool post, Action<Hash> completed, params object[] args)
	{
		var web = new Web(url, path) { skipOnError = false };
		for (int i = 0; i < args.Length; i += 2)
		{
			web[(string)args[i]] = args[i + 1];
		}

		Action<Web> done = w =>
		{
			if (w.hasError)
			{
				Debug.LogError("Game server " + path + ": " + w.error);
			}
			completed(w.hasError ? null : w.hash);
		};
		if (post)
		{
			web.Post(done);
		}
		else
		{
			web.Get(done);
		}
	}

	/// <summary>
	/// Query as a routine that ends when the reply has been handled.
	/// </summary>
	public static IEnumerator CoQuery(string path, bool post, Action<Hash> completed, params object[] args)
	{
		bool wait = true;
		Query(path, post, hash => { completed(hash); wait = false; }, args);
		while (wait)
		{
			yield return null;
		}
	}

	/// <summary>
	/// The list under key of a reply; none when the reply is an error.
	/// </summary>
	public static IEnumerable<Hash> GetChildren(Hash reply, string key)
	{
		return reply != null ? reply.GetChildren(key) : new Hash[0];
	}

	public static void GetPvPBattleLeaderboardTopPlayers(Action<IEnumerable<Hash>> completed)
	{
		Query("profiles/top", false, hash => completed(GetChildren(hash, "players")), "count", TopCount);
	}
}
