using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;

using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;

using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.Exceptions;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;

namespace SD.GalbeRa.GeneratorCore
{
	/// <summary>
	/// The code generator. It runs the run queue of a code generation task: the tasks of the preset (and of the ad-hoc template sets) the task's cycle
	/// preferences select, performed by the task performers loaded from the task performers folder, over the elements the task puts into the generator.
	/// </summary>
	public class Generator : IGenerator
	{
		#region Class Member Declarations
		private const string DestinationFilenamesCacheKey = "DestinationFilenames";
		private const string DependentUponFilenamesCacheKey = "DependentUponFilenames";

		private ApplicationConfiguration _configurationSettings;
		private readonly Hashtable _taskCache;
		private readonly List<string> _vsNetProjectFilesCreated;
		private readonly Dictionary<string, object> _runQueueCache;
		private readonly Stack<string> _rootNamespaceStack;
		private readonly Stack<string> _destinationRootFolderStack;
		private readonly Stack<ElementSets> _elementSetsStack;
		private readonly List<string> _obsoleteFiles;
		private Project _projectDefinition;
		private ITaskGroup _tasksToExecute;
		private Language _languageToUse;
		private Platform _platformToUse;
		private Framework _frameworkToUse;
		private List<TemplateBindings> _templateBindingsToUse;
		private string _templateGroupToUse;
		private LogNode _tasksResultLog;
		private Dictionary<TypeConverterDefinition, string> _systemTypeConverters;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public Generator()
		{
			_taskCache = new Hashtable();
			_vsNetProjectFilesCreated = new List<string>();
			_runQueueCache = new Dictionary<string, object>();
			_rootNamespaceStack = new Stack<string>();
			_destinationRootFolderStack = new Stack<string>();
			_elementSetsStack = new Stack<ElementSets>();
			_obsoleteFiles = new List<string>();
			_templateBindingsToUse = new List<TemplateBindings>();
			_templateGroupToUse = string.Empty;
			_systemTypeConverters = new Dictionary<TypeConverterDefinition, string>();
			this.CompiledIncludeTemplateAssembliesPerDriverId = new Dictionary<string, Assembly>();
			this.CompiledTemplateAssembliesPerDriverId = new Dictionary<string, Assembly>();
			this.CompilationResultsIncludeTemplatesPerDriverId = new Dictionary<string, Pair<CompilerResults, string>>();
			this.CompilationResultsTemplatesPerDriverId = new Dictionary<string, Pair<CompilerResults, string>>();
			this.CycleCache = new CodeGenerationCycleCache();
			this.PerGroupQueueProcessingIfApplicable = true;
			this.ActiveSourceElementsContainerName = string.Empty;
			this.ActiveSourceElementsContainerNameRaw = string.Empty;
			this.DriverID = string.Empty;
			// the task groups call the progress handlers without checking them, so each one starts out as an empty handler.
			this.TaskProgressInitHandler = delegate(int amount) { };
			this.TaskProgressTaskStartHandler = delegate(string taskName) { };
			this.TaskProgressTaskCompletedHandler = delegate { };
			this.SubTaskProgressInitHandler = delegate(int amount) { };
			this.SubTaskProgressTaskStartHandler = delegate(string taskName) { };
			this.SubTaskProgressTaskCompletedHandler = delegate { };
		}


