/*
 * The player's ships in a sailing battle: each ready ship of the fleet sails as a clone of its
 * ship prefab, with SailShip, Target (the player's party), Life (by the Life skill); its SailShip is its SailMover.
 * The current one is the ship the player steers, at first the fleet's active ship (told a frame after Start,
 * when the scene's objects and its controls listen); ChangeShip makes another current and raises TargetDefined
 * with its Target. When the current ship sinks the
 * next living one takes over, and when none is left the battle is lost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProfileSailShips : MonoBehaviour
{
	public enum EventType
	{
		TargetDefined,
	}

	private static ProfileSailShips _instance;

	public static ProfileSailShips instance
	{
		get { return _instance; }
	}

	[SerializeField] private string _party = "Player";
	[SerializeField] private float _spacing = 15f;

	private readonly List<Ship> _ships = new List<Ship>();
	private SailShip _current;

	public IEnumerable<Ship> ships
	{
		get { return _ships; }
	}

	public SailShip currentPlayerShip
	{
		get { return _current; }
	}

	public bool anyAliveShip
	{
		get { return _ships.Count(s => s.GetComponent<Life>().isAlive) > 0; }
	}

	private void Awake()
	{
		this.CheckInstance(ref _instance);
		CreateProfileShips();
	}

	private IEnumerator Start()
	{
		yield return null;
		ChangeShip(_current.GetComponent<Ship>());
	}

	/// <summary>
	/// The fleet sails anew, as at the battle's start, as when the battle goes on after a defeat.
	/// </summary>
	public void RecreateProfileShips()
	{
		foreach (Ship ship in _ships)
		{
			Destroy(ship.gameObject);
		}
		_ships.Clear();
		CreateProfileShips();
		ChangeShip(_current.GetComponent<Ship>());
	}

	private void CreateProfileShips()
	{
		Ship active = Profile.instance.GetActiveShip();
		Ship current = null;
		foreach (Ship fleetShip in Profile.instance.ships)
		{
			if (!fleetShip.createTime.ready)
			{
				continue;
			}
			Ship ship = fleetShip.GetAsset<ShipInfo>().LoadPrefab().Clone().GetComponent<Ship>();
			ship.name = fleetShip.name;
			ship.shipGuid = fleetShip.shipGuid;
			ship.transform.SetParent(transform, false);
			ship.transform.localPosition = new Vector3(0f, 0f, -_spacing * _ships.Count);
			ship.gameObject.AddComponent<SailShip>();
			ship.gameObject.AddComponent<Target>().party = _party;
			ShipUtils.AddLife(ship);
			_ships.Add(ship);
			if (fleetShip == active)
			{
				current = ship;
			}
		}
		_current = (current ?? _ships[0]).GetComponent<SailShip>();
	}

	private void OnEnable()
	{
		Messenger.AddListener(Target.EventType.TargetsChanged, OnTargetsChanged);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(Target.EventType.TargetsChanged, OnTargetsChanged);
	}

	private void OnTargetsChanged()
	{
		if (_current.GetComponent<Life>().isAlive)
		{
			return;
		}
		if (anyAliveShip)
		{
			ChangeShip(_ships.FirstOrDefault(s => s.GetComponent<Life>().isAlive));
		}
		else
		{
			SailController.instance.Defeat();
		}
	}

	public void ChangeShip(Ship ship)
	{
		_current = ship.GetComponent<SailShip>();
		Messenger.Invoke(EventType.TargetDefined, _current.me);
	}
}
