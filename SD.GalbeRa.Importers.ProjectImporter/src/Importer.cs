using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.Importers.ProjectImporter
{
	/// <summary>
	/// Importer of the elements of another GalbeRa project. It's also the copy/paste producer controller of the designer: the elements copied
	/// are produced from the project they're copied from as the data to paste.
	/// </summary>
	public class Importer : ImporterBase<ImportInformationRetriever>, ICopyPasteProducerController
	{
		/// <summary>
		/// Creates the source locator control.
		/// </summary>
		/// <returns>Control instance assigned to the property Locator and returned as well</returns>
		public override Control CreateSourceLocatorControl()
		{
			if(this.Locator == null)
			{
				this.Locator = new SourceLocator();
			}
			return this.Locator;
		}


		/// <summary>
		/// Creates the information retriever and passes it the project file to import from.
		/// </summary>
		protected override void CreateRetriever()
		{
			base.CreateRetriever();
			this.InformationRetriever.ProjectFilename = ((SourceLocator)CreateSourceLocatorControl()).ProjectFilename;
		}


		/// <summary>
		/// Copies the data specified in elementsToCopy from the sourceProject into an ImportableData instance, which is to be placed onto the clipboard.
		/// </summary>
		/// <param name="sourceProject">Project to export data from</param>
		/// <param name="elementsToCopy">List of elements to export into the data clipboard</param>
		/// <param name="elementsForCaches">List of all available elements per element type to build caches from for the various components</param>
		/// <returns>ImportableData instance with the exported data from the project</returns>
		public ImportableData GetDataForClipboard(Project sourceProject, List<RawImportableElementDefinition> elementsToCopy, 
												  Dictionary<ImportableElementType, Dictionary<Guid, object>> elementsForCaches)
		{
			ICopyPasteDataProducer producer = new ImportInformationRetriever
											  {
												  ImportSuperTypesAutomatically = this.ImportSuperTypesAutomatically,
												  ImportMappingsAndRelationalModelData = this.ImportMappingsAndRelationalModelData
											  };
			producer.SetSourceProject(sourceProject);
			foreach(var kvp in elementsForCaches)
			{
				producer.SetFirstLevelCaches(kvp.Value, kvp.Key);
			}
			return producer.GetSecondLevelInfo(elementsToCopy);
		}


		/// <summary>
		/// Gets the description of the importer.
		/// </summary>
		public override string Description
		{
			get { return "GalbeRa project importer"; }
		}
	}
}
