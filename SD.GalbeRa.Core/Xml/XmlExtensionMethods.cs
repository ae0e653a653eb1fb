using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using SD.GalbeRa.Core.Exceptions;

namespace SD.GalbeRa.Core.Xml
{
	/// <summary>
	/// Extension methods for the xml reader, writer, node and document classes, used by the (de)serialization code of the project elements.
	/// Deserialization code works element by element: a reader positioned on an element creates a subtree reader for it
	/// (GetSubtreeReader), reads the element's attributes and walks the child elements with ReadNext.
	/// </summary>
	public static class XmlExtensionMethods
	{
		#region XmlReader extension methods
		/// <summary>
		/// Prepares the reader for the first read: if the reader hasn't read anything yet, it's moved to the document element, otherwise it's
		/// moved to the element it is on (e.g. from an attribute).
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns>true if the reader is positioned on an element, false otherwise (e.g. the source is empty)</returns>
		public static bool PrepareReaderForFirstRead(this XmlReader reader)
		{
			if((reader.ReadState == ReadState.Initial) && !reader.Read())
			{
				return false;
			}
			if(reader.EOF)
			{
				return false;
			}
			return reader.MoveToContent() == XmlNodeType.Element;
		}


		/// <summary>
		/// Gets a reader for the subtree of the element the reader is positioned on, positioned on that element, so its attributes can be
		/// read right away. When the subtree reader is closed, the reader is positioned at the end of the element.
		/// </summary>
		/// <param name="reader">The reader, positioned on an element.</param>
		/// <returns>the subtree reader</returns>
		public static XmlReader GetSubtreeReader(this XmlReader reader)
		{
			if(reader.NodeType != XmlNodeType.Element)
			{
				reader.MoveToContent();
			}
			var toReturn = reader.ReadSubtree();
			toReturn.Read();
			return toReturn;
		}


