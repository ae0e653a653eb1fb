using System;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using SD.GalbeRa.Gui.Forms;
using UniqueConstraint = SD.GalbeRa.ApplicationCore.EntityModel.UniqueConstraint;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// User control for configuring unique constraints.
	/// </summary>
	internal class UniqueConstraintEditor : DevExpress.XtraEditors.XtraUserControl
	{
		#region Class Member Declarations
		private EntityBaseElement _parentElement;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.BindingSource _ucBindingSource;
		private DevExpress.XtraGrid.Views.Grid.GridView _mainGridView;
		private DevExpress.XtraGrid.Columns.GridColumn colName;
		private DevExpress.XtraGrid.Columns.GridColumn colFieldsAsString;
		private DevExpress.XtraEditors.SimpleButton _removeUcButton;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit _fieldsButtonEdit;
		private BetterXtraGrid _ucGrid;
		#endregion


		/// <summary>CTor, needed by designer</summary>
		public UniqueConstraintEditor()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Binds the data of the parentElement to this instance.
		/// </summary>
		/// <param name="parentElement">The parent element.</param>
		internal void BindData(EntityBaseElement parentElement)
		{
			// remember the data
			_parentElement = parentElement;
			// The binding source's DataMember is "UniqueConstraints", so setting the element here
			// makes the grid list that element's constraints, not the element itself.
			// the grid is given the binding source once both are set: bound to the element alone in between, Mono's grid left a cell of that
			// list when the member was set, and threw.
			_ucGrid.DataSource = null;
			_ucBindingSource.DataSource = _parentElement;
			// set again with the element: Mono's binding source drops the member when its data source is the type placeholder set at design time.
			_ucBindingSource.DataMember = "UniqueConstraints";
			_ucGrid.DataSource = _ucBindingSource;
		}


		/// <summary>
		/// Handles the field select.
		/// </summary>
		private void HandleFieldSelect()
		{
			int rowIndex = _mainGridView.FocusedRowHandle;
			var uc = (UniqueConstraint)_mainGridView.GetRow(rowIndex);
			// GetRow can return null, for example when no data row has focus, and then no dialog
			// is shown.
			if(uc == null)
			{
				return;
			}
			// done, show the field select form
			List<IFieldElementCore> newFieldContents;
			using(var form = new FieldSelector(string.Format("Select fields for '{0}'", uc.Name), false))
			{
				// filter out art-fields, we don't need these.
				var fields = _parentElement.Fields.Where(f => ((f.FieldType != null) && (f.FieldType.KindOfType != FieldTypeKind.Artificial)) || (f.FieldType == null)).Cast<IFieldElementCore>();
				form.BindData(fields, uc);
				// On Cancel the method returns before SetAsNewContents, so the constraint keeps
				// its current fields unchanged.
				if(form.ShowDialog(this) == DialogResult.Cancel)
				{
					return;
				}
				// The checked elements are read before the using block disposes the form, and they
				// are applied to the constraint only after it has been disposed.
				newFieldContents = form.CheckedElements;
			}
			// transform all checked elements to objects to use in the list.
			uc.SetAsNewContents(newFieldContents);
		}
		

		/// <summary>
		/// Handles the Click event of the _removeUcButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _removeUcButton_Click(object sender, EventArgs e)
		{
			// Returning early makes a click with no selected rows do nothing, even though the
			// button should already be disabled then.
			if((_mainGridView == null) || (_mainGridView.SelectedRowsCount <= 0))
			{
				return;
			}
			// remove selected rows from the datasource
			_mainGridView.DeleteSelectedRows();
		}


		/// <summary>
		/// Handles the ButtonClick event of the _fieldsButtonEdit control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> instance containing the event data.</param>
		private void _fieldsButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			HandleFieldSelect();
		}
		
		
		/// <summary>
		/// Handles the Enter event of the _fieldsButtonEdit control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _fieldsButtonEdit_Enter(object sender, EventArgs e)
		{
			// Tabbing into the read-only fields editor opens the selector just as the ellipsis button
			// does. A click enters the editor too, and the click's ButtonClick opens the selector then.
			// It's opened after the focus change has ended, so the focus coming back when it closes
			// doesn't enter the editor again.
			if(Control.MouseButtons == MouseButtons.None)
			{
				this.BeginInvoke(new MethodInvoker(HandleFieldSelect));
			}
		}


		/// <summary>
		/// Handles the SelectionChanged event of the _mainGridView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.Data.SelectionChangedEventArgs"/> instance containing the event data.</param>
		private void _mainGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			// The remove button starts out disabled and only becomes enabled once at least one row
			// is selected.
			_removeUcButton.Enabled = (_mainGridView.SelectedRowsCount > 0);
		}


		/// <summary>
		/// Handles the ValidateRow event of the _mainGridView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs"/> instance containing the event data.</param>
		private void _mainGridView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
		{
			// check if rowhandle is -2147483647 ( new row)
			if(e.RowHandle == GridControl.NewItemRowHandle)
			{
				// Only the new-item row is validated here; rows that already exist are accepted
				// without this check.
				var uc = (UniqueConstraint)e.Row;
				e.Valid = uc.IsValid;
				if(!e.Valid)
				{
					// The trailing line breaks separate the constraint's error text from whatever
					// the grid shows after it in its error message.
					e.ErrorText = uc.Error + "\n\n";
				}
			}
		}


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
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			this._ucBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._ucGrid = new BetterXtraGrid();
			this._mainGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFieldsAsString = new DevExpress.XtraGrid.Columns.GridColumn();
			this._fieldsButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this._removeUcButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this._ucBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._ucGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._fieldsButtonEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// _ucBindingSource
			// 
			this._ucBindingSource.DataMember = "UniqueConstraints";
			this._ucBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.EntityBaseElement);
			// 
			// _ucGrid
			// 
			this._ucGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._ucGrid.DataSource = this._ucBindingSource;
			this._ucGrid.Location = new System.Drawing.Point(0, 0);
			this._ucGrid.MainView = this._mainGridView;
			this._ucGrid.Name = "_ucGrid";
			this._ucGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this._fieldsButtonEdit});
			this._ucGrid.Size = new System.Drawing.Size(590, 474);
			this._ucGrid.TabIndex = 0;
			this._ucGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this._mainGridView});
			// 
			// _mainGridView
			// 
			this._mainGridView.Appearance.OddRow.BackColor = System.Drawing.SystemColors.ControlLight;
			this._mainGridView.Appearance.OddRow.BackColor2 = System.Drawing.SystemColors.ControlLightLight;
			this._mainGridView.Appearance.OddRow.Options.UseBackColor = true;
			this._mainGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colName,
			this.colFieldsAsString});
			this._mainGridView.GridControl = this._ucGrid;
			this._mainGridView.Name = "_mainGridView";
			this._mainGridView.NewItemRowText = "Click here to add a new unique constraint";
			this._mainGridView.OptionsSelection.MultiSelect = true;
			this._mainGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Top;
			this._mainGridView.OptionsView.ShowGroupPanel = false;
			this._mainGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this._mainGridView_SelectionChanged);
			this._mainGridView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this._mainGridView_ValidateRow);
			// 
			// colName
			// 
			this.colName.Caption = "Name";
			this.colName.FieldName = "Name";
			this.colName.Name = "colName";
			this.colName.Visible = true;
			this.colName.VisibleIndex = 0;
			this.colName.Width = 221;
			// 
			// colFieldsAsString
			// 
			this.colFieldsAsString.Caption = "Fields";
			this.colFieldsAsString.ColumnEdit = this._fieldsButtonEdit;
			this.colFieldsAsString.FieldName = "FieldsAsString";
			this.colFieldsAsString.Name = "colFieldsAsString";
			this.colFieldsAsString.OptionsColumn.ReadOnly = true;
			this.colFieldsAsString.Visible = true;
			this.colFieldsAsString.VisibleIndex = 1;
			this.colFieldsAsString.Width = 358;
			// 
			// _fieldsButtonEdit
			// 
			this._fieldsButtonEdit.AutoHeight = false;
			this._fieldsButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Down)), serializableAppearanceObject1, "Edit...", null, null, false)});
			this._fieldsButtonEdit.Name = "_fieldsButtonEdit";
			this._fieldsButtonEdit.ReadOnly = true;
			this._fieldsButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this._fieldsButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this._fieldsButtonEdit_ButtonClick);
			this._fieldsButtonEdit.Enter += new System.EventHandler(this._fieldsButtonEdit_Enter);
			// 
			// _removeUcButton
			// 
			this._removeUcButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._removeUcButton.Enabled = false;
			this._removeUcButton.Location = new System.Drawing.Point(3, 480);
			this._removeUcButton.Name = "_removeUcButton";
			this._removeUcButton.Size = new System.Drawing.Size(125, 23);
			this._removeUcButton.TabIndex = 1;
			this._removeUcButton.Text = "Remove selected";
			this._removeUcButton.Click += new System.EventHandler(this._removeUcButton_Click);
			// 
			// UniqueConstraintEditor
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._removeUcButton);
			this.Controls.Add(this._ucGrid);
			this.Name = "UniqueConstraintEditor";
			this.Size = new System.Drawing.Size(590, 506);
			((System.ComponentModel.ISupportInitialize)(this._ucBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._ucGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._fieldsButtonEdit)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
