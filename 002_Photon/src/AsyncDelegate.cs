/*
 * Wraps a plain delegate call, with up to three arguments, as a one-step enumerable action that
 * carries a tag and an optional callback receiving the stored context. Each Create overload builds
 * a CoDelagate iterator around the delegate and its arguments, then hands it to the private
 * constructor. The delegate runs synchronously on the first MoveNext of that enumerator, which
 * then reports the end without yielding any value.
 */
using System;
using System.Collections;

public class AsyncDelegate : IEnumerable, IAsyncAction
{
	readonly IEnumerator _enumerator;
	readonly string _tag;
	readonly object _context;
	readonly Action<object> _callback;

	AsyncDelegate(IEnumerator enumerator, string tag, object context, Action<object> callback)
	{
		_enumerator = enumerator;
		// Unlike the other wrappers, the tag is stored as given, so tag can return null.
		_tag = tag;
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
	/// Nothing runs at creation; the arguments are captured, and action is invoked only when the
	/// enumerator is first advanced.
	/// </summary>
	public static AsyncDelegate Create(Action action, string tag)
	{
		return new AsyncDelegate(CoDelagate(action), tag, null, null);
	}

	public static AsyncDelegate Create(Action action, string tag, object context, Action<object> callback)
	{
		return new AsyncDelegate(CoDelagate(action), tag, context, callback);
	}

	public static AsyncDelegate Create<T>(Action<T> action, string tag, T arg)
	{
		return new AsyncDelegate(CoDelagate(action, arg), tag, null, null);
	}

	public static AsyncDelegate Create<T>(Action<T> action, string tag, object context, Action<object> callback, T arg)
	{
		return new AsyncDelegate(CoDelagate(action, arg), tag, context, callback);
	}
	
	public static AsyncDelegate Create<T1, T2>(Action<T1, T2> action, string tag, T1 arg1, T2 arg2)
	{
		return new AsyncDelegate(CoDelagate(action, arg1, arg2), tag, null, null);
	}
	
	public static AsyncDelegate Create<T1, T2>(Action<T1, T2> action, string tag, object context, Action<object> callback, T1 arg1, T2 arg2)
	{
		return new AsyncDelegate(CoDelagate(action, arg1, arg2), tag, context, callback);
	}
	
	public static AsyncDelegate Create<T1, T2, T3>(Action<T1, T2, T3> action, string tag, T1 arg1, T2 arg2, T3 arg3)
	{
		return new AsyncDelegate(CoDelagate(action, arg1, arg2, arg3), tag, null, null);
	}
	
	public static AsyncDelegate Create<T1, T2, T3>(Action<T1, T2, T3> action, string tag, object context, Action<object> callback, T1 arg1, T2 arg2, T3 arg3)
	{
		return new AsyncDelegate(CoDelagate(action, arg1, arg2, arg3), tag, context, callback);
	}

	#region CoDelagate
	
	public static IEnumerator CoDelagate (Action action)
	{
		// An exception thrown by action comes out of that first MoveNext call.
		action ();
		yield break;
	}

	static IEnumerator CoDelagate<T> (Action<T> action, T arg) 
	{
		action (arg);
		yield break;
	}
	
	static IEnumerator CoDelagate<T1, T2> (Action<T1, T2> action, T1 arg1, T2 arg2)
	{
		action (arg1, arg2);
		yield break;
	}
	
	static IEnumerator CoDelagate<T1, T2, T3> (Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
	{
		action (arg1, arg2, arg3);
		yield break;
	}
	
	#endregion CoDelagate
}
