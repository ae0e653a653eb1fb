using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.CollectionRelated;

namespace SD.GalbeRa.Gui.Forms.ModelEditors
{
	/// <summary>
	/// Typed View Editor window. Allows editing of the edited Typed View.
	/// </summary>
	internal partial class TypedViewEditor : Form
	{
		#region Class Member Declarations
		private TypedViewDefinition _editedTypedView;
		private bool _inSpecificTypedViewMode;
		#endregion


		/// <summary>
		/// Constructor, which puts the editor in General Typed View Editor mode.
		/// </summary>
		/// <param name="title">The title of the editor.</param>
		internal TypedViewEditor(string title)
			: this((TypedViewDefinition)null)
		{
			this.Text = title;
			this.Icon = Properties.Resources.GeneralTypedViewEditorIcon;
		}


		/// <summary>
		/// Constructor for the editor, which puts it in Specific Typed View Editor mode.
		/// </summary>
		/// <param name="toEdit">The typed view to edit.</param>
		internal TypedViewEditor(TypedViewDefinition toEdit)
		{
			_editedTypedView = toEdit;
			// A non-null view fixes the editor to that view for its lifetime; a null view starts
			// general mode, where a view is supplied later through EditTypedView.
			_inSpecificTypedViewMode = (_editedTypedView != null);
			InitializeComponent();
			_mainErrorProvider.SetIconAlignment(_typedViewNameTextBox, ErrorIconAlignment.MiddleLeft);
			_mainErrorProvider.SetIconAlignment(_groupNameComboBox, ErrorIconAlignment.MiddleLeft);
			if(_inSpecificTypedViewMode)
			{
				// The window caption follows the edited view's FullName only in specific mode; in
				// general mode the caption is the title passed to the other constructor.
				this.DataBindings.Add(new Binding("Text", _typedViewBindingSource, "FullName", true));
			}
			ShowHideControls(_inSpecificTypedViewMode);
		}



		/// <summary>
		/// Starts editing of the given typed view. Can only be done if the editor wasn't in specific editor mode.
		/// </summary>
		/// <param name="typedViewToEdit">The typed view definition to edit.</param>
		/// <exception cref="InvalidOperationException">Thrown when the editor is already in specific editing mode.</exception>
		internal void EditTypedView(TypedViewDefinition typedViewToEdit)
		{
			// A specific editor stays bound to its own view, so switching views is refused; a null
			// view is ignored and leaves the current view and visibility as they are.
			if(_inSpecificTypedViewMode)
			{
				throw new InvalidOperationException("The typed view editor is in specific typed view mode, can't be set to edit another typed view.");
			}
			if(typedViewToEdit == null)
			{
				return;
			}
			_editedTypedView = typedViewToEdit;
			BindTypedViewToUI();
			ShowHideControls(true);
		}


		/// <summary>
		/// Raises the Load event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			var projectController = GuiStateSingleton.GetInstance().ProjectController;
			projectController.TypedViewDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(this.controller_TypedViewDefinitionChanged);
			projectController.TypedViewDefinitionRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<TypedViewDefinition>>(this.controller_TypedViewDefinitionRemoved);
			// Binding happens here as well as in EditTypedView because a view passed to the
			// constructor is only bound once the form loads.
			BindTypedViewToUI();
		}


		/// <summary>
		/// Raises the Closing event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = false;
			if(_inSpecificTypedViewMode)
			{
				// Errors are cleared only in specific mode; in general mode the edited view may be
				// null.
				_editedTypedView.ClearErrors();
			}
			base.OnClosing(e);
		}


		/// <summary>
		/// Raises the Closed event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosed(EventArgs e)
		{
			((MainWindow)this.MdiParent).OnMdiChildClosed(this);
			base.OnClosed(e);
		}


		/// <summary>
		/// Binds the typed view loaded in the GUI in _editedTypedView to the UI elements.
		/// </summary>
		private void BindTypedViewToUI()
		{
			// Returns with nothing bound while a general editor is still waiting for a selection.
			if(_editedTypedView == null)
			{
				return;
			}
			_fieldsEditor.BindData(_editedTypedView);
			_typedViewBindingSource.DataSource = _editedTypedView;
			_typedViewMappingsEditor.BindData(_editedTypedView);
			RefreshCodeGenerationInfoEditor();
		}

		
		/// <summary>
		/// Refreshes the code generation info editor based on the current contents of the typed view.
		/// </summary>
		private void RefreshCodeGenerationInfoEditor()
		{
			if(_editedTypedView == null)
			{
				return;
			}

			// The view itself comes first, followed by its fields in name order, so the code
			// generation editor lists the element before its fields.
			var refreshedList = new List<IOutputSettingValuesTarget>(){_editedTypedView};
			refreshedList.AddRange(_editedTypedView.Fields.OrderBy(f => f.Name, ApplicationUtils.GetNameOrderingComparer()).Cast<IOutputSettingValuesTarget>());
			_codeGenerationInfoEditor.RefreshElements(refreshedList);
		}


		/// <summary>
		/// Shows or hides all relevant controls
		/// </summary>
		/// <param name="enable">Flag indicating if the controls should be shown/enabled (true) or
		/// hidden/disabled (false).</param>
		private void ShowHideControls(bool enable)
		{
			_selectLabel.Visible = !enable;
			_editorTabs.Visible = enable;
			_topLayoutPanel.Visible = enable;
		}


		private void controller_TypedViewDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<TypedViewDefinition> e)
		{
			// A specific editor ignores removal here; only a general editor drops its view and
			// falls back to the "select a Typed View" label.
			if(_inSpecificTypedViewMode)
			{
				return;
			}
			if(e.InvolvedElement == _editedTypedView)
			{
				_editedTypedView = null;
				ShowHideControls(false);
			}
		}


		private void controller_TypedViewDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.ElementAdded:
				case GroupableModelElementChangeType.ElementRemoved:
					// Only added or removed elements rebuild the list; other change types leave
					// the code generation editor as it is.
					this.RefreshCodeGenerationInfoEditor();
					break;
			}
		}


		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}

				// Handlers are removed with new delegates built from the same methods, which match
				// the ones added in OnLoad, so the singleton controller no longer keeps this form
				// alive.
				var projectController = GuiStateSingleton.GetInstance().ProjectController;
				if(projectController != null)
				{
					projectController.TypedViewDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(this.controller_TypedViewDefinitionChanged);
					projectController.TypedViewDefinitionRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<TypedViewDefinition>>(this.controller_TypedViewDefinitionRemoved);
				}
			}
			base.Dispose(disposing);
		}


		#region Class Event handlers
		private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			// In general mode with no selection the field is null, and that null is passed on as
			// is.
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedTypedView);
		}
		#endregion

	}
}
