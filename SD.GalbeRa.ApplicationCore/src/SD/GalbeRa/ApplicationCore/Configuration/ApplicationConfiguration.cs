using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using System.IO;
using SD.GalbeRa.ApplicationCore.Extensibility;


namespace SD.GalbeRa.ApplicationCore.Configuration
{
	/// <summary>
	/// Defines the ApplicationConfiguration class, which contains all settings needed for the application to run. This class
	/// is a kind of contextual bag, which should be passed around to re-use it.
	/// </summary>
	[Serializable]
	public class ApplicationConfiguration
	{
		#region Class Member Declarations
		private readonly string _databaseDriversRootFolder;
		private readonly string _taskPerformersRootFolder;
		private readonly string _fullPathTaskPerformersRootFolder;
		private readonly string _pluginsRootFolder;
		private readonly string _typeConvertersRootFolder;
		private readonly string _frameworksRootFolder;
		private readonly string _frameworksSharedFolder;
		private readonly string _ddlSqlLanguageName;
		private readonly string _ddlSqlPlatformName;
		private readonly string _updateDDLSqlTemplateGroup;
		private readonly string _createDDLSqlTemplateGroup;
		private readonly string _xsdRootFolder;
		private Dictionary<DesignerEvent, DesignerEventAspect> _designerEventAspects;
		#endregion
		
		
		/// <summary>
		/// CTor, initializes the configuration from the configuration file specified.
		/// </summary>
		/// <param name="configurationToUse"></param>
		public ApplicationConfiguration(System.Configuration.Configuration configurationToUse) : this(configurationToUse, Application.StartupPath)
		{
		}
		

		/// <summary>
		/// CTor, initializes the configuration from the configuration file specified. Also specifies the startup Path.
		/// </summary>
		/// <param name="configurationToUse">configuration to use</param>
		/// <param name="startupPath">The startup path.</param>
		public ApplicationConfiguration(System.Configuration.Configuration configurationToUse, string startupPath)
		{
			// The aspects are rebuilt on every construction and never read from the configuration,
			// so even a clone gets fresh default aspects rather than shared ones.
			BuildDesignerEventAspects();
			this.StartupPath = startupPath;
			// Each key must exist in appSettings; if one is missing, the indexer returns null and
			// .Value throws NullReferenceException, which stops construction.
			_databaseDriversRootFolder = configurationToUse.AppSettings.Settings["databaseDriversRootFolder"].Value;
			_taskPerformersRootFolder = configurationToUse.AppSettings.Settings["taskPerformersRootFolder"].Value;
			_pluginsRootFolder = configurationToUse.AppSettings.Settings["pluginsRootFolder"].Value;
			// Only the task performers folder is kept both as read from the configuration and
			// combined with startupPath; the drivers, plugins and type converters folders stay as
			// configured. A rooted configured value makes Path.Combine return that value
			// unchanged, for example startupPath "C:\app" with "D:\tp" gives "D:\tp".
			_fullPathTaskPerformersRootFolder = Path.Combine(startupPath, _taskPerformersRootFolder);
			_typeConvertersRootFolder = configurationToUse.AppSettings.Settings["typeConvertersRootFolder"].Value;
			// The frameworks, shared and xsd folders are stored only as combined paths; for
			// example "C:\app" with "Frameworks" gives "C:\app\Frameworks".
			_frameworksRootFolder = Path.Combine(startupPath, configurationToUse.AppSettings.Settings["frameworksRootFolder"].Value);
			_frameworksSharedFolder = Path.Combine(startupPath, configurationToUse.AppSettings.Settings["frameworksSharedFolder"].Value);
			_xsdRootFolder = Path.Combine(startupPath, configurationToUse.AppSettings.Settings["xsdRootFolder"].Value);
			
			_ddlSqlLanguageName = configurationToUse.AppSettings.Settings["DDLSQLLanguageName"].Value;
			_ddlSqlPlatformName = configurationToUse.AppSettings.Settings["DDLSQLPlatformName"].Value;
			_updateDDLSqlTemplateGroup = configurationToUse.AppSettings.Settings["updateDDLSQLTemplateGroup"].Value;
			_createDDLSqlTemplateGroup = configurationToUse.AppSettings.Settings["createDDLSQLTemplateGroup"].Value;
		}


