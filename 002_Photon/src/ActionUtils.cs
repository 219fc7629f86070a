/*
 * Raises an event only when it has listeners.
 */
using System;

public static class ActionUtils
{
	public static void SafeInvoke(this Action action)
	{
		if (action != null)
		{
			action();
		}
	}

	public static void SafeInvoke<T>(this Action<T> action, T argument)
	{
		if (action != null)
		{
			action(argument);
		}
	}
}
