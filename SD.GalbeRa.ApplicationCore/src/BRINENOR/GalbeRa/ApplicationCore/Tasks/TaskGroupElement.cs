using System;
using System.Collections.Generic;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using SD.GalbeRa.ApplicationCore.Configuration;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Abstract base class for task / task group element instances.
	/// </summary>
	public abstract class TaskGroupElement : ITaskGroupElement, ISupportedAspectsInfo
	{
		#region Class Member Declarations
		/// <summary>
		/// Shared state for tasks and task groups. Only IsEnabled and RequiresCleanCache raise
		/// Changed; Name, Description and the lists don't.
		/// </summary>
		private string _name;
		private string _description;
		private LogLineInApplicationOutputCallBack _logLineHandler;
		private List<string> _supportedPlatforms;
		private List<string> _supportedTemplateGroups;
		private List<string> _supportedFrameworks;
		private string _displayName;
		private List<string> _dependences;
		private bool _requiresCleanCache, _isEnabled, _isChanged;
		private TaskGroupElementType _type;
		private LogNode _elementLogNode;
		#endregion

		/// <summary>
		/// Performs this TaskGroupElement object, if it's enabled. 
		/// </summary>
		/// <param name="executingGenerator">The generator executing this taskgroup element object.</param>
		/// <param name="parentNode">The log node acting as the parent node.</param>
		/// <returns>true if succeeded or skipped, false otherwise</returns>
		public bool Perform(IGenerator executingGenerator, LogNode parentNode)
		{
			if(!this.IsEnabled)
			{
				// element is disabled, so skip.
				return true;
			}
			return PerformElement(executingGenerator, parentNode);
		}


		/// <summary>
		/// Performs the actual work of this element. Called by Perform.
		/// </summary>
		/// <param name="executingGenerator">The generator executing this taskgroup element object.</param>
		/// <param name="parentNode">The log node acting as the parent node.</param>
		/// <returns>true if succeeded, false otherwise</returns>
		protected abstract bool PerformElement(IGenerator executingGenerator, LogNode parentNode);


		/// <summary>
		/// Creates the description of the value of the ForSpecificDatabase property specified: the name of the database of the driver with that id,
		/// or 'Any' if it's empty.
		/// </summary>
		/// <param name="forSpecificDatabase">The value of a ForSpecificDatabase property.</param>
		public static string CreateDescriptionForForSpecificDatabaseProperty(string forSpecificDatabase)
		{
			if(string.IsNullOrEmpty(forSpecificDatabase))
			{
				return "Any";
			}
			var driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(forSpecificDatabase);
			return driverConfiguration == null ? forSpecificDatabase : driverConfiguration.DatabaseName;
		}


		/// <summary>
		/// Clones the TaskGroupElement object
		/// </summary>
		/// <returns></returns>
		public abstract TaskGroupElement Clone();


		/// <summary>
		/// Occurs when this instance was changed.<br/>
		/// This event can be used to track if the element state was changed.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Raised when this element has been changed, through OnChanged.
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;

		
		/// <summary>
		/// Default ctor
		/// </summary>
		protected TaskGroupElement() : this(TaskGroupElementType.Task)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="type">Element Type.</param>
		/// <remarks>Called by sub classes.</remarks>
		protected TaskGroupElement(TaskGroupElementType type)
		{
			// All lists start empty rather than null. A new element is enabled and not marked as
			// changed.
			_supportedPlatforms = new List<string>();
			_supportedTemplateGroups = new List<string>();
			_supportedFrameworks = new List<string>();
			this.ForSpecificDatabase = string.Empty;
			this.DependsOnCycleTask = string.Empty;
			this.PerformRuleToUse = new PerformRule();
			_dependences = new List<string>();
			_name = string.Empty;
			_description = string.Empty;
			_requiresCleanCache = false;
			_logLineHandler = null;
			_type = type;
			_elementLogNode = null;
			_isEnabled = true;
			_isChanged = false;
		}


		/// <summary>
		/// Triggers the Changed event.
		/// </summary>
		protected virtual void OnChanged()
		{
			// The flag is set before the event fires, so handlers already see IsChanged true.
			// Nothing here clears it again; only the IsChanged setter does.
			_isChanged = true;
			if(Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
			this.HasBeenChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Clones the members of this instance, set them into the passed in instance
		/// </summary>
		/// <param name="clone">The clone.</param>
		protected virtual void CloneMembers(object clone)
		{
			// Throws InvalidCastException if clone isn't a TaskGroupElement. Dependencies,
			// IsEnabled, LogLineHandler and ElementLogNode aren't copied. Copying
			// RequiresCleanCache as true goes through the setter, which raises Changed on the
			// clone and marks it changed.
			TaskGroupElement cloneToFill = (TaskGroupElement)clone;
			cloneToFill.Name = _name;
			cloneToFill.DisplayName = _displayName;
			cloneToFill.Description = _description;
			cloneToFill.RequiresCleanCache = _requiresCleanCache;
			cloneToFill.IsOptional = this.IsOptional;
			cloneToFill.ForSpecificDatabase = this.ForSpecificDatabase;
			cloneToFill.DependsOnCycleTask = this.DependsOnCycleTask;
			cloneToFill.PerformRuleToUse.CopyValues(this.PerformRuleToUse);
			// Items are added to the clone's own lists, so the two instances never share a list.
			foreach(string knownPlatform in _supportedPlatforms)
			{
				cloneToFill.SupportedPlatforms.Add(knownPlatform);
			}
			foreach(string knownTemplateGroup in _supportedTemplateGroups)
			{
				cloneToFill.SupportedTemplateGroups.Add(knownTemplateGroup);
			}
			cloneToFill.SupportedFrameworks.AddRange(_supportedFrameworks);
		}
	
		
		/// <summary>
		/// Logs a non verbose line, with a newline appended.
		/// </summary>
		/// <param name="lineToLog">Line to log.</param>
		/// <param name="source">source.</param>
		protected void LogLine(string lineToLog, string source)
		{
			LogLine(lineToLog, source, false, true);
		}


		/// <summary>
		/// Logs a verbose / non verbose line, with a newline appended.
		/// </summary>
		/// <param name="lineToLog">Line to log.</param>
		/// <param name="source">source.</param>
		/// <param name="isVerboseMessage">if true, the line is a verbose message.</param>
		protected void LogLine(string lineToLog, string source, bool isVerboseMessage)
		{
			LogLine(lineToLog, source, isVerboseMessage, true);
		}


		/// <summary>
		/// Logs a verbose / non verbose line
		/// </summary>
		/// <param name="lineToLog">Line to log.</param>
		/// <param name="source">source.</param>
		protected void LogLine(string lineToLog, string source, bool isVerboseMessage, bool appendNewLine)
		{
			// Without a handler, log lines are dropped silently.
			if(_logLineHandler != null)
			{
				_logLineHandler(lineToLog, source, isVerboseMessage, appendNewLine);
			}
		}


		/// <summary>
		/// Matches the filter of this instance against what's requested (a package request)
		/// </summary>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		/// <returns>
		/// true if the filter matches
		/// </returns>
		internal bool MatchesFilter(string platformName, string templateGroupName, string frameworkName)
		{
			// All lists must contain the exact name, compared with default string equality. An
			// empty list matches nothing.
			return _supportedPlatforms.Contains(platformName) && _supportedTemplateGroups.Contains(templateGroupName) && _supportedFrameworks.Contains(frameworkName);
		}
		

		#region Class Property Definitions
		/// <summary>
		/// Gets or sets a value indicating whether this instance is changed.
		/// </summary>
		/// <value><c>true</c> if this instance is changed; otherwise, <c>false</c>.</value>
		public bool IsChanged
		{
			get	{ return _isChanged; }
			set { _isChanged = value; }
		}

		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is enabled.
		/// </summary>
		/// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
		public virtual bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				// Changed is raised only on a real transition, so assigning the current value
				// again raises nothing.
				bool wasEnabled = _isEnabled;
				_isEnabled = value;
				if(wasEnabled != value)
				{
					OnChanged();
				}
			}
		}


		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		/// <value>The type.</value>
		public TaskGroupElementType Type
		{
			get { return _type; }
		}


		/// <summary>
		/// Gets or sets the log line handler.
		/// </summary>
		/// <value>The log line handler.</value>
		public LogLineInApplicationOutputCallBack LogLineHandler
		{
			get { return _logLineHandler;}
			set { _logLineHandler = value;}
		}


		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _name;}
			set { _name = value;}
		}


		/// <summary>
		/// Gets or sets the supported platforms.
		/// </summary>
		/// <value>The supported platforms.</value>
		public List<string> SupportedPlatforms
		{
			get { return _supportedPlatforms; }
			// The list is copied, so later changes to the caller's list don't leak in. Passing
			// null throws ArgumentNullException.
			internal set { _supportedPlatforms = new List<string>(value); }
		}


		/// <summary>
		/// Gets or sets the supported template groups.
		/// </summary>
		/// <value>The supported template groups.</value>
		public List<string> SupportedTemplateGroups
		{
			get { return _supportedTemplateGroups; }
			internal set { _supportedTemplateGroups = new List<string>(value); }
		}


		/// <summary>
		/// Gets the supported frameworks.
		/// </summary>
		public List<string> SupportedFrameworks
		{
			get { return _supportedFrameworks; }
		}


		/// <summary>
		/// Gets or sets the name to display for this element. If not set, the name is returned.
		/// </summary>
		public virtual string DisplayName
		{
			get { return string.IsNullOrEmpty(_displayName) ? _name : _displayName; }
			set { _displayName = value; }
		}


		/// <summary>
		/// Gets the name to use for logging: the display name.
		/// </summary>
		public string NameToUseForLogging
		{
			get { return this.DisplayName; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether this element is optional, i.e. can be left out of a run queue.
		/// </summary>
		public bool IsOptional { get; set; }


		/// <summary>
		/// Gets or sets the id of the driver of the database this element is performed for. Empty if it's performed for any database.
		/// </summary>
		public string ForSpecificDatabase { get; set; }


		/// <summary>
		/// Gets or sets the source name of the code generation cycle task which has to be completed before this element is performed. Empty if
		/// it depends on none.
		/// </summary>
		public string DependsOnCycleTask { get; set; }


		/// <summary>
		/// Gets the perform rule, which decides whether this element is performed.
		/// </summary>
		public PerformRule PerformRuleToUse { get; private set; }


		/// <summary>
		/// Gets the dependencies.
		/// </summary>
		/// <value>The dependences.</value>
		public List<string> Dependencies
		{
			// There is no setter, so dependencies are edited through the returned list.
			get { return _dependences;}
		}


		/// <summary>
		/// Gets or sets a value indicating whether a cleanCache task has to be performed first. Overridable
		/// for custom classes which need other behavior, e.g. compositetask instances
		/// </summary>
		/// <value>true</value>
		public bool RequiresCleanCache
		{
			get { return _requiresCleanCache; }
			set 
			{
				bool oldValue = _requiresCleanCache;
				_requiresCleanCache = value; 
				if(oldValue != value)
				{
					OnChanged();
				}
			}
		}


		/// <summary>
		/// Gets or sets the description of the task or group.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}


		/// <summary>
		/// Gets or sets the LogNode instance which was created for this task group element. Used for concurrency, to avoid
		/// large cloning activities. 
		/// </summary>
		/// <value>The element log node.</value>
		public LogNode ElementLogNode
		{
			// Task.Perform replaces this node on every run, so it always refers to the latest run.
			get { return _elementLogNode;}
			set { _elementLogNode = value;}
		}
		#endregion
	}
}
