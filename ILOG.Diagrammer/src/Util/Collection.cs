using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Diagrammer.Util
{
	/// <summary>
	/// A list that lets derived classes watch every change: each change goes through one of the
	/// protected virtual methods (ClearItems, InsertItems, RemoveItems, SetItem, MoveItem,
	/// SortItems), which work on ranges so that a range change is one notification.
	/// </summary>
	[Serializable]
	public class Collection<T> : IList<T>, IList
	{
		private List<T> _items;

		public Collection()
		{
			_items = new List<T>();
		}

		/// <summary>
		/// The underlying list (a <see cref="List{T}"/>).
		/// </summary>
		protected IList<T> Items
		{
			get { return _items; }
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public T this[int index]
		{
			get { return _items[index]; }
			set
			{
				// The setter checks the range before calling SetItem, so an override of SetItem
				// can rely on 0 <= index < Count. The getter leaves the check to the inner list.
				if (index < 0 || index >= _items.Count)
					throw new ArgumentOutOfRangeException("index");
				SetItem(index, value);
			}
		}

		public void Add(T item)
		{
			InsertItems(_items.Count, new T[] { item });
		}

		public void AddRange(IEnumerable<T> collection)
		{
			InsertRange(_items.Count, collection);
		}

		public void Insert(int index, T item)
		{
			InsertRange(index, new T[] { item });
		}

		public void InsertRange(int index, IEnumerable<T> collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
			// index may equal Count, which appends. With Count 3, InsertRange(3, x) adds at the
			// end and InsertRange(4, x) throws.
			if (index < 0 || index > _items.Count)
				throw new ArgumentOutOfRangeException("index");
			InsertItems(index, collection);
		}

		public bool Remove(T item)
		{
			// Only the first equal item is removed, found with the list's default equality, as a
			// range of one.
			int index = _items.IndexOf(item);
			if (index < 0)
				return false;
			RemoveItems(index, 1);
			return true;
		}

		public void RemoveAt(int index)
		{
			RemoveRange(index, 1);
		}

		public void RemoveRange(int index, int count)
		{
			// The range must lie inside the list. With Count 5, RemoveRange(3, 2) is valid and
			// RemoveRange(3, 3) throws.
			if (index < 0 || count < 0 || index + count > _items.Count)
				throw new ArgumentOutOfRangeException("index");
			// A zero count passes the checks but makes no RemoveItems call, so derived classes see
			// no change.
			if (count > 0)
				RemoveItems(index, count);
		}

		public void Clear()
		{
			ClearItems();
		}

		/// <summary>
		/// Moves the item at <paramref name="oldIndex"/> to <paramref name="newIndex"/>.
		/// </summary>
		public void Move(int oldIndex, int newIndex)
		{
			MoveItem(oldIndex, newIndex);
		}

		public void Sort(IComparer<T> comparer)
		{
			SortItems(0, _items.Count, comparer);
		}

		public bool Contains(T item)
		{
			return _items.Contains(item);
		}

		public int IndexOf(T item)
		{
			return _items.IndexOf(item);
		}

		public void CopyTo(T[] array, int index)
		{
			_items.CopyTo(array, index);
		}

		public T[] ToArray()
		{
			return _items.ToArray();
		}

		public IEnumerator<T> GetEnumerator()
		{
			// Changing the list while enumerating makes the next MoveNext throw
			// InvalidOperationException.
			return _items.GetEnumerator();
		}

		protected virtual void ClearItems()
		{
			_items.Clear();
		}

		protected virtual void InsertItems(int index, IEnumerable<T> collection)
		{
			_items.InsertRange(index, collection);
		}

		protected virtual void RemoveItems(int index, int count)
		{
			_items.RemoveRange(index, count);
		}

		protected virtual void SetItem(int index, T item)
		{
			_items[index] = item;
		}

		protected virtual void MoveItem(int oldIndex, int newIndex)
		{
			// The item is removed before it is inserted, so newIndex counts positions in the
			// shortened list. With [A, B, C], Move(0, 2) gives [B, C, A].
			T item = _items[oldIndex];
			_items.RemoveAt(oldIndex);
			_items.Insert(newIndex, item);
		}

		protected virtual void SortItems(int index, int count, IComparer<T> comparer)
		{
			_items.Sort(index, count, comparer);
		}

		#region Explicit interface members

		bool ICollection<T>.IsReadOnly
		{
			get { return false; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (T)value; }
		}

		int IList.Add(object value)
		{
			Add((T)value);
			// Count - 1 is the new item's index because Add always inserts exactly one item at the
			// end.
			return _items.Count - 1;
		}

		bool IList.Contains(object value)
		{
			// A null value is never "is T", so this returns false for null even when T is a
			// reference type and the list holds a null.
			return value is T && Contains((T)value);
		}

		int IList.IndexOf(object value)
		{
			return value is T ? IndexOf((T)value) : -1;
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (T)value);
		}

		void IList.Remove(object value)
		{
			if (value is T)
				Remove((T)value);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)_items).SyncRoot; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)_items).CopyTo(array, index);
		}

		#endregion
	}
}
