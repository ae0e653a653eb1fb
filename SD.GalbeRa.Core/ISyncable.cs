using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// Interface for elements of the relational model data which have a sync source: databases, catalogs and schemas.
	/// </summary>
	public interface ISyncable
	{
		/// <summary>
		/// Gets or sets the sync source.
		/// </summary>
		SyncSourceType SyncSource { get; set; }
		/// <summary>
		/// Gets or sets the local override of the sync source, null if not overridden.
		/// </summary>
		SyncSourceType? LocalOverrideSyncSource { get; set; }
		/// <summary>
		/// Gets the sync source in effect.
		/// </summary>
		SyncSourceType EffectiveSyncSource { get; }
		/// <summary>
		/// Gets the date/time (UTC) of the last sync with the database.
		/// </summary>
		DateTime? LastSyncWithDatabaseUTC { get; }
		/// <summary>
		/// Gets the date/time (UTC) of the last sync with the model.
		/// </summary>
		DateTime? LastSyncWithModelUTC { get; }
		/// <summary>
		/// Gets a value indicating whether new elements can be created in this element in code, i.e. whether the effective sync source is a model based one.
		/// </summary>
		bool AllowsNewElements { get; }
	}
}
