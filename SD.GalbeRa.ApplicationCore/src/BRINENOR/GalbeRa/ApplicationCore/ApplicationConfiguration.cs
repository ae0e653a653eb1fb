using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using BRINENOR.GalbeRa.ApplicationCore.Tasks;
using BRINENOR.GalbeRa.ApplicationCore.Templates;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Reads the configuration file with configuration information for the entire application and holds the settings so they are available
	/// throughout the application. Some settings can be changed from within the code.
	/// </summary>
	[Serializable()]
	public class ApplicationConfiguration
	{
		private Hashtable _databaseDriverDefinitions;
		private Hashtable _plugins;
		private Hashtable _typeConverters;

		private string _databaseDriversRootFolder;
		private string _taskPerformersRootFolder;
		private string _fullPathTaskPerformersRootFolder;
		private string _pluginsRootFolder;
		private string _additionalTemplatesFolder;
		private string _typeConvertersRootFolder;
		private string _tasksRootFolder;
		private string _templatesRootFolder;
		
		/// <summary>CTor. Reads the settings from the application's configuration file and sets it internally. Furthermore loads
		/// the driver definitions for the available drivers, the plugins and the typeconverters.</summary>
		public ApplicationConfiguration()
		{
			_databaseDriverDefinitions = new Hashtable();
			_plugins = new Hashtable();
			_typeConverters = new Hashtable();

			AppSettingsReader settingsReader = new AppSettingsReader();
			// GetValue throws InvalidOperationException when a key is absent, so all seven keys
			// must be present in the configuration file. An empty value is allowed and is tested
			// for further on.
			_databaseDriversRootFolder = settingsReader.GetValue("databaseDriversRootFolder", typeof(string)).ToString();
			_taskPerformersRootFolder = settingsReader.GetValue("taskPerformersRootFolder", typeof(string)).ToString();
			_pluginsRootFolder = settingsReader.GetValue("pluginsRootFolder", typeof(string)).ToString();
			_additionalTemplatesFolder = settingsReader.GetValue("additionalTemplatesFolder", typeof(string)).ToString();
			// Path.Combine returns the second part unchanged when it is rooted. For example, a
			// startup path of C:\App with "TaskPerformers" gives C:\App\TaskPerformers, while
			// "D:\TP" stays D:\TP.
			_fullPathTaskPerformersRootFolder = Path.Combine(Application.StartupPath, _taskPerformersRootFolder);
			_typeConvertersRootFolder = settingsReader.GetValue("typeConvertersRootFolder", typeof(string)).ToString();
			_tasksRootFolder = settingsReader.GetValue("tasksRootFolder", typeof(string)).ToString();
			_templatesRootFolder = settingsReader.GetValue("templatesRootFolder", typeof(string)).ToString();

			// load the databasedriverdefinitions
			LoadDatabaseDriverDefinitions();
			// probe for plugins
			ProbePlugins();
			// probe for typeconverters
			ProbeTypeConverters();
		}


		/// <summary>
		/// Loads the platform definitions.
		/// </summary>
		/// <param name="tasksRootFolder">Root folder to find task definitions in</param>
		/// <param name="additionalTasksFolder">Additional folder to find user project specific task definitions in</param>
		/// <returns>A list of platform definitions located in the given folder, indexed on name.</returns>
		/// <exception cref="ApplicationException">Thrown when a definition file couldn't be loaded.</exception>
		public static Dictionary<string, Platform> LoadPlatformDefinitions(string tasksRootFolder, string additionalTasksFolder)
		{
			Dictionary<string, Platform> platformsToReturn = new Dictionary<string, Platform>();
			List<string> definitionFilesToProcess = new List<string>();
			// This call is outside the try block. A missing root folder surfaces as a raw
			// DirectoryNotFoundException rather than an ApplicationException.
			string[] platformDefinitionFiles = Directory.GetFiles(tasksRootFolder, "*.platform");
			definitionFilesToProcess.AddRange(platformDefinitionFiles);

			// An empty string means there is no additional folder. A null argument throws
			// NullReferenceException on Length.
			if((additionalTasksFolder.Length > 0) && (Directory.Exists(additionalTasksFolder)))
			{
				platformDefinitionFiles = Directory.GetFiles(additionalTasksFolder, "*.platform");
				definitionFilesToProcess.AddRange(platformDefinitionFiles);
			}
			
			foreach(string file in definitionFilesToProcess)
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, DTDs and external entities referenced by the file are not
					// fetched.
					doc.XmlResolver = null;
					doc.Load(file);
					XmlNamespaceManager nsManager = GeneralUtils.GetNamespaceManager(doc);
					XmlNode definitionNode = doc.SelectSingleNode("/sd:platform", nsManager);
					// Files whose root is not sd:platform are ignored rather than reported.
					if(definitionNode == null)
					{
						continue;
					}
					Platform p = Platform.ParsePlatformDefinitionNode(definitionNode);
					// Platforms are keyed on their parsed name, so a file read later replaces one
					// of the same name. Files in the additional folder are read after the root
					// folder, so they override root definitions.
					platformsToReturn[p.Name] = p;
				}
				catch(Exception ex)
				{
					// The first failing file aborts the whole load, and no partial result is
					// returned.
					throw new ApplicationException(string.Format("The file '{0}' couldn't be loaded due to an error: '{1}'", file, ex.Message), ex);
				}
			}
			return platformsToReturn;
		}


		/// <summary>
		/// Loads the template group definitions.
		/// </summary>
		/// <param name="templatesRootFolder">Root folder to find template definitions in</param>
		/// <param name="additionalTemplatesFolderConfig">Root folder to find additional template definitions in as specified by the global configuration file</param>
		/// <param name="additionalTemplatesFolderProject">Root folder to find additional template definitions in as specified by the project file</param>
		/// <returns>A list of template group definitions located in the given folder, indexed on name.</returns>
		/// <exception cref="ApplicationException">Thrown when a definition file couldn't be loaded.</exception>
		public static Dictionary<string, string> LoadTemplateGroupDefinitions(string templatesRootFolder, 
															string additionalTemplatesFolderConfig, string additionalTemplatesFolderProject)
		{
			Dictionary<string, string> groupsToReturn = new Dictionary<string, string>();
			List<string> definitionFilesToProcess = new List<string>();
			// Only a file named exactly templategroups.config is read in each folder. If none
			// exists in any folder, an empty dictionary is returned.
			string toProcess = Path.Combine(templatesRootFolder, "templategroups.config");
			if(File.Exists(toProcess))
			{
				definitionFilesToProcess.Add(toProcess);
			}

			if((additionalTemplatesFolderConfig.Length > 0) && (Directory.Exists(additionalTemplatesFolderConfig)))
			{
				toProcess = Path.Combine(additionalTemplatesFolderConfig, "templategroups.config");
				if(File.Exists(toProcess))
				{
					definitionFilesToProcess.Add(toProcess);
				}
			}

			if((additionalTemplatesFolderProject.Length > 0) && (Directory.Exists(additionalTemplatesFolderProject)))
			{
				toProcess = Path.Combine(additionalTemplatesFolderProject, "templategroups.config");
				if(File.Exists(toProcess))
				{
					definitionFilesToProcess.Add(toProcess);
				}
			}
			
			foreach(string file in definitionFilesToProcess)
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.Load(file);
					XmlNamespaceManager nsManager = GeneralUtils.GetNamespaceManager(doc);
					// Every child element of the root counts as a group, whatever its element
					// name.
					XmlNodeList removeNodes = doc.SelectNodes("/sd:templateGroups/*", nsManager);
					foreach(XmlNode removeNode in removeNodes)
					{
						string nameAttributeValue = GeneralUtils.GetAttributeValue(removeNode, "name");
						string descriptionAttributeValue = GeneralUtils.GetAttributeValue(removeNode, "description");
						if(nameAttributeValue.Length > 0)
						{
							// Later files win on a duplicate group name. The order is root, then
							// the global config folder, then the project folder, so a project
							// definition overrides both. Elements without a name attribute are
							// skipped.
							groupsToReturn[nameAttributeValue] = descriptionAttributeValue;
						}
					}
				}
				catch(Exception ex)
				{
					throw new ApplicationException(string.Format("The file '{0}' couldn't be loaded due to an error: '{1}'", file, ex.Message), ex);
				}
			}
			return groupsToReturn;
		}


		/// <summary>
		/// Loads the language definitions.
		/// </summary>
		/// <param name="templatesRootFolder">Root folder to find template definitions in</param>
		/// <param name="additionalTemplatesFolderConfig">Root folder to find additional template definitions in as specified by the global configuration file</param>
		/// <param name="additionalTemplatesFolderProject">Root folder to find additional template definitions in as specified by the project file</param>
		/// <returns>A list of language definitions located in the given folder, indexed on name.</returns>
		/// <exception cref="ApplicationException">Thrown when a definition file couldn't be loaded.</exception>
		public static Dictionary<string, Language> LoadLanguageDefinitions(string templatesRootFolder, string additionalTemplatesFolderConfig, string additionalTemplatesFolderProject)
		{
			Dictionary<string, Language> languagesToReturn = new Dictionary<string, Language>();
			List<string> definitionFilesToProcess = new List<string>();
			string[] platformDefinitionFiles = Directory.GetFiles(templatesRootFolder, "*.language");
			definitionFilesToProcess.AddRange(platformDefinitionFiles);

			if((additionalTemplatesFolderConfig.Length > 0) && (Directory.Exists(additionalTemplatesFolderConfig)))
			{
				platformDefinitionFiles = Directory.GetFiles(additionalTemplatesFolderConfig, "*.language");
				definitionFilesToProcess.AddRange(platformDefinitionFiles);
			}

			if((additionalTemplatesFolderProject.Length > 0) && (Directory.Exists(additionalTemplatesFolderProject)))
			{
				platformDefinitionFiles = Directory.GetFiles(additionalTemplatesFolderProject, "*.language");
				definitionFilesToProcess.AddRange(platformDefinitionFiles);
			}

			foreach(string file in definitionFilesToProcess)
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.Load(file);
					// If a file has no root element, it is skipped.
					if(doc.DocumentElement == null)
					{
						continue;
					}

					XmlNamespaceManager nsManager = GeneralUtils.GetNamespaceManager(doc);
					XmlNode definitionNode = doc.SelectSingleNode("/sd:language", nsManager);
					if(definitionNode == null)
					{
						continue;
					}
					Language l = Language.ParseLanguageDefinitionNode(definitionNode);
					// As with platforms, a language of the same name from a later folder replaces
					// the earlier one. The project folder is read last.
					languagesToReturn[l.Name] = l;
				}
				catch(Exception ex)
				{
					throw new ApplicationException(string.Format("The file '{0}' couldn't be loaded due to an error: '{1}'", file, ex.Message), ex);
				}
			}
			return languagesToReturn;
		}


		/// <summary>Probes for plugins in the plugins root folder. Found plugin classes are stored in the internal hashtable.</summary>
		private void ProbePlugins()
		{
			// An empty setting turns plugin probing off, leaving the table empty.
			if(_pluginsRootFolder.Length <= 0)
			{
				return;
			}
			string pluginsRootFolder = Path.Combine(Application.StartupPath, _pluginsRootFolder);
			if(!Directory.Exists(pluginsRootFolder))
			{
				return;
			}

			string[] dllFiles = Directory.GetFiles(pluginsRootFolder, "*.dll");
			foreach(string dllFile in dllFiles)
			{
				try
				{
					// Each dll is loaded by its full path. A file that is not a managed assembly
					// throws, and the catch swallows it.
					Assembly	pluginAssembly = Assembly.LoadFile(dllFile);
					if(pluginAssembly == null)
					{
						continue;
					}
					Type[] assemblyTypes = pluginAssembly.GetTypes();
					foreach(Type typeOfClass in assemblyTypes)
					{
						// IsSubclassOf is false for PluginBase itself, so only derived types are
						// instantiated, including indirectly derived ones.
						if(typeOfClass.IsSubclassOf(typeof(PluginBase)))
						{
							PluginBase pluginClassInstance = (PluginBase)pluginAssembly.CreateInstance(typeOfClass.FullName);
							if(pluginClassInstance != null)
							{
								PluginDescription description = pluginClassInstance.Describe();
								// Hashtable.Add throws on a duplicate PluginDescription key. That
								// exception, a failing GetTypes or a failing CreateInstance all
								// land in the empty catch below. When that happens, the remaining
								// types of this dll are skipped without notice.
								this._plugins.Add(description, pluginClassInstance);
							}
						}
					}
				}
				catch
				{
				}
			}
		}


		/// <summary>Probes for typeconverters in the typeconverters root folder. Found typeconverter classes are stored in the internal hashtable.</summary>
		private void ProbeTypeConverters()
		{
			// An empty setting turns type converter probing off.
			if(_typeConvertersRootFolder.Length <= 0)
			{
				return;
			}
			string typeConvertersRootFolder = Path.Combine(Application.StartupPath, _typeConvertersRootFolder);
			if(!Directory.Exists(typeConvertersRootFolder))
			{
				return;
			}

			ArrayList dllFiles = new ArrayList(Directory.GetFiles(typeConvertersRootFolder, "*.dll"));
			Assembly convertersAssembly = null;
			foreach(string dllFile in dllFiles)
			{
				try
				{
					// A load or processing error in one dll is swallowed and the next dll is still
					// tried.
					convertersAssembly = Assembly.LoadFile(dllFile);
					if(convertersAssembly == null)
					{
						continue;
					}
					GeneralUtils.ProcessAssemblyForTypeConverters(convertersAssembly, this._typeConverters);
				}
				catch
				{
				}
			}
		}


		/// <summary>Loads the definitions for the drivers found in the database drivers root folder.</summary>
		private void LoadDatabaseDriverDefinitions()
		{
			string driversRootFolder = Path.Combine(Application.StartupPath, _databaseDriversRootFolder);
			// There is no existence check here, unlike plugins and type converters. A missing
			// drivers folder throws DirectoryNotFoundException out of the constructor.
			string[] driverFolders = Directory.GetDirectories(driversRootFolder);

			foreach(string driverRootFolder in driverFolders)
			{
				// Subfolders without a driver.config file are not treated as drivers and are
				// skipped.
				string driverConfigFile = driverRootFolder + "\\driver.config";
				
				if(File.Exists(driverConfigFile))
				{
					XmlDocument driverConfigDOM = new XmlDocument();
					driverConfigDOM.XmlResolver = null;
					using(XmlTextReader configReader = new XmlTextReader(driverConfigFile))
					{
						// The resolver is set on both the reader and the document so that no
						// external references are fetched while loading.
						configReader.XmlResolver = null;
						driverConfigDOM.Load(configReader);
					}
 				
					DatabaseDriverConfig driverConfig = LoadDatabaseDriverConfig(driverConfigDOM);
					driverConfig.FullDriverPath = driverRootFolder;
					// AssemblyFilename is taken as relative to the driver's own folder.
					driverConfig.FullPathFilename = driverRootFolder + "\\" + driverConfig.AssemblyFilename;
					// Add throws ArgumentException when two driver.config files share a driverID.
					// Nothing catches it here, so the constructor fails.
					this._databaseDriverDefinitions.Add((object)driverConfig.DriverID, driverConfig);
				}
			}
		}


		/// <summary>Loads the database driver config from the driverconfig xmldoc provided. Returns a DatabaseDriverConfig which
		/// is filled with all values from the given XmlDoc</summary>
		/// <param name="driverConfigDOM">The driver config DOM.</param>
		/// <returns>The filled driver config.</returns>
		private DatabaseDriverConfig LoadDatabaseDriverConfig(XmlDocument driverConfigDOM)
		{
			DatabaseDriverConfig config = new DatabaseDriverConfig();
			
			// The XPath uses no namespace manager, so the root element must be an unqualified
			// databaseDriver. Any missing element below yields a null node, and the InnerText
			// access then throws NullReferenceException.
			XmlNode basedNode = driverConfigDOM.SelectSingleNode("/databaseDriver");

			XmlNode nameNode = basedNode.SelectSingleNode("name");
			config.Name = nameNode.InnerText;

			XmlNode assemblyFilenameNode = basedNode.SelectSingleNode("assemblyFilename");
			config.AssemblyFilename = assemblyFilenameNode.InnerText;

			XmlNode driverNamespaceNode = basedNode.SelectSingleNode("namespace");
			config.Namespace = driverNamespaceNode.InnerText;

			XmlNode driverClassNameNode = basedNode.SelectSingleNode("className");
			config.ClassName = driverClassNameNode.InnerText;

			XmlNode driverIDNode = basedNode.SelectSingleNode("driverID");
			config.DriverID = driverIDNode.InnerText;

			XmlNode deNode = basedNode.SelectSingleNode("dynamicQueryEngineNamespace");
			config.DynamicQueryEngineNamespace = deNode.InnerText;
			
			return config;
		}
		

		#region Class Property Definitions
		/// <summary>
		/// Gets or sets the typeconverters configured to be available to the system.
		/// </summary>
		public Hashtable TypeConverters
		{
			get { return _typeConverters; }
			// Assigning replaces the whole table, including everything probed in the constructor.
			set { _typeConverters = value; }
		}


		/// <summary>
		/// Gets or sets the plugins configured to be available to the system.
		/// </summary>
		public Hashtable Plugins
		{
			get { return _plugins; }
			set { _plugins = value; }
		}

		/// <summary>
		/// Gets or sets the database driver definitions.
		/// </summary>
		public Hashtable DatabaseDriverDefinitions
		{
			get { return _databaseDriverDefinitions; }
			set { _databaseDriverDefinitions = value; }
		}


		/// <summary>
		/// Gets the database drivers root folder.
		/// </summary>
		public string DatabaseDriversRootFolder
		{
			get { return _databaseDriversRootFolder;}
		}


		/// <summary>
		/// Gets the task performers root folder as found in the config file, which is relative to the application's startup path.
		/// </summary>
		public string TaskPerformersRootFolder
		{
			// This is the raw config value. FullPathTaskPerformersRootFolder holds it combined
			// with the startup path.
			get { return _taskPerformersRootFolder;}
		}


		/// <summary>
		/// Gets the task performers root folder, as a fully qualified path.
		/// </summary>
		public string FullPathTaskPerformersRootFolder
		{
			get { return _fullPathTaskPerformersRootFolder;}
		}
		

		/// <summary>
		/// Gets the plugins root folder, which is relative to the location of the main executable.
		/// </summary>
		public string PluginsRootFolder
		{
			get { return _pluginsRootFolder;}
		}


		/// <summary>
		/// Gets the additional templates folder as found in the config file.
		/// </summary>
		public string AdditionalTemplatesFolder
		{
			get { return _additionalTemplatesFolder;}
		}


		/// <summary>
		/// Gets the tasks root folder as found in the config file.
		/// </summary>
		public string TasksRootFolder
		{
			get { return _tasksRootFolder;}
		}


		/// <summary>
		/// Gets the templates root folder as found in the config file.
		/// </summary>
		public string TemplatesRootFolder
		{
			get { return _templatesRootFolder;}
		}
		
		#endregion
	}
}
