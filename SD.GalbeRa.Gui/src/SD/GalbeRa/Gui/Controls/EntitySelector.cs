namespace SD.GalbeRa.Gui.Controls {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using SD.GalbeRa.ApplicationCore;
    using SD.GalbeRa.ApplicationCore.EventArguments;
    using SD.GalbeRa.ApplicationCore.EntityModel;
    using SD.GalbeRa.ApplicationCore.ProjectClasses;    
    using SD.GalbeRa.Gui.Classes;
	using BRINENOR.Tools.BCLExtensions.SystemRelated;

    /// <summary>
    /// General entity selector for selecting an entity
    /// </summary>
    internal class EntitySelector : XtraUserControl
    {
        #region Class Member Declarations
        private BindingSource _supertypesBindingSource;
        private IContainer components;
        private ProjectController _controller;
        private bool _suppressEvents;
        private bool _eventsBound;
        private LookUpEdit _lookupEdit;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
		public EntitySelector()
		{
			InitializeComponent();
			this.GroupToFilterOn = string.Empty;
			this.FilterOnGroup = false;
        }


        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FillItems();
        }


        /// <summary>
        /// Fills the combobox with items for the entities in the project.
        /// </summary>
		private void FillItems()
		{
            // The controller is fetched lazily because no project may be loaded when the control
            // is created; with no controller the list is left as it is.
            if(_controller == null)
            {
                this.CreateController();
                if(_controller == null)
                {
                    // no project, can't retrieve elements
                    return;
                }
            }
			EntityDefinition previousSelection = this.SelectedValue;
			try
			{
				// Set while rebinding so that replacing the data source and the edit value neither
				// raises SelectedIndexChanged nor lets the added/removed handlers refill again.
				_suppressEvents = true;
                IEnumerable<EntityDefinition> entities = _controller.ControlledProject.GetAllEntities();
                if(this.FilterOnGroup)
                {
                    // Exact, case-sensitive comparison, so an empty GroupToFilterOn matches only
                    // entities whose group name is the empty string.
                    entities = entities.Where(e => e.GroupName == this.GroupToFilterOn);
                }
                // Sorted here by FullName with the application's name comparer; the popup columns
                // also declare ascending sort on group name and name.
                List<EntityDefinition> sortedEntities = entities.OrderBy(e => e.FullName, ApplicationUtils.GetNameOrderingComparer()).ToList();
				_supertypesBindingSource.DataSource = sortedEntities;
				// A refill keeps the previous selection when it is still listed, otherwise it selects
				// the first entity, or null when the list is empty, which shows "<None>".
				_lookupEdit.EditValue = sortedEntities.Contains(previousSelection) ? previousSelection : sortedEntities.FirstOrDefault();
			}
			finally
			{
				// Reset in finally so a failure while rebinding cannot leave the control
				// permanently silent.
				_suppressEvents = false;
			}
			if((previousSelection != null) && (this.SelectedValue != previousSelection))
			{
				this.SelectedIndexChanged.RaiseEvent(this);
			}
		}


		private void _lookupEdit_EditValueChanged(object sender, System.EventArgs e)
		{
			if(_suppressEvents)
				return;

            // Raised only for user or external changes to the edit value, never for the reset done
            // by FillItems.
            this.SelectedIndexChanged.RaiseEvent(this);
		}


        /// <summary>
        /// Creates the controller and subscribes to the events
        /// </summary>
        private void CreateController()
        {
            // Can be null when no project is open; events are bound only when a controller exists.
            _controller = GuiStateSingleton.GetInstance().ProjectController;
            if(_controller != null)
            {
                BindEvents();
            }
        }


        /// <summary>
        /// Subscribes to the controller's events.
        /// </summary>
        private void BindEvents()
        {
            // Guards against subscribing twice, which would make every project change refill the
            // list twice.
            if(_eventsBound)
            {
                return;
            }
            _controller.EntityDefinitionChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(_controller_EntityDefinitionChanged);
            _controller.EntityDefinitionAdded += new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(_controller_EntityDefinitionAdded);
            _controller.EntityDefinitionRemoved += new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(_controller_EntityDefinitionRemoved);
            _eventsBound = true;
        }

        /// <summary>
        /// Unbinds from all controller events.
        /// </summary>
        private void UnbindEvents()
        {
            // Without this guard the removals would dereference a null _controller when no project
            // was ever found.
            if(!_eventsBound)
            {
                return;
            }
            // Removing with a new delegate works because delegate equality compares target and
            // method, not instance.
            _controller.EntityDefinitionChanged -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(_controller_EntityDefinitionChanged);
            _controller.EntityDefinitionAdded -= new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(_controller_EntityDefinitionAdded);
            _controller.EntityDefinitionRemoved -= new EventHandler<ProjectElementAddedRemovedEventArgs<EntityDefinition>>(_controller_EntityDefinitionRemoved);
            _eventsBound = false;
        }


        /// <summary>
        /// Handles the event when an entity definition has been changed
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementChangeType,GroupableModelElement&gt;"/> instance containing the event data.</param>
        private void _controller_EntityDefinitionChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
        {
            switch(e.TypeOfChange)
            {
                case GroupableModelElementChangeType.Name:
                case GroupableModelElementChangeType.GroupName:
                    // Only a rename of the currently selected entity triggers a refill; renames of
                    // other entities leave their displayed names and sort position stale until
                    // another refill.
                    if(SelectedValue == e.InvolvedElement)
                    {
                        // This refill keeps the renamed entity selected.
                        FillItems();
                    }
                    break;
            }
        }


        /// <summary>
        /// Handles the event when an entity definition has been removed
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">The <see cref="ProjectElementAddedRemovedEventArgs&lt;EntityDefinition&gt;"/> instance containing the event data.</param>
        private void _controller_EntityDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e)
        {
            if(_suppressEvents)
            {
                return;
            }
            FillItems();
        }


        /// <summary>
        /// Handles the event when an entity definitions has been added.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">The <see cref="ProjectElementAddedRemovedEventArgs&lt;EntityDefinition&gt;"/> instance containing the event data.</param>
        private void _controller_EntityDefinitionAdded(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e)
        {
            if(_suppressEvents)
            {
                return;
            }
            FillItems();
        }


        #region Windows Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _supertypesBindingSource = new System.Windows.Forms.BindingSource(components);
            _lookupEdit = new DevExpress.XtraEditors.LookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(_supertypesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_lookupEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _supertypesBindingSource
            // 
            _supertypesBindingSource.DataSource = typeof(EntityDefinition);
            // 
            // _lookupEdit
            // 
            _lookupEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            _lookupEdit.Location = new System.Drawing.Point(0, 0);
            _lookupEdit.Name = "_lookupEdit";
            _lookupEdit.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            _lookupEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            _lookupEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("GroupName", "Group Name", 69, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 37, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.Ascending)});
			_lookupEdit.Properties.DataSource = _supertypesBindingSource;
            _lookupEdit.Properties.DisplayMember = "FullName";
            _lookupEdit.Properties.DropDownRows = 15;
            _lookupEdit.Properties.NullText = "<None>";
            _lookupEdit.Size = new System.Drawing.Size(476, 20);
            _lookupEdit.TabIndex = 0;
            _lookupEdit.EditValueChanged += new System.EventHandler(_lookupEdit_EditValueChanged);
            // 
            // EntitySelector
            // 
            this.Controls.Add(_lookupEdit);
            this.Name = "EntitySelector";
            this.Size = new System.Drawing.Size(476, 22);
            ((System.ComponentModel.ISupportInitialize)(_supertypesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_lookupEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Class Property Declarations
        /// <summary>
        /// Gets or sets the selected element.
        /// </summary>
        public EntityDefinition SelectedValue
        {
            // Null when nothing is selected or the edit value is not an EntityDefinition.
            get { return _lookupEdit.EditValue as EntityDefinition; }
            set { _lookupEdit.EditValue = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether to filter on a specific group.
        /// </summary>
		public bool FilterOnGroup
		{ get; set; }


        /// <summary>
        /// Gets or sets the group to filter on for the entities.
        /// </summary>
		public string GroupToFilterOn
		{ get; set; }
		#endregion

		#region Events
        /// <summary>
        /// Fires when the selected index changes
        /// </summary>
		public event System.EventHandler SelectedIndexChanged;
		#endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Stops handlers from refilling the list while the control is being torn down.
                _suppressEvents = true;
                // Unsubscribing matters because the controller outlives this control and would
                // otherwise keep it alive and call into it after disposal.
                this.UnbindEvents();
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
