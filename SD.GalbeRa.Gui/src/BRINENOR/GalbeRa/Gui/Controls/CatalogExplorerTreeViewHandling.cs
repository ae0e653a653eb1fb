/*
 * Builds the catalog explorer tree for database meta-data and keeps the context menu in step with
 * the current selection. The Create*Node methods build stored procedures, table valued functions,
 * views, resultsets and tables, then descend into their parameters, fields and constraints,
 * recording each main element's node in _treeNodePerRepresentedObject. Table valued functions
 * reuse the stored procedure path, and stored procedure resultsets reuse the view path, with
 * different node types passed in. SetContextMenuForSelectedNodes rebuilds the popup menu from the
 * first selected node's type and sets enabled and checked states from the whole selection.
 * BindEvents subscribes to the controller's meta-data events once, guarded by _eventsBound.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Partial file: contains treeview handling methods
	/// </summary>
	public partial class CatalogExplorer : XtraUserControl
	{
		#region Class Member Methods		
		/// <summary>
		/// Creates the stored procedure node.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="proc"></param>
		private TreeListNode CreateStoredProcedureNode(TreeListNode parent, DBStoredProcedure proc)
		{
			// Stored procedures take their node text from CreateStoredProcedureNodeText, while
			// table valued functions use the bare Name. The two callers also differ in icon and in
			// the node types given to the resultsets below.
			return CreateStoredProcedureNode(parent, proc, CreateStoredProcedureNodeText(proc), CatalogExplorerNodeType.StoredProcedure, 12, CatalogExplorerNodeType.Resultset, CatalogExplorerNodeType.ResultsetsRoot);
		}


		/// <summary>
		/// Creates the table valued function node.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="tvf"></param>
		private TreeListNode CreateTableValuedFunctionNode(TreeListNode parent, DBTableValuedFunction tvf)
		{
			// A table valued function goes through the generic stored procedure builder, so it
			// gets the same Parameters and Resultsets subtrees. Its resultsets are tagged with the
			// TVF-specific node types, so menus and handlers can tell them apart from procedure
			// resultsets.
			return CreateStoredProcedureNode(parent, tvf, tvf.Name, CatalogExplorerNodeType.TableValuedFunction, 36, CatalogExplorerNodeType.TableValuedFunctionResultset, CatalogExplorerNodeType.TableValuedFunctionResultsetsRoot);
		}


		/// <summary>
		/// Creates the stored procedure node.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="proc"></param>
		/// <param name="nodeText"></param>
		/// <param name="nodeType"></param>
		/// <param name="iconIndex"></param>
		/// <param name="resultsetType"></param>
		/// <param name="resultsetRootType"></param>
		private TreeListNode CreateStoredProcedureNode<T>(TreeListNode parent, T proc, string nodeText, CatalogExplorerNodeType nodeType, int iconIndex, CatalogExplorerNodeType resultsetType, CatalogExplorerNodeType resultsetRootType) where T : DBStoredProcedure
		{
			// The caller's node type and icon are applied only to this top node. The Parameters
			// and Resultsets roots below always use the same texts and icons.
			var toReturn = _mainTreeView.CreateAndAddNewTreeListNode(parent, nodeText, nodeType, proc, iconIndex);
			// Records the node against the object it represents. Only the procedure node is
			// recorded here; parameter nodes are not.
			_treeNodePerRepresentedObject.Add(proc, toReturn);

			// add parameters
			if (proc.Parameters.Count > 0)
			{
				// Parameter nodes are collected here and attached in one AddNodeRange call, not
				// added one by one.
				var commands = new List<TreeListNode>();
				// add parameters root
				var parent2 = _mainTreeView.CreateAndAddNewTreeListNode(toReturn, "Parameters", CatalogExplorerNodeType.ParametersRoot, proc.Parameters, 16);
				// Parameters are shown in ascending key order, not in dictionary order. For
				// example, keys 3, 1, 2 appear as 1, 2, 3.
				foreach (var kvp in proc.Parameters.OrderBy<KeyValuePair<int, DBStoredProcedureParameter>, int>(kvp => kvp.Key))
				{
					int iconIndex2;
					// Output and ReturnValue share one icon. Any direction not listed falls back
					// to the Input icon.
					switch (kvp.Value.Direction)
					{
						case ParameterDirection.Input:
							iconIndex2 = 17;
							break;
						case ParameterDirection.InputOutput:
							iconIndex2 = 19;
							break;
						case ParameterDirection.Output:
						case ParameterDirection.ReturnValue:
							iconIndex2 = 18;
							break;
						default:
							iconIndex2 = 17;
							break;
					}
					// A null parent is passed here because the collected nodes are attached under
					// the Parameters root by AddNodeRange below.
					commands.Add(_mainTreeView.CreateAndAddNewTreeListNode(null, kvp.Value.ParameterName, CatalogExplorerNodeType.Parameter, kvp.Value, iconIndex2));
				}
				_mainTreeView.AddNodeRange(parent2, commands);
			}
			// add resultsets
			if (proc.Resultsets.Count > 0)
			{
				// add resultsets root
				var parent2 = _mainTreeView.CreateAndAddNewTreeListNode(toReturn, "Resultsets", resultsetRootType, proc.Resultsets, 9);
				// Resultsets are added in the collection's own order, unlike parameters and
				// fields, which are sorted.
				foreach (var resultset in proc.Resultsets)
				{
					// Passes resultsetType on, so the resultset and its field nodes carry either
					// the procedure types or the TVF types.
					CreateViewNode(parent2, resultset, resultsetType);
				}
			}

			return toReturn;
		}


		/// <summary>
		/// Creates the view node.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="view"></param>
		/// <param name="viewNodeType"></param>
		/// <param name="viewFieldsRootType"></param>
		/// <param name="viewFieldType"></param>
		private TreeListNode CreateViewNode(TreeListNode parent, IProjectElementMapTargetElement view, CatalogExplorerNodeType viewNodeType, CatalogExplorerNodeType viewFieldsRootType, CatalogExplorerNodeType viewFieldType)
		{
			// Shared by views and procedure resultsets. Any object that is not a DBView is cast to
			// DBStoredProcedureResultset to reach its Fields, so only these two kinds may be
			// passed. The node is registered first; the Fields root is created only when there is
			// at least one field.
			var toReturn = _mainTreeView.CreateAndAddNewTreeListNode(parent, view.Name, viewNodeType, view, 10);
			_treeNodePerRepresentedObject.Add(view, toReturn);
			// a view and a stored procedure resultset both have view fields.
			var viewFields = (view is DBView) ? ((DBView)view).Fields : ((DBStoredProcedureResultset)view).Fields;

			// add entity fields
			if (viewFields.Count > 0)
			{
				// add resultsetfields root
				var commands = new List<TreeListNode>();
				var parent2 = _mainTreeView.CreateAndAddNewTreeListNode(toReturn, "Fields", viewFieldsRootType, viewFields, 13);
				// Fields are ordered by OrdinalPosition, so they appear in column order. They are
				// then attached in bulk, in the same way as parameters.
				foreach (var field in viewFields.OrderBy(f => f.OrdinalPosition))
				{
					commands.Add(_mainTreeView.CreateAndAddNewTreeListNode(null, field.FieldName, viewFieldType, field, 14));
				}
				_mainTreeView.AddNodeRange(parent2, commands);
			}

			return toReturn;
		}


		/// <summary>
		/// Plain views use the View, ViewFieldsRoot and ViewField node types.
		/// </summary>
		private TreeListNode CreateViewNode(TreeListNode parent, DBView view)
		{
			return CreateViewNode(parent, view, CatalogExplorerNodeType.View, CatalogExplorerNodeType.ViewFieldsRoot, CatalogExplorerNodeType.ViewField);
		}


		/// <summary>
		/// Defaults a resultset to the stored procedure Resultset node type.
		/// </summary>
		private TreeListNode CreateViewNode(TreeListNode parent, DBStoredProcedureResultset resultset)
		{
			return CreateViewNode(parent, resultset, CatalogExplorerNodeType.Resultset);
		}


		/// <summary>
		/// Resultset fields always use ResultsetFieldsRoot and ResultsetField, whatever resultset
		/// type is passed.
		/// </summary>
		private TreeListNode CreateViewNode(TreeListNode parent, DBStoredProcedureResultset resultset, CatalogExplorerNodeType resultsetType)
		{
			return CreateViewNode(parent, resultset, resultsetType, CatalogExplorerNodeType.ResultsetFieldsRoot, CatalogExplorerNodeType.ResultsetField);
		}


		/// <summary>
		/// Creates the table node.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="table"></param>
		private TreeListNode CreateTableNode(TreeListNode parent, DBTable table)
		{
			// A table marked for deletion gets a different icon, and the flag is also passed to
			// the node.
			var nodeImageIndex = table.MarkedForDeletion ? 26 : 8;
			var toReturn = _mainTreeView.CreateAndAddNewTreeListNode(parent, table.Name, CatalogExplorerNodeType.Table, table, nodeImageIndex, table.MarkedForDeletion);
			_treeNodePerRepresentedObject.Add(table, toReturn);

			// Children are built after the table node is registered, so the table is already in
			// the lookup while its children are created.
			CreateTableChildNodes(toReturn, table);

			return toReturn;
		}


		/// <summary>
		/// Each group (Fields, foreign keys, unique constraints) gets a root node only when it has
		/// entries. Fields are sorted by ordinal position; both constraint kinds are sorted by name
		/// with the application's name comparer.
		/// </summary>
		private void CreateTableChildNodes(TreeListNode parent, DBTable table)
		{
			// add entity fields
			if (table.Fields.Count > 0)
			{
				// add tablefields root
				var nodeImageIndex = table.MarkedForDeletion ? 32 : 13;
				// The Fields root follows the table's deletion mark. Each field node then works
				// out its own mark in CreateTableFieldNode.
				var parent2 = _mainTreeView.CreateAndAddNewTreeListNode(parent, "Fields", CatalogExplorerNodeType.TableFieldsRoot, table.Fields, nodeImageIndex, table.MarkedForDeletion);
				foreach (var field in table.Fields.OrderBy(f => f.OrdinalPosition))
				{
					CreateTableFieldNode(parent2, field);
				}
			}

			// add foreign key constraints
			if (table.ForeignKeyConstraints.Count > 0)
			{
				// A foreign key added here carries its own node, field pairs and rule nodes; see
				// CreateFkNode.
				var fkRootNode = CreateFkRootNode(parent, table);
				foreach (var fkConstraint in table.ForeignKeyConstraints.OrderBy(fk => fk.ConstraintName, ApplicationUtils.GetNameOrderingComparer()))
				{
					CreateFkNode(fkRootNode, fkConstraint);
				}
			}

			// add unique constraints
			if (table.UniqueConstraints.Count > 0)
			{
				var ucRootNode = CreateUcRootNode(parent, table);
				foreach (var uc in table.UniqueConstraints.OrderBy(u => u.ConstraintName, ApplicationUtils.GetNameOrderingComparer()))
				{
					CreateUniqueConstraintNode(ucRootNode, uc);
				}
			}
		}


		private void CreateUniqueConstraintNode(TreeListNode parent, DBUniqueConstraint uc)
		{
			// A constraint is shown as marked for deletion when either the constraint itself or
			// its table is marked.
			var markedForDeletion = uc.AppliesToTable.MarkedForDeletion || uc.MarkedForDeletion;
			var ucNode = _mainTreeView.CreateAndAddNewTreeListNode(parent, uc.ConstraintName, CatalogExplorerNodeType.UniqueConstraint, uc, markedForDeletion ? 31 : 24,
													   markedForDeletion);
			_treeNodePerRepresentedObject.Add(uc, ucNode);

			// Child building is a separate method so it can run against an existing constraint
			// node.
			CreateUniqueConstraintChildNodes(ucNode, uc);
		}


		private void CreateUniqueConstraintChildNodes(TreeListNode parent, DBUniqueConstraint uc)
		{
			// With a null constraint or null node the method does nothing.
			if(uc == null || parent == null)
			{
				return;
			}
			var markedForDeletion = uc.AppliesToTable.MarkedForDeletion || uc.MarkedForDeletion;
			// Existing children are cleared first, so running this on a node that already has
			// children replaces them rather than duplicating them.
			parent.Nodes.Clear();
			// Fields are added in the constraint's own order, with no sorting. They are not
			// recorded in _treeNodePerRepresentedObject.
			foreach (var field in uc.Fields)
			{
				_mainTreeView.CreateAndAddNewTreeListNode(parent, field.FieldName, CatalogExplorerNodeType.UniqueConstraintField, field, markedForDeletion ? 27 : 14,
										  markedForDeletion);
			}
		}


		/// <summary>
		/// Creates the table field node.
		/// </summary>
		/// <param name="field"></param>
		private TreeListNode CreateTableFieldNode(TreeListNode parent, DBTableField field)
		{
			// A field counts as marked for deletion when it or its parent table is marked.
			var markedForDeletion = field.ParentTable.MarkedForDeletion || field.MarkedForDeletion;
			// The icon comes from DetermineTableFieldIconIndex, not from a fixed index.
			var imageIndex = DetermineTableFieldIconIndex(field);
			var toReturn = _mainTreeView.CreateAndAddNewTreeListNode(parent, field.FieldName, CatalogExplorerNodeType.TableField, field, imageIndex, markedForDeletion);
			_treeNodePerRepresentedObject.Add(field, toReturn);

			return toReturn;
		}


		/// <summary>
		/// Creates the fk node.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="fkConstraint">The fk constraint.</param>
		private TreeListNode CreateFkNode(TreeListNode parent, DBForeignKeyConstraint fkConstraint)
		{
			// The node text comes from CreateFkConstraintNodeText rather than the raw constraint
			// name.
			var constraintName = CreateFkConstraintNodeText(fkConstraint);
			var markedForDeletion = fkConstraint.AppliesToTable.MarkedForDeletion || fkConstraint.MarkedForDeletion;
			var fkConstraintNode = _mainTreeView.CreateAndAddNewTreeListNode(parent, constraintName, CatalogExplorerNodeType.ForeignKey, fkConstraint,
										markedForDeletion ? 29 : 21, markedForDeletion);
			_treeNodePerRepresentedObject.Add(fkConstraint, fkConstraintNode);
			// Children are built after the constraint node is registered.
			CreateForeignKeyConstraintChildNodes(fkConstraintNode, fkConstraint);
			return fkConstraintNode;
		}


		private void CreateForeignKeyConstraintChildNodes(TreeListNode parent, DBForeignKeyConstraint fkConstraint)
		{
			if(fkConstraint == null || parent == null)
			{
				return;
			}
			// Clears existing children first, so rebuilding an FK node does not leave duplicate
			// pairs or rule nodes.
			parent.Nodes.Clear();
			var markedForDeletion = fkConstraint.AppliesToTable.MarkedForDeletion || fkConstraint.MarkedForDeletion;
			// add child nodes
			for(int i = 0; i < fkConstraint.ForeignKeyFields.Count; i++)
			{
				// The i-th foreign key field is paired with the i-th primary key field, so
				// PrimaryKeyFields must have at least as many entries as ForeignKeyFields. For
				// example, fields with FullName A and B give the text "A -> B". The node's object
				// is a Pair of the two fields.
				var fieldPairString = string.Format("{0} -> {1}", fkConstraint.ForeignKeyFields[i].FullName, fkConstraint.PrimaryKeyFields[i].FullName);
				_mainTreeView.CreateAndAddNewTreeListNode(parent, fieldPairString, CatalogExplorerNodeType.ForeignKeyFieldPair,
						new Pair<DBTableField, DBTableField>(fkConstraint.ForeignKeyFields[i], fkConstraint.PrimaryKeyFields[i]), markedForDeletion ? 30 : 22,
						markedForDeletion);
			}
			// add rules nodes as well
			_mainTreeView.CreateAndAddNewTreeListNode(parent, string.Format("Update Rule: {0}", fkConstraint.UpdateRuleAction), CatalogExplorerNodeType.ForeignKeyUpdateRuleAction, fkConstraint,
									   markedForDeletion ? 38 : 37, markedForDeletion);
			// Both rule nodes carry the whole constraint as their object, and only their node type
			// says which rule they show. SetContextMenuForSelectedNodes relies on this when it
			// casts RepresentedObject to DBForeignKeyConstraint.
			_mainTreeView.CreateAndAddNewTreeListNode(parent, string.Format("Delete Rule: {0}", fkConstraint.DeleteRuleAction), CatalogExplorerNodeType.ForeignKeyDeleteRuleAction, fkConstraint,
									   markedForDeletion ? 38 : 37, markedForDeletion);
		}


		private void SetContextMenuForSelectedNodes()
		{
			// Nothing changes when the tree has no selection, when GetSelectedElements returns
			// none, or when its first entry is null. In those cases the previous menu stays as it
			// was.
			if (_mainTreeView.Selection.Count <= 0)
			{
				return;
			}

			// take the first element as a basis for the type of command to display
			var selectedElements = GetSelectedElements();
			if (selectedElements.Count <= 0)
			{
				return;
			}
			var firstElement = selectedElements[0];
			if (firstElement == null)
			{
				return;
			}

			// The menu items come only from the first selected element's node type, even in a
			// mixed selection.
			_nodePopupMenu.ItemLinks.Clear();
			var applicableCommands = _contextMenuCommandsPerNodeType.GetValue(firstElement.NodeTypeSpecification);
			if (applicableCommands != null)
			{
				var addedItemPrefixingSeparator = false;
				foreach (var command in applicableCommands)
				{
					// A null entry in the command list is a separator marker: the next real
					// command starts a new group. For example, [A, null, B] gives A and then B
					// with a group line above it. Several nulls in a row give one group break, and
					// a trailing null adds nothing.
					if (command == null)
					{
						// separator
						addedItemPrefixingSeparator = true;
						continue;
					}
					var addedItemLink = _nodePopupMenu.AddItem(command);
					if (addedItemPrefixingSeparator)
					{
						addedItemLink.BeginGroup = true;
						addedItemPrefixingSeparator = false;
					}
				}
			}

			// determine enabled state of menuitems: reverse engineer menuitems are disabled if the root is part of a multi select.
			_renameMetaDataElementMenuItem.Enabled = selectedElements.Count == 1;
			// This is false only when the first element is the database root and more than one
			// element is selected. With the root alone (count 1) it is true; with the root plus
			// another node (count 2) it is false.
			var enableSameTypeActions = ((firstElement.NodeTypeSpecification != CatalogExplorerNodeType.DatabaseRoot) ||
								(((firstElement.NodeTypeSpecification == CatalogExplorerNodeType.DatabaseRoot) && (selectedElements.Count > 1)) == false));
			// The reverse engineer items below also need the selection to hold at least one
			// element of the matching kind.
			var selectedElementsContain = DetermineIfSelectedElementsContainAnyOtherElements();
			_reverseEngineerTablesToEntitiesMenuItem.Enabled = enableSameTypeActions && selectedElementsContain.ContainsTables;
			_reverseEngineerTablesToTypedViewsMenuItem.Enabled = enableSameTypeActions && selectedElementsContain.ContainsTables;
			_reverseEngineerResultsetsToTypedViewsMenuItem.Enabled = enableSameTypeActions && selectedElementsContain.ContainsResultsets;
			_reverseEngineerStoredProceduresToSPCallsMenuItem.Enabled = enableSameTypeActions && selectedElementsContain.ContainsStoredProcedures;
			_reverseEngineerViewsToEntitiesMenuItem.Enabled = enableSameTypeActions && selectedElementsContain.ContainsViews;
			_reverseEngineerViewsToTypedViewsMenuItem.Enabled = enableSameTypeActions && selectedElementsContain.ContainsViews;
			_reverseEngineerTvfsToTvfCallsMenuItem.Enabled = enableSameTypeActions && selectedElementsContain.ContainsTVFs;
			_setActionRuleMenu.Enabled = selectedElements.Count == 1;
			// expand/collapse child nodes enabled if at least one selected node has child nodes
			_collapseChildNodesMenuItem.Enabled = _mainTreeView.Selection.Cast<TreeListNode>().Any(n => n.Nodes.Count > 0);
			// All rule checks are cleared first, because SetActionRuleCommandCheck only sets one
			// check and never clears the others.
			_actionRuleCascadeMenuItem.Checked = false;
			_actionRuleNoActionMenuItem.Checked = false;
			_actionRuleRestrictMenuItem.Checked = false;
			_actionRuleSetToDefaultMenuItem.Checked = false;
			_actionRuleSetToNULLMenuItem.Checked = false;
			// determine containing schema to set enabled state of the rename / toggle marked for deletion menu items
			var containingSchema = GetContainingSchemaOfSelectedElement(firstElement.NodeTypeSpecification, firstElement.RepresentedObject);
			// For node types not listed here, the toggle item keeps whatever enabled state it
			// already had, and rename keeps the single-selection rule set above.
			switch (firstElement.NodeTypeSpecification)
			{
				case CatalogExplorerNodeType.ForeignKey:
				case CatalogExplorerNodeType.UniqueConstraint:
					// For constraints only the toggle depends on the schema. Rename keeps the
					// single-selection rule.
					_toggleMarkedForDeletionMenuItem.Enabled = (containingSchema != null) && containingSchema.AllowsNewElements;
					break;
				case CatalogExplorerNodeType.Sequence:
					_toggleMarkedForDeletionMenuItem.Enabled = (containingSchema != null) && containingSchema.AllowsNewElements;
					// Here rename follows the schema's AllowsNewElements instead of the
					// single-selection rule set earlier.
					_renameMetaDataElementMenuItem.Enabled = (containingSchema != null) && containingSchema.AllowsNewElements;
					break;
				case CatalogExplorerNodeType.Table:
				case CatalogExplorerNodeType.TableField:
					_renameMetaDataElementMenuItem.Enabled = (containingSchema != null) && containingSchema.AllowsNewElements;
					_toggleMarkedForDeletionMenuItem.Enabled = (containingSchema != null) && containingSchema.AllowsNewElements;
					break;
				case CatalogExplorerNodeType.ForeignKeyUpdateRuleAction:
					// set checked menu item to the current update rule action
					SetActionRuleCommandCheck(((DBForeignKeyConstraint)firstElement.RepresentedObject).UpdateRuleAction);
					break;
				case CatalogExplorerNodeType.ForeignKeyDeleteRuleAction:
					// Checks the menu item that matches the constraint's current delete rule.
					SetActionRuleCommandCheck(((DBForeignKeyConstraint)firstElement.RepresentedObject).DeleteRuleAction);
					break;
			}
		}


		/// <summary>
		/// Casts tagElement to the type implied by the node type, so the two must match.
		/// Constraints reach their schema through AppliesToTable, and table fields through
		/// ParentTable. Other node types give null.
		/// </summary>
		private DBSchema GetContainingSchemaOfSelectedElement(CatalogExplorerNodeType nodeTypeSpecification, object tagElement)
		{
			DBSchema toReturn = null;
			switch (nodeTypeSpecification)
			{
				case CatalogExplorerNodeType.ForeignKey:
					toReturn = ((DBForeignKeyConstraint)tagElement).AppliesToTable.ContainingSchema;
					break;
				case CatalogExplorerNodeType.UniqueConstraint:
					toReturn = ((DBUniqueConstraint)tagElement).AppliesToTable.ContainingSchema;
					break;
				case CatalogExplorerNodeType.Sequence:
					toReturn = ((DBSequence)tagElement).ContainingSchema;
					break;
				case CatalogExplorerNodeType.Table:
					toReturn = ((DBTable)tagElement).ContainingSchema;
					break;
				case CatalogExplorerNodeType.TableField:
					toReturn = ((DBTableField)tagElement).ParentTable.ContainingSchema;
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Sets the action rule command check.
		/// </summary>
		/// <param name="foreignKeyRuleAction"></param>
		private void SetActionRuleCommandCheck(ForeignKeyRuleAction foreignKeyRuleAction)
		{
			// Checks exactly one item for the five listed values. Any other value leaves every
			// item as the caller left it.
			switch (foreignKeyRuleAction)
			{
				case ForeignKeyRuleAction.Cascade:
					_actionRuleCascadeMenuItem.Checked = true;
					break;
				case ForeignKeyRuleAction.NoAction:
					_actionRuleNoActionMenuItem.Checked = true;
					break;
				case ForeignKeyRuleAction.Restrict:
					_actionRuleRestrictMenuItem.Checked = true;
					break;
				case ForeignKeyRuleAction.SetDefault:
					_actionRuleSetToDefaultMenuItem.Checked = true;
					break;
				case ForeignKeyRuleAction.SetToNull:
					_actionRuleSetToNULLMenuItem.Checked = true;
					break;
			}
		}


		/// <summary>
		/// Binds the events.
		/// </summary>
		private void BindEvents()
		{
			// Without this flag, calling BindEvents again would subscribe each handler a second
			// time, and each event would then run it twice.
			if (_eventsBound)
			{
				return;
			}

			_controller.MetaDataChanged += _controller_MetaDataChanged;
			_controller.MetaDataElementChanged += _controller_MetaDataElementChanged;
			_controller.MetaDataElementAdded += _controller_MetaDataElementAdded;
			_controller.MetaDataElementRemoved += _controller_MetaDataElementRemoved;

			_eventsBound = true;
		}
		#endregion
	}
}
