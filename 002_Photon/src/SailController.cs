/*
 * The sailing battle. It is won when its tasks are done or no enemy of the player's ship is left
 * (Win), and lost when the player's side is (Defeat); WinBattle and DefeatBattle tell the UI, which completes the battle at once or through
 * the player's button, as the auto-complete flags say. Complete ends the battle: the game goes
 * back to the scene it came from, and once that shows, the quest (the scene's argument) is won or
 * lost. The battle pauses through App; radius is the sailing area's. A quest with a room is played online in it.
 * The scene shows its controls frame as it shows.
 */
using UnityEngine;
using Vellatix.Photon;

public class SailController : MonoBehaviour
{
	public enum EventType
	{
		WinBattle,
		DefeatBattle,
	}

	private static SailController _instance;

	public static SailController instance
	{
		get { return _instance; }
	}

	[SerializeField] private bool _canPause = true;
	[SerializeField] private bool _autoCompleteWin;
	[SerializeField] private bool _autoCompleteDefeat;
	[SerializeField] private float _radius = 100f;
	[SerializeField] private UIFrameInfo _controls;

	private BattleInfo _quest;
	private bool _isWin;
	private bool _isDefeat;
	private bool _isCompleted;

	public bool isWin { get { return _isWin; } }
	public bool isDefeat { get { return _isDefeat; } }
	public bool isCompleted { get { return _isCompleted; } }
	/// <summary>
	/// True once the battle's objects are up (its Start has run).
	/// </summary>
	public bool isInit { get; private set; }
	public bool canPause { get { return _canPause; } }
	public bool autoCompleteWin { get { return _autoCompleteWin; } }
	public bool autoCompleteDefeat { get { return _autoCompleteDefeat; } }

	public float radius
	{
		get { return _radius; }
		set { _radius = value; }
	}

	private void Awake()
	{
		MonoBehaviourUtils.CheckInstance(this, ref _instance);
	}

	private void Start()
	{
		isInit = true;
	}

	private void OnEnable()
	{
		Messenger.AddListener<object[]>(Scenes.EventType.SceneParams, OnSceneParams);
		Messenger.AddListener(Target.EventType.TargetsChanged, OnTargetsChanged);
		Messenger.AddListener(Scenes.EventType.SceneHide, OnSceneHide);
		Messenger.AddListener(Scenes.EventType.SceneShow, OnSceneShow);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener<object[]>(Scenes.EventType.SceneParams, OnSceneParams);
		Messenger.RemoveListener(Target.EventType.TargetsChanged, OnTargetsChanged);
		Messenger.RemoveListener(Scenes.EventType.SceneHide, OnSceneHide);
		Messenger.RemoveListener(Scenes.EventType.SceneShow, OnSceneShow);
	}

	private void OnSceneShow()
	{
		UI.instance.Show(_controls);
	}

	private void OnTargetsChanged()
	{
		var ships = ProfileSailShips.instance;
		if (ships != null && ships.currentPlayerShip != null && ships.anyAliveShip && !Target.targets.Any(t => t.party != ships.currentPlayerShip.me.party))
		{
			Win();
		}
	}

	private void OnSceneParams(object[] args)
	{
		_quest = args[0] as BattleInfo;
		// An online battle is played in a room of the quest's kind, which brings its tasks.
		if (_quest != null && _quest.room != null)
		{
			GameNetwork.instance.CreateRoom(_quest.room, true, true, null);
		}
	}

	/// <summary>
	/// Leaving the battle leaves its room, the result posted first.
	/// </summary>
	private void OnSceneHide()
	{
		if (BattleRoom.instance != null)
		{
			BattleRoom.instance.FinishGame();
			GameNetwork.instance.LeaveRoom(null);
		}
	}

	public void Win()
	{
		if (_isWin || _isDefeat)
		{
			return;
		}
		_isWin = true;
		Messenger.Invoke(EventType.WinBattle);
	}

	public void Defeat()
	{
		if (_isWin || _isDefeat)
		{
			return;
		}
		_isDefeat = true;
		Messenger.Invoke(EventType.DefeatBattle);
	}

	public void Complete()
	{
		_isCompleted = true;
		if (_quest != null)
		{
			// The quest's result is told once the scene gone back to shows, so its message or
			// rewards stay up over that scene's frame.
			var result = _isWin ? QuestInfo.EventType.QuestWin : QuestInfo.EventType.QuestLose;
			var quest = (QuestInfo)_quest;
			System.Action shown = null;
			shown = () =>
			{
				Messenger.RemoveListener(Scenes.EventType.SceneShow, shown);
				Messenger.Invoke(result, quest);
			};
			Messenger.AddListener(Scenes.EventType.SceneShow, shown);
		}
		ScenesGame.instance.LoadPrevGameScene(null);
	}

	public void PauseBattle()
	{
		App.instance.Pause();
	}

	public void UnpauseBattle()
	{
		App.instance.Unpause();
	}
}
