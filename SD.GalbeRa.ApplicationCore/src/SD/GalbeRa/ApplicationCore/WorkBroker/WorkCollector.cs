using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.ApplicationCore.WorkBroker
{
	/// <summary>
	/// Class used to collect work items to perform on a project. The work items are merged or split up where necessary to perform optimal work.
	/// </summary>
	public class WorkCollector
	{
		#region Class Member Declarations
		/// <summary>
		/// FIFO order: work items run in the order they were first added, and a merged singleton
		/// keeps the queue slot of the first instance of its type.
		/// </summary>
		private Queue<WorkItemBase> _collectedWork;
		/// <summary>
		/// One entry per singleton work item type, pointing at the instance already queued so later
		/// instances of that type merge into it instead of being queued again.
		/// </summary>
		private Dictionary<Type, WorkItemBase> _workItemSingletonPerType;
		#endregion


		/// <summary>
		/// CTor.
		/// </summary>
		public WorkCollector()
		{
			_collectedWork = new Queue<WorkItemBase>();
			_workItemSingletonPerType = new Dictionary<Type, WorkItemBase>();
		}


		/// <summary>
		/// Adds the work item to the queue and merges it if necessary.
		/// </summary>
		/// <param name="toAdd">Added to queue.</param>
		public void AddWork(WorkItemBase toAdd)
		{
			// Null work is ignored silently, so callers can pass the result of an optional
			// construction without checking.
			if(toAdd == null)
			{
				return;
			}

			if(toAdd.IsSingleton)
			{
				// Keyed on the runtime type, so two different subclasses are never merged with
				// each other even if both are singletons.
				WorkItemBase singleton = _workItemSingletonPerType.GetValue(toAdd.GetType());
				if(singleton != null)
				{
					// The incoming item is folded into the queued one and dropped; it is never run
					// on its own.
					singleton.Merge(toAdd);
					return;
				}
				else
				{
					_workItemSingletonPerType.Add(toAdd.GetType(), toAdd);
				}
			}
			_collectedWork.Enqueue(toAdd);
		}


		/// <summary>
		/// Performs all queued work
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		public void PerformWork(Project currentProject)
		{
			// With nothing queued, no progress handler is needed, so an empty run never throws
			// even without callbacks set.
			if(_collectedWork.Count <= 0)
			{
				// no work to perform, exit
				return;
			}

			// Only the init handler is checked; the start and completed handlers are invoked
			// without a null check below.
			if(TaskProgressInitHandler == null)
			{
				// no task progress handlers given.
				throw new InvalidOperationException("No task progress handlers set");
			}
			// do the work.
			TaskProgressInitHandler(_collectedWork.Count);
			// Items are dequeued as they run, so the collector is empty afterwards and can be
			// reused. A singleton's map entry is removed as it is dequeued, so later singletons
			// of that type are queued anew.
			while(_collectedWork.Count > 0)
			{
				var workItem = _collectedWork.Dequeue();
				if(workItem.IsSingleton)
				{
					_workItemSingletonPerType.Remove(workItem.GetType());
				}
				// The sub task handlers are handed over just before each item runs, so they
				// reflect the handlers set at run time, not at AddWork time.
				workItem.SubTaskProgressInitHandler = this.SubTaskProgressInitHandler;
				workItem.SubTaskProgressTaskCompletedHandler = this.SubTaskProgressTaskCompletedHandler;
				workItem.SubTaskProgressTaskStartHandler = this.SubTaskProgressTaskStartHandler;
				this.TaskProgressTaskStartHandler(workItem.Description);
				workItem.Do(currentProject);
				this.TaskProgressTaskCompletedHandler();
			}
		}



		/// <summary>
		/// Sets the call backs.
		/// </summary>
		/// <param name="callBacks">The call backs.</param>
		public void SetCallBacks(Dictionary<ProgressCallBack, object> callBacks)
		{
			// A missing key yields null for that handler; a value of the wrong delegate type makes
			// the cast throw.
			this.TaskProgressInitHandler = (Action<int>)callBacks.GetValue(ProgressCallBack.InitTasks);
			this.TaskProgressTaskStartHandler = (Action<string>)callBacks.GetValue(ProgressCallBack.TaskStart);
			this.TaskProgressTaskCompletedHandler = (Action)callBacks.GetValue(ProgressCallBack.TaskComplete);
			this.SubTaskProgressInitHandler = (Action<int>)callBacks.GetValue(ProgressCallBack.InitSubtasks);
			this.SubTaskProgressTaskStartHandler = (Action<string>)callBacks.GetValue(ProgressCallBack.SubtaskStart);
			this.SubTaskProgressTaskCompletedHandler = (Action)callBacks.GetValue(ProgressCallBack.SubtaskComplete);
		}

		#region Class Property Definitions
		public Action<int> TaskProgressInitHandler { get; set; }
		public Action<string> TaskProgressTaskStartHandler { get; set; }
		public Action TaskProgressTaskCompletedHandler { get; set; }
		public Action<int> SubTaskProgressInitHandler { get; set; }
		public Action<string> SubTaskProgressTaskStartHandler { get; set; }
		public Action SubTaskProgressTaskCompletedHandler { get; set; }
		/// <summary>
		/// Number of items still queued; merged singletons count once.
		/// </summary>
		public int Count { get { return _collectedWork.Count; } }
		#endregion
	}
}
