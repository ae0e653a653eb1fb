using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SD.GalbeRa.ApplicationCore.Exceptions;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Task class, implementing a single task executed by the different code-generator presets.
	/// </summary>
	public class Task : TaskGroupElement, ITask
	{
		#region Class Member Declarations
		/// <summary>
		/// List of Task Parameters, to be accessed by the parameter name.
		/// </summary>
		private readonly Dictionary<string, TaskParameter> _parameters;
		#endregion


		/// <summary>
		/// Default constructor
		/// </summary>
		public Task()
				: base(TaskGroupElementType.Task)
		{
			_parameters = new Dictionary<string, TaskParameter>();
			AssemblyFilename = string.Empty;
			TaskPerformerClass = string.Empty;
			ElementSelectionRuleToUse = new ElementSelectionRule();
			// Changes to the selection rule are raised as changes of this task. CloneMembers
			// doesn't re-subscribe this handler, because the clone's own constructor already did.
			ElementSelectionRuleToUse.HasBeenChanged += ElementSelectionRule_HasBeenChanged;
		}


		/// <summary>
		/// Performs the actual task to perform by calling the actual Performer by calling the Perform() method
		/// of iTaskPerformer.
		/// </summary>
		/// <param name="executingGenerator">The generator doing the execution.</param>
		/// <param name="parentNode">The parent node.</param>
		/// <returns>true if succeeded, false otherwise</returns>
		/// <exception cref="GeneratorAbortException">Thrown when no Performer is available</exception>
		protected override bool PerformElement(IGenerator executingGenerator, LogNode parentNode)
		{
			// This check runs before any element sets are pushed, so aborting here leaves the
			// generator's sets untouched.
			if(Performer == null)
			{
				throw new GeneratorAbortException("No performer is specified for this task. Aborting generator.", this, null);
			}

			// This push is paired with the pop after Perform under the same IsEnabled condition.
			// IsEnabled must stay the same while the task runs, or the push and pop won't match.
			if(ElementSelectionRuleToUse.IsEnabled)
			{
				// push the selection rule state to make sure processed elements sets aren't polluted by element selections.
				executingGenerator.PushElementSets();
				executingGenerator.ApplyElementSelectionRule(ElementSelectionRuleToUse);
			}

			ElementLogNode = new LogNode("Task: " + NameToUseForLogging, LogNodeType.Event);
			// A new Guid gives each run a unique key, so running the task repeatedly under the
			// same parent doesn't collide.
			parentNode.Nodes.Add(Guid.NewGuid().ToString(), ElementLogNode);

			// The handler is assigned before Perform, so the performer's log lines go to this
			// task's log node. A performer shared by clones logs to whichever task ran last.
			Performer.LogLineHandlerToUse = LogLineHandler;
			LogLine("Executing task.", NameToUseForLogging);
			LogLine("Using class '" + TaskPerformerClass + "' in assembly '" + AssemblyFilename + "'.", NameToUseForLogging, true);

			// The overload with parameters is only used when the task has at least one parameter.
			if(_parameters.Count > 0)
				Performer.Perform(executingGenerator, this, _parameters);
			else
				Performer.Perform(executingGenerator, this);

			if(ElementSelectionRuleToUse.IsEnabled)
			{
				executingGenerator.PopElementSets();
			}
			LogLine("Execution task done.", Name);
			// The result comes from the performer, not from this method.
			return Performer.PerformResult;
		}


		/// <summary>
		/// Subscribes to all parameters' events.
		/// </summary>
		internal void SubscribeToParameterEvents()
		{
			foreach(TaskParameter parameter in _parameters.Values)
			{
				parameter.HasBeenChanged += OnParameterChanged;
			}
		}


		/// <summary>
		/// Loads the task performer assembly. First checks if the assembly file is there in the passed in path, if not it resorts to the
		/// path at additionalTaskPerformersPath.
		/// </summary>
		/// <param name="fullTaskPerformersPath">The path to search in for the assembly.</param>
		/// <param name="additionalTaskPerformersPath">The additional tasks path to look for the assembly in.</param>
		public void LoadTaskPerformerAssembly(string fullTaskPerformersPath, string additionalTaskPerformersPath)
		{
			string taskPerformerDLLPath = Path.Combine(fullTaskPerformersPath, AssemblyFilename);
			// The additional path is only used when the assembly isn't in the first path. If it's
			// in neither, LoadFrom throws.
			if(!File.Exists(taskPerformerDLLPath))
			{
				taskPerformerDLLPath = Path.Combine(additionalTaskPerformersPath, AssemblyFilename);
			}
			Assembly taskPerformerDLL = Assembly.LoadFrom(taskPerformerDLLPath);
			// CreateInstance returns null when the class isn't found, which makes PerformElement
			// abort later. A class that isn't an ITaskPerformer makes the cast throw.
			Performer = (ITaskPerformer)taskPerformerDLL.CreateInstance(TaskPerformerClass);
		}
		

		/// <summary>
		/// Clones the members from this task into a clone of this task. LogNode isn't cloned: it's a fresh copy afterward.
		/// </summary>
		/// <param name="clone">the target.</param>
		protected override void CloneMembers(object clone)
		{
			var toClone = (Task)clone;
			base.CloneMembers(clone);
			toClone.AssemblyFilename = AssemblyFilename;
			toClone.TaskPerformerClass = TaskPerformerClass;
			toClone.ElementSelectionRuleToUse.CopyValues(ElementSelectionRuleToUse);
			// The performer instance is shared between the clone and the original, not copied.
			toClone.Performer = Performer;
			foreach(var tp in _parameters.Values)
			{
				var taskParameter = tp.Clone();
				toClone.Parameters.Add(taskParameter.Name, taskParameter);
			}
			// The subscription is made after the parameters are cloned, so changes to the clone's
			// parameters raise the clone's Changed event and not the original's.
			toClone.SubscribeToParameterEvents();
		}


		/// <summary>
		/// Sets the element values from the preset element in the passed in task preset container
		/// </summary>
		/// <param name="presetElement">The task preset.</param>
		internal void ApplyParametersOnTask(TaskPreset presetElement)
		{
			// copy the member values over
			this.DisplayName = presetElement.DisplayName;
			this.IsEnabled = presetElement.IsEnabled;
			this.RequiresCleanCache = presetElement.RequiresClearCache;
			this.ForSpecificDatabase = presetElement.ForSpecificDatabase;
			this.DependsOnCycleTask = presetElement.DependsOnCycleTask;
			this.PerformRuleToUse.CopyValues(presetElement.PerformRuleToUse);

			foreach(var kvp in presetElement.Parameters)
			{
				// Parameters in the preset that the task doesn't define are ignored. Task
				// parameters missing from the preset keep their current values.
				if(this.Parameters.ContainsKey(kvp.Key))
				{
					// replace task parameter value in the task with the one loaded from the preset file.
					this.Parameters[kvp.Key].SetValueInternal(kvp.Value);
				}
			}
		}


		/// <summary>
		/// Sets the element values from the child task container in the passed in task preset container.
		/// </summary>
		/// <param name="taskPreset">The task preset.</param>
		internal void SetElementValuesFromTaskPreset(TaskPreset taskPreset)
		{
			ApplyParametersOnTask(taskPreset);
			// The selection rule is copied after the member values and parameters.
			// ApplyParametersOnTask alone leaves the selection rule unchanged.
			ElementSelectionRuleToUse.CopyValues(taskPreset.ElementSelectionRuleToUse);
		}

		#region Clone methods
		/// <summary>
		/// Returns a clone of the current object
		/// </summary>
		/// <returns>cloned object on which PerformRuleToUse and Filtering rule collections are clones.</returns>
		public override TaskGroupElement Clone()
		{
			var toReturn = new Task();
			CloneMembers(toReturn);
			return toReturn;
		}
		#endregion
		
		#region Events code and handlers
		// Event handlers sending 'changed' events
		private void OnParameterChanged(object sender, EventArgs e)
		{
			OnChanged();
		}


		private void ElementSelectionRule_HasBeenChanged(object sender, EventArgs e)
		{
			OnChanged();
		}
		#endregion

		
		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the filename of the task's performer assembly, which is the sole assembly for this task.
		/// </summary>
		public string AssemblyFilename { get; set; }

		/// <summary>
		/// Gets or sets the task performer class which implements iTaskPerformer, which is the class to load from the assembly 
		/// specified, executing the Perform() method when the task is to be executed.
		/// </summary>
		public string TaskPerformerClass { get; set; }

		/// <summary>
		/// Gets the list of Task Parameters, to be accessed by the parameter name.
		/// </summary>
		public Dictionary<string, TaskParameter> Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Gets or sets the Task Performer, the instance loaded from the TaskPerformerClass memberobject executed to perform the
		/// actual task.
		/// </summary>
		public ITaskPerformer Performer { get; set; }
		
		/// <summary>
		/// Gets the element selection rule to use.
		/// </summary>
		public ElementSelectionRule ElementSelectionRuleToUse { get; private set; }
		#endregion
	}
}
