using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Base class for the classes of an importer which retrieve the information to import from the source: the first level info (the elements
	/// which can be imported) and the second level info (the data of the elements selected to import).
	/// </summary>
	[Serializable]
	public abstract class ImportInformationRetrieverBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportInformationRetrieverBase"/> class. The progress handlers do nothing until set.
		/// </summary>
		protected ImportInformationRetrieverBase()
		{
			this.SubTaskProgressInitHandler = n => { };
			this.SubTaskProgressTaskStartHandler = s => { };
			this.SubTaskProgressTaskCompletedHandler = () => { };
			this.EntryExeLocation = string.Empty;
		}


		/// <summary>
		/// Gets the elements the source offers to import.
		/// </summary>
		public abstract List<RawImportableElementDefinition> GetFirstLevelInfo();

		/// <summary>
		/// Gets the data to import for the elements specified.
		/// </summary>
		/// <param name="elementsToImport">The elements to import, as selected from the first level info.</param>
		public abstract ImportableData GetSecondLevelInfo(List<RawImportableElementDefinition> elementsToImport);


		#region Class Property Declarations
		/// <summary>Gets or sets the handler called with the number of sub tasks about to be performed.</summary>
		public Action<int> SubTaskProgressInitHandler { get; set; }
		/// <summary>Gets or sets the handler called with the description of the sub task which starts.</summary>
		public Action<string> SubTaskProgressTaskStartHandler { get; set; }
		/// <summary>Gets or sets the handler called when a sub task has completed.</summary>
		public Action SubTaskProgressTaskCompletedHandler { get; set; }
		/// <summary>Gets or sets a value indicating whether the supertypes of selected entities are imported too.</summary>
		public bool ImportSuperTypesAutomatically { get; set; }
		/// <summary>Gets or sets a value indicating whether mappings and relational model data are imported too.</summary>
		public bool ImportMappingsAndRelationalModelData { get; set; }
		/// <summary>Gets or sets the full path of the executable the importer runs in.</summary>
		public string EntryExeLocation { get; set; }
		#endregion
	}
}
