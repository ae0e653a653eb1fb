/*
 * Runs a modal dialog that shows code generation cycle tasks in a grid. The user can enable tasks,
 * edit each task's preferences, and add or remove custom tasks. All task state lives in a
 * CodeGenerationCycleTaskChangeTracker built from the supplied producer function. Every add or
 * remove goes through the tracker and then BindData, which rebinds the grid and recomputes whether
 * Perform is enabled. Cancel reverts the tracker, while Perform commits it and records whether
 * anything was removed; the caller then reads BoundTasks, TasksRemoved and UseDebugBuild. The
 * dialog size is restored from GuiStateSingleton on open and saved back on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Properties;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Form which allows the user to specify which code generation cycle tasks to perform and perform them.
	/// </summary>
	public class CodeGenerationTaskViewer : XtraForm
	{
		#region Class Member Declarations
		/// <summary>
		/// Holds the task list the grid shows and the list of removed tasks. Cancel reverts through
		/// it and Perform commits through it, so it is the form's single source of task state.
		/// </summary>
		private CodeGenerationCycleTaskChangeTracker _changeTracker;
		private System.ComponentModel.IContainer components;
		private BetterToolTipController _superTipViewer;
		private LabelControl _informationLabel;
		private LabelControl labelControl1;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private DevExpress.XtraGrid.GridControl _taskGrid;
		private GridView _mainView;
		private GridColumn colIsEnabled;
		private GridColumn colSourceName;
		private DevExpress.XtraEditors.SimpleButton _cancelButton;
		private DevExpress.XtraEditors.CheckEdit _enableDebugBuildCheckBox;
		private DevExpress.XtraEditors.SimpleButton _performTasksButton;
		private BindingSource _codeGenerationTasksBindingSource;
		private GridColumn colCyclePreferencesDescription;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _isEnabledCheckEdit;
		private DevExpress.XtraEditors.SimpleButton _editTaskSpecificsButton;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
		private GridColumn colIsValid;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _isValidCheckEdit;
		private DevExpress.Utils.ImageCollection _taskGridIcons;
		private GridColumn colIsAdditional;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private NewCodeGenerationTaskSelector _addNewCodeGenerationTaskButton;
		private DevExpress.XtraEditors.SimpleButton _removeSelectedButton;
		#endregion
		

		/// <summary>
		/// CTor.
		/// </summary>
		/// <param name="outputType">Type of the output cycle.</param>
		/// <param name="dataProducerFunc">Function to retrieve data to display as well as original sets</param>
		public CodeGenerationTaskViewer(CodeGenerationCycleOutputType outputType, Func<List<CodeGenerationTaskBase>> dataProducerFunc)
		{
			// Checked before InitializeComponent, so a null producer throws before any controls
			// are built.
			ArgumentVerifier.CantBeNull(dataProducerFunc, "dataProducerFunc");
			this.InitializeComponent();
			// visibility based on the type of the output cycle.
			var typesToDisableOn = new[] { CodeGenerationCycleOutputType.NewProject, CodeGenerationCycleOutputType.AddingDataAccessToExistingProjects };
			// For new projects and for adding data access to existing projects, the add and remove
			// buttons are hidden, so the task set can't be changed in those cycles.
			this._addNewCodeGenerationTaskButton.Visible = !typesToDisableOn.Contains(outputType);
			this._removeSelectedButton.Visible = !typesToDisableOn.Contains(outputType);
			this._changeTracker = new CodeGenerationCycleTaskChangeTracker(dataProducerFunc);
			// MinimumSize is taken from the designer size before the saved size is applied.
			// Because WinForms clamps Size to MinimumSize, a restored size can't shrink below the
			// designed layout.
			this.MinimumSize = this.Size;
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.CodeGenerationTaskViewer);
			this.Icon = Resources.AppIcon_v5;
			// Must come after the tracker is created, because BindData reads from it.
			this.BindData();
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Closed" /> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// Runs whether the dialog closed with OK or Cancel, so the next opening reuses the
			// last size either way.
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(SizePersistableUIDialogType.CodeGenerationTaskViewer, this.Size);
		}


		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
			// The tracker refreshes BoundTasks first. The grid gets a snapshot array, so later
			// changes to the tracker's list only show up after another BindData call.
			this._changeTracker.UpdateDataToBind();
			// an array, so the grid shows the properties of the task base class: Mono reads those of a list's first task, which other tasks lack.
			this._codeGenerationTasksBindingSource.DataSource = this._changeTracker.BoundTasks.ToArray();
			// The Perform state follows the new set; for example, removing the only enabled task
			// disables Perform.
			this.EnableDisablePerformButton();
		}
		

		/// <summary>
		/// Handles the new code generation cycle task.
		/// </summary>
		private void HandleNewCodeGenerationCycleTask()
		{
			var selectedItem = this._addNewCodeGenerationTaskButton.SelectedItem;
			// A null selection means nothing was picked, so nothing is added.
			if(selectedItem == null)
			{
				return;
			}
			// Rebinds only when the tracker reports the task was added; a false result leaves the
			// grid as it is.
			if(this._changeTracker.AddNewCodeGenerationCycleTask(selectedItem))
			{
				this.BindData();
			}
		}


		/// <summary>
		/// Enables/disables the perform button based on the content of the list: if something is set to be enabled, it'll enable it.
		/// </summary>
		private void EnableDisablePerformButton()
		{
			// ORs IsEnabled over all bound tasks. For example, [false, true, false] enables
			// Perform, while an empty list or all-false tasks disable it.
			bool enable = false;
			foreach(var task in this._changeTracker.BoundTasks)
			{
				enable |= task.IsEnabled;
			}
			this._performTasksButton.Enabled = enable;
		}


		/// <summary>
		/// Handles the FocusedRowChanged event of the _mainView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="FocusedRowChangedEventArgs"/> instance containing the event data.</param>
		private void _mainView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// A negative handle means no data row is focused, so editing is disabled.
			var focusedRowHandle = this._mainView.FocusedRowHandle;
			this._editTaskSpecificsButton.Enabled = (focusedRowHandle >= 0);
			var removeButtonEnabled = false;
			if(focusedRowHandle >= 0)
			{
				var task = this._mainView.GetRow(focusedRowHandle) as CodeGenerationTaskBase;
				// A focused row that isn't a task returns early and leaves the remove button's
				// state unchanged.
				if(task == null)
				{
					return;
				}
				// Only custom (additional) tasks can be removed; the built-in tasks of the cycle
				// keep the button disabled.
				removeButtonEnabled |= task.IsAdditionalCycleTask;
			}
			this._removeSelectedButton.Enabled = removeButtonEnabled;
		}


		/// <summary>
		/// Handles the Click event of the _editTaskSpecificsButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _editTaskSpecificsButton_Click(object sender, EventArgs e)
		{
			var focusedRowHandle = this._mainView.FocusedRowHandle;
			if(focusedRowHandle < 0)
			{
				return;
			}
			var task = this._mainView.GetRow(focusedRowHandle) as CodeGenerationTaskBase;
			if(task == null)
			{
				return;
			}

			// The editor works on the task's CyclePreferences. Any result other than OK returns
			// without signalling a change or rechecking the Perform button.
			using(var editor = new CodeGenerationTaskSpecificsEditor(task.CyclePreferences))
			{
				if(editor.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// mark the preferences as changed.
				task.SignalCyclePreferenceChange();
			}
			// Preferences editing can affect which tasks are usable, so the Perform state is
			// recomputed before focus is moved to it.
			this.EnableDisablePerformButton();
			if(this._performTasksButton.Enabled)
			{
				// set focus so the user can press enter to start tasks.
				this._performTasksButton.Focus();
			}
		}


		/// <summary>
		/// Handles the CheckedChanged event of the _isEnabledCheckEdit control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _isEnabledCheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			// www.devexpress.com/Support/Center/p/B99812#26
			this._mainView.PostEditor();
			// PostEditor has already pushed the toggled value into the bound task, so IsEnabled is
			// read with its new value here. Without it, the check would see the value from before
			// the click.
			this.EnableDisablePerformButton();
		}


		/// <summary>
		/// Handles the DoubleClick event of the _mainView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _mainView_DoubleClick(object sender, EventArgs e)
		{
			// The mouse position is converted to grid client coordinates. Only double clicks on a
			// row or cell open the editor, so headers and empty space are ignored.
			var hitInfo = this._mainView.CalcHitInfo(this._mainView.GridControl.PointToClient(Control.MousePosition));
			if(hitInfo.InRow || hitInfo.InRowCell)
			{
				this._editTaskSpecificsButton_Click(sender, e);
			}
		}

		/// <summary>
		/// Handles the ItemClicked event of the _addNewCodeGenerationTaskButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _addNewCodeGenerationTaskButton_ItemClicked(object sender, EventArgs e)
		{
			this.HandleNewCodeGenerationCycleTask();
		}


		/// <summary>
		/// Handles the Click event of the _removeSelectedButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _removeSelectedButton_Click(object sender, EventArgs e)
		{
			var focusedRowHandle = this._mainView.FocusedRowHandle;
			if(focusedRowHandle < 0)
			{
				return;
			}
			var task = this._mainView.GetRow(focusedRowHandle) as CodeGenerationTaskBase;
			if(task == null)
			{
				return;
			}
			// The tracker records the task as removed, which Perform later reads. BindData then
			// refreshes from the tracker so the row disappears.
			this._changeTracker.MarkTaskAsRemoved(task);
			this.BindData();
		}


		/// <summary>
		/// Handles the Click event of the _cancelButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			// The tracker reverts to the start set before the dialog closes, so the caller sees
			// the tasks as they were. The form's CancelButton makes Escape run this handler too.
			this._changeTracker.RevertToStartSet();
			this.DialogResult = DialogResult.Cancel;
		}

		
		/// <summary>
		/// Handles the Click event of the _performTasksButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _performTasksButton_Click(object sender, EventArgs e)
		{
			// Captured before MarkPermanent, so it reflects the tracker's removal list at the
			// moment the user confirms.
			this.TasksRemoved = (this._changeTracker.RemovedTasks.Count > 0);
			this._changeTracker.MarkPermanent();
			// The button also carries DialogResult.OK from the designer. Setting it here closes
			// the modal dialog after the tracker has committed.
			this.DialogResult = DialogResult.OK;
		}



		/// <summary>
		/// Gets a value indicating whether [use debug build].
		/// </summary>
		/// <value><c>true</c> if [use debug build]; otherwise, <c>false</c>.</value>
		public bool UseDebugBuild
		{
			// Read by the caller after the dialog closes; it reflects the checkbox at that moment.
			get { return this._enableDebugBuildCheckBox.Checked; }
		}

		
		/// <summary>
		/// Gets the bound tasks.
		/// </summary>
		internal List<CodeGenerationTaskBase> BoundTasks
		{
			// After OK, this is the committed task set to run; after Cancel, it is the reverted
			// start set.
			get { return this._changeTracker.BoundTasks; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether a task was removed from the list.
		/// </summary>
		internal bool TasksRemoved { get; set; }


		
		#region Class Property Declarations
		#endregion
		#region Class Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns the binding source and the image collection created in
			// InitializeComponent, so disposing it releases them with the form.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeGenerationTaskViewer));
			this._superTipViewer = new Controls.BetterToolTipController();
			this._informationLabel = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this._addNewCodeGenerationTaskButton = new SD.GalbeRa.Gui.Controls.NewCodeGenerationTaskSelector();
			this._removeSelectedButton = new DevExpress.XtraEditors.SimpleButton();
			this._editTaskSpecificsButton = new DevExpress.XtraEditors.SimpleButton();
			this._taskGrid = new DevExpress.XtraGrid.GridControl();
			this._codeGenerationTasksBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colIsEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
			this._isEnabledCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colIsAdditional = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colSourceName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colIsValid = new DevExpress.XtraGrid.Columns.GridColumn();
			this._isValidCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this._taskGridIcons = new DevExpress.Utils.ImageCollection(this.components);
			this.colCyclePreferencesDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this._enableDebugBuildCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this._performTasksButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._taskGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._codeGenerationTasksBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._isEnabledCheckEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._isValidCheckEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._taskGridIcons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._enableDebugBuildCheckBox.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _superTipViewer
			// 
			this._superTipViewer.AutoPopDelay = 150000;
			this._superTipViewer.InitialDelay = 50;
			this._superTipViewer.KeepWhileHovered = true;
			this._superTipViewer.ReshowDelay = 40;
			this._superTipViewer.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
			// 
			// _informationLabel
			// 
			this._informationLabel.Appearance.Image = global::SD.GalbeRa.Gui.Properties.Resources.InformationIcon_v5;
			this._informationLabel.Appearance.Options.UseImage = true;
			this._informationLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this._informationLabel.Location = new System.Drawing.Point(205, 26);
			this._informationLabel.Name = "_informationLabel";
			this._informationLabel.Size = new System.Drawing.Size(21, 20);
			superToolTip1.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
			toolTipTitleItem1.Text = "Generate Code";
			toolTipItem1.LeftIndent = 6;
			toolTipTitleItem2.LeftIndent = 6;
			toolTipTitleItem2.Text = "<href=HelpURL_CodeGeneration>More information</href>";
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			superToolTip1.Items.Add(toolTipSeparatorItem1);
			superToolTip1.Items.Add(toolTipTitleItem2);
			this._informationLabel.SuperTip = superToolTip1;
			this._informationLabel.TabIndex = 1;
			this._informationLabel.ToolTipController = this._superTipViewer;
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl1.Appearance.Options.UseFont = true;
			this.labelControl1.Location = new System.Drawing.Point(12, 12);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(186, 40);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Generate Code";
			// 
			// groupControl2
			// 
			this.groupControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupControl2.Controls.Add(this._addNewCodeGenerationTaskButton);
			this.groupControl2.Controls.Add(this._removeSelectedButton);
			this.groupControl2.Controls.Add(this._editTaskSpecificsButton);
			this.groupControl2.Controls.Add(this._taskGrid);
			this.groupControl2.Location = new System.Drawing.Point(12, 69);
			this.groupControl2.Name = "groupControl2";
			this.groupControl2.Size = new System.Drawing.Size(737, 356);
			this.groupControl2.TabIndex = 2;
			this.groupControl2.Text = "Available Code Generation Tasks";
			// 
			// _addNewCodeGenerationTaskButton
			// 
			this._addNewCodeGenerationTaskButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._addNewCodeGenerationTaskButton.Location = new System.Drawing.Point(181, 328);
			this._addNewCodeGenerationTaskButton.Name = "_addNewCodeGenerationTaskButton";
			this._addNewCodeGenerationTaskButton.SelectedItem = null;
			this._addNewCodeGenerationTaskButton.Size = new System.Drawing.Size(221, 23);
			this._addNewCodeGenerationTaskButton.TabIndex = 4;
			this._addNewCodeGenerationTaskButton.ItemClicked += new System.EventHandler(this._addNewCodeGenerationTaskButton_ItemClicked);
			// 
			// _removeSelectedButton
			// 
			this._removeSelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._removeSelectedButton.Location = new System.Drawing.Point(408, 328);
			this._removeSelectedButton.Name = "_removeSelectedButton";
			this._removeSelectedButton.Size = new System.Drawing.Size(139, 23);
			this._removeSelectedButton.TabIndex = 3;
			this._removeSelectedButton.Text = "Remove selected...";
			this._removeSelectedButton.Click += new System.EventHandler(this._removeSelectedButton_Click);
			// 
			// _editTaskSpecificsButton
			// 
			this._editTaskSpecificsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._editTaskSpecificsButton.Location = new System.Drawing.Point(5, 328);
			this._editTaskSpecificsButton.Name = "_editTaskSpecificsButton";
			this._editTaskSpecificsButton.Size = new System.Drawing.Size(170, 23);
			this._editTaskSpecificsButton.TabIndex = 1;
			this._editTaskSpecificsButton.Text = "&Edit Selected Task Specifics";
			this._editTaskSpecificsButton.Click += new System.EventHandler(this._editTaskSpecificsButton_Click);
			// 
			// _taskGrid
			// 
			this._taskGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._taskGrid.DataSource = this._codeGenerationTasksBindingSource;
			this._taskGrid.Location = new System.Drawing.Point(5, 24);
			this._taskGrid.MainView = this._mainView;
			this._taskGrid.Name = "_taskGrid";
			this._taskGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEdit1,
            this._isEnabledCheckEdit,
            this.repositoryItemButtonEdit1,
            this._isValidCheckEdit,
            this.repositoryItemCheckEdit1});
			this._taskGrid.Size = new System.Drawing.Size(727, 299);
			this._taskGrid.TabIndex = 0;
			this._taskGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
			// 
			// _codeGenerationTasksBindingSource
			// 
			this._codeGenerationTasksBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.CodeGenerationTaskBase);
			// 
			// _mainView
			// 
			this._mainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colIsEnabled,
            this.colIsAdditional,
            this.colSourceName,
            this.colIsValid,
            this.colCyclePreferencesDescription});
			this._mainView.GridControl = this._taskGrid;
			this._mainView.Name = "_mainView";
			this._mainView.OptionsCustomization.AllowGroup = false;
			this._mainView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainView.OptionsView.RowAutoHeight = true;
			this._mainView.OptionsView.ShowGroupPanel = false;
			this._mainView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this._mainView_FocusedRowChanged);
			this._mainView.DoubleClick += new System.EventHandler(this._mainView_DoubleClick);
			// 
			// colIsEnabled
			// 
			this.colIsEnabled.AppearanceCell.Options.UseTextOptions = true;
			this.colIsEnabled.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colIsEnabled.ColumnEdit = this._isEnabledCheckEdit;
			this.colIsEnabled.FieldName = "IsEnabled";
			this.colIsEnabled.Name = "colIsEnabled";
			this.colIsEnabled.OptionsColumn.FixedWidth = true;
			this.colIsEnabled.Visible = true;
			this.colIsEnabled.VisibleIndex = 0;
			this.colIsEnabled.Width = 70;
			// 
			// _isEnabledCheckEdit
			// 
			this._isEnabledCheckEdit.AutoHeight = false;
			this._isEnabledCheckEdit.GlyphVAlignment = DevExpress.Utils.VertAlignment.Top;
			this._isEnabledCheckEdit.Name = "_isEnabledCheckEdit";
			this._isEnabledCheckEdit.CheckedChanged += new System.EventHandler(this._isEnabledCheckEdit_CheckedChanged);
			// 
			// colIsAdditional
			// 
			this.colIsAdditional.Caption = "Is Custom";
			this.colIsAdditional.ColumnEdit = this.repositoryItemCheckEdit1;
			this.colIsAdditional.FieldName = "IsAdditionalCycleTask";
			this.colIsAdditional.Name = "colIsAdditional";
			this.colIsAdditional.OptionsColumn.AllowEdit = false;
			this.colIsAdditional.OptionsColumn.FixedWidth = true;
			this.colIsAdditional.OptionsColumn.ReadOnly = true;
			this.colIsAdditional.Visible = true;
			this.colIsAdditional.VisibleIndex = 3;
			this.colIsAdditional.Width = 63;
			// 
			// repositoryItemCheckEdit1
			// 
			this.repositoryItemCheckEdit1.AutoHeight = false;
			this.repositoryItemCheckEdit1.GlyphVerticalAlignment = DevExpress.Utils.VertAlignment.Top;
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// colSourceName
			// 
			this.colSourceName.AppearanceCell.Options.UseTextOptions = true;
			this.colSourceName.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colSourceName.Caption = "Source";
			this.colSourceName.FieldName = "SourceName";
			this.colSourceName.Name = "colSourceName";
			this.colSourceName.OptionsColumn.AllowEdit = false;
			this.colSourceName.OptionsColumn.FixedWidth = true;
			this.colSourceName.Visible = true;
			this.colSourceName.VisibleIndex = 1;
			this.colSourceName.Width = 152;
			// 
			// colIsValid
			// 
			this.colIsValid.Caption = "Is Valid";
			this.colIsValid.ColumnEdit = this._isValidCheckEdit;
			this.colIsValid.FieldName = "IsValid";
			this.colIsValid.Name = "colIsValid";
			this.colIsValid.OptionsColumn.AllowEdit = false;
			this.colIsValid.OptionsColumn.FixedWidth = true;
			this.colIsValid.OptionsColumn.ReadOnly = true;
			this.colIsValid.Visible = true;
			this.colIsValid.VisibleIndex = 2;
			this.colIsValid.Width = 45;
			// 
			// _isValidCheckEdit
			// 
			this._isValidCheckEdit.AutoHeight = false;
			this._isValidCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
			this._isValidCheckEdit.GlyphVAlignment = DevExpress.Utils.VertAlignment.Top;
			this._isValidCheckEdit.ImageOptions.ImageIndexChecked = 1;
			this._isValidCheckEdit.ImageOptions.ImageIndexUnchecked = 0;
			this._isValidCheckEdit.ImageOptions.Images = this._taskGridIcons;
			this._isValidCheckEdit.Name = "_isValidCheckEdit";
			// 
			// _taskGridIcons
			// 
			this._taskGridIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_taskGridIcons.ImageStream")));
			this._taskGridIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.Icon_Error, "Icon_Error", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._taskGridIcons.Images.SetKeyName(0, "Icon_Error");
			this._taskGridIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.Icon_OK, "Icon_OK", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._taskGridIcons.Images.SetKeyName(1, "Icon_OK");
			// 
			// colCyclePreferencesDescription
			// 
			this.colCyclePreferencesDescription.AppearanceCell.Options.UseTextOptions = true;
			this.colCyclePreferencesDescription.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colCyclePreferencesDescription.Caption = "Specifics";
			this.colCyclePreferencesDescription.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colCyclePreferencesDescription.FieldName = "CyclePreferencesDescription";
			this.colCyclePreferencesDescription.Name = "colCyclePreferencesDescription";
			this.colCyclePreferencesDescription.OptionsColumn.AllowEdit = false;
			this.colCyclePreferencesDescription.OptionsColumn.ReadOnly = true;
			this.colCyclePreferencesDescription.Visible = true;
			this.colCyclePreferencesDescription.VisibleIndex = 4;
			this.colCyclePreferencesDescription.Width = 379;
			// 
			// repositoryItemMemoEdit1
			// 
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			// 
			// repositoryItemButtonEdit1
			// 
			this.repositoryItemButtonEdit1.AutoHeight = false;
			this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(396, 445);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(103, 23);
			this._cancelButton.TabIndex = 5;
			this._cancelButton.Text = "&Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _enableDebugBuildCheckBox
			// 
			this._enableDebugBuildCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._enableDebugBuildCheckBox.Location = new System.Drawing.Point(17, 447);
			this._enableDebugBuildCheckBox.Name = "_enableDebugBuildCheckBox";
			this._enableDebugBuildCheckBox.Properties.Caption = "Enable template &debugging";
			this._enableDebugBuildCheckBox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this._enableDebugBuildCheckBox.Size = new System.Drawing.Size(156, 20);
			this._enableDebugBuildCheckBox.TabIndex = 3;
			// 
			// _performTasksButton
			// 
			this._performTasksButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._performTasksButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._performTasksButton.Location = new System.Drawing.Point(227, 445);
			this._performTasksButton.Name = "_performTasksButton";
			this._performTasksButton.Size = new System.Drawing.Size(138, 23);
			this._performTasksButton.TabIndex = 4;
			this._performTasksButton.Text = "&Perform Tasks...";
			this._performTasksButton.Click += new System.EventHandler(this._performTasksButton_Click);
			// 
			// CodeGenerationTaskViewer
			// 
			this.AcceptButton = this._performTasksButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(761, 478);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._enableDebugBuildCheckBox);
			this.Controls.Add(this._performTasksButton);
			this.Controls.Add(this.groupControl2);
			this.Controls.Add(this._informationLabel);
			this.Controls.Add(this.labelControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "CodeGenerationTaskViewer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Generate Code";
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._taskGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._codeGenerationTasksBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._isEnabledCheckEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._isValidCheckEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._taskGridIcons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._enableDebugBuildCheckBox.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
		#endregion
	}
}
