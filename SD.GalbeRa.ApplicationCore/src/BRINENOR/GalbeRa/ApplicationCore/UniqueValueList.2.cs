using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace SD.GalbeRa.ApplicationCore 
{
	/// <summary>
	/// Simple collection which ensures only unique values are added.
	/// </summary>
	public class UniqueValueList<T> : Collection<T>
	{
		/// <summary>
		/// Initializes a new instance of the UniqueValueList class.
		/// </summary>
		public UniqueValueList() : base()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the UniqueValueList class.
		/// </summary>
		/// <param name="c">List with which to initialize the list.</param>
		public UniqueValueList(ICollection<T> c) : this()
		{
			// Add goes through InsertItem, so duplicates in c are kept once, first occurrence
			// first.
			foreach(T value in c)
			{
				// do this using our Add, so we add as much values as unique values in case there're duplicates.
				this.Add(value);
			}
		}
		
		
		/// <summary>
		/// Copies the elements of the specified collection to the end of the <see cref="BRINENOR.GalbeRa.ApplicationCore.UniqueValueList"/>, in the order in which they are returned by the collection's enumerator.
		/// </summary>
		/// <param name="c">The collection whose elements should be added to the end of the <see cref="T:System.Collections.ArrayList"></see>. The collection can itself be null, but it cannot contain null elements.</param>
		public void AddRange(ICollection<T> c)
		{
			// cast or create a UniqueValueList so we can use copyong by reference, instead of using string-match for comparison.
			UniqueValueList<T> castedCollection = c as UniqueValueList<T>;
			// A UniqueValueList<T> is used as is. Any other collection is deduplicated first.
			if(castedCollection==null)
			{
				castedCollection = new UniqueValueList<T>(c);
			}

			// ok use this collection to add the new values.
			foreach(T toAdd in castedCollection)
			{
				// use our Add, since that puts them in the right location
				this.Add(toAdd);
			}
		}

		/// <summary>
		/// Inserts an element into the collection at the specified index, if it's not present yet.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="item">The item to insert. The value can be null.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">index is less than zero.-or-index is greater than the count.</exception>
		protected override void InsertItem(int index, T item)
		{
			// first check if the value is already in the list.
			if(!this.Contains(item))
			{
				// Add and Insert both reach InsertItem, so a duplicate is dropped without an
				// exception and Count stays the same.
				base.InsertItem(index, item);
			}
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		protected override void SetItem(int index, T item)
		{
			// check the index, if the index is the same, allow the set. If the index isn't the same, but the value is already present, prohibit it.
			if(this.IndexOf(item) == index || !this.Contains(item))
			{
				// Setting a value at its own index is allowed. Setting a value that already sits
				// at another index is ignored, which keeps the list unique.
				base.SetItem(index, item);
			}
		}
	}
}
