/*
 * The player's business with the game server: the events other players left him (battles he
 * lost), their removal, the profiles of other players and the flags of their countries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameServerManager : MonoBehaviour
{
	private static GameServerManager _instance;

	public static GameServerManager instance
	{
		get { return _instance; }
	}

	private List<ServerEvent> _profileEvents = new List<ServerEvent>();

	public IEnumerable<ServerEvent> profileEvents
	{
		get { return _profileEvents; }
	}

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	/// <summary>
	/// Loads the player's events; on an error the ones loaded before stay.
	/// </summary>
	public IEnumerator LoadProfileEvents()
	{
		return GameServer.CoQuery("events", false, hash =>
		{
			if (hash != null)
			{
				_profileEvents = hash.GetChildren("events").Select(h => (ServerEvent)JsonUtils.CreateInstance<ServerEventBattle>(h)).ToList();
			}
		}, "id", GameServer.playerId);
	}

	/// <summary>
	/// Loads another player's profile; null when the server has none.
	/// </summary>
	public IEnumerator LoadProfile(string id, Action<ServerProfile> completed)
	{
		return GameServer.CoQuery("profiles", false, hash => completed(hash != null ? JsonUtils.CreateInstance<ServerProfile>(hash.GetChild("profile")) : null), "id", id);
	}

	/// <summary>
	/// Removes the events on the server, then from the player's events.
	/// </summary>
	public IEnumerator RemoveProfileEvents(ServerEvent[] events)
	{
		return GameServer.CoQuery("events/remove", true, hash =>
		{
			if (hash != null)
			{
				_profileEvents.RemoveAll(e => events.Contains(e));
			}
		}, "ids", string.Join(",", events.Select(e => e.id)));
	}

	/// <summary>
	/// The flag of a country (Resources/Flags/<code>); none without a country.
	/// </summary>
	public Texture2D LoadFlagTexture(string countryCode)
	{
		return string.IsNullOrEmpty(countryCode) ? null : Resources.Load<Texture2D>("Flags/" + countryCode);
	}
}
