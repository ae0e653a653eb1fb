using System;
using System.Linq;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Enum for additional UI update notification element types for batched UI updating
	/// </summary>
	[Flags()]
	internal enum BatchUIUpdateNotificationElementType
	{
		/// <summary>
		/// No additional element type flags
		/// </summary>
		None = 0,
		/// <summary>
		/// Batch update call came from the ProjectExplorer class
		/// </summary>
		ProjectExplorer = 1,
		/// <summary>
		/// Batch update call came from the CatalogExplorer class
		/// </summary>
		CatalogExplorer = 2,
		/// <summary>
		/// Batch update call came from the CatalogDetailsViewer class
		/// </summary>
		CatalogsDetailsViewer = 4
	}
}
