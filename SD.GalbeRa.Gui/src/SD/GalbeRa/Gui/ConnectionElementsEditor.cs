/*
 * Lets the user edit a database driver's connection data in a property grid, then confirm or
 * cancel. BindData must run before the form loads: it creates the driver's collector, wires the
 * row enable callback, fills the properties and shows a property bag in the grid. OnLoad then runs
 * the post-bind step on that collector, and OK calls InitTestConnection before closing.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Rows;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.Gui {
	/// <summary>
	/// Dialog to enter the connection information for a database driver.
	/// </summary>
	public partial class ConnectionElementsEditor
	{
		private ConnectionDataBase _connectionData;
		private DBDriverBase _driver;

		public ConnectionElementsEditor()
		{
			InitializeComponent();
		}


		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			_connectionData.PerformPostFirstBindWork();
		}


		/// <summary>
		/// Binds the connection data of the driver specified to the property grid.
		/// </summary>
		/// <param name="driverToBind">The driver to bind.</param>
		internal void BindData(DBDriverBase driverToBind)
		{
			if(driverToBind == null)
			{
				return;
			}
			_driver = driverToBind;
			_connectionData = driverToBind.CreateConnectionDataCollector();
			_connectionData.EnableDisablePropertyFunc = (p, b) => EnableDisableProperty(p, b);
			_connectionData.FillProperties();
			_connectionInfoPropertyGrid.SelectedObject = _connectionData.CreatePropertyBagForProperties();
		}


		private void EnableDisableProperty(string propertyName, bool enableDisable)
		{
			EditorRow row = _connectionInfoPropertyGrid.GetRowByFieldName(propertyName);
			// Properties that have no row in the grid are ignored.
			if(row == null)
			{
				return;
			}
			// Inside Visual Studio the row is changed directly.
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				row.Enabled = enableDisable;
				return;
			}
			// Otherwise the change is posted with BeginInvoke, so it runs later on the form's
			// thread instead of inside the current call.
			this.BeginInvoke(new MethodInvoker(() => { row.Enabled = enableDisable; }));
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			_connectionData.InitTestConnection();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		private void _cancelButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
