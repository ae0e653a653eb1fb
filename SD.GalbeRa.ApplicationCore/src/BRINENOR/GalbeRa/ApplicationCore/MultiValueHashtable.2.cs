using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Extension of the Dictionary class, which is able to store multiple objects in the value, under the assumption that the values are uniquevaluelists
	/// </summary>
	public class MultiValueHashtable<TKey, TValue>:Dictionary<TKey, UniqueValueList<TValue>>
	{
		/// <summary>
		/// Initializes a new instance of the MultiValueHashtable class.
		/// </summary>
		public MultiValueHashtable(int capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MultiValueHashtable class.
		/// </summary>
		public MultiValueHashtable()
			: base()
		{
		}


		/// <summary>
		/// Adds an element with the specified key and value to the <see cref="T:System.Collections.Hashtable"></see>.
		/// </summary>
		/// <param name="key">The key of the element to add.</param>
		/// <param name="value">The value of the element to add.</param>
		public void Add(TKey key, TValue value)
		{
			UniqueValueList<TValue> stringsForKey = null;
			// Each key maps to one UniqueValueList<TValue>. A repeated value for the same key is
			// stored once.
			if(this.ContainsKey(key))
			{
				stringsForKey = this[key];
			}
			else
			{
				stringsForKey = new UniqueValueList<TValue>();
				base.Add(key, stringsForKey);
			}
			stringsForKey.Add(value);
		}


		/// <summary>
		/// Adds the elements with the specified key and values to the <see cref="T:System.Collections.Hashtable"></see>.
		/// </summary>
		/// <param name="key">The key of the elements to add.</param>
		/// <param name="values">The values of the elements to add.</param>
		public void Add(TKey key, ICollection<TValue> values)
		{
			UniqueValueList<TValue> stringsForKey = null;
			if(this.ContainsKey(key))
			{
				stringsForKey = this[key];
			}
			else
			{
				stringsForKey = new UniqueValueList<TValue>();
				base.Add(key, stringsForKey);
			}
			// Values already listed for the key are skipped.
			stringsForKey.AddRange(values);
		}

		/// <summary>
		/// Determines whether the specific combination of key and value is present in this instance.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <returns>true if present, false otherwise</returns>
		public virtual bool Contains(TKey key, TValue value)
		{
			// ContainsKey is checked first, so the lookup below never raises KeyNotFoundException.
			if(!this.ContainsKey(key))
			{
				return false;
			}

			// check whether the value is present for the key passed in. 
			return this[key].Contains(value);
		}


		/// <summary>
		/// Gets the values stored under the key, or adds the values set to the values stored under the key.
		/// </summary>
		/// <param name="key">The key of the element.</param>
		public new UniqueValueList<TValue> this[TKey key]
		{
			get
			{
				if(!this.ContainsKey(key))
				{
					// This indexer returns null for a missing key. Code that holds the object as a
					// plain Dictionary uses the base indexer, which throws instead.
					return null;
				}
				return base[key];
			}
			set
			{
				// The call binds to Add with ICollection<TValue>, so assignment merges into the
				// existing list and does not replace it.
				this.Add(key, value);
			}
		}

		/// <summary>
		/// Removes the specific combination of key and value from the MultiValueHashtable
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void Remove(TKey key, TValue value)
		{
			// if the combination isn't present, exit. 
			if(!this.Contains(key, value))
			{
				return;
			}

			// combination is present, remove the value from the list for the associated key.
			UniqueValueList<TValue> stringsForKey = this[key];
			// Removing the last value also removes the key, so this method never leaves a key
			// mapped to an empty list.
			stringsForKey.Remove(value);

			// if the list is now empty, remove the key from the hashtable
			if(stringsForKey.Count <= 0)
			{
				// remove the key.
				base.Remove(key);
			}
		}
	}
}
