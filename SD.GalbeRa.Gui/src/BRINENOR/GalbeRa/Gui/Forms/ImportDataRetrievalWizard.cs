using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.DerivedModel.Validation;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.Core;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls.WizardPages;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using System.Windows.Forms;

namespace SD.GalbeRa.Gui.Forms
{
    /// <summary>
    /// Import data retrieval wizard to guide the user through the process of selecting an importer and specification of all data required for the import process to start.
    /// </summary>
    public class ImportDataRetrievalWizard : DevExpress.XtraEditors.XtraForm
    {
		#region Class Member Declarations
		/// <summary>
		/// Starts true and is set true again whenever the importer or its source data changes. It
		/// is cleared only after a successful load, so moving forward again without changes does
		/// not query the importer a second time.
		/// </summary>
		private bool _refreshFirstLevelData;
		private IImporter _importerToUse;
		private List<RawImportableElementDefinition> _firstLevelData;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraWizard.WizardControl _mainWizardControl;
		private DevExpress.XtraWizard.CompletionWizardPage _step_Done;
		private DevExpress.XtraWizard.WizardPage _step_LocationData;
		private SD.GalbeRa.Gui.Controls.WizardPages.ImportDataRetrievalWizard_Step_LocationData _step_SourceLocationControl;
		private DevExpress.XtraWizard.WizardPage _step_FirstLevelData;
		private SD.GalbeRa.Gui.Controls.WizardPages.ImportDataRetrievalWizard_Step_FirstLevelData _step_FirstLevelDataControl;
		#endregion

		#region Class Constructors, destructors
		/// <summary>
		/// CTor
		/// </summary>
		public ImportDataRetrievalWizard()
		{
			InitializeComponent();
			_refreshFirstLevelData = true;
			this.Icon = Resources.AppIcon_v5;
			// The dialog opens at the size saved for this dialog type. OnClosed stores the size
			// again.
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.ImportDataRetrievalWizard);
		}


		/// <summary>
		/// Called when [closed].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(SizePersistableUIDialogType.ImportDataRetrievalWizard, this.Size);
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
		#endregion

		#region Class Property Defintions

		/// <summary>
		/// Gets the importer to use.
		/// </summary>
		/// <value>The importer to use.</value>
		internal IImporter ImporterToUse
		{
			get { return _importerToUse; }
		}


		/// <summary>
		/// Gets the elements to import.
		/// </summary>
		/// <value>The elements to import.</value>
		internal List<RawImportableElementDefinition> ElementsToImport
		{
			get { return _step_FirstLevelDataControl.ElementsToImport; }
		}

		
		/// <summary>
		/// Gets a value indicating whether to import super types automatically.
		/// </summary>
		/// <value><c>true</c> if import super types automatically; otherwise, <c>false</c>.</value>
		public bool ImportSuperTypesAutomatically
		{
			get { return _step_FirstLevelDataControl.ImportSuperTypesAutomatically; }
		}

		
		/// <summary>
		/// Gets a value indicating whether to import mappings and relational model data.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if import mappings and relational model data; otherwise, <c>false</c>.
		/// </value>
		public bool ImportMappingsAndRelationalModelData
		{
			get { return _step_FirstLevelDataControl.ImportMappingsAndRelationalModelData; }
		}
		#endregion

		#region Class Methods

		/// <summary>
		/// Resets all loaded importers.
		/// </summary>
		private void ResetImporters()
		{
			// This runs on both Finish and Cancel. Every loaded importer is reset except the one
			// in ImporterToUse, which keeps its state.
			foreach(IImporter importer in CoreStateSingleton.GetInstance().LoadedImporterStore)
			{
				// make sure the importer to use isn't reset, when it's doing something. 
				if(!object.ReferenceEquals(_importerToUse, importer))
				{
					importer.Reset();
				}
			}
		}


		/// <summary>
		/// Handles the SelectedPageChanging event of the _mainWizardControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraWizard.WizardPageChangingEventArgs"/> instance containing the event data.</param>
		private void _mainWizardControl_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
		{
			// The switch is on the Name of the page being left, so these strings must match the
			// Name values set in InitializeComponent. Otherwise no step logic runs.
			switch(e.PrevPage.Name)
			{
				case "_step_LocationData":
					// let the importer to use ready
					_importerToUse = _step_SourceLocationControl.ImporterToUse;
					// The importer is passed to the next page on every move, even when the loaded
					// data is reused.
					_step_FirstLevelDataControl.SetImporterToUse(_importerToUse);
					if(_refreshFirstLevelData)
					{
						// make the importer set the data needed.
						if(RefreshFirstLevelData())
						{
							_step_FirstLevelDataControl.SetFirstLevelInfo(_firstLevelData);
							// The flag is cleared only on success. On failure the page change is
							// cancelled, the user stays on the location page, and the next attempt
							// reloads.
							_refreshFirstLevelData = false;
						}
						else
						{
							e.Cancel = true;
						}
					}
					break;
				case "_step_FirstLevelData":
					// set the import flags which entities should be imported.
					e.Cancel = !_step_FirstLevelDataControl.SetImportFlags();
					break;
			}
		}


