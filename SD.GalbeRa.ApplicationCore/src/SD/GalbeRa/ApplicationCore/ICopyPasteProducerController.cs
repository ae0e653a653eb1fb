using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Interface for the copy paste producer controller object
	/// </summary>
	public interface ICopyPasteProducerController
	{
		/// <summary>
		/// Copies the data specified in elementsToCopy from the sourceProject into an ImportableData instance, which is to be placed onto the clipboard. 
		/// </summary>
		/// <param name="sourceProject">Project to export data from</param>
		/// <param name="elementsToCopy">List of elements to export into the data clipboard</param>
		/// <param name="elementsForCaches">List of all available elements per element type to build caches from for the various components</param>
		/// <returns>ImportableData instance with the exported data from the default project</returns>
		ImportableData GetDataForClipboard(Project sourceProject, List<RawImportableElementDefinition> elementsToCopy, Dictionary<ImportableElementType, Dictionary<Guid, object>> elementsForCaches);
	}
}
