using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Licensing;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Parallelization;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.EntityModel;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;


namespace SD.GalbeRa.ApplicationCore.Configuration
{
	/// <summary>
	/// Core state class. Manages application persistent state, for example the plugin stores. Only for a project / session
	/// the core state object is created, after that it's an ambient singleton class. This means that the restrictions for a singleton apply, as well as
	/// the way of instantiation
	/// </summary>
	public class CoreState
	{

		#region Class Member Declarations

		private ApplicationConfiguration _configurationSettings;
		private ApplicationConfiguration _configurationsCopyForPluginRun;
		private readonly DatabaseDriverStore _driverStore;
		private readonly PluginStore _pluginStore;
		private readonly ImporterStore _importerStore;
		private readonly TypeConverterStore _typeConverterStore;
		private readonly CodeGenerationMetaDataStore _codeGenerationMetaDataStore;
		private string _applicationStartupPath;
		private string _signedLicenseXml;
		private LicenseInfo _loadedLicenseInfo;
		private DateTime _nullDate;
		private readonly RealTimeWorkController _realTimeController;

		#endregion

		#region Constructors

		/// <summary>
		/// CTor
		/// </summary>
		public CoreState() : this(Guid.NewGuid())
		{ }


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="commandStackId">The command stack id.</param>
		public CoreState(Guid commandStackId)
		{
			_driverStore = new DatabaseDriverStore();
			_pluginStore = new PluginStore();
			_importerStore = new ImporterStore();
			_typeConverterStore = new TypeConverterStore();
			_codeGenerationMetaDataStore = new CodeGenerationMetaDataStore();
			this.CommandQueueStackId = commandStackId;
			_signedLicenseXml = string.Empty;
			_loadedLicenseInfo = null;
			_realTimeController = new RealTimeWorkController();
		}
		#endregion

		/// <summary>
		/// Initializes the specified application root folder, after which this core state is fully usuable for the given urser.
		/// </summary>
		/// <param name="applicationRootFolder">The application root folder.</param>
		/// <param name="messageReporterFunc">The message reporter func.</param>
		/// <param name="errorReporterFunc">The error reporter func.</param>
		/// <param name="noLicenseFoundReporterFunc">The no license found reporter func.</param>
		/// <exception cref="System.ArgumentNullException">applicationRootFolder</exception>
		public void Initialize(string applicationRootFolder, Action<string, string> messageReporterFunc, Action<string, string> errorReporterFunc,
							   Action<string, string> noLicenseFoundReporterFunc)
		{
			// Null and empty are both rejected with ArgumentNullException, since every later path
			// is combined with this folder.
			if(string.IsNullOrEmpty(applicationRootFolder))
			{
				throw new ArgumentNullException("applicationRootFolder");
			}
			_applicationStartupPath = applicationRootFolder;
			// The null date must be set before verification, which reads it.
			SetNullDate();
			LoadAndVerifyLicense(messageReporterFunc, errorReporterFunc, noLicenseFoundReporterFunc);
		}


		/// <summary>
		/// Gets all external type descriptors for all loaded plugins, drivers, importers, typeconverters and validators
		/// </summary>
		/// <returns></returns>
		public List<ExternalTypeDescriptor> GetExternalTypesAvailableInSystem()
		{
			var toReturn = new List<ExternalTypeDescriptor>();
			// Order of the result is drivers, importers, plugins, type converters, then framework
			// validators.
			toReturn.AddRange(_driverStore.GetExternalTypeDescriptorsForLoadedDrivers());
			toReturn.AddRange(_importerStore.GetExternalTypeDescriptorsForLoadedImporters());
			toReturn.AddRange(_pluginStore.GetExternalTypeDescriptorsForLoadedPlugins());
			toReturn.AddRange(_typeConverterStore.GetExternalTypeDescriptorsForLoadedTypeConverters());
			toReturn.AddRange(_codeGenerationMetaDataStore.GetExternalTypeDescriptorsForLoadedFrameworkValidators());
			return toReturn;
		}


