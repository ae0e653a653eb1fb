using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Threading;
using ActiproSoftware.SyntaxEditor;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using Tests.Shared;
using Xunit;

namespace Designer.Tests
{
	/// <summary>
	/// Tests of the designer's start: the licence check stops a start without a licence file; behind the check the main window is built. And
	/// of the quick model's statements.
	/// </summary>
	[Collection(DesignerCollection.Name)]
	public class DesignerStartTests
	{
		/// <summary>
		/// These are the folders the configuration names. Each test's application folder gets all
		/// of them but no licence file.
		/// </summary>
		private static readonly string[] _configuredFolders = { "Drivers", "TaskPerformers", "Plugins", "TypeConverters", "Frameworks", "SharedTemplates/Tasks", "SharedTemplates/Templates", "Xsd" };

		[Fact]
		public void InitializeWithoutLicenceFileLeavesDesignerUnstarted()
		{
			string appFolder = CreateApplicationFolder();
			var reported = new List<string>();
			var coreState = new CoreState();

			// Each callback tags its message, so the assertion can tell which of the three was
			// called.
			coreState.Initialize(appFolder, (m, c) => reported.Add("message:" + m), (m, c) => reported.Add("error:" + m), (m, c) => reported.Add("nolicense:" + m));

			Assert.False(coreState.IsInitialized);
			Assert.Contains(reported, r => r.StartsWith("nolicense:"));
		}


		[Fact]
		public void DesignerStartedBehindCheckShowsMainWindowWithProjectExplorerAndNoProject()
		{
			string appFolder = CreateApplicationFolder();
			Exception failure = null;
			object mainWindow = null;
			// This starts as a non-null object, so the Null assertion proves the property was read
			// and was null, not left unset.
			object currentProject = new object();
			object projectExplorer = null;
			object catalogExplorer = null;
			object applicationOutput = null;
			// windows are made on an STA thread, as the designer's own start does.
			DesignerThread.Run(() =>
			{
				try
				{
					var galbeRa = typeof(SD.GalbeRa.Gui.Program).Assembly;
					// The licence state is set as after a passed check, in place of a licence
					// file.
					LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), appFolder, "Designer.Tests", LicenseType.Trial);
					// Messages are not shown as message boxes, because a modal box would wait for
					// a click and block the thread.
					galbeRa.GetType("SD.GalbeRa.Gui.Classes.GeneralGuiUtils").GetField("DisplayMessagesAsMessageBox", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
					var doApplicationStart = typeof(SD.GalbeRa.Gui.Program).GetMethod("DoApplicationStart", BindingFlags.Static | BindingFlags.NonPublic);
					mainWindow = doApplicationStart.Invoke(null, new object[] { appFolder, string.Empty, true });
					var mainWindowType = mainWindow.GetType();
					projectExplorer = mainWindowType.GetProperty("ProjectExplorerControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mainWindow);
					catalogExplorer = mainWindowType.GetProperty("CatalogExplorerControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mainWindow);
					applicationOutput = mainWindowType.GetProperty("ApplicationOutputControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mainWindow);
					var guiState = galbeRa.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
					currentProject = guiState.GetType().GetProperty("CurrentProject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(guiState);
				}
				catch(Exception ex)
				{
					// The exception is kept and asserted after the run, on the test's thread.
					failure = ex;
				}
			});

			Assert.Null(failure);
			Assert.NotNull(mainWindow);
			Assert.NotNull(projectExplorer);
			Assert.NotNull(catalogExplorer);
			Assert.NotNull(applicationOutput);
			Assert.Null(currentProject);
		}


		[Fact]
		public void QuickModelStatementsCreateEntitiesFieldsRelationshipAndValueType()
		{
			LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), CreateApplicationFolder(), "Designer.Tests", LicenseType.Trial);
			var preferences = new UserConfiguration();
			CoreStateSingleton.GetInstance().PreferencesRetrievalFunc = () => preferences;
			var project = new Project();
			var galbeRa = typeof(SD.GalbeRa.Gui.Program).Assembly;
			var flags = BindingFlags.Instance | BindingFlags.NonPublic;
			var guiState = galbeRa.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
			// The parser works on the gui state's current project. The finally below clears it
			// again so later tests in the collection don't see this project.
			guiState.GetType().GetProperty("CurrentProject", flags).SetValue(guiState, project);
			var view = new ModelView(project, "QuickModel");
			var errors = new List<string>();
			var input = new Document();
			var parserType = galbeRa.GetType("SD.GalbeRa.Gui.Classes.QuickModel.QuickModelParser");
			// The arguments are the error reporter, a second action that is ignored, the view, and
			// a function that returns the text of a range of the input.
			var parser = Activator.CreateInstance(parserType, flags, null, new object[] { (Action<string>)(s => errors.Add(s)), (Action<string>)(s => { }), view,
																						   (Func<TextRange, string>)(r => input.GetSubstring(r)) }, null);

			try
			{
				// A line starting with "-" adds a field to the last entity or value type, "1n"
				// makes a relationship, "te" makes a subtype and "/vt" a value type. The last two
				// lines are meant to fail.
				foreach(var line in new[] { "Customer", "-Id int pk", "-Name string(50) null", "Order", "-OrderId int pk", "Customer 1n Order", "Special te Customer", 
											"/vt Address", "-Street string", "Nobody 1n Customer", "-Id unknowntype" })
				{
					input.Text = line;
					parserType.GetMethod("ParseAndExecuteInput", flags).Invoke(parser, new object[] { input.Tokens });
				}
			}
			finally
			{
				guiState.GetType().GetProperty("CurrentProject", flags).SetValue(guiState, null);
			}

			var customer = project.EntityModel.Vertices.Single(e => e.Name == "Customer");
			var order = project.EntityModel.Vertices.Single(e => e.Name == "Order");
			Assert.Equal(50, customer.Fields.Single(f => f.Name == "Name").MaxLength);
			Assert.True(customer.Fields.Single(f => f.Name == "Name").IsOptional);
			// the relationship added the foreign key field to the n side.
			Assert.Equal(customer, project.EntityModel.Edges.Single().StartVertex);
			Assert.Equal(order, project.EntityModel.Edges.Single().EndVertex);
			// Order has OrderId plus the foreign key field that the relationship added.
			Assert.Equal(2, order.Fields.Count);
			Assert.Equal(customer, project.EntityModel.Vertices.Single(e => e.Name == "Special").GetSuperType());
			Assert.Equal(4, view.Vertices.Count());
			Assert.Equal("Street", project.ValueTypes.Single().Fields.Single().Name);
			// the 1 side without identifying fields and the unknown type are rejected.
			Assert.Equal(2, errors.Count);
		}


		/// <summary>
		/// Creates an application folder with the folders the configuration names, without a licence file.
		/// </summary>
		private static string CreateApplicationFolder()
		{
			// A fresh GUID folder gives each test its own folder, so no licence file or setting
			// carries over from another test.
			string appFolder = Path.Combine(Path.GetTempPath(), "GalbeRaDesignerTests", Guid.NewGuid().ToString("N"));
			foreach(var folder in _configuredFolders)
			{
				Directory.CreateDirectory(Path.Combine(appFolder, folder));
			}
			return appFolder;
		}
	}
}
