/*
 * Holds the project's state: its element lists, entity model, metadata and mapping stores, target
 * framework and code generation preferences. It also tracks whether the project has unsaved
 * changes. Change notification goes through the `IsChanged` setter, which raises `ProjectChanged`
 * only on a real transition and is muted while `_deserializing` is set. Renaming the project goes
 * through the shared command queue rather than assigning directly. Output setting values are
 * accepted only when they target the project.
 */
using System;
using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.Search;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
    public partial class Project : ISerializableToXml, ITargetFrameworkHolder, IOutputSettingValuesTarget
    {
        public SPCallDefinitionList SPCalls { get; private set; }
        public TvfCallDefinitionList TvfCalls { get; private set; }
        public ValueTypeDefinitionList ValueTypes { get; private set; }
        public DerivedModelDefinitionList DerivedModels { get; private set; }
        public ModelViewList ModelViews { get; private set; }
        public EntityModelGraph EntityModel { get; private set; }
        /// <summary>
        /// Read through `EntityModel` on every access, so `EntityModel` must be set first or this
        /// throws a NullReferenceException.
        /// </summary>
        public InheritanceHierarchiesGraph InheritanceHierarchies => this.EntityModel.InheritanceHierarchies;
        public TypedListDefinitionList TypedLists { get; private set; }
        public TypeShortcutList TypeShortcuts { get; private set; }
        public SavedElementSearchQueryList SavedElementSearchQueries { get; private set; }
        public ProjectProperties Properties { get; private set; }
        public MetaDataStore MetaData { get; private set; }
        public MappingDataStore MappingData { get; private set; }
        public TypeConverterStore AdditionalTypeConverters { get; private set; }
        public string TargetFrameworkName { get; private set; }
        /// <summary>
        /// Looked up by `TargetFrameworkName` in the loaded code generation metadata store on each
        /// read; nothing is cached here.
        /// </summary>
        public Framework TargetFrameworkInstance => CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey(this.TargetFrameworkName);
        public bool UseLegacyDefaults { get; private set; }
        public FrameworkUsingModelType ModelType => FrameworkUsingModelType.EntityModel;
        public string HolderDescription => "the project";

        public bool IsChanged
        {
            get
            {
                return this._isChanged;
            }
            set
            {
                // While deserializing, assignments are dropped completely, so loading neither
                // marks the project changed nor raises `ProjectChanged`.
                if (!this._deserializing)
                {
                    // Only a real transition raises the event: setting true twice in a row raises
                    // `ProjectChanged` once.
                    if (this._isChanged == value)
                    {
                        return;
                    }

                    this._isChanged = value;
                    this.ProjectChanged.RaiseEvent(this);
                }
            }
        }

        public string ProjectName
        {
            get { return Properties.ProjectName; }
            set
            {
                // The first lambda applies the new name. It copies `Properties.IsChanged` straight
                // into `_isChanged`, bypassing the `IsChanged` setter and its deserialization
                // check. The second lambda reads the current name, and the third writes a given
                // name back and raises `ProjectChanged` without touching `_isChanged`.
                var command = new Command<string>(() =>
                {
                    Properties.ProjectName = value;
                    this._isChanged = Properties.IsChanged;
                    this.ProjectChanged.RaiseEvent(this);
                }, () => Properties.ProjectName, s =>
                {
                    Properties.ProjectName = s;
                    this.ProjectChanged.RaiseEvent(this);
                }, $"Set Project name to '{value}'");
                // The shared queue manager both stores and executes the command, so the name
                // changes only through the command's first lambda.
                CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(command);
            }
        }

        /// <summary>
        /// Temporary container which should be used exclusively by the xml deserializer to store intermediate variables. This is required
        /// because several of the classes which might be serialized with xml are singletons and can't store such values themselves without
        /// being intermixed if two Project instances are deserialized at the same time. Not using singletons is also not an option as it'd
        /// put ridiculous requirements on the way a Project instance is made available to lowlevel objects among other things. 
        /// </summary>
        internal DeserializationTempDataContainer DeserializationTempData { get; set; }

        /// <summary>
        /// Both folder paths are rebuilt from `Properties` on every read via `MakeFolderAbsolute`,
        /// so they follow later edits to the relative settings.
        /// </summary>
        public string AdditionalTasksFolderFullPath => this.MakeFolderAbsolute(this.Properties.AdditionalTasksFolder);
        public Dictionary<CodeGenerationCycleOutputType, CodeGenerationCyclePreferences> CodeGenerationCyclePreferencesPerOutputType { get; private set; }
        public List<CodeGenerationCyclePreferences> AdditionalEntityModelCycleTaskPreferences { get; private set; }
        public List<CodeGenerationCyclePreferences> AdditionalProjectCycleTaskPreferences { get; private set; }
        public string AdditionalTemplatesFolderFullPath => this.MakeFolderAbsolute(this.Properties.AdditionalTemplatesFolder);
        public OutputSettingValuesContainer OutputSettingValues
        {
            get { return this._outputSettingValues; }
            set
            {
                // A null container, or one meant for another element type such as an entity, is
                // silently ignored and the previous container stays in place.
                if (value == null || value.ForTargetElementType != FrameworkSettingTargetElementType.Project)
                {
                    return;
                }

                var oldValues = this._outputSettingValues;
                this._outputSettingValues = value;
                // Only a value that differs by `Equals` marks the project changed. An equal
                // container still replaces the stored reference but leaves `IsChanged` alone, and
                // during deserialization the `IsChanged` setter drops the flag anyway.
                if (!this._outputSettingValues.Equals(oldValues))
                {
                    this.IsChanged = true;
                }
            }
        }
        public FrameworkSettingTargetElementType TargetElementType => FrameworkSettingTargetElementType.Project;
        /// <summary>
        /// Explicit interface member, so the name is visible only through
        /// `IOutputSettingValuesTarget`. It reads `Properties` directly and does not go through the
        /// command-based `ProjectName` setter.
        /// </summary>
        string IOutputSettingValuesTarget.TargetName => this.Properties.ProjectName;

        public Guid ProjectID => this._projectID;

        public LogNode LastSyncLogNode { get; set; }
        public DateTime? LastSyncDateTime { get; set; }
        /// <summary>
        /// The same `_deserializing` flag that makes the `IsChanged` setter ignore assignments.
        /// </summary>
        public bool IsDeserializing => this._deserializing;
        public string ActiveFileVersion { get; set; }
    }
}