		/// <summary>
		/// Loads the object which are to load from the FrameworkConfiguration.xml file and the ones not loaded from there, like
		/// e.g. plugins drivers and typeconverters
		/// </summary>
		/// <param name="waitInternal">if set to true a wait is done internally for the parallel task execution which loads the values. 
		/// if false, the tasks are returned. This is used when this call is called internal in the app. </param>
		public Task[] LoadObjectsAndConfigData(bool waitInternal = true)
		{
			// combine the root paths with the relative paths.
			DatabaseDriversRootFolder = Path.Combine(_applicationStartupPath, ConfigurationSettings.DatabaseDriversRootFolder);
			PluginsRootFolder = Path.Combine(_applicationStartupPath, ConfigurationSettings.PluginsRootFolder);
			TypeConvertersRootFolder = Path.Combine(_applicationStartupPath, ConfigurationSettings.TypeConvertersRootFolder);

			// load the driver definitions first, then instantiate the drivers.
			var driverStoreTask = ParallelWorkBrokerSingleton.QueueWorkOnBurstQueue(() => _driverStore.LoadDatabaseDriverDefinitions(this.DatabaseDriversRootFolder))
					.ContinueWith(t => _driverStore.LoadDriverInstances(), TaskContinuationOptions.AttachedToParent);

			// probe the plugins first, then the importers.
			var pluginStoreTask = ParallelWorkBrokerSingleton.QueueWorkOnBurstQueue(() => this._pluginStore.ProbePlugins(this.PluginsRootFolder))
					.ContinueWith(t => _importerStore.ProbeImporters(this.PluginsRootFolder), TaskContinuationOptions.AttachedToParent);

			var typeConverterTask = ParallelWorkBrokerSingleton.QueueWorkOnBurstQueue(() => _typeConverterStore.ProbeTypeConvertersAndTypeImports(this.TypeConvertersRootFolder, string.Empty));

			// Returns null when waiting internally; the caller gets the three tasks only when
			// waitInternal is false and must then wait on them and observe their exceptions
			// itself.
			Task[] toWaitFor = null;
			if(waitInternal)
			{
				// Waits for all three chains and reports their exceptions here.
				ApplicationUtils.WaitTasksAndReportExceptions(driverStoreTask, pluginStoreTask, typeConverterTask);
			}
			else
			{
				toWaitFor = new Task[] { driverStoreTask, pluginStoreTask, typeConverterTask };
			}

			return toWaitFor;
		}


		/// <summary>
		/// Loads the XSD schemas.
		/// </summary>
		/// <param name="preferences">The preferences.</param>
		public void LoadXsdSchemas(UserConfiguration preferences)
		{
			_codeGenerationMetaDataStore.LoadXsdFiles(ConfigurationSettings.XsdRootFolder, preferences.VsNetXsdFolder);
		}


		/// <summary>
		/// Refreshes the code generation meta data. 
		/// </summary>
		/// <param name="preferences">The preferences.</param>
		/// <param name="project">The project.</param>
		public void RefreshCodeGenerationMetaData(UserConfiguration preferences, Project project)
		{
			// A missing preferences or project object becomes empty strings for its extra task and
			// template folders.
			RefreshCodeGenerationMetaData(preferences != null ? preferences.AdditionalTasksFolder : string.Empty,
										  project != null ? project.AdditionalTasksFolderFullPath : string.Empty,
										  preferences != null ? preferences.AdditionalTemplatesFolder : string.Empty,
										  project != null ? project.AdditionalTemplatesFolderFullPath : string.Empty);
		}
		

