using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Class holding all the settings for the task manager subsystem.
	/// </summary>
	public class TaskManager
	{
		#region Class Member Declarations
		private readonly Dictionary<string, TaskGroupElement> _knownElements;
		private readonly MultiValueDictionary<string, TaskGroupElement> _dependenciesPerElement;
		private readonly MultiValueDictionary<string, TaskGroupElement> _elementsPerPlatform;
		private readonly MultiValueDictionary<string, TaskGroupElement> _elementsPerTemplateGroup;
		private readonly MultiValueDictionary<string, TaskGroupElement> _elementsPerFramework;
		private readonly Dictionary<string, TaskGroupElement> _rootElementsPerFile;
		private XmlNamespaceManager _nsManager;
		#endregion


		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		public TaskManager()
		{
			_knownElements = new Dictionary<string, TaskGroupElement>();
			_dependenciesPerElement = new MultiValueDictionary<string, TaskGroupElement>();
			_elementsPerPlatform = new MultiValueDictionary<string, TaskGroupElement>();
			_elementsPerTemplateGroup = new MultiValueDictionary<string, TaskGroupElement>();
			_elementsPerFramework = new MultiValueDictionary<string, TaskGroupElement>();
			_rootElementsPerFile = new Dictionary<string, TaskGroupElement>();
			_nsManager = null;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// A dictionary containing all known / loaded elements
		/// </summary>
		public Dictionary<string, TaskGroupElement> KnownElements
		{
			get { return _knownElements; }
		}


		/// <summary>
		/// A multi value dictionary containing all the dependencies of elements, keyed on the element dependencies
		/// </summary>
		public MultiValueDictionary<string, TaskGroupElement> DependenciesPerElement
		{
			get { return _dependenciesPerElement; }
		}


		/// <summary>
		/// A multi value dictionary containing the structure with all the supported platforms and the tasks which implement them
		/// </summary>
		public MultiValueDictionary<string, TaskGroupElement> ElementsPerPlatform
		{
			get { return _elementsPerPlatform; }
		}


		/// <summary>
		/// A multi value dictionary containing the structure with all the supported template groups and the tasks which implement them
		/// </summary>
		public MultiValueDictionary<string, TaskGroupElement> ElementsPerTemplateGroup
		{
			get { return _elementsPerTemplateGroup; }
		}
		#endregion

		#region Class Public Methods
		/// <summary>
		/// Creates a RunQueue with all elements taken from the passed in preset. Elements not supported by the passed in framework / platform / etc will not be supported.
		/// Duplicates will be removed
		/// </summary>
		/// <param name="toApply">The preset to apply.</param>
		/// <param name="platformName">The platform to get the preset for.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		/// <returns>The filled container with the preset settings.</returns>
		public RunQueue CreateRunQueueFromPreset(Preset toApply, string platformName, string templateGroupName, string frameworkName)
		{
			var toReturn = new RunQueue(toApply);
			FillTaskGroupWithPresetSettings(toReturn, toApply, platformName, templateGroupName, frameworkName);
			return toReturn;
		}


		/// <summary>
		/// Creates a TaskGroup with all elements taken from the passed in preset. Elements not supported by the passed in framework / platform / etc will not be supported.
		/// Duplicates will be removed
		/// </summary>
		/// <param name="toApply">To apply.</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		/// <returns>the taskgroup with all root elements filled with preset elements</returns>
		public TaskGroup CreateTaskGroupFromPreset(Preset toApply, string platformName, string templateGroupName, string frameworkName)
		{
			var toReturn = new TaskGroup() { Name = ApplicationConstants.DefaultGenericTaskGroupName, DisplayName = toApply.Name };
			FillTaskGroupWithPresetSettings(toReturn, toApply, platformName, templateGroupName, frameworkName);
			return toReturn;
		}


		/// <summary>
		/// Gets the element by name. Returns nothing if not found. No filter is applied.
		/// </summary>
		/// <param name="name">The name of the task group element.</param>
		/// <returns>the task group element, or nothing if not found</returns>
		public TaskGroupElement GetElementByName(string name)
		{
			return _knownElements.GetValue(name);
		}


		/// <summary>
		/// Gets the element by name, but filtered by platform, templategroup and framework. If the element exists but doesn't match the filter, null is returned.
		/// </summary>
		/// <param name="name">The name of the task group element.</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		/// <returns>the task group element, or nothing if not found or if the element doesn't match the filter</returns>
		public TaskGroupElement GetElementByNameFiltered(string name, string platformName, string templateGroupName, string frameworkName)
		{
			var toReturn = _knownElements.GetValue(name);
			if(toReturn == null)
			{
				return toReturn;
			}

			if(!toReturn.MatchesFilter(platformName, templateGroupName, frameworkName))
			{
				return null;
			}
			return toReturn;
		}


		/// <summary>
		/// Gets taskgroup elements filtered from defined roots, returning clones. These can then be inserted in the UI design window.
		/// Filters the cloned tree by the passed in filter parameters
		/// </summary>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		/// <returns>Cloned, filtered list of task group elements matching the filter criteria with the root of files defined as roots of the tasks files.</returns>
		public List<TaskGroupElement> GetClonedElementsBasedOnFilter(string platformName, string templateGroupName, string frameworkName)
		{
			var toReturn = new List<TaskGroupElement>();
			foreach(var element in _rootElementsPerFile.Values)
			{
				if(element.MatchesFilter(platformName, templateGroupName, frameworkName))
				{
					TaskGroupElement clone = null;
					switch(element.Type)
					{
						case TaskGroupElementType.Task:
							clone = element.Clone();
							break;
						case TaskGroupElementType.TaskGroup:
							// The cloned group's contents are filtered too, because a matching
							// root may hold children that don't match.
							clone = ((TaskGroup)element).Clone(true);
							((TaskGroup)clone).FilterContents(platformName, templateGroupName, frameworkName);
							break;
					}
					toReturn.Add(clone);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Loads all tasks files found in the tasks directory. Resets the loaded file metadata before attempting.
		/// </summary>
		/// <param name="additionalTasksFolders">Folders with additional task files to load.</param>
		public void LoadTasksFiles(params string [] additionalTasksFolders)
		{
			Reset();

			var store = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore;

			foreach (var platformName in store.Platforms.Select(p => p.Name))
			{
				// Each known platform gets an empty bucket up front, since the AddTo... methods
				// only add under keys that already exist and the defaults copy this key list.
				_elementsPerPlatform.Add(platformName, new HashSet<TaskGroupElement>());
			}

			foreach(var templateGroupName in store.TemplateGroups.Keys)
			{
				_elementsPerTemplateGroup.Add(templateGroupName, new HashSet<TaskGroupElement>());
			}

			foreach(var frameworkName in store.Frameworks.Select(f => f.Name))
			{
				_elementsPerFramework.Add(frameworkName, new HashSet<TaskGroupElement>());
			}

			// build the file paths to search in. The paths depends on the presence of custom frameworks folders.
			var foldersToSearchIn = store.Frameworks.Select(f => Path.Combine(f.DataFolder, "Tasks")).ToList();
			// add the shared tasks folder.
			foldersToSearchIn.Add(Path.Combine(CoreStateSingleton.GetInstance().ConfigurationSettings.FrameworksSharedFolder, "Tasks"));
			// add the additional folders
			foldersToSearchIn.AddRange(additionalTasksFolders);
			// Order is framework Tasks folders, then the shared folder, then the additional
			// folders; a later file that reuses an element name overwrites the earlier entry in
			// _knownElements.
			var taskFiles = ApplicationUtils.GetFilesOfTypeFromFolders(foldersToSearchIn, "*.tasks");
			foreach(var filePath in taskFiles)
			{
				try
				{
					var toLoad = new XmlDocument();
					toLoad.Load(filePath);

					// Shared by every parse call for this file, so it must be set before
					// ParseTaskNode or ParseTaskGroupNode run and is replaced for each file.
					_nsManager = XmlUtils.GetNamespaceManager(toLoad);

					// parse element, either task or task group
					var nodeToParse = toLoad.SelectSingleNode("/sd:task", _nsManager);
					TaskGroupElement toAdd = null;
					if(nodeToParse != null)
					{
						toAdd = ParseTaskNode(nodeToParse);
					}
					else
					{
						nodeToParse = toLoad.SelectSingleNode("/sd:taskGroup", _nsManager);
						if(nodeToParse != null)
						{
							toAdd = ParseTaskGroupNode(nodeToParse);
						}
					}
					// A file whose root is neither task nor taskGroup is still recorded, with a
					// null value.
					_rootElementsPerFile[filePath] = toAdd;
				}
				catch(Exception ex)
				{
					// One failing file stops the whole load, and the indexes keep whatever earlier
					// files added.
					throw new ApplicationException($"The file '{filePath}' couldn't be loaded due to an error: '{ex.Message}'", ex);
				}
			}
		}


		private TaskGroup ParseTaskGroupNode(XmlNode nodeToParse)
		{
			// create task group, fill attributes
			var taskGroup = new TaskGroup();
			ParseTaskGroupElementAttributes(taskGroup, nodeToParse);
			ApplicationUtils.ParseSupportedPlatforms(taskGroup, nodeToParse, _nsManager);
			ApplicationUtils.ParseSupportedTemplateGroups(taskGroup, nodeToParse, _nsManager);
			ApplicationUtils.ParseSupportedFrameworks(taskGroup, nodeToParse, _nsManager);
			ParseDependencies(taskGroup, nodeToParse);
			AddToSupportedPlatforms(taskGroup);
			AddToSupportedTemplateGroups(taskGroup);
			AddToSupportedFrameworks(taskGroup);
			SetupDependencies(taskGroup);

			// Registered before the children are parsed, so the group is indexed ahead of its
			// nested elements.
			_knownElements[taskGroup.Name] = taskGroup;

			// parse child elements
			foreach(XmlNode childNode in nodeToParse.ChildNodes)
			{
				TaskGroupElement elementToAdd = null;
				// Matched on the node name without its prefix; child nodes with other names, such
				// as the supported-lists or parameters, are skipped.
				switch(childNode.Name)
				{
					case "task":
						elementToAdd = ParseTaskNode(childNode);
						break;
					case "taskGroup":
						elementToAdd = ParseTaskGroupNode(childNode);
						break;
				}
				if(elementToAdd != null)
				{
					taskGroup.Add(elementToAdd);
				}
			}
			return taskGroup;
		}


		private void ParseDependencies(TaskGroupElement element, XmlNode nodeToParse)
		{
			// Reads dependency nodes directly under this element's own dependencies node, so nested tasks and groups
			// are matched only via their own call.
			var dependendenciesList = nodeToParse.SelectNodes("sd:dependencies/sd:dependency", _nsManager);
			if(dependendenciesList == null)
			{
				return;
			}

			foreach(XmlNode dependencyNode in dependendenciesList)
			{
				var dependencyName = XmlUtils.GetAttributeValue(dependencyNode, "name");
				// Dependency entries with an empty name are ignored.
				if(dependencyName.Length > 0)
				{
					element.Dependencies.Add(dependencyName);
				}
			}
		}


		private static void ParseTaskGroupElementAttributes(TaskGroupElement element, XmlNode nodeToParse)
		{
			element.Name = XmlUtils.GetAttributeValue(nodeToParse, "name");
			var attributeValue = XmlUtils.GetAttributeValue(nodeToParse, "requiresCleanCache");
			// A missing or empty attribute leaves the default value; any other text must be a
			// valid xs:boolean or XmlConvert throws.
			if(attributeValue.Length > 0)
			{
				element.RequiresCleanCache = XmlConvert.ToBoolean(attributeValue);
			}
			element.Description = XmlUtils.GetAttributeValue(nodeToParse, "description");
			
			attributeValue = XmlUtils.GetAttributeValue(nodeToParse, "isOptional");
			if(attributeValue.Length > 0)
			{
				element.IsOptional = XmlConvert.ToBoolean(attributeValue);
			}
			element.ForSpecificDatabase = XmlUtils.GetAttributeValue(nodeToParse, "forSpecificDatabase");
		}


		private void SetupDependencies(TaskGroupElement elementToAdd)
		{
			foreach(var dependency in elementToAdd.Dependencies)
			{
				// Keyed on the name of the depended-on element, so a lookup gives every element
				// that needs that name.
				_dependenciesPerElement.Add(dependency, elementToAdd);
			}
		}


		private void AddToSupportedFrameworks(TaskGroupElement elementToAdd)
		{
			// Listed frameworks that aren't in the store are skipped without error.
			if(elementToAdd.SupportedFrameworks.Count > 0)
			{
				foreach(var framework in elementToAdd.SupportedFrameworks)
				{
					if(_elementsPerFramework.ContainsKey(framework))
					{
						_elementsPerFramework.Add(framework, elementToAdd);
					}
				}
			}
			else
			{
				// by default, supported for all frameworks, so filling it now. Otherwise filtering won't work as expected
				foreach(var frameworkName in _elementsPerFramework.Keys.ToList())
				{
					_elementsPerFramework.Add(frameworkName, elementToAdd);
					// An element without a list ends up listing every framework known at load
					// time, so MatchesFilter can test it like an explicit list.
					elementToAdd.SupportedFrameworks.Add(frameworkName);
				}
			}
		}


		private void AddToSupportedPlatforms(TaskGroupElement elementToAdd)
		{
			if(elementToAdd.SupportedPlatforms.Count > 0)
			{
				foreach(var platform in elementToAdd.SupportedPlatforms)
				{
					// Listed platforms that aren't in the store are skipped without error.
					if(_elementsPerPlatform.ContainsKey(platform))
					{
						_elementsPerPlatform.Add(platform, elementToAdd);
					}
				}
			}
			else
			{
				// by default, supported for all platforms, so filling it now. Otherwise filtering won't work as expected
				foreach(var platformName in _elementsPerPlatform.Keys.ToList())
				{
					_elementsPerPlatform.Add(platformName, elementToAdd);
					// An element without a list ends up listing every platform known at load time.
					elementToAdd.SupportedPlatforms.Add(platformName);
				}
			}
		}


		private void AddToSupportedTemplateGroups(TaskGroupElement elementToAdd)
		{
			if(elementToAdd.SupportedTemplateGroups.Count > 0)
			{
				foreach(var templateGroup in elementToAdd.SupportedTemplateGroups)
				{
					// Listed template groups that aren't in the store are skipped without error.
					if(_elementsPerTemplateGroup.ContainsKey(templateGroup))
					{
						_elementsPerTemplateGroup.Add(templateGroup, elementToAdd);
					}
				}
			}
			else
			{
				// by default, supported for all t.g., so filling it now. Otherwise filtering won't work as expected
				foreach(var templateGroupName in _elementsPerTemplateGroup.Keys.ToList())
				{
					_elementsPerTemplateGroup.Add(templateGroupName, elementToAdd);
					// An element without a list ends up listing every template group known at load
					// time.
					elementToAdd.SupportedTemplateGroups.Add(templateGroupName);
				}
			}
		}


		private Task ParseTaskNode(XmlNode nodeToParse)
		{
			var task = new Task();
			task.AssemblyFilename = XmlUtils.GetAttributeValue(nodeToParse, "assemblyFilename");
			task.TaskPerformerClass = XmlUtils.GetAttributeValue(nodeToParse, "taskPerformerClass");
			task.ForSpecificDatabase = XmlUtils.GetAttributeValue(nodeToParse, "forSpecificDatabase");
			// Also reads forSpecificDatabase, so the value set a few lines up is overwritten with
			// the same attribute.
			ParseTaskGroupElementAttributes(task, nodeToParse);
			ApplicationUtils.ParseSupportedPlatforms(task, nodeToParse, _nsManager);
			ApplicationUtils.ParseSupportedTemplateGroups(task, nodeToParse, _nsManager);
			ApplicationUtils.ParseSupportedFrameworks(task, nodeToParse, _nsManager);
			ParseDependencies(task, nodeToParse);
			// Parameters must be parsed before SubscribeToParameterEvents so those parameters are
			// subscribed to.
			ParseParameters(task, nodeToParse);
			AddToSupportedPlatforms(task);
			AddToSupportedTemplateGroups(task);
			AddToSupportedFrameworks(task);
			SetupDependencies(task);
			task.SubscribeToParameterEvents();

			_knownElements[task.Name] = task;
			return task;
		}


		private void ParseParameters(Task newTask, XmlNode nodeToParse)
		{
			var parameterNodes = nodeToParse.SelectNodes("sd:parameters/sd:parameter", _nsManager);
			if(parameterNodes == null)
			{
				return;
			}
			
			foreach(XmlNode parameterNode in parameterNodes)
			{
				var parameter = new TaskParameter();
				parameter.Value = XmlUtils.GetAttributeValue(parameterNode, "defaultValue");
				// isOptional must be present and a valid xs:boolean; an empty value makes
				// XmlConvert throw and aborts the file.
				parameter.IsOptional = XmlConvert.ToBoolean(XmlUtils.GetAttributeValue(parameterNode, "isOptional"));
				parameter.Name = XmlUtils.GetAttributeValue(parameterNode, "name");
				parameter.Description = XmlUtils.GetAttributeValue(parameterNode, "description");
				var valueType = XmlUtils.GetAttributeValue(parameterNode, "valueType");
				// An unknown or missing valueType keeps the String default from the constructor.
				switch(valueType)
				{
					case "string":
						parameter.ValueType = TaskParameterValueType.String;
						break;
					case "boolean":
						parameter.ValueType = TaskParameterValueType.Boolean;
						break;
					case "templateID":
						parameter.ValueType = TaskParameterValueType.TemplateID;
						break;
					case "emitType":
						parameter.ValueType = TaskParameterValueType.EmitType;
						break;
				}
				// A duplicate parameter name replaces the earlier parameter.
				newTask.Parameters[parameter.Name] = parameter;
			}

		}


		private void FillTaskGroupWithPresetSettings(TaskGroup container, Preset toApply, string platformName, string templateGroupName, string frameworkName)
		{
			foreach(var elementPreset in toApply.TaskPresets)
			{
				var runnableElement = Preset.CreateRunnableElement(elementPreset, this, platformName, templateGroupName, frameworkName);
				// Presets whose element can't be made runnable for this platform, template group
				// and framework are skipped.
				if(runnableElement == null)
				{
					continue;
				}
				container.Add(runnableElement);
			}
			// Filling from a preset doesn't count as a user change, so the flag set by the Add
			// calls is cleared.
			container.IsChanged = false;
		}


		/// <summary>
		/// Resets this instance, to clear the loaded file metadata
		/// </summary>
		private void Reset()
		{
			_knownElements.Clear();
			_dependenciesPerElement.Clear();
			_elementsPerPlatform.Clear();
			_elementsPerTemplateGroup.Clear();
			_elementsPerFramework.Clear();
			_rootElementsPerFile.Clear();
			_nsManager = null;
		}
		#endregion
	}


	/// <summary>
	/// Class which defines a task parameter
	/// </summary>
	public class TaskParameter : BRINENOR.Tools.Algorithmia.GeneralInterfaces.INotifyAsChanged
	{
		#region Class Member Declarations
		private string _value;
		#endregion

		/// <summary>
		/// fired when a change has been made in this element. 
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;

		#region Class Constructors
		/// <summary>
		/// Ctor. Creates a new parameter object.
		/// </summary>
		public TaskParameter()
		{
			Name = string.Empty;
			_value = string.Empty;
			IsOptional = true;
			Description = string.Empty;
			ValueType = TaskParameterValueType.String;
			IsChanged = false;
		}
		#endregion
		#region Class Property Declarations

		/// <summary>
		/// Gets or sets the value typedefinition of this task parameter, String by default
		/// </summary>
		public TaskParameterValueType ValueType { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get { return _value; }
			set
			{
				// Compared by string value, so assigning an equal string raises no event and
				// leaves IsChanged alone.
				var originalValue = _value;
				_value = value;
				// we notify only if the value actually changes. Internal setting of the value goes through SetValueInternal
				// so the IsChanged flag isn't set in that case.
				if(originalValue != value)
				{
					OnChanged();
				}
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether this parameter is optional. Meaning that if it's not set it can be ignored or its
		/// default value.
		/// </summary>
		/// <value><c>true</c> if this parameter is optional; otherwise, <c>false</c>.</value>
		public bool IsOptional { get; set; }

		/// <summary>
		/// Gets if an element has been changed. Can be used by a configuration container to check if a configuration has been changed
		/// and a new configuration version should be saved.
		/// </summary>
		public bool IsChanged { get; internal set; }
		#endregion

		#region Class Methods
		/// <summary>
		/// Raises the HasBeenChanged event. 
		/// </summary>
		protected virtual void OnChanged()
		{
			IsChanged = true;
			HasBeenChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A clone of this instance.</returns>
		public TaskParameter Clone()
		{
			var toReturn = new TaskParameter()
			               {
				               Name = this.Name,
				               Description = this.Description,
				               IsOptional = this.IsOptional,
				               ValueType = this.ValueType
			               };

			// Set through SetValueInternal so the clone starts with IsChanged false even though
			// the value is copied.
			toReturn.SetValueInternal(_value);
			return toReturn;
		}


		/// <summary>
		/// Sets the value internally, without setting the IsChanged flag.
		/// </summary>
		/// <param name="newValue">The new value.</param>
		internal void SetValueInternal(string newValue)
		{
			// Neither sets IsChanged nor raises HasBeenChanged.
			_value = newValue;
		}

		#endregion
	}


	/// <summary>
	/// Helper class storing parameterized calls to Task launching.
	/// </summary>
	public class TaskPreset : TaskGroupPresetElement
	{
		private readonly Dictionary<string, string> _parameters;

		/// <summary>
		/// Creates a new instance of a TaskPreset
		/// </summary>
		public TaskPreset() : base(TaskGroupElementType.Task)
		{
			_parameters = new Dictionary<string, string>();
			ElementSelectionRuleToUse = new ElementSelectionRule();
		}


		/// <summary>
		/// Gets the parameters.
		/// </summary>
		public Dictionary<string, string> Parameters
		{
			get { return _parameters; }
		}


		/// <summary>
		/// Gets the element selection rule to use.
		/// </summary>
		public ElementSelectionRule ElementSelectionRuleToUse { get; private set; }
	}
}
