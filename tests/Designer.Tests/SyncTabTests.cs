using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using Tests.Shared;
using Xunit;

namespace Designer.Tests
{
	/// <summary>
	/// Tests of the sync tab (Sync Relational Model Data), opened on the current project of the designer started behind the licence check with
	/// the test driver in its application folder.
	/// </summary>
	[Collection(DesignerCollection.Name)]
	public class SyncTabTests
	{
		[Fact]
		public void SyncTabOpensWithTheDatabasesCatalogsAndSchemasOfTheProjectAndItsSyncTask()
		{
			string appFolder = AppDomain.CurrentDomain.BaseDirectory;
			foreach(var folder in new[] { "Plugins", "TypeConverters", "Xsd" })
			{
				Directory.CreateDirectory(Path.Combine(appFolder, folder));
			}
			TestProjects.InstallTaskPerformerAndTestDriver(appFolder);
			Exception failure = null;
			string[] nodePaths = null;
			int taskCount = 0;
			var thread = new Thread(() =>
			{
				var galbeRa = typeof(SyncRelationalModelDataTab).Assembly;
				var guiState = galbeRa.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
				var currentProjectProperty = guiState.GetType().GetProperty("CurrentProject", BindingFlags.Instance | BindingFlags.NonPublic);
				try
				{
					LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), appFolder, "Designer.Tests", LicenseType.Trial);
					galbeRa.GetType("SD.GalbeRa.Gui.Classes.GeneralGuiUtils").GetField("DisplayMessagesAsMessageBox", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
					typeof(SD.GalbeRa.Gui.Program).GetMethod("DoApplicationStart", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { appFolder, string.Empty, true });
					var project = new Project();
					project.Properties.ProjectName = "Sync";
					TestProjects.AddEntity(project, "Customer", "CustomerId", "int");
					TestProjects.AddRelationalModelDataMadeFromTheEntityModel(project);
					currentProjectProperty.SetValue(guiState, project);
					// the tab's load is posted to the message loop: what it throws there is the test's failure.
					Application.ThreadException += (s, e) => failure = e.Exception;
					using(var host = new Form())
					{
						var tab = new SyncRelationalModelDataTab { Dock = DockStyle.Fill };
						host.Controls.Add(tab);
						host.Show();
						Application.DoEvents();
						var tree = (TreeList)tab.Controls.Find("_syncSourceEditor", true).Single().Controls.Cast<Control>().Single(c => c is TreeList);
						Func<TreeListNode, string, string[]> paths = null;
						paths = (n, prefix) => new[] { prefix + n.GetValue(0) }.Concat(n.Nodes.Cast<TreeListNode>().SelectMany(c => paths(c, prefix + n.GetValue(0) + "/"))).ToArray();
						nodePaths = tree.Nodes.Cast<TreeListNode>().SelectMany(n => paths(n, string.Empty)).ToArray();
						taskCount = ((GridControl)tab.Controls.Find("_taskGrid", true).Single()).Rows.Count;
					}
				}
				catch(Exception ex)
				{
					failure = ex;
				}
				finally
				{
					currentProjectProperty.SetValue(guiState, null);
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();

			Assert.Null(failure);
			Assert.Equal(new[] { "CodeGenerationTest", "CodeGenerationTest/Default", "CodeGenerationTest/Default/dbo" }, nodePaths);
			Assert.Equal(1, taskCount);
		}
	}
}
