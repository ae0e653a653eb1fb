using System.Collections.Generic;
using System.ComponentModel;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// Special bindinglist implementation. Detects when a correctable message is handled so it can remove it from the list. 
	/// </summary>
	public class CorrectableMessageList : BindingList<CorrectableMessage>
	{
		/// <summary>
		/// CTor
		/// </summary>
		public CorrectableMessageList()
		{ }


		/// <summary>
		/// Clones the list, copying the direct elements of this list into the new list (not cloning individual elements)
		/// </summary>
		/// <returns></returns>
		public CorrectableMessageList Clone()
		{
			// Elements are shared with the source list; adding them through InsertItem subscribes
			// the clone to each message's Handled event too.
			var toReturn = new CorrectableMessageList();
			toReturn.AddRange(this);
			return toReturn;
		}


		#region Overridden methods
		/// <summary>
		/// Called when an item is inserted. Override to register item in the list for events.
		/// </summary>
		/// <param name="index">Index where the newItem is going to be inserted</param>
		/// <param name="newItem">The thing being added.</param>
		protected override void InsertItem(int index, CorrectableMessage newItem)
		{
			base.InsertItem(index, newItem);
			// Subscribing per item lets a message remove itself from every list holding it once a
			// correction succeeds.
			newItem.Handled += this.message_Handled;
		}


		/// <summary>
		/// Clears the items in the list, override to remove them from the list of handlers.
		/// </summary>
		protected override void ClearItems()
		{
			// Handlers are detached before clearing because base.ClearItems does not pass through
			// RemoveItem.
			foreach(var msg in this)
			{
				msg.Handled -= this.message_Handled;
			}
			base.ClearItems();
		}


		/// <summary>
		/// Called when an item is removed. Override to remove from the list of handlers.
		/// </summary>
		/// <param name="index">The index being removed.</param>
		protected override void RemoveItem(int index)
		{
			var value = this[index];
			// A null entry is neither unsubscribed nor removed; the method returns with the list
			// unchanged.
			if(value == null)
			{
				return;
			}
			value.Handled -= this.message_Handled;
			base.RemoveItem(index);
		}
		#endregion
		#region Event handlers
		private void message_Handled(object sender, System.EventArgs e)
		{
			// Remove goes through RemoveItem, which also unsubscribes the handler.
			this.Remove((CorrectableMessage)sender);
		}
		#endregion
	}
}
