using System;

namespace SD.GalbeRa.Core.GeneralDataStructures
{
	/// <summary>
	/// Flags enum for the type of a LogNode. The log viewer tests the Information, Message, Error, Warning and Modification flags and writes
	/// one attribute per set flag; a node with none of these (e.g. a header) is always shown.
	/// </summary>
	[Flags]
	public enum LogNodeType
	{
		/// <summary>
		/// Node without a type flag, e.g. a header or grouping node.
		/// </summary>
		HeaderNode = 0,
		/// <summary>Informational node</summary>
		Information = 0x1,
		/// <summary>Normal message</summary>
		Message = 0x2,
		/// <summary>Error</summary>
		Error = 0x4,
		/// <summary>Warning</summary>
		Warning = 0x8,
		/// <summary>A change made to the project</summary>
		Modification = 0x10,
		/// <summary>A change made to the project because of data elsewhere (e.g. a refreshed catalog)</summary>
		DataDependentUpdate = Modification | 0x20,
		/// <summary>Refresh of relational model data</summary>
		Refresh = Modification | 0x40,
		/// <summary>A log line</summary>
		Log = Message | 0x80,
		/// <summary>A remark</summary>
		Remark = Message | 0x100,
		/// <summary>A detail</summary>
		Detail = Message | 0x200,
		/// <summary>Description of a result</summary>
		ResultDescription = Information | 0x400,
		/// <summary>High level description</summary>
		HighLevelDescription = Information | 0x800,
		/// <summary>Node which groups other nodes</summary>
		ContainingNode = 0x1000,
		/// <summary>Sub header node</summary>
		SubHeaderNode = 0x2000,
		/// <summary>Node for an action</summary>
		ActionNode = 0x4000,
		/// <summary>Node for an event, e.g. a task run</summary>
		Event = 0x8000,
		/// <summary>Start of a method executed</summary>
		ExecuteMethodStart = Event | 0x10000,
		/// <summary>Task</summary>
		Task = 0x20000,
		/// <summary>Task group</summary>
		TaskGroup = 0x40000,
		/// <summary>Entity</summary>
		Entity = 0x80000,
		/// <summary>Entity which was updated</summary>
		EntityUpdated = Entity | Modification,
		/// <summary>Typed view</summary>
		TypedView = 0x100000,
		/// <summary>Typed view which was updated</summary>
		TypedViewUpdated = TypedView | Modification,
		/// <summary>Stored procedure call</summary>
		SPCall = 0x200000,
		/// <summary>Stored procedure call which was updated</summary>
		SPCallUpdate = SPCall | Modification,
		/// <summary>Table valued function call</summary>
		TvfCall = 0x400000,
		/// <summary>Table valued function call which was updated</summary>
		TvfCallUpdated = TvfCall | Modification,
		/// <summary>Relationships</summary>
		Relationships = 0x800000
	}
}
