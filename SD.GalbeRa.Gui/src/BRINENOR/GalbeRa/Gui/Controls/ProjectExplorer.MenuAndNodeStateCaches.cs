/*
 * Builds the project explorer's menu command caches and saves and restores the tree's expand and
 * select state across a reset. BuildPluginMenuItemCache and BuildAvailableActionMenuItemCache
 * create bar buttons keyed by plugin id and by action-combination index.
 * BuildActionPerBarItemCache maps each context-menu item to a delegate that acts on the current
 * selection, mostly through the GuiController held by GuiStateSingleton. Before a reset,
 * CacheNodeStateForPostReset and CacheSelectStateForPostReset record the full paths of expanded
 * and selected nodes. During project visualization, ApplyCachedStatesToNode replays that state by
 * path, and ExpandTreeToDefaultView opens the project, entity model, group and derived model
 * nodes; matching by path rather than by node object lets state carry over to nodes created anew.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Internal;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.GeneratorCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.VSNetIntegrationSupport;
using ProjectExplorerNodeType = SD.GalbeRa.Gui.Classes.ProjectExplorerNodeType;
using TreeListNode = DevExpress.XtraTreeList.Nodes.TreeListNode;

namespace SD.GalbeRa.Gui.Controls;

/// <summary>
///     Control which shows the project tree and exposes commands to interact with the project and the underlying entity model.
///     It has drag &amp; drop support. The controlling GuiController is in the GuiStateSingleton singleton, so the explorer
///     doesn't require a controller object to be passed to the constructor.
/// </summary>
public partial class ProjectExplorer : XtraUserControl
{
    /// <summary>
    /// Keeps one button per loaded plugin, keyed by the plugin's Id, with the plugin's ToString()
    /// as caption and the Id in Tag. The dictionary is created lazily and kept across calls, so
    /// buttons made earlier are reused and entries for plugins no longer in LoadedPluginStore stay
    /// in it.
    /// </summary>
    private void BuildPluginMenuItemCache()
    {
        // Only the menu's links are dropped here; the BarItem objects themselves survive in the
        // dictionary.
        _runPluginMenu.ItemLinks.Clear();
        if(_pluginCommandPerPluginId == null)
        {
            _pluginCommandPerPluginId = new Dictionary<Guid, BarItem>();
        }
        foreach(var kvp in CoreStateSingleton.GetInstance().LoadedPluginStore)
        {
            // Without this guard a second call would make Add throw for a plugin id that is
            // already cached; with it, a rebuild only adds buttons for newly loaded plugins.
            if(!_pluginCommandPerPluginId.ContainsKey(kvp.Key.Id))
            {
                var command = new BarButtonItem(_mainBarManager, kvp.Key.ToString()) {Tag = kvp.Key.Id};
                _pluginCommandPerPluginId.Add(kvp.Key.Id, command);
            }
        }
    }


    /// <summary>
    /// Creates one button per label, keyed by the label's list index. The lazy null check only
    /// covers the dictionary itself: Add throws on key 0 if the dictionary already holds entries,
    /// so this must run once per dictionary instance.
    /// </summary>
    private void BuildAvailableActionMenuItemCache()
    {
        if(_actionCommandPerActionId == null)
        {
            _actionCommandPerActionId = new Dictionary<int, BarItem>();
        }
        var menuLabels = new List<string>
                         {
                             "Create / Retrieve / Update / Delete", "Create / Retrieve / Update", "Create / Retrieve", "Create / Retrieve / Delete", "Retrieve",
                             "Retrieve / Update", "Retrieve / Update / Delete", "Retrieve / Delete"
                         };
        for(var i = 0; i < menuLabels.Count; i++)
        {
            // The Tag is the index cast to ActionCombinationType, so the label order must follow
            // the enum's numeric values: index 4, "Retrieve", is tagged (ActionCombinationType)4,
            // and reordering the list silently pairs labels with the wrong combination.
            _actionCommandPerActionId.Add(i, new BarButtonItem(_mainBarManager, menuLabels[i]) {Tag = (ActionCombinationType) i});
        }
    }


    /// <summary>
    ///     Build cache. If large project, the time to execute will get longer. However, when caches are recreated, no new events are created, so memory
    ///     could be conserved.
    /// </summary>
    private void BuildActionPerBarItemCache()
    {
        // A fresh dictionary replaces the previous one on every call, and indexer assignment
        // overwrites rather than throws, so rebuilding is repeatable. Each lambda reads the
        // selection when it is invoked, not when the cache is built.
        _actionPerBarItem = new Dictionary<BarItem, Action>();
        _actionPerBarItem[_addMetaDataStorageForDatabaseMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformAddMetaAndMappingDataStorageForDatabaseAction();
        _actionPerBarItem[_addMetaDataFromDatabaseMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformAddMetaDataFromDatabaseAction();
        // The selected nodes' represented objects are cast to EntityDefinition; Cast throws
        // InvalidCastException when enumerated if any selected node holds something else, so this
        // item depends on the selection holding only entities.
        _actionPerBarItem[_addSelectedEntitiesToModelViewMenuItem] =
            () => GuiStateSingleton.GetInstance().GuiController.PerformAddSelectedEntitiesToModelViewAction(GetSelectedElements().Select(t => t.RepresentedObject)
                                                                                                                                   .Cast<EntityDefinition>());
        _actionPerBarItem[_addSelectedEntitiesToDerivedModelMenuItem] =
            () => GuiStateSingleton.GetInstance().GuiController.PerformAddSelectedEntitiesToDerivedModelAction(GetSelectedElements().Select(t => t.RepresentedObject)
                                                                                                                                      .Cast<EntityDefinition>());
        _actionPerBarItem[_autoCreateMissingForeignKeyFieldsMenuItem] = () => HandleAutoCreateMissingForeignKeyFieldsCommand();
        _actionPerBarItem[_collapseChildNodesMenuItem] = () => _mainTreeView.CollapseChildrenOfSelectedNodes();
        _actionPerBarItem[_constructTargetPerEntityHierarchiesMenuItem] = () => HandleConstructTargetPerEntityHierarchiesCommand();
        _actionPerBarItem[_copyMenuItem] = () => HandleCopyNodesCommand();
        _actionPerBarItem[_createSubTypeMenuItem] = () => HandleCreateSubTypeCommand();
        // Same pattern as above: the selection is passed lazily as EntityDefinition, which the
        // controller enumerates.
        _actionPerBarItem[_destroyHierarchyMenuItem] =
            () => GuiStateSingleton.GetInstance().GuiController
                                    .PerformDestroyHierarchyAction(GetSelectedElements().Select(t => t.RepresentedObject).Cast<EntityDefinition>());
        _actionPerBarItem[_editProjectElementMenuItem] = () => HandleEditProjectElementCommand();
        _actionPerBarItem[_editProjectElementMappingsMenuItem] = () => HandleEditProjectElementMappingsCommand();
        _actionPerBarItem[_editTvfCallReturnElementMappingsMenuItem] = () => HandleEditTvfCallReturnElementMappingsCommand();
        _actionPerBarItem[_editTypedListRelationshipsMenuItem] = () => HandleEditTypedListRelationshipsCommand();
        _actionPerBarItem[_editUniqueConstraintsMenuItem] = () => HandleEditUniqueConstraintsCommand();
        _actionPerBarItem[_editProjectElementSettingsMenuItem] = () => HandleEditProjectElementSettingsCommand();
        _actionPerBarItem[_editProjectSettingsMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.OpenProjectSettingsInEditor();
        // One handler serves both export items; false produces the create script and true the
        // update script.
        _actionPerBarItem[_exportMetaDataAsCreateScriptMenuItem] = () => HandleExportMetaDataAsDDLSQL(false);
        _actionPerBarItem[_exportMetaDataAsUpdateScriptMenuItem] = () => HandleExportMetaDataAsDDLSQL(true);
        _actionPerBarItem[_importMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformImportDataAction();
        _actionPerBarItem[_generateSourceCodeMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformGenerateSourceCodeAction();
        _actionPerBarItem[_goToRelatedEntityMenuItem] = () => HandleGotoRelatedEntityCommand();
        // The flag picks the direction: false navigates to the sub type, true (next line) to the
        // super type.
        _actionPerBarItem[_goToSubTypeMenuItem] = () => HandleGotoSuperSubTypeCommand(false);
        _actionPerBarItem[_goToSuperTypeMenuItem] = () => HandleGotoSuperSubTypeCommand(true);
        _actionPerBarItem[_goToReturnElementMenuItem] = () => HandleGotoReturnElementCommand();
        _actionPerBarItem[_goToSourceElementMenuItem] = () => HandleGoToSourceElementMenuItem();
        _actionPerBarItem[_makeEntityAbstractMenuItem] =
            () => GuiStateSingleton.GetInstance().GuiController
                                    .PerformMakeEntitiesAbstractAction(GetSelectedElements().Select(t => t.RepresentedObject).Cast<EntityDefinition>());
        _actionPerBarItem[_makeEntitySubtypeOfMenuItem] =
            () => GuiStateSingleton.GetInstance().GuiController
                                    .PerformMakeEntitiesSubtypeOfAction(GetSelectedElements().Select(t => t.RepresentedObject).Cast<EntityDefinition>());
        // Here the selection is cast to RelationshipEdge rather than EntityDefinition, so only
        // relationship nodes may be selected.
        _actionPerBarItem[_makeRelationshipModelOnlyMenuItem] =
            () => GuiStateSingleton.GetInstance().GuiController
                                    .PerformMakeRelationshipsModelOnlyAction(GetSelectedElements().Select(t => t.RepresentedObject).Cast<RelationshipEdge>());
        // false moves the element down, true (the up item below) moves it up within its container.
        _actionPerBarItem[_moveDownMenuItem] = () => HandleMoveProjectElementUpDownInItsContainerCommand(false);
        // Elements are cast to IGroupableElement, so any selected element not implementing it
        // makes the cast throw.
        _actionPerBarItem[_moveToGroupMenuItem] =
            () => GuiStateSingleton.GetInstance().GuiController
                                    .PerformMoveElementsToGroupAction(GetSelectedElements().Select(t => t.RepresentedObject).Cast<IGroupableElement>());
        _actionPerBarItem[_moveUpMenuItem] = () => HandleMoveProjectElementUpDownInItsContainerCommand(true);
        _actionPerBarItem[_newDerivedModelMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformCreateNewDerivedModelAction();
        // Entities, typed lists and value types are created in the group of the selected items' parent element. With no such
        // parent, the empty group name is passed.
        _actionPerBarItem[_newEntityDefinitionMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformCreateNewEntityAction(GetGroupNameOfParentElementOfSelectedItems(), null, true);
        _actionPerBarItem[_newEntityThroughQMMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.ShowQuickModelEditor();
        _actionPerBarItem[_newModelViewMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformCreateNewModelViewAction();
        // true creates a normal relationship, false (next line) a many-to-many relationship.
        _actionPerBarItem[_newNormalRelationshipMenuItem] = () => HandleNewRelationshipCommand(true);
        _actionPerBarItem[_newManyToManyRelationshipMenuItem] = () => HandleNewRelationshipCommand(false);
        _actionPerBarItem[_newRootDocumentMenuItem] = () => HandleNewRootDocumentCommand();
        _actionPerBarItem[_newTypedListBasedOnSelectedEntitiesMenuItem] = () => HandleNewTypedListBasedOnSelectedEntities();
        _actionPerBarItem[_newTypedListDefinitionMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformCreateNewTypedListAction(GetGroupNameOfParentElementOfSelectedItems());
        _actionPerBarItem[_newValueTypeDefinitionMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformCreateNewValueTypeAction(GetGroupNameOfParentElementOfSelectedItems());
        // The first flag chooses full over normal paste, the second whether a specific group is
        // targeted; the four items cover all four combinations.
        _actionPerBarItem[_pasteNormalMenuItem] = () => HandlePasteNodesCommand(false, false);
        _actionPerBarItem[_pasteNormalSpecificGroupMenuItem] = () => HandlePasteNodesCommand(false, true);
        _actionPerBarItem[_pasteFullMenuItem] = () => HandlePasteNodesCommand(true, false);
        _actionPerBarItem[_pasteFullSpecificGroupMenuItem] = () => HandlePasteNodesCommand(true, true);
        _actionPerBarItem[_removeProjectElementMenuItem] = () => HandleRemoveProjectElementCommand();
        _actionPerBarItem[_renameProjectElementMenuItem] = () => HandleRenameProjectElementCommand();
        _actionPerBarItem[_rescanTypeConvertersAndTypeImportsMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformRescanTypeConvertersAndTypeImportFilesAction();
        _actionPerBarItem[_reverseEngineerEntityFromTableMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformReverseEngineerEntitiesFromTablesAction();
        _actionPerBarItem[_reverseEngineerEntityFromViewMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformReverseEngineerEntitiesFromViewsAction();
        _actionPerBarItem[_reverseEngineerSPCallFromStoredProcedureMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformReverseEngineerSPCallsFromTargetsAction("");
        // The three typed-view items share one controller call and differ only in the target
        // element type: table, view or stored procedure resultset.
        _actionPerBarItem[_reverseEngineerTypedViewFromTableMenuItem] = () =>
                                                                        GuiStateSingleton.GetInstance().GuiController
                                                                                          .PerformReverseEngineerTypedViewsFromTargetsAction(ProjectElementMapTargetElementType.Table, "");
        _actionPerBarItem[_reverseEngineerTypedViewFromViewMenuItem] = () =>
                                                                      GuiStateSingleton.GetInstance().GuiController
                                                                                        .PerformReverseEngineerTypedViewsFromTargetsAction(ProjectElementMapTargetElementType.View, "");
        _actionPerBarItem[_reverseEngineerTypedViewFromResultSetMenuItem] = () =>
                                                                           GuiStateSingleton.GetInstance().GuiController
                                                                                             .PerformReverseEngineerTypedViewsFromTargetsAction(ProjectElementMapTargetElementType.StoredProcedureResultset,
                                                                                                                    "");
        _actionPerBarItem[_reverseEngineerTVFCallFromTVFMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformReverseEngineerTvfCallsFromTargetsAction("");
        _actionPerBarItem[_selectReturnElementMenuItem] = () => HandleSelectReturnElementForSelectedTvfCallCommand();
        _actionPerBarItem[_setFieldOrderMenuItem] = () => HandleSetFieldOrderCommand();
        _actionPerBarItem[_setSelectedFieldsAsIdentifyingFieldsMenuItem] = () => HandleSetSelectedFieldsAsIdentifyinFieldsOfEntity();
        _actionPerBarItem[_switchTargetFrameworkMenuItem] = () => HandleSwitchTargetFrameworkCommand();
        _actionPerBarItem[_syncRelationalModelDataMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.OpenSyncRelationalModelDataTab();
        _actionPerBarItem[_validateMenuItem] = () => GuiStateSingleton.GetInstance().GuiController.PerformProjectValidationAction(true);
    }


    /// <summary>
    /// Uses only the first selected element; with nothing selected it returns without action. That
    /// element is cast to EntityDefinition, so the first selected node must represent an entity.
    /// The new entity is created in the selected entity's group, with the selected entity passed as
    /// the second argument.
    /// </summary>
    private void HandleCreateSubTypeCommand()
    {
        var teNode = GetSelectedElements().FirstOrDefault();

        if(teNode == null)
        {
            return;
        }

        var selectedEntityDefinition = (EntityDefinition) teNode.RepresentedObject;
        GuiStateSingleton.GetInstance().GuiController
                          .PerformCreateNewEntityAction(selectedEntityDefinition.GroupName, selectedEntityDefinition, true);
    }


    /// <summary>
    /// Matches nodes by the object they represent, via the HashSet, not by path. Only the nodes in
    /// nodesToCheck are examined, without descending into their children.
    /// </summary>
    private void SelectPreviouslySelectedNodes(HashSet<object> representedObjectsOfPreviousSelectedNodes, List<TreeListNode> nodesToCheck)
    {
        foreach(var aNode in nodesToCheck)
        {
            // Nodes whose Tag is not a TagEntry<ProjectExplorerNodeType>, or whose represented
            // object is null, are skipped.
            if(aNode.Tag is TagEntry<ProjectExplorerNodeType> tag && tag.RepresentedObject != null && representedObjectsOfPreviousSelectedNodes.Contains(tag.RepresentedObject))
            {
                _mainTreeView.SelectIfNecessary(aNode, false);
            }
        }
    }


    // recursive. 
    private void CacheNodeStateForPostReset(TreeListNode treeNode)
    {
        if(treeNode == null)
        {
            return;
        }

        // A childless node cannot show as expanded, so storing it would only add paths that
        // ApplyCachedStatesToNode never needs.
        if(!treeNode.Expanded || treeNode.Nodes.Count <= 0)
        {
            return;
        }

        _expandedNodesAtResetCache.Add(treeNode.GetFullNodePath());
        foreach(TreeListNode childNode in treeNode.Nodes)
        {
            CacheNodeStateForPostReset(childNode);
        }
    }


    /// <summary>
    /// Adds the full path of each selected node to the selection cache; nothing is cleared here, so
    /// any earlier contents of the cache remain.
    /// </summary>
    private void CacheSelectStateForPostReset()
    {
        foreach(TreeListNode selectedNode in _mainTreeView.Selection)
        {
            _selectedNodesAtResetCache.Add(selectedNode.GetFullNodePath());
        }
    }


    /// <summary>
    /// Replays cached state only while visualization is in progress and this is not the run after a
    /// project load; otherwise it does nothing. The node is selected if its path was cached, and it
    /// recurses only into nodes it expands, mirroring how the expand cache was filled. Example:
    /// with A and A/B expanded and A/B/C selected, the cache holds A and A/B plus selected A/B/C;
    /// applying to A expands A, then B, then selects C. Had A been collapsed, C would not be
    /// reached and stays unselected.
    /// </summary>
    private void ApplyCachedStatesToNode(TreeListNode currentNode)
    {
        if(!_projectVisualizationInProgress || _visualizeProjectRanAfterLoad || currentNode == null)
        {
            return;
        }

        var nodePath = currentNode.GetFullNodePath();
        if(_selectedNodesAtResetCache.Contains(nodePath))
        {
            _mainTreeView.Selection.Add(currentNode);
        }

        // Children of a node not in the expand cache are never visited, so selections beneath it
        // are not restored.
        if(!_expandedNodesAtResetCache.Contains(nodePath))
        {
            return;
        }

        currentNode.Expanded = true;

        foreach(TreeListNode childNode in currentNode.Nodes)
        {
            ApplyCachedStatesToNode(childNode);
        }
    }


    /// <summary>
    /// Returns early without a controller, a controlled project, an ongoing visualization, or the
    /// project and entity model nodes. Otherwise it always expands the project and entity model
    /// nodes and the derived models root when it has children; group nodes depend on the condition
    /// below.
    /// </summary>
    private void ExpandTreeToDefaultView()
    {
        if(_controller == null || _controller.ControlledProject == null || !_projectVisualizationInProgress || _projectNode == null || _entityModelNode == null)
        {
            return;
        }

        _projectNode.Expanded = true;
        _entityModelNode.Expanded = true;

        // This reduces to "not the run after load, or the ExpandGroupNodesOnProjectLoad preference
        // is set". After a load with the preference off, the group nodes keep their state; in
        // every other case all group roots are expanded.
        if(!_visualizeProjectRanAfterLoad || _visualizeProjectRanAfterLoad && GuiStateSingleton.GetInstance().Preferences.ExpandGroupNodesOnProjectLoad)
        {
            foreach(var tree in _groupNameToGroupTreeRoots.Values)
            {
                tree.GroupNode.Expanded = true;
            }
        }

        // An empty derived models root is left as it is, since expanding a node without children
        // shows nothing.
        if(_derivedModelsRootNode != null && _derivedModelsRootNode.Nodes.Any())
        {
            _derivedModelsRootNode.Expanded = true;
        }
    }
}