		/// <summary>
		/// Starts the generator run. This is the main entry point of the generator.
		/// </summary>
		/// <param name="codeGenTask">the task containing the code generation directives to execute. Contains active platform, templategroup and target language</param>
		/// <param name="configurationSettings">The configuration settings.</param>
		/// <param name="performObsoleteFileCleanup">if true, obsolete file cleanup is performed, if false it isn't.</param>
		/// <returns>true if succeeded, false otherwise</returns>
		public bool Start(CodeGenerationTaskBase codeGenTask, ApplicationConfiguration configurationSettings, bool performObsoleteFileCleanup)
		{
			_configurationSettings = configurationSettings;
			_tasksResultLog = new LogNode("Code generation cycle for '" + codeGenTask.SourceName + "'", LogNodeType.ContainingNode);
			// an invalid task gives no queue, and nothing is generated.
			var runQueue = codeGenTask.CreateRunQueue();
			if(runQueue == null)
			{
				LogLine(string.Format("The code generation task for '{0}' isn't valid. Nothing is generated.", codeGenTask.SourceName), false);
				return false;
			}
			var preferences = codeGenTask.CyclePreferences;
			var metaData = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore;
			_projectDefinition = codeGenTask.CurrentProject;
			_tasksToExecute = runQueue;
			// a task for a specific database (the DDL SQL task) runs with that database's driver, and with the template bindings for it.
			this.DriverID = runQueue.ForSpecificDatabase ?? string.Empty;
			_languageToUse = metaData.Languages.FindFirstByKey(preferences.LanguageName);
			_platformToUse = metaData.Platforms.FindFirstByKey(preferences.PlatformName);
			_frameworkToUse = metaData.Frameworks.FindFirstByKey(preferences.FrameworkName);
			_templateGroupToUse = preferences.TemplateGroup;
			_systemTypeConverters = _projectDefinition.GetSystemTypeConverters();
			// the bindings selected in the preferences, in their order, then the bindings of the ad-hoc template sets, whose tasks the run queue ends with.
			_templateBindingsToUse = metaData.GetTemplateBindings(preferences.TemplateBindings);
			if(preferences.AdHocTemplateSetFilenames?.Count > 0)
			{
				_templateBindingsToUse.AddRange(metaData.LoadedTemplateBindingsManager.GetAdhocTemplateSets(preferences.AdHocTemplateSetFilenames)
													.Select(s => s.CreateTemplateBindingsFromSet()));
			}
			foreach(var bindings in _templateBindingsToUse)
			{
				bindings.LoadTemplateFilesContents();
			}
			_rootNamespaceStack.Clear();
			_destinationRootFolderStack.Clear();
			PushNewRootNamespaceToUse(preferences.RootNamespace);
			// a relative destination folder is relative to the project file's folder.
			PushNewDestinationRootFolder(_projectDefinition.MakeFolderAbsolute(preferences.DestinationRootFolder));

			codeGenTask.InitializeGenerator(this);
			codeGenTask.PreExecuteRunQueue(this);
			this.TaskProgressInitHandler(runQueue.GetNumberOfTasks());
			runQueue.LogLineHandler = this.LogLineHandler;
			runQueue.LoadTaskPerformerAssemblies(this);
			try
			{
				runQueue.Perform(this, _tasksResultLog);
			}
			catch(GeneratorAbortException ex)
			{
				// a task aborted the run: the rest of the queue isn't performed.
				LogLine(string.Format("Code generation aborted: {0}", ex.Message), false);
				return false;
			}
			codeGenTask.PostExecuteRunQueue(this);
			codeGenTask.UpdatePreferencesWithCurrentDateTime();
			if(performObsoleteFileCleanup)
			{
				DeleteObsoleteFiles();
			}
			var filesWritten = GetDestinationFilenamesStoreFromCache() ?? new List<string>();
			LogLine(string.Format("{0} file(s) written to '{1}'.", filesWritten.Count, this.DestinationRootFolder), false);
			return true;
		}


		/// <summary>
		/// Produces the real attribute string for the VB.NET attributes, by replacing the [ and ] with &lt; and &gt;.
		/// </summary>
		/// <param name="attributeString">The attribute string.</param>
		/// <returns>real attribute string</returns>
		public string ProduceRealAttributeString(string attributeString)
		{
			return attributeString.Replace('[', '<').Replace(']', '>');
		}


		/// <summary>
		/// Pushes the new root namespace name to use. A trailing dot is added if it's missing.
		/// </summary>
		/// <param name="newRootNamespaceToUse">The new root namespace to use.</param>
		public void PushNewRootNamespaceToUse(string newRootNamespaceToUse)
		{
			string toPush = newRootNamespaceToUse ?? string.Empty;
			if((toPush.Length > 0) && !toPush.EndsWith("."))
			{
				toPush += ".";
			}
			_rootNamespaceStack.Push(toPush);
		}


		/// <summary>
		/// Pushes the new destination root folder. A trailing directory separator is added if it's missing.
		/// </summary>
		/// <param name="newDestinationRootFolder">The new destination root folder. Folders are stored with '\' as separator (e.g. ".\Code"); 
		/// these are read as the separator of the platform.</param>
		public void PushNewDestinationRootFolder(string newDestinationRootFolder)
		{
			string toPush = (newDestinationRootFolder ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar);
			if((toPush.Length > 0) && !toPush.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				toPush += Path.DirectorySeparatorChar;
			}
			_destinationRootFolderStack.Push(toPush);
		}


		/// <summary>
		/// Pops the root namespace name to the previous one from the stack.
		/// </summary>
		public void PopRootNamespaceToUse()
		{
			_rootNamespaceStack.Pop();
		}


		/// <summary>
		/// Pops the destination folder to use to the previous one from the stack.
		/// </summary>
		public void PopDestinationRootFolder()
		{
			_destinationRootFolderStack.Pop();
		}


