using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Controls.Conventions
{
	/// <summary>
	/// User control which edits the type conversion definitions. 
	/// </summary>
	public partial class TypeConversionEditor : XtraUserControl
	{
		#region Class Member Declarations
		private string									_currentSelectedDriverID;
		private readonly Dictionary<string, List<TypeConversionDefinition>>	_typeConversionDefinitionsByDriverId;
		#endregion


		#region Class Constructor
		/// <summary> ctor</summary>
		public TypeConversionEditor()
		{
			InitializeComponent();
			_currentSelectedDriverID = string.Empty;
			_typeConversionDefinitionsByDriverId = new Dictionary<string, List<TypeConversionDefinition>>();
		}
		#endregion


		#region Property Methods
		/// <summary>
		/// Gets the edited type conversions. Is a dictionary keyed by driverID with as value list of type conversions for that driver.
		/// </summary>
		internal Dictionary<string, List<TypeConversionDefinition>> EditedTypeConversions
		{
			get { return _typeConversionDefinitionsByDriverId; }
		}
		#endregion


		#region Class Overrides

		/// <summary>
		/// Handles the Load event for the control.
		/// </summary>
		/// <param name="e">The e.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			_databaseTypeComboBox.FillItems();
		}
		#endregion


		#region Class Private Methods
		/// <summary>
		/// Enables or disables the remove and filter controls based on the selection state.
		/// </summary>
		private void EnableDisableRemoveAndFilterControls()
		{
			var selectedConversion = GetCurrentSelectedConversion();
			_removeSelectedButton.Enabled = selectedConversion != null;
			_additionalFiltersGroupBox.Enabled = selectedConversion != null;
		}


		/// <summary>
		/// Fills the controls with data
		/// </summary>
		private void FillControls()
		{
			var listOfDefinitions = _typeConversionDefinitionsByDriverId.GetValue(_currentSelectedDriverID);
			var definitions = new BindingList<TypeConversionDefinition>();
			if(listOfDefinitions != null)
			{
				// The grid binds to a new BindingList holding the same definition objects. Edits
				// to a definition reach the cached list, but rows added or removed must go through
				// the dictionary list and then a refill.
				definitions.AddRange(listOfDefinitions);
			}
			_typeConversionsBindingSource.DataSource = definitions;
			_mainView.BestFitColumns();
			// A missing list means no driver is selected, so adding stays disabled. The add
			// handler relies on this, because it uses the list without a null check.
			_addNewButton.Enabled = listOfDefinitions != null;
			_removeSelectedButton.Enabled = false;
			_typeConversionDetailsGroupBox.Enabled = listOfDefinitions != null;
			// Runs after the unconditional disable so the remove button and filter group follow
			// the row selected after the rebind.
			EnableDisableRemoveAndFilterControls();
		}


		/// <summary>
		/// Handles the SelectedIndexChanged event for the database type selection combo box.
		/// </summary>
		private void HandleDatabaseTypeSelectedIndexChanged()
		{
			_currentSelectedDriverID = _databaseTypeComboBox.GetDriverIDOfSelectedTargetDatabase();

			// An empty driver ID gets no cached list, and FillControls then shows an empty,
			// disabled editor.
			if(!string.IsNullOrEmpty(_currentSelectedDriverID))
			{
				var foundDefinitionsAsList = _typeConversionDefinitionsByDriverId.GetValue(_currentSelectedDriverID);
				if(foundDefinitionsAsList == null)
				{
					// not found, add new list. Use the current project to obtain the data
					foundDefinitionsAsList = GuiStateSingleton.GetInstance().CurrentProject.GetAllTypeConversionDefinitionsForDatabase(_currentSelectedDriverID);
					// Lists are cached per driver, so switching databases and back keeps unsaved
					// edits. EditedTypeConversions hands this same dictionary to the caller.
					_typeConversionDefinitionsByDriverId.Add(_currentSelectedDriverID, foundDefinitionsAsList);
				}
			}

			// empty grid just to make sure
			_typeConversionsBindingSource.DataSource = new BindingList<TypeConversionDefinition>();

			// fill the Db Type selection: the db types of the target db driver
			var dbTypes = new BindingList<Pair<int, string>> {
															 new Pair<int, string>(-1, "<None>")
														 };
			// get the db driver bound to this project. It's cached so ok for repeated calls.
			var targetDbDriver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(_currentSelectedDriverID,false);
			if(targetDbDriver != null)
			{
				for(int i = 0; i < targetDbDriver.DBTypesAsString.Length; i++)
				{
					// The lookup value is the index into DBTypesAsString, so the stored filter
					// type is that index. For types ["a","b"] the list is (-1,"<None>"), (0,"a"),
					// (1,"b").
					dbTypes.Add(new Pair<int, string>(i, targetDbDriver.DBTypesAsString[i]));
				}
			}

			// The grid column and the detail lookup share one list, so both show the same names
			// for a stored index.
			_gridFilterDbTypeLookupEdit.DataSource = dbTypes;
			_filterDbTypeLookupEdit.Properties.DataSource = dbTypes;
			// Shows every entry without scrolling; 20 driver types give 21 rows, counting
			// "<None>".
			_filterDbTypeLookupEdit.Properties.DropDownRows = dbTypes.Count;
			
			// fill data
			FillControls();
		}


		/// <summary>
		/// Gets the current selected conversion.
		/// </summary>
		/// <returns>Selected type conversion or null if no/multiple selection.</returns>
		private TypeConversionDefinition GetCurrentSelectedConversion()
		{
			int[] selectedRows = _mainView.GetSelectedRows();
			if(selectedRows.Length == 0)
			{
				return null;
			}
			// Only the first selected row is used; an empty selection yields null.
			return (TypeConversionDefinition)_mainView.GetRow(selectedRows[0]);
		}
		#endregion

		#region Event handlers

		private void _addNewButton_Click(object sender, EventArgs e)
		{
			var newDefinitionForm = new NewTypeConversionInput(_currentSelectedDriverID);
			// Any result other than Cancel is taken as a completed definition.
			if(newDefinitionForm.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}

			// a new definition was created.
			var newDefinition = new TypeConversionDefinition(newDefinitionForm.ConverterToUse, newDefinitionForm.DbDotNetType);

			// add it to the list
			var list = _typeConversionDefinitionsByDriverId.GetValue(_currentSelectedDriverID);
			// Adds to the cached list, not to the grid's BindingList, so the following refill is
			// what makes the new row appear.
			list.Add(newDefinition);
			
			// filldata all over again
			FillControls();
		}

		private void _mainView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			EnableDisableRemoveAndFilterControls();
		}

		private void _setFilterDbTypeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(!_setFilterDbTypeCheckBox.Checked)
			{
				// Item 0 is always the "<None>" entry with value -1, so clearing the checkbox
				// resets the bound filter type to none.
				_filterDbTypeLookupEdit.ItemIndex = 0;
			}
			_filterDbTypeLookupEdit.Enabled = _setFilterDbTypeCheckBox.Checked;
		}

		private void _setFilterLengthCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(!_setFilterLengthCheckBox.Checked)
			{
				var def = GetCurrentSelectedConversion();
				if(def != null)
				{
					// Unchecking resets the value to 0 so an unset filter keeps no stale length;
					// the text box shows 0 for null as well.
					def.FilterLength = 0;
				}
			}
			_filterLengthTextBox.Enabled = _setFilterLengthCheckBox.Checked;
		}

		private void _setFilterPrecisionCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(!_setFilterPrecisionCheckBox.Checked)
			{
				var def = GetCurrentSelectedConversion();
				if(def != null)
				{
					// Same reset for precision.
					def.FilterPrecision = 0;
				}
			}
			_filterPrecisionTextBox.Enabled = _setFilterPrecisionCheckBox.Checked;
		}

		private void _setFilterScaleCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(!_setFilterScaleCheckBox.Checked)
			{
				var def = GetCurrentSelectedConversion();
				if(def != null)
				{
					// Same reset for scale.
					def.FilterScale = 0;
				}
			}
			_filterScaleTextBox.Enabled = _setFilterScaleCheckBox.Checked;
		}

		private void _removeSelectedButton_Click(object sender, EventArgs e)
		{
			TypeConversionDefinition def = GetCurrentSelectedConversion();
			if(def == null)
			{
				return;
			}
			
			// confirm
			if(GeneralGuiUtils.ShowMessage(this, "Are you sure you want to remove the selected Type Conversion Definition?", "Please confirm removal",
				System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2)
				== System.Windows.Forms.DialogResult.Yes)
			{
				var list = _typeConversionDefinitionsByDriverId.GetValue(_currentSelectedDriverID);
				// Removes from the cached list; the refill below rebuilds the grid from it.
				list.Remove(def);
				FillControls();
			}
		}

		private void _databaseTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			HandleDatabaseTypeSelectedIndexChanged();
		}
		#endregion
	}
}
