/*
 * Writes null markers into an XML tree, finds a node's first element child, and strips line breaks
 * and spaces from base64 image text. SerializeNullInstance picks a null path from the context: a
 * marker wrapped in a property-named element, or a bare marker under the parent.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Resources;
using System.Text;
using System.Xml;
using System.ComponentModel.Design.Serialization;

namespace ILOG.Diagrammer.Serialization {
	public static class XmlUtilities {
		public static void SerializeNullInstance(XmlSerializationManager manager, XmlDocument document, XmlSerializerContext context, XmlElement parent) {
			// The property wrapper is used only when both the context and its descriptor are
			// non-null.
			if (context != null && context.PropertyDescriptor != null) {
				SerializeNullProperty(manager, document, context.PropertyDescriptor, parent);
			}
			else {
				SerializeNullValue(manager, document, parent);
			}
		}

		public static void SerializeNullProperty(XmlSerializationManager manager, XmlDocument document, PropertyDescriptor pdesc, XmlElement parent) {
			// The wrapper takes the parent's prefix and namespace.
			XmlElement element = document.CreateElement(parent.Prefix, pdesc.Name, parent.NamespaceURI);
			SerializeNullValue(manager, document, element);
			parent.AppendChild(element);
		}

		public static void SerializeNullValue(XmlSerializationManager manager, XmlDocument document, XmlElement parent) {
			XmlElement element = XmlSerializationManager.CreateNullElement(document);
			parent.AppendChild(element);
		}

		public static XmlElement GetFirstChildElement(XmlNode parent) {
			if (parent == null) {
				throw new ArgumentNullException("parent");
			}
			XmlNode node = parent.FirstChild;
			// Text, whitespace and comment nodes are skipped; null is returned when no element
			// child exists.
			while (node != null && node.NodeType != XmlNodeType.Element) {
				node = node.NextSibling;
			}
			if (node == null) {
				return null;
			}
			return (XmlElement)node;
		}

		public static string FixBase64ForImage(string image) {
			StringBuilder sb = new StringBuilder(image, image.Length);
			// Only CRLF pairs are removed; a lone "\n" or a tab remains.
			sb.Replace("\r\n", String.Empty);
			sb.Replace(" ", String.Empty);
			return sb.ToString();
		}
	}
}
