using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Exceptions;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using Tests.Shared;
using Xunit;

namespace Importer.Tests
{
	/// <summary>
	/// Tests of the EDMX importer (021), called as the designer's import wizard calls it: the importer the core loaded from the plug-ins folder,
	/// its source grid, the first level info, the second level info of the selected elements, and the import into the project.
	/// </summary>
	public class EdmxImporterTests
	{
		/// <summary>
		/// The Oracle EDMX fills the meta-data and mappings under this driver ID.
		/// </summary>
		private const string OracleDriverID = "A8034CB0-319D-4cdd-BC7D-1E7CFDBA3B74";
		/// <summary>
		/// The program folder is the core's root and the source of the Data files. It is also the
		/// lock for the one-time start.
		/// </summary>
		private static readonly string _programFolder = Path.GetDirectoryName(typeof(CoreState).Assembly.Location);


		[Fact]
		public void OracleEdmxImportedWithMappingsGivesModelAndMappedRelationalModelDataWhichSaveAndReopenKeep()
		{
			var importer = StartWizardWithEdmxImporter();
			var collector = importer.CreateSourceDataCollector();
			var sourceGrid = collector.CreatePropertyBagForProperties();
			// the wizard doesn't go on without a file name.
			Assert.False(collector.IsReady);
			// The file name is set through TypeDescriptor, as the wizard's property grid sets it.
			TypeDescriptor.GetProperties(sourceGrid)["EDMXFilename"].SetValue(sourceGrid, CopyToTempFolder("Shop.edmx"));
			Assert.True(collector.IsReady);

			var firstLevelInfo = importer.GetFirstLevelInfo();
			// Address is in the source list but ends up as a value type, not an entity. The names
			// are sorted so source order doesn't matter.
			Assert.Equal(new[] { "Address", "BusinessCustomer", "Customer", "Order", "Product" }, firstLevelInfo.Select(e => e.SourceName).OrderBy(n => n).ToArray());
			firstLevelInfo.ForEach(e => e.ImportElement = true);
			importer.ImportSuperTypesAutomatically = true;
			importer.ImportMappingsAndRelationalModelData = true;
			var dataToImport = importer.GetSecondLevelInfo(firstLevelInfo.Where(e => e.ImportElement).ToList());
			var project = new Project();
			project.ImportData(dataToImport, CoreStateSingleton.GetInstance().CurrentPreferences);

			// The project file goes next to the copied EDMX in its own temp folder.
			string projectFile = Path.Combine(Path.GetDirectoryName((string)TypeDescriptor.GetProperties(sourceGrid)["EDMXFilename"].GetValue(sourceGrid)), "Shop.galberaj");
			project.Properties.ProjectLocationPathFilename = projectFile;
			// Save answers Yes to every question and turns any error message into an exception, so
			// a failed save shows its message.
			Assert.True(project.Save(false, (m, c) => DialogResult.Yes, (m, c) => throw new InvalidOperationException(m), EncodingType.Utf8, projectFile));
			// The same checks run on the project in memory and on the one reloaded from disk, so
			// saving and reopening must keep everything.
			foreach(var projectToCheck in new[] { project, Project.Load(projectFile) })
			{
				var entities = projectToCheck.EntityModel.Vertices.ToDictionary(e => e.Name);
				Assert.Equal(new[] { "BusinessCustomer", "Customer", "Line", "Order", "Product" }, entities.Keys.OrderBy(n => n).ToArray());
				Assert.Equal(entities["Customer"], entities["BusinessCustomer"].GetSuperType());
				var address = projectToCheck.ValueTypes.Single(vt => vt.Name == "Address");
				Assert.Equal(address, entities["Customer"].Fields.Single(f => f.Name == "Address").FieldType);
				var customerOrders = projectToCheck.GetAllNormalRelationships().Single(r => r.EntityPkSide == entities["Customer"]);
				Assert.Equal(entities["Order"], customerOrders.EntityFkSide);
				Assert.Equal("CustomerId", customerOrders.GetFkFieldsFromFkSide().Single().Name);
				var orderProducts = projectToCheck.GetAllIndirectRelationships().Single();
				Assert.Equal(new[] { entities["Order"], entities["Product"] }, new[] { orderProducts.StartVertex, orderProducts.EndVertex });

				var tables = projectToCheck.MetaData.GetMetaDataForDriverID(OracleDriverID).PopulatedCatalogs.SelectMany(c => c.Schemas).SelectMany(s => s.Tables)
											   .ToDictionary(t => t.Name);
				// The sort is ordinal so '_' (0x5F) sorts after 'S' (0x53), which puts ORDERS
				// before ORDER_LINE on every culture.
				Assert.Equal(new[] { "CUSTOMER", "ORDERS", "ORDER_LINE", "PRODUCT" }, tables.Keys.OrderBy(n => n, StringComparer.Ordinal).ToArray());
				Assert.Equal("NUMBER", tables["PRODUCT"].Fields.Single(f => f.FieldName == "PRICE").DbTypeAsString);
				Assert.Equal(tables["CUSTOMER"], tables["ORDERS"].ForeignKeyConstraints.Single().PKSide);
				var mappings = projectToCheck.MappingData.GetAllEntitiesWithTheirMappingsForDatabase(OracleDriverID);
				Assert.Equal(tables["CUSTOMER"], mappings[entities["Customer"]].MappedTarget);
				Assert.Equal(tables["ORDER_LINE"], mappings[entities["Line"]].MappedTarget);
				var orderMapping = mappings[entities["Order"]];
				Assert.Equal("ORDER_DATE", orderMapping.GetFieldMappingOfField(entities["Order"].Fields.Single(f => f.Name == "OrderDate")).MappedTarget.FieldName);
				// The Address value type's fields are mapped onto Customer's table. Street is
				// found through the field it refers to.
				var streetMapping = mappings[entities["Customer"]].FieldMappings.Single(fm => fm.MappedFieldWrapper.ReferredField.Name == "Street");
				Assert.Equal("STREET", streetMapping.MappedTarget.FieldName);
			}
		}


