using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using System.Collections;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface for taskgroup instances
	/// </summary>
	public interface ITaskGroup : ITaskGroupElement, ISupportedAspectsInfo, INotifyAsChanged, IEnumerable {
		/// <summary>
		/// Gets the number of tasks contained in this taskgroup instance.
		/// </summary>
		/// <returns>number of tasks</returns>
		int GetNumberOfTasks();
		/// <summary>
		/// Loads the task performer assemblies for all tasks in this group.
		/// </summary>
		/// <param name="executingGenerator">The generator executing this taskgroup.</param>
		void LoadTaskPerformerAssemblies(IGenerator executingGenerator);

		#region Class Property Declarations
		/// <summary>
		/// Gets the number of steps which can be counted in this taskgroup. 
		/// </summary>
		/// <param name="executingGenerator">The generator executing this taskgroup.</param>
		/// <returns>number of steps _if_ all subtask groups are executed, not how many steps are _going_ to be performed when executing this instance</returns>
		int GetNumberOfStepsToPerform(IGenerator executingGenerator);
		/// <summary>
		/// Gets a single element by index.
		/// </summary>
		ITaskGroupElement this[int index] { get; }

		/// <summary>
		/// Gets the number of items in this list
		/// </summary>
		int Count { get; }
		#endregion
	}
}
