using System;
using SD.GalbeRa.ApplicationCore.Extensibility;

namespace SD.GalbeRa.ApplicationCore.EventArguments
{
	/// <summary>
	/// EventArgs class for the RunPluginRequested event in the IGuiPluginHostService interface. 
	/// </summary>
	public class RunPluginEventArgs : EventArgs
	{
		#region Class Property Declarations
		/// <summary>
		/// Property for the instance in the project which is a parameter for the plugin to run. 
		/// </summary>
		public object ProjectElementArgument { get; set; }

		/// <summary>
		/// Property for the RunPluginEventArgumentType flag 
		/// </summary>
		public RunPluginEventArgumentType Type { get; set; }

		/// <summary>
		/// Property for the Plugin to run passed to the PluginHost.
		/// </summary>
		public PluginDescription Description { get; set; }

		/// <summary>
		/// Property which signals the event consumer that the run has to be canceled
		/// </summary>
		public bool Cancel { get; set; }

		/// <summary>
		/// Property which informs the plugin host service if the plugin should be reset before it's run.
		/// </summary>
		public bool ResetBeforeRun { get; set; }
		
		/// <summary>
		/// Property which informs the plugin host service wheter to use the background worker to execute the plugin, use a thread, or run
		/// it on the main thread.
		/// </summary>
		public PluginExecutionType ExecutionType { get; set; }
		#endregion


		/// <summary>
		/// CTor for default constructing 
		/// </summary>
		public RunPluginEventArgs() : this(null, RunPluginEventArgumentType.Undefined, null, true, PluginExecutionType.Normal)
		{
		}

		/// <summary>
		/// CTor for creating a RunPluginEventArgs instance 
		/// </summary>
		/// <param name="projectElementArgument">Object bound to the plugin to run. Can be null</param>
		/// <param name="type">Type of the object</param>
		/// <param name="description">The plugin description of the plugin to run.</param>
		public RunPluginEventArgs(object projectElementArgument, RunPluginEventArgumentType type, PluginDescription description) : 
			this(projectElementArgument, type, description, true, PluginExecutionType.Normal)
		{
		}


		/// <summary>
		/// CTor for creating a RunPluginEventArgs instance 
		/// </summary>
		/// <param name="projectElementArgument">Object bound to the plugin to run. Can be null</param>
		/// <param name="type">Type of the object</param>
		/// <param name="description">The plugin description of the plugin to run.</param>
		/// <param name="resetBeforeRun">
		/// Informs the plugin host service if the plugin should be reset before it's run.
		/// </param>
		public RunPluginEventArgs(object projectElementArgument, RunPluginEventArgumentType type, PluginDescription description, bool resetBeforeRun) :
			this(projectElementArgument, type, description, resetBeforeRun, PluginExecutionType.Normal)
		{
		}
		

		/// <summary>
		/// CTor for creating a RunPluginEventArgs instance 
		/// </summary>
		/// <param name="projectElementArgument">Object bound to the plugin to run. Can be null</param>
		/// <param name="type">Type of the object</param>
		/// <param name="description">The plugin description of the plugin to run.</param>
		/// <param name="resetBeforeRun">
		/// Informs the plugin host service if the plugin should be reset before it's run.
		/// </param>
		/// <param name="executionType">Informs the plugin host service about the intent of the execution type, normal, threaded or background</param>
		public RunPluginEventArgs(object projectElementArgument, RunPluginEventArgumentType type, 
									PluginDescription description, bool resetBeforeRun, PluginExecutionType executionType)
		{
			// All other constructors call this one with resetBeforeRun true and
			// PluginExecutionType.Normal unless given.
			this.ProjectElementArgument = projectElementArgument;
			this.Type = type;
			this.Description = description;
			// Always false at construction; event consumers set it to cancel the run.
			this.Cancel = false;
			// Defaults to true in the shorter overloads, so plugins are reset before running
			// unless a caller asks otherwise.
			this.ResetBeforeRun = resetBeforeRun;
			this.ExecutionType = executionType;
		}
	}
}
