using System;
using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;

namespace SD.GalbeRa.Importers.EdmxImporter
{
	/// <summary>
	/// Concrete implementation to import information from an EDMX file.
	/// </summary>
	[Serializable]
	public class ImportInformationRetriever : ImportInformationRetrieverBase
	{
		#region Class Member Declarations
		/// <summary>
		/// Set only by GetFirstLevelInfo, so GetSecondLevelInfo must not run before it or this is
		/// still null.
		/// </summary>
		private EdmxToImportableHelper _edmx2ImportableHelper;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public ImportInformationRetriever()
		{
		}


		#region Class Interface

		/// <summary>
		/// Gets / sets the name of the EDMX file.
		/// </summary>
		/// <value>The name of the edmx file.</value>
		public string EdmxFileName
		{
			get;
			set;
		}


		/// <summary>
		/// Second phase of the import information retrieving process. The element definitions which were returned by GetFirstLevelInfo which were selected by the user
		/// therefore are provided as the parameter to this method. Using this set of definitions, construct ImportableData for all elements in this set (so only second level stuff),
		/// and return that to the caller. It should mirror the not selected elements as well but with the property ToImport set to false.
		/// </summary>
		/// <param name="elementsToImport">The list of definitions which were selected to import.</param>
		/// <returns>ImportableData instance with the elements collected which can be imported using the selected definitions.</returns>
		public override ImportableData GetSecondLevelInfo(List<RawImportableElementDefinition> elementsToImport)
		{
			ImportableData toReturn = new ImportableData();

			// Entities and value types go in first, because the relationship, inheritance,
			// shortcut and mapping steps below work on what is already in toReturn.
			_edmx2ImportableHelper.DetermineEntitiesToImport(toReturn, elementsToImport, this.ImportSuperTypesAutomatically);
			_edmx2ImportableHelper.DetermineValueTypesToImport(toReturn, elementsToImport);
			// Normal relationships are settled before indirect ones, and inheritance edges before
			// type shortcuts; keep this order when adding steps.
			_edmx2ImportableHelper.DetermineNormalRelationshipsToImport(toReturn);
			_edmx2ImportableHelper.DetermineIndirectRelationshipsToImport(toReturn);
			_edmx2ImportableHelper.DetermineInheritanceEdgesToImport(toReturn);
			_edmx2ImportableHelper.DetermineTypeShortcutsToImport(toReturn);
			// Mappings and relational metadata are optional and are gathered only when the user
			// asked for them, after all model elements are known.
			if(this.ImportMappingsAndRelationalModelData)
			{
				_edmx2ImportableHelper.DetermineMappingsAndMetaDataToImport(toReturn);
			}

			return toReturn;
		}


		/// <summary>
		/// Get first level info. Collects all entity and value type definitions on the first level. This function will be called to show the user a selection dialog with available
		/// elements and let him make a subset of this collection. Based on the elements returned from this method the subset of elements will be sent back by the caller to the
		/// GetSecondLevelInfo() method which derives all other information required (second level information).
		/// </summary>
		/// <returns>All elements which can be imported in raw format which will be shown to the user.</returns>
		public override List<RawImportableElementDefinition> GetFirstLevelInfo()
		{
			// Three sub-tasks are announced but only two are started and completed below, so the
			// progress display never reaches three of three.
			base.SubTaskProgressInitHandler(3);

			// A new helper is built on every call, so each selection pass reads the current EDMX
			// file and discards any earlier state.
			InitializeImportableHelper();
			List<RawImportableElementDefinition> toReturn = new List<RawImportableElementDefinition>();
			
			// collect everything
			base.SubTaskProgressTaskStartHandler("Obtaining raw entity elements");
			_edmx2ImportableHelper.GetRawEntities(toReturn);
			base.SubTaskProgressTaskCompletedHandler();

			base.SubTaskProgressTaskStartHandler("Obtaining raw value type elements");
			_edmx2ImportableHelper.GetRawValueTypes(toReturn);
			base.SubTaskProgressTaskCompletedHandler();

			return toReturn;
		}
		#endregion

		#region Class Private Impl
		/// <summary>
		/// Initializes the importable helper.
		/// </summary>
		private void InitializeImportableHelper()
		{
			_edmx2ImportableHelper = new EdmxToImportableHelper(this.EdmxFileName, this.EntryExeLocation);
		}
		#endregion
	}
}
