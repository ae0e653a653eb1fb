using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.Products;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Parallelization;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Forms;

namespace SD.GalbeRa.Gui {
	/// <summary>
	/// Main startup class for the application GalbeRa
	/// </summary>
	public static class Program {
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main(string[] args) {
			// if the first parameter is set, it's the name of the file to load on start
			var fileToLoad = string.Empty;
			// Only a non-blank first argument is taken as the file to open; a blank or
			// whitespace-only argument starts with the start dialog instead.
			if(args.Length>0 && !string.IsNullOrEmpty(args[0]) && args[0].Length>0 && args[0].Trim().Length>0) {
				fileToLoad = args[0];
			}
			// This must run before any window is created, otherwise WinForms throws
			// InvalidOperationException.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.Automatic, true);
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			BRINENOR.Tools.Algorithmia.Commands.CommandQueueManager.ThrowExceptionOnDoDuringUndo = false;
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
            Application.DoEvents();
			// The ui thread's synchronization context, which DoEvents doesn't install on every runtime, is installed before the splash and the
			// start dialog make their windows on their own threads, so what is posted to it (a BackgroundWorker's completion) reaches this thread.
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			// Initialization gets the license and error reporters. If it fails, nothing further
			// starts and Main returns, ending the process.
			CoreStateSingleton.GetInstance().Initialize(Application.StartupPath, _messageReporterFunc, _errorReporterFunc, _noLicenseFoundReporterFunc);
			if(CoreStateSingleton.GetInstance().IsInitialized) {
				// The splash must exist before DoApplicationStart, which updates its description
				// at each stage.
				Splasher.Show();
                DoApplicationStart(string.Empty, fileToLoad, false);
 			}
		}


		/// <summary>
		/// Activates the application from the visual studio plugin. It initializes the state 
		/// of the library so it can be used to initialize the gui.
		/// </summary>
		/// <param name="applicationPath">The application path.</param>
		/// <returns>controller for the visual studio integration</returns>
		public static VisualStudioIntegrationController StartFromVSNet(string applicationPath) 
        {
            // Each hosted instance gets its own context id. The singleton states are switched to
            // it here, and the same id goes to the controller so that instance can be addressed
            // later.
            var contextIDForThisInstance = Guid.NewGuid();
			GuiController.SwitchSingletonStatesToContext(contextIDForThisInstance);
			BRINENOR.Tools.Algorithmia.Commands.CommandQueueManager.ThrowExceptionOnDoDuringUndo = false;
            MainWindow mainWindow = null;
            CoreStateSingleton.GetInstance().Initialize(applicationPath, _messageReporterFunc, _errorReporterFunc, _noLicenseFoundReporterFunc);
			if(CoreStateSingleton.GetInstance().IsInitialized) {
                mainWindow = DoApplicationStart(applicationPath, string.Empty, true);
			}
			ActiproLicenseProvider.AddHintAssemblyName(typeof(Program).Assembly.FullName);
			return new VisualStudioIntegrationController(mainWindow, contextIDForThisInstance);
		}

		
        /// <summary>
		/// Activates the application from unit tests. It initializes the state 
		/// of the library so it can be used to initialize the gui.
		/// </summary>
		/// <param name="applicationPath">The application path.</param>
		/// <returns>controller for the visual studio integration</returns>
        public static VisualStudioIntegrationController StartFromTests(string applicationPath)
        {
            // Tests get no message boxes and skip language support in
            // ExternalResourcesInitializer.
            GeneralGuiUtils.DisplayMessagesAsMessageBox = false;
            _languageSupportNeeded = false;
            return StartFromVSNet(applicationPath);
        }
        

