/*
 * GameObject helpers: activation that reports a change, a component added when missing, and
 * calling a method by name on the object's scripts directly, which works while the object is being
 * destroyed or is inactive, falling back to SendMessage when no script has it.
 */
using System.Reflection;
using UnityEngine;

public static class GameObjectUtils
{
	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// Sets the active flag; true when it changed.
	/// </summary>
	public static bool ChangeActive(this GameObject go, bool active)
	{
		if (go.activeSelf == active) {
			return false;
		}
		go.SetActive(active);
		return true;
	}

	/// <summary>
	/// The object's component of the type, added first when it has none and addIfMissing is set.
	/// </summary>
	public static T GetComponent<T>(this GameObject go, bool addIfMissing) where T : Component
	{
		var component = go.GetComponent<T>();
		if (component == null && addIfMissing) {
			component = go.AddComponent<T>();
		}
		return component;
	}

	public static void InvokeOrMessage(this GameObject go, string function, SendMessageOptions options)
	{
		bool invoked = false;
		foreach (var script in go.GetComponents<MonoBehaviour>()) {
			var method = script.GetType().GetMethod(function, Flags, null, System.Type.EmptyTypes, null);
			if (method != null) {
				method.Invoke(script, null);
				invoked = true;
			}
		}

		if (!invoked) {
			go.SendMessage(function, options);
		}
	}

	public static void ChildrenInvoke(this GameObject go, string function, bool includeInactive, SendMessageOptions options)
	{
		foreach (var child in go.GetComponentsInChildren<Transform>(includeInactive)) {
			child.gameObject.InvokeOrMessage(function, options);
		}
	}
}
