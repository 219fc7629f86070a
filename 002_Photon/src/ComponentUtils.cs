/*
 * Component helpers: the nearest component of a type on the object or above it.
 */
using UnityEngine;

public static class ComponentUtils
{
	public static T GetParentComponent<T>(this Component component)
	{
		return component.GetComponentInParent<T>();
	}
}