        /// <summary>
        /// Does the application start.
        /// </summary>
        /// <param name="appStartPath">The app start path.</param>
        /// <param name="fileToLoad">The file to load on the initial window, if any. Can be empty</param>
        /// <param name="startedFromVSNET">if set to <c>true</c> [started from VSNET].</param>
        private static MainWindow DoApplicationStart(string appStartPath, string fileToLoad, bool startedFromVSNET)
        {
            // This captures the calling thread's synchronization context, so this method must be
            // called on the UI thread.
            PostSynchronizationContext();
            CoreStateSingleton.GetInstance().StartedFromVSNet = startedFromVSNET;
            CoreStateSingleton.GetInstance().PreferencesRetrievalFunc = () => GuiStateSingleton.GetInstance().Preferences;
            CoreStateSingleton.GetInstance().CurrentProjectRetrievalFunc = () => GuiStateSingleton.GetInstance().CurrentProject;
            SkinManager.EnableFormSkins();
            LookAndFeelHelper.ForceDefaultLookAndFeelChanged();

            Splasher.SetDescription("Loading configuration settings...");
            // Location is empty when the assembly was loaded from bytes. The configuration is then
            // read for the executable name under appStartPath.
            var allPath = Assembly.GetExecutingAssembly().Location;
            if(string.IsNullOrEmpty(allPath))
            {
                allPath = Path.Combine(appStartPath, "GalbeRa.exe");
            }
            var conf = ConfigurationManager.OpenExeConfiguration(allPath);
            // When hosted, the application path is passed explicitly.
            CoreStateSingleton.GetInstance().ConfigurationSettings = startedFromVSNET 
                                                                        ? new ApplicationConfiguration(conf, appStartPath)
                                                                        : new ApplicationConfiguration(conf);
            GuiStateSingleton.GetInstance().InitStateFilenames();

            Splasher.SetDescription("Loading preferences...");
            GeneralGuiUtils.LoadPreferences();
            GeneralGuiUtils.InitializeRealTimeController();

            Splasher.SetDescription("Loading system data...");
            // we've to make sure that the metadata for connection / project data interop is obtained
            var gettingCoreObjectsTasks = CoreStateSingleton.GetInstance().LoadObjectsAndConfigData(false);
            // This runs in parallel with the rest of startup. It is waited on before the start
            // dialog, or at the latest before the main window is initialized.
            var gettingCodeGenData = ParallelWorkBrokerSingleton.GetInstance().QueueWork(() =>
            {
                CoreStateSingleton.GetInstance().RefreshCodeGenerationMetaData(GuiStateSingleton.GetInstance().Preferences, null);
            }, DispatchQueueType.CodeGenerationQueue);

            var uiState = new LoggedUIState();
            uiState.Load();
            UserLookAndFeel.Default.SetSkinStyle(uiState.SkinName, uiState.SkinPaletteName);
            Splasher.SetDescription("Starting system...");

            //load intellisense initialization data
            GuiStateSingleton.GetIntellisenseSupport().LoadLanguageFilenames(conf);
            // async startup validation if cel languages are present
            ParallelWorkBrokerSingleton.GetInstance().QueueWork((Action)(() => { ExternalResourcesInitializer.InitializeCoreState(_languageSupportNeeded); }), DispatchQueueType.ExternalDataLoadQueue);
            MainWindow mainWindow;
            try
            {
                mainWindow = new MainWindow(uiState);
                if(!string.IsNullOrWhiteSpace(fileToLoad))
                {
                    // This is reached only without the start dialog, so the dialog's choice cannot
                    // overwrite it.
                    mainWindow.StartInfoForInitialContents = new StartInfo(fileToLoad);
                }
                GuiStateSingleton.GetInstance().CreateGuiController(mainWindow);
            }
            catch(Exception ex)
            {
                if (startedFromVSNET)
                {
                    // rethrow to signal to VS the addin has a problem
                    throw;
                }
                else
                {
                    // display in this app, not fatal.
                    Application_ThreadException(null, new ThreadExceptionEventArgs(ex));
                    // Standalone startup ends here without running any form.
                    return null;
                }
            }

            // The start dialog appears only for a standalone start without a file argument. It runs on its own thread and calls the
            // GuiController (new project, renew), so it's shown once that exists.
            var showStartDialog = (!startedFromVSNET) && string.IsNullOrWhiteSpace(fileToLoad);
            if(showStartDialog)
            {
                // wait for gettingCodeGenData to be finished, as we'll otherwise show the start dialog too early.
                ApplicationUtils.WaitTasksAndReportExceptions(gettingCodeGenData);
                StartDialogController.Show(uiState);
            }

            // make sure tasks are finished now.
            if(gettingCoreObjectsTasks != null)
            {
                // The task list can be null. All loading must finish before the main window is
                // initialized or shown.
                ApplicationUtils.WaitTasksAndReportExceptions(gettingCoreObjectsTasks.ToArray());
            }
            ApplicationUtils.WaitTasksAndReportExceptions(gettingCodeGenData);

            if(startedFromVSNET)
            {
                // done
                mainWindow.InitMainWindow();
            }
            else
            {
                // Initialize the app as a standalone app
                var appForm = new StandAloneMainForm();
                appForm.SetWindowContent(mainWindow);
                if(showStartDialog)
                {
                    // This blocks until the start dialog ends. A null start info ends startup
                    // without running the main form.
                    StartDialogController.WaitTillEnd();
                    var startInfo = StartDialogController.GetStartInfo();
                    if(startInfo == null)
                    {
                        return mainWindow;
                    }
                    // Only a chosen project or work file becomes initial content. Any other choice
                    // opens an empty main window.
                    switch(startInfo.TypeOfInfo)
                    {
                        case StartInfo.InfoType.Filename:
                        case StartInfo.InfoType.NewProject:
                            mainWindow.StartInfoForInitialContents = startInfo;
                            break;
                        default:
                            // no file opened
                            break;
                    }
                }
                // This blocks until the standalone form closes.
                Application.Run(appForm);
            }
            return mainWindow;
        }


