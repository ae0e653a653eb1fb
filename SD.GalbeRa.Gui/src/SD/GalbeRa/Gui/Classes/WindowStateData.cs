using System.Drawing;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Data holder for the state of a window: its client size, location and whether it's maximized. A value which isn't known is null.
	/// </summary>
	public class WindowStateData
	{
		/// <summary>
		/// Copies the values of the instance specified into this instance.
		/// </summary>
		/// <param name="toCopy">The instance to copy.</param>
		internal void Copy(WindowStateData toCopy)
		{
			this.ClientSize = toCopy.ClientSize;
			this.Location = toCopy.Location;
			this.MaximizedState = toCopy.MaximizedState;
		}


		/// <summary>
		/// Gets or sets the size of the client area of the window.
		/// </summary>
		internal Size? ClientSize { get; set; }

		/// <summary>
		/// Gets or sets the location of the window.
		/// </summary>
		internal Point? Location { get; set; }

		/// <summary>
		/// Gets or sets whether the window is maximized.
		/// </summary>
		internal bool? MaximizedState { get; set; }
	}
}
