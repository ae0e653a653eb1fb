using System;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Enum with types of events a plugin can hook into
	/// </summary>
	public enum DesignerEvent
	{
		/// <summary>
		/// Called after a project was loaded.
		/// </summary>
		ProjectAfterLoad=0,
		/// <summary>
		/// Called before a project is saved
		/// </summary>
		ProjectBeforeSave,
		/// <summary>
		/// Called after a project is saved
		/// </summary>
		ProjectAfterSave,
		/// <summary>
		/// Called before a project is closed
		/// </summary>
		ProjectBeforeClose,
		/// <summary>
		/// Called after a project is closed
		/// </summary>
		ProjectAfterClose,
		/// <summary>
		/// Called after a set of entities is added
		/// </summary>
		EntitiesAfterAdd,
		/// <summary>
		/// Called before an entity is added
		/// </summary>
		EntityBeforeAdd,
		/// <summary>
		/// Called after an entity is added
		/// </summary>
		EntityAfterAdd,
		/// <summary>
		/// Called before an entity is deleted
		/// </summary>
		EntityBeforeDelete,
		/// <summary>
		/// Called after an entity is deleted
		/// </summary>
		EntityAfterDelete,
		/// <summary>
		/// Called before a value type is created
		/// </summary>
		ValueTypeBeforeAdd,
		/// <summary>
		/// Called after a value type is created
		/// </summary>
		ValueTypeAfterAdd,
		/// <summary>
		/// Called before value type is deleted
		/// </summary>
		ValueTypeBeforeDelete,
		/// <summary>
		/// Called after a value type is deleted
		/// </summary>
		ValueTypeAfterDelete,
		/// <summary>
		/// Called after a set of typed views is added
		/// </summary>
		TypedViewsAfterAdd,
		/// <summary>
		/// Called before a typed view is added
		/// </summary>
		TypedViewBeforeAdd,
		/// <summary>
		/// Called after a typed view is added
		/// </summary>
		TypedViewAfterAdd,
		/// <summary>
		/// Called before a typed view is deleted
		/// </summary>
		TypedViewBeforeDelete,
		/// <summary>
		/// Called after a typed view is deleted
		/// </summary>
		TypedViewAfterDelete,
		/// <summary>
		/// Called before a typedlist is added
		/// </summary>
		TypedListBeforeAdd,
		/// <summary>
		/// Called after a typed list is added
		/// </summary>
		TypedListAfterAdd,
		/// <summary>
		/// Called before a typed list is deleted
		/// </summary>
		TypedListBeforeDelete,
		/// <summary>
		/// Called after a typed list is deleted
		/// </summary>
		TypedListAfterDelete,
		/// <summary>
		/// Called after a set of stored procedure calls are added
		/// </summary>
		SPCallsAfterAdd,
		/// <summary>
		/// Called before a stored procedure is added
		/// </summary>
		SPCallBeforeAdd,
		/// <summary>
		/// Called after a stored procedure is added
		/// </summary>
		SPCallAfterAdd,
		/// <summary>
		/// Called before a stored procedure is deleted
		/// </summary>
		SPCallBeforeDelete,
		/// <summary>
		/// Called after a stored procedure is deleted
		/// </summary>
		SPCallAfterDelete,
		/// <summary>
		/// Called before a relational model data sync cycle is started.
		/// </summary>
		SyncRelationalModelDataBeforeStart,
		/// <summary>
		/// Called after a relational model data sync cycle has completed
		/// </summary>
		SyncRelationalModelDataAfterFinish,
		/// <summary>
		/// Called before a code generation cycle is started
		/// </summary>
		CodeGenerationBeforeStart,
		/// <summary>
		/// Called after the code generation cycle is started
		/// </summary>
		CodeGenerationAfterStart,
		/// <summary>
		/// Called when the code generation cycle is completed
		/// </summary>
		CodeGenerationAfterFinish,
		/// <summary>
		/// Called when a name is converted from its plural version to its singular version or vice versa
		/// </summary>
		NamePluralToSingularConversion,
		/// <summary>
		/// Called when a name is converted from its singular version to its plural version or vice versa
		/// </summary>
		NameSingularToPluralConversion,
		/// <summary>
		/// Called when the project validation process starts.
		/// </summary>
		ProjectValidationBeforeStart,
		/// <summary>
		/// Called after the project validation process has completed
		/// </summary>
		ProjectValidationAfterFinish,
		/// <summary>
		/// Called before the metadata adjustment process starts
		/// </summary>
		MetaDataAdjustmentBeforeStart,
		/// <summary>
		/// Called after the metadata adjustment process completes
		/// </summary>
		MetaDataAdjustmentAfterFinish,
		/// <summary>
		/// Called after one or more table-valued functions are added
		/// </summary>
		TvfCallsAfterAdd,
		/// <summary>
		/// Called before a table-valued function is added
		/// </summary>
		TvfCallBeforeAdd,
		/// <summary>
		/// Called after a table-valued function is added
		/// </summary>
		TvfCallAfterAdd,
		/// <summary>
		/// Called before a table-valued function is deleted
		/// </summary>
		TvfCallBeforeDelete,
		/// <summary>
		/// Called after a table-valued function is deleted
		/// </summary>
		TvfCallAfterDelete,
	}
}
