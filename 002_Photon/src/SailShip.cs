/*
 * A ship in a sailing battle: its Target (me); as a SailMover it can be stunned by a hook or a blow.
 */
using UnityEngine;

public class SailShip : SailMover
{
	public Target me
	{
		get { return GetComponent<Target>(); }
	}
}
