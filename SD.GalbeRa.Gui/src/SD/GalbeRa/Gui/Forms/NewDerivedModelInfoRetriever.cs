using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which gathers the name and the target framework of a new derived model.
	/// </summary>
	internal class NewDerivedModelInfoRetriever : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _nameLabel;
		private TextEdit _nameTextBox;
		private LabelControl _frameworkLabel;
		private FrameworkSelector _frameworkSelector;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal NewDerivedModelInfoRetriever()
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			// Set after InitializeComponent, because the selector doesn't exist before it. It
			// tells the selector it serves a derived model.
			_frameworkSelector.ModelType = FrameworkUsingModelType.DerivedModel;
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// Only the framework is required. An empty name is still accepted here, so callers
			// have to check DerivedModelName themselves.
			if(this.SelectedFramework == null)
			{
				GeneralGuiUtils.ShowMessage(this, "Please select the target framework for the derived model.", "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
			_frameworkLabel = new LabelControl();
			_frameworkSelector = new FrameworkSelector();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _nameLabel
			// 
			_nameLabel.Location = new System.Drawing.Point(12, 15);
			_nameLabel.Name = "_nameLabel";
			_nameLabel.Size = new System.Drawing.Size(100, 16);
			_nameLabel.Text = "Name";
			// 
			// _nameTextBox
			// 
			_nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_nameTextBox.Location = new System.Drawing.Point(118, 12);
			_nameTextBox.Name = "_nameTextBox";
			_nameTextBox.Size = new System.Drawing.Size(300, 20);
			_nameTextBox.TabIndex = 0;
			// 
			// _frameworkLabel
			// 
			_frameworkLabel.Location = new System.Drawing.Point(12, 43);
			_frameworkLabel.Name = "_frameworkLabel";
			_frameworkLabel.Size = new System.Drawing.Size(100, 16);
			_frameworkLabel.Text = "Target framework";
			// 
			// _frameworkSelector
			// 
			_frameworkSelector.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_frameworkSelector.Location = new System.Drawing.Point(118, 40);
			_frameworkSelector.Name = "_frameworkSelector";
			_frameworkSelector.Size = new System.Drawing.Size(300, 20);
			_frameworkSelector.TabIndex = 1;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(262, 76);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 2;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(343, 76);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 3;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// NewDerivedModelInfoRetriever
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(430, 111);
			this.Controls.Add(_nameLabel);
			this.Controls.Add(_nameTextBox);
			this.Controls.Add(_frameworkLabel);
			this.Controls.Add(_frameworkSelector);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewDerivedModelInfoRetriever";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Add a new derived model";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the name of the new derived model.
		/// </summary>
		internal string DerivedModelName
		{
			get { return _nameTextBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the target framework selected for the new derived model.
		/// </summary>
		internal Framework SelectedFramework
		{
			get { return _frameworkSelector.TargetFrameworkSelected; }
		}
	}
}
