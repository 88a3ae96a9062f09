/*
 * Extension helpers that iterate over sequences to test, compare, convert and join items. Most
 * enumerate the source directly and stop early once a match or mismatch decides the result.
 * SetEqual also uses LINQ for counts and for its final check. Convert is the lazy one: it returns
 * a private enumerable that runs the converter only as items are pulled.
 */
using System;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace WelveVex.ScanDevice.EC1000.Extensions;

public static class IEnumerableExtensions
{
	public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
	{
		foreach (var item in items)
		{
			action(item);
		}
	}

	/// <summary>
	/// Uses the default equality comparer and returns false for an empty sequence; for example,
	/// selecting Length over "ab" and "cd" gives true, while "ab" and "c" fails on the second item.
	/// </summary>
	public static bool AreAllSame<T, TValue>(this IEnumerable<T> items, Func<T, TValue> selector)
	{
		var result = default(TValue);
		var hasValue = false;
		foreach (var item in items)
		{
			var selected = selector(item);
			if (hasValue)
			{
				if (!EqualityComparer<TValue>.Default.Equals(selected, result))
				{
					return false;
				}
			}
			else
			{
				result = selected;
				hasValue = true;
			}
		}

		return hasValue;
	}

	public static void ForEach(this IEnumerable items, Action<object> action)
	{
		foreach (var item in items)
		{
			action(item);
		}
	}

	public static IEnumerable<TResult> Convert<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> converter)
	{
		return new ConvertEnumerable<TSource, TResult>(items, converter);
	}

	public static Collection<T> ToCollection<T>(this IEnumerable<T> items)
	{
		var collection = new Collection<T>();
		foreach (var item in items)
		{
			collection.Add(item);
		}
		return collection;
	}

	public static bool Contains(this IEnumerable<string> items, string value, bool ignoreCase)
	{
		// The comparison follows the current culture, and ignoreCase switches to that culture's
		// case-insensitive rules.
		var comparison = ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
		foreach (var item in items)
		{
			if (string.Compare(item, value, comparison) == 0)
			{
				return true;
			}
		}
		return false;
	}

	public static bool Contains<T>(this IEnumerable<T> items, T value)
	{
		var comparer = EqualityComparer<T>.Default;
		foreach (var item in items)
		{
			if (comparer.Equals(item, value))
			{
				return true;
			}
		}
		return false;
	}

	public static bool SetEqual<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
	{
		return first.SetEqual(second, EqualityComparer<TSource>.Default);
	}

	public static bool SetEqual<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second, IEqualityComparer<TSource> comparer)
	{
		// A null on either side gives false, even when both are null.
		if (first == null || second == null)
		{
			return false;
		}

		// Counts must match; the searches below check that every item of each is found in the other.
		if (first.Count() != second.Count())
		{
			return false;
		}

		// One enumerator is shared across all items so each search resumes where the previous one
		// stopped, wrapping round once by starting a fresh enumerator. An item of the second
		// sequence matches only once.
		var enumerator = second.GetEnumerator();
		// Holds the positions in second that are already matched, so duplicates pair one to one.
		// With first {a,a,b} and second {a,b,b}, the second a scans positions 1 and 2, wraps,
		// finds position 0 used and returns false.
		var used = new HashSet<int>();
		var index = -1;

		foreach (var a in first)
		{
			var triedReset = false;
			while (true)
			{
				if (enumerator.MoveNext() == false)
				{
					if (triedReset == true)
					{
						return false;
					}
					enumerator.Dispose();
					enumerator = second.GetEnumerator();
					index = -1;
					triedReset = true;
				}
				else
				{
					index += 1;
					if (!used.Contains(index) && comparer.Equals(a, enumerator.Current))
					{
						used.Add(index);
						break;
					}
				}
			}
		}

		enumerator.Dispose();
		return second.All(b => first.Contains(b, comparer));
	}

	/// <summary>
	/// The separator goes only between items, so {"a","b","c"} with "," gives "a,b,c", and an empty
	/// sequence gives an empty string.
	/// </summary>
	public static string Combine(this IEnumerable<string> items, string combinePart)
	{
		var result = string.Empty;

		var list = items.ToList();
		for (var i = 0; i < list.Count - 1; ++i)
		{
			result += list[i];
			result += combinePart;
		}

		if (list.Count > 0)
		{
			result += list[list.Count - 1];
		}
		return result;
	}

	/// <summary>
	/// Serves as both the sequence and its enumerator. Each GetEnumerator call returns a fresh
	/// instance, so separate enumerations never share a position.
	/// </summary>
	private class ConvertEnumerable<TSource, TResult> : IEnumerable<TResult>, IEnumerator<TResult>
	{
		private readonly IEnumerable<TSource> _source;
		private IEnumerator<TSource> _sourceEnumerator;
		private readonly Func<TSource, TResult> _converter;
		private TResult _current;

		public ConvertEnumerable(IEnumerable<TSource> source, Func<TSource, TResult> converter)
		{
			_source = source;
			_converter = converter;
		}

		public TResult Current
		{
			get { return _current; }
			private set { _current = value; }
		}

		object IEnumerator.Current => Current;

		public bool MoveNext()
		{
			// The source enumerator is created on the first MoveNext, so no source work happens
			// until iteration begins.
			if (_sourceEnumerator == null)
			{
				_sourceEnumerator = _source.GetEnumerator();
			}

			if (_sourceEnumerator.MoveNext())
			{
				// The converter runs once per item pulled, and Current keeps the last converted
				// value.
				Current = _converter(_sourceEnumerator.Current);
				return true;
			}

			return false;
		}

		public void Dispose()
		{
		}

		public void Reset()
		{
			_sourceEnumerator.Reset();
		}

		public IEnumerator GetEnumerator()
		{
			return new ConvertEnumerable<TSource, TResult>(_source, _converter);
		}

		IEnumerator<TResult> IEnumerable<TResult>.GetEnumerator()
		{
			return new ConvertEnumerable<TSource, TResult>(_source, _converter);
		}
	}
}
