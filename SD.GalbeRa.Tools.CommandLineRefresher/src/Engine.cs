using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.Tools.CommandLineRefresher
{
	/// <summary>
	/// Class for refreshing the relational model data of a project with the meta-data retrieved from the database.
	/// </summary>
	public class Engine
	{
		#region Methods
		/// <summary>
		/// Starts the refresh of the relational model data of the database with the driver specified. Of the schemas of the catalogs the project 
		/// holds for that driver, all elements of each type the schema has elements of in the project are retrieved from the database, connecting
		/// with the connection elements stored in the project, and the project is migrated to the retrieved catalogs, as a sync with the 
		/// database in the designer does.
		/// </summary>
		/// <param name="projectToRefresh">The project to refresh.</param>
		/// <param name="preferences">The user preferences.</param>
		/// <param name="userId">The user id to connect with, if overwriteCredentials is true.</param>
		/// <param name="password">The password to connect with, if overwriteCredentials is true.</param>
		/// <param name="overwriteCredentials">if set to true, userId and password are used to connect instead of the credentials in the project.</param>
		/// <param name="driverId">The ID of the driver of the database to refresh.</param>
		/// <param name="showErrorLog">if set to true, the error log of the meta-data retrieval is written to the console.</param>
		public void Start(Project projectToRefresh, UserConfiguration preferences, string userId, string password, bool overwriteCredentials, string driverId, 
						  bool showErrorLog)
		{
			DBDriverBase driverToUse = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverId, false);
			if(driverToUse == null)
			{
				throw new ApplicationException(string.Format("No driver found with driver ID '{0}'. Is the driver installed?", driverId));
			}
			// the credentials specified are used for this refresh only: the connection elements of the project itself aren't changed.
			var connectionElements = new Dictionary<ConnectionElement, string>(projectToRefresh.GetConnectionElements(driverId));
			if(overwriteCredentials)
			{
				connectionElements[ConnectionElement.UserName] = userId;
				connectionElements[ConnectionElement.Password] = password;
			}
			driverToUse.SetConnectionElements(connectionElements);
			// as with a sync in the designer, the schemas which aren't maintained by the model alone are retrieved. 
			var elementsToRetrieve = projectToRefresh.GetAllElementNamesFromMetaData(driverId)
									.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Where(c => (c.SchemaSyncSourceType == SyncSourceType.Database) || 
																							  (c.SchemaSyncSourceType == SyncSourceType.Mixed)).ToList());
			// of each type of element a schema has in the project, all elements of that type the database holds in the schema are retrieved.
			var elementNamesInDatabase = driverToUse.RetrieveAllElementNames();
			foreach(var catalogElements in elementsToRetrieve.Where(kvp => elementNamesInDatabase.ContainsKey(kvp.Key)))
			{
				foreach(var schemaElements in catalogElements.Value)
				{
					var schemaElementsInDatabase = elementNamesInDatabase[catalogElements.Key].FirstOrDefault(c => c.SchemaName == schemaElements.SchemaName);
					foreach(var namesOfType in new Func<DBSchemaElementNameContainer, List<DBElementName>>[] { c => c.TableNames, c => c.ViewNames, c => c.StoredProcedureNames,
																											   c => c.TableValuedFunctionNames, c => c.SequenceNames })
					{
						var names = namesOfType(schemaElements);
						if((schemaElementsInDatabase != null) && (names.Count > 0))
						{
							names.AddRange(namesOfType(schemaElementsInDatabase).Where(n => names.All(e => e.Name != n.Name)).ToList());
						}
					}
				}
			}
			var callBacks = CreateCallBacks();
			Console.WriteLine("Retrieving relational model data of {0} catalog(s)...", elementsToRetrieve.Count);
			List<DBCatalog> populatedCatalogs = driverToUse.PopulateCatalogs(callBacks, elementsToRetrieve);
			if(showErrorLog)
			{
				DisplayErrorLog(populatedCatalogs);
			}
			Console.WriteLine("\nRefreshing relational model data...");
			LogNode refreshLog = projectToRefresh.RefreshMetaData(driverId, populatedCatalogs, preferences, callBacks);
			Console.WriteLine("\nRefresh log:");
			DisplayLogNode(refreshLog, 0);
		}


		/// <summary>
		/// Creates the progress callbacks for the retrieval and the refresh: the task descriptions are written to the console, "|" for each
		/// finished task and "." for each finished subtask.
		/// </summary>
		private static Dictionary<ProgressCallBack, object> CreateCallBacks()
		{
			return new Dictionary<ProgressCallBack, object>
					{
						{ ProgressCallBack.InitTasks, new Action<int>(amount => { }) },
						{ ProgressCallBack.TaskStart, new Action<string>(taskName => Console.WriteLine("\n{0}", taskName)) },
						{ ProgressCallBack.TaskComplete, new Action(() => Console.Write("|")) },
						{ ProgressCallBack.InitSubtasks, new Action<int>(amount => { }) },
						{ ProgressCallBack.SubtaskStart, new Action<string>(taskName => { }) },
						{ ProgressCallBack.SubtaskComplete, new Action(() => Console.Write(".")) }
					};
		}


		/// <summary>
		/// Writes the errors and warnings of the meta-data retrieval per catalog and schema to the console.
		/// </summary>
		private static void DisplayErrorLog(List<DBCatalog> populatedCatalogs)
		{
			Console.WriteLine("\nRelational model data retrieval error log:");
			foreach(var catalog in populatedCatalogs)
			{
				Console.WriteLine("Catalog '{0}'", catalog.CatalogName);
				DisplayErrorLogEntries(catalog.ErrorLog, 1);
				foreach(var schema in catalog.Schemas)
				{
					Console.WriteLine("  Schema '{0}'", schema.SchemaOwner);
					DisplayErrorLogEntries(schema.ErrorLog, 2);
				}
			}
		}


		private static void DisplayErrorLogEntries(List<DBErrorLogEntry> entries, int indentLevel)
		{
			foreach(var entry in entries)
			{
				Console.WriteLine("{0}{1}: {2}: '{3}'", new string(' ', indentLevel * 2), entry.IsWarning ? "Warning" : "Error", entry.EntryTypeAsString, entry.ErrorDescription);
			}
		}


		/// <summary>
		/// Writes the log node specified and its child nodes, in the order in which they were created, indented, to the console.
		/// </summary>
		private static void DisplayLogNode(LogNode toDisplay, int indentLevel)
		{
			Console.WriteLine("{0}{1}", new string(' ', indentLevel * 2), toDisplay.Description);
			foreach(var childNode in toDisplay.Nodes.Values.Cast<LogNode>().OrderBy(n => n.CreationTimeTicks))
			{
				DisplayLogNode(childNode, indentLevel + 1);
			}
		}
		#endregion
	}
}
