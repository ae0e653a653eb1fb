/*
 * Lets the user pick a target database type and then view, create or remove the mapping of one TVF
 * call definition for that type, with parameter mappings and return element mappings on two tabs.
 * BindData only stores the definition, and OnLoad fills the database type selector, subscribes to
 * the project controller's mapping added and removed events and does the first refresh, so the
 * definition must be bound before the control loads. SelectGroupableModelElementMapping is the
 * single refresh path: it reads the selected driver ID, looks up the mapping in the current
 * project's mapping data, sets the button states and rebinds the target selector and both field
 * editors. The create and remove buttons change the project's mapping data, and the controller
 * events for this element or its return element trigger that refresh again. Dispose drops the
 * event subscriptions.
 */
using System;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
    /// <summary>
    /// Editor for TVF call mappings, one for each database type.
    /// </summary>
    internal class TvfCallMappingsEditor : DevExpress.XtraEditors.XtraUserControl
    {
        #region Class Member Declarations
        /// <summary>
        /// The element to show the mappings for.
        /// </summary>
        private TvfCallDefinition _elementToMap;
        #endregion

        #region Constructors
        /// <summary>
        /// CTor
        /// </summary>
        public TvfCallMappingsEditor()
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
            // When no controller is available, nothing is subscribed, so later mapping additions
            // or removals made elsewhere won't refresh this panel.
            ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
            if(controller != null)
            {
                // One handler serves both events because an addition and a removal need the same
                // full refresh for the selected database type.
                controller.GroupableModelElementMappingAdded += this.controller_GroupableModelElementMappingAddedRemoved;
                controller.GroupableModelElementMappingRemoved += this.controller_GroupableModelElementMappingAddedRemoved;
            }

            // The selector is filled before the first refresh so a driver ID can be read; if none
            // is selected, the refresh disables the buttons and the parameter editor.
            _databaseTypeComboBox.FillItems();
            SelectGroupableModelElementMapping();
        }

        /// <summary>
        /// Selects the correct sub-tab based on the editor hint type specified.
        /// </summary>
        /// <param name="editorHint">The editor hint.</param>
        internal void SelectSubTab(SourceLocationEditorHintType editorHint)
        {
            // Hint types other than these two leave the currently selected tab unchanged.
            switch(editorHint)
            {
                case SourceLocationEditorHintType.Fields:
                    _mappingTabs.SelectedTabPage = _parameterMappingsTab;
                    break;
                case SourceLocationEditorHintType.ReturnType_Mappings:
                    _mappingTabs.SelectedTabPage = _returnElementMappingsTab;
                    break;
            }
        }


        /// <summary>
        /// Selects the field mapping for the field specified as edited/new field
        /// </summary>
        /// <param name="field">The field.</param>
        internal void SelectFieldMapping(IFieldElementCore field)
        {
            _parameterMappingsEditor.SelectFieldMapping(field);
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

            // The controller is reached through the GUI singleton, which outlives this control;
            // removing the handlers keeps the controller from holding a reference to this control
            // and calling into it after disposal.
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
        #endregion

        #region Class Method Declarations
        /// <summary>
        /// Binds the specified element.
        /// </summary>
        /// <param name="elementToMap">The element to map.</param>
        internal void BindData(TvfCallDefinition elementToMap)
        {
            // No refresh happens here; the stored element is first used when OnLoad, a database
            // type change or a controller event runs the refresh.
            _elementToMap = elementToMap;
        }


        /// <summary>
        /// Selects the groupable model element mapping.
        /// </summary>
        private void SelectGroupableModelElementMapping()
        {
            string targetDatabaseDriverID = _databaseTypeComboBox.GetDriverIDOfSelectedTargetDatabase();
            // With no database type selected, both buttons and the parameter editor are disabled;
            // the target selector and the return element editor keep whatever they were last bound
            // to.
            if(string.IsNullOrEmpty(targetDatabaseDriverID))
            {
                this._createMappingButton.Enabled = false;
                this._removeMappingButton.Enabled = false;
                this._parameterMappingsEditor.Enabled = false;
                return;
            }

            _parameterMappingsEditor.Enabled = true;
            // The cast with as yields null both when no mapping exists for this driver and when
            // the stored mapping isn't a TvfCallMapping, and both cases are treated as no mapping.
            TvfCallMapping selectedTvfCallMapping = GuiStateSingleton.GetInstance().CurrentProject.MappingData.GetGroupableModelElementMapping(_elementToMap, targetDatabaseDriverID) as TvfCallMapping;
            // Exactly one button is enabled: with a mapping present, Create is off and Remove is
            // on; with none, Create is on and Remove is off.
            this._createMappingButton.Enabled = (selectedTvfCallMapping == null);
            this._removeMappingButton.Enabled = !this._createMappingButton.Enabled;
            // Both bindings receive null when there is no mapping.
            this._mappingTargetSelector.BindData(selectedTvfCallMapping);
            this._parameterMappingsEditor.BindData(selectedTvfCallMapping);

            GroupableModelElementMapping selectedMappingForReturnElement = null;
            // The return element mapping is only looked up once a TVF call mapping exists for this
            // driver; otherwise the return element editor is bound to null.
            if((selectedTvfCallMapping != null) && (_elementToMap != null))
            {
                selectedMappingForReturnElement = GuiStateSingleton.GetInstance().CurrentProject.MappingData.GetGroupableModelElementMapping(this._elementToMap.ReturnElement, targetDatabaseDriverID, true);
            }
            this._returnElementMappingsEditor.BindData(selectedMappingForReturnElement);
        }


        /// <summary>
        /// Handles clicking the remove mapping button.
        /// </summary>
        private void HandleRemoveMapping()
        {
            string targetDatabaseDriverID = _databaseTypeComboBox.GetDriverIDOfSelectedTargetDatabase();
            if(string.IsNullOrEmpty(targetDatabaseDriverID))
            {
                return;
            }

            // Nothing is rebound here; the panel changes only when the controller's removal event
            // reaches the handler below and runs the refresh.
            GuiStateSingleton.GetInstance().CurrentProject.MappingData.RemoveGroupableModelElementMapping(_elementToMap, targetDatabaseDriverID);
        }


        /// <summary>
        /// Handles clicking the create mapping button
        /// </summary>
        private void HandleCreateMapping()
        {
            string targetDatabaseDriverID = _databaseTypeComboBox.GetDriverIDOfSelectedTargetDatabase();
            if(string.IsNullOrEmpty(targetDatabaseDriverID))
            {
                return;
            }

            // Only the parameter editor is bound directly; the button states, target selector and
            // return element tab are updated when the controller's added event runs the refresh.
            GroupableModelElementMapping mapping = GuiStateSingleton.GetInstance().CurrentProject.GetOrCreateGroupableModelElementMapping(_elementToMap, targetDatabaseDriverID, false);
            _parameterMappingsEditor.BindData(mapping);
        }
        #endregion

        #region Event handling code
        /// <summary>Handles the SelectedIndexChanged event of the _databaseTypeComboBox control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _databaseTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching database type rebinds everything for the mapping of the newly selected
            // driver.
            this.SelectGroupableModelElementMapping();
        }


        /// <summary>
        /// Handles the GroupableModelElementMappingAdded event of the controller control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs&lt;SD.GalbeRa.ApplicationCore.Mapping.GroupableModelElementMapping&gt;"/> instance containing the event data.</param>
        private void controller_GroupableModelElementMappingAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<GroupableModelElementMapping> e)
        {
            // Elements are compared by reference; events for the definition itself and for its
            // return element both lead to the same refresh for the selected database type, and
            // events for any other element are ignored.
            if(_elementToMap == e.InvolvedElement.MappedElement)
            {
                SelectGroupableModelElementMapping();
            }
            else if(_elementToMap.ReturnElement == e.InvolvedElement.MappedElement)
            {
                // A return-element mapping event may concern any database type, so the panel is
                // refreshed for the selected database type, which rebinds the return tab as well.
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
            // When the selected target isn't a table-valued function, or nothing is selected, tvf
            // is null, so the null-conditional access leaves resultset null as well.
            DBTableValuedFunction tvf = _mappingTargetSelector.SelectedTarget as DBTableValuedFunction;
            DBStoredProcedureResultset resultset = tvf?.Resultset;
            // The parameter editor works against the selected target itself, while the return
            // element editor works against that target's resultset, so the return columns follow
            // whichever function is picked.
            this._parameterMappingsEditor.HandleTargetChanged(_mappingTargetSelector.SelectedTarget);
            this._returnElementMappingsEditor.HandleTargetChanged(resultset);
        }
        #endregion

        #region Class Member Declarations
        #region Designer-placed code
        /// <summary>
        /// Container for designer-created components; it is disposed in Dispose before the base
        /// class disposes the child controls.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        private DevExpress.XtraEditors.SimpleButton _removeMappingButton;
        private DevExpress.XtraEditors.SimpleButton _createMappingButton;
        private SD.GalbeRa.Gui.Controls.FieldMappingsEditor _parameterMappingsEditor;
        private SD.GalbeRa.Gui.Controls.DatabaseTypeSelector _databaseTypeComboBox;
        private DevExpress.XtraEditors.LabelControl label3;
        /// <summary>
        /// A second FieldMappingsEditor instance, placed on the return element tab; it is bound to
        /// the return element's mapping rather than to the TVF call mapping.
        /// </summary>
        private SD.GalbeRa.Gui.Controls.FieldMappingsEditor _returnElementMappingsEditor;
        private SD.GalbeRa.Gui.Controls.MappingTargetSelector _mappingTargetSelector;
        private DevExpress.XtraTab.XtraTabControl _mappingTabs;
        private DevExpress.XtraTab.XtraTabPage _parameterMappingsTab;
        private DevExpress.XtraTab.XtraTabPage _returnElementMappingsTab;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._mappingTargetSelector = new Controls.MappingTargetSelector();
            this._parameterMappingsEditor = new Controls.FieldMappingsEditor();
            this._returnElementMappingsEditor = new Controls.FieldMappingsEditor();
            this._removeMappingButton = new DevExpress.XtraEditors.SimpleButton();
            this._createMappingButton = new DevExpress.XtraEditors.SimpleButton();
            this._databaseTypeComboBox = new Controls.DatabaseTypeSelector();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this._mappingTabs = new DevExpress.XtraTab.XtraTabControl();
            this._parameterMappingsTab = new DevExpress.XtraTab.XtraTabPage();
            this._returnElementMappingsTab = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
            this._mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._mappingTabs)).BeginInit();
            this._mappingTabs.SuspendLayout();
            this._parameterMappingsTab.SuspendLayout();
            this._returnElementMappingsTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainGroupBox
            // 
            this._mainGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._mainGroupBox.Controls.Add(this._mappingTabs);
            this._mainGroupBox.Controls.Add(this._mappingTargetSelector);
            this._mainGroupBox.Controls.Add(this._removeMappingButton);
            this._mainGroupBox.Controls.Add(this._createMappingButton);
            this._mainGroupBox.Controls.Add(this._databaseTypeComboBox);
            this._mainGroupBox.Controls.Add(this.label3);
            this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this._mainGroupBox.Name = "_mainGroupBox";
            this._mainGroupBox.Size = new System.Drawing.Size(623, 583);
            this._mainGroupBox.TabIndex = 0;
            this._mainGroupBox.Text = "Parameter mappings and return element mappings per database type";
            // 
            // _mappingTargetSelector
            // 
            this._mappingTargetSelector.AllowNewTargetCreation = false;
            this._mappingTargetSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._mappingTargetSelector.Location = new System.Drawing.Point(6, 48);
            this._mappingTargetSelector.Name = "_mappingTargetSelector";
            this._mappingTargetSelector.SelectedTarget = null;
            this._mappingTargetSelector.Size = new System.Drawing.Size(506, 24);
            this._mappingTargetSelector.TabIndex = 3;
            this._mappingTargetSelector.TargetSelectionChanged += new System.EventHandler(this._mappingTargetSelector_TargetSelectionChanged);
            // 
            // _parameterMappingsEditor
            // 
            this._parameterMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._parameterMappingsEditor.Location = new System.Drawing.Point(3, 3);
            this._parameterMappingsEditor.Name = "_parameterMappingsEditor";
            this._parameterMappingsEditor.Size = new System.Drawing.Size(597, 465);
            this._parameterMappingsEditor.TabIndex = 0;
            // 
            // _returnElementMappingsEditor
            // 
            this._returnElementMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._returnElementMappingsEditor.Location = new System.Drawing.Point(3, 3);
            this._returnElementMappingsEditor.Name = "_returnElementMappingsEditor";
            this._returnElementMappingsEditor.Size = new System.Drawing.Size(601, 465);
            this._returnElementMappingsEditor.TabIndex = 4;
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
            // _mappingTabs
            // 
            this._mappingTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._mappingTabs.Location = new System.Drawing.Point(5, 79);
            this._mappingTabs.Name = "_mappingTabs";
            this._mappingTabs.SelectedTabPage = this._parameterMappingsTab;
            this._mappingTabs.Size = new System.Drawing.Size(613, 499);
            this._mappingTabs.TabIndex = 5;
            this._mappingTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._parameterMappingsTab,
            this._returnElementMappingsTab});
            // 
            // _parameterMappingsTab
            // 
            this._parameterMappingsTab.Controls.Add(this._parameterMappingsEditor);
            this._parameterMappingsTab.Name = "_parameterMappingsTab";
            this._parameterMappingsTab.Size = new System.Drawing.Size(603, 471);
            this._parameterMappingsTab.Text = "Parameter mappings";
            // 
            // _returnElementMappingsTab
            // 
            this._returnElementMappingsTab.Controls.Add(this._returnElementMappingsEditor);
            this._returnElementMappingsTab.Name = "_returnElementMappingsTab";
            this._returnElementMappingsTab.Size = new System.Drawing.Size(607, 471);
            this._returnElementMappingsTab.Text = "Return element mappings";
            // 
            // TvfCallMappingsEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._mainGroupBox);
            this.Name = "TvfCallMappingsEditor";
            this.Size = new System.Drawing.Size(623, 583);
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
            this._mainGroupBox.ResumeLayout(false);
            this._mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._mappingTabs)).EndInit();
            this._mappingTabs.ResumeLayout(false);
            this._parameterMappingsTab.ResumeLayout(false);
            this._returnElementMappingsTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
