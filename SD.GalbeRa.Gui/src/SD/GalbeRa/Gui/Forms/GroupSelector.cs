using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog in which the user picks the name of an existing group or types a new one, e.g. to move elements into that group.
	/// </summary>
	internal class GroupSelector : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _descriptionLabel;
		private GroupNameEditor _groupNameEditor;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal GroupSelector()
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// Closes without checking the name; GroupName is returned as it is.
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
			_descriptionLabel = new LabelControl();
			_groupNameEditor = new GroupNameEditor();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _descriptionLabel
			// 
			_descriptionLabel.Location = new System.Drawing.Point(12, 12);
			_descriptionLabel.Name = "_descriptionLabel";
			_descriptionLabel.Size = new System.Drawing.Size(400, 16);
			_descriptionLabel.Text = "Select a group or type the name of a new group";
			// 
			// _groupNameEditor
			// 
			_groupNameEditor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_groupNameEditor.Location = new System.Drawing.Point(12, 36);
			_groupNameEditor.Name = "_groupNameEditor";
			_groupNameEditor.Size = new System.Drawing.Size(400, 20);
			_groupNameEditor.TabIndex = 0;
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
			// GroupSelector
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(424, 105);
			this.Controls.Add(_descriptionLabel);
			this.Controls.Add(_groupNameEditor);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GroupSelector";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select group";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the name of the group selected or typed.
		/// </summary>
		internal string GroupName
		{
			// Whitespace around the name is dropped. OK does no checks, so this can be empty and
			// callers must handle that.
			get { return _groupNameEditor.SelectedValue.Trim(); }
		}
	}
}
