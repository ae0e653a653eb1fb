using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using Tests.Shared;
using Xunit;

namespace Designer.Tests
{
	/// <summary>
	/// Tests of the screens of a project with relational model data synced from its entity model (model first), opened on the current project 
	/// of the designer started behind the licence check with the test driver in its application folder: the sync tab, the mappings of an 
	/// editor, the project settings editor (settings, abbreviations), the relational model data wizard and the meta-data analysis the designer
	/// runs again after a mapping change.
	/// </summary>
	[Collection(DesignerCollection.Name)]
	public class ModelFirstProjectScreenTests
	{
		[Fact]
		public void SyncTabOpensWithTheDatabasesCatalogsAndSchemasOfTheProjectAndItsSyncTask()
		{
			string[] nodePaths = null;
			int taskCount = 0;
			RunOnModelFirstProject(project => new SyncRelationalModelDataTab(), (project, tab) =>
			{
				var tree = (TreeList)tab.Controls.Find("_syncSourceEditor", true).Single().Controls.Cast<Control>().Single(c => c is TreeList);
				Func<TreeListNode, string, string[]> paths = null;
				paths = (n, prefix) => new[] { prefix + n.GetValue(0) }.Concat(n.Nodes.Cast<TreeListNode>().SelectMany(c => paths(c, prefix + n.GetValue(0) + "/"))).ToArray();
				nodePaths = tree.Nodes.Cast<TreeListNode>().SelectMany(n => paths(n, string.Empty)).ToArray();
				taskCount = ((GridControl)tab.Controls.Find("_taskGrid", true).Single()).Rows.Count;
			});

			Assert.Equal(new[] { "CodeGenerationTest", "CodeGenerationTest/Default", "CodeGenerationTest/Default/dbo" }, nodePaths);
			Assert.Equal(1, taskCount);
		}


		[Fact]
		public void MappingsTabOfTheEntityEditorRemovesAndCreatesTheMappingOntoTheTableAndMapsAFieldOntoAnotherColumn()
		{
			string[] seen = null;
			RunOnModelFirstProject(project => new EntityEditor(project.EntityModel.Vertices.Single()), (project, editor) =>
			{
				var customer = project.EntityModel.Vertices.Single();
				var table = (DBTable)project.GetAllMappingsForGroupableModelElement(customer).Single().MappedTarget;
				// a column Name in the table, onto which CompanyName is mapped below.
				table.CreateNewField(CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(table.UsedDriverID, false), 1, "Name", 50, 0, 0, false);
				((IEditorForm)editor).PerformOnLoad();
				((IEditorForm)editor).ActivateEditorPart(SourceLocationEditorHintType.Mappings);
				Application.DoEvents();
				var mappingsEditor = editor.Controls.Find("_entityMappingsEditor", true).Single();
				Func<string> mapping = () => string.Join(",", project.GetAllMappingsForGroupableModelElement(customer)
																	  .Select(m => (m.MappedTarget?.Name ?? "<none>") + ":" + string.Join("/", m.FieldMappings.Select(f => f.MappedFieldName + "=" + f.MappedTarget?.FieldName))));
				((SimpleButton)mappingsEditor.Controls.Find("_removeMappingButton", true).Single()).PerformClick();
				Application.DoEvents();
				string afterRemove = mapping();
				((SimpleButton)mappingsEditor.Controls.Find("_createMappingButton", true).Single()).PerformClick();
				Application.DoEvents();
				// the table picked in the target selector, then the column Name picked for CompanyName in the field mappings grid.
				((LookUpEdit)mappingsEditor.Controls.Find("_targetComboBox", true).Single()).EditValue = table;
				Application.DoEvents();
				var grid = (GridControl)mappingsEditor.Controls.Find("_fieldMappingsGrid", true).Single();
				Func<string, DataGridViewCell> targetCell = n => grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["colMappedFieldName"].FormattedValue == n).Cells["colMappedTarget"];
				grid.CurrentCell = targetCell("CompanyName");
				Application.DoEvents();
				var targetFields = (ComboBox)grid.EditingControl;
				targetFields.SelectedIndex = targetFields.FindStringExact("dbo.Customer.Name");
				// picked as a click in the drop-down picks, the edit still open while the refresh the mapping's change queued (throttled by 250 ms) runs.
				typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(targetFields, new object[] { EventArgs.Empty });
				for(var end = DateTime.Now.AddMilliseconds(500); DateTime.Now < end; Thread.Sleep(10))
				{
					Application.DoEvents();
				}
				// the target element details of the current row (CompanyName) and its order, which has no index.
				string details = mappingsEditor.Controls.Find("_targetFieldDetailFieldNameTextBox", true).Single().Text + "/" +
								 mappingsEditor.Controls.Find("_targetFieldDetailNETTypeTextBox", true).Single().Text + "/" + targetCell("CompanyName").OwningRow.Cells["colMappedFieldFieldIndex"].FormattedValue;
				// the cell left for the sequence cell of another row, whose list starts with "no sequence" (a null item).
				grid.CurrentCell = targetCell("CustomerId").OwningRow.Cells["colSequenceToUse"];
				Application.DoEvents();
				seen = new[] { afterRemove, mapping(), (string)targetCell("CustomerId").FormattedValue, details };
			});

