using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.SyntaxEditor;
using CodeHollow.FeedReader;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.Licensing;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.Gui.Properties;
using SD.GalbeRa.VSNetIntegrationSupport;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Controls
{
	public sealed partial class MainWindow : XtraUserControl, IDesignerMainWindow
    {
        #region Methods
        /// <summary>
		/// Sets the state of the 'Save all' button to enabled/disabled. This method must be called as soon as an open tab information
		/// object is marked with IsChanged == true or false.
		/// </summary>
		internal void EnableDisableSaveAllEditedFilesCmd()
		{
			List<TextEditor> openTextEditors = GuiStateSingleton.GetInstance().GetAllOpenTextEditors();
			_saveAllMenuItem.Enabled = openTextEditors.Any(t => t.IsChanged);
		}
		
        
		/// <summary>
		/// Sets the text editor caret pos SB panel text.
		/// </summary>
		/// <param name="toSet">To set.</param>
		internal void SetTextEditorCaretPosSBPanelText(string toSet)
		{
            _textEditorCaretPositionBarItem.Caption = toSet;
		}
		

		/// <summary>
		/// Inits the status bar progress bar for showing progress in a given amount of steps. The bar is immediately visible
		/// </summary>
		/// <param name="amount">The amount for this progress bar.</param>
		internal void InitStatusBarProgressBar(int amount)
		{
			// Progress can be reported from a worker thread; the call is posted to the UI thread
			// and returns at once, so the bar is set up asynchronously from the caller's view.
			if(InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() => InitStatusBarProgressBar(amount)));
				return;
			}
			// Maximum is set before Minimum and before the value, so the value 0 always falls
			// inside the new range.
			_statusBarProgressBarControl.Maximum = amount;
			_statusBarProgressBarControl.Minimum = 0;
			_progressBarEditItem.EditValue = 0;
			_progressBarEditItem.Visibility = BarItemVisibility.Always;
		}
		

		/// <summary>
		/// Moves the status bar progress bar for the CG process one step ahead.
		/// </summary>
		internal void MoveStatusBarProgressBar()
		{
			// Posted with BeginInvoke like the init call, so steps queued from another thread run
			// in order after any pending init.
			if(InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() => MoveStatusBarProgressBar()));
				return;
			}
            // EditValue must already hold an int, which InitStatusBarProgressBar sets to 0;
            // calling this before init throws on the cast when EditValue is null.
            int currentValue = (int)_progressBarEditItem.EditValue;
			_progressBarEditItem.EditValue = currentValue + 1;
			// The check uses the value before the increment, so the bar hides on the step that
			// reaches Maximum. With amount 5, the fifth call sees 4, writes 5 and hides the bar.
			// Extra calls keep incrementing past Maximum while the bar stays hidden.
			if(currentValue >= (_statusBarProgressBarControl.Maximum - 1))
			{
				_progressBarEditItem.Visibility = BarItemVisibility.Never;
			}
		}


		/// <summary>
		/// Resets the project explorer.
		/// </summary>
		internal void ResetProjectExplorer()
		{
			ResetProjectExplorer(false);
		}
		

		/// <summary>
		/// Resets the project explorer and if asked by the passed in toggle, will cache expanded / colapsed states of the top level
		/// nodes in the catalog explorer and entities, value types and conversion schemes in the project explorer, so they'll be
		/// applied after the reset has been performed.
		/// </summary>
		/// <param name="cacheGroupNodeStates">if set to <c>true</c> [cache group node states].</param>
		internal void ResetProjectExplorer(bool cacheGroupNodeStates)
		{
			_projectExplorerControl.Reset(cacheGroupNodeStates);
		}
		
        
		/// <summary>
		/// Resets the catalog explorer.
		/// </summary>
		internal void ResetCatalogExplorer()
		{
			_catalogExplorerControl.Reset();
		}
		

		/// <summary>
		/// Begins a batch update to the UI, without blocking UI events. If the Cursor is already set to 'waiting', this method
		/// will not change the cursor. Upon ending the update, the cursor will be set back to the default cursor.
		/// </summary>
		/// <param name="elementsToNotify">The elements to notify of the new UI state.</param>
		internal void BeginUIBatchUpdate(BatchUIUpdateNotificationElementType elementsToNotify)
		{
            if((elementsToNotify & BatchUIUpdateNotificationElementType.ProjectExplorer) == 
                BatchUIUpdateNotificationElementType.ProjectExplorer)
            {
                if(_projectExplorerControl != null)
                {
					_projectExplorerControl.BeginBatchUpdate();
				}
			}
			if((elementsToNotify & BatchUIUpdateNotificationElementType.CatalogExplorer) == 
				BatchUIUpdateNotificationElementType.CatalogExplorer)
			{
				if(_catalogExplorerControl != null)
				{
					_catalogExplorerControl.BeginBatchUpdate();
				}
			}
			// The cursor is set unconditionally here, and EndUIBatchUpdate always sets it back to
			// Default. Nested batches therefore restore the default cursor at the first end.
			Cursor = Cursors.WaitCursor;
			// While this flag is false, SetStateOfUndoRedoButtons does nothing, so the many
			// command changes in a batch don't refresh the buttons one by one. EndUIBatchUpdate
			// restores the flag and refreshes once.
			_enableUndoRedoButtonSetStateAction = false;
		}
		

		/// <summary>
		/// Ends the UI batch update.
		/// </summary>
		/// <param name="elementsToNotify">The elements to notify of the new UI state.</param>
		internal void EndUIBatchUpdate(BatchUIUpdateNotificationElementType elementsToNotify)
		{
			if((elementsToNotify & BatchUIUpdateNotificationElementType.ProjectExplorer) == 
				BatchUIUpdateNotificationElementType.ProjectExplorer)
			{
				if(_projectExplorerControl != null)
				{
					_projectExplorerControl.EndBatchUpdate();
				}
			}
			if((elementsToNotify & BatchUIUpdateNotificationElementType.CatalogExplorer) == 
				BatchUIUpdateNotificationElementType.CatalogExplorer)
			{
				if(_catalogExplorerControl != null)
				{
					_catalogExplorerControl.EndBatchUpdate();
				}
			}
			// Re-enabled before the refresh call, since SetStateOfUndoRedoButtons returns without
			// doing anything while the flag is false.
			_enableUndoRedoButtonSetStateAction = true;
			SetStateOfUndoRedoButtons();
			Cursor = Cursors.Default;
		}
		
        
		/// <summary>
		/// Begins the intensive batch UI update, which indicates a lot of updates are going to be applied
		/// which might stress the UI too much, so an intensive batch is indicated, so the UI is completely reset
		/// before the updates are going to be applied. To end this batching, call EndIntensiveBatchUIUpdate.
		/// </summary>
		internal void BeginIntensiveBatchUIUpdate()
		{
			Cursor = Cursors.WaitCursor;
			// Passing true caches the group node expanded states, so EndIntensiveBatchUIUpdate can
			// rebuild the tree and reapply them. The pair must always be called together, or the
			// explorer stays reset.
			_projectExplorerControl.Reset(true);
		}
		
        
		/// <summary>
		/// Ends the intensive batch UI update.
		/// </summary>
		internal void EndIntensiveBatchUIUpdate()
		{
			_projectExplorerControl.VisualizeProject(false);
			SetStateOfUndoRedoButtons();
			Cursor = Cursors.Default;
		}
		

		/// <summary>
		/// Performs pre meta data refresh project migration actions.
		/// </summary>
		internal void PerformPreMetaDataRefreshProjectMigrationActions()
		{
			_projectExplorerControl.Reset(true);
			_catalogExplorerControl.Reset();
		}

        
		/// <summary>
		/// Performs post meta data refresh actions.
		/// </summary>
		internal void PerformPostMetaDataRefreshActions()
		{
            VisualizeProject(false);
		}

		
        /// <summary>
		/// Binds the project controller events.
		/// </summary>
		private void BindProjectControllerEvents()
		{
			ProjectController projectController = GuiStateSingleton.GetInstance().ProjectController;
			// Without a controller there is nothing to bind, and the flag stays unchanged so a
			// later call can still bind.
			if(projectController == null)
			{
				return;
			}
			// bind events
			if(!_controllerEventsBound)
			{
				projectController.ProjectChanged += OnProjectChanged;
				projectController.EntityDefinitionRemoved += OnEntityDefinitionAddedRemoved;
				projectController.EntityDefinitionAdded += OnEntityDefinitionAddedRemoved;
				projectController.MappingDataChanged += controller_MappingDataChanged;
				_controllerEventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds the project controller events.
		/// </summary>
		internal void UnbindProjectControllerEvents()
		{
			ProjectController projectController = GuiStateSingleton.GetInstance().ProjectController;
			if(projectController == null)
			{
				return;
			}
			// unbind events
			if(_controllerEventsBound)
			{
				projectController.ProjectChanged -= OnProjectChanged;
				projectController.EntityDefinitionRemoved -= OnEntityDefinitionAddedRemoved;
				projectController.EntityDefinitionAdded -= OnEntityDefinitionAddedRemoved;
				projectController.MappingDataChanged -= controller_MappingDataChanged;
				_controllerEventsBound = false;
			}
		}
		
        
		/// <summary>
		/// Performs the post project open actions.
		/// </summary>
		internal void PerformPostProjectOpenActions()
		{
			// bind events 
			BindProjectControllerEvents();

			ManageMainMenu();
			VisualizeProjectInfoInMainForm();
			// After a load, the explorer is told it came from a load; the new-project path passes
			// false, which also highlights related nodes of the current selection.
			VisualizeProject(true);
		}
		
        
		/// <summary>
		/// Performs the post settings edit actions.
		/// </summary>
		internal void PerformPostSettingsEditActions()
		{
			ShowAutoCodeGenButtonState();
		}


        /// <summary>
		/// Performs the post new project actions.
		/// </summary>
        internal void PerformPostNewProjectActions()
        {
			// bind events 
			BindProjectControllerEvents();

			VisualizeProjectInfoInMainForm();
            VisualizeProject(false);
            ManageMainMenu();
        }


		/// <summary>
		/// Performs the post project close actions.
		/// </summary>
		internal void PerformPostProjectCloseActions()
		{
			ResetGui();
			VisualizeProjectInfoInMainForm();
			ManageMainMenu();
		}
		
        
		/// <summary>
		/// Performs the post project save actions.
		/// </summary>
		internal void PerformPostProjectSaveActions()
		{
			// Adds the saved path to the recent-files list and moves it to the top. The argument
			// true differs from the false used during state loading, presumably to update the
			// menu.
			_recentProjectsManager.AddFileToMRU(GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectLocationPathFilename, true);
			ManageMainMenu();
			VisualizeProjectInfoInMainForm();
		}


        /// <summary>
        /// Performs the post reverse engineer actions.
        /// </summary>
        internal void PerformPostReverseEngineerActions()
        {
            SetStateOfUndoRedoButtons();
        }


		/// <summary>
		/// Enables the disable undo redo button state set action.
		/// </summary>
		/// <param name="enable">if set to <c>true</c> [enable].</param>
		internal void EnableDisableUndoRedoButtonStateSetAction(bool enable)
		{
			_enableUndoRedoButtonSetStateAction = enable;
			if(enable)
			{
				SetStateOfUndoRedoButtons();
			}
		}
		

        /// <summary>
        /// Resets the GUI.
        /// </summary>
        private void ResetGui()
        {
            _projectExplorerControl.Reset(false);
            _catalogExplorerControl.Reset();
            // Pending throttled command queue notifications from the old project are dropped so
            // they don't update the reset GUI.
            _commandQueueActionPerformedThrottler.Clear();
            MessageManagerSingleton.GetInstance().ClearCorrectableMessages();
			SetStateOfUndoRedoButtons();
			ResetErrorWarningInfoMessageCounters();
		}
		
        
		/// <summary>
		/// Set text of window according to open project name
		/// </summary>
		private void SetupWindowTitle()
		{
			if(_containingForm == null)
			{
				return;
			}
			_containingForm.SetupWindowTitle();
		}
		
        
		/// <summary>
		/// Visualizes the name of the loaded project in the main form's caption and in the project properties bar window caption
		/// </summary>
		private void VisualizeProjectInfoInMainForm()
		{
			SetupWindowTitle();
			string designCenterString = string.Empty;
			string projectFilePath = string.Empty;
			string dirtyFlagString = "No project loaded";

			// get project from GUI state
			Project project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project != null)
			{
				designCenterString = project.Properties.ProjectName;
				projectFilePath = string.Format("({0}). Format: v{1}", project.Properties.ProjectLocationPathFilename, project.ActiveFileVersion);
				dirtyFlagString = project.IsChanged ? "Has unsaved changes" : "No changes";
			}
			ShowAutoCodeGenButtonState();
            _projectNameBarItem.Caption = designCenterString + " " + projectFilePath;
            _projectChangedBarItem.Caption = dirtyFlagString;
		}


        /// <summary>
        /// Visualizes the project in the project explorer and the catalog explorer
        /// </summary>
        /// <param name="afterLoad">if set to true, we're performing this call from loading a project, otherwise it's after CG Task selection</param>
		private void VisualizeProject(bool afterLoad)
		{
			// reset explorers
			_projectExplorerControl.VisualizeProject(afterLoad);
			_catalogExplorerControl.VisualizeMetaData();
			if(!afterLoad)
			{
				_projectExplorerControl.HighlightNodesRelativeElementsOfSelectedNodes();
			}
		}


		/// <summary>
		/// Handles the ProjectChanged event of the CurrentProject control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnProjectChanged(object sender, EventArgs e)
		{
			ReflectChangedProjectInGui();
		}
		

		/// <summary>
		/// Reflects the changed project in GUI.
		/// </summary>
		private void ReflectChangedProjectInGui()
		{
			// visualize the change of the dirty flag in the gui
			if(GuiStateSingleton.GetInstance().CurrentProject != null)
			{
				ManageMainMenu();
				VisualizeProjectInfoInMainForm();
				SetStateOfUndoRedoButtons();
			}
		}


		/// <summary>
		/// Sets the state of the undo and redo buttons
		/// </summary>
		private void SetStateOfUndoRedoButtons()
		{
			if(_enableUndoRedoButtonSetStateAction)
			{
				// When hosted in VS.NET the host owns the undo/redo buttons, so only an event is
				// raised and the local menu items are not touched.
				if(CoreStateSingleton.GetInstance().StartedFromVSNet)
				{
					UndoRedoButtonStatesSet.RaiseEvent(this);
				}
				else
				{
					_undoMenuItem.Enabled = CommandQueueManagerSingleton.GetInstance().CanUndo(CoreStateSingleton.GetInstance().CommandQueueStackId);
					_redoMenuItem.Enabled = CommandQueueManagerSingleton.GetInstance().CanDo(CoreStateSingleton.GetInstance().CommandQueueStackId);
				}
			}
		}


		/// <summary>
		/// Resets the error, warning and info message counters.
		/// </summary>
		private void ResetErrorWarningInfoMessageCounters()
		{
			_numberOfErrorsButton.Caption = "0";
			_numberOfWarningsButton.Caption = "0";
			_numberOfInfoMessagesButton.Caption = "0";
		}


		/// <summary>
		/// Loads the gui state file containing persisted states of components if it was loaded, it will apply those states
		/// </summary>
		private void LoadGuiState()
		{
			// When no state file was loaded, the defaults stay in place and the recent-files menu
			// is not rebuilt.
			if(!_loggedUIState.IsLoaded)
			{
				return;
			}

			// Restore window size and location
			_savedWindowStateData.Copy(_loggedUIState.SavedWindowStateData);
			
			// Retrieve the recent projects (if there are any) and display them
			foreach(string logLine in _loggedUIState.RecentProjectFiles)
			{
				_recentProjectsManager.AddFileToMRU(logLine, false);
			}
			
			// populate GUI
			_recentProjectsManager.RebuildMRUMenu();
		}


		/// <summary>
		/// Sets the containing window state.
		/// </summary>
		private void SetContainingWindowState()
		{
			if(_containingForm != null)
			{
				_containingForm.SetWindowState(_savedWindowStateData);
			}
		}


		/// <summary>
		/// Saves the gui state.
		/// </summary>
		private void SaveGuiState()
		{
			// The writer is not disposed if a save step throws, so the file stays open until
			// finalization. Element order here must match what the state loader expects.
			XmlTextWriter w = new XmlTextWriter(GuiStateSingleton.GetInstance().GuiStateFilename, CoreUtils.EncodingTypeToTextEncoding(GuiStateSingleton.GetInstance().Preferences.EncodingToUse));
			w.WriteStartElement("guiState");
			// Without a containing form (VS.NET hosting), the window state restored at load is
			// written back unchanged.
			WindowStateData windowStateData = _containingForm == null ? _savedWindowStateData : _containingForm.WindowStateDataToSave;
			saveWindowState(ref w, windowStateData);
			saveRecentProjectsFilenames(ref w);
			saveLogViewerCheckboxStates(ref w);
			saveDialogSizes(ref w);
			saveDesignerEventBindings(ref w);
			saveSkinAndPalette(ref w);

			w.WriteEndElement(); // </guiState>
			w.Close();
		}


		/// <summary>
		/// Saves the skin and palette.
		/// </summary>
		/// <param name="w">The XML writer.</param>
		private void saveSkinAndPalette(ref XmlTextWriter w)
		{
			w.WriteStartElement("SkinName");
			w.WriteAttributeString("Value", UserLookAndFeel.Default.ActiveSkinName);
			w.WriteEndElement();

			w.WriteStartElement("SkinPaletteName");
			w.WriteAttributeString("Value", UserLookAndFeel.Default.ActiveSvgPaletteName);
			w.WriteEndElement();
		}


		/// <summary>
		/// Saves the dialog sizes.
		/// </summary>
		/// <param name="w">The XML writer.</param>
		private void saveDialogSizes(ref XmlTextWriter w)
		{
			w.WriteStartElement("DialogSizes");
			GuiStateSingleton.GetInstance().SaveDialogSizesToGuiStateFile(w);
			w.WriteEndElement();
		}


		/// <summary>
		/// Saves the designer event bindings.
		/// </summary>
		/// <param name="w">The XML writer.</param>
		private void saveDesignerEventBindings(ref XmlTextWriter w)
		{
			w.WriteStartElement("DesignerEventBindings");
			foreach(DesignerEventPluginBinding eventPluginBinding in DesignerEventController.DesignerEventPluginBindings)
			{
				w.WriteStartElement("DesignerEventBinding");
				// Events and log contexts are stored as their integer enum values, so reordering
				// those enums would remap saved settings.
				w.WriteAttributeString("DesignerEvent", ((int)eventPluginBinding.BoundEvent).ToString());
				w.WriteAttributeString("PluginID", eventPluginBinding.BoundPlugin.Describe().Id.ToString());
				w.WriteAttributeString("IsEnabled", XmlConvert.ToString(eventPluginBinding.IsEnabled));
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}
		
        
		/// <summary>
		/// Saves the window state for the wizard to the gui state file.
		/// </summary>
		/// <param name="w">The XML writer.</param>
		/// <param name="windowStateData">The window state data.</param>
		private void saveWindowState(ref XmlTextWriter w, WindowStateData windowStateData)
		{
			if(windowStateData.ClientSize.HasValue)
			{
				w.WriteStartElement("WindowSizeState");
				w.WriteAttributeString("Width", windowStateData.ClientSize.Value.Width.ToString());
				w.WriteAttributeString("Height", windowStateData.ClientSize.Value.Height.ToString());
				w.WriteEndElement();
			}

			if(windowStateData.Location.HasValue)
			{
				w.WriteStartElement("WindowLocation");
				Point locationPoint = windowStateData.Location.Value;
				// Negative coordinates, such as from a window on a monitor to the left of the
				// primary one, are clamped to 0 so the restored window starts on the primary
				// screen.
				if(locationPoint.X < 0)
				{
					locationPoint.X = 0;
				}
				if(locationPoint.Y < 0)
				{
					locationPoint.Y = 0;
				}
				w.WriteAttributeString("x", locationPoint.X.ToString());
				w.WriteAttributeString("y", locationPoint.Y.ToString());
				w.WriteEndElement();
			}

			w.WriteStartElement("WindowMaximized");
			w.WriteAttributeString("WindowMaximizedState", 
				((windowStateData.MaximizedState.HasValue && windowStateData.MaximizedState.Value).ToString()));
			w.WriteEndElement();
		}
		
        
		/// <summary>
		/// Saves the recent projects filenames and their amount to the GUI State file.
		/// </summary>
		/// <param name="w">The XML writer.</param>
		private void saveRecentProjectsFilenames(ref XmlTextWriter w)
		{
			w.WriteStartElement("RecentFiles");
			// The count attribute is written alongside the entries so a reader can size the list
			// up front. It must match the number of RecentFile elements that follow.
			w.WriteAttributeString("AmountRecentFilesStored", _recentProjectsManager.Count.ToString());
			foreach(string pathFilename in _recentProjectsManager)
			{
				w.WriteStartElement("RecentFile");
				w.WriteAttributeString("PathFilename", pathFilename);
				w.WriteEndElement();
			}

			w.WriteEndElement();
		}
		
        
		/// <summary>
		/// Saves the log viewer checkbox states.
		/// </summary>
		/// <param name="w">The XML writer.</param>
		private void saveLogViewerCheckboxStates(ref XmlTextWriter w)
		{
			foreach(KeyValuePair<LogViewerContext, LogViewerCheckboxState> viewerToShowState in LogNodeViewer.LogViewerCheckboxStates)
			{
				w.WriteStartElement("LogViewerCheckboxState");
				w.WriteAttributeString("Context", ((int)viewerToShowState.Key).ToString());
				w.WriteAttributeString("State", ((int)viewerToShowState.Value).ToString());
				w.WriteEndElement();
			}
		}
		

		/// <summary>
		/// Sets up the main GUI.
		/// </summary>
		private void SetupMainGui()
		{
			// since version 2.5 we've a lot of panels, so we don't create references to them
			_projectExplorerControl = new ProjectExplorer();
			_applicationOutputControl = new ApplicationOutput {Verbose = GuiStateSingleton.GetInstance().Preferences.VerboseApplicationOutput};
			_errorListerControl = new ErrorLister();
			_catalogExplorerControl = new CatalogExplorer();
			_featureHintListerControl = new FeatureHintLister();
			_commandQueueContentsViewerControl = new CommandQueueContentsViewer();

			if(!CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
                _progressBarEditItem.Visibility = BarItemVisibility.Never;
			}

			ShowAutoCodeGenButtonState();
			VisualizeProjectInfoInMainForm();

			// load the previous state of the window size / location (not needed for VS.NET)
			try
			{
			    LoadGuiState();
			    SetContainingWindowState();
			}
			catch(FileNotFoundException fnfEx)
			{
				_applicationOutputControl.LogLine("Could not load the file: '{0}' to de-serialize the previous window state back. Reason: this is " +
					"the first time you run this application or you have manually deleted this file.  GalbeRa will use the default window state " + 
					"and window positions. If this is the first time you're running the GalbeRa designer, you can safely ignore this error.", "SetupMainGui", 
					false, true, ApplicationConstants.GuiStateFilename);
				_applicationOutputControl.LogLine("Complete exception: {0}", "SetupMainGui", true, true, fnfEx.Message);
			}
			catch(Exception ex)
			{
				_applicationOutputControl.LogLine("Could not load the file: '{0}' to de-serialize the previous window state back. Reason: file is not parsable. " +
					"This can be caused by a regional settings change. " + 
					"GalbeRa will use the default window state and window positions.", "SetupMainGui", 
					false, true, ApplicationConstants.GuiStateFilename);
				_applicationOutputControl.LogLine("Complete exception: {0}", "SetupMainGui", true, true, ex.Message);
			}
		}


		/// <summary>
		/// Shows the auto code gen button state. Uses the HasValidCGTaskTemplatesConfigured() to obtain the state.
		/// </summary>
		private void ShowAutoCodeGenButtonState()
		{
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				return;
			}
			// The button is reset to the OK icon, disabled and with no hint first, so a closed
			// project or a changed setting never leaves a stale state.
			_autoCodeGenConfigStateButton.ImageOptions.Image = Resources.AutoCodeGenOKIcon_v5;
			_autoCodeGenConfigStateButton.Enabled = false;
            _autoCodeGenConfigStateButton.Hint = string.Empty;
            Project currentProject = CoreStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return;
			}
			if(currentProject.Properties.AutomaticallyGenerateSourceCodeOnProjectSave)
			{
				_autoCodeGenConfigStateButton.Enabled = true;
				List<CodeGenerationTaskBase> tasks = currentProject.GetAllCodeGenerationTasksForOutputType(CodeGenerationCycleOutputType.SourceCode);
				_autoCodeGenConfigStateButton.Hint =
					"Source code will be generated automatically after a manual save of the project. Click this button to edit the code generation task details.";
				// An empty task list counts as invalid, because with no tasks nothing would be
				// generated on save.
				if((tasks.Count <= 0) || (!tasks.All(t => t.IsValid)))
				{
					_autoCodeGenConfigStateButton.ImageOptions.Image = Resources.AutoCodeGenErrorIcon_v5;
					_autoCodeGenConfigStateButton.Hint =
						"Source code will not be generated automatically after a manual save of the project, because one or more code generation tasks is invalid. Click this button to edit the code geneartion task details.";
				}
			}
			else
			{
				_autoCodeGenConfigStateButton.Hint = 
					"The automatically generate source code feature has been disabled in Project settings. Enable it in Project Settings (General -> Designer Behavior) to have the designer generate source code when you save the project.";
			}
		}


		/// <summary>
		/// Shuts down the main GUI.
		/// </summary>
		private void ShutdownMainGui()
		{
			// if user forgot to save, ask him now to do it or it will be lost.
			if(GuiStateSingleton.GetInstance().CurrentProject != null)
			{
				GuiStateSingleton.GetInstance().GuiController.PerformCloseProjectAction(
					CoreStateSingleton.GetInstance().StartedFromVSNet);
			}
			GuiStateSingleton.GetInstance().CloseAllOpenTabs();
			SaveGuiState();
			// The panel layout is saved only for the standalone designer, matching OnLoad, which
			// restores it only when not hosted in VS.NET.
			if(!CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				// save panel state
				_dockingManager.SaveLayoutToXml(GuiStateSingleton.GetInstance().PanelStateFilename);
			}
		}

		
        /// <summary>
		/// Calls the protected OnLoad method from the evil VS.NET hosted process. This is a quick trick to make sure the actions performed
		/// in the OnLoad method are always performed when the form is loaded.
		/// </summary>
		public void CallOnLoad()
		{
			OnLoad(EventArgs.Empty);
		}


		/// <summary>
		/// Occurs after the control is created.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// try to deserialize the panel state first, if it exists and store a new layout stream in the process.
			if(!CoreStateSingleton.GetInstance().StartedFromVSNet && File.Exists(GuiStateSingleton.GetInstance().PanelStateFilename))
			{
				bool panelLayoutRestored = false;
				int attempts = 0;
				// The panel state file can be briefly locked by another process; an IOException is
				// retried up to 10 times with a 300 ms pause, about 3 seconds in all. Any other
				// exception leaves the loop and propagates. If every attempt fails, the default
				// layout stays in place.
				while(!panelLayoutRestored && attempts < 10)
				{
					try
					{
						// force docking manager to be initialized
						_dockingManager.ForceInitialize();
						// store the panel layout stream
						using(MemoryStream panelLayoutStream = new MemoryStream())
						{
							// The default layout is captured before the saved XML is applied, so
							// it can be reapplied if the saved layout leaves a panel without a
							// parent.
							_dockingManager.SaveLayoutToStream(panelLayoutStream);
							
							// go back to the beginning of the panel layout stream
							panelLayoutStream.Seek(0, SeekOrigin.Begin);
							
							// all rely on XML to deserialize from the GUI settings file. This is an approach which is used to avoid
							// bizarre stuff during serialization.
							_dockingManager.RestoreLayoutFromXml(GuiStateSingleton.GetInstance().PanelStateFilename);
							
							// perform the post panel layout restore actions
							PerformPostDocPanelStateLoadActions();
							
							// Test if all panels are parented and if isn't the case, restore layout from the memory stream of 
							// _panelLayoutAsOriginalStream.
							if((_commandQueueContentsPanel.Parent == null) ||
								(_applicationOutputPanel.Parent == null) ||
								(_errorsWarningsPanel.Parent == null) ||
								(_projectExplorerPanel.Parent == null) ||
								(_catalogExplorerPanel.Parent == null) ||
								(_featureHintsViewerPanel.Parent == null))
							{
								// The stream was read back to its start before the XML restore and
								// has not been read since, so it still holds the full default
								// layout.
								_dockingManager.RestoreLayoutFromStream(panelLayoutStream);
								// BeginUpdate/EndUpdate wraps re-adding the panel controls so the
								// docking manager does one layout pass, and EndUpdate runs even
								// when adding fails.
								_dockingManager.BeginUpdate();
								try
								{
									AddPanelControlsToPanelsIfNeeded();
								}
								finally
								{
									_dockingManager.EndUpdate();
								}
							}
							
							// done, exit this loop
							panelLayoutRestored = true;
						}
					}
					catch(IOException)
					{
						Thread.Sleep(300);
						attempts++;
					}
				}
			}

            // plugins aren't supported from VS.NET, and the VS.NET build doesn't load plugins (only the extender does). OnLoad is called manually by the evil code from Extender
			// in a specific order, so we can't push it into the message Q without breaking it. It's also safer to call onLoad immediately
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				// Started from VS.NET, the host calls OnLoad at a fixed point in its own start-up,
				// so initialization runs synchronously here. Otherwise both steps are posted to
				// the message queue and run in this order after the load completes.
				PerformInitializationUIElements();
				PerformOnLoad();
			}
			else
			{
				BeginInvoke(new MethodInvoker(PerformInitializationUIElements));
				BeginInvoke(new MethodInvoker(PerformOnLoad));
			}
		}
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)			// Designer says: "No Code"
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Teardown errors are swallowed so base.Dispose always runs during shutdown.
				try
				{
					GuiStateSingleton.GetIntellisenseSupport().TearDownProjectResolver();
				}
				catch
				{
					// discard exception
				}
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Handles the Throttled event of the _correctableMessagesChangedChangedThrottler control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _correctableMessagesChangedChangedThrottler_EventThrottled(object sender, EventArgs e)
		{
			HandleErrorMessagesListChanged();
		}


		/// <summary>
		/// Handles the Click event of the _openProject control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _openProjectMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformOpenProjectAction();
		}
		
        
		/// <summary>
		/// Handles the Click event of the _newProject control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _newProjectMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewProjectAction();
		}
		

		/// <summary>
		/// Handles the Click event of the _saveProject control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _saveProjectMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformSaveProjectAction(true);
		}
		

		/// <summary>
		/// Handles the Click event of the _saveAsProject control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _saveAsMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformSaveProjectAsAction(true);
		}
		
        
		/// <summary>
		/// Handles the Click event of the _saveAllMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _saveAllMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformSaveAllTextEditors();
		}
		
        
		/// <summary>
		/// Handles the Click event of the _closeProjectMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _closeProjectMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformCloseProjectAction();
		}
		
        
		/// <summary>
		/// Handles the Click event of the _importMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _importMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformImportDataAction();
		}


		/// <summary>
		/// Handles the Click event of the _preferences control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _preferencesMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenPreferencesInEditor();
		}


		/// <summary>
		/// Handles the Click event of the _exitMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _exitMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			if(_containingForm != null)
			{
				_containingForm.Close();
			}
		}


		/// <summary>
		/// Handles the Click event of the _undoMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _undoMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			CommandQueueManagerSingleton.GetInstance().UndoLastCommand();
		}
		
        
		/// <summary>
		/// Handles the Click event of the _redoMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _redoMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			CommandQueueManagerSingleton.GetInstance().RedoLastCommand();
		}


		/// <summary>
		/// Handles the Click event of the _newEntity control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _newEntityMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewEntityAction(string.Empty, null, true);
		}
		
        
		/// <summary>
		/// Handles the Click event of the _newValueType control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _newValueTypeMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewValueTypeAction(string.Empty);
		}
		
        
		/// <summary>
		/// Handles the Click event of the _newNormalRelationship control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _newNormalRelationshipMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewNormalRelationshipAction(null);
		}
		
        
		/// <summary>
		/// Handles the Click event of the _newIndirectRelationship control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _newIndirectRelationshipMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewManyToManyRelationshipAction(null);
		}


		/// <summary>
		/// Handles the Click event of the _newModelViewMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _newModelViewMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewModelViewAction();
		}
		
		
		/// <summary>
		/// Handles the ItemClick event of the _newDerivedModelMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _newDerivedModelMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewDerivedModelAction();
		}


		/// <summary>
		/// Handles the Click event of the _newTypedListMenuItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _newTypedListMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewTypedListAction(string.Empty);
		}
		
		private void _quickModelEditorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowQuickModelEditor();
		}


        #endregion

	}
}
