using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.Gui.Properties;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.Interfaces;
using BRINENOR.Tools.Algorithmia.Commands;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Editor for a single RootDocument element.
	/// </summary>
	public partial class RootDocumentEditor : DevExpress.XtraEditors.XtraUserControl, IEditorForm, IMdiChild, IIconProvider
	{
		private RootDocumentDefinition _editedDocument;
		private bool _inSpecificDocumentMode;
		
		/// <summary>
		/// Constructor, to be used with the standard, general RootDocument editor.
		/// </summary>
		/// <param name="title">The title.</param>
		public RootDocumentEditor(string title)
			: this((RootDocumentDefinition)null)
		{
			this.Text = title;
			this.Icon = Resources.EditRootDocumentIcon_v5;
		}


		/// <summary>
		/// Constructor, to be used with an editor of a specific derived element.
		/// </summary>
		/// <param name="editedDocument">The document to edit.</param>
		public RootDocumentEditor(RootDocumentDefinition editedDocument)
		{
			InitializeComponent();
			this.Icon = Resources.RootDocumentIcon_v5;

			_editedDocument = editedDocument;
			// The mode is fixed here for the lifetime of the editor: a non-null document means
			// specific mode, which EditRootDocument refuses to leave. The general editor starts
			// with no document and gets one later through EditRootDocument.
			_inSpecificDocumentMode = (editedDocument != null);
			if(_inSpecificDocumentMode)
			{
				// bind our own .Text property to the Name property, so we can use it for a proper Tab title. It will be available
				// to the MDI Container right away, so no further actions are needed.
				this.DataBindings.Add(new System.Windows.Forms.Binding("Text", _rootDocumentBindingSource, "FullName", true));
			}
			ShowHideControls(_inSpecificDocumentMode);
			
			_shapeEditor.DisplayRightClickMenu = true;
			// The code generation viewer only selects elements for the settings editor, so it gets
			// no right-click menu, unlike the editable shape editor.
			_codeGenInfoShapeViewer.DisplayRightClickMenu = false;
		}


		/// <summary>
		/// Sets the document to edit. Will show the editor and load the specified document. Can only be used with the general
		/// root document editor, which is instantiated with no document.
		/// </summary>
		/// <param name="documentToEdit">The document to edit.</param>
		/// <exception cref="InvalidOperationException">When the editor is instantiated with a specific root document to edit already.</exception>
		public void EditRootDocument(RootDocumentDefinition documentToEdit)
		{
			if(_inSpecificDocumentMode)
			{
				throw new InvalidOperationException("The derived element editor is in specific derived element mode, can't be set to edit another derived element.");
			}
			if(documentToEdit == null)
			{
				return;
			}
			// Null is ignored so that the current document and visible controls remain unchanged.
			_editedDocument = documentToEdit;
			BindDocumentToUI();
			ShowHideControls(true);
		}


		/// <summary />
		public void ActivateEditorPart(SourceLocationEditorHintType editorHint, object representedObject = null)
		{
		}


		/// <summary>
		/// Performs the OnLoad logic for this editorsite.
		/// </summary>
		public void PerformOnLoad()
		{
			// hook up events
			_shapeEditor.FieldNodeFocusChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<SD.GalbeRa.ApplicationCore.IDocumentFieldSource>>(_shapeEditor_FocusedNodeChanged);
			_elementSelector.FocusedNodeChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<SD.GalbeRa.ApplicationCore.IDocumentFieldSource>>(_elementSelector_FocusedNodeChanged);
			var projectController = GuiStateSingleton.GetInstance().ProjectController;;
			if(projectController != null)
			{
				// This subscription is undone in Dispose; both look the controller up again, so it
				// must still be the same instance at disposal for the handler to be removed.
				projectController.RootDocumentInModelChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementInListChangedEventArgs<SD.GalbeRa.ApplicationCore.DerivedModelContainingDocumentsChangeType, SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition>>(Controller_RootDocumentInModelChanged);
			}

			// settings editor
			_codeGenInfoShapeViewer.DisplayButtonPanel = false;
			_codeGenInfoShapeViewer.IsEditable = false;
			_codeGenInfoShapeViewer.MultiSelect = false;
			
			// Binding happens here rather than in the constructor, after the event handlers are
			// hooked up and the viewer is configured. It does nothing while no document is set,
			// which is the case for the general editor until EditRootDocument is called.
			BindDocumentToUI();
		}


		/// <summary>
		/// Binds the document to the UI.
		/// </summary>
		private void BindDocumentToUI()
		{
			if(_editedDocument==null)
			{
				return;
			}

			_rootDocumentBindingSource.DataSource = _editedDocument;

			_elementSelector.BindData(_editedDocument);
			_shapeEditor.BindData(_editedDocument);
			// code generation information tab
			_codeGenInfoShapeViewer.BindData(_editedDocument);
			// The settings editor resolves frameworks and per-element-type defaults through the
			// containing model. The lambda reads _editedDocument on each call, so it follows a
			// document switched in later by EditRootDocument.
			_codeGenInfoSettingsEditor.FrameworkHolder =_editedDocument.ContainingModel;
			_codeGenInfoSettingsEditor.GetDefaultsContainerForElementTypeFunc = (e => _editedDocument.ContainingModel.GetDefaultsForTargetElementType(e));
		}


		/// <summary>
		/// Shows or hides the controls based on the parameter value. If false, only a 'select derived doc' message is visible, if true,
		/// the other controls are visible.
		/// </summary>
		/// <param name="enable">if set to <c>true</c> show the other controls, else the select doc message.</param>
		private void ShowHideControls(bool enable)
		{
			_selectLabel.Visible = !enable;
			_editorTabs.Visible = enable;
			_topLayoutPanel.Visible = enable;
		}



		/// <summary>
		/// Handles the Click event of the _locateElementInProjectExplorerButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _locateRootDocumentElementInProjectExplorerButton_Click(object sender, System.EventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedDocument);
		}
		

		/// <summary>
		/// Handles the Click event of the _locateRootEntityInProjectExplorerButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _locateRootEntityInProjectExplorerButton_Click(object sender, System.EventArgs e)
		{
			// This dereferences the root element chain without null checks, so it relies on a
			// bound document whose root element references an entity.
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedDocument.RootElement.ReferencedEntity.Entity);
		}


		/// <summary>
		/// Handles the Click event of the _locateContainingModelInProjectExplorerButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _locateContainingModelInProjectExplorerButton_Click(object sender, System.EventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedDocument.ContainingModel);
		}


		/// <summary>
		/// Handles the RootDocumentInModelChanged event of the Controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementInListChangedEventArgs&lt;SD.GalbeRa.ApplicationCore.DerivedModelContainingDocumentsChangeType, SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition&gt;"/> instance containing the event data.</param>
		private void Controller_RootDocumentInModelChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition> e)
		{
			// Only removals are handled. In specific mode the tab closes only when the removed
			// document is the one edited here; removals of other documents are ignored. The
			// general editor drops its document and shows the select message on any removal, since
			// it is shared across documents.
			if(e.TypeOfChange == DerivedModelContainingDocumentsChangeType.RootDocumentRemoved)
			{
				// remove this entity from the editor if required
				if(_inSpecificDocumentMode)
				{
					if(e.InvolvedElement == _editedDocument)
					{
						// must be closed.
						GuiStateSingleton.GetInstance().GuiController.CloseTabForElement(e.InvolvedElement);
					}
				}
				else
				{
					// general editor, hide the controls as there's no document anymore to edit (might be that we're closing).
					_editedDocument = null;
					ShowHideControls(false);
				}
			}
		}


		/// <summary>
		/// Handles the FocusedNodeChanged event of the _shapeEditor control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs&lt;SD.GalbeRa.ApplicationCore.IDocumentFieldSource&gt;"/> instance containing the event data.</param>
		private void _shapeEditor_FocusedNodeChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<IDocumentFieldSource> e)
		{
			// The two trees mirror each other's focus. Each handler moves focus in the other tree,
			// which may raise that tree's focus event in turn; whether this settles depends on
			// those controls.
			_elementSelector.SetFocusOnNodeRelatedToDocumentElement(e.Value);
		}


		/// <summary>
		/// Handles the FocusedNodeChanged event of the _elementSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs&lt;SD.GalbeRa.ApplicationCore.IDocumentFieldSource&gt;"/> instance containing the event data.</param>
		private void _elementSelector_FocusedNodeChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<IDocumentFieldSource> e)
		{
			_shapeEditor.SetFocusOnNodeRelatedToDocumentElement(e.Value);
		}


		/// <summary>
		/// Handles the NodeChecked event of the _elementSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _elementSelector_NodeChecked(object sender, System.EventArgs e)
		{
			if(_editedDocument == null)
			{
				return;
			}

			// The begin/end pair groups every change UpdateDocumentShape makes into one undo step
			// named after this command, so a single undo reverts the whole reshape. Nothing guards
			// the end call, so an exception from UpdateDocumentShape leaves the period open.
			UndoablePeriodCommand operationCommand = new UndoablePeriodCommand("Update Derived Element Shape");
			CommandQueueManagerSingleton.GetInstance().BeginUndoablePeriod(operationCommand);
			_editedDocument.UpdateDocumentShape(_elementSelector.GetSelectedNodesAsDocument());
			CommandQueueManagerSingleton.GetInstance().EndUndoablePeriod(operationCommand);
		}


		/// <summary>
		/// Handles the FocusedNodeChanged event of the _codeGenInfoShapeViewer control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _codeGenInfoShapeViewer_FocusedNodeChanged(object sender, EventArgs e)
		{
			// Only one element is shown in the settings editor; MultiSelect is turned off in
			// PerformOnLoad. When nothing is selected, or the selection is not an
			// IOutputSettingValuesTarget, null is bound.
			_codeGenInfoSettingsEditor.BindData(_codeGenInfoShapeViewer.SelectedObjects.FirstOrDefault() as IOutputSettingValuesTarget);
		}
#region IMdiChild implementation
		void IMdiChild.PerformOnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if(_editedDocument != null)
			{
				// Closing the tab clears the errors recorded on the edited document. The close
				// itself is never cancelled.
				_editedDocument.ClearErrors();
			}
		}


		/// <summary />
		void IMdiChild.PerformOnClosed()
		{
		}


		/// <summary />
		void IMdiChild.PerformOnGotFocus()
		{
		}


		/// <summary />
		void IMdiChild.PerformOnLostFocus()
		{
		}

#endregion
		
#region IIconProvider implementation
		public System.Drawing.Image Icon { get; private set; }
#endregion
	}
}
