using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using Tests.Shared;
using Xunit;

namespace ApplicationCore.Tests
{
	/// <summary>
	/// Tests of the application core (SD.GalbeRa.ApplicationCore). Everything after the licence check runs with the state a passed check leaves
	/// in the core state, set by reflection (no licence key is made); the check itself is tested with no licence file.
	/// </summary>
	[Collection("CoreState")]
	public class ApplicationCoreTests
	{
		[Fact]
		public void InitializeWithoutLicenceFileReportsItAndLeavesCoreStateUninitialized()
		{
			string appFolder = CreateTempFolder();
			var reported = new List<string>();
			var coreState = new CoreState();

			coreState.Initialize(appFolder, (m, c) => reported.Add("message:" + m), (m, c) => reported.Add("error:" + m), (m, c) => reported.Add("nolicense:" + m));

			Assert.False(coreState.IsInitialized);
			Assert.Contains(reported, r => r.StartsWith("nolicense:"));
			Assert.DoesNotContain(reported, r => r.StartsWith("error:"));
		}


		[Fact]
		public void LicenceVerifierRejectsAnUnsignedLicenceDocument()
		{
			var reported = new List<string>();
			const string unsignedLicence = "<GalbeRaLicense><LicenseNr>1</LicenseNr><Licensee>Test</Licensee><TypeOfLicense>Professional</TypeOfLicense></GalbeRaLicense>";

			var result = SD.GalbeRa.ApplicationCore.Licensing.LicenseVerifier.Verify(unsignedLicence, (m, c) => reported.Add("message:" + m), (m, c) => reported.Add("error:" + m),
																					  (m, c) => reported.Add("nolicense:" + m), new DateTime(1990, 1, 1));

			Assert.Null(result);
			Assert.NotEmpty(reported);
		}


		[Fact]
		public void ProjectMadeThroughCoreCallsSurvivesSaveAndLoad()
		{
			SetLicenceStateAsAfterPassedCheck();
			var project = CreateCustomerOrderProject();
			string filename = Path.Combine(CreateTempFolder(), "CustomerOrder.galberaj");
			project.Properties.ProjectLocationPathFilename = filename;

			bool saved = project.Save(false, (m, c) => DialogResult.Yes, (m, c) => throw new InvalidOperationException(m), EncodingType.Utf8, filename);
			Assert.True(saved);
			Assert.True(File.Exists(filename));

			var loaded = Project.Load(filename);
			Assert.NotNull(loaded);
			var customer = loaded.EntityModel.Vertices.Single(e => e.Name == "Customer");
			var order = loaded.EntityModel.Vertices.Single(e => e.Name == "Order");
			Assert.Equal(2, loaded.EntityModel.Vertices.Count());
			Assert.Equal(new[] { "CompanyName", "CustomerId" }, customer.Fields.Select(f => f.Name).OrderBy(n => n).ToArray());
			Assert.Equal(new[] { "CustomerId" }, customer.IdentifyingFields.Select(f => f.Name).ToArray());
			Assert.Equal("string", ((TypeShortcut)customer.Fields.Single(f => f.Name == "CompanyName").FieldType).Shortcut);
			Assert.Equal(50, customer.Fields.Single(f => f.Name == "CompanyName").MaxLength);
			Assert.Equal(new[] { "OrderDate", "OrderId" }, order.Fields.Where(f => !f.IsAutoCreatedFkField).Select(f => f.Name).OrderBy(n => n).ToArray());
			Assert.Equal(new[] { "OrderId" }, order.IdentifyingFields.Select(f => f.Name).ToArray());

			var relationship = loaded.GetAllNormalRelationships().Single();
			Assert.Equal(EntityRelationshipType.OneToMany, relationship.RelationshipType);
			Assert.Same(customer, relationship.StartVertex);
			Assert.Same(order, relationship.EndVertex);
			Assert.Equal("Orders", relationship.StartEntityNavigator);
			Assert.Equal("Customer", relationship.EndEntityNavigator);
			// the fk field made for the relationship is loaded and still assigned to the pk field of the pk side.
			var fkField = relationship.GetFkFieldsFromFkSide().Single();
			Assert.Same(order, fkField.ContainingElement);
			Assert.Same(customer.IdentifyingFields.Single(), relationship.GetPkFieldAssignedToFkField(fkField));
		}


