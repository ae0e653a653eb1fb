using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.DBDriverCore;
using ComponentModel = System.ComponentModel;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using System.Diagnostics.CodeAnalysis;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData
{
	/// <summary>
	/// Base class for code generation tasks. Defines what this code generation task is, what it’s about.
	/// </summary>
	public abstract class CodeGenerationTaskBase : ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Kicks off the creation of a new runqueue object filled with all the templates from the template set defined in the passed in cycle preferences. See the
		/// documentation of CodeGenerationMetaDataStore.TaskManager.CreateRunQueueFromPreset for more information about the creation steps. The passed in run queue can be filled with
		/// additional information about the task or if fields should be skipped.
		/// </summary>
		/// <returns>Runqueue to go to the SDT for creation of the needed files. Null if the task is not valid and the run queue shouldn't be created</returns>
		public virtual Tasks.RunQueue CreateRunQueue()
		{
			// IsValid is recomputed on every read through the overridable DetermineIsValid. An
			// invalid task yields no queue, so callers must handle null.
			if(!this.IsValid)
			{
				return null;
			}
			var loadedMetaDataStore = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore;
			// A task that passed IsValid is expected to name a known preset. A null here means the
			// validity rules and the loaded presets disagree, which is treated as an internal
			// error rather than an empty queue.
			Tasks.Preset selectedPreset = loadedMetaDataStore.LoadedPresetManager.KnownPresets.GetValue(this.CyclePreferences.PresetName);
			if(selectedPreset == null)
			{
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), $"IsValid returned true, but preset '{this.CyclePreferences.PresetName}' wasn't found!");
			}
			Tasks.RunQueue toReturn = loadedMetaDataStore.LoadedTaskManager.CreateRunQueueFromPreset(selectedPreset, this.CyclePreferences.PlatformName,
																									 this.CyclePreferences.TemplateGroup,
																									 this.CyclePreferences.FrameworkName);
			// add ad-hoc run queues based on the template sets defined. This isn't a presed, but only uses the template sets and outputs
			if(_cyclePreferences.AdHocTemplateSetFilenames?.Count > 0)
			{
				foreach(var adHocTemplateSet in loadedMetaDataStore.LoadedTemplateBindingsManager.GetAdhocTemplateSets(this._cyclePreferences.AdHocTemplateSetFilenames))
				{
					// Each ad-hoc template set becomes its own task group, appended after the
					// preset's groups. The preset's work therefore always runs first.
					toReturn.Add(adHocTemplateSet.CreateTaskGroupFromSet(loadedMetaDataStore.LoadedTaskManager));
				}
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Signals a change in the cycle preferences object assigned to the task, so that the state of the task can be updated.
		/// </summary>
		public void SignalCyclePreferenceChange()
		{
			// IsValid has no backing field, so the change must be announced explicitly whenever
			// the preferences change.
			this.OnPropertyChanged(nameof(IsValid));
			// This always overwrites the previous enabled state. A valid task that the user
			// disabled is re-enabled, and an invalid one is forced off.
			this.IsEnabled = this.IsValid;
		}


		/// <summary>
		/// Updates the cycle preferences for the task selected. Passed in the actualy cycle preferences object (so the task doesn’t need to store a reference!) which 
		/// contains the new preferences. This method should update the underlying preferences stored in the project and can execute additional operations as well.
		/// </summary>
		/// <returns>true if the update succeeded and the IDE should assume the CyclePreferencesDescription has been updated, otherwise false</returns>
		public virtual bool UpdateCyclePreferences()
		{
			// The output type is passed as the key under which the project stores these
			// preferences. A false result tells the IDE not to refresh
			// CyclePreferencesDescription.
			return this.CurrentProject.UpdateCodeGenerationCyclePreferences(this.CyclePreferences.OutputType, this.CyclePreferences);
		}


		/// <summary>
		/// Removes the cycle preferences object stored in the project. The task is considered disabled afterwards
		/// </summary>
		public virtual void Remove()
		{
		}


		/// <summary>
		/// Initializes a new IGenerator object with the contents of this task (entities, spcalls, typedlists etc.)
		/// </summary>
		/// <param name="toInitialize">The generator to initialize.</param>
		public virtual void InitializeGenerator(IGenerator toInitialize)
		{
			// Every collection is replaced by a fresh empty set, discarding anything from an
			// earlier use of the generator. Overrides must call this first and add their items
			// afterwards.
			toInitialize.TargetFrameworkHolder = this.TargetFrameworkHolder;
			toInitialize.Entities = new HashSet<EntityDefinition>();
			toInitialize.SPCalls = new HashSet<SPCallDefinition>();
			toInitialize.RootDerivedElements = new HashSet<RootDocumentDefinition>();
			toInitialize.TvfCalls = new HashSet<TvfCallDefinition>();
			toInitialize.TypedLists = new HashSet<TypedListDefinition>();
			toInitialize.TypedViews = new HashSet<TypedViewDefinition>();
			toInitialize.ValueTypes = new HashSet<ValueTypeDefinition>();
			toInitialize.Catalogs = new HashSet<DBCatalog>();
		}


		/// <summary>
		/// Called before the queue is executed. Base behavior is to do nothing.
		/// </summary>
		/// <param name="executingGenerator">The executing generator.</param>
		public virtual void PreExecuteRunQueue(IGenerator executingGenerator)
		{
		}


		/// <summary>
		/// Called after the queue is executed. Base behavior is to do nothing.
		/// </summary>
		/// <param name="executingGenerator">The executing generator.</param>
		public virtual void PostExecuteRunQueue(IGenerator executingGenerator)
		{
		}


		/// <summary>
		/// Checks if the <see cref="CodeGenerationCyclePreferences.LastGenerationCycleStartedOn"/> date should be updated when the cycle starts. If the <see cref="ProjectProperties.StoreTimeLastGeneratedIntoProject"/> project property is true, the
		/// preferences are updated with the current date time, otherwise it does nothing.
		/// </summary>
		public void UpdatePreferencesWithCurrentDateTime()
		{
			// The timestamp is only written when the project opts in; otherwise the preferences
			// keep their previous value.
			if(this.CurrentProject.Properties.StoreTimeLastGeneratedIntoProject)
			{
				// This is local time, not UTC.
				this.CyclePreferences.LastGenerationCycleStartedOn = DateTime.Now;
			}
		}
		

		#region Events


		/// <summary>
		/// Event which will be fired whenever a notable property changes in this class.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property", Justification = "Established behavior")]
		public event ComponentModel.PropertyChangedEventHandler PropertyChanged;


		/// <summary>Signals a change in the specified property name. 
		/// <see cref="PropertyChanged"/></summary>
		/// <param name="property">The property.</param>
		protected virtual void OnPropertyChanged(string property)
		{
			PropertyChanged.RaiseEvent(this, property);
		}


		#endregion


		#region Class Property Definitions


		/// <summary>
		/// Gets the name of the source. This is used to discern different enabled tasks. It should return a nondescript name so it can be used in XML.
		/// </summary>
		/// <value>The name of the source.</value>
		public abstract string SourceName
		{
			get;
		}

		
		/// <summary>
		/// Gets the description of the output type. This is only used for information and can be used for UI etc. so use a human-readable format here (for UI). 
		/// </summary>
		/// <value>The output type description.</value>
		public abstract string OutputTypeDescription
		{
			get;
		}


		/// <summary>
		/// Gets the framework object which describes the target framework for the task. Used by custom drivers. Default is the framework of the project the driver belongs to. Can be overriden to return
		/// a task specific framework description.
		/// </summary>
		/// <value>The target framework holder.</value>
		public virtual ITargetFrameworkHolder TargetFrameworkHolder
		{
			// By default the project is the framework holder, so this is null while CurrentProject
			// is unset.
			get { return this.CurrentProject; }
		}


		/// <summary>
		/// Gets the cycle preferences object which describes what the settings are for this task.
		/// </summary>
		/// <value>The cycle preferences.</value>
		public CodeGenerationCyclePreferences CyclePreferences
		{
			get { return _cyclePreferences; }
		}


		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public bool IsValid
		{
			// This is not cached, so the result follows the current preferences but raises no
			// change event on its own.
			get { return DetermineIsValid(); }
		}


		/// <summary>
		/// Gets a value indicating whether this instance is enabled. If the code generator has CanBeDisabled = true the default value is IsValid. If the implement overrides this to return false
		/// it's the users's responsibility to check for IsValid == false. The setter of this property was added to a) only allow setting this property if the task is valid and b) to allow 
		/// task tasks to override this property to add more logic to it.
		/// </summary>
		/// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				// This check runs before the validity check. A request to disable a task that
				// can't be disabled is stored as enabled.
				if(!this.CanBeDisabled && !value)
				{	
					// normalize it to enabled
					_isEnabled = true;
					// The event is raised even though the stored value may not have changed, so
					// anything bound to the property rereads the normalized value instead of
					// keeping the rejected one.
					this.OnPropertyChanged(nameof(IsEnabled));
					return;
				}
				// An invalid task can't be switched on; the request is stored as disabled.
				if (!this.IsValid && value)
				{	
					// normalize it to disabled
					_isEnabled = false;
					this.OnPropertyChanged(nameof(IsEnabled));
					return;
				}
				bool enabledOld = _isEnabled;
				_isEnabled = value;
				// On the normal path the event is raised only on an actual change. Setting the
				// same value twice notifies once.
				if(enabledOld != _isEnabled)
				{
					this.OnPropertyChanged(nameof(IsEnabled));
				}

			}
		}


		/// <summary>
		/// Gets or sets the current project.
		/// </summary>
		/// <value>The current project.</value>
		public Project CurrentProject { get; set; }


		/// <summary>
		/// Gets the cycle preferences description
		/// </summary>
		/// <value>The cycle preferences description.</value>
		public string CyclePreferencesDescription
		{
			get { return _cyclePreferences.Description; }
		}


		/// <summary>
		/// Gets a value indicating whether this code task gets processed by queues per group. The DDL creation task is considered atomic and won't get processed per group. Base
		/// behavior is to return false.
		/// </summary>
		/// <value>
		///   <c>true</c> if [supports queue processing per group]; otherwise, <c>false</c>.</value>
		public virtual bool SupportsQueueProcessingPerGroup
		{
			get { return false; }
		}


		/// <summary>
		/// Gets the priority of this task. Should return 0 for least priority to maximum integer value. Base
		/// implementation returns 10
		/// </summary>
		/// <value>The code generation task priority .</value>
		public virtual int Priority
		{
			// Higher values mean higher priority. The allowed range is 0 up to int.MaxValue.
			get { return 10; }
		}


		/// <summary>
		/// Returns true if the user will be able to disable this task via the pane processing UI
		/// </summary>
		protected virtual bool CanBeDisabled { get { return true; } }


		/// <summary>
		/// Gets or sets a value indicating whether this task is an additional task, which is not part of the 'normal' cycle. Such a task is usually an additional output for incremental models,
		/// which still have to be produced for the last snapshot. Default is false, so it's a normal code generation cycle task
		/// </summary>
		/// <value><c>true</c> if this instance is an additional cycle task; otherwise, <c>false</c>.</value>
		public bool IsAdditionalCycleTask { get; set; }


		/// <summary>
		/// Determines whether the cycle is valid. Can be overridden to perform additional checks if a task is valid.
		/// </summary>
		/// <returns>true if the cycle preferences are valid, otherwise false</returns>
		protected virtual bool DetermineIsValid()
		{
			// Both missing and invalid preferences make the task invalid.
			return (_cyclePreferences != null) && _cyclePreferences.IsValid;
		}


		#endregion


		#region Class Member Declarations


		private bool _isEnabled;
		private CodeGenerationCyclePreferences _cyclePreferences;

		#endregion


		#region Class Constructor


		/// <summary>
		/// Initializes a new instance of the <see cref="CodeGenerationTaskBase" /> class.
		/// </summary>
		/// <param name="cyclePreferences">The cycle preferences object to which this task is associated. Can't be null.</param>
		/// <param name="currentProject">The current project for which this task is created.</param>
		/// <exception cref="ArgumentException">Thrown the passed in preferences are null</exception>
		protected CodeGenerationTaskBase(CodeGenerationCyclePreferences cyclePreferences, Project currentProject)
		{
			// Preferences are required because IsValid, CyclePreferences and
			// CyclePreferencesDescription read them without further checks.
			ArgumentVerifier.CantBeNull(cyclePreferences, nameof(cyclePreferences));
			_cyclePreferences = cyclePreferences;
			// The project is assigned before IsEnabled is set, since validity overrides may read
			// it.
			this.CurrentProject = currentProject;
			// IsEnabled must be set after _cyclePreferences is assigned, because IsValid reads it.
			// DetermineIsValid and CanBeDisabled are virtual and run here before any derived
			// constructor body. Their overrides must not rely on state that constructor sets.
			this.IsEnabled = IsValid;
			this.IsAdditionalCycleTask = false;
		}


		#endregion
	}
}
