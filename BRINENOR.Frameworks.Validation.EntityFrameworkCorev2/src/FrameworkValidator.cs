/*
 * Validates a project against what Entity Framework Core can handle, and dispatches a correctable
 * message for each unsupported construct it finds. Validate is the single entry point. It runs the
 * project-wide checks first, then the recursive value-type field checks per entity, then
 * per-driver mapping checks, and finally the name-conflict check. Every check returns a bool that
 * is AND-ed into the overall result, so one failure fails validation. The set of supported driver
 * IDs is filled in the constructor and can be extended by subclasses; it decides which drivers'
 * mappings are checked at all.
 */
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Core;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace BRINENOR.Frameworks.Validation.EntityFrameworkCorev2
{
	public class FrameworkValidator : FrameworkValidatorBase
	{
		/// <summary>
		/// Driver IDs whose mapping data is validated; mappings of any other driver are reported as
		/// ignored and skipped.
		/// </summary>
		private readonly HashSet<string> _supportedDriverIDs;

		public FrameworkValidator()
		{
			_supportedDriverIDs = new HashSet<string>();
			_supportedDriverIDs.Add("2D18D138-1DD2-467E-86CC-4838250611AE");
			_supportedDriverIDs.Add("88EBFD8C-CBDD-4452-88AF-1C99E41A123F");
			_supportedDriverIDs.Add("BCF16BE3-7E29-4E07-AC27-9FBF79D3CA7A");
		}


		/// <summary>
		/// Each call uses the non-short-circuiting &amp;= operator, so every check runs and reports
		/// its messages even after an earlier one has failed.
		/// </summary>
		public override bool Validate(Project toValidate)
		{
			bool success = true;

			// Passed false as the error flag, so many-to-many relationships produce messages but
			// never lower the result.
			success &= ReportManyToManyRelationshipsAsCorrectableMessage(toValidate, false);
			success &= ReportEntitiesWithoutIdentifyingFieldsAsCorrectableMessage(toValidate, true);
			success &= ReportDiscriminatorFieldsInPkAsCorrectableMessage(toValidate, true);
			success &= ReportTypedViewsAsCorrectableMessages(toValidate, true);
			success &= ReportSPCallsAsCorrectableMessages(toValidate, true);
			success &= ReportTvfCallsAsCorrectableMessages(toValidate, true);
			success &= ReportTPEInheritanceAsError(toValidate);

			// Ordering entities by FullName keeps the dispatched messages in a stable alphabetical
			// order between runs.
			foreach(var e in toValidate.EntityModel.GetVerticesSyncedAsList().OrderBy(e => e.FullName))
			{
				// Only fields whose type is a value type definition are passed on;
				// ReportNullableValueTypedFields repeats this test itself, so it can also be
				// called directly.
				foreach(var f in e.Fields.ToListSafe().Where(f => f.FieldType != null && f.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition))
				{
					success &= ReportNullableValueTypedFields(e, f);
				}
			}

			foreach(var td in toValidate.MappingData.MappingDataPerDriverID.ToListSafe())
			{
				var driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(td.DriverID);
				string driverDescription = driverConfiguration == null ? td.DriverID : driverConfiguration.DatabaseShortName;
				// For an unsupported driver the message is not an error and success is left
				// unchanged. The continue also skips the catalog, view and type-converter checks
				// for that driver.
				if(!_supportedDriverIDs.Contains(td.DriverID))
				{
					this.CreateAndDispatchCorrectableMessage(false, "EF0001", "The mappings to relational model data of database '{0}' are ignored as Entity Framework Core doesn't support this database using an ADO.NET provider supported by GalbeRa.", driverDescription);
					continue;
				}
				string driverID = td.DriverID;
				// query: check if targets are mapped onto more than 1 catalog
				if(toValidate.GetAllMappedTargets(driverID, true).Select(t => t.ContainingSchema.ParentCatalog).Distinct().Count() > 1)
				{
					CreateAndDispatchCorrectableMessage(true, string.Empty,
							"The entity model is mapped to more than one catalog for database '{0}'. This isn't supported by Entity Framework Core", driverDescription);
					success = false;
				}
				success &= ReportEntityMappedOnView(toValidate, td);
				success &= ReportTypeConverterUsage(td);
			}

			success &= ReportSubElementNameConflictsAsCorrectableMessages(toValidate, true);

			return success;
		}


		/// <summary>
		/// Builds one error message per inheritance hierarchy of type TargetPerEntity, each with a
		/// correction that navigates to the entity's inheritance settings.
		/// </summary>
		protected virtual bool ReportTPEInheritanceAsError(Project toValidate)
		{
			bool success = true;
			// Every hierarchy of type TargetPerEntity is reported, so any such hierarchy fails
			// validation.
			var hierarchiesWithTPE = toValidate.InheritanceHierarchies.GetVerticesSyncedAsList().Where(e => e.InheritanceType == InheritanceHierarchyType.TargetPerEntity);

			foreach(var e in hierarchiesWithTPE)
			{
				success = false;
				var cm = CreateCorrectableMessage(true, string.Empty, true, "The entity definition '{0}' is in an inheritance hierarchy of type 'Target per Entity' (Each entity is mapped onto a separate target). This isn't supported by Entity Framework Core", e.FullName);
				// The source location is created before the lambda, so the correction navigates to
				// the location captured at report time.
				var sl = e.CreateSourceLocationDataObject();
				sl.EditorHint = SourceLocationEditorHintType.InheritanceInfo;
				cm.AddCorrection("Open entity '{0}' in its editor and manually correct the inheritance situation.".AsFormatted(e.FullName), 1,
							() =>
							{
								MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sl);
							});
				DispatchCorrectableMessage(cm);
			}
			return success;
		}
			

		/// <summary>
		/// Checks every target that is not a table and reports each entity mapped onto it. Each
		/// message offers two corrections: jump to the mapping editor, or remove the entity from
		/// the project.
		/// </summary>
		protected virtual bool ReportEntityMappedOnView(Project toValidate, DatabaseMappingData mappingData)
		{
			// reports entities which are mapped onto a view.		
			bool success = true;
			// An Entity can't be mapped onto a view. Query entitydefinitions which targetelements are not of type 'ProjectElementMapTargetElementType.Table'
			foreach(var kvp in mappingData.GetAllMappedEntitiesPerTarget().Where(kvp => kvp.Key.ElementType != ProjectElementMapTargetElementType.Table))
			{
				var target = kvp.Key;
				foreach(var entity in kvp.Value)
				{
					success = false;
					// we can go to the location where the mapping is done and correct it, or remove the entity from the model.
					var entityForClosure = entity;
					var sl = entityForClosure.CreateSourceLocationDataObject();
					sl.EditorHint = SourceLocationEditorHintType.Mappings;
					var cm = CreateCorrectableMessage(true, string.Empty, true, "The entity '{0}' is mapped onto the target '{1}', which is a view. Entity Framework Core doesn't support views as mapping targets for entities.",
						entityForClosure.FullName, target.FullNameWithCatalog);
					cm.AddCorrection("Open the entity '{0}' in its editor and map the entity onto a table instead.".AsFormatted(entityForClosure.FullName), 1,
									() =>
									{
										MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sl);
									});
					cm.AddCorrection("Remove the entity '{0}' from the project.".AsFormatted(entityForClosure.FullName), 2,
									() =>
									{
										toValidate.RemoveEntityDefinition(entityForClosure);
										return true;
									});

					DispatchCorrectableMessage(cm);
				}
			}
			return success;
		}


		/// <summary>
		/// Fails for every entity mapping in which at least one field mapping has a type converter
		/// set, reporting once per mapping rather than once per field.
		/// </summary>
		protected virtual bool ReportTypeConverterUsage(DatabaseMappingData mappingData)
		{
			bool success = true;
			// Query entity mappings which use a typeconverter in one or more field mappings
			var localGroupMappingsToCheck = mappingData.EntityMappings.ToListSafe().Where(m => m.FieldMappings.Any(fm => fm.TypeConverterToUse != null));
			foreach(var m in localGroupMappingsToCheck)
			{
				success = false;
				var groupMapping = m;
				// type converter is used. 
				var sl = groupMapping.MappedElement.CreateSourceLocationDataObject();
				sl.EditorHint = SourceLocationEditorHintType.Mappings;
				var cm = CreateCorrectableMessage(true, string.Empty, true, "The {0} '{1}' uses a type converter in one or more of its mappings. Type converters aren't supported by Entity Framework Core.", groupMapping.MappedElement.GetElementNameForErrorReporting(),
								groupMapping.MappedElement.FullName);
				cm.AddCorrection("Open the {0} '{1}' in its editor and correct the mappings or the field types.".AsFormatted(groupMapping.MappedElement.GetElementNameForErrorReporting(), groupMapping.MappedElement.FullName), 1,
									() =>
									{
										MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sl);
									});
				DispatchCorrectableMessage(cm);
			}
			return success;
		}


		/// <summary>
		/// Always succeeds, so unused inheritance hierarchies are never reported by this validator.
		/// </summary>
		protected override bool ReportNotUtilizedInheritanceHierarchies(Project containingProject)
		{
			return true;
		}
		

		/// <summary>
		/// When error is false the method always returns true and the messages are dispatched as
		/// non-errors. The offered correction removes the relationship from the project.
		/// </summary>
		protected virtual bool ReportManyToManyRelationshipsAsCorrectableMessage(Project toValidate, bool error)
		{
			bool success = true;
			foreach(var r in toValidate.EntityModel.GetEdgesSyncedAsList().OfType<IndirectRelationshipEdge>())
			{
				if(error)
				{
					success = false;
				}

				var rForClosure = r;
				var cm = CreateCorrectableMessage(error, "EF0005", true, "The m:n relationship '{0}' is not supported as Entity Framework Core doesn't support many-to-many relationshps. It's ignored by the code generator.", r.FullDescription)
						.AddCorrection(string.Format("Remove relationship '{0}' from the project.", rForClosure.FullDescription), 1,
									() =>
									{
										toValidate.RemoveRelationship(rForClosure);
										return true;
									});
				DispatchCorrectableMessage(cm);
			}
			return success;
		}


		/// <summary>
		/// Reports every entity with no identifying fields. Success is lowered only when error is
		/// true; the combinationsToAllow argument does not affect the result.
		/// </summary>
		protected override bool ReportEntitiesWithoutIdentifyingFieldsAsCorrectableMessage(Project toValidate, bool error, HashSet<ActionCombinationType> combinationsToAllow)
		{
			bool success = true;
			foreach(var definition in toValidate.EntityModel.GetVerticesSyncedAsList().Where(e=>!e.IdentifyingFields.Any()))
			{
				if(error)
				{
					success = false;
				}
				var cm = CreateCorrectableMessage(error, "DZ0016", true, "The entity '{0}' doesn't have a field specified as an identifying field (PK). Entity Framework Core requires that all entities have at least one field defined as identifying field.", definition.FullName)
						.AddCorrection(string.Format("Open entity '{0}' and define at least one field as its identifying field", definition.FullName), 1, 
									() =>
									{
										MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(definition.CreateSourceLocationDataObject());
									});
				DispatchCorrectableMessage(cm);
			}
			return success;
		}


		// recursive function
		protected virtual bool ReportNullableValueTypedFields(EntityDefinition entity, FieldElement field)
		{
			// Non-value-type or missing fields pass trivially, which also ends the recursion.
			if(field == null || field.FieldType == null || field.FieldType.KindOfType != FieldTypeKind.ValueTypeDefinition)
			{
				return true;
			}
			bool succcess = true;
			// An optional field is reported against the top-level entity, even when it sits deep
			// inside a nested value type definition.
			if(field.IsOptional)
			{
				succcess = false;
				var cm = CreateCorrectableMessage(true, string.Empty, true, "The field '{0}' in entity '{1}' is optional and its type is a valuetype definition. The Entity Framework doesn't support optional (nullable) fields which have a value type definition as their type.", field.Name, entity.FullName);
				cm.AddCorrection("Open the entity '{0}' in its editor and make sure the value typed fields are marked non-optional".AsFormatted(entity.FullName), 1,
									() =>
									{
										MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(entity.CreateSourceLocationDataObject());
									});
				DispatchCorrectableMessage(cm);
			}

			ValueTypeDefinition vtd = field.FieldType as ValueTypeDefinition;
			if(vtd != null)
			{
				// recursively check
				foreach(var cf in vtd.Fields.ToListSafe().Where(f => f.FieldType != null && f.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition))
				{
					succcess &= ReportNullableValueTypedFields(entity, cf);
				}
			}

			return succcess;
		}


		/// <summary>
		/// Lets subclasses add drivers to the supported set; adding an ID that is already present
		/// changes nothing, since the set is a HashSet.
		/// </summary>
		protected void AddSupportedDriverID(string driverID)
		{
			_supportedDriverIDs.Add(driverID);
		}
	}
}
