/*
 * A ship's hold: how many goods it carries.
 */
using UnityEngine;

public class ShipCargo : MonoBehaviour
{
	public int capacity;
}
