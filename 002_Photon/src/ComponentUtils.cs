/*
 * Component helpers: the component of a type on the object or the nearest of its parents.
 */
using UnityEngine;

public static class ComponentUtils
{
	public static T GetParentComponent<T>(this Component component) where T : Component
	{
		return component.GetComponentInParent<T>();
	}
}
