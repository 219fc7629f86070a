/*
 * Waits for a WWW request on the global Async host and then calls back.
 */
using System;
using System.Collections;
using UnityEngine;

public static class WWWUtils
{
	public static Coroutine Wait(this WWW www, Action completed)
	{
		return Async.instance.StartCoroutine(CoWait(www, completed));
	}

	static IEnumerator CoWait(WWW www, Action completed)
	{
		yield return www;
		completed();
	}
}
