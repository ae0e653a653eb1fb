using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BRINENOR.GalbeRa.ApplicationCore.Tasks
{
	/// <summary>
	/// Task element. Represents the smallest non dividable 'CG-action', e.g. execute assembly X with parameters Y. 
	/// </summary>
	public class Task : TaskGroupElement, ITask
	{
		#region Class Member Declarations
		private string _assemblyFilename;
		private string _taskPerformerClass;
		private Dictionary<string, TaskParameter> _parameters;
		private ITaskPerformer _performer;
		#endregion


		/// <summary>
		/// ctor
		/// </summary>
		public Task() : base (TaskGroupElementType.Task)
		{
			_parameters = new Dictionary<string, TaskParameter>();
			_assemblyFilename = string.Empty;
			_taskPerformerClass = string.Empty;
		}


		/// <summary>
		/// Performs this CGActionUnit. Might call the control methods of the GeneratorCore
		/// to initiate new phases, but this, of course, is up to the action unit. 
		/// </summary>
		/// <param name="executingGenerator">The generator executing this CGActionUnit.</param>
		/// <param name="parentNode">The log node acting as the parent node.</param>
		public override void Perform(IGenerator executingGenerator, LogNode parentNode)
		{
			// A disabled task does nothing at all: the cache isn't cleared, no log node is created
			// and nothing is logged.
			if(!base.IsEnabled)
			{
				return;
			}
			// The performer must be set first through LoadTaskPerformerAssembly or the Performer
			// property.
			if(_performer == null)
			{
				throw new GeneratorAbortException("No performer is specified for this task. Aborting generator.", this);
			}
			// The cache is cleared before the log node exists and before the performer runs, so
			// the performer never sees stale entries.
			if(this.RequiresCleanCache)
			{
				executingGenerator.TaskCache.Clear();
			}
			// create a new log node for this taskgroupelement and set it into the ElementLogNode property, so the generator can log the progress to this
			// node.
			this.ElementLogNode = new LogNode("Task " + this.Name, LogNodeType.GroupNode | LogNodeType.Task);
			// A fresh Guid key means several tasks with the same name under one parent don't
			// collide in the HybridDictionary.
			parentNode.Nodes.Add(Guid.NewGuid().ToString(), this.ElementLogNode);
			
			// The handler is handed over on every run, so a handler set after loading still
			// reaches the performer.
			_performer.LogLineHandler = this.LogLineHandler;
			LogLine("Executing task.", this.Name, false, true);
			LogLine("Using class '" + _taskPerformerClass + "' in assembly '" + _assemblyFilename + "'.", this.Name, true, true);
			// The parameterless overload is used only when the task has no parameters at all.
			if(_parameters.Count > 0)
			{
				_performer.Perform(executingGenerator, this, _parameters);
			}
			else
			{
				_performer.Perform(executingGenerator, this);
			}
			LogLine("Execution task done.", this.Name, false, true);
		}


		/// <summary>
		/// Subscribes to parameter events.
		/// </summary>
		internal void SubscribeToParameterEvents()
		{
			foreach(TaskParameter info in _parameters.Values)
			{
				info.Changed += new EventHandler(OnParameterChanged);
			}
		}


		/// <summary>
		/// Loads the task performer assembly.
		/// </summary>
		/// <param name="fullTaskPerformersPath">The full task performers path.</param>
		public void LoadTaskPerformerAssembly(string fullTaskPerformersPath)
		{
			// Path.Combine returns _assemblyFilename unchanged if it is rooted. CreateInstance
			// needs the namespace-qualified type name and returns null if the type isn't found,
			// which then surfaces as the "No performer" abort in Perform. A type that doesn't
			// implement ITaskPerformer throws InvalidCastException here.
			Assembly performerAssembly = Assembly.LoadFrom(Path.Combine(fullTaskPerformersPath, _assemblyFilename));
			_performer = (ITaskPerformer)performerAssembly.CreateInstance(_taskPerformerClass);	
		}


		/// <summary>
		/// Clones the members of this instance, set them into the passed in instance
		/// </summary>
		/// <param name="clone">The clone.</param>
		protected override void CloneMembers(object clone)
		{
			Task cloneToFill = (Task)clone;
			base.CloneMembers(clone);
			cloneToFill.AssemblyFilename = _assemblyFilename;
			cloneToFill.TaskPerformerClass = _taskPerformerClass;
			// The performer instance is shared between the original and the clone, not duplicated.
			cloneToFill.Performer = _performer;
			TaskParameter paramClone;
			foreach(TaskParameter paramInfo in _parameters.Values)
			{
				// Parameters are cloned one by one and keyed by the clone's Name. Two parameters
				// with the same Name would throw on Add.
				paramClone = paramInfo.Clone();
				cloneToFill.Parameters.Add(paramClone.Name, paramClone);
			}
			// This must run after every parameter is added so each gets exactly one handler. The
			// original's subscriptions aren't carried over, and calling it again would subscribe
			// twice.
			cloneToFill.SubscribeToParameterEvents();
		}



		#region Overrides
		/// <summary>
		/// Clones the TaskGroupElement object
		/// </summary>
		/// <returns></returns>
		public override TaskGroupElement Clone()
		{
			Task toReturn = new Task();
			this.CloneMembers(toReturn);
			return toReturn;
		}
		#endregion
	
	
	
		#region Event handlers
		/// <summary>
		/// Called when this element's parameter has changed internally and thus has to trigger the changed event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnParameterChanged(object sender, EventArgs e)
		{
			// Any change to a parameter is reported as a change of the task itself.
			OnChanged();
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of the assembly.
		/// </summary>
		/// <value>The name of the assembly.</value>
		public string AssemblyFilename
		{
			get { return _assemblyFilename;}
			set { _assemblyFilename = value;}
		}

		/// <summary>
		/// Gets or sets the fully qualified name of the generator class.
		/// </summary>
		/// <value>The name of the generator class.</value>
		public string TaskPerformerClass
		{
			get { return _taskPerformerClass;}
			set { _taskPerformerClass = value;}
		}


		/// <summary>
		/// Gets the parameters.
		/// </summary>
		/// <value>The parameters.</value>
		public Dictionary<string, TaskParameter> Parameters
		{
			get { return _parameters;}
		}


		/// <summary>
		/// Gets or sets the performer.
		/// </summary>
		/// <value>The performer.</value>
		public ITaskPerformer Performer
		{
			get { return _performer; }
			set { _performer = value;}
		}
		#endregion
	}
}