		/// <summary>
		/// Refreshes the first level data.
		/// </summary>
		/// <returns>true if succeeded, false otherwise</returns>
		private bool RefreshFirstLevelData()
		{
			// With no importer selected this returns false, which cancels the page change.
			if(_importerToUse==null)
			{
				return false;
			}
			ProgressViewerStarter progressViewer = new ProgressViewerStarter();
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				
				// show progress viewer before executing the GetFirstLevelInfo, as that can take some time.
				progressViewer.Show(this);
				// The callbacks are attached before the long GetFirstLevelInfo call, so the
				// importer can report progress to the viewer during it.
				_importerToUse.SetCallBacks(progressViewer.GetAllCallBacks());
				// The form is disabled while the importer runs. It is re-enabled on both the
				// success and the exception path.
				this.Enabled = false;
				// ask the importer for the first level info
				_firstLevelData = _importerToUse.GetFirstLevelInfo();
				this.Enabled = true;
				this.Focus();

				// set validators for entity model element definitions which need it
				IValidator<string> entityNameValidator = new GroupNameValidator(null, GuiStateSingleton.GetInstance().CurrentProject);
				foreach(RawImportableEntityModelElementDefinition rawEntity in _firstLevelData.OfType<RawImportableEntityModelElementDefinition>())
				{
					rawEntity.SetGroupNameValidator(entityNameValidator);
				}

				// set validators for derived model element definitions which need it
				IValidator<string> derivedModelNameValidator = new DerivedModelNameValidator(GuiStateSingleton.GetInstance().CurrentProject, null);
				foreach(RawImportableDerivedModelElementDefinition rawDerivedModel in _firstLevelData.OfType<RawImportableDerivedModelElementDefinition>())
				{
					rawDerivedModel.SetDerivedModelNameValidator(derivedModelNameValidator);
				}
				progressViewer.Close();
				this.Cursor = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch(Exception ex)
			{
				// This restores the same UI state as the success path: enabled, focused, progress
				// viewer closed, default cursor. It does so before the error dialog is shown.
				this.Enabled = true;
				this.Focus();
				progressViewer.Close();
				this.Cursor = System.Windows.Forms.Cursors.Default;
				using(SimpleExceptionViewer eViewer = new SimpleExceptionViewer(ex, "Import failed"))
				{
					eViewer.ShowDialog(this);
				}
				return false;
			}
		}


		/// <summary>
		/// Handles the ImporterSelectedSuccessfully event of the _step_SourceLocationControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _step_SourceLocationControl_ImporterSelectedSuccessfully(object sender, System.EventArgs e)
		{
			// A newly selected importer makes previously loaded first-level data stale. Its source locator can already hold valid data
			// (an importer keeps its locator between imports), so Next follows the locator shown.
			_refreshFirstLevelData = true;
			_step_LocationData.AllowNext = _step_SourceLocationControl.IsValid;
		}


