using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BRINENOR.Tools.Algorithmia.Commands;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using Tests.Shared;
using Xunit;

namespace Designer.Tests
{
	/// <summary>
	/// Tests of the editors of the model elements, opened on an element of the current project as the designer opens them: the entity editor
	/// (its fields grid and its mappings), the value type editor (its unique constraints) and the root document editor of a derived model (the fields checked in its selection tree), and the error list.
	/// </summary>
	[Collection(DesignerCollection.Name)]
	public class ModelElementEditorTests
	{
		private const BindingFlags NonPublicInstance = BindingFlags.Instance | BindingFlags.NonPublic;

		[Fact]
		public void EntityEditorShowsFieldsInItsGridAndKeepsARowTypedIntoIt()
		{
			RunInEditorHost(project =>
			{
				var customer = project.AddNewEntity(string.Empty, "Customer");
				var id = (FieldElement)customer.Fields.AddNew();
				id.Name = "Id";
				id.FieldType = project.TypeShortcuts.Single(t => t.Shortcut == "int");
				id.IsPartOfIdentifyingFields = true;
				customer.UniqueConstraints.Add(new UniqueConstraint("UcId"));
				return new EntityEditor(customer);
			}, (project, editor) =>
			{
				var customer = project.EntityModel.Vertices.Single();
				Assert.Equal("UcId", editor.Controls.Find("_ucGrid", true).Cast<DataGridView>().Single().Rows[0].Cells[0].FormattedValue);
				var grid = FindFieldsGrid(editor, "_fieldsEditor");
				// Intersect keeps the order of the first list, so this checks that all five
				// columns are present, whatever their order in the grid.
				Assert.Equal(new[] { "Name", "FieldType", "MaxLength", "IsOptional", "IsPartOfIdentifyingFields" },
							 new[] { "Name", "FieldType", "MaxLength", "IsOptional", "IsPartOfIdentifyingFields" }.Intersect(grid.Columns.Cast<DataGridViewColumn>().Select(c => c.DataPropertyName)));
				Assert.Equal("Id", grid.Rows[0].Cells["Name"].FormattedValue);
				// A type is shown as its shortcut followed by its .NET type in parentheses.
				Assert.Equal("int (System.Int32)", grid.Rows[0].Cells["FieldType"].FormattedValue);
				Assert.Equal(true, grid.Rows[0].Cells["IsPartOfIdentifyingFields"].FormattedValue);

				// a new row, typed into as a user does: a name, a type picked from the list, a length and the optional flag.
				((GridView)grid.MainView).AddNewRow();
				TypeIntoCell(grid, "Name", "Name");
				TypeIntoCell(grid, "FieldType", "string (System.String)");
				TypeIntoCell(grid, "MaxLength", "50");
				TypeIntoCell(grid, "IsOptional", true);

				var name = customer.Fields.Single(f => f.Name == "Name");
				Assert.Equal(project.TypeShortcuts.Single(t => t.Shortcut == "string"), name.FieldType);
				Assert.Equal(50, name.MaxLength);
				Assert.True(name.IsOptional);
				// A field typed into the grid is not identifying unless that cell is set.
				Assert.False(name.IsPartOfIdentifyingFields);

				// a type name typed key by key into the type cell picks the type whose name starts with it.
				((GridView)grid.MainView).AddNewRow();
				TypeIntoCell(grid, "Name", "Age");
				grid.CurrentCell = grid.CurrentRow.Cells["FieldType"];
				grid.BeginEdit(true);
				foreach(char typed in "int")
				{
					// OnKeyPress is protected, so it is invoked by reflection to feed the editing
					// control the keys a user would press.
					typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid.EditingControl, new object[] { new KeyPressEventArgs(typed) });
				}
				// True means the grid committed the edit.
				Assert.True(grid.EndEdit());
				Assert.Equal(project.TypeShortcuts.Single(t => t.Shortcut == "int"), customer.Fields.Single(f => f.Name == "Age").FieldType);
			});
		}


