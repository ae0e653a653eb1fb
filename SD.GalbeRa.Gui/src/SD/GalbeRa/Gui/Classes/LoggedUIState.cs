using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.ApplicationCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Data holder for data read from the uistate.xml file
	/// </summary>
	public class LoggedUIState
	{
		/// <summary>
		/// CTor
		/// </summary>
		public LoggedUIState()
		{
			RecentProjectFiles = new List<string>();
			IsLoaded = false;
			SavedWindowStateData = new WindowStateData();
			// Default skin, kept when the file has no SkinName element or isn't read at all.
			SkinName = "Visual Studio 2013 Light";
		}


		/// <summary>
		/// Loads the data from file. 
		/// </summary>
		public void Load()
		{
			// see if the file exists. If not exit. 
			string				guiStateFilename = GuiStateSingleton.GetInstance().GuiStateFilename;
			if(!File.Exists(guiStateFilename))
			{
				// file doesn't exist, exit
				// check if perhaps the file was created by a higher (!) or lower version by checking
				// if there's a file with a version. 
				string guiStatePath = Path.GetDirectoryName(guiStateFilename);
				// GetDirectoryName gives null or empty for a root path, and Directory.GetFiles
				// would throw on that, so there is nothing to search.
				if(string.IsNullOrWhiteSpace(guiStatePath))
				{
					return;
				}

				// Sorts the matching names in descending order and takes the first, so the name
				// that sorts last wins. It is "most recent" only as far as the file names sort
				// that way.
				string mostRecentPreviousGuiStateFilename = Directory.GetFiles(guiStatePath, ApplicationConstants.GuiStatePreviousVersionFilePattern)
																	 .OrderByDescending(f => f)
																	 .FirstOrDefault();
				// if mostRecentPreviousGuiStateFilename is not null we'll get the filename, we copy that file over the (non-existing) guiStateFilename.
				if(null == mostRecentPreviousGuiStateFilename)
				{
					return;
				}
				try
				{
					// The copy becomes the current state file, so later runs read it directly. If
					// the copy fails, defaults stay and IsLoaded stays false.
					File.Copy(mostRecentPreviousGuiStateFilename, guiStateFilename);
				}
				catch
				{
					return;
				}
			}

			// create an xml reader for the uistate file. 
			XmlTextReader  uiStateReader;
			try
			{
				uiStateReader = new XmlTextReader(guiStateFilename);
				// No resolver, so a DTD or external entity named in the file is never fetched.
				uiStateReader.XmlResolver = null;
				uiStateReader.WhitespaceHandling = WhitespaceHandling.None;
				// Throws if the root element isn't guiState, leaving every value at its default.
				// Afterwards the reader sits on the first child element.
				uiStateReader.ReadStartElement("guiState");
			}
			catch
			{
				return;
			}

			bool readToEnd = false;
			// Each pass acts on the node the reader is on, and the Read at the bottom advances it.
			// Names not listed in the switch are skipped.
			while(!readToEnd)
			{
				switch(uiStateReader.Name)
				{
					case "DialogSizes":
						GuiStateSingleton.GetInstance().LoadDialogSizesFromGuiStateFile(uiStateReader);
						break;
					case "WindowSizeState":
						string width = uiStateReader.GetAttribute("Width");
						string height = uiStateReader.GetAttribute("Height");
						this.SavedWindowStateData.ClientSize = new Size(Convert.ToInt32(width), Convert.ToInt32(height));
						break;
					case "WindowMaximized":
						string state = uiStateReader.GetAttribute("WindowMaximizedState");
						// Compared case-insensitively, so "True" and "TRUE" also count as
						// maximized.
						this.SavedWindowStateData.MaximizedState = (state.ToLowerInvariant()=="true");
						break;
					case "RecentFiles":
						// The stored count is only an upper bound. The loop stops early at the end
						// element when fewer entries follow.
						int recentFilesCount = Convert.ToInt32(uiStateReader.GetAttribute("AmountRecentFilesStored"));
						for(int i=0; i < recentFilesCount; i++)
						{
							uiStateReader.Read();
							string file = uiStateReader.GetAttribute("PathFilename");
							if(uiStateReader.NodeType==XmlNodeType.EndElement)
							{
								break;
							}
							// only add file if it's not removed since last time used
							if((!string.IsNullOrWhiteSpace(file)) && File.Exists(file))
							{
								this.RecentProjectFiles.Add(file);
							}
						}
						break;
					case "WindowLocation":
						string x = uiStateReader.GetAttribute("x");
						string y = uiStateReader.GetAttribute("y");
						SavedWindowStateData.Location = new Point(Convert.ToInt32(x), Convert.ToInt32(y));
						break;
					case "LogViewerCheckboxState":
						LogViewerContext context = (LogViewerContext)Convert.ToInt32(uiStateReader.GetAttribute("Context"));
						LogViewerCheckboxState lastState = (LogViewerCheckboxState)Convert.ToInt32(uiStateReader.GetAttribute("State"));
						// The indexer overwrites, so a later entry for the same context replaces
						// an earlier one.
						LogNodeViewer.LogViewerCheckboxStates[context] = lastState;
						break;
					case "DesignerEventBindings":
						if(!uiStateReader.IsEmptyElement)
						{
							for(;;)
							{
								// Reads children until the matching end element or the end of the
								// file. The outer Read then moves past the end element.
								if(!uiStateReader.Read() || ((uiStateReader.LocalName == "DesignerEventBindings") && (uiStateReader.NodeType == XmlNodeType.EndElement)))
								{
									break;
								}
								DesignerEvent designerEvent = (DesignerEvent)XmlConvert.ToInt32(uiStateReader.GetAttribute("DesignerEvent"));
								Guid pluginID = new Guid(uiStateReader.GetAttribute("PluginID"));
								string isEnabledString = uiStateReader.GetAttribute("IsEnabled");
								// Older files will not have the IsEnabled property as we did not have that before, so
								// in those cases we set the value to true, as that was the implicit value as it was always
								// set and used.
								bool isEnabled = string.IsNullOrEmpty(isEnabledString) ? true : XmlConvert.ToBoolean(isEnabledString);
								GuiStateSingleton.GetInstance().TmpPluginIdsToBindPerEvent.Add(designerEvent, new Pair<Guid, bool>(pluginID, isEnabled));
							}
						}
						break;
					case "SkinName":
						this.SkinName = uiStateReader.GetAttribute("Value");
						break;
					case "SkinPaletteName":
						this.SkinPaletteName = uiStateReader.GetAttribute("Value");
						break;
				}
				readToEnd = !uiStateReader.Read();
			}
			uiStateReader.Close();
			// Set only after the whole file was walked. Any earlier return leaves this false and
			// the defaults in place.
			this.IsLoaded = true;
		}
		

		/// <summary>
		/// Gets the saved window state data.
		/// </summary>
		internal WindowStateData SavedWindowStateData { get; }

		
		/// <summary>
		/// Gets a value indicating whether this instance's logged UI state is loaded or not.
		/// </summary>
		/// <value>true if this instance's logged UI state is loaded; otherwise, false.</value>
		internal bool IsLoaded { get; private set; }


		/// <summary>
		/// Gets the recent project files.
		/// </summary>
		internal List<string> RecentProjectFiles { get; }


		/// <summary>
		/// Gets the name of the skin.
		/// </summary>
		internal string SkinName { get; private set; }


		/// <summary>
		/// Gets the name of the skin palette.
		/// </summary>
		internal string SkinPaletteName { get; private set; }
	}
}
