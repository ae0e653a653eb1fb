using System.Collections;
using System.Collections.Generic;
using System.IO;
using DevExpress.XtraBars;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// List of the most recently used project files, most recent first, which manages the menu with those files. Each menu item is named
	/// 'MRUFile' followed by its index and has the path of the file as its Tag; the bar manager of the main window opens the file when
	/// the item is clicked.
	/// </summary>
	internal class MRUList : IEnumerable<string>
	{
		#region Class Member Declarations
		private const int MaxAmountOfFiles = 10;
		private readonly List<string> _files;
		private readonly BarSubItem _recentFilesMenu;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="recentFilesMenu">The menu to fill with the recent files.</param>
		internal MRUList(BarSubItem recentFilesMenu)
		{
			_files = new List<string>();
			_recentFilesMenu = recentFilesMenu;
		}


		/// <summary>
		/// Adds the file specified to the list as the most recent file. If the file is already in the list, it's moved to the top.
		/// </summary>
		/// <param name="pathFilename">The path and filename of the file.</param>
		/// <param name="rebuildMenu">if set to true, the menu is rebuilt afterwards.</param>
		internal void AddFileToMRU(string pathFilename, bool rebuildMenu)
		{
			if(string.IsNullOrWhiteSpace(pathFilename))
			{
				return;
			}
			_files.RemoveAll(f => string.Equals(f, pathFilename, System.StringComparison.OrdinalIgnoreCase));
			_files.Insert(0, pathFilename);
			if(_files.Count > MaxAmountOfFiles)
			{
				_files.RemoveRange(MaxAmountOfFiles, _files.Count - MaxAmountOfFiles);
			}
			if(rebuildMenu)
			{
				RebuildMRUMenu();
			}
		}


		/// <summary>
		/// Removes the file specified from the list and rebuilds the menu.
		/// </summary>
		/// <param name="pathFilename">The path and filename of the file.</param>
		internal void RemoveFileFromMRU(string pathFilename)
		{
			_files.RemoveAll(f => string.Equals(f, pathFilename, System.StringComparison.OrdinalIgnoreCase));
			RebuildMRUMenu();
		}


		/// <summary>
		/// Rebuilds the menu with the files in the list.
		/// </summary>
		internal void RebuildMRUMenu()
		{
			_recentFilesMenu.ItemLinks.Clear();
			for(int i = 0; i < _files.Count; i++)
			{
				var item = new BarButtonItem(_recentFilesMenu.Manager, string.Format("{0} {1}", i + 1, Path.GetFileName(_files[i])))
						   {
							   Name = "MRUFile" + i,
							   Tag = _files[i],
							   Hint = _files[i]
						   };
				_recentFilesMenu.ItemLinks.Add(item);
			}
			EnableDisableRecentProjectsMenuCommand();
		}


		/// <summary>
		/// Enables the recent projects menu if there are files in the list, otherwise disables it.
		/// </summary>
		internal void EnableDisableRecentProjectsMenuCommand()
		{
			_recentFilesMenu.Enabled = (_files.Count > 0);
		}


		/// <summary>
		/// Gets the enumerator over the files, most recent first.
		/// </summary>
		public IEnumerator<string> GetEnumerator()
		{
			return _files.GetEnumerator();
		}


		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}


		/// <summary>
		/// Gets the number of files in the list.
		/// </summary>
		internal int Count
		{
			get { return _files.Count; }
		}
	}
}
