using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Controls.WizardPages;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Wizard which retrieves relational model data from a database: the user picks the type of database, sets the connection elements,
	/// checks the elements to retrieve among the names of the elements the database holds, read through the driver, and the stored 
	/// procedures whose resultsets have to be retrieved, after which the driver populates the catalogs with the meta-data of these elements.
	/// If the project has relational model data of the database already, the elements in it come prechecked and the connection elements
	/// are the project's. For a sync with a database, the wizard only collects the elements to retrieve.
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
		private BetterTreeList _elementsTreeView;
		private MetaDataRetrievalWizard_Step_StoredProcResultsetSelection _storedProcResultsetSelection;
		private SimpleButton _retrieveButton;
		private SimpleButton _cancelButton;
		private DBDriverBase _driver;
		private DatabaseDriverConfiguration _driverConfiguration;
		private Dictionary<string, List<DBSchemaElementNameContainer>> _existingElementNames;
		private bool _elementNamesRead, _storedProcedurePageFilled;
		private readonly string _driverIDOfDatabaseToSync;
		private readonly Dictionary<string, List<DBSchemaElementNameContainer>> _elementNamesInProjectToSync;
		private static readonly Tuple<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>[] _elementTypes = {
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.TableNames, "Tables"),
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.ViewNames, "Views"),
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.StoredProcedureNames, "Stored procedures"),
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.TableValuedFunctionNames, "Table valued functions"),
							Tuple.Create<Func<DBSchemaElementNameContainer, List<DBElementName>>, string>(c => c.SequenceNames, "Sequences")};
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal MetaDataRetrievalWizard() : this(string.Empty, null)
		{
		}


		/// <summary>
		/// CTor for a sync with the database of the driver specified: the wizard collects the elements to retrieve (ElementsToRetrieve), which
		/// the sync retrieves.
		/// </summary>
		/// <param name="driverIDOfDatabaseToSync">The driver ID of the database to sync with. Empty to retrieve the relational model data in the 
		/// wizard.</param>
		/// <param name="elementNamesInProject">The names of the elements of the database in the project, to precheck.</param>
		internal MetaDataRetrievalWizard(string driverIDOfDatabaseToSync, Dictionary<string, List<DBSchemaElementNameContainer>> elementNamesInProject)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			this.PopulatedCatalogs = new List<DBCatalog>();
			_driverIDOfDatabaseToSync = driverIDOfDatabaseToSync;
			_elementNamesInProjectToSync = elementNamesInProject;
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.MetaDataRetrievalWizard);
		}


		/// <summary>
		/// Fills the list of database types. For a sync, the database to sync with is selected and stays so.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if(string.IsNullOrEmpty(_driverIDOfDatabaseToSync))
			{
				// the first database type is selected, which selects its driver (SelectedIndexChanged).
				_databaseTypeSelector.FillItems();
			}
			else
			{
				SelectDriver();
				_databaseTypeSelector.Visible = false;
				_databaseTypeLabel.Size = new System.Drawing.Size(500, 16);
				_databaseTypeLabel.Text = "Database type: " + (_driverConfiguration == null ? _driverIDOfDatabaseToSync : _driverConfiguration.Name);
				_retrieveButton.Text = "OK";
			}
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
		/// Makes the driver of the database type selected the driver to use, if any is selected. If the project has relational model data of
		/// the database, its connection elements become the driver's and the names of its elements are the ones to precheck (with the 
		/// catalog names in lower case if the database's names aren't case sensitive, as the stored procedure page expects them).
		/// </summary>
		private void SelectDriver()
		{
			string driverID = string.IsNullOrEmpty(_driverIDOfDatabaseToSync) ? _databaseTypeSelector.GetDriverIDOfSelectedTargetDatabase() : _driverIDOfDatabaseToSync;
			_driver = string.IsNullOrEmpty(driverID) ? null : CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
			_driverConfiguration = string.IsNullOrEmpty(driverID) ? null : CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
			_elementNamesRead = false;
			_storedProcedurePageFilled = false;
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			_existingElementNames = null;
			if((_driver == null) || (project == null) || !project.GetAllDriverIDsOfDatabasesWithMetaDataInProject().Contains(driverID))
			{
				return;
			}
			_driver.SetConnectionElements(project.GetConnectionElements(driverID));
			// the names of all catalogs, also the ones synced from the model, which GetAllElementNamesFromMetaData leaves out, as a sync doesn't
			// retrieve them: the data retrieved replaces what the project has of the catalogs retrieved.
			_existingElementNames = (_elementNamesInProjectToSync ?? project.GetAllPopulatedCatalogsFromMetaData(driverID).ToDictionary(c => c.CatalogName, c => c.GetAllElementNames()))
										.ToDictionary(kvp => _driverConfiguration.CaseSensitiveElementNames ? kvp.Key : kvp.Key.ToLower(System.Globalization.CultureInfo.CurrentCulture), kvp => kvp.Value);
		}


		/// <summary>
		/// Reads the names of the elements the database holds through the driver, if they haven't been read with the current connection 
		/// elements, and shows them in the tree: catalogs, schemas, per type of element the names, to check. The names of the elements in the
		/// project are prechecked.
		/// </summary>
		private void ShowElementNames()
		{
			if((_driver == null) || _elementNamesRead)
			{
				return;
			}
			Dictionary<string, List<DBSchemaElementNameContainer>> elementNames;
			try
			{
				this.Cursor = Cursors.WaitCursor;
				elementNames = _driver.RetrieveAllElementNames();
			}
			catch(Exception ex)
			{
				SimpleExceptionViewer.Show(this, ex, "Reading the names of the elements in the database failed", false);
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
			var nameComparer = ((_driverConfiguration == null) || _driverConfiguration.CaseSensitiveElementNames) ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
			var existingNames = new HashSet<string>(from c in _existingElementNames ?? new Dictionary<string, List<DBSchemaElementNameContainer>>()
													from s in c.Value
													from t in _elementTypes
													from n in t.Item1(s)
													select string.Join("/", c.Key, s.SchemaName, t.Item2, n.Name), nameComparer);
			_elementsTreeView.BeginUnboundLoad();
			_elementsTreeView.Nodes.Clear();
			var rootNode = _elementsTreeView.CreateAndAddNewTreeListNode(null, _driver.GetTargetDescription(), null, -1);
			foreach(var catalogElements in elementNames.OrderBy(kvp => kvp.Key, ApplicationUtils.GetNameOrderingComparer()))
			{
				var catalogNode = _elementsTreeView.CreateAndAddNewTreeListNode(rootNode, catalogElements.Key, catalogElements.Key, -1);
				catalogNode.Expanded = true;
				foreach(var schemaElements in catalogElements.Value.OrderBy(c => c.SchemaName, ApplicationUtils.GetNameOrderingComparer()))
				{
					var schemaNode = _elementsTreeView.CreateAndAddNewTreeListNode(catalogNode, schemaElements.SchemaName, schemaElements, -1);
					foreach(var elementType in _elementTypes.Where(t => t.Item1(schemaElements).Count > 0))
					{
						var elementTypeNode = _elementsTreeView.CreateAndAddNewTreeListNode(schemaNode, elementType.Item2, elementType.Item1, -1);
						foreach(var name in elementType.Item1(schemaElements).OrderBy(n => n.Name, ApplicationUtils.GetNameOrderingComparer()))
						{
							var nameNode = _elementsTreeView.CreateAndAddNewTreeListNode(elementTypeNode, name.Name, name, -1);
							if(existingNames.Contains(string.Join("/", catalogElements.Key, schemaElements.SchemaName, elementType.Item2, name.Name)))
							{
								_elementsTreeView.SetNodeCheckState(nameNode, CheckState.Checked, false);
								_elementsTreeView.MakeNodeVisible(nameNode);
							}
						}
					}
				}
			}
			rootNode.Expanded = true;
			_elementsTreeView.EndUnboundLoad();
			_elementNamesRead = true;
		}


		/// <summary>
		/// Creates the names of the elements to retrieve from the names checked in the tree, per schema, per catalog. The names are the 
		/// instances read, so a flag set by the stored procedure page stays with them.
		/// </summary>
		private Dictionary<string, List<DBSchemaElementNameContainer>> CreateElementsToRetrieve()
		{
			var toReturn = new Dictionary<string, List<DBSchemaElementNameContainer>>();
			foreach(TreeListNode catalogNode in _elementsTreeView.Nodes.SelectMany(n => n.Nodes))
			{
				var schemasToRetrieve = new List<DBSchemaElementNameContainer>();
				foreach(TreeListNode schemaNode in catalogNode.Nodes)
				{
					var schemaElements = new DBSchemaElementNameContainer(((DBSchemaElementNameContainer)GetRepresentedObject(schemaNode)).SchemaName);
					foreach(TreeListNode elementTypeNode in schemaNode.Nodes)
					{
						((Func<DBSchemaElementNameContainer, List<DBElementName>>)GetRepresentedObject(elementTypeNode))(schemaElements)
										.AddRange(elementTypeNode.Nodes.Where(n => n.Checked).Select(n => (DBElementName)GetRepresentedObject(n)));
					}
					if(_elementTypes.Any(t => t.Item1(schemaElements).Count > 0))
					{
						schemasToRetrieve.Add(schemaElements);
					}
				}
				if(schemasToRetrieve.Count > 0)
				{
					toReturn.Add((string)GetRepresentedObject(catalogNode), schemasToRetrieve);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the object the node specified represents.
		/// </summary>
		private static object GetRepresentedObject(TreeListNode node)
		{
			return ((TagEntry<object>)node.Tag).RepresentedObject;
		}


		/// <summary>
		/// Fills the stored procedure page with the stored procedures of the elements to retrieve specified, the ones whose resultsets are 
		/// in the project prechecked.
		/// </summary>
		private void FillStoredProcedurePage(Dictionary<string, List<DBSchemaElementNameContainer>> elementsToRetrieve)
		{
			_storedProcResultsetSelection.SetDriverToUse(_driver);
			_storedProcResultsetSelection.SetElementsToRetrieve(elementsToRetrieve, _existingElementNames);
			_storedProcedurePageFilled = true;
		}


		private void _databaseTypeSelector_SelectedIndexChanged(object sender, EventArgs e)
		{
			SelectDriver();
		}


		private void _connectionButton_Click(object sender, EventArgs e)
		{
			if(_driver == null)
			{
				GeneralGuiUtils.ShowMessage(this, "Please select the type of the database first.", "No database type selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			using(var connectionEditor = new ConnectionElementsEditor())
			{
				connectionEditor.BindData(_driver);
				if(connectionEditor.ShowDialog(this) == DialogResult.OK)
				{
					// the names are read again, with the new connection elements.
					_elementNamesRead = false;
					_storedProcedurePageFilled = false;
				}
			}
		}


		private void _pagesTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(_pagesTabControl.SelectedTab == _elementsPage)
			{
				ShowElementNames();
			}
			if((_pagesTabControl.SelectedTab != _storedProceduresPage) || (_driver == null))
			{
				return;
			}
			// the stored procedures to retrieve the resultsets of are picked from the names checked.
			FillStoredProcedurePage(CreateElementsToRetrieve());
		}


		private void _retrieveButton_Click(object sender, EventArgs e)
		{
			var driver = _driver;
			if(driver == null)
			{
				GeneralGuiUtils.ShowMessage(this, "Please select the type of the database.", "No database type selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			var elementsToRetrieve = CreateElementsToRetrieve();
			if(elementsToRetrieve.Count <= 0)
			{
				GeneralGuiUtils.ShowMessage(this, "Please check the elements to retrieve.", "No elements checked", MessageBoxButtons.OK, MessageBoxIcon.Error);
				_pagesTabControl.SelectedTab = _elementsPage;
				return;
			}
			// the resultsets are retrieved of the stored procedures checked on the stored procedure page, also if the names were checked 
			// after it was visited; if it wasn't, of the ones whose resultsets are in the project.
			if(!_storedProcedurePageFilled)
			{
				FillStoredProcedurePage(elementsToRetrieve);
			}
			foreach(var storedProcedureName in elementsToRetrieve.Values.SelectMany(c => c).SelectMany(c => c.StoredProcedureNames))
			{
				storedProcedureName.PerformPostProcessing = false;
			}
			_storedProcResultsetSelection.SetPostProcessingFlagBasedOnCheckState();
			this.ElementsToRetrieve = elementsToRetrieve;
			this.DriverUsed = driver;
			if(!string.IsNullOrEmpty(_driverIDOfDatabaseToSync))
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
				return;
			}
			var progressViewer = new ProgressViewerStarter();
			try
			{
				this.Cursor = Cursors.WaitCursor;
				progressViewer.Show(this);
				this.PopulatedCatalogs = driver.PopulateCatalogs(progressViewer.GetAllCallBacks(), elementsToRetrieve);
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
			_elementsTreeView = new BetterTreeList();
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
			_databaseTypeSelector.SelectedIndexChanged += new EventHandler(_databaseTypeSelector_SelectedIndexChanged);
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
			_elementsTreeView.Dock = DockStyle.Fill;
			_elementsTreeView.Name = "_elementsTreeView";
			_elementsTreeView.OptionsBehavior.AllowRecursiveNodeChecking = true;
			_elementsTreeView.OptionsBehavior.Editable = false;
			_elementsTreeView.OptionsView.ShowCheckBoxes = true;
			_elementsTreeView.OptionsView.ShowColumns = false;
			_elementsPage.Name = "_elementsPage";
			_elementsPage.Text = "Elements to retrieve";
			_elementsPage.Controls.Add(_elementsTreeView);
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
		/// Gets the driver used to retrieve the relational model data, after a successful retrieval or selection.
		/// </summary>
		internal DBDriverBase DriverUsed { get; private set; }

		/// <summary>
		/// Gets the names of the elements to retrieve, per schema, per catalog, which the user checked.
		/// </summary>
		internal Dictionary<string, List<DBSchemaElementNameContainer>> ElementsToRetrieve { get; private set; }

		/// <summary>
		/// Gets the catalogs populated with the relational model data retrieved.
		/// </summary>
		internal List<DBCatalog> PopulatedCatalogs { get; private set; }
		#endregion
	}
}
