/*
 * Hosts a single TypedListDefinition for editing. The definition is either fixed when the form is
 * built or swapped in later through EditTypedList, if the form was built without one. Binding
 * feeds the definition into a BindingSource for the name, group name and window title, and into
 * four child editors for entities, relationships, fields and code-generation settings. OnLoad
 * subscribes to the project controller's change and removal events, and Dispose unsubscribes them.
 * Field and group-name changes rebuild the code-generation element list. Removal of the shown list
 * clears the editor and shows a select prompt, unless the form is in fixed mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.AbstractCatalogElements;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace SD.GalbeRa.Gui.Forms.ModelEditors
{
    /// <summary>
    /// Editor form for TypedLists.
    /// </summary>
    internal class TypedListEditor : Form
    {
        #region Class Member Declarations
        /// <summary>
        /// Currently edited definition. Null means there is nothing to edit, and BindTypedListToUI
        /// and RefreshCodeGenerationInfoEditor then return early.
        /// </summary>
        private TypedListDefinition _editedTypedList;
        /// <summary>
        /// Set once in the constructor, true when a non-null definition was passed. In that mode
        /// EditTypedList throws and removal events are ignored.
        /// </summary>
        private bool _inSpecificTypedListMode;
        #endregion

        #region Designer Member Declarations
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _topLayoutPanel;
        private GroupNameEditor _groupNameComboBox;
        private System.Windows.Forms.TextBox _typedListNameTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ImageList _tabIcons;
        private Janus.Windows.UI.Tab.UITab _editorTabs;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
        private System.Windows.Forms.ErrorProvider _mainErrorProvider;
        private System.Windows.Forms.BindingSource _typedListBindingSource;
        private TypedListEntitySelector _entitySelector;
        private System.Windows.Forms.GroupBox groupBox1;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage2;
        private System.Windows.Forms.GroupBox groupBox2;
        private TypedListRelationshipsEditor _relationshipsEditor;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage3;
        private System.Windows.Forms.GroupBox groupBox3;
        private TypedListFieldsEditor _fieldsEditor;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage4;
        private System.Windows.Forms.GroupBox groupBox4;
        private CodeGeneratorInfoEditor _codeGenerationInfoEditor;
        private System.Windows.Forms.Button _locateElementInProjectExplorerButton;
        private System.Windows.Forms.ToolTip _mainTooltip;
        private System.Windows.Forms.Label _selectLabel;
        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// CTor to create a TypedListEditor window if there isn't a Typed List definition to edit. Set the title of the editor
        /// using <see cref="title"/>. Use this ctor to present the user a controlled editor where a new Typed List might be
        /// edited using the available editor parts.
        /// </summary>
        /// <param name="title">The title.</param>
        internal TypedListEditor(string title)
            :this((TypedListDefinition)null)
        {
            // The chained constructor ran with null, so the form is in general mode with the
            // editor hidden. The title set here stays because no FullName binding is added, and
            // this icon replaces the one assigned by InitializeComponent.
            this.Text = title;
            this.Icon = Resources.GeneralTypedListEditorIcon;
        }
        
        
        /// <summary>
        /// CTor, to create a TypedListEditor window with the given TypedListDefinition to edit. This will put the editor
        /// in a mode where it uses the given Typed List and only shows that Typed List. To edit another Typed List, this
        /// instance has to be disposed and a new instance of this form has to be created.
        /// </summary>
        /// <param name="toEdit">Entity to edit.</param>
        public TypedListEditor(TypedListDefinition toEdit)
        {
            // Must run first, since every control and the binding source used below are created
            // here.
            this.InitializeComponent();
            _editedTypedList = toEdit;
            // Error icons for the name and group-name controls sit to their left, from data errors
            // reported through the binding source.
            _mainErrorProvider.SetIconAlignment(_typedListNameTextBox, ErrorIconAlignment.MiddleLeft);
            _mainErrorProvider.SetIconAlignment(_groupNameComboBox, ErrorIconAlignment.MiddleLeft);
            _inSpecificTypedListMode = _editedTypedList != null;
            if(_inSpecificTypedListMode)
            {
                // Only in fixed mode does the window title follow the list's FullName. The binding
                // is inert until OnLoad sets the binding source's DataSource to the instance.
                this.DataBindings.Add(new Binding("Text", _typedListBindingSource, "FullName", true));
            }
            // With no definition, the tabs and top panel are hidden and only the select prompt
            // shows.
            this.ShowHideControls(_inSpecificTypedListMode);
        }


        
        /// <summary>
        /// Method to let this editor edit the given Typed List definition. This only works if this editor isn't in specific
        /// Typed List edit mode.
        /// </summary>
        /// <param name="typedListToEdit">The typed list to edit.</param>
        internal void EditTypedList(TypedListDefinition typedListToEdit)
        {
            // A fixed-mode form can never switch lists; a new form must be created instead.
            if(_inSpecificTypedListMode)
            {
                throw new InvalidOperationException("The typed list editor is in specific typed list mode, can't be set to edit another typed list.");
            }
            // Null is ignored, leaving the current list, and the visible controls, unchanged.
            if(typedListToEdit == null)
            {
                return;
            }
            _editedTypedList = typedListToEdit;
            // Binds immediately rather than waiting for OnLoad, so switching lists on an already
            // loaded form refreshes every child editor.
            this.BindTypedListToUI();
            this.ShowHideControls(true);
        }
        #endregion


        #region Class Property Declarations
        #endregion


        #region Class Method Declarations

        /// <summary>
        /// Called after load
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscriptions live from load until Dispose, which removes the same two handlers.
            var controller = GuiStateSingleton.GetInstance().ProjectController;
            controller.TypedListDefinitionChanged += new EventHandler<ElementChangedEventArgs<TypedListChangeType, TypedListDefinition>>(controller_TypedListDefinitionChanged);
            controller.TypedListDefinitionRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<TypedListDefinition>>(controller_TypedListDefinitionRemoved);
            // For a fixed-mode form this is the first bind, because the constructor only stored
            // the reference. With no list yet, it returns without binding.
            this.BindTypedListToUI();
        }
        
        /// <summary>
        /// Called after this child has been closed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            // Requires the form to be shown as an MDI child of a MainWindow, so the main window is
            // told of the close before base handling runs.
            var mainWindow = (MainWindow)this.MdiParent;
            mainWindow.OnMdiChildClosed(this);
            base.OnClosed(e);
        }


        /// <summary>
        /// Binds the typed list to UI.
        /// </summary>
        private void BindTypedListToUI()
        {
            if(_editedTypedList == null)
            {
                return;
            }
            // Replaces the designer-set type with the instance, which makes the Name, GroupName
            // and FullName bindings live.
            _typedListBindingSource.DataSource = _editedTypedList;
            _entitySelector.BindData(_editedTypedList);
            _relationshipsEditor.BindData(_editedTypedList);
            _fieldsEditor.BindData(_editedTypedList);
            // Visualization runs only after all three child editors have been bound to the same
            // definition.
            _relationshipsEditor.VisualizeTypedList();
            _fieldsEditor.VisualizeData();
            this.RefreshCodeGenerationInfoEditor();
        }


        /// <summary>
        /// Shows or hides the controls depending on whether there's a typed list being edited or not
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        private void ShowHideControls(bool enable)
        {
            // The prompt label and the editor controls are always shown mutually exclusively.
            _selectLabel.Visible = !enable;
            _editorTabs.Visible = enable;
            _topLayoutPanel.Visible = enable;
        }


        /// <summary>
        /// Refreshes the code generation info editor.
        /// </summary>
        private void RefreshCodeGenerationInfoEditor()
        {
            if(_editedTypedList == null)
            {
                return;
            }
            // The typed list itself comes first, followed by its fields sorted by FieldAlias with
            // the application's name comparer. For example, a list with three fields yields four
            // elements, with the list at index 0.
            var elementsList = new List<IOutputSettingValuesTarget>() { _editedTypedList };
            elementsList.AddRange(_editedTypedList.Fields.OrderBy(f=>f.FieldAlias, ApplicationUtils.GetNameOrderingComparer()).Cast<IOutputSettingValuesTarget>());
            _codeGenerationInfoEditor.RefreshElements(elementsList);
        }
        #endregion


        #region Event handlers
        /// <summary>
        /// Handles the TypedListDefinitionRemoved event of the controller control.
        /// </summary>
        private void controller_TypedListDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<TypedListDefinition> e)
        {
            // A fixed-mode form keeps showing its list even after the list is removed from the
            // project.
            if(_inSpecificTypedListMode)
            {
                return;
            }
            // Removals of other typed lists leave this editor untouched. Clearing the reference
            // also makes later binds and refreshes no-ops until EditTypedList is called.
            if(e.InvolvedElement == _editedTypedList)
            {
                _editedTypedList = null;
                this.ShowHideControls(false);
            }
        }


        /// <summary>
        /// Handles the TypedListDefinitionChanged event of the controller control.
        /// </summary>
        private void controller_TypedListDefinitionChanged(object sender, ElementChangedEventArgs<TypedListChangeType, TypedListDefinition> e)
        {
            // Only field additions, field removals and group-name changes rebuild the
            // code-generation element list; every other change type is ignored here.
            switch(e.TypeOfChange)
            {
                case TypedListChangeType.FieldAdded:
                case TypedListChangeType.FieldRemoved:
                case TypedListChangeType.TypedListGroupNameChanged:
                    this.RefreshCodeGenerationInfoEditor();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
                // Removing newly created delegates works because delegate removal matches on
                // target and method. The null check covers a controller that is already gone.
                var controller = GuiStateSingleton.GetInstance().ProjectController;
                if(controller != null)
                {
                    controller.TypedListDefinitionChanged -= new EventHandler<ElementChangedEventArgs<TypedListChangeType, TypedListDefinition>>(controller_TypedListDefinitionChanged);
                    controller.TypedListDefinitionRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<TypedListDefinition>>(controller_TypedListDefinitionRemoved);
                }
            }
            base.Dispose(disposing);
        }

        private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
        {
            // Asks the GUI controller to select the currently edited typed list in the Project
            // Explorer.
            GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedTypedList);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TypedListEditor));
            this._topLayoutPanel = new System.Windows.Forms.Panel();
            this._locateElementInProjectExplorerButton = new System.Windows.Forms.Button();
            this._groupNameComboBox = new SD.GalbeRa.Gui.Controls.GroupNameEditor();
            this._typedListBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._typedListNameTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._tabIcons = new System.Windows.Forms.ImageList(this.components);
            this._editorTabs = new Janus.Windows.UI.Tab.UITab();
            this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._entitySelector = new SD.GalbeRa.Gui.Controls.TypedListEntitySelector();
            this.uiTabPage2 = new Janus.Windows.UI.Tab.UITabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._relationshipsEditor = new SD.GalbeRa.Gui.Controls.TypedListRelationshipsEditor();
            this.uiTabPage3 = new Janus.Windows.UI.Tab.UITabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._fieldsEditor = new SD.GalbeRa.Gui.Controls.TypedListFieldsEditor();
            this.uiTabPage4 = new Janus.Windows.UI.Tab.UITabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this._codeGenerationInfoEditor = new SD.GalbeRa.Gui.Controls.CodeGeneratorInfoEditor();
            this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
            this._selectLabel = new System.Windows.Forms.Label();
            this._topLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._typedListBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._editorTabs)).BeginInit();
            this._editorTabs.SuspendLayout();
            this.uiTabPage1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.uiTabPage2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.uiTabPage3.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.uiTabPage4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _topLayoutPanel
            // 
            this._topLayoutPanel.Controls.Add(this._locateElementInProjectExplorerButton);
            this._topLayoutPanel.Controls.Add(this._groupNameComboBox);
            this._topLayoutPanel.Controls.Add(this._typedListNameTextBox);
            this._topLayoutPanel.Controls.Add(this.label2);
            this._topLayoutPanel.Controls.Add(this.label1);
            this._topLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._topLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._topLayoutPanel.Name = "_topLayoutPanel";
            this._topLayoutPanel.Size = new System.Drawing.Size(612, 57);
            this._topLayoutPanel.TabIndex = 1;
            // 
            // _locateElementInProjectExplorerButton
            // 
            this._locateElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._locateElementInProjectExplorerButton.Image = global::SD.GalbeRa.Gui.Properties.Resources.LookupProjectExplorerIcon_v4;
            this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(581, 5);
            this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
            this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 23);
            this._locateElementInProjectExplorerButton.TabIndex = 4;
            this._mainTooltip.SetToolTip(this._locateElementInProjectExplorerButton, "Locate Typed List in Project Explorer");
            this._locateElementInProjectExplorerButton.UseVisualStyleBackColor = true;
            this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
            // 
            // _groupNameComboBox
            // 
            this._groupNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupNameComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typedListBindingSource, "GroupName", true));
            this._groupNameComboBox.Location = new System.Drawing.Point(104, 30);
            this._groupNameComboBox.Name = "_groupNameComboBox";
            this._groupNameComboBox.Size = new System.Drawing.Size(505, 20);
            this._groupNameComboBox.Sorted = true;
            this._groupNameComboBox.TabIndex = 1;
            // 
            // _typedListBindingSource
            // 
            this._typedListBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.TypedLists.TypedListDefinition);
            // 
            // _typedListNameTextBox
            // 
            this._typedListNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._typedListNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._typedListBindingSource, "Name", true));
            this._typedListNameTextBox.Location = new System.Drawing.Point(104, 7);
            this._typedListNameTextBox.Name = "_typedListNameTextBox";
            this._typedListNameTextBox.Size = new System.Drawing.Size(475, 20);
            this._typedListNameTextBox.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Group name";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Typed List name";
            // 
            // _tabIcons
            // 
            this._tabIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_tabIcons.ImageStream")));
            this._tabIcons.TransparentColor = System.Drawing.Color.Transparent;
            this._tabIcons.Images.SetKeyName(0, "EntitiesIcon_v3.png");
            this._tabIcons.Images.SetKeyName(1, "RelationshipsIcon_v3.png");
            this._tabIcons.Images.SetKeyName(2, "EntityFieldsIcon_v3.png");
            this._tabIcons.Images.SetKeyName(3, "CodeGenerationConfigIcon_v3.png");
            // 
            // _editorTabs
            // 
            this._editorTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._editorTabs.ImageList = this._tabIcons;
            this._editorTabs.Location = new System.Drawing.Point(0, 57);
            this._editorTabs.Name = "_editorTabs";
            this._editorTabs.PageBorder = Janus.Windows.UI.Tab.PageBorder.None;
            this._editorTabs.PanelFormatStyle.BackColor = System.Drawing.SystemColors.Control;
            this._editorTabs.PanelFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Solid;
            this._editorTabs.ShowFocusRectangle = false;
            this._editorTabs.Size = new System.Drawing.Size(612, 477);
            this._editorTabs.TabIndex = 2;
            this._editorTabs.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPage1,
            this.uiTabPage2,
            this.uiTabPage3,
            this.uiTabPage4});
            this._editorTabs.TabsStateStyles.FormatStyle.BackColor = System.Drawing.SystemColors.Control;
            this._editorTabs.TabsStateStyles.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Solid;
            this._editorTabs.TabsStateStyles.HotFormatStyle.BackColor = System.Drawing.SystemColors.Control;
            this._editorTabs.TabsStateStyles.HotFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
            this._editorTabs.TabsStateStyles.PressedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
            this._editorTabs.TabsStateStyles.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
            this._editorTabs.TabsStateStyles.SelectedFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
            this._editorTabs.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Bottom;
            this._editorTabs.TabStripFormatStyle.BackColor = System.Drawing.SystemColors.Control;
            this._editorTabs.TabStripFormatStyle.BackColorGradient = System.Drawing.SystemColors.ControlLightLight;
            this._editorTabs.TabStripFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
            this._editorTabs.UseThemes = false;
            this._editorTabs.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2003;
            // 
            // uiTabPage1
            // 
            this.uiTabPage1.Controls.Add(this.groupBox1);
            this.uiTabPage1.ImageIndex = 0;
            this.uiTabPage1.Location = new System.Drawing.Point(0, 0);
            this.uiTabPage1.Name = "uiTabPage1";
            this.uiTabPage1.Size = new System.Drawing.Size(612, 454);
            this.uiTabPage1.TabStop = true;
            this.uiTabPage1.Text = "E&ntities";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this._entitySelector);
            this.groupBox1.Location = new System.Drawing.Point(3, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(606, 451);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Entity selection to base this Typed List on";
            // 
            // _entitySelector
            // 
            this._entitySelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._entitySelector.Location = new System.Drawing.Point(3, 16);
            this._entitySelector.Name = "_entitySelector";
            this._entitySelector.Size = new System.Drawing.Size(600, 432);
            this._entitySelector.TabIndex = 0;
            // 
            // uiTabPage2
            // 
            this.uiTabPage2.Controls.Add(this.groupBox2);
            this.uiTabPage2.ImageIndex = 1;
            this.uiTabPage2.Location = new System.Drawing.Point(0, 0);
            this.uiTabPage2.Name = "uiTabPage2";
            this.uiTabPage2.Size = new System.Drawing.Size(612, 454);
            this.uiTabPage2.TabStop = true;
            this.uiTabPage2.Text = "&Relationships";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this._relationshipsEditor);
            this.groupBox2.Location = new System.Drawing.Point(3, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(606, 451);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Relationships to base this Typed List on";
            // 
            // _relationshipsEditor
            // 
            this._relationshipsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._relationshipsEditor.Location = new System.Drawing.Point(3, 16);
            this._relationshipsEditor.Name = "_relationshipsEditor";
            this._relationshipsEditor.Size = new System.Drawing.Size(600, 432);
            this._relationshipsEditor.TabIndex = 0;
            // 
            // uiTabPage3
            // 
            this.uiTabPage3.Controls.Add(this.groupBox3);
            this.uiTabPage3.ImageIndex = 2;
            this.uiTabPage3.Location = new System.Drawing.Point(0, 0);
            this.uiTabPage3.Name = "uiTabPage3";
            this.uiTabPage3.Size = new System.Drawing.Size(612, 454);
            this.uiTabPage3.TabStop = true;
            this.uiTabPage3.Text = "F&ields";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this._fieldsEditor);
            this.groupBox3.Location = new System.Drawing.Point(3, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(606, 451);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Typed List fields mapped onto entity fields";
            // 
            // _fieldsEditor
            // 
            this._fieldsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fieldsEditor.Location = new System.Drawing.Point(3, 16);
            this._fieldsEditor.Name = "_fieldsEditor";
            this._fieldsEditor.Size = new System.Drawing.Size(600, 432);
            this._fieldsEditor.TabIndex = 0;
            // 
            // uiTabPage4
            // 
            this.uiTabPage4.Controls.Add(this.groupBox4);
            this.uiTabPage4.ImageIndex = 3;
            this.uiTabPage4.Location = new System.Drawing.Point(0, 0);
            this.uiTabPage4.Name = "uiTabPage4";
            this.uiTabPage4.Size = new System.Drawing.Size(612, 454);
            this.uiTabPage4.TabStop = true;
            this.uiTabPage4.Text = "&Code gen. info";
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this._codeGenerationInfoEditor);
            this.groupBox4.Location = new System.Drawing.Point(3, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(606, 451);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Code generation specific information and settings per element";
            // 
            // _codeGenerationInfoEditor
            // 
            this._codeGenerationInfoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._codeGenerationInfoEditor.Location = new System.Drawing.Point(3, 16);
            this._codeGenerationInfoEditor.Name = "_codeGenerationInfoEditor";
            this._codeGenerationInfoEditor.Size = new System.Drawing.Size(600, 432);
            this._codeGenerationInfoEditor.TabIndex = 0;
            // 
            // _mainErrorProvider
            // 
            this._mainErrorProvider.ContainerControl = this;
            this._mainErrorProvider.DataSource = this._typedListBindingSource;
            // 
            // _selectLabel
            // 
            this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._selectLabel.Location = new System.Drawing.Point(161, 231);
            this._selectLabel.Name = "_selectLabel";
            this._selectLabel.Size = new System.Drawing.Size(290, 73);
            this._selectLabel.TabIndex = 3;
            this._selectLabel.Text = "Please select a Typed List in the Project Explorer";
            this._selectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TypedListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(612, 534);
            this.Controls.Add(this._selectLabel);
            this.Controls.Add(this._editorTabs);
            this.Controls.Add(this._topLayoutPanel);
            this.Icon = global::SD.GalbeRa.Gui.Properties.Resources.SpecificTypedListEditorIcon;
            this.Name = "TypedListEditor";
            this.Text = "TypedListEditor";
            this._topLayoutPanel.ResumeLayout(false);
            this._topLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._typedListBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._editorTabs)).EndInit();
            this._editorTabs.ResumeLayout(false);
            this.uiTabPage1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.uiTabPage2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.uiTabPage3.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.uiTabPage4.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
