/*
 * Settles the tavern stake in Profile money from dice events. Each round start debits moneyBit, a
 * none result credits it back, a win credits twice moneyBit, and a loss keeps the debit. A win or
 * loss also shows a message, restarts the Gamecap and reports to analytics.
 */
using UnityEngine;

public class GamecapTavern : MonoBehaviour
{
	private int _moneyBit;
	private int _specResBit;

	#region Accessors

	public int moneyBit
	{
		get { return _moneyBit; }
		set { _moneyBit = value; }
	}

	public int specResBit
	{
		get { return _specResBit; }
		set { _specResBit = value; }
	}

	#endregion

	private void Start()
	{
		moneyBit = 0;
		specResBit = 0;
	}

	private void OnEnable()
	{
		Messenger.AddListener(MiniGameController.EventType.MiniGameWin, OnMiniGameWin);
		Messenger.AddListener(MiniGameController.EventType.MiniGameLose, OnMiniGameLose);
		Messenger.AddListener(MiniGameController.EventType.MiniGameStart, OnMiniGameStart);
		Messenger.AddListener(MiniGameController.EventType.MiniGameNone, OnMiniGameNone);
		Messenger.AddListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameWin, OnMiniGameWin);
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameLose, OnMiniGameLose);
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameStart, OnMiniGameStart);
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameNone, OnMiniGameNone);
		Messenger.RemoveListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
	}

	private void OnMiniGameWin()
	{
		print("OnMiniGameWin");
		
		// The payout is double the stake, so after the start debit the net gain equals the stake:
		// staking 50 debits 50 and then credits 100.
		int quantity = moneyBit * 2;
		Profile.instance.money += quantity;
		Debug.Log("U win");
		Find.First<Gamecap>().Restart();
		UIGame.instance.ShowMessage(TextGame.WinGamecap(quantity), ShowOptions.None);
		
		AnalyticsHelper.FireGoogleAnalyticEvent(new GAGamePlayGeneral()
		{
			action = GAGamePlayGeneral.ActionType.DiceGame,
			label = "Win dice game",
			value = quantity,
		});
		
		// quantity here is the gross payout, not the net gain.
		Messenger.Invoke(LuckyAchievment.EventType.MiniGameWin, quantity);
	}

	private void OnMiniGameStart()
	{
		print("OnMiniGameStart");
		// Every cup rotation raises this, on either player's turn, so each throw takes the stake
		// again.
		Profile.instance.money -= moneyBit;

		AnalyticsHelper.CheckResourceReplenished("Start Dice Game");
	}


	private void OnMiniGameNone()
	{
		print("OnMiniGameNone");
		// Refunds the stake taken at this round's start, so a throw with no result leaves money
		// unchanged.
		Profile.instance.money += moneyBit;

	}

	private void OnMiniGameLose()
	{
		print("OnMiniGameLose");
		Debug.Log("U lose");
		UIGame.instance.ShowMessage(TextGame.LoseGamecap(moneyBit), ShowOptions.None);
		Find.First<Gamecap>().Restart();
		
		AnalyticsHelper.FireGoogleAnalyticEvent(new GAGamePlayGeneral()
		{
			action = GAGamePlayGeneral.ActionType.DiceGame,
			label = "Lose dice game",
			value = moneyBit,
		});
	}

	private void OnSceneSaveData(Node node)
	{
		// Saving is skipped while the profile is still loading, so partly loaded data is not
		// written.
		if (Profile.instance.loading)
		{
			Debug.LogWarning("Profile loading");
			return;
		}
		
		Profile.instance.Save();
	}
}
