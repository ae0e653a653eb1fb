using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Producer interface for an object which is capable to producing ImportableElements for different data. It must be able to produce ImportableElements
	/// when SetFirstLevelCaches is called and GetSecondLevelInfo is called.
	/// </summary>
	public interface ICopyPasteDataProducer
	{
		/// <summary>
		/// Called by a producer controller to store the various caches for the various element types used in the producers. 
		/// </summary>
		/// <param name="elementsForCaches">Collection of elements of type elementType, as produced by the main producers</param>
		/// <param name="elementType">Type of the elements in the collection</param>
		void SetFirstLevelCaches(Dictionary<Guid, object> elementsForCaches, ImportableElementType elementType);


		/// <summary>
		/// Called by the controller to inform the source project to this instance of the Copy/Paste producer to import data from.
		/// </summary>
		/// <param name="sourceProject">Project to import data from</param>
		void SetSourceProject(Project sourceProject);


		/// <summary>
		/// Returns the ImportableData described by the ImportableElements passed in the raw version in elementsToImport. The list
		/// holds the elements which the user selected to copy and have to be prepared, e.g. converted to ImportableElements for further
		/// processing/staging.
		/// </summary>
		/// <param name="elementsToImport">List of user selected elements to copy</param>
		/// <returns>ImportableData instance</returns>
		ImportableData GetSecondLevelInfo(List<RawImportableElementDefinition> elementsToImport);


		/// <summary>
		/// Flag indicating the copy producer should also import the supertypes of given elements if set to true. Otherwise will leave the supertypes out.
		/// </summary>
		bool ImportSuperTypesAutomatically { get; set; }


		/// <summary>
		/// Flag indicating the copy producer should also import the mappings and relational model data if set to true. Otherwise will leave the mappings out.
		/// </summary>
		bool ImportMappingsAndRelationalModelData { get; set; }
	}
}
