/*
 * Windows Forms MDI child window that edits one table valued function call definition: its name,
 * group, parameters, mappings, return element and code generation settings. It works in two modes:
 * given a definition at construction it is fixed to that call and its caption follows the call's
 * FullName, while the title-only constructor starts with just a prompt label until EditTvfCall
 * supplies a call. OnLoad subscribes to the project controller's change and removal events and
 * binds the current call to the sub-editors, and Dispose unsubscribes them again. A return element
 * picked in the selector is applied through an undoable command, and model-driven updates of the
 * selector set _suppressEvents so the selection handler does not turn them into new commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.GalbeRa.ApplicationCore.EntityModel;
using BRINENOR.GalbeRa.ApplicationCore;
using BRINENOR.GalbeRa.ApplicationCore.Interfaces;
using BRINENOR.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.GalbeRa.ApplicationCore.TvfCalls;
using BRINENOR.GalbeRa.ApplicationCore.EventArguments;
using BRINENOR.GalbeRa.Gui.Classes;
using BRINENOR.GalbeRa.Gui.Controls;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace BRINENOR.GalbeRa.Gui.Forms.ModelEditors
{
	/// <summary>
	/// Editor for TvfCallElement elements
	/// </summary>
	internal class TvfCallEditor : Form
	{
		#region Class Member Declarations
		/// <summary>
		/// The call being edited; null in general mode until EditTvfCall is called, and reset to
		/// null when that call is removed from the project.
		/// </summary>
		private TvfCallDefinition _editedTvfCall;
		/// <summary>
		/// True while code, not the user, sets the return element selector, so its
		/// SelectedIndexChanged handler does nothing.
		/// </summary>
		private bool _suppressEvents;
		/// <summary>
		/// Decided once in the constructor from whether a call was passed; it never changes
		/// afterwards.
		/// </summary>
		private bool _inSpecificTvfCallMode;
		#endregion


		/// <summary>
		/// Constructor, for general editor
		/// </summary>
		/// <param name="title">Title to use for this editor</param>
		internal TvfCallEditor(string title) : this((TvfCallDefinition)null)
		{
			// Chaining to the other constructor with null runs InitializeComponent first, so this
			// title replaces the designer's caption and puts the editor in general mode.
			Text = title;
			Icon = Properties.Resources.SpecificTvfCallEditorIcon;
		}


		/// <summary>
		/// Constructor, for specific editors. This mode doesn't allow you to switch the model being edited during its runtime
		/// </summary>
		/// <param name="editedTvfCall">The tvf call to configure</param>
		internal TvfCallEditor(TvfCallDefinition editedTvfCall)
		{
			InitializeComponent();
			_editedTvfCall = editedTvfCall;
			// The error provider reads its errors from the binding source, so model errors on the
			// call's name and group show up next to these two controls.
			_mainErrorProvider.SetIconAlignment(_tvfCallNameTextBox, ErrorIconAlignment.MiddleLeft);
			_mainErrorProvider.SetIconAlignment(_groupNameComboBox, ErrorIconAlignment.MiddleLeft);
			_inSpecificTvfCallMode = _editedTvfCall != null;
			if(_inSpecificTvfCallMode)
			{
				// Only specific mode binds the caption to FullName; in general mode the caption
				// stays the title given to the constructor.
				DataBindings.Add("Text", _tvfCallBindingSource, "FullName", true);
			}
			// In general mode this shows only the prompt label, with the tabs and top panel hidden
			// until a call is chosen.
			ShowHideControls(_inSpecificTvfCallMode);
		}

		#region Class Public Methods

		/// <summary>
		/// Edit a new tvf call
		/// </summary>
		/// <param name="tvfCallToEdit"></param>
		internal void EditTvfCall(TvfCallDefinition tvfCallToEdit)
		{
			if(_inSpecificTvfCallMode)
			{
				// A specific editor stays fixed to its call, so switching is refused rather than
				// ignored.
				throw new InvalidOperationException("The tvf call editor is in specific tvfcall mode, can't be set to edit another tvfcall.");
			}
			if(tvfCallToEdit == null)
			{
				// A null call is ignored and the call already shown stays bound.
				return;
			}
			_editedTvfCall = tvfCallToEdit;
			BindTvfCallToUI();
			ShowHideControls(true);
		}
		#endregion
		
		#region Class Protected Methods

		/// <summary>
		/// Override to hook into application's event system and bind the tvf call
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Binding happens here as well as in EditTvfCall because in specific mode the
			// constructor only stores the call; with no call yet, BindTvfCallToUI returns at once.
			var projectController = GuiStateSingleton.GetInstance().ProjectController;
			projectController.TvfCallDefinitionChanged += OnTvfCallDefinitionChanged;
			projectController.TvfCallDefinitionRemoved += OnTvfCallDefinitionRemoved;
			BindTvfCallToUI();
		}


		/// <summary>
		/// Override to clear any model errors in the edited tvf call.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing is never cancelled, and the call's model errors are cleared so they do not
			// outlive the editor that showed them.
			e.Cancel = false;
			if(_editedTvfCall != null)
			{
				_editedTvfCall.ClearErrors();
			}
			base.OnClosing(e);
		}


		/// <summary>
		/// Override to hook into applications main window's event system and close the mdi child
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosed(EventArgs e)
		{
			((MainWindow)MdiParent).OnMdiChildClosed(this);
			base.OnClosed(e);
		}
		#endregion


		#region Private Methods
		/// <summary>
		/// Shows/hides the controls needed for editing.
		/// </summary>
		/// <param name="enable">if true, shows controls, otherwise hides controls</param>
		private void ShowHideControls(bool enable)
		{
			// The prompt label and the editing controls are always shown in opposite states.
			_selectLabel.Visible = !enable;
			_editorTabs.Visible = enable;
			_topLayoutPanel.Visible = enable;
		}


		/// <summary>
		/// Binds the tvf call to edit to the UI
		/// </summary>
		private void BindTvfCallToUI()
		{
			if(_editedTvfCall == null)
			{
				return;
			}
			// The selector receives its call and filter flag before Initialize; the flag is always
			// true here because of the null check above.
			_returnElementSelector.ForElement = _editedTvfCall;
			_returnElementSelector.FilterOutReturnElementsInUse = _editedTvfCall != null;
			_returnElementSelector.Initialize();
			_parametersEditor.BindData(_editedTvfCall);
			// Replaces the designer's type-only data source with the actual call, which drives the
			// name and group bindings, the caption binding and the error provider.
			_tvfCallBindingSource.DataSource = _editedTvfCall;
			_tvfCallMappingsEditor.BindData(_editedTvfCall);
			// The return element is selected only after Initialize has filled the selector, so its
			// value can be found in the list.
			SelectReturnElement();
			RefreshCodeGenerationInfoEditor();
		}



		/// <summary>
		/// Refreshes the codegeneration info editor by refeshing it with the current tvf call and its fields
		/// </summary>
		private void RefreshCodeGenerationInfoEditor()
		{
			if(_editedTvfCall == null)
			{
				return;
			}

			// The call itself comes first, followed by its fields sorted with the application's
			// name comparer, so a call with fields B and A yields call, A, B.
			var elementsToEdit = new List<IOutputSettingValuesTarget>() { _editedTvfCall };
			// add fields
			elementsToEdit.AddRange(_editedTvfCall.Fields.OrderBy(f => f.Name, ApplicationUtils.GetNameOrderingComparer()).Cast<IOutputSettingValuesTarget>());
			_codeGenerationInfoEditor.RefreshElements(elementsToEdit);
		}
		
	
		/// <summary>
		/// Called when a TvfCallDefinition instance got removed from the project by the user
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnTvfCallDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<TvfCallDefinition> e)
		{
			// A specific editor ignores removals and keeps showing its call.
			if(_inSpecificTvfCallMode)
			{
				// don't mind
				return;
			}
			// Only the removal of the call this editor shows is handled, compared by reference;
			// the editor then returns to its prompt state.
			if(e.InvolvedElement == _editedTvfCall)
			{
				_editedTvfCall = null;
				ShowHideControls(false);
			}
		}
		

		/// <summary>
		/// Called when a tvfcall instance got edited by the user.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnTvfCallDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// The event's element is not checked, so a change on any call rereads the current
			// call; change types other than these two are ignored.
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.CollectionCountChanged:
					RefreshCodeGenerationInfoEditor();
					break;
				case GroupableModelElementChangeType.ReturnElementChanged:
					SelectReturnElement();
					break;
			}
		}


		#region Class Overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			// Removing the handlers stops the long-lived project controller from keeping this
			// disposed form reachable and calling into it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				var projectController = GuiStateSingleton.GetInstance().ProjectController;
				if(projectController != null)
				{
					projectController.TvfCallDefinitionChanged -= OnTvfCallDefinitionChanged;
					projectController.TvfCallDefinitionRemoved -= OnTvfCallDefinitionRemoved;
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#endregion

		#region Event handling

		private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedTvfCall);
		}


		private void _returnElementSelector_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Selections made by SelectReturnElement end here, so a model-driven update does not
			// create another undoable command.
			if(_suppressEvents)
			{
				return;
			}
			// The locate button tracks the selection even when no call is bound.
			_locateReturnElementInProjectExplorerButton.Enabled = (_returnElementSelector.SelectedValue != null);

			if(_editedTvfCall == null) return;

			// A selection that is not a GroupableModelElement becomes null, which clears the
			// call's return element.
			GroupableModelElement newReturnElement = _returnElementSelector.SelectedValue as GroupableModelElement;

			// Undo/redo
			var command = new UndoablePeriodCommand("Set new Return Element on TVF Call");
			// Setting the return element inside an undoable period puts the change on the command
			// queue, so undo and redo can reverse or repeat it.
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(command,
				() => _editedTvfCall.ReturnElement = newReturnElement);
		}

		private void _locateReturnElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			if(_returnElementSelector.SelectedValue == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_returnElementSelector.SelectedValue);
		}
		#endregion
		
		#region Help
		private void SelectReturnElement()
		{
			if(_editedTvfCall == null)
			{
				return;
			}
			// The previous flag is restored rather than reset to false, so a call made while
			// suppression is already on leaves it on.
			var oldSuppress = _suppressEvents;
			_suppressEvents = true;
			_returnElementSelector.SelectedValue = _editedTvfCall.ReturnElement;
			_suppressEvents = oldSuppress;
		}
		#endregion


		#region Class Member Declarations
		#pragma warning disable 1591, 1573
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private Janus.Windows.UI.Tab.UITab _editorTabs;
		private System.Windows.Forms.ImageList _tabIcons;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Shows the call's parameters; the designer sets CanAddFields to false, so parameters
		/// cannot be added from here.
		/// </summary>
		private FieldsEditor _parametersEditor;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage2;
		private System.Windows.Forms.Panel _topLayoutPanel;
		private GroupNameEditor _groupNameComboBox;
		/// <summary>
		/// Its DataSource is set to the TvfCallDefinition type in InitializeComponent and replaced
		/// with the edited call in BindTvfCallToUI.
		/// </summary>
		private System.Windows.Forms.BindingSource _tvfCallBindingSource;
		private System.Windows.Forms.TextBox _tvfCallNameTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private Janus.Windows.UI.Tab.UITabPage uiTabPage3;
		private System.Windows.Forms.GroupBox groupBox3;
		private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private System.Windows.Forms.Button _locateElementInProjectExplorerButton;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button _locateReturnElementInProjectExplorerButton;
		private TvfCallMappingsEditor _tvfCallMappingsEditor;
		private GroupableModelElementSelector _returnElementSelector;
		private Label _selectLabel;
		#pragma warning restore 1591, 1573
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TvfCallEditor));
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._tvfCallBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._returnElementSelector = new BRINENOR.GalbeRa.Gui.Controls.GroupableModelElementSelector();
			this._locateReturnElementInProjectExplorerButton = new System.Windows.Forms.Button();
			this._locateElementInProjectExplorerButton = new System.Windows.Forms.Button();
			this._groupNameComboBox = new BRINENOR.GalbeRa.Gui.Controls.GroupNameEditor();
			this._tvfCallNameTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._tabIcons = new System.Windows.Forms.ImageList(this.components);
			this._editorTabs = new Janus.Windows.UI.Tab.UITab();
			this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._parametersEditor = new BRINENOR.GalbeRa.Gui.Controls.FieldsEditor();
			this.uiTabPage2 = new Janus.Windows.UI.Tab.UITabPage();
			this._tvfCallMappingsEditor = new BRINENOR.GalbeRa.Gui.Controls.TvfCallMappingsEditor();
			this.uiTabPage3 = new Janus.Windows.UI.Tab.UITabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this._codeGenerationInfoEditor = new BRINENOR.GalbeRa.Gui.Controls.CodeGeneratorInfoEditor();
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._tvfCallBindingSource)).BeginInit();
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
			this._mainErrorProvider.DataSource = this._tvfCallBindingSource;
			// 
			// _tvfCallBindingSource
			// 
			this._tvfCallBindingSource.DataSource = typeof(BRINENOR.GalbeRa.ApplicationCore.TvfCalls.TvfCallDefinition);
			// 
			// _topLayoutPanel
			// 
			this._topLayoutPanel.Controls.Add(this._returnElementSelector);
			this._topLayoutPanel.Controls.Add(this._locateReturnElementInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._locateElementInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._groupNameComboBox);
			this._topLayoutPanel.Controls.Add(this._tvfCallNameTextBox);
			this._topLayoutPanel.Controls.Add(this.label3);
			this._topLayoutPanel.Controls.Add(this.label2);
			this._topLayoutPanel.Controls.Add(this.label1);
			this._topLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._topLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._topLayoutPanel.Name = "_topLayoutPanel";
			this._topLayoutPanel.Size = new System.Drawing.Size(639, 80);
			this._topLayoutPanel.TabIndex = 0;
			// 
			// _returnElementSelector
			// 
			this._returnElementSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._returnElementSelector.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this._returnElementSelector.DisplayMember = "FullName";
			this._returnElementSelector.Location = new System.Drawing.Point(175, 53);
			this._returnElementSelector.MaxDropDownItems = 15;
			this._returnElementSelector.Name = "_returnElementSelector";
			this._returnElementSelector.Size = new System.Drawing.Size(431, 22);
			this._returnElementSelector.TabIndex = 3;
			this._returnElementSelector.SelectedIndexChanged += new System.EventHandler(this._returnElementSelector_SelectedIndexChanged);
			// 
			// _locateReturnElementInProjectExplorerButton
			// 
			this._locateReturnElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateReturnElementInProjectExplorerButton.Image = BRINENOR.GalbeRa.Gui.Properties.Resources.LookupProjectExplorerIcon_v4;
			this._locateReturnElementInProjectExplorerButton.Location = new System.Drawing.Point(608, 52);
			this._locateReturnElementInProjectExplorerButton.Name = "_locateReturnElementInProjectExplorerButton";
			this._locateReturnElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 23);
			this._locateReturnElementInProjectExplorerButton.TabIndex = 4;
			this._mainTooltip.SetToolTip(this._locateReturnElementInProjectExplorerButton, "Locate Return Element in Project Explorer");
			this._locateReturnElementInProjectExplorerButton.UseVisualStyleBackColor = true;
			this._locateReturnElementInProjectExplorerButton.Click += new System.EventHandler(this._locateReturnElementInProjectExplorerButton_Click);
			// 
			// _locateElementInProjectExplorerButton
			// 
			this._locateElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateElementInProjectExplorerButton.Image = BRINENOR.GalbeRa.Gui.Properties.Resources.LookupProjectExplorerIcon_v4;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(608, 5);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 23);
			this._locateElementInProjectExplorerButton.TabIndex = 1;
			this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Table Valued Function Call in Project Explorer");
			this._locateElementInProjectExplorerButton.UseVisualStyleBackColor = true;
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._tvfCallBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(175, 30);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.Size = new System.Drawing.Size(461, 20);
			this._groupNameComboBox.Sorted = true;
			this._groupNameComboBox.TabIndex = 2;
			// 
			// _tvfCallNameTextBox
			// 
			this._tvfCallNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._tvfCallNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._tvfCallBindingSource, "Name", true));
			this._tvfCallNameTextBox.Location = new System.Drawing.Point(175, 7);
			this._tvfCallNameTextBox.Name = "_tvfCallNameTextBox";
			this._tvfCallNameTextBox.Size = new System.Drawing.Size(431, 20);
			this._tvfCallNameTextBox.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 57);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(79, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Return element";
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
			this.label1.Size = new System.Drawing.Size(163, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Table Valued Function Call name";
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
			this._editorTabs.Location = new System.Drawing.Point(0, 80);
			this._editorTabs.Name = "_editorTabs";
			this._editorTabs.PageBorder = Janus.Windows.UI.Tab.PageBorder.Etched;
			this._editorTabs.PanelFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.PanelFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._editorTabs.ShowFocusRectangle = false;
			this._editorTabs.Size = new System.Drawing.Size(639, 521);
			this._editorTabs.TabIndex = 1;
			this._editorTabs.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPage1,
            this.uiTabPage2,
            this.uiTabPage3});
			this._editorTabs.TabsStateStyles.FormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabsStateStyles.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
			this._editorTabs.TabsStateStyles.HotFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabsStateStyles.HotFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.WindowsXP;
			this._editorTabs.TabsStateStyles.PressedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
			this._editorTabs.TabsStateStyles.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.WindowsXP;
			this._editorTabs.TabsStateStyles.SelectedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
			this._editorTabs.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Bottom;
			this._editorTabs.TabStripFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this._editorTabs.TabStripFormatStyle.BackColorGradient = System.Drawing.SystemColors.ControlLightLight;
			this._editorTabs.TabStripFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.WindowsXP;
			this._editorTabs.UseThemes = false;
			this._editorTabs.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.ExcelWorkbook;
			// 
			// uiTabPage1
			// 
			this.uiTabPage1.Controls.Add(this.groupBox1);
			this.uiTabPage1.ImageIndex = 0;
			this.uiTabPage1.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage1.Name = "uiTabPage1";
			this.uiTabPage1.Size = new System.Drawing.Size(639, 498);
			this.uiTabPage1.TabStop = true;
			this.uiTabPage1.Text = "P&arameters";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this._parametersEditor);
			this.groupBox1.Location = new System.Drawing.Point(1, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(637, 495);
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
			this._parametersEditor.Size = new System.Drawing.Size(631, 476);
			this._parametersEditor.TabIndex = 0;
			// 
			// uiTabPage2
			// 
			this.uiTabPage2.Controls.Add(this._tvfCallMappingsEditor);
			this.uiTabPage2.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage2.Name = "uiTabPage2";
			this.uiTabPage2.Size = new System.Drawing.Size(639, 498);
			this.uiTabPage2.TabStop = true;
			this.uiTabPage2.Text = "&Mappings";
			// 
			// _tvfCallMappingsEditor
			// 
			this._tvfCallMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._tvfCallMappingsEditor.Location = new System.Drawing.Point(1, 0);
			this._tvfCallMappingsEditor.Name = "_tvfCallMappingsEditor";
			this._tvfCallMappingsEditor.Size = new System.Drawing.Size(637, 495);
			this._tvfCallMappingsEditor.TabIndex = 0;
			// 
			// uiTabPage3
			// 
			this.uiTabPage3.Controls.Add(this.groupBox3);
			this.uiTabPage3.ImageIndex = 1;
			this.uiTabPage3.Location = new System.Drawing.Point(0, 0);
			this.uiTabPage3.Name = "uiTabPage3";
			this.uiTabPage3.Size = new System.Drawing.Size(639, 498);
			this.uiTabPage3.TabStop = true;
			this.uiTabPage3.Text = "&Code gen. info";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox3.Location = new System.Drawing.Point(1, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(637, 495);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(3, 16);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(631, 476);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
			this._selectLabel.Location = new System.Drawing.Point(140, 264);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(359, 73);
			this._selectLabel.TabIndex = 3;
			this._selectLabel.Text = "Please select a Table Value Function Call in the Project Explorer";
			this._selectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// TvfCallEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(639, 601);
			this.Controls.Add(this._selectLabel);
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._topLayoutPanel);
			this.Icon = BRINENOR.GalbeRa.Gui.Properties.Resources.SpecificTvfCallEditorIcon;
			this.Name = "TvfCallEditor";
			this.Text = "TvfCallEditor";
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._tvfCallBindingSource)).EndInit();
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
