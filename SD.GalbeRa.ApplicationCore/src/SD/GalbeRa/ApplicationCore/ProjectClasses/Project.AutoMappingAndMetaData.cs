using System;
using System.Collections.Generic;
using System.Linq;

using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;

using SD.GalbeRa.Core;

using SD.GalbeRa.Core.GeneralDataStructures;

using SD.GalbeRa.DBDriverCore;

using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Interfaces;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// Object which contains all elements comprising an GalbeRa project. A project can control one or more targets in different databases. It contains the entity model, the
	/// metadata from one or more databases the entities are mapped to and the mappings of these databases and elements coming from these databases to the entity model.
	/// </summary>
	public partial class Project : ISerializableToXml, ITargetFrameworkHolder, IOutputSettingValuesTarget
	{
		#region Methods

	    /// <summary>
        /// Auto-maps unmapped fields in the specified mapping to new target fields. Might do nothing if the mapping isn't mapped onto an existing or new target. 
        /// </summary>
        /// <remarks>Calls the static version of the same method on MapperCore</remarks>
        public List<LogNode> AutoMapUnmappedFieldsInElementMapping(GroupableModelElementMapping mapping)
	    {
            return MapperCore.AutoMapUnmappedFieldsToNewFieldsInMapping(mapping, this);
	    }


        /// <summary>
		/// Auto-maps the given unmapped field to a new target in case of a new field or it'll map it to an existing target
		/// in case the target is getting unmapped. Calls the method in MapperCore.
		/// </summary>
		/// <param name="mapping">The mapping to auto-map.</param>
		/// <returns>
		/// true if the project is changed, otherwise false
		/// </returns>
		public bool AutoMapFieldToNewTarget(FieldMapping mapping)
		{
			// The delegate assigns the result, so this local carries the outcome out of the
			// command. The value stays false if the delegate never runs.
			bool toReturn = false;
			// The work runs inside a command, so the mapping change gets the description below and
			// goes through the command queue like other model edits.
			Command<EntityMapping>.DoNow(
				delegate
				{
					toReturn = MapperCore.AutoMapFieldToNewTargetField(mapping, this);
				},
				null, "Auto-mapping field '{0}' in mapping for element '{1}' to new target field.".AsFormatted(mapping.MappedFieldInstance.Name, 
							(mapping.ContainingMapping == null ? "Unknown" : mapping.ContainingMapping.MappedElement.Name)));

			return toReturn;
		}


		/// <summary>
        /// Auto-maps the missing mappings for unmapped fields for the unmapped entities contained in the entitiesToExamine. For every unmapped field the entity has, it examines the available
        /// mappings for the entities this entity is mapped to (if any) and one of these mappings has a mapping for a field with the same name and the target entity is set as well as the target
        /// of that field, it will assume the field's target has to be reused for the unmapped field (in a new mapping). This method is intended as automatic post-mapping filling mechanism. 
        /// It will only automatically map unmapped fields if an existing mapping to the target is present. It doesn't add missing fields to a target or create missing tables to 
        /// map fields onto. It merely maps the unmapped fields to targets which are unused. If you want to map unmapped entities on tables which don't exist yet, use the method 
        /// AutoMapUnmappedEntities. If entitiesToExamine is null, it will examine all entities in the model. 
        /// </summary>
        public LogNode AutoMapUnmappedEntityFieldsToTargets(IEnumerable<EntityDefinition> entitiesToExamine)
		{
            LogNode toReturn = new LogNode("Results of automapping unmapped entity fields", LogNodeType.ContainingNode);

            // A null argument means every entity in the model.
            foreach(EntityDefinition entityToProcess in entitiesToExamine ?? this.EntityModel.Vertices)
            {
                List<GroupableModelElementMapping> mappingsForEntity = GetAllMappingsForGroupableModelElement(entityToProcess, false);
                // Entities with no mapping at all are skipped. Mapping them onto tables is the job
                // of AutoMapUnmappedEntitiesToTargets.
                if(mappingsForEntity.Count <= 0)
                {
					continue;
                }

                // entity is mapped somehow, one or more fields are unmapped and have an unmapped super-type or the entity is mapped
                // and some super-types are or this entity itself have unmapped fields, try to create missing mappings for the unmapped fields:
                LogNode resultsForEntity = new LogNode("Actions performed for entity '{0}'".AsFormatted(entityToProcess.FullName), LogNodeType.ContainingNode | LogNodeType.Entity);
                foreach(GroupableModelElementMapping groupableModelElementMappingToProcess in mappingsForEntity)
                {
                    if(!groupableModelElementMappingToProcess.CheckIfAutoMapToNewFieldsIsNecessary())
                    {
                        continue;
                    }
                    
                    // Get driver config, we use it for the database node and will automap unmapped fields:
                    DatabaseDriverConfiguration driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(groupableModelElementMappingToProcess.DriverID);
                    // A driver without a cached configuration is skipped silently and adds no log
                    // entry for that mapping.
                    if(driverConfig == null)
                    {
                        // skip
                        continue;
                    }
                    LogNode driverNode = new LogNode("Database: {0}".AsFormatted(driverConfig.ShortName), LogNodeType.ContainingNode);
                    List<LogNode> automapFieldLogs = this.AutoMapUnmappedFieldsInElementMapping(groupableModelElementMappingToProcess);
                    // A null log list means no work was done, which is recorded as an explicit "No
                    // actions taken" message for this database.
                    if(automapFieldLogs == null)
                    {
                        driverNode.Nodes.Add(Guid.NewGuid(), new LogNode("No actions taken", LogNodeType.Message));
                    }
                    else
                    {
                        driverNode.AddChildNodes(automapFieldLogs);
                    }

                    if(driverNode.Nodes.Count > 0)
                    {
                        resultsForEntity.Nodes.Add(Guid.NewGuid(), driverNode);
                    }
                }

                // add node if other nodes were added, otherwise skip
                if(resultsForEntity.Nodes.Count > 0)
                {
                    toReturn.Nodes.Add(Guid.NewGuid(), resultsForEntity);
                }
            }

            // An empty result gets a single message node, so the caller always receives at least
            // one child.
            if (toReturn.Nodes.Count <= 0)
            {
                toReturn.Nodes.Add(Guid.NewGuid(), new LogNode("No actions taken", LogNodeType.Message));
            }

            return toReturn;
		}


		/// <summary>
		/// Auto-maps unmapped entities in the entity model to new or existing targets in the database. If entitiesToMap is null, 
		/// it will auto-map all unmapped entities in the entity model.
		/// </summary>
		public LogNode AutoMapUnmappedEntitiesToTargets(IEnumerable<EntityDefinition> entitiesToMap)
		{
		    return AutoMapUnmappedEntitiesToTargets(entitiesToMap, null, false, new Dictionary<ProgressCallBack, object>());
		}
		
		
		/// <summary>
        /// Auto-maps unmapped entities in the entity model to new or existing targets in the databases of the project. 
		/// If entitiesToMap is null, 
		/// it will auto-map all unmapped entities in the entity model. If existingTargetsOnly is true, it will not create new targets for the unmapped
		/// entities but will only use existing ones in the data store.
		/// </summary>
		public LogNode AutoMapUnmappedEntitiesToTargets(IEnumerable<EntityDefinition> entitiesToMap, string forDriverID, bool existingTargetsOnly,
                                                        Dictionary<ProgressCallBack, object> callBacks)
        {
            // Each missing callback is replaced by a no-op delegate, so the loop below can call
            // every progress hook without null checks. A caller that passes an empty dictionary
            // simply gets no progress reports.
            Action<int> amountOfDatabasesFound = (Action<int>)callBacks.GetValue(ProgressCallBack.AmountOfDatabasesFound) ??  (Action<int>)((v) => { } );			
            Action databaseProcessed = (Action)callBacks.GetValue(ProgressCallBack.DatabaseProcessed) ??  (Action)(() => { } );			
            Action<string> showStatus = (Action<string>)callBacks.GetValue(ProgressCallBack.ShowStatus) ??  (Action<string>)((v) => { } );			
            Action<int> amountOfEntitiesFound = (Action<int>)callBacks.GetValue(ProgressCallBack.AmountOfEntitiesFound) ??  (Action<int>)((v) => { } );			
            Action entityProcessed = (Action)callBacks.GetValue(ProgressCallBack.EntityProcessed) ??  (Action)(() => { } );			
            Action<string> subStatus = (Action<string>)callBacks.GetValue(ProgressCallBack.SubStatus) ??  (Action<string>)((v) => { } );

            LogNode toReturn = new LogNode("Results of automapping unmapped entities", LogNodeType.ContainingNode);
			// Entities are sorted on inheritance, so supertypes are mapped before their subtypes.
			// Subtype mappings can then find the supertype's target already set.
			IEnumerable<EntityDefinition> sortedEntities = EntityModel.GetEntitiesTopologicalSortedBasedOnInheritance();
			Dictionary<string, IEnumerable<EntityDefinition>> unmappedEntitiesPerDriver = MappingData.GetAllUnmappedEntitiesPerDatabase(sortedEntities);
			// A null filter means every entity in the model. It is materialized once, so the
			// per-database Intersect below does not enumerate the model's vertices again for each
			// driver.
			IEnumerable<EntityDefinition> toFilterOn = entitiesToMap ?? this.EntityModel.Vertices.ToList();
            amountOfDatabasesFound(unmappedEntitiesPerDriver.Count);
            foreach(KeyValuePair<string, IEnumerable<EntityDefinition>> pair in unmappedEntitiesPerDriver)
			{
                showStatus("Auto-mapping unmapped entities to targets for database '" + pair.Key + "'");
                // Skipped databases still report databaseProcessed, so the progress count matches
                // the number of databases reported through amountOfDatabasesFound.
                if(!string.IsNullOrEmpty(forDriverID) && !forDriverID.Equals(pair.Key))
				{
					databaseProcessed();
					continue;
				}
				DatabaseDriverConfiguration driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(pair.Key);
				if(driverConfig == null)
				{
					// A driver whose configuration isn't in the cache is skipped without a log
					// entry, but it still counts as processed for progress.
					databaseProcessed();
					continue;
				}

			    LogNode driverNode = new LogNode("Database: {0}".AsFormatted(driverConfig.ShortName), LogNodeType.ContainingNode);
				// Only entities that are both unmapped for this database and in the requested set
				// are processed. With a filter of 5 entities of which 2 are unmapped here, this
				// gives 2.
				List<EntityDefinition> entitiesToProcess = pair.Value.Intersect(toFilterOn).ToList();
                amountOfEntitiesFound(entitiesToProcess.Count);
                foreach(EntityDefinition entityToProcess in entitiesToProcess)
                {
                    subStatus("Auto-mapping entity '" + entityToProcess.FullName + "'");
					// perform automapping on the entity. 
                    LogNode resultsForEntity = AutoMapEntityOnNewOrExistingTargetInDatabase(pair.Key, entityToProcess, existingTargetsOnly);
                    driverNode.Nodes.Add(Guid.NewGuid(), resultsForEntity);
                    entityProcessed();
				}
                // Each processed entity always adds a node, so an empty driver node means no
                // entity of this database was in the filter, and it is left out of the result.
                if(driverNode.Nodes.Count > 0)
				{
					toReturn.Nodes.Add(Guid.NewGuid(), driverNode);
				}

				databaseProcessed();
			}

            // An empty result still gets a single message node, so callers never receive a log
            // without children.
            if (toReturn.Nodes.Count <= 0)
            {
                toReturn.Nodes.Add(Guid.NewGuid(), new LogNode("No actions taken", LogNodeType.Message));
            }

            return toReturn;
		}


		/// <summary>
		/// Checks for the given entity if it is mapped in the given driver. If it is mapped, it onle checks if each field
		/// is mapped onto an existing field and if not, creates a new mapping for that field. If the entity is completely unmapped
		/// the method will first try to find an existing element the entity can map to, if not, it will create a new element in the
		/// target. The mappings for the fields are the same as mentioned above. 
		/// </summary>
		/// <param name="driverId">The driver identifier.</param>
		/// <param name="entity">The entity to automap.</param>
		/// <param name="existingTargetsOnly">If we only allow for existing targets to be used, this flag is true, otherwise false</param>
		/// <returns>Log from the process.</returns>
		public LogNode AutoMapEntityOnNewOrExistingTargetInDatabase(string driverId, EntityDefinition entity, bool existingTargetsOnly)
        {
            LogNode toReturn = new LogNode("Actions performed for entity '{0}'".AsFormatted(entity.FullName), LogNodeType.ContainingNode | LogNodeType.Entity);
			// An entity with no fields is skipped, unless it is a subtype or it uses
			// target-per-entity-hierarchy inheritance. Those entities may still need a target even
			// without fields of their own.
			if(!entity.Fields.Any() && entity.InheritanceType != InheritanceHierarchyType.TargetPerEntityHierarchy && !entity.IsSubType)
			{
				toReturn.Nodes.Add(Guid.NewGuid(), new LogNode("No actions performed as the entity has no fields.", LogNodeType.Information));
				return toReturn;
			}
			var existingTargetForEntity = this.MetaData.FindPotentialTargetForUnmappedEntity(driverId, 
                                                                                            entity, 
                                                                                            this.Properties);
			// A mapping is fetched or created here, even when no target is found later, so the
			// entity ends up with a mapping object for this driver.
			GroupableModelElementMapping mappingForEntity =
				GetOrCreateGroupableModelElementMapping(entity, 
                                                        driverId, 
                                                        false);
			// A new table is created only if new targets are allowed, the mapping has no target
			// yet and no existing element matches. Otherwise an existing element, if one was
			// found, replaces the mapping's target.
			if(!existingTargetsOnly && mappingForEntity.MappedTarget == null && existingTargetForEntity == null)
			{
				// create a new target element. 
				// Get the name of the element conform the project's naming properties. 
				string schemaName = (Properties.SetSchemaNameAfterGroupName ? entity.GroupName : string.Empty);
				string catalogName = CoreUtils.MakeCLSCompliantName(Properties.ProjectName, true, true, true);
				string elementName =
					ApplicationUtils.CreateMetaDataElementName(this.MetaData.ProduceUsableSchemaNameForNewTable
								(driverId, schemaName), this.Properties, driverId);
				// Get the target table's name (without schema) by creating its name using the project settings: 
				string targetTableName =
					ApplicationUtils.CreateMetaDataElementName(entity.Name, this.Properties, driverId);				
				
				this.CreateAndSetNewGroupableModelElementMappingTarget(mappingForEntity, catalogName, elementName, targetTableName, toReturn);
			}
			else
			{
				if(existingTargetForEntity != null)
				{
					MappingData.SetExistingTargetOnGroupableModelElementMapping(mappingForEntity, existingTargetForEntity);
				}

				if(mappingForEntity.MappedTarget != null)
				{
					toReturn.Nodes.Add(Guid.NewGuid(), new LogNode("Entity is now mapped onto existing element '{0}'".AsFormatted(
							mappingForEntity.MappedTarget.FullNameWithCatalog), LogNodeType.Message));
				}
			}

            // This is reached when existingTargetsOnly is set and no match was found, or when
            // target creation set nothing. The method stops here so field auto-mapping and
            // sequence setting never run on a mapping without a target.
            if(mappingForEntity.MappedTarget == null)
            {
                toReturn.Nodes.Add(Guid.NewGuid(), new LogNode("Not mapped to any target: no matching targets available nor createable.", LogNodeType.Error));
                return toReturn;
            }

			// check if we have to map unmapped fields automatically to new targets of the mapping we've just done: 
			if(!existingTargetsOnly && mappingForEntity.CheckIfAutoMapToNewFieldsIsNecessary())
			{
				this.AutoMapUnmappedFieldsInElementMapping(mappingForEntity);
			}

            // Sequences are set after field mapping, so fields mapped in the step above are
            // included.
            LogNode sequenceAssignmentLog = MapperCore.AutoSetSequencesIfNecessary(mappingForEntity, this);
			if(sequenceAssignmentLog != null)
			{
				toReturn.Nodes.Add(Guid.NewGuid(), sequenceAssignmentLog);
			}
		    return toReturn;
		}


		/// <summary>
		/// Auto-creates missing foreign key fields based on the relations in the model. It examines all relations in the entity model, and will
		/// create missing FK fields based on the relations PK-, FK- and PK data on both sides of the relations. This method is tuned such that even
		/// with recursive relations the procedure is executed correctly (it uses the inheritance tree to get the right relation data, to achieve this
		/// even with recursive relations)
		/// </summary>
		public void AutoCreateMissingForeignKeyFields()
		{
			this.EntityModel.AutoCreateMissingForeignKeyFields();
		}


		/// <summary>
		/// Adds the new sequence to the project. 
		/// </summary>
		/// <param name="driverID">The driver ID of the database driver to use.</param>
		/// <param name="catalogName">Name of the catalog within which the sequence exists.</param>
		/// <param name="schemaName">Name of the schema within which the sequence exists.</param>
		/// <param name="sequenceName">Name of the sequence.</param>
		public void CreateNewSequence(string driverID, string catalogName, string schemaName, string sequenceName)
        {
            Command<DBSequence>.DoNow(
                delegate
                {
                    this.MetaData.GetOrCreateSequence(driverID, catalogName, schemaName, sequenceName);
                },
                null, String.Format("Create new sequence '{0}.{1}.{2}'", catalogName, schemaName, sequenceName));
		}


		/// <summary>
		/// Adds a new meta data store and mapping data store for the relational type specified. Meta-data and mapping datastore are 
		/// empty. This method is intended for integrators from external systems. 
		/// </summary>
		/// <param name="driverId">Id of the driver which represents the database type of the relational type model to add.</param>
		public void AddEmptyMetaAndMappingDataStore(string driverId)
		{
            AddEmptyMetaAndMappingDataStore(CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverId, false));
		}
		
		
		/// <summary>
		/// Adds a new meta data store and mapping data store for the relational type specified. Meta-data and mapping datastore are 
		/// empty. This method is intended for integrators from external systems. Will add an empty catalog for drivers which support catalogs, but
		/// no schema or elements. 
		/// </summary>
		/// <param name="targetDriver">Instance of the driver which represents the database type of the relational type model to add.</param>
		public void AddEmptyMetaAndMappingDataStore(DBDriverBase targetDriver)
		{
            // A null driver is ignored, for example when the driver ID given to the overload
            // wasn't found in the cache.
            if (targetDriver == null)
            {
                return;
            }

			// A driver that already has a metadata store is left as is, so calling this twice adds
			// nothing.
			if (this.MetaData.MetaDataPerDriverID.ContainsKey(targetDriver.DBDriverID))
            {
                return;
            }
			
			List<DBCatalog> populatedCatalogs = new List<DBCatalog>();
			// Drivers that do not use catalogs return null here, and the store is added with no
			// catalogs.
			DBCatalog defaultEmptyCatalog = targetDriver.GetDefaultEmptyCatalog();
			if (defaultEmptyCatalog != null)
			{
				populatedCatalogs.Add(defaultEmptyCatalog);
			}

			Command<Project>.DoNow(
				delegate
				{
					this.AddMetaData(targetDriver, populatedCatalogs);
				},
				null, "Add new relational model data store and new mapping data store for Driver '{0}'".AsFormatted(targetDriver.DBDriverID));
		}


		/// <summary>
		/// Explicitly excludes the specified element from the project.
		/// </summary>
		public void ExcludeElementFromProject(IExcludable elementToExclude)
		{
			this.MetaData.ExcludeContainedElement(elementToExclude);
		}


		/// <summary>
		/// Adds to the project the metadata of a particular driver instance. Adds to it also the mapping data information.
		/// </summary>
		public void AddMetaData(DBDriverBase driverUsed, IEnumerable<DBCatalog> populatedCatalogs)
		{
            // This duplicate guard keeps the metadata and mapping stores one per driver ID; it
            // returns before any change, so IsChanged stays untouched.
            if (this.MetaData.MetaDataPerDriverID.ContainsKey(driverUsed.DBDriverID))
            {
                return;
            }
			
			// Add the MetaData
			DatabaseMetaData addedMetaData = this.MetaData.AddMetaData(driverUsed, populatedCatalogs);
			// Add the respective mapping info
			AddMappingData(driverUsed);
			this.IsChanged = true;

			// add typeshortcuts for all CLR UDTs found in the given metadata:
			this.AutoAddTypeShortcutsForNETTypes(addedMetaData.GetAllUDTCLRTypesFromMetaData());
			
			// see if there are new templates for the active project which aren't available for preferences yet. If so, add them.			
			foreach(var outputPref in this.CodeGenerationCyclePreferencesPerOutputType.Values.Where(p=>p.FrameworkName == this.TargetFrameworkName).ToList())
			{
				this.AddDbSpecificTemplateBindings(outputPref, driverUsed.DBDriverID);
			}
		}


		/// <summary>
		/// Adds the mapping data for the given driver instance.
		/// </summary>
		/// <param name="targetDriver">The driver to add the mapping data for.</param>
		public void AddMappingData(DBDriverBase targetDriver)
		{
            MappingData.GetOrCreateMappingData(targetDriver.DBDriverID);
		}


		/// <summary>
		/// Refreshes the meta data of the driver of preferences.DriverID. Uses the given list of populated catalogs to refresh the meta data sotre and check if
		/// new metadata is present or new names for types are available.
		/// This method calls the static version on CatalogRefresher
		/// </summary>
		public LogNode RefreshMetaData(string driverID, List<DBCatalog> populatedCatalogs, UserConfiguration preferences, 
                                        Dictionary<ProgressCallBack, object> callBacks)
		{
            return CatalogRefresher.RefreshMetaData(this, driverID, populatedCatalogs, preferences, callBacks);
		}
		

		/// <summary>
		/// Imports the data contained in the list of import models. It will create new elements if necessary and set the mappings.
		/// </summary>
		/// <param name="dataToImport">Data to import.</param>
		/// <param name="preferences">The preferences to use during the import (naming convention etc.).</param>
		public LogNode ImportData(ImportableData dataToImport, UserConfiguration preferences)
		{
			// Initialized to false so the finally block has a value to assign even when
			// BeginNonUndoablePeriod throws before the real value is read.
			bool raiseEventsValue = false;
		    try
		    {
		        // The steps below run in a fixed order: the non-undoable period opens first, then
		        // the RaiseEvents value is captured before it is cleared, so the finally block can
		        // put back the value the caller had and not the cleared one.
		        CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
		        raiseEventsValue = CommandQueueManagerSingleton.GetInstance().RaiseEvents;
		        CommandQueueManagerSingleton.GetInstance().RaiseEvents = false;
		        // Name validation is switched off during the import, so names the import engine
		        // produces are not rejected one by one while the model is only partly filled.
		        EntityModelNameValidator.EnableEntityModelNameValidation = false;
		        var toReturn = new DataImportEngine(this, true).Import(dataToImport, preferences);
		        // This re-enable is repeated in the finally block, which also covers an exception
		        // thrown by Import; both places must stay in step if the flag handling changes.
		        EntityModelNameValidator.EnableEntityModelNameValidation = true;
		        return toReturn;
		    }
		    finally
		    {
		        // The finally block always restores validation, the event-raising state and the
		        // non-undoable period, whether Import returns or throws. If any of these is
		        // removed, a failed import leaves the command queue without events or stuck in a
		        // non-undoable period.
		        EntityModelNameValidator.EnableEntityModelNameValidation = true;
		        CommandQueueManagerSingleton.GetInstance().RaiseEvents = raiseEventsValue;
		        CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
		    }
		}


		/// <summary>
		/// Pastes the data contained in the given modeldata object. Intended to be used by the smart-copy and paste tech. If fullPaste is true,
		/// the entities and their strings and other uniquded values are paste in fresh copies, otherwise naming clashes aren't ignored, entities
		/// are matched up with their counterparts in the target and changed.
		/// </summary>
		/// <param name="dataToImport">data to add</param>
		/// <param name="preferences">The preferences to use.</param>
		/// <param name="fullPaste">If true, it will perform a full paste, otherwise partial paste</param>
		public void PasteData(ImportableData dataToImport, UserConfiguration preferences, bool fullPaste)
		{
			new DataImportEngine(this, false).Import(dataToImport, preferences, fullPaste);
		}


		/// <summary>
		/// Excludes the MetaData Store and MappingData Store for the referenced database. Excludes the corresponding applicationdata for this MetaData Store.
		/// </summary>
		public void ExcludeDatabaseMetaDataStore(DatabaseMetaData metaDataToExclude)
		{
			// A null store is ignored. Otherwise the metadata store is excluded first, then the
			// mapping store with the same driver ID, so both stay paired.
			if(metaDataToExclude == null)
			{
				return;
			}

            // Exclude the database's MetaData store
            this.MetaData.ExcludeDatabaseMetaDataStore(metaDataToExclude);

            // Exclude the MappingData store for the database as well
            MappingData.ExcludeDatabaseMappingDataStore(metaDataToExclude.DriverID);
		}


		/// <summary>
		/// Toggles the IsAbstract flag. It does so based on the supported mapping mode. If the entity is in an inheritance
		/// hierarchy, the whole hierarchy is made abstract. All entities in the hierachy are changed. 
		/// </summary>
		/// <param name="entity">The starting point for the discovery process.</param>
		public void ToggleIsAbstractFlag(EntityDefinition entity)
		{
			this.InheritanceHierarchies.ToggleIsAbstractFlag(entity);
		}


		/// <summary>
		/// Gets all usable DotNet types for project elements. This list contains all types in all loaded type converters plus the DotNet 
		/// types mapping the system type shortcuts and all User Defined Type CLR types defined by database metadata. It doesn't contain User Defined Type Shortcut Types.
		/// </summary>
		/// <returns>HashSet with type instances, one for each System type shortcut type, CLR type from CLR user defined types in metadata and each type in the type converters</returns>
		public HashSet<Type> GetAllUsableDotNetTypesForProjectElements()
        {
            HashSet<Type> toReturn = new HashSet<Type>();

            // Add the types from the type converters
			toReturn.AddRange(GetAllCoreTypesOfAllTypeConvertersAndImportedTypes());
            // Add the types from the system type shortcuts
            toReturn.AddRange(TypeShortcuts.Where((tcs)=>tcs.IsSystemTypeShortcut).Select((tsc)=>tsc.RepresentedType));
            // Add the types from the UserDefined types from the metadata:
            toReturn.AddRange(GetAllUDTCLRTypesFromMetaData());

            return toReturn;
        }


		/// <summary>
		/// Gets the core types of all type converters and type in the imported types. Removes duplicates.
		/// </summary>
        public List<Type> GetAllCoreTypesOfAllTypeConvertersAndImportedTypes()
        {
            // Types that are distinct instances but share a full type name, such as the same type
            // loaded from two assemblies, are reduced to the first one found. Loaded converters
            // come before the project's additional converters.
            return
				CoreStateSingleton.GetInstance().LoadedTypeConverterStore.
					GetAllCoreTypesOfAllTypeConvertersAndImportedTypes().Union(
							AdditionalTypeConverters.GetAllCoreTypesOfAllTypeConvertersAndImportedTypes()).Distinct().
						GroupBy(t=>t.GetFullTypeName()).Select(g=>g.First()).ToList();
        }

		
		/// <summary>
		/// Gets all CLR types declared in the meta data store. Makes it unique as well and doesn't return duplicates
		/// </summary>
		/// <returns>list with CLR type instances</returns>
		public List<Type> GetAllUDTCLRTypesFromMetaData()
		{
			return this.MetaData.GetAllUDTCLRTypesFromMetaData();
		}


        /// <summary>
        /// Gets the subhierarchy for the given entity, based on the inheritance hierarchies in the entity model of this project.
        /// </summary>
        /// <param name="entity">The entity to get the hierarchy for.</param>
        /// <returns>SubHierarchyView containing the hierarchy the entity is located in</returns>
        public SubHierarchyView GetSubHierarchyForEntity(EntityDefinition entity)
        {
            return this.InheritanceHierarchies.GetSubHierarchyForEntity(entity);
        }


        /// <summary>
        /// Gets the root of the hierarchy the entity is located in as visualized in the current model. Note that this method determines
        /// the inheritance subhierarchy again (as GetSubHierarchyForEntity) and then uses the inheritance hierarchies diagram to extract
        /// the root entity, as this is visualized.
        /// </summary>
        /// <param name="entity">The entity to get the hierarchy root for.</param>
        /// <returns>Root of the inheritance subhierarchy of which this entity is a visualized part.</returns>
        public EntityDefinition GetSubHierarchyRootForEntity(EntityDefinition entity)
        {
            SubHierarchyView hierarchyView = this.GetSubHierarchyForEntity(entity);
            // A null view means the entity is not in any visualized hierarchy, and null is
            // returned.
            return hierarchyView == null ? null : hierarchyView.HierarchyRoot;
        }


		/// <summary>
		/// Gets the root of the hierarchy the entity is located in. The determination is based on the inheritance set on entities. To determine
		/// the visualized inheritance hierarchy, use GetSubHierarchyRootForEntity.
		/// </summary>
		/// <param name="entity">The entity to get the hierarchy root for.</param>
		/// <returns>Actual root of the hierarchy of which this entity is a part</returns>
	    public EntityDefinition GetHierarchyRootForEntity(EntityDefinition entity)
	    {
	        // An entity outside any hierarchy returns null, not itself. A hierarchy root that is
	        // not a subtype returns itself.
	        if(entity.InheritanceType == InheritanceHierarchyType.None)
	        {
	            return null;
	        }
	        if(!entity.IsSubType)
	        {
	            return entity;
	        }

	        IList<EntityDefinition> entitiesToRoot = GetAllEntitiesOnPathToHierarchyRoot(entity);
            // The last entity on the path is taken as the root. An empty path gives null.
            return entitiesToRoot.LastOrDefault();	    
	    }



        /// <summary>
        /// Determines which property value can be used for the application data 'TypeConvertersUsed' used by this property. It checks which objects are in the project model which
        /// use this type. The returned list is guaranteed to hold at least one TypeConverter.
        /// </summary>
        /// <param name="coreType">Type of the core.</param>
        /// <param name="fromType">Type of the from.</param>
        /// <returns>list with type converter definitions which match the given filter.</returns>
	    public List<TypeConverterDefinition> GetTypeConvertersUsingTypeFilter(Type coreType, Type fromType)
        {
            // Design-only converters are kept only if they appear among the system type
            // converters; all other converters pass the filter.
            Dictionary<TypeConverterDefinition,string> systemTypeConverters = GetSystemTypeConverters();

            return
                CoreStateSingleton.GetInstance().LoadedTypeConverterStore.
                    GetTypeConvertersUsingTypeFilter(coreType, fromType).
                        Union(AdditionalTypeConverters.GetTypeConvertersUsingTypeFilter(coreType, fromType)).
                        Where((tc)=>!tc.DesignOnly || (tc.DesignOnly && systemTypeConverters.ContainsKey(tc))).
                    ToList();
        }
		#endregion
	}
}
