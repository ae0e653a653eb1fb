using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.GeneralDataStructures
{
	/// <summary>
	/// Class for all the code generation meta data stores
	/// </summary>
	public class CodeGenerationMetaDataStore
	{
		#region Events
		public event EventHandler ContentRefreshed;
		#endregion


		#region Class Member Declarations
		private PresetManager _presets;
		private TaskManager _tasks;
		private TemplateBindingsManager _templateBindings;
		private readonly Dictionary<string, Pair<string, string>> _languagesPerSupportedFileExtension;
		private readonly Dictionary<string, string> _xsdFileCache;
		#endregion


		#region Properties
		/// <summary>
		/// Gets the supported languages
		/// </summary>
		public KeyedCommandifiedList<Language, string> Languages { get; private set; }

		/// <summary>
		/// Gets the supported platforms
		/// </summary>
		public KeyedCommandifiedList<Platform, string> Platforms { get; private set; }

		/// <summary>
		/// Gets the template groups we have loaded and their description as the value part of the dictionary pair
		/// </summary>
		public Dictionary<string, string> TemplateGroups { get; private set; }

		/// <summary>
		/// Gets the supported frameworks
		/// </summary>
		public KeyedCommandifiedList<Framework, string> Frameworks { get; private set; }

		/// <summary>
		/// Gets the templates we have loaded
		/// </summary>
		public TemplateBindingsManager LoadedTemplateBindingsManager => _templateBindings;

		/// <summary>
		/// Gets the tasks we've loaded
		/// </summary>
		public TaskManager LoadedTaskManager => _tasks;

		/// <summary>
		/// Gets the presets we've loaded
		/// </summary>
		public PresetManager LoadedPresetManager => _presets;
		#endregion
		

		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		public CodeGenerationMetaDataStore()
		{
			// Reset creates the keyed lists, template group map and the three managers, so every
			// property is non-null before any Load method runs. It does not touch the xsd cache or
			// the extension map, which are created only here.
			Reset();
			_languagesPerSupportedFileExtension = new Dictionary<string, Pair<string, string>>();
			_xsdFileCache = new Dictionary<string, string>();

			// Dictionary.Add throws on a duplicate key, so this fill may run only once per
			// instance. That is why it sits in the constructor and not in Reset.
			FillLanguagesPerSupportedFileExtension();
		}
		#endregion


		#region Public methods
		/// <summary>
		/// Loads all Xsd files found within the folders specified, recursively
		/// </summary>
		/// <param name="xsdRootFolder"></param>
		/// <param name="vsNetXsdFolder"></param>
		public void LoadXsdFiles(string xsdRootFolder, string vsNetXsdFolder)
		{
			var foldersToProcess = new List<string>();
			foldersToProcess.Add(xsdRootFolder);
			foldersToProcess.Add(vsNetXsdFolder);
			
			var files = ApplicationUtils.GetFilesOfTypeFromFolders(foldersToProcess, "*.xsd");
			foreach(var filename in files)
			{
				try
				{
					using(var reader = new StreamReader(filename))
					{
						// Schemas without a target namespace can't be looked up by
						// GetXsdSchemaUri, so they are skipped. The continue leaves the using
						// block, so the reader is still disposed.
						var targetNamespace = System.Xml.Schema.XmlSchema.Read(reader, null).TargetNamespace;
						if(string.IsNullOrEmpty(targetNamespace))
						{
							continue;
						}
						// Add throws when a second file declares the same target namespace. The
						// catch below swallows that, so the first file found for a namespace is
						// the one kept, and unreadable files are skipped without notice.
						_xsdFileCache.Add(targetNamespace, filename);
						reader.Close();
					}
				}
				catch(Exception)
				{
					// ignore for now.
				}
			}
		}


		/// <summary>
		/// Loads all Framework files found within the folder specified, recursively
		/// </summary>
		/// <param name="frameworksRootFolder"></param>
		public void LoadFrameworkDefinitions(string frameworksRootFolder)
		{
			var foldersToProcess = new List<string>();
			foldersToProcess.Add(frameworksRootFolder);
			
			var files = ApplicationUtils.GetFilesOfTypeFromFolders(foldersToProcess, "*.framework");
			foreach(var filename in files)
			{
				try
				{
					var frameworkDefinitionDocument = new XmlDocument();
					frameworkDefinitionDocument.Load(filename);
					var manager = XmlUtils.GetNamespaceManager(frameworkDefinitionDocument);
					var frameworkDefinitionNode = frameworkDefinitionDocument.SelectSingleNode("/sd:framework", manager);
					if(frameworkDefinitionNode == null)
					{
						continue;
					}
					var framework = Framework.ParseFrameworkDefinitionNode(frameworkDefinitionNode);
					// Framework names must be unique. The first file found wins and later
					// duplicates are only reported, which can happen when an additional folder
					// overlaps the install folder.
					if(Frameworks.Any(x => x.Name == framework.Name))
					{
						MessageManagerSingleton.GetInstance().DispatchNormalMessage("CodeGenerationMetaDataStore", "Framework '{0}' in file '{1}' was already loaded from another location. Did you point Additional Tasks folders in preferences to the installation folder?", framework.Name, filename);
						continue;
					}
					// DataFolder in the file is taken as relative to the root folder. If it is
					// already absolute, Path.Combine returns it unchanged. Platform, template
					// group and language loading build their search folders from this value, so
					// frameworks must be loaded before them.
					framework.DataFolder = Path.Combine(frameworksRootFolder, framework.DataFolder);
					framework.LoadValidatorInstance();
					Frameworks.Add(framework);
				}
				catch(Exception ex)
				{
					// Any failure stops the whole load at this file, and files after it are not
					// read. The file name is added so the user can find the broken file.
					throw new ApplicationException($"The file '{filename}' couldn't be loaded due to an error: '{ex.Message}'", ex);
				}
			}
		}


		/// <summary>
		/// Loads all Framework setting files found within the folders specified, recursively
		/// </summary>
		/// <param name="frameworksRootFolder">the root folder containing frameworks</param>
		/// /// <param name="frameworksSharedFolder">the root folder containing frameworks</param>
		/// <param name="additionalTemplatesFolders">the folders additional templates are located</param>
		public void LoadFrameworksSettingDefinitions(string frameworksRootFolder, string frameworksSharedFolder, params string[] additionalTemplatesFolders)
		{
			var foldersToProcess = new List<string> { frameworksRootFolder, frameworksSharedFolder };
			foldersToProcess.AddRange(additionalTemplatesFolders);

			var files = ApplicationUtils.GetFilesOfTypeFromFolders(foldersToProcess, "*.frameworksettings");
			foreach(var filename in files)
			{
				try
				{
					var frameworkSettingsDefinitionDocument = new XmlDocument();
					frameworkSettingsDefinitionDocument.Load(filename);
					var manager = XmlUtils.GetNamespaceManager(frameworkSettingsDefinitionDocument);
					var frameworkSettingsDefinitionNode = frameworkSettingsDefinitionDocument.SelectSingleNode("/sd:frameworkSettings", manager);
					if(frameworkSettingsDefinitionNode == null)
					{
						continue;
					}
					Framework.ParseFrameworkSettingsNode(frameworkSettingsDefinitionNode, out var settingDefinitions,
						out var valueLists, out var supportedFrameworks);

					// A settings file with neither setting definitions nor value lists changes
					// nothing, so it is skipped.
					if(settingDefinitions.Count <= 0 && valueLists.Count <= 0)
					{
						continue;
					}
					
					IList<Framework> frameworksToProcess;
					// An empty supported-frameworks list means the settings apply to every
					// framework loaded so far. Frameworks must therefore be loaded before this
					// runs, or the settings are attached to nothing. Definitions are appended, so
					// two files with the same definitions add them twice.
					if(supportedFrameworks.Count <= 0)
					{
						frameworksToProcess = Frameworks;
					}
					else
					{
						frameworksToProcess = Frameworks.Where(f => supportedFrameworks.Contains(f.Name)).ToList();
					}

					foreach(var framework in frameworksToProcess)
					{
						framework.SettingDefinitions.AddRange(settingDefinitions);
						framework.ValueLists.AddRange(valueLists);
					}
				}
				catch(Exception ex)
				{
					throw new ApplicationException($"The file '{filename}' couldn't be loaded due to an error: '{ex.Message}'", ex);
				}
			}
		}


		/// <summary>
		/// Loads all Platform files found within the folders specified, recursively
		/// </summary>
		/// <param name="frameworksSharedFolder"></param>
		/// <param name="additionalTasksFolders"></param>
		public void LoadPlatformDefinitions(string frameworksSharedFolder, params string[] additionalTasksFolders)
		{
			// platform files are located in the 'Tasks' subfolder of the framework's root folder and a subfolder of the frameworksshared folder.
			var foldersToProcess = Frameworks.Select(f => Path.Combine(f.DataFolder, "Tasks")).ToList();
			foldersToProcess.Add(Path.Combine(frameworksSharedFolder, "Tasks"));
			foldersToProcess.AddRange(additionalTasksFolders);

			var files = ApplicationUtils.GetFilesOfTypeFromFolders(foldersToProcess, "*.platform");
			foreach(var filename in files)
			{
				try
				{
					var platformDefinitionDocument = new XmlDocument();
					platformDefinitionDocument.Load(filename);
					var manager = XmlUtils.GetNamespaceManager(platformDefinitionDocument);
					var platformDefinitionNode = platformDefinitionDocument.SelectSingleNode("/sd:platform", manager);
					if(platformDefinitionNode == null)
					{
						continue;
					}
					var platform = Platform.ParsePlatformDefinitionNode(platformDefinitionNode);
					// As with frameworks, the first platform with a given name wins, and later
					// ones are reported and skipped.
					if(Platforms.Any(x => x.Name == platform.Name))
					{
						// already loaded. Skip this one.
						MessageManagerSingleton.GetInstance().DispatchNormalMessage("CodeGenerationMetaDataStore", "Platform '{0}' in file '{1}' was already loaded from another location. Did you point Additional Tasks folders in preferences to the installation folder?", platform.Name, filename);
						continue;
					}
					Platforms.Add(platform);
				}
				catch(Exception ex)
				{
					throw new ApplicationException($"The file '{filename}' couldn't be loaded due to an error: '{ex.Message}'", ex);
				}
			}
		}


		/// <summary>
		/// Loads all TemplateGroup files found within the folders specified, recursively
		/// </summary>
		/// <param name="frameworksSharedFolder"></param>
		/// <param name="additionalTemplatesFolders"></param>
		public void LoadTemplateGroupDefinitions(string frameworksSharedFolder, params string[] additionalTemplatesFolders)
		{
			// TemplateGroup files are located in the 'Templates' subfolder of the framework's root folder and a subfolder of the frameworksShared folder.
			var foldersToProcess = Frameworks.Select(f => Path.Combine(f.DataFolder, "Templates")).ToList();
			foldersToProcess.Add(Path.Combine(frameworksSharedFolder, "Templates"));
			foldersToProcess.AddRange(additionalTemplatesFolders);

			var files = ApplicationUtils.GetFilesOfTypeFromFolders(foldersToProcess, "TemplateGroups.config");
			foreach(string filename in files)
			{
				try
				{
					var templateGroupsDocument = new XmlDocument();
					templateGroupsDocument.Load(filename);
					var manager = XmlUtils.GetNamespaceManager(templateGroupsDocument);
					var templateGroupNodes = templateGroupsDocument.SelectNodes("/sd:templateGroups/*", manager);
					if(templateGroupNodes != null)
					{
						foreach(XmlNode templateGroupDefinitionNode in templateGroupNodes)
						{
							var name = XmlUtils.GetAttributeValue(templateGroupDefinitionNode, "name");
							var description = XmlUtils.GetAttributeValue(templateGroupDefinitionNode, "description");
							// Groups without a name are ignored. A later file with the same group
							// name overwrites the description, so the last file wins here, unlike
							// frameworks and platforms.
							if(name.Length > 0)
							{
								TemplateGroups[name] = description;
							}
						}
					}
				}
				catch(Exception ex)
				{
					throw new ApplicationException($"The file '{filename}' couldn't be loaded due to an error: '{ex.Message}'", ex);
				}
			}
		}


		/// <summary>
		/// Loads all Template Binding files found within the folders specified, recursively. All templates are initially disabled.
		/// </summary>
		/// <param name="frameworksSharedFolder">the root folder containing frameworks</param>
		/// <param name="additionalTemplatesFolderConfig">the root folder containing additional templates in config folder, which are assigned to <b>All platforms</b></param>
		/// <param name="additionalTemplatesFolderProject">the root folder containing additional templates in project folder, which are assigned to <b>All platforms</b></param>
		public void LoadTemplateBindingDefinitions(string frameworksSharedFolder, string additionalTemplatesFolderConfig, string additionalTemplatesFolderProject)
		{
			// The platform names passed in are the ones already loaded, so platforms must be
			// loaded before the bindings.
			_templateBindings.LoadTemplateBindingsFiles(Frameworks, Path.Combine(frameworksSharedFolder, "Templates"), additionalTemplatesFolderConfig, additionalTemplatesFolderProject, Platforms.Select(p=>p.Name).ToList());
		}
		

		/// <summary>
		/// Loads all Ad Hoc templates definitions. They are loaded right after all templates binding definitions are loaded.
		/// </summary>
		/// <param name="frameworksSharedFolder"></param>
		/// <param name="additionalTemplatesFolderConfig"></param>
		/// <param name="additionalTemplatesFolderProject"></param>
		public void LoadAdHocTemplateDefinitions(string frameworksSharedFolder, string additionalTemplatesFolderConfig, string additionalTemplatesFolderProject)
		{
			_templateBindings.LoadAdHocTemplateFiles(frameworksSharedFolder, additionalTemplatesFolderConfig, additionalTemplatesFolderProject);
		}


		/// <summary>
		/// Loads all Language files found within the folders specified, recursively
		/// </summary>
		/// <param name="frameworksSharedFolder"></param>
		/// <param name="additionalTemplatesFolders"></param>
		public void LoadLanguageDefinitions(string frameworksSharedFolder, params string[] additionalTemplatesFolders)
		{
			// language files are located in the 'Templates' subfolder of the framework's root folder and a subfolder of the frameworksShared folder.
			var foldersToProcess = Frameworks.Select(f => Path.Combine(f.DataFolder, "Templates")).ToList();
			foldersToProcess.Add(Path.Combine(frameworksSharedFolder, "Templates"));
			foldersToProcess.AddRange(additionalTemplatesFolders);

			var files = ApplicationUtils.GetFilesOfTypeFromFolders(foldersToProcess, "*.language");
			foreach(var filename in files)
			{
				try
				{
					var languageDefinitionDocument = new XmlDocument();
					languageDefinitionDocument.Load(filename);
					// An empty document has no root element, and it is skipped rather than treated
					// as an error.
					if(languageDefinitionDocument.DocumentElement == null)
					{
						continue;
					}
                    var manager = XmlUtils.GetNamespaceManager(languageDefinitionDocument);
                    var languageDefinitionNode = languageDefinitionDocument.SelectSingleNode("/sd:language", manager);
					if(languageDefinitionNode == null)
					{
						continue;
					}
					var language = Language.ParseLanguageDefinitionNode(languageDefinitionNode);
					Languages.Add(language);
				}
				catch(Exception ex)
				{
					throw new ApplicationException($"The file '{filename}' couldn't be loaded due to an error: '{ex.Message}'", ex);
				}
			}
		}


		/// <summary>
		/// Loads the presets.
		/// </summary>
		/// <param name="additionalTasksFoldersToProcess">The tasks folders to process.</param>
		public void LoadPresets(params string[] additionalTasksFoldersToProcess)
		{
			// A new manager is created on every call, so presets loaded earlier are discarded
			// instead of merged.
			_presets = new PresetManager();
			_presets.LoadPresetFiles(additionalTasksFoldersToProcess);
		}


		/// <summary>
		/// Loads the tasks.
		/// </summary>
		/// <param name="additionalTasksFoldersToProcess">The tasks folders to process.</param>
		public void LoadTasks(params string[] additionalTasksFoldersToProcess)
		{
			// A new manager is created on every call, so tasks loaded earlier are discarded.
			_tasks = new TaskManager();
			_tasks.LoadTasksFiles(additionalTasksFoldersToProcess);
		}


		/// <summary>
		/// Reloads one preset file at the path specified.
		/// </summary>
		/// <param name="presetFilename">The preset filename.</param>
		public void ReloadPresetFile(string presetFilename)
		{
			// Before any preset manager exists there is nothing to reload into, and no refresh
			// event is raised.
			if(_presets == null)
			{
				return;
			}
			_presets.LoadPresetFile(presetFilename);
			// Listeners are told only after the preset file has been loaded.
			RefreshCompleted();
		}


		/// <summary>
		/// Gets the system type converters for the framework specified.
		/// </summary>
		/// <param name="targetFrameworkName">Name of the target framework.</param>
		/// <param name="additionalTypeConverters">The additional type converters.</param>
		/// <returns>Dictionary with 'TypeDescriptor' objects describing the type converter types, with as the value part the specific overload of the framework-supported type to use. Is empty if the target framework is not found.</returns>
		public Dictionary<TypeConverterDefinition, string> GetSystemTypeConvertersForFramework(string targetFrameworkName, TypeConverterStore additionalTypeConverters)
		{
			var framework = Frameworks.FindFirstByKey(targetFrameworkName);
			// An unknown framework name gives an empty dictionary rather than null.
			return framework != null ? framework.GetSystemTypeConverters(additionalTypeConverters) : new Dictionary<TypeConverterDefinition, string>();
		}


		/// <summary>
		/// Returns the most likely language for the filename specified. If not found, an empty language and empty platform are returned. 
		/// </summary>
		/// <param name="fileExtension">The file extension.</param>
		/// <returns>a pair with language name and platform, when found, otherwise a pair of two empty strings</returns>
		/// <remarks>Uses the internally constructed list of known language and platforms per supported filetype</remarks>
		public Pair<string, string> GetLanguagesForFileExtension(string fileExtension)
		{
			// The default dictionary comparer is case-sensitive, so keys must be passed lower case
			// with the leading dot, such as ".cs", to match the entries added at construction.
			return _languagesPerSupportedFileExtension.GetValue(fileExtension);
		}


		/// <summary>
		/// Gets the filename for a specific xsd.
		/// </summary>
		/// <param name="targetNamespace">The target namespace.</param>
		/// <returns>filename if the Xsd is found, otherwise empty string</returns>
		public string GetXsdSchemaUri(string targetNamespace)
		{
			// An unknown namespace gives an empty string rather than null.
			return _xsdFileCache.GetValue(targetNamespace) ?? string.Empty;
		}


		/// <summary>
		/// Gets a list of template bindings specified using the binding names passed in
		/// </summary>
		/// <param name="bindingNames">The binding names selected by the user. These names have to match the binding definition names.</param>
		/// <returns>List of template bindings specified, or an empty list if no binding was found</returns>
		public List<TemplateBindings> GetTemplateBindings(IEnumerable<string> bindingNames)
		{
			// Names with no known binding are dropped without error. The remaining bindings keep
			// the order of the names passed in.
			return bindingNames.Select(name => LoadedTemplateBindingsManager.KnownTemplateBindings.GetValue(name)).Where(toAdd=>toAdd != null).ToList();
		}


		/// <summary>
		/// Gets the frameworks which are able to generate code of the given model type.
		/// </summary>
		/// <param name="modelType">The model type.</param>
		/// <param name="includeLegacyFrameworks">Whether to include the legacy frameworks</param>
		/// <returns>list of frameworks which can generate code for the given model type</returns>
		public List<Framework> GetAllFrameworksForModelType(FrameworkUsingModelType modelType, bool includeLegacyFrameworks = true)
		{
			// When includeLegacyFrameworks is true every matching framework is returned, and when
			// it is false only the non-legacy ones are. HasFlag means the framework's model types
			// must include every flag set in modelType.
			return Frameworks.Where(f =>f.UsedByModelType.HasFlag(modelType) && ((!includeLegacyFrameworks && !f.IsLegacy) || includeLegacyFrameworks)).ToList();
		}


		/// <summary>
		/// Updates the code generation cycle preferences for one of the outputs selected, which is pair of language-platform,
		/// the target framework and the router selected. Used to prepare the code gen cycle settings for the output which is
		/// passed in.
		/// </summary>
		/// <param name="toUpdate">To update.</param>
		/// <param name="rootNamespace">The root namespace suggested.</param>
		/// <param name="projectName">Name of the project.</param>
		/// <param name="targetFrameworkName">Name of the target framework.</param>
		public void UpdateCodeGenerationCyclePreferencesForOutput(CodeGenerationCyclePreferences toUpdate, string rootNamespace, string projectName, string targetFrameworkName)
		{
			// Only source-code outputs are updated, and only when the framework actually changes.
			// Otherwise the preferences are left as they are.
			if(!string.IsNullOrEmpty(targetFrameworkName) && (toUpdate.FrameworkName != targetFrameworkName) && (toUpdate.OutputType == CodeGenerationCycleOutputType.SourceCode))
			{
				SetFrameworkDataInCodeGenerationCyclePreferences(toUpdate, targetFrameworkName);
			}
		}


		#endregion

		#region internal helper methods
		/// <summary>
		/// Checks if the settings stored in the CodeGenerationCyclePreferences passed in are still valid. 
		/// </summary>
		/// <param name="toCheck">To check.</param>
		/// <returns>true if the settings found are still valid, false if not</returns>
		/// <remarks>this check is also important to see if an upgrade of PLLGenPro has deleted a template group or something, in
		/// which case the preferences can't be used as-is, but have to be changed.</remarks>
		internal bool CheckCyclePreferencesValidity(CodeGenerationCyclePreferences toCheck)
		{
			bool isSane = true;
			// now check if the fields used still point to existing instances. 
			isSane &= (Languages.ContainsKey(toCheck.LanguageName) & Frameworks.ContainsKey(toCheck.FrameworkName) & Platforms.ContainsKey(toCheck.PlatformName) & TemplateGroups.ContainsKey(toCheck.TemplateGroup));

			var presets = LoadedPresetManager.GetPresetsWithFilter(toCheck.PlatformName, toCheck.TemplateGroup, toCheck.FrameworkName, false, false);
			// The stored preset must still be one of the presets matching the stored platform,
			// template group and framework.
			isSane &= presets.Any() && presets.Any(p => p.Name == toCheck.PresetName);
			
			return isSane;
		}

			/// <summary>
			/// Creates a new initialized code gen cycle preferences instance for the output type specified.
			/// </summary>
			/// <param name="outputType">Type of the output.</param>
			/// <param name="rootNamespace">The root namespace suggested.</param>
			/// <param name="containerName">Name of the container, used if no root namespace is specified.</param>
			/// <param name="targetFrameworkName">Name of the target framework.</param>
			/// <returns>
			/// initialized code generation cycle preferences instance
			/// </returns>
			internal CodeGenerationCyclePreferences CreateNewInitializedCodeGenerationCyclePreferences(CodeGenerationCycleOutputType outputType, string rootNamespace, string containerName, string targetFrameworkName)
		{
			var toReturn = new CodeGenerationCyclePreferences();
			toReturn.OutputType = outputType;
			var appConfiguration = CoreStateSingleton.GetInstance().ConfigurationSettings;
			// Output types other than the three handled here get only OutputType set.
			switch(outputType)
			{
				case CodeGenerationCycleOutputType.CreateDDLSQL:
				case CodeGenerationCycleOutputType.UpdateDDLSQL:
					// fill the fields in with settings enough for the DDL generation to occur out of the box. 
					toReturn.LanguageName = appConfiguration.DDLSQLLanguageName;
					toReturn.PlatformName = appConfiguration.DDLSQLPlatformName;
					toReturn.TemplateGroup = outputType == CodeGenerationCycleOutputType.CreateDDLSQL ? appConfiguration.CreateDDLSQLTemplateGroup : appConfiguration.UpdateDDLSQLTemplateGroup;
					// first framework found which supports doing DDL stuff...
					var firstDDLFramework = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.GetAllFrameworksForModelType(FrameworkUsingModelType.RelationalModel).FirstOrDefault();
					if(firstDDLFramework != null)
					{
						toReturn.FrameworkName = firstDDLFramework.Name;
					}
					// Without an open project, or when the project gives no folder, a relative
					// default folder is used.
					toReturn.DestinationRootFolder = CoreStateSingleton.GetInstance().CurrentProject?.Properties.DefaultDDLSQLScriptDestinationFolder ?? @".\DDLSQLScripts";
					// This must run after language, platform, template group and framework are
					// set, because it filters presets and bindings by them.
					SelectDefaultPreset(toReturn);
					break;
				case CodeGenerationCycleOutputType.SourceCode:
					SetFrameworkDataInCodeGenerationCyclePreferences(toReturn, targetFrameworkName);
					toReturn.RootNamespace = rootNamespace;
					toReturn.DestinationRootFolder = CoreStateSingleton.GetInstance().CurrentProject?.Properties.DefaultSourceCodeDestinationFolder ?? @".\Code";
					// When no root namespace is given, either null or empty, the container name is
					// used instead.
					if(string.IsNullOrEmpty(toReturn.RootNamespace))
					{
						toReturn.RootNamespace = containerName;
					}
					break;
			}
			
			return toReturn;
		}


		/// <summary>
		/// Resets the store to its initial state.
		/// </summary>
		internal void Reset()
		{
			// Replaces every collection and manager. The xsd cache and extension map survive, and
			// so do ContentRefreshed subscribers.
			Languages = new KeyedCommandifiedList<Language, string>(l=>l.Name, "Name");
			Platforms = new KeyedCommandifiedList<Platform, string>(p=>p.Name, "Name");
			TemplateGroups = new Dictionary<string, string>();
			Frameworks = new KeyedCommandifiedList<Framework, string>(f=>f.Name, "Name");
			_presets = new PresetManager();
			_tasks = new TaskManager();
			_templateBindings = new TemplateBindingsManager();
		}


		/// <summary>
		/// Raises the refresh completed event.
		/// </summary>
		internal void RefreshCompleted()
		{
			ContentRefreshed.RaiseEvent(this);
		}


		/// <summary>
		/// Gets the type of the external type descriptors for loaded type converters.
		/// </summary>
		/// <returns></returns>
		internal IEnumerable<ExternalTypeDescriptor> GetExternalTypeDescriptorsForLoadedFrameworkValidators()
		{
			// Distinct keeps one descriptor per validator type, even when several frameworks share
			// the same validator type.
			var frameworkValidators = Frameworks.Where(f => f.ValidatorInstance != null).Select(f => f.ValidatorInstance.GetType()).Distinct();
			return frameworkValidators.Select(t => new ExternalTypeDescriptor("Framework validator", t));
		}

		#endregion

		#region private helper methods
		/// <summary>
		/// Sets the framework data in code generation cycle preferences for the target framework specified.
		/// </summary>
		/// <param name="toUpdate">To update.</param>
		/// <param name="targetFrameworkName">Name of the target framework.</param>
		private void SetFrameworkDataInCodeGenerationCyclePreferences(CodeGenerationCyclePreferences toUpdate, string targetFrameworkName)
		{
			var loadedMetaData = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore;
			// Without a framework name the preferences are left untouched.
			if(string.IsNullOrEmpty(targetFrameworkName))
			{
				return;
			}

			// Pick the default platform supported by the targeted framework as the default platform. 
			var currentFramework = loadedMetaData.Frameworks.FindFirstByKey(targetFrameworkName);
			var supportedPlatforms = loadedMetaData.Platforms.Where(p => currentFramework.SupportedPlatforms.Contains(p.Name)).ToList();
			toUpdate.FrameworkName = targetFrameworkName;
			// The platform marked as default wins. Otherwise the first supported platform in load
			// order is used, and if there is none, nothing beyond FrameworkName is set.
			var platform = supportedPlatforms.FirstOrDefault(p => p.IsDefault) ?? supportedPlatforms.FirstOrDefault();
			if(platform != null)
			{
				toUpdate.PlatformName = platform.Name;
				
				// take most likely preset based on targeted platform and framework
				var presetsForPlatforms = LoadedPresetManager.ElementsPerPlatform.GetValues(platform.Name, true);
				// The preset must be listed for both the framework and the platform. The first
				// match in the framework's list is taken.
				var preset = LoadedPresetManager.ElementsPerFramework.GetValues(targetFrameworkName, true).Intersect(presetsForPlatforms).FirstOrDefault();
				if(preset != null)
				{
					toUpdate.PresetName = preset.Name;
					toUpdate.TemplateGroup = preset.SupportedTemplateGroups.FirstOrDefault() ?? string.Empty;

					// now take the first-best template binding and use the language found in there.
					var bindings = LoadedTemplateBindingsManager.GetTemplateBindingsWithFilter(string.Empty, platform.Name, null, targetFrameworkName);
					if(bindings.Any())
					{
						toUpdate.LanguageName = bindings[0].SupportedLanguages.FirstOrDefault() ?? string.Empty;
						// The names are appended, so bindings already in the preferences stay. A
						// repeated framework change adds to the list rather than replacing it.
						toUpdate.TemplateBindings.AddRange(bindings.Select(b => b.Name));
					}
				}
			}
		}


		/// <summary>
		/// Selects the default preset based on the platform and template group at the given route. 
		/// </summary>
		/// <param name="toUpdate">To update.</param>
		private void SelectDefaultPreset(CodeGenerationCyclePreferences toUpdate)
		{
			// The first preset matching platform, template group and framework is chosen. If none
			// matches, the preset and bindings are left unset.
			var presets = LoadedPresetManager.GetPresetsWithFilter(toUpdate.PlatformName, toUpdate.TemplateGroup, toUpdate.FrameworkName, false, false);
			var preset = presets.FirstOrDefault();
			if(preset != null)
			{
				toUpdate.PresetName = preset.Name;
				var bindings = LoadedTemplateBindingsManager.GetTemplateBindingsWithFilter(toUpdate.LanguageName, toUpdate.PlatformName, null, toUpdate.FrameworkName);
				if(bindings.Any())
				{
					// The names are appended to any bindings already present.
					toUpdate.TemplateBindings.AddRange(bindings.Select(b => b.Name));
				}
			}
		}


		/// <summary>
		/// Fills the languages per supported file extension member.
		/// </summary>
		private void FillLanguagesPerSupportedFileExtension()
		{
			// The second value is the platform. It is left empty for most extensions, which have a
			// language but no platform.
			_languagesPerSupportedFileExtension.Add(".template", new Pair<string, string>("C#", "TDL"));
			_languagesPerSupportedFileExtension.Add(".csproj", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".config", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".dbml", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".edmx", new Pair<string, string>("XML", string.Empty));
			
			_languagesPerSupportedFileExtension.Add(".framework", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".frameworksettings", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".language", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".platform", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".preset", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".tasks", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".templatebindings", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".adhoctemplates", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".vbproj", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".xaml", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".xml", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".xsd", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".xslt", new Pair<string, string>("XML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".typeimports", new Pair<string, string>("XML", string.Empty));
			
			_languagesPerSupportedFileExtension.Add(".cs", new Pair<string, string>("C#", string.Empty));
			_languagesPerSupportedFileExtension.Add(".lpt", new Pair<string, string>("C#", "C#"));
			_languagesPerSupportedFileExtension.Add(".vb", new Pair<string, string>("VB.NET", string.Empty));

			_languagesPerSupportedFileExtension.Add(".txt", new Pair<string, string>("Plain Text", string.Empty));

			_languagesPerSupportedFileExtension.Add(".asa", new Pair<string, string>("HTML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".asax", new Pair<string, string>("HTML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".asp", new Pair<string, string>("HTML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".ascx", new Pair<string, string>("HTML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".ashx", new Pair<string, string>("HTML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".aspx", new Pair<string, string>("HTML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".html", new Pair<string, string>("HTML", string.Empty));
			_languagesPerSupportedFileExtension.Add(".htm", new Pair<string, string>("HTML", string.Empty));

			_languagesPerSupportedFileExtension.Add(".sql", new Pair<string, string>("SQL", string.Empty));
		}
		#endregion
	}
}
