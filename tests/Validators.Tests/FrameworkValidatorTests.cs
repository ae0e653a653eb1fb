using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Licensing;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.DBDriverCore;
using Tests.Shared;
using Xunit;

namespace Validators.Tests
{
	/// <summary>
	/// The framework validators as the core loads and calls them. The tests start behind CoreState.Initialize's licence check: they hand the core
	/// its configuration (the settings of GalbeRa.exe.config, rooted at the output folder) and let CoreState.RefreshCodeGenerationMetaData read the
	/// framework files in the output's Frameworks folder, each of which loads its validator from the assembly its validationAssembly node names.
	/// </summary>
	public class FrameworkValidatorTests
	{
		private const string SqlServerDriverID = "2D18D138-1DD2-467E-86CC-4838250611AE";
		private static readonly object _semaphore = new object();
		private static bool _metaDataLoaded;

		public FrameworkValidatorTests()
		{
			lock(_semaphore)
			{
				if(!_metaDataLoaded)
				{
					// the tests build into <output>\tests\Validators.Tests\ (the test assembly itself may run from a shadow copy), the program folder is <output>
					string testFolder = AppDomain.CurrentDomain.BaseDirectory;
					string programFolder = Path.GetFullPath(Path.Combine(testFolder, "..", ".."));
					var coreState = CoreStateSingleton.GetInstance();
					// the state a passed licence check leaves: a loaded licence (a new project asks it for its model validator)
					LicenceState.SetAsAfterPassedCheck(coreState, programFolder, "Validators.Tests", LicenseType.Professional);
					coreState.ConfigurationSettings = new ApplicationConfiguration(ConfigurationManager.OpenExeConfiguration(Path.Combine(testFolder, "Validators.Tests.dll")), programFolder);
					var preferences = new UserConfiguration();
					coreState.PreferencesRetrievalFunc = () => preferences;
					coreState.RefreshCodeGenerationMetaData(string.Empty, string.Empty, string.Empty, string.Empty);
					_metaDataLoaded = true;
				}
			}
			// messages are dispatched on the caller's thread (the test runner's synchronization context would post them to other threads)
			MessageManagerSingleton.GetInstance().Context = null;
			MessageManagerSingleton.GetInstance().ClearCorrectableMessages();
		}


		[Fact]
		public void RefreshCodeGenerationMetaData_LoadsEveryValidatorThroughItsFrameworkFile()
		{
			var validatorPerFramework = new Dictionary<string, string>
											{
												{"Entity Framework Core v2", "EntityFrameworkCorev2"},
												{"Entity Framework Core v2.1", "EntityFrameworkCorev21"},
												{"Entity Framework Core v2.2", "EntityFrameworkCorev22"},
												{"Entity Framework Core v3", "EntityFrameworkCorev3"},
												{"Entity Framework Core v5", "EntityFrameworkCorev5"},
												{"Entity Framework Core v6", "EntityFrameworkCorev6"},
												{"Entity Framework Core v7", "EntityFrameworkCorev7"},
												{"Entity Framework Core v8", "EntityFrameworkCorev8"},
												{"Entity Framework Core v9", "EntityFrameworkCorev9"},
												{"Document Database", "DocumentDatabase"}
											};
			foreach(var pair in validatorPerFramework)
			{
				var framework = GetFramework(pair.Key);
				Assert.NotNull(framework);
				Assert.Equal("BRINENOR.Frameworks.Validation." + pair.Value + ".FrameworkValidator", framework.ValidatorInstance?.GetType().FullName);
			}
		}


		[Fact]
		public void EntityFrameworkCorev2_ReportsEntityWithoutPkAsErrorAndManyToManyAsWarning()
		{
			var project = CreateProject("Entity Framework Core v2");

			Assert.False(project.ValidateEntityModelFramework());
			var messages = MessageManagerSingleton.GetInstance().CorrectableMessages.ToList();
			var error = Assert.Single(messages.OfType<ErrorMessage>());
			Assert.Contains("The entity 'AuditEntry' doesn't have a field specified as an identifying field (PK)", error.MessageText);
			var warning = Assert.Single(messages.OfType<WarningMessage>());
			Assert.Equal("EF0005", warning.ID);
			Assert.Contains("Entity Framework Core doesn't support many-to-many relationshps", warning.MessageText);
		}


