using System.Collections;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Extension of the hashtable class, which is able to store multiple objects in the value, under the assumption that the values are uniquevaluelists
	/// </summary>
	public class MultiValueHashtable:Hashtable
	{
		/// <summary>
		/// Initializes a new instance of the MultiValueHashtable class.
		/// </summary>
		public MultiValueHashtable(int capacity)
			:base(capacity)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the MultiValueHashtable class.
		/// </summary>
		public MultiValueHashtable()
			:base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the MultiValueHashtable class.
		/// </summary>
		public MultiValueHashtable(IDictionary d)
			:base(d)
		{
		}

		/// <summary>
		/// Adds an element with the specified key and value to the <see cref="T:System.Collections.Hashtable"></see>.
		/// </summary>
		/// <param name="key">The key of the element to add.</param>
		/// <param name="value">The value of the element to add.</param>
		public override void Add(object key, object value)
		{
			UniqueValueList stringsForKey = null;
			// Each key maps to a UniqueValueList. Values added under one key accumulate, and a
			// repeated value for the same key is stored once.
			if(this.ContainsKey(key))
			{
				// The cast assumes the stored value is a UniqueValueList. A value of another type,
				// for example one copied in through the IDictionary constructor, fails here.
				stringsForKey = (UniqueValueList)(this[key]);
			}
			else
			{
				stringsForKey = new UniqueValueList();
				base.Add(key, stringsForKey);
			}
			stringsForKey.Add(value);
		}
		
		
		/// <summary>
		/// Adds the elements with the specified key and values to the <see cref="T:System.Collections.Hashtable"></see>.
		/// </summary>
		/// <param name="key">The key of the elements to add.</param>
		/// <param name="values">The values of the elements to add.</param>
		public void Add(object key, ICollection values)
		{
			UniqueValueList stringsForKey = null;
			if(this.ContainsKey(key))
			{
				stringsForKey = (UniqueValueList)(this[key]);
			}
			else
			{
				stringsForKey = new UniqueValueList();
				base.Add(key, stringsForKey);
			}
			stringsForKey.AddRange(values);
		}
		
		
		/// <summary>
		/// Gets the values stored under the key, or adds the values set to the values stored under the key.
		/// </summary>
		/// <param name="key">The key of the element.</param>
		public UniqueValueList this[object key]
		{
			get
			{
				if(!this.ContainsKey(key))
				{
					// A missing key returns null rather than an empty list.
					return null;
				}
				return (UniqueValueList)base[key];
			}
			set
			{
				// The setter merges rather than replaces: assigning {b} to a key that holds {a}
				// leaves {a, b}.
				this.Add(key, value);
			}
		}
	}
}
