using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Controls
{
    /// <summary>
    /// UserControl which implements the selection of an entity for a typed list. 
    /// </summary>
    internal partial class TypedListEntitySelector : XtraUserControl
    {
        /// <summary>
        /// Set by BindData and only then listened to; most methods return early while it is null.
        /// </summary>
        private TypedListDefinition _editedTypedList;
        private readonly Dictionary<EntityDefinition, ListViewItem> _projectEntityToListViewItem;
        /// <summary>
        /// Items in this set are the only ones the user may keep selected. Items outside it are
        /// drawn dimmed, and a selection that lands on them is moved to the nearest item in the
        /// set.
        /// </summary>
        private readonly HashSet<ListViewItem> _enabledProjectEntityListViewItems;
        private ProjectController _controller;
        /// <summary>
        /// Index of the last selection this control made itself. It starts at -1, so the first
        /// bounce off a dimmed item compares against -1, never counts as moving up, and searches
        /// downward first.
        /// </summary>
        private int _previousIndexProjectEntityListView;

        /// <summary>
        /// Constructor
        /// </summary>
        public TypedListEntitySelector()
        {
            InitializeComponent();
            _projectEntityToListViewItem = new Dictionary<EntityDefinition, ListViewItem>();
            _enabledProjectEntityListViewItems = new HashSet<ListViewItem>();
            _previousIndexProjectEntityListView = -1;

            // Handlers are attached only when a controller exists. Dispose detaches the same
            // three, so the controller does not keep this control alive after it is closed.
            _controller = GuiStateSingleton.GetInstance().ProjectController;
            if(_controller != null)
            {
                _controller.EntityDefinitionChanged += _controller_EntityDefinitionChanged;
                _controller.EntityDefinitionAdded += _controller_EntityDefinitionAdded;
                _controller.EntityDefinitionRemoved += _controller_EntityDefinitionRemoved;
            }
            // Runs before BindData. No typed list exists yet, so its EnableDisableProjectEntities
            // call returns early and every item keeps the default color until BindData runs.
            FillProjectEntitiesList();			
        }



        /// <summary>
        /// Enum of IconIndex constants for the IconList. The values of the enum values are chosen to match the 
        /// imageindex in the iconlist
        /// </summary>
        internal enum IconIndex
        {
            /// <summary>Normal entity</summary>
            NormalEntity = 0,
            /// <summary>subtype</summary>
            SubType,
            /// <summary>supertype</summary>
            SuperType,
            /// <summary>Abstract subtype</summary>
            AbstractSubType,
            /// <summary>Abstract supertype</summary>
            AbstractSuperType
        }


        /// <summary>
        /// Binds the data of this control to the given entity entity and its elements, not reusable. 
        /// </summary>
        /// <param name="editedTypedList">The Typed List to edit.</param>
        internal void BindData(TypedListDefinition editedTypedList)
        {
            _editedTypedList = editedTypedList;
            if(_editedTypedList != null)
            {
                // Detached again in Dispose. Calling BindData twice would subscribe twice, so call
                // it once per control.
                _editedTypedList.TypedListChanged += _editedTypedList_TypedListChanged;
                // Filling the list in the constructor had no typed list to check against, so the
                // enabled and dimmed state is computed here.
                EnableDisableProjectEntities();
            }
            BindEntityAliases();
        }



        /// <summary>
        /// Fills the project entities list.
        /// </summary>
        private void FillProjectEntitiesList()
        {
            Project selectedProject = GuiStateSingleton.GetInstance().CurrentProject;
            if(selectedProject == null)
            {
                return;
            }

            // The map is cleared together with the list view so that every map entry always points
            // at an item that is still in the view.
            _projectEntityToListViewItem.Clear();
            _projectEntitiesListView.SuspendLayout();
            // Each BeginUpdate is paired with an EndUpdate below. EnableDisableProjectEntities
            // nests its own pair inside this one.
            _projectEntitiesListView.BeginUpdate();
            _projectEntitiesListView.Clear();
            foreach(EntityDefinition entity in selectedProject.GetAllEntities())
            {
                AddEntityToProjectListView(entity);
            }
            EnableDisableProjectEntities();
            _projectEntitiesListView.EndUpdate();
            _projectEntitiesListView.ResumeLayout();
        }



        /// <summary>
        /// Adds the given entity to the project listview
        /// </summary>
        /// <param name="entityToAdd">The entity to add.</param>
        private void AddEntityToProjectListView(EntityDefinition entityToAdd)
        {
            // The added-entity event may report an entity that is already listed; this check keeps
            // one item per entity.
            if(_projectEntityToListViewItem.ContainsKey(entityToAdd))
            {
                return;
            }

            int imageIndex = DetermineIconIndex(entityToAdd);
            ListViewItem entityItem = _projectEntitiesListView.Items.Add(entityToAdd.FullName, imageIndex);
            // The Tag holds the entity, so the selection can be turned back into an entity without
            // looking it up by name.
            entityItem.Tag = entityToAdd;
            _projectEntityToListViewItem.Add(entityToAdd, entityItem);
        }



        /// <summary>
        /// Adds the search selected entity to typed list.
        /// </summary>
        private void AddSelectedEntityToTypedList()
        {
            int selectedIndex;
            EntityDefinition selectedEntity = GetSelectedEntity(out selectedIndex);
            if(selectedEntity == null)
            {
                // nothing to do
                return;
            }

            // The alias starts as an empty string; the user can edit it later in the Alias column
            // of the grid.
            var entityAlias = new EntityAlias(selectedEntity, "");
            Action toDo = () => _editedTypedList.AddEntityAlias(entityAlias);
            BRINENOR.Tools.Algorithmia.Commands.Command<EntityDefinition>.DoNow(toDo, (Action)null, string.Format("Adding entity '{0}' to the typed list '{1}'", selectedEntity.FullName, _editedTypedList.FullName));
            // After adding, selection moves to the nearest enabled item, searching upward first,
            // so the user can keep adding entities.
            SelectNearestItemInProjectEntities(selectedIndex, true);
        }



        /// <summary>
        /// Gets the selected entity from the project entity list view.
        /// </summary>
        /// <param name="indexSelected">The index selected.</param>
        /// <returns></returns>
        private EntityDefinition GetSelectedEntity(out int indexSelected)
        {
            indexSelected = -1;
            if(_projectEntitiesListView.SelectedItems.Count <= 0)
            {
                // nothing selected here
                return null;
            }

            ListViewItem item = _projectEntitiesListView.SelectedItems[0];
            // MultiSelect is off, so index 0 is the only selection.
            indexSelected = _projectEntitiesListView.SelectedIndices[0];
            return (EntityDefinition)item.Tag;
        }



        /// <summary>
        /// Enables all entities in the entity list view.
        /// </summary>
        private void EnableAllEntitiesInProject()
        {
            // Enabling everything rebuilds the enabled set from scratch, so stale items from an
            // earlier state cannot remain in it.
            _enabledProjectEntityListViewItems.Clear();
            // enable all
            foreach(ListViewItem itemToChange in _projectEntitiesListView.Items)
            {
                itemToChange.ForeColor = _projectEntitiesListView.ForeColorToUse;
                _enabledProjectEntityListViewItems.Add(itemToChange);
            }
        }

        /// <summary>
        /// Disables all entities in the entity list view.
        /// </summary>
        private void DisableAllEntitiesInProject()
        {
            // Only the set is cleared here; EnableEntityInProjectList then adds back the items it
            // enables.
            _enabledProjectEntityListViewItems.Clear();
            // disable all
            foreach(ListViewItem itemToChange in _projectEntitiesListView.Items)
            {
                itemToChange.ForeColor = _projectEntitiesListView.DimmedColorToUse;
            }
        }



        /// <summary>
        /// Method to enable or disable entities in the project entities list, depending on the current selection.
        /// </summary>
        private void EnableDisableProjectEntities()
        {
            // With no project, no listed entities or no typed list, the colors are left unchanged.
            if((GuiStateSingleton.GetInstance().CurrentProject == null) || (_projectEntityToListViewItem.Count <= 0) || (_editedTypedList == null))
            {
                return;
            }

            _projectEntitiesListView.BeginUpdate();
            // An empty typed list can take any entity, so all entities are enabled. Otherwise only
            // the entities the project reports as addable are enabled.
            if(_editedTypedList.Vertices.Count() <= 0)
            {
                // no selection, enable all
                EnableAllEntitiesInProject();
            }
            else
            {
                // disable all. This creates so much flickering that we use begin/end update ops around this
                // piece of code.
                DisableAllEntitiesInProject();

                // ask controller for all entities which are addable for this field
                IEnumerable<EntityDefinition> addableEntities = GuiStateSingleton.GetInstance().CurrentProject.GetAllAddableEntitiesForTypedList(_editedTypedList);

                foreach(EntityDefinition addableEntity in addableEntities)
                {
                    EnableEntityInProjectList(addableEntity);
                }
            }

            _projectEntitiesListView.EndUpdate();
        }



        /// <summary>
        /// Enables the given entityToEnable in the project entity list.
        /// </summary>
        /// <param name="entityToEnable">The entity to enable.</param>
        private void EnableEntityInProjectList(EntityDefinition entityToEnable)
        {
            // Precondition: every entity that the project reports as addable has an item in the
            // map, because the indexer throws when the key is missing.
            ListViewItem itemToEnable = _projectEntityToListViewItem[entityToEnable];
            itemToEnable.ForeColor = _projectEntitiesListView.ForeColorToUse;
            if(!_enabledProjectEntityListViewItems.Contains(itemToEnable))
            {
                _enabledProjectEntityListViewItems.Add(itemToEnable);
            }
        }


        /// <summary>
        /// Scans from index-1 down to 0 and selects the first enabled item. Returns false when
        /// there is none, so the caller can try the other direction.
        /// </summary>
        private bool SelectNearestItemUp(int index, HashSet<ListViewItem> enabledItems)
        {
            bool toReturn = false;
            for(int i = (index - 1); i >= 0; i--)
            {
                ListViewItem newItem = _projectEntitiesListView.Items[i];
                if(enabledItems.Contains(newItem))
                {
                    // select this item
                    toReturn = true;
                    newItem.Focused = true;
                    newItem.Selected = true;
                    break;
                }
            }

            return toReturn;
        }


        /// <summary>
        /// Scans from index+1 to the last item. The item at index itself is never checked.
        /// </summary>
        private bool SelectNearestItemDown(int index, HashSet<ListViewItem> enabledItems)
        {
            bool toReturn = false;
            for(int i = (index + 1); i < _projectEntitiesListView.Items.Count; i++)
            {
                ListViewItem newItem = _projectEntitiesListView.Items[i];
                if(enabledItems.Contains(newItem))
                {
                    // select this item
                    toReturn = true;
                    newItem.Focused = true;
                    newItem.Selected = true;
                    break;
                }
            }

            return toReturn;
        }


        /// <summary>
        /// Selects the nearest item in project entities.
        /// </summary>
        /// <param name="index">The current index.</param>
        /// <param name="up">if set to <c>true</c> try to select items up first.</param>
        private void SelectNearestItemInProjectEntities(int index, bool up)
        {
            // The first direction is tried first; the opposite direction is tried only when the
            // first finds nothing. If the enabled set is empty, nothing is selected.
            if(up)
            {
                // first try to find an item up, otherwise try items down
                if(!SelectNearestItemUp(index, _enabledProjectEntityListViewItems))
                {
                    SelectNearestItemDown(index, _enabledProjectEntityListViewItems);
                }
            }
            else
            {
                if(!SelectNearestItemDown(index, _enabledProjectEntityListViewItems))
                {
                    SelectNearestItemUp(index, _enabledProjectEntityListViewItems);
                }
            }
            // Only a selection this method actually made is recorded as the previous index. If
            // nothing could be selected, the previous index is left unchanged.
            if(_projectEntitiesListView.SelectedIndices.Count > 0)
            {
                _previousIndexProjectEntityListView = _projectEntitiesListView.SelectedIndices[0];
            }
        }



        #region Class Methods

        /// <summary>
        /// Handles the typed list changed event.
        /// </summary>
        /// <param name="typeOfChange">The type of change.</param>
        private void HandleEditedTypedListChanged(TypedListChangeType typeOfChange)
        {
            switch(typeOfChange)
            {
                // Adding or removing an entity alias triggers a rebind and a recompute. Either can
                // change both the grid rows and which entities are addable.
                case TypedListChangeType.EntityAliasesSet:
                    BindEntityAliases();
                    EnableDisableProjectEntities();
                    break;
            }
        }



        /// <summary>
        /// Binds the entity alises to the data grid
        /// </summary>
        private void BindEntityAliases()
        {
            if(_editedTypedList == null)
            {
                return;
            }
            // The grid is bound to a copied list of the vertices, so later changes to the typed
            // list appear only after this method runs again.
            _entityAliasesBindingSource.DataSource = new BindingList<EntityAlias>(_editedTypedList.Vertices.ToList());
        }


        /// <summary>
        /// Handles the entity added to project event.
        /// </summary>
        /// <param name="addedEntity">The added entity.</param>
        private void HandleEntityAddedToProject(EntityDefinition addedEntity)
        {
            AddEntityToProjectListView(addedEntity);
            EnableDisableProjectEntities();
        }


        /// <summary>
        /// Handles the entity removed from project event.
        /// </summary>
        /// <param name="removedEntity">The removed entity.</param>
        private void HandleEntityRemovedFromProject(EntityDefinition removedEntity)
        {
            // GetValue returns null for an unknown key, so removing an entity that was never
            // listed does nothing.
            ListViewItem itemToRemove = _projectEntityToListViewItem.GetValue(removedEntity);
            if(itemToRemove != null)
            {
                // The item is removed from the view before the map, keeping the map from pointing
                // at an item that is no longer shown.
                itemToRemove.Remove();
                _projectEntityToListViewItem.Remove(removedEntity);
            }
        }


        /// <summary>
        /// Handles the entity definition changed event.
        /// </summary>
        /// <param name="changedEntity">The changed entity.</param>
        /// <param name="typeOfChange">The type of change.</param>
        private void HandleEntityDefinitionChanged(EntityDefinition changedEntity, GroupableModelElementChangeType typeOfChange)
        {
            // Changes to entities that have no item in the list are ignored.
            ListViewItem itemToChange = _projectEntityToListViewItem.GetValue(changedEntity);
            if(itemToChange == null)
            {
                return;
            }

            switch(typeOfChange)
            {
                case GroupableModelElementChangeType.Name:
                case GroupableModelElementChangeType.Rename:
                    itemToChange.Text = changedEntity.FullName;
                    break;
                // Only inheritance-related changes can alter the icon, so only they recompute it.
                case GroupableModelElementChangeType.InheritanceHierarchy:
                case GroupableModelElementChangeType.IsAbstract:
                case GroupableModelElementChangeType.InheritanceType:
                    // determine icon and change it.
                    itemToChange.ImageIndex = DetermineIconIndex(changedEntity);
                    break;
            }
        }


        /// <summary>
        /// Determines the index of the icon based on the inheritance situation of the entity
        /// </summary>
        /// <param name="entity">Entity to determine the image index for</param>
        /// <returns>The proper icon index for the proper display of the entity</returns>
        private static int DetermineIconIndex(EntityDefinition entity)
        {
            int toReturn;

            // The result is an index into the image list, whose order matches IconIndex. For
            // example, an abstract entity that is a subtype gets AbstractSubType, which is 3, the
            // fourth icon.
            switch(entity.InheritanceType)
            {
                case InheritanceHierarchyType.None:
                    // no inheritance
                    toReturn = (int)IconIndex.NormalEntity;
                    break;
                // Any hierarchy type other than None is handled as part of a hierarchy; IsSubType
                // and IsAbstract together pick one of four icons.
                default: // TPH and TPT are allowed
                    // entity is in a hierarchy. Check sub or super type
                    if(entity.IsSubType)
                    {
                        toReturn = entity.IsAbstract ? (int)IconIndex.AbstractSubType : (int)IconIndex.SubType;
                    }
                    else
                    {
                        toReturn = entity.IsAbstract ? (int)IconIndex.AbstractSuperType : (int)IconIndex.SuperType;
                    }
                    break;
            }
            return toReturn;
        }



        /// <summary>
        /// Handles the project entities listview selectedIndexChanged event.
        /// </summary>
        private void HandleProjectEntitiesSelectedIndexChanged()
        {
            if(_projectEntitiesListView.SelectedItems.Count > 0)
            {
                // item is selected, check if it's an enabled or disabled item.
                ListViewItem item = _projectEntitiesListView.SelectedItems[0];
                int selectedIndex = _projectEntitiesListView.SelectedIndices[0];
                // A dimmed item cannot stay selected. It is deselected, and the nearest enabled
                // item is chosen instead, looking first in the direction the user was moving.
                // Example: the previous index was 5 and the user clicked 3, so 3 < 5 and the
                // search goes upward first.
                if(!_enabledProjectEntityListViewItems.Contains(item))
                {
                    // disable selection on this item, and select nearest item down
                    item.Focused = false;
                    item.Selected = false;
                    // With no enabled items the selection is simply dropped, and the add button is
                    // then disabled below.
                    if(_enabledProjectEntityListViewItems.Count > 0)
                    {
                        SelectNearestItemInProjectEntities(selectedIndex, (selectedIndex < _previousIndexProjectEntityListView));
                    }
                }
            }
            // The add button follows the final selection, after any bounce away from a dimmed
            // item.
            _addEntityButton.Enabled = _projectEntitiesListView.SelectedItems.Count > 0;
        }



        /// <summary>
        /// Handles the remove entity-alias button being clicked.
        /// </summary>
        private void HandleRemoveEntityAliasButtonClicked()
        {
            if(_entityAliasesGridView == null)
            {
                return;
            }

            // remove the entity-alias on the currently selected row
            if(_entityAliasesGridView.FocusedRowHandle < 0)
            {
                // nothing selected
                return;
            }

            var selectedRow = (EntityAlias)_entityAliasesGridView.GetFocusedRow();
            if(selectedRow != null)
            {
                // The grid is not updated here directly. It is rebound when the typed list raises
                // its element-removed change.
                _editedTypedList.Remove(selectedRow);
            }
        }
        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
                if(_controller != null)
                {
                    _controller.EntityDefinitionChanged -= _controller_EntityDefinitionChanged;
                    _controller.EntityDefinitionAdded -= _controller_EntityDefinitionAdded;
                    _controller.EntityDefinitionRemoved -= _controller_EntityDefinitionRemoved;
                }
                if(_editedTypedList != null)
                {
                	_editedTypedList.TypedListChanged -= _editedTypedList_TypedListChanged;
                }
            }
            base.Dispose(disposing);
        }

        private void _controller_EntityDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e)
        {
            HandleEntityRemovedFromProject(e.InvolvedElement);
        }

        private void _controller_EntityDefinitionAdded(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e)
        {
            HandleEntityAddedToProject(e.InvolvedElement);
        }

        private void _controller_EntityDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
        {
            HandleEntityDefinitionChanged((EntityDefinition)e.InvolvedElement, e.TypeOfChange);
        }

        private void _projectEntitiesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            HandleProjectEntitiesSelectedIndexChanged();
        }

        private void _editedTypedList_TypedListChanged(object sender, ElementChangedEventArgs<TypedListChangeType, TypedListDefinition> e)
        {
            HandleEditedTypedListChanged(e.TypeOfChange);
        }

        private void _addEntityButton_Click(object sender, EventArgs e)
        {
            AddSelectedEntityToTypedList();
        }

        private void _removeEntityButton_Click(object sender, EventArgs e)
        {
            HandleRemoveEntityAliasButtonClicked();
        }

        private void _entityAliasesGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // The remove button is enabled only while the grid has a selected row.
            _removeEntityButton.Enabled = (_entityAliasesGridView != null) && (_entityAliasesGridView.SelectedRowsCount > 0);
        }

        private void _projectEntitiesListView_DoubleClick(object sender, EventArgs e)
        {
            AddSelectedEntityToTypedList();
        }

        private void _projectEntitiesListView_RequiresRepaint(object sender, EventArgs e)
        {
            // The list view asks for a repaint, for example after its colors were reset;
            // recomputing restores the dimmed and enabled colors.
            EnableDisableProjectEntities();
        }
    }
}
