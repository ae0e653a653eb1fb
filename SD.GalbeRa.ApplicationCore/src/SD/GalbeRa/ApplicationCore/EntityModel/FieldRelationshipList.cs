using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.Core.Exceptions;
namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Specific List subclass for FieldRelationship elements.
	/// </summary>
	public class FieldRelationshipList : CommandifiedList<FieldRelationship>, ISerializableToXml
	{
		/// <summary>
		/// Occurs when [FK field optionality changed].
		/// </summary>
		public event EventHandler FkFieldOptionalityChanged;

		
		#region Class Member Methods
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldRelationshipList"/> class.
		/// </summary>
		public FieldRelationshipList() : base(true)
		{
		}


		/// <summary>
		/// Serializes the two pass model element to an XmlWriter
		/// </summary>
		/// <param name="serializer">The serializer to write with.</param>
		public virtual void SerializeToWriter(ISerializer serializer)
		{
			// An empty list writes no element at all; the reader must cope with the element being
			// absent.
			if(this.Count <= 0)
			{
				return;
			}
			serializer.Writer.WriteStartElement("FieldRelationships");
			// Sorted by PK field name so the saved file is stable between saves.
			foreach(var f in this.OrderBy(f => f.PkField.Name, ApplicationUtils.GetNameOrderingComparer()))
			{
				f.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes the field name pairs from the reader and stores them in the deserialization temp data of the containing project.
		/// Call DeserializeFieldRelationships() to build the field relationships from them.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="owningRelationship">The owning relationship.</param>
		public void DeserializeFromReader(XmlReader reader, Project containingProject, NormalRelationshipEdge owningRelationship)
		{
			using(XmlReader r = reader.GetSubtreeReader())
			{
				List<Pair<string, string>> fieldRelations = new List<Pair<string, string>>();
				while(r.ReadNext())
				{
					// can be both an element or a self-closed empty element, we're not interested in the difference
					// as we don't derive from IHasDependentElementsAccessors so we don't load lazy content
					string pkField = r.GetAttribute("PkField");
					// A missing FkField is stored as empty, meaning no FK field is linked.
					// DeserializeFieldRelationships treats it that way.
					string fkField = r.GetAttribute("FkField") ?? string.Empty;
					// The pair holds the FK name first and the PK name second;
					// DeserializeFieldRelationships reads Value1 as FK and Value2 as PK.
					fieldRelations.Add(new Pair<string, string>(fkField, pkField));
				}
				// Dictionary.Add throws if this relationship was already registered, so a
				// relationship can be read only once per load.
				containingProject.DeserializationTempData.FieldFieldRelationshipsPerRelationship.Add(owningRelationship, fieldRelations);
			}
		}


		/// <summary>
		/// Deserializes the field relationships.
		/// </summary>
		/// <param name="fkPkFieldNamePairs">The fk pk field name pairs.</param>
		/// <param name="owningRelationship">The owning relationship.</param>
		/// <param name="containingProject">The containing project.</param>
		internal void DeserializeFieldRelationships(IEnumerable<Pair<string, string>> fkPkFieldNamePairs, NormalRelationshipEdge owningRelationship, Project containingProject)
		{
			// Looks up existing entries by PK field. This assumes each PK field appears at most
			// once in the list, otherwise ToDictionary throws.
			var pkFieldMapper = this.ToDictionary(v => v.PkField);

			var xmlInfo = containingProject.DeserializationTempData.GetXmlSourceInfo(owningRelationship);
			bool oldEventsSetting = this.SuppressEvents;
			// Suppression is restored at the end only on normal exit; if an exception is thrown,
			// the list stays suppressed.
			this.SuppressEvents = true;
			foreach(var pair in fkPkFieldNamePairs)
			{
				var pkFieldName = pair.Value2;
				var fkFieldName = pair.Value1;
				var pkField = owningRelationship.EntityPkSide.IdentifyingFields.FirstOrDefault(f => f.Name == pkFieldName);
				if(pkField == null)
				{
					throw new XmlReadException(new XmlException(string.Format("The primary key field '{0}' referred by relationship '{1}' wasn't found in the Pk side '{2}'.", pkFieldName, owningRelationship.FullDescription, owningRelationship.EntityPkSide.FullName)), xmlInfo);
				}
				FieldElement fkField = null;
				if(!string.IsNullOrEmpty(fkFieldName))
				{
					// Inherited and nested fields are included in the search, so the FK field may
					// live in another element than the FK entity itself.
					fkField = owningRelationship.EntityFkSide.GetAllFieldsInElement(true, true).Cast<FieldElement>().FirstOrDefault(f => f.Name == fkFieldName);
					if(fkField == null)
					{
						throw new XmlReadException(new XmlException(string.Format("The foreign key field '{0}' referred by relationship '{1}' wasn't found in the Fk side '{2}'.", fkFieldName, owningRelationship.FullDescription, owningRelationship.EntityFkSide.FullName)), xmlInfo);
					}
				}

				// With no FK field, the FK side entity itself is flagged as deserializing;
				// otherwise the element that actually holds the field is flagged.
				GroupableModelElement containerElement = fkField == null ? owningRelationship.EntityFkSide : fkField.ContainingElement;
				bool oldFKSideEntityInitStatus = containerElement.Deserializing;
				try
				{
					// Keeps the container in its deserializing state while the link is set, so
					// setting it is not handled as a user edit.
					containerElement.Deserializing = true;
					FieldRelationship toUpdate = pkFieldMapper.GetValue(pkField);
					if(toUpdate == null)
					{
						// not created yet, create it now, it won't have events hooked up yet
						this.Add(new FieldRelationship(pkField, owningRelationship, fkField));
					}
					else
					{
						// already created previously when the other fields were deserialized, update the fk field member.
						if(fkField != null)
						{
							bool oldFieldDeserializingValue = fkField.Deserializing;
							bool oldSuppressEventsFR = toUpdate.SuppressEvents;
							bool oldSuppressEventsField = fkField.SuppressEvents;
							fkField.SuppressEvents = true;
							toUpdate.SuppressEvents = true;
							try
							{
								fkField.Deserializing = true;
								// Events on both the field and the relationship are muted for this
								// assignment, so it raises no change notifications.
								toUpdate.FkField = fkField;
							}
							finally
							{
								fkField.Deserializing = oldFieldDeserializingValue;
							}
							// These restores are outside the finally block, so an exception in the
							// setter leaves both objects suppressed.
							toUpdate.SuppressEvents = oldSuppressEventsFR;
							fkField.SuppressEvents = oldSuppressEventsField;
						}
					}
				}
				finally
				{
					containerElement.Deserializing = oldFKSideEntityInitStatus;
				}
			}
			this.SuppressEvents = oldEventsSetting;
		}


		/// <summary>
		/// Binds event handlers to get hooked up for the fields in this list.
		/// </summary>
		internal void BindEventHandlers()
		{
			foreach(FieldRelationship field in this)
			{
				field.BindEvents();
			}
		}


		/// <summary>
		/// Unbinds the event handlers to all members.
		/// </summary>
		internal void UnbindEventHandlers()
		{
			foreach(FieldRelationship field in this)
			{
				field.UnbindEvents();
			}
		}
		#endregion

		#region Class Property Definitions

		/// <summary>
		/// Gets a value indicating whether entries can be added to this <see cref="FieldRelationshipList"/>.
		/// </summary>
		/// <returns>True if entries can be added; otherwise, false. Always false as you can't add anything.</returns>
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}
		#endregion
		
		
		#region Overriden methods

		/// <summary>
		/// This method is called before an item is added to the list.
		/// </summary>
		/// <param name="item">The item being added.</param>
		protected override void OnAddingItem(FieldRelationship item)
		{
			// The item is hooked up before the base add, so it already knows its list when added
			// notifications fire.
			item.ContainingList = this;
			item.BindEvents();
			item.FkFieldOptionalityChanged += this.item_FkFieldOptionalityChanged;
			base.OnAddingItem(item);
		}


		/// <summary>
		/// This method is called before the list is cleared.
		/// </summary>
		protected override void OnClearing()
		{
			foreach(FieldRelationship field in this)
			{
				// Each item is unhooked before the base clear, so the list holds no event
				// references to items that are no longer in it.
				field.UnbindEvents();
				field.ContainingList = null;
				field.FkFieldOptionalityChanged -= this.item_FkFieldOptionalityChanged;
			}
			base.OnClearing();
		}


		/// <summary>
		/// Called before an item is removed from the list.
		/// </summary>
		/// <param name="item">The item being removed.</param>
		protected override void OnRemovingItem(FieldRelationship item)
		{
			item.ContainingList = null;
			item.UnbindEvents();
			item.FkFieldOptionalityChanged -= this.item_FkFieldOptionalityChanged;
			base.OnRemovingItem(item);
		}
		#endregion


		#region Event handlers
		private void item_FkFieldOptionalityChanged(object sender, EventArgs e)
		{
			this.FkFieldOptionalityChanged.RaiseEvent(sender);
		}
		#endregion
	}
}
