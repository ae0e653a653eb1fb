using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Bindable list which performs every change (add, insert, remove, set, clear) as a command through the command queue manager, so every
	/// change can be undone and redone. Derived classes can act on changes by overriding the OnAdding*, OnRemoving* and OnClearing* methods.
	/// </summary>
	/// <typeparam name="T">The type of the elements.</typeparam>
	public class CommandifiedList<T> : Collection<T>, IBindingList
	{
		#region Class Member Declarations
		private readonly bool _skipDuplicatesAdd;
		private readonly object _semaphore = new object();
		#endregion

		#region Events
		/// <summary>
		/// Raised when the list or an element in the list changes.
		/// </summary>
		public event ListChangedEventHandler ListChanged;

		/// <summary>
		/// Raised when an element has been removed from the list.
		/// </summary>
		public event EventHandler<CollectionElementRemovedEventArgs<T>> ElementRemoved;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandifiedList{T}"/> class.
		/// </summary>
		public CommandifiedList()
			: this(false)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="CommandifiedList{T}"/> class.
		/// </summary>
		/// <param name="skipDuplicatesAdd">If true, adding or inserting an element which is already in the list is ignored.</param>
		public CommandifiedList(bool skipDuplicatesAdd)
		{
			_skipDuplicatesAdd = skipDuplicatesAdd;
		}


		/// <summary>
		/// Creates a new element, adds it to the list and returns it.
		/// </summary>
		/// <returns>The new element</returns>
		public virtual object AddNew()
		{
			T toAdd = Activator.CreateInstance<T>();
			this.Add(toAdd);
			return toAdd;
		}


		/// <summary>
		/// Raises the ListChanged event with the type of change and indices specified, unless events are suppressed.
		/// </summary>
		/// <param name="changeType">The type of change.</param>
		/// <param name="oldIndex">The old index.</param>
		/// <param name="newIndex">The new index, e.g. the index of the element which changed.</param>
		protected virtual void NotifyChange(ListChangedType changeType, int oldIndex, int newIndex)
		{
			if(this.SuppressEvents)
			{
				return;
			}
			this.ListChanged?.Invoke(this, new ListChangedEventArgs(changeType, newIndex, oldIndex));
		}


		/// <summary>
		/// Creates a new list with the elements of this list. The copy is made while no other thread changes this list.
		/// </summary>
		public List<T> ToListSafe()
		{
			lock(_semaphore)
			{
				return new List<T>(this);
			}
		}


		/// <summary>
		/// Moves the element at the current index to the new index, through a command. Raises ListChanged with ItemMoved.
		/// </summary>
		/// <param name="currentIndex">The index of the element to move.</param>
		/// <param name="newIndex">The index to move the element to.</param>
		public void MoveElement(int currentIndex, int newIndex)
		{
			if((currentIndex == newIndex) || (currentIndex < 0) || (currentIndex >= this.Count) || (newIndex < 0) || (newIndex >= this.Count))
			{
				return;
			}
			CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(
				new Command<T>(() => this.PerformMoveItem(currentIndex, newIndex), () => this.PerformMoveItem(newIndex, currentIndex), "Move item in list"));
		}


		#region Overridable hooks
		/// <summary>
		/// Called before an element is added to the list (also when a removal is undone).
		/// </summary>
		/// <param name="item">The item to add.</param>
		protected virtual void OnAddingItem(T item)
		{
		}


		/// <summary>
		/// Called after an element has been added to the list.
		/// </summary>
		/// <param name="item">The item added.</param>
		protected virtual void OnAddingItemComplete(T item)
		{
		}


		/// <summary>
		/// Called before an element is removed from the list (also when an add is undone).
		/// </summary>
		/// <param name="item">The item to remove.</param>
		protected virtual void OnRemovingItem(T item)
		{
		}


		/// <summary>
		/// Called after an element has been removed from the list.
		/// </summary>
		/// <param name="item">The item removed.</param>
		protected virtual void OnRemovingItemComplete(T item)
		{
		}


		/// <summary>
		/// Called before the list is cleared.
		/// </summary>
		protected virtual void OnClearing()
		{
		}


		/// <summary>
		/// Called after the list has been cleared.
		/// </summary>
		protected virtual void OnClearingComplete()
		{
		}
		#endregion


		#region Collection overrides: every change is a command
		/// <summary>
		/// Inserts the item at the index specified, through a command.
		/// </summary>
		protected override void InsertItem(int index, T item)
		{
			if(_skipDuplicatesAdd && this.Contains(item))
			{
				return;
			}
			CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(
				new Command<T>(() => this.PerformInsertItem(index, item), () => this.PerformRemoveItem(index), "Add item to list"));
		}


		/// <summary>
		/// Removes the item at the index specified, through a command.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			T toRemove = this[index];
			CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(
				new Command<T>(() => this.PerformRemoveItem(index), () => this.PerformInsertItem(index, toRemove), "Remove item from list"));
		}


		/// <summary>
		/// Replaces the item at the index specified, through a command.
		/// </summary>
		protected override void SetItem(int index, T item)
		{
			T originalItem = this[index];
			CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(
				new Command<T>(() => this.PerformSetItem(index, item), () => this.PerformSetItem(index, originalItem), "Set item in list"));
		}


		/// <summary>
		/// Removes all items, through a command.
		/// </summary>
		protected override void ClearItems()
		{
			List<T> originalItems = this.ToList();
			CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(
				new Command<T>(this.PerformClearItems, () => this.PerformRestoreItems(originalItems), "Clear list"));
		}
		#endregion


		#region Private methods which perform the changes
		private void PerformInsertItem(int index, T item)
		{
			this.OnAddingItem(item);
			lock(_semaphore)
			{
				base.InsertItem(index, item);
			}
			this.OnAddingItemComplete(item);
			this.NotifyChange(ListChangedType.ItemAdded, -1, index);
		}


		private void PerformRemoveItem(int index)
		{
			T toRemove = this[index];
			this.OnRemovingItem(toRemove);
			lock(_semaphore)
			{
				base.RemoveItem(index);
			}
			this.OnRemovingItemComplete(toRemove);
			this.NotifyChange(ListChangedType.ItemDeleted, -1, index);
			if(!this.SuppressEvents)
			{
				this.ElementRemoved?.Invoke(this, new CollectionElementRemovedEventArgs<T>(toRemove, index));
			}
		}


		private void PerformSetItem(int index, T item)
		{
			T toReplace = this[index];
			this.OnRemovingItem(toReplace);
			this.OnAddingItem(item);
			lock(_semaphore)
			{
				base.SetItem(index, item);
			}
			this.OnRemovingItemComplete(toReplace);
			this.OnAddingItemComplete(item);
			this.NotifyChange(ListChangedType.ItemChanged, -1, index);
		}


		private void PerformMoveItem(int currentIndex, int newIndex)
		{
			lock(_semaphore)
			{
				T toMove = this[currentIndex];
				base.RemoveItem(currentIndex);
				base.InsertItem(newIndex, toMove);
			}
			this.NotifyChange(ListChangedType.ItemMoved, currentIndex, newIndex);
		}


		private void PerformClearItems()
		{
			this.OnClearing();
			lock(_semaphore)
			{
				base.ClearItems();
			}
			this.OnClearingComplete();
			this.NotifyChange(ListChangedType.Reset, -1, -1);
		}


		private void PerformRestoreItems(List<T> items)
		{
			foreach(T item in items)
			{
				this.OnAddingItem(item);
				lock(_semaphore)
				{
					base.InsertItem(this.Count, item);
				}
				this.OnAddingItemComplete(item);
			}
			this.NotifyChange(ListChangedType.Reset, -1, -1);
		}
		#endregion


		#region IBindingList members
		void IBindingList.AddIndex(PropertyDescriptor property)
		{
		}


		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			throw new NotSupportedException();
		}


		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException();
		}


		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{
		}


		void IBindingList.RemoveSort()
		{
			throw new NotSupportedException();
		}


		bool IBindingList.IsSorted
		{
			get { return false; }
		}

		ListSortDirection IBindingList.SortDirection
		{
			get { return ListSortDirection.Ascending; }
		}

		PropertyDescriptor IBindingList.SortProperty
		{
			get { return null; }
		}

		bool IBindingList.SupportsChangeNotification
		{
			get { return true; }
		}

		bool IBindingList.SupportsSearching
		{
			get { return false; }
		}

		bool IBindingList.SupportsSorting
		{
			get { return false; }
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets a value indicating whether the events of this list are suppressed.
		/// </summary>
		public bool SuppressEvents { get; set; }

		/// <summary>
		/// Gets a value indicating whether new elements can be added with AddNew. True if the element type has a public parameterless constructor.
		/// </summary>
		public virtual bool AllowNew
		{
			get { return !typeof(T).IsAbstract && (typeof(T).IsValueType || (typeof(T).GetConstructor(Type.EmptyTypes) != null)); }
		}

		/// <summary>
		/// Gets a value indicating whether elements in the list can be edited.
		/// </summary>
		public virtual bool AllowEdit
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a value indicating whether elements can be removed from the list.
		/// </summary>
		public virtual bool AllowRemove
		{
			get { return true; }
		}
		#endregion
	}
}
