using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Property container used when code generator runs as a (standalone) application. Each project has an instance of this class.
	/// </summary>
	[DefaultProperty("AdditionalTasksFolder")]
	[Serializable()]
	public class ProjectProperties : ISerializable
	{
		#region Member variables
		private string _projectName;
		private string _projectCreator;
		private string _projectLocationPathFilename;
		private string _entityNameStripPattern;
		private string _typedViewNameStripPattern;
		private string _storedProcNameStripPattern;
		private string _rootNamespace;
		private string _connectionStringKeyName;
		private string _entityFieldNameStripPattern;
		private string _typedViewFieldNameStripPattern;
		private string _fieldMappedOnManyToManyPattern;
		private string _fieldMappedOnOneManyToOnePattern;
		private string _additionalTasksFolder;
		private string _additionalTemplatesFolder;
		private string _adapterDbSpecificSubFolderName;
		private string _adapterDbGenericSubFolderName;
		private string _adapterDbSpecificNamespaceSuffix;
		private string _fieldMappedOnOneToManyPattern;
		private string _adapterDbSpecificProjectFileSuffix;
		private string _adapterDbGenericProjectFileSuffix;
		private string _additionalTypeConverterFolder;
		private bool _isChanged;
		private bool _removeUnderscoresFromElementName;
		private bool _makeElementNamePascalCasing;
		private bool _retrieveDBCustomProperties;
		private bool _tdlEmitTimeDateInOutputFiles;
		private bool _cleanUpVsNetProjects;
		private bool _autoAssignTypeConverterToNewField;
		private bool _lazyLoadingWithoutResultReturnsNew;
		private bool _enforcePascalCasingAlways;
		private bool _failCodeGenerationOnWriteError;
		private bool _generateNullableFieldsAsNullableTypes;
		private bool _convertNulledReferenceTypesToDefaultValue;
		private EncodingType _encodingToUse;

		// preset default patterns
		internal static readonly string EntityNameStripPatternDefault = "{tbl_}{}";
		internal static readonly string TypedViewNameStripPatternDefault = "{vw_}{}";
		/// <summary>
		/// An empty prefix group and an empty suffix group mean field names are not stripped at all
		/// by default.
		/// </summary>
		internal static readonly string EntityFieldNameStripPatternDefault = "{}{}";
		internal static readonly string TypedViewFieldNameStripPatternDefault = "{}{}";
		/// <summary>
		/// Two prefixes are listed, so a procedure named pr_GetOrders or sp_GetOrders both lose
		/// their prefix. The suffix group is empty.
		/// </summary>
		internal static readonly string StoredProcNameStripPatternDefault = "{pr_, sp_}{}";
		/// <summary>
		/// The placeholders in braces with a dollar sign are filled in per relation. With end
		/// entity Order and intermediate entity OrderLine this default gives
		/// OrderCollectionViaOrderLine.
		/// </summary>
		internal static readonly string FieldMappedOnManyToManyPatternDefault = "{$EndEntityName}CollectionVia{$IntermediateEntityName}";
		internal static readonly string FieldMappedOnOneManyToOnePatternDefault = "{$EndEntityName}";
		internal static readonly string FieldMappedOnOneToManyPatternDefault = "{$EndEntityName}";
		/// <summary>
		/// These defaults are used both by the parameterless constructor and as fallbacks when
		/// loading older project files. Changing one changes what new projects and upgraded
		/// projects receive.
		/// </summary>
		internal static readonly string AdapterDbSpecificNamespaceSuffixDefault = "DatabaseSpecific";
		internal static readonly string AdapterDbSpecificProjectFileSuffixDefault = "DBSpecific";
		internal static readonly string AdapterDbGenericSubFolderNameDefault = "DatabaseGeneric";
		internal static readonly string AdapterDbSpecificSubFolderNameDefault = "DatabaseSpecific";
		#endregion

		#region Default class initialize
		/// <summary>
		/// CTor
		/// </summary>
		public ProjectProperties()
		{
			// The defaults set here must agree with the fallbacks used in the deserialization
			// constructor, so that a new project and an upgraded project missing a key behave the
			// same.
			_projectName = "";
			_projectCreator = "";
			_projectLocationPathFilename = "";
			_entityNameStripPattern = ProjectProperties.EntityNameStripPatternDefault;
			_typedViewNameStripPattern = ProjectProperties.TypedViewNameStripPatternDefault;
			_entityFieldNameStripPattern = ProjectProperties.EntityFieldNameStripPatternDefault;
			_typedViewFieldNameStripPattern = ProjectProperties.TypedViewFieldNameStripPatternDefault;
			_storedProcNameStripPattern = ProjectProperties.StoredProcNameStripPatternDefault;
			_rootNamespace = "";
			// A freshly constructed project starts unchanged. None of the assignments below go
			// through the property setters, so they do not set the flag.
			_isChanged = false;
			// This is the only default here that comes from ApplicationConstants instead of this
			// class's static fields.
			_connectionStringKeyName = ApplicationConstants.DefaultConnectionStringKeyName;
			_encodingToUse = EncodingType.UTF8;
			_retrieveDBCustomProperties = true;
			_removeUnderscoresFromElementName = true;
			_makeElementNamePascalCasing = true;
			_fieldMappedOnManyToManyPattern = ProjectProperties.FieldMappedOnManyToManyPatternDefault;
			_fieldMappedOnOneManyToOnePattern = ProjectProperties.FieldMappedOnOneManyToOnePatternDefault;
			_fieldMappedOnOneToManyPattern = ProjectProperties.FieldMappedOnOneToManyPatternDefault;
			_tdlEmitTimeDateInOutputFiles = true;
			_cleanUpVsNetProjects = false;
			_additionalTasksFolder = String.Empty;
			_additionalTemplatesFolder = String.Empty;
			_adapterDbSpecificNamespaceSuffix = ProjectProperties.AdapterDbSpecificNamespaceSuffixDefault;
			// The generic project file suffix defaults to empty, while the specific one gets
			// "DBSpecific". The generic project file therefore keeps its plain name unless this is
			// set.
			_adapterDbGenericProjectFileSuffix = String.Empty;
			_adapterDbSpecificProjectFileSuffix = ProjectProperties.AdapterDbSpecificProjectFileSuffixDefault;
			_adapterDbGenericSubFolderName = ProjectProperties.AdapterDbGenericSubFolderNameDefault;
			_adapterDbSpecificSubFolderName= ProjectProperties.AdapterDbSpecificSubFolderNameDefault;
			_additionalTypeConverterFolder = String.Empty;
			_autoAssignTypeConverterToNewField = false;
			_lazyLoadingWithoutResultReturnsNew = true;
			_enforcePascalCasingAlways = true;
			_failCodeGenerationOnWriteError = false;
			_generateNullableFieldsAsNullableTypes = true;
			_convertNulledReferenceTypesToDefaultValue = true;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// A flag which tells if the project is changed since the creation or the last save of this project.
		/// </summary>
		[Browsable(false)]
		public bool IsChanged
		{
			// This is the only public way to clear the flag. Every other setter can only raise it.
			get { return _isChanged;}
			// Callers reset this to false after saving. Setting it does not itself mark the
			// project as changed.
			set { _isChanged = value;}
		}


		/// <summary>
		/// Connectionstringkeyname
		/// </summary>
		[Category ("Output settings")]
		[Description ("The key in the generated config file under which the connection string is stored.")]
		public string ConnectionStringKeyName
		{
			get { return _connectionStringKeyName;}
			set
			{
				// The comparison is taken before the assignment, so assigning the current value
				// leaves the flag alone. String inequality compares by value and handles null
				// without throwing.
				bool changed = _connectionStringKeyName != value;
				_connectionStringKeyName = value;
				// The flag is combined with OR, so changing a value and later changing it back
				// still leaves the project marked as changed until IsChanged is reset.
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// Rootnamespace
		/// </summary>
		[Category ("Output settings")]
		[Description ("The initial root namespace to use for code generation.")]
		public string RootNameSpace
		{
			get { return _rootNamespace;}
			set
			{
				bool changed = _rootNamespace != value;
				_rootNamespace = value;
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// Prjectname
		/// </summary>
		[Category ("Misc")]
		[Description ("The name of the project.")]
		public string ProjectName
		{
			get { return _projectName;}
			set
			{
				bool changed = _projectName != value;
				_projectName = value;
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// Projectcreator
		/// </summary>
		[Category ("Misc")]
		[Description ("The name of the person who created this project.")]
		public string ProjectCreator
		{
			get { return _projectCreator;}
			set
			{
				bool changed = _projectCreator!=value;
				_projectCreator = value;
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// Project location path file-name
		/// </summary>
		[Browsable(false)]
		public string ProjectLocationPathFilename
		{
			// The location is not shown in the property grid and its setter does not raise the
			// change flag. Moving or renaming the project file is therefore not treated as an
			// unsaved edit, although the value is still saved.
			get { return _projectLocationPathFilename; }
			set { _projectLocationPathFilename = value; }
		}


		/// <summary>
		/// EntityNameStripPattern
		/// </summary>
		[Category ("Name construction")]
		[Description ("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the entity's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive. Example: prefix strip pattern tbl_ and suffix strip pattern _dev will form the strip pattern {tbl_}{_dev}.")]
		public string EntityNameStripPattern
		{
			get { return _entityNameStripPattern;}
			set
			{
				bool changed = _entityNameStripPattern != value;
				_entityNameStripPattern = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// TypedViewNameStripPattern
		/// </summary>
		[Category ("Name construction")]
		[Description ("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the typed view's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive. Example: prefix strip pattern vw_ and suffix strip pattern _dev will form the strip pattern {vw_}{_dev}.")]
		public string TypedViewNameStripPattern
		{
			get { return _typedViewNameStripPattern;}
			set
			{
				bool changed = _typedViewNameStripPattern != value;
				_typedViewNameStripPattern = value;
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// EntityFieldNameStripPattern
		/// </summary>
		[Category ("Name construction")]
		[Description ("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the entity field's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive.")]
		public string EntityFieldNameStripPattern
		{
			get { return _entityFieldNameStripPattern;}
			set
			{
				bool changed = _entityFieldNameStripPattern != value;
				_entityFieldNameStripPattern = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// TypedViewFieldNameStripPattern
		/// </summary>
		[Category ("Name construction")]
		[Description ("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the typed view field's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive.")]
		public string TypedViewFieldNameStripPattern
		{
			get { return _typedViewFieldNameStripPattern;}
			set
			{
				bool changed = _typedViewFieldNameStripPattern != value;
				_typedViewFieldNameStripPattern = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// StoredProcNameStripPattern
		/// </summary>
		[Category ("Name construction")]
		[Description ("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the stored procedure's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive. Example: prefix strip patterns pr_ and sp_ and suffix strip pattern _dev will form the strip pattern {pr_, sp_}{_dev}.")]
		public string StoredProcNameStripPattern
		{
			get { return _storedProcNameStripPattern;}
			set
			{
				bool changed = _storedProcNameStripPattern != value;
				_storedProcNameStripPattern = value;
				_isChanged |= changed;
			}
		}



		/// <summary>
		/// The Encoding type which is used to encode files rendered by code generation tasks.
		/// </summary>
		[Category ("Output settings")]
		[Description ("The encoding to use for text files being written by the generator task performers. Use UTF8 if you use Visual SourceSafe, as Visual SourceSafe can't handle unicoded textfiles.")]
		public EncodingType EncodingToUse
		{
			get { return _encodingToUse;}
			set 
			{
				// This is the same pattern for the enum: a value comparison before the assignment,
				// then the flag is ORed in.
				bool changed = (_encodingToUse!=value);
				_encodingToUse = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// When set to true, all custom property data of the database objects a new project object is based on will be copied to the object's Custom Properties. 
		/// </summary>
		[Category ("Misc")]
		[Description ("When set to true, all custom property data of the database objects a new project object is based on will be copied to the object's Custom Properties.")]
		public bool RetrieveDBCustomProperties
		{
			get { return _retrieveDBCustomProperties; }
			set 
			{
				// The boolean setters follow the same rule: only a real change sets the flag, and
				// nothing here clears it.
				bool changed = (_retrieveDBCustomProperties!=value);
				_retrieveDBCustomProperties = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// When set to true, all names of new entities, entity fields, typed views etc. will be properly PasCal cased. This means that each character in the name is lowercased, except the first character after each word boundary ('_' or ' ') and the first character. All spaces are always removed. When set to false, the name is left untouched, except for the first character, which will always be UpperCase.  
		/// </summary>
		[Category ("Name construction")]
		[Description ("When set to true, all names of new entities, entity fields, typed views etc. will be properly PasCal cased. This means that each character in the name is lowercased, except the first character after each word boundary ('_' or ' ') and the first character. All spaces are always removed. When set to false, the name is left untouched, except for the first character, which will always be UpperCase.")]
		public bool MakeElementNamePascalCasing
		{
			get { return _makeElementNamePascalCasing; }
			set 
			{
				bool changed = (_makeElementNamePascalCasing!=value);
				_makeElementNamePascalCasing = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// When set to true, the setting 'MakeElementNamePascalCasing' is enforced always. When set to false, the setting 'MakeElementNamePascalCasing' is enforced only when names for new elements are created. 
		/// </summary>
		[Category ("Name construction")]
		[Description ("When set to true, the setting 'MakeElementNamePascalCasing' is enforced always. When set to false, the setting 'MakeElementNamePascalCasing' is enforced only when names for new elements are created.")]
		public bool EnforcePascalCasingAlways
		{
			get { return _enforcePascalCasingAlways; }
			set 
			{
				bool changed = (_enforcePascalCasingAlways!=value);
				_enforcePascalCasingAlways = value;
				_isChanged |= changed;
			}
		}



		/// <summary>
		/// When set to true, all single underscores in names of new entities, entity fields, typed views etc. will be removed. When set to false, the name is left untouched.
		/// </summary>
		[Category ("Name construction")]
		[Description ("When set to true, all single underscores in names of new entities, entity fields, typed views etc. will be removed. When set to false, the name is left untouched.")]
		public bool RemoveUnderscoresFromElementName
		{
			get { return _removeUnderscoresFromElementName; }
			set 
			{
				bool changed = (_removeUnderscoresFromElementName!=value);
				_removeUnderscoresFromElementName = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// Gets / sets the pattern which is used to construct the names for Fields mapped on m:n relations
		/// </summary>
		[Category ("Name construction")]
		[Description ("The pattern which is used to construct the names for Fields mapped on m:n relations. Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, {$IntermediateEntityName} for the name of the intermediate entity, {$StartEntityFieldNames} for all the names of the fields of the relation in start entity, {$EndEntityFieldNames} for all the names of the fields of the relation in the end entity and any literal text. An element can be mentioned more than once.")]
		public string FieldMappedOnManyToManyPattern
		{
			get { return _fieldMappedOnManyToManyPattern; }
			set
			{
				bool changed = (_fieldMappedOnManyToManyPattern!=value);
				_fieldMappedOnManyToManyPattern = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// Gets / sets the pattern which is used to construct the names for Fields mapped on m:1 or 1:1 relations
		/// </summary>
		[Category ("Name construction")]
		[Description ("The pattern which is used to construct the names for Fields mapped on m:1 or 1:1 relations. Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, {$StartEntityFieldNames} for all the names of the fields of the relation in start entity, {$EndEntityFieldNames} for all the names of the fields of the relation in the end entity and any literal text. An element can be mentioned more than once.")]
		public string FieldMappedOnOneManyToOnePattern
		{
			get { return _fieldMappedOnOneManyToOnePattern; }
			set
			{
				bool changed = (_fieldMappedOnOneManyToOnePattern!=value);
				_fieldMappedOnOneManyToOnePattern = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// Gets / sets the pattern which is used to construct the names for Fields mapped on 1:n relations
		/// </summary>
		[Category ("Name construction")]
		[Description ("The pattern which is used to construct the names for Fields mapped on 1:n relations. Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, {$StartEntityFieldNames} for all the names of the fields of the relation in start entity, {$EndEntityFieldNames} for all the names of the fields of the relation in the end entity and any literal text. An element can be mentioned more than once.")]
		public string FieldMappedOnOneToManyPattern
		{
			get { return _fieldMappedOnOneToManyPattern; }
			set
			{
				bool changed = (_fieldMappedOnOneToManyPattern!=value);
				_fieldMappedOnOneToManyPattern = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// When set to true (default), the TDL code emitter will emit the time and date for <[Time]> statement, otherwise nothing will be emitted for that statement. Set to false only if you need files to stay the same if they're not effectively changed, for example for VSS.
		/// </summary>
		[Category ("Task performers")]
		[Description ("When set to true (default), the TDL code emitter will emit the time and date for <[Time]> statement, otherwise nothing will be emitted for that statement. Set to false only if you need files to stay the same if they're not effectively changed, for example for VSS.")]
		public bool TdlEmitTimeDateInOutputFiles
		{
			get { return _tdlEmitTimeDateInOutputFiles;}
			set
			{
				bool changed = (_tdlEmitTimeDateInOutputFiles!=value);
				_tdlEmitTimeDateInOutputFiles = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// When set to true (default), lazy loading functionality which fetches a m:1 or 1:1 related entity will return a new entity when the related entity to fetch is not found. When set to false, it will return null (Nothing). 
		/// </summary>
		[Category ("Task performers")]
		[Description ("SelfServicing specific: when set to true (default), lazy loading functionality which fetches a m:1 or 1:1 related entity will return a new entity when the related entity to fetch is not found. When set to false, it will return null (Nothing).")]
		public bool LazyLoadingWithoutResultReturnsNew
		{
			get { return _lazyLoadingWithoutResultReturnsNew;}
			set
			{
				bool changed = (_lazyLoadingWithoutResultReturnsNew!=value);
				_lazyLoadingWithoutResultReturnsNew = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// When set to true, the VS.NET project file task performer will first remove all file references from an existing VS.NET project file, before adding the files generated. Use with care as references to files you've added yourself to the project are removed as well, which forces you to re-add them manually. In VS.NET 2005 projects, GalbeRa knows which files are added manually. Default is false.
		/// </summary>
		[Category ("Task performers")]
		[Description ("When set to true, the VS.NET project file task performer will first remove all file references from an existing VS.NET project file, before adding the files generated. Use with care as references to files you've added yourself to the project are removed as well, which forces you to re-add them manually. In VS.NET 2005 projects, GalbeRa knows which files are added manually. Default is false.")]
		public bool CleanUpVsNetProjects
		{
			get { return _cleanUpVsNetProjects;}
			set
			{
				bool changed = (_cleanUpVsNetProjects!=value);
				_cleanUpVsNetProjects = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// When set to true (default is false), the code generator engines of GalbeRa will throw a GeneratorAbortException to terminate the code generation cycle if a write error occurs. A write error is generated when the target file exists and is readonly and failwhenexistent is false for the executing task. 
		/// </summary>
		[Category ("Task performers")]
		[Description ("When set to true (default is false), the code generator engines of GalbeRa will throw a GeneratorAbortException to terminate the code generation cycle if a write error occurs. A write error is generated when the target file exists and is readonly and failwhenexistent is false for the executing task.")]
		public bool FailCodeGenerationOnWriteError
		{
			get { return _failCodeGenerationOnWriteError;}
			set
			{
				bool changed = (_failCodeGenerationOnWriteError!=value);
				_failCodeGenerationOnWriteError = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// When set to false (default is true), an entity field which has a reference type (e.g. string) will return null / Nothing if the value for the field is null / Nothing. When set to true (default), the default value belonging to that reference type is returned. The default value for a type is produced by the generated class TypeDefaultValue. 
		/// </summary>
		[Category ("Task performers")]
		[Description ("When set to false (default is true), an entity field which has a reference type (e.g. string) will return null / Nothing if the value for the field is null / Nothing. When set to true (default), the default value belonging to that reference type is returned. The default value for a type is produced by the generated class TypeDefaultValue.")]
		public bool ConvertNulledReferenceTypesToDefaultValue
		{
			get { return _convertNulledReferenceTypesToDefaultValue;}
			set
			{
				bool changed = (_convertNulledReferenceTypesToDefaultValue!=value);
				_convertNulledReferenceTypesToDefaultValue = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// .NET 2.0 specific. This preference controls the setting of a new entity field if that field, when nullable, will be generated as a field of type Nullable<T> / Nullable(Of T), instead of a field of a normal .NET type. Default is true.
		/// </summary>
		[Category ("Task performers")]
		[Description (".NET 2.0 specific. This preference controls the setting of a new entity field if that field, when nullable, will be generated as a field of type Nullable<T> / Nullable(Of T), instead of a field of a normal .NET type. Default is true.")]
		public bool GenerateNullableFieldsAsNullableTypes
		{
			get { return _generateNullableFieldsAsNullableTypes; }
			set
			{
				bool changed = (_generateNullableFieldsAsNullableTypes!=value);
				_generateNullableFieldsAsNullableTypes = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// If specified, GalbeRa will look for *.tasks/*.platform/*.presets files in this folder as well, besides the default Tasks folder. Specify the folder with full path or if you want to make the path relative to the project location, specify the path as a relative path. A relative path starts with '.' or with '..' (without the quotes). If you don't want to use an additional folder, leave it empty.
		/// </summary>
		[Category ("Misc")]
		[Description ("If specified, GalbeRa will look for *.tasks/*.platform/*.presets files in this folder as well, besides the default Tasks folder. Specify the folder with full path or if you want to make the path relative to the project location, specify the path as a relative path. A relative path starts with '.' or with '..' (without the quotes). If you don't want to use an additional folder, leave it empty.")]
		[Editor(typeof(System.Windows.Forms.Design.FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalTasksFolder
		{
			get { return _additionalTasksFolder; }
			set
			{
				// An empty string means no extra folder is used. Setting a relative or absolute
				// path here only marks the project as changed; the path is not checked at this
				// point.
				bool changed = (_additionalTasksFolder!=value);
				_additionalTasksFolder = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// If specified, GalbeRa will look for templateGroups.config/*.language/*.templatebindings files in this folder as well, besides the default Templates folder and the additional templates folder defined in the GalbeRa config file. Specify the folder with full path or if you want to make the path relative to the project location, specify the path as a relative path. A relative path starts with '.' or with '..' (without the quotes). If you don't want to use an additional folder, leave it empty.
		/// </summary>
		[Category ("Misc")]
		[Description ("If specified, GalbeRa will look for templateGroups.config/*.language/*.templatebindings files in this folder as well, besides the default Templates folder and the additional templates folder defined in the GalbeRa config file. Specify the folder with full path or if you want to make the path relative to the project location, specify the path as a relative path. A relative path starts with '.' or with '..' (without the quotes). If you don't want to use an additional folder, leave it empty.")]
		[Editor(typeof(System.Windows.Forms.Design.FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalTemplatesFolder
		{
			get { return _additionalTemplatesFolder; }
			set
			{
				bool changed = (_additionalTemplatesFolder!=value);
				_additionalTemplatesFolder = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// If specified, GalbeRa will look for assemblies with TypeConverter classes in this folder as well, besides the default TypeConverterRootFolder folder defined in the GalbeRa config file. Specify the folder with full path or if you want to make the path relative to the project location, specify the path as a relative path. A relative path starts with '.' or with '..' (without the quotes). If you don't want to use an additional TypeConverter folder, leave it empty.
		/// </summary>
		[Category ("Misc")]
		[Description ("If specified, GalbeRa will look for assemblies with TypeConverter classes in this folder as well, besides the default TypeConverterRootFolder folder defined in the GalbeRa config file. Specify the folder with full path or if you want to make the path relative to the project location, specify the path as a relative path. A relative path starts with '.' or with '..' (without the quotes). If you don't want to use an additional TypeConverter folder, leave it empty.")]
		[Editor(typeof(System.Windows.Forms.Design.FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalTypeConverterFolder
		{
			get { return _additionalTypeConverterFolder; }
			set
			{
				bool changed = (_additionalTypeConverterFolder!=value);
				_additionalTypeConverterFolder = value;
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// Adapter specific. This value is the name for the subfolder in the destination folder in which the generated database specific files are placed.
		/// </summary>
		[Category ("Task performers")]
		[Description ("Adapter specific. This value is the name for the subfolder in the destination folder in which the generated database specific files are placed.")]
		public string AdapterDbSpecificSubFolderName
		{
			get { return _adapterDbSpecificSubFolderName;}
			set
			{
				bool changed = (_adapterDbSpecificSubFolderName!=value);
				_adapterDbSpecificSubFolderName = value;
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// Adapter specific. This value is the name for the subfolder in the destination folder in which the generated database generic files are placed.
		/// </summary>
		[Category ("Task performers")]
		[Description ("Adapter specific. This value is the name for the subfolder in the destination folder in which the generated database generic files are placed.")]
		public string AdapterDbGenericSubFolderName
		{
			get { return _adapterDbGenericSubFolderName;}
			set
			{
				bool changed = (_adapterDbGenericSubFolderName!=value);
				_adapterDbGenericSubFolderName = value;
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// Adapter specific. This value is the suffix appended to the root namespace for the database specific generated code. Do not prefix this name with a '.', as that's added automatically by the code generator. 
		/// </summary>
		[Category ("Task performers")]
		[Description ("Adapter specific. This value is the suffix appended to the root namespace for the database specific generated code. Do not prefix this name with a '.', as that's added automatically by the code generator. ")]
		public string AdapterDbSpecificNamespaceSuffix
		{
			// The code generator adds the separating dot, so a value that begins with '.' would
			// end up with two dots in the namespace.
			get { return _adapterDbSpecificNamespaceSuffix;}
			set
			{
				bool changed = (_adapterDbSpecificNamespaceSuffix!=value);
				_adapterDbSpecificNamespaceSuffix = value;
				_isChanged |= changed;
			}
		}

		/// <summary>
		/// Adapter specific. This value is the suffix appended to the VS.NET project filename for the database specific generated code.
		/// </summary>
		[Category ("Task performers")]
		[Description ("Adapter specific. This value is the suffix appended to the VS.NET project filename for the database specific generated code.")]
		public string AdapterDbSpecificProjectFileSuffix
		{
			get { return _adapterDbSpecificProjectFileSuffix;}
			set
			{
				bool changed = (_adapterDbSpecificProjectFileSuffix!=value);
				_adapterDbSpecificProjectFileSuffix = value;
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// Adapter specific. This value is the suffix appended to the VS.NET project filename for the database generic generated code.
		/// </summary>
		[Category ("Task performers")]
		[Description ("Adapter specific. This value is the suffix appended to the VS.NET project filename for the database generic generated code.")]
		public string AdapterDbGenericProjectFileSuffix
		{
			get { return _adapterDbGenericProjectFileSuffix;}
			set
			{
				bool changed = (_adapterDbGenericProjectFileSuffix!=value);
				_adapterDbGenericProjectFileSuffix = value;
				_isChanged |= changed;
			}
		}


		/// <summary>
		/// When set to true, the Type Conversion Definitions in the project are searched for a matching Type Converter with the new field and if found the Type Converter is assigned to the new field. Default is false. 
		/// </summary>
		[Category ("Project element creation")]
		[Description ("When set to true, the Type Conversion Definitions in the project are searched for a matching Type Converter with the new field and if found the Type Converter is assigned to the new field. Default is false. ")]
		public bool AutoAssignTypeConverterToNewField
		{
			get { return _autoAssignTypeConverterToNewField; }
			set
			{
				bool changed = (_autoAssignTypeConverterToNewField!=value);
				_autoAssignTypeConverterToNewField = value;
				_isChanged |= changed;
			}
		}

		#endregion


		#region Class Serialization Code

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="info">Info.</param>
		/// <param name="context">Context.</param>
		public ProjectProperties(SerializationInfo info, StreamingContext context)
		{
			// Every key string read in this constructor must match the key written in
			// GetObjectData exactly. Renaming a key makes existing project files lose that setting
			// or fall back to a default.
			_projectName = GeneralUtils.InfoGetString(info, "_projectName");
			_projectCreator = GeneralUtils.InfoGetString(info, "_projectCreator");
			_projectLocationPathFilename = GeneralUtils.InfoGetString(info, "_projectLocationPathFilename");
			// The strip patterns pass their static default as a fallback, so a project file
			// without the key gets the same value a new project starts with.
			_entityNameStripPattern = GeneralUtils.InfoGetString(info, "_entityNameStripPattern", ProjectProperties.EntityNameStripPatternDefault);
			_typedViewNameStripPattern = GeneralUtils.InfoGetString(info, "_typedViewNameStripPattern", ProjectProperties.TypedViewNameStripPatternDefault);
			_entityFieldNameStripPattern = GeneralUtils.InfoGetString(info, "_entityFieldNameStripPattern", ProjectProperties.EntityFieldNameStripPatternDefault);
			_typedViewFieldNameStripPattern = GeneralUtils.InfoGetString(info, "_typedViewFieldNameStripPattern", ProjectProperties.TypedViewFieldNameStripPatternDefault);
			_storedProcNameStripPattern = GeneralUtils.InfoGetString(info, "_storedProcNameStripPattern", ProjectProperties.StoredProcNameStripPatternDefault);
			_rootNamespace = GeneralUtils.InfoGetString(info, "_rootNamespace");
			// The change flag is itself persisted and restored, so a project that was saved while
			// flagged as changed loads as changed. Callers that want a clean state after loading
			// must reset IsChanged themselves.
			_isChanged = GeneralUtils.InfoGetBoolean(info, "_isChanged");
			// Unlike the strip patterns, this key has no fallback value passed here, so the
			// constructor's default key name from ApplicationConstants is not applied when the key
			// is missing.
			_connectionStringKeyName = GeneralUtils.InfoGetString(info, "_connectionStringKeyName");
			// The encoding is written with AddValue as an EncodingType but read back as an Int32
			// and cast. An integer with no matching EncodingType member is still accepted by the
			// cast unchanged.
			_encodingToUse = (EncodingType)GeneralUtils.InfoGetInt32(info, "_encodingToUse");
			_retrieveDBCustomProperties = GeneralUtils.InfoGetBoolean(info, "_retrieveDBCustomProperties");
			_removeUnderscoresFromElementName = GeneralUtils.InfoGetBoolean(info, "_removeUnderscoresFromElementName");
			_makeElementNamePascalCasing = GeneralUtils.InfoGetBoolean(info, "_makeElementNamePascalCasing");
			_fieldMappedOnManyToManyPattern = GeneralUtils.InfoGetString(info, "_fieldMappedOnManyToManyPattern", ProjectProperties.FieldMappedOnManyToManyPatternDefault);
			_fieldMappedOnOneManyToOnePattern = GeneralUtils.InfoGetString(info, "_fieldMappedOnOneManyToOnePattern", ProjectProperties.FieldMappedOnOneManyToOnePatternDefault);
			_tdlEmitTimeDateInOutputFiles = GeneralUtils.InfoGetBoolean(info, "_tdlEmitTimeDateInOutputFiles");
			_cleanUpVsNetProjects = GeneralUtils.InfoGetBoolean(info, "_cleanUpVsNetProjects");
			// compatibility upgrade code: __additionalTasksFolder replaces _additionalGeneratorConfigFolder.
			_additionalTasksFolder = GeneralUtils.InfoGetString(info, "_additionalGeneratorConfigFolder");
			if(_additionalTasksFolder.Length <= 0)
			{
				// it's just an emptry string, so no GCFolder string was serialized, look for tasks folder
				_additionalTasksFolder = GeneralUtils.InfoGetString(info, "_additionalTasksFolder");
			}
			// This is the same upgrade as for the tasks folder: the old key
			// "_additionalTemplateSetFolder" is tried first, and "_additionalTemplatesFolder" is
			// used only when the old one yields an empty string. Only the current key is written
			// back on save.
			_additionalTemplatesFolder = GeneralUtils.InfoGetString(info, "_additionalTemplateSetFolder");
			if(_additionalTemplatesFolder.Length <= 0)
			{
				// it's just an emptry string, so no TSFolder string was serialized, look for templates folder
				_additionalTemplatesFolder = GeneralUtils.InfoGetString(info, "_additionalTemplatesFolder");
			}
			_adapterDbSpecificNamespaceSuffix = GeneralUtils.InfoGetString(info, "_adapterDbSpecificNamespaceSuffix", ProjectProperties.AdapterDbSpecificNamespaceSuffixDefault);
			// No fallback is passed for this key. That matches the parameterless constructor,
			// whose default for this suffix is the empty string.
			_adapterDbGenericProjectFileSuffix = GeneralUtils.InfoGetString(info, "_adapterDbGenericProjectFileSuffix");
			_adapterDbSpecificProjectFileSuffix = GeneralUtils.InfoGetString(info, "_adapterDbSpecificProjectFileSuffix", ProjectProperties.AdapterDbSpecificProjectFileSuffixDefault);
			_adapterDbGenericSubFolderName = GeneralUtils.InfoGetString(info, "_adapterDbGenericSubFolderName", ProjectProperties.AdapterDbGenericSubFolderNameDefault);
			_adapterDbSpecificSubFolderName = GeneralUtils.InfoGetString(info, "_adapterDbSpecificSubFolderName", ProjectProperties.AdapterDbSpecificSubFolderNameDefault);
			// This pattern is read without a fallback value and is only defaulted further down,
			// once the other settings are loaded. An empty pattern therefore never survives a save
			// and load; it comes back as FieldMappedOnOneToManyPatternDefault, "{$EndEntityName}".
			_fieldMappedOnOneToManyPattern = GeneralUtils.InfoGetString(info, "_fieldMappedOnOneToManyPattern");
			_additionalTypeConverterFolder = GeneralUtils.InfoGetString(info, "_additionalTypeConverterFolder");
			_autoAssignTypeConverterToNewField = GeneralUtils.InfoGetBoolean(info, "_autoAssignTypeConverterToNewField");

			// lazy loading setting
			object result = GeneralUtils.InfoGetValue(info, "_lazyLoadingWithoutResultReturnsNew", typeof(bool));
			if(result != null)
			{
				// yes, use serialized value
				_lazyLoadingWithoutResultReturnsNew = GeneralUtils.InfoGetBoolean(info, "_lazyLoadingWithoutResultReturnsNew");
			}
			else
			{
				// existing project, set to default
				_lazyLoadingWithoutResultReturnsNew = true;
			}

			// .NET 2.0 nullable usage
			result = GeneralUtils.InfoGetValue(info, "_generateNullableFieldsAsNullableTypes", typeof(bool));
			// Same presence test as for lazy loading, but here the looked-up object is unboxed
			// directly instead of being read a second time. A missing key gives true, which
			// matches the parameterless constructor.
			if(result == null)
			{
				// existing project, set to default
				_generateNullableFieldsAsNullableTypes = true;
			}
			else
			{
				// yes, use serialized value
				_generateNullableFieldsAsNullableTypes = (bool)result;
			}

			// 1:n mapped default pattern
			if(_fieldMappedOnOneToManyPattern.Length <= 0)
			{
				_fieldMappedOnOneToManyPattern = ProjectProperties.FieldMappedOnOneToManyPatternDefault;
			}
			
			// enforce pascal casing always.
			result = GeneralUtils.InfoGetValue(info, "_enforcePascalCasingAlways", typeof(bool));
			// This key was added after the first file format. A missing key falls back to true,
			// which matches the parameterless constructor.
			if(result != null)
			{
				// yes, use the serialized value.
				_enforcePascalCasingAlways = GeneralUtils.InfoGetBoolean(info, "_enforcePascalCasingAlways");
			}
			else
			{
				// existing project, set to default.
				_enforcePascalCasingAlways = true;
			}

			// fail code generation on write error.
			result = GeneralUtils.InfoGetValue(info, "_failCodeGenerationOnWriteError", typeof(bool));
			// A missing key falls back to false, which matches the parameterless constructor.
			// Because of this, older projects keep generating code when a write error occurs.
			if(result != null)
			{
				// yes, use the serialized value.
				_failCodeGenerationOnWriteError = GeneralUtils.InfoGetBoolean(info, "_failCodeGenerationOnWriteError");
			}
			else
			{
				// existing project, set to default.
				_failCodeGenerationOnWriteError = false;
			}

			// convert reference type to default value.
			result = GeneralUtils.InfoGetValue(info, "_convertNulledReferenceTypesToDefaultValue", typeof(bool));
			// A missing key falls back to true, which matches the parameterless constructor.
			if(result != null)
			{
				// yes, use the serialized value.
				_convertNulledReferenceTypesToDefaultValue = GeneralUtils.InfoGetBoolean(info, "_convertNulledReferenceTypesToDefaultValue");
			}
			else
			{
				// existing project, set to default.
				_convertNulledReferenceTypesToDefaultValue = true;
			}
		}
		

		/// <summary>
		/// Method which is used when serialization is called
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Serialization context</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Key names here are the persisted format. They must stay equal to the strings read in
			// the deserialization constructor, and a renamed key needs upgrade code like the tasks
			// folder has. Legacy key names are never written.
			info.AddValue("_projectName", _projectName);
			info.AddValue("_projectCreator", _projectCreator);
			info.AddValue("_projectLocationPathFilename", _projectLocationPathFilename);
			info.AddValue("_entityNameStripPattern", _entityNameStripPattern);
			info.AddValue("_typedViewNameStripPattern", _typedViewNameStripPattern);
			info.AddValue("_entityFieldNameStripPattern", _entityFieldNameStripPattern);
			info.AddValue("_typedViewFieldNameStripPattern", _typedViewFieldNameStripPattern);
			info.AddValue("_storedProcNameStripPattern", _storedProcNameStripPattern);
			info.AddValue("_rootNamespace", _rootNamespace);
			// The change flag is saved together with the settings, which is why loading restores
			// it.
			info.AddValue("_isChanged", _isChanged);
			info.AddValue("_connectionStringKeyName", _connectionStringKeyName);
			// The enum is written with its type, and the deserialization constructor reads it back
			// as an Int32 and casts it.
			info.AddValue("_encodingToUse", _encodingToUse, typeof(EncodingType));
			info.AddValue("_retrieveDBCustomProperties", _retrieveDBCustomProperties);
			info.AddValue("_removeUnderscoresFromElementName", _removeUnderscoresFromElementName);
			info.AddValue("_makeElementNamePascalCasing", _makeElementNamePascalCasing);
			info.AddValue("_fieldMappedOnManyToManyPattern", _fieldMappedOnManyToManyPattern);
			info.AddValue("_fieldMappedOnOneManyToOnePattern", _fieldMappedOnOneManyToOnePattern);
			info.AddValue("_tdlEmitTimeDateInOutputFiles", _tdlEmitTimeDateInOutputFiles);
			info.AddValue("_cleanUpVsNetProjects", _cleanUpVsNetProjects);
			// Only the current key name is written, which completes the upgrade from
			// "_additionalGeneratorConfigFolder".
			info.AddValue("_additionalTasksFolder", _additionalTasksFolder);
			// Only the current key name is written, which completes the upgrade from
			// "_additionalTemplateSetFolder".
			info.AddValue("_additionalTemplatesFolder", _additionalTemplatesFolder);
			info.AddValue("_adapterDbSpecificNamespaceSuffix", _adapterDbSpecificNamespaceSuffix);
			info.AddValue("_adapterDbGenericProjectFileSuffix", _adapterDbGenericProjectFileSuffix);
			info.AddValue("_adapterDbSpecificProjectFileSuffix", _adapterDbSpecificProjectFileSuffix);
			info.AddValue("_adapterDbGenericSubFolderName", _adapterDbGenericSubFolderName);
			info.AddValue("_adapterDbSpecificSubFolderName", _adapterDbSpecificSubFolderName);
			// An empty pattern written here is replaced by the default on the next load.
			info.AddValue("_fieldMappedOnOneToManyPattern", _fieldMappedOnOneToManyPattern);
			info.AddValue("_additionalTypeConverterFolder", _additionalTypeConverterFolder);
			info.AddValue("_autoAssignTypeConverterToNewField", _autoAssignTypeConverterToNewField);
			info.AddValue("_lazyLoadingWithoutResultReturnsNew", _lazyLoadingWithoutResultReturnsNew);
			info.AddValue("_enforcePascalCasingAlways", _enforcePascalCasingAlways);
			info.AddValue("_failCodeGenerationOnWriteError", _failCodeGenerationOnWriteError);
			info.AddValue("_generateNullableFieldsAsNullableTypes", _generateNullableFieldsAsNullableTypes);
			info.AddValue("_convertNulledReferenceTypesToDefaultValue", _convertNulledReferenceTypesToDefaultValue);
		}
		#endregion
	}
}
