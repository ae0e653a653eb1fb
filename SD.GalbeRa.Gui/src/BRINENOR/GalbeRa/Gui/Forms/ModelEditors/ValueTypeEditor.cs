/*
 * A Windows Forms MDI child that edits one value type definition. It binds the definition's name
 * and group name through a BindingSource and passes the definition to a fields editor, a unique
 * constraint editor and a code generation info editor. It has two modes. Built with a definition,
 * it stays on that definition and its title follows the type name. Built with only a title, it
 * shows a select label until EditValueType supplies a definition. OnLoad subscribes to the project
 * controller's value type events and binds the UI, and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.GalbeRa.ApplicationCore;
using BRINENOR.GalbeRa.ApplicationCore.EntityModel;
using BRINENOR.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.GalbeRa.Gui.Classes;
using BRINENOR.GalbeRa.Gui.Controls;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace BRINENOR.GalbeRa.Gui.Forms.ModelEditors
{
	/// <summary>
	/// Editor form to edit Entity value type definition. 
	/// </summary>
	internal class ValueTypeEditor : Form
	{
		#region Class Member Declarations
		/// <summary>
		/// The definition being shown. In general mode it is null until EditValueType runs, and it
		/// becomes null again when the definition is removed from the project.
		/// </summary>
		private ValueTypeDefinition _editedValueType;
		/// <summary>
		/// Set once in the constructor and never changed. When true, EditValueType throws and
		/// removal events are ignored.
		/// </summary>
		private bool _inSpecificValueTypeMode;
		private IContainer components;
		private FieldsEditor _fieldsEditor;
		private BindingSource _valueTypeBindingSource;
		private Janus.Windows.UI.Tab.UITab _editorTabs;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
		private Label label1;
		private TextBox _valueTypeNameTextBox;
		private GroupBox groupBox1;
		private Panel _topLayoutPanel;
		private ImageList _tabIcons;
		private GroupNameEditor _groupNameComboBox;
		private Label label2;
		private UniqueConstraintEditor _ucEditor;
		private GroupBox groupBox2;
		private ErrorProvider _mainErrorProvider;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage2;
		private GroupBox groupBox3;
		private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private Button _locateElementInProjectExplorerButton;
		private ToolTip _mainTooltip;
		private Label _selectLabel;
		#endregion


		/// <summary>
		/// CTor, use this if the ValueTypeEditor is not interested in a specific value type definition
		/// </summary>
		/// <param name="title">The window title.</param>
		internal ValueTypeEditor(string title)
			: this(null)
		{
			// Runs after the chained constructor, so this title and the general icon replace the
			// designer's text and SpecificValueTypeEditorIcon.
			this.Text = title;
			this.Icon = Properties.Resources.GeneralValueTypeEditorIcon;
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="toEdit">value type definition to edit</param>
		internal ValueTypeEditor(ValueTypeDefinition toEdit)
		{
			InitializeComponent();
			_editedValueType = toEdit;

			_mainErrorProvider.SetIconAlignment(_valueTypeNameTextBox, ErrorIconAlignment.MiddleLeft);
			_mainErrorProvider.SetIconAlignment(_groupNameComboBox, ErrorIconAlignment.MiddleLeft);

			// A null argument, which happens when called from the title constructor, selects
			// general mode.
			_inSpecificValueTypeMode = (_editedValueType != null);
			if(_inSpecificValueTypeMode)
			{
				// Only in specific mode does the window title track the definition's TypeName.
				// General mode keeps the title passed in.
				this.DataBindings.Add("Text", _valueTypeBindingSource, "TypeName", true);
			}
			// With no definition, the editors and top panel are hidden and only the select label
			// shows.
			ShowHideControls(_inSpecificValueTypeMode);
		}


		/// <summary>
		/// Edits the value type specified. Can only be used if the value type editor wasn't constructed with a value type definition, which also
		/// means it isn't in specific value type mode
		/// </summary>
		/// <param name="toEdit">To edit.</param>
		/// <exception cref="System.InvalidOperationException">The value type editor is in specific value type mode, can't be set to edit another value type.</exception>
		internal void EditValueType(ValueTypeDefinition toEdit)
		{
			if(_inSpecificValueTypeMode)
			{
				throw new InvalidOperationException("The value type editor is in specific value type mode, can't be set to edit another value type.");
			}
			// A null argument leaves the current definition and visibility unchanged.
			if(toEdit == null)
			{
				return;
			}
			_editedValueType = toEdit;
			// Binding here covers a form that is already loaded. If this is called before load,
			// OnLoad binds the same definition again.
			this.ShowHideControls(true);
			BindValueTypeToUI();
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Load"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ProjectController projController = GuiStateSingleton.GetInstance().ProjectController;
			// These handlers stay attached until Dispose removes them.
			projController.ValueTypeDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_ValueTypeDefinitionChanged);
			projController.ValueTypeDefinitionRemoved += new EventHandler<ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(controller_ValueTypeDefinitionRemoved);
			// In general mode with no definition yet, this returns without binding anything.
			BindValueTypeToUI();
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Closing"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing is never cancelled here. Validation errors left on the definition are
			// cleared so they do not persist after the editor is gone.
			e.Cancel = false;
			if(_editedValueType != null)
			{
				// remove validation errors still present
				_editedValueType.ClearErrors();
			}
			base.OnClosing(e);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Close"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnClosed(EventArgs e)
		{
			// Requires the form to be shown as an MDI child of MainWindow, which is told about the
			// closed child before the base handler runs.
			MainWindow mdiParent = ((MainWindow)this.MdiParent);
			mdiParent.OnMdiChildClosed(this);
			base.OnClosed(e);
		}


		/// <summary>
		/// Shows/hides the controls based on the enable parameter
		/// </summary>
		/// <param name="enable">if false, all controls except the select label are hidden, if true, labels are hidden, editors are shown</param>
		private void ShowHideControls(bool enable)
		{
			// The select label is visible exactly when the editors are hidden.
			_selectLabel.Visible = !enable;
			_editorTabs.Visible = enable;
			_topLayoutPanel.Visible = enable;
		}


		/// <summary>
		/// Binds the value type to UI.
		/// </summary>
		private void BindValueTypeToUI()
		{
			// Nothing is unbound when the definition is null. Controls keep their old data, and
			// callers hide them with ShowHideControls.
			if(_editedValueType == null)
			{
				return;
			}
			_fieldsEditor.BindData(_editedValueType);
			// Setting the DataSource pushes the definition into the name box, the group name box
			// and the error provider, and in specific mode into the title binding.
			_valueTypeBindingSource.DataSource = _editedValueType;

			// we have to set the value type to filter out, otherwise the direct inheritance 
			// can get the same value type as is edited. This is a circular reference.
			_fieldsEditor.ValueTypeDefinitionToFilterOut = _editedValueType;
			_ucEditor.BindData(_editedValueType);
			this.RefreshCodeGenerationInfoEditor();
		}


		/// <summary>
		/// Refreshes the code generation information editor with for the element edited
		/// </summary>
		private void RefreshCodeGenerationInfoEditor()
		{
			if(_editedValueType == null)
			{
				return;
			}
			// The list holds the definition first, then its fields ordered by name with the
			// application's name comparer. A definition with two fields gives a three-element
			// list.
			var toEdit = new List<ApplicationCore.Interfaces.IOutputSettingValuesTarget> { _editedValueType };
			toEdit.AddRange(_editedValueType.GetAllFieldsInElement(false).OrderBy(f => f.Name, ApplicationUtils.GetNameOrderingComparer()).Cast<ApplicationCore.Interfaces.IOutputSettingValuesTarget>());
			_codeGenerationInfoEditor.RefreshElements(toEdit);
		}

		/// <summary>
		/// Handles the ValueTypeDefinitionRemoved event of the controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="BRINENOR.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs&lt;ValueTypeDefinition&gt;" /> instance containing the event data.</param>
		private void controller_ValueTypeDefinitionRemoved(object sender, BRINENOR.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ValueTypeDefinition> e)
		{
			// In specific mode the editor stays on its definition even after removal.
			if(_inSpecificValueTypeMode)
			{
				return;
			}
			if(e.InvolvedElement == _editedValueType)
			{
				// Clearing the field first makes BindValueTypeToUI return early. Hiding the
				// controls then brings back the select label.
				_editedValueType = null;
				BindValueTypeToUI();
				ShowHideControls(false);
			}
		}


		/// <summary>
		/// Handles the ValueTypeDefinitionChanged event of the controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The e.</param>
		private void controller_ValueTypeDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// The event's element is not checked. Adding or removing on any value type definition
			// refreshes this editor's code generation list, and other change types are ignored.
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.ElementAdded:
				case GroupableModelElementChangeType.ElementRemoved:
					this.RefreshCodeGenerationInfoEditor();
					break;
				default:
					break;
			}
		}


		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Removing with newly created delegates still works, because delegate equality
				// compares target and method.
				ProjectController projController = GuiStateSingleton.GetInstance().ProjectController;
				if(projController != null)
				{
					projController.ValueTypeDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_ValueTypeDefinitionChanged);
					projController.ValueTypeDefinitionRemoved -= new EventHandler<ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(controller_ValueTypeDefinitionRemoved);
				}
			}
			base.Dispose(disposing);
		}

		private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			// The button sits in the top panel, which is hidden whenever no definition is bound.
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedValueType);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueTypeEditor));
			this._editorTabs = new Janus.Windows.UI.Tab.UITab();
			this._tabIcons = new System.Windows.Forms.ImageList(this.components);
			this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this._ucEditor = new BRINENOR.GalbeRa.Gui.Controls.UniqueConstraintEditor();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._fieldsEditor = new BRINENOR.GalbeRa.Gui.Controls.FieldsEditor();
			this.uiTabPage2 = new Janus.Windows.UI.Tab.UITabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this._codeGenerationInfoEditor = new BRINENOR.GalbeRa.Gui.Controls.CodeGeneratorInfoEditor();
			this.label1 = new System.Windows.Forms.Label();
			this._valueTypeNameTextBox = new System.Windows.Forms.TextBox();
			this._valueTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._locateElementInProjectExplorerButton = new System.Windows.Forms.Button();
			this._groupNameComboBox = new BRINENOR.GalbeRa.Gui.Controls.GroupNameEditor();
			this.label2 = new System.Windows.Forms.Label();
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).BeginInit();
			this._editorTabs.SuspendLayout();
			this.uiTabPage1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.uiTabPage2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._valueTypeBindingSource)).BeginInit();
			this._topLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			this.SuspendLayout();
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
			this._editorTabs.Size = new System.Drawing.Size(617, 490);
			this._editorTabs.TabIndex = 1;
			this._editorTabs.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
				this.uiTabPage1,
				this.uiTabPage2});
			this._editorTabs.TabsStateStyles.FormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabsStateStyles.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Solid;
			this._editorTabs.TabsStateStyles.HotFormatStyle.BackColor = System.Drawing.SystemColors.ControlLight;
			this._editorTabs.TabsStateStyles.HotFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._editorTabs.TabsStateStyles.PressedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
			this._editorTabs.TabsStateStyles.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._editorTabs.TabsStateStyles.SelectedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
			this._editorTabs.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Bottom;
			this._editorTabs.TabStripFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabStripFormatStyle.BackColorGradient = System.Drawing.SystemColors.ControlLightLight;
			this._editorTabs.TabStripFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._editorTabs.UseCompatibleTextRendering = false;
			this._editorTabs.UseThemes = false;
			this._editorTabs.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.VS2005;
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
			this.uiTabPage1.Controls.Add(this.groupBox2);
			this.uiTabPage1.Controls.Add(this.groupBox1);
			this.uiTabPage1.ImageIndex = 0;
			this.uiTabPage1.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage1.Name = "uiTabPage1";
			this.uiTabPage1.Size = new System.Drawing.Size(617, 467);
			this.uiTabPage1.TabStop = true;
			this.uiTabPage1.Text = "F&ields";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.BackColor = System.Drawing.Color.Transparent;
			this.groupBox2.Controls.Add(this._ucEditor);
			this.groupBox2.Location = new System.Drawing.Point(1, 327);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(616, 137);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Unique constraints";
			// 
			// _ucEditor
			// 
			this._ucEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ucEditor.Location = new System.Drawing.Point(3, 16);
			this._ucEditor.Name = "_ucEditor";
			this._ucEditor.Size = new System.Drawing.Size(610, 118);
			this._ucEditor.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this._fieldsEditor);
			this.groupBox1.Location = new System.Drawing.Point(1, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(615, 324);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Fields";
			// 
			// _fieldsEditor
			// 
			this._fieldsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fieldsEditor.Location = new System.Drawing.Point(3, 16);
			this._fieldsEditor.Name = "_fieldsEditor";
			this._fieldsEditor.Size = new System.Drawing.Size(609, 305);
			this._fieldsEditor.TabIndex = 0;
			// 
			// uiTabPage2
			// 
			this.uiTabPage2.Controls.Add(this.groupBox3);
			this.uiTabPage2.ImageIndex = 1;
			this.uiTabPage2.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage2.Name = "uiTabPage2";
			this.uiTabPage2.Size = new System.Drawing.Size(617, 467);
			this.uiTabPage2.TabStop = true;
			this.uiTabPage2.Text = "&Code gen. info";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox3.Location = new System.Drawing.Point(1, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(615, 464);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(3, 16);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(609, 445);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(86, 13);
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
			this._valueTypeNameTextBox.Size = new System.Drawing.Size(482, 20);
			this._valueTypeNameTextBox.TabIndex = 0;
			// 
			// _valueTypeBindingSource
			// 
			this._valueTypeBindingSource.DataSource = typeof(BRINENOR.GalbeRa.ApplicationCore.EntityModel.ValueTypeDefinition);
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
			this._locateElementInProjectExplorerButton.Image = Properties.Resources.LookupProjectExplorerIcon_v4;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(586, 5);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 23);
			this._locateElementInProjectExplorerButton.TabIndex = 4;
			this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Value Type in Project Explorer");
			this._locateElementInProjectExplorerButton.UseVisualStyleBackColor = true;
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._valueTypeBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(102, 30);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.Size = new System.Drawing.Size(512, 20);
			this._groupNameComboBox.Sorted = true;
			this._groupNameComboBox.TabIndex = 1;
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
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			this._mainErrorProvider.DataSource = this._valueTypeBindingSource;
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.Location = new System.Drawing.Point(163, 237);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(290, 73);
			this._selectLabel.TabIndex = 2;
			this._selectLabel.Text = "Please select a Value Type in the Project Explorer";
			this._selectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ValueTypeEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(617, 547);
			this.Controls.Add(this._selectLabel);
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._topLayoutPanel);
			this.Icon = Properties.Resources.SpecificValueTypeEditorIcon;
			this.Name = "ValueTypeEditor";
			this.Text = "ValueTypeEditor";
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).EndInit();
			this._editorTabs.ResumeLayout(false);
			this.uiTabPage1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.uiTabPage2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._valueTypeBindingSource)).EndInit();
			this._topLayoutPanel.ResumeLayout(false);
			this._topLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
