namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	partial class TypedListEditor
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel _topLayoutPanel;
		private GroupNameEditor _groupNameComboBox;
		private DevExpress.XtraEditors.TextEdit _typedListNameTextBox;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label1;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private System.Windows.Forms.BindingSource _typedListBindingSource;
		private TypedListEntitySelector _entitySelector;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private TypedListRelationshipsEditor _relationshipsEditor;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private TypedListFieldsEditor _fieldsEditor;
		private DevExpress.XtraEditors.GroupControl groupBox4;
		private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private DevExpress.XtraEditors.SimpleButton _locateElementInProjectExplorerButton;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private DevExpress.XtraEditors.LabelControl _selectLabel;
		private DevExpress.XtraTab.XtraTabControl _editorTabs;
		private DevExpress.XtraTab.XtraTabPage _entitiesTab;
		private DevExpress.XtraTab.XtraTabPage _relationshipsTab;
		private DevExpress.XtraTab.XtraTabPage _fieldsTab;
		private DevExpress.XtraTab.XtraTabPage _codeGenInfoTab;

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TypedListEditor));
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._locateElementInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._groupNameComboBox = new GroupNameEditor();
			this._typedListBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._typedListNameTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._entitySelector = new TypedListEntitySelector();
			this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
			this._relationshipsEditor = new TypedListRelationshipsEditor();
			this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
			this._fieldsEditor = new TypedListFieldsEditor();
			this.groupBox4 = new DevExpress.XtraEditors.GroupControl();
			this._codeGenerationInfoEditor = new CodeGeneratorInfoEditor();
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new DevExpress.XtraEditors.LabelControl();
			this._editorTabs = new DevExpress.XtraTab.XtraTabControl();
			this._entitiesTab = new DevExpress.XtraTab.XtraTabPage();
			this._relationshipsTab = new DevExpress.XtraTab.XtraTabPage();
			this._fieldsTab = new DevExpress.XtraTab.XtraTabPage();
			this._codeGenInfoTab = new DevExpress.XtraTab.XtraTabPage();
			this._topLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._typedListBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._typedListNameTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox4)).BeginInit();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).BeginInit();
			this._editorTabs.SuspendLayout();
			this._entitiesTab.SuspendLayout();
			this._relationshipsTab.SuspendLayout();
			this._fieldsTab.SuspendLayout();
			this._codeGenInfoTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// _topLayoutPanel
			// 
			this._topLayoutPanel.Controls.Add(this._locateElementInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._groupNameComboBox);
			this._topLayoutPanel.Controls.Add(this._typedListNameTextBox);
			this._topLayoutPanel.Controls.Add(this.label2);
			this._topLayoutPanel.Controls.Add(this.label1);
			this._topLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._topLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._topLayoutPanel.Name = "_topLayoutPanel";
			this._topLayoutPanel.Size = new System.Drawing.Size(612, 57);
			this._topLayoutPanel.TabIndex = 1;
			// 
			// _locateElementInProjectExplorerButton
			// 
			this._locateElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateElementInProjectExplorerButton.Image = global::SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(579, 7);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateElementInProjectExplorerButton.TabIndex = 4;
			this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Typed List in Project Explorer");
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this._typedListBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(104, 31);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.SelectedValue = "";
			this._groupNameComboBox.Size = new System.Drawing.Size(503, 20);
			this._groupNameComboBox.TabIndex = 1;
			// 
			// _typedListBindingSource
			// 
			this._typedListBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.TypedLists.TypedListDefinition);
			// 
			// _typedListNameTextBox
			// 
			this._typedListNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._typedListNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typedListBindingSource, "Name", true));
			this._typedListNameTextBox.Location = new System.Drawing.Point(104, 7);
			this._typedListNameTextBox.Name = "_typedListNameTextBox";
			this._typedListNameTextBox.Size = new System.Drawing.Size(469, 20);
			this._typedListNameTextBox.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Group name";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(78, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Typed List name";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this._entitySelector);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(600, 479);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.Text = "Entity selection to base this Typed List on";
			// 
			// _entitySelector
			// 
			this._entitySelector.Dock = System.Windows.Forms.DockStyle.Fill;
			this._entitySelector.Location = new System.Drawing.Point(2, 21);
			this._entitySelector.Name = "_entitySelector";
			this._entitySelector.Size = new System.Drawing.Size(596, 456);
			this._entitySelector.TabIndex = 0;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this._relationshipsEditor);
			this.groupBox2.Location = new System.Drawing.Point(3, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(600, 479);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.Text = "Relationships to base this Typed List on";
			// 
			// _relationshipsEditor
			// 
			this._relationshipsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._relationshipsEditor.Location = new System.Drawing.Point(2, 21);
			this._relationshipsEditor.Name = "_relationshipsEditor";
			this._relationshipsEditor.Size = new System.Drawing.Size(596, 456);
			this._relationshipsEditor.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this._fieldsEditor);
			this.groupBox3.Location = new System.Drawing.Point(3, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(600, 479);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.Text = "Typed List fields mapped onto entity fields";
			// 
			// _fieldsEditor
			// 
			this._fieldsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fieldsEditor.Location = new System.Drawing.Point(2, 21);
			this._fieldsEditor.Name = "_fieldsEditor";
			this._fieldsEditor.Size = new System.Drawing.Size(596, 456);
			this._fieldsEditor.TabIndex = 0;
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox4.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox4.Location = new System.Drawing.Point(3, 3);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(600, 479);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(2, 21);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(596, 456);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			this._mainErrorProvider.DataSource = this._typedListBindingSource;
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this._selectLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this._selectLabel.Location = new System.Drawing.Point(151, 249);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(310, 73);
			this._selectLabel.TabIndex = 3;
			this._selectLabel.Text = "Please select a Typed List in the Project Explorer";
			// 
			// _editorTabs
			// 
			this._editorTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editorTabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
			this._editorTabs.Location = new System.Drawing.Point(0, 57);
			this._editorTabs.Name = "_editorTabs";
			this._editorTabs.SelectedTabPage = this._entitiesTab;
			this._editorTabs.Size = new System.Drawing.Size(612, 513);
			this._editorTabs.TabIndex = 4;
			this._editorTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this._entitiesTab,
			this._relationshipsTab,
			this._fieldsTab,
			this._codeGenInfoTab});
			// 
			// _entitiesTab
			// 
			this._entitiesTab.Controls.Add(this.groupBox1);
			this._entitiesTab.Name = "_entitiesTab";
			this._entitiesTab.Size = new System.Drawing.Size(606, 485);
			this._entitiesTab.Text = "Entities";
			// 
			// _relationshipsTab
			// 
			this._relationshipsTab.Controls.Add(this.groupBox2);
			this._relationshipsTab.Name = "_relationshipsTab";
			this._relationshipsTab.Size = new System.Drawing.Size(606, 485);
			this._relationshipsTab.Text = "Relationships";
			// 
			// _fieldsTab
			// 
			this._fieldsTab.Controls.Add(this.groupBox3);
			this._fieldsTab.Name = "_fieldsTab";
			this._fieldsTab.Size = new System.Drawing.Size(606, 485);
			this._fieldsTab.Text = "Fields";
			// 
			// _codeGenInfoTab
			// 
			this._codeGenInfoTab.Controls.Add(this.groupBox4);
			this._codeGenInfoTab.Name = "_codeGenInfoTab";
			this._codeGenInfoTab.Size = new System.Drawing.Size(606, 485);
			this._codeGenInfoTab.Text = "Code gen. info";
			// 
			// TypedListEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(612, 570);
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._topLayoutPanel);
			this.Controls.Add(this._selectLabel);
			this.Name = "TypedListEditor";
			this.Text = "TypedListEditor";
			this._topLayoutPanel.ResumeLayout(false);
			this._topLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._typedListBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._typedListNameTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox4)).EndInit();
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).EndInit();
			this._editorTabs.ResumeLayout(false);
			this._entitiesTab.ResumeLayout(false);
			this._relationshipsTab.ResumeLayout(false);
			this._fieldsTab.ResumeLayout(false);
			this._codeGenInfoTab.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
