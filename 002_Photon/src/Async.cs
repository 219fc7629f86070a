/*
 * Runs coroutines on one hidden GameObject, and wraps coroutines or coroutine factories as tagged,
 * enumerable actions with an optional completion callback. Async.instance creates the "@Async"
 * object on first use. Its keyed StartCoroutine records the key for as long as the routine runs,
 * so IsExecute can be polled. AsyncCoroutine stores one enumerator plus a tag, a context and a
 * callback, and Callback passes the context to the callback. Its Create overloads differ only in
 * how that enumerator is produced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Async : MonoBehaviour
{
	#region Singleton

	static Async _instance = null;
	
	public static Async instance
	{
		get
		{ 
			// After OnApplicationQuit the getter returns null instead of building a new object, so
			// callers during shutdown must expect null.
			if(_quit) {
				return null;
			}

			if(_instance != null) {
				return _instance;
			}
			else 
			{
				// Lazy creation: the first access with no live instance builds the host object,
				// and the new component's Awake also passes it to CheckGlobalInstance.
				var go = new GameObject("@Async");
				return _instance = go.AddComponent<Async>();
			}
		}
	}
	
	#endregion
	
	static bool _quit = false;
	
	/// <summary>
	/// Keys of keyed routines still running. It is a list, so duplicates count: two routines
	/// started with "load" add it twice, and IsExecute("load") stays true until both have finished
	/// and each has removed one copy.
	/// </summary>
	List<string> _keys = new List<String>();
	
	#region Methods
	
	public bool IsExecute(string key)
	{
		return _keys.Contains(key);
	}

	public Coroutine StartCoroutine(IEnumerator routine, string key)
	{
		// The wrapper runs here rather than the routine itself, so the key is registered before
		// the routine starts and removed only after it finishes.
		return StartCoroutine (CoExecute (routine, key));
	}

	IEnumerator CoExecute(IEnumerator routine, string key)
	{
		_keys.Add(key);

		yield return StartCoroutine (routine);

		_keys.Remove (key);
	}
	
	#endregion Methods
	
	#region MonoBehaviour
	
	void Awake()
	{
		MonoBehaviourUtils.CheckGlobalInstance<Async>(this, ref _instance);
	}

	void OnApplicationQuit()
	{
		_quit = true;
	}
	#endregion MonoBehaviour
}

public class AsyncCoroutine : IEnumerable, IAsyncAction
{
	readonly IEnumerator _enumerator;
	readonly string _tag;
	readonly object _context;
	readonly Action<object> _callback;

	AsyncCoroutine(IEnumerator enumerator, string tag, object context, Action<object> callback)
	{
		_enumerator = enumerator;
		// A null tag is stored as the empty string, so tag never returns null.
		_tag = tag ?? string.Empty;
		_context = context;
		_callback = callback;
	}

	#region IAsyncAction implementation

	void IAsyncAction.Callback ()
	{
		if (_callback != null) {
			_callback (_context);
		}
	}

	#endregion

	#region IEnumerable implementation
	/// <summary>
	/// Returns the same stored enumerator on every call, so the wrapped sequence can be walked
	/// through only once.
	/// </summary>
	public IEnumerator GetEnumerator ()
	{
		return _enumerator;
	}
	#endregion
	
	public string tag
	{
		get {
			return _tag;
		}
	}
	
	/// <summary>
	/// Wraps a coroutine that is already running; iterating the result only waits for it to end.
	/// </summary>
	public static AsyncCoroutine Create(Coroutine coroutine, string tag)
	{
		return new AsyncCoroutine(CoCoroutine(coroutine), tag, null, null);
	}
	
	public static AsyncCoroutine Create(Coroutine coroutine, string tag, object context, Action<object> callback)
	{
		return new AsyncCoroutine(CoCoroutine(coroutine), tag, context, callback);
	}

	/// <summary>
	/// The factory is not called here: CoCoroutine is an iterator, so coFunc runs only when the
	/// returned enumerator is first advanced.
	/// </summary>
	public static AsyncCoroutine Create(MonoBehaviour script, Func<Coroutine> coFunc, string tag)
	{
		return new AsyncCoroutine(CoCoroutine(script, coFunc), tag, null, null);
	}

	public static AsyncCoroutine Create(MonoBehaviour script, Func<Coroutine> coFunc, string tag, object context, Action<object> callback)
	{
		return new AsyncCoroutine(CoCoroutine(script, coFunc), tag, context, callback);
	}

	public static AsyncCoroutine Create<T>(MonoBehaviour script, Func<T, Coroutine> coFunc, string tag, T arg)
	{
		return new AsyncCoroutine(CoCoroutine(script, coFunc, arg), tag, null, null);
	}
	
	public static AsyncCoroutine Create<T>(MonoBehaviour script, Func<T, Coroutine> coFunc, string tag, object context, Action<object> callback, T arg)
	{
		return new AsyncCoroutine(CoCoroutine(script, coFunc, arg), tag, context, callback);
	}
	
	public static AsyncCoroutine Create<T1, T2>(MonoBehaviour script, Func<T1, T2, Coroutine> coFunc, string tag, T1 arg1, T2 arg2)
	{
		return new AsyncCoroutine(CoCoroutine(script, coFunc, arg1, arg2), tag, null, null);
	}
	
	public static AsyncCoroutine Create<T1, T2>(MonoBehaviour script, Func<T1, T2, Coroutine> coFunc, string tag, object context, Action<object> callback, T1 arg1, T2 arg2)
	{
		return new AsyncCoroutine(CoCoroutine(script, coFunc, arg1, arg2), tag, context, callback);
	}
	
	public static AsyncCoroutine Create<T1, T2, T3>(MonoBehaviour script, Func<T1, T2, T3, Coroutine> coFunc, string tag, T1 arg1, T2 arg2, T3 arg3)
	{
		return new AsyncCoroutine(CoCoroutine(script, coFunc, arg1, arg2, arg3), tag, null, null);
	}
	
	public static AsyncCoroutine Create<T1, T2, T3>(MonoBehaviour script, Func<T1, T2, T3, Coroutine> coFunc, string tag, object context, Action<object> callback, T1 arg1, T2 arg2, T3 arg3)
	{
		return new AsyncCoroutine(CoCoroutine(script, coFunc, arg1, arg2, arg3), tag, context, callback);
	}

	#region CoCoroutine

	public static IEnumerator CoCoroutine (MonoBehaviour script, Func<Coroutine> coFunc)
	{
		// The inner wait is started on script, so it runs as a coroutine of that MonoBehaviour.
		yield return script.StartCoroutine (CoCoroutine (coFunc ()));
	}
	
	public static IEnumerator CoCoroutine<T> (MonoBehaviour script, Func<T, Coroutine> coFunc, T arg)
	{
		yield return script.StartCoroutine (CoCoroutine (coFunc (arg)));
	}
	
	public static IEnumerator CoCoroutine<T1, T2> (MonoBehaviour script, Func<T1, T2, Coroutine> coFunc, T1 arg1, T2 arg2)
	{
		yield return script.StartCoroutine (CoCoroutine (coFunc (arg1, arg2)));
	}
	
	public static IEnumerator CoCoroutine<T1, T2, T3> (MonoBehaviour script, Func<T1, T2, T3, Coroutine> coFunc, T1 arg1, T2 arg2, T3 arg3)
	{
		yield return script.StartCoroutine (CoCoroutine (coFunc (arg1, arg2, arg3)));
	}
	
	public static IEnumerator CoCoroutine(Coroutine coroutine)
	{
		// A factory may return null; the sequence then ends at once without yielding.
		if (coroutine == null) {
			yield break;
		}
		
		yield return coroutine;
	}
	
	#endregion CoCoroutine
}
