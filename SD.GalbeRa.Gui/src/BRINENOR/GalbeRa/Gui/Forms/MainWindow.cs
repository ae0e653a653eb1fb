using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using BRINENOR.GalbeRa.ApplicationCore;
using BRINENOR.GalbeRa.ApplicationCore.Configuration;
using BRINENOR.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.GalbeRa.Core;
using BRINENOR.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.GalbeRa.DBDriverCore;
using BRINENOR.GalbeRa.Gui.Classes;
using BRINENOR.GalbeRa.Gui.Controls;
using BRINENOR.GalbeRa.VSNetIntegrationSupport;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace BRINENOR.GalbeRa.Gui.Forms
{
	/// <summary>
	/// MainWindow. Holds the main project window
	/// </summary>
	[ComVisible(true)]
	public sealed partial class MainWindow : Form
	{
		#region Class Member Declarations
		/// <summary>
		/// Checked before raising events, since the window can be torn down from outside while work
		/// that reports back is still running.
		/// </summary>
		private bool										_isDisposed;						// Marks this window as disposed, given it can be disposed from DTE due to IDE closure.
		private ProjectExplorer								_projectExplorerControl;			// contained project explorer
		private CatalogExplorer								_catalogExplorerControl;			// contained catalog explorer
		private ApplicationOutput							_applicationOutputControl;			// contained output window
		private ErrorLister									_errorListerControl;				// contained error lister
		private AvailableActionsViewer						_availableActionsViewerControl;		// contained actions suggestion viewer
		private CommandQueueContentsViewer					_commandQueueContentsViewerControl;	// contained command queue content viewer
		/// <summary>
		/// Holds the client size from before maximizing, so a restore goes back to that size rather
		/// than the full screen size the dock manager would otherwise use.
		/// </summary>
		private Size										_savedFormClientSize;				// form size before going maximized, used in restore
		/// <summary>
		/// Rectangle.Empty means no bounds were saved yet.
		/// </summary>
		private Rectangle									_savedGeneratorConfiguratorDesktopBounds;	// desktop space used by GeneratorConfigurator window before it's maximized, used to restore the form to a normal state.
		private readonly MRUList							_recentProjectsManager;				// most recent used projects manager
		/// <summary>
		/// Guards the undo/redo state method against being re-entered from events while the buttons
		/// are already being updated.
		/// </summary>
		private bool										_enableUndoRedoButtonSetStateAction;// true if the redosetbuttonstate method can be called by an event, false otherwise.
		/// <summary>
		/// Many queue actions in quick succession are merged into fewer history view updates
		/// instead of one refresh per action.
		/// </summary>
		private EventThrottler<object, CommandQueueActionPerformedEventArgs>	_commandQueueActionPerformedThrottler;	// throttle for the history synch after command queue action performed
		private bool										_controllerEventsBound;				// used to indicate if controller events are bound or not
		#endregion

		#region Designer Member Declarations
		private IContainer components;
		private UIPanelManager _dockingManager;
		private UIRebar LeftRebar1;
		private UICommandManager _commandManager;
		private UIRebar BottomRebar1;
		private UIRebar RightRebar1;
		private UIRebar TopRebar1;
		private UIPanel _projectExplorerPanel;
		private UIPanelInnerContainer _projectExplorerPanelContainer;
		private UIPanel _applicationOutputPanel;
		private UIPanelInnerContainer _applicationOutputPanelContainer;
		private StatusStrip _mainStatusBar;
		private ToolStripStatusLabel _projectNameSBPanel;
		private ToolStripStatusLabel _projectChangedSBPanel;
		private ToolStripStatusLabel _copyRightSBPanel;
		private ToolStripStatusLabel _resizeHolderSBPanel;
		private UICommandBar _mainMenu;
		private UICommand HelpMenu1;
		private UICommand AboutCmd;
		private UICommand HelpMenu;
		private UICommand AboutCmd1;
		private ImageList _panelIcons;
		private UICommand FileMenu;
		private UICommand FileMenu1;
		private UICommand NewProjectCmd;
		private UICommand WindowMenu1;
		private UICommand WindowMenu;
		private UICommand OpenTabsCommand1;
		private UICommand OpenTabsCommand;
		private UICommand EditMenu1;
		private UICommand EditMenu;
		private UICommand ProjectMenu1;
		private UICommand NewEntityCmd;
		private UICommand ProjectMenu;
		private UICommand NewValueTypeCmd;
		private UICommand ProjectNewMenu1;
		private UICommand ProjectNewMenu;
		private UICommand NewEntityCmd1;
		private UICommand NewValueTypeCmd1;
		private UICommand SetFocusProjectExplorerCmd1;
		private UICommand SetFocusApplicationOutputCmd1;
		private UICommand Separator1;
		private UICommand SetFocusProjectExplorerCmd;
		private UICommand SetFocusApplicationOutputCmd;
		private UICommand UndoCmd1;
		private UICommand RedoCmd1;
		private UICommand UndoCmd;
		private UICommand RedoCmd;
		private UICommandBar _editButtonBar;
		private UICommand UndoCmd2;
		private UICommand RedoCmd2;
		private UIPanel _commandQueueContentsPanel;
		private UIPanelInnerContainer _commandQueueContentsPanelContainer;
		private UICommand NewNormalRelationshipCmd1;
		private UICommand NewNormalRelationshipCmd;
		private UICommand NewManyToManyRelationshipCmd1;
		private UICommand NewManyToManyRelationshipCmd;
		private UICommand Separator2;
		private UICommand PreferencesCmd1;
		private UICommand ProjectPropertiesCmd1;
		private UICommand PreferencesCmd;
		private UICommand ProjectSettingsCmd;
		private UICommand NewProjectCmd2;
		private UICommand OpenProjectCmd;
		private UICommand OpenProjectCmd1;
		private UICommand SaveProjectCmd1;
		private UICommand SaveProjectAsCmd1;
		private UICommand CloseProjectCmd1;
		private UICommand Separator4;
		private UICommand SaveProjectCmd;
		private UICommand SaveProjectAsCmd;
		private UICommand CloseProjectCmd;
		private UICommand RecentProjectsMenu;
		private UICommand RecentProjectsMenu1;
		private UICommand ExitCmd;
		private UICommand ExitCmd1;
		private UICommand Separator5;
		private OpenFileDialog _projectOpenDialog;
		private SaveFileDialog _projectSaveDialog;
		private UICommandBar uiCommandBar1;
		private UICommand NewProjectCmd1;
		private UICommand OpenProjectCmd2;
		private UICommand SaveProjectCmd2;
		private UICommand CloseTabCmd1;
		private UICommand Separator6;
		private UICommand CloseActiveTabCmd;
		private UICommand CloseAllTabsCmd;
		private UICommand CloseAllTabsCmd1;
		private UICommand BindDesignerEventsCmd;
		private UICommand ToolsMenu;
		private UICommand BindDesignerEventsCmd1;
		private UICommand ToolsMenu1;
		private UICommand AddMetaDataFromDatabaseCmd1;
		private UICommand AddMetaDataFromDatabaseCmd;
		private UIPanel _catalogExplorerPanel;
		private UIPanelInnerContainer _catalogExplorerPanelContainer;
		private UIPanel _errorsWarningsPanel;
		private UIPanelInnerContainer _errorWarningsPanelContainer;
		private UICommand VerifyCmd1;
		private UICommand ValidateCmd;
		private UICommand ValidateAndAdjustMetaDataCmd1;
		private UICommand Separator10;
		private UICommand ValidateAndAdjustMetaDataCmd;
		private UICommand Separator7;
		private UICommand ShowTemplateBindingsViewer2;
		private UICommand ShowTemplateBindingsViewer1;
		private UICommand ShowTemplateBindingsViewerCmd;
		private UICommand SwitchTargetFrameworkCmd1;
		private UICommand SwitchTargetFrameworkCmd;
		private UICommand GenerateSourceCodeCmd1;
		private UICommand Separator12;
		private UICommand GenerateSourceCodeCmd;
		private UICommand SaveAllEditedFilesCmd1;
		private UICommand SaveAllEditedFilesCmd;
		private UICommand SaveAllEditedFilesCmd2;
		private ToolStripStatusLabel _textEditorCaretPositionSBPanel;
		private UICommand Separator13;
		private UICommand ViewAvailableExternalTypesCmd;
		private UICommand ElementSearchCmd1;
		private UICommand ElementSearchCmd2;
		private UICommand ElementSearchCmd;
		private UICommand Separator3;
		private UICommand Separator11;
		private UICommand AutoMapUnmappedEntitiesCmd;
		private UICommand AutoMapUnmappedEntityFieldsCmd;
		private UICommand AutoMapUnmappedEntitiesCmd1;
		private UICommand AutoMapUnmappedEntityFieldsCmd1;
		private UICommand NewModelViewCmd1;
		private UICommand NewModelViewCmd;
		private UICommand Separator8;
		private UICommand NewEntityCmd2;
		private UICommand NewValueTypeCmd2;
		private UICommand NewNormalRelationshipCmd2;
		private UICommand NewManyToManyRelationshipCmd2;
		private UICommand NewModelViewCmd2;
		private UICommand Separator14;
		private UICommand ValidateCmd1;
		private UICommand ValidateAndAdjustMetaDataCmd2;
		private UICommand Separator15;
		private UICommand GenerateSourceCodeCmd2;
		private UICommand TEST_OpenQuickModel1;
		private UICommand OpenQuickModelCmd;
		private UICommand OpenQuickModelCmd1;
		private UICommand RefreshCodeGenerationMetaDataCmd;
		private UICommand RefreshCodeGenerationMetaDataCmd1;
		private UICommand Separator17;
		private UICommand RefreshCodeGenerationMetaDataCmd2;
		private UICommand _tabContextMoveToPreviousTabGroupCmd;
		private UICommand _tabContextMoveToNextTabGroupCmd;
		private UICommand _tabContextNewHorizontalTabGroupCmd;
		private UICommand _tabContextNewVerticalTabGroupCmd;
		private UICommand _tabContextCloseCmd;
		private UICommand _tabContextCloseAllButThisCmd;
		private UICommand _tabContextCloseAllCmd;
		private UIContextMenu _tabContextMenu;
		private UICommand TabContextCloseCmd1;
		private UICommand TabContextCloseAllButThisCmd1;
		private UICommand TabContextCloseAllCmd1;
		private UICommand Separator18;
		private UICommand TabContextNewHorizontalTabGroupCmd1;
		private UICommand TabContextNewVerticalTabGroupCmd1;
		private UICommand Separator19;
		private UICommand TabContextMoveToPreviousTabGroupCmd1;
		private UICommand TabContextMoveToNextTabGroupCmd1;
		private UICommand AddMetaDataStorageForDatabaseCmd1;
		private UICommand Separator20;
		private UICommand AddMetaDataStorageForDatabaseCmd;
		private UICommand ExportMetaDataAsCreateScriptCmd1;
		private UICommand ExportMetaDataAsUpdateScriptCmd1;
		private UICommand Separator21;
		private UICommand ExportMetaDataAsCreateScriptCmd;
		private UICommand ExportMetaDataAsUpdateScriptCmd;
		private UICommand SetFocusCatalogExplorerCmd1;
		private UICommand SetFocusErrorListCmd1;
		private UICommand SetFocusCatalogExplorerCmd;
		private UICommand SetFocusErrorListCmd;
		private UICommand BETA_OpenBetaDocumentationCmd1;
		private UICommand Separator23;
		private UICommand HelpVisitEldeRiaComCmd1;
		private UICommand HelpVisitSupportForumsCmd1;
		private UICommand Separator22;
		private UICommand HelpVisitEldeRiaComCmd;
		private UICommand HelpVisitSupportForumsCmd;
		private UICommand OpenHelpInBrowserCmd;
		private UICommand CloseAllButActiveTabCmd1;
		private UICommand CloseAllButActiveTabCmd;
		private UICommand BuyLicenseCmd1;
		private UICommand BuyLicenseCmd;
		private UICommand HelpVisitOnlineHelpCmd1;
		private UICommand HelpVisitOnlineHelpCmd;
		private UICommand ImportCmd1;
		private UICommand Separator24;
		private UICommand ImportCmd;
		private UICommand ViewAvailableExternalTypesCmd1;
		private UICommand ShowHomeTabCmd2;
		private UICommand ShowHomeTabCmd1;
		private UICommand ShowHomeTabCmd;
		private UICommand OpenBulkElementSettingManipulatorCmd1;
		private UICommand OpenBulkElementSettingManipulatorCmd;
		private UICommand OpenBulkElementSettingManipulatorCmd2;
		private UICommand OpenBulkElementSettingManipulatorCmd3;
		private UIPanel _availableActionsViewerPanel;
		private UIPanelInnerContainer AvailableActionsViewerPanelContainer;
		private UICommand SetFocusActionSuggestionsCmd;
		private UICommand SetFocusActionSuggestionsCmd1;
		private UICommand OpenTestRunnerPluginCmd1;
		private UICommand OpenTestRunnerPluginCmd;
		private UICommand OpenGeneralEntityEditorCmd1;
		private UICommand OpenGeneralEntityEditorCmd;
		private UICommand OpenGeneralEntityEditorCmd2;
		private UICommand Separator9;
		private UICommand OpenGeneralTypedViewEditorCmd1;
		private UICommand OpenGeneralTypedViewEditorCmd;
		private UICommand Separator16;
		private UICommand OpenGeneralValueTypeEditorCmd2;
		private UICommand OpenGeneralTypedViewEditorCmd2;
		private UICommand OpenGeneralTypedListEditorCmd2;
		private UICommand OpenGeneralSPCallEditorCmd2;
		private UICommand OpenGeneralTvfCallEditorCmd2;
		private UICommand OpenGeneralValueTypeEditorCmd1;
		private UICommand OpenGeneralTypedListEditorCmd1;
		private UICommand OpenGeneralSPCallEditorCmd1;
		private UICommand OpenGeneralTvfCallEditorCmd1;
		private UICommand OpenGeneralValueTypeEditorCmd;
		private UICommand OpenGeneralTypedListEditorCmd;
		private UICommand OpenGeneralSPCallEditorCmd;
		private UICommand OpenGeneralTvfCallEditorCmd;
		#endregion

		#region Events
		/// <summary>
		/// Raised when the undo and redo buttons have been synchronized with the commandqueueproxy object.
		/// </summary>
		public event EventHandler UndoRedoButtonStatesSet;

		/// <summary>
		/// Event raised when VS.NET projects are created.
		/// </summary>
		public event EventHandler<VsNetProjectsEventArgs> VSNetProjectsCreated;
		#endregion


		/// <summary>
		/// Constructor
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();
			// Starts enabled so events can drive the undo/redo button state; the field exists so
			// that reaction can be switched off while the buttons are being set in code.
			_enableUndoRedoButtonSetStateAction = true;
			// Controller events are not bound during construction, so the flag starts false and is
			// set once binding happens.
			_controllerEventsBound = false;
			StartPosition = FormStartPosition.CenterScreen;

			// @@HACK in code used in DH, required to 'fool' the dock manager it's not in fact maximized. If it's in fact maximized,
			// the mainform size is set to the full screen size, which isn't what we want.
			_savedFormClientSize = this.ClientSize;
			// An empty rectangle marks that no generator configurator bounds have been saved yet,
			// so there is nothing to restore.
			_savedGeneratorConfiguratorDesktopBounds = Rectangle.Empty;

			// Create the most recently used projects object, it manages the links of most recently opened projects (in main menu).
			_recentProjectsManager = new MRUList(_commandManager.Commands["RecentProjectsMenu"]);

			// Load the preferences.
			LoadPreferences();

			// Refresh the code generation meta-data
			CoreStateSingleton.GetInstance().RefreshCodeGenerationMetaData(GuiStateSingleton.GetInstance().Preferences, null);

			// Load additional Xsd schemas.
			CoreStateSingleton.GetInstance().LoadXsdSchemas(GuiStateSingleton.GetInstance().Preferences);
			
			// set title bar name
			SetupWindowTitle();
			
			// setup all GUI elements for the main window
			SetupMainGui();
		}
		

		#region Window & Controls helper public methods
		/// <summary>
		/// The entity tree (in the catalog explorer) will be rebuilt and re-initialized
		/// </summary>
		internal void VisualizeMetaData()
		{
			_catalogExplorerControl.VisualizeMetaData();
		}


		/// <summary>
		/// The entire element tree (project explorer tree) is rebuilt and re-initialized. Invoke this method when the complete data of a project
		/// has changed, not just a lookup of a couple of elements, as the rebuild of the element trees causes the user to lose position in the
		/// trees.
		/// </summary>
		internal void VisualizeProjectData()
		{
			// Passing false to VisualizeProject rebuilds the whole tree; use
			// ReflectChangesPendingOnMetaData or a lookup for smaller updates to keep the user's
			// place.
			_projectExplorerControl.VisualizeProject(false);
		}


		/// <summary>
		/// Reflects the changes that are pending on the in-memory meta-data graph in the project explorer.
		/// </summary>
		internal void ReflectChangesPendingOnMetaData()
		{
			_projectExplorerControl.ReflectChangesPendingOnMetaData();		
		}


		/// <summary>
		/// Shows all the errors/warnings in the catalogs remaining in the application output window
		/// </summary>
		/// <param name="catalogs">Catalogs for which the errors/warnings are to be shown</param>
		internal void ShowErrorsInApplicationOutputWindow(List<DBCatalog> catalogs)
		{
			// Errors are written per catalog first and then per schema within it, so a catalog's
			// own errors come before those of its schemas. An empty list writes nothing.
			foreach(DBCatalog currentCatalog in catalogs)
			{
				foreach(ErrorLogEntry currentError in currentCatalog.ErrorLog)
				{
					// Every entry is logged as a non-verbose line with a newline, so it shows even
					// when verbose output is off.
					_applicationOutputControl.LogLine(currentError.ErrorDescription, "Relational model data retrieval", false, true);
				}
				// now the schema's
				foreach(DBSchema currentSchema in currentCatalog.Schemas)
				{
					foreach(ErrorLogEntry currentError in currentSchema.ErrorLog)
					{
						_applicationOutputControl.LogLine(currentError.ErrorDescription, "Relational model data retrieval", false, true);
					}
				}
			}
		}
		

		/// <summary>
		/// Lookup the object passed in in the project explorer tree
		/// </summary>
		/// <param name="toLookup">Object to lookup in the project explorer</param>
		internal void LookupInProjectExplorer(object toLookup)
		{
			// Lookups can arrive before the explorer control is created or after it is gone; such
			// calls are ignored rather than throwing.
			if(_projectExplorerControl == null)
			{
				return;
			}
			_projectExplorerControl.LookupElement(toLookup);

			// activate the project explorer
			if(!CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				_projectExplorerPanel.Activate();
			}
		}
		

		/// <summary>
		/// Lookup the object passed in in the catalog explorer tree
		/// </summary>
		/// <param name="toLookup">Object to lookup in the catalog explorer</param>
		internal void LookupInCatalogExplorer(object toLookup)
		{
			// Same guard as the project explorer lookup: a missing catalog explorer turns the
			// lookup into a no-op.
			if(_catalogExplorerControl == null)
			{
				return;
			}
			_catalogExplorerControl.LookupElement(toLookup);

			// activate the catalog explorer
			if(!CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				_catalogExplorerPanel.Activate();
			}
		}


		/// <summary>
		/// Logs a line of text to the application output window
		/// </summary>
		/// <param name="lineToLog">Actual line of text</param>
		/// <param name="source">Source writing the log statement</param>
		/// <param name="isVerboseMessage">true if the message is a verbose message, which is only shown when the verbose output window mode is enabled</param>
		/// <param name="args">Used when the text contains format specifiers.</param>
		/// <param name="appendNewLine">flag to indicate if a newline has to be appended to the string given</param>
		internal void LogLineToApplicationOutputWindow(string lineToLog, string source, bool isVerboseMessage, bool appendNewLine, params object[] args)
		{
			// Any args are passed through for format specifiers in lineToLog; with no args the
			// line is passed as given.
			_applicationOutputControl.LogLine(lineToLog, source, isVerboseMessage, appendNewLine, args);
		}


		/// <summary>
		/// Sets the tooltip text of the tab for which the form given is being displayed. If the form isn't being displayed in a tab, nothing is done.
		/// </summary>
		/// <param name="formOnTab">Form the tooltip belongs to</param>
		/// <param name="textForToolTip">Tooltiptext for the form's tab</param>
		internal void SetTabToolTip(Form formOnTab, string textForToolTip)
		{
			UIMdiChildTab tab = _dockingManager.FindMdiTab(formOnTab);
			// The form may be a floating or docked window rather than an MDI tab; then there is no
			// tab to hold a tooltip and nothing changes.
			if(tab == null)
			{
				return;
			}
			tab.ToolTipText = textForToolTip;
		}
		

		/// <summary>
		/// Raises the VSNetProjectsCreated event
		/// </summary>
		/// <param name="vsNetProjectsCreated">The projects created.</param>
		internal void RaiseVsNetProjectsCreated(List<string> vsNetProjectsCreated)
		{
			// Once disposed, for instance after the hosting IDE shut down, no subscriber is
			// notified of created projects and the call does nothing.
			if(_isDisposed)
			{
				return;
			}
			// The handler is copied to a local before raising so the check and the invocation see
			// the same delegate, even if a subscriber detaches on another thread in between.
			EventHandler<VsNetProjectsEventArgs> eventHandler = VSNetProjectsCreated;
			eventHandler.RaiseEvent(this, new VsNetProjectsEventArgs(vsNetProjectsCreated));
		}
		#endregion
	}
}
