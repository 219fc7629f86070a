/*
 * The player's profile, reached through the global instance. Its name and fleet live in the
 * profile save root of RegistryGame, under "profile"; its resources are GameResourceInfo items,
 * kept in their own profile data until Save. The fleet is read at start (a new game gets the start
 * ships): each ship is its ShipInfo's prefab, kept inactive under this object. loading is true
 * while the data is being read, so scene data isn't written from a half-loaded profile. In battle,
 * more uses of an ability are bought with the special resource. CargoChanged tells when the hold
 * changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Profile : MonoBehaviour
{
	public enum EventType
	{
		CargoChanged,
	}

	private static Profile _instance;

	public static Profile instance
	{
		get { return _instance; }
	}

	[SerializeField] private string _defaultUserName = "Captain";
	[SerializeField] private GameResourceInfo _money;
	[SerializeField] private GameResourceInfo _specRes;
	[SerializeField] private GameResourceInfo _battleRes;
	[SerializeField] private GameResourceInfo _travelRes;
	[SerializeField] private int _continueMapPrice = 5;
	[SerializeField] private int _getMoreAbilityPrice = 3;
	[SerializeField] private int _getMoreAbilityCount = 3;
	[SerializeField] private ShipInfo[] _startShips = new ShipInfo[0];

	private readonly List<Ship> _ships = new List<Ship>();

	public bool loading { get; private set; }

	private Node data
	{
		get { return RegistryGame.LoadProfileData()["profile"]; }
	}

	/// <summary>
	/// A name for a captain of the game's own, such as an online battle's bot: "Captain 123".
	/// </summary>
	public string GenerateUserName()
	{
		return _defaultUserName + " " + UnityEngine.Random.Range(100, 1000);
	}

	public string userName
	{
		get { return data["userName"].text ?? _defaultUserName; }
		set
		{
			data["userName"].text = value;
			RegistryGame.SaveProfileData();
		}
	}

	public GameResourceInfo moneyGameResource
	{
		get { return _money; }
	}

	public int money
	{
		get { return _money.count; }
		set { _money.count = value; }
	}

	public int specRes
	{
		get { return _specRes.count; }
		set { _specRes.count = value; }
	}

	public int battleRes
	{
		get { return _battleRes.count; }
		set { _battleRes.count = value; }
	}

	public int travelRes
	{
		get { return _travelRes.count; }
		set { _travelRes.count = value; }
	}

	public int maxBattleRes
	{
		get { return _battleRes.max; }
	}

	public int maxTravelRes
	{
		get { return _travelRes.max; }
	}

	/// <summary>
	/// The special resource paid to refill the supplies out at sea.
	/// </summary>
	public int continueMapPrice
	{
		get { return _continueMapPrice; }
	}

	/// <summary>
	/// The special resource paid in battle for getMoreAbilityCount more uses of an ability.
	/// </summary>
	public int getMoreAbilityPrice
	{
		get { return _getMoreAbilityPrice; }
	}

	public int getMoreAbilityCount
	{
		get { return _getMoreAbilityCount; }
	}

	/// <summary>
	/// Resupplies the fleet: battle and travel supplies back to their maximum.
	/// </summary>
	public void UpdateGameResources()
	{
		battleRes = maxBattleRes;
		travelRes = maxTravelRes;
	}

	public void Save()
	{
		RegistryGame.SaveProfileData();
	}

	/// <summary>
	/// Forgets the saved game and starts again from the main scene.
	/// </summary>
	public void NewGame()
	{
		RegistryGame.LoadProfileData().RemoveAll();
		RegistryGame.SaveProfileData();
		Load();
		ScenesGame.instance.LoadMain();
	}

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	private void Start()
	{
		Load();
	}

	private void Load()
	{
		loading = true;
		foreach (var ship in _ships)
		{
			Destroy(ship.gameObject);
		}
		_ships.Clear();

		var shipsData = data["ships"];
		if (shipsData.ChildrenCount() == 0)
		{
			foreach (var info in _startShips)
			{
				var shipData = shipsData[Guid.NewGuid().ToString()];
				shipData["info"].asset = info;
				shipData["readyAt"].text = DateTime.UtcNow.Ticks.ToString();
			}
		}
		foreach (var shipData in shipsData.children)
		{
			var info = shipData["info"].GetAsset<ShipInfo>();
			var ship = info.LoadPrefab().Clone().GetComponent<Ship>();
			ship.name = info.name;
			ship.transform.SetParent(transform, false);
			ship.gameObject.SetActive(false);
			ship.shipGuid = shipData.name;
			ship.createTime = new WaitTime(new DateTime(long.Parse(shipData["readyAt"].text), DateTimeKind.Utc));
			_ships.Add(ship);
		}
		loading = false;
	}

	public IEnumerable<Ship> ships
	{
		get { return _ships; }
	}

	/// <summary>
	/// The ship the player sails: the one chosen, else the first.
	/// </summary>
	public Ship GetActiveShip()
	{
		var guid = data["activeShip"].text;
		return _ships.Find(s => s.shipGuid == guid) ?? (_ships.Count > 0 ? _ships[0] : null);
	}

	public void SetActiveShip(Ship ship)
	{
		data["activeShip"].text = ship.shipGuid;
	}
}
