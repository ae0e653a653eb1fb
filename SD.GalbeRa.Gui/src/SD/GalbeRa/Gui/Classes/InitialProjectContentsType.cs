namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Enumeration of initial project contents type values
	/// </summary>
	internal enum InitialProjectContentsType
	{
		/// <summary>
		/// Empty, no model data (except the one in the project generation root)
		/// </summary>
		Empty = 0,

		/// <summary>
		/// Relational model, catalogs data is retrieved based on an existing database (not specified by the user)
		/// </summary>
		RelationalModelDataFromDatabase,

		/// <summary>
		/// Relational model, catalog data is retrieved based on an existing database where the connection
		/// info is copied from a chosen data connection. 
		/// </summary>
		RelationalModelDataContainerForDatabase
	}
}
