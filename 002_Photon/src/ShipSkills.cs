/*
 * A ship's level, which its skills grow with.
 */
using UnityEngine;

public class ShipSkills : MonoBehaviour
{
	public int shipLevel = 1;
}
