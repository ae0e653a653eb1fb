using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.Search
{
	/// <summary>
	/// Class with a saved search query
	/// </summary>
	public class SavedElementSearchQuery : ISerializableToXml
	{
		/// <summary>
		/// Determines whether the instance is a match for the specified name
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="language">The language.</param>
		/// <param name="elementType">Type of the element.</param>
		/// <returns>true if match, false otherwise</returns>
		public bool IsMatch(string name, string language, SearchableElementType elementType)
		{
			// A null or empty name matches any name. Language and element type must always match
			// exactly.
			return ((string.IsNullOrEmpty(name) || name== this.Name)
					&& (Language == language) && (elementType==this.ElementType));
		}


		#region Serialization
		/// <summary>
		/// Serializes all properties to the serializer passed in as the writer to write to
		/// </summary>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("SavedQuery");
			// The element type is written as its integer value, so renumbering the enum would
			// break saved queries.
			serializer.Writer.WriteAttributeString("ElementType", ((int)this.ElementType).ToString());
			serializer.Writer.WriteAttributeString("Language", this.Language);
			serializer.Writer.WriteAttributeString("Name", this.Name);
			serializer.Writer.WriteCData(this.QueryText);
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes all required values from the reader. The values have to be written in the reader methods in the same
		/// order as in which they were written in the serialization methods.
		/// </summary>
		public void DeserializeFromReader(XmlReader reader)
		{
			// Attributes are read by name, so their order does not matter; the CDATA text is read
			// last.
			using(reader.GetSubtreeReader())
			{
				this.ElementType = (SearchableElementType)XmlConvert.ToInt32(reader.GetAttribute("ElementType"));
				this.Name = reader.GetAttribute("Name");
				this.Language = reader.GetAttribute("Language");
				this.QueryText = reader.ReadCDataElement();
			}
		}

		#endregion


		public override string ToString()
		{
			// An unnamed query displays as an empty string rather than null.
			return Name ?? string.Empty;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of the saved query.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the language the query is written in.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// Gets or sets the type of the element the query searches.
		/// </summary>
		public SearchableElementType ElementType { get; set; }

		/// <summary>
		/// Gets or sets the query text.
		/// </summary>
		public string QueryText { get; set; }
		#endregion
	}
}
