using System;
using System.Collections.Generic;
using System.Linq;

using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.Synchronization;
using SD.GalbeRa.ApplicationCore.TvfCalls;

using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// Represents a project which contains the model settings and the logic of the model
	/// </summary>
	public partial class Project : ISerializableToXml, ITargetFrameworkHolder, IOutputSettingValuesTarget
	{
		#region GetAllRelatedFieldElementsForEntity
		/// <summary>
		/// Gets all fields of the entities related to the targeted entity. Related fields are ordered by the full name of the related entity and then by field name.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public IEnumerable<RelatedFieldElement> GetAllRelatedFieldElementsForEntity(EntityDefinition entity)
		{
			return GetAllRelatedFieldElementsForEntity(entity, false);
		}
		#endregion


		/// <summary>
		/// Gets all fields of the entities related to the targeted entity.
		/// Related fields are ordered by the full name of the related entity and then by field name.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="forForeignKeyFields">if set to true, only the identifying fields of the related entities are returned and inherited relationships are not taken into account.</param>
		public IEnumerable<RelatedFieldElement> GetAllRelatedFieldElementsForEntity(EntityDefinition entity, bool forForeignKeyFields)
		{
			// The entity and all its supertypes count as the "near" side, so relationships
			// declared on a supertype reach fields of the entity too; the entity itself is added
			// because the hierarchy walk may not include it.
			var entityHashSet = new HashSet<EntityDefinition>(GetAllEntitiesOnPathToHierarchyRoot(entity)) { entity };
			var targetedRelatedEntities = new MultiValueDictionary<NormalRelationshipEdge, Pair<EntityDefinition, bool>>();
			// Filled but never read in this method.
			var entitiesForWhichRelatedFieldsAreAdded = new HashSet<EntityDefinition>();
			// Inherited relationships are only requested when not collecting foreign key fields,
			// so with forForeignKeyFields the result holds only relationships declared on the
			// entity itself.
			foreach(var relatedEntityEdge in GetAllRelationshipsForEntity(entity, !forForeignKeyFields).OfType<NormalRelationshipEdge>())
			{
				// Only relationships navigating towards a single related instance qualify: m:1 or
				// 1:1 seen from the start side. The bool stored with the related entity records
				// that the near entity is the start vertex.
				if(entityHashSet.Contains(relatedEntityEdge.StartVertex) && (relatedEntityEdge.RelationshipType == EntityRelationshipType.ManyToOne || relatedEntityEdge.RelationshipType == EntityRelationshipType.OneToOne))
				{
					targetedRelatedEntities.Add(relatedEntityEdge, new Pair<EntityDefinition, bool>(relatedEntityEdge.EndVertex, true));
					entitiesForWhichRelatedFieldsAreAdded.Add(relatedEntityEdge.EndVertex);
				}
				else
				{
					// Seen from the end side, 1:n and 1:1 also point to a single related instance
					// (the start vertex), so they qualify too, stored with false as the end side
					// marker. A 1:1 whose start is already in the hierarchy is taken by the branch
					// above and never reaches this one.
					if(entityHashSet.Contains(relatedEntityEdge.EndVertex) && (relatedEntityEdge.RelationshipType == EntityRelationshipType.OneToMany || relatedEntityEdge.RelationshipType == EntityRelationshipType.OneToOne))
					{
						targetedRelatedEntities.Add(relatedEntityEdge, new Pair<EntityDefinition, bool>(relatedEntityEdge.StartVertex, false));
						entitiesForWhichRelatedFieldsAreAdded.Add(relatedEntityEdge.StartVertex);
					}
				}
			}
			// Groups are sorted by the related entity of the first value per edge, so the output
			// order is entity full name first, then field name; with no qualifying relationships
			// the result is empty.
			var orderedTargetedRelatedEntities = targetedRelatedEntities.OrderBy(p => p.Value.First().Value1.FullName, ApplicationUtils.GetNameOrderingComparer());
			foreach(var kvp in orderedTargetedRelatedEntities)
			{
				foreach(var relatedEntityData in kvp.Value)
				{
					IEnumerable<IIdentifyingField> fields;
					if(!forForeignKeyFields)
					{
						// Without the foreign key flag every field of the related entity is
						// offered, including fields inherited from its supertypes.
						var allOtherEntityFields = GetAllFieldsForGroupableModelElement(relatedEntityData.Value1);
						fields = allOtherEntityFields;
					}
					else
					{
						// For foreign key use only the identifying fields matter, as those are
						// what a foreign key field can refer to.
						fields = relatedEntityData.Value1.IdentifyingFields;
					}
					var orderedFields = fields.OrderBy(f => ((IFieldElementCore)f).Name, ApplicationUtils.GetNameOrderingComparer());
					foreach(var relatedFieldElement in orderedFields)
					{
						// The relationship edge and the start/end marker travel with each field so
						// the caller knows through which relationship, and from which side, the
						// field is reached.
						yield return new RelatedFieldElement((IFieldElementCore)relatedFieldElement, kvp.Key, relatedEntityData.Value2, true, forForeignKeyFields);
					}
				}
			}
		}


		/// <summary>
		/// Gets all the names in use by owned elements in the complete, sorted hierarchy of entities, pointed to by the element specified.
		/// </summary>
		/// <param name="element">The element the hierarchy has to be found of. Can be an entity or subtype in the hierarchy.</param>
		public List<string> GetAllNamesInUseByOwnedElementsInCompleteHierarchy(GroupableModelElement element)
		{
			// Non-entity elements are passed on as null by the as cast.
			return InheritanceHierarchies.GetAllNamesInUseByOwnedElementsInCompleteHierarchy(element as EntityDefinition);
		}


		/// <summary>
		/// Gets the set of entities directly related to the entity passed in: 1:n, n:1 and 1:1 (and the sub-types of them) relationships, including relationships defined using inheritance.
		/// </summary>
		/// <param name="involvedEntity">The involved entity.</param>
		public IEnumerable<EntityDefinition> GetAllDirectlyRelatedEntitiesOfEntity(EntityDefinition involvedEntity)
		{
		    // The keys of the adjacency list are the neighbouring entities, each once regardless
		    // of how many relationships connect them.
		    return EntityModel.GetAdjacencyListForVertex(involvedEntity).Keys.AsEnumerable();
		}


	    /// <summary>
		/// Retrieves all related entities of the entity specified, which are stored in a HashSet of RelationshipEdge instances per entity. 
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="includeSubtypes">if set to <c>true</c> subtypes of the entity parameters should also be included in the check for relationships.</param>
		/// <param name="includeSuperTypes">if set to <c>true</c> the direct supertype of the entity (if present) is included in the set of found related entities.</param>
		/// <param name="includeManyToManyRelationships">if set to <c>true</c>, many-to-many relationships are included in the retrieved list</param>
		/// <returns>
		/// MultiValueDictionary with the related entities as key and the RelationshipEdge instances for that entity as value
		/// </returns>
		public MultiValueDictionary<EntityDefinition, RelationshipEdge> GetAllRelatedEntitiesWithRelationshipOfEntity(EntityDefinition entity, bool includeSubtypes, bool includeSuperTypes, bool includeManyToManyRelationships)
		{
		    return EntityModel.GetAllRelatedEntitiesWithRelationshipOfEntity(entity, includeSubtypes, includeSuperTypes, includeManyToManyRelationships);
		}


		/// <summary>
		/// Gets all the addable entities for typed list.
		/// </summary>
		/// <param name="typedList">The typed list.</param>
		public IEnumerable<EntityDefinition> GetAllAddableEntitiesForTypedList(TypedListDefinition typedList)
		{
		    return EntityModel.GetAllAddableEntitiesForTypedList(typedList);
		}


		#region MappingRelated

		/// <summary>
		/// Gets all the fields of the target element specified which can still be mapped to fields of the model element in mapping.
		/// </summary>
		/// <param name="mapping">The mapping. Is required to determine what's yet available in the model element and to get to the driver ID.</param>
		/// <param name="target">The target.</param>
		public IEnumerable<IProjectElementFieldMapTargetElement> GetAllMappableTargetFields(GroupableModelElementMapping mapping, IProjectElementMapTargetElement target)
		{
			return GetAllMappableTargetFields(mapping, target, false);
		}


		/// <summary>
		/// Gets all the fields of the target element specified which can still be mapped to fields of the model element in mapping.
		/// </summary>
		/// <param name="mapping">The mapping. Is required to determine what's yet available in the model element and to get to the driver ID.</param>
		/// <param name="target">The target.</param>
		/// <param name="filterOutFieldsInMapping">if true, all mapped fields will be filtered out as well, if false only the fields used in subtypes are filtered out.</param>
		public IEnumerable<IProjectElementFieldMapTargetElement> GetAllMappableTargetFields(GroupableModelElementMapping mapping, 
				IProjectElementMapTargetElement target, bool filterOutFieldsInMapping)
		{
			// A missing target, mapping or mapped element yields an empty list rather than an
			// exception, so callers can pass partially set up mappings.
			if((target == null) || (mapping == null) || (mapping.MappedElement == null))
			{
				return new List<IProjectElementFieldMapTargetElement>();
			}

			IEnumerable<IProjectElementFieldMapTargetElement> retValue = new List<IProjectElementFieldMapTargetElement>();
			var entityMapping = mapping as EntityMapping;
			// Only in a target-per-entity hierarchy do the other entities of the hierarchy claim
			// fields of the same target, so only then are their mapped fields excluded.
			if((entityMapping != null) && (entityMapping.MappedEntity.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy))
			{
				// Sibling mappings are allowed here, so siblings' mapped fields are also excluded.
				retValue = GetAllTargetFieldsMappedBySuperTypesSubTypes(entityMapping.MappedEntity, entityMapping.DriverID, true);
			}

			// query all possible fields and return those which are not already in used by this mapping
			if(filterOutFieldsInMapping)
			{
				// Fields already mapped in this mapping itself are excluded only on request;
				// without it a field used here stays offered, for example to re-show the current
				// mapping's choice.
				retValue = retValue.Union((from fm in mapping.FieldMappings where fm.MappedTarget != null select fm.MappedTarget)).ToList();
			}

			// Materialized so the result is fixed at call time and later mapping changes don't
			// alter an already returned list.
			return target.Fields.Cast<IProjectElementFieldMapTargetElement>().Except(retValue).ToList();
		}


		/// <summary>
		/// Gets the target fields mapped by the other entities in the same target-per-entity hierarchy as the entity specified.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="driverID">The driver ID.</param>
		public IEnumerable<IProjectElementFieldMapTargetElement> GetAllTargetFieldsMappedBySuperTypesSubTypes(EntityDefinition entity, string driverID)
		{
			return GetAllTargetFieldsMappedBySuperTypesSubTypes(entity, driverID, true);
		}


		/// <summary>
		/// Gets the target fields mapped by the other entities in the same target-per-entity hierarchy as the entity specified.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="siblingMappingsAreAllowed">if true, the target fields mapped by the entities which aren't super or sub types of the entity
		/// are returned as well.</param>
		public IEnumerable<IProjectElementFieldMapTargetElement> GetAllTargetFieldsMappedBySuperTypesSubTypes(EntityDefinition entity, string driverID, bool siblingMappingsAreAllowed)
		{
			// A null result means the entity isn't in a target-per-entity hierarchy; an empty list
			// is returned then.
			var entitiesInHierarchy = EntityModel.GetAllEntitiesInSameTPEHInheritanceGraph(entity, false);
			if(entitiesInHierarchy == null)
			{
				return new List<IProjectElementFieldMapTargetElement>();
			}
			if(!siblingMappingsAreAllowed)
			{
				entitiesInHierarchy = entitiesInHierarchy.Except(EntityModel.GetAllEntitiesInSameTPEHInheritanceGraph(entity, true)).ToList();
			}
			// A set, so a target field mapped by several hierarchy members is returned once.
			var mappedTargetFields = new HashSet<IProjectElementFieldMapTargetElement>();

			// loop through all available entities, and if it's not the entity specified, query its mapping
			foreach(var involvedEntity in entitiesInHierarchy.Where(e => e != entity))
			{
				var mapping = GetGroupableModelElementMapping(involvedEntity, driverID);
				// Entities of the hierarchy that have no mapping for this driver contribute
				// nothing.
				if(mapping != null)
				{
					// mapping was found: add the mapped target fields
					mappedTargetFields.AddRange(mapping.GetAllMappedFieldTargets());
				}

			}
			return mappedTargetFields;
		}

		
		/// <summary>
		/// Gets all the entity's which are split off: 1:1 relationships where the PK of the entity references the FK and are mapped both to the same element.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>
		/// MultiValueDictionary holding the primary entity as keys and the split off entities as values.
		/// </returns>
		public MultiValueDictionary<EntityDefinition, EntityDefinition> GetAllSplitOffEntities(string driverID)
		{
			return MappingData.GetAllSplitOffEntities(driverID);
		}


		/// <summary>
		/// Gets all mapped entities of the driver specified in the project specified, per target of the mapping. 
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>MultiValueDictionary which holds as Key the target (<see cref="IProjectElementMapTargetElement"/> instance) and as value a HashSet with <see cref="EntityDefinition"/> instances mapped to that target.</returns>
		public MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition> GetAllMappedEntitiesPerTarget(string driverID)
		{
			return MappingData.GetAllMappedEntitiesPerTarget(driverID);
		}


		/// <summary>
		/// Gets all mapped typed views of the driver specified in the project specified, per target of the mapping. 
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>
		/// MultiValueDictionary which holds as key the target (<see cref="IProjectElementMapTargetElement"/> instance) and as value a HashSet with <see cref="TypedViewDefinition"/> instances mapped to that target.
		/// </returns>
		public MultiValueDictionary<IProjectElementMapTargetElement, TypedViewDefinition> GetAllMappedTypedViewsPerTarget(string driverID)
		{
		    return MappingData.GetAllMappedTypedViewsPerTarget(driverID);
		}


		/// <summary>
		/// Gets all the mapped SP calls per target.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		public MultiValueDictionary<IProjectElementMapTargetElement, SPCallDefinition> GetAllMappedSPCallsPerTarget(string driverID)
		{
		    return MappingData.GetAllMappedSPCallsPerTarget(driverID);
		}


		/// <summary>
		/// Gets all the mapped tvf calls per target.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		public MultiValueDictionary<IProjectElementMapTargetElement, TvfCallDefinition> GetAllMappedTvfCallsPerTarget(string driverID)
		{
		    return MappingData.GetAllMappedTvfCallsPerTarget(driverID);
		}


		/// <summary>
		/// Gets all the mapped targets.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="includeStoredProcedureForResultsetMapping">If set to true, the SP name for SP> Resultset mappings will be included in the result.</param>
		public IEnumerable<IProjectElementMapTargetElement> GetAllMappedTargets(string driverID, bool includeStoredProcedureForResultsetMapping = true)
		{
		    return MappingData.GetAllMappedTargets(driverID, includeStoredProcedureForResultsetMapping);
		}


		/// <summary>
		/// Gets all the mappings in this project for the model element passed in. Returns an empty list if the element passed in was not found.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="desiredIsAutoCreatedFlagValue">if set to true, only Mappings with the IsAutoCreated flag set to true will be returned.
		/// If false, only mappings with the IsAutoCreated flag set to false will be returned</param>
		public List<GroupableModelElementMapping> GetAllMappingsForGroupableModelElement(GroupableModelElement element, bool desiredIsAutoCreatedFlagValue = false)
		{
		    return MappingData.GetAllMappingsForGroupableModelElement(element, desiredIsAutoCreatedFlagValue).ToList();
		}

	
		/// <summary>
		/// Gets all entities in this project with their mappings for the database with the id specified.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>Dictionary with as key a Entity instance and as value an EntityMapping instance</returns>
		public Dictionary<EntityDefinition, GroupableModelElementMapping> GetAllEntitiesWithTheirMappingsForDatabase(string driverID)
		{
		    return MappingData.GetAllEntitiesWithTheirMappingsForDatabase(driverID);
		}


		/// <summary>
		/// Gets all Typed Views in this project with their mappings for the database with the id specified.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>>Dictionary with as key a Typed View instance and as value a GroupableModelElementMapping instance</returns>
		public Dictionary<TypedViewDefinition, GroupableModelElementMapping> GetAllTypedViewsWithTheirMappingsForDatabase(string driverID)
		{
		    return MappingData.GetAllTypedViewsWithTheirMappingsForDatabase(driverID);
		}


		/// <summary>
		/// Gets all SP calls in this project with their mappings for the database with the id specified.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>Dictionary with as key a SP Call Definition instance and as value a GroupableModelElementMapping instance</returns>
		public Dictionary<SPCallDefinition, GroupableModelElementMapping> GetAllSPCallsWithTheirMappingsForDatabase(string driverID)
		{
		    return MappingData.GetAllSPCallsWithTheirMappingsForDatabase(driverID);
		}


		/// <summary>
		/// Gets all Tvf Calls in this project with their mappings for the database with the id specified.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>Dictionary with as key a Tvf Call Definition instance and as value a Pair of GroupableModelElementMapping instances, the first pair is the resultset mapping, the second the scalar</returns>
		public Dictionary<TvfCallDefinition, Pair<GroupableModelElementMapping, GroupableModelElementMapping>> GetAllTvfCallsWithTheirMappingsForDatabase(string driverID)
		{
		    return MappingData.GetAllTvfCallsWithTheirMappingsForDatabase(driverID);
		}
		#endregion


		#region EntityModelRelated

		/// <summary>
		/// Gets all the entities in the project, including entities which are generated, i.e. junction entities.
		/// </summary>
		public IEnumerable<EntityDefinition> GetAllEntities()
		{
		    return EntityModel.GetAllEntities();
		}


		/// <summary>
		/// Gets all entities of this project, grouped by group name.
		/// </summary>
		public IEnumerable<IGrouping<string, EntityDefinition>> GetAllEntitiesByGroupName()
		{
		    return EntityModel.GetAllEntitiesByGroupName() ;
		}


		/// <summary>
		/// Gets all TypedLists of this project, grouped by group name.
		/// </summary>
		public IEnumerable<IGrouping<string, TypedListDefinition>> GetAllTypedListsByGroupName()
		{
		    return TypedLists.GetAllTypedListsByGroupName();
		}


		/// <summary>
		/// Gets all TypedViews of this project, grouped by group name.
		/// </summary>
		public IEnumerable<IGrouping<string, TypedViewDefinition>> GetAllTypedViewsByGroupName()
		{
		    return TypedViews.GetAllElementsByGroupName();
		}


		/// <summary>
		/// Gets all the SPCalls of this project, grouped by group name.
		/// </summary>
		public IEnumerable<IGrouping<string, SPCallDefinition>> GetAllSPCallsByGroupName()
		{
		    return SPCalls.GetAllElementsByGroupName();
		}


		/// <summary>
		/// Gets all the TvfCalls of this project, grouped by group name.
		/// </summary>
		public IEnumerable<IGrouping<string, TvfCallDefinition>> GetAllTvfCallsByGroupName()
		{
		    return TvfCalls.GetAllElementsByGroupName();
		}


		/// <summary>
		/// Gets all ValueTypes of this project, grouped by group name.
		/// </summary>
		public IEnumerable<IGrouping<string, ValueTypeDefinition>> GetAllValueTypesByGroupName()
		{
		    return ValueTypes.GetAllValueTypesByGroupName();
		}


		/// <summary>
		/// Gets all relationship based uniqueness constraints for the entity specified.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>List of UniqueConstraint instances, one per relationship and one which is the combination of all relationships pointing to the entity</returns>
		public IEnumerable<UniqueConstraint> GetAllRelationshipBasedUniqueConstraintsForEntity(EntityDefinition entity)
		{
		    return EntityModel.GetAllRelationshipBasedUniqueConstraintsForEntity(entity);
		}


		/// <summary>
		/// Gets all the relationships for entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="includeInheritedRelationships">if set to <c>true</c> inherited relationships are included in the result set.</param>
		public IEnumerable<RelationshipEdge> GetAllRelationshipsForEntity(EntityDefinition entity, bool includeInheritedRelationships)
		{
		    return EntityModel.GetAllRelationshipsForEntity(entity, includeInheritedRelationships);
		}


		/// <summary>
		/// Gets all the relationships of the specified types for entity, combined with whether the relationship was picked up through an inheritance relationship, the Boolean value.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="includeInheritedRelationships">If set to true, inherited relationships are included in the result set.</param>
		/// <param name="relationshipTypes">The relationship types.</param>
		public IEnumerable<Pair<RelationshipEdge, bool>> GetAllRelationshipsOfSpecificTypesForEntity(EntityDefinition entity, 
			bool includeInheritedRelationships, HashSet<EntityRelationshipType> relationshipTypes)
		{
		    return EntityModel.GetAllRelationshipsOfSpecificTypesForEntity(entity, includeInheritedRelationships, relationshipTypes);
		}


		/// <summary>
		/// Gets all the normal relationships in this project.
		/// </summary>
		public IEnumerable<NormalRelationshipEdge> GetAllNormalRelationships()
		{
		    return EntityModel.GetAllNormalRelationships();
		}


		/// <summary>
		/// Gets all the indirect relationships in this project.
		/// </summary>
		public IEnumerable<IndirectRelationshipEdge> GetAllIndirectRelationships()
		{
		    return EntityModel.GetAllIndirectRelationships();
		}


		/// <summary>
		/// Gets all the inherited relationships for entity, also the ones inherited from superclass, which also are inherited
		/// </summary>
		/// <param name="entity">The entity.</param>
		public IEnumerable<IGrouping<EntityDefinition, RelationshipEdge>> GetAllInheritedRelationshipsForEntityGroupedBySuperType(EntityDefinition entity)
		{
		    return EntityModel.GetAllInheritedRelationshipsForEntityGroupedBySuperType(entity);
		}


		/// <summary>
		/// Gets all the fields for GroupableModelElement. If the model element is an entity, it will also get all the fields of its super types, for typed lists all the fields in the constituting entities in the typed list
		/// </summary>
		/// <param name="element">The element.</param>
		public IEnumerable<FieldElement> GetAllFieldsForGroupableModelElement(GroupableModelElement element)
		{
		    return EntityModel.GetAllFieldsForGroupableModelElement(element);
		}


		/// <summary>
		/// Cleans up the containers with event handlers for the orphaned inheritance based forfs.
		/// </summary>
		/// <param name="inheritanceEdgeToRemove">The inheritance edge to remove.</param>
		public void CleanUpOrphanedInheritanceBasedForfs(InheritanceEdge inheritanceEdgeToRemove)
		{
		    EntityModel.CleanUpOrphanedInheritanceBasedForfs(inheritanceEdgeToRemove);
		}
	
		#endregion


		#region MetaDataRelated

		/// <summary>
		/// Retrieves all element names from the meta data for the driver with the id specified. This means: table names, view names, column names, catalog names and schema names.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		public Dictionary<string, List<DBSchemaElementNameContainer>> GetAllElementNamesFromMetaData(string driverID)
		{
		    return MetaData.GetAllElementNamesFromMetaData(driverID);
		}


		/// <summary>
		/// Gets all the ID's of the databases which have a metadata set in the project.
		/// </summary>
		public IEnumerable<string> GetAllDriverIDsOfDatabasesWithMetaDataInProject()
		{
		    return MetaData.GetAllDriverIDsOfDatabasesWithMetaDataInProject();
		}

		
		/// <summary>
		/// Gets all the sync tasks necessary to perform to create a mapping to a new database.
		/// </summary>
		/// <returns>
		/// The list of Sync Task objects to execute to complete the synchronization process.
		/// </returns>
		public List<SyncTaskBase> GetAllSyncTasksForSyncProcess()
		{
		    return MetaData.GetAllSyncTasksForSyncProcess();
		}


		/// <summary>
		/// Gets all the connection elements present in this project. Connection elements contains native db connection 
		/// parameters and a connection string.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>
		/// Dictionary of all ConnectionElement objects with their corresponding application scope connection strings.
		/// </returns>
		public Dictionary<ConnectionElement, string> GetConnectionElements(string driverID)
		{
		    return MetaData.GetConnectionElements(driverID);
		}


		/// <summary>
		/// Construct a connectionstring from the metadata given the driverID. Uses the default connection settings.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>Connectionstring for the given driverID</returns>
		public string CreateConnectionStringForDatabase(string driverID)
		{
		    return MetaData.CreateConnectionStringForDatabase(driverID);
		}


		/// <summary>
		/// Create a name for the connection string key name for the database specified. 
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>
		/// Name for the connection string key name
		/// </returns>
		public string CreateConnectionStringKeyNameForDatabase(string driverID)
		{
			// The fixed pattern is passed together with the project's configured pattern for
			// building the key name.
			return ApplicationUtils.CreateConnectionStringKeyNameForDatabase(driverID, "ConnectionString.{$ProviderName}", Properties.ConnectionStringKeyNamePattern);
		}


		/// <summary>
		/// Gets the number of catalogs in meta data for database.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>the number of catalogs which are available in the meta data for the database specified by the driverID.</returns>
		public int GetNumberOfCatalogsInMetaDataForDatabase(string driverID)
		{
		    return MetaData.GetNumberOfCatalogsInMetaDataForDatabase(driverID);
		}


		/// <summary>
		/// Gets all renamed elements in the project with the driver id specified. This method doesn't verify if the project has any metadata set, so call HasMetaData() first before calling this method.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">Type of the elements to retrieve.</param>
		/// <param name="driverID">The driver id to filter out elements from other databases.</param>
		/// <param name="catalogFilter">The catalog filter, to retrieve schema elements from a specific catalog. If filter is empty, all catalogs are queries for elements</param>
		/// <param name="schemaFilter">The schema filter, to retrieve schema elements from a specific schema within a catalog. If filter is empty, all schemas within a catalog are queried for elements</param>
		/// <returns>
		/// Set with all renamed elements
		/// </returns>
		public HashSet<IDBRenameableElement> GetAllRenamedElementsFromMetaData(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter, string schemaFilter)
		{
		    return MetaData.GetAllRenamedElements(typeOfElementsToRetrieve, driverID, catalogFilter, schemaFilter);
		}


		/// <summary>
		/// Gets all changed elements in the project with the driver id specified. This method doesn't verify if the project has any metadata set, so call HasMetaData() first before calling this method.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">Type of the elements to retrieve.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogFilter">The catalog filter, to retrieve schema elements from a specific catalog. If filter is empty, all catalogs are queries for elements</param>
		/// <param name="schemaFilter">The schema filter, to retrieve schema elements from a specific schema within a catalog. If filter is empty, all schemas within a catalog are queried for elements</param>
		public HashSet<DBElementBase> GetAllChangedElementsFromMetaData(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter, string schemaFilter)
		{
		    return MetaData.GetAllChangedElements(typeOfElementsToRetrieve, driverID, catalogFilter, schemaFilter);
		}


		/// <summary>
		/// Gets all new elements in the project with the driver id specified. This method doesn't verify if the project has any metadata set, so call HasMetaData() first before calling this method.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">Type of the elements to retrieve.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogFilter">The catalog filter, to retrieve schema elements from a specific catalog. If filter is empty, all catalogs are queries for elements</param>
		/// <param name="schemaFilter">The schema filter, to retrieve schema elements from a specific schema within a catalog. If filter is empty, all schemas within a catalog are queried for elements</param>
		public HashSet<DBElementBase> GetAllNewElementsFromMetaData(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter, string schemaFilter)
		{
		    return MetaData.GetAllNewElements(typeOfElementsToRetrieve, driverID, catalogFilter, schemaFilter);
		}


		/// <summary>
		/// Gets all populated catalogs from meta data for the database with the id specified.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>Set with all populated catalog objects available in the meta data</returns>
		public HashSet<DBCatalog> GetAllPopulatedCatalogsFromMetaData(string driverID)
		{
		    return MetaData.GetAllPopulatedCatalogs(driverID);
		}


		/// <summary>
		/// Gets all elements in the project with the driver id specified which are marked for deletion. This method doesn't verify if the project has any metadata set, so call HasMetaData() first before calling this method.
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">Type of the elements to retrieve.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogFilter">The catalog filter, to retrieve schema elements from a specific catalog. If filter is empty, all catalogs are queries for elements</param>
		/// <param name="schemaFilter">The schema filter, to retrieve schema elements from a specific schema within a catalog. If filter is empty, all schemas within a catalog are queried for elements</param>
		/// <returns>Set with all the elements which are flagged for deletion</returns>
		public HashSet<DBElementBase> GetAllElementsMarkedForDeletionFromMetaData(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter, string schemaFilter)
		{
		    return MetaData.GetAllElementsMarkedForDeletion(typeOfElementsToRetrieve, driverID, catalogFilter, schemaFilter);
		}


		/// <summary>
		/// Gets all constraints to drop for update from meta data, based on the catalog and schema filter strings
		/// </summary>
		/// <param name="typeOfElementsToRetrieve">Type of the elements to retrieve.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogFilter">The catalog filter, to retrieve schema elements from a specific catalog. If filter is empty, all catalogs are queries for elements</param>
		/// <param name="schemaFilter">The schema filter, to retrieve schema elements from a specific schema within a catalog. If filter is empty, all schemas within a catalog are queried for elements</param>
		public HashSet<DBElementBase> GetAllConstraintsToDropForUpdateFromMetaData(DBElementType typeOfElementsToRetrieve, string driverID, string catalogFilter, string schemaFilter)
		{
		    return MetaData.GetAllConstraintsToDropForUpdateFromMetaData(typeOfElementsToRetrieve, driverID, catalogFilter, schemaFilter);
		}


		/// <summary>
		/// Checks if the DDL sql should be executed against the app. DB, because we're in DB first and there's elements which are marked new, 
		/// changed, flagged for deletion or renamed. 
		/// </summary>
		/// <returns>true if the DDL has to be executed against the app DB</returns>
		public bool CheckIfDDLSQLExportActionIsRequired()
		{
		    return MetaData.CheckIfDDLSQLExportActionIsRequired();
		}


		/// <summary>
		/// Checks if the DDL sql should be executed against the app. DB, because we're in DB first and there's elements which are marked new, 
		/// changed, flagged for deletion or renamed.  
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogsToProcess">The catalogs to process, because this project can have more than one catalog. If set to null, all
		/// the catalogs defined in the project are inspected, which is the default.</param>
		/// <returns>
		/// true if the DDL has to be executed against the app DB
		/// </returns>
		public bool CheckIfDDLSQLExportActionIsRequired(string driverID, List<DBCatalog> catalogsToProcess = null)
		{
		    return MetaData.CheckIfDDLSQLExportActionIsRequired(driverID, catalogsToProcess);
		}


		/// <summary>
		/// Checks if all metadata in this project is new, which is used to determine whether a creation script should be generated only, or a 
		/// synchronization script which would create a lot of empty INSERT statements.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogsToProcess">The catalogs to process, because this project can have more than one catalog. If set to null, all
		/// the catalogs defined in the project are inspected, which is the default.</param>
		/// <returns>
		/// true if all metadata for the database in this project is marked new
		/// </returns>
		public bool CheckIfAllMetaDataIsNew(string driverID, List<DBCatalog> catalogsToProcess = null)
		{
		    return MetaData.CheckIfAllMetaDataIsNew(driverID, catalogsToProcess);
		}


		/// <summary>
		/// Performs the post DDL sql export actions, like deleting all flagged for deletion elements.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="catalogsToProcess">The catalogs to process, because this project can have more than one catalog. If set to null, all
		/// the catalogs defined in the project are inspected, which is the default.</param>
		public void PerformPostDDLSQLExportActions(string driverID, List<DBCatalog> catalogsToProcess = null)
		{
			// The project is flagged as changed only when the post-export actions report they
			// altered the metadata; the context state is left either way.
			if(MetaData.PerformPostDDLSQLExportActions(driverID, catalogsToProcess))
			{
				IsChanged = true;
			}
			// Runs after the post actions so the feature hints no longer treat the metadata as
			// changed once the export is processed.
			FeatureHintManagerSingleton.GetInstance().LeaveCurrentContextSensitiveState(ContextSensitiveState.MetaDataChanged);
		}
		#endregion

		
		#region InheritanceRelated

		/// <summary>
		/// Determines if the entity is the root in a hierarchy, because it's a target per entity type hierarchy.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public bool IsHierarchyRoot(EntityDefinition entity)
		{
			return InheritanceHierarchies.IsHierarchyRoot(entity);
		}
		

		/// <summary>
		/// Determines whether the entity specified has a supertype.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>true if the entity has a supertype</returns>
		public bool IsSubType(EntityDefinition entity)
		{
			return InheritanceHierarchies.IsSubType(entity);
		}


		/// <summary>
		/// Determines whether the entity specified is part of a inheritance hierarchy graph as a subType or a supertype.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public bool IsInInheritanceHierarchy(EntityDefinition entity)
		{
			return InheritanceHierarchies.IsInInheritanceHierarchy(entity);
		}


		/// <summary>
		/// Gets the direct super type (supertype) for the entity specified. If entity is not a subtype, it returns null.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public EntityDefinition GetSupertypeForEntity(EntityDefinition entity)
		{
			// A null entity throws here instead of reaching the hierarchy lookup.
			ArgumentVerifier.CantBeNull(entity, "entity");
			return InheritanceHierarchies.GetSupertypeForEntity(entity);
		}
		#endregion
	}
}
