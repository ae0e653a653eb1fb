using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.WorkBroker;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Forms;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Controller component which uses the state of the explorer and / or following up on gui events coming from the explorer via the event handler. 
	/// Controls the explorer, starts and stops the code generator core, holds the core in memory, maintains the eventlogpage and the taskdescriptionpage,
	/// maintains the MRU list.
	/// </summary>
	internal partial class GuiController
	{
		#region Class Property Declarations

		/// <summary>
		/// Gets the active main window.
		/// </summary>
		internal MainWindow ActiveMainWindow
		{
			get { return _mainWindow; }
		}

		#endregion


		/// <summary>
		/// Returns true only when the import ran to the end and its log was shown. A refused backup
		/// or a swallowed failure returns false, and the project may then be unloaded.
		/// </summary>
		private bool PerformDataImportIntoProject(ImportableData dataToImport)
		{
			bool toReturn = false;
			bool controllerPaused = false;
 			try
 			{
				if(GuiStateSingleton.GetInstance().Preferences.CreateBackupBeforeImport)
				{
					// A failed backup stops the import before any tab is closed or the real-time
					// controller is paused. The cursor is reset here because this return skips the
					// reset further down.
					if(!CreateBackupOfLiveProject("Import", MessageSourceConstants.Import))
					{
						_mainWindow.Cursor = System.Windows.Forms.Cursors.Default;
						return false;
					}
				}

				// close all tabs other than the project explorer and perform the 'predesign unload stuff'. This puts the project to a safe state before import.
				CloseAllTabs(true, false);
				// Tabs are closed and the pre-refresh migration runs before the pause. The import
				// then changes the project with no editor open on it, and no real-time checks run
				// while it does.
				_mainWindow.PerformPreMetaDataRefreshProjectMigrationActions();
				// Every Pause here is matched by the Resume in the finally block. This holds on
				// success and on a rethrown exception; a failed backup never pauses.
				CoreStateSingleton.GetInstance().RealTimeController.Pause();
				controllerPaused = true;

				// start the reverse engineering process 
				MessageManagerSingleton.GetInstance().DispatchMessage(new NormalMessage(MessageSourceConstants.Import, "Importing data into the active loaded project started on {0} {1}",
																						DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
				
				// The cursor is reset only after ImportData returns, so it stays as set by the
				// caller for the whole import.
				LogNode toShow = GuiStateSingleton.GetInstance().CurrentProject.ImportData(dataToImport, GuiStateSingleton.GetInstance().Preferences);
				_mainWindow.Cursor = System.Windows.Forms.Cursors.Default;
				// the explorers, reset before the import, show the project again, as after a sync.
				_mainWindow.PerformPostMetaDataRefreshActions();

				// show the log data
				LogNodeViewer viewer = new LogNodeViewer(toShow, "Import model data results", "Import model data results", "Import model data results", LogViewerContext.ImportLog);
				viewer.ShowDialog(_mainWindow);
				MessageManagerSingleton.GetInstance().DispatchMessage(new NormalMessage(MessageSourceConstants.Import, "Importing data into the active loaded project completed on {0} {1}",
																						DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
				// Set only after the completion message is sent. An exception thrown while the log
				// viewer is shown still goes to the catch block and unloads the project.
				toReturn = true;
 			}
 			catch 
			{
				_mainWindow.Cursor = System.Windows.Forms.Cursors.Default;
				// The project is unloaded before the message is shown, so the half-imported state
				// can never be saved, even if the user answers Yes.
				PerformCloseProjectAction(true);
				if(GeneralGuiUtils.ShowMessage(_mainWindow, "An error occured during the import of model data and the loaded project data is now unstable.\n" +
				                                             "GalbeRa has silently unloaded the project data. It has saved the project before the import started so you " +
				                                             "didn't lose any work.\n" +
				                                             "The project has been unloaded to prevent you from accidently saving the unstable project data.\n" +
				                                             "Please re-try with the created backup or the project file on disk.\n\n" +
				                                             "Do you wish to see the full exception information?", "A fatal exception occured during model data import.", MessageBoxButtons.YesNo, MessageBoxIcon.Stop) == DialogResult.Yes)
				{
					// Rethrows the original exception with its stack intact. The finally block
					// still resumes the controller before it leaves.
					throw;
				}
			}
			finally
			{
				// Resume comes before SignalMetaDataChange so the controller is running again when
				// it receives the change signal.
				if(controllerPaused)
				{
					CoreStateSingleton.GetInstance().RealTimeController.Resume();
				}
				CoreStateSingleton.GetInstance().RealTimeController.SignalMetaDataChange();
			}
			return toReturn;
		}


		#region Plugin related event handlers
		/// <summary>
		/// Handles the ShowLogViewer event raised by the plugin loaded in the core. Shows a LogViewer with a given log node graph
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Event arguments. Details which log node has to be shown.</param>
		private void plugin_ShowLogViewer(object sender, PluginShowLogViewerEventArgs e)
		{
			using(LogNodeViewer viewer = new LogNodeViewer(e.ToView, e.Description, e.Caption, e.Title, e.Context))
			{
				viewer.ShowDialog(_mainWindow);
			}
		}



		/// <summary>
		/// Handles the OpenForm event raised by the plugin loaded in the core. Opens the form passed in the event arguments in the mdi host. If it's already
		/// open, it will be focused.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Event arguments. Details which Form has to be shown. This form is also requested from the plugin.</param>
		private void plugin_OpenWindow(object sender, PluginOpenWindowEventArgs e)
		{
			IPluginWindow toOpen = e.FormToOpen as IPluginWindow;
			if(toOpen == null)
			{
				// Only forms that implement IPluginWindow can be hosted, because FormID is the key
				// the MDI host uses to find an already open instance.
				throw new InvalidOperationException(string.Format("The form of type '{0}' doesn't implement interface IPluginWindow.", e.FormToOpen.GetType()));
			}
			
			// create a new instance of the form we have to show. In that way we control the instantiation of the form
			OpenFormInMdiHost(toOpen.FormID, () => e.FormToOpen , SourceLocationEditorHintType.Unknown, null, null);
		}
		#endregion
	
		#region Reverse engineering on project level code


		/// <summary>
		/// An empty driverId means the driver is picked automatically. If no driver can be found,
		/// the method does nothing and shows no error.
		/// </summary>
		private void PerformReverseEngineerEntitiesFromTargetsAction(ProjectElementMapTargetElementType targetType, string driverId = "")
		{
			var theDriverId = string.IsNullOrEmpty(driverId) ? GetFirstDriverIdFromProject() : driverId;
			if(string.IsNullOrEmpty(theDriverId))
			{
				return;
			}
			PerformReverseEngineerEntitiesFromTargetsAction(GuiStateSingleton.GetInstance().CurrentProject.MetaData
																			  .GetAllMappingTargets(theDriverId)
																			  .Where(mt=>mt.ElementType==targetType));
		}
		
		/// <summary>
		/// Returns an empty string when no project is loaded or no database has meta-data.
		/// Otherwise the order of preference is a database sync source, then a derived-model
		/// source, then the first driver in the list.
		/// </summary>
		private string GetFirstDriverIdFromProject()
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return string.Empty;
			}
			// The list is materialised once so that Count and the later Intersect calls all work
			// on the same snapshot.
			var targetDriverIdsFromGroupNode = project.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList();
			if(targetDriverIdsFromGroupNode.Count <= 0)
			{
				MessageManagerSingleton.GetInstance().DispatchMessage(new NormalMessage(MessageSourceConstants.GeneralOperations, "No meta-data available to reverse engineer from."));
				return string.Empty;
			}
			if(targetDriverIdsFromGroupNode.Count == 1)
			{
				return targetDriverIdsFromGroupNode.First();
			}
			// more than 1 driver: prefer the driver of a normal database source.
			var driverIdOfNormalSource = targetDriverIdsFromGroupNode.Intersect(
														project.MetaData.MetaDataPerDriverID
														.Where(d=>d.EffectiveSyncSource == SyncSourceType.Database)
														.Select(d=>d.DriverID)).ToList();
			if(driverIdOfNormalSource.Count > 0)
			{
				return driverIdOfNormalSource.First();
			}
			// at this point, there's more than 1 driver and there's no driver from a normal db source. Check derived model next.
			var driverIdOfDerivedSource = targetDriverIdsFromGroupNode.Intersect(
														project.MetaData.MetaDataPerDriverID
														.Where(d=>d.EffectiveSyncSource == SyncSourceType.DerivedModel)
														.Select(d=>d.DriverID)).ToList();
			if(driverIdOfDerivedSource.Count > 0)
			{
				return driverIdOfDerivedSource.First();
			}
			// no normal or derived source, simply return the first driver ID.
			return targetDriverIdsFromGroupNode.First();
		}

		/// <summary>
		/// Performs the collected work items. Sets up the caller form.
		/// </summary>
		/// <param name="workCollector">WorkCollector instance to execute all the tasks on. Contains the tasks and the project to work on</param>
		/// <param name="workDescription">Description of the tasks collected in the work collector</param>
		private void PerformCollectedWorkItems(WorkCollector workCollector, string workDescription)
		{
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			// A null or empty collector, or the lack of a project, is a silent no-op. The window
			// is never disabled in that case.
			if((workCollector==null) || (workCollector.Count <= 0) || (currentProject == null))
			{
				return;
			}

			ProgressViewerStarter starter = new ProgressViewerStarter();
			try
			{
				this.ActiveMainWindow.Enabled = false;
				this.ActiveMainWindow.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				starter.Show(_mainWindow);
				// Callbacks are wired after the progress viewer is shown, so the work can report
				// progress to a visible form.
				workCollector.SetCallBacks(starter.GetAllCallBacks());
				UndoablePeriodCommand command = new UndoablePeriodCommand("Perform tasks for '{0}'".AsFormatted(workDescription));
				// All work runs as one undoable period command, so a single undo reverts every
				// task.
				WrapAndExecuteCommandForSlowProjectManipulation(command, () => workCollector.PerformWork(currentProject));
				starter.Close();
			}
			catch(Exception ex)
			{
				// The progress form is closed before the exception viewer opens, so the two modal
				// windows never overlap.
				starter.Close();
				using(SimpleExceptionViewer viewer = new SimpleExceptionViewer(ex, string.Format("Performing tasks for '{0} failed", workDescription)))
				{
					viewer.ShowDialog(_mainWindow);
				}
			}
			finally
			{
				// The main window is always enabled again and refocused, even if the exception
				// viewer itself throws.
				this.ActiveMainWindow.Cursor = System.Windows.Forms.Cursors.Default;
				this.ActiveMainWindow.Enabled = true;
				this.ActiveMainWindow.Focus();
			}
		}

		/// <summary>
		/// Collects all EntityModel ImportableData from the sourceNodes list
		/// </summary>
		/// <typeparam name="TElement">The type of element to collect</typeparam>
		/// <param name="elementType">Type of the element.</param>
		/// <param name="rawElementsToCopy">Raw elements to copy collected list</param>
		/// <param name="elementsForCache">The elements for cache.</param>
		/// <param name="sourceNodes">List of project explorer nodes selected for copy.</param>
		private static void CollectImportableEntityModelData<TElement>(ImportableElementType elementType, List<RawImportableElementDefinition> rawElementsToCopy, Dictionary<Guid, object> elementsForCache, IEnumerable<TagEntry<ProjectExplorerNodeType>> sourceNodes) where TElement : IGroupableElement
		{
			// Every selected node must represent a TElement; any other node makes the Cast throw.
			// A duplicate ObjectID would make Dictionary.Add throw.
			foreach(TElement selected in sourceNodes.Select(e=>e.RepresentedObject).Cast<TElement>().ToList())
			{
				// IsIncludedDirectly marks an element as explicitly selected, as opposed to one
				// pulled in as a dependency.
				RawImportableEntityModelElementDefinition toAdd = new RawImportableEntityModelElementDefinition(elementType, selected.Name, selected.GroupName) { IsIncludedDirectly = true };
				rawElementsToCopy.Add(toAdd);
				elementsForCache.Add(toAdd.ObjectID, selected);
			}
		}
		
		/// <summary>
		/// Collect all Derived Model Root objects for clipboard.
		/// </summary>
		/// <param name="rawElementsToCopy">Raw elements to copy collected list</param>
		/// <param name="elementsForCache">The elements for cache.</param>
		/// <param name="sourceNodes">List of project explorer nodes selected for copy.</param>
		private static void CollectImportableDerivedModelData(List<RawImportableElementDefinition> rawElementsToCopy, Dictionary<Guid, object> elementsForCache, IEnumerable<TagEntry<ProjectExplorerNodeType>> sourceNodes)
		{
			foreach(RootDocumentDefinition selected in sourceNodes.Select(e=>e.RepresentedObject).Cast<RootDocumentDefinition>().ToList())
			{
				RawImportableDerivedModelElementDefinition toAdd = new RawImportableDerivedModelElementDefinition(ImportableElementType.RootDocumentDefinition, selected.Name, selected.ContainingModelName) { IsIncludedDirectly = true };
				rawElementsToCopy.Add(toAdd);
				elementsForCache.Add(toAdd.ObjectID, selected);
			}
		}

		/// <summary>
		/// Obtains the name of the group through a messagebox from the user. If Cancel was selected, null is returned.
		/// </summary>
		private string ObtainGroupName()
		{
			// The validator is created once and reused for every retry, but a fresh dialog is
			// opened on each pass.
			GroupNameValidator validator = new GroupNameValidator(null, GuiStateSingleton.GetInstance().CurrentProject);
			// The loop repeats until a name passes validation or the user cancels. Closing the
			// dialog any other way shows the dialog again.
			while(true)
			{
				using(GroupSelector groupDialog = new GroupSelector())
				{
					if(groupDialog.ShowDialog(_mainWindow) == DialogResult.Cancel)
					{
						return null;
					}
					string toBeValidated = groupDialog.GroupName;
					string _=null;
					if(validator.Validate(toBeValidated, false, out _))
					{
						return toBeValidated;
					}
					MessageBox.Show(_mainWindow, validator.ValidationError, "Invalid group name", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
		}

		#endregion
		
		#region Misc
		private static string GetDocumentationRootPathOnDisk()
		{
			return Path.Combine(CoreStateSingleton.GetInstance().ApplicationStartupPath, "Documentation");
		}
		#endregion
	}
}
