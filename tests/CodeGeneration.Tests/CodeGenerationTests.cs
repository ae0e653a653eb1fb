using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRINENOR.Tasks.Base;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Tools.CommandLineGenerator;
using Tests.Shared;
using Xunit;

// the core state is one per process: the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CodeGeneration.Tests
{
	/// <summary>
	/// Tests of the command line code generator. The generation tests begin behind the licence check: they initialize the core (which finds no
	/// licence) and then set the state a passed check leaves, a loaded LicenseInfo, themselves by reflection, and run Startup's steps after Initialize.
	/// The application folder is the test's output folder, which holds CliGenerator.exe(.config) and the shipped data; the task performer is put
	/// in its TaskPerformers folder.
	/// </summary>
	public class CodeGenerationTests : IDisposable
	{
		private readonly string _startupPath;
		private readonly string _workFolder;

		public CodeGenerationTests()
		{
			_startupPath = AppDomain.CurrentDomain.BaseDirectory;
			_workFolder = Path.Combine(Path.GetTempPath(), "CodeGenerationTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(_workFolder);
		}


		public void Dispose()
		{
			Directory.Delete(_workFolder, true);
		}


		[Fact]
		public void StartShowsUsageWithoutArgumentsAndReportsTheMissingLicenceWithAProject()
		{
			var main = typeof(Startup).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);

			string output;
			int exitCode = ConsoleOutput.RunCapturingOutput(() => (int)main.Invoke(null, new object[] { new string[0] }), out output);
			Assert.Equal(1, exitCode);
			Assert.Contains("Usage:", output);

			exitCode = ConsoleOutput.RunCapturingOutput(() => (int)main.Invoke(null, new object[] { new[] { "-p", "some.galberaj", "-m", "modelname=;rootnamespace=Demo;destinationfolder=out" } }), 
										  out output);
			Assert.Equal(1, exitCode);
			Assert.Contains("No license file found", output);
			Assert.False(CoreStateSingleton.GetInstance().IsInitialized);
		}


		[Fact]
		public void ShippedDataLoadsThroughRefreshCodeGenerationMetaData()
		{
			InitializeBehindLicenceCheck();
			LoadConfiguration();

			CoreStateSingleton.GetInstance().RefreshCodeGenerationMetaData(null, null);

			var metaData = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore;
			Assert.NotNull(metaData.Frameworks.FindFirstByKey("Plain Classes"));
			Assert.NotNull(metaData.Platforms.FindFirstByKey(".NET 4.8"));
			Assert.Equal("cs", metaData.Languages.FindFirstByKey("C#").FileExtension);
			Assert.True(metaData.TemplateGroups.ContainsKey("Plain"));
			Assert.Single(metaData.LoadedPresetManager.GetPresetsWithFilter(".NET 4.8", "Plain", "Plain Classes"));
			Assert.NotNull(metaData.LoadedTaskManager.GetElementByName(ApplicationConstants.DefaultConsumeLptTemplateTaskName));
			var bindings = metaData.LoadedTemplateBindingsManager.GetTemplateBindingsWithFilter("C#", ".NET 4.8", null, "Plain Classes");
			Assert.Equal("Plain Classes", bindings.Single().Name);
		}


		[Fact]
		public void ProjectWithTwoEntitiesGeneratesOneFilePerEntityWithItsNameAndFields()
		{
			string projectFile = CreateProjectWithTwoEntities();
			string destinationFolder = Path.Combine(_workFolder, "out");

			string output;
			int exitCode = ConsoleOutput.RunCapturingOutput(() => Startup.GenerateCode(Parse("-p", projectFile, "-m", "modelname=;rootnamespace=Demo;destinationfolder=" + destinationFolder), 
																		 _startupPath), out output);

			Assert.True(exitCode == 0, output);
			var generatedFiles = Directory.GetFiles(Path.Combine(destinationFolder, "EntityClasses")).Select(Path.GetFileName).OrderBy(f => f).ToList();
			Assert.Equal(new[] { "Customer.cs", "Order.cs" }, generatedFiles);
			string customerCode = File.ReadAllText(Path.Combine(destinationFolder, "EntityClasses", "Customer.cs"));
			Assert.Contains("namespace Demo", customerCode);
			Assert.Contains("public partial class Customer", customerCode);
			Assert.Contains("public System.Int32 CustomerId { get; set; }", customerCode);
			Assert.Contains("public System.String CompanyName { get; set; }", customerCode);
			string orderCode = File.ReadAllText(Path.Combine(destinationFolder, "EntityClasses", "Order.cs"));
			Assert.Contains("public partial class Order", orderCode);
			Assert.Contains("public System.DateTime OrderDate { get; set; }", orderCode);
			Assert.DoesNotContain("CompanyName", orderCode);
		}


		[Fact]
		public void RelationshipsGiveNavigatorsAndASubTypeDerivesFromItsSuperType()
		{
			string projectFile = CreateProjectWithTwoEntities(true, project =>
			{
				var customer = project.EntityModel.Vertices.First(e => e.Name == "Customer");
				var order = project.EntityModel.Vertices.First(e => e.Name == "Order");
				var relationship = new NormalRelationshipEdge(customer, order, EntityRelationshipType.OneToMany, "Orders", "Customer", false);
				relationship.UpdateFieldRelationships(customer.IdentifyingFields.OfType<FieldElement>()
																.Select(pk => new Pair<string, FieldElement>(pk.Name, order.CreateAndAddFkFieldFromPkField(pk, "Customer", project.Properties))).ToList());
				project.AddRelationship(relationship);
				TestProjects.AddEntity(project, "Manager", "Title", "string");
				var manager = project.EntityModel.Vertices.First(e => e.Name == "Manager");
				manager.IdentifyingFields.OfType<FieldElement>().ToList().ForEach(f => f.IsPartOfIdentifyingFields = false);
				project.SetSuperTypeForEntity(manager, customer, InheritanceHierarchyType.TargetPerEntity);
			});
			string destinationFolder = Path.Combine(_workFolder, "out");

			string output;
			int exitCode = ConsoleOutput.RunCapturingOutput(() => Startup.GenerateCode(Parse("-p", projectFile, "-m", "modelname=;rootnamespace=Demo;destinationfolder=" + destinationFolder), 
																		 _startupPath), out output);

			Assert.True(exitCode == 0, output);
			Assert.Contains("public System.Collections.Generic.List<Order> Orders { get; set; }", File.ReadAllText(Path.Combine(destinationFolder, "EntityClasses", "Customer.cs")));
			Assert.Contains("public Customer Customer { get; set; }", File.ReadAllText(Path.Combine(destinationFolder, "EntityClasses", "Order.cs")));
			Assert.Contains("public partial class Manager : Customer", File.ReadAllText(Path.Combine(destinationFolder, "EntityClasses", "Manager.cs")));
		}


		[Fact]
		public void StartedFromDesignerTheOutputHasTheMarkersTheDesignerReads()
		{
			string projectFile = CreateProjectWithTwoEntities();
			string destinationFolder = Path.Combine(_workFolder, "out");

			string output;
			int exitCode = ConsoleOutput.RunCapturingOutput(() => Startup.GenerateCode(Parse("-p", projectFile, "-m", "modelname=;rootnamespace=Demo;destinationfolder=" + destinationFolder,
																			   "-d", projectFile), _startupPath), out output);

			Assert.True(exitCode == 0, output);
			var lines = output.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None).ToList();
			Assert.Contains("#NT: 1", lines);
			Assert.Contains("*", lines);
			int logStart = lines.IndexOf("#LS");
			int logEnd = lines.IndexOf("#LE");
			Assert.True((logStart >= 0) && (logEnd > logStart), output);
			Assert.Contains(lines.Skip(logStart).Take(logEnd - logStart), l => l.Contains("Customer.cs"));
			Assert.True(lines.IndexOf("#VPE") > lines.IndexOf("#VPS"), output);
		}


		[Fact]
		public void ProjectWithoutRelationalModelDataIsNotValidAndEndsWithExitCode2()
		{
			string projectFile = CreateProjectWithTwoEntities(false);

			string output;
			int exitCode = ConsoleOutput.RunCapturingOutput(() => Startup.GenerateCode(Parse("-p", projectFile, "-m", "modelname=;rootnamespace=Demo;destinationfolder=" + _workFolder), 
																		 _startupPath), out output);

			Assert.Equal(2, exitCode);
			Assert.Contains("Validation error detected", output);
		}


		[Fact]
		public void UnknownModelOrPresetOnTheCommandLineEndsWithExitCode1()
		{
			string projectFile = CreateProjectWithTwoEntities();
			string destinationFolder = Path.Combine(_workFolder, "out");

			string output;
			int exitCode = ConsoleOutput.RunCapturingOutput(() => Startup.GenerateCode(Parse("-p", projectFile, "-m", "modelname=NoSuchModel;destinationfolder=" + destinationFolder, "-d", projectFile), 
																		 _startupPath), out output);
			Assert.Equal(1, exitCode);
			Assert.Contains("#ES", output);
			Assert.Contains("no model named 'NoSuchModel'", output);

			exitCode = ConsoleOutput.RunCapturingOutput(() => Startup.GenerateCode(Parse("-p", projectFile, "-m", "modelname=;preset=NoSuchPreset;destinationfolder=" + destinationFolder), 
																	 _startupPath), out output);
			Assert.Equal(1, exitCode);
			Assert.Contains("Skipped the code generation task for 'Entity Model'", output);
			Assert.False(Directory.Exists(destinationFolder));
		}


		[Fact]
		public void ModelArgumentsOfAModelReplaceEarlierOnesAndBadCommandLinesGiveNoArguments()
		{
			var parsed = Parse("-p", "a.galberaj", "-m", "m=;r=First", "-m", "m=Docs;r=Docs", "-a", "m=;r=Extra", "-m", "modelname=;rootnamespace=Second;l=C#");
			Assert.Equal(new[] { "Docs", "Extra", "Second" }, parsed.CycleTaskArgs.Select(a => a.RootNamespace));
			Assert.True(parsed.CycleTaskArgs[1].IsAdditionalTask);
			Assert.Equal("C#", parsed.CycleTaskArgs[2].LanguageName);

			var positional = Parse("a.galberaj", "Demo", "C#", ".NET 4.8", "Plain", "Plain Classes", "out", "1");
			Assert.True(positional.ClearDestinationFolders);
			Assert.Equal("Plain Classes", positional.CycleTaskArgs.Single().PresetName);
			Assert.True(Parse("a.galberaj", "0").UseProjectTasksWithoutAdjustments);

			string output;
			ConsoleOutput.RunCapturingOutput(() =>
								{
									Assert.Null(Parse("-p", "a.galberaj", "-x", "m="));
									Assert.Null(Parse("-p", "a.galberaj", "-m", "m=a=b"));
									Assert.Null(Parse("-p", "a.galberaj", "-c"));
									Assert.Null(Parse("a.galberaj", "Demo", "C#", ".NET 4.8"));
									return 0;
								}, out output);
			Assert.Contains("Error in arguments", output);
		}


		/// <summary>
		/// Initializes the core state with the test's application folder, then sets the licence state the licence check leaves when it passes.
		/// </summary>
		private void InitializeBehindLicenceCheck()
		{
			Action<string, string> ignore = (message, caption) => { };
			var coreState = CoreStateSingleton.GetInstance();
			coreState.Initialize(_startupPath, ignore, ignore, ignore);
			LicenceState.SetAsAfterPassedCheck(coreState, _startupPath, "CodeGeneration.Tests", LicenseType.Professional);

			// the task performers folder of the application folder holds the .lpt task performer, the drivers folder the test driver.
			TestProjects.InstallTaskPerformerAndTestDriver(_startupPath);
			Directory.CreateDirectory(Path.Combine(_startupPath, "Plugins"));
			Directory.CreateDirectory(Path.Combine(_startupPath, "TypeConverters"));
		}


		/// <summary>
		/// Loads the application configuration and the core's objects as Startup does, so a project can be made.
		/// </summary>
		private void LoadConfiguration()
		{
			var coreState = CoreStateSingleton.GetInstance();
			coreState.ConfigurationSettings = new ApplicationConfiguration(ConfigurationManager.OpenExeConfiguration(typeof(Startup).Assembly.Location), _startupPath);
			coreState.LoadObjectsAndConfigData();
			var preferences = new UserConfiguration();
			coreState.PreferencesRetrievalFunc = () => preferences;
		}


		/// <summary>
		/// Creates and saves a project for the Plain Classes framework with the entities Customer (CustomerId, CompanyName) and Order (OrderId,
		/// OrderDate) and what addToModel adds, with relational model data made from them for the test driver's database if withRelationalModelData is true.
		/// </summary>
		/// <returns>the project file</returns>
		private string CreateProjectWithTwoEntities(bool withRelationalModelData = true, Action<Project> addToModel = null)
		{
			InitializeBehindLicenceCheck();
			LoadConfiguration();
			CoreStateSingleton.GetInstance().RefreshCodeGenerationMetaData(null, null);

			var project = new Project();
			project.Properties.ProjectName = "CodeGenerationTest";
			project.SetTargetFramework(CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey("Plain Classes"));
			TestProjects.AddEntity(project, "Customer", "CustomerId", "int", "CompanyName", "string");
			TestProjects.AddEntity(project, "Order", "OrderId", "int", "OrderDate", "datetime");
			addToModel?.Invoke(project);
			if(withRelationalModelData)
			{
				TestProjects.AddRelationalModelDataMadeFromTheEntityModel(project);
			}
			string projectFile = Path.Combine(_workFolder, "CodeGenerationTest.galberaj");
			Assert.True(project.Save(false, (message, caption) => DialogResult.OK, (message, caption) => { }, project.Properties.EncodingToUse, projectFile));
			return projectFile;
		}


		private static CommandLineArgs Parse(params string[] args)
		{
			return new CommandLineParser().Parse(args);
		}
	}
}
