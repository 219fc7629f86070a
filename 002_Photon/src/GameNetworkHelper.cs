/*
 * The online game's session: this run's guid, which marks the local player's data, and the
 * multiplayer invitations received, cleared once the player has seen them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameNetworkHelper : MonoBehaviour
{
	private static GameNetworkHelper _instance;

	public static GameNetworkHelper instance
	{
		get { return _instance; }
	}

	private readonly string _sessionGuid = Guid.NewGuid().ToString();
	private readonly List<string> _invitations = new List<string>();

	public string sessionGuid
	{
		get { return _sessionGuid; }
	}

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	public void ClearMultiplayerInvitations()
	{
		_invitations.Clear();
	}
}
