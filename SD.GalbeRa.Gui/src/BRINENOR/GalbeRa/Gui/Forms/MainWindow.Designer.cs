namespace BRINENOR.GalbeRa.Gui.Forms
{
	public sealed partial class MainWindow : global::System.Windows.Forms.Form
	{
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory2 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory3 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory4 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory5 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory6 = new Janus.Windows.UI.CommandBars.UICommandCategory();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
			this._dockingManager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
			this._panelIcons = new global::System.Windows.Forms.ImageList(this.components);
			this._errorsWarningsPanel = new Janus.Windows.UI.Dock.UIPanel();
			this._errorWarningsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this._applicationOutputPanel = new Janus.Windows.UI.Dock.UIPanel();
			this._applicationOutputPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this._commandQueueContentsPanel = new Janus.Windows.UI.Dock.UIPanel();
			this._commandQueueContentsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this._catalogExplorerPanel = new Janus.Windows.UI.Dock.UIPanel();
			this._catalogExplorerPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this._projectExplorerPanel = new Janus.Windows.UI.Dock.UIPanel();
			this._projectExplorerPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this._availableActionsViewerPanel = new Janus.Windows.UI.Dock.UIPanel();
			this.AvailableActionsViewerPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this._commandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
			this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this._mainMenu = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.FileMenu1 = new Janus.Windows.UI.CommandBars.UICommand("FileMenu");
			this.EditMenu1 = new Janus.Windows.UI.CommandBars.UICommand("EditMenu");
			this.ProjectMenu1 = new Janus.Windows.UI.CommandBars.UICommand("ProjectMenu");
			this.ToolsMenu1 = new Janus.Windows.UI.CommandBars.UICommand("ToolsMenu");
			this.WindowMenu1 = new Janus.Windows.UI.CommandBars.UICommand("WindowMenu");
			this.HelpMenu1 = new Janus.Windows.UI.CommandBars.UICommand("HelpMenu");
			this._editButtonBar = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.UndoCmd2 = new Janus.Windows.UI.CommandBars.UICommand("UndoCmd");
			this.RedoCmd2 = new Janus.Windows.UI.CommandBars.UICommand("RedoCmd");
			this.Separator7 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.ElementSearchCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ElementSearchCmd");
			this.ShowTemplateBindingsViewer2 = new Janus.Windows.UI.CommandBars.UICommand("ShowTemplateBindingsViewerCmd");
			this.RefreshCodeGenerationMetaDataCmd1 = new Janus.Windows.UI.CommandBars.UICommand("RefreshCodeGenerationMetaDataCmd");
			this.OpenQuickModelCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenQuickModelCmd");
			this.OpenBulkElementSettingManipulatorCmd2 = new Janus.Windows.UI.CommandBars.UICommand("OpenBulkElementSettingManipulatorCmd");
			this.OpenGeneralEntityEditorCmd2 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralEntityEditorCmd");
			this.Separator8 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.NewEntityCmd2 = new Janus.Windows.UI.CommandBars.UICommand("NewEntityCmd");
			this.NewValueTypeCmd2 = new Janus.Windows.UI.CommandBars.UICommand("NewValueTypeCmd");
			this.NewNormalRelationshipCmd2 = new Janus.Windows.UI.CommandBars.UICommand("NewNormalRelationshipCmd");
			this.NewManyToManyRelationshipCmd2 = new Janus.Windows.UI.CommandBars.UICommand("NewManyToManyRelationshipCmd");
			this.NewModelViewCmd2 = new Janus.Windows.UI.CommandBars.UICommand("NewModelViewCmd");
			this.Separator14 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.ValidateCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ValidateCmd");
			this.ValidateAndAdjustMetaDataCmd2 = new Janus.Windows.UI.CommandBars.UICommand("ValidateAndAdjustMetaDataCmd");
			this.Separator15 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.GenerateSourceCodeCmd2 = new Janus.Windows.UI.CommandBars.UICommand("GenerateSourceCodeCmd");
			this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.NewProjectCmd1 = new Janus.Windows.UI.CommandBars.UICommand("NewProjectCmd");
			this.ShowHomeTabCmd2 = new Janus.Windows.UI.CommandBars.UICommand("ShowHomeTabCmd");
			this.OpenProjectCmd2 = new Janus.Windows.UI.CommandBars.UICommand("OpenProjectCmd");
			this.SaveProjectCmd2 = new Janus.Windows.UI.CommandBars.UICommand("SaveProjectCmd");
			this.SaveAllEditedFilesCmd2 = new Janus.Windows.UI.CommandBars.UICommand("SaveAllEditedFilesCmd");
			this.AboutCmd = new Janus.Windows.UI.CommandBars.UICommand("AboutCmd");
			this.HelpMenu = new Janus.Windows.UI.CommandBars.UICommand("HelpMenu");
			this.BETA_OpenBetaDocumentationCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenHelpInBrowserCmd");
			this.HelpVisitOnlineHelpCmd1 = new Janus.Windows.UI.CommandBars.UICommand("HelpVisitOnlineHelpCmd");
			this.Separator23 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.HelpVisitEldeRiaComCmd1 = new Janus.Windows.UI.CommandBars.UICommand("HelpVisitEldeRiaComCmd");
			this.HelpVisitSupportForumsCmd1 = new Janus.Windows.UI.CommandBars.UICommand("HelpVisitSupportForumsCmd");
			this.BuyLicenseCmd1 = new Janus.Windows.UI.CommandBars.UICommand("BuyLicenseCmd");
			this.Separator22 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.AboutCmd1 = new Janus.Windows.UI.CommandBars.UICommand("AboutCmd");
			this.FileMenu = new Janus.Windows.UI.CommandBars.UICommand("FileMenu");
			this.NewProjectCmd2 = new Janus.Windows.UI.CommandBars.UICommand("NewProjectCmd");
			this.OpenProjectCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenProjectCmd");
			this.SaveProjectCmd1 = new Janus.Windows.UI.CommandBars.UICommand("SaveProjectCmd");
			this.SaveProjectAsCmd1 = new Janus.Windows.UI.CommandBars.UICommand("SaveProjectAsCmd");
			this.SaveAllEditedFilesCmd1 = new Janus.Windows.UI.CommandBars.UICommand("SaveAllEditedFilesCmd");
			this.CloseProjectCmd1 = new Janus.Windows.UI.CommandBars.UICommand("CloseProjectCmd");
			this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.ImportCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ImportCmd");
			this.Separator24 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.PreferencesCmd1 = new Janus.Windows.UI.CommandBars.UICommand("PreferencesCmd");
			this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.RecentProjectsMenu1 = new Janus.Windows.UI.CommandBars.UICommand("RecentProjectsMenu");
			this.Separator5 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.ExitCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ExitCmd");
			this.NewProjectCmd = new Janus.Windows.UI.CommandBars.UICommand("NewProjectCmd");
			this.WindowMenu = new Janus.Windows.UI.CommandBars.UICommand("WindowMenu");
			this.SetFocusProjectExplorerCmd1 = new Janus.Windows.UI.CommandBars.UICommand("SetFocusProjectExplorerCmd");
			this.SetFocusCatalogExplorerCmd1 = new Janus.Windows.UI.CommandBars.UICommand("SetFocusCatalogExplorerCmd");
			this.SetFocusErrorListCmd1 = new Janus.Windows.UI.CommandBars.UICommand("SetFocusErrorListCmd");
			this.SetFocusApplicationOutputCmd1 = new Janus.Windows.UI.CommandBars.UICommand("SetFocusApplicationOutputCmd");
			this.SetFocusActionSuggestionsCmd1 = new Janus.Windows.UI.CommandBars.UICommand("SetFocusActionSuggestionsCmd");
			this.ShowHomeTabCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ShowHomeTabCmd");
			this.ShowTemplateBindingsViewer1 = new Janus.Windows.UI.CommandBars.UICommand("ShowTemplateBindingsViewerCmd");
			this.OpenBulkElementSettingManipulatorCmd3 = new Janus.Windows.UI.CommandBars.UICommand("OpenBulkElementSettingManipulatorCmd");
			this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.CloseTabCmd1 = new Janus.Windows.UI.CommandBars.UICommand("CloseActiveTabCmd");
			this.CloseAllButActiveTabCmd1 = new Janus.Windows.UI.CommandBars.UICommand("CloseAllButActiveTabCmd");
			this.CloseAllTabsCmd1 = new Janus.Windows.UI.CommandBars.UICommand("CloseAllTabsCmd");
			this.Separator6 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.OpenTabsCommand1 = new Janus.Windows.UI.CommandBars.UICommand("OpenTabsCommand");
			this.OpenTabsCommand = new Janus.Windows.UI.CommandBars.UICommand("OpenTabsCommand");
			this.EditMenu = new Janus.Windows.UI.CommandBars.UICommand("EditMenu");
			this.UndoCmd1 = new Janus.Windows.UI.CommandBars.UICommand("UndoCmd");
			this.RedoCmd1 = new Janus.Windows.UI.CommandBars.UICommand("RedoCmd");
			this.NewEntityCmd = new Janus.Windows.UI.CommandBars.UICommand("NewEntityCmd");
			this.ProjectMenu = new Janus.Windows.UI.CommandBars.UICommand("ProjectMenu");
			this.ProjectNewMenu1 = new Janus.Windows.UI.CommandBars.UICommand("ProjectNewMenu");
			this.Separator13 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.SwitchTargetFrameworkCmd1 = new Janus.Windows.UI.CommandBars.UICommand("SwitchTargetFrameworkCmd");
			this.TEST_OpenQuickModel1 = new Janus.Windows.UI.CommandBars.UICommand("OpenQuickModelCmd");
			this.ElementSearchCmd2 = new Janus.Windows.UI.CommandBars.UICommand("ElementSearchCmd");
			this.OpenBulkElementSettingManipulatorCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenBulkElementSettingManipulatorCmd");
			this.Separator9 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.OpenGeneralEntityEditorCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralEntityEditorCmd");
			this.OpenGeneralTypedViewEditorCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralTypedViewEditorCmd");
			this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.AddMetaDataFromDatabaseCmd1 = new Janus.Windows.UI.CommandBars.UICommand("AddMetaDataFromDatabaseCmd");
			this.AddMetaDataStorageForDatabaseCmd1 = new Janus.Windows.UI.CommandBars.UICommand("AddMetaDataStorageForDatabaseCmd");
			this.Separator20 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.ExportMetaDataAsCreateScriptCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ExportMetaDataAsCreateScriptCmd");
			this.ExportMetaDataAsUpdateScriptCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ExportMetaDataAsUpdateScriptCmd");
			this.Separator21 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.AutoMapUnmappedEntitiesCmd1 = new Janus.Windows.UI.CommandBars.UICommand("AutoMapUnmappedEntitiesCmd");
			this.AutoMapUnmappedEntityFieldsCmd1 = new Janus.Windows.UI.CommandBars.UICommand("AutoMapUnmappedEntityFieldsCmd");
			this.Separator11 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.VerifyCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ValidateCmd");
			this.ValidateAndAdjustMetaDataCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ValidateAndAdjustMetaDataCmd");
			this.Separator12 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.GenerateSourceCodeCmd1 = new Janus.Windows.UI.CommandBars.UICommand("GenerateSourceCodeCmd");
			this.Separator10 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.ProjectPropertiesCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ProjectSettingsCmd");
			this.NewValueTypeCmd = new Janus.Windows.UI.CommandBars.UICommand("NewValueTypeCmd");
			this.ProjectNewMenu = new Janus.Windows.UI.CommandBars.UICommand("ProjectNewMenu");
			this.NewEntityCmd1 = new Janus.Windows.UI.CommandBars.UICommand("NewEntityCmd");
			this.NewValueTypeCmd1 = new Janus.Windows.UI.CommandBars.UICommand("NewValueTypeCmd");
			this.NewNormalRelationshipCmd1 = new Janus.Windows.UI.CommandBars.UICommand("NewNormalRelationshipCmd");
			this.NewManyToManyRelationshipCmd1 = new Janus.Windows.UI.CommandBars.UICommand("NewManyToManyRelationshipCmd");
			this.NewModelViewCmd1 = new Janus.Windows.UI.CommandBars.UICommand("NewModelViewCmd");
			this.SetFocusProjectExplorerCmd = new Janus.Windows.UI.CommandBars.UICommand("SetFocusProjectExplorerCmd");
			this.SetFocusApplicationOutputCmd = new Janus.Windows.UI.CommandBars.UICommand("SetFocusApplicationOutputCmd");
			this.UndoCmd = new Janus.Windows.UI.CommandBars.UICommand("UndoCmd");
			this.RedoCmd = new Janus.Windows.UI.CommandBars.UICommand("RedoCmd");
			this.NewNormalRelationshipCmd = new Janus.Windows.UI.CommandBars.UICommand("NewNormalRelationshipCmd");
			this.NewManyToManyRelationshipCmd = new Janus.Windows.UI.CommandBars.UICommand("NewManyToManyRelationshipCmd");
			this.PreferencesCmd = new Janus.Windows.UI.CommandBars.UICommand("PreferencesCmd");
			this.ProjectSettingsCmd = new Janus.Windows.UI.CommandBars.UICommand("ProjectSettingsCmd");
			this.OpenProjectCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenProjectCmd");
			this.SaveProjectCmd = new Janus.Windows.UI.CommandBars.UICommand("SaveProjectCmd");
			this.SaveProjectAsCmd = new Janus.Windows.UI.CommandBars.UICommand("SaveProjectAsCmd");
			this.CloseProjectCmd = new Janus.Windows.UI.CommandBars.UICommand("CloseProjectCmd");
			this.RecentProjectsMenu = new Janus.Windows.UI.CommandBars.UICommand("RecentProjectsMenu");
			this.ExitCmd = new Janus.Windows.UI.CommandBars.UICommand("ExitCmd");
			this.CloseActiveTabCmd = new Janus.Windows.UI.CommandBars.UICommand("CloseActiveTabCmd");
			this.CloseAllTabsCmd = new Janus.Windows.UI.CommandBars.UICommand("CloseAllTabsCmd");
			this.BindDesignerEventsCmd = new Janus.Windows.UI.CommandBars.UICommand("BindDesignerEventsCmd");
			this.ToolsMenu = new Janus.Windows.UI.CommandBars.UICommand("ToolsMenu");
			this.ViewAvailableExternalTypesCmd1 = new Janus.Windows.UI.CommandBars.UICommand("ViewAvailableExternalTypesCmd");
			this.BindDesignerEventsCmd1 = new Janus.Windows.UI.CommandBars.UICommand("BindDesignerEventsCmd");
			this.OpenTestRunnerPluginCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenTestRunnerPluginCmd");
			this.Separator17 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.RefreshCodeGenerationMetaDataCmd2 = new Janus.Windows.UI.CommandBars.UICommand("RefreshCodeGenerationMetaDataCmd");
			this.AddMetaDataFromDatabaseCmd = new Janus.Windows.UI.CommandBars.UICommand("AddMetaDataFromDatabaseCmd");
			this.ValidateCmd = new Janus.Windows.UI.CommandBars.UICommand("ValidateCmd");
			this.ValidateAndAdjustMetaDataCmd = new Janus.Windows.UI.CommandBars.UICommand("ValidateAndAdjustMetaDataCmd");
			this.ShowTemplateBindingsViewerCmd = new Janus.Windows.UI.CommandBars.UICommand("ShowTemplateBindingsViewerCmd");
			this.SwitchTargetFrameworkCmd = new Janus.Windows.UI.CommandBars.UICommand("SwitchTargetFrameworkCmd");
			this.GenerateSourceCodeCmd = new Janus.Windows.UI.CommandBars.UICommand("GenerateSourceCodeCmd");
			this.SaveAllEditedFilesCmd = new Janus.Windows.UI.CommandBars.UICommand("SaveAllEditedFilesCmd");
			this.ViewAvailableExternalTypesCmd = new Janus.Windows.UI.CommandBars.UICommand("ViewAvailableExternalTypesCmd");
			this.ElementSearchCmd = new Janus.Windows.UI.CommandBars.UICommand("ElementSearchCmd");
			this.AutoMapUnmappedEntitiesCmd = new Janus.Windows.UI.CommandBars.UICommand("AutoMapUnmappedEntitiesCmd");
			this.AutoMapUnmappedEntityFieldsCmd = new Janus.Windows.UI.CommandBars.UICommand("AutoMapUnmappedEntityFieldsCmd");
			this.NewModelViewCmd = new Janus.Windows.UI.CommandBars.UICommand("NewModelViewCmd");
			this.OpenQuickModelCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenQuickModelCmd");
			this.RefreshCodeGenerationMetaDataCmd = new Janus.Windows.UI.CommandBars.UICommand("RefreshCodeGenerationMetaDataCmd");
			this._tabContextMoveToPreviousTabGroupCmd = new Janus.Windows.UI.CommandBars.UICommand("TabContextMoveToPreviousTabGroupCmd");
			this._tabContextMoveToNextTabGroupCmd = new Janus.Windows.UI.CommandBars.UICommand("TabContextMoveToNextTabGroupCmd");
			this._tabContextNewHorizontalTabGroupCmd = new Janus.Windows.UI.CommandBars.UICommand("TabContextNewHorizontalTabGroupCmd");
			this._tabContextNewVerticalTabGroupCmd = new Janus.Windows.UI.CommandBars.UICommand("TabContextNewVerticalTabGroupCmd");
			this._tabContextCloseCmd = new Janus.Windows.UI.CommandBars.UICommand("TabContextCloseCmd");
			this._tabContextCloseAllButThisCmd = new Janus.Windows.UI.CommandBars.UICommand("TabContextCloseAllButThisCmd");
			this._tabContextCloseAllCmd = new Janus.Windows.UI.CommandBars.UICommand("TabContextCloseAllCmd");
			this.AddMetaDataStorageForDatabaseCmd = new Janus.Windows.UI.CommandBars.UICommand("AddMetaDataStorageForDatabaseCmd");
			this.ExportMetaDataAsCreateScriptCmd = new Janus.Windows.UI.CommandBars.UICommand("ExportMetaDataAsCreateScriptCmd");
			this.ExportMetaDataAsUpdateScriptCmd = new Janus.Windows.UI.CommandBars.UICommand("ExportMetaDataAsUpdateScriptCmd");
			this.SetFocusCatalogExplorerCmd = new Janus.Windows.UI.CommandBars.UICommand("SetFocusCatalogExplorerCmd");
			this.SetFocusErrorListCmd = new Janus.Windows.UI.CommandBars.UICommand("SetFocusErrorListCmd");
			this.HelpVisitEldeRiaComCmd = new Janus.Windows.UI.CommandBars.UICommand("HelpVisitEldeRiaComCmd");
			this.HelpVisitSupportForumsCmd = new Janus.Windows.UI.CommandBars.UICommand("HelpVisitSupportForumsCmd");
			this.OpenHelpInBrowserCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenHelpInBrowserCmd");
			this.CloseAllButActiveTabCmd = new Janus.Windows.UI.CommandBars.UICommand("CloseAllButActiveTabCmd");
			this.BuyLicenseCmd = new Janus.Windows.UI.CommandBars.UICommand("BuyLicenseCmd");
			this.HelpVisitOnlineHelpCmd = new Janus.Windows.UI.CommandBars.UICommand("HelpVisitOnlineHelpCmd");
			this.ImportCmd = new Janus.Windows.UI.CommandBars.UICommand("ImportCmd");
			this.ShowHomeTabCmd = new Janus.Windows.UI.CommandBars.UICommand("ShowHomeTabCmd");
			this.OpenBulkElementSettingManipulatorCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenBulkElementSettingManipulatorCmd");
			this.SetFocusActionSuggestionsCmd = new Janus.Windows.UI.CommandBars.UICommand("SetFocusActionSuggestionsCmd");
			this.OpenTestRunnerPluginCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenTestRunnerPluginCmd");
			this.OpenGeneralEntityEditorCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralEntityEditorCmd");
			this.OpenGeneralTypedViewEditorCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralTypedViewEditorCmd");
			this._tabContextMenu = new Janus.Windows.UI.CommandBars.UIContextMenu();
			this.TabContextCloseCmd1 = new Janus.Windows.UI.CommandBars.UICommand("TabContextCloseCmd");
			this.TabContextCloseAllButThisCmd1 = new Janus.Windows.UI.CommandBars.UICommand("TabContextCloseAllButThisCmd");
			this.TabContextCloseAllCmd1 = new Janus.Windows.UI.CommandBars.UICommand("TabContextCloseAllCmd");
			this.Separator18 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.TabContextNewHorizontalTabGroupCmd1 = new Janus.Windows.UI.CommandBars.UICommand("TabContextNewHorizontalTabGroupCmd");
			this.TabContextNewVerticalTabGroupCmd1 = new Janus.Windows.UI.CommandBars.UICommand("TabContextNewVerticalTabGroupCmd");
			this.Separator19 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.TabContextMoveToPreviousTabGroupCmd1 = new Janus.Windows.UI.CommandBars.UICommand("TabContextMoveToPreviousTabGroupCmd");
			this.TabContextMoveToNextTabGroupCmd1 = new Janus.Windows.UI.CommandBars.UICommand("TabContextMoveToNextTabGroupCmd");
			this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this._mainStatusBar = new global::System.Windows.Forms.StatusStrip();
			this._projectNameSBPanel = new global::System.Windows.Forms.ToolStripStatusLabel();
			this._textEditorCaretPositionSBPanel = new global::System.Windows.Forms.ToolStripStatusLabel();
			this._projectChangedSBPanel = new global::System.Windows.Forms.ToolStripStatusLabel();
			this._copyRightSBPanel = new global::System.Windows.Forms.ToolStripStatusLabel();
			this._resizeHolderSBPanel = new global::System.Windows.Forms.ToolStripStatusLabel();
			this._projectOpenDialog = new global::System.Windows.Forms.OpenFileDialog();
			this._projectSaveDialog = new global::System.Windows.Forms.SaveFileDialog();
			this.OpenGeneralValueTypeEditorCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralValueTypeEditorCmd");
			this.OpenGeneralTypedListEditorCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralTypedListEditorCmd");
			this.OpenGeneralSPCallEditorCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralSPCallEditorCmd");
			this.OpenGeneralTvfCallEditorCmd = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralTvfCallEditorCmd");
			this.OpenGeneralValueTypeEditorCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralValueTypeEditorCmd");
			this.OpenGeneralTypedListEditorCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralTypedListEditorCmd");
			this.OpenGeneralSPCallEditorCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralSPCallEditorCmd");
			this.OpenGeneralTvfCallEditorCmd1 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralTvfCallEditorCmd");
			this.Separator16 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.OpenGeneralValueTypeEditorCmd2 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralValueTypeEditorCmd");
			this.OpenGeneralTypedViewEditorCmd2 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralTypedViewEditorCmd");
			this.OpenGeneralTypedListEditorCmd2 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralTypedListEditorCmd");
			this.OpenGeneralSPCallEditorCmd2 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralSPCallEditorCmd");
			this.OpenGeneralTvfCallEditorCmd2 = new Janus.Windows.UI.CommandBars.UICommand("OpenGeneralTvfCallEditorCmd");
			((global::System.ComponentModel.ISupportInitialize)(this._dockingManager)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this._errorsWarningsPanel)).BeginInit();
			this._errorsWarningsPanel.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this._applicationOutputPanel)).BeginInit();
			this._applicationOutputPanel.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this._commandQueueContentsPanel)).BeginInit();
			this._commandQueueContentsPanel.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this._catalogExplorerPanel)).BeginInit();
			this._catalogExplorerPanel.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this._projectExplorerPanel)).BeginInit();
			this._projectExplorerPanel.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this._availableActionsViewerPanel)).BeginInit();
			this._availableActionsViewerPanel.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this._commandManager)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this._mainMenu)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this._editButtonBar)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this._tabContextMenu)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
			this.TopRebar1.SuspendLayout();
			this._mainStatusBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// _dockingManager
			// 
			this._dockingManager.ContainerControl = this;
			this._dockingManager.DefaultPanelSettings.ActiveCaptionFormatStyle.BackColor = global::System.Drawing.SystemColors.GradientActiveCaption;
			this._dockingManager.DefaultPanelSettings.ActiveCaptionFormatStyle.BackColorGradient = global::System.Drawing.SystemColors.ActiveCaption;
			this._dockingManager.DefaultPanelSettings.ActiveCaptionFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Horizontal;
			this._dockingManager.DefaultPanelSettings.ActiveCaptionFormatStyle.ForeColor = global::System.Drawing.SystemColors.ActiveCaptionText;
			this._dockingManager.DefaultPanelSettings.BorderCaption = false;
			this._dockingManager.DefaultPanelSettings.BorderCaptionColor = global::System.Drawing.SystemColors.Control;
			this._dockingManager.DefaultPanelSettings.BorderPanel = false;
			this._dockingManager.DefaultPanelSettings.BorderPanelColor = global::System.Drawing.SystemColors.ControlDark;
			this._dockingManager.DefaultPanelSettings.CaptionDisplayMode = Janus.Windows.UI.Dock.PanelCaptionDisplayMode.ShowSelectedTextAndText;
			this._dockingManager.DefaultPanelSettings.CaptionFormatStyle.BackColor = global::System.Drawing.SystemColors.InactiveCaption;
			this._dockingManager.DefaultPanelSettings.CaptionFormatStyle.ForeColor = global::System.Drawing.SystemColors.InactiveCaptionText;
			this._dockingManager.DefaultPanelSettings.CloseButtonVisible = false;
			this._dockingManager.ImageList = this._panelIcons;
			this._dockingManager.SplitterSize = 3;
			this._dockingManager.TabbedMdi = true;
			this._dockingManager.TabbedMdiSettings.ScrollButtons = Janus.Windows.UI.Dock.TabScrollButtons.Hide;
			this._dockingManager.TabbedMdiSettings.TabCaptionTrimming = global::System.Drawing.StringTrimming.EllipsisCharacter;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.FormatStyle.BackColor = global::System.Drawing.SystemColors.Control;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.FormatStyle.BackColorGradient = global::System.Drawing.SystemColors.ControlDark;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.FormatStyle.FontBold = Janus.Windows.UI.TriState.True;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.HotFormatStyle.BackColor = global::System.Drawing.SystemColors.ControlLightLight;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.PressedFormatStyle.BackColor = global::System.Drawing.SystemColors.ControlLightLight;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.PressedFormatStyle.BackColorGradient = global::System.Drawing.SystemColors.Control;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.PressedFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.PressedFormatStyle.FontBold = Janus.Windows.UI.TriState.False;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.SelectedFormatStyle.BackColor = global::System.Drawing.SystemColors.ControlLightLight;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.SelectedFormatStyle.BackColorGradient = global::System.Drawing.SystemColors.Control;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._dockingManager.TabbedMdiSettings.TabStateStyles.SelectedFormatStyle.FontBold = Janus.Windows.UI.TriState.False;
			this._dockingManager.TabbedMdiSettings.TabStripFormatStyle.BackColor = global::System.Drawing.SystemColors.ControlLight;
			this._dockingManager.TabbedMdiSettings.TabStripFormatStyle.BackColorGradient = global::System.Drawing.SystemColors.ControlLightLight;
			this._dockingManager.TabbedMdiSettings.TabStripFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Horizontal;
			this._dockingManager.TabbedMdiSettings.UseFormIcons = true;
			this._dockingManager.TabStripFormatStyle.BackColor = global::System.Drawing.SystemColors.ControlLight;
			this._dockingManager.UseCompatibleTextRendering = false;
			this._dockingManager.UseThemes = false;
			this._dockingManager.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
			this._dockingManager.MdiTabMouseDown += new Janus.Windows.UI.Dock.MdiTabMouseEventHandler(this._dockingManager_MdiTabMouseDown);
			this._dockingManager.MdiTabClosing += new Janus.Windows.UI.Dock.MdiTabClosingEventHandler(this._dockingManager_MdiTabClosing);
			// 
			// _errorsWarningsPanel
			// 
			this._errorsWarningsPanel.Id = new global::System.Guid("308e755d-af19-4177-8c7c-37b3d696c72e");
			this._dockingManager.Panels.Add(this._errorsWarningsPanel);
			// 
			// _applicationOutputPanel
			// 
			this._applicationOutputPanel.Id = new global::System.Guid("dea2a080-eaac-4b51-8fbe-c50075ac0c5c");
			this._dockingManager.Panels.Add(this._applicationOutputPanel);
			// 
			// _commandQueueContentsPanel
			// 
			this._commandQueueContentsPanel.Id = new global::System.Guid("83c7475c-4b17-4a4f-9269-a606c6738e67");
			this._dockingManager.Panels.Add(this._commandQueueContentsPanel);
			// 
			// _catalogExplorerPanel
			// 
			this._catalogExplorerPanel.Id = new global::System.Guid("37e8f397-17d8-4da0-8963-75c05bf00423");
			this._dockingManager.Panels.Add(this._catalogExplorerPanel);
			// 
			// _projectExplorerPanel
			// 
			this._projectExplorerPanel.Id = new global::System.Guid("af612f9b-a4c8-4644-b876-85d8cc10dc31");
			this._dockingManager.Panels.Add(this._projectExplorerPanel);
			// 
			// _availableActionsViewerPanel
			// 
			this._availableActionsViewerPanel.Id = new global::System.Guid("1e1add76-76cd-4f56-ab98-286f71e37dd9");
			this._dockingManager.Panels.Add(this._availableActionsViewerPanel);
			// 
			// Design time panel info
			// 
			this._dockingManager.BeginPanelInfo();
			this._dockingManager.AddDockPanelInfo(new global::System.Guid("308e755d-af19-4177-8c7c-37b3d696c72e"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new global::System.Drawing.Size(762, 256), true);
			this._dockingManager.AddDockPanelInfo(new global::System.Guid("dea2a080-eaac-4b51-8fbe-c50075ac0c5c"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new global::System.Drawing.Size(789, 200), true);
			this._dockingManager.AddDockPanelInfo(new global::System.Guid("83c7475c-4b17-4a4f-9269-a606c6738e67"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new global::System.Drawing.Size(200, 200), true);
			this._dockingManager.AddDockPanelInfo(new global::System.Guid("37e8f397-17d8-4da0-8963-75c05bf00423"), Janus.Windows.UI.Dock.PanelDockStyle.Right, new global::System.Drawing.Size(200, 644), true);
			this._dockingManager.AddDockPanelInfo(new global::System.Guid("af612f9b-a4c8-4644-b876-85d8cc10dc31"), Janus.Windows.UI.Dock.PanelDockStyle.Left, new global::System.Drawing.Size(200, 644), true);
			this._dockingManager.AddDockPanelInfo(new global::System.Guid("1e1add76-76cd-4f56-ab98-286f71e37dd9"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new global::System.Drawing.Size(557, 200), true);
			this._dockingManager.AddFloatingPanelInfo(new global::System.Guid("dea2a080-eaac-4b51-8fbe-c50075ac0c5c"), new global::System.Drawing.Point(681, 890), new global::System.Drawing.Size(200, 200), false);
			this._dockingManager.AddFloatingPanelInfo(new global::System.Guid("af612f9b-a4c8-4644-b876-85d8cc10dc31"), new global::System.Drawing.Point(-1, -1), new global::System.Drawing.Size(-1, -1), false);
			this._dockingManager.AddFloatingPanelInfo(new global::System.Guid("83c7475c-4b17-4a4f-9269-a606c6738e67"), new global::System.Drawing.Point(-1, -1), new global::System.Drawing.Size(-1, -1), false);
			this._dockingManager.AddFloatingPanelInfo(new global::System.Guid("37e8f397-17d8-4da0-8963-75c05bf00423"), new global::System.Drawing.Point(-1, -1), new global::System.Drawing.Size(-1, -1), false);
			this._dockingManager.AddFloatingPanelInfo(new global::System.Guid("308e755d-af19-4177-8c7c-37b3d696c72e"), new global::System.Drawing.Point(654, 795), new global::System.Drawing.Size(200, 200), false);
			this._dockingManager.AddFloatingPanelInfo(new global::System.Guid("1e1add76-76cd-4f56-ab98-286f71e37dd9"), new global::System.Drawing.Point(734, 567), new global::System.Drawing.Size(200, 200), false);
			this._dockingManager.EndPanelInfo();
			// 
			// _panelIcons
			// 
			this._panelIcons.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("_panelIcons.ImageStream")));
			this._panelIcons.TransparentColor = global::System.Drawing.Color.Transparent;
			this._panelIcons.Images.SetKeyName(0, "ProjectExplorer_v4.png");
			this._panelIcons.Images.SetKeyName(1, "AppOutputIcon_v3.png");
			this._panelIcons.Images.SetKeyName(2, "CatalogExplorerIcon_v3.png");
			this._panelIcons.Images.SetKeyName(3, "ErrorListIcon_v3.png");
			this._panelIcons.Images.SetKeyName(4, "TaskHS.png");
			// 
			// _errorsWarningsPanel
			// 
			this._errorsWarningsPanel.AutoHide = true;
			this._errorsWarningsPanel.FloatingLocation = new global::System.Drawing.Point(654, 795);
			this._errorsWarningsPanel.ImageIndex = 3;
			this._errorsWarningsPanel.InnerContainer = this._errorWarningsPanelContainer;
			this._errorsWarningsPanel.Location = new global::System.Drawing.Point(3, 501);
			this._errorsWarningsPanel.Name = "_errorsWarningsPanel";
			this._errorsWarningsPanel.Size = new global::System.Drawing.Size(762, 256);
			this._errorsWarningsPanel.TabIndex = 4;
			this._errorsWarningsPanel.Text = "Errors & Warnings";
			// 
			// _errorWarningsPanelContainer
			// 
			this._errorWarningsPanelContainer.Location = new global::System.Drawing.Point(0, 20);
			this._errorWarningsPanelContainer.Name = "_errorWarningsPanelContainer";
			this._errorWarningsPanelContainer.Size = new global::System.Drawing.Size(762, 236);
			this._errorWarningsPanelContainer.TabIndex = 0;
			// 
			// _applicationOutputPanel
			// 
			this._applicationOutputPanel.AutoHide = true;
			this._applicationOutputPanel.FloatingLocation = new global::System.Drawing.Point(681, 890);
			this._applicationOutputPanel.ImageIndex = 1;
			this._applicationOutputPanel.InnerContainer = this._applicationOutputPanelContainer;
			this._applicationOutputPanel.Location = new global::System.Drawing.Point(3, 3);
			this._applicationOutputPanel.Name = "_applicationOutputPanel";
			this._applicationOutputPanel.Size = new global::System.Drawing.Size(789, 200);
			this._applicationOutputPanel.TabIndex = 4;
			this._applicationOutputPanel.Text = "Application Output";
			// 
			// _applicationOutputPanelContainer
			// 
			this._applicationOutputPanelContainer.Location = new global::System.Drawing.Point(0, 20);
			this._applicationOutputPanelContainer.Name = "_applicationOutputPanelContainer";
			this._applicationOutputPanelContainer.Size = new global::System.Drawing.Size(789, 180);
			this._applicationOutputPanelContainer.TabIndex = 0;
			// 
			// _commandQueueContentsPanel
			// 
			this._commandQueueContentsPanel.AutoHide = true;
			this._commandQueueContentsPanel.InnerContainer = this._commandQueueContentsPanelContainer;
			this._commandQueueContentsPanel.Location = new global::System.Drawing.Point(0, 0);
			this._commandQueueContentsPanel.Name = "_commandQueueContentsPanel";
			this._commandQueueContentsPanel.Size = new global::System.Drawing.Size(200, 200);
			this._commandQueueContentsPanel.TabIndex = 4;
			this._commandQueueContentsPanel.Text = "Command Queue Contents";
			// 
			// _commandQueueContentsPanelContainer
			// 
			this._commandQueueContentsPanelContainer.Location = new global::System.Drawing.Point(0, 20);
			this._commandQueueContentsPanelContainer.Name = "_commandQueueContentsPanelContainer";
			this._commandQueueContentsPanelContainer.Size = new global::System.Drawing.Size(200, 180);
			this._commandQueueContentsPanelContainer.TabIndex = 0;
			// 
			// _catalogExplorerPanel
			// 
			this._catalogExplorerPanel.AutoHide = true;
			this._catalogExplorerPanel.ImageIndex = 2;
			this._catalogExplorerPanel.InnerContainer = this._catalogExplorerPanelContainer;
			this._catalogExplorerPanel.Location = new global::System.Drawing.Point(565, 57);
			this._catalogExplorerPanel.Name = "_catalogExplorerPanel";
			this._catalogExplorerPanel.Size = new global::System.Drawing.Size(200, 644);
			this._catalogExplorerPanel.TabIndex = 4;
			this._catalogExplorerPanel.Text = "Catalog Explorer";
			// 
			// _catalogExplorerPanelContainer
			// 
			this._catalogExplorerPanelContainer.Location = new global::System.Drawing.Point(3, 17);
			this._catalogExplorerPanelContainer.Name = "_catalogExplorerPanelContainer";
			this._catalogExplorerPanelContainer.Size = new global::System.Drawing.Size(197, 627);
			this._catalogExplorerPanelContainer.TabIndex = 0;
			// 
			// _projectExplorerPanel
			// 
			this._projectExplorerPanel.ImageIndex = 0;
			this._projectExplorerPanel.InnerContainer = this._projectExplorerPanelContainer;
			this._projectExplorerPanel.Location = new global::System.Drawing.Point(3, 57);
			this._projectExplorerPanel.Name = "_projectExplorerPanel";
			this._projectExplorerPanel.Size = new global::System.Drawing.Size(200, 644);
			this._projectExplorerPanel.TabIndex = 4;
			this._projectExplorerPanel.Text = "Project Explorer";
			// 
			// _projectExplorerPanelContainer
			// 
			this._projectExplorerPanelContainer.Location = new global::System.Drawing.Point(0, 17);
			this._projectExplorerPanelContainer.Name = "_projectExplorerPanelContainer";
			this._projectExplorerPanelContainer.Size = new global::System.Drawing.Size(197, 627);
			this._projectExplorerPanelContainer.TabIndex = 0;
			// 
			// _availableActionsViewerPanel
			// 
			this._availableActionsViewerPanel.FloatingLocation = new global::System.Drawing.Point(734, 567);
			this._availableActionsViewerPanel.ImageIndex = 4;
			this._availableActionsViewerPanel.InnerContainer = this.AvailableActionsViewerPanelContainer;
			this._availableActionsViewerPanel.Location = new global::System.Drawing.Point(203, 501);
			this._availableActionsViewerPanel.Name = "_availableActionsViewerPanel";
			this._availableActionsViewerPanel.Size = new global::System.Drawing.Size(557, 200);
			this._availableActionsViewerPanel.TabIndex = 4;
			this._availableActionsViewerPanel.Text = "Action Suggestions";
			// 
			// AvailableActionsViewerPanelContainer
			// 
			this.AvailableActionsViewerPanelContainer.Location = new global::System.Drawing.Point(0, 20);
			this.AvailableActionsViewerPanelContainer.Name = "AvailableActionsViewerPanelContainer";
			this.AvailableActionsViewerPanelContainer.Size = new global::System.Drawing.Size(557, 180);
			this.AvailableActionsViewerPanelContainer.TabIndex = 0;
			// 
			// _commandManager
			// 
			this._commandManager.AlwaysShowFullMenus = true;
			this._commandManager.BottomRebar = this.BottomRebar1;
			uiCommandCategory1.CategoryName = "File";
			uiCommandCategory2.CategoryName = "Project";
			uiCommandCategory3.CategoryName = "Edit";
			uiCommandCategory4.CategoryName = "Window";
			uiCommandCategory5.CategoryName = "Tools";
			uiCommandCategory6.CategoryName = "TabContextMenu";
			this._commandManager.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uiCommandCategory1,
            uiCommandCategory2,
            uiCommandCategory3,
            uiCommandCategory4,
            uiCommandCategory5,
            uiCommandCategory6});
			this._commandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this._mainMenu,
            this._editButtonBar,
            this.uiCommandBar1});
			this._commandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.AboutCmd,
            this.HelpMenu,
            this.FileMenu,
            this.NewProjectCmd,
            this.WindowMenu,
            this.OpenTabsCommand,
            this.EditMenu,
            this.NewEntityCmd,
            this.ProjectMenu,
            this.NewValueTypeCmd,
            this.ProjectNewMenu,
            this.SetFocusProjectExplorerCmd,
            this.SetFocusApplicationOutputCmd,
            this.UndoCmd,
            this.RedoCmd,
            this.NewNormalRelationshipCmd,
            this.NewManyToManyRelationshipCmd,
            this.PreferencesCmd,
            this.ProjectSettingsCmd,
            this.OpenProjectCmd,
            this.SaveProjectCmd,
            this.SaveProjectAsCmd,
            this.CloseProjectCmd,
            this.RecentProjectsMenu,
            this.ExitCmd,
            this.CloseActiveTabCmd,
            this.CloseAllTabsCmd,
            this.BindDesignerEventsCmd,
            this.ToolsMenu,
            this.AddMetaDataFromDatabaseCmd,
            this.ValidateCmd,
            this.ValidateAndAdjustMetaDataCmd,
            this.ShowTemplateBindingsViewerCmd,
            this.SwitchTargetFrameworkCmd,
            this.GenerateSourceCodeCmd,
            this.SaveAllEditedFilesCmd,
            this.ViewAvailableExternalTypesCmd,
            this.ElementSearchCmd,
            this.AutoMapUnmappedEntitiesCmd,
            this.AutoMapUnmappedEntityFieldsCmd,
            this.NewModelViewCmd,
            this.OpenQuickModelCmd,
            this.RefreshCodeGenerationMetaDataCmd,
            this._tabContextMoveToPreviousTabGroupCmd,
            this._tabContextMoveToNextTabGroupCmd,
            this._tabContextNewHorizontalTabGroupCmd,
            this._tabContextNewVerticalTabGroupCmd,
            this._tabContextCloseCmd,
            this._tabContextCloseAllButThisCmd,
            this._tabContextCloseAllCmd,
            this.AddMetaDataStorageForDatabaseCmd,
            this.ExportMetaDataAsCreateScriptCmd,
            this.ExportMetaDataAsUpdateScriptCmd,
            this.SetFocusCatalogExplorerCmd,
            this.SetFocusErrorListCmd,
            this.HelpVisitEldeRiaComCmd,
            this.HelpVisitSupportForumsCmd,
            this.OpenHelpInBrowserCmd,
            this.CloseAllButActiveTabCmd,
            this.BuyLicenseCmd,
            this.HelpVisitOnlineHelpCmd,
            this.ImportCmd,
            this.ShowHomeTabCmd,
            this.OpenBulkElementSettingManipulatorCmd,
            this.SetFocusActionSuggestionsCmd,
            this.OpenTestRunnerPluginCmd,
            this.OpenGeneralEntityEditorCmd,
            this.OpenGeneralTypedViewEditorCmd,
            this.OpenGeneralValueTypeEditorCmd,
            this.OpenGeneralTypedListEditorCmd,
            this.OpenGeneralSPCallEditorCmd,
            this.OpenGeneralTvfCallEditorCmd});
			this._commandManager.ContainerControl = this;
			this._commandManager.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this._tabContextMenu});
			this._commandManager.EditContextMenu.Key = "";
			this._commandManager.Id = new global::System.Guid("e2ffaaba-0a87-488b-b3e9-931c411e8e9e");
			this._commandManager.LeftRebar = this.LeftRebar1;
			this._commandManager.RightRebar = this.RightRebar1;
			this._commandManager.SettingsKey = "GalbeRaV3_MainMenuButtonBarSettings";
			this._commandManager.ShowShortcutInToolTips = true;
			this._commandManager.ShowToolTipOnMenus = true;
			this._commandManager.TopRebar = this.TopRebar1;
			this._commandManager.UseCompatibleTextRendering = false;
			this._commandManager.UseThemes = false;
			this._commandManager.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this._commandManager.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this._mainMenu_CommandClick);
			// 
			// BottomRebar1
			// 
			this.BottomRebar1.CommandManager = this._commandManager;
			this.BottomRebar1.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			this.BottomRebar1.Location = new global::System.Drawing.Point(0, 787);
			this.BottomRebar1.Name = "BottomRebar1";
			this.BottomRebar1.Size = new global::System.Drawing.Size(795, 0);
			// 
			// _mainMenu
			// 
			this._mainMenu.CommandBarType = Janus.Windows.UI.CommandBars.CommandBarType.MenuBar;
			this._mainMenu.CommandManager = this._commandManager;
			this._mainMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.FileMenu1,
            this.EditMenu1,
            this.ProjectMenu1,
            this.ToolsMenu1,
            this.WindowMenu1,
            this.HelpMenu1});
			this._mainMenu.Key = "MainMenu";
			this._mainMenu.Location = new global::System.Drawing.Point(0, 0);
			this._mainMenu.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
			this._mainMenu.MergeRowOrder = 0;
			this._mainMenu.Name = "_mainMenu";
			this._mainMenu.RowIndex = 0;
			this._mainMenu.Size = new global::System.Drawing.Size(783, 26);
			this._mainMenu.Text = "MainMenu";
			// 
			// FileMenu1
			// 
			this.FileMenu1.Key = "FileMenu";
			this.FileMenu1.Name = "FileMenu1";
			// 
			// EditMenu1
			// 
			this.EditMenu1.Key = "EditMenu";
			this.EditMenu1.Name = "EditMenu1";
			// 
			// ProjectMenu1
			// 
			this.ProjectMenu1.Key = "ProjectMenu";
			this.ProjectMenu1.Name = "ProjectMenu1";
			// 
			// ToolsMenu1
			// 
			this.ToolsMenu1.Key = "ToolsMenu";
			this.ToolsMenu1.Name = "ToolsMenu1";
			// 
			// WindowMenu1
			// 
			this.WindowMenu1.Key = "WindowMenu";
			this.WindowMenu1.Name = "WindowMenu1";
			// 
			// HelpMenu1
			// 
			this.HelpMenu1.Key = "HelpMenu";
			this.HelpMenu1.Name = "HelpMenu1";
			// 
			// _editButtonBar
			// 
			this._editButtonBar.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
			this._editButtonBar.CommandManager = this._commandManager;
			this._editButtonBar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.UndoCmd2,
            this.RedoCmd2,
            this.Separator7,
            this.ElementSearchCmd1,
            this.ShowTemplateBindingsViewer2,
            this.RefreshCodeGenerationMetaDataCmd1,
            this.OpenQuickModelCmd1,
            this.OpenBulkElementSettingManipulatorCmd2,
            this.Separator16,
            this.OpenGeneralEntityEditorCmd2,
            this.OpenGeneralValueTypeEditorCmd2,
            this.OpenGeneralTypedViewEditorCmd2,
            this.OpenGeneralTypedListEditorCmd2,
            this.OpenGeneralSPCallEditorCmd2,
            this.OpenGeneralTvfCallEditorCmd2,
            this.Separator8,
            this.NewEntityCmd2,
            this.NewValueTypeCmd2,
            this.NewNormalRelationshipCmd2,
            this.NewManyToManyRelationshipCmd2,
            this.NewModelViewCmd2,
            this.Separator14,
            this.ValidateCmd1,
            this.ValidateAndAdjustMetaDataCmd2,
            this.Separator15,
            this.GenerateSourceCodeCmd2});
			this._editButtonBar.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.Sticky;
			this._editButtonBar.Key = "EditButtonBar";
			this._editButtonBar.Location = new global::System.Drawing.Point(138, 26);
			this._editButtonBar.MergeRowOrder = 1;
			this._editButtonBar.Name = "_editButtonBar";
			this._editButtonBar.RowIndex = 1;
			this._editButtonBar.Size = new global::System.Drawing.Size(536, 28);
			this._editButtonBar.Text = "EditButtonBar";
			// 
			// UndoCmd2
			// 
			this.UndoCmd2.Key = "UndoCmd";
			this.UndoCmd2.Name = "UndoCmd2";
			// 
			// RedoCmd2
			// 
			this.RedoCmd2.Key = "RedoCmd";
			this.RedoCmd2.Name = "RedoCmd2";
			// 
			// Separator7
			// 
			this.Separator7.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator7.Key = "Separator";
			this.Separator7.Name = "Separator7";
			// 
			// ElementSearchCmd1
			// 
			this.ElementSearchCmd1.Key = "ElementSearchCmd";
			this.ElementSearchCmd1.Name = "ElementSearchCmd1";
			// 
			// ShowTemplateBindingsViewer2
			// 
			this.ShowTemplateBindingsViewer2.Key = "ShowTemplateBindingsViewerCmd";
			this.ShowTemplateBindingsViewer2.Name = "ShowTemplateBindingsViewer2";
			// 
			// RefreshCodeGenerationMetaDataCmd1
			// 
			this.RefreshCodeGenerationMetaDataCmd1.Key = "RefreshCodeGenerationMetaDataCmd";
			this.RefreshCodeGenerationMetaDataCmd1.Name = "RefreshCodeGenerationMetaDataCmd1";
			// 
			// OpenQuickModelCmd1
			// 
			this.OpenQuickModelCmd1.Key = "OpenQuickModelCmd";
			this.OpenQuickModelCmd1.Name = "OpenQuickModelCmd1";
			// 
			// OpenBulkElementSettingManipulatorCmd2
			// 
			this.OpenBulkElementSettingManipulatorCmd2.Key = "OpenBulkElementSettingManipulatorCmd";
			this.OpenBulkElementSettingManipulatorCmd2.Name = "OpenBulkElementSettingManipulatorCmd2";
			// 
			// OpenGeneralEntityEditorCmd2
			// 
			this.OpenGeneralEntityEditorCmd2.Key = "OpenGeneralEntityEditorCmd";
			this.OpenGeneralEntityEditorCmd2.Name = "OpenGeneralEntityEditorCmd2";
			// 
			// Separator8
			// 
			this.Separator8.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator8.Key = "Separator";
			this.Separator8.Name = "Separator8";
			// 
			// NewEntityCmd2
			// 
			this.NewEntityCmd2.Key = "NewEntityCmd";
			this.NewEntityCmd2.Name = "NewEntityCmd2";
			// 
			// NewValueTypeCmd2
			// 
			this.NewValueTypeCmd2.Key = "NewValueTypeCmd";
			this.NewValueTypeCmd2.Name = "NewValueTypeCmd2";
			// 
			// NewNormalRelationshipCmd2
			// 
			this.NewNormalRelationshipCmd2.Key = "NewNormalRelationshipCmd";
			this.NewNormalRelationshipCmd2.Name = "NewNormalRelationshipCmd2";
			// 
			// NewManyToManyRelationshipCmd2
			// 
			this.NewManyToManyRelationshipCmd2.Key = "NewManyToManyRelationshipCmd";
			this.NewManyToManyRelationshipCmd2.Name = "NewManyToManyRelationshipCmd2";
			// 
			// NewModelViewCmd2
			// 
			this.NewModelViewCmd2.Key = "NewModelViewCmd";
			this.NewModelViewCmd2.Name = "NewModelViewCmd2";
			// 
			// Separator14
			// 
			this.Separator14.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator14.Key = "Separator";
			this.Separator14.Name = "Separator14";
			// 
			// ValidateCmd1
			// 
			this.ValidateCmd1.Key = "ValidateCmd";
			this.ValidateCmd1.Name = "ValidateCmd1";
			// 
			// ValidateAndAdjustMetaDataCmd2
			// 
			this.ValidateAndAdjustMetaDataCmd2.Key = "ValidateAndAdjustMetaDataCmd";
			this.ValidateAndAdjustMetaDataCmd2.Name = "ValidateAndAdjustMetaDataCmd2";
			// 
			// Separator15
			// 
			this.Separator15.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator15.Key = "Separator";
			this.Separator15.Name = "Separator15";
			// 
			// GenerateSourceCodeCmd2
			// 
			this.GenerateSourceCodeCmd2.Key = "GenerateSourceCodeCmd";
			this.GenerateSourceCodeCmd2.Name = "GenerateSourceCodeCmd2";
			// 
			// uiCommandBar1
			// 
			this.uiCommandBar1.CommandManager = this._commandManager;
			this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.NewProjectCmd1,
            this.ShowHomeTabCmd2,
            this.OpenProjectCmd2,
            this.SaveProjectCmd2,
            this.SaveAllEditedFilesCmd2});
			this.uiCommandBar1.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.Sticky;
			this.uiCommandBar1.Key = "FileButtonBar";
			this.uiCommandBar1.Location = new global::System.Drawing.Point(0, 26);
			this.uiCommandBar1.MergeRowOrder = 1;
			this.uiCommandBar1.Name = "uiCommandBar1";
			this.uiCommandBar1.RowIndex = 1;
			this.uiCommandBar1.Size = new global::System.Drawing.Size(138, 28);
			this.uiCommandBar1.Text = "FileButtonBar";
			// 
			// NewProjectCmd1
			// 
			this.NewProjectCmd1.Key = "NewProjectCmd";
			this.NewProjectCmd1.Name = "NewProjectCmd1";
			// 
			// ShowHomeTabCmd2
			// 
			this.ShowHomeTabCmd2.Key = "ShowHomeTabCmd";
			this.ShowHomeTabCmd2.Name = "ShowHomeTabCmd2";
			// 
			// OpenProjectCmd2
			// 
			this.OpenProjectCmd2.Key = "OpenProjectCmd";
			this.OpenProjectCmd2.Name = "OpenProjectCmd2";
			// 
			// SaveProjectCmd2
			// 
			this.SaveProjectCmd2.Key = "SaveProjectCmd";
			this.SaveProjectCmd2.Name = "SaveProjectCmd2";
			// 
			// SaveAllEditedFilesCmd2
			// 
			this.SaveAllEditedFilesCmd2.Key = "SaveAllEditedFilesCmd";
			this.SaveAllEditedFilesCmd2.Name = "SaveAllEditedFilesCmd2";
			// 
			// AboutCmd
			// 
			this.AboutCmd.Key = "AboutCmd";
			this.AboutCmd.Name = "AboutCmd";
			this.AboutCmd.Text = "About GalbeRa";
			// 
			// HelpMenu
			// 
			this.HelpMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.BETA_OpenBetaDocumentationCmd1,
            this.HelpVisitOnlineHelpCmd1,
            this.Separator23,
            this.HelpVisitEldeRiaComCmd1,
            this.HelpVisitSupportForumsCmd1,
            this.BuyLicenseCmd1,
            this.Separator22,
            this.AboutCmd1});
			this.HelpMenu.Key = "HelpMenu";
			this.HelpMenu.Name = "HelpMenu";
			this.HelpMenu.Text = "&Help";
			// 
			// BETA_OpenBetaDocumentationCmd1
			// 
			this.BETA_OpenBetaDocumentationCmd1.Key = "OpenHelpInBrowserCmd";
			this.BETA_OpenBetaDocumentationCmd1.Name = "BETA_OpenBetaDocumentationCmd1";
			this.BETA_OpenBetaDocumentationCmd1.Text = "&Open Designer Help in Browser ... ";
			// 
			// HelpVisitOnlineHelpCmd1
			// 
			this.HelpVisitOnlineHelpCmd1.Key = "HelpVisitOnlineHelpCmd";
			this.HelpVisitOnlineHelpCmd1.Name = "HelpVisitOnlineHelpCmd1";
			// 
			// Separator23
			// 
			this.Separator23.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator23.Key = "Separator";
			this.Separator23.Name = "Separator23";
			// 
			// HelpVisitEldeRiaComCmd1
			// 
			this.HelpVisitEldeRiaComCmd1.Key = "HelpVisitEldeRiaComCmd";
			this.HelpVisitEldeRiaComCmd1.Name = "HelpVisitEldeRiaComCmd1";
			this.HelpVisitEldeRiaComCmd1.Text = "Visit &EldeRia.example...";
			// 
			// HelpVisitSupportForumsCmd1
			// 
			this.HelpVisitSupportForumsCmd1.Key = "HelpVisitSupportForumsCmd";
			this.HelpVisitSupportForumsCmd1.Name = "HelpVisitSupportForumsCmd1";
			this.HelpVisitSupportForumsCmd1.Text = "Visit GalbeRa &Support Forums...";
			// 
			// BuyLicenseCmd1
			// 
			this.BuyLicenseCmd1.Key = "BuyLicenseCmd";
			this.BuyLicenseCmd1.Name = "BuyLicenseCmd1";
			// 
			// Separator22
			// 
			this.Separator22.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator22.Key = "Separator";
			this.Separator22.Name = "Separator22";
			// 
			// AboutCmd1
			// 
			this.AboutCmd1.Key = "AboutCmd";
			this.AboutCmd1.Name = "AboutCmd1";
			this.AboutCmd1.Text = "&About GalbeRa";
			// 
			// FileMenu
			// 
			this.FileMenu.CategoryName = "File";
			this.FileMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.NewProjectCmd2,
            this.OpenProjectCmd1,
            this.SaveProjectCmd1,
            this.SaveProjectAsCmd1,
            this.SaveAllEditedFilesCmd1,
            this.CloseProjectCmd1,
            this.Separator2,
            this.ImportCmd1,
            this.Separator24,
            this.PreferencesCmd1,
            this.Separator4,
            this.RecentProjectsMenu1,
            this.Separator5,
            this.ExitCmd1});
			this.FileMenu.Key = "FileMenu";
			this.FileMenu.Name = "FileMenu";
			this.FileMenu.Text = "&File";
			// 
			// NewProjectCmd2
			// 
			this.NewProjectCmd2.Key = "NewProjectCmd";
			this.NewProjectCmd2.Name = "NewProjectCmd2";
			// 
			// OpenProjectCmd1
			// 
			this.OpenProjectCmd1.Key = "OpenProjectCmd";
			this.OpenProjectCmd1.Name = "OpenProjectCmd1";
			// 
			// SaveProjectCmd1
			// 
			this.SaveProjectCmd1.Key = "SaveProjectCmd";
			this.SaveProjectCmd1.Name = "SaveProjectCmd1";
			// 
			// SaveProjectAsCmd1
			// 
			this.SaveProjectAsCmd1.Key = "SaveProjectAsCmd";
			this.SaveProjectAsCmd1.Name = "SaveProjectAsCmd1";
			// 
			// SaveAllEditedFilesCmd1
			// 
			this.SaveAllEditedFilesCmd1.Key = "SaveAllEditedFilesCmd";
			this.SaveAllEditedFilesCmd1.Name = "SaveAllEditedFilesCmd1";
			// 
			// CloseProjectCmd1
			// 
			this.CloseProjectCmd1.Key = "CloseProjectCmd";
			this.CloseProjectCmd1.MergeOrder = 2;
			this.CloseProjectCmd1.Name = "CloseProjectCmd1";
			// 
			// Separator2
			// 
			this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator2.Key = "Separator";
			this.Separator2.MergeOrder = 2;
			this.Separator2.Name = "Separator2";
			// 
			// ImportCmd1
			// 
			this.ImportCmd1.Key = "ImportCmd";
			this.ImportCmd1.Name = "ImportCmd1";
			// 
			// Separator24
			// 
			this.Separator24.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator24.Key = "Separator";
			this.Separator24.Name = "Separator24";
			// 
			// PreferencesCmd1
			// 
			this.PreferencesCmd1.Key = "PreferencesCmd";
			this.PreferencesCmd1.MergeOrder = 2;
			this.PreferencesCmd1.Name = "PreferencesCmd1";
			// 
			// Separator4
			// 
			this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator4.Key = "Separator";
			this.Separator4.MergeOrder = 2;
			this.Separator4.Name = "Separator4";
			// 
			// RecentProjectsMenu1
			// 
			this.RecentProjectsMenu1.Key = "RecentProjectsMenu";
			this.RecentProjectsMenu1.MergeOrder = 2;
			this.RecentProjectsMenu1.Name = "RecentProjectsMenu1";
			// 
			// Separator5
			// 
			this.Separator5.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator5.Key = "Separator";
			this.Separator5.MergeOrder = 2;
			this.Separator5.Name = "Separator5";
			// 
			// ExitCmd1
			// 
			this.ExitCmd1.Key = "ExitCmd";
			this.ExitCmd1.MergeOrder = 2;
			this.ExitCmd1.Name = "ExitCmd1";
			// 
			// NewProjectCmd
			// 
			this.NewProjectCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("NewProjectCmd.Image")));
			this.NewProjectCmd.Key = "NewProjectCmd";
			this.NewProjectCmd.Name = "NewProjectCmd";
			this.NewProjectCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlN;
			this.NewProjectCmd.Text = "&New Project...";
			this.NewProjectCmd.ToolTipText = "New GalbeRa Project";
			// 
			// WindowMenu
			// 
			this.WindowMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.SetFocusProjectExplorerCmd1,
            this.SetFocusCatalogExplorerCmd1,
            this.SetFocusErrorListCmd1,
            this.SetFocusApplicationOutputCmd1,
            this.SetFocusActionSuggestionsCmd1,
            this.ShowHomeTabCmd1,
            this.ShowTemplateBindingsViewer1,
            this.OpenBulkElementSettingManipulatorCmd3,
            this.Separator1,
            this.CloseTabCmd1,
            this.CloseAllButActiveTabCmd1,
            this.CloseAllTabsCmd1,
            this.Separator6,
            this.OpenTabsCommand1});
			this.WindowMenu.Key = "WindowMenu";
			this.WindowMenu.Name = "WindowMenu";
			this.WindowMenu.Text = "&Window";
			// 
			// SetFocusProjectExplorerCmd1
			// 
			this.SetFocusProjectExplorerCmd1.Key = "SetFocusProjectExplorerCmd";
			this.SetFocusProjectExplorerCmd1.Name = "SetFocusProjectExplorerCmd1";
			this.SetFocusProjectExplorerCmd1.Text = "Set Focus to the &Project Explorer";
			// 
			// SetFocusCatalogExplorerCmd1
			// 
			this.SetFocusCatalogExplorerCmd1.Key = "SetFocusCatalogExplorerCmd";
			this.SetFocusCatalogExplorerCmd1.Name = "SetFocusCatalogExplorerCmd1";
			this.SetFocusCatalogExplorerCmd1.Text = "Set Focus to the &Catalog Explorer";
			// 
			// SetFocusErrorListCmd1
			// 
			this.SetFocusErrorListCmd1.Key = "SetFocusErrorListCmd";
			this.SetFocusErrorListCmd1.Name = "SetFocusErrorListCmd1";
			this.SetFocusErrorListCmd1.Text = "Set Focus to the &Error List Pane";
			// 
			// SetFocusApplicationOutputCmd1
			// 
			this.SetFocusApplicationOutputCmd1.Key = "SetFocusApplicationOutputCmd";
			this.SetFocusApplicationOutputCmd1.Name = "SetFocusApplicationOutputCmd1";
			this.SetFocusApplicationOutputCmd1.Text = "Set Focus to the &Application Output Pane";
			// 
			// SetFocusActionSuggestionsCmd1
			// 
			this.SetFocusActionSuggestionsCmd1.Key = "SetFocusActionSuggestionsCmd";
			this.SetFocusActionSuggestionsCmd1.Name = "SetFocusActionSuggestionsCmd1";
			// 
			// ShowHomeTabCmd1
			// 
			this.ShowHomeTabCmd1.Key = "ShowHomeTabCmd";
			this.ShowHomeTabCmd1.Name = "ShowHomeTabCmd1";
			// 
			// ShowTemplateBindingsViewer1
			// 
			this.ShowTemplateBindingsViewer1.Key = "ShowTemplateBindingsViewerCmd";
			this.ShowTemplateBindingsViewer1.Name = "ShowTemplateBindingsViewer1";
			this.ShowTemplateBindingsViewer1.ToolTipText = "Show the &TemplateBindings viewer";
			// 
			// OpenBulkElementSettingManipulatorCmd3
			// 
			this.OpenBulkElementSettingManipulatorCmd3.Key = "OpenBulkElementSettingManipulatorCmd";
			this.OpenBulkElementSettingManipulatorCmd3.Name = "OpenBulkElementSettingManipulatorCmd3";
			// 
			// Separator1
			// 
			this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator1.Key = "Separator";
			this.Separator1.Name = "Separator1";
			// 
			// CloseTabCmd1
			// 
			this.CloseTabCmd1.Key = "CloseActiveTabCmd";
			this.CloseTabCmd1.Name = "CloseTabCmd1";
			this.CloseTabCmd1.Text = "&Close Active Tab";
			// 
			// CloseAllButActiveTabCmd1
			// 
			this.CloseAllButActiveTabCmd1.Key = "CloseAllButActiveTabCmd";
			this.CloseAllButActiveTabCmd1.Name = "CloseAllButActiveTabCmd1";
			this.CloseAllButActiveTabCmd1.Text = "Close All &Open Tabs Except Active Tab";
			// 
			// CloseAllTabsCmd1
			// 
			this.CloseAllTabsCmd1.Key = "CloseAllTabsCmd";
			this.CloseAllTabsCmd1.Name = "CloseAllTabsCmd1";
			this.CloseAllTabsCmd1.Text = "Close All Open &Tabs";
			// 
			// Separator6
			// 
			this.Separator6.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator6.Key = "Separator";
			this.Separator6.Name = "Separator6";
			// 
			// OpenTabsCommand1
			// 
			this.OpenTabsCommand1.Key = "OpenTabsCommand";
			this.OpenTabsCommand1.Name = "OpenTabsCommand1";
			this.OpenTabsCommand1.Text = "Open &windows";
			// 
			// OpenTabsCommand
			// 
			this.OpenTabsCommand.CommandType = Janus.Windows.UI.CommandBars.CommandType.MenuCommand;
			this.OpenTabsCommand.Key = "OpenTabsCommand";
			this.OpenTabsCommand.Name = "OpenTabsCommand";
			this.OpenTabsCommand.Text = "Open windows";
			// 
			// EditMenu
			// 
			this.EditMenu.CategoryName = "Edit";
			this.EditMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.UndoCmd1,
            this.RedoCmd1});
			this.EditMenu.Key = "EditMenu";
			this.EditMenu.Name = "EditMenu";
			this.EditMenu.Text = "&Edit";
			// 
			// UndoCmd1
			// 
			this.UndoCmd1.Key = "UndoCmd";
			this.UndoCmd1.Name = "UndoCmd1";
			this.UndoCmd1.Text = "&Undo";
			// 
			// RedoCmd1
			// 
			this.RedoCmd1.Key = "RedoCmd";
			this.RedoCmd1.Name = "RedoCmd1";
			this.RedoCmd1.Text = "&Redo";
			// 
			// NewEntityCmd
			// 
			this.NewEntityCmd.CategoryName = "Project";
			this.NewEntityCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("NewEntityCmd.Image")));
			this.NewEntityCmd.Key = "NewEntityCmd";
			this.NewEntityCmd.Name = "NewEntityCmd";
			this.NewEntityCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlShiftE;
			this.NewEntityCmd.Text = "New Entity...";
			this.NewEntityCmd.ToolTipText = "Create a new entity";
			// 
			// ProjectMenu
			// 
			this.ProjectMenu.CategoryName = "Project";
			this.ProjectMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ProjectNewMenu1,
            this.Separator13,
            this.SwitchTargetFrameworkCmd1,
            this.TEST_OpenQuickModel1,
            this.ElementSearchCmd2,
            this.OpenBulkElementSettingManipulatorCmd1,
            this.Separator9,
            this.OpenGeneralEntityEditorCmd1,
            this.OpenGeneralValueTypeEditorCmd1,
            this.OpenGeneralTypedViewEditorCmd1,
            this.OpenGeneralTypedListEditorCmd1,
            this.OpenGeneralSPCallEditorCmd1,
            this.OpenGeneralTvfCallEditorCmd1,
            this.Separator3,
            this.AddMetaDataFromDatabaseCmd1,
            this.AddMetaDataStorageForDatabaseCmd1,
            this.Separator20,
            this.ExportMetaDataAsCreateScriptCmd1,
            this.ExportMetaDataAsUpdateScriptCmd1,
            this.Separator21,
            this.AutoMapUnmappedEntitiesCmd1,
            this.AutoMapUnmappedEntityFieldsCmd1,
            this.Separator11,
            this.VerifyCmd1,
            this.ValidateAndAdjustMetaDataCmd1,
            this.Separator12,
            this.GenerateSourceCodeCmd1,
            this.Separator10,
            this.ProjectPropertiesCmd1});
			this.ProjectMenu.Key = "ProjectMenu";
			this.ProjectMenu.Name = "ProjectMenu";
			this.ProjectMenu.Text = "&Project";
			// 
			// ProjectNewMenu1
			// 
			this.ProjectNewMenu1.Key = "ProjectNewMenu";
			this.ProjectNewMenu1.Name = "ProjectNewMenu1";
			// 
			// Separator13
			// 
			this.Separator13.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator13.Key = "Separator";
			this.Separator13.Name = "Separator13";
			// 
			// SwitchTargetFrameworkCmd1
			// 
			this.SwitchTargetFrameworkCmd1.Key = "SwitchTargetFrameworkCmd";
			this.SwitchTargetFrameworkCmd1.Name = "SwitchTargetFrameworkCmd1";
			this.SwitchTargetFrameworkCmd1.Text = "Switch &Target Framework...";
			// 
			// TEST_OpenQuickModel1
			// 
			this.TEST_OpenQuickModel1.Key = "OpenQuickModelCmd";
			this.TEST_OpenQuickModel1.Name = "TEST_OpenQuickModel1";
			this.TEST_OpenQuickModel1.Text = "&Quick Model Editor...";
			// 
			// ElementSearchCmd2
			// 
			this.ElementSearchCmd2.Key = "ElementSearchCmd";
			this.ElementSearchCmd2.Name = "ElementSearchCmd2";
			// 
			// OpenBulkElementSettingManipulatorCmd1
			// 
			this.OpenBulkElementSettingManipulatorCmd1.Key = "OpenBulkElementSettingManipulatorCmd";
			this.OpenBulkElementSettingManipulatorCmd1.Name = "OpenBulkElementSettingManipulatorCmd1";
			// 
			// Separator9
			// 
			this.Separator9.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator9.Key = "Separator";
			this.Separator9.Name = "Separator9";
			// 
			// OpenGeneralEntityEditorCmd1
			// 
			this.OpenGeneralEntityEditorCmd1.Key = "OpenGeneralEntityEditorCmd";
			this.OpenGeneralEntityEditorCmd1.Name = "OpenGeneralEntityEditorCmd1";
			// 
			// OpenGeneralTypedViewEditorCmd1
			// 
			this.OpenGeneralTypedViewEditorCmd1.Key = "OpenGeneralTypedViewEditorCmd";
			this.OpenGeneralTypedViewEditorCmd1.Name = "OpenGeneralTypedViewEditorCmd1";
			// 
			// Separator3
			// 
			this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator3.Key = "Separator";
			this.Separator3.Name = "Separator3";
			// 
			// AddMetaDataFromDatabaseCmd1
			// 
			this.AddMetaDataFromDatabaseCmd1.Key = "AddMetaDataFromDatabaseCmd";
			this.AddMetaDataFromDatabaseCmd1.Name = "AddMetaDataFromDatabaseCmd1";
			this.AddMetaDataFromDatabaseCmd1.Text = "Add &Relational Model Data from a Database...";
			// 
			// AddMetaDataStorageForDatabaseCmd1
			// 
			this.AddMetaDataStorageForDatabaseCmd1.Key = "AddMetaDataStorageForDatabaseCmd";
			this.AddMetaDataStorageForDatabaseCmd1.Name = "AddMetaDataStorageForDatabaseCmd1";
			this.AddMetaDataStorageForDatabaseCmd1.Text = "Add Relational Model Data St&orage for a Database...";
			// 
			// Separator20
			// 
			this.Separator20.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator20.Key = "Separator";
			this.Separator20.Name = "Separator20";
			// 
			// ExportMetaDataAsCreateScriptCmd1
			// 
			this.ExportMetaDataAsCreateScriptCmd1.Key = "ExportMetaDataAsCreateScriptCmd";
			this.ExportMetaDataAsCreateScriptCmd1.Name = "ExportMetaDataAsCreateScriptCmd1";
			this.ExportMetaDataAsCreateScriptCmd1.Text = "Generate Database Schema &Create Script (DDL SQL)...";
			// 
			// ExportMetaDataAsUpdateScriptCmd1
			// 
			this.ExportMetaDataAsUpdateScriptCmd1.Key = "ExportMetaDataAsUpdateScriptCmd";
			this.ExportMetaDataAsUpdateScriptCmd1.Name = "ExportMetaDataAsUpdateScriptCmd1";
			this.ExportMetaDataAsUpdateScriptCmd1.Text = "Generate Database Schema &Update Script (DDL SQL)...";
			// 
			// Separator21
			// 
			this.Separator21.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator21.Key = "Separator";
			this.Separator21.Name = "Separator21";
			// 
			// AutoMapUnmappedEntitiesCmd1
			// 
			this.AutoMapUnmappedEntitiesCmd1.Key = "AutoMapUnmappedEntitiesCmd";
			this.AutoMapUnmappedEntitiesCmd1.Name = "AutoMapUnmappedEntitiesCmd1";
			this.AutoMapUnmappedEntitiesCmd1.Text = "Auto-map Unmapped &Entities";
			// 
			// AutoMapUnmappedEntityFieldsCmd1
			// 
			this.AutoMapUnmappedEntityFieldsCmd1.Key = "AutoMapUnmappedEntityFieldsCmd";
			this.AutoMapUnmappedEntityFieldsCmd1.Name = "AutoMapUnmappedEntityFieldsCmd1";
			this.AutoMapUnmappedEntityFieldsCmd1.Text = "Auto-map Unmapped Entity &Fields";
			// 
			// Separator11
			// 
			this.Separator11.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator11.Key = "Separator";
			this.Separator11.Name = "Separator11";
			// 
			// VerifyCmd1
			// 
			this.VerifyCmd1.Key = "ValidateCmd";
			this.VerifyCmd1.Name = "VerifyCmd1";
			// 
			// ValidateAndAdjustMetaDataCmd1
			// 
			this.ValidateAndAdjustMetaDataCmd1.Key = "ValidateAndAdjustMetaDataCmd";
			this.ValidateAndAdjustMetaDataCmd1.Name = "ValidateAndAdjustMetaDataCmd1";
			// 
			// Separator12
			// 
			this.Separator12.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator12.Key = "Separator";
			this.Separator12.Name = "Separator12";
			// 
			// GenerateSourceCodeCmd1
			// 
			this.GenerateSourceCodeCmd1.Key = "GenerateSourceCodeCmd";
			this.GenerateSourceCodeCmd1.Name = "GenerateSourceCodeCmd1";
			this.GenerateSourceCodeCmd1.Text = "&Generate Source-code...";
			// 
			// Separator10
			// 
			this.Separator10.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator10.Key = "Separator";
			this.Separator10.Name = "Separator10";
			// 
			// ProjectPropertiesCmd1
			// 
			this.ProjectPropertiesCmd1.Key = "ProjectSettingsCmd";
			this.ProjectPropertiesCmd1.Name = "ProjectPropertiesCmd1";
			this.ProjectPropertiesCmd1.Text = "Sett&ings...";
			// 
			// NewValueTypeCmd
			// 
			this.NewValueTypeCmd.CategoryName = "Project";
			this.NewValueTypeCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("NewValueTypeCmd.Image")));
			this.NewValueTypeCmd.Key = "NewValueTypeCmd";
			this.NewValueTypeCmd.Name = "NewValueTypeCmd";
			this.NewValueTypeCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlShiftT;
			this.NewValueTypeCmd.Text = "New ValueType...";
			this.NewValueTypeCmd.ToolTipText = "Create a new value type";
			// 
			// ProjectNewMenu
			// 
			this.ProjectNewMenu.CategoryName = "Project";
			this.ProjectNewMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.NewEntityCmd1,
            this.NewValueTypeCmd1,
            this.NewNormalRelationshipCmd1,
            this.NewManyToManyRelationshipCmd1,
            this.NewModelViewCmd1});
			this.ProjectNewMenu.Key = "ProjectNewMenu";
			this.ProjectNewMenu.Name = "ProjectNewMenu";
			this.ProjectNewMenu.Text = "&New";
			// 
			// NewEntityCmd1
			// 
			this.NewEntityCmd1.Key = "NewEntityCmd";
			this.NewEntityCmd1.Name = "NewEntityCmd1";
			this.NewEntityCmd1.Text = "&Entity...";
			// 
			// NewValueTypeCmd1
			// 
			this.NewValueTypeCmd1.Key = "NewValueTypeCmd";
			this.NewValueTypeCmd1.Name = "NewValueTypeCmd1";
			this.NewValueTypeCmd1.Text = "&ValueType...";
			// 
			// NewNormalRelationshipCmd1
			// 
			this.NewNormalRelationshipCmd1.Key = "NewNormalRelationshipCmd";
			this.NewNormalRelationshipCmd1.Name = "NewNormalRelationshipCmd1";
			this.NewNormalRelationshipCmd1.Text = "&Normal Relationship...";
			// 
			// NewManyToManyRelationshipCmd1
			// 
			this.NewManyToManyRelationshipCmd1.Key = "NewManyToManyRelationshipCmd";
			this.NewManyToManyRelationshipCmd1.Name = "NewManyToManyRelationshipCmd1";
			this.NewManyToManyRelationshipCmd1.Text = "&Many-to-Many Relationship...";
			// 
			// NewModelViewCmd1
			// 
			this.NewModelViewCmd1.Key = "NewModelViewCmd";
			this.NewModelViewCmd1.Name = "NewModelViewCmd1";
			this.NewModelViewCmd1.Text = "M&odel View...";
			// 
			// SetFocusProjectExplorerCmd
			// 
			this.SetFocusProjectExplorerCmd.CategoryName = "Window";
			this.SetFocusProjectExplorerCmd.Key = "SetFocusProjectExplorerCmd";
			this.SetFocusProjectExplorerCmd.Name = "SetFocusProjectExplorerCmd";
			this.SetFocusProjectExplorerCmd.Shortcut = global::System.Windows.Forms.Shortcut.F8;
			this.SetFocusProjectExplorerCmd.Text = "Set Focus to the Project Explorer";
			// 
			// SetFocusApplicationOutputCmd
			// 
			this.SetFocusApplicationOutputCmd.CategoryName = "Window";
			this.SetFocusApplicationOutputCmd.Key = "SetFocusApplicationOutputCmd";
			this.SetFocusApplicationOutputCmd.Name = "SetFocusApplicationOutputCmd";
			this.SetFocusApplicationOutputCmd.Shortcut = global::System.Windows.Forms.Shortcut.F11;
			this.SetFocusApplicationOutputCmd.Text = "Set Focus to the Application Output Pane";
			// 
			// UndoCmd
			// 
			this.UndoCmd.CategoryName = "Edit";
			this.UndoCmd.Enabled = Janus.Windows.UI.InheritableBoolean.False;
			this.UndoCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("UndoCmd.Image")));
			this.UndoCmd.ImageIndex = 0;
			this.UndoCmd.Key = "UndoCmd";
			this.UndoCmd.Name = "UndoCmd";
			this.UndoCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlShiftZ;
			this.UndoCmd.Text = "Undo";
			this.UndoCmd.ToolTipText = "Undo";
			// 
			// RedoCmd
			// 
			this.RedoCmd.CategoryName = "Edit";
			this.RedoCmd.Enabled = Janus.Windows.UI.InheritableBoolean.False;
			this.RedoCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("RedoCmd.Image")));
			this.RedoCmd.Key = "RedoCmd";
			this.RedoCmd.Name = "RedoCmd";
			this.RedoCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlShiftY;
			this.RedoCmd.Text = "Redo";
			this.RedoCmd.ToolTipText = "Redo";
			// 
			// NewNormalRelationshipCmd
			// 
			this.NewNormalRelationshipCmd.CategoryName = "Project";
			this.NewNormalRelationshipCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("NewNormalRelationshipCmd.Image")));
			this.NewNormalRelationshipCmd.Key = "NewNormalRelationshipCmd";
			this.NewNormalRelationshipCmd.Name = "NewNormalRelationshipCmd";
			this.NewNormalRelationshipCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlShiftN;
			this.NewNormalRelationshipCmd.Text = "New Normal Relationship...";
			this.NewNormalRelationshipCmd.ToolTipText = "Create a new normal relationship";
			// 
			// NewManyToManyRelationshipCmd
			// 
			this.NewManyToManyRelationshipCmd.CategoryName = "Project";
			this.NewManyToManyRelationshipCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("NewManyToManyRelationshipCmd.Image")));
			this.NewManyToManyRelationshipCmd.Key = "NewManyToManyRelationshipCmd";
			this.NewManyToManyRelationshipCmd.Name = "NewManyToManyRelationshipCmd";
			this.NewManyToManyRelationshipCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlShiftM;
			this.NewManyToManyRelationshipCmd.Text = "New Many-to-Many Relationship...";
			this.NewManyToManyRelationshipCmd.ToolTipText = "Create a new Many to Many relationship";
			// 
			// PreferencesCmd
			// 
			this.PreferencesCmd.CategoryName = "File";
			this.PreferencesCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("PreferencesCmd.Image")));
			this.PreferencesCmd.Key = "PreferencesCmd";
			this.PreferencesCmd.Name = "PreferencesCmd";
			this.PreferencesCmd.Text = "Pre&ferences...";
			// 
			// ProjectSettingsCmd
			// 
			this.ProjectSettingsCmd.CategoryName = "Project";
			this.ProjectSettingsCmd.Key = "ProjectSettingsCmd";
			this.ProjectSettingsCmd.Name = "ProjectSettingsCmd";
			this.ProjectSettingsCmd.Text = "Settings...";
			// 
			// OpenProjectCmd
			// 
			this.OpenProjectCmd.CategoryName = "File";
			this.OpenProjectCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("OpenProjectCmd.Image")));
			this.OpenProjectCmd.Key = "OpenProjectCmd";
			this.OpenProjectCmd.Name = "OpenProjectCmd";
			this.OpenProjectCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlO;
			this.OpenProjectCmd.Text = "&Open Project...";
			this.OpenProjectCmd.ToolTipText = "Open GalbeRa Project";
			// 
			// SaveProjectCmd
			// 
			this.SaveProjectCmd.CategoryName = "File";
			this.SaveProjectCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("SaveProjectCmd.Image")));
			this.SaveProjectCmd.Key = "SaveProjectCmd";
			this.SaveProjectCmd.Name = "SaveProjectCmd";
			this.SaveProjectCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlS;
			this.SaveProjectCmd.Text = "&Save Project";
			this.SaveProjectCmd.ToolTipText = "Save Current Opened Project";
			// 
			// SaveProjectAsCmd
			// 
			this.SaveProjectAsCmd.CategoryName = "File";
			this.SaveProjectAsCmd.Key = "SaveProjectAsCmd";
			this.SaveProjectAsCmd.Name = "SaveProjectAsCmd";
			this.SaveProjectAsCmd.Text = "Save Project &As...";
			// 
			// CloseProjectCmd
			// 
			this.CloseProjectCmd.CategoryName = "File";
			this.CloseProjectCmd.Key = "CloseProjectCmd";
			this.CloseProjectCmd.Name = "CloseProjectCmd";
			this.CloseProjectCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlQ;
			this.CloseProjectCmd.Text = "&Close Project";
			// 
			// RecentProjectsMenu
			// 
			this.RecentProjectsMenu.CategoryName = "File";
			this.RecentProjectsMenu.Key = "RecentProjectsMenu";
			this.RecentProjectsMenu.Name = "RecentProjectsMenu";
			this.RecentProjectsMenu.Text = "&Recent Projects...";
			// 
			// ExitCmd
			// 
			this.ExitCmd.CategoryName = "File";
			this.ExitCmd.Key = "ExitCmd";
			this.ExitCmd.Name = "ExitCmd";
			this.ExitCmd.Shortcut = global::System.Windows.Forms.Shortcut.AltF4;
			this.ExitCmd.Text = "E&xit";
			// 
			// CloseActiveTabCmd
			// 
			this.CloseActiveTabCmd.CategoryName = "Window";
			this.CloseActiveTabCmd.Key = "CloseActiveTabCmd";
			this.CloseActiveTabCmd.Name = "CloseActiveTabCmd";
			this.CloseActiveTabCmd.Shortcut = global::System.Windows.Forms.Shortcut.CtrlF4;
			this.CloseActiveTabCmd.Text = "Close Active Tab";
			// 
			// CloseAllTabsCmd
			// 
			this.CloseAllTabsCmd.CategoryName = "Window";
			this.CloseAllTabsCmd.Key = "CloseAllTabsCmd";
			this.CloseAllTabsCmd.Name = "CloseAllTabsCmd";
			this.CloseAllTabsCmd.Text = "Close All Open Tabs";
			// 
			// BindDesignerEventsCmd
			// 
			this.BindDesignerEventsCmd.Key = "BindDesignerEventsCmd";
			this.BindDesignerEventsCmd.Name = "BindDesignerEventsCmd";
			this.BindDesignerEventsCmd.Text = "Bind Designer Events to Plug-ins...";
			// 
			// ToolsMenu
			// 
			this.ToolsMenu.CategoryName = "Tools";
			this.ToolsMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ViewAvailableExternalTypesCmd1,
            this.BindDesignerEventsCmd1,
            this.OpenTestRunnerPluginCmd1,
            this.Separator17,
            this.RefreshCodeGenerationMetaDataCmd2});
			this.ToolsMenu.Key = "ToolsMenu";
			this.ToolsMenu.Name = "ToolsMenu";
			this.ToolsMenu.Text = "&Tools";
			// 
			// ViewAvailableExternalTypesCmd1
			// 
			this.ViewAvailableExternalTypesCmd1.Key = "ViewAvailableExternalTypesCmd";
			this.ViewAvailableExternalTypesCmd1.Name = "ViewAvailableExternalTypesCmd1";
			// 
			// BindDesignerEventsCmd1
			// 
			this.BindDesignerEventsCmd1.Key = "BindDesignerEventsCmd";
			this.BindDesignerEventsCmd1.Name = "BindDesignerEventsCmd1";
			this.BindDesignerEventsCmd1.Text = "Bind &Designer Events to Plug-ins...";
			// 
			// OpenTestRunnerPluginCmd1
			// 
			this.OpenTestRunnerPluginCmd1.Key = "OpenTestRunnerPluginCmd";
			this.OpenTestRunnerPluginCmd1.Name = "OpenTestRunnerPluginCmd1";
			// 
			// Separator17
			// 
			this.Separator17.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator17.Key = "Separator";
			this.Separator17.Name = "Separator17";
			// 
			// RefreshCodeGenerationMetaDataCmd2
			// 
			this.RefreshCodeGenerationMetaDataCmd2.Key = "RefreshCodeGenerationMetaDataCmd";
			this.RefreshCodeGenerationMetaDataCmd2.Name = "RefreshCodeGenerationMetaDataCmd2";
			this.RefreshCodeGenerationMetaDataCmd2.Text = "&Refresh Code Generation Meta-data";
			// 
			// AddMetaDataFromDatabaseCmd
			// 
			this.AddMetaDataFromDatabaseCmd.CategoryName = "Project";
			this.AddMetaDataFromDatabaseCmd.Key = "AddMetaDataFromDatabaseCmd";
			this.AddMetaDataFromDatabaseCmd.Name = "AddMetaDataFromDatabaseCmd";
			this.AddMetaDataFromDatabaseCmd.Text = "Add Relational Model Data from a Database...";
			// 
			// ValidateCmd
			// 
			this.ValidateCmd.CategoryName = "Project";
			this.ValidateCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("ValidateCmd.Image")));
			this.ValidateCmd.Key = "ValidateCmd";
			this.ValidateCmd.Name = "ValidateCmd";
			this.ValidateCmd.Text = "&Validate";
			this.ValidateCmd.ToolTipText = "Validate entity model and mappings";
			// 
			// ValidateAndAdjustMetaDataCmd
			// 
			this.ValidateAndAdjustMetaDataCmd.CategoryName = "Project";
			this.ValidateAndAdjustMetaDataCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("ValidateAndAdjustMetaDataCmd.Image")));
			this.ValidateAndAdjustMetaDataCmd.Key = "ValidateAndAdjustMetaDataCmd";
			this.ValidateAndAdjustMetaDataCmd.Name = "ValidateAndAdjustMetaDataCmd";
			this.ValidateAndAdjustMetaDataCmd.Text = "Validate and &Adjust Relational Model Data";
			this.ValidateAndAdjustMetaDataCmd.ToolTipText = "Validate model and mappings and adjust relational model data";
			// 
			// ShowTemplateBindingsViewerCmd
			// 
			this.ShowTemplateBindingsViewerCmd.CategoryName = "Window";
			this.ShowTemplateBindingsViewerCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("ShowTemplateBindingsViewerCmd.Image")));
			this.ShowTemplateBindingsViewerCmd.Key = "ShowTemplateBindingsViewerCmd";
			this.ShowTemplateBindingsViewerCmd.Name = "ShowTemplateBindingsViewerCmd";
			this.ShowTemplateBindingsViewerCmd.Text = "Show Template Bindings Viewer";
			this.ShowTemplateBindingsViewerCmd.ToolTipText = "Show the Template Bindings viewer";
			// 
			// SwitchTargetFrameworkCmd
			// 
			this.SwitchTargetFrameworkCmd.CategoryName = "Project";
			this.SwitchTargetFrameworkCmd.Key = "SwitchTargetFrameworkCmd";
			this.SwitchTargetFrameworkCmd.Name = "SwitchTargetFrameworkCmd";
			this.SwitchTargetFrameworkCmd.Text = "Switch Target Framework...";
			// 
			// GenerateSourceCodeCmd
			// 
			this.GenerateSourceCodeCmd.CategoryName = "Project";
			this.GenerateSourceCodeCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("GenerateSourceCodeCmd.Image")));
			this.GenerateSourceCodeCmd.Key = "GenerateSourceCodeCmd";
			this.GenerateSourceCodeCmd.Name = "GenerateSourceCodeCmd";
			this.GenerateSourceCodeCmd.Shortcut = global::System.Windows.Forms.Shortcut.F7;
			this.GenerateSourceCodeCmd.Text = "Generate Source-code...";
			this.GenerateSourceCodeCmd.ToolTipText = "Generate source code from the project";
			// 
			// SaveAllEditedFilesCmd
			// 
			this.SaveAllEditedFilesCmd.CategoryName = "File";
			this.SaveAllEditedFilesCmd.Enabled = Janus.Windows.UI.InheritableBoolean.False;
			this.SaveAllEditedFilesCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("SaveAllEditedFilesCmd.Image")));
			this.SaveAllEditedFilesCmd.Key = "SaveAllEditedFilesCmd";
			this.SaveAllEditedFilesCmd.Name = "SaveAllEditedFilesCmd";
			this.SaveAllEditedFilesCmd.Text = "Save All &Edited Text / Template Files";
			this.SaveAllEditedFilesCmd.ToolTipText = "Saves all edited text / template files open in text editors";
			// 
			// ViewAvailableExternalTypesCmd
			// 
			this.ViewAvailableExternalTypesCmd.CategoryName = "Tools";
			this.ViewAvailableExternalTypesCmd.Key = "ViewAvailableExternalTypesCmd";
			this.ViewAvailableExternalTypesCmd.Name = "ViewAvailableExternalTypesCmd";
			this.ViewAvailableExternalTypesCmd.Text = "View Loaded External Types...";
			// 
			// ElementSearchCmd
			// 
			this.ElementSearchCmd.CategoryName = "Project";
			this.ElementSearchCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("ElementSearchCmd.Image")));
			this.ElementSearchCmd.Key = "ElementSearchCmd";
			this.ElementSearchCmd.Name = "ElementSearchCmd";
			this.ElementSearchCmd.Text = "&Search for Elements...";
			this.ElementSearchCmd.ToolTipText = "Open the Search to search for elements in the project";
			// 
			// AutoMapUnmappedEntitiesCmd
			// 
			this.AutoMapUnmappedEntitiesCmd.CategoryName = "Project";
			this.AutoMapUnmappedEntitiesCmd.Key = "AutoMapUnmappedEntitiesCmd";
			this.AutoMapUnmappedEntitiesCmd.Name = "AutoMapUnmappedEntitiesCmd";
			this.AutoMapUnmappedEntitiesCmd.Text = "Auto-map Unmapped Entities";
			// 
			// AutoMapUnmappedEntityFieldsCmd
			// 
			this.AutoMapUnmappedEntityFieldsCmd.CategoryName = "Project";
			this.AutoMapUnmappedEntityFieldsCmd.Key = "AutoMapUnmappedEntityFieldsCmd";
			this.AutoMapUnmappedEntityFieldsCmd.Name = "AutoMapUnmappedEntityFieldsCmd";
			this.AutoMapUnmappedEntityFieldsCmd.Text = "Auto-map Unmapped Entity Fields";
			// 
			// NewModelViewCmd
			// 
			this.NewModelViewCmd.CategoryName = "Project";
			this.NewModelViewCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("NewModelViewCmd.Image")));
			this.NewModelViewCmd.Key = "NewModelViewCmd";
			this.NewModelViewCmd.Name = "NewModelViewCmd";
			this.NewModelViewCmd.Text = "New Model View...";
			this.NewModelViewCmd.ToolTipText = "Create a new model view";
			// 
			// OpenQuickModelCmd
			// 
			this.OpenQuickModelCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("OpenQuickModelCmd.Image")));
			this.OpenQuickModelCmd.Key = "OpenQuickModelCmd";
			this.OpenQuickModelCmd.Name = "OpenQuickModelCmd";
			this.OpenQuickModelCmd.Text = "Quick Model Editor...";
			this.OpenQuickModelCmd.ToolTipText = "Open the Quick Model editor";
			// 
			// RefreshCodeGenerationMetaDataCmd
			// 
			this.RefreshCodeGenerationMetaDataCmd.CategoryName = "Tools";
			this.RefreshCodeGenerationMetaDataCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("RefreshCodeGenerationMetaDataCmd.Image")));
			this.RefreshCodeGenerationMetaDataCmd.Key = "RefreshCodeGenerationMetaDataCmd";
			this.RefreshCodeGenerationMetaDataCmd.Name = "RefreshCodeGenerationMetaDataCmd";
			this.RefreshCodeGenerationMetaDataCmd.Text = "Refresh Code Generation Meta-data";
			this.RefreshCodeGenerationMetaDataCmd.ToolTipText = "Refreshes the code generation meta-data.";
			// 
			// _tabContextMoveToPreviousTabGroupCmd
			// 
			this._tabContextMoveToPreviousTabGroupCmd.CategoryName = "TabContextMenu";
			this._tabContextMoveToPreviousTabGroupCmd.Key = "TabContextMoveToPreviousTabGroupCmd";
			this._tabContextMoveToPreviousTabGroupCmd.Name = "_tabContextMoveToPreviousTabGroupCmd";
			this._tabContextMoveToPreviousTabGroupCmd.Text = "Move to Previous Tab Group";
			// 
			// _tabContextMoveToNextTabGroupCmd
			// 
			this._tabContextMoveToNextTabGroupCmd.Key = "TabContextMoveToNextTabGroupCmd";
			this._tabContextMoveToNextTabGroupCmd.Name = "_tabContextMoveToNextTabGroupCmd";
			this._tabContextMoveToNextTabGroupCmd.Text = "Move to Next Tab Group";
			// 
			// _tabContextNewHorizontalTabGroupCmd
			// 
			this._tabContextNewHorizontalTabGroupCmd.CategoryName = "TabContextMenu";
			this._tabContextNewHorizontalTabGroupCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("_tabContextNewHorizontalTabGroupCmd.Image")));
			this._tabContextNewHorizontalTabGroupCmd.Key = "TabContextNewHorizontalTabGroupCmd";
			this._tabContextNewHorizontalTabGroupCmd.Name = "_tabContextNewHorizontalTabGroupCmd";
			this._tabContextNewHorizontalTabGroupCmd.Text = "New Horizontal Tab Group";
			// 
			// _tabContextNewVerticalTabGroupCmd
			// 
			this._tabContextNewVerticalTabGroupCmd.CategoryName = "TabContextMenu";
			this._tabContextNewVerticalTabGroupCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("_tabContextNewVerticalTabGroupCmd.Image")));
			this._tabContextNewVerticalTabGroupCmd.Key = "TabContextNewVerticalTabGroupCmd";
			this._tabContextNewVerticalTabGroupCmd.Name = "_tabContextNewVerticalTabGroupCmd";
			this._tabContextNewVerticalTabGroupCmd.Text = "New Vertical Tab Group";
			// 
			// _tabContextCloseCmd
			// 
			this._tabContextCloseCmd.CategoryName = "TabContextMenu";
			this._tabContextCloseCmd.Key = "TabContextCloseCmd";
			this._tabContextCloseCmd.Name = "_tabContextCloseCmd";
			this._tabContextCloseCmd.Text = "Close";
			// 
			// _tabContextCloseAllButThisCmd
			// 
			this._tabContextCloseAllButThisCmd.CategoryName = "TabContextMenu";
			this._tabContextCloseAllButThisCmd.Key = "TabContextCloseAllButThisCmd";
			this._tabContextCloseAllButThisCmd.Name = "_tabContextCloseAllButThisCmd";
			this._tabContextCloseAllButThisCmd.Text = "Close All But This";
			// 
			// _tabContextCloseAllCmd
			// 
			this._tabContextCloseAllCmd.CategoryName = "TabContextMenu";
			this._tabContextCloseAllCmd.Key = "TabContextCloseAllCmd";
			this._tabContextCloseAllCmd.Name = "_tabContextCloseAllCmd";
			this._tabContextCloseAllCmd.Text = "Close All";
			// 
			// AddMetaDataStorageForDatabaseCmd
			// 
			this.AddMetaDataStorageForDatabaseCmd.CategoryName = "Project";
			this.AddMetaDataStorageForDatabaseCmd.Key = "AddMetaDataStorageForDatabaseCmd";
			this.AddMetaDataStorageForDatabaseCmd.Name = "AddMetaDataStorageForDatabaseCmd";
			this.AddMetaDataStorageForDatabaseCmd.Text = "Add Relational Model Data Storage for a Database...";
			// 
			// ExportMetaDataAsCreateScriptCmd
			// 
			this.ExportMetaDataAsCreateScriptCmd.CategoryName = "Project";
			this.ExportMetaDataAsCreateScriptCmd.Key = "ExportMetaDataAsCreateScriptCmd";
			this.ExportMetaDataAsCreateScriptCmd.Name = "ExportMetaDataAsCreateScriptCmd";
			this.ExportMetaDataAsCreateScriptCmd.Text = "Generate Database Schema Create Script (DDL SQL)...";
			// 
			// ExportMetaDataAsUpdateScriptCmd
			// 
			this.ExportMetaDataAsUpdateScriptCmd.CategoryName = "Project";
			this.ExportMetaDataAsUpdateScriptCmd.Key = "ExportMetaDataAsUpdateScriptCmd";
			this.ExportMetaDataAsUpdateScriptCmd.Name = "ExportMetaDataAsUpdateScriptCmd";
			this.ExportMetaDataAsUpdateScriptCmd.Text = "Generate Database Schema Update Script (DDL SQL)...";
			// 
			// SetFocusCatalogExplorerCmd
			// 
			this.SetFocusCatalogExplorerCmd.CategoryName = "Window";
			this.SetFocusCatalogExplorerCmd.Key = "SetFocusCatalogExplorerCmd";
			this.SetFocusCatalogExplorerCmd.Name = "SetFocusCatalogExplorerCmd";
			this.SetFocusCatalogExplorerCmd.Shortcut = global::System.Windows.Forms.Shortcut.F9;
			this.SetFocusCatalogExplorerCmd.Text = "Set Focus to the Catalog Explorer";
			// 
			// SetFocusErrorListCmd
			// 
			this.SetFocusErrorListCmd.CategoryName = "Window";
			this.SetFocusErrorListCmd.Key = "SetFocusErrorListCmd";
			this.SetFocusErrorListCmd.Name = "SetFocusErrorListCmd";
			this.SetFocusErrorListCmd.Shortcut = global::System.Windows.Forms.Shortcut.F10;
			this.SetFocusErrorListCmd.Text = "Set Focus to the Error List Pane";
			// 
			// HelpVisitEldeRiaComCmd
			// 
			this.HelpVisitEldeRiaComCmd.Key = "HelpVisitEldeRiaComCmd";
			this.HelpVisitEldeRiaComCmd.Name = "HelpVisitEldeRiaComCmd";
			this.HelpVisitEldeRiaComCmd.Text = "Visit EldeRia.example...";
			// 
			// HelpVisitSupportForumsCmd
			// 
			this.HelpVisitSupportForumsCmd.Key = "HelpVisitSupportForumsCmd";
			this.HelpVisitSupportForumsCmd.Name = "HelpVisitSupportForumsCmd";
			this.HelpVisitSupportForumsCmd.Text = "Visit GalbeRa Support Forums...";
			// 
			// OpenHelpInBrowserCmd
			// 
			this.OpenHelpInBrowserCmd.Key = "OpenHelpInBrowserCmd";
			this.OpenHelpInBrowserCmd.Name = "OpenHelpInBrowserCmd";
			this.OpenHelpInBrowserCmd.Text = "Open Designer Help in Browser ... ";
			// 
			// CloseAllButActiveTabCmd
			// 
			this.CloseAllButActiveTabCmd.CategoryName = "Window";
			this.CloseAllButActiveTabCmd.Key = "CloseAllButActiveTabCmd";
			this.CloseAllButActiveTabCmd.Name = "CloseAllButActiveTabCmd";
			this.CloseAllButActiveTabCmd.Text = "Close All Open Tabs Except Active Tab";
			// 
			// BuyLicenseCmd
			// 
			this.BuyLicenseCmd.CategoryName = "Tools";
			this.BuyLicenseCmd.Key = "BuyLicenseCmd";
			this.BuyLicenseCmd.Name = "BuyLicenseCmd";
			this.BuyLicenseCmd.Text = "Buy License...";
			// 
			// HelpVisitOnlineHelpCmd
			// 
			this.HelpVisitOnlineHelpCmd.Key = "HelpVisitOnlineHelpCmd";
			this.HelpVisitOnlineHelpCmd.Name = "HelpVisitOnlineHelpCmd";
			this.HelpVisitOnlineHelpCmd.Text = "Visit On-line &Documentation @ EldeRia.example";
			// 
			// ImportCmd
			// 
			this.ImportCmd.CategoryName = "File";
			this.ImportCmd.Key = "ImportCmd";
			this.ImportCmd.Name = "ImportCmd";
			this.ImportCmd.Text = "Import...";
			// 
			// ShowHomeTabCmd
			// 
			this.ShowHomeTabCmd.CategoryName = "Window";
			this.ShowHomeTabCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("ShowHomeTabCmd.Image")));
			this.ShowHomeTabCmd.Key = "ShowHomeTabCmd";
			this.ShowHomeTabCmd.Name = "ShowHomeTabCmd";
			this.ShowHomeTabCmd.Text = "Show Home Tab";
			this.ShowHomeTabCmd.ToolTipText = "Show / focus the Home tab";
			// 
			// OpenBulkElementSettingManipulatorCmd
			// 
			this.OpenBulkElementSettingManipulatorCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("OpenBulkElementSettingManipulatorCmd.Image")));
			this.OpenBulkElementSettingManipulatorCmd.Key = "OpenBulkElementSettingManipulatorCmd";
			this.OpenBulkElementSettingManipulatorCmd.Name = "OpenBulkElementSettingManipulatorCmd";
			this.OpenBulkElementSettingManipulatorCmd.Text = "Bulk Element Setting Manipulator...";
			this.OpenBulkElementSettingManipulatorCmd.ToolTipText = "Open the Bulk Element Setting Manipulator...";
			// 
			// SetFocusActionSuggestionsCmd
			// 
			this.SetFocusActionSuggestionsCmd.CategoryName = "Window";
			this.SetFocusActionSuggestionsCmd.Key = "SetFocusActionSuggestionsCmd";
			this.SetFocusActionSuggestionsCmd.Name = "SetFocusActionSuggestionsCmd";
			this.SetFocusActionSuggestionsCmd.Shortcut = global::System.Windows.Forms.Shortcut.F12;
			this.SetFocusActionSuggestionsCmd.Text = "Set Focus to the Action Suggestions Pane";
			// 
			// OpenTestRunnerPluginCmd
			// 
			this.OpenTestRunnerPluginCmd.CategoryName = "Tools";
			this.OpenTestRunnerPluginCmd.Key = "OpenTestRunnerPluginCmd";
			this.OpenTestRunnerPluginCmd.Name = "OpenTestRunnerPluginCmd";
			this.OpenTestRunnerPluginCmd.Text = "Open Test Runner Plug-in";
			this.OpenTestRunnerPluginCmd.Visible = Janus.Windows.UI.InheritableBoolean.False;
			// 
			// OpenGeneralEntityEditorCmd
			// 
			this.OpenGeneralEntityEditorCmd.CategoryName = "Project";
			this.OpenGeneralEntityEditorCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("OpenGeneralEntityEditorCmd.Image")));
			this.OpenGeneralEntityEditorCmd.Key = "OpenGeneralEntityEditorCmd";
			this.OpenGeneralEntityEditorCmd.Name = "OpenGeneralEntityEditorCmd";
			this.OpenGeneralEntityEditorCmd.Text = "General Entity Editor...";
			this.OpenGeneralEntityEditorCmd.ToolTipText = "Open the General Entity Editor";
			// 
			// OpenGeneralTypedViewEditorCmd
			// 
			this.OpenGeneralTypedViewEditorCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("OpenGeneralTypedViewEditorCmd.Image")));
			this.OpenGeneralTypedViewEditorCmd.Key = "OpenGeneralTypedViewEditorCmd";
			this.OpenGeneralTypedViewEditorCmd.Name = "OpenGeneralTypedViewEditorCmd";
			this.OpenGeneralTypedViewEditorCmd.Text = "General Typed View Editor...";
			this.OpenGeneralTypedViewEditorCmd.ToolTipText = "Open the General Typed View Editor";
			// 
			// _tabContextMenu
			// 
			this._tabContextMenu.CommandManager = this._commandManager;
			this._tabContextMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.TabContextCloseCmd1,
            this.TabContextCloseAllButThisCmd1,
            this.TabContextCloseAllCmd1,
            this.Separator18,
            this.TabContextNewHorizontalTabGroupCmd1,
            this.TabContextNewVerticalTabGroupCmd1,
            this.Separator19,
            this.TabContextMoveToPreviousTabGroupCmd1,
            this.TabContextMoveToNextTabGroupCmd1});
			this._tabContextMenu.Key = "TabContextMenu";
			// 
			// TabContextCloseCmd1
			// 
			this.TabContextCloseCmd1.Key = "TabContextCloseCmd";
			this.TabContextCloseCmd1.Name = "TabContextCloseCmd1";
			// 
			// TabContextCloseAllButThisCmd1
			// 
			this.TabContextCloseAllButThisCmd1.Key = "TabContextCloseAllButThisCmd";
			this.TabContextCloseAllButThisCmd1.Name = "TabContextCloseAllButThisCmd1";
			// 
			// TabContextCloseAllCmd1
			// 
			this.TabContextCloseAllCmd1.Key = "TabContextCloseAllCmd";
			this.TabContextCloseAllCmd1.Name = "TabContextCloseAllCmd1";
			// 
			// Separator18
			// 
			this.Separator18.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator18.Key = "Separator";
			this.Separator18.Name = "Separator18";
			// 
			// TabContextNewHorizontalTabGroupCmd1
			// 
			this.TabContextNewHorizontalTabGroupCmd1.Key = "TabContextNewHorizontalTabGroupCmd";
			this.TabContextNewHorizontalTabGroupCmd1.Name = "TabContextNewHorizontalTabGroupCmd1";
			// 
			// TabContextNewVerticalTabGroupCmd1
			// 
			this.TabContextNewVerticalTabGroupCmd1.Key = "TabContextNewVerticalTabGroupCmd";
			this.TabContextNewVerticalTabGroupCmd1.Name = "TabContextNewVerticalTabGroupCmd1";
			// 
			// Separator19
			// 
			this.Separator19.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator19.Key = "Separator";
			this.Separator19.Name = "Separator19";
			// 
			// TabContextMoveToPreviousTabGroupCmd1
			// 
			this.TabContextMoveToPreviousTabGroupCmd1.Key = "TabContextMoveToPreviousTabGroupCmd";
			this.TabContextMoveToPreviousTabGroupCmd1.Name = "TabContextMoveToPreviousTabGroupCmd1";
			// 
			// TabContextMoveToNextTabGroupCmd1
			// 
			this.TabContextMoveToNextTabGroupCmd1.Key = "TabContextMoveToNextTabGroupCmd";
			this.TabContextMoveToNextTabGroupCmd1.Name = "TabContextMoveToNextTabGroupCmd1";
			// 
			// LeftRebar1
			// 
			this.LeftRebar1.CommandManager = this._commandManager;
			this.LeftRebar1.Dock = global::System.Windows.Forms.DockStyle.Left;
			this.LeftRebar1.Location = new global::System.Drawing.Point(0, 26);
			this.LeftRebar1.Name = "LeftRebar1";
			this.LeftRebar1.Size = new global::System.Drawing.Size(0, 761);
			// 
			// RightRebar1
			// 
			this.RightRebar1.CommandManager = this._commandManager;
			this.RightRebar1.Dock = global::System.Windows.Forms.DockStyle.Right;
			this.RightRebar1.Location = new global::System.Drawing.Point(795, 26);
			this.RightRebar1.Name = "RightRebar1";
			this.RightRebar1.Size = new global::System.Drawing.Size(0, 761);
			// 
			// TopRebar1
			// 
			this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this._mainMenu,
            this._editButtonBar,
            this.uiCommandBar1});
			this.TopRebar1.CommandManager = this._commandManager;
			this.TopRebar1.Controls.Add(this._mainMenu);
			this.TopRebar1.Controls.Add(this._editButtonBar);
			this.TopRebar1.Controls.Add(this.uiCommandBar1);
			this.TopRebar1.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.TopRebar1.Location = new global::System.Drawing.Point(0, 0);
			this.TopRebar1.Name = "TopRebar1";
			this.TopRebar1.Size = new global::System.Drawing.Size(783, 54);
			// 
			// _mainStatusBar
			// 
			this._mainStatusBar.GripStyle = global::System.Windows.Forms.ToolStripGripStyle.Visible;
			this._mainStatusBar.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this._projectNameSBPanel,
            this._textEditorCaretPositionSBPanel,
            this._projectChangedSBPanel,
            this._copyRightSBPanel,
            this._resizeHolderSBPanel});
			this._mainStatusBar.Location = new global::System.Drawing.Point(0, 724);
			this._mainStatusBar.Name = "_mainStatusBar";
			this._mainStatusBar.Size = new global::System.Drawing.Size(783, 22);
			this._mainStatusBar.TabIndex = 9;
			// 
			// _projectNameSBPanel
			// 
			this._projectNameSBPanel.BorderSides = global::System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this._projectNameSBPanel.BorderStyle = global::System.Windows.Forms.Border3DStyle.Etched;
			this._projectNameSBPanel.MergeIndex = 0;
			this._projectNameSBPanel.Name = "_projectNameSBPanel";
			this._projectNameSBPanel.Size = new global::System.Drawing.Size(465, 17);
			this._projectNameSBPanel.Spring = true;
			this._projectNameSBPanel.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _textEditorCaretPositionSBPanel
			// 
			this._textEditorCaretPositionSBPanel.AutoSize = false;
			this._textEditorCaretPositionSBPanel.BorderSides = global::System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this._textEditorCaretPositionSBPanel.BorderStyle = global::System.Windows.Forms.Border3DStyle.Etched;
			this._textEditorCaretPositionSBPanel.MergeIndex = 0;
			this._textEditorCaretPositionSBPanel.Name = "_textEditorCaretPositionSBPanel";
			this._textEditorCaretPositionSBPanel.Size = new global::System.Drawing.Size(110, 17);
			this._textEditorCaretPositionSBPanel.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this._textEditorCaretPositionSBPanel.Visible = false;
			// 
			// _projectChangedSBPanel
			// 
			this._projectChangedSBPanel.BorderSides = global::System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this._projectChangedSBPanel.BorderStyle = global::System.Windows.Forms.Border3DStyle.Etched;
			this._projectChangedSBPanel.MergeIndex = 0;
			this._projectChangedSBPanel.Name = "_projectChangedSBPanel";
			this._projectChangedSBPanel.Size = new global::System.Drawing.Size(4, 17);
			// 
			// _copyRightSBPanel
			// 
			this._copyRightSBPanel.Alignment = global::System.Windows.Forms.ToolStripItemAlignment.Right;
			this._copyRightSBPanel.MergeIndex = 2;
			this._copyRightSBPanel.Name = "_copyRightSBPanel";
			this._copyRightSBPanel.Size = new global::System.Drawing.Size(299, 17);
			this._copyRightSBPanel.Text = " ©2002-2014 Contoso Software. http://www.elderia.example";
			// 
			// _resizeHolderSBPanel
			// 
			this._resizeHolderSBPanel.MergeIndex = 2;
			this._resizeHolderSBPanel.Name = "_resizeHolderSBPanel";
			this._resizeHolderSBPanel.Size = new global::System.Drawing.Size(0, 17);
			// 
			// _projectOpenDialog
			// 
			this._projectOpenDialog.DefaultExt = "galberaj";
			this._projectOpenDialog.Filter = "GalbeRa Project files|*.galberaj";
			this._projectOpenDialog.InitialDirectory = "c:\\";
			this._projectOpenDialog.Title = "Select the project to open";
			// 
			// _projectSaveDialog
			// 
			this._projectSaveDialog.DefaultExt = "galberaj";
			this._projectSaveDialog.Filter = "GalbeRa Project files|*.galberaj";
			this._projectSaveDialog.Title = "Save Project As";
			// 
			// OpenGeneralValueTypeEditorCmd
			// 
			this.OpenGeneralValueTypeEditorCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("OpenGeneralValueTypeEditorCmd.Image")));
			this.OpenGeneralValueTypeEditorCmd.Key = "OpenGeneralValueTypeEditorCmd";
			this.OpenGeneralValueTypeEditorCmd.Name = "OpenGeneralValueTypeEditorCmd";
			this.OpenGeneralValueTypeEditorCmd.Text = "General Value Type Editor...";
			this.OpenGeneralValueTypeEditorCmd.ToolTipText = "Open the General Value Type Editor";
			// 
			// OpenGeneralTypedListEditorCmd
			// 
			this.OpenGeneralTypedListEditorCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("OpenGeneralTypedListEditorCmd.Image")));
			this.OpenGeneralTypedListEditorCmd.Key = "OpenGeneralTypedListEditorCmd";
			this.OpenGeneralTypedListEditorCmd.Name = "OpenGeneralTypedListEditorCmd";
			this.OpenGeneralTypedListEditorCmd.Text = "General Typed List Editor...";
			this.OpenGeneralTypedListEditorCmd.ToolTipText = "Open the General Typed List Editor";
			// 
			// OpenGeneralSPCallEditorCmd
			// 
			this.OpenGeneralSPCallEditorCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("OpenGeneralSPCallEditorCmd.Image")));
			this.OpenGeneralSPCallEditorCmd.Key = "OpenGeneralSPCallEditorCmd";
			this.OpenGeneralSPCallEditorCmd.Name = "OpenGeneralSPCallEditorCmd";
			this.OpenGeneralSPCallEditorCmd.Text = "General Stored Procedure Call Editor...";
			this.OpenGeneralSPCallEditorCmd.ToolTipText = "Open the General Stored Procedure Call Editor";
			// 
			// OpenGeneralTvfCallEditorCmd
			// 
			this.OpenGeneralTvfCallEditorCmd.Image = ((global::System.Drawing.Image)(resources.GetObject("OpenGeneralTvfCallEditorCmd.Image")));
			this.OpenGeneralTvfCallEditorCmd.Key = "OpenGeneralTvfCallEditorCmd";
			this.OpenGeneralTvfCallEditorCmd.Name = "OpenGeneralTvfCallEditorCmd";
			this.OpenGeneralTvfCallEditorCmd.Text = "General Table Valued Function Call Editor...";
			this.OpenGeneralTvfCallEditorCmd.ToolTipText = "Open the General Table Valued Function Call Editor";
			// 
			// OpenGeneralValueTypeEditorCmd1
			// 
			this.OpenGeneralValueTypeEditorCmd1.Key = "OpenGeneralValueTypeEditorCmd";
			this.OpenGeneralValueTypeEditorCmd1.Name = "OpenGeneralValueTypeEditorCmd1";
			// 
			// OpenGeneralTypedListEditorCmd1
			// 
			this.OpenGeneralTypedListEditorCmd1.Key = "OpenGeneralTypedListEditorCmd";
			this.OpenGeneralTypedListEditorCmd1.Name = "OpenGeneralTypedListEditorCmd1";
			// 
			// OpenGeneralSPCallEditorCmd1
			// 
			this.OpenGeneralSPCallEditorCmd1.Key = "OpenGeneralSPCallEditorCmd";
			this.OpenGeneralSPCallEditorCmd1.Name = "OpenGeneralSPCallEditorCmd1";
			// 
			// OpenGeneralTvfCallEditorCmd1
			// 
			this.OpenGeneralTvfCallEditorCmd1.Key = "OpenGeneralTvfCallEditorCmd";
			this.OpenGeneralTvfCallEditorCmd1.Name = "OpenGeneralTvfCallEditorCmd1";
			// 
			// Separator16
			// 
			this.Separator16.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator16.Key = "Separator";
			this.Separator16.Name = "Separator16";
			// 
			// OpenGeneralValueTypeEditorCmd2
			// 
			this.OpenGeneralValueTypeEditorCmd2.Key = "OpenGeneralValueTypeEditorCmd";
			this.OpenGeneralValueTypeEditorCmd2.Name = "OpenGeneralValueTypeEditorCmd2";
			// 
			// OpenGeneralTypedViewEditorCmd2
			// 
			this.OpenGeneralTypedViewEditorCmd2.Key = "OpenGeneralTypedViewEditorCmd";
			this.OpenGeneralTypedViewEditorCmd2.Name = "OpenGeneralTypedViewEditorCmd2";
			// 
			// OpenGeneralTypedListEditorCmd2
			// 
			this.OpenGeneralTypedListEditorCmd2.Key = "OpenGeneralTypedListEditorCmd";
			this.OpenGeneralTypedListEditorCmd2.Name = "OpenGeneralTypedListEditorCmd2";
			// 
			// OpenGeneralSPCallEditorCmd2
			// 
			this.OpenGeneralSPCallEditorCmd2.Key = "OpenGeneralSPCallEditorCmd";
			this.OpenGeneralSPCallEditorCmd2.Name = "OpenGeneralSPCallEditorCmd2";
			// 
			// OpenGeneralTvfCallEditorCmd2
			// 
			this.OpenGeneralTvfCallEditorCmd2.Key = "OpenGeneralTvfCallEditorCmd";
			this.OpenGeneralTvfCallEditorCmd2.Name = "OpenGeneralTvfCallEditorCmd2";
			// 
			// MainWindow
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(783, 746);
			this.Controls.Add(this._availableActionsViewerPanel);
			this.Controls.Add(this._projectExplorerPanel);
			this.Controls.Add(this._mainStatusBar);
			this.Controls.Add(this.TopRebar1);
			this.DoubleBuffered = true;
			this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Name = "MainWindow";
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "GalbeRa";
			this.DragDrop += new global::System.Windows.Forms.DragEventHandler(this.MainWindow_DragDrop);
			this.DragEnter += new global::System.Windows.Forms.DragEventHandler(this.MainWindow_DragEnter);
			((global::System.ComponentModel.ISupportInitialize)(this._dockingManager)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this._errorsWarningsPanel)).EndInit();
			this._errorsWarningsPanel.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this._applicationOutputPanel)).EndInit();
			this._applicationOutputPanel.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this._commandQueueContentsPanel)).EndInit();
			this._commandQueueContentsPanel.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this._catalogExplorerPanel)).EndInit();
			this._catalogExplorerPanel.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this._projectExplorerPanel)).EndInit();
			this._projectExplorerPanel.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this._availableActionsViewerPanel)).EndInit();
			this._availableActionsViewerPanel.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this._commandManager)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this._mainMenu)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this._editButtonBar)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this._tabContextMenu)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
			this.TopRebar1.ResumeLayout(false);
			this._mainStatusBar.ResumeLayout(false);
			this._mainStatusBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
