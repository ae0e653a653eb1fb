using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which gathers a new type conversion: the .NET type of a database type of the database type specified and the type converter
	/// which converts values of that type.
	/// </summary>
	internal class NewTypeConversionInput : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _dbDotNetTypeLabel;
		private ComboBoxEdit _dbDotNetTypeComboBox;
		private LabelControl _converterLabel;
		private ComboBoxEdit _converterComboBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="driverID">The id of the driver of the database type the conversion is for.</param>
		internal NewTypeConversionInput(string driverID)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			// A driver is looked up only for a non-empty ID; without one the type list stays empty
			// and OK cannot succeed.
			var driver = string.IsNullOrEmpty(driverID) ? null : CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
			if(driver != null)
			{
				// Each DB type string becomes a DB type, then a .NET type; types without a .NET
				// mapping are dropped, and a .NET type reached from two DB types is listed once,
				// sorted by full name.
				_dbDotNetTypeComboBox.Properties.Items.AddRange(driver.DBTypesAsString.Select(t => driver.ConvertDBTypeToNETType(driver.ConvertStringToDBType(t)))
																	  .Where(t => t != null).Distinct().OrderBy(t => t.FullName).Cast<object>().ToArray());
			}
		}


		private void _dbDotNetTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Cleared first so converters of a previously selected type never stay selectable for
			// the new one.
			_converterComboBox.Properties.Items.Clear();
			var dbDotNetType = this.DbDotNetType;
			if(dbDotNetType == null)
			{
				return;
			}
			_converterComboBox.Properties.Items.AddRange(CoreStateSingleton.GetInstance().LoadedTypeConverterStore.GetTypeConvertersUsingTypeFilter(null, dbDotNetType)
																			.Cast<object>().ToArray());
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// Both a type and a converter must be selected, since the converter list depends on
			// the type.
			if((this.DbDotNetType == null) || (this.ConverterToUse == null))
			{
				GeneralGuiUtils.ShowMessage(this, "Please select a type and a type converter.", "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		private void _cancelButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		private void InitializeComponent()
		{
			_dbDotNetTypeLabel = new LabelControl();
			_dbDotNetTypeComboBox = new ComboBoxEdit();
			_converterLabel = new LabelControl();
			_converterComboBox = new ComboBoxEdit();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _dbDotNetTypeLabel
			// 
			_dbDotNetTypeLabel.Location = new System.Drawing.Point(12, 15);
			_dbDotNetTypeLabel.Name = "_dbDotNetTypeLabel";
			_dbDotNetTypeLabel.Size = new System.Drawing.Size(110, 16);
			_dbDotNetTypeLabel.Text = ".NET type of DB type";
			// 
			// _dbDotNetTypeComboBox
			// 
			_dbDotNetTypeComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_dbDotNetTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_dbDotNetTypeComboBox.Location = new System.Drawing.Point(128, 12);
			_dbDotNetTypeComboBox.Name = "_dbDotNetTypeComboBox";
			_dbDotNetTypeComboBox.Size = new System.Drawing.Size(284, 20);
			_dbDotNetTypeComboBox.TabIndex = 0;
			_dbDotNetTypeComboBox.SelectedIndexChanged += new EventHandler(_dbDotNetTypeComboBox_SelectedIndexChanged);
			// 
			// _converterLabel
			// 
			_converterLabel.Location = new System.Drawing.Point(12, 41);
			_converterLabel.Name = "_converterLabel";
			_converterLabel.Size = new System.Drawing.Size(110, 16);
			_converterLabel.Text = "Type converter";
			// 
			// _converterComboBox
			// 
			_converterComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_converterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_converterComboBox.Location = new System.Drawing.Point(128, 38);
			_converterComboBox.Name = "_converterComboBox";
			_converterComboBox.Size = new System.Drawing.Size(284, 20);
			_converterComboBox.TabIndex = 1;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(256, 72);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 2;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(337, 72);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 3;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// NewTypeConversionInput
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(424, 107);
			this.Controls.Add(_dbDotNetTypeLabel);
			this.Controls.Add(_dbDotNetTypeComboBox);
			this.Controls.Add(_converterLabel);
			this.Controls.Add(_converterComboBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewTypeConversionInput";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "New type conversion";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the .NET type of the database type the conversion is for.
		/// </summary>
		internal Type DbDotNetType
		{
			get { return _dbDotNetTypeComboBox.SelectedItem as Type; }
		}

		/// <summary>
		/// Gets the type converter to use.
		/// </summary>
		internal TypeConverterDefinition ConverterToUse
		{
			get { return _converterComboBox.SelectedItem as TypeConverterDefinition; }
		}
	}
}
