/*
 * Lets the user edit custom type shortcuts in one grid, view system shortcuts read-only in
 * another, and set per-database-driver defaults for one selected custom shortcut. The constructor
 * stores the three collections and OnLoad binds them. A grid selection change runs
 * HandleDefaultValueEditors, which records the single selected shortcut and picks a database type.
 * Picking a database type runs HandleDatabaseTypeSelectionChanged, which loads that driver's
 * defaults into the editors. Editor changes then flow through HandleDefaultsInUIChanged back into
 * the shortcut, unless _suppressEvents is set while the editors are being refilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.Gui.Controls.Conventions
{
	/// <summary>
	/// Usercontrol to edit all createable shortcuts (in theory).
	/// </summary>
	public partial class TypeShortcutsEditor : XtraUserControl
	{
		#region Class Member Declarations
		private List<TypeShortcut> _systemShortcuts;
		private TypeShortcutBindingList _customTypeShortcutCopies;
        private HashSet<Type> _representedTypes;
        /// <summary>
        /// The shortcut whose per-driver defaults the editors show; it is null unless exactly one
        /// grid row is selected and that row holds a TypeShortcut.
        /// </summary>
        private TypeShortcut _singleSelectedTypeShortcut;
        /// <summary>
        /// True only while HandleDatabaseTypeSelectionChanged fills the editors, so their change
        /// events don't write those values back into the shortcut.
        /// </summary>
        private bool _suppressEvents;
		#endregion

		#region Class Constructor
		/// <summary>CTor</summary>
		public TypeShortcutsEditor(List<TypeShortcut> systemShortcuts, TypeShortcutBindingList customTypeShortcutCopies, HashSet<Type> representedTypes)
		{
			InitializeComponent();
			// Only the item type is set here; the real list of types is bound in FillControls once
			// the control loads.
			_representedTypeBindingSource.DataSource = typeof(Type);
			_representedTypeLookup.DataSource = _representedTypeBindingSource;
			_systemShortcuts = systemShortcuts;
			_customTypeShortcutCopies = customTypeShortcutCopies;
            _representedTypes = representedTypes;
		}


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FillControls();
        }


        private void FillControls()
        {
			_databaseTypeComboBox.FillItems();
		    _systemTypeShortcutsBindingSource.DataSource = _systemShortcuts;
			_customTypeShortcutsBindingSource.DataSource = _customTypeShortcutCopies;
            // A list copy of the set is bound, so types added to the set afterwards won't appear
            // in the lookup.
            _representedTypeBindingSource.DataSource = _representedTypes.ToList();
        }


        private void HandleDefaultValueEditors()
        {
            if(null == _customTypeShortcutsMainView)
            {
                return;
            }
            // The old selection is reset first, so when no single shortcut is selected the editors
            // stay empty and the group box is disabled.
            _singleSelectedTypeShortcut = null;
            _databaseTypeComboBox.SelectEmptyRow();
            // With 0 rows or 2 rows selected the defaults group is disabled; only exactly 1
            // selected row enables it.
            _defaultsGroupBox.Enabled = _customTypeShortcutsMainView.SelectedRowsCount == 1;
            if(_customTypeShortcutsMainView.SelectedRowsCount != 1)
            {
                return;
            }
            // get selected object and process it.
            var selectedRow = _customTypeShortcutsMainView.GetSelectedRows().First();
            _singleSelectedTypeShortcut = _customTypeShortcutsMainView.GetRow(selectedRow) as TypeShortcut;
            // select first database type and add defaults, if available
            if(null != _singleSelectedTypeShortcut && _singleSelectedTypeShortcut.DefaultValuesPerDriverID.Count > 0)
            {
                // A shortcut without any stored defaults leaves the database type empty, so the
                // user must pick one.
                _databaseTypeComboBox.SelectFirstRow();
            }
        }


        private void HandleDatabaseTypeSelectionChanged()
        {
		    try
		    {
		        // Setting Text, Checked and EditValue below fires the editor events; the flag
		        // makes those handlers return early, and the finally block clears it even on an
		        // early return or an exception.
		        _suppressEvents = true;
                // clear controls first
                _defaultValueTextBox.Text = string.Empty;
                _alsoOnPkFieldsCheckbox.Checked = false;
                _preferredDbTypeComboBox.Properties.DataSource = null;
                _preferredDbTypeComboBox.EditValue = null;

                var selectedDatabaseDriverID = _databaseTypeComboBox.GetDriverIDOfSelectedTargetDatabase();
                if(string.IsNullOrEmpty(selectedDatabaseDriverID) || null == _singleSelectedTypeShortcut)
                {
                    return;
                }
                var typeDefaults = _singleSelectedTypeShortcut.GetDefaultsForDriverID(selectedDatabaseDriverID);
                _defaultValueTextBox.Text = typeDefaults.Value;
                _alsoOnPkFieldsCheckbox.Checked = typeDefaults.AlsoOnPkFields;
                InitializePreferredDbTypeCombo(selectedDatabaseDriverID, typeDefaults.PreferredDbType);
            }
		    finally
		    {
		        _suppressEvents = false;
		    }
		}


        private void InitializePreferredDbTypeCombo(string driverID, int initialValue)
        {
            // The driver must already be cached; a missing instance is treated as an internal
            // error.
            var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
            if(null == driver)
            {
                throw new InternalErrorException(System.Reflection.MethodInfo.GetCurrentMethod(), string.Format("The driver instance for driverID '{0}' couldn't be retrieved while this should be the case", driverID));
            }
            var dbTypeValues = new List<Pair<string, int>>();
            // Each type name is paired with its index in the driver's array, and that index is
            // what gets stored as the preferred DB type. For example, {"int","bigint"} gives
            // ("int",0) and ("bigint",1).
            for(int i = 0; i < driver.DBTypesAsString.Length; i++)
            {
                dbTypeValues.Add(new Pair<string, int>(driver.DBTypesAsString[i], i));
            }
            var sortedDbTypeValues = dbTypeValues.OrderBy(v => v.Value1, ApplicationUtils.GetNameOrderingComparer()).Distinct().ToList();
            // -1 is the sentinel for "use the database default" and always sits at the top of the
            // list.
            sortedDbTypeValues.Insert(0, new Pair<string, int>("Database Default", -1));
            
            _preferredDbTypeComboBox.Properties.DataSource = sortedDbTypeValues;
            // A driver with no types leaves only the sentinel in the list and selects nothing.
            if(dbTypeValues.Count > 0)
            {
                // select the one specified.
                var selectionValue = dbTypeValues.FirstOrDefault(t => t.Value2 == initialValue);
                if(null == selectionValue)
                {
                    _preferredDbTypeComboBox.ItemIndex = 0;
                }
                else
                {
                    _preferredDbTypeComboBox.EditValue = selectionValue;
                }
                // The sentinel row isn't counted here: 40 types give 15 drop-down rows, and 5
                // types give 5.
                _preferredDbTypeComboBox.Properties.DropDownRows = Math.Min(15, dbTypeValues.Count);
            }
        }


        private void HandleDefaultsInUIChanged()
        {
            if(_suppressEvents)
            {
                return;
            }
            string driverID = _databaseTypeComboBox.GetDriverIDOfSelectedTargetDatabase();
            if(string.IsNullOrEmpty(driverID) || null == _singleSelectedTypeShortcut)
            {
                return;
            }
            // When nothing is selected in the combo, -1 is stored, the same value as the "Database
            // Default" entry.
            var preferredDbTypeValues = _preferredDbTypeComboBox.EditValue as Pair<string, int> ?? new Pair<string, int>("Default", -1);
            // All three values are written together on every change, so the stored defaults always
            // match the editors as a whole.
            _singleSelectedTypeShortcut.SetDefaultsForDriverId(driverID, _defaultValueTextBox.Text.Trim(), _alsoOnPkFieldsCheckbox.Checked, preferredDbTypeValues.Value2);
        }

		#endregion


        private void _customTypeShortcutsGrid_ProcessGridKey(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter is consumed only on the new-item row; elsewhere the grid keeps its own
            // handling.
            if(e.Control && (e.KeyCode == Keys.Enter))
            {
                // commit the new row that's being edited
                if(_customTypeShortcutsMainView.FocusedRowHandle == GridControl.NewItemRowHandle)
                {
                    _customTypeShortcutsMainView.UpdateCurrentRow();
                    e.Handled = true;
                }
            }
            if(e.Control && e.Shift && (e.KeyCode == Keys.T))
            {
                // jump to a new item row editor
                if(_customTypeShortcutsMainView.FocusedRowHandle == GridControl.NewItemRowHandle)
                {
                    return;
                }
                _customTypeShortcutsMainView.AddNewRow();
                _customTypeShortcutsMainView.FocusedColumn = colShortcut;
                e.Handled = true;
            }
        }


        private void _customTypeShortcutsMainView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            // we'll only accept a new item if it's valid. Other rows are also only committed after passing row validation, so checking this within
            // a new item row is sufficient.
            if(e.RowHandle == GridControl.NewItemRowHandle)
            {
                var typeShortcut = ((TypeShortcut)e.Row);
                // An invalid new row is rejected and stays in edit mode, with the shortcut's own
                // error text shown.
                e.Valid = typeShortcut.IsValid;
                if(!e.Valid)
                {
                    e.ErrorText = typeShortcut.Error + "\n\n";
                }
            }
        }


        private void _customTypeShortcutsMainView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // The remove button works for any number of selected rows, while the defaults editors
            // need exactly one.
            _removeSelectedButton.Enabled = _customTypeShortcutsMainView.SelectedRowsCount > 0;
            HandleDefaultValueEditors();
        }


        private void _removeSelectedButton_Click(object sender, EventArgs e)
        {
            if(null == _customTypeShortcutsMainView || _customTypeShortcutsMainView.SelectedRowsCount <= 0)
            {
                return;
            }
            // The rows are removed through the binding source, which takes them out of the bound
            // custom shortcut list.
            _customTypeShortcutsMainView.DeleteSelectedRows();
        }


	    private void _databaseTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
	    {
	        HandleDatabaseTypeSelectionChanged();
	    }


        /// <summary>
        /// The default value is written back when the editor validates, typically on leaving it,
        /// rather than on each keystroke.
        /// </summary>
        private void _defaultValueTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HandleDefaultsInUIChanged();
        }

        
        private void _alsoOnPkFieldsCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            HandleDefaultsInUIChanged();
        }


        private void _preferredDbTypeComboBox_EditValueChanged(object sender, EventArgs e)
        {
            HandleDefaultsInUIChanged();
        }
    }
}
