using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.EventArguments;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// The catalog explorer's construction, the building of the relational model data tree, the lookup and highlighting of nodes, the
	/// commands of the context menu and the handlers of the events the designer code binds.
	/// </summary>
	public partial class CatalogExplorer : XtraUserControl
	{
		#region Class Member Declarations
		/// <summary>
		/// Maps each registered element to its node for lookup and highlighting. It is cleared
		/// together with the nodes, so it never points at removed nodes. Elements that aren't
		/// registered here can't be looked up or highlighted.
		/// </summary>
		private readonly Dictionary<object, TreeListNode> _treeNodePerRepresentedObject;
		private readonly Dictionary<CatalogExplorerNodeType, List<BarItem>> _contextMenuCommandsPerNodeType;
		private readonly List<IconStatePair> _iconStatePairs;
		private ProjectController _controller;
		private bool _eventsBound;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public CatalogExplorer()
		{
			InitializeComponent();
			_treeNodePerRepresentedObject = new Dictionary<object, TreeListNode>();
			_iconStatePairs = new List<IconStatePair>
							  {
								  new IconStatePair((int)IconIndex.MetaDataRootIcon, (int)IconIndex.MetaDataRootIconOpen),
								  new IconStatePair((int)IconIndex.SchemasIcon, (int)IconIndex.SchemasIconOpen),
								  new IconStatePair((int)IconIndex.SequencesIcon, (int)IconIndex.SequencesIconOpen),
								  new IconStatePair((int)IconIndex.TablesIcon, (int)IconIndex.TablesIconOpen),
								  new IconStatePair((int)IconIndex.ViewsIcon, (int)IconIndex.ViewsIconOpen),
								  new IconStatePair((int)IconIndex.StoredProceduresIcon, (int)IconIndex.StoredProceduresIconOpen),
								  new IconStatePair((int)IconIndex.FieldsIcon, (int)IconIndex.FieldsIconOpen),
								  new IconStatePair((int)IconIndex.ParametersIcon, (int)IconIndex.ParametersIconOpen),
								  new IconStatePair((int)IconIndex.ForeignKeysIcon, (int)IconIndex.ForeignKeysIconOpen),
								  new IconStatePair((int)IconIndex.UniqueConstraintsIcon, (int)IconIndex.UniqueConstraintsIconOpen),
								  new IconStatePair((int)IconIndex.TableValuedFunctionsIcon, (int)IconIndex.TableValuedFunctionsIconOpen)
							  };
			// Catalog and Schema share this one list instance, so a change to it affects both node
			// types.
			var reverseEngineerSchemaCommands = new List<BarItem> { _reverseEngineerTablesToEntitiesMenuItem, _reverseEngineerViewsToEntitiesMenuItem, null, 
																	_reverseEngineerTablesToTypedViewsMenuItem, _reverseEngineerViewsToTypedViewsMenuItem, 
																	_reverseEngineerResultsetsToTypedViewsMenuItem, null, _reverseEngineerStoredProceduresToSPCallsMenuItem, 
																	_reverseEngineerTvfsToTvfCallsMenuItem, null, _collapseChildNodesMenuItem };
			// Node types without an entry here get no commands from this map.
			_contextMenuCommandsPerNodeType = new Dictionary<CatalogExplorerNodeType, List<BarItem>>
			{
				{ CatalogExplorerNodeType.MetaDataRoot, new List<BarItem> { _addMetaDataFromDatabaseMenuItem, _addMetaDataStorageForDatabaseMenuItem } },
				{ CatalogExplorerNodeType.DatabaseRoot, new List<BarItem> { _syncRelationalModelDataMenuItem, null, _exportMetaDataAsCreateScriptMenuItem, 
																			_exportMetaDataAsUpdateScriptMenuItem, null, _collapseChildNodesMenuItem } },
				{ CatalogExplorerNodeType.Catalog, reverseEngineerSchemaCommands },
				{ CatalogExplorerNodeType.Schema, reverseEngineerSchemaCommands },
				{ CatalogExplorerNodeType.TablesRoot, new List<BarItem> { _reverseEngineerTablesToEntitiesMenuItem, _reverseEngineerTablesToTypedViewsMenuItem, null, 
																		  _collapseChildNodesMenuItem } },
				{ CatalogExplorerNodeType.Table, new List<BarItem> { _reverseEngineerToEntitiesMenuItem, _reverseEngineerToTypedViewsMenuItem, null, _showDetailsMenuItem, 
																	 _renameMetaDataElementMenuItem, _toggleMarkedForDeletionMenuItem, _excludeFromProjectMenuItem, null, 
																	 _createSelectAllQueryMenuItem, _createSelect100QueryMenuItem } },
				{ CatalogExplorerNodeType.TableField, new List<BarItem> { _showDetailsMenuItem, _renameMetaDataElementMenuItem, _toggleMarkedForDeletionMenuItem } },
				{ CatalogExplorerNodeType.ViewsRoot, new List<BarItem> { _reverseEngineerViewsToEntitiesMenuItem, _reverseEngineerViewsToTypedViewsMenuItem, null, 
																		 _collapseChildNodesMenuItem } },
				{ CatalogExplorerNodeType.View, new List<BarItem> { _reverseEngineerToEntitiesMenuItem, _reverseEngineerToTypedViewsMenuItem, null, _showDetailsMenuItem, 
																	_excludeFromProjectMenuItem, null, _createSelectAllQueryMenuItem, _createSelect100QueryMenuItem } },
				{ CatalogExplorerNodeType.StoredProceduresRoot, new List<BarItem> { _reverseEngineerStoredProceduresToSPCallsMenuItem, null, _collapseChildNodesMenuItem } },
				{ CatalogExplorerNodeType.StoredProcedure, new List<BarItem> { _reverseEngineerToSPCallsMenuItem, null, _setNumberOfResultsetsMenu, _showDetailsMenuItem, 
																			   _excludeFromProjectMenuItem } },
				{ CatalogExplorerNodeType.Resultset, new List<BarItem> { _reverseEngineerToTypedViewsMenuItem, _showDetailsMenuItem } },
				{ CatalogExplorerNodeType.TableValuedFunctionsRoot, new List<BarItem> { _reverseEngineerTvfsToTvfCallsMenuItem, null, _collapseChildNodesMenuItem } },
				{ CatalogExplorerNodeType.TableValuedFunction, new List<BarItem> { _reverseEngineerToTvfCallsMenuItem, _showDetailsMenuItem, _excludeFromProjectMenuItem } },
				{ CatalogExplorerNodeType.Sequence, new List<BarItem> { _renameMetaDataElementMenuItem, _toggleMarkedForDeletionMenuItem } },
				{ CatalogExplorerNodeType.ForeignKey, new List<BarItem> { _showDetailsMenuItem, _toggleMarkedForDeletionMenuItem } },
				{ CatalogExplorerNodeType.UniqueConstraint, new List<BarItem> { _showDetailsMenuItem, _toggleMarkedForDeletionMenuItem } },
				{ CatalogExplorerNodeType.ForeignKeyUpdateRuleAction, new List<BarItem> { _setActionRuleMenu } },
				{ CatalogExplorerNodeType.ForeignKeyDeleteRuleAction, new List<BarItem> { _setActionRuleMenu } }
			};
		}


		#region Visualization
		/// <summary>
		/// Visualizes the relational model data of the current project in the tree: per database its catalogs, schemas and their elements.
		/// Without a project the tree stays empty.
		/// </summary>
		internal void VisualizeMetaData()
		{
			// EndUpdate is in the finally so an exception while building doesn't leave the tree
			// locked for redraws.
			_mainTreeView.BeginUpdate();
			try
			{
				// The tree and the node map are cleared before the project check, so without a
				// project the tree ends up empty and no stale element can be looked up.
				ClearTree();
				Project project = GuiStateSingleton.GetInstance().CurrentProject;
				if(project == null)
				{
					return;
				}
				// UnbindEvents works on the controller held in _controller, so it has to run
				// before the new controller is assigned; otherwise the handlers stay attached to
				// the old controller and keep rebuilding this tree on its changes.
				if(_controller != GuiStateSingleton.GetInstance().ProjectController)
				{
					UnbindEvents();
					_controller = GuiStateSingleton.GetInstance().ProjectController;
				}
				if(_controller != null)
				{
					BindEvents();
				}
				// The root node isn't put in the node map, so looking up the project's MetaData
				// selects nothing.
				var rootNode = _mainTreeView.CreateAndAddNewTreeListNode(null, "Relational Model Data", CatalogExplorerNodeType.MetaDataRoot, project.MetaData, 
																		 (int)IconIndex.MetaDataRootIcon);
				foreach(DatabaseMetaData metaData in project.MetaData.MetaDataPerDriverID)
				{
					var databaseNode = _mainTreeView.CreateAndAddNewTreeListNode(rootNode, metaData.Name, CatalogExplorerNodeType.DatabaseRoot, metaData, (int)IconIndex.CatalogsIcon);
					_treeNodePerRepresentedObject[metaData] = databaseNode;
					// System sequences hang directly under the database node, not under a catalog
					// or schema.
					if(metaData.SystemSequences.Count > 0)
					{
						var systemSequencesRoot = _mainTreeView.CreateAndAddNewTreeListNode(databaseNode, "System Sequences", CatalogExplorerNodeType.SystemSequencesRoot, 
																							metaData.SystemSequences, (int)IconIndex.SequencesIcon);
						foreach(var sequence in metaData.SystemSequences.OrderBy(s => s.Name))
						{
							_treeNodePerRepresentedObject[sequence] = _mainTreeView.CreateAndAddNewTreeListNode(systemSequencesRoot, sequence.Name, 
																												CatalogExplorerNodeType.SystemSequence, sequence, (int)IconIndex.SequenceIcon);
						}
					}
					foreach(var catalog in metaData.PopulatedCatalogs.OrderBy(c => c.CatalogName))
					{
						CreateCatalogNode(databaseNode, catalog);
					}
				}
				// The root is expanded only after all child nodes exist.
				rootNode.Expanded = true;
			}
			finally
			{
				_mainTreeView.EndUpdate();
			}
		}


		/// <summary>
		/// Resets the tree: all nodes are removed and the events of the project controller are unbound.
		/// </summary>
		internal void Reset()
		{
			// The tree is cleared before the events are unbound. With _controller set to null, the
			// next VisualizeMetaData treats any controller as new and binds to it.
			_mainTreeView.BeginUpdate();
			try
			{
				ClearTree();
			}
			finally
			{
				_mainTreeView.EndUpdate();
			}
			UnbindEvents();
			_controller = null;
		}


		/// <summary>
		/// Begins a batch update of the tree: the tree isn't redrawn until the matching EndBatchUpdate.
		/// </summary>
		internal void BeginBatchUpdate()
		{
			// Each call must be matched by an EndBatchUpdate, or the tree isn't redrawn.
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
		/// Removes all nodes.
		/// </summary>
		private void ClearTree()
		{
			// Highlights are dropped before the nodes they refer to are removed.
			_mainTreeView.ClearHighlightedNodes();
			_mainTreeView.ClearNodes();
			_treeNodePerRepresentedObject.Clear();
		}


		/// <summary>
		/// Creates the node of the catalog specified with its schemas.
		/// </summary>
		private void CreateCatalogNode(TreeListNode parent, DBCatalog catalog)
		{
			var catalogNode = _mainTreeView.CreateAndAddNewTreeListNode(parent, catalog.CatalogName, CatalogExplorerNodeType.Catalog, catalog, (int)IconIndex.CatalogIcon);
			_treeNodePerRepresentedObject[catalog] = catalogNode;
			foreach(var schema in catalog.Schemas.OrderBy(s => s.SchemaOwner))
			{
				var schemaNode = _mainTreeView.CreateAndAddNewTreeListNode(catalogNode, schema.SchemaOwner, CatalogExplorerNodeType.Schema, schema, (int)IconIndex.SchemaIcon);
				_treeNodePerRepresentedObject[schema] = schemaNode;
				// A group root node is only created when the schema has elements of that kind, so
				// empty groups never show.
				if(schema.Sequences.Count > 0)
				{
					var sequencesRoot = _mainTreeView.CreateAndAddNewTreeListNode(schemaNode, "Sequences", CatalogExplorerNodeType.SequencesRoot, schema.Sequences, 
																				  (int)IconIndex.SequencesIcon);
					foreach(DBSequence sequence in schema.Sequences.OrderBy(s => s.Name))
					{
						_treeNodePerRepresentedObject[sequence] = _mainTreeView.CreateAndAddNewTreeListNode(sequencesRoot, sequence.Name, CatalogExplorerNodeType.Sequence, sequence, 
																											(int)(sequence.MarkedForDeletion ? IconIndex.DeletedSequenceIcon : IconIndex.SequenceIcon), 
																											sequence.MarkedForDeletion);
					}
				}
				// The list is built once, so the count check and the loop use the same sorted
				// elements. Cast throws InvalidCastException if an element isn't a DBTable.
				var tables = schema.Tables.Cast<DBTable>().OrderBy(t => t.Name).ToList();
				if(tables.Count > 0)
				{
					var tablesRoot = _mainTreeView.CreateAndAddNewTreeListNode(schemaNode, "Tables", CatalogExplorerNodeType.TablesRoot, schema.Tables, (int)IconIndex.TablesIcon);
					foreach(var table in tables)
					{
						CreateTableNode(tablesRoot, table);
					}
				}
				var views = schema.Views.Cast<DBView>().OrderBy(v => v.Name).ToList();
				if(views.Count > 0)
				{
					var viewsRoot = _mainTreeView.CreateAndAddNewTreeListNode(schemaNode, "Views", CatalogExplorerNodeType.ViewsRoot, schema.Views, (int)IconIndex.ViewsIcon);
					foreach(var view in views)
					{
						CreateViewNode(viewsRoot, view);
					}
				}
				var procs = schema.StoredProcedures.Cast<DBStoredProcedure>().OrderBy(p => p.Name).ToList();
				if(procs.Count > 0)
				{
					var procsRoot = _mainTreeView.CreateAndAddNewTreeListNode(schemaNode, "Stored Procedures", CatalogExplorerNodeType.StoredProceduresRoot, schema.StoredProcedures, 
																			  (int)IconIndex.StoredProceduresIcon);
					foreach(var proc in procs)
					{
						CreateStoredProcedureNode(procsRoot, proc);
					}
				}
				var tvfs = schema.TableValuedFunctions.Cast<DBTableValuedFunction>().OrderBy(t => t.Name).ToList();
				if(tvfs.Count > 0)
				{
					var tvfsRoot = _mainTreeView.CreateAndAddNewTreeListNode(schemaNode, "Table Valued Functions", CatalogExplorerNodeType.TableValuedFunctionsRoot, 
																			 schema.TableValuedFunctions, (int)IconIndex.TableValuedFunctionsIcon);
					foreach(var tvf in tvfs)
					{
						CreateTableValuedFunctionNode(tvfsRoot, tvf);
					}
				}
			}
		}


		/// <summary>
		/// Creates the text of the node of the stored procedure specified: its name and the number of resultsets it returns.
		/// </summary>
		private static string CreateStoredProcedureNodeText(DBStoredProcedure proc)
		{
			// Example: a procedure GetOrders with 1 resultset gives "GetOrders (1 resultset)".
			// With 0 or 2 resultsets the text ends in "resultsets".
			return string.Format("{0} ({1} resultset{2})", proc.Name, proc.Resultsets.Count, proc.Resultsets.Count == 1 ? string.Empty : "s");
		}


		/// <summary>
		/// Creates the root node of the foreign key constraints of the table specified.
		/// </summary>
		private TreeListNode CreateFkRootNode(TreeListNode parent, DBTable table)
		{
			// The icon follows the table's deletion mark, not that of any constraint.
			return _mainTreeView.CreateAndAddNewTreeListNode(parent, "Foreign Key Constraints", CatalogExplorerNodeType.ForeignKeysRoot, table.ForeignKeyConstraints, 
															 (int)(table.MarkedForDeletion ? IconIndex.DeletedForeignKeysIcon : IconIndex.ForeignKeysIcon), table.MarkedForDeletion);
		}


		/// <summary>
		/// Creates the root node of the unique constraints of the table specified.
		/// </summary>
		private TreeListNode CreateUcRootNode(TreeListNode parent, DBTable table)
		{
			return _mainTreeView.CreateAndAddNewTreeListNode(parent, "Unique Constraints", CatalogExplorerNodeType.UniqueConstraintsRoot, table.UniqueConstraints, 
															 (int)(table.MarkedForDeletion ? IconIndex.DeletedUniqueConstraintsIcon : IconIndex.UniqueConstraintsIcon), table.MarkedForDeletion);
		}


		/// <summary>
		/// Creates the text of the node of the foreign key constraint specified: its name and the table its primary key fields are in.
		/// </summary>
		private static string CreateFkConstraintNodeText(DBForeignKeyConstraint fkConstraint)
		{
			// The referenced table is the parent table of the first primary key field. Without
			// primary key fields the text is the constraint name alone. Otherwise it is "name
			// (references full table name)".
			var pkTable = fkConstraint.PrimaryKeyFields.Count > 0 ? fkConstraint.PrimaryKeyFields[0].ParentTable : null;
			return pkTable == null ? fkConstraint.ConstraintName : string.Format("{0} (references {1})", fkConstraint.ConstraintName, pkTable.FullName);
		}


		/// <summary>
		/// Determines the icon of the node of the table field specified: primary key or not, marked for deletion or not.
		/// </summary>
		private static int DetermineTableFieldIconIndex(DBTableField field)
		{
			// A field is shown as deleted when its table is marked for deletion, even if the field
			// itself isn't marked.
			bool markedForDeletion = field.ParentTable.MarkedForDeletion || field.MarkedForDeletion;
			if(field.IsPrimaryKey)
			{
				return (int)(markedForDeletion ? IconIndex.DeletedPkFieldIcon : IconIndex.PkFieldIcon);
			}
			return (int)(markedForDeletion ? IconIndex.DeletedFieldIcon : IconIndex.FieldIcon);
		}
		#endregion


		#region Lookup, selection and highlighting
		/// <summary>
		/// Looks up the node of the element specified, selects it and makes it visible.
		/// </summary>
		/// <param name="toLookup">The element to look up.</param>
		internal void LookupElement(object toLookup)
		{
			TreeListNode node;
			// The null check is needed because Dictionary.TryGetValue throws ArgumentNullException
			// on a null key. Elements without a registered node are ignored silently.
			if(toLookup == null || !_treeNodePerRepresentedObject.TryGetValue(toLookup, out node))
			{
				return;
			}
			_mainTreeView.MakeNodeVisible(node);
			_mainTreeView.SelectIfNecessary(node, true);
			_mainTreeView.SetFocusedNode(node);
		}


		/// <summary>
		/// Removes the highlights of all nodes and highlights the nodes of the targets specified.
		/// </summary>
		/// <param name="targetsToHighlight">The targets to highlight.</param>
		internal void PerformHighlightNodesOfElements(List<IProjectElementMapTargetElement> targetsToHighlight)
		{
			// Highlights are always cleared, so passing null just removes all highlights.
			_mainTreeView.ClearHighlightedNodes();
			if(targetsToHighlight == null)
			{
				return;
			}
			// Null targets are filtered out because TryGetValue would throw on them. Targets
			// without a node are skipped.
			foreach(var target in targetsToHighlight.Where(t => t != null))
			{
				TreeListNode node;
				if(_treeNodePerRepresentedObject.TryGetValue(target, out node))
				{
					_mainTreeView.ToggleHighlightForNode(node, true);
				}
			}
		}


		/// <summary>
		/// Gets the tags of the selected nodes.
		/// </summary>
		private List<TagEntry<CatalogExplorerNodeType>> GetSelectedElements()
		{
			// Selected nodes without a TagEntry tag are skipped.
			return _mainTreeView.Selection.Select(n => n.Tag as TagEntry<CatalogExplorerNodeType>).Where(t => t != null).ToList();
		}


		/// <summary>
		/// Determines which kinds of elements the selected nodes are or contain.
		/// </summary>
		private ContainsElementsResult DetermineIfSelectedElementsContainAnyOtherElements()
		{
			var toReturn = new ContainsElementsResult();
			// Descendants are included, so selecting a schema reports the tables, views and other
			// elements below it. A flag may be set more than once when selections overlap.
			foreach(var node in _mainTreeView.Selection.SelectMany(GetNodeAndDescendants))
			{
				// A node without a TagEntry tag switches on null, which matches no case.
				switch((node.Tag as TagEntry<CatalogExplorerNodeType>)?.NodeTypeSpecification)
				{
					case CatalogExplorerNodeType.Sequence:
						toReturn.ContainsSequences = true;
						break;
					case CatalogExplorerNodeType.Table:
						toReturn.ContainsTables = true;
						break;
					case CatalogExplorerNodeType.View:
						toReturn.ContainsViews = true;
						break;
					case CatalogExplorerNodeType.StoredProcedure:
						toReturn.ContainsStoredProcedures = true;
						break;
					case CatalogExplorerNodeType.Resultset:
						toReturn.ContainsResultsets = true;
						break;
					case CatalogExplorerNodeType.TableValuedFunction:
						toReturn.ContainsTVFs = true;
						break;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the mappable targets of the type specified which are represented by the selected nodes or by nodes below them.
		/// </summary>
		private List<IProjectElementMapTargetElement> GetSelectedTargets(params CatalogExplorerNodeType[] nodeTypes)
		{
			// With no node types given, nothing matches and the result is empty.
			var typesToCollect = new HashSet<CatalogExplorerNodeType>(nodeTypes);
			// A selected node and a selected ancestor of it both yield the same descendants, so
			// Distinct keeps each target once. The order is selection order, then depth-first
			// below each selected node.
			return _mainTreeView.Selection.SelectMany(GetNodeAndDescendants)
										 .Select(n => n.Tag as TagEntry<CatalogExplorerNodeType>)
										 .Where(t => (t != null) && typesToCollect.Contains(t.NodeTypeSpecification))
										 .Select(t => t.RepresentedObject)
										 .OfType<IProjectElementMapTargetElement>()
										 .Distinct()
										 .ToList();
		}


		/// <summary>
		/// Gets the node specified and all nodes below it.
		/// </summary>
		private static IEnumerable<TreeListNode> GetNodeAndDescendants(TreeListNode node)
		{
			// Recursive iterator: one nested enumerator per tree level, which is fine for the
			// shallow depth of this tree.
			yield return node;
			foreach(TreeListNode childNode in node.Nodes)
			{
				foreach(var descendant in GetNodeAndDescendants(childNode))
				{
					yield return descendant;
				}
			}
		}


		/// <summary>
		/// Gets the driver ids of the databases the selected nodes are in.
		/// </summary>
		private List<string> GetDriverIdsOfSelectedNodes()
		{
			var toReturn = new List<string>();
			foreach(var node in _mainTreeView.Selection)
			{
				// Walks up from each selected node to the nearest database node. A selected
				// relational model root has no such ancestor and adds nothing. Driver ids are kept
				// once each, in order of first appearance.
				for(var current = node; current != null; current = current.ParentNode)
				{
					if((current.Tag as TagEntry<CatalogExplorerNodeType>)?.RepresentedObject is DatabaseMetaData metaData)
					{
						if(!toReturn.Contains(metaData.DriverID))
						{
							toReturn.Add(metaData.DriverID);
						}
						break;
					}
				}
			}
			return toReturn;
		}
		#endregion


		#region Commands
		/// <summary>
		/// Performs the command of the bar item clicked.
		/// </summary>
		private void HandleBarItemClick(BarItem clickedItem)
		{
			var guiController = GuiStateSingleton.GetInstance().GuiController;
			// Without a clicked item or a GUI controller no command runs.
			if(clickedItem == null || guiController == null)
			{
				return;
			}
			var selectedElements = GetSelectedElements();
			if(clickedItem == _showDetailsMenuItem)
			{
				guiController.OpenElementsInCatalogDetailsViewer(selectedElements);
			}
			else if(clickedItem == _renameMetaDataElementMenuItem)
			{
				// Only the first selected element is renamed.
				var first = selectedElements.FirstOrDefault();
				if(first != null)
				{
					guiController.PerformRenameMetaDataElementAction(first.RepresentedObject, first.NodeTypeSpecification);
				}
			}
			else if(clickedItem == _setResultsetsTo0MenuItem || clickedItem == _setResultsetsTo1MenuItem || clickedItem == _setResultsetsTo2OrMoreMenuItem)
			{
				// 2 stands for "2 or more".
				int numberOfResultsets = clickedItem == _setResultsetsTo0MenuItem ? 0 : (clickedItem == _setResultsetsTo1MenuItem ? 1 : 2);
				// Only directly selected stored procedure nodes count here, not procedures below a
				// selected node. The reverse engineer commands below do include descendants.
				guiController.PerformSetNumberOfResultsetsAction(numberOfResultsets, selectedElements.Select(t => t.RepresentedObject).OfType<DBStoredProcedure>());
			}
			else if(clickedItem == _reverseEngineerTablesToEntitiesMenuItem)
			{
				guiController.PerformReverseEngineerEntitiesFromTargetsAction(GetSelectedTargets(CatalogExplorerNodeType.Table));
			}
			else if(clickedItem == _reverseEngineerViewsToEntitiesMenuItem)
			{
				guiController.PerformReverseEngineerEntitiesFromTargetsAction(GetSelectedTargets(CatalogExplorerNodeType.View));
			}
			else if(clickedItem == _reverseEngineerToEntitiesMenuItem)
			{
				guiController.PerformReverseEngineerEntitiesFromTargetsAction(GetSelectedTargets(CatalogExplorerNodeType.Table, CatalogExplorerNodeType.View));
			}
			else if(clickedItem == _reverseEngineerTablesToTypedViewsMenuItem)
			{
				guiController.PerformReverseEngineerTypedViewsFromTargetsAction(GetSelectedTargets(CatalogExplorerNodeType.Table));
			}
			else if(clickedItem == _reverseEngineerViewsToTypedViewsMenuItem)
			{
				guiController.PerformReverseEngineerTypedViewsFromTargetsAction(GetSelectedTargets(CatalogExplorerNodeType.View));
			}
			else if(clickedItem == _reverseEngineerResultsetsToTypedViewsMenuItem)
			{
				guiController.PerformReverseEngineerTypedViewsFromTargetsAction(GetSelectedTargets(CatalogExplorerNodeType.Resultset));
			}
			else if(clickedItem == _reverseEngineerToTypedViewsMenuItem)
			{
				guiController.PerformReverseEngineerTypedViewsFromTargetsAction(GetSelectedTargets(CatalogExplorerNodeType.Table, CatalogExplorerNodeType.View, 
																								   CatalogExplorerNodeType.Resultset));
			}
			else if(clickedItem == _reverseEngineerStoredProceduresToSPCallsMenuItem || clickedItem == _reverseEngineerToSPCallsMenuItem)
			{
				guiController.PerformReverseEngineerSPCallsFromTargetsAction(GetSelectedTargets(CatalogExplorerNodeType.StoredProcedure));
			}
			else if(clickedItem == _reverseEngineerTvfsToTvfCallsMenuItem || clickedItem == _reverseEngineerToTvfCallsMenuItem)
			{
				guiController.PerformReverseEngineerTvfCallsFromTargetsAction(GetSelectedTargets(CatalogExplorerNodeType.TableValuedFunction));
			}
			else if(clickedItem == _excludeFromProjectMenuItem)
			{
				guiController.PerformExcludeFromProjectAction(selectedElements);
			}
			else if(clickedItem == _toggleMarkedForDeletionMenuItem)
			{
				guiController.PerformToggleMarkedForDeletionAction(selectedElements);
			}
			else if(clickedItem == _exportMetaDataAsCreateScriptMenuItem || clickedItem == _exportMetaDataAsUpdateScriptMenuItem)
			{
				guiController.PerformMetaDataExportToDDLSQLAction(GetDriverIdsOfSelectedNodes(), clickedItem == _exportMetaDataAsUpdateScriptMenuItem, true, null);
			}
			else if(clickedItem == _addMetaDataFromDatabaseMenuItem)
			{
				guiController.PerformAddMetaDataFromDatabaseAction();
			}
			else if(clickedItem == _addMetaDataStorageForDatabaseMenuItem)
			{
				guiController.PerformAddMetaAndMappingDataStorageForDatabaseAction();
			}
			else if(clickedItem == _syncRelationalModelDataMenuItem)
			{
				guiController.OpenSyncRelationalModelDataTab();
			}
			else if(clickedItem == _collapseChildNodesMenuItem)
			{
				_mainTreeView.CollapseChildrenOfSelectedNodes();
			}
			else if(clickedItem == _createSelectAllQueryMenuItem || clickedItem == _createSelect100QueryMenuItem)
			{
				// Only the first selected table is used. Other selected elements are ignored.
				CreateSelectQueryToClipboard(selectedElements.Select(t => t.RepresentedObject).OfType<DBTable>().FirstOrDefault(), clickedItem == _createSelect100QueryMenuItem);
			}
			else if(clickedItem == _actionRuleNoActionMenuItem)
			{
				SetActionRuleOfSelectedForeignKey(ForeignKeyRuleAction.NoAction);
			}
			else if(clickedItem == _actionRuleCascadeMenuItem)
			{
				SetActionRuleOfSelectedForeignKey(ForeignKeyRuleAction.Cascade);
			}
			else if(clickedItem == _actionRuleSetToDefaultMenuItem)
			{
				SetActionRuleOfSelectedForeignKey(ForeignKeyRuleAction.SetDefault);
			}
			else if(clickedItem == _actionRuleSetToNULLMenuItem)
			{
				SetActionRuleOfSelectedForeignKey(ForeignKeyRuleAction.SetToNull);
			}
			else if(clickedItem == _actionRuleRestrictMenuItem)
			{
				SetActionRuleOfSelectedForeignKey(ForeignKeyRuleAction.Restrict);
			}
		}


		/// <summary>
		/// Puts a query selecting the fields of the table specified on the clipboard, all rows or only the first 100.
		/// </summary>
		private static void CreateSelectQueryToClipboard(DBTable table, bool first100Only)
		{
			if(table == null)
			{
				return;
			}
			// Fields are listed in ordinal order. A table without fields gives "*". Example:
			// fields ID (1) and Name (2) of a table whose FullName is "dbo.Customer" give "SELECT
			// ID, Name", a new line, then "FROM dbo.Customer".
			string fieldList = string.Join(", ", table.Fields.OrderBy(f => f.OrdinalPosition).Select(f => f.FieldName));
			string query = string.Format("SELECT {0}{1}FROM {2}", string.IsNullOrEmpty(fieldList) ? "*" : fieldList, Environment.NewLine, table.FullName);
			if(first100Only)
			{
				// The row limit becomes a third line after the FROM line.
				query += Environment.NewLine + "FETCH FIRST 100 ROWS ONLY";
			}
			// The query is never empty here, which Clipboard.SetText requires.
			Clipboard.SetText(query);
		}


		/// <summary>
		/// Sets the update or delete rule of the foreign key constraint of the selected rule node to the value specified, undoably.
		/// </summary>
		private void SetActionRuleOfSelectedForeignKey(ForeignKeyRuleAction newRuleAction)
		{
			// Only the first selected node counts. If it doesn't represent a foreign key
			// constraint, nothing happens.
			var selected = GetSelectedElements().FirstOrDefault();
			var fkConstraint = selected?.RepresentedObject as DBForeignKeyConstraint;
			if(fkConstraint == null)
			{
				return;
			}
			if(selected.NodeTypeSpecification == CatalogExplorerNodeType.ForeignKeyUpdateRuleAction)
			{
				// The old value is read before DoNow runs and is captured by the undo lambda, so
				// undo restores the value from before this change.
				var oldRuleAction = fkConstraint.UpdateRuleAction;
				Command<DBForeignKeyConstraint>.DoNow(() => fkConstraint.UpdateRuleAction = newRuleAction, () => fkConstraint.UpdateRuleAction = oldRuleAction, 
													  "Set update rule of foreign key constraint");
			}
			else if(selected.NodeTypeSpecification == CatalogExplorerNodeType.ForeignKeyDeleteRuleAction)
			{
				var oldRuleAction = fkConstraint.DeleteRuleAction;
				Command<DBForeignKeyConstraint>.DoNow(() => fkConstraint.DeleteRuleAction = newRuleAction, () => fkConstraint.DeleteRuleAction = oldRuleAction, 
													  "Set delete rule of foreign key constraint");
			}
			// Every change rebuilds the whole tree, which replaces all nodes. The constraint is
			// then looked up again, which re-selects it only when it is in the node map.
			VisualizeMetaData();
			LookupElement(fkConstraint);
		}
		#endregion


		#region Event handlers
		/// <summary>
		/// Unbinds the events of the project controller bound in BindEvents.
		/// </summary>
		private void UnbindEvents()
		{
			// When nothing is bound or there is no controller, only the flag is reset, so this is
			// safe to call repeatedly.
			if(!_eventsBound || _controller == null)
			{
				_eventsBound = false;
				return;
			}
			// Each handler removed here must be the same method BindEvents attached, or it stays
			// subscribed.
			_controller.MetaDataChanged -= _controller_MetaDataChanged;
			_controller.MetaDataElementChanged -= _controller_MetaDataElementChanged;
			_controller.MetaDataElementAdded -= _controller_MetaDataElementAdded;
			_controller.MetaDataElementRemoved -= _controller_MetaDataElementRemoved;
			_eventsBound = false;
		}


		/// <summary>
		/// Every change of the relational model data rebuilds the whole tree, which also clears the
		/// highlights.
		/// </summary>
		private void _controller_MetaDataChanged(object sender, ElementChangedEventArgs<MetaDataChangeType, DatabaseMetaData> e)
		{
			VisualizeMetaData();
		}


		private void _controller_MetaDataElementChanged(object sender, ContainedElementActionEventArgs e)
		{
			VisualizeMetaData();
		}


		private void _controller_MetaDataElementAdded(object sender, ContainedElementActionEventArgs e)
		{
			VisualizeMetaData();
		}


		private void _controller_MetaDataElementRemoved(object sender, ContainedElementActionEventArgs e)
		{
			VisualizeMetaData();
		}


		private void _mainBarManager_ItemClick(object sender, ItemClickEventArgs e)
		{
			HandleBarItemClick(e.Item);
		}


		private void _mainBarManager_ShortcutItemClick(object sender, ShortcutItemClickEventArgs e)
		{
			// the bar manager raises ItemClick for the item after this event: that runs the command.
		}


		private void _mainTreeViewSearchControl_BeforeNewSearch(object sender, EventArgs e)
		{
			_mainTreeView.CacheExpandedStates();
		}


		private void _mainTreeViewSearchControl_AfterSearch(object sender, EventArgs e)
		{
			// An empty search text skips the after-search step.
			if(!string.IsNullOrEmpty(_mainTreeViewSearchControl.EditValue as string))
			{
				_mainTreeView.PerformAfterSearch();
			}
		}


		private void _mainTreeViewSearchControl_AfterClear(object sender, EventArgs e)
		{
			_mainTreeView.PerformAfterFilterClear();
		}


		private void _mainTreeView_AfterExpand(object sender, NodeEventArgs e)
		{
			// Only nodes whose icon is in _iconStatePairs switch between the closed and open icon.
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, true);
		}


		private void _mainTreeView_AfterCollapse(object sender, NodeEventArgs e)
		{
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, false);
		}


		private void _mainTreeView_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
		{
			_mainTreeView.OnCustomDrawNodeCell(e);
		}


		private void _mainTreeView_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Right)
			{
				return;
			}
			// a right click on a node which isn't selected selects that node only, so the context menu is about it.
			var hitInfo = _mainTreeView.CalcHitInfo(e.Location);
			if(hitInfo.Node != null && !_mainTreeView.Selection.Contains(hitInfo.Node))
			{
				_mainTreeView.SelectIfNecessary(hitInfo.Node, true);
			}
		}


		private void _mainTreeView_MouseUp(object sender, MouseEventArgs e)
		{
			// Without a selection no menu is built. The menu is shown only when it got at least
			// one item.
			if(e.Button != MouseButtons.Right || _mainTreeView.Selection.Count <= 0)
			{
				return;
			}
			SetContextMenuForSelectedNodes();
			if(_nodePopupMenu.ItemLinks.Count > 0)
			{
				_nodePopupMenu.ShowPopup(_mainTreeView.PointToScreen(e.Location));
			}
		}


		private void _mainTreeView_SelectionChanged(object sender, EventArgs e)
		{
			var guiController = GuiStateSingleton.GetInstance().GuiController;
			if(guiController == null)
			{
				return;
			}
			var selectedElements = GetSelectedElements();
			guiController.OpenElementsInCatalogDetailsViewer(selectedElements, true);
			// Only elements represented by the selected nodes themselves are passed on, not the
			// elements below them.
			guiController.PerformHighlightProjectExplorerElementsMappedOnCatalogElements(selectedElements.Select(t => t.RepresentedObject)
																										 .OfType<IProjectElementMapTargetElement>().ToList());
		}
		#endregion
	}
}
