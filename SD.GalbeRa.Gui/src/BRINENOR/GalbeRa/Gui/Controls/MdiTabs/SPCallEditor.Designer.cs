namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	partial class SPCallEditor : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private FieldsEditor _parametersEditor;
		private SD.GalbeRa.Gui.Controls.GroupableModelElementMappingsEditor _spCallMappingsEditor;
		private System.Windows.Forms.Panel _topLayoutPanel;
		private GroupNameEditor _groupNameComboBox;
		private System.Windows.Forms.BindingSource _spCallBindingSource;
		private DevExpress.XtraEditors.TextEdit _spCallNameTextBox;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private DevExpress.XtraEditors.SimpleButton _locateElementInProjectExplorerButton;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private DevExpress.XtraEditors.LabelControl _selectLabel;
		private DevExpress.XtraTab.XtraTabControl _editorTabs;
		private DevExpress.XtraTab.XtraTabPage _parametersTab;
		private DevExpress.XtraTab.XtraTabPage _mappingsTab;
		private DevExpress.XtraTab.XtraTabPage _codeGenInfoTab;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				var controller = SD.GalbeRa.Gui.Classes.GuiStateSingleton.GetInstance().ProjectController;
				if(controller != null)
				{
					controller.SPCallDefinitionChanged -= this.controller_SPCallDefinitionChanged;
					controller.SPCallDefinitionRemoved -= this.controller_SPCallDefinitionRemoved;
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void _locateElementInProjectExplorerButton_Click(object sender, System.EventArgs e)
		{
			SD.GalbeRa.Gui.Classes.GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedSPCall);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._spCallBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._locateElementInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._groupNameComboBox = new GroupNameEditor();
			this._spCallNameTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._parametersEditor = new FieldsEditor();
			this._spCallMappingsEditor = new SD.GalbeRa.Gui.Controls.GroupableModelElementMappingsEditor();
			this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
			this._codeGenerationInfoEditor = new SD.GalbeRa.Gui.Controls.CodeGeneratorInfoEditor();
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new DevExpress.XtraEditors.LabelControl();
			this._editorTabs = new DevExpress.XtraTab.XtraTabControl();
			this._parametersTab = new DevExpress.XtraTab.XtraTabPage();
			this._mappingsTab = new DevExpress.XtraTab.XtraTabPage();
			this._codeGenInfoTab = new DevExpress.XtraTab.XtraTabPage();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._spCallBindingSource)).BeginInit();
			this._topLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._spCallNameTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).BeginInit();
			this._editorTabs.SuspendLayout();
			this._parametersTab.SuspendLayout();
			this._mappingsTab.SuspendLayout();
			this._codeGenInfoTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			this._mainErrorProvider.DataSource = this._spCallBindingSource;
			// 
			// _spCallBindingSource
			// 
			this._spCallBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.StoredProcedureCalls.SPCallDefinition);
			// 
			// _topLayoutPanel
			// 
			this._topLayoutPanel.Controls.Add(this._locateElementInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._groupNameComboBox);
			this._topLayoutPanel.Controls.Add(this._spCallNameTextBox);
			this._topLayoutPanel.Controls.Add(this.label2);
			this._topLayoutPanel.Controls.Add(this.label1);
			this._topLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._topLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._topLayoutPanel.Name = "_topLayoutPanel";
			this._topLayoutPanel.Size = new System.Drawing.Size(639, 57);
			this._topLayoutPanel.TabIndex = 3;
			// 
			// _locateElementInProjectExplorerButton
			// 
			this._locateElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this._locateElementInProjectExplorerButton.Image = global::SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(606, 7);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateElementInProjectExplorerButton.TabIndex = 3;
			this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Stored Procedure Call in Project Explorer");
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this._spCallBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(154, 30);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.SelectedValue = "";
			this._groupNameComboBox.Size = new System.Drawing.Size(480, 20);
			this._groupNameComboBox.TabIndex = 1;
			// 
			// _spCallNameTextBox
			// 
			this._spCallNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._spCallNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._spCallBindingSource, "Name", true));
			this._spCallNameTextBox.Location = new System.Drawing.Point(154, 7);
			this._spCallNameTextBox.Name = "_spCallNameTextBox";
			this._spCallNameTextBox.Size = new System.Drawing.Size(448, 20);
			this._spCallNameTextBox.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Group name";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Stored Procedure Call  name";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Appearance.Options.UseBackColor = true;
			this.groupBox1.Controls.Add(this._parametersEditor);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(627, 510);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "Parameters";
			// 
			// _parametersEditor
			// 
			this._parametersEditor.CanAddFields = false;
			this._parametersEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._parametersEditor.Location = new System.Drawing.Point(2, 20);
			this._parametersEditor.Name = "_parametersEditor";
			this._parametersEditor.Size = new System.Drawing.Size(623, 488);
			this._parametersEditor.TabIndex = 0;
			// 
			// _spCallMappingsEditor
			// 
			this._spCallMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this._spCallMappingsEditor.GroupBoxCaption = "Parameter mappings per database type";
			this._spCallMappingsEditor.Location = new System.Drawing.Point(3, 3);
			this._spCallMappingsEditor.Name = "_spCallMappingsEditor";
			this._spCallMappingsEditor.Size = new System.Drawing.Size(627, 510);
			this._spCallMappingsEditor.TabIndex = 1;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox3.Location = new System.Drawing.Point(3, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(627, 510);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(2, 20);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(623, 488);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.Location = new System.Drawing.Point(140, 264);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(288, 13);
			this._selectLabel.TabIndex = 5;
			this._selectLabel.Text = "Please select a Stored Procedure Call in the Project Explorer";
			// 
			// _editorTabs
			// 
			this._editorTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editorTabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
			this._editorTabs.Location = new System.Drawing.Point(0, 57);
			this._editorTabs.Name = "_editorTabs";
			this._editorTabs.SelectedTabPage = this._parametersTab;
			this._editorTabs.Size = new System.Drawing.Size(639, 544);
			this._editorTabs.TabIndex = 6;
			this._editorTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._parametersTab,
            this._mappingsTab,
            this._codeGenInfoTab});
			// 
			// _parametersTab
			// 
			this._parametersTab.Controls.Add(this.groupBox1);
			this._parametersTab.Name = "_parametersTab";
			this._parametersTab.Size = new System.Drawing.Size(633, 516);
			this._parametersTab.Text = "P&arameters";
			// 
			// _mappingsTab
			// 
			this._mappingsTab.Controls.Add(this._spCallMappingsEditor);
			this._mappingsTab.Name = "_mappingsTab";
			this._mappingsTab.Size = new System.Drawing.Size(633, 516);
			this._mappingsTab.Text = "Parameter &mappings";
			// 
			// _codeGenInfoTab
			// 
			this._codeGenInfoTab.Controls.Add(this.groupBox3);
			this._codeGenInfoTab.Name = "_codeGenInfoTab";
			this._codeGenInfoTab.Size = new System.Drawing.Size(633, 516);
			this._codeGenInfoTab.Text = "&Code generation info";
			// 
			// SPCallEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._selectLabel);
			this.Controls.Add(this._topLayoutPanel);
			this.Name = "SPCallEditor";
			this.Size = new System.Drawing.Size(639, 601);
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._spCallBindingSource)).EndInit();
			this._topLayoutPanel.ResumeLayout(false);
			this._topLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._spCallNameTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).EndInit();
			this._editorTabs.ResumeLayout(false);
			this._parametersTab.ResumeLayout(false);
			this._mappingsTab.ResumeLayout(false);
			this._codeGenInfoTab.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
