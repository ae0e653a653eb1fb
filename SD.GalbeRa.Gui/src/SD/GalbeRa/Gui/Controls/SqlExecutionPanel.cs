using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SqlExecutionCancellationToken = SD.GalbeRa.DBDriverCore.QueryExecutionCancellationToken;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Panel which has a connection string textbox + a query textbox to edit a SQL query and execute it on the selected connection string. 
	/// Designed for MDI Tab usage.	</summary>
	public partial class SqlExecutionPanel : DevExpress.XtraEditors.XtraUserControl
	{
		#region Members

		private DBDriverCore.DBDriverBase _selectedDriver;
		private SD.GalbeRa.ApplicationCore.MetaData.QueryExecutionController _queryExecutionController;
		private bool _suppressEvents;
		private PanelState _panelState;
		private SynchronizationContext _syncContext;

		/// <summary>
		/// This cache is static, so connection elements are shared by every panel in the process
		/// and keyed by driver id. Edits made in one panel are seen by panels that load that driver
		/// later.
		/// </summary>
		private static Dictionary<string, Dictionary<DBDriverCore.ConnectionElement, string>> _sharedConnectionElements = new Dictionary<string, Dictionary<DBDriverCore.ConnectionElement, string>>();

		/// <summary>
		/// Enum for the different (visual) states this panels' UI can have.
		/// </summary>
		enum PanelState
		{
			/// <summary>
			/// No query activity/results in display mode
			/// </summary>
			NonActivity,
			/// <summary>
			/// the query is being executed
			/// </summary>
			ExecutingQuery,
			/// <summary>
			/// results of execution are being viewed
			/// </summary>
			ResultsViewing,
			/// <summary>
			/// the current executing should be/is being cancelled.
			/// </summary>
			CancellingQuery,
			/// <summary>
			/// the current execution has been cancelled.
			/// </summary>
			CancelledQuery,
		}
		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="SqlExecutionPanel"/> class.
		/// </summary>
		public SqlExecutionPanel()
		{
			InitializeComponent();
		}
		

		/// <summary>
		/// Process a command key.
		/// </summary>
		/// <param name="msg">The Windows Message to process.</param>
		/// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"></see> values that represents the key to process.</param>
		/// <returns>
		/// true if the character was processed by the control; otherwise, false.
		/// </returns>
		/// <PermissionSet>
		/// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Diagnostics.PerformanceCounterPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" version="1" Unrestricted="true"/>
		/// 	<IPermission class="System.Diagnostics.EventLogPermission, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" version="1" Unrestricted="true"/>
		/// </PermissionSet>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if(HandleProcessCmdKey(ref msg, keyData))
			{
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		
		/// <summary>
		/// Handles the process of a commmand key, call this method form your own ProcessCommandKey() method in your dependent form.
		/// </summary>
		/// <param name="msg">The Windows Message to process.</param>
		/// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"></see> values that represents the key to process.</param>
		/// <returns>True if the command key was handled by this code, false otherwise</returns>
		internal bool HandleProcessCmdKey(ref Message msg, Keys keyData)
		{
			// The shortcuts are matched here because this may be called from a host form's
			// ProcessCmdKey, where the bar manager's own shortcut handling may not run.
			if(_executeAsBatchMenuItem.ItemShortcut.Key == keyData)
			{
				StartExecution(true);
				return true;
			}
			else if(_executeAsSingleStatementMenuItem.ItemShortcut.Key == keyData)
			{
				StartExecution(false);
				return true;
			}

			return false;
		}


		/// <summary>
		/// Gets the connection elements for driver.
		/// </summary>
		/// <param name="driverId">The driver id.</param>
		/// <returns>ConnectionElements dictionary for the given driver id, possibly cached already. This method saves them in a shared cache for other editors as well.</returns>
		private Dictionary<DBDriverCore.ConnectionElement, string> GetConnectionElementsForDriver(string driverId)
		{
			// see if we have the connection elements cached.
			var toReturn = _sharedConnectionElements.GetValue(driverId);
			// The project is asked only once per driver id. After that, every panel gets the same
			// dictionary instance from the cache.
			if(toReturn == null)
			{
				// not in cache yet, get them and store them. A database the project has no relational model data of starts without connection
				// elements, which the user then specifies.
				var currentProject = Classes.GuiStateSingleton.GetInstance().CurrentProject;
				toReturn = (currentProject.MetaData.GetMetaDataForDriverID(driverId) == null) ? new Dictionary<DBDriverCore.ConnectionElement, string>()
																								: currentProject.GetConnectionElements(driverId);
				_sharedConnectionElements[driverId] = toReturn;
			}
			return toReturn;
		}


		/// <summary>
		/// Handles for the database selection changed.
		/// </summary>
		private void HandleDatabaseSelectionChanged()
		{
			// get new driver instance.
			var selectedDatabaseType = _databaseTypeSelector.GetDriverIDOfSelectedTargetDatabase();
			// An empty selection leaves the driver, catalogs and connection text unchanged.
			if(string.IsNullOrEmpty(selectedDatabaseType))
			{
				return;
			}
			var newDriverInstance = ApplicationCore.Configuration.CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(selectedDatabaseType, false);
			if(newDriverInstance == null)
			{
				_selectedDriver = null;
			}
			else
			{
				// The cached driver instance is cloned so that setting connection elements on it
				// does not change the shared instance.
				_selectedDriver = (DBDriverBase)newDriverInstance.Clone();
				_selectedDriver.SetConnectionElements(GetConnectionElementsForDriver(selectedDatabaseType));
			}
			Project currentProject = Classes.GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject != null)
			{
				// fill the catalogs
				var catalogsOfSelectedDriver = currentProject.GetAllPopulatedCatalogsFromMetaData(selectedDatabaseType);
				_catalogNameComboBox.Properties.Items.Clear();
				// Catalog names are sorted so that index 0, selected just below, is the first name
				// alphabetically.
				_catalogNameComboBox.Properties.Items.AddRange(catalogsOfSelectedDriver.Select(c => c.CatalogName).OrderBy(s => s).ToList());
				if(_catalogNameComboBox.Properties.Items.Count > 0)
				{
					_catalogNameComboBox.SelectedIndex = 0;
				}
			}
			_editConnectionElementsButton.Enabled = _selectedDriver != null;
			GetConnectionString();
		}
		
		
		/// <summary>
		/// Sets the state of the UI.
		/// </summary>
		/// <param name="stateToSet">The state to set.</param>
		private void SetUIState(PanelState stateToSet)
		{
			_panelState = stateToSet;
			// Hide everything first and then show only what the new state needs. CancellingQuery
			// therefore shows neither Execute nor Cancel, so a second cancel or a new run cannot
			// be started from the buttons.
			_cancelButton.Visible = false;
			_executeButton.Visible = false;
			_resultSetsTab.PageEnabled = false;
			switch(_panelState)
			{
				case PanelState.NonActivity:
				case PanelState.CancelledQuery:
					_executeButton.Visible = true;
					break;
				case PanelState.ExecutingQuery:
					_cancelButton.Visible = true;
					break;
				case PanelState.ResultsViewing:
					_executeButton.Visible = true;
					_resultSetsTab.PageEnabled = true;
					break;
				case PanelState.CancellingQuery:
					break;
			}
		}


		/// <summary>
		/// Start execution of the query
		/// </summary>
		/// <param name="isBatch">If set to true, execute a batch query, otherwise execute the query as a single statement</param>
		private void StartExecution(bool isBatch)
		{
			// Only one execution at a time. Shortcuts and menu clicks made while the worker is
			// busy are ignored rather than queued.
			if(_queryExecutorBW.IsBusy)
			{
				return;
			}
			// A selection in the editor takes priority. When the selection is null or only
			// whitespace, the whole editor text is run instead.
			var queryToExecute = this.AssociatedEditor.SelectedTextInEditor ?? string.Empty;
			if(string.IsNullOrWhiteSpace(queryToExecute))
			{
				queryToExecute = this.AssociatedEditor.TextInEditor;
			}
			
			// A new controller and a new token are created on every run, so a cancel only ever
			// affects the current execution.
			_queryExecutionController = new QueryExecutionController()
			{
				CancellationToken = new SqlExecutionCancellationToken(),
				DriverToUse = _selectedDriver,
				IsBatch = isBatch,
				ActiveCatalog = _catalogNameComboBox.SelectedItem as String,
				SqlQueriesToExecute = queryToExecute,
				UseTransaction = _useTransactionCheckBox.Checked
			};

			_mainTabs.SelectedTabPage = _messagesTab;
			ClearResults();
			LogLine("Executing query... To cancel execution, please click the 'Cancel' button.", string.Empty, true, false);
			LogLine("Execution started on (local time): {0}", string.Empty, true, false, DateTime.Now.ToString("U"));
			this.SetUIState(PanelState.ExecutingQuery);
			_queryExecutorBW.RunWorkerAsync();
		}
		
		
		/// <summary>
		/// Clears the results.
		/// </summary>
		private void ClearResults()
		{
			_messagesTextBox.Clear();
			_tableSelector.Properties.Items.Clear();
			_resultsGrid.DataSource = null;
		}
		
		
		/// <summary>
		/// Handles the execution complete.
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
		private void HandleExecutionComplete(RunWorkerCompletedEventArgs e)
		{
			if(e.Error != null)
			{
				using(var viewer = new SimpleExceptionViewer(e.Error, "Exception occurred during the execution of the query"))
				{
					viewer.ShowDialog();
				}
			}
			// On cancel the state stays CancelledQuery and no results are bound. An error is shown
			// first, then the state is still decided by the cancel flag or by the results.
			if(e.Cancelled)
			{
				SetUIState(PanelState.CancelledQuery);
				return;
			}
			if(_queryExecutionController == null)
			{
				this.SetUIState(PanelState.NonActivity);
				return;
			}
			BindResults();
		}


		/// <summary>
		/// Handles the cancel execution.
		/// </summary>
		private void HandleCancelExecution()
		{
			LogLine("Cancelling execution of query...", string.Empty, true, false);
			SetUIState(PanelState.CancellingQuery);
			// CancelAsync only sets CancellationPending; the running command is stopped through
			// the token below. HandleBackgroundWorkerDoWork checks that flag to tell an
			// abort-induced exception from a real one.
			if(_queryExecutorBW.IsBusy)
			{
				_queryExecutorBW.CancelAsync();
			}
			if (_queryExecutionController != null)
			{
				try
				{
					// Subscribe before aborting so a synchronous AbortCompleted raised inside
					// AbortActiveCommand is not missed.
					_queryExecutionController.CancellationToken.AbortCompleted += CancellationToken_AbortCompleted;
					_queryExecutionController.CancellationToken.AbortActiveCommand();
				}
				catch
				{
					// Just in case. It doesn't matter any more at this point.
				}
			}
		}
		
		
		/// <summary>
		/// Binds the results.
		/// </summary>
		private void BindResults()
		{
			// Bind only when the panel is still in ExecutingQuery. If a cancel has moved the state
			// to CancellingQuery, or ShowCancelledState has already nulled the controller, late
			// results are dropped and the panel goes back to NonActivity.
			if(_panelState != PanelState.ExecutingQuery || _queryExecutionController == null || _queryExecutionController.ExecutionResults?.QueryResults == null)
			{
				SetUIState(PanelState.NonActivity);
				return;
			}
			// The messages box is cleared again because StartExecution has already written its
			// start lines. The log is then rebuilt from the controller's own StartTime and
			// EndTime.
			ClearResults();
			LogLine("Execution started on (local time): {0}", string.Empty, true, false, _queryExecutionController.StartTime.ToString("U"));
			LogLine("----------------------------------------------------------------------", string.Empty, true, false);
			LogLine("Execution completed. Number of queries executed: {0}", string.Empty, true, false, _queryExecutionController.ExecutionResults.QueryResults.Count);
			int queryNo=1;

			if(_queryExecutionController.ExecutionResults.ExceptionCaughtDuringExecution != null)
			{
				// This is the failure that stopped it.
				LogLine("Exception occurred: {0}", "Driver", true, true, _queryExecutionController.ExecutionResults.ExceptionCaughtDuringExecution.GetType().FullName);
				LogLine(_queryExecutionController.ExecutionResults.ExceptionCaughtDuringExecution.Message + Environment.NewLine, "Driver", true, true);
			}
			foreach(var result in   _queryExecutionController.ExecutionResults.QueryResults)
			{
				// Overall messages are useful for parse errors and how many affected rows were returned, would be really nice for the resultset tables to also show this, but 
				// that requires a better rewrite of how this code works.
				var queryName = "Query " + queryNo;
				if(result.ExceptionCaughtDuringExecution == null)
				{
					LogLine(result.Message, queryName, true, false);
				}
				else
				{
					LogLine("Exception occurred: {0}", queryName, true, true, result.ExceptionCaughtDuringExecution.GetType().FullName);
					LogLine(result.ExceptionCaughtDuringExecution.Message + Environment.NewLine, queryName, true, true);
				}
				queryNo++;
			}

			LogLine("----------------------------------------------------------------------", string.Empty, true, false);
			LogLine("Execution ended on (local time): {0}", string.Empty, true, false, _queryExecutionController.EndTime.ToString("U"));

			// Suppress table-selector events while the list is rebuilt and the first bind runs.
			// Without this, adding items or changing the selection would call BindSelectedTable in
			// the middle of the rebuild.
			_suppressEvents = true;
			// Flatten/Collapse results into one resultset.
			_queryExecutionController.ExecutionResults.FlattenResults();

			// Resultset tables come first and schema tables after, each group sorted by name.
			// BindSelectedTable looks a name up among resultset tables first, so a name present in
			// both groups always shows the resultset table.
			var tableNames = _queryExecutionController.ExecutionResults.FlattenedResultsetTables.Keys.OrderBy(s => s).Concat(_queryExecutionController.ExecutionResults.FlattenedSchemaTables.Keys.OrderBy(s => s)).ToList();
			_tableSelector.Properties.Items.AddRange(tableNames);
			BindSelectedTable();
			_suppressEvents = false;
			// based on the selected table we can populate.
			if(tableNames.Count > 0)
			{
				// Setting SelectedIndex fires SelectedIndexChanged, and _suppressEvents is already
				// false here, so this binds the first table through the handler. When no tables
				// exist the grid stays unbound from the call above.
				_tableSelector.SelectedIndex = 0;	// This triggers the change event so is the same as calling BindSelectedTable
			}
			SetUIState(PanelState.ResultsViewing);
		}
		
		
		/// <summary>
		/// Binds the selected table.
		/// </summary>
		private void BindSelectedTable()
		{
			_resultsGrid.DataSource = null;
			// Column filters from the previous table are cleared so they cannot apply to a table
			// with different columns.
			_mainView.ClearColumnsFilter();
			var selectedTable = _tableSelector.SelectedItem as String;
			if(string.IsNullOrEmpty(selectedTable))
			{
				return;
			}

			// Wasn't like before, that each statement had its own results, in the latest implementation there is only "final results", but you can
			// alter/flatten to something else later.
			DataTable currentView = _queryExecutionController.ExecutionResults.FlattenedResultsetTables.GetValue(selectedTable);
			// The name was not found among resultset tables, so fall back to the schema tables
			// with the same name.
			if(currentView == null)
			{
				currentView = _queryExecutionController.ExecutionResults.FlattenedSchemaTables.GetValue(selectedTable);
			}
			// Text is null when no table is found, which leaves the box empty.
			_numberOfRowsTextBox.Text = (currentView != null) ? currentView.Rows.Count.ToString() : null;
			_resultsGrid.DataSource = currentView;
			// Columns are regenerated for each table because each table can have a different
			// schema.
			_mainView.PopulateColumns();
		}


		/// <summary>
		/// Handles the do background work event.
		/// </summary>
		private void HandleBackgroundWorkerDoWork()
		{
			try
			{
				_queryExecutionController.Execute();
			}
			catch
			{
				// An exception raised after a cancel request is treated as the result of the abort
				// and is swallowed. Any other exception is rethrown so it reaches
				// RunWorkerCompleted as e.Error.
				if(_queryExecutorBW.CancellationPending)
				{
					// swallow the exception
					return;
				}
				throw;
			}
		}


		/// <summary>
		/// Gets the connection string for the displayed connection elements for the current driver (and if none are displayed, the default ones)
		/// </summary>
		private void GetConnectionString()
		{
			if(_selectedDriver == null)
			{
				_connectionStringTextBox.Text = "<no driver selected>";
				return;
			}
			// Passwords are stripped before the string is displayed.
			_connectionStringTextBox.Text = CoreUtils.StripPasswordFromConnectionString(_selectedDriver.GetConnectionStringToUse(), true);
		}
		
		
		/// <summary>
		/// Shows the cancelled state.
		/// </summary>
		private void ShowCancelledState()
		{
			// Detach the handler before dropping the controller so a later AbortCompleted cannot
			// run this method again with a null controller.
			_queryExecutionController.CancellationToken.AbortCompleted -= CancellationToken_AbortCompleted;
			_queryExecutionController = null;
			// If the worker has already finished, RunWorkerCompleted has run, so nothing else will
			// reset the buttons; set the final state here. If the worker is still busy,
			// HandleExecutionComplete sets the state once it completes.
			if(!_queryExecutorBW.IsBusy)
			{
				// it's finished already.
				SetUIState(PanelState.CancelledQuery);
				SetUIState(PanelState.NonActivity);
			}
			LogLine("Execution cancelled on (local time): {0}.", string.Empty, true, false, DateTime.Now.ToString("U"));
		}
		

		/// <summary>
		/// Logs the a line in the message textbox.
		/// </summary>
		/// <param name="lineToLog">The line to log.</param>
		/// <param name="source">The source of the message</param>
		/// <param name="appendNewLine">true if a trailing new line has to be added to the text</param>
		/// <param name="isError">if true, the text is shown with an error prefix</param>
		/// <param name="args">The args, if any.</param>
		private void LogLine(string lineToLog, string source, bool appendNewLine, bool isError, params object[] args)
		{
			string newLine = String.Empty;
			if(appendNewLine)
			{
				newLine = Environment.NewLine;
			}
			var normalFont = _messagesTextBox.Font;
			if(!string.IsNullOrEmpty(source))
			{
				_messagesTextBox.SelectionFont = new Font(normalFont, FontStyle.Bold);
				_messagesTextBox.AppendText(String.Format("{0}::", source));
				_messagesTextBox.SelectionFont = normalFont;
			}
			// The colour is saved and restored so that only this line is red and later lines are
			// not.
			var originalColor = _messagesTextBox.SelectionColor;
			if(isError)
			{
				_messagesTextBox.SelectionColor = Color.Red;
			}
			var textToWrite = lineToLog;
			// Format only when arguments are given, so literal text containing braces, such as
			// query messages, is not parsed as a format string.
			if(args.Length > 0)
			{
				textToWrite = string.Format(lineToLog, args);
			}
			_messagesTextBox.AppendText(String.Format("{0}{1}", textToWrite, newLine));
			_messagesTextBox.SelectionColor = originalColor;
		}
		
		
		/// <summary>
		/// Handles the AbortCompleted event of the _queryCancellationToken control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void CancellationToken_AbortCompleted(object sender, EventArgs e)
		{
			// AbortCompleted can be raised off the UI thread. When a context was captured in
			// OnLoad, the call is posted to it so the controls are only touched from the UI
			// thread.
			if(_syncContext == null)
			{
				ShowCancelledState();
				return;
			}
			_syncContext.Post(a => this.ShowCancelledState(), null);
		}
		
		
		/// <summary>
		/// Handles the ItemClick event of the _executeAsBatchMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _executeAsBatchMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			StartExecution(true);
		}


		/// <summary>
		/// Handles the ItemClick event of the _executeAsSingleStatementMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _executeAsSingleStatementMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			StartExecution(false);
		}


		/// <summary>
		/// Handles the SelectedIndexChanged event of the _databaseTypeSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _databaseTypeSelector_SelectedIndexChanged(object sender, EventArgs e)
		{
			HandleDatabaseSelectionChanged();
		}


		/// <summary>
		/// Handles the OnLoad event of the <see cref="SqlExecutionPanel"/> class.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Capture the UI thread's context here and not in the constructor, because the context
			// may not be set up yet when the panel is constructed.
			_syncContext = SynchronizationContext.Current;
			_databaseTypeSelector.FillItems();
			this.SetUIState(PanelState.NonActivity);
		}
		
		
		/// <summary>
		/// Handles the DoWork event of the _queryExecutorBW control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
		private void _queryExecutorBW_DoWork(object sender, DoWorkEventArgs e)
		{
			HandleBackgroundWorkerDoWork();
		}


		/// <summary>
		/// Handles the RunWorkerCompleted event of the _queryExecutorBW control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
		private void _queryExecutorBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			HandleExecutionComplete(e);
		}
		
		
		/// <summary>
		/// Handles the SelectedIndexChanged event of the _tableSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _tableSelector_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			BindSelectedTable();
		}


		/// <summary>
		/// Handles the Click event of the _cancelButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			HandleCancelExecution();
		}


		/// <summary>
		/// Handles the Click event of the _editConnectionElementsButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _editConnectionElementsButton_Click(object sender, EventArgs e)
		{
			if(_selectedDriver == null)
			{
				return;
			}
			using(var ceEditor = new ConnectionElementsEditor())
			{
				ceEditor.BindData(_selectedDriver);
				if(ceEditor.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// ok, we have to store the changes.
				_sharedConnectionElements[_selectedDriver.DBDriverID] = new Dictionary<DBDriverCore.ConnectionElement, string>(_selectedDriver.ConnectionElements);
				GetConnectionString();
			}
		}


		/// <summary>
		/// Gets or sets the associated editor to which this SqlExecutionPanel contestant is a part of.
		/// </summary>
		/// <value>The associated editor.</value>
		internal Controls.MdiTabs.TextEditor AssociatedEditor { get; set; }
	}
}
