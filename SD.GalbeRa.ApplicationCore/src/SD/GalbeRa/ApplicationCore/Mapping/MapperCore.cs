using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
// ReSharper disable SwitchStatementMissingSomeCases

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Class which contains core mapping generation / auto mapping classes
	/// </summary>
	public static class MapperCore
	{
		/// <summary>
		/// Tries to create a new target field on the target table or view with the right name and type for the mapping specified.
		/// </summary>
		/// <param name="mapping">The mapping which will be used as the field metadata for the target field.</param>
		/// <param name="containingProject">The currently loaded project</param>
		/// <returns>true if a new target field is created and applied on the field mapping, false otherwise.</returns>
		public static bool AutoMapFieldToNewTargetField(FieldMapping mapping, Project containingProject)
		{
			if(mapping == null || mapping.MappedFieldInstance==null)
			{
				return false;
			}
			var containingMapping = mapping.ContainingMapping;
			if((containingMapping == null) || (containingMapping.MappedTarget==null) ||
				(containingMapping.MappedTarget.ElementType != ProjectElementMapTargetElementType.Table) ||
				(containingMapping.FieldMappings.Count <= 0))
			{
				return false;
			}
			var driverToUse = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(containingMapping.DriverID);
			// Without a cached driver no target field can be created.
			if(driverToUse == null)
			{
				// no driver so just exit.
				return false;
			}
			LogNode logNode;
			// If the mapped target isn't a DBTable, the cast gives null and no field is created,
			// so the method returns false.
			var target = CreateNewTargetFieldFromFieldMapping(driverToUse, containingMapping.MappedTarget as DBTable, mapping, containingProject, out logNode);
			if(target != null)
			{
				mapping.MappedTarget = target;
			}
			return target != null;
		}


		/// <summary>
		/// Creates new target fields for all field mappings in the mapping where the mappedtarget isn't set, if the target is a table.
		/// </summary>
		/// <param name="mapping">Mapping to auto-create new target fields for</param>
		/// <param name="containingProject">Project.</param>
		public static List<LogNode> AutoMapUnmappedFieldsToNewFieldsInMapping(GroupableModelElementMapping mapping, Project containingProject)
		{
			if(mapping == null || mapping.MappedTarget==null ||
				(mapping.MappedTarget.ElementType != ProjectElementMapTargetElementType.Table)||
				(mapping.FieldMappings.Count <= 0))
			{
				return null;
			}
			var driverToUse = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(mapping.DriverID);
			if(driverToUse == null)
			{
				return null;
			}

			// different approach: make list of target table and create fieldmapping->target field automappings dictionary. Update the UI after that.
			var returnValue = new List<LogNode>();
			List<LogNode> resultNodes;
			// The new columns are created first, then assigned to the field mappings, and only
			// then are sequences set. Sequence assignment reads the field mappings' targets, for
			// example IsIdentity, so this order matters.
			var mappings = CreateNewTargetFieldsFromMapping(mapping, mapping.MappedTarget, driverToUse, containingProject, out resultNodes);
			returnValue.AddRange(resultNodes);

			resultNodes = SetTargetsInFieldMappings(mapping, containingProject, mappings);
			if(resultNodes != null)
			{
				returnValue.AddRange(resultNodes);
			}

			var logNode = AutoSetSequencesIfNecessary(mapping, containingProject);
			if(logNode != null)
			{
				returnValue.Add(logNode);
			}

			// An empty log list is reported as null, the same as the early exits, so callers have
			// to check for null.
			if(!returnValue.Any())
			{
				return null;
			}
			return returnValue;
		}


		/// <summary>
		/// Auto map unmapped fields in the mapping to existing (already present) target elements in the target
		/// </summary>
		/// <param name="mapping">target of target fields to map unmapped fields to target fields</param>		
		/// <param name="parentLogNode">The parent log node, used for reporting. May be null</param>
		public static void AutoMapUnmappedFieldsToExistingFieldsInMapping(GroupableModelElementMapping mapping, LogNode parentLogNode = null)
		{
			if(mapping==null || mapping.MappedTarget==null)
			{
				return;
			}

			// The final argument is false, so only field mappings that have no target yet are
			// matched. Existing mappings are kept as they are.
			var fieldMappingToTargetFieldPairs = DetermineTargetFieldsFromExistingTarget(mapping, mapping.MappedTarget, mapping.MappedElement.ContainingProject, false);
			var childLogNodes = SetTargetsInFieldMappings(mapping, mapping.MappedElement.ContainingProject, fieldMappingToTargetFieldPairs);
			if(parentLogNode != null && childLogNodes != null)
			{
				foreach(var node in childLogNodes)
				{
					parentLogNode.Nodes.Add(Guid.NewGuid(), node);
				}
			}
		}

		/// <summary>
		/// Creates and sets a new groupable model element mapping target on the mapping specified.
		/// </summary>
		/// <param name="mapping">mapping to set new target on</param>
		/// <param name="catalogName">Catalog name for the new target</param>
		/// <param name="schemaName">Schema owner for the new target</param>
		/// <param name="tableName">Name of the table to create as a new target</param>
		/// <param name="parentLogNode">The parent log node, used for reporting. May be null</param>
		/// <param name="containingProject">The project.</param>
		public static void CreateAndSetNewGroupableModelElementMappingTarget(GroupableModelElementMapping mapping, string catalogName, string schemaName, string tableName, LogNode parentLogNode, Project containingProject)
		{
			// first try to create/look up available DBTable object in the meta data.
			var containingTable = containingProject.MetaData.GetOrCreateTable(mapping.DriverID, catalogName, schemaName, tableName);
			// A null table means the metadata refused to create one. In that case nothing is
			// changed on the mapping.
			if(containingTable == null)
			{
				// no table created due to the sync source set on the schema. Bail out of this method.
				if(parentLogNode!=null)
				{
					parentLogNode.Nodes.Add(Guid.NewGuid(),
											new LogNode("No table could be created because the sync source of the schema or catalog is set to Database.", LogNodeType.Error));
				}
				return;
			}

			// ok, table found or created. Has fields already?
			var driverToUse = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(mapping.DriverID);
			// This overload passes a driver, so an empty table gets columns generated from the
			// field mappings.
			SetExistingTargetOnGroupableModelElementMapping(mapping, containingTable, containingProject, driverToUse);
			if(parentLogNode != null)
			{
				parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode("Entity is now mapped onto new element '{0}.{1}.{2}'".AsFormatted(containingTable.ContainingSchema.ParentCatalog.CatalogName, containingTable.ContainingSchema.SchemaOwner, tableName), LogNodeType.Information));
			}
			var sequenceReport = AutoSetSequencesIfNecessary(mapping, containingProject);
			if(sequenceReport != null && parentLogNode != null)
			{
				parentLogNode.Nodes.Add(Guid.NewGuid(), sequenceReport);
			}
		}


		/// <summary>
		/// Sets a target for the target element specified on the mapping.
		/// </summary>
		/// <param name="mapping">mapping to set target for</param>
		/// <param name="target">target to use for mapping.</param>
		/// <param name="containingProject">The project.</param>
		/// <remarks>Will also setup the field targets. If a chosen table has no fields, they will be created.</remarks>
		public static void SetExistingTargetOnGroupableModelElementMapping(GroupableModelElementMapping mapping, IProjectElementMapTargetElement target, Project containingProject)
		{
			SetExistingTargetOnGroupableModelElementMapping(mapping, target, containingProject, null);
		}


		/// <summary>
		/// Sets a target for the target element specified on the mapping.
		/// </summary>
		/// <param name="mapping">mapping to set target for.</param>
		/// <param name="target">target to use for mapping. Can be empty or null. </param>
		/// <param name="containingProject">The project containing the mapping.</param>
		/// <param name="driverToUse">Driver to use which belongs to the mapping (mapping.DriverID') if the target table has no fields. If no fields are present /
		/// and the driverToUse is not null, fields are created based on the field mappings in the mapping 'mapping'. If null, no fields are created.</param>
		public static void SetExistingTargetOnGroupableModelElementMapping(GroupableModelElementMapping mapping, IProjectElementMapTargetElement target, Project containingProject, DBDriverBase driverToUse)
		{
			if(target == null)
			{
				// A null target clears the mapping's target and leaves the field mappings
				// unchanged.
				mapping.MappedTarget = null;
				return;
			}

			Dictionary<FieldMapping, IProjectElementFieldMapTargetElement> mappings;
			// Fields are only generated when the table or view has no fields at all and a driver
			// is given. This must happen before target fields are determined, or there would be
			// nothing to match against. A target that already has fields is matched by name and
			// type instead, and remapping includes field mappings that already had a target.
			if(target.Fields.Count <= 0 && driverToUse != null && target.ElementType == ProjectElementMapTargetElementType.Table)
			{
				// create fields for the table. Do this before determining target fields!
				List<LogNode> logNodes;
				mappings = CreateNewTargetFieldsFromMapping(mapping, target, driverToUse, containingProject, out logNodes);
			}
			else
			{
				// determine target per mapping
				mappings = DetermineTargetFieldsFromExistingTarget(mapping, target, containingProject, true);
			}
			// MappedTarget is set before the field targets are assigned, because sequence handling
			// in SetTargetsInFieldMappings reads mapping.MappedTarget.
			mapping.MappedTarget = target;
			SetTargetsInFieldMappings(mapping, containingProject, mappings);
		}


		/// <summary>
		/// Sets a sequence on the mapping for field, if available and applicable.
		/// </summary>
		/// <param name="containingProject">The project containing the mapping.</param>
		/// <param name="mapping">mapping to set a target for</param>
		/// <returns>Log node with information on the sequence set, or null if no sequence was set.</returns>
		public static LogNode AutoSetSequencesIfNecessary(GroupableModelElementMapping mapping, Project containingProject)
		{
			// determine target pk most wanted field
			DBSequence newSequence = null;
			var entityMapping = mapping as EntityMapping;
			if(entityMapping == null || entityMapping.MappedTarget == null)
			{
				return null;
			}

			var representedEntity = entityMapping.MappedEntity;
			if(representedEntity == null)
			{
				return null;
			}

			// Only the first identifying field is looked at. The check further down also requires
			// that there is exactly one identifying field, so compound keys never get a sequence
			// here.
			var pkField = representedEntity.IdentifyingFields.FirstOrDefault() as FieldElement;
			var fieldMapping = entityMapping.GetFieldMappingOfField(pkField);
			LogNode logNode = null;
			if(fieldMapping != null && fieldMapping.SequenceToUse == null)
			{
				// only autoassign a sequence for a pk if the entity doesn't have a subtype parent. If it has a subtype parent, the inheriting field has
				// no mapping. If the field of this entity is the pk field, so it gets the sequence, it will be stored in the projection. Loading is done
				// on the projection, so no load problems, the entity is read-only, but why fix something that isn't wrong? 
				if(containingProject.Properties.AutoAssignSequencesToIntegerPks && (representedEntity.IdentifyingFields.Count() == 1) &&
				   (pkField != null) && !representedEntity.IsSubType && (pkField.FieldType != null) &&
				   !pkField.IsForeignKeyField)
				{
					// A sequence is assigned when the key field is an int, or when its mapped
					// column is an identity, whatever its type.
					if((pkField.FieldType.RepresentedType == typeof(int)) || ((fieldMapping.MappedTarget != null) && fieldMapping.MappedTarget.IsIdentity))
					{
						var driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(entityMapping.DriverID);
						// assign a sequence, use the name based on the field, if it's a pk field.
						var sequenceNameToLookup = ApplicationUtils.CreateSequenceName(pkField, containingProject.Properties, driverConfiguration.CaseSensitiveElementNames, driverConfiguration.NameLengthLimit);
						// lookup sequence in meta data
						if(!string.IsNullOrEmpty(sequenceNameToLookup))
						{
							newSequence = containingProject.MetaData.GetOrCreateSequenceIfNecessary(entityMapping.DriverID, entityMapping.MappedTarget.ContainingSchema.ParentCatalog.CatalogName,
								entityMapping.MappedTarget.ContainingSchema.SchemaOwner, sequenceNameToLookup,
								containingProject.Properties.PreferSystemSequencesOverSchemaSequencesIfApplicable);
						}
					}
				}
				if(newSequence != null)
				{
					fieldMapping.SequenceToUse = newSequence;
					logNode = new LogNode("Field '{0}' is now a sequenced field using sequence '{1}'".AsFormatted(pkField.Name, newSequence.FullName), LogNodeType.Information);
				}
			}
			return logNode;
		}


		/// <summary>
		/// Gets the underlying (table valued) function returnelement groupable model element and maps it on the
		/// resultset of the tvf call specified in the function mapping tvfMapping. If the return element is already mapped, it will return the
		/// existing mapping. Otherwise it will create a new mapping.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		/// <param name="tvfMapping">The tvf mapping to create a return element mapping for</param>
		/// <returns>Constructed or existing mapping for the return element, or null if the function mapping's element isn't a the call to a TVF.</returns>
		public static GroupableModelElementMapping MapReturnElement(Project currentProject, TvfCallMapping tvfMapping)
		{
			var tvfCall = tvfMapping.MappedElement as TvfCallDefinition;
			if(tvfCall == null)
			{
				return null;
			}

			var returnElement = tvfCall.ReturnElement;
			if(returnElement == null)
			{
				// no return element.
				return null;
			}

			DBStoredProcedureResultset resultset = null;
			var tableValuedFunction = tvfMapping.MappedTarget as DBTableValuedFunction;
			if(tableValuedFunction != null)
			{
				resultset = tableValuedFunction.Resultset;
			}
			var toReturn = currentProject.GetOrCreateGroupableModelElementMapping(returnElement, tvfMapping.DriverID, true);
			// When the mapped target isn't a table-valued function, the resultset stays null. The
			// returned mapping then has no target, and the automap call that follows returns
			// without doing anything.
			toReturn.MappedTarget = resultset;
			toReturn.IsAutoCreated = true;
			AutoMapUnmappedFieldsToExistingFieldsInMapping(toReturn);
			return toReturn;
		}


		/// <summary>
		/// Sets sequence for a field mapping if it's appropriate. If target is empty and mapping is pk and mapped with a system known sequence, it sets that sequence, if available.
		/// </summary>
		/// <param name="fieldMapping">The field mapping to consider</param>
		/// <param name="target">New target actor mapped to the target.</param>
		/// <param name="mapping">The mapping which is going to be used, used for sequence referencing</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="removeIfNotApplicable">Removes an already set system sequence if target is not identity.</param>
		/// <returns>Log node if a sequence is set, removed, or otherwise fiddled with.</returns>
		public static LogNode SetSequenceIfRequired(FieldMapping fieldMapping, IProjectElementFieldMapTargetElement target, EntityMapping mapping, Project containingProject, bool removeIfNotApplicable=false)
		{
			LogNode logNodeToReturn = null;
			var metaData = containingProject.MetaData.GetMetaDataForDriverID(mapping.DriverID);
			var driverToUse = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(mapping.MappedTarget.DriverID);
			// Foreign key fields never get a sequence here. Their values come from the related
			// entity.
			if((target != null) && (fieldMapping != null) && (fieldMapping.MappedFieldInstance != null) && (!fieldMapping.MappedFieldInstance.IsForeignKeyField))
			{
				var sequenceChanged = false;
				var sequenceRemoved = false;
				// first check if the mapped field is an identity field. If so, set the default system sequence if found, otherwise the first sequence will be used.
				// because the identity field isn't necessarily the identifying field, first check if the identity field
				// is identifying too. If not, don't add the sequence.
				DBSequence sequenceToUse = null;
				if(target.IsIdentity)
				{
					// for identities
					if(metaData != null)
					{
						if(target.DefaultSequence == null)
						{
							// find sequence based on field to have the sequence use. Field primary key ensures the identity field is always an easy target.
							if(metaData.SystemSequences.Count > 0)
							{
								// Use first one, or the sequence already mapped on the field mapping if it's there. 
								// As different sequences are supported in code, the field mapping can be mapped onto a 
								// DBSequence already, as set by a developer
								sequenceToUse = metaData.SystemSequences.FirstOrDefault(ss => ss.Equals(fieldMapping.SequenceToUse)) ?? metaData.SystemSequences.FirstOrDefault();
								sequenceChanged = true;
							}
						}
						else
						{
							sequenceToUse = target.DefaultSequence;
							sequenceChanged = true;
						}
					}
				}
				else
				{
					// No identity, not sure if this mapping has a need for a sequence. Check if sequence assignment is possible: field must be 
					// primary key of type short, int, long (not bytes, so no guid). 
					if((fieldMapping.MappedTarget != null) && fieldMapping.MappedTarget.IsPrimaryKey && 
					   (fieldMapping.MappedFieldInstance.FieldType != null) && fieldMapping.MappedFieldInstance.FieldType.RepresentedType.CheckIfTypeIsNumericType())
					{
						if(fieldMapping.SequenceToUse == null)
						{
							var driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(mapping.DriverID);
							if(driverToUse == null || driverConfiguration == null)
							{
								// This returns early without a log node when the driver or its
								// configuration isn't cached.
								return null;
							}
							// try to use driver-provided sequence names for the mapping. Lookup the sequence in the databasemetadata
							// use the sequence name match format to determine the name to look up.
							if(driverToUse.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsSequences))
							{
								var composedSequenceName = "{0}:{1}".FormatString(mapping.MappedTarget.ContainingSchema.FullNameForXmlWithCatalog, 
									ApplicationUtils.CreateSequenceMatchingName(fieldMapping.MappedTarget, containingProject.Properties, driverConfiguration.CaseSensitiveElementNames, driverConfiguration.NameLengthLimit));
								sequenceToUse = metaData.FindSequence(composedSequenceName);
								sequenceChanged = true;
							}
						}
						else
						{
							if((removeIfNotApplicable) && (driverToUse != null))
							{
								// only no identity if the target isn't identity, the mapping 
								// is for a table or view, and the sequence is known on the driver.
								if((mapping.MappedTarget?.ElementType == ProjectElementMapTargetElementType.Table) && !target.IsIdentity && driverToUse.GetAllSystemSequences().Contains(fieldMapping.SequenceToUse))
								{
									sequenceRemoved = true;
									// The message must be built before SequenceToUse is cleared,
									// because the message reads its name.
									sequenceChanged = false;
								}
							}
						}
					}
				}
				if(sequenceChanged)
				{
					logNodeToReturn = new LogNode("Mapping for field '{0}' now uses as sequence '{1}'".FormatString(fieldMapping.MappedFieldName, (sequenceToUse == null) ? "<none>" : sequenceToUse.FullNameWithCatalog), LogNodeType.Information);
					fieldMapping.SequenceToUse = sequenceToUse;
				}
				else
				{
					if(sequenceRemoved)
					{
						logNodeToReturn = new LogNode("The System sequence '{0}' on the mapping for field '{1}' has been removed, as the mapped target field '{2}' isn't an identity field.".AsFormatted(fieldMapping.SequenceToUse.FullName, fieldMapping.MappedFieldName, target.FullName), LogNodeType.Warning);
						fieldMapping.SequenceToUse = null;
					}
				}
			}
			return logNodeToReturn;
		}

		#region Class Private Methods

		/// <summary>
		/// Creates a new table field in the table specified, ensuring the data is valid for a table field.
		/// </summary>
		/// <param name="driverToUse">Driver object to generate the field into the target table for</param>
		/// <param name="targetAsTable">mapping target to mapping field into</param>
		/// <param name="fieldMapping">The field mapping for which a new target has to be created.</param>
		/// <param name="containingProject">The project containing the mapping of which the field mapping is part of.</param>
		/// <param name="resultNode">The result node.</param>
		/// <returns>The created field or null if no field was created</returns>
		private static IProjectElementFieldMapTargetElement CreateNewTargetFieldFromFieldMapping(DBDriverBase driverToUse, DBTable targetAsTable, FieldMapping fieldMapping, Project containingProject, out LogNode resultNode)
		{
			resultNode = null;
			if((targetAsTable == null) || (fieldMapping.MappedFieldInstance.FieldType == null))
			{
				return null;
			}

			// do not filter types, as this might not be a type conversion but a LLBL-specific type. This is 
			// handled by the target table/view when creating the target field (as the conversion here is placed
			// into the target field's meta-data)
			var driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverToUse.DBDriverID);
			// The column name is derived from the field name, using the driver's case sensitivity
			// and name length limit. Those limits can shorten or re-case the name compared to the
			// field.
			var name = ApplicationUtils.CreateMetaDataElementName(fieldMapping.MappedFieldNameForTargetFieldName, containingProject.Properties, driverConfiguration.CaseSensitiveElementNames, driverConfiguration.NameLengthLimit);
			var type = fieldMapping.MappedFieldInstance.FieldType.RepresentedType;
			var maxLength = fieldMapping.MappedFieldInstance.MaxLength;
			var precision = fieldMapping.MappedFieldInstance.Precision;
			var scale = fieldMapping.MappedFieldInstance.Scale;
			var dbType = -1;

			// Because enums can rarely be stored in db-engines, get the underlying type of the enum, which is an integral type, which 
			// can in every db-engine be stored. The framework will automatically do the conversion when needed.
			if(type.IsEnum)
			{
				// An enum is stored as its underlying integral type. An int-backed enum, for
				// example, yields an int column, and no type conversion lookup is done for enums.
				type = Enum.GetUnderlyingType(type);
			}
			else
			{
				// If a type conversion is required, it depends on user settings what will happen. If the project is setup to automatically assign
				// a type conversion to a field mapping if needed, a new field will already be of the type required for the conversion. 
				if(containingProject.Properties.AutoAssignTypeConverterToFieldMapping)
				{
                    // Check for available type conversion for main data-element's datatype. If one is found, use that. Otherwise use the underlying type of the main type.
                    // Do not check for any TC in fields/mapping etc. as a new field is created, so there are no fields/mappings at all. 
                    // TC can't be specified until the field is being mapped, in Auto*Mapping routines.
                    var matchingTypeConversion = containingProject.FindMatchingTypeConversion(type, null, driverToUse.DBDriverID);
					if(matchingTypeConversion != null)
					{
						// The new column takes the conversion's DB-side .NET type, plus any
						// length, precision, scale or DB type filters the conversion has set.
						// Filters that aren't set keep the values from the field.
						type = matchingTypeConversion.DbDotNetType;
						if(matchingTypeConversion.FilterLengthSet)
						{
							maxLength = matchingTypeConversion.FilterLength;
						}
						if(matchingTypeConversion.FilterPrecisionSet)
						{
							precision = matchingTypeConversion.FilterPrecision;
						}
						if(matchingTypeConversion.FilterScaleSet)
						{
							scale = matchingTypeConversion.FilterScale;
						}
						if(matchingTypeConversion.FilterDbTypeSet)
						{
							dbType = matchingTypeConversion.FilterDbType;
						}
					}
				}
			}

			// We need to determine if the field mapping is part of an subtype in a TPH, in that case
			// the target which will be created should be nullable. We do so by looking up the containing entity and
			// examine the entity and if it's part of a TPH hierarchy, it's pretty safe to assume the field which has to be added
			// is a field used for a sibling entity.
			var isOptional = fieldMapping.MappedFieldWrapper.IsOptional;
			var containingMapping = fieldMapping.ContainingMapping;
			if(containingMapping != null)
			{
				var mappedEntity = containingMapping.MappedElement as EntityDefinition;
				// A subtype in a target-per-entity-hierarchy shares its table with sibling types.
				// Rows of those siblings carry no value for this field, so the new column must be
				// nullable even when the field itself is required.
				if((mappedEntity != null) && mappedEntity.IsSubType && (mappedEntity.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy))
				{
					isOptional = true;
				}
			}

			// a TS might have a defaults for the syncdriver, which we'll first try to obtain. If the fields has a dbtype set, don't use the defaults,
			// otherwise use the defaults if available.
			var typeShortcut = fieldMapping.MappedFieldInstance.FieldType as TypeShortcut;
			if(typeShortcut != null)
			{
				var defaults = typeShortcut.GetDefaultsForDriverID(driverToUse.DBDriverID);
				// A preferred DB type from the type shortcut is only used when no type
				// conversion has set one. If neither has set a
				// value, dbType keeps the shortcut's value, which may still be negative.
				if(dbType < 0)
				{
					dbType = defaults.PreferredDbType;
				}
			}

			return targetAsTable.CreateNewField(driverToUse, name, type, maxLength, precision, scale, isOptional, fieldMapping.MappedFieldWrapper.IsPartOfIdentifyingFields, dbType, out resultNode);
		}

		
		/// <summary>
		/// Creates new target fields for the mapping and target specified. Only creates fields for field mappings which have an actual type specified. When a driver supports
		/// system sequences and the mapping field target is int/long/short and primary key, a suitable sequence for the field is assigned, if found in the meta data. If not,
		/// the mapping has to be adjusted by the user manually.
		/// </summary>
		/// <param name="mapping">Mapping with the field mappings containing the meta data for the new target fields</param>
		/// <param name="target">Target to have the new fields added to</param>
		/// <param name="driverToUse">Driver object for creating new fields</param>
		/// <param name="containingProject">Project containing the mapping.</param>
		/// <param name="resultNodes">result log nodes, log information about what was done to the targets.</param>
		/// <returns>Dictionary with field mappings mapped to new target field created for that field mapping</returns>
		private static Dictionary<FieldMapping, IProjectElementFieldMapTargetElement> CreateNewTargetFieldsFromMapping(GroupableModelElementMapping mapping, IProjectElementMapTargetElement target, DBDriverBase driverToUse, Project containingProject, out List<LogNode> resultNodes)
		{
			resultNodes = new List<LogNode>();
			var toReturn = new Dictionary<FieldMapping, IProjectElementFieldMapTargetElement>();
			if((target == null) || (mapping.FieldMappings.Count <= 0) || (target.ElementType != ProjectElementMapTargetElementType.Table) || (driverToUse == null))
			{
				return toReturn;
			}

			var targetAsTable = target as DBTable;
			if(targetAsTable == null)
			{
				return toReturn;
			}
			// Fields are created in field index order, with ties broken by name. This keeps the
			// column order of the created table in step with the entity's field order.
			foreach(var field in (mapping.FieldMappings.OrderBy(fm=>fm.MappedFieldFieldIndex).ThenBy(fm=> fm.MappedFieldNameForTargetFieldName, ApplicationUtils.GetNameOrderingComparer())))
			{
				// Field mappings that already have a target, or whose field has no type, are
				// skipped. The returned dictionary therefore only holds newly created columns.
				if((field.MappedTarget == null) && (field.MappedFieldInstance.FieldType != null))
				{
					// Determine target field name for the mapped field.
					LogNode resultNode;
					var targetTableField = CreateNewTargetFieldFromFieldMapping(driverToUse, targetAsTable, field, containingProject, out resultNode);
					if(resultNode != null)
					{
						resultNodes.Add(resultNode);
					}
					if(targetTableField != null)
					{
						toReturn.Add(field, targetTableField);
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Determines the target fields of the target specified for the field mappings of the mapping specified, not the target columns already mapped are checked if
		/// the second argument is set to false. If set to true, the field mapping is checked against the target regardless if it has already a target map set or not.
		/// </summary>
		/// <param name="mapping">mapping containing the field mappings to map to target fields of the target.</param>
		/// <param name="target">container with target fields to map onto.</param>
		/// <param name="containingProject">The project containing the mapping</param>
		/// <param name="mapAlreadyMappedFields">if true, all fieldnames are checked, which can be mapped to a target field. If false, only those field mappings
		/// without an active target map are checked</param>
		/// <returns>Dictionary with field mapping -> target field instance pairs to use.</returns>
		private static Dictionary<FieldMapping, IProjectElementFieldMapTargetElement> DetermineTargetFieldsFromExistingTarget(GroupableModelElementMapping mapping, IProjectElementMapTargetElement target, Project containingProject, bool mapAlreadyMappedFields)
		{
			// The idea is that we first perform a matching on exact names and types, and at last on type 
			// but not on name, using the remaining target fields.
			var toReturn = new Dictionary<FieldMapping, IProjectElementFieldMapTargetElement>();
			if(target == null)
			{
				return toReturn;
			}

			var targetDictionaryByName = new MultiValueDictionary<string, IProjectElementFieldMapTargetElement>();
			// Use target fields which are mappable, e.g. no fields which are already mapped on a field mapping.
			var mappableTargetFields = containingProject.GetAllMappableTargetFields(mapping, target, true);
			foreach(var targetField in mappableTargetFields)
			{
				// Target column names go through the same strip, abbreviation, casing and
				// underscore rules used to derive entity field names, then are lowercased. A
				// column like "CUST_ID" can then be found under the lowercased name a field
				// derived from it would carry. Changing either normalisation without the other
				// breaks name matching.
				var cleanedFieldnameForEntityField = CoreUtils.MakeCLSCompliantName(CoreUtils.StripName(targetField.FieldName, containingProject.Properties.EntityFieldNameStripPattern), containingProject.Properties.Abbreviations, true, containingProject.Properties.MakeElementNamePascalCasing, containingProject.Properties.RemoveUnderscoresFromElementName);
				targetDictionaryByName.Add(cleanedFieldnameForEntityField.ToLowerInvariant(), targetField);
			}

			var unmappedFieldMappings = mapAlreadyMappedFields ? mapping.FieldMappings.ToList() : mapping.FieldMappings.Where(fm => fm.MappedTarget == null).ToList();
			
			var targetDictionaryByType = target.Fields.Cast<IProjectElementFieldMapTargetElement>().ToMultiValueDictionary(f => f.TypeDefinition.DBTypeAsNETType);
			var fieldMappingsForWhichATargetWasFound = new List<FieldMapping>();

			// keep track of known targets, as we don't want to reuse one. 
			var targetsMapped = new HashSet<IProjectElementFieldMapTargetElement>();
			// pre-load targets already mapped, if not mapping all fields, to avoid creating mappings on those fields (in case we don't remap all)
			if(!mapAlreadyMappedFields)
			{
				// When only unmapped field mappings are processed, the columns already used by the
				// other field mappings are reserved up front. Without this, a name or type match
				// could hand out a column a second time.
				targetsMapped.AddRange(mapping.FieldMappings.Where(fm => fm.MappedTarget != null).Select(fm => fm.MappedTarget));
			}
			// Do field name and type matching first;
			foreach(var unmappedfieldMapping in unmappedFieldMappings)
			{
				if(unmappedfieldMapping.MappedFieldInstance.FieldType != null)
				{
					// The field name is lowercased to match how the dictionary keys were built, so
					// matching ignores case. Several columns can share one cleaned name, so a list
					// is returned and the first one not yet taken is used.
					var availableTargetField = targetDictionaryByName.GetValues(unmappedfieldMapping.MappedFieldInstance.Name.ToLowerInvariant(), true);
					IProjectElementFieldMapTargetElement targetElementOfField;
					if(availableTargetField.Count == 0)
					{
						// determine target element for the field using only the type
						var targetElementsWithMatchingType = GetPotentialTargetsBasedOnTypes(unmappedfieldMapping.MappedFieldInstance.FieldType.RepresentedType, targetDictionaryByType, containingProject, mapping.DriverID);
						// intersect the set found with the mappable target fields, so we don't accidentally
						// map fields which are already mapped onto other field mappings.
						targetElementsWithMatchingType.IntersectWith(mappableTargetFields);

						// only pick a primary key one for the fields which takes part of an identifying field
						if(!unmappedfieldMapping.MappedFieldInstance.IsPartOfIdentifyingFields)
						{
							// no PK field, can't map this field based on type.
							continue;
						}
						// select PK field
						targetElementOfField = targetElementsWithMatchingType.FirstOrDefault(f => f.IsPrimaryKey && !targetsMapped.Contains(f));
					}
					else
					{
						targetElementOfField = availableTargetField.FirstOrDefault(t => !targetsMapped .Contains(t));
					}
					if(targetElementOfField != null)
					{
						// match, add to dictionary.
						toReturn.Add(unmappedfieldMapping, targetElementOfField);
						fieldMappingsForWhichATargetWasFound.Add(unmappedfieldMapping);

						// this field is mapped. Can't be used for another match.
						targetsMapped.Add(targetElementOfField);
					}
				}
			}

			// The second pass only looks at columns not claimed in the first pass. Every column it
			// assigns is removed from the list, so within one call no column is ever handed to two
			// field mappings.
			var remainingTargetFields = target.Fields.Cast<IProjectElementFieldMapTargetElement>().Except(targetsMapped).ToList();
			// remaining fields: the field mappings not in fieldMappingsForWhichATargetWasFound, the remaining target fields
			var unmappedFieldMappingsToConsider = unmappedFieldMappings.Except(fieldMappingsForWhichATargetWasFound).ToList();
			foreach(var unmappedfieldMapping in unmappedFieldMappingsToConsider)
			{
				if(unmappedfieldMapping.MappedFieldInstance.FieldType != null)
				{
					var potentialTargetElementsBasedOnTypes = GetPotentialTargetsBasedOnTypes(unmappedfieldMapping.MappedFieldInstance.FieldType.RepresentedType, targetDictionaryByType, containingProject, mapping.DriverID);
					// Use all fields not mapped yet on any field mapping
					potentialTargetElementsBasedOnTypes.IntersectWith(mappableTargetFields);
					if(potentialTargetElementsBasedOnTypes.Count > 0)
					{
						// FirstOrDefault takes whichever element the set happens to yield first.
						// When several columns share a compatible type, which one is chosen is not
						// defined by column order.
						var targetElementOfField = potentialTargetElementsBasedOnTypes.Intersect(remainingTargetFields).FirstOrDefault();
						if(targetElementOfField != null)
						{
							// match, add to dictionary.
							toReturn.Add(unmappedfieldMapping, targetElementOfField);
							fieldMappingsForWhichATargetWasFound.Add(unmappedfieldMapping);

							// this field is mapped. Can't be used for another match.
							targetsMapped.Add(targetElementOfField);
							remainingTargetFields.Remove(targetElementOfField);
						}
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Get potential target field matches based on the .net type specified, the available .net types for the target fields specified and the available type conversions given.
		/// </summary>
		/// <param name="modelElementType">Type of the model element.</param>
		/// <param name="targetFieldsPerDotNetType">Target fields per .net type</param>
		/// <param name="containingProject">Project.</param>
		/// <param name="driverId">The driver id to which the mapping belongs.</param>
		/// <returns>Set of target fields if a potential match was found.</returns>
		private static HashSet<IProjectElementFieldMapTargetElement> GetPotentialTargetsBasedOnTypes(Type modelElementType, MultiValueDictionary<Type, IProjectElementFieldMapTargetElement> targetFieldsPerDotNetType, Project containingProject, string driverId)
		{
			// first check the type with one of the available typeconversions for that type, if found in the field mapping, that should be available
			// as a field, otherwise there is no match.
			// Also check: enum. If the modelElementType is an enum type, we have to search for the underlying type of the enum instead.
			var acceptedDotNetTypesToUse = new List<Type>();
			var availableTypeConversions = containingProject.GetAllTypeConversionDefinitionsForDatabase(driverId);
			var matchingTypeConversionDbTypes = new List<Type>();
			if(modelElementType.IsEnum)
			{
				acceptedDotNetTypesToUse.Add(Enum.GetUnderlyingType(modelElementType));
			}
			else
			{
				acceptedDotNetTypesToUse.Add(modelElementType);
				// there can be type conversions for the modelElementType, when making these explicit, the target field can thus be of have other .NET types dependent on the TypeConversions.
				if(containingProject.Properties.AutoAssignTypeConverterToFieldMapping)
				{
					matchingTypeConversionDbTypes = availableTypeConversions.Where(tc => tc.ConverterCoreType == modelElementType).Select(tc => tc.DbDotNetType).Distinct().ToList();
				}
			}

			var toReturn = new HashSet<IProjectElementFieldMapTargetElement>();
			// standard model element .NET types
			foreach(var typeToUse in acceptedDotNetTypesToUse)
			{
				toReturn.AddRange(targetFieldsPerDotNetType.GetValues(typeToUse, true));
			}

			// type conversion db types
			foreach(var typeToUse in matchingTypeConversionDbTypes)
			{
				foreach(var targetElement in targetFieldsPerDotNetType.GetValues(typeToUse, true))
				{
					// a target element is only added if there's a TC available between the modelElementType and the typeToUse. Otherwise
					// there's no TC in the meta-conversions.
					if(containingProject.FindMatchingTypeConversion(modelElementType, targetElement.TypeDefinition, driverId) != null)
					{
						toReturn.Add(targetElement);
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Sets the targets (as per the dictionary specified) in the field mappings specified
		/// </summary>
		/// <param name="mapping">mapping containing the field mappings to map</param>
		/// <param name="containingProject">The project containing the mapping</param>
		/// <param name="fieldTargetPerMapping">dictionary with field mapping -> target field pairs.</param>
		/// <returns>List with log nodes per field mapping for which a target was set</returns>
		private static List<LogNode> SetTargetsInFieldMappings(GroupableModelElementMapping mapping, Project containingProject, Dictionary<FieldMapping, IProjectElementFieldMapTargetElement> fieldTargetPerMapping)
		{
			var toReturn = new List<LogNode>();
			foreach(var fieldMapping in mapping.FieldMappings)
			{
				// Field mappings that have no entry in the dictionary are left untouched. When
				// nothing was set, null is returned instead of an empty list.
				var target = fieldTargetPerMapping.GetValue(fieldMapping);
				if(target != null)
				{
					fieldMapping.MappedTarget = target;
					toReturn.Add(new LogNode("Field '{0}' is now mapped to the field '{1}'.".FormatString(fieldMapping.MappedFieldName, target.FullName), LogNodeType.Information));

					var entityMapping = mapping as EntityMapping;
					if(entityMapping != null)
					{
						// The sequence is adjusted right after each target is set, because
						// SetSequenceIfRequired checks the new target's identity and primary key
						// flags. The default for removeIfNotApplicable is used, so system
						// sequences are never removed here.
						var logNode = SetSequenceIfRequired(fieldMapping, target, entityMapping, containingProject);
						if(logNode != null)
						{
							toReturn.Add(logNode);
						}
					}
				}
			}
			if(toReturn.Any())
			{
				return toReturn;
			}
			return null;
		}

		#endregion
	}
}
