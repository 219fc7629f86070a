/*
 * Wraps an existing enumerator as a tagged action with an optional callback that receives the
 * stored context. The shorter constructors chain to the full one, supplying an empty tag or no
 * context and callback.
 */
using System;
using System.Collections;

public class AsyncEnumerator : IEnumerable, IAsyncAction
{
	readonly IEnumerator _enumerator;
	readonly string _tag;
	readonly Action<object> _callback;
	readonly object _context;
	
	public AsyncEnumerator(IEnumerator enumerator, string tag, object context, Action<object> callback)
	{
		_enumerator = enumerator;
		_callback = callback;
		_context = context;
		// A null tag is stored as the empty string, so tag never returns null.
		_tag = tag ?? string.Empty;
	}

	public AsyncEnumerator(IEnumerator enumerator, string tag)
		: this (enumerator, tag, null, null)
	{
	}

	public AsyncEnumerator(IEnumerator enumerator, object context, Action<object> callback)
		: this (enumerator, string.Empty, context, callback)
	{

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
	
	public string tag
	{
		get {
			return _tag;
		}
	}

	public IEnumerator GetEnumerator ()
	{
		return _enumerator;
	}
	
	#endregion
}
