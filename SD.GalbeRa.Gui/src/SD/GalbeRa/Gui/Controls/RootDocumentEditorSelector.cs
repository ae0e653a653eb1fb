using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Usercontrol to select the entities, navigators and fields used in a document view/logic spec.
	/// </summary>
	public partial class RootDocumentEditorSelector : DevExpress.XtraEditors.XtraUserControl
	{
		#region Internal definitions

		/// <summary>
		/// Specification for a single tree-node.
		/// </summary>
		private enum NodeType
		{
			Dummy,
			RootEntity,
			Entity,
			Subtype,
			SubtypeRoot,
			EntityField,
			Navigator,
			ValueType
		}
		
		/// <summary>
		/// These values index _treeIcons. The order must match the image insertion order 0 to 8 in
		/// InitializeComponent.
		/// </summary>
		private enum IconIndex
		{
			EntityIcon = 0,
			SubtypeIcon,
			EntityFieldIcon,
			EntityFieldIconHidden,
			EntityPkFieldIcon,
			EntityValueTypeFieldIcon,
			NavigatorIcon,
			SubtypesRootIcon,
			SubtypesRootIcon_Open
		}
		
		/// <summary>
		/// Helper class to build a RootDocumentDefinition based on the selected nodes in the tree.
		/// </summary>
		private class RootDocumentBuilderFromSelectedNodes
		{
			#region Class Member Declarations
			private RootDocumentBuilder _builder;
			#endregion
			
			/// <summary>
			/// CTor
			/// </summary>
			internal RootDocumentBuilderFromSelectedNodes()
			{
				_builder = new RootDocumentBuilder();
			}
			
			
			/// <summary>
			/// Visits all selected nodes in the tree given passed in.
			/// </summary>
			/// <param name="toVisit">TreeList nodes to visit.</param>
			internal void Visit(TreeListNodes toVisit)
			{
				// The child collection is copied to a list before iterating because the builder
				// calls below may recurse into this same method for the children.
				var nodes = toVisit.ToList();
				foreach(TreeListNode n in nodes)
				{
					// An unchecked node excludes its whole subtree. Indeterminate and checked
					// nodes are both visited, so an entity or navigator with only some children
					// ticked still ends up in the document.
					if(n.CheckState==CheckState.Unchecked)
                    {
						continue;
                    }
						
					SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = n.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
					if(te == null)
					{
						continue;				
					}
					
					bool handledNavigator = false;
					bool handledEntity = false;
					bool handledValueType = false;
					switch(te.NodeTypeSpecification)
					{
						// Dummy nodes are placeholders for lazy population and carry no model
						// element. Skipping them also skips recursion into them.
						case NodeType.Dummy:
							continue;
						case NodeType.ValueType:
							IFieldElementCore fieldValueType = (IFieldElementCore)te.RepresentedObject;
							_builder.HandleValueType((fieldValueType.FieldType as ValueTypeDefinition), fieldValueType);
							handledValueType = true;
							break;
						case NodeType.Entity:
							_builder.HandleEntity(te.RepresentedObject as EntityDefinition, false);
							handledEntity = true;
							break;					
						case NodeType.EntityField:
							_builder.HandleEntityField(te.RepresentedObject as IFieldElementCore);
							break;
						case NodeType.Navigator:
							_builder.HandleNavigator((Navigator)te.RepresentedObject);
							handledNavigator = true;
							break;
						case NodeType.RootEntity:
							_builder.HandleRootEntity(te.RepresentedObject as EntityDefinition, string.Empty, false);
							handledEntity = true;
							break;
						case NodeType.Subtype:
							_builder.HandleEntity(te.RepresentedObject as EntityDefinition, true);
							handledEntity = true;
							break;						
					}
					// The children are visited between the Handle* call and its matching
					// PostHandle* call. This lets the builder attach the children's fields to the
					// element just opened. Moving this call after the PostHandle* calls would
					// attach the children to the wrong level.
					Visit(n.Nodes);
					// PostHandle* calls run in the order value type, entity, navigator. Only one
					// flag can be set per node, so at most one of them runs per visited node.
					if(handledValueType)
					{
						_builder.PostHandleValueType();
					}
					if(handledEntity)
					{
						_builder.PostHandleEntity();
					}
					if(handledNavigator)
					{
						_builder.PostHandleNavigator();
					}
				}
			}


			#region Class Property Declarations
			/// <summary>
			/// Gets the root document built. Read only.
			/// </summary>
			internal RootDocumentDefinition RootDocBuilt
			{
				get { return _builder.DocumentBuilt; }
			}
			#endregion

		}
		#endregion
	
		#region Events

		/// <summary>
		/// Occurs when a node has been checked or unchecked
		/// </summary>
		public event EventHandler NodeChecked;

		/// <summary>
		/// Occurs when the focused node changed in the tree list and the new focused node is related to an element in the selected nodes
		/// </summary>
		public event EventHandler<ContainerEventArgs<IDocumentFieldSource>> FocusedNodeChanged;
		#endregion
	
		#region Class member declarations
		private RootDocumentDefinition _editedDocument;
		private List<IconStatePair> _iconStatePairs;
		private bool _suppressEvents;
		private bool _suppressNodeChecked;
		private bool _displayFkFieldsAsHidden;
		private bool _visualizationInProgress;		
		private List<TreeListNode> _nodesCheckChanged;
		private EventThrottler<object, EventArgs> _entityModelChangedEventThrottler;
		private Dictionary<IDocumentFieldSource, TreeListNode> _documentElementToCheckedTreeListNode;
		private HashSet<string> _collapsedNodesAtResetCache;
		private string _pathOfActiveNodeAtReset;
		private TreeListNode _nodeToViewOnAfterReset;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public RootDocumentEditorSelector()
		{
			InitializeComponent();
			_nodesCheckChanged = new List<TreeListNode>();
			_documentElementToCheckedTreeListNode = new Dictionary<IDocumentFieldSource, TreeListNode>();
			_mainTreeView.SetFirstColumnCaption("Element");
			_iconStatePairs = new List<IconStatePair>();
			// Subtype root nodes swap between the closed and open icon when expanded and
			// collapsed.
			_iconStatePairs.Add(new IconStatePair((int)IconIndex.SubtypesRootIcon, (int)IconIndex.SubtypesRootIcon_Open));
			_collapsedNodesAtResetCache = new HashSet<string>();
			// Bursts of model change notifications are merged through a 200 ms throttle into a
			// single tree rebuild.
			_entityModelChangedEventThrottler = new EventThrottler<object, EventArgs>(this, 200);
			_entityModelChangedEventThrottler.EventThrottled += new EventHandler<EventArgs>(_entityModelChangedEventThrottler_EventThrottled);
			_entityModelChangedEventThrottler.QueueProcessingFinished += new EventHandler(_entityModelChangedEventThrottler_QueueProcessingFinished);
			_entityModelChangedEventThrottler.QueueProcessingStarted += new EventHandler(_entityModelChangedEventThrottler_QueueProcessingStarted);

			_displayFkFieldsAsHidden = false;
			// The preference is read once here. Changing it later does not affect icons until a
			// new instance is created.
			UserConfiguration preferences = GuiStateSingleton.GetInstance().Preferences; 
			if(preferences != null)
			{
				_displayFkFieldsAsHidden = preferences.HideForeignKeyFieldsInEditor;
			}
		}


		#region RootDocumentEditorSelector model based methods
		/// <summary>
		/// Will get the selected nodes in the tree list into a new RootDocumentDefinition element. Fields the user manually
		/// unselected will not be added. Is used to selectively persist only the selected nodes into the embedded document.
		/// </summary>
		internal RootDocumentDefinition GetSelectedNodesAsDocument()
		{
			try
			{
				// Building the document creates model objects. The non-undoable period keeps them
				// out of the undo queue and is always closed in finally, even if the build throws.
				CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();

				RootDocumentBuilderFromSelectedNodes builder = new RootDocumentBuilderFromSelectedNodes();
				builder.Visit(_mainTreeView.Nodes);
				return builder.RootDocBuilt;
			}
			finally
			{
				CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			}
		}
	

		/// <summary>
		/// Binds the data to edit. 
		/// </summary>
		/// <param name="toEdit">To edit.</param>
		internal void BindData(RootDocumentDefinition toEdit)
		{
			_editedDocument = toEdit;
			VisualizeDocument();
		}


		/// <summary>
		/// Sets the focus on node in the tree within the RootDocumentEditorSelector which is related to the documentElement passed in. 
		/// If there is no corresponding node in the tree, the focus is not moved.
		/// </summary>
		/// <param name="documentElement">The document element.</param>
		internal void SetFocusOnNodeRelatedToDocumentElement(IDocumentFieldSource documentElement)
		{
			if(documentElement==null)
            {
	            return;			
            }
			
			// Only nodes checked while mirroring the document are in this map, so focus requests
			// for anything else are ignored.
			TreeListNode nodeRelatedToDocumentElement = _documentElementToCheckedTreeListNode.GetValue(documentElement);
			if(nodeRelatedToDocumentElement==null)
			{
				return;
			}

			// Focusing programmatically must not raise FocusedNodeChanged back to the caller that
			// requested it.
			_suppressEvents = true;
			_mainTreeView.BeginUpdate();
			_mainTreeView.Selection.Clear();
			_mainTreeView.FocusedNode = nodeRelatedToDocumentElement;
			_mainTreeView.MakeNodeVisible(nodeRelatedToDocumentElement);
			_mainTreeView.Selection.Add(nodeRelatedToDocumentElement);

			_mainTreeView.EndUpdate();
			_suppressEvents = false;
		}
		#endregion


		#region Class overrides
		/// <summary>
		/// Handles the Load event
		/// </summary>
		/// <param name="e">EventArgs instance.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
			ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
			if(controller != null)
			{
				// rebind to changed project elements
				controller.EntityDefinitionAdded += new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(controller_EntityDefinitionAdded);
				controller.EntityDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_EntityDefinitionChanged);
				controller.EntityDefinitionRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(controller_EntityDefinitionRemoved);

				controller.RelationshipAdded += new EventHandler<ProjectElementAddedRemovedEventArgs<RelationshipEdge>>(controller_RelationshipAdded);
				controller.RelationshipChanged += new EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge>>(controller_RelationshipChanged);
				controller.RelationshipRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<RelationshipEdge>>(controller_RelationshipRemoved);

				controller.ValueTypeDefinitionAdded += new EventHandler<ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(controller_ValueTypeDefinitionAdded);
				controller.ValueTypeDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_ValueTypeDefinitionChanged);
				controller.ValueTypeDefinitionRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(controller_ValueTypeDefinitionRemoved);

				controller.RootDocumentInModelChanged += new EventHandler<ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition>>(controller_RootDocumentInModelChanged);
			}
		}
		#endregion


		#region Class Private Methods
		/// <summary>
		/// Visualizes the document.
		/// </summary>
		private void VisualizeDocument()
		{
			// The previous value is saved and restored at the end instead of being reset to false.
			// A nested call therefore does not switch column best-fitting back on during an outer
			// rebuild.
			bool visualizationInProgress = _visualizationInProgress;
			_visualizationInProgress = true;
			
			// Collapsed paths must be captured before the nodes are cleared. During the rebuild
			// they decide which nodes stay collapsed, and the cache is emptied at the end.
			CacheCollapsedStates(_mainTreeView.Nodes.FirstNode);

			_mainTreeView.BeginUnboundLoad();
			_mainTreeView.Nodes.Clear();
			
			// The element-to-node map is rebuilt together with the tree, because every node it
			// held is removed by the Clear above.
			_documentElementToCheckedTreeListNode.Clear();
			
			TreeListNode node = _mainTreeView.CreateAndAddNewTreeListNode<NodeType>(null, 
																new object[]{_editedDocument.RootElement.OuterReferencedElementFullName, string.Empty, string.Empty}, 
																NodeType.RootEntity,
																_editedDocument.RootElement.ReferencedEntity.Entity, 
																(int)IconIndex.EntityIcon);
			// If no root node could be created, the method returns here. In that case
			// EndUnboundLoad is not called and the in-progress flag is not restored.
			if(node == null)
			{
				return;
			}
			PopulateEntityNode(node, true);
			string nodePath = node.GetFullNodePath();
			if(!_collapsedNodesAtResetCache.Contains(nodePath))
			{
				node.Expanded = true;
			}
			if(_pathOfActiveNodeAtReset==nodePath)
			{
				_nodeToViewOnAfterReset = node;
			}

			VisualizeDocumentElements();
			
			// Checking nodes to mirror the document must not raise NodeChecked or focus events, so
			// those events are suppressed here.
			_suppressEvents = true;
			// The nodes checked while mirroring the document were collected in _nodesCheckChanged.
			// Their ancestors get their tri-state values here.
			CorrectParentOfNodeCheckChanges();
			if(_nodeToViewOnAfterReset!=null)
			{
				_mainTreeView.Selection.Clear();
				_mainTreeView.FocusedNode = _nodeToViewOnAfterReset;
				_mainTreeView.MakeNodeVisible(_nodeToViewOnAfterReset);
				_mainTreeView.Selection.Add(_nodeToViewOnAfterReset);
			}
			_suppressEvents = false;

			_mainTreeView.CalculateBestFitColumns();
			_mainTreeView.EndUnboundLoad();
			
			// The reset state applies to a single rebuild only. It is cleared so the next rebuild
			// starts with an empty collapse cache and no pending focus target.
			_collapsedNodesAtResetCache.Clear();
			_pathOfActiveNodeAtReset = string.Empty;
			_nodeToViewOnAfterReset = null;
			_visualizationInProgress = visualizationInProgress;
		}
		
		
		/// <summary>
		/// Caches the collapsed states.
		/// </summary>
		/// <param name="toCheck">To check.</param>
		private void CacheCollapsedStates(TreeListNode toCheck)
		{
			// Leaf nodes are never cached, because only nodes with children can be collapsed.
			if(toCheck==null || toCheck.Nodes.Count<=0)
			{
				return;
			}
			
			if(!toCheck.Expanded)
			{
				_collapsedNodesAtResetCache.Add(toCheck.GetFullNodePath());
			}
			foreach(TreeListNode node in toCheck.Nodes)
			{
				CacheCollapsedStates(node);
			}
		}
		
		
		/// <summary>
		/// Visualizes the document elements.
		/// </summary>
		private void VisualizeDocumentElements()
		{
			if(_editedDocument==null)
			{
				return;
			}
			// Nodes checked during this pass are collected from an empty list so the parent
			// correction afterwards only touches them.
			_nodesCheckChanged.Clear();
			VisualizeDocumentElements(_mainTreeView.Nodes.FirstNode, _editedDocument);
		}
		
		
		/// <summary>
		/// Visualizes the document elements.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="currentDocument">The current document.</param>
		private void VisualizeDocumentElements(TreeListNode parent, DocumentDefinitionBase currentDocument)
		{
			if(parent==null)
			{
				return;
			}
			if(currentDocument==null)
			{
				return;
			}
			
			// The parent must be populated before its children are matched below, otherwise only
			// its dummy child would be present.
			HandleNodeExpand(parent);
			foreach(DocumentFieldDefinition docFieldDefinition in currentDocument.Fields)
			{
				IDocumentFieldSource fieldSource = docFieldDefinition.Source;
				switch(fieldSource.SourceType)
				{
					case DocumentFieldSourceType.ListOfDocuments:
						EmbeddedDocumentDefinition embeddedDocumentDefinition = (EmbeddedDocumentDefinition)fieldSource;
						// A navigator source whose root element carries a value type stands for a
						// value-type structure field, not a related entity.
						if(embeddedDocumentDefinition.RootElement.NoValueType)
						{
							CheckNavigatorNode(parent, embeddedDocumentDefinition);
						}
						else
						{
							CheckValueTypeNode(parent, embeddedDocumentDefinition);
						}
						break;
					case DocumentFieldSourceType.Document:
						CheckNavigatorNode(parent, fieldSource as EmbeddedDocumentDefinition);
						break;
					case DocumentFieldSourceType.EntityField:
						CheckFieldNode(parent, fieldSource as EntityFieldSource);
						break;
				}
			}

			// check subtypes
			EmbeddedDocumentDefinition embeddedDocument = currentDocument as EmbeddedDocumentDefinition;
			// Only embedded documents can have subtypes. The root document is handled through its
			// fields alone.
			if(embeddedDocument!=null && embeddedDocument.SetOfSubtypes.Any())
			{
				CheckSubtypeNodes(parent, embeddedDocument);
			}
		}

		
		/// <summary>
		/// Checks the value type node. The given embeddedDocumentDefinition is a document definition which is root
		/// unto a structure which is defined by a value type on a field. It's the referenced valuetype definition
		/// on the field embeddeddocumentdefinition is root of, which is used to see whether this (structure) node is
		/// to be checked.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="fieldSource">The field source.</param>
		private void CheckValueTypeNode(TreeListNode parent, EmbeddedDocumentDefinition fieldSource)
		{
			if((parent==null) || (((DocumentDefinitionBase)fieldSource)?.RootElement == null) || (fieldSource.RootElement.NoValueType))
			{
				return;
			}
			
			// find the figure where the definition is root off
			IFieldElementCore fieldElement = fieldSource.RootElement.ReferencedValueType.LastField;
			foreach(TreeListNode toCheck in parent.Nodes)
			{
				SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = toCheck.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
				if(te != null)
				{
					if(te.NodeTypeSpecification == NodeType.ValueType)
					{
						// Every value type node met is populated, not only the matching one. This
						// way nested matches find real children rather than dummies.
						HandleNodeExpand(toCheck);

						if(te.RepresentedObject==fieldElement)
						{
							// found
							VisualizeDocumentElements(toCheck, fieldSource);
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Checks the subtype nodes. 
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="document">The document.</param>
		private void CheckSubtypeNodes(TreeListNode parent, EmbeddedDocumentDefinition document)
		{
			if((parent == null) || (document == null) || !document.SetOfSubtypes.Any())
			{
				return;
			}
			
			// find the "subtypes" node under parent
			TreeListNode subtypesNode = parent.Nodes.FirstOrDefault(n => (n.Tag != null) && (((SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>)n.Tag).NodeTypeSpecification == NodeType.SubtypeRoot));
			if(subtypesNode == null)
			{
				return;
			}
			
			foreach(EmbeddedDocumentDefinition embeddedDocumentDefinition in document.SetOfSubtypes)
			{
				foreach(TreeListNode toCheck in subtypesNode.Nodes)
				{
					SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = toCheck.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
					if(te != null)
					{
						if(te.RepresentedObject==embeddedDocumentDefinition.RootElement.ReferencedEntity.Entity)
						{
							// found, check the entity itself, which will take the supported elements
							// into account as those were visualized in the document.
							VisualizeDocumentElements(toCheck, embeddedDocumentDefinition);
						}
					}
				}
			}
		}


		/// <summary>
		/// Checks the navigator node. 
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="fieldSource">The field source.</param>
		private void CheckNavigatorNode(TreeListNode parent, EmbeddedDocumentDefinition fieldSource)
		{
			if((parent==null) || (fieldSource==null))
			{
				return;
			}
			// find the last node of the fieldSource on the path
			Navigator navigator = ((DocumentDefinitionBase)fieldSource).RootElement.ReferencedEntity.LastNavigator;
			if(navigator==null)
			{
				return;
			}
			HandleNodeExpand(parent);
			foreach(TreeListNode toCheck in parent.Nodes)
			{
				SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = toCheck.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
				if(te != null)
				{
					if(te.NodeTypeSpecification == NodeType.Navigator)
					{
						// Each navigator node is populated, so its single entity child exists
						// before the comparison.
						HandleNodeExpand(toCheck);
						if(te.RepresentedObject==navigator)
						{
							foreach(TreeListNode innerToCheck in toCheck.Nodes)
							{
								te = innerToCheck.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
								if(te != null)
								{
									if(te.RepresentedObject==((DocumentDefinitionBase)fieldSource).RootElement.ReferencedEntity.Entity)
									{
										// found, check the entity itself, which will take the supported elements
										// into account as those were visualized in the document.
										VisualizeDocumentElements(innerToCheck, fieldSource);
									}
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Checks the field node. 
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="fieldSource">The field source.</param>
		private void CheckFieldNode(TreeListNode parent, EntityFieldSource fieldSource)
		{
			if((parent==null) || (fieldSource==null))
			{
				return;
			}

			// A field directly on an entity is found through the entity's node. A field inside a
			// value type has to be reached by walking the value type path.
			if(fieldSource.SourceElement.NoValueType)
			{
				CheckFieldNode(parent, fieldSource.SourceElement.ReferencedEntity, fieldSource, fieldSource.SourceField);
			}
			else
			{
				TreeListNode eventualParent=parent;
				// When the parent is already a value type node, path element 0 is that node
				// itself, so the walk starts at element 1. When starting from the entity node,
				// element 0 must be matched first.
				int startIndex = 1;
				SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> nodeType = parent.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
				if((nodeType == null) || (nodeType.NodeTypeSpecification != NodeType.ValueType))
				{
					// parent is the entity. Find an entity node containing this value type path.
					startIndex = 0;
					eventualParent = FindEntityNode(fieldSource.SourceElement.ReferencedEntity);
					if(eventualParent==null)
					{
						eventualParent = parent;
					}
				}
				// find the entityfields in the style of the referenced value type, going through paths and valuetype nodes when necessary
				SourceValueTypePath path = fieldSource.SourceElement.ReferencedValueType.Path;
				for(int i = startIndex; i < path.Length; i++)
				{
					IFieldElementCore element = path.GetElement(i);
					// If no child matches a path element, eventualParent stays where it is and the
					// next element is searched from there.
					foreach(TreeListNode toCheck in eventualParent.Nodes)
					{
						SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = toCheck.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
						if(te != null)
						{
							if(te.RepresentedObject == element)
							{
								eventualParent = toCheck;
								break;
							}
						}
					}
					HandleNodeExpand(eventualParent);
				}
				foreach(TreeListNode toCheck in eventualParent.Nodes)
				{
					SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = toCheck.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
					if(te != null)
					{
						if(te.RepresentedObject==fieldSource.SourceField)
						{
							toCheck.CheckState=CheckState.Checked;
							// Dictionary.Add throws if the same field source is mapped twice
							// during one rebuild.
							_documentElementToCheckedTreeListNode.Add(fieldSource, toCheck);
							ExpandToNodeIfApplicable(toCheck);
							_nodesCheckChanged.Add(toCheck);
							break;
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Checks the field node. 
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="entity">The entity.</param>
		/// <param name="fieldSource">The field source.</param>
		/// <param name="field">The @field.</param>
		private void CheckFieldNode(TreeListNode parent, ReferencedEntity entity, IDocumentFieldSource fieldSource, IFieldElementCore field)
		{
			if((parent==null) || (fieldSource==null))
			{
				return;
			}
			TreeListNode referencedEntityNode = FindEntityNode(entity);
			// If the entity node cannot be located along the navigator path, the field is searched
			// directly under the given parent instead.
			if(referencedEntityNode==null)
			{
				referencedEntityNode = parent;
			}
			foreach(TreeListNode toCheck in referencedEntityNode.Nodes)
			{
				SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = toCheck.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
				if(te != null)
				{
					if(te.RepresentedObject==field)
					{
						toCheck.CheckState=CheckState.Checked;
						_documentElementToCheckedTreeListNode.Add(fieldSource, toCheck);
						ExpandToNodeIfApplicable(toCheck);
						_nodesCheckChanged.Add(toCheck);
						break;
					}
				}
			}
		}
		
		
		/// <summary>
		/// Expands to node if applicable.
		/// </summary>
		/// <param name="nodeToExpandTo">The node to expand to.</param>
		private void ExpandToNodeIfApplicable(TreeListNode nodeToExpandTo)
		{
			// Each node on the path is expanded unless it was collapsed before the rebuild.
			// Walking stops at the first such collapsed node, so the user's collapse is preserved.
			foreach(TreeListNode nodeOnPath in nodeToExpandTo.GetAllNodesOnPathToRoot())
			{
				string fullNodePath = nodeOnPath.GetFullNodePath();
				// The node the user last acted on is picked up here, so the rebuild can refocus
				// it.
				if(_pathOfActiveNodeAtReset==fullNodePath)
				{
					_nodeToViewOnAfterReset = nodeOnPath;
				}
				if(!_collapsedNodesAtResetCache.Contains(fullNodePath))
				{
					nodeOnPath.Expanded=true;
				}
				else
				{
					break;
				}
			}
		}

		/// <summary>
		/// Finds the entity node. 
		/// </summary>
		/// <param name="entityReference">The entity reference to find the node for</param>
		private TreeListNode FindEntityNode(ReferencedEntity entityReference)
		{
			// The search starts at the single root node with path index 0 and follows the
			// navigators in the path one by one.
			SourceNavigatorPath path = entityReference.Path;
			EntityDefinition entity = entityReference.Entity;
			return this.FindEntityNode(_mainTreeView.Nodes.FirstNode, path, 0, entity);
		}
		
		
		/// <summary>
		/// Finds the entity node. 
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="path">The path.</param>
		/// <param name="pathIndex">Index of the path.</param>
		/// <param name="entity">The entity.</param>
		/// <returns>
		/// found node or null if not found.
		/// </returns>
		private TreeListNode FindEntityNode(TreeListNode parent, SourceNavigatorPath path, int pathIndex, EntityDefinition entity)
		{
			SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = parent.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
			if(te == null)
			{
				return null;
			}			

			switch(te.NodeTypeSpecification)
			{
				case NodeType.RootEntity:
				case NodeType.Entity:
				case NodeType.Subtype:
					// A match needs both the same entity and the whole navigator path used up. For
					// a path of 2 navigators, the match only counts at pathIndex 2.
					if((te.RepresentedObject==entity) && (pathIndex==path.PathElements.Count()))
					{
						// found
						return parent;
					}
					
					// search child navigator
					Navigator pathNavigator = path.GetElement(pathIndex);
					if(pathNavigator==null)
					{
						return null;
					}
					
					// The node is populated before searching so its navigator and subtype children
					// exist.
					PopulateEntityNode(parent);
					TreeListNode navigatorNodeFound = null;
					TreeListNode subtypesNode = null;
					foreach(TreeListNode toCheck in parent.Nodes)
					{
						te = toCheck.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
						if(te != null)
						{
							if(te.NodeTypeSpecification==NodeType.SubtypeRoot)
							{
								subtypesNode = toCheck;
							}
							else
							{
								if(te.NodeTypeSpecification==NodeType.Navigator)
								{
									// found, now see if we can move deeper along the path. If not, we didn't walk the right path
									if(te.RepresentedObject==pathNavigator)
									{
										navigatorNodeFound = toCheck;
										break;
									}
								}
							}
						}
					}
					// A subtype is reached without a navigator in the path. Each subtype is
					// therefore searched with the same pathIndex rather than advancing it.
					if(navigatorNodeFound==null)
					{
						// maybe it's a subtype, which then isn't shown in the path as navigator.
						// in this case, navigatorNodeFound is null, but subtypeNode is set.
						if(subtypesNode != null)
						{
							foreach(TreeListNode toCheck in subtypesNode.Nodes)
							{
								TreeListNode innerToCheck = this.FindEntityNode(toCheck, path, pathIndex, entity);
								if(innerToCheck != null)
								{
									return innerToCheck;
								}
							}
						}
						return null;
					}
					HandleNodeExpand(navigatorNodeFound);
					// A navigator node's only real child is the related entity node, so the search
					// continues there with the next path element.
					return this.FindEntityNode(navigatorNodeFound.FirstNode, path, (pathIndex + 1), entity);
			}
			return null;
		}
		
		
		/// <summary>
		/// Populates the entity node.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="isRoot">if set to <c>true</c> [is root].</param>
		/// <param name="isForSubTypeTree">If set to [is for sub type tree].</param>
		private void PopulateEntityNode(TreeListNode parent, bool isRoot=false, bool isForSubTypeTree=false)
		{
			SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = parent.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
			if(te==null)
			{
				return;
			}
			// Population happens once per node, and the flag is set only at the end. If an
			// exception is thrown part way, the node can be populated again and gain duplicate
			// children.
			if(te.HasBeenPopulated)
			{
				// this action has been performed before. No need to do so again.
				return;
			}
			EntityDefinition entity = te.RepresentedObject as EntityDefinition;
			if(entity == null)
			{
				return;
			}
			
			// fields
			foreach(IFieldElementCore f in entity.GetAllFieldsInElement(!isForSubTypeTree, false))
			{
				AddFieldNode(parent, f);
			}
			
			// navigators
			foreach(Navigator n in entity.GetAllNavigators(true).OrderBy(x => x.Cardinality).ThenBy(x => x.NavigatorName))
			{
				TreeListNode navigatorNode = _mainTreeView.CreateAndAddNewTreeListNode<NodeType>(parent, 
																	new object[]{n.NavigatorName, n.RelatedEntity.FullName, DetermineCardinalityDescription(n.Cardinality)}, 
																	NodeType.Navigator, 
																	n, 
																	(int)IconIndex.NavigatorIcon);
				this.SetNodeAfterResetIfRequired(navigatorNode);
				// The dummy child makes the expand glyph appear. The related entity is only
				// created on first expand, which keeps cyclic relationships from expanding
				// forever.
				_mainTreeView.CreateAndAddDummyTreeListNode<NodeType>(navigatorNode, NodeType.Dummy);
			}
			
			// subtypes
			// add the "Subtypes of X" node if X is a root of a typed view hierarchy
			if(!isRoot)
			{
				List<EntityDefinition> subTypes = entity.GetAllDirectSubTypes().ToList();
				if(subTypes.Any())
				{
					TreeListNode subTypesNode = _mainTreeView.CreateAndAddNewTreeListNode<NodeType>(parent, 
						new object[]{string.Format("Sub-types of '{0}'", entity.FullName)}, 
						NodeType.SubtypeRoot, 
						null,
						(int)IconIndex.SubtypesRootIcon);
					this.SetNodeAfterResetIfRequired(subTypesNode);
				
					// create and add nodes for the sub types
					foreach(EntityDefinition subType in subTypes)
					{
						TreeListNode subtypeNode = _mainTreeView.CreateAndAddNewTreeListNode<NodeType>(subTypesNode, 
							new object[]{subType.FullName}, 
							NodeType.Subtype, 
							subType, 
							(int)IconIndex.SubtypeIcon);
						this.SetNodeAfterResetIfRequired(subtypeNode);
						// Subtype nodes are populated right away rather than lazily, so they get
						// no dummy child.
						PopulateEntityNode(subtypeNode, false, true);
					}
				}
			}
			te.HasBeenPopulated = true;
		}


		/// <summary>
		/// Populates the value type node. This means: finds all fields/nested structures and adds them to the tree node. 
		/// </summary>
		/// <param name="parent">The parent node to add the value type to</param>
		private void PopulateValueTypeNode(TreeListNode parent)
		{
			SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = parent.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
			if(te==null)
			{
				return;
			}
			if(te.HasBeenPopulated)
			{
				// this action has been performed before. No need to do so again.
				return;
			}
			IFieldElementCore field = te.RepresentedObject as IFieldElementCore;
			if(field == null)
			{
				return;
			}

			ValueTypeDefinition valueTypeDef = field.FieldType as ValueTypeDefinition;
			if(valueTypeDef == null)
			{
				return;
			}

			// fields and valuetype fields. We take the fields of the valuetype excluding all other valuetypes (to take a reference
			// which is done using a nested structure node
			foreach(IFieldElementCore f in valueTypeDef.GetAllFieldsInElement(false))
			{
				this.AddFieldNode(parent, f);
			}
			te.HasBeenPopulated = true;
		}


		/// <summary>
		/// Adds a new field node and, if applicable, a new locked node for the nested structure, in case
		/// f is a valuetype field.
		/// </summary>
		/// <param name="parentNode"></param>
		/// <param name="f"></param>
		private void AddFieldNode(TreeListNode parentNode, IFieldElementCore f)
		{
			// A missing field type is treated as a plain field.
			bool isValueTypeField = (f.FieldType?.KindOfType == FieldTypeKind.ValueTypeDefinition);
			TreeListNode fieldNode = _mainTreeView.CreateAndAddNewTreeListNode<NodeType>(parentNode, 
														new object[]{f.FullName, f.FieldTypeAsString, "Field"}, 
														isValueTypeField ? NodeType.ValueType : NodeType.EntityField, 
														f, 
														DetermineFieldIcon(f));
			this.SetNodeAfterResetIfRequired(fieldNode);
			if(isValueTypeField)
			{
				this._mainTreeView.CreateAndAddDummyTreeListNode<NodeType>(fieldNode, NodeType.Dummy);
			}
		}
		
		
		/// <summary>
		/// Populates the navigator. This means: adds immediatly on the navigator node an entity node with the target entity as its related entity and a dummy node.
		/// No additional depth is added below the target entity node.
		/// </summary>
		/// <param name="parent">The parent.</param>
		private void PopulateNavigator(TreeListNode parent)
		{
			SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = parent.Tag as SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>;
			if(te==null)
			{
				return;
			}
			if(te.HasBeenPopulated)
			{
				// this action has been performed before. No need to do so again.
				return;
			}
			Navigator nav = te.RepresentedObject as Navigator;
			if(nav == null)
			{
				return;
			}

			// create entity node / dummy node
			TreeListNode node = _mainTreeView.CreateAndAddNewTreeListNode<NodeType>(parent, 
				new object[]{nav.RelatedEntity.FullName, string.Empty, string.Empty}, 
				NodeType.Entity, 
				nav.RelatedEntity,
				(int)IconIndex.EntityIcon);
			this.SetNodeAfterResetIfRequired(node);
			_mainTreeView.CreateAndAddDummyTreeListNode<NodeType>(node, NodeType.Dummy);
			te.HasBeenPopulated=true;
		}
		
		
		/// <summary>
		/// Handles the node expand. 
		/// </summary>
		/// <param name="expandedNode">The expanded node.</param>
		/// <returns>true if all went well, false if the node can't be expanded</returns>
		private bool HandleNodeExpand(TreeListNode expandedNode)
		{
			// Every node that can be expanded is expected to carry a TagEntry, because the cast
			// fails otherwise.
			SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = (SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>)expandedNode.Tag;
			if(te.HasBeenPopulated)
			{
				// this action has been performed before. No need to do so again.
				return true;
			}
			
			// remove the dummy node, it's not needed anymore. We're going to populate the rest of part of the tree below this node now
			_mainTreeView.RemoveDummyTreeListNodeIfPresent<NodeType>(expandedNode, NodeType.Dummy);

			try
			{
				bool candNodeExpandNodeOnStructure = false;

				switch(te.NodeTypeSpecification)
				{
					case NodeType.Navigator:
						this.PopulateNavigator(expandedNode);
						// A navigator always gets exactly one entity child, and a subtype root may
						// have only one subtype. In both cases that single child is auto-expanded
						// unless it was collapsed before a rebuild.
						candNodeExpandNodeOnStructure = true;
						break;
					case NodeType.Entity:
					case NodeType.Subtype:
						PopulateEntityNode(expandedNode, false, (te.NodeTypeSpecification==NodeType.Subtype));
						break;
					case NodeType.SubtypeRoot:
						candNodeExpandNodeOnStructure = true;
						break;
					case NodeType.ValueType:
						this.PopulateValueTypeNode(expandedNode);
						break;
				}
				
				// expanding node in view
				if(candNodeExpandNodeOnStructure && expandedNode.Nodes.Count==1)
				{
					TreeListNode nodeToExpand = expandedNode.Nodes[0];
					string nodePath = nodeToExpand.GetFullNodePath();
					if(_pathOfActiveNodeAtReset==nodePath)
					{
						_nodeToViewOnAfterReset = nodeToExpand;
					}
					if(!_collapsedNodesAtResetCache.Contains(nodePath))
					{
						nodeToExpand.Expanded=true;
					}
				}
			}
			catch(Exception ex)
			{
				SimpleExceptionViewer.Show(this, ex, "Populate of node failed.", false);
				// Returning false tells BeforeExpand to cancel the expand, after the error has
				// been shown.
				return false;
			}
			return true;
		}
		

		/// <summary>
		/// Handles the before node check. 
		/// </summary>
		/// <param name="e">The CheckNodeEventArgs instance.</param>
		private void HandleBeforeNodeCheck(CheckNodeEventArgs e)
		{
			// The list of changed nodes is reset per user click. The parent correction that runs
			// after the check event then works only on this click's nodes.
			_nodesCheckChanged.Clear();
			_mainTreeView.BeginUnboundLoad();
			ToggleNodeCheck(e.Node);
			_mainTreeView.EndUnboundLoad();
		}
		

		/// <summary>
		/// Toggles the node check, using the specialized per-node-type check rules.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="setNewStateOnNode"></param>
		private void ToggleNodeCheck(TreeListNode node, bool setNewStateOnNode=false)
		{
			SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = (SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>)node.Tag;
			if(te==null)
			{
				return;
			}
			
			CheckState oldState = node.CheckState;
			CheckState newState = (oldState==CheckState.Checked) ? CheckState.Unchecked : CheckState.Checked;

			// For entity, navigator and value type nodes the plain Checked/Unchecked flip is
			// replaced by the tri-state rule. Only plain field nodes, subtype roots and dummies
			// use the simple flip.
			switch(te.NodeTypeSpecification)
			{
				case NodeType.RootEntity:
				case NodeType.Entity:
				case NodeType.Subtype:
				case NodeType.Navigator:
				case NodeType.ValueType:
					newState = CorrectEntityNodeCheckState(oldState);
					break;
			}
			_nodesCheckChanged.Add(node);

			// Unchecking clears the whole subtree and does not expand or populate the node.
			if(newState==CheckState.Unchecked)
			{
				node.UncheckAll();
				return;
			}
			// expand the node if it had to be expanded so far
			HandleNodeExpand(node);
			string fullNodePath = node.GetFullNodePath();
			if(_pathOfActiveNodeAtReset==fullNodePath)
			{
				_nodeToViewOnAfterReset = node;
			}
			if(!_collapsedNodesAtResetCache.Contains(fullNodePath))
			{
				node.Expanded=true;
			}
			// The tree list sets the clicked node's state itself when the user clicks the box.
			// Only the bulk toggle button needs the state written here.
			if(setNewStateOnNode)
			{
				node.CheckState = newState;
			}
			HandleCheckStateChildNodes(node, newState);
		}


		/// <summary>
		/// Handles the toggle check on selected nodes.
		/// </summary>
		private void HandleToggleCheckOnSelectedNodes()
		{
			_nodesCheckChanged.Clear();
			_mainTreeView.BeginUnboundLoad();
			foreach(TreeListNode node in _mainTreeView.Selection)
			{
				ToggleNodeCheck(node, true);
			}
			// Events are suppressed around the parent correction so the nodes it updates do not
			// each raise AfterCheckNode. NodeChecked is then raised once for the whole batch.
			_suppressEvents = true;
			this.CorrectParentOfNodeCheckChanges();
			_suppressEvents = false;
			_mainTreeView.EndUnboundLoad();
			RaiseNodeChecked();
		}
		
		
		/// <summary>
		/// Raises the node checked event. Will ignore the raising if the event is suppressed.
		/// </summary>
		private void RaiseNodeChecked()
		{
			if(_suppressNodeChecked)
			{
				return;
			}
			this.NodeChecked.RaiseEvent(this);
		}


		/// <summary>
		/// Parents the node state is the state of the parent. 
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="parentNodeState">The parent node state.</param>
		private void HandleCheckStateChildNodes(TreeListNode parent, CheckState parentNodeState)
		{
			if(parent==null)
			{
				return;
			}
				
			foreach(TreeListNode node in parent.Nodes)
			{
				SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = (SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>)node.Tag;
				if(te==null)
				{
					continue;
				}
				// Every touched child is recorded, so the later parent correction recomputes
				// states from the deepest changed nodes upward.
				this._nodesCheckChanged.Add(node);
				bool hasChildren = false;
				switch(te.NodeTypeSpecification)
				{
					// Nested entity nodes are flipped by the tri-state rule rather than copying
					// the parent state. They recurse using their own new state.
					case NodeType.RootEntity:
					case NodeType.Entity:
					case NodeType.Subtype:
						node.CheckState = CorrectEntityNodeCheckState(node.CheckState);
						hasChildren = true;
						break;
					case NodeType.EntityField:
						// Fields follow their parent: unchecked when the parent is unchecked,
						// otherwise checked. This includes a parent that is indeterminate.
						node.CheckState = (parentNodeState==CheckState.Unchecked) ? CheckState.Unchecked : CheckState.Checked;
						break;
					// Navigators and subtype roots are only ever cleared by a cascade and never
					// checked by one. This keeps related entities out unless the user ticks them
					// explicitly. These nodes do not recurse, so their own children are left as
					// they were.
					case NodeType.SubtypeRoot:
					case NodeType.Navigator:
						// only un-check if the parent is unchecked. 
						if(parentNodeState==CheckState.Unchecked)
						{
							node.CheckState = CheckState.Unchecked;
						}
						break;
				}
				if(hasChildren)
				{
					HandleCheckStateChildNodes(node, node.CheckState);
				}
			}
		}


		/// <summary>
		/// Handles the focused node changed. 
		/// </summary>
		/// <param name="e">The FocusedNodeChangedEventArgs instance containing the event data.</param>
		private void HandleFocusedNodeChanged(FocusedNodeChangedEventArgs e)
		{
			this._relationshipViewerGroup.Enabled = false;
			if((e.Node==null) || (e.Node.Tag==null))
			{
				_relationshipViewer.ToView = null;
				return;
			}
			
			SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType> te = (SD.GalbeRa.Core.GeneralDataStructures.TagEntry<NodeType>)e.Node.Tag;
			string xtraGroupCaption = "Relationship of involved navigator";
			if(te.NodeTypeSpecification == NodeType.Navigator)
			{
				Navigator n = (Navigator)te.RepresentedObject;
				this._relationshipViewer.ToView = n?.ContainingEdge;
				if(n!=null)
				{
					xtraGroupCaption += (" '" + n.NavigatorName + "'");
				}
			}
			else
			{
				this._relationshipViewer.ToView = null;
			}
			this._relationshipViewerGroup.Text = xtraGroupCaption;
			this._relationshipViewerGroup.Enabled = (this._relationshipViewer.ToView!=null);
		}


		/// <summary>
		/// Determines the next check state of an entity-like node: an unchecked node becomes indeterminate, a checked or
		/// indeterminate node becomes unchecked.
		/// </summary>
		/// <param name="previousState">The previous state.</param>
		/// <returns>CheckState.Indeterminate for previous state == CheckState.Unchecked, CheckState.Unchecked for the rest</returns>
		private CheckState CorrectEntityNodeCheckState(CheckState previousState)
		{
			// Entity-like nodes never go straight to Checked when toggled: Unchecked becomes
			// Indeterminate, and Checked or Indeterminate becomes Unchecked. Any other state is
			// returned unchanged.
			CheckState toReturn = previousState;
			switch(previousState)
			{
				case CheckState.Unchecked:
					toReturn = CheckState.Indeterminate;
					break;
				case CheckState.Checked:
				case CheckState.Indeterminate:
					toReturn = CheckState.Unchecked;
					break;
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Handles the check changed event for a tree node. 
		/// </summary>
		/// <param name="node">The node.</param>
		private void HandleAfterNodeCheck(TreeListNode node)
		{
			if(_suppressEvents)
			{
				return;
			}
			
			if(node==null)
			{
				return;
			}
			
			if(node.Tag==null)
			{
				return;
			}
			
			_mainTreeView.BeginUnboundLoad();
			
			// The parent correction writes CheckState on many nodes, which would re-enter this
			// handler through AfterCheckNode. The flag blocks that re-entry.
			_suppressEvents = true;
			this.CorrectParentOfNodeCheckChanges();
			_suppressEvents = false;

			_mainTreeView.EndUnboundLoad();
			// The path of the clicked node is remembered so that a later rebuild of the tree can
			// refocus the same node.
			_pathOfActiveNodeAtReset=node.GetFullNodePath();

			this.NodeChecked.RaiseEvent(this);
		}
		
		/// <summary>
		/// Corrects the parent of node check changes. This is needed because the node parents are not corrected as the TreeList doesn't take the press on the 
		/// check of a node to check/uncheck the parents.
		/// </summary>
		private void CorrectParentOfNodeCheckChanges()
		{
			// Walks the changed nodes from last to first and, for each one, climbs to the root,
			// recomputing every ancestor with children from its direct children. An indeterminate
			// child counts as both checked and unchecked, so it always makes its parent
			// indeterminate. For example, children {Checked, Unchecked} give Indeterminate,
			// {Checked, Checked} give Checked, and {Unchecked} gives Unchecked.
			for(int i = (_nodesCheckChanged.Count - 1); i>=0; i--)
			{
				TreeListNode currentNode = _nodesCheckChanged[i];
				while(currentNode!=null)
				{ 
					if(currentNode.Nodes.Any())
					{
						bool containsUncheckedNodes = false;
						bool containsCheckedNodes = false;
						foreach(TreeListNode childNode in currentNode.Nodes)
						{
							switch(childNode.CheckState)
							{
								case CheckState.Checked:
									containsCheckedNodes=true;
									break;
								case CheckState.Indeterminate:
									containsCheckedNodes = true;
									containsUncheckedNodes = true;
									break;
								case CheckState.Unchecked:
									containsUncheckedNodes = true;
									break;
							}
							// Once both kinds have been seen, the result is Indeterminate whatever
							// the remaining children are, so the scan can stop early.
							if(containsUncheckedNodes && containsCheckedNodes)
							{
								break;
							}
						}
						if(containsUncheckedNodes && containsCheckedNodes)
						{
							currentNode.CheckState = CheckState.Indeterminate;
						}
						else
						{
							currentNode.CheckState = containsCheckedNodes ? CheckState.Checked : CheckState.Unchecked;
						}
					}
					currentNode = currentNode.ParentNode;
				}
			}
		}


		/// <summary>
		/// Sets the node after reset if required. Will store the passed in node as node to view if the path of the passed in node
		/// is the same as the path of the last checked or focused node. 
		/// </summary>
		/// <param name="node">The node to compare.</param>
		private void SetNodeAfterResetIfRequired(TreeListNode node)
		{
			if(node==null)
			{
				return;
			}
			if(_pathOfActiveNodeAtReset==node.GetFullNodePath())
			{
				_nodeToViewOnAfterReset=node;
			}
		}


		/// <summary>
		/// Determines the cardinality description.
		/// </summary>
		/// <param name="cardinality">The cardinality.</param>
		/// <returns></returns>
		private static string DetermineCardinalityDescription(CardinalityType cardinality)
		{
			string toReturn = string.Empty;
			switch(cardinality)
			{
				case CardinalityType.MultiElement:
					toReturn = "Multi-element set";
					break;
				case CardinalityType.SingleElement:
					toReturn = "Single-element reference";
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Determines the field icon. 
		/// </summary>
		/// <param name="field">The field.</param>
		/// <returns></returns>
		private int DetermineFieldIcon(IFieldElementCore field)
		{
			int toReturn = -1;
			if(field==null)
			{
				return toReturn;
			}

			// Any field with a real kind of field type gets the value type icon.
			if((field.FieldType==null) || field.FieldType.KindOfType==FieldTypeKind.None)
			{
				if(field.IsPartOfIdentifyingFields)
				{
					toReturn = (int)IconIndex.EntityPkFieldIcon;
				}
				else
				{
					// The hidden icon for foreign key fields is used only when the user preference
					// is on. Identifying fields always take the primary key icon first.
					toReturn = (_displayFkFieldsAsHidden && field.IsForeignKeyField) ? (int)IconIndex.EntityFieldIconHidden : (int)IconIndex.EntityFieldIcon;
				}
			}
			else
			{
				toReturn = (int)IconIndex.EntityValueTypeFieldIcon;
			}
			
			return toReturn;
		}


		#endregion
		

		#region Class Event Handlers

		private void _mainTreeView_BeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
		{
			
			try
			{
				this._mainTreeView.BeginUnboundLoad();
				e.CanExpand = this.HandleNodeExpand(e.Node);
			}
			finally
			{
				this._mainTreeView.EndUnboundLoad();
			}
		}

		
		private void _mainTreeView_AfterExpand(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			// Best-fitting the columns on every expand during a rebuild would repeat the work.
			// VisualizeDocument does it once at the end.
			if(!_visualizationInProgress)
			{
				_mainTreeView.CalculateBestFitColumns();
			}
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, true);
		}


		private void _mainTreeView_AfterCollapse(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			if(!_visualizationInProgress)
			{
				_mainTreeView.CalculateBestFitColumns();
			}
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, false);
		}


		private void _mainTreeView_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			this.HandleAfterNodeCheck(e.Node);
		}


		private void _mainTreeView_BeforeCheckNode(object sender, DevExpress.XtraTreeList.CheckNodeEventArgs e)
		{
			HandleBeforeNodeCheck(e);
		}


		private void _mainTreeView_SelectionChanged(object sender, EventArgs e)
		{
			this._toggleCheckOnSelectedButton.Enabled = (_mainTreeView.Selection.Count>0);
		}

		
		private void _toggleCheckOnSelectedButton_Click(object sender, EventArgs e)
		{
			HandleToggleCheckOnSelectedNodes();
		}


		private void controller_ValueTypeDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<ValueTypeDefinition> e)
		{
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}


		private void controller_ValueTypeDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}


		private void controller_ValueTypeDefinitionAdded(object sender, ProjectElementAddedRemovedEventArgs<ValueTypeDefinition> e)
		{
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}


		private void controller_RelationshipRemoved(object sender, ProjectElementAddedRemovedEventArgs<RelationshipEdge> e)
		{
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}


		private void controller_RelationshipChanged(object sender, ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge> e)
		{
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}


		private void controller_RelationshipAdded(object sender, ProjectElementAddedRemovedEventArgs<RelationshipEdge> e)
		{
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}
		
		
		private void controller_EntityDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e)
		{
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}
		
		
		private void controller_EntityDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}
		
		
		private void controller_EntityDefinitionAdded(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e)
		{
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}
		
		private void _entityModelChangedEventThrottler_QueueProcessingStarted(object sender, EventArgs e)
		{
			// While the throttler rebuilds the tree, NodeChecked is not raised, so a model-driven
			// refresh is not reported as a user edit.
			_suppressNodeChecked = true;
		}


		private void _entityModelChangedEventThrottler_QueueProcessingFinished(object sender, EventArgs e)
		{
			_suppressNodeChecked = false;
		}


		private void _entityModelChangedEventThrottler_EventThrottled(object sender, EventArgs e)
		{
			VisualizeDocument();
		}


		private void _mainTreeView_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			this.HandleFocusedNodeChanged(e);
		}


		private void controller_RootDocumentInModelChanged(object sender, ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition> e)
		{
			// Only changes to the document being edited trigger a rebuild.
			if(e.InvolvedElement!=this._editedDocument)
			{
				return;
			}
			this._entityModelChangedEventThrottler.EnqueueEvent(sender, EventArgs.Empty);
		}


		private void _mainTreeView_AfterFocusNode(object sender, NodeEventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			// This is a reverse lookup over the map, linear in the number of checked document
			// elements.
			IDocumentFieldSource node = (from kvp in _documentElementToCheckedTreeListNode
										 where kvp.Value==e.Node
										 select kvp.Key).FirstOrDefault();
			if(node==null)
			{
				// no reference found.
				return;
			}
			this.FocusedNodeChanged.RaiseEvent(this, new ContainerEventArgs<IDocumentFieldSource>(node));
		}


		#endregion


		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
                    components.Dispose();
				}
				ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
				if(controller != null)
				{
					// unbind from all changed project elements
					controller.EntityDefinitionAdded -= new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(controller_EntityDefinitionAdded);
					controller.EntityDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_EntityDefinitionChanged);
					controller.EntityDefinitionRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(controller_EntityDefinitionRemoved);

					controller.RelationshipAdded -= new EventHandler<ProjectElementAddedRemovedEventArgs<RelationshipEdge>>(controller_RelationshipAdded);
					controller.RelationshipChanged -= new EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge>>(controller_RelationshipChanged);
					controller.RelationshipRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<RelationshipEdge>>(controller_RelationshipRemoved);

					controller.ValueTypeDefinitionAdded -= new EventHandler<ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(controller_ValueTypeDefinitionAdded);
					controller.ValueTypeDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_ValueTypeDefinitionChanged);
					controller.ValueTypeDefinitionRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(controller_ValueTypeDefinitionRemoved);

					controller.RootDocumentInModelChanged -= new EventHandler<ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition>>(controller_RootDocumentInModelChanged);
				}
			}
			base.Dispose(disposing);
		}
		
	}
}
