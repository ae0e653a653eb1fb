using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// UserControl to select a target database type. The Selector uses the driver list. Only drivers supporting metadata are shown.
	/// </summary>
	public partial class DatabaseTypeSelector : DevExpress.XtraEditors.XtraUserControl
	{
		#region Class Member Declarations
		private ProjectController _controller;
		#endregion

		#region Events
		/// <summary>
		/// Event raised when the selected index changes
		/// </summary>
		public event EventHandler SelectedIndexChanged;
		#endregion
		
		#region Methods
		/// <summary>
		/// Initializes a new instance of the <see cref="DatabaseTypeSelector"/> class.
		/// </summary>
		public DatabaseTypeSelector()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Create the controller instance. Can be done only after the GuiStateSingleton has been initialized.
		/// </summary>
		private void CreateController()
		{
			_controller = GuiStateSingleton.GetInstance().ProjectController;
			if(_controller != null)
			{
				// The subscription keeps the list in step with the project's metadata, and Dispose
				// removes it, so the controller does not keep a disposed selector alive.
				_controller.MetaDataChanged += _controller_MetaDataChanged;
			}
		}


		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="DatabaseTypeSelector"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
            if (disposing && (_controller!=null))
            {
				_controller.MetaDataChanged-=_controller_MetaDataChanged;
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Selects the empty row in the combo box. This will result in no driver item being selected.
		/// </summary>
		internal void SelectEmptyRow()
		{
			_comboEdit.EditValue = null;
		}
		
		
		/// <summary>
		/// Selects the first row in the combobox.
		/// </summary>
		internal void SelectFirstRow()
		{
			_comboEdit.SelectedIndex = 0;
		}
		
		
		/// <summary>
		/// Fills the DB type combo box with items
		/// </summary>
		internal void FillItems()
		{
			// The controller is fetched lazily here, not in the constructor, because it is only
			// available once the GUI state singleton has been set up; until then this returns with
			// the list left unchanged.
			if(_controller==null)
			{
				CreateController();
				if(_controller==null)
				{
					// still not initialized which should happen after the first call of the startup form
					return;
				}
			}

			// retrieve the driver configuration list, but only the explicitly metadata supporting drivers
			List<DatabaseDriverConfiguration> drivers = GuiStateSingleton.GetInstance().GetDriverConfigurationsWithMetaDataFilter(true);
			
			// add all items in the driver configurations to the comboedit which have metadata support.
			_comboEdit.Properties.Items.Clear();
			// The items are driver configuration objects rather than strings, so EditValue holds
			// the configuration itself; the combo is sorted, so the order shown need not match the
			// order returned.
			_comboEdit.Properties.Items.AddRange(drivers);

			// After a refill the first sorted driver is selected, or the value is cleared when no
			// driver supports metadata, so the previous selection is never kept across a refresh.
			if(drivers.Count>0)
			{
				SelectFirstRow();
			}
			else
			{
				SelectEmptyRow();
			}
		}
		

		/// <summary>
		/// Gets the ID of the driver selected for the target database. If no driver is selected, or the driver
		/// has no id assigned, an empty string is returned.
		/// </summary>
		/// <returns>Id of the target database driver or an empty string if no driver was selected.</returns>
		internal string GetDriverIDOfSelectedTargetDatabase()
		{
			// A null value means the empty row is selected, which SelectEmptyRow sets explicitly.
			object selectedDriver = _comboEdit.EditValue;
			if(selectedDriver==null)
			{
				return string.Empty;
			}
			// Any value that is not a driver configuration yields an empty string instead of an
			// exception.
			DatabaseDriverConfiguration driverConfiguration = selectedDriver as DatabaseDriverConfiguration;
			if(driverConfiguration!=null)
			{
				return driverConfiguration.DriverID;
			}
			return string.Empty;
		}

		/// <summary>
		/// Handles the MetaDataChanged event of the _controller component.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ElementChangedEventArgs{MetaDataChangeType, DatabaseMetaData}"/> instance containing the event data.</param>
		private void _controller_MetaDataChanged(object sender, ElementChangedEventArgs<MetaDataChangeType, DatabaseMetaData> e)
		{
			// metadata is added/removed. This will remove non-supporting drivers from the target
			// list of drivers
			FillItems();
		}


		/// <summary>
		/// Handles the SelectedIndexChanged event of the _comboEdit control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _comboEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The inner combo's change is relayed as this control's own event, so listeners see
			// this selector as the sender.
			this.SelectedIndexChanged.RaiseEvent(this);
		}
		#endregion

    }
}
