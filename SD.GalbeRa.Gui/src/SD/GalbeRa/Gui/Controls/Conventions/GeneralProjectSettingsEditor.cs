using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SD.GalbeRa.Gui.Controls.Conventions
{
	/// <summary>
	/// User control to show/edit general project settings for a project.
	/// </summary>
	public class GeneralProjectSettingsEditor : DevExpress.XtraEditors.XtraUserControl
	{
		private BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing.PropertyBag _properties;
		private string _filename;
		private System.ComponentModel.IContainer components;
		private BetterPropertyGrid _generalSettingsPropertyGrid;
		private DevExpress.XtraEditors.TextEdit _projectFilename;
		private DevExpress.XtraEditors.LabelControl label3;


		/// <summary>
		/// Initializes a new instance of the <see cref="GeneralProjectSettingsEditor"/> class used in Convention Assistant
		/// </summary>
		/// <param name="properties">The properties to show in the property grid</param>
		/// <param name="filename">The filename to show in the Filename box.</param>
		public GeneralProjectSettingsEditor(BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing.PropertyBag properties, string filename)
		{
			// Values are only stored here and pushed into the controls in OnLoad, once the
			// designer has created them.
			_filename = filename;
			_properties = properties;
			InitializeComponent();
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Load"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The grid edits the passed bag directly, so changes reach the caller without copying
			// back.
			_generalSettingsPropertyGrid.SelectedObject = _properties;
			// The box is disabled in the designer, so the filename is shown but cannot be changed.
			this._projectFilename.Text = _filename;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		private void InitializeComponent()
		{
			this._projectFilename = new DevExpress.XtraEditors.TextEdit();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this._generalSettingsPropertyGrid = new BetterPropertyGrid();
			((System.ComponentModel.ISupportInitialize)(this._projectFilename.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _projectFilename
			// 
			this._projectFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._projectFilename.Enabled = false;
			this._projectFilename.Location = new System.Drawing.Point(60, 4);
			this._projectFilename.Name = "_projectFilename";
			this._projectFilename.Size = new System.Drawing.Size(480, 20);
			this._projectFilename.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(9, 7);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(42, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Filename";
			// 
			// _generalSettingsPropertyGrid
			// 
			this._generalSettingsPropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._generalSettingsPropertyGrid.Location = new System.Drawing.Point(3, 30);
			this._generalSettingsPropertyGrid.Name = "_generalSettingsPropertyGrid";
			this._generalSettingsPropertyGrid.SelectedObject = null;
			this._generalSettingsPropertyGrid.SelectedObjects = new object[0];
			this._generalSettingsPropertyGrid.Size = new System.Drawing.Size(537, 483);
			this._generalSettingsPropertyGrid.TabIndex = 5;
			// 
			// GeneralProjectSettingsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._generalSettingsPropertyGrid);
			this.Controls.Add(this._projectFilename);
			this.Controls.Add(this.label3);
			this.Name = "GeneralProjectSettingsEditor";
			this.Size = new System.Drawing.Size(543, 516);
			((System.ComponentModel.ISupportInitialize)(this._projectFilename.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