		/// <summary>
		/// Gets a catalog list which is used in the generator run.
		/// </summary>
		public HashSet<DBCatalog> GetCatalogsInScope()
		{
			return new HashSet<DBCatalog>(this.Catalogs ?? new HashSet<DBCatalog>());
		}


		/// <summary>
		/// Gets the name of the templatebindings based on the templateid and the initial value, which can be null if not to be used.
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <param name="templateBindingsName">Name of the template bindings, can be null or empty which means it's not set.</param>
		/// <returns>the name passed in if set, otherwise the name of the first bindings in use which bind the template ID, or empty string if none do</returns>
		public string GetTemplateBindingsName(string templateID, string templateBindingsName)
		{
			if(!string.IsNullOrEmpty(templateBindingsName))
			{
				return templateBindingsName;
			}
			var bindings = GetBindingsToSearch(null).FirstOrDefault(b => b.GetTemplateFileName(templateID, this.PlatformName, this.LanguageName).Length > 0);
			return (bindings == null) ? string.Empty : bindings.Name;
		}


		/// <summary>
		/// Gets the template filename based on the template ID specified
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <returns>path of template to use, or empty string if none of the bindings in use bind the template ID.</returns>
		public string GetTemplateFilename(string templateID)
		{
			return GetTemplateFilename(templateID, null);
		}


		/// <summary>
		/// Gets the template filename based on the template ID specified, and the templatebindings specified. 
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <param name="templateBindingsName">Name of the template bindings, can be null.</param>
		/// <returns>path of template to use, from the first bindings in use which bind the template ID, or empty string if none do.</returns>
		public string GetTemplateFilename(string templateID, string templateBindingsName)
		{
			return GetBindingsToSearch(templateBindingsName).Select(b => b.GetTemplateFileName(templateID, this.PlatformName, this.LanguageName))
															.FirstOrDefault(f => f.Length > 0) ?? string.Empty;
		}


		/// <summary>
		/// Gets the template file contents based on the template ID.
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <returns>template file contents</returns>
		public string GetTemplateFileContents(string templateID)
		{
			return GetTemplateFileContents(templateID, null);
		}


		/// <summary>
		/// Gets the template file contents based on the template ID.
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <param name="templateBindingsName">Name of the template bindings, can be null.</param>
		/// <returns>template file contents, from the first bindings in use which have them, or empty string if none do</returns>
		public string GetTemplateFileContents(string templateID, string templateBindingsName)
		{
			return GetBindingsToSearch(templateBindingsName).Select(b => b.GetTemplateFileContents(templateID, this.PlatformName, this.LanguageName))
															.FirstOrDefault(c => c.Length > 0) ?? string.Empty;
		}


		/// <summary>
		/// Not supported by this generator: nothing in this code base asks it for provider type names.
		/// </summary>
		public string GetDBNETProviderTypeForDbType(int dbType)
		{
			throw new NotSupportedException("GetDBNETProviderTypeForDbType isn't supported by this generator.");
		}


		/// <summary>
		/// Adds the obsolete files to the list of obsolete files to delete (for later processing).
		/// </summary>
		/// <param name="obsoleteFiles">The obsolete files.</param>
		public void AddObsoleteFilesToDeleteMove(List<string> obsoleteFiles)
		{
			_obsoleteFiles.AddRange(obsoleteFiles.Except(_obsoleteFiles));
		}


		/// <summary>
		/// Deletes the files added as obsolete files.
		/// </summary>
		public void DeleteObsoleteFiles()
		{
			foreach(var obsoleteFile in _obsoleteFiles.Where(File.Exists))
			{
				File.Delete(obsoleteFile);
				LogLine(string.Format("Obsolete file '{0}' deleted.", obsoleteFile), false);
			}
			_obsoleteFiles.Clear();
		}


		/// <summary>
		/// Adds a file to the destination filenames file list cache. If a file is already in the cache it's not added
		/// </summary>
		/// <param name="toAdd">The file to add.</param>
		public void AddFileToDestinationFilenamesCache(string toAdd)
		{
			if(GetDestinationFilenamesStoreFromCache() == null)
			{
				CreateDestinationFilenamesStoreInCache();
			}
			var store = GetDestinationFilenamesStoreFromCache();
			if(!store.Contains(toAdd))
			{
				store.Add(toAdd);
			}
		}


		/// <summary>
		/// Removes the file from the destination filenames file list cache.
		/// </summary>
		/// <param name="toRemove">The file to remove.</param>
		public void RemoveFileFromDestinationFilenamesCache(string toRemove)
		{
			GetDestinationFilenamesStoreFromCache()?.Remove(toRemove);
		}


