/*
 * Checks Entity Framework Core 7 projects by extending the version 6 validator and overriding two
 * of its checks. The inheritance check always returns true. The m:n check scans every indirect
 * relationship edge in the entity model. For each unsupported hidden-navigator case it sends a
 * correctable error message that offers to remove the relationship.
 */
namespace BRINENOR.Frameworks.Validation.EntityFrameworkCorev7
{
	using System.Linq;
	using SD.GalbeRa.ApplicationCore.ProjectClasses;
	using SD.GalbeRa.ApplicationCore;
	using SD.GalbeRa.ApplicationCore.EntityModel;
	using BRINENOR.Tools.Algorithmia.Graphs;

	/// <summary>
	/// Validator for Entity Framework Core 7 projects. 
	/// </summary>
	public class FrameworkValidator : BRINENOR.Frameworks.Validation.EntityFrameworkCorev6.FrameworkValidator
	{
		/// <inheritdoc/>
		protected override bool ReportTPEInheritanceWithDifferentPkFieldNamesAsError(Project toValidate)
		{
			// In this validator we want to report it as an error, therefore we override the behavior here:
			return true;
		}


		/// <inheritdoc/>
		protected override bool ReportManyToManyRelationshipsWithEmptyNavigatorsAsError(Project toValidate)
		{
			// Starts true and becomes false after the first error, but the loop keeps going so
			// that every offending relationship gets its own message.
			var toReturn = true;
			// OfType drops every edge that isn't an IndirectRelationshipEdge, so only m:n
			// relationships are checked.
			var allRelations = toValidate.EntityModel.GetEdgesSyncedAsList().OfType<IndirectRelationshipEdge>();
			foreach(var r in allRelations)
			{
				// The correction lambdas below capture this variable.
				var rForClosure = r;
				if(r.EndNavigatorIsHidden && r.StartNavigatorIsHidden)
				{
					// error
					toReturn = false;
					var correctableMessage = base.CreateCorrectableMessage(true, string.Empty, true,
																		   "The m:n relationship '{0}' has both navigators being empty, which isn't supported by Entity Framework Core.",
																		   r.FullDescription)
											 .AddCorrection(string.Format("Remove relationship '{0}' from the project.", rForClosure.FullDescription),
															CorrectionImportance.Highest, () =>
															{
																toValidate.RemoveRelationship(rForClosure);
																return true;
															}, CorrectionActionType.None);
					base.DispatchCorrectableMessage(correctableMessage);
				}
				// This check is independent of the one above, so one relationship can dispatch two
				// messages.
				if(r.HasHiddenNavigatorInContainedRelationships)
				{
					// error
					toReturn = false;
					var correctableMessage = base.CreateCorrectableMessage(true, string.Empty, true,
																		   "The m:n relationship '{0}' is based on a m:1 relationship which has at least one or both navigators being empty, which isn't supported by Entity Framework Core.",
																		   r.FullDescription)
											 .AddCorrection(string.Format("Remove relationship '{0}' from the project.", rForClosure.FullDescription),
															CorrectionImportance.Highest, () =>
															{
																toValidate.RemoveRelationship(rForClosure);
																return true;
															}, CorrectionActionType.None);
					base.DispatchCorrectableMessage(correctableMessage);
				}
			}

			// A single edge with both navigators hidden is enough to return false.
			return toReturn;
		}
	}
}
