using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.Algorithmia.Commands;

namespace SD.GalbeRa.ApplicationCore.MetaData
{
	/// <summary>
	/// Class which performs all actions required during a catalog refresh
	/// </summary>
	internal sealed class CatalogRefresher
	{
		#region Class Member declarations
		private readonly DBCatalog _refreshedCatalog;
		private readonly DBCatalog _newCatalog;
		private readonly Project _currentProject;
		private readonly Dictionary<EntityDefinition, IProjectElementMapTargetElement> _entityToNewTargetElement;
		private readonly Dictionary<TypedViewDefinition, IProjectElementMapTargetElement> _typedViewToNewTargetElement;
		private readonly Dictionary<SPCallDefinition, IProjectElementMapTargetElement> _spCallToNewTargetElement;
		private readonly Dictionary<TvfCallDefinition, IProjectElementMapTargetElement> _tvfCallToNewTargetElement;
		private readonly UserConfiguration _preferences;
		private LogNode _activityLog;
		private readonly MultiValueDictionary<Type, TypeShortcut> _typeShortcutsPerType;
		private DatabaseDriverConfiguration _driverConfig;
		#endregion

		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="CatalogRefresher"/> class.
		/// </summary>
		/// <param name="currentProject">The current active project.</param>
		/// <param name="refreshedCatalog">The old catalog.</param>
		/// <param name="newCatalog">The new catalog.</param>
		/// <param name="preferences">The user preferences.</param>
		/// <param name="driverConfig">The db driver configuration.</param>
		public CatalogRefresher(Project currentProject, DBCatalog refreshedCatalog, DBCatalog newCatalog, UserConfiguration preferences, DatabaseDriverConfiguration driverConfig)
		{
			ArgumentVerifier.CantBeNull(currentProject, "currentProject");
			ArgumentVerifier.CantBeNull(refreshedCatalog, "refreshedCatalog");
			ArgumentVerifier.CantBeNull(newCatalog, "newCatalog");
			ArgumentVerifier.CantBeNull(preferences, "preferences");
			ArgumentVerifier.CantBeNull(driverConfig, "driverConfig");
			_currentProject = currentProject;
			_newCatalog = newCatalog;
			_refreshedCatalog = refreshedCatalog;
			_entityToNewTargetElement = new Dictionary<EntityDefinition, IProjectElementMapTargetElement>();
			_typedViewToNewTargetElement = new Dictionary<TypedViewDefinition, IProjectElementMapTargetElement>();
			_spCallToNewTargetElement = new Dictionary<SPCallDefinition, IProjectElementMapTargetElement>();
			_tvfCallToNewTargetElement = new Dictionary<TvfCallDefinition, IProjectElementMapTargetElement>();
			_preferences = preferences;
			_activityLog = null;
			_typeShortcutsPerType = _currentProject.GetAllTypeShortcutsByType();
			_driverConfig=driverConfig;
		}
		#endregion

		#region Class Public methods
		/// <summary>
		/// Main entry point for preforming the logic associated with the migration of on-project existing 
		/// entity/typedview/sp calls to a new catalog
		/// </summary>
		public void MigrateProjectToNewCatalog()
		{
			_activityLog = new LogNode("Migration of project elements to new catalogs", LogNodeType.Refresh);

			//This has to be the first set of actions done before migrating that will raise events as it will load the schema info if its required
			//Any also mark isChanged logic will mark the respective entities as dirty
			CopyExistingTablesAndSequencesForSchemasWithMixedSyncMode();
			// Sync sources are copied only after the schemas are moved and copied. A schema moved
			// as a whole keeps its own settings, and this pass then covers the schemas that exist
			// in both catalogs.
			CopySyncSourcesForSchemas();
			
			// Each Migrate call returns null when no element of that kind was mapped into the
			// refreshed catalog, so only non-empty sections appear in the log.
			LogNode migratedEntitiesLog = MigrateEntities();
			if(migratedEntitiesLog != null)
			{
				_activityLog.Nodes.Add("Entities", migratedEntitiesLog);
			}

			LogNode migratedTypedViewsLog = MigrateTypedViews();
			if(migratedTypedViewsLog != null)
			{
				_activityLog.Nodes.Add("TypedViews", migratedTypedViewsLog);
			}

			LogNode migratedSPCallsLog = MigrateSPCalls();
			if(migratedSPCallsLog != null)
			{
				_activityLog.Nodes.Add("SPCalls", migratedSPCallsLog);
			}

			LogNode migratedTvfCallsLog = MigrateTvfCalls();
			if(migratedTvfCallsLog != null)
			{
				_activityLog.Nodes.Add("TvfCalls", migratedTvfCallsLog);
			}

			// When the project does not store sync times, every schema's last-sync timestamp in
			// the new catalog is cleared, so the project file never carries it.
			if(!_currentProject.Properties.StoreTimeLastSyncIntoProject)
			{
				foreach(DBSchema schema in _newCatalog.Schemas)
				{
					schema.LastSyncWithDatabaseUTC = null;
				}
			}
		}


		/// <summary>
		/// Performs a metadata refresh, following the caller preferences for what and how to do it.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="populatedCatalogs">The populated catalogs containing the new metadata</param>
		/// <param name="preferences">The user preferences.</param>
		/// <param name="callBacks">The call backs for reporting the progress of the refresh.</param>
		/// <returns>
		/// The log which logs all activity performed by the method.
		/// </returns>
		internal static LogNode RefreshMetaData(Project containingProject, string driverID, List<DBCatalog> populatedCatalogs,
														UserConfiguration preferences, Dictionary<ProgressCallBack, Object> callBacks)
		{
			bool eventsStateBefore = false;
			try
			{
				// Everything the refresh does runs outside the undo queue, with command events
				// switched off. The finally block restores the previous event state and ends the
				// non-undoable period even if the refresh throws.
				CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
				eventsStateBefore = CommandQueueManagerSingleton.GetInstance().RaiseEvents;
				CommandQueueManagerSingleton.GetInstance().RaiseEvents = false;

				// Name validation is off while the metadata refresh runs, because refreshed
				// elements can temporarily share names. FixDuplicateNamesAfterRefresh resolves
				// those clashes right after validation is switched back on. The finally block
				// switches validation back on as well, covering an exception.
				EntityModelNameValidator.EnableEntityModelNameValidation = false;
				LogNode refreshActivity = containingProject.MetaData.RefreshMetaData(driverID, populatedCatalogs, containingProject, preferences, callBacks);
				EntityModelNameValidator.EnableEntityModelNameValidation = true;

				FixDuplicateNamesAfterRefresh(containingProject, refreshActivity);

				// Type shortcuts are added for CLR types of user-defined types found in the
				// refreshed metadata, before any new elements are created from it below.
				containingProject.AutoAddTypeShortcutsForNETTypes(containingProject.MetaData.GetAllUDTCLRTypesFromMetaData());
				
				if (containingProject.Properties.AddNewElementsAfterRelationalModelDataSync)
				{
					AddNewFoundElementsToProjectAfterRefresh(containingProject, populatedCatalogs, refreshActivity);
				}
				return refreshActivity;
			}
			finally
			{
				EntityModelNameValidator.EnableEntityModelNameValidation = true;
				CommandQueueManagerSingleton.GetInstance().RaiseEvents = eventsStateBefore;
				CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			}
		}


