using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// The type of a relational model element contained in a database's meta-data, reported with a ContainedElementActionEventArgs.
	/// </summary>
	public enum ContainedElementType
	{
		/// <summary>
		/// Catalog
		/// </summary>
		Catalog,
		/// <summary>
		/// Schema
		/// </summary>
		Schema,
		/// <summary>
		/// Table
		/// </summary>
		Table,
		/// <summary>
		/// Field of a table
		/// </summary>
		TableField,
		/// <summary>
		/// View
		/// </summary>
		View,
		/// <summary>
		/// Stored procedure
		/// </summary>
		StoredProcedure,
		/// <summary>
		/// Table valued function
		/// </summary>
		TableValuedFunction,
		/// <summary>
		/// Sequence
		/// </summary>
		Sequence
	}
}
