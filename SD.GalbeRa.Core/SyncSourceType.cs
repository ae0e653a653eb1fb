using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// The source the relational model data of a database, catalog or schema is synchronized with. Stored in project files as its integer
	/// value.
	/// </summary>
	public enum SyncSourceType
	{
		/// <summary>
		/// No sync source set: the element isn't synchronized.
		/// </summary>
		NotSet = 0,
		/// <summary>
		/// The database is the source: the relational model data is obtained from the database.
		/// </summary>
		Database = 1,
		/// <summary>
		/// The model is the source: the relational model data is created from the entity model and exported to the database.
		/// </summary>
		Model = 2,
		/// <summary>
		/// Both: the tables are created from the entity model, the other elements are obtained from the database.
		/// </summary>
		Mixed = 3,
		/// <summary>
		/// A derived model is the source.
		/// </summary>
		DerivedModel = 4
	}
}
