/*
 * The sail ships of an online battle as its clients name them to each other: by the guid of the
 * ship each one sails for.
 */
using UnityEngine;

public static class OnlineSailUtils
{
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