		/// <summary>
		/// Clears the destination filenames cache.
		/// </summary>
		public void ClearDestinationFilenamesCache()
		{
			GetDestinationFilenamesStoreFromCache()?.Clear();
		}


		/// <summary>
		/// Adds the file pair to the Dependent Upon Files cache.
		/// </summary>
		/// <param name="fromFile">From file.</param>
		/// <param name="toFile">To file.</param>
		public void AddFilePairToDependentUponFilesCache(string fromFile, string toFile)
		{
			if(GetDependentUponFilenamesStoreFromCache() == null)
			{
				CreateDependentUponStoreInCache();
			}
			GetDependentUponFilenamesStoreFromCache()[fromFile] = toFile;
		}


		/// <summary>
		/// Removes a filepair to the Dependent Upon Files cache, where fromFile is the from file.
		/// </summary>
		/// <param name="fromFileToRemove">From file.</param>
		public void RemoveFilePairFromDependentUponFilesCache(string fromFileToRemove)
		{
			GetDependentUponFilenamesStoreFromCache()?.Remove(fromFileToRemove);
		}


		/// <summary>
		/// Clears the Dependent Upon Files cache.
		/// </summary>
		public void ClearDependentUponFilesCache()
		{
			GetDependentUponFilenamesStoreFromCache()?.Clear();
		}


		/// <summary>
		/// Creates the destination filenames store in cache. This store is a list of strings.
		/// </summary>
		public void CreateDestinationFilenamesStoreInCache()
		{
			_runQueueCache[DestinationFilenamesCacheKey] = new List<string>();
		}


		/// <summary>
		/// Creates the Dependent Upon store in cache. This store is a dictionary with key value pairs as strings.
		/// </summary>
		public void CreateDependentUponStoreInCache()
		{
			_runQueueCache[DependentUponFilenamesCacheKey] = new Dictionary<string, string>();
		}


		/// <summary>
		/// Gets the destination filenames store from cache, or null if there is no store present.
		/// </summary>
		public List<string> GetDestinationFilenamesStoreFromCache()
		{
			return GetValueFromRunQueueCache<List<string>>(DestinationFilenamesCacheKey);
		}


		/// <summary>
		/// Gets the Dependent Upon filenames store from cache, or null if there is no store present.
		/// </summary>
		public Dictionary<string, string> GetDependentUponFilenamesStoreFromCache()
		{
			return GetValueFromRunQueueCache<Dictionary<string, string>>(DependentUponFilenamesCacheKey);
		}


		/// <summary>
		/// Gets the name of the database name for the driver type used.
		/// </summary>
		public string GetDatabaseNameForDriverID()
		{
			return GetDatabaseNameForDriverID(this.DriverID);
		}


		/// <summary>
		/// Gets the short name of the database for the driver type used.
		/// </summary>
		public string GetDatabaseShortNameForDriverID()
		{
			return GetDatabaseShortNameForDriverID(this.DriverID);
		}


		/// <summary>
		/// Gets the short name of the driver for the type used.
		/// </summary>
		public string GetDriverShortNameForDriverID()
		{
			return GetDriverShortNameForDriverID(this.DriverID);
		}


		/// <summary>
		/// Gets the name of the database for the driver specified, or empty string if the driver isn't loaded.
		/// </summary>
		/// <param name="driverID">the driver ID to produce the database name for</param>
		public string GetDatabaseNameForDriverID(string driverID)
		{
			return CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID)?.DatabaseName ?? string.Empty;
		}


