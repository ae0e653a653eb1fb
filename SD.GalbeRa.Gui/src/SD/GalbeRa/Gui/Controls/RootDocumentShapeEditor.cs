using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Visualizes the shape (structure) of a RootDocument. 
	/// </summary>
	public partial class RootDocumentShapeEditor : DevExpress.XtraEditors.XtraUserControl
	{
		#region Events
		/// <summary>
		/// Occurs when the focus on a node changes to a node which is related to a field presenting the source represented by the IDocumentFieldSource object
		/// in the EventArgs container
		/// </summary>
		public event EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<SD.GalbeRa.ApplicationCore.IDocumentFieldSource>> FieldNodeFocusChanged;
		/// <summary>
		/// Occurs when the focused node changed
		/// </summary>
		public event EventHandler FocusedNodeChanged;
		#endregion

		#region Class Member Declarations
		private SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition _editedDocument;
		private List<SD.GalbeRa.Gui.Classes.IconStatePair> _iconStatePairs;
		private BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventThrottler<SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition, System.EventArgs> _rootDocumentChangedEventThrottler;
		private bool _suppressEvents;
		private bool _visualizationInProgress;
		private SD.GalbeRa.ApplicationCore.ProjectClasses.ProjectController _controller;
		private SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> _tagOfNodeToFocus;

		/// <summary>
		/// Iconindices for nodes
		/// </summary>
		enum IconIndex
		{
			RootDocument = 0,
			Field = 1,
			IDField = 2,
			EmbeddedDocField = 3,
			SubtypesRoot = 4,
			SubtypesRootOpen = 5
		}

		/// <summary>
		/// NodeType specification, to keep track of the type of node without inspecting the iconindex on it
		/// </summary>
		enum NodeType
		{
			RootDocument,
			Field,
			EmbeddedDocument,
			SubtypesRoot
		}

		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public RootDocumentShapeEditor()
		{
			InitializeComponent();
			// The throttler groups bursts of model change events within 200 ms into a single
			// rebuild, so an undoable period that changes many fields redraws the tree once.
			_rootDocumentChangedEventThrottler = new BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventThrottler<SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition, System.EventArgs>(this, 200);
			_mainTreeView.SetFirstColumnCaption("Element");
			_rootDocumentChangedEventThrottler.EventThrottled += new System.EventHandler<System.EventArgs>(_rootDocumentChangedEventThrottler_EventThrottled);
			// Only the Sub-types group icon has an open/closed pair; expand and collapse handlers
			// use this list to swap between indices 4 and 5.
			_iconStatePairs = new List<Gui.Classes.IconStatePair>() { new Gui.Classes.IconStatePair((int)IconIndex.SubtypesRoot, (int)IconIndex.SubtypesRootOpen) };
			_tagOfNodeToFocus = null;
		}
		

		/// <summary>
		/// Binds the data to the control, also creates the controller and binds events
		/// </summary>
		/// <param name="editedDocument">Edited document.</param>
		public void BindData(SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition editedDocument)
		{
			// Called here as well as in OnLoad because BindData can run before the control is
			// loaded; the null check inside keeps the handler subscribed only once.
			CreateControllerAndBindEvents();
			_editedDocument = editedDocument;
			VisualizeDocument();
		}
		

		/// <summary>
		/// Sets the focus on the node which is related to the document element represented by the IDocumentFieldSource object passed in. Can be used
		/// to update the treeview with a specific current status of a field, for example. 
		/// </summary>
		/// <param name="documentFieldSource">The document field source.</param>
		public void SetFocusOnNodeRelatedToDocumentElement(SD.GalbeRa.ApplicationCore.IDocumentFieldSource documentFieldSource)
		{
			if(documentFieldSource == null)
			{
				return;
			}

			// Suppresses FocusedNodeChanged and FieldNodeFocusChanged while focus is set from
			// outside, so a caller that syncs focus is not notified of its own change.
			_suppressEvents = true;
			_mainTreeView.BeginUpdate();
			SetFocusOnNodeRelatedToDocumentElement(_mainTreeView.Nodes.FirstNode, documentFieldSource);
			_mainTreeView.EndUpdate();
			_suppressEvents = false;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets / sets whether to display the button panel in the control. 
		/// </summary>
		internal bool DisplayButtonPanel
		{
			get { return _buttonPanel.Visible; }
			set { _buttonPanel.Visible = value; }
		}

		
		/// <summary>
		/// Gets / sets whether the treelist is editable or not.
		/// </summary>
		internal bool IsEditable
		{
			get { return _mainTreeView.OptionsBehavior.Editable; }
			set { _mainTreeView.OptionsBehavior.Editable = value; }
		}
		

		/// <summary>
		/// Gets / sets whether the view should be multi-selectable
		/// </summary>
		internal bool MultiSelect
		{
			get { return _mainTreeView.OptionsSelection.MultiSelect; }
			set { _mainTreeView.OptionsSelection.MultiSelect = value; }
		}

		/// <summary>
		/// Gets the selected objects in the treeview, which can be one or more fields. 
		/// </summary>
		public IEnumerable<object> SelectedObjects
		{
			get
			{
				return from t in _mainTreeView.Selection.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => (object)n.Tag).OfType<SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>>()
					   where t.RepresentedObject!=null
					   select t.RepresentedObject;
			}
		}
		
		
		[System.ComponentModel.Description("If set to true, displays the right click menu on treenodes, otherwise nothing happens.")]
		public bool DisplayRightClickMenu
		{
			get;
			set;
		}
		#endregion


		#region Class Methods
		/// <summary>
		/// Depth-first search that stops at the first node whose field source matches; other nodes
		/// with the same source are not focused.
		/// </summary>
		private void SetFocusOnNodeRelatedToDocumentElement(DevExpress.XtraTreeList.Nodes.TreeListNode parent, SD.GalbeRa.ApplicationCore.IDocumentFieldSource documentFieldSource)
		{
			if(parent==null || SetFocusOnNodeRelatedToDocumentElementIfApplicable(parent, documentFieldSource))
			{
				return;
			}

			foreach(DevExpress.XtraTreeList.Nodes.TreeListNode childNode in parent.Nodes)
			{
				if(SetFocusOnNodeRelatedToDocumentElementIfApplicable(childNode, documentFieldSource))
				{
					return;
				}
				// The recursion result is not checked, so after a match deeper in the tree the
				// loop goes on through the remaining siblings.
				SetFocusOnNodeRelatedToDocumentElement(childNode, documentFieldSource);
			}
		}
		

		/// <summary>
		/// Sets the focus on node related to document element if applicable
		/// </summary>
		/// <param name="nodeToCheck">The node to check.</param>
		/// <param name="documentFieldSource">The document field source.</param>
		/// <returns></returns>
		private bool SetFocusOnNodeRelatedToDocumentElementIfApplicable(DevExpress.XtraTreeList.Nodes.TreeListNode nodeToCheck, SD.GalbeRa.ApplicationCore.IDocumentFieldSource documentFieldSource)
		{
			if(nodeToCheck==null)
			{
				return false;
			}
			var tagEntry = nodeToCheck.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
			if(tagEntry==null)
			{
				return false;
			}
			SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition fieldDef = tagEntry.RepresentedObject as SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition;
			// Sources are compared by reference, so only the same source instance matches.
			if(fieldDef==null || fieldDef.Source!=documentFieldSource)
			{
				return false;
			}

			// found it. Focus it. 
			_mainTreeView.Selection.Clear();
			_mainTreeView.FocusedNode = nodeToCheck;
			_mainTreeView.Selection.Add(nodeToCheck);
			return true;
		}


		/// <summary>
		/// [lifecycle] Called when Load() is called for the control. 
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			CreateControllerAndBindEvents();
		}


		/// <summary>
		/// Creates the controller and binds events.
		/// </summary>
		private void CreateControllerAndBindEvents()
		{
			if(_controller==null)
			{
				// The controller can still be null at this point; the next call retries, as the
				// subscription happens only once a controller is found.
				_controller = Classes.GuiStateSingleton.GetInstance().ProjectController;
				if(_controller!=null)
				{
					_controller.RootDocumentInModelChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementInListChangedEventArgs<SD.GalbeRa.ApplicationCore.DerivedModelContainingDocumentsChangeType, SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition>>(controller_RootDocumentInModelChanged);
				}
			}
		}


		/// <summary>
		/// Visualizes the document which is assigned to the control.
		/// </summary>
		private void VisualizeDocument()
		{
			// Saves the previous flag so that a nested call, for example from a rename that
			// restores the old text, does not clear it for an outer visualization still running.
			bool visualizationInProgressIsAlreadySet = _visualizationInProgress;
			_visualizationInProgress = true;
			// Nodes are rebuilt from scratch on every change, so node objects are never kept;
			// focus is restored by matching tags, which is why _tagOfNodeToFocus is used instead
			// of a node reference.
			_mainTreeView.BeginUnboundLoad();
			_mainTreeView.ClearNodes();

			if(_editedDocument!=null)
			{
				var rootNode = AddDocumentNode(null, _editedDocument, (int)IconIndex.RootDocument);
				if(rootNode==null)
				{
					// The unbound load is ended and the flag restored before returning, so the
					// tree does not stay in unbound-load mode.
					_mainTreeView.EndUnboundLoad();
					_visualizationInProgress = visualizationInProgressIsAlreadySet;
					_tagOfNodeToFocus = null;
					return;
				}
				rootNode.ExpandAll();
				_mainTreeView.CalculateBestFitColumns();
				_mainTreeView.FocusedNode = rootNode;
			}

			if(_tagOfNodeToFocus!=null)
			{
				// Tag matching relies on TagEntry equality; if Equals falls back to reference
				// equality, only a tag object taken from the previous build could be matched.
				var nodeToFocus = _mainTreeView.FindNode(n => n.Tag != null && n.Tag.Equals(_tagOfNodeToFocus));
				if(nodeToFocus != null)
				{
					_mainTreeView.FocusedNode = nodeToFocus;
					_mainTreeView.Selection.Clear();
					_mainTreeView.Selection.Add(nodeToFocus);
				}
			}
			_mainTreeView.EndUnboundLoad();
			_visualizationInProgress = visualizationInProgressIsAlreadySet;
			// Reset after each rebuild so a stale focus request never applies to a later,
			// unrelated rebuild.
			_tagOfNodeToFocus = null;
		}
		

		/// <summary>
		/// Adds a document node to the parent specified
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="document">The document.</param>
		/// <param name="iconIndex">Index of the icon.</param>
		/// <returns></returns>
		private DevExpress.XtraTreeList.Nodes.TreeListNode AddDocumentNode(DevExpress.XtraTreeList.Nodes.TreeListNode parentNode, SD.GalbeRa.ApplicationCore.DerivedModel.DocumentDefinitionBase document, int iconIndex)
		{
			// Root documents get an empty kind; every other document, subtype or embedded, is
			// shown as an embedded element.
			var kind = !(document is SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition) ? "Embedded element" : string.Empty;

			// Whether a node is the root depends only on having no parent node, not on the
			// document's type.
			NodeType nodeType = (parentNode==null)?NodeType.RootDocument: NodeType.EmbeddedDocument;
			var documentNode = _mainTreeView.CreateAndAddNewTreeListNode(parentNode, new object[]{document.Name, kind, string.Empty, document.RootElement.ToString()}, nodeType, document, iconIndex);
			if(documentNode==null)
			{
				return null;
			}
			
			// add the fields.
			foreach(SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition field in from f in document.Fields orderby f.Source.SourceType, f.Name select f)
			{
				AddFieldNode(documentNode, document, field);
			}

			// Check if it's a EmbeddedDocumentDefinition and if so, add a Subtypes node and add the document nodes for the subtypes. 
			SD.GalbeRa.ApplicationCore.DerivedModel.EmbeddedDocumentDefinition embeddedDocToVisualize = document as SD.GalbeRa.ApplicationCore.DerivedModel.EmbeddedDocumentDefinition;
			if(embeddedDocToVisualize != null)
			{
				var subTypes = embeddedDocToVisualize.SetOfSubtypes.ToList();
				if(subTypes.Any())
				{
					// The Sub-types group has no represented object; SelectedObjects and the focus
					// events skip it for that reason.
					var subtypesNode = _mainTreeView.CreateAndAddNewTreeListNode(documentNode, new object[] { "Sub-types", string.Empty }, NodeType.SubtypesRoot, null, (int)IconIndex.SubtypesRoot);
					if(subtypesNode == null)
					{
						// Returning null here discards the document node already added and drops
						// its remaining subtypes.
						return null;
					}
					foreach(var subType in subTypes)
					{
						AddDocumentNode(subtypesNode, subType, (int)IconIndex.EmbeddedDocField);
					}
				}
			}
			return documentNode;
		}
		

		/// <summary>
		/// Adds a field node to the parent specified
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="document">The document.</param>
		/// <param name="field">The field.</param>
		private void AddFieldNode(DevExpress.XtraTreeList.Nodes.TreeListNode parent, SD.GalbeRa.ApplicationCore.DerivedModel.DocumentDefinitionBase document, SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition field)
		{
			SD.GalbeRa.ApplicationCore.IDocumentFieldSource fieldSource = field.Source;
			// Only entity fields show a source text; embedded documents and lists leave the Source
			// column empty.
			string sourceAsString = ((fieldSource == null) || (fieldSource.SourceType != ApplicationCore.DocumentFieldSourceType.EntityField)) ? string.Empty : fieldSource.ToString();
			SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition rootDocumentDefinition = document as SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition;
			int iconIndex = (int)IconIndex.Field;
			// The ID field icon appears only on root documents; embedded documents never show one.
			if(rootDocumentDefinition != null && field == rootDocumentDefinition.IDField)
			{
				iconIndex = (int)IconIndex.IDField;
			}

			var fieldNode = _mainTreeView.CreateAndAddNewTreeListNode(parent, new object[] { field.Name, DetermineSourceKind(fieldSource), DetermineFieldType(fieldSource), sourceAsString }, NodeType.Field, field, iconIndex);
			if(fieldNode == null)
			{
				return;
			}

			// A source that is neither an entity field nor an EmbeddedDocumentDefinition, such as
			// an entity list of another type, gets no child node.
			if((field.Source == null) || (field.Source.SourceType == ApplicationCore.DocumentFieldSourceType.EntityField))
			{
				// no embedded doc to add.
				return;
			}

			ApplicationCore.DerivedModel.EmbeddedDocumentDefinition containedDocument = fieldSource as ApplicationCore.DerivedModel.EmbeddedDocumentDefinition;
			if(containedDocument == null)
			{
				return;
			}

			// add document
			AddDocumentNode(fieldNode, containedDocument, (int)IconIndex.EmbeddedDocField);
		}


		/// <summary>
		/// Determines the field type.
		/// </summary>
		/// <param name="fieldSource">The field source.</param>
		/// <returns></returns>
		private string DetermineFieldType(SD.GalbeRa.ApplicationCore.IDocumentFieldSource fieldSource)
		{
			if(fieldSource == null)
			{
				return string.Empty;
			}

			var efs = fieldSource as SD.GalbeRa.ApplicationCore.DerivedModel.EntityFieldSource;
			if(efs == null)
			{
				return string.Empty;
			}

			return efs.SourceField.FieldTypeAsString;
		}


		/// <summary>
		/// Gets the tag object of the parent of the selected objects in the treeview
		/// </summary>
		/// <returns>treenode's tag object or null if the selected objects don't have a parent</returns>
		private SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> GetTagOfParentOfSelectedElements()
		{
			if(_mainTreeView.Selection.Count <= 0)
			{
				return null;
			}
			// Assumes every selected node shares the parent of the first one; with a mixed
			// selection focus goes back to the first node's parent.
			var parentNode = _mainTreeView.Selection[0].ParentNode;
			if(parentNode == null)
			{
				return null;
			}
			return parentNode.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
		}


		/// <summary>
		/// Determines the source kind.
		/// </summary>
		/// <param name="fieldSource">The field source.</param>
		/// <returns></returns>
		private string DetermineSourceKind(SD.GalbeRa.ApplicationCore.IDocumentFieldSource fieldSource)
		{
			if(fieldSource == null)
			{
				return string.Empty;
			}

			switch(fieldSource.SourceType)
			{
				case SD.GalbeRa.ApplicationCore.DocumentFieldSourceType.Document:
					return "Field, Single element";
				case SD.GalbeRa.ApplicationCore.DocumentFieldSourceType.EntityField:
					return "Field";
				case SD.GalbeRa.ApplicationCore.DocumentFieldSourceType.ListOfDocuments:
					return "Field, Set of elements";
			}

			return string.Empty;
		}


		/// <summary>
		/// Denormalizes the selected fields in the treeview. 
		/// </summary>
		private void HandleDenormalizeSelectedFields()
		{
			var selectedFieldsToProcess = GetDenormalizableSelectedFields();
			if(!selectedFieldsToProcess.Any())
			{
				return;
			}
			// Taken before the model changes, as the selected nodes are gone once the throttled
			// rebuild replaces the tree.
			_tagOfNodeToFocus = GetTagOfParentOfSelectedElements();
			// Denormalizing every field is wrapped in one undoable period, so a single undo
			// reverses the whole batch.
			BRINENOR.Tools.Algorithmia.Commands.UndoablePeriodCommand undoablePeriod = new BRINENOR.Tools.Algorithmia.Commands.UndoablePeriodCommand("Denormalize selected fields in derived element");
			BRINENOR.Tools.Algorithmia.Commands.CommandQueueManagerSingleton.GetInstance().BeginUndoablePeriod(undoablePeriod);
			var denormalizer = new SD.GalbeRa.ApplicationCore.DerivedModel.FieldDenormalizer();
			// Fields that cannot be denormalized were already filtered out, so the denormalizer
			// only gets candidates.
			denormalizer.Denormalize(selectedFieldsToProcess, _editedDocument);
			BRINENOR.Tools.Algorithmia.Commands.CommandQueueManagerSingleton.GetInstance().EndUndoablePeriod(undoablePeriod);
		}


		/// <summary>
		/// Removes the selected fields from the treeview. 
		/// </summary>
		private void HandleRemoveSelectedButton()
		{
			var selectedFieldsToProcess = GetSelectedFields();
			if(!selectedFieldsToProcess.Any())
			{
				return;
			}
			_tagOfNodeToFocus = GetTagOfParentOfSelectedElements();
			BRINENOR.Tools.Algorithmia.Commands.UndoablePeriodCommand undoablePeriod = new BRINENOR.Tools.Algorithmia.Commands.UndoablePeriodCommand("Remove selected fields from derived element");
			BRINENOR.Tools.Algorithmia.Commands.CommandQueueManagerSingleton.GetInstance().BeginUndoablePeriod(undoablePeriod);
			// Each MarkAsRemoved runs inside the same undoable period, so removing several fields
			// is undone in one step.
			foreach(var field in selectedFieldsToProcess)
			{
				field.MarkAsRemoved();
			}
			BRINENOR.Tools.Algorithmia.Commands.CommandQueueManagerSingleton.GetInstance().EndUndoablePeriod(undoablePeriod);
		}


		/// <summary>
		/// Gets the denormalizable selected fields.
		/// </summary>
		/// <returns>ICollection of DocumentFieldDefinition objects</returns>
		private List<SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition> GetDenormalizableSelectedFields()
		{
			return (from f in GetSelectedFields() where f.CanBeDenormalized select f).ToList();
		}


		/// <summary>
		/// Gets the selected fields.
		/// </summary>
		/// <returns>ICollection of DocumentFieldDefinition objects</returns>
		private List<SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition> GetSelectedFields()
		{
			List<SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition> toReturn = new List<SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition>();
			
			foreach(DevExpress.XtraTreeList.Nodes.TreeListNode node in _mainTreeView.Selection)
			{
				var tag = node.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
				if(tag!=null && tag.NodeTypeSpecification==NodeType.Field)
				{
					var documentField = tag.RepresentedObject as SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition;
					if(documentField != null)
					{
						toReturn.Add(documentField);
					}
				}
			}
			return toReturn;
		}
		

		/// <summary>
		/// Tries to get the element type of the Tag specified. If set, it will change the text property to reflect the change. If not set it will
		/// load the element collection again to restore the old text.
		/// </summary>
		/// <param name="changeArgs">The <see cref="DevExpress.XtraTreeList.CellValueChangedEventArgs"/> instance containing the event data.</param>
		private void HandleElementTextChange(DevExpress.XtraTreeList.CellValueChangedEventArgs changeArgs)
		{
			var tag = changeArgs.Node.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
			if(tag == null)
			{
				return;
			}
			// An empty or null name is never applied; rebuilding the tree puts the old text back
			// in the cell.
			if(string.IsNullOrEmpty(changeArgs.Value as string))
			{
				// empty string/null set. Restore original.
				_tagOfNodeToFocus = tag;
				VisualizeDocument();
				return;
			}
			Action<string> renameAction = null;
			switch(tag.NodeTypeSpecification)
			{
				case NodeType.RootDocument:
				case NodeType.EmbeddedDocument:
					var doc = tag.RepresentedObject as SD.GalbeRa.ApplicationCore.DerivedModel.DocumentDefinitionBase;
					if(doc != null)
					{
						renameAction = (s) => { doc.Name = s; };
					}
					break;
				case NodeType.Field:
					var field = tag.RepresentedObject as SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition;
					if(field != null)
					{
						renameAction = (s) => { field.Name = s; };
					}
					break;
			}
			if(renameAction != null)
			{
				try
				{
					renameAction((string)changeArgs.Value);
					// Set only on success, so after a failed rename focus comes from the current
					// selection at rebuild time.
					_tagOfNodeToFocus = tag;
				}
				catch(SD.GalbeRa.Core.Exceptions.ValidationException ex)
				{
					Classes.GeneralGuiUtils.ShowMessage(this, ex.Message, "Error occured during renaming", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}


		/// <summary>
		/// Enables/disables buttons
		/// </summary>
		private void EnableDisableButtons()
		{
			// The menu items copy the button states, so the keyboard shortcuts follow the same
			// rules as the buttons.
			_denormalizeSelectedButton.Enabled = GetDenormalizableSelectedFields().Any();
			_removeSelectedButton.Enabled = GetSelectedFields().Any();
			_denormalizeMenuItem.Enabled = _denormalizeSelectedButton.Enabled;
			_removeMenuItem.Enabled = _removeSelectedButton.Enabled;
		}
		#endregion


		#region Class Event Handlers

		private void controller_RootDocumentInModelChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementInListChangedEventArgs<ApplicationCore.DerivedModelContainingDocumentsChangeType, ApplicationCore.DerivedModel.RootDocumentDefinition> e)
		{
			// Only changes to the document shown here trigger a rebuild; changes to other root
			// documents are ignored.
			if(e.InvolvedElement == _editedDocument)
			{
				_rootDocumentChangedEventThrottler.EnqueueEvent(e.InvolvedElement, System.EventArgs.Empty);
			}
		}


		private void _rootDocumentChangedEventThrottler_EventThrottled(object sender, System.EventArgs e)
		{
			// Only the first selected node is used to preserve focus when the selection holds
			// several nodes.
			var currentSelection = _mainTreeView.Selection.Count <= 0 ? null : _mainTreeView.Selection[0];
			if(currentSelection != null)
			{
				var tag = currentSelection.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
				// Nodes such as the Sub-types group have no represented object, so the parent's
				// tag is used to keep focus near the same place.
				if(tag == null && currentSelection.ParentNode != null)
				{
					tag = currentSelection.ParentNode.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
				}
				// A tag set earlier by a remove, denormalize or rename takes precedence, so focus
				// moves to the parent of removed fields instead of the vanished node.
				if(_tagOfNodeToFocus == null)
				{
					// if set, then the parent of it will be focused to preserve the focus at the parent of a deleted field for example
					_tagOfNodeToFocus = tag;
				}
			}
			VisualizeDocument();
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Unsubscribes from the long-lived controller so it does not keep this disposed
				// control alive or call into it.
				if(_controller != null)
				{
					_controller.RootDocumentInModelChanged -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementInListChangedEventArgs<SD.GalbeRa.ApplicationCore.DerivedModelContainingDocumentsChangeType, SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition>>(controller_RootDocumentInModelChanged);
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		private void _mainTreeView_AfterExpand(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			// During a rebuild ExpandAll fires this for every node; columns are fitted once after
			// the rebuild instead.
			if(!_visualizationInProgress)
			{
				// redo the size of the nodes, to avoid weird things like '...'
				_mainTreeView.CalculateBestFitColumns();
			}
			// toggle state icon
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, true);
		}


		private void _mainTreeView_AfterCollapse(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			if(!_visualizationInProgress)
			{
				// redo the size of the nodes, to avoid weird things like '...'
				_mainTreeView.CalculateBestFitColumns();
			}
			// toggle state icon
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, false);
		}


		private void _denormalizeSelectedButton_Click(object sender, System.EventArgs e)
		{
			HandleDenormalizeSelectedFields();
		}


		private void _mainTreeView_SelectionChanged(object sender, System.EventArgs e)
		{
			EnableDisableButtons();
		}


		private void _mainTreeView_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
		{
			// Only the first column, the element name, is editable for renaming; Type edits are
			// ignored here.
			if(e.Column.VisibleIndex != 0)
			{
				// not the caption column
				return;
			}
			HandleElementTextChange(e);
		}


		private void _mainTreeView_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}

			var tag = e.Node.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
			// Group nodes and nodes without a tag raise no events.
			if(tag == null || tag.RepresentedObject == null)
			{
				return;
			}
			// Raised for document nodes as well; FieldNodeFocusChanged follows only for field
			// nodes.
			FocusedNodeChanged.RaiseEvent(this);

			SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition fieldDef = tag.RepresentedObject as SD.GalbeRa.ApplicationCore.DerivedModel.DocumentFieldDefinition;
			if(fieldDef == null)
			{
				return;
			}

			// provide the source object represented by it as event
			FieldNodeFocusChanged.RaiseEvent<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<SD.GalbeRa.ApplicationCore.IDocumentFieldSource>>(this, new BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<SD.GalbeRa.ApplicationCore.IDocumentFieldSource>(fieldDef.Source));
		}


		private void _removeSelectedButton_Click(object sender, System.EventArgs e)
		{
			HandleRemoveSelectedButton();
		}


		private void _mainTreeView_Load(object sender, System.EventArgs e)
		{
			VisualizeDocument();
			// Listeners are told only when the tree holds nodes, i.e. when a document was bound
			// before load.
			if(_mainTreeView.Nodes.Any())
			{
				// Notify any event listeners. 
				FocusedNodeChanged.RaiseEvent(this);
			}
		}

		private void _mainTreeView_MouseUp(object sender, MouseEventArgs e)
		{
			// Only a plain right click while the tree is idle, not editing or dragging, opens the
			// menu.
			if(e.Button == MouseButtons.Right && System.Windows.Forms.Control.ModifierKeys == Keys.None && _mainTreeView.State == DevExpress.XtraTreeList.TreeListState.Regular)
			{
				var clientPoint = _mainTreeView.PointToClient(System.Windows.Forms.Control.MousePosition);
				DevExpress.XtraTreeList.TreeListHitInfo clickInfo = _mainTreeView.CalcHitInfo(clientPoint);
				
				if(DisplayRightClickMenu)
				{
					// Clicks on empty space or headers show no menu, as there is no row to act on.
					if(clickInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell || clickInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ExpandButton)	
					{
						_rowContextMenu.ShowPopup(System.Windows.Forms.Control.MousePosition);
					}
				}
			}
		}


		private void _denormalizeMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			HandleDenormalizeSelectedFields();
		}


		private void _removeMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			HandleRemoveSelectedButton();
		}
	}
}
