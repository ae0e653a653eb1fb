using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.Products.Shared;
using ActiproSoftware.Products.Shared.Controls.ProductVersionDialog;
using ActiproSoftware.Products;
using ActiproSoftware.SyntaxEditor;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.GeneratorCore;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Class which controls all stuff in the gui. It's a cross-section of all singletons and main control classes at one point, to avoid complex
	/// link-ups between classes which normally aren't very close. Preferences for example a control would lead to interlinkings which otherwise you can't avoid
	/// because preferences is set in a dialog box which is otherwise completely unrelated to the control.
	/// It's internal because no other class should call methods in this class, it's just a container class to make it easier to group methods together which
	/// will then talk with eachother in a decent structure. It groups all sorts of gui related handler methods in one class, it's the gui logic for the editor.
	/// </summary>
	internal partial class GuiController
	{
		#region Method for syncing of project with the metadata from a relational DBMS
		/// <summary>
		/// Method to perform all sync tasks indicated by the bindable sync task list. 
		/// </summary>
		/// <param name="tasksToPerform">List with all tasks to perform.</param>
		/// <returns>LogNode with all sync results</returns>
		internal LogNode PerformSyncTasks(List<BindableSyncTask> tasksToPerform)
		{
			var returnValue = new LogNode("Results of running selected sync tasks", LogNodeType.HeaderNode);
			// Handlers are consulted before the task list is checked, so a denial is reported even
			// when no tasks are enabled.
			var handlerReaction = DesignerEventController.OnSyncRelationalModelDataBeforeStart(GuiStateSingleton.GetInstance().CurrentProject);
			if(!handlerReaction)
			{
				// one of the handlers denied it.
				returnValue.Nodes.Add(Guid.NewGuid(), new LogNode("Bound Designer Event handler denied processing any tasks. Aborting", LogNodeType.Error));
				return returnValue;
			}
			// A null list or a list with only disabled tasks ends here with an info node, before
			// any backup or pause happens.
			if(tasksToPerform == null || !tasksToPerform.Any(t=>t.IsEnabled))
			{
				returnValue.Nodes.Add(Guid.NewGuid(), new LogNode("No tasks specified/enabled, nothing to do.", LogNodeType.Information));
				return returnValue;
			}
			bool runSucceeded = false;
			try
			{
				// The backup is only attempted when the preference asks for it; a failed backup
				// aborts before the real-time controller is paused, so the finally block resumes a
				// controller that was never paused and still signals a metadata change.
				if(GuiStateSingleton.GetInstance().Preferences.CreateBackupBeforeRelationalModelDataSync && !this.CreateBackupOfLiveProject("Sync", MessageSourceConstants.PerformingSyncTasks))
				{
					// backup failed, abort
					returnValue.Nodes.Add(Guid.NewGuid(), new LogNode("Creating backup of project failed. Aborting", LogNodeType.Error));
					return returnValue;
				}
				// ok continue, pause now the realtimecontroller to avoid excessive notifications, the code runs for one single batch, so we can do this
				CoreStateSingleton.GetInstance().RealTimeController.Pause();
				// Migration actions must run before the task runner so the tasks see the project
				// in its migrated shape.
				_mainWindow.PerformPreMetaDataRefreshProjectMigrationActions();
				// create the runner, with the tasks to do.
				var tasksRunner = new SyncTaskRunner(_mainWindow, tasksToPerform);
				tasksRunner.PerformTasks(returnValue);
				// done
				runSucceeded = true;
			}
			catch
			{
				// Any exception leaves the project half-synced, so it is closed without saving
				// before the user is told, which keeps the unstable data from being written back
				// to disk.
				this.PerformCloseProjectAction(true);
				if(GeneralGuiUtils.ShowMessage(_mainWindow, "An error has occured during the synchronization of the relational model data and the loaded project data is now unstable.\nEldeRia Pro has silently unloaded the project data. It has saved the project before the catalog refresh started so you didn't lose any work.\nThe project has been unloaded to prevent you from accidentally saving the unstable project data.\nPlease re-try with the created backup or the project file on disk.\n\nDo you wish to see the full exception information?", "A fatal exception occured during synchronization of the relational model data.", MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1)==DialogResult.Yes)
				{
					// Rethrowing is only done when the user asks to see the exception; otherwise
					// the error is swallowed and the method goes on to the after-finish event and
					// returns the log as it stands.
					throw;
				}
			}
			finally
			{
				// Post-refresh actions and the post-sync hint state run only on success; after a
				// failure the project has already been closed and these would work on unloaded
				// data.
				if(runSucceeded)
				{
					_mainWindow.PerformPostMetaDataRefreshActions();
					FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.RelationalModelDataSynced);
				}
				// resume, done
				CoreStateSingleton.GetInstance().RealTimeController.Resume();
				// do a signal without visualization
				CoreStateSingleton.GetInstance().RealTimeController.SignalMetaDataChange();
			}
			// This event is not raised when a handler denied the run, when there was nothing to
			// do, when the backup failed, or when the exception was rethrown.
			DesignerEventController.OnSyncRelationalModelDataAfterFinish(GuiStateSingleton.GetInstance().CurrentProject);
			return returnValue;
		}
		#endregion


		#region Helper methods
		/// <summary>
		/// Wraps the commandToExecute command instance in a set of before/after actions which 'batch' up the UI actions so only once an update notify is strictly
		/// necessary. This way the slow code will be executed and the UI will be updated in a batched single notify pass.
		/// </summary>
		/// <param name="commandToExecute">The undoable period command to wrap.</param>
		/// <param name="toRun">The action to run inside the undoable period.</param>
		private void WrapAndExecuteCommandForSlowProjectManipulation(UndoablePeriodCommand commandToExecute, Action toRun)
		{
			// The same before and after actions are used for do and undo, so undo refreshes the
			// project explorer in one batch just as the first run did.
			commandToExecute.BeforeDoAction = commandToExecute.BeforeUndoAction = () => 
			{
				// Batching is begun before the explorer is reset, and ended only after the data is
				// visualized again, so the explorer sends one notification per pass.
				this.BeginUIBatchUpdate(BatchUIUpdateNotificationElementType.ProjectExplorer);
				_mainWindow.ResetProjectExplorer(true);
			};
			commandToExecute.AfterDoAction = commandToExecute.AfterUndoAction = () => 
			{
				_mainWindow.VisualizeProjectData();
				this.EndUIBatchUpdate(BatchUIUpdateNotificationElementType.ProjectExplorer);
			};
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(commandToExecute, () => 
			{
				toRun();
				// Post reverse-engineer actions run inside the undoable period, so their changes
				// are undone together with those made by toRun.
				_mainWindow.PerformPostReverseEngineerActions();
			});
		}


		/// <summary>
		/// Obtains a list of RawElementDefinition instances from the mapped targets specified. Applies the GC to the passed in
		/// targets, however if the selection window is cancelled, an empty list is returned.
		/// </summary>
		/// <param name="mappableTargets">List of targets to use to create RawElementDefinition instances from</param>
		/// <param name="elementType">The element type of the result list elements.</param>
		/// <param name="captionWindow">Caption of the ElementRetrievalEdit window</param>
		/// <param name="descriptionPrefix">Description prefix of the ElementRetrievalEdit window (specific to the type of element the user has to select)</param>
		/// <param name="captionElementColumn">Element column caption of the ElementRetrievalEditor window</param>
		/// <returns>List with RawElementDefinition to add to the project.</returns>
		private List<RawElementDefinition> ObtainListOfElementsToAddToProject(IEnumerable<IProjectElementMapTargetElement> mappableTargets, ProjectElementType elementType, 
					string captionWindow, string descriptionPrefix, string captionElementColumn)
		{
			try
			{
				// Everything done while the selection dialog is open is kept out of the undo
				// queue; finally always closes the period, including on the early returns below.
				CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
				// The targets are copied so the enumerable is read only once and can be indexed
				// for the dialog's column caption.
				var selectedTargets = new List<IProjectElementMapTargetElement>(mappableTargets);
				// An empty input, no definitions, or a cancelled dialog all give an empty list, so
				// callers only need to check Count.
				if(selectedTargets.Count <= 0)
				{
					return new List<RawElementDefinition>();
				}
				// create a list of rawelementdefinitions out of the targets list
				var rawElementDefinitions = GuiStateSingleton.GetInstance().CurrentProject.CreateRawElementDefinitionsFromTargets(selectedTargets, elementType);
				if(rawElementDefinitions.Count <= 0)
				{
					return new List<RawElementDefinition>();
				}
				// create an ElementRetrievalEditor instance, in 'full mode'.
				using(var dlgSelector = new ElementRetrievalEditor(captionWindow, descriptionPrefix, captionElementColumn, 
											"Mapped on " + selectedTargets[0].ElementType.ToString(), 
											new List<IRawCatalogElement>(rawElementDefinitions), elementType))
				{
					if(dlgSelector.ShowDialog(_mainWindow)!=DialogResult.OK)
					{
						return new List<RawElementDefinition>();
					}
					else
					{
						// Only the elements the user ticked for adding are returned; the cast
						// assumes the dialog hands back the same RawElementDefinition instances it
						// was given.
						return new List<RawElementDefinition>(dlgSelector.ElementsFound.Where(e=>e.AddToProject).Cast<RawElementDefinition>());
					}
				}
			}
			finally
			{
                CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			}
		}


		/// <summary>
		/// Performs the set fields as identifying fields action
		/// </summary>
		/// <param name="selectedFields">The selected fields.</param>
		/// <param name="entity">The entity.</param>
		internal void PerformSetFieldsAsIdentifyingFieldsForEntity(IEnumerable<IIdentifyingField> selectedFields, EntityDefinition entity)
		{
			// With no entity there is nothing to set, and no command is placed on the undo queue.
			if(entity==null)
			{
				return;
			}
			// The selected fields are materialized when the command runs, not when it is built, so
			// the enumerable is read again on each do.
			var commandToExecute = new Command<EntityDefinition>(()=> {entity.SetIdentifyingFields(selectedFields.ToList(), false);}, null, 
													("Set selected fields as the new set of Identifying fields for entity '{0}'").AsFormatted(entity.FullName));
			WrapAndExecuteEventHeavyCommand(commandToExecute);
		}
		#endregion


		#region ProjectExplorer related methods
		/// <summary>
		/// Highlights the project explorer elements mapping on the catalog elements specified.
		/// </summary>
		/// <param name="catalogElements">The catalog elements.</param>
		internal void PerformHighlightProjectExplorerElementsMappedOnCatalogElements<T>(List<T> catalogElements) where T : IProjectElementMapTargetElement
		{
			if(catalogElements == null || catalogElements.Count <= 0)
			{
				return;
			}
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}

			var elementsToMark = new List<object>();
			// All elements are assumed to be of the type of the first one; elements of another
			// type in the list are still matched against the lists picked for that first type.
			switch(catalogElements[0].ElementType)
			{
				case ProjectElementMapTargetElementType.View:
				case ProjectElementMapTargetElementType.Table:
				case ProjectElementMapTargetElementType.FunctionScalar:
					// Views, table-views and scalar functions can be targets of both entities and
					// typed views, so both mappings are searched.
					elementsToMark.AddRange(project.GetAllMappedEntitiesPerTarget(catalogElements[0].DriverID).Where(kvp=>catalogElements.Cast<IProjectElementMapTargetElement>().Contains(kvp.Key)).SelectMany(kvp=>kvp.Value));
					elementsToMark.AddRange(project.GetAllMappedTypedViewsPerTarget(catalogElements[0].DriverID).Where(kvp=>catalogElements.Cast<IProjectElementMapTargetElement>().Contains(kvp.Key)).SelectMany(kvp=>kvp.Value));
					break;
				case ProjectElementMapTargetElementType.StoredProcedure:
					elementsToMark.AddRange(project.GetAllMappedSPCallsPerTarget(catalogElements[0].DriverID).Where(kvp=>catalogElements.Cast<IProjectElementMapTargetElement>().Contains(kvp.Key)).SelectMany(kvp=>kvp.Value));
					break;
				case ProjectElementMapTargetElementType.StoredProcedureResultset:
					// A stored procedure resultset can only be the target of a typed view, so only
					// typed-view mappings are searched.
					elementsToMark.AddRange(project.GetAllMappedTypedViewsPerTarget(catalogElements[0].DriverID).Where(kvp=>catalogElements.Cast<IProjectElementMapTargetElement>().Contains(kvp.Key)).SelectMany(kvp=>kvp.Value));
					break;
				case ProjectElementMapTargetElementType.TableValuedFunction:
					elementsToMark.AddRange(project.GetAllMappedTvfCallsPerTarget(catalogElements[0].DriverID).Where(kvp=>catalogElements.Cast<IProjectElementMapTargetElement>().Contains(kvp.Key)).SelectMany(kvp=>kvp.Value));
					break;
			}
			// Highlighting is skipped when nothing maps on the given elements, leaving the current
			// highlight as it is.
			if(elementsToMark.Count > 0)
			{
				_mainWindow.PerformHighlightProjectExplorerElements(elementsToMark);
			}
		}


		/// <summary>
		/// Performs the action to highlight catalog elements mapped by the project elements selected.
		/// </summary>
		/// <param name="targetsToHighlight">The targets to highlight.</param>
		internal void PerformHighlightCatalogExplorerElementsMappedByProjectElements(List<IProjectElementMapTargetElement> targetsToHighlight)
		{
            if(targetsToHighlight != null)
            {
                _mainWindow.PerformHighlightCatalogExplorerElements(targetsToHighlight);
            }
		}
		#endregion


		#region MetaData Explorer related methods

		/// <summary>
		/// Performs the rename meta data element action, taking into account the elementType element type 
		/// </summary>
		/// <param name="elementToRename">The element to rename.</param>
		/// <param name="elementType">Type of the element to rename.</param>
		internal void PerformRenameMetaDataElementAction(object elementToRename, CatalogExplorerNodeType elementType)
		{
			DBCatalog catalogToRename;
			DBSchema schemaToRename;
			DBSequence sequenceToRename;
			DBTable tableToRename;
			DBTableField fieldToRename;
			Action<string> renameAction = null;
			string oldName = string.Empty;
			// The project is read once up front and captured by each rename lambda, so the rename
			// applies to this project even if the current project changes later.
			Project containingProject = GuiStateSingleton.GetInstance().CurrentProject;
			switch(elementType)
			{
				case CatalogExplorerNodeType.Catalog:
					catalogToRename = (DBCatalog)elementToRename;
					// The old name is shown to the user as the starting value; schemas use their
					// owner name as their name.
					oldName = catalogToRename.CatalogName;
					renameAction = s => containingProject.RenameCatalog(catalogToRename, s);
					break;
				case CatalogExplorerNodeType.Schema:
					schemaToRename = (DBSchema)elementToRename;
					oldName = schemaToRename.SchemaOwner;
					renameAction = s => containingProject.RenameSchema(schemaToRename, s);
					break;
				case CatalogExplorerNodeType.Sequence:
					sequenceToRename = (DBSequence)elementToRename;
					oldName = sequenceToRename.Name;
					renameAction = s => containingProject.RenameSequence(sequenceToRename, s);
					break;
				case CatalogExplorerNodeType.Table:
					tableToRename = (DBTable)elementToRename;
					oldName = tableToRename.Name;
					renameAction = s => containingProject.RenameTable(tableToRename, s);
					break;
				case CatalogExplorerNodeType.TableField:
					fieldToRename = (DBTableField)elementToRename;
					oldName = fieldToRename.FieldName;
					renameAction = s => containingProject.RenameTableField(fieldToRename, s);
					break;
				// Root nodes are grouping nodes with no name to change, so they leave renameAction
				// null and the method returns without action.
				case CatalogExplorerNodeType.SchemasRoot:
				case CatalogExplorerNodeType.SequencesRoot:
				case CatalogExplorerNodeType.TablesRoot:
	                break;
			}
			if(renameAction == null)
			{
				return;
			}
			this.PerformRenameOfElement(false, oldName, renameAction);
		}

		#endregion


		#region StoredProcedure related methods

		/// <summary>
		/// Update the number of resultsets for a given set of procedures. Updates all needed structures and re-visualizes them.
		/// </summary>
		/// <param name="numberOfResultsets">The number of resultsets.</param>
		/// <param name="procs">The procs to change.</param>
		internal void PerformSetNumberOfResultsetsAction(int numberOfResultsets, IEnumerable<DBStoredProcedure> procs)
		{
			// The count and the procedure set are captured in the command, so redo reapplies the
			// same values.
			var commandToUndoRedo = new Command<int>(() => this.PerformSetNumberOfResultsetsCommand(numberOfResultsets, procs));
			// All three views show stored procedure resultsets, so all three are batched for this
			// one change.
			this.WrapAndExecuteEventHeavyCommand(commandToUndoRedo, BatchUIUpdateNotificationElementType.ProjectExplorer | 
								BatchUIUpdateNotificationElementType.CatalogExplorer | BatchUIUpdateNotificationElementType.CatalogsDetailsViewer);
		}
		#endregion

		#region Special Actions
		/// <summary>
		/// Toggles the IsAbstract flag between true and false for all the entities passed in.
		/// </summary>
		/// <param name="entities">The entities.</param>
		internal void PerformMakeEntitiesAbstractAction(IEnumerable<EntityDefinition> entities)
		{
			// The undo action is null here and no UI batching is applied; the toggle is run
			// through the command queue once via DoNow.
			Command<TagEntry<ProjectExplorerNodeType>>.DoNow(()=>  GuiStateSingleton.GetInstance().CurrentProject.MakeEntitiesAbstract(entities), null, "Toggle the Is Abstract flag on 1 or more entities");
		}


		/// <summary>
		/// Toggles the ModelOnly flag between true and false for all the relationships passed in.
		/// </summary>
		/// <param name="relationships">The relationships.</param>
		internal void PerformMakeRelationshipsModelOnlyAction(IEnumerable<RelationshipEdge> relationships)
		{
			Command<TagEntry<ProjectExplorerNodeType>>.DoNow(()=>  GuiStateSingleton.GetInstance().CurrentProject.MakeRelationshipsModelOnly(relationships), null, "Toggle the Model-Only flag on 1 or more relationships");
		}


		/// <summary>
		/// Destroys the hierarchy.
		/// </summary>
		internal void PerformDestroyHierarchyAction(IEnumerable<EntityDefinition> entities)
		{
			var commandToExecute = new Command<EntityDefinition>(() => { GuiStateSingleton.GetInstance().CurrentProject.DestroyHierarchies(entities); }, null, "Destroy the inheritance hierarchy starting with the selected entities");
			this.WrapAndExecuteEventHeavyCommand(commandToExecute);
		}
		#endregion
	}
}
