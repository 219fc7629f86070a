/*
 * Finds live objects in the scene by type.
 */
using UnityEngine;

public static class Find
{
	/// <summary>
	/// The first active object of type T, or null.
	/// </summary>
	public static T First<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}
}
