using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.DerivedModel.Validation;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.Validation;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;

namespace SD.GalbeRa.Gui.Controls.WizardPages
{
	/// <summary>
	/// Wizard page control, step 1, for the import data retrieval wizard.
	/// </summary>
	public partial class ImportDataRetrievalWizard_Step_FirstLevelData : DevExpress.XtraEditors.XtraUserControl
	{
		#region Class Member Declarations

		private IImporter _importerToUse;
		private List<RawImportableElementDefinition> _firstLevelData;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public ImportDataRetrievalWizard_Step_FirstLevelData()
		{
			InitializeComponent();
		}
		

		/// <summary>
		/// Sets the importer to use.
		/// </summary>
		/// <param name="importerToUse">The importer to use.</param>
		internal void SetImporterToUse(IImporter importerToUse)
		{
			_importerToUse = importerToUse;
		}


		/// <summary>
		/// Sets the first level data to grid
		/// </summary>
		/// <param name="firstLevelData">The first level data.</param>
		internal void SetFirstLevelInfo(List<RawImportableElementDefinition> firstLevelData)
		{
			// The list is kept as given. The binding lists below are new lists holding the same
			// element objects, so grid edits change the elements in _firstLevelData, and
			// ElementsToImport and SetImportFlags see those edits.
			_firstLevelData = firstLevelData;
			// we'll data bind the two elements.
			_rawEntityModelElementBindingSource.DataSource = new BindingList<RawImportableEntityModelElementDefinition>(_firstLevelData.OfType<RawImportableEntityModelElementDefinition>().ToList());

			_rawDerivedModelElementBindingSource.DataSource = new BindingList<RawImportableDerivedModelElementDefinition>(_firstLevelData.OfType<RawImportableDerivedModelElementDefinition>().ToList());
			
			// prefill comboboxes
			_derivedModelNameComboBox.Properties.Items.AddRange(CoreStateSingleton.GetInstance().CurrentProject.DerivedModels.Select(m => m.Name).OrderBy(s => s).ToList());
		}


		/// <summary>
		/// Sets the import flags to all first level data. 
		/// </summary>
		/// <returns>true if there are no elements with invalid properties set to be imported, otherwise false</returns>
		internal bool SetImportFlags()
		{
			bool toReturn = true;
			
			if(_firstLevelData != null)
			{
				foreach(RawImportableElementDefinition toSet in _firstLevelData)
				{
					// Stops at the first element that is both invalid and marked for import.
					// Elements after it keep their previous IsIncludedDirectly value, and the page
					// reports failure.
					if(!toSet.IsValid && toSet.ImportElement)
					{
						GeneralGuiUtils.ShowMessage(this, "One or more elements which are about to be imported have some invalid properties. Please correct these errors first", "Errors detected", MessageBoxButtons.OK, MessageBoxIcon.Error);
						toReturn = false;
						break;
					}
					toSet.IsIncludedDirectly = toSet.ImportElement;
				}
			}
			// Returns true when SetFirstLevelInfo has not been called yet, because there is
			// nothing to check.
			return toReturn;
		}
		

