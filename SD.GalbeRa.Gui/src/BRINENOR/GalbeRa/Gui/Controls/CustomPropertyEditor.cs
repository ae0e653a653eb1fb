/*
 * Shows a CustomProperties collection in a DevExpress grid and writes the user's edits back into
 * it. VisualizeCustomProperties stores the collection and binds the grid to a list of bindable
 * wrappers built from it. Adds and removes change the stored collection and then rebind the grid
 * so the rows match. Value edits made in the grid come back through each wrapper's ValueChanged
 * event. Every change sets IsManuallyChanged and calls MarkContentAsChanged.
 * VisualizeCustomProperties must run before any button is used, because the handlers read the
 * stored collection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Controls
{
    /// <summary>
    /// Usercontrol which visualizes a custom properties list and provides editing support. Set the custom properties 
    /// to visualize and the user is able to add new custom properties and overwrite found ones. 
    /// </summary>
    /// <remarks>This control is designed for BRINENOR.GalbeRa.GUI internal use</remarks>
    internal class CustomPropertyEditor : XtraUserControl
    {
        #region Class member declarations
        private CustomProperties _propertiesToEdit;		// properties we will show, edit & work with
        private GroupControl _customPropertiesGroupBox;
        private SimpleButton _newCustomPropertyButton;
        private SimpleButton _removeCustomProperties;
        private System.ComponentModel.Container components = null;
        private GridView _mainView;
        private GridColumn _nameColumn;
        private GridColumn _valueColumn;
        private BetterXtraGrid _mainGrid;		// main grid control with the custom properties.
        #endregion


        /// <summary> 
        /// Default C'Tor 
        /// </summary>
        public CustomPropertyEditor()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Sets the custom properties to visualize, represented by propertiesToEdit
        /// </summary>
        /// <param name="propertiesToEdit">list of custom properties to show and edit</param>
        public void VisualizeCustomProperties(CustomProperties propertiesToEdit)
        {
            _propertiesToEdit = propertiesToEdit;
            AddCustomProperties();
        }


        /// <summary>
        /// Adds the set of custom properties to the list of visualized properties
        /// </summary>
        private void AddCustomProperties()
        {
            // Fetches the wrapper list from the collection again. Each wrapper is hooked to
            // customPropertyValueChanged so that grid edits flow back to the collection by key.
            List<BindableCustomProperty> customProperties = _propertiesToEdit.GetBindableCustomProperties();
            foreach(BindableCustomProperty property in customProperties)
            {
                property.ValueChanged += customPropertyValueChanged;
            }
            // Assigning the new list as the data source is what makes additions and removals
            // appear in the grid. The collection itself is not bound to the grid, so nothing else
            // refreshes the rows.
            _mainGrid.DataSource = customProperties;
        }



        /// <summary>
        /// Handles new custom property request 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _newCustomPropertyButton_Click(object sender, EventArgs e)
        {
            // The loop ends on Cancel through break, or once a name not already in the collection
            // has been added. A duplicate name leaves repeat false, so the dialog opens again. For
            // example, entering an existing key asks for a new one instead of overwriting that
            // property.
            bool repeat = false;
            do
            {
                string name, value;
                using(NewCustomPropertyInput newPropertyInputDialog = new NewCustomPropertyInput())
                {
                    if(newPropertyInputDialog.ShowDialog(this) == DialogResult.Cancel)
                    {
                        break;
                    }
                    name = newPropertyInputDialog.Key;
                    value = newPropertyInputDialog.Value;
                }
                if(!_propertiesToEdit.ContainsKey(name))
                {
                    repeat = true;
                    _propertiesToEdit.Add(name, value);
                    _propertiesToEdit.IsManuallyChanged = true;
                    // The collection is changed first and the grid is rebound afterwards, so the
                    // new row shows up before listeners are told the content changed.
                    AddCustomProperties();
                    _propertiesToEdit.MarkContentAsChanged();
                }
            } while(!repeat);
        }


        /// <summary>
        /// Handles custom property removal requests
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _removeCustomProperties_Click(object sender, EventArgs e)
        {
            if(_mainView.SelectedRowsCount <= 0)
            {
                return;
            }
            // Row handles are resolved against the list that is still bound. Removing keys from
            // the collection inside this loop therefore does not shift the rows being read. The
            // grid is rebound only after every selected key has been removed.
            foreach(int rowIndex in _mainView.GetSelectedRows())
            {
                BindableCustomProperty toRemove = _mainView.GetRow(rowIndex) as BindableCustomProperty;
                _propertiesToEdit.Remove(toRemove.Key);
                _propertiesToEdit.IsManuallyChanged = true;
            }
            AddCustomProperties();
            _propertiesToEdit.MarkContentAsChanged();
        }


        /// <summary>
        /// Handles almost anything after a custom property's value is changed in the custom property editor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void customPropertyValueChanged(object sender, EventArgs e)
        {
            BindableCustomProperty changedProperty = (BindableCustomProperty)sender;
            // The value is written back by key. The Name column has AllowEdit set to false, so a
            // wrapper's key stays the one it was created with.
            _propertiesToEdit[changedProperty.Key] = changedProperty.Value;
            _propertiesToEdit.IsManuallyChanged = true;
            _propertiesToEdit.MarkContentAsChanged();
        }


        private void _mainView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // The remove button starts disabled in the designer and is enabled only while at least
            // one row is selected.
            _removeCustomProperties.Enabled = (_mainView.SelectedRowsCount > 0);
        }


        /// <summary>
        /// Gets or sets the name of the custom property editor's group
        /// </summary>
        public string GroupName
        {
            get { return _customPropertiesGroupBox.Text; }
            set { _customPropertiesGroupBox.Text = value; }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _customPropertiesGroupBox = new DevExpress.XtraEditors.GroupControl();
            _mainGrid = new BetterXtraGrid();
            _mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            _nameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            _valueColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            _newCustomPropertyButton = new DevExpress.XtraEditors.SimpleButton();
            _removeCustomProperties = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)_customPropertiesGroupBox).BeginInit();
            _customPropertiesGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_mainGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_mainView).BeginInit();
            this.SuspendLayout();
            // 
            // _customPropertiesGroupBox
            // 
            _customPropertiesGroupBox.Controls.Add(_mainGrid);
            _customPropertiesGroupBox.Controls.Add(_newCustomPropertyButton);
            _customPropertiesGroupBox.Controls.Add(_removeCustomProperties);
            _customPropertiesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _customPropertiesGroupBox.Location = new System.Drawing.Point(0, 0);
            _customPropertiesGroupBox.Name = "_customPropertiesGroupBox";
            _customPropertiesGroupBox.Size = new System.Drawing.Size(621, 504);
            _customPropertiesGroupBox.TabIndex = 15;
            _customPropertiesGroupBox.Text = "Custom properties";
            // 
            // _mainGrid
            // 
            _mainGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _mainGrid.Cursor = Cursors.Default;
            _mainGrid.Location = new System.Drawing.Point(6, 26);
            _mainGrid.MainView = _mainView;
            _mainGrid.Name = "_mainGrid";
            _mainGrid.Size = new System.Drawing.Size(609, 441);
            _mainGrid.TabIndex = 3;
            _mainGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _mainView });
            // 
            // _mainView
            // 
            _mainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _nameColumn, _valueColumn });
            _mainView.GridControl = _mainGrid;
            _mainView.Name = "_mainView";
            _mainView.OptionsBehavior.Editable = true;
            _mainView.OptionsBehavior.ReadOnly = false;
            _mainView.OptionsCustomization.AllowGroup = false;
            _mainView.OptionsSelection.MultiSelect = true;
            _mainView.OptionsView.ShowGroupPanel = false;
            _mainView.SelectionChanged += _mainView_SelectionChanged;
            // 
            // _nameColumn
            // 
            _nameColumn.Caption = "Name";
            _nameColumn.FieldName = "Key";
            _nameColumn.Name = "_nameColumn";
            _nameColumn.OptionsColumn.AllowEdit = false;
            _nameColumn.Visible = true;
            _nameColumn.VisibleIndex = 0;
            // 
            // _valueColumn
            // 
            _valueColumn.Caption = "Value";
            _valueColumn.FieldName = "Value";
            _valueColumn.Name = "_valueColumn";
            _valueColumn.Visible = true;
            _valueColumn.VisibleIndex = 1;
            // 
            // _newCustomPropertyButton
            // 
            _newCustomPropertyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _newCustomPropertyButton.Location = new System.Drawing.Point(6, 473);
            _newCustomPropertyButton.Name = "_newCustomPropertyButton";
            _newCustomPropertyButton.Size = new System.Drawing.Size(79, 25);
            _newCustomPropertyButton.TabIndex = 1;
            _newCustomPropertyButton.Text = "&New...";
            _newCustomPropertyButton.Click += _newCustomPropertyButton_Click;
            // 
            // _removeCustomProperties
            // 
            _removeCustomProperties.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _removeCustomProperties.Enabled = false;
            _removeCustomProperties.Location = new System.Drawing.Point(104, 473);
            _removeCustomProperties.Name = "_removeCustomProperties";
            _removeCustomProperties.Size = new System.Drawing.Size(111, 25);
            _removeCustomProperties.TabIndex = 1;
            _removeCustomProperties.Text = "&Remove selected";
            _removeCustomProperties.Click += _removeCustomProperties_Click;
            // 
            // CustomPropertyEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(_customPropertiesGroupBox);
            this.Name = "CustomPropertyEditor";
            this.Size = new System.Drawing.Size(621, 504);
            ((System.ComponentModel.ISupportInitialize)_customPropertiesGroupBox).EndInit();
            _customPropertiesGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_mainGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)_mainView).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
