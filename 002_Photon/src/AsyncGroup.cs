/*
 * Combines several enumerators or actions into one enumerable action that finishes when all of
 * them have. CoGroup starts every member as its own coroutine on the given MonoBehaviour. Each
 * member's wrapper lowers a shared counter when it ends, and the group checks that counter once
 * per frame. The IAsyncAction overloads take each action's enumerator and pass it to the same
 * CoGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsyncGroup : IEnumerable, IAsyncAction
{
	/// <summary>
	/// Reference-type counter shared by the group and its member wrappers. Iterators cannot take
	/// ref parameters, so an object carries the count.
	/// </summary>
	class GroupSyncObject 
	{
		public int count;
	}

	readonly IEnumerator _enumerator;
	readonly string _tag;
	readonly object _context;
	readonly Action<object> _callback;

	AsyncGroup(IEnumerator enumerator, string tag, object context, Action<object> callback)
	{
		_enumerator = enumerator;
		_tag = tag;
		_context = context;
		_callback = callback;
	}

	#region IEnumerable implementation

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

	public void Callback ()
	{
		if (_callback != null) {
			_callback (_context);
		}
	}

	#region Create

	public static AsyncGroup Create(MonoBehaviour script, IEnumerable<IAsyncAction> asyncActions, string tag)
	{
		// Select is lazy, so each GetEnumerator call happens only when CoGroup starts iterating.
		return new AsyncGroup(CoGroup(script, asyncActions.Select(a => a.GetEnumerator())), tag, null, null);
	}

	public static AsyncGroup Create(MonoBehaviour script, IEnumerable<IAsyncAction> asyncActions, string tag, object context, Action<object> callback)
	{
		return new AsyncGroup(CoGroup(script, asyncActions.Select(a => a.GetEnumerator())), tag, context, callback);
	}
	
	public static AsyncGroup Create(MonoBehaviour script, IEnumerable<IEnumerator> enumerators, string tag)
	{
		return new AsyncGroup(CoGroup(script, enumerators), tag, null, null);
	}

	public static AsyncGroup Create(MonoBehaviour script, IEnumerable<IEnumerator> enumerators, string tag, object context, Action<object> callback)
	{
		return new AsyncGroup(CoGroup(script, enumerators), tag, context, callback);
	}
	
	#endregion Create

	#region CoGroup

	public static IEnumerator CoGroup(MonoBehaviour script, IEnumerable<IEnumerator> enumerators)
	{
		GroupSyncObject syncObject = new GroupSyncObject();
		foreach (var enumerator in enumerators) {
			++syncObject.count;
			script.StartCoroutine(CoGroupElement(script, enumerator, syncObject));
		}
		
		// Members run concurrently, so the group ends at the first frame check after the slowest
		// member finishes. With no members the count is 0, and it ends without yielding.
		while (syncObject.count > 0) {
			yield return null;
		}
	}

	static IEnumerator CoGroupElement(MonoBehaviour script, IEnumerator enumerator, GroupSyncObject syncObject)
	{
		yield return script.StartCoroutine(enumerator);
		--syncObject.count;
	}
	
	/// <summary>
	/// Waits on coroutines that are already running, one after another, skipping nulls; it ends
	/// once every one of them has finished.
	/// </summary>
	public static IEnumerator CoGroup(IEnumerable<Coroutine> coroutines)
	{
		foreach (var c in coroutines) {
			if (c != null) {
				yield return c;
			}
		}
	}

	#endregion CoGroup
}