		/// <summary>
		/// Refreshes the code generation meta data.
		/// </summary>
		/// <param name="additionalTasksFolderPreferences">The additional tasks folder preferences.</param>
		/// <param name="additionalTasksFolderProject">The additional tasks folder project.</param>
		/// <param name="additionalTemplatesFolderPreferences">The additional templates folder preferences.</param>
		/// <param name="additionalTemplatesFolderProject">The additional templates folder project.</param>
		public void RefreshCodeGenerationMetaData(string additionalTasksFolderPreferences, string additionalTasksFolderProject, string additionalTemplatesFolderPreferences, string additionalTemplatesFolderProject)
		{
			// The store is emptied first so a refresh never mixes old and new definitions.
			_codeGenerationMetaDataStore.Reset();

			// Loading metadata must not create undoable commands or raise command queue events;
			// the previous RaiseEvents value is restored afterwards rather than forced to true. The
			// restore and the end of the non-undoable period also run when loading throws.
			CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
			var eventStateSaved = CommandQueueManagerSingleton.GetInstance().RaiseEvents;
			CommandQueueManagerSingleton.GetInstance().RaiseEvents = false;
			try
			{

			// Frameworks are loaded before platforms, languages, settings, template groups,
			// bindings, ad-hoc templates, presets and tasks, each from the shared folder plus the
			// preference and project extra folders.
			_codeGenerationMetaDataStore.LoadFrameworkDefinitions(this.ConfigurationSettings.FrameworksRootFolder);
			_codeGenerationMetaDataStore.LoadPlatformDefinitions(ConfigurationSettings.FrameworksSharedFolder,
																 additionalTasksFolderPreferences,
																 additionalTasksFolderProject);
			_codeGenerationMetaDataStore.LoadLanguageDefinitions(ConfigurationSettings.FrameworksSharedFolder,
																 additionalTemplatesFolderPreferences,
																 additionalTemplatesFolderProject);
			_codeGenerationMetaDataStore.LoadFrameworksSettingDefinitions(ConfigurationSettings.FrameworksRootFolder, ConfigurationSettings.FrameworksSharedFolder,
																 additionalTemplatesFolderPreferences,
																 additionalTemplatesFolderProject);
			_codeGenerationMetaDataStore.LoadTemplateGroupDefinitions(ConfigurationSettings.FrameworksSharedFolder,
																 additionalTemplatesFolderPreferences,
																 additionalTemplatesFolderProject);
			_codeGenerationMetaDataStore.LoadTemplateBindingDefinitions(ConfigurationSettings.FrameworksSharedFolder,
																 additionalTemplatesFolderPreferences,
																 additionalTemplatesFolderProject);
			_codeGenerationMetaDataStore.LoadAdHocTemplateDefinitions(ConfigurationSettings.FrameworksSharedFolder,
																 additionalTemplatesFolderPreferences,
																 additionalTemplatesFolderProject);
			_codeGenerationMetaDataStore.LoadPresets(additionalTasksFolderPreferences, additionalTasksFolderProject);
			_codeGenerationMetaDataStore.LoadTasks(additionalTasksFolderPreferences, additionalTasksFolderProject);
			}
			finally
			{
				CommandQueueManagerSingleton.GetInstance().RaiseEvents = eventStateSaved;
				CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			}

			// Signals the end of loading only after the command queue state has been restored.
			_codeGenerationMetaDataStore.RefreshCompleted();
		}



		/// <summary>
		/// Resets all cached driver instances
		/// </summary>
		public void ResetAllLoadedDriverInstances()
		{
			_driverStore.ResetAllLoadedDriverInstances();
		}


		/// <summary>
		/// Retrieves the driver instance from the core state cache, if the driver definition is available.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="reset">if set to <c>true</c> [reset].</param>
		/// <returns>if available, the driver instance, otherwise null.</returns>
		public DBDriverBase GetDriverInstanceFromCache(string driverID, bool reset = false)
		{
			// Null when the driver ID is unknown; reset applies only to a found instance.
			var toReturn = _driverStore.GetValue(driverID);
			if((toReturn != null) && reset)
			{
				toReturn.Reset();
			}
			return toReturn;
		}



		/// <summary>
		/// Gets the driver configuration from cache.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns></returns>
		public DatabaseDriverConfiguration GetDriverConfigurationFromCache(string driverID)
		{
			return _driverStore.DatabaseDriverDefinitions.GetValue(driverID);
		}



		/// <summary>
		/// Gets all the task folders which are available with frameworks loaded and preferences loaded and project opened/created.
		/// </summary>
		/// <returns></returns>
		public List<string> GetAllReachableTaskFolders()
		{
			// add all tasks folders of all frameworks at first
			var toReturn = LoadedCodeGenerationMetaDataStore.Frameworks.Select(f => Path.Combine(f.DataFolder, "Tasks")).Distinct().ToList();
			// all frameworks are therefor also all platforms. Therefor we don't need preferences/project related tasks folders, as the project and the preferences
			// point to the same shared folder for platforms as we're doing now, to load all platforms. Though to not break upgraded projects of a custom framework setup,
			// we can also add the shared folder for platforms, which can hold the PReRequisite tasks.
			toReturn.Add(Path.Combine(this.ConfigurationSettings.FrameworksSharedFolder, "Tasks"));
			return toReturn;
		}



