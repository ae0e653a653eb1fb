namespace SD.GalbeRa.Gui.Forms.ModelEditors
{
	internal partial class TypedViewEditor
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.BindingSource _typedViewBindingSource;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private System.Windows.Forms.Panel _topLayoutPanel;
		private SD.GalbeRa.Gui.Controls.GroupNameEditor _groupNameComboBox;
		private System.Windows.Forms.TextBox _typedViewNameTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private Janus.Windows.UI.Tab.UITab _editorTabs;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
		private System.Windows.Forms.GroupBox groupBox1;
		private SD.GalbeRa.Gui.Controls.FieldsEditor _fieldsEditor;
		private System.Windows.Forms.ImageList _tabIcons;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage2;
		private SD.GalbeRa.Gui.Controls.GroupableModelElementMappingsEditor _typedViewMappingsEditor;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage3;
		private System.Windows.Forms.GroupBox groupBox3;
		private SD.GalbeRa.Gui.Controls.CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private System.Windows.Forms.Button _locateElementInProjectExplorerButton;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private System.Windows.Forms.Label _selectLabel;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TypedViewEditor));
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._typedViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._locateElementInProjectExplorerButton = new System.Windows.Forms.Button();
			this._groupNameComboBox = new SD.GalbeRa.Gui.Controls.GroupNameEditor();
			this._typedViewNameTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._editorTabs = new Janus.Windows.UI.Tab.UITab();
			this._tabIcons = new System.Windows.Forms.ImageList(this.components);
			this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._fieldsEditor = new SD.GalbeRa.Gui.Controls.FieldsEditor();
			this.uiTabPage2 = new Janus.Windows.UI.Tab.UITabPage();
			this._typedViewMappingsEditor = new SD.GalbeRa.Gui.Controls.GroupableModelElementMappingsEditor();
			this.uiTabPage3 = new Janus.Windows.UI.Tab.UITabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this._codeGenerationInfoEditor = new SD.GalbeRa.Gui.Controls.CodeGeneratorInfoEditor();
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._typedViewBindingSource)).BeginInit();
			this._topLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).BeginInit();
			this._editorTabs.SuspendLayout();
			this.uiTabPage1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.uiTabPage2.SuspendLayout();
			this.uiTabPage3.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			this._mainErrorProvider.DataSource = this._typedViewBindingSource;
			// 
			// _typedViewBindingSource
			// 
			this._typedViewBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.TypedViews.TypedViewDefinition);
			// 
			// _topLayoutPanel
			// 
			this._topLayoutPanel.Controls.Add(this._locateElementInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._groupNameComboBox);
			this._topLayoutPanel.Controls.Add(this._typedViewNameTextBox);
			this._topLayoutPanel.Controls.Add(this.label2);
			this._topLayoutPanel.Controls.Add(this.label1);
			this._topLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._topLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._topLayoutPanel.Name = "_topLayoutPanel";
			this._topLayoutPanel.Size = new System.Drawing.Size(631, 57);
			this._topLayoutPanel.TabIndex = 1;
			// 
			// _locateElementInProjectExplorerButton
			// 
			this._locateElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateElementInProjectExplorerButton.Image = global::SD.GalbeRa.Gui.Properties.Resources.LookupProjectExplorerIcon_v4;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(600, 5);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 23);
			this._locateElementInProjectExplorerButton.TabIndex = 4;
			this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Typed View in Project Explorer");
			this._locateElementInProjectExplorerButton.UseVisualStyleBackColor = true;
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typedViewBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(112, 30);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.Size = new System.Drawing.Size(516, 20);
			this._groupNameComboBox.Sorted = true;
			this._groupNameComboBox.TabIndex = 1;
			// 
			// _typedViewNameTextBox
			// 
			this._typedViewNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._typedViewNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typedViewBindingSource, "Name", true));
			this._typedViewNameTextBox.Location = new System.Drawing.Point(112, 7);
			this._typedViewNameTextBox.Name = "_typedViewNameTextBox";
			this._typedViewNameTextBox.Size = new System.Drawing.Size(486, 20);
			this._typedViewNameTextBox.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 34);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Group name";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(92, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Typed View name";
			// 
			// _editorTabs
			// 
			this._editorTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editorTabs.ImageList = this._tabIcons;
			this._editorTabs.Location = new System.Drawing.Point(0, 57);
			this._editorTabs.Name = "_editorTabs";
			this._editorTabs.PageBorder = Janus.Windows.UI.Tab.PageBorder.None;
			this._editorTabs.PanelFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.PanelFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Solid;
			this._editorTabs.ShowFocusRectangle = false;
			this._editorTabs.Size = new System.Drawing.Size(631, 543);
			this._editorTabs.TabIndex = 2;
			this._editorTabs.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
			this.uiTabPage1,
			this.uiTabPage2,
			this.uiTabPage3});
			this._editorTabs.TabsStateStyles.FormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabsStateStyles.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Solid;
			this._editorTabs.TabsStateStyles.HotFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabsStateStyles.HotFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._editorTabs.TabsStateStyles.PressedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
			this._editorTabs.TabsStateStyles.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._editorTabs.TabsStateStyles.SelectedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
			this._editorTabs.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Bottom;
			this._editorTabs.TabStripFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabStripFormatStyle.BackColorGradient = System.Drawing.SystemColors.ControlLightLight;
			this._editorTabs.TabStripFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._editorTabs.UseThemes = false;
			this._editorTabs.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2003;
			// 
			// _tabIcons
			// 
			this._tabIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_tabIcons.ImageStream")));
			this._tabIcons.TransparentColor = System.Drawing.Color.Transparent;
			this._tabIcons.Images.SetKeyName(0, "EntityFieldsIcon_v3.png");
			this._tabIcons.Images.SetKeyName(1, "CodeGenerationConfigIcon_v3.png");
			// 
			// uiTabPage1
			// 
			this.uiTabPage1.Controls.Add(this.groupBox1);
			this.uiTabPage1.ImageIndex = 0;
			this.uiTabPage1.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage1.Name = "uiTabPage1";
			this.uiTabPage1.Size = new System.Drawing.Size(631, 520);
			this.uiTabPage1.TabStop = true;
			this.uiTabPage1.Text = "F&ields";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this._fieldsEditor);
			this.groupBox1.Location = new System.Drawing.Point(1, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(629, 517);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Fields";
			// 
			// _fieldsEditor
			// 
			this._fieldsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fieldsEditor.Location = new System.Drawing.Point(3, 16);
			this._fieldsEditor.Name = "_fieldsEditor";
			this._fieldsEditor.Size = new System.Drawing.Size(623, 498);
			this._fieldsEditor.TabIndex = 0;
			// 
			// uiTabPage2
			// 
			this.uiTabPage2.Controls.Add(this._typedViewMappingsEditor);
			this.uiTabPage2.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage2.Name = "uiTabPage2";
			this.uiTabPage2.Size = new System.Drawing.Size(631, 520);
			this.uiTabPage2.TabStop = true;
			this.uiTabPage2.Text = "Field &mappings";
			// 
			// _typedViewMappingsEditor
			// 
			this._typedViewMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._typedViewMappingsEditor.Location = new System.Drawing.Point(3, 3);
			this._typedViewMappingsEditor.Name = "_typedViewMappingsEditor";
			this._typedViewMappingsEditor.Size = new System.Drawing.Size(625, 514);
			this._typedViewMappingsEditor.TabIndex = 1;
			// 
			// uiTabPage3
			// 
			this.uiTabPage3.Controls.Add(this.groupBox3);
			this.uiTabPage3.ImageIndex = 1;
			this.uiTabPage3.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage3.Name = "uiTabPage3";
			this.uiTabPage3.Size = new System.Drawing.Size(631, 520);
			this.uiTabPage3.TabStop = true;
			this.uiTabPage3.Text = "&Code gen. info";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox3.Location = new System.Drawing.Point(1, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(629, 517);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(3, 16);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(623, 498);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.AutoSize = true;
			this._selectLabel.Location = new System.Drawing.Point(193, 249);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(244, 13);
			this._selectLabel.TabIndex = 1;
			this._selectLabel.Text = "Please select a Typed View in the Project Explorer";
			// 
			// TypedViewEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(631, 600);
			this.Controls.Add(this._selectLabel);
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._topLayoutPanel);
			this.Icon = global::SD.GalbeRa.Gui.Properties.Resources.SpecificTypedViewEditorIcon;
			this.Name = "TypedViewEditor";
			this.Text = "TypedViewEditor";
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._typedViewBindingSource)).EndInit();
			this._topLayoutPanel.ResumeLayout(false);
			this._topLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).EndInit();
			this._editorTabs.ResumeLayout(false);
			this.uiTabPage1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.uiTabPage2.ResumeLayout(false);
			this.uiTabPage3.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
