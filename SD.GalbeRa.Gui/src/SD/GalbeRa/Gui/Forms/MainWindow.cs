using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.Gui.CustomControls;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.Commands;
using SD.GalbeRa.ApplicationCore.Interfaces;
using BRINENOR.Tools.Algorithmia.Commands;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.ApplicationCore.Support;
using SD.GalbeRa.ApplicationCore.Templates;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.Gui.Resources;
using DevExpress.XtraEditors;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.BCLExtensions.CollectionRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// The main window of the GUI, container of all gui elements and dialogs.
	/// </summary>
	public sealed partial class MainWindow : Form
    {
		#region Private methods
		/// <summary>
		/// Manages the main menu based on the status of the main GUI. This method will enable some items and disable others based on
		/// the availability of functions.
		/// </summary>
		private void ManageMainMenu()
		{
			// When started from VS.NET, every command bar is hidden, and the enable states below
			// are still set. The host receives undo/redo changes through
			// OnGalbeRaRedoUndoStateChanged instead of through these buttons.
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				foreach(UICommandBar commandBar in this._commandManager.CommandBars)
				{
					commandBar.Visible = false;
				}
			}
			var currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			bool projectOpen = currentProject != null;
			// Metadata counts as present only when at least one driver has mapping data. The
			// short-circuit means MappingData is read only while a project is open.
			bool hasMetaData = (projectOpen && (currentProject.MappingData.MappingDataPerDriverID.Count > 0));
			this._commandManager.Commands["CloseProjectCmd"].Enabled = projectOpen.ToInheritable();
			this._commandManager.Commands["SaveProjectCmd"].Enabled = projectOpen.ToInheritable();
			this._commandManager.Commands["SaveProjectAsCmd"].Enabled = projectOpen.ToInheritable();
			this._recentProjectsManager.EnableDisableRecentProjectsMenuCommand();
			// New project is the only command here that is enabled when no project is open. Its
			// state is always the inverse of projectOpen.
			this._commandManager.Commands["NewProjectCmd"].Enabled = (!projectOpen).ToInheritable();
			this._commandManager.Commands["ProjectMenu"].Enabled = projectOpen.ToInheritable();
			this._commandManager.Commands["ElementSearchCmd"].Enabled = projectOpen.ToInheritable();
			// Auto-map needs an open project with at least one entity and some metadata. The
			// conditional returns false first, so Vertices is never read when no project is open.
			this._commandManager.Commands["AutoMapUnmappedEntitiesCmd"].Enabled = ((!projectOpen || !currentProject.EntityModel.Vertices.Any()) ? false : hasMetaData).ToInheritable();
            this._commandManager.Commands["AutoMapUnmappedEntityFieldsCmd"].Enabled = ((!projectOpen || !currentProject.EntityModel.Vertices.Any()) ? false : hasMetaData).ToInheritable();
			this._commandManager.Commands["NewEntityCmd"].Enabled = projectOpen.ToInheritable();
			this._commandManager.Commands["NewManyToManyRelationshipCmd"].Enabled = projectOpen.ToInheritable();
			this._commandManager.Commands["NewModelViewCmd"].Enabled = projectOpen.ToInheritable();
			this._commandManager.Commands["NewNormalRelationshipCmd"].Enabled = projectOpen.ToInheritable();
            this._commandManager.Commands["NewValueTypeCmd"].Enabled = projectOpen.ToInheritable();
			this._commandManager.Commands["ValidateCmd"].Enabled = projectOpen.ToInheritable();
			this._commandManager.Commands["ValidateAndAdjustMetaDataCmd"].Enabled = projectOpen.ToInheritable();
            this._commandManager.Commands["GenerateSourceCodeCmd"].Enabled = projectOpen.ToInheritable();
            this._commandManager.Commands["OpenQuickModelCmd"].Enabled = projectOpen.ToInheritable();
            // BuyLicenseCmd is shown or hidden, not enabled or disabled, depending on the trial
            // state.
            this._commandManager.Commands["BuyLicenseCmd"].Visible = CoreStateSingleton.GetInstance().IsTrialLicense().ToInheritable();
            // Import needs an open project, a standalone run (not started from VS.NET), and at
            // least one loaded importer.
            this._commandManager.Commands["ImportCmd"].Enabled = (projectOpen && !CoreStateSingleton.GetInstance().StartedFromVSNet && CoreStateSingleton.GetInstance().LoadedImporterStore.Any()).ToInheritable();
            this._commandManager.Commands["OpenBulkElementSettingManipulatorCmd"].Enabled = projectOpen.ToInheritable();
            this._commandManager.Commands["OpenGeneralEntityEditorCmd"].Enabled = projectOpen.ToInheritable();
            this._commandManager.Commands["OpenGeneralValueTypeEditorCmd"].Enabled = projectOpen.ToInheritable();
            this._commandManager.Commands["OpenGeneralTypedViewEditorCmd"].Enabled = projectOpen.ToInheritable();
            this._commandManager.Commands["OpenGeneralTypedListEditorCmd"].Enabled = projectOpen.ToInheritable();
            this._commandManager.Commands["OpenGeneralSPCallEditorCmd"].Enabled = projectOpen.ToInheritable();
            this._commandManager.Commands["OpenGeneralTvfCallEditorCmd"].Enabled = projectOpen.ToInheritable();
            // The test runner command is shown only when this plugin ID is loaded. This code never
            // sets it back to hidden, so once shown it stays visible for the rest of the session.
            if(CoreStateSingleton.GetInstance().LoadedPluginStore.GetPluginByPluginID(new Guid("{3A1E4186-E713-4826-AA31-3A6F27595FC9}"))!=null)
            {
                this._commandManager.Commands["OpenTestRunnerPluginCmd"].Visible=InheritableBoolean.True;
            }
        }


		/// <summary>
		/// Handles the menu command. This is a generic method for all UICommandManager delegates provided by the Managers,
		/// which receive events which are triggered by the Menu/Toolbar system. 
		/// </summary>
		/// <param name="e">The <see cref="Janus.Windows.UI.CommandBars.CommandEventArgs"/> instance containing the event data.</param>
		/// <remarks>Won't be called if StartedFromVSNet() is true</remarks>
		private void HandleMainMenuCommand(CommandEventArgs e)
		{
			var guiController = GuiStateSingleton.GetInstance().GuiController;

			switch(e.Command.Key)
			{
				case "CloseProjectCmd":
					guiController.PerformCloseProjectAction();
					break;
				case "ExitCmd":
					this.Close();
					break;
				case "ImportCmd":
					guiController.PerformImportDataAction();
					break;
				case "NewProjectCmd":
					guiController.PerformCreateNewProjectAction();
					break;
				case "OpenProjectCmd":
					guiController.PerformOpenProjectAction();
					break;
				case "PreferencesCmd":
					guiController.OpenPreferencesInEditor();
					break;
				case "SaveAllEditedFilesCmd":
					guiController.PerformSaveAllTextEditors();
					break;
				case "SaveProjectCmd":
					guiController.PerformSaveProjectAction();
					break;
				case "SaveProjectAsCmd":
					guiController.PerformSaveProjectAsAction();
					break;
				case "MRUFile0":
				case "MRUFile1":
				case "MRUFile2":
				case "MRUFile3":
				case "MRUFile4":
				case "MRUFile5":
				case "MRUFile6":
				case "MRUFile7":
				case "MRUFile8":
				// All ten recent-file keys share one handler. The file to open comes from the
				// command's Tag.
				case "MRUFile9":
                    // the command's tag holds the filename so we can open the file directly.
					guiController.PerformOpenProjectAction((string)e.Command.Tag);
					break;
				case "RedoCmd":
					CommandQueueManagerSingleton.GetInstance().RedoLastCommand();
					break;
				case "UndoCmd":
					CommandQueueManagerSingleton.GetInstance().UndoLastCommand();
					break;
				case "AddMetaDataFromDatabaseCmd":
					guiController.PerformAddMetaDataFromDatabaseAction();
					break;
				case "AddMetaDataStorageForDatabaseCmd":
					guiController.PerformAddMetaAndMappingDataStorageForDatabaseAction();
					break;
				case "AutoMapUnmappedEntitiesCmd":
					// The first argument is null and the flag is false here. The second auto-map
					// command passes true instead, which is the only difference between the two
					// commands.
					guiController.PerformAutoMapAction(null, false);
					break;
                case "AutoMapUnmappedEntityFieldsCmd":
                    guiController.PerformAutoMapAction(null, true);
                    break;
                case "ElementSearchCmd":
                    guiController.OpenElementSearcher();
                    break;
                case "ExportMetaDataAsCreateScriptCmd":
					// Both export commands read CurrentProject without a null check. They depend
					// on their menu being disabled while no project is open.
					guiController.PerformMetaDataExportToDDLSQLAction(GuiStateSingleton.GetInstance().CurrentProject.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList(), false, true);
					break;
				case "ExportMetaDataAsUpdateScriptCmd":
					guiController.PerformMetaDataExportToDDLSQLAction(GuiStateSingleton.GetInstance().CurrentProject.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList(), true, true);
					break;
				case "GenerateSourceCodeCmd":
					guiController.PerformGenerateSourceCodeAction();
					break;
				case "NewEntityCmd":
					guiController.PerformCreateNewEntityAction(String.Empty);
					break;
				case "NewManyToManyRelationshipCmd":
					guiController.PerformCreateNewManyToManyRelationshipAction(null);
					break;
				case "NewModelViewCmd":
					guiController.PerformCreateNewModelViewAction();
					break;
				case "NewNormalRelationshipCmd":
					guiController.PerformCreateNewNormalRelationshipAction(null);
					break;
				case "NewValueTypeCmd":
					guiController.PerformCreateNewValueTypeAction(String.Empty);
					break;
                case "OpenQuickModelCmd":
                    guiController.ShowQuickModelEditor();
                    break;
                case "OpenGeneralEntityEditorCmd":
                    guiController.ShowGeneralEntityEditor();
                    break;
                case "OpenGeneralValueTypeEditorCmd":
                    guiController.ShowGeneralValueTypeEditor();
                    break;
                case "OpenGeneralTypedViewEditorCmd":
                    guiController.ShowGeneralTypedViewEditor();
                    break;
                case "OpenGeneralTypedListEditorCmd":
                    guiController.ShowGeneralTypedListEditor();
                    break;
                case "OpenGeneralSPCallEditorCmd":
                    guiController.ShowGeneralSPCallEditor();
                    break;
                case "OpenGeneralTvfCallEditorCmd":
                    guiController.ShowGeneralTvfCallEditor();
                    break;
				case "ProjectSettingsCmd":
					guiController.OpenProjectSettingsInEditor();
					break;
				case "SwitchTargetFrameworkCmd":
					guiController.PerformTargetFrameworkSwitchAction();
					break;
				case "ValidateCmd":
					// Both validate commands call the same action. Passing false as the first
					// argument selects the metadata-adjusting variant.
					guiController.PerformProjectValidationAndOptionallyMetaDataAdjustmentAction(true, true);
					break;
				case "ValidateAndAdjustMetaDataCmd":
					guiController.PerformProjectValidationAndOptionallyMetaDataAdjustmentAction(false, true);
					break;
				case "ViewAvailableExternalTypesCmd":
					guiController.OpenLoadedTypesViewer();
					break;
				case "BindDesignerEventsCmd":
					guiController.OpenBoundDesignerEventsInEditor();
					break;
                case "OpenTestRunnerPluginCmd":
                    HandleOpenTestRunnerPlugin();
                    break;
                case "RefreshCodeGenerationMetaDataCmd":
                    guiController.PerformRefreshCodeGenerationMetaData();
                    break;

				case "CloseActiveTabCmd":
					guiController.CloseActiveTab();
					break;
				case "CloseAllButActiveTabCmd":
					// With no active MDI child there is nothing to keep, so the command does
					// nothing.
					if(this.ActiveMdiChild != null)
					{
						guiController.CloseAllTabsExceptTabsSpecified(new List<Form>(new[] { this.ActiveMdiChild }));
					}
					break;
				case "CloseAllTabsCmd":
					guiController.CloseAllTabs(false);
					break;
                
                    // Tools manager
				case "OpenBulkElementSettingManipulatorCmd":
					guiController.OpenBulkElementSettingsManipulator();
					break;
				
                // Window manager
				case "SetFocusApplicationOutputCmd":
					// The dock panels are not used when started from VS.NET, so the focus commands
					// return before touching them.
					if(CoreStateSingleton.GetInstance().StartedFromVSNet)
					{
						return;
					}
					this._applicationOutputPanel.Activate();
					this._applicationOutputControl.Focus();
					break;
				case "SetFocusProjectExplorerCmd":
					if(CoreStateSingleton.GetInstance().StartedFromVSNet)
					{
						return;
					}
					// The panel is activated before its control gets focus, and a first node is
					// selected if needed so that keyboard input has a target.
					this._projectExplorerPanel.Activate();
					this._projectExplorerControl.SetFocus();
					this._projectExplorerControl.SelectFirstNodeIfRequired();
					break;
				case "SetFocusCatalogExplorerCmd":
					if(CoreStateSingleton.GetInstance().StartedFromVSNet)
					{
						return;
					}
					this._catalogExplorerPanel.Activate();
					this._catalogExplorerControl.SetFocus();
					this._catalogExplorerControl.SelectFirstNodeIfRequired();
					break;
				case "SetFocusErrorListCmd":
					if(CoreStateSingleton.GetInstance().StartedFromVSNet)
					{
						return;
					}
					this._errorsWarningsPanel.Activate();
					this._errorListerControl.Focus();
					break;
                case "SetFocusActionSuggestionsCmd":
                    if (CoreStateSingleton.GetInstance().StartedFromVSNet)
                    {
                        return;
                    }
                    this._availableActionsViewerPanel.Activate();
                    this._availableActionsViewerControl.Focus();
                    break;
				case "ShowHomeTabCmd":
					guiController.OpenHomeTab();
					break;
				case "ShowTemplateBindingsViewerCmd":
					guiController.ShowTemplateBindingsViewer();
					break;
                
                    // Help manager
				case "AboutCmd":
					guiController.OpenAboutDialog();
					break;
				case "HelpVisitEldeRiaComCmd":
					guiController.PerformVisitEldeRiaCom();
					break;
				case "HelpVisitSupportForumsCmd":
					guiController.PerformVisitSupportForums();
					break;
				case "OpenHelpInBrowserCmd":
					guiController.PerformOpenHelpInBrowser();
					break;
				case "BuyLicenseCmd":
					guiController.PerformBuyLicense();
					break;
                case "HelpVisitOnlineHelpCmd":
                    guiController.PerformVisitOnlineHelp();
                    break;

				// Tab context menu.
				case "TabContextCloseCmd":
					// Only the active child is closed. Its tab is then removed through
					// OnMdiChildClosed.
					if(this.ActiveMdiChild != null)
					{
						this.ActiveMdiChild.Close();
					}
					break;
				case "TabContextCloseAllCmd":
					guiController.CloseAllTabs(false);
					break;
				case "TabContextCloseAllButThisCmd":
					guiController.CloseAllTabsExceptTabsSpecified(new List<Form>(new[] { this.ActiveMdiChild }));
					break;
				case "TabContextNewHorizontalTabGroupCmd":
					HandleNewHorizontalTabGroup();
					break;
				case "TabContextNewVerticalTabGroupCmd":
					HandleNewVerticalTabGroup();
					break;
				case "TabContextMoveToPreviousTabGroupCmd":
					HandleMoveToPreviousTabGroup();
					break;
				case "TabContextMoveToNextTabGroupCmd":
					HandleMoveToNextTabGroup();
					break;
			}
		}


        /// <summary>
        /// Called when a user wants to open the test runner plugin.
        /// </summary>
        private void HandleOpenTestRunnerPlugin()
        {
            // The plugin is looked up again at run time. The command may be visible while the
            // plugin store no longer yields it, and then nothing happens.
            PluginBase plugin=CoreStateSingleton.GetInstance().LoadedPluginStore.GetPluginByPluginID(new Guid("{3A1E4186-E713-4826-AA31-3A6F27595FC9}"));
            if(plugin == null)
            {
                return;
            }
            // ResetBeforeRun is false, so whatever state the plugin runs on is not reset before
            // this run.
            GuiStateSingleton.GetInstance().GuiController.PerformRunPluginAction(plugin, new RunPluginEventArgs(null, RunPluginEventArgumentType.None, plugin.Describe()) { ResetBeforeRun=false });
        }


		/// <summary>
		/// Handles a request to move the current tab to the next tab group.
		/// </summary>
		private void HandleMoveToNextTabGroup()
		{
			var activeTab = this._dockingManager.FindMdiTab(this.ActiveMdiChild);
			if(activeTab == null)
			{
				return;
			}
		
			// The target is the group at the next index. Users reach this through the tab context
			// menu, which enables the command only when such a group exists.
			activeTab.MoveTo(this._dockingManager.MdiTabGroups[activeTab.Group.GroupIndex + 1]);
		}


		/// <summary>
		/// Handles a request to move the current tab to the previous tab group.
		/// </summary>
		private void HandleMoveToPreviousTabGroup()
		{
			var activeTab = this._dockingManager.FindMdiTab(this.ActiveMdiChild);
			if(activeTab == null)
			{
				return;
			}

			// The target is the group at the previous index. Users reach this through the tab
			// context menu, which enables the command only when the index is above 0.
			activeTab.MoveTo(this._dockingManager.MdiTabGroups[activeTab.Group.GroupIndex - 1]);
		}


		/// <summary>
		/// Handles a request to add a vertical tab group .
		/// </summary>
		private void HandleNewVerticalTabGroup()
		{
			CreateTabGroup(MdiGroupOrientation.Vertical);
		}


		/// <summary>
		/// Handles a request to add a horizontal tab group.
		/// </summary>
		private void HandleNewHorizontalTabGroup()
		{
			CreateTabGroup(MdiGroupOrientation.Horizontal);
		}


		/// <summary>
		/// Creates the tab group.
		/// </summary>
		/// <param name="orientation">The orientation.</param>
		private void CreateTabGroup(MdiGroupOrientation orientation)
		{
			var activeTab = this._dockingManager.FindMdiTab(this.ActiveMdiChild);
			if(activeTab == null)
			{
				return;
			}

			// The active tab was found before the group is created. When there is no active MDI
			// tab, no group is created.
			this._dockingManager.NewMdiTabGroup(orientation);
			// we can create a new empty group, so we have to move the current tab away from the current
			// group to this new group. 
			activeTab.MoveTo(this._dockingManager.MdiTabGroups[this._dockingManager.MdiTabGroups.Length - 1]);
		}


		/// <summary>
		/// Enables or disables the SaveAllEditedFilesCmd menu item, depending if there are edited text files.
		/// </summary>
		internal void EnableDisableSaveAllEditedFilesCmd()
		{
			var textEditors = GuiStateSingleton.GetInstance().GetAllOpenTextEditors();
			// Save All is enabled when at least one open text editor has unsaved changes. With no
			// editors open, Any returns false and the command is disabled.
			bool result = textEditors.Any(t => t.IsChanged);
			this._commandManager.Commands["SaveAllEditedFilesCmd"].Enabled = result.ToInheritable();
		}


		/// <summary>
		/// Called when the passed in MDI child form has been closed. Removes the form's tab from the GUI state.
		/// </summary>
		/// <param name="form">The form.</param>
		internal void OnMdiChildClosed(Form form)
		{
			GuiStateSingleton.GetInstance().RemoveTab(form);
		}


		/// <summary>
		/// Called when an MDI child is activated. Sets the visibility of the textposition statusbar panel
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnMdiChildActivate(EventArgs e)
		{
			base.OnMdiChildActivate(e);
			// The caret position panel is visible only while the active child is a TextEditor.
			this._textEditorCaretPositionSBPanel.Visible = this.ActiveMdiChild is TextEditor;
		}
		#endregion

        
		#region Class Member Methods
		/// <summary>
		/// Sets the text editor caret pos SB panel text.
		/// </summary>
		/// <param name="toSet">To set.</param>
		internal void SetTextEditorCaretPosSBPanelText(string toSet)
		{
			this._textEditorCaretPositionSBPanel.Text = toSet;
		}


        #region TabGUI and related code
        /// <summary>
        /// Handles the tab context menu.
        /// </summary>
        /// <param name="clickedTab">The clicked tab.</param>
        private void HandleTabContextMenu(UIMdiChildTab clickedTab)
        {
            // Previous is enabled only when more than one group exists and the clicked tab is not
            // in the first group, index 0.
            this._tabContextMoveToPreviousTabGroupCmd.IsEnabled = (this._dockingManager.MdiTabGroups.Length > 1 && (clickedTab.Group.GroupIndex > 0));
            // Next is enabled only when the clicked tab's group has a group after it. For example,
            // with 3 groups, indexes 0 and 1 allow the move and index 2 does not.
            this._tabContextMoveToNextTabGroupCmd.IsEnabled = (this._dockingManager.MdiTabGroups.Length > 1 && (clickedTab.Group.GroupIndex < (this._dockingManager.MdiTabGroups.Length - 1)));
            // Splitting off a new group needs at least two tabs in the clicked group, because the
            // moved tab takes one tab out of it.
            this._tabContextNewHorizontalTabGroupCmd.IsEnabled = (clickedTab.Group.TabCount > 1);
            this._tabContextNewVerticalTabGroupCmd.IsEnabled = (clickedTab.Group.TabCount > 1);
            this._tabContextMenu.Show(clickedTab.Form);
        }
        #endregion


		/// <summary>
		/// Resets the project explorer.
		/// </summary>
		internal void ResetProjectExplorer()
		{
			ResetProjectExplorer(false);
		}


        /// <summary>
        /// Resets the project explorer.
        /// </summary>
        /// <param name="cacheGroupNodeStates">if set to <c>true</c> [cache group node states].</param>
        internal void ResetProjectExplorer(bool cacheGroupNodeStates)
        {
            this._projectExplorerControl.Reset(cacheGroupNodeStates);
        }

        
        /// <summary>
        /// Resets the catalog explorer.
        /// </summary>
        internal void ResetCatalogExplorer()
		{
			this._catalogExplorerControl.Reset();
		}


		/// <summary>
		/// Starts an intensive batch update of the UI. During intensive batch update, the entire UI is handled
		/// as usual, but the cost expensive updates of for example the catalog explorer are performed in batch as well, on an
		/// item-per-item basis using the notification system for each updated item, also during the batch update. At the end
		/// of the batch update, the (most) visible element is updated instead of all the elements. This leads to significant speed gains for
		/// updates using the Undo/Redo system.
		/// </summary>
		internal void BeginIntensiveBatchUIUpdate()
		{
			// Every call must be paired with EndIntensiveBatchUIUpdate. Otherwise the wait cursor
			// stays and the explorer is never redrawn.
			this.Cursor = Cursors.WaitCursor;
			// Passing true keeps the group node states, so the explorer can be rebuilt afterwards
			// with its groups in the same state.
			this._projectExplorerControl.Reset(true);
		}


		/// <summary>
		/// Ends the intensive batch UI update.
		/// </summary>
		internal void EndIntensiveBatchUIUpdate()
		{
			// The tree is visualized once at the end instead of being updated per item.
			this._projectExplorerControl.VisualizeProject(false);
			this.Cursor = Cursors.Default;
		}


		/// <summary>
		/// Starts a batch update of the UI. During a batch update, the UI is set in a 'batch update mode' which means certain updates
		/// on UI elements are delayed until the end of the batch update. This is used to avoid updating the UI too often. Every
		/// call to BeginUIBatchUpdate has to be followed by a call to EndUIBatchUpdate otherwise  the UI can be in an unusable state.
		/// </summary>
		/// <param name="elementsToNotify">The elements to notify about this batch update. This parameter controls what element(s) of the UI are notified about
		/// this batch update.</param>
		internal void BeginUIBatchUpdate(BatchUIUpdateNotificationElementType elementsToNotify)
		{
			// Each flag is tested on its own, so a combined value notifies both explorers. A
			// control that is null is skipped.
			if((elementsToNotify & BatchUIUpdateNotificationElementType.ProjectExplorer) == BatchUIUpdateNotificationElementType.ProjectExplorer)
			{
				if(this._projectExplorerControl != null)
				{
					this._projectExplorerControl.BeginBatchUpdate();
				}
			}

			if((elementsToNotify & BatchUIUpdateNotificationElementType.CatalogExplorer) == BatchUIUpdateNotificationElementType.CatalogExplorer)
			{
				if(this._catalogExplorerControl != null)
				{
					this._catalogExplorerControl.BeginBatchUpdate();
				}
			}

			this.Cursor = Cursors.WaitCursor;
			// Undo/redo button updates are suppressed until EndUIBatchUpdate turns them back on
			// and refreshes the buttons once.
			this._enableUndoRedoButtonSetStateAction = false;
		}


		/// <summary>
		/// Ends a batch update of the UI. During the end of batch update, the UI updates are removed from the batch update list
		/// and the updated are applied to the invoked UI elements. See BeginUIBatchUpdate for more information.
		/// </summary>
		/// <param name="elementsToNotify">The elements to notify about the end of this batch update.</param>
		/// <seealso cref="BeginUIBatchUpdate">the remarks on BeginUIBatchUpdate</seealso>
		internal void EndUIBatchUpdate(BatchUIUpdateNotificationElementType elementsToNotify)
		{
			if((elementsToNotify & BatchUIUpdateNotificationElementType.ProjectExplorer) == BatchUIUpdateNotificationElementType.ProjectExplorer)
			{
				if(this._projectExplorerControl != null)
				{
					this._projectExplorerControl.EndBatchUpdate();
				}
			}

			if((elementsToNotify & BatchUIUpdateNotificationElementType.CatalogExplorer) == BatchUIUpdateNotificationElementType.CatalogExplorer)
			{
				if(this._catalogExplorerControl != null)
				{
					this._catalogExplorerControl.EndBatchUpdate();
				}
			}

			// The flag must be true before SetStateOfUndoRedoButtons runs, because that method
			// does nothing while the flag is false.
			this._enableUndoRedoButtonSetStateAction = true;
			SetStateOfUndoRedoButtons();
			this.Cursor = Cursors.Default;
		}


		/// <summary>
		/// Performs preconditional actions required before a project's metadata is going to be adjusted because of a migration.
		/// </summary>
		internal void PerformPreMetaDataRefreshProjectMigrationActions()
		{
			// Group node states are kept here, unlike in ResetGui, which passes false.
			this._projectExplorerControl.Reset(true);
			this._catalogExplorerControl.Reset();
		}


		/// <summary>
		/// Performs the post meta data (pseudo)refresh actions. Meta data refresh is needed when project is migrated
		/// to an other version. It should also be performed after a reverse engineering step, meta data adjustment after
		/// validation or after user has changed model selector or user has made a new catalog and mapped it to existing entities.
		/// </summary>
		internal void PerformPostMetaDataRefreshActions()
		{
			VisualizeProject(false);
		}
		#endregion


		#region Eventhandlers
		private void BindProjectControllerEvents()
		{
			var projectController = GuiStateSingleton.GetInstance().ProjectController;
			if(projectController == null)
			{
				return;
			}
			// The flag guards against subscribing twice. A second subscription would run every
			// handler twice per event.
			if(!_controllerEventsBound)
			{
				projectController.ProjectChanged += new EventHandler(OnProjectChanged);
				projectController.EntityDefinitionRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(OnEntityDefinitionAddedRemoved);
				projectController.EntityDefinitionAdded += new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(OnEntityDefinitionAddedRemoved);
				projectController.MappingDataChanged += new EventHandler<ElementChangedEventArgs<MappingDataChangeType, DatabaseMappingData>>(controller_MappingDataChanged);
				_controllerEventsBound = true;
			}
		}


		internal void UnbindProjectControllerEvents()
		{
			var projectController = GuiStateSingleton.GetInstance().ProjectController;
			if(projectController == null)
			{
				return;
			}
			// Handlers are removed only if they were added. The flag is cleared so that the next
			// bind subscribes again.
			if(_controllerEventsBound)
			{
				projectController.ProjectChanged -= new EventHandler(OnProjectChanged);
				projectController.EntityDefinitionRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(OnEntityDefinitionAddedRemoved);
				projectController.EntityDefinitionAdded -= new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(OnEntityDefinitionAddedRemoved);
				projectController.MappingDataChanged -= new EventHandler<ElementChangedEventArgs<MappingDataChangeType, DatabaseMappingData>>(controller_MappingDataChanged);
				_controllerEventsBound = false;
			}
		}


		/// <summary>
		/// Performs post-load-project actions. Will manage the gui.
		/// </summary>
		internal void PerformPostProjectOpenActions()
		{
			// Events are bound before the menu and views refresh, so later project changes also
			// reach this window.
			BindProjectControllerEvents();
			ManageMainMenu();
			VisualizeProjectInfoInMainForm();
			// True marks this as a visualization after load. A new project passes false.
			VisualizeProject(true);
		}
		#endregion


        #region New methods added for dockable windows
		/// <summary>
		/// Performs post-new-project actions. Will manage the gui.
		/// </summary>
		internal void PerformPostNewProjectActions()
		{
			BindProjectControllerEvents();
			VisualizeProjectInfoInMainForm();
			VisualizeProject(false);
			ManageMainMenu();
		}
		#endregion 
        

		#region Other
		/// <summary>
		/// Performs post-close-project actions. Will manage the gui.
		/// </summary>
		internal void PerformPostProjectCloseActions()
		{
			// ResetGui runs first, so the explorers, the throttler and correctable messages are
			// cleared before the title and menu show that no project is open.
			ResetGui();
			VisualizeProjectInfoInMainForm();
			ManageMainMenu();
		}


		/// <summary>
		/// Performs post-save-project actions. Will manage the gui.
		/// </summary>
		internal void PerformPostProjectSaveActions()
		{
            this._projectExplorerControl.ResetForeBackColorOnChangedNodes();
			// The saved file path is added to the recent-files list. This needs a current project
			// to exist.
			this._recentProjectsManager.AddFileToMRU(GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectLocationPathFilename, true);
			ManageMainMenu();
			VisualizeProjectInfoInMainForm();
		}


		/// <summary>
		/// Performs post-reverse-engineering. Will manage the gui.
		/// </summary>
		internal void PerformPostReverseEngineerActions()
		{
			SetStateOfUndoRedoButtons();
		}


		/// <summary>
		/// Enables the disable undo redo button state set action.
		/// </summary>
		/// <param name="enable"><c>true</c>, if enable.</param>
		internal void EnableDisableUndoRedoButtonStateSetAction(bool enable)
		{
			this._enableUndoRedoButtonSetStateAction = enable;
			// Disabling only sets the flag. Enabling also refreshes the buttons at once, so they
			// catch up on changes made while the flag was off.
			if(enable)
			{
				SetStateOfUndoRedoButtons();
			}
		}


		/// <summary>
		/// Resets the GUI to a default state, where no tabs are opened anymore and a fresh Undo/Redo is started.
		/// </summary>
		/// <remarks>New Gui related methods have to be added to this method to reset the gui to a default state.</remarks>
		private void ResetGui()
		{
			this._projectExplorerControl.Reset(false);
			this._catalogExplorerControl.Reset();
			// Queued command-performed notifications of the closed project are dropped, so they
			// cannot act after the reset.
			this._commandQueueActionPerformedThrottler.Clear();
			MessageManagerSingleton.GetInstance().ClearCorrectableMessages();
			SetStateOfUndoRedoButtons();
		}


		/// <summary>
		/// Visualizes the project info in the main form, the titlebar and several other items in the statusbar.
		/// </summary>
		private void VisualizeProjectInfoInMainForm()
		{
            SetupWindowTitle();
            string projectName = String.Empty;
            string projectFileName = string.Empty;
            // With no project, the name panel shows just a space and the changed panel shows "No
            // project loaded".
            string projectIsChanged = "No project loaded";
            
            if(GuiStateSingleton.GetInstance().CurrentProject != null)
            {
                projectName = GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectName;
                projectFileName = "(" + GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectLocationPathFilename + ")";
                projectIsChanged =GuiStateSingleton.GetInstance().CurrentProject.IsChanged?"Has unsaved changes":"No changes";
            }
            this._projectNameSBPanel.Text = projectName + " " + projectFileName;
            this._projectChangedSBPanel.Text = projectIsChanged;
		}


        /// <summary>
        /// Visualizes the project.
        /// </summary>
        /// <param name="afterLoad">if set to <c>true</c> [after load].</param>
		private void VisualizeProject(bool afterLoad)
		{
			this._projectExplorerControl.VisualizeProject(afterLoad);
			this._catalogExplorerControl.VisualizeMetaData();
		}
        #endregion


		#region Eventhandlers
		private void OnProjectChanged(object sender, EventArgs e)
		{
			ReflectChangedProjectInGui();
		}


		/// <summary>
        /// Invoked on the UI thread to reflect a changed project in the GUI.
        /// </summary>
        private void ReflectChangedProjectInGui()
        {
            // Change events that arrive after the project was closed leave the GUI as it is.
            if(GuiStateSingleton.GetInstance().CurrentProject != null)
            {
                ManageMainMenu();
                VisualizeProjectInfoInMainForm();
                this.SetStateOfUndoRedoButtons();
            }
        }


		/// <summary>
		/// Sets UI button states related to Undo and Redo.
		/// </summary>
		private void SetStateOfUndoRedoButtons()
		{
			// While a batch update is running, this method returns without changing the buttons.
			if(this._enableUndoRedoButtonSetStateAction)
			{
				if(CoreStateSingleton.GetInstance().StartedFromVSNet)
				{
					// When started from VS.NET, the host is told through this event, and the
					// command bar buttons are not touched.
					this.OnGalbeRaRedoUndoStateChanged.RaiseEvent(this);
					return;
				}
				this._commandManager.Commands["UndoCmd"].Enabled = CommandQueueManagerSingleton.GetInstance().CanUndo(CoreStateSingleton.GetInstance().CommandQueueStackId).ToInheritable();
				// Redo is enabled from CanDo on the same queue stack ID as undo.
				this._commandManager.Commands["RedoCmd"].Enabled = CommandQueueManagerSingleton.GetInstance().CanDo(CoreStateSingleton.GetInstance().CommandQueueStackId).ToInheritable();
			}
		}
		#endregion
	}
}
