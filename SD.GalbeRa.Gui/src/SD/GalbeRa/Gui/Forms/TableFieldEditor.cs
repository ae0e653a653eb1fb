using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which gathers the definition of a field of a table: its name, database type, length, precision, scale and nullability. It's
	/// used to define a new field or to edit an existing one.
	/// </summary>
	internal class TableFieldEditor : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _nameLabel;
		private TextEdit _nameTextBox;
		private LabelControl _typeLabel;
		private ComboBoxEdit _typeComboBox;
		private LabelControl _lengthLabel;
		private NumericUpDown _lengthEditor;
		private LabelControl _precisionLabel;
		private NumericUpDown _precisionEditor;
		private LabelControl _scaleLabel;
		private NumericUpDown _scaleEditor;
		private CheckEdit _isNullableCheckBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		private readonly DBDriverBase _driver;
		private readonly DBTable _table;
		private readonly DBTableField _fieldToEdit;
		#endregion


		/// <summary>
		/// CTor, to define a new field of the table specified.
		/// </summary>
		/// <param name="table">The table the field is for.</param>
		/// <param name="driverID">The id of the driver of the database of the table.</param>
		/// <param name="fieldName">The name to propose for the field.</param>
		internal TableFieldEditor(DBTable table, string driverID, string fieldName) : this(table, (DBTableField)null, driverID)
		{
			_nameTextBox.Text = fieldName ?? string.Empty;
			_isNullableCheckBox.Checked = true;
		}


		/// <summary>
		/// CTor, to edit the field specified.
		/// </summary>
		/// <param name="table">The table the field is in.</param>
		/// <param name="fieldToEdit">The field to edit. If null, a new field is defined.</param>
		/// <param name="driverID">The id of the driver of the database of the table.</param>
		internal TableFieldEditor(DBTable table, DBTableField fieldToEdit, string driverID)
		{
			ArgumentVerifier.CantBeNull(table, "table");
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_table = table;
			_fieldToEdit = fieldToEdit;
			_driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
			if(_driver != null)
			{
				_typeComboBox.Properties.Items.AddRange(_driver.DBTypesAsString.OrderBy(t => t).ToArray());
			}
			if(fieldToEdit != null)
			{
				_nameTextBox.Text = fieldToEdit.FieldName;
				_typeComboBox.SelectedItem = fieldToEdit.TypeDefinition.DBTypeAsString;
				_lengthEditor.Value = Math.Max(0, fieldToEdit.TypeDefinition.Length);
				_precisionEditor.Value = Math.Max(0, fieldToEdit.TypeDefinition.Precision);
				_scaleEditor.Value = Math.Max(0, fieldToEdit.TypeDefinition.Scale);
				_isNullableCheckBox.Checked = fieldToEdit.IsNullable;
				this.Text = string.Format("Edit field '{0}' of table '{1}'", fieldToEdit.FieldName, table.Name);
			}
			else
			{
				this.Text = string.Format("New field of table '{0}'", table.Name);
			}
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			string errorText = string.Empty;
			if(this.FieldName.Length <= 0)
			{
				errorText = "Please specify the name of the field.";
			}
			else if(_typeComboBox.SelectedItem == null)
			{
				errorText = "Please select the type of the field.";
			}
			else if(_table.Fields.Any(f => (f != _fieldToEdit) && string.Equals(f.FieldName, this.FieldName, StringComparison.OrdinalIgnoreCase)))
			{
				errorText = string.Format("The table already has a field named '{0}'.", this.FieldName);
			}
			if(errorText.Length > 0)
			{
				GeneralGuiUtils.ShowMessage(this, errorText, "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
			_nameLabel = new LabelControl();
			_nameTextBox = new TextEdit();
			_typeLabel = new LabelControl();
			_typeComboBox = new ComboBoxEdit();
			_lengthLabel = new LabelControl();
			_lengthEditor = new NumericUpDown();
			_precisionLabel = new LabelControl();
			_precisionEditor = new NumericUpDown();
			_scaleLabel = new LabelControl();
			_scaleEditor = new NumericUpDown();
			_isNullableCheckBox = new CheckEdit();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			int top = 12;
			foreach(var labelAndEditor in new[] { Tuple.Create(_nameLabel, (Control)_nameTextBox, "Name"),
												  Tuple.Create(_typeLabel, (Control)_typeComboBox, "Type"),
												  Tuple.Create(_lengthLabel, (Control)_lengthEditor, "Length"),
												  Tuple.Create(_precisionLabel, (Control)_precisionEditor, "Precision"),
												  Tuple.Create(_scaleLabel, (Control)_scaleEditor, "Scale") })
			{
				labelAndEditor.Item1.Location = new System.Drawing.Point(12, top + 3);
				labelAndEditor.Item1.Size = new System.Drawing.Size(70, 16);
				labelAndEditor.Item1.Text = labelAndEditor.Item3;
				labelAndEditor.Item2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				labelAndEditor.Item2.Location = new System.Drawing.Point(88, top);
				labelAndEditor.Item2.Size = new System.Drawing.Size(324, 20);
				this.Controls.Add(labelAndEditor.Item1);
				this.Controls.Add(labelAndEditor.Item2);
				top += 26;
			}
			_typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_lengthEditor.Maximum = int.MaxValue;
			_precisionEditor.Maximum = 255;
			_scaleEditor.Maximum = 255;
			// 
			// _isNullableCheckBox
			// 
			_isNullableCheckBox.Location = new System.Drawing.Point(88, top);
			_isNullableCheckBox.Name = "_isNullableCheckBox";
			_isNullableCheckBox.Size = new System.Drawing.Size(200, 20);
			_isNullableCheckBox.Text = "Is nullable";
			top += 26;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(256, top + 8);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(337, top + 8);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// TableFieldEditor
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(424, top + 43);
			this.Controls.Add(_isNullableCheckBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TableFieldEditor";
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the database type selected, or -1 if none was selected.
		/// </summary>
		internal int DbType
		{
			get
			{
				var typeName = _typeComboBox.SelectedItem as string;
				return ((typeName == null) || (_driver == null)) ? -1 : _driver.ConvertStringToDBType(typeName);
			}
		}

		/// <summary>
		/// Gets the name of the field.
		/// </summary>
		internal string FieldName
		{
			get { return _nameTextBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the length of the field.
		/// </summary>
		internal int MaxLengthValue
		{
			get { return (int)_lengthEditor.Value; }
		}

		/// <summary>
		/// Gets the precision of the field.
		/// </summary>
		internal int PrecisionValue
		{
			get { return (int)_precisionEditor.Value; }
		}

		/// <summary>
		/// Gets the scale of the field.
		/// </summary>
		internal int ScaleValue
		{
			get { return (int)_scaleEditor.Value; }
		}

		/// <summary>
		/// Gets a value indicating whether the field is nullable.
		/// </summary>
		internal bool IsNullable
		{
			get { return _isNullableCheckBox.Checked; }
		}
		#endregion
	}
}
