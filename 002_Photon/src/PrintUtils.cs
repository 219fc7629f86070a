/*
 * Text of a collection for the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class PrintUtils
{
	/// <summary>
	/// Each item as print gives it, separated by commas.
	/// </summary>
	public static string PrintAll<T, TResult>(IEnumerable<T> items, Func<T, TResult> print)
	{
		return string.Join(", ", items.Select(print));
	}
}
