/*
 * Collection helpers for the scripts that don't import System.Linq, in the global namespace so
 * that every script sees them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class ClrUnityUtils
{
	/// <summary>
	/// Lazy: the selector runs only when the result is enumerated, and again on each new
	/// enumeration.
	/// </summary>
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
		// The selector is called once per item, so its result is kept in a local rather than
		// called a second time for the yield.
		foreach (var item in source) {
			var result = selector(item);
			if (result != null) {
				yield return result;
			}
		}
	}

	public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
	{
		foreach (var item in source) {
			if (predicate(item)) {
				yield return item;
			}
		}
	}

	public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
	{
		foreach (var item in source) {
			action(item);
		}
	}

	public static T RandomItem<T>(this IList<T> source)
	{
		// UnityEngine's integer Random.Range excludes its upper bound, so the index lies in
		// 0..Count-1. An empty list has no valid index, so indexing throws.
		return source[UnityEngine.Random.Range(0, source.Count)];
	}

	/// <summary>
	/// The item with the greatest key, or the default when there is none.
	/// </summary>
	public static T MaxElementOrDefault<T>(this IEnumerable<T> source, Func<T, int> key)
	{
		// found, not a null check on result, marks the first item, so a default-valued item still
		// counts. Ties keep the earlier item: keys 3, 5, 5 give the first 5. key is called again
		// on result at each comparison.
		T result = default(T);
		bool found = false;
		foreach (var item in source) {
			if (!found || key(item) > key(result)) {
				result = item;
				found = true;
			}
		}
		return result;
	}

	public static T MaxElement<T>(this IEnumerable<T> source, Func<T, int> key)
	{
		// The key is negated twice, once here and once in MinElement, so this ends as
		// MaxElementOrDefault with the original key. Unlike that method, it throws on an empty
		// sequence.
		return source.MinElement(i => -key(i));
	}

	public static T MinElement<T>(this IEnumerable<T> source, Func<T, int> key)
	{
		// The copy lets emptiness be checked before the search, since MaxElementOrDefault alone
		// would return the default for an empty sequence.
		var list = new List<T>(source);
		if (list.Count == 0) {
			throw new InvalidOperationException("The sequence is empty");
		}
		return list.MaxElementOrDefault(i => -key(i));
	}

	public static IEnumerable<T> Cast<T>(this IEnumerable source)
	{
		foreach (var item in source) {
			// Each item is cast only when enumerated, so a wrong type throws InvalidCastException
			// then, not here.
			yield return (T)item;
		}
	}

	public static bool IsNullOrEmpty<T>(this ICollection<T> source)
	{
		return source == null || source.Count == 0;
	}

	public static T[] ToArraySorted<T>(this IEnumerable<T> source, Func<T, int> key)
	{
		return source.SortToList(key).ToArray();
	}

	public static List<T> SortToList<T>(this IEnumerable<T> source, Func<T, int> key)
	{
		var list = new List<T>(source);
		// List.Sort is not stable, so items with equal keys may come out in any order. The key is
		// called on each side of every comparison.
		list.Sort((a, b) => key(a).CompareTo(key(b)));
		return list;
	}

	/// <summary>
	/// Sorts the array in place by the key.
	/// </summary>
	public static void Sort<T>(this T[] array, Func<T, int> key)
	{
		// Array.Sort is likewise unstable for equal keys.
		Array.Sort(array, (a, b) => key(a).CompareTo(key(b)));
	}

	public static int Count<T>(this IEnumerable<T> source)
	{
		int count = 0;
		// Walks the whole sequence even when it is a collection that knows its Count.
		foreach (var item in source) {
			count++;
		}
		return count;
	}

	public static int Count<T>(this IEnumerable<T> source, Func<T, bool> predicate)
	{
		return source.Where(predicate).Count();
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
		// Empty is told apart from a default first item by throwing rather than returning default.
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

	public static bool Any<T>(this IEnumerable<T> source)
	{
		// Stops at the first item, so an infinite sequence still returns.
		return source.Any(item => true);
	}

	public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> predicate)
	{
		foreach (var item in source) {
			if (predicate(item)) {
				return true;
			}
		}
		return false;
	}

	public static bool Contains<T>(this IEnumerable<T> source, T value)
	{
		// The default comparer handles null for reference types, so Contains(null) finds a null
		// item.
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
			// A null key makes the Dictionary throw ArgumentNullException, as in the other
			// dictionary builders here.
			if (!result.ContainsKey(key)) {
				result.Add(key, item);
			}
		}
		return result;
	}

	/// <summary>
	/// Keys the items; a key met twice throws, as LINQ's does.
	/// </summary>
	public static Dictionary<TKey, T> ToDictionary<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
	{
		var result = new Dictionary<TKey, T>();
		foreach (var item in source) {
			result.Add(keySelector(item), item);
		}
		return result;
	}

	public static Dictionary<TKey, TValue> ToUniqueDictionary<T, TKey, TValue>(this IEnumerable<T> source, Func<T, TKey> keySelector, Func<T, TValue> valueSelector)
	{
		var result = new Dictionary<TKey, TValue>();
		foreach (var item in source) {
			var key = keySelector(item);
			if (!result.ContainsKey(key)) {
				// The value selector runs only for the first item of each key.
				result.Add(key, valueSelector(item));
			}
		}
		return result;
	}

	public static List<T> ToList<T>(this IEnumerable<T> source)
	{
		return new List<T>(source);
	}

	/// <summary>
	/// The index of the first item that matches, or -1.
	/// </summary>
	public static int FirstIndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
	{
		int index = 0;
		foreach (var item in source) {
			if (predicate(item)) {
				return index;
			}
			index++;
		}
		return -1;
	}

	public static void AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
	{
		// The indexer adds a missing key and overwrites an existing one, unlike Add, which throws
		// on a duplicate.
		dictionary[key] = value;
	}

	/// <summary>
	/// The value under key, or the default when there is none.
	/// </summary>
	public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
	{
		TValue value;
		// On a miss TryGetValue sets value to default(TValue), e.g. 0 for int, so a miss and a
		// stored default look the same.
		dictionary.TryGetValue(key, out value);
		return value;
	}
}
