/*
 * The sail ships of an online battle as its clients name them to each other: by the guid of the
 * ship each one sails for. Made on every client as a networked OnlineSailShip.
 */
using UnityEngine;

public static class OnlineSailUtils
{
	private const string SailShipPrefab = "Ships/OnlineSailShip";

	/// <summary>
	/// The ship, given its life, sails of the party for the player (else the local player); a
	/// task's ship (under OnlineTasksShips) is a task bot.
	/// </summary>
	public static SailShip CreateSailShip(Ship ship, Vector3 position, Quaternion rotation, string party, IBattleRoomPlayer player = null)
	{
		ShipUtils.AddLife(ship);
		Hash hash = new Hash();
		hash.Set("shipGuid", ship.shipGuid);
		hash.Set("isTaskBot", ship.GetComponentInParent<OnlineTasksShips>() != null);
		hash.Set("party", party);
		hash.Set("position", position);
		hash.Set("rotation", rotation.eulerAngles);
		hash.Set("player", (player ?? BattleRoom.instance.localBattlePlayer).data.ownerGuid);
		GameObject sailShip = PhotonNetwork.Instantiate(SailShipPrefab, position, rotation, 0, new object[] { hash.ToString() });
		return sailShip.GetComponent<SailShip>();
	}

	/// <summary>
	/// The ship sails as a bot's: the master client steers it, whoever made it.
	/// </summary>
	public static void PlayerToBot(SailShip sailShip)
	{
		sailShip.GetComponent<OnlineSailShip>().SetLocalUpdate(BattleRoom.instance.isMaster);
	}

	public static void SetSailShip(SailShip sailShip, Hash hash, string key)
	{
		hash.Set(key, sailShip.GetComponentInParent<Ship>().shipGuid);
	}

	/// <summary>
	/// The sail ship named under key, or null when this client has none.
	/// </summary>
	public static SailShip GetSailShip(Hash hash, string key)
	{
		var guid = hash.GetString(key);
		return Object.FindObjectsOfType<SailShip>().FirstOrDefault(s => s.GetComponentInParent<Ship>().shipGuid == guid);
	}
}
