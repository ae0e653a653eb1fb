using System;
using System.Linq;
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
	/// Dialog in which the user picks an existing derived model or types the name of a new one, with the target framework to use when the
	/// model is new.
	/// </summary>
	internal class DerivedModelSelector : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _nameLabel;
		private ComboBoxEdit _nameComboBox;
		private LabelControl _frameworkLabel;
		private FrameworkSelector _frameworkSelector;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal DerivedModelSelector()
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_frameworkSelector.ModelType = FrameworkUsingModelType.DerivedModel;
		}


		/// <summary>
		/// Fills the list with the derived models which contain documents rooted in the group to filter on. 
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			var modelNames = project.DerivedModels.Where(d => string.IsNullOrEmpty(this.GroupToFilterOn) || d.Any(r => r.RootEntityGroupName == this.GroupToFilterOn))
										.Select(d => d.Name).OrderBy(n => n).ToArray();
			_nameComboBox.Properties.Items.Clear();
			_nameComboBox.Properties.Items.AddRange(modelNames);
			if(modelNames.Length > 0)
			{
				_nameComboBox.SelectedIndex = 0;
			}
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			bool isExistingModel = (project != null) && project.DerivedModels.Any(d => d.Name == this.DerivedModelName);
			if(!isExistingModel && (this.SelectedFramework == null))
			{
				GeneralGuiUtils.ShowMessage(this, "Please select the target framework for the new derived model.", "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
			_nameComboBox = new ComboBoxEdit();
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
			_nameLabel.Text = "Derived model";
			// 
			// _nameComboBox
			// 
			_nameComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_nameComboBox.Location = new System.Drawing.Point(118, 12);
			_nameComboBox.Name = "_nameComboBox";
			_nameComboBox.Size = new System.Drawing.Size(300, 20);
			_nameComboBox.TabIndex = 0;
			// 
			// _frameworkLabel
			// 
			_frameworkLabel.Location = new System.Drawing.Point(12, 43);
			_frameworkLabel.Name = "_frameworkLabel";
			_frameworkLabel.Size = new System.Drawing.Size(100, 16);
			_frameworkLabel.Text = "Framework if new";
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
			// DerivedModelSelector
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(430, 111);
			this.Controls.Add(_nameLabel);
			this.Controls.Add(_nameComboBox);
			this.Controls.Add(_frameworkLabel);
			this.Controls.Add(_frameworkSelector);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DerivedModelSelector";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select derived model";
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of the group the root documents of the derived models offered have to be rooted in. Empty or null offers all
		/// derived models.
		/// </summary>
		internal string GroupToFilterOn { get; set; }

		/// <summary>
		/// Gets the name of the derived model selected or typed.
		/// </summary>
		internal string DerivedModelName
		{
			get { return _nameComboBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the target framework selected for a new derived model.
		/// </summary>
		internal Framework SelectedFramework
		{
			get { return _frameworkSelector.TargetFrameworkSelected; }
		}
		#endregion
	}
}
