using System;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Editor Mdi Child for the value type definition.
	/// </summary>
	internal partial class ValueTypeEditor : DevExpress.XtraEditors.XtraUserControl, IMdiChild, IIconProvider, IEditorForm
	{
		#region Class Member Declarations
		private ValueTypeDefinition _editedValueType;
		private bool _inSpecificValueTypeMode;
		#endregion
		
		/// <summary>
		/// CTor for showing a empty editor view
		/// </summary>
		/// <param name="title">Title to use for the Mdi child window.</param>
		internal ValueTypeEditor(string title) : this((ValueTypeDefinition)null)
		{
			// Runs after the chained constructor, so this title and icon replace the defaults set
			// there.
			this.Text = title;
			this.Icon = Resources.EditTvfCallIcon_v5;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ValueTypeEditor"/> class for passed in value type definition.
		/// </summary>
		/// <param name="toEdit">To edit.</param>
		internal ValueTypeEditor(ValueTypeDefinition toEdit)
		{
			this.InitializeComponent();
			this.Icon = Resources.ValueTypeIcon_v5;
			this._editedValueType = toEdit;
			this._mainErrorProvider.SetIconAlignment(this._valueTypeNameTextBox, ErrorIconAlignment.MiddleLeft);
			this._mainErrorProvider.SetIconAlignment(this._groupNameComboBox, ErrorIconAlignment.MiddleLeft);
			// A non-null value type at construction fixes the editor to that type for its whole
			// lifetime, and EditValueType will throw afterwards.
			this._inSpecificValueTypeMode = (this._editedValueType != null);
			if(this._inSpecificValueTypeMode)
			{
				// Only in specific mode does the window caption follow the TypeName of the bound
				// value type; the empty editor keeps the title passed in.
				this.DataBindings.Add(new Binding("Text", this._valueTypeBindingSource, "TypeName", true));
			}

			this.ShowHideControls(this._inSpecificValueTypeMode);
		}



		/// <summary>
		/// Activates the editor part for the hint specified. The hint specified should be an element matching the type hinted at. If the
		/// hint type specified can't be serviced, the editor part has to select a default part to select.
		/// </summary>
		/// <param name="editorHint">The editor hint type.</param>
		/// <param name="representedObject">Optional represented object, which can be picked up by the editing part to activiate a certain editor setting.</param>
		public void ActivateEditorPart(SourceLocationEditorHintType editorHint, object representedObject=null)
		{
			// Null when no object is given or it isn't a field, in which case only the tab is
			// switched.
			var representedObjectAsFieldCore = representedObject as IFieldElementCore;
			switch(editorHint)
			{
				case SourceLocationEditorHintType.Fields:
				case SourceLocationEditorHintType.FieldProperties:
					this._editorTabs.SelectedTabPage = this._fieldsTab;
					if(representedObjectAsFieldCore != null)
					{
						this._fieldsEditor.SelectField(representedObjectAsFieldCore);
					}
					break;
				case SourceLocationEditorHintType.CodeGenerationInfo:
					this._editorTabs.SelectedTabPage = this._codeGenInfoTab;
					// representedObject is passed through even when it is null.
					this._codeGenerationInfoEditor.SelectElement(representedObject);
					break;
				// we don't have this, so stop
			}
		}
		

		/// <summary>
		/// Performs the on load add of the callback on the project controller
		/// </summary>
		public void PerformOnLoad()
		{
			ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
			if(controller != null)
			{
				// The same handler instances are unsubscribed in Dispose; a subscription added
				// here but not removed there keeps this control alive through the controller's
				// events.
				controller.ValueTypeDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_ValueTypeDefinitionChanged);
				controller.ValueTypeDefinitionRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(controller_ValueTypeDefinitionRemoved);
				// The lambda captures the controller that was current at load time, not the one
				// current when it runs.
				this._codeGenerationInfoEditor.GetDefaultsContainerForElementTypeFunc = et => controller.ControlledProject.GetDefaultsForTargetElementType(et);
			}
			// Binding happens here rather than in the constructor, after the controller hooks and
			// the defaults function are set up, so that the code generation editor has its
			// defaults available on the first refresh.
			this.BindValueTypeToUI();
		}


		/// <summary>
		/// Edits the value type passed in
		/// </summary>
		/// <param name="toEdit">To edit.</param>
		internal void EditValueType(ValueTypeDefinition toEdit)
		{
			// An editor created for one specific value type is locked to it; only the empty
			// editor, built through the title constructor, may switch types.
			if(this._inSpecificValueTypeMode)
			{
				throw new InvalidOperationException("The value type editor is in specific value type mode, can't be set to edit another value type.");
			}

			// A null value type leaves the current view as it is, rather than clearing it.
			if(toEdit == null)
			{
				return;
			}

			this._editedValueType = toEdit;
			this.ShowHideControls(true);
			this.BindValueTypeToUI();
		}


		/// <summary>
		/// Shows the/ hides the controls based on the value of enable
		/// </summary>
		/// <param name="enable">if set to <c>true</c> [enable].</param>
		private void ShowHideControls(bool enable)
		{
			this._selectLabel.Visible = !enable;
			this._editorTabs.Visible = enable;
			this._topLayoutPanel.Visible = enable;
		}


		/// <summary>
		/// Binds the value type to UI.
		/// </summary>
		private void BindValueTypeToUI()
		{
			if(this._editedValueType == null)
			{
				return;
			}

			// The fields editor is bound before the binding source, the value type is filtered out
			// of the fields editor, and the unique constraint editor is bound after that; the code
			// generation refresh comes last.
			this._fieldsEditor.BindData(_editedValueType);
			this._valueTypeBindingSource.DataSource = this._editedValueType;
			// Filters the edited value type out of the fields editor.
			this._fieldsEditor.ValueTypeDefinitionToFilterOut = _editedValueType;
			this._ucEditor.BindData(this._editedValueType);
			this.RefreshCodeGenerationInfoEditor();
		}


		/// <summary>
		/// Refreshes the code generation info editor.
		/// </summary>
		private void RefreshCodeGenerationInfoEditor()
		{
			if(this._editedValueType == null)
			{
				return;
			}
			this._codeGenerationInfoEditor.RefreshElements(this._editedValueType.GetAllContainedOutputSettingValuesTargets());
		}



		/// <summary>
		/// Handles the ValueTypeDefinitionRemoved event of the controller
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs&lt;ValueTypeDefinition&gt;"/> instance containing the event data.</param>
		private void controller_ValueTypeDefinitionRemoved(object sender, SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ValueTypeDefinition> e)
		{
			// An editor opened for one specific value type ignores removals, so its controls stay
			// visible after its type is removed.
			if(this._inSpecificValueTypeMode)
			{
				return;
			}

			// Reference comparison: only the exact instance being edited clears the view, so
			// removing another value type with the same name leaves this editor untouched.
			if(e.InvolvedElement == this._editedValueType)
			{
				// set edited value type to null, update the controls.
				this._editedValueType = null;
				this.BindValueTypeToUI();
				this.ShowHideControls(false);
			}
		}



		/// <summary>
		/// Handles the ValueTypeDefinitionChanged event of the controller
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementChangeType,GroupableModelElement&gt;"/> instance containing the event data.</param>
		private void controller_ValueTypeDefinitionChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// Only adds, changes and group renames refresh the editor. The event is not checked
			// against the edited type, so a change to any value type triggers the refresh.
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.None:
				case GroupableModelElementChangeType.GroupName:
					this.RefreshCodeGenerationInfoEditor();
					break;
			}
		}



		#region IMdiChild Members

		void IMdiChild.PerformOnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Error markers on the value type are cleared when the window closes, so they don't
			// remain on the model element afterwards.
			if(this._editedValueType != null)
			{
				this._editedValueType.ClearErrors();
			}
		}

		void IMdiChild.PerformOnClosed()
		{
			// Do nothing
		}


		void IMdiChild.PerformOnGotFocus()
		{
			// Do nothing
		}


		void IMdiChild.PerformOnLostFocus()
		{
			// Do nothing
		}
		#endregion


		#region IIconProvider Members

		/// <summary>
		/// Icon to show in the caption bar. Image has to be 16x16 pixels big.
		/// </summary>
		public System.Drawing.Image Icon
		{
			get; private set;
		}

		#endregion

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					this.components.Dispose();
				}
				var controller = GuiStateSingleton.GetInstance().ProjectController;
				if(controller != null)
				{
					controller.ValueTypeDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_ValueTypeDefinitionChanged);
					controller.ValueTypeDefinitionRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(controller_ValueTypeDefinitionRemoved);
				}
			}
			base.Dispose(disposing);
		}

		private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			// In the empty editor this can run with a null value type, because the button is only
			// hidden, not disabled.
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(this._editedValueType);
		}
	}
}
