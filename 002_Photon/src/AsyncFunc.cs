/*
 * One asynchronous operation with a result: Start marks it executed with the caller's callback,
 * Finish ends it and hands the result to that callback and to the listeners added meanwhile.
 */
using System;

public class AsyncFunc<T>
{
	Action<T> _callbacks;

	public bool executed { get; private set; }

	public void Start(Action<T> callback)
	{
		executed = true;
		_callbacks = callback;
	}

	public void AddListner(Action<T> callback)
	{
		_callbacks += callback;
	}

	public void Finish(T result)
	{
		var callbacks = _callbacks;
		executed = false;
		_callbacks = null;
		if (callbacks != null) {
			callbacks(result);
		}
	}
}
