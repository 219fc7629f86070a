/*
 * Runs the scene's task tree for an online sail battle. It starts the root task node once and then
 * polls it every frame. It reports defeat or victory to the sail controller, the battle room and
 * Messenger listeners. The object destroys itself when the scene hides. A ContinueBattle event
 * clears the defeated state, so polling resumes after a loss.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix;
using Vellatix.Photon;
using UnityEngine;

public class SailOnlineTasks : MonoBehaviour
{
	public enum EventType
	{
		StartTasks,
		CompleteAllTasks,
		FailedTasks,
	}

	private SailController _sail;
	private BattleRoom _room;
	private bool _isDefeated;

	private void Start()
	{
		_sail = SailController.instance;
		_room = BattleRoom.instance;
		MonoBehaviourUtils.StartCoroutine(this, CoStart);
	}

	private void OnEnable()
	{
		Messenger.AddListener(Scenes.EventType.SceneHide, OnSceneHide);
		Messenger.AddListener(InfiniteBattleRoom.EventType.ContinueBattle, OnContinueBattle);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(Scenes.EventType.SceneHide, OnSceneHide);
		Messenger.RemoveListener(InfiniteBattleRoom.EventType.ContinueBattle, OnContinueBattle);
	}

	private void OnSceneHide()
	{
		Destroy(gameObject);
	}

	private void OnContinueBattle()
	{
		_isDefeated = false;
	}

	private IEnumerator CoStart()
	{
		_isDefeated = false;
		Messenger.Invoke(EventType.StartTasks);
		bool end = false;

		// If no node is present, a sequential node is added so the loop always has a root to poll.
		GameTaskNode rootNode = gameObject.GetComponent<GameTaskNode>();
		if (rootNode == null)
		{
			rootNode = gameObject.AddComponent<GameTaskNode>();
			rootNode.parallel = false;
		}
		rootNode.StartTask();
		
		while (!end)
		{
			yield return null;
			// While defeated, failure and completion checks are skipped until OnContinueBattle
			// clears the flag.
			if (_isDefeated)
				continue;
			if (rootNode.IsFailed())
			{
				_isDefeated = true;
				// The room is told of the defeat only while still connected, since failure can
				// come from leaving the room.
				if (GameNetwork.instance.inRoom)
					_room.LocalPlayerDefeat();
				Messenger.Invoke(EventType.FailedTasks);
			}
			else if (rootNode.IsCompleted())
			{
				Messenger.Invoke(EventType.CompleteAllTasks);
				_sail.Win();
				_room.LocalPlayerWin();
				end = true;
			}
		}
		// Reached only after a win; the loop never exits on failure.
		rootNode.FinishTask();
	}
}
