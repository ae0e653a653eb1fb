using System;
using System.Collections.Generic;
using SD.GalbeRa.Core.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// TaskGroup contains other TaskGroups and tasks. No parameters
	/// </summary>
	public class TaskGroup : TaskGroupElement, ITaskGroup, System.Collections.IEnumerable
	{
		#region Class Member Declarations
		private List<TaskGroupElement> _contents;
		private MultiValueHashtable<string, TaskGroupElement> _contentsByName;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public TaskGroup() : base(TaskGroupElementType.TaskGroup)
		{
			_contents = new List<TaskGroupElement>();
			_contentsByName = new MultiValueHashtable<string, TaskGroupElement>();
			this.AdditionalRootNamespace = string.Empty;
			this.AdditionalDestinationFolder = string.Empty;
		}


		/// <summary>
		/// Filter the contents based on the platform and template group filter set specified. The class will remove all contained elements which don't
		/// match the filter set. If an element contains a task group, it will recursively filter that one as well.
		/// </summary>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="templateGroupName">Name of the template group.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		public void FilterContents(string platformName, string templateGroupName, string frameworkName)
		{
			List<TaskGroupElement> elements2Remove = new List<TaskGroupElement>();
			// Elements to remove are first collected into a separate list, because removing from
			// _contents during the foreach would break the enumerator.
			foreach(TaskGroupElement element in _contents)
			{
				// find out the elements which should be removed.
				if(!element.MatchesFilter(platformName, templateGroupName, frameworkName))
				{
					elements2Remove.Add(element);
				}
				else
				{
					// list element so there might be sub elements which should be removed too.
					if(element.Type==TaskGroupElementType.TaskGroup)
					{
						(element as TaskGroup).FilterContents(platformName, templateGroupName, frameworkName);
					}
				}
			}
			// remove all the elements not matching the filter set
			foreach(TaskGroupElement toRemove in elements2Remove)
			{
				this.Remove(toRemove);
			}
		}


		/// <summary>
		/// Determines the index of a specific item in the TaskGroupContents list.
		/// </summary>
		/// <param name="element">The TaskGroupElement to locate in the TaskGroupContents.</param>
		/// <returns>
		/// The index of item if found in the list; otherwise, -1.
		/// </returns>
		public int IndexOf(TaskGroupElement element)
		{
			return _contents.IndexOf(element);
		}

		
		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator that can iterate through a collection.
		/// </summary>
		/// <returns>
		/// An System.Collections.IEnumerator that can be used to iterate through the collection.
		/// </returns>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return _contents.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Adds a value to the end of the TaskGroupContents.
		/// </summary>
		/// <param name="elementToAdd">
		/// The System.Object to be added to the end of the TaskGroupContents.
		/// </param>
		public void Add(TaskGroupElement elementToAdd)
		{
			this.Insert(this.Count, elementToAdd);
		}
		

		/// <summary>
		/// Inserts an element into the TaskGroupContents at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which element should be inserted.</param>
		/// <param name="elementToAdd">The TaskGroupElement to insert.</param>
		public void Insert(int index, TaskGroupElement elementToAdd)
		{
			// Duplicates are detected by name plus instance. The same object is not added twice,
			// but different objects with the same name are allowed.
			if(_contentsByName.Contains(elementToAdd.Name, elementToAdd))
			{
				// element is already added, skip.
				return;
			}
			_contents.Insert(index,elementToAdd);
			// add element to multi value list
			_contentsByName.Add(elementToAdd.Name, elementToAdd);
			// register against elements changed event
			elementToAdd.Changed+=new EventHandler(this.OnContainedElementChanged);
			this.OnChanged();
		}
		

		/// <summary>
		/// Removes the first occurrence of a specific task group element from the TaskGroupContents.
		/// </summary>
		/// <param name="elementToRemove">The The TaskGroupElement to remove from the TaskGroupContents.</param>
		public void Remove(TaskGroupElement elementToRemove)
		{
			if(!_contentsByName.Contains(elementToRemove.Name, elementToRemove))
			{
				// element is not in the collection.
				return;
			}
			_contents.Remove(elementToRemove);
			// remove element from list
			_contentsByName.Remove(elementToRemove.Name, elementToRemove);
			// unregister
			elementToRemove.Changed-=new EventHandler(this.OnContainedElementChanged);
			this.OnChanged();
		}
		

		#region Class Property Definitions
		/// <summary>
		/// Gets the item at the specified index.
		/// </summary>
		/// <value></value>
		/// <returns>The element at the specified index.</returns>
		ITaskGroupElement ITaskGroup.this[int index]
		{
			get
			{
				return this[index];
			}
		}

		/// <summary>
		/// Gets or sets the item at the specified index.
		/// </summary>
		/// <value></value>
		/// <returns>The element at the specified index.</returns>
		public TaskGroupElement this[int index]
		{
			get
			{
				return _contents[index];
			}
			set
			{
				// The setter does not update the Changed subscriptions, and removing by name drops
				// every element listed under that name from the lookup.
				if(_contents.Count > index)
				{
					// remove old element from the name lookup.
					_contentsByName.Remove(_contents[index].Name);
				}
				_contents[index] = value;
				// add the element to the mvl.
				_contentsByName.Add(value.Name, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the namespace appended to the root namespace for the contents of this group. Empty if none.
		/// </summary>
		public string AdditionalRootNamespace { get; set; }

		/// <summary>
		/// Gets or sets the folder, relative to the destination root folder, the contents of this group write to. Empty if none.
		/// </summary>
		public string AdditionalDestinationFolder { get; set; }

		/// <summary>
		/// Gets the number of child nodes.
		/// </summary>
		/// <value></value>
		/// <returns>The number of child nodes.</returns>
		public int Count
		{
			get { return _contents.Count; }
		}
		#endregion


		/// <summary>
		/// Executes the contents of this element. It's up to the element to honor the request.
		/// </summary>
		/// <param name="executingGenerator">The generator which requests the elements to run.</param>
		/// <param name="parentNode">The parent node.</param>
		/// <returns>true if all contained elements succeeded, false otherwise</returns>
		protected override bool PerformElement(IGenerator executingGenerator, LogNode parentNode)
		{
			if(!this.IsEnabled)
			{
				// task group is disabled, so skip.
				return true;
			}
			bool toReturn = true;
			this.ElementLogNode = new LogNode("Task group " + this.Name, (LogNodeType.ContainingNode | LogNodeType.TaskGroup));
			// A fresh GUID is used as the key, so groups with the same name each get their own log
			// node.
			parentNode.Nodes.Add(Guid.NewGuid().ToString(), this.ElementLogNode);
			// Clearing the cache happens before the children run, so every task in this group
			// starts without values cached by earlier tasks.
			if(RequiresCleanCache)
			{
				// remove all cached values.
				executingGenerator.TaskCache.Clear();
			}
			
			this.LogLine("Executing task group.", this.Name, false, true);
			for(int i = 0; i < _contents.Count; i++)
			{
				// execute all contentss sequently
				TaskGroupElement taskGroupElement = _contents[i];
				//send line to logger 
				taskGroupElement.LogLineHandler = this.LogLineHandler;
				switch(taskGroupElement.Type)
				{
					case TaskGroupElementType.Task:
						// Sub-task progress is reset to a single step for each task. The overall
						// task progress advances once per task, matching the count from
						// GetNumberOfTasks.
						executingGenerator.SubTaskProgressInitHandler(1);
						executingGenerator.SubTaskProgressTaskStartHandler("Executing task: " + ((Task)taskGroupElement).Name);
						toReturn &= taskGroupElement.Perform(executingGenerator, this.ElementLogNode);
						executingGenerator.SubTaskProgressTaskCompletedHandler();
						executingGenerator.TaskProgressTaskCompletedHandler();
						break;
					case TaskGroupElementType.TaskGroup:
						// task group, call runner again.
						toReturn &= taskGroupElement.Perform(executingGenerator, this.ElementLogNode);
						break;
				}
			}
			this.LogLine("Execution task group done.", this.Name, false, true);
			return toReturn;
		}


		/// <summary>
		/// Gets the number of steps of this task group if all its elements are performed: the number of tasks in it.
		/// </summary>
		/// <param name="executingGenerator">The generator executing this taskgroup.</param>
		public int GetNumberOfStepsToPerform(IGenerator executingGenerator)
		{
			return GetNumberOfTasks();
		}


		/// <summary>
		/// Gets the number of tasks in this task group, counted over all sub elements
		/// </summary>
		/// <returns>number of tasks</returns>
		public int GetNumberOfTasks()
		{
			// for updating progress information.
			int toReturn = 0;
			for(int i = 0; i < _contents.Count; i++)
			{
				TaskGroupElement element = _contents[i];
				switch(element.Type)
				{
					case TaskGroupElementType.Task:
						// add 1
						toReturn++;
						break;
					case TaskGroupElementType.TaskGroup:
						// group, call our method again to count the tasks in that group
						toReturn+=((TaskGroup)element).GetNumberOfTasks();
						break;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Loads the task performer assemblies for each task defined in tasks inside this task group
		/// </summary>
		/// <param name="executingGenerator">The generator which requests the assemblies to be loaded.</param>
		public void LoadTaskPerformerAssemblies(IGenerator executingGenerator)
		{
			// start traversing the current node tree
			for(int i = 0; i < _contents.Count; i++)
			{
				TaskGroupElement node = _contents[i];
				switch(node.Type)
				{
					case TaskGroupElementType.Task:
						Task taskElement = (Task)node;
						executingGenerator.SubTaskProgressTaskStartHandler("Loading task performer assembly for task: " + taskElement.Name);
						taskElement.LoadTaskPerformerAssembly(executingGenerator.ConfigurationSettings.FullPathTaskPerformersRootFolder,
															  (executingGenerator.ProjectDefinition == null) ? string.Empty : executingGenerator.ProjectDefinition.AdditionalTasksFolderFullPath);
						executingGenerator.SubTaskProgressTaskCompletedHandler();
						break;
					case TaskGroupElementType.TaskGroup:
						// task group, call runner again.
						((TaskGroup)node).LoadTaskPerformerAssemblies(executingGenerator);
						break;
				}
			}
		}


		/// <summary>
		/// Moves the element specified in the parameter up (toward index 0) one position. If the element is the first element, the element isn't moved.
		/// </summary>
		/// <param name="toMove">The element to move.</param>
		/// <returns>true if move succeeded, false otherwise</returns>
		public bool MoveElementUp(TaskGroupElement toMove)
		{
			int toMoveIndex = _contents.IndexOf(toMove);
			// A result of -1 (not found) and 0 (already first) are both rejected with the same
			// check.
			if(toMoveIndex <= 0)
			{
				// not found or already first element
				return false;
			}
			_contents.Remove(toMove);
			_contents.Insert(toMoveIndex - 1, toMove);
			OnChanged();
			return true;
		}


		/// <summary>
		/// Moves the element specified in the parameter down (toward index this.Count-1) one position. If the element is the last element, the element isn't moved.
		/// </summary>
		/// <param name="toMove">The element to move.</param>
		/// <returns>true if move succeeded, false otherwise</returns>
		public bool MoveElementDown(TaskGroupElement toMove)
		{
			int toMoveIndex = _contents.IndexOf(toMove);
			// The upper bound is Count-1, so the last element stays where it is and the insert
			// never goes past the end of the list.
			if(toMoveIndex < 0 || toMoveIndex>=(this.Count-1))
			{
				// not found or already last element
				return false;
			}
			_contents.Remove(toMove);
			_contents.Insert(toMoveIndex + 1, toMove);
			OnChanged();
			return true;
		}


		/// <summary>
		/// Override, clone taskgroup
		/// </summary>
		/// <returns>a new instance of this type with the values of this element copied, without the contents</returns>
		public override TaskGroupElement Clone()
		{
			// The parameterless Clone gives only the group's own settings. The CloneMembers
			// override, however, defaults to copying contents as well.
			return this.Clone(false);
		}

		
		/// <summary>
		/// Clones the task group, including contents if the flag includingContents is true
		/// </summary>
		/// <param name="includingContents">if true, the contents of this task group are cloned as well</param>
		/// <returns></returns>
		public TaskGroupElement Clone(bool includingContents)
		{
			TaskGroup toReturn = new TaskGroup();
			this.CloneMembers(toReturn, includingContents);
			return toReturn;
		}


		/// <summary>
		/// Returns the elements with the name specified from the contents of this task group. The first element
		/// is considered the root element. A copy of the  list is returned. null if not found
		/// </summary>
		/// <param name="name">The name of the element.</param>
		/// <returns>the list with elements named name or null if not found.</returns>
		public List<TaskGroupElement> GetElementByName(string name)
		{
			List<TaskGroupElement> toReturn = null;
			UniqueValueList<TaskGroupElement> elements = _contentsByName[name];
			if(elements != null)
			{
				// A copy is returned so callers cannot change the internal name lookup.
				toReturn = new List<TaskGroupElement>(elements);
			}
			return toReturn;
		}
		
		/// <summary>
		/// Clones the members from this instance into the new instance passed.
		/// </summary>
		/// <param name="clone">The clone.</param>
		protected override void CloneMembers(object clone)
		{
			this.CloneMembers(clone, true);
		}

		
		/// <summary>
		/// Clones the members from this instance into the new instance passed.
		/// </summary>
		/// <param name="clone">The clone.</param>
		/// <param name="includingContents">if true, the contents will be cloned as well, otherwise only the element itself is cloned.</param>
		protected void CloneMembers(object clone, bool includingContents)
		{
			base.CloneMembers(clone);
			((TaskGroup)clone).AdditionalRootNamespace = this.AdditionalRootNamespace;
			((TaskGroup)clone).AdditionalDestinationFolder = this.AdditionalDestinationFolder;
			if(includingContents)
			{
				TaskGroup toClone = (TaskGroup) clone;
				for(int i = 0; i < this.Count; i++)
				{
					switch(this[i].Type)
					{
						case TaskGroupElementType.Task:
							// it's a task
							toClone.Add(this[i].Clone());
							break;
						case TaskGroupElementType.TaskGroup:
							// it's a taskgroup, we have to clone this group, recursively
							toClone.Add(((TaskGroup)this[i]).Clone(includingContents));
							break;
					}
				}
			}
		}


		/// <summary>
		/// Raises the change event, indicating a contained element has changed. We let the change bubble up to 
		/// the parent.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnContainedElementChanged(object sender, EventArgs e)
		{
			OnChanged();
		}
	}
}
