using System.ComponentModel;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Interface for an Mdi child window. This interface has to be implemented by each mdi child window, enforcing 
	/// that the mdi child exposes a specific set of methods.
	/// </summary>
	public interface IMdiChild
	{
		/// <summary>
		/// Called while the child form is closing; setting e.Cancel to true keeps the window open.
		/// </summary>
		void PerformOnClosing(CancelEventArgs e);

		void PerformOnClosed();

		void PerformOnGotFocus();

		void PerformOnLostFocus();
	}
}
