using System;
using System.Collections;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Synchronization;
using SD.GalbeRa.Core.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// Contains all the Projectdata Entity classes defining a Project in the application.
	/// </summary>
	public partial class Project
	{
		/// <summary>
		/// Validates the project (model elements, mappings, entity model framework, derived models; see Validate()) and, when adjustMetaData is
		/// true and the validation succeeded, adjusts the relational model data of the databases which are (also) maintained by the model:
		/// the model-first synchronization (a SyncWithModelTask) updates their tables, views and constraints from the entity model.
		/// Errors are reported as (correctable) messages through the MessageManager, as with Validate().
		/// </summary>
		/// <param name="adjustMetaData">if set to true, the relational model data maintained by the model is adjusted after a successful
		/// validation. The command line tools pass false: they only validate.</param>
		/// <returns>true if the project validated without errors (and, if requested, the relational model data was adjusted without errors), 
		/// false otherwise</returns>
		public bool ValidateAndOptionallyAdjustMetaData(bool adjustMetaData)
		{
			bool validated = this.Validate();
			if(!validated || !adjustMetaData)
			{
				return validated;
			}
			var modelSyncTasks = this.GetAllSyncTasksForSyncProcess().OfType<SyncWithModelTask>().ToList();
			foreach(var task in modelSyncTasks)
			{
				task.Preferences = CoreStateSingleton.GetInstance().CurrentPreferences ?? new UserConfiguration();
				LogNode result = task.PerformSync();
				if(ContainsErrorNode(result))
				{
					MessageManagerSingleton.GetInstance().DispatchMessage(
						new ErrorMessage(MessageSourceConstants.ProjectValidation, false, @"Adjusting the relational model data of project '{0}' to the entity model failed: {1}", 
										 this.ProjectName, result.Description));
					validated = false;
				}
			}
			return validated;
		}


		/// <summary>
		/// Removes the mapping specified, between a model element and a catalog element in the relational model data of the database of the
		/// mapping's driver. For the correction of an element mapped more than once onto the same kind of target.
		/// </summary>
		/// <param name="toRemove">The mapping to remove.</param>
		/// <returns>true, as the mapping is removed</returns>
		internal bool RemoveMappingBetweenCatalogElementAndDatabaseOfThisDriver(GroupableModelElementMapping toRemove)
		{
			RemoveGroupableModelElementMapping(toRemove);
			return true;
		}


		/// <summary>
		/// Determines whether the log node specified or one of its descendants is an error node.
		/// </summary>
		private static bool ContainsErrorNode(LogNode toCheck)
		{
			if(toCheck == null)
			{
				return false;
			}
			if((toCheck.NodeType & LogNodeType.Error) == LogNodeType.Error)
			{
				return true;
			}
			foreach(DictionaryEntry entry in toCheck.Nodes)
			{
				if(ContainsErrorNode(entry.Value as LogNode))
				{
					return true;
				}
			}
			return false;
		}
	}
}
