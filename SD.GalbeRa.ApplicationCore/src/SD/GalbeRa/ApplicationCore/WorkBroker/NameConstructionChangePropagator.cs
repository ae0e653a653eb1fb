using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.Core;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.TypedViews;
using System;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.WorkBroker
{
	/// <summary>
	/// Workitem class which propagates the changes to the name constructions throughout the project
	/// </summary>
	public class NameConstructionChangePropagator : WorkItemBase
	{
		/// <summary>
		/// Singleton: a second instance added to the collector is merged into the first via Merge,
		/// and its flags are OR-ed into the first.
		/// </summary>
		public NameConstructionChangePropagator()
			: base(true)
		{
		}


		/// <summary>
		/// Merges the given work item with the current workitem
		/// </summary>
		/// <param name="toMerge">To merge.</param>
		public override void Merge(WorkItemBase toMerge)
		{
			// Items of another type are ignored, so merging can only ever add flags of this type.
			var toMergeAsClass = toMerge as NameConstructionChangePropagator;
			if(toMergeAsClass == null)
			{
				return;
			}

			// use the same settings. If one tells to reprocess one group, do it, etc.
			this.GeneralNameConstructionSettingChanged |= toMergeAsClass.GeneralNameConstructionSettingChanged;
			// Flags only accumulate: once any merged item requests a group, it is reprocessed, and
			// a later false never clears it.
			this.ForeignKeyPatternChanged |= toMergeAsClass.ForeignKeyPatternChanged;
			this.ForfPatternChanged |= toMergeAsClass.ForfPatternChanged;
			this.NavigatorManyToManyPatternChanged |= toMergeAsClass.NavigatorManyToManyPatternChanged;
			this.NavigatorOneManyToOnePatternChanged |= toMergeAsClass.NavigatorOneManyToOnePatternChanged;
			this.NavigatorOneToManyPatternChanged |= toMergeAsClass.NavigatorOneToManyPatternChanged;
		}


		/// <summary>
		/// Performs the work on the elements in the current project given
		/// </summary>
		/// <param name="currentProject">The current project containing the elements to process.</param>
		public override void Do(Project currentProject)
		{
			// give all elements a new name with the current default naming strategy. This is also used
			// to update old deserialized project elements.
			if(this.GeneralNameConstructionSettingChanged)
			{
				// Element names are rewritten first, before fields and navigators below are
				// renamed.
				this.ReprocessProjectElementNames(currentProject);
			}

			// for all entities, update FK-fields, Forfs and Navigators if the settings which influence their naming has been given
			// we have to process all entities top-down based on inheritance hierarchy, as a subclass has a schema based on its parent
			// hierarchy. 
			var orderedEntities = currentProject.EntityModel.GetEntitiesTopologicalSortedBasedOnInheritance();
			// Every entity starts at zero so GetValue below always finds an entry. The counters
			// are shared across the passes, so later passes continue from the padding the earlier
			// passes reached.
			var paddingCountersPerEntity = new Dictionary<EntityDefinition, int>();
			foreach(var currentEntity in orderedEntities)
			{
				paddingCountersPerEntity[currentEntity] = 0;
			}
			foreach(var currentEntity in orderedEntities)
			{
				this.ReprocessEntityNormalFieldsNavigators(currentProject, currentEntity, paddingCountersPerEntity);
			}

			// fk fields are inherited along normal relationships as well, top down. So we process this group in the same way as above.
			var orderedEntitiesBasedOnNormalRelationships = currentProject.EntityModel.GetEntitiesTopologicalSortedBasedOnNormalRelationships();
			// Shared across all entities so an FK field reached through more than one relationship
			// is not renamed twice in this run.
			var processedFkFields = new HashSet<FieldElement>();
			foreach(var currentEntity in orderedEntitiesBasedOnNormalRelationships)
			{
				this.ReprocessEntityFkFields(currentProject, processedFkFields, currentEntity, paddingCountersPerEntity);
			}

			foreach(var currentEntity in orderedEntities)
			{
				this.ReprocessEntityForfs(currentProject, currentEntity, paddingCountersPerEntity);
			}

			// Typed views, TVF calls and SP calls only change when the general setting changed;
			// the pattern flags don't affect them.
			foreach(var toProcess in currentProject.TypedViews)
			{
				this.ReprocessGroupableModelElement(currentProject, toProcess);
			}

			foreach(var toProcess in currentProject.TypedLists)
			{
				this.ReprocessTypedList(currentProject, toProcess);
			}

			foreach(var toProcess in currentProject.TvfCalls)
			{
				this.ReprocessGroupableModelElement(currentProject, toProcess);
			}

			foreach(var toProcess in currentProject.SPCalls)
			{
				this.ReprocessGroupableModelElement(currentProject, toProcess);
			}
		}



		/// <summary>
		/// Reprocesses the typed list.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		/// <param name="toProcess">To process.</param>
		private void ReprocessTypedList(Project currentProject, TypedListDefinition toProcess)
		{
			// Aliases are only renamed by the general setting; no pattern flag applies to typed
			// lists.
			if(!this.GeneralNameConstructionSettingChanged)
			{
				return;
			}

			// for typed lists, the field aliases are the unique value within the typed list. All other info (e.g. the entity the field is defined on, the query target etc.)
			// doesn't need to be unique.
			var existingNames = new HashSet<string>();
			// Uniqueness is per typed list: names and padding restart at zero for each list.
			int padding = 0;
			foreach(var toRename in toProcess.Fields)
			{
				string newName = CreateNewFieldName(currentProject, existingNames, ref padding, 
													toRename.FieldAlias);
				toRename.FieldAlias = newName;
				// Stored lowercased so 'Name' and 'name' collide, matching the lowercased check in
				// MakeUniqueName.
				existingNames.Add(newName.ToLowerInvariant());
			}
		}


		/// <summary>
		/// Reprocesses the groupable model element. This also covers TVFs if invoked with a TVF instance.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		/// <param name="toProcess">To process.</param>
		private void ReprocessGroupableModelElement(Project currentProject, GroupableModelElement toProcess)
		{
			if(!this.GeneralNameConstructionSettingChanged)
			{
				return;
			}

			// Names are unique per element only, starting with an empty set and padding 0 for
			// each.
			var existingNames = new HashSet<string>();
			int padding = 0;
			foreach(var toRename in toProcess.Fields)
			{
				string newName = CreateNewFieldName(currentProject, existingNames, ref padding, 
													toRename.Name);
				toRename.Name = newName;
				existingNames.Add(newName.ToLowerInvariant());
			}
		}


		/// <summary>
		/// Reprocesses the entity forfs.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		/// <param name="toProcess">To process.</param>
		/// <param name="paddingCounters">The padding counters.</param>
		private void ReprocessEntityForfs(Project currentProject, EntityDefinition toProcess, Dictionary<EntityDefinition, int> paddingCounters)
		{
			if(!this.GeneralNameConstructionSettingChanged && !this.ForfPatternChanged)
			{
				return;
			}

			// Skips the name set construction when the entity has no Forfs.
			if(toProcess.FieldsMappedOntoRelatedFields.Count <= 0)
			{
				return;
			}

			// Names from the whole containment hierarchy, including the entity's own, so Forfs
			// don't collide with inherited or own fields.
			var existingNames = ProduceNamesInUseForEntity(currentProject, toProcess, false);
			int counter = paddingCounters.GetValue(toProcess);
			foreach(var forf in toProcess.FieldsMappedOntoRelatedFields)
			{
				// The Forfs' own current names are dropped first so a Forf can keep or reuse its
				// name instead of clashing with itself.
				existingNames.Remove(forf.Name.ToLowerInvariant());
			}
			foreach(var forf in toProcess.FieldsMappedOntoRelatedFields)
			{
				string newName =
					CreateNewFieldName(currentProject, existingNames, ref counter,
					this.ForfPatternChanged ? ApplicationUtils.CreateForfName(forf.MappedField, currentProject.Properties) : forf.Name);
				forf.Name = newName;
				existingNames.Add(newName.ToLowerInvariant());
			}
		}


		/// <summary>
		/// Reprocesses the fk fields.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		/// <param name="processedFkFields">The processed fk fields.</param>
		/// <param name="toProcess">To process.</param>
		/// <param name="paddingCounters">The padding counters.</param>
		private void ReprocessEntityFkFields(Project currentProject, HashSet<FieldElement> processedFkFields, EntityDefinition toProcess, Dictionary<EntityDefinition, int> paddingCounters)
		{
			if(!this.GeneralNameConstructionSettingChanged && !this.ForeignKeyPatternChanged)
			{
				return;
			}

			// Only relationships where this entity is the FK side are renamed below.
			var relationships = currentProject.GetAllRelationshipsForEntity(toProcess, false);
			// Continues from the padding reached in the field and navigator pass for this entity.
			int counter = paddingCounters.GetValue(toProcess);
			var existingNames = ProduceNamesInUseForEntity(currentProject, toProcess, false);
			foreach(var predicate in relationships)
			{
				var normalR = predicate as NormalRelationshipEdge;
				if(normalR != null && normalR.EntityFkSide == toProcess)
				{
					foreach(var fieldPair in normalR.FieldRelationships)
					{
						// Fields already renamed while handling another entity, or pairs without
						// an FK field, are left alone.
						if(fieldPair.FkField != null && !processedFkFields.Contains(fieldPair.FkField))
						{
							processedFkFields.Add(fieldPair.FkField);
							existingNames.Remove(fieldPair.FkField.Name.ToLowerInvariant());
							// process
							string newName = this.ForeignKeyPatternChanged ? 
								ApplicationUtils.CreateForeignKeyFieldName(fieldPair.PkField, normalR.NavigatorFkSide, currentProject.Properties) : fieldPair.FkField.Name;
							// Uniqueness is checked against the name set, which holds names in use
							// across the entity's hierarchy.
							newName = CreateNewFieldName(currentProject, existingNames, ref counter, newName);
							existingNames.Add(newName.ToLowerInvariant());
							fieldPair.FkField.Name = newName;
						}
					}
				}
			}
			// update dictionary padding
			paddingCounters[toProcess] = counter;
		}


		/// <summary>
		/// Reprocesses the entity normal fields navigators.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		/// <param name="toProcess">To process.</param>
		/// <param name="paddingCounters">The padding counters.</param>
		private void ReprocessEntityNormalFieldsNavigators(Project currentProject, EntityDefinition toProcess, Dictionary<EntityDefinition, int> paddingCounters)
		{
			// Normal fields use only the general setting; the navigator flags are checked too so
			// navigators get renamed when just a pattern changed.
			if(!this.GeneralNameConstructionSettingChanged && !this.NavigatorManyToManyPatternChanged && !this.NavigatorOneManyToOnePatternChanged && !this.NavigatorOneToManyPatternChanged)
			{
				return;
			}

			// only set the names of entity fields and navigators if they're not owned by a base class, as it's not our task to do that for them.
			var existingNames = ProduceNamesInUseForEntity(currentProject, toProcess, true);
			int counter = paddingCounters.GetValue(toProcess);
			// first set the names of entity fields and navigators, as the names aren't determined. They need to be collision free, and the FK field
			// names are then based on them (and perhaps already existing names too)
			foreach(var field in toProcess.Fields)
			{
				// FK fields are renamed in the separate FK pass, which runs after this one.
				if(field.IsForeignKeyField)
				{
					continue;
				}
				string newName = CreateNewFieldName(currentProject, existingNames, ref counter, field.Name);
				field.Name = newName;
				existingNames.Add(newName.ToLowerInvariant());
			}
			
			// now navigators names
			foreach(var relationship in currentProject.GetAllRelationshipsForEntity(toProcess, false))
			{
				bool checkStart, checkEnd;
				checkStart = checkEnd = false;
				switch(relationship.RelationshipType)
				{
					case EntityRelationshipType.ManyToMany:
						// For m:n both ends are renamed by the same flag; a relationship to itself
						// can set both.
						checkEnd = (relationship.EndVertex == toProcess) && this.NavigatorManyToManyPatternChanged;
						checkStart = (relationship.StartVertex == toProcess) && this.NavigatorManyToManyPatternChanged;
						break;
					case EntityRelationshipType.OneToOne:
						checkEnd = (relationship.EndVertex == toProcess) && this.NavigatorOneManyToOnePatternChanged;
						checkStart = (relationship.StartVertex == toProcess) && this.NavigatorOneManyToOnePatternChanged;
						break;
					case EntityRelationshipType.OneToMany:
						if(relationship.EndVertex == toProcess)
						{
							// The end side of a 1:n is the n:1 navigator, so it follows the
							// 1:1/n:1 pattern flag; for m:1 the roles are reversed.
							checkEnd = this.NavigatorOneManyToOnePatternChanged;
						}
						if(relationship.StartVertex == toProcess)
						{
							checkStart = (relationship.StartVertex == toProcess) && this.NavigatorOneToManyPatternChanged;
						}
						break;
					case EntityRelationshipType.ManyToOne:
						if(relationship.EndVertex == toProcess)
						{
							checkEnd = this.NavigatorOneToManyPatternChanged;
						}
						if(relationship.StartVertex == toProcess)
						{
							checkStart = (relationship.StartVertex == toProcess) && this.NavigatorOneManyToOnePatternChanged;
						}
						break;
				}
				// An empty navigator is never renamed, so an absent navigator is not given a name.
				checkEnd &= !string.IsNullOrEmpty(relationship.EndEntityNavigator);
				checkStart &= !string.IsNullOrEmpty(relationship.StartEntityNavigator);
				// navigators which keep their name are added to the set of names in use
				if(!checkEnd)
				{
					// Navigators kept as they are still reserve their name, so renamed ones can't
					// take it.
					existingNames.Add(relationship.EndEntityNavigator.ToLowerInvariant());
				}
				if(!checkStart)
				{
					existingNames.Add(relationship.StartEntityNavigator.ToLowerInvariant());
				}
				string startName, endName;
				// Both names are computed even when only one side is renamed.
				ApplicationUtils.CreateNavigatorNames(relationship, currentProject.Properties, out startName, out endName);
				// start check
				string newName = relationship.StartEntityNavigator;
				if(checkStart)
				{
					// Shares the entity's padding counter with the fields, so suffixes keep
					// increasing across fields and navigators.
					newName = MakeUniqueName(existingNames, ref counter, startName);
					if(relationship.StartEntityNavigator != newName)
					{
						relationship.StartEntityNavigator = newName;
					}
				}
				// Added even when unchanged so the end navigator can't take the same name.
				existingNames.Add(newName.ToLowerInvariant());
				// end check
				newName = relationship.EndEntityNavigator;
				if(checkEnd)
				{
					newName = MakeUniqueName(existingNames, ref counter, endName);
					if(relationship.EndEntityNavigator != newName)
					{
						relationship.EndEntityNavigator = newName;
					}
				}
				existingNames.Add(newName.ToLowerInvariant());
			}
			// update the dictionary padding
			paddingCounters[toProcess] = counter;
		}


		/// <summary>
		/// Produces the names in use for entity. It doesn't consider the name given of the entity given, as this name can be equal to new names
		/// introduced.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		/// <param name="toProcess">To process.</param>
		/// <param name="excludeDirectlyOwnedNames">flag which names declared directly in the entity definition should be excluded from the result</param>
		/// <returns>Set of element names which are in use by all elements in toProcess's containment hierarchy.</returns>
		private static HashSet<string> ProduceNamesInUseForEntity(Project currentProject, EntityDefinition toProcess, bool excludeDirectlyOwnedNames)
		{
			// Copied into a new set so the result can be changed without touching the project's
			// data.
			var allNamesInUse = new HashSet<string>(currentProject.GetAllNamesInUseByOwnedElementsInCompleteHierarchy(toProcess));
			if(excludeDirectlyOwnedNames)
			{
				// Compared before lowercasing, so only names with exactly the same casing are
				// removed.
				allNamesInUse = new HashSet<string>(allNamesInUse.Except(toProcess.GetAllNamesOfDirectlyOwnedObjects()));
			}
			var lowerCasedSet = new HashSet<string>();
			foreach(var name in allNamesInUse)
			{
				// Lowercased so all uniqueness checks are case-insensitive.
				lowerCasedSet.Add(name.ToLowerInvariant());
			}
			return lowerCasedSet;
		}


		/// <summary>
		/// Reprocesses the project element names.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		private void ReprocessProjectElementNames(Project currentProject)
		{
			if(!this.GeneralNameConstructionSettingChanged)
			{
				return;
			}
			// we're dealing with the names of entities, typed views, typed lists, sp calls and tvf calls. Make sure every name's unique.
			var existingNames = new HashSet<string>();
			int paddingCounter = 0;
			foreach(var toRename in currentProject.GetAllGroupableElements())
			{
				string currentGroupPrefix = string.Empty;
				string newName = CoreUtils.MakeCLSCompliantName(toRename.Name, currentProject.Properties.MakeElementNamePascalCasing, 
																currentProject.Properties.RemoveUnderscoresFromElementName);
				// With groups as separate projects, names only need to be unique within a group,
				// so the lowercased group name is prepended to the key.
				if((currentProject.Properties.GroupUsage == GroupUsageType.AsSeparateProjects) && !String.IsNullOrEmpty(toRename.GroupName))
				{
					currentGroupPrefix = toRename.GroupName.ToLowerInvariant() + ".";
				}
				// The counter is never reset between elements, so suffixes keep rising across all
				// elements once a clash has occurred.
				while(existingNames.Contains(currentGroupPrefix + newName.ToLowerInvariant() + paddingCounter.PaddingCounterToString()))
				{
					paddingCounter++;
				}
				string newCompleteName = newName + paddingCounter.PaddingCounterToString();
				toRename.Name = newCompleteName;
				existingNames.Add(currentGroupPrefix + newCompleteName.ToLowerInvariant());
			}
		}



		/// <summary>
		/// Makes the unique name by appending an integer until a name not present in the given existingNames hash-set is found.
		/// Lowercase invariance is used.
		/// </summary>
		/// <param name="existingNames">The existing names.</param>
		/// <param name="paddingCounter">In: number to start with the counting; Out: the last padding counter too created a new name.</param>
		/// <param name="newName">The new name.</param>
		/// <returns></returns>
		private static string MakeUniqueName(HashSet<string> existingNames, ref int paddingCounter, 
											 string newName)
		{
			// The counter is only increased, never reset, so a name can get a suffix higher than
			// its own clashes need.
			while(existingNames.Contains(newName.ToLowerInvariant() + paddingCounter.PaddingCounterToString()))
			{
				paddingCounter++;
			}
			// The original casing is kept; only the lookup is lowercased. The caller adds the
			// result to the set.
			return (newName + paddingCounter.PaddingCounterToString());
		}


		/// <summary>
		/// Creates the new field name based on the current name, and the naming algorithm selected and makes it unique by appending an integer
		/// as long as a unique name can't be constructed.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		/// <param name="existingNames">The existing names.</param>
		/// <param name="paddingCounter">In: number to start with the counting; Out: the last padding counter too created a new name.</param>
		/// <param name="currentName">The current name.</param>
		/// <returns></returns>
		private string CreateNewFieldName(Project currentProject, HashSet<string> existingNames, ref int paddingCounter, 
										  string currentName)
		{
			// Without the general setting the name is only made unique, not reformatted.
			string newName = (this.GeneralNameConstructionSettingChanged) ?
								CoreUtils.MakeCLSCompliantName(currentName, currentProject.Properties.MakeElementNamePascalCasing, 
															   currentProject.Properties.RemoveUnderscoresFromElementName) : currentName;
			newName = MakeUniqueName(existingNames, ref paddingCounter, newName);
			return newName;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the flag which signals the propagator that the general name construction has been changed, so that renaming is necessary.
		/// </summary>
		public bool GeneralNameConstructionSettingChanged { get; set; }

		/// <summary>
		/// Gets or sets the flag which signals that the naming pattern for Forfs has been changed.
		/// </summary>
		public bool ForfPatternChanged { get; set; }

		/// <summary>
		/// Gets or sets the flag which signals that the naming pattern for foreign key fields has been changed.
		/// </summary>
		public bool ForeignKeyPatternChanged { get; set; }

		/// <summary>
		/// Gets or sets the flag which signals that the naming pattern for Navigators representing a m:n relationship has been changed.
		/// </summary>
		public bool NavigatorManyToManyPatternChanged { get; set; }

		/// <summary>
		/// Gets or sets the flag which signals that the naming pattern for Navigators representing a 1:1 and n:1 relationship has been changed.
		/// </summary>
		public bool NavigatorOneManyToOnePatternChanged { get; set; }

		/// <summary>
		/// Gets or sets the flag which signals that the naming pattern for Navigators representing a 1:n relationship has been changed.
		/// </summary>
		public bool NavigatorOneToManyPatternChanged { get; set; }
		#endregion
	}
}
