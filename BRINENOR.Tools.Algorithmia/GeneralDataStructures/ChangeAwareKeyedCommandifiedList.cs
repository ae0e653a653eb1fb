using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Keyed commandified list which listens to the detailed change events of its elements and raises DetailedElementInListChanged when an
	/// element in the list has changed.
	/// </summary>
	/// <typeparam name="T">The type of the elements.</typeparam>
	/// <typeparam name="TKey">The type of the key.</typeparam>
	/// <typeparam name="TChangeType">The type of the value which describes the change of an element.</typeparam>
	public class ChangeAwareKeyedCommandifiedList<T, TKey, TChangeType> : KeyedCommandifiedList<T, TKey>
		where T : class, IDetailedNotifyElementChanged<TChangeType, T>
	{
		#region Class Member Declarations
		private readonly Func<T, TKey> _keyProducerFunc;
		#endregion

		#region Events
		/// <summary>
		/// Raised when an element in this list has changed.
		/// </summary>
		public event EventHandler<ElementInListChangedEventArgs<TChangeType, T>> DetailedElementInListChanged;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangeAwareKeyedCommandifiedList{T, TKey, TChangeType}"/> class.
		/// </summary>
		/// <param name="keyProducerFunc">The func which produces the key of an element.</param>
		/// <param name="keyPropertyName">The name of the element's property which holds the key.</param>
		/// <param name="skipDuplicatesAdd">If true, adding an element which is already in the list is ignored.</param>
		public ChangeAwareKeyedCommandifiedList(Func<T, TKey> keyProducerFunc, string keyPropertyName, bool skipDuplicatesAdd)
			: base(keyProducerFunc, keyPropertyName, skipDuplicatesAdd)
		{
			_keyProducerFunc = keyProducerFunc;
		}


		/// <summary>
		/// Finds all elements with the key specified.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>The elements with the key specified, in list order</returns>
		public IEnumerable<T> FindByKey(TKey key)
		{
			return this.Where(e => EqualityComparer<TKey>.Default.Equals(_keyProducerFunc(e), key)).ToList();
		}


		/// <summary>
		/// Binds to the detailed change event of the element added.
		/// </summary>
		protected override void OnAddingItemComplete(T item)
		{
			base.OnAddingItemComplete(item);
			if(item != null)
			{
				item.DetailedElementChanged += this.Element_DetailedElementChanged;
			}
		}


		/// <summary>
		/// Unbinds from the detailed change event of the element removed.
		/// </summary>
		protected override void OnRemovingItemComplete(T item)
		{
			base.OnRemovingItemComplete(item);
			if(item != null)
			{
				item.DetailedElementChanged -= this.Element_DetailedElementChanged;
			}
		}


		/// <summary>
		/// Unbinds from the detailed change events of all elements before the list is cleared.
		/// </summary>
		protected override void OnClearing()
		{
			foreach(T item in this.Where(i => i != null))
			{
				item.DetailedElementChanged -= this.Element_DetailedElementChanged;
			}
			base.OnClearing();
		}


		private void Element_DetailedElementChanged(object sender, ElementChangedEventArgs<TChangeType, T> e)
		{
			if(!this.SuppressEvents)
			{
				this.DetailedElementInListChanged?.Invoke(this, new ElementInListChangedEventArgs<TChangeType, T>(e.TypeOfChange, e.InvolvedElement));
			}
		}
	}
}
