/*
 * Transform changes that skip the write when the value is already set, a child made anew, and a
 * reset under a new parent.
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

	public static void ChangeLocalAngles(this Transform transform, Vector3 angles)
	{
		if (transform.localEulerAngles != angles)
		{
			transform.localEulerAngles = angles;
		}
	}

	/// <summary>
	/// Destroys the child held in child, if any, and makes a new empty one by that name.
	/// </summary>
	public static void RecreateChild(this Transform transform, ref Transform child, string name)
	{
		if (child != null)
		{
			Object.Destroy(child.gameObject);
		}
		child = new GameObject(name).transform;
		child.SetParent(transform, false);
	}

	/// <summary>
	/// Puts the transform under parent with no local offset, turn or scale.
	/// </summary>
	public static void ResetPRS(this Transform transform, Transform parent)
	{
		transform.SetParent(parent, false);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
}
