using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.EventArguments;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Usercontrol which is contained by a CatalogDetailsViewerTab. Provides a viewer to show details about the selected element in various modes.
	/// </summary>
	internal partial class CatalogDetailsViewer : DevExpress.XtraEditors.XtraUserControl, IIconProvider
	{
		#region Class Member Declarations
		// the last received selected elements from the outside world. Used to refresh the viewer when the base data changes.
		private List<TagEntry<CatalogExplorerNodeType>> _lastUsedSelectedElements;
		// the project controller whose events are bound to this viewer.
		private ProjectController _controller;
		// counter of nested batch operations. Events aren't processed while it's larger than 0.
		private int _batchOperationsStarted;
		// keeping track of the data of the grid so that we can rebind it without requerying the data once it receives the focus.
		private DataTable _currentlyBoundData;
		// Column which will contain the actual tag value of the row
		private const string _tagColumnName = "__TagData";
		#endregion


		#region Enums and constants
		/// <summary>
		/// Indices into the ImageList this control has to provide. See GetIconIndices()
		/// </summary>
		private enum IconIndex
		{
			Catalog = 0,
			Schema = 1,
			Table = 2,
			View = 3,
			StoredProcedure = 4,
			Sequence = 5,
			Field = 6,
			PkField = 7,
			InputParameter = 8,
			OutputParameter = 9,
			InputOutputParameter = 10,
			DeletedTable = 11,  
			DeletedSequence = 12,
			DeletedField = 13,
			DeletedPkField = 14,
			TableValuedFunction = 15
		}
		#endregion
		

		/// <summary>
		/// Constructor
		/// </summary>
		internal CatalogDetailsViewer()
		{
			InitializeComponent();
			this.Text = "Catalog Details Viewer";
			this.Icon = SD.GalbeRa.Gui.Properties.Resources.CatalogDetailsIcon_v51;
			_batchOperationsStarted = 0;
			// Created here so the metadata event handlers can check Rows.Count before anything has
			// been shown yet.
			_currentlyBoundData = new DataTable();
		}



		/// <summary>
		/// Signals this viewer to start a batch operation, e.g., when it's being reloaded from XML data because a project is loaded. Events are
		/// not processed during a batch operation. Must be followed be an EndBatchUpdate() call
		/// </summary>
		internal void BeginBatchUpdate()
		{
			// Calls may nest. Only the EndBatchUpdate call that brings the counter back to zero
			// refreshes the view.
			_batchOperationsStarted++;
		}
		
		
		
		/// <summary>
		/// Signals this viewer that a batch operation is finished. Events are processed again.
		/// </summary>
		internal void EndBatchUpdate()
		{
			// The counter never goes below zero, so an extra EndBatchUpdate call without a
			// matching BeginBatchUpdate leaves it at zero.
			if(_batchOperationsStarted > 0)
			{
				_batchOperationsStarted--;
			}

			// When the counter reaches zero, the view is rebuilt from the last selection, because
			// every event raised during the batch was ignored. An unmatched call also refreshes.
			if(_batchOperationsStarted == 0)
			{
				this.VisualizeDetails(_lastUsedSelectedElements);
			}
		}



		/// <summary>
		/// Call this method to visualize the details of the selected element(s), which reside in the nodeType collection. It's assumed the derived types in the
		/// collection are equal for the different nodeType specifications.
		/// </summary>
		internal void VisualizeDetails(List<TagEntry<CatalogExplorerNodeType>> selectedElements)
		{
			// The custom properties grid is cleared first. Until a row gets focus again, it could
			// otherwise show properties of an element that is no longer listed.
			_customPropertiesGrid.DataSource = null;
			// The selection is kept even when it is empty, so a later refresh or add event works
			// on the same list instance.
			this._lastUsedSelectedElements = selectedElements;
			// With no selection, only the rows are cleared. The columns and the label keep their
			// previous state.
			if(selectedElements == null || selectedElements.Count <= 0)
			{
				this._currentlyBoundData.Clear();
				return;
			}

			// Only the first entry's node type decides how the whole selection is shown. Every
			// entry is cast to that type, so a mixed selection fails on the cast.
			switch(selectedElements[0].NodeTypeSpecification)
			{
				case CatalogExplorerNodeType.DatabaseRoot:
					VisualizeDatabaseRootDetails(selectedElements);
					break;
				case CatalogExplorerNodeType.Catalog:
					// Elements are sorted by name with the application's name comparer, so the row
					// order does not depend on the selection order in the explorer.
					VisualizeCatalogDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBCatalog>().OrderBy(c => c.CatalogName, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.SchemasRoot:
					// For a root node, RepresentedObject is the collection of child elements.
					// SelectMany flattens the children of all selected roots into one list.
					VisualizeSchemaDetails(selectedElements.SelectMany(te => (IEnumerable<DBSchema>)te.RepresentedObject, (te, s) => s).OrderBy(s => s.SchemaOwner, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.Schema:
					VisualizeSchemaDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBSchema>().OrderBy(s => s.SchemaOwner, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.SystemSequencesRoot:
				case CatalogExplorerNodeType.SequencesRoot:
					VisualizeSequenceDetails(selectedElements.SelectMany(te => (IEnumerable<DBSequence>)te.RepresentedObject, (te, s) => s).OrderBy(s => s.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.SystemSequence:
				case CatalogExplorerNodeType.Sequence:
					VisualizeSequenceDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBSequence>().OrderBy(s => s.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.TablesRoot:
					VisualizeTableDetails(selectedElements.SelectMany(te => (IEnumerable<DBTable>)te.RepresentedObject, (te, t) => t).OrderBy(t => t.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.Table:
					VisualizeTableDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBTable>().OrderBy(t => t.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.ViewsRoot:
					VisualizeViewDetails(selectedElements.SelectMany(te => (IEnumerable<DBView>)te.RepresentedObject, (te, s) => s).OrderBy(v => v.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.View:
					VisualizeViewDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBView>().OrderBy(v => v.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.ResultsetsRoot:
				case CatalogExplorerNodeType.TableValuedFunctionResultsetsRoot:
					VisualizeResultsetDetails(selectedElements.SelectMany(te => (IEnumerable<DBStoredProcedureResultset>)te.RepresentedObject, (te, s) => s).OrderBy(v => v.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.Resultset:
				case CatalogExplorerNodeType.TableValuedFunctionResultset:
					VisualizeResultsetDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBStoredProcedureResultset>().OrderBy(r => r.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.StoredProceduresRoot:
					VisualizeStoredProcedureDetails(selectedElements.SelectMany(te => (IEnumerable<DBStoredProcedure>)te.RepresentedObject, (te, s) => s).OrderBy(s => s.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.StoredProcedure:
					VisualizeStoredProcedureDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBStoredProcedure>().OrderBy(s => s.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.TableValuedFunctionsRoot:
					VisualizeTableValuedFunctionDetails(selectedElements.SelectMany(te => (IEnumerable<DBTableValuedFunction>)te.RepresentedObject, (te, t) => t).OrderBy(t => t.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.TableValuedFunction:
					VisualizeTableValuedFunctionDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBTableValuedFunction>().OrderBy(s => s.Name, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case CatalogExplorerNodeType.TableFieldsRoot:
					// Fields and parameters are sorted by ordinal position rather than by name, so
					// they appear in their database order.
					VisualizeTableFieldDetails(selectedElements.SelectMany(te => (IEnumerable<DBTableField>)te.RepresentedObject, (te, s) => s).OrderBy(f => f.OrdinalPosition));
					break;
				case CatalogExplorerNodeType.TableField:
					VisualizeTableFieldDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBTableField>().OrderBy(f => f.OrdinalPosition));
					break;
				case CatalogExplorerNodeType.ViewFieldsRoot:
					// View fields and resultset fields share one visualizer. The string argument
					// only changes the header text.
					VisualizeViewFieldDetails(selectedElements.SelectMany(te => (IEnumerable<DBViewField>)te.RepresentedObject, (te, s) => s).OrderBy(f => f.OrdinalPosition), "view");
					break;
				case CatalogExplorerNodeType.ResultsetFieldsRoot:
					VisualizeViewFieldDetails(selectedElements.SelectMany(te => (IEnumerable<DBViewField>)te.RepresentedObject, (te, s) => s).OrderBy(f => f.OrdinalPosition), "resultset");
					break;
				case CatalogExplorerNodeType.ViewField:
					VisualizeViewFieldDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBViewField>().OrderBy(f => f.OrdinalPosition), "view");
					break;
				case CatalogExplorerNodeType.ResultsetField:
					VisualizeViewFieldDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBViewField>().OrderBy(f => f.OrdinalPosition), "resultset");
					break;
				case CatalogExplorerNodeType.ParametersRoot:
					// For this root, RepresentedObject is a dictionary keyed by int, and only its
					// values are shown.
					VisualizeParameterDetails(selectedElements.SelectMany(te => ((Dictionary<int, DBStoredProcedureParameter>)te.RepresentedObject).Values, (te, s) => s).OrderBy(p => p.OrdinalPosition));
					break;
				case CatalogExplorerNodeType.Parameter:
					VisualizeParameterDetails(selectedElements.Select(te => te.RepresentedObject).Cast<DBStoredProcedureParameter>().OrderBy(p => p.OrdinalPosition));
					break;
			}
		}

		

		#region Class Event Handlers
		/// <summary>
		/// On load, bind events to events outside the control so that the display can be refreshed when necessary.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Events are bound on load rather than in the constructor, because the project
			// controller is read from the GUI state at this point.
			BindEvents();
		}


			
		/// <summary>
		/// If disposed, remove any event handlers.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			if(disposing)
			{
				// Unbinding is needed because the controller's event subscriptions hold references
				// to this control. Without it, a disposed viewer would still receive metadata
				// events.
				this.UnbindEvents();
			}
			base.Dispose(disposing);
		}
		#endregion



		#region Private class event binding methods
		/// <summary>
		/// Binds to the meta-data events of the project controller so the viewer can refresh itself when the shown data changes.
		/// </summary>
		private void BindEvents()
		{
			// The controller is stored so that UnbindEvents detaches from the same instance it
			// bound to, even if the GUI state later holds another one.
			_controller = GuiStateSingleton.GetInstance().ProjectController;
			// Without a project controller, nothing is bound, and the view then refreshes only
			// through explicit calls.
			if(_controller == null)
			{
				return;
			}

			_controller.MetaDataElementChanged += this._controller_MetaDataElementChanged;
			_controller.MetaDataElementAdded += this._controller_MetaDataElementAdded;
			_controller.MetaDataElementRemoved += this._controller_MetaDataElementRemoved;
		}



		/// <summary>
		/// Unbinds the meta-data events of the project controller.
		/// </summary>
		private void UnbindEvents()
		{
			// Matches BindEvents: if no controller was available, there is nothing to detach.
			if(_controller == null)
			{
				return;
			}

			_controller.MetaDataElementChanged -= _controller_MetaDataElementChanged;
			_controller.MetaDataElementAdded -= _controller_MetaDataElementAdded;		
			_controller.MetaDataElementRemoved -= _controller_MetaDataElementRemoved;
		}
		#endregion


		
		#region Utility functions
		/// <summary>
		/// Converts the bool into a string. Normally, it'd be "false" and "true", but we want it to be a little clearer without inverting true/false, so
		/// we output "" (usually, for false) and "True" for true, i.e. a little cleaner view of what the actual value is.
		/// </summary>
		/// <param name="toCovert">The value to convert.</param>
		/// <returns>"true" as "True", "false" as empty string</returns>
		private static string Boolean2CleanString(bool toCovert)
		{
			// False maps to an empty string, so in a column of flags only the true cells show
			// text. For example, a nullable field shows "True" and a non-nullable one shows a
			// blank cell.
			string toReturn = string.Empty;
			if(toCovert)
			{
				toReturn = "True";
			}

			return toReturn;
		}



		/// <summary>
		/// Begins the data addition: stops updating the grid view, clears the data, so the view can be filled with new rows.
		/// </summary>
		private void BeginDataAddition()
		{
			// This BeginUpdate is paired with the EndUpdate in EndDataAddition. Every visualizer
			// must call both, or the grid stops repainting.
			_mainView.BeginUpdate();
			_mainView.Columns.Clear();

			// The data source is detached before the table's rows and columns are cleared, so the
			// grid does not react to each change in the bound table.
			_mainGrid.DataSource = null;
			_currentlyBoundData.Clear();
			_currentlyBoundData.Columns.Clear();

			// The tag column is always column 0 of the table. It has no grid column of its own, so
			// it stays out of view, yet each row still carries its element.
			AddTagColumn();
		}



		/// <summary>
		/// Ends the data addition: starts updating the grid view again and updates the grid view so the data view is refreshed.
		/// </summary>
		private void EndDataAddition()
		{
			// The table is bound only after all rows are added, and columns are best-fitted
			// against the actual data before EndUpdate repaints.
			_mainGrid.DataSource = _currentlyBoundData;
			_mainView.BestFitColumns();

			_mainView.EndUpdate();
		}
		


		/// <summary>
		/// Adds the tag column to the column list of the visible table in the grid view.
		/// </summary>
		private void AddTagColumn()
		{
			// just add the column in the list. 
			_currentlyBoundData.Columns.Add(_tagColumnName, typeof(object));
		}



		/// <summary>
		/// Adds a column to the visible table in the grid view.
		/// </summary>
		/// <param name="caption">Caption of the column.</param>
		/// <param name="alignment">The text alignment.</param>
		/// <param name="columnType">Type of the column.</param>
		private void AddColumn(string caption, HorzAlignment alignment, Type columnType)
		{
			var column = _mainView.Columns.Add();
			column.Caption = caption;

			// The field name is taken from the table's column count before this column is added.
			// Because the tag column takes index 0, the first visible column is "Col1", the second
			// "Col2", and so on. Each grid column maps to the table column with the same name.
			string fieldName = "Col" + _currentlyBoundData.Columns.Count.ToString();
			column.FieldName = fieldName;
			column.Visible = true;
			column.AppearanceCell.TextOptions.HAlignment = alignment;

			// The column type has to accept the values passed to AddNewRow. Numeric columns are
			// int, so values such as Length or a count must fit an int.
			_currentlyBoundData.Columns.Add(fieldName, columnType);
		}



		/// <summary>
		/// Convenience method for adding a string column
		/// </summary>
		/// <param name="caption">Caption of the column.</param>
		private void AddStringColumn(string caption)
		{
			AddColumn(caption, HorzAlignment.Near, typeof(string));
		}
		


		/// <summary>
		/// Convenience method for adding a numeric column
		/// </summary>
		/// <param name="caption">Caption of the column.</param>
		private void AddNumericColumn(string caption)
		{
			AddColumn(caption, HorzAlignment.Far, typeof(int));
		}



		/// <summary>
		/// Adds a new row to the main grid datasource, together with the tag object which the details form 
		/// uses in the background. values has to match the previously defined columns.
		/// </summary>
		/// <param name="tagObject">The tag object.</param>
		/// <param name="typeOfNode">specification of the node type represented by tag.</param>
		/// <param name="values">The values.</param>
		private void AddNewRow(object tagObject, CatalogExplorerNodeType typeOfNode, params object[] values)
		{
			// The row tag records both the element and its node type. Event handlers read the
			// first row's tag to decide whether a metadata change affects what is shown.
			TagEntry<CatalogExplorerNodeType> tagData = new TagEntry<CatalogExplorerNodeType>()
															{
																NodeTypeSpecification = typeOfNode,
																RepresentedObject = tagObject
															};

			// Values shift by one to make room for the tag at index 0. The values must be passed
			// in the same order as the Add...Column calls that defined the columns. For example, a
			// catalog row is [tag, name, schema count, ...].
			object[] content = new object[values.Length + 1];
			content[0] = tagData;

			for(int i = 0; i < values.Length; i++)
			{
				content[i + 1] = values[i];
			}

			// DataTable.Rows.Add throws if there are more values than columns, or if a value
			// cannot be converted to its column's type.
			_currentlyBoundData.Rows.Add(content);
		}
		#endregion



		#region Visualize methods for normal entities
		/// <summary>
		/// Shows the catalog details.
		/// </summary>
		/// <param name="selectedElements">The list of selected Catalog elements.</param>
		private void VisualizeCatalogDetails(IEnumerable<DBCatalog> selectedElements)
		{
			lblItemName.Text = "Catalog details";

			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Name");
			// The header columns declared here must match, in number and order, the values passed
			// to AddNewRow below.
			AddNumericColumn("# of schemas");
			AddStringColumn("Local sync source override");
			AddStringColumn("Sync source");
			AddStringColumn("Effective sync source");
			AddStringColumn("Last sync with Database");
			AddStringColumn("Last sync with Model");
			AddStringColumn("Created by designer");

			foreach(DBCatalog catalog in selectedElements)
			{
				AddNewRow(catalog, CatalogExplorerNodeType.Catalog,
							catalog.CatalogName, 
							catalog.Schemas.Count, 
							catalog.LocalOverrideSyncSource?.ToString() ?? string.Empty,
							catalog.SyncSource.ToString(),
							catalog.EffectiveSyncSource.ToString(),
							ConvertNullableDateToString(catalog.LastSyncWithDatabaseUTC),
							ConvertNullableDateToString(catalog.LastSyncWithModelUTC),
							Boolean2CleanString(catalog.CreatedByDesigner));
			}

			EndDataAddition();
		}



		/// <summary>
		/// Shows the database root details (so all populated catalogs in all database meta-data elements).
		/// </summary>
		/// <param name="selectedElements">The list of selected Database root elements.</param>
		private void VisualizeDatabaseRootDetails(IEnumerable<TagEntry<CatalogExplorerNodeType>> selectedElements)
		{
			lblItemName.Text = "Catalogs details";

			// Each database root holds a pair of the database type name and its metadata. Each row
			// pairs one populated catalog with the name of the database it belongs to.
			var catalogs = selectedElements.SelectMany(te => ((Pair<string, DatabaseMetaData>)te.RepresentedObject).Value2.PopulatedCatalogs,
														(te, c) => new { DatabaseName = ((Pair<string, DatabaseMetaData>)te.RepresentedObject).Value1, Catalog = c });
			
			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Database type");
			AddStringColumn("Name");
			AddNumericColumn("# of schemas");
			AddStringColumn("Local sync source override");
			AddStringColumn("Sync source");
			AddStringColumn("Effective sync source");
			AddStringColumn("Last sync with Database (UTC)");
			AddStringColumn("Last sync with Model (UTC)");
			AddStringColumn("Created by designer");

			foreach(var pair in catalogs)
			{
				// Rows are tagged as Catalog rather than DatabaseRoot, so change events and focus
				// handling treat them as ordinary catalog rows.
				AddNewRow(pair.Catalog, CatalogExplorerNodeType.Catalog,
							pair.DatabaseName, 
							pair.Catalog.CatalogName, 
							pair.Catalog.Schemas.Count,
							pair.Catalog.LocalOverrideSyncSource?.ToString() ?? string.Empty,
							pair.Catalog.SyncSource.ToString(),
							pair.Catalog.EffectiveSyncSource.ToString(),
							ConvertNullableDateToString(pair.Catalog.LastSyncWithDatabaseUTC),
							ConvertNullableDateToString(pair.Catalog.LastSyncWithModelUTC),
							Boolean2CleanString(pair.Catalog.CreatedByDesigner));
			}

			EndDataAddition();
		}



		/// <summary>
		/// Shows the schema details.
		/// </summary>
		/// <param name="selectedElements">The selected schemas.</param>
		private void VisualizeSchemaDetails(IEnumerable<DBSchema> selectedElements)
		{
			lblItemName.Text = "Schema details";

			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Schema owner");
			AddStringColumn("Catalog");
			AddNumericColumn("# of sequences");
			AddNumericColumn("# of tables");
			AddNumericColumn("# of views");
			AddNumericColumn("# of stored procedures");
			AddNumericColumn("# of table valued functions");
			AddStringColumn("Local sync source override");
			AddStringColumn("Sync source");
			AddStringColumn("Effective sync source");
			AddStringColumn("Last sync with Database");
			AddStringColumn("Last sync with Model");
			AddStringColumn("Created by designer");

			foreach(DBSchema schema in selectedElements)
			{
				AddNewRow(schema, CatalogExplorerNodeType.Schema, 
							schema.SchemaOwner, 
							schema.ParentCatalog.CatalogName, 
							schema.Sequences.Count, 
							schema.Tables.Count, 
							schema.Views.Count,
							schema.StoredProcedures.Count,
							schema.TableValuedFunctions.Count,
							schema.LocalOverrideSyncSource?.ToString() ?? string.Empty,
							schema.SyncSource.ToString(),
							schema.EffectiveSyncSource.ToString(),
							ConvertNullableDateToString(schema.LastSyncWithDatabaseUTC),
							ConvertNullableDateToString(schema.LastSyncWithModelUTC),
							Boolean2CleanString(schema.CreatedByDesigner));
			}

			EndDataAddition();
		}



		/// <summary>
		/// Shows the sequence details.
		/// </summary>
		/// <param name="selectedElements">The list of selected Sequence elements.</param>
		private void VisualizeSequenceDetails(IEnumerable<DBSequence> selectedElements)
		{
			lblItemName.Text = "Sequence details";

			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Name");
			AddStringColumn("Schema");
			AddStringColumn("Created by designer");
			AddStringColumn("Marked for deletion");
	
			foreach(DBSequence sequence in selectedElements)
			{
				this.AddNewRow(sequence, CatalogExplorerNodeType.Sequence, 
								sequence.Name, 
								sequence.ContainingSchema != null ? sequence.ContainingSchema.SchemaOwner : string.Empty, 
								Boolean2CleanString(sequence.CreatedByDesigner), Boolean2CleanString(sequence.MarkedForDeletion));
			}
			
			EndDataAddition();
		}



		/// <summary>
		/// Shows the details of a Table element.
		/// </summary>
		/// <param name="selectedElements">The list of selected Table elements .</param>
		private void VisualizeTableDetails(IEnumerable<DBTable> selectedElements)
		{
			lblItemName.Text = "Table details";

			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Table name");
			AddStringColumn("Schema");
			AddNumericColumn("# of fields");
			AddNumericColumn("# of custom properties");
			AddStringColumn("Is Temporal Table");
			AddStringColumn("Created by designer");
			AddStringColumn("Marked for deletion");

			foreach(DBTable table in selectedElements)
			{
				AddNewRow(table, CatalogExplorerNodeType.Table,
							table.Name, 
							table.ContainingSchema.SchemaOwner, 
							table.Fields.Count, 
							table.CustomProperties.Count,
							Boolean2CleanString(table.IsTemporalTable),
							Boolean2CleanString(table.CreatedByDesigner), 
							Boolean2CleanString(table.MarkedForDeletion));
			}
			
			EndDataAddition();
		}



		/// <summary>
		/// Shows the details of a View element.
		/// </summary>
		/// <param name="selectedElements">The list of selected View elements.</param>
		private void VisualizeViewDetails(IEnumerable<DBView> selectedElements)
		{
			lblItemName.Text = "View details";

			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("View name");
			AddStringColumn("Schema");
			AddNumericColumn("# of fields");
			AddNumericColumn("# of custom properties");
			
			foreach(DBView view in selectedElements)
			{
				AddNewRow(view, CatalogExplorerNodeType.View, 
							view.Name, 
							view.ContainingSchema.SchemaOwner, 
							view.Fields.Count, 
							view.CustomProperties.Count);
			}

			EndDataAddition();
		}



		/// <summary>
		/// Visualizes the resultset details.
		/// </summary>
		/// <param name="selectedElements">The selected resultset.</param>
		private void VisualizeResultsetDetails(IEnumerable<DBStoredProcedureResultset> selectedElements)
		{
			// Whether the header says stored procedure or table valued function depends only on
			// the first resultset's owner. An empty selection keeps "Stored procedure".
			var selectedElementSProc = "Stored procedure";
			var firstElement = selectedElements.FirstOrDefault();
			if(firstElement != null && firstElement.OwningStoredProcedure is DBTableValuedFunction)
			{
				selectedElementSProc = "Table valued function";
			}
			lblItemName.Text = $"{selectedElementSProc} resultset details";
			
			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Resultset name");
			AddStringColumn($"Owning {selectedElementSProc}");
			AddNumericColumn("# of fields");

			foreach(var resultset in selectedElements)
			{
				// Rows use the Resultset node type even when the resultsets belong to a table
				// valued function.
				AddNewRow(resultset, CatalogExplorerNodeType.Resultset, 
							resultset.Name, 
							resultset.OwningStoredProcedure.FullName, 
							resultset.Fields.Count);
			}

			EndDataAddition();
		}



		/// <summary>
		/// Shows the details of a StoredProcedure element.
		/// </summary>
		/// <param name="selectedElements">The list of selected StoredProcedure elements.</param>
		private void VisualizeStoredProcedureDetails(IEnumerable<DBStoredProcedure> selectedElements)
		{
			lblItemName.Text = "Stored Procedure details";

			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Stored procedure name");
			AddStringColumn("Schema");
			AddNumericColumn("# of parameters");
			AddNumericColumn("# of resultsets");			
			AddNumericColumn("# of custom properties");
			
			foreach(DBStoredProcedure storedProcedure in selectedElements)
			{
				AddNewRow(storedProcedure, CatalogExplorerNodeType.StoredProcedure, 
							storedProcedure.Name, 
							storedProcedure.ContainingSchema.SchemaOwner, 
							storedProcedure.Parameters.Count, 
							storedProcedure.NumberOfResultsets, 
							storedProcedure.CustomProperties.Count);
			}

			EndDataAddition();
		}



		/// <summary>
		/// Shows the details of a TableValuedFunction element.
		/// </summary>
		/// <param name="selectedElements">The list of selected TableValuedFunction elements.</param>
		private void VisualizeTableValuedFunctionDetails(IEnumerable<DBTableValuedFunction> selectedElements)
		{
			lblItemName.Text = "Table Valued Function details";

			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Table valued function name");
			AddStringColumn("Schema");
			AddNumericColumn("# of parameters");
			AddNumericColumn("# of custom properties");
			
			foreach(DBTableValuedFunction storedProcedure in selectedElements)
			{
				AddNewRow(storedProcedure, CatalogExplorerNodeType.TableValuedFunction, 
							storedProcedure.Name, 
							storedProcedure.ContainingSchema.SchemaOwner, 
							storedProcedure.Parameters.Count,
							storedProcedure.CustomProperties.Count);
			}

			EndDataAddition();
		}



		/// <summary>
		/// Visualizes the table field details.
		/// </summary>
		/// <param name="selectedElements">The selected fields.</param>
		private void VisualizeTableFieldDetails(IEnumerable<DBTableField> selectedElements)
		{
			// This label only applies when there are no fields. Otherwise it is replaced by the
			// owning table's name from the first field.
			lblItemName.Text = "Table field details";

			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Field name");
			AddStringColumn("Native type");
			AddNumericColumn("Ord. Pos.");
			AddNumericColumn("Length");
			AddNumericColumn("Precision");
			AddNumericColumn("Scale");
			AddStringColumn("User type");
			AddStringColumn("Default value");
			AddStringColumn("Is PK");
			AddStringColumn("Is FK");
			AddStringColumn("Is Nullable");
			AddStringColumn("Is Computed");
			AddStringColumn("Is Identity");
			AddStringColumn("Is Temporal Period Start");
			AddStringColumn("Is Temporal Period End");
			AddStringColumn("Default sequence");
			AddNumericColumn("# of custom properties");
			AddStringColumn("Created by designer");
			AddStringColumn("Marked for deletion");
			// The flag makes the header be set from the first field only. The fields shown are
			// assumed to share one parent table.
			bool namePrinted = true;
			foreach(DBTableField field in selectedElements)
			{
				string userUserDefinedType = string.Empty;
				if(field.TypeDefinition.IsOfUserDefinedType)
				{
					// A user-defined type is shown as catalog.owner.name, and the column is left
					// empty for built-in types.
					userUserDefinedType = field.TypeDefinition.UserDefinedTypeCatalog + "." + field.TypeDefinition.UserDefinedTypeOwner + "." + field.TypeDefinition.UserDefinedTypeName;
				}

				if(namePrinted)
				{
					lblItemName.Text = string.Format("Field details of table '{0}'", field.ParentTable.FullName);
					namePrinted = false;
				}

				AddNewRow(field, CatalogExplorerNodeType.TableField, 
							field.FieldName, 
							field.TypeDefinition.DBTypeAsString, 
							field.OrdinalPosition,
							field.TypeDefinition.Length, 
							field.TypeDefinition.Precision, 
							field.TypeDefinition.Scale, 
							userUserDefinedType, 
							field.DefaultValue,
							Boolean2CleanString(field.IsPrimaryKey), 
							Boolean2CleanString(field.IsForeignKey), 
							Boolean2CleanString(field.IsNullable), 
							Boolean2CleanString(field.IsComputed),
							Boolean2CleanString(field.IsIdentity), 
							Boolean2CleanString(field.IsTemporalPeriodStart),
							Boolean2CleanString(field.IsTemporalPeriodEnd),
							field.DefaultSequence == null ? string.Empty : field.DefaultSequence.FullName,
							field.CustomProperties.Count,
							Boolean2CleanString(field.CreatedByDesigner),
							Boolean2CleanString(field.MarkedForDeletion));
			}

			// stop datagrid handling
			EndDataAddition();
		}



		/// <summary>
		/// Visualizes the details of the selected ViewField.
		/// </summary>
		/// <param name="selectedElements">The selected fields.</param>
		/// <param name="parentTypeName">Name of the parent type.</param>
		private void VisualizeViewFieldDetails(IEnumerable<DBViewField> selectedElements, string parentTypeName)
		{
			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Field name");
			AddStringColumn("Native type");
			AddNumericColumn("Ord. Pos.");
			AddNumericColumn("Length");
			AddNumericColumn("Precision");
			AddNumericColumn("Scale");
			AddStringColumn("User type");
			AddStringColumn("Is Nullable");
			AddStringColumn("Is Identity");
			AddNumericColumn("# of custom properties");
			bool namePrinted = true;
			foreach(DBViewField field in selectedElements)
			{
				if(namePrinted)
				{
					lblItemName.Text = string.Format("Field details of {0} '{1}'", parentTypeName, field.ParentView.FullName);
					namePrinted = false;
				}

				string userUserDefinedType = string.Empty;
				if(field.TypeDefinition.IsOfUserDefinedType)
				{
					userUserDefinedType = field.TypeDefinition.UserDefinedTypeCatalog + "." + field.TypeDefinition.UserDefinedTypeOwner + "." + field.TypeDefinition.UserDefinedTypeName;
				}

				AddNewRow(field, CatalogExplorerNodeType.ViewField, 
							field.FieldName, 
							field.TypeDefinition.DBTypeAsString,  
							field.OrdinalPosition,
							field.TypeDefinition.Length, 
							field.TypeDefinition.Precision, 
							field.TypeDefinition.Scale, 
							userUserDefinedType, 
							Boolean2CleanString(field.IsNullable),
							Boolean2CleanString(field.IsIdentity),
							field.CustomProperties.Count);
			}

			// stop datagrid handling
			EndDataAddition();
		}



		/// <summary>
		/// Visualizes the StoredProcedureParameter details.
		/// </summary>
		/// <param name="selectedElements">The list of selected StoredProcedureParameter elements.</param>
		private void VisualizeParameterDetails(IEnumerable<DBStoredProcedureParameter> selectedElements)
		{
			// begin datagrid handling
			BeginDataAddition();

			// add columns
			AddStringColumn("Parameter name");
			AddStringColumn("Native type");
			AddNumericColumn("Ord. Pos.");
			AddNumericColumn("Length");
			AddNumericColumn("Precision");
			AddNumericColumn("Scale");
			AddStringColumn("Direction");
			AddNumericColumn("# of custom properties");

			// The parent kind comes from the first parameter only and is used in the header for
			// all rows.
			string parentTypeName = "stored procedure";
			var firstSelectedElement = selectedElements.FirstOrDefault();
			if(firstSelectedElement != null && firstSelectedElement.ParentStoredProcedure is DBTableValuedFunction)
			{
				parentTypeName = "table valued function";
			}

			bool namePrinted = true;
			foreach(DBStoredProcedureParameter parameter in selectedElements)
			{
				if(namePrinted)
				{
					lblItemName.Text = string.Format("Parameter details of {0} '{1}'", parentTypeName, parameter.ParentStoredProcedure.FullName);
					namePrinted = false;
				}

				AddNewRow(parameter, CatalogExplorerNodeType.Parameter, 
							parameter.ParameterName, 
							parameter.TypeDefinition.DBTypeAsString,
							parameter.OrdinalPosition,
							parameter.TypeDefinition.Length, 
							parameter.TypeDefinition.Precision, 
							parameter.TypeDefinition.Scale, 
							parameter.Direction.ToString(), 
							parameter.CustomProperties.Count);
			}
			
			EndDataAddition();
		}
		#endregion


		#region Private helper methods
		/// <summary>
		/// Converts the nullable date to a string. If no date is specified, "Never" is returned.
		/// </summary>
		/// <param name="nullableDateInUTC">The nullable date in UTC.</param>
		/// <returns>the date in the general format or "Never"</returns>
		private string ConvertNullableDateToString(DateTime? nullableDateInUTC)
		{
			if(nullableDateInUTC.HasValue)
			{
				// "G" is the general date and long time pattern of the current culture. The value
				// is shown as stored, in UTC, without conversion to local time.
				return nullableDateInUTC.Value.ToString("G");
			}
			// A null date means the element was never synchronized, so "Never" is shown instead of
			// an empty cell.
			return "Never";
		}



		/// <summary>
		/// Refreshes the viewed elements if the element type which was affected by the action is related to the element type currently shown.
		/// </summary>
		/// <param name="e">The event data of the action.</param>
		/// <param name="tagFirstItem">The tag of the first item shown.</param>
		private void RefreshViewedElements(ContainedElementActionEventArgs e, TagEntry<CatalogExplorerNodeType> tagFirstItem)
		{
			// Events raised during a batch are ignored. EndBatchUpdate later rebuilds the view
			// once.
			if(_batchOperationsStarted > 0)
			{
				return;
			}

			// The node type of the first shown row stands for all rows, because every row in one
			// view has the same type.
			var nodeType = tagFirstItem.NodeTypeSpecification;
			bool mustRefresh = false;
			// Each case lists the node types whose shown details depend on the changed kind of
			// element. For example, a Field change refreshes a table view because it shows a field
			// count. Element kinds without a case never refresh the view.
			switch(e.TypeOfContainedElement)
			{
				case ContainedElementType.Catalog:
					mustRefresh = (nodeType == CatalogExplorerNodeType.Catalog) || (nodeType == CatalogExplorerNodeType.Schema);
					break;
				case ContainedElementType.Schema:
					mustRefresh = (nodeType == CatalogExplorerNodeType.Catalog) || (nodeType == CatalogExplorerNodeType.Schema) ||
								  (nodeType == CatalogExplorerNodeType.Sequence) || (nodeType == CatalogExplorerNodeType.Table) ||
								  (nodeType == CatalogExplorerNodeType.View) || (nodeType == CatalogExplorerNodeType.StoredProcedure);
					break;
				case ContainedElementType.Sequence:
					mustRefresh = (nodeType == CatalogExplorerNodeType.Schema) || (nodeType == CatalogExplorerNodeType.SequencesRoot) ||
								  (nodeType == CatalogExplorerNodeType.Sequence);
					break;
				case ContainedElementType.Table:
					mustRefresh = (nodeType == CatalogExplorerNodeType.TablesRoot) || (nodeType == CatalogExplorerNodeType.Table) ||
								  (nodeType == CatalogExplorerNodeType.TableFieldsRoot) || (nodeType == CatalogExplorerNodeType.TableField);
					break;
				case ContainedElementType.StoredProcedure:
					mustRefresh = (nodeType == CatalogExplorerNodeType.StoredProcedure) || (nodeType == CatalogExplorerNodeType.Parameter);
					break;
				case ContainedElementType.TableField:
					mustRefresh = (nodeType == CatalogExplorerNodeType.Table) || (nodeType == CatalogExplorerNodeType.TableFieldsRoot) ||
								  (nodeType == CatalogExplorerNodeType.TableField);
					break;
			}

			if(mustRefresh)
			{
				// The refresh uses the stored selection, not the grid rows, so elements added to
				// or removed from that list by the handlers are taken into account.
				VisualizeDetails(_lastUsedSelectedElements);
			}
		}



		/// <summary>
		/// Gets the element the action was about from the specified event data.
		/// </summary>
		/// <param name="e">The event data of the action.</param>
		/// <returns>the element or null if the element type isn't supported</returns>
		private static object GetObjectFromContainedElementActionArgs(ContainedElementActionEventArgs e)
		{
			// Only these five element kinds are extracted. For any other kind the result is null,
			// and the added handler then ignores the event.
			object toReturn = null;
			switch(e.TypeOfContainedElement)
			{
				case ContainedElementType.Catalog:
					toReturn = ((ContainerEventArgs<DBCatalog>)e.RelatedEventArgs).Value;
					break;
				case ContainedElementType.Schema:
					toReturn = ((ContainerEventArgs<DBSchema>)e.RelatedEventArgs).Value;
					break;
				case ContainedElementType.Table:
					toReturn = ((ContainerEventArgs<DBTable>)e.RelatedEventArgs).Value;
					break;
				case ContainedElementType.TableField:
					toReturn = ((ContainerEventArgs<DBTableField>)e.RelatedEventArgs).Value;
					break;
				case ContainedElementType.Sequence:
					toReturn = ((ContainerEventArgs<DBSequence>)e.RelatedEventArgs).Value;
					break;
			}
			return toReturn;
		}
		#endregion


		#region Event callback methods
		/// <summary>
		/// Handles the MetaDataElementChanged event of the project controller. Refreshes the viewer if the changed element is related to the
		/// shown elements.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs" /> instance containing the event data.</param>
		private void _controller_MetaDataElementChanged(object sender, ContainedElementActionEventArgs e)
		{
			// there is no data, so there is  nothing to invalidate. 
			if(this._currentlyBoundData.Rows.Count <= 0)
			{
				return;
			}

			// The tag column is read from the bound table rather than the grid, so this works
			// whatever the sort order or focus in the grid.
			TagEntry<CatalogExplorerNodeType> tagFirstItem = this._currentlyBoundData.Rows[0][_tagColumnName] as TagEntry<CatalogExplorerNodeType>;
			if(tagFirstItem != null)
			{
				this.RefreshViewedElements(e, tagFirstItem);
			}
		}

		
	
		/// <summary>
		/// Handles the MetaDataElementRemoved event of the project controller. Removes the element from the shown elements if it's there and
		/// refreshes the viewer if the removed element is related to the shown elements.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs" /> instance containing the event data.</param>
		private void _controller_MetaDataElementRemoved(object sender, ContainedElementActionEventArgs e)
		{
			// there is no data, so there is  nothing to invalidate. 
			if(this._currentlyBoundData.Rows.Count <= 0)
			{
				return;
			}

			object removedElement = GetObjectFromContainedElementActionArgs(e);
			// Matching uses reference equality on the represented object, so only the very
			// instance that was removed is dropped from the selection.
			TagEntry<CatalogExplorerNodeType> removedTag = this._lastUsedSelectedElements.Where(t => t.RepresentedObject == removedElement).FirstOrDefault();
			if(removedTag != null)
			{
				// remove the removed element from the list of elements, otherwise the view will attempt to refresh itself with deleted items. Setting the list
				// to null would be also fine but this way we keep the elements for future updates. 
				this._lastUsedSelectedElements.Remove(removedTag);
			}

			// The first row is read before the view is rebuilt, so the refresh decision uses the
			// node type that was shown when the element was removed.
			TagEntry<CatalogExplorerNodeType> tagFirstItem = this._currentlyBoundData.Rows[0][_tagColumnName] as TagEntry<CatalogExplorerNodeType>;
			if(tagFirstItem != null)
			{
				this.RefreshViewedElements(e, tagFirstItem);
			}
		}



		/// <summary>
		/// Handles the MetaDataElementAdded event of the project controller. Adds the element to the shown elements if it's of the shown type
		/// and refreshes the viewer if the added element is related to the shown elements.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs" /> instance containing the event data.</param>
		private void _controller_MetaDataElementAdded(object sender, ContainedElementActionEventArgs e)
		{
			TagEntry<CatalogExplorerNodeType> tagFirstItem = null;
			object addedElement = GetObjectFromContainedElementActionArgs(e);

			// check if the added element's type is equal to the type which was represented before. If it isn't, that's normal if fields are added whereas
			// entities are shown or vice versa. 
			if(addedElement == null)
			{
				return;
			}

			if(this._lastUsedSelectedElements == null)
			{
				this._lastUsedSelectedElements = new List<TagEntry<CatalogExplorerNodeType>>();
			}

			bool typeAddedIsDisplayedType = true;
			// When nothing was selected before, any added element counts as the displayed type and
			// becomes the first selected entry.
			if(this._lastUsedSelectedElements.Count > 0)
			{
				// check if the type is equal. 
				if(this._lastUsedSelectedElements[0] != null && this._lastUsedSelectedElements[0].RepresentedObject != null)
				{
					// Types are compared exactly, so a subclass of the shown element type does not
					// count as the same type.
					typeAddedIsDisplayedType = (addedElement.GetType() == this._lastUsedSelectedElements[0].RepresentedObject.GetType());
				}
			}

			if(typeAddedIsDisplayedType)
			{
				tagFirstItem = new TagEntry<CatalogExplorerNodeType>();
				switch(e.TypeOfContainedElement)
				{
					case ContainedElementType.Catalog:
						tagFirstItem.NodeTypeSpecification = CatalogExplorerNodeType.Catalog;
						break;
					case ContainedElementType.Schema:
						tagFirstItem.NodeTypeSpecification = CatalogExplorerNodeType.Schema;
						break;
					case ContainedElementType.Table:
						tagFirstItem.NodeTypeSpecification = CatalogExplorerNodeType.Table;
						break;
					case ContainedElementType.TableField:
						tagFirstItem.NodeTypeSpecification = CatalogExplorerNodeType.TableField;
						break;
					case ContainedElementType.Sequence:
						tagFirstItem.NodeTypeSpecification = CatalogExplorerNodeType.Sequence;
						break;
				}
						
				// The new entry joins the shown selection, so the following refresh also lists the
				// added element.
				tagFirstItem.RepresentedObject = addedElement;
				this._lastUsedSelectedElements.Add(tagFirstItem);
			}
			
			// After the possible add, the first entry of the selection decides whether a refresh
			// is needed, not the grid's first row.
			tagFirstItem = this._lastUsedSelectedElements[0];

			this.RefreshViewedElements(e, tagFirstItem);
		}
		#endregion


		#region Event listeners for dependant controls
		/// <summary>
		/// On a changed focus of a DetailView, the selected items' (propertyname,propertyvalue) should be read and added to the grid linked to the
		/// _customPropertiesGrid. 
		/// </summary>
		private void _mainView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			// A negative row handle means no data row has focus, as with an empty grid. The custom
			// properties panel is then disabled.
			this._customPropertiesGroupBox.Enabled = (_mainView.FocusedRowHandle >= 0);
			if(_mainView.FocusedRowHandle < 0)
			{
				this._customPropertiesGrid.DataSource = null;
				return;
			}
			
			// Every row tag refers to a DBElementBase subtype, so the cast gives access to the
			// custom properties of whichever element type is shown.
			DBElementBase targetObject = (DBElementBase)(((TagEntry<CatalogExplorerNodeType>)_mainView.GetDataRow(_mainView.FocusedRowHandle)[_tagColumnName]).RepresentedObject); 
			this._customPropertiesGrid.DataSource = targetObject.CustomProperties.GetBindableCustomProperties();
		}		
		#endregion

	
		#region IIconProvider Members

		public Image Icon
		{
			get;
			private set;
		}

		#endregion
	}
}
