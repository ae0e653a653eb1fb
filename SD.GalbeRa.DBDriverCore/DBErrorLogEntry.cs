using System;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// An entry in the error log of a catalog or schema, added by a driver when it ran into an error or a situation to warn about while 
	/// retrieving the meta-data.
	/// </summary>
	public class DBErrorLogEntry
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="entryTypeAsString">The kind of entry, e.g. the kind of element being retrieved.</param>
		/// <param name="errorDescription">The description of the error.</param>
		/// <param name="isWarning">if set to true the entry is a warning, otherwise an error.</param>
		public DBErrorLogEntry(string entryTypeAsString, string errorDescription, bool isWarning)
		{
			this.EntryTypeAsString = entryTypeAsString;
			this.ErrorDescription = errorDescription;
			this.IsWarning = isWarning;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the kind of entry.
		/// </summary>
		public string EntryTypeAsString { get; private set; }

		/// <summary>
		/// Gets the description of the error.
		/// </summary>
		public string ErrorDescription { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the entry is a warning (true) or an error (false).
		/// </summary>
		public bool IsWarning { get; private set; }
		#endregion
	}
}
