using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Mapping;


namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Implements all the logic for the gui, centrally located. 
	/// </summary>
	internal partial class GuiController
	{
		#region Class Function/Event/Code Event implementations

		#region Project related	

		/// <summary>
		/// Performs the action related to closing a project, performing all associated tasks
		/// </summary>
		/// <param name="silentClose">if true no message boxes are shown</param>
		/// <returns>false if close isn't allowed (e.g. save failed and user choose not to continue), true otherwise</returns>
		internal bool PerformCloseProjectAction(bool silentClose)
		{
			// raise the event if there is any consumer. The consumer can block the close, if so, we return now.
			if(!DesignerEventController.OnProjectBeforeClose(GuiStateSingleton.GetInstance().CurrentProject))
			{
				// A consumer of the before-close event vetoed the close; nothing has been changed
				// yet at this point, so the project stays fully open.
				return false;
			}

			// close all tabs, close showing forms
			CloseAllTabs(true, false);

			// With silentClose set, unsaved changes are discarded without asking.
			if(GuiStateSingleton.GetInstance().CurrentProject.IsChanged && !silentClose)
			{
				// ask user to save.
				DialogResult saveResult = GeneralGuiUtils.ShowMessage(_mainWindow, "The current project has unsaved changes. Do you want to save these changes before closing this project?", 
								"Please confirm save of unsaved changes.", 
								MessageBoxButtons.YesNoCancel, 
								MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if(saveResult != DialogResult.Cancel)
				{
					// A failed save leads to a second prompt: Yes tries Save As, No closes without
					// saving, Cancel aborts the close. Choosing No in the first prompt skips
					// saving entirely.
					if((saveResult==DialogResult.Yes) && (!this.PerformSaveProjectAction(false)))
					{
						// save result was false. Ask if the user wants to do a save as.
						saveResult = GeneralGuiUtils.ShowMessage(_mainWindow, "Save didn't succeed. If you still want to save this project using Save As, click 'Yes', otherwise click 'No'." +
									System.Environment.NewLine + System.Environment.NewLine + 
									"Do you want to save this project using Save As?", 
									"Save failure notice.", 
									MessageBoxButtons.YesNoCancel, 
									MessageBoxIcon.Question);
						if(saveResult!=DialogResult.Cancel)
						{
							if(saveResult==DialogResult.Yes)
							{
								// If Save As fails, or its dialog is cancelled (which returns true but
								// leaves the project changed), the project isn't closed.
								if(!this.PerformSaveProjectAsAction(false) || GuiStateSingleton.GetInstance().CurrentProject.IsChanged)
								{
									return false;
								}
							}
						}
						else
						{
							// cancel close as well, user doesn't want to close it.
							return false;
						}
					}
				}
				else
				{
					// return false, don't close the project
					return false;
				}
			}

			// cancel any open undoable operation: cancel direct command				
			CommandQueueManagerSingleton.GetInstance().ResetActiveCommandQueue();

			// The project reference is captured before CloseProject clears the current project, so
			// the after-close event still receives the project that was closed.
			Project projectClosing = GuiStateSingleton.GetInstance().CurrentProject;
			
			// cloned project should now be closed as well.
			GuiStateSingleton.GetInstance().ProjectCloner.ProjectClosing();

			// unbind event handlers: call the GuiState singleton with a call which will notify
			// all forms which should be unbinded
			_mainWindow.UnbindProjectControllerEvents();
			// Event handlers are unbound before the state closes the project, so forms don't react
			// to the project being torn down.
			GuiStateSingleton.GetInstance().CloseProject();

			_mainWindow.PerformPostProjectCloseActions();

			// raise the event if there is any consumer.
			DesignerEventController.OnProjectAfterClose(projectClosing);

			// Reset feature hint handler to start window state.
			FeatureHintManagerSingleton.GetInstance().Reset();
			// After closing, the feature hints revert to the start page context because no project
			// is loaded anymore.
			FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.EmptyDesigner);
			return true;
		}


		/// <summary>
		/// Saves all the open text editors which have changes
		/// </summary>
		internal void PerformSaveAllTextEditors()
		{
			try
			{
				_mainWindow.Cursor = Cursors.WaitCursor;
				List<TextEditor> openTextEditors = GuiStateSingleton.GetInstance().GetAllOpenTextEditors();
				if(openTextEditors.Count<=0)
				{
					return;
				}

				foreach(TextEditor toSave in openTextEditors)
				{
					if(toSave.IsChanged)
					{
						toSave.Save();
					}
				}
			}
			catch(Exception ex)
			{
				_mainWindow.Cursor = Cursors.Default;
				// The cursor is reset before showing the error dialog so the user doesn't see a
				// wait cursor over it; editors after the failing one are not saved.
				using(SimpleExceptionViewer exceptionForm = new SimpleExceptionViewer(ex, "Error occured during save"))
				{
					exceptionForm.ShowDialog(_mainWindow);
				}
			}
			finally
			{
				_mainWindow.Cursor = Cursors.Default;
			}
		}


		/// <summary>
		/// Saves the project 
		/// </summary>
		/// <param name="startAutoCodeGenIfSucceeded">if true, if the save succeeds, this method will start an autocodegen if required.</param>
		/// <returns>true if the action succeeded, false otherwise</returns>
		internal bool PerformSaveProjectAction(bool startAutoCodeGenIfSucceeded)
		{
			return this.PerformSaveProjectAction(false, startAutoCodeGenIfSucceeded, ProjectSaveType.NormalSave);
		}
		

		/// <summary>
		/// Saves the project 
		/// </summary>
		/// <param name="startAutoCodeGenIfSucceeded">if true, if the save succeeds, this method will start an autocodegen if required.</param>
		/// <param name="typeOfSave">Type of save.</param>
		/// <returns>true if the action succeeded, false otherwise</returns>
		internal bool PerformSaveProjectAction(bool startAutoCodeGenIfSucceeded, ProjectSaveType typeOfSave)
		{
			return this.PerformSaveProjectAction(false, startAutoCodeGenIfSucceeded, typeOfSave);
		}


		/// <summary>
		/// Saves the project 
		/// </summary>
		/// <param name="keepMarkedAsChanged">if true, the IsChanged flags inside the project and subelements remain marked as changed
		/// after successful save.</param>
		/// <param name="startAutoCodeGenIfSucceeded">if true, if the save succeeds, this method will start an autocodegen if required.</param>
		/// <param name="typeOfSave">Type of the save.</param>
		/// <returns>true if the action succeeded, false otherwise</returns>
		internal bool PerformSaveProjectAction(bool keepMarkedAsChanged, bool startAutoCodeGenIfSucceeded, ProjectSaveType typeOfSave)
		{
			try
			{
				_mainWindow.Cursor = Cursors.WaitCursor;
				// Diagram coordinates of open model views are copied into the project before
				// saving, otherwise layout changes made in open editors would not be persisted.
				this.StoreCoordinatesInOpenModelViews();
				bool result = GuiStateSingleton.GetInstance().CurrentProject.Save(keepMarkedAsChanged);
				if(result)
				{
					if(startAutoCodeGenIfSucceeded)
					{
						this.StartAutoCodeGenActionIfRequired();
					}
					// Post-save UI actions and the home tab signal only run when the change flags
					// were actually cleared; a backup copy leaves the project dirty, so the UI
					// must keep showing unsaved changes.
					if(!keepMarkedAsChanged)
					{
						_mainWindow.PerformPostProjectSaveActions();
						this.SignalHomeTabOfProjectLoad();
					}
					// Only normal saves and save-as inform the project cloner; a BackupCopy or any
					// other save type falls through without notifying it, since the real project
					// file was not written.
					switch(typeOfSave)
					{
						case ProjectSaveType.NormalSave:
							GuiStateSingleton.GetInstance().ProjectCloner.ProjectWasSaved(false);
							break;
						case ProjectSaveType.NormalSaveAs:
							GuiStateSingleton.GetInstance().ProjectCloner.ProjectWasSaved(true);
							break;
					}
				}
				// The cursor is reset here and in the catch block because this method has no
				// finally; any new early return must reset it as well.
				_mainWindow.Cursor = Cursors.Default;
				return result;
			}
			catch(Exception ex)
			{
				_mainWindow.Cursor = Cursors.Default;
				using(SimpleExceptionViewer exceptionForm = new SimpleExceptionViewer(ex, "Error occured during save"))
				{
					exceptionForm.ShowDialog(_mainWindow);
				}
				// A save that throws is reported to the user and treated as a failed save, so
				// callers such as the close action can offer Save As instead.
				return false;
			}
		}
		

		/// <summary>
		/// Saves the project as the VS.NET integration feature, to a backup file
		/// </summary>
		/// <param name="backupFilename">The backup filename.</param>
		/// <param name="startAutoCodeGenIfSucceeded">if true, if the save succeeds, this method will start an autocodegen if required.</param>
		/// <returns>true if the action succeeded, false otherwise</returns>
		internal bool PerformSaveProjectAsVSNetBackupAction(string backupFilename, bool startAutoCodeGenIfSucceeded)
		{
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			string backupProjectFilename = currentProject.Properties.ProjectLocationPathFilename;
			// The project's own filename is swapped for the backup target only for the duration of
			// the save; the finally block restores it even when the save throws, so the project
			// keeps pointing at its real file afterwards.
			currentProject.Properties.ProjectLocationPathFilename = backupFilename;
			bool result = false;
			try
			{
				// keep the project marked as having changes
				result = this.PerformSaveProjectAction(true, startAutoCodeGenIfSucceeded, ProjectSaveType.BackupCopy);
			}
			finally
			{
				// restore project filename
				currentProject.Properties.ProjectLocationPathFilename = backupProjectFilename;
			}
			return result;
		}


		/// <summary>
		/// Shows a Save As dialog and if a filename is selected, performs a save as. If selected name is already in use, the user is asked to confirm overwrite.
		/// </summary>
		/// <param name="startAutoCodeGenIfSucceeded">if true, if the save succeeds, this method will start an autocodegen if required.</param>
		/// <returns>true if the action succeeded, false otherwise. if the user clicked cancel, true is returned</returns>
		internal bool PerformSaveProjectAsAction(bool startAutoCodeGenIfSucceeded)
		{
			return this.PerformSaveProjectAsAction(String.Empty, startAutoCodeGenIfSucceeded, false);
		}
		
		
		/// <summary>
		/// Performs a save as action with a filename provided. If filename is empty, a dialog is shown to get the filename. If the filename is filled with a valid
		/// filename, the dialog isn't shown and a save as is performed without user interaction.
		/// </summary>
		/// <param name="proposedSaveAsFilename">The proposed save as filename. If empty, a dialog is shown instead, otherwise the project is saved to the filename
		/// specified.</param>
		/// <param name="startAutoCodeGenIfSucceeded">if true, if the save succeeds, this method will start an autocodegen if required.</param>
		/// <param name="silent">if set to true, no message boxes are shown</param>
		/// <returns>true if the action succeeded, false otherwise. if the user clicked cancel, true is returned</returns>
		internal bool PerformSaveProjectAsAction(string proposedSaveAsFilename, bool startAutoCodeGenIfSucceeded, bool silent=false)
		{
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			string currentProjectPath = System.IO.Path.GetDirectoryName(currentProject.Properties.ProjectLocationPathFilename);

			string filename = proposedSaveAsFilename;
			if(String.IsNullOrEmpty(proposedSaveAsFilename))
			{
				// show a 'save as' dialog and ask the user to select the file to save to. If he selects a file, use that one, otherwise don't save at all.
				using(SaveFileDialog saveDialog = this.CreateSaveProjectFileAsDialog())
				{
					saveDialog.InitialDirectory = currentProjectPath;
					// Cancelling the dialog returns true so callers treat it as "nothing to do",
					// not as a failed save.
					if(saveDialog.ShowDialog(_mainWindow)!=DialogResult.OK)
					{
						// user aborted dialog, return true
						return true;
					}
					filename = saveDialog.FileName;
				}
			}
			// The project location is changed before saving and is not restored if the save fails,
			// so the project keeps pointing at the new filename.
			currentProject.Properties.ProjectLocationPathFilename = filename;

			bool result = this.PerformSaveProjectAction(startAutoCodeGenIfSucceeded, ProjectSaveType.NormalSaveAs);
			if(result && !silent)
			{
				GeneralGuiUtils.ShowMessage(_mainWindow, "Project '" + currentProject.Properties.ProjectName + "' saved succesfully.", "Save result", 
										MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			
			return result;
		}


		/// <summary>
		/// Saves the project and creates a backup of the project in the backup path
		/// </summary>
		/// <param name="backupFilename">The backup filename. If the backup failed, this out param contains an empty string</param>
		/// <returns>true if the action succeeded, false otherwise.</returns>
		internal bool PerformSaveProjectAndCreateBackupAction(out string backupFilename)
		{
			return GuiStateSingleton.GetInstance().CurrentProject.SaveAndCreateBackup(GuiStateSingleton.GetInstance().Preferences.DefaultBackupFolder, out backupFilename);
		}


		/// <summary>
		/// Auto-creates missing foreign key fields
		/// </summary>
		internal void PerformAutoCreateMissingForeignKeyFieldsAction()
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}

			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;

			// start a command which will enclose all other commands issued upon this action. When undone, all these changes are undone as well.
			UndoablePeriodCommand undoablePeriodCommand = new UndoablePeriodCommand("Auto-creating missing foreign key fields");
			// The same delegates serve both doing and undoing, so an undo is batched with the same
			// explorer refresh as the original action.
			undoablePeriodCommand.BeforeDoAction = undoablePeriodCommand.BeforeUndoAction = delegate()
				{
					this._mainWindow.Cursor = Cursors.WaitCursor;
					// batch until we're done: updating the notification while commands are queued is deferred, which means the
					// notifications are issued while the command system notifies us we're done with the command. 
					this.BeginUIBatchUpdate(BatchUIUpdateNotificationElementType.ProjectExplorer | BatchUIUpdateNotificationElementType.CatalogExplorer);
				};
			undoablePeriodCommand.AfterDoAction = undoablePeriodCommand.AfterUndoAction = delegate()
				{
					this.EndUIBatchUpdate(BatchUIUpdateNotificationElementType.ProjectExplorer | BatchUIUpdateNotificationElementType.CatalogExplorer);
					this._mainWindow.Cursor = Cursors.Default;
				};
			// All changes made by the auto-create call are recorded inside this period, so a
			// single undo reverts every created field.
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(undoablePeriodCommand,
					delegate()
					{
						currentProject.AutoCreateMissingForeignKeyFields();
					});
		}
		#endregion

		
		#region Model Editing related

		/// <summary>
		/// Performs the creation of a new entity definition, fires commands, adds the entity to current project and 
		/// if needed opens a new tabpage with the new entity in it
		/// </summary>
		/// <param name="preferredGroupName">The preferred group for the new entity, e.g. 'New' to create a new group or 'Default'
		/// to assign the new entity to the Default group.</param>
		/// <param name="preferredSuperType">Preferred super type for the new entity. If empty, a dropdown with supertypes from which the user
		/// has to choose will be shown.</param>
		/// <param name="allowOpenNewInEditor">if set to true, and the preference selected to open newly created elements in the editor, the create
		/// entity will be opened in an editor. False suppresses this.</param>
		/// <returns>new entity instance or null if the action was cancelled</returns>
		internal EntityDefinition PerformCreateNewEntityAction(string preferredGroupName, EntityDefinition preferredSuperType = null, bool allowOpenNewInEditor = true)
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return null;
			}
			
			// A null result means the user cancelled the name dialog; null is then returned to the
			// caller.
			NewElementSpecifics elementSpecifics = GetNewGroupedElementName(preferredGroupName, "New Entity Definition", true, preferredSuperType);
			EntityDefinition entityDefinition = null;
			if(elementSpecifics!=null)
			{
				// new name retrieved
				entityDefinition = GuiStateSingleton.GetInstance().CurrentProject.AddNewEntity(elementSpecifics);
				
				if(entityDefinition != null)
				{
					if(allowOpenNewInEditor && GuiStateSingleton.GetInstance().Preferences.OpenNewlyCreatedProjectElementInEditor)
					{
						OpenEntityInEditor(entityDefinition, SourceLocationEditorHintType.Unknown, null);
					}
				}
			}
			return entityDefinition;
		}


		/// <summary>
		/// Performs the creation of a new root document entity definition, fires commands, adds the rootdocument to current project and 
		/// opens a new tabpage with the root document in it
		/// </summary>
		/// <param name="derivedModel">The derived model for which to create a new root document.</param>
		internal void PerformCreateNewRootDocumentForDerivedModelAction(DerivedModelDefinition derivedModel)
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			
			using(NewRootDocumentRetriever rootDocDialog = new NewRootDocumentRetriever(derivedModel))
			{
				if(rootDocDialog.ShowDialog(this._mainWindow) != DialogResult.OK)
				{
					// user cancelled, return
					return;
				}

				// input valid. Create new root document.
				RootDocumentDefinition newRootDoc = GuiStateSingleton.GetInstance().CurrentProject.CreateNewRootDocumentForDerivedModel(derivedModel, rootDocDialog.ElementName, rootDocDialog.RootEntity);
				if((newRootDoc != null) && GuiStateSingleton.GetInstance().Preferences.OpenNewlyCreatedProjectElementInEditor)
				{
					OpenRootDocumentInEditor(newRootDoc);
				}
			}
		}
		

		/// <summary>
		/// Performs the creation of a new derived model, fires commands and adds the model to current project
		/// </summary>
		internal void PerformCreateNewDerivedModelAction()
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}

			using(NewDerivedModelInfoRetriever newModelInfoForm = new NewDerivedModelInfoRetriever())
			{
				bool cancelAction = false;
				string proposedName = string.Empty;
				// The dialog is shown again until a valid name is entered or the user cancels;
				// cancel is the only other way out of the loop.
				while(true)
				{
					if(newModelInfoForm.ShowDialog(this._mainWindow) == DialogResult.Cancel)
					{
						// user cancelled action 
						cancelAction = true;
						break;
					}
					proposedName = newModelInfoForm.DerivedModelName;

					string descr;
					// The validator may normalize the name; the cleaned value is written back into
					// proposedName and used to create the model.
					if(GuiStateSingleton.GetInstance().CurrentProject.ValidateNewDerivedModelName(proposedName, out descr, out proposedName))
					{
						// input succeeded
						break;
					}
					else
					{
						// input failed: error with description: show
						GeneralGuiUtils.ShowMessage(this._mainWindow, descr, "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				if(cancelAction)
				{
					return;
				}

				// create a new derived model now with the given name.
				DerivedModelDefinition newDerivedModel = GuiStateSingleton.GetInstance().CurrentProject.CreateNewDerivedModelDefinition(proposedName);
				// set the target framework for the model 
				newDerivedModel.SetTargetFramework(newModelInfoForm.SelectedFramework);
			}
		}


		/// <summary>
		/// Creates a new model view which will be populated with all entities of the model which are visible by the current selection of the project 
		/// explorer. This means that any entity which belongs to a group which is selected, can also be dragged onto the model view diagram and
		/// will be added to it.
		/// </summary>
		public void PerformCreateNewModelViewAction()
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}

			using(StringInput newNameInputForm = new StringInput("New Model View Name", "Please specify the name for the new Model View to create"))
			{
				bool cancelAction = false;
				string proposedName = string.Empty;
				while(true)
				{
					if(newNameInputForm.ShowDialog(this._mainWindow) == DialogResult.Cancel)
					{
						// user cancelled action 
						cancelAction = true;
						break;
					}
					proposedName = newNameInputForm.Input;

					string descr;
					// As with derived models, the validated and possibly adjusted name replaces
					// the raw input.
					if(GuiStateSingleton.GetInstance().CurrentProject.ValidateNewModelViewName(proposedName, out descr, out proposedName))
					{
						// input succeeded
						break;
					}
					else
					{
						// input failed: error with description: show
						GeneralGuiUtils.ShowMessage(this._mainWindow, descr, "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				if(cancelAction)
				{
					return;
				}

				ModelView newView = GuiStateSingleton.GetInstance().CurrentProject.CreateNewModelView(proposedName);

				if(newView != null && GuiStateSingleton.GetInstance().Preferences.OpenNewlyCreatedProjectElementInEditor)
				{
					OpenModelViewInEditor(newView);
				}
			}
		}


		/// <summary>
		/// Performs the add selected entities to model view action by showing a dialog to retrieve the modelview's name. If the user has entered a name
		/// undoable command is called which will modify the model views entity network
		/// </summary>
		/// <param name="selectedEntities">selected entities to add</param>
		internal void PerformAddSelectedEntitiesToModelViewAction(IEnumerable<EntityDefinition> selectedEntities)
		{
			PerformAddSelectedEntitiesToModelViewAction(selectedEntities, null);
		}

		/// <summary>
		/// Performs the add selected entities to model view action by showing a dialog to retrieve the modelview's name. If the user has entered a name
		/// undoable command is called which will modify the model views entity network
		/// </summary>
		/// <param name="selectedEntities">selected entities to add</param>
		/// <param name="toExclude">The ModelView to exclude from the dialog (because you can't move an entity 
		/// to it's own entitygraph)</param>
		internal void PerformAddSelectedEntitiesToModelViewAction(IEnumerable<EntityDefinition> selectedEntities, ModelView toExclude)
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}

			string newName;
			using(ModelViewSelector selectModelForm = new ModelViewSelector(toExclude))
			{
				if(selectModelForm.ShowDialog(this._mainWindow) == DialogResult.Cancel)
				{
					// cancelled
					return;
				}
				newName = selectModelForm.ModelViewName;

				Command<ModelView>.DoNow( 
					() =>
						{
							GuiStateSingleton.GetInstance().CurrentProject.AddEntitiesToModelView(newName, selectedEntities);
                            // The view is looked up by name after the add because
                            // AddEntitiesToModelView may have created it; if none is found, no
                            // editor is opened.
                            ModelView mvCreated = GuiStateSingleton.GetInstance().CurrentProject.ModelViews.FirstOrDefault(mv => mv.Name == newName);
                            if(mvCreated != null)
                            {
                                OpenModelViewInEditor(mvCreated);
                            }
						},
					null, "Adding entities to model view '{0}'".AsFormatted(newName));
			}
		}


		/// <summary>
		/// Performs the add selected entities to derived model action by showing a dialog to retrieve the model's name. If the user has entered a name
		/// undoable command is called which will create a new or use an existing derived model with the supplied entities.
		/// </summary>
		/// <param name="selectedEntities">selected entities to add</param>
		internal void PerformAddSelectedEntitiesToDerivedModelAction(IEnumerable<EntityDefinition> selectedEntities)
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}

			// The input is materialized once so it can be checked for emptiness, read for its
			// first element and passed on without enumerating a lazy sequence several times.
			IList<EntityDefinition> entitiesToProcess = selectedEntities as IList<EntityDefinition> ?? selectedEntities.ToList();
			if(!entitiesToProcess.Any())
			{
				return;
			}
			
			// The selector is filtered on the group of the first entity only; with an empty
			// selection the method has already returned.
			using(DerivedModelSelector selectModelForm = new DerivedModelSelector() { GroupToFilterOn = entitiesToProcess.First().GroupName })
			{
				bool cancelAction = false;
				string newName = string.Empty;
				while(true)
				{
					if(selectModelForm.ShowDialog(this._mainWindow) == DialogResult.Cancel)
					{
						// user cancelled action 
						cancelAction = true;
						break;
					}
					newName = selectModelForm.DerivedModelName;

					string descr;
					// an existing name is accepted, otherwise the name proposed has to be usable as a new name
					if(GuiStateSingleton.GetInstance().CurrentProject.DerivedModels.Any(d => d.Name == newName) ||
					   GuiStateSingleton.GetInstance().CurrentProject.ValidateNewDerivedModelName(newName, false, out descr, out newName))
					{
						// input succeeded
						break;
					}
					else
					{
						// input failed: error with description: show
						GeneralGuiUtils.ShowMessage(this._mainWindow, descr, "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				if(cancelAction)
				{
					return;
				}
			
				// create the new derivedmodels and all the new entity models in one go
				UndoablePeriodCommand newPairsCommand = new UndoablePeriodCommand("Adding entities to Derived Model '{0}'".AsFormatted(newName));
				// Begin and end of the batch update and undoable period must stay paired; an
				// exception from the add call would leave both open, as there is no try/finally.
				this.WrapEventHeavyCommand(newPairsCommand, BatchUIUpdateNotificationElementType.ProjectExplorer);
				CommandQueueManagerSingleton.GetInstance().BeginUndoablePeriod(newPairsCommand);
				this.BeginUIBatchUpdate(BatchUIUpdateNotificationElementType.ProjectExplorer);
				GuiStateSingleton.GetInstance().CurrentProject.AddNewDocumentsDerivedFromEntitiesToDerivedModel(newName, selectModelForm.SelectedFramework, entitiesToProcess);
				this.EndUIBatchUpdate(BatchUIUpdateNotificationElementType.ProjectExplorer);
				CommandQueueManagerSingleton.GetInstance().EndUndoablePeriod(newPairsCommand);
			}
		}


		/// <summary>
		/// Changes the action combination of the mappings of the entities in the passed in list to the one given. Auto-created
		/// mappings are left untouched.
		/// </summary>
		/// <param name="entitiesToChange">The list of entities to change which will get the action combination supplied. Mappings for
		/// this entities will get the actioncombination as well.</param>
		/// <param name="actionCombinationToSet">The action combination to set.</param>
		internal void PerformSetAllowedActionOnEntityMappingsForEntities(List<EntityDefinition> entitiesToChange, ActionCombinationType actionCombinationToSet)
		{
			// A null list throws here; an empty list is a no-op and records no undoable period.
			if(entitiesToChange.Count <= 0)
			{
				return;
			}

			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return;
			}

			UndoablePeriodCommand changeACT = new UndoablePeriodCommand("Set allowed actions on one or more entities");
			// All mapping changes across all entities are grouped into one undoable period so one
			// undo restores every action combination.
			CommandQueueManagerSingleton.GetInstance().BeginUndoablePeriod(changeACT);
			foreach(EntityDefinition current in entitiesToChange)
			{
				foreach(GroupableModelElementMapping toChange in currentProject.GetAllMappingsForGroupableModelElement(current, false))
				{
					// don't change for auto created items
					if(!toChange.IsAutoCreated)
					{
						toChange.ActionCombination = actionCombinationToSet;
					}
				}
			}
			CommandQueueManagerSingleton.GetInstance().EndUndoablePeriod(changeACT);
		}


		/// <summary>
		/// Gets the entities directly related to the selected ones (the ones already in the model view) and the entities related to the supertypes and subtypes of the selected entities and adds them 
		/// all to the model view :)
		/// </summary>
		/// <param name="modelView">The model view to add the entities to.</param>
		/// <param name="selectedEntities">The selected entities.</param>
		internal void PerformAddEntitiesDirectlyRelatedToModelViewAction(ModelView modelView, List<EntityDefinition> selectedEntities)
		{
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return;
			}
			// use a set: the entities already in the modelview should not appear in the resulting list.
			HashSet<EntityDefinition> proposedEntities = new HashSet<EntityDefinition>(selectedEntities);
			// add the entities already present in the modelview as well: all entities in the resulting set should be added if the user picks the menu item
			proposedEntities.AddRange(modelView.Vertices);
			Dictionary<EntityDefinition, string> entityNameLabelMap = new Dictionary<EntityDefinition, string>();
			// get the labels of entities in the adjacency lists of the selected entities.
			foreach(EntityDefinition current in selectedEntities)
			{
				foreach(KeyValuePair<EntityDefinition, HashSet<RelationshipEdge>> adjacent in currentProject.EntityModel.GetAdjacencyListForVertex(current))
				{
					if(!proposedEntities.Contains(adjacent.Key))
					{
						// Only the first relationship edge supplies the label; with several
						// relationships to the same entity the others are not shown.
						RelationshipEdge edge = adjacent.Value.FirstOrDefault();
						entityNameLabelMap[adjacent.Key] = edge == null ? string.Empty : ApplicationUtils.RelationshipType2String(edge.RelationshipType);
					}
				}
			}

			// add all supertypes of the selected entities.
			foreach(EntityDefinition toAdd in currentProject.GetAllSuperTypesForEntities(selectedEntities).Except(proposedEntities))
			{
				// Later assignments overwrite earlier labels, so an entity that is both adjacent
				// and a super-type is labelled as super-type; sub-type labels in turn overwrite
				// both.
				entityNameLabelMap[toAdd] = "(Super-type)";
			}

			// add all subtypes of the selected entities.
			foreach(EntityDefinition toAdd in selectedEntities)
			{
				foreach(EntityDefinition toAdd2 in currentProject.GetAllSubtypesForEntity(toAdd).Except(proposedEntities))
				{
					entityNameLabelMap[toAdd2] = "(Sub-type)";
				}
			}

			// Nothing new to propose gives an information message instead of an empty menu.
			if(entityNameLabelMap.Count <= 0)
			{
				GeneralGuiUtils.ShowMessage(this._mainWindow, "No directly related entities found which aren't already in the model view '{0}'".AsFormatted(modelView.Name), "No more entities found",
											MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				// We have somewhere to add them to: launch the menu for doing that.
				this.PerformAddEntitiesToModelViewAction(modelView, entityNameLabelMap);
			}
		}

		#endregion		
		#endregion		
	}
}
