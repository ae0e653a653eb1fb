using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using SD.GalbeRa.Core.Exceptions;

namespace SD.GalbeRa.Core.Xml
{
	/// <summary>
	/// Static class with xml utility methods, used by all code which reads or writes xml: project files, layout files and the code generation
	/// meta-data files (frameworks, platforms, languages, tasks, presets, template bindings ...).
	/// </summary>
	public static class XmlUtils
	{
		#region Constants
		/// <summary>
		/// The prefix used in XPath queries on the code generation meta-data files.
		/// </summary>
		private const string SdPrefix = "sd";
		#endregion


		/// <summary>
		/// Creates the xml reader to read the file with the name specified. The reader skips comments, whitespace and processing instructions.
		/// </summary>
		/// <param name="filename">The filename of the file to read.</param>
		/// <returns>ready to use xml reader, which closes the file when it's closed</returns>
		public static XmlReader CreateXmlReader(string filename)
		{
			var settings = CreateReaderSettings();
			settings.CloseInput = true;
			return XmlReader.Create(filename, settings);
		}


		/// <summary>
		/// Creates the xml reader to read from the text reader specified. The reader skips comments, whitespace and processing instructions.
		/// The text reader isn't closed when the xml reader is closed, so it can be used to fix up xml exceptions with source information.
		/// </summary>
		/// <param name="source">The source to read from.</param>
		/// <returns>ready to use xml reader</returns>
		public static XmlReader CreateXmlReader(TextReader source)
		{
			var settings = CreateReaderSettings();
			settings.CloseInput = false;
			return XmlReader.Create(source, settings);
		}


		/// <summary>
		/// Creates the xml reader to read from the stream specified, with the same settings as the other overloads. The stream isn't closed
		/// when the xml reader is closed.
		/// </summary>
		/// <param name="source">The stream to read from.</param>
		/// <returns>ready to use xml reader</returns>
		public static XmlReader CreateXmlReader(Stream source)
		{
			var settings = CreateReaderSettings();
			settings.CloseInput = false;
			return XmlReader.Create(source, settings);
		}


		/// <summary>
		/// Creates the xml writer to write to the stream specified, using the encoding specified, with the same settings as the filename
		/// overload. The stream isn't closed when the xml writer is closed.
		/// </summary>
		/// <param name="destination">The stream to write to.</param>
		/// <param name="encodingToUse">The encoding to use.</param>
		/// <returns>ready to use xml writer</returns>
		public static XmlWriter CreateXmlWriter(Stream destination, Encoding encodingToUse)
		{
			var settings = CreateWriterSettings(encodingToUse);
			settings.CloseOutput = false;
			return XmlWriter.Create(destination, settings);
		}


		/// <summary>
		/// Creates the xml writer to write to the file specified, using the encoding specified. The output is indented with tabs.
		/// </summary>
		/// <param name="filename">The filename of the file to write. If the file exists, it's overwritten</param>
		/// <param name="encodingToUse">The encoding to use.</param>
		/// <returns>ready to use xml writer, which closes the file when it's closed</returns>
		public static XmlWriter CreateXmlWriter(string filename, Encoding encodingToUse)
		{
			var settings = CreateWriterSettings(encodingToUse);
			settings.CloseOutput = true;
			return XmlWriter.Create(filename, settings);
		}


		/// <summary>
		/// Gets the namespace manager to use for XPath queries on the document specified. The prefix 'sd' is bound to the namespace of the 
		/// document element, so queries like "/sd:framework/sd:supportedPlatforms/*" match the elements of the document, whatever namespace
		/// the file declares.
		/// </summary>
		/// <param name="document">The document to create the namespace manager for.</param>
		/// <returns>namespace manager with the prefix 'sd' defined</returns>
		public static XmlNamespaceManager GetNamespaceManager(XmlDocument document)
		{
			var manager = new XmlNamespaceManager(document.NameTable);
			manager.AddNamespace(SdPrefix, document.DocumentElement == null ? string.Empty : document.DocumentElement.NamespaceURI);
			return manager;
		}


		/// <summary>
		/// Gets the value of the attribute with the name specified of the node specified.
		/// </summary>
		/// <param name="node">The node to read the attribute from.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns>the value of the attribute, or the empty string if the attribute isn't there</returns>
		public static string GetAttributeValue(XmlNode node, string attributeName)
		{
			return GetAttributeValue(node, attributeName, string.Empty);
		}


		/// <summary>
		/// Gets the value of the attribute with the name specified of the node specified.
		/// </summary>
		/// <param name="node">The node to read the attribute from.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="defaultValue">The value to return if the attribute isn't there.</param>
		/// <returns>the value of the attribute, or defaultValue if the attribute isn't there</returns>
		public static string GetAttributeValue(XmlNode node, string attributeName, string defaultValue)
		{
			if((node == null) || (node.Attributes == null))
			{
				return defaultValue;
			}
			var attribute = node.Attributes[attributeName];
			return attribute == null ? defaultValue : attribute.Value;
		}


		/// <summary>
		/// Creates a new element with the name specified in the document specified. The element isn't added to the document.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <returns>the new element</returns>
		public static XmlNode XmlCreateNewNode(XmlDocument document, string elementName)
		{
			return document.CreateElement(elementName);
		}


		/// <summary>
		/// Adds a new element with the name specified as last child to the parent node specified.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="elementName">Name of the element to add.</param>
		/// <returns>the element added</returns>
		public static XmlNode XmlAddNode(XmlNode parentNode, string elementName)
		{
			return XmlAddNode(parentNode, elementName, null);
		}


