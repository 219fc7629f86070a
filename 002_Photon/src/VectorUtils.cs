/*
 * A vector with one coordinate changed.
 */
using UnityEngine;

public static class VectorUtils
{
	public static Vector3 ChangeY(this Vector3 vector, float y)
	{
		vector.y = y;
		return vector;
	}

	public static Vector3 ChangeZ(this Vector3 vector, float z)
	{
		vector.z = z;
		return vector;
	}
}
