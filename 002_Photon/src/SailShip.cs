/*
 * A ship in a sailing battle: its Target (me), the Ship it sails for online (info); as a SailMover
 * it can be stunned by a hook or a blow.
 */
using UnityEngine;

public class SailShip : SailMover
{
	public Target me
	{
		get { return GetComponent<Target>(); }
	}

	public Ship info { get; set; }
}
