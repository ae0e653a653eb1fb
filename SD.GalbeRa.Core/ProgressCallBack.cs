using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// The kinds of progress callbacks which can be passed to long running actions (plug-ins, workers, importers, syncs), as key in a
	/// callback dictionary; the value is the delegate to call.
	/// </summary>
	public enum ProgressCallBack
	{
		/// <summary>Initializes the number of tasks to perform. Delegate: Action&lt;int&gt;</summary>
		InitTasks,
		/// <summary>A task starts. Delegate: Action&lt;string&gt; (task description)</summary>
		TaskStart,
		/// <summary>A task is completed. Delegate: Action</summary>
		TaskComplete,
		/// <summary>Initializes the number of subtasks of the current task. Delegate: Action&lt;int&gt;</summary>
		InitSubtasks,
		/// <summary>A subtask starts. Delegate: Action&lt;string&gt; (subtask description)</summary>
		SubtaskStart,
		/// <summary>A subtask is completed. Delegate: Action</summary>
		SubtaskComplete,
		/// <summary>Logs a line to the application output. Delegate: ApplicationOutputLogLineCallBack</summary>
		SubTaskName,
		/// <summary>The number of databases found. Delegate: Action&lt;int&gt;</summary>
		AmountOfDatabasesFound,
		/// <summary>A database is processed. Delegate: Action</summary>
		DatabaseProcessed,
		/// <summary>The number of entities found. Delegate: Action&lt;int&gt;</summary>
		AmountOfEntitiesFound,
		/// <summary>An entity is processed. Delegate: Action</summary>
		EntityProcessed,
		/// <summary>Shows a status text. Delegate: Action&lt;string&gt;</summary>
		ShowStatus,
		/// <summary>Shows a sub status text. Delegate: Action&lt;string&gt;</summary>
		SubStatus,
		/// <summary>Sets the number of tasks of an automatic action run from Visual Studio. Delegate: Action&lt;int&gt;</summary>
		AutomaticVsActionSetNumberOfTasks,
		/// <summary>Increases the progress of an automatic action run from Visual Studio with one. Delegate: Action</summary>
		AutomaticVsActionIncreaseProgressWithOne
	}
}
