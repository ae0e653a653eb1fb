using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog in which the user picks an existing model view or types the name of a new one.
	/// </summary>
	internal class ModelViewSelector : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _nameLabel;
		private ComboBoxEdit _nameComboBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		private readonly ModelView _toExclude;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="toExclude">The model view not to offer, e.g. the one the entities come from. Can be null.</param>
		internal ModelViewSelector(ModelView toExclude)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_toExclude = toExclude;
		}


		/// <summary>
		/// Fills the list with the names of the model views of the current project.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			// Without a current project the list stays empty and only a typed name can be given.
			if(project == null)
			{
				return;
			}
			// The excluded view is left out by reference, so null leaves none out. Names are
			// sorted and the first is preselected.
			var names = project.ModelViews.Where(mv => mv != _toExclude).Select(mv => mv.Name).OrderBy(n => n).ToArray();
			_nameComboBox.Properties.Items.Clear();
			_nameComboBox.Properties.Items.AddRange(names);
			if(names.Length > 0)
			{
				_nameComboBox.SelectedIndex = 0;
			}
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			string name = this.ModelViewName;
			// Only a name that no existing model view has, including the excluded one, is
			// validated. The == comparison is case-sensitive.
			if((project != null) && !project.ModelViews.Any(mv => mv.Name == name))
			{
				string errorText;
				string correctName;
				if(!project.ValidateNewModelViewName(name, out errorText, out correctName))
				{
					GeneralGuiUtils.ShowMessage(this, errorText, "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// The corrected name replaces the typed text, so ModelViewName returns the
				// corrected form after the dialog closes.
				_nameComboBox.Text = correctName;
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
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _nameLabel
			// 
			_nameLabel.Location = new System.Drawing.Point(12, 12);
			_nameLabel.Name = "_nameLabel";
			_nameLabel.Size = new System.Drawing.Size(400, 16);
			_nameLabel.Text = "Select a model view or type the name of a new model view";
			// 
			// _nameComboBox
			// 
			_nameComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_nameComboBox.Location = new System.Drawing.Point(12, 36);
			_nameComboBox.Name = "_nameComboBox";
			_nameComboBox.Size = new System.Drawing.Size(400, 20);
			_nameComboBox.TabIndex = 0;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(256, 70);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 1;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(337, 70);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 2;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// ModelViewSelector
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(424, 105);
			this.Controls.Add(_nameLabel);
			this.Controls.Add(_nameComboBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModelViewSelector";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select model view";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the name of the model view selected or typed.
		/// </summary>
		internal string ModelViewName
		{
			get { return _nameComboBox.Text.Trim(); }
		}
	}
}
