/*
 * The GameRoom of an online battle: its players (BattleRoomPlayer) with the data each sends, the
 * bots the master adds for the free seats at the start, their parties, who died in what order, and
 * the result the battle ends with.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellatix.Photon;
using UnityEngine;

public class BattleRoom : GameRoom
{
	[SerializeField]
	private UIFrameInfo _resultFrameInfo;
	[SerializeField]
	private float _waitForPlayers = 5f;
	/// <summary>
	/// The battle's online tasks, set going when the battle starts.
	/// </summary>
	[SerializeField]
	private GameObject _tasks;

	private readonly List<BattleRoomBot> _bots = new List<BattleRoomBot>();

	public new static BattleRoom instance
	{
		get { return GameRoom.instance as BattleRoom; }
	}

	/// <summary>
	/// Made at the start; its players, bots and local player are filled in when the game finishes.
	/// </summary>
	public BattleRoomResult currentResult { get; private set; }

	public IEnumerable<BattleRoomPlayer> battlePlayers
	{
		get { return players.Cast<BattleRoomPlayer>(); }
	}

	public BattleRoomPlayer localBattlePlayer
	{
		get { return (BattleRoomPlayer)localPlayer; }
	}

	public IEnumerable<IBattleRoomPlayer> playersAndBots
	{
		get { return battlePlayers.Cast<IBattleRoomPlayer>().Concat(_bots); }
	}

	public IEnumerable<string> parties
	{
		get { return playersAndBots.Select(p => p.party).Distinct(); }
	}

	public IBattleRoomPlayer GetBattlePlayer(string ownerGuid)
	{
		return playersAndBots.FirstOrDefault(p => p.HasData() && p.data.ownerGuid == ownerGuid);
	}

	/// <summary>
	/// Gives every client of the room, and later joiners, the local player's data.
	/// </summary>
	public void SendLocalData(BattleRoomPlayerData data)
	{
		photonView.RPC(OnPlayerData, PhotonTargets.AllBuffered, data.GetJson());
	}

	public void LocalPlayerWin()
	{
		currentResult.localPlayerWin = true;
		OnGameFinished(PhotonNetwork.time);
	}

	public void LocalPlayerDefeat()
	{
		photonView.RPC(OnPlayerDie, PhotonTargets.AllBuffered, localBattlePlayer.data.ownerGuid);
		OnLocalPlayerDefeat();
	}

	protected virtual void OnLocalPlayerDefeat()
	{
		OnGameFinished(PhotonNetwork.time);
	}

	/// <summary>
	/// The local captain and his fleet go to the room; the master starts the battle once the room
	/// is full or the wait for players is over, bots taking the free seats.
	/// </summary>
	protected override void OnRoomJoined()
	{
		var profile = Profile.instance;
		SendLocalData(new BattleRoomPlayerData
		{
			ownerGuid = GameNetworkHelper.instance.sessionGuid,
			userName = profile.userName,
			userAvatar = Assets.GetItems<ProfileAvatarInfo>().First(),
			ships = profile.ships.Select(s => new OnlineProfileShipData { shipInfo = s.GetAsset<ShipInfo>(), skillsLevel = s.GetComponent<ShipSkills>().shipLevel, shipGuid = s.shipGuid }).ToArray(),
		});
		if (isMaster)
		{
			StartCoroutine(C_StartGame());
		}
	}

	private IEnumerator C_StartGame()
	{
		var end = Time.time + _waitForPlayers;
		while (!isGameStarted && playersCount < maxPlayersCount && Time.time < end)
		{
			yield return null;
		}
		if (!isGameStarted)
		{
			StartGame();
		}
	}

	protected override RoomPlayer CreatePlayer(PhotonPlayer photonPlayer)
	{
		return new BattleRoomPlayer(photonPlayer);
	}

	protected override void OnClearState()
	{
		_bots.Clear();
		currentResult = null;
	}

	/// <summary>
	/// When the room's kind allows bots, its BotDataGenerator makes them for the free seats.
	/// </summary>
	protected override void OnStartGame()
	{
		if (gameObject.GetAsset<BattleRoomInfo>().botsAvailable)
		{
			var generator = GetComponent<BotDataGenerator>();
			generator.Init();
			var botIndex = 0;
			foreach (var data in generator.GenerateBotsData(maxPlayersCount - playersCount))
			{
				var bot = new BattleRoomBot { botIndex = botIndex++, party = data.ownerGuid, data = data };
				photonView.RPC(OnAddBot, PhotonTargets.AllBuffered, bot.GetJson());
			}
		}
		photonView.RPC(OnStartBattle, PhotonTargets.AllBuffered, PhotonNetwork.time);
	}

	protected override void OnFinishGame()
	{
		// Left before the start: no result, and the wait for players stops.
		if (currentResult == null)
		{
			StopAllCoroutines();
			return;
		}
		currentResult.players = battlePlayers.Where(p => p.HasData()).Select(p => p.data).ToArray();
		currentResult.bots = _bots.Select(b => b.data).ToArray();
		currentResult.localPlayer = localBattlePlayer.data;
		StartCoroutine(C_ContinueFinishGame(currentResult, _resultFrameInfo));
	}

	/// <summary>
	/// Shows the result's frame, if the room has one; a room kind may do more first.
	/// </summary>
	protected virtual IEnumerator C_ContinueFinishGame(BattleRoomResult result, UIFrameInfo frameInfo)
	{
		if (frameInfo != null)
		{
			UI.instance.Show(frameInfo, ShowOptions.Force, result);
		}
		yield break;
	}

	/// <summary>
	/// The RPCs are protected, so that they are found on a room kind's script too.
	/// </summary>
	[RPC]
	protected void OnPlayerData(string json, PhotonMessageInfo info)
	{
		var player = (BattleRoomPlayer)GetPlayer(info.sender);
		player.data = JsonUtils.CreateInstance<BattleRoomPlayerData>(Hash.FromString(json));
		player.party = player.data.ownerGuid;
	}

	[RPC]
	protected void OnAddBot(string json)
	{
		var bot = JsonUtils.CreateInstance<BattleRoomBot>(Hash.FromString(json));
		bot.dieIndex = -1;
		_bots.Add(bot);
		bot.shipsRoot = new GameObject(bot.data.userName).transform;
		bot.shipsRoot.parent = SailController.instance.transform;
		bot.InitShips(bot.data.ships.Select(s => CreateBotShip(s, bot.shipsRoot)).ToArray());
		if (isMaster)
		{
			foreach (var ship in bot.GetShips())
			{
				Vector3 position;
				SailUtils.RandomSpawnPoint(out position);
				OnlineSailUtils.CreateSailShip(ship, position, Quaternion.identity, bot.party, bot);
			}
		}
	}

	/// <summary>
	/// A bot's ship on every client, with the skills its BotSkillBalance gives.
	/// </summary>
	private Ship CreateBotShip(OnlineProfileShipData data, Transform root)
	{
		var ship = data.shipInfo.GetShip().Clone().GetComponent<Ship>();
		ship.shipGuid = data.shipGuid;
		ship.transform.ResetPRS(root);
		ship.GetComponent<ShipSkills>().shipLevel = data.skillsLevel;
		GetComponent<BotSkillBalance>().AddSkills(ship.gameObject);
		return ship;
	}

	/// <summary>
	/// The master tells when a bot's last ship is sunk.
	/// </summary>
	private void Update()
	{
		if (!isMaster)
		{
			return;
		}
		foreach (var bot in _bots.Where(b => b.IsAlive() && b.shipsRoot && !b.GetShips().Any(s => s.GetComponent<Life>().isAlive)).ToArray())
		{
			photonView.RPC(OnPlayerDie, PhotonTargets.AllBuffered, bot.data.ownerGuid);
		}
	}

	[RPC]
	protected void OnStartBattle(double time)
	{
		currentResult = new BattleRoomResult
		{
			roomInfo = gameObject.GetAsset<BattleRoomInfo>(),
			rewards = new QuestInfo.PrizeInfo[0],
			customData = new Hash(),
		};
		OnGameStarted();
		OnGameInited(time);
		if (_tasks != null)
		{
			_tasks.SetActive(true);
		}
	}

	/// <summary>
	/// The dead count in the order they died: the first to die gets 0.
	/// </summary>
	[RPC]
	protected void OnPlayerDie(string ownerGuid)
	{
		GetBattlePlayer(ownerGuid).dieIndex = playersAndBots.Count(p => !p.IsAlive());
	}
}
