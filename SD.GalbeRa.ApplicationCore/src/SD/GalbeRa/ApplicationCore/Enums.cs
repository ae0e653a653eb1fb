using System;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Enumeration with the type of element to import
	/// </summary>
	public enum ImportableElementType {
		/// <summary>
		/// Entity
		/// </summary>
		Entity,
		/// <summary>
		/// TypedList
		/// </summary>
		TypedList,
		/// <summary>
		/// TypedView
		/// </summary>
		TypedView,
		/// <summary>
		/// SPCall
		/// </summary>
		StoredProcedureCall,

		/// <summary>
		/// Value type.
		/// </summary>
		ValueType,

		/// <summary>
		/// Tvf call.
		/// </summary>
		TvfCall,

		/// <summary>
		/// Root document definition
		/// </summary>
		RootDocumentDefinition,
	}

	/// <summary>
	/// LicenseType enumeration
	/// </summary>
	public enum LicenseType {
		/// <summary>
		/// Trial license type (demo mode)
		/// </summary>
		Trial,
		/// <summary>
		/// Beta license type
		/// </summary>
		Beta,
		/// <summary>
		/// Normal license type
		/// </summary>
		Normal,
		/// <summary>
		/// Lite license type
		/// </summary>
		Lite,
		/// <summary>
		/// Standard license type
		/// </summary>
		Standard,
		/// <summary>
		/// Professional license type
		/// </summary>
		Professional,
		/// <summary>
		/// Enterprise license type
		/// </summary>
		Enterprise,
		/// <summary>
		/// Personal license type, with a subscription
		/// </summary>
		Personal,
		/// <summary>
		/// Subscription license type
		/// </summary>
		Subscription
	}	

	/// <summary>
	/// Delegate for logging a line to the application output.
	/// </summary>
	/// <param name="lineToLog">The line to log.</param>
	/// <param name="source">The source of the line.</param>
	/// <param name="isVerboseMessage">if true, the line is a verbose message.</param>
	/// <param name="appendNewLine">if true, a newline is appended after the line.</param>
	public delegate void LogLineInApplicationOutputCallBack(string lineToLog, string source, bool isVerboseMessage, bool appendNewLine);

	/// <summary>
	/// Defines which message kinds are checked in a log viewer.
	/// </summary>
	[Flags]
	public enum LogViewerCheckboxState {
		/// <summary>
		/// Nothing checked
		/// </summary>
		None = 0,
		/// <summary>
		/// Errors are shown
		/// </summary>
		Errors = 1,
		/// <summary>
		/// Normal messages are shown
		/// </summary>
		NormalMessages = 2,
		/// <summary>
		/// Changes are shown
		/// </summary>
		Changes = 4
	}

	/// <summary>
	/// Defines the context a log viewer is shown in.
	/// </summary>
	public enum LogViewerContext {
		/// <summary>
		/// Log of a relational model data sync
		/// </summary>
		SyncRelationalModelDataLog = 0,
		/// <summary>
		/// Log of the generator
		/// </summary>
		GeneratorLog = 1,
		/// <summary>
		/// Log of the type converter mapping
		/// </summary>
		TypeConverterMappingLog = 2,
		/// <summary>
		/// Log of a catalog / schema removal
		/// </summary>
		CatalogSchemaRemoval = 3,
		/// <summary>
		/// Custom log
		/// </summary>
		Custom = 4,
		/// <summary>
		/// Custom log with changes
		/// </summary>
		CustomWithChanges = 5,
		/// <summary>
		/// Log of an automatic mapping
		/// </summary>
		AutoMap = 6,
		/// <summary>
		/// Log of an import
		/// </summary>
		ImportLog = 7,
		/// <summary>
		/// Snapshot of the model
		/// </summary>
		ModelSnapshot = 8,
		/// <summary>
		/// Snapshot of the contents of a model canvas
		/// </summary>
		ModelCanvasContentSnapshot = 9,
		/// <summary>
		/// Details of what an adapter saves
		/// </summary>
		AdapterToSaveDetails = 10,
		/// <summary>
		/// Details of what a self servicing adapter saves
		/// </summary>
		SelfServicingAdapterToSaveDetails = 11,
		/// <summary>
		/// Details of the usage of a self servicing adapter
		/// </summary>
		SelfServicingAdapterUsageDetails = 12,
		/// <summary>
		/// Details of a transaction
		/// </summary>
		TransactionDetails = 13,
		/// <summary>
		/// Log of a transaction
		/// </summary>
		TransactionLog = 14,
		/// <summary>
		/// Log of the application
		/// </summary>
		ApplicationLog = 15
	}

	/// <summary>
	/// Defines the kind of field which can be mapped.
	/// </summary>
	public enum MappableFieldType {
		/// <summary>
		/// Field element
		/// </summary>
		FieldElement = 0,
		/// <summary>
		/// Foreign key field
		/// </summary>
		ForeignKeyField = 1
	}

	/// <summary>
	/// Defines the element type of the entity hierarchy.
	/// </summary>
	public enum InheritanceHierarchyType {
		/// <summary>
		/// Entity doesn't participate in inheritance
		/// </summary>
		None = 0,

		/// <summary>
		/// Target per entity hierarchy
		/// </summary>
		TargetPerEntityHierarchy,

		/// <summary>
		/// Target per entity inheritance schema
		/// </summary>
		TargetPerEntity
	}

	/// <summary>
	/// Enum which represents the join hint used for typedlists.
	/// </summary>
	public enum JoinHint {
		/// <summary>
		/// No join hint defined.
		/// </summary>
		None = 0,
		/// <summary>
		/// Inner join
		/// </summary>
		Inner = 1,
		/// <summary>
		/// Left outer join
		/// </summary>
		Left = 2,
		/// <summary>
		/// Right outer join
		/// </summary>
		Right = 3,
		/// <summary>
		/// Cross join
		/// </summary>
		Cross = 4
	}


	/// <summary>
	/// Enum of mapping data change types
	/// </summary>
	public enum MappingDataChangeType {
		/// <summary>
		/// MappingData object was added to the mapping data collection
		/// </summary>
		MappingDataAdded,
		/// <summary>
		/// MappingData object was removed from the mapping data collection
		/// </summary>
		MappingDataRemoved
	}

	/// <summary>
	/// Defines the possible values of the MappingType enum
	/// </summary>
	public enum MappingType {
		/// <summary>
		/// Mapping between an Entity and a database table
		/// </summary>
		EntityMapping = 0,
		/// <summary>
		/// Mapping between a TypedView and a database view
		/// </summary>
		TypedViewMaping = 1,
		/// <summary>
		/// Mapping between a SPCall and a stored procedure (action or retrieval)
		/// </summary>
		SPCallMapping = 2,
		/// <summary>
		/// Mapping between a table valued function call and a table valued function.
		/// </summary>
		TvfCallMapping = 3
	}

	/// <summary>
	/// Enum with the types of informational messages tracked in LogNode instances.
	/// </summary>
	public enum MessageType {
		/// <summary>
		/// Normal, no emphasis
		/// </summary>
		NormalMessage = 0,

		/// <summary>
		/// Warning
		/// </summary>
		WarningMessage,

		/// <summary>
		/// Error
		/// </summary>
		ErrorMessage,

		/// <summary>
		/// Informational message
		/// </summary>
		InformationMessage,
		/// <summary>
		/// An exception
		/// </summary>
		Exception,
		/// <summary>
		/// The type of the message isn't known
		/// </summary>
		Unknown
	};

	/// <summary>
	/// Defines the change actions this project element can undergo while it is added or removed to the project.
	/// </summary>
	public enum MetaDataChangeType {
		/// <summary>
		/// MetaData object was added to a collection
		/// </summary>
		MetaDataAdded,

		/// <summary>
		/// MetaData object was removed from a collection
		/// </summary>
		MetaDataRemoved,

		/// <summary>
		/// Container of MetaData object was changed
		/// </summary>
		MetaDataContainerChanged
	}

	/// <summary>
	/// Enum of whole object change types
	/// </summary>
	public enum ModelViewChangeType {
		/// <summary>
		/// Name of model changed
		/// </summary>
		Name,
		/// <summary>
		/// Documentation of model / view changed
		/// </summary>
		Documentation,
		/// <summary>
		/// Layout coordinates of model view changed.
		/// </summary>
		LayoutCoordinates,
		/// <summary>
		/// Entities collection of model changed
		/// </summary>
		Entities
	}
	/// <summary>
	/// Enum of navigator change types
	/// </summary>
	public enum NavigatorChangeType {
		/// <summary>
		/// Change is the Name of the navigator
		/// </summary>
		NavigatorName,
		/// <summary>
		/// Change is the cardinality of the navigator
		/// </summary>
		Cardinality
	}
	/// <summary>
	/// Enum for the action of the core to perform when it encounters orphaned elements which need to be removed.
	/// </summary>
	public enum NonExcludableOrphanedElementDetectedActionType {
		/// <summary>
		/// Ignore completely
		/// </summary>
		Ignore = 0,

		/// <summary>
		/// Log that the item is orphaned
		/// </summary>
		LogRemarkOnly,

		/// <summary>
		/// Log the item is orphaned, it will be removed and raise a warning in output window.
		/// </summary>
		RaiseError,

		/// <summary>
		/// Log a notice the item is orphaned, it will be removed
		/// </summary>
		RaiseWarning,

		/// <summary>
		/// Mark the item for deletion, so the user can decide low level on what to do.
		/// </summary>
		MarkForDeletion
	}
	/// <summary>
	/// Enum of whole object change types
	/// </summary>
	public enum ObjectChangeType {
		/// <summary>
		/// Core change in entity
		/// </summary>
		EntityCore,
		/// <summary>
		/// Complete change in entity
		/// </summary>
		EntityComplete,
		/// <summary>
		/// Fields change in entity
		/// </summary>
		EntityFields,
		/// <summary>
		/// Relation change in entity
		/// </summary>
		EntityRelations,
		/// <summary>
		/// Custom properties change in entity
		/// </summary>
		EntityCustomProperties,
		/// <summary>
		/// Fields on a related entity's fields change
		/// </summary>
		EntityFieldsOnRelatedEntityFields,
		/// <summary>
		/// Hierarchy type change for entity (type, columns etc)
		/// </summary>
		EntityHierarchyData,
		/// <summary>
		/// Contained elements change in entity
		/// </summary>
		EntityContainedElements,
		/// <summary>
		/// Core change in typedlist
		/// </summary>
		TypedListCore,
		/// <summary>
		/// Complete change in typedlist
		/// </summary>
		TypedListComplete,
		/// <summary>
		/// Fields change in typedlist
		/// </summary>
		TypedListFields,
		/// <summary>
		/// Custom properties change in typedlist
		/// </summary>
		TypedListCustomProperties,
		/// <summary>
		/// The list of entity names with aliases used in the typedlist change.
		/// </summary>
		TypedListEntityAlias,
		/// <summary>
		/// Core change in typedview
		/// </summary>
		TypedViewCore,
		/// <summary>
		/// Complete change in typedview
		/// </summary>
		TypedViewComplete,
		/// <summary>
		/// Fields change in typedview
		/// </summary>
		TypedViewFields,
		/// <summary>
		/// Custom properties change in typedview
		/// </summary>
		TypedViewCustomProperties,
		/// <summary>
		/// Core change in spcall
		/// </summary>
		SPCallCore,
		/// <summary>
		/// Complete change in spcall
		/// </summary>
		SPCallComplete,
		/// <summary>
		/// Parameters change in spcall
		/// </summary>
		SPCallParameters,
		/// <summary>
		/// Custom properties change in spcall
		/// </summary>
		SPCallCustomProperties
	}

    /// <summary>
    /// Enum for parallel event types
    /// </summary>
    public enum ParallelWorkEventType
    {
        /// <summary>
        /// Not known at all what's wrong
        /// </summary>
        Unknown,
        /// <summary>
        /// The worker and connected event has successfully completed
        /// </summary>
        Succeeded,
        /// <summary>
        /// The worker has failed and work can't be completed, but the event and connected events might still be able to succeed after restart or re-run
        /// </summary>
        Failed,
        /// <summary>
        /// a data change has occured, work will have to re-run.
        /// </summary>
        Changed
    }

    /// <summary>
    /// class with work ID definitions
    /// </summary>
    public static class ParallelWorkID
    {
        /// <summary>
        /// Work to perform: meta data work
        /// </summary>
        public const string MetaDataWork = "MetaDataWork";
        /// <summary>
        /// Work to perform: mapping data work
        /// </summary>
        public const string MappingDataWork = "MappingDataWork";
        /// <summary>
        /// Work to perform: Model data work
        /// </summary>
        public const string ModelDataWork = "ModelDataWork";
        /// <summary>
        /// Work to perform: Derived model data work
        /// </summary>
        public const string DerivedModelDataWork = "DerivedModelDataWork";
        /// <summary>
        /// Work to perform: model data validation
        /// </summary>
        public const string ModelDataValidation = "ModelDataValidation";
        /// <summary>
        /// Work to perform: mapping data validation
        /// </summary>
        public const string MappingDataValidation = "MappingDataValidation";
        /// <summary>
        /// Work to perform: Entity model framework validation
        /// </summary>
        public const string EntityModelFrameworkValidation = "EntityModelFrameworkValidation";
        /// <summary>
        /// Work to perform: model data code generation
        /// </summary>
        public const string ModelDataCodeGeneration = "ModelDataCodeGeneration";
        /// <summary>
        /// Work to perform: mapping data code generation
        /// </summary>
        public const string MappingDataCodeGeneration = "MappingDataCodeGeneration";
        /// <summary>
        /// Work to perform: meta data DDL export check
        /// </summary>
        public const string MetaDataDDLExportCheck = "MetaDataDDLExportCheck";
        /// <summary>
        /// Work to perform: derived model data validation
        /// </summary>
        public const string DerivedModelDataValidation = "DerivedModelDataValidation";
        /// <summary>
        /// Work to perform: EntityModel data analysis
        /// </summary>
        public const string EntityModelDataAnalysis = "EntityModelDataAnalysis";
        /// <summary>
        /// Work to perform: metadata analysis
        /// </summary>
        public const string MetaDataAnalysis = "MetaDataAnalysis";
        /// <summary>
        /// Work to perform: Orphan element adjustment
        /// </summary>
        public const string OrphanElementAdjustment = "OrphanElementAdjustment";
    }

    /// <summary>
    /// Defines possible operators between left/right values per rule value
    /// </summary>
    public enum PerformRuleOperator {
		/// <summary>
		/// No operator specified
		/// </summary>
		NoOp = 0,
		/// <summary>
		/// equal to
		/// </summary>
		Equal = 1,
		/// <summary>
		/// not equal to
		/// </summary>
		NotEqual = 2,
		/// <summary>
		/// in list
		/// </summary>
		In = 3,
		/// <summary>
		/// not in list
		/// </summary>
		NotIn = 4
	}
	/// <summary>
	/// Type of plugin
	/// </summary>
	public enum PluginExecutionType {
		/// <summary>
		/// Normal execution run
		/// </summary>
		Normal,
		/// <summary>
		/// Run before the element undergoes action using B.U.I.
		/// </summary>
		BeforeAction,
		/// <summary>
		/// Asynchronous execution
		/// </summary>
		Async
	}

	/// <summary>
	/// Enumeration with the potential targets of plugins
	/// </summary>
	[Flags]
	public enum PluginTargetType {
		/// <summary>
		/// Target is unspecified
		/// </summary>
		None = 0,
		/// <summary>
		/// Target is an entity
		/// </summary>
		Entity = 1,
		/// <summary>
		/// Target is a typed list
		/// </summary>
		TypedList = 2,
		/// <summary>
		/// Target is a typed view
		/// </summary>
		TypedView = 4,
		/// <summary>
		/// Target is a stored procedure call
		/// </summary>
		SPCall = 8,
		/// <summary>
		/// Target is a value type
		/// </summary>
		ValueType = 16,
		/// <summary>
		/// Target is a project
		/// </summary>
		Project = 32,
		/// <summary>
		/// Target is a core project tree object 
		/// </summary>
		Object = 64,
		/// <summary>
		/// Target is a group, to be used in normal tasks but also in TaskGroup
		/// </summary>
		Group = 128,
		/// <summary>
		/// Tvf call.
		/// </summary>
		TvfCall = 256,
		/// <summary>
		/// Root document definition
		/// </summary>
		RootDocument = 512,
		/// <summary>Derived model analysis target.</summary>
		EntityModel = 1024,
		/// <summary>Derived model analysis target.</summary>
		DerivedModel = 2048
	}

	/// <summary>
	/// Type of plugin
	/// </summary>
	public enum PluginType {
		/// <summary>
		/// Normal plugin which can be called to be run per element and for multiple elements at once
		/// </summary>
		SingleAndMultiElementPlugin,
		/// <summary>
		/// Plugin which can be executed directly, performs a single instance action. Hybrid types not allowed
		/// </summary>
		DirectRun,
		/// <summary>
		/// plugin which is prepared by the system to run on all elements for specified element type
		/// </summary>
		System,
		/// <summary>
		/// Plugin which loads a model
		/// </summary>
		ModelLoaderPlugin = 3
	}

	/// <summary>
	/// Enum of targets in the project tree.
	/// </summary>
	public enum ProjectElementType {
		/// <summary>
		/// Entity project element
		/// </summary>
		Entity = 0,

		/// <summary>
		/// TypedList project element
		/// </summary>
		TypedList,

		/// <summary>
		/// TypedView project element
		/// </summary>
		TypedView,

		/// <summary>
		/// SPCall project element
		/// </summary>
		SPCall,

		/// <summary>
		/// TvfCall project element
		/// </summary>
		TvfCall
	}

	/// <summary>
	/// Enum which defines the possible ways the core can name an element in the relational model data
	/// </summary>
	public enum RelationalModelDataElementNameCasingType {
		/// <summary>
		/// All Upper Case names
		/// </summary>
		AllUpperCase = 1,

		/// <summary>
		/// All Lower Case names
		/// </summary>
		AllLowerCase = 2,

		/// <summary>
		/// Casing as set in the project
		/// </summary>
		AsProjectElement = 3
	}

	/// <summary>
	/// Enum of relationshipedge change types
	/// </summary>
	public enum RelationshipEdgeChangeType {
		/// <summary>
		/// StartEntity is optional property
		/// </summary>
		StartEntityIsOptional,
		/// <summary>
		/// EndEntity is optional property
		/// </summary>
		EndEntityIsOptional,
		/// <summary>
		/// RelationshipType property has changed
		/// </summary>
		RelationshipType,
		/// <summary>
		/// Start entity navigator property has changed
		/// </summary>
		StartEntityNavigator,
		/// <summary>
		/// End entity navigator property has changed
		/// </summary>
		EndEntityNavigator,
		/// <summary>
		/// inner relationship property has changed
		/// </summary>
		InnerRelationship,
		/// <summary>
		/// Stare entity field is pk side of relationship property has changed
		/// </summary>
		StartEntityIsPkSide,
		/// <summary>
		/// Fieldrelationship collection changed
		/// </summary>
		FieldRelationship,
		/// <summary>
		/// ModelOnly property has changed
		/// </summary>
		ModelOnly,
		/// <summary>
		/// Update rule action property has changed
		/// </summary>
		UpdateRuleAction,
		/// <summary>
		/// delete rule action property has changed
		/// </summary>
		DeleteRuleAction
	}

	/// <summary>
	/// Enumeration which contains the possible target elements for reverse engineered data.
	/// </summary>
	public enum ReverseEngineerTargetType {
		/// <summary>
		/// Type is unknown
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Reverse engineer to Entity
		/// </summary>
		Entity = 1,

		/// <summary>
		/// Reverse engineer to TypedView
		/// </summary>
		TypedView = 2,

		/// <summary>
		/// Reverse engineer to StoreProcedureCall
		/// </summary>
		StoredProcedureCall = 3,

		/// <summary>
		/// Reverse engineer to table valued function call
		/// </summary>
		TableValuedFunctionCall = 4
	}

	/// <summary>
	/// Defines the type of element passed in to the Plugin.Run method
	/// </summary>
	public enum RunPluginEventArgumentType {
		/// <summary>
		/// Argument type not defined
		/// </summary>
		Undefined = 0,
		/// <summary>
		/// Entitydefinition type passed as eventargs
		/// </summary>
		EntityDefinition = 1,
		/// <summary>
		/// TypedListDefinition type passed as eventargs
		/// </summary>
		TypedListDefinition = 2,
		/// <summary>
		/// TypedViewDefinition type passed as eventargs
		/// </summary>
		TypedViewDefinition = 3,
		/// <summary>
		/// SPCallDefinition type passed as eventargs
		/// </summary>
		SPCallDefinition = 4,
		/// <summary>
		/// ValueType definition type passed as eventargs		
		/// </summary>
		ValueTypeDefinition = 5,
		/// <summary>
		/// Project instance passed as eventargs
		/// </summary>
		Project = 6,
		/// <summary>
		/// Entities collection instance passed as eventargs
		/// </summary>
		Entities = 7,
		/// <summary>
		/// TypedLists collection instance passed as eventargs
		/// </summary>
		TypedLists = 8,
		/// <summary>
		/// TypedViews collection instance passed as eventargs
		/// </summary>
		TypedViews = 9,
		/// <summary>
		/// SPCalls collection instance passed as eventargs
		/// </summary>
		SPCalls = 10,
		/// <summary>
		/// TvfCalls collection instance passed as eventargs
		/// </summary>
		TvfCalls = 11,
		/// <summary>
		/// ValueTypes collection instance passed as eventargs
		/// </summary>
		ValueTypes = 12,
		/// <summary>
		/// The event argument is just a string value with the target of the plugin being selected.
		/// </summary>
		TargetValue = 13,
		/// <summary>
		/// TvfCallDefinition type passed as eventargs
		/// </summary>
		TvfCallDefinition = 14,
		/// <summary>
		/// A set of objects passed as eventargs
		/// </summary>
		Objects = 15
	}

	/// <summary>
	/// Enum value for scenario aspect definitions
	/// </summary>
	[Flags]
    public enum ScenarioAspectType {
		/// <summary>
		/// Not defined, so not an aspect
		/// </summary>
		Undefined = 0,
        /// <summary>
        /// Aspect is database first
        /// </summary>
        DatabaseFirst = 1,
		/// <summary>
		/// Aspect is modelfirst
		/// </summary>
		ModelFirst = 2,
		/// <summary>
		/// Aspect is new project
		/// </summary>
		NewProject = 4,
        /// <summary>
        /// Aspect is existing project
        /// </summary>
        ExistingProject = 8,
        /// <summary>
        /// Any aspect where database is involved in some matter.
        /// </summary>
        DatabaseFirstAll = DatabaseFirst | NewProject | ExistingProject,
        /// <summary>
        /// Any aspect where modelfirst involved
        /// </summary>
        ModelFirstAll = ModelFirst | NewProject | ExistingProject,
		/// <summary>
		/// Any aspect combination
		/// </summary>
		All = ModelFirst | NewProject | DatabaseFirst | ExistingProject
	}

	/// <summary>
	/// Defines the search query language type
	/// </summary>
	public enum SearchQueryLanguageType {
		/// <summary>
		/// C# language is used, subset of the C# language.
		/// </summary>
		CSharp = 0,
		/// <summary>
		/// VB.NET language is used, subset of the VB.NET language
		/// </summary>
		VBNet = 1
	}

	/// <summary>
	/// Enum defining which type of element search can be used to search.
	/// </summary>
	public enum SearchableElementType {
		/// <summary>
		/// No search type defined
		/// </summary>
		None = 0,

		/// <summary>
		/// Entity element
		/// </summary>
		Entity = 1,

		/// <summary>
		/// ValueType element
		/// </summary>
		ValueType = 2,

		/// <summary>
		/// TypedList element
		/// </summary>
		TypedList = 3,

		/// <summary>
		/// TypedView element
		/// </summary>
		TypedView = 4,

		/// <summary>
		/// Stored procedure call element
		/// </summary>
		StoredProcedureCall = 5,

		/// <summary>
		/// Normal field element
		/// </summary>
		NormalField = 6,

		/// <summary>
		/// Stored procedure call parameter
		/// </summary>
		StoredProcedureCallParameter = 7,

		/// <summary>
		/// Field which is mapped onto a related field
		/// </summary>
		FieldMappedOntoRelatedField = 8,

		/// <summary>
		/// Navigator element
		/// </summary>
		Navigator = 9,

		/// <summary>
		/// Relationship element
		/// </summary>
		Relationship = 10,

		/// <summary>
		/// TypedListField element
		/// </summary>
		TypedListField = 11,

		/// <summary>
		/// Catalog element
		/// </summary>
		Catalog = 12,
		/// <summary>
		/// Schema element
		/// </summary>
		Schema = 13,
		/// <summary>
		/// Table element
		/// </summary>
		Table = 14,
		/// <summary>
		/// View element
		/// </summary>
		View = 15,
		/// <summary>
		/// StoredProcedure element
		/// </summary>
		StoredProcedure = 16,
		/// <summary>
		/// TableField element
		/// </summary>
		TableField = 17,
		/// <summary>
		/// ViewField element
		/// </summary>
		ViewField = 18,
		/// <summary>
		/// StoredProcedureParameter element
		/// </summary>
		StoredProcedureParameter = 19,
		/// <summary>
		/// ForeignKeyConstraint element
		/// </summary>
		ForeignKeyConstraint = 20,
		/// <summary>
		/// UniqueConstraint element
		/// </summary>
		UniqueConstraint = 21,
		/// <summary>
		/// Sequence element
		/// </summary>
		Sequence = 22,
		/// <summary>
		/// Resultset element
		/// </summary>
		Resultset = 23,
		/// <summary>
		/// Enumerable element
		/// </summary>
		Enumerable = 24,
		/// <summary>
		/// Scalar element
		/// </summary>
		Scalar = 25,
		/// <summary>
		/// TableValuedFunction element
		/// </summary>
		TableValuedFunction = 26,
		/// <summary>
		/// TableValuedFunctionParameter element
		/// </summary>
		TableValuedFunctionParameter = 27,
		/// <summary>
		/// TableValuedFunctionCall element
		/// </summary>
		TableValuedFunctionCall = 28,
		/// <summary>
		/// TableValuedFunctionCallParameter element
		/// </summary>
		TableValuedFunctionCallParameter = 29,

		/// <summary>
		/// RootDerivedElement element
		/// </summary>
		RootDerivedElement = 30,

		/// <summary>
		/// EmbeddedDerivedElement element
		/// </summary>
		EmbeddedDerivedElement = 31,

		/// <summary>
		/// The derived element field
		/// </summary>
		DerivedElementField = 32,

		/// <summary>
		/// Derived model
		/// </summary>
		DerivedModel = 33
	}

	/// <summary>
	/// defines the operator used for SettingRuleExpression instances
	/// </summary>
	public enum SettingRuleExpressionOperator {
		/// <summary>
		/// No operator is used
		/// </summary>
		NoOp = 0,
		/// <summary>
		/// equal to
		/// </summary>
		Equal = 1,
		/// <summary>
		/// not equal to
		/// </summary>
		NotEqual = 2,
		/// <summary>
		/// lesser or equal to
		/// </summary>
		LesserEqual = 3,
		/// <summary>
		/// lesser then
		/// </summary>
		LesserThan = 4,
		/// <summary>
		/// greater or equal to
		/// </summary>
		GreaterEqual = 5,
		/// <summary>
		/// greater then
		/// </summary>
		GreaterThan = 6,
		/// <summary>
		/// compare to true
		/// </summary>
		IsTrue = 7,
		/// <summary>
		/// compare to false
		/// </summary>
		IsFalse = 8,
		/// <summary>
		/// must contain
		/// </summary>
		Contains=9,
		/// <summary>
		/// must not contain
		/// </summary>
		NotContains = 10,
		/// <summary>
		/// must start with
		/// </summary>
		StartsWith = 11,
		/// <summary>
		/// must not start with
		/// </summary>
		NotStartsWith = 12,
		/// <summary>
		/// must end with
		/// </summary>
		EndsWith = 13,
		/// <summary>
		/// must not end with
		/// </summary>
		NotEndsWith = 14
	}

	/// <summary>
	/// Defines possible operators between left/right expression
	/// </summary>
	public enum SettingRuleOperator {
		/// <summary>
		/// No operator specified
		/// </summary>
		NoOp = 0,
		/// <summary>
		/// and (&amp;&amp;)
		/// </summary>
		And = 1,
		/// <summary>
		/// or (||)
		/// </summary>
		Or = 2,
		/// <summary>
		/// and not !(&amp;&amp;)
		/// </summary>
		AndNot = 3,
		/// <summary>
		/// or not !(||)
		/// </summary>
		OrNot = 4
	}

	/// <summary>
	/// Defines the possible data sources to pass in to the CodeGenerationScenarioForm.SetupForms call.
	/// </summary>
	public enum SourceLocationDataType {
		/// <summary>
		/// type of source location is unknown
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// source location is related to a request to manually enter meta data
		/// </summary>
		RequestMetaDataManual = 1,

		/// <summary>
		/// source location is related to a request to retrieve meta data
		/// </summary>
		RequestMetaDataRetrieve = 2,

		/// <summary>
		/// source location is a project's ProjectProperties form
		/// </summary>
		ProjectProperties = 3,

		/// <summary>
		/// source location is a EntityDefinition
		/// </summary>
		EntityDefinition = 4,

		/// <summary>
		/// source location is a SPCallDefinition
		/// </summary>
		SPCallDefinition = 5,

		/// <summary>
		/// source location is a TypedListDefinition
		/// </summary>
		TypedListDefinition = 6,


		/// <summary>
		/// source location is a TypedViewDefinition
		/// </summary>
		TypedViewDefinition = 7,

		/// <summary>
		/// source location is a ValueTypeDefinition
		/// </summary>
		ValueTypeDefinition = 8,

		/// <summary>
		/// source location is a RelationshipEdge
		/// </summary>
		Relationship = 9,

		/// <summary>
		/// source location is an open source file for editing in a texteditor.
		/// </summary>
		FileOpenInTextEditor = 10,

		/// <summary>
		/// source location is an element search result element.
		/// </summary>
		ElementSearch = 11,

		/// <summary>
		/// Source location is a tvfcalldefinition 
		/// </summary>
		TvfCallDefinition = 12,

		/// <summary>
		/// Source location is related to a request to purchase a license through a buy license form.
		/// </summary>
		BuyLicense = 13,

		/// <summary>
		/// Source location is the setup/overview screen of the Sync RMD plugin.
		/// </summary>
		SyncRelationalModelData = 14,

		/// <summary>
		/// Source location is a RootDocumentDefinition
		/// </summary>
		RootDocumentDefinition = 15,

		/// <summary>
		/// Source location is a reverse engineering request, configuring the Reverse Engineering project request.
		/// </summary>
		ReverseEngineeringRequest = 16,

		/// <summary>
		/// Source location is a request to create inheritance hierarchies from existing entity information.
		/// </summary>
		CreateInheritanceHierarchesRequest = 17,

		/// <summary>
		/// Source location is a request to refactor fields to a value type.
		/// </summary>
		RefactorFieldsToValueTypeRequest = 18,
	}

	/// <summary>
	/// Defines hints for the used editor, so it's possible to show a specific tabpage before the SetForms is called, e.g., with a hint of typed view fields, the typed view fields tab could be selected before the form is loaded.
	/// </summary>
	public enum SourceLocationEditorHintType {
		/// <summary>
		/// type is unknown
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// hint is for fields which are used in the source location editor. This could be entity fields, SP call fields etc. If a field isn't visible, programmatically this can be used to indicate to the source location node that the element with
		/// that specific field should be scrolled into view
		/// </summary>
		Fields = 1,

		/// <summary>
		/// hint is for the mapping policies in the source location's editor.
		/// </summary>
		Mappings = 2,

		/// <summary>
		/// hint is for the inheritance info which is part of the entity's definition.
		/// </summary>
		InheritanceInfo = 3,

		/// <summary>
		/// hint is for the code generation options form.
		/// </summary>
		CodeGenerationInfo = 4,

		/// <summary>
		/// hint is for the relationships in the editor.
		/// </summary>
		Relationships = 5,

		/// <summary>
		/// hint is for the Fields on the Fields/Unique Constraints tab
		/// </summary>
		Fields_UniqueConstraints=6,

		/// <summary>
		/// hint is for Fields on the field removal form 
		/// </summary>
		Fields_Forfs = 7,

		/// <summary>
		/// Hint is for the spcall editor, return type panel and the mappings tab page.
		/// </summary>
		ReturnType_Mappings = 8,
		/// <summary>
		/// The identifying fields
		/// </summary>
		PK = 9,
		/// <summary>
		/// The foreign key fields
		/// </summary>
		EntityElements_ForeignKeyMappedField = 10,
		/// <summary>
		/// The custom getter of a field of the return type of a table valued function call
		/// </summary>
		TvfCallReturnFieldCustomGetter = 11,
		/// <summary>
		/// Hint is for the properties of a field: the fields tab page, with the field selected.
		/// </summary>
		FieldProperties = 12
	}


	/// <summary>
	/// Enum defining how to order tables before they are dropped from the external set of tables
	/// </summary>
	public enum TableOrderSpecification {
		/// <summary>
		/// Order by name
		/// </summary>
		Name = 0,

		/// <summary>
		/// Order by dependency, WRT to foreign key constraints
		/// </summary>
		Dependency = 1,

		/// <summary>
		/// Order by reverse dependency, WRT to foreign key constraints, so the reverse ordered list of the one from the Dependency enum value.
		/// </summary>
		ReverseDependency = 2
	}

	/// <summary>
	/// Defines the TaskGroup type
	/// </summary>
	public enum TaskGroupElementType {
		/// <summary>
		/// Element is a Task
		/// </summary>
		Task,

		/// <summary>
		/// element is a TaskGroup (e.g. a number of linked tasks between two targets)
		/// </summary>
		TaskGroup
	}

	/// <summary>
	/// Enumeration which defines the valid values for the valuetype for TaskParameter
	/// </summary>
	public enum TaskParameterValueType {
		/// <summary>
		/// Value is of type string
		/// </summary>
		String = 0,
		/// <summary>
		/// Value is of type bool
		/// </summary>
		Boolean = 1,
		/// <summary>
		/// Value is a template ID
		/// </summary>
		TemplateID = 2,
		/// <summary>
		/// Value is an emit type (EmitType enum)
		/// </summary>
		EmitType = 3
	}

	/// <summary>
	/// Enum with the types of templates which can be loaded by the generator
	/// </summary>
	public enum TemplateType {
		/// <summary>
		/// Unknown template type
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Elderia template
		/// </summary>
		Lpt = 1,
		/// <summary>
		/// Tdl Template
		/// </summary>
		Tdl = 2
	}
	/// <summary>
	/// Enumeration with tristate bool values
	/// </summary>
	public enum TriStateBool {
		/// <summary>
		/// Default
		/// </summary>
		Default = 0,
		/// <summary>
		/// True
		/// </summary>
		True = 1,
		/// <summary>
		/// False
		/// </summary>
		False = 2
	}

	/// <summary>
	/// Enum which defines the possible values for the ChangeType event in the TypeShortcut class.
	/// </summary>
	public enum TypeShortcutChangeType {
		/// <summary>
		/// Shortcut name changed
		/// </summary>
		Shortcut = 0,

		/// <summary>
		/// Represented type changed
		/// </summary>
		RepresentedType = 1,

		/// <summary>
		/// defaultvalue (per database) changed
		/// </summary>
		DefaultValues
	}

	/// <summary>
	/// Enum of typedlist change types
	/// </summary>
	public enum TypedListChangeType {
		/// <summary>
		/// The name of the element changed
		/// </summary>
		Name,
		/// <summary>
		/// The group name the element is part of
		/// </summary>
		GroupName,
		/// <summary>
		/// Change is in ContainedEntityAlias property
		/// </summary>
		ContainedEntityAlias,
		/// <summary>
		/// Change is in entity aliases set property
		/// </summary>
		EntityAliasesSet,
		/// <summary>
		/// Change is in relationships set property
		/// </summary>
		Relationships,
		/// <summary>
		/// Change is in ContainedEntityField property
		/// </summary>
		ContainedEntityField,
		/// <summary>
		/// Change is in collection Fields
		/// </summary>
		Fields,
		/// <summary>
		/// A field was removed
		/// </summary>
		FieldRemoved,
		/// <summary>
		/// A field was renamed
		/// </summary>
		FieldRenamed
	}
	
	/// <summary>
	/// Enum of typedlistfield change types
	/// </summary>
	public enum TypedListFieldChangeType {
		/// <summary>
		/// Source entity alias property
		/// </summary>
		SourceEntityAlias,
		/// <summary>
		/// FieldAlias property
		/// </summary>
		FieldAlias,
		/// <summary>
		/// Caption property
		/// </summary>
		Caption,
		/// <summary>
		/// MappedField property
		/// </summary>
		MappedField,
		/// <summary>
		/// AggregateFunction property
		/// </summary>
		AggregateFunction
	}
	
	/// <summary>
	/// Enum of relationshipedge related types for typedlists
	/// </summary>
	public enum TypedListRelationshipEdgeChangeType {
		/// <summary>
		/// JoinHint property change
		/// </summary>
		JoinHint
	}

	/// <summary>
	/// Enum of unique constraint change types
	/// </summary>
	public enum UniqueConstraintChangeType {
		/// <summary>
		/// Name of the constraint changed
		/// </summary>
		Name
	}

	/// <summary>
	/// Defines the possible VisibilityKind values
	/// </summary>
	public enum VisibilityKind {
		/// <summary>
		/// Element has to be visible for all (foreign) callers, e.g., public
		/// </summary>
		Public,
		/// <summary>
		/// Element has to be visible for all within its containers hierarchy, e.g., protected
		/// </summary>
		Protected,
		/// <summary>
		/// Element has to be visible for specific containers only, e.g., private
		/// </summary>
		Private
	}

	/// <summary>
	/// Defines the possible options for applying element name prefix patterns
	/// </summary>
	public enum WhenToApplyElementNamePrefixPattern {
		/// <summary>
		/// element name prefix patterns are not applied
		/// </summary>
		Never = 0,
		/// <summary>
		/// element name prefix patterns are only applied for duplicate names
		/// </summary>
		OnlyForDuplicateNames = 1,
		/// <summary>
		/// element name prefix patterns are always applied.
		/// </summary>
		Always = 2

	}
}
