using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using System.Diagnostics.CodeAnalysis;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Simple two-list entity selector dialog class.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	internal class EntitySelector : XtraForm
	{
		private System.ComponentModel.IContainer components;
		private BindingSource _entitiesBindingSource;
		private GroupControl groupBox1;

		#region Class Member Declarations
		/// <summary>
		/// Elementbinder class
		/// </summary>
		public class ElementBinder
		{
			/// <summary>
			/// ctor
			/// </summary>
			/// <param name="toBind">entity definition to bind</param>
			public ElementBinder(EntityDefinition toBind) : this(toBind, string.Empty)
			{
			}

			/// <summary>
			/// ctor
			/// </summary>
			/// <param name="toBind">entity definition to bind</param>
			/// <param name="suffix">suffix for display name, can be empty</param>
			public ElementBinder(EntityDefinition toBind, string suffix)
			{
				this.ToBind = toBind;
				// A non-empty suffix is joined with one space, so name "Order" with suffix "X"
				// displays as "Order X". A null or empty suffix adds nothing.
				string suffixValue = string.IsNullOrEmpty(suffix) ? string.Empty : " " + suffix;
				// A null entity yields an empty display name instead of throwing.
				this.DisplayName = (this.ToBind==null) ? string.Empty : this.ToBind.FullName + suffixValue;
			}


			/// <summary>
			/// Returns the display string
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				return this.DisplayName;
			}


			#region Class Property Declarations
			/// <summary>
			/// Gets / sets the entity definition to bind.
			/// </summary>
			public EntityDefinition ToBind { get; set; }


			/// <summary>
			/// Gets / sets display name
			/// </summary>
			public string DisplayName { get; set; }
			#endregion
		}
		#endregion


		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="caption">caption for form</param>
		public EntitySelector(string caption)
		{
			this.InitializeComponent();
			this.Text = caption;
			_entitiesListBox.DisplayMember = "DisplayName";
			this.Icon = SD.GalbeRa.Gui.Properties.Resources.AppIcon_v5;
		}
		#endregion




		#region Public methods
		/// <summary>
		/// Binds to the model based on the entities given. The entities are put into 
		/// dictionaries with as key the entity definition and as value the suffix (e.g. " (From PkAssembly)" to
		/// show entities from other assemblies with a unique suffix, which is later ignored by the element editor
		/// to get the entity definition for the full name).
		/// </summary>
		/// <param name="entitiesToBind">entities to bind</param>
		internal void BindData(Dictionary<EntityDefinition, string> entitiesToBind)
		{
			// On null the list stays empty and OK stays disabled as set by the designer, so the
			// dialog can only be cancelled.
			if(entitiesToBind == null)
			{
				return;
			}

			// Sorting uses the display name including any suffix. The list is materialized, so the
			// binding source holds a fixed sequence.
			_entitiesBindingSource.DataSource = entitiesToBind.Select(kvp => new ElementBinder(kvp.Key, kvp.Value)).
																	OrderBy(e => e.DisplayName, ApplicationUtils.GetNameOrderingComparer()).
																	ToList();
			// OK is enabled even for an empty dictionary, and CheckedEntities then returns an
			// empty list.
			_okButton.Enabled = true;
		}
		#endregion


		#region Event handlers
		/// <summary>
		/// Ok button click event handler
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void _okButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}


		/// <summary>
		/// Cancel button click event handler
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		/// <summary>
		/// Entities list box keydown event handler. Check for ctrl-A, to select all entities
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event args</param>
		private void _entitiesListBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Only plain Ctrl+A is handled. With Shift or Alt also held, the key reaches the list
			// box unchanged. Marking it handled keeps the list box from processing it too.
			if(e.Control && e.KeyCode == Keys.A && !e.Shift && !e.Alt)
			{
				_entitiesListBox.SelectAll();
				_entitiesListBox.CheckAll();
				e.Handled = true;
			}
		}
		#endregion


		#region Class Property Declarations

		/// <summary>
		/// Property to retrieve the checked entities in the entities list
		/// </summary>
		internal List<EntityDefinition> CheckedEntities
		{
			get
			{
				var checkedEntities = new List<EntityDefinition>();
				// Results follow the list's sorted order, and a new list is built on every read.
				foreach(ElementBinder currentEntity in _entitiesListBox.CheckedItems)
				{
					checkedEntities.Add(currentEntity.ToBind);
				}
				return checkedEntities;
			}
		}
		#endregion

		#region Windows Form Designer generated code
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
			this.components = new System.ComponentModel.Container();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this._entitiesListBox = new DevExpress.XtraEditors.CheckedListBoxControl();
            this._entitiesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._okButton = new DevExpress.XtraEditors.SimpleButton();
            this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._entitiesListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._entitiesBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this._entitiesListBox);
            this.groupBox1.Location = new System.Drawing.Point(5, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(542, 453);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.Text = "Entities to choose from";
            // 
            // _entitiesListBox
            // 
            this._entitiesListBox.CheckOnClick = true;
            this._entitiesListBox.DataSource = this._entitiesBindingSource;
            this._entitiesListBox.DisplayMember = "DisplayName";
            this._entitiesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._entitiesListBox.Location = new System.Drawing.Point(2, 20);
            this._entitiesListBox.MultiColumn = true;
            this._entitiesListBox.Name = "_entitiesListBox";
            this._entitiesListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._entitiesListBox.Size = new System.Drawing.Size(538, 431);
            this._entitiesListBox.TabIndex = 1;
            this._entitiesListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this._entitiesListBox_KeyDown);
            // 
            // _okButton
            // 
            this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._okButton.Enabled = false;
            this._okButton.Location = new System.Drawing.Point(209, 465);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(60, 23);
            this._okButton.TabIndex = 11;
            this._okButton.Text = "OK";
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(281, 465);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(60, 23);
            this._cancelButton.TabIndex = 10;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // EntitySelector
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(551, 495);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "EntitySelector";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select the entities to add";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._entitiesListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._entitiesBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private SimpleButton _cancelButton;
		private CheckedListBoxControl _entitiesListBox;
		private SimpleButton _okButton;
        #endregion
    }
}
