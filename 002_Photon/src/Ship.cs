/*
 * A ship of the player's fleet: its guid and the time it is built (ready) at. Its kind is the
 * ShipInfo of its AssetResource tag; ShipCargo and ShipSkills sit beside it.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
	public string shipGuid { get; set; }

	public WaitTime createTime { get; set; }
}
