/*
 * Builds a flat list of database, catalog and schema rows from the current project's metadata and
 * shows it as a tree in which each row's sync source can be edited. RefreshTree disposes and drops
 * the previous rows, then walks each driver ID, its populated catalogs and their schemas. Each row
 * gets a new id and its parent's id, and the tree list rebuilds the hierarchy from the Id and
 * ParentId fields. The constructor fills the combo editors. Edits are posted to the bound row as
 * soon as the value changes. The override and effective columns start hidden, and
 * ShowLocalSyncSourceOverrideColumns toggles them.
 */
namespace SD.GalbeRa.Gui.Controls
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using SD.GalbeRa.Core;
	using SD.GalbeRa.ApplicationCore;
	using SD.GalbeRa.Gui.Classes;
	using SD.GalbeRa.ApplicationCore.ProjectClasses;

	/// <summary>
	/// User control for editing the sync source flags on a project element (or a project) which is a container for synchronizable elements. The user
	/// can alter the sync source setting per catalog in all bound databases, which is populated at control level. 
	/// </summary>
	public class SyncSourceEditor : DevExpress.XtraEditors.XtraUserControl
	{
		#region Class Member Declarations

		/// <summary>
		/// Rows owned by this control: ClearTree disposes every item before clearing the list, so a
		/// row object is not usable after the next refresh.
		/// </summary>
		private BindingList<BindableSyncable> _boundSyncables;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraTreeList.TreeList _mainTreeList;
		private BindingSource _syncablesBindingSource;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colSyncSource;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox _syncSourceSelector;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colLastSyncWithDatabaseLocalTime;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colLastSyncWithModelLocalTime;
		private DevExpress.Utils.ImageCollection _treeIcons;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colLocalOverrideSyncSource;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colEffectiveSyncSource;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox _nullableSyncSourceSelector;

		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="SyncSourceEditor" /> class.
		/// </summary>
		public SyncSourceEditor()
		{
			// Must run before the combo filling below, because it creates the repository items
			// that receive the values.
			InitializeComponent();
			_boundSyncables = new BindingList<BindableSyncable>();

			// fill comboboxes. 
			_syncSourceSelector.Items.Add(SyncSourceType.Model);
			_syncSourceSelector.Items.Add(SyncSourceType.Database);
			_syncSourceSelector.Items.Add(SyncSourceType.NotSet);
			// The nullable selector offers an empty-string entry ahead of the three enum values,
			// so the local override column can show or pick no value; the plain selector has no
			// such entry.
			_nullableSyncSourceSelector.Items.Add(string.Empty);
			_nullableSyncSourceSelector.Items.Add(SyncSourceType.Model);
			_nullableSyncSourceSelector.Items.Add(SyncSourceType.Database);
			_nullableSyncSourceSelector.Items.Add(SyncSourceType.NotSet);
		}


		/// <summary>
		/// Shows or hides the local sync source override columns
		/// </summary>
		/// <param name="newValue">if set to <see langword="true"/> shows the local sync source override columns, otherwise hides them.</param>
		internal void ShowLocalSyncSourceOverrideColumns(bool newValue)
		{
			colLocalOverrideSyncSource.Visible = newValue;
			// A VisibleIndex of -1 takes the column out of the column order; when shown, the
			// override column goes to position 1 and the effective column to position 3.
			colLocalOverrideSyncSource.VisibleIndex = newValue ? 1 : -1;
			colEffectiveSyncSource.Visible = newValue;
			colEffectiveSyncSource.VisibleIndex = newValue ? 3 : -1;
			// Refit widths, since the set of visible columns has just changed.
			this._mainTreeList.BestFitColumns();
		}



		/// <summary>
		/// Refreshes the tree. Clears the tree first.
		/// </summary>
		internal void RefreshTree()
		{
			// Clearing first keeps rows from an earlier call from being duplicated.
			ClearTree();

			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				// With no open project the tree stays empty.
				return;
			}
			// Get the metadata driver ids, which are bound to the given project
			int catalogIdCounter = 1;
			foreach(string driverId in currentProject.GetAllDriverIDsOfDatabasesWithMetaDataInProject())
			{
				SD.GalbeRa.ApplicationCore.MetaData.DatabaseMetaData mdForDriverId = currentProject.MetaData.GetMetaDataForDriverID(driverId);
				if(mdForDriverId == null)
				{
					// A driver without metadata is skipped and uses up no id.
					continue;
				}
				// Add the databases first in the list as a root node.
				int databaseId = catalogIdCounter;
				catalogIdCounter++;
				this._boundSyncables.Add(new BindableSyncable(mdForDriverId, databaseId, 0, 0));
				foreach(SD.GalbeRa.DBDriverCore.DBCatalog currentCatalog in mdForDriverId.PopulatedCatalogs)
				{
					int catalogId = catalogIdCounter;
					catalogIdCounter++;
					this._boundSyncables.Add(new BindableSyncable(currentCatalog, catalogId, databaseId, 1));
					foreach(SD.GalbeRa.DBDriverCore.DBSchema currentSchema in currentCatalog.Schemas)
					{
						int schemaId = catalogIdCounter;
						catalogIdCounter++;
						this._boundSyncables.Add(new BindableSyncable(currentSchema, schemaId, catalogId, 2));
					}
				}
			}

			// bind data
			this._mainTreeList.BeginUpdate();
			_syncablesBindingSource.DataSource = _boundSyncables;
			this._mainTreeList.ExpandAll();
			this._mainTreeList.BestFitColumns();
			this._mainTreeList.EndUpdate();
		}


		/// <summary>
		/// Clears the tree.
		/// </summary>
		private void ClearTree()
		{
			this._mainTreeList.BeginUpdate();
			this._syncablesBindingSource.DataSource = null;
			foreach(BindableSyncable currentItem in this._boundSyncables)
			{
				currentItem.Dispose();
			}
			this._boundSyncables.Clear();
			this._mainTreeList.EndUpdate();
		}


		/// <summary>
		/// Handles the EditValueChanged event of the _syncSourceSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _syncSourceSelector_EditValueChanged(object sender, System.EventArgs e)
		{
			// Commits the chosen value to the bound row right away instead of waiting for the cell
			// to lose focus.
			this._mainTreeList.PostEditor();
		}


		/// <summary>
		/// Handles the EditValueChanged event of the _nullableSyncSourceSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _nullableSyncSourceSelector_EditValueChanged(object sender, System.EventArgs e)
		{
			this._mainTreeList.PostEditor();
		}


		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><see langword="true"></see> to release both managed and unmanaged resources; <see langword="false"></see> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// The container owns the binding source and image collection created with it in
				// InitializeComponent.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncSourceEditor));
			this._mainTreeList = new DevExpress.XtraTreeList.TreeList();
			this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colLocalOverrideSyncSource = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._nullableSyncSourceSelector = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colSyncSource = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._syncSourceSelector = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colEffectiveSyncSource = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colLastSyncWithDatabaseLocalTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colLastSyncWithModelLocalTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._syncablesBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._treeIcons = new DevExpress.Utils.ImageCollection(this.components);
			((System.ComponentModel.ISupportInitialize)(this._mainTreeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._nullableSyncSourceSelector)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._syncSourceSelector)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._syncablesBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIcons)).BeginInit();
			this.SuspendLayout();
			// 
			// _mainTreeList
			// 
			this._mainTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colName,
            this.colLocalOverrideSyncSource,
            this.colSyncSource,
            this.colEffectiveSyncSource,
            this.colLastSyncWithDatabaseLocalTime,
            this.colLastSyncWithModelLocalTime});
			this._mainTreeList.DataSource = this._syncablesBindingSource;
			this._mainTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTreeList.ImageIndexFieldName = "IconIndex";
			this._mainTreeList.KeyFieldName = "Id";
			this._mainTreeList.Location = new System.Drawing.Point(0, 0);
			this._mainTreeList.Name = "_mainTreeList";
			this._mainTreeList.OptionsBehavior.PopulateServiceColumns = true;
			this._mainTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainTreeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
			this._mainTreeList.ParentFieldName = "ParentId";
			this._mainTreeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._syncSourceSelector,
            this._nullableSyncSourceSelector});
			this._mainTreeList.SelectImageList = this._treeIcons;
			this._mainTreeList.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
			this._mainTreeList.Size = new System.Drawing.Size(793, 324);
			this._mainTreeList.TabIndex = 0;
			// 
			// colName
			// 
			this.colName.Caption = "Synchronizable Element Name";
			this.colName.FieldName = "Name";
			this.colName.MinWidth = 49;
			this.colName.Name = "colName";
			this.colName.OptionsColumn.AllowEdit = false;
			this.colName.OptionsColumn.AllowMove = false;
			this.colName.OptionsColumn.ReadOnly = true;
			this.colName.Visible = true;
			this.colName.VisibleIndex = 0;
			this.colName.Width = 365;
			// 
			// colLocalOverrideSyncSource
			// 
			this.colLocalOverrideSyncSource.Caption = "Local Sync Source Override";
			this.colLocalOverrideSyncSource.ColumnEdit = this._nullableSyncSourceSelector;
			this.colLocalOverrideSyncSource.FieldName = "LocalOverrideSyncSource";
			this.colLocalOverrideSyncSource.Name = "colLocalOverrideSyncSource";
			this.colLocalOverrideSyncSource.Width = 197;
			// 
			// _nullableSyncSourceSelector
			// 
			this._nullableSyncSourceSelector.AutoHeight = false;
			this._nullableSyncSourceSelector.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._nullableSyncSourceSelector.Name = "_nullableSyncSourceSelector";
			this._nullableSyncSourceSelector.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this._nullableSyncSourceSelector.EditValueChanged += new System.EventHandler(this._nullableSyncSourceSelector_EditValueChanged);
			// 
			// colSyncSource
			// 
			this.colSyncSource.Caption = "Sync Source";
			this.colSyncSource.ColumnEdit = this._syncSourceSelector;
			this.colSyncSource.FieldName = "SyncSource";
			this.colSyncSource.Name = "colSyncSource";
			this.colSyncSource.Visible = true;
			this.colSyncSource.VisibleIndex = 1;
			this.colSyncSource.Width = 192;
			// 
			// _syncSourceSelector
			// 
			this._syncSourceSelector.AutoHeight = false;
			this._syncSourceSelector.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._syncSourceSelector.Name = "_syncSourceSelector";
			this._syncSourceSelector.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this._syncSourceSelector.EditValueChanged += new System.EventHandler(this._syncSourceSelector_EditValueChanged);
			// 
			// colEffectiveSyncSource
			// 
			this.colEffectiveSyncSource.Caption = "Effective Sync Source";
			this.colEffectiveSyncSource.ColumnEdit = this._syncSourceSelector;
			this.colEffectiveSyncSource.FieldName = "EffectiveSyncSource";
			this.colEffectiveSyncSource.Name = "colEffectiveSyncSource";
			this.colEffectiveSyncSource.OptionsColumn.ReadOnly = true;
			this.colEffectiveSyncSource.Width = 161;
			// 
			// colLastSyncWithDatabaseLocalTime
			// 
			this.colLastSyncWithDatabaseLocalTime.Caption = "Last Sync With Database";
			this.colLastSyncWithDatabaseLocalTime.FieldName = "LastSyncWithDatabaseLocalTime";
			this.colLastSyncWithDatabaseLocalTime.Name = "colLastSyncWithDatabaseLocalTime";
			this.colLastSyncWithDatabaseLocalTime.OptionsColumn.AllowEdit = false;
			this.colLastSyncWithDatabaseLocalTime.OptionsColumn.ReadOnly = true;
			this.colLastSyncWithDatabaseLocalTime.Visible = true;
			this.colLastSyncWithDatabaseLocalTime.VisibleIndex = 2;
			this.colLastSyncWithDatabaseLocalTime.Width = 153;
			// 
			// colLastSyncWithModelLocalTime
			// 
			this.colLastSyncWithModelLocalTime.Caption = "Last Sync With Model";
			this.colLastSyncWithModelLocalTime.FieldName = "LastSyncWithModelLocalTime";
			this.colLastSyncWithModelLocalTime.Name = "colLastSyncWithModelLocalTime";
			this.colLastSyncWithModelLocalTime.OptionsColumn.AllowEdit = false;
			this.colLastSyncWithModelLocalTime.OptionsColumn.ReadOnly = true;
			this.colLastSyncWithModelLocalTime.Visible = true;
			this.colLastSyncWithModelLocalTime.VisibleIndex = 3;
			this.colLastSyncWithModelLocalTime.Width = 151;
			// 
			// _syncablesBindingSource
			// 
			this._syncablesBindingSource.DataSource = typeof(SD.GalbeRa.Gui.Classes.BindableSyncable);
			// 
			// _treeIcons
			// 
			this._treeIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_treeIcons.ImageStream")));
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogsIcon_v5, "CatalogsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._treeIcons.Images.SetKeyName(0, "CatalogsIcon_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogIcon_v5, "CatalogIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._treeIcons.Images.SetKeyName(1, "CatalogIcon_v5");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.SchemaIcon_v5, "SchemaIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._treeIcons.Images.SetKeyName(2, "SchemaIcon_v5");
			// 
			// SyncSourceEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._mainTreeList);
			this.Name = "SyncSourceEditor";
			this.Size = new System.Drawing.Size(793, 324);
			((System.ComponentModel.ISupportInitialize)(this._mainTreeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._nullableSyncSourceSelector)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._syncSourceSelector)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._syncablesBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._treeIcons)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
