using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.Synchronization
{
	/// <summary>
	/// Sync task which syncs a DB model with a project. The model is (re)retrieved from the database and migrated into the project 
	/// </summary>
	public class SyncWithDatabaseTask : SyncTaskBase
	{
		#region Class Member Declarations
		private string _driverID;
		private DatabaseDriverConfiguration _dbDriverConfiguration;
		private Dictionary<string, List<DBSchemaElementNameContainer>> _selectedElementsToRetrieveFromProject;
		private Dictionary<string, List<DBSchemaElementNameContainer>> _selectedElementsToRetrieveByUser;
		private List<DBCatalog> _populatedCatalogs;
		private DBDriverBase _driverToUse;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="driverID">ID of the driver in the configuration to use for the database worker object</param>
		/// <param name="elementsToRetrieveFromProject">Dictionary of all elements with their subcontent which have to be retrieved from the database, used to update existing elements or to add to the project.</param>
		public SyncWithDatabaseTask(string driverID, Dictionary<string, List<DBSchemaElementNameContainer>> elementsToRetrieveFromProject)
		{
			ArgumentVerifier.ShouldBeTrue(s => !String.IsNullOrEmpty(driverID), driverID, "driverID is empty");
			ArgumentVerifier.CantBeNull(elementsToRetrieveFromProject, "selectedElements");
			_driverID = driverID;
			// The configuration is resolved here so an unknown driver ID fails at construction
			// rather than while the task runs; the driver instance itself is resolved later, when
			// metadata is retrieved.
			_dbDriverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(_driverID);
			if(_dbDriverConfiguration == null)
			{
				throw new ArgumentOutOfRangeException(string.Format("No driver configuration found for specified driverID '{0}'", driverID));
			}
			_selectedElementsToRetrieveFromProject = elementsToRetrieveFromProject;
		}


		/// <summary>
		/// Collects the work to do asynchronously in this task.
		/// </summary>
		/// <returns></returns>
		protected override List<Func<LogNode>> CollectWork()
		{
			// The steps run in this order because each depends on the previous one: migration
			// reads _populatedCatalogs filled by the retrieval step, and auto-mapping only sees
			// entities left unmapped after the refreshed model is in place.
			return new List<Func<LogNode>>
			{
				() => ObtainMetaDataFromDatabase(),
				() => MigrateModelToNewPopulatedCatalogs(),
				() => AutoMapUnmappedEntities()
			};
		}


		/// <summary>
		/// Automaps the unmapped entities to targets
		/// </summary>
		/// <returns></returns>
		private LogNode AutoMapUnmappedEntities()
		{
			// Null is passed for the first argument, so no specific entity set is given.
			return this.CurrentProject.AutoMapUnmappedEntitiesToTargets(null, _driverID, true, this.CallbacksSet);
		}
		

		/// <summary>
		/// Migrates the metadata of the driver used in this task to the current project.
		/// </summary>
		/// <returns></returns>
		private LogNode MigrateModelToNewPopulatedCatalogs()
		{
			return this.CurrentProject.RefreshMetaData(_driverID, _populatedCatalogs, this.Preferences, this.CallbacksSet);
		}
		

		/// <summary>
		/// Obtains the meta data from database.
		/// </summary>
		/// <returns></returns>
		private LogNode ObtainMetaDataFromDatabase()
		{
			// A driver supplied through DriverToUse takes precedence; the cache is consulted only
			// when none was set.
			if(_driverToUse == null)
			{
				_driverToUse = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(_driverID, false);
			}
			if(_driverToUse == null)
			{
				throw new ArgumentOutOfRangeException(string.Format("No driver instance found for specified driverID '{0}'", _driverID));
			}
			// Retrieval uses the user-selected elements, not the project elements passed to the
			// constructor. If SelectedElementsToRetrieveByUser was never set, null is passed to
			// the driver.
			_populatedCatalogs = _driverToUse.PopulateCatalogs(CallbacksSet, _selectedElementsToRetrieveByUser);
			LogNode toReturn = new LogNode(string.Format("Results of metadata retrieval for database type '{0}'", _dbDriverConfiguration.DatabaseShortName), LogNodeType.Information);
			foreach(var catalog in _populatedCatalogs)
			{
				var catalogNode = new LogNode(string.Format("Actions taken for catalog '{0}'", catalog.CatalogName), LogNodeType.Detail);
				toReturn.Nodes.Add(Guid.NewGuid(), catalogNode);
				// Catalog-level messages are logged before the schema nodes so they appear first
				// under the catalog.
				foreach(var message in catalog.ErrorLog)
				{
					catalogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("{0}: '{1}'", message.EntryTypeAsString, message.ErrorDescription), message.IsWarning ? LogNodeType.Warning : LogNodeType.Error));
				}
				foreach(var schema in catalog.Schemas)
				{
					var schemaNode = new LogNode(string.Format("Actions taken for schema '{0}'", schema.SchemaOwner), LogNodeType.Detail);
					catalogNode.Nodes.Add(Guid.NewGuid(), schemaNode);
					// Every schema returned by the driver is reported as retrieved, even when its
					// error log below contains errors.
					schemaNode.Nodes.Add(Guid.NewGuid(), new LogNode("Meta data retrieved", LogNodeType.Information));

					foreach (var message in schema.ErrorLog)
					{
						schemaNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("{0}: '{1}'", message.EntryTypeAsString, message.ErrorDescription), message.IsWarning ? LogNodeType.Warning : LogNodeType.Error));
					}
				}
			}
			// Nodes only stays empty when the driver returned no catalogs, since every catalog
			// adds a node. An explicit entry keeps the result from showing as blank.
			if(toReturn.Nodes.Count <= 0)
			{
				toReturn.Nodes.Add(Guid.NewGuid(), new LogNode("No actions taken", LogNodeType.Information));
			}
			return toReturn;
		}


		/// <summary>
		/// Gets a description of the elements involved in this syncing task. 
		/// </summary>
		/// <returns></returns>
		private string GetInvolvedElementsDescription()
		{
			// One line per key in the project selection, e.g. a key with schemas "dbo" and "sales"
			// gives "key: dbo, sales".
			var toReturn = new List<string>(_selectedElementsToRetrieveFromProject.Select(kvp => $"{kvp.Key}: {string.Join(", ", kvp.Value.Select(c => c.SchemaName).ToArray())}"));
			return string.Join(Environment.NewLine, toReturn);
		}


		#region Class Property Definitions
		/// <summary>
		/// Gets the description of this task
		/// </summary>
		protected override string TaskResultDescription
		{
			get { return string.Format("Results of synchronization of relational model elements with database elements from database of type '{0}'", _dbDriverConfiguration.DatabaseShortName); }
		}


		/// <summary>
		/// Gets the selected elements to retrieve from the project.
		/// </summary>
		public Dictionary<string, List<DBSchemaElementNameContainer>> SelectedElementsToRetrieveFromProject
		{
			get
			{
				// When the driver treats element names case-insensitively, keys are lowered with
				// the current culture. Two keys differing only in case then collide and
				// ToDictionary throws.
				return _selectedElementsToRetrieveFromProject.ToDictionary(v => _dbDriverConfiguration.CaseSensitiveElementNames ? v.Key : v.Key.ToLower(System.Globalization.CultureInfo.CurrentCulture), v => v.Value);
			}
		}

		
		/// <summary>
		/// Gets or sets the selected elements to retrieve by user.
		/// </summary>
		public Dictionary<string, List<DBSchemaElementNameContainer>> SelectedElementsToRetrieveByUser
		{
			get
			{
				// Returns a copy of the dictionary; throws if the setter was never called, because
				// the field is still null then.
				return _selectedElementsToRetrieveByUser.ToDictionary(v => v.Key, v => v.Value);
			}
			set
			{
				ArgumentVerifier.CantBeNull(value, "value");
				// The incoming dictionary is copied, so later changes by the caller don't affect
				// what this task retrieves; the lists inside are shared, not copied.
				_selectedElementsToRetrieveByUser = value.ToDictionary(v => v.Key, v => v.Value);
			}
		}


		/// <summary>
		/// Gets a short description of what type of task this is
		/// </summary>
		public override string TypeDescription
		{
			get { return "Sync with a database"; }
		}


		/// <summary>
		/// Gets a description of the source of this task, e.g. a database server or a .NET solution or project.
		/// </summary>
		public override string SourceDescription
		{
			get { return _dbDriverConfiguration.DatabaseShortName; }
		}


		/// <summary>
		/// Gets a description of the elements which are involved in the changes.
		/// </summary>
		public override string InvolvedElementsDescription
		{
			get { return GetInvolvedElementsDescription(); }
		}


		/// <summary>
		/// Gets the Driver ID.
		/// </summary>
		public string DriverID
		{
			get { return _driverID; }
		}


		/// <summary>
		/// Sets the driver instance to use instead of the instance obtained from the driver cache. 
		/// </summary>
		/// <value>The driver instance to use.</value>
		public DBDriverBase DriverToUse
		{
			// Set this before the task runs to bypass the driver cache, for instance to reuse an
			// already connected driver instance.
			set { ArgumentVerifier.CantBeNull(value, "value");  _driverToUse = value; }
		}
		#endregion
	}
}
