using System;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A sequence: a sequence in a schema, or a system sequence of the database (e.g. @@IDENTITY), which has no schema. Two sequences are
	/// equal if they have the same full name.
	/// </summary>
	public class DBSequence : DBSchemaElement, ISerializableToXml
	{
		/// <summary>
		/// CTor, for a sequence without a name yet (e.g. to deserialize into).
		/// </summary>
		/// <param name="containingSchema">The schema containing the sequence, or null for a system sequence.</param>
		public DBSequence(DBSchema containingSchema) : this(containingSchema, string.Empty)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingSchema">The schema containing the sequence, or null for a system sequence.</param>
		/// <param name="name">The name of the sequence.</param>
		public DBSequence(DBSchema containingSchema, string name) : base(name)
		{
			this.ContainingSchema = containingSchema;
		}


		#region Serialization
		/// <summary>
		/// Serializes this sequence to the writer of the serializer specified.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			this.WriteToXml(serializer.Writer);
		}


		/// <summary>
		/// Deserializes the Sequence element the reader is positioned on into this sequence.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void DeserializeFromReader(XmlReader reader)
		{
			reader.PrepareReaderForFirstRead();
			this.ReadFromXml(reader);
		}


		/// <summary>
		/// Writes this sequence as Sequence element.
		/// </summary>
		internal void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("Sequence");
			writer.WriteAttributeString("Name", this.Name);
			this.WriteBaseAttributes(writer);
			this.WriteCustomProperties(writer);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the Sequence element the reader is positioned on into this sequence.
		/// </summary>
		internal void ReadFromXml(XmlReader reader)
		{
			this.SetNameInitially(reader.GetMandatoryAttribute("Name"));
			this.ReadBaseAttributes(reader);
			if(reader.IsEmptyElement)
			{
				return;
			}
			using(var subReader = reader.GetSubtreeReader())
			{
				while(subReader.ReadNext())
				{
					if(subReader.LocalName == "CustomProperties")
					{
						this.ReadCustomProperties(subReader);
					}
				}
			}
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Determines whether the object specified is a sequence with the same full name.
		/// </summary>
		public override bool Equals(object obj)
		{
			var toCompareWith = obj as DBSequence;
			if(toCompareWith == null)
			{
				return false;
			}
			return ReferenceEquals(this, toCompareWith) || (this.FullNameForXml == toCompareWith.FullNameForXml);
		}


		/// <summary>
		/// Returns a hash code based on the name of the sequence.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Name.GetHashCode();
		}


		/// <summary>
		/// Removes this sequence from its schema.
		/// </summary>
		protected override void RemoveFromContainingSchema()
		{
			this.ContainingSchema?.Sequences.Remove(this);
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the full name of the sequence as used in xml: catalog:schema:name, or the name for a system sequence.
		/// </summary>
		public string FullNameForXml
		{
			get { return this.ContainingSchema == null ? this.Name : this.FullNameForXmlWithCatalog; }
		}

		/// <summary>
		/// Gets a value indicating whether this is a system sequence, which isn't in a schema.
		/// </summary>
		public bool IsSystemSequence
		{
			get { return this.ContainingSchema == null; }
		}

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.Sequence; }
		}
		#endregion
	}
}
