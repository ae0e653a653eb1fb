using System.Collections.Generic;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface for task instances
	/// </summary>
	public interface ITask : ITaskGroupElement, ISupportedAspectsInfo, INotifyAsChanged {
		#region Class Member Declarations
		/// <summary>
		/// Loads the task performer assembly from the specified paths.
		/// </summary>
		/// <param name="fullTaskPerformersPath">Task performer path.</param>
		/// <param name="additionalTaskPerformersPath">Additional task performer path.</param>
		void LoadTaskPerformerAssembly(string fullTaskPerformersPath, string additionalTaskPerformersPath);
		#endregion

		#region Class Property Declarations
		/// <summary>
		/// Gets/sets the name of the assembly containing the task performer class
		/// </summary>
		string AssemblyFilename { get; set; }
		/// <summary>
		/// Gets/sets the task performer class.
		/// </summary>
		string TaskPerformerClass { get; set; }
		/// <summary>
		/// Gets the parameter definitions for this task.
		/// </summary>
		Dictionary<string, TaskParameter> Parameters { get; }
		/// <summary>
		/// Gets/sets the task performer object of this task
		/// </summary>
		ITaskPerformer Performer { get; set; }
		#endregion
	}
}
