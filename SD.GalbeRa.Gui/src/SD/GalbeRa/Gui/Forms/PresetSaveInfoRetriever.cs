using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which gathers the name of a preset and the file to save it to.
	/// </summary>
	internal class PresetSaveInfoRetriever : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _nameLabel;
		private TextEdit _nameTextBox;
		private LabelControl _filenameLabel;
		private TextEdit _filenameTextBox;
		private SimpleButton _browseButton;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="initialName">The name to propose.</param>
		/// <param name="initialFilename">The filename to propose.</param>
		internal PresetSaveInfoRetriever(string initialName, string initialFilename)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_nameTextBox.Text = initialName ?? string.Empty;
			_filenameTextBox.Text = initialFilename ?? string.Empty;
		}


		private void _browseButton_Click(object sender, EventArgs e)
		{
			using(var saveDialog = new SaveFileDialog())
			{
				saveDialog.Filter = "Preset files (*.preset)|*.preset|All files (*.*)|*.*";
				// The browse dialog starts from the current filename, e.g. "C:\p\a.preset"
				// proposes "a.preset" in folder "C:\p".
				saveDialog.FileName = Path.GetFileName(this.Filename);
				string folder = Path.GetDirectoryName(this.Filename);
				// A bare filename has no folder part, so the dialog's own default folder is kept.
				if(!string.IsNullOrEmpty(folder))
				{
					saveDialog.InitialDirectory = folder;
				}
				if(saveDialog.ShowDialog(this) == DialogResult.OK)
				{
					// Only a confirmed choice replaces the filename; cancelling leaves the typed
					// one.
					_filenameTextBox.Text = saveDialog.FileName;
				}
			}
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// Both trimmed values must be non-empty; the file's existence and extension are not
			// checked here.
			if((this.PresetName.Length <= 0) || (this.Filename.Length <= 0))
			{
				GeneralGuiUtils.ShowMessage(this, "Please specify a name and a filename for the preset.", "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
			_filenameLabel = new LabelControl();
			_filenameTextBox = new TextEdit();
			_browseButton = new SimpleButton();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _nameLabel
			// 
			_nameLabel.Location = new System.Drawing.Point(12, 15);
			_nameLabel.Name = "_nameLabel";
			_nameLabel.Size = new System.Drawing.Size(70, 16);
			_nameLabel.Text = "Name";
			// 
			// _nameTextBox
			// 
			_nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_nameTextBox.Location = new System.Drawing.Point(88, 12);
			_nameTextBox.Name = "_nameTextBox";
			_nameTextBox.Size = new System.Drawing.Size(374, 20);
			_nameTextBox.TabIndex = 0;
			// 
			// _filenameLabel
			// 
			_filenameLabel.Location = new System.Drawing.Point(12, 41);
			_filenameLabel.Name = "_filenameLabel";
			_filenameLabel.Size = new System.Drawing.Size(70, 16);
			_filenameLabel.Text = "Filename";
			// 
			// _filenameTextBox
			// 
			_filenameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_filenameTextBox.Location = new System.Drawing.Point(88, 38);
			_filenameTextBox.Name = "_filenameTextBox";
			_filenameTextBox.Size = new System.Drawing.Size(336, 20);
			_filenameTextBox.TabIndex = 1;
			// 
			// _browseButton
			// 
			_browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_browseButton.Location = new System.Drawing.Point(430, 37);
			_browseButton.Name = "_browseButton";
			_browseButton.Size = new System.Drawing.Size(32, 22);
			_browseButton.TabIndex = 2;
			_browseButton.Text = "...";
			_browseButton.Click += new EventHandler(_browseButton_Click);
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(306, 72);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 3;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(387, 72);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 4;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// PresetSaveInfoRetriever
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(474, 107);
			this.Controls.Add(_nameLabel);
			this.Controls.Add(_nameTextBox);
			this.Controls.Add(_filenameLabel);
			this.Controls.Add(_filenameTextBox);
			this.Controls.Add(_browseButton);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PresetSaveInfoRetriever";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Save preset";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the name of the preset.
		/// </summary>
		internal string PresetName
		{
			get { return _nameTextBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the file to save the preset to.
		/// </summary>
		internal string Filename
		{
			get { return _filenameTextBox.Text.Trim(); }
		}
	}
}