		/// <summary>
		/// Adds a new element with the name and text specified as last child to the parent node specified.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="elementName">Name of the element to add.</param>
		/// <param name="innerText">The text of the element. If null, the element gets no text.</param>
		/// <returns>the element added</returns>
		public static XmlNode XmlAddNode(XmlNode parentNode, string elementName, string innerText)
		{
			var document = parentNode as XmlDocument ?? parentNode.OwnerDocument;
			XmlNode toAdd = document.CreateElement(elementName);
			if(innerText != null)
			{
				toAdd.InnerText = innerText;
			}
			parentNode.AppendChild(toAdd);
			return toAdd;
		}


		/// <summary>
		/// Adds an attribute with the name and value specified to the node specified. An existing attribute with that name gets the new value.
		/// </summary>
		/// <param name="node">The node to add the attribute to.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="attributeValue">The value of the attribute.</param>
		public static void XmlAddAttribute(XmlNode node, string attributeName, string attributeValue)
		{
			var attribute = node.OwnerDocument.CreateAttribute(attributeName);
			attribute.Value = attributeValue;
			node.Attributes.SetNamedItem(attribute);
		}


		/// <summary>
		/// Writes the name-value pairs specified as elements with the name specified to the writer, sorted on name. 
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		/// <param name="pairs">The pairs to write.</param>
		/// <param name="nameValueAsAttributes">If true, each pair is written as &lt;elementName Name="name" Value="value"/&gt;, otherwise
		/// as &lt;elementName Name="name"&gt;value&lt;/elementName&gt;</param>
		/// <param name="valueAsCData">If true and nameValueAsAttributes is false, the value is written as CDATA section.</param>
		/// <param name="elementName">Name of the element to write per pair.</param>
		public static void SerializeNameValuePairs(XmlWriter writer, Dictionary<string, string> pairs, bool nameValueAsAttributes, bool valueAsCData, string elementName)
		{
			if(pairs == null)
			{
				return;
			}
			foreach(var pair in pairs.OrderBy(p => p.Key, StringComparer.Ordinal))
			{
				writer.WriteStartElement(elementName);
				writer.WriteAttributeString("Name", pair.Key);
				if(nameValueAsAttributes)
				{
					writer.WriteAttributeString("Value", pair.Value ?? string.Empty);
				}
				else
				{
					if(valueAsCData)
					{
						writer.WriteCData(pair.Value ?? string.Empty);
					}
					else
					{
						writer.WriteString(pair.Value ?? string.Empty);
					}
				}
				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Reads the name-value pairs written by SerializeNameValuePairs from the element the reader is positioned on and adds them to the
		/// dictionary specified. A name already in the dictionary gets the value read.
		/// </summary>
		/// <param name="reader">The reader, positioned on the element which contains the pair elements.</param>
		/// <param name="pairs">The dictionary to add the pairs to.</param>
		/// <param name="nameValueAsAttributes">If true, the value is read from the Value attribute, otherwise from the element's text.</param>
		public static void DeserializeNameValuePairs(XmlReader reader, Dictionary<string, string> pairs, bool nameValueAsAttributes)
		{
			if(reader.IsEmptyElement)
			{
				return;
			}
			using(var subtreeReader = reader.GetSubtreeReader())
			{
				while(subtreeReader.ReadNext())
				{
					var name = subtreeReader.GetMandatoryAttribute("Name");
					pairs[name] = nameValueAsAttributes ? subtreeReader.GetOptionalAttribute("Value", s => s, string.Empty) : subtreeReader.ReadCDataElement();
				}
			}
		}


		/// <summary>
		/// Fixes up the xml exception specified with the source line it occured on, read from the source specified. The source line is added
		/// to the exception's Data under the key "SourceLine".
		/// </summary>
		/// <param name="toFixUp">The exception to fix up.</param>
		/// <param name="source">The source the exception occured in. Has to be seekable.</param>
		public static void FixUpXmlExceptionFromSource(XmlException toFixUp, StreamReader source)
		{
			if(toFixUp == null)
			{
				return;
			}
			var line = ReadSourceLine(source, toFixUp.LineNumber);
			if(line == null)
			{
				return;
			}
			var asReadException = toFixUp as XmlReadException;
			if(asReadException != null)
			{
				asReadException.SetSourceLine(line);
			}
			toFixUp.Data["SourceLine"] = line;
		}


		#region Private methods
		/// <summary>
		/// Creates the writer settings used by all writers created by this class: indented with tabs.
		/// </summary>
		private static XmlWriterSettings CreateWriterSettings(Encoding encodingToUse)
		{
			var settings = new XmlWriterSettings();
			settings.Encoding = encodingToUse ?? Encoding.UTF8;
			settings.Indent = true;
			settings.IndentChars = "\t";
			return settings;
		}


		/// <summary>
		/// Creates the reader settings used by all readers created by this class.
		/// </summary>
		private static XmlReaderSettings CreateReaderSettings()
		{
			var settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			settings.IgnoreWhitespace = true;
			settings.IgnoreProcessingInstructions = true;
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
			return settings;
		}


		/// <summary>
		/// Reads the line with the line number specified from the start of the source specified. 
		/// </summary>
		/// <returns>the line read, trimmed, or null if the line couldn't be read</returns>
		private static string ReadSourceLine(StreamReader source, int lineNumber)
		{
			if((source == null) || (lineNumber <= 0) || !source.BaseStream.CanSeek)
			{
				return null;
			}
			source.BaseStream.Seek(0, SeekOrigin.Begin);
			source.DiscardBufferedData();
			string line = null;
			for(int i = 0; i < lineNumber; i++)
			{
				line = source.ReadLine();
				if(line == null)
				{
					return null;
				}
			}
			return line.Trim();
		}
		#endregion
	}
}
