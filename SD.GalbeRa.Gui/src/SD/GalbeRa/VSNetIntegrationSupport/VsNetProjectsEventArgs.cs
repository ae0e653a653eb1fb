using System;
using System.Collections.Generic;

namespace SD.GalbeRa.VSNetIntegrationSupport
{
	/// <summary>
	/// Event arguments for the VSNetProjectsCreated event: the project files created by a code generation cycle.
	/// </summary>
	public class VsNetProjectsEventArgs : EventArgs
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="projectFilenames">The filenames of the projects created.</param>
		public VsNetProjectsEventArgs(List<string> projectFilenames)
		{
			this.ProjectFilenames = projectFilenames ?? new List<string>();
		}


		/// <summary>
		/// Gets the filenames of the projects created.
		/// </summary>
		public List<string> ProjectFilenames { get; }
	}
}
