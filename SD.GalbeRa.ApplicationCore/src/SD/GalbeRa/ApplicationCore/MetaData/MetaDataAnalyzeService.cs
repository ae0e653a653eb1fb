/*
 * Runs two checks over a project's database meta data and posts the results to the shared message
 * manager. PerformAnalysis first clears earlier correctable messages tagged "MetaDataAnalysis". It
 * then reports unmapped mapping targets as information messages and duplicate or self-referencing
 * foreign key constraints as warnings. Each check walks every driver ID that has meta data in the
 * project and skips drivers with no cached driver configuration. Every dispatched message carries
 * the same tag, so the next run's clear removes it before new results arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.MetaData
{
	/// <summary>
	/// Analyzer service for meta data, runs different analyses on the meta data and reports the results via message reporting.
	/// </summary>
	public class MetaDataAnalyzeService
	{
		/// <summary>
		/// Source of the meta data, the driver IDs and the mapped targets; it is set once and
		/// checked for null in the constructor.
		/// </summary>
		private readonly Project _containingProject;

		/// <summary>
		/// Creates a new instance of the <see cref="MetaDataAnalyzeService"/> class.
		/// </summary>
		public MetaDataAnalyzeService(Project containingProject)
		{
			ArgumentVerifier.CantBeNull(containingProject, "containingProject");

			_containingProject = containingProject;
		}


		/// <summary>
		/// Performs tha analysis.
		/// </summary>
		/// <returns>True if successful, false otherwise</returns>
		public bool PerformAnalysis()
		{
			// Both checks return true on every path, so the combined result is true unless one of
			// them throws.
			var toReturn = true;

			// clear existing metadata analysis messages.
			MessageManagerSingleton.GetInstance().ClearCorrectableMessages("MetaDataAnalysis");
			
			// The non-short-circuiting &= runs both checks even if the first returns false. The
			// clear above must come first, or it would wipe the new messages.
			toReturn &= ReportUnmappedTargetElements();
			toReturn &= ReportFKConstraintAnalysis();

			return toReturn;
		}


		private bool ReportFKConstraintAnalysis()
		{
			// collect per driver
			var driverIDsWithMetaDataInProject = _containingProject.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList();
			// With no meta data there is nothing to compare, which counts as success.
			if(!driverIDsWithMetaDataInProject.Any())
			{
				// done.
				return true;
			}

			foreach(var driverID in driverIDsWithMetaDataInProject)
			{
				if(CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID) == null)
				{
					continue;
				}
				
				var fkConstraints = _containingProject.MetaData.GetAllForeignKeyConstraints(driverID);
				var foundFkConstraints = new Dictionary<string, DBForeignKeyConstraint>();
				foreach(var fkc in fkConstraints)
				{
					// Builds a key from the table, the referenced table (the parent of the first
					// PK field), and the FK and PK field lists in their order. Two constraints
					// with the same key are duplicates; for example, both could produce "Order ->
					// Customer over (Order.CustomerId)-(Customer.Id)".
					var linkUp = string.Format("{0} -> {1} over ({2})-({3})", 
												fkc.AppliesToTable.FullName, 
												fkc.PrimaryKeyFields[0].ParentTable.FullName,
												string.Join(", ", fkc.ForeignKeyFields.Select(f => f.FullName).ToArray()),
												string.Join(", ", fkc.PrimaryKeyFields.Select(f => f.FullName).ToArray()));
					// A null result means this key has not been seen yet for this driver.
					var prefoundFkConstraint = foundFkConstraints.GetValue(linkUp);
					if(prefoundFkConstraint == null)
					{
						// The first constraint with a key becomes the reference, and each later
						// one is reported against it.
						foundFkConstraints.Add(linkUp, fkc);
					}
					else
					{
						// make a message
						var messageToDispatch = (CorrectableMessage)new WarningMessage("Meta Data Analysis", "DZ0038", false,
							"The Foreign Key Constraint '{0}' is a duplicate of the Foreign Key Constraint '{1}'. You can safely remove one of them from the database.",
							fkc, prefoundFkConstraint).
									AddCorrection("Remove the duplicate Foreign Key Constraint from the database.", 1, CorrectionActionType.None).
									AddCorrection("Sync the relational model data after you've removed the Foreign Key Constraint.", 2, CorrectionActionType.None);
						messageToDispatch.AddTag("MetaDataAnalysis");
						MessageManagerSingleton.GetInstance().DispatchMessage(messageToDispatch);
					}

					// Runs regardless of the duplicate check, so one constraint can get both
					// warnings. SetEqual ignores field order.
					if(fkc.PrimaryKeyFields.SetEqual(fkc.ForeignKeyFields))
					{
						// fk points to itself
						var messageToDispatch = (CorrectableMessage)new WarningMessage("Meta Data Analysis", "DZ0039", false,
							"The Foreign Key Constraint '{0}' points to itself (FK fields are the PK fields it refers to). You can safely remove this Foreign Key Constraint from the database.",
							fkc).
									AddCorrection("Remove the Foreign Key Constraint from the database.", 1, CorrectionActionType.None).
									AddCorrection("Sync the relational model data after you've removed the Foreign Key Constraint.", 2, CorrectionActionType.None);
						messageToDispatch.AddTag("MetaDataAnalysis");
						MessageManagerSingleton.GetInstance().DispatchMessage(messageToDispatch);
					}
				}
			}
			return true;
		}


		private bool ReportUnmappedTargetElements()
		{
			// collect per driver
			var driverIDsWithMetaDataInProject = _containingProject.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList();
			if(!driverIDsWithMetaDataInProject.Any())
			{
				// done.
				return true;
			}
			// For each driver id, get the list of found mapping targets. 
			foreach(var driverID in driverIDsWithMetaDataInProject)
			{
				// for convenience, get a handle to the driver config for DB name
				var driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
				if(driverConfig == null)
				{
					continue;
				}
				// Unmapped targets are all targets in the meta data minus those the project maps.
				// Except compares by element equality and yields distinct elements.
				var unmappedTargets = _containingProject.MetaData.GetAllMappingTargets(driverID).Except(_containingProject.GetAllMappedTargets(driverID, false));
				var groupedByElementType = unmappedTargets.GroupBy(e => e.ElementType).ToList();

				// report.
				foreach(var g in groupedByElementType)
				{
					// Every group has at least one element, so the suffix appears only for two or
					// more; three tables give "3 unmapped tables".
					var s = g.Count() > 1 ? "s" : string.Empty;
					// Element types not listed here produce no message.
					switch(g.Key)
					{
						case ProjectElementMapTargetElementType.StoredProcedure:
							DispatchReverseEngineerInformationMessage(
								string.Format("You have {0} unmapped stored procedure{1} for database '{2}'. Expand this message for options.", g.Count(), s, driverConfig.ShortName), 
								g.Key, driverID, "stored procedures", ReverseEngineerTargetType.StoredProcedureCall);
							break;
						case ProjectElementMapTargetElementType.StoredProcedureResultset:
							DispatchReverseEngineerInformationMessage(
								string.Format("You have {0} unmapped stored procedure resultset{1} for database '{2}'. Expand this message for options.", g.Count(), s, driverConfig.ShortName), 
								g.Key, driverID, "stored procedure resultsets", ReverseEngineerTargetType.TypedView);
							break;
						// Tables and views offer two wizard options, entity and typed view, so the
						// message gets two corrections.
						case ProjectElementMapTargetElementType.Table:
							DispatchReverseEngineerInformationMessage(
								string.Format("You have {0} unmapped table{1} for database '{2}'. Expand this message for options.", g.Count(), s, driverConfig.ShortName), 
								g.Key, driverID, "tables", ReverseEngineerTargetType.Entity, ReverseEngineerTargetType.TypedView);
							break;
						case ProjectElementMapTargetElementType.TableValuedFunction:
							DispatchReverseEngineerInformationMessage(
								string.Format("You have {0} unmapped table-valued function call{1} for database '{2}'. Expand this message for options.", g.Count(), s, driverConfig.ShortName), 
								g.Key, driverID, "table-valued function calls", ReverseEngineerTargetType.TableValuedFunctionCall);
							break;
						case ProjectElementMapTargetElementType.View:
							DispatchReverseEngineerInformationMessage(
								string.Format("You have {0} unmapped view{1} for database '{2}'. Expand this message for options.", g.Count(), s, driverConfig.ShortName), 
								g.Key, driverID, "views", ReverseEngineerTargetType.Entity, ReverseEngineerTargetType.TypedView);
							break;
					}
				}
			}
			return true;
		}


		private void DispatchReverseEngineerInformationMessage(string message, ProjectElementMapTargetElementType sourceElementType, string driverID, string elementName, params ReverseEngineerTargetType[] targetElementTypes)
		{
			var informationMessage = new InformationMessage("Meta Data Analysis", true, message);
			informationMessage.AddTag("MetaDataAnalysis");
			// Each target type becomes one correction, numbered from 1 in the order passed.
			for(var i = 0; i < targetElementTypes.Length; i++)
			{
				var targetElementType = targetElementTypes[i];
				// Declared inside the loop so each lambda captures its own location data, not the
				// last one.
				var goLocationData = new ReverseEngineerSourceLocationData(driverID, sourceElementType, targetElementType);
				// The lambda runs only when the correction is executed, which raises a request to
				// open the reverse-engineer wizard for this driver and element type.
				informationMessage.AddCorrection(string.Format("Reverse engineer one or more unmapped {0} to {1} instances using the wizard.", elementName, targetElementType), 
												1 + i, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(goLocationData), CorrectionActionType.Execute);
			}
			// The message is dispatched once, after all corrections are attached.
			MessageManagerSingleton.GetInstance().DispatchMessage(informationMessage);
		}
	}
}
