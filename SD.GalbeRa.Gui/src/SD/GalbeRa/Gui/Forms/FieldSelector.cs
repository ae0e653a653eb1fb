using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog in which the user checks fields from a list, e.g. the identifying fields of an entity.
	/// </summary>
	internal class FieldSelector : XtraForm
	{
		#region Class Member Declarations
		private CheckedListBox _fieldsListBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		private readonly bool _allowMultipleChecks;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="caption">The caption of the dialog.</param>
		/// <param name="allowMultipleChecks">if set to true, more than one field can be checked; otherwise checking a field unchecks the others.</param>
		internal FieldSelector(string caption, bool allowMultipleChecks)
		{
			InitializeComponent();
			this.Text = caption;
			this.Icon = Resources.AppIcon_v5;
			_allowMultipleChecks = allowMultipleChecks;
		}


		/// <summary>
		/// Binds the fields to choose from, with the fields specified checked.
		/// </summary>
		/// <param name="fieldsToChooseFrom">The fields to choose from.</param>
		/// <param name="checkedFields">The fields to check.</param>
		internal void BindData(IEnumerable<IFieldElementCore> fieldsToChooseFrom, IEnumerable<IFieldElementCore> checkedFields)
		{
			var toCheck = new HashSet<IFieldElementCore>(checkedFields ?? Enumerable.Empty<IFieldElementCore>());
			_fieldsListBox.Items.Clear();
			foreach(var field in fieldsToChooseFrom ?? Enumerable.Empty<IFieldElementCore>())
			{
				_fieldsListBox.Items.Add(field, toCheck.Contains(field));
			}
		}


		private void _fieldsListBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if(_allowMultipleChecks || (e.NewValue != CheckState.Checked))
			{
				return;
			}
			for(int i = 0; i < _fieldsListBox.Items.Count; i++)
			{
				if(i != e.Index)
				{
					_fieldsListBox.SetItemChecked(i, false);
				}
			}
		}


		private void InitializeComponent()
		{
			_fieldsListBox = new CheckedListBox();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			_fieldsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_fieldsListBox.CheckOnClick = true;
			_fieldsListBox.Location = new System.Drawing.Point(12, 12);
			_fieldsListBox.Name = "_fieldsListBox";
			_fieldsListBox.Size = new System.Drawing.Size(360, 280);
			_fieldsListBox.TabIndex = 0;
			_fieldsListBox.ItemCheck += new ItemCheckEventHandler(_fieldsListBox_ItemCheck);
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.DialogResult = DialogResult.OK;
			_okButton.Location = new System.Drawing.Point(216, 302);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 1;
			_okButton.Text = "OK";
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.DialogResult = DialogResult.Cancel;
			_cancelButton.Location = new System.Drawing.Point(297, 302);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 2;
			_cancelButton.Text = "Cancel";
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(384, 337);
			this.Controls.Add(_fieldsListBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.Name = "FieldSelector";
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the fields checked.
		/// </summary>
		internal List<IFieldElementCore> CheckedElements
		{
			get { return _fieldsListBox.CheckedItems.Cast<IFieldElementCore>().ToList(); }
		}
		#endregion
	}
}
