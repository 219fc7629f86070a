/*
 * Drives the tavern minigame screen: steps a bet through fixed amounts, starts a round on the
 * found GameKnifeTavern, and refreshes on money, win, lose and score events. OnShow must run
 * before any handler, because they all read the game reference it finds. UpdateControls is the
 * single refresh path, switching bet arrows and turn or game panels by canStartGame.
 */
using UnityEngine;
using System.Collections;

public class UIGameKnifeTavernMain : MonoBehaviour
{
	[ SerializeField ]
	private GameObject _playerTurn;

	[ SerializeField ]
	private UILabel   _bet;
	[ SerializeField ]
	private GameObject _betNext;
	[ SerializeField ]
	private GameObject _betPrev;

	[ SerializeField ]
	private GameObject _gameRoot;

	[ SerializeField ]
	private UILabel _luckScoreLabel;
	[ SerializeField ]
	private UILabel _failScoreLabel;

	[ SerializeField ]
	private UILabel _timerLabel;

	private GameKnifeTavern _gameKnifeTavern;

	/// <summary>
	/// Index into _bets; BetNext and BetPrev keep it between 0 and 3.
	/// </summary>
	private int _betIndex = 0;
	private static readonly int[] _bets = new int[] { 1000, 2500, 5000, 10000 };

	void OnEnable()
	{
		Messenger.AddListener<GameResourceInfo>( GameResourceInfo.EventType.ResourceCountChange, OnResourceCountChange );
		Messenger.AddListener( MiniGameController.EventType.MiniGameWin, OnMiniGameWin );
		Messenger.AddListener( MiniGameController.EventType.MiniGameLose, OnMiniGameLose );
		Messenger.AddListener( GameKnifeTavern.EventType.ScoreChanged, OnScoreChanged );
	}

	void OnDisable()
	{
		Messenger.RemoveListener<GameResourceInfo>( GameResourceInfo.EventType.ResourceCountChange, OnResourceCountChange );
		Messenger.RemoveListener( MiniGameController.EventType.MiniGameWin, OnMiniGameWin );
		Messenger.RemoveListener( MiniGameController.EventType.MiniGameLose, OnMiniGameLose );
		Messenger.RemoveListener( GameKnifeTavern.EventType.ScoreChanged, OnScoreChanged );
	}

	void OnShow()
	{
		_gameKnifeTavern = Find.First<GameKnifeTavern>();
		UpdateControls();
		App.instance.Unpause();
	}

	void BetNext()
	{
		if ( _betIndex < _bets.Length - 1 )
		{
			_betIndex ++;
			UpdateControls();
		}
	}

	void BetPrev()
	{
		if ( _betIndex > 0 )
		{
			_betIndex --;
			UpdateControls();
		}
	}

	void Move()
	{
		// The money check comes first, so an unaffordable bet opens the money offer even when a
		// round cannot start.
		if(_bets[_betIndex] > Profile.instance.money)
		{
			UIGame.instance.ShowGetMoreMoney(ShowOptions.None);
			return;
		}
		if ( !_gameKnifeTavern.canStartGame )
		{
			return;
		}

		_gameKnifeTavern.moneyBit = _bets[_betIndex];
		_gameKnifeTavern.StartGame();

		// Refresh so controls and timer follow the game's new state.
		UpdateControls();
	}

	private void OnResourceCountChange( GameResourceInfo resource )
	{
		var profile = Profile.instance;
		// Only money changes trigger a refresh; other resources are ignored.
		if ( resource == profile.moneyGameResource )
		{
			UpdateControls();
		}
	}

	private void OnScoreChanged()
	{
		_luckScoreLabel.text = _gameKnifeTavern.luckScore.ToString();
		_failScoreLabel.text = _gameKnifeTavern.failScore.ToString();
	}
	
	void OnMiniGameWin()
	{
		UpdateControls();
	}

	private void OnMiniGameLose()
	{
		UpdateControls();
	}

    private void UpdateControls()
	{
		var canStartGame = _gameKnifeTavern.canStartGame;

		// Groups thousands, so 2500 shows as 2,500 under a culture with comma separators.
		_bet.text = _bets[_betIndex].ToString("#,##0" );

		GameObjectUtils.ChangeActive( _betNext, canStartGame && _betIndex < _bets.Length - 1 );
		GameObjectUtils.ChangeActive( _betPrev, canStartGame && _betIndex > 0 );
        GameObjectUtils.ChangeActive( _playerTurn, canStartGame );
        OnScoreChanged();
		GameObjectUtils.ChangeActive( _gameRoot, !canStartGame );

        // Restarted on every refresh, so the timer loop follows the current round.
        MonoBehaviourUtils.RestartCoroutine( this, C_UpdateTimer );
	}

	private IEnumerator C_UpdateTimer()
	{
		while ( _gameKnifeTavern.gameTimeLeft > 0f )
		{
			// Rounds up, so 2.3 seconds left shows 3; the loop ends at zero and leaves the last
			// value shown.
			_timerLabel.text = Mathf.CeilToInt( _gameKnifeTavern.gameTimeLeft ).ToString();
			yield return 0;
		}
	}
}
