namespace SD.GalbeRa.Gui.Forms
{
    partial class ProjectCloneManager
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectCloneManager));
			this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this._deleteAllButton = new DevExpress.XtraEditors.DropDownButton();
			this._deleteAllMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this._deleteAllKeepActiveMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._deleteAllKeepOriginalMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._deleteCloneMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._deleteCloneAndChildClonesMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._cloneSelectedMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._cloneSelectedAndMakeActiveMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this._cloneSelectedButton = new DevExpress.XtraEditors.DropDownButton();
			this._cloneMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this._deleteSelectedButton = new DevExpress.XtraEditors.DropDownButton();
			this._deleteSelectedMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this._editCloneButton = new DevExpress.XtraEditors.SimpleButton();
			this._makeActiveButton = new DevExpress.XtraEditors.SimpleButton();
			this._mainTreeView = new SD.GalbeRa.Gui.Controls.BetterTreeList();
			this.IdColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.CreationDateColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.LastModifiedDateColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.DescriptionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemMemoExEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
			this._treeListIconCollection = new DevExpress.Utils.ImageCollection(this.components);
			this._okButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._deleteAllMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._cloneMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._deleteSelectedMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._treeListIconCollection)).BeginInit();
			this.SuspendLayout();
			// 
			// repositoryItemMemoEdit1
			// 
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			this.repositoryItemMemoEdit1.ReadOnly = true;
			// 
			// groupControl1
			// 
			this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupControl1.Controls.Add(this._deleteAllButton);
			this.groupControl1.Controls.Add(this.groupControl2);
			this.groupControl1.Controls.Add(this._mainTreeView);
			this.groupControl1.Location = new System.Drawing.Point(8, 2);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(738, 386);
			this.groupControl1.TabIndex = 0;
			this.groupControl1.Text = "Current known project clones";
			// 
			// _deleteAllButton
			// 
			this._deleteAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._deleteAllButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
			this._deleteAllButton.DropDownControl = this._deleteAllMenu;
			this._deleteAllButton.Location = new System.Drawing.Point(462, 353);
			this._deleteAllButton.Name = "_deleteAllButton";
			this._deleteAllButton.Size = new System.Drawing.Size(123, 23);
			this._deleteAllButton.TabIndex = 2;
			this._deleteAllButton.Text = "Delete all...";
			// 
			// _deleteAllMenu
			// 
			this._deleteAllMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._deleteAllKeepActiveMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._deleteAllKeepOriginalMenuItem)});
			this._deleteAllMenu.Manager = this._barManager;
			this._deleteAllMenu.Name = "_deleteAllMenu";
			// 
			// _deleteAllKeepActiveMenuItem
			// 
			this._deleteAllKeepActiveMenuItem.Caption = "Delete All But Keep Active Clone";
			this._deleteAllKeepActiveMenuItem.Id = 3;
			this._deleteAllKeepActiveMenuItem.Name = "_deleteAllKeepActiveMenuItem";
			this._deleteAllKeepActiveMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._deleteAllKeepActiveMenuItem_ItemClick);
			// 
			// _deleteAllKeepOriginalMenuItem
			// 
			this._deleteAllKeepOriginalMenuItem.Caption = "Delete All But Keep Original Project";
			this._deleteAllKeepOriginalMenuItem.Id = 4;
			this._deleteAllKeepOriginalMenuItem.Name = "_deleteAllKeepOriginalMenuItem";
			this._deleteAllKeepOriginalMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._deleteAllKeepOriginalMenuItem_ItemClick);
			// 
			// _barManager
			// 
			this._barManager.DockControls.Add(this.barDockControlTop);
			this._barManager.DockControls.Add(this.barDockControlBottom);
			this._barManager.DockControls.Add(this.barDockControlLeft);
			this._barManager.DockControls.Add(this.barDockControlRight);
			this._barManager.Form = this;
			this._barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._deleteCloneMenuItem,
            this._deleteCloneAndChildClonesMenuItem,
            this._deleteAllKeepActiveMenuItem,
            this._deleteAllKeepOriginalMenuItem,
            this._cloneSelectedMenuItem,
            this._cloneSelectedAndMakeActiveMenuItem});
			this._barManager.MaxItemId = 7;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._barManager;
			this.barDockControlTop.Size = new System.Drawing.Size(753, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 429);
			this.barDockControlBottom.Manager = this._barManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(753, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			this.barDockControlLeft.Manager = this._barManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 429);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(753, 0);
			this.barDockControlRight.Manager = this._barManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 429);
			// 
			// _deleteCloneMenuItem
			// 
			this._deleteCloneMenuItem.Caption = "Delete Clone";
			this._deleteCloneMenuItem.Id = 0;
			this._deleteCloneMenuItem.Name = "_deleteCloneMenuItem";
			this._deleteCloneMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._deleteCloneMenuItem_ItemClick);
			// 
			// _deleteCloneAndChildClonesMenuItem
			// 
			this._deleteCloneAndChildClonesMenuItem.Caption = "Delete Clone and Child Clones";
			this._deleteCloneAndChildClonesMenuItem.Id = 2;
			this._deleteCloneAndChildClonesMenuItem.Name = "_deleteCloneAndChildClonesMenuItem";
			this._deleteCloneAndChildClonesMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._deleteCloneAndChildClonesMenuItem_ItemClick);
			// 
			// _cloneSelectedMenuItem
			// 
			this._cloneSelectedMenuItem.Caption = "Clone Selected Clone";
			this._cloneSelectedMenuItem.Id = 5;
			this._cloneSelectedMenuItem.Name = "_cloneSelectedMenuItem";
			this._cloneSelectedMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._cloneSelectedMenuItem_ItemClick);
			// 
			// _cloneSelectedAndMakeActiveMenuItem
			// 
			this._cloneSelectedAndMakeActiveMenuItem.Caption = "Clone Selected Clone and Make Active";
			this._cloneSelectedAndMakeActiveMenuItem.Id = 6;
			this._cloneSelectedAndMakeActiveMenuItem.Name = "_cloneSelectedAndMakeActiveMenuItem";
			this._cloneSelectedAndMakeActiveMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._cloneSelectedAndMakeActiveMenuItem_ItemClick);
			// 
			// groupControl2
			// 
			this.groupControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupControl2.Controls.Add(this._cloneSelectedButton);
			this.groupControl2.Controls.Add(this._deleteSelectedButton);
			this.groupControl2.Controls.Add(this._editCloneButton);
			this.groupControl2.Controls.Add(this._makeActiveButton);
			this.groupControl2.Location = new System.Drawing.Point(5, 327);
			this.groupControl2.Name = "groupControl2";
			this.groupControl2.Size = new System.Drawing.Size(451, 54);
			this.groupControl2.TabIndex = 1;
			this.groupControl2.Text = "Selected clone actions";
			// 
			// _cloneSelectedButton
			// 
			this._cloneSelectedButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
			this._cloneSelectedButton.DropDownControl = this._cloneMenu;
			this._cloneSelectedButton.Location = new System.Drawing.Point(5, 26);
			this._cloneSelectedButton.Name = "_cloneSelectedButton";
			this._cloneSelectedButton.Size = new System.Drawing.Size(97, 23);
			this._cloneSelectedButton.TabIndex = 3;
			this._cloneSelectedButton.Text = "Clone...";
			// 
			// _cloneMenu
			// 
			this._cloneMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._cloneSelectedMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._cloneSelectedAndMakeActiveMenuItem)});
			this._cloneMenu.Manager = this._barManager;
			this._cloneMenu.Name = "_cloneMenu";
			// 
			// _deleteSelectedButton
			// 
			this._deleteSelectedButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
			this._deleteSelectedButton.DropDownControl = this._deleteSelectedMenu;
			this._deleteSelectedButton.Location = new System.Drawing.Point(345, 26);
			this._deleteSelectedButton.Name = "_deleteSelectedButton";
			this._deleteSelectedButton.Size = new System.Drawing.Size(97, 23);
			this._deleteSelectedButton.TabIndex = 3;
			this._deleteSelectedButton.Text = "Delete...";
			// 
			// _deleteSelectedMenu
			// 
			this._deleteSelectedMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._deleteCloneMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._deleteCloneAndChildClonesMenuItem)});
			this._deleteSelectedMenu.Manager = this._barManager;
			this._deleteSelectedMenu.Name = "_deleteSelectedMenu";
			// 
			// _editCloneButton
			// 
			this._editCloneButton.Location = new System.Drawing.Point(211, 26);
			this._editCloneButton.Name = "_editCloneButton";
			this._editCloneButton.Size = new System.Drawing.Size(97, 23);
			this._editCloneButton.TabIndex = 2;
			this._editCloneButton.Text = "Edit";
			this._editCloneButton.Click += new System.EventHandler(this._editCloneButton_Click);
			// 
			// _makeActiveButton
			// 
			this._makeActiveButton.Location = new System.Drawing.Point(108, 26);
			this._makeActiveButton.Name = "_makeActiveButton";
			this._makeActiveButton.Size = new System.Drawing.Size(97, 23);
			this._makeActiveButton.TabIndex = 1;
			this._makeActiveButton.Text = "Make active";
			this._makeActiveButton.Click += new System.EventHandler(this._makeActiveButton_Click);
			// 
			// _mainTreeView
			// 
			this._mainTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._mainTreeView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.IdColumn,
            this.CreationDateColumn,
            this.LastModifiedDateColumn,
            this.DescriptionColumn});
			this._mainTreeView.Location = new System.Drawing.Point(5, 26);
			this._mainTreeView.Name = "_mainTreeView";
			this._mainTreeView.OptionsBehavior.ReadOnly = true;
			this._mainTreeView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainTreeView.OptionsView.AutoWidth = false;
			this._mainTreeView.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoExEdit1});
			this._mainTreeView.Size = new System.Drawing.Size(728, 295);
			this._mainTreeView.StateImageList = this._treeListIconCollection;
			this._mainTreeView.TabIndex = 0;
			this._mainTreeView.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this._mainTreeView_FocusedNodeChanged);
			// 
			// IdColumn
			// 
			this.IdColumn.Caption = "Id";
			this.IdColumn.FieldName = "Id";
			this.IdColumn.Name = "IdColumn";
			this.IdColumn.Visible = true;
			this.IdColumn.VisibleIndex = 1;
			this.IdColumn.Width = 49;
			// 
			// CreationDateColumn
			// 
			this.CreationDateColumn.Caption = "Creation date";
			this.CreationDateColumn.FieldName = "CreationDate";
			this.CreationDateColumn.Name = "CreationDateColumn";
			this.CreationDateColumn.Visible = true;
			this.CreationDateColumn.VisibleIndex = 2;
			this.CreationDateColumn.Width = 130;
			// 
			// LastModifiedDateColumn
			// 
			this.LastModifiedDateColumn.Caption = "Last modified";
			this.LastModifiedDateColumn.FieldName = "LastModifiedDate";
			this.LastModifiedDateColumn.Name = "LastModifiedDateColumn";
			this.LastModifiedDateColumn.Visible = true;
			this.LastModifiedDateColumn.VisibleIndex = 3;
			this.LastModifiedDateColumn.Width = 122;
			// 
			// DescriptionColumn
			// 
			this.DescriptionColumn.Caption = "Description";
			this.DescriptionColumn.ColumnEdit = this.repositoryItemMemoExEdit1;
			this.DescriptionColumn.FieldName = "Description";
			this.DescriptionColumn.Name = "DescriptionColumn";
			this.DescriptionColumn.Visible = true;
			this.DescriptionColumn.VisibleIndex = 4;
			this.DescriptionColumn.Width = 168;
			// 
			// repositoryItemMemoExEdit1
			// 
			this.repositoryItemMemoExEdit1.AcceptsTab = false;
			this.repositoryItemMemoExEdit1.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
			this.repositoryItemMemoExEdit1.AutoHeight = false;
			this.repositoryItemMemoExEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemMemoExEdit1.CloseUpKey = new DevExpress.Utils.KeyShortcut((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Back));
			this.repositoryItemMemoExEdit1.Name = "repositoryItemMemoExEdit1";
			// 
			// _treeListIconCollection
			// 
			this._treeListIconCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_treeListIconCollection.ImageStream")));
			this._treeListIconCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.arrow_Next_16xLG_color, "arrow_Next_16xLG_color", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._treeListIconCollection.Images.SetKeyName(0, "arrow_Next_16xLG_color");
			// 
			// _okButton
			// 
			this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._okButton.Location = new System.Drawing.Point(339, 397);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(75, 23);
			this._okButton.TabIndex = 1;
			this._okButton.Text = "OK";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// ProjectCloneManager
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(753, 429);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this.groupControl1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ProjectCloneManager";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manage Project Clones";
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._deleteAllMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._cloneMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._deleteSelectedMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._treeListIconCollection)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private Controls.BetterTreeList _mainTreeView;
        private DevExpress.XtraTreeList.Columns.TreeListColumn IdColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn CreationDateColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn LastModifiedDateColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn DescriptionColumn;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.SimpleButton _makeActiveButton;
        private DevExpress.XtraBars.PopupMenu _deleteSelectedMenu;
		private DevExpress.XtraBars.BarButtonItem _deleteCloneMenuItem;
		private DevExpress.XtraBars.BarButtonItem _deleteCloneAndChildClonesMenuItem;
		private DevExpress.XtraBars.BarManager _barManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraEditors.DropDownButton _deleteSelectedButton;
		private DevExpress.XtraEditors.SimpleButton _okButton;
		private DevExpress.XtraEditors.SimpleButton _editCloneButton;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
		private DevExpress.Utils.ImageCollection _treeListIconCollection;
		private DevExpress.XtraEditors.DropDownButton _deleteAllButton;
		private DevExpress.XtraBars.PopupMenu _deleteAllMenu;
		private DevExpress.XtraBars.BarButtonItem _deleteAllKeepActiveMenuItem;
		private DevExpress.XtraBars.BarButtonItem _deleteAllKeepOriginalMenuItem;
		private DevExpress.XtraEditors.DropDownButton _cloneSelectedButton;
		private DevExpress.XtraBars.BarButtonItem _cloneSelectedMenuItem;
		private DevExpress.XtraBars.BarButtonItem _cloneSelectedAndMakeActiveMenuItem;
		private DevExpress.XtraBars.PopupMenu _cloneMenu;
    }
}
