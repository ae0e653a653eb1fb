using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;
using DevExpress.Data.Access;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.Utils.ViewInfo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.Styling;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.VSNetIntegrationSupport;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using Process = System.Diagnostics.Process;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Main window for LLBL Gen Pro. One of the main classes, this class represents the main window and is responsible for constructing
	/// the GUI.
	/// </summary>
	[ComVisible(true)]		// needs to be ComVisible so it can be manipulated via COM Interop
	public sealed partial class MainWindow : XtraUserControl, IDesignerMainWindow
	{
		#region Class Member Declarations
		private LoggedUIState _loggedUIState;		// state of the u.i. when the previous designer was closed
		private ProjectExplorer _projectExplorerControl;
		private CatalogExplorer _catalogExplorerControl;
		private ApplicationOutput _applicationOutputControl;
		private ErrorLister _errorListerControl;
		private FeatureHintLister _featureHintListerControl;
		private CommandQueueContentsViewer _commandQueueContentsViewerControl;
		private WindowStateData _savedWindowStateData;			// used to save and restore window state for full screen toggling.
		private readonly MRUList _recentProjectsManager;		// Mru list manager instance for recent projects MenuItem		
		private bool _enableUndoRedoButtonSetStateAction;		// if false, Undo/Redo button state will not be changed
		private bool _controllerEventsBound;					// if true, the event binder has already connected the event handlers
		private EventThrottler<object, CommandQueueActionPerformedEventArgs> _commandQueueActionPerformedThrottler;
		private StandAloneMainForm _containingForm;
		private EventThrottler<object, EventArgs> _correctableMessagesChangedChangedThrottler;
		#endregion

		#region Designer Member Declarations
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.OpenFileDialog _projectOpenDialog;
		private System.Windows.Forms.SaveFileDialog _projectSaveDialog;
		private DevExpress.XtraBars.Docking.DockPanel _catalogExplorerPanel;
		private DevExpress.XtraBars.Docking.ControlContainer dockPanel2_Container;
		private DevExpress.XtraBars.Docking.DockPanel _projectExplorerPanel;
		private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
		private DevExpress.XtraBars.Docking2010.DocumentManager _documentManager;
		private DevExpress.XtraBars.Docking.DockManager _dockingManager;
		private DevExpress.XtraBars.Docking.DockPanel panelContainer1;
		private DevExpress.XtraBars.Docking.DockPanel _featureHintsViewerPanel;
		private DevExpress.XtraBars.Docking.ControlContainer controlContainer1;
		private DevExpress.XtraBars.Docking.DockPanel _errorsWarningsPanel;
		private DevExpress.XtraBars.Docking.ControlContainer controlContainer2;
		private DevExpress.XtraBars.Docking.DockPanel _applicationOutputPanel;
		private DevExpress.XtraBars.Docking.ControlContainer controlContainer3;
		private DevExpress.XtraBars.Docking.DockPanel _commandQueueContentsPanel;
		private DevExpress.XtraBars.Docking.ControlContainer controlContainer4;
		private DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView _tabbedView;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarManager _barManager;
		private DevExpress.XtraBars.Bar _mainMenuBar;
		private DevExpress.XtraBars.Bar _statusBar;
		private DevExpress.XtraBars.BarStaticItem _projectNameBarItem;
		private DevExpress.XtraBars.BarStaticItem _textEditorCaretPositionBarItem;
		private DevExpress.XtraBars.BarStaticItem _projectChangedBarItem;
		private DevExpress.XtraBars.BarStaticItem _copyRightBarItem;
		private DevExpress.XtraBars.BarSubItem _fileMenu;
		private DevExpress.XtraBars.BarButtonItem _newProjectMenuItem;
		private DevExpress.XtraBars.BarButtonItem _openProjectMenuItem;
		private DevExpress.XtraBars.BarButtonItem _saveProjectMenuItem;
		private DevExpress.XtraBars.BarButtonItem _saveAsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _saveAllMenuItem;
		private DevExpress.XtraBars.BarButtonItem _closeProjectMenuItem;
		private DevExpress.XtraBars.BarButtonItem _importMenuItem;
		private DevExpress.XtraBars.BarButtonItem _preferencesMenuItem;
		private DevExpress.XtraBars.BarSubItem _recentProjectsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _exitMenuItem;
		private DevExpress.XtraBars.BarSubItem _editMenu;
		private DevExpress.XtraBars.BarButtonItem _undoMenuItem;
		private DevExpress.XtraBars.BarButtonItem _redoMenuItem;
		private DevExpress.XtraBars.BarSubItem _projectMenu;
		private DevExpress.XtraBars.BarSubItem _projectNewMenu;
		private DevExpress.XtraBars.BarButtonItem _newEntityMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newValueTypeMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newNormalRelationshipMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newIndirectRelationshipMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newModelViewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _quickModelEditorMenuItem;
		private DevExpress.XtraBars.BarButtonItem _elementSearchMenuItem;
		private DevExpress.XtraBars.BarButtonItem _bulkOutputSettingValuesManipulatorMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generalEntityEditorMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generalValueTypeEditorMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generalTypedListEditorMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generalTypedViewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generalSPCallEditorMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generalTVFCallEditorMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addRelationalModelDataFromDBMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addRelationalModelDataStorageForDBMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generateCreateDDLSQLMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generateUpdateDDLSQLMenuItem;
		private DevExpress.XtraBars.BarButtonItem _validateMenuItem;
		private DevExpress.XtraBars.BarButtonItem _syncRelationalModelDataMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generateSourceCodeMenuItem;
		private DevExpress.XtraBars.BarButtonItem _settingsMenuItem;
		private DevExpress.XtraBars.BarSubItem _toolsMenu;
		private DevExpress.XtraBars.BarSubItem _windowMenu;
		private DevExpress.XtraBars.BarSubItem _helpMenu;
		private DevExpress.XtraBars.BarButtonItem _showHomeTabMenuItem;
		private DevExpress.XtraBars.BarSubItem _availableSkinsMenuItem;
		private DevExpress.XtraBars.BarSubItem _openWindowsMenu;
		private DevExpress.XtraBars.BarMdiChildrenListItem _openWindowsMenuItem;
		private DevExpress.XtraBars.Bar _mainToolBar;
		private DevExpress.Utils.ToolTipController _toolTipController;
		private DevExpress.XtraBars.BarButtonItem _viewLoadedExternalTypesMenuItem;
		private DevExpress.XtraBars.BarButtonItem _bindDesignerEventsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _refreshCodeGenerationMetaDataMenuItem;
		private DevExpress.XtraBars.BarButtonItem _openHelpInBrowserMenuItem;
		private DevExpress.XtraBars.BarButtonItem _visitOnlineDocumentationMenuItem;
		private DevExpress.XtraBars.BarButtonItem _visitEldeRiaComMenuItem;
		private DevExpress.XtraBars.BarButtonItem _visitSupportForumsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _aboutMenuItem;
		private DevExpress.XtraBars.BarButtonItem _showTemplateBindingsViewerMenuItem;
		private DevExpress.XtraBars.BarButtonItem _openTestRunnerPluginMenuItem;
		private DevExpress.XtraBars.BarButtonItem _buyLicenseMenuItem;
		private DevExpress.XtraBars.BarButtonItem _showPresetsViewerMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newDerivedModelMenuItem;
		private DevExpress.XtraBars.BarButtonItem _generalDerivedElementEditorMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newTypedListMenuItem;
		private DevExpress.XtraBars.BarButtonItem _closeActiveTabMenuItem;
		private DevExpress.XtraBars.Bar _errorsWarningsInfoMessagesBar;
		private DevExpress.XtraBars.BarButtonItem _numberOfErrorsButton;
		private DevExpress.XtraBars.BarButtonItem _numberOfWarningsButton;
		private DevExpress.XtraBars.BarButtonItem _numberOfInfoMessagesButton;
		private DevExpress.XtraBars.BarEditItem _progressBarEditItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar _statusBarProgressBarControl;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem _autoCodeGenConfigStateButton;
		private DevExpress.XtraBars.BarButtonItem _configureCodeGenerationTasksMenuItem;
		private DevExpress.XtraBars.SkinDropDownButtonItem skinDropDownButtonItem1;
		private DevExpress.XtraBars.SkinBarSubItem skinBarSubItem1;
		private DevExpress.XtraBars.SkinPaletteDropDownButtonItem skinPaletteDropDownButtonItem1;
		private DevExpress.XtraBars.SkinDropDownButtonItem skinDropDownButtonItem2;
		private DevExpress.XtraBars.SkinPaletteDropDownButtonItem skinPaletteDropDownButtonItem2;
		private DevExpress.XtraBars.SkinBarSubItem skinBarSubItem2;
		private DevExpress.XtraBars.BarButtonItem _openSqlEditorExecutorMenuItem;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraBars.BarButtonItem _manageProjectClonesMenuItem;
		#endregion

		#region Events
		/// <summary>
		/// Event which is signaled when the ui state of the undo and redo button is set. 
		/// </summary>
		public event EventHandler UndoRedoButtonStatesSet;
		/// <summary>
		/// Event which is signaled when this designer has created the projects for the client.
		/// </summary>
		public event EventHandler<VsNetProjectsEventArgs> VSNetProjectsCreated;
		/// <summary>
		/// Event which is signaled when a mdi child has been activated in the tabbed interface manager.
		/// </summary>
		public event EventHandler MdiChildActivated;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="loggedUIState">loggedUIState to use for this user control</param>
		public MainWindow(LoggedUIState loggedUIState)
		{
			// The idle dispatcher's event handler is hooked before any control is built, so idle
			// work queued during InitializeComponent or the controllers' startup has a handler to
			// run on. PerformCloseActions unhooks it again, only once a close is certain.
			ApplicationIdleDispatcherSingleton.InitEventHandler();
			
			this.InitializeComponent();
			_loggedUIState = loggedUIState;

			_copyRightBarItem.Caption = $" {"\u00A9"}2002-{System.DateTime.Now.Year} Example Vendor bv. https://www.vendor.example";

			_savedWindowStateData = new WindowStateData();
			_enableUndoRedoButtonSetStateAction = true;
			_controllerEventsBound = false;

			// For Managing the RecentItems List
			_recentProjectsManager = new MRUList(_recentProjectsMenuItem);	

			// set main controller
			_barManager.Controller = BarAndDockingController.Default;			
			// Brings the error, warning and info counters in the status bar to their starting
			// state before any project is loaded or any message is reported.
			ResetErrorWarningInfoMessageCounters();
		}


		/// <summary>
		/// Initializes the main window. The second part of the constructor logic. Has to be called right AFTER all controllers RaiseStartupState() methods have been
		/// called. 
		/// </summary>
		internal void InitMainWindow()
		{
			// resolve various texts and other elements we have to build ourself
			this.SetupWindowTitle();
			// Runs only after SetupWindowTitle. The controllers must already have raised their
			// startup state, because the main GUI setup reads the state they publish.
			this.SetupMainGui();
		}
		
		
		/// <summary>
		/// Sets the containing form.
		/// </summary>
		/// <param name="containingForm">The containing form.</param>
		internal void SetContainingForm(StandAloneMainForm containingForm)
		{
			_containingForm = containingForm;
		}


		/// <summary>
		/// Called when the form has been closed, to perform close logic
		/// </summary>
		/// <param name="e">EventArgs with cancelEventArgs Exception to check if the closure needs to be cancelled.</param>
		internal void PerformCloseActions(CancelEventArgs e)
		{
			// The open tabs get the first chance to veto the close. If any of them sets Cancel,
			// the project close, the confirmation dialog and the shutdown are all skipped.
			NotifyContainedMdiTabsOnClosing(e);
			if(!e.Cancel)
			{
				// only display a message if we're not running in vs.net 
				bool startedFromVsNet = CoreStateSingleton.GetInstance().StartedFromVSNet;
				// make sure the designer is properly closed as well
				if(GuiStateSingleton.GetInstance().CurrentProject != null)
				{
					// A false result means the user cancelled the project close, for example from
					// a save prompt. The whole window close is then cancelled, so the GUI is not
					// shut down while a project is still loaded.
					if(!GuiStateSingleton.GetInstance().GuiController.PerformCloseProjectAction(startedFromVsNet))
					{
						e.Cancel = true;
						return;
					}
				}
				// Ask for confirmation only when the preference asks for it and the designer runs
				// stand-alone. When hosted in Visual Studio, the host decides whether the window
				// closes. The dialog is shown only if the first two conditions hold, because &&
				// short-circuits.
				if (GuiStateSingleton.GetInstance().Preferences.ConfirmDesignerClose && !startedFromVsNet &&
					GeneralGuiUtils.ShowMessage(this, "Do you really want to close GalbeRa?", "Please confirm closure of GUI", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
				{
					e.Cancel = true;
					return;
				}
				// The GUI is shut down before the idle handler is removed, so idle work queued
				// during shutdown can still be handled. Once a close is certain, neither step is
				// skipped.
				this.ShutdownMainGui();
				ApplicationIdleDispatcherSingleton.DeinitEventHandler();
			}
		}		
		
		
		#region Exposed methods, visualizing project data, metadata  and activation of mditabs

		/// <summary>
		/// Visualizes meta data by selecting the Catalog Explorer
		/// </summary>
		internal void VisualizeMetaData()
		{
			_catalogExplorerControl.VisualizeMetaData();
		}


		/// <summary>
		/// Visualizes the project data.
		/// </summary>
		internal void VisualizeProjectData()
		{
			_projectExplorerControl.VisualizeProject(false);
		}
		
		
		/// <summary>
		/// Adds a new MDI tab, which is actually a dockpane,  to the main UI. 
		/// </summary>
		/// <param name="toShowAsTab">to show as tab. Could be e.g. a form, or a usercontrol, practically everything, as long as it's a control.</param>
		/// <returns>The BaseDocument the tab was added as</returns>
		internal BaseDocument AddMdiTab(Control toShowAsTab)
		{
			// The tabbed view keys its documents by the control itself. Adding the same control
			// again is resolved by the view, and lookups later use that control as the key.
			var toReturn = _tabbedView.AddDocument(toShowAsTab);
			// if the control has an icon, set it
			if(toShowAsTab is IIconProvider iconProvider)
			{
				toReturn.Image = iconProvider.Icon;
			}

			// A newly added tab is always brought to the front.
			ActivateMdiTab(toShowAsTab);
			return toReturn;
		}


		/// <summary>
		/// Gets the mdi tab document, which is the dockpane the tab contents resides in. 
		/// </summary>
		/// <param name="objectOnTab">Object on tab, as added tab of MDI tab, which is the 'key' into the internal dictionary.</param>
		/// <returns>the requested dockpane or null if the specified object was not added to any MDI tab.</returns>
		internal BaseDocument GetMdiTabForKey(Control objectOnTab)
		{
			// Only docked documents are searched. A control on a floating document gives null
			// here, even though RemoveMdiTab and GetAllActiveMdiTabContents do look at floating
			// documents.
			return _tabbedView.Documents.TryGetValue(objectOnTab, out var toReturn) ? toReturn : null;
		}


		/// <summary>
		/// Activates a given Mdi tab. 
		/// </summary>
		internal void ActivateMdiTab(Control tabContentsToActivate)
		{
			_tabbedView.ActivateDocument(tabContentsToActivate);
		}
		
		
		/// <summary>
		/// Closes a given Mdi tab. Can be used to close form windows as well.
		/// </summary>
		/// <param name="tabContents">The tab contents of the tab to close.</param>
		internal void RemoveMdiTab(Control tabContents)
		{
			// The control may be in a docked document or a floating one, so both collections are
			// searched. A control found in neither is ignored, so closing an already closed tab
			// does nothing.
			if(!_tabbedView.Documents.TryGetValue(tabContents, out var document) &&
				!_tabbedView.FloatDocuments.TryGetValue(tabContents, out document))
			{
				return;
			}

			// Closing goes through the view's controller rather than removing the document
			// directly, so the normal close path of the document manager runs.
			_tabbedView.Controller.Close(document);
		}


		/// <summary>
		/// Gets the active Mdi tab content object.
		/// </summary>
		internal Control GetActiveMdiTabContents()
		{
			// With no document, docked or floating, the result is null instead of whatever
			// ActiveDocument still points at.
			return (_tabbedView.Documents.Any() || _tabbedView.FloatDocuments.Any()) ? _tabbedView.ActiveDocument?.Control : null;
		}
		
		
		/// <summary>
		/// Gets the control GUI for all active tabs, both the floating tabs and the normal ones.
		/// </summary>
		internal List<Control> GetAllActiveMdiTabContents()
		{
			// Union also removes duplicates, so a control is listed only once even if it shows up
			// in both collections.
			return _tabbedView.Documents.Select(d => d.Control).Union(_tabbedView.FloatDocuments.Select(d => d.Control)).ToList();
		}
		
		#endregion

		/// <summary>
		/// Copies the retrieval error log of every catalog, and of every schema within it, to the
		/// output window. Catalog-level entries come before the schema entries of that catalog. An
		/// empty list logs nothing.
		/// </summary>
		internal void ShowErrorsInApplicationOutputWindow(List<DBCatalog> catalogs)
		{
			foreach(var catalog in catalogs)
			{
				foreach(var entry in catalog.ErrorLog)
				{
					_applicationOutputControl.LogLine(entry.ErrorDescription, "Relational model data retrieval", false, true);
				}
				foreach(var schema in catalog.Schemas)
				{
					foreach(var entry in schema.ErrorLog)
					{
						_applicationOutputControl.LogLine(entry.ErrorDescription, "Relational model data retrieval", false, true);
					}
				}
			}
		}
		

		#region Methods for exposing project explorer lookup functionality
		/// <summary>
		/// Does nothing before the project explorer has been created. The panel is only brought
		/// forward in stand-alone mode, because under Visual Studio the panel hosting is not
		/// controlled by this window.
		/// </summary>
		internal void LookupInProjectExplorer(object toLookup)
		{
			if(_projectExplorerControl == null)
			{
				return;
			}
			// The Dummy node type and the null argument pass no node-type filter or extra context,
			// so the lookup goes by the element alone.
			_projectExplorerControl.LookupElement(toLookup, true, null, ProjectExplorerNodeType.Dummy);

			if(!CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				_projectExplorerPanel.Show();
			}
		}
		#endregion


		/// <summary>
		/// Does nothing before the project explorer control exists. Unlike the lookup methods, it
		/// does not bring the panel forward.
		/// </summary>
		public void PerformHighlightProjectExplorerElements(List<object> elementsToHighlight)
		{
			if(_projectExplorerControl == null)
			{
				return;
			}
			_projectExplorerControl.PerformHighlightNodesOfElements(elementsToHighlight);
		}


		/// <summary>
		/// Does nothing before the catalog explorer control exists. The panel is not shown.
		/// </summary>
		public void PerformHighlightCatalogExplorerElements(List<IProjectElementMapTargetElement> targetsToHighlight)
		{
			if(_catalogExplorerControl == null)
			{
				return;
			}
			_catalogExplorerControl.PerformHighlightNodesOfElements(targetsToHighlight);
		}


		#region Methods for exposing catalog explorer lookup functionality
		/// <summary>
		/// Same pattern as LookupInProjectExplorer. The catalog explorer panel is shown only when
		/// the designer runs stand-alone.
		/// </summary>
		internal void LookupInCatalogExplorer(object toLookup)
		{
			if(_catalogExplorerControl == null)
			{
				return;
			}
			_catalogExplorerControl.LookupElement(toLookup);

			if(!CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				_catalogExplorerPanel.Show();
			}
		}
		#endregion
		

		internal void LogLineToApplicationOutputWindow(string lineToLog, string source, bool isVerboseMessage, bool appendNewLine, params object[] args)
		{
			_applicationOutputControl.LogLine(lineToLog, source, isVerboseMessage, appendNewLine, args);
		}


		/// <summary>
		/// Sets the tool tip for the tab of the specified control. 
		/// </summary>
		/// <param name="controlOnTab">Object on tab, as the 'key' for the dockpane</param>
		/// <param name="textForToolTip">Textual content for the ToolTip.</param>
		internal void SetTabToolTip(Control controlOnTab, string textForToolTip)
		{
			// Controls that have no document, or whose document is not a tabbed Document, are
			// skipped without an error.
			if(_documentManager.GetDocument(controlOnTab) is not Document toSet)
			{
				return;
			}

			toSet.Tooltip = textForToolTip;
		}


		/// <summary>
		/// Performs the post auto code generation work, e.g. raising the vsNetProjectsCreated event, hiding the progress bar.
		/// </summary>
		/// <param name="vsNetProjectsCreated">The vs net projects created.</param>
		internal void PerformPostAutoCodeGenerationWork(List<string> vsNetProjectsCreated)
		{
			// The event is raised first and the progress bar is hidden after.
			// RaiseVsNetProjectsCreated switches to the UI thread itself, while this method must
			// already run on that thread to touch the bar item.
			RaiseVsNetProjectsCreated(vsNetProjectsCreated);
			_progressBarEditItem.Visibility = BarItemVisibility.Never;
		}
		
		
		/// <summary>
		/// Raises the vs net projects created.
		/// </summary>
		/// <param name="vsNetProjectsCreated">The vs net projects created.</param>
		internal void RaiseVsNetProjectsCreated(List<string> vsNetProjectsCreated)
		{
			// Code generation can finish on a worker thread, so the call is marshalled to the UI
			// thread. Subscribers always receive the event there.
			if(this.InvokeRequired)
			{
				this.Invoke((MethodInvoker)(()=>{this.RaiseVsNetProjectsCreated(vsNetProjectsCreated);}));
				return;
			}
			if(this.IsDisposed)
			{
				// happens when form has been closed in the meantime
				// we already have processed the code generations. raising this event isn't
				// of interest anymore.
				return;
			}

			// RaiseEvent is the extension from the BCL extensions library used to raise an event
			// without first checking it for null.
			VSNetProjectsCreated.RaiseEvent(this, new VsNetProjectsEventArgs(vsNetProjectsCreated));
		}


		#region Private methods


		/// <summary>
		/// Manages the main menu and tool strip. 
		/// </summary>
		private void ManageMainMenu()
		{
			// Hide Menu and ToolStrip as we don't need it in VS Integration mode and redundant to VS Menus
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				// In Visual Studio mode all four bars are hidden for good, while the menu item
				// states below are still updated. Commands can then still be routed through the
				// same items.
				_mainMenuBar.Visible = false;
				_statusBar.Visible = false;
				_mainToolBar.Visible = false;
				_errorsWarningsInfoMessagesBar.Visible = false;
			}

			// enable or disable menu items depending on whether or not a project is loaded
			bool projectLoaded = (GuiStateSingleton.GetInstance().CurrentProject != null);
			_closeProjectMenuItem.Enabled = projectLoaded;
			_saveProjectMenuItem.Enabled  = projectLoaded;
			_saveAsMenuItem.Enabled		  = projectLoaded;
			// The recent projects menu decides for itself whether it is enabled, based on its own
			// list, not on projectLoaded.
			_recentProjectsManager.EnableDisableRecentProjectsMenuCommand();
			// Only one project can be open at a time, so New Project is available only while none
			// is loaded.
			_newProjectMenuItem.Enabled	= !projectLoaded;

			// enable or disable project menu and submenu items depending on whether or not a project is loaded
			_projectMenu.Enabled = projectLoaded;
			_elementSearchMenuItem.Enabled = projectLoaded;
			_newEntityMenuItem.Enabled = projectLoaded;
			_newTypedListMenuItem.Enabled = projectLoaded;
			_newIndirectRelationshipMenuItem.Enabled = projectLoaded;
			_newModelViewMenuItem.Enabled = projectLoaded;
			_newNormalRelationshipMenuItem.Enabled = projectLoaded;
			_newValueTypeMenuItem.Enabled = projectLoaded;
			_newDerivedModelMenuItem.Enabled = projectLoaded;

			// project tasks
			_validateMenuItem.Enabled= projectLoaded;
			_syncRelationalModelDataMenuItem.Enabled = projectLoaded;
			_generateSourceCodeMenuItem.Enabled = projectLoaded;
			
			// project tools
			_quickModelEditorMenuItem.Enabled = projectLoaded;
			_openSqlEditorExecutorMenuItem.Enabled = projectLoaded;
			
			// license tools
			if(!CoreStateSingleton.GetInstance().IsTrialLicense())
			{
				// Only hidden, never shown again here. Once the license is not a trial, the item
				// stays hidden for the lifetime of the window.
				_buyLicenseMenuItem.Visibility = BarItemVisibility.Never;
			}

			// Import needs a loaded project, stand-alone mode and at least one loaded importer.
			// With an empty importer store the item stays disabled.
			_importMenuItem.Enabled = projectLoaded && !CoreStateSingleton.GetInstance().StartedFromVSNet && CoreStateSingleton.GetInstance().LoadedImporterStore.Any();
			_bulkOutputSettingValuesManipulatorMenuItem.Enabled = projectLoaded;
			_generalEntityEditorMenuItem.Enabled = projectLoaded;
			_generalValueTypeEditorMenuItem.Enabled = projectLoaded;
			_generalTypedViewMenuItem.Enabled = projectLoaded;
			_generalTypedListEditorMenuItem.Enabled = projectLoaded;
			_generalSPCallEditorMenuItem.Enabled = projectLoaded;
			_generalTVFCallEditorMenuItem.Enabled = projectLoaded;
			_generalDerivedElementEditorMenuItem.Enabled = projectLoaded;

			// The test runner menu item is hidden when the plugin with this ID is not loaded.
			// HandleOpenTestRunnerPlugin looks up the same ID, so the two must stay equal.
			if(CoreStateSingleton.GetInstance().LoadedPluginStore.GetPluginByPluginID(new Guid("{3A1E4186-E713-4826-AA31-3A6F27595FC9}")) == null)
			{
				_openTestRunnerPluginMenuItem.Visibility = BarItemVisibility.Never;
			}
		}
		
		
		/// <summary>
		/// Handles the ErrorMessagesListChanged event of the MessageManager singleton. Will update the error / warning / info button captions
		/// </summary>
		private void HandleErrorMessagesListChanged()
		{
			// All correctable messages are recounted on every change, so the captions always match
			// the full list and not just the latest change.
			var groupedByMessageType = MessageManagerSingleton.GetInstance().CorrectableMessages.GroupBy(m => m.TypeOfMessage).ToList();
			int errorMessages = 0;
			int warningMessages = 0;
			int infoMessages = 0;
			foreach(var group in groupedByMessageType)
			{
				switch(group.Key)
				{
					case MessageType.ErrorMessage:
						errorMessages += group.Count();
						break;
					case MessageType.WarningMessage:
						warningMessages += group.Count();
						break;
					// Unknown messages are counted as info messages. Any other type is not counted
					// in any button.
					case MessageType.InformationMessage:
					case MessageType.Unknown:
						infoMessages += group.Count();
						break;
					default:
						break;
				}
			}

			// With no messages, all three captions become "0".
			_numberOfErrorsButton.Caption = errorMessages.ToString();
			_numberOfWarningsButton.Caption = warningMessages.ToString();
			_numberOfInfoMessagesButton.Caption = infoMessages.ToString();
		}
		

		/// <summary>
		/// Selects the first message of type in error warning list.
		/// </summary>
		/// <param name="typeOfMessage">The type of message.</param>
		private void SelectFirstMessageOfTypeInErrorWarningList(MessageType typeOfMessage)
		{
			// DoEvents lets the newly shown panel lay out and create its control before the lister
			// is asked to select. Without it, the selection could be made on a control that has
			// not yet been laid out.
			_errorsWarningsPanel.Show();
			System.Windows.Forms.Application.DoEvents();
			_errorListerControl.SelectFirstMessageOfType(typeOfMessage);
		}
		
		
		/// <summary>
		/// Handles the open test runner plugin, which is called after the user has executed the command to open the runner, which happens typically after having selected some elements and validation has finished.
		/// </summary>
		private void HandleOpenTestRunnerPlugin()
		{
			var plugin = CoreStateSingleton.GetInstance().LoadedPluginStore.GetPluginByPluginID(new Guid("{3A1E4186-E713-4826-AA31-3A6F27595FC9}"));
			// Does nothing when the plugin is not loaded. This matches the menu item being hidden
			// in that case by ManageMainMenu.
			if(plugin == null)
			{
				return;
			}
			// ResetBeforeRun is false, so the plugin is run without being reset first, and it gets
			// empty arguments rather than a selection.
			GuiStateSingleton.GetInstance().GuiController.PerformRunPluginAction(plugin, new RunPluginEventArgs(null, RunPluginEventArgumentType.Undefined, plugin.Describe()) { ResetBeforeRun = false });
		}
		
		
		/// <summary>
		/// Handles the configure code generation tasks menu item, which is typically executed when the user clicks the button in the status bar.
		/// </summary>
		private void HandleConfigureCodeGenerationTasksMenuItem()
		{
			// The action is dispatched right away, so the auto code generation button can reflect
			// the new configuration as soon as the call returns.
			GuiStateSingleton.GetInstance().GuiController.PerformEditCodeGenerationTasksAction();
			// show button state, which will be updated because the command is dispatched directly.
			this.ShowAutoCodeGenButtonState();
		}
		#endregion
	}
}
