namespace SD.GalbeRa.Gui.Controls.Conventions
{
	partial class TypeConversionEditor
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
			if(disposing && components!=null)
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
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._typeConversionsGrid = new DevExpress.XtraGrid.GridControl();
			this._typeConversionsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colConverterToUseName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colConverterCoreType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDbDotNetType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFilterDbType = new DevExpress.XtraGrid.Columns.GridColumn();
			this._gridFilterDbTypeLookupEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.colFilterLength = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFilterPrecision = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFilterScale = new DevExpress.XtraGrid.Columns.GridColumn();
			this._typeConversionDetailsGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._converterDescriptionTextBox = new DevExpress.XtraEditors.MemoEdit();
			this._dbDotNetTypeTextBox = new DevExpress.XtraEditors.TextEdit();
			this._coreDotNetTypeTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label8 = new DevExpress.XtraEditors.LabelControl();
			this._additionalFiltersGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._filterScaleTextBox = new DevExpress.XtraEditors.TextEdit();
			this._filterLengthTextBox = new DevExpress.XtraEditors.TextEdit();
			this._filterPrecisionTextBox = new DevExpress.XtraEditors.TextEdit();
			this._filterDbTypeLookupEdit = new DevExpress.XtraEditors.LookUpEdit();
			this.label7 = new DevExpress.XtraEditors.LabelControl();
			this.label6 = new DevExpress.XtraEditors.LabelControl();
			this._setFilterDbTypeCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this._setFilterLengthCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this._setFilterPrecisionCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this._setFilterScaleCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this._converterNameTextBox = new DevExpress.XtraEditors.TextEdit();
			this._addNewButton = new DevExpress.XtraEditors.SimpleButton();
			this._removeSelectedButton = new DevExpress.XtraEditors.SimpleButton();
			this.label5 = new DevExpress.XtraEditors.LabelControl();
			this._databaseTypeComboBox = new DatabaseTypeSelector();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._typeConversionsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._typeConversionsBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gridFilterDbTypeLookupEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._typeConversionDetailsGroupBox)).BeginInit();
			this._typeConversionDetailsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._converterDescriptionTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dbDotNetTypeTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._coreDotNetTypeTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._additionalFiltersGroupBox)).BeginInit();
			this._additionalFiltersGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._filterScaleTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._filterLengthTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._filterPrecisionTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._filterDbTypeLookupEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._setFilterDbTypeCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._setFilterLengthCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._setFilterPrecisionCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._setFilterScaleCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._converterNameTextBox.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this._typeConversionsGrid);
			this.groupBox1.Controls.Add(this._typeConversionDetailsGroupBox);
			this.groupBox1.Controls.Add(this._addNewButton);
			this.groupBox1.Controls.Add(this._removeSelectedButton);
			this.groupBox1.Location = new System.Drawing.Point(3, 30);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(770, 568);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.Text = "Defined type conversion definitions";
			// 
			// _typeConversionsGrid
			// 
			this._typeConversionsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._typeConversionsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._typeConversionsGrid.DataSource = this._typeConversionsBindingSource;
			this._typeConversionsGrid.Location = new System.Drawing.Point(4, 24);
			this._typeConversionsGrid.MainView = this._mainView;
			this._typeConversionsGrid.Name = "_typeConversionsGrid";
			this._typeConversionsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._gridFilterDbTypeLookupEdit});
			this._typeConversionsGrid.Size = new System.Drawing.Size(761, 234);
			this._typeConversionsGrid.TabIndex = 3;
			this._typeConversionsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
			// 
			// _typeConversionsBindingSource
			// 
			this._typeConversionsBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.GeneralDataStructures.TypeConversionDefinition);
			// 
			// _mainView
			// 
			this._mainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colConverterToUseName,
            this.colConverterCoreType,
            this.colDbDotNetType,
            this.colFilterDbType,
            this.colFilterLength,
            this.colFilterPrecision,
            this.colFilterScale});
			this._mainView.GridControl = this._typeConversionsGrid;
			this._mainView.Name = "_mainView";
			this._mainView.OptionsBehavior.Editable = false;
			this._mainView.OptionsBehavior.ReadOnly = true;
			this._mainView.OptionsCustomization.AllowGroup = false;
			this._mainView.OptionsView.BestFitUseErrorInfo = DevExpress.Utils.DefaultBoolean.True;
			this._mainView.OptionsView.ColumnAutoWidth = false;
			this._mainView.OptionsView.ShowGroupPanel = false;
			this._mainView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this._mainView_SelectionChanged);
			// 
			// colConverterToUseName
			// 
			this.colConverterToUseName.Caption = "Type Converter";
			this.colConverterToUseName.FieldName = "ConverterToUseName";
			this.colConverterToUseName.Name = "colConverterToUseName";
			this.colConverterToUseName.OptionsColumn.ReadOnly = true;
			this.colConverterToUseName.Visible = true;
			this.colConverterToUseName.VisibleIndex = 0;
			this.colConverterToUseName.Width = 173;
			// 
			// colConverterCoreType
			// 
			this.colConverterCoreType.Caption = "Model .NET Type";
			this.colConverterCoreType.FieldName = "ConverterCoreType";
			this.colConverterCoreType.Name = "colConverterCoreType";
			this.colConverterCoreType.OptionsColumn.ReadOnly = true;
			this.colConverterCoreType.Visible = true;
			this.colConverterCoreType.VisibleIndex = 1;
			this.colConverterCoreType.Width = 143;
			// 
			// colDbDotNetType
			// 
			this.colDbDotNetType.Caption = "Rel. model data .NET Type";
			this.colDbDotNetType.FieldName = "DbDotNetType";
			this.colDbDotNetType.Name = "colDbDotNetType";
			this.colDbDotNetType.Visible = true;
			this.colDbDotNetType.VisibleIndex = 2;
			this.colDbDotNetType.Width = 170;
			// 
			// colFilterDbType
			// 
			this.colFilterDbType.Caption = "Filter Db Type";
			this.colFilterDbType.ColumnEdit = this._gridFilterDbTypeLookupEdit;
			this.colFilterDbType.FieldName = "FilterDbType";
			this.colFilterDbType.Name = "colFilterDbType";
			this.colFilterDbType.Visible = true;
			this.colFilterDbType.VisibleIndex = 3;
			this.colFilterDbType.Width = 59;
			// 
			// _gridFilterDbTypeLookupEdit
			// 
			this._gridFilterDbTypeLookupEdit.AutoHeight = false;
			this._gridFilterDbTypeLookupEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._gridFilterDbTypeLookupEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value2", "Value2")});
			this._gridFilterDbTypeLookupEdit.DisplayMember = "Value2";
			this._gridFilterDbTypeLookupEdit.Name = "_gridFilterDbTypeLookupEdit";
			this._gridFilterDbTypeLookupEdit.NullText = "";
			this._gridFilterDbTypeLookupEdit.ShowHeader = false;
			this._gridFilterDbTypeLookupEdit.ValueMember = "Value1";
			// 
			// colFilterLength
			// 
			this.colFilterLength.Caption = "Filter Length";
			this.colFilterLength.FieldName = "FilterLength";
			this.colFilterLength.Name = "colFilterLength";
			this.colFilterLength.Visible = true;
			this.colFilterLength.VisibleIndex = 4;
			this.colFilterLength.Width = 59;
			// 
			// colFilterPrecision
			// 
			this.colFilterPrecision.Caption = "Filter Precision";
			this.colFilterPrecision.FieldName = "FilterPrecision";
			this.colFilterPrecision.Name = "colFilterPrecision";
			this.colFilterPrecision.Visible = true;
			this.colFilterPrecision.VisibleIndex = 5;
			this.colFilterPrecision.Width = 59;
			// 
			// colFilterScale
			// 
			this.colFilterScale.Caption = "Scale";
			this.colFilterScale.FieldName = "FilterScale";
			this.colFilterScale.Name = "colFilterScale";
			this.colFilterScale.Visible = true;
			this.colFilterScale.VisibleIndex = 6;
			this.colFilterScale.Width = 78;
			// 
			// _typeConversionDetailsGroupBox
			// 
			this._typeConversionDetailsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._typeConversionDetailsGroupBox.Controls.Add(this._converterDescriptionTextBox);
			this._typeConversionDetailsGroupBox.Controls.Add(this._dbDotNetTypeTextBox);
			this._typeConversionDetailsGroupBox.Controls.Add(this._coreDotNetTypeTextBox);
			this._typeConversionDetailsGroupBox.Controls.Add(this.label8);
			this._typeConversionDetailsGroupBox.Controls.Add(this._additionalFiltersGroupBox);
			this._typeConversionDetailsGroupBox.Controls.Add(this.label1);
			this._typeConversionDetailsGroupBox.Controls.Add(this.label3);
			this._typeConversionDetailsGroupBox.Controls.Add(this.label2);
			this._typeConversionDetailsGroupBox.Controls.Add(this._converterNameTextBox);
			this._typeConversionDetailsGroupBox.Location = new System.Drawing.Point(4, 294);
			this._typeConversionDetailsGroupBox.Name = "_typeConversionDetailsGroupBox";
			this._typeConversionDetailsGroupBox.Size = new System.Drawing.Size(761, 269);
			this._typeConversionDetailsGroupBox.TabIndex = 2;
			this._typeConversionDetailsGroupBox.Text = "Type conversion definition details";
			// 
			// _converterDescriptionTextBox
			// 
			this._converterDescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._converterDescriptionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typeConversionsBindingSource, "ConverterToUseDescription", true));
			this._converterDescriptionTextBox.Location = new System.Drawing.Point(142, 47);
			this._converterDescriptionTextBox.Name = "_converterDescriptionTextBox";
			this._converterDescriptionTextBox.Properties.ReadOnly = true;
			this._converterDescriptionTextBox.Size = new System.Drawing.Size(613, 37);
			this._converterDescriptionTextBox.TabIndex = 5;
			// 
			// _dbDotNetTypeTextBox
			// 
			this._dbDotNetTypeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._dbDotNetTypeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typeConversionsBindingSource, "DbDotNetType", true));
			this._dbDotNetTypeTextBox.Location = new System.Drawing.Point(142, 110);
			this._dbDotNetTypeTextBox.Name = "_dbDotNetTypeTextBox";
			this._dbDotNetTypeTextBox.Properties.ReadOnly = true;
			this._dbDotNetTypeTextBox.Size = new System.Drawing.Size(613, 20);
			this._dbDotNetTypeTextBox.TabIndex = 3;
			this._dbDotNetTypeTextBox.TabStop = false;
			// 
			// _coreDotNetTypeTextBox
			// 
			this._coreDotNetTypeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._coreDotNetTypeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typeConversionsBindingSource, "ConverterCoreType", true));
			this._coreDotNetTypeTextBox.Location = new System.Drawing.Point(142, 87);
			this._coreDotNetTypeTextBox.Name = "_coreDotNetTypeTextBox";
			this._coreDotNetTypeTextBox.Properties.ReadOnly = true;
			this._coreDotNetTypeTextBox.Size = new System.Drawing.Size(613, 20);
			this._coreDotNetTypeTextBox.TabIndex = 2;
			this._coreDotNetTypeTextBox.TabStop = false;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(6, 113);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(126, 13);
			this.label8.TabIndex = 0;
			this.label8.Text = "Rel. model data .NET type";
			// 
			// _additionalFiltersGroupBox
			// 
			this._additionalFiltersGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._additionalFiltersGroupBox.Controls.Add(this._filterScaleTextBox);
			this._additionalFiltersGroupBox.Controls.Add(this._filterLengthTextBox);
			this._additionalFiltersGroupBox.Controls.Add(this._filterPrecisionTextBox);
			this._additionalFiltersGroupBox.Controls.Add(this._filterDbTypeLookupEdit);
			this._additionalFiltersGroupBox.Controls.Add(this.label7);
			this._additionalFiltersGroupBox.Controls.Add(this.label6);
			this._additionalFiltersGroupBox.Controls.Add(this._setFilterDbTypeCheckBox);
			this._additionalFiltersGroupBox.Controls.Add(this.label4);
			this._additionalFiltersGroupBox.Controls.Add(this._setFilterLengthCheckBox);
			this._additionalFiltersGroupBox.Controls.Add(this._setFilterPrecisionCheckBox);
			this._additionalFiltersGroupBox.Controls.Add(this._setFilterScaleCheckBox);
			this._additionalFiltersGroupBox.Location = new System.Drawing.Point(5, 140);
			this._additionalFiltersGroupBox.Name = "_additionalFiltersGroupBox";
			this._additionalFiltersGroupBox.Size = new System.Drawing.Size(750, 124);
			this._additionalFiltersGroupBox.TabIndex = 4;
			this._additionalFiltersGroupBox.Text = "Additional filters on database field properties";
			// 
			// _filterScaleTextBox
			// 
			this._filterScaleTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this._typeConversionsBindingSource, "FilterScale", true));
			this._filterScaleTextBox.Enabled = false;
			this._filterScaleTextBox.Location = new System.Drawing.Point(137, 97);
			this._filterScaleTextBox.Name = "_filterScaleTextBox";
			this._filterScaleTextBox.Properties.Mask.EditMask = "##0;";
			this._filterScaleTextBox.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this._filterScaleTextBox.Properties.NullText = "0";
			this._filterScaleTextBox.Size = new System.Drawing.Size(45, 20);
			this._filterScaleTextBox.TabIndex = 9;
			// 
			// _filterLengthTextBox
			// 
			this._filterLengthTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this._typeConversionsBindingSource, "FilterLength", true));
			this._filterLengthTextBox.Enabled = false;
			this._filterLengthTextBox.Location = new System.Drawing.Point(137, 49);
			this._filterLengthTextBox.Name = "_filterLengthTextBox";
			this._filterLengthTextBox.Properties.Mask.EditMask = "#########0;";
			this._filterLengthTextBox.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this._filterLengthTextBox.Properties.NullText = "0";
			this._filterLengthTextBox.Size = new System.Drawing.Size(121, 20);
			this._filterLengthTextBox.TabIndex = 9;
			// 
			// _filterPrecisionTextBox
			// 
			this._filterPrecisionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this._typeConversionsBindingSource, "FilterPrecision", true));
			this._filterPrecisionTextBox.Enabled = false;
			this._filterPrecisionTextBox.Location = new System.Drawing.Point(137, 73);
			this._filterPrecisionTextBox.Name = "_filterPrecisionTextBox";
			this._filterPrecisionTextBox.Properties.Mask.EditMask = "##0;";
			this._filterPrecisionTextBox.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this._filterPrecisionTextBox.Properties.NullText = "0";
			this._filterPrecisionTextBox.Size = new System.Drawing.Size(45, 20);
			this._filterPrecisionTextBox.TabIndex = 9;
			// 
			// _filterDbTypeLookupEdit
			// 
			this._filterDbTypeLookupEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._filterDbTypeLookupEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this._typeConversionsBindingSource, "FilterDbType", true));
			this._filterDbTypeLookupEdit.Enabled = false;
			this._filterDbTypeLookupEdit.Location = new System.Drawing.Point(137, 25);
			this._filterDbTypeLookupEdit.Name = "_filterDbTypeLookupEdit";
			this._filterDbTypeLookupEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._filterDbTypeLookupEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value2", "Value2")});
			this._filterDbTypeLookupEdit.Properties.DisplayMember = "Value2";
			this._filterDbTypeLookupEdit.Properties.NullText = "";
			this._filterDbTypeLookupEdit.Properties.ShowHeader = false;
			this._filterDbTypeLookupEdit.Properties.ValueMember = "Value1";
			this._filterDbTypeLookupEdit.Size = new System.Drawing.Size(608, 20);
			this._filterDbTypeLookupEdit.TabIndex = 8;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(-16, -63);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "Converter description";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(-16, -108);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(70, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Works on type";
			// 
			// _setFilterDbTypeCheckBox
			// 
			this._setFilterDbTypeCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this._typeConversionsBindingSource, "FilterDbTypeSet", true));
			this._setFilterDbTypeCheckBox.Location = new System.Drawing.Point(10, 24);
			this._setFilterDbTypeCheckBox.Name = "_setFilterDbTypeCheckBox";
			this._setFilterDbTypeCheckBox.Properties.Caption = "Database Type";
			this._setFilterDbTypeCheckBox.Size = new System.Drawing.Size(105, 19);
			this._setFilterDbTypeCheckBox.TabIndex = 0;
			this._setFilterDbTypeCheckBox.CheckedChanged += new System.EventHandler(this._setFilterDbTypeCheckBox_CheckedChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(-16, -84);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(82, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Converter to use";
			// 
			// _setFilterLengthCheckBox
			// 
			this._setFilterLengthCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this._typeConversionsBindingSource, "FilterLengthSet", true));
			this._setFilterLengthCheckBox.Location = new System.Drawing.Point(10, 49);
			this._setFilterLengthCheckBox.Name = "_setFilterLengthCheckBox";
			this._setFilterLengthCheckBox.Properties.Caption = "Length";
			this._setFilterLengthCheckBox.Size = new System.Drawing.Size(76, 19);
			this._setFilterLengthCheckBox.TabIndex = 2;
			this._setFilterLengthCheckBox.CheckedChanged += new System.EventHandler(this._setFilterLengthCheckBox_CheckedChanged);
			// 
			// _setFilterPrecisionCheckBox
			// 
			this._setFilterPrecisionCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this._typeConversionsBindingSource, "FilterPrecisionSet", true));
			this._setFilterPrecisionCheckBox.Location = new System.Drawing.Point(10, 73);
			this._setFilterPrecisionCheckBox.Name = "_setFilterPrecisionCheckBox";
			this._setFilterPrecisionCheckBox.Properties.Caption = "Precision";
			this._setFilterPrecisionCheckBox.Size = new System.Drawing.Size(76, 19);
			this._setFilterPrecisionCheckBox.TabIndex = 4;
			this._setFilterPrecisionCheckBox.CheckedChanged += new System.EventHandler(this._setFilterPrecisionCheckBox_CheckedChanged);
			// 
			// _setFilterScaleCheckBox
			// 
			this._setFilterScaleCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this._typeConversionsBindingSource, "FilterScaleSet", true));
			this._setFilterScaleCheckBox.Location = new System.Drawing.Point(10, 97);
			this._setFilterScaleCheckBox.Name = "_setFilterScaleCheckBox";
			this._setFilterScaleCheckBox.Properties.Caption = "Scale";
			this._setFilterScaleCheckBox.Size = new System.Drawing.Size(56, 19);
			this._setFilterScaleCheckBox.TabIndex = 6;
			this._setFilterScaleCheckBox.CheckedChanged += new System.EventHandler(this._setFilterScaleCheckBox_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 90);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Model .NET type";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 50);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Converter description";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 27);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(82, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Converter to use";
			// 
			// _converterNameTextBox
			// 
			this._converterNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._converterNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typeConversionsBindingSource, "ConverterToUseName", true));
			this._converterNameTextBox.Location = new System.Drawing.Point(142, 24);
			this._converterNameTextBox.Name = "_converterNameTextBox";
			this._converterNameTextBox.Properties.ReadOnly = true;
			this._converterNameTextBox.Size = new System.Drawing.Size(613, 20);
			this._converterNameTextBox.TabIndex = 0;
			this._converterNameTextBox.TabStop = false;
			// 
			// _addNewButton
			// 
			this._addNewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._addNewButton.Location = new System.Drawing.Point(7, 264);
			this._addNewButton.Name = "_addNewButton";
			this._addNewButton.Size = new System.Drawing.Size(83, 24);
			this._addNewButton.TabIndex = 0;
			this._addNewButton.Text = "Add new...";
			this._addNewButton.Click += new System.EventHandler(this._addNewButton_Click);
			// 
			// _removeSelectedButton
			// 
			this._removeSelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._removeSelectedButton.Location = new System.Drawing.Point(105, 264);
			this._removeSelectedButton.Name = "_removeSelectedButton";
			this._removeSelectedButton.Size = new System.Drawing.Size(122, 24);
			this._removeSelectedButton.TabIndex = 1;
			this._removeSelectedButton.Text = "Remove selected";
			this._removeSelectedButton.Click += new System.EventHandler(this._removeSelectedButton_Click);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 6);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(196, 13);
			this.label5.TabIndex = 6;
			this.label5.Text = "Type conversion definitions for database";
			// 
			// _databaseTypeComboBox
			// 
			this._databaseTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._databaseTypeComboBox.Location = new System.Drawing.Point(211, 4);
			this._databaseTypeComboBox.Name = "_databaseTypeComboBox";
			this._databaseTypeComboBox.Size = new System.Drawing.Size(562, 20);
			this._databaseTypeComboBox.TabIndex = 4;
			this._databaseTypeComboBox.SelectedIndexChanged += new System.EventHandler(this._databaseTypeComboBox_SelectedIndexChanged);
			// 
			// TypeConversionEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._databaseTypeComboBox);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label5);
			this.Name = "TypeConversionEditor";
			this.Size = new System.Drawing.Size(776, 601);
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._typeConversionsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._typeConversionsBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gridFilterDbTypeLookupEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._typeConversionDetailsGroupBox)).EndInit();
			this._typeConversionDetailsGroupBox.ResumeLayout(false);
			this._typeConversionDetailsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._converterDescriptionTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dbDotNetTypeTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._coreDotNetTypeTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._additionalFiltersGroupBox)).EndInit();
			this._additionalFiltersGroupBox.ResumeLayout(false);
			this._additionalFiltersGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._filterScaleTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._filterLengthTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._filterPrecisionTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._filterDbTypeLookupEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._setFilterDbTypeCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._setFilterLengthCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._setFilterPrecisionCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._setFilterScaleCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._converterNameTextBox.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DatabaseTypeSelector _databaseTypeComboBox;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.GroupControl _typeConversionDetailsGroupBox;
		private DevExpress.XtraEditors.TextEdit _dbDotNetTypeTextBox;
		private DevExpress.XtraEditors.TextEdit _coreDotNetTypeTextBox;
		private DevExpress.XtraEditors.LabelControl label8;
		private DevExpress.XtraEditors.GroupControl _additionalFiltersGroupBox;
		private DevExpress.XtraEditors.LabelControl label7;
		private DevExpress.XtraEditors.LabelControl label6;
		private DevExpress.XtraEditors.CheckEdit _setFilterDbTypeCheckBox;
		private DevExpress.XtraEditors.LabelControl label4;
		private DevExpress.XtraEditors.CheckEdit _setFilterLengthCheckBox;
		private DevExpress.XtraEditors.CheckEdit _setFilterPrecisionCheckBox;
		private DevExpress.XtraEditors.CheckEdit _setFilterScaleCheckBox;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.LabelControl label3;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.TextEdit _converterNameTextBox;
		private DevExpress.XtraEditors.SimpleButton _addNewButton;
		private DevExpress.XtraEditors.SimpleButton _removeSelectedButton;
		private DevExpress.XtraEditors.LabelControl label5;
		private System.Windows.Forms.BindingSource _typeConversionsBindingSource;
		private DevExpress.XtraEditors.MemoEdit _converterDescriptionTextBox;
		private DevExpress.XtraGrid.GridControl _typeConversionsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _mainView;
		private DevExpress.XtraGrid.Columns.GridColumn colConverterToUseName;
		private DevExpress.XtraGrid.Columns.GridColumn colConverterCoreType;
		private DevExpress.XtraGrid.Columns.GridColumn colDbDotNetType;
		private DevExpress.XtraGrid.Columns.GridColumn colFilterDbType;
		private DevExpress.XtraGrid.Columns.GridColumn colFilterLength;
		private DevExpress.XtraGrid.Columns.GridColumn colFilterPrecision;
		private DevExpress.XtraGrid.Columns.GridColumn colFilterScale;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _gridFilterDbTypeLookupEdit;
		private DevExpress.XtraEditors.LookUpEdit _filterDbTypeLookupEdit;
		private DevExpress.XtraEditors.TextEdit _filterScaleTextBox;
		private DevExpress.XtraEditors.TextEdit _filterLengthTextBox;
		private DevExpress.XtraEditors.TextEdit _filterPrecisionTextBox;
	}
}
