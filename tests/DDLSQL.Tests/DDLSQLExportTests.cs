using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using Tests.Shared;
using Xunit;

// the core state is one per process: the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DDLSQL.Tests
{
	/// <summary>
	/// Tests of the DDL SQL export (Project > Generate Create Script / Generate Update Script), through the designer's GuiController as the 
	/// designer runs it: a project with two entities and a 1:n relationship, its relational model data for the Oracle driver synced from the model.
	/// </summary>
	public class DDLSQLExportTests : IClassFixture<StartedDesigner>, IDisposable
	{
		private readonly StartedDesigner _designer;
		private readonly string _projectFolder;

		public DDLSQLExportTests(StartedDesigner designer)
		{
			_designer = designer;
			_projectFolder = Path.Combine(Path.GetTempPath(), "DDLSQLTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(_projectFolder);
		}


		public void Dispose()
		{
			_designer.OnUiThread(() => _designer.SetCurrentProject(null));
			Directory.Delete(_projectFolder, true);
		}


		[Fact]
		public void CreateScriptHasTheTablesOfTheEntitiesInOracleTypesWithTheirPrimaryKeysAndTheForeignKey()
		{
			var project = _designer.OnUiThread(() => CreateProjectWithTwoEntitiesSyncedToOracle());

			var statements = ExportAsDDLSQL(project, false, "CreateScript.sql");

			Assert.Equal(string.Join("\n", new[]
						{
							"CREATE TABLE \"SYSTEM\".\"Customer\" ( \"CompanyName\" VARCHAR2(50) NOT NULL, \"CustomerId\" INTEGER NOT NULL )",
							"CREATE TABLE \"SYSTEM\".\"Order\" ( \"CustomerCustomerId\" INTEGER NOT NULL, \"OrderDate\" DATE NOT NULL, \"OrderId\" INTEGER NOT NULL )",
							"ALTER TABLE \"SYSTEM\".\"Customer\" ADD CONSTRAINT \"PK_Customer\" PRIMARY KEY (\"CustomerId\")",
							"ALTER TABLE \"SYSTEM\".\"Order\" ADD CONSTRAINT \"PK_Order\" PRIMARY KEY (\"OrderId\")",
							"ALTER TABLE \"SYSTEM\".\"Order\" ADD CONSTRAINT \"FK_Order_Customer\" FOREIGN KEY (\"CustomerCustomerId\") REFERENCES \"SYSTEM\".\"Customer\" (\"CustomerId\")"
						}), string.Join("\n", statements));
		}


		[Fact]
		public void UpdateScriptAfterAFieldIsAddedAndSyncedAddsThatColumnOnly()
		{
			var project = _designer.OnUiThread(() => CreateProjectWithTwoEntitiesSyncedToOracle());
			ExportAsDDLSQL(project, false, "CreateScript.sql");
			Assert.False(project.CheckIfDDLSQLExportActionIsRequired(OracleTestDatabase.OracleDriverID));
			_designer.OnUiThread(() =>
				{
					TestFields.AddField(project, project.EntityModel.Vertices.Single(e => e.Name == "Customer"), "Email", "string", false, 120);
					SyncWithModel(project);
					return 0;
				});
			Assert.True(project.CheckIfDDLSQLExportActionIsRequired(OracleTestDatabase.OracleDriverID));

			var statements = ExportAsDDLSQL(project, true, "UpdateScript.sql");

			Assert.Equal(new[] { "ALTER TABLE \"SYSTEM\".\"Customer\" ADD (\"Email\" VARCHAR2(120) NOT NULL)" }, statements);
			// the post-export steps ran: CliRefresher's check before a refresh passes again.
			Assert.False(project.CheckIfDDLSQLExportActionIsRequired(OracleTestDatabase.OracleDriverID));
		}


		/// <summary>
		/// Runs the designer's DDL SQL export of the Oracle database of the project and waits for it; returns the statements of the script written 
		/// to the project's DDL SQL script folder, without comments and with their whitespace made single spaces.
		/// </summary>
		private List<string> ExportAsDDLSQL(Project project, bool updateScript, string expectedFilename)
		{
			var exported = new ManualResetEventSlim();
			_designer.OnUiThread(() =>
				{
					_designer.GuiControllerCall("PerformMetaDataExportToDDLSQLAction", new List<string> { OracleTestDatabase.OracleDriverID }, updateScript, false, (Action)(() => exported.Set()));
					return 0;
				});
			Assert.True(exported.Wait(TimeSpan.FromMinutes(2)), "the export didn't end");
			string scriptFile = Path.Combine(_projectFolder, "DDLSQLScripts", expectedFilename);
			Assert.True(File.Exists(scriptFile), "no script written: " + _designer.ApplicationOutput());
			var withoutComments = string.Join("\n", File.ReadAllLines(scriptFile).Where(l => !l.TrimStart().StartsWith("--")));
			return withoutComments.Split(';').Select(s => Regex.Replace(s, @"\s+", " ").Trim()).Where(s => s.Length > 0).ToList();
		}


		/// <summary>
		/// Creates the project (Customer 1:n Order) in the project folder, made the designer's current project, with relational model data for the
		/// Oracle driver synced from the model.
		/// </summary>
		private Project CreateProjectWithTwoEntitiesSyncedToOracle()
		{
			var project = new Project();
			project.Properties.ProjectName = "ModelFirst";
			project.Properties.ProjectLocationPathFilename = Path.Combine(_projectFolder, "ModelFirst.galberaj");
			// constraint names made from the table names, instead of the default ones with a new Guid.
			project.Properties.PrimaryKeyConstraintPattern = "PK_{$TableName}";
			project.Properties.ForeignKeyConstraintPattern = "FK_{$TableName}_{$PkTableName}";
			_designer.SetCurrentProject(project);
			var customer = project.AddNewEntity(string.Empty, "Customer");
			TestFields.AddField(project, customer, "CustomerId", "int", true, 0);
			TestFields.AddField(project, customer, "CompanyName", "string", false, 50);
			var order = project.AddNewEntity(string.Empty, "Order");
			TestFields.AddField(project, order, "OrderId", "int", true, 0);
			TestFields.AddField(project, order, "OrderDate", "datetime", false, 0);
			project.AddRelationship(new NormalRelationshipEdge(customer, order, EntityRelationshipType.OneToMany, "Orders", "Customer", false));
			project.AddEmptyMetaAndMappingDataStore(CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(OracleTestDatabase.OracleDriverID, true));
			project.MetaData.GetMetaDataForDriverID(OracleTestDatabase.OracleDriverID).SyncSource = SyncSourceType.Model;
			SyncWithModel(project);
			return project;
		}


		/// <summary>
		/// Syncs the relational model data with the model, as the designer's Sync Relational Model Data tab does it.
		/// </summary>
		private void SyncWithModel(Project project)
		{
			_designer.GuiControllerCall("PerformSyncTasks", project.GetAllSyncTasksForSyncProcess().Select(t => new BindableSyncTask(t)).ToList());
		}
	}


	/// <summary>
	/// The designer, started as Program.DoApplicationStart starts it, behind the licence checks: the application folder is the build's bin/ with
	/// its GalbeRa.exe.config, the state a passed licence check leaves is set by reflection. Its main window lives on a thread of its own, which
	/// runs the message loop.
	/// </summary>
	public sealed class StartedDesigner : IDisposable
	{
		private const BindingFlags NonPublic = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
		private readonly Assembly _galbeRa = typeof(SD.GalbeRa.Gui.Program).Assembly;
		private readonly Thread _uiThread;
		private Control _mainWindow;

		public StartedDesigner()
		{
			Exception failure = null;
			var started = new ManualResetEventSlim();
			_uiThread = new Thread(() =>
				{
					try
					{
						string applicationFolder = OracleTestDatabase.GetBuildApplicationFolder();
						LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), applicationFolder, "DDLSQL.Tests", LicenseType.Professional);
						_galbeRa.GetType("SD.GalbeRa.Gui.Classes.GeneralGuiUtils").GetField("DisplayMessagesAsMessageBox", NonPublic).SetValue(null, false);
						_mainWindow = (Control)typeof(SD.GalbeRa.Gui.Program).GetMethod("DoApplicationStart", NonPublic).Invoke(null, new object[] { applicationFolder, string.Empty, true });
						// the window's handle, to which the export posts its end, is made without showing the window: its Load, which checks the
						// licence again, doesn't run; the test begins behind that check too.
						_mainWindow.Visible = false;
						var handle = _mainWindow.Handle;
					}
					catch(Exception ex)
					{
						failure = ex;
					}
					started.Set();
					if(failure == null)
					{
						Application.Run();
					}
				});
			_uiThread.SetApartmentState(ApartmentState.STA);
			_uiThread.Start();
			started.Wait();
			if(failure != null)
			{
				throw new InvalidOperationException("The designer didn't start", failure);
			}
		}


		public void Dispose()
		{
			_mainWindow.Invoke((MethodInvoker)Application.ExitThread);
			_uiThread.Join();
		}


		/// <summary>
		/// Runs the function on the main window's thread and returns its result.
		/// </summary>
		public T OnUiThread<T>(Func<T> toRun)
		{
			return (T)_mainWindow.Invoke(toRun);
		}


		/// <summary>
		/// Makes the project specified the designer's current project, as opening or creating a project does.
		/// </summary>
		public int SetCurrentProject(Project project)
		{
			var guiState = GetGuiState();
			guiState.GetType().GetProperty("CurrentProject", NonPublic).SetValue(guiState, project);
			return 0;
		}


		/// <summary>
		/// Calls the GuiController's method specified with the arguments specified.
		/// </summary>
		public void GuiControllerCall(string methodName, params object[] arguments)
		{
			var guiState = GetGuiState();
			var guiController = guiState.GetType().GetProperty("GuiController", NonPublic).GetValue(guiState);
			guiController.GetType().GetMethod(methodName, NonPublic).Invoke(guiController, arguments);
		}


		/// <summary>
		/// Gets the text of the designer's application output window.
		/// </summary>
		public string ApplicationOutput()
		{
			return OnUiThread(() => string.Join("\n", Flatten((Control)_mainWindow.GetType().GetProperty("ApplicationOutputControl", NonPublic).GetValue(_mainWindow))
																.OfType<TextBoxBase>().Select(t => t.Text)));
		}


		private object GetGuiState()
		{
			return _galbeRa.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetInstance", NonPublic).Invoke(null, null);
		}


		private static IEnumerable<Control> Flatten(Control root)
		{
			return new[] { root }.Concat(root.Controls.Cast<Control>().SelectMany(Flatten));
		}
	}
}
