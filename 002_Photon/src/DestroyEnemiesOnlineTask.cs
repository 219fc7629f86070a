/*
 * Online battle task that fails as soon as the client is no longer in the network room. It
 * completes when at most one party still has a living player or bot and the local player is alive.
 */
using System.Linq;
using Vellatix;
using Vellatix.Photon;
using Vellatix.UI;
using UnityEngine;

public class DestroyEnemiesOnlineTask : StandartSailTask
{
	private bool _started;

	public override void StartTask()
	{
		_started = true;
	}

	public override void FinishTask()
	{
		_started = false;
	}

	public override bool IsFailed()
	{
		if (!GameNetwork.instance.inRoom)
			return true;

		return base.IsFailed();
	}

	public override bool IsCompleted()
	{
		if (!GameNetwork.instance.inRoom)
			return false;
		
		BattleRoom room = BattleRoom.instance;
		// Counts parties with at least one living member; for example, if two parties exist and
		// one has no living members, the count is 1.
		int parties = ClrUnityUtils.Count(room.parties, p => ClrUnityUtils.Any(room.playersAndBots, bp => bp.party == p && bp.IsAlive()));
		return parties <= 1 && room.localBattlePlayer.IsAlive();
	}
}
