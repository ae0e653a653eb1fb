using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.Licensing;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Tools.CommandLineRefresher;
using Tests.Shared;
using Xunit;

// the core state is one per process: the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Refresher.Tests
{
	/// <summary>
	/// Tests of the command line refresher. They begin behind the licence check: they initialize the core (which finds no licence) and then set
	/// the state a passed check leaves, a loaded LicenseInfo, themselves by reflection, and run Startup's steps after Initialize. The application
	/// folder is the test's output folder, which holds CliRefresher.exe(.config); the test driver is put in its Drivers folder.
	/// </summary>
	public class RefresherTests : IDisposable
	{
		private readonly string _startupPath;
		private readonly string _workFolder;

		public RefresherTests()
		{
			_startupPath = AppDomain.CurrentDomain.BaseDirectory;
			_workFolder = Path.Combine(Path.GetTempPath(), "RefresherTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(_workFolder);
		}


		public void Dispose()
		{
			Directory.Delete(_workFolder, true);
		}


		[Fact]
		public void NewTableFieldInTheDatabaseShowsUpInTheSavedProjectAndCredentialsGivenAreUsedButNotStored()
		{
			string projectFile = CreateProjectWithCustomerTable();
			RefresherTestDriver.Tables["Customer"].Add("Phone");

			string output;
			int exitCode = ConsoleOutput.RunCapturingOutput(() => RefreshProject(projectFile, "cli", "secret", true, DatabaseType.Undefined, true, _startupPath), out output);

			Assert.True(exitCode == 0, output);
			Assert.Contains("Project refreshed and saved successfully.", output);
			var driver = (RefresherTestDriver)CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(RefresherTestDriver.TestDriverID, false);
			Assert.Equal("cli", driver.ConnectionElementsUsed[ConnectionElement.UserName]);
			Assert.Equal("secret", driver.ConnectionElementsUsed[ConnectionElement.Password]);
			var refreshedProject = Project.Load(projectFile);
			var customer = refreshedProject.MetaData.GetMetaDataForDriverID(RefresherTestDriver.TestDriverID).FindCatalogByName("Shop").FindSchemaByName("dbo").FindTableByName("Customer");
			Assert.Equal(new[] { "CustomerId", "CompanyName", "Phone" }, customer.Fields.Select(f => f.FieldName));
			var storedConnectionElements = refreshedProject.GetConnectionElements(RefresherTestDriver.TestDriverID);
			Assert.Equal("designer", storedConnectionElements[ConnectionElement.UserName]);
			Assert.False(storedConnectionElements.ContainsKey(ConnectionElement.Password));
		}


		[Fact]
		public void RefreshWithTheFunctionsOfTvfCallsGoneRemovesTheCallsAndTheReturnedTypedViewsMappedForThisDatabase()
		{
			string projectFile = CreateProjectWithCustomerTable();
			// refreshed as the designer does it, with its preferences: the command line refresher stops at the validation errors of the project.
			var preferences = new UserConfiguration();
			CoreStateSingleton.GetInstance().PreferencesRetrievalFunc = () => preferences;
			var project = Project.Load(projectFile);
			project.Properties.RemoveUnmappedElementsAfterRelationalModelDataSync = true;
			var dbo = project.MetaData.GetMetaDataForDriverID(RefresherTestDriver.TestDriverID).FindCatalogByName("Shop").FindSchemaByName("dbo");
			// two functions the test driver doesn't return; the typed view returned by the first has no mapping for this database, the one
			// returned by the second has a mapping without a target.
			foreach(var name in new[] { "GetCustomers", "GetOrders" })
			{
				var function = new DBTableValuedFunction(name) { Resultset = new DBStoredProcedureResultset("Resultset1") };
				dbo.TableValuedFunctions.Add(function);
				var returnedTypedView = project.CreateNewTypedViewDefinition(string.Empty, name + "Row");
				project.TypedViews.Add(returnedTypedView);
				var call = project.CreateNewTvfCallDefinition(string.Empty, name, returnedTypedView.Name);
				project.TvfCalls.Add(call);
				project.GetOrCreateGroupableModelElementMapping(call, function, false);
			}
			project.GetOrCreateGroupableModelElementMapping(project.TypedViews.Single(tv => tv.Name == "GetOrdersRow"), RefresherTestDriver.TestDriverID, true);
			var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(RefresherTestDriver.TestDriverID, false);
			var callBacks = Enum.GetValues(typeof(ProgressCallBack)).Cast<ProgressCallBack>().ToDictionary(c => c, c => (object)null);

			project.RefreshMetaData(RefresherTestDriver.TestDriverID, driver.PopulateCatalogs(callBacks, project.GetAllElementNamesFromMetaData(RefresherTestDriver.TestDriverID)), 
									preferences, callBacks);

			Assert.Empty(project.TvfCalls);
			Assert.Equal(new[] { "GetCustomersRow" }, project.TypedViews.Select(tv => tv.Name));
		}


		[Fact]
		public void DatabaseTypeWithoutRelationalModelDataInTheProjectEndsWithExitCode1()
		{
			string projectFile = CreateProjectWithCustomerTable();

			string output;
			int exitCode = ConsoleOutput.RunCapturingOutput(() => RefreshProject(projectFile, string.Empty, string.Empty, false, DatabaseType.SqlServer, false, _startupPath), out output);

			Assert.Equal(1, exitCode);
			Assert.Contains("The DatabaseType 'SqlServer' isn't present in the project.", output);
		}


		[Fact]
		public void RefreshWhoseSaveIsDeniedByAPluginEndsWithExitCode1()
		{
			string projectFile = CreateProjectWithCustomerTable();
			// a plugin bound to ProjectBeforeSave which denies the save, run as the refresher runs plugins.
			var saveDenier = new SaveDenyingPlugin();
			DesignerEventController.SubscribePluginToEvent(saveDenier, DesignerEvent.ProjectBeforeSave);
			DesignerEventController.RunPluginFunc = (plugin, arguments) => plugin.Execute();
			try
			{
				string output;
				int exitCode = ConsoleOutput.RunCapturingOutput(() => RefreshProject(projectFile, string.Empty, string.Empty, false, DatabaseType.Undefined, false, _startupPath), out output);

				Assert.Contains("Project refreshed successfully, though couldn't be saved as Save failed.", output);
				Assert.Equal(1, exitCode);
			}
			finally
			{
				DesignerEventController.DesignerEventPluginBindings.RemoveAll(b => b.BoundPlugin == saveDenier);
				DesignerEventController.RunPluginFunc = null;
			}
		}


		[Fact]
		public void OracleRelationalModelDataRefreshedWithDatabaseType6GetsTheColumnAndTheTableAddedInTheDatabaseAndIsSaved()
		{
			string catalogName;
			var connectionElements = OracleTestDatabase.GetConnectionElements(out catalogName);
			InitializeBehindLicenceCheck();
			LoadConfiguration();
			var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(OracleTestDatabase.OracleDriverID, true);
			driver.SetConnectionElements(connectionElements);
			// a schema (owner) of its own, so the database the other tests read stays as it is.
			string owner = "REFRESH" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
			OracleTestDatabase.ExecuteOnDatabase(driver, string.Format("CREATE SCHEMA {0}; CREATE TABLE {0}.product (product_id integer NOT NULL PRIMARY KEY, name varchar(40) NOT NULL)", owner));
			try
			{
				var schemaElements = new DBSchemaElementNameContainer(owner);
				schemaElements.TableNames.Add(new DBElementName("PRODUCT"));
				var catalogs = driver.PopulateCatalogs(new Dictionary<ProgressCallBack, object>(),
													   new Dictionary<string, List<DBSchemaElementNameContainer>> { { catalogName, new List<DBSchemaElementNameContainer> { schemaElements } } });
				var project = new Project();
				project.Properties.ProjectName = "OracleRefresherTest";
				project.AddMetaData(driver, catalogs);
				string projectFile = Path.Combine(_workFolder, "OracleRefresherTest.galberaj");
				Assert.True(project.Save(false, (message, caption) => DialogResult.OK, (message, caption) => { }, project.Properties.EncodingToUse, projectFile));
				CoreStateSingleton.GetInstance().PreferencesRetrievalFunc = null;
				OracleTestDatabase.ExecuteOnDatabase(driver, string.Format("ALTER TABLE {0}.product ADD COLUMN price numeric(8, 2) NULL; CREATE TABLE {0}.supplier (supplier_id integer NOT NULL PRIMARY KEY)", owner));

				string output;
				int exitCode = ConsoleOutput.RunCapturingOutput(() => RefreshProject(projectFile, string.Empty, string.Empty, false, DatabaseType.OracleODPNet, true, _startupPath), out output);

				Assert.True(exitCode == 0, output);
				Assert.Contains("Project refreshed and saved successfully.", output);
				var schema = Project.Load(projectFile).MetaData.GetMetaDataForDriverID(OracleTestDatabase.OracleDriverID).FindCatalogByName(catalogName).FindSchemaByName(owner);
				// all tables of the schema are read, as the usage text says: also the one that's new in the database.
				Assert.Equal(new[] { "PRODUCT", "SUPPLIER" }, schema.Tables.Select(t => t.Name).OrderBy(n => n));
				var product = schema.FindTableByName("PRODUCT");
				Assert.Equal(new[] { "PRODUCT_ID", "NAME", "PRICE" }, product.Fields.Select(f => f.FieldName));
				// read from the project file as the driver reads it: a NUMBER(10,0) is an Int64.
				Assert.Equal(typeof(long), product.Fields[0].TypeDefinition.DBTypeAsNETType);
				Assert.Equal("NUMBER(8,2) null", string.Format("{0}({1},{2}) {3}", product.Fields[2].DbTypeAsString, product.Fields[2].Precision, product.Fields[2].Scale,
																 product.Fields[2].IsNullable ? "null" : "not null"));
			}
			finally
			{
				OracleTestDatabase.ExecuteOnDatabase(driver, string.Format("DROP SCHEMA {0} CASCADE", owner));
			}
		}


		/// <summary>
		/// Loads the application configuration of the refresher and the core's objects, the drivers among them, as the refresher does, with
		/// the preferences the designer would have.
		/// </summary>
		private void LoadConfiguration()
		{
			var coreState = CoreStateSingleton.GetInstance();
			coreState.ConfigurationSettings = new ApplicationConfiguration(ConfigurationManager.OpenExeConfiguration(typeof(DatabaseType).Assembly.Location), _startupPath);
			coreState.LoadObjectsAndConfigData();
			var preferences = new UserConfiguration();
			coreState.PreferencesRetrievalFunc = () => preferences;
		}


		/// <summary>
		/// Initializes the core state with the test's application folder, sets the licence state the licence check leaves when it passes, and
		/// creates and saves a project with the relational model data of the test driver's database: catalog Shop, schema dbo, with the table 
		/// Customer (CustomerId, CompanyName), retrieved with the user name 'designer'.
		/// </summary>
		/// <returns>the project file</returns>
		private string CreateProjectWithCustomerTable()
		{
			InitializeBehindLicenceCheck();
			LoadConfiguration();
			var coreState = CoreStateSingleton.GetInstance();

			RefresherTestDriver.Tables.Clear();
			RefresherTestDriver.Tables.Add("Customer", new List<string> { "CustomerId", "CompanyName" });
			var driver = coreState.GetDriverInstanceFromCache(RefresherTestDriver.TestDriverID, false);
			driver.SetConnectionElements(new Dictionary<ConnectionElement, string> { { ConnectionElement.InitialCatalog, "Shop" }, { ConnectionElement.UserName, "designer" } });
			var dbo = new DBSchemaElementNameContainer("dbo");
			dbo.TableNames.Add(new DBElementName("Customer"));
			var catalogs = driver.PopulateCatalogs(new Dictionary<ProgressCallBack, object>(), 
												   new Dictionary<string, List<DBSchemaElementNameContainer>> { { "Shop", new List<DBSchemaElementNameContainer> { dbo } } });

			var project = new Project();
			project.Properties.ProjectName = "RefresherTest";
			project.AddMetaData(driver, catalogs);
			string projectFile = Path.Combine(_workFolder, "RefresherTest.galberaj");
			Assert.True(project.Save(false, (message, caption) => DialogResult.OK, (message, caption) => { }, project.Properties.EncodingToUse, projectFile));
			// the refresher sets its own preferences.
			coreState.PreferencesRetrievalFunc = null;
			return projectFile;
		}


		/// <summary>
		/// Runs the refresher's steps after the licence check (Startup.RefreshProject, internal to the program).
		/// </summary>
		private int RefreshProject(string projectFile, string userId, string password, bool overwriteCredentials, DatabaseType dbType, bool showErrorLog, string startupPath)
		{
			var refreshProject = typeof(DatabaseType).Assembly.GetType("SD.GalbeRa.Tools.CommandLineRefresher.Startup").GetMethod("RefreshProject", BindingFlags.Static | BindingFlags.NonPublic);
			return (int)refreshProject.Invoke(null, new object[] { projectFile, userId, password, overwriteCredentials, dbType, showErrorLog, startupPath });
		}


		/// <summary>
		/// Plugin which denies the action of the 'Before' event it's bound to.
		/// </summary>
		private class SaveDenyingPlugin : PluginBase
		{
			public override void Execute()
			{
				this.ExecutionResult = false;
			}
		}


		private void InitializeBehindLicenceCheck()
		{
			Action<string, string> ignore = (message, caption) => { };
			var coreState = CoreStateSingleton.GetInstance();
			coreState.Initialize(_startupPath, ignore, ignore, ignore);
			LicenceState.SetAsAfterPassedCheck(coreState, _startupPath, "Refresher.Tests", LicenseType.Professional);

			// the drivers folder of the application folder holds the test driver.
			string driverFolder = Path.Combine(_startupPath, "Drivers", "RefresherTest");
			Directory.CreateDirectory(driverFolder);
			string assemblyFile = new Uri(typeof(RefresherTestDriver).Assembly.CodeBase).LocalPath;
			string destinationFile = Path.Combine(driverFolder, Path.GetFileName(assemblyFile));
			// a copy put there by an earlier build is replaced; one put there by an earlier test of this run may be loaded already.
			if(!File.Exists(destinationFile) || (File.GetLastWriteTimeUtc(destinationFile) < File.GetLastWriteTimeUtc(assemblyFile)))
			{
				File.Copy(assemblyFile, destinationFile, true);
				File.WriteAllText(Path.Combine(driverFolder, "driver.config"),
								  "<databaseDriver><shortName>RefresherTest</shortName><name>Refresher test driver</name><databaseName>Test database</databaseName>" +
								  "<databaseShortName>Test</databaseShortName><assemblyFilename>Refresher.Tests.dll</assemblyFilename><namespace>Refresher.Tests</namespace>" +
								  "<className>RefresherTestDriver</className><driverID>" + RefresherTestDriver.TestDriverID + "</driverID>" +
								  "<dynamicQueryEngineNamespace>Refresher.Tests</dynamicQueryEngineNamespace><caseSensitiveElementNames>false</caseSensitiveElementNames></databaseDriver>");
			}
			// and the Oracle driver of the build, with its client.
			string oracleDriverFolder = Path.Combine(_startupPath, "Drivers", "OracleODPNET");
			Directory.CreateDirectory(oracleDriverFolder);
			foreach(var file in Directory.GetFiles(Path.Combine(OracleTestDatabase.GetBuildApplicationFolder(), "Drivers", "OracleODPNET")))
			{
				File.Copy(file, Path.Combine(oracleDriverFolder, Path.GetFileName(file)), true);
			}
			// the other folders the application folder has.
			foreach(var folder in new[] { "Plugins", "TypeConverters", "Frameworks", Path.Combine("SharedTemplates", "Tasks"), Path.Combine("SharedTemplates", "Templates") })
			{
				Directory.CreateDirectory(Path.Combine(_startupPath, folder));
			}
		}
	}
}
