using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Container for navigators in a documentdefinition
	/// </summary>
	[Serializable]
	public class ImportableNavigator
	{
		/// <summary>
		/// Gets or sets the relationship
		/// </summary>
		public ImportableRelationship Relationship { get; set; }


		/// <summary>
		/// Gets or sets a value indicating whether the navigator is start.
		/// </summary>
		public bool IsStartNavigator { get; set; }
	}
}
