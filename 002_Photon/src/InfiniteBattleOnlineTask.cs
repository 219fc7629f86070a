/*
 * Infinite battle task for online rooms, where bot ships are spawned through shared network ships
 * and score is kept in step across clients by buffered RPCs. Only the master client runs the base
 * start. Each client tracks score locally and writes it into the room's result data. The task
 * never completes and fails when a player dies or the number of non-AFK players drops.
 */
using System;
using System.Linq;
using Vellatix;
using Vellatix.Photon;
using Vellatix.UI;
using UnityEngine;

public class InfiniteBattleOnlineTask : InfiniteBattleTask
{
	[SerializeField]
	private BaseSmoothValue _scoreValue;
	private PhotonView _photonView;

	private int _players;
	private int _scores;

	private void Awake()
	{
		_photonView = GetComponent<PhotonView>();
		// A fixed view ID lets every client address the same PhotonView without allocating one.
		_photonView.viewID = 550;
	}

	public override bool IsFailed()
	{
		if (!GameNetwork.instance.inRoom)
			return true;
		if (base.IsFailed())
			return true;

		BattleRoom room = BattleRoom.instance;
		// _players is the count from StartTask, so a single player going AFK or leaving makes the
		// task fail.
		return ClrUnityUtils.Any(room.battlePlayers, bp => !bp.IsAlive()) || ClrUnityUtils.Count(room.battlePlayers, p => !p.isAfk) < _players;
	}

	public override void StartTask()
	{
		_scores = 0;
		_scoreValue.ChangeTo(0, 0);
		_players = BattleRoom.instance.playersCount;
		// Only the master runs the base start, so each client does not start it separately.
		if (BattleRoom.instance.isMaster)
			base.StartTask();
	}

	public override bool IsCompleted()
	{
		return false;
	}

	protected override bool CanPlay()
	{
		return GameNetwork.instance.inRoom;
	}

	protected override Ship CreateBotShip(ShipInfo shipInfo, int level, string party, Transform root)
	{
		OnlineTasksShips onlineTaskShips = BattleRoom.instance.GetComponent<OnlineTasksShips>();

		// The fresh GUID is sent with the create RPC and then used to find the local copy of the
		// ship.
		string guid = Guid.NewGuid().ToString();
		onlineTaskShips.CreateShip(shipInfo, level, guid, "InfiniteBattle");

		Ship ship = onlineTaskShips.GetShip(guid);
		Vector3 spawnPosition;
		SailUtils.RandomSpawnPoint(out spawnPosition);

		SailShip sailShip = OnlineSailUtils.CreateSailShip(ship, spawnPosition, Quaternion.identity, party);
		OnlineSailUtils.PlayerToBot(sailShip);
		
		return ship;
	}

	[RPC]
	private void OnUpdateScore(int scores)
	{
		// Adds the increment to the running total rather than replacing it, so replaying buffered
		// calls rebuilds the same total.
		_scores += scores;
		_scoreValue.targetValue = _scores;

		Hash customData = BattleRoom.instance.currentResult.customData;
		customData.Set("infiniteBattleScores", _scores);
	}

	protected override void AddScores(int scores)
	{
		// AllBuffered also delivers the call to clients that join later.
		_photonView.RPC(OnUpdateScore, PhotonTargets.AllBuffered, scores);
	}
}
