/*
 * Holds the settings of one project as private fields behind properties, and reads and writes them
 * as XML. The constructor fills in defaults through InitClass and records which macros the three
 * navigator name patterns contain. It then builds name-keyed getter and setter lambdas, and
 * serialization uses these to reach the fields directly, bypassing the property setters. The
 * setters compare the old and new value, OR the difference into a shared change flag and, for some
 * naming settings, queue work items on an optional collector. Unsuffixed tri-state boolean
 * elements read from a file are parked, then resolved against user preferences by
 * CorrectDeserializedOldProjectSettings, which must run after DeserializeFromReader.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using System.Numerics;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
    /// <summary>Class which holds the different properties of a project (.galberaj file).</summary>
    [DefaultProperty("AddNewElementsAfterRelationalModelDataSync")]
    public class ProjectProperties : ISerializableToXml
    {
        #region Class Member Declarations
		/// <summary>
		/// String settings. Strip patterns use a {prefixes}{suffixes} form and name patterns use
		/// {$Macro} fragments, and none of them is parsed or validated when assigned. Each one is
		/// reached by a getter lambda in _serializationDefinitions and by a setter lambda in the
		/// "Property" deserialization map. A new string setting added here is therefore only
		/// persisted if it gets both an addSer and an addDsr entry under the same element name.
		/// _projectLocationPathFilename is the exception: it is never serialized.
		/// </summary>
		private string _projectName, _projectCreator, _projectLocationPathFilename, _entityNameStripPattern, _typedViewNameStripPattern, _tvfNameStripPattern;
		private string _storedProcNameStripPattern, _rootNamespace, _connectionStringKeyNamePattern, _entityFieldNameStripPattern;
		private string _typedViewFieldNameStripPattern, _navigatorMappedOntoManyToManyPattern, _navigatorMappedOntoOneManyToOnePattern;
		private string _additionalTasksFolder, _additionalTemplatesFolder, _navigatorMappedOntoOneToManyPattern, _additionalTypeConverterFolder;
		private string _additionalTaskPerformerFolder, _fieldMappedOntoRelatedFieldPattern, _foreignKeyFieldPattern;
		private string _sequencePattern, _typedViewMappedOnResultsetPattern, _uniqueConstraintPattern, _foreignKeyConstraintPattern, _primaryKeyConstraintPattern, _sequenceNameMatchingPattern, _defaultDDLSQLScriptDestinationFolder;
	    private string _defaultSourceCodeDestinationFolder, _elementNamePrefixPattern;
		/// <summary>
		/// Boolean settings, plus _isChanged, the dirty flag that the change-tracking setters OR
		/// into. Because those setters only OR into it, they never return it to false; only
		/// InitClass or an assignment to IsChanged resets it. Deserialization and
		/// CorrectDeserializedOldProjectSettings write these fields directly, so loading a file
		/// leaves _isChanged as it was.
		/// </summary>
		private bool _isChanged, _removeUnderscoresFromElementName, _makeElementNamePascalCasing, _retrieveDBCustomProperties; 
		private bool _autoAssignTypeConverterToFieldMapping, _failCodeGenerationOnWriteError;
		private bool _storeTimeLastGeneratedIntoProject, _autoAddManyToManyRelationships, _insertUnderscoreAtWordBreakCaseSensitiveDBs, _insertUnderscoreAtWordBreakCaseInsensitiveDBs;
        private bool _preferVariableLengthTypes, _preferNaturalCharacterTypes, _preferDecimalOverCurrencyTypes, _setGroupNameAfterSchemaName, _autoAssignSequencesToIntegerPks;
		private bool _fkFieldsAreNamedAfterTargetField, _useCustomFieldOrderingOnNewElements, _resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync, _targetPerEntityEdgesRequireBackingFkConstraint;
        private bool _setSchemaNameAfterGroupName, _preferSystemSequencesOverSchemaSequencesIfApplicable, _singularizeElementNames, _addNewElementsAfterRelationalModelDataSync;
	    private bool _addNewFieldsAfterRelationalModelDataSync, _addNewViewsAsEntitiesAfterRelationalModelDataSync;
	    private bool _syncMappedElementNamesAfterRelationalModelDataSync, _updateCustomPropertiesAfterRelationalModelDataSync, _syncRenamedMappedElementNamesAfterRelationalModelDataSync;
        private bool _relationshipsFollowDBForeignKeyConstraints, _uniqueConstraintsFollowDBUniqueConstraints, _identifyingFieldsFollowDBPrimaryKeyConstraints;
	    private bool _removeUnmappedElementsAfterRelationalModelDataSync, _syncRelationalModelDataElementNameWithModelElementName, _lengthPrecisionScaleFollowDBLengthPrecisionScale;
	    private bool _reflectNullabilityOfElementFieldInTargetField, _reflectTypeOfElementFieldInTargetField, _storeTimeLastSyncIntoProject;
        private bool _automaticallyGenerateSourceCodeOnProjectSave, _deleteObsoleteFiles, _syncCustomFieldOrderingWithTableFieldIndex;
        /// <summary>
        /// Enum settings. Each one is persisted as its integer value and cast back on load without
        /// a range check, so the numbers behind these enum members must stay stable for saved
        /// projects to keep their meaning.
        /// </summary>
        private ExcludableOrphanedElementDetectedActionType _excludableOrphanedElementDetectedAction;
        private NonExcludableOrphanedElementDetectedActionType _nonExcludableOrphanedElementDetectedAction;
        private RelationalModelDataElementNameCasingType _relationalModelDataElementNameCasingCaseSensitiveDBs, _relationalModelDataElementNameCasingCaseInsensitiveDBs;
	    private EncodingType _encodingToUse;
		/// <summary>
		/// Abbreviation map, created in InitClass with an invariant-culture, case-insensitive
		/// comparer. The Abbreviations setter can swap in a dictionary with another comparer, and
		/// FixAbbreviations rebuilds it case-insensitively when that has happened.
		/// </summary>
		private Dictionary<string, string> _abbreviations;
	    /// <summary>
	    /// Deserialization definitions keyed by XML element name.
	    /// CreateValueSerializersDeserializers registers exactly one entry, "Property", whose
	    /// per-name setter map covers every setting that is read back.
	    /// </summary>
	    private Dictionary<string, DeserializationDefinition> _deserializationDefinitions;
	    /// <summary>
	    /// Getter definitions, in the order in which SerializeToWriter hands them to the
	    /// serializer. Each one pairs an element name with a lambda that formats the field value at
	    /// the moment it is called.
	    /// </summary>
	    private List<SerializationDefinition> _serializationDefinitions;
	    /// <summary>
	    /// For each of the three navigator pattern types, the set of macros found in that pattern's
	    /// text. PrecalculatePatternFragmentPresence rebuilds an entry when a navigator pattern
	    /// setter sees a real change, and rebuilds all three after a load.
	    /// </summary>
	    private BRINENOR.Tools.Algorithmia.GeneralDataStructures.MultiValueDictionary<FieldNamePatternType, FieldNamePatternMacroType> _fragmentsPerPattern;
		private GroupUsageType _groupUsage;
        private ForeignKeyRuleAction _defaultUpdateRuleAction, _defaultDeleteRuleAction;
        private ActionCombinationType _entityActionCombinationDefaultForTable, _entityActionCombinationDefaultForView;
        /// <summary>
        /// The owning project, passed to the constructor. It may be null;
        /// CorrectDeserializedOldProjectSettings checks for that before marking the project changed
        /// and dispatching its message.
        /// </summary>
        private Project _containingProject;
        /// <summary>
        /// Tri-state values read from unsuffixed boolean elements, keyed by element name.
        /// DeserializeFromReader fills it; CorrectDeserializedOldProjectSettings consumes and
        /// clears it.
        /// </summary>
        private Dictionary<string, TriStateBool> _deserializedTriStateBools;
	    private WhenToApplyElementNamePrefixPattern _elementNamePrefixPatternIsAppliedWhen;
	    #endregion

		#region Constants
		/// <summary>
		/// Strip pattern format: the first brace pair holds comma-separated prefixes and the second
		/// holds suffixes. "{tbl_}{}" lists one prefix and no suffixes.
		/// </summary>
		internal const string EntityNameStripPatternDefault = "{tbl_}{}";
		internal const string TypedViewNameStripPatternDefault = "{vw_}{}";
		/// <summary>
		/// "{}{}" has both sections empty, so no prefix or suffix is listed for field names. The
		/// typed view field default is defined as this same constant, so the two always start
		/// identical.
		/// </summary>
		internal const string EntityFieldNameStripPatternDefault = "{}{}";
		internal const string TypedViewFieldNameStripPatternDefault = EntityFieldNameStripPatternDefault;
		/// <summary>
		/// Two prefixes in one section are separated by a comma and a space, which is the format
		/// the strip pattern descriptions give.
		/// </summary>
		internal const string StoredProcNameStripPatternDefault = "{pr_, sp_}{}";
		internal const string TvfNameStringPatternDefault = "{fn_, pr_, sp_}{}";
		/// <summary>
		/// Navigator name pattern defaults. The $S and $P suffixes sit inside the braces, and
		/// PrecalculatePatternFragmentPresence detects each form separately. The m:n default yields
		/// the macros EndEntityName and IntermediateEntityNameSingular.
		/// </summary>
		internal const string NavigatorMappedOntoManyToManyPatternDefault = "{$EndEntityName}CollectionVia{$IntermediateEntityName$S}";
		internal const string NavigatorMappedOntoOneManyToOnePatternDefault = "{$EndEntityName$S}";
		internal const string NavigatorMappedOntoOneToManyPatternDefault = "{$EndEntityName$P}";
		internal const string FieldMappedOntoRelatedFieldPatternDefault = "{$RelatedFieldName}";
		internal const string ForeignKeyFieldPatternDefault = "{$NavigatorName}{$RelatedFieldName}";
		/// <summary>
		/// The {$ProviderName} macro keeps connection string keys apart when several providers emit
		/// keys into the same config file.
		/// </summary>
		internal const string ConnectionStringKeyNamePatternDefault = "ConnectionString.{$ProviderName}";
		internal const string TypedViewMappedOnResultsetNamePatternDefault = "{$ProcFunctionName}{$ResultsetName}Result";
		/// <summary>
		/// Used by InitClass for SequencePattern. Any change to that property only sets the dirty
		/// flag.
		/// </summary>
		internal const string SequencePatternDefault = "SEQ_{$EntityName}";
		/// <summary>
		/// The constraint name defaults use only {$Guid}. With these defaults,
		/// DoConstraintsRequireRenameAfterTableRename and
		/// DoConstraintsRequireRenameAfterTableFieldRename both return false for all three
		/// constraint types.
		/// </summary>
		internal const string UniqueConstraintPatternDefault = "UC_{$Guid}";
		internal const string PrimaryKeyConstraintPatternDefault = "PK_{$Guid}";
		internal const string ForeignKeyConstraintPatternDefault = "FK_{$Guid}";
		internal const string SequenceNameMatchingPatternDefault = "SEQ_{$TableName}";
		/// <summary>
		/// Both default destination folders use the ".\" form that MakeFolderAbsolute recognises.
		/// With the project at C:\P\a.galberaj, ".\DDLSQLScripts" resolves to
		/// "C:\P\.\DDLSQLScripts".
		/// </summary>
		internal const string DefaultDDLSQLScriptDestinationFolderDefault = @".\DDLSQLScripts";
    	internal const string DefaultSourceCodeDestinationFolderDefault = @".\Code";
	    internal const string ElementNamePrefixPatternDefault = "{$SchemaName}";
        /// <summary>
        /// Used by InitClass for ElementNamePrefixPatternIsAppliedWhen.
        /// </summary>
        internal const WhenToApplyElementNamePrefixPattern ElementNamePrefixPatternIsAppliedWhenDefault = WhenToApplyElementNamePrefixPattern.OnlyForDuplicateNames;
	    /// <summary>
	    /// Initial entity action combinations: CreateRetrieveUpdateDelete for table targets and
	    /// Retrieve only for view targets. Both are also named in the DefaultValue attributes of
	    /// the matching properties.
	    /// </summary>
	    internal const ActionCombinationType EntityActionCombinationDefaultForTableDefault = ActionCombinationType.CreateRetrieveUpdateDelete;
        internal const ActionCombinationType EntityActionCombinationDefaultForViewDefault = ActionCombinationType.Retrieve;

        /// <summary>
        /// Initial relationship rule actions: NoAction on update and Cascade on delete. The
        /// DefaultValue attributes reference the same constants, so a property grid treats only
        /// other values as non-default.
        /// </summary>
        internal const ForeignKeyRuleAction DefaultRelationshipUpdateRuleActionDefault = ForeignKeyRuleAction.NoAction;
        internal const ForeignKeyRuleAction DefaultRelationshipDeleteRuleActionDefault = ForeignKeyRuleAction.Cascade;
		/// <summary>
		/// Shared by InitClass and the DefaultValue attribute on GroupUsage.
		/// </summary>
		internal const GroupUsageType GroupUsageDefault = GroupUsageType.AsVisualGroupingMechanism;
		#endregion


        #region Class Properties
        [Description("When set to true (default), GalbeRa will store the date / time of the last synchronization with model or database with the catalog / schema in the projectfile.")]
        [Category("Designer behavior")]
        public bool StoreTimeLastSyncIntoProject
        {
            get { return _storeTimeLastSyncIntoProject; }
            // The change-tracking pattern used by most setters. _oldValue holds whether the value
            // differs, not the previous value, and it is computed before the assignment. Setting
            // the same value therefore leaves _isChanged untouched, while any real change sets it.
            // For example, going from true to false sets the flag, and setting true again later
            // does not clear it. This setting is persisted as the plain boolean element
            // StoreTimeLastSyncIntoProject.
            set { bool _oldValue = (_storeTimeLastSyncIntoProject != value); _storeTimeLastSyncIntoProject = value; _isChanged |= _oldValue; }
        }

        [Description("When set to true, GalbeRa will rename any entity, navigator, typed view, entity field and typed view field if the name of the element they're mapped on has changed, for example a table field was renamed. Setting this option to true could break your own code, so use this option with care. When SyncRenamedMappedElementNamesAfterRelationalModelDataSync is set to false, only non-manually changed element names are synced, otherwise all element names are synced.")]
		[Category("Relational model data synchronization")]
		public bool SyncMappedElementNamesAfterRelationalModelDataSync
		{
			get { return _syncMappedElementNamesAfterRelationalModelDataSync; }
			// Read back as a plain boolean from
			// SyncMappedElementNamesAfterRelationalModelDataSync_v5. It is also written under
			// SyncMappedElementNamesAfterRefresh_v5, which is not read back. The unsuffixed
			// element name is parked as a tri-state and resolved later against the user
			// preference.
			set { bool _oldValue = (_syncMappedElementNamesAfterRelationalModelDataSync != value); _syncMappedElementNamesAfterRelationalModelDataSync = value; _isChanged |= _oldValue;}
		}

        [Description("When set to true (default: false), GalbeRa will sync manually renamed elements after a relational model data synchronization task with an external database has been completed if SyncMappedElementNamesAfterRelationalModelDataSync is set to true and the name of the element they're mapped on has changed. If SyncMappedElementNamesAfterRelationalModelDataSync is set to false, this setting is ignored. Multiple entities mapped onto the same target will all be resynced in case of a target name change, so use this setting with care.")]
        [Category("Relational model data synchronization")]
		public bool SyncRenamedMappedElementNamesAfterRelationalModelDataSync
		{
			get { return _syncRenamedMappedElementNamesAfterRelationalModelDataSync; }
			// Persisted under the same pair of _v5 names as the other sync settings. Two parked
			// tri-state names resolve into this field in CorrectDeserializedOldProjectSettings:
			// this property's own name and SyncRelationalModelDataElementNameAfterRename. When
			// both appear in a file, whichever entry the loop processes last decides the value.
			set { bool _oldValue = (_syncRenamedMappedElementNamesAfterRelationalModelDataSync != value); _syncRenamedMappedElementNamesAfterRelationalModelDataSync = value; _isChanged |= _oldValue; }
		}

        [Description("When set to true, any custom property in an entity, entity field, typed view, typed view field or stored procedure will be updated with a similar named custom property in the newly catalog information, after a relational model data synchronization task with an external database has been completed. Setting this option to true can break your own code, so use this option with care. If you have set RetrieveDBCustomProperties to false, this option has no effect. Default is false")]
		[Category("Relational model data synchronization")]
		public bool UpdateCustomPropertiesAfterRelationalModelDataSync
		{
			get { return _updateCustomPropertiesAfterRelationalModelDataSync; }
			// Starts false in InitClass. It is written under both the AfterRefresh_v5 and the
			// AfterRelationalModelDataSync_v5 names with the same value, and only the latter is
			// read back as a plain boolean.
			set { bool _oldValue = (_updateCustomPropertiesAfterRelationalModelDataSync != value); _updateCustomPropertiesAfterRelationalModelDataSync = value; _isChanged |= _oldValue;}
		}

		[Description("When set to true, for each new view found in the catalog(s) a new entity will be added to the project automatically, after a relational model data synchronization task with an external database has been completed. Default is false. This option is ignored if AddNewElementsAfterRelationalModelDataSync has been set to false as well. Default is false")]
		[Category("Relational model data synchronization")]
		public bool AddNewViewsAsEntitiesAfterRelationalModelDataSync
		{
			get { return _addNewViewsAsEntitiesAfterRelationalModelDataSync; }
			// Starts false. Its unsuffixed tri-state element is resolved with
			// preferences.AddNewViewsAsEntitiesAfterRelationalModelDataSync, while its _v5 element
			// is read directly into the field.
			set { bool _oldValue = (_addNewViewsAsEntitiesAfterRelationalModelDataSync != value); _addNewViewsAsEntitiesAfterRelationalModelDataSync = value; _isChanged |= _oldValue;}
		}

        [Description("When set to true (default), any newly found, unmapped field in an entity's target, which hasn't been removed previously from the entity, is added as a new entity field to the Entity automatically after a relational model data synchronization task with an external database has been completed, except if the entity is in a TargetPerEntityHierarchy hierarchy and not the root of the hierarchy. If the entity is in a TargetPerEntityHierarchy hierarchy and the new target field is not nullable, it's added to the root entity only, if this setting is set to true.")]
		[Category("Relational model data synchronization")]
		public bool AddNewFieldsAfterRelationalModelDataSync
		{
			get { return _addNewFieldsAfterRelationalModelDataSync; }
			// Unlike the other two add-new settings, this one starts true in InitClass. It is
			// persisted like them: two _v5 names are written, one is read back, and a tri-state is
			// parked for the unsuffixed name.
			set { bool _oldValue = (_addNewFieldsAfterRelationalModelDataSync != value); _addNewFieldsAfterRelationalModelDataSync = value; _isChanged |= _oldValue;}
		}

        [Description("When set to true, any new entities, typed views and stored procedures are added to the project automatically after a relational model data synchronization task with an external database has been completed. Default is false")]
        [Category("Relational model data synchronization")]
		public bool AddNewElementsAfterRelationalModelDataSync
		{
			get { return _addNewElementsAfterRelationalModelDataSync; }
			// Named in the class's DefaultProperty attribute, so a property grid selects it first.
			// It starts false and is persisted under the two _v5 names, with the unsuffixed
			// element treated as a tri-state.
			set { bool _oldValue = (_addNewElementsAfterRelationalModelDataSync != value); _addNewElementsAfterRelationalModelDataSync = value; _isChanged |= _oldValue;}
		}

        [Description("When set to true, any element which doesn't have a mapping after a relational model data synchronization task with an external database has been completed will be removed from the project. Default is false")]
		[Category("Relational model data synchronization")]
		public bool RemoveUnmappedElementsAfterRelationalModelDataSync
		{
			get { return _removeUnmappedElementsAfterRelationalModelDataSync; }
			// Starts false. It is written under both RemoveUnmappedElementsAfterRefresh_v5 and
			// RemoveUnmappedElementsAfterRelationalModelDataSync_v5, and read back from the latter
			// only.
			set { bool _oldValue = (_removeUnmappedElementsAfterRelationalModelDataSync != value); _removeUnmappedElementsAfterRelationalModelDataSync = value; _isChanged |= _oldValue;}
		}

        [Description("When set to true (Default), all normal relationships which are not marked as 'model-only' have to have a foreign key constraint in the new relational model data after a relational model data synchronization task with an external database has been completed, or they'll be removed. When set to true, new relationships are created from newly found foreign key constraints. When set to false, relationships without a foreign key constraint in the new relational model data are left as-is and there aren't any new relationships created from foreign key constraints found in the new relational model data.")]
        [Category("Relational model data synchronization")]
        public bool RelationshipsFollowDBForeignKeyConstraints
        {
            get { return _relationshipsFollowDBForeignKeyConstraints; }
            // Starts true. Unlike the add and sync settings above, it is written only under its
            // own _v5 name; on load the unsuffixed element is parked as a tri-state.
            set { bool _oldValue = (_relationshipsFollowDBForeignKeyConstraints != value); _relationshipsFollowDBForeignKeyConstraints = value; _isChanged |= _oldValue; }
        }

        [Description("When set to true (Default), a model field / parameter will have its type parameters max length, precision and scale synced with the target it is mapped on (ValueType contained fields are not updated, as they can have more than one target). When set to false, it will leave the model field / parameter type information as-is, which could cause validation errors.")]
        [Category("Relational model data synchronization")]
        public bool LengthPrecisionScaleFollowDBLengthPrecisionScale
        {
            get { return _lengthPrecisionScaleFollowDBLengthPrecisionScale; }
            // Starts true and is persisted like RelationshipsFollowDBForeignKeyConstraints: one
            // _v5 element on save, and a parked unsuffixed tri-state on load.
            set { bool _oldValue = (_lengthPrecisionScaleFollowDBLengthPrecisionScale != value); _lengthPrecisionScaleFollowDBLengthPrecisionScale = value; _isChanged |= _oldValue; }
        }

        [Description("When set to true (Default), all unique constraints in entities have to have a unique constraint in the new relational model data after a relational model data synchronization task with an external database has been completed, or they'll be removed. When set to true, new unique constraints are created from newly found unique constraints. When set to false, unique constraints without a unique constraint in the new relational model data are left as-is and there aren't any new unique constraints created from unique constraints in the new relational model data.")]
        [Category("Relational model data synchronization")]
        public bool UniqueConstraintsFollowDBUniqueConstraints
        {
            get { return _uniqueConstraintsFollowDBUniqueConstraints; }
            // Starts true. It has a single _v5 element on save and a tri-state fallback on load.
            set { bool _oldValue = (_uniqueConstraintsFollowDBUniqueConstraints != value); _uniqueConstraintsFollowDBUniqueConstraints = value; _isChanged |= _oldValue; }
        }

        [Description("When set to true (Default), all identifying fields in entities have to have a target field which is also a primary key in the new relational model data after a relational model data synchronization task with an external database has been completed, or they'll be cleared from being identifying fields. When set to false, identifying fields without a primary key field as target in the new relational model data are left as-is and there aren't any fields marked as identifying fields based on primary key fields found in the new relational model data.")]
        [Category("Relational model data synchronization")]
        public bool IdentifyingFieldsFollowDBPrimaryKeyConstraints
        {
            get { return _identifyingFieldsFollowDBPrimaryKeyConstraints; }
            // Starts true. It follows the same persistence scheme as the relationship and unique
            // constraint settings above.
            set { bool _oldValue = (_identifyingFieldsFollowDBPrimaryKeyConstraints != value); _identifyingFieldsFollowDBPrimaryKeyConstraints = value; _isChanged |= _oldValue; }
        }

        /// <summary>Gets or sets IsChanged</summary>
        [Browsable(false)]
        public bool IsChanged
        {
            // Reflects only this object's own settings. When CorrectDeserializedOldProjectSettings
            // converts tri-states, it marks the containing project rather than this flag.
            get { return _isChanged; }
            set
            {
                // Assigned directly, with no comparison, so this is the one public way to clear
                // the flag. The flag itself has no serializer entry.
                _isChanged = value;
            }
        }


        /// <summary>Property for the Connection String in the generated App.exe.config file.</summary>
        [Description("The pattern for the key in the generated config file under which the connection string for a target database is stored. A macro is required for this property: {$ProviderName}. This macro is replaced with the short name in the driver.config of the active driver. This way multiple connection strings can be emitted into the generated code without name clashes."),
		Category("Task performers, General"), DefaultValue(ConnectionStringKeyNamePatternDefault)]
		public string ConnectionStringKeyNamePattern
		{
			get { return this._connectionStringKeyNamePattern; }
			// Persisted under the property's own name. The setter does not check that
			// {$ProviderName} is present, so a pattern without it is stored as given.
			set {bool _oldValue = (this._connectionStringKeyNamePattern!=value); this._connectionStringKeyNamePattern = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for the RootNamespace</summary>
        [Description("The initial root namespace to use for code generation."),
		Category("Task performers, General"), DefaultValue("")]
		public string RootNameSpace
		{
			get { return this._rootNamespace; }
			// The serializer and deserializer use the element name RootNamespace, which differs in
			// casing from the property name RootNameSpace. The element name must stay as it is for
			// existing files to map back onto this field.
			set {bool _oldValue = (this._rootNamespace!=value); this._rootNamespace = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for the ProjectName</summary>
        [Description("The name of the project."),
		Category("Misc"), DefaultValue("")]
		public string ProjectName
		{
			get { return this._projectName; }
			// Starts as the empty string and is persisted under ProjectName. It is not copied by
			// InheritFromPreferences.
			set {bool _oldValue = (this._projectName!=value); this._projectName = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for the ProjectCreator</summary>
        [Description("The name of the person who created this project."),
		Category("Misc"), DefaultValue("")]
		public string ProjectCreator
		{
			get { return this._projectCreator; }
			// Starts empty, is persisted as ProjectCreator, and is not taken from preferences.
			set {bool _oldValue = (this._projectCreator!=value); this._projectCreator = value;this._isChanged |= _oldValue;}
		}

		
        /// <summary>Read only property for the location and path + filename of the project (.galberaj) </summary>
        [Browsable(false)]
		public string ProjectLocationPathFilename
		{
			get { return this._projectLocationPathFilename; }
			// Unlike the other setters, this one does not touch _isChanged, and the value has no
			// serializer entry. It must be set by the caller before MakeFolderAbsolute can resolve
			// relative folders against the project directory.
			set { this._projectLocationPathFilename = value;}
		}

		
        /// <summary>Property for the Entity Name strip pattern</summary>
        [Description( "The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. " +
							"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. "+
							"If the entity's name is equal to a prefix/suffix strip pattern, nothing is stripped off. "+
							"Stripping is case insensitive. "+
							"Example: prefix strip pattern tbl_ and suffix strip pattern _dev will form the strip pattern {tbl_}{_dev}. "+
							"The wildcard '*' can be used, which will be replaced by the regex [A-Za-z0-9\\. \\$@#]+"),
		Category("Name construction, Strip patterns"), DefaultValue("{tbl_}{}")]
		public string EntityNameStripPattern
		{
			// Stored without parsing or validation. InitClass starts it at
			// EntityNameStripPatternDefault, and it is persisted under the property's own name.
			get { return this._entityNameStripPattern; }
			set
			{
				// This is the same change test as in the single-line setters, spread over three
				// statements. No work item is queued for strip pattern changes, unlike for the
				// navigator and field name patterns.
				bool _oldValue = (this._entityNameStripPattern!=value); 
				this._entityNameStripPattern = value;
				this._isChanged |= _oldValue;
			}
		}


        /// <summary>Persistence Property for the TypedView Name strip pattern</summary>
	 	[Description( "The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. "+
							"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. "+
							"If the typed view's name is equal to a prefix/suffix strip pattern, nothing is stripped off. "+
							"Stripping is case insensitive. "+
							"Example: prefix strip pattern vw_ and suffix strip pattern _dev will form the strip pattern {vw_}{_dev}. "+
							"The wildcard '*' can be used, which will be replaced by the regex [A-Za-z0-9\\. \\$@#]+"),
		Category("Name construction, Strip patterns"), DefaultValue("{vw_}{}")]
		public string TypedViewNameStripPattern
		{
			// Starts at TypedViewNameStripPatternDefault. Like the other strip patterns, a change
			// only sets the dirty flag.
			get { return this._typedViewNameStripPattern; }
			set 
			{
				bool _oldValue = (this._typedViewNameStripPattern!=value); 
				this._typedViewNameStripPattern = value;
				this._isChanged |= _oldValue;
			}
		}


        /// <summary>Property for the EntityField Name strip pattern</summary>
	 	[Description( "The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. "+
							"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. "+
							"If the entity field's name is equal to a prefix/suffix strip pattern, nothing is stripped off. "+
							"Stripping is case insensitive. "+
							"The wildcard '*' can be used, which will be replaced by the regex [A-Za-z0-9\\. \\$@#]+"),
		Category("Name construction, Strip patterns"), DefaultValue("{}{}")]
		public string EntityFieldNameStripPattern
		{
			// Starts at "{}{}", whose prefix and suffix sections are both empty.
			get { return this._entityFieldNameStripPattern; }
			set
			{
				bool _oldValue = (this._entityFieldNameStripPattern!=value); 
				this._entityFieldNameStripPattern = value;
				this._isChanged |= _oldValue;
			}
		}


        /// <summary>Persistence Property for the TypedViewField Name strip pattern</summary>
	 	[Description( "The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. "+
							"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. "+
							"If the typed view field's name is equal to a prefix/suffix strip pattern, nothing is stripped off. "+
							"Stripping is case insensitive. "+
							"The wildcard '*' can be used, which will be replaced by the regex [A-Za-z0-9\\. \\$@#]+"),
		Category("Name construction, Strip patterns"), DefaultValue("{}{}")]
		public string TypedViewFieldNameStripPattern
		{
			// Its default constant aliases the entity field default, so both start as "{}{}".
			get { return this._typedViewFieldNameStripPattern; }
			set
			{
				bool _oldValue = (this._typedViewFieldNameStripPattern!=value); 
				this._typedViewFieldNameStripPattern = value;
				this._isChanged |= _oldValue;
			}
		}


        /// <summary>Persistence Property for the StoredProc Name strip pattern</summary>
	 	[Description( "The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. "+
							"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. "+
							"If the stored procedure's name is equal to a prefix/suffix strip pattern, nothing is stripped off. "+
							"Stripping is case insensitive. "+
							"Example: prefix strip patterns pr_ and sp_ and suffix strip pattern _dev will form the strip pattern {pr_, sp_}{_dev}. "+
							"The wildcard '*' can be used, which will be replaced by the regex [A-Za-z0-9\\. \\$@#]+"),
		Category("Name construction, Strip patterns"), DefaultValue("{pr_, sp_}{}")]
		public string StoredProcNameStripPattern
		{
			// Starts with two prefixes, pr_ and sp_, in its prefix section and none in its suffix
			// section.
			get { return this._storedProcNameStripPattern; }
			set
			{
				bool _oldValue = (this._storedProcNameStripPattern!=value); 
				this._storedProcNameStripPattern = value;
				this._isChanged |= _oldValue;
			}
		}


        /// <summary>Property for the TableValuedFunction Name strip pattern</summary>
        [Description("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. " +
		                        "Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. " +
		                        "If the table valued function's name is equal to a prefix/suffix strip pattern, nothing is stripped off. " +
		                        "Stripping is case insensitive. " +
		                        "Example: prefix strip patterns pr_ and sp_ and suffix strip pattern _dev will form the strip pattern {pr_, sp_}{_dev}. " +
		                        "The wildcard '*' can be used, which will be replaced by the regex [A-Za-z0-9\\. \\$@#]+"),
			Category("Name construction, Strip patterns"), DefaultValue("{fn_, pr_, sp_}{}")]
		public string TableValuedFunctionNameStripPattern
		{
			// Backed by _tvfNameStripPattern and persisted as TableValuedFunctionNameStripPattern.
			// It starts with the three prefixes fn_, pr_ and sp_.
			get { return this._tvfNameStripPattern; }
			set
			{
				bool _oldValue = (this._tvfNameStripPattern!=value); 
				this._tvfNameStripPattern = value;
				this._isChanged |= _oldValue;
			}
		}

        /// <summary>
        /// Property which defines the encoding to use when writing files to disk.
        /// </summary>
        [Description(@"The encoding to use for text files being written by the generator task performers."),
		Category("Task performers, General"), DefaultValue(EncodingType.Utf8)]
		public EncodingType EncodingToUse
		{
			// Persisted as the enum's integer value. InitClass starts it at Utf8, matching the
			// DefaultValue attribute, and InheritFromPreferences does not copy it.
			get { return _encodingToUse;}
			set {bool _oldValue = (this._encodingToUse!=value); this._encodingToUse = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for RetrieveDBCustomProperties</summary>
        [Description( "When set to true, all custom property data " +
							"of the database objects a new project object is based on will be copied to the " +
							"object's Custom Properties."),
		Category("Reverse engineering")]
		public bool RetrieveDBCustomProperties
		{
			// Starts true and is persisted as the text XmlConvert produces for a boolean.
			get { return this._retrieveDBCustomProperties; }
			set {bool _oldValue = (this._retrieveDBCustomProperties!=value); this._retrieveDBCustomProperties = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for MakeElementNamePasCalCasing</summary>
	 	[Description( "When set to true, all names of new entities, entity fields, typed views etc. will be properly PasCal cased. This means that "+
							"each character in the name is lowercased, except the first character after each word boundary ('_' or ' ') and the first "+
							"character. All spaces are always removed. When set to false, the name is left untouched, except for the first character, which "+
							"will always be UpperCase."), 
		Category("Name construction")]
		public bool MakeElementNamePascalCasing
		{
			get { return this._makeElementNamePascalCasing; }
			set 
			{
				bool _oldValue = (this._makeElementNamePascalCasing!=value); 
				this._makeElementNamePascalCasing = value;
				this._isChanged |= _oldValue;
				// Only a switch to true queues a NameConstructionChangePropagator with
				// GeneralNameConstructionSettingChanged set. For example, false to true marks the
				// change and queues the item, true to false only marks the change, and true to
				// true does neither.
				if(_oldValue && this._makeElementNamePascalCasing)
				{
					// The work item is dropped when no WorkCollectorToUse is assigned, so changes
					// made before a collector is attached queue nothing.
					AddWorkItemToWorkCollector(new WorkBroker.NameConstructionChangePropagator { GeneralNameConstructionSettingChanged = true});
				}
			}
		}


        /// <summary>Persistence Property for RemoveUnderscoresFromElementName</summary>
        [Description("When set to true, all single underscores in names of new entities, entity fields, typed views etc. will be removed. When set to false, the name is left untouched."),
		Category("Name construction")]
		public bool RemoveUnderscoresFromElementName
		{
			get { return this._removeUnderscoresFromElementName; }
			set 
			{
				bool _oldValue = (this._removeUnderscoresFromElementName!=value); 
				this._removeUnderscoresFromElementName = value;
				this._isChanged |= _oldValue;
				// Same rule as MakeElementNamePascalCasing: turning this on queues a general name
				// construction change, and turning it off queues nothing.
				if(_oldValue && this._removeUnderscoresFromElementName)
				{
					AddWorkItemToWorkCollector(new WorkBroker.NameConstructionChangePropagator { GeneralNameConstructionSettingChanged = true});
				}
			}
		}

	
        /// <summary>Persistence Property for NavigatorMappedOntoManyToManyPattern</summary>
	 	[Description( "The pattern which is used to construct the names for Navigators mapped on m:n relationships. "+
							"Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, " +
							"{$IntermediateEntityName} for the name of the intermediate entity, $P or $S suffix to entity name macros to pluralize or singularize them (example: {$EndEntityName$P}), " +
							"{$StartEntityFieldNames} for all the names of the fields of the relationship in start entity, {$EndEntityFieldNames} for all the names of the fields of the relationship in the end entity " +
							"and any literal text. An element can be mentioned more than once."), 
		Category("Name construction, Name patterns"), DefaultValue("{$EndEntityName}CollectionVia{$IntermediateEntityName$S}")] 
		public string NavigatorMappedOntoManyToManyPattern
		{
			get { return this._navigatorMappedOntoManyToManyPattern; }
			set 
			{
				bool _oldValue = (this._navigatorMappedOntoManyToManyPattern!=value); 
				this._navigatorMappedOntoManyToManyPattern = value;
				this._isChanged |= _oldValue;
				// Any real change to a new value refreshes the cached macros for this pattern and
				// queues a propagator flagged for m:n navigators. Because the cache is updated in
				// the same call, FragmentsPerPattern already reflects the new text when the item
				// is queued, even when no collector is attached.
				if(_oldValue)
				{
					PrecalculatePatternFragmentPresence(FieldNamePatternType.FieldMappedOnManyToManyPattern);
					AddWorkItemToWorkCollector(new WorkBroker.NameConstructionChangePropagator() { NavigatorManyToManyPatternChanged = true });
				}
			}
		}


        /// <summary>Persistence Property for NavigatorMappedOntoOneManyToOnePattern</summary>
	 	[Description( "The pattern which is used to construct the names for Navigators mapped on m:1 or 1:1 relationships. "+
							"Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, " +
							"$P or $S suffix to entity name macros to pluralize or singularize them (example: {$EndEntityName$P} for a pluralized version of the end-entity name), " +
							"{$StartEntityFieldNames} for all the names of the fields of the relationship in start entity, {$EndEntityFieldNames} for all the names of the fields of the relationship in the end entity " +
							"and any literal text. An element can be mentioned more than once."), 
		Category("Name construction, Name patterns"), DefaultValue("{$EndEntityName$S}")] 
		public string NavigatorMappedOntoOneManyToOnePattern
		{
			get { return this._navigatorMappedOntoOneManyToOnePattern; }
			set 
			{
				bool _oldValue = (this._navigatorMappedOntoOneManyToOnePattern!=value); 
				this._navigatorMappedOntoOneManyToOnePattern = value;
				this._isChanged |= _oldValue;
				// The same two steps as for the m:n pattern, here for the
				// FieldMappedOnOneManyToOnePattern entry and the
				// NavigatorOneManyToOnePatternChanged flag. Setting the default
				// "{$EndEntityName$S}" leaves only EndEntityNameSingular in the cache.
				if(_oldValue)
				{
					PrecalculatePatternFragmentPresence(FieldNamePatternType.FieldMappedOnOneManyToOnePattern);
					AddWorkItemToWorkCollector(new WorkBroker.NameConstructionChangePropagator() { NavigatorOneManyToOnePatternChanged = true });
				}
			}
		}


        /// <summary>Persistence Property for NavigatorMappedOntoOneToManyPattern</summary>
	 	[Description( "The pattern which is used to construct the names for Navigators mapped on 1:n relationships. "+
							"Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, " +
							"$P or $S suffix to entity name macros to pluralize or singularize them (example: {$EndEntityName$P}), " +
							"{$StartEntityFieldNames} for all the names of the fields of the relationship in start entity, {$EndEntityFieldNames} for all the names of the fields of the relationship in the end entity " +
							"and any literal text. An element can be mentioned more than once."), 
		Category("Name construction, Name patterns"), DefaultValue("{$EndEntityName$P}")] 
		public string NavigatorMappedOntoOneToManyPattern
		{
			get { return this._navigatorMappedOntoOneToManyPattern; }
			set 
			{
				bool _oldValue = (this._navigatorMappedOntoOneToManyPattern!=value); 
				this._navigatorMappedOntoOneToManyPattern = value;
				this._isChanged |= _oldValue;
				// The same for 1:n relationships: the FieldMappedOnOneToManyPattern entry and the
				// NavigatorOneToManyPatternChanged flag. Setting the default "{$EndEntityName$P}"
				// leaves only EndEntityNamePlural in the cache.
				if(_oldValue)
				{
					PrecalculatePatternFragmentPresence(FieldNamePatternType.FieldMappedOnOneToManyPattern);
					AddWorkItemToWorkCollector(new WorkBroker.NameConstructionChangePropagator() { NavigatorOneToManyPatternChanged = true });
				}
			}
		}


        /// <summary>Property for StoreTimeLastGeneratedIntoProject</summary>
        [Description( "When set to true (default: false), the time the last generation cycle for a project took place is stored inside the project. " +
							"This will make the project 'changed' after every generation cycle, which could influence sourcecontrol behavior if you store the .galberaj file in a sourcecontrol system."), 
        Category("Task performers, General")]
		public bool StoreTimeLastGeneratedIntoProject
		{
			get { return this._storeTimeLastGeneratedIntoProject; }
			// Starts false and is persisted as a plain boolean. This setter only tracks a change
			// to the setting itself.
			set { bool _oldValue = (this._storeTimeLastGeneratedIntoProject!=value); this._storeTimeLastGeneratedIntoProject = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for FailCodeGenerationOnWriteError</summary>
        [Description( "When set to true (default is false), the code generator engines of GalbeRa will "+
							"throw a GeneratorAbortException to terminate the code generation cycle if a write error occurs. A write error is "+
							"generated when the target file exists and is readonly and failwhenexistent is false for the executing task."),
		Category("Task performers, General")]
		public bool FailCodeGenerationOnWriteError
		{
			get { return this._failCodeGenerationOnWriteError; }
			// Starts false. It is persisted as a plain boolean and copied by
			// InheritFromPreferences.
			set { bool _oldValue = (this._failCodeGenerationOnWriteError!=value); this._failCodeGenerationOnWriteError = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for AdditionalTasksFolder</summary>
	 	[Description(@"If specified, GalbeRa will look for *.tasks/*.platform/*.presets files in this folder as well, besides the default Tasks folder. Specify the "+
							@"folder with full path or if you want to make the path relative to the project location, specify the path as a relative path. A relative path starts with '.' or with '..' (without the quotes). "+
							@"If you don't want to use an additional folder, leave it empty."), 
		Category("Designer behavior"), DefaultValue(""), Editor(typeof(FolderNameEditor2), typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalTasksFolder
		{
			get { return this._additionalTasksFolder; }
			// Stored as typed. A value starting with ".\" or "..\", or equal to ".", can be
			// resolved against the project folder with MakeFolderAbsolute, and other values come
			// back unchanged. It is not inherited from preferences.
			set { bool _oldValue = (this._additionalTasksFolder!=value); this._additionalTasksFolder = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for AdditionalTaskPerformerFolder</summary>
	 	[Description( @"If specified, GalbeRa will look for taskperformer assemblies in this folder as well, "+
							@"besides the default taskperformer folder. Specify the "+
							@"folder with full path or if you want to make the path relative to the project location, specify the path as a relative path. A relative path starts with '.' or with '..' (without the quotes). "+
							@"If you don't want to use an additional folder, leave it empty."), 
		Category("Designer behavior"), DefaultValue(""), Editor(typeof(FolderNameEditor2), typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalTaskPerformerFolder
		{
			get { return this._additionalTaskPerformerFolder; }
			// Same storage and resolution rules as AdditionalTasksFolder. It starts as the empty
			// string, which MakeFolderAbsolute also returns as the empty string.
			set { bool _oldValue = (this._additionalTaskPerformerFolder!=value); this._additionalTaskPerformerFolder = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for AdditionalTemplatesFolder</summary>
	 	[Description(@"If specified, GalbeRa will look for templateGroups.config/*.language/*.templatebindings/*.frameworksettings files in this folder as well, besides the default "+
							@"Templates folder and the additional templates folder defined in the GalbeRa preferences. "+
							@"Specify the folder with "+
							@"full path or if you want to make the path relative to the project location, specify the path as a relative path. "+
							@"A relative path starts with '.' or with '..' (without the quotes). "+
							@"If you don't want to use an additional folder, leave it empty."), 
		Category("Designer behavior"), DefaultValue(""), Editor(typeof(FolderNameEditor2), typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalTemplatesFolder
		{
			get { return this._additionalTemplatesFolder; }
			// Starts empty and is persisted under its own name. InheritFromPreferences does not
			// copy it.
			set { bool _oldValue = (this._additionalTemplatesFolder!=value); this._additionalTemplatesFolder = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for AdditionalTypeConverterFolder</summary>
	 	[Description(@"If specified, GalbeRa will look for assemblies with TypeConverter classes in this folder as well as .typeimports files, besides only in the default TypeConverterRootFolder folder defined in the "+
							@"GalbeRa config file. Specify the folder with "+
							@"full path or if you want to make the path relative to the project location, specify the path as a relative path. "+
							@"A relative path starts with '.' or with '..' (without the quotes). "+
							@"If you don't want to use an additional TypeConverter folder, leave it empty."), 
		Category("Designer behavior"), DefaultValue(""), Editor(typeof(FolderNameEditor2), typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalTypeConverterFolder
		{
			get { return this._additionalTypeConverterFolder; }
			// Same rules as the other additional folders: starts empty, stored as typed, and not
			// inherited from preferences.
			set { bool _oldValue = (this._additionalTypeConverterFolder!=value); this._additionalTypeConverterFolder = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for AutoAssignTypeConverterToFieldMapping</summary>
	 	[Description("When set to true (default), the Type Conversion Definitions in the project are searched for a matching Type Converter for the mapping of a field and if found the Type Converter is assigned automatically to the field's mapping. Used during reverse engineering, relational model data synchronization, forward mapping to new fields and forward mapping to existing fields. Default is true."), 
		Category("Designer behavior")] 
		public bool AutoAssignTypeConverterToFieldMapping
		{
			get { return this._autoAssignTypeConverterToFieldMapping; }
			set 
			{
				var oldValue = (this._autoAssignTypeConverterToFieldMapping!=value); 
				this._autoAssignTypeConverterToFieldMapping = value;
				this._isChanged |= oldValue;

				// Queues an AutoAssignTypeConverterChangePropagator only when the setting is
				// switched on. Switching it off only marks the change.
				if(oldValue && this._autoAssignTypeConverterToFieldMapping)
				{
					AddWorkItemToWorkCollector(new WorkBroker.AutoAssignTypeConverterChangePropagator());
				}
			}
		}


        /// <summary>Persistence Property for FieldMappedOntoRelatedFieldPattern</summary>
	 	[Description(@"The pattern which is used to construct the names for Fields mapped onto a related field. "+
							@"Pattern elements can be: {$RelatedEntityName} for the name of the related entity which contains the mapped related field "+
							@"and {$RelatedFieldName} for the name of the field "+
							@"in the related entity which is mapped by the field mapped onto a related field. You can also specify any literal text. An element "+
							@"can be mentioned more than once."), 
		Category("Name construction, Name patterns"), DefaultValue(FieldMappedOntoRelatedFieldPatternDefault)]
		public string FieldMappedOntoRelatedFieldPattern
		{
			get { return this._fieldMappedOntoRelatedFieldPattern; }
			// Any real change queues a NameConstructionChangePropagator with ForfPatternChanged
			// set. Unlike the navigator patterns, this pattern has no macro cache to refresh.
			set { bool _oldValue = (this._fieldMappedOntoRelatedFieldPattern!=value); this._fieldMappedOntoRelatedFieldPattern = value;this._isChanged |= _oldValue; if(_oldValue) { AddWorkItemToWorkCollector(new WorkBroker.NameConstructionChangePropagator() { ForfPatternChanged = true }); }}
		}


        /// <summary>Persistence Property for ForeignKeyFieldPattern</summary>
	 	[Description(@"The pattern which is used to construct the names for Foreign Key fields in entities. "+
							@"Pattern elements can be: {$NavigatorName} for the navigator name mapped onto the relationship used, "+
							@"{$RelatedFieldName} for the field referred to by the foreign key field (the PK field) "+
							@"and {$RelatedEntityName} for the name of the related entity (the PK side). "+
							@"You can also specify any literal text. An element "+
							@"can be mentioned more than once."), Category("Name construction, Name patterns"), DefaultValue(ForeignKeyFieldPatternDefault)]
		public string ForeignKeyFieldPattern
		{
			get { return this._foreignKeyFieldPattern; }
			// Any real change queues a NameConstructionChangePropagator with
			// ForeignKeyPatternChanged set. The text is stored without checking which macros it
			// contains.
			set { bool _oldValue = (this._foreignKeyFieldPattern!=value); this._foreignKeyFieldPattern = value;this._isChanged |= _oldValue; if(_oldValue) { AddWorkItemToWorkCollector(new WorkBroker.NameConstructionChangePropagator() { ForeignKeyPatternChanged = true });}}
		}


        /// <summary>Persistence Property for SequencePattern</summary>
	 	[Description(@"The pattern which is used to construct the names for sequence objects in the relational model data using auto-mapping functionality. "+
							@"Pattern elements can be: {$EntityName} for the name of the entity containing the "+
							@"identifying field which is sequenced and {$FieldName} for the name of the field which is sequenced. You can also specify any literal text. An element "+
							@"can be mentioned more than once."), 
		Category("Relational model data element construction, Name patterns"), DefaultValue(SequencePatternDefault)]
		public string SequencePattern
		{
			get { return this._sequencePattern; }
			// A change only sets the dirty flag. No work item is queued, unlike for the field and
			// navigator name patterns.
			set { bool _oldValue = (this._sequencePattern!=value); this._sequencePattern = value;this._isChanged |= _oldValue;}
		}


		/// <summary>
		/// (Serialization ready)
		/// Gets or sets the abbreviations which should be used in construction.
		/// </summary>
        [Browsable(false)]
		public Dictionary<string, string> Abbreviations
		{
			// Returns the live dictionary, so entries a caller adds or removes change what
			// SerializeToWriter writes next.
			get { return _abbreviations;}
			// Null is replaced by a new dictionary that uses the default, case-sensitive comparer,
			// and the assignment does not set _isChanged. FixAbbreviations can later convert the
			// dictionary to the case-insensitive form.
			set { _abbreviations = value ?? new Dictionary<string, string>();}
		}


		/// <summary>
		/// Gets the pattern macros which are present per navigator name pattern.
		/// </summary>
		[Browsable(false)]
		internal BRINENOR.Tools.Algorithmia.GeneralDataStructures.MultiValueDictionary<FieldNamePatternType, FieldNamePatternMacroType> FragmentsPerPattern
		{
			// Exposes the field itself rather than a copy, so readers see the recalculations that
			// later pattern changes make.
			get { return _fragmentsPerPattern; }
		}
		

		/// <summary>Persistence Property for AutoAddManyToManyRelationships</summary>
	 	[Description("When set to true, the designer will automatically add new m:n relationships it detects during the reverse engineering "+
							"process of entities from relational model data. Default is false."), 
		Category("Reverse engineering")]
		public bool AutoAddManyToManyRelationships
		{
			get { return this._autoAddManyToManyRelationships; }
			set 
            {
                bool _oldValue = (this._autoAddManyToManyRelationships!=value); 
                this._autoAddManyToManyRelationships = value;
                this._isChanged |= _oldValue;
                // Turning the setting on queues an AutoAddManyToManyRelationshipsPropagator;
                // turning it off only marks the change.
                if(_oldValue && this._autoAddManyToManyRelationships)
                {
                    AddWorkItemToWorkCollector(new WorkBroker.AutoAddManyToManyRelationshipsPropagator());
                }
            }
		}


        /// <summary>Property for SyncRelationalModelDataElementNameWithModelElementName</summary>
        [Description("When set to true, the designer will automatically synchronize a table name or table field name with its mapped project element during synchronization if the schema the table is in has its sync mode set to 'mixed' or 'model'. Default is false."),
		Category("Designer behavior")]
		public bool SyncRelationalModelDataElementNameWithModelElementName
		{
			get { return this._syncRelationalModelDataElementNameWithModelElementName; }
			// Persisted under SyncRelationalModelDataElementNameWithModelElementName_v5. Its
			// tri-state fallback is read under a different name,
			// SyncRelationalModelDataElementNameWithTargetElementName.
			set { bool _oldValue = (this._syncRelationalModelDataElementNameWithModelElementName!=value); this._syncRelationalModelDataElementNameWithModelElementName = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for SyncCustomFieldOrderingWithTableFieldIndex</summary>
        [Description("When set to true, the designer will automatically synchronize the ordinal of a table field with its mapped entity field's fieldindex during synchronization if the schema the table is in has its sync mode set to 'mixed' or 'model' and the entity has a custom field ordering set. Entities which are part of an inheritance hierarchy are ignored. Changes made to the table field ordinals aren't exported in an Update DDL SQL script, only in a Create DDL SQL script. Default is false."),
		Category("Designer behavior")]
        public bool SyncCustomFieldOrderingWithTableFieldIndex
        {
            get { return this._syncCustomFieldOrderingWithTableFieldIndex; }
            // Starts false and is persisted as a plain boolean under its own name.
            set { bool _oldValue = (this._syncCustomFieldOrderingWithTableFieldIndex != value); this._syncCustomFieldOrderingWithTableFieldIndex = value; this._isChanged |= _oldValue; }
        }

		
		/// <summary>Property for ReflectNullabilityOfElementFieldInTargetField</summary>
		[Description("When set to true, the designer will change the nullable flag on a target field based on the IsOptional value of the model field. Default is false."),
		Category("Designer behavior")] 
		public bool ReflectNullabilityOfElementFieldInTargetField
		{
			get { return this._reflectNullabilityOfElementFieldInTargetField; }
			set 
			{
				bool _oldValue = (this._reflectNullabilityOfElementFieldInTargetField!=value); 
				// Starts false. It is written under
				// ReflectNullabilityOfElementFieldInTargetField_v5, and on load the unsuffixed
				// name is parked as a tri-state.
				this._reflectNullabilityOfElementFieldInTargetField = value;this._isChanged |= _oldValue;
			}
		}


        /// <summary>Property for ReflectTypeOfElementFieldInTargetField</summary>
        [Description("When set to true (default), the designer will change the target field's type to the mapped model field's type if the types differ and no fitting TypeConverter can be assigned. If true, it will also sync length/precision/scale values, if there's a mismatch and no TypeConverter has been assigned."),
		Category("Designer behavior")]
		public bool ReflectTypeOfElementFieldInTargetField
		{
			get { return this._reflectTypeOfElementFieldInTargetField; }
			// Starts true and uses the same _v5 and tri-state persistence as
			// ReflectNullabilityOfElementFieldInTargetField.
			set { bool _oldValue = (this._reflectTypeOfElementFieldInTargetField!=value); this._reflectTypeOfElementFieldInTargetField = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for RelationalModelDataElementNameCasingCaseSensitiveDBs</summary>
        [Description("When a new table or table field has to be constructed based on a project element (entity, field, typed view), or when the project element is manually renamed and SyncRelationalModelDataElementNameAfterRename is set to true, the name for the element is based on the project element name using this setting. Ignored on case-insensitive databases. AllUpperCase means all characters are upper-cased. AllLowerCase means all characters are lower-cased, AsProjectElement will use the name of the project element as-is."),
		Category("Relational model data element construction"), DefaultValue(RelationalModelDataElementNameCasingType.AsProjectElement)]
		public RelationalModelDataElementNameCasingType RelationalModelDataElementNameCasingCaseSensitiveDBs
		{
			get { return this._relationalModelDataElementNameCasingCaseSensitiveDBs; }
			// Starts at AsProjectElement and is stored as its integer value. The case-insensitive
			// counterpart is a separate field with the same default.
			set { bool _oldValue = (this._relationalModelDataElementNameCasingCaseSensitiveDBs!=value); this._relationalModelDataElementNameCasingCaseSensitiveDBs = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for InsertUnderscoreAtWordBreakCaseSensitiveDBs</summary>
        [Description(@"When a new table or table field has to be constructed based on a project element (entity, field, typed view), or when the project element is manually renamed and SyncRelationalModelDataElementNameAfterRename is set to true, the name for the element is based on the project element name using this setting. Ignored on case-insensitive databases. When set to true, an underscore is inserted at word breaks. Default is false."),
		Category("Relational model data element construction")]
		public bool InsertUnderscoreAtWordBreakCaseSensitiveDBs
		{
			get { return this._insertUnderscoreAtWordBreakCaseSensitiveDBs; }
			// Starts false. This field and its case-insensitive counterpart are independent and
			// are persisted separately.
			set { bool _oldValue = (this._insertUnderscoreAtWordBreakCaseSensitiveDBs!=value); this._insertUnderscoreAtWordBreakCaseSensitiveDBs = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for RelationalModelDataElementNameCasingCaseInsensitiveDBs</summary>
        [Description("When a new table or table field has to be constructed based on a project element (entity, field, typed view), or when the project element is manually renamed and SyncRelationalModelDataElementNameAfterRename is set to true, the name for the element is based on the project element name using this setting. Ignored on case-sensitive databases. AllUpperCase means all characters are upper-cased. AllLowerCase means all characters are lower-cased, AsProjectElement will use the name of the project element as-is."),
		Category("Relational model data element construction"), DefaultValue(RelationalModelDataElementNameCasingType.AsProjectElement)]
		public RelationalModelDataElementNameCasingType RelationalModelDataElementNameCasingCaseInsensitiveDBs
		{
			get { return this._relationalModelDataElementNameCasingCaseInsensitiveDBs; }
			// Persisted as an integer under its own name, and starts at AsProjectElement like its
			// case-sensitive counterpart.
			set { bool _oldValue = (this._relationalModelDataElementNameCasingCaseInsensitiveDBs!=value); this._relationalModelDataElementNameCasingCaseInsensitiveDBs = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for InsertUnderscoreAtWordBreakCaseInsensitiveDBs</summary>
        [Description(@"When a new table or table field has to be constructed based on a project element (entity, field, typed view), or when the project element is manually renamed and SyncRelationalModelDataElementNameAfterRename is set to true, the name for the element is based on the project element name using this setting. Ignored on case-sensitive databases. When set to true, an underscore is inserted at word breaks. Default is false."),
		Category("Relational model data element construction")]
		public bool InsertUnderscoreAtWordBreakCaseInsensitiveDBs
		{
			get { return this._insertUnderscoreAtWordBreakCaseInsensitiveDBs; }
			// Starts false and is persisted as a plain boolean.
			set { bool _oldValue = (this._insertUnderscoreAtWordBreakCaseInsensitiveDBs!=value); this._insertUnderscoreAtWordBreakCaseInsensitiveDBs = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for ExcludableOrphanedElementDetectedAction</summary>
        [Description("The action to perform when the system detects an 'orphaned' excludable relational model data element (element which is not a mapping target). If the specified value isn't applicable for the specific element, ExcludeFromProject is used instead."),
		Category("Validation / Relational model data adjustment"), DefaultValue(ExcludableOrphanedElementDetectedActionType.RaiseWarning)]
		public ExcludableOrphanedElementDetectedActionType ExcludableOrphanedElementDetectedAction
		{
			get { return this._excludableOrphanedElementDetectedAction; }
			// Starts at RaiseWarning and is stored as the enum's integer value.
			set { bool _oldValue = (this._excludableOrphanedElementDetectedAction!=value); this._excludableOrphanedElementDetectedAction = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for NonExcludableOrphanedElementDetectedAction</summary>
        [Description("The action to perform when the system detects an 'orphaned' non-excludable relational model data element (element which is not a mapping target). If the specified value isn't applicable for the specific element, RaiseError is used instead."),
		Category("Validation / Relational model data adjustment"), DefaultValue(NonExcludableOrphanedElementDetectedActionType.RaiseWarning)]
		public NonExcludableOrphanedElementDetectedActionType NonExcludableOrphanedElementDetectedAction
		{
			get { return this._nonExcludableOrphanedElementDetectedAction; }
			// Starts at RaiseWarning. Its type is a different enum from the excludable action, so
			// each one is cast separately on load.
			set { bool _oldValue = (this._nonExcludableOrphanedElementDetectedAction!=value); this._nonExcludableOrphanedElementDetectedAction = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for PreferVariableLengthTypes</summary>
        [Description("When set to true (default), the designer will, when creating a relational model data field element, prefer variable length database types (e.g. varchar, varbinary) over fixed length database types (e.g. char, binary), when more than one database type matches the model element's .NET type. When set to false, fixed length database types are prefered."),
		Category("Relational model data element construction")]
		public bool PreferVariableLengthTypes
		{
			get { return this._preferVariableLengthTypes; }
			// Starts true, like the two type preferences below it; all three are plain booleans in
			// the file.
			set { bool _oldValue = (this._preferVariableLengthTypes!=value); this._preferVariableLengthTypes = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for PreferNaturalCharacterTypes</summary>
        [Description("When set to true (default), the designer will, when creating a relational model data field element, prefer natural character database types (e.g. nvarchar, nchar) over normal character database types (e.g. char, varchar), when more than one database type matches the model element's .NET type.. When set to false, normal character database types are prefered."),
		Category("Relational model data element construction")]
		public bool PreferNaturalCharacterTypes
		{
			get { return this._preferNaturalCharacterTypes; }
			// Starts true and is copied by InheritFromPreferences.
			set { bool _oldValue = (this._preferNaturalCharacterTypes!=value); this._preferNaturalCharacterTypes = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for PreferDecimalOverCurrencyTypes</summary>
        [Description("When set to true (default), the designer will, when creating a relational model data field element, prefer the decimal type (if present / supported) over currency / money types (if present / supported), when more than one database type matches the model element's .NET type.. When set to false, currency / money types are prefered."),
		Category("Relational model data element construction")]
		public bool PreferDecimalOverCurrencyTypes
		{
			get { return this._preferDecimalOverCurrencyTypes; }
			// Starts true and is persisted under its own name.
			set { bool _oldValue = (this._preferDecimalOverCurrencyTypes!=value); this._preferDecimalOverCurrencyTypes = value;this._isChanged |= _oldValue;}
		}


	    /// <summary>Property for PreferSystemSequencesOverSchemaSequencesIfApplicable</summary>
	    [Description("When set to true (default), the designer will choose system sequences for identity fields instead of creating new / picking existing schema sequences, if schema sequences are supported by the database type. If the database type only supports one type of sequence, that type is chosen regardless of the value of this setting."),
	     Category("Relational model data element construction")]
	    public bool PreferSystemSequencesOverSchemaSequencesIfApplicable
	    {
	        get { return this._preferSystemSequencesOverSchemaSequencesIfApplicable; }
	        // Starts true and is persisted as a plain boolean.
	        set { bool _oldValue = (this._preferSystemSequencesOverSchemaSequencesIfApplicable != value); this._preferSystemSequencesOverSchemaSequencesIfApplicable = value; this._isChanged |= _oldValue; }
	    }


		/// <summary>Property for SetGroupNameAfterSchemaName</summary>
        [Description("When set to true (default), the designer will automatically set the group name of new elements to the name of the schema the target element is located in. If the target database has a default schema name (e.g. 'dbo'), the default schema name is converted to the empty string for the group name. If the target database doesn't use schemas, this setting is ignored."),
		Category("Reverse engineering")]
		public bool SetGroupNameAfterSchemaName
		{
			get { return this._setGroupNameAfterSchemaName; }
			// Starts true and is persisted under its own name.
			set { bool _oldValue = (this._setGroupNameAfterSchemaName!=value); this._setGroupNameAfterSchemaName = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for AutoAssignSequencesToIntegerPks</summary>
	   [Description("When set to true (default), the designer will for every auto-mapping action try to assign a sequence to every integer typed identifying field, if the identifying field is the only field for the entity, it's not a foreign key field and not inherited. If no sequence could be found and the target database supports user sequences, a new sequence will be created, using SequencePattern."),
		Category("Designer behavior")]
        public bool AutoAssignSequencesToIntegerPks
		{
			get { return this._autoAssignSequencesToIntegerPks; }
			// Starts true and is persisted as a plain boolean.
			set { bool _oldValue = (this._autoAssignSequencesToIntegerPks!=value); this._autoAssignSequencesToIntegerPks = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for GroupingUsage</summary>
        [Description( "This setting controls how the grouping functionality of the designer is used with respect to the generated output: solely as visual grouping construct (default) (so all elements in the entire project are seen as one project) or as separate projects (one per group). "+
							"If you choose to see groups as separate projects, validation will verify that there are no ties between groups whatsoever and will report errors if there are. "+
							"If you choose to see groups as a visual grouping construct only, validation will verify if there are duplicately named elements among groups and will report errors if there are."), 
		Category("Designer behavior"), DefaultValue(GroupUsageDefault)] 
		public GroupUsageType GroupUsage
		{
			get { return this._groupUsage; }
			// Starts at GroupUsageDefault, the same constant the DefaultValue attribute names. It
			// is stored as an integer.
			set { bool _oldValue = (this._groupUsage!=value); this._groupUsage = value;this._isChanged |= _oldValue;}
		}


	    /// <summary>Property for DefaultSourceCodeDestinationFolder</summary>
	    [Description(@"This is the default destination folder for new code generation tasks which generate source code."), 
		Category("Designer behavior")]
	    public string DefaultSourceCodeDestinationFolder
	    {
	        get { return this._defaultSourceCodeDestinationFolder; }
	        // Starts at DefaultSourceCodeDestinationFolderDefault and is stored as typed; relative
	        // forms are only resolved when passed to MakeFolderAbsolute.
	        set { bool _oldValue = (this._defaultSourceCodeDestinationFolder!=value); this._defaultSourceCodeDestinationFolder = value;this._isChanged |= _oldValue;}
	    }


        /// <summary>Property for DefaultDDLSQLScriptDestinationFolder</summary>
        [Description(@"This is the default destination folder for new code generation tasks which generate DDL SQL scripts"), 
		Category("Designer behavior")]
		public string DefaultDDLSQLScriptDestinationFolder
		{
			get { return this._defaultDDLSQLScriptDestinationFolder; }
			// Starts at DefaultDDLSQLScriptDestinationFolderDefault and follows the same storage
			// rule as the source code folder.
			set { bool _oldValue = (this._defaultDDLSQLScriptDestinationFolder!=value); this._defaultDDLSQLScriptDestinationFolder = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for AutomaticallyGenerateSourceCodeOnProjectSave</summary>
        [Description("This setting controls whether source code is generated automatically after the project was saved successfully (true) or not (false, default)."),
		Category("Designer behavior")]
		public bool AutomaticallyGenerateSourceCodeOnProjectSave
		{
			get { return this._automaticallyGenerateSourceCodeOnProjectSave; }
			// Starts false and is persisted as a plain boolean.
			set { bool _oldValue = (this._automaticallyGenerateSourceCodeOnProjectSave!=value); this._automaticallyGenerateSourceCodeOnProjectSave = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for DeleteObsoleteFiles</summary>
	    [Description("This setting controls whether obsolete files are deleted (true, default) or moved to a folder, _OBSOLETE, (false). Obsolete files are files which are found in folders to which the code generator will generate files and which aren't overwritten during a code generation cycle."),
		Category("Designer behavior")]
	    public bool DeleteObsoleteFiles
	    {
	        get { return this._deleteObsoleteFiles; }
	        // Starts true and is persisted as a plain boolean.
	        set { bool _oldValue = (this._deleteObsoleteFiles!=value); this._deleteObsoleteFiles = value;this._isChanged |= _oldValue;}
	    }


        /// <summary>Property for FkFieldsAreNamedAfterTargetField</summary>
        [Description("When set to true (default), the name of a foreign key field in an entity created through reverse engineering, is created from the target field of the foreign key field. When set to false, the ForeignKeyFieldPattern is used to construct the name for the foreign key field."),
		Category("Reverse engineering")]
		public bool FkFieldsAreNamedAfterTargetField
		{
			get { return this._fkFieldsAreNamedAfterTargetField; }
			// Starts true and is persisted under its own name.
			set { bool _oldValue = (this._fkFieldsAreNamedAfterTargetField!=value); this._fkFieldsAreNamedAfterTargetField = value;this._isChanged |= _oldValue;}
		}


		/// <summary>Property for UseCustomFieldOrderingOnNewElements</summary>
        [Description("If true (default is false), it will initialize the FieldIndexes of fields created through reverse engineering (database-first scenarios) and when fields are added to a new entity / valuetype (model-first scenarios). In database-first scenarios, field indexes will be set to the ordinal of the target field. In model-first scenarios, the field added will get as field index the highest existing index in the element + 1. In model-first scenarios, if there are already fields in the element and the element doesn't have any field ordering, field indexes of new fields are not set."),
		Category("Designer behavior")] 
		public bool UseCustomFieldOrderingOnNewElements
		{
			get { return this._useCustomFieldOrderingOnNewElements; }
			set 
			{
				bool _oldValue = (this._useCustomFieldOrderingOnNewElements!=value); 
				this._useCustomFieldOrderingOnNewElements = value;
				// Starts false and is persisted as a plain boolean under its own name.
				this._isChanged |= _oldValue;
			}
		}


		/// <summary>Property for ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync</summary>
        [Description("If true (default is false), it will initialize the FieldIndexes of fields created through reverse engineering (database-first scenarios) and when fields are added to a new entity / valuetype (model-first scenarios). In database-first scenarios, field indexes will be set to the ordinal of the target field. In model-first scenarios, the field added will get as field index the highest existing index in the element + 1. In model-first scenarios, if there are already fields in the element and the element doesn't have any field ordering, field indexes of new fields are not set."),
		Category("Relational model data synchronization")] 
		public bool ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync
		{
			get { return this._resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync; }
			set 
			{
				bool _oldValue = (this._resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync!=value); 
				this._resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync = value;
				// Written under two element names with the same value,
				// ResetFieldOrderBasedOnTargetOrderAtRefresh and
				// ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync. Only the second is
				// read back.
				this._isChanged |= _oldValue;
			}
		}


		/// <summary>Property for TargetPerEntityEdgesRequireBackingFkConstraint</summary>
        [Description("If true (default), the designer will require that every inheritance ‘edge’ between a subtype and a supertype in a hierachy of type TargetPerEntity has a backing foreign key constraint in the relational model data (if supertype and subtype are mapped both mapped onto tables in the same catalog). Only set this to false in the situation when you need to define a TPE hierarchy and can’t add new foreign key constraints."),
		Category("Designer behavior")]
		public bool TargetPerEntityEdgesRequireBackingFkConstraint
		{
			get { return this._targetPerEntityEdgesRequireBackingFkConstraint; }
			set 
			{
				bool _oldValue = (this._targetPerEntityEdgesRequireBackingFkConstraint!=value); 
				this._targetPerEntityEdgesRequireBackingFkConstraint = value;
				// Starts true and is persisted as a plain boolean.
				this._isChanged |= _oldValue;
			}
		}


        /// <summary>Property for SetSchemaNameAfterGroupName</summary>
        [Description("If true (default), an automatically created table will have its schema name set after the group name the entity is in. Otherwise the schema name will be set to the default schema name."),
		Category("Relational model data element construction")]
		public bool SetSchemaNameAfterGroupName
		{
			get { return this._setSchemaNameAfterGroupName; }
			// Starts true and is persisted under its own name.
			set { bool _oldValue = (this._setSchemaNameAfterGroupName!=value); this._setSchemaNameAfterGroupName = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for TypedViewMappedOnResultset</summary>
	 	[Description(@"The pattern which is used to construct the names for typed views which are mapped onto resultsets of stored procedures or table valued functions. "+
							@"Pattern elements can be: {$ResultsetName} for the name of the name of the resultset "+
							@"{$ProcFunctionName} for the name of the stored procedure or function name returning "+
							@"the resultset the typed view is mapped on. {$ResultsetName} is ignored if the procedure or function has just one resultset. You can also specify any literal text. An element "+
							@"can be mentioned more than once."), 
		Category("Name construction, Name patterns"), DefaultValue(TypedViewMappedOnResultsetNamePatternDefault)]
		public string TypedViewMappedOnResultsetPattern
		{
			get { return this._typedViewMappedOnResultsetPattern; }
			// Stored without validation. It starts at TypedViewMappedOnResultsetNamePatternDefault
			// and queues no work when changed.
			set { bool _oldValue = (this._typedViewMappedOnResultsetPattern!=value); this._typedViewMappedOnResultsetPattern = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for DefaultRelationshipUpdateRuleAction</summary>
        [Description(@"This setting controls the default value for the Update Rule Action for new relationships. Update Rule and Delete Rule are used for cascade settings on the backing foreign key constraint (if applicable). Default: NoAction."), 
		Category("Designer behavior"), DefaultValue(DefaultRelationshipUpdateRuleActionDefault)]
	    public ForeignKeyRuleAction DefaultRelationshipUpdateRuleAction
		{
			get { return this._defaultUpdateRuleAction; }
			// Backed by _defaultUpdateRuleAction and persisted as an integer under
			// DefaultUpdateRuleAction, a name that differs from the property's.
			set { bool _oldValue = (this._defaultUpdateRuleAction!=value); this._defaultUpdateRuleAction = value;this._isChanged |= _oldValue;}
		}

        /// <summary>Property for DefaultRelationshipDeleteRuleAction</summary>
        [Description(@"This setting controls the default value for the Delete Rule Action for new relationships. Update Rule and Delete Rule are used for cascade settings on the backing foreign key constraint (if applicable). Default: Cascade."),
		Category("Designer behavior"), DefaultValue(DefaultRelationshipDeleteRuleActionDefault)]
	    public ForeignKeyRuleAction DefaultRelationshipDeleteRuleAction
	    {
	        get { return this._defaultDeleteRuleAction; }
	        // Backed by _defaultDeleteRuleAction and persisted as DefaultDeleteRuleAction. It
	        // starts at Cascade.
	        set { bool _oldValue = (this._defaultDeleteRuleAction!=value); this._defaultDeleteRuleAction = value;this._isChanged |= _oldValue;}
	    }

        /// <summary>Persistence Property for UniqueConstraintPattern</summary>
	 	[Description(@"The pattern which is used to construct the names for unique constraint objects in the relational model data. "+
							@"Pattern elements can be: {$TableName} for the name of the table the unique constraint is part of, "+
							@"{$Guid} for a guid value to ensure a unique name, "+
							@"{$FieldNames} for the names of the table fields, in ordinal order, which are part of the unique constraint. You can also specify any literal text. An element "+
							@"can be mentioned more than once."), 
		Category("Relational model data element construction, Name patterns"), DefaultValue(UniqueConstraintPatternDefault)]
		public string UniqueConstraintPattern
		{
			get { return this._uniqueConstraintPattern; }
			// The rename checks read this text directly to decide whether unique constraints need
			// new names. Changing it queues no work.
			set { bool _oldValue = (this._uniqueConstraintPattern!=value); this._uniqueConstraintPattern = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for ForeignKeyConstraintPattern</summary>
	 	[Description(@"The pattern which is used to construct the names for foreign key constraint objects in the relational model data. "+
							@"Pattern elements can be: {$TableName} for the name of the table the foreign key constraint is part of, "+
							@"{$Guid} for a guid value, to ensure a unique name, "+
							@"{$FieldNames} for the names of the table fields, in ordinal order, which form the foreign key, "+
							@"{$PkTableName} for the name of the primary key side table in the foreign key constraint. You can also specify any literal text. An element "+
							@"can be mentioned more than once."), 
		Category("Relational model data element construction, Name patterns"), DefaultValue(ForeignKeyConstraintPatternDefault)]
		public string ForeignKeyConstraintPattern
		{
			get { return this._foreignKeyConstraintPattern; }
			// DoConstraintsRequireRenameAfterTableRename looks in this text for {$TableName} and
			// {$PkTableName}, and the field rename check looks for {$FieldNames}.
			set { bool _oldValue = (this._foreignKeyConstraintPattern!=value); this._foreignKeyConstraintPattern = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Persistence Property for PrimaryKeyConstraintPattern</summary>
	 	[Description(@"The pattern which is used to construct the names for primary key constraint objects in the relational model data. "+
							@"Pattern elements can be: {$TableName} for the name of the table the primary key constraint is part of, "+
							@"{$Guid} for a guid value to ensure a unique name, "+
							@"{$FieldNames} for the names of the table fields, in ordinal order, which are part of the primary key constraint. You can also specify any literal text. An element "+
							@"can be mentioned more than once."), 
		Category("Relational model data element construction, Name patterns"), DefaultValue(PrimaryKeyConstraintPatternDefault)]
		public string PrimaryKeyConstraintPattern
		{
			get { return this._primaryKeyConstraintPattern; }
			// The rename checks look in this text for the prefixes {$TableName and {$FieldNames.
			set { bool _oldValue = (this._primaryKeyConstraintPattern!=value); this._primaryKeyConstraintPattern = value;this._isChanged |= _oldValue;}
		}

		
		/// <summary>Property for SingularizeElementNames</summary>
        [Description("When set to true, the name for a new model element which is derived from the relational model element (e.g. table) it is reverse engineered from, is singularized. Example: a new entity reverse engineered from the table 'Customers' will be called 'Customer'. Default is true."),
		Category("Reverse engineering")]
		public bool SingularizeElementNames
		{
			get { return this._singularizeElementNames; }
			// Starts true and is persisted as a plain boolean.
			set { bool _oldValue = (this._singularizeElementNames!=value); this._singularizeElementNames = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for EntityActionCombinationDefaultForTable</summary>
        [Description("The default action combination for an entity mapping if the mapping target is a table. Default is CreateRetrieveUpdateDelete. Not all supported target frameworks support all available values. Please consult the GalbeRa documentation on the used target framework for the supported values of that framework regarding table targets. If a framework doesn't support a value, it's ignored."),
		Category("Designer behavior"), DefaultValue(ActionCombinationType.CreateRetrieveUpdateDelete)]
		public ActionCombinationType EntityActionCombinationDefaultForTable
		{
			get { return this._entityActionCombinationDefaultForTable; }
			// Starts at CreateRetrieveUpdateDelete and is persisted as an integer.
			set { bool _oldValue = (this._entityActionCombinationDefaultForTable!=value); this._entityActionCombinationDefaultForTable = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for EntityActionCombinationDefaultForView</summary>
        [Description("The default action combination for an entity mapping if the mapping target is a view. Default is Retrieve. Not all supported target frameworks support all available values. Please consult the GalbeRa documentation on the used target framework for the supported values of that framework regarding table targets. If a framework doesn't support a value, it's ignored."),
		Category("Designer behavior"), DefaultValue(ActionCombinationType.Retrieve)]
		public ActionCombinationType EntityActionCombinationDefaultForView
		{
			get { return this._entityActionCombinationDefaultForView; }
			// Starts at Retrieve and is persisted as an integer.
			set { bool _oldValue = (this._entityActionCombinationDefaultForView!=value); this._entityActionCombinationDefaultForView = value;this._isChanged |= _oldValue;}
		}


        /// <summary>Property for SequenceNameMatchingPattern</summary>
        [Description("The pattern which is used to find a sequence for a numeric primary key field which is being reverse engineered to an entity "+
							"field. The pattern is used to construct the name of the sequence to find. "+
							"Pattern elements can be: {$TableName} for the name of the table the field is in "+
							"and {$FieldName} for the name of the field which is sequenced. "
							+"You can also specify any literal text. An element "+
							"can be mentioned more than once."), 
		Category("Reverse engineering"), DefaultValue(SequenceNameMatchingPatternDefault)]
		public string SequenceNameMatchingPattern
		{
			get { return this._sequenceNameMatchingPattern; }
			// Stored without validation. It starts at "SEQ_{$TableName}".
			set { bool _oldValue = (this._sequenceNameMatchingPattern!=value); this._sequenceNameMatchingPattern = value;this._isChanged |= _oldValue;}
		}


		/// <summary>
		/// Gets or sets ElementNamePrefixPattern
		/// </summary>
        [Description("The pattern which is used to define an optional prefix for element names (entity/typed view/table-valued-function calls/stored procedure calls). Macros supported are: {$SchemaName} for the name of the schema the target element (e.g. table) is in; {$CatalogName} for the name of the catalog the target element is in. When this prefix is used in an element name depends on the setting ElementNamePrefixPatternIsAppliedWhen."),
		Category("Reverse engineering")]
		public string ElementNamePrefixPattern
		{
			get { return this._elementNamePrefixPattern; }
			// Starts at "{$SchemaName}". ElementNamePrefixPatternIsAppliedWhen is the setting that
			// governs when it is used.
			set { bool _oldValue = (this._elementNamePrefixPattern!=value); this._elementNamePrefixPattern = value;this._isChanged |= _oldValue;}
		}


       /// <summary>
       /// Property for _elementNamePrefixPatternIsAppliedWhen
       /// </summary>
        [Description("The setting which controls when the ElemetnNamePrefixPattern is applied. Default is 'OnlyForDuplicateNames'. A new project will inherit this value."), Category("Reverse engineering")]
		public WhenToApplyElementNamePrefixPattern ElementNamePrefixPatternIsAppliedWhen
		{
			get { return this._elementNamePrefixPatternIsAppliedWhen; }
			// Starts at OnlyForDuplicateNames and is persisted as an integer.
			set { bool _oldValue = (this._elementNamePrefixPatternIsAppliedWhen != value); this._elementNamePrefixPatternIsAppliedWhen = value; this._isChanged |= _oldValue; }
		}


        /// <summary>
       /// Indicates that the project allows overrides of sync elements.
       /// </summary>
	  public bool EnableLocalSyncSourceOverrides { get; set; }
        #endregion

		#region Class Constructor
		/// <summary>CTor</summary>
		public ProjectProperties(Project containingProject)
		{
		    // Stored first; nothing else during construction reads it.
		    _containingProject = containingProject;
			// Fills all fields directly, so a new instance starts with _isChanged false and no
			// work items queued. This call must come before the next one, which needs
			// _fragmentsPerPattern and the navigator pattern fields created here.
			InitClass();
		    // Computes the macro cache from the default navigator patterns. For example, the m:n
		    // default yields EndEntityName and IntermediateEntityNameSingular.
		    PrecalculatePatternFragmentPresence();
		    // The lambdas built here capture this instance and read or write the fields when
		    // called. Later property changes are therefore picked up without rebuilding the
		    // definitions.
		    CreateValueSerializersDeserializers();
		}
		#endregion 


	    #region Class Public Member methods

	    /// <summary>
	    /// Copies most settings from the user preferences through the property setters, not the
	    /// fields. Each value that differs sets _isChanged, and the name and pattern setters may
	    /// recompute fragments and queue work when a collector is attached. The project name,
	    /// creator, root namespace, encoding, connection string key pattern, the four additional
	    /// folders and the abbreviations are not copied. A null preferences argument throws on the
	    /// first access.
	    /// </summary>
	    public void InheritFromPreferences(Configuration.UserConfiguration preferences)
	    {
	        // Relational model data section
	        AddNewElementsAfterRelationalModelDataSync = preferences.AddNewElementsAfterRelationalModelDataSync;
	        // The add-new setters have no side effects beyond change tracking, so their order
	        // relative to each other has no effect.
	        AddNewFieldsAfterRelationalModelDataSync = preferences.AddNewFieldsAfterRelationalModelDataSync;
	        AddNewViewsAsEntitiesAfterRelationalModelDataSync = preferences.AddNewViewsAsEntitiesAfterRelationalModelDataSync;
	        
	        // Of these four, AutoAddManyToManyRelationships and
	        // AutoAssignTypeConverterToFieldMapping queue a propagator when they switch from false
	        // to true.
	        AutoAddManyToManyRelationships = preferences.AutoAddManyToManyRelationships;
	        AutoAssignSequencesToIntegerPks = preferences.AutoAssignSequencesToIntegerPks;
	        AutoAssignTypeConverterToFieldMapping = preferences.AutoAssignTypeConverterToFieldMapping;
	        AutomaticallyGenerateSourceCodeOnProjectSave = preferences.AutomaticallyGenerateSourceCodeOnProjectSave;

	        DefaultDDLSQLScriptDestinationFolder = preferences.DefaultDDLSQLScriptDestinationFolder;
	        DefaultRelationshipDeleteRuleAction = preferences.DefaultRelationshipDeleteRuleAction;
	        DefaultRelationshipUpdateRuleAction = preferences.DefaultRelationshipUpdateRuleAction;
	        DefaultSourceCodeDestinationFolder = preferences.DefaultSourceCodeDestinationFolder;
	        // Folder defaults are copied as text; they are only resolved later, when passed
	        // through MakeFolderAbsolute.
	        DeleteObsoleteFiles = preferences.DeleteObsoleteFiles;

	        ElementNamePrefixPattern = preferences.ElementNamePrefixPattern;
	        ElementNamePrefixPatternIsAppliedWhen = preferences.ElementNamePrefixPatternIsAppliedWhen;
	        EntityActionCombinationDefaultForTable = preferences.EntityActionCombinationDefaultForTable;
	        EntityActionCombinationDefaultForView = preferences.EntityActionCombinationDefaultForView;
	        EntityFieldNameStripPattern = preferences.EntityFieldNameStripPattern;
	        EntityNameStripPattern = preferences.EntityNameStripPattern;
	        ExcludableOrphanedElementDetectedAction = preferences.ExcludableOrphanedElementDetectedAction;

	        FailCodeGenerationOnWriteError = preferences.FailCodeGenerationOnWriteError;
	        // This and ForeignKeyFieldPattern queue name construction work when the preference
	        // differs from the current pattern.
	        FieldMappedOntoRelatedFieldPattern = preferences.FieldMappedOntoRelatedFieldPattern;
	        FkFieldsAreNamedAfterTargetField = preferences.FkFieldsAreNamedAfterTargetField;
	        ForeignKeyConstraintPattern = preferences.ForeignKeyConstraintPattern;
	        ForeignKeyFieldPattern = preferences.ForeignKeyFieldPattern;
	        GroupUsage = preferences.GroupUsage;

	        IdentifyingFieldsFollowDBPrimaryKeyConstraints = preferences.IdentifyingFieldsFollowDBPrimaryKeyConstraints;
	        InsertUnderscoreAtWordBreakCaseInsensitiveDBs = preferences.InsertUnderscoreAtWordBreakCaseInsensitiveDBs;
	        InsertUnderscoreAtWordBreakCaseSensitiveDBs = preferences.InsertUnderscoreAtWordBreakCaseSensitiveDBs;
	        LengthPrecisionScaleFollowDBLengthPrecisionScale = preferences.LengthPrecisionScaleFollowDBLengthPrecisionScale;

	        // Pascal casing queues general name work only on a switch to true. The three navigator
	        // patterns below each refresh their own fragment entry and queue work on any real
	        // change.
	        MakeElementNamePascalCasing = preferences.MakeElementNamePascalCasing;
	        NavigatorMappedOntoManyToManyPattern = preferences.NavigatorMappedOntoManyToManyPattern;
	        NavigatorMappedOntoOneManyToOnePattern = preferences.NavigatorMappedOntoOneManyToOnePattern;
	        NavigatorMappedOntoOneToManyPattern = preferences.NavigatorMappedOntoOneToManyPattern;
	        NonExcludableOrphanedElementDetectedAction = preferences.NonExcludableOrphanedElementDetectedAction;

	        PreferDecimalOverCurrencyTypes = preferences.PreferDecimalOverCurrencyTypes;
	        PreferNaturalCharacterTypes = preferences.PreferNaturalCharacterTypes;
	        PreferSystemSequencesOverSchemaSequencesIfApplicable = preferences.PreferSystemSequencesOverSchemaSequencesIfApplicable;
	        PreferVariableLengthTypes = preferences.PreferVariableLengthTypes;
	        PrimaryKeyConstraintPattern = preferences.PrimaryKeyConstraintPattern;

	        ReflectNullabilityOfElementFieldInTargetField = preferences.ReflectNullabilityOfElementFieldInTargetField;
	        ReflectTypeOfElementFieldInTargetField = preferences.ReflectTypeOfElementFieldInTargetField;
	        RelationalModelDataElementNameCasingCaseInsensitiveDBs = preferences.RelationalModelDataElementNameCasingCaseInsensitiveDBs;
	        RelationalModelDataElementNameCasingCaseSensitiveDBs = preferences.RelationalModelDataElementNameCasingCaseSensitiveDBs;
	        RelationshipsFollowDBForeignKeyConstraints = preferences.RelationshipsFollowDBForeignKeyConstraints;

	        // Also queues a general name construction change when switched on.
	        RemoveUnderscoresFromElementName = preferences.RemoveUnderscoresFromElementName;
	        RemoveUnmappedElementsAfterRelationalModelDataSync = preferences.RemoveUnmappedElementsAfterRelationalModelDataSync;
	        ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync = preferences.ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync;
	        RetrieveDBCustomProperties = preferences.RetrieveDBCustomProperties;

	        SequenceNameMatchingPattern = preferences.SequenceNameMatchingPattern;
	        SequencePattern = preferences.SequencePattern;
	        SetGroupNameAfterSchemaName = preferences.SetGroupNameAfterSchemaName;
	        SetSchemaNameAfterGroupName = preferences.SetSchemaNameAfterGroupName;
	        SingularizeElementNames = preferences.SingularizeElementNames;
	        StoreTimeLastGeneratedIntoProject = preferences.StoreTimeLastGeneratedIntoProject;
	        StoreTimeLastSyncIntoProject = preferences.StoreTimeLastSyncIntoProject;
	        StoredProcNameStripPattern = preferences.StoredProcNameStripPattern;
	        SyncCustomFieldOrderingWithTableFieldIndex = preferences.SyncCustomFieldOrderingWithTableFieldIndex;
	        // The two sync-name settings are independent fields, so copying this one before
	        // SyncRenamedMappedElementNamesAfterRelationalModelDataSync has no effect on the
	        // result.
	        SyncMappedElementNamesAfterRelationalModelDataSync = preferences.SyncMappedElementNamesAfterRelationalModelDataSync;
	        SyncRenamedMappedElementNamesAfterRelationalModelDataSync = preferences.SyncRenamedMappedElementNamesAfterRelationalModelDataSync;
	        SyncRelationalModelDataElementNameWithModelElementName = preferences.SyncRelationalModelDataElementNameWithModelElementName;

	        TableValuedFunctionNameStripPattern = preferences.TableValuedFunctionNameStripPattern;
	        TargetPerEntityEdgesRequireBackingFkConstraint = preferences.TargetPerEntityEdgesRequireBackingFkConstraint;
	        TypedViewFieldNameStripPattern = preferences.TypedViewFieldNameStripPattern;
	        TypedViewMappedOnResultsetPattern = preferences.TypedViewMappedOnResultsetPattern;
	        TypedViewNameStripPattern = preferences.TypedViewNameStripPattern;

	        UniqueConstraintPattern = preferences.UniqueConstraintPattern;
	        UseCustomFieldOrderingOnNewElements = preferences.UseCustomFieldOrderingOnNewElements;
	        UpdateCustomPropertiesAfterRelationalModelDataSync = preferences.UpdateCustomPropertiesAfterRelationalModelDataSync;
	        UniqueConstraintsFollowDBUniqueConstraints = preferences.UniqueConstraintsFollowDBUniqueConstraints;
	    }


	    public void InitDefaultsInOldVersion()
	    {

	    }


		/// <summary>
		/// Makes the relative folder passed in an absolute folder, using the project file's location as the base folder to be a relative path on
		/// </summary>
		/// <remarks>
		/// folder starts with .\ or ..\, or is '.' -> make absolute.
		/// </remarks>
		/// <param name="folderName"></param>
		/// <returns></returns>
		public string MakeFolderAbsolute(string folderName)
		{
			// Null or empty gives the empty string rather than the project folder; only "." maps
			// to the folder itself.
			if(string.IsNullOrEmpty(folderName))
			{
				return string.Empty;
			}
			// Only backslash-style relative paths are recognised. "./x" or "../x" are returned
			// unchanged. Path.Combine does not normalise the dots: with the project at
			// C:\P\a.galberaj, ".\Code" gives "C:\P\.\Code" and "..\Out" gives "C:\P\..\Out".
			if(folderName.StartsWith(@".\") || folderName.StartsWith(@"..\"))
			{
				// GetDirectoryName returns null for a root path, and the fallback then makes
				// Combine return folderName unchanged.
				string projectDir = Path.GetDirectoryName(this.ProjectLocationPathFilename) ?? string.Empty;
				return Path.Combine(projectDir, folderName);
			}
			else
			{
				// A bare "." means the project folder itself. Example: C:\P\a.galberaj gives
				// "C:\P".
				if(folderName==".")
				{
					// The same null fallback applies here: a root path project location gives the
					// empty string.
					return Path.GetDirectoryName(this.ProjectLocationPathFilename) ?? string.Empty;
				}
				else
				{
					// Absolute paths and relative names without a leading dot pass through
					// untouched, so "Code" stays "Code".
					return folderName;
				}
			}
		}



        /// <summary>
        /// Serializes to writer.
        /// </summary>
        /// <param name='serializer'>The serializer.</param>
        public void SerializeToWriter(ISerializer serializer)
        {
            // Write the properties
            serializer.Writer.WriteStartElement("Properties");
			// Write 'abbreviations'
			serializer.Writer.WriteStartElement("Abbreviations");
			// The abbreviations are written as name/value pairs inside their own Abbreviations
			// element, ahead of all Property elements.
			XmlUtils.SerializeNameValuePairs(serializer.Writer, _abbreviations, true, false, "Abbreviation");
			serializer.Writer.WriteEndElement();

            // Each getter in _serializationDefinitions formats its field when invoked, so the file
            // reflects the values current at save time. Some settings are written under two names.
            serializer.SerializeDataToXml(_serializationDefinitions, "Property");
            // Closes the Properties element opened at the start, so the abbreviations and
            // properties stay inside one parent element.
            serializer.Writer.WriteEndElement();
        }


        /// <summary>
        /// Deserializes from reader.
        /// </summary>
        /// <param name='reader'>The reader.</param>
        public void DeserializeFromReader(XmlReader reader)
        {
            reader.PrepareReaderForFirstRead();

            // The using block disposes the subtree reader once the properties have been consumed.
            using(var subtreeReader = reader.GetSubtreeReader())
            {
                // Property elements are matched by name against the setter map built in
                // CreateValueSerializersDeserializers, and the callback handles the Abbreviations
                // element. The setters write fields directly, so _isChanged is not touched, no
                // work items are queued, and tri-state names are only parked.
                subtreeReader.DeserializeXmlToData(_deserializationDefinitions,
															(rdr)=>
															{
																if(rdr.LocalName == "Abbreviations")
																{
																	// Pairs are added to the existing dictionary, which
																	// keeps whatever comparer it has at that moment.
																	XmlUtils.DeserializeNameValuePairs(rdr, _abbreviations, true);
																}
															});
            }

		    // Needed because the navigator pattern fields were replaced without going through
		    // their setters, which leaves the macro cache matching the previous text until it is
		    // rebuilt here.
		    PrecalculatePatternFragmentPresence();
		}


		/// <summary>
		/// Pre-calculates which static pattern fragments are present in which dynamic pattern configurations, for future usage
		/// </summary>
		public void PrecalculatePatternFragmentPresence()
		{
			// Covers the three navigator pattern types, the only ones that ever get cache entries.
			PrecalculatePatternFragmentPresence(FieldNamePatternType.FieldMappedOnManyToManyPattern);
			PrecalculatePatternFragmentPresence(FieldNamePatternType.FieldMappedOnOneManyToOnePattern);
			PrecalculatePatternFragmentPresence(FieldNamePatternType.FieldMappedOnOneToManyPattern);
		}


        /// <summary>
        /// Resolves each parked tri-state into its boolean field by combining it with the matching
        /// preference through ApplicationUtils.DetermineRealValue. It must run after
        /// DeserializeFromReader has filled the dictionary. Fields are written directly, so neither
        /// this object's _isChanged nor any work item is affected.
        /// </summary>
        public void CorrectDeserializedOldProjectSettings(Configuration.UserConfiguration preferences)
        {
            // Every name the tri-state deserializers can park has a case below.
            foreach (var value in _deserializedTriStateBools)
            {
                switch (value.Key)
                {
                    case "AddNewElementsAfterRelationalModelDataSync":
                        // The preference is passed together with the parked value. When a file
                        // holds both the _v5 element and the unsuffixed element for a setting,
                        // this assignment replaces the value the _v5 element loaded.
                        _addNewElementsAfterRelationalModelDataSync = ApplicationUtils.DetermineRealValue(preferences.AddNewElementsAfterRelationalModelDataSync, value.Value); 
						break;
                    case "AddNewFieldsAfterRelationalModelDataSync":
                        _addNewFieldsAfterRelationalModelDataSync = ApplicationUtils.DetermineRealValue(preferences.AddNewFieldsAfterRelationalModelDataSync, value.Value);
                        break;
                    case "AddNewViewsAsEntitiesAfterRelationalModelDataSync":
                        _addNewViewsAsEntitiesAfterRelationalModelDataSync = ApplicationUtils.DetermineRealValue(preferences.AddNewViewsAsEntitiesAfterRelationalModelDataSync, value.Value);
                        break;
                    case "SyncMappedElementNamesAfterRelationalModelDataSync":
                        _syncMappedElementNamesAfterRelationalModelDataSync = ApplicationUtils.DetermineRealValue(preferences.SyncMappedElementNamesAfterRelationalModelDataSync, value.Value);
                        break;
                    case "UpdateCustomPropertiesAfterRelationalModelDataSync":
                        _updateCustomPropertiesAfterRelationalModelDataSync = ApplicationUtils.DetermineRealValue(preferences.UpdateCustomPropertiesAfterRelationalModelDataSync, value.Value);
                        break;
                    // Two element names resolve into the same field, so when both were parked, the
                    // one processed last decides the value.
                    case "SyncRelationalModelDataElementNameAfterRename":
                    case "SyncRenamedMappedElementNamesAfterRelationalModelDataSync":
                        _syncRenamedMappedElementNamesAfterRelationalModelDataSync = ApplicationUtils.DetermineRealValue(preferences.SyncRenamedMappedElementNamesAfterRelationalModelDataSync, value.Value);
                        break;
                    case "RelationshipsFollowDBForeignKeyConstraints":
                        _relationshipsFollowDBForeignKeyConstraints = ApplicationUtils.DetermineRealValue(preferences.RelationshipsFollowDBForeignKeyConstraints, value.Value);
                        break;
                    case "LengthPrecisionScaleFollowDBLengthPrecisionScale":
                        _lengthPrecisionScaleFollowDBLengthPrecisionScale = ApplicationUtils.DetermineRealValue(preferences.LengthPrecisionScaleFollowDBLengthPrecisionScale, value.Value);
                        break;
                    case "UniqueConstraintsFollowDBUniqueConstraints":
                        _uniqueConstraintsFollowDBUniqueConstraints = ApplicationUtils.DetermineRealValue(preferences.UniqueConstraintsFollowDBUniqueConstraints, value.Value);
                        break;
                    case "IdentifyingFieldsFollowDBPrimaryKeyConstraints":
                        _identifyingFieldsFollowDBPrimaryKeyConstraints = ApplicationUtils.DetermineRealValue(preferences.IdentifyingFieldsFollowDBPrimaryKeyConstraints, value.Value);
                        break;
                    case "RemoveUnmappedElementsAfterRelationalModelDataSync":
                        _removeUnmappedElementsAfterRelationalModelDataSync = ApplicationUtils.DetermineRealValue(preferences.RemoveUnmappedElementsAfterRelationalModelDataSync, value.Value);
                        break;
                    // The parked name mentions the target element, but the value goes into the
                    // field for SyncRelationalModelDataElementNameWithModelElementName.
                    case "SyncRelationalModelDataElementNameWithTargetElementName":
                        _syncRelationalModelDataElementNameWithModelElementName = ApplicationUtils.DetermineRealValue(preferences.SyncRelationalModelDataElementNameWithModelElementName, value.Value);
                        break;
                    case "ReflectNullabilityOfElementFieldInTargetField":
                        _reflectNullabilityOfElementFieldInTargetField = ApplicationUtils.DetermineRealValue(preferences.ReflectNullabilityOfElementFieldInTargetField, value.Value);
                        break;
                    case "ReflectTypeOfElementFieldInTargetField":
                        _reflectTypeOfElementFieldInTargetField = ApplicationUtils.DetermineRealValue(preferences.ReflectTypeOfElementFieldInTargetField, value.Value);
                        break;
                }
            }

            // Only a non-empty dictionary triggers any follow-up, so a file without unsuffixed
            // tri-state elements leaves the project untouched.
            if (_deserializedTriStateBools.Any())
            {
                // a boolean of project has changed, project should be saved. 
                if (_containingProject != null)
                {
                    // The project is marked changed so the converted values get saved. The message
                    // is dispatched only when a project is present.
                    _containingProject.IsChanged = true;

                    MessageManagerSingleton.GetInstance().DispatchNormalMessage(
                        "Project File I/O",
                        "Several project settings were converted to v5 format");
                }

                // Cleared whether or not a project exists, so a second call does nothing.
                _deserializedTriStateBools.Clear();
            }
        }


		/// <summary>
		/// Fixes the case sensitiveness of the abbreviations dictionary.
		/// </summary>
		internal void FixAbbreviations()
		{
		    // Returns early when the dictionary already uses the invariant-culture,
		    // case-insensitive comparer.
		    if(_abbreviations.Comparer == StringComparer.InvariantCultureIgnoreCase)
		    {
		        return;
		    }

		    var source = _abbreviations;

		    // The field is replaced before copying, and the old dictionary is only read from then
		    // on.
		    _abbreviations = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

		    foreach(var item in source)
		    {
		        // Keys differing only in case collapse to one entry, and the first one enumerated
		        // wins. For example, "Cust"→"Customer" followed by "CUST"→"Cstmr" keeps only
		        // "Cust"→"Customer".
		        if(!_abbreviations.ContainsKey(item.Key))
		        {
		            _abbreviations.Add(item.Key, item.Value);
		        }
		    }
		}


        /// <summary>
        /// Returns whether the constraints with the specified <see cref="constraintType"/> have to be renamed after their
        /// parent has been renamed.
        /// </summary>
        /// <param name="constraintType">Type of the constraint.</param>
        /// <returns></returns>
        internal bool DoConstraintsRequireRenameAfterTableRename(DBElementType constraintType)
        {
            switch(constraintType)
            {
                case DBElementType.ForeignKeyConstraint:
                    // For foreign keys, a rename of either table can matter.
                    // "FK_{$TableName}_{$PkTableName}" gives true, and the default "FK_{$Guid}"
                    // gives false. Contains is an ordinal, case-sensitive match, so "{$tablename}"
                    // is not recognised.
                    return _foreignKeyConstraintPattern.Contains("{$TableName}") || _foreignKeyConstraintPattern.Contains("{$PkTableName}");
                case DBElementType.PrimaryKeyConstraint:
                    // These checks look for "{$TableName" without the closing brace, so
                    // "PK_{$TableName}" gives true and the default "PK_{$Guid}" gives false.
                    return _primaryKeyConstraintPattern.Contains("{$TableName");
                case DBElementType.UniqueConstraint:
                    return _uniqueConstraintPattern.Contains("{$TableName");
                default:
                    // Other element types never need a rename based on these patterns.
                    return false;
            }
        }


		/// <summary>
		/// Returns whether the constraints with the specified <see cref="constraintType"/> have to be renamed after a table field mapped
		/// onto it has been renamed.
		/// </summary>
		/// <param name="constraintType">Type of the constraint.</param>
		/// <returns></returns>
		internal bool DoConstraintsRequireRenameAfterTableFieldRename(DBElementType constraintType)
		{
			switch(constraintType)
			{
				case DBElementType.ForeignKeyConstraint:
					// Foreign keys are checked for the complete "{$FieldNames}" macro.
					// "FK_{$TableName}_{$FieldNames}" gives true for both a table rename and a
					// field rename.
					return _foreignKeyConstraintPattern.Contains("{$FieldNames}");
				case DBElementType.PrimaryKeyConstraint:
					// Primary and unique keys are checked for the prefix "{$FieldNames", which the
					// complete macro also contains. For example, "UC_{$TableName}_{$FieldNames}"
					// gives true.
					return _primaryKeyConstraintPattern.Contains("{$FieldNames");
				case DBElementType.UniqueConstraint:
					return _uniqueConstraintPattern.Contains("{$FieldNames");
				default:
					// Any other element type gives false.
					return false;
			}
		}

        #endregion

        #region Class Private Methods

        private void CreateValueSerializersDeserializers()
		{
			// Both collections are rebuilt from scratch, so this must run once per instance, and
			// it already runs in the constructor.
			_deserializationDefinitions = new Dictionary<string, DeserializationDefinition>();
            _serializationDefinitions = new List<SerializationDefinition>();

			// serializers
			Action<string, Func<string>> addSer = (s, v) => this._serializationDefinitions.Add(new SerializationDefinition(s, v));
			// Strings are written as-is; the order of the addSer calls is the order of the
			// elements in the file.
			addSer("AdditionalTaskPerformerFolder", () => this._additionalTaskPerformerFolder);
			addSer("AdditionalTasksFolder", () => this._additionalTasksFolder);
			addSer("AdditionalTemplatesFolder", () => this._additionalTemplatesFolder);
			addSer("AdditionalTypeConverterFolder", () => this._additionalTypeConverterFolder);
			addSer("ConnectionStringKeyNamePattern", () => this._connectionStringKeyNamePattern);
			addSer("ProjectName", () => this._projectName);
			addSer("ProjectCreator", () => this._projectCreator);
			addSer("RootNamespace", () => this._rootNamespace);
			addSer("EntityNameStripPattern", () => this._entityNameStripPattern);
			addSer("EntityFieldNameStripPattern", () => this._entityFieldNameStripPattern);
			addSer("TypedViewNameStripPattern", () => this._typedViewNameStripPattern);
			addSer("TypedViewFieldNameStripPattern",()=>this._typedViewFieldNameStripPattern);
			addSer("StoredProcNameStripPattern",()=>this._storedProcNameStripPattern);
			addSer("TableValuedFunctionNameStripPattern",()=>this._tvfNameStripPattern);
			addSer("NavigatorMappedOntoManyToManyPattern", () => this._navigatorMappedOntoManyToManyPattern);
			addSer("NavigatorMappedOntoOneManyToOnePattern", () => this._navigatorMappedOntoOneManyToOnePattern);
			addSer("NavigatorMappedOntoOneToManyPattern", () => this._navigatorMappedOntoOneToManyPattern);
			addSer("FieldMappedOntoRelatedFieldPattern",()=>this._fieldMappedOntoRelatedFieldPattern);
			addSer("ForeignKeyFieldPattern", () => this._foreignKeyFieldPattern);
			addSer("SequencePattern", () => this._sequencePattern);
			addSer("TypedViewMappedOnResultsetPattern", () => this._typedViewMappedOnResultsetPattern);
			addSer("UniqueConstraintPattern", () => this._uniqueConstraintPattern);
			addSer("ForeignKeyConstraintPattern", () => this._foreignKeyConstraintPattern);
			addSer("PrimaryKeyConstraintPattern", () => this._primaryKeyConstraintPattern);
			addSer("SequenceNameMatchingPattern", () => this._sequenceNameMatchingPattern);
			addSer("ElementNamePrefixPattern", () => this._elementNamePrefixPattern);

			addSer("DefaultSourceCodeDestinationFolder", () => this._defaultSourceCodeDestinationFolder);
			addSer("DefaultDDLSQLScriptDestinationFolder",()=>this._defaultDDLSQLScriptDestinationFolder);

			// Booleans are written with XmlConvert.ToString, which produces "true" or "false".
			addSer("RemoveUnderscoresFromElementName",()=>XmlConvert.ToString(this._removeUnderscoresFromElementName));
			addSer("MakeElementNamePascalCasing", () => XmlConvert.ToString(this._makeElementNamePascalCasing));
			addSer("RetrieveDBCustomProperties",()=>XmlConvert.ToString(this._retrieveDBCustomProperties));
			addSer("AutoAssignTypeConverterToFieldMapping",()=>XmlConvert.ToString(this._autoAssignTypeConverterToFieldMapping));
			addSer("FailCodeGenerationOnWriteError",()=>XmlConvert.ToString(this._failCodeGenerationOnWriteError));
			addSer("StoreTimeLastGeneratedIntoProject", () => XmlConvert.ToString(this._storeTimeLastGeneratedIntoProject));
			addSer("StoreTimeLastSyncIntoProject", () => XmlConvert.ToString(this._storeTimeLastSyncIntoProject));
			addSer("AutoAddManyToManyRelationships",()=>XmlConvert.ToString(this._autoAddManyToManyRelationships));
			addSer("InsertUnderscoreAtWordBreakCaseSensitiveDBs",()=>XmlConvert.ToString(this._insertUnderscoreAtWordBreakCaseSensitiveDBs));
			addSer("InsertUnderscoreAtWordBreakCaseInsensitiveDBs",()=>XmlConvert.ToString(this._insertUnderscoreAtWordBreakCaseInsensitiveDBs));
			addSer("PreferVariableLengthTypes", () => XmlConvert.ToString(this._preferVariableLengthTypes));
			addSer("PreferNaturalCharacterTypes", () => XmlConvert.ToString(this._preferNaturalCharacterTypes));
			addSer("PreferDecimalOverCurrencyTypes",()=>XmlConvert.ToString(this._preferDecimalOverCurrencyTypes));
			addSer("SetGroupNameAfterSchemaName",()=>XmlConvert.ToString(this._setGroupNameAfterSchemaName));
			addSer("AutoAssignSequencesToIntegerPks",()=>XmlConvert.ToString(this._autoAssignSequencesToIntegerPks));
			addSer("FkFieldsAreNamedAfterTargetField",()=>XmlConvert.ToString(this._fkFieldsAreNamedAfterTargetField));
			addSer("UseCustomFieldOrderingOnNewElements",()=>XmlConvert.ToString(this._useCustomFieldOrderingOnNewElements));
			// The same value is written under two names, and only the second name has a
			// deserializer.
			addSer("ResetFieldOrderBasedOnTargetOrderAtRefresh",()=>XmlConvert.ToString(this._resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync));
			addSer("ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync",()=>XmlConvert.ToString(this._resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync));
			addSer("TargetPerEntityEdgesRequireBackingFkConstraint",()=>XmlConvert.ToString(this._targetPerEntityEdgesRequireBackingFkConstraint));
			addSer("SetSchemaNameAfterGroupName",()=>XmlConvert.ToString(this._setSchemaNameAfterGroupName));
            addSer("PreferSystemSequencesOverSchemaSequencesIfApplicable", () => XmlConvert.ToString(this._preferSystemSequencesOverSchemaSequencesIfApplicable));
            addSer("SingularizeElementNames", () => XmlConvert.ToString(this._singularizeElementNames));
            addSer("AutomaticallyGenerateSourceCodeOnProjectSave", () => XmlConvert.ToString(this._automaticallyGenerateSourceCodeOnProjectSave));
            addSer("DeleteObsoleteFiles", () => XmlConvert.ToString(this._deleteObsoleteFiles));
            addSer("SyncCustomFieldOrderingWithTableFieldIndex", () => XmlConvert.ToString(this._syncCustomFieldOrderingWithTableFieldIndex));
            // Each sync setting below is written under an AfterRefresh_v5 name and an
            // AfterRelationalModelDataSync_v5 name with the same value; only the latter is read
            // back.
            addSer("AddNewElementsAfterRefresh_v5", () => XmlConvert.ToString(this._addNewElementsAfterRelationalModelDataSync));
            addSer("AddNewElementsAfterRelationalModelDataSync_v5", () => XmlConvert.ToString(this._addNewElementsAfterRelationalModelDataSync));
            addSer("AddNewFieldsAfterRefresh_v5", () => XmlConvert.ToString(this._addNewFieldsAfterRelationalModelDataSync));
            addSer("AddNewFieldsAfterRelationalModelDataSync_v5", () => XmlConvert.ToString(this._addNewFieldsAfterRelationalModelDataSync));
            addSer("AddNewViewsAsEntitiesAfterRefresh_v5", () => XmlConvert.ToString(this._addNewViewsAsEntitiesAfterRelationalModelDataSync));
            addSer("AddNewViewsAsEntitiesAfterRelationalModelDataSync_v5", () => XmlConvert.ToString(this._addNewViewsAsEntitiesAfterRelationalModelDataSync));
            addSer("SyncMappedElementNamesAfterRefresh_v5", () => XmlConvert.ToString(this._syncMappedElementNamesAfterRelationalModelDataSync));
            addSer("SyncMappedElementNamesAfterRelationalModelDataSync_v5", () => XmlConvert.ToString(this._syncMappedElementNamesAfterRelationalModelDataSync));
            addSer("UpdateCustomPropertiesAfterRefresh_v5", () => XmlConvert.ToString(this._updateCustomPropertiesAfterRelationalModelDataSync));
            addSer("UpdateCustomPropertiesAfterRelationalModelDataSync_v5", () => XmlConvert.ToString(this._updateCustomPropertiesAfterRelationalModelDataSync));
            addSer("SyncRenamedMappedElementNamesAfterRefresh_v5", () => XmlConvert.ToString(this._syncRenamedMappedElementNamesAfterRelationalModelDataSync));
            addSer("SyncRenamedMappedElementNamesAfterRelationalModelDataSync_v5", () => XmlConvert.ToString(this._syncRenamedMappedElementNamesAfterRelationalModelDataSync));
            // These four constraint-following settings, and the three after RemoveUnmapped, have a
            // single _v5 name each.
            addSer("RelationshipsFollowDBForeignKeyConstraints_v5", () => XmlConvert.ToString(this._relationshipsFollowDBForeignKeyConstraints));
            addSer("LengthPrecisionScaleFollowDBLengthPrecisionScale_v5", () => XmlConvert.ToString(this._lengthPrecisionScaleFollowDBLengthPrecisionScale));
            addSer("UniqueConstraintsFollowDBUniqueConstraints_v5", () => XmlConvert.ToString(this._uniqueConstraintsFollowDBUniqueConstraints));
            addSer("IdentifyingFieldsFollowDBPrimaryKeyConstraints_v5", () => XmlConvert.ToString(this._identifyingFieldsFollowDBPrimaryKeyConstraints));
            addSer("RemoveUnmappedElementsAfterRefresh_v5", () => XmlConvert.ToString(this._removeUnmappedElementsAfterRelationalModelDataSync));
            addSer("RemoveUnmappedElementsAfterRelationalModelDataSync_v5", () => XmlConvert.ToString(this._removeUnmappedElementsAfterRelationalModelDataSync));
            addSer("SyncRelationalModelDataElementNameWithModelElementName_v5", () => XmlConvert.ToString(this._syncRelationalModelDataElementNameWithModelElementName));
            addSer("ReflectNullabilityOfElementFieldInTargetField_v5", () => XmlConvert.ToString(this._reflectNullabilityOfElementFieldInTargetField));
            addSer("ReflectTypeOfElementFieldInTargetField_v5", () => XmlConvert.ToString(this._reflectTypeOfElementFieldInTargetField));


            // serializers for enums
			addSer("EncodingToUse", () => ((int) this._encodingToUse).ToString());
            // Enums are written as their integer value, so renaming a member does not affect saved
            // files but renumbering one would.
            addSer("RelationalModelDataElementNameCasingCaseSensitiveDBs", () => ((int)this._relationalModelDataElementNameCasingCaseSensitiveDBs).ToString());
            addSer("RelationalModelDataElementNameCasingCaseInsensitiveDBs", () => ((int)this._relationalModelDataElementNameCasingCaseInsensitiveDBs).ToString());
			addSer("ExcludableOrphanedElementDetectedAction", () => ((int) this._excludableOrphanedElementDetectedAction).ToString());
			addSer("NonExcludableOrphanedElementDetectedAction", () => ((int) this._nonExcludableOrphanedElementDetectedAction).ToString());
			addSer("GroupUsage", () => ((int) this._groupUsage).ToString());
            // These element names differ from the property names
            // DefaultRelationshipDeleteRuleAction and DefaultRelationshipUpdateRuleAction.
            addSer("DefaultDeleteRuleAction", () => ((int)this._defaultDeleteRuleAction).ToString());
            addSer("DefaultUpdateRuleAction", () => ((int)this._defaultUpdateRuleAction).ToString());
            addSer("EntityActionCombinationDefaultForTable", () => ((int)this._entityActionCombinationDefaultForTable).ToString());
            addSer("EntityActionCombinationDefaultForView", () => ((int)this._entityActionCombinationDefaultForView).ToString());
            addSer("ElementNamePrefixPatternIsAppliedWhen", () => ((int) this._elementNamePrefixPatternIsAppliedWhen).ToString());


			// deserializers, collected per property name and registered under a single 'Property' element definition
			var setterPerName = new Dictionary<string, Action<string>>();
			// Dictionary.Add throws ArgumentException on a duplicate name, so registering one
			// element name twice fails at construction.
			Action<string, Action<string>> addDsr = (s, f) => setterPerName.Add(s, f);

			// normal values
			addDsr("AdditionalTaskPerformerFolder", (s) => this._additionalTaskPerformerFolder = s);
			addDsr("AdditionalTasksFolder", (s) => this._additionalTasksFolder = s);
			addDsr("AdditionalTemplatesFolder", (s) => this._additionalTemplatesFolder = s);
			addDsr("AdditionalTypeConverterFolder", (s) => this._additionalTypeConverterFolder = s);
			addDsr("ConnectionStringKeyNamePattern", (s) => this._connectionStringKeyNamePattern = s);
			addDsr("ProjectName", (s) => this._projectName = s);
			addDsr("ProjectCreator", (s) => this._projectCreator = s);
			addDsr("RootNamespace", (s) => this._rootNamespace = s);
			addDsr("EntityNameStripPattern", (s) => this._entityNameStripPattern = s);
			addDsr("EntityFieldNameStripPattern", (s) => this._entityFieldNameStripPattern = s);
			addDsr("TypedViewNameStripPattern", (s) => this._typedViewNameStripPattern = s);
			addDsr("TypedViewFieldNameStripPattern", (s) => this._typedViewFieldNameStripPattern = s);
			addDsr("StoredProcNameStripPattern", (s) => this._storedProcNameStripPattern = s);
			addDsr("TableValuedFunctionNameStripPattern", (s) => this._tvfNameStripPattern = s);
			addDsr("NavigatorMappedOntoManyToManyPattern", (s) => this._navigatorMappedOntoManyToManyPattern = s);
			addDsr("NavigatorMappedOntoOneManyToOnePattern", (s) => this._navigatorMappedOntoOneManyToOnePattern = s);
			addDsr("NavigatorMappedOntoOneToManyPattern", (s) => this._navigatorMappedOntoOneToManyPattern = s);
			addDsr("FieldMappedOntoRelatedFieldPattern", (s) => this._fieldMappedOntoRelatedFieldPattern = s);
			addDsr("ForeignKeyFieldPattern", (s) => this._foreignKeyFieldPattern = s);
			addDsr("SequencePattern", (s) => this._sequencePattern = s);
			addDsr("TypedViewMappedOnResultsetPattern", (s) => this._typedViewMappedOnResultsetPattern = s);
			addDsr("UniqueConstraintPattern", (s) => this._uniqueConstraintPattern = s);
			addDsr("ForeignKeyConstraintPattern", (s) => this._foreignKeyConstraintPattern = s);
			addDsr("PrimaryKeyConstraintPattern", (s) => this._primaryKeyConstraintPattern = s);
			addDsr("SequenceNameMatchingPattern", (s) => this._sequenceNameMatchingPattern = s);
			addDsr("ElementNamePrefixPattern", (s) => this._elementNamePrefixPattern = s);

			addDsr("DefaultDDLSQLScriptDestinationFolder",(s)=>this._defaultDDLSQLScriptDestinationFolder = s);
			addDsr("DefaultSourceCodeDestinationFolder", (s) => this._defaultSourceCodeDestinationFolder = s);

			// XmlConvert.ToBoolean accepts "true", "false", "1" and "0", and throws
			// FormatException on any other text.
			addDsr("RemoveUnderscoresFromElementName",(s)=>this._removeUnderscoresFromElementName = XmlConvert.ToBoolean(s));
			addDsr("MakeElementNamePascalCasing", (s) => this._makeElementNamePascalCasing = XmlConvert.ToBoolean(s));
			addDsr("RetrieveDBCustomProperties", (s) => this._retrieveDBCustomProperties = XmlConvert.ToBoolean(s));
			addDsr("AutoAssignTypeConverterToFieldMapping", (s) => this._autoAssignTypeConverterToFieldMapping = XmlConvert.ToBoolean(s));
			addDsr("FailCodeGenerationOnWriteError", (s) => this._failCodeGenerationOnWriteError = XmlConvert.ToBoolean(s));
			addDsr("StoreTimeLastGeneratedIntoProject", (s) => this._storeTimeLastGeneratedIntoProject = XmlConvert.ToBoolean(s));
			addDsr("StoreTimeLastSyncIntoProject", (s) => this._storeTimeLastSyncIntoProject = XmlConvert.ToBoolean(s));
			addDsr("AutoAddManyToManyRelationships", (s) => this._autoAddManyToManyRelationships = XmlConvert.ToBoolean(s));
			addDsr("InsertUnderscoreAtWordBreakCaseSensitiveDBs", (s) => this._insertUnderscoreAtWordBreakCaseSensitiveDBs = XmlConvert.ToBoolean(s));
			addDsr("InsertUnderscoreAtWordBreakCaseInsensitiveDBs", (s) => this._insertUnderscoreAtWordBreakCaseInsensitiveDBs = XmlConvert.ToBoolean(s));
			addDsr("PreferVariableLengthTypes", (s) => this._preferVariableLengthTypes = XmlConvert.ToBoolean(s));
			addDsr("PreferNaturalCharacterTypes", (s) => this._preferNaturalCharacterTypes = XmlConvert.ToBoolean(s));
			addDsr("PreferDecimalOverCurrencyTypes", (s) => this._preferDecimalOverCurrencyTypes = XmlConvert.ToBoolean(s));
			addDsr("SetGroupNameAfterSchemaName", (s) => this._setGroupNameAfterSchemaName = XmlConvert.ToBoolean(s));
			addDsr("AutoAssignSequencesToIntegerPks", (s) => this._autoAssignSequencesToIntegerPks = XmlConvert.ToBoolean(s));
			addDsr("FkFieldsAreNamedAfterTargetField", (s) => this._fkFieldsAreNamedAfterTargetField = XmlConvert.ToBoolean(s));
			addDsr("UseCustomFieldOrderingOnNewElements", (s) => this._useCustomFieldOrderingOnNewElements = XmlConvert.ToBoolean(s));
			// Only this long name is read back; the ...AtRefresh variant that is also written has
			// no entry here.
			addDsr("ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync", (s) => this._resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync = XmlConvert.ToBoolean(s));
			addDsr("TargetPerEntityEdgesRequireBackingFkConstraint", (s) => this._targetPerEntityEdgesRequireBackingFkConstraint = XmlConvert.ToBoolean(s));
			addDsr("SetSchemaNameAfterGroupName", (s) => this._setSchemaNameAfterGroupName = XmlConvert.ToBoolean(s));
            addDsr("PreferSystemSequencesOverSchemaSequencesIfApplicable", (s) => this._preferSystemSequencesOverSchemaSequencesIfApplicable = XmlConvert.ToBoolean(s));
            addDsr("SingularizeElementNames", (s) => this._singularizeElementNames = XmlConvert.ToBoolean(s));
            addDsr("AutomaticallyGenerateSourceCodeOnProjectSave", (s) => this._automaticallyGenerateSourceCodeOnProjectSave = XmlConvert.ToBoolean(s));
            addDsr("DeleteObsoleteFiles", (s) => this._deleteObsoleteFiles = XmlConvert.ToBoolean(s));
            addDsr("SyncCustomFieldOrderingWithTableFieldIndex", (s) => this._syncCustomFieldOrderingWithTableFieldIndex = XmlConvert.ToBoolean(s));
            // The _v5 elements hold plain booleans and go straight into the fields, with no
            // preference lookup.
            addDsr("AddNewElementsAfterRelationalModelDataSync_v5", (s) => this._addNewElementsAfterRelationalModelDataSync = XmlConvert.ToBoolean(s));
            addDsr("AddNewFieldsAfterRelationalModelDataSync_v5", (s) => this._addNewFieldsAfterRelationalModelDataSync = XmlConvert.ToBoolean(s));
            addDsr("AddNewViewsAsEntitiesAfterRelationalModelDataSync_v5", (s) => this._addNewViewsAsEntitiesAfterRelationalModelDataSync = XmlConvert.ToBoolean(s));
            addDsr("SyncMappedElementNamesAfterRelationalModelDataSync_v5", (s) => this._syncMappedElementNamesAfterRelationalModelDataSync = XmlConvert.ToBoolean(s));
            addDsr("UpdateCustomPropertiesAfterRelationalModelDataSync_v5", (s) => this._updateCustomPropertiesAfterRelationalModelDataSync = XmlConvert.ToBoolean(s));
            addDsr("SyncRenamedMappedElementNamesAfterRelationalModelDataSync_v5", (s) => this._syncRenamedMappedElementNamesAfterRelationalModelDataSync = XmlConvert.ToBoolean(s));
            addDsr("RelationshipsFollowDBForeignKeyConstraints_v5", (s) => this._relationshipsFollowDBForeignKeyConstraints = XmlConvert.ToBoolean(s));
            addDsr("LengthPrecisionScaleFollowDBLengthPrecisionScale_v5", (s) => this._lengthPrecisionScaleFollowDBLengthPrecisionScale = XmlConvert.ToBoolean(s));
            addDsr("UniqueConstraintsFollowDBUniqueConstraints_v5", (s) => this._uniqueConstraintsFollowDBUniqueConstraints = XmlConvert.ToBoolean(s));
            addDsr("IdentifyingFieldsFollowDBPrimaryKeyConstraints_v5", (s) => this._identifyingFieldsFollowDBPrimaryKeyConstraints = XmlConvert.ToBoolean(s));
            addDsr("RemoveUnmappedElementsAfterRelationalModelDataSync_v5", (s) => this._removeUnmappedElementsAfterRelationalModelDataSync = XmlConvert.ToBoolean(s));
            addDsr("SyncRelationalModelDataElementNameWithModelElementName_v5", (s) => this._syncRelationalModelDataElementNameWithModelElementName = XmlConvert.ToBoolean(s));
            addDsr("ReflectNullabilityOfElementFieldInTargetField_v5", (s) => this._reflectNullabilityOfElementFieldInTargetField = XmlConvert.ToBoolean(s));
            addDsr("ReflectTypeOfElementFieldInTargetField_v5", (s) => this._reflectTypeOfElementFieldInTargetField = XmlConvert.ToBoolean(s));

			// enums
			addDsr("EncodingToUse", (s) => this._encodingToUse=(EncodingType)XmlConvert.ToInt32(s));
            // The integer is cast without checking that it names a defined member, so an unknown
            // number is stored as is.
            addDsr("RelationalModelDataElementNameCasingCaseSensitiveDBs", (s) => this._relationalModelDataElementNameCasingCaseSensitiveDBs=(RelationalModelDataElementNameCasingType)XmlConvert.ToInt32(s));
            addDsr("RelationalModelDataElementNameCasingCaseInsensitiveDBs", (s) => this._relationalModelDataElementNameCasingCaseInsensitiveDBs=(RelationalModelDataElementNameCasingType)XmlConvert.ToInt32(s));
			addDsr("ExcludableOrphanedElementDetectedAction", (s) => this._excludableOrphanedElementDetectedAction = (ExcludableOrphanedElementDetectedActionType)XmlConvert.ToInt32(s));
			addDsr("NonExcludableOrphanedElementDetectedAction", (s) => this._nonExcludableOrphanedElementDetectedAction = (NonExcludableOrphanedElementDetectedActionType)XmlConvert.ToInt32(s));
			addDsr("GroupUsage", (s) => this._groupUsage = (GroupUsageType)XmlConvert.ToInt32(s));
			addDsr("DefaultDeleteRuleAction", (s) => this._defaultDeleteRuleAction = (ForeignKeyRuleAction)XmlConvert.ToInt32(s));
            addDsr("DefaultUpdateRuleAction", (s) => this._defaultUpdateRuleAction = (ForeignKeyRuleAction)XmlConvert.ToInt32(s));
            addDsr("EntityActionCombinationDefaultForTable", (s) => this._entityActionCombinationDefaultForTable = (ActionCombinationType)XmlConvert.ToInt32(s));
            addDsr("EntityActionCombinationDefaultForView", (s) => this._entityActionCombinationDefaultForView = (ActionCombinationType)XmlConvert.ToInt32(s));
            addDsr("ElementNamePrefixPatternIsAppliedWhen", (s) => this._elementNamePrefixPatternIsAppliedWhen = (WhenToApplyElementNamePrefixPattern)XmlConvert.ToInt32(s));

            // special tribool deserializers
			addDsr("AddNewElementsAfterRelationalModelDataSync", (s) => AddDeserializedTriStateBool("AddNewElementsAfterRelationalModelDataSync", (TriStateBool)XmlConvert.ToInt32(s)));
            // Unsuffixed elements hold an integer that is cast to TriStateBool and parked, not
            // applied; CorrectDeserializedOldProjectSettings turns it into a boolean later.
            addDsr("AddNewFieldsAfterRelationalModelDataSync", (s) => AddDeserializedTriStateBool("AddNewFieldsAfterRelationalModelDataSync", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("AddNewViewsAsEntitiesAfterRelationalModelDataSync", (s) => AddDeserializedTriStateBool("AddNewViewsAsEntitiesAfterRelationalModelDataSync", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("SyncMappedElementNamesAfterRelationalModelDataSync", (s) => AddDeserializedTriStateBool("SyncMappedElementNamesAfterRelationalModelDataSync", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("UpdateCustomPropertiesAfterRelationalModelDataSync", (s) => AddDeserializedTriStateBool("UpdateCustomPropertiesAfterRelationalModelDataSync", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("SyncRenamedMappedElementNamesAfterRelationalModelDataSync", (s) => AddDeserializedTriStateBool("SyncRenamedMappedElementNamesAfterRelationalModelDataSync", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("RelationshipsFollowDBForeignKeyConstraints", (s) => AddDeserializedTriStateBool("RelationshipsFollowDBForeignKeyConstraints", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("LengthPrecisionScaleFollowDBLengthPrecisionScale", (s) => AddDeserializedTriStateBool("LengthPrecisionScaleFollowDBLengthPrecisionScale", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("UniqueConstraintsFollowDBUniqueConstraints", (s) => AddDeserializedTriStateBool("UniqueConstraintsFollowDBUniqueConstraints", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("IdentifyingFieldsFollowDBPrimaryKeyConstraints", (s) => AddDeserializedTriStateBool("IdentifyingFieldsFollowDBPrimaryKeyConstraints", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("RemoveUnmappedElementsAfterRelationalModelDataSync", (s) => AddDeserializedTriStateBool("RemoveUnmappedElementsAfterRelationalModelDataSync", (TriStateBool)XmlConvert.ToInt32(s)));
            // This parked name has no property of its own; it resolves into the
            // SyncRenamedMappedElementNamesAfterRelationalModelDataSync field.
            addDsr("SyncRelationalModelDataElementNameAfterRename", (s) => AddDeserializedTriStateBool("SyncRelationalModelDataElementNameAfterRename", (TriStateBool)XmlConvert.ToInt32(s)));
            // This parked name resolves into the
            // SyncRelationalModelDataElementNameWithModelElementName field.
            addDsr("SyncRelationalModelDataElementNameWithTargetElementName", (s) => AddDeserializedTriStateBool("SyncRelationalModelDataElementNameWithTargetElementName", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("ReflectNullabilityOfElementFieldInTargetField", (s) => AddDeserializedTriStateBool("ReflectNullabilityOfElementFieldInTargetField", (TriStateBool)XmlConvert.ToInt32(s)));
            addDsr("ReflectTypeOfElementFieldInTargetField", (s) => AddDeserializedTriStateBool("ReflectTypeOfElementFieldInTargetField", (TriStateBool)XmlConvert.ToInt32(s)));

			// The cast selects the constructor overload that takes an Action<string>. It is null
			// because the per-name map below supplies the setters.
			var propertyDeserializer = new DeserializationDefinition((Action<string>)null, SerializationDefinitionTargetType.Property);
			propertyDeserializer.MemberSetFuncPerNameValue = setterPerName;
			// Registered under "Property", the same element name SerializeToWriter passes for
			// every serialized value.
			_deserializationDefinitions.Add("Property", propertyDeserializer);
		}		

		
		/// <summary>
		/// Pre-calculates the fragment presence for the pattern specified
		/// </summary>
		/// <param name="patternType"></param>
		private void PrecalculatePatternFragmentPresence(FieldNamePatternType patternType)
		{
			// A pattern type other than the three navigator ones leaves the pattern empty, so its
			// entry is only removed and nothing is added.
			string pattern = string.Empty;
			// The old entry is removed first, so macros from the previous pattern text do not
			// linger.
			_fragmentsPerPattern.Remove(patternType);
			switch(patternType)
			{
				case FieldNamePatternType.FieldMappedOnManyToManyPattern:
					pattern = this._navigatorMappedOntoManyToManyPattern;
					break;
				case FieldNamePatternType.FieldMappedOnOneManyToOnePattern:
					pattern = this._navigatorMappedOntoOneManyToOnePattern;
					break;
				case FieldNamePatternType.FieldMappedOnOneToManyPattern:
					pattern = this._navigatorMappedOntoOneToManyPattern;
					break;
			}
			// Each check is independent, and each adds at most one macro per call. The default m:n
			// pattern matches here and at the IntermediateEntityName$S check. A null pattern field
			// makes this first Contains throw NullReferenceException.
			if(pattern.Contains("{$StartEntityName}"))
			{
				_fragmentsPerPattern.Add(patternType, FieldNamePatternMacroType.StartEntityName);
			}
			if(pattern.Contains("{$EndEntityName}"))
			{
				_fragmentsPerPattern.Add(patternType, FieldNamePatternMacroType.EndEntityName);
			}
			if(pattern.Contains("{$IntermediateEntityName}"))
			{
				_fragmentsPerPattern.Add(patternType, FieldNamePatternMacroType.IntermediateEntityName);
			}
			// The $S and $P forms carry the suffix inside the braces, so "{$EndEntityName$S}" does
			// not contain "{$EndEntityName}". Only the singular macro is recorded for the default
			// m:1 pattern.
			if(pattern.Contains("{$StartEntityName$S}"))
			{
				_fragmentsPerPattern.Add(patternType, FieldNamePatternMacroType.StartEntityNameSingular);
			}
			if(pattern.Contains("{$EndEntityName$S}"))
			{
				_fragmentsPerPattern.Add(patternType, FieldNamePatternMacroType.EndEntityNameSingular);
			}
			if(pattern.Contains("{$IntermediateEntityName$S}"))
			{
				_fragmentsPerPattern.Add(patternType, FieldNamePatternMacroType.IntermediateEntityNameSingular);
			}
			// Plural forms work the same way; the default 1:n pattern "{$EndEntityName$P}" yields
			// EndEntityNamePlural only.
			if(pattern.Contains("{$StartEntityName$P}"))
			{
				_fragmentsPerPattern.Add(patternType, FieldNamePatternMacroType.StartEntityNamePlural);
			}
			if(pattern.Contains("{$EndEntityName$P}"))
			{
				_fragmentsPerPattern.Add(patternType, FieldNamePatternMacroType.EndEntityNamePlural);
			}
			if(pattern.Contains("{$IntermediateEntityName$P}"))
			{
				_fragmentsPerPattern.Add(patternType, FieldNamePatternMacroType.IntermediateEntityNamePlural);
			}
		}


		/// <summary>Initializes this instance</summary>
		private void InitClass()
		{
            // Fields are assigned directly, so no setter logic runs here: _isChanged is set
            // explicitly, and neither fragments nor work items are touched.
            _abbreviations = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            _addNewElementsAfterRelationalModelDataSync = false;
            // Among the three add-new settings, only adding new fields starts true.
            _addNewFieldsAfterRelationalModelDataSync = true;
            _addNewViewsAsEntitiesAfterRelationalModelDataSync = false;
			_additionalTaskPerformerFolder = string.Empty;
			_additionalTasksFolder = string.Empty;
			_additionalTemplatesFolder = string.Empty;
			_additionalTypeConverterFolder = string.Empty;
			_autoAssignSequencesToIntegerPks = true;
			_autoAssignTypeConverterToFieldMapping = true;
            _automaticallyGenerateSourceCodeOnProjectSave = false;
            _connectionStringKeyNamePattern = ConnectionStringKeyNamePatternDefault;
			_defaultDDLSQLScriptDestinationFolder = DefaultDDLSQLScriptDestinationFolderDefault;
            _defaultDeleteRuleAction = DefaultRelationshipDeleteRuleActionDefault;
            _defaultUpdateRuleAction = DefaultRelationshipUpdateRuleActionDefault;
	        _defaultSourceCodeDestinationFolder = DefaultSourceCodeDestinationFolderDefault;
            _deleteObsoleteFiles = true;
            // Created here because the tri-state deserializers write into it, and
            // CorrectDeserializedOldProjectSettings iterates it without a null check.
            _deserializedTriStateBools = new Dictionary<string, TriStateBool>();
            _encodingToUse = EncodingType.Utf8;
            _elementNamePrefixPattern = ElementNamePrefixPatternDefault;
            _elementNamePrefixPatternIsAppliedWhen = ElementNamePrefixPatternIsAppliedWhenDefault;
            _entityActionCombinationDefaultForTable = EntityActionCombinationDefaultForTableDefault;
            _entityActionCombinationDefaultForView = EntityActionCombinationDefaultForViewDefault;
            _entityFieldNameStripPattern = EntityFieldNameStripPatternDefault;
			_entityNameStripPattern = EntityNameStripPatternDefault;
            _excludableOrphanedElementDetectedAction = ExcludableOrphanedElementDetectedActionType.RaiseWarning;
			_failCodeGenerationOnWriteError = false;
			_fieldMappedOntoRelatedFieldPattern = FieldMappedOntoRelatedFieldPatternDefault;
            _fkFieldsAreNamedAfterTargetField = true;
			_foreignKeyConstraintPattern = ForeignKeyConstraintPatternDefault;
			_foreignKeyFieldPattern = ForeignKeyFieldPatternDefault;
            // Must exist before the constructor calls PrecalculatePatternFragmentPresence, which
            // removes and adds entries.
            _fragmentsPerPattern = new BRINENOR.Tools.Algorithmia.GeneralDataStructures.MultiValueDictionary<FieldNamePatternType, FieldNamePatternMacroType>();
            _groupUsage = GroupUsageDefault;
            _identifyingFieldsFollowDBPrimaryKeyConstraints = true;
            _insertUnderscoreAtWordBreakCaseInsensitiveDBs = false;
            _insertUnderscoreAtWordBreakCaseSensitiveDBs = false;
			_isChanged = false;
            _lengthPrecisionScaleFollowDBLengthPrecisionScale = true;
			_makeElementNamePascalCasing = true;
			_navigatorMappedOntoManyToManyPattern = NavigatorMappedOntoManyToManyPatternDefault;
			_navigatorMappedOntoOneManyToOnePattern = NavigatorMappedOntoOneManyToOnePatternDefault;
			_navigatorMappedOntoOneToManyPattern = NavigatorMappedOntoOneToManyPatternDefault;
            _nonExcludableOrphanedElementDetectedAction = NonExcludableOrphanedElementDetectedActionType.RaiseWarning;
            _preferDecimalOverCurrencyTypes = true;
            _preferNaturalCharacterTypes = true;
            _preferSystemSequencesOverSchemaSequencesIfApplicable = true;
            _preferVariableLengthTypes = true;
            _primaryKeyConstraintPattern = PrimaryKeyConstraintPatternDefault;
	        _projectCreator = string.Empty;
	        // Starts empty, and no deserializer loads it; it is only set through
	        // ProjectLocationPathFilename.
	        _projectLocationPathFilename = string.Empty;
	        _projectName = string.Empty;
            _reflectNullabilityOfElementFieldInTargetField = false;
            _reflectTypeOfElementFieldInTargetField = true;
            _relationalModelDataElementNameCasingCaseInsensitiveDBs = RelationalModelDataElementNameCasingType.AsProjectElement;
            _relationalModelDataElementNameCasingCaseSensitiveDBs = RelationalModelDataElementNameCasingType.AsProjectElement;
            _relationshipsFollowDBForeignKeyConstraints = true;
			_removeUnderscoresFromElementName = true;
            _removeUnmappedElementsAfterRelationalModelDataSync = false;
            _resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync = false;
            _retrieveDBCustomProperties = true;
            _rootNamespace = string.Empty;
			_sequenceNameMatchingPattern = SequenceNameMatchingPatternDefault;
			_setGroupNameAfterSchemaName = true;
            _setSchemaNameAfterGroupName = true;
            _singularizeElementNames = true;
            _storeTimeLastGeneratedIntoProject = false;
            // Of the two store-time settings, StoreTimeLastSyncIntoProject starts true while
            // StoreTimeLastGeneratedIntoProject starts false.
            _storeTimeLastSyncIntoProject = true;
            _storedProcNameStripPattern = StoredProcNameStripPatternDefault;
            _syncCustomFieldOrderingWithTableFieldIndex = false;
		    _syncMappedElementNamesAfterRelationalModelDataSync = false;
            _syncRelationalModelDataElementNameWithModelElementName = false;
            _syncRenamedMappedElementNamesAfterRelationalModelDataSync = false;
            _targetPerEntityEdgesRequireBackingFkConstraint = true;
            _tvfNameStripPattern = TvfNameStringPatternDefault;
            _typedViewFieldNameStripPattern = TypedViewFieldNameStripPatternDefault;
			_typedViewMappedOnResultsetPattern = TypedViewMappedOnResultsetNamePatternDefault;
            _typedViewNameStripPattern = TypedViewNameStripPatternDefault;
			_uniqueConstraintPattern = UniqueConstraintPatternDefault;
            _uniqueConstraintsFollowDBUniqueConstraints = true;
            _updateCustomPropertiesAfterRelationalModelDataSync = false;
            _useCustomFieldOrderingOnNewElements = false;

	        // Set through the auto-property, which has no change tracking and no serializer entry.
	        EnableLocalSyncSourceOverrides = false;
		}


		/// <summary>
		/// Adds the work item to work collector.
		/// </summary>
		/// <param name="toAdd">To add.</param>
        private void AddWorkItemToWorkCollector(WorkBroker.WorkItemBase toAdd)
        {
            // When no collector is assigned, the item is discarded. The caller has already applied
            // and tracked the property change, so only the follow-up work is lost.
            if (this.WorkCollectorToUse != null)
            {
                this.WorkCollectorToUse.AddWork(toAdd);
            }
        }


        /// <summary>
        /// Adds a boolean value for an element name which was deserialized, which needs reprocessing after
        /// the data is loaded in GalbeRa (intelligent bools).
        /// </summary>
        /// <param name="elementName">Name of the element.</param>
        /// <param name="value">The value.</param>
        private void AddDeserializedTriStateBool(string elementName, TriStateBool value)
        {
            // The indexer overwrites, so when an element name appears twice in a file, the last
            // value read is kept instead of an exception being thrown.
            _deserializedTriStateBools[elementName] = value;
        }
        #endregion

		#region Class Property Definitions
        /// <summary>
        /// Gets the work collector to use for transactional operations.
        /// </summary>
        internal WorkBroker.WorkCollector WorkCollectorToUse { get; set; }
		#endregion
    }
}
