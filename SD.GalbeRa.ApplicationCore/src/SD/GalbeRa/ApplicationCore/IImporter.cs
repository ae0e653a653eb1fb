using System;
using System.Collections.Generic;

using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;

using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface definition for Importer instances. Provides same system as the same interface in the Reverse Engineering.
	/// </summary>
	public interface IImporter {
		#region Class Property Declarations
		/// <summary>
		/// Gets the description of this importer.
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Gets first level data retrieval message.
		/// </summary>
		string FirstLevelDataRetrievalMessage { get; }

		/// <summary>
		/// Gets/sets the task progress init handler
		/// </summary>
		Action<int> SubTaskProgressInitHandler { get; set; }
		/// <summary>
		/// Gets/sets the task progress task completed handler
		/// </summary>
		Action SubTaskProgressTaskCompletedHandler { get; set; }
		/// <summary>
		/// Gets/sets the task progress task start handler
		/// </summary>
		Action<string> SubTaskProgressTaskStartHandler { get; set; }

		/// <summary>
		/// Gets/sets the task progress init handler
		/// </summary>
		Action<int> TaskProgressInitHandler { get; set; }
		/// <summary>
		/// Gets/sets the task progress task completed handler
		/// </summary>
		Action TaskProgressTaskCompletedHandler { get; set; }
		/// <summary>
		/// Gets/sets the task progress task start handler
		/// </summary>
		Action<string> TaskProgressTaskStartHandler { get; set; }

		/// <summary>
		/// Gets/sets a value indicating whether super types of elements which are mapped onto an entity/schema object should be automatically imported as well
		/// </summary>
		bool ImportSuperTypesAutomatically {get;set;}

		/// <summary>
		/// Gets/sets a value indicating whether mappings and relational model data should be imported
		/// </summary>
		bool ImportMappingsAndRelationalModelData {get;set;}

		#endregion

		#region Class Method Declarations
		/// <summary>
		/// Creates the source data collector to use. This data collector is used by this importer to communicate with its source (e.g. a dataobject) when its first level data is retrieved
		/// </summary>
		/// <returns>a newly created databocollector</returns>
		DataCollectorBase CreateSourceDataCollector();

		/// <summary>
		/// Gets the first level info from this importer, which returns importable elements. This methods doesn't return
		/// typeinfo, projectinfo etc. It doesn't need any configuration info.
		/// </summary>
		/// <returns>List with elements which can be imported</returns>
		List<RawImportableElementDefinition> GetFirstLevelInfo();

		/// <summary>
		/// Gets the second level info.
		/// </summary>
		/// <param name="elementsToImport">The elements to import.</param>
		/// <returns>importer instance with data</returns>
		ImportableData GetSecondLevelInfo(List<RawImportableElementDefinition> elementsToImport);

		/// <summary>
		/// Reset this Importer instance so it can be re-used. Should be called before GetFirstLevelInfo() is called.
		/// </summary>
		void Reset();

		/// <summary>
		/// Sets the call backs used during the run of the generator.
		/// </summary>
		/// <param name="callBacks">The call backs.</param>
		void SetCallBacks(Dictionary<ProgressCallBack, object> callBacks);
		#endregion
	}
}
