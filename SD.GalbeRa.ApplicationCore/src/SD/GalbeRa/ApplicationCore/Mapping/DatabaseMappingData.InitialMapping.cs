using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Class which represents the root object of how actual database structures are mapped onto elements in the model.
	/// </summary>
	public partial class DatabaseMappingData: ISerializableToXml
	{
		#region Private Methods
		/// <summary>
		/// Returns false only when an error is dispatched. The DZ0015 warning further down is
		/// reported but leaves the result true, so callers can keep a mapping that only triggers
		/// the warning.
		/// </summary>
		private bool ValidateInheritanceHierarchyMappings(string dbDescription, InheritanceHierarchiesFinder finder)
		{
			bool toReturn = true;
			// This is built once, before any hierarchy is checked, and holds every entity mapped
			// onto each target across all hierarchies. The per-hierarchy sets are compared against
			// it to find entities from outside the hierarchy.
			var currentTargetMappings = GetAllMappedEntitiesPerTarget();
			// An entity maps to its whole hierarchy, so several entities share one hierarchy
			// object. Distinct makes sure each hierarchy is validated once rather than once per
			// member.
			foreach(var hierarchy in finder.HierarchyPerEntity.Values.Distinct())
			{
				MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition> currentHierarchyMappingsPerTarget = new MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition>();
				var isAnyNotMappedOntoTarget = false;
				foreach(var vertex in hierarchy.Vertices)
				{
					// Only the first mapping found for the entity is used. An entity without a
					// mapping ends up in the same branch as one without a target.
					var entityMapping = (EntityMapping)_entityMappings.FindByKey(vertex).FirstOrDefault();
					if(entityMapping?.MappedTarget == null)
					{
						// there's a mapped entity in this hierarchy without a target, we'll report an error for that element later
						isAnyNotMappedOntoTarget = true;
						break;
					}
					currentHierarchyMappingsPerTarget.Add(entityMapping.MappedTarget, (EntityDefinition)entityMapping.MappedElement);
				}
				if(isAnyNotMappedOntoTarget)
				{
					// not all entities in this hierarchy are mapped, we'll leave error reporting on to other general checks
					continue;
				}
				foreach(var targetMappingPair in currentHierarchyMappingsPerTarget)
				{
					var otherElementsMappedOntoTarget = currentTargetMappings.GetValues(targetMappingPair.Key, true);
					// The target holds just one entity overall, so there can be no conflict with
					// anything else.
					if(otherElementsMappedOntoTarget.Count == 1)
					{
						// only this kind of entity is mapped onto this target, so the current hierarchy isn't in violation of the reuse constraints
						// (i.e. anything mapped onto this target might share it with other elements in hierarchies)
						continue;
					}
					// more than just different hierarchies or subtypes are mapped onto the target
					// we have to check if the hierarchy is correctly defined whether it is the same hierarchy or that all of these are independent entities mapped onto the same table
					if(targetMappingPair.Value.Count > 1)
					{
						// the target doesn't contain one type of entity of the hierarchy, so it's not a pure target for this hierarchy.
						foreach(var entity in targetMappingPair.Value.Where(e => e.InheritanceType!=InheritanceHierarchyType.TargetPerEntityHierarchy))
						{
							// Copies the loop variable so the lambda below compares against this
							// iteration's entity.
							var currentEntity = entity;
							var otherEntitiesMappedOnTarget = string.Join(", ", targetMappingPair.Value.Where(e => e!=currentEntity).Select(e => e.FullName).ToArray());
							var sourceLocator = entity.CreateSourceLocationDataObject();
							sourceLocator.EditorHint = SourceLocationEditorHintType.Mappings;
							MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(string.Concat(entity.FullName," mapping"), true, "For the database with driver '{0}', the entity '{1}' is mapped onto target '{2}' while this target is also the target of the entity/entities '{3}' which are in the same inheritance hierarchy however the entity '{1}' is not in an inheritance hierarchy of TargetPerEntityHierarchy, so this mapping creates a foreign key cycle.", dbDescription, entity.FullName, targetMappingPair.Key.FullNameWithCatalog, otherEntitiesMappedOnTarget)
														   .AddCorrection($"Open entity '{entity.FullName}' in its editor and manually map it onto a different target or remove it from the inheritance hierarchy by making it a subtype of another entity not in the current hierarchy or not a subtype of anything at all.", 1, () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator); }, CorrectionActionType.None));
							toReturn = false;
						}

						// do a check if all elements mapped onto this target are actually in the hierarchy as well, otherwise we can't 'split' hierarchies using target mappings (which is okay) but
						// only along a road on which there are only TargetPerEntityHierarchy inheritance relationships (which isn't okay)
						var entitiesInHierarchyMappedOnTarget = targetMappingPair.Value.Where(e => e.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy).ToList();
						foreach(var mappedEntity in entitiesInHierarchyMappedOnTarget)
						{
							var subHierarchyForEntity = finder.SubHierarchyPerEntity.GetValue(mappedEntity);
							// The set mapped onto this target must be exactly this entity's
							// sub-hierarchy. With A as supertype of B, B of C, and A and C on
							// target T but B on another, the sets differ, and the hierarchy is
							// split by a supertype mapped elsewhere.
							if(!subHierarchyForEntity.Vertices.SetEqual(entitiesInHierarchyMappedOnTarget))
							{
								// to many/to few entities in the sub hierarchy
								var missingEntities = string.Join(", ", subHierarchyForEntity.Vertices.Except(entitiesInHierarchyMappedOnTarget).Union(entitiesInHierarchyMappedOnTarget.Except(subHierarchyForEntity.Vertices)).Select(e => e.FullName).ToArray());
								var sourceLocator = mappedEntity.CreateSourceLocationDataObject();
								sourceLocator.EditorHint = SourceLocationEditorHintType.Mappings;
								MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(string.Concat(mappedEntity.FullName, " mapping"), true, "For the database with driver '{0}', the entity '{1}' is mapped onto target '{2}' while this target is also the target of the entity/entities '{3}' in the same overall inheritance hierarchy and although the entity '{1}' is in an inheritance hierarchy of TargetPerEntityHierarchy, at least one or more of the mentioned other entities mapped onto target '{2}' isn't in the same sub-hierarchy (so the hierarchy is split by a supertype mapped onto another target).", dbDescription, mappedEntity.FullName, targetMappingPair.Key.FullNameWithCatalog, missingEntities)
																   .AddCorrection($"Open entity '{mappedEntity.FullName}' in its editor and manually map it onto a different target or remove it from the inheritance hierarchy by making it a subtype of another entity not in the current hierarchy or not a subtype of anything at all.", 1, () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator); }, CorrectionActionType.None));
								toReturn = false;
							}
						}
					}
					// Entities from outside this hierarchy share the target. This case covers
					// entity splitting and other accidental sharing. It only warns, so toReturn
					// stays unchanged.
					if(!targetMappingPair.Value.SetEquals(otherElementsMappedOntoTarget))
					{
						var name = string.Join(", ", otherElementsMappedOntoTarget.Select(e => e.FullName).ToArray());
						var target = targetMappingPair.Key;
						var message = new WarningMessage("Mapping on target {0}".AsFormatted(target.FullNameWithCatalog), "DZ0015", true, "For the database with driver '{0}', the target '{1}' is used as a mapping target for the entity/entities '{2}' which are not in the same inheritance hierarchy of type TargetPerEntityHierarchy or aren't in an inheritance hierarchy at all. If a target is the mapping target of two or more entities, either all of the entities mapped onto this target have to be in the same inheritance hierarchy of type TargetPerEntityHierarchy or none of them is allowed to be in an inheritance hierarchy and they have to share a 1:1 relationship between their identifying fields ('horizontal partitioning' or 'entity splitting'). If you keep this mapping, be aware that saving either entity will likely affect the other entities mapped onto the same table while that might not be your intention.", dbDescription, target.FullNameWithCatalog, name);
						// Each entity on the target gets its own numbered correction option,
						// starting at 1.
						var option = 1;
						foreach(var e2 in otherElementsMappedOntoTarget)
						{
							// A new locator is made in every iteration so each correction's lambda
							// navigates to its own entity.
							var locator = e2.CreateSourceLocationDataObject();
							locator.EditorHint = SourceLocationEditorHintType.Mappings;
							message.AddCorrection($"Open entity '{e2.FullName}' in its editor and manually map it onto a different target or remove it from the inheritance hierarchy it is in (if applicable) by making it a subtype of another entity not in the current hierarchy or not a subtype of anything at all.", option, () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(locator); }, CorrectionActionType.None);
							option++;
						}
						MessageManagerSingleton.GetInstance().DispatchMessage(message);
					}
				}
			}
			return toReturn;
		}
		#endregion


		#region Initial mapping methods
		/// <summary>
		/// Gets the or create a specific mapping for the elementToMap given.
		/// </summary>
		/// <param name="elementToMap">The element to map.</param>
		/// <param name="mappedTarget">The mapped target.</param>
		/// <param name="onlyAutoCreated">if set to <c>true</c> and a mapping has to be created, it will set the <see cref="GroupableModelElementMapping.IsAutoCreated"/> to true.</param>
		/// <param name="initialActionCombination">The action combination to initialize the mapping with</param>
		/// <returns>An existing, or new mapping for the element given</returns>
		internal GroupableModelElementMapping GetOrCreateGroupableModelElementMapping(GroupableModelElement elementToMap, IProjectElementMapTargetElement mappedTarget, bool onlyAutoCreated, ActionCombinationType initialActionCombination)
		{
			// Stays null when elementToMap is none of the four handled kinds.
			GroupableModelElementMapping toReturn = null;
			if(elementToMap is EntityDefinition entityToMap)
			{
				var targetToUse = mappedTarget;

				// The lookup and the creation both run inside one command, so adding a new mapping
				// becomes part of the command history.
				Command<EntityMapping>.DoNow(
					() =>
					{
						// An existing mapping without a target is reused and given a target. A new
						// mapping is created only when none exists.
						toReturn = this.FindEntityMappingByEntity(entityToMap, onlyAutoCreated);
						var actionCombination = initialActionCombination;
						if((toReturn == null || toReturn.MappedTarget == null))
						{
							// if the targetToUse is still null and the entity is in an inheritance hierarchy which needs a target (i.e. it's defined as using a TargetPerEntityHierarchy InheritanceHierarchyType)
							// and its supertype (is any) has a mapped target, use that target to map the entity onto. This is done so new entities added to a hierarchy of type TargetPerHierarchy are
							// automatically mapped onto the same target as their supertype, which is the consistent situation and thus most likely what the user expects.
							if(entityToMap.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy && targetToUse == null)
							{
								var supertypeEntity = entityToMap.GetSuperType();
								if(supertypeEntity != null && supertypeEntity.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy)
								{
									var supertypeMapping = this.FindEntityMappingByEntity(supertypeEntity, false);
									if(supertypeMapping != null)
									{
										// supertype is mapped onto a target, use it and the supertype's action restrictions
										targetToUse = supertypeMapping.MappedTarget;
										// Takes the supertype's action combination in place of the
										// one passed in, so both entities on the shared target
										// carry the same action restrictions.
										actionCombination = supertypeMapping.ActionCombination;
									}
								}
							}

							// it's possible for the entity selected for mapping to be an abstract entity used as a supertype (i.e. configured to be an abstract root)
							// due to the entity having subtypes in another hierarchy. In this case the mapping needs to be created as a full-fledged (though disabled) mapping
							// to keep the model consistent.
							if(toReturn == null)
							{
								// The fourth argument is computed from the mappedTarget parameter,
								// not from targetToUse. It stays true even when the target was
								// inherited from the supertype.
								toReturn = new EntityMapping(entityToMap, targetToUse, this._driverID, (mappedTarget == null), actionCombination);
								toReturn.IsAutoCreated = onlyAutoCreated;
								_entityMappings.Add(toReturn);
							}
							else
							{
								// The existing mapping only reaches this point when it has no
								// target. targetToUse may still be null here.
								toReturn.SetNewMappedTarget(targetToUse, true);
							}
						}
					}, null, $"Get or create mapping for entity '{elementToMap.FullName}' in DatabaseMappingData");
			}
			else if(elementToMap is TypedViewDefinition typedViewToMap)
			{
				Command<TypedViewMapping>.DoNow(
					() =>
					{
						toReturn = this.FindTypedViewMappingByTypedView(typedViewToMap, onlyAutoCreated);
						if(toReturn == null)
						{
							toReturn = new TypedViewMapping(typedViewToMap, mappedTarget, this._driverID, (mappedTarget == null));
							toReturn.IsAutoCreated = onlyAutoCreated;
							_typedViewMappings.Add(toReturn);
						}
					}, null, $"Get or create mapping for typedview '{typedViewToMap.FullName}' in DatabaseMappingData");
			}
			else if(elementToMap is SPCallDefinition spCallToMap)
			{
				Command<SPCallMapping>.DoNow(
					() =>
					{
						// Stored procedure and TVF lookups ignore onlyAutoCreated, and their new
						// mappings never set IsAutoCreated.
						toReturn = this.FindSPCallMappingBySPCall(spCallToMap);
						if(toReturn == null)
						{
							toReturn = new SPCallMapping(spCallToMap, mappedTarget, this._driverID, (mappedTarget == null));
							_spCallMappings.Add(toReturn);
						}
					}, null, $"Get or create mapping for spcall '{spCallToMap.FullName}' in DatabaseMappingData");
			}
			else if(elementToMap is TvfCallDefinition tvfCallToMap)
			{
				Command<TvfCallMapping>.DoNow(
					() =>
					{
						toReturn = this.FindTvfCallMappingByTvfCall(tvfCallToMap);
						if(toReturn == null)
						{
							toReturn = new TvfCallMapping(tvfCallToMap, mappedTarget, this._driverID, (mappedTarget == null));
							_tvfCallMappings.Add(toReturn);
						}
					}, null, $"Get or create mapping for tvf call '{tvfCallToMap.FullName}' in DatabaseMappingData");
			}
			return toReturn;
		}


		/// <summary>
		/// Updates the edited type conversion definitions. If the actual value set in the given list is different from the one
		/// stored in this tree, the set is meant to replace the one stored here. 
		/// </summary>
		/// <param name="editedTypeConversions">Actual values set of type conversions. Replaces the value set here
		/// when modified, otherwise nothing's done.</param>
		/// <returns>true if set is replaced with the given one, false otherwise</returns>
		internal bool UpdateEditedTypeConversionDefinitions(List<TypeConversionDefinition> editedTypeConversions)
		{
			// A changed count alone marks the set as replaced, even when no item reports
			// IsChanged. This covers pure additions and removals.
			bool toReturn = (this.TypeConversionDefinitions.Count != editedTypeConversions.Count);
			toReturn |= editedTypeConversions.Any(tc => tc.IsChanged);
			if(toReturn)
			{
				this.TypeConversionDefinitions.Clear();
				this.TypeConversionDefinitions.AddRange(editedTypeConversions);
				// Flags are cleared after the copy, so the same list passed again without edits
				// returns false.
				foreach(var c in this.TypeConversionDefinitions)
				{
					c.IsChanged = false;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Finds the type conversion definition matching the combination of modelDotNetType and dbTypeDefinition given.
		/// </summary>
		/// <param name="modelDotNetType">Type of the model dot net.</param>
		/// <param name="dbTypeDefinition">The db type definition.</param>
		/// <returns>Matching type converter or null if not found</returns>
		internal TypeConversionDefinition FindMatchingTypeConversion(Type modelDotNetType, DBTypeDefinition dbTypeDefinition)
		{
			// Picks the conversion with the most matching criteria; a mismatch on any criterion
			// that is checked disqualifies the candidate. Example: converter X matches the core
			// type and the DB .NET type, scoring 2. Converter Y also matches a set FilterDbType,
			// scoring 3, so Y is returned. On equal scores the first one in the list is kept,
			// because the comparison is strictly greater-than.
			TypeConversionDefinition toReturn = null;
			int amountOfFieldMatches = 0;
			foreach(var typeConversion in _typeConversionDefinitions)
			{
				int matchCount = 0;
				// A null modelDotNetType skips this check but still scores 1. With a null
				// dbTypeDefinition the maximum score is 1, so the first conversion whose core type
				// fits is returned.
				if(modelDotNetType != null && typeConversion.ConverterCoreType != modelDotNetType)
				{
					continue;
				}
				matchCount++;
				if(dbTypeDefinition != null)
				{
					if(typeConversion.DbDotNetType != dbTypeDefinition.DBTypeAsNETType)
					{
						continue;
					}
					matchCount++;
					// Filters that aren't set neither disqualify nor add points. A more specific
					// converter therefore outranks a generic one for the same types.
					if(typeConversion.FilterDbTypeSet)
					{
						if(dbTypeDefinition.DBType != typeConversion.FilterDbType)
						{
							continue;
						}
						matchCount++;
					}
					if(typeConversion.FilterLengthSet)
					{
						if(dbTypeDefinition.Length != typeConversion.FilterLength)
						{
							continue;
						}
						matchCount++;
					}
					if(typeConversion.FilterPrecisionSet)
					{
						if(dbTypeDefinition.Precision != typeConversion.FilterPrecision)
						{
							continue;
						}
						matchCount++;
					}
					if(typeConversion.FilterScaleSet)
					{
						if(dbTypeDefinition.Scale != typeConversion.FilterScale)
						{
							continue;
						}
						matchCount++;
					}
				}
				if(matchCount > amountOfFieldMatches)
				{
					toReturn = typeConversion;
					amountOfFieldMatches = matchCount;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Performs the field index resets.
		/// </summary>
		/// <param name="parentLogNode">The parent log node.</param>
		internal void PerformFieldIndexResets(LogNode parentLogNode)
		{
			// the field indexes are reset only when a target object is available (for entities, tyepdviews and sp calls).
			var mappingsToReset = (_entityMappings.Union(_typedViewMappings)).Union(_spCallMappings).Where(m => m.MappedTarget != null);
			bool resetsDone = false;
			foreach(var m in mappingsToReset)
			{
				// Field mappings without a target column are skipped. Only the first element of
				// each field path is ordered, and Distinct keeps that element at its lowest
				// ordinal position. So a field mapped through several columns sorts by its first
				// column.
				var sortedColumns = m.FieldMappings.Where(fm => fm.MappedTarget != null).OrderBy(fm => fm.MappedTarget.OrdinalPosition).Select(fm => fm.MappedFieldWrapper.Path[0]).Distinct().Cast<FieldElement>();
				// TVF call mappings aren't part of this set and keep their field order.
				m.MappedElement.SetNewFieldOrder(sortedColumns);
				resetsDone = true;
			}
			if(resetsDone)
			{
				var fieldIndexResetRoot = new LogNode("Post-refresh Field Index resets", LogNodeType.ExecuteMethodStart);
				parentLogNode.Nodes.Add("PostRefreshFieldIndexresetsFixUps", fieldIndexResetRoot);

				// These messages depend on whether mappings of that kind exist at all, not on
				// whether one of them was actually reset.
				if(_entityMappings.Any())
				{
					fieldIndexResetRoot.Nodes.Add(Guid.NewGuid(), new LogNode("Field indexes on entities were successfully reset to the ordinal order in mapping targets.", LogNodeType.Message));
				}
				if(_typedViewMappings.Any())
				{
					fieldIndexResetRoot.Nodes.Add(Guid.NewGuid(), new LogNode("Field indexes on typed views were successfully reset to the ordinal order in mapping targets.", LogNodeType.Message));
				}
				if(_spCallMappings.Any())
				{
					fieldIndexResetRoot.Nodes.Add(Guid.NewGuid(), new LogNode("Field indexes of parameters of stored procedure calls were successfully reset to the ordinal order in mapping targets.", LogNodeType.Message));
				}
			}
		}


		/// <summary>
		/// Removes the system type converters which aren't in use anymore.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		internal void RemoveInvalidSystemTypeConverters(Project containingProject)
		{
			// first cycle through all field mappings. If a typeconverter isn't in the typeconverters' list, it's unassigned and if it's a system typeconverter a null is returned
			// to keep binding happy. 
			var routingOfSystemTypeConverters = containingProject.GetSystemTypeConverters();
			// Clears system type converters that are no longer routed on each field mapping. TVF
			// call mappings aren't included.
			foreach(var m in _entityMappings.Union(_typedViewMappings).Union(_spCallMappings))
			{
				m.RemoveInvalidSystemTypeConverters(routingOfSystemTypeConverters);
			}

			// cycle through all type conversion specifications in the core type / typeconversion editor: any struct/class converter converting to a custom DesignOnly=true
			// typeconverter have to be removed when the typeconverter isn't defined as system typeconverter anymore.
			var typeConversionsToRemove = new List<TypeConversionDefinition>();
			// The removals are gathered first and applied afterwards, because removing from
			// _typeConversionDefinitions while enumerating it would throw.
			foreach(var tc in _typeConversionDefinitions)
			{
				// Only design-only converters that are no longer registered as system type
				// converters are dropped. Conversions using other converters stay.
				if(tc.ConverterToUse.DesignOnly && !routingOfSystemTypeConverters.ContainsKey(tc.ConverterToUse))
				{
					typeConversionsToRemove.Add(tc);
				}
			}

			foreach(var tr in typeConversionsToRemove)
			{
				_typeConversionDefinitions.Remove(tr);
			}
		}
		#endregion


		#region Serialization methods
		private void PerformAutoAssignTypeConverters(IEnumerable<GroupableModelElementMapping> mappingsToProcess, Project containingProject)
		{
			foreach(var mapping in mappingsToProcess)
			{
				mapping.AutoAssignTypeConverters(containingProject);
			}
		}

		
		/// <summary>
		/// Serializes the entity mappings to the element reader object passed. 
		/// </summary>
		/// <param name="serializer">Serializer.</param>
		private void SerializeEntityMappings(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("EntityMappings");
			// Mappings without a target are never written. The name ordering makes the XML output
			// the same no matter what order the mappings were added in.
			foreach(var mapping in _entityMappings.Where(m=>m.MappedTarget!=null).OrderBy(m=>m.MappedElement.FullName, ApplicationUtils.GetNameOrderingComparer()))
			{
				((EntityMapping)mapping).SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Serializes the typed view mappings to the element reader object passed. 
		/// </summary>
		/// <param name="serializer">Serializer.</param>
		private void SerializeTypedViewMappings(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("TypedViewMappings");
			// Same rule as for entities: mappings without a target are skipped, and the output is
			// sorted by element name.
			foreach(var mapping in _typedViewMappings.Where(m=>m.MappedTarget!=null).OrderBy(m => m.MappedElement.FullName, ApplicationUtils.GetNameOrderingComparer()))
			{
				((TypedViewMapping)mapping).SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		#endregion
	}
}
