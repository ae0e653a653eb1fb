/*
 * Shows reverse-engineered raw catalog elements in a grid so the user can check which ones to add,
 * select rows, give selected rows a new group name and, for typed lists, pick a return entity per
 * row. The constructor keeps the caller's list and sets the captions. OnLoad binds that same list
 * to the grid, so grid edits change the objects the caller later reads through ElementsFound. Add
 * to Project closes with OK only when no checked element is invalid. The dialog size is restored
 * when the dialog is built and saved when it closes, under the same dialog type key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Globalization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which supports the user to retrieve project elements from a specific target which have been found during
	/// the last action during reverse engineering. 
	/// </summary>
	internal class ElementRetrievalEditor : XtraForm
	{
		/// <summary>
		/// Set only in the constructor; OnLoad reads it to decide whether the return element column
		/// is shown and the entity lookup is filled.
		/// </summary>
		private ProjectElementType _reverseEngineeringTargetType;
		/// <summary>
		/// The caller's list itself, assigned by reference and wrapped by a BindingList in OnLoad,
		/// so checkbox, name and group edits land on these element objects.
		/// </summary>
		private readonly List<IRawCatalogElement> _rawElements;
		private System.Windows.Forms.ToolTip _mainToolTip;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="captionWindow">Caption to use for this window</param>
		/// <param name="descriptionPrefix">Description to use for the label above the grid</param>
		/// <param name="captionElementColumn">Caption to use for the element name column</param>
		/// <param name="captionCatalogElementColumn">Caption to use for the catalog element name column</param>
		/// <param name="rawElements">The elements to add to the project. Only the elements from this list in the grid are added.</param>
		/// <param name="reverseEngineeringTargetType">The type of the project elements which are reverse engineered</param>
		public ElementRetrievalEditor(string captionWindow, string descriptionPrefix, string captionElementColumn, string captionCatalogElementColumn, 
									  List<IRawCatalogElement> rawElements, ProjectElementType reverseEngineeringTargetType)
		{
			// Checked before InitializeComponent, so a null list fails before any control is
			// created.
			ArgumentVerifier.CantBeNull(rawElements, "rawElements");
			InitializeComponent();
			// Takes the designer size as the minimum before any saved size is applied, so the user
			// can't shrink the dialog below the designed layout.
			this.MinimumSize = this.Size;
			// The designer text is a suffix, so a prefix such as "Tables" gives "Tables found
			// which are not yet part of the project".
			_descriptionLabel.Text = descriptionPrefix + _descriptionLabel.Text;
			this.Text = captionWindow;
			_elementNameColumn.Caption = captionElementColumn;
			_mappedCatalogElementNameColumn.Caption = captionCatalogElementColumn;
			_reverseEngineeringTargetType = reverseEngineeringTargetType;
			_rawElements = rawElements;
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.ElementRetrievalEditor);
			this.Icon = Resources.AppIcon_v5;
		}


		/// <summary>
		/// When the form is loaded, the elements found are loaded in the grid
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// The BindingList wraps _rawElements rather than a new collection, which ties grid
			// edits to the list returned by ElementsFound.
			_rawElementBindingSource.DataSource = new BindingList<IRawCatalogElement>(_rawElements);
			// For any other target type the method returns here, so the hidden return element
			// lookup gets no entity rows.
			_returnElementNameColumn.Visible = _reverseEngineeringTargetType == ProjectElementType.TypedList;
			if(_reverseEngineeringTargetType != ProjectElementType.TypedList)
			{
				return;
			}
			
			// load entities list into the return element look up editor
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			// With no current project the entity lookup stays empty.
			if(currentProject == null)
			{
				return;
			}
			
			// Entities are sorted by FullName with the application's name comparer; the dummy
			// entry is inserted afterwards at index 0, so the default return element name always
			// comes first, above the sorted entities.
			var entities = currentProject.GetAllEntities().OrderBy(en => en.FullName, ApplicationUtils.GetNameOrderingComparer()).ToList();
			entities.Insert(0, new DummyEntityDefinition(RawElementDefinition.DefaultReturnElementName));
			_entitiesBindingSource.DataSource = entities;
			// Points the lookup's current item at the default entry; the lookup's value member is
			// FullName, so picking it writes the default name into ReturnElementName.
			_entitiesBindingSource.Position = 0;
		}


		/// <summary>
		/// Handles the closed event
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		protected override void OnClosed(System.EventArgs e)
		{
			base.OnClosed(e);
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(SizePersistableUIDialogType.ElementRetrievalEditor, this.Size);
		}


		/// <summary>
		/// Handles the set new group name strategy. 
		/// </summary>
		private void HandleSetNewGroupName()
		{
			// A null editor value becomes an empty string, which the validator then accepts or
			// rejects.
			string newGroupName = _newGroupNameEditor.SelectedValue ?? string.Empty;
			var groupNameValidator = new ApplicationCore.EntityModel.Validation.GroupNameValidator(null, GuiStateSingleton.GetInstance().CurrentProject);
			// On a failed check the error is shown and no row is changed.
			if(!groupNameValidator.Validate(newGroupName, false, out _))
			{
				GeneralGuiUtils.ShowMessage(this, groupNameValidator.ValidationError, "Invalid Group Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// get the raw element definitions from the selected rows
			List<RawElementDefinition> elementsToRename = new List<RawElementDefinition>();
			// Negative handles are group rows in the grid; only data rows are kept. Rows that
			// aren't RawElementDefinition instances are skipped below.
			foreach(int selectedRowIndex in _elementsView.GetSelectedRows().Where(v => v >= 0))
			{
				if(_elementsView.GetRow(selectedRowIndex) is RawElementDefinition currentRow)
				{
					// Name reset is suppressed while the group name is set. Every selected row
					// gets its new group name first, and only then does the second loop reset the
					// names, so each ResetElementName sees the final group names of all selected
					// rows.
					currentRow.SuppressNameReset = true;
					currentRow.GroupName = newGroupName;
					currentRow.SuppressNameReset = false;
					elementsToRename.Add(currentRow);
				}
			}
			// now that we renamed all groupnames on all elements, reset names in the elements if they're in elementsToRename.
			foreach(RawElementDefinition currentRow in elementsToRename)
			{
				currentRow.ResetElementName();
			}
		}


		/// <summary>
		/// Handles the add to project startegy
		/// </summary>
		/// <returns>true if the button was handled, false if it was cancelled</returns>
		private bool HandleAddToProject()
		{
			// Only checked elements are checked for validity, so invalid unchecked elements don't
			// block; an empty list passes.
			bool toReturn = true;
			if(_rawElements.Any(e => e.AddToProject && !e.IsValid))
			{
				GeneralGuiUtils.ShowMessage(this, "One or more elements which are about to be added to the project have some invalid properties. Please correct these errors first", 
											"Errors detected", MessageBoxButtons.OK, MessageBoxIcon.Error);
				toReturn = false;
			}

			return toReturn;
		}
		
		
		/// <summary>
		/// Handles the Click event of the _addToProjectButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void _addToProjectButton_Click(object sender, System.EventArgs e)
		{
			// On false the dialog stays open and no DialogResult is set.
			if(this.HandleAddToProject())
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// Handles the Click event of the _cancelButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			// The designer also gives this button DialogResult.Cancel and makes it the form's
			// CancelButton, so Escape ends up here too.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Handles the Click event of the _toggleCheckboxesSelectedButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void _toggleCheckboxesSelectedButton_Click(object sender, System.EventArgs e)
		{
			// Each selected data row is flipped on its own, so a selection with one checked and
			// one unchecked row ends with the first unchecked and the second checked.
			foreach(int selectedRowIndex in _elementsView.GetSelectedRows().Where(v => v >= 0))
			{
				if(_elementsView.GetRow(selectedRowIndex) is RawElementDefinition currentRow)
				{
					currentRow.AddToProject = !currentRow.AddToProject;
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the _selectAllButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void _selectAllButton_Click(object sender, System.EventArgs e)
		{
			// select all rows
			_elementsView.SelectAll();
		}

		/// <summary>
		/// Handles the Click event of the _selectNoneButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void _selectNoneButton_Click(object sender, System.EventArgs e)
		{
			// clear all selections
			_elementsView.ClearSelection();
		}

		/// <summary>
		/// Handles the Click event of the _selectRowsUsingFilterButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void _selectRowsUsingFilterButton_Click(object sender, System.EventArgs e)
		{
			string filterString;
			using(var inputDialog = new StringInput("Filter specification for element name or catalog element name", 
										"Specify a string which should be part of the names or catalog element names of the elements to select."))
			{
				if(inputDialog.ShowDialog(this)==DialogResult.Cancel)
				{
					return;
				}
				// Both the filter and the names are lowercased with the invariant culture, so
				// matching ignores case. An empty filter matches every row, because IndexOf of an
				// empty string returns 0.
				filterString = inputDialog.Input.ToLower(CultureInfo.InvariantCulture);
			}
			// The earlier selection is cleared, so the filter replaces it rather than adding to
			// it.
			_elementsView.ClearSelection();
			// Loops over data row handles 0 to DataRowCount - 1; group rows have negative handles
			// and aren't visited.
			for(int i = 0; i < _elementsView.DataRowCount; i++)
			{
				RawElementDefinition raw = _elementsView.GetRow(i) as RawElementDefinition;
				if(raw == null)
				{
					continue;
				}
				// A row is selected when the filter is part of either its element name or its
				// mapped catalog element name.
				if(raw.ElementName.ToLowerInvariant().IndexOf(filterString) >= 0 ||
				   raw.MappedCatalogElementName.ToLowerInvariant().IndexOf(filterString) >= 0)
				{
					_elementsView.SelectRow(i);
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the _setNewGroupNameButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void _setNewGroupNameButton_Click(object sender, System.EventArgs e)
		{
			this.HandleSetNewGroupName();
		}
		
		
		/// <summary>
		/// Replaces the group row caption when the rows are grouped by whether the catalog element
		/// already has an element mapped. The view groups on one column, the first sort key, which
		/// is that column. If the info isn't a group row, the column differs or no
		/// RawElementDefinition comes back for the handle, the default caption stays.
		/// </summary>
		private void _elementsView_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
		{
			if(!(e.Info is DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo view))
			{
				return;
			}
			
			if(view.Column != _targetHasAlreadyElementMappedColumn)
			{
				return;
			}

			if(!(_elementsView.GetRow(e.RowHandle) is RawElementDefinition raw))
			{
				return;
			}

			// The boolean value of the row under the handle picks one of the two captions.
			view.GroupText = raw.TargetHasAlreadyElementMapped ? "Catalog elements which already have an element mapped" : "Catalog elements which don't have an element mapped yet";
		}
		
		
		#region Class Property Declarations
		/// <summary>
		/// List of 'raw' elements which were the result of the reverse engineering step.
		/// </summary>
		public List<IRawCatalogElement> ElementsFound => _rawElements;
		#endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip, both binding sources and the error provider, so they're
			// disposed here along with the form.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region InitializeComponent

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementRetrievalEditor));
			this._addToProjectButton = new DevExpress.XtraEditors.SimpleButton();
			this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this._mainToolTip = new System.Windows.Forms.ToolTip(this.components);
			this._toggleCheckboxesSelectedButton = new SimpleButton();
			this._selectAllButton = new SimpleButton();
			this._selectNoneButton = new SimpleButton();
			this._selectRowsUsingFilterButton = new SimpleButton();
			this._rawElementBindingSource = new BindingSource(this.components);
			this._descriptionLabel = new System.Windows.Forms.Label();
			this.label1 = new SD.GalbeRa.Gui.Controls.NotePanel();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._setNewGroupNameButton = new SimpleButton();
			this._newGroupNameEditor = new SD.GalbeRa.Gui.Controls.GroupNameEditor();
			this._entitiesBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._elementsGrid = new DevExpress.XtraGrid.GridControl();
			this._elementsView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this._addToProjectColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._groupNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._elementNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._mappedCatalogElementNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._targetHasAlreadyElementMappedColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._returnElementNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._returnElementLookupEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			((System.ComponentModel.ISupportInitialize)(this._rawElementBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._entitiesBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._elementsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._elementsView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._returnElementLookupEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// _addToProjectButton
			// 
			this._addToProjectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._addToProjectButton.Location = new System.Drawing.Point(578, 463);
			this._addToProjectButton.Name = "_addToProjectButton";
			this._addToProjectButton.Size = new System.Drawing.Size(128, 24);
			this._addToProjectButton.TabIndex = 2;
			this._addToProjectButton.Text = "Add to Project";
			this._mainToolTip.SetToolTip(this._addToProjectButton, "Adds the elements which have their checkboxes checked to the project");
			this._addToProjectButton.Click += new System.EventHandler(this._addToProjectButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._cancelButton.CausesValidation = false;
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(716, 463);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(93, 24);
			this._cancelButton.TabIndex = 3;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			//
			// _toggleCheckboxesSelectedButton
			// 
			this._toggleCheckboxesSelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._toggleCheckboxesSelectedButton.Location = new System.Drawing.Point(6, 26);
			this._toggleCheckboxesSelectedButton.Name = "_toggleCheckboxesSelectedButton";
			this._toggleCheckboxesSelectedButton.Size = new System.Drawing.Size(204, 24);
			this._toggleCheckboxesSelectedButton.TabIndex = 15;
			this._toggleCheckboxesSelectedButton.Text = "Toggle Checkboxes of Selected Rows";
			this._toggleCheckboxesSelectedButton.Click += new System.EventHandler(this._toggleCheckboxesSelectedButton_Click);
			//
			// _selectAllButton
			// 
			this._selectAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._selectAllButton.Location = new System.Drawing.Point(216, 26);
			this._selectAllButton.Name = "_selectAllButton";
			this._selectAllButton.Size = new System.Drawing.Size(96, 24);
			this._selectAllButton.TabIndex = 16;
			this._selectAllButton.Text = "Select All Rows";
			this._selectAllButton.Click += new System.EventHandler(this._selectAllButton_Click);
			//
			// _selectNoneButton
			// 
			this._selectNoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._selectNoneButton.Location = new System.Drawing.Point(216, 53);
			this._selectNoneButton.Name = "_selectNoneButton";
			this._selectNoneButton.Size = new System.Drawing.Size(96, 24);
			this._selectNoneButton.TabIndex = 13;
			this._selectNoneButton.Text = "Select No Rows";
			this._selectNoneButton.Click += new System.EventHandler(this._selectNoneButton_Click);
			//
			// _selectRowsUsingFilterButton
			// 
			this._selectRowsUsingFilterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._selectRowsUsingFilterButton.Location = new System.Drawing.Point(6, 53);
			this._selectRowsUsingFilterButton.Name = "_selectRowsUsingFilterButton";
			this._selectRowsUsingFilterButton.Size = new System.Drawing.Size(204, 24);
			this._selectRowsUsingFilterButton.TabIndex = 14;
			this._selectRowsUsingFilterButton.Text = "Select Rows Using a Filter";
			this._selectRowsUsingFilterButton.Click += new System.EventHandler(this._selectRowsUsingFilterButton_Click);
			// 
			// _rawElementBindingSource
			// 
			this._rawElementBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.IRawCatalogElement);
			//
			// _descriptionLabel
			// 
			this._descriptionLabel.Location = new System.Drawing.Point(3, 6);
			this._descriptionLabel.Name = "_descriptionLabel";
			this._descriptionLabel.Size = new System.Drawing.Size(429, 15);
			this._descriptionLabel.TabIndex = 18;
			this._descriptionLabel.Text = " found which are not yet part of the project";
			//
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(3, 332);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(814, 39);
			this.label1.TabIndex = 21;
			this.label1.TabStop = false;
			this.label1.PanelText = resources.GetString("label1.Text");
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 382);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 13);
			this.label2.TabIndex = 23;
			this.label2.Text = "New group name";
			//
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox1.Controls.Add(this._toggleCheckboxesSelectedButton);
			this.groupBox1.Controls.Add(this._selectRowsUsingFilterButton);
			this.groupBox1.Controls.Add(this._selectNoneButton);
			this.groupBox1.Controls.Add(this._selectAllButton);
			this.groupBox1.Location = new System.Drawing.Point(3, 410);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 85);
			this.groupBox1.TabIndex = 24;
			this.groupBox1.Text = "Checking and selecting";
			// 
			// _setNewGroupNameButton
			// 
			this._setNewGroupNameButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._setNewGroupNameButton.Location = new System.Drawing.Point(629, 377);
			this._setNewGroupNameButton.Name = "_setNewGroupNameButton";
			this._setNewGroupNameButton.Size = new System.Drawing.Size(188, 23);
			this._setNewGroupNameButton.TabIndex = 25;
			this._setNewGroupNameButton.Text = "Set Group Name on Selected Rows";
			this._setNewGroupNameButton.Click += new System.EventHandler(this._setNewGroupNameButton_Click);
			//
			// _newGroupNameEditor
			//
			this._newGroupNameEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._newGroupNameEditor.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this._rawElementBindingSource, "GroupName", true));
			this._newGroupNameEditor.Location = new System.Drawing.Point(107, 378);
			this._newGroupNameEditor.Name = "_newGroupNameEditor";
			this._newGroupNameEditor.SelectedValue = "";
			this._newGroupNameEditor.Size = new System.Drawing.Size(516, 20);
			this._newGroupNameEditor.TabIndex = 22;
			// 
			// _entitiesBindingSource
			// 
			this._entitiesBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition);
			// 
			// _elementsGrid
			// 
			this._elementsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._elementsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._elementsGrid.DataSource = this._rawElementBindingSource;
			this._elementsGrid.Location = new System.Drawing.Point(3, 24);
			this._elementsGrid.MainView = this._elementsView;
			this._elementsGrid.Name = "_elementsGrid";
			this._elementsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._returnElementLookupEdit});
			this._elementsGrid.Size = new System.Drawing.Size(814, 306);
			this._elementsGrid.TabIndex = 26;
			this._elementsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._elementsView});
			// 
			// _elementsView
			// 
			this._elementsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._addToProjectColumn,
            this._groupNameColumn,
            this._elementNameColumn,
            this._mappedCatalogElementNameColumn,
			this._targetHasAlreadyElementMappedColumn,
			this._returnElementNameColumn});
			this._elementsView.GridControl = this._elementsGrid;
			this._elementsView.GroupCount = 1;
			this._elementsView.Name = "_elementsView";
			this._elementsView.OptionsBehavior.AutoExpandAllGroups = true;
			this._elementsView.OptionsSelection.MultiSelect = true;
			this._elementsView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
			this._elementsView.OptionsView.ShowGroupPanel = false;
			this._elementsView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._targetHasAlreadyElementMappedColumn, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._mappedCatalogElementNameColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
            this._elementsView.CustomDrawGroupRow += new RowObjectCustomDrawEventHandler(_elementsView_CustomDrawGroupRow);
			// 
			// _addToProjectColumn
			// 
			this._addToProjectColumn.Caption = "Add to project";
			this._addToProjectColumn.FieldName = "AddToProject";
			this._addToProjectColumn.Name = "_addToProjectColumn";
			this._addToProjectColumn.OptionsColumn.FixedWidth = true;
			this._addToProjectColumn.Visible = true;
			this._addToProjectColumn.VisibleIndex = 0;
			this._addToProjectColumn.Width = 92;
			// 
			// _groupNameColumn
			// 
			this._groupNameColumn.Caption = "Group name";
			this._groupNameColumn.FieldName = "GroupName";
			this._groupNameColumn.Name = "_groupNameColumn";
			this._groupNameColumn.Visible = true;
			this._groupNameColumn.VisibleIndex = 1;
			this._groupNameColumn.Width = 136;
			// 
			// _elementNameColumn
			// 
			this._elementNameColumn.Caption = "Element name";
			this._elementNameColumn.FieldName = "ElementName";
			this._elementNameColumn.Name = "_elementNameColumn";
			this._elementNameColumn.Visible = true;
			this._elementNameColumn.VisibleIndex = 2;
			this._elementNameColumn.Width = 224;
			// 
			// _mappedCatalogElementNameColumn
			// 
			this._mappedCatalogElementNameColumn.Caption = "Mapped on catalog element";
			this._mappedCatalogElementNameColumn.FieldName = "MappedCatalogElementName";
			this._mappedCatalogElementNameColumn.Name = "_mappedCatalogElementNameColumn";
			this._mappedCatalogElementNameColumn.OptionsColumn.AllowEdit = false;
			this._mappedCatalogElementNameColumn.OptionsColumn.ReadOnly = true;
			this._mappedCatalogElementNameColumn.Visible = true;
			this._mappedCatalogElementNameColumn.VisibleIndex = 3;
			this._mappedCatalogElementNameColumn.Width = 223;
			// 
			// _targetHasAlreadyElementMappedColumn
			// 
			this._targetHasAlreadyElementMappedColumn.Caption = "Catalog element already has an element mapped";
			this._targetHasAlreadyElementMappedColumn.FieldName = "TargetHasAlreadyElementMapped";
			this._targetHasAlreadyElementMappedColumn.Name = "_targetHasAlreadyElementMappedColumn";
			this._targetHasAlreadyElementMappedColumn.OptionsColumn.ReadOnly = true;
			// 
			// _returnElementNameColumn
			// 
			this._returnElementNameColumn.Caption = "Return element";
			this._returnElementNameColumn.ColumnEdit = this._returnElementLookupEdit;
			this._returnElementNameColumn.FieldName = "ReturnElementName";
			this._returnElementNameColumn.Name = "_returnElementNameColumn";
			this._returnElementNameColumn.Visible = true;
			this._returnElementNameColumn.VisibleIndex = 4;
			this._returnElementNameColumn.Width = 211;
			// 
			// _returnElementLookupEdit
			// 
			this._returnElementLookupEdit.AutoHeight = false;
			this._returnElementLookupEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			this._returnElementLookupEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("FullName", "FullName")});
			this._returnElementLookupEdit.DataSource = this._entitiesBindingSource;
			this._returnElementLookupEdit.DisplayMember = "FullName";
			this._returnElementLookupEdit.DropDownRows = 15;
			this._returnElementLookupEdit.Name = "_returnElementLookupEdit";
			this._returnElementLookupEdit.NullText = "Please select a return element";
			this._returnElementLookupEdit.ShowHeader = false;
			this._returnElementLookupEdit.ValueMember = "FullName";
			// 
			// ElementRetrievalEditor
			// 
			this.AcceptButton = this._addToProjectButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(821, 500);
			this.Controls.Add(this._elementsGrid);
			this.Controls.Add(this._setNewGroupNameButton);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this._newGroupNameEditor);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._descriptionLabel);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._addToProjectButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ElementRetrievalEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reverse engineer project elements from relational model data";
			((System.ComponentModel.ISupportInitialize)(this._rawElementBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._entitiesBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._elementsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._elementsView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._returnElementLookupEdit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private SimpleButton _addToProjectButton;
		private SimpleButton _cancelButton;
		private SimpleButton _toggleCheckboxesSelectedButton;
		private SimpleButton _selectAllButton;
		private SimpleButton _selectNoneButton;
		private SimpleButton _selectRowsUsingFilterButton;
		private Label _descriptionLabel;
		/// <summary>
		/// Its panel text is loaded from the form's resources, not set in code.
		/// </summary>
		private Controls.NotePanel label1;
		private ErrorProvider errorProvider1;
		private Label label2;
		private GroupControl groupBox1;
		private SimpleButton _setNewGroupNameButton;
		/// <summary>
		/// Feeds the grid and also binds the group name editor's SelectedValue to the current row's
		/// GroupName, so the editor follows the focused row.
		/// </summary>
		private BindingSource _rawElementBindingSource;
		private Controls.GroupNameEditor _newGroupNameEditor;
		/// <summary>
		/// Holds the dummy default entry and the sorted entities that OnLoad loads for the return
		/// element lookup.
		/// </summary>
		private BindingSource _entitiesBindingSource;
		private DevExpress.XtraGrid.GridControl _elementsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _elementsView;
		private DevExpress.XtraGrid.Columns.GridColumn _addToProjectColumn;
		private DevExpress.XtraGrid.Columns.GridColumn _groupNameColumn;
		private DevExpress.XtraGrid.Columns.GridColumn _elementNameColumn;
		private DevExpress.XtraGrid.Columns.GridColumn _mappedCatalogElementNameColumn;
		/// <summary>
		/// Not visible as a column; it serves as the grouping column and the first sort key,
		/// ascending.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn _targetHasAlreadyElementMappedColumn;
		private DevExpress.XtraGrid.Columns.GridColumn _returnElementNameColumn;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _returnElementLookupEdit;
	}
}
