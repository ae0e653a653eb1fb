using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using SD.GalbeRa.Gui;
using SD.GalbeRa.Gui.Controls;
using System.Runtime.InteropServices;
namespace SD.GalbeRa.Gui.Controls
{
	partial class MainWindow
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			this._projectOpenDialog = new System.Windows.Forms.OpenFileDialog();
			this._projectSaveDialog = new System.Windows.Forms.SaveFileDialog();
			this._documentManager = new DevExpress.XtraBars.Docking2010.DocumentManager(this.components);
			this._barManager = new DevExpress.XtraBars.BarManager(this.components);
			this._mainMenuBar = new DevExpress.XtraBars.Bar();
			this._fileMenu = new DevExpress.XtraBars.BarSubItem();
			this._newProjectMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._openProjectMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._saveProjectMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._saveAsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._saveAllMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._importMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._preferencesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._closeProjectMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._recentProjectsMenuItem = new DevExpress.XtraBars.BarSubItem();
			this._exitMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu = new DevExpress.XtraBars.BarSubItem();
			this._availableSkinsMenuItem = new DevExpress.XtraBars.BarSubItem();
			this.skinDropDownButtonItem2 = new DevExpress.XtraBars.SkinDropDownButtonItem();
			this.skinPaletteDropDownButtonItem2 = new DevExpress.XtraBars.SkinPaletteDropDownButtonItem();
			this._undoMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._redoMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._projectMenu = new DevExpress.XtraBars.BarSubItem();
			this._projectNewMenu = new DevExpress.XtraBars.BarSubItem();
			this._newEntityMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newValueTypeMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newTypedListMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newNormalRelationshipMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newIndirectRelationshipMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newModelViewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newDerivedModelMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._quickModelEditorMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._elementSearchMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._bulkOutputSettingValuesManipulatorMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._manageProjectClonesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generalEntityEditorMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generalValueTypeEditorMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generalTypedListEditorMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generalTypedViewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generalSPCallEditorMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generalTVFCallEditorMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generalDerivedElementEditorMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addRelationalModelDataFromDBMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addRelationalModelDataStorageForDBMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generateCreateDDLSQLMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generateUpdateDDLSQLMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._validateMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._syncRelationalModelDataMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._configureCodeGenerationTasksMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generateSourceCodeMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._settingsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._toolsMenu = new DevExpress.XtraBars.BarSubItem();
			this._viewLoadedExternalTypesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._bindDesignerEventsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._openTestRunnerPluginMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._showPresetsViewerMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._showTemplateBindingsViewerMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._openSqlEditorExecutorMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._refreshCodeGenerationMetaDataMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._windowMenu = new DevExpress.XtraBars.BarSubItem();
			this._showHomeTabMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._closeActiveTabMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._helpMenu = new DevExpress.XtraBars.BarSubItem();
			this._openHelpInBrowserMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._visitOnlineDocumentationMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._visitEldeRiaComMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._visitSupportForumsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._buyLicenseMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._aboutMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._statusBar = new DevExpress.XtraBars.Bar();
			this._projectNameBarItem = new DevExpress.XtraBars.BarStaticItem();
			this._textEditorCaretPositionBarItem = new DevExpress.XtraBars.BarStaticItem();
			this._projectChangedBarItem = new DevExpress.XtraBars.BarStaticItem();
			this._copyRightBarItem = new DevExpress.XtraBars.BarStaticItem();
			this._progressBarEditItem = new DevExpress.XtraBars.BarEditItem();
			this._statusBarProgressBarControl = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this._autoCodeGenConfigStateButton = new DevExpress.XtraBars.BarButtonItem();
			this._mainToolBar = new DevExpress.XtraBars.Bar();
			this._errorsWarningsInfoMessagesBar = new DevExpress.XtraBars.Bar();
			this._numberOfErrorsButton = new DevExpress.XtraBars.BarButtonItem();
			this._numberOfWarningsButton = new DevExpress.XtraBars.BarButtonItem();
			this._numberOfInfoMessagesButton = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._dockingManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
			this.panelContainer1 = new DevExpress.XtraBars.Docking.DockPanel();
			this._errorsWarningsPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.controlContainer2 = new DevExpress.XtraBars.Docking.ControlContainer();
			this._featureHintsViewerPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
			this._applicationOutputPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.controlContainer3 = new DevExpress.XtraBars.Docking.ControlContainer();
			this._commandQueueContentsPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.controlContainer4 = new DevExpress.XtraBars.Docking.ControlContainer();
			this._projectExplorerPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
			this._catalogExplorerPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.dockPanel2_Container = new DevExpress.XtraBars.Docking.ControlContainer();
			this._openWindowsMenu = new DevExpress.XtraBars.BarSubItem();
			this._openWindowsMenuItem = new DevExpress.XtraBars.BarMdiChildrenListItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.skinDropDownButtonItem1 = new DevExpress.XtraBars.SkinDropDownButtonItem();
			this.skinBarSubItem1 = new DevExpress.XtraBars.SkinBarSubItem();
			this.skinPaletteDropDownButtonItem1 = new DevExpress.XtraBars.SkinPaletteDropDownButtonItem();
			this.skinBarSubItem2 = new DevExpress.XtraBars.SkinBarSubItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			this._tabbedView = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(this.components);
			((System.ComponentModel.ISupportInitialize)(this._documentManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._statusBarProgressBarControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dockingManager)).BeginInit();
			this.panelContainer1.SuspendLayout();
			this._errorsWarningsPanel.SuspendLayout();
			this._featureHintsViewerPanel.SuspendLayout();
			this._applicationOutputPanel.SuspendLayout();
			this._commandQueueContentsPanel.SuspendLayout();
			this._projectExplorerPanel.SuspendLayout();
			this._catalogExplorerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._tabbedView)).BeginInit();
			this.SuspendLayout();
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
			// _documentManager
			// 
			this._documentManager.ContainerControl = this;
			this._documentManager.MenuManager = this._barManager;
			this._documentManager.RibbonAndBarsMergeStyle = DevExpress.XtraBars.Docking2010.Views.RibbonAndBarsMergeStyle.Always;
			this._documentManager.ShowToolTips = DevExpress.Utils.DefaultBoolean.True;
			this._documentManager.ToolTipController = this._toolTipController;
			this._documentManager.View = this._tabbedView;
			this._documentManager.ViewCollection.AddRange(new DevExpress.XtraBars.Docking2010.Views.BaseView[] {
            this._tabbedView});
			// 
			// _barManager
			// 
			this._barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._mainMenuBar,
            this._statusBar,
            this._mainToolBar,
            this._errorsWarningsInfoMessagesBar});
			this._barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("File", new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4")),
            new DevExpress.XtraBars.BarManagerCategory("Edit", new System.Guid("4cb93614-5aff-46f2-8219-9687825139cd")),
            new DevExpress.XtraBars.BarManagerCategory("Project", new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347")),
            new DevExpress.XtraBars.BarManagerCategory("Tools", new System.Guid("945dfa84-0f00-487a-a73b-d3c564116a69")),
            new DevExpress.XtraBars.BarManagerCategory("Window", new System.Guid("a01f670c-5e28-4775-9825-f951a6835ffa")),
            new DevExpress.XtraBars.BarManagerCategory("Help", new System.Guid("34b2eb46-107c-4142-8cd0-88fa3e4b6340")),
            new DevExpress.XtraBars.BarManagerCategory("StatusBar", new System.Guid("c0ead520-d944-45e2-8d0f-785c8f1267cd"))});
			this._barManager.DockControls.Add(this.barDockControlTop);
			this._barManager.DockControls.Add(this.barDockControlBottom);
			this._barManager.DockControls.Add(this.barDockControlLeft);
			this._barManager.DockControls.Add(this.barDockControlRight);
			this._barManager.DockManager = this._dockingManager;
			this._barManager.Form = this;
			this._barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._copyRightBarItem,
            this._projectNameBarItem,
            this._textEditorCaretPositionBarItem,
            this._projectChangedBarItem,
            this._fileMenu,
            this._editMenu,
            this._projectMenu,
            this._toolsMenu,
            this._windowMenu,
            this._helpMenu,
            this._newProjectMenuItem,
            this._openProjectMenuItem,
            this._saveProjectMenuItem,
            this._saveAsMenuItem,
            this._closeProjectMenuItem,
            this._preferencesMenuItem,
            this._exitMenuItem,
            this._recentProjectsMenuItem,
            this._undoMenuItem,
            this._redoMenuItem,
            this._projectNewMenu,
            this._newEntityMenuItem,
            this._newValueTypeMenuItem,
            this._newNormalRelationshipMenuItem,
            this._newIndirectRelationshipMenuItem,
            this._importMenuItem,
            this._saveAllMenuItem,
            this._quickModelEditorMenuItem,
            this._elementSearchMenuItem,
            this._bulkOutputSettingValuesManipulatorMenuItem,
            this._generalEntityEditorMenuItem,
            this._generalValueTypeEditorMenuItem,
            this._generalTypedListEditorMenuItem,
            this._generalTypedViewMenuItem,
            this._generalSPCallEditorMenuItem,
            this._generalTVFCallEditorMenuItem,
            this._addRelationalModelDataFromDBMenuItem,
            this._addRelationalModelDataStorageForDBMenuItem,
            this._generateCreateDDLSQLMenuItem,
            this._generateUpdateDDLSQLMenuItem,
            this._validateMenuItem,
            this._syncRelationalModelDataMenuItem,
            this._configureCodeGenerationTasksMenuItem,
            this._generateSourceCodeMenuItem,
            this._settingsMenuItem,
            this._newModelViewMenuItem,
            this._showHomeTabMenuItem,
            this._availableSkinsMenuItem,
            this._openWindowsMenu,
            this._openWindowsMenuItem,
            this._viewLoadedExternalTypesMenuItem,
            this._bindDesignerEventsMenuItem,
            this._refreshCodeGenerationMetaDataMenuItem,
            this._aboutMenuItem,
            this._openHelpInBrowserMenuItem,
            this._visitOnlineDocumentationMenuItem,
            this._visitEldeRiaComMenuItem,
            this._visitSupportForumsMenuItem,
            this._showTemplateBindingsViewerMenuItem,
            this._openTestRunnerPluginMenuItem,
            this._buyLicenseMenuItem,
            this._showPresetsViewerMenuItem,
            this._newDerivedModelMenuItem,
            this._generalDerivedElementEditorMenuItem,
            this._newTypedListMenuItem,
            this._closeActiveTabMenuItem,
            this._numberOfErrorsButton,
            this._numberOfWarningsButton,
            this._numberOfInfoMessagesButton,
            this._progressBarEditItem,
            this.barButtonItem1,
            this._autoCodeGenConfigStateButton,
            this.skinDropDownButtonItem1,
            this.skinBarSubItem1,
            this.skinPaletteDropDownButtonItem1,
            this.skinBarSubItem2,
            this.skinDropDownButtonItem2,
            this.skinPaletteDropDownButtonItem2,
            this._openSqlEditorExecutorMenuItem,
            this.barButtonItem2,
            this._manageProjectClonesMenuItem});
			this._barManager.MainMenu = this._mainMenuBar;
			this._barManager.MaxItemId = 93;
			this._barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._statusBarProgressBarControl});
			this._barManager.ShowFullMenus = true;
			this._barManager.ShowScreenTipsInMenus = true;
			this._barManager.StatusBar = this._statusBar;
			this._barManager.ToolTipController = this._toolTipController;
			this._barManager.Merge += new DevExpress.XtraBars.BarManagerMergeEventHandler(this._barManager_Merge);
			this._barManager.UnMerge += new DevExpress.XtraBars.BarManagerMergeEventHandler(this._barManager_UnMerge);
			this._barManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._barManager_ItemClick);
			// 
			// _mainMenuBar
			// 
			this._mainMenuBar.BarName = "Main menu";
			this._mainMenuBar.DockCol = 0;
			this._mainMenuBar.DockRow = 0;
			this._mainMenuBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this._mainMenuBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this._editMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this._projectMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this._toolsMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this._windowMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this._helpMenu)});
			this._mainMenuBar.OptionsBar.DrawDragBorder = false;
			this._mainMenuBar.OptionsBar.MultiLine = true;
			this._mainMenuBar.OptionsBar.UseWholeRow = true;
			this._mainMenuBar.Text = "Main menu";
			// 
			// _fileMenu
			// 
			this._fileMenu.Caption = "&File";
			this._fileMenu.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._fileMenu.Id = 6;
			this._fileMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._newProjectMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._openProjectMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._saveProjectMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._saveAsMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._saveAllMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._importMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._preferencesMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._closeProjectMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._recentProjectsMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._exitMenuItem, true)});
			this._fileMenu.MergeType = DevExpress.XtraBars.BarMenuMerge.MergeItems;
			this._fileMenu.Name = "_fileMenu";
			// 
			// _newProjectMenuItem
			// 
			this._newProjectMenuItem.Caption = "&New Project...";
			this._newProjectMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._newProjectMenuItem.Id = 12;
			this._newProjectMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewProjectIcon_v5;
			this._newProjectMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N));
			this._newProjectMenuItem.Name = "_newProjectMenuItem";
			this._newProjectMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._newProjectMenuItem_ItemClick);
			// 
			// _openProjectMenuItem
			// 
			this._openProjectMenuItem.Caption = "&Open Project...";
			this._openProjectMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._openProjectMenuItem.Id = 13;
			this._openProjectMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Open_6529;
			this._openProjectMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
			this._openProjectMenuItem.Name = "_openProjectMenuItem";
			this._openProjectMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._openProjectMenuItem_ItemClick);
			// 
			// _saveProjectMenuItem
			// 
			this._saveProjectMenuItem.Caption = "&Save Project";
			this._saveProjectMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._saveProjectMenuItem.Id = 14;
			this._saveProjectMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Save_6530;
			this._saveProjectMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
			this._saveProjectMenuItem.Name = "_saveProjectMenuItem";
			this._saveProjectMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._saveProjectMenuItem_ItemClick);
			// 
			// _saveAsMenuItem
			// 
			this._saveAsMenuItem.Caption = "Save Project &As...";
			this._saveAsMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._saveAsMenuItem.Id = 15;
			this._saveAsMenuItem.Name = "_saveAsMenuItem";
			this._saveAsMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._saveAsMenuItem_ItemClick);
			// 
			// _saveAllMenuItem
			// 
			this._saveAllMenuItem.Caption = "Save All &Edited Text / Template Files";
			this._saveAllMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._saveAllMenuItem.Enabled = false;
			this._saveAllMenuItem.Id = 29;
			this._saveAllMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Saveall_6518;
			this._saveAllMenuItem.MergeOrder = 2;
			this._saveAllMenuItem.Name = "_saveAllMenuItem";
			this._saveAllMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._saveAllMenuItem_ItemClick);
			// 
			// _importMenuItem
			// 
			this._importMenuItem.Caption = "&Import...";
			this._importMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._importMenuItem.Id = 28;
			this._importMenuItem.MergeOrder = 2;
			this._importMenuItem.Name = "_importMenuItem";
			this._importMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._importMenuItem_ItemClick);
			// 
			// _preferencesMenuItem
			// 
			this._preferencesMenuItem.Caption = "&Preferences...";
			this._preferencesMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._preferencesMenuItem.Id = 17;
			this._preferencesMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.SettingsIcon_v5;
			this._preferencesMenuItem.MergeOrder = 2;
			this._preferencesMenuItem.Name = "_preferencesMenuItem";
			this._preferencesMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._preferencesMenuItem_ItemClick);
			// 
			// _closeProjectMenuItem
			// 
			this._closeProjectMenuItem.Caption = "&Close Project";
			this._closeProjectMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._closeProjectMenuItem.Id = 16;
			this._closeProjectMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q));
			this._closeProjectMenuItem.MergeOrder = 2;
			this._closeProjectMenuItem.Name = "_closeProjectMenuItem";
			this._closeProjectMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._closeProjectMenuItem_ItemClick);
			// 
			// _recentProjectsMenuItem
			// 
			this._recentProjectsMenuItem.Caption = "&Recent Projects";
			this._recentProjectsMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._recentProjectsMenuItem.Id = 19;
			this._recentProjectsMenuItem.MergeOrder = 2;
			this._recentProjectsMenuItem.Name = "_recentProjectsMenuItem";
			// 
			// _exitMenuItem
			// 
			this._exitMenuItem.Caption = "E&xit";
			this._exitMenuItem.CategoryGuid = new System.Guid("02ec961b-2a01-4543-b378-1e722dc44da4");
			this._exitMenuItem.Id = 18;
			this._exitMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt));
			this._exitMenuItem.MergeOrder = 2;
			this._exitMenuItem.Name = "_exitMenuItem";
			this._exitMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._exitMenuItem_ItemClick);
			// 
			// _editMenu
			// 
			this._editMenu.Caption = "&Edit";
			this._editMenu.CategoryGuid = new System.Guid("4cb93614-5aff-46f2-8219-9687825139cd");
			this._editMenu.Id = 7;
			this._editMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._availableSkinsMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._undoMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._redoMenuItem)});
			this._editMenu.MergeType = DevExpress.XtraBars.BarMenuMerge.MergeItems;
			this._editMenu.Name = "_editMenu";
			// 
			// _availableSkinsMenuItem
			// 
			this._availableSkinsMenuItem.Caption = "&Available Skins";
			this._availableSkinsMenuItem.Id = 56;
			this._availableSkinsMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.skinDropDownButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.skinPaletteDropDownButtonItem2)});
			this._availableSkinsMenuItem.Name = "_availableSkinsMenuItem";
			// 
			// skinDropDownButtonItem2
			// 
			this.skinDropDownButtonItem2.Id = 88;
			this.skinDropDownButtonItem2.Name = "skinDropDownButtonItem2";
			// 
			// skinPaletteDropDownButtonItem2
			// 
			this.skinPaletteDropDownButtonItem2.Enabled = false;
			this.skinPaletteDropDownButtonItem2.Id = 89;
			this.skinPaletteDropDownButtonItem2.Name = "skinPaletteDropDownButtonItem2";
			// 
			// _undoMenuItem
			// 
			this._undoMenuItem.Caption = "&Undo";
			this._undoMenuItem.CategoryGuid = new System.Guid("4cb93614-5aff-46f2-8219-9687825139cd");
			this._undoMenuItem.Enabled = false;
			this._undoMenuItem.Id = 20;
			this._undoMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Undo_16x;
			this._undoMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Z));
			this._undoMenuItem.Name = "_undoMenuItem";
			this._undoMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._undoMenuItem_ItemClick);
			// 
			// _redoMenuItem
			// 
			this._redoMenuItem.Caption = "&Redo";
			this._redoMenuItem.CategoryGuid = new System.Guid("4cb93614-5aff-46f2-8219-9687825139cd");
			this._redoMenuItem.Enabled = false;
			this._redoMenuItem.Id = 21;
			this._redoMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Redo_16x;
			this._redoMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Y));
			this._redoMenuItem.Name = "_redoMenuItem";
			this._redoMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._redoMenuItem_ItemClick);
			// 
			// _projectMenu
			// 
			this._projectMenu.Caption = "&Project";
			this._projectMenu.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._projectMenu.Id = 8;
			this._projectMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._projectNewMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this._quickModelEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._elementSearchMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._bulkOutputSettingValuesManipulatorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._manageProjectClonesMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalEntityEditorMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalValueTypeEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalTypedListEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalTypedViewMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalSPCallEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalTVFCallEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalDerivedElementEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._addRelationalModelDataFromDBMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._addRelationalModelDataStorageForDBMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generateCreateDDLSQLMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._generateUpdateDDLSQLMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._validateMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._syncRelationalModelDataMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._configureCodeGenerationTasksMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._generateSourceCodeMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._settingsMenuItem, true)});
			this._projectMenu.Name = "_projectMenu";
			// 
			// _projectNewMenu
			// 
			this._projectNewMenu.Caption = "&New";
			this._projectNewMenu.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._projectNewMenu.Id = 22;
			this._projectNewMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._newEntityMenuItem, "Entity"),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._newValueTypeMenuItem, "Value Type..."),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._newTypedListMenuItem, "Typed List..."),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._newNormalRelationshipMenuItem, "Normal Relationship..."),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._newIndirectRelationshipMenuItem, "Many-to-Many Relationship..."),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._newModelViewMenuItem, "Model View..."),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._newDerivedModelMenuItem, "Derived Model...")});
			this._projectNewMenu.Name = "_projectNewMenu";
			// 
			// _newEntityMenuItem
			// 
			this._newEntityMenuItem.Caption = "New &Entity...";
			this._newEntityMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._newEntityMenuItem.Id = 23;
			this._newEntityMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewEntityIcon_v5;
			this._newEntityMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.E));
			this._newEntityMenuItem.Name = "_newEntityMenuItem";
			this._newEntityMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._newEntityMenuItem_ItemClick);
			// 
			// _newValueTypeMenuItem
			// 
			this._newValueTypeMenuItem.Caption = "New Value &Type...";
			this._newValueTypeMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._newValueTypeMenuItem.Id = 24;
			this._newValueTypeMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewValueTypeIcon_v5;
			this._newValueTypeMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.T));
			this._newValueTypeMenuItem.Name = "_newValueTypeMenuItem";
			this._newValueTypeMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._newValueTypeMenuItem_ItemClick);
			// 
			// _newTypedListMenuItem
			// 
			this._newTypedListMenuItem.Caption = "New Typed &List...";
			this._newTypedListMenuItem.Id = 75;
			this._newTypedListMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewTypedListIcon_v5;
			this._newTypedListMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.L));
			this._newTypedListMenuItem.Name = "_newTypedListMenuItem";
			this._newTypedListMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._newTypedListMenuItem_ItemClick);
			// 
			// _newNormalRelationshipMenuItem
			// 
			this._newNormalRelationshipMenuItem.Caption = "New &Normal Relationship...";
			this._newNormalRelationshipMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._newNormalRelationshipMenuItem.Id = 26;
			this._newNormalRelationshipMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewRelationshipIcon_v5;
			this._newNormalRelationshipMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.N));
			this._newNormalRelationshipMenuItem.Name = "_newNormalRelationshipMenuItem";
			this._newNormalRelationshipMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._newNormalRelationshipMenuItem_ItemClick);
			// 
			// _newIndirectRelationshipMenuItem
			// 
			this._newIndirectRelationshipMenuItem.Caption = "New &Many-to-Many Relationship...";
			this._newIndirectRelationshipMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._newIndirectRelationshipMenuItem.Id = 27;
			this._newIndirectRelationshipMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewMNRelationshipIcon_v5;
			this._newIndirectRelationshipMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.M));
			this._newIndirectRelationshipMenuItem.Name = "_newIndirectRelationshipMenuItem";
			this._newIndirectRelationshipMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._newIndirectRelationshipMenuItem_ItemClick);
			// 
			// _newModelViewMenuItem
			// 
			this._newModelViewMenuItem.Caption = "New Model &View...";
			this._newModelViewMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._newModelViewMenuItem.Id = 51;
			this._newModelViewMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewModelViewIcon_v5;
			this._newModelViewMenuItem.Name = "_newModelViewMenuItem";
			this._newModelViewMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._newModelViewMenuItem_ItemClick);
			// 
			// _newDerivedModelMenuItem
			// 
			this._newDerivedModelMenuItem.Caption = "New &Derived Model...";
			this._newDerivedModelMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._newDerivedModelMenuItem.Id = 73;
			this._newDerivedModelMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewDerivedModelIcon_v5;
			this._newDerivedModelMenuItem.Name = "_newDerivedModelMenuItem";
			this._newDerivedModelMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._newDerivedModelMenuItem_ItemClick);
			// 
			// _quickModelEditorMenuItem
			// 
			this._quickModelEditorMenuItem.Caption = "&Quick Model Editor...";
			this._quickModelEditorMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._quickModelEditorMenuItem.Hint = "Opens the Quick Model Editor which allows you create and modify Entity Model eleme" +
    "nts using a text-based DSL.";
			this._quickModelEditorMenuItem.Id = 31;
			this._quickModelEditorMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.QuickModelIcon_v5;
			this._quickModelEditorMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F4);
			this._quickModelEditorMenuItem.Name = "_quickModelEditorMenuItem";
			this._quickModelEditorMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._quickModelEditorMenuItem_ItemClick);
			// 
			// _elementSearchMenuItem
			// 
			this._elementSearchMenuItem.Caption = "&Search for Elements...";
			this._elementSearchMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._elementSearchMenuItem.Hint = "Opens the Element Search tab which allows you to search for elements in the proje" +
    "ct using LINQ queries.";
			this._elementSearchMenuItem.Id = 32;
			this._elementSearchMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._elementSearchMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F3));
			this._elementSearchMenuItem.Name = "_elementSearchMenuItem";
			this._elementSearchMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._elementSearchMenuItem_ItemClick);
			// 
			// _bulkOutputSettingValuesManipulatorMenuItem
			// 
			this._bulkOutputSettingValuesManipulatorMenuItem.Caption = "&Bulk Output Setting Values Manipulator...";
			this._bulkOutputSettingValuesManipulatorMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._bulkOutputSettingValuesManipulatorMenuItem.Hint = "Opens the Bulk Output Setting Values Manipulator dialog which allows you to set t" +
    "he values of settings in bulk on many elements at once.";
			this._bulkOutputSettingValuesManipulatorMenuItem.Id = 33;
			this._bulkOutputSettingValuesManipulatorMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.BulkSettingsSetterIcon_v5;
			this._bulkOutputSettingValuesManipulatorMenuItem.Name = "_bulkOutputSettingValuesManipulatorMenuItem";
			this._bulkOutputSettingValuesManipulatorMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._bulkElementSettingManipulatorMenuItem_ItemClick);
			// 
			// _manageProjectClonesMenuItem
			// 
			this._manageProjectClonesMenuItem.Caption = "Manage Project Clones...";
			this._manageProjectClonesMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._manageProjectClonesMenuItem.Id = 92;
			this._manageProjectClonesMenuItem.Name = "_manageProjectClonesMenuItem";
			this._manageProjectClonesMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._manageProjectClonesMenuItem_ItemClick);
			// 
			// _generalEntityEditorMenuItem
			// 
			this._generalEntityEditorMenuItem.Caption = "General &Entity Editor";
			this._generalEntityEditorMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generalEntityEditorMenuItem.Hint = "Opens the General Entity Editor tab which allows you to quickly edit an entity by" +
    " selecting it in the Project Explorer.";
			this._generalEntityEditorMenuItem.Id = 34;
			this._generalEntityEditorMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.EditEntityIcon_v5;
			this._generalEntityEditorMenuItem.Name = "_generalEntityEditorMenuItem";
			this._generalEntityEditorMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generalEntityEditorMenuItem_ItemClick);
			// 
			// _generalValueTypeEditorMenuItem
			// 
			this._generalValueTypeEditorMenuItem.Caption = "General Val&ue Type Editor";
			this._generalValueTypeEditorMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generalValueTypeEditorMenuItem.Hint = "Opens the General Value Type Editor tab which allows you to quickly edit a value " +
    "type by selecting it in the Project Explorer.";
			this._generalValueTypeEditorMenuItem.Id = 35;
			this._generalValueTypeEditorMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.EditValueTypeIcon_v5;
			this._generalValueTypeEditorMenuItem.Name = "_generalValueTypeEditorMenuItem";
			this._generalValueTypeEditorMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generalValueTypeEditorMenuItem_ItemClick);
			// 
			// _generalTypedListEditorMenuItem
			// 
			this._generalTypedListEditorMenuItem.Caption = "General &Typed List Editor";
			this._generalTypedListEditorMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generalTypedListEditorMenuItem.Hint = "Opens the General Typed List Editor tab which allows you to quickly edit a typed " +
    "list by selecting it in the Project Explorer.";
			this._generalTypedListEditorMenuItem.Id = 36;
			this._generalTypedListEditorMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.EditTypedListIcon_v5;
			this._generalTypedListEditorMenuItem.Name = "_generalTypedListEditorMenuItem";
			this._generalTypedListEditorMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generalTypedListEditorMenuItem_ItemClick);
			// 
			// _generalTypedViewMenuItem
			// 
			this._generalTypedViewMenuItem.Caption = "General T&yped View Editor";
			this._generalTypedViewMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generalTypedViewMenuItem.Hint = "Opens the General Typed View Editor tab which allows you to quickly edit a typed" +
    " view by selecting it in the Project Explorer.";
			this._generalTypedViewMenuItem.Id = 37;
			this._generalTypedViewMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.EditTypedViewIcon_v5;
			this._generalTypedViewMenuItem.Name = "_generalTypedViewMenuItem";
			this._generalTypedViewMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generalTypedViewMenuItem_ItemClick);
			// 
			// _generalSPCallEditorMenuItem
			// 
			this._generalSPCallEditorMenuItem.Caption = "General St&ored Procedure Call Editor";
			this._generalSPCallEditorMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generalSPCallEditorMenuItem.Hint = "Opens the General Stored Procedure Call Editor tab which allows you to quickly ed" +
    "it a stored procedure call by selecting it in the Project Explorer.";
			this._generalSPCallEditorMenuItem.Id = 38;
			this._generalSPCallEditorMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.EditSPCallIcon_v5;
			this._generalSPCallEditorMenuItem.Name = "_generalSPCallEditorMenuItem";
			this._generalSPCallEditorMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generalSPCallEditorMenuItem_ItemClick);
			// 
			// _generalTVFCallEditorMenuItem
			// 
			this._generalTVFCallEditorMenuItem.Caption = "General &Table Valued Function Call Editor";
			this._generalTVFCallEditorMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generalTVFCallEditorMenuItem.Hint = "Opens the General Table Valued Function Call Editor tab which allows you to quic" +
    "kly edit a table valued function call by selecting it in the Project Explorer.";
			this._generalTVFCallEditorMenuItem.Id = 39;
			this._generalTVFCallEditorMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.EditTvfCallIcon_v5;
			this._generalTVFCallEditorMenuItem.Name = "_generalTVFCallEditorMenuItem";
			this._generalTVFCallEditorMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generalTVFCallEditorMenuItem_ItemClick);
			// 
			// _generalDerivedElementEditorMenuItem
			// 
			this._generalDerivedElementEditorMenuItem.Caption = "General &Derived Element Editor";
			this._generalDerivedElementEditorMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generalDerivedElementEditorMenuItem.Id = 74;
			this._generalDerivedElementEditorMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.EditRootDocumentIcon_v5;
			this._generalDerivedElementEditorMenuItem.Name = "_generalDerivedElementEditorMenuItem";
			this._generalDerivedElementEditorMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generalDerivedElementEditorMenuItem_ItemClick);
			// 
			// _addRelationalModelDataFromDBMenuItem
			// 
			this._addRelationalModelDataFromDBMenuItem.Caption = "Add &Relational Model Data From a Database";
			this._addRelationalModelDataFromDBMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._addRelationalModelDataFromDBMenuItem.Id = 40;
			this._addRelationalModelDataFromDBMenuItem.Name = "_addRelationalModelDataFromDBMenuItem";
			this._addRelationalModelDataFromDBMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._addRelationalModelDataFromDBMenuItem_ItemClick);
			// 
			// _addRelationalModelDataStorageForDBMenuItem
			// 
			this._addRelationalModelDataStorageForDBMenuItem.Caption = "Add Re&lational Model Data Storage for a Database";
			this._addRelationalModelDataStorageForDBMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._addRelationalModelDataStorageForDBMenuItem.Id = 42;
			this._addRelationalModelDataStorageForDBMenuItem.Name = "_addRelationalModelDataStorageForDBMenuItem";
			this._addRelationalModelDataStorageForDBMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._addRelationalModelDataStorageForDBMenuItem_ItemClick);
			// 
			// _generateCreateDDLSQLMenuItem
			// 
			this._generateCreateDDLSQLMenuItem.Caption = "Generate Database Schema &Create Script (DDL SQL)...";
			this._generateCreateDDLSQLMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generateCreateDDLSQLMenuItem.Id = 43;
			this._generateCreateDDLSQLMenuItem.Name = "_generateCreateDDLSQLMenuItem";
			this._generateCreateDDLSQLMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generateCreateDDLSQLMenuItem_ItemClick);
			// 
			// _generateUpdateDDLSQLMenuItem
			// 
			this._generateUpdateDDLSQLMenuItem.Caption = "Generate Database Sche&ma Update Script (DDL SQL)...";
			this._generateUpdateDDLSQLMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generateUpdateDDLSQLMenuItem.Id = 44;
			this._generateUpdateDDLSQLMenuItem.Name = "_generateUpdateDDLSQLMenuItem";
			this._generateUpdateDDLSQLMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generateUpdateDDLSQLMenuItem_ItemClick);
			// 
			// _validateMenuItem
			// 
			this._validateMenuItem.Caption = "&Validate...";
			this._validateMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._validateMenuItem.Hint = "Validates the project, entity model, mappings and reports the errors in the Error" +
    " and Warnings pane.";
			this._validateMenuItem.Id = 47;
			this._validateMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ValidateIcon_v5;
			this._validateMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F6);
			this._validateMenuItem.Name = "_validateMenuItem";
			this._validateMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._validateMenuItem_ItemClick);
			// 
			// _syncRelationalModelDataMenuItem
			// 
			this._syncRelationalModelDataMenuItem.Caption = "Sy&nc Relational Model Data";
			this._syncRelationalModelDataMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._syncRelationalModelDataMenuItem.Hint = "Opens the Sync Relational Model Data tab to manage the synchronization sources and" +
    " synchronize the relational model data in the project with databases and / or th" +
    "e entity model";
			this._syncRelationalModelDataMenuItem.Id = 48;
			this._syncRelationalModelDataMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.SyncIcon;
			this._syncRelationalModelDataMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F5);
			this._syncRelationalModelDataMenuItem.Name = "_syncRelationalModelDataMenuItem";
			this._syncRelationalModelDataMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._syncRelationalModelDataMenuItem_ItemClick);
			// 
			// _configureCodeGenerationTasksMenuItem
			// 
			this._configureCodeGenerationTasksMenuItem.Caption = "Configure Code Generation Tasks...";
			this._configureCodeGenerationTasksMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._configureCodeGenerationTasksMenuItem.Id = 83;
			this._configureCodeGenerationTasksMenuItem.Name = "_configureCodeGenerationTasksMenuItem";
			this._configureCodeGenerationTasksMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._configureCodeGenerationTasksMenuItem_ItemClick);
			// 
			// _generateSourceCodeMenuItem
			// 
			this._generateSourceCodeMenuItem.Caption = "&Generate Source-code...";
			this._generateSourceCodeMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._generateSourceCodeMenuItem.Hint = "Allows you to generate source code from your project.";
			this._generateSourceCodeMenuItem.Id = 49;
			this._generateSourceCodeMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.GenerateCodeIcon_v5;
			this._generateSourceCodeMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F7);
			this._generateSourceCodeMenuItem.Name = "_generateSourceCodeMenuItem";
			this._generateSourceCodeMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._generateSourceCodeMenuItem_ItemClick);
			// 
			// _settingsMenuItem
			// 
			this._settingsMenuItem.Caption = "Sett&ings...";
			this._settingsMenuItem.CategoryGuid = new System.Guid("76ff1940-2d46-44d9-a441-fc45e2413347");
			this._settingsMenuItem.Id = 50;
			this._settingsMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.SettingsIcon_v5;
			this._settingsMenuItem.Name = "_settingsMenuItem";
			this._settingsMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._settingsMenuItem_ItemClick);
			// 
			// _toolsMenu
			// 
			this._toolsMenu.Caption = "&Tools";
			this._toolsMenu.CategoryGuid = new System.Guid("945dfa84-0f00-487a-a73b-d3c564116a69");
			this._toolsMenu.Id = 9;
			this._toolsMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._viewLoadedExternalTypesMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._bindDesignerEventsMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._openTestRunnerPluginMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._bulkOutputSettingValuesManipulatorMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._showPresetsViewerMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._showTemplateBindingsViewerMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._openSqlEditorExecutorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._refreshCodeGenerationMetaDataMenuItem)});
			this._toolsMenu.Name = "_toolsMenu";
			// 
			// _viewLoadedExternalTypesMenuItem
			// 
			this._viewLoadedExternalTypesMenuItem.Caption = "&View Loaded External Types...";
			this._viewLoadedExternalTypesMenuItem.CategoryGuid = new System.Guid("945dfa84-0f00-487a-a73b-d3c564116a69");
			this._viewLoadedExternalTypesMenuItem.Id = 60;
			this._viewLoadedExternalTypesMenuItem.Name = "_viewLoadedExternalTypesMenuItem";
			this._viewLoadedExternalTypesMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._viewLoadedExternalTypesMenuItem_ItemClick);
			// 
			// _bindDesignerEventsMenuItem
			// 
			this._bindDesignerEventsMenuItem.Caption = "&Bind Designer Events to Plug-ins...";
			this._bindDesignerEventsMenuItem.CategoryGuid = new System.Guid("945dfa84-0f00-487a-a73b-d3c564116a69");
			this._bindDesignerEventsMenuItem.Id = 61;
			this._bindDesignerEventsMenuItem.Name = "_bindDesignerEventsMenuItem";
			this._bindDesignerEventsMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._bindDesignerEventsMenuItem_ItemClick);
			// 
			// _openTestRunnerPluginMenuItem
			// 
			this._openTestRunnerPluginMenuItem.Caption = "&Open TestRunner Plugin";
			this._openTestRunnerPluginMenuItem.CategoryGuid = new System.Guid("945dfa84-0f00-487a-a73b-d3c564116a69");
			this._openTestRunnerPluginMenuItem.Id = 70;
			this._openTestRunnerPluginMenuItem.Name = "_openTestRunnerPluginMenuItem";
			this._openTestRunnerPluginMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._openTestRunnerPluginMenuItem_ItemClick);
			// 
			// _showPresetsViewerMenuItem
			// 
			this._showPresetsViewerMenuItem.Caption = "&Presets Viewer";
			this._showPresetsViewerMenuItem.Hint = "Opens the Presets Viewer which allows you to manage and edit preset files which d" +
    "efine the tasks to execute during code generation.";
			this._showPresetsViewerMenuItem.Id = 72;
			this._showPresetsViewerMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.PresetsViewerIcon_v5;
			this._showPresetsViewerMenuItem.Name = "_showPresetsViewerMenuItem";
			this._showPresetsViewerMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._showPresetsViewerMenuItem_ItemClick);
			// 
			// _showTemplateBindingsViewerMenuItem
			// 
			this._showTemplateBindingsViewerMenuItem.Caption = "&Template Bindings Viewer";
			this._showTemplateBindingsViewerMenuItem.CategoryGuid = new System.Guid("a01f670c-5e28-4775-9825-f951a6835ffa");
			this._showTemplateBindingsViewerMenuItem.Hint = "Opens the Template Bindings Editor tab which allows you to manage and create new " +
    "template bindings files.";
			this._showTemplateBindingsViewerMenuItem.Id = 68;
			this._showTemplateBindingsViewerMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.TemplateBindingsIcon_v5;
			this._showTemplateBindingsViewerMenuItem.Name = "_showTemplateBindingsViewerMenuItem";
			this._showTemplateBindingsViewerMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._showTemplateBindingsEditorMenuItem_ItemClick);
			// 
			// _openSqlEditorExecutorMenuItem
			// 
			this._openSqlEditorExecutorMenuItem.Caption = "SQL Editor";
			this._openSqlEditorExecutorMenuItem.CategoryGuid = new System.Guid("945dfa84-0f00-487a-a73b-d3c564116a69");
			this._openSqlEditorExecutorMenuItem.Hint = "Opens a new SQL Editor which allows you to edit SQL scripts and execute them on a" +
    " database known to the project.";
			this._openSqlEditorExecutorMenuItem.Id = 90;
			this._openSqlEditorExecutorMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.SQLEditor_v5;
			this._openSqlEditorExecutorMenuItem.Name = "_openSqlEditorExecutorMenuItem";
			this._openSqlEditorExecutorMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._openSqlEditorExecutorMenuItem_ItemClick);
			// 
			// _refreshCodeGenerationMetaDataMenuItem
			// 
			this._refreshCodeGenerationMetaDataMenuItem.Caption = "&Refresh Code Generation Meta-data";
			this._refreshCodeGenerationMetaDataMenuItem.CategoryGuid = new System.Guid("945dfa84-0f00-487a-a73b-d3c564116a69");
			this._refreshCodeGenerationMetaDataMenuItem.Hint = "Re-loads all code generation related files. ";
			this._refreshCodeGenerationMetaDataMenuItem.Id = 62;
			this._refreshCodeGenerationMetaDataMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.RefreshCodeGenDataIcon_v5;
			this._refreshCodeGenerationMetaDataMenuItem.Name = "_refreshCodeGenerationMetaDataMenuItem";
			this._refreshCodeGenerationMetaDataMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._refreshCodeGenerationMetaDataMenuItem_ItemClick);
			// 
			// _windowMenu
			// 
			this._windowMenu.Caption = "&Window";
			this._windowMenu.CategoryGuid = new System.Guid("a01f670c-5e28-4775-9825-f951a6835ffa");
			this._windowMenu.Id = 10;
			this._windowMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._showHomeTabMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._closeActiveTabMenuItem, true)});
			this._windowMenu.Name = "_windowMenu";
			// 
			// _showHomeTabMenuItem
			// 
			this._showHomeTabMenuItem.Caption = "&Show Home Tab";
			this._showHomeTabMenuItem.CategoryGuid = new System.Guid("a01f670c-5e28-4775-9825-f951a6835ffa");
			this._showHomeTabMenuItem.Id = 52;
			this._showHomeTabMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Home_5699;
			this._showHomeTabMenuItem.Name = "_showHomeTabMenuItem";
			this._showHomeTabMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._showHomeTabMenuItem_ItemClick);
			// 
			// _closeActiveTabMenuItem
			// 
			this._closeActiveTabMenuItem.Caption = "Close Active Tab";
			this._closeActiveTabMenuItem.Id = 76;
			this._closeActiveTabMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4));
			this._closeActiveTabMenuItem.Name = "_closeActiveTabMenuItem";
			this._closeActiveTabMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._closeActiveTabMenuItem_ItemClick);
			// 
			// _helpMenu
			// 
			this._helpMenu.Caption = "&Help";
			this._helpMenu.CategoryGuid = new System.Guid("34b2eb46-107c-4142-8cd0-88fa3e4b6340");
			this._helpMenu.Id = 11;
			this._helpMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._openHelpInBrowserMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._visitOnlineDocumentationMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._visitEldeRiaComMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._visitSupportForumsMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._buyLicenseMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._aboutMenuItem, true)});
			this._helpMenu.Name = "_helpMenu";
			// 
			// _openHelpInBrowserMenuItem
			// 
			this._openHelpInBrowserMenuItem.Caption = "Open &Designer Documentation in Browser...";
			this._openHelpInBrowserMenuItem.CategoryGuid = new System.Guid("34b2eb46-107c-4142-8cd0-88fa3e4b6340");
			this._openHelpInBrowserMenuItem.Id = 64;
			this._openHelpInBrowserMenuItem.Name = "_openHelpInBrowserMenuItem";
			this._openHelpInBrowserMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._openHelpInBrowserMenuItem_ItemClick);
			// 
			// _visitOnlineDocumentationMenuItem
			// 
			this._visitOnlineDocumentationMenuItem.Caption = "Visit &Online Documentation @ ormtools.example";
			this._visitOnlineDocumentationMenuItem.CategoryGuid = new System.Guid("34b2eb46-107c-4142-8cd0-88fa3e4b6340");
			this._visitOnlineDocumentationMenuItem.Id = 65;
			this._visitOnlineDocumentationMenuItem.Name = "_visitOnlineDocumentationMenuItem";
			this._visitOnlineDocumentationMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._visitOnlineDocumentationMenuItem_ItemClick);
			// 
			// _visitEldeRiaComMenuItem
			// 
			this._visitEldeRiaComMenuItem.Caption = "Visit &ormtools.example...";
			this._visitEldeRiaComMenuItem.CategoryGuid = new System.Guid("34b2eb46-107c-4142-8cd0-88fa3e4b6340");
			this._visitEldeRiaComMenuItem.Id = 66;
			this._visitEldeRiaComMenuItem.Name = "_visitEldeRiaComMenuItem";
			this._visitEldeRiaComMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._visitEldeRiaComMenuItem_ItemClick);
			// 
			// _visitSupportForumsMenuItem
			// 
			this._visitSupportForumsMenuItem.Caption = "Visit GalbeRa &Support Forums...";
			this._visitSupportForumsMenuItem.CategoryGuid = new System.Guid("34b2eb46-107c-4142-8cd0-88fa3e4b6340");
			this._visitSupportForumsMenuItem.Id = 67;
			this._visitSupportForumsMenuItem.Name = "_visitSupportForumsMenuItem";
			this._visitSupportForumsMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._visitSupportForumsMenuItem_ItemClick);
			// 
			// _buyLicenseMenuItem
			// 
			this._buyLicenseMenuItem.Caption = "&Buy License...";
			this._buyLicenseMenuItem.CategoryGuid = new System.Guid("34b2eb46-107c-4142-8cd0-88fa3e4b6340");
			this._buyLicenseMenuItem.Id = 71;
			this._buyLicenseMenuItem.Name = "_buyLicenseMenuItem";
			this._buyLicenseMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._buyLicenseMenuItem_ItemClick);
			// 
			// _aboutMenuItem
			// 
			this._aboutMenuItem.Caption = "&About";
			this._aboutMenuItem.CategoryGuid = new System.Guid("34b2eb46-107c-4142-8cd0-88fa3e4b6340");
			this._aboutMenuItem.Id = 63;
			this._aboutMenuItem.Name = "_aboutMenuItem";
			this._aboutMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._aboutMenuItem_ItemClick);
			// 
			// _statusBar
			// 
			this._statusBar.BarName = "Status bar";
			this._statusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this._statusBar.DockCol = 0;
			this._statusBar.DockRow = 0;
			this._statusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this._statusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._projectNameBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._textEditorCaretPositionBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._projectChangedBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._copyRightBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this._progressBarEditItem, "", false, true, true, 93),
            new DevExpress.XtraBars.LinkPersistInfo(this._autoCodeGenConfigStateButton)});
			this._statusBar.OptionsBar.AllowQuickCustomization = false;
			this._statusBar.OptionsBar.DrawDragBorder = false;
			this._statusBar.OptionsBar.DrawSizeGrip = true;
			this._statusBar.OptionsBar.UseWholeRow = true;
			this._statusBar.Text = "Status bar";
			// 
			// _projectNameBarItem
			// 
			this._projectNameBarItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this._projectNameBarItem.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
			this._projectNameBarItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._projectNameBarItem.CategoryGuid = new System.Guid("c0ead520-d944-45e2-8d0f-785c8f1267cd");
			this._projectNameBarItem.Id = 2;
			this._projectNameBarItem.Name = "_projectNameBarItem";
			this._projectNameBarItem.Size = new System.Drawing.Size(32, 0);
			this._projectNameBarItem.Width = 32;
			// 
			// _textEditorCaretPositionBarItem
			// 
			this._textEditorCaretPositionBarItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this._textEditorCaretPositionBarItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._textEditorCaretPositionBarItem.CategoryGuid = new System.Guid("c0ead520-d944-45e2-8d0f-785c8f1267cd");
			this._textEditorCaretPositionBarItem.Id = 3;
			this._textEditorCaretPositionBarItem.Name = "_textEditorCaretPositionBarItem";
			// 
			// _projectChangedBarItem
			// 
			this._projectChangedBarItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this._projectChangedBarItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._projectChangedBarItem.CategoryGuid = new System.Guid("c0ead520-d944-45e2-8d0f-785c8f1267cd");
			this._projectChangedBarItem.Id = 4;
			this._projectChangedBarItem.Name = "_projectChangedBarItem";
			// 
			// _copyRightBarItem
			// 
			this._copyRightBarItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this._copyRightBarItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._copyRightBarItem.Caption = " ©2002-2018 Northwind Tools bv. https://www.ormtools.example";
			this._copyRightBarItem.CategoryGuid = new System.Guid("c0ead520-d944-45e2-8d0f-785c8f1267cd");
			this._copyRightBarItem.Id = 1;
			this._copyRightBarItem.Name = "_copyRightBarItem";
			// 
			// _progressBarEditItem
			// 
			this._progressBarEditItem.Edit = this._statusBarProgressBarControl;
			this._progressBarEditItem.Id = 80;
			this._progressBarEditItem.Name = "_progressBarEditItem";
			// 
			// _statusBarProgressBarControl
			// 
			this._statusBarProgressBarControl.Name = "_statusBarProgressBarControl";
			this._statusBarProgressBarControl.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Light;
			this._statusBarProgressBarControl.Step = 1;
			// 
			// _autoCodeGenConfigStateButton
			// 
			this._autoCodeGenConfigStateButton.Id = 82;
			this._autoCodeGenConfigStateButton.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.AutoCodeGenOKIcon_v5;
			this._autoCodeGenConfigStateButton.Name = "_autoCodeGenConfigStateButton";
			this._autoCodeGenConfigStateButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._autoCodeGenConfigStateButton_ItemClick);
			// 
			// _mainToolBar
			// 
			this._mainToolBar.BarName = "Main Toolbar";
			this._mainToolBar.DockCol = 0;
			this._mainToolBar.DockRow = 1;
			this._mainToolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this._mainToolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._newProjectMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._showHomeTabMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._openProjectMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._saveProjectMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._undoMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._redoMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._elementSearchMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._showPresetsViewerMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._showTemplateBindingsViewerMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._refreshCodeGenerationMetaDataMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._quickModelEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._bulkOutputSettingValuesManipulatorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._openSqlEditorExecutorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalEntityEditorMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalValueTypeEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalTypedListEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalTypedViewMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalSPCallEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalTVFCallEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generalDerivedElementEditorMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._newEntityMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._newValueTypeMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._newTypedListMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._newNormalRelationshipMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._newIndirectRelationshipMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._newModelViewMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._newDerivedModelMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._validateMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._syncRelationalModelDataMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._generateSourceCodeMenuItem, true)});
			this._mainToolBar.Text = "Main Toolbar";
			// 
			// _errorsWarningsInfoMessagesBar
			// 
			this._errorsWarningsInfoMessagesBar.BarName = "ErrorWarningMessagesDisplay";
			this._errorsWarningsInfoMessagesBar.DockCol = 1;
			this._errorsWarningsInfoMessagesBar.DockRow = 1;
			this._errorsWarningsInfoMessagesBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this._errorsWarningsInfoMessagesBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._numberOfErrorsButton),
            new DevExpress.XtraBars.LinkPersistInfo(this._numberOfWarningsButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._numberOfInfoMessagesButton, true)});
			this._errorsWarningsInfoMessagesBar.Offset = 820;
			this._errorsWarningsInfoMessagesBar.Text = "ErrorWarningMessagesDisplay";
			// 
			// _numberOfErrorsButton
			// 
			this._numberOfErrorsButton.Caption = "#E";
			this._numberOfErrorsButton.Hint = "Number of errors detected by the system. Click to go to the Errors and Warnings " +
    "list to view them";
			this._numberOfErrorsButton.Id = 77;
			this._numberOfErrorsButton.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Icon_Error;
			this._numberOfErrorsButton.Name = "_numberOfErrorsButton";
			this._numberOfErrorsButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this._numberOfErrorsButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._numberOfErrorsButton_ItemClick);
			// 
			// _numberOfWarningsButton
			// 
			this._numberOfWarningsButton.Caption = "#W";
			this._numberOfWarningsButton.Hint = "Number of warnings detected by the system. Click to go to the Errors and Warning" +
    "s list to view them";
			this._numberOfWarningsButton.Id = 78;
			this._numberOfWarningsButton.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.WarningIcon_v5;
			this._numberOfWarningsButton.Name = "_numberOfWarningsButton";
			this._numberOfWarningsButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this._numberOfWarningsButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._numberOfWarningsButton_ItemClick);
			// 
			// _numberOfInfoMessagesButton
			// 
			this._numberOfInfoMessagesButton.Caption = "#I";
			this._numberOfInfoMessagesButton.Hint = "Number of information messages generated by the system. Click to go to the Error" +
    "s and Warnings list to view them";
			this._numberOfInfoMessagesButton.Id = 79;
			this._numberOfInfoMessagesButton.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.InformationIcon_v5;
			this._numberOfInfoMessagesButton.Name = "_numberOfInfoMessagesButton";
			this._numberOfInfoMessagesButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this._numberOfInfoMessagesButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._numberOfInfoMessagesButton_ItemClick);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._barManager;
			this.barDockControlTop.Size = new System.Drawing.Size(1095, 45);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 740);
			this.barDockControlBottom.Manager = this._barManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(1095, 26);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 45);
			this.barDockControlLeft.Manager = this._barManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 695);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(1095, 45);
			this.barDockControlRight.Manager = this._barManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 695);
			// 
			// _dockingManager
			// 
			this._dockingManager.Form = this;
			this._dockingManager.MenuManager = this._barManager;
			this._dockingManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.panelContainer1,
            this._projectExplorerPanel,
            this._catalogExplorerPanel});
			this._dockingManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane"});
			// 
			// panelContainer1
			// 
			this.panelContainer1.ActiveChild = this._errorsWarningsPanel;
			this.panelContainer1.Controls.Add(this._errorsWarningsPanel);
			this.panelContainer1.Controls.Add(this._featureHintsViewerPanel);
			this.panelContainer1.Controls.Add(this._applicationOutputPanel);
			this.panelContainer1.Controls.Add(this._commandQueueContentsPanel);
			this.panelContainer1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
			this.panelContainer1.FloatVertical = true;
			this.panelContainer1.ID = new System.Guid("9940ef3b-0486-4102-8b2d-033379e58e6e");
			this.panelContainer1.Location = new System.Drawing.Point(0, 540);
			this.panelContainer1.Name = "panelContainer1";
			this.panelContainer1.OriginalSize = new System.Drawing.Size(200, 200);
			this.panelContainer1.Size = new System.Drawing.Size(1095, 200);
			this.panelContainer1.Tabbed = true;
			this.panelContainer1.Text = "panelContainer1";
			// 
			// _errorsWarningsPanel
			// 
			this._errorsWarningsPanel.Controls.Add(this.controlContainer2);
			this._errorsWarningsPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
			this._errorsWarningsPanel.FloatVertical = true;
			this._errorsWarningsPanel.ID = new System.Guid("9744f701-1275-4853-b00c-cd6481af8dbc");
			this._errorsWarningsPanel.Location = new System.Drawing.Point(3, 27);
			this._errorsWarningsPanel.Name = "_errorsWarningsPanel";
			this._errorsWarningsPanel.Options.AllowDockAsTabbedDocument = false;
			this._errorsWarningsPanel.Options.ShowCloseButton = false;
			this._errorsWarningsPanel.OriginalSize = new System.Drawing.Size(1087, 145);
			this._errorsWarningsPanel.Size = new System.Drawing.Size(1089, 144);
			this._errorsWarningsPanel.Text = "Errors & Warnings";
			// 
			// controlContainer2
			// 
			this.controlContainer2.Location = new System.Drawing.Point(0, 0);
			this.controlContainer2.Name = "controlContainer2";
			this.controlContainer2.Size = new System.Drawing.Size(1089, 144);
			this.controlContainer2.TabIndex = 0;
			// 
			// _featureHintsViewerPanel
			// 
			this._featureHintsViewerPanel.Controls.Add(this.controlContainer1);
			this._featureHintsViewerPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
			this._featureHintsViewerPanel.FloatVertical = true;
			this._featureHintsViewerPanel.ID = new System.Guid("7f35d440-0238-4b23-91d7-9dccb9145aad");
			this._featureHintsViewerPanel.Location = new System.Drawing.Point(3, 27);
			this._featureHintsViewerPanel.Name = "_featureHintsViewerPanel";
			this._featureHintsViewerPanel.Options.AllowDockAsTabbedDocument = false;
			this._featureHintsViewerPanel.Options.ShowCloseButton = false;
			this._featureHintsViewerPanel.OriginalSize = new System.Drawing.Size(1087, 145);
			this._featureHintsViewerPanel.Size = new System.Drawing.Size(1089, 144);
			this._featureHintsViewerPanel.Text = "Feature Hints";
			// 
			// controlContainer1
			// 
			this.controlContainer1.Location = new System.Drawing.Point(0, 0);
			this.controlContainer1.Name = "controlContainer1";
			this.controlContainer1.Size = new System.Drawing.Size(1089, 144);
			this.controlContainer1.TabIndex = 0;
			// 
			// _applicationOutputPanel
			// 
			this._applicationOutputPanel.Controls.Add(this.controlContainer3);
			this._applicationOutputPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
			this._applicationOutputPanel.FloatVertical = true;
			this._applicationOutputPanel.ID = new System.Guid("9f299b2a-05a7-49b2-a414-bf71a036afdf");
			this._applicationOutputPanel.Location = new System.Drawing.Point(3, 27);
			this._applicationOutputPanel.Name = "_applicationOutputPanel";
			this._applicationOutputPanel.Options.AllowDockAsTabbedDocument = false;
			this._applicationOutputPanel.Options.ShowCloseButton = false;
			this._applicationOutputPanel.OriginalSize = new System.Drawing.Size(1087, 145);
			this._applicationOutputPanel.Size = new System.Drawing.Size(1089, 144);
			this._applicationOutputPanel.Text = "Application Output";
			// 
			// controlContainer3
			// 
			this.controlContainer3.Location = new System.Drawing.Point(0, 0);
			this.controlContainer3.Name = "controlContainer3";
			this.controlContainer3.Size = new System.Drawing.Size(1089, 144);
			this.controlContainer3.TabIndex = 0;
			// 
			// _commandQueueContentsPanel
			// 
			this._commandQueueContentsPanel.Controls.Add(this.controlContainer4);
			this._commandQueueContentsPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
			this._commandQueueContentsPanel.FloatVertical = true;
			this._commandQueueContentsPanel.ID = new System.Guid("aff66649-e95e-48d8-bd8b-b7d1e12de89f");
			this._commandQueueContentsPanel.Location = new System.Drawing.Point(3, 27);
			this._commandQueueContentsPanel.Name = "_commandQueueContentsPanel";
			this._commandQueueContentsPanel.Options.AllowDockAsTabbedDocument = false;
			this._commandQueueContentsPanel.Options.ShowCloseButton = false;
			this._commandQueueContentsPanel.OriginalSize = new System.Drawing.Size(1087, 145);
			this._commandQueueContentsPanel.Size = new System.Drawing.Size(1089, 144);
			this._commandQueueContentsPanel.Text = "Command Queue";
			// 
			// controlContainer4
			// 
			this.controlContainer4.Location = new System.Drawing.Point(0, 0);
			this.controlContainer4.Name = "controlContainer4";
			this.controlContainer4.Size = new System.Drawing.Size(1089, 144);
			this.controlContainer4.TabIndex = 0;
			// 
			// _projectExplorerPanel
			// 
			this._projectExplorerPanel.Controls.Add(this.dockPanel1_Container);
			this._projectExplorerPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
			this._projectExplorerPanel.ID = new System.Guid("3c2173ed-f913-4f1e-91c2-6e6fd86c7971");
			this._projectExplorerPanel.Location = new System.Drawing.Point(0, 45);
			this._projectExplorerPanel.Name = "_projectExplorerPanel";
			this._projectExplorerPanel.Options.AllowDockAsTabbedDocument = false;
			this._projectExplorerPanel.Options.ShowCloseButton = false;
			this._projectExplorerPanel.OriginalSize = new System.Drawing.Size(296, 200);
			this._projectExplorerPanel.Size = new System.Drawing.Size(296, 495);
			this._projectExplorerPanel.Text = "Project Explorer";
			// 
			// dockPanel1_Container
			// 
			this.dockPanel1_Container.Location = new System.Drawing.Point(3, 26);
			this.dockPanel1_Container.Name = "dockPanel1_Container";
			this.dockPanel1_Container.Size = new System.Drawing.Size(289, 466);
			this.dockPanel1_Container.TabIndex = 0;
			// 
			// _catalogExplorerPanel
			// 
			this._catalogExplorerPanel.Controls.Add(this.dockPanel2_Container);
			this._catalogExplorerPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
			this._catalogExplorerPanel.ID = new System.Guid("f17f94a0-f470-4f9f-b7dc-73d70515a517");
			this._catalogExplorerPanel.Location = new System.Drawing.Point(823, 45);
			this._catalogExplorerPanel.Name = "_catalogExplorerPanel";
			this._catalogExplorerPanel.Options.AllowDockAsTabbedDocument = false;
			this._catalogExplorerPanel.Options.ShowCloseButton = false;
			this._catalogExplorerPanel.OriginalSize = new System.Drawing.Size(272, 200);
			this._catalogExplorerPanel.Size = new System.Drawing.Size(272, 495);
			this._catalogExplorerPanel.Text = "Catalog Explorer";
			// 
			// dockPanel2_Container
			// 
			this.dockPanel2_Container.Location = new System.Drawing.Point(4, 26);
			this.dockPanel2_Container.Name = "dockPanel2_Container";
			this.dockPanel2_Container.Size = new System.Drawing.Size(265, 466);
			this.dockPanel2_Container.TabIndex = 0;
			// 
			// _openWindowsMenu
			// 
			this._openWindowsMenu.Caption = "&Open Windows";
			this._openWindowsMenu.CategoryGuid = new System.Guid("a01f670c-5e28-4775-9825-f951a6835ffa");
			this._openWindowsMenu.Id = 58;
			this._openWindowsMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._openWindowsMenuItem)});
			this._openWindowsMenu.Name = "_openWindowsMenu";
			// 
			// _openWindowsMenuItem
			// 
			this._openWindowsMenuItem.Caption = "Open Windows";
			this._openWindowsMenuItem.CategoryGuid = new System.Guid("a01f670c-5e28-4775-9825-f951a6835ffa");
			this._openWindowsMenuItem.Id = 59;
			this._openWindowsMenuItem.Name = "_openWindowsMenuItem";
			// 
			// barButtonItem1
			// 
			this.barButtonItem1.Enabled = false;
			this.barButtonItem1.Id = 81;
			this.barButtonItem1.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.GenerateCodeIcon_v5;
			this.barButtonItem1.Name = "barButtonItem1";
			toolTipItem1.Text = "Automaticly generate code";
			superToolTip1.Items.Add(toolTipItem1);
			this.barButtonItem1.SuperTip = superToolTip1;
			// 
			// skinDropDownButtonItem1
			// 
			this.skinDropDownButtonItem1.Id = 84;
			this.skinDropDownButtonItem1.Name = "skinDropDownButtonItem1";
			// 
			// skinBarSubItem1
			// 
			this.skinBarSubItem1.Caption = "skinBarSubItem1";
			this.skinBarSubItem1.Id = 85;
			this.skinBarSubItem1.Name = "skinBarSubItem1";
			// 
			// skinPaletteDropDownButtonItem1
			// 
			this.skinPaletteDropDownButtonItem1.Enabled = false;
			this.skinPaletteDropDownButtonItem1.Id = 86;
			this.skinPaletteDropDownButtonItem1.Name = "skinPaletteDropDownButtonItem1";
			// 
			// skinBarSubItem2
			// 
			this.skinBarSubItem2.Caption = "skinBarSubItem2";
			this.skinBarSubItem2.Id = 87;
			this.skinBarSubItem2.Name = "skinBarSubItem2";
			// 
			// barButtonItem2
			// 
			this.barButtonItem2.Caption = "barButtonItem2";
			this.barButtonItem2.Id = 91;
			this.barButtonItem2.Name = "barButtonItem2";
			// 
			// _tabbedView
			// 
			this._tabbedView.DocumentProperties.AllowPin = true;
			this._tabbedView.DocumentProperties.UseFormIconAsDocumentImage = true;
			this._tabbedView.DocumentActivated += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this._tabbedView_DocumentActivated);
			this._tabbedView.DocumentDeactivated += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this._tabbedView_DocumentDeactivated);
			this._tabbedView.DocumentClosing += new DevExpress.XtraBars.Docking2010.Views.DocumentCancelEventHandler(this._tabbedView_DocumentClosing);
			this._tabbedView.DocumentClosed += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this._tabbedView_DocumentClosed);
			this._tabbedView.PopupMenuShowing += new DevExpress.XtraBars.Docking2010.Views.PopupMenuShowingEventHandler(this._tabbedView_PopupMenuShowing);
			this._tabbedView.EndFloating += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this._tabbedView_EndFloating);
			this._tabbedView.EndDocking += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this._tabbedView_EndDocking);
			// 
			// MainWindow
			// 
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._catalogExplorerPanel);
			this.Controls.Add(this._projectExplorerPanel);
			this.Controls.Add(this.panelContainer1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "MainWindow";
			this.Size = new System.Drawing.Size(1095, 766);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainWindow_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainWindow_DragEnter);
			((System.ComponentModel.ISupportInitialize)(this._documentManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._statusBarProgressBarControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dockingManager)).EndInit();
			this.panelContainer1.ResumeLayout(false);
			this._errorsWarningsPanel.ResumeLayout(false);
			this._featureHintsViewerPanel.ResumeLayout(false);
			this._applicationOutputPanel.ResumeLayout(false);
			this._commandQueueContentsPanel.ResumeLayout(false);
			this._projectExplorerPanel.ResumeLayout(false);
			this._catalogExplorerPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._tabbedView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
