using System;
using System.Collections;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.ApplicationCore.Extensibility
{
	/// <summary>
	/// Base implementation of a plugin in the GalbeRa designer. Provides a lot of possibilities and is the basic building block for plugin development. 
	/// Implements an easy way for a plugin to communicate with the hosting GalbeRa designer, for example by calling methods which are available on the 
	/// GalbeRa Designer ProjectExplorer control. 
	/// </summary>
	public abstract class PluginBase
	{
		#region Events/Eventhandlers
		/// <summary>
		/// Event which plugins can fire to have the GalbeRa designer open a window on the plugin's behalf. 
		/// </summary>
		public event EventHandler<PluginOpenWindowEventArgs> OpenWindow;

		/// <summary>
		/// Event which plugins can fire to have the GalbeRa designer open a 'Log Viewer' on the plugin's behalf. 
		/// </summary>
		public event EventHandler<PluginShowLogViewerEventArgs> ShowLogViewer;
		#endregion
		#region Class Member Declarations
		/// <summary>
		/// Stays null until the host assigns Callbacks; every progress and log helper checks for
		/// null and for a missing key, so a plugin runs unchanged without a host.
		/// </summary>
		private Hashtable _callBacks;
		#endregion


		#region Class Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		protected PluginBase()
		{ 
			// The model lists are created here so a plugin never sees a null list, even before the
			// host fills them.
			InitClass();
		}
		#endregion


		#region Class Public Methods
		/// <summary>
		/// Resets the plugin back to default values
		/// </summary>
		public virtual void Reset()
		{
			// Reset swaps in fresh empty lists and clears TargetValue and ExecutionResult; the
			// host settings and callbacks stay as they were.
			InitClass();
		}


		/// <summary>
		/// Returns a PluginDescription object which describes this plugin.
		/// </summary>
		/// <returns>Filled PluginDescription object which describes this plugin</returns>
		public virtual PluginDescription Describe()
		{
			return new PluginDescription();
		}


		/// <summary>
		/// Returns a configuration user control which configures this plugin. The configuration control should configure all properties
		/// one sees in the Properties window. Any change to the configuration should be noticed by the host and should be
		/// pushed into the plugin directly.
		/// </summary>
		/// <returns>Configuration control for this plugin</returns>
		public virtual Control GetConfigurationControl()
		{
			// The default is an empty control rather than null, so a host can add it to a form
			// without a null check.
			return new Control();
		}


		/// <summary>
		/// Executes the plugin.
		/// </summary>
		public virtual void Execute()
		{
		}


		/// <summary>
		/// Performs the actions needed before a plugin is executed or started to show its configuration user interface. 
		/// The implementation normally checks whether the project is properly defined etc. and if it's not, it will follow 
		/// a strategy to solve it. The method should return true if the execution can proceed, false otherwise. 
		/// </summary>
		/// <returns>True if the execution can proceed, false otherwise. The default implementation always returns true</returns>
		public virtual bool BeforeExecute()
		{
			return true;
		}


		/// <summary>
		/// Override of ToString() which will return the description of the plugin as applied by this instance of this plugin. 
		/// </summary>
		/// <returns>a string containing a brief textual description of this plugin</returns>
		public override string ToString()
		{
			// Describe is virtual, so this text follows whatever description a subclass returns.
			return this.Describe().ToString();
		}
		#endregion


		#region Class Protected Methods
		/// <summary>
		/// Opens the specified docked window (specified by the passed in Windows.Forms.Control object) onto the GalbeRa Designer main window. 
		/// </summary>
		/// <param name="formToOpen">Windows.Forms.Control which has to be opened. If it's not a type which implements the IPluginWindow interface,
		/// an ArgumentException is thrown.</param>
		protected void OpenDockedWindow(Control formToOpen)
		{
			// Checked before raising so the host only receives controls it can dock as plugin
			// windows.
			if(!(formToOpen is IPluginWindow))
			{
				throw new ArgumentException("formToOpen doesn't implement IPluginWindow", nameof(formToOpen));
			}

			// RaiseEvent is called even when no handler is attached; in that case the window
			// simply does not open.
			this.OpenWindow.RaiseEvent(this, new PluginOpenWindowEventArgs(formToOpen));
		}


		/// <summary>
		/// Opens a LogViewer window for the specified LogNode.
		/// </summary>
		/// <param name="toView">The log node to view</param>
		/// <param name="description">A description for the introduction to this LogNode, so the user knows what he's looking at</param>
		/// <param name="caption">The caption for the button which holds the changes on the run</param>
		/// <param name="title">The title of the LogViewer to show</param>
		/// <param name="showChangesTextBox">If true, the LogViewer will include a textbox with the object selected in the LogNode tree as changes</param>
		protected void OpenLogViewerWindow(LogNode toView, string description, string caption, string title, bool showChangesTextBox)
		{
			// With no subscriber the call does nothing and the log viewer is not shown.
			if(this.ShowLogViewer!=null)
			{
				// The flag only picks the viewer context: CustomWithChanges when true, Custom when
				// false.
				if(showChangesTextBox)
				{
					this.ShowLogViewer(this, new PluginShowLogViewerEventArgs(toView, description, caption, title, LogViewerContext.CustomWithChanges));
				}
				else
				{
					this.ShowLogViewer(this, new PluginShowLogViewerEventArgs(toView, description, caption, title, LogViewerContext.Custom));
				}
			}
		}


		/// <summary>
		/// Logs the line of text to the Application output of the designer
		/// </summary>
		/// <param name="lineToLog">The line to log.</param>
		protected void LogLineToApplicationOutput(string lineToLog, string source)
		{
			// This overload always marks the line as verbose and always appends a new line.
			this.LogLineToApplicationOutput(lineToLog, source, true, true);
		}


		/// <summary>
		/// Logs the line of text to the Application output of the designer
		/// </summary>
		/// <param name="lineToLog">The line to log.</param>
		/// <param name="source">The source to log the line.</param>
		/// <param name="appendNewLine">Determines whether this should be appended to new line or appended to current line.</param>
		protected void LogLineToApplicationOutput(string lineToLog, string source, bool appendNewLine)
		{
			// This overload also marks the line as verbose; only the new-line choice is up to the
			// caller.
			this.LogLineToApplicationOutput(lineToLog, source, true, appendNewLine);
		}


		/// <summary>
		/// Logs the line of text to the Application output of the designer.
		/// </summary>
		/// <param name="lineToLog">The line to log.</param>
		/// <param name="source">The source to log the line.</param>
		/// <param name="isVerboseMessage">if set to true the log message is a verbose message.</param>
		/// <param name="appendNewLine">The append new line.</param>
		protected virtual void LogLineToApplicationOutput(string lineToLog, string source, bool isVerboseMessage, bool appendNewLine)
		{
			// Check if we have a valid callback and invoke if valid.
			if((_callBacks != null) && (_callBacks.Count > 0) && _callBacks.ContainsKey(ProgressCallBack.SubTaskName))
			{
				((ApplicationOutputLogLineCallBack)_callBacks[ProgressCallBack.SubTaskName]).Invoke(lineToLog, source, isVerboseMessage, appendNewLine);
			}
		}


		/// <summary>
		/// Updates the progress extender to support another amount of tasks.
		/// </summary>
		/// <param name="numberOfTasksToComplete">Number of tasks to complete.</param>
		protected void ProgressTaskInit(int numberOfTasksToComplete)
		{
			// Check if we have a valid callback and invoke if valid.
			if((_callBacks != null) && (_callBacks.Count > 0) && _callBacks.ContainsKey(ProgressCallBack.InitTasks))
			{
				((System.Action<int>)_callBacks[ProgressCallBack.InitTasks]).Invoke(numberOfTasksToComplete);
			}
		}


		/// <summary>
		/// Starts execution of a new task.
		/// </summary>
		/// <param name="taskDescription">The description about the new task to execute next.</param>
		protected void ProgressTaskStart(string taskDescription)
		{
			// Check if we have a valid callback and invoke if valid.
			if((_callBacks != null) && (_callBacks.Count > 0) && _callBacks.ContainsKey(ProgressCallBack.TaskStart))
			{
				((System.Action<string>)_callBacks[ProgressCallBack.TaskStart]).Invoke(taskDescription);
			}
		}


		/// <summary>
		/// Call this method to mark that the previously started task is complete.
		/// </summary>
		protected void ProgressTaskComplete()
		{
			// Check if we have a valid callback and invoke if valid.
			if((_callBacks != null) && (_callBacks.Count > 0) && _callBacks.ContainsKey(ProgressCallBack.TaskComplete))
			{
				((System.Action)_callBacks[ProgressCallBack.TaskComplete]).Invoke();
			}
		}


		/// <summary>
		/// Updates the progress extender to support another amount of subtasks.
		/// </summary>
		/// <param name="numberOfSubtasksToComplete">Number of subtasks to complete.</param>
		protected void ProgressSubtaskInit(int numberOfSubtasksToComplete)
		{
			// Check if we have a valid callback and invoke if valid.
			if((_callBacks != null) && (_callBacks.Count > 0) && _callBacks.ContainsKey(ProgressCallBack.InitSubtasks))
			{
				((System.Action<int>)_callBacks[ProgressCallBack.InitSubtasks]).Invoke(numberOfSubtasksToComplete);
			}
		}


		/// <summary>
		/// Starts execution of a new subtask.
		/// </summary>
		/// <param name="subTaskDescription">The description about the new subtask to execute next.</param>
		protected void ProgressSubtaskStart(string subTaskDescription)
		{
			// Check if we have a valid callback and invoke if valid.
			if((_callBacks != null) && (_callBacks.Count > 0) && _callBacks.ContainsKey(ProgressCallBack.SubtaskStart))
			{
				((System.Action<string>)_callBacks[ProgressCallBack.SubtaskStart]).Invoke(subTaskDescription);
			}
		}


		/// <summary>
		/// Call this method to mark that the previously started subtask is complete.
		/// </summary>
		protected void ProgressSubtaskComplete()
		{
			// Check if we have a valid callback and invoke if valid.
			if((_callBacks != null) && (_callBacks.Count > 0) && _callBacks.ContainsKey(ProgressCallBack.SubtaskComplete))
			{
				((System.Action)_callBacks[ProgressCallBack.SubtaskComplete]).Invoke();
			}
		}


		/// <summary>
		/// Creates and dispatches a correctable message
		/// </summary>
		/// <param name="error">true if it's an error, false if it's a warning</param>
		/// <param name="warningID">The warning ID.</param>
		/// <param name="messageText">Message text, which can contain the normal .NET formatter syntax (for format + arguments)</param>
		/// <param name="messageTextArgs">String arguments used for the 'messageText' message to be reported.</param>
		protected void CreateAndDispatchCorrectableMessage(bool error, string warningID, string messageText, params string[] messageTextArgs)
		{
			// Correctable messages raised here are never created as choice corrections; use
			// CreateCorrectableMessage for that.
			MessageManagerSingleton.GetInstance().DispatchMessage(this.CreateCorrectableMessage(error, warningID, false, messageText, messageTextArgs));
		}


		/// <summary>
		/// Creates a correctable message
		/// </summary>
		/// <param name="error">true if it's an error, false if it's a warning</param>
		/// <param name="warningID">The warning ID.</param>
		/// <param name="correctionsAreChoices">true if the corrections are choices which can be applied at once, otherwise false</param>
		/// <param name="messageText">Message text, which can contain the normal .NET formatter syntax (for format + arguments)</param>
		/// <param name="messageTextArgs">String arguments used for the 'messageText' message to be reported.</param>
		/// <returns>Ready to use CorrectableMessage</returns>
		protected CorrectableMessage CreateCorrectableMessage(bool error, string warningID, bool correctionsAreChoices, string messageText, params string[] messageTextArgs)
		{
			// Each message is filed under the ProjectValidation source.
			if(error)
			{
				// The error branch does not pass warningID on, so the ID only matters for
				// warnings.
				return new ErrorMessage(MessageSourceConstants.ProjectValidation, correctionsAreChoices, messageText, messageTextArgs);
			}
			else
			{
				return new WarningMessage(MessageSourceConstants.ProjectValidation, warningID, correctionsAreChoices, messageText, messageTextArgs);
			}
		}


		/// <summary>
		/// Creates and dispatches a normal message
		/// </summary>
		/// <param name="messageText">Message text, which can contain the normal .NET formatter syntax (for format + arguments)</param>
		/// <param name="messageTextArgs">String arguments used for the 'messageText' message to be reported.</param>
		protected void CreateAndDispatchNormalMessage(string messageText, params string[] messageTextArgs)
		{
			// Normal messages also go under ProjectValidation.
			MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.ProjectValidation, messageText, messageTextArgs);
		}


		/// <summary>
		/// Dispatches the correctable message passed in
		/// </summary>
		/// <param name="toDispatch">To dispatch.</param>
		protected void DispatchCorrectableMessage(CorrectableMessage toDispatch)
		{
			// A null message is quietly dropped rather than passed to the message manager.
			if(toDispatch==null)
			{
				return;
			}
			MessageManagerSingleton.GetInstance().DispatchMessage(toDispatch);
		}
		#endregion


		#region Class Private Methods
		/// <summary>
		/// Shared by the constructor and Reset, so a reset plugin ends up in the same state as a
		/// new one.
		/// </summary>
		private void InitClass()
		{
			this.Entities = new List<EntityDefinition>();
			this.TypedLists = new List<TypedListDefinition>();
			this.TypedViews = new List<TypedViewDefinition>();
			this.SPCalls = new List<SPCallDefinition>();
			this.ValueTypes = new List<ValueTypeDefinition>();
			this.TvfCalls = new List<TvfCallDefinition>();
			this.RootDocuments = new List<RootDocumentDefinition>();
			// Both values are cleared so a previous run's target or result cannot carry over into
			// the next one.
			this.TargetValue = null;
			this.ExecutionResult = null;
		}
		#endregion


		#region Class Property Definitions

		/// <summary>
		/// The project to target. Should not be accessed or set by the plugin directly. It's used by the host to push the project instance onto the plugin.
		/// </summary>
		public Project ProjectToTarget { get; set; }
		
		/// <summary>
		/// The callbacks for the plugin to use. Set by the hosting app. Should not be set by the plugin itself.
		/// </summary>
		public Hashtable Callbacks
		{
			// Write-only property: the table is stored by reference, so later changes the host
			// makes to it are seen on the next helper call.
			set { _callBacks = value;}
		}
		
		/// <summary>
		/// Subsystem configuration settings. Contains directions to the tools for example which the subsystems need.
		/// </summary>
		public ApplicationConfiguration ConfigurationSettings { get; set; }

		/// <summary>
		/// Preferences of the GalbeRa system for the current user. Set by host, is read-only. Is for plugins to see if they should show something or not, not for writing them into.
		/// </summary>
		public UserConfiguration Preferences { get; set; }

		/// <summary>
		/// Full Path to the plugin. Set by GalbeRa automatically when the plugin is initialized. 
		/// </summary>
		public string FullPathPluginRootFolder { get; set; }
		
		/// <summary>
		/// Collection of entities in the project currently targeted by the plugin. Plugin can modify the entities in this list. GalbeRa applies the changes
		/// to the project after the plugin finished executing. Should not be set by the plugin.
		/// </summary>
		public List<EntityDefinition> Entities { get; set; }

		/// <summary>
		/// Collection of typedlists in the project currently targeted by the plugin. Plugin can modify the typedlists in this list. GalbeRa applies the changes
		/// to the project after the plugin finished executing. Should not be set by the plugin.
		/// </summary>
		public List<TypedListDefinition> TypedLists { get; set; }

		/// <summary>
		/// Collection of typedviews in the project currently targeted by the plugin. Plugin can modify the entities in this list. GalbeRa applies the changes
		/// to the project after the plugin finished executing. Should not be set by the plugin.
		/// </summary>
		public List<TypedViewDefinition> TypedViews { get; set; }

		/// <summary>
		/// Collection of stored procedure calls in the project currently targeted by the plugin. Plugin can modify the stored procedure calls in this list.
		/// GalbeRa applies the changes to the project after the plugin finished executing. Should not be set by the plugin.
		/// </summary>
		public List<SPCallDefinition> SPCalls { get; set; }
		/// <summary>
		/// Collection of table-valued function calls in the project currently targeted by the plugin. Plugin can modify the TvfCalls in this list.
		/// GalbeRa applies the changes to the project after the plugin finished executing. Should not be set by the plugin.
		/// </summary>
		public List<TvfCallDefinition> TvfCalls { get; set; }

		/// <summary>
		/// Collection of valuetypes in the project currently targeted by the plugin. Plugin can modify the valuetypes in this list. GalbeRa applies the changes
		/// to the project after the plugin finished executing. Should not be set by the plugin.
		/// </summary>
		public List<ValueTypeDefinition> ValueTypes { get; set; }

		/// <summary>
		/// Collection of rootdocument instances defined in the project currently targeted by the plugin. Plugin can modify the rootdocuments in this list. GalbeRa applies the changes
		/// to the project after the plugin finished executing. Should not be set by the plugin.
		/// </summary>
		public List<RootDocumentDefinition> RootDocuments { get; set; }


		/// <summary>
		/// Gets or sets the target value. This is the value on which the plugin is executed. For example, if the plugin is executed for a specific entity, the targetvalue will contain
		/// the entity definition. Which type of value to expect is defined by the PluginType setting in the pluginDescription. 
		/// </summary>
		public object TargetValue { get; set; }
		
		
		/// <summary>
		/// Gets the execution result. This is the value the plugin has calculated as a result for the execution. Returned by the hosting app to the caller of the plugin execute in the UI.
		/// </summary>
		public object ExecutionResult { get; protected set; }
		#endregion
	}
}
