using System;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// DocumentDefinitionList.
	/// <remarks>
	/// This class implements a list which is observable. This means it has the following specialities:
	/// - implements a list based on ObservableCollection
	/// - supports throwing all the standard events when items are added/removed to/from it.
	/// - supports command objects for undo/redo and persistent undo/redo
	/// </remarks>
	/// </summary>
	public class DocumentDefinitionList<T> : CommandifiedList<T>, ISerializableToXml where T:DocumentDefinitionBase, new()
	{
		private bool _deserializing, _eventsBound;


		/// <summary>
		/// CTor. Creates an empty instance
		/// </summary>
		public DocumentDefinitionList():base(true)
		{
		}


		/// <summary>
		/// Serializes this list to the writer specified
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// An empty list writes no element at all, so on reading, an absent element and an
			// empty list are the same thing.
			if(!this.Any())
			{
				// empty list, don't serialize anything
				return;
			}

			// The element name falls back to DocumentDefinitionList when no XmlElementName is set;
			// derived attributes and elements are written before the Documents element.
			serializer.Writer.WriteStartElement(this.XmlElementName ?? "DocumentDefinitionList");
			this.SerializeAdditionalAttributes(serializer);
			this.SerializeAdditionalElements(serializer);
			serializer.Writer.WriteStartElement("Documents");
			// Items are written in the order GetOrderedEquivalent gives, which by default is list
			// order; derived lists can reorder output without changing the list itself.
			foreach(T toSerialize in this.GetOrderedEquivalent())
			{
				toSerialize.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
			serializer.Writer.WriteEndElement();
		}
		
		
		/// <summary>
		/// Deserializes from reader passed in. The reader is positioned at the level of the element itself. 
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		public virtual void DeserializeFromReader(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			try
			{
				// Events are suppressed and the items unhooked while reading, so adding each
				// deserialized document raises no list notifications; the finally block restores
				// the flags even when reading fails, but BindEvents is only reached on success.
				this._deserializing = true;
				this.SuppressEvents = true;
				this.UnbindEvents();

				reader.PrepareReaderForFirstRead();
				var outerElementXmlSourceInfo = reader.GetXmlSourceInfoForCurrentElement();
				using(var sReader = reader.GetSubtreeReader())
				{
					try
					{
						this.DeserializeAdditionalAttributes(sReader);
						while(sReader.ReadNext())
						{
							// Only the Documents element is read here; every other child is handed
							// to the derived list's hook.
							switch(sReader.LocalName)
							{
								case "Documents":
									this.DeserializeDocuments(sReader, containingProject, parentReferencedElement);
									break;
								default:
									this.DeserializeAdditionalElements(sReader, containingProject, parentReferencedElement);
									break;
							}
						}
					}
					catch(XmlReadException)
					{
						// Rethrown as is so a read error from a nested element keeps the source
						// position it was raised with instead of being wrapped again with this
						// outer element's position.
						throw;
					}
					catch(Exception ex)
					{
						// Any other failure is wrapped with the source info captured before the
						// subtree reader was opened, so the error points at this list's element.
						throw new XmlReadException(ex, outerElementXmlSourceInfo);
					}
				}
				this.BindEvents();
			}
			finally
			{
				this._deserializing = false;
				this.SuppressEvents = false;
			}
		}


		/// <summary>
		/// Binds all CollectionElement instances contained to their custom code, used after deserialization
		/// </summary>
		internal void BindEvents()
		{
			// The flag makes binding idempotent, so calling BindEvents twice never hooks an item's
			// events twice.
			if(this._eventsBound)
			{
				return;
			}
			foreach(T document in this)
			{
				document.BindEvents();
			}
			this.BindAdditionalEvents();
			this._eventsBound = true;
		}


		/// <summary>
		/// Unbinds all CollectionElements buit from the internal collection from their custom code.
		/// </summary>
		internal void UnbindEvents()
		{
			// Only unbinds when bound, so an unbind before any bind leaves items and additional
			// events untouched.
			if(!this._eventsBound)
			{
				return;
			}
			foreach(T document in this)
			{
				document.UnbindEvents();
			}
			this.UnbindAdditionalEvents();
			this._eventsBound = false;
		}


		/// <summary>
		/// Used to bind optional other events outside this collection, when the collection binds its own events. Not used for documentdefinitions.
		/// </summary>
		protected virtual void BindAdditionalEvents()
		{
		}


		/// <summary>
		/// Used to unbind optional other events outside this collection, when the collection unbinds its own events. Not used for documentdefinitions.
		/// </summary>
		protected virtual void UnbindAdditionalEvents()
		{
		}


		/// <summary>
		/// Called when an item is being added
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnAddingItem(T item)
		{
			// Setup runs before the base call, so the item is already hooked and has validators by
			// the time the base add handling runs.
			this.PerformSetupOnAddedItem(item);
			base.OnAddingItem(item);
		}


		/// <summary>
		/// Called when the list is being cleared
		/// </summary>
		protected override void OnClearing()
		{
			// Every item is cleaned up before the base clears the list, since after clearing there
			// is nothing left to enumerate.
			foreach(T item in this)
			{
				this.PerformCleanupOnRemovedItem(item);
			}
			base.OnClearing();
		}


		/// <summary>
		/// Called when an item is being removed 
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnRemovingItem(T item)
		{
			this.PerformCleanupOnRemovedItem(item);
			base.OnRemovingItem(item);
		}


		/// <summary>
		/// Performs the cleanup of the removed item
		/// </summary>
		/// <param name="item">The item.</param>
		protected virtual void PerformCleanupOnRemovedItem(T item)
		{
			// Unhooked here so a removed item raising HasBeenRemoved later no longer reaches this
			// list.
			item.HasBeenRemoved -= this.item_HasBeenRemoved;
			item.UnbindEvents();
		}


		/// <summary>
		/// Performs the setup on the added item
		/// </summary>
		/// <param name="item">The item.</param>
		protected virtual void PerformSetupOnAddedItem(T item)
		{
			// The list listens to HasBeenRemoved so an item that removes itself is also taken out
			// of this list.
			item.HasBeenRemoved += this.item_HasBeenRemoved;
			item.BindEvents();
			item.CreateValidators();
		}


		/// <summary>
		/// Used to serialize additional elements. Should only be used for derived elements, not used by this element directly.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		/// <remarks>The writer will be positioned directly under the XMLDerivedElements element</remarks>
		protected virtual void SerializeAdditionalElements(ISerializer serializer)
		{
		}
		
		
		/// <summary>
		/// Used to deserialize additional elements. Should only be used for derived elements, not used by this element directly.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		/// <remarks>reader positioned directly at outer XMLCollectionElement element</remarks>
		protected virtual void DeserializeAdditionalElements(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
		}


		/// <summary>
		/// Used to serialize additional attributes. Should only be used for derived elements, not used by this element directly. 
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		/// <remarks>This method is meant to be used when IXML serialization is supported for multiple derived element objects. In that case, this method
		/// is used to serialize additional attributes of this element. </remarks>
		protected virtual void SerializeAdditionalAttributes(ISerializer serializer)
		{
		}


		/// <summary>
		/// Used to deserialize additional attributes. Should only be used for derived elements, not used by this element directly. 
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <remarks>This method is meant to be used when IXML serialization is supported for multiple derived element objects. In that case, this method
		/// is used to deserializee additional attributes of this element. The reader is positioned in the XMLDerivedElements element, directly</remarks>
		protected virtual void DeserializeAdditionalAttributes(XmlReader reader)
		{
		}


		/// <summary>
		/// Gets an enumerable sequence with the items in this collection in the same sequence they should be serialized in.
		/// </summary>
		/// <returns></returns>
		protected virtual System.Collections.Generic.IEnumerable<T> GetOrderedEquivalent()
		{
			return this;
		}
		
		
		/// <summary>
		/// Deserializes the documents.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		private void DeserializeDocuments(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			using(var sReader = reader.GetSubtreeReader())
			{
				while(sReader.ReadNext())
				{
					// Each child element of Documents becomes one new document; the items are
					// added through Add, so they get the same setup as any other added item.
					T toAdd = new T();
					toAdd.DeserializeFromReader(sReader, containingProject, parentReferencedElement);
					this.Add(toAdd);
				}
			}
		}


		private void item_HasBeenRemoved(object sender, EventArgs e)
		{
			// Senders that are not a T are ignored rather than causing an exception.
			T item = sender as T;
			if(item == null)
			{
				return;
			}
			this.Remove(item);
		}
		

		#region Properties
		/// <summary>
		/// The XML element name to use for this collection for serialization. 
		/// </summary>
		protected internal virtual string XmlElementName
		{
			get; set;
		}


		/// <summary>
		/// Gets a value indicating whether this collection is deserializing
		/// </summary>
		protected bool Deserializing
		{
			// True only while DeserializeFromReader runs, so overrides can tell a load apart from
			// an edit.
			get { return this._deserializing; }
		}
		#endregion
	}
}
