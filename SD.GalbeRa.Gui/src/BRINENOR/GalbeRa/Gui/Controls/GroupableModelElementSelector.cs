using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// UserControl which is a drop down list of GroupableModelElement instances in the current project.
	/// </summary>
	internal class GroupableModelElementSelector : ImageComboBoxEdit
	{
		#region Class Member Declarations
		private BindingSource _groupableModelElementBindingSource;
		private System.ComponentModel.IContainer components;
		private ProjectController _controller;
		private bool _suppressEvents;
		private bool _eventsBound;
		private DevExpress.Utils.ImageCollection _iconList;
		private HashSet<GroupableModelElement> _boundElements;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public GroupableModelElementSelector()
		{
			InitializeComponent();
			this.ShowValueTypes = false;
			this.ShowEntities = true;
			this.ShowTypedViews = true;
			this.FilterOutReturnElementsInUse = false;
			this.ForElement = null;
			_boundElements = new HashSet<GroupableModelElement>();
		}
		

		/// <summary>
		/// Hosts call this to fill the list once; after that, controller events keep the list
		/// current.
		/// </summary>
		internal void Initialize()
		{
			FillItems();
		}

		#region Instance methods

		/// <summary>
		/// Fills the listed elements
		/// </summary>
		private void FillItems()
		{
			// The controller is fetched lazily because the GUI state may not have a project yet;
			// with no controller the list is left as it is.
			if(_controller==null)
			{
				CreateController();
				if(_controller==null)
				{
					// still nothing, abort
					return;
				}
			}

			// store the selected item so we can revert if load isn't succesful
			GroupableModelElement selectedElement = this.EditValue as GroupableModelElement;
			try
			{
				_suppressEvents = true;
				// _boundElements is a HashSet, so an element added by more than one category
				// appears only once, and the drop-down follows the set's enumeration order.
				_boundElements.Clear();
				this.Properties.Items.Clear();
				if(this.ShowEntities)
				{
					_boundElements.AddRange(_controller.ControlledProject.GetAllEntities().OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()).Cast<GroupableModelElement>());
				}
				if(this.ShowTypedViews)
				{
					IEnumerable<GroupableModelElement> tvdefs = 
						_controller.ControlledProject.TypedViews.OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()).Cast<GroupableModelElement>();
					if(this.FilterOutReturnElementsInUse && this.ForElement != null)
					{
						// filter out all typed views which are return elements of all TVFs*, and not the ReturnElement of ForElement!
						tvdefs = tvdefs.Except(_controller.ControlledProject.TvfCalls.Where(tvf=>tvf.ReturnElement != null && tvf!=this.ForElement).Select(tvf=>tvf.ReturnElement));
					}
					_boundElements.AddRange(tvdefs);
				}
				if(this.ShowValueTypes)
				{
					_boundElements.AddRange(_controller.ControlledProject.ValueTypes.OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()).Cast<GroupableModelElement>());
				}
				foreach(var lde in _boundElements)
				{
					// Value types and any other element kinds get no icon, because _iconList only
					// holds the entity icon at 0 and the typed view icon at 1.
					int iconIndex = -1;
					if(lde is EntityDefinition)
					{
						iconIndex = 0;
					}
					if(lde is ApplicationCore.TypedViews.TypedViewDefinition)
					{
						iconIndex = 1;
					}
					this.Properties.Items.Add(new ImageComboBoxItem(lde, iconIndex));
				}
				// The prior selection is restored only if it is still in the rebuilt list;
				// otherwise the selection becomes null. OnEditValueChanging lets the change to
				// null through while _suppressEvents is set.
				this.EditValue = _boundElements.Contains(selectedElement) ? selectedElement : null;
			}
			finally
			{
				_suppressEvents = false;
			}
		}


		protected override void OnEditValueChanging(ChangingEventArgs e)
		{
			if(_suppressEvents && e.NewValue != null)
			{
				// While FillItems rebuilds the list, every edit value change to a non-null value
				// is cancelled; clearing a selection that is no longer in the list is allowed.
				e.Cancel = true;
			}
			base.OnEditValueChanging(e);
		}


		/// <summary>
		/// Creates _controller
		/// </summary>
		private void CreateController()
		{
			_controller = GuiStateSingleton.GetInstance().ProjectController;
			if(_controller!=null)
			{
				BindEvents();
			}
		}


		/// <summary>
		/// Binds the controller event handlers
		/// </summary>
		private void BindEvents()
		{
			// This guard stops the handlers from being attached twice if CreateController runs
			// again, which would make every project change rebuild the list twice.
			if(_eventsBound)
			{
				return;
			}
			_controller.EntityDefinitionAdded			+= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<EntityDefinition>>(this._controller_GroupableModelElementDefinitionAdded<EntityDefinition>);
			_controller.EntityDefinitionRemoved			+= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<EntityDefinition>>(this._controller_GroupableModelElementRemoved<EntityDefinition>);
			_controller.TypedViewDefinitionAdded		+= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.TypedViews.TypedViewDefinition>>(this._controller_GroupableModelElementDefinitionAdded<SD.GalbeRa.ApplicationCore.TypedViews.TypedViewDefinition>);
			_controller.TypedViewDefinitionRemoved		+= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.TypedViews.TypedViewDefinition>>(this._controller_GroupableModelElementRemoved<SD.GalbeRa.ApplicationCore.TypedViews.TypedViewDefinition>);
			_controller.ValueTypeDefinitionAdded		+= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(this._controller_GroupableModelElementDefinitionAdded<SD.GalbeRa.ApplicationCore.EntityModel.ValueTypeDefinition>);
			_controller.ValueTypeDefinitionRemoved		+= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(this._controller_GroupableModelElementRemoved<SD.GalbeRa.ApplicationCore.EntityModel.ValueTypeDefinition>);
			_controller.TvfCallDefinitionAdded			+= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.TvfCalls.TvfCallDefinition>>(this._controller_GroupableModelElementDefinitionAdded<SD.GalbeRa.ApplicationCore.TvfCalls.TvfCallDefinition>);
			_controller.TvfCallDefinitionChanged		+= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(_controller_TvfCallDefinitionChanged);
			_controller.TvfCallDefinitionRemoved		+= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.TvfCalls.TvfCallDefinition>>(_controller_TvfCallDefinitionRemoved);
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds the controller event handlers
		/// </summary>
		private void UnbindEvents()
		{
			if(!_eventsBound)
			{
				return;
			}
			// Each removal must match the delegate added in BindEvents, including the same generic
			// instantiation, or the handler stays attached and keeps this control alive through
			// the controller.
			_controller.EntityDefinitionAdded		-= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<EntityDefinition>>(this._controller_GroupableModelElementDefinitionAdded<EntityDefinition>);
			_controller.EntityDefinitionRemoved		-= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<EntityDefinition>>(this._controller_GroupableModelElementRemoved<EntityDefinition>);
			_controller.TypedViewDefinitionAdded	-= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.TypedViews.TypedViewDefinition>>(this._controller_GroupableModelElementDefinitionAdded<SD.GalbeRa.ApplicationCore.TypedViews.TypedViewDefinition>);
			_controller.TypedViewDefinitionRemoved	-= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.TypedViews.TypedViewDefinition>>(this._controller_GroupableModelElementRemoved<SD.GalbeRa.ApplicationCore.TypedViews.TypedViewDefinition>);
			_controller.ValueTypeDefinitionAdded	-= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(this._controller_GroupableModelElementDefinitionAdded<SD.GalbeRa.ApplicationCore.EntityModel.ValueTypeDefinition>);
			_controller.ValueTypeDefinitionRemoved	-= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ValueTypeDefinition>>(this._controller_GroupableModelElementRemoved<SD.GalbeRa.ApplicationCore.EntityModel.ValueTypeDefinition>);
			_controller.TvfCallDefinitionAdded		-= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.TvfCalls.TvfCallDefinition>>(this._controller_GroupableModelElementDefinitionAdded<SD.GalbeRa.ApplicationCore.TvfCalls.TvfCallDefinition>);
			_controller.TvfCallDefinitionChanged	-= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(_controller_TvfCallDefinitionChanged);
			_controller.TvfCallDefinitionRemoved	-= new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.TvfCalls.TvfCallDefinition>>(_controller_TvfCallDefinitionRemoved);
			_eventsBound = false;
		}
		#endregion


		#region Event handlers

		void _controller_GroupableModelElementRemoved<T>(object sender, ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<T> e)
		{
			// Ignores project changes that arrive while a rebuild is running, so FillItems never
			// re-enters itself.
			if(_suppressEvents)
			{
				return;
			}
			FillItems();
		}


		void _controller_GroupableModelElementDefinitionAdded<T>(object sender, ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<T> e)
		{
			if(_suppressEvents)
			{
				return;
			}
			FillItems();
		}


		void _controller_TvfCallDefinitionRemoved(object sender, ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.TvfCalls.TvfCallDefinition> e)
		{
			if(_suppressEvents)
			{
				return;
			}
			// Rebuilds only when some other TVF is removed while ForElement is set, because only
			// then can a typed view it held as ReturnElement become selectable again.
			if(e.InvolvedElement == null || (e.InvolvedElement == this.ForElement))
			{
				return;
			}
			if(this.ForElement != null)
			{
				FillItems();
			}
		}


		private void _controller_TvfCallDefinitionChanged(object sender, 
				BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			if(_suppressEvents)
			{
				return;
			}
			// Only name changes trigger a rebuild; other kinds of TVF change leave the list
			// unchanged.
			if(e.TypeOfChange == GroupableModelElementChangeType.Name)
			{
				FillItems();
			}
		}
		#endregion

		#region Methods for designer support

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupableModelElementSelector));
			this._groupableModelElementBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._iconList = new DevExpress.Utils.ImageCollection(this.components);
			((System.ComponentModel.ISupportInitialize)(this._groupableModelElementBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// _iconList
			// 
			this._iconList.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_iconList.ImageStream")));
			this._iconList.InsertImage(Resources.EntityIcon_v5, "EntityIcon_v5", typeof(Resources), 0);
			this._iconList.Images.SetKeyName(0, "EntityIcon_v5");
			this._iconList.InsertImage(Resources.TypedViewIcon_v5, "TypedViewIcon_v5", typeof(Resources), 1);
			this._iconList.Images.SetKeyName(1, "TypedViewIcon_v5");
			// 
			// _groupableModelElementBindingSource
			// 
			this._groupableModelElementBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition);
			// 
			// GroupableModelElementSelector
			// 
			this.Properties.SmallImages = this._iconList;
			this.Properties.DropDownRows = 15;
			this.Size = new System.Drawing.Size(176, 22);
			((System.ComponentModel.ISupportInitialize)(this._groupableModelElementBindingSource)).EndInit();
			this.ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			// Unbinding before components are disposed detaches this control from the controller,
			// which outlives it.
			if(disposing)
			{
				// unbind events to avoid memory leaks
				UnbindEvents();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion


		/// <summary>
		/// Gets or sets a value indicating whether to show entities in the list of selectable GroupableModelElements
		/// </summary>
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("If true(default), entities are included in the selection of elements to choose from")]
		public bool ShowEntities { get; set;}

		
		/// <summary>
		/// Gets or sets a value indicating whether to show value types in the list of selectable GroupableModelElements
		/// </summary>
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("If true (default is false), value types are included in the selection of elements to choose from")]
		public bool ShowValueTypes { get; set;}

		
		/// <summary>
		/// Gets or sets a value indicating whether to show typed views in the list of selectable GroupableModelElements
		/// </summary>
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("If true(default), typed views are included in the selection of elements to choose from")]
		public bool ShowTypedViews { get; set; }

		
		/// <summary>
		/// Gets or sets if return typed views which are used for TVF definitions in the list of selectable GroupableModelElements should be excluded. Unless it's for the ForElement if set
		/// </summary>
		internal bool FilterOutReturnElementsInUse { get; set; }

		
		/// <summary>
		/// Gets or sets the TVF for which this selector selects a new return element. Can also be a typed view to display. Used to get the TVF selected for that typed view and displaying that typed view,
		/// event though it's __in use__ for a TVF. This is used to handle the display logic for the change dialog for a TVF return element.
		/// </summary>
		internal GroupableModelElement ForElement { get; set; }


		/// <summary>
		/// Gets or sets the selected value, which can be null as well. The value will be shown in the drop down.
		/// </summary>
		internal GroupableModelElement SelectedValue
		{
			get { return this.EditValue as GroupableModelElement; }
			set { this.EditValue = value; }
		}
	}
}
