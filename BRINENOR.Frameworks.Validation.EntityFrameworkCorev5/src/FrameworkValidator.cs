using System;
using System.Linq;
using BRINENOR.Frameworks.Validation.EntityFrameworkCorev3;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace BRINENOR.Frameworks.Validation.EntityFrameworkCorev5
{
	/// <summary>
	/// Implementation of the IFrameworkValidator interface which validates whether the project in the .galbera file at hand is valid for the .NET framework used
	/// </summary>
	public class FrameworkValidator : BRINENOR.Frameworks.Validation.EntityFrameworkCorev3.FrameworkValidator
	{
		#region Class Member Methods
		/// <summary>
		/// Callback function for ensuring a given project is valid for the .NET framework used
		/// </summary>
		/// <param name="toValidate">Project to validate</param>
		/// <returns>true if to validate is valid for the .NET framework, false otherwise</returns>
		public override bool Validate(Project toValidate)
		{
			// Non-short-circuit '&' so every check runs and dispatches its messages even when an
			// earlier check already failed; '&&' would skip the later reports.
			return base.Validate(toValidate)
				& this.ReportManyToManyRelationshipsBasedOnRelationshipWithSelfAsWarning(toValidate)
				& this.ReportManyToManyRelationshipsWithEmptyNavigatorsAsError(toValidate)
				& this.ReportTPEInheritanceWithDifferentPkFieldNamesAsError(toValidate);
		}

		/// <summary>
		/// Reports the many to many relationships which are based on a m:1 relationship with itself (warning). It adds a correctable action to remove the relationship.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <returns></returns>
		protected virtual bool ReportManyToManyRelationshipsBasedOnRelationshipWithSelfAsWarning(Project toValidate)
		{
			// Iterates over a synced list copy of the edges, so a correction that removes a
			// relationship later does not alter a collection being enumerated here.
			foreach(var r in toValidate.EntityModel.GetEdgesSyncedAsList().OfType<IndirectRelationshipEdge>())
			{
				if(r.FirstRelationship.StartVertex == r.FirstRelationship.EndVertex
					|| r.SecondRelationship.StartVertex == r.SecondRelationship.EndVertex)
				{
					// Separate local captured by the correction closure, so the delegate keeps
					// this relationship when it runs later, after the loop has finished.
					var rForClosure = r;
					var correctableMessage = this.CreateCorrectableMessage(false, "EF0007", true, "The m:n relationship '{0}' is not supported by Entity Framework Core as it's based on a m:1 relationship that's a relationship with itself, which is a limitation in Entity Framework Core 5. The m:n relationship will be ignored.", r.FullDescription)
						.AddCorrection($"Remove relationship '{rForClosure.FullDescription}' from the project.", 1,
						() =>
						{
							// Runs only when the user picks the correction; the boolean it returns
							// is handed back to the correctable message.
							toValidate.RemoveRelationship(rForClosure);
							return true;
						}
				);
					this.DispatchCorrectableMessage(correctableMessage);
				}
			}
			// Always true: a self-based m:n only yields a warning and never makes the project
			// invalid.
			return true;
		}
		

		/// <summary>
		/// Reports nothing, as many to many relationships are supported.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns></returns>
		protected override bool ReportManyToManyRelationshipsAsCorrectableMessage(Project toValidate, bool error)
		{
			// m:n relationships are supported by EF Core 5
			return true;
		}
		

		/// <summary>
		/// Reports nothing, as inheritance of type TPE is supported.
		/// </summary>
		protected override bool ReportTPEInheritanceAsError(Project toValidate)
		{
			return true;
		}


		/// <summary>
		/// Reports nothing, as nullable value typed fields are supported.
		/// </summary>
		/// <param name="entity">The entity holding the field.</param>
		/// <param name="field">The field.</param>
		/// <returns></returns>
		protected override bool ReportNullableValueTypedFields(EntityDefinition entity, FieldElement field)
		{
			return true;
		}


		/// <summary>
		/// Reports Inheritance hierarchies which are TPE and have fields mapped with different names than the hierarchy root (error). This is caused by an EF Core issue: https://github.com/dotnet/efcore/issues/19811. It adds a correctable message to jump to the subtype's mapping editor.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <returns></returns>
		protected virtual bool ReportTPEInheritanceWithDifferentPkFieldNamesAsError(Project toValidate)
		{
			bool valid = true;
			// Only subtypes in 'Target per Entity' hierarchies are checked; roots have nothing to
			// compare against.
			foreach(var tpeEntity in toValidate.InheritanceHierarchies.GetVerticesSyncedAsList().Where(e=>e.InheritanceType == InheritanceHierarchyType.TargetPerEntity && e.IsSubType))
			{
				// get root
				var root = toValidate.GetHierarchyRootForEntity(tpeEntity);
				// An entity with no resolvable root is skipped and does not affect the result.
				if(root == null)
				{
					continue;
				}

				// for each mapping defined for the root, we'll compare the PK field(s) to the tpeEntity. If there's a mismatch in the mapped name for a PK field, report an error.
				foreach(var rootMapping in toValidate.GetAllMappingsForGroupableModelElement(root, false))
				{
					// The subtype mapping is looked up with the same driver as the root mapping,
					// so both field names belong to the same database.
					var subTypeMapping = toValidate.GetGroupableModelElementMapping(tpeEntity, rootMapping.DriverID);
					if(subTypeMapping == null)
					{
						continue;
					}
					foreach(var idFieldMapping in rootMapping.GetAllIdentifyingFieldMappings(false))
					{
						FieldMapping subtypeFieldMapping = subTypeMapping.GetFieldMappingOfField(idFieldMapping.MappedFieldInstance as IFieldElementCore);
						// Names are compared case-insensitively, so 'ID' on the root and 'Id' on
						// the subtype do not count as a mismatch.
						if(!string.Equals(idFieldMapping.MappedTarget.FieldName, subtypeFieldMapping.MappedTarget.FieldName, StringComparison.OrdinalIgnoreCase))
						{
							valid = false;
							var correctableMessage = this.CreateCorrectableMessage(true, string.Empty, true, "The entity definition '{0}' is in an inheritance hierarchy of type 'Target per Entity' and has the identifying field '{1}' mapped for the database {2} to a field with a different name ('{3}') than the hierachy root, '{4}' has ('{5}'). This setup is currently not supported by Entity Framework Core (https://github.com/dotnet/efcore/issues/19811).", tpeEntity.FullName, subtypeFieldMapping.MappedFieldName, this.GetDbDescriptionForDriverID(rootMapping.DriverID), subtypeFieldMapping.MappedTarget.FieldName, root.FullName, idFieldMapping.MappedTarget.FieldName);
							var sourceLocator = tpeEntity.CreateSourceLocationDataObject();
							sourceLocator.EditorHint = SourceLocationEditorHintType.Mappings;
							// This correction only navigates to the mapping editor; the mapping
							// itself is not changed.
							correctableMessage.AddCorrection("Open entity '{0}' in its editor and manually correct the mapping.".AsFormatted(tpeEntity.FullName), 1, () =>
							{
								MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator);
							});
							this.DispatchCorrectableMessage(correctableMessage);
							// After the first mismatching identifying field of this mapping, stop,
							// so each subtype gets at most one message per driver mapping; the
							// remaining root mappings are still checked.
							break;
						}
					}
				}
			}
			return valid;
		}


		/// <summary>
		/// Reports the many to many relationships with empty navigators as error. It adds a correctable action to remove the m:n entirely. 
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <returns></returns>
		protected virtual bool ReportManyToManyRelationshipsWithEmptyNavigatorsAsError(Project toValidate)
		{
			bool valid = true;
			foreach(var closureRel in toValidate.EntityModel.GetEdgesSyncedAsList().OfType<IndirectRelationshipEdge>())
			{
				var rForClosure = closureRel;

				// A relationship with a hidden navigator of its own and a hidden navigator in its
				// contained m:1 relationships gets two separate messages, each offering removal.
				if(closureRel.EndNavigatorIsHidden || closureRel.StartNavigatorIsHidden)
				{
					valid = false;
					var correctableMessage = this.CreateCorrectableMessage(true, string.Empty, true, "The m:n relationship '{0}' has one or both navigators being empty, which isn't supported by Entity Framework Core.", closureRel.FullDescription)
						.AddCorrection($"Remove relationship '{rForClosure.FullDescription}' from the project.", 1,
						() =>
						{
							toValidate.RemoveRelationship(rForClosure);
							return true;
						}
					);
					this.DispatchCorrectableMessage(correctableMessage);
				}
				if(closureRel.HasHiddenNavigatorInContainedRelationships)
				{
					valid = false;
					var correctableMessage = this.CreateCorrectableMessage(true, string.Empty, true, "The m:n relationship '{0}' is based on a m:1 relationship which has at least one or both navigators being empty, which isn't supported by Entity Framework Core.", closureRel.FullDescription)
						.AddCorrection($"Remove relationship '{rForClosure.FullDescription}' from the project.", 1,
						() =>
						{
							toValidate.RemoveRelationship(rForClosure);
							return true;
						}
					);
					this.DispatchCorrectableMessage(correctableMessage);
				}
			}
			// False when at least one m:n relationship has a hidden navigator of its own or in its
			// contained relationships.
			return valid;
		}
		#endregion
	}
}
