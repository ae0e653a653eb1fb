using System;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.ApplicationCore.WorkBroker
{
	/// <summary>
	/// Abstract base class for work items. 
	/// </summary>
	public abstract class WorkItemBase
	{
		/// <summary>
		/// Performs the work on the elements in the current project given
		/// </summary>
		/// <param name="currentProject">The current project containing the elements to process.</param>
		public abstract void Do(Project currentProject);

		/// <summary>
		/// CTor
		/// </summary>
		protected WorkItemBase() : this(false)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="isSingleton">Flag if instance is a singleton (only one allowed per type)</param>
		protected WorkItemBase(bool isSingleton)
		{
			// Fixed at construction; the collector reads it to decide whether instances of this
			// type are merged.
			this.IsSingleton = isSingleton;
		}


		/// <summary>
		/// Merges the given work item with the current workitem
		/// </summary>
		/// <param name="toMerge">To merge.</param>
		public virtual void Merge(WorkItemBase toMerge)
		{
		}


		#region Class Property Definitions
		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the sub task progress init handler.
		/// </summary>
		public Action<int> SubTaskProgressInitHandler { get; set; }

		/// <summary>
		/// Gets or sets the sub task progress task start handler.
		/// </summary>
		public Action<string> SubTaskProgressTaskStartHandler { get; set; }

		/// <summary>
		/// Gets or sets the sub task progress task completed handler.
		/// </summary>
		public Action SubTaskProgressTaskCompletedHandler { get; set; }
		
		/// <summary>
		/// Gets a value indicating whether this instance is singleton (only one allowed per type).
		/// </summary>
		public bool IsSingleton { get; private set; }
		#endregion
	}
}
