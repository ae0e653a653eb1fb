/*
 * Holds the user's GalbeRa preferences as one serializable object of plain fields, each exposed
 * through a get/set property with no logic of its own. The constructor gives every field its
 * default value, so a freshly created instance is a complete configuration that needs no further
 * calls. Most properties carry CategoryAttribute and DescriptionAttribute so a property grid can
 * group and explain them; the two folder properties are marked Browsable(false) and stay out of
 * such a grid. Several settings only take effect together with another one, as their descriptions
 * state, and nothing here enforces those pairings, so each value is kept as set.
 */
using System;
using System.Xml.Schema;
using System.ComponentModel;
using System.Drawing.Design;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Configuration object for GalbeRa preferences.
	/// </summary>
	[Serializable()]
	public class UserConfiguration
	{
		/// <summary>
		/// Default location for project files; the constructor starts it on the same path as
		/// _preferedDestinationFolder, but the two are separate fields afterwards. Because the
		/// class is [Serializable], each field here is part of its serialized form under its field
		/// name, so renaming or removing one changes that form.
		/// </summary>
		private string _preferedProjectFolder;
		private string _preferedDestinationFolder;
		private string _preferedNamespacePrefix;
		/// <summary>
		/// The strip patterns use the '{prefixes}{suffixes}' format, each section holding a comma
		/// separated list. The constructor gives entities, typed views and stored procedures a
		/// prefix list and leaves both field patterns with empty sections.
		/// </summary>
		private string _entityNameStripPattern;
		private string _typedViewNameStripPattern;
		private string _storedProcNameStripPattern;
		private string _entityFieldNameStripPattern;
		private string _typedViewFieldNameStripPattern;
		/// <summary>
		/// The three relation-field naming patterns mix literal text with placeholders such as
		/// {$StartEntityName}, as listed in their property descriptions; their defaults are copied
		/// from ProjectProperties in the constructor.
		/// </summary>
		private string _fieldMappedOnManyToManyPattern;
		private string _fieldMappedOnOneManyToOnePattern;
		private string _fieldMappedOnOneToManyPattern;

		// bool
		private bool _verboseApplicationOutput;
		private bool _retrieveDBCustomProperties;
		private bool _removeUnderscoresFromElementName;
		private bool _makeElementNamePascalCasing;
		/// <summary>
		/// Paired with _manualSelectSProcsFromSchema: per the property description, while this is
		/// true the other one is treated as false whatever it holds.
		/// </summary>
		private bool _sqlServerAutoDetermineSProcType;
		private bool _manualSelectSProcsFromSchema;
		private bool _createBackupBeforeRefresh;
		private bool _verboseRefresh;
		private bool _syncMappedElementNamesAfterRefresh;
		private bool _updateCustomPropertiesAfterRefresh;
		private bool _showReportAfterRefresh;
		private bool _addNewElementsAfterRefresh;
		private bool _confirmDesignerClose;
		private bool _projectExplorerOpenElementOnDoubleClick;
		private bool _projectExplorerConfirmElementDelete;
		private bool _showInScreenHints;
		private bool _createBackupBeforeRunningPlugin;
		private bool _ignoreSystemElementsInCatalogs;
		private bool _addNewViewsAsEntitiesAfterRefresh;
		private bool _fieldsOnRelatedFieldAreReadOnly;
		private bool _tdlEmitTimeDateInOutputFiles;
		private bool _showTaskPerformerReport;
		private bool _cleanUpVsNetProjects;
		private bool _addNewFieldsAfterRefresh;
		/// <summary>
		/// Applied when new M:N relations are created, marking them hidden; the description says
		/// they can be un-hidden later from the entity editor.
		/// </summary>
		private bool _hideManyToManyRelationsOnCreation;
		private bool _autoAssignTypeConverterToNewField;
		private bool _manuallySelectRenamedTargetsAfterRefresh;
		private bool _lazyLoadingWithoutResultReturnsNew;
		private bool _enforcePascalCasingAlways;
		private bool _failCodeGenerationOnWriteError;
		private bool _generateNullableFieldsAsNullableTypes;
		private bool _convertNulledReferenceTypesToDefaultValue;

		// int
		private int _driverCommandTimeout;

		// enum
		private EncodingType _encodingToUse;

		// System.Drawing.Color
		private System.Drawing.Color _changedElementForeColor;
		/// <summary>
		/// Paired with _changedElementForeColor; System.Drawing.Color is a struct, so each get and
		/// set hands over a copy rather than a shared instance.
		/// </summary>
		private System.Drawing.Color _changedElementBackColor;
		
		/// <summary>CTor</summary>
		public UserConfiguration()
		{
			// Environment.SpecialFolder.Personal resolves to the current user's documents folder,
			// and Path.Combine appends the subfolder name using the platform's directory
			// separator. The folder is not created here, so code that uses this path has to cope
			// with it not existing yet.
			_preferedDestinationFolder = System.IO.Path.Combine( System.Environment.GetFolderPath( Environment.SpecialFolder.Personal ), "GalbeRa Projects" );	
			// Gets the same path as the destination folder; after construction the two fields are
			// independent, so changing one through its setter leaves the other as it was.
			_preferedProjectFolder = System.IO.Path.Combine( System.Environment.GetFolderPath( Environment.SpecialFolder.Personal ), "GalbeRa Projects" );	

			// default denormalization and stripping values
			_entityNameStripPattern			= "{tbl_}{}";
			// Typed views default to stripping the vw_ prefix; by the property description, a view
			// named vw_Orders would become Orders, while a view named exactly vw_ keeps its name
			// because a name equal to a strip pattern is not stripped.
			_typedViewNameStripPattern		= "{vw_}{}";
			// Two prefixes in the first section, separated by a comma and a space. Only the first
			// match is stripped, so by the described rule a procedure named pr_sp_Load would
			// become sp_Load, since only pr_ sits at the start of the name.
			_storedProcNameStripPattern		= "{pr_, sp_}{}";
			// Both field patterns have empty sections, so entity and typed view field names have
			// nothing stripped by default, unlike entity names, which lose a leading tbl_.
			_entityFieldNameStripPattern	= "{}{}";
			_typedViewFieldNameStripPattern = "{}{}";

			// default preferences
			_verboseApplicationOutput = true;
			_preferedNamespacePrefix = "";
			// UTF8 is the starting encoding for text files written by the generator task
			// performers; EncodingType is the project's own enum, so the valid choices are
			// whatever it declares.
			_encodingToUse = EncodingType.UTF8;
			// With custom property retrieval off, UpdateCustomPropertiesAfterRefresh (also false
			// below) would have no effect even if turned on, according to its description.
			_retrieveDBCustomProperties = false;
			// Both name-shaping options start on. Per their descriptions, once both are applied a
			// new element built from a name like order_item ends up as OrderItem: PascalCasing
			// capitalizes the first character and the one after each '_', and the single
			// underscore is then removed.
			_removeUnderscoresFromElementName = true;
			_makeElementNamePascalCasing = true;

			// Field naming patterns
			_fieldMappedOnManyToManyPattern = ProjectProperties.FieldMappedOnManyToManyPatternDefault;
			// All three relation-field naming patterns are copied from ProjectProperties defaults,
			// so changing a default there changes what a fresh UserConfiguration holds without
			// touching this class.
			_fieldMappedOnOneManyToOnePattern = ProjectProperties.FieldMappedOnOneManyToOnePatternDefault;
			_fieldMappedOnOneToManyPattern = ProjectProperties.FieldMappedOnOneToManyPatternDefault;

			// by default maually selecting sprocs from schema is turned off.
			_sqlServerAutoDetermineSProcType = true;
			// Auto-detection is switched on just above, and its description says that makes
			// ManualSelectSProcsFromSchema ignored and treated as false, so this default agrees
			// with it; turning this one on only matters once auto-detection is switched off.
			_manualSelectSProcsFromSchema = false;

			// refresher settings.
			_createBackupBeforeRefresh = true;
			// Verbose refresh and the report after refresh both start on, which by their
			// descriptions means a warning before each catalog refresh, the backup file name when
			// a backup is made, and a report of detected changes afterwards.
			_verboseRefresh = true;
			// Renaming project elements to follow renamed database objects starts off, as its
			// description warns it can break user code.
			_syncMappedElementNamesAfterRefresh = false;
			_updateCustomPropertiesAfterRefresh = false;
			_showReportAfterRefresh = true;
			// New elements are not added automatically after a refresh.
			// AddNewViewsAsEntitiesAfterRefresh, also false below, is ignored while this stays
			// false, so turning new views into entities needs both set to true.
			_addNewElementsAfterRefresh = false;

			// designer behavior settings
			_confirmDesignerClose = false;
			// By default a double-click in the project explorer only expands or collapses a node,
			// while each delete there has to be confirmed.
			_projectExplorerOpenElementOnDoubleClick = false;
			_projectExplorerConfirmElementDelete = true;
			// These two colors mark the nodes of changed elements in the project explorer; the
			// setters accept any Color value, Color.Empty included, without a check.
			_changedElementForeColor = System.Drawing.Color.DarkSlateGray;
			_changedElementBackColor = System.Drawing.Color.OldLace;
			_showInScreenHints	= true;
			// A project backup before running a plugin starts on, matching the recommendation in
			// its description.
			_createBackupBeforeRunningPlugin = true;
			_ignoreSystemElementsInCatalogs = false;
			_addNewViewsAsEntitiesAfterRefresh = false;
			_fieldsOnRelatedFieldAreReadOnly = false;
			_showTaskPerformerReport = true;

			// Emitting the time and date for <[Time]> statements starts on; per its description,
			// turning it off keeps regenerated files identical when nothing else in them changed.
			_tdlEmitTimeDateInOutputFiles = true;
			// Cleaning up VS.NET project files starts off because it also removes file references
			// the user added by hand.
			_cleanUpVsNetProjects = false;
			// New fields found in a refresh are added by default, unlike new elements, which start
			// off above; the description limits this for entities inside a
			// TargetPerEntityHierarchy hierarchy that are not its root.
			_addNewFieldsAfterRefresh = true;
			_hideManyToManyRelationsOnCreation = false;
			_autoAssignTypeConverterToNewField = false;
			_manuallySelectRenamedTargetsAfterRefresh = false;
			// By default, lazy loading of an m:1 or 1:1 related entity that finds nothing returns
			// a new entity rather than null; the description marks this as SelfServicing specific.
			_lazyLoadingWithoutResultReturnsNew = true;
			_enforcePascalCasingAlways = true;
			// With this off, a write to an existing read-only target file does not abort code
			// generation with GeneratorAbortException.
			_failCodeGenerationOnWriteError = false;
			// Nullable fields are generated as Nullable<T> by default; per the description this
			// governs newly created entity fields and is .NET 2.0 specific.
			_generateNullableFieldsAsNullableTypes = true;
			// Timeout in seconds for the metadata commands run at project creation or catalog
			// refresh; 30 matches the ADO.NET default for DbCommand.CommandTimeout.
			_driverCommandTimeout = 30;
			// On by default, so a null reference-type field yields the default value for its type
			// from the generated TypeDefaultValue class instead of null.
			_convertNulledReferenceTypesToDefaultValue = true;
		}

		#region Class Properties


		/// <summary>The prefered project folder</summary>
		[Browsable(false)]
		public string PreferedProjectFolder
		{
			// Plain pass-through: no path check or normalization happens, so a relative or missing
			// folder is stored and returned exactly as given.
			get { return _preferedProjectFolder; }
			set { _preferedProjectFolder = value; }
		}
		
		
		/// <summary>The prefered destination folder</summary>
		[Browsable(false)]
		public string PreferedDestinationFolder
		{
			get { return _preferedDestinationFolder; }
			set { _preferedDestinationFolder = value; }
		}
		
		/// <summary>Gets / sets the prefered namespace prefix, the one to place before the initial root namespace.</summary>
		[CategoryAttribute("Output settings"), DescriptionAttribute("The prefix that is inserted before the initially root namespace. Typically this is your company name, where the initially root namespace is constructed from the catalog name. You can change this in the generator configuration window. Do not include a '.' suffix.")]
		public string PreferedNamespacePrefix
		{
			get { return _preferedNamespacePrefix; }
			// Stored as given; the description asks for no trailing '.', and nothing here strips
			// one, so a value such as Prefix. keeps its dot.
			set { _preferedNamespacePrefix = value; }
		}

		
		/// <summary>Gets / sets the stripping pattern for Entities. The strip pattern is a format of '{1st section}{2nd section}'. Both sections have a comma seperated list of prefixes (1st section) and suffixes (2nd section) to strip off the database object's name</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the entity's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive. A new project will inherit this value. Example: prefix strip pattern tbl_ and suffix strip pattern _dev will form the strip pattern {tbl_}{_dev}.")]
		public string EntityNameStripPattern
		{
			get { return _entityNameStripPattern; }
			// Any string is accepted, null included; the '{...}{...}' format is not checked when
			// the value is set.
			set { _entityNameStripPattern = value; }
		}

		
		/// <summary>Gets / sets the stripping pattern for EntityFields. The strip pattern is a format of '{1st section}{2nd section}'. Both sections have a comma seperated list of prefixes (1st section) and suffixes (2nd section) to strip off the database object's name</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the entity field's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive. A new project will inherit this value.")]
		public string EntityFieldNameStripPattern
		{
			get { return _entityFieldNameStripPattern; }
			set { _entityFieldNameStripPattern = value; }
		}

		
		/// <summary>Gets / sets the stripping pattern for TypedViews. The strip pattern is a format of '{1st section}{2nd section}'. Both sections have a comma seperated list of prefixes (1st section) and suffixes (2nd section) to strip off the database object's name</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the typed view's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive. A new project will inherit this value. Example: prefix strip pattern vw_ and suffix strip pattern _dev will form the strip pattern {vw_}{_dev}.")]
		public string TypedViewNameStripPattern
		{
			get { return _typedViewNameStripPattern; }
			set { _typedViewNameStripPattern = value; }
		}

		
		/// <summary>Gets / sets the stripping pattern for TypedViewFields. The strip pattern is a format of '{1st section}{2nd section}'. Both sections have a comma seperated list of prefixes (1st section) and suffixes (2nd section) to strip off the database object's name</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the typed view field's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive. A new project will inherit this value.")]
		public string TypedViewFieldNameStripPattern
		{
			get { return _typedViewFieldNameStripPattern; }
			set { _typedViewFieldNameStripPattern = value; }
		}

		
		/// <summary>Gets / sets the stripping pattern for stored procedures. The strip pattern is a format of '{1st section}{2nd section}'. Both sections have a comma seperated list of prefixes (1st section) and suffixes (2nd section) to strip off the database object's name</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("The pattern which contains two sections, enclosed in {}, one for the prefixes and one for the suffixes. Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. If the stored procedure's name is equal to a prefix/suffix strip pattern, nothing is stripped off. Stripping is case insensitive. A new project will inherit this value. Example: prefix strip patterns pr_ and sp_ and suffix strip pattern _dev will form the strip pattern {pr_, sp_}{_dev}.")]
		public string StoredProcNameStripPattern
		{
			get { return _storedProcNameStripPattern; }
			// Adding a suffix section keeps the same form, for example {pr_, sp_}{_dev} strips
			// either prefix and the _dev suffix.
			set { _storedProcNameStripPattern = value; }
		}


		/// <summary>Gets / sets the setting whether to make the log window verbose at startup or not</summary>
		[CategoryAttribute("Misc"), DescriptionAttribute("When set to true, the application output window's verbose setting will be set to true at application startup.")]
		public bool VerboseApplicationOutput
		{
			get { return _verboseApplicationOutput; }
			set { _verboseApplicationOutput = value; }
		}

		/// <summary>Gets / sets the SqlServerAutoDetermineSProcType setting.</summary>
		[CategoryAttribute("Schema Element Retrieval"), DescriptionAttribute("SqlServer specific. When set to true, the SqlServer driver will determine the type of a stored procedure (Retrieval or Action) automatically. When set to false, the user has to select the type for each stored procedure. Automatical retrieval can take a long time plus it can have unwanted side effects like execution of non-DML SQL statements (like sending an email). SELECT/INSERT/UPDATE/DELETE and DDL statements are never executed during type determination. When set to true, ManualSelectSProcsFromSchema is ignored and always considered false.")]
		public bool SqlServerAutoDetermineSProcType
		{
			get { return _sqlServerAutoDetermineSProcType; }
			// Setting this true makes ManualSelectSProcsFromSchema irrelevant by its description,
			// yet the setter does not touch that other field, so its stored value survives and
			// applies again once this is set back to false.
			set { _sqlServerAutoDetermineSProcType = value; }
		}

		/// <summary>Gets / sets the ManualSelectSProcsFromSchema setting.</summary>
		[CategoryAttribute("Schema Element Retrieval"), DescriptionAttribute("When set to true, the user has to select which stored procedure definitions to read from the schemas in the active catalog(s). When set to false, all stored procedure definitions are read (unless stored procedure retrieval is disabled in the create project/refresh catalog(s) dialogs) and added to the catalog in the project. For large schemas with a lot of stored procedures which are probably never used in the GalbeRa project, set this option to true.")]
		public bool ManualSelectSProcsFromSchema
		{
			get { return _manualSelectSProcsFromSchema; }
			set { _manualSelectSProcsFromSchema = value; }
		}


		/// <summary>Gets / sets the RetrieveDBCustomProperties setting.</summary>
		[CategoryAttribute("Schema Element Retrieval"), DescriptionAttribute("When set to true, all custom property data of the database objects a new project object is based on will be copied to the object's Custom Properties.")]
		public bool RetrieveDBCustomProperties
		{
			get { return _retrieveDBCustomProperties; }
			set { _retrieveDBCustomProperties = value; }
		}
		
		/// <summary>Gets / sets the MakeElementNamePascalCasing setting.</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("When set to true, all names of new entities, entity fields, typed views etc. will be properly PasCal cased. This means that each character in the name is lowercased, except the first character after each word boundary ('_' or ' ') and the first character. All spaces are always removed. When set to false, the name is left untouched, except for the first character, which will always be UpperCase. A new project will inherit this value.")]
		public bool MakeElementNamePascalCasing
		{
			get { return _makeElementNamePascalCasing; }
			set { _makeElementNamePascalCasing = value; }
		}


		/// <summary>Gets / sets the EnforcePascalCasingAlways setting.</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("When set to true, the setting 'MakeElementNamePascalCasing' is enforced always. When set to false, the setting 'MakeElementNamePascalCasing' is enforced only when names for new elements are created. A new project will inherit this value.")]
		public bool EnforcePascalCasingAlways
		{
			get { return _enforcePascalCasingAlways; }
			// Widens only when MakeElementNamePascalCasing is applied, always instead of just for
			// new names; the two are stored separately and setting one never changes the other.
			set { _enforcePascalCasingAlways = value; }
		}


		/// <summary>Gets / sets the RemoveUnderscoresFromElementName setting.</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("When set to true, all single underscores in names of new entities, entity fields, typed views etc. will be removed. When set to false, the name is left untouched. A new project will inherit this value.")]
		public bool RemoveUnderscoresFromElementName
		{
			get { return _removeUnderscoresFromElementName; }
			set { _removeUnderscoresFromElementName = value; }
		}


		/// <summary>Gets / sets the encoding to use when writing files.</summary>
		[CategoryAttribute("Output settings"), DescriptionAttribute("The encoding to use for text files being written by the generator task performers. Use UTF8 if you use Visual SourceSafe, as Visual SourceSafe can't handle unicoded textfiles.")]
		public EncodingType EncodingToUse
		{
			get { return _encodingToUse; }
			// Any EncodingType value is stored without a check, including an int cast to the enum
			// that matches no declared member.
			set { _encodingToUse = value; }
		}


		/// <summary>Gets / sets the FieldMappedOnManyToManyPattern setting.</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("The pattern which is used to construct the names for Fields mapped on m:n relations. Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, {$IntermediateEntityName} for the name of the intermediate entity, {$StartEntityFieldNames} for all the names of the fields of the relation in start entity, {$EndEntityFieldNames} for all the names of the fields of the relation in the end entity and any literal text. An element can be mentioned more than once. A new project will inherit this value.")]
		public string FieldMappedOnManyToManyPattern
		{
			get { return _fieldMappedOnManyToManyPattern; }
			// {$IntermediateEntityName} is listed only for this m:n pattern, not for the m:1/1:1
			// or 1:n patterns below, because only an m:n relation runs through an intermediate
			// entity.
			set { _fieldMappedOnManyToManyPattern = value; }
		}


		/// <summary>Gets / sets the FieldMappedOnOneManyToOnePattern setting.</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("The pattern which is used to construct the names for Fields mapped on m:1 or 1:1 relations. Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, {$StartEntityFieldNames} for all the names of the fields of the relation in start entity, {$EndEntityFieldNames} for all the names of the fields of the relation in the end entity and any literal text. An element can be mentioned more than once. A new project will inherit this value.")]
		public string FieldMappedOnOneManyToOnePattern
		{
			get { return _fieldMappedOnOneManyToOnePattern; }
			set { _fieldMappedOnOneManyToOnePattern = value; }
		}


		/// <summary>Gets / sets the FieldMappedOnOneToManyPattern setting.</summary>
		[CategoryAttribute("Name construction"), DescriptionAttribute("The pattern which is used to construct the names for Fields mapped on 1:n relations. Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the name of the end entity, {$StartEntityFieldNames} for all the names of the fields of the relation in start entity, {$EndEntityFieldNames} for all the names of the fields of the relation in the end entity and any literal text. An element can be mentioned more than once. A new project will inherit this value.")]
		public string FieldMappedOnOneToManyPattern
		{
			get { return _fieldMappedOnOneToManyPattern; }
			// By the placeholder list in the description, a pattern such as
			// {$EndEntityName}Collection would name the field for an end entity Order as
			// OrderCollection; the string itself is not parsed here.
			set { _fieldMappedOnOneToManyPattern = value; }
		}


		/// <summary>Gets / sets the CreateBackupBeforeRefresh setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true, GalbeRa will backup your current project before refreshing any catalogs. This is the default and recommended setting.")]
		public bool CreateBackupBeforeRefresh
		{
			get { return _createBackupBeforeRefresh; }
			set { _createBackupBeforeRefresh = value; }
		}


		/// <summary>Gets / sets the ManuallySelectRenamedTargetsAfterRefresh setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true, (default is false) GalbeRa will show you a dialog in which you can select the targets for entities for which the catalog refresher has detected that the targets aren't present in the new catalog, and are probably renamed. Overruled by an unattended refresh, in which case the catalog refresher will use the default: false.")]
		public bool ManuallySelectRenamedTargetsAfterRefresh
		{
			get { return _manuallySelectRenamedTargetsAfterRefresh; }
			// Per the description, an unattended refresh uses false regardless of what is stored
			// here.
			set { _manuallySelectRenamedTargetsAfterRefresh = value; }
		}

		
		/// <summary>Gets / sets the verboserefreshcatalogs setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true, GalbeRa will show a warning before the refresh will start and will pop up the backup filename if applicable. It's recommended for new users to keep this setting set to true.")]
		public bool VerboseRefresh
		{
			get { return _verboseRefresh; }
			set { _verboseRefresh = value; }
		}

		/// <summary>Gets / sets the SyncMappedElementNamesAfterRefresh setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true, GalbeRa will rename any entity, field mapped on relation, typed view, entity field and typed view field if the name of the element they're mapped on has changed, for example a table field is renamed. Setting this option to true can break your own code, so use this option with care.")]
		public bool SyncMappedElementNamesAfterRefresh
		{
			get { return _syncMappedElementNamesAfterRefresh; }
			set { _syncMappedElementNamesAfterRefresh = value; }
		}


		/// <summary>Gets / sets the HideManyToManyRelationsOnCreation setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true (default is false), GalbeRa will mark every new M:N relation created as 'hidden'. This can be helpful if your project has a lot of M:N relations which aren't really used. To unhide these relations, use for example the 'Relations' tab in the Entity editor by multi-selecting the relations you want to mark un-hidden.")]
		public bool HideManyToManyRelationsOnCreation
		{
			get { return _hideManyToManyRelationsOnCreation; }
			set { _hideManyToManyRelationsOnCreation = value; }
		}

		
		/// <summary>Gets / sets the UpdateCustomPropertiesAfterRefresh setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true, any custom property in an entity, entity field, typed view, typed view field or stored procedure will be updated with a similar named custom property in the newly catalog information, after a refresh of the catalog(s). Setting this option to true can break your own code, so use this option with care. If you have set RetrieveDBCustomProperties to false, this option has no effect.")]
		public bool UpdateCustomPropertiesAfterRefresh
		{
			get { return _updateCustomPropertiesAfterRefresh; }
			// With RetrieveDBCustomProperties false this setting has no effect, though its value
			// is still kept and serialized.
			set { _updateCustomPropertiesAfterRefresh = value; }
		}


		/// <summary>Gets / sets the ShowReportAfterRefresh setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true, the refresher will show a report after the refresh has been completed with the changes it could detect. For new users, it's recommended that they keep this option set to true.")]
		public bool ShowReportAfterRefresh
		{
			get { return _showReportAfterRefresh; }
			set { _showReportAfterRefresh = value; }
		}


		/// <summary>Gets / sets the DriverCommandTimeout setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("The value of this setting controls the timeout value of the ADO.NET commands used to retrieve meta data from the database when a project is created or when a catalog is refreshed. Specified in seconds. Not used with Firebird as Firebird doesn't support command timeouts.")]
		public int DriverCommandTimeout
		{
			get { return _driverCommandTimeout; }
			// No range check is made, so zero or negative values are stored as given; the
			// description states the unit is seconds.
			set { _driverCommandTimeout = value; }
		}

		/// <summary>Gets / sets the AddNewElementsAfterRefresh setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true, any new entities, typed views and stored procedures are added to the project automatically after a catalog refresh has been completed.")]
		public bool AddNewElementsAfterRefresh 
		{
			get { return _addNewElementsAfterRefresh; }
			set { _addNewElementsAfterRefresh = value; }
		}

		/// <summary>Gets / sets the AddNewFieldsAfterRefresh setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true (default), any newly found, unmapped field in an entity's target, which aren't removed previously from the entity, is added as a new entity field to the Entity automatically after a catalog refresh has been completed, except if the entity is in a TargetPerEntityHierarchy hierarchy and not the root of the hierarchy. If the entity is in a TargetPerEntityHierarchy hierarchy and the new target field is not nullable, it's added to the root entity only, if this setting is set to true.")]
		public bool AddNewFieldsAfterRefresh 
		{
			get { return _addNewFieldsAfterRefresh; }
			set { _addNewFieldsAfterRefresh = value; }
		}



		/// <summary>Gets / sets the AddNewViewsAsEntitiesAfterRefresh setting.</summary>
		[CategoryAttribute("Catalog Refresher"), DescriptionAttribute("When set to true, for each new view found in the catalog(s) a new entity will be added to the project automatically, after a catalog refresh has been completed. Default is false. This option is ignored if AddNewElementsAfterRefresh has been set to false as well.")]
		public bool AddNewViewsAsEntitiesAfterRefresh 
		{
			get { return _addNewViewsAsEntitiesAfterRefresh; }
			// Only effective while AddNewElementsAfterRefresh is true; the setter neither enforces
			// nor changes that dependency.
			set { _addNewViewsAsEntitiesAfterRefresh = value; }
		}


		
		/// <summary>Gets / sets the ConfirmDesignerClose setting.</summary>
		[CategoryAttribute("Designer behavior"), DescriptionAttribute("When set to true, the user has to confirm a closure of the GalbeRa designer.")]
		public bool ConfirmDesignerClose
		{
			get { return _confirmDesignerClose; }
			set { _confirmDesignerClose = value; }
		}
		

		
		/// <summary>Gets / sets the ProjectExplorerOpenElementOnDoubleClick setting.</summary>
		[CategoryAttribute("Designer behavior"), DescriptionAttribute("When set to true, double-clicking an element node (entity / typed list / typed view / stored procedure call) will also open the element in its editor. The element's node is also expanded/collapsed. When set to false, double-clicking a node in the tree will just expand/collapse the node.")]
		public bool ProjectExplorerOpenElementOnDoubleClick
		{
			get { return _projectExplorerOpenElementOnDoubleClick; }
			set { _projectExplorerOpenElementOnDoubleClick = value; }
		}


		
		/// <summary>Gets / sets the ProjectExplorerConfirmElementDelete setting.</summary>
		[CategoryAttribute("Designer behavior"), DescriptionAttribute("When set to true, each delete action performed in the project explorer has to be confirmed.")]
		public bool ProjectExplorerConfirmElementDelete
		{
			get { return _projectExplorerConfirmElementDelete; }
			set { _projectExplorerConfirmElementDelete = value; }
		}


		
		/// <summary>Gets / sets the ChangedElementForeColor setting.</summary>
		[CategoryAttribute("Designer behavior"), DescriptionAttribute("When an entity, typed list, typed view or stored procedure call definition is changed, its node's text color in the project explorer will change color to the color set as ChangedElementForeColor.")]
		public System.Drawing.Color ChangedElementForeColor
		{
			get { return _changedElementForeColor; }
			set { _changedElementForeColor = value; }
		}


		
		/// <summary>Gets / sets the ChangedElementBackColor setting.</summary>
		[CategoryAttribute("Designer behavior"), DescriptionAttribute("When an entity, typed list, typed view or stored procedure call definition is changed, its node's back color in the project explorer will change color to the color set as ChangedElementBackColor.")]
		public System.Drawing.Color ChangedElementBackColor
		{
			get { return _changedElementBackColor; }
			set { _changedElementBackColor = value; }
		}



		/// <summary>Gets / sets the ShowInScreenHints setting.</summary>
		[CategoryAttribute("Designer behavior"), DescriptionAttribute("When set to true, the various edit windows, which are shown as tabs in the center area, will show the helper hints at the bottom of the windows.")]
		public bool ShowInScreenHints
		{
			get { return _showInScreenHints; }
			set { _showInScreenHints = value; }
		}


		/// <summary>Gets / sets the CreateBackupBeforeRunningPlugin setting.</summary>
		[CategoryAttribute("Designer behavior"), DescriptionAttribute("When set to true (default), a backup of the current project is created before you run a plugin. It is recommended you leave this setting set to true.")]
		public bool CreateBackupBeforeRunningPlugin
		{
			get { return _createBackupBeforeRunningPlugin; }
			set { _createBackupBeforeRunningPlugin = value; }
		}


		/// <summary>Gets / sets the IgnoreSystemElementsInCatalogs setting.</summary>
		[CategoryAttribute("Designer behavior"), DescriptionAttribute("When set to true, system views and system tables in catalogs are ignored when you retrieve new entities and/or views. Default is false.")]
		public bool IgnoreSystemElementsInCatalogs
		{
			get { return _ignoreSystemElementsInCatalogs; }
			set { _ignoreSystemElementsInCatalogs = value; }
		}


		/// <summary>Gets / sets the FieldsOnRelatedFieldAreReadOnly setting.</summary>
		[CategoryAttribute("Designer behavior"), DescriptionAttribute("When set to true, new fields mapped onto related fields are set to readonly. Default is false.")]
		public bool FieldsOnRelatedFieldAreReadOnly
		{
			get { return _fieldsOnRelatedFieldAreReadOnly; }
			set { _fieldsOnRelatedFieldAreReadOnly = value; }
		}


		/// <summary>Gets / sets the LazyLoadingWithoutResultReturnsNew setting.</summary>
		[CategoryAttribute("Task performers"), DescriptionAttribute("SelfServicing specific: when set to true (default), lazy loading functionality which fetches a m:1 or 1:1 related entity will return a new entity when the related entity to fetch is not found. When set to false, it will return null (Nothing). A new project will inherit this value.")]
		public bool LazyLoadingWithoutResultReturnsNew 
		{
			get { return _lazyLoadingWithoutResultReturnsNew; }
			set { _lazyLoadingWithoutResultReturnsNew = value; }
		}


		/// <summary>Gets / sets the TdlEmitTimeDateInOutputFiles setting.</summary>
		[CategoryAttribute("Task performers"), DescriptionAttribute("When set to true (default), the TDL code emitter will emit the time and date for <[Time]> statement, otherwise nothing will be emitted for that statement. Set to false only if you need files to stay the same if they're not effectively changed, for example for VSS. A new project will inherit this value.")]
		public bool TdlEmitTimeDateInOutputFiles 
		{
			get { return _tdlEmitTimeDateInOutputFiles; }
			set { _tdlEmitTimeDateInOutputFiles = value; }
		}


		/// <summary>Gets / sets the FailCodeGenerationOnWriteError setting.</summary>
		[CategoryAttribute("Task performers"), DescriptionAttribute("When set to true (default is false), the code generator engines of GalbeRa will throw a GeneratorAbortException to terminate the code generation cycle if a write error occurs. A write error is generated when the target file exists and is readonly and failwhenexistent is false for the executing task. A new project will inherit this value.")]
		public bool FailCodeGenerationOnWriteError 
		{
			get { return _failCodeGenerationOnWriteError; }
			set { _failCodeGenerationOnWriteError = value; }
		}


		/// <summary>Gets / sets the ConvertNulledReferenceTypesToDefaultValue setting.</summary>
		[CategoryAttribute("Task performers"), DescriptionAttribute("When set to false (default is true), an entity field which has a reference type (e.g. string) will return null / Nothing if the value for the field is null / Nothing. When set to true (default), the default value belonging to that reference type is returned. The default value for a type is produced by the generated class TypeDefaultValue. A new project will inherit this value.")]
		public bool ConvertNulledReferenceTypesToDefaultValue 
		{
			get { return _convertNulledReferenceTypesToDefaultValue; }
			set { _convertNulledReferenceTypesToDefaultValue = value; }
		}

		/// <summary>Gets / sets the GenerateNullableFieldsAsNullableTypes setting.</summary>
		[CategoryAttribute("Task performers"), DescriptionAttribute(".NET 2.0 specific. This preference controls the setting of a new entity field if that field, when nullable, should be generated as a field of type Nullable<T> / Nullable\x28Of T\x29, instead of a field of a normal .NET type. Default is true. A new project will inherit this value.")]
		public bool GenerateNullableFieldsAsNullableTypes 
		{
			get { return _generateNullableFieldsAsNullableTypes; }
			set { _generateNullableFieldsAsNullableTypes = value; }
		}


		/// <summary>Gets / sets the ShowTaskPerformerReport setting.</summary>
		[CategoryAttribute("Task performers"), DescriptionAttribute("When set to true (default), GalbeRa will show the task performer report in a modal dialog. The report can be copied to the clipboard, with formatting, if desired.")]
		public bool ShowTaskPerformerReport 
		{
			get { return _showTaskPerformerReport; }
			set { _showTaskPerformerReport = value; }
		}


		/// <summary>Gets / sets the CleanUpVsNetProjects setting.</summary>
		[CategoryAttribute("Task performers"), DescriptionAttribute("When set to true, the VS.NET project file task performer will first remove all file references from an existing VS.NET project file, before adding the files generated. Use with care as references to files you've added yourself to the project are removed as well, which forces you to re-add them manually. Default is false. A new project will inherit this value.")]
		public bool CleanUpVsNetProjects 
		{
			get { return _cleanUpVsNetProjects; }
			set { _cleanUpVsNetProjects = value; }
		}


		/// <summary>Gets / sets the AutoAssignTypeConverterToNewField setting.</summary>
		[CategoryAttribute("Project element creation"), DescriptionAttribute("When set to true, the Type Conversion Definitions in the project are searched for a matching Type Converter with the new field and if found the Type Converter is assigned to the new field. Default is false. A new project will inherit this value.")]
		public bool AutoAssignTypeConverterToNewField
		{
			get { return _autoAssignTypeConverterToNewField; }
			// Per the description, turning this on makes new fields pick up a matching Type
			// Converter from the project's Type Conversion Definitions; this class only stores the
			// flag.
			set { _autoAssignTypeConverterToNewField = value; }
		}

		#endregion
	}
}
