using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MetaData.Validation;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.EventArguments;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.Core.GeneralDataStructures;
using LogNode = SD.GalbeRa.Core.GeneralDataStructures.LogNode;
using TypeShortcutDefaults = SD.GalbeRa.Core.GeneralDataStructures.TypeShortcutDefaults;

namespace SD.GalbeRa.ApplicationCore.MetaData
{
	/// <summary>
	/// Container class for the meta data of one database, which consists of the connection details, the schema information. The schema information consists of a list of DBCatalog objects. 
	/// </summary>
	public class DatabaseMetaData : ISerializableToXml, ISyncable, INotifyPropertyChanged
	{
		#region Events

		/// <summary>
		/// Fires when a change to a contained element is occurred.
		/// </summary>
		public event System.EventHandler<ContainedElementActionEventArgs> ContainedElementChanged;

		/// <summary>
		/// Fires when an element is contained by the store.
		/// </summary>
		public event System.EventHandler<ContainedElementActionEventArgs> ContainedElementAdded;

		/// <summary>
		/// Fires when an element is no longer contained by the store.
		/// </summary>
		public event System.EventHandler<ContainedElementActionEventArgs> ContainedElementRemoved;

		/// <summary>
		/// Fires when a property on this object is changed.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Fires when the synchronization status of a DBCatalog is changed.
		/// </summary>
		public event System.EventHandler HasBeenChanged;
		#endregion

		#region Class Member Declarations
		private readonly NotifyingKeyedCommandifiedList<DBCatalog, string, DBCatalogChangeType> _populatedCatalogs;
		private bool _eventsBound;
		private bool _deserializing;
		private readonly List<DBSequence> _systemSequences;
		private readonly string _driverID;
		private readonly Project _containingProject;
		private CommandifiedMember<SyncSourceType, GeneralPurposeChangeType> _syncSource;
		#endregion


		#region Class Constructor
		/// <summary>
		/// CTor for deserialization by unit tests
		/// </summary>
		internal DatabaseMetaData(string driverID, Project containingProject)
		{ 
			// This constructor starts with no catalogs and an empty connection dictionary.
			// Deserialization fills both later.
			this.ConnectionElements = new Dictionary<ConnectionElement, string>();
			// The list is keyed on CatalogName. FindFirstByKey below looks up by this exact name.
			_populatedCatalogs = new NotifyingKeyedCommandifiedList<DBCatalog, string, DBCatalogChangeType>(c => c.CatalogName, "CatalogName");
			_systemSequences = new List<DBSequence>();
			_driverID = driverID;
			_syncSource = new CommandifiedMember<SyncSourceType, GeneralPurposeChangeType>("SyncSource", GeneralPurposeChangeType.None, null, SyncSourceType.NotSet);
			_containingProject = containingProject;
			this.BindEvents();
		}


		/// <summary>
		/// CTor, initializes the meta data object
		/// </summary>
		/// <param name="connectionElements">Db connection details. Should contained all elements of the ConnectionElement enum</param>
		/// <param name="populatedCatalogs">List with populated DBCatalog objects.</param>
		/// <param name="systemSequences">List with sequences which live outside of schemas, like SYSTEM sequences.</param>
		/// <param name="driverID">ID of the driver used to connect to the DBMS</param>
		/// <param name="containingProject">The project this DatabaseMetaData object is a child of.</param>
		public DatabaseMetaData(Dictionary<ConnectionElement, string> connectionElements, IEnumerable<DBCatalog> populatedCatalogs, List<DBSequence> systemSequences, 
								string driverID, Project containingProject)
		{
			ArgumentVerifier.CantBeNull(connectionElements, "connectionElements");
			ArgumentVerifier.CantBeNull(populatedCatalogs, "populatedCatalogs");
			ArgumentVerifier.CantBeNull(systemSequences, "systemSequences");
			// The connection elements are copied, so later changes to the caller's dictionary do
			// not reach this object.
			this.ConnectionElements = new Dictionary<ConnectionElement, string>(connectionElements);
			_populatedCatalogs = new NotifyingKeyedCommandifiedList<DBCatalog, string, DBCatalogChangeType>(c => c.CatalogName, "CatalogName");
			_populatedCatalogs.AddRange(populatedCatalogs);
			// The system-sequence list is kept by reference, so the caller and this object share
			// it.
			_systemSequences = systemSequences;
			_driverID = driverID;
			_containingProject = containingProject;
			// The initial sync source is copied from the first catalog's effective value. With no
			// catalogs, it is UndefinedOrNA.
			_syncSource = new CommandifiedMember<SyncSourceType, GeneralPurposeChangeType>("SyncSource", GeneralPurposeChangeType.None, null, 
									_populatedCatalogs.Any() ? _populatedCatalogs[0].EffectiveSyncSource : SyncSourceType.NotSet);
			this.BindEvents();
		}
		#endregion
		
		
		#region Class Property Definitions
		/// <summary>
		/// The human readable name of the driver used in this catalog.
		/// </summary>
		public string Name
		{
			get
			{
				// When the driver has no loaded configuration, the raw DriverID is shown as the
				// name.
				DatabaseDriverConfiguration config = CoreStateSingleton.GetInstance().LoadedDriverStore.DatabaseDriverDefinitions.GetValue(this.DriverID);
				if(config != null)
				{
					return config.ShortName;
				}
				return this.DriverID;
			}
		}
		
		/// <summary>
		/// Connection details in this database meta data object, retrieved from the driver
		/// </summary>
		public Dictionary<ConnectionElement, string> ConnectionElements { get; private set; }


		/// <summary>
		/// List with populated DBCatalog objects.
		/// </summary>
		public IList<DBCatalog> PopulatedCatalogs
		{
			get { return _populatedCatalogs; }
		}


		/// <summary>
		/// List with system sequences. These sequences are normally not located in a schema, but are merely copied from a DBMS provider.
		/// </summary>
		public List<DBSequence> SystemSequences
		{
			get { return _systemSequences; }
		}
		
		/// <summary>
		/// The driver ID this meta data object is associated with.
		/// </summary>
		public string DriverID
		{
			get { return _driverID; }
		}
		
		#region SyncSource and related members
		/// <summary>
		/// The sync source enum: Db or Model. If the DatabaseMetaData instance has no populated catalogs, this property returns UndefinedOrNA. If there are populated catalogs and one or more
		/// are set to UndefinedOrNA, the value is inherited from the parent project. 
		/// </summary>
		public SyncSourceType SyncSource
		{
			// When the member value is Full, it is returned regardless of the catalogs. Otherwise,
			// with catalogs present, the value is derived from them. A null result from
			// DetermineImpliedSyncSourceValue becomes the enum's default value.
			get 
			{
				// special cases: if the member value is SyncSourceType.Mixed or there are no populated catalogs, return the member value
				if(_syncSource.MemberValue == SyncSourceType.Mixed || !this.PopulatedCatalogs.Any())
				{
					return _syncSource.MemberValue;
				}
				// more than 1 catalog, determine implied value of all elements. 
				return CoreUtils.DetermineImpliedSyncSourceValue(this.PopulatedCatalogs, c => c.SyncSource, false).GetValueOrDefault();
			}
			set
			{
				// Full is never pushed down to catalogs. It is kept only on this object, and the
				// getter then reports it no matter what the catalogs hold.
				if(value != SyncSourceType.Mixed)
				{
					foreach(DBCatalog db in this.PopulatedCatalogs)
					{
						db.SyncSource = value;
					}
				}
				// Catalogs are updated before the member. Handlers of the member's ValueChanged
				// therefore see catalogs that already carry the new value.
				_syncSource.MemberValue = value;
			}
		}


		/// <summary>
		/// Gets or sets the local override sync source setting. Determines implied value since overrides can be defined at the level 
		/// of the catalog, schema and table. 
		/// </summary>
		public SyncSourceType? LocalOverrideSyncSource
		{
			get 
			{
				if(!this.PopulatedCatalogs.Any())
				{
					return null;
				}
				// The true argument here differs from the false used by SyncSource and
				// EffectiveSyncSource. The result stays nullable, and with no catalogs it is null.
				return CoreUtils.DetermineImpliedSyncSourceValue(this.PopulatedCatalogs, c => c.LocalOverrideSyncSource, true);
			}
			set
			{
				// Assigning null here is passed on to each catalog unchanged.
				foreach(DBCatalog db in this.PopulatedCatalogs)
				{
					db.LocalOverrideSyncSource = value;
				}
			}
		}


		/// <summary>
		/// The effective sync source, this is the sync source setting which should be used to handle this metadata. 
		/// </summary>
		public SyncSourceType EffectiveSyncSource
		{
			get 
			{
				// With no catalogs, the effective value falls back to SyncSource, which then
				// returns the stored member value.
				if(!this.PopulatedCatalogs.Any())
				{
					return this.SyncSource;
				}
				return CoreUtils.DetermineImpliedSyncSourceValue(this.PopulatedCatalogs, c => c.EffectiveSyncSource, false).GetValueOrDefault();
			}
		}


		/// <summary>
		/// Gets the sync with model UTC date and time stamp of the most recent timestamp of all populated catalogs.
		/// </summary>
		public System.DateTime? LastSyncWithModelUTC
		{
			get
			{
				// Max over nullable DateTime yields null for an empty sequence. With no catalogs,
				// or no catalog with a timestamp, the result is null.
				return this.PopulatedCatalogs.Select(s=>s.LastSyncWithModelUTC).Where(v=>v.HasValue).Max();
			}
		}
		
		
		/// <summary>
		/// Gets the sync with database UTC date and time stamp of the most recent timestamp of all populated catalogs.
		/// </summary>
		public System.DateTime? LastSyncWithDatabaseUTC
		{
			get
			{
				return this.PopulatedCatalogs.Select(s=>s.LastSyncWithDatabaseUTC).Where(v=>v.HasValue).Max();
			}
		}
		
		
		/// <summary>
		/// Returns true if this sync element allows creating new elements in code. In other words, EffectiveSyncSource equals Full or ModelOnly.
		/// </summary>
		public bool AllowsNewElements
		{
			// Each check below reads EffectiveSyncSource, so the catalogs are evaluated up to
			// twice per call.
			get { return this.EffectiveSyncSource == SyncSourceType.Mixed || this.EffectiveSyncSource == SyncSourceType.Model; }
		}
		#endregion
		
		#endregion
		

		#region Class Methods
		/// <summary>
		/// Gets all mappable targets in all populated catalogs. This includes tables, views, tablevalued functions and storedprocedure resultsets. 
		/// </summary>
		/// <returns>elements which can be used as mapping target</returns>
		public IEnumerable<IProjectElementMapTargetElement> GetAllMappableTargets()
		{
			return this.PopulatedCatalogs.SelectMany(c => c.GetAllMappableTargets(), (c,t) => t);
		}
		
		
		/// <summary>
		/// Gets all user defined sequences in all schemas in all populated catalogs.
		/// </summary>
		/// <returns>list with all user defined sequences defined in this database</returns>
		public IEnumerable<DBSequence> GetAllSchemaSequences()
		{
			return this.PopulatedCatalogs.SelectMany(c => c.Schemas, (c, s) => new {c, s})
										 .SelectMany(a => a.s.Sequences, (a, sq) => sq);
		}
		
		
		/// <summary>
		/// Gets all foreign key constraints defined in all schemas, tables and catalogs in this meta data collection.
		/// </summary>
		/// <returns>List with all the contained foreign key constraints</returns>
		public List<DBForeignKeyConstraint> GetAllForeignKeyConstraints()
		{
			// Each level is materialised into a list before it is flattened, and the result is a
			// new list.
			return this.PopulatedCatalogs.ToListSafe().SelectMany(c => c.Schemas.ToListSafe(), (c, s) => new {c, s}).SelectMany(a => a.s.Tables.ToListSafe(), 
					(a, t) => new {a, t}).SelectMany(a => a.t.ForeignKeyConstraints.ToListSafe(), (a, fk) => fk).ToList();
		}


		/// <summary>
		/// Searches among the populated catalogs for a catalog with the name specified and returns the found catalog or null if not found.
		/// </summary>
		/// <param name="catalogName">Name of the catalog to find</param>
		/// <returns>the found catalog or null if not found</returns>
		public DBCatalog FindCatalogByName(string catalogName)
		{
			return this.FindCatalogByName(catalogName, false);
		}