		[Fact]
		public void ValidationReportsEntityWithoutFields()
		{
			SetLicenceStateAsAfterPassedCheck();
			var project = CreateCustomerOrderProject();
			Assert.True(project.ValidateModelElements());
			// the entity model rule: an entity needs fields (or foreign keys, fields mapped onto related fields, a supertype).
			project.AddNewEntity(string.Empty, "AuditEntry");
			var reported = new List<CorrectableMessage>();
			EventHandler<ContainerEventArgs<CorrectableMessage>> handler = (s, e) => reported.Add(e.Value);

			bool validated;
			MessageManagerSingleton.GetInstance().CorrectableMessageDispatched += handler;
			try
			{
				validated = project.ValidateModelElements();
			}
			finally
			{
				MessageManagerSingleton.GetInstance().CorrectableMessageDispatched -= handler;
			}

			Assert.False(validated);
			Assert.Contains(reported, m => m.MessageText.Contains("AuditEntry"));
		}


		[Fact]
		public void ImportDataAddsEntitiesFieldsAndRelationshipWithTheImportedForeignKeyField()
		{
			SetLicenceStateAsAfterPassedCheck();
			var project = new Project();
			var data = new ImportableData();
			var customer = new ImportableEntity { Name = "Customer", Group = string.Empty };
			var customerId = new ImportableField { Name = "CustomerId", FieldType = "int", IsPartOfIdentifyingFields = true, FieldIndex = 0 };
			customer.Fields.Add(customerId);
			customer.Fields.Add(new ImportableField { Name = "Name", FieldType = "string", MaxLength = 40, FieldIndex = 1 });
			var order = new ImportableEntity { Name = "Order", Group = string.Empty };
			order.Fields.Add(new ImportableField { Name = "OrderId", FieldType = "int", IsPartOfIdentifyingFields = true, FieldIndex = 0 });
			var orderCustomerId = new ImportableField { Name = "CustomerId", FieldType = "int", FieldIndex = 1 };
			order.Fields.Add(orderCustomerId);
			data.Entities.Add(customer);
			data.Entities.Add(order);
			var relationship = new ImportableNormalRelationship { StartEntity = customer, EndEntity = order, RelationshipType = EntityRelationshipType.OneToMany,
																   StartNavigator = "Orders", EndNavigator = "Customer", StartEntityIsPkSide = true };
			relationship.FieldRelationships.Add(new BRINENOR.Tools.Algorithmia.GeneralDataStructures.Pair<ImportableField, ImportableField>(customerId, orderCustomerId));
			data.Relationships.Add(relationship);

			LogNode log = project.ImportData(data, new UserConfiguration());

			Assert.NotNull(log);
			var importedCustomer = project.EntityModel.Vertices.Single(e => e.Name == "Customer");
			var importedOrder = project.EntityModel.Vertices.Single(e => e.Name == "Order");
			Assert.Equal(new[] { "CustomerId" }, importedCustomer.IdentifyingFields.Select(f => f.Name).ToArray());
			// no extra fk field is made: the imported CustomerId field of Order is the fk field.
			Assert.Equal(new[] { "CustomerId", "OrderId" }, importedOrder.Fields.Select(f => f.Name).OrderBy(n => n).ToArray());
			var importedRelationship = project.GetAllNormalRelationships().Single();
			Assert.Same(importedOrder.Fields.Single(f => f.Name == "CustomerId"), importedRelationship.GetFkFieldsFromFkSide().Single());
		}


