/*
 * Shows one model view in a tab: the name and documentation editors are bound to it through a
 * shared binding source, and an embedded model viewer draws its diagram. The constructor points
 * the binding source at the given model view. Load then passes that model view to the model
 * viewer. The first focus asks the viewer to show its entity selector if needed. The search button
 * asks the shared GUI controller to find the model view in the project explorer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Viewer panel for a selected model view in the project explorer.
	/// </summary>
	internal class ModelViewViewer : XtraUserControl, IIconProvider, IMdiChild
	{
		#region Class Member Declarations
		private readonly ModelView _editedModelView;
		/// <summary>
		/// Ensures the entity selector check in PerformOnGotFocus runs only on the first focus;
		/// nothing resets it.
		/// </summary>
		private bool _onGotFocusHandled;
		private IContainer components;
		private GroupControl groupBox1;
		private TextEdit _nameTextBox;
		private LabelControl label1;
		private BindingSource _mainBindingSource;
		private ErrorProvider _mainErrorProvider;
		private ModelViewer _modelViewer;
		private DockPanel dockPanel1;
		private ControlContainer dockPanel1_Container;
		private DockManager _mainDockManager;
		private MemoEdit _documentationTextBox;
		private SimpleButton _locateElementInProjectExplorerButton;
		private AutoHideContainer hideContainerLeft;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public ModelViewViewer(ModelView toEdit)
		{
			ArgumentVerifier.CantBeNull(toEdit, "toEdit");
			// Must run before the lines below, which use the error provider, name box and binding
			// source it creates.
			InitializeComponent();
			this.Icon = Resources.ModelViewIcon_v5;
			_editedModelView = toEdit;
			_mainErrorProvider.SetIconAlignment(_nameTextBox, ErrorIconAlignment.MiddleLeft);
			// Replaces the designer's type-only data source with this instance, so the name box,
			// documentation memo and the control's own Text read and write this model view.
			_mainBindingSource.DataSource = _editedModelView;
		}
		
		
		/// <summary>
		/// Asks the modelviewer to store the current coordinates of all the modelview elements to the underlying modelview
		/// </summary>
		internal void StoreCoordinatesInModelView()
		{
			_modelViewer.StoreCoordinatesInModelView();
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Load"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Binding the diagram is deferred until load rather than done in the constructor.
			_modelViewer.BindData(_editedModelView);
		}


		private void _locateElementInProjectExplorerButton_Click(object sender, EventArgs e)
		{
			// Passes the edited model view itself, not the name shown in the text box.
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedModelView);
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
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.groupBox1 = new GroupControl();
			this._locateElementInProjectExplorerButton = new SimpleButton();
			this._modelViewer = new ModelViewer();
			this._nameTextBox = new TextEdit();
			this._mainBindingSource = new BindingSource(this.components);
			this.label1 = new LabelControl();
			this._mainErrorProvider = new ErrorProvider(this.components);
			this._mainDockManager = new DockManager(this.components);
			this.hideContainerLeft = new AutoHideContainer();
			this.dockPanel1 = new DockPanel();
			this.dockPanel1_Container = new ControlContainer();
			this._documentationTextBox = new MemoEdit();
			((ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)(this._nameTextBox.Properties)).BeginInit();
			((ISupportInitialize)(this._mainBindingSource)).BeginInit();
			((ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((ISupportInitialize)(this._mainDockManager)).BeginInit();
			this.hideContainerLeft.SuspendLayout();
			this.dockPanel1.SuspendLayout();
			this.dockPanel1_Container.SuspendLayout();
			((ISupportInitialize)(this._documentationTextBox.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._locateElementInProjectExplorerButton);
			this.groupBox1.Controls.Add(this._modelViewer);
			this.groupBox1.Controls.Add(this._nameTextBox);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Dock = DockStyle.Fill;
			this.groupBox1.Location = new Point(19, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(727, 697);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "Model view information";
			// 
			// _locateElementInProjectExplorerButton
			// 
			this._locateElementInProjectExplorerButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this._locateElementInProjectExplorerButton.ImageOptions.Image = Resources.Find_5650;
			this._locateElementInProjectExplorerButton.Location = new Point(694, 24);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new Size(28, 22);
			this._locateElementInProjectExplorerButton.TabIndex = 5;
			this._locateElementInProjectExplorerButton.Click += new EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _modelViewer
			// 
			this._modelViewer.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this._modelViewer.Location = new Point(5, 54);
			this._modelViewer.Name = "_modelViewer";
			this._modelViewer.Size = new Size(717, 638);
			this._modelViewer.TabIndex = 0;
			// 
			// _nameTextBox
			// 
			this._nameTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this._nameTextBox.DataBindings.Add(new Binding("Text", this._mainBindingSource, "Name", true, DataSourceUpdateMode.OnPropertyChanged));
			this._nameTextBox.Location = new Point(42, 26);
			this._nameTextBox.Name = "_nameTextBox";
			this._nameTextBox.Size = new Size(646, 20);
			this._nameTextBox.TabIndex = 0;
			// 
			// _mainBindingSource
			// 
			this._mainBindingSource.DataSource = typeof(ModelView);
			// 
			// label1
			// 
			this.label1.Location = new Point(9, 29);
			this.label1.Name = "label1";
			this.label1.Size = new Size(27, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Name";
			// 
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			this._mainErrorProvider.DataSource = this._mainBindingSource;
			// 
			// _mainDockManager
			// 
			this._mainDockManager.AutoHideContainers.AddRange(new AutoHideContainer[] {
			this.hideContainerLeft});
			this._mainDockManager.Form = this;
			this._mainDockManager.TopZIndexControls.AddRange(new string[] {
			"DevExpress.XtraBars.BarDockControl",
			"DevExpress.XtraBars.StandaloneBarDockControl",
			"System.Windows.Forms.StatusBar",
			"System.Windows.Forms.MenuStrip",
			"System.Windows.Forms.StatusStrip",
			"DevExpress.XtraBars.Ribbon.RibbonStatusBar",
			"DevExpress.XtraBars.Ribbon.RibbonControl",
			"DevExpress.XtraBars.Navigation.OfficeNavigationBar",
			"DevExpress.XtraBars.Navigation.TileNavPane"});
			// 
			// hideContainerLeft
			// 
			this.hideContainerLeft.BackColor = Color.FromArgb(235, 236, 239);
			this.hideContainerLeft.Controls.Add(this.dockPanel1);
			this.hideContainerLeft.Dock = DockStyle.Left;
			this.hideContainerLeft.Location = new Point(0, 0);
			this.hideContainerLeft.Name = "hideContainerLeft";
			this.hideContainerLeft.Size = new Size(19, 697);
			// 
			// dockPanel1
			// 
			this.dockPanel1.Controls.Add(this.dockPanel1_Container);
			this.dockPanel1.Dock = DockingStyle.Left;
			this.dockPanel1.ID = new Guid("e0c867b4-5018-4c16-ae92-aa18371a2918");
			this.dockPanel1.Location = new Point(0, 0);
			this.dockPanel1.Name = "dockPanel1";
			this.dockPanel1.Options.ShowCloseButton = false;
			this.dockPanel1.OriginalSize = new Size(200, 200);
			this.dockPanel1.SavedDock = DockingStyle.Left;
			this.dockPanel1.SavedIndex = 0;
			this.dockPanel1.Size = new Size(200, 697);
			this.dockPanel1.Text = "Documentation";
			this.dockPanel1.Visibility = DockVisibility.AutoHide;
			// 
			// dockPanel1_Container
			// 
			this.dockPanel1_Container.Controls.Add(this._documentationTextBox);
			this.dockPanel1_Container.Location = new Point(4, 23);
			this.dockPanel1_Container.Name = "dockPanel1_Container";
			this.dockPanel1_Container.Size = new Size(192, 670);
			this.dockPanel1_Container.TabIndex = 0;
			// 
			// _documentationTextBox
			// 
			this._documentationTextBox.DataBindings.Add(new Binding("Text", this._mainBindingSource, "Documentation", true));
			this._documentationTextBox.Dock = DockStyle.Fill;
			this._documentationTextBox.Location = new Point(0, 0);
			this._documentationTextBox.Name = "_documentationTextBox";
			this._documentationTextBox.Size = new Size(192, 670);
			this._documentationTextBox.TabIndex = 9;
			// 
			// ModelViewViewer
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.hideContainerLeft);
			this.DataBindings.Add(new Binding("Text", this._mainBindingSource, "Name", true, DataSourceUpdateMode.OnPropertyChanged));
			this.DoubleBuffered = true;
			this.Name = "ModelViewViewer";
			this.Size = new Size(746, 697);
			((ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)(this._nameTextBox.Properties)).EndInit();
			((ISupportInitialize)(this._mainBindingSource)).EndInit();
			((ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((ISupportInitialize)(this._mainDockManager)).EndInit();
			this.hideContainerLeft.ResumeLayout(false);
			this.dockPanel1.ResumeLayout(false);
			this.dockPanel1_Container.ResumeLayout(false);
			((ISupportInitialize)(this._documentationTextBox.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		

		#region Class Property Definitions
		/// <summary>
		/// Gets the icon.
		/// </summary>
		public Image Icon { get; private set; }
		#endregion


		#region Class Property Definitions
		/// <summary>
		/// Returns the model view this user control edits.
		/// </summary>
		internal ModelView EditedModelView
		{
			get { return _editedModelView; }
		}
		#endregion


		#region Code for IMdiChild
		/// <summary>
		/// Handler for OnClosing, which launches an event.
		/// </summary>
		/// <param name="e">EventArgs, if e.Cancel is set to true by the caller, the control can't be closed.</param>
		public void PerformOnClosing(CancelEventArgs e)
		{
		}


		/// <summary>
		/// Handler for OnClosed, which launches an event.
		/// </summary>
		public void PerformOnClosed()
		{
		}


		/// <summary>
		/// Handler for OnGotFocus, which launches an event.
		/// </summary>
		public void PerformOnGotFocus()
		{
			// Later focus changes skip this, so the selector is offered at most once per viewer.
			if(!_onGotFocusHandled)
			{
				_modelViewer.DisplayEntitySelectorIfNecessary();
				_onGotFocusHandled = true;
			}
		}


		/// <summary>
		/// Handler for OnLostFocus, which launches an event.
		/// </summary>
		public void PerformOnLostFocus()
		{
		}
		#endregion
	}
}
