using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Collections;

using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;

using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;

using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface definition for Generator object instances.
	/// </summary>
	public interface IGenerator {
		#region Class Member Declarations
		/// <summary>
		/// Starts the generator run. This is the main entry point of the generator.
		/// </summary>
		/// <param name="codeGenTask">the task containing the code generation directives to execute. Contains active platform, templategroup and target language</param>
		/// <param name="configurationSettings">The configuration settings.</param>
		/// <param name="performObsoleteFileCleanup">if true, obsolete file cleanup is performed, if false it isn't.</param>
		/// <returns>true if succeeded, false otherwise</returns>
		bool Start(CodeGenerationTaskBase codeGenTask, ApplicationConfiguration configurationSettings, bool performObsoleteFileCleanup);

		/// <summary>
		/// Produces the real attribute string for the VB.NET attributes, by replacing the [ and ] with &lt; and &gt;.
		/// </summary>
		/// <param name="attributeString">The attribute string.</param>
		/// <returns>real attribute string</returns>
		string ProduceRealAttributeString(string attributeString);

		/// <summary>
		/// Pushes the new root namespace name to use.
		/// </summary>
		/// <param name="newRootNamespaceToUse">The new root namespace to use.</param>
		void PushNewRootNamespaceToUse(string newRootNamespaceToUse);

		/// <summary>
		/// Pushes the new destination root folder.
		/// </summary>
		/// <param name="newDestinationRootFolder">The new destination root folder.</param>
		void PushNewDestinationRootFolder(string newDestinationRootFolder);

		/// <summary>
		/// Pops the root namespace name to the previous one from the stack.
		/// </summary>
		void PopRootNamespaceToUse();

		/// <summary>
		/// Pops the destination folder to use to the previous one from the stack.
		/// </summary>
		void PopDestinationRootFolder();
		#endregion

		/// <summary>
		/// Gets a catalog list which is used in the generator run. Catalogs are never added but based on their entire contents. In most cases the number of catalogs is one.
		/// </summary>
		HashSet<DBCatalog> GetCatalogsInScope();

		/// <summary>
		/// Gets the name of the templatebindings based on the templateid and the initial value, which can be null if not to be used.
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <param name="templateBindingsName">Name of the template bindings, can be null or empty which means it's not set.</param>
		/// <returns>The correct filepath to load</returns>
		string GetTemplateBindingsName(string templateID, string templateBindingsName);

		/// <summary>
		/// Gets the template filename based on the template ID specified
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <returns>path of template to use. First tries override-files, then group-specific, then default.</returns>
		string GetTemplateFilename(string templateID);

		/// <summary>
		/// Gets the template filename based on the template ID specified, and the templatebindings specified. If templatebindings name is specified, a template matching this templatebindings name for the current templategroup is searched too.
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <param name="templateBindingsName">Name of the template bindings, can be null.</param>
		/// <returns>path of template to use. First tries override-files, then group-specific, then default.</returns>
		string GetTemplateFilename(string templateID, string templateBindingsName);

		/// <summary>
		/// Gets the template file contents based on the template ID.
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <returns>template file contents</returns>
		string GetTemplateFileContents(string templateID);

		/// <summary>
		/// Gets the template file contents based on the template ID.
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <param name="templateBindingsName">Name of the template bindings, can be null.</param>
		/// <returns>
		/// template file contents
		/// </returns>
		string GetTemplateFileContents(string templateID, string templateBindingsName);

		/// <summary>
		/// Retrieves the DBType value based on the specified DbType value from the built in type mapping dictionary.
		/// </summary>
		/// <param name="dbType">Type of the db.</param>
		/// <returns>db type type name</returns>
		string GetDBNETProviderTypeForDbType(int dbType);

		/// <summary>
		/// Adds the obsolete files to the list of obsolete files to delete (for later processing).
		/// </summary>
		/// <param name="obsoleteFiles">The obsolete files.</param>
		void AddObsoleteFilesToDeleteMove(List<string> obsoleteFiles);

		/// <summary>
		/// Deletes the obsolete files stored in the destination file list which aren't supposed to be there (thus are obsolete). Searches the connected project for the directory to clean in
		/// </summary>
		void DeleteObsoleteFiles();

		/// <summary>
		/// Adds a file to the destination filenames file list cache. If a file is already in the cache it's not added
		/// </summary>
		/// <param name="toAdd">The file to add.</param>
		void AddFileToDestinationFilenamesCache(string toAdd);

		/// <summary>
		/// Removes the file from the destination filenames file list cache.
		/// </summary>
		/// <param name="toRemove">The file to remove.</param>
		void RemoveFileFromDestinationFilenamesCache(string toRemove);

		/// <summary>
		/// Clears the destination filenames cache.
		/// </summary>
		void ClearDestinationFilenamesCache();

		/// <summary>
		/// Adds the file pair to the Dependent Upon Files cache. These file pairs are used added to the files the code generator has produced, as DependentUpon values. This cache is only valid during the code generation for one template group.
		/// </summary>
		/// <param name="fromFile">From file.</param>
		/// <param name="toFile">To file.</param>
		void AddFilePairToDependentUponFilesCache(string fromFile, string toFile);

		/// <summary>
		/// Removes a filepair to the Dependent Upon Files cache, where fromFile is the from file.
		/// </summary>
		/// <param name="fromFileToRemove">From file.</param>
		void RemoveFilePairFromDependentUponFilesCache(string fromFileToRemove);

		/// <summary>
		/// Clears the Dependent Upon Files cache.
		/// </summary>
		void ClearDependentUponFilesCache();

		/// <summary>
		/// Creates the destination filenames store in cache. This store is a list of strings.
		/// </summary>
		void CreateDestinationFilenamesStoreInCache();

		/// <summary>
		/// Creates the Dependent Upon store in cache. This store is a dictionary with key value pairs as strings.
		/// </summary>
		void CreateDependentUponStoreInCache();

		/// <summary>
		/// Gets the destination filenames store from cache, or null if there is no store present.
		/// </summary>
		/// <returns>Destination filenames store, and null if no store is present</returns>
		List<string> GetDestinationFilenamesStoreFromCache();

		/// <summary>
		/// Gets the Dependent Upon filenames store from cache, or null if there is no store present.
		/// </summary>
		/// <returns>Dependent Upon filenames store, and null if no store is present</returns>
		Dictionary<string, string> GetDependentUponFilenamesStoreFromCache();

        /// <summary>
        /// Gets the name of the database name for the driver type used.
        /// </summary>
        /// <returns>database name</returns>
        string GetDatabaseNameForDriverID();

        /// <summary>
        /// Gets the short name of the database for the driver type used.
        /// </summary>
        /// <returns>database short name</returns>
        string GetDatabaseShortNameForDriverID();

        /// <summary>
        /// Gets the short name of the driver for the type used.
        /// </summary>
        /// <returns>driver short name</returns>
        string GetDriverShortNameForDriverID();

        /// <summary>
        /// Gets the name of the database for the driver type used.
        /// </summary>
        /// <param name="driverID">the driver ID to produce the database name for</param>
        /// <returns>database name</returns>
        string GetDatabaseNameForDriverID(string driverID);

        /// <summary>
        /// Gets the short name of the database for the driver type used.
        /// </summary>
        /// <param name="driverID">the driver ID to produce the database name for</param>
        /// <returns>database short name</returns>
        string GetDatabaseShortNameForDriverID(string driverID);

        /// <summary>
        /// Gets the short name of the driver for the type used.
        /// </summary>
        /// <param name="driverID">the driver ID to produce the database name for</param>
        /// <returns>driver short name</returns>
        string GetDriverShortNameForDriverID(string driverID);

		/// <summary>
		/// Determines whether the connected driver supports a specific aspect.
		/// </summary>
		/// <param name="aspect">The aspect.</param>
		/// <returns>bool indicating if connected driver supports specified aspect, false if not</returns>
		bool DriverSupportsRdbmsFunctionalityAspect(RdbmsFunctionalityAspect aspect);

		/// <summary>
		/// Sets the call backs used during the run of the generator.
		/// </summary>
		/// <param name="callBacks">The call backs.</param>
		void SetCallBacks(Dictionary<ProgressCallBack, object> callBacks);

		/// <summary>
		/// Stores the compiled include templates assembly in cache.
		/// </summary>
		/// <param name="toStore">To store.</param>
		void StoreCompiledIncludeTemplatesAssemblyInCache(Assembly toStore);

		/// <summary>
		/// Stores the compiled templates assembly in cache.
		/// </summary>
		/// <param name="toStore">To store.</param>
		void StoreCompiledTemplatesAssemblyInCache(Assembly toStore);

		/// <summary>
		/// Stores the compilation results for compiled include templates in temp compilation results cache.
		/// </summary>
		/// <param name="toStore">To store.</param>
		void StoreCompilationResultsForCompiledIncludeTemplates(Pair<CompilerResults, string> toStore);

		/// <summary>
		/// Stores the compilation results for compiled templates in temp compilation results cache.
		/// </summary>
		/// <param name="toStore">To store.</param>
		void StoreCompilationResultsForCompiledTemplates(Pair<CompilerResults, string> toStore);

		/// <summary>
		/// Gets the compiled include templates assembly from cache. Can return null
		/// </summary>
		/// <returns>the assembly or null if not present in cache</returns>
		Assembly GetCompiledIncludeTemplatesAssemblyFromCache();

		/// <summary>
		/// Gets the compiled templates assembly from cache. Can return null
		/// </summary>
		/// <returns>the assembly or null if not present in cache</returns>
		Assembly GetCompiledTemplatesAssemblyFromCache();

		/// <summary>
		/// Gets a unique name for specified relationship object within the set of known elements.
		/// </summary>
		/// <param name="relationship">The relationship.</param>
		/// <returns>a unique name which adheres to the language rules</returns>
		string GetUniqueRelationshipNameForRelationship(RelationshipEdge relationship);

		/// <summary>
		/// stores a value in the generator run queue cache
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		void StoreValueInRunQueueCache(string key, object value);

		/// <summary>
		/// retrieves a value from the generator run queue cache. Will return default(T) if the key isn't present.
		/// </summary>
		/// <typeparam name="T">Type of the value</typeparam>
		/// <param name="key">The key.</param>
		/// <returns>value for key or default(T) if key isn't present in cache</returns>
		T GetValueFromRunQueueCache<T>(string key);

		/// <summary>
		/// Gets the value from cycle cache. Will return default(T) if the key isn't present.
		/// </summary>
		/// <typeparam name="T">Type of the value</typeparam>
		/// <param name="runqueueCacheKey">The runqueue cache key, will be looked up in the runqueue cache to obtain the cycle cache</param>
		/// <param name="key">The key.</param>
		/// <returns>value for key or default(T) if key isn't present in cache</returns>
		T GetValueFromCycleCache<T>(string runqueueCacheKey, string key);
		#region Class Property Declarations
		/// <summary>
		/// Gets the configuration settings
		/// </summary>
		ApplicationConfiguration ConfigurationSettings { get; }

		/// <summary>
		/// Gets the task cache
		/// </summary>
		Hashtable TaskCache { get; }

		/// <summary>
		/// Gets the VS net project files created
		/// </summary>
		List<string> VSNetProjectFilesCreated { get; }

		/// <summary>
		/// Gets the run queue cache.
		/// </summary>
		Dictionary<string, object> RunQueueCache { get; }

		/// <summary>
		/// Gets the project definition, read from the runtime config directory project to process
		/// </summary>
		Project ProjectDefinition { get; }
		/// <summary>
		/// Gets/sets the Generation Targets Framework Holder
		/// </summary>
		ITargetFrameworkHolder TargetFrameworkHolder { get; set; }
		/// <summary>
		/// Gets the active derived model definition.
		/// </summary>
		DerivedModelDefinition ActiveDerivedModelDefinition { get; }

		/// <summary>
		/// Gets the task group to execute. Will be set only if the Start() method is executed.
		/// </summary>
		ITaskGroup TasksToExecute { get; }
		/// <summary>
		/// Gets the language we're generating code in.
		/// </summary>
		Language LanguageToUse { get; }
		/// <summary>
		/// Gets the platform we're generating code for.
		/// </summary>
		Platform PlatformToUse { get; }
		/// <summary>
		/// Gets the templatebindings we're generating code with. It encompasses all templatebindings to apply
		/// </summary>
		List<TemplateBindings> TemplateBindingsToUse { get; }
		/// <summary>
		/// Gets the template group we're generating code for.
		/// </summary>
		string TemplateGroupToUse { get; }
		/// <summary>
		/// Gets/sets the task progress init handler
		/// </summary>
		Action<int> TaskProgressInitHandler { get; set; }
		/// <summary>
		/// Gets/sets the task progress task start handler
		/// </summary>
		Action<string> TaskProgressTaskStartHandler { get; set; }
		/// <summary>
		/// Gets/sets the task progress task completed handler
		/// </summary>
		Action TaskProgressTaskCompletedHandler { get; set; }

		/// <summary>
		/// Gets/sets the sub task progress init handler
		/// </summary>
		Action<int> SubTaskProgressInitHandler { get; set; }
		/// <summary>
		/// Gets/sets the sub task progress task start handler
		/// </summary>
		Action<string> SubTaskProgressTaskStartHandler { get; set; }
		/// <summary>
		/// Gets/sets the sub task progress task completed handler
		/// </summary>
		Action SubTaskProgressTaskCompletedHandler { get; set; }

		/// <summary>
		/// Gets/sets the log line handler
		/// </summary>
		LogLineInApplicationOutputCallBack LogLineHandler { get; set; }			

		/// <summary>
		/// Gets/sets the entities to use
		/// </summary>
		HashSet<EntityDefinition> Entities { get; set; }

		/// <summary>
		/// Gets/sets the typed lists to use
		/// </summary>
		HashSet<TypedListDefinition> TypedLists { get; set; }

		/// <summary>
		/// Gets/sets the typed views to use
		/// </summary>
		HashSet<TypedViewDefinition> TypedViews { get; set; }

		/// <summary>
		/// Gets/sets the SP calls to use
		/// </summary>
		HashSet<SPCallDefinition> SPCalls { get; set; }

		/// <summary>
		/// Gets/sets the value types to use
		/// </summary>
		HashSet<ValueTypeDefinition> ValueTypes { get; set; }

		/// <summary>
		/// Gets/sets the tvf calls to use
		/// </summary>
		HashSet<TvfCallDefinition> TvfCalls { get; set; }

		/// <summary>
		/// Gets/sets the root derived elements to use.
		/// </summary>
		HashSet<RootDocumentDefinition> RootDerivedElements { get; set; }
		
		/// <summary>
		/// Gets/sets the catalogs to generate code for
		/// </summary>
		HashSet<DBCatalog> Catalogs { get; set; }

		/// <summary>
		/// Gets the log of all tasks performed
		/// </summary>
		LogNode TasksResultLog { get; }

		/// <summary>
		/// Gets/sets the name of the driver id.
		/// </summary>
		string DriverID { get; set; }

		/// <summary>
		/// Gets the action procedures.
		/// </summary>
		HashSet<SPCallDefinition> ActionProcedures { get; }

		/// <summary>
		/// Gets the retrieval procedures.
		/// </summary>
		HashSet<SPCallDefinition> RetrievalProcedures { get; }

		/// <summary>
		/// Gets the name of the root namespace to use, defined in the project. Includes a trailing dot.
		/// </summary>
		string RootNamespaceToUse { get; }

		/// <summary>
		/// Gets the name of the root folder to use. Includes a trailing backslash.
		/// </summary>
		string DestinationRootFolder { get; }

		/// <summary>
		/// Gets the startup path of this application (including trailing backslash).
		/// </summary>
		string StartupPath { get; }

		/// <summary>
		/// Gets the compiled include templates assemblies per driver id.
		/// </summary>
		Dictionary<string, Assembly> CompiledIncludeTemplateAssembliesPerDriverId { get; }

		/// <summary>
		/// Gets the compiled templates assemblies per driver id.
		/// </summary>
		Dictionary<string, Assembly> CompiledTemplateAssembliesPerDriverId { get; }

		/// <summary>
		/// Gets the compilation results include templates per driver id.
		/// </summary>
		Dictionary<string, Pair<CompilerResults, string>> CompilationResultsIncludeTemplatesPerDriverId { get; }

		/// <summary>
		/// Gets the compilation results templates per driver id.
		/// </summary>
		Dictionary<string, Pair<CompilerResults, string>> CompilationResultsTemplatesPerDriverId { get; }

		/// <summary>
		/// Gets/sets whether the target templates should always be build using a debug build.
		/// </summary>
		bool AlwaysBuildTemplatesUsingDebugBuild { get; set; }

		/// <summary>
		/// Gets/sets the name of the active source elements container. If no container is active this property returns an empty string.
		/// </summary>
		string ActiveSourceElementsContainerName { get; set; }

		/// <summary>
		/// Like ActiveCatalogName except this property doesn't escape out dots (.) in the container name. To prevent losing the data, this property should only be used if you manually perform the string building of the container name. This property is provided
		/// because the generator internally builds its container name based on the SchemaName. If the Schema name however contains a dot it will escape it, which leads to a wrong package name which causes the parts to be wrongly committed to the SQL Repository
		/// </summary>
		string ActiveSourceElementsContainerNameRaw { get; set; }

		/// <summary>
		/// Gets the system type converters used for calculating the external names for all types used at the moment.
		/// </summary>
		Dictionary<TypeConverterDefinition, string> SystemTypeConverters { get; }

		/// <summary>
		/// Gets/sets a value indicating whether per group queue processing can be used if applicable (Normal Templates). This will give a large speedboost, however can't be used if generator plugin wants to execute per process run (a simple internal bool). This defaults to true. For custom templates this is set to false.
		/// </summary>
		bool PerGroupQueueProcessingIfApplicable { get; set; }

		/// <summary>
		/// The cycle cache used during the cycore templates. Is set by the task performer cycore template generator per driver.
		/// </summary>
		CodeGenerationCycleCache CycleCache { get; set; }

		#endregion

		/// <summary>
		/// Applies the element selection rule to process
		/// </summary>
		/// <param name="rule">The rule.</param>
		void ApplyElementSelectionRule(ElementSelectionRule rule);

		/// <summary>
		/// Pushes the element sets. See the docs for this method on ProjectExplorerControl.PushElementSets
		/// </summary>
		void PushElementSets();

		/// <summary>
		/// Pops the element sets. See the docs for this method on ProjectExplorerControl.PopElementSets
		/// </summary>
		void PopElementSets();

		/// <summary>
		/// gets the external type name for type if there is one. If there is none, like if it doesn't have a type converter or the type is a primitive type (integer for example), null is returned.
		/// </summary>
		/// <param name="typeToConvert">The type to convert.</param>
		/// <returns>external type name or null, see remarks</returns>
		string GetExternalTypeNameForTypeIfAny(Type typeToConvert);
	}
}
