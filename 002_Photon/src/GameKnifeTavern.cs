/*
 * The tavern dice game as its screen sees it: the stake is GamecapTavern's, a game can start on
 * the player's turn while the cup is still, and won and lost games are counted.
 */
using UnityEngine;

public class GameKnifeTavern : MonoBehaviour
{
	private int _luckScore;
	private int _failScore;

	#region Accessors

	public int moneyBit
	{
		get { return Find.First<GamecapTavern>().moneyBit; }
		set { Find.First<GamecapTavern>().moneyBit = value; }
	}

	public bool canStartGame
	{
		get
		{
			var cap = Find.First<Gamecap>();
			return cap.currentPlayer == 0 && !cap.rotateCapFlag;
		}
	}

	/// <summary>
	/// A dice game has no time limit.
	/// </summary>
	public float gameTimeLeft
	{
		get { return 0f; }
	}

	public int luckScore
	{
		get { return _luckScore; }
	}

	public int failScore
	{
		get { return _failScore; }
	}

	#endregion

	public enum EventType
	{
		ScoreChanged
	}

	private void OnEnable()
	{
		Messenger.AddListener(MiniGameController.EventType.MiniGameWin, OnMiniGameWin);
		Messenger.AddListener(MiniGameController.EventType.MiniGameLose, OnMiniGameLose);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameWin, OnMiniGameWin);
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameLose, OnMiniGameLose);
	}

	public void StartGame()
	{
		Find.First<Gamecap>().StartRotate();
	}

	private void OnMiniGameWin()
	{
		_luckScore++;
		Messenger.Invoke(EventType.ScoreChanged);
	}

	private void OnMiniGameLose()
	{
		_failScore++;
		Messenger.Invoke(EventType.ScoreChanged);
	}
}
