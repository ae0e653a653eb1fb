using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Class which holds run time information for presets. After initialization via a taskmanager instance, the preset can
	/// add tasks for running to a RunQueue instance.
	/// </summary>
	public class Preset : ISupportedAspectsInfo
	{
		#region Class Member Declarations
		/// <summary>
		/// The list with supported platforms for this Preset instance
		/// </summary>
		private readonly List<string> _supportedPlatforms;
		/// <summary>
		/// The list with supported template groups for this Preset instance
		/// </summary>
		private readonly List<string> _supportedTemplateGroups;
		/// <summary>
		/// The list with supported frameworks for this Preset instance
		/// </summary>
		private readonly List<string> _supportedFrameworks;

		/// <summary>
		/// The list of task group preset definitions.
		/// </summary>
		private readonly List<TaskGroupPresetElement> _taskPresets;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public Preset()
		{
			this.Name = string.Empty;
			this.CreatedBy = string.Empty;
			this.IsSealed = false;
			this.LastModifiedOn = DateTime.Now;
			this._supportedPlatforms = new List<string>();
			this._supportedTemplateGroups = new List<string>();
			this._supportedFrameworks = new List<string>();
			this._taskPresets = new List<TaskGroupPresetElement>();
			this.Filename = string.Empty;
			this.IsDefault = false;
			ForProjectCycleTasks = false;
			ForAdditionalCycleTasks = false;
		}


		/// <summary>
		/// Determines whether this instance matches the filter specified.
		/// </summary>
		/// <param name="platform">The platform.</param>
		/// <param name="templateGroup">The template group.</param>
		/// <param name="framework">The framework.</param>
		/// <param name="forProjectCycleTasks">Inidcates whether the preset is for project cycle tasks.</param>
		/// <param name="forAdditionalCycleTasks">Inidcates whether the preset is for additional tasks.</param>
		/// <returns>true if supported, otherwise false</returns>
		public bool MatchesFilter(string platform, string templateGroup, string framework, bool forProjectCycleTasks = false, bool forAdditionalCycleTasks = false)
		{
			// An empty or null filter argument is not checked, so passing all three empty matches
			// on the cycle flags alone.
			bool toReturn = true;
			if(!string.IsNullOrEmpty(platform))
			{
				toReturn &= this._supportedPlatforms.Contains(platform);
			}
			if(!string.IsNullOrEmpty(templateGroup))
			{
				toReturn &= this._supportedTemplateGroups.Contains(templateGroup);
			}
			if(!string.IsNullOrEmpty(framework))
			{
				toReturn &= this._supportedFrameworks.Contains(framework);
			}

			// The project cycle flag must match exactly, while the additional cycle flag only
			// counts when the caller asks for it: false matches either kind of preset.
			toReturn &= forProjectCycleTasks == ForProjectCycleTasks;
			toReturn &= !forAdditionalCycleTasks || ForAdditionalCycleTasks;

			return toReturn;
		}


		/// <summary>
		/// Updates the task presets.
		/// </summary>
		/// <param name="queue">The queue.</param>
		/// <param name="tasks">The tasks.</param>
		public void UpdateTaskPresets(RunQueue queue, TaskManager tasks)
		{
			// The existing task presets are replaced completely; elements of a type other than
			// task or group are dropped.
			this._taskPresets.Clear();
			foreach(TaskGroupElement element in queue)
			{
				var newElementHandled = HandleTaskGroupElement(element, tasks);
				if(newElementHandled != null)
				{
					this._taskPresets.Add(newElementHandled);
				}
			}
		}


		/// <summary>
		/// Saves this instance to the filename specified.
		/// </summary>
		/// <param name="filename">The filename to save to.</param>
		/// <param name="newName">The new name to apply to the preset. If not specified, the name currently set is used.</param>
		/// <param name="encodingToUse">The encoding to use when saving the settings file.</param>
		public void Save(string filename, string newName, EncodingType encodingToUse)
		{
			System.Xml.XmlDocument docToSave = new XmlDocument() {PreserveWhitespace = false};
			System.Xml.XmlNode presetNode = XmlUtils.XmlCreateNewNode(docToSave, "preset");
			docToSave.AppendChild(presetNode);
			XmlUtils.XmlAddAttribute(presetNode, "name", string.IsNullOrEmpty(newName) ? this.Name : newName);
			XmlUtils.XmlAddAttribute(presetNode, "lastModifiedOn", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
			XmlUtils.XmlAddAttribute(presetNode, "createdBy", this.CreatedBy);
			// If we were to save this instance to a new filename, it's no longer sealed
			XmlUtils.XmlAddAttribute(presetNode, "isSealed", XmlConvert.ToString(string.IsNullOrEmpty(newName) && this.IsSealed));
			// Namespace
			XmlUtils.XmlAddAttribute(presetNode, "xmlns", "http://sd/elderia/pro/presetElementDefinitions.xsd");
			// isDefault is written only when true; parsing treats a missing attribute as false.
			if(IsDefault)
			{
				XmlUtils.XmlAddAttribute(presetNode, "isDefault", XmlConvert.ToString(IsDefault));
			}
			if(ForProjectCycleTasks)
			{
				XmlUtils.XmlAddAttribute(presetNode, "forProjectCycleTasks", XmlConvert.ToString(ForProjectCycleTasks));
			}
			if(ForAdditionalCycleTasks)
			{
				XmlUtils.XmlAddAttribute(presetNode, "forAdditionalCycleTasks", XmlConvert.ToString(ForAdditionalCycleTasks));
			}
			// supported platforms
			XmlNode supportedPlatformNode = XmlUtils.XmlAddNode(presetNode, "supportedPlatforms");
			foreach(string platformName in this._supportedPlatforms)
			{
				XmlNode platformNode = XmlUtils.XmlAddNode(supportedPlatformNode, "platform");
				XmlUtils.XmlAddAttribute(platformNode, "name", platformName);
			}
			// supported templategroups
			XmlNode supportedTemplateGroupsNode = XmlUtils.XmlAddNode(presetNode, "supportedTemplateGroups");
			foreach(string templateGroupName in this._supportedTemplateGroups)
			{
				XmlNode templateGroupNode = XmlUtils.XmlAddNode(supportedTemplateGroupsNode, "templateGroup");
				XmlUtils.XmlAddAttribute(templateGroupNode, "name", templateGroupName);
			}
			// supported frameworks
			XmlNode supportedFrameworksNode = XmlUtils.XmlAddNode(presetNode, "supportedFrameworks");
			foreach(string frameworkName in this._supportedFrameworks)
			{
				XmlNode frameworkNode = XmlUtils.XmlAddNode(supportedFrameworksNode, "framework");
				XmlUtils.XmlAddAttribute(frameworkNode, "name", frameworkName);
			}
			// Task presets
			XmlNode taskPresetsNode = XmlUtils.XmlAddNode(presetNode, "taskPresets");
			foreach(TaskGroupPresetElement element in this._taskPresets)
			{
				// recursively handle 
				HandlePresetElement(taskPresetsNode, element);
			}
			// Path.GetDirectoryName returns an empty string for a bare file name, and
			// Directory.Exists("") is false, so CreateDirectory("") would then throw.
			if(!Directory.Exists(Path.GetDirectoryName(filename)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(filename));
			}
			System.Xml.XmlDeclaration xmlDecl = docToSave.CreateXmlDeclaration("1.0",
				ApplicationUtils.EncodingTypeToXmlEncoding(encodingToUse), string.Empty);
			// The declaration's encoding name comes from the same EncodingType as the writer's
			// encoding, so the file and its header agree.
			docToSave.InsertBefore(xmlDecl, presetNode);
			using(StreamWriter writer = new StreamWriter(filename, false, CoreUtils.EncodingTypeToTextEncoding(encodingToUse)))
			{
				docToSave.Save(writer);
				writer.Close();
			}
		}


		/// <summary>
		/// Creates a new preset which contains a single default taskgroup and task for show purposes. This preset isn't made unique as it isn't used for application
		/// purposes. 
		/// </summary>
		internal static Preset CreateEmptyNewPreset()
		{
			Preset newPreset = new Preset();
			TaskGroupPreset group = new TaskGroupPreset() {Name = "BRINENOR.Tasks.Base.GenericTaskGroup", DisplayName = "My Taskgroup Preset", IsEnabled = true, ForSpecificDatabase = string.Empty};
			TaskPreset task = new TaskPreset() {Name = "BRINENOR.Tasks.Base.ConsumeLptTemplate", DisplayName = "My first task"};
			task.Parameters.Add("destinationFolder", "change");
			task.Parameters.Add("filenameFormat", "[elementName].[extension]");
			task.Parameters.Add("templateID", "mytemplateID");
			task.Parameters.Add("emitType", "allEntities");
			group.Add(task);
			newPreset.TaskPresets.Add(group);
			return newPreset;
		}


		#region Private methods for constructing a preset from a run queue
		/// <summary>
		/// Recursively handles the preset element.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="toHandle">The task group element to handle.</param>
		private void HandlePresetElement(XmlNode parentNode, TaskGroupPresetElement toHandle)
		{
			switch(toHandle.Type)
			{
				case TaskGroupElementType.TaskGroup:
					HandleTaskGroupPreset(parentNode, (TaskGroupPreset) toHandle);
					break;
				case TaskGroupElementType.Task:
					HandleTaskPreset(parentNode, (TaskPreset) toHandle);
					break;
			}
		}


		/// <summary>
		/// Handles the task group preset - adding it to the parentNode.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="toHandle">To handle.</param>
		private void HandleTaskGroupPreset(XmlNode parentNode, TaskGroupPreset toHandle)
		{
			// add this element to the parentNode
			XmlNode taskGroupPresetNode = XmlUtils.XmlAddNode(parentNode, "taskGroupPreset");
			XmlUtils.XmlAddAttribute(taskGroupPresetNode, "name", toHandle.Name);
			// displayName is written only when it differs from the name, so a reader has to fall
			// back to the name when it is missing.
			if(toHandle.DisplayName != toHandle.Name)
			{
				XmlUtils.XmlAddAttribute(taskGroupPresetNode, "displayName", toHandle.DisplayName);
			}
			if(!toHandle.IsEnabled)
			{
				XmlUtils.XmlAddAttribute(taskGroupPresetNode, "isEnabled", XmlConvert.ToString(toHandle.IsEnabled));
			}
			// By default empty
			if(toHandle.AdditionalDestinationFolder.Length > 0)
			{
				XmlUtils.XmlAddAttribute(taskGroupPresetNode, "additionalDestinationFolder", toHandle.AdditionalDestinationFolder);
			}
			// By default empty
			if(toHandle.AdditionalRootNamespace.Length > 0)
			{
				XmlUtils.XmlAddAttribute(taskGroupPresetNode, "additionalRootNamespace", toHandle.AdditionalRootNamespace);
			}
			// By default for no specific database
			if(toHandle.ForSpecificDatabase.Length > 0)
			{
				XmlUtils.XmlAddAttribute(taskGroupPresetNode, "forSpecificDatabase", toHandle.ForSpecificDatabase);
			}
			// By default false
			XmlUtils.XmlAddAttribute(taskGroupPresetNode, "requiresCleanCache", XmlConvert.ToString(toHandle.RequiresClearCache));
			if(!string.IsNullOrWhiteSpace(toHandle.DependsOnCycleTask))
			{
				XmlUtils.XmlAddAttribute(taskGroupPresetNode, "dependsOnCycleTask", toHandle.DependsOnCycleTask);
			}
			// add performrule if available
			toHandle.PerformRuleToUse.AddAsXmlNodesToNode(taskGroupPresetNode);
			// descend into the elements to add them. Type will let us determine which elements should be added.
			foreach(TaskGroupPresetElement element in toHandle)
			{
				HandlePresetElement(taskGroupPresetNode, element);
			}
		}


		/// <summary>
		/// Handle the task preset - adding it to the parentNode.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="toHandle">To handle.</param>
		private static void HandleTaskPreset(XmlNode parentNode, TaskPreset toHandle)
		{
			// add this element to the parentNode
			XmlNode taskPresetNode = XmlUtils.XmlAddNode(parentNode, "taskPreset");
			XmlUtils.XmlAddAttribute(taskPresetNode, "name", toHandle.Name);
			if(toHandle.DisplayName != toHandle.Name)
			{
				XmlUtils.XmlAddAttribute(taskPresetNode, "displayName", toHandle.DisplayName);
			}
			if(!toHandle.IsEnabled)
			{
				XmlUtils.XmlAddAttribute(taskPresetNode, "isEnabled", XmlConvert.ToString(toHandle.IsEnabled));
			}
			// By default for no specific database
			if(toHandle.ForSpecificDatabase.Length > 0)
			{
				XmlUtils.XmlAddAttribute(taskPresetNode, "forSpecificDatabase", toHandle.ForSpecificDatabase);
			}
			// By default false
			XmlUtils.XmlAddAttribute(taskPresetNode, "requiresCleanCache", XmlConvert.ToString(toHandle.RequiresClearCache));
			if(!string.IsNullOrWhiteSpace(toHandle.DependsOnCycleTask))
			{
				XmlUtils.XmlAddAttribute(taskPresetNode, "dependsOnCycleTask", toHandle.DependsOnCycleTask);
			}

			// add performrule if available
			toHandle.PerformRuleToUse.AddAsXmlNodesToNode(taskPresetNode);
			// add element selection rule, if available
			toHandle.ElementSelectionRuleToUse.AddAsXmlNodesToNode(taskPresetNode);
			if(toHandle.Parameters.Count > 0)
			{
				// parameters node has to be added
				var paramsNode = XmlUtils.XmlAddNode(taskPresetNode, "parameters");
				foreach(var kvp in toHandle.Parameters)
				{
					var paramNode = XmlUtils.XmlAddNode(paramsNode, "parameter");
					XmlUtils.XmlAddAttribute(paramNode, "name", kvp.Key);
					XmlUtils.XmlAddAttribute(paramNode, "value", kvp.Value);
				}
			}
		}


		/// <summary>
		/// Handles the task group element, converting it to a TaskGroupPresetElement instance.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="tasks">The tasks.</param>
		/// <returns>if the element should be added, a new instance of TaskGroupPresetElement with the information of the element passed in. Otherwise
		/// null</returns>
		private TaskGroupPresetElement HandleTaskGroupElement(TaskGroupElement element, TaskManager tasks)
		{
			switch(element.Type)
			{
				case TaskGroupElementType.TaskGroup:
					return (HandleTaskGroup((TaskGroup) element, tasks));
				case TaskGroupElementType.Task:
					return HandleTask((Task) element, tasks);
				default:
					return null;
			}
		}


		/// <summary>
		/// Handles the task group - creating a new instance of TaskGroupPreset with the information of the taskgroup passed in.
		/// </summary>
		/// <param name="taskGroup">The task group.</param>
		/// <param name="tasks">The taskmanager instance.</param>
		/// <returns></returns>
		private TaskGroupPreset HandleTaskGroup(TaskGroup taskGroup, TaskManager tasks)
		{
			TaskGroupPreset newPreset = new TaskGroupPreset();

			newPreset.Name = taskGroup.Name;
			newPreset.DisplayName = taskGroup.DisplayName;
			newPreset.RequiresClearCache = taskGroup.RequiresCleanCache;
			newPreset.IsEnabled = taskGroup.IsEnabled;
			newPreset.AdditionalRootNamespace = taskGroup.AdditionalRootNamespace;
			newPreset.AdditionalDestinationFolder = taskGroup.AdditionalDestinationFolder;
			newPreset.ForSpecificDatabase = taskGroup.ForSpecificDatabase;
			newPreset.DependsOnCycleTask = taskGroup.DependsOnCycleTask;
			newPreset.PerformRuleToUse.CopyValues(taskGroup.PerformRuleToUse);
			// recursively handle the add of the elements in the taskgroup
			foreach(TaskGroupElement element in taskGroup)
			{
				var newElementHandled = HandleTaskGroupElement(element, tasks);
				if(newElementHandled != null)
				{
					newPreset.Add(newElementHandled);
				}
			}
			return newPreset;
		}


		/// <summary>
		/// Handles the task - creating a new instance of TaskPreset with the information of the task passed in.
		/// </summary>
		/// <param name="task">The task to handle.</param>
		/// <param name="tasks">The tasks instance with the originals</param>
		/// <returns>if the element should be added, a new instance of TaskPreset with the information of the element passed in. Otherwise
		/// null</returns>
		private static TaskPreset HandleTask(Task task, TaskManager tasks)
		{
			TaskPreset newPreset = new TaskPreset();
			// The indexer throws when the task name is not known to the task manager, so every
			// task in the queue has to exist there.
			Task originalTask = ((Task) tasks.KnownElements[task.Name]);
			newPreset.DisplayName = task.DisplayName;
			newPreset.Name = task.Name;
			newPreset.RequiresClearCache = task.RequiresCleanCache;
			newPreset.IsEnabled = task.IsEnabled;
			newPreset.ForSpecificDatabase = task.ForSpecificDatabase;
			newPreset.DependsOnCycleTask = task.DependsOnCycleTask;
			newPreset.PerformRuleToUse.CopyValues(task.PerformRuleToUse);
			newPreset.ElementSelectionRuleToUse.CopyValues(task.ElementSelectionRuleToUse);
			foreach(TaskParameter parameter in task.Parameters.Values)
			{
				// if the parameter was changed, or has a different value than the original parameter, it has to be stored. Otherwise not.
				if(parameter.IsChanged || !originalTask.Parameters[parameter.Name].Value.Equals(parameter.Value))
				{
					// add it.
					newPreset.Parameters.Add(parameter.Name, parameter.Value);
				}
			}

			return newPreset;
		}
		#endregion


		/// <summary>
		/// Creates a runnable element for the presetElement passed in, using the values set in the element.
		/// </summary>
		/// <param name="presetElement">The preset element.</param>
		/// <param name="tasks">The tasks.</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		/// <returns>the runnable element, or null if the element couldn't be created.</returns>
		internal static TaskGroupElement CreateRunnableElement(TaskGroupPresetElement presetElement, TaskManager tasks, string platformName,
																				   string templateGroupName, string frameworkName)
		{
			TaskGroupElement toReturn = null;
			switch(presetElement.Type)
			{
				case TaskGroupElementType.TaskGroup:
					toReturn = CreateRunnableTaskGroupElement(presetElement as TaskGroupPreset, tasks, platformName,
															  templateGroupName, frameworkName);
					break;
				case TaskGroupElementType.Task:
					toReturn = CreateRunnableTaskElement(presetElement as TaskPreset, tasks);
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Creates a runnable task group element, which is a clone of the original task group element in the task manager, with the preset group element values
		/// it contains applied.
		/// </summary>
		/// <param name="presetElement">The preset element.</param>
		/// <param name="tasks">The tasks.</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		/// <returns>cloned element with elements of preset element applied.</returns>
		private static TaskGroupElement CreateRunnableTaskGroupElement(TaskGroupPreset presetElement, TaskManager tasks,
																	   string platformName, string templateGroupName, string frameworkName)
		{
			TaskGroup toReturn;
			if(tasks.KnownElements.ContainsKey(presetElement.Name))
			{
				toReturn = (TaskGroup) tasks.KnownElements[presetElement.Name].Clone();
			}
			else
			{
				// create it from scratch to make sure it's not null when the is originally missing, so we can continue from there with the settings in the preset
				toReturn = new TaskGroup() {Name = ApplicationConstants.DefaultGenericTaskGroupName};
			}
			if(toReturn != null)
			{
				ApplyPresetOnTaskGroup(presetElement, toReturn, tasks, platformName, templateGroupName, frameworkName);
				// The flag is reset after the preset values are applied, so the runnable element
				// does not count as edited by the user.
				toReturn.IsChanged = false;
			}
			return toReturn;
		}


		/// <summary>
		/// Creates a runnable task element, which is a clone of the original task element in the task manager, with the preset group element values
		/// it contains applied.
		/// </summary>
		/// <param name="presetElement">The preset element.</param>
		/// <param name="tasks">The tasks.</param>
		/// <returns>cloned element with elements of preset element applied.</returns>
		private static TaskGroupElement CreateRunnableTaskElement(TaskPreset presetElement, TaskManager tasks)
		{
			Task runnable = null;
			// An unknown task yields null, and the caller is expected to skip it.
			if(tasks.KnownElements.ContainsKey(presetElement.Name))
			{
				runnable = (Task) tasks.KnownElements[presetElement.Name].Clone();
				runnable.ApplyParametersOnTask(presetElement);
				runnable.IsEnabled = presetElement.IsEnabled;
				runnable.IsChanged = false;
			}
			return runnable;
		}


		/// <summary>
		/// Applies the preset on task group.
		/// </summary>
		/// <param name="presetElement">The preset element.</param>
		/// <param name="toModify">To modify.</param>
		/// <param name="tasks">The tasks.</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		private static void ApplyPresetOnTaskGroup(TaskGroupPreset presetElement, TaskGroup toModify, TaskManager tasks,
												   string platformName, string templateGroupName, string frameworkName)
		{
			// copy values from the preset to the runnable
			toModify.DisplayName = presetElement.DisplayName;
			toModify.AdditionalDestinationFolder = presetElement.AdditionalDestinationFolder;
			toModify.AdditionalRootNamespace = presetElement.AdditionalRootNamespace;
			toModify.IsEnabled = presetElement.IsEnabled;
			toModify.RequiresCleanCache = presetElement.RequiresClearCache;
			toModify.ForSpecificDatabase = presetElement.ForSpecificDatabase;
			toModify.DependsOnCycleTask = presetElement.DependsOnCycleTask;
			toModify.PerformRuleToUse.CopyValues(presetElement.PerformRuleToUse);
			// process the elements: recursing into the taskgroups.
			foreach(TaskGroupPresetElement element in presetElement)
			{
				// fetch the original the element is based on; in the taskmanager
				TaskGroupElement original = tasks.GetElementByNameFiltered(element.Name, platformName, templateGroupName,
																		   frameworkName);
				if(original != null)
				{
					// clone it and add that to the group
					TaskGroupElement toCheck = original.Clone();
					toModify.Add(toCheck);
					// set the values given in the preset in the runnable element
					switch(toCheck.Type)
					{
						case TaskGroupElementType.TaskGroup:
							// recurse
							ApplyPresetOnTaskGroup((TaskGroupPreset) element, (TaskGroup) toCheck, tasks, platformName, templateGroupName,
												   frameworkName);
							break;
						case TaskGroupElementType.Task:
							((Task) toCheck).SetElementValuesFromTaskPreset((TaskPreset) element);
							break;
					}
					toCheck.IsChanged = false;
				}
			}
		}


		#region Parse code
		/// <summary>
		/// Parses the xml node passed in. It assumes it's the preset node.
		/// </summary>
		/// <param name="nodeToParse">The node to parse.</param>
		/// <returns>true if succeeded, otherwise false</returns>
		public static Preset ParsePresetNode(XmlNode nodeToParse)
		{
			// Create the schema namespace manager
			XmlNamespaceManager nsMgr = XmlUtils.GetNamespaceManager(nodeToParse.OwnerDocument);
			Preset toReturn = new Preset();
			toReturn.Name = XmlUtils.GetAttributeValue(nodeToParse, "name");
			string sAttValue = XmlUtils.GetAttributeValue(nodeToParse, "lastModifiedOn");
			// A missing lastModifiedOn falls back to the current time.
			toReturn.LastModifiedOn = string.IsNullOrWhiteSpace(sAttValue)
										? DateTime.Now
										: XmlConvert.ToDateTime(sAttValue, XmlDateTimeSerializationMode.Local);
			toReturn.CreatedBy = XmlUtils.GetAttributeValue(nodeToParse, "createdBy");
			// isSealed is required: XmlConvert.ToBoolean throws when the attribute is missing or
			// empty.
			toReturn.IsSealed = XmlConvert.ToBoolean(XmlUtils.GetAttributeValue(nodeToParse, "isSealed"));
			sAttValue = XmlUtils.GetAttributeValue(nodeToParse, "isDefault");
			if(!string.IsNullOrEmpty(sAttValue))
			{
				toReturn.IsDefault = XmlConvert.ToBoolean(sAttValue);
			}
			sAttValue = XmlUtils.GetAttributeValue(nodeToParse, "forProjectCycleTasks");
			if(!string.IsNullOrEmpty(sAttValue))
			{
				toReturn.ForProjectCycleTasks = XmlConvert.ToBoolean(sAttValue);
			}
			sAttValue = XmlUtils.GetAttributeValue(nodeToParse, "forAdditionalCycleTasks");
			if(!string.IsNullOrEmpty(sAttValue))
			{
				toReturn.ForAdditionalCycleTasks = XmlConvert.ToBoolean(sAttValue);
			}
			// supported platforms
			ApplicationUtils.ParseSupportedPlatforms(toReturn, nodeToParse, nsMgr);

			// supported template groups
			ApplicationUtils.ParseSupportedTemplateGroups(toReturn, nodeToParse, nsMgr);


			// supported frameworks
			ApplicationUtils.ParseSupportedFrameworks(toReturn, nodeToParse, nsMgr);

			// tasks presets
			XmlNode taskPresetsNode = nodeToParse.SelectSingleNode("/sd:preset/sd:taskPresets", nsMgr);
			if(taskPresetsNode != null)
			{
				foreach(XmlNode childNodeToParse in taskPresetsNode.ChildNodes)
				{
					TaskGroupPresetElement toAdd;
					// Matching uses the node's qualified name, so prefixed element names fall
					// through to the default case and are skipped.
					switch(childNodeToParse.Name)
					{
						case "taskPreset":
							toAdd = ParseTaskPresetNode(childNodeToParse);
							break;
						case "taskGroupPreset":
							toAdd = ParseTaskGroupPresetNode(childNodeToParse);
							break;
						// Unknown nodes, including comments and whitespace, are ignored.
						default:
							// skip
							continue;
					}
					toReturn.TaskPresets.Add(toAdd);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Parses the task preset node and returns a TaskPreset instance with the values extracted
		/// </summary>
		/// <param name="nodeToParse">The node to parse.</param>
		/// <returns>TaskPreset instance with the values extracted</returns>
		private static TaskPreset ParseTaskPresetNode(XmlNode nodeToParse)
		{
			TaskPreset toReturn = new TaskPreset() {Name = XmlUtils.GetAttributeValue(nodeToParse, "name")};
			toReturn.ParseXml(nodeToParse);
			// perform rule
			ParsePerformRule(toReturn, nodeToParse);
			// element selection rule
			ParseElementSelectionRule(toReturn, nodeToParse);
			// parameters
			ParseParameters(toReturn, nodeToParse);
			return toReturn;
		}


		/// <summary>
		/// Parses the task group preset node and returns a TaskGroupPreset instance with the values extracted
		/// </summary>
		/// <param name="nodeToParse">The node to parse.</param>
		/// <returns>TaskGroupPreset instance with the values extracted</returns>
		private static TaskGroupPreset ParseTaskGroupPresetNode(XmlNode nodeToParse)
		{
			TaskGroupPreset toReturn = new TaskGroupPreset() {Name = XmlUtils.GetAttributeValue(nodeToParse, "name")};
			toReturn.ParseXml(nodeToParse);
			// Child groups are parsed recursively, so nesting depth is limited only by the stack.
			foreach(XmlNode childNodeToParse in nodeToParse.ChildNodes)
			{
				TaskGroupPresetElement toAdd;
				switch(childNodeToParse.Name)
				{
					case "taskPreset":
						toAdd = ParseTaskPresetNode(childNodeToParse);
						break;
					case "taskGroupPreset":
						toAdd = ParseTaskGroupPresetNode(childNodeToParse);
						break;
					// The group's perform rule sits among its child elements; it is read here and
					// never added as a child.
					case "performRule":
						toReturn.PerformRuleToUse.ParseXml(childNodeToParse);
						continue;
					default:
						// skip
						continue;
				}
				toReturn.Add(toAdd);
			}
			return toReturn;
		}


		/// <summary>
		/// Parses the perform rule in the node passed in, using an xpath query
		/// </summary>
		/// <param name="presetElement">The preset element.</param>
		/// <param name="nodeToParse">The node to parse.</param>
		[SuppressMessage("Microsoft.Security", "CA3075:UnsafeDtdProcessingOverridden"), SuppressMessage("Microsoft.Security", "CA3075:UnsafeDtdProcessingOverridden")] // If private or internal xml is allowed we can't set the settings secure.
		private static void ParsePerformRule(TaskGroupPresetElement presetElement, XmlNode nodeToParse)
		{
			XmlNode performRuleNode = nodeToParse.SelectSingleNode("sd:performRule", XmlUtils.GetNamespaceManager(nodeToParse.OwnerDocument));
			presetElement.PerformRuleToUse.ParseXml(performRuleNode);
		}


		/// <summary>
		/// Parses the element selection rule in the node passed in, using an xpath query
		/// </summary>
		/// <param name="presetElement">The preset element.</param>
		/// <param name="nodeToParse">The node to parse.</param>
		[SuppressMessage("Microsoft.Security", "CA3075:UnsafeDtdProcessingOverridden"), SuppressMessage("Microsoft.Security", "CA3075:UnsafeDtdProcessingOverridden")] // If private or internal xml is allowed we can't set the settings secure.
		private static void ParseElementSelectionRule(TaskPreset presetElement, XmlNode nodeToParse)
		{
			XmlNode elementSelectionRuleNode =
				nodeToParse.SelectSingleNode("sd:elementSelectionRule", XmlUtils.GetNamespaceManager(nodeToParse.OwnerDocument));
			presetElement.ElementSelectionRuleToUse.ParseXml(elementSelectionRuleNode);
		}


		/// <summary>
		/// Parses the parameters into the preset passed in using the node passed in
		/// </summary>
		/// <param name="newTaskPreset">The new task preset.</param>
		/// <param name="nodeToParse">The node to parse.</param>
		[SuppressMessage("Microsoft.Security", "CA3075:UnsafeDtdProcessingOverridden"), SuppressMessage("Microsoft.Security", "CA3075:UnsafeDtdProcessingOverridden")] // If private or internal xml is allowed we can't set the settings secure.
		private static void ParseParameters(TaskPreset newTaskPreset, XmlNode nodeToParse)
		{
			XmlNodeList parameterNodes = nodeToParse.SelectNodes("sd:parameters/sd:parameter",
																 XmlUtils.GetNamespaceManager(nodeToParse.OwnerDocument));
			if(parameterNodes != null)
			{
				foreach(XmlNode parameterNode in parameterNodes)
				{
					string name = XmlUtils.GetAttributeValue(parameterNode, "name");
					// Parameters without a name are skipped, and a repeated name keeps the last
					// value.
					if(name.Length > 0)
					{
						newTaskPreset.Parameters[name] = XmlUtils.GetAttributeValue(parameterNode, "value");
					}
				}
			}
		}
		#endregion


		#region Properties
		/// <summary>
		/// Gets or sets the filename to load from/save to.
		/// </summary>
		public string Filename { get; set; }


		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the created by name.
		/// </summary>
		public string CreatedBy { get; set; }


		/// <summary>
		/// Gets or sets a value indicating whether this preset file is the default one for a templategroup and used
		/// when a new project is loaded.
		/// </summary>
		public bool IsDefault { get; set; }


		/// <summary>
		/// Gets or sets a value indicating whether this preset file has been sealed. If so it can't be edited or deleted.
		/// </summary>
		public bool IsSealed { get; set; }


		/// <summary>
		/// Gets or sets last modified on date time.
		/// </summary>
		public DateTime LastModifiedOn { get; set; }


		/// <summary>
		/// Gets or sets if for project cycle tasks.
		/// </summary>
		public bool ForProjectCycleTasks { get; set; }


		/// <summary>
		/// Gets or sets if for additional cycle tasks.
		/// </summary>
		public bool ForAdditionalCycleTasks { get; set; }


		/// <summary>
		/// Gets the supported platforms.
		/// </summary>
		public List<string> SupportedPlatforms
		{
			get { return this._supportedPlatforms; }
		}


		/// <summary>
		/// Gets the supported template groups.
		/// </summary>
		public List<string> SupportedTemplateGroups
		{
			get { return this._supportedTemplateGroups; }
		}


		/// <summary>
		/// Gets the supported frameworks.
		/// </summary>
		public List<string> SupportedFrameworks
		{
			get { return this._supportedFrameworks; }
		}


		/// <summary>
		/// Gets the task presets.
		/// </summary>
		public List<TaskGroupPresetElement> TaskPresets
		{
			get { return this._taskPresets; }
		}
		#endregion
	}
}
