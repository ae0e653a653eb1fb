using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace BRINENOR.GalbeRa.ApplicationCore.Tasks
{
	/// <summary>
	/// Class responsible for loading all .tasks files from the main /Tasks folder. Task group and task instances are created and made available using
	/// the KnownElements dictionary for creation of RunQueue instances.
	/// </summary>
	public class TaskManager
	{
		#region Class Member Declarations
		private Dictionary<string, TaskGroupElement> _knownElements;
		private Dictionary<string, List<TaskGroupElement>> _dependenciesPerElement;
		private Dictionary<string, List<TaskGroupElement>> _elementsPerPlatform;
		private Dictionary<string, List<TaskGroupElement>> _elementsPerTemplateGroup;
		private Dictionary<string, TaskGroupElement> _rootElementsPerFile;
		private XmlNamespaceManager _nsManager;
		#endregion


		/// <summary>
		/// CTor. Creates an empty TaskManager. LoadTasksFiles has to be called to load all tasks.
		/// </summary>
		public TaskManager()
		{
			_knownElements = new Dictionary<string, TaskGroupElement>();
			_dependenciesPerElement = new Dictionary<string, List<TaskGroupElement>>();
			_elementsPerPlatform = new Dictionary<string, List<TaskGroupElement>>();
			_elementsPerTemplateGroup = new Dictionary<string, List<TaskGroupElement>>();
			_rootElementsPerFile = new Dictionary<string, TaskGroupElement>();
			_nsManager = null;
		}


		#region Class Public methods
		/// <summary>
		/// Uses the passed in preset to create a new RunQueue for it. As a RunQueue is empty by default, this method copies each item in the preset's elements collection,
		/// clones them into a new queue and if complete returns the filled RunQueue instance. The elements are re-fetched from this TaskManager, so require that the platform
		/// name and templategroup name are given.
		/// </summary>
		/// <param name="toApply">The preset to use to create a new RunQueue instance.</param>
		/// <param name="platformName">Name of the platform selected by the user</param>
		/// <param name="templateGroupName">Name of the template group selected by the user</param>
		/// <returns>A filled run queue instance, containing clones of the TaskGroupElement instances this TaskManager contains for tasks defined by the preset</returns>
		public RunQueue CreateRunQueue(Preset toApply, string platformName, string templateGroupName)
		{
			// The queue starts from the preset and contains only the runnable elements created for
			// its entries.
			RunQueue queueToReturn = new RunQueue(toApply);
			foreach(TaskGroupPresetElement presetElement in toApply.TaskPresets)
			{
				TaskGroupElement newElement = toApply.CreateRunnableElement(presetElement, this, platformName, templateGroupName);
				// A null result means the preset entry could not be turned into a runnable element
				// for this platform and template group combination, so it is left out.
				if(newElement!=null)
				{
					queueToReturn.Add(newElement);
				}
			}
			// Filling the queue is not a user change, so the change flag is reset after all
			// elements are added.
			queueToReturn.IsChanged = false;
			return queueToReturn;
		}


		/// <summary>
		/// Returns the element with the name passed in. The element also matches the platformName and templateGroupName parameters if the element itself doesn't
		/// specify a filter. Based on this filter it's decided if an element is valid for the platform/templategroup combination choosen by the user.
		/// </summary>
		/// <param name="name">Name of the element to fetch</param>
		/// <param name="platformName">Name of the platform selected by the user</param>
		/// <param name="templateGroupName">Name of the template group selected by the user</param>
		/// <returns></returns>
		public TaskGroupElement GetElementByNameFiltered(string name, string platformName, string templateGroupName)
		{
			TaskGroupElement elementToReturn = null;
			// TryGetValue leaves the result null when the name is unknown, so unknown names and
			// filtered-out elements both return null.
			this.KnownElements.TryGetValue(name, out elementToReturn);
			if(elementToReturn==null)
			{
				// not found
				return elementToReturn;
			}
			// we found something, but we need to check if the user is allowed to do this.
			if(!elementToReturn.MatchesFilter(platformName, templateGroupName))
			{
				return null;
			}
			return elementToReturn;
		}



		/// <summary>
		/// Returns a collection of cloned elements based on the filters passed in. The collection is only meant to set up the general view for the user (in general, the preset dialog
		/// doesn't show sub tasks of task groups. For tasks groups, cloned instances are created with the pass of the platform/template filter passed in and only the elements which are not
		/// filtered out are added to the result. 
		/// </summary>
		/// <param name="platformName">Name of the platform selected by the user</param>
		/// <param name="templateGroupName">Name of the template group selected by the user</param>
		/// <returns>A collection of cloned elements passed on the filters passed in.</returns>
		public List<TaskGroupElement> GetClonedElementsBasedOnFilter(string platformName, string templateGroupName)
		{
			List<TaskGroupElement> elementsToReturn = new List<TaskGroupElement>();
			TaskGroupElement elementToAdd;
			// Only the root element of each file is returned; nested elements are reached through
			// their group.
			foreach(TaskGroupElement element in _rootElementsPerFile.Values)
			{
				// for each root element, first check if it's valid, if so, clone it
				if(element.MatchesFilter(platformName, templateGroupName))
				{
					elementToAdd = null;
					switch(element.Type)
					{
						case TaskGroupElementType.Task:
							elementToAdd = element.Clone();
							break;
						case TaskGroupElementType.TaskGroup:
							// Groups are cloned with their contents and then filtered, so the
							// stored original keeps all of its children.
							elementToAdd = ((TaskGroup)element).Clone(true);
							((TaskGroup)elementToAdd).FilterContents(platformName, templateGroupName);
							break;
					}
					// A root element whose type is neither Task nor TaskGroup is added as null.
					elementsToReturn.Add(elementToAdd);			
				}
			}
			return elementsToReturn;
		}


		/// <summary>
		/// Method which loads all tasks from the tasksRootFolder's path.
		/// </summary>
		/// <param name="tasksRootFolder">Path to the root tasks folder</param>
		/// <param name="additionalTasksFolder">Path to the additional tasks folder (can be string.Empty if not set, which is save)</param>
		/// <param name="knownPlatforms">A collection of all known platforms. This information is used to create a hierarchy.</param>
		/// <param name="knownTemplateGroups">A collection of all known template groups. This information is used to create a hierarchy.</param>
		public void LoadTasksFiles(string tasksRootFolder, string additionalTasksFolder, ICollection<string> knownPlatforms, ICollection<string> knownTemplateGroups)
		{
			foreach(string platformName in knownPlatforms)
			{
				// Dictionary.Add throws on a duplicate key, so calling this method twice, or
				// passing duplicate platform names, throws; the same holds for template groups.
				_elementsPerPlatform.Add(platformName, new List<TaskGroupElement>());
			}
			foreach(string templateGroupName in knownTemplateGroups)
			{
				_elementsPerTemplateGroup.Add(templateGroupName, new List<TaskGroupElement>());
			}
			// we've now setup the key structure for quick adding. Add all task.tasks and taskgroup.tasks to a list
			List<string> taskFilenames = new List<string>();
			string[] files = Directory.GetFiles(tasksRootFolder, "*.tasks");
			taskFilenames.AddRange(files);
			// An empty additional folder path means that folder is skipped; a null path would
			// throw here.
			if(additionalTasksFolder.Length>0)
			{
				files = Directory.GetFiles(additionalTasksFolder, "*.tasks");
				taskFilenames.AddRange(files);
			}
			foreach(string taskFilename in taskFilenames)
			{
				// open the .tasks file
				try
				{
					XmlDocument doc = new XmlDocument();
					// A null XmlResolver stops the loaded document from resolving external
					// resources.
					doc.XmlResolver = null;
					doc.Load(taskFilename);
					// The namespace manager is replaced for each file and is used by all parse
					// helpers, so the parse calls must come after this line.
					_nsManager = GeneralUtils.GetNamespaceManager(doc);
					XmlNode rootNode = doc.SelectSingleNode(@"/sd:task", _nsManager);
					TaskGroupElement newElement = null;
					if(rootNode!=null)
					{
						// task.tasks
						newElement = ParseTaskNode(rootNode);
					}
					else
					{
						// taskGroup.tasks
						rootNode = doc.SelectSingleNode(@"/sd:taskGroup", _nsManager);
						// A file whose root is neither a task nor a taskGroup is still stored in
						// _rootElementsPerFile, with a null element.
						if(rootNode!=null)
						{
							newElement = ParseTaskGroupNode(rootNode);
						}
					}
					// Filenames are the keys; if the same path appears in both folders, Add throws
					// and the error is wrapped below.
					_rootElementsPerFile.Add(taskFilename, newElement);
				}
				catch(Exception ex)
				{
					// The original exception is kept as the inner exception and the file name is
					// added to the message.
					throw new ApplicationException(string.Format("The file '{0}' couldn't be loaded due to an error: '{1}'", taskFilename, ex.Message), ex);
				}
			}
		}


		/// <summary>
		/// Parses a TaskGroup node
		/// </summary>
		/// <param name="nodeToParse">Xml node to parse.</param>
		/// <returns>A fully populated TaskGroup instance.</returns>
		private TaskGroup ParseTaskGroupNode(XmlNode nodeToParse)
		{
			TaskGroup groupToReturn = new TaskGroup();
			this.ParseTaskGroupElementAttributes(groupToReturn, nodeToParse);
			GeneralUtils.ParseSupportedPlatforms(groupToReturn, nodeToParse, _nsManager);
			GeneralUtils.ParseSupportedTemplateGroups(groupToReturn, nodeToParse, _nsManager);
			ParseDependencies(groupToReturn, nodeToParse);

			// Platform and template group registration relies on the supported lists parsed above;
			// these helpers also fill empty lists with every known value.
			AddToSupportedPlatforms(groupToReturn);
			AddToSupportedTemplateGroups(groupToReturn);
			SetupDependencies(groupToReturn);
			// The group is registered before its children are parsed; when names repeat, the later
			// definition replaces the earlier one.
			this.KnownElements[groupToReturn.Name] = (TaskGroupElement)groupToReturn;
			XmlNodeList childNodes = nodeToParse.ChildNodes;
			TaskGroupElement childElement = null;
			foreach(XmlNode childNode in childNodes)
			{
				// Only children named "task" or "taskGroup" are parsed; the match is on the name
				// including any prefix, and all other nodes are skipped.
				switch(childNode.Name)
				{
					case "task":
						childElement = this.ParseTaskNode(childNode);
						break;
					case "taskGroup":
						childElement = this.ParseTaskGroupNode(childNode);
						break;
					default:
						continue;
				}
				if(childElement!=null)
				{
					groupToReturn.Add(childElement);
				}
			}
			return groupToReturn;
		}


		/// <summary>
		/// Parses Task / TaskGroup dependencies
		/// </summary>
		/// <param name="element">Element to fill with the dependencies found</param>
		/// <param name="nodeToParse">The node to search in for dependency elements.</param>
		private void ParseDependencies(TaskGroupElement element, XmlNode nodeToParse)
		{
			// Only dependency nodes in this node's own dependencies section are matched.
			XmlNodeList dependencyNodes = nodeToParse.SelectNodes(@"sd:dependencies/sd:dependency", _nsManager);
			string name;
			foreach(XmlNode node in dependencyNodes)
			{
				name = GeneralUtils.GetAttributeValue(node, "name");
				// Dependencies without a name attribute are ignored; dependencies given twice are
				// added twice.
				if(name.Length > 0)
				{
					element.Dependencies.Add(name);
				}
			}
		}
		

		/// <summary>
		/// Parses attributes of a TaskGroupElement derivative (so Task and TaskGroup instances)
		/// </summary>
		/// <param name="element">Element to fill with the attribute values found</param>
		/// <param name="nodeToParse">The node to search in for the attributes.</param>
		private void ParseTaskGroupElementAttributes(TaskGroupElement element, XmlNode nodeToParse)
		{
			element.Name = GeneralUtils.GetAttributeValue(nodeToParse, "name");
			string requiresCleanCache = GeneralUtils.GetAttributeValue(nodeToParse, "requiresCleanCache");
			// A missing requiresCleanCache attribute leaves the default value; an invalid value
			// makes XmlConvert throw, which fails the whole file.
			if(requiresCleanCache.Length > 0)
			{
				element.RequiresCleanCache = XmlConvert.ToBoolean(requiresCleanCache);
			}
			element.Description = GeneralUtils.GetAttributeValue(nodeToParse, "description");
		}

		
		/// <summary>
		/// Sets up the dependency information by parsing the TaskGroupElement instance passed in
		/// </summary>
		/// <param name="elementToAdd">Element to add</param>
		private void SetupDependencies(TaskGroupElement elementToAdd)
		{
			List<TaskGroupElement> elements = null;
			foreach(string dependencyName in elementToAdd.Dependencies)
			{
				// The index goes from a dependency name to the elements that declare it; missing
				// entries are created when first needed.
				if(!this.DependenciesPerElement.TryGetValue(dependencyName, out elements))
				{
					elements = new List<TaskGroupElement>();
					this.DependenciesPerElement.Add(dependencyName, elements);
				}
				elements.Add(elementToAdd);
			}
		}


		/// <summary>
		/// Adds the TaskGroupElement passed in to our list of elements per platform
		/// </summary>
		/// <param name="elementToAdd">Element to add</param>
		private void AddToSupportedPlatforms(TaskGroupElement elementToAdd)
		{
			if(elementToAdd.SupportedPlatforms.Count > 0)
			{
				foreach(string platformToSupport in elementToAdd.SupportedPlatforms)
				{
					// Platforms that are not in the known list are skipped silently.
					if(this.ElementsPerPlatform.ContainsKey(platformToSupport))
					{
						this.ElementsPerPlatform[platformToSupport].Add(elementToAdd);
					}
				}
			}
			else
			{
				// add to all.
				foreach(KeyValuePair<string, List<TaskGroupElement>> pair in this.ElementsPerPlatform)
				{
					// An element with no platform filter is treated as supporting all known
					// platforms; its list is filled in, so later filtering sees them all.
					pair.Value.Add(elementToAdd);
					// make it complete
					elementToAdd.SupportedPlatforms.Add(pair.Key);
				}
			}
		}


		/// <summary>
		/// Adds the TaskGroupElement passed in to our list of elements per TemplateGroup
		/// </summary>
		/// <param name="elementToAdd">Element to add</param>
		private void AddToSupportedTemplateGroups(TaskGroupElement elementToAdd)
		{
			if(elementToAdd.SupportedTemplateGroups.Count > 0)
			{
				foreach(String platformToSupport in elementToAdd.SupportedTemplateGroups)
				{
					// The variable is named platformToSupport, but here it holds template group
					// names.
					if(this.ElementsPerTemplateGroup.ContainsKey(platformToSupport))
					{
						this.ElementsPerTemplateGroup[platformToSupport].Add(elementToAdd);
					}
				}
			}
			else
			{
				// add to all.
				foreach(KeyValuePair<string, List<TaskGroupElement>> pair in this.ElementsPerTemplateGroup)
				{
					pair.Value.Add(elementToAdd);
					// make it complete
					elementToAdd.SupportedTemplateGroups.Add(pair.Key);
				}
			}
		}


		/// <summary>
		/// Parses a task node
		/// </summary>
		/// <param name="nodeToParse">Xml node to parse.</param>
		/// <returns>A fully populated Task instance.</returns>
		private Task ParseTaskNode(XmlNode nodeToParse)
		{
			Task taskToReturn = new Task();
			taskToReturn.AssemblyFilename = GeneralUtils.GetAttributeValue(nodeToParse, "assemblyFilename");
			taskToReturn.TaskPerformerClass = GeneralUtils.GetAttributeValue(nodeToParse, "taskPerformerClass");
			ParseTaskGroupElementAttributes(taskToReturn, nodeToParse);
			GeneralUtils.ParseSupportedPlatforms(taskToReturn, nodeToParse, _nsManager);
			GeneralUtils.ParseSupportedTemplateGroups(taskToReturn, nodeToParse, _nsManager);
			ParseDependencies(taskToReturn, nodeToParse);
			ParseParameters(taskToReturn, nodeToParse);

			AddToSupportedPlatforms(taskToReturn);
			AddToSupportedTemplateGroups(taskToReturn);
			SetupDependencies(taskToReturn);
			// Parameter events are subscribed only after all parameters have been parsed.
			taskToReturn.SubscribeToParameterEvents();
			_knownElements[taskToReturn.Name] = (TaskGroupElement)taskToReturn;
			return taskToReturn;
		}


		/// <summary>
		/// Parses the parameters for a task node
		/// </summary>
		/// <param name="newTask">Task instance to assign the task parameters to</param>
		/// <param name="nodeToParse">The node to search in for the parameters.</param>
		private void ParseParameters(Task newTask, XmlNode nodeToParse)
		{
			XmlNodeList parameterNodes = nodeToParse.SelectNodes(@"sd:parameters/sd:parameter", _nsManager);
			TaskParameter parameterToAdd;
			string valueType;
			foreach(XmlNode paramNode in parameterNodes)
			{
				parameterToAdd = new TaskParameter();
				parameterToAdd.Value = GeneralUtils.GetAttributeValue(paramNode, "defaultValue");
				// isOptional is required: a missing or empty value makes XmlConvert.ToBoolean
				// throw.
				parameterToAdd.IsOptional = XmlConvert.ToBoolean(GeneralUtils.GetAttributeValue(paramNode, "isOptional"));
				parameterToAdd.Name = GeneralUtils.GetAttributeValue(paramNode, "name");
				parameterToAdd.Description = GeneralUtils.GetAttributeValue(paramNode, "description");
				valueType = GeneralUtils.GetAttributeValue(paramNode, "valueType");
				// An unrecognised valueType leaves the parameter's ValueType at its default.
				switch(valueType)
				{
					case "string":
						parameterToAdd.ValueType = TaskParameterValueType.String;
						break;
					case "boolean":
						parameterToAdd.ValueType = TaskParameterValueType.Boolean;
						break;
					case "templateID":
						parameterToAdd.ValueType = TaskParameterValueType.TemplateID;
						break;
					case "emitType":
						parameterToAdd.ValueType = TaskParameterValueType.EmitType;
						break;
				}
				// Parameters are keyed by name, so a repeated name replaces the earlier parameter.
				newTask.Parameters[parameterToAdd.Name] = parameterToAdd;
			}
		}
		#endregion


		#region Class Properties
		/// <summary>
		/// A dictionary of known TaskGroupElements by their name. This is for quick lookup purposes. Used by the Preset instance.
		/// </summary>
		public Dictionary<string, TaskGroupElement> KnownElements
		{
			get { return _knownElements; }
		}


		/// <summary>
		/// A dictionary of all Tasks / TaskGroups, keyed on their dependencies.
		/// </summary>
		public Dictionary<string, List<TaskGroupElement>> DependenciesPerElement
		{
			get { return _dependenciesPerElement; }
		}


		/// <summary>
		/// A dictionary of all Tasks / TaskGroups, keyed on their supported platforms
		/// </summary>
		public Dictionary<string, List<TaskGroupElement>> ElementsPerPlatform
		{
			get { return _elementsPerPlatform; }
		}


		/// <summary>
		/// A dictionary of all Tasks / TaskGroups, keyed on their supported template groups
		/// </summary>
		public Dictionary<string, List<TaskGroupElement>> ElementsPerTemplateGroup
		{
			get { return _elementsPerTemplateGroup; }
		}
		#endregion
	}
}
