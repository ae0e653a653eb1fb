using System.Linq;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData
{
	/// <summary>
	/// Task for code generation from a project.
	/// </summary>
	public class ProjectCodeGenerationTask : CodeGenerationTaskBase
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="cyclePreferences">The cycle preferences.</param>
		/// <param name="currentProject">Current project.</param>
		public ProjectCodeGenerationTask(CodeGenerationCyclePreferences cyclePreferences, SD.GalbeRa.ApplicationCore.ProjectClasses.Project currentProject)
			: base(cyclePreferences, currentProject)
		{
			// Marks this task as one run in an additional cycle, which is why Remove takes its
			// preferences out of the project.
			this.IsAdditionalCycleTask = true;
		}


		/// <summary>
		/// Initializes the specified generator, preparing it with the elements of the current project.
		/// </summary>
		/// <param name="toInitialize">The toInitialize.</param>
		public override void InitializeGenerator(IGenerator toInitialize)
		{
			// The base initialization runs first; the element lists below are then appended to
			// whatever it set up.
			base.InitializeGenerator(toInitialize);
			toInitialize.Entities.AddRange(this.CurrentProject.GetAllEntities());
			toInitialize.SPCalls.AddRange(this.CurrentProject.SPCalls);
			toInitialize.TvfCalls.AddRange(this.CurrentProject.TvfCalls);
			toInitialize.TypedLists.AddRange(this.CurrentProject.TypedLists);
			toInitialize.TypedViews.AddRange(this.CurrentProject.TypedViews);
			toInitialize.ValueTypes.AddRange(this.CurrentProject.ValueTypes);
			// Each derived model definition is added as a range, so the generator gets the
			// elements inside every model, not the models themselves.
			foreach(DerivedModel.DerivedModelDefinition toAdd in this.CurrentProject.DerivedModels)
			{
				toInitialize.RootDerivedElements.AddRange(toAdd);
			}
		}


		/// <summary>
		/// Removes the project element as use for the additional cycle from the project it runs against.
		/// </summary>
		public override void Remove()
		{
			// Matches on the preferences Id; if no entry matches, the project is left unchanged
			// and nothing is thrown.
			var elementToRemove = this.CurrentProject.AdditionalProjectCycleTaskPreferences.FirstOrDefault(p => p.Id == this.CyclePreferences.Id);
			if(elementToRemove == null)
			{
				return;
			}
			this.CurrentProject.AdditionalProjectCycleTaskPreferences.Remove(elementToRemove);
		}


		/// <summary>
		/// Gets the name of the source to use to report to the user
		/// </summary>
		public override string SourceName
		{
			get { return "Project"; }
		}


		/// <summary>
		/// Gets the type of output description.
		/// </summary>
		public override string OutputTypeDescription
		{
			get { return "Source code"; }
		}


	}
}
