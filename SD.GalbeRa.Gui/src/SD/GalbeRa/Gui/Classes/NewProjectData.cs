using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Small container for data sent back by the New Project Wizard, for when a new project is requested
	/// </summary>
	class NewProjectData
	{
		#region Properties

		/// <summary>
		/// Gets or sets the created project.
		/// </summary>
		public Project CreatedProject { get; set; }

		/// <summary>
		/// Gets or sets what needs to be added to the new project before the project is opened in a ProjectExplorer.
		/// </summary>
		/// <value>The initial project contents to add.</value>
		public InitialProjectContentsType InitialProjectContentsToAdd { get; set; }

		/// <summary>
		/// Gets or sets a flag which indicates if project settings checking (sp query run) has already been done.
		/// </summary>
		/// <value><c>true</c> if it's to be checked if project settings have been verified, <c>false</c> otherwise.</value>
		public bool VerifyProjectSettings { get; set; }
		#endregion
	}
}
