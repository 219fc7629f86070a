/*
 * Task that shrinks the sail radius over shared network time from the start of the game down to a
 * minimum. It stops when the client leaves the room or the game finishes. Because it reports
 * itself complete at once, the radius keeps shrinking without holding up other tasks.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix;
using Vellatix.Photon;
using UnityEngine;

public class UpdateSailRadiusOnlineTask : GameTask
{
	[SerializeField]
	private float _minRadius;
	[SerializeField]
	private float _speedRadius;

	public override void StartTask()
	{
		MonoBehaviourUtils.StartCoroutine(this, C_UpdateRadius);
	}

	public override void FinishTask()
	{
		MonoBehaviourUtils.StopCoroutine(this, C_UpdateRadius);
	}

	public override bool IsCompleted()
	{
		return true;
	}

	private IEnumerator C_UpdateRadius()
	{
		BattleRoom battleRoom = BattleRoom.instance;
		GameNetwork gameNetwork = GameNetwork.instance;
		SailController sailController = SailController.instance;

		double startTime = battleRoom.gameInitTime;
		// The starting radius is cut to an integer before the shrink is applied.
		int startRadius = (int)sailController.radius;
		while (gameNetwork.inRoom && !battleRoom.isGameFinished)
		{
			// For example, a start radius of 100, speed 2 and 15 seconds elapsed give 70. Once the
			// shrink would go below _minRadius, the radius stays at _minRadius.
			sailController.radius = Mathf.Max(startRadius - (float)(PhotonNetwork.time - startTime) * _speedRadius, _minRadius);
			yield return 0;
		}
	}
}
