using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Code generation task editor dialog. Use this to edit what code will be generated when code generation is kicked off.
	/// </summary>
	public partial class CodeGenerationTaskEditor : DevExpress.XtraEditors.XtraForm
	{
		#region Class Member Declarations
		private CodeGenerationCycleTaskChangeTracker _changeTracker;
		#endregion
			

		/// <summary>
		/// CTor
		/// </summary>
		public CodeGenerationTaskEditor(Func<List<CodeGenerationTaskBase>> dataProducerFunc)
		{
			ArgumentVerifier.CantBeNull(dataProducerFunc, "dataProducerFunc");

			InitializeComponent();
			_changeTracker = new CodeGenerationCycleTaskChangeTracker(dataProducerFunc);
			// The designer size is taken as the minimum before the saved size is applied, so a
			// stored size can enlarge the dialog but never shrink it below its layout.
			this.MinimumSize = this.Size;
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.CodeGenerationTaskViewer);
			this.Icon = Properties.Resources.AppIcon_v5;
			BindData();
		}
		
		
		/// <summary>
		/// OnClosed override
		/// </summary>
		/// <param name="e">The e.</param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// Stored on every close, whether the dialog ended with OK or Cancel.
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(SizePersistableUIDialogType.CodeGenerationTaskViewer, this.Size);
		}


		/// <summary>
		/// Binds the data to the ui. 
		/// </summary>
		private void BindData()
		{
			// The tracker rebuilds BoundTasks, and the binding source is reassigned so the grid
			// shows added or removed tasks; calling only UpdateDataToBind would leave the grid on
			// stale rows.
			_changeTracker.UpdateDataToBind();
			// an array, so the grid shows the properties of the task base class: Mono reads those of a list's first task, which other tasks lack.
			_codeGenerationTasksBindingSource.DataSource = _changeTracker.BoundTasks.ToArray();
		}


		/// <summary>
		/// Initiates a new code generation cycle task, if the user has chosen one from the button. 
		/// </summary>
		private void HandleNewCodeGenerationCycleTask()
		{
			object newElementToAdd = _addNewCodeGenerationTaskButton.SelectedItem;
			if(newElementToAdd == null)
			{
				// no new one to add
				return;
			}
			// Rebinds only when the tracker reports that a task was actually added.
			if(_changeTracker.AddNewCodeGenerationCycleTask(newElementToAdd))
			{
				BindData();
			}
		}
		

		/// <summary>
		/// Focused row of the Task grid has changed. It's used to determine if the 'Edit Specifics' button needs to be enabled or not. 
		/// </summary>
		private void _mainView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			int focusedRow = _mainView.FocusedRowHandle;
			// Negative handles mean no row or a non-data row such as the new-item row; neither has
			// a task to edit.
			_editTaskSpecificsButton.Enabled = (focusedRow >= 0);
			bool removeSelectedRowButtonEnabled = false;
			if(focusedRow >= 0)
			{
				var focusedTask = _mainView.GetRow(focusedRow) as CodeGenerationTaskBase;
				if(focusedTask == null)
				{
					// Leaves both buttons in their previous state when the row holds no task.
					return;
				}
				// the enabled state of this button is only dependent upon if additional internal tasks can be removed. The user
				// should not be able to remove internal tasks, as these are essential elements of the code generation cycle. 
				removeSelectedRowButtonEnabled |= focusedTask.IsAdditionalCycleTask;
			}
			_removeSelectedButton.Enabled = removeSelectedRowButtonEnabled;
		}

		
		/// <summary>
		/// Handles the Click event of the _editTaskSpecificsButton control. Allows the user to edit the custom preferences for the selected task
		/// </summary>
		private void _editTaskSpecificsButton_Click(object sender, EventArgs e)
		{
			int focusedRow = _mainView.FocusedRowHandle;
			if(focusedRow < 0)
			{
				return;
			}

			var taskBase = _mainView.GetRow(focusedRow) as CodeGenerationTaskBase;
			if(taskBase == null)
			{
				return;
			}
			using(var editor = new CodeGenerationTaskSpecificsEditor(taskBase.CyclePreferences))
			{
				if(editor.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				// The editor changes CyclePreferences in place, so nothing is signalled on cancel;
				// the signal lets bound rows such as the Specifics description pick up the new
				// values.
				taskBase.SignalCyclePreferenceChange();
			}
		}


		/// <summary>
		/// Handles the DoubleClick event of the grid view. 
		/// </summary>
		private void _mainView_DoubleClick(object sender, EventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo gridHitInfo = _mainView.CalcHitInfo(_mainView.GridControl.PointToClient(System.Windows.Forms.Control.MousePosition));
			// Checks the hit position so a double click on headers or empty grid space does not
			// open the editor.
			if(gridHitInfo.InRow || gridHitInfo.InRowCell)
			{
				this._editTaskSpecificsButton_Click(sender, e);
			}
		}


		/// <summary>
		/// Handles the Click event of the _removeSelectedButton control. Removes the selected row in the grid from the list of tasks.
		/// </summary>
		private void _removeSelectedButton_Click(object sender, EventArgs e)
		{
			int focusedRow = _mainView.FocusedRowHandle;
			if(focusedRow < 0)
			{
				return;
			}

			var taskBase = _mainView.GetRow(focusedRow) as CodeGenerationTaskBase;
			if(taskBase == null)
			{
				return;
			}
			_changeTracker.MarkTaskAsRemoved(taskBase);
			BindData();
		}

		
		/// <summary>
		/// Handles the ItemClicked event of the _addNewCodeGenerationTaskButton control, which is the split button
		/// to add new code generation tasks.
		/// </summary>
		private void _addNewCodeGenerationTaskButton_ItemClicked(object sender, EventArgs e)
		{
			HandleNewCodeGenerationCycleTask();
		}


		/// <summary>
		/// Handles the Click event of the _cancelButton control. Reverts the data to the original code generation cycle tasks and closes the dialog with cancel. 
		/// </summary>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			// The button also has DialogResult.Cancel set, so the form closes after this handler;
			// the revert must happen here, because closing with Escape goes through the same
			// button.
			_changeTracker.RevertToStartSet();
			this.DialogResult = DialogResult.Cancel;
		}


		/// <summary>
		/// Handles the Click event of the _okButton control. Marks the changes made permanently and closes the dialog with ok. 
		/// </summary>
		private void _okButton_Click(object sender, EventArgs e)
		{
			// Read before MarkPermanent, because that call may fold the pending removals into the
			// start set and leave RemovedTasks empty; callers use TasksRemoved to learn whether
			// any task was dropped.
			this.TasksRemoved = _changeTracker.RemovedTasks.Count > 0;
			_changeTracker.MarkPermanent();
			this.DialogResult = DialogResult.OK;
		}


		/// <summary>
		/// Gets the bound tasks. These are the tasks created by the user. 
		/// </summary>
		internal List<CodeGenerationTaskBase> BoundTasks { get { return _changeTracker.BoundTasks; } }


		/// <summary>
		/// Gets or sets a value indicating whether tasks were removed. 
		/// </summary>
		internal bool TasksRemoved { get; set; }
	}
}
