using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Base dialog of the preferences and project settings editors: lists setting groups (conventions) and shows the edit control of the
	/// group selected. On OK the changes of every group are finalized and the derived class applies them.
	/// </summary>
	internal abstract class SettingGroupsEditorBase : XtraForm
	{
		#region Class Member Declarations
		private ListBoxControl _groupsListBox;
		private PanelControl _editorPanel;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		private readonly SizePersistableUIDialogType _dialogType;
		private readonly List<ProjectSettingGroup> _settingGroups;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="dialogType">The type of the dialog, under which its size is kept.</param>
		protected SettingGroupsEditorBase(SizePersistableUIDialogType dialogType)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_dialogType = dialogType;
			_settingGroups = new List<ProjectSettingGroup>();
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, dialogType);
		}


		/// <summary>
		/// Adds the setting group specified to the list of groups.
		/// </summary>
		protected void AddSettingGroup(ProjectSettingGroup toAdd)
		{
			_settingGroups.Add(toAdd);
			_groupsListBox.Items.Add(toAdd.GroupName);
		}


		/// <summary>
		/// Applies the changes made, after every group has finalized its changes.
		/// </summary>
		protected abstract void ApplyChanges();


		/// <summary>
		/// Selects the first group.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if(_groupsListBox.Items.Count > 0)
			{
				_groupsListBox.SelectedIndex = 0;
			}
		}


		/// <summary>
		/// Stores the size of the dialog.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(_dialogType, this.Size);
		}


		private void _groupsListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = _groupsListBox.SelectedIndex;
			if((index < 0) || (index >= _settingGroups.Count))
			{
				return;
			}
			var group = _settingGroups[index];
			Control editControl = group.GetEditControl();
			editControl.Dock = DockStyle.Fill;
			_editorPanel.Controls.Clear();
			if(group.EmbedEditorInGroupBox)
			{
				var groupBox = new GroupControl() { Text = group.GroupName, Dock = DockStyle.Fill };
				groupBox.Controls.Add(editControl);
				_editorPanel.Controls.Add(groupBox);
			}
			else
			{
				_editorPanel.Controls.Add(editControl);
			}
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			foreach(var group in _settingGroups)
			{
				group.FinalizeSettingChanges();
			}
			ApplyChanges();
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
			_groupsListBox = new ListBoxControl();
			_editorPanel = new PanelControl();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _groupsListBox
			// 
			_groupsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			_groupsListBox.Location = new System.Drawing.Point(12, 12);
			_groupsListBox.Name = "_groupsListBox";
			_groupsListBox.Size = new System.Drawing.Size(220, 480);
			_groupsListBox.TabIndex = 0;
			_groupsListBox.SelectedIndexChanged += new EventHandler(_groupsListBox_SelectedIndexChanged);
			// 
			// _editorPanel
			// 
			_editorPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_editorPanel.Location = new System.Drawing.Point(238, 12);
			_editorPanel.Name = "_editorPanel";
			_editorPanel.Size = new System.Drawing.Size(574, 480);
			_editorPanel.TabIndex = 1;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(656, 504);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 2;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(737, 504);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 3;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// SettingGroupsEditorBase
			// 
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(824, 539);
			this.Controls.Add(_groupsListBox);
			this.Controls.Add(_editorPanel);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.MinimizeBox = false;
			this.Name = "SettingGroupsEditorBase";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
