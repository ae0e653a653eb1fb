namespace SD.GalbeRa.Gui.Controls
{
    internal partial class TypedListEntitySelector
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton _removeEntityButton;
        private DevExpress.XtraEditors.SimpleButton _addEntityButton;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.GroupControl groupBox2;
        private System.Windows.Forms.ImageList _entityIcons;
        private System.Windows.Forms.ErrorProvider _mainErrorProvider;
        private System.Windows.Forms.BindingSource _entityAliasesBindingSource;
        private DevExpress.XtraGrid.Views.Grid.GridView _entityAliasesGridView;
        private DevExpress.XtraGrid.Columns.GridColumn colEntityName;
        private DevExpress.XtraGrid.Columns.GridColumn colAlias;
        private BetterXtraGrid _entityAliasesGrid;
        private BetterListView _projectEntitiesListView;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TypedListEntitySelector));
            this._entityAliasesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._removeEntityButton = new DevExpress.XtraEditors.SimpleButton();
            this._addEntityButton = new DevExpress.XtraEditors.SimpleButton();
            this._entityIcons = new System.Windows.Forms.ImageList(this.components);
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this._projectEntitiesListView = new BetterListView();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this._entityAliasesGrid = new BetterXtraGrid();
            this._entityAliasesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colEntityName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAlias = new DevExpress.XtraGrid.Columns.GridColumn();
            this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._entityAliasesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._entityAliasesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._entityAliasesGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _entityAliasesBindingSource
            // 
            this._entityAliasesBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.TypedLists.EntityAlias);
            // 
            // _removeEntityButton
            // 
            this._removeEntityButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._removeEntityButton.Enabled = false;
            this._removeEntityButton.Location = new System.Drawing.Point(468, 127);
            this._removeEntityButton.Name = "_removeEntityButton";
            this._removeEntityButton.Size = new System.Drawing.Size(147, 23);
            this._removeEntityButton.TabIndex = 8;
            this._removeEntityButton.Text = "Remove Selected Alias";
            this._removeEntityButton.Click += new System.EventHandler(this._removeEntityButton_Click);
            // 
            // _addEntityButton
            // 
            this._addEntityButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._addEntityButton.Enabled = false;
            this._addEntityButton.Location = new System.Drawing.Point(6, 381);
            this._addEntityButton.Name = "_addEntityButton";
            this._addEntityButton.Size = new System.Drawing.Size(117, 21);
            this._addEntityButton.TabIndex = 7;
            this._addEntityButton.Text = "Add Selected Entity";
            this._addEntityButton.Click += new System.EventHandler(this._addEntityButton_Click);
            // 
            // _entityIcons
            // 
            this._entityIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_entityIcons.ImageStream")));
            this._entityIcons.TransparentColor = System.Drawing.Color.Transparent;
            this._entityIcons.Images.SetKeyName(0, "EntityIcon_v5.png");
            this._entityIcons.Images.SetKeyName(1, "SubtypeIcon_v5.png");
            this._entityIcons.Images.SetKeyName(2, "SupertypeIcon_v5.png");
            this._entityIcons.Images.SetKeyName(3, "AbstractSubtypeIcon_v5.png");
            this._entityIcons.Images.SetKeyName(4, "AbstractSupertypeIcon_v5.png");
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this._projectEntitiesListView);
            this.groupBox1.Controls.Add(this._addEntityButton);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(622, 408);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.Text = "All entities in the project";
            // 
            // _projectEntitiesListView
            // 
            this._projectEntitiesListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._projectEntitiesListView.Appearance.ForeColor = System.Drawing.SystemColors.WindowText;
            this._projectEntitiesListView.Appearance.Options.UseForeColor = true;
            this._projectEntitiesListView.AutoArrange = true;
            this._projectEntitiesListView.FullRowSelect = true;
            this._projectEntitiesListView.HideSelection = false;
            this._projectEntitiesListView.Location = new System.Drawing.Point(5, 24);
            this._projectEntitiesListView.MultiSelect = false;
            this._projectEntitiesListView.Name = "_projectEntitiesListView";
            this._projectEntitiesListView.Size = new System.Drawing.Size(612, 351);
            this._projectEntitiesListView.SmallImageList = this._entityIcons;
            this._projectEntitiesListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._projectEntitiesListView.TabIndex = 6;
            this._projectEntitiesListView.UseCompatibleStateImageBehavior = true;
            this._projectEntitiesListView.View = System.Windows.Forms.View.List;
            this._projectEntitiesListView.RequiresRepaint += new System.EventHandler(this._projectEntitiesListView_RequiresRepaint);
            this._projectEntitiesListView.SelectedIndexChanged += new System.EventHandler(this._projectEntitiesListView_SelectedIndexChanged);
            this._projectEntitiesListView.DoubleClick += new System.EventHandler(this._projectEntitiesListView_DoubleClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this._entityAliasesGrid);
            this.groupBox2.Controls.Add(this._removeEntityButton);
            this.groupBox2.Location = new System.Drawing.Point(3, 417);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(621, 156);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.Text = "Aliassed entities currently in Typed List";
            // 
            // _entityAliasesGrid
            // 
            this._entityAliasesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._entityAliasesGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this._entityAliasesGrid.DataSource = this._entityAliasesBindingSource;
            this._entityAliasesGrid.Location = new System.Drawing.Point(6, 24);
            this._entityAliasesGrid.MainView = this._entityAliasesGridView;
            this._entityAliasesGrid.Name = "_entityAliasesGrid";
            this._entityAliasesGrid.Size = new System.Drawing.Size(457, 126);
            this._entityAliasesGrid.TabIndex = 9;
            this._entityAliasesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._entityAliasesGridView});
            // 
            // _entityAliasesGridView
            // 
            this._entityAliasesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colEntityName,
            this.colAlias});
            this._entityAliasesGridView.GridControl = this._entityAliasesGrid;
            this._entityAliasesGridView.Name = "_entityAliasesGridView";
            this._entityAliasesGridView.OptionsCustomization.AllowGroup = false;
            this._entityAliasesGridView.OptionsView.ShowGroupPanel = false;
            this._entityAliasesGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this._entityAliasesGridView_FocusedRowChanged);
            // 
            // colEntityName
            // 
            this.colEntityName.Caption = "EntityName";
            this.colEntityName.FieldName = "EntityName";
            this.colEntityName.Name = "colEntityName";
            this.colEntityName.OptionsColumn.AllowEdit = false;
            this.colEntityName.OptionsColumn.ReadOnly = true;
            this.colEntityName.OptionsColumn.TabStop = false;
            this.colEntityName.Visible = true;
            this.colEntityName.VisibleIndex = 0;
            this.colEntityName.Width = 237;
            // 
            // colAlias
            // 
            this.colAlias.Caption = "Alias";
            this.colAlias.FieldName = "Alias";
            this.colAlias.Name = "colAlias";
            this.colAlias.Visible = true;
            this.colAlias.VisibleIndex = 1;
            this.colAlias.Width = 131;
            // 
            // _mainErrorProvider
            // 
            this._mainErrorProvider.ContainerControl = this;
            this._mainErrorProvider.DataSource = this._entityAliasesBindingSource;
            // 
            // TypedListEntitySelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "TypedListEntitySelector";
            this.Size = new System.Drawing.Size(628, 576);
            ((System.ComponentModel.ISupportInitialize)(this._entityAliasesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._entityAliasesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._entityAliasesGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
