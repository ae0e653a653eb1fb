namespace SD.GalbeRa.Gui.Controls
{
	partial class ProjectExplorer
	{
		#region Designer Member Declarations
		private DevExpress.XtraBars.BarManager _mainBarManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem _editProjectElementMenuItem;
		private DevExpress.XtraBars.BarButtonItem _renameProjectElementMenuItem;
		private DevExpress.XtraBars.BarButtonItem _removeProjectElementMenuItem;
		private DevExpress.XtraBars.BarButtonItem _makeEntitySubtypeOfMenuItem;
		private DevExpress.XtraBars.BarCheckItem _makeEntityAbstractMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newNormalRelationshipMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newManyToManyRelationshipMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newEntityDefinitionMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newValueTypeDefinitionMenuItem;
		private DevExpress.XtraBars.BarButtonItem _moveToGroupMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addMetaDataFromDatabaseMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addMetaDataStorageForDatabaseMenuItem;
		private DevExpress.XtraBars.BarButtonItem _editProjectSettingsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _constructTargetPerEntityHierarchiesMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newTypedListDefinitionMenuItem;
		private DevExpress.XtraBars.BarButtonItem _moveUpMenuItem;
		private DevExpress.XtraBars.BarButtonItem _moveDownMenuItem;
		private DevExpress.XtraBars.BarButtonItem _validateMenuItem;
		private DevExpress.XtraBars.BarButtonItem _syncRelationalModelDataMenuItem;
		private DevExpress.XtraBars.BarButtonItem _exportMetaDataAsCreateScriptMenuItem;
		private DevExpress.XtraBars.BarButtonItem _exportMetaDataAsUpdateScriptMenuItem;
		private DevExpress.XtraBars.BarButtonItem _switchTargetFrameworkMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generateSourceCodeMenuItem;
		private DevExpress.XtraBars.BarSubItem _runPluginMenu;
		private DevExpress.XtraBars.BarButtonItem _newTypedListBasedOnSelectedEntitiesMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newModelViewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addSelectedEntitiesToModelViewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _destroyHierarchyMenuItem;
		private DevExpress.XtraBars.BarButtonItem _setSelectedFieldsAsIdentifyingFieldsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _autoCreateMissingForeignKeyFieldsMenuItem;
		private DevExpress.XtraBars.BarCheckItem _makeRelationshipModelOnlyMenuItem;
		private DevExpress.XtraBars.BarButtonItem _importMenuItem;
		private DevExpress.XtraBars.BarButtonItem _setFieldOrderMenuItem;
		private DevExpress.XtraBars.BarButtonItem _goToRelatedEntityMenuItem;
		private DevExpress.XtraBars.BarButtonItem _goToSuperTypeMenuItem;
		private DevExpress.XtraBars.BarButtonItem _goToSubTypeMenuItem;
		private DevExpress.XtraBars.BarButtonItem _selectReturnElementMenuItem;
		private DevExpress.XtraBars.BarButtonItem _goToReturnElementMenuItem;
		private DevExpress.XtraBars.BarButtonItem _rescanTypeConvertersAndTypeImportsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _collapseChildNodesMenuItem;
		private DevExpress.XtraBars.BarButtonItem _copyMenuItem;
		private DevExpress.XtraBars.BarButtonItem _pasteNormalMenuItem;
		private DevExpress.XtraBars.BarButtonItem _pasteFullMenuItem;
		private DevExpress.XtraBars.BarButtonItem _pasteNormalSpecificGroupMenuItem;
		private DevExpress.XtraBars.BarButtonItem _pasteFullSpecificGroupMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newDerivedModelMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newRootDocumentMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addSelectedEntitiesToDerivedModelMenuItem;
		private DevExpress.XtraBars.BarButtonItem _createSubTypeMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newEntityThroughQMMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerEntityFromTableMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerEntityFromViewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerTypedViewFromTableMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerTypedViewFromViewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerTypedViewFromResultSetMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerSPCallFromStoredProcedureMenuItem;
		private DevExpress.XtraBars.BarButtonItem _reverseEngineerTVFCallFromTVFMenuItem;
		private DevExpress.XtraBars.BarButtonItem _editProjectElementMappingsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _editProjectElementSettingsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _editTypedListRelationshipsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _editUniqueConstraintsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _editTvfCallReturnElementMappingsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _goToSourceElementMenuItem;
		private DevExpress.XtraBars.PopupMenu _nodePopupMenu;
		private DevExpress.Utils.ImageCollection _treeIconsCollection;
		private DevExpress.XtraBars.BarSubItem _setAllowedActionsMenu;
		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectExplorer));
			this._mainBarManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._editProjectElementMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._renameProjectElementMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._removeProjectElementMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._makeEntitySubtypeOfMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._makeEntityAbstractMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._newNormalRelationshipMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newManyToManyRelationshipMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newEntityDefinitionMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newValueTypeDefinitionMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._moveToGroupMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addMetaDataFromDatabaseMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addMetaDataStorageForDatabaseMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editProjectSettingsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._constructTargetPerEntityHierarchiesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newTypedListDefinitionMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._moveUpMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._moveDownMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._validateMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._syncRelationalModelDataMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._exportMetaDataAsCreateScriptMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._exportMetaDataAsUpdateScriptMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._switchTargetFrameworkMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._generateSourceCodeMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._runPluginMenu = new DevExpress.XtraBars.BarSubItem();
			this._newTypedListBasedOnSelectedEntitiesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newModelViewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addSelectedEntitiesToModelViewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._destroyHierarchyMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._setSelectedFieldsAsIdentifyingFieldsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._autoCreateMissingForeignKeyFieldsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._makeRelationshipModelOnlyMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._importMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._setFieldOrderMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._goToRelatedEntityMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._goToSuperTypeMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._goToSubTypeMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._selectReturnElementMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._goToReturnElementMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._rescanTypeConvertersAndTypeImportsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._collapseChildNodesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._copyMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._pasteNormalMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._pasteFullMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._pasteNormalSpecificGroupMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._pasteFullSpecificGroupMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newDerivedModelMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newRootDocumentMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addSelectedEntitiesToDerivedModelMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._createSubTypeMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newEntityThroughQMMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerEntityFromTableMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerEntityFromViewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerTypedViewFromTableMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerTypedViewFromViewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerTypedViewFromResultSetMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerSPCallFromStoredProcedureMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._reverseEngineerTVFCallFromTVFMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editProjectElementMappingsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editProjectElementSettingsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editTypedListRelationshipsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editUniqueConstraintsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editTvfCallReturnElementMappingsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._goToSourceElementMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._nodePopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this._mainTreeView = new BetterTreeList();
			this._treeIconsCollection = new DevExpress.Utils.ImageCollection(this.components);
			this._mainTreeViewSearchControl = new BetterSearchControl();
			this._setAllowedActionsMenu = new DevExpress.XtraBars.BarSubItem();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._nodePopupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIconsCollection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeViewSearchControl.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _mainBarManager
			// 
			this._mainBarManager.DockControls.Add(this.barDockControlTop);
			this._mainBarManager.DockControls.Add(this.barDockControlBottom);
			this._mainBarManager.DockControls.Add(this.barDockControlLeft);
			this._mainBarManager.DockControls.Add(this.barDockControlRight);
			this._mainBarManager.Form = this;
			this._mainBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._editProjectElementMenuItem,
            this._renameProjectElementMenuItem,
            this._removeProjectElementMenuItem,
            this._makeEntitySubtypeOfMenuItem,
            this._makeEntityAbstractMenuItem,
            this._newNormalRelationshipMenuItem,
            this._newManyToManyRelationshipMenuItem,
            this._newEntityDefinitionMenuItem,
            this._newValueTypeDefinitionMenuItem,
            this._moveToGroupMenuItem,
            this._addMetaDataFromDatabaseMenuItem,
            this._addMetaDataStorageForDatabaseMenuItem,
            this._editProjectSettingsMenuItem,
            this._constructTargetPerEntityHierarchiesMenuItem,
            this._newTypedListDefinitionMenuItem,
            this._moveUpMenuItem,
            this._moveDownMenuItem,
            this._validateMenuItem,
            this._syncRelationalModelDataMenuItem,
            this._exportMetaDataAsCreateScriptMenuItem,
            this._exportMetaDataAsUpdateScriptMenuItem,
            this._switchTargetFrameworkMenuItem,
            this._generateSourceCodeMenuItem,
            this._runPluginMenu,
            this._newTypedListBasedOnSelectedEntitiesMenuItem,
            this._newModelViewMenuItem,
            this._addSelectedEntitiesToModelViewMenuItem,
            this._destroyHierarchyMenuItem,
            this._setSelectedFieldsAsIdentifyingFieldsMenuItem,
            this._autoCreateMissingForeignKeyFieldsMenuItem,
            this._makeRelationshipModelOnlyMenuItem,
            this._importMenuItem,
            this._setFieldOrderMenuItem,
            this._goToRelatedEntityMenuItem,
            this._goToSuperTypeMenuItem,
            this._goToSubTypeMenuItem,
            this._selectReturnElementMenuItem,
            this._goToReturnElementMenuItem,
            this._rescanTypeConvertersAndTypeImportsMenuItem,
            this._collapseChildNodesMenuItem,
            this._copyMenuItem,
            this._pasteNormalMenuItem,
            this._pasteFullMenuItem,
            this._pasteNormalSpecificGroupMenuItem,
            this._pasteFullSpecificGroupMenuItem,
            this._newDerivedModelMenuItem,
            this._newRootDocumentMenuItem,
            this._addSelectedEntitiesToDerivedModelMenuItem,
            this._createSubTypeMenuItem,
            this._newEntityThroughQMMenuItem,
            this._reverseEngineerEntityFromTableMenuItem,
            this._reverseEngineerEntityFromViewMenuItem,
            this._reverseEngineerTypedViewFromTableMenuItem,
            this._reverseEngineerTypedViewFromViewMenuItem,
            this._reverseEngineerTypedViewFromResultSetMenuItem,
            this._reverseEngineerSPCallFromStoredProcedureMenuItem,
            this._reverseEngineerTVFCallFromTVFMenuItem,
            this._editProjectElementMappingsMenuItem,
            this._editProjectElementSettingsMenuItem,
            this._editTypedListRelationshipsMenuItem,
            this._editUniqueConstraintsMenuItem,
            this._editTvfCallReturnElementMappingsMenuItem,
            this._goToSourceElementMenuItem,
            this._setAllowedActionsMenu});
			this._mainBarManager.MaxItemId = 69;
			this._mainBarManager.ShortcutItemClick += new DevExpress.XtraBars.ShortcutItemClickEventHandler(this._mainBarManager_ShortcutItemClick);
			this._mainBarManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._mainBarManager_ItemClick);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._mainBarManager;
			this.barDockControlTop.Size = new System.Drawing.Size(487, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 632);
			this.barDockControlBottom.Manager = this._mainBarManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(487, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			this.barDockControlLeft.Manager = this._mainBarManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 632);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(487, 0);
			this.barDockControlRight.Manager = this._mainBarManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 632);
			// 
			// _editProjectElementMenuItem
			// 
			this._editProjectElementMenuItem.Caption = "Edit...";
			this._editProjectElementMenuItem.Id = 0;
			this._editProjectElementMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Edit_v5;
			this._editProjectElementMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.O))));
			this._editProjectElementMenuItem.Name = "_editProjectElementMenuItem";
			// 
			// _renameProjectElementMenuItem
			// 
			this._renameProjectElementMenuItem.Caption = "Rename...";
			this._renameProjectElementMenuItem.Id = 1;
			this._renameProjectElementMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F2);
			this._renameProjectElementMenuItem.Name = "_renameProjectElementMenuItem";
			// 
			// _removeProjectElementMenuItem
			// 
			this._removeProjectElementMenuItem.Caption = "Remove";
			this._removeProjectElementMenuItem.Id = 2;
			this._removeProjectElementMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Delete_v5;
			this._removeProjectElementMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
			this._removeProjectElementMenuItem.Name = "_removeProjectElementMenuItem";
			// 
			// _makeEntitySubtypeOfMenuItem
			// 
			this._makeEntitySubtypeOfMenuItem.Caption = "Make Sub-type of...";
			this._makeEntitySubtypeOfMenuItem.Id = 3;
			this._makeEntitySubtypeOfMenuItem.Name = "_makeEntitySubtypeOfMenuItem";
			// 
			// _makeEntityAbstractMenuItem
			// 
			this._makeEntityAbstractMenuItem.Caption = "Is Abstract";
			this._makeEntityAbstractMenuItem.Id = 4;
			this._makeEntityAbstractMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.A))));
			this._makeEntityAbstractMenuItem.Name = "_makeEntityAbstractMenuItem";
			// 
			// _newNormalRelationshipMenuItem
			// 
			this._newNormalRelationshipMenuItem.Caption = "New Normal Relationship...";
			this._newNormalRelationshipMenuItem.Id = 5;
			this._newNormalRelationshipMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewRelationshipIcon_v5;
			this._newNormalRelationshipMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N))));
			this._newNormalRelationshipMenuItem.Name = "_newNormalRelationshipMenuItem";
			// 
			// _newManyToManyRelationshipMenuItem
			// 
			this._newManyToManyRelationshipMenuItem.Caption = "New Many-to-Many Relationship...";
			this._newManyToManyRelationshipMenuItem.Id = 6;
			this._newManyToManyRelationshipMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewMNRelationshipIcon_v5;
			this._newManyToManyRelationshipMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M))));
			this._newManyToManyRelationshipMenuItem.Name = "_newManyToManyRelationshipMenuItem";
			// 
			// _newEntityDefinitionMenuItem
			// 
			this._newEntityDefinitionMenuItem.Caption = "New Entity...";
			this._newEntityDefinitionMenuItem.Id = 7;
			this._newEntityDefinitionMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewEntityIcon_v5;
			this._newEntityDefinitionMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E))));
			this._newEntityDefinitionMenuItem.Name = "_newEntityDefinitionMenuItem";
			// 
			// _newValueTypeDefinitionMenuItem
			// 
			this._newValueTypeDefinitionMenuItem.Caption = "New ValueType...";
			this._newValueTypeDefinitionMenuItem.Id = 8;
			this._newValueTypeDefinitionMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewValueTypeIcon_v5;
			this._newValueTypeDefinitionMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T))));
			this._newValueTypeDefinitionMenuItem.Name = "_newValueTypeDefinitionMenuItem";
			// 
			// _moveToGroupMenuItem
			// 
			this._moveToGroupMenuItem.Caption = "Move to Group...";
			this._moveToGroupMenuItem.Id = 9;
			this._moveToGroupMenuItem.Name = "_moveToGroupMenuItem";
			// 
			// _addMetaDataFromDatabaseMenuItem
			// 
			this._addMetaDataFromDatabaseMenuItem.Caption = "Add Relational Model Data from a Database...";
			this._addMetaDataFromDatabaseMenuItem.Id = 10;
			this._addMetaDataFromDatabaseMenuItem.Name = "_addMetaDataFromDatabaseMenuItem";
			// 
			// _addMetaDataStorageForDatabaseMenuItem
			// 
			this._addMetaDataStorageForDatabaseMenuItem.Caption = "Add Relational Model Data Storage for a Database...";
			this._addMetaDataStorageForDatabaseMenuItem.Id = 11;
			this._addMetaDataStorageForDatabaseMenuItem.Name = "_addMetaDataStorageForDatabaseMenuItem";
			// 
			// _editProjectSettingsMenuItem
			// 
			this._editProjectSettingsMenuItem.Caption = "Settings...";
			this._editProjectSettingsMenuItem.Id = 12;
			this._editProjectSettingsMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.SettingsIcon_v5;
			this._editProjectSettingsMenuItem.Name = "_editProjectSettingsMenuItem";
			// 
			// _constructTargetPerEntityHierarchiesMenuItem
			// 
			this._constructTargetPerEntityHierarchiesMenuItem.Caption = "Construct Target-per-Entity Hierarchies";
			this._constructTargetPerEntityHierarchiesMenuItem.Id = 13;
			this._constructTargetPerEntityHierarchiesMenuItem.Name = "_constructTargetPerEntityHierarchiesMenuItem";
			// 
			// _newTypedListDefinitionMenuItem
			// 
			this._newTypedListDefinitionMenuItem.Caption = "New Typed List...";
			this._newTypedListDefinitionMenuItem.Id = 14;
			this._newTypedListDefinitionMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewTypedListIcon_v5;
			this._newTypedListDefinitionMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L))));
			this._newTypedListDefinitionMenuItem.Name = "_newTypedListDefinitionMenuItem";
			// 
			// _moveUpMenuItem
			// 
			this._moveUpMenuItem.Caption = "Move Up";
			this._moveUpMenuItem.Id = 15;
			this._moveUpMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F9))));
			this._moveUpMenuItem.Name = "_moveUpMenuItem";
			// 
			// _moveDownMenuItem
			// 
			this._moveDownMenuItem.Caption = "Move Down";
			this._moveDownMenuItem.Id = 16;
			this._moveDownMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F10))));
			this._moveDownMenuItem.Name = "_moveDownMenuItem";
			// 
			// _validateMenuItem
			// 
			this._validateMenuItem.Caption = "Validate";
			this._validateMenuItem.Id = 17;
			this._validateMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ValidateIcon_v5;
			this._validateMenuItem.Name = "_validateMenuItem";
			// 
			// _syncRelationalModelDataMenuItem
			// 
			this._syncRelationalModelDataMenuItem.Caption = "Sync Relational Model Data";
			this._syncRelationalModelDataMenuItem.Hint = "Opens the Sync Relational Model Data tab to synchronize the relational model data i" +
    "n the project with databases and / or the entity model";
			this._syncRelationalModelDataMenuItem.Id = 18;
			this._syncRelationalModelDataMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.SyncIcon;
			this._syncRelationalModelDataMenuItem.Name = "_syncRelationalModelDataMenuItem";
			// 
			// _exportMetaDataAsCreateScriptMenuItem
			// 
			this._exportMetaDataAsCreateScriptMenuItem.Caption = "Generate Database Schema Create Script (DDL SQL)...";
			this._exportMetaDataAsCreateScriptMenuItem.Id = 20;
			this._exportMetaDataAsCreateScriptMenuItem.Name = "_exportMetaDataAsCreateScriptMenuItem";
			// 
			// _exportMetaDataAsUpdateScriptMenuItem
			// 
			this._exportMetaDataAsUpdateScriptMenuItem.Caption = "Generate Database Schema Update Script (DDL SQL)...";
			this._exportMetaDataAsUpdateScriptMenuItem.Id = 21;
			this._exportMetaDataAsUpdateScriptMenuItem.Name = "_exportMetaDataAsUpdateScriptMenuItem";
			// 
			// _switchTargetFrameworkMenuItem
			// 
			this._switchTargetFrameworkMenuItem.Caption = "Switch Target Framework...";
			this._switchTargetFrameworkMenuItem.Id = 22;
			this._switchTargetFrameworkMenuItem.Name = "_switchTargetFrameworkMenuItem";
			// 
			// _generateSourceCodeMenuItem
			// 
			this._generateSourceCodeMenuItem.Caption = "Generate Source-Code...";
			this._generateSourceCodeMenuItem.Id = 23;
			this._generateSourceCodeMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.GenerateCodeIcon_v5;
			this._generateSourceCodeMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F7);
			this._generateSourceCodeMenuItem.Name = "_generateSourceCodeMenuItem";
			// 
			// _runPluginMenu
			// 
			this._runPluginMenu.Caption = "Run Plug-in";
			this._runPluginMenu.Id = 24;
			this._runPluginMenu.Name = "_runPluginMenu";
			// 
			// _newTypedListBasedOnSelectedEntitiesMenuItem
			// 
			this._newTypedListBasedOnSelectedEntitiesMenuItem.Caption = "New Typed List Based on Selected Entities...";
			this._newTypedListBasedOnSelectedEntitiesMenuItem.Id = 25;
			this._newTypedListBasedOnSelectedEntitiesMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewTypedListIcon_v5;
			this._newTypedListBasedOnSelectedEntitiesMenuItem.Name = "_newTypedListBasedOnSelectedEntitiesMenuItem";
			// 
			// _newModelViewMenuItem
			// 
			this._newModelViewMenuItem.Caption = "New Model View...";
			this._newModelViewMenuItem.Id = 28;
			this._newModelViewMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewModelViewIcon_v5;
			this._newModelViewMenuItem.Name = "_newModelViewMenuItem";
			// 
			// _addSelectedEntitiesToModelViewMenuItem
			// 
			this._addSelectedEntitiesToModelViewMenuItem.Caption = "Add Selected Entities to Model View...";
			this._addSelectedEntitiesToModelViewMenuItem.Id = 29;
			this._addSelectedEntitiesToModelViewMenuItem.Name = "_addSelectedEntitiesToModelViewMenuItem";
			// 
			// _destroyHierarchyMenuItem
			// 
			this._destroyHierarchyMenuItem.Caption = "Destroy Hierarchy, Starting With This Entity";
			this._destroyHierarchyMenuItem.Id = 30;
			this._destroyHierarchyMenuItem.Name = "_destroyHierarchyMenuItem";
			// 
			// _setSelectedFieldsAsIdentifyingFieldsMenuItem
			// 
			this._setSelectedFieldsAsIdentifyingFieldsMenuItem.Caption = "Set Selected Fields as Identifying Fields";
			this._setSelectedFieldsAsIdentifyingFieldsMenuItem.Id = 31;
			this._setSelectedFieldsAsIdentifyingFieldsMenuItem.Name = "_setSelectedFieldsAsIdentifyingFieldsMenuItem";
			// 
			// _autoCreateMissingForeignKeyFieldsMenuItem
			// 
			this._autoCreateMissingForeignKeyFieldsMenuItem.Caption = "Auto-create Missing Foreign Key fields";
			this._autoCreateMissingForeignKeyFieldsMenuItem.Id = 32;
			this._autoCreateMissingForeignKeyFieldsMenuItem.Name = "_autoCreateMissingForeignKeyFieldsMenuItem";
			// 
			// _makeRelationshipModelOnlyMenuItem
			// 
			this._makeRelationshipModelOnlyMenuItem.Caption = "Is Model-Only";
			this._makeRelationshipModelOnlyMenuItem.Id = 33;
			this._makeRelationshipModelOnlyMenuItem.Name = "_makeRelationshipModelOnlyMenuItem";
			// 
			// _importMenuItem
			// 
			this._importMenuItem.Caption = "Import...";
			this._importMenuItem.Id = 34;
			this._importMenuItem.Name = "_importMenuItem";
			// 
			// _setFieldOrderMenuItem
			// 
			this._setFieldOrderMenuItem.Caption = "Set Field Order...";
			this._setFieldOrderMenuItem.Id = 35;
			this._setFieldOrderMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.F))));
			this._setFieldOrderMenuItem.Name = "_setFieldOrderMenuItem";
			// 
			// _goToRelatedEntityMenuItem
			// 
			this._goToRelatedEntityMenuItem.Caption = "Go to Related Entity";
			this._goToRelatedEntityMenuItem.Id = 36;
			this._goToRelatedEntityMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.R))));
			this._goToRelatedEntityMenuItem.Name = "_goToRelatedEntityMenuItem";
			// 
			// _goToSuperTypeMenuItem
			// 
			this._goToSuperTypeMenuItem.Caption = "Go to Super-type";
			this._goToSuperTypeMenuItem.Id = 37;
			this._goToSuperTypeMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.U))));
			this._goToSuperTypeMenuItem.Name = "_goToSuperTypeMenuItem";
			// 
			// _goToSubTypeMenuItem
			// 
			this._goToSubTypeMenuItem.Caption = "Go to Sub-type";
			this._goToSubTypeMenuItem.Id = 38;
			this._goToSubTypeMenuItem.Name = "_goToSubTypeMenuItem";
			// 
			// _selectReturnElementMenuItem
			// 
			this._selectReturnElementMenuItem.Caption = "Select Return Element...";
			this._selectReturnElementMenuItem.Id = 39;
			this._selectReturnElementMenuItem.Name = "_selectReturnElementMenuItem";
			// 
			// _goToReturnElementMenuItem
			// 
			this._goToReturnElementMenuItem.Caption = "Go to Return Element";
			this._goToReturnElementMenuItem.Id = 40;
			this._goToReturnElementMenuItem.Name = "_goToReturnElementMenuItem";
			// 
			// _rescanTypeConvertersAndTypeImportsMenuItem
			// 
			this._rescanTypeConvertersAndTypeImportsMenuItem.Caption = "Re-scan for TypeConverters And .typeimports Files";
			this._rescanTypeConvertersAndTypeImportsMenuItem.Id = 42;
			this._rescanTypeConvertersAndTypeImportsMenuItem.Name = "_rescanTypeConvertersAndTypeImportsMenuItem";
			// 
			// _collapseChildNodesMenuItem
			// 
			this._collapseChildNodesMenuItem.Caption = "Collapse Child Nodes";
			this._collapseChildNodesMenuItem.Id = 43;
			this._collapseChildNodesMenuItem.Name = "_collapseChildNodesMenuItem";
			// 
			// _copyMenuItem
			// 
			this._copyMenuItem.Caption = "Copy";
			this._copyMenuItem.Id = 44;
			this._copyMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Copy_6524;
			this._copyMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C))));
			this._copyMenuItem.Name = "_copyMenuItem";
			// 
			// _pasteNormalMenuItem
			// 
			this._pasteNormalMenuItem.Caption = "Paste Normal (Elements Only)";
			this._pasteNormalMenuItem.Id = 45;
			this._pasteNormalMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V))));
			this._pasteNormalMenuItem.Name = "_pasteNormalMenuItem";
			// 
			// _pasteFullMenuItem
			// 
			this._pasteFullMenuItem.Caption = "Paste Full (Elements, Mappings, Targets)";
			this._pasteFullMenuItem.Id = 46;
			this._pasteFullMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.V))));
			this._pasteFullMenuItem.Name = "_pasteFullMenuItem";
			// 
			// _pasteNormalSpecificGroupMenuItem
			// 
			this._pasteNormalSpecificGroupMenuItem.Caption = "Paste Normal (Elements Only) Into Specific Group";
			this._pasteNormalSpecificGroupMenuItem.Id = 47;
			this._pasteNormalSpecificGroupMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt) 
            | System.Windows.Forms.Keys.V))));
			this._pasteNormalSpecificGroupMenuItem.Name = "_pasteNormalSpecificGroupMenuItem";
			// 
			// _pasteFullSpecificGroupMenuItem
			// 
			this._pasteFullSpecificGroupMenuItem.Caption = "Paste Full (Elements, Mappings, Targets) Into Specific Group";
			this._pasteFullSpecificGroupMenuItem.Id = 48;
			this._pasteFullSpecificGroupMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt) 
            | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.V))));
			this._pasteFullSpecificGroupMenuItem.Name = "_pasteFullSpecificGroupMenuItem";
			// 
			// _newDerivedModelMenuItem
			// 
			this._newDerivedModelMenuItem.Caption = "New Derived Model...";
			this._newDerivedModelMenuItem.Id = 49;
			this._newDerivedModelMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewDerivedModelIcon_v5;
			this._newDerivedModelMenuItem.Name = "_newDerivedModelMenuItem";
			// 
			// _newRootDocumentMenuItem
			// 
			this._newRootDocumentMenuItem.Caption = "New Derived Element...";
			this._newRootDocumentMenuItem.Id = 50;
			this._newRootDocumentMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewRootDocumentIcon_v5;
			this._newRootDocumentMenuItem.Name = "_newRootDocumentMenuItem";
			// 
			// _addSelectedEntitiesToDerivedModelMenuItem
			// 
			this._addSelectedEntitiesToDerivedModelMenuItem.Caption = "Add Selected Entities to Derived Model...";
			this._addSelectedEntitiesToDerivedModelMenuItem.Id = 51;
			this._addSelectedEntitiesToDerivedModelMenuItem.Name = "_addSelectedEntitiesToDerivedModelMenuItem";
			// 
			// _createSubTypeMenuItem
			// 
			this._createSubTypeMenuItem.Caption = "Create Sub-type...";
			this._createSubTypeMenuItem.Id = 52;
			this._createSubTypeMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewEntityIcon_v5;
			this._createSubTypeMenuItem.Name = "_createSubTypeMenuItem";
			// 
			// _newEntityThroughQMMenuItem
			// 
			this._newEntityThroughQMMenuItem.Caption = "New Entity Using QuickModel...";
			this._newEntityThroughQMMenuItem.Id = 53;
			this._newEntityThroughQMMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewEntityIcon_v5;
			this._newEntityThroughQMMenuItem.Name = "_newEntityThroughQMMenuItem";
			// 
			// _reverseEngineerEntityFromTableMenuItem
			// 
			this._reverseEngineerEntityFromTableMenuItem.Caption = "Reverse Engineer Tables to Entity Definitions...";
			this._reverseEngineerEntityFromTableMenuItem.Id = 54;
			this._reverseEngineerEntityFromTableMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewEntityIcon_v5;
			this._reverseEngineerEntityFromTableMenuItem.Name = "_reverseEngineerEntityFromTableMenuItem";
			// 
			// _reverseEngineerEntityFromViewMenuItem
			// 
			this._reverseEngineerEntityFromViewMenuItem.Caption = "Reverse Engineer Views to Entity Definitions...";
			this._reverseEngineerEntityFromViewMenuItem.Id = 55;
			this._reverseEngineerEntityFromViewMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewEntityIcon_v5;
			this._reverseEngineerEntityFromViewMenuItem.Name = "_reverseEngineerEntityFromViewMenuItem";
			// 
			// _reverseEngineerTypedViewFromTableMenuItem
			// 
			this._reverseEngineerTypedViewFromTableMenuItem.Caption = "Reverse Engineer Tables to Typed Views...";
			this._reverseEngineerTypedViewFromTableMenuItem.Id = 56;
			this._reverseEngineerTypedViewFromTableMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewTypedViewIcon_v5;
			this._reverseEngineerTypedViewFromTableMenuItem.Name = "_reverseEngineerTypedViewFromTableMenuItem";
			// 
			// _reverseEngineerTypedViewFromViewMenuItem
			// 
			this._reverseEngineerTypedViewFromViewMenuItem.Caption = "Reverse Engineer Views to Typed Views...";
			this._reverseEngineerTypedViewFromViewMenuItem.Id = 57;
			this._reverseEngineerTypedViewFromViewMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewTypedViewIcon_v5;
			this._reverseEngineerTypedViewFromViewMenuItem.Name = "_reverseEngineerTypedViewFromViewMenuItem";
			// 
			// _reverseEngineerTypedViewFromResultSetMenuItem
			// 
			this._reverseEngineerTypedViewFromResultSetMenuItem.Caption = "Reverse Engineer Stored Procedure Resultsets to Typed Views";
			this._reverseEngineerTypedViewFromResultSetMenuItem.Id = 58;
			this._reverseEngineerTypedViewFromResultSetMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewTypedViewIcon_v5;
			this._reverseEngineerTypedViewFromResultSetMenuItem.Name = "_reverseEngineerTypedViewFromResultSetMenuItem";
			// 
			// _reverseEngineerSPCallFromStoredProcedureMenuItem
			// 
			this._reverseEngineerSPCallFromStoredProcedureMenuItem.Caption = "Reverse Engineer Stored Procedures to Stored Procedure Calls...";
			this._reverseEngineerSPCallFromStoredProcedureMenuItem.Id = 59;
			this._reverseEngineerSPCallFromStoredProcedureMenuItem.Name = "_reverseEngineerSPCallFromStoredProcedureMenuItem";
			// 
			// _reverseEngineerTVFCallFromTVFMenuItem
			// 
			this._reverseEngineerTVFCallFromTVFMenuItem.Caption = "Reverse Engineer Table Valued Functions to Table Valued Function Calls...";
			this._reverseEngineerTVFCallFromTVFMenuItem.Id = 60;
			this._reverseEngineerTVFCallFromTVFMenuItem.Name = "_reverseEngineerTVFCallFromTVFMenuItem";
			// 
			// _editProjectElementMappingsMenuItem
			// 
			this._editProjectElementMappingsMenuItem.Caption = "Edit Mappings...";
			this._editProjectElementMappingsMenuItem.Id = 61;
			this._editProjectElementMappingsMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.M))));
			this._editProjectElementMappingsMenuItem.Name = "_editProjectElementMappingsMenuItem";
			// 
			// _editProjectElementSettingsMenuItem
			// 
			this._editProjectElementSettingsMenuItem.Caption = "Edit Settings...";
			this._editProjectElementSettingsMenuItem.Id = 62;
			this._editProjectElementSettingsMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.T))));
			this._editProjectElementSettingsMenuItem.Name = "_editProjectElementSettingsMenuItem";
			// 
			// _editTypedListRelationshipsMenuItem
			// 
			this._editTypedListRelationshipsMenuItem.Caption = "Edit Relationships...";
			this._editTypedListRelationshipsMenuItem.Id = 63;
			this._editTypedListRelationshipsMenuItem.Name = "_editTypedListRelationshipsMenuItem";
			// 
			// _editUniqueConstraintsMenuItem
			// 
			this._editUniqueConstraintsMenuItem.Caption = "Edit Unique Constraints...";
			this._editUniqueConstraintsMenuItem.Id = 64;
			this._editUniqueConstraintsMenuItem.Name = "_editUniqueConstraintsMenuItem";
			// 
			// _editTvfCallReturnElementMappingsMenuItem
			// 
			this._editTvfCallReturnElementMappingsMenuItem.Caption = "Edit Return Element Mappings...";
			this._editTvfCallReturnElementMappingsMenuItem.Id = 65;
			this._editTvfCallReturnElementMappingsMenuItem.Name = "_editTvfCallReturnElementMappingsMenuItem";
			// 
			// _goToSourceElementMenuItem
			// 
			this._goToSourceElementMenuItem.Caption = "Go to Source Element";
			this._goToSourceElementMenuItem.Id = 66;
			this._goToSourceElementMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.P))));
			this._goToSourceElementMenuItem.Name = "_goToSourceElementMenuItem";
			// 
			// _nodePopupMenu
			// 
			this._nodePopupMenu.Manager = this._mainBarManager;
			this._nodePopupMenu.Name = "_nodePopupMenu";
			// 
			// _mainTreeView
			// 
			this._mainTreeView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._mainTreeView.Cursor = System.Windows.Forms.Cursors.Default;
			this._mainTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTreeView.Location = new System.Drawing.Point(0, 20);
			this._mainTreeView.MenuManager = this._mainBarManager;
			this._mainTreeView.Name = "_mainTreeView";
			this._mainTreeView.OptionsBehavior.Editable = false;
			this._mainTreeView.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.ParentBranch;
			this._mainTreeView.OptionsNavigation.AutoMoveRowFocus = true;
			this._mainTreeView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainTreeView.OptionsSelection.MultiSelect = true;
			this._mainTreeView.OptionsSelection.SelectNodesOnRightClick = true;
			this._mainTreeView.OptionsView.AutoWidth = false;
			this._mainTreeView.OptionsView.BestFitNodes = DevExpress.XtraTreeList.TreeListBestFitNodes.Visible;
			this._mainTreeView.OptionsView.ShowColumns = false;
			this._mainTreeView.OptionsView.ShowHorzLines = false;
			this._mainTreeView.OptionsView.ShowIndicator = false;
			this._mainTreeView.OptionsView.ShowVertLines = false;
			this._mainTreeView.Size = new System.Drawing.Size(487, 612);
			this._mainTreeView.StateImageList = this._treeIconsCollection;
			this._mainTreeView.TabIndex = 4;
			this._mainTreeView.CompareNodeValues += new DevExpress.XtraTreeList.CompareNodeValuesEventHandler(this._mainTreeView_CompareNodeValues);
			this._mainTreeView.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterExpand);
			this._mainTreeView.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterCollapse);
			this._mainTreeView.SelectionChanged += new System.EventHandler(this._mainTreeView_SelectionChanged);
			this._mainTreeView.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this._mainTreeView_CustomDrawNodeCell);
			this._mainTreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._mainTreeView_MouseDoubleClick);
			this._mainTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this._mainTreeView_MouseUp);
			// 
			// _treeIconsCollection
			// 
			this._treeIconsCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_treeIconsCollection.ImageStream")));
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ProjectExplorerIcon_v5, "ProjectExplorerIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._treeIconsCollection.Images.SetKeyName(0, "ProjectExplorerIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ProjectChangedIcon_v5, "ProjectChangedIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._treeIconsCollection.Images.SetKeyName(1, "ProjectChangedIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntitiesIcon_v5, "EntitiesIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._treeIconsCollection.Images.SetKeyName(2, "EntitiesIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityIcon_v5, "EntityIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 3);
			this._treeIconsCollection.Images.SetKeyName(3, "EntityIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldsIcon_v5, "EntityFieldsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 4);
			this._treeIconsCollection.Images.SetKeyName(4, "EntityFieldsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldIcon_v5, "EntityFieldIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 5);
			this._treeIconsCollection.Images.SetKeyName(5, "EntityFieldIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldVTIcon_v5, "EntityFieldVTIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 6);
			this._treeIconsCollection.Images.SetKeyName(6, "EntityFieldVTIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldIcon_Hidden_v5, "EntityFieldIcon_Hidden_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 7);
			this._treeIconsCollection.Images.SetKeyName(7, "EntityFieldIcon_Hidden_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldVTIcon_Hidden_v5, "EntityFieldVTIcon_Hidden_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 8);
			this._treeIconsCollection.Images.SetKeyName(8, "EntityFieldVTIcon_Hidden_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.RelationshipsIcon_v5, "RelationshipsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 9);
			this._treeIconsCollection.Images.SetKeyName(9, "RelationshipsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.RelationshipIcon_v5, "RelationshipIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 10);
			this._treeIconsCollection.Images.SetKeyName(10, "RelationshipIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.RelationshipModelOnlyIcon_v5, "RelationshipModelOnlyIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 11);
			this._treeIconsCollection.Images.SetKeyName(11, "RelationshipModelOnlyIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.FieldRelationshipIcon_v5, "FieldRelationshipIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 12);
			this._treeIconsCollection.Images.SetKeyName(12, "FieldRelationshipIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.NavigatorsIcon_v5, "NavigatorsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 13);
			this._treeIconsCollection.Images.SetKeyName(13, "NavigatorsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.NavigatorIcon_v5, "NavigatorIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 14);
			this._treeIconsCollection.Images.SetKeyName(14, "NavigatorIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TypedListsIcon_v5, "TypedListsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 15);
			this._treeIconsCollection.Images.SetKeyName(15, "TypedListsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TypedListIcon_v5, "TypedListIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 16);
			this._treeIconsCollection.Images.SetKeyName(16, "TypedListIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TypedViewsIcon_v5, "TypedViewsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 17);
			this._treeIconsCollection.Images.SetKeyName(17, "TypedViewsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TypedViewIcon_v5, "TypedViewIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 18);
			this._treeIconsCollection.Images.SetKeyName(18, "TypedViewIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.StoredProcsIcon_v5, "StoredProcsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 19);
			this._treeIconsCollection.Images.SetKeyName(19, "StoredProcsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.StoredProcIcon_v5, "StoredProcIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 20);
			this._treeIconsCollection.Images.SetKeyName(20, "StoredProcIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ParametersIcon_v5, "ParametersIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 21);
			this._treeIconsCollection.Images.SetKeyName(21, "ParametersIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.InputParameterIcon_v5, "InputParameterIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 22);
			this._treeIconsCollection.Images.SetKeyName(22, "InputParameterIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.InputOutputParameterIcon_v5, "InputOutputParameterIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 23);
			this._treeIconsCollection.Images.SetKeyName(23, "InputOutputParameterIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.OutputParameterIcon_v5, "OutputParameterIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 24);
			this._treeIconsCollection.Images.SetKeyName(24, "OutputParameterIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ForfsIcon_v5, "ForfsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 25);
			this._treeIconsCollection.Images.SetKeyName(25, "ForfsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ForfIcon_v5, "ForfIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 26);
			this._treeIconsCollection.Images.SetKeyName(26, "ForfIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SubtypesIcon_v5, "SubtypesIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 27);
			this._treeIconsCollection.Images.SetKeyName(27, "SubtypesIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SubtypeIcon_v5, "SubtypeIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 28);
			this._treeIconsCollection.Images.SetKeyName(28, "SubtypeIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SupertypeIcon_v5, "SupertypeIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 29);
			this._treeIconsCollection.Images.SetKeyName(29, "SupertypeIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.AbstractSubtypeIcon_v5, "AbstractSubtypeIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 30);
			this._treeIconsCollection.Images.SetKeyName(30, "AbstractSubtypeIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.AbstractSupertypeIcon_v5, "AbstractSupertypeIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 31);
			this._treeIconsCollection.Images.SetKeyName(31, "AbstractSupertypeIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ValueTypesIcon_v5, "ValueTypesIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 32);
			this._treeIconsCollection.Images.SetKeyName(32, "ValueTypesIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ValueTypeIcon_v5, "ValueTypeIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 33);
			this._treeIconsCollection.Images.SetKeyName(33, "ValueTypeIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.GroupIcon_v5, "GroupIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 34);
			this._treeIconsCollection.Images.SetKeyName(34, "GroupIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldPKIcon_v5, "EntityFieldPKIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 35);
			this._treeIconsCollection.Images.SetKeyName(35, "EntityFieldPKIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogsRootIcon_v5, "CatalogsRootIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 36);
			this._treeIconsCollection.Images.SetKeyName(36, "CatalogsRootIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogsIcon_v5, "CatalogsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 37);
			this._treeIconsCollection.Images.SetKeyName(37, "CatalogsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogIcon_v5, "CatalogIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 38);
			this._treeIconsCollection.Images.SetKeyName(38, "CatalogIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.FrameworkIcon_v5, "FrameworkIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 39);
			this._treeIconsCollection.Images.SetKeyName(39, "FrameworkIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ModelViewsIcon_v5, "ModelViewsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 40);
			this._treeIconsCollection.Images.SetKeyName(40, "ModelViewsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ModelViewIcon_v5, "ModelViewIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 41);
			this._treeIconsCollection.Images.SetKeyName(41, "ModelViewIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TVFsIcon_v5, "TVFsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 42);
			this._treeIconsCollection.Images.SetKeyName(42, "TVFsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TVFIcon_v5, "TVFIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 43);
			this._treeIconsCollection.Images.SetKeyName(43, "TVFIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ReturnElementIcon_v5, "ReturnElementIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 44);
			this._treeIconsCollection.Images.SetKeyName(44, "ReturnElementIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntitiesIconOpen_v5, "EntitiesIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 45);
			this._treeIconsCollection.Images.SetKeyName(45, "EntitiesIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldsIconOpen_v5, "EntityFieldsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 46);
			this._treeIconsCollection.Images.SetKeyName(46, "EntityFieldsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.RelationshipsIconOpen_v5, "RelationshipsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 47);
			this._treeIconsCollection.Images.SetKeyName(47, "RelationshipsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.NavigatorsIconOpen_v5, "NavigatorsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 48);
			this._treeIconsCollection.Images.SetKeyName(48, "NavigatorsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TypedListsIconOpen_v5, "TypedListsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 49);
			this._treeIconsCollection.Images.SetKeyName(49, "TypedListsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TypedViewsIconOpen_v5, "TypedViewsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 50);
			this._treeIconsCollection.Images.SetKeyName(50, "TypedViewsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.StoredProcsIconOpen_v5, "StoredProcsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 51);
			this._treeIconsCollection.Images.SetKeyName(51, "StoredProcsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ParametersIconOpen_v5, "ParametersIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 52);
			this._treeIconsCollection.Images.SetKeyName(52, "ParametersIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ForfsIconOpen_v5, "ForfsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 53);
			this._treeIconsCollection.Images.SetKeyName(53, "ForfsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SubtypesIconOpen_v5, "SubtypesIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 54);
			this._treeIconsCollection.Images.SetKeyName(54, "SubtypesIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ValueTypesIconOpen_v5, "ValueTypesIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 55);
			this._treeIconsCollection.Images.SetKeyName(55, "ValueTypesIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.GroupIconOpen_v5, "GroupIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 56);
			this._treeIconsCollection.Images.SetKeyName(56, "GroupIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogsRootIconOpen_v5, "CatalogsRootIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 57);
			this._treeIconsCollection.Images.SetKeyName(57, "CatalogsRootIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ModelViewsIconOpen_v5, "ModelViewsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 58);
			this._treeIconsCollection.Images.SetKeyName(58, "ModelViewsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TVFsIconOpen_v5, "TVFsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 59);
			this._treeIconsCollection.Images.SetKeyName(59, "TVFsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityModelIcon_v5, "EntityModelIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 60);
			this._treeIconsCollection.Images.SetKeyName(60, "EntityModelIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DerivedModelIcon_v5, "DerivedModelIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 61);
			this._treeIconsCollection.Images.SetKeyName(61, "DerivedModelIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DerivedModelsIcon_v5, "DerivedModelsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 62);
			this._treeIconsCollection.Images.SetKeyName(62, "DerivedModelsIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DerivedModelsIconOpen_v5, "DerivedModelsIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 63);
			this._treeIconsCollection.Images.SetKeyName(63, "DerivedModelsIconOpen_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.RootDocumentIcon_v5, "RootDocumentIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 64);
			this._treeIconsCollection.Images.SetKeyName(64, "RootDocumentIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.IdDocumentFieldIcon_v5, "IdDocumentFieldIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 65);
			this._treeIconsCollection.Images.SetKeyName(65, "IdDocumentFieldIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DocumentFieldIcon_v5, "DocumentFieldIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 66);
			this._treeIconsCollection.Images.SetKeyName(66, "DocumentFieldIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DocumentFieldEmbDocIcon_v5, "DocumentFieldEmbDocIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 67);
			this._treeIconsCollection.Images.SetKeyName(67, "DocumentFieldEmbDocIcon_v5");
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
			this._mainTreeViewSearchControl.Size = new System.Drawing.Size(487, 20);
			this._mainTreeViewSearchControl.TabIndex = 9;
			this._mainTreeViewSearchControl.BeforeNewSearch += new System.EventHandler(this._mainTreeViewSearchControl_BeforeNewSearch);
			this._mainTreeViewSearchControl.AfterSearch += new System.EventHandler(this._mainTreeViewSearchControl_AfterSearch);
			this._mainTreeViewSearchControl.AfterClear += new System.EventHandler(this._mainTreeViewSearchControl_AfterClear);
			// 
			// _setAllowedActionsMenu
			// 
			this._setAllowedActionsMenu.Caption = "Set Allowed Actions";
			this._setAllowedActionsMenu.Id = 68;
			this._setAllowedActionsMenu.Name = "_setAllowedActionsMenu";
			// 
			// ProjectExplorer
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._mainTreeView);
			this.Controls.Add(this._mainTreeViewSearchControl);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "ProjectExplorer";
			this.Size = new System.Drawing.Size(487, 632);
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._nodePopupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIconsCollection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeViewSearchControl.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