		/// <summary>
		/// Gets all the template folders which are available with frameworks loaded and preferences loaded and project opened/created.
		/// </summary>
		/// <returns></returns>
		public List<string> GetAllReachableTemplateFolders()
		{
			// add all templates folders of all frameworks at first
			var toReturn = LoadedCodeGenerationMetaDataStore.Frameworks.Select(f => Path.Combine(f.DataFolder, "Templates")).Distinct().ToList();
			// all frameworks are therefor also all platforms. Therefor we don't need preferences/project related templates folders, as the project and the preferences
			// point to the same shared folder for platforms as we're doing now, to load all platforms. Though to not break upgraded projects of a custom framework setup,
			// we can also add the shared templates folder for platforms.
			toReturn.Add(Path.Combine(this.ConfigurationSettings.FrameworksSharedFolder, "Templates"));
			return toReturn;
		}


		/// <summary>
		/// Attempts to reverify the stored signed licenseXML
		/// </summary>
		/// <param name="messageReporterFunc">The message reporter func.</param>
		/// <param name="errorReporterFunc">The error reporter func.</param>
		/// <param name="noLicenseFoundReporterFunc">The no license found reporter func.</param>
		/// <returns></returns>
		internal bool ReVerifyLicense(Action<string, string> messageReporterFunc, Action<string, string> errorReporterFunc, Action<string, string> noLicenseFoundReporterFunc)
		{
			// Replaces the loaded license info on every call; false means no valid license is held
			// afterwards.
			_loadedLicenseInfo = LicenseVerifier.Verify(_signedLicenseXml, messageReporterFunc, errorReporterFunc, noLicenseFoundReporterFunc, _nullDate);
			return (_loadedLicenseInfo != null);
		}


		/// <summary>
		/// Gets the time left description.
		/// </summary>
		/// <returns></returns>
		internal string GetTimeLeftDescription()
		{
			if(_loadedLicenseInfo.Expires)
			{
				// Whole days between the UTC expiration date and today's local date; a partial day
				// is truncated, so 2.9 days shows as 2, and a date already past gives a negative
				// number.
				return string.Format(" ({0} day(s) left in {1} period)", (_loadedLicenseInfo.ExpirationDateUTC - DateTime.Today).Days,
									 _loadedLicenseInfo.TypeOfLicense.ToString().ToLowerInvariant());
			}
			return string.Empty;
		}


		/// <summary>
		/// Determines whether [is trial license].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is trial license]; otherwise, <c>false</c>.
		/// </returns>
		internal bool IsTrialLicense()
		{
			return (_loadedLicenseInfo.TypeOfLicense == LicenseType.Trial);
		}

		/// <summary>
		/// Determines whether [is lite license].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is lite license]; otherwise, <c>false</c>.
		/// </returns>
		internal bool IsLiteLicense()
		{
			return (_loadedLicenseInfo.TypeOfLicense == LicenseType.Lite);
		}


		/// <summary>
		/// Optimizes the model if necessary, based on the license. Is applied to the toOptimize instance.
		/// </summary>
		/// <param name="toOptimize">The project to optimize.</param>
		internal void OptimizeModel(Project toOptimize)
		{
			// Assumes a license has been loaded; with _loadedLicenseInfo null this throws, as do
			// the other license queries below.
			switch(_loadedLicenseInfo.TypeOfLicense)
			{
				case LicenseType.Standard:
				case LicenseType.Professional:
				case LicenseType.Enterprise:
					break;
				default:
					if(toOptimize != null)
					{
						// For any license type other than Standard, Professional or Enterprise,
						// only the first 8 vertices in enumeration order are kept; with 11
						// entities, indices 8, 9 and 10 are removed. The removal list is built
						// first so the vertex collection is not changed while it is being read.
						if(toOptimize.EntityModel.VertexCount > 8)
						{
							var toRemove = new List<EntityDefinition>();
							var allEntites = toOptimize.EntityModel.Vertices.ToList();
							for(int i = 8; i < allEntites.Count; i++)
							{
								toRemove.Add(allEntites[i]);
							}
							foreach(var entity in toRemove)
							{
								toOptimize.RemoveEntityDefinition(entity);
							}
						}
					}
					break;
			}
		}


		/// <summary>
		/// Creates the configurations copy for plugin run.
		/// </summary>
		private void CreateConfigurationsCopyForPluginRun()
		{
			// this is done early so we don't' have to do this at the time the plugin is activated. That time it's too late: configuration objects are serialized and passed to the plugins in the first iterations, when they're created.
			_configurationsCopyForPluginRun = _configurationSettings.Clone();
		}


