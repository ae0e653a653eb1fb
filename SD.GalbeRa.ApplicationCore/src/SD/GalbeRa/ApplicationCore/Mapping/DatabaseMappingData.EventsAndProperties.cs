using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>Holds the database mappings</summary>
	public partial class DatabaseMappingData: ISerializableToXml
	{
		#region Events
		/// <summary>Unbinds the event handlers from the mapping lists</summary>
		private void UnbindEvents()
		{
			// Returns early when the handlers are not attached, so calling this more than once
			// does no extra work.
			if(_eventsBound == false)
			{
				return;
			}

			// All four lists share the same three handlers, so listeners see `this` as the sender
			// and cannot tell from the sender which list changed.
			this._entityMappings.ElementRemoved -= this._groupableModelElementMappings_ElementRemoved;
			this._entityMappings.ListChanged -= this._groupableModelElementMappings_ListChanged;
			this._entityMappings.DetailedElementInListChanged -= this._groupableModelElementMappings_DetailedElementInListChanged;
			this._typedViewMappings.ElementRemoved -= this._groupableModelElementMappings_ElementRemoved;
			this._typedViewMappings.ListChanged -= this._groupableModelElementMappings_ListChanged;
			this._typedViewMappings.DetailedElementInListChanged -= this._groupableModelElementMappings_DetailedElementInListChanged;
			this._spCallMappings.ElementRemoved -= this._groupableModelElementMappings_ElementRemoved;
			this._spCallMappings.ListChanged -= this._groupableModelElementMappings_ListChanged;
			this._spCallMappings.DetailedElementInListChanged -= this._groupableModelElementMappings_DetailedElementInListChanged;
			this._tvfCallMappings.ElementRemoved -= this._groupableModelElementMappings_ElementRemoved;
			this._tvfCallMappings.ListChanged -= this._groupableModelElementMappings_ListChanged;
			this._tvfCallMappings.DetailedElementInListChanged -= this._groupableModelElementMappings_DetailedElementInListChanged;
			// Cleared last so that the handlers can be bound again later.
			this._eventsBound = false;
		}



		/// <summary>handles removal of items from _groupableModelElementMappings</summary>
		private void _groupableModelElementMappings_ElementRemoved(object sender, CollectionElementRemovedEventArgs<GroupableModelElementMapping> e)
		{
			// While deserializing, no removal events are raised to listeners.
			if (this._deserializing)
			{
				return;
			}

			// a project element mapping is removed, raise event
			e.InvolvedElement.UnbindEvents();
			// The removed mapping's own handlers are detached before listeners are told, and
			// `false` in the arguments marks this as a removal.
			this.GroupableModelElementMappingRemoved.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<GroupableModelElementMapping>(e.InvolvedElement, false));
		}



		/// <summary>Raises an event (one in series) when a groupable model element mapping is changed</summary>
		private void _groupableModelElementMappings_DetailedElementInListChanged(object sender, ElementInListChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping> e)
		{
			// Change notifications are also suppressed while deserializing.
			if (this._deserializing)
			{
				return;
			}

			this.GroupableModelElementMappingChanged.RaiseEvent(this, new ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping>(e.TypeOfChange, e.InvolvedElement));
		}


		/// <summary>handles the change of a list by forwarding the change using an event.</summary>
		private void _groupableModelElementMappings_ListChanged(object sender, ListChangedEventArgs e)
		{
			// While deserializing, list changes are not forwarded as additions.
			if (this._deserializing)
			{
				return;
			}

			switch(e.ListChangedType)
			{
				// Reset and ItemDeleted raise nothing here, because removals are reported through
				// ElementRemoved instead.
				case ListChangedType.Reset:
				case ListChangedType.ItemDeleted:
					// removes are handled with a different event.
					break;
				// Every other change type is reported as an addition of the element at
				// `e.NewIndex`. The sender must be a
				// `CommandifiedList<GroupableModelElementMapping>`, or the cast throws.
				case ListChangedType.ItemAdded:
				case ListChangedType.ItemChanged:
				case ListChangedType.ItemMoved:
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorChanged:
				case ListChangedType.PropertyDescriptorDeleted:
					// this is an add
					this.GroupableModelElementMappingAdded.RaiseEvent(this, new ProjectElementAddedRemovedEventArgs<GroupableModelElementMapping>(((CommandifiedList<GroupableModelElementMapping>)sender)[e.NewIndex], true));
					break;
			}
		}

		#endregion


		#region Class Property Declarations
		/// <summary>Gets the entity model element mapping info</summary>
		public IList<GroupableModelElementMapping> EntityMappings
		{
			// Returns the live list rather than a copy, so changes made through it raise the
			// events above.
			get { return _entityMappings; }
		}


		/// <summary>Gets the typed views model element mapping info</summary>
		public IList<GroupableModelElementMapping> TypedViewMappings
		{
			get { return _typedViewMappings; }
		}


		/// <summary>Gets the SP model element mapping info</summary>
		public IList<GroupableModelElementMapping> SPCallMappings
		{
			get { return _spCallMappings; }
		}


		/// <summary>Gets the TVF model element mapping info</summary>
		public IList<GroupableModelElementMapping> TvfCallMappings
		{
			get { return _tvfCallMappings; }
		}



		/// <summary>Gets the driverID the mappings are made with.</summary>
		public String DriverID
		{
			get { return _driverID; }
		}

	    /// <summary>
	    /// Also returns the live list, but this list has no handlers bound in this code.
	    /// </summary>
	    public List<TypeConversionDefinition> TypeConversionDefinitions => _typeConversionDefinitions;

	    #endregion
    }
}
