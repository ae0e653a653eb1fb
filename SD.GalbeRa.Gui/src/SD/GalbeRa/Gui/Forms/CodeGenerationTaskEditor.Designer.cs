namespace SD.GalbeRa.Gui.Forms
{
	partial class CodeGenerationTaskEditor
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeGenerationTaskEditor));
			this._superTipViewer = new global::SD.GalbeRa.Gui.Controls.BetterToolTipController();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this._addNewCodeGenerationTaskButton = new global::SD.GalbeRa.Gui.Controls.NewCodeGenerationTaskSelector();
			this._removeSelectedButton = new DevExpress.XtraEditors.SimpleButton();
			this._editTaskSpecificsButton = new DevExpress.XtraEditors.SimpleButton();
			this._taskGrid = new DevExpress.XtraGrid.GridControl();
			this._codeGenerationTasksBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colIsValid = new DevExpress.XtraGrid.Columns.GridColumn();
			this._isValidCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this._taskGridIcons = new DevExpress.Utils.ImageCollection(this.components);
			this.colIsAdditional = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colSourceName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCyclePreferencesDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this._okButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._taskGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._codeGenerationTasksBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._isValidCheckEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._taskGridIcons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// _superTipViewer
			// 
			this._superTipViewer.AutoPopDelay = 150000;
			this._superTipViewer.InitialDelay = 50;
			this._superTipViewer.KeepWhileHovered = true;
			this._superTipViewer.ReshowDelay = 40;
			this._superTipViewer.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
			// 
			// groupControl2
			// 
			this.groupControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupControl2.Controls.Add(this._addNewCodeGenerationTaskButton);
			this.groupControl2.Controls.Add(this._removeSelectedButton);
			this.groupControl2.Controls.Add(this._editTaskSpecificsButton);
			this.groupControl2.Controls.Add(this._taskGrid);
			this.groupControl2.Location = new System.Drawing.Point(12, 12);
			this.groupControl2.Name = "groupControl2";
			this.groupControl2.Size = new System.Drawing.Size(737, 387);
			this.groupControl2.TabIndex = 0;
			this.groupControl2.Text = "Available Code Generation Tasks";
			// 
			// _addNewCodeGenerationTaskButton
			// 
			this._addNewCodeGenerationTaskButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._addNewCodeGenerationTaskButton.Location = new System.Drawing.Point(181, 359);
			this._addNewCodeGenerationTaskButton.Name = "_addNewCodeGenerationTaskButton";
			this._addNewCodeGenerationTaskButton.SelectedItem = null;
			this._addNewCodeGenerationTaskButton.Size = new System.Drawing.Size(221, 23);
			this._addNewCodeGenerationTaskButton.TabIndex = 2;
			this._addNewCodeGenerationTaskButton.ItemClicked += new System.EventHandler(this._addNewCodeGenerationTaskButton_ItemClicked);
			// 
			// _removeSelectedButton
			// 
			this._removeSelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._removeSelectedButton.Location = new System.Drawing.Point(408, 359);
			this._removeSelectedButton.Name = "_removeSelectedButton";
			this._removeSelectedButton.Size = new System.Drawing.Size(139, 23);
			this._removeSelectedButton.TabIndex = 1;
			this._removeSelectedButton.Text = "Remove selected...";
			this._removeSelectedButton.Click += new System.EventHandler(this._removeSelectedButton_Click);
			// 
			// _editTaskSpecificsButton
			// 
			this._editTaskSpecificsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._editTaskSpecificsButton.Location = new System.Drawing.Point(5, 359);
			this._editTaskSpecificsButton.Name = "_editTaskSpecificsButton";
			this._editTaskSpecificsButton.Size = new System.Drawing.Size(170, 23);
			this._editTaskSpecificsButton.TabIndex = 1;
			this._editTaskSpecificsButton.Text = "&Edit Selected Task Specifics";
			this._editTaskSpecificsButton.Click += new System.EventHandler(this._editTaskSpecificsButton_Click);
			// 
			// _taskGrid
			// 
			this._taskGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._taskGrid.DataSource = this._codeGenerationTasksBindingSource;
			this._taskGrid.Location = new System.Drawing.Point(5, 24);
			this._taskGrid.MainView = this._mainView;
			this._taskGrid.Name = "_taskGrid";
			this._taskGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEdit1,
            this.repositoryItemButtonEdit1,
            this._isValidCheckEdit,
            this.repositoryItemCheckEdit1});
			this._taskGrid.Size = new System.Drawing.Size(727, 329);
			this._taskGrid.TabIndex = 0;
			this._taskGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
			// 
			// _codeGenerationTasksBindingSource
			// 
			this._codeGenerationTasksBindingSource.DataSource = typeof(global::SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.CodeGenerationTaskBase);
			// 
			// _mainView
			// 
			this._mainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colIsValid,
            this.colIsAdditional,
            this.colSourceName,
            this.colCyclePreferencesDescription});
			this._mainView.GridControl = this._taskGrid;
			this._mainView.Name = "_mainView";
			this._mainView.OptionsCustomization.AllowGroup = false;
			this._mainView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainView.OptionsView.RowAutoHeight = true;
			this._mainView.OptionsView.ShowGroupPanel = false;
			this._mainView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this._mainView_FocusedRowChanged);
			this._mainView.DoubleClick += new System.EventHandler(this._mainView_DoubleClick);
			// 
			// colIsValid
			// 
			this.colIsValid.Caption = "Is Valid";
			this.colIsValid.ColumnEdit = this._isValidCheckEdit;
			this.colIsValid.FieldName = "IsValid";
			this.colIsValid.Name = "colIsValid";
			this.colIsValid.OptionsColumn.AllowEdit = false;
			this.colIsValid.OptionsColumn.FixedWidth = true;
			this.colIsValid.OptionsColumn.ReadOnly = true;
			this.colIsValid.Visible = true;
			this.colIsValid.VisibleIndex = 0;
			this.colIsValid.Width = 45;
			// 
			// _isValidCheckEdit
			// 
			this._isValidCheckEdit.AutoHeight = false;
			this._isValidCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
			this._isValidCheckEdit.GlyphVerticalAlignment = DevExpress.Utils.VertAlignment.Top;
			this._isValidCheckEdit.ImageOptions.ImageIndexChecked = 1;
			this._isValidCheckEdit.ImageOptions.ImageIndexUnchecked = 0;
			this._isValidCheckEdit.ImageOptions.Images = this._taskGridIcons;
			this._isValidCheckEdit.Name = "_isValidCheckEdit";
			// 
			// _taskGridIcons
			// 
			this._taskGridIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_taskGridIcons.ImageStream")));
			this._taskGridIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.Icon_Error, "Icon_Error", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._taskGridIcons.Images.SetKeyName(0, "Icon_Error");
			this._taskGridIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.Icon_OK, "Icon_OK", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._taskGridIcons.Images.SetKeyName(1, "Icon_OK");
			// 
			// colIsAdditional
			// 
			this.colIsAdditional.Caption = "Is Custom";
			this.colIsAdditional.ColumnEdit = this.repositoryItemCheckEdit1;
			this.colIsAdditional.FieldName = "IsAdditionalCycleTask";
			this.colIsAdditional.Name = "colIsAdditional";
			this.colIsAdditional.OptionsColumn.AllowEdit = false;
			this.colIsAdditional.OptionsColumn.FixedWidth = true;
			this.colIsAdditional.OptionsColumn.ReadOnly = true;
			this.colIsAdditional.Visible = true;
			this.colIsAdditional.VisibleIndex = 1;
			this.colIsAdditional.Width = 60;
			// 
			// repositoryItemCheckEdit1
			// 
			this.repositoryItemCheckEdit1.AutoHeight = false;
			this.repositoryItemCheckEdit1.GlyphVerticalAlignment = DevExpress.Utils.VertAlignment.Top;
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// colSourceName
			// 
			this.colSourceName.AppearanceCell.Options.UseTextOptions = true;
			this.colSourceName.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colSourceName.Caption = "Source";
			this.colSourceName.FieldName = "SourceName";
			this.colSourceName.Name = "colSourceName";
			this.colSourceName.OptionsColumn.AllowEdit = false;
			this.colSourceName.OptionsColumn.FixedWidth = true;
			this.colSourceName.Visible = true;
			this.colSourceName.VisibleIndex = 2;
			this.colSourceName.Width = 152;
			// 
			// colCyclePreferencesDescription
			// 
			this.colCyclePreferencesDescription.AppearanceCell.Options.UseTextOptions = true;
			this.colCyclePreferencesDescription.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colCyclePreferencesDescription.Caption = "Specifics";
			this.colCyclePreferencesDescription.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colCyclePreferencesDescription.FieldName = "CyclePreferencesDescription";
			this.colCyclePreferencesDescription.Name = "colCyclePreferencesDescription";
			this.colCyclePreferencesDescription.OptionsColumn.AllowEdit = false;
			this.colCyclePreferencesDescription.OptionsColumn.ReadOnly = true;
			this.colCyclePreferencesDescription.Visible = true;
			this.colCyclePreferencesDescription.VisibleIndex = 3;
			this.colCyclePreferencesDescription.Width = 452;
			// 
			// repositoryItemMemoEdit1
			// 
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			// 
			// repositoryItemButtonEdit1
			// 
			this.repositoryItemButtonEdit1.AutoHeight = false;
			this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(389, 405);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(103, 23);
			this._cancelButton.TabIndex = 2;
			this._cancelButton.Text = "&Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _okButton
			// 
			this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Location = new System.Drawing.Point(269, 405);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(103, 23);
			this._okButton.TabIndex = 1;
			this._okButton.Text = "&Ok";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// CodeGenerationTaskEditor
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(761, 438);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this.groupControl2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "CodeGenerationTaskEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configure Code Generation Tasks";
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._taskGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._codeGenerationTasksBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._isValidCheckEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._taskGridIcons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private SD.GalbeRa.Gui.Controls.BetterToolTipController _superTipViewer;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private DevExpress.XtraGrid.GridControl _taskGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _mainView;
		private DevExpress.XtraGrid.Columns.GridColumn colSourceName;
		private DevExpress.XtraEditors.SimpleButton _cancelButton;
		private DevExpress.XtraEditors.SimpleButton _okButton;
		private System.Windows.Forms.BindingSource _codeGenerationTasksBindingSource;
		private DevExpress.XtraGrid.Columns.GridColumn colCyclePreferencesDescription;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
		private DevExpress.XtraEditors.SimpleButton _editTaskSpecificsButton;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colIsValid;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _isValidCheckEdit;
		private DevExpress.Utils.ImageCollection _taskGridIcons;
		private Controls.NewCodeGenerationTaskSelector _addNewCodeGenerationTaskButton;
		private DevExpress.XtraEditors.SimpleButton _removeSelectedButton;
		private DevExpress.XtraGrid.Columns.GridColumn colIsAdditional;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
	}
}
