using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Service class which analyzes data in the element model of the given project and provides messages / feedback 
	/// to allow an entity model author to apply quality control on the elements in the entity model.
	/// </summary>
	public class EntityModelDataAnalysisService
	{
		#region Class member definitions
		private ProjectClasses.Project _containingProject;
		#endregion

		/// <summary>CTor</summary>
		public EntityModelDataAnalysisService(Project containingProject)
		{
			// verify the constructor params. We assume that the project is an actual project, not an anonymous instance.
			ArgumentVerifier.CantBeNull(containingProject, "containingProject");
			_containingProject = containingProject;
		}


		/// <summary>
		/// Performs analysis on the project passed into the ctor.
		/// </summary>
		public bool PerformAnalysis()
		{
			bool success = true;
			// Messages from an earlier run carry the same tag, so clearing them first keeps
			// repeated analyses from piling up duplicate warnings.
			MessageManagerSingleton.GetInstance().ClearCorrectableMessages("EntityModelDataAnalysis");
			// do analysis here.
			success &= ReportNotUtilizedInheritanceHierarchies();
			// Each check is chained with &= so every report still runs even after an earlier one
			// returns false; the overall result is false if any check failed.
			success &= ReportFkFieldSharingAmongRelationships();
			success &= ReportDuplicateRelationships();
			success &= ReportValueTypeUsageOpportunities();
			success &= ReportUCsCoveringIdentifyingFields();
			return success;
		}


		/// <summary>
		/// Reports UCs which are the same set as the set of identifying fields.
		/// </summary>
		/// <returns></returns>
		private bool ReportUCsCoveringIdentifyingFields()
		{
			// Entities without unique constraints are filtered out up front. The list is
			// materialized before iterating, so the project's entity set is read once, before any
			// message is dispatched.
			foreach(EntityDefinition entity in _containingProject.GetAllEntities().ToList().Where(entity => entity.UniqueConstraints.Any()))
			{
				foreach(UniqueConstraint uc in entity.UniqueConstraints)
				{
					// A constraint is only flagged when its field set equals the identifying
					// fields exactly. A constraint over a subset or superset of them is never
					// reported.
					if(entity.IdentifyingFields.SetEqual(uc))
					{
						// Copies are taken so each correction lambda removes its own constraint
						// from its own entity when the user applies it later.
						EntityDefinition entityForClosure = entity;
						UniqueConstraint ucForClosure = uc;
						// possibly redundant UC
						CorrectableMessage msg = new WarningMessage("Entity Model Data Analysis", "DZ0042", true,
							"The Unique Constraint '{0}' in the entity '{1}' is redundant, as it is identical to the set of Identifying Fields of the entity.", uc.Name,
																	entity.FullName)
											.AddCorrection(string.Format("Remove Unique Constraint '{0}' from entity '{1}'.", uc.Name, entity.FullName), 1,
														   ()=>entityForClosure.UniqueConstraints.Remove(ucForClosure), CorrectionActionType.None);
						msg.AddTag("EntityModelDataAnalysis");
						MessageManagerSingleton.GetInstance().DispatchMessage(msg);
					}
				}
			}
			return true;
		}


		/// <summary>
		/// Analyzes the project's entities and value types, and reports the opportunities which exist to introduce value types to re-factor  into.
		/// </summary>
		/// <returns></returns>
		private bool ReportValueTypeUsageOpportunities()
		{
			// When groups become separate projects, a value type can only be offered to entities
			// of the same group, so matching is done per group name.
			if(_containingProject.Properties.GroupUsage == GroupUsageType.AsSeparateProjects)
			{
				// entities & value types should be in the same group, not split over different projects. Find the entity candidates in the same group as 
				// the value type
				List<IGrouping<string, ValueTypeDefinition>> valueTypesInGroups = _containingProject.ValueTypes.ToListSafe()
					.Where(vt => vt.Fields.Count > 1).GroupBy(vt => vt.GroupName).ToList();
				// now group the groups with value types regarding their groupname.
				Dictionary<string, IGrouping<string, EntityDefinition>> mappedEntityGroups = _containingProject.GetAllEntities().GroupBy(e => e.GroupName).ToDictionary(g => g.Key);
				foreach(IGrouping<string, ValueTypeDefinition> group in valueTypesInGroups)
				{
					// A group holding value types but no entities has nothing to refactor and is
					// skipped.
					IGrouping<string, EntityDefinition> entityGroup = mappedEntityGroups.GetValue(group.Key);
					if(entityGroup == null || !entityGroup.Any())
					{
						continue;
					}
					AnalyzeValueTypeOpportunities(group.ToList(), entityGroup.ToList());
				}
			}
			else
			{
				// all entities/value types are in the same project/group. We can safely apply regular analysis.
				List<ValueTypeDefinition> valueTypes = _containingProject.ValueTypes.ToListSafe().Where(vt => vt.Fields.Count > 1).ToList();
				List<EntityDefinition> entities = _containingProject.GetAllEntities().ToList();
				AnalyzeValueTypeOpportunities(valueTypes, entities);
			}

			return true;
		}
		

		/// <summary>
		/// Analyzes the opportunity to introduce value types in the entities specified.
		/// </summary>
		/// <param name="valueTypesToExamine">Value types to analyze to see if extracting the fields in an entity could be replaced with a value type match</param>
		/// <param name="entitiesToExamine">entities to analyze for the creation of extraction of fields into a value type. </param>
		/// <returns>true if analysis could be performed, false otherwise</returns>
		private bool AnalyzeValueTypeOpportunities(List<ValueTypeDefinition> valueTypesToExamine, List<EntityDefinition> entitiesToExamine)
		{
			// An empty list on either side yields no message at all and still counts as success.
			if(valueTypesToExamine.Count <= 0 || entitiesToExamine.Count <= 0)
			{
				// not a problem to be detected 
				return true;
			}
			foreach(ValueTypeDefinition vt in valueTypesToExamine)
			{
				var msg = new InformationMessage("Entity Model Data Analysis", true, "The value type definition '{0}' can be used in one or more entities. Expand this message for options", vt.FullName);
				msg.AddTag("EntityModelDataAnalysis");
				// Names are lowered with the invariant culture so that, for example, "Street" in
				// the value type matches "street" in an entity.
				HashSet<string> valueTypeFieldNames = new HashSet<string>(vt.Fields.Select(f => f.Name.ToLowerInvariant()));
				int correctionIndex = 1;
				foreach(EntityDefinition e in entitiesToExamine)
				{
					// An entity is a candidate only if every value type field name appears among
					// its non-FK, non-identifying fields. For a value type with 3 fields, the
					// intersection must also count 3.
					if(e.Fields.Where(f=>!f.IsForeignKeyField && !f.IsPartOfIdentifyingFields).Select(f=>f.Name.ToLowerInvariant()).ToList().Intersect(valueTypeFieldNames).Count() == valueTypeFieldNames.Count)
					{
						// match, we have to examine the fields of e and determine at what fields match the field names in VT.
						List<FieldElement> entityFields = e.Fields.Where(f => valueTypeFieldNames.Contains(f.Name.ToLowerInvariant())).ToList();
						// The name match alone is not enough; the project must also report this
						// value type as matching the actual entity fields.
						if(_containingProject.GetAllMatchingValueTypes(entityFields).Contains(vt))
						{
							// do it.
							var valueTypeForClosure = vt;
							var entityForClosure = e;
							msg.AddCorrection(string.Format("Refactor the fields '{0}' in the entity '{1}' so they're replaced with one field of type '{2}'.",
															string.Join(", ", entityFields.Select(f => f.Name).ToArray()), e.FullName, vt.FullName),
											  correctionIndex,
											  () =>
											  MessageManagerSingleton.GetInstance()
														.RaiseGoLocationRequested(
															new MessageReporting.SourceLocationDataClasses.ValueTypeRefactoringSourceLocationData(valueTypeForClosure,
																																  entityForClosure, entityFields)),
											  CorrectionActionType.Execute);
							// Corrections within one message are numbered 1, 2, 3… in entity
							// order.
							correctionIndex++;
						}
					}
				}
				// Each value type builds its message up front, but it is only dispatched when at
				// least one entity produced a correction.
				if(msg.Corrections.Any())
				{
					// there's work to be done
					MessageManagerSingleton.GetInstance().DispatchMessage(msg);
				}
			}
			return true;
		}


		/// <summary>
		/// Reports duplicate relationship (that's identical) in the same direction.
		/// </summary>
		/// <returns>true on success, false otherwise</returns>
		private bool ReportDuplicateRelationships()
		{
			// build a list of all relationship edges. 
			List<NormalRelationshipEdge> allNormalEdges = _containingProject.GetAllNormalRelationships().ToList();
			// Recursive relationships are not excluded here. Every normal relationship is keyed
			// below, and an empty project simply reports nothing.
			if(allNormalEdges.Count <= 0)
			{
				return true;
			}
			// find the duplicates now. We can skip the recursive relationships as they're always unique.
			Dictionary<string, NormalRelationshipEdge> dictionary = new Dictionary<string, NormalRelationshipEdge>();
			foreach(NormalRelationshipEdge edge in allNormalEdges)
			{
				// The key combines both entity names with the field lists on each side, so two
				// edges count as duplicates only when all four parts match, for example
				// "A-B(X-Y)".
				string fullDescription = string.Format("{0}-{1}({2}-{3})", edge.EntityFkSide.FullName, edge.EntityPkSide.FullName,
													   edge.GetFkFieldsAsStringFromFkSide(true), edge.GetPkFieldsAsStringFromPkSide(true));
				NormalRelationshipEdge relationshipEntry = dictionary.GetValue(fullDescription);
				if(relationshipEntry == null)
				{
					// The first edge seen for a key is kept as the original. Every later edge with
					// the same key is reported as its duplicate.
					dictionary[fullDescription] = edge;
				}
				else
				{
					// found a duplicate, report
					NormalRelationshipEdge relationshipForClosure = edge;
					CorrectableMessage msg = new WarningMessage("Entity Model Data Analysis", "DZ0041", true,
																"The relationship '{0}' is a duplicate of the relationship '{1}' and be safely removed.", edge, relationshipEntry)
											.AddCorrection(string.Format("Remove '{0}' from the project", relationshipForClosure.FullDescription), 1,
														   () =>
															{
																// The removal only happens when the user runs the
																// correction, which removes the later edge and
																// leaves the first one in place.
																_containingProject.RemoveRelationship(relationshipForClosure);
																return true;
															}, CorrectionActionType.None);
					msg.AddTag("EntityModelDataAnalysis");
					MessageManagerSingleton.GetInstance().DispatchMessage(msg);
				}
			}
			return true;
		}


		/// <summary>
		/// Reports shared FK fields among relationships.
		/// </summary>
		/// <returns>true on success, false otherwise</returns>
		private bool ReportFkFieldSharingAmongRelationships()
		{
			// build a list of all relationship edges. 
			List<NormalRelationshipEdge> allNormalEdges = _containingProject.GetAllNormalRelationships().ToList();
			// An empty project reports nothing and counts as success.
			if(allNormalEdges.Count <= 0)
			{
				return true;
			}
			// check shared source of truth for FK fields. So for each FK field, find relations.
			MultiValueDictionary<IFieldElementCore, NormalRelationshipEdge> fkFieldUsingRelationship = new MultiValueDictionary<IFieldElementCore, NormalRelationshipEdge>();
			foreach(NormalRelationshipEdge edge in allNormalEdges)
			{
				// validate on the FK side fields, the other side isn't important.
				foreach(FieldElement fkField in edge.GetFkFieldsFromFkSide().Where(f => f != null))
				{
					fkFieldUsingRelationship.Add(fkField, edge);
				}
			}
			// now find fields in more than one relationship.
			foreach(var kvp in fkFieldUsingRelationship.Where(kvp => kvp.Value.Count > 1))
			{
				// The message names the first two relationships and summarizes the rest. For 4
				// relationships, the suffix reads " and 2 other relationship(s)".
				List<NormalRelationshipEdge> relationships = kvp.Value.ToList();
				// found a shared field. 
				string moreRelationshipsString = relationships.Count > 2 ? string.Format(" and {0} other relationship(s)", relationships.Count - 2) : string.Empty;
				CorrectableMessage msg = new WarningMessage("Entity Model Data Analysis", "DZ0040", true,
															"The Foreign Key field '{0}' in the relationship '{1}' is shared with the relationship '{2}'{3}, " +
															"and it therefore has multiple sources of truth. You should re-model this so FK fields aren't " +
															"shared among relationships.", kvp.Key.FullName, relationships[0], relationships[1], moreRelationshipsString);
				msg.AddTag("EntityModelDataAnalysis");
				// Every relationship that shares the field gets its own correction that navigates
				// to it. They all use index 1.
				foreach(NormalRelationshipEdge edge in relationships)
				{
					NormalRelationshipEdge relationshipToReportForClosure = edge;
					msg.AddCorrection(string.Format("Edit relationship '{0}' and select a different FK field or let the designer autogenerate one for you", relationshipToReportForClosure), 1,
									() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(
										new MessageReporting.SourceLocationDataClasses.RelationshipSourceLocationData(relationshipToReportForClosure)),
									CorrectionActionType.None);
				}
				MessageManagerSingleton.GetInstance().DispatchMessage(msg);
			}
			return true;
		}


		/// <summary>
		/// Reports unutilized types in inheritance hierarchies, by delegating to the validator of the target framework.
		/// </summary>
		/// <returns>true on success, false otherwise</returns>
		private bool ReportNotUtilizedInheritanceHierarchies()
		{
			Framework framework = _containingProject.TargetFrameworkInstance;
			// With no target framework or no validator, this check is skipped and does not count
			// as a failure.
			if(framework?.ValidatorInstance==null)
			{
				return true;
			}
			return framework.ValidatorInstance.ReportNotUtilizedInheritanceHierarchies(_containingProject);
		}
	}
}
