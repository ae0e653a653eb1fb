using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// The state of the gui for one context: the loaded project with its controller, the preferences, the gui controller, the open tabs
	/// and the persisted dialog sizes. Obtain the current instance through GuiStateSingleton.GetInstance().
	/// </summary>
	internal class GuiState
	{
		#region Class Member Declarations
		private Project _currentProject;
		private readonly Dictionary<object, Control> _tabControlPerInvolvedObject;
		private readonly HashSet<Control> _floatingTabControls;
		private readonly Dictionary<SizePersistableUIDialogType, Size> _dialogSizes;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal GuiState()
		{
			_tabControlPerInvolvedObject = new Dictionary<object, Control>();
			_floatingTabControls = new HashSet<Control>();
			_dialogSizes = new Dictionary<SizePersistableUIDialogType, Size>();
			this.TmpPluginIdsToBindPerEvent = new MultiValueDictionary<DesignerEvent, Pair<Guid, bool>>();
			this.ProjectCloner = new ProjectCloner();
			this.Preferences = new UserConfiguration();
		}


		#region Project
		/// <summary>
		/// Closes the current project: the controller is released and no project is current afterwards.
		/// </summary>
		internal void CloseProject()
		{
			this.CurrentProject = null;
		}
		#endregion


		#region Gui controller
		/// <summary>
		/// Creates the gui controller for the main window specified.
		/// </summary>
		/// <param name="mainWindow">The main window.</param>
		internal void CreateGuiController(MainWindow mainWindow)
		{
			this.GuiController = new GuiController(mainWindow);
		}
		#endregion


		#region State files and preferences
		/// <summary>
		/// Initializes the filenames of the files in which the gui state, the panel state and the preferences are stored. These are stored in
		/// the GalbeRa folder of the user's application data folder. Previous versions store their files (with a different version number
		/// in the name) in the same folder.
		/// </summary>
		internal void InitStateFilenames()
		{
			string stateFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalbeRa");
			if(!Directory.Exists(stateFolder))
			{
				Directory.CreateDirectory(stateFolder);
			}
			this.GuiStateFilename = Path.Combine(stateFolder, ApplicationConstants.GuiStateFilename);
			this.PanelStateFilename = Path.Combine(stateFolder, ApplicationConstants.PanelStateFilename);
			this.PreferencesFilename = Path.Combine(stateFolder, ApplicationConstants.PreferencesFilename);
		}


		/// <summary>
		/// Saves the preferences to the preferences file.
		/// </summary>
		internal void SavePreferences()
		{
			var writer = new XmlTextWriter(this.PreferencesFilename, Encoding.UTF8) { Formatting = Formatting.Indented };
			var serializer = new ProjectSerializer(writer);
			writer.WriteStartDocument();
			this.Preferences.SerializeToWriter(serializer);
			writer.WriteEndDocument();
			serializer.Close();
		}


		/// <summary>
		/// Binds the plugins read from the gui state file (in TmpPluginIdsToBindPerEvent) to their designer events, now that the plugins
		/// have been loaded. Plugins which are no longer present are skipped.
		/// </summary>
		internal void PostProcessPluginLoadAndBind()
		{
			foreach(var pluginIdsPerEvent in this.TmpPluginIdsToBindPerEvent)
			{
				foreach(var pluginIdEnabledPair in pluginIdsPerEvent.Value)
				{
					PluginBase plugin = CoreStateSingleton.GetInstance().LoadedPluginStore.GetPluginByPluginID(pluginIdEnabledPair.Value1);
					if(plugin == null)
					{
						continue;
					}
					DesignerEventController.DesignerEventPluginBindings.Add(new DesignerEventPluginBinding(pluginIdsPerEvent.Key, plugin, pluginIdEnabledPair.Value2));
				}
			}
			this.TmpPluginIdsToBindPerEvent.Clear();
		}


		/// <summary>
		/// Gets all external types available in the system: those of the loaded plugins, drivers, importers, type converters and validators.
		/// </summary>
		internal List<ExternalTypeDescriptor> GetExternalTypesAvailableInSystem()
		{
			return CoreStateSingleton.GetInstance().GetExternalTypesAvailableInSystem();
		}


		/// <summary>
		/// Gets the database driver configurations. If filterOnMetaDataSupport is true, only the configurations of the drivers which are 
		/// loaded, and can therefore retrieve meta-data, are returned.
		/// </summary>
		/// <param name="filterOnMetaDataSupport">if set to true, only the configurations of loaded drivers are returned.</param>
		internal List<DatabaseDriverConfiguration> GetDriverConfigurationsWithMetaDataFilter(bool filterOnMetaDataSupport)
		{
			var driverStore = CoreStateSingleton.GetInstance().LoadedDriverStore;
			return driverStore.DatabaseDriverDefinitions.Values
							  .Where(c => !filterOnMetaDataSupport || driverStore.ContainsKey(c.DriverID))
							  .ToList();
		}
		#endregion


		#region Dialog sizes
		/// <summary>
		/// Sets the size of the dialog specified to the size stored for its type, if any.
		/// </summary>
		/// <param name="dialog">The dialog.</param>
		/// <param name="dialogType">Type of the dialog.</param>
		internal void SetDialogSizeToSavedSize(Form dialog, SizePersistableUIDialogType dialogType)
		{
			Size savedSize;
			if(_dialogSizes.TryGetValue(dialogType, out savedSize))
			{
				dialog.Size = savedSize;
			}
		}


		/// <summary>
		/// Stores the size for the dialog type specified, which is persisted in the gui state file.
		/// </summary>
		/// <param name="dialogType">Type of the dialog.</param>
		/// <param name="sizeToStore">The size to store.</param>
		internal void StoreDialogSizeForDialogType(SizePersistableUIDialogType dialogType, Size sizeToStore)
		{
			_dialogSizes[dialogType] = sizeToStore;
		}


		/// <summary>
		/// Writes the stored dialog sizes as DialogSize elements to the writer specified, inside the DialogSizes element.
		/// </summary>
		/// <param name="writer">The writer.</param>
		internal void SaveDialogSizesToGuiStateFile(XmlTextWriter writer)
		{
			foreach(var sizePerDialogType in _dialogSizes)
			{
				writer.WriteStartElement("DialogSize");
				writer.WriteAttributeString("DialogType", ((int)sizePerDialogType.Key).ToString());
				writer.WriteAttributeString("Width", sizePerDialogType.Value.Width.ToString());
				writer.WriteAttributeString("Height", sizePerDialogType.Value.Height.ToString());
				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Reads the DialogSize elements inside the DialogSizes element the reader is positioned on. The reader is left on the end element 
		/// of DialogSizes (or on the element itself if it's empty).
		/// </summary>
		/// <param name="reader">The reader.</param>
		internal void LoadDialogSizesFromGuiStateFile(XmlTextReader reader)
		{
			if(reader.IsEmptyElement)
			{
				return;
			}
			while(reader.Read())
			{
				if((reader.LocalName == "DialogSizes") && (reader.NodeType == XmlNodeType.EndElement))
				{
					break;
				}
				if((reader.LocalName != "DialogSize") || (reader.NodeType != XmlNodeType.Element))
				{
					continue;
				}
				var dialogType = (SizePersistableUIDialogType)XmlConvert.ToInt32(reader.GetAttribute("DialogType"));
				_dialogSizes[dialogType] = new Size(XmlConvert.ToInt32(reader.GetAttribute("Width")), XmlConvert.ToInt32(reader.GetAttribute("Height")));
			}
		}
		#endregion


		#region Tabs
		/// <summary>
		/// Gets the tab control registered for the involved object (the key the tab was opened with), or null if there's no such tab.
		/// </summary>
		/// <param name="involvedObject">The involved object.</param>
		internal Control GetTabControlForInvolvedObject(object involvedObject)
		{
			if(involvedObject == null)
			{
				return null;
			}
			Control toReturn;
			return _tabControlPerInvolvedObject.TryGetValue(involvedObject, out toReturn) ? toReturn : null;
		}


		/// <summary>
		/// Registers the tab control for the involved object (the key the tab was opened with).
		/// </summary>
		/// <param name="involvedObject">The involved object.</param>
		/// <param name="tabControl">The tab control.</param>
		internal void AddTabControlForInvolvedObject(object involvedObject, Control tabControl)
		{
			_tabControlPerInvolvedObject[involvedObject] = tabControl;
		}


		/// <summary>
		/// Registers the tab control registered under oldKey under newKey instead, e.g. after a file was saved under another name.
		/// </summary>
		/// <param name="oldKey">The old key.</param>
		/// <param name="newKey">The new key.</param>
		internal void ChangeKeyForTabControl(object oldKey, object newKey)
		{
			Control tabControl = GetTabControlForInvolvedObject(oldKey);
			if(tabControl == null)
			{
				return;
			}
			_tabControlPerInvolvedObject.Remove(oldKey);
			_tabControlPerInvolvedObject[newKey] = tabControl;
		}


		/// <summary>
		/// Removes the registration of the tab control specified.
		/// </summary>
		/// <param name="tabControl">The tab control.</param>
		internal void RemoveTab(Control tabControl)
		{
			foreach(var key in _tabControlPerInvolvedObject.Where(kvp => kvp.Value == tabControl).Select(kvp => kvp.Key).ToList())
			{
				_tabControlPerInvolvedObject.Remove(key);
			}
			_floatingTabControls.Remove(tabControl);
		}


		/// <summary>
		/// Gets all open text editor tabs.
		/// </summary>
		internal List<TextEditor> GetAllOpenTextEditors()
		{
			return _tabControlPerInvolvedObject.Values.OfType<TextEditor>().Distinct().ToList();
		}


		/// <summary>
		/// Gets all registered tab controls which haven't been disposed.
		/// </summary>
		internal List<Control> GetAllAliveMdiChildren()
		{
			return _tabControlPerInvolvedObject.Values.Where(c => !c.IsDisposed).Distinct().ToList();
		}


		/// <summary>
		/// Closes all open tabs.
		/// </summary>
		internal void CloseAllOpenTabs()
		{
			if(this.GuiController == null)
			{
				return;
			}
			this.GuiController.CloseAllTabsExceptTabsSpecified(null);
		}


		/// <summary>
		/// Registers the tab control specified as floating.
		/// </summary>
		/// <param name="tabControl">The tab control.</param>
		internal void RegisterFormBeginFloating(Control tabControl)
		{
			_floatingTabControls.Add(tabControl);
		}


		/// <summary>
		/// Registers the tab control specified as docked again.
		/// </summary>
		/// <param name="tabControl">The tab control.</param>
		internal void RegisterFormEndFloating(Control tabControl)
		{
			_floatingTabControls.Remove(tabControl);
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the current project. Setting a project creates the project controller for it and binds the real time controller to it; 
		/// the controller of the previous project, if any, is released.
		/// </summary>
		internal Project CurrentProject
		{
			get { return _currentProject; }
			set
			{
				if(this.ProjectController != null)
				{
					CoreStateSingleton.GetInstance().RealTimeController.UnbindProjectController();
					this.ProjectController.Reset();
					this.ProjectController = null;
				}
				_currentProject = value;
				if(value != null)
				{
					this.ProjectController = new ProjectController(value, this.Preferences);
					CoreStateSingleton.GetInstance().RealTimeController.BindProjectController(this.ProjectController);
				}
			}
		}

		/// <summary>
		/// Gets the controller of the current project, or null if no project is loaded.
		/// </summary>
		internal ProjectController ProjectController { get; private set; }

		/// <summary>
		/// Gets the gui controller, or null if it hasn't been created yet.
		/// </summary>
		internal GuiController GuiController { get; private set; }

		/// <summary>
		/// Gets or sets the preferences of the user.
		/// </summary>
		internal UserConfiguration Preferences { get; set; }

		/// <summary>
		/// Gets a copy of the preferences, to pass to a plugin.
		/// </summary>
		internal UserConfiguration PreferencesCopyForPluginRun
		{
			get { return this.Preferences.Clone(); }
		}

		/// <summary>
		/// Gets the project cloner.
		/// </summary>
		internal ProjectCloner ProjectCloner { get; }

		/// <summary>
		/// Gets the plugin ids (with their enabled flag) per designer event read from the gui state file, which are bound to the events
		/// in PostProcessPluginLoadAndBind.
		/// </summary>
		internal MultiValueDictionary<DesignerEvent, Pair<Guid, bool>> TmpPluginIdsToBindPerEvent { get; }

		/// <summary>
		/// Gets the filename of the gui state file.
		/// </summary>
		internal string GuiStateFilename { get; private set; }

		/// <summary>
		/// Gets the filename of the panel state file.
		/// </summary>
		internal string PanelStateFilename { get; private set; }

		/// <summary>
		/// Gets the filename of the preferences file.
		/// </summary>
		internal string PreferencesFilename { get; private set; }
		#endregion
	}
}
