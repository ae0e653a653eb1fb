using System;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using BRINENOR.GalbeRa.DBDriverCore;
using BRINENOR.GalbeRa.ApplicationCore.Caching;
using BRINENOR.GalbeRa.ApplicationCore.Entities;
using BRINENOR.GalbeRa.ApplicationCore.StoredProcedures;
using BRINENOR.GalbeRa.ApplicationCore.TypedLists;
using BRINENOR.GalbeRa.ApplicationCore.TypedViews;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// This class defines a project. A project is the set of definitions created by the Designer, which can be used to feed the code generator. The project is serializable using the .NET serialization schemas and Project is the only root object used by that serialization. Therefore on deserialization, all related objects which aren't directly mentioned in Project but are mentioned in any child or grandchild object in whatever form will be deserialized as well. Project is the only thing you should serialize to disk.<br><br>
	/// A project contains 4 main collections: a collection of Entities, TypedLists, TypedViews and StoredProcedureCalls. A project also contains a lot of scalar properties which are mentioned in the Load and Save routines found here.<br>
	/// <br>
	/// Gotchas: The methods <see cref="Project.AddNewFoundElementsToProject"/>, <see cref="Project.AddRawEntitiesToProject"/> and  <see cref="Project.AddRawTypedViewsToProject"/> will do just what it says and will create <b>and add</b> the elements to the project. These methods are only used by the designer. Thus: <b>the methods RetrieveEntitiesFromCatalogs, RetrieveTypedViewsFromCatalogs and RetrieveStoredProceduresFromCatalogs will <i>never</i> add an element to the project.</b>
	/// </summary>
	[Serializable()]
	public class Project : ISerializable
	{
		#region Class Member Declarations
		private EntityContainer						_entities;
		private TypedListContainer					_typedLists;
		private TypedViewContainer					_typedViews;
		private SPCallContainer						_retrievalSPCalls, _actionSPCalls;
		private string								_connectionString;
		private string								_databaseDriverID, _destinationFolder;
		private string								_lastUsedLanguageName, _lastUsedPlatformName, _lastUsedTemplateGroup, _lastUsedPresetName;
		private bool								_noChangeEvent;
		private bool								_isChanged;
		private IDBDriver							_databaseDriver;
		private Hashtable							_connectionElements;
		private Hashtable							_projectElementGroups;
		private DBCatalogCollection				_catalogs;
		private CustomProperties					_customProperties;
		private ProjectProperties					_properties;
		private ArrayList							_typeConversionDefinitions;
		private List<string>						_lastUsedTemplateBindings;
		private ElementVersion						_version;
		[NonSerialized]private object				_tag;
		[NonSerialized]private bool					_oldCatalogVersion;
		[NonSerialized]private Hashtable			_typeConverters;
		private static Dictionary<string, Assembly> _unknownResolvedAssemblies = new Dictionary<string, Assembly>();
		private static Dictionary<string, string> _assemblyLocations = new Dictionary<string, string>();
		#endregion

		#region Events declaration
		/// <summary>
		/// Event raised when the Project is changed.
		/// </summary>
		public event EventHandler ProjectChanged;
		/// <summary>
		/// Event raised when the RetrievalSPCallContainer is changed (e.g. when an element is added, or 
		/// an SPCall is moved from or to this container)
		/// </summary>
		public event EventHandler RetrievalSPCallContainerChanged;
		/// <summary>
		/// Event raised when the ActionSPCallContainer is changed (e.g. when an element is added, or 
		/// an SPCall is moved from or to this container)
		/// </summary>
		public event EventHandler ActionSPCallContainerChanged;
		#endregion

		#region Class Property Declarations
		/// <summary>
		/// Gets / Sets the tag to use, to store a serializable object which can be used by a designer to store the project's .lgp.layout file
		/// </summary>
		[Browsable(false)]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}
		public ElementVersion Version
		{
			get { return _version; }
		}
		[Browsable(false)]
		public ArrayList TypeConversionDefinitions
		{
			get { return _typeConversionDefinitions; }
		}
		[Browsable(false)]
		public Hashtable TypeConverters
		{
			get { return _typeConverters; }
			set { _typeConverters = value; }
		}
		public Hashtable ProjectElementGroups
		{
			get { return _projectElementGroups; }
		}
		public ProjectProperties Properties
		{
			get { return _properties; }
		}
		public string DestinationFolder
		{
			get { return _destinationFolder; }
			set 
			{ 
				bool valueChanged = _destinationFolder != value;
				_destinationFolder = value; 
				if(valueChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		public string LastUsedLanguageName
		{
			get { return _lastUsedLanguageName; }
			set 
			{ 
				bool valueChanged = _lastUsedLanguageName != value;
				_lastUsedLanguageName = value; 
				if(valueChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		
		public string LastUsedPlatformName
		{
			get { return _lastUsedPlatformName; }
			set 
			{ 
				bool valueChanged = _lastUsedPlatformName != value;
				_lastUsedPlatformName = value; 
				if(valueChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		public string LastUsedTemplateGroup
		{
			get { return _lastUsedTemplateGroup; }
			set 
			{ 
				bool valueChanged = _lastUsedTemplateGroup != value;
				_lastUsedTemplateGroup = value; 
				if(valueChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		public string LastUsedPresetName
		{
			get { return _lastUsedPresetName; }
			set 
			{ 
				bool valueChanged = _lastUsedPresetName != value;
				_lastUsedPresetName = value; 
				if(valueChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		public List<string> LastUsedTemplateBindings
		{
			get { return _lastUsedTemplateBindings; }
			set 
			{ 
				bool valueChanged = false;
				if((_lastUsedTemplateBindings != null) && (value != null))
				{
					valueChanged = (_lastUsedTemplateBindings.Count == value.Count);
					if(valueChanged)
					{
						for(int i = 0; i < _lastUsedTemplateBindings.Count; i++)
						{
							valueChanged &= _lastUsedTemplateBindings[i] == value[i];
							if(!valueChanged)
							{
								break;
							}
						}
					}
				}
				_lastUsedTemplateBindings = value;
				if(!valueChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		
		/// <summary>
		/// The manually chosen connection string keyname.
		/// </summary>
		public string ConnectionStringKeyname
		{  
			get { return _properties.ConnectionStringKeyName; }
			set 
			{ 
				_properties.ConnectionStringKeyName=value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		
		/// <summary>
		/// The root namespace of the generated code
		/// </summary>
		public string RootNameSpace
		{
			get { return _properties.RootNameSpace; }
			set 
			{ 
				_properties.RootNameSpace=value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// if true, the project doesn't fire an event on changes
		/// </summary>
		public bool NoChangeEvent
		{
			get { return _noChangeEvent; }
			set { _noChangeEvent=value; }
		}
		
		/// <summary>
		/// The name of the new project
		/// </summary>
		public string ProjectName
		{
			get { return _properties.ProjectName; }
			set 
			{ 
				_properties.ProjectName=value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// The project creators name
		/// </summary>
		public string ProjectCreator
		{
			get { return _properties.ProjectCreator; }
			set 
			{ 
				_properties.ProjectCreator=value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// The location + full filename of the project (stored in ProjectLocationFolder and ProjectFilename), which will also be the location
		/// + filename where the project will be saved if the save method of project is called.
		/// </summary>
		public string ProjectLocationPathFilename
		{
			get { return _properties.ProjectLocationPathFilename; }
			set	{ _properties.ProjectLocationPathFilename=value; }
		}

		/// <summary>
		/// The name of the first catalog in the list of catalogs, if present, otherwise string.empty. Readonly.
		/// </summary>
		[Obsolete("Project.CatalogName is obsolete since 1.0.2004.2. Please use the Catalogs property instead", false)]
		public string CatalogName
		{
			get 
			{ 
				if(_catalogs.Count>0)
				{
					return _catalogs[0].CatalogName;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// The ConnectionString to use.
		/// </summary>
		public string ConnectionString
		{
			get { return _connectionString; }
			set 
			{ 
				_connectionString=value;
				MarkProjectAsChanged();
			}
		}

		/// <summary>
		/// Gets / Sets a reference to an IDBDriver object, describing the driver to use to communicate with the database
		/// </summary>
		public IDBDriver DatabaseDriver
		{
			get { return _databaseDriver; }
			set	{ _databaseDriver = value; }
		}
		
		/// <summary>
		/// The database driver ID string, a guid in fact. This string can be used to search through the available drivers.
		/// </summary>
		public string DatabaseDriverID
		{
			get { return _databaseDriverID; }
			set	{ _databaseDriverID=value; }
		}
		
		/// <summary>
		/// The collection of catalogs to which the project refers this is 
		/// 
		/// IDBCatalog Object
		/// </summary>
		public DBCatalogCollection Catalogs
		{
			get { return _catalogs; }
		}
		
		/// <summary>
		/// The catalog or first catalog in the catalog collection to which this project refers. 
		/// </summary>
		[Obsolete("Project.Catalog is obsolete since 1.0.2004.2. Please use the Catalogs property instead", false)]
		public IDBCatalog Catalog
		{
			get 
			{ 
				if(_catalogs.Count>0)
				{
					return _catalogs[0];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The pattern which will be used to strip a name from unwanted prefixes/suffixes when creating a new entity
		/// </summary>
		public string EntityNameStripPattern
		{
			get { return _properties.EntityNameStripPattern; }
			set 
			{ 
				_properties.EntityNameStripPattern=value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		/// <summary>
		/// The pattern which will be used to strip a name from unwanted prefixes/suffixes when creating a new typed view
		/// </summary>
		public string TypedViewNameStripPattern
		{
			get { return _properties.TypedViewNameStripPattern; }
			set 
			{ 
				_properties.TypedViewNameStripPattern=value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// The pattern which will be used to strip a name from unwanted prefixes/suffixes when creating a new entity field
		/// </summary>
		public string EntityFieldNameStripPattern
		{
			get { return _properties.EntityFieldNameStripPattern; }
			set 
			{ 
				_properties.EntityFieldNameStripPattern=value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// The pattern which will be used to strip a name from unwanted prefixes/suffixes when creating a new typed view field
		/// </summary>
		public string TypedViewFieldNameStripPattern
		{
			get { return _properties.TypedViewFieldNameStripPattern; }
			set 
			{ 
				_properties.TypedViewFieldNameStripPattern=value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// The pattern which will be used to strip a name from unwanted prefixes/suffixes when creating a new Stored Procedure
		/// </summary>
		public string StoredProcNameStripPattern
		{
			get { return _properties.StoredProcNameStripPattern; }
			set 
			{ 
				_properties.StoredProcNameStripPattern=value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// True if the project is changed since constructing / Load or Save operations.
		/// </summary>
		public bool IsChanged
		{
			get { return _isChanged; }
			set	
			{ 
				_isChanged=value;
				if (_isChanged)
				{
					//The event will only be raised when the value is true, because when it's false, whatever event was
					//responsible for that flag to be false, already flagged the project as unchanged
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		///  collection containing all definition objects for entities
		/// </summary>
		public EntityContainer Entities
		{
			get { return _entities; }
		}

		/// <summary>
		///  collection containing all definition objects for typed lists
		/// </summary>
		public TypedListContainer TypedLists
		{
			get { return _typedLists; }
		}

		/// <summary>
		///  collection containing all definition objects for typed views
		/// </summary>
		public TypedViewContainer TypedViews
		{
			get { return _typedViews; }
		}

		/// <summary>
		///  collection containing all definition objects for retrieval stored procedure calls
		/// </summary>
		public SPCallContainer RetrievalSPCalls
		{
			get { return _retrievalSPCalls; }
		}

		/// <summary>
		///  collection containing all definition objects for action stored procedure calls
		/// </summary>
		public SPCallContainer ActionSPCalls
		{
			get { return _actionSPCalls; }
		}

		/// <summary>
		/// Hashtable containing connection elements
		/// </summary>
		public Hashtable ConnectionElements
		{
			get { return _connectionElements; }
			set { _connectionElements = value; }
		}

		/// <summary>
		/// If true underscores will be removed from element names when selected in the designer
		/// </summary>
		public bool RemoveUnderscoresFromElementName
		{
			get { return _properties.RemoveUnderscoresFromElementName; }
			set 
			{ 
				_properties.RemoveUnderscoresFromElementName=value; 
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// If true element names will be changed to pascal casing (first letter upcased) when selected in the designer
		/// </summary>
		public bool MakeElementNamePascalCasing
		{
			get { return _properties.MakeElementNamePascalCasing; }
			set 
			{ 
				_properties.MakeElementNamePascalCasing=value; 
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// If true element names will always be changed to pascal casing (first letter upcased) and underscores won't be removed.
		/// </summary>
		public bool EnforcePascalCasingAlways
		{
			get { return _properties.EnforcePascalCasingAlways; }
			set 
			{ 
				_properties.EnforcePascalCasingAlways=value; 
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// Contains project wide custom properties. The returned CustomProperties object is a live instance
		/// and can be manipulated directly by others, including designers. The CustomProperties instance is also
		/// passed to the templates. 
		/// Variables set in templates / tasks will not be available outside a template when more than one
		/// template is used in a group or template binding.
		/// </summary>
		public CustomProperties CustomProperties
		{
			get { return _customProperties; }
			set 
			{ 
				if(_customProperties != null)
				{
					_customProperties.ContentChanged -= new EventHandler(_customProperties_ContentChanged);
				}
				_customProperties = value;
				_customProperties.ContentChanged += new EventHandler(_customProperties_ContentChanged);
				MarkProjectAsChanged();
			}
		}

		/// <summary>
		/// EncodingToUse returns the EncodingType value stored in the project. The EncodingType value is both used to create an Encoding
		/// object matching the enum value. This Encoding object is used when the template writes its data to disk. The EncodingType value
		/// is passed to the template as well to be modified at the discretion of the template and at the safety of the session.
		/// </summary>
		public EncodingType EncodingToUse
		{
			get {return _properties.EncodingToUse;}
			set 
			{
				_properties.EncodingToUse = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}				
			}
		}

		/// <summary>
		/// If true, the project will retrieve custom properties for the database and will make them available in element's
		/// customproperties collection with the 'db_' prefix. False by default.
		/// </summary>
		public bool RetrieveDBCustomProperties 
		{
			get {return _properties.RetrieveDBCustomProperties; }
			set 
			{ 
				_properties.RetrieveDBCustomProperties = value; 
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// Gets / sets the many-to-many related fields naming pattern.
		/// </summary>
		[Category("Name construction"), Description("The pattern which is used to construct the names for Fields mapped on m:n relations. Pattern elements can be: {$StartEntity} for the name of the start entity, {$EndEntity} for the name of the end entity, {$IntermediateEntity} for the name of the intermediate entity, {$StartEntityFieldNames} for all the names of the fields of the relation in start entity, {$EndEntityFieldNames} for all the names of the fields of the relation in the end entity and any literal text. An element can be mentioned more than once.")]
		public string FieldMappedOnManyToManyPattern
		{
			get { return _properties.FieldMappedOnManyToManyPattern; }
			set 
			{ 
				_properties.FieldMappedOnManyToManyPattern=value; 
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}		
		}

		/// <summary>
		/// Gets / sets the many-to-one or one-to-one related fields naming pattern.
		/// </summary>
		[Category("Name construction"), Description("The pattern which is used to construct the names for Fields mapped on m:1 or 1:1 relations. Pattern elements can be: {$StartEntity} for the name of the start entity, {$EndEntity} for the name of the end entity, {$StartEntityFieldNames} for all the names of the fields of the relation in start entity, {$EndEntityFieldNames} for all the names of the fields of the relation in the end entity and any literal text. An element can be mentioned more than once.")]
		public string FieldMappedOnOneManyToOnePattern
		{
			get { return _properties.FieldMappedOnOneManyToOnePattern; }
			set 
			{ 
				_properties.FieldMappedOnOneManyToOnePattern=value; 
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}		
		}

		/// <summary>
		/// Gets / sets the one-to-many related fields naming pattern.
		/// </summary>
		[Category("Name construction"), Description("The pattern which is used to construct the names for Fields mapped on 1:n relations. Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, {$StartEntityFieldNames} for all the names of the fields of the relation in start entity, {$EndEntityFieldNames} for all the names of the fields of the relation in the end entity and any literal text. An element can be mentioned more than once.")]
		public string FieldMappedOnOneToManyPattern
		{
			get { return _properties.FieldMappedOnOneToManyPattern; }
			set 
			{ 
				_properties.FieldMappedOnOneToManyPattern=value; 
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		/// <summary>
		/// If true date/time is emitted in the tdl output and new lgp files, false otherwise. Necessary for diff2f and CVS.
		/// </summary>
		public bool TdlEmitTimeDateInOutputFiles
		{
			get { return _properties.TdlEmitTimeDateInOutputFiles; }
			set
			{
				_properties.TdlEmitTimeDateInOutputFiles = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// If true, it is possible to run the VS.NET project cleanup task. Set to false to prevent orhpaned project file entries from being
		/// removed by tasks.
		/// </summary>
		public bool CleanUpVsNetProjects
		{
			get { return _properties.CleanUpVsNetProjects; }
			set
			{
				_properties.CleanUpVsNetProjects = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		
		/// <summary>
		/// If true, all write failures by any output interceptor, TemplateFileWriter, AddLine etc., which are related to disk writes
		/// will immediately called the code generator to stop. False by default
		/// </summary>
		public bool FailCodeGenerationOnWriteError
		{
			get { return _properties.FailCodeGenerationOnWriteError; }
			set
			{
				_properties.FailCodeGenerationOnWriteError = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// If true, null reference types (reference types with the value null) are converted to an empty instance
		/// of that instance. This is the reversal to reverse null references (sp calls only). This means that for example 
		/// a null is converted to an empty byte array instance. This might be incompatible with code implementing the interface
		/// IEntity in custom code because that expects null values.
		/// </summary>
		public bool ConvertNulledReferenceTypesToDefaultValue
		{
			get { return _properties.ConvertNulledReferenceTypesToDefaultValue; }
			set
			{
				_properties.ConvertNulledReferenceTypesToDefaultValue = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}

		/// <summary>
		/// If true, all fields with are nullable generated as Nullable type fields. This option will only make sense when .NET 2.0
		/// or higher is selected as the target language unless you write a custom generator for this. Otherwise the designer will
		/// generate a warning upon applying this or saving, because the .NET Languages can't handle the Nullable types. If true,
		/// ConvertNulledReferenceTypesToDefaultValue is consequently set to false
		/// </summary>
		public bool GenerateNullableFieldsAsNullableTypes
		{
			get { return _properties.GenerateNullableFieldsAsNullableTypes; }
			set
			{
				_properties.GenerateNullableFieldsAsNullableTypes = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets / Sets a sub-folder or iAbsolute path from which the designer will load the available DBMS specific custom tasks. If the path is a relative path .\ will be used as
		/// the starting folder location for the path. The project's path is used as the starting folder for the sub-folder.
		/// </summary>
		public string AdditionalTasksFolder
		{
			get { return _properties.AdditionalTasksFolder; }
			set
			{
				_properties.AdditionalTasksFolder = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		/// <summary>
		/// Gets / Sets a sub-folder or absolute path from which the designer will load the additional .tpz template bundles to make available for use. If the path is a relative path .\ will be used as
		/// the starting folder location for the path. The project's path is used as the starting folder for the sub-folder.
		/// </summary>
		public string AdditionalTemplatesFolder
		{
			get { return _properties.AdditionalTemplatesFolder; }
			set
			{
				_properties.AdditionalTemplatesFolder = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}


		/// <summary>
		/// Gets / Sets the sub-folder name which the designer will load / store the Adapter DB Specific Config Items from/to
		/// </summary>
		public string AdapterDbSpecificSubFolderName
		{
			get { return _properties.AdapterDbSpecificSubFolderName; }
			set
			{
				_properties.AdapterDbSpecificSubFolderName = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		/// <summary>
		/// Gets / Sets the sub-folder name which the designer will load / store the Adapter DB Generic Config Items from/to
		/// </summary>
		public string AdapterDbGenericSubFolderName
		{
			get { return _properties.AdapterDbGenericSubFolderName; }
			set
			{
				_properties.AdapterDbGenericSubFolderName = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		/// <summary>
		/// Gets / Sets the namespace suffix for DB Specific Config Item classes. Is appended to the main project's namespace
		/// </summary>
		public string AdapterDbSpecificNamespaceSuffix
		{
			get { return _properties.AdapterDbSpecificNamespaceSuffix; }
			set
			{
				_properties.AdapterDbSpecificNamespaceSuffix = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		/// <summary>
		/// Gets / Sets the Project File Suffix for DB Specific Config Items. Is appended to the main project name to form the DB Specific Project Name
		/// </summary>
		public string AdapterDbSpecificProjectFileSuffix
		{
			get { return _properties.AdapterDbSpecificProjectFileSuffix; }
			set
			{
				_properties.AdapterDbSpecificProjectFileSuffix = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		/// <summary>
		/// Gets / Sets the Project File Suffix for DB Generic Config Items. Is appended to the main project name to form the DB Generic Project Name 
		/// </summary>
		public string AdapterDbGenericProjectFileSuffix
		{
			get { return _properties.AdapterDbGenericProjectFileSuffix; }
			set
			{
				_properties.AdapterDbGenericProjectFileSuffix = value;
				if(_properties.IsChanged)
				{
					MarkProjectAsChanged();
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Constructor, default
		/// </summary>
		public Project()
		{
			_typeConversionDefinitions = new ArrayList();
			_tag = null;
			// instantiate containers
			_entities = new EntityContainer();
			_entities.ContainingProject = this;

			_typedLists = new TypedListContainer();
			_typedLists.ContainingProject = this;

			_typedViews = new TypedViewContainer();
			_typedViews.ContainingProject = this;

			_retrievalSPCalls = new SPCallContainer(true);
			_retrievalSPCalls.ContainingProject = this;

			_actionSPCalls = new SPCallContainer(false);
			_actionSPCalls.ContainingProject = this;

			_connectionElements=new Hashtable();
			_lastUsedLanguageName = string.Empty;
			_lastUsedPlatformName = string.Empty;			
			_lastUsedPresetName = string.Empty;
			_lastUsedTemplateGroup = string.Empty;
			_lastUsedTemplateBindings = new List<string>();

			_connectionString="";
			_databaseDriverID="";
			_databaseDriver=null;
			
			_noChangeEvent=false;
			_isChanged=false;
			
			_destinationFolder = Application.StartupPath;

			_customProperties = new CustomProperties();
			_customProperties.ContentChanged += new EventHandler(_customProperties_ContentChanged);

			_catalogs=new DBCatalogCollection();

			_properties = new ProjectProperties();
			
			_projectElementGroups = new Hashtable();

			_oldCatalogVersion = false;

			_typeConverters = new Hashtable();

			_version = new ElementVersion();
			
			RewireEventHandlers();
		}


		/// <summary>
		/// deserialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		Project(SerializationInfo info, StreamingContext context)
		{
			_tag = null;

			// instantiate containers
			_entities = (EntityContainer) GeneralUtils.InfoGetValue(info, "_entities", typeof(EntityContainer));
			if(_entities != null)
			{
				_entities.ContainingProject = this;
			}
			
			_connectionString = GeneralUtils.InfoGetString(info, "_connectionString");
			_noChangeEvent = GeneralUtils.InfoGetBoolean(info, "_noChangeEvent");
			_isChanged = GeneralUtils.InfoGetBoolean(info, "_isChanged");
			_databaseDriverID = GeneralUtils.InfoGetString(info, "_databaseDriverID");
			_typedLists = (TypedListContainer) GeneralUtils.InfoGetValue(info, "_typedLists", typeof(TypedListContainer));
			_typedViews = (TypedViewContainer) GeneralUtils.InfoGetValue(info, "_typedViews", typeof(TypedViewContainer));
			if(_typedViews!=null)
			{
				_typedViews.ContainingProject = this;
			}
			if(_typedLists!=null)
			{
				_typedLists.ContainingProject = this;
			}
			_retrievalSPCalls = (SPCallContainer) GeneralUtils.InfoGetValue(info, "_retrievalSPCalls", typeof(SPCallContainer));
			if(_retrievalSPCalls!=null)
			{
				_retrievalSPCalls.ContainingProject = this;
			}
			_actionSPCalls = (SPCallContainer) GeneralUtils.InfoGetValue(info, "_actionSPCalls", typeof(SPCallContainer));
			if(_actionSPCalls!=null)
			{
				_actionSPCalls.ContainingProject = this;
			}
			_destinationFolder = GeneralUtils.InfoGetString(info, "_destinationFolder");
			_connectionElements = (Hashtable) GeneralUtils.InfoGetValue(info, "_connectionElements", typeof(Hashtable));
			_customProperties = (CustomProperties) GeneralUtils.InfoGetValue(info, "_customProperties", typeof(CustomProperties));
			if(_customProperties == null)
			{
				_customProperties = new CustomProperties();
			}
			_customProperties.ContentChanged += new EventHandler(_customProperties_ContentChanged);
			object databaseCatalogsCollection = GeneralUtils.InfoGetValue(info, "_catalogs", typeof(DBCatalogCollection));
			if(databaseCatalogsCollection==null)
			{
				// old version. Check single instance member
				_catalogs = new DBCatalogCollection();
				object singleCatalog = GeneralUtils.InfoGetValue(info, "_catalog", typeof(IDBCatalog));
				if(singleCatalog!=null)
				{
					_catalogs.Add(singleCatalog);
				}
				_oldCatalogVersion = true;
			}
			else
			{
				_catalogs = (DBCatalogCollection)databaseCatalogsCollection;
			}
			
			_lastUsedTemplateBindings = (List<string>)GeneralUtils.InfoGetValue(info, "_lastUsedTemplateBindings", typeof(List<string>));
			if(_lastUsedTemplateBindings == null)
			{
				_lastUsedTemplateBindings = new List<string>();
			}
		
			_lastUsedLanguageName = GeneralUtils.InfoGetString(info, "_lastUsedLanguageName");
			_lastUsedPlatformName = GeneralUtils.InfoGetString(info, "_lastUsedPlatformName");
			_lastUsedPresetName = GeneralUtils.InfoGetString(info, "_lastUsedPresetName");
			_lastUsedTemplateGroup = GeneralUtils.InfoGetString(info, "_lastUsedTemplateGroup");

			_properties = new ProjectProperties();
			_properties.ProjectName = GeneralUtils.InfoGetString(info, "_projectName");
			_properties.ProjectCreator = GeneralUtils.InfoGetString(info, "_projectCreator");
			_properties.ProjectLocationPathFilename = GeneralUtils.InfoGetString(info, "_projectLocationPathFilename");
			string tempLPString = GeneralUtils.InfoGetString(info, "_entityNamePrefixStripPattern");
			if(tempLPString.Length>0)
			{
				//order is important
				_properties.EntityNameStripPattern = "{" + tempLPString + "}{}";
			}
			tempLPString = GeneralUtils.InfoGetString(info, "_typedViewNamePrefixStripPattern");
			if(tempLPString.Length>0)
			{
				//order is important
				_properties.TypedViewNameStripPattern = "{" + tempLPString + "}{}";
			}
			tempLPString = GeneralUtils.InfoGetString(info, "_storedProcNamePrefixStripPattern");
			if(tempLPString.Length>0)
			{
				//order is important
				_properties.StoredProcNameStripPattern = "{" + tempLPString + "}{}";
			}

			_version = (ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(ElementVersion));
			if(_version == null)
			{
				_version = new ElementVersion();
			}
			_properties.RootNameSpace = GeneralUtils.InfoGetString(info, "_rootNamespace");
			_properties.ConnectionStringKeyName = GeneralUtils.InfoGetString(info, "_connectionStringKeyName");
			_properties.RemoveUnderscoresFromElementName = GeneralUtils.InfoGetBoolean(info, "_correctNameCasing");
			_properties.MakeElementNamePascalCasing = GeneralUtils.InfoGetBoolean(info, "_correctNameCasing");
			_properties.EncodingToUse = (EncodingType)GeneralUtils.InfoGetInt32(info, "_encodingToUse");
			_properties.RetrieveDBCustomProperties = GeneralUtils.InfoGetBoolean(info, "_retrieveDBCustomProperties");
			
			// copy default connectionstring setting (with default value) if the keyname is empty.
			if(_properties.ConnectionStringKeyName.Trim().Length <= 0)
			{
				_properties.ConnectionStringKeyName = ApplicationConstants.DefaultConnectionStringKeyName;
			}

			// has to ba last because otherwise some properties from project are copied over
			ProjectProperties tempProperties = (ProjectProperties)GeneralUtils.InfoGetValue(info, "_properties", typeof(ProjectProperties));
			if(tempProperties!=null)
			{
				_properties = tempProperties;
			}
			
			_projectElementGroups = (Hashtable)GeneralUtils.InfoGetValue(info, "_projectElementGroups", typeof(Hashtable));
			if(_projectElementGroups == null)
			{
				_projectElementGroups = new Hashtable();
			}
			_typeConversionDefinitions = (ArrayList)GeneralUtils.InfoGetValue(info, "_typeConversionDefinitions", typeof(ArrayList));
			if(_typeConversionDefinitions == null)
			{
				_typeConversionDefinitions = new ArrayList();
			}

			_typeConverters = new Hashtable();
			
			// to make sure project is tagged as unchanged. 
			_properties.IsChanged = false;
		}

		/// <summary>
		/// Implements the ISerializable.GetObjectData() member of the ISerializable interface.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_entities", _entities, typeof(EntityContainer));
			info.AddValue("_connectionString", _connectionString);
			info.AddValue("_noChangeEvent", _noChangeEvent);
			info.AddValue("_isChanged", _isChanged);
			info.AddValue("_databaseDriverID", _databaseDriverID);
			info.AddValue("_catalogs", _catalogs, typeof(DBCatalogCollection));
			info.AddValue("_typedLists", _typedLists, typeof(TypedListContainer));
			info.AddValue("_typedViews", _typedViews, typeof(TypedViewContainer));
			info.AddValue("_retrievalSPCalls", _retrievalSPCalls, typeof(SPCallContainer));
			info.AddValue("_actionSPCalls", _actionSPCalls, typeof(SPCallContainer));
			info.AddValue("_destinationFolder", _destinationFolder);
			info.AddValue("_connectionElements", _connectionElements);
			info.AddValue("_customProperties", _customProperties);
			info.AddValue("_properties", _properties);
			info.AddValue("_projectElementGroups", _projectElementGroups, typeof(Hashtable));
			info.AddValue("_typeConversionDefinitions", _typeConversionDefinitions, typeof(ArrayList));
			info.AddValue("_lastUsedLanguageName", _lastUsedLanguageName);
			info.AddValue("_lastUsedPlatformName", _lastUsedPlatformName);
			info.AddValue("_lastUsedPresetName", _lastUsedPresetName);
			info.AddValue("_lastUsedTemplateBindings", _lastUsedTemplateBindings);
			info.AddValue("_lastUsedTemplateGroup", _lastUsedTemplateGroup);
			info.AddValue("_version", _version);
		}
		
		/// <summary>
		/// Makes the specified folder relative to the project, if the folder specified is relative and it starts with a .\ or a ..\. If the folder is absolute it will be returned as-is.
		/// </summary>
		/// <param name="folderName">path to make absolute</param>
		/// <returns></returns>
		public string MakeFolderAbsolute(string folderName)
		{
			if(folderName.StartsWith(@".\") || folderName.StartsWith(@"..\"))
			{
				return Path.Combine(Path.GetDirectoryName(this.ProjectLocationPathFilename), folderName);
			}
			return folderName;
		}


		/// <summary>
		/// Adds new raw definitions to project. This method only makes sense if you use
		/// any kind of designer. Designers are supposed to call this method only.
		/// This method will add the specified number of Entities, TypedViews and StoredProcedures
		/// to the project. 
		/// </summary>
		/// <param name="parentLogNode">main parent LogNode, to add log results to. This log node is the node where the log will be put under.</param>
		/// <param name="ignoreSystemElements">if true the system tables / views of DBMS's will be ignored. False if not</param>
		/// <param name="addNewViewsAsEntitiesAfterRefresh">if true the views will be added to the entities collection, typedview collection otherwise</param>
		public void AddNewFoundElementsToProject(LogNode parentLogNode, bool ignoreSystemElements, bool addNewViewsAsEntitiesAfterRefresh)
		{
			LogNode newElementsAdded = new LogNode("New elements found and added to project", LogNodeType.GroupNode);
			parentLogNode.Nodes.Add("New elements added", newElementsAdded);

			// add Entities
			LogNode entityActionPerformed = new LogNode("Entities", LogNodeType.GroupNode | LogNodeType.Entity);
			newElementsAdded.Nodes.Add("Entities", entityActionPerformed);

			ArrayList rawEntities = null;
			if(addNewViewsAsEntitiesAfterRefresh)
			{
				rawEntities = this.RetrieveEntitiesFromCatalogs(ignoreSystemElements);
			}
			else
			{
				rawEntities = this.RetrieveEntitiesFromCatalogs(EntityMapTargetElementType.Tables, ignoreSystemElements);
			}
			
			LogNode addedNode;
			if(rawEntities.Count>0)
			{
				foreach(RawEntityDefinition entityDefinition in rawEntities)
				{
					if(this.Entities.ContainsEntityBasedOnTargetElement(entityDefinition.Target))
					{
						entityDefinition.AddToProject=false;
					}
					else
					{
						entityDefinition.AddToProject = true;
						addedNode = new LogNode(string.Format("New Entity added: '{0}'", entityDefinition.EntityName), LogNodeType.ActionDescription);
						entityActionPerformed.Nodes.Add("New entity added: " + entityDefinition.EntityName, addedNode);
					}
				}
				AddRawEntitiesToProject(rawEntities);
			}
			
			// add TypedViews
			LogNode typedViewActionPerformed = new LogNode("Typed Views", LogNodeType.GroupNode | LogNodeType.TypedView);
			newElementsAdded.Nodes.Add("Typed Views", typedViewActionPerformed);

			ArrayList rawTypedViews = this.RetrieveTypedViewsFromCatalogs(ignoreSystemElements);
			if(rawTypedViews.Count>0)
			{
				foreach(RawTypedViewDefinition typedViewDefinition in rawTypedViews)
				{
					if(typedViewDefinition.TargetView.IsSystemView || this.TypedViews.ContainsTypedViewBasedOnView(typedViewDefinition.TargetView))
					{
						typedViewDefinition.AddToProject=false;
					}
					else
					{
						typedViewDefinition.AddToProject = true;
						addedNode = new LogNode(string.Format("New Typed View added: '{0}'", typedViewDefinition.TypedViewName), LogNodeType.ActionDescription);
						typedViewActionPerformed.Nodes.Add("New typed view added: " + typedViewDefinition.TypedViewName, addedNode);
					}
				}
				AddRawTypedViewsToProject(rawTypedViews);
			}
			
			// add retrieval / action SP Calls
			LogNode actionSPCallActionPerformed = new LogNode("Action SP Calls", LogNodeType.GroupNode | LogNodeType.SPCall);
			newElementsAdded.Nodes.Add("Action SP Calls", actionSPCallActionPerformed);

			ArrayList rawActionSPCalls = this.RetrieveStoredProcedureCallsFromCatalogs(false);
			if(rawActionSPCalls.Count>0)
			{
				foreach(RawSPCallDefinition spCallDefinition in rawActionSPCalls)
				{
					if(this.ActionSPCalls.ContainsSPCallBasedOnSP(spCallDefinition.TargetStoredProcedure))
					{
						spCallDefinition.AddToProject=false;
					}
					else
					{
						spCallDefinition.AddToProject = true;
						addedNode = new LogNode(string.Format("New Action SP Call added: '{0}'", spCallDefinition.StoredProcedureName), LogNodeType.ActionDescription);
						actionSPCallActionPerformed.Nodes.Add("New Action SP Call added: " + spCallDefinition.StoredProcedureName, addedNode);
					}
				}
				AddRawSPCallsToProject(rawActionSPCalls, false);
			}

			LogNode retrievalSPCallActionPerformed = new LogNode("Retrieval SP Calls", LogNodeType.GroupNode | LogNodeType.SPCall);
			newElementsAdded.Nodes.Add("Retrieval SP Calls", retrievalSPCallActionPerformed);
			rawActionSPCalls = this.RetrieveStoredProcedureCallsFromCatalogs(true);
			if(rawActionSPCalls.Count>0)
			{
				foreach(RawSPCallDefinition spCallDefinition in rawActionSPCalls)
				{
					if(this.RetrievalSPCalls.ContainsSPCallBasedOnSP(spCallDefinition.TargetStoredProcedure))
					{
						spCallDefinition.AddToProject=false;
					}
					else
					{
						spCallDefinition.AddToProject = true;
						addedNode = new LogNode(string.Format("New Retrieval SP Call added: '{0}'", spCallDefinition.StoredProcedureName), LogNodeType.ActionDescription);
						retrievalSPCallActionPerformed.Nodes.Add("New Retrieval SP Call added: " + spCallDefinition.StoredProcedureName, addedNode);
					}
				}
				AddRawSPCallsToProject(rawActionSPCalls, true);
			}
		}


		/// <summary>
		/// Removes all objects targetting the passed in catalog from the project. Will remove
		/// all Entities, TypedViews, StoredProcedures targeting the passed in catalog name.
		/// </summary>
		/// <param name="catalog">The catalog which has to be removed from the project.</param>
		/// <returns>A LogNode instance holding all the information about the actions done by this method.</returns>
		public LogNode RemoveCatalogFromProject(IDBCatalog catalog)
		{
			LogNode actionPerformed = new LogNode(string.Format("Catalog '{0}'", catalog.CatalogName), LogNodeType.Catalog);

			ArrayList schemas = new ArrayList(catalog.DBSchemas.Values);
			LogNode schemaRemovalResults;
			foreach(IDBSchema schema in schemas)
			{
				schemaRemovalResults = RemoveSchemaFromProject(schema);
				actionPerformed.Nodes.Add(schema.SchemaOwner, schemaRemovalResults);
			}
			_catalogs.Remove(catalog);
			actionPerformed.Nodes.Add("Remove action", new LogNode("Catalog removed", LogNodeType.ActionDescription));
			return actionPerformed;
		}
		
		/// <summary>
		/// Removes all objects targeting the passed in schema from the project. Will remove
		/// all Entities, TypedViews, StoredProcedures targeting the passed in schema.
		/// </summary>
		/// <param name="schema">The schema which has to be removed from the project.</param>
		/// <returns>A LogNode instance holding all the information about the actions done by this method.</returns>
		public LogNode RemoveSchemaFromProject(IDBSchema schema)
		{
			LogNode actionPerformed = new LogNode(string.Format("Schema '{0}'", schema.SchemaOwner), LogNodeType.Schema);
			
			// remove Entities
			LogNode entityActionPerformed = new LogNode("Actions performed on Entities", LogNodeType.GroupNode | LogNodeType.Entity);
			actionPerformed.Nodes.Add("Entities", entityActionPerformed);

			ArrayList toRemove = new ArrayList();
			foreach(EntityDefinition entityDefinition in this.Entities)
			{
				if(entityDefinition.Target.ContainingSchema == schema)
				{
					toRemove.Add(entityDefinition);
				}
			}
			LogNode actionPerformedNode;
			foreach(EntityDefinition entityDefinition in toRemove)
			{
				actionPerformedNode = new LogNode(string.Format("Entity '{0}'", entityDefinition.Name), LogNodeType.Entity);
				actionPerformedNode.Nodes.Add("Remove action", new LogNode("Entity removed", LogNodeType.ActionDescription));
				entityActionPerformed.Nodes.Add(entityDefinition.Name, actionPerformedNode);
				this.Entities.Remove(entityDefinition);
			}

			// remove TypedViews
			LogNode typedViewActionPerformed = new LogNode("Actions performed on Typed Views", LogNodeType.GroupNode | LogNodeType.TypedView);
			actionPerformed.Nodes.Add("TypedViews", typedViewActionPerformed);

			toRemove = new ArrayList();
			foreach(TypedViewDefinition typedViewDefinition in this.TypedViews)
			{
				if(typedViewDefinition.TargetView.ContainingSchema == schema)
				{
					toRemove.Add(typedViewDefinition);
				}
			}
			foreach(TypedViewDefinition typedViewDefinition in toRemove)
			{
				actionPerformedNode = new LogNode(string.Format("Typed View '{0}'", typedViewDefinition.Name), LogNodeType.TypedView);
				actionPerformedNode.Nodes.Add("Remove action", new LogNode("Typed View removed", LogNodeType.ActionDescription));
				typedViewActionPerformed.Nodes.Add(typedViewDefinition.Name, actionPerformedNode);
				this.TypedViews.Remove(typedViewDefinition);
			}

			//remove action SP Call
			LogNode actionSPCallActionPerformed = new LogNode("Actions performed on Action SP Calls", LogNodeType.GroupNode | LogNodeType.SPCall);
			actionPerformed.Nodes.Add("ActionSPCalls", actionSPCallActionPerformed);

			toRemove = new ArrayList();
			foreach(SPCallDefinition spCallDefinition in this.ActionSPCalls)
			{
				if(spCallDefinition.TargetStoredProcedure.ContainingSchema == schema)
				{
					toRemove.Add(spCallDefinition);
				}
			}
			foreach(SPCallDefinition spCallDefinition in toRemove)
			{
				actionPerformedNode = new LogNode(string.Format("Action SP Call '{0}'", spCallDefinition.Name), LogNodeType.SPCall);
				actionPerformedNode.Nodes.Add("Remove action", new LogNode("Action SP Call removed", LogNodeType.ActionDescription));
				actionSPCallActionPerformed.Nodes.Add(spCallDefinition.Name, actionPerformedNode);
				this.ActionSPCalls.Remove(spCallDefinition);
			}

			//remove retrieval SP Call
			LogNode retrievalSPCallActionPerformed = new LogNode("Actions performed on Retrieval SP Calls", LogNodeType.GroupNode | LogNodeType.SPCall);
			actionPerformed.Nodes.Add("RetrievalSPCalls", retrievalSPCallActionPerformed);

			toRemove = new ArrayList();
			foreach(SPCallDefinition spCallDefinition in this.RetrievalSPCalls)
			{
				if(spCallDefinition.TargetStoredProcedure.ContainingSchema == schema)
				{
					toRemove.Add(spCallDefinition);
				}
			}
			foreach(SPCallDefinition spCallDefinition in toRemove)
			{
				actionPerformedNode = new LogNode(string.Format("Retrieval SP Call '{0}'", spCallDefinition.Name), LogNodeType.SPCall);
				actionPerformedNode.Nodes.Add("Remove action", new LogNode("Retrieval SP Call removed", LogNodeType.ActionDescription));
				retrievalSPCallActionPerformed.Nodes.Add(spCallDefinition.Name, actionPerformedNode);
				this.RetrievalSPCalls.Remove(spCallDefinition);
			}

			//remove TypedList
			ArrayList toRemove2 = new ArrayList();
			LogNode typedListActionPerformed = new LogNode("Actions performed on Typed Lists", LogNodeType.GroupNode | LogNodeType.TypedList);
			actionPerformed.Nodes.Add("TypedLists", typedListActionPerformed);
			foreach(TypedListDefinition typedListDefinition in this.TypedLists)
			{
				if(typedListDefinition.EntityToEntityAliases.Count==0)
				{
					// typed list which is unbound
					toRemove2.Add(typedListDefinition);
				}
			}

			foreach(TypedListDefinition typedListDefinition in toRemove2)
			{
				actionPerformedNode = new LogNode(string.Format("Typed List '{0}'", typedListDefinition.Name), LogNodeType.TypedList);
				this.TypedLists.Remove(typedListDefinition);
				actionPerformedNode.Nodes.Add("Remove action", new LogNode("Typed List removed", LogNodeType.ActionDescription));
				typedListActionPerformed.Nodes.Add(typedListDefinition.Name, actionPerformedNode);
			}

			// finally remove the schema itself
			IDBCatalog catalog = schema.ParentCatalog;
			catalog.DBSchemas.Remove(schema.SchemaOwner);
			actionPerformed.Nodes.Add("Remove action", new LogNode("Schema removed", LogNodeType.ActionDescription));
			return actionPerformed;
		}
		
		/// <summary>
		/// Gets a list of RawEntityDefinition objects which contain the definitions read from 
		/// the catalogs in this Project (_catalogs), including name, target, existing entities. The names of the entities 
		/// w/o containing catalog names are CreateValidName'd. Names of entities w/ containing 
		/// catalog names are checked for correctness.
		/// </summary>
		/// <param name="ignoreSystemElements">if true the system tables / views of DBMS's will be ignored. False if not</param>
		/// <returns>the just read list of raw entity definition objects</returns>
		public ArrayList RetrieveEntitiesFromCatalogs(bool ignoreSystemElements)
		{
			ArrayList entityDefinitions = new ArrayList();
			
			entityDefinitions.AddRange(RetrieveEntitiesFromCatalogs(EntityMapTargetElementType.Tables, ignoreSystemElements));
			entityDefinitions.AddRange(RetrieveEntitiesFromCatalogs(EntityMapTargetElementType.Views, ignoreSystemElements));

			return entityDefinitions;
		}

		/// <summary>
		/// Gets a list of RawEntityDefinition objects which contain the definitions read from 
		/// the catalogs in this Project (_catalogs), including name, target, existing entities. The names of the entities 
		/// w/o containing catalog names are CreateValidName'd. Names of entities w/ containing 
		/// catalog names are checked for correctness.
		/// </summary>
		/// <param name="typeOfTarget">The type of target to read</param>
		/// <param name="ignoreSystemElements">if true the system tables / views of DBMS's will be ignored. False if not</param>
		/// <returns>the just read list of raw entity definition objects</returns>
		public ArrayList RetrieveEntitiesFromCatalogs(EntityMapTargetElementType typeOfTarget, bool ignoreSystemElements)
		{
			ArrayList entityDefinitions = new ArrayList();
			
			// doesnt' have to be done inside the loop of catalogs..
			bool driverSupportsCatalogs = _databaseDriver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.CatalogFunctionality) 
												&& _databaseDriver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.Alias);
			
			// Build a list of entities which are already included in the project.
			// Put these names (if they don't appear in the _catalogs list of names)
			// in the NamesAlreadyTaken collection of the rawentitydefinition objects,
			// so Entity Naming will go well.
			// The entities already existing in the project are added to the catalog hashtable with as the key,
			// their entityname (so they're not dupe copied). All RawEntityDefinionsList's from the catalog, will
			// contain this list, except when an existing project entity is found, the entity isn't re-added to the project 
			// The list with existing entities is passed also to RetrieveEntitiesFromCatalog, because that routine constructs
			// a name for a new entity. This name can only be created calling the routine for creating such names once.
			// If a name is changed when it's already taken, an exception is raised (because the name is checked!),
			// so all names are passed along.
			Hashtable catalog = new Hashtable();
			foreach(EntityDefinition entityDefinition in _entities)
			{
				if(!catalog.ContainsKey(entityDefinition.Name.ToLower(CultureInfo.InvariantCulture)))
				{
					catalog.Add(entityDefinition.Name.ToLower(CultureInfo.InvariantCulture), entityDefinition);
				}
			}
			
			foreach(TypedViewDefinition typedViewDefinition in _typedViews)
			{
				if(!catalog.ContainsKey(typedViewDefinition.Name.ToLower(CultureInfo.InvariantCulture)))
				{
					catalog.Add(typedViewDefinition.Name.ToLower(CultureInfo.InvariantCulture), typedViewDefinition);
				}
			}
			string validName;
			foreach(IDBCatalog dbCatalog in _catalogs)
			{
				ArrayList subList = RetrieveEntitiesFromCatalog(dbCatalog, driverSupportsCatalogs, typeOfTarget, ignoreSystemElements);
				foreach(RawEntityDefinition ed in subList)
				{
					ed.NamesAlreadyTaken = catalog;		// add global hashtable
					
					// make name valid, and ascending.
					validName = ed.EntityName;
					while(catalog.ContainsKey(validName.ToLower(CultureInfo.InvariantCulture)))
					{
						validName+="_";		// keep adding until we've found a valid name.
					}

					// add entity definition object to hashtable
					ed.SetRawEntityName(validName);
					catalog.Add(validName.ToLower(CultureInfo.InvariantCulture), ed);
					
					entityDefinitions.Add(ed);
				}
			}

			return entityDefinitions;
		}

		/// <summary>
		/// Gets a list of RawTypedViewDefinition objects which contain the definitions read from 
		/// the catalogs in this Project (_catalogs), including name, target, existing elements. The names of the typed views 
		/// w/o containing catalog names are CreateValidName'd. Names of typed views w/ containing 
		/// catalog names are checked for correctness.
		/// </summary>
		/// <param name="ignoreSystemElements">if true the system tables / views of DBMS's will be ignored. False if not</param>
		/// <returns>the just read list of raw typedview definition objects</returns>
		public ArrayList RetrieveTypedViewsFromCatalogs(bool ignoreSystemElements)
		{
			ArrayList typedViewDefinitions = new ArrayList();
			
			// doesnt' have to be done inside the loop of catalogs..
			bool driverSupportsCatalogs = _databaseDriver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.CatalogFunctionality) 
				&& _databaseDriver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.Alias);
			
			// Build a list of entities which are already included in the project.
			// Put these names (if they don't appear in the _catalogs list of names)
			// in the NamesAlreadyTaken collection of the rawentitydefinition objects,
			// so Entity Naming will go well.
			// The entities already existing in the project are added to the catalog hashtable with as the key,
			// their entityname (so they're not dupe copied). All RawEntityDefinionsList's from the catalog, will
			// contain this list, except when an existing project entity is found, the entity isn't re-added to the project 
			// The list with existing entities is passed also to RetrieveEntitiesFromCatalog, because that routine constructs
			// a name for a new entity. This name can only be created calling the routine for creating such names once.
			// If a name is changed when it's already taken, an exception is raised (because the name is checked!),
			// so all names are passed along.
			Hashtable catalog = new Hashtable();
			foreach(EntityDefinition entityDefinition in _entities)
			{
				if(!catalog.ContainsKey(entityDefinition.Name.ToLower(CultureInfo.InvariantCulture)))
				{
					catalog.Add(entityDefinition.Name.ToLower(CultureInfo.InvariantCulture), entityDefinition);
				}
			}
			
			foreach(TypedViewDefinition typedViewDefinition in _typedViews)
			{
				if(!catalog.ContainsKey(typedViewDefinition.Name.ToLower(CultureInfo.InvariantCulture)))
				{
					catalog.Add(typedViewDefinition.Name.ToLower(CultureInfo.InvariantCulture), typedViewDefinition);
				}
			}
			
			string validName;
			foreach(IDBCatalog dbCatalog in _catalogs)
			{
				ArrayList subList = RetrieveTypedViewsFromCatalog(dbCatalog, driverSupportsCatalogs, ignoreSystemElements);
				foreach(RawTypedViewDefinition ed in subList)
				{
					ed.NamesAlreadyTaken = catalog;		// add global hashtable
					
					// make name valid, and ascending.
					validName = ed.TypedViewName;
					while(catalog.ContainsKey(validName.ToLower(CultureInfo.InvariantCulture)))
					{
						validName+="_";		// keep adding until we've found a valid name.
					}

					// add typed view definition object to hashtable
					ed.SetRawTypedViewName(validName);
					catalog.Add(validName.ToLower(CultureInfo.InvariantCulture), ed);
					
					typedViewDefinitions.Add(ed);
				}
			}

			return typedViewDefinitions;
		}

		/// <summary>
		/// Gets a list of RawSPCallDefinition objects which contain the definitions read from 
		/// the catalogs in this Project (_catalogs), including name, target, existing entities. The names of the SP Calls 
		/// w/o containing catalog names are CreateValidName'd. Names of SP Calls w/ containing 
		/// catalog names are checked for correctness.
		/// </summary>
		/// <param name="onlyRetrievalSPCalls">if true it will retrieve retrieval sp calls, action sp calls otherwise.</param>
		/// <returns>the just read list of raw spcall definition objects</returns>
		public ArrayList RetrieveStoredProcedureCallsFromCatalogs(bool onlyRetrievalSPCalls)
		{
			ArrayList spCallDefinitions = new ArrayList();

			// doesnt' have to be done inside the loop of catalogs..
			bool driverSupportsCatalogs = _databaseDriver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.CatalogFunctionality) 
				&& _databaseDriver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.Alias);
			
			// Build a list of sp calls which are already included in the project.
			// Put these names (if they don't appear in the _catalogs list of names)
			// in the NamesAlreadyTaken collection of the raw definition objects,
			// so naming will go well.
			// The sp calls already existing in the project are added to the catalog hashtable with as the key,
			// their name (so they're not dupe copied). All raw definition lists from the catalog, will
			// contain this list, except when an existing project sp call is found, the sp call isn't re-added to the project 
			// The list with existing sp calls is passed also to RetrieveSPCallDefinitionsFromCatalog, because that routine constructs
			// a name for a new sp call. This name can only be created calling the routine for creating such names once.
			// If a name is changed when it's already taken, an exception is raised (because the name is checked!),
			// so all names are passed along.
			Hashtable catalog = new Hashtable();
			foreach(SPCallDefinition spCallDefinition in _actionSPCalls)
			{
				catalog.Add(spCallDefinition.Name.ToLower(CultureInfo.InvariantCulture), spCallDefinition);
			}

			foreach(SPCallDefinition spCallDefinition in _retrievalSPCalls)
			{
				if(!catalog.ContainsKey(spCallDefinition.Name.ToLower(CultureInfo.InvariantCulture)))
				{
					catalog.Add(spCallDefinition.Name.ToLower(CultureInfo.InvariantCulture), spCallDefinition);
				}
			}
			
			string validName;
			foreach(IDBCatalog dbCatalog in _catalogs)
			{
				ArrayList subList = RetrieveStoredProcedureCallsFromCatalog(dbCatalog, onlyRetrievalSPCalls, driverSupportsCatalogs);
				foreach(RawSPCallDefinition sp in subList)
				{
					sp.NamesAlreadyTaken = catalog;		// add global hashtable
					
					// make name valid, and ascending.
					validName = sp.SPCallName;
					while(catalog.ContainsKey(validName.ToLower(CultureInfo.InvariantCulture)))
					{
						validName+="_";		// keep adding until we've found a valid name.
					}

					// add sp call definition object to hashtable
					sp.SetRawSPCallName(validName);
					catalog.Add(validName.ToLower(CultureInfo.InvariantCulture), sp);
					
					spCallDefinitions.Add(sp);
				}
			}

			return spCallDefinitions;
		}

		/// <summary>
		/// Retrieves all raw entities from the passed in catalog. Will not
		/// generate unique names, it just sets the name to EntityName on new entities.
		/// </summary>
		/// <param name="catalog">Catalog to retrieve information from</param>
		/// <param name="includeCatalogName">If true the catalog name may be incorporated into the entity because other catalogs
		/// also might contain similar named entities</param>
		/// <returns>list of RawEntityDefinition instances</returns>
		internal ArrayList RetrieveEntitiesFromCatalog(IDBCatalog catalog, bool includeCatalogName, EntityMapTargetElementType typeOfTarget, bool ignoreSystemElements)
		{
			Hashtable toReturn = new Hashtable();
			IDBSchema schema;
			int i =0;
			for(i = 0; i < catalog.DBSchemas.Count; i++)
			{
				schema = (IDBSchema)catalog.DBSchemas.GetByIndex(i);
				
				string validName;
				RawEntityDefinition ed;

				switch(typeOfTarget)
				{
					case EntityMapTargetElementType.Tables:
						foreach(IEntityMapTargetElement table in schema.Tables.Values)
						{
							if((!table.IsSystemElement) || (!ignoreSystemElements))
							{
								validName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(table.Name, this.EntityNameStripPattern), true, this.MakeElementNamePascalCasing, this.RemoveUnderscoresFromElementName);
								while(toReturn.ContainsKey(validName))
								{
									validName+="_";		// keep adding until we've found a valid name.
								}
								ed = new RawEntityDefinition(table, validName, catalog.CatalogName, includeCatalogName, _entities.ContainsEntityBasedOnTargetElement(table));
								toReturn.Add(validName, ed);
							}
						}
						break;
					case EntityMapTargetElementType.Views:
						foreach(IEntityMapTargetElement view in schema.Views.Values)
						{
							if((!view.IsSystemElement) || (!ignoreSystemElements))
							{	
								validName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(view.Name, this.EntityNameStripPattern), true, this.MakeElementNamePascalCasing, this.RemoveUnderscoresFromElementName);
								while(toReturn.ContainsKey(validName))
								{
									validName+="_";		// keep adding until we've found a valid name.
								}
							
								ed = new RawEntityDefinition(view, validName, catalog.CatalogName, includeCatalogName, _entities.ContainsEntityBasedOnTargetElement(view));
								toReturn.Add(validName, ed);
							}
						}
						break;
				}
			}
			
			ArrayList toReturnAs = new ArrayList(toReturn.Values);
			int j;
			
			// there are two catalogs which are equal, in an object constructor. 
			// This is highly ugly, but nevertheless.. so we've to fix this.
			RawEntityDefinition redToFix;
			for(j = 0; j < toReturnAs.Count; j++)
			{
				redToFix = (RawEntityDefinition)toReturnAs[j];
				redToFix.ContainingList = toReturnAs;
			}
			
			return toReturnAs;
		}


		/// <summary>
		/// Retrieves all raw typed views from the passed in catalog. Will not
		/// generate unique names, it just sets the name to TypedViewName on new typed views.
		/// </summary>
		/// <param name="catalog">Catalog to retrieve information from</param>
		/// <param name="includeCatalogName">If true the catalog name may be incorporated into the typedview because other catalogs
		/// also might contain similar named entities</param>
		/// <returns>list of RawTypedViewDefinition instances</returns>
		internal ArrayList RetrieveTypedViewsFromCatalog(IDBCatalog catalog, bool includeCatalogName, bool ignoreSystemElements)
		{
			Hashtable toReturn = new Hashtable();
			IDBSchema schema;
			int i =0;
			for(i = 0; i < catalog.DBSchemas.Count; i++)
			{
				schema = (IDBSchema)catalog.DBSchemas.GetByIndex(i);
				int j;
				IDBView view;
				string validName;
				RawTypedViewDefinition ed;
				
				for(j = 0; j < schema.Views.Count; j++)
				{
					view = (IDBView)schema.Views.GetByIndex(j);
					if(!_typedViews.ContainsTypedViewBasedOnView(view))
					{
						if((!view.IsSystemView) || (!ignoreSystemElements))
						{
							validName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(view.ViewName, this.TypedViewNameStripPattern), true, this.MakeElementNamePascalCasing, this.RemoveUnderscoresFromElementName);
							while(toReturn.ContainsKey(validName))
							{
								validName+="_";		// keep adding until we've found a valid name.
							}
							ed = new RawTypedViewDefinition(view, validName, catalog.CatalogName, includeCatalogName);
							ed.AddToProject=!view.IsSystemView;
							toReturn.Add(validName, ed);
						}
					}
				}
			}
			
			ArrayList toReturnAs = new ArrayList(toReturn.Values);
			int k;
			// there are two catalogs which are equal, in an object constructor. 
			// This is highly ugly, but nevertheless.. so we've to fix this.
			RawTypedViewDefinition redToFix;
			for(k = 0; k < toReturnAs.Count; k++)
			{
				redToFix = (RawTypedViewDefinition)toReturnAs[k];
				redToFix.ContainingList = toReturnAs;
			}
			
			return toReturnAs;
		}

		/// <summary>
		/// Retrieves all raw sp calls from the passed in catalog. Will not
		/// generate unique names, it just sets the name to SPCallName on new sp calls.
		/// </summary>
		/// <param name="catalog">Catalog to retrieve information from</param>
		/// <param name="onlyRetrievalSPCalls">if true it will retrieve the sps with > 0 resultsets, false otherwise</param>
		/// <param name="includeCatalogName">If true the catalog name may be incorporated into the entity because other catalogs
		/// also might contain similar named entities</param>
		/// <returns>list of RawSPCallDefinition instances</returns>
		internal ArrayList RetrieveStoredProcedureCallsFromCatalog(IDBCatalog catalog, bool onlyRetrievalSPCalls, bool includeCatalogName)
		{
			SortedList toReturn = new SortedList();
			IDBSchema schema;
			int i =0;
			for(i = 0; i < catalog.DBSchemas.Count; i++)
			{
				schema = (IDBSchema)catalog.DBSchemas.GetByIndex(i);
				int j;
				IDBStoredProcedure sp;
				string validName;
				RawSPCallDefinition ed;
				SPCallContainer spCallCollection = _actionSPCalls;
				if(onlyRetrievalSPCalls)
				{
					spCallCollection = _retrievalSPCalls;
				}

				for(j = 0; j < schema.StoredProcedures.Count; j++)
				{
					sp = (IDBStoredProcedure)schema.StoredProcedures.GetByIndex(j);
					if(((sp.AmountResultsets>0)==onlyRetrievalSPCalls) && (!spCallCollection.ContainsSPCallBasedOnSP(sp)))
					{
						validName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(sp.StoredProcedureName, this.StoredProcNameStripPattern), true, this.MakeElementNamePascalCasing, this.RemoveUnderscoresFromElementName);
						while(toReturn.ContainsKey(validName))
						{
							validName+="_";		// keep adding until we've found a valid name.
						}
						ed = new RawSPCallDefinition(sp, validName, catalog.CatalogName, includeCatalogName);
						toReturn.Add(validName, ed);
					}
				}
			}
			
			ArrayList toReturnAs = new ArrayList(toReturn.Values);
			int k;
			// there are two catalogs which are equal, in an object constructor. 
			// This is highly ugly, but nevertheless.. so we've to fix this.
			RawSPCallDefinition redToFix;
			for(k = 0; k < toReturnAs.Count; k++)
			{
				redToFix = (RawSPCallDefinition)toReturnAs[k];
				redToFix.ContainingList = toReturnAs;
			}
			return toReturnAs;
		}
			
		/// <summary>
		/// Creates a unique name for a new typed view targeting the passed in targetView.
		/// </summary>
		/// <param name="targetView">target typed view to create a unique name for</param>
		/// <returns>a string with a valid / unique name</returns>
		public string CreateUniqueNameForNewTypedView(IDBView targetView)
		{
			string newName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(targetView.ViewName, this.TypedViewNameStripPattern), true, this.MakeElementNamePascalCasing, this.RemoveUnderscoresFromElementName);
			while(_typedViews.ContainsTypedViewBasedOnName(newName))
			{
				newName+="_";		// keep adding until we've found a valid name.
			}
			return newName;
		}



		/// <summary>
		/// With the list of EntityDefinitions passed in, the R-EntityDefinitions which have AddToProject == true, will be added
		/// to the project. You can only pass in a list of RawEntityDefinition instances!
		/// </summary>
		/// <param name="rawEntitiesToAdd">list with raw entity definitions</param>
		public void AddRawEntitiesToProject(ArrayList rawEntitiesToAdd)
		{
			int addedCount = 0;
			for(int i = 0; i < rawEntitiesToAdd.Count; i++)
			{
				RawEntityDefinition redToCheck = (RawEntityDefinition)rawEntitiesToAdd[i];
				if(redToCheck.AddToProject)
				{
					if(!_entities.ContainsEntityBasedOnName(redToCheck.EntityName))
					{
						EntityDefinition ed = new EntityDefinition(redToCheck.EntityName, redToCheck.Target, this.Properties);
						_entities.Add(ed);
						addedCount++;
					}
				}
			}
			if(addedCount>0)
			{
				this.MarkProjectAsChanged();
			}
		}
			
		/// <summary>
		/// With the list of TypedViewDefinitions passed in, the R-TypedViewDefinitions which have AddToProject == true, will be added
		/// to the project. You can only pass in a list of RawTypedViewDefinition instances!
		/// </summary>
		/// <param name="rawTypedViewsToAdd">list with raw typedview definitions</param>
		public void AddRawTypedViewsToProject(ArrayList rawTypedViewsToAdd)
		{
			int addedCount = 0;
			for(int i = 0; i < rawTypedViewsToAdd.Count; i++)
			{
				RawTypedViewDefinition redToCheck = (RawTypedViewDefinition)rawTypedViewsToAdd[i];
				if(redToCheck.AddToProject)
				{
					if(!_typedViews.ContainsTypedViewBasedOnName(redToCheck.TypedViewName))
					{
						TypedViewDefinition ed = new TypedViewDefinition(redToCheck.TypedViewName, redToCheck.TargetView, this.Properties);
						_typedViews.Add(ed);
						addedCount++;
					}
				}
			}
			if(addedCount>0)
			{
				this.MarkProjectAsChanged();
			}
		}


		
		/// <summary>
		/// With the list of RawSPCallDefinition passed in, the RawSPCallDefinition which have AddToProject == true, will be added
		/// to the project. You can only pass in a list of RawSPCallDefinition instances!
		/// </summary>
		/// <param name="rawSPCallsToAdd">list with raw spcall definitions</param>
		/// <param name="onlyRetrievalSPs">if true the rawSPCalls are added to the retrieval sp container, action sp collection otherwise</param>
		public void AddRawSPCallsToProject(ArrayList rawSPCallsToAdd, bool onlyRetrievalSPs)
		{
			int addedCount = 0;
			SPCallContainer spCallCollection = _actionSPCalls;
			if(onlyRetrievalSPs)
			{
				spCallCollection = _retrievalSPCalls;
			}

			for(int i = 0; i < rawSPCallsToAdd.Count; i++)
			{
				RawSPCallDefinition redToCheck = (RawSPCallDefinition)rawSPCallsToAdd[i];
				if(redToCheck.AddToProject)
				{
					if(!spCallCollection.ContainsSPCallBasedOnName(redToCheck.SPCallName))
					{
						SPCallDefinition spd = new SPCallDefinition(redToCheck.SPCallName, redToCheck.TargetStoredProcedure, this.Properties);
						spCallCollection.Add(spd);
						addedCount++;
					}
				}
			}
			if(addedCount>0)
			{
				this.MarkProjectAsChanged();
			}
		}


		/// <summary>
		/// Adds a new TypedListDefinition to the typedlist collection of this project.
		/// </summary>
		/// <param name="nameNewTypedList">The name for the new typed list</param>
		/// <returns>the newly added typed list definition</returns>
		public TypedListDefinition AddNewTypedListToProject(string nameNewTypedList)
		{
			TypedListDefinition newDefinition = new TypedListDefinition(nameNewTypedList);
			_typedLists.Add(newDefinition);
			this.MarkProjectAsChanged();

			return newDefinition;
		}

		/// <summary>
		/// Marks the Project as changed
		/// </summary>
		public void MarkProjectAsChanged()
		{
			_isChanged=true;
			_version.MarkAsChanged();
			if(!_noChangeEvent && (ProjectChanged!=null))
			{
				ProjectChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Saves the project. The filename is taken from the ProjectLocationPathFilename property. The directory
		/// of that filename is created if it doesn't exist. Will throw an exception on failures. If succeeded, it returns true
		/// </summary>
		public bool Save()
		{
			string savePath = this.ProjectLocationPathFilename;
			if(File.Exists(savePath) && (File.GetAttributes(savePath) & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
			{
				MessageBox.Show("The file is marked readonly. Save can't continue.", "Save error.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			
			string directoryOfFile = Path.GetDirectoryName(this.ProjectLocationPathFilename);
			if(directoryOfFile.Length>0)
			{
				if(!Directory.Exists(directoryOfFile))
				{
					Directory.CreateDirectory(directoryOfFile);
				}
			}

			FileStream fileToSaveTo = null;
			try
			{
				fileToSaveTo = new FileStream(savePath, FileMode.Create);
				BinaryFormatter save = new BinaryFormatter();
				save.Serialize(fileToSaveTo, this);
			}
			catch(DirectoryNotFoundException)
			{
				MessageBox.Show("The path specified for this project is not found. Save can't continue.", "Save error.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			finally
			{
				if(fileToSaveTo!=null)
				{
					fileToSaveTo.Close();
				}
			}
			this.IsChanged = false;
			_properties.IsChanged=false;

			return true;
		}

		
		/// <summary>
		/// Loads the project from the .lgp file in the folder passed in. Will throw an exception on failures.
		/// </summary>
		/// <param name="projectPathFileName">project's file name</param>
		public static Project Load(string projectPathFileName)
		{
			LoadAssemblyLocationsFile(projectPathFileName);
			Project toReturn = null;
			AppDomain.CurrentDomain.AssemblyResolve += OnProjectLoadAssemblyResolveFailure;
			try
			{
				BinaryFormatter compressedData = new BinaryFormatter();
				if(File.Exists(projectPathFileName))
				{
					if((File.GetAttributes(projectPathFileName) & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
					{
						// open file into a memory stream
						byte[] toUse = File.ReadAllBytes(projectPathFileName);
						using(MemoryStream memoryStreamToDeserialize = new MemoryStream(toUse))
						{
							toReturn = (Project)compressedData.Deserialize(memoryStreamToDeserialize);
						}
					}
					else
					{
						FileStream compressedFile = new FileStream(projectPathFileName, FileMode.Open);
						toReturn = (Project)compressedData.Deserialize(compressedFile);
						compressedFile.Close();
					}
					toReturn.RewireEventHandlers();
					toReturn.ConvertOldCatalog();
					toReturn.ProjectLocationPathFilename = projectPathFileName;
					toReturn.ProbeForTypeConverters();
				}
			}
			catch
			{
				toReturn = null;
				throw;
			}
			finally
			{
				AppDomain.CurrentDomain.AssemblyResolve -= OnProjectLoadAssemblyResolveFailure;
			}
			return toReturn;
		}

		/// <summary>
		/// Will create a backup copy of the current project to a datetime-stamped project file. If the project is flagged as changed
		/// it will be saved first with Project.Save. 
		/// </summary>
		/// <param name="backupFilename">string to put backup filename in</param>
		/// <returns>true if succeeded, false on failures</returns>
		public bool SaveAndCreateBackup(out string backupFilename)
		{
			bool result = false;
			if(_isChanged) 
			{
				_isChanged = false;
				try
				{
					result = this.Save();
				}
				finally
				{
					if(!result)
					{
						_isChanged = true;
					}
				}
				if(!result)
				{	
					backupFilename="";
					return false;
				}
			}
			backupFilename = this.ProjectLocationPathFilename.Substring(0, this.ProjectLocationPathFilename.LastIndexOf("."));
			backupFilename = backupFilename + DateTime.Now.ToString("ddMMyyyyHHmmss");
			if(File.Exists(backupFilename))
			{
				// append '1'
				backupFilename = backupFilename + "1";
			}
			backupFilename = backupFilename + ".lgp";
			
			FileStream fileToSaveTo = null;
			try
			{
				fileToSaveTo = new FileStream(backupFilename, FileMode.Create);
				BinaryFormatter save = new BinaryFormatter();
				save.Serialize(fileToSaveTo, this);
			}
			finally
			{
				if(fileToSaveTo!=null)
				{
					fileToSaveTo.Close();
				}
			}
			return true;
		}

		/// <summary>
		/// Will map all TypeConverter Definitions and field specific ones to the project's _typeConverters
		/// hashtable
		/// </summary>
		/// <param name="systemTypeConverters">system type converter hashtable of available typeconverter definitions</param>
		public LogNode MapExistingTypeConverterInstances(Hashtable systemTypeConverters)
		{
			bool contentChanged = false;
			ArrayList tCDToRemove = new ArrayList();
			LogNode toReturn = new LogNode("Mapping of TypeConverter Instances into existing Type Converter Definitions", LogNodeType.GroupNode);
			LogNode tCDTree = new LogNode("TypeConversionDefinition migration", LogNodeType.GroupNode);
			toReturn.Nodes.Add(Guid.NewGuid(), tCDTree);
			foreach(TypeConversionDefinition tCD in _typeConversionDefinitions)
			{
				if(_typeConverters.ContainsKey(tCD.ConverterToUse.TypeFullName))
				{
					tCD.ConverterToUse.ConverterInstance = ((TypeConverterDefinition)_typeConverters[tCD.ConverterToUse.TypeFullName]).ConverterInstance;
				}
				else
				{
					// not found, try system typeconverterdefs.
					if(systemTypeConverters.ContainsKey(tCD.ConverterToUse.TypeFullName))
					{
						tCD.ConverterToUse.ConverterInstance = ((TypeConverterDefinition)systemTypeConverters[tCD.ConverterToUse.TypeFullName]).ConverterInstance;
					}
					else
					{
						tCDToRemove.Add(tCD);
						tCDTree.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("TypeConversionDefinition for .NET type '{0}' removed because the TypeConverter '{1}' with description '{2}' could not be found (missing assembly?)", tCD.DotNetTypeToConvert.ToString(), tCD.ConverterToUse.AssemblyName + "-" + tCD.ConverterToUse.TypeFullName, tCD.ConverterToUse.Description), LogNodeType.ErrorDescription));
						contentChanged = true;
					}
				}
			}
			for(int i = 0; i < tCDToRemove.Count; i++)
			{
				_typeConversionDefinitions.Remove(tCDToRemove[i]);
			}
			LogNode tCDEntityFieldTree = new LogNode("Entity Field TypeConverterDefinition migration", LogNodeType.GroupNode);
			toReturn.Nodes.Add(Guid.NewGuid(), tCDEntityFieldTree);
			foreach(EntityDefinition ed in _entities)
			{
				foreach(EntityFieldDefinition entityFieldDefinition in ed.Fields)
				{
					if(entityFieldDefinition.TypeConverter!=null)
					{
						if(_typeConverters.ContainsKey(entityFieldDefinition.TypeConverter.TypeFullName))
						{
							entityFieldDefinition.TypeConverter.ConverterInstance = ((TypeConverterDefinition)_typeConverters[entityFieldDefinition.TypeConverter.TypeFullName]).ConverterInstance;
						}
						else
						{
							// not found, try system typeconverterdefs.
							if(systemTypeConverters.ContainsKey(entityFieldDefinition.TypeConverter.TypeFullName))
							{
								entityFieldDefinition.TypeConverter.ConverterInstance = ((TypeConverterDefinition)systemTypeConverters[entityFieldDefinition.TypeConverter.TypeFullName]).ConverterInstance;
							}
							else
							{
								tCDEntityFieldTree.Nodes.Add(Guid.NewGuid(), 
																new LogNode(string.Format("TypeConverterDefinition '{0}' removed from field {1}.{2} because the TypeConverter '{3}' could not be found (missing assembly?). Type reset to default type {4}", entityFieldDefinition.TypeConverter.TypeFullName, ed.Name, entityFieldDefinition.FieldName, entityFieldDefinition.TypeConverter.AssemblyName + "-" + entityFieldDefinition.TypeConverter.TypeFullName, entityFieldDefinition.MappedField.TypeDefinition.DBTypeAsNETType.FullName), LogNodeType.ErrorDescription));
								contentChanged = true;
								entityFieldDefinition.RemoveTypeConverter();
							}
						}
					}
				}
			}
			LogNode tCDTypedViewFieldTree = new LogNode("Typed View Field TypeConverterDefinition migration", LogNodeType.GroupNode);
			toReturn.Nodes.Add(Guid.NewGuid(), tCDTypedViewFieldTree);
			foreach(TypedViewDefinition tvd in _typedViews)
			{
				foreach(TypedViewFieldDefinition typedViewFieldDefinition in tvd.Fields)
				{
					if(typedViewFieldDefinition.TypeConverter!=null)
					{
						if(_typeConverters.ContainsKey(typedViewFieldDefinition.TypeConverter.TypeFullName))
						{
							typedViewFieldDefinition.TypeConverter.ConverterInstance = ((TypeConverterDefinition)_typeConverters[typedViewFieldDefinition.TypeConverter.TypeFullName]).ConverterInstance;
						}
						else
						{
							// not found, try system typeconverterdefs.
							if(systemTypeConverters.ContainsKey(typedViewFieldDefinition.TypeConverter.TypeFullName))
							{
								typedViewFieldDefinition.TypeConverter.ConverterInstance = ((TypeConverterDefinition)systemTypeConverters[typedViewFieldDefinition.TypeConverter.TypeFullName]).ConverterInstance;
							}
							else
							{
								tCDTypedViewFieldTree.Nodes.Add(Guid.NewGuid(), 
																new LogNode(string.Format("TypeConverterDefinition '{0}' removed from field {1}.{2} because the TypeConverter '{3}' could not be found (missing assembly?). Type reset to default type {4}", typedViewFieldDefinition.TypeConverter.TypeFullName, tvd.Name, typedViewFieldDefinition.FieldName, typedViewFieldDefinition.TypeConverter.AssemblyName + "-" + typedViewFieldDefinition.TypeConverter.TypeFullName, typedViewFieldDefinition.MappedField.TypeDefinition.DBTypeAsNETType.FullName), LogNodeType.ErrorDescription));
								contentChanged = true;
								typedViewFieldDefinition.RemoveTypeConverter();
							}
						}
					}
				}
			}

			if(contentChanged)
			{
				this.MarkProjectAsChanged();
				return toReturn;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Will find a type converter matching the passed in type def. Will search the type converter definitions list
		/// for the best matching definition.
		/// </summary>
		/// <param name="typeDefinition">typedefinition to find a type converter for</param>
		/// <returns>if found a non-null TypeConverter reference, otherwise null</returns>
		internal TypeConverterDefinition FindMatchingTypeConverter(IDBTypeDefinition typeDefinition)
		{
			TypeConverterDefinition toReturn = null;
			TypeConversionDefinition foundTCD = null;
			int equalCount = 0, itemCount;
			foreach(TypeConversionDefinition tcd in _typeConversionDefinitions)
			{
				itemCount = 0;
				if(tcd.DotNetTypeToConvert == typeDefinition.DBTypeAsNETType)
				{
					// type to convert is the same
					itemCount++;
					if(tcd.DbTypeSet)
					{
						// both set, do check
						if (typeDefinition.DBType != tcd.DbType)
						{
							// not the same, so n/a
							continue;
						}
						// is the same, 
						itemCount++;
					}
					if(tcd.LengthSet)
					{
						// both set, do check
						if(typeDefinition.Length != tcd.Length)
						{
							// not the same, so n/a
							continue;
						}
						// is the same, 
						itemCount++;
					}
					if(tcd.PrecisionSet)
					{
						// both set, do check
						if(typeDefinition.Precision != tcd.Precision)
						{
							// not the same, so n/a
							continue;
						}
						// is the same, 
						itemCount++;
					}
					if(tcd.ScaleSet)
					{
						// both set, do check
						if(typeDefinition.Scale != tcd.Scale)
						{
							// not the same, so n/a
							continue;
						}
						// is the same, 
						itemCount++;
					}
					if(itemCount > equalCount)
					{
						foundTCD = tcd;
						equalCount = itemCount;
					}
				}
			}
			if(foundTCD!=null)
			{
				toReturn = foundTCD.ConverterToUse;
			}

			return toReturn;
		}
		
		/// <summary>
		/// Converts the old 1-catalog collection to the new collection and corrects schema ref's and other missing vars
		/// </summary>
		internal void ConvertOldCatalog()
		{
			if(!_oldCatalogVersion)
			{
				return;
			}
			foreach(DictionaryEntry entry in this._catalogs[0].DBSchemas)
			{
				((IDBSchema)entry.Value).ParentCatalog = _catalogs[0];
			}
			switch(this._databaseDriverID)
			{
				case "FBAE9964-8A54-4955-921B-827EDD41FFB4":	// Microsoft SQL Server driver or higher
				case "A8034CB0-319D-4cdd-BC7D-1E7CFDBA3B74":	// Sybase ASEs
				case "84047E6F-B0F6-46dd-B17A-56DB886F6C8F":	// Sybase ASAs
					((DBCatalog)_catalogs[0]).CatalogName = (string)_connectionElements[ConnectionElement.DatabaseName];
					_connectionElements[ConnectionElement.SchemaOwner]=((DBCatalog)_catalogs[0]).CatalogName;
					ArrayList tempOwnerNamesList = new ArrayList();
					foreach(DBSchema schema in ((DBCatalog)_catalogs[0]).DBSchemas.Values)
					{
						tempOwnerNamesList.Add(schema.SchemaOwner);
					}
					_connectionElements.Add(ConnectionElement.SchemaOwners, tempOwnerNamesList);
					foreach(DBSchema oldSchema in ((DBCatalog)_catalogs[0]).DBSchemas.Values)
					{
						SortedList newSeqList = new SortedList(oldSchema.Sequences.Count);
						foreach(IDBSequence seq in oldSchema.Sequences.Values)
						{
							seq.SequenceName = oldSchema.SchemaOwner + "." + seq.SequenceName;
							newSeqList.Add(seq.SequenceName, seq);
						}
						oldSchema.Sequences = newSeqList;
					}
					foreach(EntityDefinition ed in _entities)
					{
						foreach(EntityFieldDefinition efd in ed.Fields)
						{
							if(efd.IsIdentity && (efd.MappedField.SequenceToUse != null))
							{
								efd.IdentityValueSequenceName = efd.MappedField.Parent.ContainingSchema.SchemaOwner + "." + efd.IdentityValueSequenceName;
								ed.IsChanged = false;
							}
						}
					}
					this._isChanged = false;
					break;
				case "4F77DEE6-918E-4a53-8B3B-A076B00A3E0D":	// ODBC SQL-92+ driver
					if(this._connectionElements.Contains(ConnectionElement.DatabaseName))
					{
						string catStoredName = (string)_connectionElements[ConnectionElement.DatabaseName];
						_connectionElements.Remove(ConnectionElement.DatabaseName);
						_connectionElements.Add(ConnectionElement.CatalogName, catStoredName);
					}
					break;
				case "2D18D138-1DD2-467E-86CC-4838250611AE":	// Oracle 8i Driver
					// move the single schema owner into the list of schema owners
					ArrayList newEntityList = new ArrayList();
					newEntityList.Add((string)_connectionElements[ConnectionElement.SchemaOwner]);
					_connectionElements.Add(ConnectionElement.SchemaOwners, newEntityList);
					break;
			}
		}

		/// <summary>
		/// Will load all assemblies found in the project's additional type converter folder and will
		/// register the TypeConverter types found in them.
		/// </summary>
		internal void ProbeForTypeConverters()
		{
			if(_properties.AdditionalTypeConverterFolder.Length<=0)
			{
				return;
			}
			string folderPath = string.Empty;
			if(_properties.AdditionalTypeConverterFolder.StartsWith(@".\") || _properties.AdditionalTypeConverterFolder.StartsWith(@"..\"))
			{
				string path = this.ProjectLocationPathFilename.Substring(0, this.ProjectLocationPathFilename.LastIndexOf(@"\"));
				folderPath = Path.Combine(path, _properties.AdditionalTypeConverterFolder);
			}
			else
			{
				folderPath = _properties.AdditionalTypeConverterFolder;
			}
			if(!Directory.Exists(folderPath))
			{
				// do nothing
				return;
			}
			ArrayList filenames = new ArrayList(Directory.GetFiles(folderPath, "*.dll"));
			Assembly toInspect = null;
			foreach(string filename in filenames)
			{
				try
				{
					toInspect = Assembly.LoadFile(filename);
					if(toInspect == null)
					{
						// couldn't find one of the assemblies.. 
						continue;
					}
					GeneralUtils.ProcessAssemblyForTypeConverters(toInspect, _typeConverters);
				}
				catch {}
			}
		}

		#region Class Private methods

		/// <summary>
		/// Rewires event handlers after deserialization, otherwise they won't work anymore.
		/// </summary>
		internal void RewireEventHandlers()
		{
			if(_entities!=null)
			{
				_entities.EntityContainerChanged+= new EventHandler(OnEntityContainerChanged);
				_entities.PostDeserializationLogic();
			}
			if(_typedLists!=null)
			{
				_typedLists.TypedListContainerChanged+= new EventHandler(OnTypedListContainerChanged);
				_typedLists.PostDeserializationLogic();
			}
			if(_typedViews!=null)
			{
				_typedViews.TypedViewContainerChanged += new EventHandler(OnTypedViewContainerChanged);
				_typedViews.PostDeserializationLogic();
			}
			if(_retrievalSPCalls!=null)
			{
				_retrievalSPCalls.SPCallContainerChanged += new EventHandler(OnSPCallContainerChanged);
				_retrievalSPCalls.SPCallMove += new EventHandler(OnSPCallMoveRetrieval);
				_retrievalSPCalls.PostDeserializationLogic();
			}
			if(_actionSPCalls!=null)
			{
				_actionSPCalls.SPCallContainerChanged += new EventHandler(OnSPCallContainerChanged);
				_actionSPCalls.SPCallMove += new EventHandler(OnSPCallMoveAction);
				_actionSPCalls.PostDeserializationLogic();
			}

			this._catalogs.CatalogChanged += new EventHandler(OnCatalogChanged);
			this._catalogs.CollectionChanged += new EventHandler(OnCatalogsChanged);

			foreach(ProjectElementGroup group in this._projectElementGroups.Values)
			{
				group.RewireEventHandlers();
			}
		}
		#endregion


		#region Class Private Proxy methods
		/// <summary>
		/// Event handler for the _entities container collection class
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnEntityContainerChanged(object sender, EventArgs e)
		{
			// the content of the collection has changed, just mark project as changed
			this.MarkProjectAsChanged();
		}


		/// <summary>
		/// Event handler for the _typedLists container collection class
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnTypedListContainerChanged(object sender, EventArgs e)
		{
			// the content of the collection has changed, just mark project as changed
			this.MarkProjectAsChanged();
		}


		/// <summary>
		/// Event handler for the _typedViews container collection class
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnTypedViewContainerChanged(object sender, EventArgs e)
		{
			// the content of the collection has changed, just mark project as changed
			this.MarkProjectAsChanged();
		}


		/// <summary>
		/// Event handler for the _retrievalSPCalls and _actionSPCalls container collections classes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnSPCallContainerChanged(object sender, EventArgs e)
		{
			// the content of the collection has changed, just mark project as changed
			this.MarkProjectAsChanged();
		}


		/// <summary>
		/// Event handler for when the retrieval sp call container fires its move event because
		/// an item was added to the container, and this item has 0 resultsets so it has to be moved to
		/// the action sp call container.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnSPCallMoveRetrieval(object sender, EventArgs e)
		{
			// Move the sp call definition from the retrieval SP Call container to the action SP Call container:
			// Find it in the retrieval sp call container and move it to the action sp call container.
			SPCallDefinition definitionToMove = (SPCallDefinition)sender;
			if(_actionSPCalls!=null)
			{
				_retrievalSPCalls.Remove(definitionToMove);
				_actionSPCalls.Add(definitionToMove);

				if(ActionSPCallContainerChanged!=null)
				{
					ActionSPCallContainerChanged(_actionSPCalls, new EventArgs());
				}
			}
		}


		/// <summary>
		/// Event handler for when the action sp call container fires its move event because
		/// an item was added to the container, and this item has 1 or more resultsets so it has to be moved to
		/// the retrieval sp call container.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnSPCallMoveAction(object sender, EventArgs e)
		{
			// Move the sp call definition from the action SP Call container to the retrieval SP Call container:
			// Find it in the action sp call container and move it to the retrieval sp call container.
			SPCallDefinition definitionToMove = (SPCallDefinition)sender;
			SPCallContainer fromColl = null;
			SPCallContainer toColl = null;
			if(definitionToMove.AmountResultsets>0)
			{
				fromColl = _actionSPCalls;
				toColl = _retrievalSPCalls;
			}
			else
			{
				fromColl = _retrievalSPCalls;
				toColl = _actionSPCalls;
			}
			if((fromColl!=null) && (toColl!=null))
			{
				fromColl.RemoveInternal(definitionToMove);
				toColl.Add(definitionToMove);

				// fire both events
				if(RetrievalSPCallContainerChanged!=null)
				{
					RetrievalSPCallContainerChanged(_retrievalSPCalls, new EventArgs());
				}
				if(ActionSPCallContainerChanged!=null)
				{
					ActionSPCallContainerChanged(_actionSPCalls, new EventArgs());
				}
			}
		}
		

		/// <summary>
		/// Event handler for the _catalogs member
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCatalogChanged(object sender, EventArgs e)
		{
			// the content of the collection has changed, just mark project as changed
			this.MarkProjectAsChanged();
		}


		/// <summary>
		/// Event handler for the _customProperties member
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _customProperties_ContentChanged(object sender, EventArgs e)
		{
			// the content of the collection has changed, just mark project as changed
			this.MarkProjectAsChanged();
		}


		/// <summary>
		/// Event handler for the _catalogs member
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCatalogsChanged(object sender, EventArgs e)
		{
			// the content of the collection has changed, just mark project as changed
			this.MarkProjectAsChanged();
		}

		#endregion

		static Assembly OnProjectLoadAssemblyResolveFailure(object sender, ResolveEventArgs args)
		{
			if(_unknownResolvedAssemblies.ContainsKey(args.Name))
			{
				return _unknownResolvedAssemblies[args.Name];
			}
			Assembly toReturn = null;
			string filename = string.Empty;
			if(!_assemblyLocations.TryGetValue(args.Name, out filename))
			{
				OpenFileDialog choseFileDlg = new OpenFileDialog();
				choseFileDlg.Filter = "Assemblies (*.dll)|*.dll|All files (*.*)|*.*";
				choseFileDlg.Title = "Couldn't find assembly '" + args.Name + "', please select the assembly manually.";
				if(choseFileDlg.ShowDialog()==DialogResult.OK)
				{
					filename = choseFileDlg.FileName;
				}
				else
				{
					return typeof(Project).Assembly;
				}
			}
			toReturn = Assembly.LoadFile(filename);
			if(toReturn != null)
			{
				if(!_unknownResolvedAssemblies.ContainsKey(args.Name))
				{
					_unknownResolvedAssemblies.Add(args.Name, toReturn);
				}
			}
			return toReturn;
		}

		static void LoadAssemblyLocationsFile(string projectPathFileName)
		{
			_assemblyLocations = new Dictionary<string,string>();
			string assemblyLocationsFile = string.Format("{0}.assemblylocations", projectPathFileName);
			if(!File.Exists(assemblyLocationsFile))
			{
				return;
			}
			string projectLocation = Path.GetDirectoryName(projectPathFileName);
			try
			{
				XmlDocument locationsDoc = new XmlDocument();
				locationsDoc.Load(assemblyLocationsFile);
				XmlNamespaceManager xmlnsManager = GeneralUtils.GetNamespaceManager(locationsDoc);
				XmlNodeList assemblies = locationsDoc.SelectNodes("/sd:assemblyLocations/sd:assemblyLocation", xmlnsManager);
				string name, fileNameValue, fullPath;
				foreach(XmlNode assemblyNode in assemblies)
				{
					name = GeneralUtils.GetAttributeValue(assemblyNode, "name");
					fileNameValue = GeneralUtils.GetAttributeValue(assemblyNode, "filename");
					if(!_assemblyLocations.ContainsKey(name))
					{
						fullPath = fileNameValue;
						if(fileNameValue.StartsWith(@".\") || fileNameValue.StartsWith(@"..\"))
						{
							fullPath = Path.Combine(projectLocation, fileNameValue);
						}
						_assemblyLocations.Add(name, fullPath);
					}
				}
			}
			catch(Exception ex)
			{
				throw new ApplicationException(string.Format("The file '{0}' couldn't be loaded due to an error: '{1}'", assemblyLocationsFile, ex.Message), ex);
			}
		}
	}
}
