using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Configuration;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.VSNetIntegrationSupport;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.ApplicationCore;
using CoreState=SD.GalbeRa.ApplicationCore.Configuration.CoreStateSingleton;
using MessageManager = SD.GalbeRa.ApplicationCore.MessageReporting.MessageManagerSingleton;
using MessageType=SD.GalbeRa.ApplicationCore.MessageType;
using BRINENOR.Tools.Algorithmia.Commands;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EqualityComparers;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTab;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using Application=System.Windows.Forms.Application;
using DevExpress.Utils.Menu;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using DevExpress.XtraSplashScreen;
using System.Diagnostics.CodeAnalysis;
using DataFormats=System.Windows.Forms.DataFormats;
using DragDropEffects=System.Windows.Forms.DragDropEffects;
using DragEventArgs=System.Windows.Forms.DragEventArgs;
using PopupMenuShowingEventArgs=DevExpress.XtraBars.Docking2010.Views.PopupMenuShowingEventArgs;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// This is the main GalbeRa Designer user control. 
	/// </summary>
	public sealed partial class MainWindow : XtraUserControl, IDesignerMainWindow
	{
		#region Individual Context Sensitive Menu item handlers
		private void _elementSearchMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenElementSearcher();
		}

		private void _bulkElementSettingManipulatorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenBulkElementSettingsManipulator();
		}

		private void _manageProjectClonesMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenProjectCloneManager();
		}

		private void _openSqlEditorExecutorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenNewSQLEditor();
		}

		private void _generalEntityEditorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowGeneralEntityEditor();
		}

		private void _generalValueTypeEditorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowGeneralValueTypeEditor();
		}

		private void _generalTypedListEditorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowGeneralTypedListEditor();
		}

		private void _generalTypedViewMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowGeneralTypedViewEditor();
		}

		private void _generalSPCallEditorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowGeneralSPCallEditor();
		}

		private void _generalDerivedElementEditorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowGeneralDerivedElementEditor();
		}

		private void _generalTVFCallEditorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowGeneralTvfCallEditor();
		}
		
		private void _addRelationalModelDataFromDBMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformAddMetaDataFromDatabaseAction();
		}
	
		private void _addRelationalModelDataStorageForDBMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformAddMetaAndMappingDataStorageForDatabaseAction();
		}
		
		private void _generateCreateDDLSQLMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Create and update scripts are built from the same driver list: every database driver
			// that has metadata in the current project. The two calls differ only in the second
			// argument, false for create and true for update.
			GuiStateSingleton.GetInstance().GuiController.PerformMetaDataExportToDDLSQLAction(GuiStateSingleton.GetInstance().CurrentProject.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList(), false, true, null);
		}

		private void _generateUpdateDDLSQLMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformMetaDataExportToDDLSQLAction(GuiStateSingleton.GetInstance().CurrentProject.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList(), true, true, null);
		}
		
		private void _validateMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformProjectValidationAction(true);
		}
		
		private void _syncRelationalModelDataMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenSyncRelationalModelDataTab();
		}
		
		private void _generateSourceCodeMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformGenerateSourceCodeAction();
		}
		
		private void _configureCodeGenerationTasksMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			HandleConfigureCodeGenerationTasksMenuItem();
		}

		/// <summary>
		/// The status-bar button and the menu item open the same configuration.
		/// </summary>
		private void _autoCodeGenConfigStateButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			HandleConfigureCodeGenerationTasksMenuItem();
		}

		private void _settingsMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenProjectSettingsInEditor();
		}
		
		private void _showHomeTabMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenHomeTab();
		}
		
		private void _refreshCodeGenerationMetaDataMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformRefreshCodeGenerationMetaData();
		}
		
		private void _viewLoadedExternalTypesMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenLoadedTypesViewer();
		}
		
		private void _bindDesignerEventsMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenBoundDesignerEventsInEditor();
		}
		
		private void _aboutMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.OpenAboutDialog();
		}

		private void _openHelpInBrowserMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformOpenHelpInBrowser();
		}
		
		private void _visitOnlineDocumentationMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformVisitOnlineHelp();
		}
		
		private void _visitEldeRiaComMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformVisitEldeRiaCom();
		}
		
		private void _visitSupportForumsMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformVisitSupportForums();
		}

		private void _showTemplateBindingsEditorMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowTemplateBindingsViewer();
		}

		private void _showPresetsViewerMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.ShowPresetsViewer();
		}

		private void _openTestRunnerPluginMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			HandleOpenTestRunnerPlugin();
		}

		private void _buyLicenseMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformBuyLicense();
		}

		private void _closeActiveTabMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			// When started from Visual Studio, the close-active-tab command is ignored.
			if(CoreState.GetInstance().StartedFromVSNet)
			{
				return;
			}
			
			GuiStateSingleton.GetInstance().GuiController.CloseActiveTab();
		}

		private void _numberOfErrorsButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			SelectFirstMessageOfTypeInErrorWarningList(MessageType.ErrorMessage);
		}

		private void _numberOfWarningsButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			SelectFirstMessageOfTypeInErrorWarningList(MessageType.WarningMessage);
		}

		private void _numberOfInfoMessagesButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			SelectFirstMessageOfTypeInErrorWarningList(MessageType.InformationMessage);
		}

		#endregion
		
		#region Class Properties

		/// <summary>
		/// Gets or sets the start info for initial contents (project open or new project)
		/// </summary>
		internal StartInfo StartInfoForInitialContents { get; set; }


		/// <summary>
		/// Gets / sets the site this component is sited at.
		/// </summary>
		public override ISite Site
		{
			get { return base.Site; }
			set
			{
				// don't allow setting the siting.
				if(value!=null && CoreState.GetInstance().StartedFromVSNet)
				{
					return;
				}
				base.Site = value;
			}
		}


		/// <summary>
		/// Gets the MRU manager.
		/// </summary>
		internal MRUList RecentProjectsManager
		{
			get { return _recentProjectsManager; }
		}
		

		/// <summary>
		/// Gets the project explorer control.
		/// </summary>
		internal ProjectExplorer ProjectExplorerControl
		{
			get { return _projectExplorerControl; }
		}


		/// <summary>
		/// Gets the catalog explorer control.
		/// </summary>
		internal CatalogExplorer CatalogExplorerControl
		{
			get { return _catalogExplorerControl; }
		}
		

		/// <summary>
		/// Gets the application output control.
		/// </summary>
		internal ApplicationOutput ApplicationOutputControl
		{
			get { return _applicationOutputControl; }
		}
		

		/// <summary>
		/// Gets the error lister control.
		/// </summary>
		internal ErrorLister ErrorListControl
		{
			get { return _errorListerControl; }
		}
		

		/// <summary>
		/// Gets the feature hint lister control
		/// </summary>
		internal Control FeatureHintListerControl
		{
			get { return _featureHintListerControl; }
		}

		/// <summary>
		/// Gets the command queue control.
		/// </summary>
		internal CommandQueueContentsViewer CommandQueueControl
		{
			get { return _commandQueueContentsViewerControl; }
		}

		// *** interface implementation. Be CAREFUL WITH CHANGES!!
		
		/// <summary>
		/// Gets the embeddable window surface - a Control instance.
		/// </summary>
		public Control EmbeddableWindowSurface
		{
			get { return this; }
		}
		#endregion
		
		#region Class Event handlers
		/// <summary>
		/// Handles the ItemClick event of the _barManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _barManager_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Items in the recent-projects list have names that start with "MRUFile" and carry the
			// project path in Tag. Other bar items clicked here are ignored.
			if(e.Item.Name.StartsWith("MRUFile"))
			{
				// an item has been clicked in the list of most recently used project files. Open that project.
				GuiStateSingleton.GetInstance().GuiController.PerformOpenProjectAction((string)e.Item.Tag);
			}
		}
		

		/// <summary>
		/// Handles the MappingDataChanged event of the controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;SD.GalbeRa.ApplicationCore.MappingDataChangeType, SD.GalbeRa.ApplicationCore.Mapping.DatabaseMappingData&gt;"/> instance containing the event data.</param>
		private void controller_MappingDataChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<SD.GalbeRa.ApplicationCore.MappingDataChangeType, SD.GalbeRa.ApplicationCore.Mapping.DatabaseMappingData> e)
		{
			ManageMainMenu();
		}

		
		/// <summary>
		/// Called when entity definitions are added or removed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs{T}"/> instance containing the event data.</param>
		private void OnEntityDefinitionAddedRemoved(object sender, SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition> e)
		{
			ManageMainMenu();
		}


		/// <summary>
		/// Called when one of the CommandQueues has performed an action (undo or redo), needed to manage off the state of the undo/redo buttons
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Commands.CommandQueueActionPerformedEventArgs"/> instance containing the event data.</param>
		private void OnCommandQueueActionPerformed(object sender, CommandQueueActionPerformedEventArgs e)
		{
			// Undo/redo notifications are not handled directly. They go through the throttler,
			// which was created with a 500 ms window and a CommandQueueActionPerformedEventArgs
			// comparer, so a burst of queue actions leads to fewer button refreshes.
			_commandQueueActionPerformedThrottler.EnqueueEvent(sender, e);
		}


		/// <summary>
		/// Handles the ListChanged event of the correctable messages from the manager.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		private void MainWindow_CorrectableMessageListChanged(object sender, ListChangedEventArgs e)
		{
			// delay the handling to ensure no cross-thread-invokes occur.
			_correctableMessagesChangedChangedThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}

		
		/// <summary>
		/// Handles the EventThrottled event of the _commandQueueActionPerformedThrottler control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Commands.CommandQueueActionPerformedEventArgs"/> instance containing the event data.</param>
		private void _commandQueueActionPerformedThrottler_EventThrottled(object sender, CommandQueueActionPerformedEventArgs e)
		{
			// The command queue manager reports actions for every command stack. Only actions on
			// the stack whose id matches CoreState's CommandQueueStackId change the undo/redo
			// buttons here; actions on any other stack are ignored.
			if(e.ActiveCommandStackId!=CoreState.GetInstance().CommandQueueStackId)
			{
				// we're only interested in this one
				return;
			}
			SetStateOfUndoRedoButtons();
		}


		/// <summary>
		/// Handles the DragEnter event of the MainWindow control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		private void MainWindow_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
		}


		/// <summary>
		/// Handles the DragDrop event of the MainWindow control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		private void MainWindow_DragDrop(object sender, DragEventArgs e)
		{
			// The drop data can be missing, and in that case nothing is done. The containing form
			// is activated before the drop is handled, so anything shown while handling the drop
			// appears over an active window.
			Array arrayWithDroppedFilenamesOrEmpty = (Array)e.Data.GetData(DataFormats.FileDrop);
			if(arrayWithDroppedFilenamesOrEmpty!=null)
			{
				if(_containingForm!=null)
				{
					_containingForm.Activate();
				}
				GuiStateSingleton.GetInstance().GuiController.PerformFileDropAction(arrayWithDroppedFilenamesOrEmpty);
			}
		}
		#endregion
		
		#region Class Methods

		/// <summary>
		/// Notifies all contained mdi tabs on that form is closing
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		private void NotifyContainedMdiTabsOnClosing(CancelEventArgs e)
		{
			foreach(Control child in this.GetAllActiveMdiTabContents())
			{
				IMdiChild iMdiChild = (child as IMdiChild);
				if(iMdiChild!=null)
				{
					iMdiChild.PerformOnClosing(e);
				}
			}
		}
		

		/// <summary>
		/// Handles the actions to take in the Load event of the MainWindow instance as an event handler
		/// </summary>
		private void PerformOnLoad()
		{
			// create the throttler for the command queue action performed events
			_commandQueueActionPerformedThrottler = new EventThrottler<object, CommandQueueActionPerformedEventArgs>(this, 500, new CommandQueueActionPerformedEventArgsEqualityComparer());
			// The throttlers are created here, in the load sequence, while the
			// CommandQueueActionPerformed and CorrectableMessageListChanged subscriptions are made
			// further down, after the license check and the menu build. Any event that arrives
			// before that point is not received by these handlers, so it never reaches a throttler
			// that does not exist yet.
			_commandQueueActionPerformedThrottler.EventThrottled += (_commandQueueActionPerformedThrottler_EventThrottled);

			// create the throttler for the correctable messages changed event.
			_correctableMessagesChangedChangedThrottler = new EventThrottler<object, EventArgs>(this, 500, EqualityComparer<EventArgs>.Default);
			_correctableMessagesChangedChangedThrottler.EventThrottled += (_correctableMessagesChangedChangedThrottler_EventThrottled);

			GuiStateSingleton.GetInstance().GuiController.InitializeContextSensitiveStates();
			// Try to verify the license
			bool licenseOk = CoreState.GetInstance().ReVerifyLicense(null, null, null);
			// Both checks are needed: the silent ReVerifyLicense call passes no reporters, so a
			// failure there shows nothing to the user. Only when settings failed to initialize or
			// that silent check failed is the license re-verified with the program's message,
			// error and no-license reporters, which may show errors or ask for a license. After
			// that second attempt the containing form is closed whatever its outcome, and the rest
			// of the load sequence still runs.
			if(!CoreState.GetInstance().IsInitialized || !licenseOk)
			{
				// as we've failed to load application settings, obtain license again, now possibly 
				// showing error messages and possibly asking user to enter a license.				
				CoreState.GetInstance().ReVerifyLicense(Program._messageReporterFunc, Program._errorReporterFunc, Program._noLicenseFoundReporterFunc);
				if(_containingForm!=null)
				{
					_containingForm.Close();
				}
			}

			// generate mainmenu
			ManageMainMenu();

			// force an update
			Application.DoEvents();

			// register events on notifications.
			CommandQueueManagerSingleton.GetInstance().CommandQueueActionPerformed += new EventHandler<CommandQueueActionPerformedEventArgs>(OnCommandQueueActionPerformed);
			MessageManager.GetInstance().CorrectableMessageListChanged += new EventHandler<ListChangedEventArgs>(MainWindow_CorrectableMessageListChanged);

			// A project counts as specified at startup only when start info is present and its
			// type is something other than Nothing. HandleProjectSpecifiedAtStartup repeats this
			// same test, so it does nothing when it is called without start info.
			bool projectSpecifiedAtStartup = (this.StartInfoForInitialContents != null) && 
											(this.StartInfoForInitialContents.TypeOfInfo != StartInfo.InfoType.Empty);
			if(GuiStateSingleton.GetInstance().Preferences.ShowHomeTabOnStartup)
			{
				// show home tab. It can then be closed. It can only be closed if it isn't specified at startup or 
				// the setting to keep it opens is on. 
				// It normally is closed when a project is loaded. 
				if((!projectSpecifiedAtStartup) || (projectSpecifiedAtStartup && GuiStateSingleton.GetInstance().Preferences.KeepHomeTabOpenAfterProjectLoad))
				{
					GuiStateSingleton.GetInstance().GuiController.OpenHomeTab();
				}
			}
			
			// set feature hint manager to no project
			FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.EmptyDesigner);

			// Show message of completion
			MessageManager.GetInstance().DispatchNormalMessage("System", "Done", true);

			// The startup project is handled last, after the feature hint state has been set to
			// NoProjectLoaded and the "Done" message has been dispatched. The new-project path
			// then moves the feature hint state to ProjectLoaded.
			if(projectSpecifiedAtStartup)
			{
				this.HandleProjectSpecifiedAtStartup();
			}
		}
		

		/// <summary>
		/// Handles the project specified at startup
		/// </summary>
		private void HandleProjectSpecifiedAtStartup()
		{
			if((this.StartInfoForInitialContents == null) || (this.StartInfoForInitialContents.TypeOfInfo == StartInfo.InfoType.Empty))
			{
				// no project specified, do nothing
				return;
			}

			switch(this.StartInfoForInitialContents.TypeOfInfo)
			{
				case StartInfo.InfoType.Filename:
					GuiStateSingleton.GetInstance().GuiController.PerformOpenProjectAction(this.StartInfoForInitialContents.Filename);
					break;
				case StartInfo.InfoType.NewProject:
					// perform post creation actions.
					GuiStateSingleton.GetInstance().CurrentProject = this.StartInfoForInitialContents.NewProjectData.CreatedProject;
					PerformPostNewProjectActions();
					FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.ProjectLoaded);
					
					if(this.StartInfoForInitialContents.NewProjectData.VerifyProjectSettings)
					{
						GuiStateSingleton.GetInstance().GuiController.OpenProjectSettingsInEditor();
					}

					// handle the settings passed in.
					GuiStateSingleton.GetInstance().GuiController.HandleInitialProjectTypeSpecification(this.StartInfoForInitialContents.NewProjectData.InitialProjectContentsToAdd);
					break;
			}
		}


		/// <summary>
		/// Performs the initialization of ui elements
		/// </summary>
		private void PerformInitializationUIElements()
		{
			_dockingManager.BeginUpdate();
			try
			{
				// When started from Visual Studio, all docking panels and the status bar are
				// removed. Documents also cannot float, either by dragging or by double-clicking.
				if(CoreState.GetInstance().StartedFromVSNet)
				{
					// remove all panels. 
					foreach(DockPanel panel in _dockingManager.Panels.ToList())
					{
						_dockingManager.RemovePanel(panel);
					}

					_statusBar.Visible = false;
					_tabbedView.DocumentProperties.AllowFloat = false;
					_tabbedView.DocumentProperties.AllowFloatOnDoubleClick = false;
				}
				else
				{
					AddPanelControlsToPanelsIfNeeded();
				}
			}
			finally
			{
				// EndUpdate runs in finally, so the docking manager leaves update mode even if
				// adding or removing panels throws.
				_dockingManager.EndUpdate();
			}
		}
		

		/// <summary>
		/// Adds the panel controls to panels if needed (they're not already contained within the panels)
		/// </summary>
		private void AddPanelControlsToPanelsIfNeeded()
		{
			// A control is added to its panel only when it has no parent yet. This keeps the
			// method harmless if it is called again, and it leaves a control in place if it is
			// already hosted somewhere else.
			if(_applicationOutputControl.Parent == null)
			{
				_applicationOutputPanel.Controls.Add(_applicationOutputControl);
				_applicationOutputControl.Dock = DockStyle.Fill;
			}
			if(_errorListerControl.Parent == null)
			{
				_errorsWarningsPanel.Controls.Add(_errorListerControl);
				_errorListerControl.Dock = DockStyle.Fill;
			}
			if(_catalogExplorerControl.Parent == null)
			{
				_catalogExplorerPanel.Controls.Add(_catalogExplorerControl);
				_catalogExplorerControl.Dock = DockStyle.Fill;
			}
			if(_projectExplorerControl.Parent == null)
			{
				_projectExplorerPanel.Controls.Add(_projectExplorerControl);
				_projectExplorerControl.Dock = DockStyle.Fill;
			}
			if(_featureHintListerControl.Parent == null)
			{
				_featureHintsViewerPanel.Controls.Add(_featureHintListerControl);
				_featureHintListerControl.Dock = DockStyle.Fill;
			}
			if(_commandQueueContentsViewerControl.Parent == null)
			{
				_commandQueueContentsPanel.Controls.Add(_commandQueueContentsViewerControl);
				_commandQueueContentsViewerControl.Dock = DockStyle.Fill;
			}
		}
		


		/// <summary>
		/// Handles the actions to take post doc panel state load
		/// </summary>
		private void PerformPostDocPanelStateLoadActions()
		{
			_featureHintsViewerPanel.Text = "Feature Hints";
		}


		/// <summary>
		/// Handles the Merge event of the _barManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.BarManagerMergeEventArgs"/> instance containing the event data.</param>
		private void _barManager_Merge(object sender, BarManagerMergeEventArgs e)
		{
			if(CoreState.GetInstance().StartedFromVSNet)
			{
				return;
			}
			
			// Only the child manager's first bar is merged into the main toolbar. A child manager
			// with no bars is skipped.
			if(e.ChildManager.Bars.Count > 0)
			{
				_mainToolBar.Merge(e.ChildManager.Bars[0]);
			}
		}


		/// <summary>
		/// Handles the UnMerge event of the _barManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.BarManagerMergeEventArgs"/> instance containing the event data.</param>
		private void _barManager_UnMerge(object sender, BarManagerMergeEventArgs e)
		{
			if(CoreState.GetInstance().StartedFromVSNet)
			{
				return;
			}
			_mainToolBar.UnMerge();
		}


		/// <summary>
		/// Handles the EndFloating event of the _tabbedView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs"/> instance containing the event data.</param>
		private void _tabbedView_EndFloating(object sender, DocumentEventArgs e)
		{
			// EndFloating registers the control as floating, and EndDocking below clears that
			// registration, so the two handlers must stay paired.
			GuiStateSingleton.GetInstance().RegisterFormBeginFloating(e.Document.Control);
		}


		/// <summary>
		/// Handles the EndDocking event of the _tabbedView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs"/> instance containing the event data.</param>
		private void _tabbedView_EndDocking(object sender, DocumentEventArgs e)
		{
			GuiStateSingleton.GetInstance().RegisterFormEndFloating(e.Document.Control);
		}


		/// <summary>
		/// Handles the PopupMenuShowing event of the _tabbedView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.Docking2010.Views.PopupMenuShowingEventArgs"/> instance containing the event data.</param>
		private void _tabbedView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			if(e.HitInfo.Document != null)
			{
				if(((DXSubMenuItem)e.Menu).Items.Count > 1)
				{
					// When the tab menu already has more than one item, Close All goes in at index
					// 1, right after the first item. With one item or none, it is added at the
					// end. The command is only added when the right-click hit a document.
					e.Menu.Insert(1, BaseViewControllerCommand.CloseAll, _tabbedView);
				}
				else
				{
					e.Menu.Add(BaseViewControllerCommand.CloseAll, _tabbedView);
				}
			}
		}


		/// <summary>
		/// Handles the DocumentClosed event of the _tabbedView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs"/> instance containing the event data.</param>
		private void _tabbedView_DocumentClosed(object sender, DocumentEventArgs e)
		{
			IMdiChild mdiChild = e.Document.Control as IMdiChild;
			if(mdiChild!=null)
			{
				mdiChild.PerformOnClosed();
			}
		}


		/// <summary>
		/// Handles the DocumentClosing event of the _tabbedView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.Docking2010.Views.DocumentCancelEventArgs"/> instance containing the event data.</param>
		private void _tabbedView_DocumentClosing(object sender, DocumentCancelEventArgs e)
		{
			IMdiChild mdiChild = e.Document.Control as IMdiChild;
			if(mdiChild!=null)
			{
				// The child's closing handler gets the same event args, so it can cancel the
				// close. RemoveTab is only called afterwards when the close was not
				// cancelled.
				mdiChild.PerformOnClosing(e);
			}
			
			if(!e.Cancel)
			{
				GuiStateSingleton.GetInstance().RemoveTab(e.Document.Control);
			}
		}


		/// <summary>
		/// Handles the DocumentActivated event of the _tabbedView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs"/> instance containing the event data.</param>
		private void _tabbedView_DocumentActivated(object sender, DocumentEventArgs e)
		{
			// Activation events can arrive without a document or control; these are ignored before
			// MdiChildActivated is raised.
			if(e.Document == null || e.Document.Control == null)
			{
				return;
			}
			MdiChildActivated.RaiseEvent(this);
			
			// clear the textposition, if not focussed at a textEditor.
			if(!(e.Document.Control is SD.GalbeRa.Gui.Controls.MdiTabs.TextEditor))
			{
				_textEditorCaretPositionBarItem.Caption = string.Empty;				
			}

			IMdiChild mdiChild = e.Document.Control as IMdiChild;
			if(mdiChild == null)
			{
				return;
			}
			mdiChild.PerformOnGotFocus();
		}


		/// <summary>
		/// Handles the DocumentDeactivated event of the _tabbedView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs"/> instance containing the event data.</param>
		private void _tabbedView_DocumentDeactivated(object sender, DocumentEventArgs e)
		{
			if(e.Document == null || e.Document.Control == null)
			{
				return;
			}
			IMdiChild mdiChild = e.Document.Control as IMdiChild;
			if(mdiChild == null)
			{
				return;
			}
			mdiChild.PerformOnLostFocus();
		}
		#endregion
	}
}
