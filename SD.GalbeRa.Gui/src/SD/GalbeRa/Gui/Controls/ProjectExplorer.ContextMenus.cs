/*
 * Fills one lookup table that pairs each Project Explorer node type added below with an ordered
 * list of context menu bar items, so the commands offered for a node can be found from its type
 * alone. The lists are built from menu item fields of this control, and null entries are placed
 * between groups of related items. Many item instances appear in several lists at once, so the
 * table holds shared references rather than per-type copies. The method has to run after those
 * item fields are assigned and before anything reads the table.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// UserControls for GalbeRa's Project Explorer.
	/// </summary>
	public partial class ProjectExplorer : XtraUserControl
	{
		#region Methods

		#region Context menu specific methods

		/// <summary>
		/// Builds context menu sets per node type
		/// </summary>
		private void BuildContextMenuSetsPerNodeType()
		{
			// A fresh dictionary is assigned rather than the old one being cleared, so calling
			// this method again replaces every earlier set wholesale. Reusing the old dictionary
			// would make each Add below throw ArgumentException, because the node type would
			// already be a key.
			_contextMenuItemsPerNodeType = new Dictionary<ProjectExplorerNodeType, List<BarItem>>();
			// Each list keeps the order written here. This root set has four slots, one of them
			// null, which gives three items in two groups. An item field that is still null when
			// this runs also becomes a null slot, and it cannot be told apart from a deliberate
			// group break.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.CatalogsRoot, new List<BarItem> {_exportMetaDataAsCreateScriptMenuItem, _exportMetaDataAsUpdateScriptMenuItem, null, 
																									  _syncRelationalModelDataMenuItem});
			// A catalog node gets only the two export items and no null slot, while its root adds
			// a further group after them. Both lists point at the same two item objects.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.Catalog, new List<BarItem> {_exportMetaDataAsCreateScriptMenuItem, _exportMetaDataAsUpdateScriptMenuItem});
			// The same item instance is referenced from many lists; the rename and remove items
			// here, for example, appear in most element sets. Any state set on one of these
			// objects, such as its caption or enabled flag, shows in every set that contains it,
			// because the lists hold references, not copies.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.DerivedModel, new List<BarItem> {_newRootDocumentMenuItem, null,
																									  _copyMenuItem, _pasteNormalMenuItem, _pasteFullMenuItem, _renameProjectElementMenuItem, null, 
																									  _removeProjectElementMenuItem, null,
																									  _runPluginMenu});
			// The derived-models root and a single derived model share the copy and paste items
			// and the plugin menu. Only the single model also gets rename and remove.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.DerivedModelsRoot, new List<BarItem> {_newDerivedModelMenuItem, null, _copyMenuItem, _pasteNormalMenuItem, _pasteFullMenuItem, 
																											null, 
																											_runPluginMenu});
			// Document field nodes get the go-to-source item along with remove. Embedded documents
			// on the next entry swap remove for collapse, so removal is not in their set.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.DocumentField, new List<BarItem> {_renameProjectElementMenuItem, _goToSourceElementMenuItem, null, 
																										_removeProjectElementMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.EmbeddedDocument, new List<BarItem> {_renameProjectElementMenuItem, _goToSourceElementMenuItem, null, 
																										 _collapseChildNodesMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.EmbeddedDocumentSubtype, new List<BarItem> {_renameProjectElementMenuItem, null, _removeProjectElementMenuItem, 
																												 null, _collapseChildNodesMenuItem});
			// This root set ends with the collapse item and the plugin menu, each behind a null.
			// The SP call, TVF call, typed list, typed view and value type roots use the same
			// tail.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.EntitiesRoot, new List<BarItem> {_newEntityDefinitionMenuItem, _newEntityThroughQMMenuItem, null, _copyMenuItem, null, 
																										_reverseEngineerEntityFromTableMenuItem, 
																										_reverseEngineerEntityFromViewMenuItem, null, _constructTargetPerEntityHierarchiesMenuItem, null, 
																										_autoCreateMissingForeignKeyFieldsMenuItem, null, _copyMenuItem, null, 
																										_collapseChildNodesMenuItem, null, 
																										_runPluginMenu});
			// The entity definition set is the largest in the table: 25 items split into nine
			// groups by eight null slots. The subtype entry further down reuses its hierarchy
			// group of create subtype, construct hierarchies, make subtype of, make abstract and
			// destroy hierarchy.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.EntityDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementMappingsMenuItem, _editProjectElementSettingsMenuItem, _editUniqueConstraintsMenuItem, null, 
																										   _copyMenuItem, _renameProjectElementMenuItem, _moveToGroupMenuItem, _setFieldOrderMenuItem, _setAllowedActionsMenu, null, 
																										   _goToSuperTypeMenuItem, null, 
																										   _newNormalRelationshipMenuItem, _newManyToManyRelationshipMenuItem, 
																										   _newTypedListBasedOnSelectedEntitiesMenuItem, null, 
																										   _addSelectedEntitiesToModelViewMenuItem, _addSelectedEntitiesToDerivedModelMenuItem, 
																										   null, _createSubTypeMenuItem, 
																										   _constructTargetPerEntityHierarchiesMenuItem, _makeEntitySubtypeOfMenuItem, _makeEntityAbstractMenuItem, _destroyHierarchyMenuItem, 
																										   null, _removeProjectElementMenuItem, 
																										   null, _collapseChildNodesMenuItem, 
																										   null, _runPluginMenu});
			// The entity field set is the only place the identifying-fields item appears, and it
			// sits alone in the last group after a null.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.EntityFieldDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementMappingsMenuItem, _editProjectElementSettingsMenuItem, null, _renameProjectElementMenuItem, 
																												null,_removeProjectElementMenuItem, 
																												null, _setSelectedFieldsAsIdentifyingFieldsMenuItem});
			// The entity, typed view and value type field roots share this two-item shape of edit
			// plus field order. The typed list fields root gets only the edit item.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.EntityFieldsRoot, new List<BarItem> {_editProjectElementMenuItem, _setFieldOrderMenuItem});
			// The entity model is the only node type whose set includes the specific-group
			// variants of both paste items, each placed right after its plain counterpart.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.EntityModel, new List<BarItem> {_copyMenuItem, _pasteNormalMenuItem, _pasteNormalSpecificGroupMenuItem, _pasteFullMenuItem, _pasteFullSpecificGroupMenuItem, null, 
																									 _constructTargetPerEntityHierarchiesMenuItem, null, 
																									 _syncRelationalModelDataMenuItem, null, 
																									_runPluginMenu});
			// Single-item sets like this one still get their own List instance, so each node type
			// can be changed independently later.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.ForfsRoot, new List<BarItem> {_editProjectElementMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.Forf, new List<BarItem> {_editProjectElementMenuItem, null, _renameProjectElementMenuItem, null, _removeProjectElementMenuItem});
			// Any node type left out of this table has no key. A lookup through the indexer would
			// throw KeyNotFoundException for it, while TryGetValue returns false.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.Framework, new List<BarItem> {_switchTargetFrameworkMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.Group, new List<BarItem> {_renameProjectElementMenuItem, null, _copyMenuItem, _pasteNormalMenuItem, 
																								 _pasteFullMenuItem, null, 
																								 _constructTargetPerEntityHierarchiesMenuItem, null, 
																								 _collapseChildNodesMenuItem, null, _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.MetaDataRoot, new List<BarItem> {_addMetaDataFromDatabaseMenuItem, null, _addMetaDataStorageForDatabaseMenuItem, null, 
																										_exportMetaDataAsCreateScriptMenuItem, _exportMetaDataAsUpdateScriptMenuItem, null, 
																										_syncRelationalModelDataMenuItem, null, 
																										_collapseChildNodesMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.ModelView, new List<BarItem> {_editProjectElementMenuItem, _renameProjectElementMenuItem, null, _removeProjectElementMenuItem, null, _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.ModelViewsRoot, new List<BarItem> {_newModelViewMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.Navigator, new List<BarItem> {_editProjectElementSettingsMenuItem, null, _renameProjectElementMenuItem, null, 
																										  _removeProjectElementMenuItem, null, _collapseChildNodesMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.NavigatorsRoot, new List<BarItem> {_collapseChildNodesMenuItem});
			// The project set is the only one holding the generate, validate, import, rescan and
			// project settings items. It puts the settings item last, after the plugin menu,
			// instead of ending with the plugin menu as the other element sets do.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.Project, new List<BarItem> {_generateSourceCodeMenuItem, null, _renameProjectElementMenuItem, null,
																									_validateMenuItem, _syncRelationalModelDataMenuItem, null, _importMenuItem,
																									_rescanTypeConvertersAndTypeImportsMenuItem, null,
																									_pasteNormalMenuItem, _pasteFullMenuItem, null, 
																									_collapseChildNodesMenuItem, null, _runPluginMenu,
																									null, _editProjectSettingsMenuItem});
			// The model-only and go-to-related-entity items appear in this set and in no other.
			// The relationships root on the next entry offers the two creation items it shares
			// with entity definitions, then collapse.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.Relationship, new List<BarItem> {_editProjectElementMenuItem, _makeRelationshipModelOnlyMenuItem, _goToRelatedEntityMenuItem, null, 
																										_removeProjectElementMenuItem, null, _collapseChildNodesMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.RelationshipsRoot, new List<BarItem> {_newNormalRelationshipMenuItem, _newManyToManyRelationshipMenuItem, null, _collapseChildNodesMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.RootDocument, new List<BarItem> {_editProjectElementMenuItem, _copyMenuItem, _renameProjectElementMenuItem, _goToSourceElementMenuItem, 
																										   null, _removeProjectElementMenuItem, 
																										   null, _collapseChildNodesMenuItem, 
																										   null, _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.SPCallDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementMappingsMenuItem, _editProjectElementSettingsMenuItem, 
																										   null, 
																										   _copyMenuItem, _renameProjectElementMenuItem, _moveToGroupMenuItem, null, 
																										   _removeProjectElementMenuItem, 
																										   null, _collapseChildNodesMenuItem, 
																										   null, _runPluginMenu});
			// SP and TVF call parameter roots, like the Forf and typed list field roots, each get
			// just the edit item.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.SPCallParametersRoot, new List<BarItem> {_editProjectElementMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.SPCallParameterDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementMappingsMenuItem, _editProjectElementSettingsMenuItem, null, 
																												 _renameProjectElementMenuItem});
			// The SP calls root leads with its one reverse-engineering item, followed by copy,
			// collapse and the plugin menu, each in its own null-separated group.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.SPCallsRoot, new List<BarItem> {_reverseEngineerSPCallFromStoredProcedureMenuItem, null, _copyMenuItem, null, 
																										_collapseChildNodesMenuItem, null, _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.Subtype, new List<BarItem> {_editProjectElementMenuItem, _goToSubTypeMenuItem, _renameProjectElementMenuItem, _moveToGroupMenuItem, 
																									  _addSelectedEntitiesToModelViewMenuItem, null, _createSubTypeMenuItem, 
																									  _constructTargetPerEntityHierarchiesMenuItem, _makeEntitySubtypeOfMenuItem, _makeEntityAbstractMenuItem, _destroyHierarchyMenuItem, 
																									  null, _removeProjectElementMenuItem, 
																									  null, _runPluginMenu});
			// TVF call definitions are the only nodes with the return element mappings item. They
			// share the select return element item with the two return element entries further
			// down.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TvfCallDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementMappingsMenuItem, _editTvfCallReturnElementMappingsMenuItem, _editProjectElementSettingsMenuItem, null, 
																											 _copyMenuItem, _renameProjectElementMenuItem, _moveToGroupMenuItem, _selectReturnElementMenuItem, null, 
																											 _removeProjectElementMenuItem, 
																											 null, _collapseChildNodesMenuItem, 
																											 null, _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TvfCallParametersRoot, new List<BarItem> {_editProjectElementMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TvfCallParameterDefinition,
													new List<BarItem> {
																_editProjectElementMenuItem, _editProjectElementMappingsMenuItem, 
																_editProjectElementSettingsMenuItem, null, _renameProjectElementMenuItem});
			// The return element node and its root get identical one-item lists, but as separate
			// List instances, so editing one list leaves the other unchanged.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TvfCallReturnElement, new List<BarItem> {_selectReturnElementMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TvfCallReturnElementRoot, new List<BarItem> {_selectReturnElementMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TvfCallsRoot, new List<BarItem> {_reverseEngineerTVFCallFromTVFMenuItem, null, _copyMenuItem, null, 
																										   _collapseChildNodesMenuItem, null, _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TypedListDefinition, new List<BarItem> {_editProjectElementMenuItem, _editTypedListRelationshipsMenuItem, _editProjectElementSettingsMenuItem, null, 
																											   _copyMenuItem, _renameProjectElementMenuItem, _moveToGroupMenuItem, null, 
																											   _removeProjectElementMenuItem, 
																											   null, _collapseChildNodesMenuItem, 
																											   null, _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TypedListFieldsRoot, new List<BarItem> {_editProjectElementMenuItem});
			// Typed list field definitions are the only nodes given the move up and move down
			// items, grouped between two null slots ahead of rename.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TypedListFieldDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementSettingsMenuItem, null, _moveUpMenuItem, _moveDownMenuItem, null, 
																												  _renameProjectElementMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TypedListsRoot, new List<BarItem> {_newTypedListDefinitionMenuItem, null, _copyMenuItem, null, 
																										   _collapseChildNodesMenuItem, null, 
																										   _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TypedViewDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementMappingsMenuItem, _editProjectElementSettingsMenuItem, null, 
																											  _copyMenuItem, _renameProjectElementMenuItem, _moveToGroupMenuItem, _setFieldOrderMenuItem, null, 
																											  _removeProjectElementMenuItem, 
																											  null, _collapseChildNodesMenuItem, 
																											  null, _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TypedViewFieldDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementMappingsMenuItem, _editProjectElementSettingsMenuItem, null, _renameProjectElementMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TypedViewFieldsRoot, new List<BarItem> {_editProjectElementMenuItem, _setFieldOrderMenuItem});
			// The typed views root opens with three reverse-engineering items, from table, view
			// and result set, in one group before copy.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.TypedViewsRoot, new List<BarItem> {_reverseEngineerTypedViewFromTableMenuItem, _reverseEngineerTypedViewFromViewMenuItem, 
																											 _reverseEngineerTypedViewFromResultSetMenuItem, null, _copyMenuItem, null, 
																											 _collapseChildNodesMenuItem, null, 
																											 _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.ValueTypeDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementSettingsMenuItem, null, 
																											 _copyMenuItem, _renameProjectElementMenuItem, _moveToGroupMenuItem, _setFieldOrderMenuItem, null, 
																											 _removeProjectElementMenuItem, 
																											 null, _collapseChildNodesMenuItem, 
																											 null, _runPluginMenu});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.ValueTypeFieldDefinition, new List<BarItem> {_editProjectElementMenuItem, _editProjectElementSettingsMenuItem, null, _renameProjectElementMenuItem, null, 
																												 _removeProjectElementMenuItem});
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.ValueTypeFieldsRoot, new List<BarItem> {_editProjectElementMenuItem, _setFieldOrderMenuItem});
			// This is the last entry. The value types root follows the same shape as the typed
			// lists root: creation item, copy, collapse and plugin menu, with a null between each.
			_contextMenuItemsPerNodeType.Add(ProjectExplorerNodeType.ValueTypesRoot, new List<BarItem> {_newValueTypeDefinitionMenuItem, null, _copyMenuItem, null, 
																										   _collapseChildNodesMenuItem, null, 
																										   _runPluginMenu});
		}

		#endregion

		#endregion
	}
}
