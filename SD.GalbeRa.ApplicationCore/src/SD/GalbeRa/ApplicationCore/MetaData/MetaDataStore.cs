using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.EventArguments;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Synchronization;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.MetaData
{
	/// <summary>Class which holds the relational meta data for the catalogs and schemas used by the project.</summary>
	public class MetaDataStore : ISerializableToXml
	{
		#region Class Member Declarations
		/// <summary>The list of DatabaseMetaData instances. These objects hold the relational metadata per database used</summary>
		private readonly KeyedCommandifiedList<DatabaseMetaData, string> _metaDataPerDriverID;
		
		/// <summary>The project which contains this instance</summary>
		private readonly Project _containingProject;
		#endregion
		
		#region Events
		/// <summary>Event fired when data inside the meta data store has been marked as changed</summary>
		public event EventHandler<ElementChangedEventArgs<MetaDataChangeType, DatabaseMetaData>> MetaDataChanged;
		
		/// <summary>Event fired when an element inside the meta data store gets changed. Also raised by contained meta data containers.</summary>
		public event EventHandler<ContainedElementActionEventArgs> ContainedElementChanged;
		
		/// <summary>Event fired when an element inside the meta data store gets added. Also raised by contained meta data containers.</summary>
		public event EventHandler<ContainedElementActionEventArgs> ContainedElementAdded;
		
		/// <summary>Event fired when an element inside the meta data store gets removed. Also raised by contained meta data containers.</summary>
		public event EventHandler<ContainedElementActionEventArgs> ContainedElementRemoved;
		#endregion

		#region Constructors
		/// <summary>CTor</summary>
		public MetaDataStore(Project containingProject)
		{
			_containingProject = containingProject;
			// The list is keyed on DriverID, which allows at most one DatabaseMetaData per driver.
			// Lookups by key through FindFirstByKey depend on this.
			_metaDataPerDriverID = new KeyedCommandifiedList<DatabaseMetaData, string>(dmd => dmd.DriverID, "DriverID");
			// Both handlers are wired before any element can be added, so each element added later
			// gets its events bound and a MetaDataAdded notification.
			_metaDataPerDriverID.ElementRemoved += _metaDataPerDriverID_ElementRemoved;
			_metaDataPerDriverID.ListChanged += _metaDataPerDriverID_ListChanged;
		}
		#endregion

		#region Class Property Declarations

		/// <summary>Gets the MetaDataPerDriver.</summary>
		public KeyedCommandifiedList<DatabaseMetaData, string> MetaDataPerDriverID
		{
			get { return _metaDataPerDriverID;}
		}
		#endregion

		#region Class Methods
		
		/// <summary>Adds the meta data for the driver used to the database meta data store</summary>
		/// <param name="driverUsed">driver instance which is used to populate the catalogs with a connection</param>
		/// <param name="populatedCatalogs">list of catalogs which have been populated with the meta data from the database</param>
		/// <returns>The DatabaseMetaData instance which is created and added to the repository internally</returns>
		/// <exception cref="ArgumentException">Thrown when driverUsed is null</exception>
		/// <exception cref="ArgumentException">Thrown when populatedCatalogs is null</exception>
		/// <exception cref="InternalErrorException">Thrown when populatedCatalogs contains an already added DatabaseMetaData instance</exception>
		public DatabaseMetaData AddMetaData(DBDriverBase driverUsed, IEnumerable<DBCatalog> populatedCatalogs)
		{
			ArgumentVerifier.CantBeNull(driverUsed, "driverUsed");
			ArgumentVerifier.CantBeNull(populatedCatalogs, "populatedCatalogs");
			var driverID = driverUsed.DBDriverID;
			// There is one metadata set per driver ID. A second add for the same driver is treated
			// as an internal error instead of replacing or merging the existing one.
			if(this.GetMetaDataForDriverID(driverID) != null)
			{
				// already a DatabaseMetaData instance available using the indicated driver. This is an internal error.
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), 
												 string.Format("There's already a set of relational model data in the store for driver ID '{0}' ({1})", driverID, driverUsed.DBDriverType));
			}
			// The catalogs are materialized once, because they are enumerated both to find the
			// implied sync source and by the DatabaseMetaData constructor. A lazy sequence would
			// otherwise be evaluated twice.
			var castedPopCatalogs = populatedCatalogs as IList<DBCatalog> ?? populatedCatalogs.ToList();
			// determine which syncSource type to use, based on the actual values in the populated collection.
			var impliedSyncSource = castedPopCatalogs.DetermineImpliedSyncSourceValue(c => c.SyncSource).GetValueOrDefault();
			var newMetaData = new DatabaseMetaData(driverUsed.ConnectionElements, castedPopCatalogs, driverUsed.GetAllSystemSequences(), driverID, 
													_containingProject) { SyncSource = (impliedSyncSource == SyncSourceType.NotSet) ? SyncSourceType.Model : impliedSyncSource };
			_metaDataPerDriverID.Add(newMetaData);
			return newMetaData;
		}
		
		
		/// <summary>Returns all schemas in all databases contained in this meta data repository together with the driver used to get the meta data for the 
		/// database containing the schema. Filters the resulting set on the indicated sync sources list in toFilterOn</summary>
		/// <param name="toFilterOn">The list of sync sources to filter on.</param>
		/// <returns>List with all added schemas, using the filter</returns>
		public IEnumerable<DBSchema> GetAllSchemasFilteredBySyncSource(HashSet<SyncSourceType> toFilterOn)
		{
			// This is evaluated lazily over the current stores each time it is enumerated.
			return from d in _metaDataPerDriverID
					from s in d.GetAllSchemasFilteredBySyncSource(toFilterOn)
					select s;
		}


		/// <summary>Finds the metadata for the driver which got the driver ID value specified</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>DatabaseMetaData instance if available, otherwise null if not found.</returns>
		public DatabaseMetaData GetMetaDataForDriverID(string driverID)
		{
			return _metaDataPerDriverID.FindFirstByKey(driverID);
		}


		/// <summary>Retrieves all IProjectElementMapTargetElement instances available in the metadata collection associated with the driver id indicated, if available. If no set of metadata
		/// is present for the driver id indicated, an empty collection is returned.</summary>
		/// <param name="driverID">The driver ID to look in.</param>
		/// <returns>List with all available instances of IProjectElementMapTargetElement for the driver indicated by driverID if metadata is present for driver ID. Otherwise an empty collection.</returns>
		public IEnumerable<IProjectElementMapTargetElement> GetAllMappingTargets(string driverID)
		{
			var metaDataForDriver = this.GetMetaDataForDriverID(driverID);
			if(metaDataForDriver == null)
			{
				// A new empty list is returned instead of null, so callers can enumerate without a
				// null check.
				return new List<IProjectElementMapTargetElement>();
			}
			return metaDataForDriver.GetAllMappingTargets();
		}


		/// <summary>Retrieves all DBForeignKeyConstraint instances available in the metadata collection associated with the driver id indicated, if available. If no set of metadata
		/// is present for the driver id indicated, an empty collection is returned.</summary>
		/// <param name="driverID">The driver ID to look in.</param>
		/// <returns>List with all available instances of DBForeignKeyConstraint for the driver indicated by driverID if metadata is present for driver ID. Otherwise an empty collection.</returns>
		public List<DBForeignKeyConstraint> GetAllForeignKeyConstraints(string driverID)
		{
			var metaDataForDriver = this.GetMetaDataForDriverID(driverID);
			if(metaDataForDriver == null)
			{
				// A new empty list is returned, so callers may add to it freely.
				return new List<DBForeignKeyConstraint>();
			}
			return metaDataForDriver.GetAllForeignKeyConstraints();
		}


		/// <summary>Gets the table instance indicated by the instance names embedded in the MappingInfo param. If table doesn't exist, a new table is created
		/// which will be placed at the indicated position.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogName">Name of the catalog which contains the table</param>
		/// <param name="schemaName">Name of the schema in which the table named resides</param>
		/// <param name="tableName">Name of the table</param>
		/// <returns>Retrieved DBTable instance, if null it means the connection indicated by driverID wasn't found in the metadata store.</returns>
		public DBTable GetOrCreateTable(string driverID, string catalogName, string schemaName, string tableName)
		{
			var metaDataForDriver = this.GetMetaDataForDriverID(driverID);
			if(metaDataForDriver == null)
			{
				// Null here means "unknown driver", not "table missing", because the store creates
				// missing tables.
				return null;
			}
			return metaDataForDriver.GetOrCreateTable(catalogName, schemaName, tableName);
		}


		/// <summary>Gets the sequence instance indicated by the instance names indicated by the params. If the sequence doesn't exist, a new sequence is created
		/// which will be placed at the indicated position.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogName">Name of the catalog which contains the sequence</param>
		/// <param name="schemaName">Name of the schema in which the sequence named resides</param>
		/// <param name="sequenceName">Name of the sequence</param>
		/// <returns>Retrieved DBSequence instance, if null it means the connection indicated by driverID wasn't found in the metadata store.</returns>
		public DBSequence GetOrCreateSequence(string driverID, string catalogName, string schemaName, string sequenceName)
		{
			var metaDataForDriver = this.GetMetaDataForDriverID(driverID);
			if(metaDataForDriver == null)
			{
				// Null means the driver has no store; missing sequences are created by the store.
				return null;
			}
			return metaDataForDriver.GetOrCreateSequence(catalogName, schemaName, sequenceName);
		}
		
		
		/// <summary>Serializes the current instance to an XML writer using the ISerializer instance specified, using the format of the type specified. It's
		/// assumed that when called, the writer is located inside the element which will have to host all subelements produced by this method, so
		/// just writing elements in sequence should be enough.</summary>
		/// <param name="serializer">Serializer to serialize with</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			var relationalModel = this.MetaDataPerDriverID;
			// An empty store writes nothing, not even an empty TargetDatabases element.
			if(relationalModel.Count <= 0)
			{
				return;
			}
			serializer.Writer.WriteStartElement("TargetDatabases");
			// Stores are written ordered by DriverID, so the output doesn't depend on the order
			// they were added in.
			foreach(var dataPerDriver in relationalModel.OrderBy(dmd => dmd.DriverID))
			{
				dataPerDriver.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}
		
		
		/// <summary>Deserializes the instance from the XmlReader specified. Will deserialize all content in the reader, which is started in
		/// the TargetDatabases element.</summary>
		/// <param name="reader">XmlReader to read the serializable data from. The reader should be placed on
		/// the element which has the representation of this item, otherwise the Deserialization process will
		/// search for the content.</param>
		/// <exception cref="XmlException">Thrown when an DriverConfigurationException is caught. See exception reference of the called method.</exception>
		public void DeserializeFromReader(XmlReader reader)
		{
			// Each child element read from the subtree becomes one DatabaseMetaData through
			// DeserializeTargetDatabase, which adds it to the keyed list. A driver ID that is
			// already present would hit the list's key handling.
			reader.PrepareReaderForFirstRead();
			using(var subTree = reader.GetSubtreeReader())
			{
				while(subTree.ReadNext())
				{
					this.DeserializeTargetDatabase(subTree);
				}
			}
		}

		
		/// <summary>Returns all elements of a certain type, which are found in the meta data of the indicated driver id (database). Can be used to
		/// drop all elements of a certain type before an update action is performed on a database. If the driverID indicated has no metadata associated,
		/// an empty hashset is returned.</summary>
		/// <param name="typeOfElementsToRetrieve">Type of elements to retrieve. Use DBElementType.AllSupported to enforce all elements </param>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogFilter">The name of the catalog of which the tables have to be retrieved. Leave to String.Empty to get all tables in all catalogs</param>
		/// <param name="schemaFilter">The name of the schema of which the tables have to be retrieved. Leave to String.Empty to get all tables in all schemas</param>
		/// <returns>Hashset with all matching DBElementBase instances</returns>
		public HashSet<DBElementBase> GetAllConstraintsToDropForUpdateFromMetaData(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter, string schemaFilter)
		{
			var metaDataForDriver = this.GetMetaDataForDriverID(driverID);
			if(metaDataForDriver != null)
			{
				return metaDataForDriver.GetAllConstraintsToDropForUpdate(typeOfElementsToRetrieve, catalogFilter, schemaFilter);
			}
			// An unknown driver gives an empty set, so there is nothing to drop.
			return new HashSet<DBElementBase>();
		}
		

		/// <summary>Resets the local sync source overrides back to unset value</summary>
		internal void ResetLocalSyncSourceOverrides()
		{
			foreach(var metaData in this.MetaDataPerDriverID)
			{
				// Clearing to null removes the local override so the stored SyncSource applies
				// again.
				metaData.LocalOverrideSyncSource = null;
			}
		}


		/// <summary>Saves the local sync source overrides present to a file named projectfile + .syncoverrides. If no local sync source
		/// override present, the file isn't created. If empty, it is removed.</summary>
		/// <param name="projectFilename">Filename with full path of the project file.</param>
		/// <param name="encodingToUse">The encoding to use.</param>
		internal void SaveLocalSyncSourceOverridesFile(string projectFilename, EncodingType encodingToUse)
		{
			var datafileName = projectFilename + ".syncoverrides";
			// With no stores at all, nothing is written or deleted, and an existing overrides file
			// is left in place.
			if(!_metaDataPerDriverID.Any())
			{
				return;
			}
			var metaDataInstancesWithOverrides = new List<DatabaseMetaData>();
			// The ordering by DriverID keeps the written file stable between saves.
			foreach(var metaData in _metaDataPerDriverID.OrderBy(md => md.DriverID))
			{
				if(metaData.ContainsLocalSyncOverrides())
				{
					metaDataInstancesWithOverrides.Add(metaData);
				}
			}
			if(metaDataInstancesWithOverrides.Any())
			{
				XmlWriter writer = null;
				// Write failures are reported as a message and not rethrown, so saving the project
				// itself isn't aborted by the overrides file.
				try
				{
					writer = XmlUtils.CreateXmlWriter(datafileName, encodingToUse.EncodingTypeToTextEncoding());
					writer.WriteStartElement("SyncOverrides");
					foreach(var instance in metaDataInstancesWithOverrides)
					{
						instance.SaveLocalSyncSourceOverrides(writer);
					}
					writer.WriteEndElement();
				}
				catch(Exception ex)
				{
					MessageManagerSingleton.GetInstance().DispatchMessage(new NormalMessage(MessageSourceConstants.ProjectIO, "Project SyncOverrides information could not be saved to file '{0}' due to the following error: '{1}'",
																							datafileName, ex.Message));
				}
				finally
				{
					if(writer != null)
					{
						// The writer is closed in finally so the file handle is released even
						// after a failed write.
						writer.Close();
						writer.Dispose();
					}
				}
			}
			else
			{
				// no local sync source overrides, remove the file if it's present.
				if(File.Exists(datafileName))
				{
					try
					{
						File.Delete(datafileName);
						MessageManagerSingleton.GetInstance().DispatchMessage(new NormalMessage(MessageSourceConstants.ProjectIO, "Project SyncOverrides file '{0}' was successfully removed because there aren't any local sync source overrides defined (anymore) for the project",
																								datafileName));
					}
					catch(Exception ex)
					{
						MessageManagerSingleton.GetInstance().DispatchMessage(new NormalMessage(MessageSourceConstants.ProjectIO, "Project SyncOverrides file '{0}' could not be removed, due to the following error: '{1}'. Export of SyncOverrides failed.",
																								datafileName, ex.Message));
					}
				}
			}
		}


		/// <summary>Loads the local sync source overrides for the projectFile specified into the instance tree. Overrides any values already set.</summary>
		/// <param name="projectFilename">Filename with full path of the project file.</param>
		/// <returns>true if the overrides file was found and contained target database data, otherwise false</returns>
		/// <remarks>Expects the instances to be added to the tree when called.</remarks>
		internal bool LoadLocalSyncSourceOverridesFile(string projectFilename)
		{
			// If local sync source overrides are stored in a separate file, load those. See the file is next to the project file, named [projectfile].syncoverrides
			var datafileName = projectFilename + ".syncoverrides";
			XmlReader reader = null;
			var fileFound = false;
			try
			{
				// A missing file isn't an error, and false is returned.
				if(File.Exists(datafileName))
				{
					reader = XmlUtils.CreateXmlReader(datafileName);
					reader.PrepareReaderForFirstRead();
					using(var subTree = reader.GetSubtreeReader())
					{
						while(subTree.ReadNext())
						{
							if(subTree.LocalName == "TargetDatabase")
							{
								var driverName = subTree.GetMandatoryAttribute("Type");
								// Entries for drivers without a store in this project are skipped
								// but still count as found. The stores must therefore already be
								// loaded before this is called.
								var store = this.MetaDataPerDriverID.FindFirstByKey(driverName);
								if(store != null)
								{
									store.LoadLocalSyncSourceOverrides(subTree);
								}
								// fileFound becomes true once any TargetDatabase element is seen,
								// even when no store matched it.
								fileFound = true;
							}
						}
					}
				}
			}
			finally
			{
				// The reader is closed in finally; exceptions while reading still propagate to the
				// caller.
				if(reader != null)
				{
					reader.Close();
				}
			}
			return fileFound;
		}


		/// <summary>Retrieves  the edges in the normal relationship graph per normal relationship between entities, coupled with the currently
		/// mapped DBElement instances representing the FK, PK and optional UC constraints. Is used to find the currently present relationships in the db from the model</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="allNormalRelationships">All normal relationship edges</param>
		/// <param name="fieldPairRetrieverFunc">Function which can be used to return the mapping pairs for a given edge and target db (connection id)</param>
		/// <returns>Dictionary with as key the normal relationship edge, as value a dbelement representing the FK and PK UC for the fields and the optional UC constraint
		/// which is generated for 1:1 PK UC (there's no model level constraint for those). The pairs could contain null! The dictionary contains an entry for each edge passed in.</returns>
		internal Dictionary<NormalRelationshipEdge, Pair<DBForeignKeyConstraint, DBUniqueConstraint>> RetrieveNormalRelationshipEdgesToMetaDataElementsPairs(string driverID, List<NormalRelationshipEdge> allNormalRelationships,
									Func<NormalRelationshipEdge, string, List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>>> fieldPairRetrieverFunc)
		{
			var toReturn = new Dictionary<NormalRelationshipEdge, Pair<DBForeignKeyConstraint, DBUniqueConstraint>>();
			// for each normal relationship edge, use the function to retrieve the fields used by the edge per target database represented by the driverID. 
			// The pairs are then used to look up the element in the database's metadata, to see if it's mapped. If it's not, it means the relationship edge isn't
			// mapped on that database, otherwise we can retrieve the element representing the relationship edge in the target db.
			foreach(var edge in allNormalRelationships)
			{
				// The function's result is read for Count, so it must return a list, possibly
				// empty, and never null.
				var fieldPairsPerDatabaseForCurrentEdge = fieldPairRetrieverFunc(edge, driverID);
				// if there are no field mapping pairs present for the target driver/database, edge isn't mapped for this driver/database and therefore
				// should be skipped.
				if(fieldPairsPerDatabaseForCurrentEdge.Count<=0)
				{
					// An unmapped edge still gets an entry with a null value. Callers can
					// therefore rely on one key per input edge, and a duplicate edge in the input
					// makes Add throw.
					toReturn.Add(edge, null);
					continue;
				}
				var fkElement = this.FindForeignKeyConstraintUsingFieldPairs(fieldPairsPerDatabaseForCurrentEdge, driverID);
				DBUniqueConstraint pkUcOnTargetFields = null;
				// The unique-constraint lookup runs only for one-to-one edges, and only on the
				// Value1 side of each pair. For other relationship types the UC half of the pair
				// stays null.
				if(edge.RelationshipType == EntityRelationshipType.OneToOne)
				{
					// for 1:1 relationships it's possible that the target is a unique constraint instead of a PK, in that case we have to find
					// it, in order to create a flagged model only relation between the two entities it relates (make it dependsOn in other words)
					pkUcOnTargetFields = this.FindUniqueConstraintUsingFields(fieldPairsPerDatabaseForCurrentEdge.Select(p => p.Value1).ToList(), driverID);
				}
				// A missing FK yields a null entry, not a pair, so any UC found for that edge is
				// dropped.
				toReturn.Add(edge, fkElement==null ? null : new Pair<DBForeignKeyConstraint, DBUniqueConstraint>(fkElement, pkUcOnTargetFields));
			}
			return toReturn;
		}
		

		/// <summary>Retrieves the edges in the inheritance graph per inheritance relationship between entities, coupled with the currently
		/// mapped DBElement instances representing the FK constraint used to implement the inheritance relationship</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="edgesToProcess">The edges to process.</param>
		/// <param name="fieldPairRetrieverFunc">Function which can be used to return the mapping pairs for a given edge and target db (connection id)</param>
		/// <returns>Dictionary with as key the inheritance edge, as value a dbelement representing the FK constraint and PK UC for the fields. The pairs 
		/// could contain null! The dictionary contains an entry for each edge passed in.</returns>
		internal Dictionary<InheritanceEdge, DBForeignKeyConstraint> RetrieveInheritanceEdgesToMetaDataElementPairs(string driverID, IEnumerable<InheritanceEdge> edgesToProcess,
									Func<InheritanceEdge, string, List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>>> fieldPairRetrieverFunc)
		{
			var toReturn = new Dictionary<InheritanceEdge, DBForeignKeyConstraint>();
			// for each inheritance relationship edge, use the function to retrieve the fields used by the edge per target database represented by the driverID. 
			// The pairs are then used to look up the element in the database's metadata, to see if it's mapped. If it's not, it means the relationship edge isn't
			// mapped on that database, otherwise we can retrieve the element representing the relationship edge in the target db.
			foreach(var edge in edgesToProcess)
			{
				var fieldPairsPerDatabaseForCurrentEdge = fieldPairRetrieverFunc(edge, driverID);
				// if there are no field mapping pairs present for the target driver/database, edge isn't mapped for this driver/database and therefore
				// should be skipped.
				if(fieldPairsPerDatabaseForCurrentEdge.Count<=0)
				{
					// As in the normal-relationship variant, an unmapped edge maps to null, so
					// every input edge is a key and a repeated edge makes Add throw.
					toReturn.Add(edge, null);
					continue;
				}
				var fkElement = this.FindForeignKeyConstraintUsingFieldPairs(fieldPairsPerDatabaseForCurrentEdge, driverID);
				toReturn.Add(edge, fkElement);
			}
			return toReturn;
		}
		

		/// <summary>Retrieves the edges in the UniqueConstraint graph per UniqueConstraint instance in the model with fields, coupled with the currently
		/// mapped DBElement instances representing the UC constraint using field pairs</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="alsoValueTypedUCs">if true, the uniqueconstraints with valuetyped fields are processed as well, otherwise not.</param>
		/// <param name="ucsWithMappableFieldsPerEntity">Dictionary with per entity the unique constraints and the fields as a multivalue dictionary.</param>
		/// <param name="mappingRetrieverFunc">The mapping retriever func.</param>
		/// <returns>Dictionary with as key the model UC constraint, as value the DBUniqueConstraint instance in the metadata. The
		/// dictionary contains an entry for each uc constraint passed in.</returns>
		internal Dictionary<UniqueConstraint, DBUniqueConstraint> RetrieveUniqueConstraintsToMetaDataElementPairs(string driverID, bool alsoValueTypedUCs,
										Dictionary<EntityDefinition, MultiValueDictionary<UniqueConstraint, MappableFieldWrapper>> ucsWithMappableFieldsPerEntity,
										Func<EntityDefinition, string, GroupableModelElementMapping> mappingRetrieverFunc)
		{
			var toReturn = new Dictionary<UniqueConstraint, DBUniqueConstraint>();
			foreach(var ucsPerEntity in ucsWithMappableFieldsPerEntity)
			{
				var mappingForEntity = mappingRetrieverFunc(ucsPerEntity.Key, driverID);
				// Entities with no mapping, no target, or a non-table target such as a view are
				// skipped entirely. Their constraints then get no entry in the result.
				if((mappingForEntity == null) || (mappingForEntity.MappedTarget == null) || (mappingForEntity.MappedTarget.ElementType != ProjectElementMapTargetElementType.Table))
				{
					continue;
				}
				// entity is mapped on a db table. We can now iterate over the fields per uc and find the target field in the database
				foreach(var ucFieldPairs in ucsPerEntity.Value)
				{
					var fieldTargetPairs = mappingForEntity.GetMappableFieldTargetMappingPairs(ucFieldPairs.Value);
					// find the unique constraint using this field mapping pairs
					var pkDBElement = this.FindUniqueConstraintUsingFields(fieldTargetPairs.Values.ToList(), driverID);
					// The value may be null when no database constraint matches the fields. A UC
					// that appears under two entities would make Add throw.
					toReturn.Add(ucFieldPairs.Key, pkDBElement);
				}
			}
			return toReturn;
		}
		

		/// <summary>Gets the sync tasks for the sync task. Used prior to synchronization.</summary>
		/// <returns>List with sync tasks which have to be executed in order to get the models up to date with the database(s) or vice versa.</returns>
		internal List<SyncTaskBase> GetAllSyncTasksForSyncProcess()
		{
			var toReturn = new List<SyncTaskBase>();
			var refreshModelDriverIDs = new List<string>();
			
			foreach(var databaseMetaData in _metaDataPerDriverID)
			{
				// check the sync source of the databasemetadata instance, if it's not empty or database only, update it. (since sync only schemas are removed anyway)
				if(databaseMetaData.EffectiveSyncSource == SyncSourceType.NotSet)
				{
					// no sync source! skip this one.
					continue;
				}
				// A store that allows new elements is always queued for the model-refresh task. If
				// its effective source is Model, it gets no database task. Any other source also
				// gets a SyncWithDatabaseTask below.
				if(databaseMetaData.AllowsNewElements)
				{
					// database has new elements, add them to the model instead. 
					refreshModelDriverIDs.Add(databaseMetaData.DriverID);
					if(databaseMetaData.EffectiveSyncSource == SyncSourceType.Model)
					{
						// once an element is marked here, marked only for the model refreshes, skip the one which refreshes the database.
						continue;
					}
				}
				var elementNames = databaseMetaData.GetAllElementNamesFromMetaData();
				// Only names in schemas whose sync source is Database or ModelAndDatabase are
				// passed on. For example, a catalog with a Model-only schema and a Database schema
				// keeps only the latter's names, and the catalog key remains even when its list
				// ends up empty.
				var filteredElementNames = elementNames.ToDictionary(kvp => kvp.Key,
																	 kvp => kvp.Value.Where(
																		 c =>
																		 (c.SchemaSyncSourceType == SyncSourceType.Database) ||
																		 (c.SchemaSyncSourceType == SyncSourceType.Mixed)).ToList());
				// Execute a task to write all elements of this targetdatabase to the model.
				toReturn.Add(new SyncWithDatabaseTask(databaseMetaData.DriverID, filteredElementNames) { CurrentProject = _containingProject });
			}
			// All model refreshes are batched into a single SyncWithModelTask, added after every
			// database task, so the task list always ends with it when present.
			if(refreshModelDriverIDs.Any())
			{
				// execute a task to synchronize the model from the 
				toReturn.Add(new SyncWithModelTask(refreshModelDriverIDs) { CurrentProject = _containingProject });
			}

			return toReturn;
		}

		/// <summary>Gets or crates a sequence instance if necessary (prefer system sequences is false) or gets the system sequence if present and UseSchemaSequenceIfAvailableOnSelectingSystemSequence is true </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogName">Name of the catalog which contains the sequence</param>
		/// <param name="schemaName">Name of the schema in which the sequence named resides</param>
		/// <param name="sequenceName">Name of the sequence</param>
		/// <param name="preferSystemSequencesOverSchemaSequences">if set to true, the system sequence is used in preference over a schema sequence, otherwise not.</param>
		/// <returns>Retrieved DBSequence instance, if null it means the connection indicated by driverID wasn't found in the metadata store.</returns>
		internal DBSequence GetOrCreateSequenceIfNecessary(string driverID, string catalogName, string schemaName, string sequenceName, bool preferSystemSequencesOverSchemaSequences)
		{
			var metaDataForDriver = this.GetMetaDataForDriverID(driverID);
			if(metaDataForDriver == null)
			{
				// Null only when the driver has no store.
				return null;
			}
			return metaDataForDriver.GetOrCreateSequenceIfNecessary(catalogName, schemaName, sequenceName, preferSystemSequencesOverSchemaSequences);
		}


		/// <summary>Refreshes the meta data for a database, specified by the driver ID. Missing (not found) elements in the newly acquired populated catalogs will remain. New
		/// elements in the new data will be added, existing elements not found in the populated catalogs will be removed and flagged for deletion.
		/// If local table alias overrides are available, the tabledefs in the table containers are regenerated with the local alias overrides.</summary>
		/// <param name="driverID">Driver ID of the driver of which the data is meant, which was used to get the fresh data</param>
		/// <param name="populatedCatalogs">the populated catalogs freshly obtained from the database.</param>
		/// <param name="containingProject">The project which contains this meta data container.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="callBacks">The call backs which are to be called during the phases of the refresh process. If there is an entry for Progress int, PhaseName and 
		/// ActionName, the callback will be called with the current progress, the current phase name and the current action name. Can be null if one instance uses
		/// multiple calls (databases) to RefreshMetaData to track progress.</param>
		/// <returns>A LogNode instance which contains a subtree of messages to be displayed.</returns>
		/// <exception cref="InternalErrorException">Thrown when the refresh process couldn't finish an potential error situation (like catalog not found in tobereused data).</exception>
		internal LogNode RefreshMetaData(string driverID, IEnumerable<DBCatalog> populatedCatalogs, Project containingProject, UserConfiguration preferences, 
											Dictionary<ProgressCallBack, object> callBacks)
		{
			var toReturn = new LogNode("Refresh results", LogNodeType.Log);
			var metaData = this.GetMetaDataForDriverID(driverID);
			if(metaData == null)
			{
				// A missing store isn't an error here. It is reported as a message node in the
				// returned log.
				toReturn.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("No relational model data store present for database '{0}'", driverID), LogNodeType.Message));
				return toReturn;
			}

			metaData.RefreshMetaData(populatedCatalogs, toReturn, containingProject, preferences, callBacks);
			return toReturn;
		}
		

		/// <summary>Renames the catalog specified</summary>
		/// <param name="catalogToRename">The catalog to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ArgumentException">Thrown when a catalog is passed in which isn't flagged as new</exception>
		internal void RenameCatalog(DBCatalog catalogToRename, string newName)
		{
			if(catalogToRename == null)
			{
				return;
			}
			// Renaming to the same name is a no-op and doesn't reach the store, so nothing is
			// flagged as renamed.
			if(catalogToRename.CatalogName == newName)
			{
				return;
			}
			var mdStore = this.GetMetaDataForDriverID(catalogToRename.UsedDriverID);
			if(mdStore == null)
			{
				return;
			}
			mdStore.RenameCatalog(catalogToRename, newName);
		}


		/// <summary>Renames the schema specified</summary>
		/// <param name="schemaToRename">The schema to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ArgumentException">Thrown when a schema is passed in which isn't flagged as new / a schema is passed in which isn't contained by
		/// a catalog in this DatabaseMetaData instance.</exception>
		internal void RenameSchema(DBSchema schemaToRename, string newName)
		{
			if(schemaToRename == null)
			{
				return;
			}
			// SchemaOwner is the compared name here; an unchanged name returns early.
			if(schemaToRename.SchemaOwner == newName)
			{
				return;
			}
			// The driver is found through the parent catalog, so the schema must have a
			// ParentCatalog when the names differ.
			var mdStore = this.GetMetaDataForDriverID(schemaToRename.ParentCatalog.UsedDriverID);
			if(mdStore == null)
			{
				return;
			}
			mdStore.RenameSchema(schemaToRename, newName);
		}


		/// <summary>Renames the sequence specified</summary>
		/// <param name="sequenceToRename">The sequence to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ArgumentException">Thrown when a sequence is passed in which isn't flagged as new</exception>
		internal void RenameSequence(DBSequence sequenceToRename, string newName)
		{
			if(sequenceToRename == null)
			{
				return;
			}
			if(sequenceToRename.Name == newName)
			{
				return;
			}
			var mdStore = this.GetMetaDataForDriverID(sequenceToRename.UsedDriverID);
			if(mdStore == null)
			{
				return;
			}
			mdStore.RenameSequence(sequenceToRename, newName);
		}
		
		
		/// <summary>Renames the table specified</summary>
		/// <param name="tableToRename">The table to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ArgumentException">Thrown when a table is passed in which isn't flagged as new</exception>
		internal void RenameTable(DBTable tableToRename, string newName)
		{
			if(tableToRename == null)
			{
				return;
			}
			if(tableToRename.Name == newName)
			{
				return;
			}
			var mdStore = this.GetMetaDataForDriverID(tableToRename.UsedDriverID);
			if(mdStore == null)
			{
				return;
			}
			mdStore.RenameTable(tableToRename, newName);
		}
		
		
		/// <summary>Renames the field specified</summary>
		/// <param name="tableFieldToRename">The tablefield to rename.</param>
		/// <param name="newName">The new name.</param>
		/// <exception cref="ArgumentException">Thrown when a tablefield is passed in which isn't flagged as new / has no container set </exception>
		internal void RenameTableField(DBTableField tableFieldToRename, string newName)
		{
			// A field without a parent table can't be tied to a driver, so it is silently ignored.
			if((tableFieldToRename == null) || (tableFieldToRename.ParentTable == null))
			{
				return;
			}
			if(tableFieldToRename.FieldName == newName)
			{
				return;
			}
			var mdStore = this.GetMetaDataForDriverID(tableFieldToRename.ParentTable.UsedDriverID);
			if(mdStore == null)
			{
				return;
			}
			mdStore.RenameTableField(tableFieldToRename, newName);
		}


		/// <summary>Determines whether the RelationalModelDataContainer for the database driverID specified allows new elements.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>true if new elements are allowed, false otherwise</returns>
		internal bool CheckIfRelationalModelDataContainerAllowsNewElements(string driverID)
		{
			// A missing store means new elements aren't allowed.
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				return false;
			}
			return mdStore.AllowsNewElements;
		}


		/// <summary>Marks Invalid FK and unique constraints for deletion, for use with synchronization</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="targetTablesOfMappingForDatabase"> containing all mappings which target a table for the driver indicated by driverID</param>
		/// <param name="modelBasedForeignKeyConstraints">MultiValueDictionary containing dbforeignkeyconstraints of elements
		/// which are coming from the model for the database indicated.</param>
		/// <param name="modelBasedUniqueConstraints">MultiValueDictionary containing dbuniqueconstraints (which are
		/// unique constraints, not primary keys) of elements which are coming from the model for the database indicated.</param>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		internal void MarkInvalidFkAndUniqueConstraintsForDeletion(string driverID, HashSet<IProjectElementMapTargetElement> targetTablesOfMappingForDatabase,
												MultiValueDictionary<string, DBForeignKeyConstraint> modelBasedForeignKeyConstraints, MultiValueDictionary<string, DBUniqueConstraint> modelBasedUniqueConstraints)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				// Unlike the lookup methods above, the constraint-editing members treat an unknown
				// driver as an internal error, because their callers must only pass drivers that
				// have metadata.
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			// GetValues with true is called per driver ID; only constraints for this driver are
			// handed to the store.
			mdStore.MarkInvalidFkAndUniqueConstraintsForDeletion(targetTablesOfMappingForDatabase, modelBasedForeignKeyConstraints.GetValues(driverID, true),
																 modelBasedUniqueConstraints.GetValues(driverID, true));
		}
		
		
		/// <summary>Creates a new or reuses an existing fk constraint for a database for the project element mapping specified</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="fieldPairs">the fieldpairs</param>
		/// <param name="modelBasedForeignKeyConstraints">MultiValueDictionary containing dbforeignkeyconstraints of elements
		/// which are coming from the model for the database indicated.</param>
		/// <param name="forModelOnlyRelationship">true if it's for a model only relationship (so not in the model or in the database), false otherwise</param>
		/// <param name="updateRuleAction">The update rule action.</param>
		/// <param name="deleteRuleAction">The delete rule action.</param>
		/// <param name="avoidRuleWriteOnExistingFk">If set to true, the effective values of both the delete rule and update rules are used on an existing foreign key and overwrite any privided rule flags with the effective values. If false, the rules present in the params are used
		/// unless they're set to default (which is the same as undefined)</param>
		/// <returns>Messages to append to the action messages log</returns>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		internal LogNode CreateFkConstraintForDatabase(string driverID, List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>> fieldPairs, 
														MultiValueDictionary<string, DBForeignKeyConstraint> modelBasedForeignKeyConstraints, bool forModelOnlyRelationship,
														ForeignKeyRuleAction updateRuleAction, ForeignKeyRuleAction deleteRuleAction, bool avoidRuleWriteOnExistingFk)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			return mdStore.CreateFkConstraint(fieldPairs, modelBasedForeignKeyConstraints, forModelOnlyRelationship, updateRuleAction, deleteRuleAction, avoidRuleWriteOnExistingFk);
		}

		
		/// <summary>Creates a new or reuses an existing uc constraint for a database for the project element mapping specified</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="fields">the project element fields which are used for the relationship</param>
		/// <param name="modelBasedUniqueConstraints">MultiValueDictionary containing dbuniqueconstraints of elements
		/// which are coming from the model for the database indicated.</param>
		/// <param name="forModelOnlyRelationship">true if it's for a model only relationship (so not in the model or in the database), false otherwise</param>
		/// <returns>Messages to append to the action messages log</returns>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		internal LogNode CreateUcConstraintForDatabase(string driverID, List<IProjectElementFieldMapTargetElement> fields,
														MultiValueDictionary<string, DBUniqueConstraint> modelBasedUniqueConstraints, bool forModelOnlyRelationship)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			return mdStore.CreateUcConstraint(fields, modelBasedUniqueConstraints, forModelOnlyRelationship);
		}
		

		/// <summary>Finds the actual fk constraintinstance in the fieldpairs' fields source database metadata, defined by the driverid. If not found, null.
		/// Produces an exception if no metadata store is present for the driver id specified</summary>
		/// <param name="fieldPairs">The project element mapping fields pairs to find the instance for</param>
		/// <param name="driverID">Driver ID of the database metadata container to look into</param>
		/// <returns>the found instance, null if nothing found</returns>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		internal DBForeignKeyConstraint FindForeignKeyConstraintUsingFieldPairs(List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>> fieldPairs, string driverID)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			// The lookup itself works only from the field pairs. The store check above exists so
			// that an unknown driver ID fails loudly instead of returning null.
			return DatabaseMetaData.FindForeignKeyConstraintUsingFieldPairs(fieldPairs);
		}


		/// <summary>Finds the actual uc constraint instance in the fields' parent database metadata, defined by the driverid. If not found, null.
		/// Produces an exception if no metadata store is present for the driver id specified</summary>
		/// <param name="fields">The project element mapping fields</param>
		/// <param name="driverID">Driver ID of the database metadata container to look into</param>
		/// <returns>the found instance, null if nothing found</returns>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		internal DBUniqueConstraint FindUniqueConstraintUsingFields(List<IProjectElementFieldMapTargetElement> fields, string driverID)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			// As with the FK lookup, the store check enforces a known driver ID, and the search
			// itself runs on the fields passed in.
			return DatabaseMetaData.FindUniqueConstraintsUsingFields(fields);
		}


		/// <summary>Sets the identity fields in target for the database used by driverID</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="sequencedFields">fields with sequences</param>
		/// <param name="target">the target table</param>
		/// <returns>Messages to append to the action messages log</returns>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		internal LogNode SetIdentityFieldsInTargetForDatabase(string driverID, List<DBTableField> sequencedFields, DBTable target)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			return mdStore.SetIdentityFieldsInTarget(sequencedFields, target);
		}
		
		
		/// <summary>Sets the pk fields in the target for the database used by driverID</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="pkFields">fields to set the pk for</param>
		/// <param name="target">the target table or view</param>
		/// <returns>Messages to append to the action messages log</returns>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		internal LogNode SetPkFieldsInTargetForDatabase(string driverID, List<DBTableField> pkFields, IProjectElementMapTargetElement target)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			return mdStore.SetPkFieldsInTarget(pkFields, target);
		}
		
		
		/// <summary>Sets defaults for fields defined in the defaultValuePerField dictionary.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="defaultValuePerField">List of pairs of target fields and used defaults per field.</param>
		/// <param name="target">The target table or view.</param>
		/// <returns>List of messages produced by this operation</returns>
		internal List<LogNode> SetDefaultValuesOnFieldsInTargetForDatabase(string driverID, List<Pair<IProjectElementFieldMapTargetElement, TypeShortcutDefaults>> defaultValuePerField,
																			IProjectElementMapTargetElement target)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			return mdStore.SetDefaultValuesOnFieldsInTarget(defaultValuePerField, target);
		}


		/// <summary>Gets all element names from the meta data held by this instance, filtered by the driver ID specified. The TypeDefinitions of the sequences 
		/// found in the metadata are converted to canonical type definitions so they can be read by the instance which uses this information to synchronize 
		/// with. Throws an exception if the type definition couldn't be converted, read the exception information for more information.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>A dictionary of dictionaries of lists: specifically a dictionary, keyed on catalog names, prefilled with an empty string key containing a 
		/// dictionary with empty lists per element type (see ProjectElementType enum). Next level key is the name of the catalog, which points to a 
		/// Dictionary with one empty list per element type under that catalog's name. Next level key is the name of the schema, which points to a 
		/// Dictionary with a list of names grouped by element type. Each name has an associated SchemaActualSyncType and ProjectSyncDirectionType value 
		/// taken from the loaded metadata.</returns>
		/// <exception cref="SequenceCanonicalTypeDefinitionConversionException">Thrown when a sequence type couldn't be read because the typedefinition isn't a system typedefinition and not a canonical typedefinition: the typedefinition was previously
		/// created guestimated and therefore can't be read by a driver as it doesn't know about the previously used typedefinition.</exception>
		/// <remarks>the returned dictionary is already sorted, using the Schemas and Catalogs collections provided by metadata.</remarks>
		internal Dictionary<string, List<DBSchemaElementNameContainer>> GetAllElementNamesFromMetaData(string driverID)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			return mdStore.GetAllElementNamesFromMetaData();
		}
		
		
		/// <summary>Gets the connection elements of the database specified.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		internal Dictionary<ConnectionElement, string> GetConnectionElements(string driverID)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			return mdStore.ConnectionElements;
		}
		

		/// <summary>Gets the number of catalogs in meta data for database.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>number of catalog meta data instances present</returns>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		internal int GetNumberOfCatalogsInMetaDataForDatabase(string driverID)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore == null)
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "No relational model data store present for database '{0}'!".AsFormatted(driverID));
			}
			// This counts the populated catalogs in the store; it throws instead of returning 0
			// for an unknown driver.
			return mdStore.PopulatedCatalogs.Count;
		}

		
		/// <summary>Constructs the connection string from the connection elements and the catalog information present. Can't be present when
		/// connecting with a driver ID of a driver which isn't loaded, as it requires an actual driver instance to construct
		/// the connection string. An empty string is returned if the driverID specified doesn't match a loaded driver.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>a valid connection string for the database the driver/catalog is meant to point to, an empty string of the driverID
		/// specified doesn't match a loaded driver.</returns>
		/// <exception cref="InternalErrorException">Thrown when no metadata store is present for the driver indicated by driverID parameter.</exception>
		/// <exception cref="ArgumentException">Thrown when the number of populated catalogs in the metadata isn't exactly 1.</exception>
		internal string CreateConnectionStringForDatabase(string driverID)
		{
			// Passing false means an uncached driver yields null rather than a loaded instance. No
			// driver means no way to build a string, so an empty string comes back before any
			// element lookup, and the "no store" exception from GetConnectionElements can't be
			// raised.
			var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
			if(driver == null)
			{
				// Database is apparently not loaded, return an empty string		
				return string.Empty;
			}
			// This is the dictionary held by the metadata store itself, not a copy, which is why
			// every change below must be undone.
			var elements = this.GetConnectionElements(driverID);
			var initialCatalog = string.Empty;
			var initialCatalogNeedsRestore = false;
			var originalCatalog = string.Empty;
			var originalCatalogNeedsRestore = false;
			// InitialCatalog is blanked for the build and restored afterwards. The flag records
			// that the key existed, so the restore never adds a key that wasn't there before.
			if(elements.TryGetValue(ConnectionElement.InitialCatalog, out initialCatalog))
			{
				initialCatalogNeedsRestore = true;
				elements[ConnectionElement.InitialCatalog] = string.Empty;
			}
			var toReturn = string.Empty;
			var populatedCatalogs = this.GetAllPopulatedCatalogs(driverID);
			// OriginalCatalog is swapped only when exactly one catalog is populated. For example,
			// with a single populated catalog the element takes that catalog's name for this call.
			// With zero or two or more catalogs the stored value is used unchanged.
			if((populatedCatalogs.Count==1) && elements.ContainsKey(ConnectionElement.OriginalCatalog))
			{
				originalCatalog = elements[ConnectionElement.OriginalCatalog];
				elements[ConnectionElement.OriginalCatalog] = populatedCatalogs.First().CatalogName;
				originalCatalogNeedsRestore = true;
			}

			try
			{
				// The driver builds the string from the live connection-element dictionary of the
				// stored metadata, so the changes made above exist only for this call. The finally
				// block puts the original InitialCatalog and OriginalCatalog values back even when
				// construction throws, because otherwise the stored elements would stay altered.
				toReturn = driver.ConstructConnectionString(elements);
			}
			finally
			{
				if(initialCatalogNeedsRestore)
				{
					elements[ConnectionElement.InitialCatalog] = initialCatalog;
				}
				if(originalCatalogNeedsRestore)
				{
					elements[ConnectionElement.OriginalCatalog] = originalCatalog;
				}
			}
			return toReturn;
		}


		/// <summary>Checks if a sql source creation action is required to bring the target into the correct configuration.</summary>
		/// <returns>true if required, false otherwise</returns>
		internal bool CheckIfDDLSQLExportActionIsRequired()
		{
			// Getting the IDs also runs OptimizeModel on the project first, so this check has that
			// side effect.
			var driverIDs = this.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList();
			var requiresActionsPerDriverID = false;
			foreach(var driverID in driverIDs)
			{
				// The loop stops at the first driver that needs an export. Because the flag is
				// sticky, the or-assignment and the break give the same result.
				requiresActionsPerDriverID |= this.CheckIfDDLSQLExportActionIsRequired(driverID);
				if(requiresActionsPerDriverID)
				{
					break;
				}
			}
			return requiresActionsPerDriverID;
		}


		/// <summary>Gets all driver IDs of the databases with metadata in the project.</summary>
		internal IEnumerable<string> GetAllDriverIDsOfDatabasesWithMetaDataInProject()
		{
			// OptimizeModel runs immediately, but the returned sequence is lazy. Enumerating it
			// after the store list changes reflects the new contents.
			CoreStateSingleton.GetInstance().OptimizeModel(_containingProject);
			return this.MetaDataPerDriverID.Select(dmd => dmd.DriverID);
		}
		

		/// <summary>Excludes the contained element from modifications, which effectively sets them to 'synced as they are' and
		/// will keep them that way.</summary>
		/// <param name="elementToExclude">The element to exclude.</param>
		internal void ExcludeContainedElement(IExcludable elementToExclude)
		{
			if(elementToExclude == null)
			{
				return;
			}
			elementToExclude.Exclude();
			// Every excludable element is excluded first. Only catalogs are then passed on to
			// their driver's store for the extra store-level handling.
			var castedForCatalog = elementToExclude as DBCatalog;
			if(castedForCatalog == null)
			{
				return;
			}
			var store = this.GetMetaDataForDriverID(castedForCatalog.UsedDriverID);
			if(store != null)
			{
				store.ExcludeContainedElement(castedForCatalog);
			}
		}
		
		
		/// <summary>Excludes the databaseMetaData store from modifications, which effectively sets all elements of the store to 
		/// 'synced as they are' and remove the store from the project</summary>
		/// <param name="metaDataToExclude">The meta data to exclude.</param>
		internal void ExcludeDatabaseMetaDataStore(DatabaseMetaData metaDataToExclude)
		{
			if(metaDataToExclude == null)
			{
				return;
			}
			// The store is excluded before removal, so its elements are already flagged when the
			// removal event fires and the events are unbound.
			metaDataToExclude.Exclude();
			this.MetaDataPerDriverID.Remove(metaDataToExclude);
		}
		
		
		/// <summary>Retrieves all UDT CLR name types from all databases present in the project, as a list of Type objects. </summary>
		/// <returns>List with Type objects for CLR types to retrieve and load</returns>
		/// <exception cref="ArgumentException">Thrown when one or more CLR UDT type entries are found without assembly name.</exception>
		internal List<Type> GetAllUDTCLRTypesFromMetaData()
		{
			var toReturn = new List<Type>();
			// Types are collected from every store in list order, and duplicates across stores are
			// kept.
			foreach(var metaData in _metaDataPerDriverID)
			{
				var typesFromDB = metaData.GetAllUDTCLRTypesFromMetaData();
				toReturn.AddRange(typesFromDB);
			}
			return toReturn;
		}


		/// <summary>Finds the map target element specified using the name specified and the driver ID specified. If the driver instance can't be found, null is returned.</summary>
		/// <param name="targetName">Name of the target table or view</param>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>the target element instance found or null if not found.</returns>
		internal IProjectElementMapTargetElement FindMapTargetElement(string targetName, string driverID)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			// A missing store yields null, the same as a target that isn't found.
			return mdStore == null ? null : mdStore.FindMapTargetElement(targetName);
		}


		/// <summary>Finds the sequence in the metadata of the driver ID specified, using a set of name parts of the sequence to find.</summary>
		/// <param name="sequenceName">Name of the sequence.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>the found sequence instance, otherwise null if not found.</returns>
		internal DBSequence FindSequence(string sequenceName, string driverID)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			return mdStore == null ? null : mdStore.FindSequence(sequenceName);
		}


		/// <summary>Finds a new target element for an unmapped entity with a database</summary>
		/// <param name="driverId">The driver id for the database which is used as a target.</param>
		/// <param name="unmappedEntity">The unmapped entity.</param>
		/// <param name="properties">The project properties.</param>
		/// <returns>The IProjectElementMapTargetElement representing the database element on the database the driver represents
		/// as a target for the entity mapped.</returns>
		internal IProjectElementMapTargetElement FindPotentialTargetForUnmappedEntity(string driverId, EntityDefinition unmappedEntity, ProjectProperties properties)
		{
			var mdStore = this.GetMetaDataForDriverID(driverId);
			return mdStore == null ? null : mdStore.FindPotentialTargetForUnmappedEntity(unmappedEntity, properties);
		}


		
		/// <summary>Produces a schema name which can be used for a schema for produced tables and sequences, which will be linked to an entity or non-entity
		/// related dependent group.</summary>
		/// <param name="driverId">The driver id for the database which is used as a target.</param>
		/// <param name="groupName">Name of the DependencyGroup.</param>
		/// <returns>schemaname to use for relational model elements to create and link to the entities used indicated by the DependencyGroups used.</returns>
		internal string ProduceUsableSchemaNameForNewTable(string driverId, string groupName)
		{
			var mdStore = this.GetMetaDataForDriverID(driverId);
			// With no store for the driver, the fixed name "Default" is returned, not null.
			return mdStore == null ? "Default" : mdStore.ProduceUsableSchemaNameForNewTable(groupName);
		}

		
		/// <summary>Retrieves all DBElement instances in all DatabaseMetadata instances in this store (driverID select possible) which are flagged to be 'renamed'</summary>
		/// <param name="typeOfElementsToRetrieve">Type of elements to retrieve. Use DBElementType.AllSupported to enforce all elements</param>
		/// <param name="driverID">The driver ID. Leave to null if you want to enforce that all DatabaseMetadata instances are processed, otherwise supply a driverID.</param>
		/// <param name="catalogFilter">The name of the catalog of which the tables have to be retrieved. Leave to String.Empty to get all tables in all catalogs</param>
		/// <param name="schemaFilter">The name of the schema of which the tables have to be retrieved. Leave to String.Empty to get all tables in all schemas</param>
		/// <returns>Hashset with all matching IDBRenameableElement instances</returns>
		internal HashSet<IDBRenameableElement> GetAllRenamedElements(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter,
																	 string schemaFilter)
		{
			// Only the store for the given driver is searched. An unknown or null driver ID yields
			// an empty set, not a search across all stores.
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore != null)
			{
				// a specific metadata store is targeted
				return mdStore.GetAllRenamedElements(typeOfElementsToRetrieve, catalogFilter, schemaFilter);
			}
			return new HashSet<IDBRenameableElement>();
		}


		/// <summary>Checks if all meta data is new.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogsToProcess">The catalogs to process. If null, all catalogs in the metadata store are processed.</param>
		/// <returns>true if all meta data is completely new, false otherwise</returns>
		internal bool CheckIfAllMetaDataIsNew(string driverID, List<DBCatalog> catalogsToProcess=null)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			// An unknown driver ID counts as "not all new" and returns false.
			return (mdStore != null) && mdStore.CheckIfAllMetaDataIsNew(catalogsToProcess);
		}
		
		
		/// <summary>Checks if a SQL DDL export is required for the database specified by the driver ID.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogsToProcess">The catalogs to process. If null, all catalogs in the metadata store are processed.</param>
		/// <returns>true if a DDL SQL export is required, false otherwise</returns>
		internal bool CheckIfDDLSQLExportActionIsRequired(string driverID, List<DBCatalog> catalogsToProcess=null)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			// An unknown driver ID never requires an export.
			return (mdStore != null) && mdStore.CheckIfDDLSQLExportActionIsRequired(catalogsToProcess);
		}


		/// <summary>Performs post DDL SQL export actions, which is clearing all 'renamed' flags from the elements contained.</summary>
		/// <returns>true if a reverse engineering action is now required, false otherwise</returns>
		/// <remarks>Will only execute actions on the catalogs in catalogsToProcess</remarks>
		internal bool PerformPostDDLSQLExportActions(string driverID, List<DBCatalog> catalogsToProcess = null)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			var toReturn = false;
			// Without a store, no post-export actions run and false is returned.
			if(mdStore != null)
			{
				toReturn = mdStore.PerformPostDDLSQLExportActions(catalogsToProcess);
			}
			return toReturn;
		}


		/// <summary>Initializes the sync sources to the default ones: a new project's targetdb is exported using a new dll, so the database
		/// should be used for its metadata sync source: e.g. a new targetdb driverstore with the sync source is not set or database, will be
		/// set to database. (we don't touch sync source mdb because it can't change anyway after initialization)</summary>
		/// <returns>true if any SyncSource set to something else but not 'NotSet', false otherwise</returns>
		internal bool InitializeSyncSources()
		{
			var toReturn = false;
			// We get a list to prevent exceptions because the RelationalModelSyncSource will remove itself from the associated RelationalModelDataContainer.
			var storesWithoutSyncSourceSet = _metaDataPerDriverID.Where(m => m.SyncSource == SyncSourceType.NotSet).ToList();
			foreach(var store in storesWithoutSyncSourceSet)
			{
				// Set to database
				store.SyncSource = SyncSourceType.Database;
				toReturn = true;
			}
			return toReturn;
		}


		/// <summary>Gets all populated catalogs in the meta data store for the database represented by driver ID, in a HashSet.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>all populated catalogs in the relevant meta data store</returns>
		internal HashSet<DBCatalog> GetAllPopulatedCatalogs(string driverID)
		{
			var store = this.GetMetaDataForDriverID(driverID);
			var toReturn = new HashSet<DBCatalog>();
			// A missing store gives an empty set; the set is a new one, so changing it doesn't
			// affect the store.
			if(store != null)
			{
				toReturn.AddRange(store.PopulatedCatalogs);
			}
			return toReturn;
		}


		/// <summary>Retrieves all DBElement instances in all DatabaseMetadata instances in this store (driverID select possible) which are flagged as new</summary>
		/// <param name="typeOfElementsToRetrieve">Type of elements to retrieve. Use DBElementType.AllSupported to enforce all elements</param>
		/// <param name="driverID">The driver ID. Leave to null if you want to enforce that all DatabaseMetadata instances are processed, otherwise supply a driverID.</param>
		/// <param name="catalogFilter">The name of the catalog of which the tables have to be retrieved. Leave to String.Empty to get all tables in all catalogs</param>
		/// <param name="schemaFilter">The name of the schema of which the tables have to be retrieved. Leave to String.Empty to get all tables in all schemas</param>
		/// <returns>Hashset with all matching DBElementBase instances</returns>
		internal HashSet<DBElementBase> GetAllNewElements(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter, string schemaFilter)
		{
			// An unknown or null driver ID yields an empty set.
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore != null)
			{
				// a specific metadata store is targeted
				return mdStore.GetAllNewElements(typeOfElementsToRetrieve, catalogFilter, schemaFilter);
			}
			return new HashSet<DBElementBase>();
		}
		

		/// <summary>Retrieves all DBElement instances in all DatabaseMetadata instances in this store (driverID select possible) which are flagged as changed</summary>
		/// <param name="typeOfElementsToRetrieve">Type of elements to retrieve. Use DBElementType.AllSupported to enforce all elements</param>
		/// <param name="driverID">The driver ID. Leave to null if you want to enforce that all DatabaseMetadata instances are processed, otherwise supply a driverID.</param>
		/// <param name="catalogFilter">The name of the catalog of which the tables have to be retrieved. Leave to String.Empty to get all tables in all catalogs</param>
		/// <param name="schemaFilter">The name of the schema of which the tables have to be retrieved. Leave to String.Empty to get all tables in all schemas</param>
		/// <returns>Hashset with all matching DBElementBase instances</returns>
		internal HashSet<DBElementBase> GetAllChangedElements(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter, string schemaFilter)
		{
			// An unknown or null driver ID yields an empty set.
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore != null)
			{
				// a specific metadata store is targeted
				return mdStore.GetAllChangedElements(typeOfElementsToRetrieve, catalogFilter, schemaFilter);
			}
			return new HashSet<DBElementBase>();
		}
		

		/// <summary>Retrieves all DBElement instances in all DatabaseMetadata instances in this store (driverID select possible) which are flagged as marked for deletion</summary>
		/// <param name="typeOfElementsToRetrieve">Type of elements to retrieve. Use DBElementType.AllSupported to enforce all elements</param>
		/// <param name="driverID">The driver ID. Leave to null if you want to enforce that all DatabaseMetadata instances are processed, otherwise supply a driverID.</param>
		/// <param name="catalogFilter">The name of the catalog of which the tables have to be retrieved. Leave to String.Empty to get all tables in all catalogs</param>
		/// <param name="schemaFilter">The name of the schema of which the tables have to be retrieved. Leave to String.Empty to get all tables in all schemas</param>
		/// <returns>Hashset with all matching DBElementBase instances</returns>
		internal HashSet<DBElementBase> GetAllElementsMarkedForDeletion(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter,
																		string schemaFilter)
		{
			// An unknown or null driver ID yields an empty set.
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore != null)
			{
				// a specific metadata store is targeted
				return mdStore.GetAllElementsMarkedForDeletion(typeOfElementsToRetrieve, catalogFilter, schemaFilter);
			}
			return new HashSet<DBElementBase>();
		}


		/// <summary>Reflects the table rename in all constraints present.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="renamedTable">The renamed table.</param>
		/// <param name="properties">The project properties.</param>
		internal void ReflectTableRenameInConstraints(string driverID, DBTable renamedTable, ProjectProperties properties)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore != null)
			{
				mdStore.ReflectTableRenameInConstraints(renamedTable, properties);
			}
		}


		/// <summary>Reflects the table field rename in all constraints present.</summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="renamedTableField">The renamed table field.</param>
		/// <param name="properties">The project properties.</param>
		internal void ReflectTableFieldRenameInConstraints(string driverID, DBTableField renamedTableField, ProjectProperties properties)
		{
			var mdStore = this.GetMetaDataForDriverID(driverID);
			if(mdStore != null)
			{
				mdStore.ReflectTableFieldRenameInConstraints(renamedTableField, properties);
			}
		}


		/// <summary>Sets the date time of the last query on the model related schemas</summary>
		internal void SetDateTimeOnModelSyncedSchemas()
		{
			// Only stores that allow new elements get the timestamp.
			foreach(var metaData in _metaDataPerDriverID.Where(md=>md.AllowsNewElements))
			{
				metaData.SetDateTimeOnModelSyncedSchemas();
			}
		}
		
		
		/// <summary>Deserializes the meta data for a target database</summary>
		/// <param name="reader">XmlReader to read the serializable data from. The reader should be placed on the element which has the representation of this item, 
		/// otherwise the Deserialization process will fail.</param>
		/// <exception cref="FormatException">Thrown when the subtree reader isn't positioned on an element.</exception>
		/// <exception cref="XmlException">Thrown when a DriverConfigurationException is caught, or when some mandatory information is missing (like the 
		/// driverID) in the serialized data.</exception>
		private void DeserializeTargetDatabase(XmlReader reader)
		{
			using(var subTree = reader.GetSubtreeReader())
			{
				var driverTypeID = subTree.GetMandatoryAttribute("Type");
				// An unloaded driver aborts the whole load with an XmlException that carries the
				// line and position, instead of silently dropping that database's metadata.
				var providerToUse = CoreStateSingleton.GetInstance().LoadedDriverStore.GetValue(driverTypeID);
				if(providerToUse == null)
				{
					var coordinates = subTree.GetXmlSourceInfoForCurrentElement();
					throw new XmlException(string.Format("The XML contains a reference to a driver with ID: '{0}' which isn't loaded, likely due to a missing ADO.NET provider. Line {1}, Position {2}", 
														 driverTypeID, coordinates.LineNumber, coordinates.LinePosition));
				}
				// The instance is filled before being added, so the added event and event binding
				// see a complete store.
				var toAdd = new DatabaseMetaData(driverTypeID, _containingProject);
				toAdd.DeserializeFromReader(subTree, providerToUse);
				_metaDataPerDriverID.Add(toAdd);
			}
		}


		/// <summary>Marks the store as changed.</summary>
		/// <param name="involvedObject">The involved object.</param>
		/// <param name="typeOfChange">The type of change.</param>
		private void MarkStoreAsChanged(DatabaseMetaData involvedObject, MetaDataChangeType typeOfChange)
		{
			MetaDataChanged.RaiseEvent(this, new ElementChangedEventArgs<MetaDataChangeType, DatabaseMetaData>(typeOfChange, involvedObject));
		}


		/// <summary>Binds the events.</summary>
		/// <param name="metaData">The meta data.</param>
		private void BindEvents(DatabaseMetaData metaData)
		{
			metaData.HasBeenChanged += metaData_HasBeenChanged;
			metaData.ContainedElementChanged += metaData_ContainedElementChanged;
			metaData.ContainedElementAdded += metaData_ContainedElementAdded;
			metaData.ContainedElementRemoved += metaData_ContainedElementRemoved;
		}


		/// <summary>Unbinds the events.</summary>
		/// <param name="metaData">The meta data.</param>
		private void UnbindEvents(DatabaseMetaData metaData)
		{
			metaData.HasBeenChanged -= metaData_HasBeenChanged;
			metaData.ContainedElementChanged -= metaData_ContainedElementChanged;
			metaData.ContainedElementAdded -= metaData_ContainedElementAdded;
			metaData.ContainedElementRemoved -= metaData_ContainedElementRemoved;
		}


		/// <summary>Handles the HasBeenChanged event of the metaData control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void metaData_HasBeenChanged(object sender, EventArgs e)
		{
			// The sender is cast with as, so a sender of another type yields a null element in the
			// event arguments.
			MetaDataChanged.RaiseEvent(this, new ElementChangedEventArgs<MetaDataChangeType, DatabaseMetaData>(MetaDataChangeType.MetaDataContainerChanged, sender as DatabaseMetaData));
		}


		/// <summary>Handles the ContainedElementChanged event of the metaData control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs"/> instance containing the event data.</param>
		private void metaData_ContainedElementChanged(object sender, ContainedElementActionEventArgs e)
		{
			// The original sender is passed on, so subscribers see the contained store, not this
			// one, as the source.
			ContainedElementChanged.RaiseEvent(sender, e);
		}


		/// <summary>Handles the ContainedElementAdded event of the metaData control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs"/> instance containing the event data.</param>
		private void metaData_ContainedElementAdded(object sender, ContainedElementActionEventArgs e)
		{
			ContainedElementAdded.RaiseEvent(sender, e);
		}


		/// <summary>Handles the ContainedElementRemoved event of the metaData control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs"/> instance containing the event data.</param>
		private void metaData_ContainedElementRemoved(object sender, ContainedElementActionEventArgs e)
		{
			ContainedElementRemoved.RaiseEvent(sender, e);
		}


		/// <summary>Handles the ListChanged event of the _metaDataPerDriverID collection.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		private void _metaDataPerDriverID_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			// Only ItemAdded is handled here. Removal is handled by the ElementRemoved handler,
			// which still gets the removed instance; ListChanged only carries an index that would
			// no longer point at it after removal. Every added DatabaseMetaData, whether from
			// AddMetaData, deserialization or undo, gets its events bound here exactly once per
			// add.
			if(e.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded)
			{
				// NewIndex is read straight away while it still points at the element just added.
				var listElement = _metaDataPerDriverID[e.NewIndex];
				this.BindEvents(listElement);
				this.MarkStoreAsChanged(listElement, MetaDataChangeType.MetaDataAdded);
			}
		}


		/// <summary>Handles the ElementRemoved event of the _metaDataPerDriverID collection.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.CollectionElementRemovedEventArgs&lt;DatabaseMetaData&gt;"/> instance containing the event data.</param>
		private void _metaDataPerDriverID_ElementRemoved(object sender, CollectionElementRemovedEventArgs<DatabaseMetaData> e)
		{
			// Unbinding keeps a removed store from still forwarding change events into this store
			// and from being kept alive by the handlers.
			this.UnbindEvents(e.InvolvedElement);
			this.MarkStoreAsChanged(e.InvolvedElement, MetaDataChangeType.MetaDataRemoved);
		}
		#endregion
	}
}