		/// <summary>
		/// Searches among the populated catalogs for a catalog with the name specified and returns the found catalog or null if not found, which optionally does a case
		/// insensitive search.
		/// </summary>
		/// <param name="catalogName">Name of the catalog to find</param>
		/// <param name="caseInsensitiveComparison">if true, comparison should be done case insensitive</param>
		/// <returns>the found catalog or null if not found</returns>
		public DBCatalog FindCatalogByName(string catalogName, bool caseInsensitiveComparison)
		{
			if(caseInsensitiveComparison)
			{
				// do manual iteration
				string toCompareWith = catalogName.ToLowerInvariant();
				// Both sides are lower-cased with the invariant culture. A null catalogName throws
				// here, while the key lookup below is exact-match.
				return _populatedCatalogs.FirstOrDefault(c => c.CatalogName.ToLowerInvariant() == toCompareWith);
			}
			else
			{
				return _populatedCatalogs.FindFirstByKey(catalogName);
			}
		}


		/// <summary>
		/// Gets the table with the name specified. If the table doesn't exist, it will be created if the target schema allows new elements. 
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		/// <param name="schemaName">Name of the schema.</param>
		/// <param name="tableName">Name of the table.</param>
		/// <returns>A table with the name specified. If the table doesn't exist it will be created if the parent schema and catalog allows new elements</returns>
		public DBTable GetOrCreateTable(string catalogName, string schemaName, string tableName)
		{
			// check if the table already exists, if so, return that object. Otherwise, create a new table. 
			if(this.FindMapTargetElement(catalogName + ":" + schemaName + ":" + tableName) is DBTable table)
			{
				// the table is already there, return that object.
				return table;
			}
			// The lookup uses ':' as separator. A catalog, schema or table name containing ':'
			// splits into extra fragments and is not found as a table, which leads to creating a
			// new one.
			DBSchema schema = this.GetOrCreateValidSchemaForCreatingNewSubElement(catalogName, schemaName);
			// if the schema is null, we can't create the table
			return schema?.GetOrCreateTable(tableName);
		}


		/// <summary>
		/// Gets the sequence with the name specified. If the sequence doesn't exist, it will be created if the target schema allows new elements. 
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		/// <param name="schemaName">Name of the schema.</param>
		/// <param name="sequenceName">Name of the sequence.</param>
		/// <returns>A sequence with the name specified. If the sequence doesn't exist it will be created if the parent schema and catalog allows new elements</returns>
		public DBSequence GetOrCreateSequence(string catalogName, string schemaName, string sequenceName)
		{
			DBSchema schema = this.GetOrCreateValidSchemaForCreatingNewSubElement(catalogName, schemaName);
			// Unlike GetOrCreateTable, no lookup happens first. The schema's GetOrCreateSequence
			// is expected to return an existing sequence.
			return schema?.GetOrCreateSequence(sequenceName);
		}


		/// <summary>
		/// Gets the schemas in the populated catalogs of this meta data object, filtered by the syncsources specified. 
		/// </summary>
		/// <param name="toFilterOn">The hashset with the sync sources to filter on.</param>
		/// <returns>Enumerable with all schemas in the populated catalogs of this meta data object, filtered by the syncsources specified.</returns>
		public IEnumerable<DBSchema> GetAllSchemasFilteredBySyncSource(HashSet<SyncSourceType> toFilterOn)
		{
			return this.PopulatedCatalogs.SelectMany(c => c.GetAllSchemasFilteredBySyncSource(toFilterOn), (c, s) => s);
		}


		/// <summary>
		/// Determines if any of the populated catalogs contains any element of the type specified.
		/// </summary>
		/// <param name="typeOfElement">Type of element to look for</param>
		/// <returns>true if it exists, false otherwise</returns>
		public bool ContainsAnyElementOfType(DBElementType typeOfElement)
		{
			if(typeOfElement == DBElementType.DBCatalog)
			{
				// Catalogs are asked about their own contents and not about themselves, so the
				// catalog case is answered from the count.
				return _populatedCatalogs.Count > 0;
			}
			return _populatedCatalogs.Any(s => s.ContainsAnyElementOfType(typeOfElement));
		}
		

		/// <summary>
		/// Validates the catalog name passed
		/// </summary>
		/// <param name="containingCatalog">The containing catalog.</param>
		/// <param name="nameToValidate">The new catalog name to validate</param>
		/// <param name="checkForDuplicates">if true, the name is checked against the rest of the DBCatalog objects in this meta data collection object and returns false if the name already exists.</param>
		/// <param name="errorText">for each error in name checking a specific errortext is filled in.</param>
		/// <returns>true if the name is valid, otherwise false</returns>
		public bool ValidateCatalogName(DBCatalog containingCatalog, string nameToValidate, bool checkForDuplicates, out string errorText)
		{
			return this.ValidateName(new CatalogNameValidator(containingCatalog, this), nameToValidate, checkForDuplicates, out errorText);
		}
		
		
		/// <summary>
		/// Validates the schema name passed
		/// </summary>
		/// <param name="driverToUse">The driver to use.</param>
		/// <param name="catalogName">The catalog in which the target schema is located.</param>
		/// <param name="containingSchema">The schema to check the new name against.</param>
		/// <param name="nameToValidate">The new schema name to validate</param>
		/// <param name="checkForDuplicates">if true, the name is checked against the rest of the DBSchema objects in this meta data collection object and returns false if the name already exists.</param>
		/// <param name="errorText">for each error in name checking a specific errortext is filled in.</param>
		/// <returns>true if the name is valid, otherwise false</returns>
		public bool ValidateSchemaName(DBDriverBase driverToUse, string catalogName, DBSchema containingSchema, string nameToValidate, bool checkForDuplicates, out string errorText)
		{
			bool validationResult = this.ValidateName(new SchemaNameValidator(catalogName, containingSchema, this), nameToValidate, checkForDuplicates, out errorText);
			// For drivers with a single schema, the only valid name is the driver's default schema
			// owner, even when the name validator accepted the new name.
			if(validationResult && !driverToUse.SupportsMultipleSchemas)
			{
				// don't allow a rename of the schema if the schemaname in nameToValidate isn't the default schema
				validationResult = driverToUse.GetDefaultEmptySchema(null).SchemaOwner == nameToValidate;
				if(!validationResult)
				{
					errorText = "You can't rename the default schema";
				}
			}
			return validationResult;
		}
		
		
		/// <summary>
		/// Validates the table name passed
		/// </summary>
		/// <param name="catalogName">The catalog in which the target table (and containing schema) are located.</param>
		/// <param name="schemaName">The name of the schema in which the target table is located.</param>
		/// <param name="containingTable">The table to check the new name against.</param>
		/// <param name="nameToValidate">The new table name to validate</param>
		/// <param name="checkForDuplicates">if true, the name is checked against the rest of the DBTable objects in this meta data collection object and returns false if the name already exists.</param>
		/// <param name="errorText">for each error in name checking a specific errortext is filled in.</param>
		/// <returns>true if the name is valid, otherwise false</returns>
		public bool ValidateTableName(string catalogName, string schemaName, DBTable containingTable, string nameToValidate, bool checkForDuplicates, out string errorText)
		{
			return this.ValidateName(new TableNameValidator(catalogName, schemaName, containingTable, this), nameToValidate, checkForDuplicates, out errorText);
		}


		/// <summary>
		/// Validates the sequence name passed
		/// </summary>
		/// <param name="catalogName">The catalog in which the target sequence (and containing schema) are located.</param>
		/// <param name="schemaName">The name of the schema in which the target sequence is located.</param>
		/// <param name="containingSequence">The sequence to check the new name against.</param>
		/// <param name="nameToValidate">The new sequence name to validate</param>
		/// <param name="checkForDuplicates">if true, the name is checked against the rest of the DBSequence objects in this meta data collection object and returns false if the name already exists.</param>
		/// <param name="errorText">for each error in name checking a specific errortext is filled in.</param>
		/// <returns>true if the name is valid, otherwise false</returns>
		public bool ValidateSequenceName(string catalogName, string schemaName, DBSequence containingSequence, string nameToValidate, bool checkForDuplicates, out string errorText)
		{
			return this.ValidateName(new SequenceNameValidator(catalogName, schemaName, containingSequence, this), nameToValidate, checkForDuplicates, out errorText);
		}
		
		
		/// <summary>
		/// Validates the table field name passed
		/// </summary>
		/// <param name="containingTable">The table in which the target field is located.</param>
		/// <param name="containingField">The field to check the new name against.</param>
		/// <param name="nameToValidate">The new field name to validate</param>
		/// <param name="checkForDuplicates">if true, the name is checked against the rest of the DBField objects in this meta data collection object and returns false if the name already exists.</param>
		/// <param name="errorText">for each error in name checking a specific errortext is filled in.</param>
		/// <returns>true if the name is valid, otherwise false</returns>
		public bool ValidateTableFieldName(DBTable containingTable, DBTableField containingField, string nameToValidate, bool checkForDuplicates, out string errorText)
		{
			return this.ValidateName(new TableFieldNameValidator(containingTable, containingField, this), nameToValidate, checkForDuplicates, out errorText);
		}
		

