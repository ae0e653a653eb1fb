namespace SD.GalbeRa.Gui.Controls
{
	partial class RootDocumentEditorSelector
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RootDocumentEditorSelector));
			this._mainTreeView = new BetterTreeList();
			this.TypeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.KindColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._treeIcons = new DevExpress.Utils.ImageCollection(this.components);
			this._toggleCheckOnSelectedButton = new DevExpress.XtraEditors.SimpleButton();
			this._relationshipViewerGroup = new DevExpress.XtraEditors.GroupControl();
			this._relationshipViewer = new RelationshipViewer();
			this._buttonPanel = new DevExpress.XtraEditors.PanelControl();
			this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIcons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._relationshipViewerGroup)).BeginInit();
			this._relationshipViewerGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._buttonPanel)).BeginInit();
			this._buttonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).BeginInit();
			this.splitContainerControl1.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).BeginInit();
			this.splitContainerControl1.Panel2.SuspendLayout();
			this.splitContainerControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _mainTreeView
			// 
			this._mainTreeView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.TypeColumn,
			this.KindColumn});
			this._mainTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTreeView.Location = new System.Drawing.Point(0, 0);
			this._mainTreeView.Name = "_mainTreeView";
			this._mainTreeView.OptionsBehavior.Editable = false;
			this._mainTreeView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainTreeView.OptionsSelection.MultiSelect = true;
			this._mainTreeView.OptionsView.AutoWidth = false;
			this._mainTreeView.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
			this._mainTreeView.Size = new System.Drawing.Size(589, 329);
			this._mainTreeView.StateImageList = this._treeIcons;
			this._mainTreeView.TabIndex = 6;
			this._mainTreeView.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this._mainTreeView_BeforeExpand);
			this._mainTreeView.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterExpand);
			this._mainTreeView.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterCollapse);
			this._mainTreeView.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterFocusNode);
			this._mainTreeView.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this._mainTreeView_BeforeCheckNode);
			this._mainTreeView.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterCheckNode);
			this._mainTreeView.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this._mainTreeView_FocusedNodeChanged);
			this._mainTreeView.SelectionChanged += new System.EventHandler(this._mainTreeView_SelectionChanged);
			// 
			// TypeColumn
			// 
			this.TypeColumn.Caption = "Type";
			this.TypeColumn.FieldName = "Type";
			this.TypeColumn.Name = "TypeColumn";
			this.TypeColumn.Visible = true;
			this.TypeColumn.VisibleIndex = 1;
			this.TypeColumn.Width = 173;
			// 
			// KindColumn
			// 
			this.KindColumn.Caption = "Kind";
			this.KindColumn.FieldName = "Kind";
			this.KindColumn.Name = "KindColumn";
			this.KindColumn.Visible = true;
			this.KindColumn.VisibleIndex = 2;
			this.KindColumn.Width = 157;
			// 
			// _treeIcons
			// 
			this._treeIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_treeIcons.ImageStream")));
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityIcon_v5, "EntityIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._treeIcons.Images.SetKeyName(0, "EntityIcon_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SubtypeIcon_v5, "SubtypeIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._treeIcons.Images.SetKeyName(1, "SubtypeIcon_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldIcon_v5, "EntityFieldIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._treeIcons.Images.SetKeyName(2, "EntityFieldIcon_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldIcon_Hidden_v5, "EntityFieldIcon_Hidden_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 3);
			this._treeIcons.Images.SetKeyName(3, "EntityFieldIcon_Hidden_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldPKIcon_v5, "EntityFieldPKIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 4);
			this._treeIcons.Images.SetKeyName(4, "EntityFieldPKIcon_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldVTIcon_v5, "EntityFieldVTIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 5);
			this._treeIcons.Images.SetKeyName(5, "EntityFieldVTIcon_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.NavigatorIcon_v5, "NavigatorIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 6);
			this._treeIcons.Images.SetKeyName(6, "NavigatorIcon_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SubtypesIcon_v5, "SubtypesIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 7);
			this._treeIcons.Images.SetKeyName(7, "SubtypesIcon_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SubtypesIconOpen_v5, "SubtypesIconOpen_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 8);
			this._treeIcons.Images.SetKeyName(8, "SubtypesIconOpen_v5");
			// 
			// _toggleCheckOnSelectedButton
			// 
			this._toggleCheckOnSelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._toggleCheckOnSelectedButton.Enabled = false;
			this._toggleCheckOnSelectedButton.Location = new System.Drawing.Point(5, 5);
			this._toggleCheckOnSelectedButton.Name = "_toggleCheckOnSelectedButton";
			this._toggleCheckOnSelectedButton.Size = new System.Drawing.Size(197, 23);
			this._toggleCheckOnSelectedButton.TabIndex = 7;
			this._toggleCheckOnSelectedButton.Text = "Toggle checkbox of selected nodes";
			this._toggleCheckOnSelectedButton.Click += new System.EventHandler(this._toggleCheckOnSelectedButton_Click);
			// 
			// _relationshipViewerGroup
			// 
			this._relationshipViewerGroup.Controls.Add(this._relationshipViewer);
			this._relationshipViewerGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this._relationshipViewerGroup.Location = new System.Drawing.Point(0, 0);
			this._relationshipViewerGroup.Name = "_relationshipViewerGroup";
			this._relationshipViewerGroup.Size = new System.Drawing.Size(589, 99);
			this._relationshipViewerGroup.TabIndex = 9;
			this._relationshipViewerGroup.Text = "Relationship of involved navigator";
			// 
			// _relationshipViewer
			// 
			this._relationshipViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._relationshipViewer.Location = new System.Drawing.Point(2, 23);
			this._relationshipViewer.Name = "_relationshipViewer";
			this._relationshipViewer.Size = new System.Drawing.Size(585, 74);
			this._relationshipViewer.TabIndex = 0;
			this._relationshipViewer.ToView = null;
			// 
			// _buttonPanel
			// 
			this._buttonPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._buttonPanel.Controls.Add(this._toggleCheckOnSelectedButton);
			this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._buttonPanel.Location = new System.Drawing.Point(0, 438);
			this._buttonPanel.Name = "_buttonPanel";
			this._buttonPanel.Size = new System.Drawing.Size(589, 33);
			this._buttonPanel.TabIndex = 8;
			// 
			// splitContainerControl1
			// 
			this.splitContainerControl1.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel2;
			this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			this.splitContainerControl1.Horizontal = false;
			this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
			this.splitContainerControl1.Name = "splitContainerControl1";
			// 
			// splitContainerControl1.Panel1
			// 
			this.splitContainerControl1.Panel1.Controls.Add(this._mainTreeView);
			this.splitContainerControl1.Panel1.Text = "Panel1";
			// 
			// splitContainerControl1.Panel2
			// 
			this.splitContainerControl1.Panel2.Controls.Add(this._relationshipViewerGroup);
			this.splitContainerControl1.Panel2.Text = "Panel2";
			this.splitContainerControl1.Size = new System.Drawing.Size(589, 438);
			this.splitContainerControl1.SplitterPosition = 99;
			this.splitContainerControl1.TabIndex = 10;
			// 
			// RootDocumentEditorSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerControl1);
			this.Controls.Add(this._buttonPanel);
			this.Name = "RootDocumentEditorSelector";
			this.Size = new System.Drawing.Size(589, 471);
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIcons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._relationshipViewerGroup)).EndInit();
			this._relationshipViewerGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._buttonPanel)).EndInit();
			this._buttonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).EndInit();
			this.splitContainerControl1.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).EndInit();
			this.splitContainerControl1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
			this.splitContainerControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private BetterTreeList _mainTreeView;
		private DevExpress.XtraEditors.SimpleButton _toggleCheckOnSelectedButton;
		private DevExpress.XtraTreeList.Columns.TreeListColumn TypeColumn;
		private DevExpress.Utils.ImageCollection _treeIcons;
		private DevExpress.XtraTreeList.Columns.TreeListColumn KindColumn;
		private DevExpress.XtraEditors.PanelControl _buttonPanel;
		private DevExpress.XtraEditors.GroupControl _relationshipViewerGroup;
		private RelationshipViewer _relationshipViewer;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
	}
}
