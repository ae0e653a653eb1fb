using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which gathers the name of a new root document of a derived model and the entity to root it on.
	/// </summary>
	internal class NewRootDocumentRetriever : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _rootEntityLabel;
		private ComboBoxEdit _rootEntityComboBox;
		private LabelControl _nameLabel;
		private TextEdit _nameTextBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		private readonly DerivedModelDefinition _derivedModel;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="derivedModel">The derived model the new root document is for.</param>
		internal NewRootDocumentRetriever(DerivedModelDefinition derivedModel)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_derivedModel = derivedModel;
		}


		/// <summary>
		/// Fills the list with the entities of the current project.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			// Without a current project the entity list stays empty, and OK keeps asking for an
			// entity.
			if(project == null)
			{
				return;
			}
			// Cleared first so a repeated load does not add the entities twice.
			_rootEntityComboBox.Properties.Items.Clear();
			// The items are the entity objects themselves, sorted by full name with the
			// application's name comparer; RootEntity casts the selection back, so items must stay
			// EntityDefinition instances.
			_rootEntityComboBox.Properties.Items.AddRange(project.GetAllEntities().OrderBy(en => en.FullName, ApplicationUtils.GetNameOrderingComparer()).ToArray());
		}


		private void _rootEntityComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The name is prefilled only while the box is empty after trimming, so a name the user
			// typed is never replaced by a later entity pick.
			if((this.RootEntity != null) && (_nameTextBox.Text.Trim().Length <= 0))
			{
				_nameTextBox.Text = this.RootEntity.Name;
			}
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(this.RootEntity == null)
			{
				GeneralGuiUtils.ShowMessage(this, "Please select the entity to root the document on.", "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			string errorText;
			string correctName;
			// Name validation needs the current project; without one the trimmed name is not
			// validated here.
			if((project != null) && !project.ValidateNewRootDocumentName(this.ElementName, _derivedModel, out errorText, out correctName))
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
			_rootEntityLabel = new LabelControl();
			_rootEntityComboBox = new ComboBoxEdit();
			_nameLabel = new LabelControl();
			_nameTextBox = new TextEdit();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _rootEntityLabel
			// 
			_rootEntityLabel.Location = new System.Drawing.Point(12, 15);
			_rootEntityLabel.Name = "_rootEntityLabel";
			_rootEntityLabel.Size = new System.Drawing.Size(100, 16);
			_rootEntityLabel.Text = "Root entity";
			// 
			// _rootEntityComboBox
			// 
			_rootEntityComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_rootEntityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_rootEntityComboBox.Location = new System.Drawing.Point(118, 12);
			_rootEntityComboBox.Name = "_rootEntityComboBox";
			_rootEntityComboBox.Size = new System.Drawing.Size(300, 20);
			_rootEntityComboBox.TabIndex = 0;
			_rootEntityComboBox.SelectedIndexChanged += new EventHandler(_rootEntityComboBox_SelectedIndexChanged);
			// 
			// _nameLabel
			// 
			_nameLabel.Location = new System.Drawing.Point(12, 43);
			_nameLabel.Name = "_nameLabel";
			_nameLabel.Size = new System.Drawing.Size(100, 16);
			_nameLabel.Text = "Name";
			// 
			// _nameTextBox
			// 
			_nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_nameTextBox.Location = new System.Drawing.Point(118, 40);
			_nameTextBox.Name = "_nameTextBox";
			_nameTextBox.Size = new System.Drawing.Size(300, 20);
			_nameTextBox.TabIndex = 1;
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
			// NewRootDocumentRetriever
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(430, 111);
			this.Controls.Add(_rootEntityLabel);
			this.Controls.Add(_rootEntityComboBox);
			this.Controls.Add(_nameLabel);
			this.Controls.Add(_nameTextBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewRootDocumentRetriever";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Add a new root document";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the name of the new root document.
		/// </summary>
		internal string ElementName
		{
			get { return _nameTextBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the entity the new root document is rooted on.
		/// </summary>
		internal EntityDefinition RootEntity
		{
			get { return _rootEntityComboBox.SelectedItem as EntityDefinition; }
		}
	}
}
