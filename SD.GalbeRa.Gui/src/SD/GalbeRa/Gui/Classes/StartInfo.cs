using System;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Small structure which holds the information about how to start the app, namely, the file to load, or a new project request
	/// </summary>
	class StartInfo
	{
		#region Enums
		
		/// <summary>
		/// Type of info the class holds
		/// </summary>
		internal enum InfoType
		{	
			/// <summary>
			/// No info, not initialized
			/// </summary>
			Empty = 0,

			/// <summary>
			/// The info is about a file to load on startup
			/// </summary>
			Filename = 1,

			/// <summary>
			/// The info is about a new project request
			/// </summary>
			NewProject = 2
		};
		#endregion

		#region Constructors
		/// <summary>
		/// CTor
		/// </summary>
		internal StartInfo()
		{
			// Filename is set to empty rather than null, so string calls on it don't throw.
			// NewProjectData stays null.
			TypeOfInfo = InfoType.Empty;
			Filename = string.Empty;
		}


		/// <summary>
		/// CTor for a file to load
		/// </summary>
		/// <param name="filename">The filename.</param>
		internal StartInfo(string filename)
		{
			// The filename is stored as given, and NewProjectData stays null for this kind.
			this.Filename = filename;
			TypeOfInfo = InfoType.Filename;
		}


		/// <summary>
		/// CTor for a new project request
		/// </summary>
		/// <param name="newProjectData">The new project data.</param>
		internal StartInfo(NewProjectData newProjectData)
		{
			// Empty rather than null, so a consumer that reads Filename regardless of TypeOfInfo
			// doesn't get a null.
			Filename = string.Empty;
			this.NewProjectData = newProjectData;
			TypeOfInfo = InfoType.NewProject;
		}
		#endregion

		
		#region Class Property Declarations
		/// <summary>
		/// Gets the type of info this class holds
		/// </summary>
		internal InfoType TypeOfInfo { get; private set; }
		

		/// <summary>
		/// Gets the filename of a file to load
		/// </summary>
		internal string Filename { get; private set; }
		

		/// <summary>
		/// Gets the new project data
		/// </summary>
		internal NewProjectData NewProjectData { get; private set; }
		#endregion
	}
}
