using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.ApplicationCore.WorkBroker
{
	/// <summary>
	/// Class which is used to propagate the changes to the project if the auto assign type converter flag is set after it was unset, or vice versa. This setting is a project level setting.
	/// </summary>
	public class AutoAssignTypeConverterChangePropagator : WorkItemBase
	{
		/// <summary>
		/// CTor
		/// </summary>
		public AutoAssignTypeConverterChangePropagator()
		{
			// Fixed text shown through the task start progress handler when this item runs.
			this.Description = "AutoAssignTypeConverterToFieldMapping change propagation";
		}



		/// <summary>
		/// Performs the work on the elements in the current project given
		/// </summary>
		/// <param name="currentProject">The current project containing the elements to process.</param>
		public override void Do(Project currentProject)
		{
			// Not a singleton, so each queued instance repeats this project-wide pass.
			currentProject.MappingData.AutoAssignTypeConverters(currentProject);
		}
	}
}
