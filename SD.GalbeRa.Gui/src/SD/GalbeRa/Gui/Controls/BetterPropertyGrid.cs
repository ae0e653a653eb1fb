/*
 * Combines a DevExpress property grid, a description pane and a splitter into one user control,
 * and passes the grid's selected objects and row lookup through to callers. InitializeComponent
 * builds the children and registers the color and check editors as default editors for Color and
 * bool properties, so automatically generated rows use them. The description pane is bound to the
 * grid so it follows the grid's rows.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// UserControl which contains a PropertyGrid, a descriptionpane and a splitter.
	/// </summary>
	public class BetterPropertyGrid : DevExpress.XtraEditors.XtraUserControl
	{
		#region Class Member Declarations
		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.Container components = null;
		private DevExpress.XtraVerticalGrid.PropertyDescriptionControl _descriptionPane;
		private DevExpress.XtraVerticalGrid.PropertyGridControl _propertyGrid;
		/// <summary>
		/// Used for every Color property, through the grid's default editor list.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit _colorPicker;
		/// <summary>
		/// Used for every bool property; its caption is empty so only the box shows.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _checkEdit;
		private DevExpress.XtraEditors.SplitterControl splitterControl1;
		#endregion


		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		public BetterPropertyGrid()
		{
			// This call is required by the Windows.Forms Designer.
			this.InitializeComponent();
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the row by field name.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns></returns>
		public DevExpress.XtraVerticalGrid.Rows.EditorRow GetRowByFieldName(string propertyName)
		{
			// The as cast yields null when the matching row is not an EditorRow, so callers must
			// check for null.
			return this._propertyGrid.GetRowByFieldName(propertyName) as DevExpress.XtraVerticalGrid.Rows.EditorRow;
		}


		/// <summary>
		/// Gets or sets the selected object.
		/// </summary>
		/// <value>The selected object.</value>
		public object SelectedObject
		{
			// No local copy is kept; the grid alone holds the selection.
			get { return this._propertyGrid.SelectedObject; }
			set { this._propertyGrid.SelectedObject = value; }
		}


		/// <summary>
		/// Gets or sets the selected objects.
		/// </summary>
		/// <value>The selected objects.</value>
		public object[] SelectedObjects
		{
			get { return this._propertyGrid.SelectedObjects; }
			set { this._propertyGrid.SelectedObjects = value; }
		}
		#endregion
		

		#region Misc private members

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && this.components != null ) 
			{
				this.components.Dispose();
			}

			// The base call also disposes the child controls added in InitializeComponent.
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._descriptionPane = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
			this._propertyGrid = new DevExpress.XtraVerticalGrid.PropertyGridControl();
			this._colorPicker = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
			this._checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
			((System.ComponentModel.ISupportInitialize)(this._propertyGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._colorPicker)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._checkEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// _descriptionPane
			// 
			this._descriptionPane.Appearance.Caption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._descriptionPane.Appearance.Caption.Options.UseFont = true;
			this._descriptionPane.Appearance.Description.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._descriptionPane.Appearance.Description.Options.UseFont = true;
			this._descriptionPane.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._descriptionPane.Location = new System.Drawing.Point(0, 396);
			this._descriptionPane.Name = "_descriptionPane";
			this._descriptionPane.PropertyGrid = this._propertyGrid;
			this._descriptionPane.Size = new System.Drawing.Size(448, 82);
			this._descriptionPane.TabIndex = 0;
			this._descriptionPane.TabStop = false;
			// 
			// _propertyGrid
			// 
			this._propertyGrid.Appearance.Category.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._propertyGrid.Appearance.Category.Options.UseFont = true;
			this._propertyGrid.AutoGenerateRows = true;
			this._propertyGrid.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._propertyGrid.DefaultEditors.AddRange(new DevExpress.XtraVerticalGrid.Rows.DefaultEditor[] {
																												new DevExpress.XtraVerticalGrid.Rows.DefaultEditor(typeof(System.Drawing.Color), this._colorPicker),
																												new DevExpress.XtraVerticalGrid.Rows.DefaultEditor(typeof(bool), this._checkEdit)});
			this._propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._propertyGrid.Location = new System.Drawing.Point(0, 0);
			this._propertyGrid.Name = "_propertyGrid";
			this._propertyGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												  this._colorPicker,
																												  this._checkEdit});
			this._propertyGrid.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.ShowAlways;
			this._propertyGrid.Size = new System.Drawing.Size(448, 391);
			this._propertyGrid.TabIndex = 2;
			// 
			// _colorPicker
			// 
			this._colorPicker.AutoHeight = false;
			this._colorPicker.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																									  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)});
			this._colorPicker.Name = "_colorPicker";
			this._colorPicker.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			// 
			// _checkEdit
			// 
			this._checkEdit.AutoHeight = false;
			this._checkEdit.Caption = "";
			this._checkEdit.Name = "_checkEdit";
			// 
			// splitterControl1
			// 
			this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterControl1.Location = new System.Drawing.Point(0, 391);
			this.splitterControl1.Name = "splitterControl1";
			this.splitterControl1.Size = new System.Drawing.Size(448, 5);
			this.splitterControl1.TabIndex = 3;
			this.splitterControl1.TabStop = false;
			// 
			// BetterPropertyGrid
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._propertyGrid);
			this.Controls.Add(this.splitterControl1);
			this.Controls.Add(this._descriptionPane);
			this.Name = "BetterPropertyGrid";
			this.Size = new System.Drawing.Size(448, 478);
			((System.ComponentModel.ISupportInitialize)(this._propertyGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._colorPicker)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._checkEdit)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