		[Fact]
		public void CopiedEntitiesArePastedAsNewEntitiesWithTheirFieldsAndRelationshipOrMatchedWithThemselves()
		{
			SetLicenceStateAsAfterPassedCheck();
			var project = CreateCustomerOrderProject();
			var rawElementsToCopy = new List<RawImportableElementDefinition>();
			var entitiesForCache = new Dictionary<Guid, object>();
			foreach(var entity in project.EntityModel.Vertices.ToList())
			{
				var raw = new RawImportableEntityModelElementDefinition(ImportableElementType.Entity, entity.Name, entity.GroupName) { IsIncludedDirectly = true };
				rawElementsToCopy.Add(raw);
				entitiesForCache.Add(raw.ObjectID, entity);
			}

			var copied = new SD.GalbeRa.Importers.ProjectImporter.Importer().GetDataForClipboard(project, rawElementsToCopy, 
																								  new Dictionary<ImportableElementType, Dictionary<Guid, object>> { { ImportableElementType.Entity, entitiesForCache } });
			project.PasteData(copied, new UserConfiguration(), false);
			int entityCountAfterNormalPaste = project.EntityModel.Vertices.Count();
			project.PasteData(copied, new UserConfiguration(), true);

			// a normal paste matches the elements with the ones of the same name; a full paste makes copies.
			Assert.Equal(2, entityCountAfterNormalPaste);
			var customerCopy = project.EntityModel.Vertices.Single(e => e.Name == "Customer1");
			var orderCopy = project.EntityModel.Vertices.Single(e => e.Name == "Order1");
			Assert.Equal(new[] { "CompanyName", "CustomerId" }, customerCopy.Fields.Select(f => f.Name).OrderBy(n => n).ToArray());
			var relationshipCopy = project.GetAllNormalRelationships().Single(r => r.StartVertex == customerCopy);
			Assert.Same(orderCopy, relationshipCopy.EndVertex);
			Assert.Same(orderCopy.Fields.Single(f => f.Name == "CustomerCustomerId"), relationshipCopy.GetFkFieldsFromFkSide().Single());
		}


		[Fact]
		public void EntitiesSortedOnNormalRelationshipsPutReferencedEntitiesBeforeTheEntitiesWithTheForeignKey()
		{
			SetLicenceStateAsAfterPassedCheck();
			var project = CreateCustomerOrderProject();
			var customer = project.EntityModel.Vertices.Single(e => e.Name == "Customer");
			var order = project.EntityModel.Vertices.Single(e => e.Name == "Order");
			var orderLine = project.AddNewEntity(string.Empty, "OrderLine");
			TestFields.AddField(project, orderLine, "OrderLineId", "int", true, 0);
			project.AddRelationship(new NormalRelationshipEdge(order, orderLine, EntityRelationshipType.OneToMany, "OrderLines", "Order", false));

			var sorted = project.EntityModel.GetEntitiesTopologicalSortedBasedOnNormalRelationships().ToList();

			// fk fields are derived top down along the relationships: the pk side comes first.
			Assert.True(sorted.IndexOf(customer) < sorted.IndexOf(order));
			Assert.True(sorted.IndexOf(order) < sorted.IndexOf(orderLine));
		}


		[Fact]
		public void PreferencesKeepTheBigEndianUnicodeAndUtf7EncodingsThroughSaveAndLoad()
		{
			foreach(var encoding in new[] { EncodingType.BigEndianUnicode, EncodingType.UTF7 })
			{
				using(var serializer = new InMemorySerializerDeserializer(EncodingType.Utf8))
				{
					new UserConfiguration { EncodingToUse = encoding }.SerializeToWriter(serializer);
					var read = new UserConfiguration();
					read.DeserializeFromReader(serializer.Reader);
					Assert.Equal(encoding, read.EncodingToUse);
				}
			}
		}


		[Fact]
		public void AfterLoadingACorruptProjectFileCommandsRaiseEventsAndCanBeUndone()
		{
			SetLicenceStateAsAfterPassedCheck();
			string filename = Path.Combine(CreateTempFolder(), "Corrupt.galberaj");
			File.WriteAllText(filename, "<Project><broken");
			Assert.ThrowsAny<Exception>(() => Project.Load(filename));
			var project = new Project();
			int eventsRaised = 0;
			EventHandler<CommandQueueActionPerformedEventArgs> handler = (s, e) => eventsRaised++;

			CommandQueueManagerSingleton.GetInstance().CommandQueueActionPerformed += handler;
			try
			{
				project.AddNewEntity(string.Empty, "Customer");
			}
			finally
			{
				CommandQueueManagerSingleton.GetInstance().CommandQueueActionPerformed -= handler;
			}
			CommandQueueManagerSingleton.GetInstance().UndoLastCommand();

			Assert.True(eventsRaised > 0);
			Assert.Empty(project.EntityModel.Vertices);
		}