			Assert.Equal(new[] { string.Empty, "Customer:CustomerId=CustomerId/CompanyName=Name", "dbo.Customer.CustomerId", "Name/System.String/" }, seen);
		}


		[Fact]
		public void OkInTheProjectSettingsEditorMarksTheProjectChangedOnlyWhenASettingChanged()
		{
			var changed = new bool[2];
			string destinationFolder = null;
			RunOnModelFirstProject(project => new Panel(), (project, panel) =>
			{
				var editorType = typeof(SyncRelationalModelDataTab).Assembly.GetType("SD.GalbeRa.Gui.Forms.ProjectSettingsEditor");
				for(int i = 0; i < 2; i++)
				{
					project.IsChanged = false;
					using(var editor = (Form)Activator.CreateInstance(editorType, true))
					{
						if(i == 1)
						{
							((ProjectProperties)editorType.GetField("_propertiesCopy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor)).DefaultSourceCodeDestinationFolder = @".\Generated";
						}
						editorType.BaseType.GetMethod("_okButton_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { null, EventArgs.Empty });
					}
					changed[i] = project.IsChanged;
				}
				destinationFolder = project.Properties.DefaultSourceCodeDestinationFolder;
			});

			Assert.Equal(new[] { false, true }, changed);
			Assert.Equal(@".\Generated", destinationFolder);
		}


		[Fact]
		public void AbbreviationAddedInTheProjectSettingsEditorIsSetOnTheProjectWhenOkIsClicked()
		{
			string abbreviations = null;
			bool changedWithoutAnEdit = true;
			RunOnModelFirstProject(project => new Panel(), (project, panel) =>
			{
				var editorType = typeof(SyncRelationalModelDataTab).Assembly.GetType("SD.GalbeRa.Gui.Forms.ProjectSettingsEditor");
				var flags = BindingFlags.Instance | BindingFlags.NonPublic;
				// first the abbreviations page is only opened, then an abbreviation is added.
				for(int i = 0; i < 2; i++)
				{
					project.IsChanged = false;
					using(var editor = (Form)Activator.CreateInstance(editorType, true))
					{
						editor.Show();
						var groups = (ListBox)editorType.BaseType.GetField("_groupsListBox", flags).GetValue(editor);
						groups.SelectedIndex = groups.Items.IndexOf("Entity model: abbreviations");
						Application.DoEvents();
						if(i == 1)
						{
							var grid = editor.Controls.Find("_abbreviationsGridControl", true).OfType<GridControl>().Single();
							grid.Focus();
							((GridView)grid.MainView).AddNewRow();
							grid.EndEdit();
							grid.CurrentRow.Cells[0].Value = "Cust";
							grid.CurrentRow.Cells[1].Value = "Customer";
						}
						// the focus leaves the grid, as when OK is clicked.
						groups.Focus();
						Application.DoEvents();
						editorType.BaseType.GetMethod("_okButton_Click", flags).Invoke(editor, new object[] { null, EventArgs.Empty });
					}
					changedWithoutAnEdit &= (i > 0) || project.IsChanged;
				}
				abbreviations = string.Join(",", project.Properties.Abbreviations.Select(p => p.Key + "=" + p.Value));
			});

			Assert.False(changedWithoutAnEdit);
			Assert.Equal("Cust=Customer", abbreviations);
		}


		[Fact]
		public void RelationalModelDataWizardOnTheDatabaseOfTheModelFirstRelationalModelDataPrechecksItsTables()
		{
			string[] namesToPrecheck = null;
			RunOnModelFirstProject(project => new Panel(), (project, panel) =>
			{
				var wizardType = typeof(SyncRelationalModelDataTab).Assembly.GetType("SD.GalbeRa.Gui.Forms.MetaDataRetrievalWizard");
				using(var wizard = (Form)Activator.CreateInstance(wizardType, true))
				{
					// loaded, the wizard selects the first database type: the test driver's, whose relational model data the project has.
					wizard.Show();
					Application.DoEvents();
					var names = (Dictionary<string, List<DBSchemaElementNameContainer>>)wizardType.GetField("_existingElementNames", BindingFlags.Instance | BindingFlags.NonPublic)
																								 .GetValue(wizard);
					namesToPrecheck = names.SelectMany(c => c.Value.SelectMany(s => s.TableNames.Select(n => c.Key + "/" + s.SchemaName + "/" + n.Name))).ToArray();
				}
			});

			Assert.Equal(new[] { "default/dbo/Customer" }, namesToPrecheck);
		}


		[Fact]
		public void TableNoElementIsMappedOntoAnyMoreIsReportedAsUnmappedByTheMetaDataAnalysis()
		{
			string[] analysisMessages = null;
			RunOnModelFirstProject(project => new Control(), (project, screen) =>
			{
				// the current project's mapping changes start the real-time work of the designer, among which the meta-data analysis; first the
				// work started for the project made current is done.
				for(int i = 0; i < 30; i++)
				{
					Thread.Sleep(100);
					Application.DoEvents();
				}
				project.MappingData.MappingDataPerDriverID.Single().RemoveEntityMapping(project.EntityModel.Vertices.Single());
				for(int i = 0; i < 100 && (analysisMessages == null || analysisMessages.Length == 0); i++)
				{
					Thread.Sleep(100);
					Application.DoEvents();
					analysisMessages = MessageManagerSingleton.GetInstance().CorrectableMessages.ToList().Select(m => m.MessageText).Where(t => t.Contains("unmapped")).ToArray();
				}
			});

			Assert.Equal(new[] { "You have 1 unmapped table for database 'CodeGenerationTest'. Expand this message for options." }, analysisMessages);
		}


		/// <summary>
		/// Starts the designer behind the licence check on an STA thread and makes a project with an entity Customer (CustomerId, CompanyName) 
		/// synced to the test driver's database its current project; then shows the screen made by the function specified in a form, runs its
		/// load and runs the check on it.
		/// </summary>
		private static void RunOnModelFirstProject(Func<Project, Control> createScreen, Action<Project, Control> check)
		{
			string appFolder = DesignerCodeGenerationTests.PrepareApplicationFolder();
			Exception failure = null;
			DesignerThread.Run(() =>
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
					project.Properties.ProjectName = "ModelFirst";
					TestProjects.AddEntity(project, "Customer", "CustomerId", "int", "CompanyName", "string");
					TestProjects.AddRelationalModelDataMadeFromTheEntityModel(project);
					currentProjectProperty.SetValue(guiState, project);
					// a screen's load may be posted to the message loop: what it throws there is the test's failure.
					Application.ThreadException += (s, e) => failure = e.Exception;
					using(var host = new Form())
					{
						var screen = createScreen(project);
						screen.Dock = DockStyle.Fill;
						host.Controls.Add(screen);
						host.Show();
						Application.DoEvents();
						check(project, screen);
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
			Assert.Null(failure);
		}
	}
}
