using System;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Enum for the various formats of data to paste into the project (clipboard format)
	/// </summary>
	[Flags]
	public enum DataTypeToPaste
	{
		/// <summary>
		/// All is the two data flags combined: 1 | 2 = 3.
		/// </summary>
		Unknown = 0,
		EntityModelData = 1,
		DerivedModelData = 2,
		All = 3
	}
}
