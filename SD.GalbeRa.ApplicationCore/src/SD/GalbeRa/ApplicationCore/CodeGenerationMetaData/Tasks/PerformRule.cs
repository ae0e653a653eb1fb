using System.Linq;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Task rule object which represents a performRule XML node
	/// </summary>
	public class PerformRule : TaskRule
	{
		/// <summary>
		/// Ctor, the perform rule is for performing projects, i.e. the project target element type
		/// </summary>
		public PerformRule()
			: base(FrameworkSettingTargetElementType.Project)
		{
		}


		/// <summary>
		/// Evaluates the rule specified in this object and returns true if it evaluates to true, false otherwise. If it's not set it will return true.
		/// </summary>
		/// <param name="currentProject">The current project from which to fetch required value settings</param>
		/// <returns>true if the rule evaluates to true (or there is no rule), false otherwise</returns>
		public bool Evaluate(Project currentProject)
		{
			// pass in null for the current entity instance
			return base.Evaluate(currentProject, null);
		}


		/// <summary>
		/// Gets the name of the root xml node this object.
		/// </summary>
		public override string XmlRootName
		{
			// This rule is built with the Project target element type. Evaluate(Project) passes
			// null as the entity, so it runs once per project and has no entity to read.
			get { return "performRule"; }
		}
	}
}
