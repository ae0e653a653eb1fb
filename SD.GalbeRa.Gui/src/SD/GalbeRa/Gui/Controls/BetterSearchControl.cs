using System;
using DevExpress.XtraEditors;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Search control which offers better events. 
	/// </summary>
	public class BetterSearchControl : DevExpress.XtraEditors.SearchControl
	{
		#region Class Member Declarations
		private bool _inActionClear;
		private bool _newSearch;
		#endregion

		#region Events declaration
		/// <summary>
		/// Occurs when a new search is requested.
		/// </summary>
		public event EventHandler BeforeNewSearch;

		/// <summary>
		/// Occurs when a search, new or old is performed.
		/// </summary>
		public event EventHandler AfterSearch;

		/// <summary>
		/// Occurs when a search was cleared.
		/// </summary>
		public event EventHandler AfterClear;
		#endregion

		#region Event handling
		/// <summary>
		/// Performs the search, and if a new search is pending and no clear is in progress, it fires the BeforeNewSearch event.
		/// </summary>
		protected override void ActionSearch()
		{
			// if a new search is pending, raise the beforenewsearch event
			if(!this._inActionClear && this._newSearch)
			{
				// Raised before the base search runs, so handlers can reset state before results
				// are produced.
				this.BeforeNewSearch.RaiseEvent(this);
				// Cleared so a second search on the same text does not raise BeforeNewSearch
				// again.
				this._newSearch = false;
			}
			base.ActionSearch ();
			// if _inactionclear, we're in the click of the clear button. In that case we don't want to raise the after search event
			if(!this._inActionClear)
			{
				// Suppressed during a clear, so clearing raises only AfterClear.
				this.AfterSearch.RaiseEvent(this);
			}
		}


		/// <summary>
		/// Actions the clear.
		/// </summary>
		protected override void ActionClear()
		{
			// The finally block resets the flag even when the base clear or a handler throws,
			// otherwise later searches would never raise events.
			try
			{
				// we've to set the _inActionclear flag so the after search event isn't raised.
				this._inActionClear = true;
				base.ActionClear ();
				this.AfterClear.RaiseEvent(this);
			}
			finally
			{
				this._inActionClear = false;
			}
		}


		/// <summary>
		/// Called when [edit value changing].
		/// </summary>
		/// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ChangingEventArgs"/> instance containing the event data. The value null is converted to String.Empty.</param>
		protected override void OnEditValueChanging(DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			// Null and non-string values are treated as empty text so the transitions below
			// compare strings only.
			string newValue = e.NewValue as string ?? string.Empty;
			string oldValue = e.OldValue as string ?? string.Empty;

			// if a new search is pending and the user removes the search text, reset the _newSearch flag.
			// similarly, if no new search is pending and the user types some search text, we set the _newSearch flag so we have an opportunity
			// to raise the BeforeNewSearch event.
			if(this._newSearch)
			{
				// Erasing all text cancels a pending new search.
				if(!string.IsNullOrEmpty(oldValue) && string.IsNullOrEmpty(newValue))
				{
					this._newSearch = false;
				}
			}
			else
			{
				// Going from empty to some text marks the next search as new.
				if(string.IsNullOrEmpty(oldValue) && !string.IsNullOrEmpty(newValue))
				{
					this._newSearch = true;
				}
			}
			base.OnEditValueChanging(e);
			// Erasing the text runs a clear, which raises AfterClear but not AfterSearch.
			if(!string.IsNullOrEmpty(oldValue) && string.IsNullOrEmpty(newValue))
			{
				// old search thus has been erased, perform a clear
				this.ActionClear();
			}
		}
		#endregion
	}
}