		/// <summary>
		/// Gets the short name of the database for the driver specified, or empty string if the driver isn't loaded.
		/// </summary>
		/// <param name="driverID">the driver ID to produce the database name for</param>
		public string GetDatabaseShortNameForDriverID(string driverID)
		{
			return CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID)?.DatabaseShortName ?? string.Empty;
		}


		/// <summary>
		/// Gets the short name of the driver specified, or empty string if the driver isn't loaded.
		/// </summary>
		/// <param name="driverID">the driver ID to produce the database name for</param>
		public string GetDriverShortNameForDriverID(string driverID)
		{
			return CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID)?.ShortName ?? string.Empty;
		}


		/// <summary>
		/// Determines whether the connected driver supports a specific aspect.
		/// </summary>
		/// <param name="aspect">The aspect.</param>
		public bool DriverSupportsRdbmsFunctionalityAspect(RdbmsFunctionalityAspect aspect)
		{
			return GetDriverInUse().RdbmsFunctionalityAspects.Contains(aspect);
		}


		/// <summary>
		/// Sets the call backs used during the run of the generator.
		/// </summary>
		/// <param name="callBacks">The call backs.</param>
		public void SetCallBacks(Dictionary<ProgressCallBack, object> callBacks)
		{
			this.TaskProgressInitHandler = (Action<int>)callBacks.GetValue(ProgressCallBack.InitTasks);
			this.TaskProgressTaskStartHandler = (Action<string>)callBacks.GetValue(ProgressCallBack.TaskStart);
			this.TaskProgressTaskCompletedHandler = (Action)callBacks.GetValue(ProgressCallBack.TaskComplete);
			this.SubTaskProgressInitHandler = (Action<int>)callBacks.GetValue(ProgressCallBack.InitSubtasks);
			this.SubTaskProgressTaskStartHandler = (Action<string>)callBacks.GetValue(ProgressCallBack.SubtaskStart);
			this.SubTaskProgressTaskCompletedHandler = (Action)callBacks.GetValue(ProgressCallBack.SubtaskComplete);
		}


		/// <summary>
		/// Stores the compiled include templates assembly in cache, for the driver in use.
		/// </summary>
		public void StoreCompiledIncludeTemplatesAssemblyInCache(Assembly toStore)
		{
			this.CompiledIncludeTemplateAssembliesPerDriverId[this.DriverID] = toStore;
		}


		/// <summary>
		/// Stores the compiled templates assembly in cache, for the driver in use.
		/// </summary>
		public void StoreCompiledTemplatesAssemblyInCache(Assembly toStore)
		{
			this.CompiledTemplateAssembliesPerDriverId[this.DriverID] = toStore;
		}


		/// <summary>
		/// Stores the compilation results for compiled include templates in temp compilation results cache, for the driver in use.
		/// </summary>
		public void StoreCompilationResultsForCompiledIncludeTemplates(Pair<CompilerResults, string> toStore)
		{
			this.CompilationResultsIncludeTemplatesPerDriverId[this.DriverID] = toStore;
		}


		/// <summary>
		/// Stores the compilation results for compiled templates in temp compilation results cache, for the driver in use.
		/// </summary>
		public void StoreCompilationResultsForCompiledTemplates(Pair<CompilerResults, string> toStore)
		{
			this.CompilationResultsTemplatesPerDriverId[this.DriverID] = toStore;
		}


		/// <summary>
		/// Gets the compiled include templates assembly of the driver in use from cache. Can return null
		/// </summary>
		public Assembly GetCompiledIncludeTemplatesAssemblyFromCache()
		{
			return this.CompiledIncludeTemplateAssembliesPerDriverId.GetValue(this.DriverID);
		}


		/// <summary>
		/// Gets the compiled templates assembly of the driver in use from cache. Can return null
		/// </summary>
		public Assembly GetCompiledTemplatesAssemblyFromCache()
		{
			return this.CompiledTemplateAssembliesPerDriverId.GetValue(this.DriverID);
		}


		/// <summary>
		/// Not supported by this generator: nothing in this code base asks it for relationship names.
		/// </summary>
		public string GetUniqueRelationshipNameForRelationship(RelationshipEdge relationship)
		{
			throw new NotSupportedException("GetUniqueRelationshipNameForRelationship isn't supported by this generator.");
		}


		/// <summary>
		/// stores a value in the generator run queue cache
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void StoreValueInRunQueueCache(string key, object value)
		{
			_runQueueCache[key] = value;
		}


		/// <summary>
		/// retrieves a value from the generator run queue cache. Will return default(T) if the key isn't present.
		/// </summary>
		public T GetValueFromRunQueueCache<T>(string key)
		{
			object value;
			if(_runQueueCache.TryGetValue(key, out value) && (value is T))
			{
				return (T)value;
			}
			return default(T);
		}


		/// <summary>
		/// Gets the value from the cycle cache, stored there under the run queue cache key specified. Will return default(T) if the key isn't present.
		/// </summary>
		public T GetValueFromCycleCache<T>(string runqueueCacheKey, string key)
		{
			object value = this.CycleCache?.GetValueFromCache(runqueueCacheKey, key);
			return (value is T) ? (T)value : default(T);
		}


		/// <summary>
		/// Applies the element selection rule to the element set of the rule's target element type: elements for which the rule evaluates to false
		/// are removed from the set.
		/// </summary>
		/// <param name="rule">The rule.</param>
		public void ApplyElementSelectionRule(ElementSelectionRule rule)
		{
			switch(rule.TargetElementType)
			{
				case FrameworkSettingTargetElementType.Entity:
					this.Entities.RemoveWhere(e => !rule.Evaluate(this.TargetFrameworkHolder, e));
					break;
				case FrameworkSettingTargetElementType.ValueType:
					this.ValueTypes.RemoveWhere(e => !rule.Evaluate(this.TargetFrameworkHolder, e));
					break;
				case FrameworkSettingTargetElementType.TypedList:
					this.TypedLists.RemoveWhere(e => !rule.Evaluate(this.TargetFrameworkHolder, e));
					break;
				case FrameworkSettingTargetElementType.TypedView:
					this.TypedViews.RemoveWhere(e => !rule.Evaluate(this.TargetFrameworkHolder, e));
					break;
				case FrameworkSettingTargetElementType.SPCall:
					this.SPCalls.RemoveWhere(e => !rule.Evaluate(this.TargetFrameworkHolder, e));
					break;
				case FrameworkSettingTargetElementType.TvfCall:
					this.TvfCalls.RemoveWhere(e => !rule.Evaluate(this.TargetFrameworkHolder, e));
					break;
				case FrameworkSettingTargetElementType.RootDerivedElement:
					this.RootDerivedElements.RemoveWhere(e => !rule.Evaluate(this.TargetFrameworkHolder, e));
					break;
			}
		}


		/// <summary>
		/// Pushes copies of the element sets, so a selection rule applied afterwards can be undone with PopElementSets.
		/// </summary>
		public void PushElementSets()
		{
			_elementSetsStack.Push(new ElementSets(this));
		}


		/// <summary>
		/// Pops the element sets pushed last and makes them the element sets to use.
		/// </summary>
		public void PopElementSets()
		{
			_elementSetsStack.Pop().RestoreInto(this);
		}


		/// <summary>
		/// gets the external type name for type if there is one, from the framework in use. If there is none, null is returned.
		/// </summary>
		/// <param name="typeToConvert">The type to convert.</param>
		public string GetExternalTypeNameForTypeIfAny(Type typeToConvert)
		{
			return _frameworkToUse?.GetExternalTypeNameForTypeIfAny(typeToConvert, this.DriverID);
		}


		/// <summary>
		/// Gets the bindings to search for a template: the bindings in use, or only the one with the name specified if a name is specified. With a
		/// driver in use, bindings for other drivers are left out.
		/// </summary>
		private IEnumerable<TemplateBindings> GetBindingsToSearch(string templateBindingsName)
		{
			var bindings = _templateBindingsToUse.Where(b => string.IsNullOrEmpty(this.DriverID) || (b.SupportedDrivers.Count == 0) || b.SupportedDrivers.Contains(this.DriverID));
			return string.IsNullOrEmpty(templateBindingsName) ? bindings : bindings.Where(b => b.Name == templateBindingsName);
		}


		/// <summary>
		/// Gets the instance of the driver with the ID in DriverID.
		/// </summary>
		private DBDriverBase GetDriverInUse()
		{
			var toReturn = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(this.DriverID, false);
			if(toReturn == null)
			{
				throw new InvalidOperationException(string.Format("No driver with ID '{0}' is loaded.", this.DriverID));
			}
			return toReturn;
		}


		/// <summary>
		/// Logs the line specified through the log line handler, if one is set.
		/// </summary>
		private void LogLine(string lineToLog, bool isVerboseMessage)
		{
			if(this.LogLineHandler != null)
			{
				this.LogLineHandler(lineToLog, "Generator", isVerboseMessage, true);
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the configuration settings
		/// </summary>
		public ApplicationConfiguration ConfigurationSettings
		{
			get { return _configurationSettings; }
		}

		/// <summary>
		/// Gets the task cache
		/// </summary>
		public Hashtable TaskCache
		{
			get { return _taskCache; }
		}

		/// <summary>
		/// Gets the VS net project files created
		/// </summary>
		public List<string> VSNetProjectFilesCreated
		{
			get { return _vsNetProjectFilesCreated; }
		}

		/// <summary>
		/// Gets the run queue cache.
		/// </summary>
		public Dictionary<string, object> RunQueueCache
		{
			get { return _runQueueCache; }
		}

		/// <summary>
		/// Gets the project definition of the task run.
		/// </summary>
		public Project ProjectDefinition
		{
			get { return _projectDefinition; }
		}

		/// <summary>
		/// Gets/sets the Generation Targets Framework Holder
		/// </summary>
		public ITargetFrameworkHolder TargetFrameworkHolder { get; set; }

		/// <summary>
		/// Gets the active derived model definition: the framework holder of the task run if that's a derived model, otherwise null.
		/// </summary>
		public DerivedModelDefinition ActiveDerivedModelDefinition
		{
			get { return this.TargetFrameworkHolder as DerivedModelDefinition; }
		}

		/// <summary>
		/// Gets the task group to execute. Will be set only if the Start() method is executed.
		/// </summary>
		public ITaskGroup TasksToExecute
		{
			get { return _tasksToExecute; }
		}

		/// <summary>
		/// Gets the language we're generating code in.
		/// </summary>
		public Language LanguageToUse
		{
			get { return _languageToUse; }
		}

		/// <summary>
		/// Gets the platform we're generating code for.
		/// </summary>
		public Platform PlatformToUse
		{
			get { return _platformToUse; }
		}

		/// <summary>
		/// Gets the templatebindings we're generating code with. It encompasses all templatebindings to apply
		/// </summary>
		public List<TemplateBindings> TemplateBindingsToUse
		{
			get { return _templateBindingsToUse; }
		}

		/// <summary>
		/// Gets the template group we're generating code for.
		/// </summary>
		public string TemplateGroupToUse
		{
			get { return _templateGroupToUse; }
		}

		/// <summary>
		/// Gets/sets the task progress init handler
		/// </summary>
		public Action<int> TaskProgressInitHandler { get; set; }
		/// <summary>
		/// Gets/sets the task progress task start handler
		/// </summary>
		public Action<string> TaskProgressTaskStartHandler { get; set; }
		/// <summary>
		/// Gets/sets the task progress task completed handler
		/// </summary>
		public Action TaskProgressTaskCompletedHandler { get; set; }
		/// <summary>
		/// Gets/sets the sub task progress init handler
		/// </summary>
		public Action<int> SubTaskProgressInitHandler { get; set; }
		/// <summary>
		/// Gets/sets the sub task progress task start handler
		/// </summary>
		public Action<string> SubTaskProgressTaskStartHandler { get; set; }
		/// <summary>
		/// Gets/sets the sub task progress task completed handler
		/// </summary>
		public Action SubTaskProgressTaskCompletedHandler { get; set; }
		/// <summary>
		/// Gets/sets the log line handler
		/// </summary>
		public LogLineInApplicationOutputCallBack LogLineHandler { get; set; }

		/// <summary>
		/// Gets/sets the entities to use
		/// </summary>
		public HashSet<EntityDefinition> Entities { get; set; }
		/// <summary>
		/// Gets/sets the typed lists to use
		/// </summary>
		public HashSet<TypedListDefinition> TypedLists { get; set; }
		/// <summary>
		/// Gets/sets the typed views to use
		/// </summary>
		public HashSet<TypedViewDefinition> TypedViews { get; set; }
		/// <summary>
		/// Gets/sets the SP calls to use
		/// </summary>
		public HashSet<SPCallDefinition> SPCalls { get; set; }
		/// <summary>
		/// Gets/sets the value types to use
		/// </summary>
		public HashSet<ValueTypeDefinition> ValueTypes { get; set; }
		/// <summary>
		/// Gets/sets the tvf calls to use
		/// </summary>
		public HashSet<TvfCallDefinition> TvfCalls { get; set; }
		/// <summary>
		/// Gets/sets the root derived elements to use.
		/// </summary>
		public HashSet<RootDocumentDefinition> RootDerivedElements { get; set; }
		/// <summary>
		/// Gets/sets the catalogs to generate code for
		/// </summary>
		public HashSet<DBCatalog> Catalogs { get; set; }

		/// <summary>
		/// Gets the log of all tasks performed in the last Start() call
		/// </summary>
		public LogNode TasksResultLog
		{
			get { return _tasksResultLog; }
		}

		/// <summary>
		/// Gets/sets the id of the driver in use.
		/// </summary>
		public string DriverID { get; set; }

		/// <summary>
		/// Not supported by this generator: nothing in this code base asks it for action procedures.
		/// </summary>
		public HashSet<SPCallDefinition> ActionProcedures
		{
			get { throw new NotSupportedException("ActionProcedures isn't supported by this generator."); }
		}

		/// <summary>
		/// Not supported by this generator: nothing in this code base asks it for retrieval procedures.
		/// </summary>
		public HashSet<SPCallDefinition> RetrievalProcedures
		{
			get { throw new NotSupportedException("RetrievalProcedures isn't supported by this generator."); }
		}

		/// <summary>
		/// Gets the name of the root namespace to use. Includes a trailing dot.
		/// </summary>
		public string RootNamespaceToUse
		{
			get { return (_rootNamespaceStack.Count > 0) ? _rootNamespaceStack.Peek() : string.Empty; }
		}

		/// <summary>
		/// Gets the name of the root folder to use. Includes a trailing directory separator.
		/// </summary>
		public string DestinationRootFolder
		{
			get { return (_destinationRootFolderStack.Count > 0) ? _destinationRootFolderStack.Peek() : string.Empty; }
		}

		/// <summary>
		/// Gets the startup path of this application (including trailing directory separator).
		/// </summary>
		public string StartupPath
		{
			get
			{
				string toReturn = _configurationSettings?.StartupPath ?? string.Empty;
				return toReturn.EndsWith(Path.DirectorySeparatorChar.ToString()) ? toReturn : toReturn + Path.DirectorySeparatorChar;
			}
		}

		/// <summary>
		/// Gets the compiled include templates assemblies per driver id.
		/// </summary>
		public Dictionary<string, Assembly> CompiledIncludeTemplateAssembliesPerDriverId { get; private set; }
		/// <summary>
		/// Gets the compiled templates assemblies per driver id.
		/// </summary>
		public Dictionary<string, Assembly> CompiledTemplateAssembliesPerDriverId { get; private set; }
		/// <summary>
		/// Gets the compilation results include templates per driver id.
		/// </summary>
		public Dictionary<string, Pair<CompilerResults, string>> CompilationResultsIncludeTemplatesPerDriverId { get; private set; }
		/// <summary>
		/// Gets the compilation results templates per driver id.
		/// </summary>
		public Dictionary<string, Pair<CompilerResults, string>> CompilationResultsTemplatesPerDriverId { get; private set; }

		/// <summary>
		/// Gets/sets whether the target templates should always be build using a debug build.
		/// </summary>
		public bool AlwaysBuildTemplatesUsingDebugBuild { get; set; }
		/// <summary>
		/// Gets/sets the name of the active source elements container. If no container is active this property returns an empty string.
		/// </summary>
		public string ActiveSourceElementsContainerName { get; set; }
		/// <summary>
		/// Like ActiveSourceElementsContainerName, without dots escaped.
		/// </summary>
		public string ActiveSourceElementsContainerNameRaw { get; set; }

		/// <summary>
		/// Gets the system type converters of the framework of the project in the task run.
		/// </summary>
		public Dictionary<TypeConverterDefinition, string> SystemTypeConverters
		{
			get { return _systemTypeConverters; }
		}

		/// <summary>
		/// Gets/sets a value indicating whether per group queue processing can be used if applicable. Defaults to true.
		/// </summary>
		public bool PerGroupQueueProcessingIfApplicable { get; set; }

		/// <summary>
		/// The cycle cache used during the run.
		/// </summary>
		public CodeGenerationCycleCache CycleCache { get; set; }

		/// <summary>
		/// Gets the name of the platform in use, empty string if none is.
		/// </summary>
		private string PlatformName
		{
			get { return (_platformToUse == null) ? string.Empty : _platformToUse.Name; }
		}

		/// <summary>
		/// Gets the name of the language in use, empty string if none is.
		/// </summary>
		private string LanguageName
		{
			get { return (_languageToUse == null) ? string.Empty : _languageToUse.Name; }
		}
		#endregion


		#region Helper classes
		/// <summary>
		/// Copies of the element sets of a generator, taken by PushElementSets and put back by PopElementSets.
		/// </summary>
		private class ElementSets
		{
			private readonly HashSet<EntityDefinition> _entities;
			private readonly HashSet<TypedListDefinition> _typedLists;
			private readonly HashSet<TypedViewDefinition> _typedViews;
			private readonly HashSet<SPCallDefinition> _spCalls;
			private readonly HashSet<ValueTypeDefinition> _valueTypes;
			private readonly HashSet<TvfCallDefinition> _tvfCalls;
			private readonly HashSet<RootDocumentDefinition> _rootDerivedElements;
			private readonly HashSet<DBCatalog> _catalogs;

			internal ElementSets(Generator source)
			{
				_entities = Copy(source.Entities);
				_typedLists = Copy(source.TypedLists);
				_typedViews = Copy(source.TypedViews);
				_spCalls = Copy(source.SPCalls);
				_valueTypes = Copy(source.ValueTypes);
				_tvfCalls = Copy(source.TvfCalls);
				_rootDerivedElements = Copy(source.RootDerivedElements);
				_catalogs = Copy(source.Catalogs);
			}

			internal void RestoreInto(Generator target)
			{
				target.Entities = _entities;
				target.TypedLists = _typedLists;
				target.TypedViews = _typedViews;
				target.SPCalls = _spCalls;
				target.ValueTypes = _valueTypes;
				target.TvfCalls = _tvfCalls;
				target.RootDerivedElements = _rootDerivedElements;
				target.Catalogs = _catalogs;
			}

			private static HashSet<T> Copy<T>(HashSet<T> toCopy)
			{
				return (toCopy == null) ? null : new HashSet<T>(toCopy);
			}
		}
		#endregion
	}
}
