using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.Core;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.Gui.Controls;
using ActiproSoftware.SyntaxEditor;
using SD.GalbeRa.ApplicationCore.Exceptions;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using ActiproSoftware.Text;
using System.Diagnostics.CodeAnalysis;
using SD.GalbeRa.Gui.Controls.MdiTabs;

using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

using Control=System.Windows.Forms.Control;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Parallelization;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Central class which manages the user actions instructed at the main window.
	/// </summary>
	internal partial class GuiController
	{
		#region Menu Method Invokations

		/// <summary>
		/// Opens the passed in file in the TextEditor for editing.
		/// </summary>
		/// <param name="filesToEdit"></param>
		/// <param name="postSaveAction">An action to perform once a file we open has been saved. A file is supplied with this action, which is the
		/// name of the file which has been saved.</param>
		internal void OpenEditableFilesInTextEditor(List<EditableFileInfo> filesToEdit, Action<string> postSaveAction)
		{
			if(filesToEdit == null || filesToEdit.Count <= 0)
			{
				return;
			}

			List<EditableFileInfo> nonExistingFiles = new List<EditableFileInfo>();
			foreach(EditableFileInfo entry in filesToEdit)
			{
				if(!File.Exists(entry.GetCompletePathFilename()))
				{
					nonExistingFiles.Add(entry);
				}
			}
			bool createNonExistingFiles = false;
			if(nonExistingFiles.Count > 0)
			{
				createNonExistingFiles = GeneralGuiUtils.ShowMessage(_mainWindow, "One or more files cannot be found. Create them (and non-existing directories)?", "Some files were not found",
													MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)==DialogResult.Yes;
			}
			
			if(createNonExistingFiles)
			{
				foreach(EditableFileInfo entry in nonExistingFiles)
				{
					string fullPath = entry.GetCompletePathFilename();
					if(!Directory.Exists(Path.GetDirectoryName(fullPath)))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
					}

					// New files get a single space as content rather than zero bytes. Elsewhere in
					// this class a zero-length project file is read as a new-project request.
					StreamWriter w = File.CreateText(fullPath);
					w.Write(" ");
					w.Close();
				}
				// Once the files are created they are opened along with the rest. If the user
				// declines, the missing files are left out of the loop below.
				nonExistingFiles.Clear();
			}

			
			foreach(EditableFileInfo entry in filesToEdit.Except(nonExistingFiles))
			{
				string fileToOpen = entry.GetCompletePathFilename();

                bool wasFocusOnly;
                TextEditor textEditor = (TextEditor)OpenFormInMdiHost(fileToOpen, 
					() => new TextEditor(s => _mainWindow.SetTextEditorCaretPosSBPanelText(s)), SourceLocationEditorHintType.Unknown, null, out wasFocusOnly );
				// If the file was already open, its tab is only focused and the editor contents
				// are not reloaded. The post-save action is still replaced.
				if(!wasFocusOnly)
				{
					textEditor.OpenFileContentsInEditor(entry);
				}
				textEditor.PostSaveAction = postSaveAction;
				ResetIconOnTab(fileToOpen);
			}
		}


		/// <summary>
		/// Creates a new temp sql file with the name '$___ELDERIA___[temp].sql' in the current users profile and loads it in a new TextEditor.
		/// </summary>
		internal void OpenNewSQLEditor()
		{
			// GetTempFileName creates an empty file. That file is moved to the prefixed .sql name,
			// so no extra temp file is left behind. Example: tmpA1B2.tmp in the temp folder
			// becomes $___ELDERIA___tmpA1B2.sql in the same folder.
			string template = Path.GetTempFileName();
			string sqlFileTemp = Path.ChangeExtension(template, ".sql");
			string sqlFile = "$___ELDERIA___" + Path.GetFileName(sqlFileTemp);
			// GetDirectoryName can return null, which is why the empty-string fallback is there
			// before Combine.
			sqlFile = Path.Combine(Path.GetDirectoryName(sqlFileTemp) ?? string.Empty, sqlFile);
			File.Move(template, sqlFile);
			PerformFileDropAction(new []{sqlFile});
		}


		/// <summary>
		/// Opens an instance of the LoadedTypesViewer to show the loaded types to the user.
		/// </summary>
		internal void OpenLoadedTypesViewer()
		{
			using(ExternalTypeViewer etv = new ExternalTypeViewer())
			{
				etv.ShowDialog(_mainWindow);
			}
		}


		/// <summary>
		/// Opens the AboutDialog.
		/// </summary>
		internal void OpenAboutDialog()
		{
			using(About aboutDialog = new About())
			{
				aboutDialog.ShowDialog(_mainWindow);
			}
		}


		/// <summary>
		/// Opens the vendor's website.
		/// </summary>
		internal void PerformVisitEldeRiaCom()
		{
			Process.Start("https://www.vendor.example/");
		}


		/// <summary>
		/// Opens the support forums.
		/// </summary>
		internal void PerformVisitSupportForums()
		{
			Process.Start("https://www.vendor.example/tinyforum/");
		}

		/// <summary>
		/// Performs the online help action: opens a browser and opens the online help url.
		/// </summary>
		internal void PerformVisitOnlineHelp()
		{
			Process.Start("https://www.vendor.example/pages/documentation.aspx");
		}


		/// <summary>
		/// Opens the purchase page.
		/// </summary>
		internal void PerformBuyLicense()
		{
			Process.Start("https://www.vendor.example/pages/buy.aspx");
		}


		/// <summary>
		/// Opens the subscription renewal page.
		/// </summary>
		internal void PerformRenewSubscription()
		{
			Process.Start("https://www.vendor.example/pages/secure/renew.aspx");
		}


		/// <summary>
		/// Performs the open help in browser action: opens a browser and opens the elderia help index file (index.htm) on this computer.
		/// </summary>
		internal void PerformOpenHelpInBrowser()
		{
			Process.Start(Path.Combine(Path.Combine(GetDocumentationRootPathOnDisk(), "Designer"), "index.htm"));
		}


		/// <summary>
		/// Opens the UserPreferences editor with this user's preference data.
		/// </summary>
		internal void OpenPreferencesInEditor()
		{
			using(UserPreferencesEditor preferencesEditor = new UserPreferencesEditor())
			{
				if(preferencesEditor.ShowDialog(_mainWindow) == DialogResult.OK)
				{
					GuiStateSingleton.GetInstance().SavePreferences();
				}
			}
		}


		/// <summary>
		/// Opens the designerEvent plugin binder editor.
		/// </summary>
		internal void OpenBoundDesignerEventsInEditor()
		{
			using(DesignerEventPluginBinder eventBinder = new DesignerEventPluginBinder())
			{
				eventBinder.ShowDialog(_mainWindow);
			}
		}


		/// <summary>
		/// Will close the form tab for the element passed in, if any
		/// </summary>
		/// <param name="element">Element.</param>
		internal void CloseTabForElement(object element)
		{
			// Both the window tab and the state registration are removed. Removing only one would
			// leave a stale entry. A tab whose close is cancelled stays registered.
			Control formTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(element);
			if(formTab!=null)
			{
				CloseMdiTab(formTab);
			}
		}


		/// <summary>
		/// Closes the active tab, if any.
		/// </summary>
		internal void CloseActiveTab()
		{
			Control formTab = _mainWindow.GetActiveMdiTabContents();
			if(formTab!=null)
			{
				CloseMdiTab(formTab);
			}
		}


		/// <summary>
		/// Closes all mdi tabs but the home tab and, if specified, the sync wizard tab. By default all tabs
		/// related to the template editor/system are closed as well. Plugin windows which are to stay open after a project close are kept.
		/// </summary>
		/// <param name="keepTemplateEditorRelatedTabs">if true, all tabs related to the template editor/system are not closed, otherwise they're closed</param>
		/// <param name="keepSyncTab">if true, the Data Synchronization Wizard tab is kept, otherwise it's closed.</param>
		internal void CloseAllTabs(bool keepTemplateEditorRelatedTabs, bool keepSyncTab)
		{
			// Tabs are looked up by fixed key strings registered as their involved object. A null
			// result means that tab isn't open.
			Control homeTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.HomeTabInstanceID);
			List<Control> tabsToKeep = new List<Control>();
			if(homeTab != null)
			{
				tabsToKeep.Add(homeTab);
			}
			Control syncForm = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.SyncTabInstanceID);
			if(syncForm != null & keepSyncTab)
			{
				tabsToKeep.Add(syncForm);
			}
			if(keepTemplateEditorRelatedTabs)
			{
				List<Control> toBeClosedTabs = GuiStateSingleton.GetInstance().GetAllOpenTextEditors().Cast<Control>().ToList();
				Control templateBindingsViewerTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.TemplateBindingsViewerInstanceID);
				if(templateBindingsViewerTab != null)
				{
					toBeClosedTabs.Add(templateBindingsViewerTab);
				}
				Control presetsViewerTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.PresetsViewerInstanceID);
				if(presetsViewerTab != null)
				{
					toBeClosedTabs.Add(presetsViewerTab);
				}
				if(toBeClosedTabs.Count > 0)
				{
					tabsToKeep.AddRange(toBeClosedTabs);
				}
			}
			// Plugin windows that asked to outlive the project are always kept, whatever the flags
			// are.
			tabsToKeep.AddRange(_mainWindow.GetAllActiveMdiTabContents().OfType<IPluginWindow>().Where(f => f.KeepOpenAfterProjectClose).Cast<Control>());		// for plugin windows
			CloseAllTabsExceptTabsSpecified(tabsToKeep);
		}


		/// <summary>
		/// Closes all tabs in the main window except those which are passed in as a list of references.
		/// </summary>
		/// <param name="formsToKeep">The tabs not to close. The list can contain nulls</param>
		internal void CloseAllTabsExceptTabsSpecified(List<Control> formsToKeep)
		{
			// A hash set is used so the lookup for each open tab is constant time. Nulls in the
			// list are harmless because no live child is null.
			HashSet<Control> formsToKeepHashSet = new HashSet<Control>();
			if(formsToKeep!=null)
			{
				formsToKeepHashSet.AddRange(formsToKeep);
			}

			// Each tab is removed from both the main window and the GUI state, keeping the two
			// lists in sync. A tab whose close is cancelled stays in both.
			foreach(Control control in GuiStateSingleton.GetInstance().GetAllAliveMdiChildren().Where(f=>!formsToKeepHashSet.Contains(f)))
			{
				CloseMdiTab(control);
			}
		}


		/// <summary>
		/// Closes the mdi tab with the contents specified and removes its registration from the GUI state, unless its close was cancelled
		/// and it's still open.
		/// </summary>
		/// <param name="tabContents">The contents of the tab to close.</param>
		private void CloseMdiTab(Control tabContents)
		{
			_mainWindow.RemoveMdiTab(tabContents);
			if(!_mainWindow.GetAllActiveMdiTabContents().Contains(tabContents))
			{
				GuiStateSingleton.GetInstance().RemoveTab(tabContents);
			}
		}
		#endregion

		#region Other Methods

		/// <summary>
		/// Runs the passed in pluginToRun using the meta-data in the passed in runnerArguments.
		/// </summary>
		/// <param name="pluginToRun">plugin to run.</param>
		/// <param name="runnerArguments">The runner arguments.</param>
		internal void PerformRunPluginAction(PluginBase pluginToRun, RunPluginEventArgs runnerArguments)
		{
			// The log-line callback is always present. The progress-viewer callbacks are added
			// later only when the plugin asks for a progress viewer.
			Hashtable callBacks = new Hashtable();
			// application gui supplied callBacks is always set, you can remove it from the hashtable.
			callBacks.Add(ProgressCallBack.SubTaskName, new ApplicationOutputLogLineCallBack(_mainWindow.LogLineToApplicationOutputWindow));
			pluginToRun.ConfigurationSettings = CoreStateSingleton.GetInstance().ConfigurationSettingsCopyForPluginRun;
			pluginToRun.Preferences = GuiStateSingleton.GetInstance().PreferencesCopyForPluginRun;
			pluginToRun.FullPathPluginRootFolder = Path.Combine(pluginToRun.ConfigurationSettings.StartupPath, CoreStateSingleton.GetInstance().ConfigurationSettings.PluginsRootFolder); 
			// Handlers are attached for the run only and detached in the finally block, so a
			// plugin instance that is run again doesn't accumulate subscriptions.
			pluginToRun.OpenWindow += plugin_OpenWindow;
			pluginToRun.ShowLogViewer += plugin_ShowLogViewer;
			pluginToRun.ProjectToTarget = GuiStateSingleton.GetInstance().CurrentProject;
			// Reset is optional per run. Without it the plugin keeps state from a previous run.
			if(runnerArguments.ResetBeforeRun)
			{
				pluginToRun.Reset();
			}
			var executedSuccesfully = false;
			try
			{
				// Single and model-loader plugins run without a start-info dialog. All other types
				// need the gatherer dialog confirmed with OK, otherwise nothing runs.
				switch(runnerArguments.Description.TypeOfPlugin)
				{
					case PluginType.DirectRun:
					case PluginType.ModelLoaderPlugin:
						// The flag is set before the run, so the finally block restores the
						// suppressed explorers even if the plugin throws.
						executedSuccesfully = true;
						PerformSilentPluginRunAction(pluginToRun, callBacks, runnerArguments);
						break;
					default:
						using(PluginStartInfoGatherer psig = new PluginStartInfoGatherer(pluginToRun, runnerArguments))
						{
							if(psig.ShowDialog(_mainWindow)==DialogResult.OK)
							{
								executedSuccesfully = true;
								PerformSilentPluginRunAction(pluginToRun, callBacks, runnerArguments);
							}
						}
						break;
				}
			}
			finally
			{
				pluginToRun.OpenWindow -= plugin_OpenWindow;
				pluginToRun.ShowLogViewer -= plugin_ShowLogViewer;
				if(executedSuccesfully)
				{
					// If redraws were suppressed during the run, the explorers are visualized again now.
					if(runnerArguments.Description.SuppressProjectExplorerRedraw)
					{
						_mainWindow.VisualizeProjectData();
					}
					if(runnerArguments.Description.SuppressCatalogExplorerRedraw)
					{
						_mainWindow.VisualizeMetaData();
					}
				}
			}
		}


		/// <summary>
		/// Performs a silent plugin run action. Can't deal with plugins which require input parameters
		/// </summary>
		/// <param name="pluginToRun">plugin to run.</param>
		/// <param name="callBacks">The call backs.</param>
		/// <param name="runnerArguments">The runner arguments.</param>
		/// <remarks>Designer events are not raised in this method.</remarks>
		internal void PerformSilentPluginRunAction(PluginBase pluginToRun, Hashtable callBacks, RunPluginEventArgs runnerArguments)
		{
			// When project explorer redraw is suppressed, the explorer is reset before the run and
			// rebuilt by the caller afterwards. Otherwise DoEvents just flushes pending UI
			// messages.
			if(runnerArguments.Description.SuppressProjectExplorerRedraw)
			{
				_mainWindow.ResetProjectExplorer(true);
			}
			else
			{
				Application.DoEvents();
			}
			if(runnerArguments.Description.SuppressCatalogExplorerRedraw)
			{
				_mainWindow.ResetCatalogExplorer();
			}
			PluginDescription description = pluginToRun.Describe();
			ApplicationOutputLogLineCallBack appOutLog = (ApplicationOutputLogLineCallBack)callBacks[ProgressCallBack.SubTaskName];
			ProgressViewerStarter pvs = new ProgressViewerStarter();
			try
			{
				if(description.ShowProgressViewerDuringExecution)
				{
					// start the progress viewer.
					pvs.Show(_mainWindow);
					callBacks.Add(ProgressCallBack.InitSubtasks, pvs.SubTaskProgressInitHandler);
					callBacks.Add(ProgressCallBack.SubtaskComplete, pvs.SubTaskProgressTaskCompletedHandler);
					callBacks.Add(ProgressCallBack.SubtaskStart, pvs.SubTaskProgressTaskStartHandler);
					callBacks.Add(ProgressCallBack.InitTasks, pvs.TaskProgressInitHandler);
					callBacks.Add(ProgressCallBack.TaskComplete, pvs.TaskProgressTaskCompletedHandler);
					callBacks.Add(ProgressCallBack.TaskStart, pvs.TaskProgressTaskStartHandler);
				}
				pluginToRun.Callbacks = callBacks;
				string backedUpFilename;
				// The backup is only attempted when both the preference and the plugin require it.
				// Because of short-circuit evaluation, the save and backup happen before the log
				// check, so the backup is made even when feedback logging is off.
				if(pluginToRun.Preferences.CreateBackupBeforeRunningPlugin && description.RequiresProjectBackup && 
					PerformSaveProjectAndCreateBackupAction(out backedUpFilename) && description.LogExecutionFeedback)
				{
					appOutLog(string.Format("Backup created of project to file '{0}'", backedUpFilename), "PluginStarter", true, true);
				}
				if(description.LogExecutionFeedback)
				{
					appOutLog(string.Format("Execution of plugin '{0}' started on: {1}.", description, DateTime.Now.ToString("dd-MMM-yyyy hh:mm.ss")), "SilentPluginRun", true, true);
				}
				// An async run only calls BeforeExecute here. Its false result cancels the run
				// through runnerArguments. A sync run executes the plugin inside a command.
				if(runnerArguments.ExecutionType==PluginExecutionType.Async)
				{
					runnerArguments.Cancel = !pluginToRun.BeforeExecute();
				}
				else
				{
					Command<PluginBase>.DoNow(() => pluginToRun.Execute(),
													 null, "Run plugin '{0}'".AsFormatted(description));
				}
			}
			finally
			{
				// The progress viewer is closed and the end is logged even when the plugin throws.
				// Close is called whether or not Show was.
				pvs.Close();
				if(description.LogExecutionFeedback)
				{
					appOutLog(string.Format("Execution of plugin '{0}' ended on: {1}.", description, DateTime.Now.ToString("dd-MMM-yyyy hh:mm.ss")), "SilentPluginRun", true, true);
				}
			}
		}


		/// <summary>
		/// Perform the opening of a project file
		/// </summary>
		internal bool PerformOpenProjectAction()
		{
			return PerformOpenProjectAction(null);
		}


		/// <summary>
		/// Performs the open project action for the project with the filename passed in. If the passed in filename is null or empty,
		/// the open project dialog is displayed.
		/// </summary>
		/// <param name="filenameToOpen">The filename to open.</param>
		/// <returns>true if a new project was opened, false otherwise</returns>
		internal bool PerformOpenProjectAction(string filenameToOpen)
		{
			string toBeOpenedFilename = filenameToOpen;
			
			if(string.IsNullOrEmpty(toBeOpenedFilename))
			{
				using(OpenFileDialog loadProject = CreateOpenProjectFileDialog())
				{
					loadProject.InitialDirectory = GuiStateSingleton.GetInstance().Preferences.PreferredProjectFolder;
					if(loadProject.ShowDialog(_mainWindow)==DialogResult.Cancel)
						return false;
					toBeOpenedFilename = loadProject.FileName;
				}
			}

			// The current project is closed first, and the user may cancel that close. DoEvents
			// lets the UI repaint after the close dialogs before the load begins.
			if(GuiStateSingleton.GetInstance().CurrentProject != null)
			{
				bool result = PerformCloseProjectAction();
				Application.DoEvents();
				if(!result)
					return false;
			}

			bool newProjectCreated = false;
			// A zero-length file at this path counts as a request for a new project. It is routed
			// to the create flow instead of being loaded. Failures while probing the file are
			// swallowed, which leaves newProjectCreated false.
			if(File.Exists(filenameToOpen))
			{
				try
				{
					DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(filenameToOpen));
					FileInfo fileInfo = di.GetFiles(Path.GetFileName(filenameToOpen)).FirstOrDefault();
					if((fileInfo!=null))
					{
						newProjectCreated = fileInfo.Length <= 0;
					}
				}
				catch
				{
				}
			}
			if(newProjectCreated)
			{
				return PerformCreateNewProjectAction(filenameToOpen);
			}

			// Whether the template tab was open is captured before CloseAllTabs(false, false)
			// removes it. After a successful load it is reopened as the template bindings viewer.
			var projectOnTemplateTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.TemplateBindingsViewerInstanceID)!=null;
			CloseAllTabs(false, false);
			bool finished = false;
			string alternateTypeConverterFolder = string.Empty;
			bool projectLoaded = false;
			Project project = null;
			
			while(!finished)
			{
				try
				{
					_mainWindow.Cursor = Cursors.WaitCursor;
					// Load is retried in this loop with the same filename. Only a missing type
					// converter leads to another pass, using the folder the user picks; every
					// other outcome sets finished or returns.
					project = Project.Load(toBeOpenedFilename, alternateTypeConverterFolder);
					// CurrentProject is assigned before the null check, so after a failed load the
					// state holds null rather than the previous project.
					GuiStateSingleton.GetInstance().CurrentProject = project;
					// A null result is treated as a bad or missing file. The name is dropped from
					// the recent list so it isn't offered again, and false is returned.
					if(project==null)
					{
						GeneralGuiUtils.ShowMessage(_mainWindow, "The project '{0}' could not be loaded (Missing file or not an galbera project file?)".AsFormatted(toBeOpenedFilename), "Load error", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						_mainWindow.Cursor = Cursors.Default;
						_mainWindow.RecentProjectsManager.RemoveFileFromMRU(toBeOpenedFilename);
						return projectLoaded;
					}
					// Driver reset is queued on the long-running queue so the UI thread doesn't
					// wait on it.
					ParallelWorkBrokerSingleton.GetInstance().QueueWork(()=>CoreStateSingleton.GetInstance().ResetAllLoadedDriverInstances(), DispatchQueueType.LongRunning);
					PerformInitializeSyncSources();
                    _mainWindow.RecentProjectsManager.AddFileToMRU(toBeOpenedFilename, true);
					_mainWindow.PerformPostProjectOpenActions();

					// new functionality for the new home tab. This is delayed to allow all related actions to complete before notifying it.
					// Otherwise, if a project takes several seconds to open, the Tag=0.0 time will incorrectly be started prior to the file
					// actually being loaded.
					SignalHomeTabOfProjectLoad();

					_mainWindow.Cursor = Cursors.Default;
					finished = true;
					projectLoaded = true;
				}
				catch(TypeConverterMissingException ec)
				{
					_mainWindow.Cursor = Cursors.Default;
					if(GeneralGuiUtils.ShowMessage(_mainWindow, "While loading the project the following type converter related error occured:\n\n{0}".AsFormatted(ec.Message) +
							"\n\nThis is likely due to the project file referring to an additional type converter folder " +
							"which either doesn't exist or doesn't contain a type converter dll with the type converter referenced. As a missing type converter " +
							"results in all fields using the missing type converter having their types reset to string, GalbeRa has aborted the " +
							"project load.\n\nDo you want to specify the additional type converter folder for this project and retry? Click 'Yes' if you do, " +
							"otherwise click 'No' to abort the load action. Be aware that the selected folder will be set as 'AdditionalTypeConverterFolder' in the project properties " +
							"of this project, so you should save the project after it's successfully loaded.", "Reference to missing type converter found",
							MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1)!=DialogResult.Yes)
					{
						finished = true;
					}
					else
					{
						FolderBrowserDialog fbd = new FolderBrowserDialog();
						fbd.Description = "Please specify the additional type converter folder where the type converter '{0}' can be found".AsFormatted(ec.MissingTypeConverterName);
						fbd.RootFolder = Environment.SpecialFolder.MyComputer;
						fbd.ShowNewFolderButton = false;
						if(fbd.ShowDialog(_mainWindow) == DialogResult.Cancel)
						{
							finished = true;
						}
						else
						{
							// The next pass calls Project.Load with this folder. If the converter
							// is still missing, the user is asked again, so the loop ends only on
							// success, a No, a cancel or another error.
							alternateTypeConverterFolder = fbd.SelectedPath;
						}
					}
				}
				catch(Exception ex)	// catch-all is on propose
				{
					finished = true;
					_mainWindow.Cursor = Cursors.Default;
					using(SimpleExceptionViewer sev = new SimpleExceptionViewer(ex, "Error occured during load"))
					{
						sev.ShowDialog(_mainWindow);
					}
				}
			}
			if(projectLoaded)
			{
				FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.ProjectLoaded);
				// The fixups below only run for a project that actually loaded. Old project
				// settings are corrected from the user preferences before hints are raised from
				// the model contents.
				if(project != null)
				{
					// fix settings so they're extracted from the project properties.
					project.Properties.CorrectDeserializedOldProjectSettings(GuiStateSingleton.GetInstance().Preferences);
					if(project.EntityModel.Vertices.Any())
					{
						FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.VerifyCustomProperties, true);
					}
					if(project.DerivedModels.Any())
					{
						FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.DerivedModelCreated, true);
					}
					GuiStateSingleton.GetInstance().ProjectCloner.ProjectWasOpened();
				}

				if(projectOnTemplateTab)
				{
					ShowTemplateBindingsViewer();
				}
			}
			return projectLoaded;
		}


		/// <summary>
		/// Performs the create new project action. This method will open the dialog to gather the new project information, and create the project. 
		/// </summary>
		/// <remarks>If the project subsettings dialog is to be shown, this method will show it.</remarks>
		/// <returns>true if a new project was created and loaded, false otherwise</returns>
		internal bool PerformCreateNewProjectAction()
		{
			return PerformCreateNewProjectAction(string.Empty);
		}


		/// <summary>
		/// Performs the create new project action where the initial filename to use is provided. This method will open the dialog to gather the new project information,
		/// and create the project. 
		/// </summary>
		/// <param name="initialFilename">The initial filename.</param>
		/// <remarks>If the project subsettings dialog is to be shown, this method will show it.</remarks>
		/// <returns>
		/// true if a new project was created and loaded, false otherwise
		/// </returns>
		internal bool PerformCreateNewProjectAction(string initialFilename)
		{
			// A pending project is closed first. If the user cancels that close, no new project is
			// created.
			if(GuiStateSingleton.GetInstance().CurrentProject != null)
			{
				if(!PerformCloseProjectAction())
					return false;
			}
			NewProjectData newProjectData = PerformCreateNewProjectObject(initialFilename, _mainWindow);
			if(newProjectData==null)
			{
				return false;
			}
			// The new project becomes current before the post-new-project actions run, which read
			// it from the GUI state.
			GuiStateSingleton.GetInstance().CurrentProject = newProjectData.CreatedProject;

			// update the actiproconfigs to match the sort order specified by the core
			newProjectData.CreatedProject.ResetSortOrderPerDBTypeListsForLoadedDrivers();
			_mainWindow.PerformPostNewProjectActions();

			FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.ProjectCreated);

			// save the new project first: we don't use SaveAs because that
			// operation changes the value of changed to false which
			// confuses PerformCloseProjectAction() in the below
			if(!string.IsNullOrEmpty(initialFilename))
			{
				// After Save, IsChanged is set back to true so a later close still prompts for the
				// new project.
				newProjectData.CreatedProject.Save();
				newProjectData.CreatedProject.IsChanged = true;
			}

			// if required, jump to the subeditor
			if(newProjectData.VerifyProjectSettings)
			{
				OpenProjectSettingsInEditor();
			}

			HandleInitialProjectTypeSpecification(newProjectData.InitialProjectContentsToAdd);
			return true;
		}


		/// <summary>
		/// This method will open the dialog to gather the new project information,
		/// and create the project. 
		/// </summary>
		/// <param name="initialFilename">The initial filename to start with.</param>
		/// <param name="parent">The parent of the new project settings editor. This one is shown first (this is used to create projects from Visual Studio.NET</param>
		/// <remarks>If the project subsettings dialog is to be shown, this method will create the project but won't show it.</remarks>
		internal NewProjectData PerformCreateNewProjectObject(string initialFilename, Control parent)
		{
			NewProjectData toReturn = new NewProjectData();

			// gather the new project information
			toReturn.InitialProjectContentsToAdd = InitialProjectContentsType.Empty;
			using(NewProjectInfoRetriever npir = new NewProjectInfoRetriever(initialFilename))
			{
				if(npir.ShowDialog(parent)==DialogResult.Cancel)
				{
					return null;
				}
				toReturn.InitialProjectContentsToAdd = npir.InitialProjectContents;
				Project toCreate = new Project();
				toCreate.Properties.ProjectName = npir.ProjectName;
				StringBuilder sb = new StringBuilder(npir.ProjectName);
				// Invalid filename characters in the project name become underscores. Example:
				// "A/B" gives the file "A_B.galberaj". The project name itself keeps the
				// original text.
				foreach(char c in Path.GetInvalidFileNameChars())
				{
					sb.Replace(c, '_');
				}
				StringBuilder projLoc = new StringBuilder(npir.ProjectLocation);
				// The same replacement is applied to the location with invalid path characters.
				foreach(char c in Path.GetInvalidPathChars())
				{
					projLoc.Replace(c, '_');
				}

				// When started from Visual Studio, the given filename is used as-is, without the
				// name and location from the dialog.
				if(CoreStateSingleton.GetInstance().StartedFromVSNet)
				{
					toCreate.Properties.ProjectLocationPathFilename = initialFilename;
				}
				else
				{
					toCreate.Properties.ProjectLocationPathFilename = Path.Combine(projLoc.ToString(), "{0}.galberaj".AsFormatted(sb.ToString()));
				}
				toCreate.Properties.ProjectCreator = npir.ProjectCreator;
				toCreate.SetTargetFramework(npir.SelectedFramework);
				// The new project starts out changed so closing it without saving prompts the
				// user.
				toCreate.IsChanged = true;
				toCreate.Properties.InheritFromPreferences(GuiStateSingleton.GetInstance().Preferences);

				// perform the set actions in the wizard
				CodeGenerationCyclePreferences codeGenPrefsFromWizard = npir.EntityModelCodeGenPreferences;
				if(codeGenPrefsFromWizard!=null)
				{
					toCreate.Properties.RootNameSpace = codeGenPrefsFromWizard.RootNamespace;
				}

				toCreate.Properties.AutomaticallyGenerateSourceCodeOnProjectSave = npir.AutoCodeGenAtProjectSavePreference;

				// Wizard code generation preferences apply only if the project already has entity
				// model tasks and the wizard returned preferences.
				if(toCreate.GetAllCodeGenerationTasksForOutputType(CodeGenerationCycleOutputType.SourceCode).Count > 0 && codeGenPrefsFromWizard!=null)
				{
					toCreate.UpdateCodeGenerationCyclePreferences(CodeGenerationCycleOutputType.SourceCode, codeGenPrefsFromWizard);
				}

				toReturn.VerifyProjectSettings = npir.VerifyProjectSettings;
				toReturn.CreatedProject = toCreate;
			}
			return toReturn;
		}


		/// <summary>
		/// Handles the initial project contents type which is stated by the user to perform additional database actions
		/// </summary>
		/// <param name="initialProjectContentsToAdd">The initial project contents to add.</param>
		internal void HandleInitialProjectTypeSpecification(InitialProjectContentsType initialProjectContentsToAdd)
		{
			// Values not listed here are ignored.
			switch(initialProjectContentsToAdd)
			{
				case InitialProjectContentsType.Empty:
					// do nothing
					break;
				case InitialProjectContentsType.RelationalModelDataFromDatabase:
					PerformAddMetaDataFromDatabaseAction();
					break;
				case InitialProjectContentsType.RelationalModelDataContainerForDatabase:
					PerformAddMetaAndMappingDataStorageForDatabaseAction();
					break;
			}
		}


		/// <summary>
		/// Performs the close project action. Will ask the user what to do if the current open project is changed.
		/// </summary>
		/// <returns>false if the user wants to cancel the new project / close project / exit action, true otherwise</returns>
		internal bool PerformCloseProjectAction()
		{
			return PerformCloseProjectAction(false);
		}
		#endregion
	}
}