		[Fact]
		public void EntityFrameworkCorev5_WarnsForManyToManyBasedOnRelationshipWithSelfAndPassesWhatItAllows()
		{
			var project = CreateProject("Entity Framework Core v5");

			Assert.True(project.ValidateEntityModelFramework());
			var messages = MessageManagerSingleton.GetInstance().CorrectableMessages.ToList();
			var warning = Assert.IsType<WarningMessage>(Assert.Single(messages));
			Assert.Equal("EF0007", warning.ID);
			Assert.Contains("it's based on a m:1 relationship that's a relationship with itself", warning.MessageText);
		}


		[Fact]
		public void EntityFrameworkCorev5_PassesTargetPerEntitySubTypeNotYetMappedForTheDatabaseItsRootIsMappedFor()
		{
			var project = new Project();
			project.SetTargetFramework(GetFramework("Entity Framework Core v5"));
			var customer = AddEntity(project, "Customer", true);
			var manager = AddEntity(project, "Manager", false);
			project.SetSuperTypeForEntity(manager, customer, InheritanceHierarchyType.TargetPerEntity);
			// Customer is mapped onto Shop.dbo.Customer of a SQL Server database, Manager isn't mapped yet.
			var schema = new DBSchema("dbo");
			new DBCatalog(SqlServerDriverID, "Shop").Schemas.Add(schema);
			var table = new DBTable("Customer");
			schema.Tables.Add(table);
			table.Fields.Add(new DBTableField("CustomerId", new DBTypeDefinition()));
			var customerMapping = project.GetOrCreateGroupableModelElementMapping(customer, SqlServerDriverID, false);
			customerMapping.MappedTarget = table;
			customerMapping.GetFieldMappingOfField(customer.Fields[0]).MappedTarget = table.Fields[0];

			Assert.True(project.ValidateEntityModelFramework());
			Assert.Empty(MessageManagerSingleton.GetInstance().CorrectableMessages.OfType<ErrorMessage>());
		}


		[Fact]
		public void DocumentDatabase_WarnsForRootDerivedElementWithoutIDField()
		{
			var project = new Project();
			var customer = AddEntity(project, "Customer", true);
			var model = new DerivedModelDefinition("Documents");
			project.DerivedModels.Add(model);
			model.SetTargetFramework(GetFramework("Document Database"));
			model.Add(new RootDocumentDefinition("CustomerDocument", customer));

			Assert.True(GetFramework("Document Database").ValidatorInstance.Validate(project));
			var warning = Assert.IsType<WarningMessage>(Assert.Single(MessageManagerSingleton.GetInstance().CorrectableMessages));
			Assert.Equal("DD0001", warning.ID);
			Assert.Contains("The root derived element 'Documents.CustomerDocument' has no ID field specified", warning.MessageText);
		}


		/// <summary>
		/// Creates a project targeting the framework specified: an entity without a PK (AuditEntry), and an m:n relationship between Employee and
		/// Department based on Employee's m:1 relationship with itself (its manager).
		/// </summary>
		private static Project CreateProject(string targetFrameworkName)
		{
			var project = new Project();
			project.SetTargetFramework(GetFramework(targetFrameworkName));
			var employee = AddEntity(project, "Employee", true);
			var department = AddEntity(project, "Department", true);
			AddEntity(project, "AuditEntry", false);
			var employeeManager = new NormalRelationshipEdge(employee, employee, EntityRelationshipType.ManyToOne, "Manager", "Subordinates", false);
			var employeeDepartment = new NormalRelationshipEdge(employee, department, EntityRelationshipType.ManyToOne, "WorksIn", "Staff", false);
			project.AddRelationship(employeeManager);
			project.AddRelationship(employeeDepartment);
			project.AddRelationship(new IndirectRelationshipEdge(employee, department, new NormalRelationshipPair(employeeManager, employeeDepartment), "DepartmentsOfStaff", "Managers"));
			return project;
		}


		private static EntityDefinition AddEntity(Project project, string name, bool withPk)
		{
			var entity = new EntityDefinition(string.Empty, name, project.EntityModel);
			entity.Fields.Add(new FieldElement(entity, FrameworkSettingTargetElementType.NormalField) { Name = name + "Id", IsPartOfIdentifyingFields = withPk });
			project.AddNewEntityToModel(entity);
			return entity;
		}


		private static Framework GetFramework(string name)
		{
			return CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey(name);
		}
	}
}
