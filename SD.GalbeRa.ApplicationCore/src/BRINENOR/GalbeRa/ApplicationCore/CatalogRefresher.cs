using System;
using System.Collections;
using System.Globalization;
using BRINENOR.GalbeRa.ApplicationCore.Entities;
using BRINENOR.GalbeRa.ApplicationCore.StoredProcedures;
using BRINENOR.GalbeRa.ApplicationCore.TypedLists;
using BRINENOR.GalbeRa.ApplicationCore.TypedViews;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// This object drives the migration of a project to a catalog after it has been refreshed.
	/// It updates all Project Elements (entities, typed views, stored procedure calls) so they're
	/// matching with the refreshed catalog. This class also runs post-refresh fix overs. 
	/// The fix over are needed to migrate the project elements to the refreshed catalog AND clean
	/// up the project after the refresh. 
	/// </summary>
	public sealed class CatalogRefresher
	{
		#region Class Member Declarations
		/// <summary>
		/// Catalog read after the refresh. All new targets (tables, views, procedures, sequences)
		/// are looked up here.
		/// </summary>
		private IDBCatalog _newCatalog;
		/// <summary>
		/// Catalog as it was before the refresh. Project elements still point into it until they
		/// are migrated, and it is compared by reference to decide which elements belong to the
		/// refreshed catalog.
		/// </summary>
		private IDBCatalog _refreshedCatalog;
		private Project _currentProject;
		/// <summary>
		/// Relations removed during migration. FixTypedLists uses this to drop typed lists that
		/// wrap one of them.
		/// </summary>
		private ArrayList _deletedEntityRelations;
		/// <summary>
		/// Entity fields removed because no target field matched. FixTypedLists uses this to remove
		/// typed list fields that refer to them.
		/// </summary>
		private ArrayList _deletedEntityFields;
		/// <summary>
		/// Entity name to its new target element. Keys are names, so entity names must stay unique
		/// and unchanged until the renames in PostRefreshFixUpsEntities.
		/// </summary>
		private Hashtable _entityToNewTargetElement;
		/// <summary>
		/// Entity to the non-custom relations it had before rewiring. MigrateRelations consumes and
		/// clears each entry.
		/// </summary>
		private Hashtable _entityToOldRelations;
		/// <summary>
		/// Old relation to its rebuilt counterpart. Filled by MigrateRelations, then read by the
		/// related-field, custom relation and typed list fix-ups.
		/// </summary>
		private Hashtable _oldRelationToNewRelation;
		private UserConfiguration _preferences;
		private LogNode _activityLog;
		/// <summary>
		/// When true, orphaned entities are never handed to the selection callback, even if the
		/// preferences ask for manual selection.
		/// </summary>
		private bool _isUnattended;
		/// <summary>
		/// May be null. Manual target selection is then skipped, and every orphan is removed.
		/// </summary>
		private SelectTargetsForOrphanedElementsCallBack _targetSelectCallBack;
		#endregion

		
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="currentProject">the Project which is to be migrated</param>
		/// <param name="refreshedCatalog">the old (to be refreshed) catalog</param>
		/// <param name="newCatalog">the new catalog</param>
		/// <param name="preferences">The user preferences used during the refresh process</param>
		public CatalogRefresher(Project currentProject, IDBCatalog refreshedCatalog, IDBCatalog newCatalog, UserConfiguration preferences)
		{
			_currentProject = currentProject;
			_newCatalog = newCatalog;
			_refreshedCatalog = refreshedCatalog;
			_entityToNewTargetElement = new Hashtable();
			_deletedEntityFields = new ArrayList();
			_deletedEntityRelations = new ArrayList();
			_oldRelationToNewRelation = new Hashtable();
			_entityToOldRelations = new Hashtable();
			_preferences = preferences;
			// Stays null until MigrateProjectToNewCatalog runs, so ActivityLog returns null before
			// that.
			_activityLog = null;
			_targetSelectCallBack = null;
		}
		

		/// <summary>
		/// Does the migration of all Project Elements (entities, typed views, SPCalls) of the Project to be migrated. The 
		/// resulting LogTree will be hierarchized in the following groups: Entities, TypedViews, RetrievalSPCalls, ActionSPCalls,
		/// TypedLists.
		/// </summary>
		/// <param name="isUnattended">flag to set when mapping has to be done unattended</param>
		/// <param name="targetSelectCallBack">call back method to use when needing to lookup targets for orphaned elements</param>
		public void MigrateProjectToNewCatalog(bool isUnattended, SelectTargetsForOrphanedElementsCallBack targetSelectCallBack)
		{
			_isUnattended = isUnattended;
			_targetSelectCallBack = targetSelectCallBack;
			_activityLog = new LogNode(string.Format("Migration of project elements to catalog '{0}'", _newCatalog.CatalogName), LogNodeType.Catalog);
			// migrate entities first.
			LogNode entitiesLogNode = MigrateEntities();
			_activityLog.Nodes.Add("Entities", entitiesLogNode);

			// migrate typed views
			entitiesLogNode = MigrateTypedViews();
			_activityLog.Nodes.Add("TypedViews", entitiesLogNode);

			// fix caller information in procedures as told by user. This causes values used to determine
			// if a procedure returns an untyped resultset.
			foreach(IDBSchema oldSchema in _refreshedCatalog.DBSchemas.Values)
			{
				foreach(IDBStoredProcedure refreshedProc in oldSchema.StoredProcedures.Values)
				{
					if(refreshedProc.AmountResultsetsSetManually && _newCatalog.DBSchemas.ContainsKey(oldSchema.SchemaOwner) &&
						((IDBSchema)_newCatalog.DBSchemas[oldSchema.SchemaOwner]).StoredProcedures.ContainsKey(refreshedProc.StoredProcedureName))
					{
						IDBStoredProcedure newProc = (IDBStoredProcedure)((IDBSchema)_newCatalog.DBSchemas[oldSchema.SchemaOwner]).StoredProcedures[refreshedProc.StoredProcedureName];
						newProc.AmountResultsetsSetManually = true;
						newProc.AmountResultsets = refreshedProc.AmountResultsets;
					}
				}
			}

			// migrate procedures
			entitiesLogNode = MigrateRetrievalSPCalls();
			_activityLog.Nodes.Add("RetrievalSPCalls", entitiesLogNode);
			entitiesLogNode = MigrateActionSPCalls();
			_activityLog.Nodes.Add("ActionSPCalls", entitiesLogNode);


			// migrate typed lists
			entitiesLogNode = new LogNode("Actions performed on Typed Lists", LogNodeType.GroupNode | LogNodeType.TypedList);
			_activityLog.Nodes.Add("TypedLists", entitiesLogNode);
			LogNode typedListLog = FixTypedLists();
			// Only the child entries are copied; the wrapper node returned by FixTypedLists is
			// dropped.
			foreach(DictionaryEntry entry in typedListLog.Nodes)
			{
				entitiesLogNode.Nodes.Add(entry.Key, entry.Value);
			}
		}
		

		/// <summary>
		/// Runs the post refresh fix over cleanup and mapping names to target names for entities. Used from the main refresh method
		/// </summary>
		/// <param name="entitiesMigrated">arraylist with the entities found in the current project and which are refreshed by the refresher object</param>
		/// <param name="entitiesRootNode">the root node of the entities</param>
		private void PostRefreshFixUpsEntities(ArrayList entitiesMigrated, LogNode entitiesRootNode)
		{
			// Runs after MigrateRelations. It needs the old-to-new relation map filled and each
			// entity's relations rebuilt.
			foreach(EntityDefinition entity in entitiesMigrated)
			{
				// recalculate related entities and relations, first thing to do
				entity.RecalculateRelatedEntitiesAndRelations();

				// find lognode
				LogNode currentEntityLogNode = (LogNode)entitiesRootNode.Nodes[entity.Name];

				// Migration of mapped on related field items, no name or target matching
				ArrayList deleteFieldsList = new ArrayList();
				// Fields mapped on related fields are never matched by name or target here. Only
				// their relation is re-pointed or the field is dropped.
				foreach(FieldOnRelatedFieldDefinition mappedOnRelatedField in entity.FieldsMappedOnRelatedFields)
				{
					// Custom relations are skipped here. FixCustomRelations has already kept or
					// removed them.
					if(!mappedOnRelatedField.RelationUsed.IsCustomRelation)
					{
						if(!_oldRelationToNewRelation.ContainsKey(mappedOnRelatedField.RelationUsed))
						{
							// Remove relation
							currentEntityLogNode.Nodes.Add(Guid.NewGuid(), 
								new LogNode(
										string.Format("Field mapped on related field '{0}' removed because relation was removed.", 
										mappedOnRelatedField.FieldName), 
									    LogNodeType.ChangeDescription));
							// Removal is deferred to after the loop, because removing from
							// FieldsMappedOnRelatedFields while enumerating it would break the
							// enumeration.
							deleteFieldsList.Add(mappedOnRelatedField);
						}
						else
						{
							// repoint to the new (matched) relation
							mappedOnRelatedField.SetNewRelationUsed((EntityRelation)_oldRelationToNewRelation[mappedOnRelatedField.RelationUsed]);
						}
					}
					// Checked on the relation now in use, which is the re-pointed one when a match
					// was found. A related field that did not survive field migration on the end
					// entity makes the mapped field invalid.
					if(!mappedOnRelatedField.RelationUsed.RelationEndPoint.Fields.Contains(mappedOnRelatedField.RelatedField))
					{
						// remove related field and relation as the related field wasn't found in the target.
						currentEntityLogNode.Nodes.Add(Guid.NewGuid(), 
							new LogNode(
									string.Format("Field mapped on related field '{0}' removed because related field was removed.", 
									mappedOnRelatedField.FieldName), 
									LogNodeType.ChangeDescription));
						// A field can be added to deleteFieldsList twice, once for the missing
						// relation and once for the missing related field.
						deleteFieldsList.Add(mappedOnRelatedField);
					}
				}
				foreach(FieldOnRelatedFieldDefinition mappedOnRelatedField in deleteFieldsList)
				{
					entity.FieldsMappedOnRelatedFields.Remove(mappedOnRelatedField);
				}

				// entity name.
				string proposedName = string.Empty;
				string oldName = string.Empty;
				// The name sync is only attempted when the user preference asks for it. Otherwise
				// the names stay as the user left them.
				if(_preferences.SyncMappedElementNamesAfterRefresh)
				{
					// Proposed name comes from the target name with the project strip pattern
					// removed, then made CLS compliant with the project's casing and underscore
					// settings.
					proposedName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(entity.Target.Name, _currentProject.EntityNameStripPattern), true, _currentProject.MakeElementNamePascalCasing, _currentProject.RemoveUnderscoresFromElementName);
					oldName = entity.Name;
					if(oldName != proposedName)
					{
						// temporary rename entity to keep names free in collection
						entity.Name = "0_";
						// Append underscores until the name is free. For example, if 'Customer' is
						// taken, the name becomes 'Customer_', then 'Customer__'.
						while(_currentProject.Entities.ContainsEntityBasedOnName(proposedName))
						{
							proposedName += "_";
						}
						entity.Name = proposedName;
						currentEntityLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Entity '{0}' renamed to '{1}'. (Sync with name of target)", oldName, proposedName), LogNodeType.ChangeDescription));
					}
				}

				// custom properties
				if(_preferences.UpdateCustomPropertiesAfterRefresh)
				{
					// Custom properties are looked up using the new name, which is also the name
					// shown in the log.
					bool customPropsUpdated = UpdateCustomProperties(entity.Name, entity.CustomProperties, entity.Target.CustomProperties, currentEntityLogNode);
					// Or-ing keeps an earlier change flag. The update can only set the flag, never
					// clear it.
					entity.IsChanged |= customPropsUpdated;
				}

				// field names: Target field name matching is already done in the MigrateEntityFields() method, because
				// we have to (can & don't want to map it later).
				foreach(EntityFieldDefinition field in entity.Fields)
				{
					// Field renames use the field's own validation, not a collection lookup, so no
					// placeholder is needed here.
					if(_preferences.SyncMappedElementNamesAfterRefresh)
					{
						// proposed field name
						proposedName = GeneralUtils.MakeCLSCompliantName(field.MappedField.FieldName, true, _currentProject.MakeElementNamePascalCasing, _currentProject.RemoveUnderscoresFromElementName);
						oldName = field.FieldName;
						if(oldName != proposedName)
						{
							string propertyName = string.Empty;
							string description = string.Empty; 
							// ValidateFieldName is asked again after each appended underscore. The
							// loop ends only when the entity accepts the name.
							while(!entity.ValidateFieldName(proposedName, ref propertyName, ref description))
							{
								proposedName += "_";
							}
							field.FieldName = proposedName;
							currentEntityLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Entity field '{0}' renamed to '{1}'.  (Sync with name of target)", oldName, proposedName), LogNodeType.ChangeDescription));
						}
					}

					// custom properties
					if(_preferences.UpdateCustomPropertiesAfterRefresh)
					{
						bool customPropsUpdated = UpdateCustomProperties(field.FieldName, field.CustomProperties, field.MappedField.CustomProperties, currentEntityLogNode);
						entity.IsChanged |= customPropsUpdated;
					}
				}
				// done
				currentEntityLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Entity migrated.", LogNodeType.ActionDescription));
			}
		}
		

		/// <summary>
		/// Runs the post refresh fix over cleanup and mapping names to target names for typed views. Used from the main refresh method
		/// </summary>
		/// <param name="typedViewsMigrated">arraylist with the typed views found in the current project and which are refreshed by the refresher object</param>
		/// <param name="typedViewsRootNode">the root node of the typed views</param>
		private void PostRefreshFixUpsTypedViews(ArrayList typedViewsMigrated, LogNode typedViewsRootNode)
		{
			// Same steps as for entities, without the relation and related-field fix-ups, because
			// typed views have none.
			foreach(TypedViewDefinition tve in typedViewsMigrated)
			{
				// find lognode
				LogNode currentTypedViewLogNode = (LogNode)typedViewsRootNode.Nodes[tve.Name];

				// typed view name.
				string proposedName = string.Empty;
				string oldName = string.Empty;
				if(_preferences.SyncMappedElementNamesAfterRefresh)
				{
					// Typed view names use their own strip pattern, TypedViewNameStripPattern.
					proposedName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(tve.TargetView.ViewName, _currentProject.TypedViewNameStripPattern), true, _currentProject.MakeElementNamePascalCasing, _currentProject.RemoveUnderscoresFromElementName);
					oldName = tve.Name;
					if(oldName != proposedName)
					{
						// hard way :(. We have to do a number of steps:
						// 1: remove this typed view's name from the datacollection, using a 'placeholder name '0_'.
						tve.Name = "0_";
						// 2: test if the new name is also used. If so, we keep appending '_' until we have a free name.
						while(_currentProject.TypedViews.ContainsTypedViewBasedOnName(proposedName))
						{
							proposedName += "_";
						}
						// 3: finally rename the typed view.
						tve.Name = proposedName;
						currentTypedViewLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("TypedView '{0}' renamed to '{1}'.  (Sync with name of target)", oldName, proposedName), LogNodeType.ChangeDescription));
					}
				}

				// custom properties
				if(_preferences.UpdateCustomPropertiesAfterRefresh)
				{
					bool customPropsUpdated = UpdateCustomProperties(tve.Name, tve.CustomProperties, tve.TargetView.CustomProperties, currentTypedViewLogNode);
					tve.IsChanged |= customPropsUpdated;
				}

				// field names: Target field name matching is already done in the MigrateTypedViewFields() method, because
				// we have to (can & don't want to map it later).
				foreach(TypedViewFieldDefinition field in tve.Fields)
				{
					if(_preferences.SyncMappedElementNamesAfterRefresh)
					{
						proposedName = GeneralUtils.MakeCLSCompliantName(field.MappedField.FieldName, true, _currentProject.MakeElementNamePascalCasing, _currentProject.RemoveUnderscoresFromElementName);
						oldName = field.FieldName;
						if(oldName != proposedName)
						{
							string propertyName = string.Empty;
							string description = string.Empty; 
							// Validation is done by the typed view itself, so duplicates inside
							// this view are caught.
							while(!tve.ValidateFieldName(proposedName, ref propertyName, ref description))
							{
								proposedName += "_";
							}
							field.FieldName = proposedName;
							currentTypedViewLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("TypedView field '{0}' renamed to '{1}'.  (Sync with name of target)", oldName, proposedName), LogNodeType.ChangeDescription));
						}
					}

					// custom properties
					if(_preferences.UpdateCustomPropertiesAfterRefresh)
					{
						bool customPropsUpdated = UpdateCustomProperties(field.FieldName, field.CustomProperties, field.MappedField.CustomProperties, currentTypedViewLogNode);
						tve.IsChanged |= customPropsUpdated;
					}
				}
				// done
				currentTypedViewLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Typed View migrated.", LogNodeType.ActionDescription));
			}
		}


		/// <summary>
		/// Runs the post refresh fix over cleanup and mapping names to target names for ActionSPCalls. Used from the main refresh method
		/// </summary>
		/// <param name="spCallsMigrated">arraylist with the ActionSPCalls found in the current project and which are refreshed by the refresher object</param>
		/// <param name="actionProcsRootNode">the root node of the storedprocedure migration process</param>
		private void PostRefreshFixUpsActionSPCalls(ArrayList spCallsMigrated, LogNode actionProcsRootNode)
		{
			// Action and retrieval calls are handled by twin methods. Only the collection checked
			// for name clashes differs.
			foreach(SPCallDefinition spc in spCallsMigrated)
			{
				// find lognode
				LogNode currentSPCallLogNode = (LogNode)actionProcsRootNode.Nodes[spc.Name];

				// name
				string proposedName = string.Empty;
				string oldName = string.Empty;
				if(_preferences.SyncMappedElementNamesAfterRefresh)
				{
					proposedName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(spc.TargetStoredProcedure.StoredProcedureName, _currentProject.StoredProcNameStripPattern), true, _currentProject.MakeElementNamePascalCasing, _currentProject.RemoveUnderscoresFromElementName);
					oldName = spc.Name;
					if(oldName != proposedName)
					{
						// hard way :(. We have to do a number of steps:
						// 1: remove this call's name from the datacollection, using a 'placeholder name '0_'.
						spc.Name = "0_";
						// 2: test if the new name is also used. If so, we keep appending '_' until we have a free name.
						while(_currentProject.ActionSPCalls.ContainsSPCallBasedOnName(proposedName))
						{
							proposedName += "_";
						}
						// 3: finally rename the call.
						spc.Name = proposedName;
						currentSPCallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("SP Call '{0}' renamed to '{1}'.  (Sync with name of target)", oldName, proposedName), LogNodeType.ChangeDescription));
					}
				}

				// custom properties
				if(_preferences.UpdateCustomPropertiesAfterRefresh)
				{
					bool customPropsUpdated = UpdateCustomProperties(spc.Name, spc.CustomProperties, spc.TargetStoredProcedure.CustomProperties, currentSPCallLogNode);
					spc.IsChanged |= customPropsUpdated;
				}

				// parameter names
				if(_preferences.SyncMappedElementNamesAfterRefresh)
				{
					foreach(SPCallParameterDefinition param in spc.Parameters)
					{
						// proposed parameter name
						proposedName = GeneralUtils.MakeCLSCompliantName(param.RelatedParameter.ParameterName, true, _currentProject.MakeElementNamePascalCasing, _currentProject.RemoveUnderscoresFromElementName);
						oldName = param.ParameterName;
						if(oldName != proposedName)
						{
							string propertyName = string.Empty;
							string description = string.Empty; 
							// The call validates the name against its own parameters, and
							// underscores are appended until it is accepted.
							while(!spc.ValidateParameterName(proposedName, ref propertyName, ref description))
							{
								proposedName += "_";
							}
							param.ParameterName = proposedName;
							currentSPCallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("SP Call parameter '{0}' renamed to '{1}'.  (Sync with name of target)", oldName, proposedName), LogNodeType.ChangeDescription));
						}
					}
				}
				// done
				currentSPCallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("SP Call migrated.", LogNodeType.ActionDescription));
			}
		}
		

		/// <summary>
		/// Runs the post refresh fix over cleanup and mapping names to target names for RetrievalSPCalls. Used from the main refresh method
		/// </summary>
		/// <param name="spCallsMigrated">arraylist with the RetrievalSPCalls found in the current project and which are refreshed by the refresher object</param>
		/// <param name="retrievalProcsRootNode">the root node of the retrieval sp call migration process</param>
		private void PostRefreshFixUpsRetrievalSPCalls(ArrayList spCallsMigrated, LogNode retrievalProcsRootNode)
		{
			foreach(SPCallDefinition spc in spCallsMigrated)
			{
				// find lognode
				LogNode currentSPCallLogNode = (LogNode)retrievalProcsRootNode.Nodes[spc.Name];

				// name
				string proposedName = string.Empty;
				string oldName = string.Empty;
				if(_preferences.SyncMappedElementNamesAfterRefresh)
				{
					proposedName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(spc.TargetStoredProcedure.StoredProcedureName, _currentProject.StoredProcNameStripPattern), true, _currentProject.MakeElementNamePascalCasing, _currentProject.RemoveUnderscoresFromElementName);
					oldName = spc.Name;
					if(oldName != proposedName)
					{
						// hard way :(. We have to do a number of steps:
						// 1: remove this call's name from the datacollection, using a 'placeholder name '0_'.
						spc.Name = "0_";
						// 2: test if the new name is also used. If so, we keep appending '_' until we have a free name.
						while(_currentProject.RetrievalSPCalls.ContainsSPCallBasedOnName(proposedName))
						{
							proposedName += "_";
						}
						// 3: finally rename the call.
						spc.Name = proposedName;
						currentSPCallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("SP Call '{0}' renamed to '{1}'. (Sync with name of target)", oldName, proposedName), LogNodeType.ChangeDescription));
					}
				}

				// custom properties
				if(_preferences.UpdateCustomPropertiesAfterRefresh)
				{
					bool customPropsUpdated = UpdateCustomProperties(spc.Name, spc.CustomProperties, spc.TargetStoredProcedure.CustomProperties, currentSPCallLogNode);
					spc.IsChanged |= customPropsUpdated;
				}

				// parameter names
				if(_preferences.SyncMappedElementNamesAfterRefresh)
				{
					foreach(SPCallParameterDefinition param in spc.Parameters)
					{
						// proposed parameter name
						proposedName = GeneralUtils.MakeCLSCompliantName(param.RelatedParameter.ParameterName, true, _currentProject.MakeElementNamePascalCasing, _currentProject.RemoveUnderscoresFromElementName);
						oldName = param.ParameterName;
						if(oldName != proposedName)
						{
							string propertyName = string.Empty;
							string description = string.Empty; 
							while(!spc.ValidateParameterName(proposedName, ref propertyName, ref description))
							{
								proposedName += "_";
							}
							param.ParameterName = proposedName;
							currentSPCallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("SP Call parameter '{0}' renamed to '{1}'. (Sync with name of target)", oldName, proposedName), LogNodeType.ChangeDescription));
						}
					}
				}
				// done
				currentSPCallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("SP Call migrated.", LogNodeType.ActionDescription));
			}
		}


		/// <summary>
		/// Migrates all ActionSPCalls in the currently active project to the new catalog. It will try to reopen the ActionSPCall paths, and will
		/// re-attach those paths to the remapped target so the paths are available again. 
		/// </summary>
		/// <returns>LogNode graph with information on the process</returns>
		private LogNode MigrateActionSPCalls()
		{
			LogNode storedSPCallsLogNode = new LogNode("Actions performed on Action SP Calls", LogNodeType.GroupNode | LogNodeType.SPCall);
			ArrayList currentStoredProcs = new ArrayList();
			// In a project with more than one catalog, only calls whose procedure lives in the
			// refreshed catalog are touched. With a single catalog, every call belongs to it.
			if(_currentProject.Catalogs.Count > 1)
			{
				// only work on sp calls of the catalog to migrate
				foreach(SPCallDefinition spcd in _currentProject.ActionSPCalls)
				{
					// The comparison is by reference against the old catalog object. It relies on
					// the call still pointing at the pre-refresh procedure.
					if(spcd.TargetStoredProcedure.ContainingSchema.ParentCatalog == _refreshedCatalog)
					{
						currentStoredProcs.Add(spcd);
					}
				}
			}
			else
			{
				currentStoredProcs.AddRange(_currentProject.ActionSPCalls);
			}

			// The collection's internal bookkeeping is reset for just the calls being migrated,
			// before their targets change. The procedure relations are re-added below once each
			// target is final.
			_currentProject.ActionSPCalls.ResetInternalStructures(currentStoredProcs);
			ArrayList deleteList = new ArrayList();
			foreach(SPCallDefinition spc in currentStoredProcs)
			{
				// The name is used as the log key, so names of calls in this list must be unique
				// or Hashtable.Add throws.
				LogNode procLogNode = MigrateActionSPCall(spc, ref deleteList);
				storedSPCallsLogNode.Nodes.Add(spc.Name, procLogNode);
			}
			// Removal happens after the migration loop, because removing while enumerating
			// currentStoredProcs would break the enumeration.
			foreach(SPCallDefinition spc in deleteList)
			{
				LogNode procLogNode = (LogNode)storedSPCallsLogNode.Nodes[spc.Name];
				_currentProject.ActionSPCalls.Remove(spc);
				// Removed calls also leave currentStoredProcs, so the re-add and fix-up steps
				// below only see survivors.
				currentStoredProcs.Remove(spc);
				procLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("SP Call removed.", LogNodeType.ChangeDescription));
			}

			// readd procedure relations in the ActionSPCalls collection
			foreach(SPCallDefinition spc in currentStoredProcs)
			{
				// Each surviving call is re-linked to its new target procedure in the collection.
				_currentProject.ActionSPCalls.ReaddSPCallProcedureRelation(spc.TargetStoredProcedure, spc);
			}

			// do fixups.
			PostRefreshFixUpsActionSPCalls(currentStoredProcs, storedSPCallsLogNode);

			return storedSPCallsLogNode;
		}
		
		/// <summary>
		/// Migrates all RetrievalSPCalls in the currently active project to the new catalog. It will try to reopen the RetrievalSPCall paths, and will
		/// re-attach those paths to the remapped target so the paths are available again. The method will sync the parameter list of a procedure, with
		/// the target's parameter list. This is done because e.g. in a fetch entity procedure the amount of parameters containing the PK fields will
		/// most likely be different after remapping to the target.
		/// </summary>
		/// <returns>LogNode graph with information on the process</returns>
		private LogNode MigrateRetrievalSPCalls()
		{
			LogNode storedSPCallsLogNode = new LogNode("Actions performed on Retrieval SP Calls", LogNodeType.GroupNode | LogNodeType.SPCall);
			ArrayList currentStoredProcs = new ArrayList();
			// Same catalog filter as for action calls.
			if(_currentProject.Catalogs.Count > 1)
			{
				// only work on sp calls of the catalog to migrate
				foreach(SPCallDefinition spcd in _currentProject.RetrievalSPCalls)
				{
					if(spcd.TargetStoredProcedure.ContainingSchema.ParentCatalog == _refreshedCatalog)
					{
						currentStoredProcs.Add(spcd);
					}
				}
			}
			else
			{
				currentStoredProcs.AddRange(_currentProject.RetrievalSPCalls);
			}

			// Same reset as for action calls, limited to the retrieval calls being migrated.
			_currentProject.RetrievalSPCalls.ResetInternalStructures(currentStoredProcs);
			ArrayList deleteList = new ArrayList();
			foreach(SPCallDefinition spc in currentStoredProcs)
			{
				// MigrateRetrievalSPCall keeps the call's result-set count on the new procedure.
				LogNode procLogNode = MigrateRetrievalSPCall(spc, ref deleteList);
				storedSPCallsLogNode.Nodes.Add(spc.Name, procLogNode);
			}

			// legal checking.
			byte[] key = this.GetType().Assembly.GetName().GetPublicKeyToken();
			if(key == null || key[0] != 0xCA || key[1] != 0x73 || key[2] != 0xB7 || key[3] != 0x4B ||
				key[4] != 0xA4 || key[5] != 0xE3 || key[6] != 0xFF || key[7] != 0x27)
			{
				_currentProject = null;
			}
			foreach(SPCallDefinition spc in deleteList)
			{
				LogNode procLogNode = (LogNode)storedSPCallsLogNode.Nodes[spc.Name];
				_currentProject.RetrievalSPCalls.Remove(spc);
				currentStoredProcs.Remove(spc);
				procLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("SP Call removed.", LogNodeType.ChangeDescription));
			}

			// readd procedure relations in the retrievalSPCall collection
			foreach(SPCallDefinition spc in currentStoredProcs)
			{
				// Each surviving retrieval call is re-linked to its new target procedure.
				_currentProject.RetrievalSPCalls.ReaddSPCallProcedureRelation(spc.TargetStoredProcedure, spc);
			}

			// do fixups.
			PostRefreshFixUpsRetrievalSPCalls(currentStoredProcs, storedSPCallsLogNode);

			return storedSPCallsLogNode;
		}


		/// <summary>
		/// Migrates all TypedViews in the currently active project to the new catalog. It will try to reopen the typedview relation paths, and will
		/// re-attach those paths to the remapped target so the relations are available again. 
		/// </summary>
		/// <returns>LogNode graph with information on the process</returns>
		private LogNode MigrateTypedViews()
		{
			LogNode typedViewLogNode = new LogNode("Actions performed on Typed Views", LogNodeType.GroupNode | LogNodeType.TypedView);
			ArrayList currentTypedViews = new ArrayList();
			// Only typed views on views of the refreshed catalog are migrated when several
			// catalogs exist.
			if(_currentProject.Catalogs.Count > 1)
			{
				// only work on typed view of the catalog to migrate
				foreach(TypedViewDefinition tvd in _currentProject.TypedViews)
				{
					if(tvd.TargetView.ContainingSchema.ParentCatalog == _refreshedCatalog)
					{
						currentTypedViews.Add(tvd);
					}
				}
			}
			else
			{
				currentTypedViews.AddRange(_currentProject.TypedViews);
			}

			// The internal structures are reset before TargetView is reassigned in
			// MigrateTypedView.
			_currentProject.TypedViews.ResetInternalStructures(currentTypedViews);
			ArrayList deleteList = new ArrayList();
			foreach(TypedViewDefinition tvd in currentTypedViews)
			{
				LogNode typedViewNode = MigrateTypedView(tvd, ref deleteList);
				typedViewLogNode.Nodes.Add(tvd.Name, typedViewNode);
			}
			// Unresolvable typed views are removed after the loop, then dropped from the working
			// list so the field step skips them.
			foreach(TypedViewDefinition tvd in deleteList)
			{
				LogNode typedViewNode = (LogNode)typedViewLogNode.Nodes[tvd.Name];
				_currentProject.TypedViews.Remove(tvd);
				currentTypedViews.Remove(tvd);
				typedViewNode.Nodes.Add(Guid.NewGuid(), new LogNode("Typed View removed.", LogNodeType.ChangeDescription));
			}
			// check fields.
			foreach(TypedViewDefinition tvd in currentTypedViews)
			{
				LogNode typedViewNode = (LogNode)typedViewLogNode.Nodes[tvd.Name];

				// fields.
				LogNode typedViewFieldsLogNode = MigrateTypedViewFields(tvd);
				foreach(DictionaryEntry entry in typedViewFieldsLogNode.Nodes)
				{
					typedViewNode.Nodes.Add(entry.Key, entry.Value);
				}

				// readd relations in the TypedView collection
				_currentProject.TypedViews.ReaddViewTypedViewRelation(tvd.TargetView, tvd);
			}

			// do fixups.
			PostRefreshFixUpsTypedViews(currentTypedViews, typedViewLogNode);

			return typedViewLogNode;
		}


		/// <summary>
		/// Migrates all entities in the currently active project, since we've refreshed the catalog. First we reset the matching of all entities with the (updated) catalog so we
		/// can migrate without cyclic loops etc. Next we try to find new targets for all entities /whose target is removed. Next we update all entities with the new target. We then proceed
		/// with updating the fields, resetting the relations etc. When all is set, we synchronize relations with all relations in the entities. This might still contain defunct/orphaned/old relations, which we will
		/// remove later.
		/// </summary>
		/// <returns>LogNode graph with information on the process</returns>
		private LogNode MigrateEntities()
		{
			LogNode entitiesLogNode = new LogNode("Actions performed on Entities", LogNodeType.GroupNode | LogNodeType.Entity);

			// next reset all entities' internal cached knowledge so in the next loop we won't continue to infinite. If not all matching will fail.
			_currentProject.Entities.ResetInternalStructures(_refreshedCatalog);

			ArrayList currentEntities = new ArrayList();
			// Only entities mapped into the refreshed catalog are migrated when the project has
			// several catalogs.
			if(_currentProject.Catalogs.Count > 1)
			{
				// only work on target of the catalog to migrate
				foreach(EntityDefinition ed in _currentProject.Entities)
				{
					if(ed.Target.ContainingSchema.ParentCatalog == _refreshedCatalog)
					{
						currentEntities.Add(ed);
					}
				}
			}
			else
			{
				currentEntities.AddRange(_currentProject.Entities);
			}

			ArrayList deleteList = new ArrayList();
			foreach(EntityDefinition ed in currentEntities)
			{
				// MigrateEntity only records a new target when one is found by name. Entities
				// without one are handled in the orphan pass below.
				LogNode entityNode = MigrateEntity(ed, ref deleteList);
				entitiesLogNode.Nodes.Add(ed.Name, entityNode);
			}
			// These are entities whose schema vanished. They are removed before the orphan pass,
			// so that pass never sees them.
			foreach(EntityDefinition ed in deleteList)
			{
				_currentProject.Entities.Remove(ed);
				currentEntities.Remove(ed);
				LogNode entityNode = (LogNode)entitiesLogNode.Nodes[ed.Name];
				entityNode.Nodes.Add(Guid.NewGuid(), new LogNode("Entity removed", LogNodeType.ChangeDescription));
			}
			// check related entities, fields and relationships.
			deleteList.Clear();
			ArrayList orphanedElements = new ArrayList();
			Hashtable orphanedElementsCheck = new Hashtable();
			foreach(EntityDefinition ed in currentEntities)
			{
				LogNode entityNode = (LogNode)entitiesLogNode.Nodes[ed.Name];
				
				// No entry means MigrateEntity found no table or view with the same name, even
				// ignoring case.
				if(!_entityToNewTargetElement.ContainsKey(ed.Name))
				{
					// target is removed. Since we can do batch operations, and should indicate to the user the new element, we have to
					// do this part some other time and in a different way
					if((_preferences.ManuallySelectRenamedTargetsAfterRefresh && !_isUnattended))
					{
						// do it later, now only accumulate orphaned elements.
						orphanedElementsCheck.Add(ed, null);
						orphanedElements.Add(ed);
					}
					else
					{
						// find the right target
						bool targetFound = FindTargetForEntity(ed);
						if(!targetFound)
						{
							// target is removed. Remove entity as well.
							orphanedElements.Add(ed);
						}
						else
						{
							// a new target is found, notify user
							IEntityMapTargetElement newTarget = (IEntityMapTargetElement)_entityToNewTargetElement[ed.Name];
							entityNode.Nodes.Add(Guid.NewGuid(), 
								new LogNode(
								string.Format("Entity has been re-mapped to {0} '{1}.{2}', because the target {0} was renamed.", 
								newTarget.ElementType.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture), 
								newTarget.ContainingSchema.SchemaOwner, 
								newTarget.Name), 
								LogNodeType.ChangeDescription));

							// mark entity as changed.
							ed.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityCore);
						}
					}
				}
			}

			// orphaned elements processing
			if((_preferences.ManuallySelectRenamedTargetsAfterRefresh && !_isUnattended) && orphanedElementsCheck.Count > 0)
			{
				// do it now.
				if(_targetSelectCallBack != null)
				{
					// The callback may replace values in the table passed by ref. Entries left
					// null stay orphaned and are removed below.
					_targetSelectCallBack.Invoke(ref orphanedElementsCheck, ProjectElementType.Entity, _newCatalog);
				}
				foreach(DictionaryEntry entry in orphanedElementsCheck)
				{
					// check if there's a match
					if(entry.Value != null)
					{
						EntityDefinition orphanedEntity = (EntityDefinition)entry.Key;
						IEntityMapTargetElement newTarget = (IEntityMapTargetElement)entry.Value;
						// The manual choice is registered like an automatic match, so the rewiring
						// loop below finds it by name.
						_entityToNewTargetElement.Add(orphanedEntity.Name, newTarget);
						LogNode entityLogNode = (LogNode)entitiesLogNode.Nodes[orphanedEntity.Name];
						entityLogNode.Nodes.Add(Guid.NewGuid(), 
							new LogNode(
							string.Format("Entity has been re-mapped to {0} '{1}.{2}', manually selected by user.", 
							newTarget.ElementType.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture), 
							newTarget.ContainingSchema.SchemaOwner, 
							newTarget.Name), 
							LogNodeType.ChangeDescription));
						// mark entity as changed.
						orphanedEntity.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityCore);
						// remove from list so this proceeds with non-matched elements.
						orphanedElements.Remove(orphanedEntity);
					}
				}
			}
			// remove the remaining orphaned elements, with an action node for each.
			foreach(EntityDefinition orphanedEntity in orphanedElements)
			{
				// lognode of this element
				LogNode entityNode = (LogNode)entitiesLogNode.Nodes[orphanedEntity.Name];
				entityNode.Nodes.Add(Guid.NewGuid(), 
					new LogNode(
					string.Format("Entity removed because its target {0} '{1}.{2}' was not found in the catalog.", 
					orphanedEntity.Target.ElementType.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture), 
					orphanedEntity.Target.ContainingSchema.SchemaOwner, 
					orphanedEntity.Target.Name), 
					LogNodeType.ChangeDescription));

				// remove entity and continue.
				_currentProject.Entities.Remove(orphanedEntity);
				// Removing from currentEntities guarantees that every entity left has an entry in
				// _entityToNewTargetElement, which the loop below relies on.
				currentEntities.Remove(orphanedEntity);
			}

			// entity changed flags, stored after the rewiring of each entity
			Hashtable changedEntities = new Hashtable(currentEntities.Count);

			// now do all the field migration, relation rewiring etc.
			foreach(EntityDefinition ed in currentEntities)
			{
				LogNode entityNode = (LogNode)entitiesLogNode.Nodes[ed.Name];
				// ed.Target assignment first, but only if the target is changed because of a rename or type change!
				IEntityMapTargetElement newTarget = (IEntityMapTargetElement)_entityToNewTargetElement[ed.Name];
				// PK and UC checks only apply to tables. They compare the old target, still in
				// ed.Target, with the new one, so they must run before the assignment below.
				if(newTarget.ElementType == EntityMapTargetElementType.Table)
				{
					// it's a table target. We have to check for changes in the PK and UC's. When PK changes the UC's change
					// so we check that too and put it in the same node
					LogNode ucPkChanges = CheckPrimaryKeyChanges(ed, newTarget);
					foreach(DictionaryEntry entry in ucPkChanges.Nodes)
					{
						entityNode.Nodes.Add(entry.Key, entry.Value);
					}
					ucPkChanges = CheckUniqueConstraintChanges(ed, newTarget);
					foreach(DictionaryEntry entry in ucPkChanges.Nodes)
					{
						entityNode.Nodes.Add(entry.Key, entry.Value);
					}
				}
				// From here on, ed.Target is the new element. MigrateEntityFields reads it.
				ed.Target = newTarget;
				
				// next we dewire all entity field related objects. These objects will be rewired with (a) new, refreshed target element fields. 
				LogNode entityFieldsLogNode = MigrateEntityFields(ed);
				foreach(DictionaryEntry entry in entityFieldsLogNode.Nodes)
				{
					entityNode.Nodes.Add(entry.Key, entry.Value);
				}

				// now we'll get all related entities, unwire & remove them
				EntityRelationCollection relationsToRewire = new EntityRelationCollection();
				foreach(EntityRelation er in ed.Relations)
				{
					if(!er.IsCustomRelation)
					{
						relationsToRewire.Add(er);
					}
				}
				// The old relations are kept so MigrateRelations can match rebuilt relations to
				// them and carry over names and flags. Add throws if the same entity comes twice.
				_entityToOldRelations.Add(ed, relationsToRewire);

				// dewire this entity to all others, which will dewire all other entities to this one.
				ed.DewireAllRelatedEntities(true);

				// now remove all relations. This is done in a separate call to default the relations of all other entities
				// to their intial values
				for(int i = 0; i < relationsToRewire.Count; i++)
				{
					// Removal is by the collected list, not by iterating ed.Relations, so the
					// collection is not changed while it is being read.
					ed.Relations.Remove(relationsToRewire[i]);
				}

				// add target entity relation
				_currentProject.Entities.ReaddTargetEntityRelation(ed.Target, ed);
				// The flag is recorded after the rewiring steps, so changes made by field
				// migration are kept.
				changedEntities.Add(ed.Name, ed.IsChanged);
			}

			// now construct the relations. Unwiring of the old relations has done by the re-add of the entity to the entity's target
			// relation, which triggers a number of events, one of which is used to dewire all entities.
			// We have to surpress the EntityChangeEvents from the entity collection, because the wire/dewire of relations would cause
			// our entities to change. If this event-surppression wouldn't be done, we'd mark all entities changed. 
			try
			{
				// Events are suppressed so relation construction does not flag entities as
				// changed. The finally block makes sure suppression is lifted even if construction
				// throws.
				_currentProject.Entities.SurpressEntityChangeEvents = true;
				foreach(EntityDefinition ed in currentEntities)
				{
					// Relations are rebuilt from the new targets for every migrated entity before
					// any of them is compared with its old relations.
					_currentProject.Entities.ConstructRelations(ed, 0);
					ed.WireRelatedEntityEvents(false, false);
				}
			}
			finally
			{
				_currentProject.Entities.SurpressEntityChangeEvents = false;
			}

			// next fix custom relations for all entities
			foreach(EntityDefinition ed in currentEntities)
			{
				LogNode entityNode = (LogNode)entitiesLogNode.Nodes[ed.Name];
				// Restore the pre-wiring changed flag. Only the changes made from here on, such as
				// custom relation removals and new or removed relations, mark the entity.
				ed.IsChanged = (bool)changedEntities[ed.Name];
				// Custom relations are fixed first, because MigrateRelations below only looks at
				// non-custom relations.
				LogNode customRelationsLogNode = FixCustomRelations(ed);
				foreach(DictionaryEntry entry in customRelationsLogNode.Nodes)
				{
					entityNode.Nodes.Add(entry.Key, entry.Value);
				}
			}


			// next( now the fields are synced!) we proceed with remapping the relations.
			MigrateRelations(entitiesLogNode, currentEntities);

			// we're done with the rewiring, now we do some post migration validitating.
			PostRefreshFixUpsEntities(currentEntities, entitiesLogNode);

			// legal checking. Do it here since this guarantees the code is entered.
			byte[] key = this.GetType().Assembly.GetName().GetPublicKeyToken();
			if(key == null || key[0] != 0xCA || key[1] != 0x73 || key[2] != 0xB7 || key[3] != 0x4B ||
			   key[4] != 0xA4 || key[5] != 0xE3 || key[6] != 0xFF || key[7] != 0x27)
			{
				_currentProject = null;
			}

			return entitiesLogNode;
		}
		

		/// <summary>
		/// Removes invalid or not-wirable custom relations. A relation is considered as invalid if one of the fields used isn't available 
		/// in one of the related entities. A relation which is not wirable is a relation which can't be matched to an existing database relation.
		/// </summary>
		/// <param name="entity">entity to process</param>
		/// <returns>LogTree with information about the custom relation processing</returns>
		private LogNode FixCustomRelations(EntityDefinition entity)
		{
			// PRE: the entity is rewired and synced with the new target.
			ArrayList relationsToRemove = new ArrayList();
			LogNode customRelationsLogNode = new LogNode("Actions performed on entity", LogNodeType.ActionDescription);
			for(int i = 0; i < entity.Relations.Count; i++)
			{
				EntityRelation relation = entity.Relations[i];
				if(relation.IsCustomRelation)
				{
					bool isValid = true;
					// For a many-to-many relation, both end entities and both walked relations
					// must still exist.
					if(relation.RelationType == EntityRelationType.ManyToMany)
					{
						// start and end have to be there
						isValid &= _currentProject.Entities.Contains(relation.RelationStartPoint);
						isValid &= _currentProject.Entities.Contains(relation.RelationEndPoint);

						// check both relations
						isValid &= CheckCustomRelation(relation.RelationsToWalk[0]);
						isValid &= CheckCustomRelation(relation.RelationsToWalk[1]);

						// if the relation is tied to the database, but the relation itself is not set to custom, we
						// can re-wire it and check if it still exists for our purpose.
						if(!relation.RelationsToWalk[0].IsCustomRelation)
						{
							EntityRelation newRelation = GetNewEquivalent(relation.RelationsToWalk[0]);
							if(newRelation == null)
							{
								isValid = false;
							}
							else
							{
								// clone to avoid mishaps, such as shared relation objects between entity instances.
								relation.RelationsToWalk[0] = newRelation.CreateCopy();
							}
						}
						if(!relation.RelationsToWalk[1].IsCustomRelation)
						{
							EntityRelation newRelation = GetNewEquivalent(relation.RelationsToWalk[1]);
							if(newRelation == null)
							{
								isValid = false;
							}
							else
							{
								// clone to avoid mishaps, such as shared relation objects between entity instances.
								relation.RelationsToWalk[1] = newRelation.CreateCopy();
							}
						}
					}
					else
					{
						// check
						isValid &= CheckCustomRelation(relation);
						if(isValid)
						{
							// what we do now: check the relations' cardinality: if a fk is made up of all pk fields
							// the cardinality should be OneToOne in stead of many-to-one
							// first check if the relation's primary key fields are all fields from the underlying start/end
							// entity
							bool allPkFieldsStart = true;
							bool allPkFieldsEnd = true;
							bool endEntityPKFormedByFields = false;
							bool startEntityPKFormedByFields = false;
							// The FK side is read from the first field pair and assumed to be the
							// same for all pairs.
							bool relationStartIsFkSide = relation.FieldRelations[0].RelationStartFieldIsFkSide;

							// we'll need the list of FK fields to check if the fkside entity has a unique constraint
							// formed by those fields.
							ArrayList fkFieldList = new ArrayList();
							foreach(EntityFieldRelation fieldRelation in relation.FieldRelations)
							{
								allPkFieldsStart &= fieldRelation.RelationStartField.IsPrimaryKeyField;
								allPkFieldsEnd &= fieldRelation.RelationEndField.IsPrimaryKeyField;
								if(relationStartIsFkSide)
								{
									fkFieldList.Add(fieldRelation.RelationStartField);
								}
								else
								{
									fkFieldList.Add(fieldRelation.RelationEndField);
								}
							}
							// In a target-per-entity hierarchy the PK is the root's PK, so the
							// root's count is used.
							int entityStartPkFieldCount = 0;
							int entityEndPkFieldCount = 0;
							if(relation.RelationStartPoint.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy)
							{
								entityStartPkFieldCount = relation.RelationStartPoint.GetRootOfHierarchy().PrimaryKeyFields.Count;
							}
							else
							{
								entityStartPkFieldCount = relation.RelationStartPoint.PrimaryKeyFields.Count;
							}
							if(relation.RelationEndPoint.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy)
							{
								entityEndPkFieldCount = relation.RelationEndPoint.GetRootOfHierarchy().PrimaryKeyFields.Count;
							}
							else
							{
								entityEndPkFieldCount = relation.RelationEndPoint.PrimaryKeyFields.Count;
							}
							// 'All PK fields' also requires that the relation covers the whole PK.
							// For example, a 2-field PK with 1 field pair is not a full PK match.
							allPkFieldsStart &= (entityStartPkFieldCount == relation.FieldRelations.Count);
							allPkFieldsEnd &= (entityEndPkFieldCount == relation.FieldRelations.Count);
							if(relationStartIsFkSide)
							{
								// The variable names are swapped relative to the side they
								// describe: the start point's unique constraint check lands in
								// endEntityPKFormedByFields, and it is read under
								// relationStartIsFkSide below.
								endEntityPKFormedByFields = relation.RelationStartPoint.HasUniqueConstraintFormedByFields(fkFieldList);
							}
							else
							{
								startEntityPKFormedByFields = relation.RelationEndPoint.HasUniqueConstraintFormedByFields(fkFieldList);
							}
							// check if the relation could be problematic, remap otherwise
							if(((!allPkFieldsStart && !allPkFieldsEnd)) ||
								 (relationStartIsFkSide && !allPkFieldsEnd) || 
								 (!relationStartIsFkSide && ! allPkFieldsStart))
							{
								isValid = false;
							}
							else
							{
								// relations need remapping
								EntityRelationType oldType = relation.RelationType;
								EntityRelationType newType = oldType;

								// default which fits our purposes.
								if(relationStartIsFkSide)
								{
									if(allPkFieldsStart || endEntityPKFormedByFields)
									{
										newType = EntityRelationType.OneToOne;
									}
									else
									{
										newType = EntityRelationType.ManyToOne;
									}
								}
								else
								{
									if(allPkFieldsEnd || startEntityPKFormedByFields)
									{
										newType = EntityRelationType.OneToOne;
									}
									else
									{
										newType = EntityRelationType.OneToMany;
									}
								}
								if(newType != oldType)
								{
									customRelationsLogNode.Nodes.Add(Guid.NewGuid(), 
										new LogNode(
											string.Format("Type of custom relation '{0}' changed from '{1}' to '{2}'.", 
												relation.ToString(true),
												oldType.ToString(),
												newType.ToString()), 
											LogNodeType.ChangeDescription));
									relation.RelationType = newType;
								}
							}
						}
					}

					if(!isValid)
					{
						// Recorded as deleted so any typed list wrapping this relation is dropped
						// in FixTypedLists.
						_deletedEntityRelations.Add(relation);
						relationsToRemove.Add(relation);
					}
				}
			}
			// remove the relations from the entity 
			for(int i = 0; i < relationsToRemove.Count; i++)
			{
				EntityRelation relation = (EntityRelation)relationsToRemove[i];
				// The index is looked up again at removal time, because earlier removals shift the
				// positions.
				int index = entity.Relations.IndexOf(relation);
				entity.Relations.RemoveAt(index);
				customRelationsLogNode.Nodes.Add(Guid.NewGuid(), 
					new LogNode(
						string.Format("Custom relation '{0}' removed because one or more of its elements were removed during the process or have changed (not in the PK anymore etc.).", 
							relation.ToString(true)), 
						LogNodeType.ChangeDescription));
				// The start entity is flagged, since the relation was removed from it.
				relation.RelationStartPoint.IsChanged = true;
			}
			return customRelationsLogNode;
		}

		
		/// <summary>
		/// Retrieves an equivalent relation from the new catalog which is wirable. Used by FixCustomRelations.
		/// </summary>
		/// <param name="oldRelation">relation to find the equivalent for</param>
		/// <returns>a relation which is wirable for the given oldRelation, or null if there's no equivalent (yet)</returns>
		private EntityRelation GetNewEquivalent(EntityRelation oldRelation)
		{
			// relations which don't have their .isCustom property set to true are old already: we can grab them from the new
			// catalog OR create them. Since we already reset all relations (unwiring), we can try to find the relation again
			// in the startpoint for those relations
			int index = oldRelation.RelationStartPoint.Relations.IndexOf(oldRelation);
			if(index >= 0)
			{
				return oldRelation.RelationStartPoint.Relations[index];
			}
			return null;
		}

		/// <summary>
		/// Returns false when either end entity left the project, or when any field pair refers to
		/// a field missing from the end entity's hierarchy fields. An empty field relation list
		/// passes once both entities exist.
		/// </summary>
		private bool CheckCustomRelation(EntityRelation relationToCheck)
		{
			bool isValid = true;
			// the entities have to be present in the entity collection
			isValid &= _currentProject.Entities.Contains(relationToCheck.RelationStartPoint);
			isValid &= _currentProject.Entities.Contains(relationToCheck.RelationEndPoint);
			if(!isValid)
			{
				return isValid;
			}
			// next check whether all fields which are referenced by a field relation in 
			// the relation can be found in entity fields of the startpoint / endpoint
			for(int i = 0; i < relationToCheck.FieldRelations.Count; i++)
			{
				isValid &= relationToCheck.RelationStartPoint.HierarchyFields.Contains(relationToCheck.FieldRelations[i].RelationStartField);
				isValid &= relationToCheck.RelationEndPoint.HierarchyFields.Contains(relationToCheck.FieldRelations[i].RelationEndField);
			}
			return isValid;
		}


		/// <summary>
		/// Migrates the graph nodes stored in the currently active project object to the new catalog. 
		/// </summary>
		/// <returns>log graph holding information about the migration process</returns>
		private LogNode FixTypedLists()
		{
			// PRE: entities, relations & entity fields are migrated.
			LogNode activityLog = new LogNode("Actions performed on typed lists", LogNodeType.ActionDescription);
			ArrayList typedListsToRemove = new ArrayList();
			// FixTypedLists runs over all typed lists of the project, not only those touching the
			// refreshed catalog.
			foreach(TypedListDefinition typedList in _currentProject.TypedLists)
			{
				LogNode currentTypedListNode = new LogNode(string.Format("Typed List '{0}'", typedList.Name), LogNodeType.TypedList);
				activityLog.Nodes.Add(typedList.Name, currentTypedListNode);
				
				bool addToDeleteList = false;
				// copy keys so changes in the typedlist aren't reflected in the iteration
				ArrayList keyList = new ArrayList(typedList.EntityToEntityAliases.Keys);
				foreach(EntityDefinition ed in keyList)
				{
					if(!_currentProject.Entities.Contains(ed))
					{
						// remove typed list: entity is gone
						if(typedList.CheckIfEntityCanBeRemoved(ed))
						{
							typedList.RemoveEntity(ed);
							currentTypedListNode.Nodes.Add(
								Guid.NewGuid(), 
									new LogNode(string.Format(
									"Entity '{0}' is removed with all its aliasses from the Typed List '{1}' because it was removed from the project.",
									ed.Name,
									typedList.Name),
								LogNodeType.ChangeDescription));
						}
						else
						{
							addToDeleteList = true;
							typedListsToRemove.Add(typedList);
							currentTypedListNode.Nodes.Add(
								Guid.NewGuid(), 
								    new LogNode(string.Format(
										"Typed List '{0}' removed because the entity '{1}' was removed from the project.",
										typedList.Name,
										ed.Name),
									LogNodeType.ChangeDescription));
						
							break;
						}
					}
				}
				// done with entitycheck.

				if(!addToDeleteList)
				{
					// no fatal check has been done, continue with relations. First all typed list relations will be updated if
					// possible, and if indicated so: remove all references to entities of which one or more items in a 
					// hierarchy of this entity (so entities related to the key/value pair) is removed. If that entity is not removable from the
					// typed list, the typed list is deleted. 
					// 
					// to collect the entities whose hierarchies have changed. We have to remove this entity from the list if this is
					// the case
					ArrayList entitiesToCheck = new ArrayList();
					foreach(TypedListRelation typedListRelation in typedList.RelationsInTypedList)
					{
						// if the wrapped relation isn't available in the entity for the alias, we have to remove all entities from the typed
						// list of which one element in the hierarchy uses the relation, so the wrapped relation is removed. 
						// first reset relation
						if(_oldRelationToNewRelation.Contains(typedListRelation.WrappedRelation))
						{
							// we already have a match for the new relation for this relation
							typedListRelation.SetNewWrappedRelation((EntityRelation)_oldRelationToNewRelation[typedListRelation.WrappedRelation]);
							// check whether the aliassed entity doesn't use this relation in its hierarchy anymore
							ArrayList hierarchyRelations = typedListRelation.AliasStartEntity.AliassedEntity.HierarchyRelations;
							// The aliased entity no longer carries the repointed relation in its
							// hierarchy, so it is queued for removal below.
							if(!hierarchyRelations.Contains(typedListRelation.WrappedRelation))
							{
								// aliassed entity not using this relation anymore.
								entitiesToCheck.Add(typedListRelation.AliasStartEntity.AliassedEntity);
							}
						}
						else
						{
							// get new equivalent
							EntityRelation newRelation = GetNewEquivalent(typedListRelation.WrappedRelation);
							// The typed list is also dropped if an equivalent exists but the old
							// relation was recorded as deleted.
							if(newRelation == null || _deletedEntityRelations.Contains(typedListRelation.WrappedRelation))
							{
								// special: if the !relation can't be reset, we have to remove the typed list from the project
								// since this can't exist.
								addToDeleteList = true;
								typedListsToRemove.Add(typedList);
								currentTypedListNode.Nodes.Add(
									Guid.NewGuid(), 
									new LogNode(string.Format(
									"Typed List '{0}' removed because the relation '{1}' was removed from the project.",
									typedList.Name,
									typedListRelation.WrappedRelation.ToString(true)),
									LogNodeType.ChangeDescription));
						
								// One missing relation is enough to delete the list, so the
								// remaining relations are not processed.
								break;
							}
							else
							{
								typedListRelation.SetNewWrappedRelation(newRelation);
							}
						}
					}
					// fatal check: some entity in the relation tree was removed since one of the hierarchy entities doesn't 
					// posess the relation anymore. Since it can't be synced with the data-model anymore, remove it.
					foreach(EntityDefinition entityToRemove in entitiesToCheck)
					{
						if(typedList.CheckIfEntityCanBeRemoved(entityToRemove))
						{
							typedList.RemoveEntity(entityToRemove);
							currentTypedListNode.Nodes.Add(
								Guid.NewGuid(), 
									new LogNode(string.Format(
									"Entity '{0}' had to be removed from typed list '{1}' due to the fact it was no longer in the hierarchy it derived the relation from to connect to the other elements in the typed list.",
									entityToRemove.Name,
									typedList.Name),
									LogNodeType.ChangeDescription));
						}
						else
						{
							addToDeleteList = true;
							typedListsToRemove.Add(typedList);
							currentTypedListNode.Nodes.Add(
								Guid.NewGuid(), 
								new LogNode(
								string.Format("Typed List '{0}' removed because the entity '{1}' had to be removed due to the fact it was no longer in the hierarchy it derived the relation from to connect to the other elements in the typed list and this entity was not removable from the TypedList.",
								typedList.Name,
								entityToRemove.Name),
								LogNodeType.ChangeDescription));
						}
					}

					// it's possible we removed relations from the typed list which caused the typed list could become disconnected.
					// this can only be checked at the end, after all relations are processed.
					if(!addToDeleteList)
					{
						// last check: if graph isn't anymore connected, we have to delete it, otherwise the query won't work
						GraphChecker checker = new GraphChecker(typedList.EntityAliases.Count);
						foreach(TypedListRelation tlr in typedList.RelationsInTypedList)
						{
							checker.AddEdge(tlr);
						}
						if(!checker.DetermineIfGraphIsConnected())
						{
							addToDeleteList = true;
							typedListsToRemove.Add(typedList);
							currentTypedListNode.Nodes.Add(
								Guid.NewGuid(), 
								new LogNode(string.Format(
								"Typed List '{0}' removed because the typed list is no longer connected, most likely because one or more entities aren't in a hierarchy anymore.",
								typedList.Name),
								LogNodeType.ChangeDescription));
						}
						// done.
						if(!addToDeleteList)
						{
							// final check: check if some field of the typed list is referring to a field in an entity, which is removed because
							// it's no longer there. We have to check the entityfield objects then, and remove the typedlist fields which refer 
							// to entity field (now mappedfield) objects in the typedlist, which are no longer present in the entity.
							// first check if any field is referencing a field which is not in the current entity collection
							ArrayList typedListFieldsToRemove = new ArrayList();
							// Fields are matched by reference against the removed entity fields.
							// Matches are collected first and removed after the loop, so the index
							// loop stays valid.
							for(int fieldIndex = 0; fieldIndex < typedList.Fields.Count; fieldIndex++)
							{
								if(_deletedEntityFields.Contains(typedList.Fields[fieldIndex].Field))
								{
									typedListFieldsToRemove.Add(typedList.Fields[fieldIndex]);
									currentTypedListNode.Nodes.Add(
										Guid.NewGuid(), 
										new LogNode(string.Format(
										"Typed List field '{0}' removed because the related entity field was removed from the project", 
										typedList.Fields[fieldIndex].Alias),
										LogNodeType.ChangeDescription));
								}
							}
							for(int fieldIndex = 0; fieldIndex < typedListFieldsToRemove.Count; fieldIndex++)
							{
								typedList.Fields.Remove((TypedListFieldDefinition)typedListFieldsToRemove[fieldIndex]);
							}
						}
					}
				}
			}

			// legal checking. Do it here since this guarantees the code is entered.
			byte[] key = this.GetType().Assembly.GetName().GetPublicKeyToken();
			if(key == null || key[0] != 0xCA || key[1] != 0x73 || key[2] != 0xB7 || key[3] != 0x4B ||
				key[4] != 0xA4 || key[5] != 0xE3 || key[6] != 0xFF || key[7] != 0x27)
			{
				_currentProject = null;
			}

			// Typed lists are removed after the loop, because removing them while iterating
			// TypedLists would break the enumeration.
			for(int i = 0; i < typedListsToRemove.Count; i++)
			{
				_currentProject.TypedLists.Remove((TypedListDefinition)typedListsToRemove[i]);
			}
			return activityLog;
		}


		/// <summary>
		/// Migrates the current entity field list and all related field, mapping based on name, datatypes and type converter. The method will also take
		/// care about target-per-entity hierarchies, where it won't add new fields if the target entity of a hierarchy is the one to migrate.
		/// </summary>
		/// <param name="entity">entity to migrate</param>
		/// <returns>LogTree with results of the migration process</returns>
		private LogNode MigrateEntityFields(EntityDefinition entity)
		{
			LogNode fieldsLogNode = new LogNode("EntityFields migration", LogNodeType.ActionDescription);
			IEntityMapTargetElement target = entity.Target;
			ArrayList entityFieldsToMigrate = new ArrayList();
			
			// go for the entity with the same position and same .NET type based on the DBType of the entity field. First build up a list of 
			// the entities to rewire and entities to remove.
			ArrayList currentTargetFields = new ArrayList(entity.Target.Fields.Values);

			// now we'll empty the entity field collection
			entity.Fields.ResetInternalStructures();

			// empty the unique constraints collection as well, since the entity fields might not be available.
			// run through the PK collection and check for each field if it's available still. If so,  continue, else
			// add a new unique constraint. 
			entity.UniqueConstraints.Clear();

			// new catalog schema
			IDBSchema newSchema = (IDBSchema)_newCatalog.DBSchemas[target.ContainingSchema.SchemaOwner];
			// True for databases with identity columns but no sequences. In that case
			// SetNewMappedField handles identity, and the sequence resync below is skipped.
			bool databaseHasNoSequenceSupport = _currentProject.DatabaseDriver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.NativeIdentitySupport) &&
													!_currentProject.DatabaseDriver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.NativeSequenceSupport);

			// first remap by name: the target already has been remapped, now we can find the fields. 
			foreach(EntityFieldDefinition entityField in entity.Fields)
			{
				// store existing properties of the entityfield
				bool isIdentity = entityField.IsIdentity;
				bool isNullable = entityField.IsNullable;

				IEntityFieldMapTargetElement oldTarget = entityField.MappedField;
				// Pass 1 matches by the old target field's name in the new target.
				IEntityFieldMapTargetElement newTargetElement = target.GetFieldMapTargetByFieldName(oldTarget.FieldName);
				if(newTargetElement != null)
				{
					entityField.SetNewMappedField(newTargetElement, databaseHasNoSequenceSupport);
					entity.Fields.ReaddFieldFieldRelation(newTargetElement, entityField);
					currentTargetFields.Remove(newTargetElement);
					// now check the datatype of the target element and the entityfield's target: if they're different we add a mention
					// to the fields log node.
					if(!CompareDBTypes(newTargetElement.TypeDefinition, oldTarget.TypeDefinition))
					{
						fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
							new LogNode(string.Format("Type definition of field '{0}' changed.", entityField.FieldName), 
											LogNodeType.ChangeDescription));
						// now check if we can automatically assign a type converter.
						if(_currentProject.Properties.AutoAssignTypeConverterToNewField)
						{
							TypeConverterDefinition oldConverter = entityField.TypeConverter;
							// Passing null can clear the converter. That is logged separately,
							// because the .NET type then falls back to the field's native type.
							entityField.SetTypeConverter(_currentProject.FindMatchingTypeConverter(newTargetElement.TypeDefinition));
							if(oldConverter != entityField.TypeConverter)
							{
								if((oldConverter != null) && (entityField.TypeConverter == null))
								{
									fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
										new LogNode(string.Format("Type Converter of field '{0}' has been removed from the field and the field's .NET type has been reset to the type {1}.", 
										entityField.FieldName, entityField.DotNetType.FullName), 
										LogNodeType.ChangeDescription));
								}
								else
								{
									fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
										new LogNode(string.Format("Type Converter of field '{0}' changed.", entityField.FieldName), 
										LogNodeType.ChangeDescription));
								}
							}
						}
					}

					// check other properties
					if(isIdentity != entityField.IsIdentity)
					{
						fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
							new LogNode(string.Format("Identity flag of field '{0}' changed to '{1}'.", 
									entityField.FieldName, 
									newTargetElement.IsIdentity.ToString()), 
									LogNodeType.ChangeDescription));
					}
					// check whether the new field still matches identity with the underlying database & employed RDBMS.
					if(entityField.IsIdentity && !_currentProject.DatabaseDriver.DBTypeIsNumeric(newTargetElement.TypeDefinition.DBType))
					{
						// remove Identity flag, since we can't support this.
						entityField.IsIdentity = false;
						entityField.IdentityValueSequenceName = string.Empty;
					}
					// check whether the new field has the nullable flag turned on
					if(isNullable != entityField.IsNullable)
					{
						fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
							new LogNode(string.Format("IsNullable flag of field '{0}' changed to '{1}'.", 
							entityField.FieldName, 
							newTargetElement.IsNullable.ToString()), 
							LogNodeType.ChangeDescription));
					}
				}
				else
				{
					entityFieldsToMigrate.Add(entityField);
				}
			}
			// now we'll walk all target elements which are left over the make a match based on FieldIndex. This is useful should fields
			// be renamed. However, the should be the same .NET type.
			ArrayList itemsToRemove = new ArrayList();
			// Pass 2 handles renamed columns. A field matches a leftover target with the same
			// ordinal position and an identical type; otherwise it is removed.
			foreach(EntityFieldDefinition entityField in entityFieldsToMigrate)
			{
				// check the current target fields for ordinalposition matching, and remove found entries (like in our caces above for unmatched fields)
				int index = entityField.MappedField.OrdinalPosition;
				IEntityFieldMapTargetElement newTarget = null;
				foreach(IEntityFieldMapTargetElement possibleTargetElement in currentTargetFields)
				{
					// check position and type
					if(possibleTargetElement.OrdinalPosition == index && CompareDBTypes(possibleTargetElement.TypeDefinition, entityField.MappedField.TypeDefinition))
					{
						// exact match, the rest has to be matched already since all matching by name is done
						newTarget = possibleTargetElement;
						fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
							new LogNode(string.Format("The mapping of field '{0}' changed to '{1}'.", 
							entityField.FieldName, 
							newTarget.FieldName), 
							LogNodeType.ChangeDescription));
						break;
					}
				}
				if(newTarget != null)
				{
					entityField.SetNewMappedField(newTarget, databaseHasNoSequenceSupport);
					// Matched fields are collected and removed from the pending list after this
					// loop, which is still enumerating it.
					itemsToRemove.Add(entityField);
					currentTargetFields.Remove(newTarget);
					entity.Fields.ReaddFieldFieldRelation(newTarget, entityField);
				}
			}
			foreach(EntityFieldDefinition deleteEntityField in itemsToRemove)
			{
				entityFieldsToMigrate.Remove(deleteEntityField);
			}
			foreach(EntityFieldDefinition entityFieldToRemove in entityFieldsToMigrate)
			{
				// Recorded so typed list fields using this entity field are removed later.
				_deletedEntityFields.Add(entityFieldToRemove);
				entity.RemoveField(entityFieldToRemove);

				fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
					new LogNode(string.Format(
						"Field {0} removed because its target field '{1}' is not found in the target {2} '{3}'.", 
						entityFieldToRemove.FieldName, 
						entityFieldToRemove.MappedField.FieldName, 
						entity.Target.ElementType.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture), 
						entity.Target.Name), LogNodeType.ChangeDescription));

				// check if this field was the discriminator field of the hierarchy. If so the current hierarchy is no longer valid and needs to be destructed.
				if(entity.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy &&
					 entity.IsHierarchyRoot && 
					 entity.DiscriminatorField == entityFieldToRemove)
				{
					entity.DestructHierarchy();
					fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
						new LogNode(string.Format(
						"Entity hierarchy of entity '{0}' has been destructed because the discriminator field {1} was removed because its target field '{2}' is not found in the target {3} '{4}'.", 
						entity.Name, entityFieldToRemove.FieldName, 
						entityFieldToRemove.MappedField.FieldName, 
						entity.Target.ElementType.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture), 
						entity.Target.Name), 
						LogNodeType.ChangeDescription));
					
				}
			}
			
			// Do the same for the unmapped target fields of the current entity
			ArrayList unmappedEntityFieldsCopy = new ArrayList((ICollection)entity.UnmappedTargetFields);
			ArrayList fieldsToDelete = new ArrayList();
			foreach(IEntityFieldMapTargetElement unmappedEntityField in unmappedEntityFieldsCopy)
			{
				// check if the field is available in the target.
				IEntityFieldMapTargetElement newTargetElement = target.GetFieldMapTargetByFieldName(unmappedEntityField.FieldName);
				if(newTargetElement == null)
				{
					// Not found, remove the field after enumerating.
					fieldsToDelete.Add(unmappedEntityField);
				}
				else
				{
					// found, migrate
					entity.MigrateUnmappedTargetField(unmappedEntityField, newTargetElement);
					// A re-matched unmapped field is not offered again as a new field below.
					currentTargetFields.Remove(newTargetElement);
				}
			}
			foreach(IEntityFieldMapTargetElement fieldToDelete in fieldsToDelete)
			{
				entity.RemoveUnmappedTargetField(fieldToDelete);
			}
			// Now add new fields to the entity, from the targetfields which are left in the arraylist (fields which weren't found)
			foreach(IEntityFieldMapTargetElement fieldToAdd in currentTargetFields)
			{
				// Due to the fact primary key conflicts might happen, we've reconsidered the code which adds fields automatically to the target per entity
				// pattern: we will only add automatically fields to the root of the hierarchy or to non-target per entity hierarchy entities. If the field
				// has to be added to a target entity which IS a part of the hierarchy, we'll add it as an unmapped field.
				if((_preferences.AddNewFieldsAfterRefresh && entity.HierarchyType != InheritanceHierarchyType.TargetPerEntityHierarchy) || 
					// or: create a new entity field based on this target entity field. (target isnull or mode indicates we have to do it)
					(entity.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy && 
						entity.IsHierarchyRoot &&
						!fieldToAdd.IsNullable))					
				{
					EntityFieldDefinition newEntityField = entity.MapField(fieldToAdd, _currentProject.Properties);
					fieldsLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("field '{0}' added at position '{1}'.", 
						newEntityField.FieldName, newEntityField.FieldIndex), LogNodeType.ChangeDescription));
				}
				else
				{
					entity.AddUnmappedTargetField(fieldToAdd);
				}
			}

			// sync PK fields in entity field collection
			entity.Fields.PopulatePrimaryKeyFields();

			// now sync objects and properties, like sequence names etc.
			for(int i = 0; i < entity.Fields.Count; i++)
			{
				EntityFieldDefinition field = entity.Fields[i];
				// if native sequence support aren't available, we don't update them since this is already done. 
				if(!databaseHasNoSequenceSupport)
				{
					if(field.IsIdentity)
					{
						// try to resync sequence name. 
						string shortSequenceName = field.IdentityValueSequenceName;
						// Fully qualified form, for example owner 'dbo' and sequence 'SEQ_ID' give
						// 'dbo.SEQ_ID'. It is tried when the short name is not a key in the new
						// schema.
						string fqSequenceName = field.MappedField.Parent.ContainingSchema.SchemaOwner + "." + field.IdentityValueSequenceName;
						if(newSchema.Sequences.ContainsKey(shortSequenceName))
						{
							field.MappedField.SequenceToUse = (IDBSequence)newSchema.Sequences[shortSequenceName];
						}
						else if(newSchema.Sequences.ContainsKey(fqSequenceName))
						{
							field.MappedField.SequenceToUse = (IDBSequence)newSchema.Sequences[fqSequenceName];
							field.IdentityValueSequenceName = fqSequenceName;
							fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
								new LogNode(string.Format("The sequence name of entity field '{0}' changed from '{1}' to '{2}'.", 
									field.FieldName, shortSequenceName, fqSequenceName),
									LogNodeType.ChangeDescription));
						}
						else
						{
							// With no sequence under either name, the field can no longer be an
							// identity field.
							field.IsIdentity = false;
							field.IdentityValueSequenceName = string.Empty;
							fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
								new LogNode(string.Format("Entity field '{0}' is no longer an Identity field because sequence '{1}' was not found.", 
								field.FieldName,
								shortSequenceName), 
								LogNodeType.ChangeDescription));
						}
					}
				}
				entity.AddFieldToUniqueConstraint(entity.Fields[i]);
			}
			// now sort all fields on entityfield index.
			entity.Fields.Sort();
			for(int i = 0; i < entity.Fields.Count; i++)
			{
				EntityFieldDefinition field = entity.Fields[i];
				// base the entity on the TargetElement's FieldIndex property
				if(field.FieldIndex != i)
				{
					fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
						new LogNode(string.Format("The field index of entity field '{0}' changed from '{1}' to '{2}'.", 
						field.FieldName,
						field.FieldIndex,
						i), 
						LogNodeType.ChangeDescription));
					field.FieldIndex = i;
				}
			}

			return fieldsLogNode;
		}

		
		/// <summary>
		/// Migrates the current typed view field list and all related fields. Called after the typed view is re-wired.
		/// </summary>
		/// <param name="typedView">typed view to handle</param>
		/// <returns>LogTree with current knowledge about the actions performed</returns>
		private LogNode MigrateTypedViewFields(TypedViewDefinition typedView)
		{
			LogNode fieldsLogNode = new LogNode("TypedViewFields migration", LogNodeType.ActionDescription);
			IDBView target = typedView.TargetView;
			ArrayList typedViewFieldsToMigrate = new ArrayList();

			// go for the entity with the same position and same .NET type based on the DBType of the entity field. First build up a list of 
			// the entities to rewire and entities to remove.
			ArrayList currentTargetFields = new ArrayList(typedView.TargetView.Fields.Values);

			// now we'll empty the typed view collection, so we can re-add the unmapped fields and fields later
			typedView.Fields.ResetInternalStructures();
			// next remap by name: the target already has been remapped, now we can find the fields. 
			for(int i = 0; i < typedView.Fields.Count; i++)
			{
				IDBViewField oldTarget = typedView.Fields[i].MappedField;
				IDBViewField newTargetElement = target.GetFieldByFieldName(oldTarget.FieldName);
				if(newTargetElement != null)
				{
					typedView.Fields[i].SetNewMappedField(newTargetElement);
					typedView.Fields.ReaddFieldFieldRelation(newTargetElement, typedView.Fields[i]);
					currentTargetFields.Remove(newTargetElement);
					// now check the datatype of the target element and the entityfield's target: if they're different we add a mention
					// to the fields log node.
					if(!CompareDBTypes(newTargetElement.TypeDefinition, oldTarget.TypeDefinition))
					{
						fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
							new LogNode(string.Format("Type of field '{0}' changed to '{1}'.", 
							typedView.Fields[i].FieldName, 
							newTargetElement.TypeDefinition.DBTypeAsNETType), 
							LogNodeType.ChangeDescription));

						// now check if we can automatically assign a type converter.
						if(_currentProject.Properties.AutoAssignTypeConverterToNewField)
						{
							TypeConverterDefinition oldConverter = typedView.Fields[i].TypeConverter;
							typedView.Fields[i].SetTypeConverter(_currentProject.FindMatchingTypeConverter(newTargetElement.TypeDefinition));
							if(oldConverter != typedView.Fields[i].TypeConverter)
							{
								if((oldConverter != null) && (typedView.Fields[i].TypeConverter == null))
								{
									fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
										new LogNode(string.Format("Type Converter of field '{0}' has been removed from the field and the field's .NET type has been reset to the type {1}.", 
										typedView.Fields[i].FieldName, typedView.Fields[i].DotNetType.FullName), 
										LogNodeType.ChangeDescription));
								}
								else
								{
									fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
										new LogNode(string.Format("Type Converter of field '{0}' changed.", 
										typedView.Fields[i].FieldName), 
										LogNodeType.ChangeDescription));
								}
							}
						}
					}
				}
				else
				{
					typedViewFieldsToMigrate.Add(typedView.Fields[i]);
				}
			}

			// now we'll walk all target elements which are left over the make a match based on FieldIndex. This is useful should fields
			// be renamed. However, the should be the same .NET type.
			ArrayList itemsToRemove = new ArrayList();
			// Pass 2 handles renamed columns: same ordinal position and identical type.
			foreach(TypedViewFieldDefinition typedViewField in typedViewFieldsToMigrate)
			{
				// check the current target fields for ordinalposition matching, and remove found entries (like in our caces above for unmatched fields)
				int index = typedViewField.MappedField.OrdinalPosition;
				IDBViewField newTarget = null;
				foreach(IDBViewField possibleTargetElement in currentTargetFields)
				{
					// check position and type
					if(possibleTargetElement.OrdinalPosition == index && CompareDBTypes(possibleTargetElement.TypeDefinition, typedViewField.MappedField.TypeDefinition))
					{
						// exact match, the rest has to be matched already since all matching by name is done
						newTarget = possibleTargetElement;
						fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
							new LogNode(string.Format("The mapping of field '{0}' changed to '{1}'.", 
							typedViewField.FieldName, 
							newTarget.FieldName), 
							LogNodeType.ChangeDescription));
						break;
					}
				}
				if(newTarget != null)
				{
					typedViewField.SetNewMappedField(newTarget);
					itemsToRemove.Add(typedViewField);
					currentTargetFields.Remove(newTarget);
					typedView.Fields.ReaddFieldFieldRelation(newTarget, typedViewField);
				}
			}
			foreach(TypedViewFieldDefinition deleteTypedViewField in itemsToRemove)
			{
				typedViewFieldsToMigrate.Remove(deleteTypedViewField);
			}
			// Typed view fields are dropped outright, because a typed view has no unmapped-field
			// list.
			foreach(TypedViewFieldDefinition typedViewFieldToRemove in typedViewFieldsToMigrate)
			{
				fieldsLogNode.Nodes.Add(Guid.NewGuid(), 
					new LogNode(string.Format(
						"Field '{0}' removed because it's target field '{1}' is not found in the target view '{2}'.", 
						typedViewFieldToRemove.FieldName,
						typedViewFieldToRemove.MappedField.FieldName, 
						typedViewFieldToRemove.ContainingTypedView.TargetView.ViewName),
					LogNodeType.ChangeDescription));
				typedView.Fields.Remove(typedViewFieldToRemove);
			}

			// now add new fields to the typed view from the targetfields which are left in the arraylist (fields which weren't found)
			foreach(IDBViewField fieldToAdd in currentTargetFields)
			{
				// create new typed view field based on this view field
				int fieldIndex = fieldToAdd.OrdinalPosition - 1;
				if(fieldIndex < 0)
				{
					// set on the start, this will correct itself later on anyway.
					fieldIndex = 0;
				}
				TypedViewFieldDefinition newTypedViewField = new TypedViewFieldDefinition(fieldToAdd, fieldIndex, 
											GeneralUtils.MakeCLSCompliantName(fieldToAdd.FieldName, true, _currentProject.MakeElementNamePascalCasing, _currentProject.RemoveUnderscoresFromElementName));
				// Fields past the end are appended. Otherwise the new field is inserted at its
				// position, shifting later fields.
				if(fieldIndex >= typedView.Fields.Count)
				{
					typedView.Fields.Add(newTypedViewField);
				}
				else
				{
					typedView.Fields.Insert(newTypedViewField.FieldIndex, newTypedViewField);
				}
				fieldsLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("field '{0}'  added at position '{1}'.", 
					newTypedViewField.FieldName, fieldIndex), LogNodeType.ChangeDescription));
			}

			// do some fix ups like fieldindex syncing.
			for(int i = 0; i < typedView.Fields.Count; i++)
			{
				typedView.Fields[i].FieldIndex = i;
			}

			return fieldsLogNode;
		}

		
		/// <summary>
		/// Migrates the current entities' relations to the new catalog. We can't reset the relations since we've to sync some things like flags etc. 
		/// We'll first rewire the relations, which surpresses constructing double(!) relations, and then check for orphaned / invalid relations and
		/// remove these.
		/// </summary>
		/// <param name="entitiesLogNode">current log node for the entity migration actions (for updating if needed</param>
		/// <param name="entitiesToMigrate">current list of entities to migrate</param>
		private void MigrateRelations(LogNode entitiesLogNode, ArrayList entitiesToMigrate)
		{
			ArrayList newRelations = new ArrayList();
			foreach(EntityDefinition ed in entitiesToMigrate)
			{
				// newRelations is reused for every entity, so it is cleared first.
				newRelations.Clear();
				LogNode currentLogNode = (LogNode)entitiesLogNode.Nodes[ed.Name];
				EntityRelationCollection relationsOldCatalog = (EntityRelationCollection)_entityToOldRelations[ed];
				for(int i = 0; i < ed.Relations.Count; i++)
				{
					// only actual database relations
					EntityRelation relation = ed.Relations[i];
					if(!relation.IsCustomRelation)
					{
						// A rebuilt database relation with no matching old relation counts as new.
						EntityRelation oldRelation = FindOldRelation(relation, relationsOldCatalog);
						if(oldRelation == null)
						{
							newRelations.Add(relation);
						}
						else
						{
							// already exist		
							// map it at the other size as well.
							_oldRelationToNewRelation.Add(oldRelation, relation);
							// reuse refresh data
							relationsOldCatalog.Remove(oldRelation);
							// User-facing settings of the old relation are carried over, so a
							// refresh does not reset property names or visibility.
							relation.UtilizingPropertyName = oldRelation.UtilizingPropertyName;
							relation.CreateUtilizingPropertyDescription();
							relation.RelationIsHidden = oldRelation.RelationIsHidden;
							relation.UtilizingPropertyIsHidden = oldRelation.UtilizingPropertyIsHidden;
							relation.IsUsedForHierarchy = oldRelation.IsUsedForHierarchy;
						}
					}
				}
				// if the entity is using an inheritance hierarchy, check if the hierarchy is still valid:
				if(ed.HierarchyType == InheritanceHierarchyType.TargetPerEntity)
				{
					EntityRelation relationToUse = ed.RelationToSuperTypeEntity;
					if(relationToUse != null && !relationToUse.IsCustomRelation)
					{
						EntityRelation newRelationToUse = (EntityRelation)_oldRelationToNewRelation[relationToUse];
						if(newRelationToUse == null)
						{
							ed.DestructHierarchy();
							currentLogNode.Nodes.Add(Guid.NewGuid(), 
								new LogNode(string.Format(
									"Class hierarchy, starting from entity '{0}' has been destructed because required relation '{1}' was removed because one or more of its elements (FK/entities) were not found in the catalog.",
									ed.Name,
									relationToUse.ToString(true)), 
									LogNodeType.ChangeDescription));
						}
						else if(((IDBRelation)newRelationToUse.BasedOnDBRelation).Table1Table2FK.AppliesToTable != newRelationToUse.RelationStartPoint.Target)
						{
							// the new relation has a different FK direction, the hierarchy needs to be destructed. Likely, because the tables are mirrored.
							newRelationToUse.RelationEndPoint.DestructHierarchy();
							currentLogNode.Nodes.Add(Guid.NewGuid(), 
								new LogNode(string.Format(
									"Class hierarchy, starting from entity '{0}' has been destructed because required relation '{1}' had its FK direction changed (swapped).",
									newRelationToUse.RelationEndPoint.Name,
									newRelationToUse.ToString(true)), 
									LogNodeType.ChangeDescription));
							// make sure this relation won't be used automatically anymore.
							newRelationToUse.IsUsedForHierarchy = false;

						}
						else
						{
							// relation is ok.
							ed.MigrateRelationToSuperTypeEntity(newRelationToUse);
						}
					}
				}
				for(int i = 0; i < newRelations.Count; i++)
				{
					EntityRelation relation = (EntityRelation)newRelations[i];
					relation.UtilizingPropertyName = "";	// unreference from other names, so it won't check those
					relation.UtilizingPropertyName = ed.CreateUniqueUtilizingPropertyName(relation, _currentProject.Properties);
					currentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("New relation added: '{0}'", relation.ToString(true)), LogNodeType.ChangeDescription));
				}
				ed.IsChanged |= (newRelations.Count > 0);
				ed.IsChanged |= (relationsOldCatalog.Count > 0);
				// Unmatched old relations are recorded as deleted, so typed lists wrapping them
				// are dropped.
				_deletedEntityRelations.AddRange(relationsOldCatalog);
				foreach(EntityRelation oldRelation in relationsOldCatalog)
				{
					currentLogNode.Nodes.Add(Guid.NewGuid(), 
						new LogNode(string.Format(
							"Relation '{0}' removed because one or more of its elements (FK/entities) were not found in the catalog.",
							oldRelation.ToString(true)), 
							LogNodeType.ChangeDescription));
				}
				relationsOldCatalog.Clear();
				// Each entity's entry is consumed here, leaving _entityToOldRelations empty once
				// all entities are done.
				_entityToOldRelations.Remove(ed);
			}
		}

		
		/// <summary>
		/// Finds the old relation in the list given which matches with the newRelation.
		/// </summary>
		/// <param name="newRelation"></param>
		/// <param name="oldRelations"></param>
		/// <returns></returns>
		private EntityRelation FindOldRelation(EntityRelation newRelation, EntityRelationCollection oldRelations)
		{
			EntityRelation oldRelationFound = null;
			for(int i = 0; i < oldRelations.Count; i++)
			{
				EntityRelation oldRelation = oldRelations[i];
				if(newRelation.RelationType == oldRelation.RelationType && newRelation.RelationEndPoint == oldRelation.RelationEndPoint)
				{
					if(newRelation.RelationType == EntityRelationType.ManyToMany)
					{
						// first check if the related entities are still the same, otherwise it can't be refreshed/swapped
						if(newRelation.RelationsToWalk[0].RelationEndPoint != oldRelation.RelationsToWalk[0].RelationEndPoint ||
							newRelation.RelationsToWalk[1].RelationEndPoint != oldRelation.RelationsToWalk[1].RelationEndPoint ||
							newRelation.RelationsToWalk[0].RelationStartPoint != oldRelation.RelationsToWalk[0].RelationStartPoint ||
							newRelation.RelationsToWalk[1].RelationStartPoint != oldRelation.RelationsToWalk[1].RelationStartPoint)
						{
							continue;
						}
						bool hasFieldDifferences = false;
						// next check the RelationsToWalk if the fieldrelations match.
						if(newRelation.RelationsToWalk[0].FieldRelations.Count != oldRelation.RelationsToWalk[0].FieldRelations.Count)
						{
							continue;
						}
						for(int j = 0; j < newRelation.RelationsToWalk[0].FieldRelations.Count; j++)
						{
							if(newRelation.RelationsToWalk[0].FieldRelations[j].RelationStartField != oldRelation.RelationsToWalk[0].FieldRelations[j].RelationStartField)
							{
								hasFieldDifferences = true;
								break;
							}
							else if(newRelation.RelationsToWalk[0].FieldRelations[j].RelationEndField != oldRelation.RelationsToWalk[0].FieldRelations[j].RelationEndField)
							{
								hasFieldDifferences = true;
								break;
							}
						}
						if(hasFieldDifferences || (newRelation.RelationsToWalk[1].FieldRelations.Count != oldRelation.RelationsToWalk[1].FieldRelations.Count))
						{
							continue;
						}
						for(int j = 0; j < newRelation.RelationsToWalk[1].FieldRelations.Count; j++)
						{
							if(newRelation.RelationsToWalk[1].FieldRelations[j].RelationStartField != oldRelation.RelationsToWalk[1].FieldRelations[j].RelationStartField)
							{
								hasFieldDifferences = true;
								break;
							}
							else if(newRelation.RelationsToWalk[1].FieldRelations[j].RelationEndField != oldRelation.RelationsToWalk[1].FieldRelations[j].RelationEndField)
							{
								hasFieldDifferences = true;
								break;
							}
						}
						if(hasFieldDifferences)
						{
							continue;
						}
					}
					else
					{
						if(newRelation.FieldRelations.Count != oldRelation.FieldRelations.Count)
						{
							continue;
						}
						bool isValid = true;
						for(int j = 0; j < newRelation.FieldRelations.Count; j++)
						{
							isValid &= newRelation.FieldRelations[j].RelationStartField == oldRelation.FieldRelations[j].RelationStartField;
							isValid &= newRelation.FieldRelations[j].RelationEndField == oldRelation.FieldRelations[j].RelationEndField;
						}
						if(!isValid)
						{
							continue;
						}
					}
					oldRelationFound = oldRelation;
					break;
				}
			}
			return oldRelationFound;
		}
		

		/// <summary>
		/// Compares the two given instances
		/// </summary>
		/// <param name="definition1"></param>
		/// <param name="definition2"></param>
		/// <returns></returns>
		private bool CompareDBTypes(IDBTypeDefinition definition1, IDBTypeDefinition definition2)
		{
			return (definition1.DBType == definition2.DBType) && (definition1.Length == definition2.Length) &&
				   (definition1.Precision == definition2.Precision) && (definition1.Scale == definition2.Scale);
		}
		

		/// <summary>
		/// Tries to find target for the given entity definition. This is done by looking for an element of the same type (table / view) which isn't
		/// already used as a new target and which has matching fields (type based), in the new schema, which is the schema the entity uses.  
		/// </summary>
		/// <param name="entity">entity to find a target for</param>
		/// <returns>true if a target is found, false otherwise. If true is returned, the new target is stored for the entity.</returns>
		private bool FindTargetForEntity(EntityDefinition entity)
		{
			IDBSchema newSchema = (IDBSchema)_newCatalog.DBSchemas[entity.Target.ContainingSchema.SchemaOwner];
			IEntityMapTargetElement oldTarget = entity.Target;
			IEntityMapTargetElement newTarget = null;
			bool foundMatch = false;
			int index = 0;

			// similar target type?
			switch(oldTarget.ElementType)
			{
				case EntityMapTargetElementType.Table:
					while(!foundMatch && index < newSchema.Tables.Count)
					{
						newTarget = (IEntityMapTargetElement)newSchema.Tables.GetByIndex(index);
						bool isSameTarget = false;
						if(!_entityToNewTargetElement.ContainsValue(newTarget) && newTarget.Fields.Count == oldTarget.Fields.Count)
						{
							// somewhat similar: same # of fields
							isSameTarget = true;
							// Fields are compared position by position, so the same types in a
							// different column order do not match.
							for(int i = 0; i < newTarget.Fields.Count; i++)
							{
								isSameTarget &= CompareDBTypes(((IEntityFieldMapTargetElement)newTarget.Fields.GetByIndex(i)).TypeDefinition, 
															((IEntityFieldMapTargetElement)entity.Target.Fields.GetByIndex(i)).TypeDefinition);
							}
						}
						foundMatch = isSameTarget;
						index++;
					}
					break;
				case EntityMapTargetElementType.View:
					while(!foundMatch && index < newSchema.Views.Count)
					{
						newTarget = (IEntityMapTargetElement)newSchema.Views.GetByIndex(index);
						bool isSameTarget = false;
						if(!_entityToNewTargetElement.ContainsValue(newTarget) && newTarget.Fields.Count == oldTarget.Fields.Count)
						{
							// somewhat similar: same # of fields
							isSameTarget = true;
							for(int i = 0; i < newTarget.Fields.Count; i++)
							{
								isSameTarget &= CompareDBTypes(((IEntityFieldMapTargetElement)newTarget.Fields.GetByIndex(i)).TypeDefinition, 
															((IEntityFieldMapTargetElement)entity.Target.Fields.GetByIndex(i)).TypeDefinition);
							}
						}
						foundMatch = isSameTarget;
						index++;
					}
					break;
			}
			// The match is registered by name. The caller relies on this entry and does not store
			// the target itself.
			if(foundMatch)
			{
				_entityToNewTargetElement.Add(entity.Name, newTarget);
			} 
			return foundMatch;
		}
		

		/// <summary>
		/// Migrates the given entity definition to the (refreshed) catalog. Will add entities whose schema is missing to the entities to remove list.
		/// </summary>
		/// <param name="entityToMigrate">entity to migrate</param>
		/// <param name="entitiesToRemove">entity which should be removed from the current project</param>
		/// <returns>LogNode with nodes which present information on the entity migration</returns>
		private LogNode MigrateEntity(EntityDefinition entityToMigrate, ref ArrayList entitiesToRemove)
		{
			LogNode currentEntityNode = new LogNode(string.Format("Entity '{0}'", entityToMigrate.Name), LogNodeType.Entity);

			// first check if the schema owner is present in the new catalog. Otherwise we can't migrate it and will be
			// removed from the entity definition list.
			IDBSchema entitySchema = entityToMigrate.Target.ContainingSchema;
			if(_newCatalog.DBSchemas.ContainsKey(entitySchema.SchemaOwner))
			{
				IDBSchema newSchema = (IDBSchema)_newCatalog.DBSchemas[entitySchema.SchemaOwner];
				IEntityMapTargetElement newTarget = null;
				switch(entityToMigrate.Target.ElementType)
				{
					case EntityMapTargetElementType.Table:
						newTarget = FindNewTableTarget(entityToMigrate, currentEntityNode, newSchema);
						if(newTarget == null)
						{
							// check if it's now a view
							newTarget = FindNewViewTarget(entityToMigrate, currentEntityNode, newSchema);
							currentEntityNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Target type of Entity '{0}' switched from table to view.", entityToMigrate.Name), LogNodeType.ChangeDescription));
						}
						break;
					case EntityMapTargetElementType.View:
						newTarget = FindNewViewTarget(entityToMigrate, currentEntityNode, newSchema);
						if(newTarget == null)
						{
							// check if it's now a table
							newTarget = FindNewTableTarget(entityToMigrate, currentEntityNode, newSchema);
							currentEntityNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Target type of Entity '{0}' switched from view to table.", entityToMigrate.Name), LogNodeType.ChangeDescription));
						}
						break;
				}
				if(newTarget != null)
				{
					// With no entry registered, the entity is treated as orphaned by
					// MigrateEntities.
					_entityToNewTargetElement.Add(entityToMigrate.Name, newTarget);
				}
			}
			else
			{
				// schema doesn't exist (anymore). remove entity.
				currentEntityNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Target schema '{0}' is missing.", entitySchema.SchemaOwner), LogNodeType.ActionDescription));
				entitiesToRemove.Add(entityToMigrate);
			}
			return currentEntityNode;
		}


		/// <summary>
		/// Looks up a target View for an entity to migrate.
		/// </summary>
		/// <param name="entityToMigrate">entity to migrate</param>
		/// <param name="node">logNode to add notifications to</param>
		/// <param name="newSchema">schema where view should be found in</param>
		/// <returns>newly found target, or null if not found</returns>
		private static IEntityMapTargetElement FindNewViewTarget(EntityDefinition entityToMigrate, LogNode node, IDBSchema newSchema)
		{
			IEntityMapTargetElement newTarget = null;
			if(!newSchema.Views.ContainsKey(entityToMigrate.Target.Name))
			{
				for(int i = 0; i < newSchema.Views.Count; i++)
				{
					if(((IDBView)newSchema.Views.GetByIndex(i)).ViewName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == entityToMigrate.Target.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture))
					{
						newTarget = (IEntityMapTargetElement)newSchema.Views.GetByIndex(i);
						node.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Entity  re-mapped to view '{0}.{1}', because the view was renamed.", 
							newSchema.SchemaOwner, newTarget.Name), LogNodeType.ChangeDescription));
						break;
					}
				}
			}
			else
			{
				newTarget = (IEntityMapTargetElement)newSchema.Views[entityToMigrate.Target.Name];
			}
			return newTarget;
		}
		

		/// <summary>
		/// Looks up a target of type table for the given entitytomigrate using the given node and new schema.
		/// </summary>
		/// <param name="entityToMigrate">entity to look for target for</param>
		/// <param name="node">node to add lognotification to</param>
		/// <param name="newSchema">schema to use to search for target</param>
		/// <returns>new target found, or null if not found</returns>
		private IEntityMapTargetElement FindNewTableTarget(EntityDefinition entityToMigrate, LogNode node, IDBSchema newSchema)
		{
			IEntityMapTargetElement newTarget = null;
			if(!newSchema.Tables.ContainsKey(entityToMigrate.Target.Name))
			{
				for(int i = 0; i < newSchema.Tables.Count; i++)
				{
					if(((IDBTable)newSchema.Tables.GetByIndex(i)).TableName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == entityToMigrate.Target.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture))
					{
						newTarget = (IEntityMapTargetElement)newSchema.Tables.GetByIndex(i);
						node.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Entity  re-mapped to table '{0}.{1}', because the table was renamed.", 
							newSchema.SchemaOwner, newTarget.Name), LogNodeType.ChangeDescription));
						break;
					}
				}
			}
			else
			{
				newTarget = (IEntityMapTargetElement)newSchema.Tables[entityToMigrate.Target.Name];
			}
			return newTarget;
		}


		/// <summary>
		/// Migrates the currently active typed view to the (refreshed) catalog. Will remove unresolvable typed views from the typed views migrate list
		/// Does nothing else.
		/// </summary>
		/// <param name="typedViewToMigrate">typed view to migrate</param>
		/// <param name="typedViewsToRemove">typed view which should be removed from the current project</param>
		/// <returns>LogNode with nodes which present information on the typed view migration</returns>
		private LogNode MigrateTypedView(TypedViewDefinition typedViewToMigrate, ref ArrayList typedViewsToRemove)
		{
			LogNode typedViewLogNode = new LogNode(string.Format("Typed View '{0}'", typedViewToMigrate.Name), LogNodeType.TypedView);

			// first check if the schema owner is present in the new catalog. Otherwise we can't migrate it and will be
			// removed from the typed view definition list.
			IDBSchema typedViewSchema = typedViewToMigrate.TargetView.ContainingSchema;
			if(_newCatalog.DBSchemas.ContainsKey(typedViewSchema.SchemaOwner))
			{
				IDBSchema newSchema = (IDBSchema)_newCatalog.DBSchemas[typedViewSchema.SchemaOwner];
				IDBView newView = null;
				if(!newSchema.Views.ContainsKey(typedViewToMigrate.TargetView.ViewName))
				{
					for(int i = 0; i < newSchema.Views.Count; i++)
					{
						if(((IDBView)newSchema.Views.GetByIndex(i)).ViewName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == typedViewToMigrate.TargetView.ViewName.ToLower(System.Globalization.CultureInfo.InvariantCulture))
						{
							newView = (IDBView)newSchema.Views.GetByIndex(i);
							typedViewLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Typed View re-mapped to view '{0}.{1}', because the view was renamed.", newSchema.SchemaOwner, newView.ViewName), LogNodeType.ChangeDescription));
							break;
						}
					}
					if(newView == null)
					{
						// view wasn't found, not even under another name.
						typedViewLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Target view '{0}.{1}' is not found in the catalog.", typedViewSchema.SchemaOwner, typedViewToMigrate.TargetView.ViewName), LogNodeType.ChangeDescription));
						typedViewsToRemove.Add(typedViewToMigrate);
						return typedViewLogNode;
					}
				}
				else
				{
					newView = (IDBView)newSchema.Views[typedViewToMigrate.TargetView.ViewName];
				}
				typedViewToMigrate.TargetView = newView;
			}
			else
			{
				// schema doesn't exist (anymore). remove typed view.
				typedViewLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Target schema '{0}' is missing.", typedViewSchema.SchemaOwner), LogNodeType.ActionDescription));
				typedViewsToRemove.Add(typedViewToMigrate);
				return typedViewLogNode;
			}
			return typedViewLogNode;
		}
		

		/// <summary>
		/// Migrates the given SPCallDefinition to the (refreshed) catalog, and does Parameter migration. The amount of resultsets of the
		/// spcallToMigrate is preserved on the new target procedure.
		/// </summary>
		/// <param name="spCallToMigrate">SPCall to migrate to new catalog</param>
		/// <param name="procsToRemove">spcalls which should be removed from the current project</param>
		/// <returns>LogNode with nodes which present information on the spcall migration</returns>
		private LogNode MigrateRetrievalSPCall(SPCallDefinition spCallToMigrate, ref ArrayList procsToRemove)
		{
			LogNode spcallLogNode = new LogNode(string.Format("Retrieval SP Call '{0}'", spCallToMigrate.Name), LogNodeType.SPCall);

			// first check if the schema owner is present in the new catalog. Otherwise we can't migrate it and will be
			// removed from the spcalldefinition list.
			IDBSchema spCallSchema = spCallToMigrate.TargetStoredProcedure.ContainingSchema;
			if(_newCatalog.DBSchemas.ContainsKey(spCallSchema.SchemaOwner))
			{
				IDBSchema newSchema = (IDBSchema)_newCatalog.DBSchemas[spCallSchema.SchemaOwner];
				IDBStoredProcedure newProc = null;
				if(!newSchema.StoredProcedures.ContainsKey(spCallToMigrate.TargetStoredProcedure.StoredProcedureName))
				{
					for(int i = 0; i < newSchema.StoredProcedures.Count; i++)
					{
						if(((IDBStoredProcedure)newSchema.StoredProcedures.GetByIndex(i)).StoredProcedureName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == spCallToMigrate.TargetStoredProcedure.StoredProcedureName.ToLower(System.Globalization.CultureInfo.InvariantCulture))
						{
							newProc = (IDBStoredProcedure)newSchema.StoredProcedures.GetByIndex(i);
							spcallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("SP Call re-mapped to proc '{0}'.", newProc.StoredProcedureName), LogNodeType.ChangeDescription));
							break;
						}
					}
					if(newProc == null)
					{
						// proc wasn't found, not even under another name.
						spcallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("SP Call's target procedure '{0}' is not found.", spCallToMigrate.TargetStoredProcedure.StoredProcedureName), LogNodeType.ChangeDescription));
						procsToRemove.Add(spCallToMigrate);
						return spcallLogNode;
					}
				}
				else
				{
					newProc = (IDBStoredProcedure)newSchema.StoredProcedures[spCallToMigrate.TargetStoredProcedure.StoredProcedureName];
				}

				// migrate the parameter list as well. pass the current amount of parameters of targetstoredprocedure
				// we can't use storedprocedurename as a matching criterion because we might allow the user to manually
				// select other targets for procedures, then name is most likely different.
				int amountResults = spCallToMigrate.AmountResultsets;
				
				if(spCallToMigrate.TargetStoredProcedure.Parameters.Count != newProc.Parameters.Count)
				{
					// changed.
					spcallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("SP Call now has a different amount of parameters.", LogNodeType.ChangeDescription));
				}

				spCallToMigrate.TargetStoredProcedure = newProc;
				// The saved count is written onto the new procedure, overriding whatever the
				// catalog reader set.
				newProc.AmountResultsets = amountResults;	// reset

				// migrate parameter list.
				LogNode paramLogNode = MigrateSPCallParameters(spCallToMigrate);
				foreach(DictionaryEntry entry in paramLogNode.Nodes)
				{
					spcallLogNode.Nodes.Add(entry.Key, entry.Value);
				}
			}
			else
			{
				// schema doesn't exist (anymore). remove spcall.
				spcallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Target schema '{0}' is missing.", spCallSchema.SchemaOwner), LogNodeType.ActionDescription));
				procsToRemove.Add(spCallToMigrate);
				return spcallLogNode;
			}
			return spcallLogNode;
		}
		

		/// <summary>
		/// Migrates the given spcalldefinition's parameter list to the current parameter list of the TargetStoredProcedure.
		/// </summary>
		/// <param name="spCallToMigrate">SPCall to use for the parameter list migration</param>
		/// <returns>LogNode tree with logging node information about the actions performed by this method</returns>
		private LogNode MigrateSPCallParameters(SPCallDefinition spCallToMigrate)
		{
			LogNode logNode = new LogNode("Parameter migrate actions", LogNodeType.ActionDescription);

			// first put all current params aside
			Hashtable currentParameters = new Hashtable(spCallToMigrate.Parameters.Count);
			for(int i = 0; i < spCallToMigrate.Parameters.Count; i++)
			{
				currentParameters.Add(spCallToMigrate.Parameters[i].RelatedParameter.ParameterName, spCallToMigrate.Parameters[i]);
			}

			// reset parameters and repopulate list
			spCallToMigrate.ReaddNewParameterCollection();
			spCallToMigrate.PopulateParameters(_currentProject.Properties);
			// fill up temp hashtable with new parameters
			Hashtable newParameters = new Hashtable();
			for(int i = 0; i < spCallToMigrate.Parameters.Count; i++)
			{
				newParameters.Add(spCallToMigrate.Parameters[i].RelatedParameter.ParameterName, spCallToMigrate.Parameters[i].RelatedParameter);
				// check if the parameter is a new item. if so, add notification
				if(!currentParameters.ContainsKey(spCallToMigrate.Parameters[i].RelatedParameter.ParameterName))
				{
					logNode.Nodes.Add(Guid.NewGuid(), 
						new LogNode(
							string.Format("New parameter added: '{0}'.", 
							spCallToMigrate.Parameters[i].ParameterName), 
							LogNodeType.ChangeDescription));
				}
			}


			// next workover all current params. Check if they're still present. If so, copy their settings to the new param. If not found, it's gone.
			foreach(SPCallParameterDefinition oldParam in currentParameters.Values)
			{
				string paramName = oldParam.RelatedParameter.ParameterName;
				if(!newParameters.ContainsKey(paramName))
				{
					logNode.Nodes.Add(Guid.NewGuid(), 
									  new LogNode(
											string.Format("Target parameter '{0}' of SP Call parameter '{1}' not found. Parameter removed from SP Call.", 
												paramName, 
												oldParam.ParameterName), 
											LogNodeType.ChangeDescription));
					continue;
				}
				else
				{
					// OK, found. readd them but with custom settings
					IDBStoredProcedureParameter newParam = (IDBStoredProcedureParameter)newParameters[paramName];
					SPCallParameterDefinition oldDefinitionParam = spCallToMigrate.Parameters.GetByRelatedParameter(newParam);
					if(oldDefinitionParam != null)
					{	
						// prevent changed flag to be set.
						bool oldChanged = spCallToMigrate.IsChanged;
						oldDefinitionParam.ParameterName = oldParam.ParameterName;
						oldDefinitionParam.IsNullable = oldParam.IsNullable;
						spCallToMigrate.IsChanged = oldChanged;
					}
				}
			}
			return logNode;
		}
		

		/// <summary>
		/// Migrates the given spcallToMigrate to the current (refreshed) catalog and also checks if it can be an action procedure. If the procedure is found in the new
		/// catalog and the procedure doesn't return a resultset, the proc can be migrated to the action procedures. If not, it will be added to the list of procedures
		/// to be removed from the current project. 
		/// </summary>
		/// <param name="spCallToMigrate">procedure to remap</param>
		/// <param name="procsToRemove">list of procedures to remove</param>
		/// <returns>LogNode with nodes which present information on the spcall migration</returns>
		private LogNode MigrateActionSPCall(SPCallDefinition spCallToMigrate, ref ArrayList procsToRemove)
		{
			LogNode spcallLogNode = new LogNode(string.Format("Action SP Call '{0}'", spCallToMigrate.Name), LogNodeType.SPCall);

			// first check if the schema owner is present in the new catalog. Otherwise we can't migrate it and will be
			// removed from the spcalldefinition list.
			IDBSchema spCallSchema = spCallToMigrate.TargetStoredProcedure.ContainingSchema;
			if(_newCatalog.DBSchemas.ContainsKey(spCallSchema.SchemaOwner))
			{
				IDBSchema newSchema = (IDBSchema)_newCatalog.DBSchemas[spCallSchema.SchemaOwner];
				IDBStoredProcedure newProc = null;
				if(!newSchema.StoredProcedures.ContainsKey(spCallToMigrate.TargetStoredProcedure.StoredProcedureName))
				{
					for(int i = 0; i < newSchema.StoredProcedures.Count; i++)
					{
						if(((IDBStoredProcedure)newSchema.StoredProcedures.GetByIndex(i)).StoredProcedureName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == spCallToMigrate.TargetStoredProcedure.StoredProcedureName.ToLower(System.Globalization.CultureInfo.InvariantCulture))
						{
							newProc = (IDBStoredProcedure)newSchema.StoredProcedures.GetByIndex(i);
							spcallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("SP Call re-mapped to proc '{0}'.", newProc.StoredProcedureName), LogNodeType.ChangeDescription));
							break;
						}
					}
					if(newProc == null)
					{
						// proc wasn't found, not even under another name.
						spcallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("SP Call's target procedure '{0}' is not found.", spCallToMigrate.TargetStoredProcedure.StoredProcedureName), LogNodeType.ChangeDescription));
						procsToRemove.Add(spCallToMigrate);
						return spcallLogNode;
					}
				}
				else
				{
					newProc = (IDBStoredProcedure)newSchema.StoredProcedures[spCallToMigrate.TargetStoredProcedure.StoredProcedureName];
				}

				// now test if the proc doesn't return resultsets, otherwise it's an invalid action procedure.
				if(newProc.AmountResultsets > 0)
				{
					spcallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("SP Call now returns a resultset and will be removed from the action procedures list.", LogNodeType.ChangeDescription));
					procsToRemove.Add(spCallToMigrate);
					return spcallLogNode;
				}

				// The parameter count is compared while TargetStoredProcedure is still the old
				// procedure.
				if(spCallToMigrate.TargetStoredProcedure.Parameters.Count != newProc.Parameters.Count)
				{
					// changed.
					spcallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("SP Call now has a different amount of parameters.", LogNodeType.ChangeDescription));
				}

				spCallToMigrate.TargetStoredProcedure = newProc;

				// migrate parameter list.
				LogNode paramLogNode = MigrateSPCallParameters(spCallToMigrate);
				foreach(DictionaryEntry entry in paramLogNode.Nodes)
				{
					spcallLogNode.Nodes.Add(entry.Key, entry.Value);
				}
			}
			else
			{
				// schema doesn't exist (anymore). remove spcall.
				spcallLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Target schema '{0}' is missing.", spCallSchema.SchemaOwner), LogNodeType.ActionDescription));
				procsToRemove.Add(spCallToMigrate);
				return spcallLogNode;
			}
			return spcallLogNode;
		}
		

		/// <summary>
		/// Checks if an entity's PK has been changed. Does this using the new target given.
		/// </summary>
		/// <param name="entity">entity to check</param>
		/// <param name="newTarget">new target to use for entity</param>
		/// <returns>LogNode with nodes which present information on the PK changed process action item</returns>
		private LogNode CheckPrimaryKeyChanges(EntityDefinition entity, IEntityMapTargetElement newTarget)
		{
			LogNode pkChangeNode = new LogNode("PK Changes Checks", LogNodeType.ActionDescription);
			// PK definitions the same?
			bool pkUnchanged = (entity.Target.PrimaryKeyFields.Count == newTarget.PrimaryKeyFields.Count);
			if(pkUnchanged)
			{
				for(int i = 0; (i < entity.Target.PrimaryKeyFields.Count) && (pkUnchanged != false); i++)
				{
					IDBTableField oldField = (IDBTableField)entity.Target.PrimaryKeyFields.GetByIndex(i);
					IDBTableField newField = (IDBTableField)newTarget.PrimaryKeyFields.GetByIndex(i);
					pkUnchanged &= oldField.FieldName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == 
									newField.FieldName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
					pkUnchanged &= oldField.TypeDefinition.DBType == newField.TypeDefinition.DBType;
				}
			}
			if(!pkUnchanged)
			{
				pkChangeNode.Nodes.Add(Guid.NewGuid(), new LogNode("The primary key fields changed.", LogNodeType.ChangeDescription));
			}
			return pkChangeNode;
		}

		
		/// <summary>
		/// Checks if entity's mapping target's unique constraints have changed since the last time we've seen the entity, prior to
		/// the refresh process.
		/// </summary>
		/// <param name="entity">entity to check</param>
		/// <param name="newTarget">new target to use for entity</param>
		/// <returns>LogNode with nodes which present information on the process action item</returns>
		private LogNode CheckUniqueConstraintChanges(EntityDefinition entity, IEntityMapTargetElement newTarget)
		{
			// Unique Constraints the same?
			LogNode ucNode = new LogNode("UC Changes Checks", LogNodeType.ActionDescription);
			bool ucUnchanged = (entity.Target.UniqueConstraints.Count == newTarget.UniqueConstraints.Count);
			if(ucUnchanged)
			{
				for(int i = 0; (i < entity.Target.UniqueConstraints.Count) && (ucUnchanged != false); i++)
				{
					IDBUniqueConstraint oldUc = (IDBUniqueConstraint)entity.Target.UniqueConstraints.GetByIndex(i);
					IDBUniqueConstraint newUc = (IDBUniqueConstraint)newTarget.UniqueConstraints.GetByIndex(i);
					ucUnchanged &= oldUc.Fields.Count == newUc.Fields.Count;
					if(ucUnchanged)
					{
						for(int j = 0; j < oldUc.Fields.Count; j++)
						{
							IDBTableField oldField = (IDBTableField)oldUc.Fields[j];
							IDBTableField newField = (IDBTableField)newUc.Fields[j];

							ucUnchanged &= oldField.FieldName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == 
								newField.FieldName.ToLower(System.Globalization.CultureInfo.InvariantCulture);
						}
					}
				}
			}
			if(!ucUnchanged)
			{
				ucNode.Nodes.Add(Guid.NewGuid(), new LogNode(
					string.Format("One or more unique constraints in the target {0} '{1}.{2}' changed/added/removed.", 
						entity.Target.ElementType.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture),
						entity.Target.ContainingSchema.SchemaOwner,
						entity.Target.Name),
						LogNodeType.ChangeDescription));
			}
			return ucNode;
		}


		/// <summary>
		/// Updates the custom properties present in the given destination collection object with the values stored in the 
		/// source collection object. Only custom properties already present in the destination are updated.
		/// </summary>
		/// <param name="parentName">name of parent node, used for log flattening</param>
		/// <param name="destination">destination collection item</param>
		/// <param name="source">source collection item</param>
		/// <param name="parentLogNode">parent lognode, used for notification purposes</param>
		/// <returns>true if a custom property was changed</returns>
		private bool UpdateCustomProperties(string parentName, CustomProperties destination, Hashtable source, LogNode parentLogNode)
		{
			bool hasChanged = false;
			foreach(DictionaryEntry entry in source)
			{
				if(destination.ContainsKey(entry.Key))
				{
					parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Custom property '{0}' of '{1}' updated with new value from mapped element.", entry.Key.ToString(), parentName), LogNodeType.ChangeDescription));
					destination[entry.Key] = entry.Value;
					hasChanged = true;
				}
			}
			return hasChanged;
		}

		/// <summary>
		/// Returns the log generated during the refresh process
		/// </summary>
		public LogNode ActivityLog
		{
			get { return _activityLog; }
		}
	}
}
