using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using Xunit;

namespace Core.Tests
{
	public class XmlHelperTests
	{
		[Fact]
		public void DocumentWrittenWithTheWriterHelpersIsReadBackWithTheReaderHelpers()
		{
			var stream = new MemoryStream();
			using(var writer = XmlUtils.CreateXmlWriter(stream, Encoding.UTF8))
			{
				writer.WriteStartElement("Settings");
				writer.WriteAttributeString("Name", "Main");
				// An empty string is not written. That is why the read below gets its default
				// "none".
				writer.WriteOptionalAttributeString("Comment", string.Empty);
				writer.WriteOptionalAttributeString("MaxLength", 40);
				writer.WriteCDataElement("Description", "a < b & \"c\"");
				writer.WriteElementWithAttribute("Folder", "Value", @"C:\out");
				writer.WriteStartElement("Pairs");
				// The pairs are given as b, then a. They are read back by key, so their order
				// doesn't matter.
				XmlUtils.SerializeNameValuePairs(writer, new Dictionary<string, string> { { "b", "2" }, { "a", "1" } }, true, false, "Pair");
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			stream.Position = 0;

			string name, comment, description = null, folder = null;
			int maxLength;
			var pairs = new Dictionary<string, string>();
			using(var reader = XmlUtils.CreateXmlReader(stream))
			{
				// This positions the reader on the root element, Settings, whose attributes are
				// read next.
				Assert.True(reader.PrepareReaderForFirstRead());
				name = reader.GetMandatoryAttribute("Name");
				comment = reader.GetOptionalAttribute("Comment", s => s, "none");
				maxLength = reader.GetOptionalAttribute("MaxLength", XmlConvert.ToInt32, 0);
				// The subtree reader stops at the end of Settings, so the loop only sees its
				// children.
				using(var subReader = reader.GetSubtreeReader())
				{
					while(subReader.ReadNext())
					{
						switch(subReader.LocalName)
						{
							case "Description":
								description = subReader.ReadCDataElement();
								break;
							case "Folder":
								folder = subReader.GetMandatoryAttribute("Value");
								break;
							case "Pairs":
								XmlUtils.DeserializeNameValuePairs(subReader, pairs, true);
								break;
						}
					}
				}
			}
			Assert.Equal("Main", name);
			Assert.Equal("none", comment);
			Assert.Equal(40, maxLength);
			Assert.Equal("a < b & \"c\"", description);
			Assert.Equal(@"C:\out", folder);
			Assert.Equal("1", pairs["a"]);
			Assert.Equal("2", pairs["b"]);
		}


		[Fact]
		public void MissingMandatoryAttributeIsReportedWithTheLineOfItsElement()
		{
			// The Folder without a Value attribute is on the third line. XmlReader counts lines
			// from 1.
			var source = "<Settings Name=\"Main\">\n\t<Folder Value=\"x\" />\n\t<Folder />\n</Settings>";
			using(var reader = XmlUtils.CreateXmlReader(new StringReader(source)))
			{
				reader.PrepareReaderForFirstRead();
				var exception = Assert.Throws<XmlReadException>(() =>
					{
						while(reader.ReadNext())
						{
							reader.GetMandatoryAttribute("Value");
						}
					});
				Assert.Equal(3, exception.SourceInfo.LineNumber);
				Assert.Contains("line 3", exception.Message);
				Assert.Contains("'Value'", exception.Message);
			}
		}


		[Fact]
		public void SdPrefixMatchesTheNamespaceTheDocumentDeclares()
		{
			// The sd prefix has to resolve for both namespace URIs a document may declare.
			foreach(var namespaceUri in new[] { "http://sd/elderia/pro/", "http://sd/elderia/pro/templateBindingsDefinition.xsd" })
			{
				var document = new XmlDocument();
				document.LoadXml(string.Format("<framework xmlns=\"{0}\"><supportedPlatforms><platform name=\"a\"/><platform name=\"b\"/></supportedPlatforms></framework>", namespaceUri));
				var nodes = document.SelectNodes("/sd:framework/sd:supportedPlatforms/sd:platform", XmlUtils.GetNamespaceManager(document));
				Assert.Equal(2, nodes.Count);
				// The selected nodes are in document order, so index 1 is the second platform.
				Assert.Equal("b", nodes[1].GetAttributeValue("name"));
			}
		}
	}
}
