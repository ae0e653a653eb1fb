using System;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.VSNetIntegrationSupport;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Controller handed to a host (Visual Studio, tests) which started the designer through Program.StartFromVSNet: it gives the host the
	/// designer's main window and the id of the context the designer instance runs in.
	/// </summary>
	public class VisualStudioIntegrationController
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mainWindow">The main window of the designer instance. Null if the designer couldn't be started.</param>
		/// <param name="contextId">The id of the context of the designer instance.</param>
		internal VisualStudioIntegrationController(MainWindow mainWindow, Guid contextId)
		{
			this.DesignerMainWindow = mainWindow;
			this.ContextId = contextId;
		}


		/// <summary>
		/// Gets the main window of the designer instance. Null if the designer couldn't be started.
		/// </summary>
		public IDesignerMainWindow DesignerMainWindow { get; }

		/// <summary>
		/// Gets the id of the context of the designer instance.
		/// </summary>
		public Guid ContextId { get; }
	}
}
