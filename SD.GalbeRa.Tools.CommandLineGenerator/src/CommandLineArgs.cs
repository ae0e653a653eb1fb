using System;
using System.Collections.Generic;

namespace SD.GalbeRa.Tools.CommandLineGenerator
{
	/// <summary>
	/// Class which represens the total set of command line arguments the command line generator supports. 
	/// </summary>
	public class CommandLineArgs
	{
		#region Class Construction
		/// <summary>
		/// CTor
		/// </summary>
		public CommandLineArgs()
		{
			// Defaults mean "no log, no clearing, not from the designer". CycleTaskArgs is created
			// here because its setter is private and the parser only ever adds to it.
			this.ProjectFile = string.Empty;
			this.CycleTaskArgs = new List<CycleTaskCommandArgs>();
			this.LogFile = string.Empty;
			this.ClearDestinationFolders = false;
			this.StartedFromDesigner = false;
			this.OriginalProjectFile = string.Empty;
			// Only the two- or three-argument project file format sets this to true.
			this.UseProjectTasksWithoutAdjustments = false;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets if project tasks should be used without any adjustments. Value is true when only a project file and the clear folder switch value were given as commandline.
		/// </summary>
		public bool UseProjectTasksWithoutAdjustments { get; set; }
		/// <summary>
		/// Gets the cycle task arg information.
		/// </summary>
		public List<CycleTaskCommandArgs> CycleTaskArgs { get; private set; }
		/// <summary>
		/// Gets or sets the log file. If empty, no logging will take place
		/// </summary>
		public string LogFile { get; set; }
		/// <summary>
		/// Gets or sets the project file.
		/// </summary>
		public String ProjectFile { get; set; }
		/// <summary>
		/// Gets or sets if destination folders should be cleared
		/// </summary>
		public bool ClearDestinationFolders { get; set; }
		/// <summary>
		/// Gets or sets if started from designer
		/// </summary>
		public bool StartedFromDesigner { get; set; }
		/// <summary>
		/// Gets or sets the original project file (if started from desooigner, which generates an adjusted version of the project file)
		/// </summary>
		public string OriginalProjectFile { get; set; }
		#endregion
	}
}