		[Fact]
		public void TypedListEditorShowsTheRelationshipAndFieldsOfTheEntitiesAddedAndAddsACheckedField()
		{
			TypedListDefinition typedList = null;
			RunInEditorHost(project =>
			{
				typedList = (TypedListDefinition)project.AddNewTypedList(string.Empty, "CustomerOrders");
				var editorType = typeof(EntityEditor).Assembly.GetType("SD.GalbeRa.Gui.Controls.MdiTabs.TypedListEditor");
				// The editor is created through reflection on its type name, using its public
				// constructor.
				return (Control)Activator.CreateInstance(editorType, new object[] { typedList });
			}, (project, editor) =>
			{
				// The entities and relationship are added after the editor is open, so the editor
				// must follow model changes.
				TestProjects.AddEntity(project, "Customer", "CustomerId", "int", "CompanyName", "string");
				TestProjects.AddEntity(project, "Order", "OrderId", "int");
				var customer = project.EntityModel.Vertices.Single(e => e.Name == "Customer");
				var order = project.EntityModel.Vertices.Single(e => e.Name == "Order");
				project.AddRelationship(new NormalRelationshipEdge(customer, order, EntityRelationshipType.OneToMany, "Orders", "Customer", false));
				typedList.AddEntity(customer, string.Empty);
				typedList.AddEntity(order, string.Empty);
				((IEditorForm)editor).ActivateEditorPart(SourceLocationEditorHintType.Relationships);
				Application.DoEvents();
				// The single row is the Customer–Order relationship.
				Assert.Equal(1, FindFieldsGrid(editor, "_relationshipsEditor", "_mainGrid").Rows.Count);

				((IEditorForm)editor).ActivateEditorPart(SourceLocationEditorHintType.Fields);
				Application.DoEvents();
				var fieldsGrid = FindFieldsGrid(editor, "_fieldsEditor", "_mainGrid");
				// The rows come grouped per entity, Customer first. CustomerCustomerId is the
				// field the relationship gave Order.
				Assert.Equal(new object[] { "CompanyName", "CustomerId", "CustomerCustomerId", "OrderId" }, fieldsGrid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colMappedFieldAsString"].FormattedValue));
				// TypeIntoCell works on the current row, so the row is picked by making one of its
				// cells current.
				fieldsGrid.CurrentCell = fieldsGrid.Rows[0].Cells["colInTypedList"];
				TypeIntoCell(fieldsGrid, "colInTypedList", true);
				Assert.Equal("CompanyName", typedList.Fields.Single().FieldAlias);
			});
		}


		[Fact]
		public void OpenEntityEditorShowsTheNameOfARenameMadeElsewhereAndOfItsUndo()
		{
			string[] seen = null;
			DesignerCodeGenerationTests.RunInDesigner(controller =>
			{
				var project = new Project();
				TestProjects.AddEntity(project, "Customer", "CustomerId", "int");
				var customer = project.EntityModel.Vertices.Single();
				var editor = OpenEntityInEditor(controller, project, customer);
				var nameTextBox = editor.Controls.Find("_entityNameTextBox", true).Single();

				// the rename command the project explorer's Rename runs, then its undo.
				CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(new Command<string>(() => customer.Name = "Client", () => customer.Name = "Customer", "Rename"));
				Application.DoEvents();
				var afterRename = new[] { nameTextBox.Text, editor.Text };
				CommandQueueManagerSingleton.GetInstance().UndoLastCommand();
				Application.DoEvents();
				seen = afterRename.Concat(new[] { nameTextBox.Text, editor.Text }).ToArray();
			});
			Assert.Equal(new[] { "Client", "Client", "Customer", "Customer" }, seen);
		}


		[Fact]
		public void OpenEntityEditorShowsAFieldMarkedIdentifyingInItsFieldsGridInTheIdentifyingFieldsBox()
		{
			string seen = null;
			DesignerCodeGenerationTests.RunInDesigner(controller =>
			{
				var project = new Project();
				TestProjects.AddEntity(project, "Customer", "CustomerId", "int");
				var customer = project.EntityModel.Vertices.Single();
				// The field is made non-identifying first, so checking it in the grid is a real
				// change.
				customer.Fields.Single().IsPartOfIdentifyingFields = false;
				var editor = OpenEntityInEditor(controller, project, customer);
				var grid = FindFieldsGrid(editor, "_fieldsEditor");
				grid.CurrentCell = grid.Rows[0].Cells["IsPartOfIdentifyingFields"];
				TypeIntoCell(grid, "IsPartOfIdentifyingFields", true);
				Application.DoEvents();
				seen = editor.Controls.Find("_identifyingFieldsTextBox", true).Single().Text;
			});
			Assert.Equal("CustomerId", seen);
		}


		[Fact]
		public void OpenEntityEditorKeepsTheTypeOfAFieldWhoseTypeCellIsEnteredAndLeftWithoutAPick()
		{
			string seen = null;
			DesignerCodeGenerationTests.RunInDesigner(controller =>
			{
				var project = new Project();
				TestProjects.AddEntity(project, "Customer", "CompanyName", "string");
				var customer = project.EntityModel.Vertices.Single();
				var editor = OpenEntityInEditor(controller, project, customer);
				var grid = FindFieldsGrid(editor, "_fieldsEditor");
				Application.DoEvents();
				// the type cell entered (its list opens for an edit) and left for the name cell without a pick.
				grid.CurrentCell = grid.Rows[0].Cells["FieldType"];
				Application.DoEvents();
				grid.CurrentCell = grid.Rows[0].Cells["Name"];
				// The field type is read on the designer thread, right after the cell is left.
				seen = customer.Fields.Single().FieldType.ToString();
			});
			Assert.Equal("string (System.String)", seen);
		}


		[Fact]
		public void NewRelationshipWithoutANavigatorInTheStartEntityIsCreated()
		{
			NormalRelationshipEdge created = null;
			DesignerCodeGenerationTests.RunInDesigner(controller =>
			{
				var project = new Project();
				TestProjects.AddEntity(project, "Customer", "CustomerId", "int");
				TestProjects.AddEntity(project, "Order", "OrderId", "int");
				var guiState = controller.GetType().Assembly.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
				guiState.GetType().GetProperty("CurrentProject", NonPublicInstance).SetValue(guiState, project);
				DesignerCodeGenerationTests.WhileDialogIsShown("NormalRelationshipEditor", dialog =>
				{
					// the start navigator is left empty: the relationship has no navigator in Customer.
					Func<string, object> field = n => dialog.GetType().GetField(n, NonPublicInstance).GetValue(dialog);
					((DevExpress.XtraEditors.ComboBoxEdit)field("_endEntityComboBox")).EditValue = project.EntityModel.Vertices.Single(e => e.Name == "Order");
					((Control)field("_endEntityNavigatorTextBox")).Text = "Customer";
					((Button)field("_okButton")).PerformClick();
					if(dialog.DialogResult != DialogResult.OK)
					{
						// refused: the dialog is closed with a navigator its validation takes, which creates nothing.
						((Control)field("_startEntityNavigatorTextBox")).Text = "Orders";
						dialog.Close();
					}
				}, () => controller.GetType().GetMethod("PerformCreateNewNormalRelationshipAction", NonPublicInstance).Invoke(controller, new object[] { project.EntityModel.Vertices.Single(e => e.Name == "Customer") }));
				// SingleOrDefault gives null when nothing was created, which the NotNull assertion
				// then reports.
				created = project.EntityModel.Edges.OfType<NormalRelationshipEdge>().SingleOrDefault();
			});
			Assert.NotNull(created);
			Assert.Equal(new[] { string.Empty, "Customer" }, new[] { created.StartEntityNavigator, created.EndEntityNavigator });
		}


		[Fact]
		public void ValueTypeEditorShowsTheUniqueConstraintsOfTheValueType()
		{
			RunInEditorHost(project =>
			{
				var address = project.AddNewValueType(string.Empty, "Address");
				var editorType = typeof(EntityEditor).Assembly.GetType("SD.GalbeRa.Gui.Controls.MdiTabs.ValueTypeEditor");
				// ValueTypeEditor's constructor is not public, hence the NonPublicInstance flags.
				return (Control)Activator.CreateInstance(editorType, NonPublicInstance, null, new object[] { address }, null);
			}, (project, editor) =>
			{
				var ucGrid = editor.Controls.Find("_ucGrid", true).Cast<DataGridView>().Single();
				// A new value type has no unique constraints, so the grid has no rows.
				Assert.Equal(0, ucGrid.Rows.Count);
			});
		}


		[Fact]
		public void RootDocumentEditorOpensOnTheRootEntityOfTheDocument()
		{
			RunInEditorHost(project =>
			{
				var customer = project.AddNewEntity(string.Empty, "Customer");
				var document = new DerivedModelDefinition("Docs").CreateNewRootDocument("CustomerDoc", customer);
				return new RootDocumentEditor(document);
			}, (project, editor) =>
			{
				Assert.Equal("Customer", editor.Controls.Find("_rootEntityTextBox", true).Single().Text);
				// The editor's title is the model name, a dot, and the document name.
				Assert.Equal("Docs.CustomerDoc", editor.Text);
			});
		}


		[Fact]
		public void RootDocumentEditorAddsAFieldCheckedInItsSelectionTreeToTheDocument()
		{
			RootDocumentDefinition document = null;
			RunInEditorHost(project =>
			{
				TestProjects.AddEntity(project, "Customer", "CustomerId", "int", "CompanyName", "string");
				document = new DerivedModelDefinition("Docs").CreateNewRootDocument("CustomerDoc", project.EntityModel.Vertices.Single());
				return new RootDocumentEditor(document);
			}, (project, editor) =>
			{
				var selectionTree = editor.Controls.Find("_elementSelector", true).Single().Controls.Find("_mainTreeView", true).Cast<TreeView>()
										  .Single(t => t.Parent.Name != "_relationshipViewer");
				Assert.True(selectionTree.CheckBoxes);
				// StartsWith is used because the node text holds more than the field name.
				selectionTree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("CompanyName")).Checked = true;
				Application.DoEvents();
				Assert.Equal(new[] { "CompanyName" }, document.Fields.Select(f => f.Name));
			});
		}


