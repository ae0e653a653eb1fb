using System;
using System.Windows.Forms;

namespace SD.GalbeRa.ApplicationCore.EventArguments
{
	/// <summary>
	/// EventArgs class for the OpenWindowRequested event in IGuiPluginHostService
	/// </summary>
	public class PluginOpenWindowEventArgs : EventArgs
	{
		#region Class Property Declarations
		/// <summary>
		/// Property for the form to open
		/// </summary>
		public Control FormToOpen { get; set; }
		#endregion
		

		/// <summary>
		/// CTor for PluginOpenWindowEventArgs which accepts a form to open
		/// </summary>
		/// <param name="formToOpen">Form to open</param>
		public PluginOpenWindowEventArgs(Control formToOpen)
		{
			// A Control rather than a Form, so any control can be passed for hosting.
			this.FormToOpen = formToOpen;
		}
	}
}
