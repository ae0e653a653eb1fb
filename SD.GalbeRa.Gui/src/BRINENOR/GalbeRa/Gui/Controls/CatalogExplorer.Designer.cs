namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Generic Catalog explorer control.
	/// </summary>
	public partial class CatalogExplorer : DevExpress.XtraEditors.XtraUserControl
	{
		#region Designer Member Declarations
		private BetterTreeList _mainTreeView;
		private DevExpress.XtraBars.BarManager _mainBarManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem _showDetailsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _renameMetaDataElementMenuItem;
		private DevExpress.XtraBars.BarSubItem _setNumberOfResultsetsMenu;
		private DevExpress.XtraBars.BarButtonItem _setResultsetsTo0MenuItem;
		private DevExpress.XtraBars.BarButtonItem _setResultsetsTo1MenuItem;
		private DevExpress.XtraBars.BarButtonItem _setResultsetsTo2OrMoreMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerTablesToEntitiesMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerViewsToEntitiesMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerToEntitiesMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerTablesToTypedViewsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerViewsToTypedViewsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerToTypedViewsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerStoredProceduresToSPCallsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerToSPCallsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerResultsetsToTypedViewsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _excludeFromProjectMenuItem;
		private DevExpress.XtraBars.BarButtonItem _toggleMarkedForDeletionMenuItem;
		private DevExpress.XtraBars.BarButtonItem _exportMetaDataAsCreateScriptMenuItem;
		private DevExpress.XtraBars.BarButtonItem _exportMetaDataAsUpdateScriptMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addMetaDataStorageForDatabaseMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addMetaDataFromDatabaseMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerToTvfCallsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerTvfsToTvfCallsMenuItem;
		private DevExpress.XtraBars.BarSubItem _setActionRuleMenu;
		private DevExpress.XtraBars.BarButtonItem _collapseChildNodesMenuItem;
		private DevExpress.XtraBars.BarCheckItem _actionRuleNoActionMenuItem;
		private DevExpress.XtraBars.BarCheckItem _actionRuleCascadeMenuItem;
		private DevExpress.XtraBars.BarCheckItem _actionRuleSetToDefaultMenuItem;
		private DevExpress.XtraBars.BarCheckItem _actionRuleSetToNULLMenuItem;
		private DevExpress.XtraBars.BarCheckItem _actionRuleRestrictMenuItem;
		private DevExpress.XtraBars.BarButtonItem _syncRelationalModelDataMenuItem;
		private DevExpress.XtraBars.BarButtonItem _createSelectAllQueryMenuItem;
		private DevExpress.XtraBars.BarButtonItem _createSelect100QueryMenuItem;
		private DevExpress.Utils.ImageCollection _treeIconCollection;
		private DevExpress.XtraBars.PopupMenu _nodePopupMenu;
		private BetterSearchControl _mainTreeViewSearchControl;
		#endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = new System.ComponentModel.Container();

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogExplorer));
			this._mainTreeView = new BetterTreeList();
			this._mainBarManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._showDetailsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._renameMetaDataElementMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._setNumberOfResultsetsMenu = new DevExpress.XtraBars.BarSubItem();
			this._setResultsetsTo0MenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._setResultsetsTo1MenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._setResultsetsTo2OrMoreMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerTablesToEntitiesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerViewsToEntitiesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerToEntitiesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerTablesToTypedViewsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerViewsToTypedViewsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerToTypedViewsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerStoredProceduresToSPCallsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerToSPCallsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerResultsetsToTypedViewsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._excludeFromProjectMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._toggleMarkedForDeletionMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._exportMetaDataAsCreateScriptMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._exportMetaDataAsUpdateScriptMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addMetaDataStorageForDatabaseMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addMetaDataFromDatabaseMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerToTvfCallsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerTvfsToTvfCallsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._setActionRuleMenu = new DevExpress.XtraBars.BarSubItem();
			this._collapseChildNodesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._actionRuleNoActionMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._actionRuleCascadeMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._actionRuleSetToDefaultMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._actionRuleSetToNULLMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._actionRuleRestrictMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._syncRelationalModelDataMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._createSelectAllQueryMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._createSelect100QueryMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._treeIconCollection = new DevExpress.Utils.ImageCollection(this.components);
			this._nodePopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this._mainTreeViewSearchControl = new BetterSearchControl();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIconCollection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._nodePopupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeViewSearchControl.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _mainTreeView
			// 
			this._mainTreeView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._mainTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTreeView.Location = new System.Drawing.Point(0, 20);
			this._mainTreeView.MenuManager = this._mainBarManager;
			this._mainTreeView.Name = "_mainTreeView";
			this._mainTreeView.OptionsBehavior.Editable = false;
			this._mainTreeView.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.Matches;
			this._mainTreeView.OptionsFind.ExpandNodesOnIncrementalSearch = true;
			this._mainTreeView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainTreeView.OptionsSelection.MultiSelect = true;
			this._mainTreeView.OptionsView.AutoWidth = false;
			this._mainTreeView.OptionsView.BestFitNodes = DevExpress.XtraTreeList.TreeListBestFitNodes.Display;
			this._mainTreeView.OptionsView.ShowColumns = false;
			this._mainTreeView.OptionsView.ShowHorzLines = false;
			this._mainTreeView.OptionsView.ShowIndicator = false;
			this._mainTreeView.OptionsView.ShowVertLines = false;
			this._mainTreeView.Size = new System.Drawing.Size(432, 494);
			this._mainTreeView.StateImageList = this._treeIconCollection;
			this._mainTreeView.TabIndex = 5;
			this._mainTreeView.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterExpand);
			this._mainTreeView.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterCollapse);
			this._mainTreeView.SelectionChanged += new System.EventHandler(this._mainTreeView_SelectionChanged);
			this._mainTreeView.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this._mainTreeView_CustomDrawNodeCell);
			this._mainTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._mainTreeView_MouseDown);
			this._mainTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this._mainTreeView_MouseUp);
			// 
			// _mainBarManager
			// 
			this._mainBarManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("ActionRuleGroup", new System.Guid("e5db1ab2-d018-4b06-8b26-ffdc00c74ead"))});
			this._mainBarManager.DockControls.Add(this.barDockControlTop);
			this._mainBarManager.DockControls.Add(this.barDockControlBottom);
			this._mainBarManager.DockControls.Add(this.barDockControlLeft);
			this._mainBarManager.DockControls.Add(this.barDockControlRight);
			this._mainBarManager.Form = this;
			this._mainBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._showDetailsMenuItem,
            this._renameMetaDataElementMenuItem,
            this._setNumberOfResultsetsMenu,
            this._setResultsetsTo0MenuItem,
            this._setResultsetsTo1MenuItem,
            this._setResultsetsTo2OrMoreMenuItem,
            this._reverseEngineerTablesToEntitiesMenuItem,
            this._reverseEngineerViewsToEntitiesMenuItem,
            this._reverseEngineerToEntitiesMenuItem,
            this._reverseEngineerTablesToTypedViewsMenuItem,
            this._reverseEngineerViewsToTypedViewsMenuItem,
            this._reverseEngineerToTypedViewsMenuItem,
            this._reverseEngineerStoredProceduresToSPCallsMenuItem,
            this._reverseEngineerToSPCallsMenuItem,
            this._reverseEngineerResultsetsToTypedViewsMenuItem,
            this._excludeFromProjectMenuItem,
            this._toggleMarkedForDeletionMenuItem,
            this._exportMetaDataAsCreateScriptMenuItem,
            this._exportMetaDataAsUpdateScriptMenuItem,
            this._addMetaDataStorageForDatabaseMenuItem,
            this._addMetaDataFromDatabaseMenuItem,
            this._reverseEngineerToTvfCallsMenuItem,
            this._reverseEngineerTvfsToTvfCallsMenuItem,
            this._setActionRuleMenu,
            this._collapseChildNodesMenuItem,
            this._actionRuleNoActionMenuItem,
            this._actionRuleCascadeMenuItem,
            this._actionRuleSetToDefaultMenuItem,
            this._actionRuleSetToNULLMenuItem,
            this._actionRuleRestrictMenuItem,
            this._syncRelationalModelDataMenuItem,
            this._createSelectAllQueryMenuItem,
            this._createSelect100QueryMenuItem});
			this._mainBarManager.MaxItemId = 43;
			this._mainBarManager.ShortcutItemClick += new DevExpress.XtraBars.ShortcutItemClickEventHandler(this._mainBarManager_ShortcutItemClick);
			this._mainBarManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._mainBarManager_ItemClick);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._mainBarManager;
			this.barDockControlTop.Size = new System.Drawing.Size(432, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 514);
			this.barDockControlBottom.Manager = this._mainBarManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(432, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			this.barDockControlLeft.Manager = this._mainBarManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 514);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(432, 0);
			this.barDockControlRight.Manager = this._mainBarManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 514);
			// 
			// _showDetailsMenuItem
			// 
			this._showDetailsMenuItem.Caption = "Show Details...";
			this._showDetailsMenuItem.Id = 0;
			this._showDetailsMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control);
			this._showDetailsMenuItem.Name = "_showDetailsMenuItem";
			// 
			// _renameMetaDataElementMenuItem
			// 
			this._renameMetaDataElementMenuItem.Caption = "Rename...";
			this._renameMetaDataElementMenuItem.Id = 1;
			this._renameMetaDataElementMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F2);
			this._renameMetaDataElementMenuItem.Name = "_renameMetaDataElementMenuItem";
			// 
			// _setNumberOfResultsetsMenu
			// 
			this._setNumberOfResultsetsMenu.Caption = "Set Number of Resultsets";
			this._setNumberOfResultsetsMenu.Id = 2;
			this._setNumberOfResultsetsMenu.Name = "_setNumberOfResultsetsMenu";
			// 
			// _setResultsetsTo0MenuItem
			// 
			this._setResultsetsTo0MenuItem.Caption = "0";
			this._setResultsetsTo0MenuItem.Id = 3;
			this._setResultsetsTo0MenuItem.Name = "_setResultsetsTo0MenuItem";
			// 
			// _setResultsetsTo1MenuItem
			// 
			this._setResultsetsTo1MenuItem.Caption = "1";
			this._setResultsetsTo1MenuItem.Id = 4;
			this._setResultsetsTo1MenuItem.Name = "_setResultsetsTo1MenuItem";
			// 
			// _setResultsetsTo2OrMoreMenuItem
			// 
			this._setResultsetsTo2OrMoreMenuItem.Caption = "2 or more";
			this._setResultsetsTo2OrMoreMenuItem.Id = 5;
			this._setResultsetsTo2OrMoreMenuItem.Name = "_setResultsetsTo2OrMoreMenuItem";
			// 
			// _reverseEngineerTablesToEntitiesMenuItem
			// 
			this._reverseEngineerTablesToEntitiesMenuItem.Caption = "Reverse-engineer Tables to Entity Definitions...";
			this._reverseEngineerTablesToEntitiesMenuItem.Id = 6;
			this._reverseEngineerTablesToEntitiesMenuItem.Name = "_reverseEngineerTablesToEntitiesMenuItem";
			// 
			// _reverseEngineerViewsToEntitiesMenuItem
			// 
			this._reverseEngineerViewsToEntitiesMenuItem.Caption = "Reverse-engineer Views to Entity Definitions...";
			this._reverseEngineerViewsToEntitiesMenuItem.Id = 7;
			this._reverseEngineerViewsToEntitiesMenuItem.Name = "_reverseEngineerViewsToEntitiesMenuItem";
			// 
			// _reverseEngineerToEntitiesMenuItem
			// 
			this._reverseEngineerToEntitiesMenuItem.Caption = "Reverse-engineer to Entity Definition(s)...";
			this._reverseEngineerToEntitiesMenuItem.Id = 8;
			this._reverseEngineerToEntitiesMenuItem.Name = "_reverseEngineerToEntitiesMenuItem";
			// 
			// _reverseEngineerTablesToTypedViewsMenuItem
			// 
			this._reverseEngineerTablesToTypedViewsMenuItem.Caption = "Reverse-engineer Tables to TypedView Definitions...";
			this._reverseEngineerTablesToTypedViewsMenuItem.Id = 9;
			this._reverseEngineerTablesToTypedViewsMenuItem.Name = "_reverseEngineerTablesToTypedViewsMenuItem";
			// 
			// _reverseEngineerViewsToTypedViewsMenuItem
			// 
			this._reverseEngineerViewsToTypedViewsMenuItem.Caption = "Reverse-engineer Views to TypedView Definitions...";
			this._reverseEngineerViewsToTypedViewsMenuItem.Id = 10;
			this._reverseEngineerViewsToTypedViewsMenuItem.Name = "_reverseEngineerViewsToTypedViewsMenuItem";
			// 
			// _reverseEngineerToTypedViewsMenuItem
			// 
			this._reverseEngineerToTypedViewsMenuItem.Caption = "Reverse-engineer to TypedView Definition(s)...";
			this._reverseEngineerToTypedViewsMenuItem.Id = 11;
			this._reverseEngineerToTypedViewsMenuItem.Name = "_reverseEngineerToTypedViewsMenuItem";
			// 
			// _reverseEngineerStoredProceduresToSPCallsMenuItem
			// 
			this._reverseEngineerStoredProceduresToSPCallsMenuItem.Caption = "Create Call Definitions to Stored Procedures...";
			this._reverseEngineerStoredProceduresToSPCallsMenuItem.Id = 12;
			this._reverseEngineerStoredProceduresToSPCallsMenuItem.Name = "_reverseEngineerStoredProceduresToSPCallsMenuItem";
			// 
			// _reverseEngineerToSPCallsMenuItem
			// 
			this._reverseEngineerToSPCallsMenuItem.Caption = "Create Stored Procedure Call Definitions...";
			this._reverseEngineerToSPCallsMenuItem.Id = 13;
			this._reverseEngineerToSPCallsMenuItem.Name = "_reverseEngineerToSPCallsMenuItem";
			// 
			// _reverseEngineerResultsetsToTypedViewsMenuItem
			// 
			this._reverseEngineerResultsetsToTypedViewsMenuItem.Caption = "Reverse-engineer Resultsets to TypedView Definitions...";
			this._reverseEngineerResultsetsToTypedViewsMenuItem.Id = 14;
			this._reverseEngineerResultsetsToTypedViewsMenuItem.Name = "_reverseEngineerResultsetsToTypedViewsMenuItem";
			// 
			// _excludeFromProjectMenuItem
			// 
			this._excludeFromProjectMenuItem.Caption = "Exclude From Project";
			this._excludeFromProjectMenuItem.Id = 15;
			this._excludeFromProjectMenuItem.Name = "_excludeFromProjectMenuItem";
			// 
			// _toggleMarkedForDeletionMenuItem
			// 
			this._toggleMarkedForDeletionMenuItem.Caption = "Toggle Marked for Deletion Flag";
			this._toggleMarkedForDeletionMenuItem.Id = 16;
			this._toggleMarkedForDeletionMenuItem.Name = "_toggleMarkedForDeletionMenuItem";
			// 
			// _exportMetaDataAsCreateScriptMenuItem
			// 
			this._exportMetaDataAsCreateScriptMenuItem.Caption = "Generate Database Schema Create Script (DDL SQL)...";
			this._exportMetaDataAsCreateScriptMenuItem.Id = 17;
			this._exportMetaDataAsCreateScriptMenuItem.Name = "_exportMetaDataAsCreateScriptMenuItem";
			// 
			// _exportMetaDataAsUpdateScriptMenuItem
			// 
			this._exportMetaDataAsUpdateScriptMenuItem.Caption = "Generate Database Schema Update Script (DDL SQL)...";
			this._exportMetaDataAsUpdateScriptMenuItem.Id = 18;
			this._exportMetaDataAsUpdateScriptMenuItem.Name = "_exportMetaDataAsUpdateScriptMenuItem";
			// 
			// _addMetaDataStorageForDatabaseMenuItem
			// 
			this._addMetaDataStorageForDatabaseMenuItem.Caption = "Add Relational Model Data Storage for a Database...";
			this._addMetaDataStorageForDatabaseMenuItem.Id = 19;
			this._addMetaDataStorageForDatabaseMenuItem.Name = "_addMetaDataStorageForDatabaseMenuItem";
			// 
			// _addMetaDataFromDatabaseMenuItem
			// 
			this._addMetaDataFromDatabaseMenuItem.Caption = "Add Relational Model Data from a Database...";
			this._addMetaDataFromDatabaseMenuItem.Id = 20;
			this._addMetaDataFromDatabaseMenuItem.Name = "_addMetaDataFromDatabaseMenuItem";
			// 
			// _reverseEngineerToTvfCallsMenuItem
			// 
			this._reverseEngineerToTvfCallsMenuItem.Caption = "Create Table Valued Function Call Definitions...";
			this._reverseEngineerToTvfCallsMenuItem.Id = 22;
			this._reverseEngineerToTvfCallsMenuItem.Name = "_reverseEngineerToTvfCallsMenuItem";
			// 
			// _reverseEngineerTvfsToTvfCallsMenuItem
			// 
			this._reverseEngineerTvfsToTvfCallsMenuItem.Caption = "Create Call Definitions to Table Valued Functions...";
			this._reverseEngineerTvfsToTvfCallsMenuItem.Id = 23;
			this._reverseEngineerTvfsToTvfCallsMenuItem.Name = "_reverseEngineerTvfsToTvfCallsMenuItem";
			// 
			// _setActionRuleMenu
			// 
			this._setActionRuleMenu.Caption = "Set Action Rule";
			this._setActionRuleMenu.Id = 24;
			this._setActionRuleMenu.Name = "_setActionRuleMenu";
			// 
			// _collapseChildNodesMenuItem
			// 
			this._collapseChildNodesMenuItem.Caption = "Collapse Child Nodes";
			this._collapseChildNodesMenuItem.Id = 30;
			this._collapseChildNodesMenuItem.Name = "_collapseChildNodesMenuItem";
			// 
			// _actionRuleNoActionMenuItem
			// 
			this._actionRuleNoActionMenuItem.Caption = "No Action";
			this._actionRuleNoActionMenuItem.CategoryGuid = new System.Guid("e5db1ab2-d018-4b06-8b26-ffdc00c74ead");
			this._actionRuleNoActionMenuItem.GroupIndex = 1;
			this._actionRuleNoActionMenuItem.Id = 31;
			this._actionRuleNoActionMenuItem.Name = "_actionRuleNoActionMenuItem";
			// 
			// _actionRuleCascadeMenuItem
			// 
			this._actionRuleCascadeMenuItem.Caption = "Cascade";
			this._actionRuleCascadeMenuItem.CategoryGuid = new System.Guid("e5db1ab2-d018-4b06-8b26-ffdc00c74ead");
			this._actionRuleCascadeMenuItem.GroupIndex = 1;
			this._actionRuleCascadeMenuItem.Id = 32;
			this._actionRuleCascadeMenuItem.Name = "_actionRuleCascadeMenuItem";
			// 
			// _actionRuleSetToDefaultMenuItem
			// 
			this._actionRuleSetToDefaultMenuItem.Caption = "Set to Default";
			this._actionRuleSetToDefaultMenuItem.CategoryGuid = new System.Guid("e5db1ab2-d018-4b06-8b26-ffdc00c74ead");
			this._actionRuleSetToDefaultMenuItem.GroupIndex = 1;
			this._actionRuleSetToDefaultMenuItem.Id = 33;
			this._actionRuleSetToDefaultMenuItem.Name = "_actionRuleSetToDefaultMenuItem";
			// 
			// _actionRuleSetToNULLMenuItem
			// 
			this._actionRuleSetToNULLMenuItem.Caption = "Set to NULL";
			this._actionRuleSetToNULLMenuItem.CategoryGuid = new System.Guid("e5db1ab2-d018-4b06-8b26-ffdc00c74ead");
			this._actionRuleSetToNULLMenuItem.GroupIndex = 1;
			this._actionRuleSetToNULLMenuItem.Id = 34;
			this._actionRuleSetToNULLMenuItem.Name = "_actionRuleSetToNULLMenuItem";
			// 
			// _actionRuleRestrictMenuItem
			// 
			this._actionRuleRestrictMenuItem.Caption = "Restrict";
			this._actionRuleRestrictMenuItem.CategoryGuid = new System.Guid("e5db1ab2-d018-4b06-8b26-ffdc00c74ead");
			this._actionRuleRestrictMenuItem.GroupIndex = 1;
			this._actionRuleRestrictMenuItem.Id = 35;
			this._actionRuleRestrictMenuItem.Name = "_actionRuleRestrictMenuItem";
			// 
			// _syncRelationalModelDataMenuItem
			// 
			this._syncRelationalModelDataMenuItem.Caption = "Sync Relational Model Data...";
			this._syncRelationalModelDataMenuItem.Id = 36;
			this._syncRelationalModelDataMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.SyncIcon;
			this._syncRelationalModelDataMenuItem.Name = "_syncRelationalModelDataMenuItem";
			// 
			// _createSelectAllQueryMenuItem
			// 
			this._createSelectAllQueryMenuItem.Caption = "Create Select All SQL Query to Clipboard";
			this._createSelectAllQueryMenuItem.Id = 40;
			this._createSelectAllQueryMenuItem.Name = "_createSelectAllQueryMenuItem";
			// 
			// _createSelect100QueryMenuItem
			// 
			this._createSelect100QueryMenuItem.Caption = "Create Select Top 100 SQL Query to Clipboard";
			this._createSelect100QueryMenuItem.Id = 41;
			this._createSelect100QueryMenuItem.Name = "_createSelect100QueryMenuItem";
			// 
			// _treeIconCollection
			// 
			this._treeIconCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_treeIconCollection.ImageStream")));
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogsRootIcon_v5, "CatalogsRootIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._treeIconCollection.Images.SetKeyName(0, "CatalogsRootIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogsIcon_v5, "CatalogsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._treeIconCollection.Images.SetKeyName(1, "CatalogsIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogIcon_v5, "CatalogIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._treeIconCollection.Images.SetKeyName(2, "CatalogIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SchemasIcon_v5, "SchemasIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 3);
			this._treeIconCollection.Images.SetKeyName(3, "SchemasIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SchemaIcon_v5, "SchemaIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 4);
			this._treeIconCollection.Images.SetKeyName(4, "SchemaIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SequencesIcon_v5, "SequencesIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 5);
			this._treeIconCollection.Images.SetKeyName(5, "SequencesIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SequenceIcon_v5, "SequenceIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 6);
			this._treeIconCollection.Images.SetKeyName(6, "SequenceIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TablesIcon_v5, "TablesIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 7);
			this._treeIconCollection.Images.SetKeyName(7, "TablesIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TableIcon_v5, "TableIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 8);
			this._treeIconCollection.Images.SetKeyName(8, "TableIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ViewsIcon_v5, "ViewsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 9);
			this._treeIconCollection.Images.SetKeyName(9, "ViewsIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ViewIcon_v5, "ViewIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 10);
			this._treeIconCollection.Images.SetKeyName(10, "ViewIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.StoredProcsIcon_v5, "StoredProcsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 11);
			this._treeIconCollection.Images.SetKeyName(11, "StoredProcsIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.StoredProcIcon_v5, "StoredProcIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 12);
			this._treeIconCollection.Images.SetKeyName(12, "StoredProcIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TableViewFieldsIcon_v5, "TableViewFieldsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 13);
			this._treeIconCollection.Images.SetKeyName(13, "TableViewFieldsIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TableViewFieldIcon_v5, "TableViewFieldIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 14);
			this._treeIconCollection.Images.SetKeyName(14, "TableViewFieldIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TableFieldPKIcon_v5, "TableFieldPKIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 15);
			this._treeIconCollection.Images.SetKeyName(15, "TableFieldPKIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ParametersIcon_v5, "ParametersIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 16);
			this._treeIconCollection.Images.SetKeyName(16, "ParametersIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.InputParameterIcon_v5, "InputParameterIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 17);
			this._treeIconCollection.Images.SetKeyName(17, "InputParameterIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.OutputParameterIcon_v5, "OutputParameterIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 18);
			this._treeIconCollection.Images.SetKeyName(18, "OutputParameterIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.InputOutputParameterIcon_v5, "InputOutputParameterIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 19);
			this._treeIconCollection.Images.SetKeyName(19, "InputOutputParameterIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ForeignKeysIcon_v5, "ForeignKeysIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 20);
			this._treeIconCollection.Images.SetKeyName(20, "ForeignKeysIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ForeignKeyIcon_v5, "ForeignKeyIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 21);
			this._treeIconCollection.Images.SetKeyName(21, "ForeignKeyIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.FkFieldPairIcon_v5, "FkFieldPairIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 22);
			this._treeIconCollection.Images.SetKeyName(22, "FkFieldPairIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.UniqueConstraintsIcon_v5, "UniqueConstraintsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 23);
			this._treeIconCollection.Images.SetKeyName(23, "UniqueConstraintsIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.UniqueConstraintIcon_v5, "UniqueConstraintIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 24);
			this._treeIconCollection.Images.SetKeyName(24, "UniqueConstraintIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedSequenceIcon_v5, "DeletedSequenceIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 25);
			this._treeIconCollection.Images.SetKeyName(25, "DeletedSequenceIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedTableIcon_v5, "DeletedTableIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 26);
			this._treeIconCollection.Images.SetKeyName(26, "DeletedTableIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedTableViewFieldIcon_v, "DeletedTableViewFieldIcon_v", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 27);
			this._treeIconCollection.Images.SetKeyName(27, "DeletedTableViewFieldIcon_v");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedTableFieldPKIcon_v5, "DeletedTableFieldPKIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 28);
			this._treeIconCollection.Images.SetKeyName(28, "DeletedTableFieldPKIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedForeignKeyIcon_v5, "DeletedForeignKeyIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 29);
			this._treeIconCollection.Images.SetKeyName(29, "DeletedForeignKeyIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedFkFieldPairIcon_v5, "DeletedFkFieldPairIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 30);
			this._treeIconCollection.Images.SetKeyName(30, "DeletedFkFieldPairIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedUniqueConstraintIcon, "DeletedUniqueConstraintIcon", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 31);
			this._treeIconCollection.Images.SetKeyName(31, "DeletedUniqueConstraintIcon");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedTableViewFieldsIcon_v5, "DeletedTableViewFieldsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 32);
			this._treeIconCollection.Images.SetKeyName(32, "DeletedTableViewFieldsIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedFKsIcon_v5, "DeletedFKsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 33);
			this._treeIconCollection.Images.SetKeyName(33, "DeletedFKsIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedUCsIcon_v5, "DeletedUCsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 34);
			this._treeIconCollection.Images.SetKeyName(34, "DeletedUCsIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TVFsIcon_v5, "TVFsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 35);
			this._treeIconCollection.Images.SetKeyName(35, "TVFsIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TVFIcon_v5, "TVFIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 36);
			this._treeIconCollection.Images.SetKeyName(36, "TVFIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.FKActionRuleIcon_v5, "FKActionRuleIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 37);
			this._treeIconCollection.Images.SetKeyName(37, "FKActionRuleIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedFKActionRuleIcon_v5, "DeletedFKActionRuleIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 38);
			this._treeIconCollection.Images.SetKeyName(38, "DeletedFKActionRuleIcon_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogsRootIconOpen_v5, "CatalogsRootIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 39);
			this._treeIconCollection.Images.SetKeyName(39, "CatalogsRootIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SchemasIconOpen_v5, "SchemasIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 40);
			this._treeIconCollection.Images.SetKeyName(40, "SchemasIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SequencesIconOpen_v5, "SequencesIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 41);
			this._treeIconCollection.Images.SetKeyName(41, "SequencesIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TablesIconOpen_v5, "TablesIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 42);
			this._treeIconCollection.Images.SetKeyName(42, "TablesIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ViewsIconOpen_v5, "ViewsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 43);
			this._treeIconCollection.Images.SetKeyName(43, "ViewsIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.StoredProcsIconOpen_v5, "StoredProcsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 44);
			this._treeIconCollection.Images.SetKeyName(44, "StoredProcsIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TableViewFieldsIconOpen_v5, "TableViewFieldsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 45);
			this._treeIconCollection.Images.SetKeyName(45, "TableViewFieldsIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ParametersIconOpen_v5, "ParametersIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 46);
			this._treeIconCollection.Images.SetKeyName(46, "ParametersIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ForeignKeysIconOpen_v5, "ForeignKeysIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 47);
			this._treeIconCollection.Images.SetKeyName(47, "ForeignKeysIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.UniqueConstraintsIconOpen_v, "UniqueConstraintsIconOpen_v", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 48);
			this._treeIconCollection.Images.SetKeyName(48, "UniqueConstraintsIconOpen_v");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedTableViewFieldsIconOpen_v5, "DeletedTableViewFieldsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 49);
			this._treeIconCollection.Images.SetKeyName(49, "DeletedTableViewFieldsIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedFKsIconOpen_v5, "DeletedFKsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 50);
			this._treeIconCollection.Images.SetKeyName(50, "DeletedFKsIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DeletedUCsIconOpen_v5, "DeletedUCsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 51);
			this._treeIconCollection.Images.SetKeyName(51, "DeletedUCsIconOpen_v5");
			this._treeIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TVFsIconOpen_v5, "TVFsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 52);
			this._treeIconCollection.Images.SetKeyName(52, "TVFsIconOpen_v5");
			// 
			// _nodePopupMenu
			// 
			this._nodePopupMenu.Manager = this._mainBarManager;
			this._nodePopupMenu.Name = "_nodePopupMenu";
			// 
			// _mainTreeViewSearchControl
			// 
			this._mainTreeViewSearchControl.Client = this._mainTreeView;
			this._mainTreeViewSearchControl.Dock = System.Windows.Forms.DockStyle.Top;
			this._mainTreeViewSearchControl.Location = new System.Drawing.Point(0, 0);
			this._mainTreeViewSearchControl.MenuManager = this._mainBarManager;
			this._mainTreeViewSearchControl.Name = "_mainTreeViewSearchControl";
			this._mainTreeViewSearchControl.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Repository.ClearButton(),
            new DevExpress.XtraEditors.Repository.SearchButton(),
            new DevExpress.XtraEditors.Repository.MRUButton()});
			this._mainTreeViewSearchControl.Properties.Client = this._mainTreeView;
			this._mainTreeViewSearchControl.Properties.FindDelay = 300;
			this._mainTreeViewSearchControl.Properties.ShowMRUButton = true;
			this._mainTreeViewSearchControl.Size = new System.Drawing.Size(432, 20);
			this._mainTreeViewSearchControl.TabIndex = 10;
			this._mainTreeViewSearchControl.BeforeNewSearch += new System.EventHandler(this._mainTreeViewSearchControl_BeforeNewSearch);
			this._mainTreeViewSearchControl.AfterSearch += new System.EventHandler(this._mainTreeViewSearchControl_AfterSearch);
			this._mainTreeViewSearchControl.AfterClear += new System.EventHandler(this._mainTreeViewSearchControl_AfterClear);
			// 
			// CatalogExplorer
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._mainTreeView);
			this.Controls.Add(this._mainTreeViewSearchControl);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "CatalogExplorer";
			this.Size = new System.Drawing.Size(432, 514);
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIconCollection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._nodePopupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeViewSearchControl.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
