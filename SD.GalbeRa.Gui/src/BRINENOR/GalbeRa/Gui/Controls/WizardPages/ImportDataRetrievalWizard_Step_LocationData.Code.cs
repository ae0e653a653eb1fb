/*
 * Lets the user pick one of the importers loaded in the core state and edit the source location
 * settings of a data collector created by that importer. On load the lookup is filled and its
 * first entry selected, which runs the selection handler. That handler unhooks the previous
 * collector, asks the chosen importer for a new collector, shows the collector's property bag in
 * the grid and raises ImporterSelectedSuccessfully. Changes in the collector's data are re-raised
 * as DataCollectionChanged, and IsValid is true only once a collector exists and reports itself
 * ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.Core.GeneralDataStructures;
using System.ComponentModel;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.Configuration;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using SD.GalbeRa.GeneratorCore;

namespace SD.GalbeRa.Gui.Controls.WizardPages
{
	/// <summary>
	/// Step in the import data retrieval wizard
	/// </summary>
	public class ImportDataRetrievalWizard_Step_LocationData : DevExpress.XtraEditors.XtraUserControl
	{
		#region Class Member Declarations
		private IImporter _importerToUse;
		/// <summary>
		/// Replaced on every selection of a non-null importer; this control subscribes only to its
		/// DataCollectionChanged event.
		/// </summary>
		private DataCollectorBase _collectorToUse;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LabelControl _databaseDriverLabel;
		private DevExpress.XtraEditors.GroupControl _connectionInfoGroupBox;
		private DevExpress.XtraEditors.LookUpEdit _importerComboBox;
		private BetterPropertyGrid _mainPropertyGrid;
		#endregion

		#region Events
		/// <summary>Raised when an importer has been selected.</summary>
		public event EventHandler ImporterSelectedSuccessfully;
		/// <summary>Raised when the collected data of the current collector changes.</summary>
		public event EventHandler DataCollectionChanged;
		#endregion

		/// <summary>CTor</summary>
		public ImportDataRetrievalWizard_Step_LocationData()
		{
			// Required to support the Windows Form Designer
			InitializeComponent();
		}


		#region Overridden Event handlers
		/// <summary>Called when this control is loaded.</summary>
		/// <param name="e">Empty arguments.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// populate the importer selection combo with the loaded importers
			var availableImporters = CoreStateSingleton.GetInstance().LoadedImporterStore.GetAsListWithImportersReset();
			// Items are shown by their Description, as set up in InitializeComponent.
			this._importerComboBox.Properties.DataSource = availableImporters;
			// ensure the first importer is selected
			if ( availableImporters.Any() )
			{
				// Setting the index changes EditValue, which runs
				// _importerComboBox_EditValueChanged and creates the first collector; with an
				// empty list no collector is made and IsValid stays false.
				this._importerComboBox.ItemIndex = 0;
			}
		}
		#endregion


		#region Control Event Handlers
		private void _importerComboBox_EditValueChanged( object sender, EventArgs e )
		{
			if( this._collectorToUse != null)
			{
				// Unsubscribing first stops a replaced collector from raising
				// DataCollectionChanged through this control.
				this._collectorToUse.DataCollectionChanged -= this._collectorToUse_DataCollectionChanged; 
			}
			// fetch the importer to use from the selected value. 
			IImporter importerToUse = this._importerComboBox.EditValue as IImporter;
			if( importerToUse == null)
			{
				// Here the previous importer and collector stay stored, but the collector is no
				// longer subscribed.
				return; 
			}
			// store the importer and set up a 
			// collector using this importer. 
			this._importerToUse = importerToUse; 
			// A fresh collector per selection, so values entered for an earlier importer are not
			// carried over.
			this._collectorToUse = this._importerToUse.CreateSourceDataCollector();
			this._collectorToUse.DataCollectionChanged += new EventHandler( this._collectorToUse_DataCollectionChanged );
			// The grid edits the collector's property bag, not the collector object itself.
			this._mainPropertyGrid.SelectedObject = this._collectorToUse.CreatePropertyBagForProperties();
			// raise the event 
			this.ImporterSelectedSuccessfully.RaiseEvent( this ); 
		}


		private void _collectorToUse_DataCollectionChanged( object sender, EventArgs e )
		{
			// Re-raised with this control as sender, so listeners need not track collectors.
			this.DataCollectionChanged.RaiseEvent( this );
		}


		#endregion


		#region Class public properties
		/// <summary>Returns the importer selected by the user</summary>
		internal IImporter ImporterToUse
		{
			get { return this._importerToUse; }
		}


		/// <summary>
		/// Gets a value indicating whether the required properties to create a db connection are properly selected. 
		/// </summary>
		internal bool IsValid
		{
			// False before any importer is selected and until the collector reports IsReady.
			get
			{
				// valid if the collector is available and has data collected
				return ( ( this._collectorToUse != null ) && this._collectorToUse.IsReady );
			}
		}
		#endregion


		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose call, not from a finalizer.
			if( disposing && ( this.components != null ) )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		} 


		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this._databaseDriverLabel = new DevExpress.XtraEditors.LabelControl();
			this._connectionInfoGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._importerComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this._mainPropertyGrid = new BetterPropertyGrid();
			((System.ComponentModel.ISupportInitialize)(this._connectionInfoGroupBox)).BeginInit();
			this._connectionInfoGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._importerComboBox.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _databaseDriverLabel
			// 
			this._databaseDriverLabel.Location = new System.Drawing.Point(3, 7);
			this._databaseDriverLabel.Name = "_databaseDriverLabel";
			this._databaseDriverLabel.Size = new System.Drawing.Size(42, 13);
			this._databaseDriverLabel.TabIndex = 14;
			this._databaseDriverLabel.Text = "Importer";
			// 
			// _connectionInfoGroupBox
			// 
			this._connectionInfoGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._connectionInfoGroupBox.Controls.Add(this._mainPropertyGrid);
			this._connectionInfoGroupBox.Location = new System.Drawing.Point(3, 30);
			this._connectionInfoGroupBox.Name = "_connectionInfoGroupBox";
			this._connectionInfoGroupBox.Size = new System.Drawing.Size(623, 416);
			this._connectionInfoGroupBox.TabIndex = 13;
			this._connectionInfoGroupBox.Text = "Source location information";
			// 
			// _importerComboBox
			// 
			this._importerComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._importerComboBox.Location = new System.Drawing.Point(59, 4);
			this._importerComboBox.Name = "_importerComboBox";
			this._importerComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._importerComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
				new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Description")});
			this._importerComboBox.Properties.DisplayMember = "Description";
			this._importerComboBox.Properties.NullText = "";
			this._importerComboBox.Properties.ShowHeader = false;
			this._importerComboBox.Size = new System.Drawing.Size(567, 20);
			this._importerComboBox.TabIndex = 15;
			this._importerComboBox.EditValueChanged += new System.EventHandler(this._importerComboBox_EditValueChanged);
			// 
			// _mainPropertyGrid
			// 
			this._mainPropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._mainPropertyGrid.Location = new System.Drawing.Point(6, 24);
			this._mainPropertyGrid.Name = "_mainPropertyGrid";
			this._mainPropertyGrid.SelectedObject = null;
			this._mainPropertyGrid.SelectedObjects = new object[0];
			this._mainPropertyGrid.Size = new System.Drawing.Size(612, 387);
			this._mainPropertyGrid.TabIndex = 0;
			// 
			// ImportDataRetrievalWizard_Step_LocationData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._importerComboBox);
			this.Controls.Add(this._databaseDriverLabel);
			this.Controls.Add(this._connectionInfoGroupBox);
			this.Name = "ImportDataRetrievalWizard_Step_LocationData";
			this.Size = new System.Drawing.Size(629, 449);
			((System.ComponentModel.ISupportInitialize)(this._connectionInfoGroupBox)).EndInit();
			this._connectionInfoGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._importerComboBox.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
