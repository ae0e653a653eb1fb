using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.Core.EventArguments;

namespace SD.GalbeRa.Core.GeneralDataStructures
{
	/// <summary>
	/// Keyed commandified list which passes on the contained element action events of its elements and raises ContainedElementAdded / 
	/// ContainedElementRemoved for the elements added to / removed from the list itself (with a ContainerEventArgs&lt;TElement&gt; with the
	/// element as related event arguments). Changes of the elements themselves arrive with the element's ElementChangedEventArgs&lt;TChangeType, 
	/// TElement&gt; as related event arguments.
	/// </summary>
	/// <typeparam name="TElement">The type of the elements.</typeparam>
	/// <typeparam name="TKey">The type of the key.</typeparam>
	/// <typeparam name="TChangeType">The type of the value which describes a change of an element.</typeparam>
	public class NotifyingKeyedCommandifiedList<TElement, TKey, TChangeType> : KeyedCommandifiedList<TElement, TKey>
		where TElement : class, INotifyContainedElementAction
	{
		#region Events
		/// <summary>
		/// Raised when an element in this list or an element contained in it changed.
		/// </summary>
		public event EventHandler<ContainedElementActionEventArgs> ContainedElementChanged;
		/// <summary>
		/// Raised when an element was added to this list, to an element in this list or to an element contained in it.
		/// </summary>
		public event EventHandler<ContainedElementActionEventArgs> ContainedElementAdded;
		/// <summary>
		/// Raised when an element was removed from this list, from an element in this list or from an element contained in it.
		/// </summary>
		public event EventHandler<ContainedElementActionEventArgs> ContainedElementRemoved;
		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyingKeyedCommandifiedList{TElement, TKey, TChangeType}"/> class.
		/// </summary>
		/// <param name="keyProducerFunc">The func which produces the key of an element.</param>
		/// <param name="keyPropertyName">The name of the element's property which holds the key.</param>
		public NotifyingKeyedCommandifiedList(Func<TElement, TKey> keyProducerFunc, string keyPropertyName)
			: base(keyProducerFunc, keyPropertyName)
		{
		}


		/// <summary>
		/// Adds the elements specified to this list.
		/// </summary>
		/// <param name="toAdd">The elements to add.</param>
		public void AddRange(IEnumerable<TElement> toAdd)
		{
			if(toAdd == null)
			{
				return;
			}
			foreach(var element in toAdd.ToList())
			{
				this.Add(element);
			}
		}


		/// <summary>
		/// Binds to the events of the element added and reports the addition.
		/// </summary>
		protected override void OnAddingItemComplete(TElement item)
		{
			base.OnAddingItemComplete(item);
			if(item == null)
			{
				return;
			}
			this.BindElementEvents(item);
			this.Raise(this.ContainedElementAdded, item, new ContainedElementActionEventArgs(item.TypeOfContainedElement, new ContainerEventArgs<TElement>(item)));
		}


		/// <summary>
		/// Unbinds from the events of the element removed and reports the removal.
		/// </summary>
		protected override void OnRemovingItemComplete(TElement item)
		{
			base.OnRemovingItemComplete(item);
			if(item == null)
			{
				return;
			}
			this.UnbindElementEvents(item);
			this.Raise(this.ContainedElementRemoved, item, new ContainedElementActionEventArgs(item.TypeOfContainedElement, new ContainerEventArgs<TElement>(item)));
		}


		/// <summary>
		/// Unbinds from the events of all elements before the list is cleared and reports their removal.
		/// </summary>
		protected override void OnClearing()
		{
			foreach(var item in this.Where(i => i != null).ToList())
			{
				this.UnbindElementEvents(item);
				this.Raise(this.ContainedElementRemoved, item, new ContainedElementActionEventArgs(item.TypeOfContainedElement, new ContainerEventArgs<TElement>(item)));
			}
			base.OnClearing();
		}


		private void BindElementEvents(TElement element)
		{
			element.ContainedElementChanged += this.Element_ContainedElementChanged;
			element.ContainedElementAdded += this.Element_ContainedElementAdded;
			element.ContainedElementRemoved += this.Element_ContainedElementRemoved;
		}


		private void UnbindElementEvents(TElement element)
		{
			element.ContainedElementChanged -= this.Element_ContainedElementChanged;
			element.ContainedElementAdded -= this.Element_ContainedElementAdded;
			element.ContainedElementRemoved -= this.Element_ContainedElementRemoved;
		}


		private void Raise(EventHandler<ContainedElementActionEventArgs> handler, object sender, ContainedElementActionEventArgs e)
		{
			if(!this.SuppressEvents && (handler != null))
			{
				handler(sender, e);
			}
		}


		private void Element_ContainedElementChanged(object sender, ContainedElementActionEventArgs e)
		{
			this.Raise(this.ContainedElementChanged, sender, e);
		}


		private void Element_ContainedElementAdded(object sender, ContainedElementActionEventArgs e)
		{
			this.Raise(this.ContainedElementAdded, sender, e);
		}


		private void Element_ContainedElementRemoved(object sender, ContainedElementActionEventArgs e)
		{
			this.Raise(this.ContainedElementRemoved, sender, e);
		}
	}
}
