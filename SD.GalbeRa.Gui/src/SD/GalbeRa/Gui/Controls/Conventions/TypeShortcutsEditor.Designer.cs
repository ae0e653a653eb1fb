namespace SD.GalbeRa.Gui.Controls.Conventions
{
	partial class TypeShortcutsEditor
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TypeShortcutsEditor));
			this.notePanel1 = new NotePanel();
			this._defaultsGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._preferredDbTypeComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this._alsoOnPkFieldsCheckbox = new DevExpress.XtraEditors.CheckEdit();
			this._defaultValueTextBox = new DevExpress.XtraEditors.TextEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this._databaseTypeComboBox = new DatabaseTypeSelector();
			this._removeSelectedButton = new DevExpress.XtraEditors.SimpleButton();
			this._customTypeShortcutsGrid = new BetterXtraGrid();
			this._customTypeShortcutsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._customTypeShortcutsMainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colShortcut = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colRepresentedType = new DevExpress.XtraGrid.Columns.GridColumn();
			this._representedTypeLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.colDefaultLength = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDefaultPrecision = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDefaultScale = new DevExpress.XtraGrid.Columns.GridColumn();
			this._systemTypeShortcutsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._representedTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._mainTabs = new DevExpress.XtraTab.XtraTabControl();
			this._customShortcutsTab = new DevExpress.XtraTab.XtraTabPage();
			this._systemTypeShortcutsTab = new DevExpress.XtraTab.XtraTabPage();
			this._systemTypeShortcutsGrid = new DevExpress.XtraGrid.GridControl();
			this._systemTypeShortcutsMainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colShortcutSystemShortcuts = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colRepresentedTypeFullNameSystemShortcuts = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDefaultLength1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDefaultPrecision1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDefaultScale1 = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)(this._defaultsGroupBox)).BeginInit();
			this._defaultsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._preferredDbTypeComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._alsoOnPkFieldsCheckbox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._defaultValueTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._customTypeShortcutsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._customTypeShortcutsBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._customTypeShortcutsMainView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._representedTypeLookup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._systemTypeShortcutsBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._representedTypeBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTabs)).BeginInit();
			this._mainTabs.SuspendLayout();
			this._customShortcutsTab.SuspendLayout();
			this._systemTypeShortcutsTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._systemTypeShortcutsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._systemTypeShortcutsMainView)).BeginInit();
			this.SuspendLayout();
			// 
			// notePanel1
			// 
			this.notePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.notePanel1.Location = new System.Drawing.Point(3, 443);
			this.notePanel1.Name = "notePanel1";
			this.notePanel1.Size = new System.Drawing.Size(622, 53);
			this.notePanel1.TabIndex = 18;
			this.notePanel1.TabStop = false;
			this.notePanel1.PanelText = resources.GetString("notePanel1.Text");
			// 
			// _defaultsGroupBox
			// 
			this._defaultsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._defaultsGroupBox.Controls.Add(this._preferredDbTypeComboBox);
			this._defaultsGroupBox.Controls.Add(this._alsoOnPkFieldsCheckbox);
			this._defaultsGroupBox.Controls.Add(this._defaultValueTextBox);
			this._defaultsGroupBox.Controls.Add(this.labelControl1);
			this._defaultsGroupBox.Controls.Add(this.label2);
			this._defaultsGroupBox.Controls.Add(this.label1);
			this._defaultsGroupBox.Controls.Add(this._databaseTypeComboBox);
			this._defaultsGroupBox.Enabled = false;
			this._defaultsGroupBox.Location = new System.Drawing.Point(3, 299);
			this._defaultsGroupBox.Name = "_defaultsGroupBox";
			this._defaultsGroupBox.Size = new System.Drawing.Size(610, 104);
			this._defaultsGroupBox.TabIndex = 2;
			this._defaultsGroupBox.Text = "Defaults per database type for selected type shortcut";
			// 
			// _preferredDbTypeComboBox
			// 
			this._preferredDbTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._preferredDbTypeComboBox.Location = new System.Drawing.Point(111, 74);
			this._preferredDbTypeComboBox.Name = "_preferredDbTypeComboBox";
			this._preferredDbTypeComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._preferredDbTypeComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value1", "Value1")});
			this._preferredDbTypeComboBox.Properties.DisplayMember = "Value1";
			this._preferredDbTypeComboBox.Properties.NullText = "";
			this._preferredDbTypeComboBox.Properties.ShowHeader = false;
			this._preferredDbTypeComboBox.Size = new System.Drawing.Size(385, 20);
			this._preferredDbTypeComboBox.TabIndex = 15;
			this._preferredDbTypeComboBox.EditValueChanged += new System.EventHandler(this._preferredDbTypeComboBox_EditValueChanged);
			// 
			// _alsoOnPkFieldsCheckbox
			// 
			this._alsoOnPkFieldsCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._alsoOnPkFieldsCheckbox.Location = new System.Drawing.Point(502, 50);
			this._alsoOnPkFieldsCheckbox.Name = "_alsoOnPkFieldsCheckbox";
			this._alsoOnPkFieldsCheckbox.Properties.Caption = "Also on PK fields";
			this._alsoOnPkFieldsCheckbox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this._alsoOnPkFieldsCheckbox.Size = new System.Drawing.Size(102, 19);
			this._alsoOnPkFieldsCheckbox.TabIndex = 2;
			this._alsoOnPkFieldsCheckbox.CheckedChanged += new System.EventHandler(this._alsoOnPkFieldsCheckbox_CheckedChanged);
			// 
			// _defaultValueTextBox
			// 
			this._defaultValueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._defaultValueTextBox.Location = new System.Drawing.Point(111, 50);
			this._defaultValueTextBox.Name = "_defaultValueTextBox";
			this._defaultValueTextBox.Size = new System.Drawing.Size(385, 20);
			this._defaultValueTextBox.TabIndex = 1;
			this._defaultValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._defaultValueTextBox_Validating);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(7, 77);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(89, 13);
			this.labelControl1.TabIndex = 6;
			this.labelControl1.Text = "Preferred DB Type";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(7, 53);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Default value";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(7, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "Database type";
			// 
			// _databaseTypeComboBox
			// 
			this._databaseTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._databaseTypeComboBox.Location = new System.Drawing.Point(111, 26);
			this._databaseTypeComboBox.Name = "_databaseTypeComboBox";
			this._databaseTypeComboBox.Size = new System.Drawing.Size(493, 20);
			this._databaseTypeComboBox.TabIndex = 0;
			this._databaseTypeComboBox.SelectedIndexChanged += new System.EventHandler(this._databaseTypeComboBox_SelectedIndexChanged);
			// 
			// _removeSelectedButton
			// 
			this._removeSelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._removeSelectedButton.Enabled = false;
			this._removeSelectedButton.Location = new System.Drawing.Point(3, 270);
			this._removeSelectedButton.Name = "_removeSelectedButton";
			this._removeSelectedButton.Size = new System.Drawing.Size(124, 23);
			this._removeSelectedButton.TabIndex = 1;
			this._removeSelectedButton.Text = "Remove selected";
			this._removeSelectedButton.Click += new System.EventHandler(this._removeSelectedButton_Click);
			// 
			// _customTypeShortcutsGrid
			// 
			this._customTypeShortcutsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._customTypeShortcutsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._customTypeShortcutsGrid.DataSource = this._customTypeShortcutsBindingSource;
			this._customTypeShortcutsGrid.Location = new System.Drawing.Point(3, 3);
			this._customTypeShortcutsGrid.MainView = this._customTypeShortcutsMainView;
			this._customTypeShortcutsGrid.Name = "_customTypeShortcutsGrid";
			this._customTypeShortcutsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._representedTypeLookup});
			this._customTypeShortcutsGrid.Size = new System.Drawing.Size(610, 261);
			this._customTypeShortcutsGrid.TabIndex = 0;
			this._customTypeShortcutsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._customTypeShortcutsMainView});
			this._customTypeShortcutsGrid.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this._customTypeShortcutsGrid_ProcessGridKey);
			// 
			// _customTypeShortcutsBindingSource
			// 
			this._customTypeShortcutsBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.TypeShortcut);
			// 
			// _customTypeShortcutsMainView
			// 
			this._customTypeShortcutsMainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colShortcut,
            this.colRepresentedType,
            this.colDefaultLength,
            this.colDefaultPrecision,
            this.colDefaultScale});
			this._customTypeShortcutsMainView.GridControl = this._customTypeShortcutsGrid;
			this._customTypeShortcutsMainView.Name = "_customTypeShortcutsMainView";
			this._customTypeShortcutsMainView.NewItemRowText = "Click here or press Ctrl+Shift+T (in the grid) to add a new type shortcut";
			this._customTypeShortcutsMainView.OptionsCustomization.AllowGroup = false;
			this._customTypeShortcutsMainView.OptionsSelection.MultiSelect = true;
			this._customTypeShortcutsMainView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Top;
			this._customTypeShortcutsMainView.OptionsView.ShowGroupPanel = false;
			this._customTypeShortcutsMainView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colShortcut, DevExpress.Data.ColumnSortOrder.Ascending)});
			this._customTypeShortcutsMainView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this._customTypeShortcutsMainView_SelectionChanged);
			this._customTypeShortcutsMainView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this._customTypeShortcutsMainView_ValidateRow);
			// 
			// colShortcut
			// 
			this.colShortcut.Caption = "Shortcut";
			this.colShortcut.FieldName = "Shortcut";
			this.colShortcut.Name = "colShortcut";
			this.colShortcut.Visible = true;
			this.colShortcut.VisibleIndex = 0;
			this.colShortcut.Width = 101;
			// 
			// colRepresentedType
			// 
			this.colRepresentedType.Caption = "Type name";
			this.colRepresentedType.ColumnEdit = this._representedTypeLookup;
			this.colRepresentedType.FieldName = "RepresentedType";
			this.colRepresentedType.Name = "colRepresentedType";
			this.colRepresentedType.Visible = true;
			this.colRepresentedType.VisibleIndex = 1;
			this.colRepresentedType.Width = 213;
			// 
			// _representedTypeLookup
			// 
			this._representedTypeLookup.AutoHeight = false;
			this._representedTypeLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._representedTypeLookup.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("FullName", "Full name", 300, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("AssemblyQualifiedName", "Assembly name", 200, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
			this._representedTypeLookup.DisplayMember = "FullName";
			this._representedTypeLookup.DropDownRows = 10;
			this._representedTypeLookup.Name = "_representedTypeLookup";
			this._representedTypeLookup.NullText = "<None>";
			this._representedTypeLookup.PopupWidth = 500;
			// 
			// colDefaultLength
			// 
			this.colDefaultLength.FieldName = "DefaultLength";
			this.colDefaultLength.Name = "colDefaultLength";
			this.colDefaultLength.Visible = true;
			this.colDefaultLength.VisibleIndex = 2;
			this.colDefaultLength.Width = 86;
			// 
			// colDefaultPrecision
			// 
			this.colDefaultPrecision.FieldName = "DefaultPrecision";
			this.colDefaultPrecision.Name = "colDefaultPrecision";
			this.colDefaultPrecision.Visible = true;
			this.colDefaultPrecision.VisibleIndex = 3;
			this.colDefaultPrecision.Width = 97;
			// 
			// colDefaultScale
			// 
			this.colDefaultScale.FieldName = "DefaultScale";
			this.colDefaultScale.Name = "colDefaultScale";
			this.colDefaultScale.Visible = true;
			this.colDefaultScale.VisibleIndex = 4;
			this.colDefaultScale.Width = 86;
			// 
			// _systemTypeShortcutsBindingSource
			// 
			this._systemTypeShortcutsBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.TypeShortcut);
			// 
			// _mainTabs
			// 
			this._mainTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._mainTabs.Location = new System.Drawing.Point(3, 3);
			this._mainTabs.Name = "_mainTabs";
			this._mainTabs.SelectedTabPage = this._customShortcutsTab;
			this._mainTabs.Size = new System.Drawing.Size(622, 434);
			this._mainTabs.TabIndex = 19;
			this._mainTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._customShortcutsTab,
            this._systemTypeShortcutsTab});
			// 
			// _customShortcutsTab
			// 
			this._customShortcutsTab.Controls.Add(this._defaultsGroupBox);
			this._customShortcutsTab.Controls.Add(this._removeSelectedButton);
			this._customShortcutsTab.Controls.Add(this._customTypeShortcutsGrid);
			this._customShortcutsTab.Name = "_customShortcutsTab";
			this._customShortcutsTab.Size = new System.Drawing.Size(616, 406);
			this._customShortcutsTab.Text = "Custom Type Shortcuts";
			// 
			// _systemTypeShortcutsTab
			// 
			this._systemTypeShortcutsTab.Controls.Add(this._systemTypeShortcutsGrid);
			this._systemTypeShortcutsTab.Name = "_systemTypeShortcutsTab";
			this._systemTypeShortcutsTab.Size = new System.Drawing.Size(616, 406);
			this._systemTypeShortcutsTab.Text = "System Type Shortcuts";
			// 
			// _systemTypeShortcutsGrid
			// 
			this._systemTypeShortcutsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._systemTypeShortcutsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._systemTypeShortcutsGrid.DataSource = this._systemTypeShortcutsBindingSource;
			this._systemTypeShortcutsGrid.Location = new System.Drawing.Point(3, 3);
			this._systemTypeShortcutsGrid.MainView = this._systemTypeShortcutsMainView;
			this._systemTypeShortcutsGrid.Name = "_systemTypeShortcutsGrid";
			this._systemTypeShortcutsGrid.Size = new System.Drawing.Size(589, 400);
			this._systemTypeShortcutsGrid.TabIndex = 1;
			this._systemTypeShortcutsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._systemTypeShortcutsMainView});
			// 
			// _systemTypeShortcutsMainView
			// 
			this._systemTypeShortcutsMainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colShortcutSystemShortcuts,
            this.colRepresentedTypeFullNameSystemShortcuts,
            this.colDefaultLength1,
            this.colDefaultPrecision1,
            this.colDefaultScale1});
			this._systemTypeShortcutsMainView.GridControl = this._systemTypeShortcutsGrid;
			this._systemTypeShortcutsMainView.Name = "_systemTypeShortcutsMainView";
			this._systemTypeShortcutsMainView.NewItemRowText = "Click here to add a new type shortcut";
			this._systemTypeShortcutsMainView.OptionsBehavior.Editable = false;
			this._systemTypeShortcutsMainView.OptionsCustomization.AllowGroup = false;
			this._systemTypeShortcutsMainView.OptionsView.ShowGroupPanel = false;
			this._systemTypeShortcutsMainView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colShortcutSystemShortcuts, DevExpress.Data.ColumnSortOrder.Ascending)});
			// 
			// colShortcutSystemShortcuts
			// 
			this.colShortcutSystemShortcuts.Caption = "Shortcut";
			this.colShortcutSystemShortcuts.FieldName = "Shortcut";
			this.colShortcutSystemShortcuts.Name = "colShortcutSystemShortcuts";
			this.colShortcutSystemShortcuts.Visible = true;
			this.colShortcutSystemShortcuts.VisibleIndex = 0;
			this.colShortcutSystemShortcuts.Width = 101;
			// 
			// colRepresentedTypeFullNameSystemShortcuts
			// 
			this.colRepresentedTypeFullNameSystemShortcuts.Caption = "Type name";
			this.colRepresentedTypeFullNameSystemShortcuts.FieldName = "RepresentedTypeFullName";
			this.colRepresentedTypeFullNameSystemShortcuts.Name = "colRepresentedTypeFullNameSystemShortcuts";
			this.colRepresentedTypeFullNameSystemShortcuts.Visible = true;
			this.colRepresentedTypeFullNameSystemShortcuts.VisibleIndex = 1;
			this.colRepresentedTypeFullNameSystemShortcuts.Width = 213;
			// 
			// colDefaultLength1
			// 
			this.colDefaultLength1.FieldName = "DefaultLength";
			this.colDefaultLength1.Name = "colDefaultLength1";
			this.colDefaultLength1.Visible = true;
			this.colDefaultLength1.VisibleIndex = 2;
			this.colDefaultLength1.Width = 86;
			// 
			// colDefaultPrecision1
			// 
			this.colDefaultPrecision1.FieldName = "DefaultPrecision";
			this.colDefaultPrecision1.Name = "colDefaultPrecision1";
			this.colDefaultPrecision1.Visible = true;
			this.colDefaultPrecision1.VisibleIndex = 3;
			this.colDefaultPrecision1.Width = 97;
			// 
			// colDefaultScale1
			// 
			this.colDefaultScale1.FieldName = "DefaultScale";
			this.colDefaultScale1.Name = "colDefaultScale1";
			this.colDefaultScale1.Visible = true;
			this.colDefaultScale1.VisibleIndex = 4;
			this.colDefaultScale1.Width = 86;
			// 
			// TypeShortcutsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._mainTabs);
			this.Controls.Add(this.notePanel1);
			this.Name = "TypeShortcutsEditor";
			this.Size = new System.Drawing.Size(628, 499);
			((System.ComponentModel.ISupportInitialize)(this._defaultsGroupBox)).EndInit();
			this._defaultsGroupBox.ResumeLayout(false);
			this._defaultsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._preferredDbTypeComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._alsoOnPkFieldsCheckbox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._defaultValueTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._customTypeShortcutsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._customTypeShortcutsBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._customTypeShortcutsMainView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._representedTypeLookup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._systemTypeShortcutsBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._representedTypeBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTabs)).EndInit();
			this._mainTabs.ResumeLayout(false);
			this._customShortcutsTab.ResumeLayout(false);
			this._systemTypeShortcutsTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._systemTypeShortcutsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._systemTypeShortcutsMainView)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private NotePanel notePanel1;
		private DevExpress.XtraEditors.SimpleButton _removeSelectedButton;
		private BetterXtraGrid _customTypeShortcutsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _customTypeShortcutsMainView;
		private DevExpress.XtraGrid.Columns.GridColumn colShortcut;
		private DevExpress.XtraGrid.Columns.GridColumn colRepresentedType;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _representedTypeLookup;
		private System.Windows.Forms.BindingSource _customTypeShortcutsBindingSource;
		private System.Windows.Forms.BindingSource _representedTypeBindingSource;
		private System.Windows.Forms.BindingSource _systemTypeShortcutsBindingSource;
		private DevExpress.XtraGrid.Columns.GridColumn colDefaultLength;
		private DevExpress.XtraGrid.Columns.GridColumn colDefaultPrecision;
		private DevExpress.XtraGrid.Columns.GridColumn colDefaultScale;
		private DevExpress.XtraEditors.GroupControl _defaultsGroupBox;
		private DevExpress.XtraEditors.LabelControl label1;
		private DatabaseTypeSelector _databaseTypeComboBox;
		private DevExpress.XtraEditors.TextEdit _defaultValueTextBox;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.CheckEdit _alsoOnPkFieldsCheckbox;
		private DevExpress.XtraTab.XtraTabControl _mainTabs;
		private DevExpress.XtraTab.XtraTabPage _customShortcutsTab;
		private DevExpress.XtraTab.XtraTabPage _systemTypeShortcutsTab;
		private DevExpress.XtraGrid.GridControl _systemTypeShortcutsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _systemTypeShortcutsMainView;
		private DevExpress.XtraGrid.Columns.GridColumn colShortcutSystemShortcuts;
		private DevExpress.XtraGrid.Columns.GridColumn colRepresentedTypeFullNameSystemShortcuts;
		private DevExpress.XtraGrid.Columns.GridColumn colDefaultLength1;
		private DevExpress.XtraGrid.Columns.GridColumn colDefaultPrecision1;
		private DevExpress.XtraGrid.Columns.GridColumn colDefaultScale1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LookUpEdit _preferredDbTypeComboBox;
	}
}
