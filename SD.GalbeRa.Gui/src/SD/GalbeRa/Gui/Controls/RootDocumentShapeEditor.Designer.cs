namespace SD.GalbeRa.Gui.Controls
{
	partial class RootDocumentShapeEditor
	{
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RootDocumentShapeEditor));
			this._treeIconsCollection = new DevExpress.Utils.ImageCollection(this.components);
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this._mainTreeView = new BetterTreeList();
			this.KindColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FieldTypeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.SourceColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._buttonPanel = new DevExpress.XtraEditors.PanelControl();
			this._removeSelectedButton = new DevExpress.XtraEditors.SimpleButton();
			this._denormalizeSelectedButton = new DevExpress.XtraEditors.SimpleButton();
			this._mainBarManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._denormalizeMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._removeMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._rowContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			((System.ComponentModel.ISupportInitialize)(this._treeIconsCollection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._buttonPanel)).BeginInit();
			this._buttonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._rowContextMenu)).BeginInit();
			this.SuspendLayout();
			// 
			// _treeIconsCollection
			// 
			this._treeIconsCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_treeIconsCollection.ImageStream")));
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.RootDocumentIcon_v5, "RootDocumentIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._treeIconsCollection.Images.SetKeyName(0, "RootDocumentIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DocumentFieldIcon_v5, "DocumentFieldIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._treeIconsCollection.Images.SetKeyName(1, "DocumentFieldIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.IdDocumentFieldIcon_v5, "IdDocumentFieldIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._treeIconsCollection.Images.SetKeyName(2, "IdDocumentFieldIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DocumentFieldEmbDocIcon_v5, "DocumentFieldEmbDocIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 3);
			this._treeIconsCollection.Images.SetKeyName(3, "DocumentFieldEmbDocIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.GroupIcon_v5, "GroupIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 4);
			this._treeIconsCollection.Images.SetKeyName(4, "GroupIcon_v5");
			this._treeIconsCollection.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.GroupIconOpen_v5, "GroupIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 5);
			this._treeIconsCollection.Images.SetKeyName(5, "GroupIconOpen_v5");
			// 
			// panelControl1
			// 
			this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl1.Controls.Add(this._mainTreeView);
			this.panelControl1.Controls.Add(this._buttonPanel);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(537, 570);
			this.panelControl1.TabIndex = 6;
			// 
			// _mainTreeView
			// 
			this._mainTreeView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.KindColumn,
			this.FieldTypeColumn,
			this.SourceColumn});
			this._mainTreeView.Cursor = System.Windows.Forms.Cursors.Default;
			this._mainTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTreeView.Location = new System.Drawing.Point(0, 0);
			this._mainTreeView.Name = "_mainTreeView";
			this._mainTreeView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainTreeView.OptionsSelection.MultiSelect = true;
			this._mainTreeView.OptionsSelection.SelectNodesOnRightClick = true;
			this._mainTreeView.OptionsView.AutoWidth = false;
			this._mainTreeView.Size = new System.Drawing.Size(537, 537);
			this._mainTreeView.StateImageList = this._treeIconsCollection;
			this._mainTreeView.TabIndex = 7;
			this._mainTreeView.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterExpand);
			this._mainTreeView.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterCollapse);
			this._mainTreeView.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterFocusNode);
			this._mainTreeView.SelectionChanged += new System.EventHandler(this._mainTreeView_SelectionChanged);
			this._mainTreeView.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this._mainTreeView_CellValueChanged);
			this._mainTreeView.Load += new System.EventHandler(this._mainTreeView_Load);
			this._mainTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this._mainTreeView_MouseUp);
			// 
			// KindColumn
			// 
			this.KindColumn.Caption = "Kind";
			this.KindColumn.FieldName = "Kind";
			this.KindColumn.Name = "KindColumn";
			this.KindColumn.OptionsColumn.AllowEdit = false;
			this.KindColumn.OptionsColumn.ReadOnly = true;
			this.KindColumn.Visible = true;
			this.KindColumn.VisibleIndex = 1;
			this.KindColumn.Width = 157;
			// 
			// FieldTypeColumn
			// 
			this.FieldTypeColumn.Caption = "Type";
			this.FieldTypeColumn.FieldName = "FieldType";
			this.FieldTypeColumn.Name = "FieldTypeColumn";
			this.FieldTypeColumn.Visible = true;
			this.FieldTypeColumn.VisibleIndex = 2;
			this.FieldTypeColumn.Width = 93;
			// 
			// SourceColumn
			// 
			this.SourceColumn.Caption = "Source";
			this.SourceColumn.FieldName = "Source";
			this.SourceColumn.Name = "SourceColumn";
			this.SourceColumn.OptionsColumn.AllowEdit = false;
			this.SourceColumn.OptionsColumn.ReadOnly = true;
			this.SourceColumn.Visible = true;
			this.SourceColumn.VisibleIndex = 3;
			// 
			// _buttonPanel
			// 
			this._buttonPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._buttonPanel.Controls.Add(this._removeSelectedButton);
			this._buttonPanel.Controls.Add(this._denormalizeSelectedButton);
			this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._buttonPanel.Location = new System.Drawing.Point(0, 537);
			this._buttonPanel.Name = "_buttonPanel";
			this._buttonPanel.Size = new System.Drawing.Size(537, 33);
			this._buttonPanel.TabIndex = 9;
			// 
			// _removeSelectedButton
			// 
			this._removeSelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._removeSelectedButton.Location = new System.Drawing.Point(183, 5);
			this._removeSelectedButton.Name = "_removeSelectedButton";
			this._removeSelectedButton.Size = new System.Drawing.Size(150, 23);
			this._removeSelectedButton.TabIndex = 8;
			this._removeSelectedButton.Text = "Remove selected fields";
			this._removeSelectedButton.Click += new System.EventHandler(this._removeSelectedButton_Click);
			// 
			// _denormalizeSelectedButton
			// 
			this._denormalizeSelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._denormalizeSelectedButton.Location = new System.Drawing.Point(4, 5);
			this._denormalizeSelectedButton.Name = "_denormalizeSelectedButton";
			this._denormalizeSelectedButton.Size = new System.Drawing.Size(173, 23);
			this._denormalizeSelectedButton.TabIndex = 8;
			this._denormalizeSelectedButton.Text = "De-normalize selected fields";
			this._denormalizeSelectedButton.Click += new System.EventHandler(this._denormalizeSelectedButton_Click);
			// 
			// _mainBarManager
			// 
			this._mainBarManager.DockControls.Add(this.barDockControlTop);
			this._mainBarManager.DockControls.Add(this.barDockControlBottom);
			this._mainBarManager.DockControls.Add(this.barDockControlLeft);
			this._mainBarManager.DockControls.Add(this.barDockControlRight);
			this._mainBarManager.Form = this;
			this._mainBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this._denormalizeMenuItem,
			this._removeMenuItem});
			this._mainBarManager.MaxItemId = 2;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._mainBarManager;
			this.barDockControlTop.Size = new System.Drawing.Size(537, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 570);
			this.barDockControlBottom.Manager = this._mainBarManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(537, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			this.barDockControlLeft.Manager = this._mainBarManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 570);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(537, 0);
			this.barDockControlRight.Manager = this._mainBarManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 570);
			// 
			// _denormalizeMenuItem
			// 
			this._denormalizeMenuItem.Caption = "De-normalize";
			this._denormalizeMenuItem.Id = 0;
			this._denormalizeMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Left));
			this._denormalizeMenuItem.Name = "_denormalizeMenuItem";
			this._denormalizeMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._denormalizeMenuItem_ItemClick);
			// 
			// _removeMenuItem
			// 
			this._removeMenuItem.Caption = "Remove";
			this._removeMenuItem.Id = 1;
			this._removeMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete));
			this._removeMenuItem.Name = "_removeMenuItem";
			this._removeMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._removeMenuItem_ItemClick);
			// 
			// _rowContextMenu
			// 
			this._rowContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._denormalizeMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._removeMenuItem, true)});
			this._rowContextMenu.Manager = this._mainBarManager;
			this._rowContextMenu.Name = "_rowContextMenu";
			// 
			// RootDocumentShapeEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "RootDocumentShapeEditor";
			this.Size = new System.Drawing.Size(537, 570);
			((System.ComponentModel.ISupportInitialize)(this._treeIconsCollection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._buttonPanel)).EndInit();
			this._buttonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._rowContextMenu)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.Utils.ImageCollection _treeIconsCollection;
		private BetterTreeList _mainTreeView;
		private DevExpress.XtraTreeList.Columns.TreeListColumn KindColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn SourceColumn;
		private DevExpress.XtraEditors.SimpleButton _denormalizeSelectedButton;
		private DevExpress.XtraEditors.SimpleButton _removeSelectedButton;
		private DevExpress.XtraEditors.PanelControl _buttonPanel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn FieldTypeColumn;
		private DevExpress.XtraBars.BarManager _mainBarManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem _denormalizeMenuItem;
		private DevExpress.XtraBars.BarButtonItem _removeMenuItem;
		private DevExpress.XtraBars.PopupMenu _rowContextMenu;
	}
}
