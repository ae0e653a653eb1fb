using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using System.ComponentModel;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Control to manage the list of warnings shown in the VSNET message window. 
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public partial class ErrorLister : DevExpress.XtraEditors.XtraUserControl
	{
		private readonly EventThrottler<object, EventArgs> _correctableMessagesChangedChangedThrottler;

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorLister"/> class.
		/// </summary>
		internal ErrorLister()
		{
			// Every ListChanged notification is funnelled through this throttler, so bursts of
			// message changes cause one grid refresh per batch. Handlers are attached before
			// InitializeComponent, which wires the binding source whose ListChanged event enqueues
			// into this throttler.
			_correctableMessagesChangedChangedThrottler = new EventThrottler<object, EventArgs>(this, 500, EqualityComparer<EventArgs>.Default);
			_correctableMessagesChangedChangedThrottler.EventThrottled += _correctableMessagesChangedChangedThrottler_EventThrottled;
			_correctableMessagesChangedChangedThrottler.QueueProcessingStarted += _correctableMessagesChangedChangedThrottler_QueueProcessingStarted;
			_correctableMessagesChangedChangedThrottler.QueueProcessingFinished += _correctableMessagesChangedChangedThrottler_QueueProcessingFinished;
			InitializeComponent();
		}


		/// <summary>
		/// Selects the first message of the type of message to select, if any.
		/// </summary>
		/// <param name="typeOfMessageToSelect">Type of the message to select.</param>
		internal void SelectFirstMessageOfType(MessageType typeOfMessageToSelect)
		{
			if(_errorMessagesBindingSource == null || _errorMessagesBindingSource.DataSource == null)
			{
				return;
			}
			if(!(_errorMessagesBindingSource.DataSource is IList<CorrectableMessage>))
			{
				return;
			}
			// The existing selection is cleared even when no message of the requested type exists.
			_errorsGridView.ClearSelection();
			// Row handles from 0 to DataRowCount - 1 follow the displayed sort order (type
			// descending, then source), so the first match in display order is selected.
			for(int i = 0; i < _errorsGridView.DataRowCount; i++)
			{
				if(_errorsGridView.GetRow(i) is CorrectableMessage toCheck)
				{
					if(toCheck.TypeOfMessage == typeOfMessageToSelect)
					{
						_errorsGridView.MakeRowVisible(i);
						_errorsGridView.SelectRow(i);
						return;
					}
				}
			}
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.UserControl.Load"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			// we're running in an environment, either inside vsnet or inside the unittest host, which both don't 
			// promise us an STA initialized thread. In this case, however, the thread does indeed overrun this 
			// loading event. As a workaround, we won't start with adding the list to the grid but use an 
			// asynchronous BeginInvoke.
			// See https://support.microsoft.com/kb/320085/en#9121677-9eeb-4291-98c0-3538e8a89754
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				// When started from VS.NET, binding happens directly inside OnLoad.
				PerformOnLoadMethods();
			}
			else
			{
				// Loading is posted to the message queue, so the list is bound only after OnLoad
				// has returned.
				this.BeginInvoke(new MethodInvoker(PerformOnLoadMethods));
			}
			base.OnLoad(e);
		}


		/// <summary>
		/// Performs the real OnLoad actions after the BeginInvoke is called.
		/// </summary>
		private void PerformOnLoadMethods()
		{
			// bind view to the MessageManagerSingleton which will directly provide us with correctable messages
			IList<CorrectableMessage> messages = MessageManagerSingleton.GetInstance().CorrectableMessages;
			_errorMessagesBindingSource.DataSource = messages;
			// The grid is bound to a separate copy of the message list, while the binding source
			// holds the manager's live list and only serves to raise ListChanged. The grid
			// therefore changes only when a throttled refresh copies the live list again, never in
			// the middle of a change.
			_errorsGrid.DataSource = new List<CorrectableMessage>(messages);
			// by default, focus the first row to reduce row height. 
			if(messages.Count > 0)
			{
				// Only set when rows exist, because there is no row 0 to focus in an empty list.
				_errorsGridView.FocusedRowHandle = 0;
			}
			EnableDisableCommands(messages.Count > 0);
		}


		/// <summary>
		/// Enables or disables the commands based on the state of the list of messages 
		/// </summary>
		/// <param name="messagesPresent">if set to <c>true</c> .</param>
		private void EnableDisableCommands(bool messagesPresent)
		{
			_clearAllMenuItem.Enabled = messagesPresent;
			_copyErrorsMenuItem.Enabled = messagesPresent;
			_toggleIgnoreWarningFlagMenuItem.Enabled = messagesPresent;
			_hideIgnoredWarningsMenuItem.Enabled = messagesPresent;
		}


		/// <summary>
		/// Handles the copy errors action.
		/// </summary>
		private void HandleCopyErrors()
		{
			StringBuilder selectedText = new StringBuilder();
			int[] selectedRows = _errorsGridView.GetSelectedRows();
			foreach(int selectedRowIndex in selectedRows)
			{
				// get record
				if(_errorsGridView.GetRow(selectedRowIndex) is CorrectableMessage row)
				{
					// Each message ends with a bare "\n", not Environment.NewLine.
					selectedText.AppendFormat("{0}\n", row.GetFullMessageText());
				}
			}
			// When no selected row is a CorrectableMessage, the clipboard is left unchanged.
			if(selectedText.Length <= 0)
			{
				return;
			}
			Clipboard.SetText(selectedText.ToString());
		}


		/// <summary>
		/// Handles the error messages list changed event.
		/// </summary>
		private void HandleErrorMessagesListChanged()
		{
			bool messagesPresent = false;
			IList<CorrectableMessage> messages = MessageManagerSingleton.GetInstance().CorrectableMessages;
			messagesPresent = messages.Count > 0;
			// bind view to the MessageManagerSingleton which will directly provide us with correctable messages
			_errorsGrid.BeginUpdate();
			// The list already bound to the grid is reused, cleared and refilled, so the grid
			// keeps the same data source instance; a new list is created only when nothing or
			// something else is bound.
			if(_errorsGrid.DataSource is not List<CorrectableMessage> dataSource)
			{
				dataSource = new List<CorrectableMessage>();
			}
			dataSource.Clear();
			dataSource.AddRange(messages);
			_errorsGrid.DataSource = dataSource;
			_errorsGrid.RefreshDataSource();
			_errorsGridView.BestFitColumns();
			_correctionsActionsView.BestFitColumns();
			// Focus goes back to the first row after every refresh, so the previous focus and
			// scroll position are lost.
			_errorsGridView.FocusedRowHandle = 0;
			_errorsGrid.EndUpdate();
			// Command state and the ignored-warnings filter are applied on the next idle moment,
			// after the throttled batch and its EndUpdate calls have run.
			ApplicationIdleDispatcherSingleton.GetInstance().AppendIdleWork(() =>
			{
				EnableDisableCommands(messagesPresent);
				ShowHideIgnoredWarnings();
			});
		}
		
		
		/// <summary>
		/// Handles the CustomUnboundColumnData event of the errorsGridView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs"/> instance containing the event data.</param>
		private void _errorsGridView_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
		{
			// Only the message-type column is unbound; all other columns read bound properties.
			if(e.Column != colTypeOfMessageAsInt)
			{
				return;
			}
			if(e.Row is not ApplicationCore.MessageReporting.Message msg)
			{
				return;
			}
			
			switch(msg.TypeOfMessage)
			{
				case MessageType.WarningMessage:
					// depending if it's an ignored warning or not. 
					WarningMessage warning = (WarningMessage)msg;
					// Image indexes follow the order in _messageTypeIcons: 0 is the
					// ignored-warning icon and 2 the normal warning icon. The cast assumes every
					// Warning-typed message is a WarningMessage.
					e.Value = (warning.IsIgnored ? 0 : 2);
					break;
				case MessageType.ErrorMessage:
				case MessageType.Exception:
					e.Value = 1;
					break;
				case MessageType.InformationMessage:
					e.Value = 3;
					break;
			}
		}	


		/// <summary>
		/// Handles the OpenLink event of the _actionColumnHyperLink control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.OpenLinkEventArgs"/> instance containing the event data.</param>
		private void _actionColumnHyperLink_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
		{
			// get the correction in focus and perform it.
			GridView targetView = (_errorsGrid.FocusedView as GridView);
			if(targetView == null)
			{
				return;
			}
			// The focused view may be the detail view, so only a focused Correction row is
			// performed.
			if(targetView.GetFocusedRow() is Correction focusedCorrection)
			{
				focusedCorrection.Perform();
			}
		}
		
		
		/// <summary>
		/// Handles the ItemClick event of the _mainBarManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _mainBarManager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Dispatch is by the designer-assigned item Name, so renaming a bar item in the
			// designer silently disables its action here.
			switch(e.Item.Name)
			{
				case "_clearAllMenuItem":
					MessageManagerSingleton.GetInstance().ClearCorrectableMessages();
					break;
				case "_copyErrorsMenuItem":
					HandleCopyErrors();
					break;
				case "_toggleIgnoreWarningFlagMenuItem":
					ToggleIgnoreWarningOnSelectedWarnings();
					break;
				case "_hideIgnoredWarningsMenuItem":
					ShowHideIgnoredWarnings();
					break;
			}
		}
		
		
		/// <summary>
		/// Toggles the ignore warning on selected warnings.
		/// </summary>
		private void ToggleIgnoreWarningOnSelectedWarnings()
		{
			// gather distinct warning IDs
			HashSet<string> warningIDs = new HashSet<string>();
			int[] selectedRows = _errorsGridView.GetSelectedRows();
			foreach(int selectedRowIndex in selectedRows)
			{
				// get record
				var row = _errorsGridView.GetRow(selectedRowIndex) as WarningMessage;
				if(row!=null)
				{
					// row is a warningmessage so we can collect its warning id 
					warningIDs.Add(row.ID);
				}
			}
			_errorsGrid.BeginUpdate();
			_errorsGridView.BeginUpdate();
			// Ignoring works by warning ID, so toggling one selected warning affects every listed
			// warning that shares its ID. Duplicate IDs are collapsed by the HashSet.
			MessageManagerSingleton.GetInstance().UpdateIgnoredWarningIDs(warningIDs.ToList());

			// Show / hide ignored warnings if appropriate based on checkbox state
			ShowHideIgnoredWarnings();

			// we don't need to refresh the grids because the messages we modified are 'live' objects and the boolean grid columns are bound 
			_errorsGridView.EndUpdate();
			_errorsGrid.EndUpdate();
		}


		/// <summary>
		///		Show or hide ignored warnings depending upon the value of the <see cref="_hideIgnoredWarningsMenuItem"/> checkbox control.
		/// </summary>
		private void ShowHideIgnoredWarnings()
		{
			_errorsGrid.BeginUpdate();
			_errorsGridView.BeginUpdate();
			// Filters on the IsIgnored column. Only rows exposing IsIgnored = true are hidden, so
			// messages that are not warnings remain visible.
			string filterText = "[IsIgnored]=false";
			// An empty filter string removes the filter and shows all rows again.
			_errorsGridView.ActiveFilter.NonColumnFilter = _hideIgnoredWarningsMenuItem.Checked ? filterText : string.Empty;
			_errorsGridView.EndUpdate();
			_errorsGrid.EndUpdate();
		}
		
		
		/// <summary>
		/// Handles the ListChanged event of the _errorMessagesBindingSource control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		private void _errorMessagesBindingSource_ListChanged(object sender, ListChangedEventArgs e)
		{
			// we always throttle the event through the event throttler, so the EventThrottled event will be raised on the UI thread
			// in an idle time instance.
			_correctableMessagesChangedChangedThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}


		/// <summary>
		/// Handles the SelectionChanged event of the _errorsGridView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.Data.SelectionChangedEventArgs"/> instance containing the event data.</param>
		private void _errorsGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Clear-all and hide-ignored stay enabled without a selection, since they do not act
			// on selected rows.
			var hasSelection = (_errorsGridView.SelectedRowsCount > 0);
			_copyErrorsMenuItem.Enabled = hasSelection;
			_toggleIgnoreWarningFlagMenuItem.Enabled = hasSelection;
		}
		
		
		/// <summary>
		/// Handles the CustomDrawRowIndicator event of the _correctionsActionsView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs"/> instance containing the event data.</param>
		private void _correctionsActionsView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			// remove bookmark icon. Code from http://www.devexpress.com/Support/Center/p/S164620.aspx
			e.Info.ImageIndex = -1;
		}


		/// <summary>
		/// Handles the MasterRowExpanded event of the _errorsGridView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventArgs"/> instance containing the event data.</param>
		private void _errorsGridView_MasterRowExpanded(object sender, CustomMasterRowEventArgs e)
		{
			if(_errorsGridView.GetRow(e.RowHandle) is not CorrectableMessage message)
			{
				return;
			}

			// show or hide the 'perform correction action' column based on whether it's an information messages or not. 
			if(_errorsGridView.GetVisibleDetailView(e.RowHandle) is not GridView detailView)
			{
				return;
			}
			// The column is found by its field name, so renaming ActionTypeAsString on the
			// correction type breaks this lookup.
			detailView.Columns["ActionTypeAsString"].Visible = message.CorrectionsAreChoices;
		}
		
		
		/// <summary>
		/// Handles the QueueProcessingFinished event of the _correctableMessagesChangedChangedThrottler control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _correctableMessagesChangedChangedThrottler_QueueProcessingFinished(object sender, EventArgs e)
		{
			// Closes the scopes opened in QueueProcessingStarted in reverse order, the views first
			// and the grid control last.
			_errorsGridView.EndUpdate();
			_correctionsActionsView.EndUpdate();
			_errorsGrid.EndUpdate();
		}


		/// <summary>
		/// Handles the QueueProcessingStarted event of the _correctableMessagesChangedChangedThrottler control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _correctableMessagesChangedChangedThrottler_QueueProcessingStarted(object sender, EventArgs e)
		{
			// Opens an update scope on the grid and both views for the whole throttled batch;
			// QueueProcessingFinished must close each of them, or the grid stays frozen.
			_errorsGrid.BeginUpdate();
			_errorsGridView.BeginUpdate();
			_correctionsActionsView.BeginUpdate();
		}
		
		
		/// <summary>
		/// Handles the EventThrottled event of the _correctableMessagesChangedChangedThrottler control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _correctableMessagesChangedChangedThrottler_EventThrottled(object sender, EventArgs e)
		{
			HandleErrorMessagesListChanged();
		}
		
		
		/// <summary>
		/// Handles the DoubleClick event of the _errorsGridView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _errorsGridView_DoubleClick(object sender, EventArgs e)
		{
			GridHitInfo hitInfo = _errorsGridView.CalcHitInfo(_errorsGrid.PointToClient(Control.MousePosition));
			// Negative handles are group or other non-data rows, which have no message behind
			// them.
			if(hitInfo == null || (hitInfo.RowHandle < 0))
			{
				return;
			}
			if((hitInfo.InRow) || (hitInfo.InRowCell))
			{
				// row was hit, expand or collapse the corrections. 
				if(_errorsGridView.GetRow(hitInfo.RowHandle) is not CorrectableMessage message)
				{
					return;
				}
				// A message without corrections has no detail view to expand.
				if(!message.Corrections.Any())
				{
					// do nothing, we don't have corrections, so we don't have a detail view.
					return;
				}
				_errorsGridView.SetMasterRowExpanded(hitInfo.RowHandle, !_errorsGridView.GetMasterRowExpanded(hitInfo.RowHandle));
			}
		}
	}
}