		/// <summary>
		/// Serializes to writer.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("TargetDatabase");
			serializer.Writer.WriteAttributeString("Type", this.DriverID);
			// the syncsource is an enum, which inherits from int, which serializes to an int as text, so we have to keep this code.
			serializer.Writer.WriteOptionalAttributeString("SyncSource", _syncSource.MemberValue, XmlConvert.ToString((int)_syncSource.MemberValue));
			this.SerializeConnectionElements(serializer);
			this.SerializeSystemSequences(serializer);
			// When there are no catalogs, the Catalogs element is omitted, and reading back adds
			// no catalogs.
			if(this.PopulatedCatalogs.Count > 0)
			{
				this.SerializeCatalogs(serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes from reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="driverInstance">The driver instance which will be used to perform post-deserialization fixup tasks.</param>
		public void DeserializeFromReader(XmlReader reader, DBDriverBase driverInstance)
		{
			try
			{
				// _deserializing is set and events are unbound before any reading. Otherwise every
				// catalog added while reading would raise ContainedElementAdded and property
				// changes.
				_deserializing = true;
				this.UnbindEvents();
				using(XmlReader subReader = reader.GetSubtreeReader())
				{
					// The sync-source member is replaced while events are unbound. BindEvents at
					// the end then attaches the handler to this new instance rather than the old
					// one. Binding before this line would leave the new member without a handler.
					_syncSource = new CommandifiedMember<SyncSourceType, GeneralPurposeChangeType>("SyncSource", GeneralPurposeChangeType.None, null, 
								subReader.GetOptionalAttribute("SyncSource", s=>(SyncSourceType)XmlConvert.ToInt32(s), SyncSourceType.NotSet));
					// Unknown child elements fall through the switch and are ignored. Each known
					// section is consumed by its own subtree reader.
					while(subReader.ReadNext())
					{
						// read settings. If a catalag is encountered, instantiate a catalog. Note settings should be read *before* catalogs.
						switch(subReader.LocalName)
						{
							case "ConnectionElements":
								this.DeserializeConnectionElements(subReader);
								break;
							case "SystemSequences":
								this.DeserializeSystemSequences(subReader, driverInstance);
								break;
							case "Catalogs":
								this.DeserializeCatalogs(subReader, driverInstance);
								break;
						}
					}
				}
				// BindEvents runs only when reading succeeds. If reading throws, the finally still
				// clears _deserializing, but the events stay unbound.
				this.BindEvents();
			}
			finally
			{
				_deserializing = false;
			}
		}


		/// <summary>
		/// Determines if the database model contains local syncsource override elements, so on the level of catalogs, schemas and / or tables.
		/// </summary>
		/// <returns>true if there are local overrides somewhere in this meta data object</returns>
		internal bool ContainsLocalSyncOverrides()
		{
			return this.PopulatedCatalogs.Any(c => c.ContainsLocalSyncOverrides());
		}


		/// <summary>
		/// Saves the local syncsource overrides for the contained catalogs for the connection.
		/// </summary>
		/// <param name="writer">The xml writer to use</param>
		internal void SaveLocalSyncSourceOverrides(XmlWriter writer)
		{
			writer.WriteStartElement("TargetDatabase");
			{
				writer.WriteAttributeString("Type", this.DriverID);
				foreach(var catalog in this.PopulatedCatalogs)
				{
					catalog.SaveLocalSyncSourceOverrides(writer);
				}
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Loads the local syncsource overrides for the contained catalogs for the connection.
		/// </summary>
		/// <param name="reader">The reader to use</param>
		/// <remark>should be called after the model and metadata has been loaded</remark>
		internal void LoadLocalSyncSourceOverrides(XmlReader reader)
		{
			// Without catalogs there is nothing to apply the overrides to, so the reader is not
			// advanced.
			if(!this.PopulatedCatalogs.Any())
			{
				return;
			}
			using(var subReader = reader.GetSubtreeReader())
			{
				while(subReader.ReadNext())
				{
					if(subReader.LocalName == "Catalog")
					{
						// read the name and load the overrides in the catalog with the name if the catalog exists
						string catalogName = subReader.GetMandatoryAttribute("Name");
						DBCatalog catalog = this.FindCatalogByName(catalogName);
						// Catalog names in the file that match no catalog, compared with exact
						// case, are skipped silently.
						catalog?.LoadLocalSyncSourceOverrides(subReader);
					}
				}
			}
		}


		/// <summary>
		/// Gets a list of unique types mapped to fields which are marked as udt. 
		/// </summary>
		/// <returns>List of types sorted on name, without duplicates.</returns>
		internal IEnumerable<System.Type> GetAllUDTCLRTypesFromMetaData()
		{
			// A HashSet is used so a UDT type used by several fields is returned once. The set has
			// no defined order.
			var toReturn = new HashSet<System.Type>();
			foreach(var target in this.GetAllMappingTargets())
			{
				foreach(var field in target.Fields)
				{
					if(field.TypeDefinition.NetTypeSetByUserDefinedType)
					{
						toReturn.Add(field.TypeDefinition.DBTypeAsNETType);
					}
				}
			}
			return toReturn;
		}
		

		/// <summary>
		/// Gets all mapping targets. This includes tables, views, tablevalued functions and storedprocedure resultsets. Returned list is sorted
		/// on catalog name / schema name / element name.
		/// </summary>
		/// <returns>list with all mapping targets</returns>
		internal IEnumerable<IProjectElementMapTargetElement> GetAllMappingTargets()
		{
			// Targets collected per schema are tables, views, table-valued functions, their
			// non-null resultsets, stored procedures and their resultsets. They are then sorted by
			// catalog, schema owner and element name.
			return this.PopulatedCatalogs.ToListSafe().SelectMany(c => c.Schemas.ToListSafe(), (c, s) => new { c, s }).Select(a => new { a.c, a.s, tvfs = a.s.TableValuedFunctions.ToListSafe() })
											.Select(a => new { a.c, a.s, a.tvfs, sps = a.s.StoredProcedures.ToListSafe() })
											.SelectMany(a => a.s.Tables.ToListSafe().Cast<IProjectElementMapTargetElement>().Concat(a.s.Views.ToListSafe().Cast<IProjectElementMapTargetElement>()).Concat(a.tvfs)
													.Concat(a.tvfs.Where(t => t.Resultset != null).Select(tvf => tvf.Resultset).ToListSafe()).Concat(a.sps).Concat(
															a.sps.Where(proc => proc.Resultsets.Count > 0).SelectMany(sp => sp.Resultsets.ToListSafe(), (sp, rs) => rs)), 
													(a, e) => new { a.c, a.s, e })
											.OrderBy(a => a.c.CatalogName).ThenBy(a => a.s.SchemaOwner).ThenBy(a => a.e.Name)
											.Select(a => a.e).ToList();
		}


		/// <summary>
		/// Sets the date time on all model synced schemas
		/// </summary>
		internal void SetDateTimeOnModelSyncedSchemas()
		{
			// The catalog list is snapshotted, so the loop runs over a fixed set while catalogs
			// update their schemas.
			foreach(DBCatalog catalog in _populatedCatalogs.Where(c => c.AllowsNewElements).ToList())
			{
				catalog.SetDateTimeOnModelSyncedSchemas();
			}
		}


		/// <summary>
		/// Refreshes the meta data, add using the passed in Catalog objects. Removes any meta data not in the set of populatedCatalogs, which will not be overwritten.
		/// </summary>
		/// <param name="populatedCatalogs">The populated catalogs. These will be wrapped, if necessary, into this object.</param>
		/// <param name="refreshLogNode">The log node to store results of the refresh action in.</param>
		/// <param name="containingProject">Containing project instance</param>
		/// <param name="preferences">The generalPreferences for the project.</param>
		/// <param name="callBacks">delegates for progress notification. Indices to use (see ProgressCallBack enum): 
		/// 0: delegate for setting progress maximum: OneArgAnonymousDelegate
		/// 1: delegate for setting progress comment text: SetProgressCommentText
		/// 2: delegate to signal increment: OneArgAnonymousDelegate
		/// 3: delegate to set max number of items to process: OneArgAnonymousDelegate
		/// 4: delegate to set status message: SetStatusMessage
		/// 5: delegate to signal that an item is processed: ZeroArgAnonymousDelegate
		/// </param>
		internal void RefreshMetaData(IEnumerable<DBCatalog> populatedCatalogs, LogNode refreshLogNode, Project containingProject, UserConfiguration preferences,
										Dictionary<ProgressCallBack, object> callBacks)
		{	
			// get the driver instance to use as a helper in refreshing the meta data
			DBDriverBase driverInstance = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(_driverID, false);
			DatabaseDriverConfiguration driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(_driverID);
			// This flag is only true when the driver supports both multiple catalogs and schemas.
			// In that case a fresh catalog with no name match is not merged with any existing
			// catalog.
			bool driverIsValueObjectMember = driverInstance.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsMultipleCatalogs) &&
											driverInstance.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsSchemas);
			// Model constraints and navigator names are captured before the catalogs are swapped.
			// This is needed because the migration afterwards has to relate them to the old
			// metadata elements.
			Dictionary<NormalRelationshipEdge, Pair<DBForeignKeyConstraint, DBUniqueConstraint> > modelConstraints = containingProject.RetrieveNormalRelationshipEdgesToMetaDataElementsPairs(_driverID);
			var automaticNavigatorNameMapping = containingProject.RetrieveAutomaticNavigatorNamesForRelationships();
			// The dictionary indexer throws when a ProgressCallBack key is missing, so callers
			// must supply every key. A null value is replaced by a no-op delegate.
			System.Action<int> callBack_ProgressMaximumSet = (System.Action<int>)callBacks[ProgressCallBack.InitTasks] ?? ((v) => { var o = new object();});
			System.Action callBack_ProgressIncremented = (System.Action)callBacks[ProgressCallBack.TaskComplete] ?? (() => { var o = new object();});
			System.Action<string> callBack_StatusMessageText = (System.Action<string>)callBacks[ProgressCallBack.TaskStart] ?? ((v) => { var o = new object();});
			System.Action<int> callBack_ProcessMaximumSet = (System.Action<int>)callBacks[ProgressCallBack.InitSubtasks] ?? ((v) => { var o = new object();});
			System.Action callBack_ProcessIncremented = (System.Action)callBacks[ProgressCallBack.SubtaskComplete] ?? (() => { var o = new object();});
			System.Action<string> callBack_ProcessMessageText = (System.Action<string>)callBacks[ProgressCallBack.SubtaskStart] ?? ((v) => { var o = new object();});
			// Progress is set to 4 steps, one for each later ProgressIncremented call: the catalog
			// swap, relationships, fixups and field index resets. Adding or removing a phase means
			// changing this number as well.
			callBack_ProgressMaximumSet(4);
			callBack_StatusMessageText(string.Format("Migrating project model to {0} catalogs", this.PopulatedCatalogs.Count));
			// First we'll determine which catalogs activelly exist. This is needed to make sure we won't lose entity information bound to tables which have been removed
			// in the catalogs in this object.
			List<DBCatalog> standAloneCatalogs = new List<DBCatalog>();
			// When this object has no catalogs yet, no migration runs. The fresh catalogs are
			// simply added at the AddRange below.
			if(this.PopulatedCatalogs.Count > 0)
			{
				callBack_ProcessMaximumSet(this.PopulatedCatalogs.Count);
				foreach(DBCatalog freshCatalog in populatedCatalogs)
				{
					callBack_ProcessMessageText(string.Format("Migrating catalog '{0}'", freshCatalog.CatalogName));
					// For every catalog in populatedCatalogs, check if there's a catalog in _populatedCatalogs with an equal or similar name. 
					// We first search for an exact match. If not found, we search for a similar name. If not found we'll create a new catalog. 
					// Otherwise we'll merge the two.
					var currentCatalog = freshCatalog;
					// search for an exact match
					DBCatalog catalogToMigrateStale = this.PopulatedCatalogs.FirstOrDefault(c => driverConfig.CreateComparableName(c.CatalogName) == driverConfig.CreateComparableName(currentCatalog.CatalogName));
					// exact match not found: a. if v.o.m, move on. b. take the first and migrate that one.
					if(catalogToMigrateStale == null)
					{
						// not found. Check if we're VOM.
						if(driverIsValueObjectMember)
						{
							// yes. Move on.
							continue;
						}
						// not found, pick the first one. It is assumed this is the target catalog name.
						catalogToMigrateStale = this.PopulatedCatalogs[0];
					}
					// there's an exact match
					CatalogRefresher refresher = new CatalogRefresher(containingProject, catalogToMigrateStale, freshCatalog, preferences, driverConfig);
					refresher.MigrateProjectToNewCatalog();
					// The log node is keyed on the fresh catalog's name, not on the stale one.
					refreshLogNode.Nodes.Add(freshCatalog.CatalogName, refresher.ActivityLog);
					// Only the stale catalogs that were merged are recorded. Existing catalogs
					// with no fresh counterpart stay in the collection unchanged.
					standAloneCatalogs.Add(catalogToMigrateStale);
					callBack_ProcessIncremented();
				}
			}
			// remove all catalogs which were present and took part in a refresh process from this object. After that, add all the catalogs using the
			// migrated catalogs list. This way any catalogs which were added during the process will be added as well to this collection.
			foreach(DBCatalog db in standAloneCatalogs)
			{
				// Stale catalogs are removed before the fresh ones are added, so each merged name
				// ends up present once, carried by the fresh catalog.
				this.PopulatedCatalogs.Remove(db);
			}
			// Every fresh catalog is added, including unmatched ones that were skipped in
			// multi-catalog mode and never migrated.
			this.PopulatedCatalogs.AddRange(populatedCatalogs);

			callBack_ProgressIncremented();
			// log node for post actions by the refresh process
			LogNode postRefreshActionsLogNode = new LogNode("Post-migration actions performed on entity model and other project elements", LogNodeType.HeaderNode);
			refreshLogNode.Nodes.Add(Guid.NewGuid(), postRefreshActionsLogNode);
			callBack_StatusMessageText("Migrating relationships and unique constraints");
			// first resync relationships
			CatalogRefresher.MigrateRelationshipsAndUniqueConstraints(containingProject, _driverID, preferences, this.PopulatedCatalogs, modelConstraints, postRefreshActionsLogNode);
			callBack_ProgressIncremented();

			// fixups: fix names for entities, navigator field names in related entities, unique constraints related to relationships, relationship pk/fk constraint pairs, etc.
			callBack_StatusMessageText("Performing post-refresh fixups");
			// The fixups run after relationships and unique constraints have been migrated,
			// because they rename entities and navigators based on those relationships.
			CatalogRefresher.PerformPostRefreshFixUps(containingProject, postRefreshActionsLogNode, preferences, automaticNavigatorNameMapping);
			callBack_ProgressIncremented();

			callBack_StatusMessageText("Performing field index resets");
			// Field index resets come last, after all other model changes for this driver are
			// done.
			containingProject.PerformFieldIndexResets(this.DriverID, postRefreshActionsLogNode);
			callBack_ProgressIncremented();
		}
		

		/// <summary>
		/// Excludes this element and all child elements from being shown by the client software using this DatabaseMetaData 
		/// instance
		/// </summary>
		internal void Exclude()
		{
			// The loop iterates over a copy, so the catalog collection may change while catalogs
			// are being excluded.
			foreach(DBCatalog c in this.PopulatedCatalogs.ToList())
			{
				c.Exclude();
			}
		}
		

		/// <summary>
		/// Gets the or create a sequence object using the catalogname, schemaname. This method will create a sequence with
		/// the parameters if there's no sequence existing with that path.
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		/// <param name="schemaName">Name of the schema.</param>
		/// <param name="sequenceName">Name of the sequence.</param>
		/// <param name="preferSystemSequencesOverSchemaSequences">true if system sequences are preferred over schema sequences</param>
		/// <returns>A sequence object with the names passed in. In some cases a sequence is returned with only the name initialized, if applicable.
		/// </returns>
		internal DBSequence GetOrCreateSequenceIfNecessary(string catalogName, string schemaName, string sequenceName, bool preferSystemSequencesOverSchemaSequences)
		{
			DBDriverBase driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(this.DriverID, false);
			if(driver == null)
			{
				return null;
			}
			// take the first system sequence, if any
			DBSequence systemSequence = this.SystemSequences.FirstOrDefault();
			DBSequence toReturn = systemSequence;
			if(driver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsSequences))
			{
				// A schema sequence is used unless system sequences are preferred and one exists.
				// Example: with preference true and no system sequence, the schema sequence is
				// returned. With preference true and one system sequence, that system sequence is
				// returned.
				if((!preferSystemSequencesOverSchemaSequences) ||
					(preferSystemSequencesOverSchemaSequences && systemSequence == null))
				{
					// get or create the sequence as it is part of a schema. 
					toReturn = this.GetOrCreateSequence(catalogName, schemaName, sequenceName);
				}
			}
			// else no sequences supported.
			return toReturn;
		}
		

		/// <summary>
		/// Finds the given table map target element given the targetname passed in. The name of the table should be a string like 'catalogname:schemaname:tablename'.
		/// </summary>
		/// <param name="targetName">Name of the target to find</param>
		/// <returns>the IProjectElementMapTargetElement instance if found or null otherwise</returns>
		internal IProjectElementMapTargetElement FindMapTargetElement(string targetName)
		{
			// parse the name of the table to find into segments
			if(this.PopulatedCatalogs.Count <= 0)
			{
				return null;
			}
			// The accepted forms are 'catalog:schema:element' and
			// 'catalog:schema:proc-or-tvf:resultset'. Names with more than four fragments pass the
			// catalog and schema lookups but match no case, so they return null.
			string [] fragments = targetName.Split(':');
			// 3 segments required
			if(fragments.Length < 3)
			{
				return null;
			}
			DatabaseDriverConfiguration config = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(this.DriverID);
			if(config == null)
			{
				return null;
			}
			// find the catalog in the populated db by its name
			bool caseInsensitive = !config.CaseSensitiveElementNames;
			IProjectElementMapTargetElement toReturn = null;
			DBCatalog selectedCatalog = this.FindCatalogByName(fragments[0], caseInsensitive);
			if(selectedCatalog == null)
			{
				return null;
			}
			// target catalog found, try the schema
			DBSchema selectedSchema = selectedCatalog.FindSchemaByName(fragments[1], caseInsensitive);
			if(selectedSchema == null)
			{
				return null;
			}
			// last part of name shows two possibilities: either it's a table, view, stored procedure or tablevalued function or resultset. 
			switch(fragments.Length)
			{
				case 3:
					// third can be a table, a view, a stored procedure or a table valued function
					toReturn = (IProjectElementMapTargetElement)selectedSchema.FindTableByName(fragments[2], caseInsensitive) ?? 
							   (IProjectElementMapTargetElement)selectedSchema.FindViewByName(fragments[2], caseInsensitive);
					if(toReturn == null)
					{
						toReturn = selectedSchema.FindStoredProcedureByName(fragments[2], caseInsensitive);
					}
					if(toReturn == null)
					{
						toReturn = selectedSchema.FindTableValuedFunctionByName(fragments[2], caseInsensitive);
					}
					break;
				case 4:
					// The part after schemaname can be a storedprocedure or can be a tablevalued function. Either way, the final part has to be a resultset name.
					var selectedSP = selectedSchema.FindStoredProcedureByName(fragments[2], caseInsensitive);
					if(selectedSP == null)
					{
						var selectedTVF = selectedSchema.FindTableValuedFunctionByName(fragments[2], caseInsensitive);
						if(selectedTVF != null)
						{
							// A table-valued function has a single resultset, so the fourth
							// fragment is not compared on this path.
							toReturn = selectedTVF.Resultset;
						}
					}
					else
					{
						// Stored-procedure resultset names are compared with exact case,
						// regardless of the driver's case sensitivity.
						toReturn = selectedSP.Resultsets.FirstOrDefault(rs => rs.Name == fragments[3]);
					}
					break;
			}
			return toReturn;
		}
		

		/// <summary>
		/// Finds the given sequence given the sequencename passed in. The name of the sequence is a string like 'catalogname:schemaname:tablename'. If there is no catalogname and
		/// schemaname, the name 'catalogname' is searched among the system sequences.
		/// </summary>
		/// <param name="sequenceName">Name of the sequence to find</param>
		/// <returns>the DBSequence instance if sequenceName is found, or null otherwise</returns>
		internal DBSequence FindSequence(string sequenceName)
		{
			// With no catalogs, even a single-fragment name is not looked up among the system
			// sequences.
			if(this.PopulatedCatalogs.Count <= 0)
			{
				return null;
			}
			// parse the name of the table to find into segments
			string [] fragments = sequenceName.Split(':');
			// A name without ':' is looked up among the system sequences with exact case.
			if(fragments.Length == 1)
			{
				// in systemsequences
				return _systemSequences.FirstOrDefault(s => s.Name == fragments[0]);
			}
			// find the catalog in the populated db by its name
			DBCatalog selectedCatalog = this.FindCatalogByName(fragments[0]);
			if(selectedCatalog == null)
			{
				return null;
			}
			// in a schema
			DBSchema selectedSchema = selectedCatalog.FindSchemaByName(fragments[1]);
			return selectedSchema?.FindSequenceByName(fragments[2]);
		}
		

		/// <summary>
		/// Produces an usable database schema name for creating a new table which is placed into the group with the name specified. 
		/// </summary>
		/// <param name="groupName">Name of the group to use the name of for the schema of the new table.</param>
		/// <returns>usable schema name for creating a new table which is placed into the group with the name specified</returns>
		internal string ProduceUsableSchemaNameForNewTable(string groupName)
		{
			// "Default" is only returned when the driver is not in the cache.
			string toReturn = "Default";
			// we have to find out if the driver supports schema's in general or in combination with per entity view support. If both aren't supported, we set the schemaname
			// to the default schema otherwise to the group name if the group name isn't empty. 
			DBDriverBase driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(this.DriverID, false);
			if(driver == null)
			{
				return toReturn;
			}
			// if the driver supports alternative tablemapping (= is a valuetype member), we first check if the driver supports Innerjoinsinviewdefinitions
			// (= new mssql then yes), because in that case we can create per entity view sets of entities we want to put into the same schema. Next we check 
			// if the driver supports schemas at all. Then and only then we can use a schema.
			// otherwise we check if the driver supports schemas. 
			if(driver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.AllowsAlternativeTableMappingToPerEntityViews) ||
				(driver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsInnerJoinsInViewDefinitions) &&
				driver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsSchemas)))
			{
				// if it supports alternative tablemapping or both (= i.e. mssql with the current codegenerator, but which may change in the future)
				// a schema is established with the name of the group or as designated by the driver (empty schema or otherwise)
				toReturn = groupName;
				// An empty group name falls back to the driver's default schema name.
				if(string.IsNullOrEmpty(toReturn))
				{
					toReturn = driver.GetDefaultSchemaName();
				}
			}
			else
			{
				// table name is used as is, so no schema. 
				toReturn = driver.GetDefaultSchemaName();
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Excludes an element (a catalog) from this collection
		/// </summary>
		/// <param name="elementToExclude">The catalog to exclude.</param>
		internal void ExcludeContainedElement(DBCatalog elementToExclude)
		{
			if(elementToExclude == null)
			{
				return;
			}
			// The catalog is removed from the collection before it is marked, so the removal event
			// fires while the catalog is still unmarked.
			this.PopulatedCatalogs.Remove(elementToExclude);
			elementToExclude.MarkElementAsRemoved();
		}


		/// <summary>
		/// Create a new fk constraint object with the specifiedFKfields, PKfields. If a fk constraint with the same FKfields is already defined,
		/// it will be returned instead of a new object, with possibly new PKfields. FKFields.count should be equal to PKFields.count
		/// </summary>
		/// <param name="fieldPairs">The interrelated fields between two tables. This collection contains the pairs of fields (in sequential order) which together
		/// form the relationship.</param>
		/// <param name="modelBasedForeignKeyConstraints">if in the calling process new fk constraints are created, they're added to this collection as well, without duplicates.
		/// This is needed to make perform post refresh actions on the model based elements. </param>
		/// <param name="forModelOnlyRelationship">if true, it's assumed this is for a relationship which is marked as ModelOnly, on a model which is loaded from
		/// a database. As such, if a clash is found with an existing constraint, the new constraint isn't stored.</param>
		/// <param name="updateRuleAction">The update rule action.</param>
		/// <param name="deleteRuleAction">The delete rule action.</param>
		/// <param name="avoidRuleWriteOnExistingFk">if set to <c>true</c> [avoid rule write on existing fk].</param>
		/// <returns>
		/// log node for the new fk (empty tree node will be returned if no fk is created
		/// </returns>
		/// <exception cref="InternalErrorException">When FKFields isn't equal in count as PKFields</exception>
		/// <remarks>Is currently called from code which checks FK & PK existence of a relationship, see also Project's CreateFkConstraints() which uses it together with CreatePkConstraint()</remarks>
		internal LogNode CreateFkConstraint(List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>> fieldPairs, 
											MultiValueDictionary<string, DBForeignKeyConstraint> modelBasedForeignKeyConstraints, bool forModelOnlyRelationship, 
											ForeignKeyRuleAction updateRuleAction, ForeignKeyRuleAction deleteRuleAction, bool avoidRuleWriteOnExistingFk)
		{
			ArgumentVerifier.CantBeNull(fieldPairs, "fieldPairs");
			// An empty list cannot name or build an FK, so it is rejected as an internal error.
			if(fieldPairs.Count <= 0)
			{
				// oops, no fields
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), "No fieldPairs specified");
			}
			// check if the driver supports FK's
			LogNode nodeForNewFK = null;
			DBDriverBase driverInstance = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(this.DriverID, false);
			// When the driver refuses the FK, no constraint is created and null is returned.
			if(driverInstance.CheckIfFkConstraintCanBeCreated(fieldPairs))
			{
				bool newFkCreated = false;
				// create name, then check if the Constraint already exists
				string fkName = ApplicationUtils.CreateFkConstraintName(fieldPairs, _containingProject.Properties, _driverID);
				// If pftTargetTable is equal to GalbeRajectUtils.ElementTypeTable, it is assured that the table in INBFKField is really a table.
				// The calls below will likely fail if the parent is instantiated as a view. Prolly we have to add some code here to use PKField
				// and FKField for processing instead of INB-fields.
				DBForeignKeyConstraint fk = ((DBTable)fieldPairs[0].Value1.Parent).CreateNewFkConstraintIfNecessary(fieldPairs, fkName,
																												 s => MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.ProjectMetaDataAdjustment, s),
																												 forModelOnlyRelationship, out newFkCreated);
				if(fk != null)
				{
					// if new fk was created, note it in the log.
					if(newFkCreated)
					{
						nodeForNewFK = new LogNode(string.Format("New FK created: {0}", fk), LogNodeType.Information);
					}
					// add the fk to the collection, only if the model is not model-only, or forModelOnlyRelationship == true but the fk is not created by the designer.
					// This way we clear out the original designer-created relationships when a model-only model is overwritten by loading a database from disk.
					if(!forModelOnlyRelationship || (forModelOnlyRelationship && !fk.CreatedByDesigner))
					{
						modelBasedForeignKeyConstraints.Add(_driverID, fk);
						// This reduces to a new FK, or an existing FK when rule writes are not
						// being avoided. Existing FKs keep their rules when
						// avoidRuleWriteOnExistingFk is true.
						if(newFkCreated || (!newFkCreated && !avoidRuleWriteOnExistingFk))
						{
							// driverInstance must implement only one of them. 
							if(driverInstance.RdbmsFunctionalityAspects.Any(a => a == RdbmsFunctionalityAspect.SetsDataAccessRulesForDeleteOnCreatedNewFks))
							{
								fk.DeleteRuleAction = deleteRuleAction;
							}
							if(driverInstance.RdbmsFunctionalityAspects.Any(a => a == RdbmsFunctionalityAspect.SetsDataAccessRulesForUpdateOnCreatedNewFks))
							{
								fk.UpdateRuleAction = updateRuleAction;
							}
						}
					}
				}
			}
			// The result is null unless a new FK was created, even when an existing FK was reused
			// and registered.
			return nodeForNewFK;
		}
		

		/// <summary>
		/// Finds the fk constraint using the field pairs specified. This method will try to find a fk constraint on the parent table of the pks
		/// which has fk's equal to the fk fields in the fieldpairs argument and pk fields equal to the pk fields in the fieldpairs argument.
		/// </summary>
		/// <param name="fieldPairs">The field pairs.</param>
		/// <returns>fk constraint using the field pairs specified or null if not found</returns>
		internal static DBForeignKeyConstraint FindForeignKeyConstraintUsingFieldPairs(List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>> fieldPairs)
		{
			// The search starts from the parent of the first pair's Value1. It only works when
			// that parent is a table, so anything else yields null.
			if((fieldPairs.Count <= 0) || (fieldPairs[0].Value1 == null) || (fieldPairs[0].Value1.Parent == null) ||
				(fieldPairs[0].Value1.Parent.ElementType != ProjectElementMapTargetElementType.Table))
			{
				return null;
			}

			List<DBTableField> pkFields = new List<DBTableField>();
			List<DBTableField> fkFields = new List<DBTableField>();
			fieldPairs.SplitPairs(pkFields, fkFields);
			// now search for the FK
			return ((DBTable)fieldPairs[0].Value1.Parent).FindFKConstraintsByFieldSets(pkFields, fkFields).Where(fk => !fk.MarkedForDeletion).FirstOrDefault();
		}


		/// <summary>
		/// Finds the unique constraint using the fields specified. This method will try to find a uc constraint on the table containing the fields of the uc equal to the field
		/// specified. The fields are assumed to be from a table. If one of the fields are null the method exits with null.
		/// </summary>
		/// <param name="fields">The fields to use to find a uc using them.</param>
		/// <returns>uc constraint using the fields or null if not found</returns>
		internal static DBUniqueConstraint FindUniqueConstraintsUsingFields(List<IProjectElementFieldMapTargetElement> fields)
		{
			// first find the parent table of the field(s) passed in. Input is expected in the form as produced by ApplicationUtils.RetrieveNormalRelationshipEdgesToMetaDataElementsPairs
			// which dictionary will be used for resyncs. These elements are stored per driver so we can assume the fields and unique constraints belong to the currently selected driver for the
			// project.
			if(fields.Count <= 0)
			{
				return null;
			}
			// The table is taken from the first non-null field, so leading nulls are tolerated.
			IProjectElementMapTargetElement parentTable = fields.Where(f => f != null).Select(f => f.Parent).FirstOrDefault();
			if(parentTable == null)
			{
				return null;
			}
			if(parentTable.ElementType != ProjectElementMapTargetElementType.Table)
			{
				// oops
				return null;
			}
			// now search for the UC to return.
			return ((DBTable)parentTable).FindUCConstraintsByFieldSet(fields.Cast<DBTableField>().ToList()).Where(uc => !uc.MarkedForDeletion).FirstOrDefault();
		}


		/// <summary>
		/// Creates the unique constraint using the fields specified. This method will try to find a uc constraint on the table containing the fields of the uc equal to the field.
		/// If the table's schema is database only, no new uc is created, similarly to the fk code.
		/// specified. The fields are assumed to be from a table. If one of the fields are null the method exits with false.
		/// </summary>
		/// <param name="fields">The fields to use to find a uc using them.</param>
		/// <param name="modelBasedUniqueConstraints">if in the calling process new uc's are created, they're added to this collection as well, without duplicates.
		/// This is needed to make perform post refresh actions on the model based elements.</param>
		/// <param name="forModelOnlyRelationship">if true, it's assumed this is for a relationship which is marked as ModelOnly, on a model which is loaded from
		/// a database. As such, if a clash is found with an existing constraint, the new constraint isn't stored.</param>
		/// <returns>log node of the new uc or empty log node if no uc is created</returns>
		internal LogNode CreateUcConstraint(List<IProjectElementFieldMapTargetElement> fields, MultiValueDictionary<string, DBUniqueConstraint> modelBasedUniqueConstraints, 
															bool forModelOnlyRelationship)
		{
			ArgumentVerifier.CantBeNull(fields, "fields");
			if(fields.Count <= 0)
			{
				return null;
			}
			// The first field's parent is cast to DBTable, which throws when the fields belong to
			// a view or other non-table target.
			DBTable parentTable = (DBTable)fields[0].Parent;
			// Check if the schema of the table is marked DatabaseOnly. If so, don't create the uc.
			if(parentTable.ContainingSchema.EffectiveSyncSource == SyncSourceType.Database)
			{
				return null;
			}
			LogNode nodeForNewUc = null;
			string ucName = ApplicationUtils.CreateUniqueConstraintName(parentTable, fields, _containingProject.Properties, DriverID);
			bool newUcCreated = false;
			DBUniqueConstraint uc = parentTable.CreateNewUcConstraintIfNecessary(fields, ucName,
										s => MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.ProjectMetaDataAdjustment, s), 
										forModelOnlyRelationship, out newUcCreated);
			if(uc != null)
			{
				if(newUcCreated)
				{
					nodeForNewUc = new LogNode(string.Format("New UC created: '{0}'", uc), LogNodeType.Information);
				}
				// add the uc to the collection, only if the model is not model-only, or forModelOnlyRelationship == true but the uc is not created by the designer.
				// This way we clear out the original designer-created relationships when a model-only model is overwritten by loading a database from disk.
				if(!forModelOnlyRelationship || (forModelOnlyRelationship && !uc.CreatedByDesigner))
				{
					modelBasedUniqueConstraints.Add(_driverID, uc);
				}
			}
			return nodeForNewUc;
		}
		

		/// <summary>
		/// Iterate over all catalogs and find all the database-based fk constraints. Mark all model-based fk constraints (in the collection with all model-based fk constraints)
		/// for deletion. When done, iterate over all catalogs and find all the database-based uc constraints. Mark all model-based uc constraints (in the collection with all
		/// model-based uc constraints) for deletion. This method doesn't delete any of the constraints but merely marks them for deletion. CatalogRefreshe will take care of
		/// removing all these model-based constraints myFKConstraints and myUCConstraints which are marked for deletion.
		/// </summary>
		/// <remarks> If the schema of the table is marked as ModelOnly, don't check for constraints in that table, as it can be that the constraint was moved to that schema, and that will
		/// presumable exactly match an existing model-based constraint.
		/// </remarks>
		/// <param name="targetTablesOfMappingForDatabase">Target tables of user-defined mapping for the database. This parameter is passed in as the models have to be kept out of the
		/// deletion changes. </param>
		/// <param name="modelBasedForeignKeyConstraints">The collection with all model-based FK constraints</param>
		/// <param name="modelBasedUniqueConstraints">The collection with all model-based UC constraints</param>
		internal void MarkInvalidFkAndUniqueConstraintsForDeletion(HashSet<IProjectElementMapTargetElement> targetTablesOfMappingForDatabase,
																			HashSet<DBForeignKeyConstraint> modelBasedForeignKeyConstraints, HashSet<DBUniqueConstraint> modelBasedUniqueConstraints)
		{
			foreach(DBCatalog catalog in this.PopulatedCatalogs)
			{
				// iterate over all populated catalogs and perform the marking for deletion as usual
				catalog.MarkInvalidFkAndUniqueConstraintsForDeletion(targetTablesOfMappingForDatabase, modelBasedForeignKeyConstraints, modelBasedUniqueConstraints);
			}
		}
		
		
		/// <summary>
		/// Update the actual tablefields in the active META data objects with the changes indicated in the in parameter. This will set the identity and
		/// pk data of all fields found in the fresh collection.
		/// </summary>
		/// <param name="sequencedFields">The list with sequenced fields, for which the identity flag *should* be set.</param>
		/// <param name="target">The table which is target of the sets of pk fields, as a IProjectElementMapTargetElement.</param>
		/// <returns>log node with logged actions or empty tree node if nothing has been done.</returns>
		internal LogNode SetIdentityFieldsInTarget(List<DBTableField> sequencedFields, DBTable target)
		{
			ArgumentVerifier.CantBeNull(sequencedFields, "systemSequencedFields");
			if(target == null)
			{
				return null;
			}
			// If the schema of the table is marked DatabaseOnly, don't bother setting the fields, and return empty node. 
			if(target.ContainingSchema.EffectiveSyncSource == SyncSourceType.Database)
			{
				return null;
			}
			bool actionPerformedWhichMarksHasBeenChanged = false;
			// Identity is cleared on fields that are not in the list and have no default sequence.
			// The result is snapshotted before flags change. Example: identity fields A and B,
			// where B has a default sequence, and sequencedFields [C]. A is cleared, B is kept and
			// C is set.
			foreach(DBTableField identityField in target.Fields.Where(f => f.IsIdentity && !sequencedFields.Contains(f) && f.DefaultSequence == null).ToList())
			{
				identityField.IsIdentity = false;
				actionPerformedWhichMarksHasBeenChanged = true;
			}
			// now set all the sequenced fields as sequenced fields
			foreach(DBTableField sequencedField in sequencedFields.Where(f => !f.IsIdentity))
			{
				sequencedField.IsIdentity = true;
				actionPerformedWhichMarksHasBeenChanged = true;
			}
			// A log node is returned only when at least one flag changed, otherwise null.
			return actionPerformedWhichMarksHasBeenChanged ? new LogNode(string.Format("Sequenced / fields marked as identity fields changed in table '{0}'", target.FullNameWithCatalog), LogNodeType.Information) : null;
		}
		

		/// <summary>
		/// Update the actual tablefields in the active META data objects with the changes indicated in the in parameter. The parameter contains
		/// per TableField object a default value with a .Predicate indicating if the default value should be set for that field (if it's an empty
		/// value) or if the default should be set always regardless if the current default value string is empty.
		/// </summary>
		/// <param name="defaultValuePerField">List with pairs of TableFields and the value to set as the default value. In case for a value type field the value
		/// to set is an empty string and the Predicate in the value Pair parameter is true, the default value is produced for the type of the field and set</param>
		/// <param name="target">The table which is target of the sets of default values, as a IProjectElementMapTargetElement.</param>
		/// <returns>list of log nodes
		/// </returns>
		internal List<LogNode> SetDefaultValuesOnFieldsInTarget(List<Pair<IProjectElementFieldMapTargetElement, TypeShortcutDefaults>> defaultValuePerField,
												IProjectElementMapTargetElement target)
		{
			ArgumentVerifier.CantBeNull(defaultValuePerField, "defaultValuePerField");
			if(target == null)
			{
				return null;
			}
			DBTable pkTable = target as DBTable;
			if(pkTable == null)
			{
				return null;
			}
			// If the schema of the table is marked DatabaseOnly, don't bother setting the fields, and return empty node.
			if(pkTable.ContainingSchema.EffectiveSyncSource == SyncSourceType.Database)
			{
				return null;
			}
			// call the table with the fields to set as PK fields. Returns logged actions
			return pkTable.SetDefaultValuesOnFields(defaultValuePerField);
		}
		

		/// <summary>
		/// Update the actual tablefields in the active META data objects with the changes indicated in the in parameter. This will set the correct
		/// isPk flag for all fields in the meta data with fresh data in this object / collections.
		/// </summary>
		/// <param name="pkFields">The set of pk fields for this FK. The list specified for pkField will be contained by the constraint with other PK's for this table in ascending index field order. </param>
		/// <param name="target">The table which is target of the sets of pk fields, as a IProjectElementMapTargetElement.</param>
		/// <returns>log node with logged actions or empty tree node if nothing has been done.</returns>
		internal LogNode SetPkFieldsInTarget(List<DBTableField> pkFields, IProjectElementMapTargetElement target)
		{
			ArgumentVerifier.CantBeNull(pkFields, "pkFields");
			DBTable pkTable = target as DBTable;
			if(pkTable == null)
			{
				return null;
			}
			// If the schema of the table is marked DatabaseOnly, don't bother setting the fields, and return empty node. 
			if(pkTable.ContainingSchema.EffectiveSyncSource == SyncSourceType.Database)
			{
				return null;
			}
			// call the table with the fields to set as PK fields. Returns logged actions
			bool result = pkTable.SetPkFields(pkFields);
			// The PK constraint name is applied even when the PK fields did not change. The log
			// node reflects only the field change.
			pkTable.SetPkConstraintNameIfNecessary(ApplicationUtils.CreatePkConstraintName(pkTable, _containingProject.Properties, _driverID));
			// returning a logged message is good, but only if the pkfields have been indeed been changed
			return result ? new LogNode(string.Format("Pk fields set in table '{0}'", target.FullNameWithCatalog), LogNodeType.Information) : null;
		}

