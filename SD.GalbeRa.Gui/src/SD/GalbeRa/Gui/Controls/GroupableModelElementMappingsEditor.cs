using System;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor for the mappings of a groupable model element (entity, typed view, stored procedure call), one for each database type.
	/// </summary>
	internal class GroupableModelElementMappingsEditor : DevExpress.XtraEditors.XtraUserControl
	{
		#region Class Member Declarations
		/// <summary>
		/// The element to show the mappings for.
		/// </summary>
		private GroupableModelElement _elementToMap;
		#endregion

		#region Constructors
		/// <summary>
		/// CTor
		/// </summary>
		public GroupableModelElementMappingsEditor()
		{
			InitializeComponent();
		}
		#endregion

		#region Overridden Methods
		/// <summary>
		/// Called when the control is loaded.
		/// </summary>
		/// <param name="e">Event</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
			if(controller != null)
			{
				controller.GroupableModelElementMappingAdded += this.controller_GroupableModelElementMappingAddedRemoved;
				controller.GroupableModelElementMappingRemoved += this.controller_GroupableModelElementMappingAddedRemoved;
			}
			// The combo box must be filled before the initial selection, since SelectGroupableModelElementMapping reads the selected driver ID from it.
			_databaseTypeComboBox.FillItems();
			SelectGroupableModelElementMapping();
		}


		/// <summary>
		/// Selects the field mapping for the field specified as edited/new field
		/// </summary>
		/// <param name="field">The field.</param>
		internal void SelectFieldMapping(IFieldElementCore field)
		{
			_fieldMappingsEditor.SelectFieldMapping(field);
		}


		/// <summary>
		/// Releases the unmanaged resources used by the designer and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			if(disposing)
			{
				ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
				if(controller != null)
				{
					controller.GroupableModelElementMappingAdded -= this.controller_GroupableModelElementMappingAddedRemoved;
					controller.GroupableModelElementMappingRemoved -= this.controller_GroupableModelElementMappingAddedRemoved;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the caption of the group box around the mappings.
		/// </summary>
		internal string GroupBoxCaption
		{
			get { return _mainGroupBox.Text; }
			set { _mainGroupBox.Text = value; }
		}
		#endregion

		#region Class Method Declarations
		/// <summary>
		/// Binds the specified element. The view is refreshed on load or when the database type changes.
		/// </summary>
		/// <param name="elementToMap">The element to map.</param>
		internal void BindData(GroupableModelElement elementToMap)
		{
			_elementToMap = elementToMap;
		}


		/// <summary>
		/// Selects the groupable model element mapping of the element for the selected database type.
		/// </summary>
		private void SelectGroupableModelElementMapping()
		{
			string targetDatabaseDriverID = _databaseTypeComboBox.GetDriverIDOfSelectedTargetDatabase();
			if(string.IsNullOrEmpty(targetDatabaseDriverID))
			{
				this._createMappingButton.Enabled = false;
				this._removeMappingButton.Enabled = false;
				this._fieldMappingsEditor.Enabled = false;
				return;
			}

			_fieldMappingsEditor.Enabled = true;
			GroupableModelElementMapping selectedMapping = GuiStateSingleton.GetInstance().CurrentProject.MappingData.GetGroupableModelElementMapping(_elementToMap, targetDatabaseDriverID);
			this._createMappingButton.Enabled = (selectedMapping == null);
			this._removeMappingButton.Enabled = !this._createMappingButton.Enabled;
			this._mappingTargetSelector.BindData(selectedMapping);
			this._fieldMappingsEditor.BindData(selectedMapping);
		}


		/// <summary>
		/// Handles clicking the remove mapping button. The controller's removed event refreshes the editor.
		/// </summary>
		private void HandleRemoveMapping()
		{
			string targetDatabaseDriverID = _databaseTypeComboBox.GetDriverIDOfSelectedTargetDatabase();
			if(string.IsNullOrEmpty(targetDatabaseDriverID))
			{
				return;
			}
			GuiStateSingleton.GetInstance().CurrentProject.MappingData.RemoveGroupableModelElementMapping(_elementToMap, targetDatabaseDriverID);
		}


		/// <summary>
		/// Handles clicking the create mapping button. The controller's added event refreshes the editor.
		/// </summary>
		private void HandleCreateMapping()
		{
			string targetDatabaseDriverID = _databaseTypeComboBox.GetDriverIDOfSelectedTargetDatabase();
			if(string.IsNullOrEmpty(targetDatabaseDriverID))
			{
				return;
			}
			GuiStateSingleton.GetInstance().CurrentProject.GetOrCreateGroupableModelElementMapping(_elementToMap, targetDatabaseDriverID, false);
		}
		#endregion

		#region Event handling code
		/// <summary>Handles the SelectedIndexChanged event of the _databaseTypeComboBox control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _databaseTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.SelectGroupableModelElementMapping();
		}


		/// <summary>
		/// Handles the GroupableModelElementMappingAdded and GroupableModelElementMappingRemoved events of the controller.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs&lt;SD.GalbeRa.ApplicationCore.Mapping.GroupableModelElementMapping&gt;"/> instance containing the event data.</param>
		private void controller_GroupableModelElementMappingAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<GroupableModelElementMapping> e)
		{
			if(_elementToMap == e.InvolvedElement.MappedElement)
			{
				SelectGroupableModelElementMapping();
			}
		}


		/// <summary>Handles the Click event of the _removeMappingButton control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _removeMappingButton_Click(object sender, EventArgs e)
		{
			HandleRemoveMapping();
		}


		/// <summary>Handles the Click event of the _createMappingButton control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _createMappingButton_Click(object sender, EventArgs e)
		{
			HandleCreateMapping();
		}


		/// <summary>
		/// Handles the TargetSelectionChanged event of the _mappingTargetSelector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _mappingTargetSelector_TargetSelectionChanged(object sender, EventArgs e)
		{
			this._fieldMappingsEditor.HandleTargetChanged(_mappingTargetSelector.SelectedTarget);
		}
		#endregion

		#region Class Member Declarations
		#region Designer-placed code
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl _mainGroupBox;
		private DevExpress.XtraEditors.SimpleButton _removeMappingButton;
		private DevExpress.XtraEditors.SimpleButton _createMappingButton;
		private SD.GalbeRa.Gui.Controls.FieldMappingsEditor _fieldMappingsEditor;
		private SD.GalbeRa.Gui.Controls.DatabaseTypeSelector _databaseTypeComboBox;
		private DevExpress.XtraEditors.LabelControl label3;
		private SD.GalbeRa.Gui.Controls.MappingTargetSelector _mappingTargetSelector;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._mappingTargetSelector = new Controls.MappingTargetSelector();
			this._fieldMappingsEditor = new Controls.FieldMappingsEditor();
			this._removeMappingButton = new DevExpress.XtraEditors.SimpleButton();
			this._createMappingButton = new DevExpress.XtraEditors.SimpleButton();
			this._databaseTypeComboBox = new Controls.DatabaseTypeSelector();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
			this._mainGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _mainGroupBox
			// 
			this._mainGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._mainGroupBox.Controls.Add(this._fieldMappingsEditor);
			this._mainGroupBox.Controls.Add(this._mappingTargetSelector);
			this._mainGroupBox.Controls.Add(this._removeMappingButton);
			this._mainGroupBox.Controls.Add(this._createMappingButton);
			this._mainGroupBox.Controls.Add(this._databaseTypeComboBox);
			this._mainGroupBox.Controls.Add(this.label3);
			this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
			this._mainGroupBox.Name = "_mainGroupBox";
			this._mainGroupBox.Size = new System.Drawing.Size(623, 583);
			this._mainGroupBox.TabIndex = 0;
			this._mainGroupBox.Text = "Field mappings per database type";
			// 
			// _mappingTargetSelector
			// 
			this._mappingTargetSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._mappingTargetSelector.Location = new System.Drawing.Point(6, 48);
			this._mappingTargetSelector.Name = "_mappingTargetSelector";
			this._mappingTargetSelector.SelectedTarget = null;
			this._mappingTargetSelector.Size = new System.Drawing.Size(506, 24);
			this._mappingTargetSelector.TabIndex = 3;
			this._mappingTargetSelector.TargetSelectionChanged += new System.EventHandler(this._mappingTargetSelector_TargetSelectionChanged);
			// 
			// _fieldMappingsEditor
			// 
			this._fieldMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._fieldMappingsEditor.Location = new System.Drawing.Point(5, 79);
			this._fieldMappingsEditor.Name = "_fieldMappingsEditor";
			this._fieldMappingsEditor.Size = new System.Drawing.Size(613, 499);
			this._fieldMappingsEditor.TabIndex = 4;
			// 
			// _removeMappingButton
			// 
			this._removeMappingButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._removeMappingButton.Location = new System.Drawing.Point(515, 24);
			this._removeMappingButton.Name = "_removeMappingButton";
			this._removeMappingButton.Size = new System.Drawing.Size(102, 23);
			this._removeMappingButton.TabIndex = 2;
			this._removeMappingButton.Text = "Remove mapping";
			this._removeMappingButton.Click += new System.EventHandler(this._removeMappingButton_Click);
			// 
			// _createMappingButton
			// 
			this._createMappingButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._createMappingButton.Location = new System.Drawing.Point(418, 24);
			this._createMappingButton.Name = "_createMappingButton";
			this._createMappingButton.Size = new System.Drawing.Size(91, 23);
			this._createMappingButton.TabIndex = 1;
			this._createMappingButton.Text = "Create mapping";
			this._createMappingButton.Click += new System.EventHandler(this._createMappingButton_Click);
			// 
			// _databaseTypeComboBox
			// 
			this._databaseTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._databaseTypeComboBox.Location = new System.Drawing.Point(101, 25);
			this._databaseTypeComboBox.Name = "_databaseTypeComboBox";
			this._databaseTypeComboBox.Size = new System.Drawing.Size(311, 20);
			this._databaseTypeComboBox.TabIndex = 0;
			this._databaseTypeComboBox.SelectedIndexChanged += new System.EventHandler(this._databaseTypeComboBox_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 29);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(71, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Database type";
			// 
			// GroupableModelElementMappingsEditor
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._mainGroupBox);
			this.Name = "GroupableModelElementMappingsEditor";
			this.Size = new System.Drawing.Size(623, 583);
			((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
			this._mainGroupBox.ResumeLayout(false);
			this._mainGroupBox.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
