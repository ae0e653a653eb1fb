using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Controls.WizardPages;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Wizard which retrieves relational model data from a database: the user picks the type of database, sets the connection elements,
	/// specifies the catalog, schema and names of the elements to retrieve and the stored procedures whose resultsets have to be
	/// retrieved, after which the driver populates the catalog with the meta-data of these elements.
	/// </summary>
	internal class MetaDataRetrievalWizard : XtraForm
	{
		#region Class Member Declarations
		private XtraTabControl _pagesTabControl;
		private XtraTabPage _databasePage;
		private XtraTabPage _elementsPage;
		private XtraTabPage _storedProceduresPage;
		private LabelControl _databaseTypeLabel;
		private DatabaseTypeSelector _databaseTypeSelector;
		private SimpleButton _connectionButton;
		private LabelControl _catalogLabel;
		private TextEdit _catalogTextBox;
		private LabelControl _schemaLabel;
		private TextEdit _schemaTextBox;
		private Dictionary<Func<DBSchemaElementNameContainer, List<DBElementName>>, MemoEdit> _elementNameEditors;
		private MetaDataRetrievalWizard_Step_StoredProcResultsetSelection _storedProcResultsetSelection;
		private SimpleButton _retrieveButton;
		private SimpleButton _cancelButton;
		private DBDriverBase _driver;
		private Dictionary<string, List<DBSchemaElementNameContainer>> _elementsToRetrieve;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal MetaDataRetrievalWizard()
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			this.PopulatedCatalogs = new List<DBCatalog>();
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.MetaDataRetrievalWizard);
		}


		/// <summary>
		/// Fills the list of database types.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			_databaseTypeSelector.FillItems();
		}


		/// <summary>
		/// Stores the size of the dialog.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(SizePersistableUIDialogType.MetaDataRetrievalWizard, this.Size);
		}


		/// <summary>
		/// Gets the driver instance of the database type selected, or null if none is selected.
		/// </summary>
		private DBDriverBase GetSelectedDriver()
		{
			string driverID = _databaseTypeSelector.GetDriverIDOfSelectedTargetDatabase();
			if(string.IsNullOrEmpty(driverID))
			{
				return null;
			}
			if((_driver == null) || (_driver.DBDriverID != driverID))
			{
				_driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
			}
			return _driver;
		}


		/// <summary>
		/// Creates the names of the elements to retrieve from the input: one catalog with one schema, one element name per line.
		/// </summary>
		private Dictionary<string, List<DBSchemaElementNameContainer>> CreateElementsToRetrieve()
		{
			var schemaElements = new DBSchemaElementNameContainer(_schemaTextBox.Text.Trim());
			foreach(var namesAndEditor in _elementNameEditors)
			{
				namesAndEditor.Key(schemaElements).AddRange(namesAndEditor.Value.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).Distinct()
																		 .Select(l => new DBElementName(l)));
			}
			return new Dictionary<string, List<DBSchemaElementNameContainer>>
					{
						{ _catalogTextBox.Text.Trim(), new List<DBSchemaElementNameContainer> { schemaElements } }
					};
		}


		private void _connectionButton_Click(object sender, EventArgs e)
		{
			var driver = GetSelectedDriver();
			if(driver == null)
			{
				GeneralGuiUtils.ShowMessage(this, "Please select the type of the database first.", "No database type selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			using(var connectionEditor = new ConnectionElementsEditor())
			{
				connectionEditor.BindData(driver);
				connectionEditor.ShowDialog(this);
			}
		}


		private void _pagesTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(_pagesTabControl.SelectedTab != _storedProceduresPage)
			{
				return;
			}
			// the stored procedures to retrieve the resultsets of are picked from the names specified.
			_elementsToRetrieve = CreateElementsToRetrieve();
			_storedProcResultsetSelection.SetDriverToUse(GetSelectedDriver());
			_storedProcResultsetSelection.SetElementsToRetrieve(_elementsToRetrieve, null);
		}


		private void _retrieveButton_Click(object sender, EventArgs e)
		{
			var driver = GetSelectedDriver();
			if(driver == null)
			{
				GeneralGuiUtils.ShowMessage(this, "Please select the type of the database.", "No database type selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if(_elementsToRetrieve == null)
			{
				_elementsToRetrieve = CreateElementsToRetrieve();
			}
			else
			{
				_storedProcResultsetSelection.SetPostProcessingFlagBasedOnCheckState();
			}
			var progressViewer = new ProgressViewerStarter();
			try
			{
				this.Cursor = Cursors.WaitCursor;
				progressViewer.Show(this);
				this.PopulatedCatalogs = driver.PopulateCatalogs(progressViewer.GetAllCallBacks(), _elementsToRetrieve);
				this.DriverUsed = driver;
			}
			catch(Exception ex)
			{
				progressViewer.Close();
				SimpleExceptionViewer.Show(this, ex, "Retrieving the relational model data failed", false);
				return;
			}
			finally
			{
				progressViewer.Close();
				this.Cursor = Cursors.Default;
			}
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
			_pagesTabControl = new XtraTabControl();
			_databasePage = new XtraTabPage();
			_elementsPage = new XtraTabPage();
			_storedProceduresPage = new XtraTabPage();
			_databaseTypeLabel = new LabelControl();
			_databaseTypeSelector = new DatabaseTypeSelector();
			_connectionButton = new SimpleButton();
			_catalogLabel = new LabelControl();
			_catalogTextBox = new TextEdit();
			_schemaLabel = new LabelControl();
			_schemaTextBox = new TextEdit();
			_storedProcResultsetSelection = new MetaDataRetrievalWizard_Step_StoredProcResultsetSelection();
			_retrieveButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _databasePage
			// 
			_databaseTypeLabel.Location = new System.Drawing.Point(12, 15);
			_databaseTypeLabel.Size = new System.Drawing.Size(100, 16);
			_databaseTypeLabel.Text = "Database type";
			_databaseTypeSelector.Location = new System.Drawing.Point(118, 12);
			_databaseTypeSelector.Name = "_databaseTypeSelector";
			_databaseTypeSelector.Size = new System.Drawing.Size(400, 20);
			_connectionButton.Location = new System.Drawing.Point(118, 44);
			_connectionButton.Name = "_connectionButton";
			_connectionButton.Size = new System.Drawing.Size(160, 23);
			_connectionButton.Text = "Connection settings...";
			_connectionButton.Click += new EventHandler(_connectionButton_Click);
			_databasePage.Name = "_databasePage";
			_databasePage.Text = "Database";
			_databasePage.Controls.Add(_databaseTypeLabel);
			_databasePage.Controls.Add(_databaseTypeSelector);
			_databasePage.Controls.Add(_connectionButton);
			// 
			// _elementsPage
			// 
			_catalogLabel.Location = new System.Drawing.Point(12, 15);
			_catalogLabel.Size = new System.Drawing.Size(100, 16);
			_catalogLabel.Text = "Catalog";
			_catalogTextBox.Location = new System.Drawing.Point(118, 12);
			_catalogTextBox.Name = "_catalogTextBox";
			_catalogTextBox.Size = new System.Drawing.Size(200, 20);
			_schemaLabel.Location = new System.Drawing.Point(12, 41);
			_schemaLabel.Size = new System.Drawing.Size(100, 16);
			_schemaLabel.Text = "Schema";
			_schemaTextBox.Location = new System.Drawing.Point(118, 38);
			_schemaTextBox.Name = "_schemaTextBox";
			_schemaTextBox.Size = new System.Drawing.Size(200, 20);
			_elementsPage.Name = "_elementsPage";
			_elementsPage.Text = "Elements to retrieve";
			_elementsPage.Controls.Add(_catalogLabel);
			_elementsPage.Controls.Add(_catalogTextBox);
			_elementsPage.Controls.Add(_schemaLabel);
			_elementsPage.Controls.Add(_schemaTextBox);
			_elementNameEditors = new Dictionary<Func<DBSchemaElementNameContainer, List<DBElementName>>, MemoEdit>();
			int left = 12;
			foreach(var nameListAndCaption in new[] {
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.TableNames, "Tables"),
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.ViewNames, "Views"),
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.StoredProcedureNames, "Stored procedures"),
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.TableValuedFunctionNames, "Table valued functions"),
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.SequenceNames, "Sequences")})
			{
				var label = new LabelControl() { Location = new System.Drawing.Point(left, 70), Size = new System.Drawing.Size(110, 16), Text = nameListAndCaption.Item2 };
				var editor = new MemoEdit() { Location = new System.Drawing.Point(left, 90), Size = new System.Drawing.Size(110, 270), 
											  Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left };
				_elementsPage.Controls.Add(label);
				_elementsPage.Controls.Add(editor);
				_elementNameEditors.Add(nameListAndCaption.Item1, editor);
				left += 116;
			}
			// 
			// _storedProceduresPage
			// 
			_storedProcResultsetSelection.Dock = DockStyle.Fill;
			_storedProcResultsetSelection.Name = "_storedProcResultsetSelection";
			_storedProceduresPage.Name = "_storedProceduresPage";
			_storedProceduresPage.Text = "Stored procedure resultsets";
			_storedProceduresPage.Controls.Add(_storedProcResultsetSelection);
			// 
			// _pagesTabControl
			// 
			_pagesTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_pagesTabControl.Location = new System.Drawing.Point(12, 12);
			_pagesTabControl.Name = "_pagesTabControl";
			_pagesTabControl.Size = new System.Drawing.Size(600, 400);
			_pagesTabControl.TabPages.Add(_databasePage);
			_pagesTabControl.TabPages.Add(_elementsPage);
			_pagesTabControl.TabPages.Add(_storedProceduresPage);
			_pagesTabControl.SelectedIndexChanged += new EventHandler(_pagesTabControl_SelectedIndexChanged);
			// 
			// _retrieveButton
			// 
			_retrieveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_retrieveButton.Location = new System.Drawing.Point(456, 424);
			_retrieveButton.Name = "_retrieveButton";
			_retrieveButton.Size = new System.Drawing.Size(75, 23);
			_retrieveButton.Text = "Retrieve";
			_retrieveButton.Click += new EventHandler(_retrieveButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(537, 424);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// MetaDataRetrievalWizard
			// 
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(624, 459);
			this.Controls.Add(_pagesTabControl);
			this.Controls.Add(_retrieveButton);
			this.Controls.Add(_cancelButton);
			this.MinimizeBox = false;
			this.Name = "MetaDataRetrievalWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Retrieve relational model data from a database";
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the driver used to retrieve the relational model data, after a successful retrieval.
		/// </summary>
		internal DBDriverBase DriverUsed { get; private set; }

		/// <summary>
		/// Gets the catalogs populated with the relational model data retrieved.
		/// </summary>
		internal List<DBCatalog> PopulatedCatalogs { get; private set; }
		#endregion
	}
}
