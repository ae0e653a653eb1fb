namespace SD.GalbeRa.Gui.Controls
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using DevExpress.XtraEditors;
	using BRINENOR.Tools.BCLExtensions.SystemRelated;
	using SD.GalbeRa.ApplicationCore;
	using SD.GalbeRa.Gui.Classes;
	using SD.GalbeRa.ApplicationCore.EntityModel;
	using SD.GalbeRa.ApplicationCore.ProjectClasses;
	using SD.GalbeRa.ApplicationCore.EventArguments;
	using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
	using BRINENOR.Tools.Algorithmia.Graphs;

	/// <summary>
	/// User control for selecting SuperTypes.
	/// </summary>
	internal class SuperTypeSelector : DevExpress.XtraEditors.XtraUserControl
	{
		#region Class Member Declarations

		private EntityDefinition _subType;
		private BindingSource _supertypesBindingSource;
		private System.ComponentModel.IContainer components;
		private ProjectController _controller;
		private bool _suppressEvents;
		private bool _preselectTargetPerEntity;
		private bool _eventsBound;
		private IEnumerable<EntityDefinition> _subTypes;
		private DevExpress.XtraEditors.LookUpEdit _lookupEdit;
		private EntityDefinition _nullDummy;

		/// <summary>
		/// Occurs when the selected index has changed
		/// </summary>
		public event EventHandler SelectedIndexChanged;

		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public SuperTypeSelector()
		{
			InitializeComponent();
			_preselectTargetPerEntity = false;
			// A single placeholder instance is kept so that SelectedValue can recognise it by
			// reference.
			_nullDummy = new EntityDefinition(string.Empty, "<None>", null);
		}


		/// <summary>
		/// Binds the data.
		/// </summary>
		/// <param name="subType">The EntityDefinition instance which supertype(s). Can be null.</param>
		internal void BindData(EntityDefinition subType)
		{
			_subType = subType;
			FillItems();
		}


		/// <summary>
		/// Binds the data.
		/// </summary>
		/// <param name="subTypes">The subtype(s)</param>
		internal void BindData(IEnumerable<EntityDefinition> subTypes)
		{
			_subTypes = subTypes;
			FillItems();
		}


		/// <summary>
		/// Fills the items. 
		/// </summary>
		private void FillItems()
		{
			// The controller is fetched lazily because it can still be null when the control is
			// constructed; without one, the list is left as it is.
			if(_controller == null)
			{
				CreateController();
				if(_controller == null)
				{
					return;
				}
			}

			try
			{
				// Setting the data source and EditValue below would otherwise raise
				// SelectedIndexChanged and make the model-change handlers refill the list again;
				// the finally block resets the flag even when a lookup throws.
				_suppressEvents = true;
				List<EntityDefinition> superTypes;
				// With no single subtype, the candidates are computed for the whole set passed to
				// the other BindData overload.
				if(_subType == null)
				{
					superTypes = new List<EntityDefinition>(_controller.ControlledProject.GetAllSupertypeCandidates(_subTypes).OrderBy(e => e.FullName,
						ApplicationUtils.GetNameOrderingComparer()));
				}
				else
				{
					superTypes = new List<EntityDefinition>(_controller.ControlledProject.GetAllSupertypeCandidates(_subType).OrderBy(e => e.FullName,
						ApplicationUtils.GetNameOrderingComparer()));
				}
				// The placeholder always sits at index 0, so the list shown is never empty and "no
				// supertype" stays selectable; SelectedValue maps it back to null.
				superTypes.Insert(0, _nullDummy);

				_supertypesBindingSource.DataSource = superTypes;

				// determine the effective current supertype
				EntityDefinition effectiveValue = null;
				if(_subType != null)
				{
					effectiveValue = _controller.ControlledProject.GetSupertypeForEntity(_subType);
					if(effectiveValue == null)
					{
						// no explicit supertype, see if there's a preferred one. 
						effectiveValue = _controller.ControlledProject.GetPreferredSuperTypeForEntity(_subType);
						if(effectiveValue != null)
						{
							// This stays true even when the preferred supertype is not
							// preselected, so callers can see that a preferred one exists while
							// the edit shows the placeholder.
							_preselectTargetPerEntity = true;
							if(!PreselectPreferredSuperType)
							{
								// not preselected per request of caller, instead we want to set the value to the null dummy and tell the program that there
								// is a preferred supertype by setting _preselectTargetPerEntity to true. 
								effectiveValue = null;
							}
						}
					}
				}
				if(effectiveValue == null)
				{
					effectiveValue = _nullDummy;
				}

				// The count is at least one here because of the inserted placeholder, so
				// effectiveValue is always the one applied.
				_lookupEdit.EditValue = (superTypes.Count > 0 ? effectiveValue : _nullDummy);
			}
			finally
			{
				_suppressEvents = false;
			}
		}


		/// <summary>
		/// Handles the EditValueChanged event of the _lookupEdit control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _lookupEdit_EditValueChanged(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			// Any choice made by the user clears the preferred-supertype flag; changes made by
			// FillItems never reach this point.
			_preselectTargetPerEntity = false;
			SelectedIndexChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Creates the controller.
		/// </summary>
		private void CreateController()
		{
			_controller = GuiStateSingleton.GetInstance().ProjectController;
			if(_controller != null)
			{
				BindEvents();
			}
		}


		/// <summary>
		/// Binds the events.
		/// </summary>
		private void BindEvents()
		{
			// Guards against subscribing twice, which would refill the list twice for each model
			// change.
			if(_eventsBound)
			{
				return;
			}
			_controller.InheritanceEdgeAdded += _controller_InheritanceEdgeAdded;
			_controller.InheritanceEdgeRemoved += _controller_InheritanceEdgeRemoved;
			_controller.EntityDefinitionChanged += _controller_EntityDefinitionChanged;
			_controller.EntityDefinitionAdded += _controller_EntityDefinitionAdded;
			_controller.EntityDefinitionRemoved += _controller_EntityDefinitionRemoved;

			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds the events.
		/// </summary>
		private void UnbindEvents()
		{
			if(!_eventsBound)
			{
				return;
			}
			_controller.InheritanceEdgeAdded -= _controller_InheritanceEdgeAdded;
			_controller.InheritanceEdgeRemoved -= _controller_InheritanceEdgeRemoved;
			_controller.EntityDefinitionChanged -= _controller_EntityDefinitionChanged;
			_controller.EntityDefinitionAdded -= _controller_EntityDefinitionAdded;
			_controller.EntityDefinitionRemoved -= _controller_EntityDefinitionRemoved;
			_eventsBound = false;
		}


		/// <summary>
		/// Handles the EntityDefinitionChanged event of the _controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void _controller_EntityDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.Name:
				case GroupableModelElementChangeType.GroupName:
					// refresh list if this entity is the currently selected supertype
					if(SelectedValue == e.InvolvedElement) 
					{
						FillItems();
					}
					break;
			}
		}


		/// <summary>
		/// Handles the EntityDefinitionRemoved event of the _controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ProjectElementAddedRemovedEventArgs&lt;EntityDefinition&gt;"/> instance containing the event data.</param>
		private void _controller_EntityDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e)
		{
			if(!_suppressEvents)
			{
				FillItems();
			}
		}


		/// <summary>
		/// Handles the EntityDefinitionAdded event of the _controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ProjectElementAddedRemovedEventArgs&lt;EntityDefinition&gt;"/> instance containing the event data.</param>
		private void _controller_EntityDefinitionAdded(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e)
		{
			if(!_suppressEvents)
			{
				FillItems();
			}
		}


		/// <summary>
		/// Handles the InheritanceEdgeRemoved event of the _controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="GraphChangeEventArgs&lt;InheritanceEdge&gt;"/> instance containing the event data.</param>
		private void _controller_InheritanceEdgeRemoved(object sender, GraphChangeEventArgs<InheritanceEdge> e)
		{
			if(!_suppressEvents)
			{
				FillItems();
			}
		}


		/// <summary>
		/// Handles the InheritanceEdgeAdded event of the _controller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="GraphChangeEventArgs&lt;InheritanceEdge&gt;"/> instance containing the event data.</param>
		private void _controller_InheritanceEdgeAdded(object sender, GraphChangeEventArgs<InheritanceEdge> e)
		{
			if(!_suppressEvents)
			{
				FillItems();
			}
		}


		#region Class override(s)
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._supertypesBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._lookupEdit = new DevExpress.XtraEditors.LookUpEdit();
			((System.ComponentModel.ISupportInitialize)(this._supertypesBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._lookupEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _supertypesBindingSource
			// 
			this._supertypesBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition);
			// 
			// _lookupEdit
			// 
			this._lookupEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lookupEdit.Location = new System.Drawing.Point(0, 0);
			this._lookupEdit.Name = "_lookupEdit";
			this._lookupEdit.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
			this._lookupEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._lookupEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("GroupName", "Group Name", 69, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 37, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.Ascending)});
			this._lookupEdit.Properties.DataSource = this._supertypesBindingSource;
			this._lookupEdit.Properties.DisplayMember = "FullName";
			this._lookupEdit.Properties.DropDownRows = 15;
			this._lookupEdit.Properties.NullText = "<None>";
			this._lookupEdit.Size = new System.Drawing.Size(476, 20);
			this._lookupEdit.TabIndex = 0;
			this._lookupEdit.EditValueChanged += new System.EventHandler(this._lookupEdit_EditValueChanged);
			// 
			// SuperTypeSelector
			// 
			this.Controls.Add(this._lookupEdit);
			this.Name = "SuperTypeSelector";
			this.Size = new System.Drawing.Size(476, 22);
			((System.ComponentModel.ISupportInitialize)(this._supertypesBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._lookupEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Releases the unmanaged resources used by the Windows Forms control and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Set before unbinding so that an event arriving during disposal does not refill a
				// list that is being torn down.
				_suppressEvents = true;
				UnbindEvents();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Class Property Declarations

		/// <summary>
		/// Gets a value indicating whether combobox selection was changed to default presence because of a change
		/// of the supertype selection in the model.
		/// </summary>
		/// <value>
		/// 	<see langword="true"></see> if [preselect target per entity]; otherwise, <see langword="false"></see>.
		/// This value is only true if the selected element is not the preferred supertype candidate and there exists a preferred
		/// supertype. 
		/// </value>
		internal bool PreselectTargetPerEntity
		{
			get
			{
				return _preselectTargetPerEntity;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether to preselect the preferred parent supertype if the entity has one.
		/// </summary>
		/// <value>
		/// 	<see langword="true"></see> if [preselect preferred super type]; otherwise, <see langword="false"></see>.
		/// </value>
		public bool PreselectPreferredSuperType
		{ get; set;}


		/// <summary>
		/// Gets / sets the selected value. 
		/// </summary>
		public EntityDefinition SelectedValue
		{
			get
			{ 
				EntityDefinition toReturn = _lookupEdit.EditValue as EntityDefinition;
				if(toReturn != null && toReturn == _nullDummy)
				{
					toReturn = null;
				}
				return toReturn;
			}
			set
			{ 
				_lookupEdit.EditValue = value;
			}
		}
		#endregion
	}
}