		/// <summary>
		/// Posts the synchronization ui context to the messagemanager, which is used to delegate the user of the threads to the right thread, 
		/// for message dispatching. This method is called at the right moment: when the main thread has been created.
		/// </summary>
		private static void PostSynchronizationContext() {
			var context = SynchronizationContext.Current;
			MessageManagerSingleton.GetInstance().Context = context;
			CoreStateSingleton.GetInstance().RealTimeController.Context = context;
		}


		/// <summary>
		/// Handles the ThreadException event of the Application control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Threading.ThreadExceptionEventArgs"/> instance containing the event data.</param>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Splash and start dialog are closed first so the exception viewer is not left behind
            // them.
            Splasher.Close();
            StartDialogController.Close();
            SimpleExceptionViewer.Show(GetParentWindow(), e.Exception, "Thread: An Unhandled exception occurred.", true);
        }


		/// <summary>
		/// Handles the UnhandledException event of the CurrentDomain control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.UnhandledExceptionEventArgs"/> instance containing the event data.</param>
		private static void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
		{
            Splasher.Close();
            StartDialogController.Close();
            SimpleExceptionViewer.Show(GetParentWindow(), (Exception)e.ExceptionObject, "Domain: An unhandled exception occurred.", true);
        }

        private static IWin32Window GetParentWindow()
        {
            IWin32Window toReturn = null;
            var guiState = GuiStateSingleton.GetInstance();
            if(guiState != null)
            {
                // Before CreateGuiController has run there is no controller, and the viewer is
                // shown without an owner.
                toReturn = guiState.GuiController?.ActiveMainWindow;
            }
            return toReturn;
        }


		/// <summary>
		/// These reporters are passed to Initialize by both entry points.
		/// </summary>
		internal static Action<string, string> _messageReporterFunc = (m, c) => LicenseMessageViewer.Show(m, c);
		internal static Action<string, string> _errorReporterFunc = (m, c) => MessageBox.Show(null, m, c, MessageBoxButtons.OK, MessageBoxIcon.Error);
        internal static Action<string, string> _noLicenseFoundReporterFunc = (m, c) => LicenseMessageViewer.ShowTrial(m, c);
        /// <summary>
        /// Only StartFromTests clears this.
        /// </summary>
        private static bool _languageSupportNeeded = true;
    }
}
