/*
 * Transform changes that skip the write when the value is already set.
 */
using UnityEngine;

public static class TransformUtils
{
	public static void ChangeLocalPosition(this Transform transform, Vector3 position)
	{
		if (transform.localPosition != position)
		{
			transform.localPosition = position;
		}
	}

	public static void ChangePosition(this Transform transform, Vector3 position)
	{
		if (transform.position != position)
		{
			transform.position = position;
		}
	}

	public static void ChangeAngles(this Transform transform, Vector3 angles)
	{
		if (transform.eulerAngles != angles)
		{
			transform.eulerAngles = angles;
		}
	}

	public static void ChangeLocalScale(this Transform transform, Vector3 scale)
	{
		if (transform.localScale != scale)
		{
			transform.localScale = scale;
		}
	}
}