		[Fact]
		public void ErrorListShowsTheMessagesOfAValidationWithAWarningBeforeAnError()
		{
			var messageManager = MessageManagerSingleton.GetInstance();
			RunInEditorHost(project =>
			{
				messageManager.ClearCorrectableMessages();
				// The true lets Activator use a non-public constructor.
				return (Control)Activator.CreateInstance(typeof(EntityEditor).Assembly.GetType("SD.GalbeRa.Gui.Controls.ErrorLister"), true);
			}, (project, errorList) =>
			{
				// a validation: the messages are dispatched and the list refreshed.
				messageManager.DispatchMessage(new WarningMessage("Docs.Customer", "DD0001", true, "No ID field"));
				// Dispatched messages are posted to the ui thread, so the test waits for each one
				// before dispatching the next. That keeps the warning before the error.
				WaitForMessages(1);
				messageManager.DispatchMessage(new ErrorMessage("MappingDataStore", true, "No relational model data store"));
				WaitForMessages(2);
				// The list is refreshed by hand, as the manager's list-changed event would refresh
				// it.
				errorList.GetType().GetMethod("HandleErrorMessagesListChanged", NonPublicInstance).Invoke(errorList, null);
				var grid = errorList.Controls.Find("_errorsGrid", true).Cast<DataGridView>().Single();
				// The warning is shown with its code as a prefix; the error has no code.
				Assert.Equal(new object[] { "DD0001: No ID field", "No relational model data store" },
							 grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colMessageText"].FormattedValue));
				// The message manager is a singleton, so its messages are cleared for the tests
				// that follow.
				messageManager.ClearCorrectableMessages();
			});
		}


		[Fact]
		public void ErrorListPerformsTheCorrectionClickedBelowAnExpandedMessage()
		{
			var messageManager = MessageManagerSingleton.GetInstance();
			bool performed = false;
			RunInEditorHost(project =>
			{
				messageManager.ClearCorrectableMessages();
				messageManager.DispatchMessage(new WarningMessage("Docs.Customer", "DD0001", true, "No ID field").AddCorrection("Open 'Docs.Customer'", 1, () => performed = true));
				return (Control)Activator.CreateInstance(typeof(EntityEditor).Assembly.GetType("SD.GalbeRa.Gui.Controls.ErrorLister"), true);
			}, (project, errorList) =>
			{
				WaitForMessages(1);
				errorList.GetType().GetMethod("HandleErrorMessagesListChanged", NonPublicInstance).Invoke(errorList, null);
				var grid = errorList.Controls.Find("_errorsGrid", true).Cast<GridControl>().Single();
				grid.Refresh();
				((GridView)grid.MainView).SetMasterRowExpanded(0, true);
				Application.DoEvents();
				var corrections = grid.Controls.OfType<GridControl>().Single();
				// The corrections grid must sit below the expanded message's row and inside the
				// grid, not over the row.
				Assert.InRange(corrections.Top, grid.GetRowDisplayRectangle(0, false).Top + grid.RowTemplate.Height, grid.Height);

				// a click on the link in the correction's row, in the grid of corrections that has the focus.
				Assert.True(corrections.Focus());
				int linkColumn = corrections.Columns["colActionType"].Index;
				corrections.CurrentCell = corrections.Rows[0].Cells[linkColumn];
				// OnCellContentClick is protected; invoking it raises CellContentClick as a click
				// on the link does.
				typeof(DataGridView).GetMethod("OnCellContentClick", NonPublicInstance).Invoke(corrections, new object[] { new DataGridViewCellEventArgs(linkColumn, 0) });
				Assert.True(performed);
				messageManager.ClearCorrectableMessages();
			});
		}


		/// <summary>
		/// Runs on an STA thread, behind the licence check, with a new project as the current project: creates the editor, hosts it in a form,
		/// performs its load logic as the designer's MDI host does, and runs the checks.
		/// </summary>
		private static void RunInEditorHost(Func<Project, Control> createEditor, Action<Project, Control> check)
		{
			// Exceptions on the designer thread are kept and asserted after the run, on the test's
			// thread.
			Exception failure = null;
			DesignerThread.Run(() =>
			{
				var galbeRa = typeof(EntityEditor).Assembly;
				var guiState = galbeRa.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
				var currentProjectProperty = guiState.GetType().GetProperty("CurrentProject", NonPublicInstance);
				try
				{
					LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), AppDomain.CurrentDomain.BaseDirectory, "Designer.Tests", LicenseType.Trial);
					var preferences = new UserConfiguration();
					CoreStateSingleton.GetInstance().PreferencesRetrievalFunc = () => preferences;
					var project = new Project();
					currentProjectProperty.SetValue(guiState, project);
					// The gui state and the core state both have to return the same project.
					CoreStateSingleton.GetInstance().CurrentProjectRetrievalFunc = () => project;
					using(var host = new Form())
					{
						var editor = createEditor(project);
						editor.Dock = DockStyle.Fill;
						host.Controls.Add(editor);
						host.Show();
						(editor as IEditorForm)?.PerformOnLoad();
						Application.DoEvents();
						check(project, editor);
					}
				}
				catch(Exception ex)
				{
					failure = ex;
				}
				finally
				{
					// Cleared even when the checks fail, so no later test sees this project as
					// current.
					currentProjectProperty.SetValue(guiState, null);
				}
			});
			Assert.Null(failure);
		}


		/// <summary>Lets the ui thread run till the message manager has the number of messages specified (dispatched messages are posted to it).</summary>
		private static void WaitForMessages(int count)
		{
			// The wait polls every 10 ms and pumps ui messages, for at most 5 seconds. On timeout
			// it just returns, and the caller's assertions report the shortfall.
			for(var end = DateTime.Now.AddSeconds(5); (MessageManagerSingleton.GetInstance().CorrectableMessages.Count != count) && (DateTime.Now < end); Thread.Sleep(10))
			{
				Application.DoEvents();
			}
		}


		/// <summary>
		/// Makes the project specified the designer's current project and opens the entity specified in its editor, as the designer does.
		/// </summary>
		private static EntityEditor OpenEntityInEditor(object controller, Project project, EntityDefinition entity)
		{
			var guiState = controller.GetType().Assembly.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
			guiState.GetType().GetProperty("CurrentProject", NonPublicInstance).SetValue(guiState, project);
			controller.GetType().GetMethod("OpenEntityInEditor", NonPublicInstance).Invoke(controller, new object[] { entity, SourceLocationEditorHintType.Unknown, null });
			// The editor is looked up as the tab the gui state holds for the entity, the one the
			// controller just opened.
			return (EntityEditor)guiState.GetType().GetMethod("GetTabControlForInvolvedObject", NonPublicInstance).Invoke(guiState, new object[] { entity });
		}


		private static GridControl FindFieldsGrid(Control editor, string fieldsEditorName, string gridName = "_fieldsGrid")
		{
			// The grid is looked for inside the named sub-editor, because other grids in the
			// editor could share the grid's name.
			return editor.Controls.Find(fieldsEditorName, true).Single().Controls.Find(gridName, true).Cast<GridControl>().Single();
		}


		/// <summary>
		/// Makes the cell of the column specified in the current row the current cell and gives it the value specified as the user does: through
		/// the cell's editor, as text, or by a click on a check box.
		/// </summary>
		private static void TypeIntoCell(DataGridView grid, string columnName, object value)
		{
			grid.CurrentCell = grid.CurrentRow.Cells[columnName];
			// The cell is put in edit mode first, so the value goes through the cell's editor as
			// typed input would.
			grid.BeginEdit(true);
			if(value is bool)
			{
				var checkBoxCell = (DataGridViewCheckBoxCell)grid.CurrentCell;
				checkBoxCell.EditingCellFormattedValue = value;
				// Marking the cell dirty makes EndEdit commit the check box value to the bound
				// field.
				grid.NotifyCurrentCellDirty(true);
			}
			else
			{
				// Any value that is not a bool must be a string, because this cast throws for
				// anything else.
				grid.EditingControl.Text = (string)value;
			}
			Assert.True(grid.EndEdit());
		}
	}
}
