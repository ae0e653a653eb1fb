namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	partial class PresetsViewer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetsViewer));
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			this._presetsGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._isDefaultCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this._presetsComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this._createdByTextBox = new DevExpress.XtraEditors.TextEdit();
			this._presetFilename = new DevExpress.XtraEditors.TextEdit();
			this._copyAsNewButton = new DevExpress.XtraEditors.SimpleButton();
			this._newPresetButton = new DevExpress.XtraEditors.SimpleButton();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._editPresetAsXmlButton = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox6 = new DevExpress.XtraEditors.GroupControl();
			this._runQueueTreeView = new BetterTreeList();
			this._runQueueIcons = new DevExpress.Utils.ImageCollection(this.components);
			this._mainToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._templateGroupComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this._platformComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this.label4 = new System.Windows.Forms.Label();
			this._frameworkComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this.label9 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this._informationLabel = new DevExpress.XtraEditors.LabelControl();
			this._superTipViewer = new BetterToolTipController();
			((System.ComponentModel.ISupportInitialize)(this._presetsGroupBox)).BeginInit();
			this._presetsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._isDefaultCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._presetsComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._createdByTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._presetFilename.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox6)).BeginInit();
			this.groupBox6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._runQueueTreeView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._runQueueIcons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._templateGroupComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._platformComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._frameworkComboBox.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _presetsGroupBox
			// 
			this._presetsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._presetsGroupBox.Controls.Add(this._isDefaultCheckBox);
			this._presetsGroupBox.Controls.Add(this._presetsComboBox);
			this._presetsGroupBox.Controls.Add(this._createdByTextBox);
			this._presetsGroupBox.Controls.Add(this._presetFilename);
			this._presetsGroupBox.Controls.Add(this._copyAsNewButton);
			this._presetsGroupBox.Controls.Add(this._newPresetButton);
			this._presetsGroupBox.Controls.Add(this.label3);
			this._presetsGroupBox.Controls.Add(this.label2);
			this._presetsGroupBox.Controls.Add(this.label1);
			this._presetsGroupBox.Controls.Add(this._editPresetAsXmlButton);
			this._presetsGroupBox.Location = new System.Drawing.Point(12, 121);
			this._presetsGroupBox.Name = "_presetsGroupBox";
			this._presetsGroupBox.Size = new System.Drawing.Size(674, 106);
			this._presetsGroupBox.TabIndex = 3;
			this._presetsGroupBox.Text = "Found Presets";
			// 
			// _isDefaultCheckBox
			// 
			this._isDefaultCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._isDefaultCheckBox.Location = new System.Drawing.Point(592, 75);
			this._isDefaultCheckBox.Name = "_isDefaultCheckBox";
			this._isDefaultCheckBox.Properties.Caption = "Is Default";
			this._isDefaultCheckBox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this._isDefaultCheckBox.Properties.ReadOnly = true;
			this._isDefaultCheckBox.Size = new System.Drawing.Size(75, 19);
			this._isDefaultCheckBox.TabIndex = 5;
			// 
			// _presetsComboBox
			// 
			this._presetsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._presetsComboBox.Location = new System.Drawing.Point(81, 27);
			this._presetsComboBox.Name = "_presetsComboBox";
			this._presetsComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._presetsComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name")});
			this._presetsComboBox.Properties.DisplayMember = "Name";
			this._presetsComboBox.Properties.NullText = "";
			this._presetsComboBox.Properties.ShowHeader = false;
			this._presetsComboBox.Size = new System.Drawing.Size(349, 20);
			this._presetsComboBox.TabIndex = 0;
			this._presetsComboBox.EditValueChanged += new System.EventHandler(this._presetsComboBox_EditValueChanged);
			// 
			// _createdByTextBox
			// 
			this._createdByTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._createdByTextBox.Location = new System.Drawing.Point(81, 75);
			this._createdByTextBox.Name = "_createdByTextBox";
			this._createdByTextBox.Properties.ReadOnly = true;
			this._createdByTextBox.Size = new System.Drawing.Size(490, 20);
			this._createdByTextBox.TabIndex = 4;
			// 
			// _presetFilename
			// 
			this._presetFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._presetFilename.Location = new System.Drawing.Point(81, 51);
			this._presetFilename.Name = "_presetFilename";
			this._presetFilename.Properties.ReadOnly = true;
			this._presetFilename.Size = new System.Drawing.Size(587, 20);
			this._presetFilename.TabIndex = 3;
			// 
			// _copyAsNewButton
			// 
			this._copyAsNewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._copyAsNewButton.Location = new System.Drawing.Point(519, 26);
			this._copyAsNewButton.Name = "_copyAsNewButton";
			this._copyAsNewButton.Size = new System.Drawing.Size(96, 21);
			this._copyAsNewButton.TabIndex = 2;
			this._copyAsNewButton.Text = "Copy As New...";
			this._copyAsNewButton.Click += new System.EventHandler(this._copyAsNewButton_Click);
			// 
			// _newPresetButton
			// 
			this._newPresetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._newPresetButton.Location = new System.Drawing.Point(621, 26);
			this._newPresetButton.Name = "_newPresetButton";
			this._newPresetButton.Size = new System.Drawing.Size(46, 21);
			this._newPresetButton.TabIndex = 2;
			this._newPresetButton.Text = "New...";
			this._newPresetButton.Click += new System.EventHandler(this._newPresetButton_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 54);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(49, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Filename";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 78);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(61, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Created by";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(34, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Name";
			// 
			// _editPresetAsXmlButton
			// 
			this._editPresetAsXmlButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._editPresetAsXmlButton.Enabled = false;
			this._editPresetAsXmlButton.Location = new System.Drawing.Point(436, 26);
			this._editPresetAsXmlButton.Name = "_editPresetAsXmlButton";
			this._editPresetAsXmlButton.Size = new System.Drawing.Size(77, 21);
			this._editPresetAsXmlButton.TabIndex = 1;
			this._editPresetAsXmlButton.Text = "Edit as XML";
			this._editPresetAsXmlButton.Click += new System.EventHandler(this._editTemplateBindingsAsXmlButton_Click);
			// 
			// groupBox6
			// 
			this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox6.Controls.Add(this._runQueueTreeView);
			this.groupBox6.Location = new System.Drawing.Point(12, 233);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(674, 426);
			this.groupBox6.TabIndex = 2;
			this.groupBox6.Text = "Task / Task Group definitions defined in selected preset";
			// 
			// _runQueueTreeView
			// 
			this._runQueueTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._runQueueTreeView.BestFitVisibleOnly = true;
			this._runQueueTreeView.Location = new System.Drawing.Point(5, 24);
			this._runQueueTreeView.Name = "_runQueueTreeView";
			this._runQueueTreeView.OptionsBehavior.Editable = false;
			this._runQueueTreeView.OptionsBehavior.EnableFiltering = true;
			this._runQueueTreeView.OptionsBehavior.ExpandNodesOnIncrementalSearch = true;
			this._runQueueTreeView.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.ParentBranch;
			this._runQueueTreeView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._runQueueTreeView.OptionsSelection.MultiSelect = true;
			this._runQueueTreeView.OptionsView.AutoWidth = false;
			this._runQueueTreeView.OptionsView.ShowColumns = false;
			this._runQueueTreeView.OptionsView.ShowHorzLines = false;
			this._runQueueTreeView.OptionsView.ShowIndicator = false;
			this._runQueueTreeView.OptionsView.ShowVertLines = false;
			this._runQueueTreeView.Size = new System.Drawing.Size(664, 397);
			this._runQueueTreeView.StateImageList = this._runQueueIcons;
			this._runQueueTreeView.TabIndex = 7;
			this._runQueueTreeView.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this._runQueueTreeView_AfterExpand);
			this._runQueueTreeView.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this._runQueueTreeView_CustomDrawNodeCell);
			// 
			// _runQueueIcons
			// 
			this._runQueueIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_runQueueIcons.ImageStream")));
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TaskGroup, "TaskGroup", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._runQueueIcons.Images.SetKeyName(0, "TaskGroup");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.Task, "Task", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._runQueueIcons.Images.SetKeyName(1, "Task");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.GroupIcon_v5, "GroupIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._runQueueIcons.Images.SetKeyName(2, "GroupIcon_v5");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TaskParameter, "TaskParameter", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 3);
			this._runQueueIcons.Images.SetKeyName(3, "TaskParameter");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.Assembly_6212, "Assembly_6212", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 4);
			this._runQueueIcons.Images.SetKeyName(4, "Assembly_6212");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.class_16xLG, "class_16xLG", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 5);
			this._runQueueIcons.Images.SetKeyName(5, "class_16xLG");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogsIcon_v5, "CatalogsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 6);
			this._runQueueIcons.Images.SetKeyName(6, "CatalogsIcon_v5");
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this._templateGroupComboBox);
			this.groupBox1.Controls.Add(this._platformComboBox);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this._frameworkComboBox);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Location = new System.Drawing.Point(12, 58);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(674, 57);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.Text = "Filters";
			// 
			// _templateGroupComboBox
			// 
			this._templateGroupComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._templateGroupComboBox.Location = new System.Drawing.Point(538, 28);
			this._templateGroupComboBox.Name = "_templateGroupComboBox";
			this._templateGroupComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._templateGroupComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value1", "Value1"),
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value2", "", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
			this._templateGroupComboBox.Properties.DisplayMember = "Value1";
			this._templateGroupComboBox.Properties.NullText = "";
			this._templateGroupComboBox.Properties.ShowHeader = false;
			this._templateGroupComboBox.Properties.ValueMember = "Value2";
			this._templateGroupComboBox.Size = new System.Drawing.Size(129, 20);
			this._templateGroupComboBox.TabIndex = 2;
			this._templateGroupComboBox.EditValueChanged += new System.EventHandler(this.FilterElement_EditValueChanged);
			// 
			// _platformComboBox
			// 
			this._platformComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._platformComboBox.Location = new System.Drawing.Point(322, 28);
			this._platformComboBox.Name = "_platformComboBox";
			this._platformComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._platformComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value1", "Value1"),
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value2", "", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
			this._platformComboBox.Properties.DisplayMember = "Value1";
			this._platformComboBox.Properties.NullText = "";
			this._platformComboBox.Properties.ShowHeader = false;
			this._platformComboBox.Properties.ValueMember = "Value2";
			this._platformComboBox.Size = new System.Drawing.Size(108, 20);
			this._platformComboBox.TabIndex = 1;
			this._platformComboBox.EditValueChanged += new System.EventHandler(this.FilterElement_EditValueChanged);
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(450, 31);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(82, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Template group";
			// 
			// _frameworkComboBox
			// 
			this._frameworkComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._frameworkComboBox.Location = new System.Drawing.Point(81, 28);
			this._frameworkComboBox.Name = "_frameworkComboBox";
			this._frameworkComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._frameworkComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value1", "Value1"),
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value2", "", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
			this._frameworkComboBox.Properties.DisplayMember = "Value1";
			this._frameworkComboBox.Properties.NullText = "";
			this._frameworkComboBox.Properties.ShowHeader = false;
			this._frameworkComboBox.Properties.ValueMember = "Value2";
			this._frameworkComboBox.Size = new System.Drawing.Size(169, 20);
			this._frameworkComboBox.TabIndex = 0;
			this._frameworkComboBox.EditValueChanged += new System.EventHandler(this.FilterElement_EditValueChanged);
			// 
			// label9
			// 
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(269, 31);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(47, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Platform";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 30);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(60, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Framework";
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl1.Appearance.Options.UseFont = true;
			this.labelControl1.Location = new System.Drawing.Point(12, 12);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(179, 40);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Presets Viewer";
			// 
			// _informationLabel
			// 
			this._informationLabel.Appearance.Image = global::SD.GalbeRa.Gui.Properties.Resources.InformationIcon_v5;
			this._informationLabel.Appearance.Options.UseImage = true;
			this._informationLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this._informationLabel.Location = new System.Drawing.Point(201, 25);
			this._informationLabel.Name = "_informationLabel";
			this._informationLabel.Size = new System.Drawing.Size(21, 20);
			superToolTip1.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
			toolTipTitleItem1.Text = "Presets Viewer";
			toolTipItem1.LeftIndent = 6;
			toolTipItem1.Text = resources.GetString("toolTipItem1.Text");
			toolTipTitleItem2.LeftIndent = 6;
			toolTipTitleItem2.Text = "<href=HelpURL_PresetsViewer>More information</href>";
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			superToolTip1.Items.Add(toolTipSeparatorItem1);
			superToolTip1.Items.Add(toolTipTitleItem2);
			this._informationLabel.SuperTip = superToolTip1;
			this._informationLabel.TabIndex = 1;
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
			// PresetsViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._informationLabel);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this._presetsGroupBox);
			this.Name = "PresetsViewer";
			this.Size = new System.Drawing.Size(698, 671);
			((System.ComponentModel.ISupportInitialize)(this._presetsGroupBox)).EndInit();
			this._presetsGroupBox.ResumeLayout(false);
			this._presetsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._isDefaultCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._presetsComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._createdByTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._presetFilename.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox6)).EndInit();
			this.groupBox6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._runQueueTreeView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._runQueueIcons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._templateGroupComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._platformComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._frameworkComboBox.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private DevExpress.XtraEditors.GroupControl _presetsGroupBox;
		private DevExpress.XtraEditors.SimpleButton _newPresetButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.GroupControl groupBox6;
		private DevExpress.XtraEditors.TextEdit _presetFilename;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ToolTip _mainToolTip;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label9;
		private DevExpress.XtraEditors.SimpleButton _editPresetAsXmlButton;
		private DevExpress.XtraEditors.LookUpEdit _platformComboBox;
		private DevExpress.XtraEditors.LookUpEdit _frameworkComboBox;
		private DevExpress.XtraEditors.LookUpEdit _presetsComboBox;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl _informationLabel;
		private BetterToolTipController _superTipViewer;
		private DevExpress.XtraEditors.CheckEdit _isDefaultCheckBox;
		private DevExpress.XtraEditors.TextEdit _createdByTextBox;
		private DevExpress.XtraEditors.LookUpEdit _templateGroupComboBox;
		private System.Windows.Forms.Label label4;
		private DevExpress.XtraEditors.SimpleButton _copyAsNewButton;
		private BetterTreeList _runQueueTreeView;
		private DevExpress.Utils.ImageCollection _runQueueIcons;
	}
}
