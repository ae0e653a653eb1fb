namespace SD.GalbeRa.Gui.Forms
{
    partial class StartDialog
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
            if(disposing && (components != null))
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
            DevExpress.XtraEditors.TableLayout.TableColumnDefinition tableColumnDefinition1 = new DevExpress.XtraEditors.TableLayout.TableColumnDefinition();
            DevExpress.XtraEditors.TableLayout.TableRowDefinition tableRowDefinition1 = new DevExpress.XtraEditors.TableLayout.TableRowDefinition();
            DevExpress.XtraEditors.TableLayout.TableRowDefinition tableRowDefinition2 = new DevExpress.XtraEditors.TableLayout.TableRowDefinition();
            DevExpress.XtraGrid.Views.Tile.TileViewItemElement tileViewItemElement1 = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement();
            DevExpress.XtraGrid.Views.Tile.TileViewItemElement tileViewItemElement2 = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartDialog));
            this._filenameColumn = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this._foldernameColumn = new DevExpress.XtraGrid.Columns.TileViewColumn();
            this._filenameLinkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.layoutViewCard1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewCard();
            this._recentProjectsGrid = new DevExpress.XtraGrid.GridControl();
            this._mainTileView = new DevExpress.XtraGrid.Views.Tile.TileView();
            this._mainToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._newProjectButton = new DevExpress.XtraEditors.SimpleButton();
            this._openOtherProjectButton = new DevExpress.XtraEditors.SimpleButton();
            this._openEmptyDesignerButton = new DevExpress.XtraEditors.SimpleButton();
            this._licenseInfoGroup = new DevExpress.XtraEditors.GroupControl();
            this._renewSubscriptionButton = new DevExpress.XtraEditors.SimpleButton();
            this._licensingInfoTextBox = new DevExpress.XtraEditors.MemoEdit();
            this._versionNumberLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this._filenameLinkEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._recentProjectsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainTileView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._licenseInfoGroup)).BeginInit();
            this._licenseInfoGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._licensingInfoTextBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _filenameColumn
            // 
            this._filenameColumn.Caption = "Project filename";
            this._filenameColumn.FieldName = "Filename";
            this._filenameColumn.Name = "_filenameColumn";
            this._filenameColumn.Visible = true;
            this._filenameColumn.VisibleIndex = 0;
            this._filenameColumn.Width = 265;
            // 
            // _foldernameColumn
            // 
            this._foldernameColumn.AppearanceCell.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;
            this._foldernameColumn.AppearanceCell.Options.UseForeColor = true;
            this._foldernameColumn.AppearanceCell.Options.UseTextOptions = true;
            this._foldernameColumn.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this._foldernameColumn.Caption = "Folder";
            this._foldernameColumn.FieldName = "FullPath";
            this._foldernameColumn.Name = "_foldernameColumn";
            this._foldernameColumn.OptionsColumn.ReadOnly = true;
            this._foldernameColumn.Visible = true;
            this._foldernameColumn.VisibleIndex = 1;
            this._foldernameColumn.Width = 520;
            // 
            // _filenameLinkEdit
            // 
            this._filenameLinkEdit.AutoHeight = false;
            this._filenameLinkEdit.Name = "_filenameLinkEdit";
            this._filenameLinkEdit.SingleClick = true;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(215, 30);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Open an existing project";
            // 
            // layoutViewCard1
            // 
            this.layoutViewCard1.HeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutViewCard1.Name = "layoutViewCard1";
            // 
            // _recentProjectsGrid
            // 
            this._recentProjectsGrid.Location = new System.Drawing.Point(12, 48);
            this._recentProjectsGrid.MainView = this._mainTileView;
            this._recentProjectsGrid.Name = "_recentProjectsGrid";
            this._recentProjectsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._filenameLinkEdit});
            this._recentProjectsGrid.Size = new System.Drawing.Size(421, 398);
            this._recentProjectsGrid.TabIndex = 0;
            this._recentProjectsGrid.ToolTipController = this._mainToolTipController;
            this._recentProjectsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainTileView});
            // 
            // _mainTileView
            // 
            this._mainTileView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._mainTileView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._filenameColumn,
            this._foldernameColumn});
            this._mainTileView.GridControl = this._recentProjectsGrid;
            this._mainTileView.Name = "_mainTileView";
            this._mainTileView.OptionsFind.AlwaysVisible = true;
            this._mainTileView.OptionsFind.Behavior = DevExpress.XtraEditors.FindPanelBehavior.Search;
            this._mainTileView.OptionsFind.FindDelay = 100;
            this._mainTileView.OptionsTiles.AllowItemHover = true;
            this._mainTileView.OptionsTiles.ColumnCount = 1;
            this._mainTileView.OptionsTiles.GroupTextPadding = new System.Windows.Forms.Padding(0, 8, 12, 8);
            this._mainTileView.OptionsTiles.HighlightFocusedTileOnGridLoad = true;
            this._mainTileView.OptionsTiles.IndentBetweenGroups = 0;
            this._mainTileView.OptionsTiles.IndentBetweenItems = 0;
            this._mainTileView.OptionsTiles.ItemPadding = new System.Windows.Forms.Padding(3);
            this._mainTileView.OptionsTiles.ItemSize = new System.Drawing.Size(339, 36);
            this._mainTileView.OptionsTiles.LayoutMode = DevExpress.XtraGrid.Views.Tile.TileViewLayoutMode.List;
            this._mainTileView.OptionsTiles.Orientation = System.Windows.Forms.Orientation.Vertical;
            this._mainTileView.OptionsTiles.Padding = new System.Windows.Forms.Padding(0);
            this._mainTileView.OptionsTiles.RowCount = 0;
            tableColumnDefinition1.Length.Value = 241D;
            this._mainTileView.TileColumns.Add(tableColumnDefinition1);
            tableRowDefinition1.Length.Value = 15D;
            tableRowDefinition2.Length.Value = 15D;
            this._mainTileView.TileRows.Add(tableRowDefinition1);
            this._mainTileView.TileRows.Add(tableRowDefinition2);
            tileViewItemElement1.Column = this._filenameColumn;
            tileViewItemElement1.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            tileViewItemElement1.ImageOptions.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
            tileViewItemElement1.Text = "_filenameColumn";
            tileViewItemElement1.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleLeft;
            tileViewItemElement2.Appearance.Normal.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;
            tileViewItemElement2.Appearance.Normal.Options.UseForeColor = true;
            tileViewItemElement2.Column = this._foldernameColumn;
            tileViewItemElement2.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
            tileViewItemElement2.ImageOptions.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
            tileViewItemElement2.RowIndex = 1;
            tileViewItemElement2.Text = "_foldernameColumn";
            tileViewItemElement2.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleLeft;
            this._mainTileView.TileTemplate.Add(tileViewItemElement1);
            this._mainTileView.TileTemplate.Add(tileViewItemElement2);
            this._mainTileView.ItemClick += new DevExpress.XtraGrid.Views.Tile.TileViewItemClickEventHandler(this._mainTileView_ItemClick);
            // 
            // _mainToolTipController
            // 
            this._mainToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this._mainToolTipController_GetActiveObjectInfo);
            // 
            // _newProjectButton
            // 
            this._newProjectButton.Appearance.Options.UseTextOptions = true;
            this._newProjectButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._newProjectButton.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_newProjectButton.ImageOptions.Image")));
            this._newProjectButton.Location = new System.Drawing.Point(463, 48);
            this._newProjectButton.Name = "_newProjectButton";
            this._newProjectButton.Size = new System.Drawing.Size(202, 62);
            this._newProjectButton.TabIndex = 1;
            this._newProjectButton.Text = "Create a new project";
            this._newProjectButton.Click += new System.EventHandler(this._newProjectButton_Click);
            // 
            // _openOtherProjectButton
            // 
            this._openOtherProjectButton.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._openOtherProjectButton.Appearance.Options.UseFont = true;
            this._openOtherProjectButton.Appearance.Options.UseTextOptions = true;
            this._openOtherProjectButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._openOtherProjectButton.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.OpenFolder_32x;
            this._openOtherProjectButton.Location = new System.Drawing.Point(463, 119);
            this._openOtherProjectButton.Margin = new System.Windows.Forms.Padding(0);
            this._openOtherProjectButton.Name = "_openOtherProjectButton";
            this._openOtherProjectButton.Size = new System.Drawing.Size(202, 62);
            this._openOtherProjectButton.TabIndex = 4;
            this._openOtherProjectButton.Text = "Open other project...";
            this._openOtherProjectButton.Click += new System.EventHandler(this._openOtherProjectButton_Click);
            // 
            // _openEmptyDesignerButton
            // 
            this._openEmptyDesignerButton.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._openEmptyDesignerButton.Appearance.Options.UseFont = true;
            this._openEmptyDesignerButton.Appearance.Options.UseTextOptions = true;
            this._openEmptyDesignerButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._openEmptyDesignerButton.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.BlankApplication_32x;
            this._openEmptyDesignerButton.Location = new System.Drawing.Point(463, 190);
            this._openEmptyDesignerButton.Margin = new System.Windows.Forms.Padding(0);
            this._openEmptyDesignerButton.Name = "_openEmptyDesignerButton";
            this._openEmptyDesignerButton.Size = new System.Drawing.Size(202, 62);
            this._openEmptyDesignerButton.TabIndex = 5;
            this._openEmptyDesignerButton.Text = "Open an empty designer";
            this._openEmptyDesignerButton.Click += new System.EventHandler(this._openEmptyDesignerButton_Click);
            // 
            // _licenseInfoGroup
            // 
            this._licenseInfoGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._licenseInfoGroup.Controls.Add(this._renewSubscriptionButton);
            this._licenseInfoGroup.Controls.Add(this._licensingInfoTextBox);
            this._licenseInfoGroup.Location = new System.Drawing.Point(445, 327);
            this._licenseInfoGroup.Name = "_licenseInfoGroup";
            this._licenseInfoGroup.Size = new System.Drawing.Size(235, 119);
            this._licenseInfoGroup.TabIndex = 6;
            this._licenseInfoGroup.Text = "Licensing information";
            // 
            // _renewSubscriptionButton
            // 
            this._renewSubscriptionButton.Appearance.Options.UseTextOptions = true;
            this._renewSubscriptionButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._renewSubscriptionButton.Location = new System.Drawing.Point(5, 86);
            this._renewSubscriptionButton.Name = "_renewSubscriptionButton";
            this._renewSubscriptionButton.Size = new System.Drawing.Size(225, 26);
            this._renewSubscriptionButton.TabIndex = 15;
            this._renewSubscriptionButton.Text = "Renew subscription";
            this._renewSubscriptionButton.Click += new System.EventHandler(this._renewSubscriptionButton_Click);
            // 
            // _licensingInfoTextBox
            // 
            this._licensingInfoTextBox.Location = new System.Drawing.Point(5, 27);
            this._licensingInfoTextBox.Name = "_licensingInfoTextBox";
            this._licensingInfoTextBox.Properties.ReadOnly = true;
            this._licensingInfoTextBox.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this._licensingInfoTextBox.Size = new System.Drawing.Size(225, 53);
            this._licensingInfoTextBox.TabIndex = 13;
            // 
            // _versionNumberLabel
            // 
            this._versionNumberLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._versionNumberLabel.Appearance.Options.UseTextOptions = true;
            this._versionNumberLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._versionNumberLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._versionNumberLabel.Location = new System.Drawing.Point(580, 5);
            this._versionNumberLabel.Name = "_versionNumberLabel";
            this._versionNumberLabel.Size = new System.Drawing.Size(107, 13);
            this._versionNumberLabel.TabIndex = 7;
            this._versionNumberLabel.Text = "vX.y";
            // 
            // StartDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 458);
            this.Controls.Add(this._versionNumberLabel);
            this.Controls.Add(this._licenseInfoGroup);
            this.Controls.Add(this._openEmptyDesignerButton);
            this.Controls.Add(this._openOtherProjectButton);
            this.Controls.Add(this._newProjectButton);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this._recentProjectsGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "StartDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Welcome to GalbeRa!";
            this.Load += new System.EventHandler(this.StartDialog_Load);
            this.Shown += new System.EventHandler(this.StartDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this._filenameLinkEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._recentProjectsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainTileView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._licenseInfoGroup)).EndInit();
            this._licenseInfoGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._licensingInfoTextBox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewCard layoutViewCard1;
        private DevExpress.XtraGrid.GridControl _recentProjectsGrid;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit _filenameLinkEdit;
        private DevExpress.XtraGrid.Views.Tile.TileView _mainTileView;
        private DevExpress.XtraGrid.Columns.TileViewColumn _filenameColumn;
        private DevExpress.XtraGrid.Columns.TileViewColumn _foldernameColumn;
        private DevExpress.Utils.ToolTipController _mainToolTipController;
        private DevExpress.XtraEditors.SimpleButton _newProjectButton;
        private DevExpress.XtraEditors.SimpleButton _openOtherProjectButton;
        private DevExpress.XtraEditors.SimpleButton _openEmptyDesignerButton;
        private DevExpress.XtraEditors.GroupControl _licenseInfoGroup;
        private DevExpress.XtraEditors.SimpleButton _renewSubscriptionButton;
        private DevExpress.XtraEditors.MemoEdit _licensingInfoTextBox;
        private DevExpress.XtraEditors.LabelControl _versionNumberLabel;
    }
}
