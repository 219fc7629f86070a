/*
 * Helpers for scripts: the instance checks that keep one object of a kind (a persistent one or one
 * in the scene), starting a coroutine from its method, and calling an action after a wait.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourUtils
{
	/// <summary>
	/// Makes script the global instance and keeps it across scenes; a second one destroys its
	/// object and gets false.
	/// </summary>
	public static bool CheckGlobalInstance<T>(this T script, ref T instance) where T : MonoBehaviour
	{
		if (!CheckInstance(script, ref instance)) {
			return false;
		}

		UnityEngine.Object.DontDestroyOnLoad(script.gameObject);
		return true;
	}

	/// <summary>
	/// Makes script the instance of its scene; a second one destroys its object and gets false.
	/// </summary>
	public static bool CheckInstance<T>(this T script, ref T instance) where T : MonoBehaviour
	{
		if (instance != null && instance != script) {
			UnityEngine.Object.Destroy(script.gameObject);
			return false;
		}

		instance = script;
		return true;
	}

	/// <summary>
	/// A coroutine method of the script's own starts by its name, so that StopCoroutine can stop it.
	/// </summary>
	public static Coroutine StartCoroutine(this MonoBehaviour script, Func<IEnumerator> coroutine)
	{
		return ReferenceEquals(coroutine.Target, script) ? script.StartCoroutine(coroutine.Method.Name) : script.StartCoroutine(coroutine());
	}

	public static void StopCoroutine(this MonoBehaviour script, Func<IEnumerator> coroutine)
	{
		script.StopCoroutine(coroutine.Method.Name);
	}

	/// <summary>
	/// Calls action after time seconds, unless the script is gone by then.
	/// </summary>
	public static Coroutine StartWaitTime(this MonoBehaviour script, float time, Action action)
	{
		return script.StartCoroutine(coWaitTime(time, action));
	}

	static IEnumerator coWaitTime(float time, Action action)
	{
		yield return new WaitForSeconds(time);
		action();
	}

	/// <summary>
	/// Starts the coroutine method again, stopping its run in progress. A script on a hidden object
	/// (a frame that an event's earlier listener has just replaced) starts none.
	/// </summary>
	public static Coroutine RestartCoroutine(this MonoBehaviour script, Func<IEnumerator> coroutine)
	{
		script.StopCoroutine(coroutine.Method.Name);
		if (!script.gameObject.activeInHierarchy) return null;
		return script.StartCoroutine(coroutine.Method.Name);
	}
}
