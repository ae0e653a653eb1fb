using System;
using System.Diagnostics;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// Writes the trace output of the runtime, e.g. the enter and exit of the query engine's methods, to the trace listeners.
	/// </summary>
	public static class TraceHelper
	{
		/// <summary>
		/// Writes the message with its category to the trace listeners if the condition is true.
		/// </summary>
		/// <param name="condition">The condition, typically a level of a trace switch, e.g. DynamicQueryEngineBase.Switch.TraceInfo.</param>
		/// <param name="message">The message, e.g. the name of the method traced.</param>
		/// <param name="category">The category, e.g. "Method Enter".</param>
		public static void WriteLineIf(bool condition, string message, string category)
		{
			Trace.WriteLineIf(condition, message, category);
		}
	}
}
