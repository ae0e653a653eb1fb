using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Core.EventArguments;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// This control allows the user to 'view' a mapping to a relational model element and allows the user to change (and possibly create a new)
	/// target of the mapping. The control is not for editing the mapping, it just allows the user to select a new target for the mapping. 
	/// </summary>
	public partial class MappingTargetSelector : XtraUserControl
	{
		#region Class Member Declarations
		private GroupableModelElementMapping _mappingToEdit;
		private EventThrottler<GroupableModelElementMapping, ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping>> _groupableModelElementMappingChangedThrottler;
		private bool _eventsBound;
		#endregion


		/// <summary>
		/// Default constructor
		/// </summary>
		public MappingTargetSelector()
		{
			InitializeComponent();
			// by default no data is loaded, no mapping selected
			this._newTargetButton.Enabled = false;
			this._locateInCatalogExplorerButton.Enabled = false;
			// Changed-events for the same mapping that arrive within 250 ms are queued and merged
			// by the comparer, so a burst of controller calls results in one refresh of the shown
			// target instead of one per change.
			_groupableModelElementMappingChangedThrottler = new EventThrottler<GroupableModelElementMapping, ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping>>(this, 250, new BRINENOR.Tools.Algorithmia.GeneralDataStructures.EqualityComparers.ElementChangedEventArgsComparer<GroupableModelElementMappingChangeType, GroupableModelElementMapping>());
		}


		/// <summary>
		/// Binds the mapping specified to this control and fills the list of possible targets.
		/// </summary>
		/// <param name="mappingToEdit">The mapping to edit. Can be null.</param>
		internal void BindData(GroupableModelElementMapping mappingToEdit)
		{
			// Events are bound on the first BindData call rather than in the constructor, because
			// the controller may not exist yet when the designer creates the control. If the
			// controller is still null here, binding is retried on the next BindData call.
			BindEvents();
			_mappingToEdit = mappingToEdit;
			// The list has to be filled before the edit value is set, otherwise the lookup cannot
			// find the mapped target in its data source.
			FillTargetComboBox();
			if(_mappingToEdit == null)
			{
				this._newTargetButton.Enabled = false;
				SetTargetComboBoxEditValue(null);
			}
			else
			{
				// This value is overwritten a few lines below by EnableDisableNewTargetButton
				// whenever a project is loaded. It only remains in effect when there is no current
				// project.
				this._newTargetButton.Enabled = mappingToEdit.UsableTargetTypes.Contains(ProjectElementMapTargetElementType.Table);
				_mappingToEdit.Validate();
				// This goes through the helper so that binding a mapping never raises
				// TargetSelectionChanged; only a user's pick in the combo box does.
				SetTargetComboBoxEditValue(_mappingToEdit.MappedTarget);
			}
			EnableDisableNewTargetButton();
		}


		/// <summary>
		/// Enables or disables the target selection. Disabling also disables the new target button.
		/// </summary>
		/// <param name="enable">if set to true the selector is enabled, otherwise it's disabled.</param>
		internal void EnableDisableSelector(bool enable)
		{
			this._targetComboBox.Enabled = enable;
			// Enabling the selector again does not re-enable the new target button. That state is
			// recomputed only by BindData or by a driver set refresh.
			if(!enable)
			{
				this._newTargetButton.Enabled = false;
			}
		}


		#region Event handlers
		/// <summary>
		/// Handles the creation of a new target. 
		/// </summary>
		private void HandleCreateNewTarget()
		{
			string catalogName, schemaName, elementName;
			// The empty strings are passed to the name dialog when there is no mapping or no
			// project, so the dialog opens without suggestions.
			string suggestedElementName = string.Empty;
			string suggestedGroupName = string.Empty;
			string driverIDToCreateTargetFor = string.Empty;
			if(_mappingToEdit != null)
			{
				driverIDToCreateTargetFor = this._mappingToEdit.DriverID;
				Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
				if((_mappingToEdit.MappedElement != null) && (currentProject != null))
				{
					// A name is suggested only when the mapping has a mapped element and a project
					// is loaded; the name is derived from the element name, the project properties
					// and the driver.
					suggestedElementName = SD.GalbeRa.ApplicationCore.ApplicationUtils.CreateMetaDataElementName(_mappingToEdit.MappedElement.Name, currentProject.Properties, driverIDToCreateTargetFor);
					suggestedGroupName = _mappingToEdit.MappedElement.GroupName ?? string.Empty;
				}
			}

			// ask the user for the catalog, schema and name of the new element. We ask the GUI to do this.
			using(var nenr = new NewSchemaElementNameRetriever(driverIDToCreateTargetFor, true, suggestedElementName, suggestedGroupName))
			{
				if(nenr.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
				{
					// user cancelled
					return;
				}
				catalogName = nenr.CatalogName;
				schemaName = nenr.SchemaName;
				elementName = nenr.ElementName;
			}
			
			// Use the project to create a new target. 
			GuiStateSingleton.GetInstance().CurrentProject.CreateAndSetNewGroupableModelElementMappingTarget(_mappingToEdit, catalogName, schemaName, elementName, null);
		}



		/// <summary>
		/// Handler for the event fired after the queue was modified by merging or removing elements. 
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">EventArgs instance containing event data</param>
		private void _groupableModelElementMappingChangedThrottler_EventThrottled(object sender, ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping> e)
		{
			// ignore the event args leave the event arg queue, the queue contains the change type, which is not relevant for this event handler.
			if(_mappingToEdit != null)
			{
				SetTargetComboBoxEditValue(this._mappingToEdit.MappedTarget);
			}
		}

		/// <summary>
		/// Handles the GroupableModelElementMappingChanged event of the controller control
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs`2"/> instance containing the event data.</param>
		private void controller_GroupableModelElementMappingChanged(object sender, ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping> e)
		{
			// The controller raises this for every mapping in the project; events for other
			// mappings are dropped here so they never enter the throttler.
			if(e.InvolvedElement != _mappingToEdit)
			{
				return;
			}

			// enqueue event, action will happen when the queue is empty and (on the UI thread) all neccesary calls to the
			// controller are done. 
			_groupableModelElementMappingChangedThrottler.EnqueueEvent(e.InvolvedElement, e);
		}


		/// <summary>
		/// Handles the <see cref="E:ProjectController.GroupableModelElementMappingRemoved"/> event. This event is raised when a mapping is removed, for example when cleanup
		/// of unused mappings is requested. If that mapping is the mapping which is bound, the shown target is updated.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs{M}"/> instance containing the event data.</param>
		private void controller_GroupableModelElementMappingRemoved(object sender, ProjectElementAddedRemovedEventArgs<GroupableModelElementMapping> e)
		{
			// The comparison comes first, but when _mappingToEdit is null an involved element can
			// still match it; the null check keeps the MappedTarget access below from throwing.
			if((e.InvolvedElement != _mappingToEdit) || (_mappingToEdit == null))
			{
				return;
			}
			// the mapping is deleted, which could mean the target was removed, so we should update it.
			SetTargetComboBoxEditValue(_mappingToEdit.MappedTarget);
		}


		/// <summary>
		/// Handles the GroupableModelElementMappingTargetSetInvalidated event of the controller control. The target set for this mapping is invalidated and requires an update
		/// in the UI. 
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs`1"/> instance containing the event data. Value is the driver ID.</param>
		private void controller_GroupableModelElementMappingTargetSetInvalidated(object sender, ContainerEventArgs<string> e)
		{
			// Only invalidations for this mapping's driver matter. The list is refilled before the
			// value is set, so that the current target can be found in the new list.
			if(_mappingToEdit != null && e.Value == _mappingToEdit.DriverID)
			{
				FillTargetComboBox();
				SetTargetComboBoxEditValue(this._mappingToEdit.MappedTarget);
			}
		}
		

		/// <summary>
		/// Handles the MetaDataChanged event of the Controller control. We catch this event to be able to set the new target button
		/// enabled or disabled. 
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs`2"/> instance containing the event data.</param>
		private void controller_MetaDataChanged(object sender, ElementChangedEventArgs<MetaDataChangeType, SD.GalbeRa.ApplicationCore.MetaData.DatabaseMetaData> e)
		{
			if(e.TypeOfChange == MetaDataChangeType.MetaDataContainerChanged)
			{
				EnableDisableNewTargetButton();
			}
		}


		/// <summary>
		/// Handles the <see cref="E:ProjectController.MetaDataElementChanged"/> event. We listen to this event to make sure that the selection
		/// of possible targets is updated accordingly: for example if a table is created for the source element, it has to be added to the list.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs"/> instance containing the event data.</param>
		private void controller_MetaDataElementChanged(object sender, ContainedElementActionEventArgs e)
		{
			// Changes for other drivers are ignored.
			if(_mappingToEdit == null || (_mappingToEdit.DriverID != e.DriverID))
			{
				// not relevant.
				return;
			}
			// refill the targets if the changed element relates to the driver of the mapping. 
			switch(e.TypeOfContainedElement)
			{
				case Core.ContainedElementType.Catalog:
					// refill if the catalog is from the driver of the mapping
					if(((ElementChangedEventArgs<DBCatalogChangeType, DBCatalog>)e.RelatedEventArgs).InvolvedElement.UsedDriverID == _mappingToEdit.DriverID)
					{
						FillTargetComboBox();
					}
					break;
				case Core.ContainedElementType.Schema:
					// refill if the schema's catalog is from the driver of the mapping.
					if(((ElementChangedEventArgs<DBSchemaChangeType, DBSchema>)e.RelatedEventArgs).InvolvedElement.ParentCatalog.UsedDriverID == _mappingToEdit.DriverID)
					{
						FillTargetComboBox();
					}
					break;
				case Core.ContainedElementType.Table:
					// refill if the table is part of the driver which is included in the mapping.
					if(((DBSchemaElement)((ElementChangedEventArgs<DBTableChangeType, DBTable>)e.RelatedEventArgs).InvolvedElement).UsedDriverID == _mappingToEdit.DriverID)
					{
						FillTargetComboBox();
					}
					break;
			}
		}
		#endregion

		#region Control event handlers
		/// <summary>
		/// Handler for the new target button click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _newTargetButton_Click(object sender, EventArgs e)
		{
			HandleCreateNewTarget();
		}


		/// <summary>
		/// Handles the click event for the locate in catalog explorer button. Will select the selected target element in the catalog explorer
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _locateInCatalogExplorerButton_Click(object sender, EventArgs e)
		{
			IProjectElementMapTargetElement selectedItem = this.SelectedTarget;
			if(selectedItem == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInCatalogExplorerAction(selectedItem);
		}


		/// <summary>
		/// Handles the selected element change for the target combobox. We use this change notification and set the button enabled flag of the locate in
		/// catalog explorer button.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _targetComboBox_EditValueChanged(object sender, EventArgs e)
		{
			IProjectElementMapTargetElement selectedItem = this.SelectedTarget;
			// The locate button follows the current selection, so it is disabled whenever nothing
			// is selected.
			this._locateInCatalogExplorerButton.Enabled = (selectedItem != null);

			// raise the event
			TargetSelectionChanged.RaiseEvent(this);
		}
		#endregion

		#region Clean up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
				// Handlers are removed only if BindEvents attached them. The controller is fetched
				// again here, so if the singleton's controller has been replaced since binding,
				// the removal targets the wrong instance.
				if(controller != null && _eventsBound)
				{
					_groupableModelElementMappingChangedThrottler.EventThrottled -= new System.EventHandler<ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping>>(this._groupableModelElementMappingChangedThrottler_EventThrottled);
					controller.GroupableModelElementMappingTargetSetInvalidated -= new EventHandler<ContainerEventArgs<string>>(this.controller_GroupableModelElementMappingTargetSetInvalidated);
					controller.MetaDataElementChanged -= new EventHandler<ContainedElementActionEventArgs>(this.controller_MetaDataElementChanged);
					controller.GroupableModelElementMappingChanged -= new System.EventHandler<ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping>>(this.controller_GroupableModelElementMappingChanged);
					controller.GroupableModelElementMappingRemoved -= new System.EventHandler<ProjectElementAddedRemovedEventArgs<GroupableModelElementMapping>>(this.controller_GroupableModelElementMappingRemoved);
					controller.MetaDataChanged -= new System.EventHandler<ElementChangedEventArgs<MetaDataChangeType, SD.GalbeRa.ApplicationCore.MetaData.DatabaseMetaData>>(this.controller_MetaDataChanged);
				}
			}
			base.Dispose(disposing);
		}
		#endregion


		#region Methods

		/// <summary>
		/// Sets the target combo box edit value.
		/// </summary>
		/// <param name="targetToSet">The target to select</param>
		private void SetTargetComboBoxEditValue(IProjectElementMapTargetElement targetToSet)
		{
			// temporarily deactivate event, so a change in selection doesn't raise the TargetSelectionChanged event.
			this._targetComboBox.EditValueChanged -= _targetComboBox_EditValueChanged;
			// If targetToSet is not in the current data source, the lookup shows its NullText,
			// which is an empty string.
			this._targetComboBox.EditValue = targetToSet;
			// The button state is set here directly because EditValueChanged is detached while the
			// value is changed.
			this._locateInCatalogExplorerButton.Enabled = (targetToSet != null);
			// restore event
			this._targetComboBox.EditValueChanged += _targetComboBox_EditValueChanged;
		}


		/// <summary>
		/// Binds to the events from the controller 
		/// </summary>
		private void BindEvents()
		{
			if(!_eventsBound)
			{
				ProjectController controller = GuiStateSingleton.GetInstance().ProjectController;
				if(controller != null)
				{
					this._groupableModelElementMappingChangedThrottler.EventThrottled += _groupableModelElementMappingChangedThrottler_EventThrottled;
					controller.GroupableModelElementMappingTargetSetInvalidated += controller_GroupableModelElementMappingTargetSetInvalidated;
					controller.GroupableModelElementMappingChanged += controller_GroupableModelElementMappingChanged;
					controller.GroupableModelElementMappingRemoved += controller_GroupableModelElementMappingRemoved;
					controller.MetaDataElementChanged += controller_MetaDataElementChanged;
					controller.MetaDataChanged += controller_MetaDataChanged;
					_eventsBound = true;
				}
			}
		}


		/// <summary>
		/// Fills the target combo box with the valid targets
		/// </summary>
		private void FillTargetComboBox()
		{
			if(_mappingToEdit == null)
			{
				// no mapping set, no target selected
				this._targetBindingSource.DataSource = new List<IProjectElementMapTargetElement>();
				return;
			}

			// get the targets for the selected driver
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			// Without a current project the previous data source stays in place.
			if(currentProject != null)
			{
				IEnumerable<IProjectElementMapTargetElement> allSchemaTargets = currentProject.MetaData.GetAllMappingTargets(_mappingToEdit.DriverID);

				// filter them based on the flags we got from the mapping
				this._targetBindingSource.DataSource = allSchemaTargets.Where(t => _mappingToEdit.UsableTargetTypes.Contains(t.ElementType)).ToList();
			}
		}


		/// <summary>
		/// Enables or disables the new target button based on whether it makes sense to do so. It checks if the driver to create the new target for
		/// supports the creation of new targets (not read-only).
		/// </summary>
		private void EnableDisableNewTargetButton()
		{
			if(_mappingToEdit == null)
			{
				this._newTargetButton.Enabled = false;
				return;
			}
			string driverIDToCheck = _mappingToEdit.DriverID;
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject != null)
			{
				// Without a current project the button keeps whatever state it had before.
				this._newTargetButton.Enabled = currentProject.CheckIfRelationalModelDataContainerAllowsNewElements(driverIDToCheck);
			}
		}
		#endregion


		#region Properties
		/// <summary>
		/// Enables/disables the 'New target' button
		/// </summary>
		[DefaultValue(true)]
		[Category("Behavior"), Description("Enables/disables the 'New target' button")]
		public bool AllowNewTargetCreation
		{
			get
			{
				return this._newTargetButton.Enabled;
			}
			set
			{
				this._newTargetButton.Enabled = value;
			}
		}

		/// <summary>
		/// Get the target selected in this control or sets the target to select. In the latter case, the targetBindingSource has to be
		/// set with a valid datasource and databinding has to be done.
		/// </summary>
		public IProjectElementMapTargetElement SelectedTarget
		{
			get
			{
				return this._targetComboBox.EditValue as IProjectElementMapTargetElement;
			}
			set
			{
				// Unlike SetTargetComboBoxEditValue, this setter leaves the change handler
				// attached, so setting it raises TargetSelectionChanged and updates the locate
				// button.
				this._targetComboBox.EditValue = value;
			}
		}


		/// <summary>
		/// Gets the mapping to edit.
		/// </summary>
		public GroupableModelElementMapping MappingToEdit
		{
			get { return _mappingToEdit; }
		}
		#endregion


		#region Class Events
		/// <summary>
		/// Event is raised when the target selection has been changed
		/// </summary>
		public event EventHandler TargetSelectionChanged;
		#endregion
	}
}