#region Renaming methods
		/// <summary>
		/// Renames the catalog specified to the new name. If the name is invalid, an empty string is set. If the name (after conversion, see sentence) exists already,
		/// it is made unique by appending a _ + index number. So if Catalog does exist already, it will be changed into Catalog_0, etc. The renaming is done using
		/// a rename process which restructures the table and its dependend elements as like fks, ucs, sps, tvf's.
		/// </summary>
		/// <param name="catalogToRename">The catalog to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ValidationException">If validation fails</exception>
		internal void RenameCatalog(DBCatalog catalogToRename, string newName)
		{
			if(catalogToRename == null)
			{
				return;
			}
			// first clamp the name to name clamp size
			string toSetName = ApplicationUtils.ClampMetaDataNameToNameLengthLimit(_driverID, newName);
			if(!this.ValidateCatalogName(catalogToRename, toSetName, true, out var validationMessage))
			{
				// A failed validation throws and leaves the catalog name unchanged.
				throw new ValidationException(validationMessage, "CatalogName");
			}
			// set the name
			catalogToRename.CatalogName = toSetName;
		}
		

		/// <summary>
		/// Renames the schema specified to the new name. If the name is invalid, an empty string is set. If the name (after conversion, see sentence) exists already,
		/// it is made unique by appending a _ + index number. So if schema does exist already, it will be changed into schema_0, etc. 
		/// </summary>
		/// <param name="schemaToRename">The schema to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ValidationException">If validation fails</exception>
		internal void RenameSchema(DBSchema schemaToRename, string newName)
		{
			if(schemaToRename == null)
			{
				return;
			}
			// first clamp the name to name clamp size
			string toSetName = ApplicationUtils.ClampMetaDataNameToNameLengthLimit(_driverID, newName);
			// An empty catalog name is passed here, so the validator relies on the schema itself
			// for context.
			if(!this.ValidateSchemaName(CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(_driverID, false), string.Empty, schemaToRename, toSetName,
										true, out var validationMessage))
			{
				throw new ValidationException(validationMessage, "SchemaOwner");
			}
			schemaToRename.SchemaOwner = toSetName;
		}


		/// <summary>
		/// Renames the sequence specified to the new name. If the name is invalid, an empty string is set. If the name (after conversion, see sentence) exists already,
		/// it is made unique by appending a _ + index number. So if Sequence does exist already, it will be changed into Sequence_0, etc. The renaming is done using
		/// a rename process which restructures the sequence and its dependend elements.
		/// </summary>
		/// <param name="sequenceToRename">The sequence to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ValidationException">If validation fails</exception>
		internal void RenameSequence(DBSequence sequenceToRename, string newName)
		{
			if(sequenceToRename == null)
			{
				return;
			}
			// first clamp the name to name clamp size
			string toSetName = ApplicationUtils.ClampMetaDataNameToNameLengthLimit(_driverID, newName);
			// Empty catalog and schema names are passed, so the validator relies on the sequence
			// itself for context.
			if(!this.ValidateSequenceName(string.Empty, string.Empty, sequenceToRename, toSetName, true, out var validationMessage))
			{
				throw new ValidationException(validationMessage, "Name");
			}
			sequenceToRename.Name = toSetName;
		}


		/// <summary>
		/// Renames the table specified to the new name. If the name is invalid, an empty string is set. If the name (after conversion, see sentence) exists already,
		/// it is made unique by appending a _ + index number. So if Table does exist already, it will be changed into Table_0, etc. The renaming is done using
		/// a rename process which restructures the table and its dependend elements as like fks, ucs, sps, tvf's.
		/// </summary>
		/// <param name="tableToRename">The table to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ValidationException">If validation fails</exception>
		internal void RenameTable(DBTable tableToRename, string newName)
		{
			if(tableToRename == null)
			{
				return;
			}
			// first clamp the name to name clamp size
			string toSetName = ApplicationUtils.ClampMetaDataNameToNameLengthLimit(_driverID, newName);
			// Empty catalog and schema names are passed, so the validator relies on the table
			// itself for context.
			if(!this.ValidateTableName(string.Empty, string.Empty, tableToRename, toSetName, true, out var validationMessage))
			{
				throw new ValidationException(validationMessage, "Name");
			}
			tableToRename.Name = toSetName;
		}


		/// <summary>
		/// Renames the tablefield specified to the new name. If the name is invalid, an empty string is set. If the name (after conversion, see sentence) exists already,
		/// it is made unique by appending a _ + index number. So if Field does exist already, it will be changed into Field_0, etc. The renaming is done using
		/// a rename process which restructures the table and its dependend elements as like fks, ucs, sps, tvf's.
		/// </summary>
		/// <param name="tableFieldToRename">The tablefield to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ValidationException">If validation fails</exception>
		internal void RenameTableField(DBTableField tableFieldToRename, string newName)
		{
			if(tableFieldToRename == null)
			{
				return;
			}
			// first clamp the name to name clamp size
			string toSetName = ApplicationUtils.ClampMetaDataNameToNameLengthLimit(_driverID, newName);
			// The field's own parent table is passed, so the duplicate check is scoped to that
			// table.
			if(!this.ValidateTableFieldName(tableFieldToRename.ParentTable, tableFieldToRename, toSetName, true, out var validationMessage))
			{
				throw new ValidationException(validationMessage, "Name");
			}
			tableFieldToRename.FieldName = toSetName;
		}
