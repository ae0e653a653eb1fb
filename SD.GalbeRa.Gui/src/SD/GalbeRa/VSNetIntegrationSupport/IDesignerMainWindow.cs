using System;
using System.Windows.Forms;

namespace SD.GalbeRa.VSNetIntegrationSupport
{
	/// <summary>
	/// Interface of the designer's main window as a host (e.g. Visual Studio) sees it: the surface to embed, the load call the host makes
	/// at its own moment, and the events the host reacts on.
	/// </summary>
	public interface IDesignerMainWindow
	{
		/// <summary>
		/// Event which is signaled when the ui state of the undo and redo button is set.
		/// </summary>
		event EventHandler UndoRedoButtonStatesSet;
		/// <summary>
		/// Event which is signaled when the designer has created the projects for the client.
		/// </summary>
		event EventHandler<VsNetProjectsEventArgs> VSNetProjectsCreated;
		/// <summary>
		/// Event which is signaled when a mdi child has been activated in the tabbed interface manager.
		/// </summary>
		event EventHandler MdiChildActivated;

		/// <summary>
		/// Performs the load actions of the main window, for a host in which the surface doesn't load by itself. A surface put into a Windows Forms
		/// form loads when the form shows it, so a host doing that doesn't call this.
		/// </summary>
		void CallOnLoad();

		/// <summary>
		/// Gets the embeddable window surface - a Control instance.
		/// </summary>
		Control EmbeddableWindowSurface { get; }
	}
}