		/// <summary>
		/// Sets the null date, which is the last write time of the usage stats file, if present.
		/// </summary>
		private void SetNullDate()
		{
			// The null date is the last write time of the usage stats file in the roaming
			// application data folder, or DateTime.MinValue when that file is absent; it is passed
			// to every license verification. The folder is created here so the later write in
			// LoadAndVerifyLicense can assume it exists.
			var userDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalbeRa");
			if(!Directory.Exists(userDataPath))
			{
				Directory.CreateDirectory(userDataPath);
			}
			userDataPath = Path.Combine(userDataPath, ApplicationConstants.UsageStatsFileName);
			_nullDate = File.Exists(userDataPath) ? File.GetLastWriteTimeUtc(userDataPath) : DateTime.MinValue;
		}
		

		/// <summary>
		/// Loads the and verifies the license
		/// </summary>
		/// <param name="messageReporterFunc">The message reporter func.</param>
		/// <param name="errorReporterFunc">The error reporter func.</param>
		/// <param name="noLicenseFoundReporterFunc">The no license found reporter func.</param>
		private void LoadAndVerifyLicense(Action<string, string> messageReporterFunc, Action<string, string> errorReporterFunc, Action<string, string> noLicenseFoundReporterFunc)
		{
			string ownMyDocumentsFolder = ApplicationUtils.GetOwnMyDocumentsLocatedDataFolder();
			// Candidates come from the application folder and, when it resolves to a non-empty
			// path, the per-user documents data folder. Union removes exact duplicate paths only,
			// so the same file name in both folders yields two entries.
			var foundLicenseFiles = Directory.GetFiles(_applicationStartupPath, ApplicationConstants.LicenseFilename)
								.Union(string.IsNullOrEmpty(ownMyDocumentsFolder) ? new string[0] : Directory.GetFiles(ownMyDocumentsFolder, ApplicationConstants.LicenseFilename)).ToArray();

			// Both fields are cleared before any early return, so a failed load leaves
			// IsInitialized false and ReVerifyLicense verifies an empty string.
			_signedLicenseXml = string.Empty;
			_loadedLicenseInfo = null;
			if(foundLicenseFiles.Length == 0)
			{
				noLicenseFoundReporterFunc(@"No license files found. Please install your GalbeRa license file in the application's folder or in 'My Documents\GalbeRa' and restart GalbeRa.exe. If you downloaded the trial version, be sure to request a trial license. You can request one on the GalbeRa website or by clicking the 'Request Trial License' button below.",
										   @"No license file found");
				return;
			}
			// Only when no usage stats file exists, the last access time of the first found
			// license file becomes the null date, so verification always gets a real date rather
			// than DateTime.MinValue.
			if(_nullDate == DateTime.MinValue)
			{
				_nullDate = File.GetLastAccessTimeUtc(foundLicenseFiles[0]);
			}
			var licenseFileXml = new XmlDocument();
			// No XML resolver, so loading the license never fetches external DTDs or entities.
			licenseFileXml.XmlResolver = null;
			string fullPathOfLicenseFileToLoad = foundLicenseFiles[0];
			try
			{
				// Whitespace is preserved so OuterXml keeps the document text as loaded; the
				// signed content is verified from that string.
				licenseFileXml.PreserveWhitespace = true;
				// load from the root folder the first available one regardless of license type etc. 
				var groupedLicenses = foundLicenseFiles.ToMultiValueDictionary(f => Path.GetFileName(f));

				// take non-trial license files, first.
				var orderedLicenses = groupedLicenses.Keys.Where(f => !f.Contains("Trial_")).OrderByDescending(f => f);
				// now the trials
				var orderedTrialLicenses = groupedLicenses.Keys.Where(f => f.Contains("Trial_")).OrderByDescending(f => f);
				
				var fileToUse = orderedLicenses.Concat(orderedTrialLicenses).FirstOrDefault();
				if(!string.IsNullOrEmpty(fileToUse))
				{
					// When a name exists in both folders the first stored path is used, which is
					// the application folder because those entries come first in the union. Falls
					// back to the first found file if the lookup gives nothing.
					fullPathOfLicenseFileToLoad = groupedLicenses.GetValues(fileToUse, true).FirstOrDefault() ?? foundLicenseFiles[0];
				}
				licenseFileXml.Load(fullPathOfLicenseFileToLoad);
			}
			catch(XmlException xmlEx)
			{
				errorReporterFunc(string.Format(@"The license file '{0}' could not be loaded due to an XML error: " +
												Environment.NewLine + Environment.NewLine + "{1}" +
												Environment.NewLine + Environment.NewLine +
												"Application could not start.", fullPathOfLicenseFileToLoad, xmlEx.Message), @"Fatal error.");
				return;
			}
			catch(Exception ex)
			{
				errorReporterFunc(string.Format(@"The license file '{0}' could not be loaded due to the following error: " +
												Environment.NewLine + Environment.NewLine + "{1}" +
												Environment.NewLine + Environment.NewLine +
												"Application could not start.", fullPathOfLicenseFileToLoad, ex.Message), @"Fatal error.");
				return;
			}

			// An empty or whitespace-only document counts as fatal and stops before verification.
			_signedLicenseXml = licenseFileXml.OuterXml;
			if(_signedLicenseXml.Trim().Length <= 0)
			{
				errorReporterFunc(string.Format(@"The license file '{0}' is empty. Application could not start", fullPathOfLicenseFileToLoad), @"Fatal error");
				return;
			}

			_loadedLicenseInfo = LicenseVerifier.Verify(_signedLicenseXml, messageReporterFunc, errorReporterFunc, noLicenseFoundReporterFunc, _nullDate);
			// A failed verification touches the usage stats file, creating it with a single space
			// if missing. The next SetNullDate then reads this write time as the null date.
			if(_loadedLicenseInfo == null)
			{
				// Write usage stats.
				var userDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalbeRa");
				if(!Directory.Exists(userDataPath))
				{
					Directory.CreateDirectory(userDataPath);
				}
				userDataPath = Path.Combine(userDataPath, ApplicationConstants.UsageStatsFileName);
				if(File.Exists(userDataPath))
				{
					// DateTime.Now converted to UTC equals DateTime.UtcNow here; the file time is
					// stored in UTC to match GetLastWriteTimeUtc in SetNullDate.
					File.SetLastWriteTimeUtc(userDataPath, DateTime.Now.ToUniversalTime());
				}
				else
				{
					File.WriteAllText(userDataPath, " ");
				}
			}
		}


