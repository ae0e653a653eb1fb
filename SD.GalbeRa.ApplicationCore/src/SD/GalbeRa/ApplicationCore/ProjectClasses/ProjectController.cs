using System;
using System.ComponentModel;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// Class which controls a project. Is responsible for knowing when a project element's property has been changed and thus needs re-generation of the entity code, for example.
	/// This is done by binding events with all elements present in the project: a property has been changed -> indicate that generated code should be redone, per element (if a single element is changed, we don't need to generate all of the code, just those parts directly influenced by that change).
	/// </summary>
	public class ProjectController
	{
		#region Class Member Declarations
		private Project _controlledProject;
		private UserConfiguration _preferences;
		#endregion

		#region Events

		/// <summary>
		/// Occurs when a TypedView is added to the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<TypedViews.TypedViewDefinition>> TypedViewDefinitionAdded;
		/// <summary>
		/// Occurs when a TypedView is removed from the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<TypedViews.TypedViewDefinition>> TypedViewDefinitionRemoved;
		/// <summary>
		/// Occurs when a SP call def is added to the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<StoredProcedureCalls.SPCallDefinition>> SPCallDefinitionAdded;
		/// <summary>
		/// Occurs when a SP call def is removed from the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<StoredProcedureCalls.SPCallDefinition>> SPCallDefinitionRemoved;
		/// <summary>
		/// Occurs when a TVF call def is added to the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<TvfCalls.TvfCallDefinition>> TvfCallDefinitionAdded;
		/// <summary>
		/// Occurs when a TVF call def is removed from the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<TvfCalls.TvfCallDefinition>> TvfCallDefinitionRemoved;
		/// <summary>
		/// Occurs when a ValueTypeDefinition is added to the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.ValueTypeDefinition>> ValueTypeDefinitionAdded;
		/// <summary>
		/// Occurs when a ValueTypeDefinition is removed from the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.ValueTypeDefinition>> ValueTypeDefinitionRemoved;
		/// <summary>
		/// Occurs when an EntityDefinition is added to the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.EntityDefinition>> EntityDefinitionAdded;
		/// <summary>
		/// Occurs when an EntityDefinition is removed from the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.EntityDefinition>> EntityDefinitionRemoved;
		/// <summary>
		/// Occurs when a TypedList is added to the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.TypedLists.TypedListDefinition>> TypedListDefinitionAdded;
		/// <summary>
		/// Occurs when a TypedList is removed from the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.TypedLists.TypedListDefinition>> TypedListDefinitionRemoved;
		/// <summary>
		/// Occurs when a Relationship is added to the project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.RelationshipEdge>> RelationshipAdded;
		/// <summary>
		/// Occurs when a Relationship is removed from the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.RelationshipEdge>> RelationshipRemoved;
		/// <summary>
		/// Occurs when a relationship is changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, EntityModel.RelationshipEdge>> RelationshipChanged;
		/// <summary>
		/// Occurs when a TypedView is changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>> TypedViewDefinitionChanged;
		/// <summary>
		/// Occurs when a SP call definition is changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>> SPCallDefinitionChanged;
		/// <summary>
		/// Occurs when a TVF call definition is changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>> TvfCallDefinitionChanged;
		/// <summary>
		/// Occurs when a ValueTypeDefinition is changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>> ValueTypeDefinitionChanged;
		/// <summary>
		/// Occurs when an EntityDefinition is changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>> EntityDefinitionChanged;
		/// <summary>
		/// Occurs when a TypedList is changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<TypedListChangeType, EntityModel.TypedLists.TypedListDefinition>> TypedListDefinitionChanged;
		/// <summary>
		/// Occurs when the group names found in the model are invalidated. Those need re-loading.
		/// </summary>
		public event EventHandler GroupNamesInvalidated;
		/// <summary>
		/// Occurs when an element's settings are changed
		/// </summary>
		public event EventHandler ElementSettingsChanged;
		/// <summary>
		/// Occurs when an inheritance edge is added to the inheritance hierarchies graph
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>> InheritanceEdgeAdded;
		/// <summary>
		/// Occurs when an inheritance edge is removed from the inheritance hierarchies graph
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>> InheritanceEdgeRemoved;
		/// <summary>
		/// Occurs when an inheritance edge is being added to the inheritance hierarchies graph
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>> InheritanceEdgeAdding;
		/// <summary>
		/// Occurs when an inheritance edge is being removed from the inheritance hierarchies graph
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>> InheritanceEdgeRemoving;

		/// <summary>
		/// Occurs when the project was changed
		/// </summary>
		public event EventHandler ProjectChanged;
		/// <summary>
		/// Occurs when the meta data was changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<MetaDataChangeType, MetaData.DatabaseMetaData>> MetaDataChanged;
		/// <summary>
		/// Occurs when the mapping data was changed.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<MappingDataChangeType, Mapping.DatabaseMappingData>> MappingDataChanged;
		/// <summary>
		/// Occurs when a contained element (a table, a table field, a view etc.) was changed.
		/// </summary>
		public event EventHandler<Core.EventArguments.ContainedElementActionEventArgs> MetaDataElementChanged;
		/// <summary>
		/// Occurs when a contained element (a table, a table field, a view etc.) was added.
		/// </summary>
		public event EventHandler<Core.EventArguments.ContainedElementActionEventArgs> MetaDataElementAdded;
		/// <summary>
		/// Occurs when a contained element (a table, a table field, a view etc.) was removed.
		/// </summary>
		public event EventHandler<Core.EventArguments.ContainedElementActionEventArgs> MetaDataElementRemoved;
		/// <summary>
		/// Occurs when a mapping between a groupable model element and a database object has been added to the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<Mapping.GroupableModelElementMapping>> GroupableModelElementMappingAdded;
		/// <summary>
		/// Occurs when a mapping between a groupable model element and a database object has been removed from the mapping data contained by the controlled project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<Mapping.GroupableModelElementMapping>> GroupableModelElementMappingRemoved;
		/// <summary>
		/// Occurs when one of the GroupableModelElementMapping instances has changed, one of its properties have been changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementMappingChangeType, Mapping.GroupableModelElementMapping>> GroupableModelElementMappingChanged;
		/// <summary>
		/// Occurs when the mapping targets have been invalidated, if a table/view/procedure/function is created or deleted or if the metadata changed. Reloading all available targets is necessary.
		/// </summary>
		public event EventHandler<ContainerEventArgs<string>> GroupableModelElementMappingTargetSetInvalidated;
		/// <summary>
		/// Occurs when the set of sequences (of a driver) is invalidated. Creation/updating/deletion can happen without fully invalidating all known mapping targets.
		/// </summary>
		public event EventHandler<ContainerEventArgs<string>> SequenceSetInvalidated;
		/// <summary>
		/// Occurs when the type shortcuts defined in a project have been invalidated
		/// </summary>
		public event EventHandler TypeShortcutsInvalidated;
		/// <summary>
		/// Occurs when the target framework of the project was changed.
		/// </summary>
		public event EventHandler TargetFrameworkChanged;
		/// <summary>
		/// Occurs when the defaults per target element were changed
		/// </summary>
		public event EventHandler DefaultsPerTargetElementTypeChanged;
		/// <summary>
		/// Occurs when a model view was changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<ModelViewChangeType, EntityModel.ModelViews.ModelView>> ModelViewChanged;
		/// <summary>
		/// Occurs when a model view was added to the project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.ModelViews.ModelView>> ModelViewAdded;
		/// <summary>
		/// Occurs when a model view was removed from the project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<EntityModel.ModelViews.ModelView>> ModelViewRemoved;
		/// <summary>
		/// Occurs when a DerivedModel was removed from the project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<DerivedModel.DerivedModelDefinition>> DerivedModelDefinitionRemoved;
		/// <summary>
		/// Occurs when a DerivedTargetModel was changed in the project
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModel.DerivedModelDefinition>> DerivedModelDefinitionChanged;
		/// <summary>
		/// Occurs when a DerivedModel was added to the project
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<DerivedModel.DerivedModelDefinition>> DerivedModelDefinitionAdded;
		/// <summary>
		/// Occurs when the indicator for if an export of DDL is needed was changed
		/// </summary>
		public event EventHandler<ContainerEventArgs<bool>> NeedsDDLExportChanged;
		/// <summary>
		/// Occurs when a DDL project SQL file was exported
		/// </summary>
		public event EventHandler DDLSQLExported;
		/// <summary>
		/// Occurs when a root document was changed in a derived model. 
		/// </summary>
		public event EventHandler<ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, DerivedModel.RootDocumentDefinition>> RootDocumentInModelChanged;

		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the controlled project.
		/// </summary>
		public Project ControlledProject
		{
			get { return _controlledProject; }
		}
			#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectController"/> class.
		/// </summary>
		/// <param name="controlledProject">The controlled project.</param>
		/// <param name="preferences">The user's preferences.</param>
		public ProjectController(Project controlledProject, UserConfiguration preferences)
		{
			// Both arguments are checked before anything else because BindEvents dereferences the
			// project and its sub-collections at once. A null project would otherwise fail partway
			// through binding.
			ArgumentVerifier.CantBeNull(controlledProject, "controlledProject");
			ArgumentVerifier.CantBeNull(preferences, "preferences");
			_controlledProject = controlledProject;
			_preferences = preferences;
			// Binding happens in the constructor, so a controller is listening from the moment it
			// exists. Nothing it forwards can be missed between construction and first use.
			BindEvents();
		}
		

		/// <summary>
		/// Resets this ProjectController: releases all the events on the current project and releases the existing project so a new one
		/// can be bound.
		/// </summary>
		public void Reset()
		{
			// Handlers are detached while the project reference is still set, because UnbindEvents
			// reaches every sub-collection through _controlledProject.
			UnbindEvents();
			// After this the controller holds no project. Handlers that read _controlledProject,
			// such as RenameConstraintsIfNecessary, must cope with null.
			_controlledProject = null;
		}
		

		/// <summary>
		/// Raises the DDLSQLExported event.
		/// </summary>
		public void RaiseDDLSQLExported()
		{
			DDLSQLExported.RaiseEvent(this);
		}
		

		/// <summary>
		/// Binds the events.
		/// </summary>
		private void BindEvents()
		{
			_controlledProject.EntityModel.VertexAdded += new EventHandler<GraphChangeEventArgs<EntityModel.EntityDefinition>>(this.EntityModel_VertexAdded);
			_controlledProject.EntityModel.VertexRemoved += new EventHandler<GraphChangeEventArgs<EntityModel.EntityDefinition>>(this.EntityModel_VertexRemoved);
			_controlledProject.EntityModel.EntityDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.EntityModel_EntityDefinitionChanged);
			_controlledProject.EntityModel.EdgeAdded += new EventHandler<GraphChangeEventArgs<EntityModel.RelationshipEdge>>(this.EntityModel_EdgeAdded);
			_controlledProject.EntityModel.EdgeRemoved += new EventHandler<GraphChangeEventArgs<EntityModel.RelationshipEdge>>(this.EntityModel_EdgeRemoved);
			_controlledProject.EntityModel.RelationshipChanged += new EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, EntityModel.RelationshipEdge>>(this.EntityModel_RelationshipChanged);
			_controlledProject.ValueTypes.ListChanged += new ListChangedEventHandler(this.ValueTypes_ListChanged);
			_controlledProject.ValueTypes.ElementRemoved += new EventHandler<CollectionElementRemovedEventArgs<EntityModel.ValueTypeDefinition>>(this.ValueTypes_ElementRemoved);
			_controlledProject.ValueTypes.ValueTypeDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.ValueTypes_ValueTypeDefinitionChanged);
			_controlledProject.InheritanceHierarchies.EdgeAdded += new EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>>(this.InheritanceHierarchies_EdgeAdded);
			_controlledProject.InheritanceHierarchies.EdgeRemoved += new EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>>(this.InheritanceHierarchies_EdgeRemoved);
			_controlledProject.InheritanceHierarchies.VertexAdded += new EventHandler<GraphChangeEventArgs<EntityModel.EntityDefinition>>(this.InheritanceHierarchies_VertexAdded);
			_controlledProject.InheritanceHierarchies.VertexRemoved += new EventHandler<GraphChangeEventArgs<EntityModel.EntityDefinition>>(this.InheritanceHierarchies_VertexRemoved);
			_controlledProject.InheritanceHierarchies.EdgeAdding += new EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>>(this.InheritanceHierarchies_EdgeAdding);
			_controlledProject.InheritanceHierarchies.EdgeRemoving += new EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>>(this.InheritanceHierarchies_EdgeRemoving);
			_controlledProject.ProjectChanged += new EventHandler(this._controlledProject_ProjectChanged);
			_controlledProject.DefaultsPerTargetElementTypeChanged += new EventHandler(_controlledProject_DefaultsPerTargetElementTypeChanged);
			_controlledProject.TargetFrameworkChanged += new EventHandler(this._controlledProject_TargetFrameworkChanged);

			_controlledProject.MetaData.MetaDataChanged += new EventHandler<ElementChangedEventArgs<MetaDataChangeType, MetaData.DatabaseMetaData>>(this.MetaData_MetaDataChanged);
			_controlledProject.MetaData.ContainedElementChanged += new EventHandler<Core.EventArguments.ContainedElementActionEventArgs>(this.MetaData_ContainedElementChanged);
			_controlledProject.MetaData.ContainedElementAdded += new EventHandler<Core.EventArguments.ContainedElementActionEventArgs>(this.MetaData_ContainedElementAdded);
			_controlledProject.MetaData.ContainedElementRemoved += new EventHandler<Core.EventArguments.ContainedElementActionEventArgs>(this.MetaData_ContainedElementRemoved);
			_controlledProject.MappingData.MappingDataChanged += new EventHandler<ElementChangedEventArgs<MappingDataChangeType, Mapping.DatabaseMappingData>>(this.MappingData_MappingDataChanged);
			_controlledProject.MappingData.GroupableModelElementMappingAdded += new EventHandler<ProjectElementAddedRemovedEventArgs<Mapping.GroupableModelElementMapping>>(this.MappingData_GroupableModelElementMappingAdded);
			_controlledProject.MappingData.GroupableModelElementMappingRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<Mapping.GroupableModelElementMapping>>(this.MappingData_GroupableModelElementMappingRemoved);
			_controlledProject.MappingData.GroupableModelElementMappingChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementMappingChangeType, Mapping.GroupableModelElementMapping>>(this.MappingData_GroupableModelElementMappingChanged);
			_controlledProject.TypeShortcutsInvalidated += new EventHandler(this._controlledProject_TypeShortcutsInvalidated);

			_controlledProject.TypedLists.ListChanged += new ListChangedEventHandler(this.TypedLists_ListChanged);
			_controlledProject.TypedLists.ElementRemoved += new EventHandler<CollectionElementRemovedEventArgs<EntityModel.TypedLists.TypedListDefinition>>(this.TypedLists_ElementRemoved);
			_controlledProject.TypedLists.TypedListDefinitionChanged += new EventHandler<ElementChangedEventArgs<TypedListChangeType, EntityModel.TypedLists.TypedListDefinition>>(this.TypedLists_TypedListDefinitionChanged);
			_controlledProject.TypedViews.ListChanged += new ListChangedEventHandler(this.TypedViews_ListChanged);
			_controlledProject.TypedViews.ElementRemoved += new EventHandler<CollectionElementRemovedEventArgs<TypedViews.TypedViewDefinition>>(this.TypedViews_ElementRemoved);
			_controlledProject.TypedViews.ContainedElementDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.TypedViews_TypedViewDefinitionChanged);
			_controlledProject.SPCalls.ListChanged += new ListChangedEventHandler(this.SPCalls_ListChanged);
			_controlledProject.SPCalls.ElementRemoved += new EventHandler<CollectionElementRemovedEventArgs<StoredProcedureCalls.SPCallDefinition>>(this.SPCalls_ElementRemoved);
			_controlledProject.SPCalls.ContainedElementDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.SPCalls_SPCallDefinitionChanged);
			_controlledProject.TvfCalls.ListChanged += new ListChangedEventHandler(this.TvfCalls_ListChanged);
			_controlledProject.TvfCalls.ElementRemoved += new EventHandler<CollectionElementRemovedEventArgs<TvfCalls.TvfCallDefinition>>(this.TvfCalls_ElementRemoved);
			_controlledProject.TvfCalls.ContainedElementDefinitionChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.TvfCalls_TvfCallDefinitionChanged);

			_controlledProject.ModelViews.ModelViewChanged += new EventHandler<ElementChangedEventArgs<ModelViewChangeType, EntityModel.ModelViews.ModelView>>(this.ModelViews_ModelViewChanged);
			_controlledProject.ModelViews.ElementRemoved += new EventHandler<CollectionElementRemovedEventArgs<EntityModel.ModelViews.ModelView>>(this.ModelViews_ElementRemoved);
			_controlledProject.ModelViews.ListChanged += new ListChangedEventHandler(this.ModelViews_ListChanged);

			_controlledProject.DerivedModels.DerivedModelDefinitionChanged += new EventHandler<ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModel.DerivedModelDefinition>>(this.DerivedModels_DerivedModelDefinitionChanged);
			_controlledProject.DerivedModels.ElementRemoved += new EventHandler<CollectionElementRemovedEventArgs<DerivedModel.DerivedModelDefinition>>(this.DerivedModels_ElementRemoved);
			_controlledProject.DerivedModels.ListChanged += new ListChangedEventHandler(this.DerivedModels_ListChanged);
			_controlledProject.DerivedModels.RootDocumentInModelChanged += new EventHandler<ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, DerivedModel.RootDocumentDefinition>>(this.DerivedModels_RootDocumentInModelChanged);
			// The DerivedModels collection shares the project's handler for defaults changes. Both
			// sources surface as the single DefaultsPerTargetElementTypeChanged event.
			_controlledProject.DerivedModels.DefaultsPerTargetElementTypeChanged += new EventHandler(_controlledProject_DefaultsPerTargetElementTypeChanged);

			// The redispatcher and message manager singletons hold delegates to this instance. The
			// controller stays reachable from them, and keeps reacting to their events, until
			// UnbindEvents runs.
			EventRedispatcherSingleton.GetInstance().SettingValueChanged += new EventHandler(this.ProjectController_SettingValueChanged);
			EventRedispatcherSingleton.GetInstance().TvfCallReturnElementChanged += new EventHandler<ContainerEventArgs<EntityModel.GroupableModelElement>>(this.ProjectController_TvfCallReturnElementChanged);
			EventRedispatcherSingleton.GetInstance().TvfCallReturnElementMappingOrphaned += new EventHandler<ContainerEventArgs<EntityModel.GroupableModelElement>>(this.ProjectController_TvfCallReturnElementMappingOrphaned);
			EventRedispatcherSingleton.GetInstance().DocumentFieldChanged += new EventHandler<ContainerEventArgs<DerivedModel.DocumentFieldDefinition>>(this.ProjectController_DocumentFieldChanged);
			MessageManagerSingleton.GetInstance().IgnoredWarningIDsChanged += new EventHandler(ProjectController_IgnoredWarningIDsChanged);
		}
		

		/// <summary>
		/// Unbinds the events.
		/// </summary>
		internal void UnbindEvents()
		{
			// Removal with a freshly created delegate works because delegates compare equal when
			// target and method match. Each line here must name the same handler as its
			// counterpart in BindEvents.
			_controlledProject.EntityModel.VertexAdded -= new EventHandler<GraphChangeEventArgs<EntityModel.EntityDefinition>>(this.EntityModel_VertexAdded);
			_controlledProject.EntityModel.VertexRemoved -= new EventHandler<GraphChangeEventArgs<EntityModel.EntityDefinition>>(this.EntityModel_VertexRemoved);
			_controlledProject.EntityModel.EntityDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.EntityModel_EntityDefinitionChanged);
			_controlledProject.EntityModel.EdgeAdded -= new EventHandler<GraphChangeEventArgs<EntityModel.RelationshipEdge>>(this.EntityModel_EdgeAdded);
			_controlledProject.EntityModel.EdgeRemoved -= new EventHandler<GraphChangeEventArgs<EntityModel.RelationshipEdge>>(this.EntityModel_EdgeRemoved);
			_controlledProject.EntityModel.RelationshipChanged -= new EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, EntityModel.RelationshipEdge>>(this.EntityModel_RelationshipChanged);
			_controlledProject.ValueTypes.ListChanged -= new ListChangedEventHandler(this.ValueTypes_ListChanged);
			_controlledProject.ValueTypes.ElementRemoved -= new EventHandler<CollectionElementRemovedEventArgs<EntityModel.ValueTypeDefinition>>(this.ValueTypes_ElementRemoved);
			_controlledProject.ValueTypes.ValueTypeDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.ValueTypes_ValueTypeDefinitionChanged);
			_controlledProject.InheritanceHierarchies.EdgeAdded -= new EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>>(this.InheritanceHierarchies_EdgeAdded);
			_controlledProject.InheritanceHierarchies.EdgeRemoved -= new EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>>(this.InheritanceHierarchies_EdgeRemoved);
			_controlledProject.InheritanceHierarchies.VertexAdded -= new EventHandler<GraphChangeEventArgs<EntityModel.EntityDefinition>>(this.InheritanceHierarchies_VertexAdded);
			_controlledProject.InheritanceHierarchies.VertexRemoved -= new EventHandler<GraphChangeEventArgs<EntityModel.EntityDefinition>>(this.InheritanceHierarchies_VertexRemoved);
			_controlledProject.InheritanceHierarchies.EdgeAdding -= new EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>>(this.InheritanceHierarchies_EdgeAdding);
			_controlledProject.InheritanceHierarchies.EdgeRemoving -= new EventHandler<GraphChangeEventArgs<EntityModel.InheritanceEdge>>(this.InheritanceHierarchies_EdgeRemoving);
			_controlledProject.ProjectChanged -= new EventHandler(this._controlledProject_ProjectChanged);
			_controlledProject.DefaultsPerTargetElementTypeChanged -= new EventHandler(_controlledProject_DefaultsPerTargetElementTypeChanged);
			_controlledProject.TargetFrameworkChanged -= new EventHandler(this._controlledProject_TargetFrameworkChanged);
			_controlledProject.MetaData.MetaDataChanged -= new EventHandler<ElementChangedEventArgs<MetaDataChangeType, MetaData.DatabaseMetaData>>(this.MetaData_MetaDataChanged);
			_controlledProject.MetaData.ContainedElementChanged -= new EventHandler<Core.EventArguments.ContainedElementActionEventArgs>(this.MetaData_ContainedElementChanged);
			_controlledProject.MetaData.ContainedElementAdded -= new EventHandler<Core.EventArguments.ContainedElementActionEventArgs>(this.MetaData_ContainedElementAdded);
			_controlledProject.MetaData.ContainedElementRemoved -= new EventHandler<Core.EventArguments.ContainedElementActionEventArgs>(this.MetaData_ContainedElementRemoved);
			_controlledProject.MappingData.MappingDataChanged -= new EventHandler<ElementChangedEventArgs<MappingDataChangeType, Mapping.DatabaseMappingData>>(this.MappingData_MappingDataChanged);
			_controlledProject.MappingData.GroupableModelElementMappingAdded -= new EventHandler<ProjectElementAddedRemovedEventArgs<Mapping.GroupableModelElementMapping>>(this.MappingData_GroupableModelElementMappingAdded);
			_controlledProject.MappingData.GroupableModelElementMappingRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<Mapping.GroupableModelElementMapping>>(this.MappingData_GroupableModelElementMappingRemoved);
			_controlledProject.MappingData.GroupableModelElementMappingChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementMappingChangeType, Mapping.GroupableModelElementMapping>>(this.MappingData_GroupableModelElementMappingChanged);
			_controlledProject.TypeShortcutsInvalidated -= new EventHandler(this._controlledProject_TypeShortcutsInvalidated);

			_controlledProject.TypedLists.ListChanged -= new ListChangedEventHandler(this.TypedLists_ListChanged);
			_controlledProject.TypedLists.ElementRemoved -= new EventHandler<CollectionElementRemovedEventArgs<EntityModel.TypedLists.TypedListDefinition>>(this.TypedLists_ElementRemoved);
			_controlledProject.TypedLists.TypedListDefinitionChanged -= new EventHandler<ElementChangedEventArgs<TypedListChangeType, EntityModel.TypedLists.TypedListDefinition>>(this.TypedLists_TypedListDefinitionChanged);
			_controlledProject.TypedViews.ListChanged -= new ListChangedEventHandler(this.TypedViews_ListChanged);
			_controlledProject.TypedViews.ElementRemoved -= new EventHandler<CollectionElementRemovedEventArgs<TypedViews.TypedViewDefinition>>(this.TypedViews_ElementRemoved);
			_controlledProject.TypedViews.ContainedElementDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.TypedViews_TypedViewDefinitionChanged);
			_controlledProject.SPCalls.ListChanged -= new ListChangedEventHandler(this.SPCalls_ListChanged);
			_controlledProject.SPCalls.ElementRemoved -= new EventHandler<CollectionElementRemovedEventArgs<StoredProcedureCalls.SPCallDefinition>>(this.SPCalls_ElementRemoved);
			_controlledProject.SPCalls.ContainedElementDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.SPCalls_SPCallDefinitionChanged);
			_controlledProject.TvfCalls.ListChanged -= new ListChangedEventHandler(this.TvfCalls_ListChanged);
			_controlledProject.TvfCalls.ElementRemoved -= new EventHandler<CollectionElementRemovedEventArgs<TvfCalls.TvfCallDefinition>>(this.TvfCalls_ElementRemoved);
			_controlledProject.TvfCalls.ContainedElementDefinitionChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>>(this.TvfCalls_TvfCallDefinitionChanged);

			_controlledProject.ModelViews.ModelViewChanged -= new EventHandler<ElementChangedEventArgs<ModelViewChangeType, EntityModel.ModelViews.ModelView>>(this.ModelViews_ModelViewChanged);
			_controlledProject.ModelViews.ElementRemoved -= new EventHandler<CollectionElementRemovedEventArgs<EntityModel.ModelViews.ModelView>>(this.ModelViews_ElementRemoved);
			_controlledProject.ModelViews.ListChanged -= new ListChangedEventHandler(this.ModelViews_ListChanged);

			_controlledProject.DerivedModels.DerivedModelDefinitionChanged -= new EventHandler<ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModel.DerivedModelDefinition>>(this.DerivedModels_DerivedModelDefinitionChanged);
			_controlledProject.DerivedModels.ElementRemoved -= new EventHandler<CollectionElementRemovedEventArgs<DerivedModel.DerivedModelDefinition>>(this.DerivedModels_ElementRemoved);
			_controlledProject.DerivedModels.ListChanged -= new ListChangedEventHandler(this.DerivedModels_ListChanged);
			_controlledProject.DerivedModels.RootDocumentInModelChanged -= new EventHandler<ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, DerivedModel.RootDocumentDefinition>>(this.DerivedModels_RootDocumentInModelChanged);

			// These singleton subscriptions have to be dropped explicitly. Otherwise a discarded
			// controller would keep marking whatever project it last held as changed.
			EventRedispatcherSingleton.GetInstance().SettingValueChanged -= new EventHandler(this.ProjectController_SettingValueChanged);
			EventRedispatcherSingleton.GetInstance().TvfCallReturnElementChanged -= new EventHandler<ContainerEventArgs<EntityModel.GroupableModelElement>>(this.ProjectController_TvfCallReturnElementChanged);
			EventRedispatcherSingleton.GetInstance().TvfCallReturnElementMappingOrphaned -= new EventHandler<ContainerEventArgs<EntityModel.GroupableModelElement>>(this.ProjectController_TvfCallReturnElementMappingOrphaned);
			EventRedispatcherSingleton.GetInstance().DocumentFieldChanged -= new EventHandler<ContainerEventArgs<DerivedModel.DocumentFieldDefinition>>(this.ProjectController_DocumentFieldChanged);
			MessageManagerSingleton.GetInstance().IgnoredWarningIDsChanged -= new EventHandler(ProjectController_IgnoredWarningIDsChanged);
		}
		

		/// <summary>
		/// Raises the <see cref="NeedsDDLExportChanged"/> event.
		/// </summary>
		/// <param name="exportIsNeeded">if set to <c>true</c> an export to a DDL project file is needed.</param>
		internal void RaiseNeedsDDLExport(bool exportIsNeeded)
		{
			NeedsDDLExportChanged.RaiseEvent(this, new ContainerEventArgs<bool>(exportIsNeeded));
		}
		
		#region Class Event handlers



		/// <summary>
		/// Handles the IgnoredWarningIDsChanged event of the ProjectController control. This indicates that in model enforced rules, 
		/// warnings can be ignored. 
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void ProjectController_IgnoredWarningIDsChanged(object sender, EventArgs e)
		{
			// Which warnings are ignored is stored with the project, so changing that list counts
			// as a project change even though no model element changed.
			_controlledProject.IsChanged = true;
		}
		

		/// <summary>
		/// Handles the DocumentFieldChanged event of the ProjectController control. The field should mark its containing root document changed, so
		/// the UI should be provided a notification about that too.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs&lt;DocumentFieldDefinition&gt;"/> instance containing the event data.</param>
		private void ProjectController_DocumentFieldChanged(object sender, ContainerEventArgs<DerivedModel.DocumentFieldDefinition> e)
		{
			// A changed field is reported as a change of its containing root document, because
			// listeners track root documents, not single fields.
			var field = e.Value;
			// A null field, or a field with no containing root document, is ignored. In that case
			// the project is not marked changed either.
			if(field == null)
			{
				return;
			}
			var containingRootDocument = field.DetermineContainingRootDocument();
			if(containingRootDocument == null)
			{
				return;
			}
			// The notification is raised before the changed flag is set, the reverse of most
			// handlers here.
			RootDocumentInModelChanged.RaiseEvent(this, new ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, DerivedModel.RootDocumentDefinition>(DerivedModelContainingDocumentsChangeType.RootDocumentChanged, containingRootDocument));
			_controlledProject.IsChanged = true;
		}
		

		/// <summary>
		/// Handles the TvfCallReturnElementMappingOrphaned event of the ProjectController control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs&lt;GroupableModelElement&gt;"/> instance containing the event data.</param>
		private void ProjectController_TvfCallReturnElementMappingOrphaned(object sender, ContainerEventArgs<EntityModel.GroupableModelElement> e)
		{
			// Despite its name, this variable holds the groupable model element whose mappings
			// become orphaned. A null value is ignored and nothing is removed.
			var mapping = e.Value;
			if(mapping == null)
			{
				return;
			}
			// All mappings of that element are removed through MappingData. The removal
			// notifications and the changed flag follow from MappingData's own events, which are
			// forwarded in MappingData_GroupableModelElementMappingRemoved.
			_controlledProject.MappingData.RemoveGroupableModelElementMappings(mapping, true);
		}
		

		/// <summary>
		/// Handles the TvfCallReturnElementChanged event of the ProjectController control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs&lt;GroupableModelElement&gt;"/> instance containing the event data.</param>
		private void ProjectController_TvfCallReturnElementChanged(object sender, ContainerEventArgs<EntityModel.GroupableModelElement> e)
		{
			// The call definition comes from the sender, not from e.Value. The loop casts every
			// mapping found to TvfCallMapping, so a mapping of another type raises
			// InvalidCastException.
			var tvfCallDef = sender as TvfCalls.TvfCallDefinition;
			
			// ok, if any mappings exist for the return element of the tvf call def, we'll have to remap the return element to see if
			// they match now.
			foreach(Mapping.TvfCallMapping mapping in _controlledProject.GetAllMappingsForGroupableModelElement(tvfCallDef, false))
			{
				// Each existing mapping is matched again against the changed return element.
				// Mappings made against the old shape are re-evaluated, not kept blindly.
				Mapping.MapperCore.MapReturnElement(_controlledProject, mapping);
			}
		}
		
		#region Model View events


		/// <summary>
		/// Handles the ListChanged event of the ModelViews collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		private void ModelViews_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Every list change marks the project changed, including kinds of change that raise no
			// specific event.
			_controlledProject.IsChanged = true;
			// Only additions are announced from ListChanged. The new element is read back from the
			// project's collection at e.NewIndex, so the index must still be valid for that
			// collection when this runs.
			if(e.ListChangedType == ListChangedType.ItemAdded)
			{
				ModelViewAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.ModelViews.ModelView>(_controlledProject.ModelViews[e.NewIndex], true));
			}
		}
		

		/// <summary>
		/// Handles the ModelViewRemoved event of the Views collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.CollectionElementRemovedEventArgs&lt;EntityModel.ModelViews.ModelView&gt;"/> instance containing the event data.</param>
		private void ModelViews_ElementRemoved(object sender, CollectionElementRemovedEventArgs<EntityModel.ModelViews.ModelView> e)
		{
			_controlledProject.IsChanged = true;
			// Removals are announced from ElementRemoved rather than ListChanged, because a
			// ListChanged deletion only carries an index and the removed item can no longer be
			// read from the list.
			ModelViewRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.ModelViews.ModelView>(e.InvolvedElement, false));
		}
		

		/// <summary>
		/// Handles the ModelViewChanged event of the Views collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;ModelViewChangeType, EntityModel.ModelViews.ModelView&gt;"/> instance containing the event data.</param>
		private void ModelViews_ModelViewChanged(object sender, ElementChangedEventArgs<ModelViewChangeType, EntityModel.ModelViews.ModelView> e)
		{
			_controlledProject.IsChanged = true;
			ModelViewChanged.RaiseEvent(sender, e);
		}
		
		#endregion

		#region DerivedModelDefinition events

		/// <summary>
		/// Handles the ListChanged event of the DerivedModels collection.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		void DerivedModels_ListChanged(object sender, ListChangedEventArgs e)
		{
			_controlledProject.IsChanged = true;
			if(e.ListChangedType == ListChangedType.ItemAdded)
			{
				// The added definition is read from the project's DerivedModels collection by
				// index, not taken from the sender.
				DerivedModelDefinitionAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<DerivedModel.DerivedModelDefinition>(_controlledProject.DerivedModels[e.NewIndex], true));
			}
		}
		

		/// <summary>
		/// Handles the ElementRemoved event of the DerivedModels collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.CollectionElementRemovedEventArgs&lt;DerivedModelDefinition&gt;"/> instance containing the event data.</param>
		private void DerivedModels_ElementRemoved(object sender, CollectionElementRemovedEventArgs<DerivedModel.DerivedModelDefinition> e)
		{
			_controlledProject.IsChanged = true;
			DerivedModelDefinitionRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<DerivedModel.DerivedModelDefinition>(e.InvolvedElement, false));
		}
		

		/// <summary>
		/// Handles the DerivedModelDefinitionChanged event of the DerivedModels collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;DerivedModelDefinitionChangeType, DerivedModelDefinition&gt;"/> instance containing the event data.</param>
		private void DerivedModels_DerivedModelDefinitionChanged(object sender, ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModel.DerivedModelDefinition> e)
		{
			_controlledProject.IsChanged = true;
			DerivedModelDefinitionChanged.RaiseEvent(sender, e);
		}
		

		/// <summary>
		/// Handles the RootDocumentInModelChanged event of the DerivedModels collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementInListChangedEventArgs&lt;DerivedModelContainingDocumentsChangeType, DerivedModel.RootDocumentDefinition&gt;"/> instance containing the event data.</param>
		private void DerivedModels_RootDocumentInModelChanged(object sender, ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, DerivedModel.RootDocumentDefinition> e)
		{
			// Root document changes are forwarded with the original sender and do not set
			// IsChanged. Only DocumentFieldChanged marks the project for them.
			RootDocumentInModelChanged.RaiseEvent(sender, e);
		}

		#endregion

		/// <summary>
		/// Handles the DefaultsPerTargetElementTypeChanged event of the ProjectController object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _controlledProject_DefaultsPerTargetElementTypeChanged(object sender, EventArgs e)
		{
			// This handles both the project's and DerivedModels' defaults event. The sender tells
			// listeners which one fired, and IsChanged is not set here.
			DefaultsPerTargetElementTypeChanged.RaiseEvent(sender);
		}
		

		/// <summary>
		/// Called when an element's settings are changed
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void ProjectController_SettingValueChanged(object sender, EventArgs e)
		{
			_controlledProject.IsChanged = true;
			// The sender is the element whose setting changed, not this controller.
			ElementSettingsChanged.RaiseEvent(sender);
		}
		

		/// <summary>
		/// Updates the inheritance info for entity and hierarchy. 
		/// </summary>
		/// <param name="changedEntity">The entities which has had its inheritance changed. Result of this call could also be to remove
		/// the entity from the inheritance hierarchies graph.</param>
		private void UpdateInheritanceInfoForEntityAndHierarchy(EntityModel.EntityDefinition changedEntity)
		{
			// Inheritance types without a case here leave the hierarchy graph untouched.
			switch(changedEntity.InheritanceType)
			{
				case InheritanceHierarchyType.TargetPerEntityHierarchy:
					_controlledProject.InheritanceHierarchies.CorrectTargetPerEntityHierarchyInfo(changedEntity);
					break;
				case InheritanceHierarchyType.None:
					// remove entity from the graph
					if(_controlledProject.InheritanceHierarchies.Contains(changedEntity))
					{
						_controlledProject.InheritanceHierarchies.Remove(changedEntity);
					}
					break;
			}
		}

		#region ClassControlTypeShortcut event handler

		/// <summary>
		/// Handles the TypeShortcutsInvalidated event of the Project object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void _controlledProject_TypeShortcutsInvalidated(object sender, EventArgs e)
		{
			_controlledProject.IsChanged = true;
			TypeShortcutsInvalidated.RaiseEvent(sender);
		}
		#endregion

		#region ClassControlMapping event handlers
		

		/// <summary>
		/// Handles the GroupableModelElementMappingChanged event of the MappingData object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementMappingChangeType, GroupableModelElementMapping&gt;"/> instance containing the event data.</param>
		void MappingData_GroupableModelElementMappingChanged(object sender, ElementChangedEventArgs<GroupableModelElementMappingChangeType, Mapping.GroupableModelElementMapping> e)
		{
			_controlledProject.IsChanged = true;
			
			var mapping = e.InvolvedElement;
			// we know the mapping target now, we can set default action combination, based on the selected mapping target
			if((mapping != null) && (e.TypeOfChange == GroupableModelElementMappingChangeType.MappedTarget))
			{
				// if it's an entity, we can set the default action combination depending on what the mapping target is.
				if(mapping.MappedElement is EntityModel.EntityDefinition)
				{
					// Clearing the target, which leaves it null, keeps the previous action
					// combination.
					if(mapping.MappedTarget != null)
					{
						// Target types without a case here, for example a procedure, keep their
						// current action combination.
						switch(mapping.MappedTarget.ElementType)
						{
							case ProjectElementMapTargetElementType.Table:
								// Project-level defaults decide table and view targets, so
								// changing those project properties affects only later target
								// changes, not existing mappings.
								mapping.ActionCombination = _controlledProject.Properties.EntityActionCombinationDefaultForTable;
								break;
							case ProjectElementMapTargetElementType.View:
								mapping.ActionCombination = _controlledProject.Properties.EntityActionCombinationDefaultForView;
								break;
							case ProjectElementMapTargetElementType.Sequence:
								// A sequence target is always forced to Retrieve, regardless of
								// project defaults.
								mapping.ActionCombination = ActionCombinationType.Retrieve;
								break;
						}
					}
				}
			}
			
			// The event is forwarded only after ActionCombination has been adjusted. Listeners
			// therefore see the mapping with its new default already in place.
			GroupableModelElementMappingChanged.RaiseEvent(sender, e);
		}
		

		/// <summary>
		/// Handles the GroupableModelElementMappingRemoved event of the MappingData object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ProjectElementAddedRemovedEventArgs&lt;GroupableModelElementMapping&gt;"/> instance containing the event data.</param>
		void MappingData_GroupableModelElementMappingRemoved(object sender, ProjectElementAddedRemovedEventArgs<Mapping.GroupableModelElementMapping> e)
		{
			_controlledProject.IsChanged = true;
			GroupableModelElementMappingRemoved.RaiseEvent(sender, e);
		}
		

		/// <summary>
		/// Handles the GroupableModelElementMappingAdded event of the MappingData object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ProjectElementAddedRemovedEventArgs&lt;GroupableModelElementMapping&gt;"/> instance containing the event data.</param>
		void MappingData_GroupableModelElementMappingAdded(object sender, ProjectElementAddedRemovedEventArgs<Mapping.GroupableModelElementMapping> e)
		{
			_controlledProject.IsChanged = true;
			GroupableModelElementMappingAdded.RaiseEvent(sender, e);
		}
		#endregion
		
		#region ClassControlMetaData event handlers
		

		/// <summary>
		/// Handles the ContainedElementChanged event of the MetaData object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs"/> instance containing the event data.</param>
		void MetaData_ContainedElementChanged(object sender, Core.EventArguments.ContainedElementActionEventArgs e)
		{
			// Constraints are renamed before the change is forwarded, so listeners refreshing on
			// MetaDataElementChanged see constraint names already in step with the renamed table
			// or field.
			RenameConstraintsIfNecessary(e);
			_controlledProject.IsChanged = true;
			MetaDataElementChanged.RaiseEvent(sender, e);
		}
		

		/// <summary>
		/// Handles the ContainedElementAdded event of the MetaData object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs"/> instance containing the event data.</param>
		void MetaData_ContainedElementAdded(object sender, Core.EventArguments.ContainedElementActionEventArgs e)
		{
			// Listeners get MetaDataElementAdded first, then the narrower invalidation event.
			_controlledProject.IsChanged = true;
			MetaDataElementAdded.RaiseEvent(sender, e);
			switch(e.TypeOfContainedElement)
			{
				// Adding a sequence only invalidates the sequence set of that driver. Mapping
				// targets stay valid.
				case Core.ContainedElementType.Sequence:
					SequenceSetInvalidated.RaiseEvent(this, new ContainerEventArgs<string>(e.DriverID));
					break;
				default:
					// Only new tables, views, procedures and table-valued functions invalidate the
					// mapping targets of the driver. Other added element types, including catalogs
					// and schemas, raise no invalidation here.
					if(e.TypeOfContainedElement == Core.ContainedElementType.Table ||
						e.TypeOfContainedElement == Core.ContainedElementType.View ||
						e.TypeOfContainedElement == Core.ContainedElementType.StoredProcedure ||
						e.TypeOfContainedElement == Core.ContainedElementType.TableValuedFunction)
						GroupableModelElementMappingTargetSetInvalidated.RaiseEvent(this, new ContainerEventArgs<string>(e.DriverID));
					break;
			}
		}
		

		/// <summary>
		/// Handles the ContainedElementRemoved event of the MetaData object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs"/> instance containing the event data.</param>
		void MetaData_ContainedElementRemoved(object sender, Core.EventArguments.ContainedElementActionEventArgs e)
		{
			_controlledProject.IsChanged = true;
			MetaDataElementRemoved.RaiseEvent(sender, e);
			// On removal the set differs from the add case. Catalogs, schemas, tables and views
			// invalidate mapping targets, while removed procedures and table-valued functions
			// raise no invalidation here.
			switch(e.TypeOfContainedElement)
			{
				case Core.ContainedElementType.Catalog:
				case Core.ContainedElementType.Schema:
				case Core.ContainedElementType.Table:
				case Core.ContainedElementType.View:
					GroupableModelElementMappingTargetSetInvalidated.RaiseEvent(this, new ContainerEventArgs<string>(e.DriverID));
					break;
				case Core.ContainedElementType.Sequence:
					SequenceSetInvalidated.RaiseEvent(this, new ContainerEventArgs<string>(e.DriverID));
					break;
			}
		}
		

		/// <summary>
		/// Handles the MetaDataChanged event of the MetaData object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;MetaDataChangeType, MetaData.DatabaseMetaData&gt;"/> instance containing the event data.</param>
		void MetaData_MetaDataChanged(object sender, ElementChangedEventArgs<MetaDataChangeType, MetaData.DatabaseMetaData> e)
		{
			_controlledProject.IsChanged = true;
			MetaDataChanged.RaiseEvent(sender, e);
			// The context-sensitive state is set after listeners have processed the metadata
			// change.
			FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.MetaDataChanged, true);
		}
		

		/// <summary>
		/// Handles the MappingDataChanged event of the MappingData object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;MappingDataChangeType, Mapping.DatabaseMappingData&gt;"/> instance containing the event data.</param>
		void MappingData_MappingDataChanged(object sender, ElementChangedEventArgs<MappingDataChangeType, Mapping.DatabaseMappingData> e)
		{
			_controlledProject.IsChanged = true;
			MappingDataChanged.RaiseEvent(sender, e);
		}
		#endregion
		
		#region ClassControlProject event handlers
		

		/// <summary>
		/// Handles the ProjectChanged event of the ProjectController object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void _controlledProject_ProjectChanged(object sender, EventArgs e)
		{
			// This is forwarded with the original sender and does not set IsChanged. The project
			// raised it itself.
			ProjectChanged.RaiseEvent(sender);
		}
		

		/// <summary>
		/// Handles the TargetFrameworkChanged event of the ProjectController object.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void _controlledProject_TargetFrameworkChanged(object sender, EventArgs e)
		{
			// The sender is passed through unchanged and IsChanged is not touched here.
			TargetFrameworkChanged.RaiseEvent(sender);
		}
		#endregion
		
		#region ClassControlEntityModel event handlers
		

		/// <summary>
		/// Handles the EdgeRemoved event of the EntityModel object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;RelationshipEdge&gt;"/> instance containing the event data.</param>
		void EntityModel_EdgeRemoved(object sender, GraphChangeEventArgs<EntityModel.RelationshipEdge> e)
		{
			_controlledProject.IsChanged = true;
			// RelationshipRemoved is always raised. Only the per-entity change notifications below
			// honour SuppressEvents.
			RelationshipRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.RelationshipEdge>(e.InvolvedElement, false));
			if(!e.InvolvedElement.StartVertex.SuppressEvents)
			{
				// not changed while a hierarchy info's info was converted into edges
				EntityDefinitionChanged.RaiseEvent(e.InvolvedElement.StartVertex, new ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>(GroupableModelElementChangeType.Relationships, e.InvolvedElement.StartVertex));
			}
			// Each side is checked on its own. A self-referencing relationship, where start and
			// end are the same entity, raises two change notifications for that entity.
			if(!e.InvolvedElement.EndVertex.SuppressEvents)
			{
				EntityDefinitionChanged.RaiseEvent(e.InvolvedElement.EndVertex, new ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>(GroupableModelElementChangeType.Relationships, e.InvolvedElement.EndVertex));
			}
		}
		

		/// <summary>
		/// Handles the EdgeAdded event of the EntityModel object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;RelationshipEdge&gt;"/> instance containing the event data.</param>
		void EntityModel_EdgeAdded(object sender, GraphChangeEventArgs<EntityModel.RelationshipEdge> e)
		{
			_controlledProject.IsChanged = true;
			// The add notification goes out before the entity notifications, so listeners learn of
			// the new edge before the entities that reference it report a Relationships change.
			RelationshipAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.RelationshipEdge>(e.InvolvedElement, true));
			if(!e.InvolvedElement.StartVertex.SuppressEvents)
			{
				// not changed while a hierarchy info's info was converted into edges
				EntityDefinitionChanged.RaiseEvent(e.InvolvedElement.StartVertex, new ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>(GroupableModelElementChangeType.Relationships, e.InvolvedElement.StartVertex));
			}
			if(!e.InvolvedElement.EndVertex.SuppressEvents)
			{
				EntityDefinitionChanged.RaiseEvent(e.InvolvedElement.EndVertex, new ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>(GroupableModelElementChangeType.Relationships, e.InvolvedElement.EndVertex));
			}
		}
		

		/// <summary>
		/// Handles the RelationshipChanged event of the EntityModel object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;RelationshipEdgeChangeType, RelationshipEdge&gt;"/> instance containing the event data.</param>
		void EntityModel_RelationshipChanged(object sender, ElementChangedEventArgs<RelationshipEdgeChangeType, EntityModel.RelationshipEdge> e)
		{
			_controlledProject.IsChanged = true;
			RelationshipChanged.RaiseEvent(this, e);
			// if PK side is changed: if there are field mappings for the FK-side fields involved, they're removed. If there
			// are relationship field mappings for the relationship, they're removed too. Added fields are synced with FK side
			var relationship = e.InvolvedElement as EntityModel.NormalRelationshipEdge;
			// Only normal relationships get foreign key field syncing. Other edge types just
			// forward the change and notify both entities.
			if(relationship != null)
			{
				switch(e.TypeOfChange)
				{
					case RelationshipEdgeChangeType.StartEntityNavigator:
						// A navigator change on the FK side adds foreign key fields for the
						// relationship. For example, if the start entity is the FK side and its
						// navigator changes, fields are added to EntityFkSide. A change to the
						// start navigator has no effect here when the start entity is the PK side.
						if(!relationship.StartEntityIsPkSide)
						{
							// start is the FK side.
							relationship.EntityFkSide.AddForeignKeyFieldsForRelationship(relationship);
						}
						break;
					case RelationshipEdgeChangeType.EndEntityNavigator:
						// This mirrors the start case. An end-navigator change adds FK fields only
						// when the end entity is the FK side, that is, when the start is the PK
						// side.
						if(relationship.StartEntityIsPkSide)
						{
							// end is the FK side
							relationship.EntityFkSide.AddForeignKeyFieldsForRelationship(relationship);
						}
						break;
				}
			}
			// Unlike edge add and remove, these notifications ignore SuppressEvents. They are
			// raised after FK fields are synced, so listeners see the new fields.
			EntityDefinitionChanged.RaiseEvent(e.InvolvedElement.StartVertex, new ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>(GroupableModelElementChangeType.Relationships, e.InvolvedElement.StartVertex));
			EntityDefinitionChanged.RaiseEvent(e.InvolvedElement.EndVertex, new ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>(GroupableModelElementChangeType.Relationships, e.InvolvedElement.EndVertex));
		}
		#endregion
		
		#region InheritanceHierarchies graph event handlers


		/// <summary>
		/// Handles the EdgeRemoving event of the InheritanceHierarchies object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;EntityModel.InheritanceEdge&gt;"/> instance containing the event data.</param>
		void InheritanceHierarchies_EdgeRemoving(object sender, GraphChangeEventArgs<EntityModel.InheritanceEdge> e)
		{
			// This runs before the edge leaves the graph. Listeners and the clean-up still see the
			// edge in place, and the clean-up follows the notification.
			InheritanceEdgeRemoving.RaiseEvent(sender, e);
			// remove any mapping applicable for the Action Based Fields due to inheritance in the hierarchy of the parent entity.
			_controlledProject.CleanUpOrphanedInheritanceBasedForfs(e.InvolvedElement);
		}
		

		/// <summary>
		/// Handles the EdgeAdding event of the InheritanceHierarchies object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;EntityModel.InheritanceEdge&gt;"/> instance containing the event data.</param>
		void InheritanceHierarchies_EdgeAdding(object sender, GraphChangeEventArgs<EntityModel.InheritanceEdge> e)
		{
			// This only forwards the notification. IsChanged is set later, in
			// InheritanceHierarchies_EdgeAdded.
			InheritanceEdgeAdding.RaiseEvent(sender, e);
		}
		

		/// <summary>
		/// Handles the VertexRemoved event of the InheritanceHierarchies object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;EntityDefinition&gt;"/> instance containing the event data.</param>
		private void InheritanceHierarchies_VertexRemoved(object sender, GraphChangeEventArgs<EntityModel.EntityDefinition> e)
		{
			_controlledProject.IsChanged = true;
			// Removing an entity from the hierarchy graph is reported as an InheritanceHierarchy
			// change of that entity, with the entity as sender.
			EntityDefinitionChanged.RaiseEvent(e.InvolvedElement, new ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>(GroupableModelElementChangeType.InheritanceHierarchy, e.InvolvedElement));
		}
		

		/// <summary>
		/// Handles the VertexAdded event of the InheritanceHierarchies object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;EntityDefinition&gt;"/> instance containing the event data.</param>
		void InheritanceHierarchies_VertexAdded(object sender, GraphChangeEventArgs<EntityModel.EntityDefinition> e)
		{
			_controlledProject.IsChanged = true;
			EntityDefinitionChanged.RaiseEvent(e.InvolvedElement, new ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement>(GroupableModelElementChangeType.InheritanceHierarchy, e.InvolvedElement));
		}
		

		/// <summary>
		/// Handles the EdgeRemoved event of the InheritanceHierarchies object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;EntityModel.InheritanceEdge&gt;"/> instance containing the event data.</param>
		void InheritanceHierarchies_EdgeRemoved(object sender, GraphChangeEventArgs<EntityModel.InheritanceEdge> e)
		{
			_controlledProject.IsChanged = true;
			InheritanceEdgeRemoved.RaiseEvent(sender, e);
		}
		

		/// <summary>
		/// Handles the EdgeAdded event of the InheritanceHierarchies object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;EntityModel.InheritanceEdge&gt;"/> instance containing the event data.</param>
		void InheritanceHierarchies_EdgeAdded(object sender, GraphChangeEventArgs<EntityModel.InheritanceEdge> e)
		{
			_controlledProject.IsChanged = true;
			InheritanceEdgeAdded.RaiseEvent(sender, e);
		}
		#endregion
		
		#region ValueTypes event handlers
		

		/// <summary>
		/// Handles the ValueTypeDefinitionChanged event of the ValueTypes collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementChangeType, GroupableModelElement&gt;"/> instance containing the event data.</param>
		void ValueTypes_ValueTypeDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement> e)
		{
			_controlledProject.IsChanged = true;
			ValueTypeDefinitionChanged.RaiseEvent(sender, e);
			// Only group name changes invalidate the group names. Other value type changes just
			// mark and forward.
			if(e.TypeOfChange == GroupableModelElementChangeType.GroupName)
				GroupNamesInvalidated.RaiseEvent(this);
		}
		

		/// <summary>
		/// Handles the ElementRemoved event of the ValueTypes collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.CollectionElementRemovedEventArgs&lt;ValueTypeDefinition&gt;"/> instance containing the event data.</param>
		void ValueTypes_ElementRemoved(object sender, CollectionElementRemovedEventArgs<EntityModel.ValueTypeDefinition> e)
		{
			_controlledProject.IsChanged = true;
			ValueTypeDefinitionRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.ValueTypeDefinition>(e.InvolvedElement, false));
			GroupNamesInvalidated.RaiseEvent(this);
			// Fields typed with the removed value type are removed after listeners have seen the
			// removal and the group names were invalidated.
			_controlledProject.RemoveFieldElementsBasedOnFieldType(e.InvolvedElement);
		}
		

		/// <summary>
		/// Handles the ListChanged event of the ValueTypes collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		void ValueTypes_ListChanged(object sender, ListChangedEventArgs e)
		{
			_controlledProject.IsChanged = true;
			switch(e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					ValueTypeDefinitionAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.ValueTypeDefinition>(_controlledProject.ValueTypes[e.NewIndex], true));
					break;
			}
			// Group names are invalidated on every list change, not only on additions, so
			// reordering or resets also trigger a reload.
			GroupNamesInvalidated.RaiseEvent(this);
		}
		
		#endregion
		
		#region TypedViews event handlers
		

		/// <summary>
		/// Handles the TypedViewDefinitionChanged event of the TypedViews collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementChangeType, GroupableModelElement&gt;"/> instance containing the event data.</param>
		void TypedViews_TypedViewDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement> e)
		{
			_controlledProject.IsChanged = true;
			TypedViewDefinitionChanged.RaiseEvent(sender, e);
			if(e.TypeOfChange == GroupableModelElementChangeType.GroupName)
				GroupNamesInvalidated.RaiseEvent(this);
		}
		

		/// <summary>
		/// Handles the ElementRemoved event of the TypedViews collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.CollectionElementRemovedEventArgs&lt;TypedViewDefinition&gt;"/> instance containing the event data.</param>
		void TypedViews_ElementRemoved(object sender, CollectionElementRemovedEventArgs<TypedViews.TypedViewDefinition> e)
		{
			_controlledProject.IsChanged = true;
			TypedViewDefinitionRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<TypedViews.TypedViewDefinition>(e.InvolvedElement, false));
			// Removing any typed view can drop a group name that only it used, so group names are
			// invalidated unconditionally.
			GroupNamesInvalidated.RaiseEvent(this);
		}
		

		/// <summary>
		/// Handles the ListChanged event of the TypedViews collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		void TypedViews_ListChanged(object sender, ListChangedEventArgs e)
		{
			_controlledProject.IsChanged = true;
			switch(e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					TypedViewDefinitionAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<TypedViews.TypedViewDefinition>(_controlledProject.TypedViews[e.NewIndex], true));
					break;
			}
			GroupNamesInvalidated.RaiseEvent(this);
		}
		
		#endregion
		
		#region SPCalls event handlers
		

		/// <summary>
		/// Handles the SPCallDefinitionChanged event of the SPCalls collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementChangeType, GroupableModelElement&gt;"/> instance containing the event data.</param>
		void SPCalls_SPCallDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement> e)
		{
			_controlledProject.IsChanged = true;
			SPCallDefinitionChanged.RaiseEvent(sender, e);
			if(e.TypeOfChange == GroupableModelElementChangeType.GroupName)
				GroupNamesInvalidated.RaiseEvent(this);
		}
		

		/// <summary>
		/// Handles the ElementRemoved event of the SPCalls collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.CollectionElementRemovedEventArgs&lt;SPCallDefinition&gt;"/> instance containing the event data.</param>
		void SPCalls_ElementRemoved(object sender, CollectionElementRemovedEventArgs<StoredProcedureCalls.SPCallDefinition> e)
		{
			_controlledProject.IsChanged = true;
			SPCallDefinitionRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<StoredProcedureCalls.SPCallDefinition>(e.InvolvedElement, false));
			GroupNamesInvalidated.RaiseEvent(this);
		}
		

		/// <summary>
		/// Handles the ListChanged event of the SPCalls collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		void SPCalls_ListChanged(object sender, ListChangedEventArgs e)
		{
			_controlledProject.IsChanged = true;
			switch(e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					SPCallDefinitionAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<StoredProcedureCalls.SPCallDefinition>(_controlledProject.SPCalls[e.NewIndex], true));
					break;
			}
			GroupNamesInvalidated.RaiseEvent(this);
		}
		#endregion
		
		#region TvfCalls event handlers
		

		/// <summary>
		/// Handles the ListChanged event of the TvfCalls collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		void TvfCalls_ListChanged(object sender, ListChangedEventArgs e)
		{
			_controlledProject.IsChanged = true;
			switch(e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					TvfCallDefinitionAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<TvfCalls.TvfCallDefinition>(_controlledProject.TvfCalls[e.NewIndex], true));
					break;
			}
			GroupNamesInvalidated.RaiseEvent(this);
		}
		

		/// <summary>
		/// Handles the TvfCallDefinitionChanged event of the TvfCalls collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementChangeType, GroupableModelElement&gt;"/> instance containing the event data.</param>
		void TvfCalls_TvfCallDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement> e)
		{
			_controlledProject.IsChanged = true;
			TvfCallDefinitionChanged.RaiseEvent(sender, e);
			// Only a group name change leads to extra work. Other change types just mark and
			// forward.
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.GroupName:
					GroupNamesInvalidated.RaiseEvent(this);
					break;
			}
		}
		

		/// <summary>
		/// Handles the ElementRemoved event of the TvfCalls collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.CollectionElementRemovedEventArgs&lt;TvfCallDefinition&gt;"/> instance containing the event data.</param>
		void TvfCalls_ElementRemoved(object sender, CollectionElementRemovedEventArgs<TvfCalls.TvfCallDefinition> e)
		{
			_controlledProject.IsChanged = true;
			TvfCallDefinitionRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<TvfCalls.TvfCallDefinition>(e.InvolvedElement, false));
			GroupNamesInvalidated.RaiseEvent(this);
		}
		#endregion
		
		#region TypedLists event handlers
		

		/// <summary>
		/// Handles the ElementRemoved event of the TypedLists collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.CollectionElementRemovedEventArgs&lt;TypedListDefinition&gt;"/> instance containing the event data.</param>
		void TypedLists_ElementRemoved(object sender, CollectionElementRemovedEventArgs<EntityModel.TypedLists.TypedListDefinition> e)
		{
			_controlledProject.IsChanged = true;
			TypedListDefinitionRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.TypedLists.TypedListDefinition>(e.InvolvedElement, false));
			GroupNamesInvalidated.RaiseEvent(this);
		}
		

		/// <summary>
		/// Handles the ListChanged event of the TypedLists collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		void TypedLists_ListChanged(object sender, ListChangedEventArgs e)
		{
			_controlledProject.IsChanged = true;
			switch(e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					TypedListDefinitionAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.TypedLists.TypedListDefinition>(_controlledProject.TypedLists[e.NewIndex], true));
					break;
			}
			GroupNamesInvalidated.RaiseEvent(this);
		}
		

		/// <summary>
		/// Handles the TypedListDefinitionChanged event of the TypedLists collection.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;TypedListChangeType, TypedListDefinition&gt;"/> instance containing the event data.</param>
		void TypedLists_TypedListDefinitionChanged(object sender, ElementChangedEventArgs<TypedListChangeType, EntityModel.TypedLists.TypedListDefinition> e)
		{
			_controlledProject.IsChanged = true;
			TypedListDefinitionChanged.RaiseEvent(sender, e);
			// Typed lists use their own change type enum, so this group name check is separate
			// from the groupable element checks above.
			if(e.TypeOfChange == TypedListChangeType.GroupName)
				GroupNamesInvalidated.RaiseEvent(this);
		}
		#endregion
		
		#region EntityModel graph event handlers

		/// <summary>
		/// Handles the EntityDefinitionChanged event of the EntityModel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementChangeType, GroupableModelElement&gt;"/> instance containing the event data.</param>
		private void EntityModel_EntityDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, EntityModel.GroupableModelElement> e)
		{
			_controlledProject.IsChanged = true;
			// The cast throws InvalidCastException for any element that is not an
			// EntityDefinition. That happens after IsChanged is set but before anything is
			// forwarded.
			EntityModel.EntityDefinition ec = (EntityModel.EntityDefinition)e.InvolvedElement;
			EntityDefinitionChanged.RaiseEvent(sender, e);
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.GroupName:
					GroupNamesInvalidated.RaiseEvent(this);
					break;
				// Changing the inheritance type can drop the entity from the hierarchy graph. That
				// removal raises InheritanceHierarchies_VertexRemoved in turn.
				case GroupableModelElementChangeType.InheritanceType:
					// update inheritance info, e.g. if the entity is of type 'none' it shouldn't be
					// in any inheritance hierarchy. However it is, the info available will be applied to the graph.
					UpdateInheritanceInfoForEntityAndHierarchy(ec);
					break;
				case GroupableModelElementChangeType.IdentifyingFields:
					// if the Identifying fields are changed, it's possible the whole hierarchy under this entity has to be renamed
					// tagging is therefore only necessary for root entities of hierarchies.
					if((ec.InheritanceType == InheritanceHierarchyType.TargetPerEntity) && ec.IsHierarchyRoot)
					{
						// The subtypes are copied into a list first, so the loop works on a fixed
						// set even if marking a subtype leads back into these handlers.
						foreach(var subType in _controlledProject.GetAllSubtypesForEntity(ec).ToList())
						{
							subType.MarkElementAsChanged(GroupableModelElementChangeType.InheritanceHierarchy);
						}
					}
					break;
			}
		}
		

		/// <summary>
		/// Handles the VertexRemoved event of the EntityModel object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;EntityDefinition&gt;"/> instance containing the event data.</param>
		void EntityModel_VertexRemoved(object sender, GraphChangeEventArgs<EntityModel.EntityDefinition> e)
		{
			_controlledProject.IsChanged = true;
			EntityDefinitionRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.EntityDefinition>(e.InvolvedElement, false));
			// Removing an entity can remove the last element of a group, so group names are
			// reloaded.
			GroupNamesInvalidated.RaiseEvent(this);
		}
		

		/// <summary>
		/// Handles the VertexAdded event of the EntityModel object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;EntityDefinition&gt;"/> instance containing the event data.</param>
		void EntityModel_VertexAdded(object sender, GraphChangeEventArgs<EntityModel.EntityDefinition> e)
		{
			_controlledProject.IsChanged = true;
			EntityDefinitionAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<EntityModel.EntityDefinition>(e.InvolvedElement, true));
			// A new entity may introduce a new group name.
			GroupNamesInvalidated.RaiseEvent(this);
		}
		#endregion
		#endregion
		
		#region private internal methods


		/// <summary>
		/// Renames constraints in the driver tied to renamed tables or fields, so the constraints in the driver stay in sync with
		/// the renamed elements.
		/// </summary>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs"/> instance containing the event data.</param>
		private void RenameConstraintsIfNecessary(Core.EventArguments.ContainedElementActionEventArgs e)
		{
			// When no project is bound, nothing is renamed.
			if(_controlledProject == null)
			{
				return;
			}
			switch(e.TypeOfContainedElement)
			{
				#region Table

				case Core.ContainedElementType.Table:
					// Renames are only recognised when the related arguments carry a table change
					// of type Name. Other table changes and other argument types do nothing.
					var tableChange = e.RelatedEventArgs as ElementChangedEventArgs<DBTableChangeType, DBTable>;
					if(tableChange != null)
					{
						if(tableChange.TypeOfChange == DBTableChangeType.Name)
						{
							// The driver ID is passed so only constraints in that driver's
							// metadata are updated.
							_controlledProject.ReflectTableRenameInConstraints(e.DriverID, tableChange.InvolvedElement);
						}
					}
					break;

				#endregion
				#region TableField
				case Core.ContainedElementType.TableField:
					// Field renames work like table renames. Only a Name change of a DBTableField
					// renames constraints.
					var fieldChange = e.RelatedEventArgs as ElementChangedEventArgs<DBTableFieldChangeType, DBTableField>;
					if(fieldChange != null)
					{
						if(fieldChange.TypeOfChange == DBTableFieldChangeType.Name)
						{
							_controlledProject.ReflectTableFieldRenameInConstraints(e.DriverID, fieldChange.InvolvedElement);
						}
					}
					break;
				#endregion
			}
		}
		#endregion
	}
}
