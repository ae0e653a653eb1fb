using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Synchronization
{
	/// <summary>
	/// Class which performs the actual work of synchronizing a set of enitity mappings and their mapped relational model elements with the entity's model definition
	/// </summary>
	public class SyncWithModelTask : SyncTaskBase
	{
		#region Class Member Declarations
		private List<EntityMapping> _mappingsToProcess;
		private List<string> _driverIDs;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public SyncWithModelTask(List<string> driverIDs)
		{
			_driverIDs = driverIDs;
		}


		/// <summary>
		/// Hook for collecting the data to process. Should set the _mappingsToProcess with all entity mappings to be processed
		/// </summary>
		protected override void CollectDataToProcess()
		{
			// Only mappings whose tables sit in schemas marked as manually altered or model synced
			// are processed; other schemas are left untouched. The list is built once per run, so
			// the steps below all see the same mappings.
			_mappingsToProcess =
				GetAllMappingsWithTablesInSchemasWithSyncSource(new HashSet<SyncSourceType> {SyncSourceType.Mixed, SyncSourceType.Model})
					.ToList();
		}


		/// <summary>
		/// Returns the logical work to perform
		/// </summary>
		/// <returns></returns>
		protected override List<Func<LogNode>> CollectWork()
		{
			// The steps run in this order. Entities and fields are auto-mapped first so newly
			// mapped fields take part in the later syncs. Names are synced before nullability,
			// types and ordinals. Metadata adjustment and the sync timestamp come last, after all
			// targets have been changed.
			return new List<Func<LogNode>>
			{
				() => AutoMapUnmappedEntities(),
				() => AutoMapUnmappedFields(),

				() => SyncNamesOfTablesAndFields(),
				() => SyncNullabilityOfFields(),
				() => SyncFieldTypesLengthPrecisionScale(), 
				() => SyncFieldOrdinals(),
				
				() => PerformMetaDataAdjustment(),
				() => SetDateTimeOnModelSyncedSchemas()
			};
		}

		/// <summary>
		/// This step adds nothing to the log; a null result is skipped by the base class.
		/// </summary>
		private LogNode SetDateTimeOnModelSyncedSchemas()
		{
			CurrentProject.SetDateTimeOnModelSyncedSchemas();
			return null;
		}

		

		private LogNode PerformMetaDataAdjustment()
		{
			return CurrentProject.PerformMetaDataAdjustment();
		}


		private LogNode AutoMapUnmappedFields()
		{
			return CurrentProject.AutoMapUnmappedEntityFieldsToTargets(null);
		}


		private LogNode AutoMapUnmappedEntities()
		{
			return CurrentProject.AutoMapUnmappedEntitiesToTargets(null);
		}

		/// <summary>
		/// Only entities with a custom field ordering and no inheritance hierarchy are handled.
		/// Ordinals become the model field index, e.g. a field at index 2 whose column has ordinal
		/// 5 gets ordinal 2.
		/// </summary>
		private LogNode SyncFieldOrdinals()
		{
			if(!CurrentProject.Properties.SyncCustomFieldOrderingWithTableFieldIndex)
			{
				// user turned off this option, don't do it.
				return null;
			}

			var returnLogNode = new LogNode("Results of Table Field Ordinal Synchronization", LogNodeType.HighLevelDescription);
			foreach(var mapping in _mappingsToProcess)
			{
				// update ordinal if mapping has a field ordering
				if(mapping.MappedEntity.Fields.HasFieldOrdering && mapping.MappedEntity.InheritanceType == InheritanceHierarchyType.None)
				{
					var logNodeForThisTable = new LogNode(string.Format("Field ordinal synchronization results of table '{0}'", mapping.MappedTarget.FullNameWithCatalog),
															LogNodeType.ResultDescription);
					// Mappings are visited in field-index order, so ordinals are written in
					// ascending order.
					foreach(var fieldMapping in mapping.FieldMappings.OrderBy(fm => fm.MappedFieldFieldIndex))
					{
						// Unmapped fields have no target column and are skipped.
						if(fieldMapping.MappedTarget == null)
						{
							continue;
						}
						if(fieldMapping.MappedFieldFieldIndex == fieldMapping.MappedTarget.OrdinalPosition)
						{
							// nothing to do
							continue;
						}
						// sync ordinal
						var mappedDBField = (DBTableField)fieldMapping.MappedTarget;
						mappedDBField.ForceOrdinalWrite(fieldMapping.MappedFieldFieldIndex);
						logNodeForThisTable.Nodes.Add(Guid.NewGuid(), new LogNode($"Ordinal of field '{mappedDBField.FieldName}' has been synced with field index of element '{fieldMapping.MappedFieldName}'",
																					LogNodeType.ResultDescription));
					}
					if(logNodeForThisTable.Nodes.Count > 0)
					{
						returnLogNode.Nodes.Add(Guid.NewGuid(), logNodeForThisTable);
					}
				}
			}
			if(returnLogNode.Nodes.Count <= 0)
			{
				returnLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("No table fields required synchronization", LogNodeType.ResultDescription));
			}
			return returnLogNode;
		}


		/// <summary>
		/// Fields with a type converter are left alone. A field is logged only when it needed
		/// syncing before and no longer needs it afterwards; if syncing did not resolve the
		/// mismatch, nothing is logged.
		/// </summary>
		private LogNode SyncFieldTypesLengthPrecisionScale()
		{
			if(!CurrentProject.Properties.ReflectTypeOfElementFieldInTargetField)
			{
				// user turned off this option, don't do it.
				return null;
			}

			var returnLogNode = new LogNode("Results of Table Field Type Synchronization", LogNodeType.HighLevelDescription);
			foreach(var mapping in _mappingsToProcess)
			{
				var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(mapping.DriverID, false);
				var logNodeForThisTable = new LogNode(string.Format("Field type synchronization results of table '{0}'", mapping.MappedTarget.FullNameWithCatalog),
														LogNodeType.ResultDescription);
				foreach(var fieldMap in mapping.FieldMappings)
				{
					// if a converter is in place, no type sync should be performed.
					if(fieldMap.TypeConverterToUse != null)
					{
						continue;
					}

					if(!fieldMap.CheckIfThisInstanceRequiresTypeConverter() && !fieldMap.CheckIfThisInstanceRequiresLengthPrecisionScaleSyncing())
					{
						continue;
					}

					var mappedDBField = (DBTableField)fieldMap.MappedTarget;
					fieldMap.SyncTargetFieldWithModelField(driver);
					// The second check runs after the sync, so a field that still mismatches is
					// not reported as synced.
					if(fieldMap.CheckIfThisInstanceRequiresTypeConverter() || fieldMap.CheckIfThisInstanceRequiresLengthPrecisionScaleSyncing())
					{
						continue;
					}

					logNodeForThisTable.Nodes.Add(Guid.NewGuid(), 
													new LogNode(string.Format("Type / length / precision / scale of field '{0}' has been synced with type / length / precision / scale of element '{1}'", 
																			mappedDBField.FieldName, fieldMap.MappedFieldName),
																			LogNodeType.ResultDescription));
				}
				if(logNodeForThisTable.Nodes.Count > 0)
				{
					returnLogNode.Nodes.Add(Guid.NewGuid(), logNodeForThisTable);
				}
			}
			if(returnLogNode.Nodes.Count <= 0)
			{
				returnLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("No table fields required synchronization", LogNodeType.ResultDescription));
			}
			return returnLogNode;
		}


		/// <summary>
		/// For sub-types in a target-per-entity-hierarchy, every table field is skipped entirely.
		/// </summary>
		private LogNode SyncNullabilityOfFields()
		{
			if(!CurrentProject.Properties.ReflectNullabilityOfElementFieldInTargetField)
			{
				// user turned off this option, don't do it.
				return null;
			}

			var returnLogNode = new LogNode("Results of Table Field Nullability Synchronization", LogNodeType.HighLevelDescription);
			foreach(var mapping in _mappingsToProcess)
			{
				// skip target per entity hierarchy sub-entities entirely.
				if(mapping.MappedEntity.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy &&
					mapping.MappedEntity.IsSubType)
				{
					continue;
				}
				
				var logNodeForThisTable = new LogNode(string.Format("Nullability synchronization results of table '{0}'", mapping.MappedTarget.FullNameWithCatalog),
														LogNodeType.HighLevelDescription);
				foreach(var fieldMap in mapping.FieldMappings)
				{
					var mappedDBField = (DBTableField)fieldMap.MappedTarget;
					if(mappedDBField == null)
					{
						continue;
					}
					
					// The change is logged only when the value differs, but the assignment below
					// always runs.
					if(fieldMap.MappedFieldInstance.IsOptional != mappedDBField.IsNullable)
					{
						logNodeForThisTable.Nodes.Add(Guid.NewGuid(), 
														new LogNode(string.Format("Nullability of field '{0}' is now set to '{1}' after synchronization with element '{2}'", 
																						mappedDBField.FieldName, fieldMap.MappedFieldInstance.IsOptional, fieldMap.MappedFieldName),
																					LogNodeType.ResultDescription));
					}
					mappedDBField.IsNullable = fieldMap.MappedFieldInstance.IsOptional;
				}
				if(logNodeForThisTable.Nodes.Count > 0)
				{
					returnLogNode.Nodes.Add(Guid.NewGuid(), logNodeForThisTable);
				}
			}
			if(returnLogNode.Nodes.Count <= 0)
			{
				returnLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("No table fields required synchronization", LogNodeType.ResultDescription));
			}
			return returnLogNode;
		}


		/// <summary>
		/// The table is renamed before its fields. Generated names follow the driver's case
		/// sensitivity and name length limit.
		/// </summary>
		private LogNode SyncNamesOfTablesAndFields()
		{
			if(!CurrentProject.Properties.SyncRelationalModelDataElementNameWithModelElementName)
			{
				// user turned off this option, don't do it.
				return null;
			}
			
			var returnLogNode = new LogNode("Results of Table Name and Table Field Name Synchronization", LogNodeType.HighLevelDescription);
			foreach(var mapping in _mappingsToProcess)
			{
				var dbDriverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(mapping.DriverID);
				var elementName = ApplicationUtils.CreateMetaDataElementName(mapping.MappedEntity.Name, CurrentProject.Properties, 
																			dbDriverConfig.CaseSensitiveElementNames, dbDriverConfig.NameLengthLimit);
				// first sync table name, then the field names. table name sync will remove the dbtable from the target memory otherwise
				var logNodeForThisTable = new LogNode(string.Format("Name synchronization results of table '{0}'", mapping.MappedTarget.FullNameWithCatalog),
															LogNodeType.ResultDescription);
				if(mapping.MappedTarget.Name != elementName)
				{
					logNodeForThisTable.Nodes.Add(Guid.NewGuid(), 
													new LogNode(string.Format("Table has been renamed to '{0}' after synchronization with element '{1}'", 
																				elementName, mapping.MappedEntity.FullName),
																				LogNodeType.ResultDescription));
				}
				((DBTable)mapping.MappedTarget).Name = elementName;

				// This holds the names already given in this table, so two fields that yield the
				// same name get distinct names. The list is reset for each table.
				var namesToSkip = new List<string>();
				foreach(var fieldMap in mapping.FieldMappings)
				{
					elementName = ApplicationUtils.CreateMetaDataElementName(fieldMap.MappedFieldName, CurrentProject.Properties, 
																			dbDriverConfig.CaseSensitiveElementNames, dbDriverConfig.NameLengthLimit);
					var mappedDBField = (DBTableField)fieldMap.MappedTarget;
					if(mappedDBField == null)
					{
						continue;
					}
					// sanity check: 4-6-2012: there can be two fields with the same name in the target, which causes problems if the target fields are synced with the model names:
					// so test the name of the target with a simple unique name check, so no name collisions occur.
					elementName = CoreUtils.MakeUniqueName(namesToSkip, elementName, true);
					if(mappedDBField.FieldName != elementName)
					{
						var oldName = mappedDBField.FieldName;
						mappedDBField.FieldName = elementName;
						logNodeForThisTable.Nodes.Add(Guid.NewGuid(), 
														new LogNode(string.Format("Field '{0}' has been renamed to '{1}' after synchronization with element '{2}'", 
																					oldName, elementName, fieldMap.MappedFieldName),
																					LogNodeType.ResultDescription));
					}
					// The final name is recorded even when it was unchanged, so later fields
					// cannot collide with it.
					namesToSkip.Add(elementName);
				}

				if(logNodeForThisTable.Nodes.Count > 0)
				{
					returnLogNode.Nodes.Add(Guid.NewGuid(), logNodeForThisTable);
				}
			}
			if(returnLogNode.Nodes.Count <= 0)
			{
				returnLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("No element names required synchronization", LogNodeType.ResultDescription));
			}
			return returnLogNode;
		}


		/// <summary>
		/// This builds a comma-separated list of the short names of the configured drivers, e.g.
		/// "A, B".
		/// </summary>
		private string GetInvolvedElementDescription()
		{
			return string.Join(", ", this._driverIDs.Select(driverID =>
															CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID)).Select(config =>
																																		config.ShortName).ToList());
		}



		#region Class Property Declarations
		/// <summary>
		/// Gets the result description before the actual results are added. can be empty or null, in which case a default description will be created.
		/// </summary>
		protected override string TaskResultDescription
		{
			get 
			{
				return "Results of synchronization of relational model elements with model elements";
			}
		}
	
		/// <summary>
		/// Returns a description of this task, e.g. 'Refetch entity signatures'
		/// </summary>
		public override string TypeDescription
		{
			get { return "Sync with the model"; }
		}

		/// <summary>
		/// Returns a description of what this task takes as source, e.g. "Project defintion" 
		/// </summary>
		public override string SourceDescription
		{
			get { return "Entity Model"; }
		}

		/// <summary>
		/// Returns a description of the involved elements, e.g. 'entityname'
		/// </summary>
		public override string InvolvedElementsDescription
		{
			get { return GetInvolvedElementDescription(); }
		}
		#endregion
	}
}
