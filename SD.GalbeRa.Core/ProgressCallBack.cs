using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// The kinds of progress callbacks which can be passed to long running actions (plug-ins, workers, importers, syncs), as key in a
	/// callback dictionary; the value is the delegate to call. Callers which set the callbacks and callers which read them name several
	/// kinds differently: those names are declared as aliases of the value they stand for, so a callback set under one name is found
	/// under the other.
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
		LogLineToApplicationOutput,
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
		AutomaticVsActionIncreaseProgressWithOne,

		#region Aliases
		/// <summary>Same as InitTasks.</summary>
		TaskProgressInit = InitTasks,
		/// <summary>Same as InitTasks.</summary>
		TaskInit = InitTasks,
		/// <summary>Same as TaskStart.</summary>
		TaskProgressTaskStart = TaskStart,
		/// <summary>Same as TaskStart.</summary>
		StartTaskCall = TaskStart,
		/// <summary>Same as TaskStart.</summary>
		TaskStarted = TaskStart,
		/// <summary>Same as TaskComplete.</summary>
		TaskProgressTaskCompleted = TaskComplete,
		/// <summary>Same as TaskComplete.</summary>
		TaskTaskCompletedCall = TaskComplete,
		/// <summary>Same as TaskComplete.</summary>
		TaskCompleted = TaskComplete,
		/// <summary>Same as InitSubtasks.</summary>
		SubTaskProgressInit = InitSubtasks,
		/// <summary>Same as InitSubtasks.</summary>
		SubtaskInit = InitSubtasks,
		/// <summary>Same as InitSubtasks.</summary>
		SubTaskStart = InitSubtasks,
		/// <summary>Same as SubtaskStart.</summary>
		SubTaskProgressTaskStart = SubtaskStart,
		/// <summary>Same as SubtaskStart.</summary>
		SubTaskStartTaskCall = SubtaskStart,
		/// <summary>Same as SubtaskStart.</summary>
		SubTaskStarted = SubtaskStart,
		/// <summary>Same as SubtaskComplete.</summary>
		SubTaskProgressTaskCompleted = SubtaskComplete,
		/// <summary>Same as SubtaskComplete.</summary>
		SubtaskTaskCompletedCall = SubtaskComplete,
		/// <summary>Same as SubtaskComplete.</summary>
		SubTaskCompleted = SubtaskComplete,
		/// <summary>Same as LogLineToApplicationOutput.</summary>
		SubTaskName = LogLineToApplicationOutput,
		/// <summary>Same as InitTasks: sets the maximum of the progress.</summary>
		ProgressMaximumSet = InitTasks,
		/// <summary>Same as TaskStart: sets the text of the progress.</summary>
		SetProgressCommentText = TaskStart,
		/// <summary>Same as TaskComplete: increments the progress.</summary>
		ProgressIncremented = TaskComplete,
		/// <summary>Same as InitSubtasks: sets the maximum of the process progress.</summary>
		ProcessCountMaximumSet = InitSubtasks,
		/// <summary>Same as SubtaskStart: sets the text of the process progress.</summary>
		SetProcessCommentText = SubtaskStart,
		/// <summary>Same as SubtaskComplete: increments the process progress.</summary>
		ProcessIncremented = SubtaskComplete,
		#endregion
	}
}
