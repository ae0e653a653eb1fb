using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace BRINENOR.Tools.BCLExtensions.CollectionsRelated
{
	/// <summary>
	/// Extension methods for collections and dictionaries.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// Gets the value stored under the key, or the default value of TValue if the key isn't present.
		/// </summary>
		/// <param name="source">The dictionary.</param>
		/// <param name="key">The key.</param>
		public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> source, TKey key)
		{
			TValue toReturn;
			if((source == null) || (key == null) || !source.TryGetValue(key, out toReturn))
			{
				return default(TValue);
			}
			return toReturn;
		}


		/// <summary>
		/// Adds the values to the collection.
		/// </summary>
		/// <param name="destination">The collection to add to.</param>
		/// <param name="toAdd">The values to add. Can be null.</param>
		public static void AddRange<T>(this ICollection<T> destination, IEnumerable<T> toAdd)
		{
			if((destination == null) || (toAdd == null))
			{
				return;
			}
			foreach(T value in toAdd)
			{
				destination.Add(value);
			}
		}


		/// <summary>
		/// Wraps the list in a read-only collection.
		/// </summary>
		/// <param name="source">The list.</param>
		public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this List<T> source)
		{
			return new ReadOnlyCollection<T>(source ?? new List<T>());
		}


		/// <summary>
		/// Determines whether the sequence is null or has no values.
		/// </summary>
		/// <param name="source">The sequence.</param>
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
		{
			return (source == null) || !source.Any();
		}


		/// <summary>
		/// Determines whether the two sequences contain the same values, regardless of order and duplicates.
		/// </summary>
		/// <param name="first">The first sequence.</param>
		/// <param name="second">The second sequence.</param>
		public static bool SetEqual<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			if((first == null) || (second == null))
			{
				return (first == null) && (second == null);
			}
			return new HashSet<T>(first).SetEquals(second);
		}


		/// <summary>
		/// Swaps the values at the two indices.
		/// </summary>
		/// <param name="source">The list.</param>
		/// <param name="index1">The first index.</param>
		/// <param name="index2">The second index.</param>
		public static void SwapValues<T>(this IList<T> source, int index1, int index2)
		{
			if((source == null) || (index1 == index2))
			{
				return;
			}
			T value1 = source[index1];
			source[index1] = source[index2];
			source[index2] = value1;
		}


		/// <summary>
		/// Creates a multi value dictionary with the values of the sequence, stored under the key produced by the key func.
		/// </summary>
		/// <param name="source">The sequence.</param>
		/// <param name="keyFunc">The func which produces the key for a value.</param>
		public static MultiValueDictionary<TKey, TValue> ToMultiValueDictionary<TKey, TValue>(this IEnumerable<TValue> source, Func<TValue, TKey> keyFunc)
		{
			var toReturn = new MultiValueDictionary<TKey, TValue>();
			if(source == null)
			{
				return toReturn;
			}
			foreach(TValue value in source)
			{
				toReturn.Add(keyFunc(value), value);
			}
			return toReturn;
		}
	}
}