		/// <summary>
		/// Handles the set new group name, which applies a new group name to the selected elements
		/// </summary>
		private void HandleSetNewGroupName()
		{
			// A null selection is treated as an empty name, and the validator decides whether that
			// is accepted.
			string newGroupName = ((string)_newGroupNameEditor.SelectedValue) ?? string.Empty;
			GroupNameValidator validator = new GroupNameValidator(null, GuiStateSingleton.GetInstance().CurrentProject);
			if(!validator.Validate(newGroupName, false, out _))
			{
				GeneralGuiUtils.ShowMessage(this, validator.ValidationError, "Invalid Group Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// DataRowCount and the indices used here are data row handles, so group rows in the
			// grouped view are not visited.
			for(int i = 0; i < _entityModelGridMainView.DataRowCount; i++)
			{
				if(_entityModelGridMainView.IsRowSelected(i))
				{
					// get the entity definition
					if(_entityModelGridMainView.GetRow(i) is RawImportableEntityModelElementDefinition foundEntity)
					{
						// apply change
						foundEntity.DestinationGroupName = newGroupName;
					}
				}
			}
		}


		/// <summary>
		/// Handles the set derived model name action, which applies a new derived model name to the selected elements
		/// </summary>
		/// <remarks>We don't need to ensure uniqueness with anything here, because these are the to be imported elements only. Unique naming is needed at the end of the
		/// import.</remarks>
		private void HandleSetDerivedModelName()
		{
			string derivedModelName = _derivedModelNameComboBox.EditValue as string ?? string.Empty;
			var validator = new DerivedModelNameValidator(GuiStateSingleton.GetInstance().CurrentProject, null);
			if(!validator.Validate(derivedModelName, false, out _))
			{
				GeneralGuiUtils.ShowMessage(this, validator.ValidationError, "Invalid Derived Model Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			for(int i = 0; i < _derivedModelsGridMainView.DataRowCount; i++)
			{
				if(_derivedModelsGridMainView.IsRowSelected(i))
				{
					// get the entity definition
					if(_derivedModelsGridMainView.GetRow(i) is RawImportableDerivedModelElementDefinition foundEntity)
					{
						// apply change
						foundEntity.DestinationDerivedModelName = derivedModelName;
					}
				}
			}
		}


		/// <summary>
		/// Gets the active main view.
		/// </summary>
		/// <returns></returns>
		private GridView GetActiveMainView()
		{
			// Any tab other than the entity model tab maps to the derived models view.
			return _mainTabs.SelectedTabPage == _entityModelTab ? _entityModelGridMainView : _derivedModelsGridMainView;
		}


		#region Class Event Handlers

		private void _setNewGroupNameButton_Click(object sender, EventArgs e)
		{
			HandleSetNewGroupName();
		}


		private void _setDerivedModelNameOnSelectedRowsButton_Click(object sender, EventArgs e)
		{
			HandleSetDerivedModelName();
		}


		private void _toggleCheckboxesSelectedButton_Click(object sender, EventArgs e)
		{
			GridView mainView = GetActiveMainView();
			for(int i = 0; i < mainView.DataRowCount; i++)
			{
				if(mainView.IsRowSelected(i))
				{
					if(mainView.GetRow(i) is RawImportableElementDefinition row)
					{
						// Each selected row is flipped on its own, so a mixed selection stays
						// mixed rather than being set to one value.
						row.ImportElement = !row.ImportElement;
					}
				}
			}
		}


		private void _selectAllButton_Click(object sender, EventArgs e)
		{
			GridView mainView = GetActiveMainView();
			// Both views are grouped with GroupCount 1. Groups are expanded first so the selection
			// covers the data rows under every group.
			mainView.ExpandAllGroups();
			mainView.SelectAll();
		}


		private void _selectNoneButton_Click(object sender, EventArgs e)
		{
			GridView mainView = GetActiveMainView();
			mainView.ExpandAllGroups();
			mainView.ClearSelection();
		}

		private void _selectRowsUsingFilterButton_Click(object sender, EventArgs e)
		{
			string textUsedToFilterNamesOn;
			using(StringInput dialog = new StringInput("Filter specification for element name", "Specify a string which should be part of the names of the elements to select."))
			{
				if(dialog.ShowDialog(this) == DialogResult.Cancel)
				{
					return;
				}

				// The name is lowercased below as well, so matching ignores case. An empty filter
				// matches every name, because IndexOf returns 0 for an empty string.
				textUsedToFilterNamesOn = dialog.Input.ToLowerInvariant();
			}
			GridView mainView = GetActiveMainView();
			// The selection is cleared first so that only rows matching the filter end up
			// selected.
			mainView.ClearSelection();
			var gridSource = (BindingSource)mainView.DataSource;
			IList sourceList = gridSource.List;
			for(int i = 0; i < sourceList.Count; i++)
			{
				if(sourceList[i] is RawImportableElementDefinition row && row.SourceFullName.ToLowerInvariant().IndexOf(textUsedToFilterNamesOn, StringComparison.Ordinal) >= 0)
				{
					// i is an index into the bound list, not a row handle. The view is sorted and
					// grouped, so the index must be mapped to its row handle before selecting.
					int rowHandle = mainView.GetRowHandle(i);
					mainView.SelectRow(rowHandle);
				}
			}
		}


		private void _entityModelImportCheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			// Pushes the checkbox value into ImportElement at once, instead of when the cell loses
			// focus. Without it, a click followed straight by a button action would still see the
			// old value.
			_entityModelGridMainView.PostEditor();
		}


		private void _derivedModelsImportElementCheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			_derivedModelsGridMainView.PostEditor();
		}


		#endregion


		#region Class Property Declarations

		/// <summary>
		/// Gets the elements to import. Used at step 2.
		/// </summary>
		/// <value>The elements to import.</value>
		public List<RawImportableElementDefinition> ElementsToImport
		{
			// Requires SetFirstLevelInfo to have been called first. Otherwise Where throws on the
			// null list.
			get { return _firstLevelData.Where(e => e.ImportElement).ToList(); }
		}

		/// <summary>
		/// Gets a value indicating whether [import super types automatically].
		/// </summary>
		/// <value><c>true</c> if [import super types automatically]; otherwise, <c>false</c>.</value>
		public bool ImportSuperTypesAutomatically
		{
			get { return _importSuperTypesAutomaticallyCheckBox.Checked; }
		}


		/// <summary>
		/// Gets a value indicating whether [import mappings and relational model data].
		/// </summary>
		/// <value>
		/// <c>true</c> if [import mappings and relational model data]; otherwise, <c>false</c>.
		/// </value>
		public bool ImportMappingsAndRelationalModelData
		{
			get { return _importMappingsCheckBox.Checked; }
		}
		#endregion
		
	}
}
