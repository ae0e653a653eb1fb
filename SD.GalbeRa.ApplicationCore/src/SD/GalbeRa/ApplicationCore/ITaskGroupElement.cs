using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface for task taskgroupelement implementations
	/// </summary>
	public interface ITaskGroupElement : ISupportedAspectsInfo, INotifyAsChanged {
		/// <summary>
		/// Performs this task / taskgroup using the generator over which the scenario is executing
		/// </summary>
		/// <param name="executingGenerator">The generator executing this task group.</param>
		/// <param name="parentNode">parent log node to which to write log to</param>
		/// <returns>true if succeeded, false otherwise</returns>
		bool Perform(IGenerator executingGenerator, LogNode parentNode);

		/// <summary>
		/// Creates a full clone (if needed) of this task / taskgroup
		/// </summary>
		/// <returns>cloned instance of this instance</returns>
		TaskGroupElement Clone();

		/// <summary>
		/// Gets/sets the name. Shouldn't be longer than 100 chars
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets/sets the names of the tasks_#content# or tasks#content# names this task depends on. This is used to resolve execution dependencies between calls, for example, the task could depend on
		/// the output of another task. Be as precise as possible, so the name of the target tasksheet and the taskname should always be in. If #content# is used, the dependency will hold for both usages,
		/// e.g. the _#content# and #content#.
		/// </summary>
		List<string> Dependencies { get; }

		/// <summary>
		/// Gets/sets the log line handler to use.
		/// </summary>
		LogLineInApplicationOutputCallBack LogLineHandler { get; set; }

		/// <summary>
		/// Gets/sets the type of the task group element (Task / TaskGroup)
		/// </summary>
		TaskGroupElementType Type { get; }


		/// <summary>
		/// Gets/sets a value indicating whether this instance requires it and all its dependent tasks to run with a wiped cache. 
		/// </summary>
		bool RequiresCleanCache { get; set; }

		/// <summary>
		/// Gets/sets a comment with more information for the user about this element
		/// </summary>
		string Description { get; set; }

		/// <summary>
		/// Gets/sets the element log node.
		/// </summary>
		LogNode ElementLogNode { get; set; }

		/// <summary>
		/// Gets/sets the display name.
		/// </summary>
		string DisplayName { get; set; }

		/// <summary>
		/// Gets the name to use for logging.
		/// </summary>
		string NameToUseForLogging { get; }

		/// <summary>
		/// Gets/sets the name of the database driver this task should be executed for. Initially set by setting the attribute specificfor driver on the delieveredwith task tag in the scenario (codegenerationmetadata).
		/// </summary>
		string ForSpecificDatabase { get; set; }
	}
}
