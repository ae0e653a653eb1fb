using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// A derived model for import
	/// </summary>
	[Serializable]
	public class ImportableDerivedModel
	{
		/// <summary>
		/// Gets or sets the setting data xml.
		/// </summary>
		public string SettingDataXml { get; set; }


		/// <summary>
		/// Gets or sets the name of the target framework.
		/// </summary>
		public string TargetFrameworkName { get; set; }


		/// <summary>
		/// Gets or sets the unique object id.
		/// </summary>
		public Guid ObjectID { get; set; }


		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }
	}
}
