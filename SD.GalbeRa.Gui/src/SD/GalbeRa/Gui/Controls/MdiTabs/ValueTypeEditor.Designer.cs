namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	internal partial class ValueTypeEditor
	{
		private System.ComponentModel.IContainer components;
		private FieldsEditor _fieldsEditor;
		private System.Windows.Forms.BindingSource _valueTypeBindingSource;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.TextEdit _valueTypeNameTextBox;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private System.Windows.Forms.Panel _topLayoutPanel;
		private GroupNameEditor _groupNameComboBox;
		private DevExpress.XtraEditors.LabelControl label2;
		private UniqueConstraintEditor _ucEditor;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private DevExpress.XtraEditors.SimpleButton _locateElementInProjectExplorerButton;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private DevExpress.XtraEditors.LabelControl _selectLabel;
		private DevExpress.XtraTab.XtraTabControl _editorTabs;
		private DevExpress.XtraTab.XtraTabPage _fieldsTab;
		private DevExpress.XtraTab.XtraTabPage _codeGenInfoTab;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
			this._ucEditor = new UniqueConstraintEditor();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._fieldsEditor = new FieldsEditor();
			this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
			this._codeGenerationInfoEditor = new CodeGeneratorInfoEditor();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this._valueTypeNameTextBox = new DevExpress.XtraEditors.TextEdit();
			this._valueTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._locateElementInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._groupNameComboBox = new GroupNameEditor();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new DevExpress.XtraEditors.LabelControl();
			this._editorTabs = new DevExpress.XtraTab.XtraTabControl();
			this._fieldsTab = new DevExpress.XtraTab.XtraTabPage();
			this._codeGenInfoTab = new DevExpress.XtraTab.XtraTabPage();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._valueTypeNameTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._valueTypeBindingSource)).BeginInit();
			this._topLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).BeginInit();
			this._editorTabs.SuspendLayout();
			this._fieldsTab.SuspendLayout();
			this._codeGenInfoTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBox2.Appearance.Options.UseBackColor = true;
			this.groupBox2.Controls.Add(this._ucEditor);
			this.groupBox2.Location = new System.Drawing.Point(3, 329);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(605, 137);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.Text = "Unique constraints";
			// 
			// _ucEditor
			// 
			this._ucEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ucEditor.Location = new System.Drawing.Point(2, 20);
			this._ucEditor.Name = "_ucEditor";
			this._ucEditor.Size = new System.Drawing.Size(601, 115);
			this._ucEditor.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Appearance.Options.UseBackColor = true;
			this.groupBox1.Controls.Add(this._fieldsEditor);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(605, 320);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "Fields";
			// 
			// _fieldsEditor
			// 
			this._fieldsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fieldsEditor.Location = new System.Drawing.Point(2, 20);
			this._fieldsEditor.Name = "_fieldsEditor";
			this._fieldsEditor.Size = new System.Drawing.Size(601, 298);
			this._fieldsEditor.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox3.Location = new System.Drawing.Point(3, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(605, 463);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(2, 20);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(601, 441);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Value type name";
			// 
			// _valueTypeNameTextBox
			// 
			this._valueTypeNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._valueTypeNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._valueTypeBindingSource, "Name", true));
			this._valueTypeNameTextBox.Location = new System.Drawing.Point(102, 7);
			this._valueTypeNameTextBox.Name = "_valueTypeNameTextBox";
			this._valueTypeNameTextBox.Size = new System.Drawing.Size(476, 20);
			this._valueTypeNameTextBox.TabIndex = 0;
			// 
			// _valueTypeBindingSource
			// 
			this._valueTypeBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.ValueTypeDefinition);
			// 
			// _topLayoutPanel
			// 
			this._topLayoutPanel.Controls.Add(this._locateElementInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._groupNameComboBox);
			this._topLayoutPanel.Controls.Add(this._valueTypeNameTextBox);
			this._topLayoutPanel.Controls.Add(this.label2);
			this._topLayoutPanel.Controls.Add(this.label1);
			this._topLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._topLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._topLayoutPanel.Name = "_topLayoutPanel";
			this._topLayoutPanel.Size = new System.Drawing.Size(617, 57);
			this._topLayoutPanel.TabIndex = 0;
			// 
			// _locateElementInProjectExplorerButton
			// 
			this._locateElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateElementInProjectExplorerButton.Image = global::SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(584, 7);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateElementInProjectExplorerButton.TabIndex = 4;
			this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Value Type in Project Explorer");
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this._valueTypeBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(102, 32);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.SelectedValue = "";
			this._groupNameComboBox.Size = new System.Drawing.Size(510, 20);
			this._groupNameComboBox.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 34);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Group name";
			// 
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			this._mainErrorProvider.DataSource = this._valueTypeBindingSource;
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.Location = new System.Drawing.Point(163, 241);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(237, 13);
			this._selectLabel.TabIndex = 2;
			this._selectLabel.Text = "Please select a Value Type in the Project Explorer";
			// 
			// _editorTabs
			// 
			this._editorTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editorTabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
			this._editorTabs.Location = new System.Drawing.Point(0, 57);
			this._editorTabs.Name = "_editorTabs";
			this._editorTabs.SelectedTabPage = this._fieldsTab;
			this._editorTabs.Size = new System.Drawing.Size(617, 497);
			this._editorTabs.TabIndex = 3;
			this._editorTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this._fieldsTab,
			this._codeGenInfoTab});
			// 
			// _fieldsTab
			// 
			this._fieldsTab.Controls.Add(this.groupBox1);
			this._fieldsTab.Controls.Add(this.groupBox2);
			this._fieldsTab.Name = "_fieldsTab";
			this._fieldsTab.Size = new System.Drawing.Size(611, 469);
			this._fieldsTab.Text = "F&ields";
			// 
			// _codeGenInfoTab
			// 
			this._codeGenInfoTab.Controls.Add(this.groupBox3);
			this._codeGenInfoTab.Name = "_codeGenInfoTab";
			this._codeGenInfoTab.Size = new System.Drawing.Size(611, 469);
			this._codeGenInfoTab.Text = "&Code generation info";
			// 
			// ValueTypeEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CausesValidation = false;
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._selectLabel);
			this.Controls.Add(this._topLayoutPanel);
			this.Name = "ValueTypeEditor";
			this.Size = new System.Drawing.Size(617, 554);
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._valueTypeNameTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._valueTypeBindingSource)).EndInit();
			this._topLayoutPanel.ResumeLayout(false);
			this._topLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).EndInit();
			this._editorTabs.ResumeLayout(false);
			this._fieldsTab.ResumeLayout(false);
			this._codeGenInfoTab.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
