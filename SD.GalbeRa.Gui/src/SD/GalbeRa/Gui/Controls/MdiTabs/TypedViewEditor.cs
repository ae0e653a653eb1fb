/*
 * Edits a typed view as an MDI child, in one of two modes fixed at construction: bound to one
 * given typed view, or empty until EditTypedView supplies one. PerformOnLoad subscribes to the
 * project controller's typed view changed and removed events, then pushes the current view into
 * the fields editor, the binding source, the mappings editor and the code generation info editor.
 * Dispose removes the same two handlers. In empty mode, removing the edited view clears it and
 * brings back the select label, while Removed or FieldIndexes changes refresh the code generation
 * info list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Control which is the editor for Typed Views. When in 'empty' mode,
	/// it provides a GUI to select a typed view in the project to edit.
	/// </summary>
	internal class TypedViewEditor : DevExpress.XtraEditors.XtraUserControl, IEditorForm, IMdiChild, IIconProvider
	{
		#region Class member declarations
		/// <summary>
		/// The typed view currently bound to the UI; null means nothing is edited and only the
		/// select label is visible.
		/// </summary>
		TypedViewDefinition _editedTypedView;
		/// <summary>
		/// True when constructed with a non-null view; in that mode EditTypedView throws and
		/// removal events are ignored.
		/// </summary>
		bool _inSpecificTypedViewMode;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.BindingSource _typedViewBindingSource;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private System.Windows.Forms.Panel _topLayoutPanel;
		private GroupNameEditor _groupNameComboBox;
		private DevExpress.XtraEditors.TextEdit _typedViewNameTextBox;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private FieldsEditor _fieldsEditor;
		private GroupableModelElementMappingsEditor _typedViewMappingsEditor;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
		private DevExpress.XtraEditors.SimpleButton _locateElementInProjectExplorerButton;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private DevExpress.XtraEditors.LabelControl _selectLabel;
		private DevExpress.XtraTab.XtraTabControl _editorTabs;
		private DevExpress.XtraTab.XtraTabPage _fieldsTab;
		private DevExpress.XtraTab.XtraTabPage _mappingsTab;
		private DevExpress.XtraTab.XtraTabPage _codeGenInfoTab;
		#endregion

		#region Class specific constructors and destructor
		/// <summary>
		/// CTor. No typed view is edited until one is selected.
		/// </summary>
		internal TypedViewEditor(string title) : this((TypedViewDefinition)null)
		{
			this.Text = title;
            // Runs after the chained constructor, so this icon replaces the one assigned there.
            Icon = Resources.EditTypedViewIcon_v5;
        }

		/// <summary>
		/// CTor
		/// </summary>
		internal TypedViewEditor(TypedViewDefinition toEdit)
		{
			_editedTypedView = toEdit;
			// The mode is derived once here and never changes afterwards.
			_inSpecificTypedViewMode = _editedTypedView != null;
			// Must run before the error provider and binding calls below, which use fields created
			// inside InitializeComponent.
			InitializeComponent();
            Icon = Resources.TypedViewIcon_v5;
		    _mainErrorProvider.SetIconAlignment(this._typedViewNameTextBox, ErrorIconAlignment.MiddleLeft);
		    _mainErrorProvider.SetIconAlignment(this._groupNameComboBox, ErrorIconAlignment.MiddleLeft);
			// The FullName binding goes through the binding source, which holds only the
			// TypedViewDefinition type until BindTypedViewToUI gives it the instance.
			if(_inSpecificTypedViewMode)
			{
				// when the editor is only called to edit the given typed view, rebind the name field directly to the
				// element name. 
				this.DataBindings.Add(new Binding("Text", _typedViewBindingSource, "FullName", true));
			}
			// With no view, this shows the select label and hides the tabs and the top name/group
			// panel.
			ShowHideControls(_inSpecificTypedViewMode);
		}
		#endregion

		#region Class overridden method
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Removes the handlers attached in PerformOnLoad, so the controller's events no
				// longer reference this disposed editor; removing a handler that was never added
				// has no effect.
				var projectController = GuiStateSingleton.GetInstance().ProjectController;
				if(projectController!=null)
				{
					projectController.TypedViewDefinitionChanged -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_TypedViewDefinitionChanged);
					projectController.TypedViewDefinitionRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<TypedViewDefinition>>(controller_TypedViewDefinitionRemoved);
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Class overridden methods from EditorForm
        /// <summary>
        /// Activates parts of an editor as specified by the given hint and source location
        /// </summary>
        /// <param name="editorHint">The editor hint.</param>
        /// <param name="representedObject">The represented object.</param>
        public void ActivateEditorPart(SourceLocationEditorHintType editorHint, object representedObject = null)
        {
            // Null when representedObject is not a field element; the tab still switches but
            // nothing is selected in it.
            var fieldDefinitionToSelect = representedObject as IFieldElementCore;
            // Hints not listed here leave the editor unchanged.
            switch (editorHint)
            {
                case SourceLocationEditorHintType.PK:
                case SourceLocationEditorHintType.Fields:
                    this._editorTabs.SelectedTabPage = _fieldsTab;
                    if (fieldDefinitionToSelect != null)
                    {
                        this._fieldsEditor.SelectField(fieldDefinitionToSelect);
                    }
                    break;
                case SourceLocationEditorHintType.Mappings:
                    this._editorTabs.SelectedTabPage = _mappingsTab;
                    if (fieldDefinitionToSelect != null)
                    {
                        this._typedViewMappingsEditor.SelectFieldMapping(fieldDefinitionToSelect);
                    }
                    break;
                case SourceLocationEditorHintType.CodeGenerationInfo:
                    this._editorTabs.SelectedTabPage = _codeGenInfoTab;
                    // Unlike the other cases, representedObject is passed on as is, even when it
                    // is null or not a field.
                    this._codeGenerationInfoEditor.SelectElement(representedObject);
                    break;
            }

        }

        /// <summary>
        /// Fills the form with data. Called by the project controller when this form is added to the project / opened from file.
        /// </summary>
        public void PerformOnLoad()
        {
			var projectController = GuiStateSingleton.GetInstance().ProjectController;
			// Without a controller no events are hooked and no defaults function is set, but
			// binding still runs.
			if(projectController!=null)
			{
				projectController.TypedViewDefinitionChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(controller_TypedViewDefinitionChanged);
				projectController.TypedViewDefinitionRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<TypedViewDefinition>>(controller_TypedViewDefinitionRemoved);
                // The lambda captures the controller and reads ControlledProject on each call
                // rather than once here.
                _codeGenerationInfoEditor.GetDefaultsContainerForElementTypeFunc = et => projectController.ControlledProject.GetDefaultsForTargetElementType(et);
			}
            BindTypedViewToUI();
        }
		#endregion

		#region Class public methods
		/// <summary>
		/// Edits the typed view.
		/// </summary>
		/// <param name="typedViewToEdit">The typed view to edit.</param>
		internal void EditTypedView(TypedViewDefinition typedViewToEdit)
		{
			if(_inSpecificTypedViewMode)
			{
				// An editor created for one specific view stays on that view for its whole life.
				throw new InvalidOperationException("The typed view editor is in specific typed view mode, can't be set to edit another typed view.");
			}
			if(typedViewToEdit==null)
			{
				// A null argument keeps the current view and visibility unchanged instead of
				// clearing the editor.
				return;
			}
			_editedTypedView = typedViewToEdit;
			// Binding happens before the controls are made visible, so they never show stale data.
			BindTypedViewToUI();
			ShowHideControls(true);
		}
		#endregion

		#region Class private methods
		private void BindTypedViewToUI()
		{
			// no view in edit
			if(_editedTypedView == null)
			{
				// In empty mode PerformOnLoad reaches this before any selection; EditTypedView
				// binds later.
				return;
			}
            _fieldsEditor.BindData(this._editedTypedView);
			// Replaces the type placeholder set in InitializeComponent, so the name and group
			// bindings and the error provider now read this instance.
			this._typedViewBindingSource.DataSource = this._editedTypedView;
			this._typedViewMappingsEditor.BindData(this._editedTypedView);
			RefreshCodeGenerationInfoEditor();
		}

		/// <summary>
		/// Refreshes the code generation info editor.
		/// </summary>
		private void RefreshCodeGenerationInfoEditor()
		{
			if(_editedTypedView == null)
			{
				return;
			}
			// Rebuilds the list from the view's current targets, so elements added or removed
			// since the last bind appear.
			_codeGenerationInfoEditor.RefreshElements(_editedTypedView.GetAllContainedOutputSettingValuesTargets());
		}
		
		/// <summary>
		/// Shows/hides the control which contains the main widgets of this editor. It hides the control when the typedview is null,
		/// and visa versa.
		/// </summary>
		private void ShowHideControls(bool enable)
		{
			// The select label and the editing area are always shown opposite to each other.
			this._selectLabel.Visible = !enable;
			this._editorTabs.Visible = enable;
			this._topLayoutPanel.Visible = enable;
		}

		/// <summary>
		/// Handles the TypedViewDefinitionRemoved event of the EditedProject control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ProjectElementAddedRemovedEventArgs"/> instance containing the event data.</param>
		void controller_TypedViewDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<TypedViewDefinition> e)
		{
			if(_inSpecificTypedViewMode)
			{
				// In specific mode the view stays assigned even if it is removed from the project.
				return;
			}
			// clear the selection as the removed typed view was the typed view currently being edited
			if(ReferenceEquals(e.InvolvedElement, _editedTypedView))
			{
				_editedTypedView = null;
				ShowHideControls(false);
			}
		}


		/// <summary>
		/// Handles the TypedViewDefinitionChanged event of the EditedProject control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs"/> instance containing the event data.</param>
		void controller_TypedViewDefinitionChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// The event data is not checked for which typed view changed, so a Removed or
			// FieldIndexes change on any typed view refreshes this editor's list; other change
			// types are ignored.
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.Removed:
				case GroupableModelElementChangeType.FieldIndexes:
					RefreshCodeGenerationInfoEditor();
					break;
			}
		}
        #endregion


        void IMdiChild.PerformOnClosing(CancelEventArgs e)
        {
			// Only specific mode clears the view's errors; e is never cancelled, so closing always
			// proceeds.
			if(_inSpecificTypedViewMode)
			{
				_editedTypedView.ClearErrors();
			}
		}

		void IMdiChild.PerformOnClosed()
		{
			// intentionally left empty
		}

		void IMdiChild.PerformOnGotFocus()
		{
			// intentionally left empty
		}

		void IMdiChild.PerformOnLostFocus()
		{
			// intentionally left empty
		}

        /// <summary>
        /// Set in the constructors: TypedViewIcon_v5 by default, EditTypedViewIcon_v5 for the title
        /// constructor.
        /// </summary>
        public Image Icon { get; private set; }

        private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			// The button lives in the top panel, which is hidden while no view is edited, so a
			// click passes the view currently bound.
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(this._editedTypedView);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._typedViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._locateElementInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._groupNameComboBox = new GroupNameEditor();
			this._typedViewNameTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._fieldsEditor = new FieldsEditor();
			this._typedViewMappingsEditor = new GroupableModelElementMappingsEditor();
			this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
			this._codeGenerationInfoEditor = new CodeGeneratorInfoEditor();
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._selectLabel = new DevExpress.XtraEditors.LabelControl();
			this._editorTabs = new DevExpress.XtraTab.XtraTabControl();
			this._fieldsTab = new DevExpress.XtraTab.XtraTabPage();
			this._mappingsTab = new DevExpress.XtraTab.XtraTabPage();
			this._codeGenInfoTab = new DevExpress.XtraTab.XtraTabPage();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._typedViewBindingSource)).BeginInit();
			this._topLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._typedViewNameTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).BeginInit();
			this._editorTabs.SuspendLayout();
			this._fieldsTab.SuspendLayout();
			this._mappingsTab.SuspendLayout();
			this._codeGenInfoTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			this._mainErrorProvider.DataSource = this._typedViewBindingSource;
			// 
			// _typedViewBindingSource
			// 
			this._typedViewBindingSource.DataSource = typeof(TypedViewDefinition);
			// 
			// _topLayoutPanel
			// 
			this._topLayoutPanel.Controls.Add(this._locateElementInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._groupNameComboBox);
			this._topLayoutPanel.Controls.Add(this._typedViewNameTextBox);
			this._topLayoutPanel.Controls.Add(this.label2);
			this._topLayoutPanel.Controls.Add(this.label1);
			this._topLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._topLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._topLayoutPanel.Name = "_topLayoutPanel";
			this._topLayoutPanel.Size = new System.Drawing.Size(631, 57);
			this._topLayoutPanel.TabIndex = 1;
			// 
			// _locateElementInProjectExplorerButton
			// 
			this._locateElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateElementInProjectExplorerButton.Image = Resources.Find_5650;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(598, 7);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateElementInProjectExplorerButton.TabIndex = 4;
			this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Typed View in Project Explorer");
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _groupNameComboBox
			// 
			this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this._typedViewBindingSource, "GroupName", true));
			this._groupNameComboBox.Location = new System.Drawing.Point(112, 31);
			this._groupNameComboBox.Name = "_groupNameComboBox";
			this._groupNameComboBox.SelectedValue = "";
			this._groupNameComboBox.Size = new System.Drawing.Size(514, 20);
			this._groupNameComboBox.TabIndex = 1;
			// 
			// _typedViewNameTextBox
			// 
			this._typedViewNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._typedViewNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typedViewBindingSource, "Name", true));
			this._typedViewNameTextBox.Location = new System.Drawing.Point(112, 7);
			this._typedViewNameTextBox.Name = "_typedViewNameTextBox";
			this._typedViewNameTextBox.Size = new System.Drawing.Size(480, 20);
			this._typedViewNameTextBox.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(7, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Group name";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(7, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Typed View name";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Appearance.Options.UseBackColor = true;
			this.groupBox1.Controls.Add(this._fieldsEditor);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(619, 509);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "Fields";
			// 
			// _fieldsEditor
			// 
			this._fieldsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fieldsEditor.Location = new System.Drawing.Point(2, 20);
			this._fieldsEditor.Name = "_fieldsEditor";
			this._fieldsEditor.Size = new System.Drawing.Size(615, 487);
			this._fieldsEditor.TabIndex = 0;
			// 
			// _typedViewMappingsEditor
			// 
			this._typedViewMappingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._typedViewMappingsEditor.Location = new System.Drawing.Point(3, 3);
			this._typedViewMappingsEditor.Name = "_typedViewMappingsEditor";
			this._typedViewMappingsEditor.Size = new System.Drawing.Size(619, 509);
			this._typedViewMappingsEditor.TabIndex = 1;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this._codeGenerationInfoEditor);
			this.groupBox3.Location = new System.Drawing.Point(3, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(619, 509);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.Text = "Code generation specific information and settings per element";
			// 
			// _codeGenerationInfoEditor
			// 
			this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenerationInfoEditor.Location = new System.Drawing.Point(2, 20);
			this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
			this._codeGenerationInfoEditor.Size = new System.Drawing.Size(615, 487);
			this._codeGenerationInfoEditor.TabIndex = 0;
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.Location = new System.Drawing.Point(193, 249);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(239, 13);
			this._selectLabel.TabIndex = 1;
			this._selectLabel.Text = "Please select a Typed View in the Project Explorer";
			// 
			// _editorTabs
			// 
			this._editorTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editorTabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
			this._editorTabs.Location = new System.Drawing.Point(0, 57);
			this._editorTabs.Name = "_editorTabs";
			this._editorTabs.SelectedTabPage = this._fieldsTab;
			this._editorTabs.Size = new System.Drawing.Size(631, 543);
			this._editorTabs.TabIndex = 3;
			this._editorTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this._fieldsTab,
			this._mappingsTab,
			this._codeGenInfoTab});
			// 
			// _fieldsTab
			// 
			this._fieldsTab.Controls.Add(this.groupBox1);
			this._fieldsTab.Name = "_fieldsTab";
			this._fieldsTab.Size = new System.Drawing.Size(625, 515);
			this._fieldsTab.Text = "F&ields";
			// 
			// _mappingsTab
			// 
			this._mappingsTab.Controls.Add(this._typedViewMappingsEditor);
			this._mappingsTab.Name = "_mappingsTab";
			this._mappingsTab.Size = new System.Drawing.Size(625, 515);
			this._mappingsTab.Text = "Field &mappings";
			// 
			// _codeGenInfoTab
			// 
			this._codeGenInfoTab.Controls.Add(this.groupBox3);
			this._codeGenInfoTab.Name = "_codeGenInfoTab";
			this._codeGenInfoTab.Size = new System.Drawing.Size(625, 515);
			this._codeGenInfoTab.Text = "Code generation info";
			// 
			// TypedViewEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._selectLabel);
			this.Controls.Add(this._topLayoutPanel);
			this.Name = "TypedViewEditor";
			this.Size = new System.Drawing.Size(631, 600);
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._typedViewBindingSource)).EndInit();
			this._topLayoutPanel.ResumeLayout(false);
			this._topLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._typedViewNameTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).EndInit();
			this._editorTabs.ResumeLayout(false);
			this._fieldsTab.ResumeLayout(false);
			this._mappingsTab.ResumeLayout(false);
			this._codeGenInfoTab.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
