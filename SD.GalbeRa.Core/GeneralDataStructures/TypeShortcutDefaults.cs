using System;

namespace SD.GalbeRa.Core.GeneralDataStructures
{
	/// <summary>
	/// The defaults defined for a type shortcut for a given database driver: the default value to set on target fields and the preferred
	/// database type for target fields.
	/// </summary>
	public class TypeShortcutDefaults
	{
		/// <summary>
		/// CTor. No default value, no preferred db type.
		/// </summary>
		public TypeShortcutDefaults()
		{
			this.Value = string.Empty;
			this.PreferredDbType = -1;
		}


		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>a new instance with the same values</returns>
		public TypeShortcutDefaults Clone()
		{
			return new TypeShortcutDefaults() { Value = this.Value, AlsoOnPkFields = this.AlsoOnPkFields, PreferredDbType = this.PreferredDbType };
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the default value to set on target fields.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the default value is also set on primary key fields.
		/// </summary>
		public bool AlsoOnPkFields { get; set; }

		/// <summary>
		/// Gets or sets the preferred db type (the driver's db type value) for target fields. -1 means no preference.
		/// </summary>
		public int PreferredDbType { get; set; }
		#endregion
	}
}