		[Fact]
		public void EdmxOfDatabaseWithoutDriverEndsInCouldNotLoadProvider()
		{
			var importer = StartWizardWithEdmxImporter();
			var sourceGrid = importer.CreateSourceDataCollector().CreatePropertyBagForProperties();
			TypeDescriptor.GetProperties(sourceGrid)["EDMXFilename"].SetValue(sourceGrid, CopyToTempFolder("Sql.edmx"));

			var exception = Assert.Throws<ImporterAbortException>(() => importer.GetFirstLevelInfo());

			Assert.Equal("Could not load provider 'System.Data.SqlClient'.", exception.Message);
		}


		/// <summary>
		/// Starts the core behind the licence check, as the designer does (once), and returns the EDMX importer from the importers the import 
		/// wizard offers.
		/// </summary>
		private static IImporter StartWizardWithEdmxImporter()
		{
			// The core is shared by all tests and started only once, so the check and the start
			// are done under one lock.
			lock(_programFolder)
			{
				var coreState = CoreStateSingleton.GetInstance();
				if(!coreState.IsInitialized)
				{
					LicenceState.SetAsAfterPassedCheck(coreState, _programFolder, "Importer.Tests", LicenseType.Trial);
					var preferences = new UserConfiguration();
					coreState.PreferencesRetrievalFunc = () => preferences;
					coreState.ConfigurationSettings = new ApplicationConfiguration(ConfigurationManager.OpenExeConfiguration(typeof(EdmxImporterTests).Assembly.Location), _programFolder);
					coreState.LoadObjectsAndConfigData();
				}
				// The importer is picked by its description. Single fails if none or several
				// match.
				return coreState.LoadedImporterStore.GetAsListWithImportersReset().Single(i => i.Description == "EntityFramework EDMX importer");
			}
		}


		private static string CopyToTempFolder(string dataFile)
		{
			// Each copy gets a unique folder, so tests never share data files or project files.
			string folder = Path.Combine(Path.GetTempPath(), "GalbeRaImporterTests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string toReturn = Path.Combine(folder, dataFile);
			File.Copy(Path.Combine(_programFolder, "Data", dataFile), toReturn);
			return toReturn;
		}
	}
}
