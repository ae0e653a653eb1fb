using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using Tests.Shared;
using Xunit;

// the core state is one per process: the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OracleDriver.Tests
{
	/// <summary>
	/// Tests of the Oracle driver (018), begun behind the licence check: the core is started with the build's application folder and its
	/// GalbeRa.exe.config, as the designer starts it, with the state a passed licence check leaves set by reflection. The driver is the one
	/// the core loads from the Drivers folder.
	/// </summary>
	public class OracleDriverTests
	{
		[Fact]
		public void DriverReadsTablesViewsConstraintsAcrossSchemasSequenceProcedureAndCommentsOfTheTestDatabase()
		{
			string catalogName;
			var connectionElements = OracleTestDatabase.GetConnectionElements(out catalogName);
			var driver = StartCoreAsTheDesignerAndGetOracleDriver();
			driver.SetConnectionElements(connectionElements);
			var sales = new DBSchemaElementNameContainer("SALES");
			sales.TableNames.AddRange(new[] { new DBElementName("CUSTOMER"), new DBElementName("SALES_ORDER") });
			sales.ViewNames.Add(new DBElementName("CUSTOMER_ORDERS"));
			sales.StoredProcedureNames.Add(new DBElementName("GET_CUSTOMER_ORDERS"));
			var hr = new DBSchemaElementNameContainer("HR");
			hr.TableNames.Add(new DBElementName("EMPLOYEE"));

			var catalog = driver.PopulateCatalogs(new Dictionary<ProgressCallBack, object>(),
												  new Dictionary<string, List<DBSchemaElementNameContainer>> { { catalogName, new List<DBSchemaElementNameContainer> { sales, hr } } }).Single();

			Assert.Empty(catalog.ErrorLog);
			Assert.All(catalog.Schemas, s => Assert.Empty(s.ErrorLog.Select(e => e.ErrorDescription)));
			var salesSchema = catalog.FindSchemaByName("SALES");
			var hrSchema = catalog.FindSchemaByName("HR");
			var customer = salesSchema.FindTableByName("CUSTOMER");
			Assert.Equal(new[] { "CUSTOMER_ID", "COMPANY_NAME", "EMAIL" }, customer.Fields.Select(f => f.FieldName));
			Assert.Equal(new[] { "NUMBER(10,0) not null", "VARCHAR2(80) not null", "VARCHAR2(120) null" },
						 customer.Fields.Select(f => string.Format("{0}{1} {2}", f.DbTypeAsString, f.DbTypeAsString == "NUMBER" ? "(" + f.Precision + "," + f.Scale + ")" : "(" + f.Length + ")",
																   f.IsNullable ? "null" : "not null")));
			Assert.Equal(typeof(long), customer.Fields[0].TypeDefinition.DBTypeAsNETType);
			Assert.Equal(new[] { "CUSTOMER_ID" }, customer.PrimaryKeyFields.Select(f => f.FieldName));
			var uniqueConstraint = Assert.Single(customer.UniqueConstraints);
			Assert.Equal("UC_CUSTOMER_EMAIL", uniqueConstraint.ConstraintName);
			Assert.Equal(new[] { "EMAIL" }, uniqueConstraint.Fields.Select(f => f.FieldName));
			Assert.Equal("The customers", customer.CustomProperties["Description"]);
			Assert.Equal("The name of the customer's company", customer.Fields[1].CustomProperties["Description"]);

			// the foreign keys, one to the table of the other schema, and one of the other schema's table to itself.
			var order = salesSchema.FindTableByName("SALES_ORDER");
			var employee = hrSchema.FindTableByName("EMPLOYEE");
			Assert.Equal(new[] { "FK_SALES_ORDER_CUSTOMER: CUSTOMER_ID -> SALES.CUSTOMER.CUSTOMER_ID", "FK_SALES_ORDER_EMPLOYEE: SOLD_BY -> HR.EMPLOYEE.EMPLOYEE_ID" },
						 order.ForeignKeyConstraints.Select(DescribeForeignKey).OrderBy(d => d));
			Assert.Equal(new[] { "FK_EMPLOYEE_MANAGER: MANAGER_ID -> HR.EMPLOYEE.EMPLOYEE_ID" }, employee.ForeignKeyConstraints.Select(DescribeForeignKey));
			Assert.True(order.ForeignKeyConstraints.All(fk => fk.CheckIfIsValid()));
			Assert.Equal(new[] { "ORDER_ID" }, order.PrimaryKeyFields.Select(f => f.FieldName));
			Assert.Equal(new[] { 12, 2 }, new[] { order.Fields[3].Precision, order.Fields[3].Scale });

			var view = Assert.Single(salesSchema.Views);
			Assert.Equal(new[] { "CUSTOMER_ID", "COMPANY_NAME", "ORDER_ID", "ORDER_DATE" }, view.Fields.Select(f => f.FieldName));
			Assert.Equal("DATE", view.Fields[3].DbTypeAsString);
			Assert.Equal("SALES.ORDER_SEQ", Assert.Single(salesSchema.Sequences).FullName);
			var procedure = Assert.Single(salesSchema.StoredProcedures);
			Assert.Equal("GET_CUSTOMER_ORDERS", procedure.Name);
			Assert.Equal(new[] { "P_CUSTOMER_ID Input NUMBER", "P_ORDER_COUNT Output NUMBER", "P_ORDERS Output REF CURSOR" },
						 procedure.Parameters.Values.OrderBy(p => p.OrdinalPosition).Select(p => p.ParameterName + " " + p.Direction + " " + p.DbTypeAsString));
			Assert.Equal(1, procedure.NumberOfResultsets);
		}


		[Fact]
		public void RelationalModelDataMadeFromTheEntityModelHasOracleTypesAndTheForeignKeyOfTheRelationship()
		{
			var driver = StartCoreAsTheDesignerAndGetOracleDriver();
			var project = new Project();
			project.Properties.ProjectName = "ModelFirst";
			var customer = project.AddNewEntity(string.Empty, "Customer");
			TestFields.AddField(project, customer, "CustomerId", "int", true, 0);
			TestFields.AddField(project, customer, "CompanyName", "string", false, 50);
			TestFields.AddField(project, customer, "CreditLimit", "decimal", false, 0);
			customer.Fields.Single(f => f.Name == "CreditLimit").Precision = 18;
			var order = project.AddNewEntity(string.Empty, "Order");
			TestFields.AddField(project, order, "OrderId", "int", true, 0);
			TestFields.AddField(project, order, "OrderDate", "datetime", false, 0);
			project.AddRelationship(new NormalRelationshipEdge(customer, order, EntityRelationshipType.OneToMany, "Orders", "Customer", false));

			AddRelationalModelDataMadeFromTheEntityModel(project, driver);

			var tables = project.MetaData.GetMetaDataForDriverID(OracleTestDatabase.OracleDriverID).PopulatedCatalogs.Single().Schemas.SelectMany(s => s.Tables).ToList();
			Assert.Equal(new[] { "Customer: CompanyName VARCHAR2(50), CreditLimit DECIMAL, CustomerId INTEGER", "Order: CustomerCustomerId INTEGER, OrderDate DATE, OrderId INTEGER" },
						 tables.OrderBy(t => t.Name).Select(t => t.Name + ": " + string.Join(", ", t.Fields.OrderBy(f => f.FieldName)
																										.Select(f => f.FieldName + " " + f.DbTypeAsString + (f.Length > 0 ? "(" + f.Length + ")" : string.Empty)))));
			// the column of the decimal field is read back (from the project file or the database) as a decimal.
			var creditLimit = tables.Single(t => t.Name == "Customer").Fields.Single(f => f.FieldName == "CreditLimit");
			Assert.Equal(typeof(decimal), driver.ConvertDBTypeToNETType(creditLimit.TypeDefinition.DBType, creditLimit.Precision, creditLimit.Scale));
			var orderTable = tables.Single(t => t.Name == "Order");
			Assert.Equal(new[] { "CustomerCustomerId -> Customer.CustomerId" },
						 orderTable.ForeignKeyConstraints.Select(fk => fk.ForeignKeyFields.Single().FieldName + " -> " + fk.PKSide.Name + "." + fk.PrimaryKeyFields.Single().FieldName));
		}


		[Fact]
		public void FieldOfASubTypeInATargetPerEntityHierarchyGetsANullableColumnOfItsOwnInTheTableOfTheRoot()
		{
			var driver = StartCoreAsTheDesignerAndGetOracleDriver();
			var project = new Project();
			project.Properties.ProjectName = "ModelFirstHierarchy";
			var person = project.AddNewEntity(string.Empty, "Person");
			TestFields.AddField(project, person, "PersonId", "int", true, 0);
			TestFields.AddField(project, person, "PersonName", "string", false, 20);
			var student = project.AddNewEntity(string.Empty, "Student");
			TestFields.AddField(project, student, "School", "string", false, 20);
			person.InheritanceType = InheritanceHierarchyType.TargetPerEntityHierarchy;
			project.SetSuperTypeForEntity(student, person, InheritanceHierarchyType.TargetPerEntityHierarchy);

			AddRelationalModelDataMadeFromTheEntityModel(project, driver);

			var personTable = project.MetaData.GetMetaDataForDriverID(OracleTestDatabase.OracleDriverID).PopulatedCatalogs.Single().Schemas.SelectMany(s => s.Tables).Single();
			Assert.Equal("Person", personTable.Name);
			Assert.Equal(new[] { "PersonId", "PersonName", "School null" }, personTable.Fields.Select(f => f.FieldName + (f.IsNullable ? " null" : string.Empty)).OrderBy(n => n));
		}


		[Fact]
		public void ProcedureReverseEngineeredToAStoredProcedureCallGetsTheParametersACallPassesAndValidatesAndIsLoadedAgainFromTheSavedProject()
		{
			// the data source host:port/database without an initial catalog: the catalog is named as the driver reads the names.
			var connectionElements = OracleTestDatabase.GetConnectionElements(out _);
			connectionElements.Remove(ConnectionElement.InitialCatalog);
			var driver = StartCoreAsTheDesignerAndGetOracleDriver();
			driver.SetConnectionElements(connectionElements);
			string catalogName = driver.RetrieveAllElementNames().Keys.Single();
			var sales = new DBSchemaElementNameContainer("SALES");
			sales.StoredProcedureNames.Add(new DBElementName("GET_CUSTOMER_ORDERS"));
			var project = new Project();
			project.AddMetaData(driver, driver.PopulateCatalogs(new Dictionary<ProgressCallBack, object>(),
																new Dictionary<string, List<DBSchemaElementNameContainer>> { { catalogName, new List<DBSchemaElementNameContainer> { sales } } }));
			var procedure = project.MetaData.GetMetaDataForDriverID(OracleTestDatabase.OracleDriverID).FindCatalogByName(catalogName).FindSchemaByName("SALES")
								   .FindStoredProcedureByName("GET_CUSTOMER_ORDERS");
			var rawDefinitions = new List<RawElementDefinition>();
			rawDefinitions.Add(new RawElementDefinition(procedure, "Sales", "GetCustomerOrders", false, rawDefinitions, project, false, new HashSet<string>(), string.Empty));

			var spCall = project.CreateNewSPCallDefinitionsFromRawDefinitions(rawDefinitions).Single();

			// the REF CURSOR parameter returns the procedure's resultset: the call passes no value for it.
			Assert.Equal(new[] { "PCustomerId", "POrderCount" }, spCall.Fields.Select(f => f.Name));
			Assert.True(project.ValidateModelElements());
			Assert.True(project.ValidateMappings());
			// the project file refers to the call's target by catalog:schema:element, which is found again when the project is loaded.
			string projectFolder = Path.Combine(Path.GetTempPath(), "OracleDriverTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(projectFolder);
			try
			{
				string projectFile = Path.Combine(projectFolder, "Procedure.galberaj");
				Assert.True(project.Save(false, (message, caption) => DialogResult.OK, (message, caption) => { }, project.Properties.EncodingToUse, projectFile));
				var loadedCall = Project.Load(projectFile).GetAllSPCallsWithTheirMappingsForDatabase(OracleTestDatabase.OracleDriverID).Single();
				Assert.Equal("SALES.GET_CUSTOMER_ORDERS", loadedCall.Value.MappedTarget.FullName);
			}
			finally
			{
				Directory.Delete(projectFolder, true);
			}
		}


		[Fact]
		public void SqlEditorOpenedWithoutConnectionElementsRunsItsQueryOnACatalogOfTheProjectOnceTheyAreGiven()
		{
			var driver = StartCoreAsTheDesignerAndGetOracleDriver();
			// the SQL editor opens on a database the project has no relational model data of without connection elements and shows the
			// connection string; the user then specifies them.
			driver.SetConnectionElements(new Dictionary<ConnectionElement, string>());
			Assert.Equal("data source=;user id=;password=;persist security info=false;", driver.GetConnectionStringToUse());
			driver.SetConnectionElements(OracleTestDatabase.GetConnectionElements(out _));
			// the SQL editor runs its SQL through the query execution controller, in the catalog picked: a catalog made by the designer.
			var controller = new QueryExecutionController
							{
								DriverToUse = driver, ActiveCatalog = "Default", IsBatch = false,
								SqlQueriesToExecute = "SELECT TABLE_NAME FROM ALL_TABLES WHERE OWNER = 'SALES' ORDER BY TABLE_NAME"
							};

			controller.Execute();

			Assert.Null(controller.ExecutionResults.ExceptionCaughtDuringExecution);
			var rows = Assert.Single(Assert.Single(controller.ExecutionResults.QueryResults).ResultsetTables).Rows.Cast<DataRow>();
			Assert.Equal(new[] { "CUSTOMER", "SALES_ORDER" }, rows.Select(r => (string)r[0]));
		}


		[Fact]
		public void NamesReadThroughTheDriverAreRetrievedAsCheckedAndComePrecheckedAndRefreshedWhenReadAgain()
		{
			string catalogName;
			var connectionElements = OracleTestDatabase.GetConnectionElements(out catalogName);
			var driver = StartCoreAsTheDesignerAndGetOracleDriver();
			driver.SetConnectionElements(connectionElements);
			// a schema (owner) of its own, so the database the other tests read stays as it is.
			string owner = "WIZARD" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
			OracleTestDatabase.ExecuteOnDatabase(driver, string.Format("CREATE SCHEMA {0}; CREATE TABLE {0}.product (product_id integer NOT NULL PRIMARY KEY, name varchar(40) NOT NULL, " +
													"created_by integer NULL REFERENCES hr.employee (employee_id)); " +
													"CREATE TABLE {0}.supplier (supplier_id integer NOT NULL PRIMARY KEY); CREATE VIEW {0}.product_names AS SELECT name FROM {0}.product; " +
													"CREATE FUNCTION {0}.count_products() RETURNS integer LANGUAGE sql AS 'SELECT count(*)::integer FROM {0}.product'", owner));
			try
			{
				// the names the wizard lists: the owners of the catalog with the names of their elements.
				var namesInDatabase = driver.RetrieveAllElementNames();
				var ownerNames = namesInDatabase[catalogName].Single(c => c.SchemaName == owner);
				Assert.Equal(new[] { "PRODUCT", "SUPPLIER" }, ownerNames.TableNames.Select(n => n.Name).OrderBy(n => n));
				Assert.Equal(new[] { "PRODUCT_NAMES" }, ownerNames.ViewNames.Select(n => n.Name));
				Assert.Equal(new[] { "COUNT_PRODUCTS" }, ownerNames.StoredProcedureNames.Select(n => n.Name));
				Assert.Equal(new[] { "ORDER_SEQ" }, namesInDatabase[catalogName].Single(c => c.SchemaName == "SALES").SequenceNames.Select(n => n.Name));

				// the names checked are retrieved and added to the project.
				var checkedNames = new DBSchemaElementNameContainer(owner);
				checkedNames.TableNames.Add(ownerNames.TableNames.Single(n => n.Name == "PRODUCT"));
				checkedNames.ViewNames.AddRange(ownerNames.ViewNames);
				checkedNames.StoredProcedureNames.AddRange(ownerNames.StoredProcedureNames);
				var project = new Project();
				project.AddMetaData(driver, driver.PopulateCatalogs(new Dictionary<ProgressCallBack, object>(), 
																	new Dictionary<string, List<DBSchemaElementNameContainer>> { { catalogName, new List<DBSchemaElementNameContainer> { checkedNames } } }));

				// a column added in the database: read again, the names of the project's elements come prechecked, and a retrieval of them refreshes the project.
				OracleTestDatabase.ExecuteOnDatabase(driver, string.Format("ALTER TABLE {0}.product ADD COLUMN price numeric(8, 2) NULL", owner));
				var namesInProject = project.GetAllElementNamesFromMetaData(OracleTestDatabase.OracleDriverID);
				var projectOwnerNames = namesInProject[catalogName].Single(c => c.SchemaName == owner);
				var ownerNamesNow = driver.RetrieveAllElementNames()[catalogName].Single(c => c.SchemaName == owner);
				Assert.Equal(new[] { "COUNT_PRODUCTS", "PRODUCT", "PRODUCT_NAMES" }, 
							 ownerNamesNow.TableNames.Where(n => projectOwnerNames.TableNames.Any(e => e.Name == n.Name))
											.Concat(ownerNamesNow.ViewNames.Where(n => projectOwnerNames.ViewNames.Any(e => e.Name == n.Name)))
											.Concat(ownerNamesNow.StoredProcedureNames.Where(n => projectOwnerNames.StoredProcedureNames.Any(e => e.Name == n.Name)))
											.Select(n => n.Name).OrderBy(n => n));
				var callBacks = Enum.GetValues(typeof(ProgressCallBack)).Cast<ProgressCallBack>().ToDictionary(c => c, c => (object)null);
				project.RefreshMetaData(OracleTestDatabase.OracleDriverID, driver.PopulateCatalogs(callBacks, namesInProject), CoreStateSingleton.GetInstance().CurrentPreferences, callBacks);
				var schema = project.MetaData.GetMetaDataForDriverID(OracleTestDatabase.OracleDriverID).FindCatalogByName(catalogName).FindSchemaByName(owner);
				var product = schema.FindTableByName("PRODUCT");
				Assert.Equal(new[] { "PRODUCT_ID", "NAME", "CREATED_BY", "PRICE" }, product.Fields.Select(f => f.FieldName));
				// the foreign key to the table of a schema not retrieved is left out.
				Assert.Empty(product.ForeignKeyConstraints);
				Assert.Equal(new[] { "PRODUCT" }, schema.Tables.Select(t => t.Name));
			}
			finally
			{
				OracleTestDatabase.ExecuteOnDatabase(driver, string.Format("DROP SCHEMA {0} CASCADE", owner));
			}
		}


		private static string DescribeForeignKey(DBForeignKeyConstraint fk)
		{
			return string.Format("{0}: {1} -> {2}.{3}", fk.ConstraintName, string.Join(",", fk.ForeignKeyFields.Select(f => f.FieldName)), fk.PKSide.FullName,
								 string.Join(",", fk.PrimaryKeyFields.Select(f => f.FieldName)));
		}


		/// <summary>
		/// Adds relational model data for the Oracle driver, made from the entity model (model first), as the designer does with a new
		/// relational model data store and a sync.
		/// </summary>
		private static void AddRelationalModelDataMadeFromTheEntityModel(Project project, DBDriverBase driver)
		{
			project.AddEmptyMetaAndMappingDataStore(driver);
			project.MetaData.GetMetaDataForDriverID(OracleTestDatabase.OracleDriverID).SyncSource = SyncSourceType.Model;
			foreach(var syncTask in project.GetAllSyncTasksForSyncProcess())
			{
				syncTask.Preferences = CoreStateSingleton.GetInstance().CurrentPreferences;
				syncTask.PerformSync();
			}
		}


		/// <summary>
		/// Starts the core as the designer does (Program.DoApplicationStart), behind the licence check: the application folder is the build's
		/// bin/, the configuration its GalbeRa.exe.config; the objects and configuration data, the drivers among them, are loaded from there.
		/// </summary>
		/// <returns>the Oracle driver the core loaded</returns>
		private static DBDriverBase StartCoreAsTheDesignerAndGetOracleDriver()
		{
			// messages are dispatched on the caller's thread (the test runner's synchronization context would post them to other threads).
			MessageManagerSingleton.GetInstance().Context = null;
			string applicationFolder = OracleTestDatabase.GetBuildApplicationFolder();
			var coreState = CoreStateSingleton.GetInstance();
			if(!coreState.IsInitialized)
			{
				Action<string, string> ignore = (message, caption) => { };
				coreState.Initialize(applicationFolder, ignore, ignore, ignore);
				LicenceState.SetAsAfterPassedCheck(coreState, applicationFolder, "OracleDriver.Tests", LicenseType.Professional);
				coreState.ConfigurationSettings = new ApplicationConfiguration(ConfigurationManager.OpenExeConfiguration(Path.Combine(applicationFolder, "GalbeRa.exe")), applicationFolder);
				var preferences = new UserConfiguration();
				coreState.PreferencesRetrievalFunc = () => preferences;
				coreState.LoadObjectsAndConfigData();
			}
			Assert.Equal("Oracle 10g DBDriver (ODP.NET)", coreState.GetDriverConfigurationFromCache(OracleTestDatabase.OracleDriverID).Name);
			var driver = coreState.GetDriverInstanceFromCache(OracleTestDatabase.OracleDriverID, true);
			Assert.NotNull(driver);
			return driver;
		}
	}
}
