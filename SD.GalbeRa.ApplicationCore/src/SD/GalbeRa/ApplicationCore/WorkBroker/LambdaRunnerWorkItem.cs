using System;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.ApplicationCore.WorkBroker
{
    /// <summary>
    /// Workitem which simply invokes a lambda with a project as the only parameter
    /// </summary>
    public class LambdaRunnerWorkItem : WorkItemBase
    {
        /// <summary>
        /// Processes the current work item by invoking the do func with the project, if both are set.
        /// </summary>
        /// <param name="currentProject">The current project.</param>
        public override void Do(Project currentProject)
        {
            // A missing project or missing action makes this a no-op rather than an error.
            if(currentProject == null || this.DoFunc == null)
            {
                return;
            }
            this.DoFunc(currentProject);
        }

        /// <summary>
        /// Gets or sets the do func.
        /// </summary>
        public Action<Project> DoFunc { get; set; }
    }
}
