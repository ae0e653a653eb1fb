using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Controls.WizardPages
{
	/// <summary>
	/// Simple wizard page which lists all sprocs defined in the database catalog to determine their resultset.
	/// </summary>
	public class MetaDataRetrievalWizard_Step_StoredProcResultsetSelection : UserControl
	{
		/// <summary>
		/// These values are used as image indices into _treeIcons.
		/// </summary>
		enum IconIndex
		{
			Catalogs = 0,
			Catalog,
			Schemas,
			Schema,
			StoredProcs,
			StoredProc,
			SchemasOpen,
			StoredProcsOpen,
		}


		enum NodeType
		{
			CatalogsRoot = 0,
			Catalog,
			SchemasRoot,
			Schema,
			StoredProcsRoot,
			StoredProc
		}


		private Dictionary<string, List<DBSchemaElementNameContainer>> _elementsToRetrieve, _existingElementNames;
		private DBDriverBase _driverToUse;
		private DatabaseDriverConfiguration _driverConfiguration;
		private List<IconStatePair> _iconStatePairs;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private NotePanel label1;
		private DevExpress.XtraEditors.SimpleButton _defineDefaultsButton;
		private BetterTreeList _mainTreeView;
		private DevExpress.Utils.ImageCollection _treeIcons;


		/// <summary>
		/// CTor
		/// </summary>
		public MetaDataRetrievalWizard_Step_StoredProcResultsetSelection()
		{
			InitializeComponent();
			InitIconStatePairs();
		}


		/// <summary>
		/// Sets the collection of element names into the page, shows the tree loaded with the elements. Should be called from the page hosting the wizard page.
		/// </summary>
		/// <param name="elementsToRetrieve">Elements.</param>
		/// <param name="existingElementNames">The existing element names. Required to be able to apply a precheck to the checkbox state.</param>
		internal void SetElementsToRetrieve(Dictionary<string, List<DBSchemaElementNameContainer>> elementsToRetrieve, 
											Dictionary<string, List<DBSchemaElementNameContainer>> existingElementNames)
		{
			_elementsToRetrieve = elementsToRetrieve;
			_existingElementNames = existingElementNames;
			VisualizeElements();
			// Must run after VisualizeElements, because the precheck walks the tree nodes that it
			// just built.
			PreCheckExistingElementsForRefresh();
		}

		
		
		/// <summary>
		/// Sets the driver to use into the internal member.
		/// </summary>
		/// <param name="driverToUse">The driver to use.</param>
		internal void SetDriverToUse(DBDriverBase driverToUse)
		{
			_driverToUse = driverToUse;
			if(_driverToUse != null)
			{
				// When null is passed, the previous configuration is kept.
				_driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(_driverToUse.DBDriverID);
			}
		}


		/// <summary>
		/// Sets the PerformPostProcessing flags in DBElementName objects based on the state of the element in the tree. Call before the retrieval starts.
		/// </summary>
		internal void SetPostProcessingFlagBasedOnCheckState()
		{
			// An empty tree means nothing was loaded, so no flag is touched.
			if(_mainTreeView.Nodes.Count <= 0)
			{
				return;
			}

			// first get the selected nodes with selected children. From that list, only work with the nodes we're interested in. Then set the flags.
			TreeListGetCheckedNodesOperation getSelectedNodesOperation = new TreeListGetCheckedNodesOperation();
			_mainTreeView.NodesIterator.DoOperation(getSelectedNodesOperation);
			foreach(TreeListNode selectedNode in getSelectedNodesOperation.CheckedNodes)
			{
				TagEntry<NodeType> selectedNodeTag = (TagEntry<NodeType>)selectedNode.Tag;
				// Only stored procedure nodes carry a DBElementName. Catalog nodes carry a string,
				// schema nodes a container, and root nodes null. The flag is only ever set to true
				// here, so unchecked procedures keep the value they already had.
				if(selectedNodeTag.NodeTypeSpecification == NodeType.StoredProc)
				{
					((DBElementName)selectedNodeTag.RepresentedObject).PerformPostProcessing = true;
				}
			}
		}


		/// <summary>
		/// Prechecks the existing elements for refresh, if the existing elements collection isn't null. 
		/// First it tries to locate the DB schemaname, to see if it's also available in the tree. If so, descends into it and 
		/// looks for the stored procedure object. If it's found, it will be checked. 
		/// </summary>
		private void PreCheckExistingElementsForRefresh()
		{
			if((_mainTreeView.Nodes.Count > 0) && (_existingElementNames != null) && (_existingElementNames.Count > 0))
			{
				// first level catalog
				foreach(TreeListNode catalogNode in _mainTreeView.Nodes[0].Nodes)
				{
					if(catalogNode.Nodes.Count > 0)
					{
						// Catalog lookups are lower-cased when the driver configuration says
						// element names aren't case sensitive. Without a configuration, the name
						// is used exactly as shown in the tree.
						string catalogName = (string)((TagEntry<NodeType>)catalogNode.Tag).RepresentedObject ?? string.Empty;
						if(_driverConfiguration != null && !_driverConfiguration.CaseSensitiveElementNames)
						{
							catalogName = catalogName.ToLower(System.Globalization.CultureInfo.CurrentCulture);
						}
						List<DBSchemaElementNameContainer> existingCatalogElements = _existingElementNames.GetValue(catalogName);
						if(existingCatalogElements != null)
						{
							// check all schemas
							foreach(TreeListNode schemaNode in catalogNode.Nodes[0].Nodes)
							{
								TagEntry<NodeType> schemaTag = (TagEntry<NodeType>)schemaNode.Tag;
								DBSchemaElementNameContainer existingSchemaElementEntry = existingCatalogElements.FirstOrDefault(c=>c.SchemaName==((DBSchemaElementNameContainer)schemaTag.RepresentedObject).SchemaName);
								if(existingSchemaElementEntry != null)
								{
									if(existingSchemaElementEntry.StoredProcedureNames.Count > 0)
									{
										// check stored procs
										HashSet<string> existingStoredProceduresMarkedForRefresh = new HashSet<string>(
												existingSchemaElementEntry.StoredProcedureNames.Where(e => e.PerformPostProcessing).Select(e => e.Name));
										if(existingStoredProceduresMarkedForRefresh.Count > 0)
										{
											foreach(TreeListNode storedProcsRootNode in schemaNode.Nodes)
											{
												if(((TagEntry<NodeType>)storedProcsRootNode.Tag).NodeTypeSpecification == NodeType.StoredProcsRoot)
												{
													// check all sprocs to check
													foreach(TreeListNode storedProcNode in storedProcsRootNode.Nodes)
													{
														TagEntry<NodeType> schemaElementTag = (TagEntry<NodeType>)storedProcNode.Tag;
														if(existingStoredProceduresMarkedForRefresh.Contains(((DBElementName)schemaElementTag.RepresentedObject).Name))
														{
															_mainTreeView.SetNodeCheckState(storedProcNode, CheckState.Checked, true);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Initializes the icon state pairs.
		/// </summary>
		private void InitIconStatePairs()
		{
			_iconStatePairs = new List<IconStatePair>();
			// Pairs a closed icon with its open variant, so expand and collapse can swap them on
			// "Schemas" and "Stored Procedures" root nodes.
			_iconStatePairs.Add(new IconStatePair((int)IconIndex.Schemas, (int)IconIndex.SchemasOpen));
			_iconStatePairs.Add(new IconStatePair((int)IconIndex.StoredProcs, (int)IconIndex.StoredProcsOpen));
		}


		/// <summary>
		/// Visualizes the found elements in the tree
		/// </summary>
		private void VisualizeElements()
		{
			// show them in the tree
			_mainTreeView.BeginUnboundLoad();

			_mainTreeView.Nodes.Clear();
			// Requires SetDriverToUse to have been called with a driver, and _elementsToRetrieve
			// to be set, before SetElementsToRetrieve runs.
			TreeListNode rootNode = _mainTreeView.CreateNewTreeListNode(null, _driverToUse.GetTargetDescription(), NodeType.CatalogsRoot, null, (int) IconIndex.Catalogs);
			VisualizeCatalogs(rootNode);
			// Expanded before the precheck so checked procedures are visible right away.
			rootNode.ExpandAll();

			_mainTreeView.MakeNodeVisible(rootNode);

			// Ends the BeginUnboundLoad above, so the tree refreshes once after all nodes are
			// added.
			_mainTreeView.EndUnboundLoad();
		}


		/// <summary>
		/// Visualizes all DB catalogs
		/// </summary>
		/// <param name="rootNode">The root node.</param>
		private void VisualizeCatalogs(TreeListNode rootNode)
		{
			// Catalogs with no stored procedures in any schema are left out, so every catalog node
			// shown has at least one schema with procedures.
			foreach(KeyValuePair<string, List<DBSchemaElementNameContainer>> catalogKvp 
					in _elementsToRetrieve.Where(kvp=>kvp.Value.Any(c=>c.StoredProcedureNames.Count > 0)).OrderBy(kvp=>kvp.Key, ApplicationUtils.GetNameOrderingComparer()))
			{
				TreeListNode catalogNode = _mainTreeView.CreateAndAddNewTreeListNode(rootNode, catalogKvp.Key, NodeType.Catalog, catalogKvp.Key, (int) IconIndex.Catalog);
				PopulateCatalog(catalogNode, catalogKvp.Value);
			}
		}


		/// <summary>
		/// Handles the define defaults request.
		/// </summary>
		private void HandleDefineDefaults()
		{
			// Needs _driverToUse set. The dialog is modal and is disposed when closed.
			using(DefaultValuesPerTypeEditor editor = new DefaultValuesPerTypeEditor(_driverToUse.DefaultValuePerTypeForParameters))
			{
				editor.ShowDialog(this);
			}
		}


		/// <summary>
		/// Populates the catalog with the contained elements.
		/// </summary>
		/// <param name="catalogNode">The catalog node.</param>
		/// <param name="catalogElements">The catalog elements.</param>
		private void PopulateCatalog(TreeListNode catalogNode, List<DBSchemaElementNameContainer> catalogElements)
		{
			TreeListNode schemasNode = _mainTreeView.CreateAndAddNewTreeListNode(catalogNode, "Schemas", NodeType.SchemasRoot, null, (int)IconIndex.Schemas);
			// Schemas without procedures are skipped, so each schema node gets a "Stored
			// Procedures" child and the empty-list return in AddElementsToTreeNode isn't reached
			// from here.
			foreach(DBSchemaElementNameContainer schema in catalogElements.Where(c=>c.StoredProcedureNames.Count > 0))
			{
				TreeListNode schemaNode = _mainTreeView.CreateAndAddNewTreeListNode(schemasNode, schema.SchemaName, NodeType.Schema, schema, (int)IconIndex.Schema);
				AddElementsToTreeNode(schemaNode, "Stored Procedures", NodeType.StoredProcsRoot, NodeType.StoredProc, (int) IconIndex.StoredProcs, (int) IconIndex.StoredProc, schema.StoredProcedureNames);
			}
		}


		/// <summary>
		/// Adds the elements to tree node.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="rootDescription">The root description.</param>
		/// <param name="rootType">rootType.</param>
		/// <param name="elementType">The element type.</param>
		/// <param name="rootIcon">The root icon.</param>
		/// <param name="elementIcon">The element icon.</param>
		/// <param name="elementNames">The element names.</param>
		private void AddElementsToTreeNode(TreeListNode parentNode, string rootDescription, NodeType rootType, NodeType elementType, int rootIcon, int elementIcon, ICollection<DBElementName> elementNames)
		{
			if(elementNames.Count <= 0)
			{
				return;
			}
		
			TreeListNode rootNode = _mainTreeView.CreateAndAddNewTreeListNode(parentNode, rootDescription, rootType, null, rootIcon);
			// Procedures are listed in the same name ordering used for catalogs.
			foreach(DBElementName name in elementNames.OrderBy(n=>n.Name, ApplicationUtils.GetNameOrderingComparer()))
			{
				if(name != null)
				{
					_mainTreeView.CreateAndAddNewTreeListNode(rootNode, name.Name, elementType, name, elementIcon);
				}
			}
		}


		/// <summary>
		/// Handles the Click event of the _defineDefaultsButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _defineDefaultsButton_Click(object sender, System.EventArgs e)
		{
			HandleDefineDefaults();
		}


		/// <summary>
		/// Handles the AfterCollapse event of the _mainTreeView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraTreeList.NodeEventArgs"/> instance containing the event data.</param>
		private void _mainTreeView_AfterCollapse(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, false);
		}


		/// <summary>
		/// Handles the AfterExpand event of the _mainTreeView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraTreeList.NodeEventArgs"/> instance containing the event data.</param>
		private void _mainTreeView_AfterExpand(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			_mainTreeView.ToggleStateIconIndex(_iconStatePairs, e.Node, true);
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


		/// <summary>
		/// Builds the controls of this page.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetaDataRetrievalWizard_Step_StoredProcResultsetSelection));
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._mainTreeView = new BetterTreeList();
			this._treeIcons = new DevExpress.Utils.ImageCollection(this.components);
			this._defineDefaultsButton = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new NotePanel();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIcons)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._mainTreeView);
			this.groupBox1.Controls.Add(this._defineDefaultsButton);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Dock = DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(613, 548);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.Text = "Stored procedures which resultsets should be determined";
			// 
			// _mainTreeView
			// 
			this._mainTreeView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this._mainTreeView.Location = new System.Drawing.Point(5, 24);
			this._mainTreeView.Name = "_mainTreeView";
			this._mainTreeView.OptionsBehavior.AllowRecursiveNodeChecking = true;
			this._mainTreeView.OptionsBehavior.Editable = false;
			this._mainTreeView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainTreeView.OptionsSelection.MultiSelect = true;
			this._mainTreeView.OptionsView.ShowCheckBoxes = true;
			this._mainTreeView.OptionsView.ShowColumns = false;
			this._mainTreeView.OptionsView.ShowHorzLines = false;
			this._mainTreeView.OptionsView.ShowIndicator = false;
			this._mainTreeView.OptionsView.ShowVertLines = false;
			this._mainTreeView.Size = new System.Drawing.Size(603, 402);
			this._mainTreeView.StateImageList = this._treeIcons;
			this._mainTreeView.TabIndex = 14;
			this._mainTreeView.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterExpand);
			this._mainTreeView.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this._mainTreeView_AfterCollapse);
			// 
			// _treeIcons
			// 
			this._treeIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_treeIcons.ImageStream")));
			this._treeIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.CatalogIcon_v5, "CatalogIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 0);
			this._treeIcons.Images.SetKeyName(0, "CatalogIcon_v5");
			this._treeIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.CatalogsIcon_v5, "CatalogsIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 1);
			this._treeIcons.Images.SetKeyName(1, "CatalogsIcon_v5");
			this._treeIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.SchemasIcon_v5, "SchemasIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 2);
			this._treeIcons.Images.SetKeyName(2, "SchemasIcon_v5");
			this._treeIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.SchemaIcon_v5, "SchemaIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 3);
			this._treeIcons.Images.SetKeyName(3, "SchemaIcon_v5");
			this._treeIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.StoredProcsIcon_v5, "StoredProcsIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 4);
			this._treeIcons.Images.SetKeyName(4, "StoredProcsIcon_v5");
			this._treeIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.StoredProcIcon_v5, "StoredProcIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 5);
			this._treeIcons.Images.SetKeyName(5, "StoredProcIcon_v5");
			this._treeIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.SchemasIconOpen_v5, "SchemasIconOpen_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 6);
			this._treeIcons.Images.SetKeyName(6, "SchemasIconOpen_v5");
			this._treeIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.StoredProcsIconOpen_v5, "StoredProcsIconOpen_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 7);
			this._treeIcons.Images.SetKeyName(7, "StoredProcsIconOpen_v5");
			// 
			// _defineDefaultsButton
			// 
			this._defineDefaultsButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this._defineDefaultsButton.Location = new System.Drawing.Point(5, 432);
			this._defineDefaultsButton.Name = "_defineDefaultsButton";
			this._defineDefaultsButton.Size = new System.Drawing.Size(241, 23);
			this._defineDefaultsButton.TabIndex = 0;
			this._defineDefaultsButton.Text = "Define default values for parameter types";
			this._defineDefaultsButton.Click += new System.EventHandler(this._defineDefaultsButton_Click);
			// 
			// label1
			// 
			this.label1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(5, 461);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(603, 79);
			this.label1.TabIndex = 13;
			this.label1.TabStop = false;
			this.label1.PanelText = resources.GetString("label1.Text");
			// 
			// MetaDataRetrievalWizard_Step_StoredProcResultsetSelection
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.groupBox1);
			this.Name = "MetaDataRetrievalWizard_Step_StoredProcResultsetSelection";
			this.Size = new System.Drawing.Size(613, 548);
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._mainTreeView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIcons)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
