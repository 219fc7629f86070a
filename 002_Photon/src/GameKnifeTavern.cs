/*
 * The tavern dice game as its screen sees it: the stake is GamecapTavern's, a game can start on
 * the player's turn while the cup is still, and won and lost games are counted. A turn change
 * is passed on to the screen.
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
		Messenger.AddListener<int>(Gamecap.EventType.ChangePlayer, OnChangePlayer);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameWin, OnMiniGameWin);
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameLose, OnMiniGameLose);
		Messenger.RemoveListener<int>(Gamecap.EventType.ChangePlayer, OnChangePlayer);
	}

	public void StartGame()
	{
		Find.First<Gamecap>().StartRotate();
	}

	/// <summary>
	/// The screen refreshes on money changes, and a refund comes before the cup hands the turn
	/// back and frees itself: the money is announced again on the next frame.
	/// </summary>
	private void OnChangePlayer(int player)
	{
		this.StartWaitTime(0f, () => Messenger.Invoke(GameResourceInfo.EventType.ResourceCountChange, Profile.instance.moneyGameResource));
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
