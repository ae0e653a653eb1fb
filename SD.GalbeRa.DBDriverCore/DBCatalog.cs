using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.EventArguments;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A catalog (database) of the relational model data of a project. Contains the schemas, which contain the tables, views, stored
	/// procedures, table valued functions and sequences. Actions on contained elements are reported with the ContainedElement* events.
	/// </summary>
	public class DBCatalog : DBElementBase, IExcludable, ISerializableToXml, ISyncable, INotifyPropertyChanged, SD.GalbeRa.Core.GeneralDataStructures.INotifyContainedElementAction
	{
		#region Events
		/// <summary>
		/// Raised when this catalog or an element contained in it changed.
		/// </summary>
		public event EventHandler<ContainedElementActionEventArgs> ContainedElementChanged;
		/// <summary>
		/// Raised when an element was added to this catalog or an element contained in it.
		/// </summary>
		public event EventHandler<ContainedElementActionEventArgs> ContainedElementAdded;
		/// <summary>
		/// Raised when an element was removed from this catalog or an element contained in it.
		/// </summary>
		public event EventHandler<ContainedElementActionEventArgs> ContainedElementRemoved;
		/// <summary>
		/// Raised when a sync source property changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Class Member Declarations
		private readonly CommandifiedMember<string, DBCatalogChangeType> _catalogName;
		private readonly CommandifiedMember<SyncSourceType, DBCatalogChangeType> _syncSource;
		private readonly CommandifiedMember<SyncSourceType?, DBCatalogChangeType> _localOverrideSyncSource;
		private readonly CommandifiedList<DBSchema> _schemas;
		private DateTime? _lastSyncWithDatabaseUTC, _lastSyncWithModelUTC;
		#endregion


		/// <summary>
		/// CTor, for a catalog without a name yet (e.g. to deserialize into).
		/// </summary>
		/// <param name="driverID">The ID of the driver of the database the catalog is in.</param>
		public DBCatalog(string driverID) : this(driverID, string.Empty)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="driverID">The ID of the driver of the database the catalog is in.</param>
		/// <param name="catalogName">Name of the catalog.</param>
		public DBCatalog(string driverID, string catalogName)
		{
			this.UsedDriverID = driverID;
			this.ErrorLog = new List<DBErrorLogEntry>();
			_catalogName = new CommandifiedMember<string, DBCatalogChangeType>("CatalogName", DBCatalogChangeType.Name, catalogName ?? string.Empty);
			_catalogName.ValueChanged += (s, e) => 
				{
					this.RecordRename(e.OriginalValue, e.NewValue);
					this.OnElementChanged(DBCatalogChangeType.Name, this);
				};
			_syncSource = new CommandifiedMember<SyncSourceType, DBCatalogChangeType>("SyncSource", DBCatalogChangeType.SyncSourceChanged, SyncSourceType.NotSet);
			_syncSource.ValueChanged += (s, e) => this.OnSyncSourceChanged();
			_localOverrideSyncSource = new CommandifiedMember<SyncSourceType?, DBCatalogChangeType>("LocalOverrideSyncSource", DBCatalogChangeType.SyncSourceChanged, null);
			_localOverrideSyncSource.ValueChanged += (s, e) => this.OnSyncSourceChanged();
			_schemas = this.CreateChildList<DBSchema>();
		}


		#region Searching
		/// <summary>
		/// Finds the schema with the name specified, case sensitive.
		/// </summary>
		/// <param name="schemaName">Name of the schema.</param>
		/// <returns>the schema or null if not found</returns>
		public DBSchema FindSchemaByName(string schemaName)
		{
			return this.FindSchemaByName(schemaName, false);
		}


		/// <summary>
		/// Finds the schema with the name specified.
		/// </summary>
		/// <param name="schemaName">Name of the schema.</param>
		/// <param name="caseInsensitive">if set to true, the names are compared case insensitive.</param>
		/// <returns>the schema or null if not found</returns>
		public DBSchema FindSchemaByName(string schemaName, bool caseInsensitive)
		{
			var comparison = caseInsensitive ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			return _schemas.FirstOrDefault(s => string.Equals(s.SchemaOwner, schemaName, comparison));
		}


		/// <summary>
		/// Gets the schema with the name specified (case insensitive), or creates it if it doesn't exist and this catalog allows new 
		/// elements. A new schema gets the sync source of this catalog.
		/// </summary>
		/// <param name="schemaName">Name of the schema.</param>
		/// <returns>the schema, or null if it doesn't exist and can't be created</returns>
		public DBSchema GetOrCreateSchemaForNewSubElement(string schemaName)
		{
			var toReturn = this.FindSchemaByName(schemaName, true);
			if((toReturn != null) || !this.AllowsNewElements)
			{
				return toReturn;
			}
			toReturn = new DBSchema(schemaName) { CreatedByDesigner = true };
			toReturn.SyncSource = _syncSource.MemberValue;
			toReturn.LocalOverrideSyncSource = _localOverrideSyncSource.MemberValue;
			_schemas.Add(toReturn);
			return toReturn;
		}


		/// <summary>
		/// Gets all elements in this catalog which can be the target of a mapping: tables, views, stored procedures and their resultsets and
		/// table valued functions and their resultsets.
		/// </summary>
		public IEnumerable<IProjectElementMapTargetElement> GetAllMappableTargets()
		{
			return _schemas.ToListSafe().SelectMany(s => s.GetAllMappableTargets());
		}


		/// <summary>
		/// Gets all schemas of this catalog which have an effective sync source in the set specified.
		/// </summary>
		/// <param name="toFilterOn">The sync sources to filter on.</param>
		public IEnumerable<DBSchema> GetAllSchemasFilteredBySyncSource(HashSet<SyncSourceType> toFilterOn)
		{
			return _schemas.ToListSafe().Where(s => toFilterOn.Contains(s.EffectiveSyncSource));
		}


		/// <summary>
		/// Gets the names of all elements per schema of this catalog, with the effective sync source of the schema.
		/// </summary>
		public List<DBSchemaElementNameContainer> GetAllElementNames()
		{
			return _schemas.Select(s => s.GetAllElementNames()).ToList();
		}


		/// <summary>
		/// Determines whether this catalog contains any element of the type specified.
		/// </summary>
		/// <param name="typeOfElement">The type of element.</param>
		public bool ContainsAnyElementOfType(DBElementType typeOfElement)
		{
			return this.GetAllElementsOfType(typeOfElement, string.Empty).Any();
		}
		#endregion


		#region DDL SQL export related methods
		/// <summary>
		/// Gets the elements of the type specified which were created in the designer and don't exist in the database yet.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="schemaFilter">The name of the schema to limit the search to. Empty for all schemas.</param>
		public HashSet<DBElementBase> GetAllNewElements(DBElementType typeOfElementsToRetrieve, string schemaFilter)
		{
			return new HashSet<DBElementBase>(this.GetAllElementsOfType(typeOfElementsToRetrieve, schemaFilter).Where(e => e.CreatedByDesigner && !e.MarkedForDeletion));
		}


		/// <summary>
		/// Gets the elements of the type specified which are marked for deletion.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="schemaFilter">The name of the schema to limit the search to. Empty for all schemas.</param>
		public HashSet<DBElementBase> GetAllElementsMarkedForDeletion(DBElementType typeOfElementsToRetrieve, string schemaFilter)
		{
			return new HashSet<DBElementBase>(this.GetAllElementsOfType(typeOfElementsToRetrieve, schemaFilter).Where(e => e.MarkedForDeletion && !e.CreatedByDesigner));
		}


		/// <summary>
		/// Gets the elements of the type specified which exist in the database and were renamed.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="schemaFilter">The name of the schema to limit the search to. Empty for all schemas.</param>
		public HashSet<IDBRenameableElement> GetAllRenamedElements(DBElementType typeOfElementsToRetrieve, string schemaFilter)
		{
			return new HashSet<IDBRenameableElement>(this.GetAllElementsOfType(typeOfElementsToRetrieve, schemaFilter).Where(e => e.IsRenamed && !e.MarkedForDeletion));
		}


		/// <summary>
		/// Gets the elements of the type specified which exist in the database and changed (e.g. a field with a different type or 
		/// nullability).
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="schemaFilter">The name of the schema to limit the search to. Empty for all schemas.</param>
		public HashSet<DBElementBase> GetAllChangedElements(DBElementType typeOfElementsToRetrieve, string schemaFilter)
		{
			return new HashSet<DBElementBase>(this.GetAllElementsOfType(typeOfElementsToRetrieve, schemaFilter)
												  .Where(e => e.IsChanged && !e.CreatedByDesigner && !e.MarkedForDeletion && !(e is DBTable)));
		}


		/// <summary>
		/// Gets the constraints of the type specified (primary key constraints, reported as their table, foreign key constraints and unique
		/// constraints) which exist in the database and have to be dropped before the changes to the relational model can be applied: 
		/// changed constraints, constraints marked for deletion and foreign key constraints which refer to a changed primary key.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">The type of elements to retrieve.</param>
		/// <param name="schemaFilter">The name of the schema to limit the search to. Empty for all schemas.</param>
		public HashSet<DBElementBase> GetAllConstraintsToDropForUpdate(DBElementType typeOfElementsToRetrieve, string schemaFilter)
		{
			var toReturn = new HashSet<DBElementBase>();
			var tables = this.GetSchemasBasedOnFilter(schemaFilter).SelectMany(s => s.Tables.ToListSafe()).Where(t => !t.CreatedByDesigner).ToList();
			if(typeOfElementsToRetrieve.HasFlag(DBElementType.PrimaryKeyConstraint))
			{
				toReturn.UnionWith(tables.Where(t => t.IsChanged));
			}
			if(typeOfElementsToRetrieve.HasFlag(DBElementType.ForeignKeyConstraint))
			{
				toReturn.UnionWith(tables.SelectMany(t => t.ForeignKeyConstraints.ToListSafe())
										.Where(fk => !fk.CreatedByDesigner && (fk.MarkedForDeletion || fk.IsChanged || ((fk.PKSide != null) && fk.PKSide.IsChanged))));
			}
			if(typeOfElementsToRetrieve.HasFlag(DBElementType.UniqueConstraint))
			{
				toReturn.UnionWith(tables.SelectMany(t => t.UniqueConstraints.ToListSafe()).Where(uc => !uc.CreatedByDesigner && (uc.MarkedForDeletion || uc.IsChanged)));
			}
			return toReturn;
		}


		/// <summary>
		/// Checks whether the relational model data in this catalog contains changes which have to be exported as DDL SQL: new, renamed, 
		/// changed elements or elements marked for deletion.
		/// </summary>
		/// <param name="onlyModelSyncedSchemas">if set to true, only schemas which are synced with the model (the model is their source) 
		/// are checked.</param>
		/// <returns>true if a DDL SQL export is required</returns>
		public bool CheckIfDDLSQLExportActionIsRequired(bool onlyModelSyncedSchemas)
		{
			if(this.CreatedByDesigner)
			{
				return true;
			}
			return _schemas.ToListSafe().Where(s => !onlyModelSyncedSchemas || s.AllowsNewElements)
							.Any(s => s.CreatedByDesigner || s.GetAllElementsOfType(DBElementType.AllSupported).Any(e => e.CreatedByDesigner || e.MarkedForDeletion || e.IsRenamed || e.IsChanged));
		}


		/// <summary>
		/// Checks whether all relational model data in this catalog was created in the designer, i.e. nothing of it exists in the database.
		/// </summary>
		public bool CheckIfAllMetaDataIsNew()
		{
			if(_schemas.Count <= 0)
			{
				return this.CreatedByDesigner;
			}
			return _schemas.ToListSafe().All(s => s.CreatedByDesigner && s.GetAllElementsOfType(DBElementType.AllSupported).All(e => e.CreatedByDesigner));
		}


		/// <summary>
		/// Performs the actions required after the changes in this catalog have been exported as DDL SQL: elements marked for deletion are 
		/// removed, the other elements are no longer new, renamed or changed.
		/// </summary>
		/// <returns>true if anything was changed</returns>
		public bool PerformPostDDLSQLExportActions()
		{
			bool toReturn = false;
			foreach(var schema in _schemas.ToListSafe())
			{
				toReturn |= schema.RemoveElementsMarkedForDeletion();
			}
			toReturn |= this.ResetExportState();
			return toReturn;
		}


		/// <summary>
		/// Marks the foreign key constraints and unique constraints of the tables specified, which are in this catalog and in a schema 
		/// synced with the model, for deletion if they aren't in the sets of constraints backed by the model. Constraints created in the
		/// designer are removed instead. Constraints in the sets which were marked for deletion are no longer marked.
		/// </summary>
		/// <param name="targetTablesOfMappingForDatabase">The target tables of the mappings of the project for the database.</param>
		/// <param name="modelBasedForeignKeyConstraints">The foreign key constraints backed by the model.</param>
		/// <param name="modelBasedUniqueConstraints">The unique constraints backed by the model.</param>
		public void MarkInvalidFkAndUniqueConstraintsForDeletion(HashSet<IProjectElementMapTargetElement> targetTablesOfMappingForDatabase,
																 HashSet<DBForeignKeyConstraint> modelBasedForeignKeyConstraints, HashSet<DBUniqueConstraint> modelBasedUniqueConstraints)
		{
			var modelFks = modelBasedForeignKeyConstraints ?? new HashSet<DBForeignKeyConstraint>();
			var modelUcs = modelBasedUniqueConstraints ?? new HashSet<DBUniqueConstraint>();
			foreach(var table in _schemas.ToListSafe().Where(s => s.AllowsNewElements).SelectMany(s => s.Tables.ToListSafe())
										 .Where(t => (targetTablesOfMappingForDatabase != null) && targetTablesOfMappingForDatabase.Contains(t)))
			{
				foreach(var fk in table.ForeignKeyConstraints.ToListSafe())
				{
					if(modelFks.Contains(fk))
					{
						fk.MarkedForDeletion = false;
					}
					else
					{
						if(fk.CreatedByDesigner)
						{
							table.ForeignKeyConstraints.Remove(fk);
						}
						else
						{
							fk.MarkedForDeletion = true;
						}
					}
				}
				foreach(var uc in table.UniqueConstraints.ToListSafe())
				{
					if(modelUcs.Contains(uc))
					{
						uc.MarkedForDeletion = false;
					}
					else
					{
						if(uc.CreatedByDesigner)
						{
							table.UniqueConstraints.Remove(uc);
						}
						else
						{
							uc.MarkedForDeletion = true;
						}
					}
				}
			}
		}


		/// <summary>
		/// Gets the names of all primary key, foreign key and unique constraints in this catalog, lower case.
		/// </summary>
		public IEnumerable<string> GetAllUsedConstraintNames()
		{
			var tables = _schemas.ToListSafe().SelectMany(s => s.Tables.ToListSafe()).ToList();
			return tables.Where(t => !string.IsNullOrEmpty(t.PkConstraintName)).Select(t => t.PkConstraintName)
						 .Concat(tables.SelectMany(t => t.ForeignKeyConstraints.ToListSafe()).Select(fk => fk.ConstraintName))
						 .Concat(tables.SelectMany(t => t.UniqueConstraints.ToListSafe()).Select(uc => uc.ConstraintName))
						 .Where(n => !string.IsNullOrEmpty(n))
						 .Select(n => n.ToLowerInvariant())
						 .ToList();
		}


		/// <summary>
		/// Gets the relationship model of this catalog: a graph with the tables of this catalog and, per valid foreign key constraint not
		/// marked for deletion, an edge from its foreign key side to its primary key side.
		/// </summary>
		public CatalogModelGraph RetrieveRelationshipModel()
		{
			var toReturn = new CatalogModelGraph();
			var tables = _schemas.ToListSafe().SelectMany(s => s.Tables.ToListSafe()).ToList();
			foreach(var table in tables)
			{
				toReturn.Add(table);
			}
			foreach(var fk in tables.SelectMany(t => t.ForeignKeyConstraints.ToListSafe()).Where(fk => !fk.MarkedForDeletion && fk.CheckIfIsValid()))
			{
				toReturn.Add(new NormalDBRelationshipEdge(fk));
			}
			return toReturn;
		}


		/// <summary>
		/// Gets all foreign key constraints in this catalog which refer to the table specified (the table is their primary key side).
		/// </summary>
		/// <param name="referencedTable">The referenced table.</param>
		public IEnumerable<DBForeignKeyConstraint> GetAllFkConstraintsReferencingTable(DBTable referencedTable)
		{
			return _schemas.ToListSafe().SelectMany(s => s.Tables.ToListSafe()).SelectMany(t => t.ForeignKeyConstraints.ToListSafe())
						   .Where(fk => fk.PKSide == referencedTable).ToList();
		}
		#endregion


		#region Sync source related methods
		/// <summary>
		/// Sets the date/time of the last sync with the model of the schemas synced with the model to now.
		/// </summary>
		public void SetDateTimeOnModelSyncedSchemas()
		{
			var now = DateTime.UtcNow;
			foreach(var schema in _schemas.ToListSafe().Where(s => s.AllowsNewElements))
			{
				schema.LastSyncWithModelUTC = now;
			}
		}


		/// <summary>
		/// Determines whether this catalog or one of its schemas has a local sync source override.
		/// </summary>
		public bool ContainsLocalSyncOverrides()
		{
			return _localOverrideSyncSource.MemberValue.HasValue || _schemas.Any(s => s.LocalOverrideSyncSource.HasValue);
		}


		/// <summary>
		/// Writes the local sync source overrides of this catalog and its schemas: 
		/// &lt;Catalog Name="" [LocalOverrideSyncSource=""]&gt;&lt;Schema Name="" LocalOverrideSyncSource=""/&gt;&lt;/Catalog&gt;
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void SaveLocalSyncSourceOverrides(XmlWriter writer)
		{
			writer.WriteStartElement("Catalog");
			writer.WriteAttributeString("Name", this.CatalogName);
			if(_localOverrideSyncSource.MemberValue.HasValue)
			{
				writer.WriteAttributeString("LocalOverrideSyncSource", XmlConvert.ToString((int)_localOverrideSyncSource.MemberValue.Value));
			}
			foreach(var schema in _schemas.Where(s => s.LocalOverrideSyncSource.HasValue))
			{
				writer.WriteStartElement("Schema");
				writer.WriteAttributeString("Name", schema.SchemaOwner);
				writer.WriteAttributeString("LocalOverrideSyncSource", XmlConvert.ToString((int)schema.LocalOverrideSyncSource.Value));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the local sync source overrides written by SaveLocalSyncSourceOverrides from the Catalog element the reader is positioned 
		/// on. Overrides of schemas not in this catalog are ignored.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void LoadLocalSyncSourceOverrides(XmlReader reader)
		{
			_localOverrideSyncSource.SetInitialValue(reader.GetOptionalAttribute<SyncSourceType?>("LocalOverrideSyncSource", s => (SyncSourceType)XmlConvert.ToInt32(s), null));
			if(reader.IsEmptyElement)
			{
				return;
			}
			using(var subReader = reader.GetSubtreeReader())
			{
				while(subReader.ReadNext())
				{
					if(subReader.LocalName != "Schema")
					{
						continue;
					}
					var schema = this.FindSchemaByName(subReader.GetMandatoryAttribute("Name"));
					if(schema != null)
					{
						schema.LocalOverrideSyncSource = subReader.GetOptionalAttribute<SyncSourceType?>("LocalOverrideSyncSource", s => (SyncSourceType)XmlConvert.ToInt32(s), null);
					}
				}
			}
		}
		#endregion


		#region IExcludable
		/// <summary>
		/// Excludes the schemas of this catalog and all their elements: they're removed from this catalog.
		/// </summary>
		public void Exclude()
		{
			foreach(var schema in _schemas.ToListSafe())
			{
				schema.Exclude();
			}
		}
		#endregion


		#region Serialization
		/// <summary>
		/// Serializes this catalog with all its elements to the writer of the serializer specified.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			var writer = serializer.Writer;
			writer.WriteStartElement("Catalog");
			writer.WriteAttributeString("Name", this.CatalogName);
			this.WriteBaseAttributes(writer);
			writer.WriteOptionalAttributeString("SyncSource", _syncSource.MemberValue, XmlConvert.ToString((int)_syncSource.MemberValue));
			if(_localOverrideSyncSource.MemberValue.HasValue)
			{
				writer.WriteAttributeString("LocalOverrideSyncSource", XmlConvert.ToString((int)_localOverrideSyncSource.MemberValue.Value));
			}
			WriteOptionalDate(writer, "LastSyncWithDatabaseUTC", _lastSyncWithDatabaseUTC);
			WriteOptionalDate(writer, "LastSyncWithModelUTC", _lastSyncWithModelUTC);
			this.WriteCustomProperties(writer);
			foreach(var schema in _schemas.OrderBy(s => s.SchemaOwner, StringComparer.Ordinal))
			{
				schema.WriteToXml(writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes the catalog element the reader is positioned on into this catalog. References between elements (foreign keys,
		/// default sequences) are resolved after all elements are read; system sequences are resolved using the driver specified.
		/// </summary>
		/// <param name="reader">The reader, positioned on a Catalog element.</param>
		/// <param name="driverInstance">The driver of the database. Used to resolve the db types and system sequences. Can be null.</param>
		public void DeserializeFromReader(XmlReader reader, DBDriverBase driverInstance)
		{
			reader.PrepareReaderForFirstRead();
			var sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
			try
			{
				_catalogName.SetInitialValue(reader.GetMandatoryAttribute("Name"));
				this.ReadBaseAttributes(reader);
				_syncSource.SetInitialValue(reader.GetOptionalAttribute("SyncSource", s => (SyncSourceType)XmlConvert.ToInt32(s), SyncSourceType.NotSet));
				_localOverrideSyncSource.SetInitialValue(reader.GetOptionalAttribute<SyncSourceType?>("LocalOverrideSyncSource", s => (SyncSourceType)XmlConvert.ToInt32(s), null));
				_lastSyncWithDatabaseUTC = ReadOptionalDate(reader, "LastSyncWithDatabaseUTC");
				_lastSyncWithModelUTC = ReadOptionalDate(reader, "LastSyncWithModelUTC");
				var referencesToResolve = new List<Action>();
				if(!reader.IsEmptyElement)
				{
					using(var subReader = reader.GetSubtreeReader())
					{
						while(subReader.ReadNext())
						{
							switch(subReader.LocalName)
							{
								case "CustomProperties":
									this.ReadCustomProperties(subReader);
									break;
								case "Schema":
									var schema = new DBSchema(string.Empty);
									_schemas.Add(schema);
									schema.ReadFromXml(subReader, driverInstance, referencesToResolve);
									break;
							}
						}
					}
				}
				foreach(var resolveAction in referencesToResolve)
				{
					resolveAction();
				}
			}
			catch(Core.Exceptions.XmlReadException)
			{
				throw;
			}
			catch(Exception ex)
			{
				throw new Core.Exceptions.XmlReadException(ex, sourceInfo);
			}
		}


		/// <summary>
		/// Finds the sequence with the full name for xml specified: catalog:schema:name for a sequence in a schema of this catalog, name for
		/// a system sequence of the driver specified.
		/// </summary>
		internal DBSequence FindSequenceByFullNameForXml(string fullNameForXml, DBDriverBase driverInstance)
		{
			if(string.IsNullOrEmpty(fullNameForXml))
			{
				return null;
			}
			var fragments = fullNameForXml.Split(':');
			if(fragments.Length == 1)
			{
				return driverInstance == null ? null : driverInstance.GetAllSystemSequences().FirstOrDefault(s => s.Name == fragments[0]);
			}
			if(fragments.Length < 3)
			{
				return null;
			}
			var schema = this.FindSchemaByName(fragments[1]);
			return schema == null ? null : schema.FindSequenceByName(fragments[2]);
		}


		internal static void WriteOptionalDate(XmlWriter writer, string attributeName, DateTime? value)
		{
			if(value.HasValue)
			{
				writer.WriteAttributeString(attributeName, XmlConvert.ToString(value.Value, XmlDateTimeSerializationMode.Utc));
			}
		}


		internal static DateTime? ReadOptionalDate(XmlReader reader, string attributeName)
		{
			return reader.GetOptionalAttribute<DateTime?>(attributeName, s => XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.Utc), null);
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Reports a change of the sync source.
		/// </summary>
		private void OnSyncSourceChanged()
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SyncSource"));
			this.OnElementChanged(DBCatalogChangeType.SyncSourceChanged, this);
		}


		/// <summary>
		/// Reports the change of the marked for deletion flag.
		/// </summary>
		protected override void OnMarkedForDeletionChanged()
		{
			this.OnElementChanged(DBCatalogChangeType.MarkedForDeletion, this);
		}


		/// <summary>
		/// Gets the child elements: the schemas.
		/// </summary>
		internal override IEnumerable<DBElementBase> GetChildElements()
		{
			return _schemas.ToListSafe();
		}


		/// <summary>
		/// Raises the event for the action on a contained element, with the driver ID of this catalog.
		/// </summary>
		internal override void ReportContainedElementAction(ContainedElementActionKind kind, ContainedElementActionEventArgs e)
		{
			e.DriverID = this.UsedDriverID;
			switch(kind)
			{
				case ContainedElementActionKind.Added:
					this.ContainedElementAdded?.Invoke(this, e);
					break;
				case ContainedElementActionKind.Changed:
					this.ContainedElementChanged?.Invoke(this, e);
					break;
				case ContainedElementActionKind.Removed:
					this.ContainedElementRemoved?.Invoke(this, e);
					break;
			}
		}


		/// <summary>
		/// Returns the name of the catalog.
		/// </summary>
		public override string ToString()
		{
			return this.CatalogName;
		}


		/// <summary>
		/// Gets the elements of the type specified in the schemas matching the filter specified.
		/// </summary>
		private IEnumerable<DBElementBase> GetAllElementsOfType(DBElementType typeOfElements, string schemaFilter)
		{
			return this.GetSchemasBasedOnFilter(schemaFilter).SelectMany(s => s.GetAllElementsOfType(typeOfElements));
		}


		/// <summary>
		/// Gets the schemas with the name specified, or all schemas if the filter is empty.
		/// </summary>
		private IEnumerable<DBSchema> GetSchemasBasedOnFilter(string schemaFilter)
		{
			return _schemas.ToListSafe().Where(s => string.IsNullOrEmpty(schemaFilter) || (s.SchemaOwner == schemaFilter));
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of the catalog.
		/// </summary>
		public string CatalogName
		{
			get { return _catalogName.MemberValue; }
			set { _catalogName.MemberValue = value; }
		}

		/// <summary>
		/// Gets the ID of the driver of the database this catalog is in.
		/// </summary>
		public string UsedDriverID { get; private set; }

		/// <summary>
		/// Gets the schemas of this catalog.
		/// </summary>
		public CommandifiedList<DBSchema> Schemas
		{
			get { return _schemas; }
		}

		/// <summary>
		/// Gets the error log of the retrieval of this catalog's meta-data from the database.
		/// </summary>
		public List<DBErrorLogEntry> ErrorLog { get; private set; }

		/// <summary>
		/// Gets or sets the sync source. Gets the sync source implied by the schemas if there are schemas (Mixed if they differ). Setting it
		/// sets it on all schemas as well.
		/// </summary>
		public SyncSourceType SyncSource
		{
			get { return _schemas.Count > 0 ? _schemas.DetermineImpliedSyncSourceValue(s => s.SyncSource).GetValueOrDefault() : _syncSource.MemberValue; }
			set
			{
				foreach(var schema in _schemas)
				{
					schema.SyncSource = value;
				}
				_syncSource.MemberValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the local override of the sync source. Gets the override implied by the schemas if there are schemas (null if they
		/// differ). Setting it sets it on all schemas as well.
		/// </summary>
		public SyncSourceType? LocalOverrideSyncSource
		{
			get { return _schemas.Count > 0 ? _schemas.DetermineImpliedSyncSourceValue(s => s.LocalOverrideSyncSource, true) : _localOverrideSyncSource.MemberValue; }
			set
			{
				foreach(var schema in _schemas)
				{
					schema.LocalOverrideSyncSource = value;
				}
				_localOverrideSyncSource.MemberValue = value;
			}
		}

		/// <summary>
		/// Gets the sync source in effect: implied by the effective sync sources of the schemas if there are schemas, otherwise the local
		/// override if set, otherwise the sync source.
		/// </summary>
		public SyncSourceType EffectiveSyncSource
		{
			get
			{
				if(_schemas.Count > 0)
				{
					return _schemas.DetermineImpliedSyncSourceValue(s => s.EffectiveSyncSource).GetValueOrDefault();
				}
				return _localOverrideSyncSource.MemberValue ?? _syncSource.MemberValue;
			}
		}

		/// <summary>
		/// Gets a value indicating whether new elements can be created in this catalog: its effective sync source is Model or Mixed.
		/// </summary>
		public bool AllowsNewElements
		{
			get { return (this.EffectiveSyncSource == SyncSourceType.Model) || (this.EffectiveSyncSource == SyncSourceType.Mixed); }
		}

		/// <summary>
		/// Gets or sets the date/time (UTC) of the last sync with the database: the most recent of the schemas.
		/// </summary>
		public DateTime? LastSyncWithDatabaseUTC
		{
			get { return _schemas.Select(s => s.LastSyncWithDatabaseUTC).Concat(new[] { _lastSyncWithDatabaseUTC }).Max(); }
			set { _lastSyncWithDatabaseUTC = value; }
		}

		/// <summary>
		/// Gets or sets the date/time (UTC) of the last sync with the model: the most recent of the schemas.
		/// </summary>
		public DateTime? LastSyncWithModelUTC
		{
			get { return _schemas.Select(s => s.LastSyncWithModelUTC).Concat(new[] { _lastSyncWithModelUTC }).Max(); }
			set { _lastSyncWithModelUTC = value; }
		}

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.Catalog; }
		}


		/// <summary>
		/// Gets the type of this element as reported in the contained element action events: Catalog.
		/// </summary>
		ContainedElementType SD.GalbeRa.Core.GeneralDataStructures.INotifyContainedElementAction.TypeOfContainedElement
		{
			get { return this.TypeOfElement; }
		}
		#endregion
	}
}
