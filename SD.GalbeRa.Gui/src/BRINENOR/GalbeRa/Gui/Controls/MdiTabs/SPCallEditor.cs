using System;
using System.ComponentModel;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// IMdiChild instance which acts as the editor/creator panel for SPCallDefinition instances.
	/// </summary>
	internal partial class SPCallEditor : DevExpress.XtraEditors.XtraUserControl, 
		SD.GalbeRa.Gui.Classes.IEditorForm, IMdiChild, IIconProvider
	{
		#region Class Member Declarations
		/// <summary>
		/// Null only in the general editor before the first EditSPCall, or after the edited call is
		/// removed; every refresh path returns early on null.
		/// </summary>
		private SPCallDefinition _editedSPCall;
		private bool _inSpecificSPCallMode;
		#endregion

		
		/// <summary>
		/// CTor. Used for creating new SPCalls
		/// </summary>
		/// <param name="title">The title to use for the screen</param>
		internal SPCallEditor(string title):this((SPCallDefinition)null)
		{
			// Set after the chained constructor has run, so this title and icon replace what it
			// set.
			this.Text = title;
			Icon = SD.GalbeRa.Gui.Properties.Resources.EditSPCallIcon_v5;
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="editedSPCall">SP call to edit. If null, you can use one of the other CTors.</param>
		internal SPCallEditor(SPCallDefinition editedSPCall)
		{
			InitializeComponent();
			this.Icon = SD.GalbeRa.Gui.Properties.Resources.StoredProcIcon_v5;
			_editedSPCall = editedSPCall;

			_mainErrorProvider.SetIconAlignment(_spCallNameTextBox, ErrorIconAlignment.MiddleLeft);
			_mainErrorProvider.SetIconAlignment(_groupNameComboBox, ErrorIconAlignment.MiddleLeft);
			// Fixed mode is decided once here: an editor built with a call stays on that call, and
			// EditSPCall throws for it.
			_inSpecificSPCallMode = (_editedSPCall != null);
			if(_inSpecificSPCallMode)
			{
				// The title only follows FullName in fixed mode; the general editor keeps the
				// title passed to the other constructor.
				this.DataBindings.Add("Text", _spCallBindingSource, "FullName", true);
			}
			// With no call yet, only the select label shows until EditSPCall supplies one.
			ShowHideControls(_inSpecificSPCallMode);
		}


		/// <summary>
		/// Instructs the editor to activate a certain part of itself as the result of a source location node processing.
		/// </summary>
		/// <param name="editorHint">The editor hint to use to activate the editor.</param>
		/// <param name="representedObject">Object represented by the source location node which is applicable to the activation. Can be null.</param>
		public void ActivateEditorPart(SourceLocationEditorHintType editorHint, object representedObject=null)
		{
			// Null when no object is given or it is not a field; then the tab is switched without
			// selecting anything.
			var fieldToSelect = representedObject as IFieldElementCore;
			switch(editorHint)
			{
				case SourceLocationEditorHintType.Unknown:
				case SourceLocationEditorHintType.Fields:
					_editorTabs.SelectedTabPage = _parametersTab;
					if(fieldToSelect != null)
					{
						_parametersEditor.SelectField(fieldToSelect);
					}
					break;
				case SourceLocationEditorHintType.Mappings:
					_editorTabs.SelectedTabPage = _mappingsTab;
					if(fieldToSelect != null)
					{
						_spCallMappingsEditor.SelectFieldMapping(fieldToSelect);
					}
					break;
				case SourceLocationEditorHintType.CodeGenerationInfo:
					_editorTabs.SelectedTabPage = _codeGenInfoTab;
					// Unlike the other tabs, the code generation editor is given the object even
					// when it is null or not a field.
					_codeGenerationInfoEditor.SelectElement(representedObject);
					break;
			}
		}


		/// <summary>
		/// Method called when the IMdiChild is loaded.
		/// </summary>
		public void PerformOnLoad()
		{
			var projectController = GuiStateSingleton.GetInstance().ProjectController;
			if(projectController != null)
			{
				// These handlers are removed again in Dispose; a second PerformOnLoad would
				// subscribe them twice.
				projectController.SPCallDefinitionChanged += this.controller_SPCallDefinitionChanged;
				projectController.SPCallDefinitionRemoved += this.controller_SPCallDefinitionRemoved;
				// The lambda captures the controller present now and reads its ControlledProject
				// each time it is called.
				_codeGenerationInfoEditor.GetDefaultsContainerForElementTypeFunc = (et) => projectController.ControlledProject.GetDefaultsForTargetElementType(et);
			}
			// BindSPCallToUI returns early on null, so the general editor binds nothing here.
			BindSPCallToUI();
		}


		/// <summary>
		/// Sets the SPCall to edit, when this editorpanel isn't in fixed mode.
		/// </summary>
		/// <param name="spCallToEdit">The sp call to edit.</param>
		/// <exception cref="InvalidOperationException">When the editor panel is in fixed mode.</exception>
		internal void EditSPCall(SPCallDefinition spCallToEdit)
		{
			if(_inSpecificSPCallMode)
			{
				throw new InvalidOperationException("The spcall editor is in specific spcall mode, can't be set to edit another spcall.");
			}

			// A null selection leaves the current call and visible controls as they are instead of
			// clearing the editor.
			if(spCallToEdit == null)
			{
				return;
			}
			_editedSPCall = spCallToEdit;
			BindSPCallToUI();
			ShowHideControls(true);
		}


		/// <summary>
		/// Shows / Hides the possible control when a SPCall to edit isn't fixed. Hides all controls when no SPCall is selected for edit
		/// </summary>
		/// <param name="enable">if true, shows the controls</param>
		private void ShowHideControls(bool enable)
		{
			_selectLabel.Visible = !enable;
			_editorTabs.Visible = enable;
			_topLayoutPanel.Visible = enable;
		}


		/// <summary>
		/// Used to initially bind all data to the UI and refresh all screen elements.
		/// </summary>
		private void BindSPCallToUI()
		{
			if(_editedSPCall == null)
			{
				return;
			}

			// The parameters editor is bound before the binding source; the code generation info
			// editor is refreshed last.
			_parametersEditor.BindData(_editedSPCall);
			_spCallBindingSource.DataSource = _editedSPCall;
			_spCallMappingsEditor.BindData(_editedSPCall);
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
			_codeGenerationInfoEditor.RefreshElements(_editedSPCall.GetAllContainedOutputSettingValuesTargets());
		}


		/// <summary>
		/// Handles the SPCallDefinitionRemoved event of the controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs&lt;SD.GalbeRa.ApplicationCore.StoredProcedureCalls.SPCallDefinition&gt;"/> instance containing the event data.</param>
		private void controller_SPCallDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<SPCallDefinition> e)
		{
			// In fixed mode the removal is ignored and the editor keeps showing the removed call.
			if(_inSpecificSPCallMode)
			{
				// ignore it, we're in fixed mode.
				return;
			}
			// Compared by reference, so only removal of this exact instance deactivates the
			// editor.
			if(e.InvolvedElement == _editedSPCall)
			{
				// our SPCall is removed, make this editor inactive.
				_editedSPCall = null;
				ShowHideControls(false);
			}
		}


		/// <summary>
		/// Only default value changes are handled; other change types leave the tabs as they are.
		/// </summary>
		private void controller_SPCallDefinitionChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// if a default value has been changed, we're asked to refresh the code generation info tree editor
			if(e.TypeOfChange== GroupableModelElementChangeType.DefaultValueChanged)
			{
				RefreshCodeGenerationInfoEditor();
			}
		}


		#region IMdiChild specifics

		void IMdiChild.PerformOnClosing(CancelEventArgs e)
		{
			if(_editedSPCall != null)
			{
				// Errors set on the call during editing are cleared on closing, so they do not
				// outlive the editor.
				_editedSPCall.ClearErrors();
			}
		}


		void IMdiChild.PerformOnClosed()
		{
		}


		void IMdiChild.PerformOnGotFocus()
		{
		}


		void IMdiChild.PerformOnLostFocus()
		{
		}
		#endregion

		#region IIconProvider specifics
		/// <summary>
		/// Gets the icon.
		/// </summary>
		/// <value>The icon.</value>
		public System.Drawing.Image Icon
		{
			get; private set;
		}
		#endregion
	}
}
