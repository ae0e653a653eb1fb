using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace BRINENOR.GalbeRa.ApplicationCore.Tasks
{
	/// <summary>
	/// Preset encapsulates a task group with default task parameters. This is the unit of "configuration" for a task group. The task group (the RunQueue)
	/// is created at runtime initially using data stored in the preset. A preset runs only under a certain
	/// template group + platform combination, unless it's empty. If empty, all information is removed!
	/// </summary>
	public class Preset : ISupportedAspectsInfo
	{
		#region Class Member Declarations
		private string _name;
		private string _createdBy;
		private string _filename;
		private bool _isSealed;
		private DateTime _lastModifiedOn;
		private List<string> _supportedPlatforms;
		private List<string> _supportedTemplateGroups;
		private List<TaskGroupPresetElement> _taskPresets;
		private static XmlNamespaceManager _nsManager;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public Preset()
		{
			_name = string.Empty;
			_createdBy = string.Empty;
			_isSealed = false;
			_lastModifiedOn = DateTime.Now;
			_supportedPlatforms = new List<string>();
			_supportedTemplateGroups = new List<string>();
			_taskPresets = new List<TaskGroupPresetElement>();
			_filename = String.Empty;
		}

		/// <summary>
		/// Determines if this preset matches the filter set specified in the parameter.
		/// </summary>
		/// <param name="platform">platform filter to check</param>
		/// <param name="templateGroup">template group filter to check</param>
		/// <returns>true if this preset matches the filter, false otherwise</returns>
		public bool MatchesFilter(string platform, string templateGroup)
		{
			// Both lists must contain the value. An empty SupportedPlatforms or
			// SupportedTemplateGroups list therefore matches no filter at all.
			return (_supportedPlatforms.Contains(platform) && _supportedTemplateGroups.Contains(templateGroup));
		}

		/// <summary>
		/// Updates the task presets using the run queue specified as a template. This method overwrites the task presets available.
		/// the rungueue can match the supported platforms and source template groups of this preset.
		/// </summary>
		/// <param name="queue">rungueue template</param>
		/// <param name="tasks">The known task manager.</param>
		public void UpdateTaskPresets(RunQueue queue, TaskManager tasks)
		{
			// The existing presets are dropped first, so elements no longer in the queue do not
			// survive the update.
			_taskPresets.Clear();
			foreach(TaskGroupElement element in queue)
			{
				TaskGroupPresetElement element2Add = HandleTaskGroupElement(element, tasks);
				if(element2Add!=null)
				{
					_taskPresets.Add(element2Add);
				}
			}
		}


		/// <summary>
		/// Saves this preset to the file specified in the filename parameter.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <param name="encodingToUse">The encoding to use.</param>
		public void Save(string filename, EncodingType encodingToUse)
		{
			XmlDocument fileToSave = new XmlDocument();
			fileToSave.PreserveWhitespace = false;

			XmlNode presetNode = GeneralUtils.XmlCreateNewNode(fileToSave, "preset");
			fileToSave.AppendChild(presetNode);
			
			//create preset element node
			GeneralUtils.XmlAddAttribute(presetNode, "name", _name);
			// The date is written in local time and read back in local mode in ParsePresetNode;
			// both sides have to change together.
			GeneralUtils.XmlAddAttribute(presetNode, "lastModifiedOn", XmlConvert.ToString(_lastModifiedOn, XmlDateTimeSerializationMode.Local));
			GeneralUtils.XmlAddAttribute(presetNode, "createdBy", _createdBy);
			GeneralUtils.XmlAddAttribute(presetNode, "isSealed", XmlConvert.ToString(_isSealed));
			// Every element is created in this namespace. ParsePresetNode selects with the sd
			// prefix, so a file saved without it would not load.
			GeneralUtils.XmlAddAttribute(presetNode, "xmlns", "http://sd/elderia/pro/presetElementDefinitions.xsd");
			
			//supported platforms
			XmlNode supportedPlatformsNode = GeneralUtils.XmlAddNode(presetNode, "supportedPlatforms");
			foreach(string p in _supportedPlatforms)
			{
				XmlNode supportedPlatformNode = GeneralUtils.XmlAddNode(supportedPlatformsNode, "platform");
				GeneralUtils.XmlAddAttribute(supportedPlatformNode, "name", p);
			}
			
			//supported source template groups
			XmlNode supportedTemplateGroupsNode = GeneralUtils.XmlAddNode(presetNode, "supportedTemplateGroups");
			foreach(string t in _supportedTemplateGroups)
			{
				XmlNode supportedTemplateGroupNode = GeneralUtils.XmlAddNode(supportedTemplateGroupsNode, "templateGroup");
				GeneralUtils.XmlAddAttribute(supportedTemplateGroupNode, "name", t);
			}

			//add task presets
			XmlNode taskPresetsNode = GeneralUtils.XmlAddNode(presetNode, "taskPresets");
			foreach(TaskGroupPresetElement presetElement in _taskPresets)
			{
				HandlePresetElement(taskPresetsNode, presetElement);
			}
			// This creates the folder on first save, because StreamWriter throws when the
			// directory is missing.
			if(!Directory.Exists(Path.GetDirectoryName(filename)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(filename));
			}
			// The declaration is inserted at the end, before the root node, so the encoding it
			// names is the one actually passed to the StreamWriter.
			XmlDeclaration xmldecl = fileToSave.CreateXmlDeclaration("1.0", GeneralUtils.EncodingTypeToXmlEncoding(encodingToUse), "");
			fileToSave.InsertBefore(xmldecl, presetNode);
			StreamWriter writerToUse = new System.IO.StreamWriter(filename, false, GeneralUtils.EncodingTypeToTextEncoding(encodingToUse));
			fileToSave.Save(writerToUse);
			writerToUse.Close();
		}


		/// <summary>
		/// Handlers for taskgroup element to a presetelement.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="toHandle">To handle.</param>
		private void HandlePresetElement(XmlNode parentNode, TaskGroupPresetElement toHandle)
		{
			switch(toHandle.Type)
			{
				case TaskGroupElementType.Task:
					// element is a task
					HandleTaskPreset(parentNode, (TaskPreset)toHandle);
					break;
				case TaskGroupElementType.TaskGroup:
					// element is a taskgroup
					HandleTaskGroupPreset(parentNode, (TaskGroupPreset)toHandle);
					break;
			}
		}


		/// <summary>
		/// Handles the task group preset and saves it as XML.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="toHandle">To handle.</param>
		private void HandleTaskGroupPreset(XmlNode parentNode, TaskGroupPreset toHandle)
		{
			XmlNode taskGroupPresetNode = GeneralUtils.XmlAddNode(parentNode, "taskGroupPreset");
			GeneralUtils.XmlAddAttribute(taskGroupPresetNode, "name", toHandle.Name);
			// The isEnabled attribute is written only when the value is false. The parser treats a
			// missing attribute as the default, so enabled elements keep their files smaller.
			if(!toHandle.IsEnabled)
			{
				GeneralUtils.XmlAddAttribute(taskGroupPresetNode, "isEnabled", XmlConvert.ToString(toHandle.IsEnabled));
			}
			foreach(TaskGroupPresetElement presetElement in toHandle)
			{
				HandlePresetElement(taskGroupPresetNode, presetElement);
			}
		}


		/// <summary>
		/// Handles the task preset and saves it as XML.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="toHandle">To handle.</param>
		private void HandleTaskPreset(XmlNode parentNode, TaskPreset toHandle)
		{
			XmlNode taskPresetNode = GeneralUtils.XmlAddNode(parentNode, "taskPreset");
			GeneralUtils.XmlAddAttribute(taskPresetNode, "name", toHandle.Name);
			if(!toHandle.IsEnabled)
			{
				GeneralUtils.XmlAddAttribute(taskPresetNode, "isEnabled", XmlConvert.ToString(toHandle.IsEnabled));
			}
			// When no parameter differs from the known task, the parameters element is left out
			// completely.
			if(toHandle.Parameters.Count > 0)
			{
				XmlNode parametersNode = GeneralUtils.XmlAddNode(taskPresetNode, "parameters");
				foreach(KeyValuePair<string, string> pair in toHandle.Parameters)
				{
					XmlNode parameterNode = GeneralUtils.XmlAddNode(parametersNode, "parameter");
					GeneralUtils.XmlAddAttribute(parameterNode, "name", pair.Key);
					GeneralUtils.XmlAddAttribute(parameterNode, "value", pair.Value);
				}
			}
		}


		/// <summary>
		/// Handlers for taskgroup element to a presetelement.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="tasks">The known task manager.</param>
		/// <returns></returns>
		private TaskGroupPresetElement HandleTaskGroupElement(TaskGroupElement element, TaskManager tasks)
		{
			switch(element.Type)
			{
				case TaskGroupElementType.Task:
					return HandleTask((Task)element, tasks);
				case TaskGroupElementType.TaskGroup:
					return HandleTaskGroup((TaskGroup)element, tasks);
			}

			return null;
		}


		/// <summary>
		/// Handles a taskgroup taskgroupelement
		/// </summary>
		/// <param name="taskGroup">The task group to handle.</param>
		/// <param name="tasks">The tasks.</param>
		/// <returns></returns>
		private TaskGroupPreset HandleTaskGroup(TaskGroup taskGroup, TaskManager tasks)
		{
			TaskGroupPreset element2Return = new TaskGroupPreset();
			element2Return.Name = taskGroup.Name;
			element2Return.RequiresClearCache = taskGroup.RequiresCleanCache;
			element2Return.IsEnabled = taskGroup.IsEnabled;
			foreach(TaskGroupElement element in taskGroup)
			{
				TaskGroupPresetElement presetElement = HandleTaskGroupElement(element, tasks);
				if(presetElement!=null)
				{
					element2Return.Add(presetElement);
				}
			}
			return element2Return;
		}


		/// <summary>
		/// Handles a task taskgroupelement
		/// </summary>
		/// <param name="task">The task.</param>
		/// <param name="tasks">The tasks.</param>
		/// <returns></returns>
		private TaskPreset HandleTask(Task task, TaskManager tasks)
		{
			TaskPreset element2Return = new TaskPreset();
			// This indexer is used without a check, so every task in the queue must still be known
			// to the task manager.
			Task originalTask = (Task)tasks.KnownElements[task.Name];
			element2Return.Name = task.Name;
			element2Return.RequiresClearCache = task.RequiresCleanCache;
			element2Return.IsEnabled = task.IsEnabled;
			foreach(TaskParameter parameter in task.Parameters.Values)
			{
				// if changed, add to element 2 return parameters list.
				if(parameter.IsChanged || !(originalTask.Parameters[parameter.Name].Value.Equals(parameter.Value)))
				{
					element2Return.Parameters.Add(parameter.Name, parameter.Value);
				}
			}
			return element2Return;
		}


		/// <summary>
		/// Creates a new instance of a TaskGroup or Task with contents (recursive). (TaskGroup subtype)
		/// </summary>
		/// <param name="presetElement">The preset element to use for building the instance to return</param>
		/// <param name="tasks">The known tasks manager</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <returns>a new instance of a TaskGroup or a Task, with taskparameters loaded from the preset.
		/// If the task requested in the preset is located in a different rungueueu, tough luck, because then the task isn't known anymore and the function
		/// will return NULL for that preset element.
		/// </returns>
		internal TaskGroupElement CreateRunnableElement(TaskGroupPresetElement presetElement, TaskManager tasks, string platformName, string templateGroupName)
		{
			TaskGroupElement toReturn = null;
			switch(presetElement.Type)
			{
				case TaskGroupElementType.Task:
					toReturn = CreateRunnableTaskElement((TaskPreset)presetElement, tasks);
					break;
				case TaskGroupElementType.TaskGroup:
					toReturn = CreateRunnableTaskGroupElement((TaskGroupPreset)presetElement, tasks, platformName, templateGroupName);
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Creates a new instance of a TaskGroup, using the presetelement as the preset element for the tasks/taskgroups to load with parameters. A TaskGroup that's
		/// returned has contents and its parameters are filled with the parameter values from the presets specified for this preset instance.
		/// </summary>
		/// <param name="presetElement">The preset element to use for building the instance to return</param>
		/// <param name="tasks">The known tasks manager</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <returns>a new instance of a TaskGroup, with taskparameters loaded from the preset</returns>
		private TaskGroupElement CreateRunnableTaskGroupElement(TaskGroupPreset presetElement, TaskManager tasks, string platformName, string templateGroupName)
		{
			TaskGroup toReturn = null;
			if(tasks.KnownElements.ContainsKey(presetElement.Name))
			{
				// The clone is made without contents. Children are added only from the preset
				// entries by ApplyPresetOnTaskGroup, so group members left out of the preset do
				// not appear in the runnable tree.
				toReturn = (TaskGroup)tasks.KnownElements[presetElement.Name].Clone();
				ApplyPresetOnTaskGroup(presetElement, toReturn, tasks, platformName, templateGroupName);
				toReturn.IsEnabled = presetElement.IsEnabled;
				// Building the clone raises change flags. Clearing IsChanged lets a freshly loaded
				// queue show as unmodified.
				toReturn.IsChanged = false;
			}
			return toReturn;
		}


		/// <summary>
		/// Creates the runnable task element.
		/// </summary>
		/// <param name="presetElement">The preset element.</param>
		/// <param name="tasks">The known task manager.</param>
		/// <returns></returns>
		private TaskGroupElement CreateRunnableTaskElement(TaskPreset presetElement, TaskManager tasks)
		{
			Task toReturn = null;
			if(tasks.KnownElements.ContainsKey(presetElement.Name))
			{
				toReturn = (Task)tasks.KnownElements[presetElement.Name].Clone();
				ApplyParametersOnTask(presetElement, toReturn);
				toReturn.IsEnabled = presetElement.IsEnabled;
				toReturn.IsChanged = false;
			}
			return toReturn;
		}


		/// <summary>
		/// Method which creates the new task group
		/// </summary>
		/// <param name="presetElement">The preset element to use for building the instance to return</param>
		/// <param name="toModify">The task group to modify.</param>
		/// <param name="tasks">The known tasks manager</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		private void ApplyPresetOnTaskGroup(TaskGroupPreset presetElement, TaskGroup toModify, TaskManager tasks, string platformName, string templateGroupName)
		{
			foreach(TaskGroupPresetElement subElement in presetElement)
			{
				// add all elements matching the name.
				TaskGroupElement source = tasks.GetElementByNameFiltered(subElement.Name, platformName, templateGroupName);
				if(source!=null)
				{
					// cloned version of source. This new instance will be added to the tree root, while the source will
					// not be added (it doesn't have the preset in it).
					TaskGroupElement target = source.Clone();
					toModify.Add(target);
					switch(target.Type)
					{
						case TaskGroupElementType.TaskGroup:
							// taskgroup. Proceed recursively
							target.IsEnabled = subElement.IsEnabled;
							ApplyPresetOnTaskGroup((TaskGroupPreset)subElement, (TaskGroup)target, tasks, platformName, templateGroupName);
							break;
						case TaskGroupElementType.Task:
							// task, proceed with creating taskparameter.
							target.IsEnabled = subElement.IsEnabled;
							ApplyParametersOnTask((TaskPreset)subElement, (Task)target);
							break;
					}
					// unmark changed flag if set. (all those operations flagged changed though they're just preset operators)
					target.IsChanged = false;
				}
			}
		}


		/// <summary>
		/// Applies the parameters on task.
		/// </summary>
		/// <param name="presetElement">The preset element to use for building the instance to return</param>
		/// <param name="toModify">the task to modify.</param>
		private void ApplyParametersOnTask(TaskPreset presetElement, Task toModify)
		{
			foreach(KeyValuePair<string, string> pair in presetElement.Parameters)
			{
				// Preset parameters the task no longer defines are ignored, so older preset files
				// still load.
				if(toModify.Parameters.ContainsKey(pair.Key))
				{
					toModify.Parameters[pair.Key].Value = pair.Value;
					// IsChanged is reset so values that come from the preset do not count as user
					// edits when the queue is saved again.
					toModify.Parameters[pair.Key].IsChanged = false;
				}
			}
		}


		/// <summary>
		/// Parses the preset node and returns a preset with the data retrieved from the XML node.
		/// </summary>
		/// <param name="nodeToParse">Node to parse.</param>
		/// <returns>A new Preset instance with data added</returns>
		public static Preset ParsePresetNode(XmlNode nodeToParse)
		{
			// The namespace manager is kept in a static field so the static helpers below can
			// share it. Parsing two documents at once on separate threads would overwrite it.
			_nsManager = GeneralUtils.GetNamespaceManager(nodeToParse.OwnerDocument);
			Preset toReturn = new Preset();
			toReturn.Name = GeneralUtils.GetAttributeValue(nodeToParse, "name");
			toReturn.LastModifiedOn = XmlConvert.ToDateTime(GeneralUtils.GetAttributeValue(nodeToParse, "lastModifiedOn"), XmlDateTimeSerializationMode.Local);
			toReturn.CreatedBy = GeneralUtils.GetAttributeValue(nodeToParse, "createdBy");
			toReturn.IsSealed = XmlConvert.ToBoolean(GeneralUtils.GetAttributeValue(nodeToParse, "isSealed"));
		
			//parse supported platforms
			GeneralUtils.ParseSupportedPlatforms(toReturn, nodeToParse, _nsManager);
			GeneralUtils.ParseSupportedTemplateGroups(toReturn, nodeToParse, _nsManager);

			//parse task presets
			XmlNode taskTreeNode = nodeToParse.SelectSingleNode(@"/sd:preset/sd:taskPresets", _nsManager);
			foreach(XmlNode childNode in taskTreeNode.ChildNodes)
			{
				// Only the two known element names are handled. Whitespace, comments and unknown
				// elements are skipped.
				switch(childNode.Name)
				{
					case "taskPreset":
						TaskGroupPresetElement toAdd = Preset.ParseTaskPresetNode(childNode);
						toReturn.TaskPresets.Add(toAdd);
						break;
					case "taskGroupPreset":
						toAdd = Preset.ParseTaskGroupPresetNode(childNode);
						toReturn.TaskPresets.Add(toAdd);
						break;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Parses the task preset node and returns the result as a TaskPreset. The node
		/// is expected to be a taskPreset element
		/// </summary>
		/// <param name="nodeToParse">The node to parse.</param>
		/// <returns>an instance of TaskPreset, with data from the xml element added</returns>
		private static TaskPreset ParseTaskPresetNode(XmlNode nodeToParse)
		{
			TaskPreset toReturn = new TaskPreset();
			// name
			toReturn.Name = GeneralUtils.GetAttributeValue(nodeToParse, "name");

			// requires clean cache
			string requiresCleanCacheValue = GeneralUtils.GetAttributeValue(nodeToParse, "requiresCleanCache");
			// The attribute is optional, so an empty value means it was absent, and the default
			// from the constructor is kept.
			if(requiresCleanCacheValue.Length > 0)
			{
				// optional so, 'false' can occur therefore test if set.
				toReturn.RequiresClearCache = XmlConvert.ToBoolean(requiresCleanCacheValue);
			}

			// is enabled
			string isEnabledValue = GeneralUtils.GetAttributeValue(nodeToParse, "isEnabled");
			if(isEnabledValue.Length > 0)
			{
				// optional so, 'false' can occur therefore test if set.
				toReturn.IsEnabled = XmlConvert.ToBoolean(isEnabledValue);
			}
			
			//parameters
			Preset.ParseParameters(toReturn, nodeToParse);
			return toReturn;
		}

		/// <summary>
		/// Parses the task group preset node and returns the result as a TaskPreset. The node
		/// is expected to be a taskGroupPreset element
		/// </summary>
		/// <param name="nodeToParse">The node to parse.</param>
		/// <returns>an instance of TaskGroupPreset, with data from the xml element added</returns>
		private static TaskGroupPreset ParseTaskGroupPresetNode(XmlNode nodeToParse)
		{
			TaskGroupPreset toReturn = new TaskGroupPreset();
			// name
			toReturn.Name = GeneralUtils.GetAttributeValue(nodeToParse, "name");

			// requires clean cache
			string requiresCleanCacheValue = GeneralUtils.GetAttributeValue(nodeToParse, "requiresCleanCache");
			if(requiresCleanCacheValue.Length > 0)
			{
				// optional so, 'false' can occur therefore test if set.
				toReturn.RequiresClearCache = XmlConvert.ToBoolean(requiresCleanCacheValue);
			}
			
			// is enabled
			string isEnabledValue = GeneralUtils.GetAttributeValue(nodeToParse, "isEnabled");
			if(isEnabledValue.Length > 0)
			{
				// optional so, 'false' can occur therefore test if set.
				toReturn.IsEnabled = XmlConvert.ToBoolean(isEnabledValue);
			}
			
			// recursively add all contents.
			XmlNodeList children = nodeToParse.ChildNodes;
			foreach(XmlNode childNode in children)
			{
				TaskGroupPresetElement toAdd = null;
				switch(childNode.Name)
				{
					case "taskPreset":
						toAdd = Preset.ParseTaskPresetNode(childNode);
						break;
					case "taskGroupPreset":
						toAdd = Preset.ParseTaskGroupPresetNode(childNode);
						break;
				}
				if(toAdd!=null)
				{
					toReturn.Add(toAdd);
				}
			}
			return toReturn;
		}
		
		/// <summary>
		/// Parses the parameters.
		/// </summary>
		/// <param name="newTaskPreset">The new task element.</param>
		/// <param name="nodeToParse">The node to parse.</param>
		private static void ParseParameters(TaskPreset newTaskPreset, XmlNode nodeToParse)
		{
			XmlNodeList parameterNodes = nodeToParse.SelectNodes("sd:parameters/sd:parameter", _nsManager);
			foreach(XmlNode parameterNode in parameterNodes)
			{
				string parameterName = GeneralUtils.GetAttributeValue(parameterNode, "name");
				if(parameterName.Length > 0)
				{
					// add the parameter to the task
					// the parameter doesn't have to exist, as the content node in the task who ref's to this parameter might be removed, though the preset
					// isn't aware ofthat fact.
					newTaskPreset.Parameters[parameterName] = GeneralUtils.GetAttributeValue(parameterNode, "value");
				}
			}
		}
		#region Class Property Definitions
		/// <summary>
		/// Gets / sets the filename this preset is loaded from. Only a maintenance field, not persisted.
		/// </summary>
		public string Filename
		{
			get { return _filename; }
			set { _filename = value; }
		}


		/// <summary>
		/// Gets / sets the name of this preset.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets / sets the name of the user who created this preset.
		/// </summary>
		public string CreatedBy
		{
			get { return _createdBy; }
			set { _createdBy = value; }
		}

		/// <summary>Gets / sets the flag which determines if the item is sealed</summary>
		public bool IsSealed
		{
			get { return _isSealed; }
			set { _isSealed = value; }
		}
		
		/// <summary>Gets / sets the last modified on</summary>
		public DateTime LastModifiedOn
		{
			get { return _lastModifiedOn; }
			set { _lastModifiedOn = value; }
		}

		/// <summary>
		/// Gets the supported platforms target list. Items will be output inside this list always. Readonly. Populated by process manager which keeps track of the supported platforms
		/// </summary>
		public List<string> SupportedPlatforms
		{
			get { return _supportedPlatforms; }
		}

		/// <summary>
		/// Gets the supported template groups target list. Items will be output inside the current template group folder. Readonly. Populated by process manager which keeps track of 
		/// the supported target template groups.
		/// </summary>
		public List<string> SupportedTemplateGroups
		{
			get { return _supportedTemplateGroups; }
		}

		/// <summary>Gets the task presets available in this preset.</summary>
		public List<TaskGroupPresetElement> TaskPresets
		{
			get { return _taskPresets; }
		}
		#endregion
	}
}
