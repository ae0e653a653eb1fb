#pragma warning disable 1591		// disable the XML comments warning
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BRINENOR.Tools.Algorithmia;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Class which stores mapping data between an GalbeRa project and a database.
	/// </summary>
	public partial class DatabaseMappingData : ISerializableToXml
	{
		#region Private methods
		/// <summary>
		/// Handles orphaned exceptables: the actions to take if the <paramref name="orphanedElement"/> isn't null and is included (<see cref="IExcludable.IncludedInProject"/> = true), which
		/// can happen after a resync.
		/// </summary>
		/// <param name="orphanedElement">The orphaned element to work on.</param>
		/// <param name="containingProject">The project</param>
		/// <param name="actionType">Type of the action.</param>
		/// <returns>
		///   <c>true</c> if the mapping validity check can continue, <c>false</c> otherwise.
		/// </returns>
		private static bool HandleDetectedOrphanedExcludableElement(IProjectElementMapTargetElement orphanedElement, Project containingProject, ExcludableOrphanedElementDetectedActionType actionType)
		{
			// Stays true unless the action is RaiseError; every other action lets the mapping
			// validity check continue.
			bool toReturn = true;
			if(actionType == ExcludableOrphanedElementDetectedActionType.Ignore || orphanedElement == null)
			{
				return true;
			}
			
			// this is a removal done during a sync to an external target, it should stay in the project
			if(orphanedElement.ContainingSchema.EffectiveSyncSource == SyncSourceType.Database 
				|| (orphanedElement.ContainingSchema.EffectiveSyncSource == SyncSourceType.Mixed && orphanedElement.ElementType != ProjectElementMapTargetElementType.Table))
			{
				// Schemas synced from an external source, and non-table elements in schemas synced
				// to an external target, are left alone: no message, no exclusion, and validation
				// continues.
				return true;
			}

			// Only tables can be marked for deletion. For other element types, MarkForDeletion
			// changes nothing, and the correction list does not offer it.
			bool elementIsMarkableForDeletion = orphanedElement.ElementType == ProjectElementMapTargetElementType.Table;

			// This remark goes out for every action that reaches here, LogRemarkOnly included.
			// That is why the LogRemarkOnly case below has nothing left to do.
			MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.ProjectMetaDataAdjustment, "The {0} '{1}' can be considered orphaned (no project element is mapped onto it). Action taken: {2}",
				orphanedElement.ElementType.ToString(), orphanedElement.FullNameWithCatalog, actionType.ToString());
			switch(actionType)
			{
				case ExcludableOrphanedElementDetectedActionType.ExcludeFromProject:
					containingProject.ExcludeElementFromProject(orphanedElement as IExcludable);
					break;
				case ExcludableOrphanedElementDetectedActionType.MarkForDeletion:
					// For non-table elements nothing is changed, but the remark above already
					// reports MarkForDeletion as the action taken.
					if(elementIsMarkableForDeletion)
					{
						// Mark it as such. Do not reset the Is_Included_in_project field, so after reloading the element isn't added to the project again.
						((DBElementBase)orphanedElement).MarkedForDeletion = true;
					}
					break;
				case ExcludableOrphanedElementDetectedActionType.RaiseError:
				case ExcludableOrphanedElementDetectedActionType.RaiseWarning:
					CorrectableMessage messageToDispatch;
					// Only the error variant stops the validity check; the warning variant keeps
					// the result true.
					if(actionType == ExcludableOrphanedElementDetectedActionType.RaiseError)
					{
						messageToDispatch = new ErrorMessage(MessageSourceConstants.ProjectMetaDataAdjustment, true, 
							"The {0} '{1}' can be considered orphaned (no project element is mapped onto it)", orphanedElement.ElementType.ToString(), orphanedElement.FullNameWithCatalog);
						toReturn = false;
					}
					else
					{
						messageToDispatch = new WarningMessage(MessageSourceConstants.ProjectMetaDataAdjustment, "DZ0011", true, 
							"The {0} '{1}' can be considered orphaned (no project element is mapped onto it)", orphanedElement.ElementType.ToString(), orphanedElement.FullNameWithCatalog);
					}

					// Corrections are numbered 1..n in order of addition, so "Leave as-is" is 3
					// for tables and 2 otherwise.
					int correctionIndex = 1;
					messageToDispatch.AddCorrection("Exclude the element from the project", correctionIndex++,
						() =>
						{
							// This runs later, when the user picks the correction, and it acts on
							// the element captured here.
							containingProject.ExcludeElementFromProject(orphanedElement as IExcludable);
							return true;
						});
					if(elementIsMarkableForDeletion)
					{
						messageToDispatch.AddCorrection("Mark the element for deletion", correctionIndex++,
							() =>
							{
								// Mark it as such. Do not reset the Is_Included_in_project field, so after reloading the element isn't added to the project again.
								((DBElementBase)orphanedElement).MarkedForDeletion = true;
								return true;
							});
					}
					// Last correction, so the index is not incremented.
					messageToDispatch.AddCorrection("Leave as-is", correctionIndex, () => { return true; });
					// The tag lets all orphan-element messages be grouped together.
					messageToDispatch.AddTag("OrphanElementAdjustment");		// for grouping
					MessageManagerSingleton.GetInstance().DispatchMessage(messageToDispatch);
					break;
				case ExcludableOrphanedElementDetectedActionType.LogRemarkOnly:
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Validates the SP call mapping specifics.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="dbDescription">The db description.</param>
		/// <returns></returns>
		private bool ValidateSPCallMappingSpecifics(Project containingProject, string dbDescription)
		{
			bool toReturn = true;
			// &= runs every validation even after one fails, so all problems get reported in one
			// pass.
			toReturn &= ValidateElementMappings(containingProject.SPCalls, _spCallMappings, dbDescription, "stored procedure call", containingProject);
			// validate field (i.e. parameter) counts
			foreach(SPCallMapping mapping in _spCallMappings.Where(m => m.MappedTarget != null).ToList())
			{
				// The correction lambda runs later and uses this variable to find the element to
				// remove.
				SPCallMapping mappingToUseInCorrection = mapping;
				int paramCount = mapping.MappedElement.GetAllMappableFields().Count();
				// Counts must match exactly. For example, a call with 3 mappable parameters mapped
				// onto a procedure with 4 fields is an error.
				if(paramCount != mapping.MappedTarget.Fields.Count)
				{
					// error, no alternative. Correction is: remove this sp call from the project.
					toReturn = false;
					MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage($"{mapping.MappedElement.FullName} mapping", true,
						"For the database with driver '{0}', the stored procedure call '{1}' has a different number of parameters ({2}) than the target '{3}' ({4}) it is mapped on.",
							dbDescription, mapping.MappedElement.FullName, paramCount, mapping.MappedTarget.FullNameWithCatalog, mapping.MappedTarget.Fields.Count)
								.AddCorrection($"Remove stored procedure call '{mapping.MappedElement.FullName}' from the project.", 1, () =>
									{ return containingProject.SPCalls.Remove((SPCallDefinition)mappingToUseInCorrection.MappedElement); }));
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Validates the tvf call mapping specifics.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="dbDescription">The db description.</param>
		/// <returns></returns>
		private bool ValidateTvfCallMappingSpecifics(Project containingProject, string dbDescription)
		{
			bool toReturn = true;
			toReturn &= ValidateElementMappings(containingProject.TvfCalls, _tvfCallMappings, dbDescription, "table valued function call", containingProject);
			// validate field (i.e. parameter) counts, and return value mapping
			foreach(TvfCallMapping mapping in _tvfCallMappings.Where(m => m.MappedTarget != null).ToList())
			{
				// The correction lambda runs later and uses this variable to find the element to
				// remove.
				TvfCallMapping mappingToUseInCorrection = mapping;
				int paramCount = mapping.MappedElement.GetAllMappableFields().Count();
				if(paramCount != mapping.MappedTarget.Fields.Count)
				{
					// error, no alternative. Correction is: remove this table valued function call from the project.
					toReturn = false;
					MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage($"{mapping.MappedElement.FullName} mapping", true,
						"For the database with driver '{0}', the table valued function call '{1}' has a different number of parameters ({2}) than the target '{3}' ({4}) it is mapped on.",
							dbDescription, mapping.MappedElement.FullName, paramCount, mapping.MappedTarget.FullNameWithCatalog, mapping.MappedTarget.Fields.Count)
								.AddCorrection($"Remove table valued function call '{mapping.MappedElement.FullName}' from the project.", 1, () =>
									{ return containingProject.TvfCalls.Remove((TvfCallDefinition)mappingToUseInCorrection.MappedElement); }));
				}
				// check the return element
				GroupableModelElementMapping returnElementMapping = FindMappingByElement(mappingToUseInCorrection.MappedTvfCall.ReturnElement, true);
				if((returnElementMapping == null) || (returnElementMapping.MappedTarget == null))
				{
					// error, no alternative (actually, there is an alternative: the user can map the return element by hand, and we don't have to make it stop)
					toReturn = false;
					// The locator is built and set to the Mappings editor tab before dispatch, so
					// the correction opens the call's mappings directly.
					var locator = mappingToUseInCorrection.MappedElement.CreateSourceLocationDataObject();
					locator.EditorHint = SourceLocationEditorHintType.Mappings;
					MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage($"{mapping.MappedElement.FullName} mapping", true,
						"For the database with driver '{0}', the table valued function call '{1}' has no mapping defined for the return element.", dbDescription, mapping.MappedElement.FullName)
							.AddCorrection(string.Format("Open '{0}' in its editor and manually correct the problem.", mapping.MappedElement.FullName), 1, () =>
									{ MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(locator); }));
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Validates the typed view mapping specifics.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="dbDescription">The db description.</param>
		/// <returns></returns>
		private bool ValidateTypedViewMappingSpecifics(Project containingProject, string dbDescription)
		{
			bool toReturn = true;
			toReturn &= ValidateElementMappings(containingProject.TypedViews, _typedViewMappings, dbDescription, "typed view", containingProject);
			// validate field counts, but only issue a warning, as not all fields might be imported into the project
			foreach(TypedViewMapping mapping in _typedViewMappings.Where(m => m.MappedTarget != null).ToList())
			{
				int fieldCount = mapping.MappedElement.GetAllMappableFields().Count();
				// Only fewer fields than the target gets a warning, and the result stays true.
				// More fields than the target is not reported here.
				if(fieldCount < mapping.MappedTarget.Fields.Count)
				{
					// warning with a 'not handling this error is the correction' alternative
					MessageManagerSingleton.GetInstance().DispatchMessage(new WarningMessage($"{mapping.MappedElement.FullName} mapping", "DZ0014", false,
						"For the database with driver '{0}', the typed view '{1}' has a smaller number of fields ({2}) than the target '{3}' ({4}) it is mapped on.",
							dbDescription, mapping.MappedElement.FullName, fieldCount, mapping.MappedTarget.FullNameWithCatalog, mapping.MappedTarget.Fields.Count));
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Validates the entity mapping specifics.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="dbDescription">The db description.</param>
		/// <returns></returns>
		private bool ValidateEntityMappingSpecifics(Project containingProject, string dbDescription)
		{
			bool toReturn = true;
			// Materialized once so the same list feeds both the mapping validation and the
			// hierarchy checks.
			List<EntityDefinition> entities = containingProject.GetAllEntities().ToList();
			toReturn &= ValidateElementMappings(entities, _entityMappings, dbDescription, "entity", containingProject);
			var hierarchyFinder = new InheritanceHierarchiesFinder(containingProject.InheritanceHierarchies);
			// Hierarchies must be found before ValidateInheritanceHierarchyMappings uses the
			// finder.
			hierarchyFinder.FindHierarchies();
			toReturn &= ValidateInheritanceHierarchyMappings(dbDescription, hierarchyFinder);
			toReturn &= ValidateTargetPerEntityHierarchyMappings(entities, dbDescription, containingProject);
			toReturn &= ValidateActionCombinationsInHierarchyMappings(entities, dbDescription);
			toReturn &= ValidateRelationalDataModelRelatedMismatches(containingProject, dbDescription);			
			// The same-target check runs only when every earlier check passed. Its result replaces
			// the combined result rather than being and-ed with it.
			if(toReturn)
			{
				toReturn = ValidateMultipleEntitiesMappedOnSameTarget(dbDescription);
			}
			return toReturn;
		}
		

		/// <summary>
		/// Generates messages for mismatches between the relational data model (mapping targets in the mapping list) and the entity model. Has
		/// to do with settings such as Generate Unique Constraints Follow external Unique Constrainst, etc. This method assumes the
		/// underlying database map is already loaded in memory, so no further calls to the Database are made.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="dbDescription">Description of the db.</param>
		/// <returns>True if all validations succeeded, false otherwise</returns>
		private bool ValidateRelationalDataModelRelatedMismatches(Project containingProject, string dbDescription)
		{
			bool toReturn = true;
			// Without preferences, none of the three database-first checks below run, and
			// validation fails with a single error.
			if(CoreStateSingleton.GetInstance().CurrentPreferences==null)
			{
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage("Database First related validations", false,
					"Couldn't obtain preferences object"));
				return false;
			}


			// &= makes all three checks run, even when an earlier one fails.
			toReturn &= ValidatePkFieldMappings(containingProject, dbDescription);
			toReturn &= ValidateRelationshipsAndBackingFKs(containingProject, dbDescription);
			toReturn &= ValidateUniqueContraintsAndBackingUCs(containingProject, dbDescription);

			return toReturn;			
		}


		/// <summary>
		/// Validate all unique constraints and mapping targets / UC based on the settings of the project at hand. 
		/// </summary>
		/// <param name="containingProject">The project.</param>
		/// <param name="dbDescription">Db description.</param>
		/// <returns></returns>
		private bool ValidateUniqueContraintsAndBackingUCs(Project containingProject, string dbDescription)
		{
			// Only entities mapped onto tables and defining at least one unique constraint are
			// checked.
			var entityMappings = _entityMappings.OfType<EntityMapping>().Where(m => m.MappedTarget != null && m.MappedTarget.ElementType == ProjectElementMapTargetElementType.Table &&
							m.MappedEntity.UniqueConstraints.Any()).ToList();
			bool requireUCsFollowDbUCs = containingProject.Properties.UniqueConstraintsFollowDBUniqueConstraints;
			bool toReturn = true;
			foreach(var mapping in entityMappings)
			{
				var involvedEntity = mapping.MappedEntity;
				// Views and other target kinds have no unique constraints to compare against, so
				// they are skipped.
				if(!(mapping.MappedTarget is DBTable targetedTable))
				{
					continue;
				}

				// go over all non-PK UCs.
				foreach(var uc in involvedEntity.UniqueConstraints.ToList())
				{
					// check for test data. In a run-time situation we can have a UC without fields, which have to be 
					// ignored as they're in the entity model.
					if(!uc.Any())
					{
						// A constraint without fields has nothing to compare, so it is skipped.
						continue;
					}
					// Each field is translated to the table field it is mapped onto. Fields that
					// are not mapped onto a table field drop out.
					var ucFieldsInTargetTable = uc.OfType<IFieldElementCore>().Select(
									@field => mapping.GetMappedTargetOfField(@field))
										.OfType<DBTableField>().ToList();
					// If none of the constraint's fields map onto table fields, there is no field
					// set to look up, so nothing is reported.
					if(!ucFieldsInTargetTable.Any())
					{
						continue;
					}

					// the find call will already return a set of relevant DBUniqueConstraints.
					if(targetedTable.FindUCConstraintsByFieldSet(ucFieldsInTargetTable).Any())
					{
						continue;
					}
					// A constraint over exactly the identifying fields is backed by the primary
					// key, regardless of field order.
					if(involvedEntity.IdentifyingFields.SetEqual<IFieldElementCore>(uc))
					{
						// matches the PK, no report
						continue;
					}
					
					// The outcome depends on the schema's sync direction. CurrentProject and
					// ExternalTarget report an error, ExternalSource reports at most a warning,
					// and any other value reports nothing.
					switch(targetedTable.ContainingSchema.EffectiveSyncSource)
					{
						case SyncSourceType.Model:
						case SyncSourceType.Mixed:
							// has to be synced, error
							toReturn = false;
							MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage($"{mapping.MappedElement.FullName} mapping", true,
								"For the database with driver '{0}', the unique constraint '{1}' of entity '{2}' has no backing Unique Constraint in target table '{3}'.",
									dbDescription, uc.Name, involvedEntity.FullName, targetedTable.FullNameWithCatalog)
										.AddCorrection("Open 'Sync Relational Model Data' to perform a Sync operation to synchronize the relational model data with the entity model.", 1, () =>
											{ MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new SourceLocationData(SourceLocationDataType.SyncRelationalModelData)); }));
							break;
						case SyncSourceType.Database:
							// warning only if the setting requires it
							if(requireUCsFollowDbUCs)
							{
								// warning
								MessageManagerSingleton.GetInstance().DispatchMessage(new WarningMessage($"{mapping.MappedElement.FullName} mapping", "DZ0027", true,
									"For the database with driver '{0}', the unique constraint '{1}' of entity '{2}' has no backing Unique Constraint in target table '{3}'. " +
									"This conflicts with the setting 'UniqueConstraintsFollowDBUniqueConstraints' which is set to true and the containing schema is synced with an external database.",
											dbDescription, uc.Name, involvedEntity.FullName, targetedTable.FullNameWithCatalog).AddCorrection(
												"Open entity '{0}' in its editor and define different fields for the unique constraint '{1}'."
													.AsFormatted(involvedEntity.FullName, uc.Name), 1,
																() => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(involvedEntity.CreateSourceLocationDataObject()); }));
							}
							break;
					}
				}
			}
			return toReturn;
		}
		#endregion
	}
}