		/// <summary>
		/// Gets the model validator function based on the input license. 
		/// </summary>
		/// <returns></returns>
		internal Func<Project, bool> GetModelValidator()
		{
			Func<Project, bool> toReturn = null;
			switch(_loadedLicenseInfo.TypeOfLicense)
			{
				case LicenseType.Standard:
				case LicenseType.Professional:
				case LicenseType.Enterprise:
					// Full license types accept every project without inspecting it.
					toReturn = p => true;
					break;
				default:
					toReturn = p =>
					{
						bool toReturnSuccess = true;
						
						// Same limit as OptimizeModel: more than 8 entities makes validation fail
						// and dispatches one error message with a correction that navigates to the
						// buy-license location. 8 or fewer passes.
						if(p.EntityModel.Vertices.Count() > 8)
						{
							CorrectableMessage message = new ErrorMessage("Designer",
																		   true,
																		   "The designer is in 'LITE' mode, which means the entity model can contain a maximum of 8 entities. Your project has more than 8 entities. To unlock the full potential of GalbeRa and lift this restriction, please purchase a license.")
								.AddCorrection("Go to the 'Buy license' page on www.vendor.example", CorrectionManualLocationType.GoLocation, (Action)(() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new SourceLocationData(SourceLocationDataType.BuyLicense))), CorrectionActionType.None);

							MessageManagerSingleton.GetInstance().DispatchMessage(message);
							toReturnSuccess = false;
						}
						return toReturnSuccess;
					};
					break;
			}
			return toReturn;
		}



		#region Class Property Declarations

		/// <summary>
		/// Gets the configuration settings copy for plugin run.
		/// </summary>
		/// <value>The configuration settings copy for plugin run.</value>
		public ApplicationConfiguration ConfigurationSettingsCopyForPluginRun
		{
			get { return _configurationsCopyForPluginRun; }
		}


		/// <summary>
		/// Gets or sets the configuration settings.
		/// </summary>
		/// <value>The configuration settings.</value>
		public ApplicationConfiguration ConfigurationSettings
		{
			get { return _configurationSettings; }
			set
			{
				// Setting null makes the clone call throw a NullReferenceException.
				_configurationSettings = value;
				CreateConfigurationsCopyForPluginRun();
			}
		}


		/// <summary>
		/// Gets the loaded plugin store.
		/// </summary>
		/// <value>The loaded plugin store.</value>
		public PluginStore LoadedPluginStore
		{
			get { return _pluginStore; }
		}


