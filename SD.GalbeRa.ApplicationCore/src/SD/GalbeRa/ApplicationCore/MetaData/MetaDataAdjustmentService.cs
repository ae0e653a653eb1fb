using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.MetaData
{
	/// <summary>
	/// Class which synchronized the meta data in the project, based on the currently available mappings, diffs etc. It will perform two
	/// steps: 1) Remove orphaned target mapping elements; 2) synchronize the target meta data based on the current mapping state. 
	/// </summary>
	internal class MetaDataAdjustmentService
	{
		#region Class Member Declarations
		private Project _containingProject;
		#endregion


		/// <summary>
		/// CTor, containingProject is for synchronizing purposes and for discovering the mapping.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <exception cref="ArgumentNullException">Thrown when containingProject is null.</exception>
		internal MetaDataAdjustmentService(Project containingProject)
		{
			ArgumentVerifier.CantBeNull(containingProject, "containingProject");
			_containingProject = containingProject;
		}


		/// <summary>
		/// Performs the meta data adjustment.
		/// </summary>
		/// <returns>Log node containing the log of the operation.</returns>
		internal LogNode PerformMetaDataAdjustment()
		{
			DesignerEventController.OnMetaDataAdjustmentBeforeStart(_containingProject);

			LogNode resultNode = new LogNode("Results of Meta-data adjustment", LogNodeType.HeaderNode);

			// Step 1: remove orphaned target mappings
			if(!_containingProject.MappingData.CheckAndApplyActionForOrphanedMetaDataElements())
			{
				resultNode.Nodes.Add(Guid.NewGuid(), new LogNode("Orphaned relational model element cleanup reported one or more errors. Please consult the errors / warnings pane for details", LogNodeType.Error));
			}
			
			// Step 2: produce set identifying for target relations which have an incoming target FK.
			MultiValueDictionary<string, DBForeignKeyConstraint> modelBasedForeignKeyConstraints = new MultiValueDictionary<string, DBForeignKeyConstraint>();
			MultiValueDictionary<string, DBUniqueConstraint> modelBasedUniqueConstraints = new MultiValueDictionary<string, DBUniqueConstraint>();

			// PK flags are set first. Later steps build FK and unique constraints over table
			// fields, and those constraints may depend on which fields are PK fields in the
			// target.
			LogNode subNode = SetIsPkFieldFlagsOnTargetsOfIdentifyingFieldMappings();
			resultNode.Nodes.Add(Guid.NewGuid(), subNode);

			// Step 3: produce FK constraints for all inheritance edges
			subNode = ProduceFkConstraintsForInheritanceEdges(modelBasedForeignKeyConstraints);
			resultNode.Nodes.Add(Guid.NewGuid(), subNode);

			// Step 4: produce FK constraints for all normal relationships and Unique Constraints for 1:1 relations having no model only end.
			subNode = ProduceFkAndUcsForRelationships(modelBasedForeignKeyConstraints, modelBasedUniqueConstraints);
			resultNode.Nodes.Add(Guid.NewGuid(), subNode);

			// Step 5: produce unique constraints for all Unique Constraints in the model
			subNode = ProduceUniqueConstraintsForModelUcs(modelBasedUniqueConstraints);
			resultNode.Nodes.Add(Guid.NewGuid(), subNode);

			// Step 6: Set Identity flags and default sequences
			subNode = SetIdentityFlagsAndDefaultSequencesOnTargetsOfSequencedFieldMappings();
			resultNode.Nodes.Add(Guid.NewGuid(), subNode);

			// Step 7: Move all unvisited FK and UC constraints into the 'Marked for deletion' lists.
			MarkInvalidFkAndUniqueConstraintsForDeletion(modelBasedForeignKeyConstraints, modelBasedUniqueConstraints);

			// Step 8: Set default values on fields
			subNode = SetDefaultValuesOnTargetFields();
			resultNode.Nodes.Add(Guid.NewGuid(), subNode);

			DesignerEventController.OnMetaDataAdjustmentAfterFinish(_containingProject);

			return resultNode;
		}


		/// <summary>
		/// Moves all FK constraints and unique constraints not part of the given lists into the 'marked for deletion' lists
		/// </summary>
		/// <param name="modelBasedForeignKeyConstraints">The FK constraints based in the model for all tables.</param>
		/// <param name="modelBasedUniqueConstraints">The unique constraints based on the model for all tables.</param>
		private void MarkInvalidFkAndUniqueConstraintsForDeletion(MultiValueDictionary<string, DBForeignKeyConstraint> modelBasedForeignKeyConstraints,
																  MultiValueDictionary<string, DBUniqueConstraint> modelBasedUniqueConstraints)
		{
			// The list of FK constraints and UC constraints which are in the table, but not based on a model element or entity model object are moved into
			// the respective 'marked for deletion' lists. The validity of a constraint in the 'marked for deletion' lists is checked during save actions,
			// the FCoD option can decide to remove the constraint if the SMO support for that database allows that.
			foreach(string driverID in _containingProject.MappingData.GetAllDriverIDsWithMappingData())
			{
				// Only entity mappings whose target is a table are used. Mappings with a null
				// target, or a target of another element type, never take part in constraint
				// marking.
				HashSet<IProjectElementMapTargetElement> mappingTargetElements = new HashSet<IProjectElementMapTargetElement>(
																							_containingProject.MappingData.GetAllEntityMappings(driverID).Where(m => m.MappedTarget != null && m.MappedTarget.ElementType == ProjectElementMapTargetElementType.Table).Select(m => m.MappedTarget));
																			  
				// A driver with no table targets is skipped, so no constraint marking is requested
				// for it at all.
				if(mappingTargetElements.Count > 0)
				{
					_containingProject.MetaData.MarkInvalidFkAndUniqueConstraintsForDeletion(driverID, mappingTargetElements, modelBasedForeignKeyConstraints, modelBasedUniqueConstraints);
				}
			}
		}


		/// <summary>
		/// Produces the fk constraints for inheritance edges.
		/// </summary>
		/// <param name="modelBasedForeignKeyConstraints">The model based foreign key constraints.</param>
		/// <returns>LogNode containing the log of the operations performed on the meta data.</returns>
		private LogNode ProduceFkConstraintsForInheritanceEdges(MultiValueDictionary<string, DBForeignKeyConstraint> modelBasedForeignKeyConstraints)
		{
			LogNode node = new LogNode("Creating FK Constraints for inheritance relationships", LogNodeType.HeaderNode);
			// Unless the project property requires a backing FK for target-per-entity edges, this
			// step does nothing and logs only "No actions necessary".
			if(_containingProject.Properties.TargetPerEntityEdgesRequireBackingFkConstraint)
			{
				// Only edges with both ends in a target-per-entity hierarchy are kept. The list is
				// built once and reused for every driver.
				List<InheritanceEdge> tpeEdges = _containingProject.InheritanceHierarchies.Edges.Where(e => e.StartVertex.InheritanceType == InheritanceHierarchyType.TargetPerEntity && 
																										   e.EndVertex.InheritanceType == InheritanceHierarchyType.TargetPerEntity).ToList();
				foreach(string driverID in _containingProject.MappingData.GetAllDriverIDsWithMappingData())
				{
					DatabaseDriverConfiguration driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
					// A driver with no cached configuration is skipped without logging, because
					// its short name is needed for the header.
					if(driverConfig != null)
					{
						LogNode driverNode = new LogNode("Database: {0}".AsFormatted(driverConfig.ShortName), LogNodeType.HeaderNode);
						foreach(InheritanceEdge tpeEdge in tpeEdges)
						{
							List<LogNode> createFkNodes = ProduceFkConstraintsForInheritanceEdge(tpeEdge, modelBasedForeignKeyConstraints, driverID);
							driverNode.AddChildNodes(createFkNodes);
						}

						// A driver header is logged only when at least one action was recorded
						// under it, so databases where nothing happened stay out of the log.
						if(driverNode.Nodes.Count > 0)
						{
							node.Nodes.Add(Guid.NewGuid(), driverNode);
						}
					}
				}
			}

			// Every step ensures its header has at least one child. This way the result tree
			// always shows the step, even when nothing changed.
			if(node.Nodes.Count <= 0)
			{
				node.Nodes.Add(Guid.NewGuid(), new LogNode("No actions necessary", LogNodeType.Information));
			}
			return node;
		}


		/// <summary>
		/// Produces the fk constraints for the edge specified, if the edge references two entities in a target per entity hierarchy.
		/// </summary>
		/// <param name="edge">The edge.</param>
		/// <param name="modelBasedForeignKeyConstraints">The model based foreign key constraints.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>Log node containing the log of the operations performed on the meta data.</returns>
		private List<LogNode> ProduceFkConstraintsForInheritanceEdge(InheritanceEdge edge, MultiValueDictionary<string, DBForeignKeyConstraint> modelBasedForeignKeyConstraints, string driverID)
		{
			List<LogNode> logNodes = new List<LogNode>();
			List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>> fieldMappingsForEdge = _containingProject.MappingData.GetFieldPairsForInheritanceEdge(edge, driverID);
			// When no field pairs can be resolved for this edge under this driver, no FK is
			// attempted and an empty list is returned.
			if(fieldMappingsForEdge.Count <= 0)
			{
				return logNodes;
			}

			// produce FK constraint for subtype has relationship
			LogNode fkLogNode = _containingProject.MetaData.CreateFkConstraintForDatabase(driverID, fieldMappingsForEdge, modelBasedForeignKeyConstraints, 
																							false, _containingProject.Properties.DefaultRelationshipUpdateRuleAction, 
																							_containingProject.Properties.DefaultRelationshipDeleteRuleAction, true);
			// The create call may return null when it records nothing to log. Only non-null nodes
			// are kept.
			if(fkLogNode != null)
			{
				logNodes.Add(fkLogNode);
			}
			return logNodes;
		}


		/// <summary>
		/// Produces the FK and UC constraints for all relationships.
		/// </summary>
		/// <param name="modelBasedForeignKeyConstraints">The model based foreign key constraints.</param>
		/// <param name="modelBasedUniqueConstraints">The model based unique constraints.</param>
		/// <returns>LogNode containing the log of the operations performed on the meta data.</returns>
		private LogNode ProduceFkAndUcsForRelationships(MultiValueDictionary<string, DBForeignKeyConstraint> modelBasedForeignKeyConstraints,
														MultiValueDictionary<string, DBUniqueConstraint> modelBasedUniqueConstraints)
		{
			LogNode node = new LogNode("Creating FK Constraints and Unique Constraints for normal relationships", LogNodeType.HeaderNode);
			// The relationship list is materialized once, so every driver iterates the same set.
			List<NormalRelationshipEdge> normalRelationships = _containingProject.GetAllNormalRelationships().ToList();
			foreach(string driverID in _containingProject.MappingData.GetAllDriverIDsWithMappingData())
			{
				DatabaseDriverConfiguration driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
				if(driverConfig != null)
				{
					// produce FK constraints for all normal relationships
					LogNode driverNode = new LogNode("Database: {0}".AsFormatted(driverConfig.ShortName), LogNodeType.HeaderNode);
					foreach(NormalRelationshipEdge relationship in normalRelationships)
					{
						List<LogNode> createFkAndUcNodes = ProduceFkUcConstraintsForRelationship(relationship, modelBasedForeignKeyConstraints, modelBasedUniqueConstraints, driverID);
						driverNode.AddChildNodes(createFkAndUcNodes);
					}

					if(driverNode.Nodes.Count > 0)
					{
						node.Nodes.Add(Guid.NewGuid(), driverNode);
					}
				}
			}

			if(node.Nodes.Count <= 0)
			{
				node.Nodes.Add(Guid.NewGuid(), new LogNode("No actions necessary", LogNodeType.Information));
			}
			return node;
		}


		/// <summary>
		/// Produces the fk and uc constraints for the relationship specified.
		/// </summary>
		/// <param name="relationship">The relationship.</param>
		/// <param name="modelBasedForeignKeyConstraints">The model based foreign key constraints.</param>
		/// <param name="modelBasedUniqueConstraints">The model based unique constraints.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>LogNode containing the log of the operations performed on the meta data.</returns>
		private List<LogNode> ProduceFkUcConstraintsForRelationship(NormalRelationshipEdge relationship, 
																	MultiValueDictionary<string, DBForeignKeyConstraint> modelBasedForeignKeyConstraints, 
																	MultiValueDictionary<string, DBUniqueConstraint> modelBasedUniqueConstraints, 
																	string driverID)
		{
			List<LogNode> logNodes = new List<LogNode>();
			List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>> fieldPairs = _containingProject.MappingData.GetFieldPairsForNormalRelationship(relationship, driverID);
			// Relationships with no resolvable field pairs for this driver produce neither an FK
			// nor a UC.
			if(fieldPairs.Count <= 0)
			{
				return logNodes;
			}

			// produce FK constraint
			LogNode fkLogNode = _containingProject.MetaData.CreateFkConstraintForDatabase(driverID, fieldPairs, modelBasedForeignKeyConstraints, relationship.ModelOnly, 
																							relationship.UpdateRuleAction, relationship.DeleteRuleAction, false);
			if(fkLogNode != null)
			{
				logNodes.Add(fkLogNode);
			}
			if(relationship.RelationshipType == EntityRelationshipType.OneToOne)
			{
				// Produce a Unique Constraint, only if the relationship isn't model only. 
				// Unique Constraints are weird because the 1:1 side is still a Many to one side in a relational model. So there is no guarantee
				// that the related field of the 1:1 will be unique, in contrary with the PK field which always needs to be unique
				// The 1:1 relation can however be mapped to a unique constraint. The unique constraint is produced here for that reason.
				if((relationship.EntityFkSide.InheritanceType != InheritanceHierarchyType.TargetPerEntityHierarchy) ||
					(relationship.EntityFkSide.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy && relationship.EntityFkSide.IsHierarchyRoot))
				{
					// Inheritance hierarchies need special handling on the FK side as uc's can't be in hierarchy tables. When the FK side is in a
					// target per entity hierarchy, no UC is created. It's up to the developer to do this manually. This is a semi-feature: 
					// a 1:1 relationship to a TPE entity is by definition an error as the relation has to go via a PK field, not using an inheritance
					fkLogNode = _containingProject.MetaData.CreateUcConstraintForDatabase(driverID, fieldPairs.Select(p => p.Value1).ToList(), modelBasedUniqueConstraints, relationship.ModelOnly);
					// The variable named fkLogNode is reused here for the UC log entry.
					if(fkLogNode != null)
					{
						logNodes.Add(fkLogNode);
					}
				}
			}
			return logNodes;
		}


		/// <summary>
		/// Produces the unique constraints for model UCs
		/// </summary>
		/// <param name="modelBasedUniqueConstraints">The model based unique constraints.</param>
		/// <returns>LogNode containing the log of the operations performed on the meta data.</returns>
		private LogNode ProduceUniqueConstraintsForModelUcs(MultiValueDictionary<string, DBUniqueConstraint> modelBasedUniqueConstraints)
		{
			LogNode node = new LogNode("Creating Unique Constraints for model Unique Constraints", LogNodeType.HeaderNode);
			IEnumerable<string> driverIDs = _containingProject.MappingData.GetAllDriverIDsWithMappingData();
			// Obtain the Unique Constraints in the entity model. These are grouped by their owning entity for convenience.
			var uniqueConstraintsMap = _containingProject.EntityModel.ObtainUCsWithMappableFieldsPerEntity(true);

			foreach(string driverID in driverIDs)
			{
				DatabaseDriverConfiguration driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
				if(driverConfig != null)
				{
					// produce Unique Constraints for all model UCs in the entities
					LogNode driverNode = new LogNode("Database: {0}".AsFormatted(driverConfig.ShortName), LogNodeType.HeaderNode);
					foreach(var uniqueConstraintsMapEntry in uniqueConstraintsMap)
					{
						EntityDefinition entityDef = uniqueConstraintsMapEntry.Key;
						LogNode entityNode = new LogNode("Actions performed for entity '{0}'".AsFormatted(entityDef.FullName), LogNodeType.SubHeaderNode);

						GroupableModelElementMapping tableMapping = _containingProject.MappingData.GetGroupableModelElementMapping(entityDef, driverID);
						// Entities that are not mapped to a table under this driver are skipped,
						// and so is their entity log node.
						if((tableMapping != null) && (tableMapping.MappedTarget != null) && (tableMapping.MappedTarget.ElementType == ProjectElementMapTargetElementType.Table))
						{
							foreach(var ucMap in uniqueConstraintsMapEntry.Value)
							{
								var tableTargetFieldMap = tableMapping.GetMappableFieldTargetMappingPairs(ucMap.Value);
								List<IProjectElementFieldMapTargetElement> tableFields = tableTargetFieldMap.Values.ToList();
								// A model UC whose fields resolve to no target fields in this
								// table produces no constraint.
								if(tableFields.Any())
								{								
									// Model UCs are never model-only, so false is passed.
									LogNode logNode = _containingProject.MetaData.CreateUcConstraintForDatabase(driverID, tableFields, modelBasedUniqueConstraints, false);
									if(logNode != null)
									{
										entityNode.Nodes.Add(Guid.NewGuid(), logNode);
									}
								}
							}

							// The entity node is added only when it holds at least one action,
							// which keeps empty entity headers out of the log.
							if(entityNode.Nodes.Count > 0)
							{
								driverNode.Nodes.Add(Guid.NewGuid(), entityNode);
							}
						}
					}

					if(driverNode.Nodes.Count > 0)
					{
						node.Nodes.Add(Guid.NewGuid(), driverNode);
					}
				}
			}

			if(node.Nodes.Count <= 0)
			{
				node.Nodes.Add(Guid.NewGuid(), new LogNode("No actions necessary", LogNodeType.Information));
			}
			return node;
		}


		/// <summary>
		/// Sets the identity flags and the default sequences on all fields in all targets in all databases.
		/// </summary>
		/// <returns>LogNode containing the log of the operations performed on the meta data.</returns>
		private LogNode SetIdentityFlagsAndDefaultSequencesOnTargetsOfSequencedFieldMappings()
		{
			LogNode node = new LogNode("Setting Identity flags on table fields mapped by sequenced entity fields", LogNodeType.HeaderNode);
			foreach(string driverID in _containingProject.MappingData.GetAllDriverIDsWithMappingData())
			{
				// The driver instance is needed to query its system sequences and its
				// functionality aspects. Without a cached instance the driver is skipped silently.
				DBDriverBase driverInstance = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
				if(driverInstance == null)
				{
					continue;
				}
				DatabaseDriverConfiguration driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
				if(driverConfig == null)
				{
					continue;
				}
				LogNode driverNode = new LogNode("Database: {0}".AsFormatted(driverConfig.ShortName), LogNodeType.HeaderNode);
				List<DBSequence> systemSequences = driverInstance.GetAllSystemSequences();
				bool databaseSupportsDefaultSequences = driverInstance.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsSequenceAsDefault);
				// Work happens only when the database can use a sequence as a column default, or
				// when it exposes system sequences. A database with neither gets no identity
				// changes from this step.
				if(databaseSupportsDefaultSequences || (systemSequences.Count > 0))
				{
					// set identity in the targets, and the default sequence if supported by the database
					// first gather the target tables, which are all targets of entity declarations
					List<EntityMapping> allTableMappings = _containingProject.MappingData.GetAllEntityMappings(driverID).Where(em => (em.MappedTarget != null) && (em.MappedTarget.ElementType == ProjectElementMapTargetElementType.Table)).ToList();
					// then gather the fields FROM the mapping. We obtain them from the mapping so we can have several fields which map to the same target. 
					// These will be noted per table, which is what the new dictionary is for: the mappings per table: in 1 table another field can be set with
					// identity based on not being identity in another table.
					MultiValueDictionary<DBTable, DBTableField> identitySequenceMap = new MultiValueDictionary<DBTable, DBTableField>();
					foreach(EntityMapping entityMapping in allTableMappings)
					{
						DBTable table = entityMapping.MappedTarget as DBTable;
						if(table != null)
						{
							// When default sequences are unsupported, only mappings whose sequence
							// is one of the driver's system sequences are kept. Mappings with a
							// null target are dropped as well.
							var mappingsWithSequence = entityMapping.GetAllFieldMappingsWhichContainASequence().Where(fm => databaseSupportsDefaultSequences ||
																																 systemSequences.Contains(fm.SequenceToUse)).Where(fm => fm.MappedTarget != null);
							foreach(FieldMapping sequenceFieldMapping in mappingsWithSequence)
							{
								// sequence mapping -> setting of identity to table field
								DBTableField tableField = sequenceFieldMapping.MappedTarget as DBTableField;
								if(tableField != null)
								{
									// An existing default sequence is never overwritten. Only
									// fields with no default sequence get the mapped one.
									if(databaseSupportsDefaultSequences && (tableField.DefaultSequence == null))
									{
										tableField.DefaultSequence = sequenceFieldMapping.SequenceToUse;
										driverNode.Nodes.Add(Guid.NewGuid(), new LogNode("Table Field '{0}' now has '{1}' set as its default sequence.".AsFormatted(sequenceFieldMapping.MappedTarget.FullName, sequenceFieldMapping.SequenceToUse.FullNameWithCatalog), LogNodeType.ActionNode));
									}
									// add table field for this table mapping
									identitySequenceMap.Add(table, tableField);
								}
							}
						}
					}
					// The second pass runs over all table mappings, including tables with no
					// sequenced fields. Those get an empty list, so the metadata call can work out
					// identity for every table, not only the ones that gained fields.
					foreach(EntityMapping entityMapping in allTableMappings)
					{
						DBTable table = entityMapping.MappedTarget as DBTable;
						if(table == null)
						{
							continue;
						}
						// Passing true to GetValues appears to yield an empty set when the table
						// has no entry. ToList then hands over an empty list.
						LogNode partialNode = _containingProject.MetaData.SetIdentityFieldsInTargetForDatabase(driverID, identitySequenceMap.GetValues(table, true).ToList(), table);
						if(partialNode != null)
						{
							driverNode.Nodes.Add(Guid.NewGuid(), partialNode);
						}
					}
					if(driverNode.Nodes.Count > 0)
					{
						node.Nodes.Add(Guid.NewGuid(), driverNode);
					}
				}
			}
			if(node.Nodes.Count <= 0)
			{
				node.Nodes.Add(Guid.NewGuid(), new LogNode("No actions necessary", LogNodeType.Information));
			}
			return node;
		}


		/// <summary>
		/// Sets the default values on fields in targets.
		/// </summary>
		/// <returns>LogNode containing the log of the operations performed on the meta data.</returns>
		private LogNode SetDefaultValuesOnTargetFields()
		{
			LogNode node = new LogNode("Setting default values on table fields", LogNodeType.HeaderNode);
			IEnumerable<string> driverIDs = _containingProject.MappingData.GetAllDriverIDsWithMappingData();
			// first gather the type shortcuts in use.
			HashSet<IFieldType> customTypeShortcuts = new HashSet<IFieldType>(_containingProject.TypeShortcuts.Where(tcs => !tcs.IsSystemTypeShortcut));

			// Default values are logged directly under the step header, with no per-database
			// header node, unlike the other steps.
			foreach(string driverID in driverIDs)
			{
				var tableEntityMappingsForDriver = _containingProject.MappingData.GetAllEntityMappings(driverID).Where(em => (em.MappedTarget != null) && (em.MappedTarget.ElementType == ProjectElementMapTargetElementType.Table));
				// for all entity mappings, check which field mappings map to fields using a mapping. For those mapping pairs, set the defaults.
				foreach(EntityMapping entityMapping in tableEntityMappingsForDriver)
				{
					if((entityMapping.MappedEntity != null) && (entityMapping.MappedTarget != null))
					{
						var mappingsWhichUseTypeShortcut = entityMapping.FieldMappings.Where(fm => customTypeShortcuts.Contains(fm.MappedFieldInstance.FieldType));
						List<Pair<IProjectElementFieldMapTargetElement, TypeShortcutDefaults>> targetTypeShortcutDefaultsPairs = new List<Pair<IProjectElementFieldMapTargetElement, TypeShortcutDefaults>>();
						foreach(var fieldMapping in mappingsWhichUseTypeShortcut)
						{
							TypeShortcut shortcut = fieldMapping.MappedFieldInstance.FieldType as TypeShortcut;
							// The type is checked again as a TypeShortcut, because the earlier
							// filter works on IFieldType. Field mappings with a null target are
							// skipped.
							if((fieldMapping.MappedTarget != null) && (shortcut != null) && customTypeShortcuts.Contains(shortcut))
							{
								// The defaults are resolved per driver, so the same shortcut can
								// give a different default value in each database.
								targetTypeShortcutDefaultsPairs.Add(new Pair<IProjectElementFieldMapTargetElement, TypeShortcutDefaults>(fieldMapping.MappedTarget, shortcut.GetDefaultsForDriverID(driverID)));
							}
						}
						// The metadata call happens only when at least one field in this entity's
						// table has shortcut defaults to apply.
						if(targetTypeShortcutDefaultsPairs.Any())
						{
							List<LogNode> setDefaultsLogNodes = _containingProject.MetaData.SetDefaultValuesOnFieldsInTargetForDatabase(driverID, targetTypeShortcutDefaultsPairs, entityMapping.MappedTarget);
							node.AddChildNodes(setDefaultsLogNodes);
						}
					}
				}
			}
			if(node.Nodes.Count <= 0)
			{
				node.Nodes.Add(Guid.NewGuid(), new LogNode("No actions necessary", LogNodeType.Information));
			}
			return node;
		}



		
		/// <summary>
		/// produces the Is PK flag settings for all targets of mappings to fields which are identifying of the containing entity
		/// </summary>
		/// <returns>LogNode containing the log of the operations performed on the meta data.</returns>
		private LogNode SetIsPkFieldFlagsOnTargetsOfIdentifyingFieldMappings()
		{
			LogNode node = new LogNode("Results of syncing PK fields", LogNodeType.HeaderNode);

			foreach(string driverID in _containingProject.MappingData.GetAllDriverIDsWithMappingData())
			{
				DatabaseDriverConfiguration driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
				if(driverConfig != null)
				{
					LogNode driverNode = new LogNode("Database: {0}".AsFormatted(driverConfig.ShortName), LogNodeType.HeaderNode);
					var tableEntityMappingsForDriver = _containingProject.MappingData.GetAllEntityMappings(driverID).Where(em => (em.MappedTarget != null) && (em.MappedTarget.ElementType == ProjectElementMapTargetElementType.Table));

					foreach(EntityMapping entityMapping in tableEntityMappingsForDriver)
					{
						// Mappings without an entity are skipped, since their identifying fields
						// cannot be determined.
						if(entityMapping.MappedEntity == null)
						{
							continue;
						}
						// In a target-per-entity hierarchy, only the sub-hierarchy root sets PK
						// fields on its table. Subtypes are skipped.
						if((entityMapping.MappedEntity.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy) &&
							(_containingProject.GetSubHierarchyRootForEntity(entityMapping.MappedEntity) != entityMapping.MappedEntity))
						{
							// skip hierarchy subtypes: they don't map pk fields. 
							continue;
						}
						// Only targets that are table fields are passed. Identifying fields mapped
						// to other target kinds are filtered out by OfType.
						IEnumerable<FieldMapping> fieldMappings = entityMapping.GetAllIdentifyingFieldMappings(false);
						LogNode newLogNode = _containingProject.MetaData.SetPkFieldsInTargetForDatabase(driverID, 
																										fieldMappings.Select(fm => fm.MappedTarget).OfType<DBTableField>().ToList(),
																										entityMapping.MappedTarget);
						if(newLogNode != null)
						{
							driverNode.Nodes.Add(Guid.NewGuid(), newLogNode);
						}
					}

					if(driverNode.Nodes.Count > 0)
					{
						node.Nodes.Add(Guid.NewGuid(), driverNode);
					}
				}
			}
			if(node.Nodes.Count <= 0)
			{
				node.Nodes.Add(Guid.NewGuid(), new LogNode("No actions necessary", LogNodeType.Information));
			}
			return node;
		}
	}
}