#endregion


		/// <summary>
		/// Returns all names of all entities, tables and fks as a string array in a dictionary keyed on catalogname. The names are returned in
		/// this way to stress that the entity and table names are per catalog (!) and can be equal to names in other catalogs which are
		/// part of this meta data..
		/// </summary>
		/// <returns>all names of all entities, tables and fks identified by this meta data object</returns>
		internal Dictionary<string, List<DBSchemaElementNameContainer>> GetAllElementNamesFromMetaData()
		{
			// Model-only catalogs are left out. Two catalogs with the same name would make
			// ToDictionary throw.
			return this.PopulatedCatalogs.Where(c => c.EffectiveSyncSource != SyncSourceType.Model)
										.ToDictionary(catalog => catalog.CatalogName, catalog => catalog.GetAllElementNames());
		}


		/// <summary>
		/// Checks if any of the child elements of this meta data collection are checked for creation / deletion / any other action required in a DDL SQL export.
		/// </summary>
		/// <param name="catalogsToProcess">A list of catalogs to process. This is the result of the user's selection. If null, all schemas are
		/// checked. Otherwise only the ones in the list are checked.</param>
		/// <returns>true if any of them is true, false otherwise</returns>
		internal bool CheckIfDDLSQLExportActionIsRequired(List<DBCatalog> catalogsToProcess=null)
		{
			// Any stops at the first catalog that needs an action. A null list means all catalogs
			// are checked.
			return this.PopulatedCatalogs.Where(c => catalogsToProcess==null || catalogsToProcess.Contains(c)).Any(c => c.CheckIfDDLSQLExportActionIsRequired(true));
		}


		/// <summary>
		/// Determines whether all meta data in this collection can be created and is the preferred action
		/// </summary>
		/// <param name="catalogsToProcess">A list of catalogs to process. This is the result of the user's selection. If null, all schemas are
		/// checked. Otherwise only the ones in the list are checked.</param>
		/// <returns>
		///   <c>true</c> if all meta data in this collection is new; otherwise, <c>false</c>.
		/// </returns>
		internal bool CheckIfAllMetaDataIsNew(List<DBCatalog> catalogsToProcess=null)
		{
			// The seed counts all catalogs, not the filtered ones. With no catalogs the result is
			// false. With catalogs present but none passing the filter, it is true. The & operator
			// makes every filtered catalog get evaluated.
			return this.PopulatedCatalogs.Where(c => catalogsToProcess==null || catalogsToProcess.Contains(c)).Aggregate(this.PopulatedCatalogs.Count > 0, 
																													(current, catalog) => current & catalog.CheckIfAllMetaDataIsNew());
		}


		/// <summary>
		/// Performs the post DDL SQL export actions like updating the sync dates on all tables and views.
		/// </summary>
		/// <param name="catalogsToProcess">A list of catalogs to process. This is the result of the user's selection. If null, all schemas are
		/// checked. Otherwise only the ones in the list are checked.</param>
		/// <returns>true if actions have been performed, false otherwise</returns>
		internal bool PerformPostDDLSQLExportActions(List<DBCatalog> catalogsToProcess=null)
		{
			// The | operator keeps evaluating after a true result, so post-export actions run on
			// every filtered catalog.
			return this.PopulatedCatalogs.Where(c => catalogsToProcess==null || catalogsToProcess.Contains(c)).Aggregate(false, 
																							(current, catalog) => current | catalog.PerformPostDDLSQLExportActions());
		}


		/// <summary>
		/// Finds a potential target for the entity declaration specified. If found, and the target is a view which has less fields than the entity has mappable fields, the target is rejected.
		/// </summary>
		/// <param name="unmappedEntity">An entity from the model which could not be mapped out of the box.</param>
		/// <param name="properties">The project properties.</param>
		/// <returns>the found target or null</returns>
		internal IProjectElementMapTargetElement FindPotentialTargetForUnmappedEntity(EntityDefinition unmappedEntity, ProjectProperties properties)
		{
			if(this.PopulatedCatalogs.Count <= 0)
			{
				return null;
			}

			DBDriverBase driverInstance = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(this.DriverID, false);
			DatabaseDriverConfiguration driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(this.DriverID);
			string defaultSchemaName = driverInstance.GetDefaultSchemaName();

			// A grouped entity is looked for in a schema named after its group, otherwise in the
			// driver's default schema.
			string schemaName = string.IsNullOrEmpty(unmappedEntity.GroupName) ? defaultSchemaName : unmappedEntity.GroupName;
			string tableNameSingular = unmappedEntity.Name;
			string tableNamePlural = DesignerEventController.OnNameSingularToPluralConversion(tableNameSingular);

			// create meta data element names. These will filter out invalid characters and optionally remove marked prefixes.
			tableNameSingular = ApplicationUtils.CreateMetaDataElementName(tableNameSingular, properties, driverConfiguration.CaseSensitiveElementNames, driverConfiguration.NameLengthLimit);
			tableNamePlural = ApplicationUtils.CreateMetaDataElementName(tableNamePlural, properties, driverConfiguration.CaseSensitiveElementNames, driverConfiguration.NameLengthLimit);
			schemaName = ApplicationUtils.CreateMetaDataElementName(schemaName, properties, driverConfiguration.CaseSensitiveElementNames, driverConfiguration.NameLengthLimit);

			// produce a cleaned up name which is table name only without schema name etc.
			Func<IProjectElementMapTargetElement, string> targetCorellatableNameFunc = t=> (ApplicationUtils.CreateElementName(ProjectElementType.Entity, t, properties) ?? string.Empty).ToLowerInvariant();
			IProjectElementMapTargetElement toReturn = null;
			foreach(DBCatalog catalog in this.PopulatedCatalogs)
			{
				// Schema lookup ignores case and falls back to the default schema in each catalog.
				DBSchema schema = catalog.FindSchemaByName(schemaName, true) ?? catalog.FindSchemaByName(defaultSchemaName, true);
				if(schema == null)
				{
					continue;
				}
				
				// search for a single table or view with a similar name
				toReturn = schema.FindTableByName(tableNameSingular, true) ?? schema.FindTableByName(tableNamePlural, true);
				if(toReturn == null)
				{
					toReturn = schema.FindViewByName(tableNameSingular, true) ?? schema.FindViewByName(tableNamePlural, true);
				}
				if(toReturn == null)
				{
					// search for views and tables with the entity name part but add a unique number after the name (in case of synchronized unique names)
					Dictionary<string, IProjectElementMapTargetElement> elementNames = new Dictionary<string, IProjectElementMapTargetElement>();
					foreach(DBTable table in schema.Tables)
					{
						string conflictName;
						// When two tables yield the same normalised name, the later one in the
						// list wins.
						elementNames[ ApplicationUtils.CreateUniqueElementName(targetCorellatableNameFunc, null, table, string.Empty, properties, false, out conflictName)] = table;
					}
					foreach(DBView view in schema.Views)
					{
						string conflictName;
						string targetElementName = ApplicationUtils.CreateUniqueElementName(targetCorellatableNameFunc, null, view, string.Empty, properties, false, out conflictName);
						// Views are only added under names no table has taken, so tables keep
						// precedence.
						if(!elementNames.ContainsKey(targetElementName))
						{
							elementNames[targetElementName] = view;
						}
					}
					// The correlation names are lower-cased by the function above, so the entity
					// name is lower-cased to match.
					toReturn = elementNames.GetValue(unmappedEntity.Name.ToLowerInvariant());
				}
				if(toReturn != null)
				{
					// if the entity has more mappable fields than the predicted target has fields and the target is a view, it's possible that the target is a partial target, 
					// e.g. a view defined for a profile, and therefore it shouldn't be returned.
					if((unmappedEntity.GetAllMappableFields(false).Count() > toReturn.Fields.Count) && (toReturn.ElementType == ProjectElementMapTargetElementType.View))
					{
						// potentially a declaration using a profile, so this was a wrong prediction after all.
						toReturn = null;
						continue;
					}
					// target found
					break;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets all the renamed elements passed the filters specified which are contained by this meta data object.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="catalogFilter">The catalog filter.</param>
		/// <param name="schemaFilter">The schema filter.</param>
		/// <returns>A set with renamed elements matching the filters</returns>
		internal HashSet<IDBRenameableElement> GetAllRenamedElements(DBElementType typeOfElementsToRetrieve, string catalogFilter, string schemaFilter)
		{
			var results = new HashSet<IDBRenameableElement>();
			foreach(DBCatalog catalog in this.GetCatalogsBasedOnFilter(catalogFilter))
			{
				if(typeOfElementsToRetrieve == DBElementType.DBCatalog)
				{
					if(catalog.IsRenamed)
					{
						results.Add(catalog);
					}
				}
				else
				{
					results.AddRange(catalog.GetAllRenamedElements(typeOfElementsToRetrieve, schemaFilter));
				}
			}
			return results;
		}


		/// <summary>
		/// Gets all the changed elements passed the filters specified which are contained by this meta data object.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="catalogFilter">The catalog filter.</param>
		/// <param name="schemaFilter">The schema filter.</param>
		/// <returns>A list with changed elements matching the filters</returns>
		internal HashSet<DBElementBase> GetAllChangedElements(DBElementType typeOfElementsToRetrieve, string catalogFilter, string schemaFilter)
		{
			// you can't set a DBTable or a DBView as changed, so we don't have to check for DBCatalog as we would carrying this generic method by determining
			// if a catalog is changed.
			var results = new HashSet<DBElementBase>();
			IEnumerable<DBCatalog> catalogs = this.GetCatalogsBasedOnFilter(catalogFilter);
			// Catalogs are never reported as changed, so the catalog type yields an empty set.
			if(typeOfElementsToRetrieve == DBElementType.DBCatalog)
			{
				return results;
			}
			foreach(DBCatalog catalog in catalogs)
			{
				results.AddRange(catalog.GetAllChangedElements(typeOfElementsToRetrieve, schemaFilter));
			}
			return results;
		}


		/// <summary>
		/// Gets all the new elements passed the filters specified which are contained by this meta data object.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="catalogFilter">The catalog filter.</param>
		/// <param name="schemaFilter">The schema filter.</param>
		/// <returns>A list with new elements matching the filters</returns>
		internal HashSet<DBElementBase> GetAllNewElements(DBElementType typeOfElementsToRetrieve, string catalogFilter, string schemaFilter)
		{
			var results = new HashSet<DBElementBase>();
			foreach(DBCatalog catalog in this.GetCatalogsBasedOnFilter(catalogFilter))
			{
				if(typeOfElementsToRetrieve == DBElementType.DBCatalog)
				{
					if(catalog.CreatedByDesigner)
					{
						results.Add(catalog);
					}
				}
				else
				{
					results.AddRange(catalog.GetAllNewElements(typeOfElementsToRetrieve, schemaFilter));
				}
			}
			return results;
		}


		/// <summary>
		/// Gets all the elements marked for deletion passed the filters specified which are contained by this meta data object.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="catalogFilter">The catalog filter.</param>
		/// <param name="schemaFilter">The schema filter.</param>
		/// <returns>A list with elements marked for deletion matching the filters</returns>
		internal HashSet<DBElementBase> GetAllElementsMarkedForDeletion(DBElementType typeOfElementsToRetrieve, string catalogFilter, string schemaFilter)
		{
			var results = new HashSet<DBElementBase>();
			// you can't delete a catalog so we don't have to check for DBCatalog as we would carrying this generic method by determining
			// if a catalog is to be deleted.
			IEnumerable<DBCatalog> catalogs = this.GetCatalogsBasedOnFilter(catalogFilter);
			// Catalogs are never reported as marked for deletion, so the catalog type yields an
			// empty set.
			if(typeOfElementsToRetrieve == DBElementType.DBCatalog)
			{
				return results;
			}
			foreach(DBCatalog catalog in catalogs)
			{
				results.AddRange(catalog.GetAllElementsMarkedForDeletion(typeOfElementsToRetrieve, schemaFilter));
			}
			return results;
		}
		
		
		/// <summary>
		/// Gets all the fk/uc constraints passed the filters specified which are contained by this meta data object which have to be dropped
		/// for an update request.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="catalogFilter">The catalog filter.</param>
		/// <param name="schemaFilter">The schema filter.</param>
		/// <returns>A list with changed elements matching the filters</returns>
		internal HashSet<DBElementBase> GetAllConstraintsToDropForUpdate(DBElementType typeOfElementsToRetrieve, string catalogFilter, string schemaFilter)
		{
			var results = new HashSet<DBElementBase>();
			foreach(DBCatalog catalog in this.GetCatalogsBasedOnFilter(catalogFilter))
			{
				results.AddRange(catalog.GetAllConstraintsToDropForUpdate(typeOfElementsToRetrieve, schemaFilter));
			}
			return results;
		}


		/// <summary>
		/// Renames the pk/fk/uc constraints in the parent catalog of the renamedTable name specified so the rename of the table is reflected in the name
		/// of the constraints, if the driver requires this. The renamed constraints are unique with respect to their parent catalog based on the project properties. 
		/// </summary>
		/// <param name="renamedTable">The renamed table.</param>
		/// <param name="properties">The project properties instance.</param>
		internal void ReflectTableRenameInConstraints(DBTable renamedTable, ProjectProperties properties)
		{
			if((renamedTable == null) || (properties == null))
			{
				return;
			}
			// check if per constraint type, the constraints should be updated
			bool updatePKs = properties.DoConstraintsRequireRenameAfterTableRename(DBElementType.PrimaryKeyConstraint);
			bool updateFKs = properties.DoConstraintsRequireRenameAfterTableRename(DBElementType.ForeignKeyConstraint);
			bool updateUCs = properties.DoConstraintsRequireRenameAfterTableRename(DBElementType.UniqueConstraint);
			
			// All three flags are already computed, so the non-short-circuit | has no side
			// effects. If no constraint type asks for a rename, the used-name scan is skipped.
			if(!(updatePKs | updateFKs | updateUCs))
			{
				// exit
				return;
			}
			// get catalog, fetch all names from child elements. Exclude pk/fk/uc constraint names related to the table specified, so we can
			// choose a new unique name for it.
			DBCatalog catalog = renamedTable.ContainingSchema.ParentCatalog;
			HashSet<string> usedConstraintNames = new HashSet<string>(catalog.GetAllUsedConstraintNames());
			List<Pair<string, System.Action<string>>> constraintNames = new List<Pair<string,System.Action<string>>>();

			if(updatePKs)
			{
				// The table's own current PK name is dropped from the used set so it can be
				// reused. It is removed in lower case, so it only frees the slot when the used set
				// holds names in lower case.
				usedConstraintNames.Remove(renamedTable.PkConstraintName.ToLowerInvariant());
				// create a new name
				string newName = ApplicationUtils.CreatePkConstraintName(renamedTable, properties, this._driverID);
				constraintNames.Add(new Pair<string, System.Action<string>>(newName, s => renamedTable.PkConstraintName = s));
			}
			if(updateFKs)
			{
				// find all FKs related to this table
				List<DBForeignKeyConstraint> fks = renamedTable.ForeignKeyConstraints.ToList();
				// The renamed table's own FKs are combined with FKs in other tables of the catalog
				// that reference it, because both kinds of name can include the table name.
				fks.AddRange(catalog.GetAllFkConstraintsReferencingTable(renamedTable));
				foreach(DBForeignKeyConstraint fk in fks)
				{
					// Each FK that will be renamed frees its old name first, so regenerating an
					// unchanged name does not force a postfix onto it.
					usedConstraintNames.Remove(fk.ConstraintName.ToLowerInvariant());
				    // create a new name
					string newName = ApplicationUtils.CreateFkConstraintName(fk, properties, this._driverID);
					constraintNames.Add(new Pair<string, System.Action<string>>(newName, s => fk.ConstraintName = s));
				}
			}
			if(updateUCs)
			{
				foreach(DBUniqueConstraint uc in renamedTable.UniqueConstraints)
				{
					usedConstraintNames.Remove(uc.ConstraintName.ToLowerInvariant());
				    // create a new name
					string newName = ApplicationUtils.CreateUniqueConstraintName(uc, properties, this._driverID);
					constraintNames.Add(new Pair<string, System.Action<string>>(newName, s => uc.ConstraintName = s));
				}
			}
			
			// now all the used names minus the names of the constraint we're going to update have been added to usedConstraintNames. 
			// new names are interated to get a unique name for the catalog
			foreach(Pair<string, System.Action<string>> newNameAction in constraintNames)
			{
				int runningPostFixIndex = 0;
				// The postfix is appended even on the first try, so a free candidate still ends up
				// as the base name plus the index-0 postfix. The index then climbs 0, 1, 2 and so
				// on until the combined name is not in the used set.
				while(usedConstraintNames.Contains(newNameAction.Value1 + runningPostFixIndex.PaddingCounterToString()))
				{
					runningPostFixIndex++;
				}
				string uniqueName = newNameAction.Value1 + runningPostFixIndex.PaddingCounterToString();
				// The setter closure assigns the name to the constraint it captured, so each
				// constraint gets exactly the name chosen for its own entry.
				newNameAction.Value2(uniqueName);
				// add to the hashset of used names
				usedConstraintNames.Add(uniqueName);
			}
		}


		/// <summary>
		/// Renames the pk/fk/uc constraints in the parent catalog of the renamedTableField name specified so the rename of the table is reflected in the name
		/// of the constraints, if the driver requires this. The renamed constraints are unique with respect to their parent catalog based on the project properties. 
		/// </summary>
		/// <param name="renamedTableField">The renamed table field.</param>
		/// <param name="properties">The project properties instance.</param>
		internal void ReflectTableFieldRenameInConstraints(DBTableField renamedTableField, ProjectProperties properties)
		{
			if((renamedTableField == null) || (properties == null))
			{
				return;
			}
			// check if per constraint type, the constraints should be updated and if it's part of such a constraint. If it's not part, we also don't have to update
			// the constraint.
			bool updatePKs = properties.DoConstraintsRequireRenameAfterTableFieldRename(DBElementType.PrimaryKeyConstraint) && renamedTableField.IsPrimaryKey;
			bool updateFKs = properties.DoConstraintsRequireRenameAfterTableFieldRename(DBElementType.ForeignKeyConstraint) && renamedTableField.IsForeignKey;
			bool updateUCs = properties.DoConstraintsRequireRenameAfterTableFieldRename(DBElementType.UniqueConstraint);
			
			if(!(updatePKs | updateFKs | updateUCs))
			{
				// exit
				return;
			}
			// get catalog, fetch all names from child elements. Exclude pk/fk/uc constraint names related to the table specified, so we can
			// choose a new unique name for it.
			var parentTable = renamedTableField.ParentTable;
			DBCatalog catalog = parentTable.ContainingSchema.ParentCatalog;
			HashSet<string> usedConstraintNames = new HashSet<string>(catalog.GetAllUsedConstraintNames());
			var constraintNames = new List<Pair<string, System.Action<string>>>();

			if(updatePKs)
			{
				usedConstraintNames.Remove(parentTable.PkConstraintName.ToLowerInvariant());
				var newName = ApplicationUtils.CreatePkConstraintName(parentTable, properties, this._driverID);
				constraintNames.Add(new Pair<string, System.Action<string>>(newName, s => parentTable.PkConstraintName = s));
			}
			if(updateFKs)
			{
				// find all FKs related to this field. FK constraints are in the parenttable
				var fks = renamedTableField.IsForeignKey ? parentTable.ForeignKeyConstraints.Where(fk => fk.ForeignKeyFields.Contains(renamedTableField)).ToList() : new List<DBForeignKeyConstraint>();
				foreach(var fk in fks)
				{
					usedConstraintNames.Remove(fk.ConstraintName.ToLowerInvariant());
				    // create a new name
					var newName = ApplicationUtils.CreateFkConstraintName(fk, properties, this._driverID);
					constraintNames.Add(new Pair<string, System.Action<string>>(newName, s => fk.ConstraintName = s));
				}
			}
			if(updateUCs)
			{
				// Only unique constraints that contain the renamed field are renamed.
				foreach(var uc in parentTable.UniqueConstraints.Where(uc => uc.Fields.Contains(renamedTableField)))
				{
					usedConstraintNames.Remove(uc.ConstraintName.ToLowerInvariant());
				    // create a new name
					var newName = ApplicationUtils.CreateUniqueConstraintName(uc, properties, this._driverID);
					constraintNames.Add(new Pair<string, System.Action<string>>(newName, s=>uc.ConstraintName = s));
				}
			}
			
			// now all the used names minus the names of the constraint we're going to update have been added to usedConstraintNames. 
			// new names are interated to get a unique name for the catalog
			foreach(Pair<string, System.Action<string>> newNameAction in constraintNames)
			{
				int runningPostFixIndex = 0;
				// The postfix search works the same way as in ReflectTableRenameInConstraints. It
				// tries indexes 0, 1, 2 and so on against the catalog-wide used set.
				while(usedConstraintNames.Contains(newNameAction.Value1 + runningPostFixIndex.PaddingCounterToString()))
				{
					runningPostFixIndex++;
				}
				string uniqueName = newNameAction.Value1 + runningPostFixIndex.PaddingCounterToString();
				newNameAction.Value2(uniqueName);
				// add to the hashset of used names
				usedConstraintNames.Add(uniqueName);
			}
		}
		#endregion


		#region Class Private Methods
		private void DeserializeCatalogs(XmlReader reader, DBDriverBase driverInstance)
		{
			using(XmlReader catalogReader = reader.GetSubtreeReader())
			{
				while(catalogReader.ReadNext())
				{
					// Each catalog takes the driver ID from the driver instance passed in and not
					// from _driverID.
					DBCatalog catalog = new DBCatalog(driverInstance.DBDriverID);
					catalog.DeserializeFromReader(catalogReader, driverInstance);
					this.PopulatedCatalogs.Add(catalog);
				}
			}
		}
		

		private void DeserializeConnectionElements(XmlReader reader)
		{
			using(XmlReader connectionElementsReader = reader.GetSubtreeReader())
			{
				while(connectionElementsReader.ReadNext())
				{
					string name = connectionElementsReader.GetMandatoryAttribute("Name");
					string value = connectionElementsReader.GetMandatoryAttribute("Value");
					// Enum.Parse throws on an unknown connection-element name.
					ConnectionElement connectionElements = (ConnectionElement)Enum.Parse(typeof(ConnectionElement), name);
					// Dictionary.Add throws when the same element appears twice in the file.
					this.ConnectionElements.Add(connectionElements, value);
				}
				// SchemaName is always present after loading, since its stored value is always
				// empty.
				if(!this.ConnectionElements.ContainsKey(ConnectionElement.SchemaName))
				{
					// add schemaname with default value
					this.ConnectionElements[ConnectionElement.SchemaName] = string.Empty;
				}
			}
		}
		

		private void DeserializeSystemSequences(XmlReader reader, DBDriverBase driverInstance)
		{
			using(XmlReader sequenceReader = reader.GetSubtreeReader())
			{
				while(sequenceReader.ReadNext())
				{
					DBSequence sequence = new DBSequence(null);
					sequence.DeserializeFromReader(sequenceReader);
					this._systemSequences.Add(sequence);
				}
			}
			// In the driver's list with system sequences, there can be system sequences which were loaded from disk, and sequences which are new since the last daily build of GalbeRa was released.
			// The current list with system sequences is loaded from disk. To have a complete list, we have to consult the driver instance which up to date knows all system sequences of interest to 
			// GalbeRa. These sequences we add now to the current system sequences collection loaded, if the loaded collection doesn't yet contain them.
			foreach(DBSequence sequenceFromDriver in driverInstance.GetAllSystemSequences())
			{
				// Driver sequences are merged by name, ignoring case, so ones already loaded from
				// the file are not duplicated.
				if(!this._systemSequences.Any(s => s.Name.Equals(sequenceFromDriver.Name, StringComparison.OrdinalIgnoreCase)))
				{
					// not there yet, add it.
					this._systemSequences.Add(sequenceFromDriver);
				}
			}
		}


		private void SerializeCatalogs(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("Catalogs");
			// Catalogs are written in name order so the output is stable regardless of insertion
			// order.
			foreach(DBCatalog c in this.PopulatedCatalogs.OrderBy(c => c.CatalogName, ApplicationUtils.GetNameOrderingComparer()))
			{
				c.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}
		
		
		private void SerializeConnectionElements(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("ConnectionElements");
			// Connection elements are written in enum order so the output is stable.
			foreach(KeyValuePair<ConnectionElement, string> pair in this.ConnectionElements.OrderBy(kvp => kvp.Key))
			{
				serializer.Writer.WriteStartElement("ConnectionElement");
				serializer.Writer.WriteAttributeString("Name", pair.Key.ToString());
				// if the type of item is the schemaname, don't store this value
				string valueToStore = pair.Value;
				// The schema name is always written empty and is also read back empty.
				if(pair.Key == ConnectionElement.SchemaName)
				{
					valueToStore = string.Empty;
				}
				serializer.Writer.WriteAttributeString("Value", valueToStore);
				serializer.Writer.WriteEndElement();
			}
			serializer.Writer.WriteEndElement();
		}
		
		
		private void SerializeSystemSequences(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("SystemSequences");
			foreach(DBSequence s in this._systemSequences)
			{
				s.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}
		

		/// <summary>
		/// Binds any events to the contained objects
		/// </summary>
		private void BindEvents()
		{
			// The flag makes repeated BindEvents calls harmless, so handlers are never attached
			// twice.
			if(!_eventsBound)
			{
				_syncSource.ValueChanged += _syncSource_ValueChanged;
				// element events
				_populatedCatalogs.ContainedElementChanged += _populatedCatalogs_ContainedElementChanged;
				_populatedCatalogs.ContainedElementAdded += _populatedCatalogs_ContainedElementAdded;
				_populatedCatalogs.ContainedElementRemoved += _populatedCatalogs_ContainedElementRemoved;
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds any events bound to the contained objects
		/// </summary>
		/// <remarks>meant for deserialization purposes</remarks>
		private void UnbindEvents()
		{
			// Unbinding only happens when bound, matching BindEvents, so the -= calls never run
			// unpaired.
			if(_eventsBound)
			{
				_syncSource.ValueChanged -= _syncSource_ValueChanged;
				// element events
				_populatedCatalogs.ContainedElementChanged -= _populatedCatalogs_ContainedElementChanged;
				_populatedCatalogs.ContainedElementAdded -= _populatedCatalogs_ContainedElementAdded;
				_populatedCatalogs.ContainedElementRemoved -= _populatedCatalogs_ContainedElementRemoved;
				_eventsBound = false;
			}
		}


		/// <summary>
		/// Retrieves the catalogs from the populated catalogs based on the catalogfilter value passed in. If the value is empty, all catalogs are returned.
		/// </summary>
		/// <param name="catalogFilter">The catalog filter.</param>
		/// <returns>the catalogs matching the filter</returns>
		private IEnumerable<DBCatalog> GetCatalogsBasedOnFilter(string catalogFilter)
		{
			// A null or empty filter keeps all catalogs. Otherwise the name must match exactly,
			// case included.
			return this.PopulatedCatalogs.Where(c => string.IsNullOrEmpty(catalogFilter) || c.CatalogName == catalogFilter);
		}
		
		
		private bool ValidateName(MetaDataNameValidator validator, string nameToValidate, bool checkForDuplicates, out string errorText)
		{
			string transformedName;
			// Only the verdict and error text are used; the validator's transformed name is
			// discarded.
			bool toReturn = validator.Validate(nameToValidate, checkForDuplicates, out transformedName);
			errorText = validator.ValidationError;
			return toReturn;
		}


		/// <summary>
		/// Gets the existing schema with the schemaName specified and if none is found, determines if it's allowed to create a new schema. If it's allowed and a catalog exists with
		/// the catalogName specified, a schema will be created. Otherwise null will be returned.
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		/// <param name="schemaName">Name of the schema.</param>
		/// <returns>The schema object or null</returns>
		private DBSchema GetOrCreateValidSchemaForCreatingNewSubElement(string catalogName, string schemaName)
		{
			DBCatalog catalog = this.GetOrCreateCatalogForNewSubElement(catalogName);
			if(catalog == null)
			{
				return null;
			}
			var driverInstance = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(this.DriverID, false);
			// get the default schema name. If that's equal to the name passed in and there are schemas in the database which AREN'T named like the default schema name,
			// and we're allowed to create a schema, we correct the name passed in to the schemaname of a schema in which we're allowed to create new sub elements.
			if(driverInstance == null)
			{
				return null;
			}
			string schemaNameToUse = schemaName;
			// The schema name is redirected only when the requested name equals the driver's
			// default schema name, ignoring case, and the catalog has no schema with that name.
			if((string.Compare(driverInstance.GetDefaultSchemaName(), schemaNameToUse, StringComparison.OrdinalIgnoreCase) == 0) && 
				(catalog.Schemas.All(s => string.Compare(s.SchemaOwner, schemaNameToUse, StringComparison.OrdinalIgnoreCase) != 0)))
			{
				// yes it is. We do not have a default schema in this catalog. Change the name to the first existing schema in which we can create sub elements, if any.
				DBSchema existingSchema = catalog.Schemas.FirstOrDefault(s=>s.AllowsNewElements);
				if(existingSchema != null)
				{
					schemaNameToUse = existingSchema.SchemaOwner;
				}
			}
			DBSchema toReturn = catalog.GetOrCreateSchemaForNewSubElement(schemaNameToUse);
			if(toReturn == null)
			{
				// Sub elements are not allowed by this schema, it's effective sync source type is not what we expect
				return null;
			}
			// A schema that exists but does not accept new elements yields null, so callers never
			// create inside it.
			return !toReturn.AllowsNewElements ? null : toReturn;
		}


		/// <summary>
		/// Gets an existing catalog with the name specified and if that's not found it will check if a catalog is allowed to be created. If so, the catalog with the name
		/// specified will be created. If not allowed or if allow and catalog with the same name exists, the method will try to return a catalog in which we can create
		/// new sub elements. If none is found, a new catalog with the name specified will be created, and that catalog is returned. null is returned when the 
		/// call will not lead to returning a catalog.
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		/// <returns>The catalog object or null</returns>
		private DBCatalog GetOrCreateCatalogForNewSubElement(string catalogName)
		{
			// first check if catalogs are allowed to be created new elements.
			if(!this.AllowsNewElements)
			{
				// this isn't the case
				return null;
			}
			// ok, we're allowed 
			DBCatalog toReturn = this.FindCatalogByName(catalogName, true);
			// execute the AND expression as the first result which isn't null has to be checked against our requirements. 
			if((toReturn != null) && !toReturn.AllowsNewElements)
			{
				// this catalog doesn't allow new mmebers (effective sync source is not what we expect)
				return null;
			}
			// if the catalog doesn't exist yet we pick any existing catalog, or create a new one if none is present. This way we always have a catalog to store the
			// new element to in case FindCatalogByName fails to return a result because the catalog doesn't exist.
			toReturn = toReturn ?? this._populatedCatalogs.FirstOrDefault(c => c.AllowsNewElements);
			if(toReturn == null)
			{
				// no existing catalogs present, these are all not allowing new sub elements or there are no catalogs. We check if it's allowed to create new sub elements in this object.
				// If so, we create a new catalog object with the name specified. Otherwise, an empty catalog object is returned.
				toReturn = new DBCatalog(this._driverID, catalogName) {CreatedByDesigner=true, SyncSource = SyncSourceType.Model};
				// Adding the catalog raises ContainedElementAdded, unless the object is being
				// deserialized.
				this._populatedCatalogs.Add(toReturn);
			}
			return toReturn;
		}


		private void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged.RaiseEvent(this, propertyName);
		}
		#endregion


		#region Event handlers
		private void _populatedCatalogs_ContainedElementChanged(object sender, ContainedElementActionEventArgs e)
		{
			if(!_deserializing)
			{
				// pass on the driverID so handlers can use this property to find out which Database is involved
				e.DriverID = this._driverID;
				this.ContainedElementChanged.RaiseEvent(sender, e);
				// Only catalog-level changes are turned into property notifications on this
				// object.
				if(e.TypeOfContainedElement != ContainedElementType.Catalog)
				{
					return;
				}
				if(!(e.RelatedEventArgs is BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<DBCatalogChangeType, DBCatalog> eventArgs))
				{
					return;
				}
				// one or more settings of a DBCatalog have been changed. Check the type of the value and make decisions about updating our sync data
				switch(eventArgs.TypeOfChange)
				{
					case DBCatalogChangeType.SyncSourceChanged:
						this.OnPropertyChanged("SyncSource");
						break;
					// A refresh can change the effective value without changing the stored sync
					// source, so only EffectiveSyncSource is announced.
					case DBCatalogChangeType.DatabaseRefreshed:
						// sync source could remain the same, but the effective sync source might be different
						this.OnPropertyChanged("EffectiveSyncSource");
						break;
				}
			}
		}


		private void _syncSource_ValueChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<GeneralPurposeChangeType, SyncSourceType> e)
		{
			// Changes made while deserializing raise neither PropertyChanged nor HasBeenChanged.
			if(!_deserializing)
			{
				// done.
				this.OnPropertyChanged("SyncSource");
				// fire event
				HasBeenChanged.RaiseEvent(this);
			}
		}


		private void _populatedCatalogs_ContainedElementAdded(object sender, ContainedElementActionEventArgs e)
		{
			if(!_deserializing)
			{
				// pass on the driverID so handlers can use this property to find out which Database is involved
				e.DriverID = this._driverID;
				this.ContainedElementAdded.RaiseEvent(sender, e);
			}
		}


		private void _populatedCatalogs_ContainedElementRemoved(object sender, ContainedElementActionEventArgs e)
		{
			if(!_deserializing)
			{
				// pass on the driverID so handlers can use this property to find out which Database is involved
				e.DriverID = this._driverID;
				this.ContainedElementRemoved.RaiseEvent(sender, e);
			}
		}
		#endregion
	}
}
