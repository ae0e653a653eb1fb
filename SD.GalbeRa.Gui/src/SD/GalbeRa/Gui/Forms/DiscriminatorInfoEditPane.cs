/*
 * Edits the discriminator field and discriminator value of one entity within an inheritance
 * sub-hierarchy. BindData must run first: it stores the entity and sub-hierarchy that every
 * handler reads, fills the field lookup from the hierarchy root's candidate fields, and enables
 * field selection only when the edited entity is the root. Choosing a field writes it to the root
 * and enables or clears the value box. Leaving the value box validates the text: a failure cancels
 * the focus change and shows the reason, and on success the text is converted to the field's type
 * and stored on the entity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.Gui.Forms
{
    /// <summary>
    /// Pane control which is used as editor to edit the discriminator (value) information of a selected entity
    /// </summary>
    public class DiscriminatorInfoEditPane : XtraUserControl
    {
        private EntityDefinition _editedEntity;
        /// <summary>
        /// The sub-hierarchy whose root owns the discriminator field and whose known values the new
        /// value must not clash with.
        /// </summary>
        private SubHierarchyView _subHierarchy;
        private IContainer components;
        private LabelControl label1;
        private TextEdit _entityNameTextBox;
        private LabelControl label2;
        private LabelControl label3;
        private TextEdit _discriminatorValueTextBox;
        private GroupControl groupBox1;
        private BindingSource _discriminatorFieldBindingSource;
        private GridLookUpEdit _discriminatorFieldLookup;
        private GridView _discriminatorFieldLookupView;
        private GridColumn colName;
        private GridColumn colFieldType;
        private ErrorProvider _mainErrorProvider;

        /// <summary>
        /// CTor
        /// </summary>
        public DiscriminatorInfoEditPane()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Binds the editor's data to the editedEntity object.
        /// </summary>
        /// <param name="editedEntity">The edited entity.</param>
        /// <param name="subHierarchy">The inheritance sub hierarchy of which editedEntity is a part of</param>
        public void BindData(EntityDefinition editedEntity, SubHierarchyView subHierarchy)
        {
            // Clears any error text left over from an entity bound earlier.
            _discriminatorValueTextBox.ErrorText = string.Empty;
            _editedEntity = editedEntity;
            _subHierarchy = subHierarchy;
            _entityNameTextBox.Text = _editedEntity.FullName;
            _discriminatorValueTextBox.Text = _editedEntity.DiscriminatorValue == null ? string.Empty : _editedEntity.DiscriminatorValue.ToString();
            _discriminatorFieldBindingSource.DataSource = _subHierarchy.HierarchyRoot.GetPotentialDiscriminatorFields();
            // Only the hierarchy root may choose the discriminator field; other entities just see
            // the root's choice.
            _discriminatorFieldLookup.Enabled = _subHierarchy.HierarchyRoot == _editedEntity;
            // The handler is detached while EditValue is loaded, so showing the root's current
            // field doesn't call SetDiscriminatorField or clear the value text.
            _discriminatorFieldLookup.EditValueChanged -= new EventHandler(_discriminatorFieldLookup_EditValueChanged);
            _discriminatorFieldLookup.EditValue = _subHierarchy.HierarchyRoot.DiscriminatorField;
            _discriminatorFieldLookup.EditValueChanged += new EventHandler(_discriminatorFieldLookup_EditValueChanged);
            // Without a field there is no type to convert the text to, so the value box stays
            // disabled.
            _discriminatorValueTextBox.Enabled = _discriminatorFieldLookup.EditValue != null;
        }

        /// <summary>
        /// Validates the discriminator value.
        /// </summary>
        /// <returns>true if value validates, false otherwise.</returns>
        private bool ValidateDiscriminatorValue()
        {
            if(_discriminatorValueTextBox.Text.Trim().Length <= 0)
            {
                // empty value is valid
                return true;
            }
            bool result = true;
            string reason = string.Empty;
            // The cast passes null through, and the null case is handled just below.
            IFieldElementCore selectedField = (IFieldElementCore)_discriminatorFieldLookup.EditValue;
            if(selectedField == null)
            {
                reason = "No discriminator field specified.";
                result = false;
            }
            else
            {
                // value has to be castable to the field's type
                object typedValue = CoreUtils.ConvertDiscriminatorValueToRealType(selectedField.FieldType.RepresentedType, _discriminatorValueTextBox.Text);
                // A null conversion result means the text can't be read as the field's represented
                // type.
                if( typedValue == null )
                {
                    reason = string.Format("The value '{0}' is not compatible with the discriminator field specified", _discriminatorValueTextBox.Text);
                    result = false;
                }
                else
                {
                    // check if the value is a comparison w.r.t. case conversion with an already known value. If so, it's not valid.
                    string currentDiscriminatorValueAsString = _editedEntity.DiscriminatorValue == null ? string.Empty : _editedEntity.DiscriminatorValue.ToString().ToLowerInvariant();
                    // The strings are compared lower-cased, so re-entering the entity's own value
                    // in another case, e.g. 'ABC' when the current value is 'abc', skips the
                    // uniqueness check and doesn't clash with itself.
                    if(typedValue.ToString().ToLowerInvariant() != currentDiscriminatorValueAsString)
                    {
                        // value changed. Check if the knownvalues list contains a value which is equal (ignore case) to the new value. If so, we can't use it
                        // here. Discriminator values within a sub-hierarchy have to be unique.
                        result = !_subHierarchy.GetAllDiscriminatorValuesKnownInSubHierarchy().Any(v => v != null && v.ToString().ToLowerInvariant() == typedValue.ToString().ToLowerInvariant());
                        if(!result)
                        {
                            reason = string.Format("The value '{0}' is already in use. Discriminator values have to be unique within a sub-hierarchy.", _discriminatorValueTextBox.Text);
                        }
                    }
                }
            }
            
            if(!result)
            {
                // The reason is shown through the editor's ErrorText, and Validating uses the
                // false result to keep focus in the box.
                _discriminatorValueTextBox.ErrorText = "The specified discriminator value is invalid: " + reason;
            }
            return result;
        }

        /// <summary>
        /// Validating the discriminator value. Discriminator value CAN be null,
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">void</param>
        private void _discriminatorValueTextBox_Validating(object sender, CancelEventArgs e)
        {
            // check if it validates against the discriminator field lookup's value.
            e.Cancel = !ValidateDiscriminatorValue();
        }


        /// <summary>
        /// Event handler which is called when the edit value of the discriminator field lookup has changed. Will set the discriminator's value
        /// and field to the new value.
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">void</param>
        private void _discriminatorFieldLookup_EditValueChanged(object sender, EventArgs e)
        {
            // With no field selected, the value box is disabled and emptied, because a value
            // without a field can't be validated.
            _discriminatorValueTextBox.Enabled = _discriminatorFieldLookup.EditValue != null;
            if (!_discriminatorValueTextBox.Enabled)
            {
                // no value ctrl. clear text
                _discriminatorValueTextBox.Text = string.Empty;
            }
            IFieldElementCore newDiscriminatorField = (IFieldElementCore)_discriminatorFieldLookup.EditValue;
            // The field is stored only on the root, matching the lookup being enabled only for the
            // root.
            if(_subHierarchy.HierarchyRoot == _editedEntity)
            {
                _editedEntity.SetDiscriminatorField(newDiscriminatorField);
            }
        }


        /// <summary>
        /// Called when _discriminatorValueTextBox is validated.
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">void</param>
        private void _discriminatorValueTextBox_Validated(object sender, EventArgs e)
        {
            IFieldElementCore field = (IFieldElementCore)_discriminatorFieldLookup.EditValue;
            if(field == null)
            {
                return;
            }
            // The text is converted again with the same call used by validation, so the entity
            // stores the converted object rather than the raw text.
            if(ValidateDiscriminatorValue())
            {
                _editedEntity.DiscriminatorValue = CoreUtils.ConvertDiscriminatorValueToRealType(field.FieldType.RepresentedType, _discriminatorValueTextBox.Text);
            }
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
        /// Builds the layout and wires the value box's Validating and Validated handlers. The
        /// lookup's EditValueChanged handler is attached only in BindData, and the binding source's
        /// type-only DataSource supplies the column schema until BindData replaces it with real
        /// fields.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.label1 = new LabelControl();
            this._entityNameTextBox = new TextEdit();
            this.label2 = new LabelControl();
            this.label3 = new LabelControl();
            this._discriminatorValueTextBox = new TextEdit();
            this.groupBox1 = new GroupControl();
            this._discriminatorFieldLookup = new GridLookUpEdit();
            this._discriminatorFieldBindingSource = new BindingSource(this.components);
            this._discriminatorFieldLookupView = new GridView();
            this.colName = new GridColumn();
            this.colFieldType = new GridColumn();
            this._mainErrorProvider = new ErrorProvider(this.components);
            ((ISupportInitialize)(this._entityNameTextBox.Properties)).BeginInit();
            ((ISupportInitialize)(this._discriminatorValueTextBox.Properties)).BeginInit();
            ((ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this._discriminatorFieldLookup.Properties)).BeginInit();
            ((ISupportInitialize)(this._discriminatorFieldBindingSource)).BeginInit();
            ((ISupportInitialize)(this._discriminatorFieldLookupView)).BeginInit();
            ((ISupportInitialize)(this._mainErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(8, 27);
            this.label1.Name = "label1";
            this.label1.Size = new Size(28, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Entity";
            // 
            // _entityNameTextBox
            // 
            this._entityNameTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this._entityNameTextBox.Location = new Point(116, 24);
            this._entityNameTextBox.Name = "_entityNameTextBox";
            this._entityNameTextBox.Properties.ReadOnly = true;
            this._entityNameTextBox.Size = new Size(672, 20);
            this._entityNameTextBox.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new Point(8, 50);
            this.label2.Name = "label2";
            this.label2.Size = new Size(86, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Discriminator Field";
            // 
            // label3
            // 
            this.label3.Location = new Point(448, 50);
            this.label3.Name = "label3";
            this.label3.Size = new Size(90, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Discriminator Value";
            // 
            // _discriminatorValueTextBox
            // 
            this._discriminatorValueTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this._discriminatorValueTextBox.Location = new Point(544, 47);
            this._discriminatorValueTextBox.Name = "_discriminatorValueTextBox";
            this._discriminatorValueTextBox.Size = new Size(244, 20);
            this._discriminatorValueTextBox.TabIndex = 3;
            this._discriminatorValueTextBox.Validating += new CancelEventHandler(this._discriminatorValueTextBox_Validating);
            this._discriminatorValueTextBox.Validated += new EventHandler(this._discriminatorValueTextBox_Validated);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._discriminatorFieldLookup);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this._discriminatorValueTextBox);
            this.groupBox1.Controls.Add(this._entityNameTextBox);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(794, 73);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.Text = "Selected entity discriminator information";
            // 
            // _discriminatorFieldLookup
            // 
            this._discriminatorFieldLookup.EditValue = "";
            this._discriminatorFieldLookup.Location = new Point(116, 47);
            this._discriminatorFieldLookup.Name = "_discriminatorFieldLookup";
            this._discriminatorFieldLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._discriminatorFieldLookup.Properties.DataSource = this._discriminatorFieldBindingSource;
            this._discriminatorFieldLookup.Properties.DisplayMember = "FullNameWithContainerAndTypeName";
            this._discriminatorFieldLookup.Properties.NullText = "<Please select a discriminator field>";
            this._discriminatorFieldLookup.Properties.View = this._discriminatorFieldLookupView;
            this._discriminatorFieldLookup.Size = new Size(298, 20);
            this._discriminatorFieldLookup.TabIndex = 4;
            // 
            // _discriminatorFieldBindingSource
            // 
            this._discriminatorFieldBindingSource.DataSource = typeof(IFieldElementCore);
            // 
            // _discriminatorFieldLookupView
            // 
            this._discriminatorFieldLookupView.Columns.AddRange(new GridColumn[] {
            this.colName,
            this.colFieldType});
            this._discriminatorFieldLookupView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            this._discriminatorFieldLookupView.Name = "_discriminatorFieldLookupView";
            this._discriminatorFieldLookupView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._discriminatorFieldLookupView.OptionsView.ShowGroupPanel = false;
            // 
            // colName
            // 
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 365;
            // 
            // colFieldType
            // 
            this.colFieldType.FieldName = "FieldType";
            this.colFieldType.Name = "colFieldType";
            this.colFieldType.OptionsColumn.ReadOnly = true;
            this.colFieldType.Visible = true;
            this.colFieldType.VisibleIndex = 1;
            this.colFieldType.Width = 530;
            // 
            // _mainErrorProvider
            // 
            this._mainErrorProvider.ContainerControl = this;
            // 
            // DiscriminatorInfoEditPane
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "DiscriminatorInfoEditPane";
            this.Size = new Size(794, 73);
            ((ISupportInitialize)(this._entityNameTextBox.Properties)).EndInit();
            ((ISupportInitialize)(this._discriminatorValueTextBox.Properties)).EndInit();
            ((ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this._discriminatorFieldLookup.Properties)).EndInit();
            ((ISupportInitialize)(this._discriminatorFieldBindingSource)).EndInit();
            ((ISupportInitialize)(this._discriminatorFieldLookupView)).EndInit();
            ((ISupportInitialize)(this._mainErrorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
