using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using BRINENOR.GalbeRa.ApplicationCore.Enums;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Base class for plugins, to be used by plugin developers. Provides all functionality for
	/// the GalbeRa designer to work with the plugin. 
	/// </summary>
	public abstract class PluginBase
	{
		#region Events
		/// <summary>
		/// Communication call which can be fired to let GalbeRa to open a Form which implements IPluginWindow and is owned by the PluginBase instance. 
		/// This is required to get a window into GalbeRa's UI. 
		/// </summary>
		public event EventHandler <PluginOpenWindowEventArgs> OpenWindow;
		#endregion

		#region Class Member Declarations
		/// <summary>
		/// Plugin authors override Describe, GetConfigurationControl and Execute. The host fills
		/// the properties, including Callbacks, before calling Execute.
		/// </summary>
		private string _fullPathPluginRootFolder;
		private ApplicationConfiguration _configurationSettings;
		private UserConfiguration _preferences;
		private Hashtable _callBacks;
		private Project  _projectToTarget;
		private ArrayList _entities;
		private ArrayList _typedLists;
		private ArrayList _typedViews;
		private ArrayList _actionSPCalls;
		private ArrayList _retrievalSPCalls;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public PluginBase()
		{
			// Only the five object lists get defaults, so a plugin can enumerate them even if the
			// host sets nothing. Project, settings, preferences, root folder and callbacks stay
			// null until assigned.
			_entities = new ArrayList();
			_typedLists = new ArrayList();
			_typedViews = new ArrayList();
			_actionSPCalls = new ArrayList();
			_retrievalSPCalls = new ArrayList();
		}


		/// <summary>
		/// Called by the GalbeRa designer to query the plugin about itself. This function is allowed
		/// to pop up a dialog box. This function should be overridden by the plugin developers. 
		/// </summary>
		/// <returns>PluginDescription instance.</returns>
		public virtual PluginDescription Describe()
		{
			// The default returns an empty description, so a plugin that doesn't override this
			// shows no details.
			return new PluginDescription();
		}


		/// <summary>
		/// Called by the GalbeRa designer to query the plugin about it's preferences control.
		/// This function is allowed to pop up a dialog box. This function should be overridden by the plugin developers. 
		/// </summary>
		/// <returns>Overridden Control instance.</returns>
		public virtual Control GetConfigurationControl()
		{
			// The default is a blank Control rather than null, so a plugin without settings still
			// returns something displayable.
			return new Control();
		}
		
		
		/// <summary>
		/// Call this function to execute the plugin. The composing application has to make sure the
		/// entity-tree provided to the plugin is intact wrt what's saved on disk. Changing any
		/// property of any instance array provided will result in mangled plugin results. 
		/// </summary>
		public virtual void Execute()
		{
		}


		/// <summary>
		/// Opens a window into the GalbeRa UI. 
		/// </summary>
		/// <param name="formToOpen">The form to open.</param>
		/// <exception cref="ArgumentException">When the passed in form doesn't implement IPluginWindow</exception>
		protected void OpenDockedWindow(Form formToOpen)
		{
			// The type check runs even when nobody listens, so a wrong form always throws.
			if(!(formToOpen is IPluginWindow))
			{
				throw new ArgumentException("formToOpen doesn't implement IPluginWindow", "formToOpen");
			}
			// Without a subscriber, nothing opens and no error is raised.
			if(OpenWindow != null)
			{
				OpenWindow(this, new PluginOpenWindowEventArgs(formToOpen));
			}
		}


		/// <summary>
		/// Logs a line to the GalbeRa application output pane.
		/// </summary>
		/// <param name="lineToLog">The line to log.</param>
		/// <param name="source">The source.</param>
		protected void LogLineToApplicationOutput(string lineToLog, string source)
		{
			// This overload logs as verbose and always ends the line.
			LogLineToApplicationOutput(lineToLog, source, true, true);
		}


		/// <summary>
		/// Logs a line to the GalbeRa application output pane.
		/// </summary>
		/// <param name="lineToLog">The line to log.</param>
		/// <param name="source">The source.</param>
		/// <param name="appendNewLine">if set to <c>true</c> appends a new line after the passed in text, otherwise not.</param>
		protected void LogLineToApplicationOutput(string lineToLog, string source, bool appendNewLine)
		{
			// Also logs as verbose; only the newline is controlled here.
			LogLineToApplicationOutput(lineToLog, source, true, appendNewLine);
		}
		
		
		/// <summary>
		/// Logs a line to the GalbeRa application output pane. 
		/// </summary>
		/// <param name="lineToLog">The line to log.</param>
		/// <param name="source">The source.</param>
		/// <param name="isVerboseMessage">if set to <c>true</c> [is verbose message].</param>
		/// <param name="appendNewLine">if set to <c>true</c> appends a new line after the passed in text, otherwise not.</param>
		protected virtual void LogLineToApplicationOutput(string lineToLog, string source, bool isVerboseMessage, bool appendNewLine)
		{
			// All overloads end up here, so overriding this method changes every log call. Every
			// helper in this class is a no-op when the callback table is missing, empty, or lacks
			// its key. The value stored under a key must be exactly the delegate type cast to, or
			// an InvalidCastException is thrown.
			if((_callBacks != null) && (_callBacks.Count > 0))
			{
				if(_callBacks.ContainsKey(ProgressCallBack.ApplicationLogLine))
				{
					ApplicationOutputLogLineCallBack logLine = (ApplicationOutputLogLineCallBack)_callBacks[ProgressCallBack.ApplicationLogLine];
					logLine(lineToLog, source, isVerboseMessage, appendNewLine);
				}
			}
		}


		/// <summary>
		/// Initializes the task progress meter.
		/// </summary>
		/// <param name="numberOfTasksToComplete">The number of tasks to complete.</param>
		protected void ProgressTaskInit(int numberOfTasksToComplete)
		{
			// The helpers only forward calls. No counting, nesting or ordering of init, start and
			// complete is enforced here; that is left to the registered callbacks.
			if((_callBacks != null) && (_callBacks.Count > 0))
			{
				if(_callBacks.ContainsKey(ProgressCallBack.InitTaskProgress))
				{
					TaskProgressInitCallBack taskProgressInit = (TaskProgressInitCallBack)_callBacks[ProgressCallBack.InitTaskProgress];
					taskProgressInit(numberOfTasksToComplete);
				}
			}
		}
	
	
		/// <summary>
		/// Starts a new task progress.
		/// </summary>
		/// <param name="taskDescription">The task description.</param>
		protected void ProgressTaskStart(string taskDescription)
		{
			if((_callBacks != null) && (_callBacks.Count > 0))
			{
				if(_callBacks.ContainsKey(ProgressCallBack.StartNewTask))
				{
					TaskProgressTaskStartCallBack taskProgressInit = (TaskProgressTaskStartCallBack)_callBacks[ProgressCallBack.StartNewTask];
					taskProgressInit(taskDescription);
				}
			}		
		}


		/// <summary>
		/// Completes the current task in the task progress meter. 
		/// </summary>
		protected void ProgressTaskComplete()
		{
			if((_callBacks != null) && (_callBacks.Count > 0))
			{
				if(_callBacks.ContainsKey(ProgressCallBack.TaskCompleted))
				{
					TaskProgressTaskCompletedCallBack taskStepCompl = (TaskProgressTaskCompletedCallBack)_callBacks[ProgressCallBack.TaskCompleted];
					taskStepCompl();
				}
			}
		}


		/// <summary>
		/// Inits the subtask.
		/// </summary>
		/// <param name="numberOfSubtasksToComplete">The number of subtasks to complete.</param>
		protected void ProgressSubtaskInit(int numberOfSubtasksToComplete)
		{
			if((_callBacks != null) && (_callBacks.Count > 0))
			{
				if(_callBacks.ContainsKey(ProgressCallBack.InitSubTaskProgress))
				{
					SubTaskProgressInitCallBack taskProgressInit = (SubTaskProgressInitCallBack)_callBacks[ProgressCallBack.InitSubTaskProgress];
					taskProgressInit(numberOfSubtasksToComplete);
				}
			}
		}


		/// <summary>
		/// Progresses the step.
		/// </summary>
		/// <param name="subTaskDescription">The sub task description.</param>
		protected void ProgressSubtaskStart(string subTaskDescription)
		{
			if((_callBacks != null) && (_callBacks.Count > 0))
			{
				if(_callBacks.ContainsKey(ProgressCallBack.StartNewSubTask))
				{
					SubTaskProgressTaskStartCallBack taskProgressSubTaskStart = (SubTaskProgressTaskStartCallBack)_callBacks[ProgressCallBack.StartNewSubTask];
					taskProgressSubTaskStart(subTaskDescription);
				}
			}
		}


		/// <summary>
		/// Progresses the step complete.
		/// </summary>
		protected void ProgressSubtaskComplete()
		{
			if((_callBacks != null) && (_callBacks.Count > 0))
			{
				if(_callBacks.ContainsKey(ProgressCallBack.SubTaskCompleted))
				{
					SubTaskProgressTaskCompletedCallBack taskProgressSubTaskCompletedCallBack = (SubTaskProgressTaskCompletedCallBack)_callBacks[ProgressCallBack.SubTaskCompleted];
					taskProgressSubTaskCompletedCallBack();
				}
			}
		}
		

		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the project to target.
		/// </summary>
		/// <value>The project to target.</value>
		public Project ProjectToTarget
		{
			get { return _projectToTarget; }
			set { _projectToTarget = value; }
		}


		/// <summary>
		/// Sets the callbacks. 
		/// </summary>
		public Hashtable Callbacks
		{
			// The table is kept by reference, so entries the host adds or removes later take
			// effect immediately. Setting it to null turns all progress and logging into no-ops.
			set { this._callBacks = value;}
		}


		/// <summary>
		/// Gets or sets the CG config settings.
		/// </summary>
		/// <value>The CG config settings.</value>
		public ApplicationConfiguration ConfigurationSettings
		{
			get { return _configurationSettings;}
			set { _configurationSettings = value;}
		}

	
		/// <summary>
		/// Gets or sets the preferences.
		/// </summary>
		/// <value>The preferences.</value>
		public UserConfiguration Preferences
		{
			get { return _preferences;}
			set { _preferences = value;}
		}

	
		/// <summary>
		/// Gets or sets the full path plugin root folder.
		/// </summary>
		/// <value>The full path plugin root folder.</value>
		public string FullPathPluginRootFolder
		{
			get { return _fullPathPluginRootFolder;}
			set { _fullPathPluginRootFolder = value;}
		}


		/// <summary>
		/// Gets or sets the entities.
		/// </summary>
		/// <value>The entities.</value>
		public ArrayList Entities
		{
			get { return _entities; }
			// The setters accept any list, including null, which replaces the empty default.
			set { _entities = value; }
		}
		
		
		/// <summary>
		/// Gets or sets the typed lists.
		/// </summary>
		/// <value>The typed lists.</value>
		public ArrayList TypedLists
		{
			get { return _typedLists; }
			set { _typedLists = value; }
		}
		
		
		/// <summary>
		/// Gets or sets the typed views.
		/// </summary>
		/// <value>The typed views.</value>
		public ArrayList TypedViews
		{
			get { return _typedViews; }
			set { _typedViews = value; }
		}
		
		
		/// <summary>
		/// Gets or sets the action SP calls.
		/// </summary>
		/// <value>The action SP calls.</value>
		public ArrayList ActionSPCalls
		{
			get { return _actionSPCalls; }
			set { _actionSPCalls = value; }
		}


		/// <summary>
		/// Gets or sets the retrieval SP calls.
		/// </summary>
		/// <value>The retrieval SP calls.</value>
		public ArrayList RetrievalSPCalls
		{
			get { return _retrievalSPCalls; }
			set { _retrievalSPCalls = value; }
		}
		#endregion
	}
}
