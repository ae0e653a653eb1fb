namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
    partial class SyncRelationalModelDataTab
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            this._isEnabledCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this._involvedElementsMemo = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this._performResultImageLookup = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this._taskGrid = new DevExpress.XtraGrid.GridControl();
            this._taskBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSyncType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvolvedElementsDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSourceDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this._performTasksButton = new DevExpress.XtraEditors.SimpleButton();
            this._showLogCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this._showLogLastSyncButton = new DevExpress.XtraEditors.SimpleButton();
            this._lastSyncTextBox = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this._informationLabel = new DevExpress.XtraEditors.LabelControl();
            this._superTipViewer = new SD.GalbeRa.Gui.Controls.BetterToolTipController();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this._enableLocalSyncSourceOverridesCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this._syncSourceEditor = new SD.GalbeRa.Gui.Controls.SyncSourceEditor();
            ((System.ComponentModel.ISupportInitialize)(this._isEnabledCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._involvedElementsMemo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._performResultImageLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._taskGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._taskBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._showLogCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._lastSyncTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._enableLocalSyncSourceOverridesCheckBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _isEnabledCheckEdit
            // 
            this._isEnabledCheckEdit.AutoHeight = false;
            this._isEnabledCheckEdit.Name = "_isEnabledCheckEdit";
            this._isEnabledCheckEdit.CheckedChanged += new System.EventHandler(this._isEnabledCheckEdit_CheckedChanged);
            // 
            // _involvedElementsMemo
            // 
            this._involvedElementsMemo.Name = "_involvedElementsMemo";
            // 
            // _performResultImageLookup
            // 
            this._performResultImageLookup.AutoHeight = false;
            this._performResultImageLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._performResultImageLookup.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Not performed yet", 0, -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Succeeded", 1, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Skipped", 2, 2),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Failed", 3, 1)});
            this._performResultImageLookup.Name = "_performResultImageLookup";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(332, 40);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Sync Relational Model Data";
            // 
            // _taskGrid
            // 
            this._taskGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._taskGrid.DataSource = this._taskBindingSource;
            this._taskGrid.Location = new System.Drawing.Point(5, 24);
            this._taskGrid.MainView = this._mainView;
            this._taskGrid.Name = "_taskGrid";
            this._taskGrid.Size = new System.Drawing.Size(726, 156);
            this._taskGrid.TabIndex = 1;
            this._taskGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
            // 
            // _taskBindingSource
            // 
            this._taskBindingSource.DataSource = typeof(SD.GalbeRa.Gui.Classes.BindableSyncTask);
            // 
            // _mainView
            // 
            this._mainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSyncType,
            this.colIsEnabled,
            this.colInvolvedElementsDescription,
            this.colSourceDescription});
            this._mainView.GridControl = this._taskGrid;
            this._mainView.Name = "_mainView";
            this._mainView.OptionsCustomization.AllowGroup = false;
            this._mainView.OptionsView.RowAutoHeight = true;
            this._mainView.OptionsView.ShowGroupPanel = false;
            // 
            // colSyncType
            // 
            this.colSyncType.FieldName = "SyncType";
            this.colSyncType.Name = "colSyncType";
            this.colSyncType.OptionsColumn.AllowEdit = false;
            this.colSyncType.OptionsColumn.ReadOnly = true;
            this.colSyncType.Visible = true;
            this.colSyncType.VisibleIndex = 1;
            this.colSyncType.Width = 142;
            // 
            // colIsEnabled
            // 
            this.colIsEnabled.ColumnEdit = this._isEnabledCheckEdit;
            this.colIsEnabled.FieldName = "IsEnabled";
            this.colIsEnabled.Name = "colIsEnabled";
            this.colIsEnabled.OptionsColumn.FixedWidth = true;
            this.colIsEnabled.Visible = true;
            this.colIsEnabled.VisibleIndex = 0;
            this.colIsEnabled.Width = 70;
            // 
            // colInvolvedElementsDescription
            // 
            this.colInvolvedElementsDescription.Caption = "Involved Elements";
            this.colInvolvedElementsDescription.ColumnEdit = this._involvedElementsMemo;
            this.colInvolvedElementsDescription.FieldName = "InvolvedElementsDescription";
            this.colInvolvedElementsDescription.Name = "colInvolvedElementsDescription";
            this.colInvolvedElementsDescription.OptionsColumn.AllowEdit = false;
            this.colInvolvedElementsDescription.OptionsColumn.ReadOnly = true;
            this.colInvolvedElementsDescription.Visible = true;
            this.colInvolvedElementsDescription.VisibleIndex = 3;
            this.colInvolvedElementsDescription.Width = 220;
            // 
            // colSourceDescription
            // 
            this.colSourceDescription.Caption = "Source";
            this.colSourceDescription.FieldName = "SourceDescription";
            this.colSourceDescription.Name = "colSourceDescription";
            this.colSourceDescription.Visible = true;
            this.colSourceDescription.VisibleIndex = 2;
            this.colSourceDescription.Width = 184;
            // 
            // groupControl2
            // 
            this.groupControl2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl2.Controls.Add(this._performTasksButton);
            this.groupControl2.Controls.Add(this._taskGrid);
            this.groupControl2.Controls.Add(this._showLogCheckBox);
            this.groupControl2.Location = new System.Drawing.Point(13, 380);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(736, 232);
            this.groupControl2.TabIndex = 0;
            this.groupControl2.Text = "Available Sync Tasks";
            // 
            // _performTasksButton
            // 
            this._performTasksButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._performTasksButton.Location = new System.Drawing.Point(5, 186);
            this._performTasksButton.Name = "_performTasksButton";
            this._performTasksButton.Size = new System.Drawing.Size(152, 41);
            this._performTasksButton.TabIndex = 0;
            this._performTasksButton.Text = "Pe&rform Tasks...";
            this._performTasksButton.Click += new System.EventHandler(this._performTasksButton_Click);
            // 
            // _showLogCheckBox
            // 
            this._showLogCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._showLogCheckBox.Location = new System.Drawing.Point(167, 197);
            this._showLogCheckBox.Name = "_showLogCheckBox";
            this._showLogCheckBox.Properties.Caption = "Show log after sync has been completed";
            this._showLogCheckBox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._showLogCheckBox.Size = new System.Drawing.Size(219, 20);
            this._showLogCheckBox.TabIndex = 1;
            // 
            // groupControl3
            // 
            this.groupControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl3.Controls.Add(this._showLogLastSyncButton);
            this.groupControl3.Controls.Add(this._lastSyncTextBox);
            this.groupControl3.Controls.Add(this.labelControl4);
            this.groupControl3.Location = new System.Drawing.Point(13, 618);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(736, 62);
            this.groupControl3.TabIndex = 2;
            this.groupControl3.Text = "Sync Results";
            // 
            // _showLogLastSyncButton
            // 
            this._showLogLastSyncButton.Location = new System.Drawing.Point(343, 27);
            this._showLogLastSyncButton.Name = "_showLogLastSyncButton";
            this._showLogLastSyncButton.Size = new System.Drawing.Size(157, 23);
            this._showLogLastSyncButton.TabIndex = 6;
            this._showLogLastSyncButton.Text = "Show log of last sync";
            this._showLogLastSyncButton.Click += new System.EventHandler(this._showLogLastSyncButton_Click);
            // 
            // _lastSyncTextBox
            // 
            this._lastSyncTextBox.EditValue = "";
            this._lastSyncTextBox.Enabled = false;
            this._lastSyncTextBox.Location = new System.Drawing.Point(186, 29);
            this._lastSyncTextBox.Name = "_lastSyncTextBox";
            this._lastSyncTextBox.Size = new System.Drawing.Size(151, 20);
            this._lastSyncTextBox.TabIndex = 5;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(13, 32);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(167, 13);
            this.labelControl4.TabIndex = 4;
            this.labelControl4.Text = "Last sync in this session started on";
            // 
            // _informationLabel
            // 
            this._informationLabel.Appearance.Image = global::SD.GalbeRa.Gui.Properties.Resources.InformationIcon_v5;
            this._informationLabel.Appearance.Options.UseImage = true;
            this._informationLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this._informationLabel.Location = new System.Drawing.Point(356, 26);
            this._informationLabel.Name = "_informationLabel";
            this._informationLabel.Size = new System.Drawing.Size(21, 20);
            superToolTip1.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem1.Text = "Sync Relational Model Data";
            toolTipItem1.LeftIndent = 6;
            toolTipTitleItem3.LeftIndent = 6;
            toolTipTitleItem3.Text = "<href=HelpURL_SyncRelationalModelData>More information</href>";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipTitleItem3);
            this._informationLabel.SuperTip = superToolTip1;
            this._informationLabel.TabIndex = 5;
            this._informationLabel.ToolTipController = this._superTipViewer;
            // 
            // _superTipViewer
            // 
            this._superTipViewer.AutoPopDelay = 150000;
            this._superTipViewer.InitialDelay = 50;
            this._superTipViewer.KeepWhileHovered = true;
            this._superTipViewer.ReshowDelay = 40;
            this._superTipViewer.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // groupControl1
            // 
            this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl1.Controls.Add(this._enableLocalSyncSourceOverridesCheckBox);
            this.groupControl1.Controls.Add(this._syncSourceEditor);
            this.groupControl1.Location = new System.Drawing.Point(13, 58);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(736, 316);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "Sync Sources Management  (Times / Dates are in Local Time)";
            // 
            // _enableLocalSyncSourceOverridesCheckBox
            // 
            this._enableLocalSyncSourceOverridesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._enableLocalSyncSourceOverridesCheckBox.Location = new System.Drawing.Point(5, 291);
            this._enableLocalSyncSourceOverridesCheckBox.Name = "_enableLocalSyncSourceOverridesCheckBox";
            this._enableLocalSyncSourceOverridesCheckBox.Properties.AutoWidth = true;
            this._enableLocalSyncSourceOverridesCheckBox.Properties.Caption = "Enable local sync source overrides";
            this._enableLocalSyncSourceOverridesCheckBox.Size = new System.Drawing.Size(187, 20);
            this._enableLocalSyncSourceOverridesCheckBox.TabIndex = 1;
            this._enableLocalSyncSourceOverridesCheckBox.CheckedChanged += new System.EventHandler(this._enableLocalSyncSourceOverridesCheckBox_CheckedChanged);
            this._enableLocalSyncSourceOverridesCheckBox.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this._enableLocalSyncSourceOverridesCheckBox_EditValueChanging);
            // 
            // _syncSourceEditor
            // 
            this._syncSourceEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._syncSourceEditor.Location = new System.Drawing.Point(5, 24);
            this._syncSourceEditor.Name = "_syncSourceEditor";
            this._syncSourceEditor.Size = new System.Drawing.Size(726, 261);
            this._syncSourceEditor.TabIndex = 0;
            // 
            // SyncRelationalModelDataTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._informationLabel);
            this.Controls.Add(this.groupControl3);
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.labelControl1);
            this.Name = "SyncRelationalModelDataTab";
            this.Size = new System.Drawing.Size(761, 692);
            ((System.ComponentModel.ISupportInitialize)(this._isEnabledCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._involvedElementsMemo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._performResultImageLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._taskGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._taskBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._showLogCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            this.groupControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._lastSyncTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._enableLocalSyncSourceOverridesCheckBox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraGrid.GridControl _taskGrid;
        private System.Windows.Forms.BindingSource _taskBindingSource;
        private DevExpress.XtraGrid.Views.Grid.GridView _mainView;
        private DevExpress.XtraGrid.Columns.GridColumn colSyncType;
        private DevExpress.XtraGrid.Columns.GridColumn colIsEnabled;
        private DevExpress.XtraGrid.Columns.GridColumn colInvolvedElementsDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colSourceDescription;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.SimpleButton _performTasksButton;
        private DevExpress.XtraEditors.CheckEdit _showLogCheckBox;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.SimpleButton _showLogLastSyncButton;
        private DevExpress.XtraEditors.TextEdit _lastSyncTextBox;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _isEnabledCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit _involvedElementsMemo;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox _performResultImageLookup;
        private DevExpress.XtraEditors.LabelControl _informationLabel;
        private BetterToolTipController _superTipViewer;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.CheckEdit _enableLocalSyncSourceOverridesCheckBox;
        private SyncSourceEditor _syncSourceEditor;
    }
}
