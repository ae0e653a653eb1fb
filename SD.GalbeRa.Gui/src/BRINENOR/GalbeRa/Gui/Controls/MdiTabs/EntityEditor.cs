/*
 * Hosts the editing surface for one entity definition inside an MDI tab, either fixed to a single
 * entity given at construction or starting empty and later pointed at entities through EditEntity.
 * The constructor builds the controls and picks the mode. PerformOnLoad subscribes to the project
 * controller's entity-changed and entity-removed events, then binds the entity to the sub-editors.
 * Dispose removes those subscriptions. The edited entity and the _suppressEvents flag are shared
 * by the binding routine and every event handler, so handlers can ignore changes that the binding
 * itself triggers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using ValidationException = SD.GalbeRa.Core.Exceptions.ValidationException;

namespace SD.GalbeRa.Gui.Controls.MdiTabs {
	/// <summary>
	/// MdiChild implementation for the editing of an entity definition.
	/// </summary>
	public class EntityEditor : DevExpress.XtraEditors.XtraUserControl, IEditorForm, IMdiChild, ApplicationCore.IIconProvider {
		#region class members
		/// <summary>
		/// Null until an entity is supplied, and reset to null when that entity is removed from the
		/// project in empty-editor mode; most handlers dereference it without a check.
		/// </summary>
		private SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition _editedEntity;
		/// <summary>
		/// True only while BindEntityToUI runs, so that selector and project events raised by the
		/// binding itself don't write back to the entity or re-enter the refresh logic.
		/// </summary>
		private bool _suppressEvents;
		/// <summary>
		/// Fixed at construction: true when a non-null entity was passed in, which makes EditEntity
		/// throw and makes the removal handler a no-op.
		/// </summary>
		private bool _inSpecificEntityMode;
		#endregion

		#region designer members
		private System.ComponentModel.IContainer components;
		private UniqueConstraintEditor _ucEditor;
		private FieldsEditor _fieldsEditor;
		private System.Windows.Forms.Panel panel1;
		private GroupNameEditor _groupNameComboBox;
		private DevExpress.XtraEditors.TextEdit _entityNameTextBox;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label1;
		/// <summary>
		/// Data source for the name, group name, identifying fields, IsAbstract and title bindings;
		/// pointing it at another entity rebinds all of them at once.
		/// </summary>
		private System.Windows.Forms.BindingSource _entityBindingSource;
		private DevExpress.XtraEditors.LabelControl _identifyingFieldsLabel;
		private DevExpress.XtraEditors.TextEdit _identifyingFieldsTextBox;
		private DevExpress.XtraEditors.SimpleButton _editIdentifyingFieldsButton;
		private DevExpress.XtraEditors.LabelControl label4;
		private SuperTypeSelector _supertypeSelector;
		private DevExpress.XtraEditors.CheckEdit _isAbstractCheckBox;
		/// <summary>
		/// Takes its errors from the binding source, so it shows validation errors reported by the
		/// bound entity.
		/// </summary>
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private ForfEditor _forfsEditor;
		private GroupableModelElementMappingsEditor _entityMappingsEditor;
		private DevExpress.XtraEditors.GroupControl _inheritanceInformationGroupBox;
		private InheritanceHierarchyInfoViewer _inheritanceHierarchyInfoViewer;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private FieldsEditor _foreignKeyFieldsEditor;
		private System.Windows.Forms.TableLayoutPanel _topLayoutPanel;
		private System.Windows.Forms.Panel panel2;
		private DevExpress.XtraEditors.SimpleButton _locateSuperTypeInProjectExplorerButton;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private DevExpress.XtraEditors.SimpleButton _locateEntityInProjectExplorerButton;
		/// <summary>
		/// Shown instead of the tabs and header panel whenever no entity is being edited.
		/// </summary>
		private System.Windows.Forms.Label _selectLabel;
		private DevExpress.XtraTab.XtraTabControl _fieldsTabTabs;
		private DevExpress.XtraTab.XtraTabPage _entityFieldsTab;
		private DevExpress.XtraTab.XtraTabPage _uniqueConstraintsTab;
		private DevExpress.XtraTab.XtraTabPage _forfsTab;
		private DevExpress.XtraTab.XtraTabControl _mainTabs;
		private DevExpress.XtraTab.XtraTabPage _fieldsTab;
		private DevExpress.XtraTab.XtraTabPage _fieldMappingsTab;
		private DevExpress.XtraTab.XtraTabPage _inheritanceInfoTab;
		private DevExpress.XtraTab.XtraTabPage _codeGenInfoTab;
		#endregion

		/// <summary>CTor creating empty editor.</summary>
		public EntityEditor(string title) : this((EntityDefinition)null) {
			// The chained constructor ran first with a null entity, so the controls are already
			// hidden and only the title and viewer setting remain.
			this.Text = title;
			this._inheritanceHierarchyInfoViewer.AlwaysCreateNewGroup = true;
			// Replaces the icon set by the chained constructor, giving the empty editor a
			// different image from an entity-specific one.
			Icon = Gui.Properties.Resources.EditEntityIcon_v5;
		}
		
		/// <summary>CTor</summary>
		public EntityEditor(EntityDefinition entityToEdit) {
            InitializeComponent();
			this.Icon = SD.GalbeRa.Gui.Properties.Resources.EntityIcon_v5;
			// Puts error icons to the left of the name and group inputs.
			this._mainErrorProvider.SetIconAlignment(this._entityNameTextBox, ErrorIconAlignment.MiddleLeft);
			this._mainErrorProvider.SetIconAlignment(this._groupNameComboBox, ErrorIconAlignment.MiddleLeft);
			_editedEntity = entityToEdit;
			// A non-null entity here locks the editor to it for its whole lifetime.
			_inSpecificEntityMode = _editedEntity != null;
			if(_inSpecificEntityMode) {
				// in specific entity mode, we can't change the entity. Add title databinding
				base.DataBindings.Add(new Binding("Text", this._entityBindingSource, "FullName", true));
				// hide the select label, we'll start with having UI visible.
			}
			// With no entity, the tabs and header panel are hidden and only the selection prompt
			// shows.
			this.ShowHideControls(_inSpecificEntityMode);
		}

		/// <summary>
		/// Performs the actions required when the editor is loaded: hooks up the project controller events and binds the edited entity to the UI.
		/// </summary>
		public void PerformOnLoad() {
			ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
			if(controller != null) {
				// hook to changed events so we can update the controls or close itself, when our edited entity is changed or removed.
				controller.EntityDefinitionChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(ProjectController_EntityDefinitionChanged);
				controller.EntityDefinitionRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(ProjectController_EntityDefinitionRemoved);
				// The lambda captures the controller, so the code generation editor fetches
				// per-element-type defaults from whatever project the controller holds at the
				// moment it asks.
				this._codeGenerationInfoEditor.GetDefaultsContainerForElementTypeFunc = (et) => controller.ControlledProject.GetDefaultsForTargetElementType(et);
			}
			// Runs after the subscriptions, so changes made from now on reach the handlers; it
			// returns at once when there is no entity yet.
			this.BindEntityToUI();
		}
		
		/// <summary>
		/// Activates a specific editor part inside this editor
		/// </summary>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="representedObject">The represented object.</param>
		public void ActivateEditorPart(SourceLocationEditorHintType editorHint, object representedObject = null) {
			// Null when the represented object is absent or not a field; only the Fields and
			// Mappings cases use it, while the code generation case passes the raw object on.
			var fieldToSelect = representedObject as IFieldElementCore;
			// Hints not listed leave the selected tabs as they are.
			switch(editorHint) {
				case SourceLocationEditorHintType.Fields:
				case SourceLocationEditorHintType.Fields_Forfs:
					_mainTabs.SelectedTabPage = _fieldsTab;
					_fieldsTabTabs.SelectedTabPage = _entityFieldsTab;
					if(fieldToSelect != null)
						this._fieldsEditor.SelectField(fieldToSelect);
					break;
				case SourceLocationEditorHintType.Mappings:
					_mainTabs.SelectedTabPage = _fieldMappingsTab;
					if(fieldToSelect != null)
						this._entityMappingsEditor.SelectFieldMapping(fieldToSelect);
					break;
				case SourceLocationEditorHintType.CodeGenerationInfo:
					this._mainTabs.SelectedTabPage = _codeGenInfoTab;
					this._codeGenerationInfoEditor.SelectElement(representedObject);
					break;
				case SourceLocationEditorHintType.InheritanceInfo:
					this._mainTabs.SelectedTabPage = _inheritanceInfoTab;
					break;
				case SourceLocationEditorHintType.Fields_UniqueConstraints:
					_mainTabs.SelectedTabPage = _fieldsTab;
					_fieldsTabTabs.SelectedTabPage = _uniqueConstraintsTab;
					break;
				case SourceLocationEditorHintType.EntityElements_ForeignKeyMappedField:
					_mainTabs.SelectedTabPage = _fieldsTab;
					_fieldsTabTabs.SelectedTabPage = _forfsTab;
					break;
			}
		}


		/// <summary>
		/// Edits the entity passed in Entity toEdit, provided this editor is not in specific entity mode.
		/// </summary>
		/// <param name="entityToEdit">The entity to edit.</param>
		/// <exception cref="InvalidOperationException">Thrown when the editor is in specific entity mode.</exception>
		internal void EditEntity(EntityDefinition entityToEdit) {
			if(_inSpecificEntityMode) {
				throw new InvalidOperationException("The entity editor is in specific entity mode, can't be set to edit another entity.");
			}
			// A null entity is ignored, so the current entity and the visible UI stay unchanged.
			if(entityToEdit == null)
				return;

			ShowHideControls(true);
			this._editedEntity = entityToEdit;
			// Binding is deferred through the message queue, and the entity field is assigned
			// first, so the queued call binds the latest entity; BeginInvoke needs the control's
			// window handle to exist already.
			this.BeginInvoke(new System.Windows.Forms.MethodInvoker(this.BindEntityToUI));
		}


		/// <summary>
		/// Shows/hides the label and the pane displaying the control
		/// </summary>
		/// <param name="enable">if set to <c>true</c> [enable].</param>
		private void ShowHideControls(bool enable) {
			// Suspending layout lets the three visibility changes apply in a single layout pass.
			base.SuspendLayout();
			this._selectLabel.Visible = !enable;
			this._mainTabs.Visible	= enable;
			this._topLayoutPanel.Visible = enable;
			base.ResumeLayout();
		}


		/// <summary>
		/// Repopulates the code generation info editor with the references to the EntityDefinition controlled
		/// </summary>
		private void RefreshCodeGenerationInfoEditor() {
			if(_editedEntity == null)
				return;
			// The editor is handed every element of the entity that can carry output settings, so
			// it has to be refreshed whenever fields, constraints or mappings change.
			_codeGenerationInfoEditor.RefreshElements(_editedEntity.GetAllContainedOutputSettingValuesTargets());
		}
		
		
		/// <summary>
		/// Handles the situation where the inheritance info has changed of the entity being edited, or for which the supertype has changed. For example
		/// disabling the identifying fields' textbox and button, adding or removing the Inheritance Info tab etc.
		/// </summary>
		private void HandleInheritanceInfoChangedForEntityEdited() {
			// The abstract flag can only be edited while the entity takes part in an inheritance
			// hierarchy.
			_isAbstractCheckBox.Enabled = GuiStateSingleton.GetInstance().CurrentProject.IsInInheritanceHierarchy(_editedEntity);
			// A subtype doesn't choose its own identifying fields, so the label, text box and edit
			// button are disabled for it.
			var isSubType = GuiStateSingleton.GetInstance().CurrentProject.IsSubType(_editedEntity);
			_identifyingFieldsLabel.Enabled = !isSubType;
			_identifyingFieldsTextBox.Enabled = !isSubType;
			_editIdentifyingFieldsButton.Enabled = !isSubType;
			
			// refetch the graph.
			_inheritanceHierarchyInfoViewer.VisualizeInheritanceGraph();
			var selectedSuperType = _supertypeSelector.SelectedValue;
			// The locate button is enabled only for a real supertype; it stays disabled for no
			// selection or the DummyEntityDefinition placeholder, matching the guards in its click
			// handler.
			this._locateSuperTypeInProjectExplorerButton.Enabled = (!(selectedSuperType is DummyEntityDefinition)) && selectedSuperType != null;
			ShowHideInheritanceInfoTab();
		}


		/// <summary>
		/// Shows hides the inheritance info tab if the entity edited needs it.
		/// </summary>
		private void ShowHideInheritanceInfoTab() {
			// The previous state is kept so that only a change from disabled to enabled switches
			// the selected tab.
			bool wasEnabled = this._inheritanceInfoTab.PageEnabled;
			// visible when entity inheritance type is not none.
			this._inheritanceInfoTab.PageEnabled = (_editedEntity.InheritanceType != InheritanceHierarchyType.None);
			
			// Example: in specific mode the entity's InheritanceType changes from None to a
			// hierarchy type, so the page becomes enabled and gets selected; in empty mode it is
			// enabled but not selected. If the page is later disabled while selected, the Fields
			// tab is selected instead.
			if(this._inheritanceInfoTab.PageEnabled != wasEnabled) {
				// change, so if the tab was enabled which wasn't first, select the tab
				if(_inheritanceInfoTab.PageEnabled && _inSpecificEntityMode)
					this._mainTabs.SelectedTabPage = _inheritanceInfoTab;
			}
			// if indeed the tab was selected, move to the first tab
			if(this._mainTabs.SelectedTabPage == this._inheritanceInfoTab && !_inheritanceInfoTab.PageEnabled)
				this._mainTabs.SelectedTabPage = _fieldsTab;
		}


		/// <summary>
		/// Handles the situation where the selected supertype has changed for the entity being edited.
		/// </summary>
		private void HandleSuperTypeChanged() {
			EntityDefinition superType = this._supertypeSelector.SelectedValue;
			// With no supertype the entity keeps its own inheritance type; otherwise it takes over
			// the supertype's type.
			if(superType == null) {
				// there was no super-type.
				GuiStateSingleton.GetInstance().CurrentProject.SetSuperTypeForEntity(_editedEntity, null, _editedEntity.InheritanceType);
			} else {
				GuiStateSingleton.GetInstance().CurrentProject.SetSuperTypeForEntity(_editedEntity, superType, superType.InheritanceType);
			}

			// The UI is refreshed here because the supertype and hierarchy may have changed
			// enablement and the inheritance graph.
			HandleInheritanceInfoChangedForEntityEdited();
		}
		
		/// <summary>
		/// Release all resources used by this control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// components owns the binding source, error provider and tooltip, so disposing it
			// releases them.
			if(disposing && (components != null)) {
				components.Dispose();
			}
			if(disposing) {
				// Unsubscribing stops the controller from keeping this disposed control alive and
				// calling into it on later changes.
				ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
				if(controller != null) {
					// unhook events
					controller.EntityDefinitionChanged -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(this.ProjectController_EntityDefinitionChanged);
					controller.EntityDefinitionRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(this.ProjectController_EntityDefinitionRemoved);
				}
			}
			base.Dispose(disposing);
		}
		#region Class Event handlers

		/// <summary>
		/// Binds the selected entity to the UI.
		/// </summary>
		private void BindEntityToUI() {
			if(this._editedEntity == null) {
				return;
			}

			// first suspend all binding to improve performance
			base.SuspendLayout();
			// Set before any BindData call, because binding the supertype selector can raise
			// SelectedIndexChanged, which would otherwise call SetSuperTypeForEntity with the
			// value just loaded.
			this._suppressEvents = true;
			// Rebinds the name, group, identifying fields and abstract controls and, in specific
			// mode, the title.
			this._entityBindingSource.DataSource = _editedEntity;
		
			// bind all editors to the data
			this._fieldsEditor.BindData(this._editedEntity);
			this._ucEditor.BindData(this._editedEntity);
			this._forfsEditor.BindData(this._editedEntity);
			this._entityMappingsEditor.BindData(this._editedEntity);
			this._inheritanceHierarchyInfoViewer.BindData(this._editedEntity);
			this._supertypeSelector.BindData(this._editedEntity);
			// Runs after the supertype selector is bound, because it reads the selector's
			// SelectedValue to enable the locate button.
			HandleInheritanceInfoChangedForEntityEdited();
			ShowHideInheritanceInfoTab();
			RefreshCodeGenerationInfoEditor();
		
			// Cleared again so that user edits made after binding reach the handlers.
			_suppressEvents = false;
			base.ResumeLayout();
		}

		private void ProjectController_EntityDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e) {
			// A specific-mode editor keeps its entity even when that entity is removed.
			if(_inSpecificEntityMode || _suppressEvents)
				return;

			// check if it's the one we're editing... 
			if(e.InvolvedElement == _editedEntity) {
				// it is. Reset selected entity and sort of close editor. 
				_editedEntity = null;
				BindEntityToUI();
				// Hides the tabs and shows the prompt to select an entity.
				ShowHideControls(false);
			}
		}

		/// <summary>
		/// handle different types of changes to entity definition
		/// </summary>
		private void ProjectController_EntityDefinitionChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e) {
			if(_suppressEvents)
				return;
			// check if it's the one we're editing... 
			if(e.InvolvedElement != _editedEntity)
				return;

			// Hierarchy and supertype changes only affect which controls are enabled; name, field,
			// constraint, related-field and mapping changes alter the code generation targets.
			// Other change types need no action here.
			switch(e.TypeOfChange) {
				case GroupableModelElementChangeType.InheritanceHierarchy:
				case GroupableModelElementChangeType.SuperType:
					// calculate state of disabled/enabled controls.
					HandleInheritanceInfoChangedForEntityEdited();
					break;
				case GroupableModelElementChangeType.Name:
				case GroupableModelElementChangeType.Fields:
				case GroupableModelElementChangeType.UniqueConstraints:
				case GroupableModelElementChangeType.FieldsMappedOntoRelatedFields:
				case GroupableModelElementChangeType.FieldMappingChange:
					RefreshCodeGenerationInfoEditor();
					break;
			}
		}


		/// <summary>
		/// Handles the Click event of the _editIdentifyingFieldsButton control.
		/// </summary>
		private void _editIdentifyingFieldsButton_Click(object sender, System.EventArgs e) {
			// when clicked, popup the identifying field selector.
			List<IFieldElementCore> selectedElements;
			// The dialog is disposed when the block ends, so the checked elements are copied to a
			// local first.
			using(FieldSelector selector = new FieldSelector("Select identifying fields", true)) {
				// Lists the entity's potential identifying fields, with its current identifying
				// fields passed as the second list.
				selector.BindData(_editedEntity.PotentialIdentifyingFields.Cast<IFieldElementCore>(), _editedEntity.IdentifyingFields.Cast<IFieldElementCore>());
				// Cancelling leaves the entity's identifying fields unchanged.
				if(selector.ShowDialog(this) == DialogResult.Cancel)
					return;
				selectedElements = selector.CheckedElements;
			}
			// ok, so apply these selected elements to the entity.
			try {
				// Every checked element is cast to IIdentifyingField; an element that doesn't
				// implement it makes Cast throw InvalidCastException.
				_editedEntity.SetIdentifyingFields(selectedElements.Cast<IIdentifyingField>().ToList(), true);
			}
			catch(ValidationException val) {
				// A validation failure is reported to the user instead of being propagated out of
				// the click handler.
				MessageBox.Show(this, val.Message, @"Invalid set of identifying fields selected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}


		private void _supertypeSelector_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Ignores selection changes made by BindEntityToUI while it binds the selector.
			if(this._suppressEvents)
				return;

			// super type has changed.
			HandleSuperTypeChanged();
		}


		private void _isAbstractCheckBox_Click(object sender, System.EventArgs e) {
			// Writes the flag straight to the entity, in addition to the CheckState binding on the
			// same property.
			_editedEntity.IsAbstract = _isAbstractCheckBox.Checked;
		}

		private void _locateEntityInProjectExplorerButton_Click(object sender, System.EventArgs e) {
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedEntity);
		}

		private void _locateSuperTypeInProjectExplorerButton_Click(object sender, EventArgs e) {
			var superType = _supertypeSelector.SelectedValue;
			if(superType == null)
				return;
			// The placeholder entry isn't part of the project, so there is nothing to locate.
			if(superType is DummyEntityDefinition)
				return;
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(superType);
		}

		/// <summary>
		/// Clears the entity's errors on closing; the cancel argument is never set, so this editor
		/// never blocks closing.
		/// </summary>
		void IMdiChild.PerformOnClosing(System.ComponentModel.CancelEventArgs e) {
			// if an entity is being edited, clear the errors.
			if(_editedEntity != null)
				_editedEntity.ClearErrors();
		}

		void IMdiChild.PerformOnClosed() { }

		void IMdiChild.PerformOnGotFocus() { }

		void IMdiChild.PerformOnLostFocus() { }

		#endregion

	    /// <summary>
	    /// Set by the constructors and exposed through IIconProvider; it can't be changed from
	    /// outside.
	    /// </summary>
	    public System.Drawing.Image Icon { get; private set; }

		#region Component Designer generated code
		/// <summary>
		/// Builds the control tree. A two-column header (about 60/40) holds name, group and
		/// identifying fields on the left and supertype and abstract on the right. Below it sit the
		/// main tabs with their headers at the bottom: Fields, which nests entity fields, unique
		/// constraints and related-field tabs, then Field mappings, Inheritance info and Code
		/// generation info. The header inputs are bound to _entityBindingSource.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._fieldsTabTabs = new DevExpress.XtraTab.XtraTabControl();
			this._entityFieldsTab = new DevExpress.XtraTab.XtraTabPage();
			this._fieldsEditor = new FieldsEditor();
			this._uniqueConstraintsTab = new DevExpress.XtraTab.XtraTabPage();
			this._ucEditor = new UniqueConstraintEditor();
			this._forfsTab = new DevExpress.XtraTab.XtraTabPage();
			this._forfsEditor = new ForfEditor();
			this._entityMappingsEditor = new GroupableModelElementMappingsEditor();
			this._inheritanceInformationGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._inheritanceHierarchyInfoViewer = new InheritanceHierarchyInfoViewer();
			this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
			this._codeGenerationInfoEditor = new CodeGeneratorInfoEditor();
			this._foreignKeyFieldsEditor = new FieldsEditor();
			this.panel1 = new System.Windows.Forms.Panel();
			this._locateSuperTypeInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._isAbstractCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this._entityBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._supertypeSelector = new SuperTypeSelector();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this._editIdentifyingFieldsButton = new DevExpress.XtraEditors.SimpleButton();
			this._identifyingFieldsTextBox = new DevExpress.XtraEditors.TextEdit();
			this._identifyingFieldsLabel = new DevExpress.XtraEditors.LabelControl();
			this._groupNameComboBox = new GroupNameEditor();
			this._entityNameTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._topLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this._locateEntityInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new System.Windows.Forms.Label();
			this._mainTabs = new DevExpress.XtraTab.XtraTabControl();
			this._fieldsTab = new DevExpress.XtraTab.XtraTabPage();
			this._fieldMappingsTab = new DevExpress.XtraTab.XtraTabPage();
			this._inheritanceInfoTab = new DevExpress.XtraTab.XtraTabPage();
			this._codeGenInfoTab = new DevExpress.XtraTab.XtraTabPage();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._fieldsTabTabs)).BeginInit();
			this._fieldsTabTabs.SuspendLayout();
			this._entityFieldsTab.SuspendLayout();
			this._uniqueConstraintsTab.SuspendLayout();
			this._forfsTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._inheritanceInformationGroupBox)).BeginInit();
			this._inheritanceInformationGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._isAbstractCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._entityBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._identifyingFieldsTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._entityNameTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			this._topLayoutPanel.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainTabs)).BeginInit();
			this._mainTabs.SuspendLayout();
			this._fieldsTab.SuspendLayout();
			this._fieldMappingsTab.SuspendLayout();
			this._inheritanceInfoTab.SuspendLayout();
			this._codeGenInfoTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this._fieldsTabTabs);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(823, 545);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "Field oriented elements";
			// 
			// _fieldsTabTabs
			// 
			this._fieldsTabTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._fieldsTabTabs.Location = new System.Drawing.Point(5, 24);
			this._fieldsTabTabs.Name = "_fieldsTabTabs";
			this._fieldsTabTabs.SelectedTabPage = this._entityFieldsTab;
			this._fieldsTabTabs.Size = new System.Drawing.Size(813, 516);
			this._fieldsTabTabs.TabIndex = 3;
			this._fieldsTabTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this._entityFieldsTab,
			this._uniqueConstraintsTab,
			this._forfsTab});
			// 
			// _entityFieldsTab
			// 
			this._entityFieldsTab.Controls.Add(this._fieldsEditor);
			this._entityFieldsTab.Name = "_entityFieldsTab";
			this._entityFieldsTab.Size = new System.Drawing.Size(807, 488);
			this._entityFieldsTab.Text = "E&ntity fields";
			// 
			// _fieldsEditor
			// 
			this._fieldsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._fieldsEditor.Location = new System.Drawing.Point(3, 3);
			this._fieldsEditor.Name = "_fieldsEditor";
			this._fieldsEditor.Size = new System.Drawing.Size(801, 482);
			this._fieldsEditor.TabIndex = 0;
			// 
			// _uniqueConstraintsTab
			// 
			this._uniqueConstraintsTab.Controls.Add(this._ucEditor);
			this._uniqueConstraintsTab.Name = "_uniqueConstraintsTab";
			this._uniqueConstraintsTab.Size = new System.Drawing.Size(807, 488);
			this._uniqueConstraintsTab.Text = "Uni&que constraints";
			// 
			// _ucEditor
			// 
			this._ucEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._ucEditor.Location = new System.Drawing.Point(3, 3);
			this._ucEditor.Name = "_ucEditor";
			this._ucEditor.Size = new System.Drawing.Size(807, 479);
			this._ucEditor.TabIndex = 0;
			// 
			// _forfsTab
			// 
			this._forfsTab.Controls.Add(this._forfsEditor);
			this._forfsTab.Name = "_forfsTab";
			this._forfsTab.Size = new System.Drawing.Size(807, 488);
			this._forfsTab.Text = "Fields mapped onto &related fields";
			// 
			// _forfsEditor
			// 
			this._forfsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._forfsEditor.Location = new System.Drawing.Point(3, 3);
			this._forfsEditor.Name = "_forfsEditor";
			this._forfsEditor.Size = new System.Drawing.Size(807, 479);
			this._forfsEditor.TabIndex = 0;
			// 
			// _entityMappingsEditor
			// 
			this._entityMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._entityMappingsEditor.Location = new System.Drawing.Point(3, 3);
			this._entityMappingsEditor.Name = "_entityMappingsEditor";
			this._entityMappingsEditor.Size = new System.Drawing.Size(823, 545);
			this._entityMappingsEditor.TabIndex = 0;
			// 
			// _inheritanceInformationGroupBox
			// 
			this._inheritanceInformationGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._inheritanceInformationGroupBox.Controls.Add(this._inheritanceHierarchyInfoViewer);
			this._inheritanceInformationGroupBox.Location = new System.Drawing.Point(3, 3);
			this._inheritanceInformationGroupBox.Name = "_inheritanceInformationGroupBox";
			this._inheritanceInformationGroupBox.Size = new System.Drawing.Size(823, 545);
			this._inheritanceInformationGroupBox.TabIndex = 0;
			this._inheritanceInformationGroupBox.Text = "Inheritance information";
			// 
			// _inheritanceHierarchyInfoViewer
			// 
			this._inheritanceHierarchyInfoViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._inheritanceHierarchyInfoViewer.Location = new System.Drawing.Point(2, 20);
			this._inheritanceHierarchyInfoViewer.Name = "_inheritanceHierarchyInfoViewer";
			this._inheritanceHierarchyInfoViewer.Size = new System.Drawing.Size(819, 523);
			this._inheritanceHierarchyInfoViewer.TabIndex = 0;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox2.Location = new System.Drawing.Point(3, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(823, 545);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(2, 20);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(819, 523);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// _foreignKeyFieldsEditor
			// 
			this._foreignKeyFieldsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._foreignKeyFieldsEditor.Location = new System.Drawing.Point(3, 3);
			this._foreignKeyFieldsEditor.Name = "_foreignKeyFieldsEditor";
			this._foreignKeyFieldsEditor.Size = new System.Drawing.Size(832, 500);
			this._foreignKeyFieldsEditor.TabIndex = 1;
			// 
			// panel1
			// 
			this.panel1.CausesValidation = false;
			this.panel1.Controls.Add(this._locateSuperTypeInProjectExplorerButton);
			this.panel1.Controls.Add(this._isAbstractCheckBox);
			this.panel1.Controls.Add(this._supertypeSelector);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(503, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(329, 79);
			this.panel1.TabIndex = 0;
			// 
			// _locateSuperTypeInProjectExplorerButton
			// 
			this._locateSuperTypeInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateSuperTypeInProjectExplorerButton.Image = SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._locateSuperTypeInProjectExplorerButton.Location = new System.Drawing.Point(298, 3);
			this._locateSuperTypeInProjectExplorerButton.Name = "_locateSuperTypeInProjectExplorerButton";
			this._locateSuperTypeInProjectExplorerButton.Size = new System.Drawing.Size(28, 21);
			this._locateSuperTypeInProjectExplorerButton.TabIndex = 1;
			this._mainTooltip.SetToolTip(this._locateSuperTypeInProjectExplorerButton, "Locate Super-type in Project Explorer");
			this._locateSuperTypeInProjectExplorerButton.Click += new System.EventHandler(this._locateSuperTypeInProjectExplorerButton_Click);
			// 
			// _isAbstractCheckBox
			// 
			this._isAbstractCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this._entityBindingSource, "IsAbstract", true));
			this._isAbstractCheckBox.Location = new System.Drawing.Point(3, 27);
			this._isAbstractCheckBox.Name = "_isAbstractCheckBox";
			this._isAbstractCheckBox.Properties.Caption = "Is abstract";
			this._isAbstractCheckBox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this._isAbstractCheckBox.Size = new System.Drawing.Size(82, 19);
			this._isAbstractCheckBox.TabIndex = 2;
			this._isAbstractCheckBox.Click += new System.EventHandler(this._isAbstractCheckBox_Click);
			// 
			// _entityBindingSource
			// 
			this._entityBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition);
			// 
			// _supertypeSelector
			// 
			this._supertypeSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._supertypeSelector.Location = new System.Drawing.Point(65, 4);
			this._supertypeSelector.Name = "_supertypeSelector";
			this._supertypeSelector.PreselectPreferredSuperType = false;
			this._supertypeSelector.SelectedValue = null;
			this._supertypeSelector.Size = new System.Drawing.Size(227, 21);
			this._supertypeSelector.TabIndex = 0;
			this._supertypeSelector.SelectedIndexChanged += new System.EventHandler(this._supertypeSelector_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(5, 7);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(54, 13);
			this.label4.TabIndex = 3;
			this.label4.Text = "Subtype of";
			// 
			// _editIdentifyingFieldsButton
			// 
			this._editIdentifyingFieldsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._editIdentifyingFieldsButton.Location = new System.Drawing.Point(429, 53);
			this._editIdentifyingFieldsButton.Name = "_editIdentifyingFieldsButton";
			this._editIdentifyingFieldsButton.Size = new System.Drawing.Size(61, 21);
			this._editIdentifyingFieldsButton.TabIndex = 3;
			this._editIdentifyingFieldsButton.Text = "Edit...";
			this._mainTooltip.SetToolTip(this._editIdentifyingFieldsButton, "Edit Identifying fields for this entity");
			this._editIdentifyingFieldsButton.Click += new System.EventHandler(this._editIdentifyingFieldsButton_Click);
			// 
			// _identifyingFieldsTextBox
			// 
			this._identifyingFieldsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._identifyingFieldsTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._entityBindingSource, "IdentifyingFieldsAsString", true));
			this._identifyingFieldsTextBox.Enabled = false;
			this._identifyingFieldsTextBox.Location = new System.Drawing.Point(94, 54);
			this._identifyingFieldsTextBox.Name = "_identifyingFieldsTextBox";
			this._identifyingFieldsTextBox.Size = new System.Drawing.Size(329, 20);
			this._identifyingFieldsTextBox.TabIndex = 2;
			// 
			// _identifyingFieldsLabel
			// 
			this._identifyingFieldsLabel.Location = new System.Drawing.Point(9, 57);
			this._identifyingFieldsLabel.Name = "_identifyingFieldsLabel";
			this._identifyingFieldsLabel.Size = new System.Drawing.Size(80, 13);
			this._identifyingFieldsLabel.TabIndex = 3;
			this._identifyingFieldsLabel.Text = "Identifying fields";
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this._entityBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(94, 28);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.SelectedValue = "";
			this._groupNameComboBox.Size = new System.Drawing.Size(397, 21);
			this._groupNameComboBox.TabIndex = 2;
			// 
			// _entityNameTextBox
			// 
			this._entityNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._entityNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._entityBindingSource, "Name", true));
			this._entityNameTextBox.Location = new System.Drawing.Point(94, 4);
			this._entityNameTextBox.Name = "_entityNameTextBox";
			this._entityNameTextBox.Size = new System.Drawing.Size(363, 20);
			this._entityNameTextBox.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 30);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Group name";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Entity name";
			// 
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			this._mainErrorProvider.DataSource = this._entityBindingSource;
			// 
			// _topLayoutPanel
			// 
			this._topLayoutPanel.ColumnCount = 2;
			this._topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 59.95288F));
			this._topLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40.04712F));
			this._topLayoutPanel.Controls.Add(this.panel2, 0, 0);
			this._topLayoutPanel.Controls.Add(this.panel1, 1, 0);
			this._topLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._topLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._topLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
			this._topLayoutPanel.Name = "_topLayoutPanel";
			this._topLayoutPanel.RowCount = 1;
			this._topLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._topLayoutPanel.Size = new System.Drawing.Size(835, 85);
			this._topLayoutPanel.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this._locateEntityInProjectExplorerButton);
			this.panel2.Controls.Add(this._groupNameComboBox);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this._editIdentifyingFieldsButton);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this._identifyingFieldsTextBox);
			this.panel2.Controls.Add(this._entityNameTextBox);
			this.panel2.Controls.Add(this._identifyingFieldsLabel);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(3, 3);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(494, 79);
			this.panel2.TabIndex = 0;
			// 
			// _locateEntityInProjectExplorerButton
			// 
			this._locateEntityInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateEntityInProjectExplorerButton.Image = SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._locateEntityInProjectExplorerButton.Location = new System.Drawing.Point(462, 4);
			this._locateEntityInProjectExplorerButton.Name = "_locateEntityInProjectExplorerButton";
			this._locateEntityInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateEntityInProjectExplorerButton.TabIndex = 1;
			this._mainTooltip.SetToolTip(this._locateEntityInProjectExplorerButton, "Locate Entity in Project Explorer");
			this._locateEntityInProjectExplorerButton.Click += new System.EventHandler(this._locateEntityInProjectExplorerButton_Click);
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.Location = new System.Drawing.Point(272, 296);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(290, 73);
			this._selectLabel.TabIndex = 1;
			this._selectLabel.Text = "Please select an Entity in the Project Explorer";
			this._selectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _mainTabs
			// 
			this._mainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
			this._mainTabs.Location = new System.Drawing.Point(0, 85);
			this._mainTabs.Name = "_mainTabs";
			this._mainTabs.SelectedTabPage = this._fieldsTab;
			this._mainTabs.Size = new System.Drawing.Size(835, 579);
			this._mainTabs.TabIndex = 2;
			this._mainTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this._fieldsTab,
			this._fieldMappingsTab,
			this._inheritanceInfoTab,
			this._codeGenInfoTab});
			// 
			// _fieldsTab
			// 
			this._fieldsTab.Controls.Add(this.groupBox1);
			this._fieldsTab.Name = "_fieldsTab";
			this._fieldsTab.Size = new System.Drawing.Size(829, 551);
			this._fieldsTab.Text = "Fields";
			// 
			// _fieldMappingsTab
			// 
			this._fieldMappingsTab.Controls.Add(this._entityMappingsEditor);
			this._fieldMappingsTab.Name = "_fieldMappingsTab";
			this._fieldMappingsTab.Size = new System.Drawing.Size(829, 551);
			this._fieldMappingsTab.Text = "Field &mappings";
			// 
			// _inheritanceInfoTab
			// 
			this._inheritanceInfoTab.Controls.Add(this._inheritanceInformationGroupBox);
			this._inheritanceInfoTab.Name = "_inheritanceInfoTab";
			this._inheritanceInfoTab.Size = new System.Drawing.Size(829, 551);
			this._inheritanceInfoTab.Text = "In&heritance info";
			// 
			// _codeGenInfoTab
			// 
			this._codeGenInfoTab.Controls.Add(this.groupBox2);
			this._codeGenInfoTab.Name = "_codeGenInfoTab";
			this._codeGenInfoTab.Size = new System.Drawing.Size(829, 551);
			this._codeGenInfoTab.Text = "&Code generation info";
			// 
			// EntityEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CausesValidation = false;
			this.Controls.Add(this._mainTabs);
			this.Controls.Add(this._topLayoutPanel);
			this.Controls.Add(this._selectLabel);
			this.Name = "EntityEditor";
			this.Size = new System.Drawing.Size(835, 664);
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._fieldsTabTabs)).EndInit();
			this._fieldsTabTabs.ResumeLayout(false);
			this._entityFieldsTab.ResumeLayout(false);
			this._uniqueConstraintsTab.ResumeLayout(false);
			this._forfsTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._inheritanceInformationGroupBox)).EndInit();
			this._inheritanceInformationGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._isAbstractCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._entityBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._identifyingFieldsTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._entityNameTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			this._topLayoutPanel.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainTabs)).EndInit();
			this._mainTabs.ResumeLayout(false);
			this._fieldsTab.ResumeLayout(false);
			this._fieldMappingsTab.ResumeLayout(false);
			this._inheritanceInfoTab.ResumeLayout(false);
			this._codeGenInfoTab.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
