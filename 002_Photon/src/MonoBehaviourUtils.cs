/*
 * Helpers for scripts: the global-instance check that keeps one persistent object of a kind, and
 * starting a coroutine from its method.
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
		if (instance != null && instance != script) {
			UnityEngine.Object.Destroy(script.gameObject);
			return false;
		}

		instance = script;
		UnityEngine.Object.DontDestroyOnLoad(script.gameObject);
		return true;
	}

	public static Coroutine StartCoroutine(this MonoBehaviour script, Func<IEnumerator> coroutine)
	{
		return script.StartCoroutine(coroutine());
	}
}
