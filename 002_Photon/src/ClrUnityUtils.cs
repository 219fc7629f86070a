/*
 * Collection helpers for the scripts that don't import System.Linq, in the global namespace so
 * that every script sees them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class ClrUnityUtils
{
	public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
	{
		foreach (var item in source) {
			yield return selector(item);
		}
	}

	/// <summary>
	/// Selects and drops the null results.
	/// </summary>
	public static IEnumerable<TResult> SelectNotNull<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) where TResult : class
	{
		foreach (var item in source) {
			var result = selector(item);
			if (result != null) {
				yield return result;
			}
		}
	}

	public static IEnumerable<T> Cast<T>(this IEnumerable source)
	{
		foreach (var item in source) {
			yield return (T)item;
		}
	}

	public static T[] ToArray<T>(this IEnumerable<T> source)
	{
		return new List<T>(source).ToArray();
	}

	public static T First<T>(this IEnumerable<T> source)
	{
		foreach (var item in source) {
			return item;
		}
		throw new InvalidOperationException("The sequence is empty");
	}

	public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
	{
		foreach (var item in source) {
			if (predicate(item)) {
				return item;
			}
		}
		return default(T);
	}

	public static bool Contains<T>(this IEnumerable<T> source, T value)
	{
		var comparer = EqualityComparer<T>.Default;
		foreach (var item in source) {
			if (comparer.Equals(item, value)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Keys the items, keeping the first item of each key.
	/// </summary>
	public static Dictionary<TKey, T> ToUniqueDictionary<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
	{
		var result = new Dictionary<TKey, T>();
		foreach (var item in source) {
			var key = keySelector(item);
			if (!result.ContainsKey(key)) {
				result.Add(key, item);
			}
		}
		return result;
	}

	public static void AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
	{
		dictionary[key] = value;
	}
}
