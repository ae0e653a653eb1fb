using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.Synchronization;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Runs the enabled sync tasks of a list of bindable sync tasks on the current project, one after the other, while showing the progress.
	/// The result of each task is set on its bindable task and its log is added to the log node passed in.
	/// </summary>
	internal class SyncTaskRunner
	{
		#region Class Member Declarations
		private readonly MainWindow _mainWindow;
		private readonly List<BindableSyncTask> _tasksToPerform;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mainWindow">The main window, owner of the progress viewer.</param>
		/// <param name="tasksToPerform">The tasks to perform. Only the enabled ones are performed.</param>
		internal SyncTaskRunner(MainWindow mainWindow, List<BindableSyncTask> tasksToPerform)
		{
			ArgumentVerifier.CantBeNull(mainWindow, "mainWindow");
			ArgumentVerifier.CantBeNull(tasksToPerform, "tasksToPerform");
			_mainWindow = mainWindow;
			_tasksToPerform = tasksToPerform;
		}


		/// <summary>
		/// Performs the enabled tasks. A task which fails is marked as failed and its error is logged; the exception is then passed on, as the
		/// project is in an unknown state after that.
		/// </summary>
		/// <param name="parentLogNode">The log node to add the log of each task to.</param>
		internal void PerformTasks(LogNode parentLogNode)
		{
			// the user checks the elements to retrieve of each database task first; a task whose selection is cancelled is skipped.
			var tasksNotSelected = new HashSet<BindableSyncTask>();
			foreach(var task in _tasksToPerform.Where(t => t.IsEnabled))
			{
				if((task.WrappedTask is SyncWithDatabaseTask databaseSyncTask) && !SelectElementsToRetrieve(databaseSyncTask))
				{
					tasksNotSelected.Add(task);
				}
			}
			var progressViewer = new ProgressViewerStarter();
			Cursor oldCursor = _mainWindow.Cursor;
			try
			{
				_mainWindow.Cursor = Cursors.WaitCursor;
				progressViewer.Show(_mainWindow);
				foreach(var task in _tasksToPerform)
				{
					if(!task.IsEnabled || tasksNotSelected.Contains(task))
					{
						task.PerformResult = SyncTaskPerformResultType.Skipped;
						continue;
					}
					var toPerform = task.WrappedTask;
					toPerform.CurrentProject = GuiStateSingleton.GetInstance().CurrentProject;
					toPerform.Preferences = GuiStateSingleton.GetInstance().Preferences;
					toPerform.SetCallbacks(progressViewer.GetAllCallBacks());
					try
					{
						var taskLog = toPerform.PerformSync();
						if(taskLog != null)
						{
							parentLogNode.Nodes.Add(Guid.NewGuid(), taskLog);
						}
						task.PerformResult = SyncTaskPerformResultType.Succeeded;
					}
					catch(Exception ex)
					{
						task.PerformResult = SyncTaskPerformResultType.Failed;
						parentLogNode.Nodes.Add(Guid.NewGuid(), new LogNode(string.Format("Task '{0}' failed: {1}", toPerform, ex.Message), LogNodeType.Error));
						throw;
					}
				}
			}
			finally
			{
				progressViewer.Close();
				_mainWindow.Cursor = oldCursor;
			}
		}


		/// <summary>
		/// Lets the user check the elements to retrieve for the database task specified in the meta-data retrieval wizard, among the names of
		/// the elements the database holds, with the ones the project has relational model data of prechecked. The selection and the driver 
		/// connected with are set on the task.
		/// </summary>
		/// <returns>true if the user made a selection, false if it was cancelled</returns>
		private bool SelectElementsToRetrieve(SyncWithDatabaseTask databaseSyncTask)
		{
			using(var wizard = new MetaDataRetrievalWizard(databaseSyncTask.DriverID, databaseSyncTask.SelectedElementsToRetrieveFromProject))
			{
				if(wizard.ShowDialog(_mainWindow) != DialogResult.OK)
				{
					return false;
				}
				databaseSyncTask.SelectedElementsToRetrieveByUser = wizard.ElementsToRetrieve;
				databaseSyncTask.DriverToUse = wizard.DriverUsed;
				return true;
			}
		}
	}
}
