using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// The project explorer's construction, the building of the project tree, the lookup and highlighting of nodes, the commands of the
	/// context menu and the handlers of the events the designer code binds.
	/// </summary>
	public partial class ProjectExplorer : XtraUserControl
	{
		#region Private classes and icons
		/// <summary>
		/// The nodes of a group: the group node and the roots of the element kinds in the group, created when the first element of that kind
		/// is added.
		/// </summary>
		private class GroupTreeRoots
		{
			internal TreeListNode GroupNode { get; set; }
			internal Dictionary<ProjectExplorerNodeType, TreeListNode> RootPerNodeType { get; } = new Dictionary<ProjectExplorerNodeType, TreeListNode>();
		}

		/// <summary>
		/// Indexes of the icons in _treeIconsCollection, in the order the designer code inserts them.
		/// </summary>
		private enum IconIndex
		{
			Project = 0, ProjectChanged, Entities, Entity, EntityFields, EntityField, EntityFieldVT, EntityFieldHidden, EntityFieldVTHidden, Relationships, Relationship,
			RelationshipModelOnly, FieldRelationship, Navigators, Navigator, TypedLists, TypedList, TypedViews, TypedView, StoredProcs, StoredProc, Parameters,
			InputParameter, InputOutputParameter, OutputParameter, Forfs, Forf, Subtypes, Subtype, Supertype, AbstractSubtype, AbstractSupertype, ValueTypes,
			ValueType, Group, EntityFieldPK, CatalogsRoot, Catalogs, Catalog, Framework, ModelViews, ModelView, TVFs, TVF, ReturnElement, EntitiesOpen,
			EntityFieldsOpen, RelationshipsOpen, NavigatorsOpen, TypedListsOpen, TypedViewsOpen, StoredProcsOpen, ParametersOpen, ForfsOpen, SubtypesOpen,
			ValueTypesOpen, GroupOpen, CatalogsRootOpen, ModelViewsOpen, TVFsOpen, EntityModel, DerivedModel, DerivedModels, DerivedModelsOpen, RootDocument,
			IdDocumentField, DocumentField, DocumentFieldEmbDoc
		}
		#endregion

		#region Class Member Declarations
		private Dictionary<ProjectExplorerNodeType, List<BarItem>> _contextMenuItemsPerNodeType;
		private Dictionary<BarItem, Action> _actionPerBarItem;
		private Dictionary<Guid, BarItem> _pluginCommandPerPluginId;
		private Dictionary<int, BarItem> _actionCommandPerActionId;
		private ProjectController _controller;
		private bool _projectVisualizationInProgress;
		private bool _visualizeProjectRanAfterLoad;
		private bool _rebuildRequested;
		private TreeListNode _projectNode;
		private TreeListNode _entityModelNode;
		private TreeListNode _derivedModelsRootNode;
		private readonly Dictionary<string, GroupTreeRoots> _groupNameToGroupTreeRoots;
		private readonly HashSet<string> _expandedNodesAtResetCache;
		private readonly HashSet<string> _selectedNodesAtResetCache;
		private readonly List<IconStatePair> _iconStatePairs;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public ProjectExplorer()
		{
			InitializeComponent();
			_groupNameToGroupTreeRoots = new Dictionary<string, GroupTreeRoots>();
			_expandedNodesAtResetCache = new HashSet<string>();
			_selectedNodesAtResetCache = new HashSet<string>();
			_iconStatePairs = new List<IconStatePair>
							  {
								  new IconStatePair((int)IconIndex.Entities, (int)IconIndex.EntitiesOpen),
								  new IconStatePair((int)IconIndex.EntityFields, (int)IconIndex.EntityFieldsOpen),
								  new IconStatePair((int)IconIndex.Relationships, (int)IconIndex.RelationshipsOpen),
								  new IconStatePair((int)IconIndex.Navigators, (int)IconIndex.NavigatorsOpen),
								  new IconStatePair((int)IconIndex.TypedLists, (int)IconIndex.TypedListsOpen),
								  new IconStatePair((int)IconIndex.TypedViews, (int)IconIndex.TypedViewsOpen),
								  new IconStatePair((int)IconIndex.StoredProcs, (int)IconIndex.StoredProcsOpen),
								  new IconStatePair((int)IconIndex.Parameters, (int)IconIndex.ParametersOpen),
								  new IconStatePair((int)IconIndex.Forfs, (int)IconIndex.ForfsOpen),
								  new IconStatePair((int)IconIndex.Subtypes, (int)IconIndex.SubtypesOpen),
								  new IconStatePair((int)IconIndex.ValueTypes, (int)IconIndex.ValueTypesOpen),
								  new IconStatePair((int)IconIndex.Group, (int)IconIndex.GroupOpen),
								  new IconStatePair((int)IconIndex.CatalogsRoot, (int)IconIndex.CatalogsRootOpen),
								  new IconStatePair((int)IconIndex.ModelViews, (int)IconIndex.ModelViewsOpen),
								  new IconStatePair((int)IconIndex.TVFs, (int)IconIndex.TVFsOpen),
								  new IconStatePair((int)IconIndex.DerivedModels, (int)IconIndex.DerivedModelsOpen)
							  };
			BuildContextMenuSetsPerNodeType();
			BuildActionPerBarItemCache();
			BuildAvailableActionMenuItemCache();
			BuildPluginMenuItemCache();
			foreach(var actionCommand in _actionCommandPerActionId.Values)
			{
				_setAllowedActionsMenu.AddItem(actionCommand);
			}
		}


		#region Visualization
		/// <summary>
		/// Visualizes the current project in the tree. Without a project the tree stays empty.
		/// </summary>
		/// <param name="afterLoad">if set to true, the project has just been loaded; otherwise the tree is rebuilt for a project already shown.</param>
		internal void VisualizeProject(bool afterLoad)
		{
			var controller = GuiStateSingleton.GetInstance().ProjectController;
			if((controller != null) && (controller != _controller))
			{
				// a controller is made per project, so its events are bound once.
				BindProjectControllerEvents(controller);
			}
			_controller = controller;
			_visualizeProjectRanAfterLoad = afterLoad;
			_projectVisualizationInProgress = true;
			_mainTreeView.BeginUpdate();
			try
			{
				ClearTree();
				Project project = GuiStateSingleton.GetInstance().CurrentProject;
				if(project == null)
				{
					return;
				}
				_projectNode = _mainTreeView.CreateAndAddNewTreeListNode(null, project.Properties.ProjectName, ProjectExplorerNodeType.Project, project, 
																		 (int)(project.IsChanged ? IconIndex.ProjectChanged : IconIndex.Project));
				_mainTreeView.CreateAndAddNewTreeListNode(_projectNode, "Target framework: " + project.TargetFrameworkName, ProjectExplorerNodeType.Framework, 
														  project.TargetFrameworkInstance, (int)IconIndex.Framework);
				// the entity model node represents the empty group name: elements outside a group are created under it.
				_entityModelNode = _mainTreeView.CreateAndAddNewTreeListNode(_projectNode, "Entity Model", ProjectExplorerNodeType.EntityModel, string.Empty, 
																			 (int)IconIndex.EntityModel);
				foreach(var entity in project.EntityModel.Vertices.OrderBy(e => e.Name))
				{
					AddEntityNode(project, entity);
				}
				foreach(var valueType in project.ValueTypes.OrderBy(v => v.Name))
				{
					AddGroupableElementNode(valueType, ProjectExplorerNodeType.ValueTypesRoot, "Value Types", IconIndex.ValueTypes, ProjectExplorerNodeType.ValueTypeDefinition, 
											IconIndex.ValueType, ProjectExplorerNodeType.ValueTypeFieldsRoot, ProjectExplorerNodeType.ValueTypeFieldDefinition);
				}
				foreach(var typedList in project.TypedLists.OrderBy(t => t.Name))
				{
					AddGroupableElementNode(typedList, ProjectExplorerNodeType.TypedListsRoot, "Typed Lists", IconIndex.TypedLists, ProjectExplorerNodeType.TypedListDefinition, 
											IconIndex.TypedList, ProjectExplorerNodeType.TypedListFieldsRoot, ProjectExplorerNodeType.TypedListFieldDefinition);
				}
				foreach(var typedView in project.TypedViews.OrderBy(t => t.Name))
				{
					AddGroupableElementNode(typedView, ProjectExplorerNodeType.TypedViewsRoot, "Typed Views", IconIndex.TypedViews, ProjectExplorerNodeType.TypedViewDefinition, 
											IconIndex.TypedView, ProjectExplorerNodeType.TypedViewFieldsRoot, ProjectExplorerNodeType.TypedViewFieldDefinition);
				}
				foreach(var spCall in project.SPCalls.OrderBy(s => s.Name))
				{
					AddGroupableElementNode(spCall, ProjectExplorerNodeType.SPCallsRoot, "Stored Procedure Calls", IconIndex.StoredProcs, ProjectExplorerNodeType.SPCallDefinition, 
											IconIndex.StoredProc, ProjectExplorerNodeType.SPCallParametersRoot, ProjectExplorerNodeType.SPCallParameterDefinition);
				}
				foreach(var tvfCall in project.TvfCalls.OrderBy(t => t.Name))
				{
					AddGroupableElementNode(tvfCall, ProjectExplorerNodeType.TvfCallsRoot, "Table Valued Function Calls", IconIndex.TVFs, ProjectExplorerNodeType.TvfCallDefinition, 
											IconIndex.TVF, ProjectExplorerNodeType.TvfCallParametersRoot, ProjectExplorerNodeType.TvfCallParameterDefinition);
				}
				var modelViewsRoot = _mainTreeView.CreateAndAddNewTreeListNode(_entityModelNode, "Model Views", ProjectExplorerNodeType.ModelViewsRoot, null, 
																			   (int)IconIndex.ModelViews);
				foreach(var modelView in project.ModelViews.OrderBy(m => m.Name))
				{
					_mainTreeView.CreateAndAddNewTreeListNode(modelViewsRoot, modelView.Name, ProjectExplorerNodeType.ModelView, modelView, (int)IconIndex.ModelView);
				}
				_derivedModelsRootNode = _mainTreeView.CreateAndAddNewTreeListNode(_projectNode, "Derived Models", ProjectExplorerNodeType.DerivedModelsRoot, null, 
																				   (int)IconIndex.DerivedModels);
				foreach(var derivedModel in project.DerivedModels.OrderBy(d => d.Name))
				{
					var derivedModelNode = _mainTreeView.CreateAndAddNewTreeListNode(_derivedModelsRootNode, derivedModel.Name, ProjectExplorerNodeType.DerivedModel, derivedModel, 
																					 (int)IconIndex.DerivedModel);
					foreach(var rootDocument in derivedModel.OrderBy(r => r.Name))
					{
						AddDocumentContentNodes(_mainTreeView.CreateAndAddNewTreeListNode(derivedModelNode, rootDocument.Name, ProjectExplorerNodeType.RootDocument, rootDocument, 
																						  (int)IconIndex.RootDocument), rootDocument);
					}
				}
				var metaDataRoot = _mainTreeView.CreateAndAddNewTreeListNode(_projectNode, "Relational Model Data", ProjectExplorerNodeType.MetaDataRoot, null, 
																			 (int)IconIndex.CatalogsRoot);
				// per database its catalogs.
				foreach(var driverId in project.GetAllDriverIDsOfDatabasesWithMetaDataInProject())
				{
					var driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverId);
					AddRootWithElementNodes(metaDataRoot, driverConfiguration == null ? driverId : driverConfiguration.DatabaseName, ProjectExplorerNodeType.CatalogsRoot, driverId, 
											IconIndex.Catalogs, ProjectExplorerNodeType.Catalog, 
											project.MetaData.GetMetaDataForDriverID(driverId).PopulatedCatalogs.Select(c => Tuple.Create(c.CatalogName, (object)c, IconIndex.Catalog)));
				}
				ApplyCachedStatesToNode(_projectNode);
				ExpandTreeToDefaultView();
			}
			finally
			{
				_projectVisualizationInProgress = false;
				_mainTreeView.EndUpdate();
			}
		}


		/// <summary>
		/// Resets the tree: all nodes are removed. If cacheGroupNodeStates is set, the expanded and selected states of the nodes are cached
		/// first, so they're applied again when the project is visualized again.
		/// </summary>
		/// <param name="cacheGroupNodeStates">if set to true, the node states are cached.</param>
		internal void Reset(bool cacheGroupNodeStates)
		{
			_expandedNodesAtResetCache.Clear();
			_selectedNodesAtResetCache.Clear();
			if(cacheGroupNodeStates)
			{
				CacheNodeStateForPostReset(_projectNode);
				CacheSelectStateForPostReset();
			}
			_mainTreeView.BeginUpdate();
			try
			{
				ClearTree();
			}
			finally
			{
				_mainTreeView.EndUpdate();
			}
		}


		/// <summary>
		/// Begins a batch update of the tree: the tree isn't redrawn until the matching EndBatchUpdate.
		/// </summary>
		internal void BeginBatchUpdate()
		{
			_mainTreeView.BeginBatchUpdate();
		}


		/// <summary>
		/// Ends a batch update of the tree.
		/// </summary>
		internal void EndBatchUpdate()
		{
			_mainTreeView.EndBatchUpdate();
		}


		/// <summary>
		/// Removes all nodes and forgets the nodes kept in the members.
		/// </summary>
		private void ClearTree()
		{
			_mainTreeView.ClearHighlightedNodes();
			_mainTreeView.ClearNodes();
			_projectNode = null;
			_entityModelNode = null;
			_derivedModelsRootNode = null;
			_groupNameToGroupTreeRoots.Clear();
		}


		/// <summary>
		/// Adds the node of the entity specified, with its fields and relationships, to the entities root of its group.
		/// </summary>
		private void AddEntityNode(Project project, EntityDefinition entity)
		{
			var entityIcon = IconIndex.Entity;
			if(entity.InheritanceType != InheritanceHierarchyType.None)
			{
				entityIcon = entity.IsAbstract ? IconIndex.AbstractSubtype : IconIndex.Subtype;
			}
			var entityNode = _mainTreeView.CreateAndAddNewTreeListNode(GetRootNodeForElement(entity.GroupName, ProjectExplorerNodeType.EntitiesRoot, "Entities", IconIndex.Entities), 
																	   entity.Name, ProjectExplorerNodeType.EntityDefinition, entity, (int)entityIcon);
			var fieldsRoot = _mainTreeView.CreateAndAddNewTreeListNode(entityNode, "Fields", ProjectExplorerNodeType.EntityFieldsRoot, entity, (int)IconIndex.EntityFields);
			foreach(var field in entity.Fields)
			{
				_mainTreeView.CreateAndAddNewTreeListNode(fieldsRoot, field.Name, ProjectExplorerNodeType.EntityFieldDefinition, field, 
														  (int)(field.IsPartOfIdentifyingFields ? IconIndex.EntityFieldPK : IconIndex.EntityField));
			}
			var relationshipsRoot = _mainTreeView.CreateAndAddNewTreeListNode(entityNode, "Relationships", ProjectExplorerNodeType.RelationshipsRoot, entity, 
																			  (int)IconIndex.Relationships);
			foreach(var relationship in project.EntityModel.GetAllRelationshipsForEntity(entity, false))
			{
				_mainTreeView.CreateAndAddNewTreeListNode(relationshipsRoot, relationship.ToString(), ProjectExplorerNodeType.Relationship, relationship, 
														  (int)(relationship.ModelOnly ? IconIndex.RelationshipModelOnly : IconIndex.Relationship));
			}
			AddRootWithElementNodes(entityNode, "Fields mapped onto related fields", ProjectExplorerNodeType.ForfsRoot, entity, IconIndex.Forfs, ProjectExplorerNodeType.Forf, 
									entity.FieldsMappedOntoRelatedFields.Select(f => Tuple.Create(f.Name, (object)f, IconIndex.Forf)));
			// a navigator is represented by its relationship and whether it's the navigator of the start entity.
			var relationships = project.EntityModel.GetAllRelationshipsForEntity(entity, false).ToList();
			AddRootWithElementNodes(entityNode, "Navigators", ProjectExplorerNodeType.NavigatorsRoot, entity, IconIndex.Navigators, ProjectExplorerNodeType.Navigator, 
									relationships.Where(r => (r.StartVertex == entity) && !r.StartNavigatorIsHidden)
												 .Select(r => Tuple.Create(r.StartEntityNavigator, (object)new Pair<RelationshipEdge, bool>(r, true), IconIndex.Navigator))
												 .Concat(relationships.Where(r => (r.EndVertex == entity) && !r.EndNavigatorIsHidden)
																	  .Select(r => Tuple.Create(r.EndEntityNavigator, (object)new Pair<RelationshipEdge, bool>(r, false), IconIndex.Navigator))));
			AddRootWithElementNodes(entityNode, "Sub-types", ProjectExplorerNodeType.SubtypesRoot, entity, IconIndex.Subtypes, ProjectExplorerNodeType.Subtype, 
									project.GetAllDirectSubtypesForEntity(entity).OrderBy(e => e.Name)
										   .Select(e => Tuple.Create(e.Name, (object)e, e.IsAbstract ? IconIndex.AbstractSubtype : IconIndex.Subtype)));
		}


		/// <summary>
		/// Adds a root node of the type specified below the parent node specified, with a node of the element type specified per element (its
		/// text, represented object and icon). Without elements no root is added.
		/// </summary>
		private void AddRootWithElementNodes(TreeListNode parentNode, string rootText, ProjectExplorerNodeType rootType, object rootElement, IconIndex rootIcon, 
											 ProjectExplorerNodeType elementType, IEnumerable<Tuple<string, object, IconIndex>> elements)
		{
			var elementsToAdd = elements.ToList();
			if(!elementsToAdd.Any())
			{
				return;
			}
			var rootNode = _mainTreeView.CreateAndAddNewTreeListNode(parentNode, rootText, rootType, rootElement, (int)rootIcon);
			foreach(var element in elementsToAdd)
			{
				_mainTreeView.CreateAndAddNewTreeListNode(rootNode, element.Item1, elementType, element.Item2, (int)element.Item3);
			}
		}


		/// <summary>
		/// Adds the nodes of the fields of the document specified below its node: an embedded document is shown with its own fields and, for an
		/// embedded document, its sub-types.
		/// </summary>
		private void AddDocumentContentNodes(TreeListNode documentNode, DocumentDefinitionBase document)
		{
			foreach(var field in document.Fields)
			{
				var embeddedDocument = field.Source as EmbeddedDocumentDefinition;
				if(embeddedDocument == null)
				{
					_mainTreeView.CreateAndAddNewTreeListNode(documentNode, field.Name, ProjectExplorerNodeType.DocumentField, field, 
															  (int)(field.IsIDField ? IconIndex.IdDocumentField : IconIndex.DocumentField));
					continue;
				}
				AddDocumentContentNodes(_mainTreeView.CreateAndAddNewTreeListNode(documentNode, embeddedDocument.Name, ProjectExplorerNodeType.EmbeddedDocument, embeddedDocument, 
																				  (int)IconIndex.DocumentFieldEmbDoc), embeddedDocument);
			}
			foreach(var subtype in (document as EmbeddedDocumentDefinition)?.SetOfSubtypes ?? Enumerable.Empty<EmbeddedDocumentDefinition>())
			{
				AddDocumentContentNodes(_mainTreeView.CreateAndAddNewTreeListNode(documentNode, subtype.Name, ProjectExplorerNodeType.EmbeddedDocumentSubtype, subtype, 
																				  (int)IconIndex.DocumentFieldEmbDoc), subtype);
			}
		}


		/// <summary>
		/// Adds the node of the groupable element specified, with its fields, to the root of its kind in its group.
		/// </summary>
		private void AddGroupableElementNode(IGroupableElement element, ProjectExplorerNodeType rootType, string rootText, IconIndex rootIcon, 
											 ProjectExplorerNodeType elementType, IconIndex elementIcon, ProjectExplorerNodeType fieldsRootType, ProjectExplorerNodeType fieldType)
		{
			var elementNode = _mainTreeView.CreateAndAddNewTreeListNode(GetRootNodeForElement(element.GroupName, rootType, rootText, rootIcon), element.Name, elementType, 
																		element, (int)elementIcon);
			// typed lists have their own field type; the other elements have field elements.
			var typedList = element as TypedListDefinition;
			var fields = (typedList == null) ? ((GroupableModelElement)element).Fields.Select(f => Tuple.Create(f.Name, (object)f, IconIndex.EntityField))
											 : typedList.Fields.Select(f => Tuple.Create(f.FieldAlias, (object)f, IconIndex.EntityField));
			if(typedList == null)
			{
				// a field renamed is no change of its element for typed views and calls: the tree follows the field's name itself.
				((GroupableModelElement)element).Fields.FieldInListChanged -= OnFieldOfElementChanged;
				((GroupableModelElement)element).Fields.FieldInListChanged += OnFieldOfElementChanged;
			}
			AddRootWithElementNodes(elementNode, "Fields", fieldsRootType, element, IconIndex.EntityFields, fieldType, fields);
			var returnElement = (element as TvfCallDefinition)?.ReturnElement;
			if(returnElement != null)
			{
				AddRootWithElementNodes(elementNode, "Return Element", ProjectExplorerNodeType.TvfCallReturnElementRoot, element, IconIndex.ReturnElement, 
										ProjectExplorerNodeType.TvfCallReturnElement, new[] { Tuple.Create(returnElement.FullName, (object)element, IconIndex.ReturnElement) });
			}
		}


		/// <summary>
		/// Gets the root node of the kind specified for elements in the group specified. Elements without a group are placed under the entity
		/// model node, elements in a group under the group's node. The group node and the root are created when needed.
		/// </summary>
		private TreeListNode GetRootNodeForElement(string groupName, ProjectExplorerNodeType rootType, string rootText, IconIndex rootIcon)
		{
			string groupKey = groupName ?? string.Empty;
			GroupTreeRoots roots;
			if(!_groupNameToGroupTreeRoots.TryGetValue(groupKey, out roots))
			{
				roots = new GroupTreeRoots
						{
							GroupNode = groupKey.Length == 0 ? _entityModelNode : _mainTreeView.CreateAndAddNewTreeListNode(_entityModelNode, groupKey, ProjectExplorerNodeType.Group, 
																															groupKey, (int)IconIndex.Group)
						};
				_groupNameToGroupTreeRoots.Add(groupKey, roots);
			}
			TreeListNode rootNode;
			if(!roots.RootPerNodeType.TryGetValue(rootType, out rootNode))
			{
				rootNode = _mainTreeView.CreateAndAddNewTreeListNode(roots.GroupNode, rootText, rootType, groupKey, (int)rootIcon);
				roots.RootPerNodeType.Add(rootType, rootNode);
			}
			return rootNode;
		}
		#endregion


		#region Following the project
		/// <summary>
		/// Binds the handlers of the events of the project controller specified with which the elements shown in the tree are added, removed or
		/// changed, so the tree follows the project.
		/// </summary>
		private void BindProjectControllerEvents(ProjectController controller)
		{
			controller.EntityDefinitionAdded += OnProjectElementsChanged;
			controller.EntityDefinitionRemoved += OnProjectElementsChanged;
			controller.EntityDefinitionChanged += OnGroupableModelElementChanged;
			controller.ValueTypeDefinitionAdded += OnProjectElementsChanged;
			controller.ValueTypeDefinitionRemoved += OnProjectElementsChanged;
			controller.ValueTypeDefinitionChanged += OnGroupableModelElementChanged;
			controller.TypedListDefinitionAdded += OnProjectElementsChanged;
			controller.TypedListDefinitionRemoved += OnProjectElementsChanged;
			controller.TypedListDefinitionChanged += OnProjectElementsChanged;
			controller.TypedViewDefinitionAdded += OnProjectElementsChanged;
			controller.TypedViewDefinitionRemoved += OnProjectElementsChanged;
			controller.TypedViewDefinitionChanged += OnGroupableModelElementChanged;
			controller.SPCallDefinitionAdded += OnProjectElementsChanged;
			controller.SPCallDefinitionRemoved += OnProjectElementsChanged;
			controller.SPCallDefinitionChanged += OnGroupableModelElementChanged;
			controller.TvfCallDefinitionAdded += OnProjectElementsChanged;
			controller.TvfCallDefinitionRemoved += OnProjectElementsChanged;
			controller.TvfCallDefinitionChanged += OnGroupableModelElementChanged;
			controller.RelationshipAdded += OnProjectElementsChanged;
			controller.RelationshipRemoved += OnProjectElementsChanged;
			controller.RelationshipChanged += OnProjectElementsChanged;
			controller.InheritanceEdgeAdded += OnProjectElementsChanged;
			controller.InheritanceEdgeRemoved += OnProjectElementsChanged;
			controller.ModelViewAdded += OnProjectElementsChanged;
			controller.ModelViewRemoved += OnProjectElementsChanged;
			controller.ModelViewChanged += OnModelViewChanged;
			controller.DerivedModelDefinitionAdded += OnProjectElementsChanged;
			controller.DerivedModelDefinitionRemoved += OnProjectElementsChanged;
			controller.DerivedModelDefinitionChanged += OnProjectElementsChanged;
			controller.RootDocumentInModelChanged += OnProjectElementsChanged;
			controller.GroupNamesInvalidated += OnProjectElementsChanged;
			controller.MetaDataChanged += OnProjectElementsChanged;
			controller.TargetFrameworkChanged += OnProjectElementsChanged;
			controller.ProjectChanged += OnProjectElementsChanged;
		}


		/// <summary>
		/// Handles a change of the elements the tree shows: the tree is rebuilt once all changes made in one go are done (the rebuild is posted 
		/// to the message queue once).
		/// </summary>
		private void OnProjectElementsChanged(object sender, EventArgs e)
		{
			if(_rebuildRequested)
			{
				return;
			}
			_rebuildRequested = true;
			if(IsHandleCreated)
			{
				BeginInvoke((MethodInvoker)RebuildTree);
			}
			else
			{
				RebuildTree();
			}
		}


		/// <summary>
		/// Handles a change of an entity, value type, typed view or call: changes of what the tree doesn't show are ignored.
		/// </summary>
		private void OnGroupableModelElementChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.DiscriminatorValue:
				case GroupableModelElementChangeType.UniqueConstraints:
				case GroupableModelElementChangeType.DefaultValueChanged:
				case GroupableModelElementChangeType.FieldMappingChange:
				case GroupableModelElementChangeType.OutputSettingValueContainerChanged:
					return;
			}
			OnProjectElementsChanged(sender, e);
		}


		/// <summary>
		/// Handles a change of a field of an entity, value type, typed view or call: only its name is shown.
		/// </summary>
		private void OnFieldOfElementChanged(object sender, ElementInListChangedEventArgs<FieldElementChangeType, FieldElement> e)
		{
			if(e.TypeOfChange == FieldElementChangeType.Name)
			{
				OnProjectElementsChanged(sender, e);
			}
		}


		/// <summary>
		/// Handles a change of a model view: only its name is shown.
		/// </summary>
		private void OnModelViewChanged(object sender, ElementChangedEventArgs<ModelViewChangeType, ModelView> e)
		{
			if(e.TypeOfChange == ModelViewChangeType.Name)
			{
				OnProjectElementsChanged(sender, e);
			}
		}


		/// <summary>
		/// Rebuilds the tree of the project shown, keeping the expanded and selected nodes. A tree which has been reset is left alone: whoever 
		/// reset it visualizes the project again.
		/// </summary>
		private void RebuildTree()
		{
			_rebuildRequested = false;
			if((_projectNode == null) || (GuiStateSingleton.GetInstance().CurrentProject == null))
			{
				return;
			}
			Reset(true);
			VisualizeProject(false);
			HighlightNodesRelativeElementsOfSelectedNodes();
			_mainTreeView.MakeNodeVisible(_mainTreeView.Selection.FirstOrDefault());
		}
		#endregion


		#region Lookup and highlighting
		/// <summary>
		/// Looks up the node of the element specified, selects it and makes it visible.
		/// </summary>
		/// <param name="toLookup">The element to look up.</param>
		/// <param name="makeSingleSelected">if set to true, the node becomes the only selected node.</param>
		/// <param name="containingElement">The element the node has to be below. If null, any node of the element is taken.</param>
		/// <param name="typeOfNode">The type of node to look for. Dummy means any type.</param>
		internal void LookupElement(object toLookup, bool makeSingleSelected, object containingElement, ProjectExplorerNodeType typeOfNode)
		{
			var node = GetNodesOfElement(toLookup).FirstOrDefault(n => ((typeOfNode == ProjectExplorerNodeType.Dummy) || (GetTag(n).NodeTypeSpecification == typeOfNode)) && 
																	   ((containingElement == null) || HasAncestorRepresenting(n, containingElement)));
			if(node == null)
			{
				return;
			}
			_mainTreeView.MakeNodeVisible(node);
			_mainTreeView.SelectIfNecessary(node, makeSingleSelected);
			_mainTreeView.SetFocusedNode(node);
		}


		/// <summary>
		/// Removes the highlights of all nodes and highlights the nodes of the elements specified.
		/// </summary>
		/// <param name="elementsToHighlight">The elements to highlight.</param>
		internal void PerformHighlightNodesOfElements(List<object> elementsToHighlight)
		{
			_mainTreeView.ClearHighlightedNodes();
			HighlightNodesOfElements(elementsToHighlight);
		}


		/// <summary>
		/// Highlights the nodes of the elements related to the elements of the selected nodes, e.g. the entities a typed list is built on.
		/// The highlights of the previous selection are removed first.
		/// </summary>
		internal void HighlightNodesRelativeElementsOfSelectedNodes()
		{
			_mainTreeView.ClearHighlightedNodes();
			var selectedElements = GetSelectedElements();
			if(selectedElements.Count <= 0 || GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			foreach(var elementsOfType in selectedElements.GroupBy(t => t.NodeTypeSpecification))
			{
				var elements = elementsOfType.ToList();
				switch(elementsOfType.Key)
				{
					case ProjectExplorerNodeType.EntityDefinition:
						HighlightMappedTargetsOfSelectedElements(elements.Select(t => (EntityDefinition)t.RepresentedObject));
						break;
					case ProjectExplorerNodeType.EntityFieldDefinition:
						HighlightRelatedElementsOfEntityFields(elements);
						break;
					case ProjectExplorerNodeType.Forf:
						HighlightRelatedElementsOfForfs(elements);
						break;
					case ProjectExplorerNodeType.Relationship:
						HighlightRelatedElementsOfRelationships(elements);
						break;
					case ProjectExplorerNodeType.TvfCallDefinition:
						HighlightRelatedElementsOfTvFCalls(elements);
						break;
					case ProjectExplorerNodeType.SPCallDefinition:
						HighlightRelatedElementsOfSPCalls(elements);
						break;
					case ProjectExplorerNodeType.TypedViewDefinition:
						HighlightRelatedElementsOfTypedViews(elements);
						break;
					case ProjectExplorerNodeType.ModelView:
						HighlightRelatedElementsOfModelViews(elements);
						break;
					case ProjectExplorerNodeType.RootDocument:
						HighlightRelatedElementsOfRootDocuments(elements);
						break;
					case ProjectExplorerNodeType.TypedListDefinition:
						HighlightRelatedElementsOfTypedLists(elements);
						break;
					case ProjectExplorerNodeType.ValueTypeDefinition:
						HighlightRelatedElementsOfValueTypes(elements);
						break;
				}
			}
		}


		/// <summary>
		/// Highlights the nodes representing the elements specified.
		/// </summary>
		private void HighlightNodesOfElements(IEnumerable<object> elementsToHighlight)
		{
			var toHighlight = new HashSet<object>(elementsToHighlight.Where(e => e != null));
			foreach(var node in GetAllNodes().Where(n => (GetTag(n) != null) && (GetTag(n).RepresentedObject != null) && toHighlight.Contains(GetTag(n).RepresentedObject)))
			{
				_mainTreeView.ToggleHighlightForNode(node, true);
			}
		}


		/// <summary>
		/// Gets the tags of the selected nodes.
		/// </summary>
		private List<TagEntry<ProjectExplorerNodeType>> GetSelectedElements()
		{
			return _mainTreeView.Selection.Select(GetTag).Where(t => t != null).ToList();
		}


		/// <summary>
		/// Gets the tag of the parent node of the first selected node, or null if there's no selected node with a parent.
		/// </summary>
		private TagEntry<ProjectExplorerNodeType> GetParentElementParentOfSelectedItems()
		{
			var firstSelected = _mainTreeView.Selection.FirstOrDefault();
			if(firstSelected == null)
			{
				return null;
			}
			// a root node of a group's elements represents the group name itself.
			if(IsGroupRootNodeType(GetTag(firstSelected)?.NodeTypeSpecification))
			{
				return GetTag(firstSelected);
			}
			return firstSelected.ParentNode == null ? null : GetTag(firstSelected.ParentNode);
		}


		/// <summary>
		/// Gets the group name the parent element of the selected items represents, or the empty string if there's no such parent.
		/// </summary>
		private string GetGroupNameOfParentElementOfSelectedItems()
		{
			var parentElement = GetParentElementParentOfSelectedItems();
			return parentElement == null ? string.Empty : (string) parentElement.RepresentedObject;
		}


		/// <summary>
		/// Gets the relationship nodes below the node of the entity specified, per relationship. Null if the entity has no node.
		/// </summary>
		private Dictionary<RelationshipEdge, TreeListNode> GetRelationshipPerNodePairsForEntity(EntityDefinition entity)
		{
			return GetChildNodesOfEntityPerElement<RelationshipEdge>(entity, ProjectExplorerNodeType.Relationship);
		}


		/// <summary>
		/// Gets the navigator nodes below the node of the entity specified, per navigator name. Null if the entity has no node.
		/// </summary>
		private Dictionary<string, TreeListNode> GetNavigatorPerNodePairsForEntity(EntityDefinition entity)
		{
			var entityNode = GetEntityNode(entity);
			if(entityNode == null)
			{
				return null;
			}
			var toReturn = new Dictionary<string, TreeListNode>();
			foreach(var node in GetAllNodes(entityNode).Where(n => GetTag(n)?.NodeTypeSpecification == ProjectExplorerNodeType.Navigator))
			{
				toReturn[node.GetValue(0) as string ?? string.Empty] = node;
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the field mapped onto related field nodes below the node of the entity specified, per field. Null if the entity has no node.
		/// </summary>
		private Dictionary<FieldMappedOntoRelatedField, TreeListNode> GetForfPerNodePairsForEntity(EntityDefinition entity)
		{
			return GetChildNodesOfEntityPerElement<FieldMappedOntoRelatedField>(entity, ProjectExplorerNodeType.Forf);
		}


		/// <summary>
		/// Gets the field nodes below the node of the entity specified, per field. Null if the entity has no node.
		/// </summary>
		private Dictionary<FieldElement, TreeListNode> GetFieldPerNodePairsForEntity(EntityDefinition entity)
		{
			return GetChildNodesOfEntityPerElement<FieldElement>(entity, ProjectExplorerNodeType.EntityFieldDefinition);
		}


		/// <summary>
		/// Gets the nodes of the type specified below the node of the entity specified, per represented element.
		/// </summary>
		private Dictionary<T, TreeListNode> GetChildNodesOfEntityPerElement<T>(EntityDefinition entity, ProjectExplorerNodeType nodeType)
		{
			var entityNode = GetEntityNode(entity);
			if(entityNode == null)
			{
				return null;
			}
			var toReturn = new Dictionary<T, TreeListNode>();
			foreach(var node in GetAllNodes(entityNode).Where(n => (GetTag(n)?.NodeTypeSpecification == nodeType) && (GetTag(n).RepresentedObject is T)))
			{
				toReturn[(T)GetTag(node).RepresentedObject] = node;
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the node of the entity specified, or null if there's no such node.
		/// </summary>
		private TreeListNode GetEntityNode(EntityDefinition entity)
		{
			return entity == null ? null : GetNodesOfElement(entity).FirstOrDefault(n => GetTag(n).NodeTypeSpecification == ProjectExplorerNodeType.EntityDefinition);
		}


		/// <summary>
		/// Gets the nodes which represent the element specified.
		/// </summary>
		private IEnumerable<TreeListNode> GetNodesOfElement(object element)
		{
			if(element == null)
			{
				return Enumerable.Empty<TreeListNode>();
			}
			return GetAllNodes().Where(n => (GetTag(n) != null) && Equals(GetTag(n).RepresentedObject, element));
		}


		/// <summary>
		/// Gets all nodes in the tree, depth first.
		/// </summary>
		private IEnumerable<TreeListNode> GetAllNodes()
		{
			foreach(TreeListNode rootNode in _mainTreeView.Nodes)
			{
				foreach(var node in GetAllNodes(rootNode))
				{
					yield return node;
				}
			}
		}


		/// <summary>
		/// Gets the node specified and all nodes below it, depth first.
		/// </summary>
		private static IEnumerable<TreeListNode> GetAllNodes(TreeListNode startNode)
		{
			yield return startNode;
			foreach(TreeListNode childNode in startNode.Nodes)
			{
				foreach(var node in GetAllNodes(childNode))
				{
					yield return node;
				}
			}
		}


		/// <summary>
		/// Determines whether a node above the node specified represents the element specified.
		/// </summary>
		private static bool HasAncestorRepresenting(TreeListNode node, object element)
		{
			for(var parent = node.ParentNode; parent != null; parent = parent.ParentNode)
			{
				if(Equals(GetTag(parent)?.RepresentedObject, element))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Gets the tag of the node specified.
		/// </summary>
		private static TagEntry<ProjectExplorerNodeType> GetTag(TreeListNode node)
		{
			return node?.Tag as TagEntry<ProjectExplorerNodeType>;
		}


		/// <summary>
		/// Determines whether the node type is one of the roots of a group's elements, which represent the group name.
		/// </summary>
		private static bool IsGroupRootNodeType(ProjectExplorerNodeType? nodeType)
		{
			switch(nodeType)
			{
				case ProjectExplorerNodeType.EntitiesRoot:
				case ProjectExplorerNodeType.ValueTypesRoot:
				case ProjectExplorerNodeType.TypedListsRoot:
				case ProjectExplorerNodeType.TypedViewsRoot:
				case ProjectExplorerNodeType.SPCallsRoot:
				case ProjectExplorerNodeType.TvfCallsRoot:
					return true;
				default:
					return false;
			}
		}
		#endregion


		#region Commands
		/// <summary>
		/// Gets the elements of the selected nodes of the type specified.
		/// </summary>
		private List<T> GetSelectedElementsOfType<T>()
		{
			return GetSelectedElements().Select(t => t.RepresentedObject).OfType<T>().ToList();
		}


		private void HandleAutoCreateMissingForeignKeyFieldsCommand()
		{
			GuiStateSingleton.GetInstance().GuiController.PerformAutoCreateMissingForeignKeyFieldsAction();
		}


		private void HandleConstructTargetPerEntityHierarchiesCommand()
		{
			var selectedEntities = GetSelectedElementsOfType<EntityDefinition>();
			if(selectedEntities.Any())
			{
				GuiStateSingleton.GetInstance().GuiController.PerformConstructTargetPerEntityHierarchiesAction(selectedEntities);
			}
			else
			{
				GuiStateSingleton.GetInstance().GuiController.PerformConstructTargetPerEntityHierarchiesAction();
			}
		}


		private void HandleCopyNodesCommand()
		{
			// a root, group or derived model node stands for the elements below it; the sub-types of an entity are copied when selected.
			var nodesToCopy = _mainTreeView.Selection.SelectMany(n => GetAllNodes(n).Where(c => (c == n) || (GetTag(c)?.NodeTypeSpecification != ProjectExplorerNodeType.Subtype)))
										   .Select(GetTag).Where(t => t != null).ToList();
			GuiStateSingleton.GetInstance().GuiController.PerformCopyToClipboardAction(nodesToCopy);
		}


		private void HandleEditProjectElementCommand()
		{
			var selected = GetSelectedElements().FirstOrDefault();
			if(selected == null)
			{
				return;
			}
			var guiController = GuiStateSingleton.GetInstance().GuiController;
			switch(selected.RepresentedObject)
			{
				case EntityDefinition entity:
					guiController.OpenEntityInEditor(entity);
					break;
				case ValueTypeDefinition valueType:
					guiController.OpenValueTypeInEditor(valueType);
					break;
				case TypedListDefinition typedList:
					guiController.OpenTypedListInEditor(typedList);
					break;
				case TypedViewDefinition typedView:
					guiController.OpenTypedViewInEditor(typedView);
					break;
				case SPCallDefinition spCall:
					guiController.OpenSPCallInEditor(spCall);
					break;
				case TvfCallDefinition tvfCall:
					guiController.OpenTvfCallInEditor(tvfCall);
					break;
				case ModelView modelView:
					guiController.OpenModelViewInEditor(modelView);
					break;
				case RootDocumentDefinition rootDocument:
					guiController.OpenRootDocumentInEditor(rootDocument);
					break;
				case RelationshipEdge relationship:
					guiController.OpenRelationshipInEditor(relationship);
					break;
				case FieldElement field:
					OpenContainingElementOfNode(_mainTreeView.Selection.FirstOrDefault());
					break;
			}
		}


		/// <summary>
		/// Opens the element the node specified is below in its editor.
		/// </summary>
		private void OpenContainingElementOfNode(TreeListNode node)
		{
			for(var parent = node?.ParentNode; parent != null; parent = parent.ParentNode)
			{
				switch(GetTag(parent)?.RepresentedObject)
				{
					case EntityDefinition entity:
						GuiStateSingleton.GetInstance().GuiController.OpenEntityInEditor(entity);
						return;
					case ValueTypeDefinition valueType:
						GuiStateSingleton.GetInstance().GuiController.OpenValueTypeInEditor(valueType);
						return;
					case TypedListDefinition typedList:
						GuiStateSingleton.GetInstance().GuiController.OpenTypedListInEditor(typedList);
						return;
					case TypedViewDefinition typedView:
						GuiStateSingleton.GetInstance().GuiController.OpenTypedViewInEditor(typedView);
						return;
				}
			}
		}


		/// <summary>
		/// Shows the elements of the selected nodes in the general editors which are open.
		/// </summary>
		internal void OpenSelectedElementsInGenericEditors()
		{
			var guiController = GuiStateSingleton.GetInstance().GuiController;
			foreach(var element in GetSelectedElements().Select(t => t.RepresentedObject))
			{
				switch(element)
				{
					case EntityDefinition entity:
						guiController.OpenEntityInGenericEntityEditor(entity);
						break;
					case ValueTypeDefinition valueType:
						guiController.OpenValueTypeInGenericValueTypeEditor(valueType);
						break;
					case TypedListDefinition typedList:
						guiController.OpenTypedListInGenericTypedListEditor(typedList);
						break;
					case TypedViewDefinition typedView:
						guiController.OpenTypedViewInGenericTypedViewEditor(typedView);
						break;
					case SPCallDefinition spCall:
						guiController.OpenSPCallInGenericSPCallEditor(spCall);
						break;
					case TvfCallDefinition tvfCall:
						guiController.OpenTvfCallInGenericTvfCallEditor(tvfCall);
						break;
					case RootDocumentDefinition rootDocument:
						guiController.OpenRootDocumentInGenericDerivedElementEditor(rootDocument);
						break;
				}
			}
		}


		private void HandleEditProjectElementMappingsCommand()
		{
			OpenSelectedElementWithHint(SourceLocationEditorHintType.Mappings);
		}


		private void HandleEditTvfCallReturnElementMappingsCommand()
		{
			OpenSelectedElementWithHint(SourceLocationEditorHintType.ReturnType_Mappings);
		}


		private void HandleEditTypedListRelationshipsCommand()
		{
			OpenSelectedElementWithHint(SourceLocationEditorHintType.Relationships);
		}


		private void HandleEditUniqueConstraintsCommand()
		{
			OpenSelectedElementWithHint(SourceLocationEditorHintType.Fields_UniqueConstraints);
		}


		private void HandleEditProjectElementSettingsCommand()
		{
			OpenSelectedElementWithHint(SourceLocationEditorHintType.CodeGenerationInfo);
		}


		/// <summary>
		/// Opens the element of the first selected node in its editor, at the part the hint specifies.
		/// </summary>
		private void OpenSelectedElementWithHint(SourceLocationEditorHintType editorHint)
		{
			var selected = GetSelectedElements().FirstOrDefault();
			var guiController = GuiStateSingleton.GetInstance().GuiController;
			switch(selected?.RepresentedObject)
			{
				case EntityDefinition entity:
					guiController.OpenEntityInEditor(entity, editorHint);
					break;
				case ValueTypeDefinition valueType:
					guiController.OpenValueTypeInEditor(valueType, editorHint);
					break;
				case TypedListDefinition typedList:
					guiController.OpenTypedListInEditor(typedList, editorHint);
					break;
				case TypedViewDefinition typedView:
					guiController.OpenTypedViewInEditor(typedView, editorHint);
					break;
				case SPCallDefinition spCall:
					guiController.OpenSPCallInEditor(spCall, editorHint);
					break;
				case TvfCallDefinition tvfCall:
					guiController.OpenTvfCallInEditor(tvfCall, editorHint);
					break;
			}
		}


		private void HandleExportMetaDataAsDDLSQL(bool updateScript)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			var selectedDriverIds = GetSelectedElementsOfType<string>().Concat(GetSelectedElementsOfType<DBCatalog>().Select(c => c.UsedDriverID))
																	  .Where(d => !string.IsNullOrEmpty(d)).Distinct().ToList();
			var driverIds = selectedDriverIds.Any() ? selectedDriverIds : project.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList();
			GuiStateSingleton.GetInstance().GuiController.PerformMetaDataExportToDDLSQLAction(driverIds, updateScript, true, null);
		}


		private void HandleGotoRelatedEntityCommand()
		{
			var relationship = GetSelectedElementsOfType<RelationshipEdge>().FirstOrDefault();
			if(relationship == null)
			{
				return;
			}
			var entityNodeOfRelationship = _mainTreeView.Selection.FirstOrDefault()?.ParentNode?.ParentNode;
			var entityOfRelationship = GetTag(entityNodeOfRelationship)?.RepresentedObject as EntityDefinition;
			LookupElement(relationship.StartVertex == entityOfRelationship ? relationship.EndVertex : relationship.StartVertex, true, null, ProjectExplorerNodeType.EntityDefinition);
		}


		private void HandleGotoSuperSubTypeCommand(bool goToSuperType)
		{
			var entity = GetSelectedElementsOfType<EntityDefinition>().FirstOrDefault();
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(entity == null || project == null)
			{
				return;
			}
			// a sub-type node represents the sub-type itself.
			var toGoTo = goToSuperType ? (object)project.GetAllSuperTypesForEntities(new List<EntityDefinition> { entity }).FirstOrDefault() : entity;
			LookupElement(toGoTo, true, null, ProjectExplorerNodeType.EntityDefinition);
		}


		private void HandleGotoReturnElementCommand()
		{
			var tvfCall = GetSelectedElementsOfType<TvfCallDefinition>().FirstOrDefault();
			if(tvfCall?.ReturnElement != null)
			{
				LookupElement(tvfCall.ReturnElement, true, null, ProjectExplorerNodeType.Dummy);
			}
		}


		private void HandleGoToSourceElementMenuItem()
		{
			// a field's source is an entity field; a document's source is the element it's built on.
			var selected = GetTag(_mainTreeView.Selection.FirstOrDefault())?.RepresentedObject;
			var source = ((selected as DocumentFieldDefinition)?.Source as EntityFieldSource)?.SourceField ?? 
						 (object)(selected as DocumentDefinitionBase)?.RootElement?.ReferencedEntity?.Entity;
			if(source != null)
			{
				LookupElement(source, true, null, ProjectExplorerNodeType.Dummy);
			}
		}


		private void HandleMoveProjectElementUpDownInItsContainerCommand(bool moveUp)
		{
			var selectedNode = _mainTreeView.Selection.FirstOrDefault();
			var tag = GetTag(selectedNode);
			if(tag == null || selectedNode.ParentNode == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformMoveProjectElementUpDownInItsContainerAction(tag.RepresentedObject, tag.NodeTypeSpecification, 
																											  GetTag(selectedNode.ParentNode).RepresentedObject, moveUp,
																											  selectedNode.ParentNode.Nodes.IndexOf(selectedNode));
		}


		private void HandleNewRelationshipCommand(bool normalRelationship)
		{
			var startEntity = GetSelectedElementsOfType<EntityDefinition>().FirstOrDefault();
			if(normalRelationship)
			{
				GuiStateSingleton.GetInstance().GuiController.PerformCreateNewNormalRelationshipAction(startEntity);
			}
			else
			{
				GuiStateSingleton.GetInstance().GuiController.PerformCreateNewManyToManyRelationshipAction(startEntity);
			}
		}


		private void HandleNewRootDocumentCommand()
		{
			var derivedModel = GetSelectedElementsOfType<DerivedModelDefinition>().FirstOrDefault();
			if(derivedModel != null)
			{
				GuiStateSingleton.GetInstance().GuiController.PerformCreateNewRootDocumentForDerivedModelAction(derivedModel);
			}
		}


		private void HandleNewTypedListBasedOnSelectedEntities()
		{
			var selectedEntities = GetSelectedElementsOfType<EntityDefinition>();
			if(!selectedEntities.Any())
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewTypedListBasedOnEntitiesAction(selectedEntities.First().GroupName, selectedEntities);
		}


		private void HandlePasteNodesCommand(bool fullPaste, bool pasteInSpecificGroup)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformPasteFromClipboardAction(fullPaste, pasteInSpecificGroup);
		}


		private void HandleRemoveProjectElementCommand()
		{
			var selectedElements = GetSelectedElements();
			if(!selectedElements.Any())
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformRemoveProjectElementsAction(selectedElements);
		}


		private void HandleRenameProjectElementCommand()
		{
			var selected = GetSelectedElements().FirstOrDefault();
			if(selected?.RepresentedObject == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformRenameProjectElementAction(selected.RepresentedObject, selected.NodeTypeSpecification);
		}


		private void HandleSelectReturnElementForSelectedTvfCallCommand()
		{
			var tvfCall = GetSelectedElementsOfType<TvfCallDefinition>().FirstOrDefault();
			if(tvfCall != null)
			{
				GuiStateSingleton.GetInstance().GuiController.OpenTvfCallInEditor(tvfCall, SourceLocationEditorHintType.ReturnType_Mappings);
			}
		}


		private void HandleSetFieldOrderCommand()
		{
			var selected = GetSelectedElements().FirstOrDefault();
			var element = (selected?.RepresentedObject as GroupableModelElement) ?? (GetTag(_mainTreeView.Selection.FirstOrDefault()?.ParentNode)?.RepresentedObject as GroupableModelElement);
			if(element != null)
			{
				GuiStateSingleton.GetInstance().GuiController.PerformSetFieldOrdering(element);
			}
		}


		private void HandleSetSelectedFieldsAsIdentifyinFieldsOfEntity()
		{
			var selectedFields = GetSelectedElementsOfType<IIdentifyingField>();
			var entity = GetTag(_mainTreeView.Selection.FirstOrDefault()?.ParentNode?.ParentNode)?.RepresentedObject as EntityDefinition;
			if(entity == null || !selectedFields.Any())
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformSetFieldsAsIdentifyingFieldsForEntity(selectedFields, entity);
		}


		private void HandleSwitchTargetFrameworkCommand()
		{
			GuiStateSingleton.GetInstance().GuiController.PerformSwitchTargetFrameworkAction(GetTag(_mainTreeView.FocusedNode)?.RepresentedObject as SD.GalbeRa.ApplicationCore.Interfaces.ITargetFrameworkHolder ??
																							 GuiStateSingleton.GetInstance().CurrentProject);
		}
		#endregion


		#region Event handlers
		private void _mainBarManager_ItemClick(object sender, ItemClickEventArgs e)
		{
			HandleBarItemClick(e.Item);
		}


		private void _mainBarManager_ShortcutItemClick(object sender, ShortcutItemClickEventArgs e)
		{
			// the bar manager raises ItemClick for the item after this event: that runs the command.
		}


		/// <summary>
		/// Performs the command of the bar item clicked: the action bound to the item, running the plugin of a plugin item, or setting the
		/// allowed actions of an allowed actions item on the selected entities.
		/// </summary>
		private void HandleBarItemClick(BarItem clickedItem)
		{
			if(clickedItem == null)
			{
				return;
			}
			Action toPerform;
			if(_actionPerBarItem.TryGetValue(clickedItem, out toPerform))
			{
				toPerform();
				return;
			}
			if(clickedItem.Tag is Guid pluginId)
			{
				var plugin = CoreStateSingleton.GetInstance().LoadedPluginStore.GetPluginByPluginID(pluginId);
				if(plugin != null)
				{
					GuiStateSingleton.GetInstance().GuiController.PerformRunPluginAction(plugin, new RunPluginEventArgs(GetSelectedElements().Select(t => t.RepresentedObject).ToList(), 
																														 RunPluginEventArgumentType.Objects, plugin.Describe()));
				}
				return;
			}
			if(clickedItem.Tag is ActionCombinationType actionCombination)
			{
				GuiStateSingleton.GetInstance().GuiController.PerformSetAllowedActionOnEntityMappingsForEntities(GetSelectedElementsOfType<EntityDefinition>(), actionCombination);
			}
		}


		private void _mainTreeView_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
		{
			// the nodes are added in their sorted order when the tree is built; the default comparison is kept.
		}


		private void _mainTreeView_AfterExpand(object sender, NodeEventArgs e)
		{
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, true);
		}


		private void _mainTreeView_AfterCollapse(object sender, NodeEventArgs e)
		{
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, false);
		}


		private void _mainTreeView_SelectionChanged(object sender, EventArgs e)
		{
			if(_projectVisualizationInProgress)
			{
				return;
			}
			HighlightNodesRelativeElementsOfSelectedNodes();
			OpenSelectedElementsInGenericEditors();
		}


		private void _mainTreeView_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
		{
			_mainTreeView.OnCustomDrawNodeCell(e);
		}


		private void _mainTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if(GuiStateSingleton.GetInstance().Preferences.ProjectExplorerOpenElementOnDoubleClick)
			{
				HandleEditProjectElementCommand();
			}
		}


		private void _mainTreeView_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Right)
			{
				return;
			}
			var hitInfo = _mainTreeView.CalcHitInfo(e.Location);
			if(hitInfo.Node != null && !_mainTreeView.Selection.Contains(hitInfo.Node))
			{
				_mainTreeView.SelectIfNecessary(hitInfo.Node, true);
			}
			var selectedTag = GetSelectedElements().FirstOrDefault();
			List<BarItem> menuItems;
			if(selectedTag == null || !_contextMenuItemsPerNodeType.TryGetValue(selectedTag.NodeTypeSpecification, out menuItems))
			{
				return;
			}
			// the plug-ins are loaded after the explorer is made, so the menu is filled with the loaded ones when it's shown.
			BuildPluginMenuItemCache();
			foreach(var plugin in CoreStateSingleton.GetInstance().LoadedPluginStore.Keys)
			{
				_runPluginMenu.AddItem(_pluginCommandPerPluginId[plugin.Id]);
			}
			_nodePopupMenu.ItemLinks.Clear();
			bool beginGroup = false;
			foreach(var item in menuItems)
			{
				if(item == null)
				{
					beginGroup = true;
					continue;
				}
				_nodePopupMenu.AddItem(item).BeginGroup = beginGroup;
				beginGroup = false;
			}
			_nodePopupMenu.ShowPopup(_mainTreeView.PointToScreen(e.Location));
		}


		private void _mainTreeViewSearchControl_BeforeNewSearch(object sender, EventArgs e)
		{
			_mainTreeView.CacheExpandedStates();
		}
		#endregion
	}
}
