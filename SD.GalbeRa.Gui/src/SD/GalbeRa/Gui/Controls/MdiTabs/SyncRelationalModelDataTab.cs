using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Synchronization;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.EventArguments;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.ApplicationCore.MessageReporting;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Tab with UI elements to perform the 'Sync Relational Model Data' task for a GalbeRa project.
	/// </summary>
	public partial class SyncRelationalModelDataTab : DevExpress.XtraEditors.XtraUserControl, IMdiChild, IIconProvider
	{
		#region Class Member Declarations
		private ProjectController _controller;
		private BindingList<BindableSyncTask> _availableTasks;
		private bool _bindingTasksInProgress, _suppressEvents;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public SyncRelationalModelDataTab()
		{
			InitializeComponent();
			this.Text = "Sync Relational Model Data";
			this.Icon = SD.GalbeRa.Gui.Properties.Resources.SyncIcon;
			var prefs = GuiStateSingleton.GetInstance().Preferences;
			// Preferences may be null. In that case the checkbox keeps its designer default.
			if(prefs != null)
			{
				_showLogCheckBox.Checked = prefs.ShowReportAfterRelationalModelDataSync;
			}
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.UserControl.Load"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		/// <remarks>Because Load events are processed in a reverse order (first our MDI client is loaded, then this control is loaded,
		/// which means the other mdichildren are still to load), we have here a small inplace delay before we actually process
		/// the loading of this form. </remarks>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// BeginInvoke queues PerformOnLoad on the message loop, so it runs only after the
			// current Load processing has finished. By then the other MDI children have loaded and
			// the current project controller can be read.
			this.BeginInvoke(new MethodInvoker(PerformOnLoad));
		}


		/// <summary>
		/// Performs the actual onload actions 
		/// </summary>
		private void PerformOnLoad()
		{
			_controller = GuiStateSingleton.GetInstance().ProjectController;
			BindProjectController();
			ViewLastSyncInfoInUI();
		}


		/// <summary>
		/// unbinds the project controller of the current loaded project
		/// </summary>
		private void UnbindProjectController()
		{
			// This returns early when nothing is bound, so calling it more than once is harmless.
			if(_controller == null)
			{
				return;
			}
			// remove all event handlers from the controller. The code always uses this function which checks if the _controller is still bound
			// and otherwise does nothing, so there won't be any handlers hooked twice.
			_controller.MetaDataChanged -= new EventHandler<ElementChangedEventArgs<MetaDataChangeType, DatabaseMetaData>>(_controller_MetaDataChanged);
			_controller.MetaDataElementAdded -= new EventHandler<ContainedElementActionEventArgs>(_controller_MetaDataElementAddedChangedRemoved);
			_controller.MetaDataElementChanged -= new EventHandler<ContainedElementActionEventArgs>(_controller_MetaDataElementAddedChangedRemoved);
			_controller.MetaDataElementRemoved -= new EventHandler<ContainedElementActionEventArgs>(_controller_MetaDataElementAddedChangedRemoved);
			// Clearing the reference makes a later unbind a no-op and stops handlers from being
			// removed twice.
			_controller = null;
		}


		/// <summary>
		/// Binds the project controller of the current loaded project
		/// </summary>
		private void BindProjectController()
		{
			if(_controller != null)
			{
				_controller.MetaDataChanged += new EventHandler<ElementChangedEventArgs<MetaDataChangeType, DatabaseMetaData>>(_controller_MetaDataChanged);
				_controller.MetaDataElementAdded += new EventHandler<ContainedElementActionEventArgs>(_controller_MetaDataElementAddedChangedRemoved);
				_controller.MetaDataElementChanged += new EventHandler<ContainedElementActionEventArgs>(_controller_MetaDataElementAddedChangedRemoved);
				_controller.MetaDataElementRemoved += new EventHandler<ContainedElementActionEventArgs>(_controller_MetaDataElementAddedChangedRemoved);
				RefreshUI();
			}
		}


		/// <summary>
		/// Binds the tasks to the ui as a new IBindingList of BindableSyncTask instances and updated the tree. 
		/// </summary>
		private void BindTasksToUI()
		{
			Project project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			// prevent multiple bind actions at the same time, when onprojectchanged event handler has re-entrance
			if(_bindingTasksInProgress)
			{
				return;
			}

			try
			{
				_bindingTasksInProgress = true;
				List<SyncTaskBase> allTasks = project.GetAllSyncTasksForSyncProcess();
				// get our task list up todate
				_availableTasks = new BindingList<BindableSyncTask>();
				foreach(SyncTaskBase task in allTasks)
				{
					_availableTasks.Add(new BindableSyncTask(task));
				}
				// bind them into the grid
				_taskBindingSource.DataSource = _availableTasks;
				_mainView.BestFitColumns();
			}
			finally
			{
				// Clearing the flag in finally keeps later binds possible even if fetching or
				// wrapping the tasks throws.
				_bindingTasksInProgress = false;
			}
		}


		/// <summary>
		/// Refreshes the UI: re-evaluates what is shown.
		/// 
		/// </summary>
		private void RefreshUI()
		{
			if(_suppressEvents)
			{
				return;
			}

			var project = GuiStateSingleton.GetInstance().CurrentProject;
			// The project setting is copied only while the box is unchecked, so a refresh never
			// unchecks it. Setting it to true raises CheckedChanged, which shows the override
			// columns.
			if(project != null && !_enableLocalSyncSourceOverridesCheckBox.Checked)
			{
				_enableLocalSyncSourceOverridesCheckBox.Checked = project.Properties.EnableLocalSyncSourceOverrides;
			}
			
			_syncSourceEditor.RefreshTree();
			BindTasksToUI();

			EnableDisablePerformTasksButton();
		}


		/// <summary>
		/// Enables / disables the Perform Tasks button, based on which tasks are enabled. 
		/// </summary>
		private void EnableDisablePerformTasksButton()
		{
			// _availableTasks is only set by BindTasksToUI once a project is loaded. This relies
			// on that bind having happened before.
			_performTasksButton.Enabled = _availableTasks.Any(t => t.IsEnabled);
		}


		/// <summary>
		/// Perform tasks.
		/// </summary>
		private void PerformTasks()
		{
			Project project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}

			// first disable the update now option on a refresh, as it can interfere with the actions below
			project.LastSyncDateTime = DateTime.Now;
			// Running tasks raises controller metadata events. While this flag is set, RefreshUI
			// returns immediately, so the grid and tree are not rebound halfway through the run.
			_suppressEvents = true;
			// The task list is copied so the tasks passed in, and the SyncWithModelTask check
			// below, stay fixed even though RefreshUI replaces _availableTasks.
			var tasks = _availableTasks.ToList();
			var logNode = GuiStateSingleton.GetInstance().GuiController.PerformSyncTasks(tasks);
			_suppressEvents = false;
			// This one refresh replaces the refreshes that were suppressed during the run. It has
			// to come after the flag is cleared, otherwise it would return early as well.
			RefreshUI();		// have to do it once, otherwise it's possible that an action cancels the refresh as it's performed
								// during the handling of an event from a task.

			project.LastSyncLogNode = logNode;
			// ViewLastSyncInfoInUI runs after LastSyncLogNode is assigned, so the "Show log"
			// button gets enabled.
			ViewLastSyncInfoInUI();
			if(_showLogCheckBox.Checked)
			{
				ShowLastLogNode();
			}

			// if Sync with DB sync has run, ask the user to run export ddl SQL if there were changes, 
			// if it is enabled in the prefs.
			if(tasks.Any(t => t.WrappedTask is SyncWithModelTask) && project.CheckIfDDLSQLExportActionIsRequired() && GuiStateSingleton.GetInstance().Preferences != null && GuiStateSingleton.GetInstance().Preferences.AskForDdlSqlExportAfterModelSync)
			{
				if(MessageBox.Show(this, "The sync has resulted in changes in the relational model data in the project. To apply these to your database you have to export them as an Update DDL SQL script. Do you want to do that now? You can export these changes at any time later.",
								   "Do you want to export the relational model data changes?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					// export it.
					var drivers = new List<string>(project.GetAllDriverIDsOfDatabasesWithMetaDataInProject());
					GuiStateSingleton.GetInstance().GuiController.PerformMetaDataExportToDDLSQLAction(drivers, true, false, null);
				}
			}

			// dispatch the log.
			MessageManagerSingleton.GetInstance().DispatchLogNodesAsNormalMessages(logNode, "Sync", "Sync Relational Model Data Task processing results", true);
		}
		

		/// <summary>
		/// Shows the last logged node
		/// </summary>
		private void ShowLastLogNode()
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			if(project.LastSyncLogNode == null)
			{
				return;
			}
			// The log viewer opens as a modal dialog owned by this tab.
			var verif = new LogNodeViewer(project.LastSyncLogNode, "Sync Relational Model Data Task processing results", LogViewerContext.SyncRelationalModelDataLog);
			verif.ShowDialog(this);
		}


		/// <summary>
		/// View's the last sync info in the ui
		/// </summary>
		private void ViewLastSyncInfoInUI()
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			// The button is enabled only when the project holds a log node, so ShowLastLogNode
			// always has a node to show when the button is clicked.
			_showLogLastSyncButton.Enabled = (project.LastSyncLogNode != null);
			// "G" uses the current culture's general date and long time format. A project that has
			// never been synced shows "Never".
			_lastSyncTextBox.Text = project.LastSyncDateTime.HasValue ? project.LastSyncDateTime.Value.ToString("G") : "Never";
		}


		#region Event handlers

		/// <summary>
		/// Handles the MetaDataElementAddedChangedRemoved event of the _controller_MetaDataElementAddedChangedRemoved control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs"/> instance containing the event data.</param>
		void _controller_MetaDataElementAddedChangedRemoved(object sender, SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs e)
		{
			RefreshUI();
		}
		

		/// <summary>
		/// Handles the MetaDataChanged event of the _controller_MetaDataChanged control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;T, E&gt;"/> instance containing the event data.</param>
		void _controller_MetaDataChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<MetaDataChangeType, DatabaseMetaData> e)
		{
			RefreshUI();
		}


		/// <summary>
		/// Handles the CheckedChanged event of the _isEnabledCheckEdit control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// <remarks>By default the gridview requires pressing enter to have the current focused cell's new value actually
		/// stored in the bound position of the data-source. The ToolTips however require that a value check is completed
		/// on a row level so we post the editor's value: the editor's value will then immediately be stored, which allows
		/// the tooltip to be using the new value. As we don't need the enter anyway, it's easier to include this for now in
		/// one event </remarks>
		private void _isEnabledCheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			// PostEditor writes the check value into the bound BindableSyncTask right away.
			// Without it, the Any() check below would still see the old IsEnabled value until the
			// cell lost focus.
			_mainView.PostEditor();
			EnableDisablePerformTasksButton();
		}
		

		/// <summary>
		/// Handles the Click event of the _performTasksButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _performTasksButton_Click(object sender, EventArgs e)
		{
			PerformTasks();
		}
		
	
		/// <summary>
		/// Handles the Click event of the _showLogLastSyncButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _showLogLastSyncButton_Click(object sender, EventArgs e)
		{
			ShowLastLogNode();
		}

		#endregion

		#region Class Property Definitions

		/// <summary>
		/// Gets the icon of this tab.
		/// </summary>
		public System.Drawing.Image Icon
		{
			get; private set;
		}

		#endregion

		#region IMdiChild Members

		void IMdiChild.PerformOnClosing(CancelEventArgs e)
		{
			// remove the added eventhandlers to _controller
			this.UnbindProjectController();
		}


		void IMdiChild.PerformOnClosed()
		{ }


		void IMdiChild.PerformOnGotFocus()
		{ }

		#endregion

		#region Designer related code

		private void _enableLocalSyncSourceOverridesCheckBox_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			// The prompt appears only when the box is being unchecked. Cancelling keeps the box
			// checked, so the irreversible reset in CheckedChanged does not run.
			if(!((bool)e.NewValue))
			{
				if(DevExpress.XtraEditors.XtraMessageBox.Show(this, "Are you sure you want to disable the local sync source overrides? It will reset all set local sync source overrides, which cannot be undone.", "Confirm disable of local sync source overrides", MessageBoxButtons.YesNo) == DialogResult.No)
				{
					e.Cancel = true;
				}
			}
		}


		private void _enableLocalSyncSourceOverridesCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(!_enableLocalSyncSourceOverridesCheckBox.Checked)
			{
				// Reached only after the uncheck was confirmed, or was never cancelled. This wipes
				// all local sync source overrides.
				GuiStateSingleton.GetInstance().GuiController.PerformResetLocalSyncSourceOverrides();
			}

			_syncSourceEditor.ShowLocalSyncSourceOverrideColumns(_enableLocalSyncSourceOverridesCheckBox.Checked);
		}
		#endregion
		
		#region IMdiChild Members

		void IMdiChild.PerformOnLostFocus()
		{ }

		#endregion
		
	}
}
