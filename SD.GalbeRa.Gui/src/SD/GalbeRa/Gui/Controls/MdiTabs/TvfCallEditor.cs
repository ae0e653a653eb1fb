/*
 * Edits one table valued function call definition, either fixed to the definition given at
 * construction or following whichever definition the project explorer passes in later. The
 * constructor decides the mode, and PerformOnLoad subscribes to the project controller's change
 * and removal events, then binds the definition into the name and group fields, the parameters
 * editor, the mappings editor and the code generation info editor. A new choice in the return
 * element selector is written back to the definition inside an undoable command period. Controller
 * notifications re-select the return element with change events suppressed, so that write is not
 * repeated. Dispose unsubscribes from the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.Commands;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Editor control for TvfCallDefinition instances.
	/// </summary>
	internal class TvfCallEditor : DevExpress.XtraEditors.XtraUserControl, IEditorForm, IMdiChild, IIconProvider
	{
		#region Class Member Declarations
		/// <summary>
		/// Definition currently shown. It is null in selection mode until one is passed in, and
		/// again after that one is removed; each binding method returns early while it is null.
		/// </summary>
		private TvfCallDefinition _editedTvfCall;
		/// <summary>
		/// _suppressEvents makes the return element selector handler ignore selections the code
		/// sets itself. _inSpecificTvfCallMode is fixed in the constructor and is true only when a
		/// definition was supplied there.
		/// </summary>
		private bool _suppressEvents, _inSpecificTvfCallMode;
		#endregion

		#region Designer Member Declarations
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private FieldsEditor _parametersEditor;
		private System.Windows.Forms.Panel _topLayoutPanel;
		private GroupNameEditor _groupNameComboBox;
		private System.Windows.Forms.BindingSource _tvfCallBindingSource;
		private DevExpress.XtraEditors.TextEdit _tvfCallNameTextBox;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private DevExpress.XtraEditors.SimpleButton _locateElementInProjectExplorerButton;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private DevExpress.XtraEditors.LabelControl label3;
		private DevExpress.XtraEditors.SimpleButton _locateReturnElementInProjectExplorerButton;
		private TvfCallMappingsEditor _tvfCallMappingsEditor;
		private GroupableModelElementSelector _returnElementSelector;
		private DevExpress.XtraEditors.LabelControl _selectLabel;
		private DevExpress.XtraTab.XtraTabControl _editorTabs;
		private DevExpress.XtraTab.XtraTabPage _parametersTab;
		private DevExpress.XtraTab.XtraTabPage _mappingsTab;
		private DevExpress.XtraTab.XtraTabPage _codeGenInfoTab;
		#endregion

		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="TvfCallEditor"/> class.
		/// </summary>
		/// <param name="title">Title of this editor.</param>
		internal TvfCallEditor(string title)
			: this((TvfCallDefinition)null)
		{
			// This constructor chains to the null case, so it always yields a selection mode
			// editor, and this icon replaces the one set by the chained constructor.
			this.Text = title;
			this.Icon = Resources.EditTvfCallIcon_v5;
		}
		

		/// <summary>
		/// Initializes a new instance of the <see cref="TvfCallEditor"/> class.
		/// </summary>
		/// <param name="editedTvfCall">The edited Tvf call. When null is supplied, the control is placed in 'ProjectExplorer' selection mode, so
		/// the elements that are selected can be edited in this instance.</param>
		internal TvfCallEditor(TvfCallDefinition editedTvfCall)
		{
			InitializeComponent();
			this.Icon = Resources.TVFIcon_v5;
			_editedTvfCall = editedTvfCall;
			_mainErrorProvider.SetIconAlignment(_tvfCallNameTextBox, ErrorIconAlignment.MiddleLeft);
			_mainErrorProvider.SetIconAlignment(_groupNameComboBox, ErrorIconAlignment.MiddleLeft);
			// The mode is decided once here; EditTvfCall and the removal handler both depend on
			// it.
			_inSpecificTvfCallMode = _editedTvfCall != null;

			if (_inSpecificTvfCallMode)
			{
				// Only a fixed editor binds its Text to FullName, so its caption follows renames;
				// in selection mode the caption stays as set by the caller.
				this.DataBindings.Add(new Binding("Text", _tvfCallBindingSource, "FullName", true));
			}

			// With no definition the tabs and top panel are hidden and the prompt label is shown
			// instead.
			this.ShowHideControls(_inSpecificTvfCallMode);
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Activates the editor part which is represented by the 'editorHint' value. 
		/// </summary>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="representedObject">The represented object.</param>
		public void ActivateEditorPart(SourceLocationEditorHintType editorHint, object representedObject = null)
		{
			// Anything that is not a field element becomes null, so the field selection steps are
			// skipped but the tab still switches.
			var fieldRepresentedObject = representedObject as IFieldElementCore;
			switch (editorHint)
			{
				case SourceLocationEditorHintType.Fields:
				case SourceLocationEditorHintType.Fields_Forfs:
					// Both field hints lead to the parameters tab; a hint with no case here leaves
					// the editor unchanged.
					_editorTabs.SelectedTabPage = _parametersTab;
					if(fieldRepresentedObject != null)
					{
						_parametersEditor.SelectField(fieldRepresentedObject);
					}
					break;
				case SourceLocationEditorHintType.ReturnType_Mappings:
					_editorTabs.SelectedTabPage = _mappingsTab;
					// The hint itself is passed on so the mappings editor can pick the matching
					// sub tab.
					_tvfCallMappingsEditor.SelectSubTab(editorHint);
					if(fieldRepresentedObject != null)
					{
						_tvfCallMappingsEditor.SelectFieldMapping(fieldRepresentedObject);
					}
					break;
				case SourceLocationEditorHintType.CodeGenerationInfo:
					_editorTabs.SelectedTabPage = _codeGenInfoTab;
					// The code generation editor receives the raw represented object, not the
					// field cast, so non-field objects can be selected there too.
					_codeGenerationInfoEditor.SelectElement(representedObject);
					break;
				case SourceLocationEditorHintType.TvfCallReturnFieldCustomGetter:
					_editorTabs.SelectedTabPage = _mappingsTab;
					this._tvfCallMappingsEditor.SelectSubTab(editorHint);
					break;
			}
		}


		/// <summary>
		/// Perform actions prior to scratchpad being becoming active.
		/// </summary>
		public void PerformOnLoad()
		{
			// When no controller exists, no events are subscribed and the defaults function is not
			// set, but the definition is still bound.
			var pc = GuiStateSingleton.GetInstance().ProjectController;
			if(pc != null)
			{
				pc.TvfCallDefinitionChanged += controller_TvfCallDefinitionChanged;
				pc.TvfCallDefinitionRemoved += controller_TvfCallDefinitionRemoved;
				// ControlledProject is read on each invocation of the lambda, not once here.
				_codeGenerationInfoEditor.GetDefaultsContainerForElementTypeFunc = et => (pc.ControlledProject).GetDefaultsForTargetElementType(et);
			}
			// In selection mode with no definition yet, this returns at once and the prompt stays
			// visible.
			BindTvfCallToUI();
		}


		/// <summary>
		/// Edits the tvf call. Used when the user selects a new Tvf call in the projecte explorer while this editor is not in a specific type mode (that is, it is used to view
		/// any TVF call and not just to view/edit one specific TVF call).
		/// </summary>
		/// <param name="tvfCallToEdit">The tvf call to edit.</param>
		/// <exception cref="System.InvalidOperationException">When the editor is in specific tvf call mode.</exception>
		internal void EditTvfCall(TvfCallDefinition tvfCallToEdit)
		{
			// A fixed editor can never be switched to another definition.
			if(_inSpecificTvfCallMode)
			{
				throw new InvalidOperationException("The tvf call editor is in specific tvfcall mode, can't be set to edit another tvfcall.");
			}
			// A null selection keeps the current definition and visibility unchanged.
			if(tvfCallToEdit == null)
			{
				return;
			}
			_editedTvfCall = tvfCallToEdit;
			this.BindTvfCallToUI();
			// Controls are shown only after binding, so the user never sees them bound to a
			// previous or absent definition.
			this.ShowHideControls(true);
		}
		#endregion

		#region IMdiChild Members
		/// <summary>
		/// Performs actions when the editor is closing.
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		void IMdiChild.PerformOnClosing(CancelEventArgs e)
		{
			if(_editedTvfCall != null)
			{
				// Errors recorded on the definition are cleared when the editor closes; with
				// nothing being edited there is nothing to clear.
				_editedTvfCall.ClearErrors();
			}
		}


		/// <summary>
		/// Performs actions when the editor has been closed.
		/// </summary>
		void IMdiChild.PerformOnClosed()
		{
		}


		/// <summary>
		/// Performs actions when the editor gets focus.
		/// </summary>
		void IMdiChild.PerformOnGotFocus()
		{
		}


		/// <summary>
		/// Performs actions when the editor loses focus.
		/// </summary>
		void IMdiChild.PerformOnLostFocus()
		{
		}
		#endregion

		#region Class Property Declarations

		/// <summary>
		/// Gets the icon
		/// </summary>
		public System.Drawing.Image Icon { get; private set; }


		#endregion
		
		#region Class Private Methods
		/// <summary>
		/// Shows or hides controls based on 'enable'. When false, the controls will be hidden and show a label explaining what to do.
		/// </summary>
		/// <param name="enable">if set to <c>true</c> controls will be shown, otherwise they will be hidden and replaced with
		/// a label telling the user how to proceed.</param>
		private void ShowHideControls(bool enable)
		{
			// The prompt label and the editing areas always have opposite visibility.
			_selectLabel.Visible = !enable;
			_editorTabs.Visible = enable;
			_topLayoutPanel.Visible = enable;
		}


		/// <summary>
		/// Binds the Tvf call to UI.
		/// </summary>
		private void BindTvfCallToUI()
		{
			if(_editedTvfCall == null)
			{
				return;
			}
			// The selector is configured and initialized here, before SelectReturnElement sets its
			// value below.
			_returnElementSelector.ForElement = _editedTvfCall;
			_returnElementSelector.FilterOutReturnElementsInUse = (_editedTvfCall!=null);
			_returnElementSelector.Initialize();

			_parametersEditor.BindData(_editedTvfCall);
			// The designer bound this source to the type only; assigning the instance points the
			// name, group name, caption and error provider bindings at this definition.
			_tvfCallBindingSource.DataSource = _editedTvfCall;
			_tvfCallMappingsEditor.BindData(_editedTvfCall);
			// The selection is set with events suppressed, so binding does not record an undoable
			// return element change.
			this.SelectReturnElement();
			this.RefreshCodeGenerationInfoEditor();
		}


		/// <summary>
		/// Selects the return element of the edited tvf call in the return element selector, without raising change events.
		/// </summary>
		private void SelectReturnElement()
		{
			if(_editedTvfCall == null)
			{
				return;
			}
			// The previous value is restored rather than false, so suppression already in force
			// for a caller remains after this returns.
			var previousSuppressEvents = _suppressEvents;
			_suppressEvents = true;
			// Any SelectedIndexChanged raised by this assignment returns early in the handler
			// because of the flag.
			_returnElementSelector.SelectedValue = _editedTvfCall.ReturnElement;
			_suppressEvents = previousSuppressEvents;
		}
		

		/// <summary>
		/// Refreshes the code generation info editor.
		/// </summary>
		private void RefreshCodeGenerationInfoEditor()
		{
			if(_editedTvfCall == null)
			{
				return;
			}
			// Every output setting target contained in the definition is handed over, so the
			// editor's element list matches the definition's current contents.
			_codeGenerationInfoEditor.RefreshElements(_editedTvfCall.GetAllContainedOutputSettingValuesTargets());
		}
		#endregion

		#region Class Event Handlers
		/// <summary>
		/// Handles the TvfCallDefinitionRemoved event of the controller control
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs{SD.GalbeRa.ApplicationCore.TvfCalls.TvfCallDefinition}"/> instance containing the event data.</param>
		private void controller_TvfCallDefinitionRemoved(object sender, SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<TvfCallDefinition> e)
		{
			// Fixed editors ignore removals; only selection mode falls back to the prompt.
			if(_inSpecificTvfCallMode)
			{
				return;
			}
			// Reference comparison: only removal of the definition shown here clears and hides the
			// editor.
			if(e.InvolvedElement == _editedTvfCall)
			{
				_editedTvfCall = null;
				this.ShowHideControls(false);
			}
		}


		/// <summary>
		/// Handles the TvfCallDefinitionChanged event of the controller
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs{SD.GalbeRa.ApplicationCore.GroupableModelElementChangeType, SD.GalbeRa.ApplicationCore.EntityModel.GroupableModelElement}"/> instance containing the event data.</param>
		private void controller_TvfCallDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// The sender and element are not checked, so any definition change of these two kinds
			// refreshes this editor from its own definition; other change types are ignored.
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.OutputSettingValueContainerChanged:
					this.RefreshCodeGenerationInfoEditor();
					break;
				case GroupableModelElementChangeType.ReturnElement:
					// Re-reads ReturnElement from the definition, for example after an undo,
					// without writing it back.
					SelectReturnElement();
					break;
			}
		}
		#endregion

		#region Class Overriden Methods
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl"/> and its child controls and optionally releases the managed resources.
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
				// Subscriptions were made in PerformOnLoad on the controller current then; here
				// the controller current at disposal is unsubscribed.
				var pc = GuiStateSingleton.GetInstance().ProjectController;
				if(pc != null)
				{
					pc.TvfCallDefinitionChanged -= controller_TvfCallDefinitionChanged;
					pc.TvfCallDefinitionRemoved -= controller_TvfCallDefinitionRemoved;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region UI events
		/// <summary>
		/// Handles the Click event of the _locateElementInProjectExplorerButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			// The edited definition is passed as is, including null in selection mode before
			// anything is chosen.
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedTvfCall);
		}


		/// <summary>
		/// Handles the SelectedIndexChanged event of the _returnElementSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _returnElementSelector_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Set while SelectReturnElement assigns the selection, so programmatic selection
			// neither writes back nor updates the locate button.
			if(_suppressEvents)
			{
				return;
			}
			// The locate button is enabled only while a return element is selected.
			_locateReturnElementInProjectExplorerButton.Enabled = (_returnElementSelector.SelectedValue != null);
			if(_editedTvfCall != null)
			{
				// The value is captured before the lambda, so the command assigns exactly this
				// selection.
				var returnElement = _returnElementSelector.SelectedValue;
				// Wrapping the assignment in an undoable period makes the change one undo step
				// carrying this description.
				var period = new UndoablePeriodCommand("Set new Return Element on TVF Call");
				CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(period, ()=>
							{ 
								_editedTvfCall.ReturnElement = returnElement;
							});
			}
		}


		/// <summary>
		/// Handles the Click event of the _locateReturnElementInProjectExplorerButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _locateReturnElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			// Nothing selected means there is nothing to look up.
			if(_returnElementSelector.SelectedValue == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_returnElementSelector.SelectedValue);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._tvfCallBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._returnElementSelector = new GroupableModelElementSelector();
			this._locateReturnElementInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._locateElementInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._groupNameComboBox = new GroupNameEditor();
			this._tvfCallNameTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._parametersEditor = new FieldsEditor();
			this._tvfCallMappingsEditor = new TvfCallMappingsEditor();
			this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
			this._codeGenerationInfoEditor = new CodeGeneratorInfoEditor();
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new DevExpress.XtraEditors.LabelControl();
			this._editorTabs = new DevExpress.XtraTab.XtraTabControl();
			this._parametersTab = new DevExpress.XtraTab.XtraTabPage();
			this._mappingsTab = new DevExpress.XtraTab.XtraTabPage();
			this._codeGenInfoTab = new DevExpress.XtraTab.XtraTabPage();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._tvfCallBindingSource)).BeginInit();
			this._topLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._returnElementSelector.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._tvfCallNameTextBox.Properties)).BeginInit();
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
			this._mainErrorProvider.DataSource = this._tvfCallBindingSource;
			// 
			// _tvfCallBindingSource
			// 
			this._tvfCallBindingSource.DataSource = typeof(TvfCallDefinition);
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
			this._topLayoutPanel.Size = new System.Drawing.Size(703, 80);
			this._topLayoutPanel.TabIndex = 0;
			// 
			// _returnElementSelector
			// 
			this._returnElementSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._returnElementSelector.Location = new System.Drawing.Point(175, 53);
			this._returnElementSelector.Name = "_returnElementSelector";
			this._returnElementSelector.Properties.Buttons.AddRange(new EditorButton[] {
			new EditorButton(ButtonPredefines.Combo)});
			this._returnElementSelector.Size = new System.Drawing.Size(491, 20);
			this._returnElementSelector.TabIndex = 3;
			this._returnElementSelector.SelectedIndexChanged += new System.EventHandler(this._returnElementSelector_SelectedIndexChanged);
			// 
			// _locateReturnElementInProjectExplorerButton
			// 
			this._locateReturnElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateReturnElementInProjectExplorerButton.Image = Resources.Find_5650;
			this._locateReturnElementInProjectExplorerButton.Location = new System.Drawing.Point(670, 53);
			this._locateReturnElementInProjectExplorerButton.Name = "_locateReturnElementInProjectExplorerButton";
			this._locateReturnElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateReturnElementInProjectExplorerButton.TabIndex = 4;
			this._mainTooltip.SetToolTip(this._locateReturnElementInProjectExplorerButton, "Locate Return Element in Project Explorer");
			this._locateReturnElementInProjectExplorerButton.Click += new System.EventHandler(this._locateReturnElementInProjectExplorerButton_Click);
			// 
			// _locateElementInProjectExplorerButton
			// 
			this._locateElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateElementInProjectExplorerButton.Image = Resources.Find_5650;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(670, 7);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateElementInProjectExplorerButton.TabIndex = 1;
			this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Table Valued Function Call in Project Explorer");
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this._tvfCallBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(175, 30);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.SelectedValue = "";
			this._groupNameComboBox.Size = new System.Drawing.Size(523, 20);
			this._groupNameComboBox.TabIndex = 2;
			// 
			// _tvfCallNameTextBox
			// 
			this._tvfCallNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._tvfCallNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._tvfCallBindingSource, "Name", true));
			this._tvfCallNameTextBox.Location = new System.Drawing.Point(175, 7);
			this._tvfCallNameTextBox.Name = "_tvfCallNameTextBox";
			this._tvfCallNameTextBox.Size = new System.Drawing.Size(491, 20);
			this._tvfCallNameTextBox.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(74, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Return element";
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
			this.label1.Size = new System.Drawing.Size(154, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Table Valued Function Call name";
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
			this.groupBox1.Size = new System.Drawing.Size(691, 544);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "Parameters";
			// 
			// _parametersEditor
			// 
			this._parametersEditor.CanAddFields = false;
			this._parametersEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._parametersEditor.Location = new System.Drawing.Point(2, 20);
			this._parametersEditor.Name = "_parametersEditor";
			this._parametersEditor.Size = new System.Drawing.Size(687, 522);
			this._parametersEditor.TabIndex = 0;
			// 
			// _tvfCallMappingsEditor
			// 
			this._tvfCallMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._tvfCallMappingsEditor.Location = new System.Drawing.Point(3, 3);
			this._tvfCallMappingsEditor.Name = "_tvfCallMappingsEditor";
			this._tvfCallMappingsEditor.Size = new System.Drawing.Size(691, 544);
			this._tvfCallMappingsEditor.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox3.Location = new System.Drawing.Point(3, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(691, 544);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(2, 20);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(687, 522);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.Location = new System.Drawing.Point(172, 293);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(303, 13);
			this._selectLabel.TabIndex = 3;
			this._selectLabel.Text = "Please select a Table Value Function Call in the Project Explorer";
			// 
			// _editorTabs
			// 
			this._editorTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editorTabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
			this._editorTabs.Location = new System.Drawing.Point(0, 80);
			this._editorTabs.Name = "_editorTabs";
			this._editorTabs.SelectedTabPage = this._parametersTab;
			this._editorTabs.Size = new System.Drawing.Size(703, 578);
			this._editorTabs.TabIndex = 4;
			this._editorTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this._parametersTab,
			this._mappingsTab,
			this._codeGenInfoTab});
			// 
			// _parametersTab
			// 
			this._parametersTab.Controls.Add(this.groupBox1);
			this._parametersTab.Name = "_parametersTab";
			this._parametersTab.Size = new System.Drawing.Size(697, 550);
			this._parametersTab.Text = "P&arameters";
			// 
			// _mappingsTab
			// 
			this._mappingsTab.Controls.Add(this._tvfCallMappingsEditor);
			this._mappingsTab.Name = "_mappingsTab";
			this._mappingsTab.Size = new System.Drawing.Size(697, 550);
			this._mappingsTab.Text = "&Mappings";
			// 
			// _codeGenInfoTab
			// 
			this._codeGenInfoTab.Controls.Add(this.groupBox3);
			this._codeGenInfoTab.Name = "_codeGenInfoTab";
			this._codeGenInfoTab.Size = new System.Drawing.Size(697, 550);
			this._codeGenInfoTab.Text = "&Code generation info";
			// 
			// TvfCallEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._selectLabel);
			this.Controls.Add(this._topLayoutPanel);
			this.Name = "TvfCallEditor";
			this.Size = new System.Drawing.Size(703, 658);
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._tvfCallBindingSource)).EndInit();
			this._topLayoutPanel.ResumeLayout(false);
			this._topLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._returnElementSelector.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._tvfCallNameTextBox.Properties)).EndInit();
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
