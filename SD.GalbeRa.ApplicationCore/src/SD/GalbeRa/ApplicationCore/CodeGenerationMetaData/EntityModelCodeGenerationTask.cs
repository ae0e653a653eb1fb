using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData
{
    /// <summary>
    /// CodeGenerationTaskBase class derived to specialize on entity model synchronization code generation tasks.
    /// </summary>
	public class EntityModelCodeGenerationTask : CodeGenerationTaskBase
	{
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityModelCodeGenerationTask" /> class.
        /// </summary>
        /// <param name="cyclePreferences">The cycle preferences.</param>
        /// <param name="currentProject">The current project.</param>
        public EntityModelCodeGenerationTask(CodeGenerationCyclePreferences cyclePreferences, Project currentProject)
            : this(cyclePreferences, currentProject, false)
        {
		}


        /// <summary>
        /// Initializes a new instance of the <see cref="EntityModelCodeGenerationTask" /> class.
        /// </summary>
        /// <param name="cyclePreferences">The cycle preferences.</param>
        /// <param name="currentProject">The current project.</param>
        /// <param name="isAdditionalCycleTask">if set to <c>true</c> [is additional cycle task].</param>
        public EntityModelCodeGenerationTask(CodeGenerationCyclePreferences cyclePreferences, Project currentProject, bool isAdditionalCycleTask = false)
            : base(cyclePreferences, currentProject)
        {
            // Set before anything else because CanBeDisabled, Priority and Remove all branch on
            // this flag.
            this.IsAdditionalCycleTask = isAdditionalCycleTask;
            // The task starts enabled only when it is valid. An invalid task starts disabled.
            this.IsEnabled = this.IsValid;
        }

        #endregion

        #region Members

        /// <summary>
        /// Initial step to initialize a new generator object. All generator related code assignments to the generator object should
        /// be done in this method.
        /// </summary>
        /// <param name="toInitialize">The generator in focus.</param>
        public override void InitializeGenerator(IGenerator toInitialize)
        {
            // Base initialization runs first. The calls below only add the project's elements on
            // top of it.
            base.InitializeGenerator(toInitialize);
            // AddRange appends and nothing here clears or removes duplicates, so initializing the
            // same generator twice lists every element twice. Entities come from GetAllEntities()
            // rather than a collection property.
            toInitialize.Entities.AddRange(this.CurrentProject.GetAllEntities());
            toInitialize.SPCalls.AddRange(this.CurrentProject.SPCalls);
            toInitialize.TvfCalls.AddRange(this.CurrentProject.TvfCalls);
            toInitialize.TypedLists.AddRange(this.CurrentProject.TypedLists);
            toInitialize.TypedViews.AddRange(this.CurrentProject.TypedViews);
            toInitialize.ValueTypes.AddRange(this.CurrentProject.ValueTypes);
        }

		#endregion

        #region Implementation of ICanBecomeInvalid
        /// <summary>
        /// Sets the state to the default state. 
        /// </summary>
        public override void Remove()
        {
            // Only additional cycle tasks have an entry in the project's additional task
            // preferences, so Remove does nothing for the predefined task.
            if(!this.IsAdditionalCycleTask)
            {
                return;
            }
            // Matched on Id. FirstOrDefault means only the first matching preference is removed if
            // the Id occurs more than once.
            var taskPreferenceToRemove = this.CurrentProject.AdditionalEntityModelCycleTaskPreferences.FirstOrDefault(p => p.Id == this.CyclePreferences.Id);
            // There is nothing to remove if the preference was already removed or never stored, so
            // repeated calls are harmless.
            if(taskPreferenceToRemove == null)
            {
                return;
            }
            this.CurrentProject.AdditionalEntityModelCycleTaskPreferences.Remove(taskPreferenceToRemove);
        }

        #endregion

        #region Extra Class Properties/Methods

        /// <summary>
        /// Gets the source name.
        /// </summary>
        /// <value>The source name.</value>
        public override string SourceName
        {
            get
            {
                return ApplicationConstants.EntityModelCodeGenerationTaskSourceName;
            }
        }

        /// <summary>
        /// Gets the type of the output.
        /// </summary>
        /// <value>The type of the output.</value>
        public override string OutputTypeDescription
        {
            get
            {
                return "Source code";
            }
        }

        /// <summary>
        /// Gets a flag indicating whether queue processing is supported on a per group basis. If false, queue processing per group isn't supported, but processing all queue items in the initial call is.
        /// Override in derived class to enable support for group based queue processing. The default is false.
        /// </summary>
        public override bool SupportsQueueProcessingPerGroup
        {
            get
            {
                // Overrides the base default of false, so queue items can be processed per group.
                return true;
            }
        }

        #endregion

        #region Class Property Declarations
        /// <summary>
        /// Gets the priority for this task. Used to determine which tasks should run first, e.g. higher priority tasks run earlier. Tasks with the same
        /// priority will be run in random order.
        /// </summary>
        /// <remarks>Predefined tasks get a fixed priority of 12; additional cycle tasks use the base priority.</remarks>
        public override int Priority
        {
            get
            {
                // The predefined task always reports priority 12. Additional cycle tasks fall back
                // to the base priority.
                if(!this.IsAdditionalCycleTask)
                {
                    return 12;
                }
                else
                {
                    return base.Priority;
                }
            }
        }
		#endregion

        /// <summary>
        /// Gets a value indicating whether this instance can be enabled or disabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can be disabled; otherwise, <c>false</c>.
        /// </value>
        protected override bool CanBeDisabled
        {
            // The predefined task can never be disabled. Only additional cycle tasks can be
            // switched off.
            get { return this.IsAdditionalCycleTask; }
        }
    }
}
