/*
 * A Windows Forms editor for one stored procedure call definition, running in one of two modes.
 * Built with a definition, the form is fixed to that element, its title follows the element's
 * FullName, and the editing controls show from the start. Built with only a title, it shows a
 * prompt label until EditSPCall points it at an element. OnLoad subscribes to the project
 * controller's change and removal events and binds the current element to the parameter, mapping
 * and code-generation editors. Dispose removes those subscriptions, and every binding, refresh and
 * lookup works from the single field _editedSPCall.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Forms.ChildForms;
using SD.GalbeRa.Gui.Properties;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Forms.ModelEditors
{
	/// <summary>
	/// Editor for stored procedure call definitions.
	/// </summary>
	internal class SPCallEditor : Form
	{
		#region Class Member Declarations
		/// <summary>
		/// The element being edited. In general mode it is null until EditSPCall gets a non-null
		/// call, and it is reset to null when that element is removed from the project.
		/// </summary>
		private SPCallDefinition _editedSPCall;
		/// <summary>
		/// True only when the constructor received a non-null definition and never changed
		/// afterwards; it makes EditSPCall throw and removal events be ignored.
		/// </summary>
		private bool _inSpecificSPCallMode;
		#endregion

		#region Designer Member Declarations
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private Janus.Windows.UI.Tab.UITab _editorTabs;
		private System.Windows.Forms.ImageList _tabIcons;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
		private System.Windows.Forms.GroupBox groupBox1;
		private FieldsEditor _parametersEditor;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage2;
		private GroupableModelElementMappingsEditor _spCallMappingsEditor;
		private System.Windows.Forms.Panel _topLayoutPanel;
		private GroupNameEditor _groupNameComboBox;
		private System.Windows.Forms.BindingSource _spCallBindingSource;
		private System.Windows.Forms.TextBox _spCallNameTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage3;
		private System.Windows.Forms.GroupBox groupBox3;
		private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private System.Windows.Forms.Button _locateElementInProjectExplorerButton;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private System.Windows.Forms.Label _selectLabel;
		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="SPCallEditor"/> class.
		/// </summary>
		/// <param name="title">The title.</param>
		internal SPCallEditor(string title):this((SPCallDefinition)null)
		{
			// no Stored Proc. call in specific element mode, ignore any SPCallDefinition instance passed to us.
			this.Text = title;
			// The chained constructor has already run with a null definition, so the form starts
			// in general mode with only the prompt label visible; this replaces the icon that
			// InitializeComponent set.
			this.Icon = Resources.GeneralSPCallEditorIcon;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="SPCallEditor"/> class.
		/// </summary>
		internal SPCallEditor(SPCallDefinition editedSPCall)
		{
			InitializeComponent();
			_editedSPCall = editedSPCall;
			// The error provider reads from _spCallBindingSource, so its icons for the name and
			// group name controls are placed to their left.
			_mainErrorProvider.SetIconAlignment(_spCallNameTextBox, ErrorIconAlignment.MiddleLeft);
			_mainErrorProvider.SetIconAlignment(_groupNameComboBox, ErrorIconAlignment.MiddleLeft);
			_inSpecificSPCallMode = (_editedSPCall != null);
			if(_inSpecificSPCallMode)
			{
				// Until BindSPCallToUI sets the element as data source during OnLoad, this title
				// binding sees only the type set in InitializeComponent.
				this.DataBindings.Add(new Binding("Text", _spCallBindingSource, "FullName", true));
			}
			ShowHideControls(_inSpecificSPCallMode);
		}


		/// <summary>
		/// Edits the SPCall passed in.
		/// </summary>
		/// <param name="spCallToEdit">The sp call to edit.</param>
		internal void EditSPCall(SPCallDefinition spCallToEdit)
		{
			if(_inSpecificSPCallMode)
			{
				// A form fixed to one element cannot be retargeted.
				throw new InvalidOperationException("The spcall editor is in specific spcall mode, can't be set to edit another spcall.");
			}
			
			if(spCallToEdit == null)
			{
				// A null argument is ignored, and any element already bound stays bound and
				// visible.
				return;
			}
			_editedSPCall = spCallToEdit;
			// OnLoad binds only once, so each later retarget must rebind here and then reveal the
			// editing controls.
			BindSPCallToUI();
			ShowHideControls(true);
		}


		#region Class Overrides

		/// <summary>
		/// Handles the Load event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
			// These handlers are detached in Dispose, which uses the same controller singleton.
			controller.SPCallDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_SPCallDefinitionChanged);
			controller.SPCallDefinitionRemoved += new EventHandler<ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<SPCallDefinition>>(controller_SPCallDefinitionRemoved);
			// In general mode with nothing selected yet, this returns without binding anything.
			BindSPCallToUI();
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Closing"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Cancel is reset before the base raises Closing, and the element's error state is
			// cleared so it does not outlive the editor.
			e.Cancel = false;
			if(_editedSPCall != null)
			{
				_editedSPCall.ClearErrors();
			}
			base.OnClosing(e);
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Closed"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnClosed(EventArgs e)
		{
			((MainWindow)this.MdiParent).OnMdiChildClosed(this);
			// The parent MainWindow is told about the close before the base raises Closed.
			base.OnClosed(e);
		}
		#endregion


		#region Private methods


		/// <summary>
		/// Shows/Hides the controls.
		/// </summary>
		/// <param name="enable">if set to <c>true</c> controls are shown, otherwise controls are hidden.</param>
		private void ShowHideControls(bool enable)
		{
			// The prompt label and the editing UI never show together: true shows the tabs and top
			// panel and hides the label.
			_selectLabel.Visible = !enable;
			_editorTabs.Visible = enable;
			_topLayoutPanel.Visible = enable;
		}


		/// <summary>
		/// Binds the SPCall to UI.
		/// </summary>
		private void BindSPCallToUI()
		{
			if(_editedSPCall == null)
			{
				return;
			}

			_parametersEditor.BindData((GroupableModelElement)_editedSPCall);
			// Swapping the data source retargets the name, group name, title and error provider
			// bindings at once.
			_spCallBindingSource.DataSource = _editedSPCall;
			_spCallMappingsEditor.BindData((GroupableModelElement)_editedSPCall);
			RefreshCodeGenerationInfoEditor();
		}


		/// <summary>
		/// Refreshes the code generation info editor.
		/// </summary>
		private void RefreshCodeGenerationInfoEditor()
		{
			if(_editedSPCall == null)
			{
				return;
			}
			List<IOutputSettingValuesTarget> targets = new List<IOutputSettingValuesTarget>();
			// add this spcall to generation info editor so we can edit it's extra information as well. 
			targets.Add(_editedSPCall);
			// The element itself comes first, followed by its fields sorted with the application's
			// name comparer, so a call with two fields yields three targets with the call at index
			// 0.
			targets.AddRange(_editedSPCall.Fields.OrderBy(f => f.Name, ApplicationUtils.GetNameOrderingComparer()).Cast<IOutputSettingValuesTarget>());
			// The code-generation editor is rebuilt from this list on every call.
			_codeGenerationInfoEditor.RefreshElements(targets);
		}
		#endregion


		#region Event handlers


		/// <summary>
		/// Handles the ElementRemoved event of the controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs&lt;SPCallDefinition&gt;"/> instance containing the event data.</param>
		private void controller_SPCallDefinitionRemoved(object sender, ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<SPCallDefinition> e)
		{
			// A form fixed to one element ignores removals; only general mode drops the element
			// and returns to the prompt.
			if(_inSpecificSPCallMode)
			{
				return;
			}
			
			// This is a reference comparison, so removing any other call definition leaves the
			// editor unchanged.
			if(e.InvolvedElement==_editedSPCall)
			{
				// removed the active element, stop editing it
				_editedSPCall = null;
				ShowHideControls(false);
			}
		}


		/// <summary>
		/// Handles the SPCallChanged event of the controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementChangeType, GroupableModelElement&gt;"/> instance containing the event data.</param>
		private void controller_SPCallDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// Only RelationParentFieldsChanged rebuilds the code-generation targets, since the
			// list comes from the element's fields. The event's element is not compared with
			// _editedSPCall, so this change type on any call definition triggers a rebuild, and
			// other change types are ignored.
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.RelationParentFieldsChanged:
					RefreshCodeGenerationInfoEditor();
					break;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components!=null)
				{
					components.Dispose();
				}
				// The handlers attached in OnLoad are removed from the controller here; when the
				// singleton holds no controller, nothing is detached.
				ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
				if(controller != null)
				{
					controller.SPCallDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_SPCallDefinitionChanged);
					controller.SPCallDefinitionRemoved -= new EventHandler<ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<SPCallDefinition>>(controller_SPCallDefinitionRemoved);
				}
			}
			base.Dispose (disposing);
		}


		/// <summary>
		/// Handles the Click event of the _locateElementInProjectExplorerButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			// The button lives in the top panel, which ShowHideControls hides whenever no element
			// is bound.
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedSPCall);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SPCallEditor));
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._spCallBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._locateElementInProjectExplorerButton = new System.Windows.Forms.Button();
			this._groupNameComboBox = new GroupNameEditor();
			this._spCallNameTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._tabIcons = new System.Windows.Forms.ImageList(this.components);
			this._editorTabs = new Janus.Windows.UI.Tab.UITab();
			this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._parametersEditor = new FieldsEditor();
			this.uiTabPage2 = new Janus.Windows.UI.Tab.UITabPage();
			this._spCallMappingsEditor = new GroupableModelElementMappingsEditor();
			this.uiTabPage3 = new Janus.Windows.UI.Tab.UITabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this._codeGenerationInfoEditor = new CodeGeneratorInfoEditor();
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._spCallBindingSource)).BeginInit();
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
			this._mainErrorProvider.DataSource = this._spCallBindingSource;
			// 
			// _spCallBindingSource
			// 
			this._spCallBindingSource.DataSource = typeof(SPCallDefinition);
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
			this._locateElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateElementInProjectExplorerButton.Image = Resources.LookupProjectExplorerIcon_v4;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(608, 5);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 23);
			this._locateElementInProjectExplorerButton.TabIndex = 3;
			this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Stored Procedure Call in Project Explorer");
			this._locateElementInProjectExplorerButton.UseVisualStyleBackColor = true;
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._spCallBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(154, 30);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.Size = new System.Drawing.Size(482, 20);
			this._groupNameComboBox.Sorted = true;
			this._groupNameComboBox.TabIndex = 1;
			// 
			// _spCallNameTextBox
			// 
			this._spCallNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._spCallNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._spCallBindingSource, "Name", true));
			this._spCallNameTextBox.Location = new System.Drawing.Point(154, 7);
			this._spCallNameTextBox.Name = "_spCallNameTextBox";
			this._spCallNameTextBox.Size = new System.Drawing.Size(452, 20);
			this._spCallNameTextBox.TabIndex = 0;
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
			this.label1.Size = new System.Drawing.Size(142, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Stored Procedure Call  name";
			// 
			// _tabIcons
			// 
			this._tabIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_tabIcons.ImageStream")));
			this._tabIcons.TransparentColor = System.Drawing.Color.Transparent;
			this._tabIcons.Images.SetKeyName(0, "ParametersIcon_v3.png");
			this._tabIcons.Images.SetKeyName(1, "CodeGenerationConfigIcon_v3.png");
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
			this._editorTabs.Size = new System.Drawing.Size(639, 544);
			this._editorTabs.TabIndex = 4;
			this._editorTabs.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
				this.uiTabPage1,
				this.uiTabPage2,
				this.uiTabPage3});
			this._editorTabs.TabsStateStyles.FormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabsStateStyles.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Solid;
			this._editorTabs.TabsStateStyles.HotFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabsStateStyles.HotFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Horizontal;
			this._editorTabs.TabsStateStyles.PressedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
			this._editorTabs.TabsStateStyles.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Horizontal;
			this._editorTabs.TabsStateStyles.SelectedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
			this._editorTabs.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Bottom;
			this._editorTabs.TabStripFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabStripFormatStyle.BackColorGradient = System.Drawing.SystemColors.ControlLightLight;
			this._editorTabs.TabStripFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Horizontal;
			this._editorTabs.UseThemes = false;
			this._editorTabs.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2003;
			// 
			// uiTabPage1
			// 
			this.uiTabPage1.Controls.Add(this.groupBox1);
			this.uiTabPage1.ImageIndex = 0;
			this.uiTabPage1.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage1.Name = "uiTabPage1";
			this.uiTabPage1.Size = new System.Drawing.Size(639, 521);
			this.uiTabPage1.TabStop = true;
			this.uiTabPage1.Text = "P&arameters";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this._parametersEditor);
			this.groupBox1.Location = new System.Drawing.Point(1, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(637, 518);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Parameters";
			// 
			// _parametersEditor
			// 
			this._parametersEditor.CanAddFields = false;
			this._parametersEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._parametersEditor.Location = new System.Drawing.Point(3, 16);
			this._parametersEditor.Name = "_parametersEditor";
			this._parametersEditor.Size = new System.Drawing.Size(631, 499);
			this._parametersEditor.TabIndex = 0;
			// 
			// uiTabPage2
			// 
			this.uiTabPage2.Controls.Add(this._spCallMappingsEditor);
			this.uiTabPage2.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage2.Name = "uiTabPage2";
			this.uiTabPage2.Size = new System.Drawing.Size(639, 521);
			this.uiTabPage2.TabStop = true;
			this.uiTabPage2.Text = "Parameter &mappings";
			// 
			// _spCallMappingsEditor
			// 
			this._spCallMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._spCallMappingsEditor.GroupBoxCaption = "Parameter mappings per database type";
			this._spCallMappingsEditor.Location = new System.Drawing.Point(3, 3);
			this._spCallMappingsEditor.Name = "_spCallMappingsEditor";
			this._spCallMappingsEditor.Size = new System.Drawing.Size(633, 515);
			this._spCallMappingsEditor.TabIndex = 1;
			// 
			// uiTabPage3
			// 
			this.uiTabPage3.Controls.Add(this.groupBox3);
			this.uiTabPage3.ImageIndex = 1;
			this.uiTabPage3.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage3.Name = "uiTabPage3";
			this.uiTabPage3.Size = new System.Drawing.Size(639, 521);
			this.uiTabPage3.TabStop = true;
			this.uiTabPage3.Text = "&Code gen. info";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox3.Location = new System.Drawing.Point(1, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(637, 518);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(3, 16);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(631, 499);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.Location = new System.Drawing.Point(140, 264);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(359, 73);
			this._selectLabel.TabIndex = 5;
			this._selectLabel.Text = "Please select a Stored Procedure Call in the Project Explorer";
			this._selectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// SPCallEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(639, 601);
			this.Controls.Add(this._selectLabel);
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._topLayoutPanel);
			this.Icon = Resources.SpecificSPCallEditorIcon;
			this.Name = "SPCallEditor";
			this.Text = "SPCallEditor";
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._spCallBindingSource)).EndInit();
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
		}
		#endregion
	}
}
