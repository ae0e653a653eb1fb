using System;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle10g
{
	/// <summary>
	/// What the schema and catalog retrievers fetch, determined by the driver from the elements to retrieve.
	/// </summary>
	[Flags]
	public enum SchemaFetchFlags
	{
		/// <summary>
		/// The tables, with their fields, primary keys, unique constraints and foreign key constraints, and the sequences.
		/// </summary>
		Tables = 1,
		/// <summary>
		/// The views, with their fields.
		/// </summary>
		Views = 2,
		/// <summary>
		/// The stored procedures, with their parameters.
		/// </summary>
		Procedures = 4,
		/// <summary>
		/// The comments of the tables, views and their fields.
		/// </summary>
		Comments = 8
	}
}