		[Fact]
		public void UndoOfARelationshipReplacementRestoresTheOriginalRelationship()
		{
			SetLicenceStateAsAfterPassedCheck();
			var project = CreateCustomerOrderProject();
			var customer = project.EntityModel.Vertices.Single(e => e.Name == "Customer");
			var order = project.EntityModel.Vertices.Single(e => e.Name == "Order");
			var product = project.AddNewEntity(string.Empty, "Product");
			TestFields.AddField(project, product, "ProductId", "int", true, 0);
			var productOrders = new NormalRelationshipEdge(product, order, EntityRelationshipType.OneToMany, "Orders", "Product", false);
			project.AddRelationship(productOrders);
			// an m:n relationship: it has no fk fields of its own, so removing it in the undo runs no further commands.
			var customerOrders = project.GetAllNormalRelationships().Single(r => r.StartVertex == customer);
			var original = new IndirectRelationshipEdge(customer, product, new NormalRelationshipPair(customerOrders, productOrders), "Products", "Customers");
			project.AddRelationship(original);
			var replacement = new IndirectRelationshipEdge(customer, product, new NormalRelationshipPair(customerOrders, productOrders), "OrderedProducts", "Buyers");

			project.ReplaceRelationship(original, replacement);
			Assert.Same(replacement, project.EntityModel.Edges.OfType<IndirectRelationshipEdge>().Single());
			CommandQueueManagerSingleton.GetInstance().UndoLastCommand();

			Assert.Same(original, project.EntityModel.Edges.OfType<IndirectRelationshipEdge>().Single());
		}


		[Fact]
		public void PresetKeepsItsCycleTaskFlagsThroughSaveAndLoad()
		{
			var preset = new Preset { Name = "CyclePreset", ForProjectCycleTasks = true, ForAdditionalCycleTasks = true };
			string filename = Path.Combine(CreateTempFolder(), "Cycle.preset");

			preset.Save(filename, string.Empty, EncodingType.Utf8);
			var document = new XmlDocument();
			document.Load(filename);
			var loaded = Preset.ParsePresetNode(document.SelectSingleNode("/sd:preset", SD.GalbeRa.Core.Xml.XmlUtils.GetNamespaceManager(document)));

			Assert.True(loaded.ForProjectCycleTasks);
			Assert.True(loaded.ForAdditionalCycleTasks);
		}


		[Fact]
		public void PresetFilterForAdditionalCycleTasksReturnsOnlyAdditionalCyclePresets()
		{
			string folder = CreateTempFolder();
			new Preset { Name = "Normal" }.Save(Path.Combine(folder, "Normal.preset"), string.Empty, EncodingType.Utf8);
			new Preset { Name = "Additional", ForAdditionalCycleTasks = true }.Save(Path.Combine(folder, "Additional.preset"), string.Empty, EncodingType.Utf8);
			var manager = new PresetManager();
			manager.LoadPresetFile(Path.Combine(folder, "Normal.preset"));
			manager.LoadPresetFile(Path.Combine(folder, "Additional.preset"));

			var presets = manager.GetPresetsWithFilter(null, null, null, false, true);

			Assert.Equal("Additional", presets.Single().Name);
		}


		[Fact]
		public void EmptySourcePathsAreOneKeyInAHashSet()
		{
			Assert.Single(new HashSet<SourceNavigatorPath> { new SourceNavigatorPath(), new SourceNavigatorPath() });
			Assert.Single(new HashSet<SourceValueTypePath> { new SourceValueTypePath(), new SourceValueTypePath() });
		}


		[Fact]
		public void TargetsInOneBatchWithTheSameElementNameGetDistinctNames()
		{
			SetLicenceStateAsAfterPassedCheck();
			var project = new Project();
			var targets = new List<IProjectElementMapTargetElement> { new DBTable("Customer"), new DBTable("Customer"), new DBTable("Customer") };

			var definitions = ApplicationUtils.CreateRawElementDefinitionsFromTargets(targets, string.Empty, ProjectElementType.Entity, new HashSet<string>(),
																					 new HashSet<IProjectElementMapTargetElement>(), project);

			Assert.Equal(new[] { "Customer", "Customer1", "Customer2" }, definitions.Select(d => d.ElementName).ToArray());
		}