		/// <summary>
		/// CTor for cloning, only used internally.
		/// </summary>
		/// <param name="toCopy">To copy.</param>
		internal ApplicationConfiguration(ApplicationConfiguration toCopy)
		{
			BuildDesignerEventAspects();
			// The fields copied here are all strings, so the clone can share them with the
			// original.
			this.StartupPath = toCopy.StartupPath;
			_databaseDriversRootFolder = toCopy._databaseDriversRootFolder;
			_taskPerformersRootFolder = toCopy._taskPerformersRootFolder;
			_pluginsRootFolder = toCopy._pluginsRootFolder;
			_fullPathTaskPerformersRootFolder = toCopy._fullPathTaskPerformersRootFolder;
			_typeConvertersRootFolder = toCopy._typeConvertersRootFolder;
			_frameworksRootFolder = toCopy._frameworksRootFolder;
			_frameworksSharedFolder = toCopy._frameworksSharedFolder;
			_xsdRootFolder = toCopy._xsdRootFolder;
			_ddlSqlLanguageName = toCopy._ddlSqlLanguageName;
			_ddlSqlPlatformName = toCopy._ddlSqlPlatformName;
			_updateDDLSqlTemplateGroup = toCopy._updateDDLSqlTemplateGroup;
			_createDDLSqlTemplateGroup = toCopy._createDDLSqlTemplateGroup;
		}
		
		
		/// <summary>
		/// Creates a clone of the current object
		/// </summary>
		public ApplicationConfiguration Clone()
		{
			return new ApplicationConfiguration(this);
		}


