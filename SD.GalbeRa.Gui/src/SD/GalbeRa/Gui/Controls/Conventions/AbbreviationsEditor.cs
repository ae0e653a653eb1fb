/*
 * Binds a caller-supplied DataTable of abbreviations to a grid when the control loads, so grid
 * edits, imports and deletes change that table directly. Import reads a text file of tab-separated
 * pairs and appends the pairs whose abbreviation is non-blank and not already present. Export
 * writes the selected grid rows to a text file in the same tab-separated form. The export button
 * is enabled only while rows other than the lone new-item row are selected.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SD.GalbeRa.Gui.Controls.Conventions
{
	/// <summary>
	/// User control to show/edit abbreviations set for project.
	/// </summary>
	public class AbbreviationsEditor : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Held by reference and used as the grid's data source, so the caller sees every change
		/// made here.
		/// </summary>
		private DataTable _abbreviations;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton _importAbbreviationsButton;
		private DevExpress.XtraEditors.SimpleButton _exportSelectedAbbreviationsButton;
		private System.Windows.Forms.OpenFileDialog _openTextFileDialog;
		private System.Windows.Forms.SaveFileDialog _saveExportsDialog;
		private BetterXtraGrid _abbreviationsGridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView _mainGridView;
		private DevExpress.XtraGrid.Columns.GridColumn _abbreviationColumn;
		private DevExpress.XtraGrid.Columns.GridColumn _fullWordColumn;

		/// <summary>
		/// Initializes a new instance of the <see cref="AbbreviationsEditor"/> class used as Convention Editor.
		/// <remarks>The abbreviations collection is used as the collection of abbreviations for a project.</remarks>
		/// </summary>
		/// <param name="abbreviations">The abbreviations to show/edit.</param>
		public AbbreviationsEditor(DataTable abbreviations)
		{
			InitializeComponent();
			_abbreviations = abbreviations;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Load"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Binding happens at load rather than in the constructor, so the grid stays empty
			// until the control is loaded.
			ShowAbbreviations();
		}


		/// <summary>
		/// Shows the abbreviations.
		/// </summary>
		private void ShowAbbreviations()
		{
			_abbreviationsGridControl.DataSource = _abbreviations;
		}


		#region Event handlers

		private void _exportSelectedAbbreviationsButton_Click(object sender, EventArgs e)
		{
			// With nothing selected, no save dialog is shown.
			if(_mainGridView.SelectedRowsCount <= 0)
			{
				return;
			}
			if(_saveExportsDialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			System.IO.StreamWriter writer = null;
			try
			{
				writer = new System.IO.StreamWriter(_saveExportsDialog.FileName);
				// Selected handles can include the new-item row, which has no DataRow behind it
				// and is skipped.
				foreach(int i in _mainGridView.GetSelectedRows())
				{
					if(!_mainGridView.IsNewItemRow(i))
					{
						DataRow toExport = _mainGridView.GetDataRow(i);
						if(toExport!=null)
						{
							// Writes the row's first two columns, e.g. "btn" and "button" become
							// the line "btn<TAB>button".
							writer.WriteLine(string.Format("{0}\t{1}", toExport[0], toExport[1]));
						}
					}
				}
			}
			finally
			{
				if(writer != null)
				{
					writer.Close();
				}
			}
		}


		private void _importAbbreviationsButton_Click(object sender, EventArgs e)
		{
			if(_openTextFileDialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			System.IO.StreamReader reader = null;
			try
			{
				reader = new System.IO.StreamReader(_openTextFileDialog.FileName);
				while(!reader.EndOfStream)
				{
					// Only lines with exactly one tab give two parts; "a\tb\tc" gives three and is
					// skipped.
					string[] lineParts = reader.ReadLine().Split('\t');
					// Doubling quotes keeps an abbreviation such as "don't" from breaking the
					// filter expression. A duplicate leaves the existing row unchanged, and
					// repeats within one file are caught because earlier lines are already added.
					if((lineParts.Length==2) && (lineParts[0].Trim().Length > 0) &&
						(_abbreviations.Select(string.Format("Abbreviation='{0}'", lineParts[0].Replace("'", "''"))).Length <= 0))
					{
						_abbreviations.Rows.Add(new object[]{lineParts[0], lineParts[1]});
					}
				}
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
			}
		}


		private void _abbreviationsGridControl_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			// While a cell is being edited, Delete acts on the cell text instead of removing the
			// row.
			if((e.KeyCode == Keys.Delete) && (!this._mainGridView.IsEditing))
			{
				this._mainGridView.DeleteRow(this._mainGridView.FocusedRowHandle);
			}
		}


		private void _mainGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			// A selection made up of only the new-item row has nothing to export.
			if((_mainGridView.SelectedRowsCount == 1) && _mainGridView.IsNewItemRow(_mainGridView.GetSelectedRows()[0]))
			{
				this._exportSelectedAbbreviationsButton.Enabled = false;
			}
			else
			{
				this._exportSelectedAbbreviationsButton.Enabled = (_mainGridView.SelectedRowsCount > 0);
			}
		}
		#endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		private void InitializeComponent()
		{
			this._importAbbreviationsButton = new DevExpress.XtraEditors.SimpleButton();
			this._exportSelectedAbbreviationsButton = new DevExpress.XtraEditors.SimpleButton();
			this._openTextFileDialog = new System.Windows.Forms.OpenFileDialog();
			this._saveExportsDialog = new System.Windows.Forms.SaveFileDialog();
			this._abbreviationsGridControl = new BetterXtraGrid();
			this._mainGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this._abbreviationColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._fullWordColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)(this._abbreviationsGridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// _importAbbreviationsButton
			// 
			this._importAbbreviationsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._importAbbreviationsButton.Location = new System.Drawing.Point(200, 553);
			this._importAbbreviationsButton.Name = "_importAbbreviationsButton";
			this._importAbbreviationsButton.Size = new System.Drawing.Size(162, 23);
			this._importAbbreviationsButton.TabIndex = 5;
			this._importAbbreviationsButton.Text = "Import from text file...";
			this._importAbbreviationsButton.Click += new System.EventHandler(this._importAbbreviationsButton_Click);
			// 
			// _exportSelectedAbbreviationsButton
			// 
			this._exportSelectedAbbreviationsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._exportSelectedAbbreviationsButton.Enabled = false;
			this._exportSelectedAbbreviationsButton.Location = new System.Drawing.Point(3, 553);
			this._exportSelectedAbbreviationsButton.Name = "_exportSelectedAbbreviationsButton";
			this._exportSelectedAbbreviationsButton.Size = new System.Drawing.Size(191, 23);
			this._exportSelectedAbbreviationsButton.TabIndex = 5;
			this._exportSelectedAbbreviationsButton.Text = "Export selected rows to text file...";
			this._exportSelectedAbbreviationsButton.Click += new System.EventHandler(this._exportSelectedAbbreviationsButton_Click);
			// 
			// _openTextFileDialog
			// 
			this._openTextFileDialog.DefaultExt = "txt";
			this._openTextFileDialog.Filter = "Text files|*.txt|All files|*.*";
			this._openTextFileDialog.Title = "Select the file to import abbreviation definitions from";
			// 
			// _saveExportsDialog
			// 
			this._saveExportsDialog.DefaultExt = "txt";
			this._saveExportsDialog.Filter = "Text files|*.txt|All files|*.*";
			this._saveExportsDialog.Title = "Select the file to export the abbreviation definitions to";
			// 
			// _abbreviationsGridControl
			// 
			this._abbreviationsGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._abbreviationsGridControl.Cursor = System.Windows.Forms.Cursors.Default;
			this._abbreviationsGridControl.Location = new System.Drawing.Point(3, 3);
			this._abbreviationsGridControl.MainView = this._mainGridView;
			this._abbreviationsGridControl.Name = "_abbreviationsGridControl";
			this._abbreviationsGridControl.Size = new System.Drawing.Size(612, 544);
			this._abbreviationsGridControl.TabIndex = 6;
			this._abbreviationsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this._mainGridView});
			this._abbreviationsGridControl.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this._abbreviationsGridControl_PreviewKeyDown);
			// 
			// _mainGridView
			// 
			this._mainGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this._abbreviationColumn,
			this._fullWordColumn});
			this._mainGridView.GridControl = this._abbreviationsGridControl;
			this._mainGridView.Name = "_mainGridView";
			this._mainGridView.OptionsCustomization.AllowGroup = false;
			this._mainGridView.OptionsSelection.MultiSelect = true;
			this._mainGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Top;
			this._mainGridView.OptionsView.ShowGroupPanel = false;
			this._mainGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this._mainGridView_SelectionChanged);
			// 
			// _abbreviationColumn
			// 
			this._abbreviationColumn.Caption = "Abbreviation";
			this._abbreviationColumn.FieldName = "Abbreviation";
			this._abbreviationColumn.Name = "_abbreviationColumn";
			this._abbreviationColumn.Visible = true;
			this._abbreviationColumn.VisibleIndex = 0;
			this._abbreviationColumn.Width = 276;
			// 
			// _fullWordColumn
			// 
			this._fullWordColumn.Caption = "Full Word";
			this._fullWordColumn.FieldName = "FullWord";
			this._fullWordColumn.Name = "_fullWordColumn";
			this._fullWordColumn.Visible = true;
			this._fullWordColumn.VisibleIndex = 1;
			this._fullWordColumn.Width = 309;
			// 
			// AbbreviationsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._abbreviationsGridControl);
			this.Controls.Add(this._importAbbreviationsButton);
			this.Controls.Add(this._exportSelectedAbbreviationsButton);
			this.Name = "AbbreviationsEditor";
			this.Size = new System.Drawing.Size(618, 579);
			((System.ComponentModel.ISupportInitialize)(this._abbreviationsGridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainGridView)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