		/// <summary>
		/// Migrates the relationships and unique constraints.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="preferences">The user preferences.</param>
		/// <param name="populatedCatalogs">The populated catalogs containing the new metadata</param>
		/// <param name="beforeRefreshRelationshipsToMetaDataElements">The before refresh relationships to meta data elements.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		internal static void MigrateRelationshipsAndUniqueConstraints(Project containingProject, string driverID, UserConfiguration preferences, IEnumerable<DBCatalog> populatedCatalogs, 
																	Dictionary<NormalRelationshipEdge, Pair<DBForeignKeyConstraint, DBUniqueConstraint>> beforeRefreshRelationshipsToMetaDataElements, LogNode parentLogNode)
		{
			LogNode refreshLogNode = new LogNode("Migration of relationships and unique constraints", LogNodeType.Relationships);
			parentLogNode.Nodes.Add("RelationshipsUcRefresh", refreshLogNode);
			Dictionary<NormalRelationshipEdge, Pair<DBForeignKeyConstraint, DBUniqueConstraint>> afterRefreshRelationshipsToMetaDataElements = containingProject.RetrieveNormalRelationshipEdgesToMetaDataElementsPairs(driverID);
			Dictionary<UniqueConstraint, DBUniqueConstraint> afterRefreshUniqueConstraintsToMetaDataElements = containingProject.RetrieveUniqueConstraintsToMetaDataElementPairs(driverID, true);
			Dictionary<InheritanceEdge, DBForeignKeyConstraint> afterRefreshInheritanceRelationshipsToMetaDataElements = containingProject.RetrieveInheritanceEdgesToMetaDataElementPairs(driverID);
			bool relationshipsFollowFKConstraints = containingProject.Properties.RelationshipsFollowDBForeignKeyConstraints;
			bool ucsFollowDBUcs = containingProject.Properties.UniqueConstraintsFollowDBUniqueConstraints;

			// We need to keep track of all added/changed/non-existent unique constraints. It maybe the case that not all
			// uniqueconstraint-to-ucmetadataelement pairs are returned by retrieveucstometadataelementspairs, e.g. a uc is based on an non-existent PK. It's better
			// to remove the ucs after the refresh, than to remove them after reverse engineering has occurred so reverse engineering won't re-create them as we cache this set
			// and pass it to the UC reverse engineering routines.
			HashSet<DBUniqueConstraint> ucsToIgnore = new HashSet<DBUniqueConstraint>();

			// Get all entities which are mapped on an element which was synced (so the catalog of the mapped element was synced with DB prior to
			// calling this method)
			MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition> allMappedEntitiesPerTarget = containingProject.GetAllMappedEntitiesPerTarget(driverID);
			// Only entities mapped onto schemas that are synced with the database take part in
			// dropping or rewriting relationships. Relationships between entities on modelled
			// schemas are kept as they are.
			HashSet<EntityDefinition> entitiesMappedOnDatabaseSyncedElements = new HashSet<EntityDefinition>(
				allMappedEntitiesPerTarget.Where(kvp=>kvp.Key.ContainingSchema.EffectiveSyncSource==SyncSourceType.Database).SelectMany(kvp=>kvp.Value));

			// Remove LDM inheritance relationships which targets aren't valid anymore (if the schema they were in was synced, so we know the target
			// elements are gone). Do this also when there's no database definition, e.g. if the database is configured to be a non-existent one as the user might
			// have provided an override which disabled the target per type inheritance. If the user has chosen to let entities which are mapped onto this view
			// keep their inheritance hierarchy, they'll have an override.
			if (containingProject.Properties.TargetPerEntityEdgesRequireBackingFkConstraint)
			{
				// remove the relationships from the entities directly and from the list.
				foreach (InheritanceEdge edge in afterRefreshInheritanceRelationshipsToMetaDataElements.Where(kvp => kvp.Value == null).Select(kvp => kvp.Key))
				{
					if (CheckIfRelationshipReliesOnTargetElements(containingProject, edge, driverID) && (entitiesMappedOnDatabaseSyncedElements.Contains(edge.EndVertex) || entitiesMappedOnDatabaseSyncedElements.Contains(edge.StartVertex)))
					{
						refreshLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("The entity '{1}' is no longer a sub-type of entity '{0}' as the essential foreign key constraint between their targets wasn't found in the refreshed relational model data.", edge.EndVertex.FullName, edge.StartVertex.FullName), LogNodeType.DataDependentUpdate));
						// The inheritance edge refers to an fk which doesn't exist anymore.
						containingProject.SetSuperTypeForEntity(edge.StartVertex, null, InheritanceHierarchyType.TargetPerEntity);
					}
				}
			}

			//Run the FK sync logic only if project/user indicated they should match FK constraints
			if (relationshipsFollowFKConstraints)
			{
                // STEP 1: Try to follow changes to existing FK constraints in DB for all relationships, where the backing information is already there.
				//		The fk constraints are matched with the relationships in the project. When the kvp has a 'null' value, the relationship has become
				//		invalid with the new dataset and has to be removed as it has no backing FK constraint in the refreshed catalogs.
				IEnumerable<NormalRelationshipEdge> toRemove = afterRefreshRelationshipsToMetaDataElements.Where(kvp => kvp.Value == null).Select(kvp => kvp.Key).ToList();
                foreach (NormalRelationshipEdge edge in toRemove)
                {
                    // remove
					if (CheckIfRelationshipReliesOnTargetElements(containingProject, edge, driverID) && (entitiesMappedOnDatabaseSyncedElements.Contains(edge.EndVertex) || entitiesMappedOnDatabaseSyncedElements.Contains(edge.StartVertex)))
					{
						refreshLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("The relationship '{0}' has been removed because its underlying foreign key constraint wasn't found in the refreshed relational model data.", edge.FullDescription), LogNodeType.DataDependentUpdate));
						containingProject.RemoveRelationship(edge);
						afterRefreshRelationshipsToMetaDataElements.Remove(edge);
					}
				}

				//Get useful RDBMS features
				DBDriverBase driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);

				// Update and delete rules are only copied from the database when the driver
				// reports that the database supports them, so a database without them leaves the
				// project values in place.
				bool referentialActionOnUpdateExists = driver.RdbmsFunctionalityAspects.Any(a => a == RdbmsFunctionalityAspect.ReferentialActionOnUpdateExists);
				bool referentialActionOnDeleteExists = driver.RdbmsFunctionalityAspects.Any(a => a == RdbmsFunctionalityAspect.ReferentialActionOnDeleteExists);

				//STEP 2: For the existing FK metadata elements, check if they still match the stored definition. If one or more properties
				//of the FK constraint are different, set the property accordingly.
				foreach (KeyValuePair<NormalRelationshipEdge, Pair<DBForeignKeyConstraint, DBUniqueConstraint>> kvp in afterRefreshRelationshipsToMetaDataElements)
				{
					if (!kvp.Key.ModelOnly && (entitiesMappedOnDatabaseSyncedElements.Contains(kvp.Key.EndVertex) || entitiesMappedOnDatabaseSyncedElements.Contains(kvp.Key.StartVertex)))
					{
						Pair<DBForeignKeyConstraint, DBUniqueConstraint> beforeRefreshFkPair = beforeRefreshRelationshipsToMetaDataElements.GetValue(kvp.Key);
						if (beforeRefreshFkPair != null && kvp.Value != null)
						{
							// re-match properties of FK constraint and relationship, if they are different
							DBTable appliesToTable = kvp.Value.Value1.AppliesToTable;
							// Rules and multiplicity are only rematched when the FK's table is in
							// a synced schema, or when it has no table.
							if (appliesToTable == null || appliesToTable.ContainingSchema.EffectiveSyncSource == SyncSourceType.Database)
							{
								if (referentialActionOnUpdateExists && kvp.Key.UpdateRuleAction != kvp.Value.Value1.UpdateRuleAction)
								{
									refreshLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("The update rule of the relationship '{0}' has been changed from '{1}' to '{2}'.", kvp.Key.FullDescription, kvp.Key.UpdateRuleAction, kvp.Value.Value1.UpdateRuleAction), LogNodeType.DataDependentUpdate));
									kvp.Key.UpdateRuleAction = kvp.Value.Value1.UpdateRuleAction;
								}
								if (referentialActionOnDeleteExists && kvp.Key.DeleteRuleAction != kvp.Value.Value1.DeleteRuleAction)
								{
									refreshLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("The delete rule of the relationship '{0}' has been changed from '{1}' to '{2}'.", kvp.Key.FullDescription, kvp.Key.DeleteRuleAction, kvp.Value.Value1.DeleteRuleAction), LogNodeType.DataDependentUpdate));
									kvp.Key.DeleteRuleAction = kvp.Value.Value1.DeleteRuleAction;
								}
								// When a backing unique constraint on the FK side appeared or
								// disappeared, 1:n and m:1 become 1:1, and 1:1 goes back to 1:n or
								// m:1 depending on which side holds the PK. Other relationship
								// types are skipped.
								if ((beforeRefreshFkPair.Value2 == null && kvp.Value.Value2 != null) || (beforeRefreshFkPair.Value2 != null && kvp.Value.Value2 == null))
								{
									// uc associated with relationship has changed
									EntityRelationshipType newRelType;
									switch (kvp.Key.RelationshipType)
									{
										case EntityRelationshipType.OneToMany:
										case EntityRelationshipType.ManyToOne:
											newRelType = EntityRelationshipType.OneToOne;
											break;
										case EntityRelationshipType.OneToOne:
											newRelType = kvp.Key.StartEntityIsPkSide ? EntityRelationshipType.OneToMany : EntityRelationshipType.ManyToOne;
											break;
										default:
											continue;
									}
									refreshLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("The type of the relationship '{0}' has been changed from '{1}' to '{2}'.", kvp.Key.FullDescription, kvp.Key.RelationshipType, newRelType), LogNodeType.DataDependentUpdate));
									kvp.Key.RelationshipType = newRelType;
								}
							}
						}
					}
				}


				// Step 3: Get all FK constraints which are already targeted by model relationships, so these aren't reverse engineered again.
				MultiValueDictionary<string, DBForeignKeyConstraint> fksToProcess = ApplicationUtils.GetAllForeignKeyConstraintsTargetedByModelRelationships(afterRefreshRelationshipsToMetaDataElements, afterRefreshInheritanceRelationshipsToMetaDataElements);

				// step 4: all remaining pairs of FKs which are not used already by existing model relationships can be reverse engineered.
				MultiValueDictionary<EntityDefinition, string> preventDuplicateRelationshipJoins;
				// ucsToIgnore is replaced by the set that reverse engineering returns. Unique
				// constraints consumed by new 1:1 relationships are therefore not also turned into
				// unique constraints later.
				List<NormalRelationshipEdge> edges = ReverseEngineeringService.ReverseEngineerNormalRelationships(containingProject, new HashSet<DBCatalog>(populatedCatalogs), new HashSet<EntityDefinition>(containingProject.GetAllEntities()), allMappedEntitiesPerTarget, driverID, fksToProcess, true, out ucsToIgnore, out preventDuplicateRelationshipJoins);

				foreach (NormalRelationshipEdge edge in edges)
				{
					containingProject.AddRelationship(edge);
					refreshLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("New relationship '{0}' added between '{1}' and '{2}'.", edge.FullDescription, edge.StartVertex.FullName, edge.EndVertex.FullName), LogNodeType.DataDependentUpdate));
					GroupableModelElementMapping mapping = containingProject.GetGroupableModelElementMapping(edge.EntityFkSide, driverID);
					IEnumerable<FieldElement> newlyAddedFields = edge.GetFkFieldsFromFkSide();
					// New relationships put FK fields on the FK-side entity. They receive empty
					// mappings in that entity's other mappings as well.
					AddEmptyFieldMappingsInSiblingMappings(containingProject, newlyAddedFields, edge.EntityFkSide, mapping);
				}

				//Step 5: Reverse engineer indirect relationships (i.e. M:N for each two n:1 relationships to the same target entity in the same aggregate).
				IEnumerable<IndirectRelationshipEdge> indirectRelationships = ReverseEngineeringService.ReverseEngineerIndirectRelationships(containingProject, edges, preventDuplicateRelationshipJoins);
				foreach (IndirectRelationshipEdge edge in indirectRelationships)
				{
					containingProject.AddRelationship(edge);
					refreshLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("New relationship '{0}' added between '{1}' and '{2}'.", edge.FullDescription, edge.StartVertex.FullName, edge.EndVertex.FullName), LogNodeType.DataDependentUpdate));
				}
			}
			
			//Add all ucs to the ignore list which already are relationships in the project between entities not mapped on synced elements. These ucs can't be added as unique constraints.
			foreach (DBUniqueConstraint fk in afterRefreshRelationshipsToMetaDataElements.Where(kvp => kvp.Value != null && kvp.Value.Value2 != null && !entitiesMappedOnDatabaseSyncedElements.Contains(kvp.Key.EndVertex) && !entitiesMappedOnDatabaseSyncedElements.Contains(kvp.Key.StartVertex)).Select(kvp =>kvp.Value.Value2))
			{
				ucsToIgnore.Add(fk);
			}

			//Run the Unique constraint sync logic only if project/user indicated they should match UC constraints
			if (ucsFollowDBUcs)
			{
				// Model unique constraints are removed when their database constraint is gone or
				// is now used by a relationship. Value types are only warned about, because they
				// can't be changed during a refresh.
				foreach (UniqueConstraint uc in afterRefreshUniqueConstraintsToMetaDataElements.Where(kvp => kvp.Value==null || ucsToIgnore.Any(dbUc => dbUc == kvp.Value)).Select(kvp => kvp.Key))
				{
					//compute here whether the uc is part of a valuetype or not.
					if (uc.Count > 0)
					{
						GroupableModelElement containingElement = uc[0].ContainingElement;
						ValueTypeDefinition containingElementAsValueType = containingElement as ValueTypeDefinition;
						if (containingElementAsValueType == null)
						{
							// remove
							((EntityDefinition)containingElement).UniqueConstraints.Remove(uc);
							refreshLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("The unique constraint '{0}' has been removed from entity '{1}' because its underling unique constraint couldn't be found in the refreshed relational model data or it's now a unique constraint for a 1:1 relationship.", uc.Name, containingElement.FullName), LogNodeType.DataDependentUpdate));
						}
						else
						{
							// the uc isn't removed from the value type here; the user gets a warning message with corrections so he can act.
							refreshLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("For the unique constraint '{0}' contained in value-type '{1}', the underling unique constraint couldn't be found in the refreshed relational model data or it's now a unique constraint for a 1:1 relationship and should be removed. See Error List pane for more information about how to correct this manually.", uc.Name, containingElement.FullName), LogNodeType.Warning));
							MessageManagerSingleton.GetInstance().DispatchMessage(new WarningMessage(MessageSourceConstants.PerformingSyncTasks, "DZ0012", true, "The unique constraint '{0}', contained in value-type '{1}' doesn't have an underlying unique constraint in the refreshed relational model data or it's now a unique constraint for a 1:1 relationship and should be removed, however this has to be done manually because value-types can't be altered during a refresh.", 
								uc.Name, containingElementAsValueType.FullName).AddCorrection("Open containing element '{0}' in its editor and manually correct the errors.".AsFormatted(containingElementAsValueType.FullName), (int)WarningMessageCorrections.GoTo, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(containingElementAsValueType.CreateSourceLocationDataObject()), CorrectionActionType.None).AddCorrection("Remove unique constraint '{0}' from value type '{1}'".AsFormatted(uc.Name, containingElementAsValueType.FullName), (int)WarningMessageCorrections.RemoveUc, () => containingElementAsValueType.UniqueConstraints.Remove(uc), CorrectionActionType.None)
							);
						}
					}
				}

				//The remaining pairs of uc-> backing db uc constraint which weren't found in the project through reverse engineering can be re-applied.
				//We keep the ucs we ignore in a HashSet, so the re-apply code executed in the reverse engineering service will disregard these UCs, this enables
				//us to have an empty list after the reverse engineering has finished provided the project didn't contain ucs which were unknown to the project
				//before.
				foreach (KeyValuePair<UniqueConstraint, DBUniqueConstraint> kvp in afterRefreshUniqueConstraintsToMetaDataElements)
				{
					ucsToIgnore.Add(kvp.Value);
				}
				ReverseEngineeringService.ReverseEngineerUniqueConstraints(containingProject, allMappedEntitiesPerTarget, ucsToIgnore, driverID);
			}
		}


		/// <summary>
		/// Checks if the new metadata has new entries which weren't there before, and automatically adds them to the project
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="populatedCatalogs">The populated catalogs containing the new metadata</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		internal static void AddNewFoundElementsToProjectAfterRefresh(Project containingProject, IEnumerable<DBCatalog> populatedCatalogs, LogNode parentLogNode)
		{
			LogNode newElementsLogNode = new LogNode("New elements found and added to project", LogNodeType.Message);
			parentLogNode.Nodes.Add("New elements added", newElementsLogNode);

			// get all existing targets
			IEnumerable<IProjectElementMapTargetElement> allTargets = populatedCatalogs.SelectMany(c=>c.GetAllMappableTargets(), (c,m)=>m);
			
			// Entities
			LogNode entitiesNode = new LogNode("Entities", LogNodeType.EntityUpdated);
			newElementsLogNode.Nodes.Add("Entities", entitiesNode);
			IEnumerable<IProjectElementMapTargetElement> elementCollection = allTargets.Where(m=>m.ElementType==ProjectElementMapTargetElementType.Table);
			if(containingProject.Properties.AddNewViewsAsEntitiesAfterRelationalModelDataSync)
			{
				elementCollection = elementCollection.Union(allTargets.Where(m=>m.ElementType==ProjectElementMapTargetElementType.View));
			}
			// Targets that already have an element mapped onto them are skipped, so only unmapped
			// tables, and views if enabled, become new entities.
			List<RawElementDefinition> newEntities = containingProject.CreateRawElementDefinitionsFromTargets(elementCollection.ToList(), ProjectElementType.Entity).Where(red => !red.TargetHasAlreadyElementMapped).ToList();
			containingProject.CreateNewEntityDefinitionsFromRawDefinitions(newEntities);

			foreach(RawElementDefinition red in newEntities)
			{
				LogNode newEntityLog = new LogNode(("New Entity added: '{0}', mapped onto {1} '{2}'".AsFormatted(red.ElementName, red.Target.ElementType, red.Target.FullName)), LogNodeType.Information);
				entitiesNode.Nodes.Add("New entity added: " + red.ElementName, newEntityLog);
			}
			if(newEntities.Count<=0)
			{
				entitiesNode.Nodes.Add(Guid.NewGuid(), new LogNode("None", LogNodeType.Information));
			}

			// Typedviews
			LogNode typedViewNode = new LogNode("Typed views", LogNodeType.TypedViewUpdated);
			newElementsLogNode.Nodes.Add("Typed Views", typedViewNode);
			// Views can become both entities and typed views. The typed view pass runs after the
			// entity pass, so a view that was just used for an entity is already mapped and is
			// skipped.
			elementCollection = allTargets.Where(m=>m.ElementType==ProjectElementMapTargetElementType.View);
			List<RawElementDefinition> newTypedViews = containingProject.CreateRawElementDefinitionsFromTargets(elementCollection.ToList(), ProjectElementType.TypedView).Where(red => !red.TargetHasAlreadyElementMapped).ToList();
			containingProject.CreateNewTypedViewDefinitionsFromRawDefinitions(newTypedViews);

			foreach (RawElementDefinition red in newTypedViews)
			{
				LogNode newTypedViewLog = new LogNode(string.Format("New Typed View added: '{0}', mapped onto view '{1}'", red.ElementName, red.Target.FullName), LogNodeType.Information);
				typedViewNode.Nodes.Add("New typed view added: " + red.ElementName, newTypedViewLog);
			}
			if(newTypedViews.Count<=0)
			{
				typedViewNode.Nodes.Add(Guid.NewGuid(), new LogNode("None", LogNodeType.Information));
			}

			// SP calls
			LogNode SPCallsNode = new LogNode("Stored procedure calls", LogNodeType.SPCallUpdate);
			newElementsLogNode.Nodes.Add("Action SP Calls", SPCallsNode);
			elementCollection = allTargets.Where(m=>m.ElementType==ProjectElementMapTargetElementType.StoredProcedure);
			List<RawElementDefinition> newSPCalls = containingProject.CreateRawElementDefinitionsFromTargets(elementCollection.ToList(), ProjectElementType.SPCall).Where(red => !red.TargetHasAlreadyElementMapped).ToList();
			containingProject.CreateNewSPCallDefinitionsFromRawDefinitions(newSPCalls);

			foreach (RawElementDefinition red in newSPCalls)
			{
				LogNode newSPCallLog = new LogNode(string.Format("New Stored procedure call added: '{0}', mapped onto '{1}'", red.ElementName, red.Target.FullName), LogNodeType.Information);
				SPCallsNode.Nodes.Add("New Action SP Call added: " + red.ElementName, newSPCallLog);
			}
			if(newSPCalls.Count<=0)
			{
				SPCallsNode.Nodes.Add(Guid.NewGuid(), new LogNode("None", LogNodeType.Information));
			}
		}


		/// <summary>
		/// Performs post refresh fix ups.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		/// <param name="preferences">The user preferences.</param>
		/// <param name="currentAutomaticNavigatorNamesForRelationships">The current automatic navigator names for relationships.</param>
		internal static void PerformPostRefreshFixUps(Project containingProject, LogNode parentLogNode, UserConfiguration preferences, Dictionary<RelationshipEdge, Pair<string, string>> currentAutomaticNavigatorNamesForRelationships)
		{
			if (!containingProject.Properties.SyncMappedElementNamesAfterRelationalModelDataSync)
				return;
			bool syncRenamedElements = containingProject.Properties.SyncRenamedMappedElementNamesAfterRelationalModelDataSync;

			LogNode postRefreshFixUpLogNode = new LogNode("Post-refresh entity model fixups", LogNodeType.Relationships);
			parentLogNode.Nodes.Add("PostRefreshFixUpsEntities", postRefreshFixUpLogNode);

			// fix auto-generated navigator names on relationship edges
			Dictionary<RelationshipEdge, Pair<string, string>> afterRefreshAutomaticNavigatorNamesForRelationships = containingProject.RetrieveAutomaticNavigatorNamesForRelationships();
			foreach (RelationshipEdge edge in containingProject.EntityModel.Edges)
			{
				RelationshipEdge edgeForProcessing = edge;
				Pair<string, string> currentNavigatorNamesPair = currentAutomaticNavigatorNamesForRelationships.GetValue(edge);
				Pair<string, string> afterRefreshNavigatorNamesPair = afterRefreshAutomaticNavigatorNamesForRelationships.GetValue(edge);
				if ((afterRefreshNavigatorNamesPair != null) && (currentNavigatorNamesPair != null))
				{
					if (!string.IsNullOrEmpty(edge.StartEntityNavigator))
					{
						string oldStartNavigator = edge.StartEntityNavigator;
						if (ApplicationUtils.SyncName((s) => edgeForProcessing.StartEntityNavigator = s, edge.StartEntityNavigator, currentNavigatorNamesPair.Value1, afterRefreshNavigatorNamesPair.Value1,
							true, syncRenamedElements))
						{
							postRefreshFixUpLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Navigator '{0}' in entity '{1}' mapped onto relationship '{2}' has been renamed to '{3}' (Sync with name of target)".AsFormatted(oldStartNavigator, edge.StartVertex.FullName, edge.FullDescription, afterRefreshNavigatorNamesPair.Value1), LogNodeType.DataDependentUpdate));
						}
					}
					if (!string.IsNullOrEmpty(edge.EndEntityNavigator))
					{
						string oldEndNavigator = edge.EndEntityNavigator;
						if (ApplicationUtils.SyncName((s) => edgeForProcessing.EndEntityNavigator = s, edge.EndEntityNavigator, currentNavigatorNamesPair.Value2, afterRefreshNavigatorNamesPair.Value2,
							true, syncRenamedElements))
						{
							postRefreshFixUpLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Navigator '{0}' in entity '{1}' mapped onto relationship '{2}' has been renamed to '{3}' (Sync with name of target)".AsFormatted(oldEndNavigator, edge.EndVertex.FullName, edge.FullDescription, afterRefreshNavigatorNamesPair.Value2), LogNodeType.DataDependentUpdate));
						}
					}
				}
			}
			// This line is logged whenever sync of mapped names is switched on, whether or not any
			// navigator was renamed.
			postRefreshFixUpLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Completed successfully", LogNodeType.Information));
		}

		#endregion

		#region Class Private methods

		/// <summary>
		/// Copies the sync sources for schemas from the refreshed catalog into the new catalog
		/// </summary>
		private void CopySyncSourcesForSchemas()
		{
			foreach(DBSchema schemaToMigrate in _refreshedCatalog.Schemas.Where(s=>s.LocalOverrideSyncSource.HasValue).ToList())
			{
				// Schema owner names are compared ignoring case here, so an owner that only
				// changed case still picks up its override.
				DBSchema newSchema = _newCatalog.FindSchemaByName(schemaToMigrate.SchemaOwner, true);
				if(newSchema!=null)
				{
					// don't try to apply the effective sync source, as the catalog source may change, that's why we apply the local override sync source
					// explicitly.
					newSchema.LocalOverrideSyncSource = schemaToMigrate.LocalOverrideSyncSource;
					newSchema.SyncSource = schemaToMigrate.SyncSource;
				}
			}
		}


		/// <summary>
		/// Copies the tables, sequences and PK constraints in mixed schemas (containing model only and db synced elements) of the new catalog. If the pk side of 
		///an fk sfield in a db synced element is stored in a model only schema, we recreate the relationships in the project.
		/// </summary>
		private void CopyExistingTablesAndSequencesForSchemasWithMixedSyncMode()
		{
			foreach(DBSchema schema in _refreshedCatalog.Schemas.ToList())
			{
				// Model-based schemas move over whole, but only when the new catalog has no schema
				// with that owner. Mixed schemas only have their tables and sequences moved into
				// the schema that was read from the database. Fully synced schemas are left as the
				// database delivered them.
				switch(schema.EffectiveSyncSource)
				{
					case SyncSourceType.Model:
						MoveOldModelSyncedSchemaToNewCatalog(schema);
						break;
					case SyncSourceType.Mixed:
						CopyTablesAndSequencesOfMixedSyncedSchemaToNewSchema(schema);
						break;
				}
			}
			
			List<DBForeignKeyConstraint> invalidFks = new List<DBForeignKeyConstraint>();
			HashSet<DBSchema> allCompleteSchemas = new HashSet<DBSchema>(_newCatalog.Schemas);
			HashSet<string> ownersOfCompleteSchemas = new HashSet<string>(allCompleteSchemas.Select(s => s.SchemaOwner));
			foreach(DBSchema completeSchema in allCompleteSchemas)
			{
				foreach(DBTable tableToProcess in completeSchema.Tables)
				{
					foreach(DBForeignKeyConstraint fk in tableToProcess.ForeignKeyConstraints)
					{
						// Only foreign keys that are valid before the repair are examined. Keys
						// whose primary key side still points into a schema of the refreshed
						// catalog get re-pointed at the table with the same name in the new
						// catalog's schema with the same owner.
						if(fk.CheckIfIsValid())
						{
							DBTable pkSide = fk.PKSide;
							if(!allCompleteSchemas.Contains(pkSide.ContainingSchema))
							{
								// the pk side of the fk resides in a model-only schema. We re-lookup the table in this schema and re-set the pk side of the fk
								// to this new instance.
								DBTable targetTable = null;
								if(ownersOfCompleteSchemas.Contains(pkSide.ContainingSchema.SchemaOwner))
								{
									DBSchema newSchema = allCompleteSchemas.FirstOrDefault(s=>s.SchemaOwner== pkSide.ContainingSchema.SchemaOwner);
									if(newSchema!=null)
									{
										targetTable = newSchema.FindTableByName(pkSide.Name, true);
									}
								}
								// targetTable stays null when no schema with the owner or no table
								// with the name exists in the new catalog. The key then fails the
								// validity check below and is dropped.
								fk.SetNewPkSide(targetTable);
								if(!fk.CheckIfIsValid())
								{
									// remove fk, as the existent fk in the project is not reconstructed.
									invalidFks.Add(fk);
								}
							}
						}
					}
				}
			}

			// Invalid keys are collected first and removed afterwards, because removing them
			// during the loop would change the ForeignKeyConstraints collections being enumerated.
			foreach(DBForeignKeyConstraint fk in invalidFks)
			{
				fk.AppliesToTable.ForeignKeyConstraints.Remove(fk);
				fk.Dispose();
			}
		}


		/// <summary>
		/// Extracts the old schema and fully copies it and its contents into the new catalog.
		/// </summary>
		/// <param name="oldSchema">The old schema.</param>
		private void MoveOldModelSyncedSchemaToNewCatalog(DBSchema oldSchema)
		{
			DBSchema newSchema = GetNewSchema(null, oldSchema);
			// The old schema is only moved when the new catalog lacks a schema with the same
			// owner. If the database now delivers such a schema, the database version is kept.
			if((oldSchema!=null)&& (oldSchema.EffectiveSyncSource==SyncSourceType.Model) && newSchema==null)
			{
				oldSchema.MoveToNewCatalog(_newCatalog);
			}
		}


		/// <summary>
		/// Copies the sequences of the old schema into the new schema and moves the tables and PK constraints belonging to the schema to the new one as-is
		/// </summary>
		/// <param name="oldSchema">The old schema.</param>
		/// <exception cref="SD.GalbeRa.Core.Exceptions.InternalErrorException">If the new schema already contains tables obtained from the DB</exception>
		private void CopyTablesAndSequencesOfMixedSyncedSchemaToNewSchema(DBSchema oldSchema)
		{
			DBSchema newSchema = GetNewSchema(null, oldSchema);
			if((oldSchema!=null)&& (oldSchema.EffectiveSyncSource==SyncSourceType.Mixed) && (newSchema!=null))
			{
				newSchema.SyncSource = SyncSourceType.Mixed;
				List<DBSequence> sequencesToRemove = new List<DBSequence>();
				// Sequences with the same names are first taken out of the new schema and detached
				// from it. Then all of the old schema's sequences are moved in, so the modelled
				// definitions replace what the database returned for the same names.
				foreach(DBSequence currentSequence in oldSchema.Sequences)
				{
					DBSequence existentSequence = newSchema.FindSequenceByName(currentSequence.Name, true);
					if(existentSequence!=null)
					{
						sequencesToRemove.Add(existentSequence);
					}
				}
				foreach(DBSequence sequenceToRemove in sequencesToRemove)
				{
					newSchema.Sequences.Remove(sequenceToRemove);
					sequenceToRemove.ContainingSchema = null;
				}

				foreach(DBSequence currentSequence in oldSchema.Sequences)
				{
					newSchema.Sequences.Add(currentSequence);
					currentSequence.ContainingSchema = newSchema;
				}

				// A mixed schema in the new catalog must not yet contain tables. Its tables are
				// expected to come only from the old schema, and finding any aborts the refresh
				// with an internal error before tables are moved.
				if(newSchema.Tables.Any())
				{
					throw new Core.Exceptions.InternalErrorException(MethodInfo.GetCurrentMethod(), string.Format("Schema '{0}' contains tables obtained from the DB however it shouldn't", newSchema.FullNameWithCatalog));
				}

				foreach(DBTable table in oldSchema.Tables)
				{
					newSchema.Tables.Add(table);
					table.ContainingSchema = newSchema;
				}
			}
		}


		/// <summary>
		/// Migrates the stored procedure calls into the new catalog.
		/// </summary>
		/// <returns></returns>
		private LogNode MigrateSPCalls()
		{
			LogNode toReturn = new LogNode("Actions performed on Stored Procedure Calls for catalog '{0}'".AsFormatted(_newCatalog.CatalogName), LogNodeType.SPCallUpdate);
			Dictionary<SPCallDefinition, GroupableModelElementMapping> allElementsWithMappings = _currentProject.GetAllSPCallsWithTheirMappingsForDatabase(this._refreshedCatalog.UsedDriverID);
			// Only calls whose current target lives in a schema of the catalog being refreshed are
			// migrated. Elements mapped onto other catalogs, or not mapped, keep their mappings
			// untouched.
			List<SPCallDefinition> SPCallsToMigrate = allElementsWithMappings.Where(kvp=> kvp.Value.MappedTarget!=null && kvp.Value.MappedTarget.ContainingSchema!=null &&kvp.Value.MappedTarget.ContainingSchema.ParentCatalog == this._refreshedCatalog).Select(kvp=>kvp.Key).ToList();
			// Despite the name, this only records whether there was anything to migrate. If not,
			// the log node is discarded at the end.
			bool relationshipsCreated = SPCallsToMigrate.Count>0;

			// A log node per element, keyed by its FullName, must exist before the steps below.
			// FindNewTargetForElement, FindRenamedTargets and HandleOrphanedElements all look the
			// node up by that key.
			AddElementLogNodesToParent(SPCallsToMigrate, toReturn, "Stored procedure call");
			
			//Step 1: Search for a new target for current SP calls which can be mapped to a target.
			HashSet<SPCallDefinition> callsWithoutNewTarget = new HashSet<SPCallDefinition>();
			foreach(SPCallDefinition element in SPCallsToMigrate)
			{
				if(!FindNewTargetForElement(element, toReturn, allElementsWithMappings.GetValue(element), _spCallToNewTargetElement, "Stored procedure call"))
				{
					// add to list of calls without targets.
					callsWithoutNewTarget.Add(element);
				}
			}

			// Step 2: Check the sp calls which don't have a new target for elements which can be found by their name only, but use a
			// different DBMS target object. This is usually a rename.
			FindRenamedTargets(callsWithoutNewTarget, toReturn, _spCallToNewTargetElement, allElementsWithMappings, "Stored procedure call");

			// Step 3: The remaining orphaned elements are removed or left unmapped. We're done with them. 
			HandleOrphanedElements(callsWithoutNewTarget, allElementsWithMappings, toReturn, "Stored procedure call", sc => _currentProject.RemoveSPCallDefinition(sc), SPCallsToMigrate);

			// Step 4: Check the sp calls which use the same DBMS target as they did before.
			foreach(SPCallDefinition SPCallToMigrate in SPCallsToMigrate)
			{
				MigrateElementToNewTarget(allElementsWithMappings, toReturn, SPCallToMigrate, _spCallToNewTargetElement, "Stored procedure call");
			}

			if(!relationshipsCreated)
			{
				toReturn = null;
			}
			return toReturn;
		}


		/// <summary>
		/// Migrates the table valued function calls into the new catalog.
		/// </summary>
		/// <returns></returns>
		private LogNode MigrateTvfCalls()
		{
			LogNode toReturn = new LogNode("Actions performed on Table Valued Function Calls for catalog '{0}'".AsFormatted(_newCatalog.CatalogName), LogNodeType.TvfCallUpdated);
			Dictionary<TvfCallDefinition, Pair<GroupableModelElementMapping, GroupableModelElementMapping>> allElementsWithMappings = _currentProject.GetAllTvfCallsWithTheirMappingsForDatabase(this._refreshedCatalog.UsedDriverID);
			// The TVF call mappings (Value1) are split from the mappings of the typed views they
			// return (Value2), so the generic steps can run on the call mappings alone. A
			// return-element mapping is only kept when the call actually has a return element.
			Dictionary<TvfCallDefinition, GroupableModelElementMapping> tvfCallsWithMapping = new Dictionary<TvfCallDefinition, GroupableModelElementMapping>();
			Dictionary<TvfCallDefinition, GroupableModelElementMapping> returnElementTypedViewsWithMapping = new Dictionary<TvfCallDefinition, GroupableModelElementMapping>();
			foreach(KeyValuePair<TvfCallDefinition,Pair<GroupableModelElementMapping,GroupableModelElementMapping>> kvp in allElementsWithMappings)
			{
				tvfCallsWithMapping.Add(kvp.Key, kvp.Value.Value1);
				if((kvp.Key.ReturnElement!=null)&& (kvp.Value.Value2!=null))
				{
					returnElementTypedViewsWithMapping.Add(kvp.Key, kvp.Value.Value2);
				}
			}
			List<TvfCallDefinition> tvfCallsToMigrate = allElementsWithMappings.Where(tvfMapping=>tvfMapping.Value.Value1!=null && tvfMapping.Value.Value1.MappedTarget!=null && tvfMapping.Value.Value1.MappedTarget.ContainingSchema!=null &&tvfMapping.Value.Value1.MappedTarget.ContainingSchema.ParentCatalog == this._refreshedCatalog).Select(tvfMapping=>tvfMapping.Key).ToList();
			bool relationshipsCreated = tvfCallsToMigrate.Count>0;

			AddElementLogNodesToParent(tvfCallsToMigrate, toReturn, "Table Valued Function call");
			
			//Step 1: Search for a new target for current tvf calls which can be mapped to a target.
			HashSet<TvfCallDefinition> callsWithoutNewTarget = new HashSet<TvfCallDefinition>();
			foreach(TvfCallDefinition element in tvfCallsToMigrate)
			{
				if(!FindNewTargetForElement(element, toReturn, allElementsWithMappings.GetValue(element).Value1, _tvfCallToNewTargetElement, "Table Valued Function call"))
				{
					// add to list of calls without targets.
					callsWithoutNewTarget.Add(element);
				}
			}

			// Step 2: Check the tvf calls which don't have a new target for elements which can be found by their name only, but use a
			// different DBMS target object. This is usually a rename.
			FindRenamedTargets(callsWithoutNewTarget, toReturn, _tvfCallToNewTargetElement, tvfCallsWithMapping, "Table Valued Function call");

			// Step 3: The remaining orphaned elements are removed or left unmapped. We're done with them. 
			HandleOrphanedElements(callsWithoutNewTarget, tvfCallsWithMapping, toReturn, "Table Valued Function call", tc => _currentProject.RemoveTvfCallDefinition(tc), tvfCallsToMigrate);

			// Step 4: Check the tvf calls which use the same DBMS target as they did before.
			foreach(TvfCallDefinition element in tvfCallsToMigrate)
			{
				MigrateElementToNewTarget(tvfCallsWithMapping, toReturn, element, _tvfCallToNewTargetElement, "Table Valued Function call");
			}

			// Step 5: Check orphaned 'value return' typed views and remove or keep them. We're done with them after execution of the logic.
			if(callsWithoutNewTarget.Count>0)
			{
				List<TypedViewDefinition> typedViewsToMigrate = new List<TypedViewDefinition>();
				Dictionary<TypedViewDefinition, GroupableModelElementMapping> allTypedViewsWithMappings = new Dictionary<TypedViewDefinition, GroupableModelElementMapping>();
				foreach(TvfCallDefinition element in callsWithoutNewTarget)
				{
					if((element.ReturnElement!=null) && (element.ReturnElement is TypedViewDefinition))
					{
						GroupableModelElementMapping typedViewMapping = returnElementTypedViewsWithMapping.GetValue(element);
						if(typedViewMapping!=null)
						{
							allTypedViewsWithMappings.Add((TypedViewDefinition)element.ReturnElement, typedViewMapping);
							typedViewsToMigrate.Add((TypedViewDefinition)element.ReturnElement);
						}
					}
				}
				AddElementLogNodesToParent(typedViewsToMigrate, toReturn, "Table Valued Function call return element");
				HandleOrphanedElements(typedViewsToMigrate, allTypedViewsWithMappings, toReturn, "Table Valued Function Return Element", tc => _currentProject.RemoveTypedViewDefinition(tc), null);
			}

			// For calls that did get a new target, the returned typed view is re-mapped onto the
			// resultset of the new function. Its old resultset serves as the old target for name
			// syncing.
			foreach(TvfCallDefinition element in tvfCallsToMigrate)
			{
				if(element.ReturnElement!=null)
				{
					GroupableModelElementMapping mapping = returnElementTypedViewsWithMapping.GetValue(element);
					if(mapping!=null)
					{
						DBTableValuedFunction newElement = _tvfCallToNewTargetElement.GetValue(element) as DBTableValuedFunction;
						if(newElement!=null)
						{
							// The return element gets its own log node here. If a node with that
							// FullName already exists, this one is nested beneath it instead of
							// replacing it.
							AddElementLogNodeToParent(toReturn, element.ReturnElement, "Table Valued Function call return element");
							MigrateElementToNewTarget(toReturn, element.ReturnElement, "Table Valued Function call return element", mapping, newElement.Resultset, mapping.MappedTarget);
						}
					}
				}
			}

			if(!relationshipsCreated)
			{
				toReturn = null;
			}
			return toReturn;
		}


		/// <summary>
		/// Migrates the typed views into the new catalog.
		/// </summary>
		/// <returns></returns>
		private LogNode MigrateTypedViews()
		{
			LogNode toReturn = new LogNode("Actions performed on Typed Views for catalog '{0}'".AsFormatted(_newCatalog.CatalogName), LogNodeType.TypedViewUpdated);
			Dictionary<TypedViewDefinition, GroupableModelElementMapping> allElementsWithMappings = _currentProject.GetAllTypedViewsWithTheirMappingsForDatabase(this._refreshedCatalog.UsedDriverID);
			List<TypedViewDefinition> typedViewsToMigrate = allElementsWithMappings.Where(kvp=> kvp.Value.MappedTarget!=null && kvp.Value.MappedTarget.ContainingSchema!=null &&kvp.Value.MappedTarget.ContainingSchema.ParentCatalog == this._refreshedCatalog).Select(kvp=>kvp.Key).ToList();
			bool relationshipsCreated = typedViewsToMigrate.Count>0;

			AddElementLogNodesToParent(typedViewsToMigrate, toReturn, "Typed view");
			
			//Step 1: Search for a new target for current typed views which can be mapped to a target.
			HashSet<TypedViewDefinition> viewsWithoutNewTarget = new HashSet<TypedViewDefinition>();
			foreach(TypedViewDefinition element in typedViewsToMigrate)
			{
				if(!FindNewTargetForElement(element, toReturn, allElementsWithMappings.GetValue(element), _typedViewToNewTargetElement, "Typed view"))
				{
					// add to list of views without targets.
					viewsWithoutNewTarget.Add(element);
				}
			}

			// Step 2: Check the typed views which don't have a new target for elements which can be found by their name only, but use a
			// different DBMS target object. This is usually a rename.
			FindRenamedTargets(viewsWithoutNewTarget, toReturn, _typedViewToNewTargetElement, allElementsWithMappings, "Typed view");

			// Step 3: The remaining orphaned elements are removed or left unmapped. We're done with them. 
			HandleOrphanedElements(viewsWithoutNewTarget, allElementsWithMappings, toReturn, "Typed view", tv => _currentProject.RemoveTypedViewDefinition(tv), typedViewsToMigrate);

			// Step 4: Check the typed views which use the same DBMS target as they did before.
			foreach(TypedViewDefinition element in typedViewsToMigrate)
			{
				MigrateElementToNewTarget(allElementsWithMappings, toReturn, element, _typedViewToNewTargetElement, "Typed view");
			}

			if(!relationshipsCreated)
			{
				toReturn = null;
			}
			return toReturn;
		}


		/// <summary>
		/// Migrates the entities into the new catalog.
		/// </summary>
		/// <returns></returns>
		private LogNode MigrateEntities()
		{
			LogNode toReturn = new LogNode("Actions performed on Entities for catalog '{0}'".AsFormatted(_newCatalog.CatalogName), LogNodeType.EntityUpdated);
			// Each element kind is handled in four steps: match by name in the schema with the
			// same owner, then by structure for renames, then orphan handling, and finally
			// re-mapping with a field migration for every element that is left.
			Dictionary<EntityDefinition, GroupableModelElementMapping> allElementsWithMappings = _currentProject.GetAllEntitiesWithTheirMappingsForDatabase(this._refreshedCatalog.UsedDriverID);
			List<EntityDefinition> entitiesToMigrate = allElementsWithMappings.Where(kvp=> kvp.Value.MappedTarget!=null && kvp.Value.MappedTarget.ContainingSchema!=null &&kvp.Value.MappedTarget.ContainingSchema.ParentCatalog == this._refreshedCatalog).Select(kvp=>kvp.Key).ToList();
			bool relationshipsCreated = entitiesToMigrate.Count>0;

			AddElementLogNodesToParent(entitiesToMigrate, toReturn, "Entity");
			
			//Step 1: Search for a new target for current entities which can be mapped to a target.
			HashSet<EntityDefinition> entitiesWithoutNewTarget = new HashSet<EntityDefinition>();
			foreach(EntityDefinition entity in entitiesToMigrate)
			{
				if(!FindNewTargetForElement(entity, toReturn, allElementsWithMappings.GetValue(entity), _entityToNewTargetElement, "Entity"))
				{
					// add to list of entities without targets.
					entitiesWithoutNewTarget.Add(entity);
				}
			}

			// Step 2: Check the entities which don't have a new target for elements which can be found by their name only, but use a
			// different DBMS target object. This is usually a rename.
			FindRenamedTargets(entitiesWithoutNewTarget, toReturn, _entityToNewTargetElement, allElementsWithMappings, "Entity");

			// Step 3: The remaining orphaned entities are removed or left unmapped. We're done with them. 
			HandleOrphanedElements(entitiesWithoutNewTarget, allElementsWithMappings, toReturn, "Entity", e => _currentProject.RemoveEntityDefinition(e), entitiesToMigrate);

			// Step 4: Check the entities which use the same DBMS target as they did before.
			foreach(EntityDefinition entity in entitiesToMigrate)
			{
				MigrateElementToNewTarget(allElementsWithMappings, toReturn, entity, _entityToNewTargetElement, "Entity");
			}

			if(!relationshipsCreated)
			{
				toReturn = null;
			}
			return toReturn;
		}


		/// <summary>
		/// Migrates the element fields to the new target, updates properties and adds new fields/mappings. Also updates custom properties
		/// </summary>
		/// <param name="element">The element containing the fields.</param>
		/// <param name="mapping">The mapping.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		/// <param name="unmappedTargetFieldsPreMigration">The unmapped target fields pre migration.</param>
		private void MigrateElementFields<TElement>(TElement element, GroupableModelElementMapping mapping, LogNode parentLogNode, IEnumerable<IProjectElementFieldMapTargetElement> unmappedTargetFieldsPreMigration)
			where TElement : GroupableModelElement
		{
			// Steps to take:
			// * for all fields which are not mapped: try to map them again on fields of the target, if this fails, the mapping will be removed
			//	The unmapped target fields from the process which are used to map a mapping will be removed from the TargetCollection.
			// * For all remaining fields in targetcollection: create new field with new mapping. Required for example for new fields which are added.
			IProjectElementMapTargetElement target = mapping.MappedTarget;
			List<IProjectElementFieldMapTargetElement> targetFieldCollection = new List<IProjectElementFieldMapTargetElement>();
			if(target!=null)
			{
				targetFieldCollection.AddRange(target.Fields.Cast<IProjectElementFieldMapTargetElement>());
			}
			// Fields that the exact-name lookup can't place are gathered here and go through the
			// later passes in order: name suffix, then ordinal position, then removal or
			// unmapping. Each pass only sees what the previous passes left.
			Dictionary<MappableFieldWrapper, FieldMapping> unmappedFields = new Dictionary<MappableFieldWrapper, FieldMapping>();
			foreach(MappableFieldWrapper fieldPath in element.GetAllMappableFields())
			{
				FieldMapping fieldMapping = mapping.GetFieldMappingOfMappableField(fieldPath);
				IProjectElementFieldMapTargetElement activeMappingTargetField = fieldMapping.MappedTarget;
				IProjectElementFieldMapTargetElement newMappingTargetField = null;
				if(target != null)
				{
					if(activeMappingTargetField != null)
					{
						// Whether this lookup ignores case follows the driver configuration.
						// Case-sensitive field names require an exact match.
						newMappingTargetField = target.FindFieldByName(activeMappingTargetField.FieldName, !_driverConfig.CaseSensitiveFieldNames);
					}
				}
				if(newMappingTargetField == null)
				{
					unmappedFields.Add(fieldPath, fieldMapping);
				}
				else
				{
					SetFieldMappingToNewTargetAndAdjustField(mapping, fieldPath, fieldMapping, newMappingTargetField, parentLogNode);
					// Removing the matched target field keeps the later suffix and ordinal passes
					// from mapping a second project field onto it. It also keeps the
					// field-creation step at the end from adding a duplicate field for it.
					targetFieldCollection.Remove(newMappingTargetField);
				}
			}

			// Try to match remaining unmapped fields based on the given name in relational model data. We use the underlying RDBMS catalog here to do this
			List<MappableFieldWrapper> mappingsToRemove = new List<MappableFieldWrapper>();
			foreach(KeyValuePair<MappableFieldWrapper, FieldMapping> kvp in unmappedFields)
			{
				IProjectElementFieldMapTargetElement currentField = kvp.Value.MappedTarget;
				if(currentField != null)
				{
					// Second matching pass, by name suffix. Both names are lowered invariantly and
					// the candidate only has to end with the old field name, so an old target
					// field 'Id' matches a new 'CustomerId'. Candidates come only from
					// targetFieldCollection, which by now holds only target fields not yet claimed
					// by the name pass above. The first hit in list order wins.
					IProjectElementFieldMapTargetElement newField = targetFieldCollection.FirstOrDefault(f=>f.FieldName.ToLowerInvariant().EndsWith(currentField.FieldName.ToLowerInvariant()));
					if(newField != null)
					{
						SetFieldMappingToNewTargetAndAdjustField(mapping, kvp.Key, kvp.Value, newField, parentLogNode);
						targetFieldCollection.Remove(newField);
						mappingsToRemove.Add(kvp.Key);
					}
				}
			}

			// remove the mapping from the list
			foreach(MappableFieldWrapper fieldPath in mappingsToRemove)
			{
				unmappedFields.Remove(fieldPath);
			}
			mappingsToRemove.Clear();

			// Try to match remaining unmapped fields based on the ordinal position in relational model data. We use the underlying RDBMS catalog here to do this
			foreach(KeyValuePair<MappableFieldWrapper, FieldMapping> kvp in unmappedFields)
			{
				FieldMapping fieldMapping = kvp.Value;
				MappableFieldWrapper fieldPath = kvp.Key;

				if(fieldMapping.MappedTarget!=null)
				{
					int ordinal = fieldMapping.MappedTarget.OrdinalPosition;
					// Third matching pass, by position. A candidate must sit at the same ordinal
					// position as the old target field and have an identical type definition: same
					// DBType, length, precision and scale. This catches a column that was renamed
					// in place. A field whose old target is null never gets here, because the
					// check above skips it.
					IProjectElementFieldMapTargetElement newField = targetFieldCollection.Where(f=>f.OrdinalPosition==ordinal && CompareDBTypeDefinitions(f.TypeDefinition, fieldMapping.MappedTarget.TypeDefinition)).FirstOrDefault();
					if(newField != null)
					{
						parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("The mapping of field '{0}' changed to '{1}'.".AsFormatted(fieldPath.PathAsString, newField.FullName), LogNodeType.DataDependentUpdate));
						SetFieldMappingToNewTargetAndAdjustField(mapping, fieldPath, fieldMapping, newField, parentLogNode);
						targetFieldCollection.Remove(newField);
						mappingsToRemove.Add(fieldPath);
					}
				}
			}
			// remove the mapping from the list
			foreach(MappableFieldWrapper fieldPath in mappingsToRemove)
			{
				unmappedFields.Remove(fieldPath);
			}
			mappingsToRemove.Clear();

			// Remaining unmapped mappings either don't have a target anymore or they are new. Remove the field if required, otherwise unmap it.
			bool elementInstanceIsSPCallOrTvfCall = (element is SPCallDefinition) || (element is TvfCallDefinition);
			string fieldsOrParameters = elementInstanceIsSPCallOrTvfCall ? "Parameter" : "Field";
			foreach(KeyValuePair<MappableFieldWrapper, FieldMapping> kvp in unmappedFields)
			{
				MappableFieldWrapper path = kvp.Key;
				IProjectElementFieldMapTargetElement field = kvp.Value.MappedTarget;
				// Fields whose mapping had no target before the refresh are skipped here and stay
				// in unmappedFields, so the auto-mapping below may still attach them.
				if(field != null)
				{
					// remove field if it's a sp call or a tvf call parameter, or if it isn't part of a valuetype and we must remove unmapped elements
					if(elementInstanceIsSPCallOrTvfCall || ((!path.RepresentsValueTypeContainedField) && _currentProject.Properties.RemoveUnmappedElementsAfterRelationalModelDataSync))
					{
						// remove field
						FieldElement ownedField = path.ReferredField as FieldElement;
						element.RemoveFieldElement((IFieldElementCore)path.ReferredField);
						parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("{0} '{1}' has been removed because its target {2} '{3}' is not found in the target {4} '{5}'.".AsFormatted(new []{fieldsOrParameters, path.PathAsString, fieldsOrParameters.ToLowerInvariant(), field==null ? "<null>" : field.FullName, mapping.MappedTarget.ElementType.ToString().ToLowerInvariant(), mapping.MappedTarget.FullName}), LogNodeType.DataDependentUpdate));
						if(ownedField != null && ownedField.IsDiscriminator)
						{
							parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Inheritance hierarchy of entity '{0}' has no discriminator field anymore, as it has been removed.".AsFormatted(path.PathAsString), LogNodeType.DataDependentUpdate));
						}
					}
					else
					{
						// keep the mapping intact but set the target to null
						parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("{0} '{1}' has been unmapped because its target {2} '{3}' is not found in the target {4} '{5}'.".AsFormatted(new[] { fieldsOrParameters, path.PathAsString, fieldsOrParameters.ToLowerInvariant(), field==null ? "<null>" : field.FullName, mapping.MappedTarget.ElementType.ToString().ToLowerInvariant(), mapping.MappedTarget.FullName}), LogNodeType.DataDependentUpdate));
						kvp.Value.MappedTarget = null;
					}
					mappingsToRemove.Add(kvp.Key);
				}
			}
			// remove the mapping from the list
			foreach(MappableFieldWrapper fieldPath in mappingsToRemove)
			{
				unmappedFields.Remove(fieldPath);
			}
			mappingsToRemove.Clear();

			// Try to automatically map empty fields to unmapped targets. If we don't do this, GalbeRa will create a new field for them
			// in the target which will be unmapped and will show as an error in the error list.
			MapperCore.AutoMapUnmappedFieldsToExistingFieldsInMapping(mapping, parentLogNode);
			
			// delete the remaining unmapped target fields we already used for mapping to fields in the project.
			foreach (IProjectElementFieldMapTargetElement mappedField in mapping.GetAllMappedFieldTargets().ToList())
			{
				targetFieldCollection.Remove(mappedField);
			}

			// As the AutoMapUnmappedFieldsToExistingFieldsInMapping method doesn't map primary keys or unique constraints check the remaining and delete them
			// in the list of unmapped target fields, otherwise we'll get new fields which mirror the already used underlying fields in this target
			if (target != null)
			{
				// Target fields that were already unmapped before the migration are dropped from
				// the candidates by name, so the refresh does not add fields the user chose not to
				// map.
				foreach (IProjectElementFieldMapTargetElement field in unmappedTargetFieldsPreMigration)
				{
					IProjectElementFieldMapTargetElement f = target.FindFieldByName(field.FieldName);
					if (f != null)
					{
						targetFieldCollection.Remove(f);
					}
				}
			}

			//Get the list of all field names in the element. We build this list so we can check if new fields which have to be created don't have names already in use.
			HashSet<string> namesInUse = new HashSet<string>(element.GetAllNamesInUseByOwnedElements().Select(s => s.ToLowerInvariant()));

			// New fields are in the remaining list of target elements.
			EntityDefinition targetEntity = element as EntityDefinition;

			// New target fields only become project fields when the project allows it.
			if(_currentProject.Properties.AddNewFieldsAfterRelationalModelDataSync && (targetFieldCollection.Count > 0))
			{
				foreach(IProjectElementFieldMapTargetElement targetField in targetFieldCollection)
				{
					// we don't create new foreign keys in entities. For hierarchies we only create unmapped fields if they're not in the root element or they're nullable, that's because when the leaf element
					// which uses the fk field is deleted, the field in the root element should be removed as well, at that moment the fk field is it could be set as not null. So we only add these fields
					// when they have to be nullable
					// for entities of which we don't know if they're remapped because of overrides (targetEntity==null) we treat them the same as non-hierarchy root elements.
					if((!targetField.IsForeignKey))
					{
						// In a target-per-entity hierarchy, only a root entity receives new fields
						// here, and only for non-nullable target fields. Elements that are not
						// entities (targetEntity null) always receive them.
						if(((targetEntity != null) && (((targetEntity.InheritanceType != InheritanceHierarchyType.TargetPerEntityHierarchy) ||(targetEntity.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy &&targetEntity.IsHierarchyRoot && !targetField.IsNullable)))) || targetEntity==null)
						{
						IFieldElementCore createdField = element.CreateAndMapField(targetField, _currentProject, namesInUse, _typeShortcutsPerType, mapping, targetEntity==null);
						FieldElement newField = createdField as FieldElement;
						if(newField != null)
						{
							// A created field gets an empty mapping in every other mapping of the
							// same element, so those mappings keep listing every field.
							AddEmptyFieldMappingsInSiblingMappings(_currentProject, new[] { newField }, element, mapping);
						}
						parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("field '{0}' added and mapped to target '{1}'.".AsFormatted(createdField.Name, targetField.FullName), LogNodeType.DataDependentUpdate));
					}
				}
			}
		}

			if(targetEntity!=null)
			{
				// next, check if the entities PK (the identifying fields) are pointing to the same target PK. If not, repopulate the PK fields with all fields
				// in the PK of the target of the entity.
				RepopulateIdentifyingFields(mapping, parentLogNode);

				// When the entity is mapped onto a table and is it a root entity, remap all fields which have a sequence so they point into the new catalog. We take the
				// root entity because there can be a sequence on the root which is is reused in subtypes, but the root may not have an empty mapped field at that moment.
				MigrateSequences(mapping, parentLogNode);
			}
		}


		/// <summary>
		/// Adds the newly created fields as empty mappings into the sibling mappings of the mapping the field owner is mapped in.
		/// </summary>
		/// <typeparam name="TElement">The type of the element.</typeparam>
		/// <param name="currentProject">The current active project.</param>
		/// <param name="newlyAddedFields">The newly added fields.</param>
		/// <param name="mappedElement">The element with the new fields.</param>
		/// <param name="activeMapping">The active mapping.</param>
		private static void AddEmptyFieldMappingsInSiblingMappings<TElement>(Project currentProject, IEnumerable<FieldElement> newlyAddedFields, TElement mappedElement, GroupableModelElementMapping activeMapping)
			where TElement : GroupableModelElement
		{
			// Passing null means there is nothing to add.
			if(newlyAddedFields == null)
			{
				return;
			}
			// The active mapping is taken out of the list, because the new fields are already
			// mapped there. Fields that already have a mapping in a sibling are left alone, so
			// calling this twice adds nothing twice.
			List<GroupableModelElementMapping> mappingsForElement = currentProject.GetAllMappingsForGroupableModelElement(mappedElement, false);
			mappingsForElement.Remove(activeMapping);
			// The fields are materialised once, so a lazy sequence is not enumerated again for
			// every sibling mapping.
			FieldElement[] newlyAddedFieldsAsArray = newlyAddedFields as FieldElement[] ?? newlyAddedFields.ToArray();
			foreach(GroupableModelElementMapping groupableModelElementMapping in mappingsForElement)
			{
				foreach(FieldElement newlyAddedField in newlyAddedFieldsAsArray)
				{
					if (groupableModelElementMapping.GetFieldMappingOfField(newlyAddedField) == null)
					{
						groupableModelElementMapping.FieldMappings.Add(new FieldMapping(new MappableFieldWrapper((Interfaces.IMappableField)newlyAddedField), null));
					}
				}
			}
		}

		/// <summary>
		/// Migrates the element to new target. This method uses the new target found for the specified element (entity/typedview) and 
		/// moves the mapping to it.
		/// </summary>
		/// <param name="elementToNewTarget">The hashtable mapping an element to migrate to a new target (if found).</param>
		/// <param name="logNodeToUse">The log node to use.</param>
		/// <param name="elementToMigrate">The element which has to be migrated/re-mapped.</param>
		/// <param name="allElementsWithMappings">The hashtable with all elements and their mappings</param>
		/// <param name="elementTypeName">The element type name.</param>
		private void MigrateElementToNewTarget<TElement>(Dictionary<TElement, GroupableModelElementMapping> allElementsWithMappings, LogNode logNodeToUse, TElement elementToMigrate, Dictionary<TElement, IProjectElementMapTargetElement> elementToNewTarget, string elementTypeName)
			where TElement : GroupableModelElement
		{
			GroupableModelElementMapping mapping = allElementsWithMappings.GetValue(elementToMigrate);
			IProjectElementMapTargetElement newTarget = elementToNewTarget.GetValue(elementToMigrate);
			IProjectElementMapTargetElement currentTarget = mapping.MappedTarget;
			MigrateElementToNewTarget(logNodeToUse, elementToMigrate, elementTypeName, mapping, newTarget, currentTarget);
			
		}


		/// <summary>
		/// Migrates the element to a new target.
		/// </summary>
		/// <typeparam name="TElement">The type of the element.</typeparam>
		/// <param name="logNodeToUse">The log node to use.</param>
		/// <param name="elementToMigrate">The element to migrate.</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		/// <param name="mapping">The mapping.</param>
		/// <param name="newTarget">The new target.</param>
		/// <param name="oldTarget">The old target.</param>
		private void MigrateElementToNewTarget<TElement>(LogNode logNodeToUse, TElement elementToMigrate, string elementTypeName, GroupableModelElementMapping mapping, IProjectElementMapTargetElement newTarget, IProjectElementMapTargetElement oldTarget)
			where TElement : GroupableModelElement
		{
			TElement elementForProcessing = elementToMigrate;
			LogNode elementLogNode = (LogNode)logNodeToUse.Nodes[elementToMigrate.FullName];
			if(newTarget != null)
			{
				// Key and unique constraint changes are only checked, and their log lines only
				// copied into the parent log, when an entity moves to a table target.
				if((elementToMigrate is EntityDefinition) && (newTarget.ElementType == ProjectElementMapTargetElementType.Table))
				{
					// check if there are changes to the primary key or unique constraints in the ptv. the only type which can have UCs in this case is a table.
					// Changes to the PK are logged. Changes to the UCs are required to log the warning messages at least.
					LogNode pkNode = CheckPrimaryKeyChanges(mapping.MappedTarget, newTarget);
					foreach(DictionaryEntry kvp in pkNode.Nodes)
					{
						logNodeToUse.Nodes.Add(kvp.Key, kvp.Value);
					}

					LogNode ucNode = CheckUniqueConstraintChanges(mapping.MappedTarget, newTarget);
					foreach(DictionaryEntry kvp in ucNode.Nodes)
					{
						logNodeToUse.Nodes.Add(kvp.Key, kvp.Value);
					}
				}

				string currentName = elementToMigrate.FullName;

				bool syncRenamedElements = _currentProject.Properties.SyncRenamedMappedElementNamesAfterRelationalModelDataSync;
				// The element name follows the target only while it still equals the name
				// generated from the old target, unless renamed elements are to be synced as well.
				// ApplicationUtils.SyncName makes that decision.
				if(ApplicationUtils.SyncName((s) => elementForProcessing.Name = s, elementToMigrate.Name, ApplicationUtils.CreateEntityName(oldTarget, _currentProject.Properties), ApplicationUtils.CreateEntityName(newTarget, _currentProject.Properties),
					_currentProject.Properties.SyncMappedElementNamesAfterRelationalModelDataSync, syncRenamedElements))
				{
					elementLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("{0} '{1}' has been renamed to '{2}' (Sync with name of target)".AsFormatted(elementTypeName, currentName, elementToMigrate.FullName), LogNodeType.DataDependentUpdate));
				}
			}

			// before we set the new target, we temporarily suppress events raised in the mapping object and in the element to migrate. The events
			// are raised on a background thread at the moment by the refresh logic and if the mapping object raises events, the changes
			// to it,e.g. primary keys, will show up when the model is saved. Furthermore, as the equality logic for the two objects is loose (objects at different
			// locations/targets can be equal), the objects don't have to be exactly the same at this moment, which means event sink concurrency errors can pop up.
			// Therefore the firing of events in the mapping object is suppressed before the new target is set and the fields are updated respectively.
			// We can restore the old state afterwards.
			bool suppressMappingEvents = mapping.SuppressEvents;
			bool suppressMappingValidation = mapping.SuppressValidation;
			bool suppressMappedElementEvents = elementForProcessing.SuppressEvents;
			mapping.SuppressEvents = true;
			mapping.SuppressValidation = true;
			elementForProcessing.SuppressEvents = true;
			
			// build a set of unmapped target fields in the mapping.
			// We have to compute this here, because as soon as we change the target, this will result in an empty list as the mapping is recreated
			HashSet<IProjectElementFieldMapTargetElement> unmappedTargetFields = new HashSet<IProjectElementFieldMapTargetElement>(mapping.GetAllUnmappedTargetElements());

			// change mapping to target
			mapping.SetNewMappedTarget(newTarget, false);

			// If the resultset count of the new target is 0, and it was has a number of resultset bigger than zero, we set
			// the number of results of the new sproc call target to the total number of resutsets in the old target. This is done because
			// we can't obtain value-set based out parameter values. If we have no resultsets now, and we had resultsets before the refresh,
			// we don't remove the resultsets, however, we update the number of resultsets.
			if (elementToMigrate is SPCallDefinition)
			{
				DBStoredProcedure oldStoredProcedure = oldTarget as DBStoredProcedure;
				DBStoredProcedure newStoredProcedure = newTarget as DBStoredProcedure;
				
				if ((oldStoredProcedure != null) && (newStoredProcedure != null))
				{
					// The old resultset count is only carried over when neither procedure has
					// resultset objects and the old one reported more than zero. For example, old
					// NumberOfResultsets 2 with no Resultsets entries, and new also empty, gives a
					// new NumberOfResultsets of 2. If the new procedure has resultsets of its own,
					// its count is left alone.
					if (oldStoredProcedure.Resultsets.Count <= 0 && newStoredProcedure.Resultsets.Count <= 0 &&
						oldStoredProcedure.NumberOfResultsets > 0)
					{
						newStoredProcedure.NumberOfResultsets = oldStoredProcedure.NumberOfResultsets;
					}
				}
			}

			// migrate fields in the mapping
			MigrateElementFields(elementToMigrate, mapping, elementLogNode, unmappedTargetFields);

			// now sync the custom properties with the target with the target values. No need to log this, that's done in the after-the-fact-fixups anyway
			// markIsChanged can be true when the custom property updates disk representation switched between two sync variants for example, in that case
			// we add the mark is changed flag to the changed state of the element
			if((newTarget!=null)&& _currentProject.Properties.UpdateCustomPropertiesAfterRelationalModelDataSync)
			{
				// Custom property updates only OR into IsChanged and never clear it. An element
				// that was already marked changed stays marked even when nothing differs.
				bool markIsChanged = UpdateCustomProperties(elementToMigrate.Name, elementToMigrate.OutputSettingValues.CustomProperties, newTarget.CustomProperties, elementLogNode);
				elementToMigrate.IsChanged |= markIsChanged;
			}

			mapping.SuppressValidation = suppressMappingValidation;
			mapping.SuppressEvents = suppressMappingEvents;
			elementForProcessing.SuppressEvents = suppressMappedElementEvents;
		}


		/// <summary>
		/// Migrates the sequences in the specified mapping. The fields in the mapping are iterated and as soon as a field mapping is found which has a sequence,
		/// the sequence is remapped into the new catalog.
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		private static void MigrateSequences(GroupableModelElementMapping mapping, LogNode parentLogNode)
		{
			// An unmapped element has no schema in which to look for sequences.
			if(mapping.MappedTarget==null)
			{
				return;
			}
			DBSchema containingSchema = mapping.MappedTarget.ContainingSchema;
			foreach(FieldMapping fieldMapping in mapping.FieldMappings)
			{
				// Sequences are looked up again in the schema of the new target, first by name and
				// then by full name. If neither is found, SequenceToUse becomes null.
				if(fieldMapping.SequenceToUse!=null && fieldMapping.SequenceToUse.ContainingSchema!=null)
				{
					string oldSequenceName = fieldMapping.SequenceToUse.Name;
					string oldSequenceFullName = fieldMapping.SequenceToUse.FullName;
					DBSequence foundSequence = containingSchema.FindSequenceByName(oldSequenceName);
					if(foundSequence == null)
					{
						// try to find a sequence with the same fullname
						foundSequence = containingSchema.FindSequenceByName(oldSequenceFullName);
						if(foundSequence == null)
						{
							parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("The mapping of entity field '{0}' no longer uses a sequence as '{1}' wasn't found in the refreshed relational model data.".AsFormatted(fieldMapping.MappedFieldName, oldSequenceName), LogNodeType.DataDependentUpdate));
						}
						else
						{
							parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("The sequence used for the mapping of entity field '{0}' changed from '{1}' to '{2}'.".AsFormatted(fieldMapping.MappedFieldName, oldSequenceName, oldSequenceFullName), LogNodeType.DataDependentUpdate));
						}
					}
					fieldMapping.SequenceToUse = foundSequence;
				}
			}
		}


		/// <summary>
		/// Repopulates the identifying fields of the specified mapping in entity element so it uses the identifying fields as defined in the target PK. The mappings
		/// are changed accordingly when there are differences (missing fields or removed fields).
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		private void RepopulateIdentifyingFields(GroupableModelElementMapping mapping, LogNode parentLogNode)
		{
			// The identifying fields are only rebuilt when the project follows database primary
			// keys and the target is a table. Views and procedures are left alone.
			if(!_currentProject.Properties.IdentifyingFieldsFollowDBPrimaryKeyConstraints || (mapping.MappedTarget==null) || (mapping.MappedTarget.ElementType != ProjectElementMapTargetElementType.Table))
			{
				return;
			}

			foreach(FieldMapping fieldMapping in mapping.GetAllIdentifyingFieldMappings(true).ToList())
			{
				// Fields lose identifying status when their target is gone or is a table column
				// outside the primary key. Fields mapped onto a non-table target keep it.
				if((fieldMapping.MappedTarget==null) || ((fieldMapping.MappedTarget.Parent.ElementType==ProjectElementMapTargetElementType.Table) && (!fieldMapping.MappedTarget.IsPrimaryKey)))
				{
					// There's either no target, or the target is a field in a table which isn't a primary key field -> field is no longer an identifying field
					fieldMapping.MappedFieldInstance.IsPartOfIdentifyingFields = false;
					parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("The field '{0}' is no longer part of the identifying fields.".AsFormatted(fieldMapping.MappedFieldName), LogNodeType.DataDependentUpdate));
				}
			}

			// Every mapped primary key column that is not yet identifying gets that status.
			// Value-type contained fields are skipped.
			foreach(MappableFieldWrapper field in mapping.GetAllMappedFieldsForGivenTargets((mapping.MappedTarget.Fields.Cast<IProjectElementFieldMapTargetElement>().Where(f=>f.IsPrimaryKey))).Where(m=>(!m.RepresentsValueTypeContainedField) && (!m.IsPartOfIdentifyingFields)).ToList())
			{
				field.ReferredField.IsPartOfIdentifyingFields = true;
				parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("The field '{0}' is now part of the identifying fields.".AsFormatted(field.PathAsString), LogNodeType.DataDependentUpdate));
			}
		}

		/// <summary>
		/// Sets the field mapping to new target for the given field and does all post-re-mapping migration actions for the field/mapping pair.
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		/// <param name="currentMappableField">The current mappable field.</param>
		/// <param name="fieldMapping">The field mapping.</param>
		/// <param name="newField">The new field.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		private void SetFieldMappingToNewTargetAndAdjustField(GroupableModelElementMapping mapping, MappableFieldWrapper currentMappableField, FieldMapping fieldMapping, IProjectElementFieldMapTargetElement newField, 
															LogNode parentLogNode)
		{
			IProjectElementFieldMapTargetElement originalTargetField = fieldMapping.MappedTarget;
			// A value-type field that would land on a foreign key column is unmapped instead. This
			// exits before events are suppressed, so nothing needs restoring on this path.
			if((newField.IsForeignKey) && currentMappableField.RepresentsValueTypeContainedField)
			{
				// no, we're not going to create a valuetype which has an FK in it.
				parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("The field '{0}' has been unmapped because the field is in a value type and the new target field '{1}' is a foreign key field.".AsFormatted(currentMappableField.PathAsString, newField.FullName), LogNodeType.DataDependentUpdate));
				fieldMapping.MappedTarget=null;
				return;
			}

			// When updating the isNullable flag and type/sequence properties, we set the SuppressEvents flag on true. This is required because changes
			// to the nullable flag and for example the sequence to use change the consistency hashcode of the mapping. This consistency hashcode
			// is used to see if the mapping was changed. If the code kept on raising events, these changes are visible in the UI and looks like changes
			// to the mapping took place while the mapping was left unchanged. This is avoided in this way.
			bool suppressMappingEvents = mapping.SuppressEvents;
			mapping.SuppressEvents = true;

			// first sync name of the mappedfield in the mapping. If the name changed, and the name of the field is equal to the old target's name, apply
			// the name change immediately. 
			bool syncRenamedElements = _currentProject.Properties.SyncMappedElementNamesAfterRelationalModelDataSync;

			// sync field name if the mappable field is not a value-type contained element.
			if((!currentMappableField.RepresentsValueTypeContainedField) && syncRenamedElements)
			{
				// compute strip pattern
				string stripPattern = mapping.GetFieldStripPatternForMappedElement(_currentProject.Properties);
				string currentName = fieldMapping.MappedFieldName;
				if(ApplicationUtils.SyncName((s) => fieldMapping.MappedFieldInstance.Name = s, fieldMapping.MappedFieldName, ApplicationUtils.CreateFieldName(fieldMapping.MappedTarget, _currentProject.Properties, stripPattern),
					ApplicationUtils.CreateFieldName(newField, _currentProject.Properties, stripPattern),
					_currentProject.Properties.SyncMappedElementNamesAfterRelationalModelDataSync, _currentProject.Properties.SyncRenamedMappedElementNamesAfterRelationalModelDataSync))
				{
					parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Field '{0}' has been renamed to '{1}' (Sync with name of target)".AsFormatted(currentName, fieldMapping.MappedFieldName), LogNodeType.DataDependentUpdate));
				}
			}

			// check whether the optional flag differed from the nullable flag of the original target
			bool optionalFlagIsSynced = (fieldMapping.MappedFieldInstance.IsOptional!=originalTargetField.IsNullable);

			// set new target
			fieldMapping.MappedTarget = newField;

			if(mapping is EntityMapping)
			{
				bool isReadOnlyFlagBefore = fieldMapping.MappedFieldInstance.IsReadOnly;
				// This is true when the user's IsReadOnly differed from what the old target
				// implied. In that case the flag is still recomputed from the new target below,
				// but no log line is written for the change.
				bool propertiesTextShouldBeShown = isReadOnlyFlagBefore != (!originalTargetField.TypeDefinition.RequiresInsertValue || originalTargetField.IsComputed || originalTargetField.IsIdentity);
				LogNode sequenceAssignmentLogNode = MapperCore.SetSequenceIfRequired(fieldMapping, newField, ((EntityMapping)mapping), this._currentProject, true);
				if(sequenceAssignmentLogNode!=null)
				{
					parentLogNode.Nodes.Add(Guid.NewGuid(), sequenceAssignmentLogNode);
				}

				// ReadOnly flag should be set to true if the type is a field which requires a separate value when inserting.
				// Furthermore, if the field represents an identity, the field should be readonly as well.
				// That's because most databases don't allow specifying a value for an identity.
				// In case the field is computed we also set the readonly flag to true. That's because most database port computation to
				// the database and just forget about field values. This is equal to postgresql support for identity (autoincrement) fields.
				fieldMapping.MappedFieldInstance.IsReadOnly = (!newField.TypeDefinition.RequiresInsertValue) || newField.IsComputed || newField.IsIdentity;
				if(!propertiesTextShouldBeShown && (isReadOnlyFlagBefore != fieldMapping.MappedFieldInstance.IsReadOnly))
				{
					parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("The IsReadOnly flag of the field '{0}' is now set to '{1}'".AsFormatted(fieldMapping.MappedFieldName, fieldMapping.MappedFieldInstance.IsReadOnly ? "True" : "False"), LogNodeType.DataDependentUpdate));
				}
			}

			// if the type has changed or the target has changed, check if Length Precision and Scale follow the target, and if so, update
			// the properties in the field to match the target.
			// Type changes which can appear are:
			// * Target type DBType has changed, but boundary properties are still equal
			// * Target boundary properties have changed
			// * Committed type has changed
			if(!CompareDBTypeDefinitions(newField.TypeDefinition, originalTargetField.TypeDefinition))
			{
				parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Type definition of the target '{1}' of field '{0}' changed.".AsFormatted(currentMappableField.PathAsString, originalTargetField.FullName), LogNodeType.DataDependentUpdate));
				if(_currentProject.Properties.LengthPrecisionScaleFollowDBLengthPrecisionScale && !currentMappableField.RepresentsValueTypeContainedField)
				{
					// we don't need to check if the DBType of the target changed, because this will be reflected in the .NET type of the target td as long as the
					// type isn't new/unknown. If it's new/unknown, we don't do anything here.
					currentMappableField.ReferredField.SetNewFieldTypeProperties(newField.TypeDefinition.Length, newField.TypeDefinition.Precision, newField.TypeDefinition.Scale);
					parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Type properties Max length, precision and scale of field '{0}' synced with the type properties of target '{1}'.".AsFormatted(currentMappableField.PathAsString, originalTargetField.FullName), LogNodeType.DataDependentUpdate));
				}
			}
			// The type converter and field type are only revisited when the .NET type of the
			// target changes. A change in length or scale alone is handled by the block above and
			// leaves the converter untouched.
			if(newField.TypeDefinition.DBTypeAsNETType != originalTargetField.TypeDefinition.DBTypeAsNETType)
			{
				// check type conversion from old to new type. This is only relevant when there's a db type-level change.
				bool uptodateConvertToSpecified = fieldMapping.TypeConverterToUse != null;
				
				fieldMapping.SetTypeConverterFromMatchingTypeConversionIfRequired(_currentProject);
				if(uptodateConvertToSpecified != (fieldMapping.TypeConverterToUse != null))
				{
					parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Type converter of mapping of field '{0}' changed.".AsFormatted(fieldMapping.MappedFieldName), LogNodeType.DataDependentUpdate));
				}
					
				if(!currentMappableField.RepresentsValueTypeContainedField)
				{
					// The first registered type shortcut for the new .NET type is taken, so the
					// order of _typeShortcutsPerType decides which field type is used when several
					// map to the same CLR type.
					IFieldType newType = _typeShortcutsPerType.GetValues(newField.TypeDefinition.DBTypeAsNETType, true).FirstOrDefault();
					bool typeConverterIsNeeded;

					if (fieldMapping.CheckIfThisInstanceRequiresTypeConverter(out typeConverterIsNeeded))
					{
						//Don't we need a type converter anymore: change the type to match the DB.
						//If we had a type converter, we change the type always to match the DB. This also happens if we need a type-converter still. If we're creating/using a converter
						//as a result of this change, this is logged.
						if (newType != null && currentMappableField.ReferredField.CanSetNewFieldType)
						{
							currentMappableField.ReferredField.SetNewFieldType(newType);
							parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("The field type of field '{0}' has been changed to the type '{1}'.".AsFormatted(currentMappableField.PathAsString, newType.TypeName), LogNodeType.DataDependentUpdate));
						}
					}
					else if (typeConverterIsNeeded)
					{
						parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("The field type of field '{0}', '{1}' is different from the target field's .NET type '{2}', however the target framework will handle this as an implicit type conversion at runtime .".AsFormatted(currentMappableField.PathAsString, currentMappableField.ReferredField?.FieldType?.TypeName, newType?.TypeName), LogNodeType.Remark));
					}
				}
			}

			// sync custom properties of mapped field
			if(_currentProject.Properties.UpdateCustomPropertiesAfterRelationalModelDataSync)
			{
				if(UpdateCustomProperties(currentMappableField.ReferredField.FullName, currentMappableField.ReferredField.OutputSettingValues.CustomProperties, newField.CustomProperties, parentLogNode))
				{
					mapping.MappedElement.IsChanged = true;
				}
			}
			
			// check sequences for fields
			if((mapping is EntityMapping) && (currentMappableField.ReferredField.FieldType != null) && !CoreUtils.CheckIfTypeIsNumericType(currentMappableField.ReferredField.FieldType.RepresentedType) && (fieldMapping.SequenceToUse != null))
			{
				// field not numeric, but there was a sequence. Remove it.
				fieldMapping.SequenceToUse = null;
			}

			// check optional/nullable value
			if((!(mapping.MappedElement is SPCallDefinition || mapping.MappedElement is TvfCallDefinition)) && (currentMappableField.IsOptional != newField.IsNullable) && (!currentMappableField.RepresentsValueTypeContainedField) && !optionalFlagIsSynced)
			{
				// optional/nullable flag out of sync.
				currentMappableField.ReferredField.IsOptional = newField.IsNullable;
				parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("IsOptional flag of field '{0}' changed to '{1}'.".AsFormatted(currentMappableField.PathAsString, newField.IsNullable), LogNodeType.DataDependentUpdate));
			}

			mapping.SuppressEvents = suppressMappingEvents;
		}


		/// <summary>
		/// Handles the orphaned elements left in the list of orphaned elements. 
		/// </summary>
		/// <typeparam name="TElement">The type of the elements.</typeparam>
		/// <param name="orphanedElements">The orphaned elements.</param>
		/// <param name="allElementsWithMappings">All elements with mappings.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		/// <param name="removalFunc">The removal func to execute when the orphaned element is to be removed.</param>
		/// <param name="elementsToMigrate">The elements to migrate. Will be null if the elements are not migrated, e.g. for typed view return element mappings of tvf calls.</param>
		private void HandleOrphanedElements<TElement>(IEnumerable<TElement> orphanedElements, Dictionary<TElement, GroupableModelElementMapping> allElementsWithMappings, LogNode parentLogNode, string elementTypeName, Action<TElement> removalFunc, List<TElement> elementsToMigrate)
			where TElement : GroupableModelElement
		{
			foreach(TElement elementWithoutTarget in orphanedElements)
			{
				GroupableModelElementMapping mappingForElement = allElementsWithMappings.GetValue(elementWithoutTarget);
				LogNode elementLogNode = (LogNode)parentLogNode.Nodes[elementWithoutTarget.FullName];
				// A tvf call's return element can have a mapping without a target; both branches log it without one.
				if(_currentProject.Properties.RemoveUnmappedElementsAfterRelationalModelDataSync)
				{
					if(mappingForElement.MappedTarget==null)
					{
						elementLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("{0} '{1}' has been removed because its target element was not found in the catalog.".AsFormatted(elementTypeName, elementWithoutTarget.FullName), LogNodeType.DataDependentUpdate));
					}
					else
					{
						elementLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("{0} '{1}' has been removed because its target {2} '{3}' was not found in the catalog.".AsFormatted(elementTypeName, elementWithoutTarget.FullName, mappingForElement.MappedTarget.ElementType.ToString().ToLowerInvariant(), mappingForElement.MappedTarget.FullName), LogNodeType.DataDependentUpdate));
					}
					removalFunc.Invoke(elementWithoutTarget);
				}
				else
				{
					if(mappingForElement.MappedTarget==null)
					{
						elementLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("{0} '{1}' is no longer mapped to a target as its target element was not found in the catalog.".AsFormatted(elementTypeName, elementWithoutTarget.FullName), LogNodeType.DataDependentUpdate));
					}
					else
					{
						elementLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("{0} '{1}' is no longer mapped to a target as target {2} '{3}' was not found in the catalog.".AsFormatted(elementTypeName, elementWithoutTarget.FullName, mappingForElement.MappedTarget.ElementType.ToString().ToLowerInvariant(), mappingForElement.MappedTarget.FullName), LogNodeType.DataDependentUpdate));
					}
					
					DBTableValuedFunction tvfTarget = mappingForElement.MappedTarget as DBTableValuedFunction;
					if(tvfTarget!=null)
					{
						// A TVF target that is kept but unmapped is marked as removed before the
						// mapping lets go of it.
						tvfTarget.MarkElementAsRemoved();
					}

					mappingForElement.MappedTarget = null;
				}

				if (elementsToMigrate != null)
				{
					elementsToMigrate.Remove(elementWithoutTarget);
				}
				// The orphan is dropped from the dictionary, so later steps no longer find a
				// mapping for it.
				allElementsWithMappings.Remove(elementWithoutTarget);
			}				
		}


		/// <summary>
		/// Finds targets which are probably renamed. We do this with a quite naive approach: we simply match the mapping on an element of the same type, where
		/// the element has a matching name which was not mapped on an existing element.
		/// </summary>
		/// <typeparam name="TElement">The type of the element.</typeparam>
		/// <param name="orphanedElements">The orphaned elements.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		/// <param name="elementToNewTargetList">The element to new target list.</param>
		/// <param name="allElementsWithMappings">The hashtable containing mappings for all entities to the older catalog.</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		private void FindRenamedTargets<TElement>(HashSet<TElement> orphanedElements, LogNode parentLogNode, Dictionary<TElement, IProjectElementMapTargetElement> elementToNewTargetList, Dictionary<TElement, GroupableModelElementMapping> allElementsWithMappings, string elementTypeName)
			where TElement : GroupableModelElement
		{
			// The loop runs over a copy, because matched elements are removed from the set while
			// it is iterated.
			foreach(TElement elementWithoutTarget in orphanedElements.ToList())
			{
				LogNode elementLog = (LogNode)parentLogNode.Nodes[elementWithoutTarget.FullName];
				// Elements that already have a new target from step 1 are skipped.
				if(!elementToNewTargetList.ContainsKey(elementWithoutTarget))
				{
					if(FindTargetForGroupableModelElement(elementWithoutTarget, allElementsWithMappings.GetValue(elementWithoutTarget), elementToNewTargetList))
					{
						IProjectElementMapTargetElement newTarget = elementToNewTargetList.GetValue(elementWithoutTarget);
						elementLog.Nodes.Add(Guid.NewGuid(), new LogNode("{0} '{1}' has been re-mapped to {2} '{3}', because the target {2} was renamed.".AsFormatted(elementTypeName, elementWithoutTarget.FullName, newTarget.ElementType.ToString().ToLowerInvariant(), newTarget.FullName), LogNodeType.DataDependentUpdate));
						orphanedElements.Remove(elementWithoutTarget);
					}
					else
					{
						orphanedElements.Add(elementWithoutTarget);
					}
				}
			}
		}


		/// <summary>
		/// Compares the DBTypeDefinitions
		/// </summary>
		/// <param name="definition1">The definition1.</param>
		/// <param name="definition2">The definition2.</param>
		/// <returns></returns>
		private static bool CompareDBTypeDefinitions(DBTypeDefinition definition1, DBTypeDefinition definition2)
		{
		    return definition1.DBType == definition2.DBType && definition1.Length == definition2.Length && 
		           definition1.Precision == definition2.Precision && definition1.Scale == definition2.Scale;
		}


		/// <summary>
		/// Tries to find the target for a specific element in an already existing element mapping. 
		/// </summary>
		/// <typeparam name="TElement">The type of the element.</typeparam>
		/// <param name="element">The element.</param>
		/// <param name="mapping">The mapping.</param>
		/// <param name="elementToTargetList">The build-up list with elements to existing targets in the new catalog.</param>
		/// <returns>
		/// true if a match was found, otherwise false
		/// </returns>
		private bool FindTargetForGroupableModelElement<TElement>(GroupableModelElement element, GroupableModelElementMapping mapping, Dictionary<TElement, IProjectElementMapTargetElement> elementToTargetList)
			where TElement : GroupableModelElement
		{
			// get new schema
			DBSchema newSchema = _newCatalog.FindSchemaByName(mapping.MappedTarget.ContainingSchema.SchemaOwner);
			if(newSchema == null)
			{
				return false;
			}
			// find in new schema: table or view with same name and same nr of fields and same field type definition
			IProjectElementMapTargetElement currentTarget = mapping.MappedTarget;
			if(currentTarget == null)
			{
				return false;
			}
			IProjectElementMapTargetElement targetToFind = null;
			bool match = false;

			// We match based on the type of the target. This means given a table, only tables in the new schema are considered. This
			// is to avoid name collisions. We could of course choose the opposite: match a table with a view when the match
			// in the new schema is a view. Maybe for UI purposes this should be an option.
			int index = 0;
			// Only table and view targets take part in rename detection. For stored procedures,
			// resultsets and TVFs, match stays false and the element remains orphaned.
			switch(currentTarget.ElementType)
			{
				case ProjectElementMapTargetElementType.Table:
					while((index < newSchema.Tables.Count)&&(!match))
					{
						// Candidate targets are scanned in schema order, and the first unclaimed
						// one whose field count and per-position type definitions equal the old
						// target's is taken. Names are not compared at all, so two structurally
						// identical tables can be swapped if the real one was renamed.
						targetToFind = newSchema.Tables[index];
						// Skipping targets that are already values in the dictionary stops two
						// project elements from ending up on the same new target.
						match= (!elementToTargetList.ContainsValue(targetToFind)) 
								&& CheckIfElementRepresentsSameTarget(currentTarget, targetToFind);
						index++;
					}
					break;
				case ProjectElementMapTargetElementType.View:
					while((index < newSchema.Views.Count) && (!match))
					{
						targetToFind = newSchema.Views[index];
						match = (!elementToTargetList.ContainsValue(targetToFind)) && CheckIfElementRepresentsSameTarget(currentTarget, targetToFind);
						index++;
					}
					break;
			}

			if(match)
			{
				elementToTargetList.Add((TElement)element, targetToFind);
			}

			return match;
		}


		/// <summary>
		/// Checks if the current target and the new target are the same.
		/// </summary>
		/// <param name="currentTarget">The current target.</param>
		/// <param name="newTarget">The new target.</param>
		/// <returns></returns>
		private static bool CheckIfElementRepresentsSameTarget(IProjectElementMapTargetElement currentTarget, IProjectElementMapTargetElement newTarget)
		{
			bool match = false;

			if((currentTarget==null) || (newTarget==null))
			{
				return false;
			}

			// The fields are compared by position, not by name. Reordered columns of differing
			// types therefore count as a different target. Same count with all type definitions
			// equal counts as a match, and two targets with zero fields also match.
			if(newTarget.Fields.Count == currentTarget.Fields.Count)
			{
				match = true;
				for(int i=0;i<newTarget.Fields.Count;i++)
				{
					match &= CompareDBTypeDefinitions(((IProjectElementFieldMapTargetElement)newTarget.Fields[i]).TypeDefinition, ((IProjectElementFieldMapTargetElement)currentTarget.Fields[i]).TypeDefinition);
				}
			}
			return match;
		}


		/// <summary>
		/// Based on the mapping of the element, finds a new target.
		/// </summary>
		/// <param name="elementToMigrate">The element with the old target.</param>
		/// <param name="logNodeToUse">The log node to use.</param>
		/// <param name="mapping">The mapping to the current target.</param>
		/// <param name="newSchema">The new schema.</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		/// <returns>the new target or null if not found</returns>
		private static IProjectElementMapTargetElement FindNewTarget(GroupableModelElement elementToMigrate, LogNode logNodeToUse, GroupableModelElementMapping mapping, DBSchema newSchema, string elementTypeName)
		{
			IProjectElementMapTargetElement foundTarget = null;
			// A table target falls back to a view with the same name, and a view falls back to a
			// table. Both switches are logged. The other target kinds are only looked up as the
			// same kind.
			switch(mapping.MappedTarget.ElementType)
			{
				case ProjectElementMapTargetElementType.Table:
					foundTarget = FindNewTableTarget(logNodeToUse, mapping.MappedTarget, newSchema, elementTypeName);
					if(foundTarget == null)
					{
						// try to find a view with this name and the same fields.
						foundTarget = FindNewViewTarget(logNodeToUse, mapping.MappedTarget, newSchema, elementTypeName);

						if(foundTarget != null)
						{
							logNodeToUse.Nodes.Add(Guid.NewGuid(), new LogNode("Target type of {0} '{1}' switched from table to view.".AsFormatted(elementTypeName.ToLowerInvariant(), elementToMigrate.FullName), LogNodeType.DataDependentUpdate));
						}
					}
					break;
				case ProjectElementMapTargetElementType.View:
					foundTarget = FindNewViewTarget(logNodeToUse, mapping.MappedTarget, newSchema, elementTypeName);
					if(foundTarget == null)
					{
						// try to find a table with this name and the same fields.
						foundTarget = FindNewTableTarget(logNodeToUse, mapping.MappedTarget, newSchema, elementTypeName);
						if(foundTarget != null)
						{
							logNodeToUse.Nodes.Add(Guid.NewGuid(), new LogNode("Target type of {0} '{1}' switched from view to table.".AsFormatted(elementTypeName.ToLowerInvariant(), elementToMigrate.FullName), LogNodeType.DataDependentUpdate));
						}
					}
					break;
				case ProjectElementMapTargetElementType.StoredProcedure:
					foundTarget = FindNewSPCallTarget(logNodeToUse, mapping.MappedTarget, newSchema, true);
					break;
				case ProjectElementMapTargetElementType.StoredProcedureResultset:
					foundTarget = FindNewStoredProcedureResultsetTarget(logNodeToUse, mapping.MappedTarget, newSchema, elementTypeName);
					break;
				case ProjectElementMapTargetElementType.TableValuedFunction:
					foundTarget = FindNewTvfCallTarget(logNodeToUse, mapping.MappedTarget, newSchema);
					break;
			}

			return foundTarget;
		}


		/// <summary>
		/// Gets the schema in the new catalog based on the old schema. If it's not found, a log message is added to the log in logNodeToUse
		/// </summary>
		/// <param name="logNodeToUse">The log node to use.</param>
		/// <param name="currentSchema">The current schema.</param>
		/// <returns>newly found schema, or null if not found.</returns>
		private DBSchema GetNewSchema(LogNode logNodeToUse, DBSchema currentSchema)
		{
			DBSchema newSchema = _newCatalog.FindSchemaByName(currentSchema.SchemaOwner);
			if((newSchema==null)&& (logNodeToUse!=null))
			{
				logNodeToUse.Nodes.Add(Guid.NewGuid(), new LogNode("Target schema '{0}' is missing.".AsFormatted(currentSchema.SchemaOwner), LogNodeType.Information));
			}
			return newSchema;
		}


		/// <summary>
		/// Finds a new view, by targetting the current catalog based on the old target
		/// </summary>
		/// <param name="node">The node so log messages can be placed in</param>
		/// <param name="currentTarget">The current target.</param>
		/// <param name="newSchema">The new schema.</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		/// <returns>new found target, or null if not found</returns>
		private static IProjectElementMapTargetElement FindNewViewTarget(LogNode node, IProjectElementMapTargetElement currentTarget, DBSchema newSchema, string elementTypeName)
		{
			// The lookup is tried first with the old name as is, and then in lower invariant case.
			// This covers databases whose catalog reports names lower-cased after a refresh. Only
			// the lower-case fallback hit is logged.
			IProjectElementMapTargetElement newTarget = newSchema.FindViewByName(currentTarget.Name);
			if(newTarget == null)
			{
				// try lower
				newTarget = newSchema.FindViewByName(currentTarget.Name.ToLowerInvariant());
				if(newTarget != null)
				{
					node.Nodes.Add(Guid.NewGuid(), new LogNode("{0} re-mapped to view '{1}.{2}'.".AsFormatted(elementTypeName, newSchema.SchemaOwner, newTarget.Name), LogNodeType.DataDependentUpdate));
				}
			}
			return newTarget;
		}

		
		/// <summary>
		/// Finds a new table, by targetting the current catalog based on the old target
		/// </summary>
		/// <param name="node">The node so log messages can be placed in</param>
		/// <param name="currentTarget">The current target.</param>
		/// <param name="newSchema">The new schema.</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		/// <returns>new found target, or null if not found</returns>
		private static IProjectElementMapTargetElement FindNewTableTarget(LogNode node, IProjectElementMapTargetElement currentTarget, DBSchema newSchema, string elementTypeName)
		{
			IProjectElementMapTargetElement newTarget = newSchema.FindTableByName(currentTarget.Name);
			if(newTarget == null)
			{
				// try lower
				newTarget = newSchema.FindTableByName(currentTarget.Name.ToLowerInvariant());
				if(newTarget != null)
				{
					node.Nodes.Add(Guid.NewGuid(), new LogNode("{0} re-mapped to table '{1}.{2}'.".AsFormatted(elementTypeName, newSchema.SchemaOwner, newTarget.Name), LogNodeType.DataDependentUpdate));
				}
			}
			return newTarget;
		}

		
		/// <summary>
		/// Finds a new stored procedure call target, by targetting the current catalog based on the old target
		/// </summary>
		/// <param name="node">The node to appened log messages to if any.</param>
		/// <param name="currentTarget">The current target.</param>
		/// <param name="newSchema">The new schema.</param>
		/// <param name="logFoundNewElement">if set to <c>true</c> if a log message should be added if a new stored procedure is found which matches the requirement.</param>
		/// <returns>new found target, or null if not found</returns>
		private static DBStoredProcedure FindNewSPCallTarget(LogNode node, IProjectElementMapTargetElement currentTarget, DBSchema newSchema, bool logFoundNewElement)
		{
			DBStoredProcedure newTarget = newSchema.FindStoredProcedureByName(currentTarget.Name);
			if(newTarget == null)
			{
				// try lower
				newTarget = newSchema.FindStoredProcedureByName(currentTarget.Name.ToLowerInvariant());
				if(newTarget != null)
				{
					if(logFoundNewElement)
					{
						node.Nodes.Add(Guid.NewGuid(), new LogNode("Stored procedure call re-mapped to stored procedure '{0}.{1}'.".AsFormatted(newSchema.SchemaOwner, newTarget.Name), LogNodeType.DataDependentUpdate));
					}
				}
			}
			return newTarget;
		}


		/// <summary>
		/// Finds a new table valued function call target, by targetting the current catalog based on the old target
		/// </summary>
		/// <param name="node">The node to appened log messages to if any.</param>
		/// <param name="currentTarget">The current target.</param>
		/// <param name="newSchema">The new schema.</param>
		/// <returns>new found target, or null if not found</returns>
		private static IProjectElementMapTargetElement FindNewTvfCallTarget(LogNode node, IProjectElementMapTargetElement currentTarget, DBSchema newSchema)
		{
			DBTableValuedFunction newTarget = newSchema.FindTableValuedFunctionByName(currentTarget.Name);
			if(newTarget == null)
			{
				// try lower
				newTarget = newSchema.FindTableValuedFunctionByName(currentTarget.Name.ToLowerInvariant());
				if(newTarget != null)
				{
					node.Nodes.Add(Guid.NewGuid(), new LogNode("Table valued function call re-mapped to Table valued function '{0}.{1}'.".AsFormatted(newSchema.SchemaOwner, newTarget.Name), LogNodeType.DataDependentUpdate));
				}
			}
			return newTarget;
		}

		
		/// <summary>
		/// Finds a new stored procedure resultset target, by targetting the current catalog based on the old target and the 
		/// containing owner stored procedure.
		/// </summary>
		/// <param name="logNodeToUse">The log node to use.</param>
		/// <param name="currentTarget">The current target.</param>
		/// <param name="newSchema">The new schema.</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		/// <returns>new found target, or null if not found</returns>
		private static IProjectElementMapTargetElement FindNewStoredProcedureResultsetTarget(LogNode logNodeToUse, IProjectElementMapTargetElement currentTarget, DBSchema newSchema, string elementTypeName)
		{
			DBStoredProcedureResultset currentResultset = currentTarget as DBStoredProcedureResultset;
			if(currentResultset==null)
			{
				return null;
			}
			
			DBStoredProcedure newStoredProcedure = FindNewSPCallTarget(logNodeToUse, currentResultset.OwningStoredProcedure, newSchema, false);
			if(newStoredProcedure==null)
			{
				return null;
			}

			// Try to find a resultset with the same name. Name-match has preference (could exist if stored procedure retrieves 2 resultsets in code)
			IProjectElementMapTargetElement toReturn = newStoredProcedure.Resultsets.FirstOrDefault(rs => rs.Name == currentTarget.Name);
			if((toReturn==null) || !CheckIfElementRepresentsSameTarget(currentTarget, toReturn))
			{
				// find one which matches.
				toReturn = newStoredProcedure.Resultsets.FirstOrDefault(rs => CheckIfElementRepresentsSameTarget(currentResultset, rs));
			}

			// If there's a match, not using the same element, add a log message.
			if((toReturn!=null) && (currentResultset.FullName != toReturn.FullName))
			{
				logNodeToUse.Nodes.Add(Guid.NewGuid(), new LogNode("{0} re-mapped to stored procedure resultset '{1}'.".AsFormatted(elementTypeName, toReturn.FullName), LogNodeType.DataDependentUpdate));
			}
			
			return toReturn;
		}


		/// <summary>
		/// Does what it says on the tin: it finds a new target for the specified element and its mapping in the new catalog, based on the current target
		/// The new target is added to the hashtable mapping an entity to the new target found.
		/// </summary>
		/// <param name="elementToMigrate">The current element with its old target.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		/// <param name="mapping">The mapping of the current entity with its old target.</param>
		/// <param name="elementToNewTarget">The hashtable containing all new found targets for existing target-containing elements (entities)</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		/// <returns>true if a new target was found, otherwise false</returns>
		private bool FindNewTargetForElement<TElement>(TElement elementToMigrate, LogNode parentLogNode, GroupableModelElementMapping mapping, Dictionary<TElement, IProjectElementMapTargetElement> elementToNewTarget, string elementTypeName)
			where TElement : GroupableModelElement
		{
			LogNode elementLogNode = (LogNode)parentLogNode.Nodes[elementToMigrate.FullName];
			// This expects the mapping to still have a target. The callers only pass elements
			// selected for a target in the refreshed catalog.
			DBSchema currentSchema = mapping.MappedTarget.ContainingSchema;
			DBSchema newSchema = GetNewSchema(elementLogNode, currentSchema);
			if(newSchema==null)
			{
				return false;
			}

			IProjectElementMapTargetElement newTarget = FindNewTarget(elementToMigrate, elementLogNode, mapping, newSchema, elementTypeName);
			if(newTarget!=null)
			{
				// Adding a second entry for the same element would throw, so each element may only
				// be matched once.
				elementToNewTarget.Add(elementToMigrate, newTarget);
				elementLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("{0} migrated to target '{1}'.".AsFormatted(elementTypeName, newTarget.FullName), LogNodeType.Information));
			}
			return newTarget!=null;
		}

		
		/// <summary>
		/// Checks if the primary keys of the current target and the new target are the same and if not, adds a log node to the returned value 
		/// </summary>
		/// <param name="currentTarget">The current target.</param>
		/// <param name="newTarget">The new target.</param>
		/// <returns>a log node object with the differences logged</returns>
		private static LogNode CheckPrimaryKeyChanges(IProjectElementMapTargetElement currentTarget, IProjectElementMapTargetElement newTarget)
		{
			LogNode logNode = new LogNode("PK Changes Checks", LogNodeType.Information);
			if((currentTarget != null) && (newTarget != null))
			{
				List<IProjectElementFieldMapTargetElement> oldPKFields = currentTarget.PrimaryKeyFields.ToList();
				List<IProjectElementFieldMapTargetElement> newPkFields = newTarget.PrimaryKeyFields.ToList();
				// Primary key columns are compared by position, with names ignoring case and
				// DBType only. A difference in length, or a different order of the same columns,
				// counts as no change in the first case and as a change in the second.
				bool noMatch = (oldPKFields.Count != newPkFields.Count);
				if(!noMatch)
				{
					for(int i = 0; i < oldPKFields.Count && !noMatch; i++)
					{
						DBTableField oldPKField = (DBTableField)oldPKFields[i];
						DBTableField newPKField = (DBTableField)newPkFields[i];
						noMatch = noMatch || (oldPKField.FieldName.ToLowerInvariant() != newPKField.FieldName.ToLowerInvariant());
						noMatch = noMatch || (oldPKField.TypeDefinition.DBType != newPKField.TypeDefinition.DBType);
					}
				}
				if(noMatch)
				{
					logNode.Nodes.Add(Guid.NewGuid(), new LogNode("The primary key fields changed in the new target.", LogNodeType.Information));
				}
			}
			return logNode;
		}


		/// <summary>
		/// Checks if the unique constraints of the current target and the new target are the same and if not, adds a log node to the returned value 
		/// </summary>
		/// <param name="currentTarget">The current target.</param>
		/// <param name="newTarget">The new target.</param>
		/// <returns>a log node object with the differences logged</returns>
		private static LogNode CheckUniqueConstraintChanges(IProjectElementMapTargetElement currentTarget, IProjectElementMapTargetElement newTarget)
		{
			LogNode logNode = new LogNode("UC Changes Checks", LogNodeType.Information);
			if((currentTarget != null) && (newTarget != null))
			{
				List<DBUniqueConstraint> oldUcs = currentTarget.UniqueConstraints.ToList();
				List<DBUniqueConstraint> newUcs = newTarget.UniqueConstraints.ToList();
				// Unique constraints are paired by list position, and their fields by position and
				// lower-cased name. Any difference in count, order or name produces a single
				// summary log line.
				bool noMatch = (oldUcs.Count != newUcs.Count);
				if(!noMatch)
				{	
					for(int i=0;i<oldUcs.Count && !noMatch;i++)
					{
						DBUniqueConstraint oldUc = oldUcs[i];
						DBUniqueConstraint newUc = newUcs[i];
						noMatch = noMatch || (oldUc.Fields.Count != newUc.Fields.Count);
						if(!noMatch)
						{
							for(int j=0;j<oldUc.Fields.Count;j++)
							{
								DBTableField oldUcField = oldUc.Fields[j];
								DBTableField newUcField = newUc.Fields[j];
								noMatch = noMatch || (oldUcField.FieldName.ToLowerInvariant() != newUcField.FieldName.ToLowerInvariant());
							}
						}
					}
				}
				if(noMatch)
				{
					logNode.Nodes.Add(Guid.NewGuid(), new LogNode("One or more unique constraints in the target {0} '{1}' were changed/added/removed compared to the original target.".AsFormatted(currentTarget.ElementType.ToString().ToLowerInvariant(), currentTarget.FullName), LogNodeType.Information));
				}
			}
			return logNode;
		}


		/// <summary>
		/// Updates the custom properties of a target element with the properties found in the source hash table. Properties found in the source and not found in the destination
		/// are added, properties with a different value are updated.
		/// </summary>
		/// <param name="parentName">Name of the parent.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="source">The source.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		/// <returns>true if something was changed due to updating the custom properties, otherwise false</returns>
		private static bool UpdateCustomProperties(string parentName, CustomProperties destination, IDictionary<string, string> source, LogNode parentLogNode)
		{
			bool markIsChanged = false;
			foreach(KeyValuePair<string, string> kvp in source)
			{
				string matchingValue = destination.GetValue(kvp.Key);
				// A source value overwrites the destination when the destination value is missing
				// or empty, or differs by ordinal comparison. Destination keys missing from the
				// source are left as they are.
				if(string.IsNullOrEmpty(matchingValue) || (string.CompareOrdinal(matchingValue, kvp.Value)!=0))
				{
					parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Custom property '{0}' of '{1}' updated with new value from mapped element.".AsFormatted(kvp.Key, parentName), LogNodeType.DataDependentUpdate));
					destination[kvp.Key] = kvp.Value;
					markIsChanged = true;
				}
			}
			return markIsChanged;
		}


		/// <summary>
		/// Adds the element log nodes to parent. Depending on the type of the element, it's added as a child node for entities, typed views or sp calls
		/// </summary>
		/// <typeparam name="TElement">The type of the element.</typeparam>
		/// <param name="elements">The elements.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		private static void AddElementLogNodesToParent<TElement>(IEnumerable<TElement> elements, LogNode parentLogNode, string elementTypeName)
			where TElement : GroupableModelElement
		{
			foreach(TElement element in elements)
			{
				AddElementLogNodeToParent(parentLogNode, element, elementTypeName);
			}
		}


		/// <summary>
		/// Adds the element log node to the specified parent. This method keeps checking if there's already a log node for the given element, appends the
		/// lognode to the existing one if so.
		/// </summary>
		/// <typeparam name="TElement">The type of the element.</typeparam>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		/// <param name="element">The element.</param>
		/// <param name="elementTypeName">Name of the element type.</param>
		private static void AddElementLogNodeToParent<TElement>(LogNode parentLogNode, TElement element, string elementTypeName)
			where TElement : GroupableModelElement
		{
			LogNodeType type = LogNodeType.Entity;
			switch(element.TargetElementType)
			{
				case FrameworkSettingTargetElementType.Entity:
					type = LogNodeType.Entity;
					break;
				case FrameworkSettingTargetElementType.TypedView:
					type =  LogNodeType.TypedView;
					break;
				case FrameworkSettingTargetElementType.SPCall:
					type = LogNodeType.SPCall;
					break;
				case FrameworkSettingTargetElementType.TvfCall:
					type = LogNodeType.TvfCall;
					break;
			}
			LogNode logNode = new LogNode("{0} '{1}'".AsFormatted(elementTypeName, element.FullName), type);
			// A second node for the same FullName is nested under the first rather than added
			// again. Adding a second node with the same key would fail on a keyed collection.
			LogNode existingLogNodeForElement = (parentLogNode.Nodes[element.FullName] as LogNode);
			if(existingLogNodeForElement==null)
			{
				parentLogNode.Nodes.Add(element.FullName, logNode);
			}
			else
			{
				existingLogNodeForElement.Nodes.Add(Guid.NewGuid(), logNode);
			}
		}


		/// <summary>
		/// Check if the relationship defined by the toCheck has valid entities in the project
		/// </summary>
		/// <param name="containingProject">The project containing entities in the relationships.</param>
		/// <param name="toCheck">The relationship to check.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <returns></returns>
		private static bool CheckIfRelationshipReliesOnTargetElements(Project containingProject, InheritanceEdge toCheck, string driverID)
		{
			GroupableModelElementMapping startMapping = containingProject.GetGroupableModelElementMapping(toCheck.StartVertex, driverID);
			// Inheritance edges only count as relying on the database when both entities are
			// mapped onto tables in the same catalog. Anything else is left alone by the
			// inheritance cleanup.
			if (startMapping == null || startMapping.MappedTarget == null)
			{
				return false;
			}
			//For now we only check if tables are used to define a relationship. In the future we probably want to check for views as well though.
			if (startMapping.MappedTarget.ElementType != ProjectElementMapTargetElementType.Table)
			{
				return false;
			}

			GroupableModelElementMapping endMapping = containingProject.GetGroupableModelElementMapping(toCheck.EndVertex, driverID);
			if (endMapping == null || endMapping.MappedTarget == null)
			{
				return false;
			}
			//For now we only check if tables are used to define a relationship. In the future we probably want to check for views as well though.
			if (endMapping.MappedTarget.ElementType != ProjectElementMapTargetElementType.Table)
			{
				return false;
			}

			//see if the catalog of both tables match to avoid relationships spanning multiple catalogs in a project.
			if ((endMapping.MappedTarget.ContainingSchema != null) && (startMapping.MappedTarget.ContainingSchema!= null) && (endMapping.MappedTarget.ContainingSchema.ParentCatalog != startMapping.MappedTarget.ContainingSchema.ParentCatalog))
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// Check if the relationship defined by the toCheck has valid entities in the project
		/// </summary>
		/// <param name="containingProject">The project containing entities in the relationships.</param>
		/// <param name="toCheck">The relationship to check.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <returns></returns>
		private static bool CheckIfRelationshipReliesOnTargetElements(Project containingProject, NormalRelationshipEdge toCheck, string driverID)
		{
			// Model-only relationships never depend on a database foreign key.
			if (toCheck.ModelOnly)
			{
				return false;
			}

			GroupableModelElementMapping fkSideMapping = containingProject.GetGroupableModelElementMapping(toCheck.EntityFkSide, driverID);
			if (fkSideMapping == null || fkSideMapping.MappedTarget == null)
			{
				return false;
			}
			//For now we only check if tables are used to define a relationship. In the future we probably want to check for views as well though.
			if (fkSideMapping.MappedTarget.ElementType != ProjectElementMapTargetElementType.Table)
			{
				return false;
			}

			GroupableModelElementMapping pkSideMapping = containingProject.GetGroupableModelElementMapping(toCheck.EntityPkSide, driverID);
			if (pkSideMapping == null || pkSideMapping.MappedTarget == null)
			{
				return false;
			}
			//For now we only check if tables are used to define a relationship. In the future we probably want to check for views as well though.
			if (pkSideMapping.MappedTarget.ElementType != ProjectElementMapTargetElementType.Table)
			{
				return false;
			}

			// A 1:1 relationship whose FK fields form the PK of its own table, with both sides on
			// the same table, can't exist in the database and is never counted as relying on it.
			if ((toCheck.RelationshipType == EntityRelationshipType.OneToOne) && toCheck.FkFieldsFormPkOfFkSide && (fkSideMapping.MappedTarget == pkSideMapping.MappedTarget))
			{
				// table is the same and make up the natural PK. We can't have such relationships.
				return false;
			}

			//see if the catalog of both tables match to avoid relationships spanning multiple catalogs in a project.
			if ((pkSideMapping.MappedTarget.ContainingSchema != null) && (fkSideMapping.MappedTarget.ContainingSchema != null) && (pkSideMapping.MappedTarget.ContainingSchema.ParentCatalog != fkSideMapping.MappedTarget.ContainingSchema.ParentCatalog))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Fix all entity and element names which are now in conflict because of the refresh process.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentLogNode">The parent log node in which the log of the performed steps should be added as extra child node.</param>
		private static void FixDuplicateNamesAfterRefresh(Project containingProject, LogNode parentLogNode)
		{
			LogNode renameCorrectionsPerformed = new LogNode("Duplicate names correction actions performed", LogNodeType.Message);
			
			// Fix entity and element names which are in conflict. This is required as the refresh erases the previously existing element names.
			// First gather all elements which can have the name collision: entities, typed views, stored procedure calls, tvf calls and typed lists.
			// It's determined which elements are in conflict by their fullnames, so two elements in different groups can use the same name, e.g.
			// People.Order and Orders.Order.

			// create collections with pairs of groupname with a list of elements in this group. This prevents a possible comparison of an element with itself.
			MultiValueDictionary<string, IGroupableElement> nameToElementList = new MultiValueDictionary<string, IGroupableElement>();
			foreach (var group in containingProject.GetAllEntitiesByGroupName())
			{
				foreach (EntityDefinition element in @group)
				{
					nameToElementList.Add(group.Key, element);
				}
			}
			foreach (var group in containingProject.GetAllTypedViewsByGroupName())
			{
				foreach (TypedViewDefinition element in @group)
				{
					nameToElementList.Add(@group.Key, element);
				}
			}
			foreach (var group in containingProject.GetAllSPCallsByGroupName())
			{
				foreach (SPCallDefinition element in @group)
				{
					nameToElementList.Add(@group.Key, element);
				}
			}
			foreach (var group in containingProject.GetAllTvfCallsByGroupName())
			{
				foreach (TvfCallDefinition element in @group)
				{
					nameToElementList.Add(@group.Key, element);
				}
			}
			foreach (var group in containingProject.GetAllTypedListsByGroupName())
			{
				foreach (TypedListDefinition element in @group)
				{
					nameToElementList.Add(@group.Key, element);
				}
			}

			foreach (KeyValuePair<string, HashSet<IGroupableElement>> groupNameElementCollectionPair in nameToElementList)
			{
				HashSet<string> processedNames = new HashSet<string>();
				foreach (IGroupableElement element in groupNameElementCollectionPair.Value)
				{
					string elementNameOfAlreadyProcessedElementsLowerCase = element.Name.ToLowerInvariant();
					string underscores = string.Empty;
					// Underscores are appended until the lower-cased name is unused in this group.
					// For example, 'Order', 'order' and 'ORDER' become 'Order', 'order_' and
					// 'ORDER__'. The comparison ignores case, but the element keeps its own casing
					// with the suffix appended. Which element keeps the bare name depends on the
					// order in which the group's set enumerates.
					while (processedNames.Contains(elementNameOfAlreadyProcessedElementsLowerCase + underscores))
					{
						underscores += "_";
					}
					if (underscores.Length > 0)
					{
						// add log message
						LogNode node = new LogNode("{0} '{1}' has been renamed to '{2}' because its name was already in use by another element in its group".AsFormatted(element.ElementTypeName, element.Name, element.Name + underscores), LogNodeType.DataDependentUpdate);
						renameCorrectionsPerformed.Nodes.Add(Guid.NewGuid(), node);
					}
					if (!string.IsNullOrEmpty(underscores))
					{
						element.Name += underscores;
					}
					// The suffixed name is recorded, not the original, so a later element named
					// 'Order_' collides with a renamed 'Order_' and moves on to 'Order__'.
					processedNames.Add(elementNameOfAlreadyProcessedElementsLowerCase + underscores);

					//perform element specific corrections, like dealing with duplicate uniqueconstraint names if required for code generation
					element.FixDuplicateNamesAfterRefresh(renameCorrectionsPerformed);
				}
			}

			// The duplicate-names node is only attached when at least one correction was logged,
			// either here or by an element's own FixDuplicateNamesAfterRefresh.
			if (renameCorrectionsPerformed.Nodes.Count > 0)
			{
				parentLogNode.Nodes.Add("Duplicate names corrected", renameCorrectionsPerformed);
			}
		}

		#endregion

		#region Class Property Declarations
		/// <summary>
		/// Gets the activity log.
		/// </summary>
		/// <value>The activity log.</value>
		public LogNode ActivityLog
		{
			get { return _activityLog; }
		}
		#endregion
	}
}
