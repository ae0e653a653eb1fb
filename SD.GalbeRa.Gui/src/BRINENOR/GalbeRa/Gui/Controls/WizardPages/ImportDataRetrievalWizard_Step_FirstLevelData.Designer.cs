namespace SD.GalbeRa.Gui.Controls.WizardPages
{
	partial class ImportDataRetrievalWizard_Step_FirstLevelData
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
			this._setNewGroupNameButton = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._toggleCheckboxesSelectedButton = new DevExpress.XtraEditors.SimpleButton();
			this._selectRowsUsingFilterButton = new DevExpress.XtraEditors.SimpleButton();
			this._selectNoneButton = new DevExpress.XtraEditors.SimpleButton();
			this._selectAllButton = new DevExpress.XtraEditors.SimpleButton();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this._rawEntityModelElementBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this._mainToolTip = new System.Windows.Forms.ToolTip(this.components);
			this._importMappingsCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this._newGroupNameEditor = new GroupNameEditor();
			this._importSuperTypesAutomaticallyCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this._rawEntityModelElementsGrid = new BetterXtraGrid();
			this._entityModelGridMainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colEntityModelImportElement = new DevExpress.XtraGrid.Columns.GridColumn();
			this._entityModelImportCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colEntityModelSourceFullName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDestinationGroupName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSuperTypeFullName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colElementType = new DevExpress.XtraGrid.Columns.GridColumn();
			this._mainTabs = new DevExpress.XtraTab.XtraTabControl();
			this._entityModelTab = new DevExpress.XtraTab.XtraTabPage();
			this._derivedModelsTab = new DevExpress.XtraTab.XtraTabPage();
			this._derivedModelNameComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
			this._rawDerivedModelsElementsGrid = new BetterXtraGrid();
			this._rawDerivedModelElementBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._derivedModelsGridMainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colDerivedModelsImportElement = new DevExpress.XtraGrid.Columns.GridColumn();
			this._derivedModelsImportElementCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colDestinationDerivedModelName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSourceFullName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSourceDerivedModelName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this._setDerivedModelNameOnSelectedRowsButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._rawEntityModelElementBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._importMappingsCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._importSuperTypesAutomaticallyCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._rawEntityModelElementsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._entityModelGridMainView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._entityModelImportCheckEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTabs)).BeginInit();
			this._mainTabs.SuspendLayout();
			this._entityModelTab.SuspendLayout();
			this._derivedModelsTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._derivedModelNameComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._rawDerivedModelsElementsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._rawDerivedModelElementBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._derivedModelsGridMainView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._derivedModelsImportElementCheckEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// _setNewGroupNameButton
			// 
			this._setNewGroupNameButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._setNewGroupNameButton.Location = new System.Drawing.Point(552, 414);
			this._setNewGroupNameButton.Name = "_setNewGroupNameButton";
			this._setNewGroupNameButton.Size = new System.Drawing.Size(188, 20);
			this._setNewGroupNameButton.TabIndex = 2;
			this._setNewGroupNameButton.Text = "Set Group Name on Selected Rows";
			this._setNewGroupNameButton.Click += new System.EventHandler(this._setNewGroupNameButton_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox1.Controls.Add(this._toggleCheckboxesSelectedButton);
			this.groupBox1.Controls.Add(this._selectRowsUsingFilterButton);
			this.groupBox1.Controls.Add(this._selectNoneButton);
			this.groupBox1.Controls.Add(this._selectAllButton);
			this.groupBox1.Location = new System.Drawing.Point(3, 477);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 84);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.Text = "Checking and selecting";
			// 
			// _toggleCheckboxesSelectedButton
			// 
			this._toggleCheckboxesSelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._toggleCheckboxesSelectedButton.Location = new System.Drawing.Point(6, 25);
			this._toggleCheckboxesSelectedButton.Name = "_toggleCheckboxesSelectedButton";
			this._toggleCheckboxesSelectedButton.Size = new System.Drawing.Size(204, 24);
			this._toggleCheckboxesSelectedButton.TabIndex = 0;
			this._toggleCheckboxesSelectedButton.Text = "Toggle Checkboxes of Selected Rows";
			this._toggleCheckboxesSelectedButton.Click += new System.EventHandler(this._toggleCheckboxesSelectedButton_Click);
			// 
			// _selectRowsUsingFilterButton
			// 
			this._selectRowsUsingFilterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._selectRowsUsingFilterButton.Location = new System.Drawing.Point(6, 52);
			this._selectRowsUsingFilterButton.Name = "_selectRowsUsingFilterButton";
			this._selectRowsUsingFilterButton.Size = new System.Drawing.Size(204, 24);
			this._selectRowsUsingFilterButton.TabIndex = 1;
			this._selectRowsUsingFilterButton.Text = "Select Rows Using a Filter";
			this._selectRowsUsingFilterButton.Click += new System.EventHandler(this._selectRowsUsingFilterButton_Click);
			// 
			// _selectNoneButton
			// 
			this._selectNoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._selectNoneButton.Location = new System.Drawing.Point(216, 52);
			this._selectNoneButton.Name = "_selectNoneButton";
			this._selectNoneButton.Size = new System.Drawing.Size(96, 24);
			this._selectNoneButton.TabIndex = 3;
			this._selectNoneButton.Text = "Select No Rows";
			this._selectNoneButton.Click += new System.EventHandler(this._selectNoneButton_Click);
			// 
			// _selectAllButton
			// 
			this._selectAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._selectAllButton.Location = new System.Drawing.Point(216, 25);
			this._selectAllButton.Name = "_selectAllButton";
			this._selectAllButton.Size = new System.Drawing.Size(96, 24);
			this._selectAllButton.TabIndex = 2;
			this._selectAllButton.Text = "Select All Rows";
			this._selectAllButton.Click += new System.EventHandler(this._selectAllButton_Click);
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.Location = new System.Drawing.Point(6, 417);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 13);
			this.label2.TabIndex = 31;
			this.label2.Text = "New group name";
			// 
			// _rawEntityModelElementBindingSource
			// 
			this._rawEntityModelElementBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.Extensibility.DataImport.RawImportableEntityModelElementDefinition);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// _importMappingsCheckBox
			// 
			this._importMappingsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._importMappingsCheckBox.EditValue = true;
			this._importMappingsCheckBox.Location = new System.Drawing.Point(348, 507);
			this._importMappingsCheckBox.Name = "_importMappingsCheckBox";
			this._importMappingsCheckBox.Properties.Caption = "Import mappings and relational model data";
			this._importMappingsCheckBox.Size = new System.Drawing.Size(230, 19);
			this._importMappingsCheckBox.TabIndex = 4;
			// 
			// _newGroupNameEditor
			// 
			this._newGroupNameEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._newGroupNameEditor.Location = new System.Drawing.Point(94, 414);
			this._newGroupNameEditor.Name = "_newGroupNameEditor";
			this._newGroupNameEditor.SelectedValue = "";
			this._newGroupNameEditor.Size = new System.Drawing.Size(452, 20);
			this._newGroupNameEditor.TabIndex = 1;
			// 
			// _importSuperTypesAutomaticallyCheckBox
			// 
			this._importSuperTypesAutomaticallyCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._importSuperTypesAutomaticallyCheckBox.EditValue = true;
			this._importSuperTypesAutomaticallyCheckBox.Location = new System.Drawing.Point(348, 529);
			this._importSuperTypesAutomaticallyCheckBox.Name = "_importSuperTypesAutomaticallyCheckBox";
			this._importSuperTypesAutomaticallyCheckBox.Properties.Caption = "Import super-types automatically";
			this._importSuperTypesAutomaticallyCheckBox.Size = new System.Drawing.Size(185, 19);
			this._importSuperTypesAutomaticallyCheckBox.TabIndex = 5;
			// 
			// _rawEntityModelElementsGrid
			// 
			this._rawEntityModelElementsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._rawEntityModelElementsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._rawEntityModelElementsGrid.DataSource = this._rawEntityModelElementBindingSource;
			this._rawEntityModelElementsGrid.Location = new System.Drawing.Point(3, 3);
			this._rawEntityModelElementsGrid.MainView = this._entityModelGridMainView;
			this._rawEntityModelElementsGrid.Name = "_rawEntityModelElementsGrid";
			this._rawEntityModelElementsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this._entityModelImportCheckEdit});
			this._rawEntityModelElementsGrid.Size = new System.Drawing.Size(737, 405);
			this._rawEntityModelElementsGrid.TabIndex = 32;
			this._rawEntityModelElementsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this._entityModelGridMainView});
			// 
			// _entityModelGridMainView
			// 
			this._entityModelGridMainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colEntityModelImportElement,
			this.colEntityModelSourceFullName,
			this.colDestinationGroupName,
			this.colSuperTypeFullName,
			this.colElementType});
			this._entityModelGridMainView.GridControl = this._rawEntityModelElementsGrid;
			this._entityModelGridMainView.GroupCount = 1;
			this._entityModelGridMainView.Name = "_entityModelGridMainView";
			this._entityModelGridMainView.OptionsBehavior.AutoExpandAllGroups = true;
			this._entityModelGridMainView.OptionsSelection.MultiSelect = true;
			this._entityModelGridMainView.OptionsView.ShowGroupPanel = false;
			this._entityModelGridMainView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
			new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colElementType, DevExpress.Data.ColumnSortOrder.Ascending)});
			// 
			// colEntityModelImportElement
			// 
			this.colEntityModelImportElement.Caption = "Import";
			this.colEntityModelImportElement.ColumnEdit = this._entityModelImportCheckEdit;
			this.colEntityModelImportElement.FieldName = "ImportElement";
			this.colEntityModelImportElement.Name = "colEntityModelImportElement";
			this.colEntityModelImportElement.OptionsColumn.AllowMove = false;
			this.colEntityModelImportElement.OptionsColumn.FixedWidth = true;
			this.colEntityModelImportElement.Visible = true;
			this.colEntityModelImportElement.VisibleIndex = 0;
			this.colEntityModelImportElement.Width = 53;
			// 
			// _entityModelImportCheckEdit
			// 
			this._entityModelImportCheckEdit.AutoHeight = false;
			this._entityModelImportCheckEdit.Name = "_entityModelImportCheckEdit";
			this._entityModelImportCheckEdit.CheckedChanged += new System.EventHandler(this._entityModelImportCheckEdit_CheckedChanged);
			// 
			// colEntityModelSourceFullName
			// 
			this.colEntityModelSourceFullName.FieldName = "SourceFullName";
			this.colEntityModelSourceFullName.Name = "colEntityModelSourceFullName";
			this.colEntityModelSourceFullName.OptionsColumn.ReadOnly = true;
			this.colEntityModelSourceFullName.Visible = true;
			this.colEntityModelSourceFullName.VisibleIndex = 2;
			this.colEntityModelSourceFullName.Width = 212;
			// 
			// colDestinationGroupName
			// 
			this.colDestinationGroupName.FieldName = "DestinationGroupName";
			this.colDestinationGroupName.Name = "colDestinationGroupName";
			this.colDestinationGroupName.Visible = true;
			this.colDestinationGroupName.VisibleIndex = 1;
			this.colDestinationGroupName.Width = 212;
			// 
			// colSuperTypeFullName
			// 
			this.colSuperTypeFullName.FieldName = "SuperTypeFullName";
			this.colSuperTypeFullName.Name = "colSuperTypeFullName";
			this.colSuperTypeFullName.OptionsColumn.ReadOnly = true;
			this.colSuperTypeFullName.Visible = true;
			this.colSuperTypeFullName.VisibleIndex = 3;
			this.colSuperTypeFullName.Width = 222;
			// 
			// colElementType
			// 
			this.colElementType.FieldName = "ElementType";
			this.colElementType.Name = "colElementType";
			this.colElementType.Visible = true;
			this.colElementType.VisibleIndex = 1;
			// 
			// _mainTabs
			// 
			this._mainTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._mainTabs.Location = new System.Drawing.Point(3, 4);
			this._mainTabs.Name = "_mainTabs";
			this._mainTabs.SelectedTabPage = this._entityModelTab;
			this._mainTabs.Size = new System.Drawing.Size(749, 467);
			this._mainTabs.TabIndex = 33;
			this._mainTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this._entityModelTab,
			this._derivedModelsTab});
			// 
			// _entityModelTab
			// 
			this._entityModelTab.Controls.Add(this._rawEntityModelElementsGrid);
			this._entityModelTab.Controls.Add(this._newGroupNameEditor);
			this._entityModelTab.Controls.Add(this.label2);
			this._entityModelTab.Controls.Add(this._setNewGroupNameButton);
			this._entityModelTab.Name = "_entityModelTab";
			this._entityModelTab.Size = new System.Drawing.Size(743, 439);
			this._entityModelTab.Text = "Entity Model";
			// 
			// _derivedModelsTab
			// 
			this._derivedModelsTab.Controls.Add(this._derivedModelNameComboBox);
			this._derivedModelsTab.Controls.Add(this._rawDerivedModelsElementsGrid);
			this._derivedModelsTab.Controls.Add(this.labelControl1);
			this._derivedModelsTab.Controls.Add(this._setDerivedModelNameOnSelectedRowsButton);
			this._derivedModelsTab.Name = "_derivedModelsTab";
			this._derivedModelsTab.Size = new System.Drawing.Size(743, 439);
			this._derivedModelsTab.Text = "Derived Models";
			// 
			// _derivedModelNameComboBox
			// 
			this._derivedModelNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._derivedModelNameComboBox.Location = new System.Drawing.Point(132, 414);
			this._derivedModelNameComboBox.Name = "_derivedModelNameComboBox";
			this._derivedModelNameComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._derivedModelNameComboBox.Size = new System.Drawing.Size(367, 20);
			this._derivedModelNameComboBox.TabIndex = 37;
			// 
			// _rawDerivedModelsElementsGrid
			// 
			this._rawDerivedModelsElementsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._rawDerivedModelsElementsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._rawDerivedModelsElementsGrid.DataSource = this._rawDerivedModelElementBindingSource;
			this._rawDerivedModelsElementsGrid.Location = new System.Drawing.Point(3, 3);
			this._rawDerivedModelsElementsGrid.MainView = this._derivedModelsGridMainView;
			this._rawDerivedModelsElementsGrid.Name = "_rawDerivedModelsElementsGrid";
			this._rawDerivedModelsElementsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this._derivedModelsImportElementCheckEdit});
			this._rawDerivedModelsElementsGrid.Size = new System.Drawing.Size(737, 405);
			this._rawDerivedModelsElementsGrid.TabIndex = 36;
			this._rawDerivedModelsElementsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this._derivedModelsGridMainView});
			// 
			// _rawDerivedModelElementBindingSource
			// 
			this._rawDerivedModelElementBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.Extensibility.DataImport.RawImportableDerivedModelElementDefinition);
			// 
			// _derivedModelsGridMainView
			// 
			this._derivedModelsGridMainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colDerivedModelsImportElement,
			this.colDestinationDerivedModelName,
			this.colSourceFullName,
			this.colSourceDerivedModelName});
			this._derivedModelsGridMainView.GridControl = this._rawDerivedModelsElementsGrid;
			this._derivedModelsGridMainView.GroupCount = 1;
			this._derivedModelsGridMainView.Name = "_derivedModelsGridMainView";
			this._derivedModelsGridMainView.OptionsBehavior.AutoExpandAllGroups = true;
			this._derivedModelsGridMainView.OptionsSelection.MultiSelect = true;
			this._derivedModelsGridMainView.OptionsView.ShowGroupPanel = false;
			this._derivedModelsGridMainView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
			new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSourceDerivedModelName, DevExpress.Data.ColumnSortOrder.Ascending)});
			// 
			// colDerivedModelsImportElement
			// 
			this.colDerivedModelsImportElement.Caption = "Import";
			this.colDerivedModelsImportElement.ColumnEdit = this._derivedModelsImportElementCheckEdit;
			this.colDerivedModelsImportElement.FieldName = "ImportElement";
			this.colDerivedModelsImportElement.Name = "colDerivedModelsImportElement";
			this.colDerivedModelsImportElement.OptionsColumn.AllowMove = false;
			this.colDerivedModelsImportElement.OptionsColumn.FixedWidth = true;
			this.colDerivedModelsImportElement.Visible = true;
			this.colDerivedModelsImportElement.VisibleIndex = 0;
			this.colDerivedModelsImportElement.Width = 53;
			// 
			// _derivedModelsImportElementCheckEdit
			// 
			this._derivedModelsImportElementCheckEdit.AutoHeight = false;
			this._derivedModelsImportElementCheckEdit.Name = "_derivedModelsImportElementCheckEdit";
			this._derivedModelsImportElementCheckEdit.CheckedChanged += new System.EventHandler(this._derivedModelsImportElementCheckEdit_CheckedChanged);
			// 
			// colDestinationDerivedModelName
			// 
			this.colDestinationDerivedModelName.FieldName = "DestinationDerivedModelName";
			this.colDestinationDerivedModelName.Name = "colDestinationDerivedModelName";
			this.colDestinationDerivedModelName.Visible = true;
			this.colDestinationDerivedModelName.VisibleIndex = 1;
			// 
			// colSourceFullName
			// 
			this.colSourceFullName.FieldName = "SourceFullName";
			this.colSourceFullName.Name = "colSourceFullName";
			this.colSourceFullName.Visible = true;
			this.colSourceFullName.VisibleIndex = 2;
			// 
			// colSourceDerivedModelName
			// 
			this.colSourceDerivedModelName.FieldName = "SourceDerivedModelName";
			this.colSourceDerivedModelName.Name = "colSourceDerivedModelName";
			this.colSourceDerivedModelName.Visible = true;
			this.colSourceDerivedModelName.VisibleIndex = 3;
			// 
			// labelControl1
			// 
			this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelControl1.Location = new System.Drawing.Point(6, 417);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(120, 13);
			this.labelControl1.TabIndex = 35;
			this.labelControl1.Text = "New derived model name";
			// 
			// _setDerivedModelNameOnSelectedRowsButton
			// 
			this._setDerivedModelNameOnSelectedRowsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._setDerivedModelNameOnSelectedRowsButton.Location = new System.Drawing.Point(505, 414);
			this._setDerivedModelNameOnSelectedRowsButton.Name = "_setDerivedModelNameOnSelectedRowsButton";
			this._setDerivedModelNameOnSelectedRowsButton.Size = new System.Drawing.Size(235, 20);
			this._setDerivedModelNameOnSelectedRowsButton.TabIndex = 34;
			this._setDerivedModelNameOnSelectedRowsButton.Text = "Set Derived Model Name on Selected Rows";
			this._setDerivedModelNameOnSelectedRowsButton.Click += new System.EventHandler(this._setDerivedModelNameOnSelectedRowsButton_Click);
			// 
			// ImportDataRetrievalWizard_Step_FirstLevelData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._mainTabs);
			this.Controls.Add(this._importSuperTypesAutomaticallyCheckBox);
			this.Controls.Add(this._importMappingsCheckBox);
			this.Controls.Add(this.groupBox1);
			this.Name = "ImportDataRetrievalWizard_Step_FirstLevelData";
			this.Size = new System.Drawing.Size(755, 565);
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._rawEntityModelElementBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._importMappingsCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._importSuperTypesAutomaticallyCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._rawEntityModelElementsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._entityModelGridMainView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._entityModelImportCheckEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTabs)).EndInit();
			this._mainTabs.ResumeLayout(false);
			this._entityModelTab.ResumeLayout(false);
			this._entityModelTab.PerformLayout();
			this._derivedModelsTab.ResumeLayout(false);
			this._derivedModelsTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._derivedModelNameComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._rawDerivedModelsElementsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._rawDerivedModelElementBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._derivedModelsGridMainView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._derivedModelsImportElementCheckEdit)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraEditors.SimpleButton _setNewGroupNameButton;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.SimpleButton _toggleCheckboxesSelectedButton;
		private DevExpress.XtraEditors.SimpleButton _selectRowsUsingFilterButton;
		private DevExpress.XtraEditors.SimpleButton _selectNoneButton;
		private DevExpress.XtraEditors.SimpleButton _selectAllButton;
		private DevExpress.XtraEditors.LabelControl label2;
		private GroupNameEditor _newGroupNameEditor;
		private System.Windows.Forms.BindingSource _rawEntityModelElementBindingSource;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.ToolTip _mainToolTip;
		private DevExpress.XtraEditors.CheckEdit _importMappingsCheckBox;
		private DevExpress.XtraEditors.CheckEdit _importSuperTypesAutomaticallyCheckBox;
		private BetterXtraGrid _rawEntityModelElementsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _entityModelGridMainView;
		private DevExpress.XtraGrid.Columns.GridColumn colEntityModelImportElement;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _entityModelImportCheckEdit;
		private DevExpress.XtraGrid.Columns.GridColumn colEntityModelSourceFullName;
		private DevExpress.XtraGrid.Columns.GridColumn colDestinationGroupName;
		private DevExpress.XtraGrid.Columns.GridColumn colSuperTypeFullName;
		private DevExpress.XtraGrid.Columns.GridColumn colElementType;
		private DevExpress.XtraTab.XtraTabControl _mainTabs;
		private DevExpress.XtraTab.XtraTabPage _entityModelTab;
		private DevExpress.XtraTab.XtraTabPage _derivedModelsTab;
		private System.Windows.Forms.BindingSource _rawDerivedModelElementBindingSource;
		private BetterXtraGrid _rawDerivedModelsElementsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _derivedModelsGridMainView;
		private DevExpress.XtraGrid.Columns.GridColumn colDerivedModelsImportElement;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _derivedModelsImportElementCheckEdit;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SimpleButton _setDerivedModelNameOnSelectedRowsButton;
		private DevExpress.XtraGrid.Columns.GridColumn colDestinationDerivedModelName;
		private DevExpress.XtraGrid.Columns.GridColumn colSourceFullName;
		private DevExpress.XtraGrid.Columns.GridColumn colSourceDerivedModelName;
		private DevExpress.XtraEditors.ComboBoxEdit _derivedModelNameComboBox;
	}
}