		/// <summary>
		/// Handles the FinishClick event of the _mainWizardControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		private void _mainWizardControl_FinishClick(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ResetImporters();
		}


		/// <summary>
		/// Handles the CancelClick event of the _mainWizardControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		private void _mainWizardControl_CancelClick(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ResetImporters();
		}


		/// <summary>
		/// Handles the DataCollectionChanged event of the _step_SourceLocationControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _step_SourceLocationControl_DataCollectionChanged(object sender, System.EventArgs e)
		{
			// Next is allowed only while the source location data is valid. Any change forces a
			// reload on the next move forward.
			_step_LocationData.AllowNext = _step_SourceLocationControl.IsValid;
			_refreshFirstLevelData = true;
		}
		#endregion

		private void InitializeComponent()
		{
			_mainWizardControl = new DevExpress.XtraWizard.WizardControl();
			_step_Done = new DevExpress.XtraWizard.CompletionWizardPage();
			_step_LocationData = new DevExpress.XtraWizard.WizardPage();
			_step_SourceLocationControl = new SD.GalbeRa.Gui.Controls.WizardPages.ImportDataRetrievalWizard_Step_LocationData();
			_step_FirstLevelData = new DevExpress.XtraWizard.WizardPage();
			_step_FirstLevelDataControl = new SD.GalbeRa.Gui.Controls.WizardPages.ImportDataRetrievalWizard_Step_FirstLevelData();
			((System.ComponentModel.ISupportInitialize)(_mainWizardControl)).BeginInit();
			_mainWizardControl.SuspendLayout();
			_step_LocationData.SuspendLayout();
			_step_FirstLevelData.SuspendLayout();
			SuspendLayout();
			// 
			// _mainWizardControl
			// 
			_mainWizardControl.AnimationInterval = 100;
			_mainWizardControl.Controls.Add(_step_Done);
			_mainWizardControl.Controls.Add(_step_LocationData);
			_mainWizardControl.Controls.Add(_step_FirstLevelData);
			_mainWizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_mainWizardControl.ImageLayout = System.Windows.Forms.ImageLayout.None;
			_mainWizardControl.ImageWidth = 1;
			_mainWizardControl.Location = new System.Drawing.Point(0, 0);
			_mainWizardControl.Name = "_mainWizardControl";
			_mainWizardControl.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            _step_LocationData,
            _step_FirstLevelData,
            _step_Done});
			_mainWizardControl.Size = new System.Drawing.Size(658, 581);
			_mainWizardControl.Text = "";
			_mainWizardControl.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(_mainWizardControl_SelectedPageChanging);
			_mainWizardControl.CancelClick += new System.ComponentModel.CancelEventHandler(_mainWizardControl_CancelClick);
			_mainWizardControl.FinishClick += new System.ComponentModel.CancelEventHandler(_mainWizardControl_FinishClick);
			// 
			// _step_Done
			// 
			_step_Done.FinishText = "All information required has been specified and the import process can now start" +
				".";
			_step_Done.Name = "_step_Done";
			_step_Done.ProceedText = "To close this wizard and start the import process, click Finish";
			_step_Done.Size = new System.Drawing.Size(625, 448);
			_step_Done.Text = "Specification steps completed successfully";
			// 
			// _step_LocationData
			// 
			_step_LocationData.AllowNext = false;
			_step_LocationData.Controls.Add(_step_SourceLocationControl);
			_step_LocationData.DescriptionText = "Select the importer to use and the detailed information from where the importer " +
				"should obtain the data to import";
			_step_LocationData.Name = "_step_LocationData";
			_step_LocationData.Size = new System.Drawing.Size(626, 436);
			_step_LocationData.Text = "Specify source location information";
			// 
			// _step_SourceLocationControl
			// 
			_step_SourceLocationControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_step_SourceLocationControl.Location = new System.Drawing.Point(0, 0);
			_step_SourceLocationControl.Name = "_step_SourceLocationControl";
			_step_SourceLocationControl.Size = new System.Drawing.Size(626, 436);
			_step_SourceLocationControl.TabIndex = 0;
			_step_SourceLocationControl.ImporterSelectedSuccessfully += new System.EventHandler(_step_SourceLocationControl_ImporterSelectedSuccessfully);
			_step_SourceLocationControl.DataCollectionChanged += new System.EventHandler(_step_SourceLocationControl_DataCollectionChanged);
			// 
			// _step_FirstLevelData
			// 
			_step_FirstLevelData.Controls.Add(_step_FirstLevelDataControl);
			_step_FirstLevelData.DescriptionText = "Check the checkboxes of all elements you want to import into the project. Any ele" +
				"ment they\'re depending on are automatically imported as well as relationships. ";
			_step_FirstLevelData.Name = "_step_FirstLevelData";
			_step_FirstLevelData.Size = new System.Drawing.Size(626, 436);
			_step_FirstLevelData.Text = "Select elements to import";
			// 
			// _step_FirstLevelDataControl
			// 
			_step_FirstLevelDataControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_step_FirstLevelDataControl.Location = new System.Drawing.Point(0, 0);
			_step_FirstLevelDataControl.Name = "_step_FirstLevelDataControl";
			_step_FirstLevelDataControl.Size = new System.Drawing.Size(626, 436);
			_step_FirstLevelDataControl.TabIndex = 0;
			// 
			// ImportDataRetrievalWizard
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(658, 581);
			Controls.Add(_mainWizardControl);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			Name = "ImportDataRetrievalWizard";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Import Data Retrieval Wizard";
			((System.ComponentModel.ISupportInitialize)(_mainWizardControl)).EndInit();
			_mainWizardControl.ResumeLayout(false);
			_step_LocationData.ResumeLayout(false);
			_step_FirstLevelData.ResumeLayout(false);
			ResumeLayout(false);

		}
	}
}