		/// <summary>
		/// Builds the default designer event aspects for plugin execution.
		/// </summary>
		private void BuildDesignerEventAspects()
		{
			// The cast to int[] works only while DesignerEvent keeps the default int underlying
			// type; any other base type makes this cast throw.
			int[] designerEvents = (int[])Enum.GetValues(typeof(DesignerEvent));
			_designerEventAspects = new Dictionary<DesignerEvent, DesignerEventAspect>();
			foreach(int designerEvent in designerEvents)
			{
				DesignerEventAspect aspectToAdd = new DesignerEventAspect((DesignerEvent)designerEvent);
				// additional settings for this type
				switch((DesignerEvent)designerEvent)
				{
					case DesignerEvent.ProjectAfterLoad:
					case DesignerEvent.ProjectBeforeSave:
					case DesignerEvent.ProjectAfterSave:
					case DesignerEvent.ProjectBeforeClose:
					case DesignerEvent.ProjectAfterClose:
						// An event with no case below keeps whatever TargetTypes and SinglePlugin
						// the DesignerEventAspect constructor sets.
						aspectToAdd.TargetTypes = PluginTargetType.Project;
						break;

					case DesignerEvent.EntitiesAfterAdd:
					case DesignerEvent.EntityBeforeAdd:
					case DesignerEvent.EntityAfterAdd:
					case DesignerEvent.EntityBeforeDelete:
					case DesignerEvent.EntityAfterDelete:
						aspectToAdd.TargetTypes = PluginTargetType.Entity;
						break;

					case DesignerEvent.TypedViewsAfterAdd:
					case DesignerEvent.TypedViewBeforeAdd:
					case DesignerEvent.TypedViewAfterAdd:
					case DesignerEvent.TypedViewBeforeDelete:
					case DesignerEvent.TypedViewAfterDelete:
					case DesignerEvent.TypedListBeforeAdd:
					case DesignerEvent.TypedListAfterAdd:
					case DesignerEvent.TypedListBeforeDelete:
					case DesignerEvent.TypedListAfterDelete:
						// Typed view events are mapped to PluginTargetType.TypedList as well.
						aspectToAdd.TargetTypes = PluginTargetType.TypedList;
						break;

					case DesignerEvent.SPCallsAfterAdd:
					case DesignerEvent.SPCallBeforeAdd:
					case DesignerEvent.SPCallAfterAdd:
					case DesignerEvent.SPCallBeforeDelete:
					case DesignerEvent.SPCallAfterDelete:
						aspectToAdd.TargetTypes = PluginTargetType.SPCall;
						break;

					case DesignerEvent.ValueTypeBeforeAdd:
					case DesignerEvent.ValueTypeAfterAdd:
					case DesignerEvent.ValueTypeBeforeDelete:
					case DesignerEvent.ValueTypeAfterDelete:
						// Value type events are mapped to PluginTargetType.Entity.
						aspectToAdd.TargetTypes = PluginTargetType.Entity;
						break;
					case DesignerEvent.SyncRelationalModelDataBeforeStart:
					case DesignerEvent.SyncRelationalModelDataAfterFinish:
						aspectToAdd.TargetTypes = PluginTargetType.Project;
						break;

					case DesignerEvent.CodeGenerationBeforeStart:
					case DesignerEvent.CodeGenerationAfterStart:
					case DesignerEvent.CodeGenerationAfterFinish:
					case DesignerEvent.ProjectValidationBeforeStart:
					case DesignerEvent.ProjectValidationAfterFinish:
					case DesignerEvent.MetaDataAdjustmentBeforeStart:
					case DesignerEvent.MetaDataAdjustmentAfterFinish:
						aspectToAdd.TargetTypes = PluginTargetType.Project;
						break;

					case DesignerEvent.NamePluralToSingularConversion:
					case DesignerEvent.NameSingularToPluralConversion:
						// only a single plugin can be used
						aspectToAdd.SinglePlugin = true;
						aspectToAdd.TargetTypes = PluginTargetType.Object;
						break;
				}
				// Add throws on a duplicate key, so enum members that share a numeric value would
				// make this method fail.
				_designerEventAspects.Add((DesignerEvent)designerEvent, aspectToAdd);
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the database drivers root folder as specified in the configuration.
		/// </summary>
		public string DatabaseDriversRootFolder
		{
			get { return _databaseDriversRootFolder; }
		}


		/// <summary>
		/// Gets the task performers root folder as specified in the configuration.
		/// </summary>
		public string TaskPerformersRootFolder
		{
			get { return _taskPerformersRootFolder; }
		}
		

		/// <summary>
		/// Gets the full path of the task performers root folder from the configuration file used, combined with the startup path.
		/// </summary>
		public string FullPathTaskPerformersRootFolder
		{
			get { return _fullPathTaskPerformersRootFolder; }
		}
		

		/// <summary>
		/// Gets the plugins root folder as specified in the configuration.
		/// </summary>
		public string PluginsRootFolder
		{
			get { return _pluginsRootFolder; }
		}


		/// <summary>
		/// Gets the full path for the frameworks root folder.
		/// </summary>
		public string FrameworksRootFolder
		{
			get { return _frameworksRootFolder; }
		}
		
		
		/// <summary>
		/// Gets the XSD root folder, where all the .xsd and .xsx files reside.
		/// </summary>
		public string XsdRootFolder
		{
			get { return _xsdRootFolder; }
		}


		/// <summary>
		/// Gets the full path for the frameworks shared folder.
		/// </summary>
		public string FrameworksSharedFolder
		{
			get { return _frameworksSharedFolder; }
		}
		

		/// <summary>
		/// Gets the type converters root folder as specified in the configuration.
		/// </summary>
		public string TypeConvertersRootFolder
		{
			get { return _typeConvertersRootFolder; }
		}


		/// <summary>
		/// Gets the designer event aspects, which are attachments to designer event names, containing different settings of how to execute plugins.
		/// </summary>
		public Dictionary<DesignerEvent, DesignerEventAspect> DesignerEventAspects
		{
			get { return _designerEventAspects; }
		}


		/// <summary>
		/// Gets the startup path.
		/// </summary>
		public string StartupPath { get; private set; }


		/// <summary>
		/// Gets the DDLSQL language name.
		/// </summary>
		public string DDLSQLLanguageName
		{
			get { return _ddlSqlLanguageName; }
		}
		

		/// <summary>
		/// Gets the name of the DDLSQL platform
		/// </summary>
		public string DDLSQLPlatformName
		{
			get { return _ddlSqlPlatformName; }
		}
		

		/// <summary>
		/// Gets the update DDLSQL template group.
		/// </summary>
		public string UpdateDDLSQLTemplateGroup
		{
			get { return _updateDDLSqlTemplateGroup; }
		}


		/// <summary>
		/// Gets the create DDLSQL template group.
		/// </summary>
		public string CreateDDLSQLTemplateGroup
		{
			get { return _createDDLSqlTemplateGroup; }
		}
		#endregion
	}
}
