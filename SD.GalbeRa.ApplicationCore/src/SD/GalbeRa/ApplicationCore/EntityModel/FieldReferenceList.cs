using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// List of field-elements. These are references, not actual fields. Used for references to other fields e.g. Identifying Fields and Ordering Fields
	/// </summary>
	public class FieldReferenceList : FieldElementCoreList<IFieldElementCore>, ISerializableToXml
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldReferenceList"/> class.
		/// </summary>
		/// <param name="markRemovedFieldsAsRemoved">If set to true, removed fields will be marked as being removed.</param>
		public FieldReferenceList(bool markRemovedFieldsAsRemoved) : base(markRemovedFieldsAsRemoved)
		{ }


		/// <summary>
		/// Serializes the content of this element to the writer specified.
		/// </summary>
		/// <param name="serializer">The serializer to use.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// An empty list writes nothing at all, so reading back must treat a missing element as
			// an empty list.
			if(this.Count > 0)
			{
				// Subclasses choose the element name, so each kind of reference list gets its own
				// tag in the project file.
				serializer.Writer.WriteStartElement(this.GetElementNameForXml());
				this.SerializeAdditionalAttributes(serializer);
				this.SerializeFields(serializer);
				serializer.Writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Deserializes this element tree using the reader specified, using the fieldList specified for resolving field names into fields.
		/// </summary>
		/// <param name="reader">The reader to use to read this element from.</param>
		/// <param name="fieldList">The field list to resolve the field names into fields.</param>
		public void DeserializeFromReader(XmlReader reader, HashSet<IFieldElementCore> fieldList)
		{
			// The source position is captured before reading so any failure below can be reported
			// against this element's location.
			reader.PrepareReaderForFirstRead();
			var sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
			// Attributes and fields are read through localReader, so reading stays within this
			// element's subtree.
			using(var localReader = reader.GetSubtreeReader())
			{
				try
				{
					// read attributes
					this.DeserializeAdditionalAttributes(localReader);
					// deserialize the fields, using the field list to resolve field names into fields.
					this.DeserializeFields(localReader, fieldList);
				}
				catch(XmlReadException)
				{
					// Already carries source information; rethrow as is so it isn't wrapped twice.
					throw;
				}
				catch(Exception ex)
				{
					// Any other failure, including an unresolved field name, is wrapped with the
					// position of this list's element.
					throw new XmlReadException(ex, sourceInfo);
				}
			}
		}


		/// <summary>
		/// Deserializes the fields in this fieldlist, using the fields in the fieldList specified to resolve field names.
		/// </summary>
		/// <param name="localReader">The local reader.</param>
		/// <param name="fieldList">The field list to resolve the field names into fields.</param>
		/// <exception cref="System.Xml.XmlException">Thrown when a field name can't be resolved into a field.</exception>
		protected virtual void DeserializeFields(XmlReader localReader, IEnumerable<IFieldElementCore> fieldList)
		{
			// Events stay suppressed for the whole read and are re-enabled in finally even when a
			// name fails to resolve.
			try
			{
				// disable events as we don't have to notify during that construction/deserialize stage
				this.SuppressEvents = true;
				// each field in this list is a 'Field' xml element.
				while(localReader.ReadNext())
				{
					var fieldName = localReader.GetMandatoryAttribute("Name");
					// Matching is by exact name and the first match wins, so duplicate names in
					// fieldList resolve to the earliest one.
					var field = fieldList.Where(f => f.Name == fieldName).FirstOrDefault();
					// An unknown name aborts the whole read; fields added before it remain in the
					// list.
					if(field == null)
					{
						var sourceInfo = localReader.GetXmlSourceInfoForCurrentElement();
						throw new XmlException(string.Format("Field '{0}' not found. Line {1}, Position {2}", fieldName, sourceInfo.LineNumber, sourceInfo.LinePosition));
					}
					this.Add(field);
				}
			}
			finally
			{
				this.SuppressEvents = false;
			}
		}


		/// <summary>
		/// Deserializes additional attributes for this list.
		/// </summary>
		/// <param name="reader">The reader to read from</param>
		protected virtual void DeserializeAdditionalAttributes(XmlReader reader)
		{ }


		/// <summary>
		/// Serializes all the fields in this field-reference list to the serializer specified
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		protected virtual void SerializeFields(ISerializer serializer)
		{
			// Written in name order, not list order, so the file output doesn't depend on the
			// order references were added.
			foreach(var fieldPointer in this.OrderBy(f => f.Name, ApplicationUtils.GetNameOrderingComparer()))
			{
				serializer.Writer.WriteStartElement("Field");
				serializer.Writer.WriteAttributeString("Name", fieldPointer.Name);
				serializer.Writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Serializes additional attributes for this list.
		/// </summary>
		/// <param name="serializer">The serializer to use.</param>
		protected virtual void SerializeAdditionalAttributes(ISerializer serializer)
		{ }


		/// <summary>
		/// Gets the name of the element to use for this element serialized to XML.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetElementNameForXml()
		{
			return "FieldReferenceList";
		}
	}
}
