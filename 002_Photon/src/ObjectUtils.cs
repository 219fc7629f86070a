/*
 * Clones an object (a prefab, a GameObject or a component's object) under its own name.
 */
using UnityEngine;

public static class ObjectUtils
{
	public static T Clone<T>(this T original) where T : Object
	{
		T clone = Object.Instantiate(original);
		clone.name = original.name;
		return clone;
	}
}
