using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using System.ComponentModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.Interfaces;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Commandified collection of the FieldMapping instances of a mapping.
	///
	/// A FieldMapping instance is created outside this collection and is added to the collection. When it's added, the collection binds to its change
	/// event and sets itself as the containing list; when it's removed, this is undone. Changes of contained field mappings are re-raised through
	/// the FieldMappingInListChanged event.
	/// </summary>
	public class FieldMappingList : CommandifiedList<FieldMapping>, ISerializableToXml
	{
		#region Class Member Declarations
		/// <summary>
		/// Guards BindEvents and UnbindEvents so that handlers are attached at most once per item
		/// and detached only when attached, which keeps each item change from being re-raised
		/// twice.
		/// </summary>
		private bool _eventsBound;
		private readonly GroupableModelElementMapping _containingMapping;
		#endregion


		#region Events
		/// <summary>
		/// Raised for every FieldMappingChanged of a contained item, passing its change type and
		/// element through unchanged.
		/// </summary>
		public event EventHandler<ElementInListChangedEventArgs<FieldMappingChangeType, FieldMapping>> FieldMappingInListChanged;
		#endregion


		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		public FieldMappingList(GroupableModelElementMapping containingMapping) : base(true)
		{
			// A list always belongs to exactly one mapping, and the XML error messages and
			// ContainingMapping rely on it being set.
			ArgumentVerifier.CantBeNull(containingMapping, "containingMapping");
			_containingMapping = containingMapping;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the containing mapping.
		/// </summary>
		internal GroupableModelElementMapping ContainingMapping
		{
			get { return _containingMapping; }
		}
		#endregion


		#region ISerializableToXml Members
		/// <summary>
		/// Serializes this instance to the writer specified to serialize to.
		/// </summary>
		/// <param name="serializer">Serializer object to serialize this element and all its child elements with.</param>
		public void SerializeToWriter(SD.GalbeRa.Core.ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("FieldMappings");
			// Field mappings are written sorted by mapped field name with the application's name
			// comparer, not in list order, so the XML output stays stable regardless of insertion
			// order.
			foreach(FieldMapping mapping in this.OrderBy(efm=>efm.MappedFieldName, ApplicationUtils.GetNameOrderingComparer()))
			{
				mapping.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes from reader,o.p. the reader is positioned at the start tag of this instance. The reader passed contains additional information necessary for this instance
		/// to deserialize, like the current project etc.
		/// </summary>
		/// <param name="reader">Reader object to deserialize from.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="containingMapping">The mapping this field mapping list object is contained in.</param>
		public void DeserializeFromReader(XmlReader reader, Project containingProject, GroupableModelElementMapping containingMapping)
		{
			try
			{
				// Deserializing only updates existing items in place, so list change notifications
				// are suppressed throughout and restored in the finally block even when a lookup
				// fails.
				this.SuppressEvents = true;
				reader.PrepareReaderForFirstRead();

				// The lookup is keyed on the XML path of each mapped field; this throws if two
				// mappings share a path, and it only covers mappings already in the list, since
				// none are created here.
				Dictionary<string, FieldMapping> mappings = this.ToDictionary(efm=>efm.MappedFieldWrapper.PathAsStringForXml);

				using(XmlReader localReader = reader.GetSubtreeReader())
				{
					// reader points to the start element, read to first element 
					while(localReader.ReadNext())
					{
						string fieldNameString = localReader.GetAttribute("FieldName");
						// An element without a FieldName attribute or naming an unknown field
						// yields null here and aborts the whole load, leaving earlier mappings
						// already updated.
						FieldMapping mapping = mappings.GetValue(fieldNameString);
						if(mapping == null)
						{
							// the named field is not available, which means the fieldmapping is rejected. Throw.
							XmlSourceInfo info = localReader.GetXmlSourceInfoForCurrentElement();
							throw new XmlException(string.Format("The FieldMapping for the field with Xml field reference '{0}' wasn't found. This means the field '{0}' wasn't " + 
																"found in the containing {1} '{2}'. Line {3}, Position {4}", fieldNameString, ((IGroupableElement)containingMapping.MappedElement).ElementTypeName,
																containingMapping.MappedElement.FullName, info.LineNumber, info.LinePosition));
						}
						// The mapping passed in as a parameter is handed on, not
						// ContainingMapping, so the two can differ if a caller passes another one.
						mapping.DeserializeFromReader(localReader, containingProject, containingMapping);
					}
				}
			}
			finally
			{
				this.SuppressEvents = false;
			}
		}
		#endregion


		#region Class Members
		/// <summary>
		/// Binds the events on all mappings in this collection and on the collection itself
		/// </summary>
		internal void BindEvents()
		{
			if(!_eventsBound)
			{
				foreach(FieldMapping currentMapping in this)
				{
					currentMapping.BindEvents();
					currentMapping.FieldMappingChanged -= item_FieldMappingChanged;
					currentMapping.FieldMappingChanged += item_FieldMappingChanged;
				}
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds the events on all mappings in this collection and on the collection itself
		/// </summary>
		internal void UnbindEvents()
		{
			if(_eventsBound)
			{
				foreach(FieldMapping currentMapping in this)
				{
					currentMapping.UnbindEvents();
					currentMapping.FieldMappingChanged -= item_FieldMappingChanged;
				}
				_eventsBound = false;
			}
		}
		
		
		/// <summary>
		/// Raises the reset of this list, used to deserialize it.
		/// </summary>
		internal void RaiseReset()
		{
			// A reset with -1 indices tells bound views to reload everything, which is needed
			// after deserialization because SuppressEvents hid the individual changes.
			NotifyChange(ListChangedType.Reset, -1, -1);
		}


		/// <summary>
		/// Called when [adding item].
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnAddingItem(FieldMapping item)
		{
			// add event handler.
			item.FieldMappingChanged += new EventHandler<ElementChangedEventArgs<FieldMappingChangeType, FieldMapping>>(this.item_FieldMappingChanged);
			// The containing list is set before the item binds its own events, so its handlers can
			// already reach the list.
			item.ContainingList = this;
			item.BindEvents();
			base.OnAddingItem(item);
		}


		/// <summary>
		/// Called when [removing item].
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnRemovingItem(FieldMapping item)
		{
			// Detaching mirrors OnAddingItem, so that a removed item no longer raises
			// FieldMappingInListChanged through this list.
			item.FieldMappingChanged -= new EventHandler<ElementChangedEventArgs<FieldMappingChangeType, FieldMapping>>(this.item_FieldMappingChanged);
			item.ContainingList = null;
			item.UnbindEvents();
			base.OnRemovingItem(item);
		}


		/// <summary>
		/// Called when [clearing].
		/// </summary>
		protected override void OnClearing()
		{
			// Every item is detached before the base clear empties the list; after that they can
			// no longer be reached to unbind.
			foreach(FieldMapping item in this)
			{
				item.FieldMappingChanged -= new EventHandler<ElementChangedEventArgs<FieldMappingChangeType, FieldMapping>>(this.item_FieldMappingChanged);
				item.ContainingList = null;
				item.UnbindEvents();
			}
			base.OnClearing();
		}


		/// <summary>
		/// Handles the FieldMappingChanged event of the item control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArguments">The EventArgs instance containing the event data.</param>
		private void item_FieldMappingChanged(object sender, ElementChangedEventArgs<FieldMappingChangeType, FieldMapping> eventArguments)
		{
			this.FieldMappingInListChanged.RaiseEvent(this, new ElementInListChangedEventArgs<FieldMappingChangeType, FieldMapping>(eventArguments.TypeOfChange, eventArguments.InvolvedElement));
		}
		#endregion
	}
}
