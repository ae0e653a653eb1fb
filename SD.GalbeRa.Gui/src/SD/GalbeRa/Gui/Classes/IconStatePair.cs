namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Pair of icon indexes of a tree node: the icon shown when the node is collapsed and the icon shown when it's expanded.
	/// </summary>
	internal class IconStatePair
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="closedStateIndex">Index of the icon for the collapsed state.</param>
		/// <param name="openStateIndex">Index of the icon for the expanded state.</param>
		internal IconStatePair(int closedStateIndex, int openStateIndex)
		{
			this.ClosedStateIndex = closedStateIndex;
			this.OpenStateIndex = openStateIndex;
		}


		/// <summary>
		/// Gets the index of the icon for the collapsed state.
		/// </summary>
		internal int ClosedStateIndex { get; }

		/// <summary>
		/// Gets the index of the icon for the expanded state.
		/// </summary>
		internal int OpenStateIndex { get; }
	}
}
