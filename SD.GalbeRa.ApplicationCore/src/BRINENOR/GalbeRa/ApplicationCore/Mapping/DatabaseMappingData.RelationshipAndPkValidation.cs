using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// This class contains all the mappings and entity relationship edge - relational database metadata element combinations.
	/// </summary>
	/// <remarks>Threadsafety: not safe for altering, safe for reading</remarks>
	public partial class DatabaseMappingData : ISerializableToXml
	{
		/// <summary>
		/// Validates the relationships and backing FKs, reports any errors and corrections required
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="dbDescription">Description of the database.</param>
		/// <returns>
		/// true if everything is ok, false otherwise
		/// </returns>
		private bool ValidateRelationshipsAndBackingFKs(Project containingProject, string dbDescription)
		{
			// build Dictionary for fast lookup of mappings.
			var entityMappings = _entityMappings.OfType<EntityMapping>().Where(m => (m.MappedTarget != null) &&
																					m.MappedTarget.ElementType ==
																					ProjectElementMapTargetElementType.Table)
				.ToMultiValueDictionary(m => m.MappedEntity);
			// Cleared only by errors. Warnings are reported but leave the result true.
			bool toReturn = true;
			bool relationshipsFollowFKCs = containingProject.Properties.RelationshipsFollowDBForeignKeyConstraints;

			// For each relationship edge in the project which is not model-only, retrieve the Dependency Data Driven Node Pairs
			// set, which is set if ths edge follows from an existing foreign key constraint in the FK-side table.
			// We will, for each relationship, check to see if the entities on either end of the relationship are mapped and if so, 
			// verify a foreign key constraint (and maybe backing unique constraint as well, for a 1:1 relationship) has been mapped. 
			// If that isn't the case, it's an error.
			// No change in mapping-only relationships is taken into account.
			foreach(var edge in containingProject.RetrieveNormalRelationshipEdgesToMetaDataElementsPairs(this.DriverID).Where(x => !x.Key.ModelOnly).ToList())	
			{
				// The edge is copied into a local so each correction lambda captures this
				// iteration's relationship and project, not a shared variable.
				var relationshipForClosure = edge.Key;
				var containingProjectForClosure = containingProject;
				var constraints = edge.Value;
				// retrieve the mappings for the edge. We'll first check the fk side, which has to be in this set now.
				EntityMapping fkSideMapping = entityMappings.GetValues(edge.Key.EntityFkSide, true).FirstOrDefault();
				if(fkSideMapping == null)
				{
					// not mapped, skip it
					continue;
				}

				// retrieve the pk side, if present
				EntityMapping pkSideMapping = entityMappings.GetValues(edge.Key.EntityPkSide, true).FirstOrDefault();
				if(pkSideMapping == null)
				{
					continue;
				}
				if(!(fkSideMapping.MappedTarget is DBTable) || !(pkSideMapping.MappedTarget is DBTable))
				{
					// not to a table
					continue;
				}
				// The casts cannot fail because both targets were checked to be DBTable just
				// above.
				DBTable targetTable = (DBTable)fkSideMapping.MappedTarget;
				DBTable pkSideTable = (DBTable)pkSideMapping.MappedTarget;
				List<CorrectableMessage> errorMessages = new List<CorrectableMessage>();
				// Tracks which of the gathered messages are errors, so only those get the extra
				// sync correction below.
				HashSet<CorrectableMessage> errorsWhichNeedSyncRelationalModelData = new HashSet<CorrectableMessage>();
				// A null pair means no foreign key constraint backs this edge. With a non-null
				// pair, Value2 holds the backing unique constraint, which only 1:1 relationships
				// need.
				if(constraints == null)
				{
					// no constraints: error message and correction.
					switch(targetTable.ContainingSchema.EffectiveSyncSource)
					{
						// For schemas synced from an external database, a missing constraint is
						// reported only as a warning and never makes the method return false.
						// Without the project setting it is not reported at all.
						case SyncSourceType.Database:
							// If the project setting RelationshipsFollowFKConstraints is true, and the target schema effective sync source is an external database, 
							// this is a warning, not an error.
							if(relationshipsFollowFKCs)
							{
								errorMessages.Add(new WarningMessage(fkSideMapping.MappedEntity.FullName.AsFormatted("{0} mapping"),
									"DZ0025", true, "For the database with driver '{0}', the relationship '{1}' has no backing foreign key constraint defined on the target FK side table '{2}'. "
									+ "This conflicts with the setting 'RelationshipsFollowDBForeignKeyConstraints' which is set to true and the containing schema is synced with an external database.",
									dbDescription, edge.Key.FullDescription, targetTable.FullNameWithCatalog));
							}
							break;
						// For manually maintained or unsynced schemas the relational model is
						// expected to be produced from the entity model, so a missing constraint
						// is an error and a sync is offered as a correction.
						case SyncSourceType.Model:
						case SyncSourceType.Mixed:
							toReturn = false;
							ErrorMessage message = new ErrorMessage(fkSideMapping.MappedEntity.FullName.AsFormatted("{0} mapping"), true,
								"For the database with driver '{0}', the relationship '{1}' has no backing foreign key constraint defined on the target FK side table '{2}'.",
								dbDescription, edge.Key.FullDescription, targetTable.FullNameWithCatalog);
							errorMessages.Add(message);
							errorsWhichNeedSyncRelationalModelData.Add(message);
							break;
					}
				}
				else
				{
					// yes constraints, check if this is a 1:1 relationship. If so, we'll check if the pair also contains a unique constraint, which we
					// need for these relationships.
					if((relationshipForClosure.RelationshipType == EntityRelationshipType.OneToOne) && 
						(!relationshipForClosure.FkFieldsFormPkOfFkSide) &&
						(constraints.Value2 == null))
					{
						// no unique constraint, that's an error.
						string errorMessage = "For the database with driver '{0}', the relationship '{1}' has no backing unique constraint defined on the target FK side table '{2}' for the FK fields, while the relationship is a 1:1 relationship.";
						switch(targetTable.ContainingSchema.EffectiveSyncSource)
						{
							// Unlike the missing-FK case, this warning is reported whatever the
							// value of RelationshipsFollowDBForeignKeyConstraints.
							case SyncSourceType.Database:
								// If the project setting RelationshipsFollowFKConstraints is true, and the target schema effective sync source is an external database, 
								// this is a warning, not an error.
								errorMessages.Add(new WarningMessage(fkSideMapping.MappedEntity.FullName.AsFormatted("{0} mapping"),
									"DZ0026", true, errorMessage, dbDescription, edge.Key.FullDescription, targetTable.FullNameWithCatalog));
								break;
							case SyncSourceType.Model:
							case SyncSourceType.Mixed:
								toReturn = false;
								ErrorMessage message = new ErrorMessage(fkSideMapping.MappedEntity.FullName.AsFormatted("{0} mapping"), true, errorMessage,
														dbDescription, edge.Key.FullDescription, targetTable.FullNameWithCatalog);
								errorMessages.Add(message);
								errorsWhichNeedSyncRelationalModelData.Add(message);
								break;
						}
					}
				}
				// report gathered errors/warnings
				foreach(var errorMessage in errorMessages)
				{
					// Corrections are numbered by priority: marking the relationship model-only
					// comes first, then removing it.
					errorMessage.AddCorrection("Mark relationship '{0}' as 'Model Only'.".AsFormatted(relationshipForClosure.FullDescription), 
												1, 
												() =>
												{
													relationshipForClosure.ModelOnly = true;
													return true;
												}, 
												CorrectionActionType.None);
					errorMessage.AddCorrection("Remove '{0}' from the project".AsFormatted(relationshipForClosure.FullDescription), 
												2, 
												() => 
												{ 
													containingProjectForClosure.RemoveRelationship(relationshipForClosure); 
													return true; 
												}, 
												CorrectionActionType.None);
					// Warnings come from externally synced schemas, where a sync from the entity
					// model is not offered, so only errors get this option.
					if(errorsWhichNeedSyncRelationalModelData.Contains(errorMessage))
					{
						errorMessage.AddCorrection("Open 'Sync Relational Model Data' to perform a Sync operation to synchronize the relational model data with the entity model.",
													3,
													() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(
														new SourceLocationData(SourceLocationDataType.SyncRelationalModelData)), CorrectionActionType.None);
					}
					MessageManagerSingleton.GetInstance().DispatchMessage(errorMessage);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Validates the pk field mappings, reports all identifying fields which aren't mapped onto fields which form the mapped pk in the target
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="dbDescription">Description of the database.</param>
		/// <returns>
		/// true if everything is ok, false otherwise
		/// </returns>
		private bool ValidatePkFieldMappings(Project containingProject, string dbDescription)
		{
			var entityMappings = _entityMappings.OfType<EntityMapping>().Where(m => (m.MappedTarget != null) &&
																					m.MappedTarget.ElementType ==
																					ProjectElementMapTargetElementType.Table)
				.ToList();

			bool identifyingFieldsFollowPKConstraints = containingProject.Properties.IdentifyingFieldsFollowDBPrimaryKeyConstraints;
			bool toReturn = true;
			foreach(EntityMapping entityMapping in entityMappings)
			{
				// TargetPerEntityHierarchy subtypes share the root's table, so their identifying
				// fields are checked through the root's mapping.
				if(entityMapping.MappedEntity.IsSubType && entityMapping.MappedEntity.InheritanceType==InheritanceHierarchyType.TargetPerEntityHierarchy)
				{
					// in this case it's the root mapping whose pk are reported, however e.g. in TPH these types 
					// don't have their own mappings. We keep this problem out of the mapping to keep the entity
					// mappings as clean as possible on subtypes.
					continue;
				}
				DBTable table = entityMapping.MappedTarget as DBTable;

				// if null, it's not a mapping for a table and there's nothing to do
				if(table == null)
				{
					// nothing to do, skip it.
					continue;
				}
				// get the fields which form the identifying fields (pk of type or top-level pk) of the entity and check if they're all mapped
				// in the target table and if they're in the pk
				List<DBTableField> pkFields = entityMapping.GetAllIdentifyingFieldMappings().Select(fm => fm.MappedTarget).OfType<DBTableField>().ToList();

				// An entity with no identifying fields mapped onto table fields produces no
				// message, even when the table has a primary key.
				if(pkFields.Any())
				{
					// check if this entity has any identifying fields. If not, there's no error here.
					switch(table.ContainingSchema.EffectiveSyncSource) 
					{
						// As with relationships, an external sync source yields at most a warning
						// and leaves the return value true. Without
						// IdentifyingFieldsFollowDBPrimaryKeyConstraints nothing is reported.
						case SyncSourceType.Database:
							// If the project setting IdentifyingFieldsFollowDBPrimaryKeyConstraints is true, and the target schema effective sync source is an external database, 
							// this is a warning, not an error.
							if(identifyingFieldsFollowPKConstraints)
							{
								// SetEqual ignores order. For example, identifying fields mapped
								// onto {A, B} match a primary key of {B, A}, but {A} or {A, B, C}
								// do not.
								if(!table.PrimaryKeyFields.SetEqual(pkFields))
								{
									EntityDefinition involvedEntity = entityMapping.MappedEntity;
									MessageManagerSingleton.GetInstance().DispatchMessage(
										new WarningMessage(
											entityMapping.MappedElement.FullName.AsFormatted("{0} mapping"),
											"DZ0024", true,
											"For the database with driver '{0}', the identifying fields of entity '{1}' are mapped onto fields which don't fully form the primary key of table '{2}'. "
											+ "This conflicts with the setting 'IdentifyingFieldsFollowDBPrimaryKeyConstraints' which is set to true and the containing schema is synced with an external database.",
											dbDescription, entityMapping.MappedElement.FullName, entityMapping.MappedTarget.FullNameWithCatalog).AddCorrection(
												"Open entity '{0}' in its editor and define the correct identifying fields.".AsFormatted(involvedEntity.FullName), 
												1, 
												() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(involvedEntity.CreateSourceLocationDataObject()), 
												CorrectionActionType.None)
									);
								}
							}
							break;
						case SyncSourceType.Model:
						case SyncSourceType.Mixed:
							if(!table.PrimaryKeyFields.SetEqual(pkFields))
							{
								toReturn = false;
								MessageManagerSingleton.GetInstance().DispatchMessage(
									new ErrorMessage(entityMapping.MappedElement.FullName.AsFormatted("{0} mapping"), true,
										"For the database with driver '{0}', the identifying fields of entity '{1}' are mapped onto fields which don't fully form the primary key of table '{2}'.",
											dbDescription, entityMapping.MappedElement.FullName, entityMapping.MappedTarget.FullNameWithCatalog).AddCorrection(
												"Open 'Sync Relational Model Data' to perform a Sync operation to synchronize the relational model data with the entity model.", 1,
												() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(
													new SourceLocationData(SourceLocationDataType.SyncRelationalModelData)), CorrectionActionType.None)
										);
							}
							break;
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Validates that some entity is not mapped onto a target element T. If so, other entities mapped onto target element T
		/// can't have their identifying field(s) mapped onto different target fields in T. Reports if not so.
		/// </summary>
		/// <param name="dbDescription">Description of the database.</param>
		/// <returns></returns>
		private bool ValidateMultipleEntitiesMappedOnSameTarget(string dbDescription)
		{
			bool toReturn = true;
			// Only entities outside an inheritance hierarchy are grouped, since hierarchy members
			// map onto shared targets by design. Only targets that are tables and have more than
			// one mapped entity are checked.
			foreach(var mappingsMappedOnTarget in _entityMappings.Cast<EntityMapping>().Where(em => (em.MappedTarget != null) && 
																									(em.MappedEntity.InheritanceType==InheritanceHierarchyType.None)) 
																								.ToMultiValueDictionary(em => em.MappedTarget).Where(kvp => kvp.Value.Count > 1 && kvp.Key.ElementType==ProjectElementMapTargetElementType.Table).ToList())
			{
				// The first mapping in each group is the reference the others are compared with.
				// Which one comes first depends on the order of _entityMappings.
				EntityMapping firstMapping = mappingsMappedOnTarget.Value.First();
				IEnumerable<IProjectElementFieldMapTargetElement> pkFieldsFirstMapping = firstMapping.GetAllIdentifyingFieldMappings().Select(m => m.MappedTarget);
				// check other entities: the identifying fields of those must be mapped onto the same target fields as the identifying fields
				// for the first mapping, otherwise it's an error.
				var entityMappingInfo = mappingsMappedOnTarget.Value.Where(m => (m != firstMapping) 
																				&& firstMapping.MappedEntity.IdentifyingFields.Any() 
																				&& m.MappedEntity.IdentifyingFields.Any()
																				&& !m.GetAllIdentifyingFieldMappings().Select(em=>em.MappedTarget).SetEqual(pkFieldsFirstMapping)).ToList();
				// On a mismatch every entity mapped onto the target is reported, including the
				// reference one, because it cannot be known which side is wrong.
				if(entityMappingInfo.Count > 0)
				{
					// error, report!
					foreach(var mappingElement in mappingsMappedOnTarget.Value)
					{
						var involvedEntity = mappingElement.MappedEntity;
						var involvedTarget = mappingElement.MappedTarget;
						var mapDetailsLocator = involvedEntity.CreateSourceLocationDataObject();
						// The Mappings hint makes the correction open the entity editor on its
						// mappings rather than its default view.
						mapDetailsLocator.EditorHint = SourceLocationEditorHintType.Mappings;
						MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(involvedEntity.FullName.AsFormatted("{0} mapping"), true,
								"For the database with driver '{0}', the entity '{1}' is mapped onto target '{2}' however at least one other entity mapped onto this same target has its identifying field(s) mapped onto different fields in the target. These other entities are reported as errors as well.",
								dbDescription, involvedEntity.FullName, involvedTarget.FullName).AddCorrection(
									"Open entity '{0}' in its editor and verify it has indeed the correct identifying field(s) mapped onto the right target fields, and correct the other entities mapped onto the same target as well".AsFormatted(involvedEntity.FullName), 1,
									() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(mapDetailsLocator), CorrectionActionType.None)
								);
					}
					// Set once per failing target, after all of its entities have been reported.
					toReturn = false;
				}
			}
			return toReturn;
		}
	}
}
