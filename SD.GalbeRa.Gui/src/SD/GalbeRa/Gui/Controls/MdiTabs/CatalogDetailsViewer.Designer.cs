namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	partial class CatalogDetailsViewer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            this._customPropertiesGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._customPropertiesGrid = new SD.GalbeRa.Gui.Controls.BetterXtraGrid();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._nameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this._valueColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this._mainGrid = new DevExpress.XtraGrid.GridControl();
            this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this._informationLabel = new DevExpress.XtraEditors.LabelControl();
            this._superTipViewer = new SD.GalbeRa.Gui.Controls.BetterToolTipController();
            this.lblItemName = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this._customPropertiesGroupBox)).BeginInit();
            this._customPropertiesGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._customPropertiesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _customPropertiesGroupBox
            // 
            this._customPropertiesGroupBox.Controls.Add(this._customPropertiesGrid);
            this._customPropertiesGroupBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._customPropertiesGroupBox.Location = new System.Drawing.Point(0, 416);
            this._customPropertiesGroupBox.Name = "_customPropertiesGroupBox";
            this._customPropertiesGroupBox.Size = new System.Drawing.Size(579, 117);
            this._customPropertiesGroupBox.TabIndex = 6;
            this._customPropertiesGroupBox.Text = "Custom Properties of selected element";
            // 
            // _customPropertiesGrid
            // 
            this._customPropertiesGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this._customPropertiesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._customPropertiesGrid.Location = new System.Drawing.Point(2, 20);
            this._customPropertiesGrid.MainView = this.gridView1;
            this._customPropertiesGrid.Name = "_customPropertiesGrid";
            this._customPropertiesGrid.Size = new System.Drawing.Size(575, 95);
            this._customPropertiesGrid.TabIndex = 6;
            this._customPropertiesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._nameColumn,
            this._valueColumn});
            this.gridView1.GridControl = this._customPropertiesGrid;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.ReadOnly = true;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._nameColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // _nameColumn
            // 
            this._nameColumn.Caption = "Name";
            this._nameColumn.FieldName = "Key";
            this._nameColumn.Name = "_nameColumn";
            this._nameColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            this._nameColumn.Visible = true;
            this._nameColumn.VisibleIndex = 0;
            // 
            // _valueColumn
            // 
            this._valueColumn.Caption = "Value";
            this._valueColumn.FieldName = "Value";
            this._valueColumn.Name = "_valueColumn";
            this._valueColumn.Visible = true;
            this._valueColumn.VisibleIndex = 1;
            // 
            // splitterControl1
            // 
            this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterControl1.Location = new System.Drawing.Point(0, 411);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(579, 5);
            this.splitterControl1.TabIndex = 7;
            this.splitterControl1.TabStop = false;
            // 
            // _mainGrid
            // 
            this._mainGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this._mainGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainGrid.Location = new System.Drawing.Point(0, 84);
            this._mainGrid.MainView = this._mainView;
            this._mainGrid.Name = "_mainGrid";
            this._mainGrid.Size = new System.Drawing.Size(579, 327);
            this._mainGrid.TabIndex = 8;
            this._mainGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
            // 
            // _mainView
            // 
            this._mainView.GridControl = this._mainGrid;
            this._mainView.Name = "_mainView";
            this._mainView.OptionsBehavior.Editable = false;
            this._mainView.OptionsView.ColumnAutoWidth = false;
            this._mainView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this._mainView_FocusedRowChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Controls.Add(this._informationLabel);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(579, 61);
            this.panelControl1.TabIndex = 9;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(274, 40);
            this.labelControl1.TabIndex = 14;
            this.labelControl1.Text = "Catalog Details Viewer";
            // 
            // _informationLabel
            // 
            this._informationLabel.Appearance.Image = global::SD.GalbeRa.Gui.Properties.Resources.InformationIcon_v5;
            this._informationLabel.Appearance.Options.UseImage = true;
            this._informationLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this._informationLabel.Location = new System.Drawing.Point(292, 25);
            this._informationLabel.Name = "_informationLabel";
            this._informationLabel.Size = new System.Drawing.Size(21, 20);
            superToolTip1.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem2.Text = "Catalog Details Viewer";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "The Catalog Details Viewer shows detailed information about the currently selected" +
    " element in the Catalog Explorer. ";
            toolTipTitleItem1.LeftIndent = 6;
            toolTipTitleItem1.Text = "<href=HelpURL_CatalogExplorer>More information</href>";
            superToolTip1.Items.Add(toolTipTitleItem2);
            superToolTip1.Items.Add(toolTipItem3);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipTitleItem1);
            this._informationLabel.SuperTip = superToolTip1;
            this._informationLabel.TabIndex = 13;
            this._informationLabel.ToolTipController = this._superTipViewer;
            // 
            // _superTipViewer
            // 
            this._superTipViewer.AutoPopDelay = 150000;
            this._superTipViewer.InitialDelay = 50;
            this._superTipViewer.ReshowDelay = 40;
            this._superTipViewer.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // lblItemName
            // 
            this.lblItemName.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblItemName.Appearance.Options.UseFont = true;
            this.lblItemName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblItemName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblItemName.Location = new System.Drawing.Point(0, 61);
            this.lblItemName.Name = "lblItemName";
            this.lblItemName.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.lblItemName.Size = new System.Drawing.Size(579, 23);
            this.lblItemName.TabIndex = 2;
            this.lblItemName.Text = "Details";
            // 
            // CatalogDetailsViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainGrid);
            this.Controls.Add(this.lblItemName);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this._customPropertiesGroupBox);
            this.Name = "CatalogDetailsViewer";
            this.Size = new System.Drawing.Size(579, 533);
            ((System.ComponentModel.ISupportInitialize)(this._customPropertiesGroupBox)).EndInit();
            this._customPropertiesGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._customPropertiesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);

		}

        #endregion

        private DevExpress.XtraEditors.GroupControl _customPropertiesGroupBox;
		private DevExpress.XtraEditors.SplitterControl splitterControl1;
		private DevExpress.XtraGrid.GridControl _mainGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _mainView;
		private BetterXtraGrid _customPropertiesGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn _nameColumn;
		private DevExpress.XtraGrid.Columns.GridColumn _valueColumn;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl _informationLabel;
        private BetterToolTipController _superTipViewer;
		private DevExpress.XtraEditors.LabelControl lblItemName;
    }
}
