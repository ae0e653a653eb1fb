namespace SD.GalbeRa.Gui.Classes
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;

	/// <summary>
	///  This class keeps track of CodeGenerationCycleTask that are bound to one or more UI element when they are added and
	///  potentially removed. It allows to add new bindings that don't yet exist and manages the list of to be removed CGCT's
	///  effectively.
	///  Usage:
	///  - Construct this class on project dialog creation
	///  - Bind to current project opened using UpdateDataToBind()
	///  - Add new code generations cycle task to the bound data
	///  - Remove CGCT's from the edited data source
	///  - If cancel pressed, revert to original data source set, Else mark all CGCT's as permanently removed
	/// </summary>
	internal class CodeGenerationCycleTaskChangeTracker
	{
		#region Class Member Declarations

		/// <summary>
		///  The set of items bound at the first call to UpdateDataToBind(), used to revert to on cancel.
		/// </summary>
		private List<CodeGenerationTaskBase> _startSetOfTasks;

		/// <summary>
		///  Keeps track of what CGCT's are actually bound (not intersected) to preserve changes to data_
		/// </summary>
		private List<CodeGenerationTaskBase> _boundTasks;

		/// <summary>
		///  Used for checking wheter a CGCT has to be removed on checking. The data isn't removed from _boundTasks until it's
		///  permanent
		/// </summary>
		private Dictionary<Guid, CodeGenerationTaskBase> _removedTasksById;

		/// <summary>
		///  The function returns a new set of items from the selected source. (Project etc.)
		/// </summary>
		private readonly Func<List<CodeGenerationTaskBase>> _dataProducerFunc;

		#endregion

		#region Class Constructors

		/// <summary>
		///  Initialize new instance of the CodeGenerationCycleTaskChangeTracker class
		/// </summary>
		internal CodeGenerationCycleTaskChangeTracker(Func<List<CodeGenerationTaskBase>> dataProducerFunc)
		{
			this._dataProducerFunc = dataProducerFunc;
			this._boundTasks       = new List<CodeGenerationTaskBase>();
			this._removedTasksById = new Dictionary<Guid, CodeGenerationTaskBase>();
		}

		#endregion

		#region Class Property Declarations

		/// <inheritdoc cref="_boundTasks"/>
		internal List<CodeGenerationTaskBase> BoundTasks => this._boundTasks;

		/// <inheritdoc cref="_removedTasksById"/>
		internal List<CodeGenerationTaskBase> RemovedTasks => this._removedTasksById.Values.ToList();

		#endregion

		#region Class Method Declarations

		/// <summary>
		///  Add another set of data structures to bind to the UI. Any data already bound or marked as removed is ignored.
		/// </summary>
		internal void UpdateDataToBind()
		{
			// Task ids must be unique within the bound set; a duplicate id throws here, and the
			// same holds for the producer's result below.
			var oldTasksById = this._boundTasks.ToDictionary(p => p.CyclePreferences.Id);
			var newTasksById = this._dataProducerFunc()?.ToDictionary(p => p.CyclePreferences.Id) ?? new Dictionary<Guid, CodeGenerationTaskBase>();

			// An id stays bound only if the producer still returns it and it is not pending
			// removal; e.g. bound {A,B}, produced {B,C}, removed {C} keeps only B.
			var idsToKeep = oldTasksById.Keys.Intersect(newTasksById.Keys).Except(this._removedTasksById.Keys)
									.ToHashSet();
			// Ids the producer returns for the first time; ids pending removal are never re-added,
			// so a removed task stays hidden across refreshes until the removal is settled.
			var newIds = newTasksById.Keys.Except(idsToKeep.Union(this._removedTasksById.Keys))
									.ToHashSet();

			// Kept tasks are the existing instances from _boundTasks rather than the producer's,
			// so changes already made to bound objects survive a refresh.
			this._boundTasks = this._boundTasks
									.Where(t => idsToKeep.Contains(t.CyclePreferences.Id))
									.Union(newTasksById.Where(kvp => newIds.Contains(kvp.Key))
										.Select(kvp => kvp.Value))
									.ToList();

			// Only the first call captures the start set; later calls never overwrite it, so
			// RevertToStartSet always compares against the state when binding began.
			if (this._startSetOfTasks == null)
			{
				this._startSetOfTasks = this._boundTasks.ToList();
			}
		}

		/// <summary>
		///  Adds a new code generation cycle task to the currently active task list and link it to the provided object
		///  for automated settings update
		///  Project class for general cycle tasks.
		/// </summary>
		internal bool AddNewCodeGenerationCycleTask(object sourceObject)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if (project == null)
			{
				return false;
			}

			project.AddNewCodeGenerationCycleTaskForSource(sourceObject);
			return true;
		}

		/// <summary>
		///  Remove all tasks that were changed (added, removed etc.) from the current task set back to the start value
		/// </summary>
		internal void RevertToStartSet()
		{
			// Requires a prior UpdateDataToBind call, otherwise _startSetOfTasks is null and this
			// throws.
			var initialTasksById = this._startSetOfTasks.ToDictionary(t => t.CyclePreferences.Id);
			// Tasks bound now but absent at the start were added while the dialog was open.
			var newlyAddedTasks = this._boundTasks.ToDictionary(t => t.CyclePreferences.Id)
									.Where(kvp => !initialTasksById.ContainsKey(kvp.Key))
									.Select(kvp => kvp.Value);

			foreach (var newTask in newlyAddedTasks)
			{
				newTask.Remove();
			}

			// Removed tasks whose id was not in the start set were added during this session, so
			// they are removed as well; removed tasks from the start set get no call here.
			var removedTasksWithNonExistentStartParent = this._removedTasksById.Where(kvp => !initialTasksById.ContainsKey(kvp.Key))
																.Select(kvp => kvp.Value);

			foreach (var restoreTask in removedTasksWithNonExistentStartParent)
			{
				restoreTask.Remove();
			}
		}

		/// <summary>
		///  Marks all tasks to be removed permanently
		/// </summary>
		internal void MarkPermanent()
		{
			foreach (var task in this._removedTasksById.Values)
			{
				task.Remove();
			}

			// Clearing lets these ids be bound again by a later UpdateDataToBind.
			this._removedTasksById.Clear();
		}

		/// <summary>
		///  Mark a CGCT as removed until a check for changes is done
		///  via UpdateDataToBind(), RevertToStartSet() or MarkPermanent()
		/// </summary>
		internal void MarkTaskAsRemoved(CodeGenerationTaskBase toRemove)
		{
			// Dictionary.Add throws if the same task id is marked twice.
			this._removedTasksById.Add(toRemove.CyclePreferences.Id, toRemove);
		}
		#endregion // Class Method Declarations
	}
}
