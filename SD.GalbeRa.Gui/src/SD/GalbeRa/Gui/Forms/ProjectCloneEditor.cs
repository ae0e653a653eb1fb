using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which gathers the name and description of a project clone.
	/// </summary>
	internal class ProjectCloneEditor : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _nameLabel;
		private TextEdit _nameTextBox;
		private LabelControl _descriptionLabel;
		private MemoEdit _descriptionTextBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal ProjectCloneEditor()
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			// The saved size is restored here and stored again in OnClosed under the same dialog
			// type, so both calls must keep the ProjectCloneEditor key.
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.ProjectCloneEditor);
		}


		/// <summary>
		/// Shows the name and description of the clone specified, to edit them.
		/// </summary>
		/// <param name="clone">The clone to edit.</param>
		internal void BindData(ProjectClone clone)
		{
			if(clone == null)
			{
				// A null clone leaves both fields empty, as the designer created them.
				return;
			}
			_nameTextBox.Text = clone.Name ?? string.Empty;
			_descriptionTextBox.Text = clone.Description ?? string.Empty;
		}


		/// <summary>
		/// Stores the size of the dialog.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// This runs on every close, including Cancel, so the size is kept whatever the
			// outcome.
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(SizePersistableUIDialogType.ProjectCloneEditor, this.Size);
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// CloneName is trimmed, so a name of only spaces is rejected too; the dialog then
			// stays open for correction.
			if(this.CloneName.Length <= 0)
			{
				GeneralGuiUtils.ShowMessage(this, "Please specify a name for the clone.", "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
			_descriptionLabel = new LabelControl();
			_descriptionTextBox = new MemoEdit();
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
			_nameTextBox.Size = new System.Drawing.Size(324, 20);
			_nameTextBox.TabIndex = 0;
			// 
			// _descriptionLabel
			// 
			_descriptionLabel.Location = new System.Drawing.Point(12, 41);
			_descriptionLabel.Name = "_descriptionLabel";
			_descriptionLabel.Size = new System.Drawing.Size(70, 16);
			_descriptionLabel.Text = "Description";
			// 
			// _descriptionTextBox
			// 
			_descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_descriptionTextBox.Location = new System.Drawing.Point(88, 38);
			_descriptionTextBox.Name = "_descriptionTextBox";
			_descriptionTextBox.Size = new System.Drawing.Size(324, 100);
			_descriptionTextBox.TabIndex = 1;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(256, 150);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 2;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(337, 150);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 3;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// ProjectCloneEditor
			// 
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(424, 185);
			this.Controls.Add(_nameLabel);
			this.Controls.Add(_nameTextBox);
			this.Controls.Add(_descriptionLabel);
			this.Controls.Add(_descriptionTextBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.MinimizeBox = false;
			this.Name = "ProjectCloneEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Project clone";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the name of the clone.
		/// </summary>
		internal string CloneName
		{
			get { return _nameTextBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the description of the clone.
		/// </summary>
		internal string CloneDescription
		{
			// Returned as typed, untrimmed, unlike CloneName.
			get { return _descriptionTextBox.Text; }
		}
	}
}
