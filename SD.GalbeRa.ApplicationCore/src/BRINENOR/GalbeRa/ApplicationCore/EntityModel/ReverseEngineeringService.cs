using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.Graphs.Algorithms;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using CoreUtils=SD.GalbeRa.Core.CoreUtils;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Reverse engineering service to create model artifacts using an existing model build out of  DBCatalogs.
	/// </summary>
	public static class ReverseEngineeringService
	{
		/// <summary>
		/// Reverseengineers all 1:n/m:1 and 1:1 relationships for the entities to process. Creates <see cref="NormalRelationshipEdge"/> instances in the containingProject.EntityModel graph.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="targetedCatalogs">The db catalogs that are targeted. Used to discover relationships between tables for the entity process set list.</param>
		/// <param name="entitiesToProcess">The entities to process.</param>
		/// <param name="entitiesToProcessPerTarget">the set of entities per driver target.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="fksToIgnorePerGroup">The fks to ignore per entity group.</param>
		/// <param name="databaseSyncedOnly">Flag which indicates if only database synced targets are to be processed. If false, all targets are processed. (See IProjectElementMapTargetElement.DatabaseUsageType).</param>
		/// <param name="ucsToIgnore">The ucs to ignore, which is filled after this method.</param>
		/// <param name="newNavigatorsPerEntityDefinition">The dictionary with the set of newly defined property and element names of a given entitydefinition. Is filled with the new navigators of the entities. Is used for unloading created relationships so the instance mustn't be cleared after this method's return</param>
		/// <returns>
		/// list with normalrelationshipedges to add to the project
		/// </returns>
		internal static List<NormalRelationshipEdge> ReverseEngineerNormalRelationships(Project containingProject, IEnumerable<DBCatalog> targetedCatalogs, HashSet<EntityDefinition> entitiesToProcess, MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition> entitiesToProcessPerTarget, string driverID, MultiValueDictionary<string, DBForeignKeyConstraint> fksToIgnorePerGroup, bool databaseSyncedOnly, out HashSet<DBUniqueConstraint> ucsToIgnore, out MultiValueDictionary<EntityDefinition, string> newNavigatorsPerEntityDefinition)
		{
			newNavigatorsPerEntityDefinition = new MultiValueDictionary<EntityDefinition, string>();
			ucsToIgnore = new HashSet<DBUniqueConstraint>();

			// construct one graph out of the db catalog model graphs specified, so we can walk across the model.
			var dbModelGraph = new CatalogModelGraph();

			// gather all relationships between the entities to process, by examining the dbcatalog pk-fk relationships
			foreach(var dbCatalog in targetedCatalogs)
			{
				// Merge the graph into the existing model graph. 
				dbModelGraph.Add(dbCatalog.RetrieveRelationshipModel());
			}

			var entitiesPerTarget = containingProject.MappingData.GetAllMappedEntitiesPerTarget(driverID);
			var targetsForEntitiesToProcess = new HashSet<IProjectElementMapTargetElement>(entitiesToProcessPerTarget.Keys);
			var directedRelationships = new MultiValueDictionary<DBTable, NormalDBRelationshipEdge>();

			// From the dbModel, find the edges which connect tables for which there's a defined entity in the project's EntityModel graph
			// (so there is a mapping between table - entity)
			var edges = dbModelGraph.Edges.Where(edge =>
													// does the catalog path have an entity which is mapped to this target?
													entitiesPerTarget.ContainsKey(edge.StartVertex) && entitiesPerTarget.ContainsKey(edge.EndVertex) &&
													// check if the databaseSynced requirement are ok:
													(!databaseSyncedOnly || (edge.EndVertex.ContainingSchema.EffectiveSyncSource == SD.GalbeRa.Core.SyncSourceType.Database && edge.StartVertex.ContainingSchema.EffectiveSyncSource == SD.GalbeRa.Core.SyncSourceType.Database)) &&
													// check if the relationship is 1:n/m:1 or 1:1, otherwise we ignore it. 1:n/m:1 rels are used as a basis for m:n rels.
													(edge.RelationshipType == DBRelationshipType.OneToOne || edge.RelationshipType == DBRelationshipType.ManyToOne) &&
													// check if one of the tables belongs to an entity to process. If not, ignore this relationship: we're not dealing with that part of the db.
													(targetsForEntitiesToProcess.Contains(edge.EndVertex) || targetsForEntitiesToProcess.Contains(edge.StartVertex)))
									// we're sure that the edge is of type RelationshipEdge now.
									.Cast<NormalDBRelationshipEdge>();

			// create a directed graph for the topological sorter. This is later used to sort the tables so we can create
			// relationships in a topological sorted order.
			var directedGraph = new DirectedGraph<DBTable, DirectedEdge<DBTable>>(false);
			// Self-referencing tables stay out of the directed graph, so a table's edge to itself
			// can't form a cycle for the sorter. They are appended after the sorted tables
			// instead.
			var selfreferencingTables = new List<DBTable>();
			foreach(var edge in edges)
			{
				if(edge.StartVertex == edge.EndVertex)
				{
					// self referencing table. Places the table in the self referencing list manually, top make the
					// toposort algorithm happy.
					selfreferencingTables.Add(edge.StartVertex);
				}
				else
				{
					// add a new edge from the start of the relationship, to the end of the relationship. Both are under the condition
					// that they are in the mapping dictionary and are part of the entity process set.
					directedGraph.Add(new DirectedEdge<DBTable>(edge.StartVertex, edge.EndVertex));
				}
				// Every edge is keyed by its FK-side table, including self references, so the
				// later loop over tables finds each relationship exactly once.
				directedRelationships.Add(edge.StartVertex, edge);		// add to dict for later lookup
			}

			// now sort the tables.
			var tsort = new TopologicalSorter<DBTable, DirectedEdge<DBTable>>(directedGraph) {SeeCycleCreatingEdgesAsNonExistend = true};
			// Edges that would close a cycle are treated as absent, so cyclic FK chains still
			// sort. The relationships on those edges are still created, because they stay in
			// directedRelationships under their FK table.
			tsort.Sort();

			var dbDriver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
			bool fkIsUpdateRestricting = dbDriver.RdbmsFunctionalityAspects.Any(a => a == RdbmsFunctionalityAspect.UpdateRestrictingForeignKeys);
			bool fkIsDeleteRestricting = dbDriver.RdbmsFunctionalityAspects.Any(a => a == RdbmsFunctionalityAspect.DeleteRestrictingForeignKeys);
			var relationshipsToReturn = new List<NormalRelationshipEdge>();
			// Union drops duplicates. A self-referencing table that the sorter also returned is
			// therefore visited once, and a table with several self references isn't visited more
			// than once.
			foreach(var currentTable in tsort.SortResults.Union(selfreferencingTables))
			{
				// Tables that only occur on the PK side have no entry here and are skipped.
				var relationshipsForTable = directedRelationships.GetValue(currentTable);
				if(relationshipsForTable != null)
				{
					foreach(var relationship in relationshipsForTable)
					{
						// relationship is in the dbmodel graph from dbcatalog, now try to find the target entity definition on the current target relationship and add the relationship.
						// ignore the relationship if both entities are not found.
						var uc = relationship.FkConstraint.GetUniqueConstraintUsedByFk();
						// The unique constraint used by every FK in scope is recorded even when no
						// entity relationship results. ReverseEngineerUniqueConstraints then won't
						// add it as a separate unique constraint.
						ucsToIgnore.Add(uc);
						var relType = ApplicationUtils.ConvertDBRelationshipTypeToEntityRelationshipType(relationship.RelationshipType);
						var fkSideEntities = entitiesPerTarget.GetValue(relationship.StartVertex);
						var pkSideEntities = entitiesPerTarget.GetValue(relationship.EndVertex);
						// A table may be mapped by several entities, so every FK-side/PK-side
						// entity pair gets its own relationship.
						if((fkSideEntities != null) && (pkSideEntities != null))
						{
							bool fkSideSuppressed = false;
							bool pkSideSuppressed = false;

							// there might be more than one entity defined per target, so evaluate all combinations. We use the combination of two
							// entity definitions for one table.
							foreach(var fkSideEntity in fkSideEntities)
							{
								foreach(var pkSideEntity in pkSideEntities)
								{
									// A pair is used when at least one of its entities is in the
									// process set. This lets new entities relate to entities that
									// were mapped before.
									if(entitiesToProcess.Contains(fkSideEntity) || entitiesToProcess.Contains(pkSideEntity))
									{
										// We're not going to add an relationship to a subtypeentity of the TPH hierarchy type. This would create messed up
										// mappings because the identifying fields of the hierarchy aren't taken into account. 
										// For proper treating of relationships, it must at least detect if one end of the relationship is part of 
										// multiple tables, and therefore create multiple table mappings for this type.
										// That's huge work.
										if((!fkSideEntity.IsSubType || (fkSideEntity.InheritanceType != InheritanceHierarchyType.TargetPerEntityHierarchy)) &&
											(!pkSideEntity.IsSubType || (pkSideEntity.InheritanceType != InheritanceHierarchyType.TargetPerEntityHierarchy)))
										{
											// Check if the fk is not ignored because the fk table is part of the entity as self-mapped relationship. If so, the fk shouldn't be
											// added as a relationship from/to the entity, but included in the entity. IgnoreFKsAsRelationshipPerEntity contains the fks
											// which relate to that entity.
											if(!fksToIgnorePerGroup.ContainsValue(fkSideEntity.GroupName, relationship.FkConstraint) &&
												!fksToIgnorePerGroup.ContainsValue(pkSideEntity.GroupName, relationship.FkConstraint))
											{
												// Events on the FK-side entity stay suppressed for
												// the whole inner loop over PK-side entities. They
												// are switched back on only after that loop ends.
												// The flag keeps the suppression from being
												// re-applied for each pair.
												if(!fkSideSuppressed && containingProject.EntityModel.Contains(fkSideEntity))
												{
													fkSideSuppressed = true;
													fkSideEntity.SuppressEvents = true;
												}
												// The PK side is suppressed and restored per pair.
												// For a self reference both sides are the same
												// entity, so its events come back on right after
												// each pair.
												if(containingProject.EntityModel.Contains(pkSideEntity))
												{
													pkSideSuppressed = true;
													pkSideEntity.SuppressEvents = true;
												}
												// Navigator names start empty and are filled in by
												// ProduceUniqueNavigatorNames below, once the FK
												// fields are in place.
												var newRelationship = new NormalRelationshipEdge(fkSideEntity, pkSideEntity, relType, string.Empty, string.Empty, false);
												
												// first apply the mapping-based assignments of fk fields to pk fields
												AssignFkFieldsToPkFieldsBasedOnMapping(containingProject, newRelationship, relationship, driverID);
												// now create the missing fk fields
												var newFkFieldsPerPkField = newRelationship.EntityFkSide.AddForeignKeyFieldsForRelationship(newRelationship);
												// When the FK fields can't be mapped, no
												// relationship is returned. Any FK fields
												// AddForeignKeyFieldsForRelationship added to the
												// entity stay there.
												if(MapFKFieldsInEntity(containingProject, newRelationship, newFkFieldsPerPkField, relationship, driverID))
												{
													// if the fk fields form the pk of the fk side in a 1:1 relationship, the fk side is optional.
													if((relType == EntityRelationshipType.OneToOne) && newRelationship.FkFieldsFormPkOfFkSide)
													{
														// The optional flag goes on the end opposite the PK
														// side. When the FK fields are the FK side's own PK,
														// the FK-side row can be absent.
														if(newRelationship.StartEntityIsPkSide)
														{
															newRelationship.EndEntityIsOptional = true;
														}
														else
														{
															newRelationship.StartEntityIsOptional = true;
														}
													}

													// set rule actions for row updates and deletes, if the database supports this. This application knows from the
													// driver if FK is updaterestricting and deleterestricting. If it is, the rule when it is restricted should be set to No Action
													newRelationship.UpdateRuleAction = fkIsUpdateRestricting ? relationship.FkConstraint.UpdateRuleAction : SD.GalbeRa.Core.ForeignKeyRuleAction.NoAction;
													// A driver without restricting FKs gets NoAction for
													// both rules, whatever the catalog reports.
													newRelationship.DeleteRuleAction = fkIsDeleteRestricting ? relationship.FkConstraint.DeleteRuleAction : SD.GalbeRa.Core.ForeignKeyRuleAction.NoAction;

													// rel is mapped to tables to which we're interested in: add it to the return list.
													relationshipsToReturn.Add(newRelationship);

													// determine unique names for the relationship ends. Use the sided-pair strategy here
													newRelationship.ProduceUniqueNavigatorNames(newNavigatorsPerEntityDefinition.GetValues(fkSideEntity, true), newNavigatorsPerEntityDefinition.GetValues(pkSideEntity, true), containingProject);
													// Names are stored lowercased, so the uniqueness
													// check in later ProduceUniqueNavigatorNames calls
													// can't be defeated by case alone. The caller uses
													// this dictionary afterwards to unload these
													// navigators.
													newNavigatorsPerEntityDefinition.Add(fkSideEntity, newRelationship.StartEntityNavigator.ToLowerInvariant());
													newNavigatorsPerEntityDefinition.Add(pkSideEntity, newRelationship.EndEntityNavigator.ToLowerInvariant());
												}
												if(pkSideSuppressed)
												{
													pkSideEntity.SuppressEvents = false;
													pkSideSuppressed = false;
												}
											}
										}
									}
								}
								if(fkSideSuppressed)
								{
									fkSideEntity.SuppressEvents = false;
									fkSideSuppressed = false;
								}
							}
						}
					}
				}
			}
			return relationshipsToReturn;
		}
		

		/// <summary>
		/// Reverseengineers all m:n relationships after reverseengineering of normalrelationships (1:n,n:1 and 1:1)
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="createdRelationships">The relationships already created.</param>
		/// <param name="newNavigatorsPerEntityDefinition">The dictionary with the set of newly defined property and element names of a given entitydefinition. Is filled with the new navigators of the entities. Is used for unloading created relationships so the instance mustn't be cleared after this method's return</param>
		/// <returns>
		/// list with indirectrelationshipedges to add to the project
		/// </returns>
		internal static List<IndirectRelationshipEdge> ReverseEngineerIndirectRelationships(Project containingProject, IEnumerable<NormalRelationshipEdge> createdRelationships, MultiValueDictionary<EntityDefinition, string> newNavigatorsPerEntityDefinition)
		{
			var indirectRelationshipsToReturn = new List<IndirectRelationshipEdge>();
			// With the project setting off, this returns an empty list.
			if(containingProject.Properties.AutoAddManyToManyRelationships)
			{
				// Determine all many to many relationships from the current model graph, by finding the intermediate entities
				// next step is to determine the m:n relationships.
				var createdRelationshipSet = new HashSet<NormalRelationshipEdge>(createdRelationships);
				// Existing model edges are combined with the new ones, grouped by the entity on
				// the many side. Only groups with two or more relationships can make an m:n
				// through that intermediate entity.
				var entitiesWithPotentialMnRelationship = containingProject.EntityModel.Edges.Union(createdRelationshipSet).Where(e=>(e.RelationshipType == EntityRelationshipType.ManyToOne) || (e.RelationshipType == EntityRelationshipType.OneToMany)).Cast<NormalRelationshipEdge>().GroupBy(r => r.GetEntityOnManySide()).Where(g => g.Count()>1);
				foreach(var group in entitiesWithPotentialMnRelationship)
				{
					// group the relationships based on the Entity whose fk is used in the pair. The same group (set of relationships) form a m:n relationship though. 
					var potentialMnRelationships = group.ToList();

					for(int i = 0;i<potentialMnRelationships.Count;i++)
					{
						// Each unordered pair is taken once. For 3 relationships on one
						// intermediate entity that gives 3 m:n relationships: (0,1), (0,2) and
						// (1,2).
						for(int j = i+1;j<potentialMnRelationships.Count;j++)
						{
							// check if these relationships were created by this method. If so, create the m:n relationship
							if(createdRelationshipSet.Contains(potentialMnRelationships[i]) || createdRelationshipSet.Contains(potentialMnRelationships[j]))
							{
								var dbRelationshipSideOneSide = potentialMnRelationships[i].GetEntityOnOneSide();
								var dbRelationshipSideOtherSide = potentialMnRelationships[j].GetEntityOnOneSide();
								// The grouping guarantees the same many side, so a mismatch here
								// is an internal inconsistency.
								if(potentialMnRelationships[i].GetEntityOnManySide() != potentialMnRelationships[j].GetEntityOnManySide())
								{
									throw new InternalErrorException(System.Reflection.MethodInfo.GetCurrentMethod(), string.Format("the intermediate entity of both 1:n/m:1 relationships isn't the same!. Relationships: {0}, {1}", potentialMnRelationships[i].FullDescription, potentialMnRelationships[j].FullDescription));
								}
								// The two one-side entities become the ends of the m:n. If both
								// relationships point to the same entity, it relates to itself.
								var newRelationship = new IndirectRelationshipEdge(dbRelationshipSideOneSide, dbRelationshipSideOtherSide, new NormalRelationshipPair(potentialMnRelationships[i], potentialMnRelationships[j]), string.Empty, string.Empty);
								indirectRelationshipsToReturn.Add(newRelationship);

								// determine unique names for the relationship ends. Use the sided-pair strategy here
								newRelationship.ProduceUniqueNavigatorNames(newNavigatorsPerEntityDefinition.GetValues(dbRelationshipSideOneSide, true), newNavigatorsPerEntityDefinition.GetValues(dbRelationshipSideOtherSide, true), containingProject);
								newNavigatorsPerEntityDefinition.Add(dbRelationshipSideOneSide, newRelationship.StartEntityNavigator.ToLowerInvariant());
								newNavigatorsPerEntityDefinition.Add(dbRelationshipSideOtherSide, newRelationship.EndEntityNavigator.ToLowerInvariant());
							}
						}
					}
				}
			}
			return indirectRelationshipsToReturn;
		}

		
		/// <summary>
		/// Reverseengineers the unique constraints. Only unused unique constraints will be added. The unique constraints to ignore parameter
		/// is a set of UCs which should not be considered.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="entitiesToProcessPerTarget">The entities to process per target.</param>
		/// <param name="ucsToIgnore">The ucs to ignore.</param>
		/// <param name="driverID">The driver id.</param>
		internal static void ReverseEngineerUniqueConstraints(Project containingProject, MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition> entitiesToProcessPerTarget, HashSet<DBUniqueConstraint> ucsToIgnore, string driverID)
		{
			// Keys are catalog targets, meaning tables or views. Their unique constraints are
			// applied to every entity mapped on that target.
			foreach(var targetEntityDefinitions in entitiesToProcessPerTarget)
			{
				foreach(var entityDefinition in targetEntityDefinitions.Value)
				{
					var entityMapping = containingProject.MappingData.GetGroupableModelElementMapping(entityDefinition, driverID) as EntityMapping;
					if(entityMapping == null)
					{
						// this can only happen if the entitydefinition is in the list of e.g. FKsToIgnore. In that case the entity model element
						// and element mapping isn't created and we can therefore just skip it.
						continue;
					}
					// A null ucsToIgnore means nothing is ignored. Constraints that fail
					// CheckIfIsValid are left out.
					var ucsForEntity = targetEntityDefinitions.Key.UniqueConstraints.Where(u => ((ucsToIgnore == null) || (!ucsToIgnore.Contains(u))) && u.CheckIfIsValid());
					foreach(var unusedUniqueConstraint in ucsForEntity)
					{
						var matchingFields = entityMapping.GetAllMappedFieldsForGivenTargets(unusedUniqueConstraint.Fields);
						
						var uniqueConstraint = new UniqueConstraint(CoreUtils.MakeCLSCompliantName(unusedUniqueConstraint.ConstraintName, containingProject.Properties.MakeElementNamePascalCasing, containingProject.Properties.RemoveUnderscoresFromElementName));
						uniqueConstraint.SetAsNewContents(matchingFields.Select(w => w.ReferredField).Cast<IFieldElementCore>());
						// A constraint whose fields have no mapped entity fields would be empty,
						// so it isn't added.
						if(uniqueConstraint.Count > 0)
						{
							entityMapping.MappedEntity.UniqueConstraints.Add(uniqueConstraint);
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Maps the FK fields in entity. The fkfields are created and inserted into the fk side entity to the passed in relationship, if these fields aren't yet created.
		/// Assumption: The fk fields are created / retrieved by the caller with the AddForeignKeyFieldsForRelationship method.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="relationship">The relationship.</param>
		/// <param name="newFkFieldsPerPkField">The new fk fields per pk field dictionary</param>
		/// <param name="dbRelationship">The dbrelationship.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>true if the fk fields could be mapped, false otherwise</returns>
		private static bool MapFKFieldsInEntity(Project containingProject, NormalRelationshipEdge relationship, Dictionary<IIdentifyingField, FieldElement> newFkFieldsPerPkField, NormalDBRelationshipEdge dbRelationship, string driverID)
		{
			var pkSideMapping = containingProject.MappingData.GetGroupableModelElementMapping(relationship.EntityPkSide, driverID) as EntityMapping;
			var fkSideMapping = containingProject.MappingData.GetGroupableModelElementMapping(relationship.EntityFkSide, driverID) as EntityMapping;
			// Either entity not being mapped for this driver makes the caller drop the
			// relationship.
			if((pkSideMapping == null) || (fkSideMapping == null))
			{
				return false;
			}
			
			foreach(var pkField in relationship.EntityPkSide.IdentifyingFields)
			{
				var newFkField = newFkFieldsPerPkField.GetValue(pkField);
				// PK fields with no newly created FK field were already assigned from the mapping
				// in AssignFkFieldsToPkFieldsBasedOnMapping, so they are skipped.
				if(newFkField != null)
				{
					var pkFieldMapping = pkSideMapping.GetFieldMappingOfField(pkField);
					var pkFieldTarget = pkSideMapping.GetMappedTargetOfField(pkField);
					var fkConstraint = dbRelationship.FkConstraint;
					
					var fkTableTarget = fkConstraint.GetFkFieldRelatedToPkField(pkFieldTarget);
					// The FK constraint doesn't cover this PK column. The message is sent and the
					// relationship is abandoned; any fields already processed keep their changes.
					if(fkTableTarget == null)
					{
						MessageManagerSingleton.GetInstance().DispatchNormalMessage("ReverseEngineeringService", "The relationship '{0}' couldn't be created because the target field '{1}' of the identifying field '{2}' isn't part of the FK constraint '{3}' of FK table '{4}'", true, true, relationship.ToString(), pkFieldTarget.FullName, pkField.FullNameWithContainer, fkConstraint.ConstraintName, fkConstraint.AppliesToTable.FullName);
						return false;
					}
					
					if(containingProject.Properties.FkFieldsAreNamedAfterTargetField)
					{
						// toss the designated names to the wind
						var fkFieldName = CoreUtils.MakeCLSCompliantName(CoreUtils.StripName(fkTableTarget.FieldName, containingProject.Properties.EntityFieldNameStripPattern),
																			  containingProject.Properties.Abbreviations, true, containingProject.Properties.MakeElementNamePascalCasing,
																			  containingProject.Properties.RemoveUnderscoresFromElementName);
						// The name is made unique only when it differs from the one already given,
						// so the field doesn't collide with itself.
						if(fkFieldName!=newFkField.Name)
						{
							fkFieldName = CoreUtils.MakeUniqueName(new FieldNameValidator(relationship.EntityFkSide, containingProject), fkFieldName);
							newFkField.Name = fkFieldName;
						}
					}
					
					// Nullability and PK membership come from the FK column. These flags drive the
					// optional-side logic in the caller.
					newFkField.IsOptional = fkTableTarget.IsNullable;
					newFkField.IsPartOfIdentifyingFields = fkTableTarget.IsPrimaryKey;
					// The mapping is created only when missing, so a field that is already mapped
					// isn't mapped twice. It reuses the PK field's type converter so the value
					// types line up.
					if(fkSideMapping.GetFieldMappingOfMappableField(new MappableFieldWrapper(newFkField))==null)
					{
						fkSideMapping.CreateNewFieldMapping(newFkField, fkTableTarget, containingProject, pkFieldMapping.TypeConverterToUse);
					}
				}
			}
			return true;
		}

		
		/// <summary>
		/// Assigns the fk fields to pk fields based on the mappings present between the fks and pks. Marks the fk fields as optional if the pk fields
		/// map to nullable columns in the schema.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="relationship">The relationship.</param>
		/// <param name="dbRelationship">The dbrelationship.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <example>fk field 'EmployeeId' is mapped to column 'Employee.EmployeeId'. The Employee Entity model object is the pk entity (because the relationship has its PK column in it). EmployeeId is a PK field in the Employee entity,
		/// and as such it maps to  column 'Employee.EmployeeId' too. This method therefore will assign fk field 'EmployeeId' to the Employee.EmployeeId field in the Employee entity in the relationship, so together they form one relationship </example>
		private static void AssignFkFieldsToPkFieldsBasedOnMapping(Project containingProject, NormalRelationshipEdge relationship, NormalDBRelationshipEdge dbRelationship, string driverID)
		{
			var pkSideMapping = containingProject.MappingData.GetGroupableModelElementMapping(relationship.EntityPkSide, driverID) as EntityMapping;
			var fkSideMapping = containingProject.MappingData.GetGroupableModelElementMapping(relationship.EntityFkSide, driverID) as EntityMapping;
			if((pkSideMapping == null) || (fkSideMapping == null))
			{
				return;
			}

			// we can't use every PK Field, it has to be one of the pk fields!
			bool fkFieldsAreOptional = !relationship.EntityPkSide.IdentifyingFields.Any();
			foreach(var pkField in relationship.EntityPkSide.IdentifyingFields)
			{
				var pkFieldMapping = pkSideMapping.GetFieldMappingOfField(pkField);
				var pkFieldTarget = pkSideMapping.GetMappedTargetOfField(pkField);
				// the related fk in the relationship should be looked for in the schema, the pkEntity is self referencing (therefore the current
				// pkFieldTarget isn't the starting instance in GetFkFieldRelatedToPkField), so we have to use the fk constraint.
				var fkTableTarget = dbRelationship.FkConstraint.GetFkFieldRelatedToPkField(pkFieldTarget);

				// Now look in the fk entity for the field which is mapped to that schema fkTableTarget. 
				// Sort these fields to produce a deterministic set. Search the mapping for the mapping to the entity done repeatedly,
				// could be speeded up if needed
				var fkField = (FieldElement)(IMappableField)fkSideMapping.GetAllMappedFieldsForGivenTargets(new IProjectElementFieldMapTargetElement[] { fkTableTarget }).Select(mf=>mf.ReferredField).FirstOrDefault();
				// An unmapped PK field or FK column leaves that PK field unassigned.
				// MapFKFieldsInEntity later creates a field for it.
				if(fkField != null && pkFieldTarget!=null)
				{
					fkField.IsOptional = fkTableTarget.IsNullable;
					// One nullable FK column is enough to make the PK-side end optional.
					fkFieldsAreOptional |= fkTableTarget.IsNullable;
					fkField.IsPartOfIdentifyingFields = fkTableTarget.IsPrimaryKey;
					if(pkFieldMapping.TypeConverterToUse != null)
					{
						fkSideMapping.GetFieldMappingOfField(fkField).TypeConverterToUse = pkFieldMapping.TypeConverterToUse;
					}
					relationship.AssignFkFieldToPkField(pkField, fkField);
				}
			}

			// The optional flag is set on whichever end is the PK side. A nullable FK means the
			// related PK-side entity may be absent.
			if(relationship.StartEntityIsPkSide)
			{
				relationship.StartEntityIsOptional = fkFieldsAreOptional;
			}
			else
			{
				relationship.EndEntityIsOptional = fkFieldsAreOptional;
			}
		}
	}
}
