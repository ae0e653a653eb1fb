using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Defines the mapping data of a datasource against an actual database to use for elements inside
	/// a project.
	/// </summary>
	public partial class DatabaseMappingData : ISerializableToXml
	{
	    #region Internal methods
		/// <summary>
		/// Checks and applys actions for orphaned metadata elements for all project elements. Should be called after deserialization
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <returns>True if everything went right, false otherwise</returns>
		internal bool CheckAndApplyActionForOrphanedMetaDataElements(Project containingProject)
		{
			var toReturn = true;
			var metaDataForDatabase = containingProject.MetaData.GetMetaDataForDriverID(_driverID);

			// first evalue the excludable collection. All its elements are considered orphaned. 
			var targetsGroupedByElement = GetAllOrphanedTargetsGroupedByElement(metaDataForDatabase);
			// With LogRemarkOnly nothing is done for excludable orphans.
			if(containingProject.Properties.ExcludableOrphanedElementDetectedAction != ExcludableOrphanedElementDetectedActionType.LogRemarkOnly)
			{
				foreach(var pair in targetsGroupedByElement)
				{
					switch(pair.Key)
					{
						case ProjectElementMapTargetElementType.View:
						case ProjectElementMapTargetElementType.StoredProcedure:
						case ProjectElementMapTargetElementType.TableValuedFunction:
							var localActionToApply = containingProject.Properties.ExcludableOrphanedElementDetectedAction;
							// Views, stored procedures and table valued functions can't be marked
							// for deletion, so that setting falls back to excluding them; tables
							// get the setting unchanged.
							if(localActionToApply == ExcludableOrphanedElementDetectedActionType.MarkForDeletion)
							{
								// marked for deletion isn't applicable to these elements. 
								localActionToApply = ExcludableOrphanedElementDetectedActionType.ExcludeFromProject;
							}
							foreach(var target in pair)
							{
								// &= keeps running over all targets so every orphan is handled,
								// while one failure makes the whole result false.
								toReturn &= HandleDetectedOrphanedExcludableElement(target, containingProject, localActionToApply);
							}
							break;
						case ProjectElementMapTargetElementType.Table:
							foreach(var target in pair)
							{
								toReturn &= HandleDetectedOrphanedExcludableElement(target, containingProject, containingProject.Properties.ExcludableOrphanedElementDetectedAction);
							}
							break;
					}
				}
			}

			// process the rest
			var mappedTargets = GetAllMappedTargets(includeStoredProcedureForResultsetMapping: true);
			if(containingProject.Properties.NonExcludableOrphanedElementDetectedAction != NonExcludableOrphanedElementDetectedActionType.LogRemarkOnly)
			{
				// process the other elements, which are not excludable. First group them so we can 'find' elements more easily (we need unmapped fields separately)
				var groupedByType = from t in mappedTargets.OrderBy(t => t.FullNameWithCatalog) group t by t.ElementType;

				// create a lookup object for the mappings, grouped per target element.
				var mappingsPerTarget = new MultiValueDictionary<IProjectElementMapTargetElement, GroupableModelElementMapping>();
				// Mappings without a target are skipped; a null key can't be used in the lookup.
				mappingsPerTarget.Merge(this._entityMappings.Where(m => m.MappedTarget != null).ToMultiValueDictionary(m => m.MappedTarget));
				mappingsPerTarget.Merge(this._typedViewMappings.Where(m => m.MappedTarget != null).ToMultiValueDictionary(m => m.MappedTarget));
				mappingsPerTarget.Merge(this._spCallMappings.Where(m => m.MappedTarget != null).ToMultiValueDictionary(m => m.MappedTarget));
				mappingsPerTarget.Merge(this._tvfCallMappings.Where(m => m.MappedTarget != null).ToMultiValueDictionary(m => m.MappedTarget));
				foreach(var group in groupedByType)
				{
					var localActionToApply = containingProject.Properties.NonExcludableOrphanedElementDetectedAction; 
					switch(group.Key)
					{
						case ProjectElementMapTargetElementType.Table:
							// the action is applied as-is.
							break;
						case ProjectElementMapTargetElementType.View:
						case ProjectElementMapTargetElementType.StoredProcedureResultset:
						case ProjectElementMapTargetElementType.StoredProcedure:
						case ProjectElementMapTargetElementType.TableValuedFunction:
							// These elements can't be marked for deletion; raising an error is
							// used instead.
							if(localActionToApply == NonExcludableOrphanedElementDetectedActionType.MarkForDeletion)
							{
								// marked for deletion isn't applicable. Use delete now
								localActionToApply = NonExcludableOrphanedElementDetectedActionType.RaiseError;
							}
							break;
						// Only tables, views, resultsets, stored procedures and table valued
						// functions are checked for orphaned sub elements.
						default:
							// other elements aren't processed here.
							continue;
					}
					
					toReturn &= FindAndHandleOrphanedSubElement(mappingsPerTarget, group, localActionToApply);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets a grouped list of elements which are to be considered orphaned. Groups are made per element group. 
		/// </summary>
		/// <param name="metaData">The meta data of this database in the current project.</param>
		/// <returns>
		/// Orphaned elements grouped per target type.
		/// </returns>
		internal IEnumerable<IGrouping<ProjectElementMapTargetElementType, IProjectElementMapTargetElement>> GetAllOrphanedTargetsGroupedByElement(DatabaseMetaData metaData)
		{
			var mappedTargets = GetAllMappedTargets(includeStoredProcedureForResultsetMapping: true);
		    // Orphan candidates are mappable targets minus mapped targets, limited to elements
		    // whose schema has a containing schema and is synced from the model, or mixed-synced
		    // tables only. Elements of database-synced schemas are never returned here. Results
		    // are sorted by full name before grouping so messages come out in a stable order.
		    return from t in metaData.GetAllMappableTargets().Except(mappedTargets).Where(t => t.ContainingSchema != null && (t.ContainingSchema.EffectiveSyncSource == SyncSourceType.Model || (t.ContainingSchema.EffectiveSyncSource == SyncSourceType.Mixed && t.ElementType== ProjectElementMapTargetElementType.Table))).OrderBy(t => t.FullNameWithCatalog) group t by t.ElementType;
		}

	    /// <summary>
		/// Gets all mapped targets (targets which are mapped in this instance) 
		/// </summary>
		/// <param name="includeStoredProcedureForResultsetMapping">if true, then the stored procedures of the group typed view which are mapped on a resultset are included in the results,
		/// false to exclude them.</param>
		internal IEnumerable<IProjectElementMapTargetElement> GetAllMappedTargets(bool includeStoredProcedureForResultsetMapping=true)
		{
			// Materialized once because the typed view mappings are enumerated twice, once here
			// and once for the resultset owners.
			var groupTypedViewMappings = this._typedViewMappings.ToListSafe();
			
			// just union the mappings, this should result in a nice unique list of mappings
			var toReturn = this._entityMappings.ToListSafe().Where(em => em.MappedTarget != null).Select(em => em.MappedTarget).Union(groupTypedViewMappings.Where(tvm=> tvm.MappedTarget != null).Select(tvm => tvm.MappedTarget)).Union(this._spCallMappings.ToListSafe().Where(spm => spm.MappedTarget != null).Select(spm => spm.MappedTarget)).Union(this._tvfCallMappings.ToListSafe().Where(tvfm => tvfm.MappedTarget != null).Select(tvfm => tvfm.MappedTarget));
			if(includeStoredProcedureForResultsetMapping)
			{
				// A typed view mapped on a resultset structure keeps the owning stored procedure
				// in use as well; without this union that procedure would be reported as orphaned.
				toReturn = toReturn.Union(groupTypedViewMappings.Where(tvm => tvm.MappedTarget != null && tvm.MappedTarget.ElementType == ProjectElementMapTargetElementType.StoredProcedureResultset).Select(tvm => ((DBStoredProcedureResultset)tvm.MappedTarget).OwningStoredProcedure));
			}
			return toReturn;
		}

	    /// <summary>
		/// Gets all mapped entities, for fast lookup. There should not be two or more entities mapped onto the same element (that's an error).
		/// </summary>
		/// <returns>EntityElement instances mapped to DatabaseMappingElements</returns>
		internal Dictionary<EntityDefinition, GroupableModelElementMapping> GetAllEntitiesWithTheirMappings()
		{
			// Auto-created mappings are left out, so they don't trigger the duplicate mapping
			// exception.
			return GetAllElementsWithTheirMappings<EntityDefinition>(this._entityMappings.ToListSafe().Where(m=>!m.IsAutoCreated));
		}
		
		/// <summary>
		/// Gets all mapped typedviews, for fast lookup. There should not be two or more typedviews mapped onto the same element (that's an error).
		/// </summary>
		/// <returns>TypedViewElement instances mapped to DatabaseMappingElements</returns>
		internal Dictionary<TypedViewDefinition, GroupableModelElementMapping> GetAllTypedViewsWithTheirMappings()
		{
			return GetAllElementsWithTheirMappings<TypedViewDefinition>(this._typedViewMappings.ToListSafe().Where(m=>!m.IsAutoCreated));
		}

		/// <summary>
		/// Gets all mapped sp calls, for fast lookup. There should not be two or more sp calls mapped onto the same element (that's an error).
		/// </summary>
		/// <returns>SPCallElement instances mapped to DatabaseMappingElements</returns>
		internal Dictionary<SPCallDefinition, GroupableModelElementMapping> GetAllSPCallsWithTheirMappings()
		{
			// Here all mappings are passed, including auto-created ones.
			return GetAllElementsWithTheirMappings<SPCallDefinition>(this._spCallMappings.ToListSafe());
		}
		
		/// <summary>
		/// Gets all mapped tvf calls, for fast lookup. There should not be two or more tvf calls mapped onto the same element (that's an error).
		/// </summary>
		/// <returns>TvfCallElement instances mapped to DatabaseMappingElements</returns>
		internal Dictionary<TvfCallDefinition, Pair<GroupableModelElementMapping, GroupableModelElementMapping>> GetAllTvfCallsWithTheirMappings()
		{
		    var toReturn = new Dictionary<TvfCallDefinition, Pair<GroupableModelElementMapping, GroupableModelElementMapping>>();
			foreach(TvfCallMapping mapping in this._tvfCallMappings)
			{
				// first find the returnelement mapping target. We do this here so no calculation has to be done every
				// time a call is made to FindMappingByElement using a TvfCall element which has a return element.
				var toAdd = new Pair<GroupableModelElementMapping, GroupableModelElementMapping>() {Value1 = mapping, Value2 = FindMappingByElement(mapping.MappedTvfCall.ReturnElement, true)};
                // Add throws if two mappings target the same tvf call.
                toReturn.Add(mapping.MappedTvfCall, toAdd);
			}
			return toReturn;
		}

		/// <summary>
		/// Gets the all mapped targets for element.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>all target elements mapped to the entity specified</returns>
		internal IEnumerable<IProjectElementMapTargetElement> GetAllMappedTargetsForElement(EntityDefinition entity)
		{
			// Deferred query; it is evaluated against the mapping collection at the time of
			// enumeration, and may yield null targets.
			return from m in this._entityMappings where m.MappedElement == entity select m.MappedTarget;
		}

		/// <summary>
		/// Gets a collection of all EntityMappings
		/// </summary>
		internal IEnumerable<EntityMapping> GetAllEntityMappings()
		{
			return from m in this._entityMappings.Cast<EntityMapping>() select m;
		}

		#endregion
		
		#region Class Private Methods
		/// <summary>
		/// Gets the all elements with their mappings.
		/// </summary>
		/// <typeparam name="TElement">The type of the element.</typeparam>
		/// <param name="mappings">The mappings.</param>
		/// <returns>dictionary with element and mappings</returns>
		private static Dictionary<TElement, GroupableModelElementMapping> GetAllElementsWithTheirMappings<TElement>(IEnumerable<GroupableModelElementMapping> mappings) where TElement: GroupableModelElement
		{
			var toReturn = new Dictionary<TElement, GroupableModelElementMapping>();
			foreach(GroupableModelElementMapping mapping in mappings)
			{
				// An element with a second mapping in the same database is an error, so this
				// throws instead of overwriting the first mapping.
				if(toReturn.ContainsKey((TElement)mapping.MappedElement))
				{
					throw new InvalidOperationException($"The element '{mapping.MappedElement.FullName}' has mappings to multiple elements in the same database. Please correct this using the generated error in the Errors and Warnings pane in the designer");
				}
				toReturn[(TElement)mapping.MappedElement] = mapping;
			}
			return toReturn;
		}

		/// <summary>
		/// Finds an orphaned subelement with a known parent element (for some reason we can't remove the sub element imediatly
		/// and then requesting the parent orphaned element, thus we combined the handling with finding)
		/// </summary>
		/// <param name="mappingsPerTarget">The mappings per target.</param>
		/// <param name="targetsOfGroup">The target elements of this group.</param>
		/// <param name="actionTypeToApply">The action type to apply.</param>
		/// <returns>true if nothing went wrong, false otherwise</returns>
		/// <remarks>This method requests the unmapped fields on the mappings of each target and checks which of these are shared by all mappings</remarks>
		private static bool FindAndHandleOrphanedSubElement(MultiValueDictionary<IProjectElementMapTargetElement, GroupableModelElementMapping> mappingsPerTarget, IEnumerable<IProjectElementMapTargetElement> targetsOfGroup, NonExcludableOrphanedElementDetectedActionType actionTypeToApply)
		{
			// Remarks on this method: the way to detect orphaned fields isn't 100% best: it only considers fields mapped on the target: if it's not mapped
			// on the target, the field is unmapped, thus the lookup won't find it. So the unmapped fields retrieved per mapping don't contain the fields
			// which aren't mapped at all.
			var toReturn = true;
			var effectiveAction = actionTypeToApply;

			// a second pass is used to detect orphand fields on a parent element which is mapped. 
			foreach(var targetElement in targetsOfGroup)
			{
				var localOverlappingContainingTargetElements = new List<List<IProjectElementFieldMapTargetElement>>();
				var containsNoUnmappedFieldsAtAll=false;

				// to find orphand fields on parents which are mapped, we first check for all mappings of this one if they share the same unmapped sub element
				// if so, this parent is orphaned as well.Search only for sub elements for each mapping. 
				foreach(var mapping in mappingsPerTarget.GetValues(targetElement, true))
				{
					var localUnmappedFieldTargets = mapping.GetAllUnmappedTargetElements().ToList();
					localOverlappingContainingTargetElements.Add(localUnmappedFieldTargets);
					// This is overwritten per mapping, so after the loop it reflects the last
					// mapping read; the break makes it stay true as soon as one mapping has no
					// unmapped fields at all.
					containsNoUnmappedFieldsAtAll = localUnmappedFieldTargets.Count == 0;
					if(containsNoUnmappedFieldsAtAll)
					{
						break;
					}
				}

				// If any mapping of this target uses all its fields, no field can be unmapped by
				// every mapping, so the intersection would be empty anyway.
				if(containsNoUnmappedFieldsAtAll)
				{
					// we'll not check for orphaned sets.
					continue;
				}

				// find overlapping collections of targetelements, like use the IEqualityComparer interface of the elements themselves. 
				var processFirstList = true;
				IEnumerable<IProjectElementFieldMapTargetElement> overlappingListOfTargets = null;
				foreach(var localUnmappedFieldTargetsList in localOverlappingContainingTargetElements)
				{
					if(processFirstList)
					{
						processFirstList = false;
						overlappingListOfTargets = localUnmappedFieldTargetsList;
					}
					else
					{
						// find overlap between list. 
						overlappingListOfTargets = overlappingListOfTargets.Intersect(localUnmappedFieldTargetsList);
					}
				}

				// Null only when the target has no mappings at all, so the loop over them never
				// ran.
				if(overlappingListOfTargets == null)
				{
					continue;
				}

				// we found overlapping sets: they are considered orphaned. Only the fields of a table which isn't obtained
				// from the database can be marked for deletion.
				var includeRootOrphanAndParents = (targetElement.ContainingSchema.EffectiveSyncSource != SyncSourceType.Database) && (targetElement.ElementType == ProjectElementMapTargetElementType.Table);
				
				// elements which can't be marked for deletion get a warning instead.
				if(!includeRootOrphanAndParents && effectiveAction == NonExcludableOrphanedElementDetectedActionType.MarkForDeletion)
				{
					// effectiveAction is shared across all targets of the group, so once
					// downgraded to a warning it stays a warning for later targets, including
					// tables that could be marked.
					effectiveAction = NonExcludableOrphanedElementDetectedActionType.RaiseWarning;
				}
				// ToList evaluates the deferred intersection once, before any element is changed.
				foreach(var element in overlappingListOfTargets.ToList())
				{
					MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.ProjectMetaDataAdjustment, "The element '{0}' can be considered orphaned (no project element is mapped onto it). Action taken: {1}", element.FullName, effectiveAction.ToString());
					switch(effectiveAction)
					{
						case NonExcludableOrphanedElementDetectedActionType.MarkForDeletion:
							((DBElementBase)element).MarkedForDeletion = true;
							break;
						case NonExcludableOrphanedElementDetectedActionType.RaiseError:
						case NonExcludableOrphanedElementDetectedActionType.RaiseWarning:
							CorrectableMessage errorOrWarning;
							if(effectiveAction == NonExcludableOrphanedElementDetectedActionType.RaiseError)
							{
								errorOrWarning = new ErrorMessage(MessageSourceConstants.ProjectMetaDataAdjustment, true, "The element '{0}' can be considered orphaned (no project element is mapped onto it)", element.FullName);
								// Only errors make the method return false; warnings and marking
								// leave the result true.
								toReturn = false;
							}
							else
							{
								errorOrWarning = new WarningMessage(MessageSourceConstants.ProjectMetaDataAdjustment, "DZ0011", true, "The element '{0}' can be considered orphaned (no project element is mapped onto it)", element.FullName);
							}

							// add corrections, by
							// - marking the element for deletion.
							var localElement=element;
							// Correction index numbers are consecutive starting at 1, in the order
							// the corrections are added.
							var nextIndexNumber = 1;
							if(includeRootOrphanAndParents && localElement.Parent.ElementType == ProjectElementMapTargetElementType.Table)
							{
								errorOrWarning.AddCorrection("Mark the element for deletion", nextIndexNumber, delegate() { ((DBElementBase)localElement).MarkedForDeletion = true; return true;}, CorrectionActionType.None);
								nextIndexNumber++;
							}
							if(effectiveAction == NonExcludableOrphanedElementDetectedActionType.RaiseWarning)
							{
								// leave as-is
								errorOrWarning.AddCorrection("Leave as-is", nextIndexNumber, delegate()	{ return true; }, CorrectionActionType.None);
								nextIndexNumber++;
							}
							MessageManagerSingleton.GetInstance().DispatchMessage(errorOrWarning);
							break;
						case NonExcludableOrphanedElementDetectedActionType.LogRemarkOnly:
							// do nothing
							break;
					}
				}
			}
			return toReturn;
		}
		#endregion

		#region Removal methods. Needed to remove mappings if one or more fields were unmapped and the option set the option to remove the mapping. 
		private void RemoveSPCallMapping(SPCallDefinition spCall)
		{
			var toRemove = FindSPCallMappingBySPCall(spCall);
			if(toRemove != null)
			{
				// Events are unbound before removal so the removed mapping no longer reacts to
				// changes of its element.
				toRemove.UnbindEvents();
				this.SPCallMappings.Remove(toRemove);
			}
		}

		private void RemoveTvfCallMapping(TvfCallDefinition tvfCall)
		{
			var toRemove = this.FindTvfCallMappingByTvfCall(tvfCall);
			if(toRemove != null)
			{
				toRemove.UnbindEvents();
				// The mapping of the call's return element, an entity or typed view, is removed
				// along with the call mapping; other return element types are left alone.
				if(tvfCall.ReturnElement != null)
				{
					EntityDefinition entity = tvfCall.ReturnElement as EntityDefinition;
					if(entity==null)
					{
						TypedViewDefinition tVElement = tvfCall.ReturnElement as TypedViewDefinition;
						if(tVElement!=null)
						{
							RemoveTypedViewMapping(tVElement, true);
						}
					}
					else
					{
						RemoveEntityMapping(entity, true);
					}
				}
				TvfCallMappings.Remove(toRemove);
			}
		}
		#endregion
	}
}
