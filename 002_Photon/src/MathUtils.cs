/*
 * Rotations from directions.
 */
using UnityEngine;

public static class MathUtils
{
	/// <summary>
	/// The rotation that keeps forward and turns the up side toward direction: a flat arrow
	/// pointing up, seen along forward, then points along direction.
	/// </summary>
	public static Quaternion DirectionToRotation(Vector3 forward, Vector3 direction)
	{
		return Quaternion.LookRotation(forward, direction);
	}
}
