using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using System.Diagnostics.CodeAnalysis;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog to let the user choose a different field ordering
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	internal class FieldOrderSelector : XtraForm
	{
		private System.ComponentModel.IContainer components;
		private BindingSource _fieldsBindingSource;
		private ListBoxControl _fieldsListBox;
		private GroupControl groupBox1;

		#region Class Member Declarations
		private GroupableModelElement _parentElement;
		private BindingList<FieldElement> _boundFields;
		#endregion


		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="parentElement">the parent element of the fields</param>
		internal FieldOrderSelector(GroupableModelElement parentElement)
		{
			// Checked before InitializeComponent, so a null parent fails before any controls are
			// created.
			ArgumentVerifier.CantBeNull(parentElement, nameof(parentElement));
			this.InitializeComponent();
			_parentElement = parentElement;
			this.Icon = SD.GalbeRa.Gui.Properties.Resources.AppIcon_v5;
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Override for load event
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			_elementNameTextBox.Text = _parentElement.FullName;
			// Fields are read at load, not in the constructor. Reordering works on a new list, so
			// this dialog never reorders the parent's Fields. The caller takes FieldsInNewOrder.
			_boundFields = new BindingList<FieldElement>(_parentElement.Fields.ApplyFieldOrdering().ToList());
			_fieldsBindingSource.DataSource = _boundFields;
			this.EnableDisableMoveUpDownButtons();
		}
		#endregion


		#region Private members
		/// <summary>
		/// Enables / disables the move up / move down buttons based on the current index positions of the selection
		/// </summary>
		private void EnableDisableMoveUpDownButtons()
		{
			DevExpress.XtraEditors.BaseListBoxControl.SelectedIndexCollection indices = _fieldsListBox.SelectedIndices;
			if(indices.Count <= 0)
			{
				_moveDownButton.Enabled = false;
				_moveUpButton.Enabled = false;
				return;
			}

			// Up is disabled when any selected item is at index 0, and down when any is at the
			// last index. So a selection of 0 and 2 cannot move up at all. HandleKeyDown relies on
			// this to keep swaps in range.
			_moveUpButton.Enabled = !indices.Contains(0);
			_moveDownButton.Enabled = !indices.Contains(_boundFields.Count - 1);
		}


		/// <summary>
		/// Handle move up / down action
		/// </summary>
		private void HandleMoveUpDown(bool up)
		{
			var indices = _fieldsListBox.SelectedIndices;
			if(indices.Count <= 0)
			{
				return;
			}

			// store the to be selected indices for later, select these again.
			var newSelections = new List<int>();
			
			// store the ordering of the indices in descending order if we're moving downwards. 
			IEnumerable<int> sortedIndices = indices.Cast<int>().OrderBy(i => i);
			// Processing order keeps adjacent selections together. Moving rows 2 and 3 of a, b, c,
			// d, e down: descending swaps 3 with 4, then 2 with 3, giving a, b, e, c, d. Ascending
			// would give a, b, d, e, c.
			if(!up)
			{
				// order descending 
				sortedIndices = sortedIndices.Reverse();
			}
			// work with a copy of the list of selections, so we don't alter the list
			foreach(int index in sortedIndices.ToList())
			{
				// determine the new place of the item. 
				int newIndex = up ? index - 1 : index + 1;
				newSelections.Add(newIndex);
				_boundFields.SwapValues(index, newIndex);
			}
			// select the new indices.
			_fieldsListBox.UnSelectAll();
			foreach(int indexToSelect in newSelections)
			{
				_fieldsListBox.SetSelected(indexToSelect, true);
			}

			// now determine the item which we have to make visible. If we move upwards, it's the first item in our 
			// list of new selections which we have to move upwards, otherwise the last one. 
			// we also know this item is just above or just below the list viewed, because it can only have moved
			// one upwards or downwards, hence the first or last item in the selection list is the item we have to 
			// show in the viewport. 
			int itemToMakeVisible = up ? newSelections.First() - 1 : newSelections.Last() + 1;
			_fieldsListBox.MakeItemVisible(itemToMakeVisible);
		}


		/// <summary>
		/// Handles the key being down
		/// </summary>
		private void HandleKeyDown(KeyEventArgs e)
		{
			if(e.Control)
			{
				switch(e.KeyCode)
				{
					case Keys.Up:
						// Keyboard moves follow the button state, which keeps them inside the
						// list. Handled is set only when a move happened, so otherwise the arrow
						// still reaches the list box.
						if(_moveUpButton.Enabled)
						{
							this.HandleMoveUpDown(true);
							e.Handled = true;
						}
						break;
					case Keys.Down:
						if(_moveDownButton.Enabled)
						{
							this.HandleMoveUpDown(false);
							e.Handled = true;
						}
						break;
				}
			}
		}
		#endregion


		#region Event handlers
		/// <summary>
		/// Ok button click handler
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void _okButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			this.Close();
		}


		/// <summary>
		/// Cancel button click handler
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			this.Close();
		}


		/// <summary>
		/// MoveUp button click handler
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void _moveUpButton_Click(object sender, EventArgs e)
		{
			this.HandleMoveUpDown(true);
		}


		/// <summary>
		/// MoveDown button click handler
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void _moveDownButton_Click(object sender, EventArgs e)
		{
			this.HandleMoveUpDown(false);
		}


		/// <summary>
		/// Used selection changed handler
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void _fieldsListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.EnableDisableMoveUpDownButtons();
		}


		/// <summary>
		/// Used KeyDown (this)
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void FieldOrderSelector_KeyDown(object sender, KeyEventArgs e)
		{
			this.HandleKeyDown(e);
		}


		/// <summary>
		/// Used keydown on list box.
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void _fieldsListBox_KeyDown(object sender, KeyEventArgs e)
		{
			this.HandleKeyDown(e);
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Property to retrieve the sequence of fields in the new order
		/// </summary>
		internal IList<FieldElement> FieldsInNewOrder => _boundFields.ToList();
		#endregion

		#region Windows forms designer code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            _fieldsListBox = new DevExpress.XtraEditors.ListBoxControl();
            _fieldsBindingSource = new System.Windows.Forms.BindingSource(components);
            _descriptionLabel = new System.Windows.Forms.Label();
            _elementNameTextBox = new DevExpress.XtraEditors.TextEdit();
            _mainTooltip = new System.Windows.Forms.ToolTip(components);
            _moveUpButton = new DevExpress.XtraEditors.SimpleButton();
            _moveDownButton = new DevExpress.XtraEditors.SimpleButton();
            groupBox1 = new DevExpress.XtraEditors.GroupControl();
            label1 = new SD.GalbeRa.Gui.Controls.NotePanel();
            _okButton = new DevExpress.XtraEditors.SimpleButton();
            _cancelButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)_fieldsListBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_fieldsBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_elementNameTextBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupBox1).BeginInit();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // _fieldsListBox
            // 
            _fieldsListBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _fieldsListBox.Cursor = System.Windows.Forms.Cursors.Default;
            _fieldsListBox.DataSource = _fieldsBindingSource;
            _fieldsListBox.DisplayMember = "Name";
            _fieldsListBox.Location = new System.Drawing.Point(38, 24);
            _fieldsListBox.Name = "_fieldsListBox";
            _fieldsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            _fieldsListBox.Size = new System.Drawing.Size(386, 357);
            _fieldsListBox.TabIndex = 0;
            _fieldsListBox.SelectedIndexChanged += _fieldsListBox_SelectedIndexChanged;
            _fieldsListBox.KeyDown += _fieldsListBox_KeyDown;
            // 
            // _fieldsBindingSource
            // 
            _fieldsBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.FieldElement);
            // 
            // _descriptionLabel
            // 
            _descriptionLabel.AutoSize = true;
            _descriptionLabel.Location = new System.Drawing.Point(10, 9);
            _descriptionLabel.Name = "_descriptionLabel";
            _descriptionLabel.Size = new System.Drawing.Size(48, 13);
            _descriptionLabel.TabIndex = 0;
            _descriptionLabel.Text = "Element ";
            // 
            // _elementNameTextBox
            // 
            _elementNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            _elementNameTextBox.Location = new System.Drawing.Point(72, 6);
            _elementNameTextBox.Name = "_elementNameTextBox";
            _elementNameTextBox.Properties.ReadOnly = true;
            _elementNameTextBox.Size = new System.Drawing.Size(365, 20);
            _elementNameTextBox.TabIndex = 0;
            _elementNameTextBox.TabStop = false;
            // 
            // _moveUpButton
            // 
            _moveUpButton.Enabled = false;
            _moveUpButton.ImageOptions.Image = Resources.arrow_Up_16xMD;
            _moveUpButton.ImageOptions.ImageIndex = 0;
            _moveUpButton.Location = new System.Drawing.Point(6, 24);
            _moveUpButton.Name = "_moveUpButton";
            _moveUpButton.Size = new System.Drawing.Size(26, 32);
            _moveUpButton.TabIndex = 1;
            _mainTooltip.SetToolTip(_moveUpButton, "Move selected field(s) upwards in the field ordering defined by 'Order'");
            _moveUpButton.Click += _moveUpButton_Click;
            // 
            // _moveDownButton
            // 
            _moveDownButton.Enabled = false;
            _moveDownButton.ImageOptions.Image = Resources.arrow_Down_16xMD;
            _moveDownButton.ImageOptions.ImageIndex = 1;
            _moveDownButton.Location = new System.Drawing.Point(6, 62);
            _moveDownButton.Name = "_moveDownButton";
            _moveDownButton.Size = new System.Drawing.Size(26, 32);
            _moveDownButton.TabIndex = 2;
            _mainTooltip.SetToolTip(_moveDownButton, "Move selected field(s) downwards in the field ordering defined by 'Order'");
            _moveDownButton.Click += _moveDownButton_Click;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(_fieldsListBox);
            groupBox1.Controls.Add(_moveUpButton);
            groupBox1.Controls.Add(_moveDownButton);
            groupBox1.Location = new System.Drawing.Point(7, 32);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(430, 446);
            groupBox1.TabIndex = 1;
            groupBox1.Text = "Fields";
            // 
            // label1
            // 
            label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            label1.Location = new System.Drawing.Point(38, 387);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(386, 39);
            label1.TabIndex = 10;
            label1.TabStop = false;
            label1.PanelText = "Hold Control and press Up or Down to move fields with the keyboard while the field list has focus. Hold Shift or Control to multi-select.";
            // 
            // _okButton
            // 
            _okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            _okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            _okButton.Location = new System.Drawing.Point(152, 488);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(66, 23);
            _okButton.TabIndex = 2;
            _okButton.Text = "&OK";
            _okButton.Click += _okButton_Click;
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            _cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(224, 488);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(66, 23);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "&Cancel";
            _cancelButton.Click += _cancelButton_Click;
            // 
            // FieldOrderSelector
            // 
            AcceptButton = _okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(443, 519);
            Controls.Add(_cancelButton);
            Controls.Add(_okButton);
            Controls.Add(groupBox1);
            Controls.Add(_elementNameTextBox);
            Controls.Add(_descriptionLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "FieldOrderSelector";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Field Order Selector";
            KeyDown += FieldOrderSelector_KeyDown;
            ((System.ComponentModel.ISupportInitialize)_fieldsListBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)_fieldsBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)_elementNameTextBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupBox1).EndInit();
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        private Label _descriptionLabel;
		private SimpleButton _okButton;
		private TextEdit _elementNameTextBox;
		private ToolTip _mainTooltip;
		private SimpleButton _moveUpButton;
		private SimpleButton _moveDownButton;
		private SimpleButton _cancelButton;
		private SD.GalbeRa.Gui.Controls.NotePanel label1;
        #endregion
    }
}
