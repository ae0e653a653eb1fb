using System;
using System.Linq;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
namespace BRINENOR.Frameworks.Validation.EntityFrameworkCorev3 {
	/// <summary> Framework validator for EF Core v3.
	public class FrameworkValidator : BRINENOR.Frameworks.Validation.EntityFrameworkCorev22.FrameworkValidator {

		#region Class Member Methods
		/// <summary> Validate the project, targetted for EF Core as set in frameworkSettings.
		/// <param name="toValidate">To validate.</param>
		public override bool Validate(Project toValidate) {
			// The driver must be registered before base validation runs, so its checks accept
			// projects that target this driver.
			AddSupportedDriverID("A8034CB0-319D-4cdd-BC7D-1E7CFDBA3B74");	// SqlServerDriver (Core)
			return base.Validate(toValidate);
		}


		/// <summary>EF Core v3 supports the use of entities without Identity/PK fields.</summary>
		protected override bool ReportEntitiesWithoutIdentifyingFieldsAsCorrectableMessage(Project toValidate, bool error, System.Collections.Generic.HashSet<ActionCombinationType> combinationsToAllow) {
			// Returning true lets entities without identifying fields pass.
			return true;
		}


		/// <summary>EF Core v3 supports TVF calls.</summary>
		protected override bool ReportTvfCallsAsCorrectableMessages(Project toValidate, bool error) {
			// Returning true lets TVF calls pass.
			return true;
		}


		/// <summary>EF Core 2.2 always treats value typed fields as nullable. This is a bit of an overzealous approach, also fields which are not nullable in the database and NOT NULL are seen as nullable. Instances
		/// added through the change tracker are constructed with the default ctor, which has all fields set to default values. To get construction through the .ctor defined in the source otherwise, use the static Create() method of these instances.
		/// <param name="entity">Entity to report.</param>
		/// <param name="field">Field to report.</param>
		protected override bool ReportNullableValueTypedFields(EntityDefinition entity, FieldElement field) {
			// A null field, a missing type or a non value-typed field has nothing to report, so
			// validation carries on as passed.
			if(field == null || field.FieldType == null || (field.FieldType.KindOfType != FieldTypeKind.ValueTypeDefinition)) {
				return true;
			}
			// Starts as true and is only lowered by a sub-field's result; the required-field
			// warning raised below never changes it.
			bool toReturn = true;
			if(!field.IsOptional) {
				// Raised as a warning, not an error, because the framework treats required
				// value-typed fields as optional.
				var message = this.CreateCorrectableMessage(false, "EF0007", true, "The field '{0}' in entity '{1}' is marked as required (not optional) and its type is a valuetype definition. Entity Framework Core always sees value typed fields as optional (nullable).", new []{field.Name, entity.FullName});
				message.AddCorrection("Open the entity '{0}' in its editor and make sure the value typed fields are marked optional".AsFormatted(entity.FullName), 1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(entity.CreateSourceLocationDataObject()));
				this.DispatchCorrectableMessage(message);
			}
			// recursively process its fields
			if(field.FieldType is ValueTypeDefinition valueTypeDefinition) {
				// ToListSafe is used so a missing field list gives no sub-fields; fields without a
				// type are skipped.
				var valueTypedFields = valueTypeDefinition.Fields.ToListSafe().Where(f => (f.FieldType != null) && (f.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition));
				foreach(var subField in valueTypedFields) {
					// Sub-fields are reported through this override, so nested value types
					// are checked by the EF Core v3 rule at every level.
					toReturn &= ReportNullableValueTypedFields(entity, subField);
				}
			}
			return toReturn;
		}
		#endregion
	}
}
