using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface defintion for code generation task performer classes
	/// </summary>
	public interface ITaskPerformer {
		#region Class Member Declarations
		/// <summary>
		/// Performs the defined task using the generator object instance and the vital directives from the task defintion.
		/// </summary>
		/// <param name="executingGenerator">Generator which executes this task.</param>
		/// <param name="taskDefinition">Definition of task to perform.</param>
		void Perform(IGenerator executingGenerator, ITask taskDefinition);

		/// <summary>
		/// Performs the defined task using the generator object instance and the vital directives from the task defintion.
		/// </summary>
		/// <param name="executingGenerator">Generator which executes this task.</param>
		/// <param name="taskDefinition">Definition of task to perform.</param>
		/// <param name="parameters">The parameters for this run. This set of parameters should be used during the run instead of
		/// the standard parameters of the task definition. Used for multi-cycle code generation.</param>
		void Perform(IGenerator executingGenerator, ITask taskDefinition, Dictionary<string, TaskParameter> parameters);
		#endregion

		#region Class Property Declarations
		/// <summary>
		/// Gets the value if the execution of this task is rewarded by success or by failure.
		/// </summary>
		bool PerformResult { get; }
		/// <summary>
		/// Gets the executing generator.
		/// </summary>
		IGenerator ExecutingGenerator { get; }

		/// <summary>
		/// Gets the active task during performer run.
		/// </summary>
		ITask ActiveTask { get; }

		/// <summary>
		/// Gets/sets the log line handler to use.
		/// </summary>
		LogLineInApplicationOutputCallBack LogLineHandlerToUse { get; set; }
		#endregion
	}
}
