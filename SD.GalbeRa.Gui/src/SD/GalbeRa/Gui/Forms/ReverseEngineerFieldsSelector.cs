using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog in which the user checks the fields of the target of a mapping which aren't mapped yet, to reverse engineer them to fields of
	/// the mapped element.
	/// </summary>
	internal class ReverseEngineerFieldsSelector : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _descriptionLabel;
		private CheckedListBoxControl _fieldsListBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="elementMapping">The mapping of which the unmapped target fields are offered.</param>
		internal ReverseEngineerFieldsSelector(GroupableModelElementMapping elementMapping)
		{
			// Checked before InitializeComponent, because the label text and the list both read
			// from the mapping.
			ArgumentVerifier.CantBeNull(elementMapping, "elementMapping");
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_descriptionLabel.Text = string.Format("Select the fields of '{0}' to add as fields to '{1}'", elementMapping.MappedTarget.FullName, elementMapping.MappedElement.FullName);
			foreach(var field in elementMapping.GetAllUnmappedTargetElements())
			{
				// Every unmapped field starts checked, so pressing OK at once takes all of them.
				_fieldsListBox.Items.Add(new FieldItem(field), true);
			}
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// SelectedFields is only set here, so it stays null after Cancel or closing the window
			// another way. Its order follows the checked items in the list.
			this.SelectedFields = _fieldsListBox.CheckedItems.Cast<FieldItem>().Select(i => i.Field).ToList();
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
			_fieldsListBox = new CheckedListBoxControl();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _descriptionLabel
			// 
			_descriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_descriptionLabel.Location = new System.Drawing.Point(12, 12);
			_descriptionLabel.Name = "_descriptionLabel";
			_descriptionLabel.Size = new System.Drawing.Size(400, 30);
			// 
			// _fieldsListBox
			// 
			_fieldsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_fieldsListBox.CheckOnClick = true;
			_fieldsListBox.Location = new System.Drawing.Point(12, 46);
			_fieldsListBox.Name = "_fieldsListBox";
			_fieldsListBox.Size = new System.Drawing.Size(400, 260);
			_fieldsListBox.TabIndex = 0;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(256, 318);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 1;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(337, 318);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 2;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// ReverseEngineerFieldsSelector
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(424, 353);
			this.Controls.Add(_descriptionLabel);
			this.Controls.Add(_fieldsListBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.MinimizeBox = false;
			this.Name = "ReverseEngineerFieldsSelector";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Reverse engineer fields";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the target fields checked, after OK was clicked.
		/// </summary>
		internal IList<IProjectElementFieldMapTargetElement> SelectedFields { get; private set; }


		/// <summary>
		/// Item of the fields list: shows the name of a target field.
		/// </summary>
		private class FieldItem
		{
			internal FieldItem(IProjectElementFieldMapTargetElement field)
			{
				this.Field = field;
			}

			public override string ToString()
			{
				// The list box shows the item's ToString result, so this decides the text of each
				// row.
				return this.Field.FieldName;
			}

			internal IProjectElementFieldMapTargetElement Field { get; private set; }
		}
	}
}
