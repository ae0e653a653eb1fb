using System;
using System.Collections;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Simple ArrayList which ensures only unique values are added.
	/// </summary>
	public class UniqueValueList:ArrayList
	{
		/// <summary>
		/// Initializes a new instance of the UniqueValueList class.
		/// </summary>
		public UniqueValueList()
			: base()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the UniqueValueList class.
		/// </summary>
		/// <param name="c">List with which to initialize the list.</param>
		public UniqueValueList(ICollection c)
			: this()
		{
			// Duplicates in c are kept once, in first-seen order: {a, b, a} gives {a, b}.
			foreach(object value in c)
			{
				// do this using our Add, so we add as much values as unique values in case there're duplicates.
				this.Add(value);
			}
		}

		/// <summary>
		/// Copies the elements of the specified collection to the end of the <see cref="BRINENOR.GalbeRa.ApplicationCore.UniqueValueList"/>, in the order in which they are returned by the collection's enumerator.
		/// </summary>
		/// <param name="c">The collection whose elements should be added to the end of the <see cref="T:System.Collections.ArrayList"></see>. The collection can itself be null, but it cannot contain null elements.</param>
		public override void AddRange(ICollection c)
		{
			// cast or create a UniqueValueList so we can use copyong by reference, instead of using string-match for comparison.
			UniqueValueList castedCollection = c as UniqueValueList;
			// A UniqueValueList is built first when c is not one already, which removes duplicates
			// within c before they are compared with this list.
			if(castedCollection==null)
			{
				castedCollection = new UniqueValueList(c);
			}

			// ok use this collection to add the new values.
			foreach(object toAdd in castedCollection)
			{
				// use our Add, since that puts them in the right location
				this.Add(toAdd);
			}
		}

		/// <summary>
		/// Inserts an element into the <see cref="T:System.Collections.ArrayList"></see> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The <see cref="T:System.Object"></see> to insert. The value can be null.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">index is less than zero.-or-index is greater than <see cref="P:System.Collections.ArrayList.Count"></see>.</exception>
		public override void Insert(int index, object value)
		{
			// first check if the value is already in the list.
			if(!this.Contains(value))
			{
				// A value already present is ignored without an exception, and Count stays the
				// same.
				base.Insert(index, value);
			}
		}

		/// <summary>
		/// Adds the object to the end of the <see cref="BRINENOR.GalbeRa.ApplicationCore.UniqueValueList"/> if it's not present yet.
		/// </summary>
		/// <param name="value">The <see cref="T:System.Object"></see> to be added to the end of the <see cref="T:System.Collections.ArrayList"></see>. The value can be null.</param>
		/// <returns>index of the value, either the existing one or the one it was added at.</returns>
		public override int Add(object value)
		{
			// IndexOf compares with Equals, so two distinct objects that are equal count as one.
			// For a duplicate, the index of the existing entry is returned.
			int index = this.IndexOf(value);
			if(index < 0)
			{
				return base.Add(value);
			}
			return index;
		}
		

		/// <summary>
		/// Inserts the elements of a collection into the <see cref="T:System.Collections.ArrayList"></see> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the new elements should be inserted.</param>
		/// <param name="c">The <see cref="T:System.Collections.ICollection"></see> whose elements should be inserted into the <see cref="T:System.Collections.ArrayList"></see>. The collection itself cannot be null, but it can contain elements that are null.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">index is less than zero.-or-index is greater than <see cref="P:System.Collections.ArrayList.Count"></see>.</exception>
		/// <exception cref="T:System.ArgumentNullException">c is null.</exception>
		public override void InsertRange(int index, ICollection c)
		{
			// cast or create a UniqueValueList so we can use copying by reference, instead of using object.Equals.
			UniqueValueList castedCollection = c as UniqueValueList;
			if(castedCollection==null)
			{
				castedCollection = new UniqueValueList(c);
			}

			// Duplicates within c, and values already in this list, are removed before the block is inserted at index.
			ArrayList toInsert = new ArrayList();
			foreach(object value in castedCollection)
			{
				if(!this.Contains(value))
				{
					toInsert.Add(value);
				}
			}
			base.InsertRange(index, toInsert);
		}

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		public override object this[int index]
		{
			get{return base[index];}
			set
			{
				// only if the value is not present yet, we'll change it, otherwise we leave it intact
				if(!this.Contains(value))
				{
					// Assigning a value that is present anywhere in the list, including at this
					// same index, leaves the slot unchanged.
					base[index] = value;
				}
			}
		}
	}
}
