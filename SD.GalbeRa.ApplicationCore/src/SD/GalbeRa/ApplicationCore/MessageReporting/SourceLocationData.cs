using System;

namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// Container for data which identifies a source location
	/// </summary>
	public class SourceLocationData
	{
		#region Class Property Definitions
		/// <summary>
		/// Gets or sets the type of the location data.
		/// </summary>
		public SourceLocationDataType LocationDataType { get; private set; }

		/// <summary>
		/// Gets or sets the editor hint.
		/// </summary>
		public SourceLocationEditorHintType EditorHint { get; set; }
		#endregion

		#region Class Constructor code

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="locationDataType">Type of the location data.</param>
		public SourceLocationData(SourceLocationDataType locationDataType)
		{
			LocationDataType = locationDataType;
			// Starts as Unknown until a caller assigns a hint; the data type can only be set here.
			EditorHint = SourceLocationEditorHintType.Unknown;
		}
		#endregion

	}
}
