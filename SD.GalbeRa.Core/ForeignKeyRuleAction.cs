using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// The action a foreign key constraint performs on the foreign key side when the primary key side row is deleted or updated.
	/// </summary>
	public enum ForeignKeyRuleAction
	{
		/// <summary>
		/// No action
		/// </summary>
		NoAction,
		/// <summary>
		/// Cascade the delete / update
		/// </summary>
		Cascade,
		/// <summary>
		/// Set the foreign key fields to NULL
		/// </summary>
		SetToNull,
		/// <summary>
		/// Set the foreign key fields to their default value
		/// </summary>
		SetDefault,
		/// <summary>
		/// Restrict the delete / update
		/// </summary>
		Restrict
	}
}