		/// <summary>
		/// Reads to the next element in the reader (start tag or empty element).
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns>true if an element was found, false if the end of the reader was reached</returns>
		public static bool ReadNext(this XmlReader reader)
		{
			while(reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Reads the text (CDATA sections and text) of the element the reader is positioned on. The reader is left on the end tag of the
		/// element, so a following ReadNext moves to the element after it.
		/// </summary>
		/// <param name="reader">The reader, positioned on an element.</param>
		/// <returns>the text of the element, or the empty string if the element is empty</returns>
		public static string ReadCDataElement(this XmlReader reader)
		{
			reader.MoveToElement();
			if(reader.IsEmptyElement)
			{
				return string.Empty;
			}
			var depth = reader.Depth;
			var toReturn = new StringBuilder();
			while(reader.Read())
			{
				if((reader.NodeType == XmlNodeType.EndElement) && (reader.Depth == depth))
				{
					break;
				}
				switch(reader.NodeType)
				{
					case XmlNodeType.CDATA:
					case XmlNodeType.Text:
					case XmlNodeType.SignificantWhitespace:
					case XmlNodeType.Whitespace:
						toReturn.Append(reader.Value);
						break;
				}
			}
			return toReturn.ToString();
		}


		/// <summary>
		/// Gets the value of the attribute with the name specified of the current element. The attribute has to be present.
		/// </summary>
		/// <param name="reader">The reader, positioned on an element.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns>the value of the attribute</returns>
		/// <exception cref="XmlReadException">if the attribute isn't present</exception>
		public static string GetMandatoryAttribute(this XmlReader reader, string attributeName)
		{
			var toReturn = reader.GetAttribute(attributeName);
			if(toReturn == null)
			{
				throw new XmlReadException(new XmlException(string.Format("The mandatory attribute '{0}' is missing on element '{1}'.", attributeName, reader.LocalName)),
										   reader.GetXmlSourceInfoForCurrentElement());
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the value of the attribute with the name specified of the current element, converted with the converter specified. If the
		/// attribute isn't present or empty, the default value is returned.
		/// </summary>
		/// <typeparam name="T">The type of the value to return</typeparam>
		/// <param name="reader">The reader, positioned on an element.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="converter">The converter which converts the attribute's value to T.</param>
		/// <param name="defaultValue">The value to return if the attribute isn't present.</param>
		/// <returns>the converted value of the attribute, or defaultValue</returns>
		public static T GetOptionalAttribute<T>(this XmlReader reader, string attributeName, Func<string, T> converter, T defaultValue = default(T))
		{
			var value = reader.GetAttribute(attributeName);
			if(string.IsNullOrEmpty(value))
			{
				return defaultValue;
			}
			return converter(value);
		}


		/// <summary>
		/// Gets the location of the current element in the source of the reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns>the location of the current element; line and position are 0 if the reader has no line information</returns>
		public static XmlSourceInfo GetXmlSourceInfoForCurrentElement(this XmlReader reader)
		{
			var lineInfo = reader as IXmlLineInfo;
			if((lineInfo == null) || !lineInfo.HasLineInfo())
			{
				return new XmlSourceInfo();
			}
			return new XmlSourceInfo(lineInfo.LineNumber, lineInfo.LinePosition);
		}


		/// <summary>
		/// Reads the child elements of the element the reader is positioned on using the deserialization definitions specified, keyed by
		/// element name. Child elements without a definition are passed to the handler specified.
		/// </summary>
		/// <param name="reader">The reader, positioned on the element which contains the elements to read.</param>
		/// <param name="definitions">The deserialization definitions per element name.</param>
		/// <param name="unknownElementHandler">The handler for elements without a definition. Can be null.</param>
		public static void DeserializeXmlToData(this XmlReader reader, Dictionary<string, DeserializationDefinition> definitions, Action<XmlReader> unknownElementHandler)
		{
			if(reader.IsEmptyElement)
			{
				return;
			}
			using(var subtreeReader = reader.GetSubtreeReader())
			{
				while(subtreeReader.ReadNext())
				{
					DeserializationDefinition definition;
					if(!definitions.TryGetValue(subtreeReader.LocalName, out definition))
					{
						if(unknownElementHandler != null)
						{
							unknownElementHandler(subtreeReader);
						}
						continue;
					}
					switch(definition.TargetType)
					{
						case SerializationDefinitionTargetType.Property:
							var name = subtreeReader.GetMandatoryAttribute("Name");
							var value = subtreeReader.GetAttribute("Value") ?? string.Empty;
							Action<string> setter = null;
							if((definition.MemberSetFuncPerNameValue == null) || !definition.MemberSetFuncPerNameValue.TryGetValue(name, out setter))
							{
								setter = definition.MemberSetFunc;
							}
							if(setter != null)
							{
								setter(value);
							}
							break;
					}
				}
			}
		}
		#endregion


		#region XmlWriter extension methods
		/// <summary>
		/// Writes an element with the name specified with one attribute with the name and value specified: &lt;elementName attributeName="value"/&gt;
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">The value of the attribute.</param>
		public static void WriteElementWithAttribute(this XmlWriter writer, string elementName, string attributeName, string value)
		{
			writer.WriteStartElement(elementName);
			writer.WriteAttributeString(attributeName, value ?? string.Empty);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Writes an element with the name specified which contains the value specified as CDATA, so the text is kept as is. It's read back with 
		/// ReadCDataElement.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="value">The value.</param>
		public static void WriteCDataElement(this XmlWriter writer, string elementName, string value)
		{
			writer.WriteStartElement(elementName);
			writer.WriteCData(value ?? string.Empty);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Writes the attribute with the name and value specified if the value isn't null or empty.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">The value.</param>
		public static void WriteOptionalAttributeString(this XmlWriter writer, string attributeName, string value)
		{
			if(!string.IsNullOrEmpty(value))
			{
				writer.WriteAttributeString(attributeName, value);
			}
		}


		/// <summary>
		/// Writes the attribute with the name and value specified if the value isn't the default value of T. The value is written in the
		/// xml notation (XmlConvert) for booleans, the invariant culture notation for other formattable values.
		/// </summary>
		/// <typeparam name="T">the type of the value</typeparam>
		/// <param name="writer">The writer.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">The value.</param>
		public static void WriteOptionalAttributeString<T>(this XmlWriter writer, string attributeName, T value)
		{
			if(EqualityComparer<T>.Default.Equals(value, default(T)))
			{
				return;
			}
			object asObject = value;
			string valueAsString;
			if(asObject is bool)
			{
				valueAsString = XmlConvert.ToString((bool)asObject);
			}
			else
			{
				var asFormattable = asObject as IFormattable;
				valueAsString = asFormattable == null ? asObject.ToString() : asFormattable.ToString(null, CultureInfo.InvariantCulture);
			}
			writer.WriteAttributeString(attributeName, valueAsString);
		}


		/// <summary>
		/// Writes the attribute with the name and the string version of the value specified, if the value isn't equal to the default value
		/// specified. Used for attributes which are read back with GetOptionalAttribute and the same default value.
		/// </summary>
		/// <typeparam name="T">the type of the value</typeparam>
		/// <param name="writer">The writer.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">The value.</param>
		/// <param name="valueAsString">The value as string, as it has to be written.</param>
		/// <param name="defaultValue">The default value: if value is equal to it, nothing is written.</param>
		public static void WriteOptionalAttributeString<T>(this XmlWriter writer, string attributeName, T value, string valueAsString, T defaultValue = default(T))
		{
			if(!EqualityComparer<T>.Default.Equals(value, defaultValue))
			{
				writer.WriteAttributeString(attributeName, valueAsString);
			}
		}
		#endregion


		#region XmlNode / XmlDocument extension methods
		/// <summary>
		/// Gets the value of the attribute with the name specified of the node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns>the value of the attribute, or the empty string if the attribute isn't there</returns>
		public static string GetAttributeValue(this XmlNode node, string attributeName)
		{
			return XmlUtils.GetAttributeValue(node, attributeName, string.Empty);
		}


		/// <summary>
		/// Gets the value of the attribute with the name specified of the node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="defaultValue">The value to return if the attribute isn't there.</param>
		/// <returns>the value of the attribute, or defaultValue if the attribute isn't there</returns>
		public static string GetAttributeValue(this XmlNode node, string attributeName, string defaultValue)
		{
			return XmlUtils.GetAttributeValue(node, attributeName, defaultValue);
		}


		/// <summary>
		/// Gets the namespace manager for XPath queries with the 'sd' prefix on the document. See XmlUtils.GetNamespaceManager.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns>namespace manager with the prefix 'sd' defined</returns>
		public static XmlNamespaceManager GetNamespaceManager(this XmlDocument document)
		{
			return XmlUtils.GetNamespaceManager(document);
		}
		#endregion


		#region ISerializer extension methods
		/// <summary>
		/// Writes the values produced by the serialization definitions specified, each as &lt;elementName Name="name" Value="value"/&gt;, in
		/// the order of the definitions. Read back with XmlReader.DeserializeXmlToData and a definition of target type Property.
		/// </summary>
		/// <param name="serializer">The serializer to write with.</param>
		/// <param name="definitions">The definitions.</param>
		/// <param name="elementName">Name of the element to write per definition.</param>
		public static void SerializeDataToXml(this ISerializer serializer, List<SerializationDefinition> definitions, string elementName)
		{
			foreach(var definition in definitions)
			{
				serializer.Writer.WriteStartElement(elementName);
				serializer.Writer.WriteAttributeString("Name", definition.Name);
				serializer.Writer.WriteAttributeString("Value", definition.ValueProducerFunc() ?? string.Empty);
				serializer.Writer.WriteEndElement();
			}
		}
		#endregion
	}
}