		/// <summary>
		/// Gets the loaded importer store.
		/// </summary>
		/// <value>The loaded importer store.</value>
		public ImporterStore LoadedImporterStore
		{
			get { return _importerStore; }
		}


		/// <summary>
		/// Gets the loaded type converter store.
		/// </summary>
		/// <value>The loaded type converter store.</value>
		public TypeConverterStore LoadedTypeConverterStore
		{
			get { return _typeConverterStore; }
		}


		/// <summary>
		/// Gets the loaded driver store.
		/// </summary>
		/// <value>The loaded driver store.</value>
		public DatabaseDriverStore LoadedDriverStore
		{
			get { return _driverStore; }
		}


		/// <summary>
		/// Gets the loaded code generation meta data store.
		/// </summary>
		/// <value>The loaded code generation meta data store.</value>
		public CodeGenerationMetaDataStore LoadedCodeGenerationMetaDataStore
		{
			get { return _codeGenerationMetaDataStore; }
		}


		/// <summary>
		/// Gets the command queue stack id.
		/// </summary>
		/// <value>The command queue stack id.</value>
		public Guid CommandQueueStackId
		{
			get;
			private set;
		}


		/// <summary>
		/// Gets the application startup path.
		/// </summary>
		/// <value>The application startup path.</value>
		public string ApplicationStartupPath
		{
			get { return _applicationStartupPath; }
		}


		/// <summary>
		/// Gets the signed license XML.
		/// </summary>
		/// <value>The signed license XML.</value>
		public string SignedLicenseXml
		{
			get { return _signedLicenseXml; }
		}


		/// <summary>
		/// Gets the loaded license info.
		/// </summary>
		/// <value>The loaded license info.</value>
		internal LicenseInfo LoadedLicenseInfo
		{
			get { return _loadedLicenseInfo; }
		}


		/// <summary>
		/// Gets the real time controller.
		/// </summary>
		public RealTimeWorkController RealTimeController
		{
			get { return _realTimeController; }
		}


		/// <summary>
		/// Gets a value indicating whether this instance is initialized.
		/// </summary>
		/// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
		public bool IsInitialized
		{
			// Initialized needs a startup path, a verified license and non-empty license XML; any
			// failed license step leaves this false.
			get { return (!string.IsNullOrEmpty(_applicationStartupPath) && (_loadedLicenseInfo != null) && !string.IsNullOrEmpty(_signedLicenseXml)); }
		}
		

		/// <summary>
		/// Gets or sets a value indicating whether [started from VS net].
		/// </summary>
		/// <value><c>true</c> if [started from VS net]; otherwise, <c>false</c>.</value>
		public bool StartedFromVSNet
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the preferences retrieval func.
		/// </summary>
		/// <value>The preferences retrieval func.</value>
		public Func<UserConfiguration> PreferencesRetrievalFunc
		{
			get;
			set;
		}


		/// <summary>
		/// Gets the current preferences.
		/// </summary>
		/// <value>The current preferences.</value>
		public UserConfiguration CurrentPreferences
		{
			get
			{
				// Null when no retrieval function is set.
				return (this.PreferencesRetrievalFunc == null) ? null : this.PreferencesRetrievalFunc();
			}
		}


		/// <summary>
		/// Gets or sets the current project retrieval func.
		/// </summary>
		/// <value>The current project retrieval func.</value>
		public Func<Project> CurrentProjectRetrievalFunc
		{
			get;
			set;
		}


		/// <summary>
		/// Gets the current project.
		/// </summary>
		/// <value>The current project.</value>
		public Project CurrentProject
		{
			get
			{
				// Null when no retrieval function is set or when the function returns null.
				return (this.CurrentProjectRetrievalFunc != null) ? this.CurrentProjectRetrievalFunc() : null;
			}
		}


		/// <summary>
		/// Gets the absotule path to the database drivers root folder
		/// </summary>
		public string DatabaseDriversRootFolder
		{
			get; private set;
		}

		/// <summary>
		/// Gets the absotule path to the plugins root folder
		/// </summary>
		public string PluginsRootFolder
		{
			get; private set;
		}

		/// <summary>
		/// Gets the absotule path to the typeconverters root folder
		/// </summary>
		public string TypeConvertersRootFolder
		{
			get; private set;
		}

		#endregion

	}
}
