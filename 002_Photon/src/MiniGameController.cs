/*
 * Applies a quest's money and special resource price when a minigame is won or lost, then forwards
 * the result as quest events. The quest comes from scene parameters, so SceneParams must arrive
 * before any result, and its first argument must be a QuestMiniGameInfo.
 */
using UnityEngine;

public class MiniGameController : MonoBehaviour
{
	private bool _win;
	private bool _lose;

	private QuestInfo _quest;

	#region Accessors

	public QuestInfo quest
	{
		get { return _quest; }
	}

	#endregion

	public enum EventType
	{
		MiniGameWin,
		MiniGameWinExtended,
		MiniGameLose,
		MiniGameLoseExtended,
		MiniGameStart,
		MiniGameNone,
	}

	private void OnEnable()
	{
		Messenger.AddListener(EventType.MiniGameWin, OnMiniGameWin);
		Messenger.AddListener(EventType.MiniGameLose, OnMiniGameLose);
		Messenger.AddListener<object[]>(Scenes.EventType.SceneParams, OnSceneParams);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(EventType.MiniGameWin, OnMiniGameWin);
		Messenger.RemoveListener(EventType.MiniGameLose, OnMiniGameLose);
		Messenger.RemoveListener<object[]>(Scenes.EventType.SceneParams, OnSceneParams);
	}

	private void OnMiniGameWin()
	{
		// For a win, only the first outcome counts: once either flag is set, later wins are
		// ignored.
		if (_lose || _win) return;
		_win = true;
		QuestMiniGameInfo q = (QuestMiniGameInfo)_quest;
		Profile profile = Profile.instance;
		profile.money += q.moneyPrice;
		profile.specRes += q.specResPrice;
		Messenger.Invoke(QuestInfo.EventType.QuestWin, _quest);
		Messenger.Invoke(EventType.MiniGameWinExtended, q);

	}

	private void OnMiniGameLose()
	{
		// A loss is ignored only after an earlier loss. A loss that arrives after a win clears
		// _win and is applied.
		if (_lose) return;
		_win = false;
		_lose = true;
		var q = (QuestMiniGameInfo)_quest;
		var profile = Profile.instance;
		profile.money -= q.moneyPrice;
		profile.specRes -= q.specResPrice;
		
		AnalyticsHelper.CheckResourceReplenished("Lose Dice Game");
		
		Messenger.Invoke(QuestInfo.EventType.QuestLose, _quest);
		Messenger.Invoke(EventType.MiniGameLoseExtended, q);
	}

	private void OnSceneParams(object[] args)
	{
		_quest = (QuestInfo)args[0];
	}
} 
