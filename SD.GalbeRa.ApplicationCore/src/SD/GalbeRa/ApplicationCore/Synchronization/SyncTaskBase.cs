using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.Synchronization
{
	/// <summary>
	/// Base class for sync tasks.
	/// </summary>
	public abstract class SyncTaskBase
	{
		#region Class Member Declarations
		private Dictionary<ProgressCallBack, object> _callbacksToUse;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		protected SyncTaskBase()
		{
			_callbacksToUse = new Dictionary<ProgressCallBack, object>();
		}


		/// <summary>
		/// Performs the actual synchronization task
		/// </summary>
		public LogNode PerformSync()
		{
			// Both the project and the preferences must be set before a run; otherwise an
			// InvalidOperationException is thrown before any data is collected.
			if(this.CurrentProject == null)
			{
				throw new InvalidOperationException("Current Project is null");
			}
			if(this.Preferences == null)
			{
				throw new InvalidOperationException("Preferences is null");
			}

			// collect the data into class members
			CollectDataToProcess();

			// log node to fill via the sync methods below
			var returnLogNode = new LogNode(this.TaskResultDescription, LogNodeType.HighLevelDescription);
			// Work chunks run after data collection, because they read the collected members.
			PerformWork(returnLogNode);
			return returnLogNode;
		}


		/// <summary>
		/// Sets the callbacks to use. Callbacks already present in the internal collection are overwritten.
		/// </summary>
		/// <param name="callbacks">The callbacks.</param>
		public void SetCallbacks(Dictionary<ProgressCallBack, object> callbacks)
		{
			// Existing keys are overwritten; keys not passed in are kept.
			foreach(var c in callbacks)
			{
				_callbacksToUse[c.Key] = c.Value;
			}
		}


		/// <summary>
		/// Performs the work on all mappings collected, given the current preferences, project definition and selected target part (TopLevelObject)
		/// </summary>
		private void PerformWork(LogNode parentLogNode)
		{
			// process the resulting chunks of work, collected by the derived class.
			foreach(var chunkToProcess in CollectWork())
			{
				// add the result of the work chunk to the parent log node if the work chunk returned one
				var netLogToUse = chunkToProcess();
				// A chunk that returns null, such as one for a disabled option, adds no log entry.
				if(netLogToUse != null)
				{
					parentLogNode.Nodes.Add(Guid.NewGuid(), netLogToUse);
				}
			}
		}




		/// <summary>
		/// Simple ToString override which returns a descriptive string including the sources
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("{0} to sync '{1}' using meta-data obtained from '{2}'", this.TypeDescription, this.InvolvedElementsDescription, this.SourceDescription);
		}


		/// <summary>
		/// Hook for collecting the data to process. Should set the _mappingToProcess or _mappingsToProcess collection class members
		/// </summary>
		protected virtual void CollectDataToProcess()
		{
			// empty, override in derived class
		}


		/// <summary>
		/// Should return a list of functions which should be executed in order. If a function returns a value (!=null), it will be added
		/// to the log node of the task.
		/// </summary>
		/// <returns></returns>
		protected abstract List<Func<LogNode>> CollectWork();


		/// <summary>
		/// Gets all mappings for all source mapping sets with tables in the schemas which have a sync source in the toFilterOn set
		/// </summary>
		/// <param name="toFilterOn">To filter on.</param>
		/// <returns></returns>
		protected IEnumerable<EntityMapping> GetAllMappingsWithTablesInSchemasWithSyncSource(HashSet<SyncSourceType> toFilterOn)
		{
			// first filter the schemas in the project meta model
			var filteredSchemas = this.CurrentProject.MetaData.GetAllSchemasFilteredBySyncSource(toFilterOn);
			var tables = new HashSet<DBTable>();
			var driversToCheck = new HashSet<string>();
			foreach(var s in filteredSchemas)
			{
				tables.AddRange(s.Tables);
				driversToCheck.Add(s.ParentCatalog.UsedDriverID);
			}
			// Mappings are looked up per driver used by the filtered schemas and kept only if
			// their target is one of those schemas' tables. A project with no matching schemas
			// yields an empty sequence.
			return from d in driversToCheck
						from m in CurrentProject.MappingData.GetAllEntityMappings(d)
						select new {d, m}
						into a
						where tables.Contains(a.m.MappedTarget)
						select a.m;
		}

		#region Class Property Declarations
		/// <summary>
		/// Gets the callbacks set.
		/// </summary>
		/// <value>The callbacks set.</value>
		protected Dictionary<ProgressCallBack, object> CallbacksSet
		{
			get { return _callbacksToUse; }
		}


		/// <summary>
		/// Gets or sets the current project.
		/// </summary>
		/// <value>The current project.</value>
		public Project CurrentProject { get; set; }


		/// <summary>
		/// Gets the result description before the actual results are added. can be empty or null, in which case a default description will be created.
		/// </summary>
		protected abstract string TaskResultDescription { get;}

	
		/// <summary>
		/// Returns a description of this task, e.g. 'Refetch entity signatures'
		/// </summary>
		public virtual string TypeDescription
		{
			get
			{
				return "Sync Task";
			}
		}

		/// <summary>
		/// Returns a description of what this task takes as source, e.g. "Project defintion" 
		/// </summary>
		public virtual string SourceDescription
		{
			get
			{
				return "The world";
			}
		}

		/// <summary>
		/// Returns a description of the involved elements, e.g. 'entityname'
		/// </summary>
		public virtual string InvolvedElementsDescription
		{
			get
			{
				return "None";
			}
		}


		/// <summary>
		/// Gets or sets the preferences.
		/// </summary>
		/// <value>The preferences.</value>
		public UserConfiguration Preferences { get; set; }
		#endregion
	}
}