		/// <summary>
		/// Makes a project through the core's own calls: entities Customer (CustomerId pk, CompanyName) and Order (OrderId pk, OrderDate) and a
		/// 1:n relationship Customer.Orders - Order.Customer (which adds the fk field to Order).
		/// </summary>
		private static Project CreateCustomerOrderProject()
		{
			var project = new Project();
			project.Properties.ProjectName = "CustomerOrder";
			var customer = project.AddNewEntity(string.Empty, "Customer");
			TestFields.AddField(project, customer, "CustomerId", "int", true, 0);
			TestFields.AddField(project, customer, "CompanyName", "string", false, 50);
			var order = project.AddNewEntity(string.Empty, "Order");
			TestFields.AddField(project, order, "OrderId", "int", true, 0);
			TestFields.AddField(project, order, "OrderDate", "datetime", false, 0);
			project.AddRelationship(new NormalRelationshipEdge(customer, order, EntityRelationshipType.OneToMany, "Orders", "Customer", false));
			return project;
		}


		/// <summary>
		/// Sets the state a passed licence check leaves in the core state (the application folder, the signed licence and the loaded licence
		/// info). Done by reflection, as no product code path sets it without a signed licence.
		/// </summary>
		private static void SetLicenceStateAsAfterPassedCheck()
		{
			// messages are dispatched on the caller's thread, as in the command line tools (the test runner's synchronization context would
			// post them to other threads).
			MessageManagerSingleton.GetInstance().Context = null;
			var coreState = CoreStateSingleton.GetInstance();
			if(coreState.IsInitialized)
			{
				return;
			}
			string appFolder = CreateApplicationFolder();
			LicenceState.SetAsAfterPassedCheck(coreState, appFolder, "ApplicationCore.Tests", LicenseType.Trial);
			// the configuration and the preferences, as the command line tools set them after the check.
			var configFile = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(appFolder, "Tool.exe.config") },
																			 ConfigurationUserLevel.None);
			coreState.ConfigurationSettings = new ApplicationConfiguration(configFile, appFolder);
			var preferences = new UserConfiguration();
			coreState.PreferencesRetrievalFunc = () => preferences;
			Assert.True(coreState.IsInitialized);
		}


		/// <summary>
		/// Creates an application folder with the folders the configuration names and a tool configuration file naming them, without a 
		/// licence file.
		/// </summary>
		private static string CreateApplicationFolder()
		{
			string appFolder = CreateTempFolder();
			var folders = new Dictionary<string, string>
			{
				{ "databaseDriversRootFolder", "Drivers" }, { "taskPerformersRootFolder", "TaskPerformers" }, { "pluginsRootFolder", "Plugins" },
				{ "typeConvertersRootFolder", "TypeConverters" }, { "frameworksRootFolder", "Frameworks" }, { "frameworksSharedFolder", "SharedTemplates" },
				{ "xsdRootFolder", "Xsd" }
			};
			foreach(var folder in folders.Values.Concat(new[] { Path.Combine("SharedTemplates", "Tasks"), Path.Combine("SharedTemplates", "Templates") }))
			{
				Directory.CreateDirectory(Path.Combine(appFolder, folder));
			}
			var settings = folders.Select(kvp => string.Format("<add key=\"{0}\" value=\"{1}\" />", kvp.Key, kvp.Value)).ToList();
			settings.Add("<add key=\"DDLSQLLanguageName\" value=\"SQL\" />");
			settings.Add("<add key=\"DDLSQLPlatformName\" value=\"Generic\" />");
			settings.Add("<add key=\"updateDDLSQLTemplateGroup\" value=\"DDL Update\" />");
			settings.Add("<add key=\"createDDLSQLTemplateGroup\" value=\"DDL Create\" />");
			File.WriteAllText(Path.Combine(appFolder, "Tool.exe.config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" + 
							  string.Join(string.Empty, settings) + "</appSettings></configuration>");
			return appFolder;
		}


		private static string CreateTempFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "GalbeRaApplicationCoreTests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}
	}
}
