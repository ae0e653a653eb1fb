using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which gathers the catalog, schema and name of a new element in the relational model data of a database.
	/// </summary>
	internal class NewSchemaElementNameRetriever : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _catalogLabel;
		private ComboBoxEdit _catalogComboBox;
		private LabelControl _schemaLabel;
		private ComboBoxEdit _schemaComboBox;
		private LabelControl _nameLabel;
		private TextEdit _nameTextBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		private readonly string _suggestedGroupName;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="driverID">The id of the driver of the database the element is for.</param>
		/// <param name="allowNewSchema">if set to true, the name of a schema which doesn't exist yet can be typed.</param>
		/// <param name="suggestedElementName">The name to propose for the element.</param>
		/// <param name="suggestedGroupName">The group name of the model element; a schema with the same name is proposed.</param>
		internal NewSchemaElementNameRetriever(string driverID, bool allowNewSchema, string suggestedElementName, string suggestedGroupName)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_suggestedGroupName = suggestedGroupName ?? string.Empty;
			_nameTextBox.Text = suggestedElementName ?? string.Empty;
			// When new schemas are allowed the box is editable, which is why SchemaName reads the
			// box text rather than the selected item.
			_schemaComboBox.DropDownStyle = allowNewSchema ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			var metaData = (project == null) ? null : project.MetaData.GetMetaDataForDriverID(driverID);
			if(metaData != null)
			{
				_catalogComboBox.Properties.Items.AddRange(metaData.PopulatedCatalogs.Cast<DBCatalog>().ToArray());
			}
			if(_catalogComboBox.Properties.Items.Count > 0)
			{
				// Setting the index raises SelectedIndexChanged, which fills the schema list and
				// reads _suggestedGroupName, so this must stay after that field is set.
				_catalogComboBox.SelectedIndex = 0;
			}
		}


		private void _catalogComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Cleared before the null check, so schemas of a previously selected catalog never
			// remain.
			_schemaComboBox.Properties.Items.Clear();
			var catalog = _catalogComboBox.SelectedItem as DBCatalog;
			if(catalog == null)
			{
				return;
			}
			// Owners are sorted with the default string ordering, which decides which schema is
			// the fallback at index 0.
			var schemaNames = catalog.Schemas.Select(s => s.SchemaOwner).OrderBy(n => n).ToArray();
			_schemaComboBox.Properties.Items.AddRange(schemaNames);
			// The group name is matched case-insensitively against the schema owners, e.g. group
			// "Sales" selects schema "SALES"; without a match the first schema in sorted order is
			// selected.
			int suggestedIndex = Array.FindIndex(schemaNames, n => string.Equals(n, _suggestedGroupName, StringComparison.OrdinalIgnoreCase));
			if(suggestedIndex >= 0)
			{
				_schemaComboBox.SelectedIndex = suggestedIndex;
			}
			else if(schemaNames.Length > 0)
			{
				_schemaComboBox.SelectedIndex = 0;
			}
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// All three values are required; schema and name count as empty when they hold only
			// whitespace, since the properties trim.
			if((_catalogComboBox.SelectedItem == null) || (this.SchemaName.Length <= 0) || (this.ElementName.Length <= 0))
			{
				GeneralGuiUtils.ShowMessage(this, "Please specify the catalog, the schema and the name of the element.", "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
			_catalogLabel = new LabelControl();
			_catalogComboBox = new ComboBoxEdit();
			_schemaLabel = new LabelControl();
			_schemaComboBox = new ComboBoxEdit();
			_nameLabel = new LabelControl();
			_nameTextBox = new TextEdit();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			int top = 12;
			foreach(var labelAndEditor in new[] { Tuple.Create(_catalogLabel, (Control)_catalogComboBox, "Catalog"),
												  Tuple.Create(_schemaLabel, (Control)_schemaComboBox, "Schema"),
												  Tuple.Create(_nameLabel, (Control)_nameTextBox, "Name") })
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
			_catalogComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_catalogComboBox.SelectedIndexChanged += new EventHandler(_catalogComboBox_SelectedIndexChanged);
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
			// NewSchemaElementNameRetriever
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(424, top + 43);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewSchemaElementNameRetriever";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "New relational model element";
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the name of the catalog selected.
		/// </summary>
		internal string CatalogName
		{
			get
			{
				var catalog = _catalogComboBox.SelectedItem as DBCatalog;
				return (catalog == null) ? string.Empty : catalog.CatalogName;
			}
		}

		/// <summary>
		/// Gets the name of the schema selected or typed.
		/// </summary>
		internal string SchemaName
		{
			get { return _schemaComboBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the name of the new element.
		/// </summary>
		internal string ElementName
		{
			get { return _nameTextBox.Text.Trim(); }
		}
		#endregion
	}
}
