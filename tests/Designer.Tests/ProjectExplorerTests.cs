using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Controls;
using Tests.Shared;
using Xunit;

namespace Designer.Tests
{
	/// <summary>
	/// Tests of the project explorer: the tree follows the changes of the project.
	/// </summary>
	[Collection(DesignerCollection.Name)]
	public class ProjectExplorerTests
	{
		/// <summary>
		/// Every member reached by reflection here (CurrentProject, VisualizeProject,
		/// _mainTreeView) is a non-public instance member.
		/// </summary>
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic;

		[Fact]
		public void ExplorerShowsAddedRenamedAndRemovedElementsAndRenamedFieldsAtOnce()
		{
			// The failure and the tree snapshots are carried out of the designer thread, so the
			// asserts run only after Run has returned.
			Exception failure = null;
			var seen = new Dictionary<string, List<string>>();
			DesignerThread.Run(() =>
			{
				object guiState = null;
				try
				{
					// A fresh folder per run keeps runs from sharing files.
					string appFolder = Path.Combine(Path.GetTempPath(), "GalbeRaDesignerTests", Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(appFolder);
					LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), appFolder, "Designer.Tests", LicenseType.Trial);
					// GuiStateSingleton and its static GetInstance aren't public, so they are
					// reached by reflection.
					guiState = typeof(ProjectExplorer).Assembly.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic)
													 .Invoke(null, null);
					var project = new Project();
					var customer = project.AddNewEntity(string.Empty, "Customer");
					// The explorer shows the project set as current, so it is set before the
					// explorer is built.
					guiState.GetType().GetProperty("CurrentProject", Flags).SetValue(guiState, project);
					using(var form = new Form())
					{
						var explorer = new ProjectExplorer { Dock = DockStyle.Fill };
						form.Controls.Add(explorer);
						form.Show();
						typeof(ProjectExplorer).GetMethod("VisualizeProject", Flags).Invoke(explorer, new object[] { true });
						seen["start"] = NodeTexts(explorer);

						var order = project.AddNewEntity(string.Empty, "Order");
						order.Fields.Add(new FieldElement(order, FrameworkSettingTargetElementType.NormalField) { Name = "OrderId" });
						// Pending messages are processed before the tree is read, so changes the
						// explorer applies through the message loop are in the snapshot.
						Application.DoEvents();
						seen["added"] = NodeTexts(explorer);

						customer.Name = "Client";
						Application.DoEvents();
						seen["renamed"] = NodeTexts(explorer);

						// a field of a typed view renamed, as in the typed view editor's grid.
						var view = project.CreateNewTypedViewDefinition(string.Empty, "OrderList");
						var orderDate = new FieldElement(view, FrameworkSettingTargetElementType.TypedViewField) { Name = "OrderDate" };
						view.Fields.Add(orderDate);
						// The view is in the project before its field is renamed, so the rename is
						// of a field the explorer already shows.
						project.TypedViews.Add(view);
						Application.DoEvents();
						orderDate.Name = "PlacedOn";
						Application.DoEvents();
						seen["field renamed"] = NodeTexts(explorer);

						project.RemoveEntityDefinition(order);
						Application.DoEvents();
						seen["removed"] = NodeTexts(explorer);
					}
				}
				catch(Exception ex)
				{
					failure = ex;
				}
				finally
				{
					// The current project is cleared even on failure, so later tests in the
					// collection don't start with this one.
					guiState?.GetType().GetProperty("CurrentProject", Flags).SetValue(guiState, null);
				}
			});

			Assert.Null(failure);
			Assert.Contains("Customer", seen["start"]);
			Assert.DoesNotContain("Order", seen["start"]);
			Assert.Contains("Order", seen["added"]);
			Assert.Contains("OrderId", seen["added"]);
			Assert.Contains("Client", seen["renamed"]);
			Assert.DoesNotContain("Customer", seen["renamed"]);
			Assert.Contains("PlacedOn", seen["field renamed"]);
			Assert.DoesNotContain("OrderDate", seen["field renamed"]);
			Assert.DoesNotContain("Order", seen["removed"]);
			Assert.Contains("Client", seen["removed"]);
		}


		/// <summary>
		/// Gets the texts of all nodes in the tree of the explorer specified.
		/// </summary>
		private static List<string> NodeTexts(ProjectExplorer explorer)
		{
			var tree = (DevExpress.XtraTreeList.TreeList)typeof(ProjectExplorer).GetField("_mainTreeView", Flags).GetValue(explorer);
			var toReturn = new List<string>();
			// This walks every level of the tree, depth first, with a stack. The order of the
			// texts means nothing, because the asserts only check containment.
			var toVisit = new Stack<DevExpress.XtraTreeList.Nodes.TreeListNode>(tree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>());
			while(toVisit.Count > 0)
			{
				var node = toVisit.Pop();
				// Column 0 holds the node text. A value that isn't a string is added as null.
				toReturn.Add(node.GetValue(0) as string);
				foreach(DevExpress.XtraTreeList.Nodes.TreeListNode child in node.Nodes)
				{
					toVisit.Push(child);
				}
			}
			return toReturn;
		}
	}
}
