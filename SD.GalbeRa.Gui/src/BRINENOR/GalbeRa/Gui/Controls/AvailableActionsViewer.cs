using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using BRINENOR.GalbeRa.ApplicationCore.ContextSensitiveActions;
using BRINENOR.GalbeRa.Gui.Classes;

namespace BRINENOR.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Viewer for available actions. Shows actions which are applicatble on the selected item.
	/// </summary>
	public partial class AvailableActionsViewer : UserControl
	{
		/// <summary>
		/// CTor
		/// </summary>
		public AvailableActionsViewer()
		{
			this.InitializeComponent();
			// Fix the color of a selected row (the color picked is white, which is invisible in a white environment)
			_mainGrid.SelectedFormatStyle.BackColor = Color.Empty;
			// Empty colors make the selected row fall back to the grid's normal formatting.
			_mainGrid.SelectedFormatStyle.ForeColor = Color.Empty;
		}


		/// <summary>
		/// Called when this control is loaded
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Subscribing here rather than in the constructor ties the handler to a loaded
			// control; Dispose removes it.
			BRINENOR.GalbeRa.ApplicationCore.ContextSensitiveActions.AvailableActionsManager manager =
				BRINENOR.GalbeRa.ApplicationCore.ContextSensitiveActions.AvailableActionsManagerSingleton.GetInstance();
			// The manager may be absent; the viewer then stays empty and never refreshes.
			if(manager != null)
			{
				// subscribe for event
				manager.AvailableActionsChanged += new EventHandler(this.manager_AvailableActionsChanged);
			}
		}


		/// <summary>
		/// Refreshes the actions
		/// </summary>
		private void RefreshActions()
		{
			BRINENOR.GalbeRa.ApplicationCore.ContextSensitiveActions.AvailableActionsManager manager =
				BRINENOR.GalbeRa.ApplicationCore.ContextSensitiveActions.AvailableActionsManagerSingleton.GetInstance();
			if(manager != null)
			{
				// Rebinding the whole list is the only refresh step; the grid picks up the new
				// rows through the binding source.
				_mainBindingSource.DataSource = manager.ActiveAvailableActions;
			}
		}
		
		
		/// <summary>
		/// Handles the AvailableActionsChanged event of the available actions manager
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event args</param>
		private void manager_AvailableActionsChanged(object sender, EventArgs e)
		{
			this.RefreshActions();
		}
		
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				BRINENOR.GalbeRa.ApplicationCore.ContextSensitiveActions.AvailableActionsManager manager =
					BRINENOR.GalbeRa.ApplicationCore.ContextSensitiveActions.AvailableActionsManagerSingleton.GetInstance();
				// Must remove the same handler added in OnLoad, or the manager keeps this disposed
				// control alive and keeps calling RefreshActions on it.
				if(manager != null)
				{
					// unsubscribe for event
					manager.AvailableActionsChanged -= new EventHandler(this.manager_AvailableActionsChanged);
				}
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Handles the LinkClicked event of _mainGrid, to execute the action behind the link
		/// </summary>
		/// <param name="sender">Sender of the link clicked event</param>
		/// <param name="e">Event args containing the important information, i.e. the row from which a link was clicked</param>
		private void _mainGrid_LinkClicked(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			// get the selected action
			GridEXRow row = _mainGrid.GetRow();
			// The bound list holds AvailableAction items; a row with no such item (e.g. no current
			// row) is ignored rather than run.
			AvailableAction action = row.DataRow as AvailableAction;
			if(action == null)
			{
				return;
			}
			// The keys must match the column keys stored in the grid's design-time layout; any
			// other linked column does nothing.
			switch(e.Column.Key)
			{
				case "NameColumn":
					// execute it.
					action.ToExecute();
					break;
				case "MoreInformationColumn":
					// show more information.
					GuiStateSingleton.GetInstance().GuiController.NavigateToMoreInformationURL(action.MoreInformationURL);
					break;
			}
		}
	}
}
