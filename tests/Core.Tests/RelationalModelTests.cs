using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.EventArguments;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using Tests.Shared;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// Driver with two db types (0: int, 1: nvarchar) which creates a table with an Id field per table name; a schema named 'broken' fails.
	/// </summary>
	public class TestDriver : TestDriverBase
	{
		/// <summary>
		/// The base is given 2, the number of db types this driver knows: 0 for int and 1 for
		/// nvarchar.
		/// </summary>
		public TestDriver() : base(2)
		{
		}

		protected override void PopulateSchema(DBSchema schemaToPopulate, DBSchemaElementNameContainer elementsToRetrieve)
		{
			// This throws on purpose. The population test expects the message to end up in the
			// error log of the 'broken' schema, and expects the next schema to still be populated.
			if(schemaToPopulate.SchemaOwner == "broken")
			{
				throw new InvalidOperationException("no access to schema");
			}
			foreach(var tableName in elementsToRetrieve.TableNames)
			{
				var table = new DBTable(tableName.Name);
				schemaToPopulate.Tables.Add(table);
				var typeDefinition = new DBTypeDefinition();
				// This is db type 0, the int type, so every table this driver reads back has an Id
				// field whose .NET type is System.Int32.
				typeDefinition.SetDBType(0, this, 0, 10, 0);
				var field = new DBTableField("Id", typeDefinition);
				field.SetInitialValues(false, true, false, 1);
				table.Fields.Add(field);
			}
		}

		public override string DBDriverID { get { return "TestDriverID"; } }
		public override string DBDriverType { get { return "Test"; } }
	}


	public class RelationalModelTests
	{
		private class Serializer : ISerializer
		{
			/// <summary>
			/// Ordinal comparison orders the written names the same way whatever the culture.
			/// </summary>
			public StringComparer GetNameOrderingComparer() { return StringComparer.Ordinal; }
			public void Close() { this.Writer.Close(); }
			public XmlWriter Writer { get; set; }
		}


		/// <summary>
		/// Builds the Shop catalog. It has Customer(Id, Name) and Order(Id, CustomerId), and a
		/// foreign key from Order.CustomerId to Customer.Id. The read-back test and the round-trip
		/// test both check this same model.
		/// </summary>
		private static DBCatalog CreateCatalog(TestDriver driver)
		{
			var catalog = new DBCatalog(driver.DBDriverID, "Shop");
			var schema = new DBSchema("dbo");
			catalog.Schemas.Add(schema);
			var customer = new DBTable("Customer");
			var order = new DBTable("Order");
			schema.Tables.Add(customer);
			schema.Tables.Add(order);
			var customerId = customer.CreateNewField(driver, 0, "Id", 0, 10, 0, false);
			// This is db type 1 with length 50, and it is the only nullable field in the catalog.
			customer.CreateNewField(driver, 1, "Name", 50, 0, 0, true);
			var orderId = order.CreateNewField(driver, 0, "Id", 0, 10, 0, false);
			var orderCustomerId = order.CreateNewField(driver, 0, "CustomerId", 0, 10, 0, false);
			// The primary keys are set before the foreign key is made, and the foreign key pairs
			// CustomerId with Customer's pk field Id.
			customer.SetPkFields(new List<DBTableField> { customerId });
			order.SetPkFields(new List<DBTableField> { orderId });
			bool newFkCreated;
			order.CreateNewFkConstraintIfNecessary(new List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>>
														{ new Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>(orderCustomerId, customerId) },
												   "FK_Order_Customer", null, false, out newFkCreated);
			// True means a new constraint was made rather than an existing one being found.
			Assert.True(newFkCreated);
			return catalog;
		}


		/// <summary>
		/// Checks only through the map target interfaces, so the same checks hold for a built
		/// catalog and a deserialized one.
		/// </summary>
		private static void AssertShopModel(DBCatalog catalog)
		{
			var targets = catalog.GetAllMappableTargets().ToList();
			// The names are sorted, so the check doesn't depend on the order in which the targets
			// come back.
			Assert.Equal(new[] { "dbo.Customer", "dbo.Order" }, targets.Select(t => t.FullName).OrderBy(n => n));
			Assert.True(targets.All(t => t.ElementType == ProjectElementMapTargetElementType.Table));
			var customer = targets.Single(t => t.Name == "Customer");
			var order = targets.Single(t => t.Name == "Order");
			Assert.Equal(new[] { "Id", "Name" }, customer.Fields.Select(f => f.FieldName));
			Assert.Equal("Id", customer.PrimaryKeyFields.Single().FieldName);
			// With the flag the search ignores case, so "NAME" finds Name; without it, as the next
			// line shows, it finds nothing.
			Assert.Equal("nvarchar", customer.FindFieldByName("NAME", true).DbTypeAsString);
			Assert.Null(customer.FindFieldByName("NAME"));
			Assert.True(customer.FindFieldByName("Name").IsNullable);

			var fkField = order.FindFieldByName("CustomerId");
			Assert.True(fkField.IsForeignKey);
			Assert.False(fkField.IsPrimaryKey);
			Assert.Same(order, fkField.Parent);
			Assert.Equal("dbo.Order.CustomerId", fkField.FullName);
			var fk = ((DBTable)order).ForeignKeyConstraints.Single();
			Assert.Same(customer, fk.PKSide);
			Assert.Same(fkField, fk.GetFkFieldRelatedToPkField(customer.PrimaryKeyFields[0]));
			Assert.True(fk.CheckIfIsValid());
		}


		[Fact]
		public void CatalogIsReadBackThroughTheMapTargetInterfaces()
		{
			AssertShopModel(CreateCatalog(new TestDriver()));
		}


		[Fact]
		public void CatalogSurvivesXmlRoundTripWithItsForeignKeyResolved()
		{
			var driver = new TestDriver();
			var stream = new MemoryStream();
			var serializer = new Serializer { Writer = XmlUtils.CreateXmlWriter(stream, Encoding.UTF8) };
			CreateCatalog(driver).SerializeToWriter(serializer);
			// Closing the writer flushes the buffered XML into the stream before the stream is
			// rewound and read.
			serializer.Close();
			stream.Position = 0;

			// Only the driver id is given here. The catalog name must come from the XML, which the
			// next assertion checks.
			var readCatalog = new DBCatalog(driver.DBDriverID);
			using(var reader = XmlUtils.CreateXmlReader(stream))
			{
				readCatalog.DeserializeFromReader(reader, driver);
			}
			Assert.Equal("Shop", readCatalog.CatalogName);
			AssertShopModel(readCatalog);
		}


		[Fact]
		public void ContainedElementActionsArePassedOnThroughTheCatalogList()
		{
			// The list is keyed on CatalogName, so FindFirstByKey("Shop") finds the catalog added
			// below.
			var catalogs = new NotifyingKeyedCommandifiedList<DBCatalog, string, DBCatalogChangeType>(c => c.CatalogName, "CatalogName");
			var catalog = CreateCatalog(new TestDriver());
			var added = new List<ContainedElementActionEventArgs>();
			var changed = new List<ContainedElementActionEventArgs>();
			catalogs.ContainedElementAdded += (s, e) => added.Add(e);
			catalogs.ContainedElementChanged += (s, e) => changed.Add(e);
			catalogs.Add(catalog);
			// A table added two levels below the catalog is still reported by the list. That makes
			// two adds: the catalog, then this table.
			catalog.Schemas[0].Tables.Add(new DBTable("Invoice"));
			// This change reaches the list as a contained-element change whose related event args
			// hold SyncSourceChanged.
			catalog.SyncSource = SyncSourceType.Model;

			Assert.Equal(2, added.Count);
			Assert.Equal(ContainedElementType.Catalog, added[0].TypeOfContainedElement);
			Assert.Equal(ContainedElementType.Table, added[1].TypeOfContainedElement);
			Assert.Same(catalog, catalogs.FindFirstByKey("Shop"));
			var catalogChange = changed.Select(e => e.RelatedEventArgs).OfType<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<DBCatalogChangeType, DBCatalog>>().Single();
			Assert.Equal(DBCatalogChangeType.SyncSourceChanged, catalogChange.TypeOfChange);
		}


		[Fact]
		public void DriverIsCreatedByNamespaceAndClassNameAndPopulatesTheCatalogsSchemaBySchema()
		{
			// An unknown class name gives null rather than an exception.
			Assert.Null(DBDriverBase.CreateDBDriverInstance(typeof(TestDriver).Assembly, "Core.Tests", "NoSuchDriver"));
			var driver = DBDriverBase.CreateDBDriverInstance(typeof(TestDriver).Assembly, "Core.Tests", "TestDriver");
			Assert.IsType<TestDriver>(driver);

			var dbo = new DBSchemaElementNameContainer("dbo");
			dbo.TableNames.Add(new DBElementName("Customer"));
			dbo.TableNames.Add(new DBElementName("Order"));
			var elements = new Dictionary<string, List<DBSchemaElementNameContainer>>
								{ { "Shop", new List<DBSchemaElementNameContainer> { new DBSchemaElementNameContainer("broken"), dbo } } };
			var catalogs = driver.PopulateCatalogs(new Dictionary<ProgressCallBack, object>(), elements);

			var catalog = catalogs.Single();
			Assert.Equal("Shop", catalog.CatalogName);
			Assert.Equal("TestDriverID", catalog.UsedDriverID);
			Assert.Equal(SyncSourceType.Database, catalog.SyncSource);
			Assert.Equal("no access to schema", catalog.FindSchemaByName("broken").ErrorLog.Single().ErrorDescription);
			var populated = catalog.FindSchemaByName("dbo");
			Assert.Equal(new[] { "Customer", "Order" }, populated.Tables.Select(t => t.Name));
			Assert.Equal(typeof(int), populated.FindTableByName("Order").Fields.Single().TypeDefinition.DBTypeAsNETType);
			Assert.NotNull(populated.LastSyncWithDatabaseUTC);
		}
	}
}
