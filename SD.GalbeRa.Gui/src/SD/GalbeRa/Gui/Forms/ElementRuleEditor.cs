/*
 * Modal dialog that edits one setting rule for a named element. The constructor clones the given
 * rule, or a new empty rule when null is passed, so the caller's rule is untouched while editing.
 * OnLoad builds the window and group titles from the element type name and element, then hands the
 * clone to the embedded setting rule editor. OK and Cancel set DialogResult and close the form.
 * EditedRule then returns the embedded editor's rule after OK and the original rule otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
    /// <summary>
    /// Rule editor, editing a single rule, which can also be multi-element rule.
    /// </summary>
    public class ElementRuleEditor : XtraForm
    {
        private string _element;
        private string _elementTypeName;
        private FrameworkSettingTargetElementType _targetElementType;
        private SettingRule _ruleToEdit;
        /// <summary>
        /// The rule EditedRule returns unless the dialog ended with OK.
        /// </summary>
        private SettingRule _originalRule;
        private IContainer components;
        private SettingRuleEditor _settingRuleEditor;
        private GroupControl _mainGroupBox;
        private SimpleButton _okButton;
        private SimpleButton _cancelButton;
        private Panel panel1;

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="element">The element / or multielement as specified.</param>
        /// <param name="targetElementType">Type of the target element.</param>
        /// <param name="ruleToEdit">The rule to edit.</param>
        /// <param name="elementTypeName">Name of the element type, if any</param>
        public ElementRuleEditor(string element, FrameworkSettingTargetElementType targetElementType, SettingRule ruleToEdit, string elementTypeName)
        {
            InitializeComponent();
            _element = element;
            _elementTypeName = elementTypeName ?? string.Empty;
            _targetElementType = targetElementType;
            // A null rule becomes a new empty one, so EditedRule never returns null after a
            // cancel.
            _originalRule = ruleToEdit ?? new SettingRule();
            // Editing a clone keeps the caller's rule unchanged if the dialog is cancelled.
            _ruleToEdit = _originalRule.Clone();
            this.Icon = Resources.AppIcon_v5;
        }


        /// <summary>
        /// Called when [load].
        /// </summary>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);
            // Prefixes the designer title with the type name, e.g. 'Field' gives 'Field Rule
            // Editor'.
            this.Text = string.Format("{0} {1}", _elementTypeName, this.Text);
            // With type 'Field' and element 'Name', the caption becomes "Edit the rule for field
            // 'Name'".
            this._mainGroupBox.Text += string.Format(" {0} '{1}'", _elementTypeName.ToLowerInvariant(), _element);
            // The embedded editor receives the clone, not the original rule.
            _settingRuleEditor.SetData(_targetElementType, _ruleToEdit);
        }


        /// <summary>
        /// Handles the Click event of the _okButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void _okButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }


        /// <summary>
        /// Handles the Click event of the _cancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        
        /// <summary>
        /// Gets the edited rule.
        /// </summary>
        /// <value>The edited rule.</value>
        internal SettingRule EditedRule
        {
            get
            {
                // Read after the dialog closes; any result other than OK, including closing the
                // window, yields the original rule.
                return (this.DialogResult == DialogResult.OK) ? _settingRuleEditor.RuleToEdit : _originalRule;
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
        /// Builds the layout. The Cancel button has CausesValidation off, so a failing validation
        /// in the editor can't block cancelling. Enter and Escape map to OK and Cancel through
        /// AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this._mainGroupBox = new GroupControl();
            this._settingRuleEditor = new SettingRuleEditor();
            this._okButton = new SimpleButton();
            this._cancelButton = new SimpleButton();
            this.panel1 = new Panel();
            ((ISupportInitialize)(this._mainGroupBox)).BeginInit();
            this._mainGroupBox.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainGroupBox
            // 
            this._mainGroupBox.AutoSize = true;
            this._mainGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._mainGroupBox.Controls.Add(this._settingRuleEditor);
            this._mainGroupBox.Dock = DockStyle.Fill;
            this._mainGroupBox.Location = new Point(0, 0);
            this._mainGroupBox.Name = "_mainGroupBox";
            this._mainGroupBox.Size = new Size(469, 170);
            this._mainGroupBox.TabIndex = 1;
            this._mainGroupBox.Text = "Edit the rule for";
            // 
            // _settingRuleEditor
            // 
            this._settingRuleEditor.AutoScroll = true;
            this._settingRuleEditor.AutoSize = true;
            this._settingRuleEditor.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._settingRuleEditor.Dock = DockStyle.Fill;
            this._settingRuleEditor.Location = new Point(2, 23);
            this._settingRuleEditor.Name = "_settingRuleEditor";
            this._settingRuleEditor.Size = new Size(465, 145);
            this._settingRuleEditor.TabIndex = 0;
            // 
            // _okButton
            // 
            this._okButton.Anchor = AnchorStyles.Bottom;
            this._okButton.Location = new Point(151, 11);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new Size(75, 23);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.Click += new EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = AnchorStyles.Bottom;
            this._cancelButton.CausesValidation = false;
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new Point(243, 11);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(75, 23);
            this._cancelButton.TabIndex = 2;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new EventHandler(this._cancelButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._cancelButton);
            this.panel1.Controls.Add(this._okButton);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 170);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(469, 42);
            this.panel1.TabIndex = 3;
            // 
            // ElementRuleEditor
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(469, 212);
            this.Controls.Add(this._mainGroupBox);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MinimumSize = new Size(471, 238);
            this.Name = "ElementRuleEditor";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Rule Editor";
            ((ISupportInitialize)(this._mainGroupBox)).EndInit();
            this._mainGroupBox.ResumeLayout(false);
            this._mainGroupBox.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
