namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using SD.GalbeRa.ApplicationCore;
	using SD.GalbeRa.ApplicationCore.Configuration;
	using SD.GalbeRa.ApplicationCore.EntityModel;
	using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
	using SD.GalbeRa.ApplicationCore.EventArguments;
	using SD.GalbeRa.ApplicationCore.Interfaces;
	using SD.GalbeRa.ApplicationCore.ProjectClasses;
	using SD.GalbeRa.Gui.Classes;
	using DevExpress.XtraEditors;

	/// <summary>
	/// Edit a typed list
	/// </summary>
	internal sealed partial class TypedListEditor : DevExpress.XtraEditors.XtraUserControl, IIconProvider, IEditorForm
	{
		#region Fields
		private TypedListDefinition _editedTypedList;
		private readonly bool _inSpecificTypedListMode;
		#endregion
		

		#region Class Construction
		internal TypedListEditor(String title) : this((TypedListDefinition)null)
		{
			this.Text = title;
			this.Icon = Properties.Resources.EditTypedListIcon_v5;
		}


		/// <summary>
		/// CTor.
		/// </summary>
		public TypedListEditor(TypedListDefinition toEdit)
		{
			InitializeComponent();
			this.Icon = Properties.Resources.TypedListIcon_v5;
			_editedTypedList = toEdit;
			_mainErrorProvider.SetIconAlignment(_typedListNameTextBox, ErrorIconAlignment.MiddleLeft);
			_mainErrorProvider.SetIconAlignment(_groupNameComboBox, ErrorIconAlignment.MiddleLeft);
			// A non-null definition fixes this instance to that one list for its lifetime; a null
			// one (title constructor) starts in general mode where EditTypedList may swap lists
			// later.
			_inSpecificTypedListMode = _editedTypedList != null;
			if(_inSpecificTypedListMode)
			{
				// only when this control is in specific mode should we bind the text box, otherwise we can't edit it's contents as there's a
				// 2way databinding on the textbox and the typed lists name in the project explorer
				this.DataBindings.Add(new Binding("Text", this._typedListBindingSource, "FullName", true));
			}
			ShowHideControls(_inSpecificTypedListMode);
			var controller = GuiStateSingleton.GetInstance().ProjectController;
			if(controller != null)
			{
				controller.TypedListDefinitionChanged += controller_TypedListDefinitionChanged;
				controller.TypedListDefinitionRemoved += controller_TypedListDefinitionRemoved;
				// Defaults are looked up through the controller's project at call time, not
				// captured when the editor is built.
				_codeGenerationInfoEditor.GetDefaultsContainerForElementTypeFunc = et => controller.ControlledProject.GetDefaultsForTargetElementType(et);
			}
			BindTypedListToUI();
		}
		#endregion


		#region Interface Implementations
		public void ActivateEditorPart(SourceLocationEditorHintType editorHint, object representedObject = null)
		{
			var representedField = representedObject as TypedListFieldDefinition;
			switch(editorHint)
			{
				case SourceLocationEditorHintType.Unknown:
					_editorTabs.SelectedTabPage = _entitiesTab;
					break;
				case SourceLocationEditorHintType.Fields:
					_editorTabs.SelectedTabPage = _fieldsTab;
					if(representedField != null)
					{
						// Only a TypedListFieldDefinition is selected; any other object just opens
						// the Fields tab.
						_fieldsEditor.SelectField(representedField);
					}
					break;
				case SourceLocationEditorHintType.Relationships:
					_editorTabs.SelectedTabPage = _relationshipsTab;
					break;
				case SourceLocationEditorHintType.CodeGenerationInfo:
					_editorTabs.SelectedTabPage = _codeGenInfoTab;
					// representedObject goes through unchecked, so it may be the list, a field, or
					// null.
					_codeGenerationInfoEditor.SelectElement(representedObject);
					break;
			}
		}


		/// <summary>
		/// Performs the on load action
		/// </summary>
		public void PerformOnLoad()
		{
			
		}
		#endregion
		

		/// <summary>
		/// Edits the typed list passed in. Requires the specific mode to be off.
		/// </summary>
		/// <param name="typedListToEdit">The typed list to edit.</param>
		internal void EditTypedList(TypedListDefinition typedListToEdit)
		{
			// Specific mode binds the control Text to FullName once at construction, so switching
			// lists here would leave that binding on the old definition.
			if(_inSpecificTypedListMode)
			{
				throw new InvalidOperationException("The typed list editor is in specific typed list mode, can't be set to edit another typed list.");
			}
			// A null selection leaves the current list and visible state unchanged rather than
			// clearing the editor.
			if(typedListToEdit == null)
			{
				return;
			}
			// Controls are shown before rebinding so the sub-editors are visible when they
			// visualize the new list.
			ShowHideControls(true);
			_editedTypedList = typedListToEdit;
			BindTypedListToUI();
		}


		/// <summary>
		/// Binds the edit typed list to the UI.
		/// </summary>
		private void BindTypedListToUI()
		{
			if(_editedTypedList == null)
			{
				return;
			}
			// The binding source must get the list first so name, group name and error provider
			// bindings track it before the sub-editors are bound.
			_typedListBindingSource.DataSource = _editedTypedList;
			_entitySelector.BindData(_editedTypedList);
			_relationshipsEditor.BindData(_editedTypedList);
			_fieldsEditor.BindData(_editedTypedList);
			// Visualization runs after all three BindData calls, as relationships and fields may
			// depend on the entity selection already bound.
			_relationshipsEditor.VisualizeTypedList();
			_fieldsEditor.VisualizeData();
			RefreshCodeGenerationInfoEditor();
		}


		#region Event handlers
		/// <summary>
		/// Shows the or hides controls on screen when a typed list is selected
		/// </summary>
		/// <param name="enable">if set to <c>true</c> [enable].</param>
		private void ShowHideControls(bool enable)
		{
			this._selectLabel.Visible = !enable;
			this._editorTabs.Visible = enable;
			this._topLayoutPanel.Visible = enable;
		}


		/// <summary>
		/// Refreshes the code generation info editor.
		/// </summary>
		private void RefreshCodeGenerationInfoEditor()
		{
			if(_editedTypedList == null)
			{
				return;
			}
			var toRefresh = new List<IOutputSettingValuesTarget>();
			toRefresh.Add(_editedTypedList);
			// The list itself comes first, then its fields sorted by alias with the name comparer,
			// e.g. aliases "B", "A" give list, A, B.
			toRefresh.AddRange(_editedTypedList.Fields.OrderBy(f => f.FieldAlias, ApplicationUtils.GetNameOrderingComparer()));
			_codeGenerationInfoEditor.RefreshElements(toRefresh);
		}


		/// <summary>
		/// Hadles the TypedListDefinitionRemoved event of the controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ProjectElementAddedRemovedEventArgs{TypedListDefinition}"/> instance containing the event data.</param>
		private void controller_TypedListDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<TypedListDefinition> e)
		{
			// In specific mode the editor keeps its list even if it is removed from the project;
			// only the general-mode editor clears itself.
			if (_inSpecificTypedListMode)
			{
				return;
			}

			// Reference comparison: only the exact definition instance being edited triggers the
			// reset.
			if (e.InvolvedElement == _editedTypedList)
			{
				// our typed list was removed from the project, disable gui and erase data
				_editedTypedList = null;
				// Bound sub-editors keep their data; only visibility is switched back to the
				// select prompt.
				ShowHideControls(false);
			}
		}


		/// <summary>
		/// Handles the TypedListDefinitionChanged event of the controller
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void controller_TypedListDefinitionChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<TypedListChangeType, TypedListDefinition> e)
		{
			switch (e.TypeOfChange)
			{
				// Only field add, remove and rename change the element set or its ordering in the
				// code generation editor; other changes need no refresh.
				case TypedListChangeType.Fields:
				case TypedListChangeType.FieldRemoved:
				case TypedListChangeType.FieldRenamed:
					RefreshCodeGenerationInfoEditor();
					break;
				case TypedListChangeType.EntityAliasesSet:
				case TypedListChangeType.Relationships:
					if(e.InvolvedElement == _editedTypedList)
					{
						_relationshipsEditor.VisualizeTypedList();
						_fieldsEditor.VisualizeData();
					}
					break;
			}
		}
		#endregion


		#region Class Property Definitions
		/// <summary>
		/// The icon to display for this form. Implementation of interface IIconProvider
		/// </summary>
		public Image Icon { get; private set; }
		#endregion


		#region IDisposable member implementation
		/// <summary>
		/// Releases the unmanaged resources used by the object and optionally releases the managed resources.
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
				// Handlers are removed from the controller current at dispose time; the controller
				// singleton holds these delegates, so without this the disposed editor would stay
				// reachable and keep reacting.
				var controller = GuiStateSingleton.GetInstance().ProjectController;
				if(controller != null)
				{
					controller.TypedListDefinitionChanged -= controller_TypedListDefinitionChanged;
					controller.TypedListDefinitionRemoved -= controller_TypedListDefinitionRemoved;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		
		#region Event handlers
		private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			// May be called with null after the list was removed; the button stays hidden then
			// since the top panel is hidden.
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(this._editedTypedList);
		}
		#endregion
	}
}
