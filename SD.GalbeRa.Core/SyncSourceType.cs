using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// The source the relational model data of a database, catalog or schema is synchronized with. Stored in project files as its integer
	/// value. Several callers name the same value differently: those names are declared as aliases of the value they stand for.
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
		DerivedModel = 4,

		#region Aliases
		/// <summary>Same as NotSet.</summary>
		Undefined = NotSet,
		/// <summary>Same as NotSet.</summary>
		UndefinedOrNA = NotSet,
		/// <summary>Same as Database.</summary>
		ExternalDatabase = Database,
		/// <summary>Same as Database: the elements in the database are the truth.</summary>
		DbElementsAreTruth = Database,
		/// <summary>Same as Model: the schema is maintained manually, in the model.</summary>
		ManuallyMaintained = Model,
		/// <summary>Same as Mixed: the tables of the schema aren't synced from the database.</summary>
		NoSync = Mixed,
		/// <summary>Same as Database.</summary>
		SyncedWithDB = Database,
		/// <summary>Same as Database.</summary>
		DatabaseOnly = Database,
		/// <summary>Same as Database: the schema is synced from an external source.</summary>
		ExternalSource = Database,
		/// <summary>Same as Model.</summary>
		ModelBased = Model,
		/// <summary>Same as Model.</summary>
		ModelOnly = Model,
		/// <summary>Same as Model: the schema is maintained in the current project.</summary>
		CurrentProject = Model,
		/// <summary>Same as Model: the database schema is produced from the model.</summary>
		DBScheme = Model,
		/// <summary>Same as Model.</summary>
		SchemaModelSynced = Model,
		/// <summary>Same as Mixed.</summary>
		MixedSyncedModelled = Mixed,
		/// <summary>Same as Mixed.</summary>
		ModelAndDatabase = Mixed,
		/// <summary>Same as Mixed.</summary>
		Full = Mixed,
		/// <summary>Same as Mixed: the tables of the schema are synced to an external target (the database).</summary>
		ExternalTarget = Mixed,
		/// <summary>Same as Mixed: the schema is partly altered manually (in the model).</summary>
		SchemaManuallyAltered = Mixed,
		#endregion
	}
}
