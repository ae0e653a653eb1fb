using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData
{
	/// <summary>
	/// Defines a code generation cycle to generate code from a DerivedModelDefinition instance.
	/// </summary>
	public class DerivedModelCodeGenerationTask : CodeGenerationTaskBase
	{
		#region Data or member members
		private DerivedModelDefinition _derivedModel;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DerivedModelCodeGenerationTask"/> class using the given derived model.
		/// </summary>
		/// <param name="derivedModel">The derived model.</param>
		/// <param name="currentProject">The current project.</param>
		public DerivedModelCodeGenerationTask(DerivedModelDefinition derivedModel, Project currentProject)
						: this(derivedModel, derivedModel.GetLastUsedCodeGenerationCyclePreferencesForOutput().Clone(), currentProject)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DerivedModelCodeGenerationTask"/> class using the given derived model and preferences.
		/// </summary>
		/// <param name="derivedModel">The derived model.</param>
		/// <param name="preferences">The preferences.</param>
		/// <param name="currentProject">The current project.</param>
		public DerivedModelCodeGenerationTask(DerivedModelDefinition derivedModel, CodeGenerationCyclePreferences preferences, Project currentProject) : base(preferences, currentProject)
		{
			_derivedModel = derivedModel;
		}


		/// <summary>
		/// Removes this cycle task base. This base doesn't allow this, only implementing classes which are used in .Net defined
		/// collections in designers do based on those collections.
		/// </summary>
		public override void Remove()
		{
			// The main generation task for the model is never removed; only additional tasks can
			// be.
			if(!IsAdditionalCycleTask)
			{
				return;
			}
			// Matched by Id, not Equals, so the entry is still found after its other settings have
			// been edited on the clone.
			var toRemove = _derivedModel.AdditionalCycleTaskPreferences.FirstOrDefault(p => p.Id == this.CyclePreferences.Id);
			if(toRemove == null)
			{
				return;
			}
			_derivedModel.AdditionalCycleTaskPreferences.Remove(toRemove);
		}

		/// <summary>
		/// Updates the underlying storage, if any, with the current cycle preferences
		/// </summary>
		/// <returns>True if the update succeeded, false otherwise.</returns>
		public override bool UpdateCyclePreferences()
		{
			return _derivedModel.UpdateCodeGenerationCyclePreferences(this.CyclePreferences);
		}


		/// <summary>
		/// Inits the given generator
		/// </summary>
		/// <param name="toInitialize">The generator to initialize.</param>
		public override void InitializeGenerator(IGenerator toInitialize)
		{
			base.InitializeGenerator(toInitialize);
			// The derived model itself is enumerated to supply the root elements for the
			// generator.
			toInitialize.RootDerivedElements = _derivedModel.ToHashSet<RootDocumentDefinition>();
		}

		/// <summary>
		/// Allows implementors to do work before the whole runqueue is exeuted.
		/// </summary>
		/// <param name="executingGenerator">The generator which is to execute the runqueue.</param>
		public override void PreExecuteRunQueue(IGenerator executingGenerator)
		{
			base.PreExecuteRunQueue(executingGenerator);
			// Each run queue gets its own reference layer; PostExecuteRunQueue pops it, so the two
			// must stay paired.
			executingGenerator.CycleCache.PushVsNetProjectReferencePerIdCache();
		}

		/// <summary>
		/// Allows implementors to do work after the whole runqueue is exeuted.
		/// </summary>
		/// <param name="executingGenerator">The generator which is to execute the runqueue.</param>
		public override void PostExecuteRunQueue(IGenerator executingGenerator)
		{
			base.PostExecuteRunQueue(executingGenerator);
			executingGenerator.CycleCache.PopVsNetProjectReferencePerIdCache();
		}

		/// <summary>
		/// Gets the name of the source of this cycle which is used to present to the user.
		/// </summary>
		public override string SourceName
		{
			get { return _derivedModel.Name; }
		}


		/// <summary>
		/// Gets the output type description.
		/// </summary>
		public override string OutputTypeDescription
		{
			get { return "Source code"; }
		}


		/// <summary>
		/// Gets the target framework holder
		/// </summary>
		public override ITargetFrameworkHolder TargetFrameworkHolder
		{
			get { return _derivedModel; }
		}

		/// <summary>
		/// Gets the priority for this cycle task. Used to insert the cycle in the run. A lower number means the task with this priority will be
		/// executed sooner. 
		/// </summary>
		public override int Priority
		{
			get
			{
				if(!IsAdditionalCycleTask)
				{
					// The main task returns a fixed priority of 11; additional tasks use the base
					// priority. A lower number runs sooner.
					return 11;
				}
				return base.Priority;
			}
		}
	}
}
