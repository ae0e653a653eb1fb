using System.Collections.Generic;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Dictionary which stores per key a set of unique values.
	/// </summary>
	/// <typeparam name="TKey">The type of the key.</typeparam>
	/// <typeparam name="TValue">The type of the values.</typeparam>
	public class MultiValueDictionary<TKey, TValue> : Dictionary<TKey, HashSet<TValue>>
	{
		/// <summary>
		/// Adds the value to the set of values stored under the key. A value already stored under the key is stored once.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void Add(TKey key, TValue value)
		{
			this.GetOrCreateSet(key).Add(value);
		}


		/// <summary>
		/// Adds the values to the set of values stored under the key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="values">The values. Can be null, in which case only the key is added.</param>
		public void AddRange(TKey key, IEnumerable<TValue> values)
		{
			HashSet<TValue> valuesForKey = this.GetOrCreateSet(key);
			if(values == null)
			{
				return;
			}
			foreach(TValue value in values)
			{
				valuesForKey.Add(value);
			}
		}


		/// <summary>
		/// Gets the set of values stored under the key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="returnEmptySetIfKeyNotFound">If true, an empty set is returned when the key isn't present, otherwise null.</param>
		/// <returns>The set of values stored under the key, or, if the key isn't present, an empty set or null</returns>
		public HashSet<TValue> GetValues(TKey key, bool returnEmptySetIfKeyNotFound)
		{
			HashSet<TValue> toReturn;
			if((key != null) && this.TryGetValue(key, out toReturn))
			{
				return toReturn;
			}
			return returnEmptySetIfKeyNotFound ? new HashSet<TValue>() : null;
		}


		/// <summary>
		/// Determines whether the value is stored under the key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <returns>true if the key is present and the value is in its set of values, false otherwise</returns>
		public bool ContainsValue(TKey key, TValue value)
		{
			HashSet<TValue> valuesForKey = this.GetValues(key, false);
			return (valuesForKey != null) && valuesForKey.Contains(value);
		}


		/// <summary>
		/// Merges the keys and values of the dictionary specified into this dictionary.
		/// </summary>
		/// <param name="toMerge">The dictionary to merge.</param>
		public void Merge(MultiValueDictionary<TKey, TValue> toMerge)
		{
			if(toMerge == null)
			{
				return;
			}
			foreach(KeyValuePair<TKey, HashSet<TValue>> pair in toMerge)
			{
				this.AddRange(pair.Key, pair.Value);
			}
		}


		/// <summary>
		/// Removes the value from the set of values stored under the key. The key is removed when its set is empty afterwards.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void Remove(TKey key, TValue value)
		{
			HashSet<TValue> valuesForKey;
			if((key == null) || !this.TryGetValue(key, out valuesForKey))
			{
				return;
			}
			valuesForKey.Remove(value);
			if(valuesForKey.Count <= 0)
			{
				base.Remove(key);
			}
		}


		/// <summary>
		/// Gets the set stored under the key, adding an empty set if the key isn't present.
		/// </summary>
		private HashSet<TValue> GetOrCreateSet(TKey key)
		{
			HashSet<TValue> toReturn;
			if(!this.TryGetValue(key, out toReturn))
			{
				toReturn = new HashSet<TValue>();
				base.Add(key, toReturn);
			}
			return toReturn;
		}
	}
}
