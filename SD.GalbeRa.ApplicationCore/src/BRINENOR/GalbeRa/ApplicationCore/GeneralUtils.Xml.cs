using System.Xml;


namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Helper class which offers some general functions to administer supported templategroups and supported platforms as lists stored in XML nodes.
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Parses the supported template groups.
		/// </summary>
		/// <param name="element">The ISupportedAspectsInfo element to fill.</param>
		/// <param name="nodeToParse">The node to parse.</param>
		/// <param name="nsManager">The NS manager.</param>
		public static void ParseSupportedTemplateGroups(ISupportedAspectsInfo element, System.Xml.XmlNode nodeToParse, System.Xml.XmlNamespaceManager nsManager)
		{
			// Only templateGroup elements directly under supportedTemplateGroups are read.
			// nsManager must define the "sd" prefix, as GetNamespaceManager does, or the query
			// cannot be evaluated.
			System.Xml.XmlNodeList nodesToParse = nodeToParse.SelectNodes("sd:supportedTemplateGroups/sd:templateGroup", nsManager);
			string TemplateGroupInstanceName;
			
			// Run through the templateGroup entries and add the non-empty names to the supported template groups.
			foreach(XmlNode loopNode in nodesToParse)
			{
				TemplateGroupInstanceName = GetAttributeValue(loopNode, "name");
				// Entries without a name attribute get an empty string from GetAttributeValue and
				// are skipped. Repeated names are passed on to the collection as they are.
				if(TemplateGroupInstanceName.Length > 0)
				{
					element.SupportedTemplateGroups.Add( TemplateGroupInstanceName );
				}
			}
		}
		
		
		/// <summary>
		/// Parses the supported platforms.
		/// </summary>
		/// <param name="element">The ISupportedAspectsInfo element to fill.</param>
		/// <param name="nodeToParse">The node to parse.</param>
		/// <param name="nsManager">The NS manager.</param>
		public static void ParseSupportedPlatforms(ISupportedAspectsInfo element, System.Xml.XmlNode nodeToParse, System.Xml.XmlNamespaceManager nsManager)
		{
			// Same rules as for template groups: only direct platform children of
			// supportedPlatforms are read, and the "sd" prefix must be defined in nsManager.
			System.Xml.XmlNodeList nodesToParse = nodeToParse.SelectNodes("sd:supportedPlatforms/sd:platform", nsManager);

			// Run through the platform entries and add the non-empty names to the supported platforms.
			string PlatformInstanceName;
			foreach(XmlNode loopNode in nodesToParse)
			{
				PlatformInstanceName = GetAttributeValue(loopNode, "name");
				// Platform entries without a name are skipped.
				if(PlatformInstanceName.Length > 0)
				{
					element.SupportedPlatforms.Add( PlatformInstanceName );
				}
			}
		}
		
		
		/// <summary>
		/// Creates a new xml node and returns it.
		/// </summary>
		/// <param name="parentDocument">The parent document.</param>
		/// <param name="nodeName">Name of the node.</param>
		/// <returns>The created node</returns>
		public static System.Xml.XmlNode XmlCreateNewNode(System.Xml.XmlDocument parentDocument, string nodeName)
		{
			// The element is created with an empty namespace URI, so it is not in the document's
			// default namespace and "sd:"-prefixed queries will not find it.
			System.Xml.XmlNode newNode;
			// create the new node
			newNode = parentDocument.CreateNode(System.Xml.XmlNodeType.Element, nodeName, "");
			// return the created node.
			return newNode;
		}


		/// <summary>
		/// Helper routine created to make it possible to add a childnode with a textnode.
		/// created the node in parentNode.OwnerDocument and adds them.
		/// </summary>
		/// <param name="parentNode">node to which the created XmlElement should be added</param>
		/// <param name="nodeName">the name of the node to be added</param>
		/// <param name="nodeValue">the value of the textnode of the node to be added</param>
		/// <returns>the new node</returns>
		public static System.Xml.XmlNode XmlAddNode(XmlNode parentNode, string nodeName, string nodeValue)
		{
			// create the new node
			XmlNode nodeToAdd = XmlCreateNewNode(parentNode.OwnerDocument, nodeName);
			// add the node to the parent
			parentNode.AppendChild(nodeToAdd);
			// add  textnode to it with the value passed in
			nodeToAdd.AppendChild(parentNode.OwnerDocument.CreateTextNode(nodeValue));
			// return the new node in the caller
			
			return nodeToAdd;
		}
		
		
		/// <summary>
		/// Adds a new Node (without text) to a parent node. Creates the node in parentNode.OwnerDocument and adds them.
		/// </summary>
		/// <param name="parentNode">node to which the created XmlElement should be added</param>
		/// <param name="nodeName">the name of the node to be added</param>
		/// <returns>the new node</returns>
		public static System.Xml.XmlNode XmlAddNode(XmlNode parentNode, string nodeName)
		{
			// create the new node
			XmlNode nodeToAdd = XmlCreateNewNode(parentNode.OwnerDocument, nodeName);
			// add the node to the parent
			parentNode.AppendChild(nodeToAdd);

			return nodeToAdd;
		}


		/// <summary>
		/// Adds an XmlAttribute to a node.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="attributeValue">The attribute value.</param>
		/// <returns>the added XmlAttribute node.</returns>
		public static System.Xml.XmlAttribute XmlAddAttribute(System.Xml.XmlNode parentNode, string attributeName, string attributeValue)
		{
			// create the attribute
			System.Xml.XmlAttribute newAttribute = parentNode.OwnerDocument.CreateAttribute(attributeName);
			// parentNode must be an element, because other node kinds have no attribute
			// collection. Attributes.Append replaces an existing attribute of the same name
			// instead of adding a second one.
			newAttribute.Value = attributeValue;
			
			// add the attribute node to the parent node
			parentNode.Attributes.Append(newAttribute);
			return newAttribute;
		}
		
		
		/// <summary>
		/// Retrieves the value of an Xml atttribute, or a string empty if it wasn't present.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns>XmlAttribute Value</returns>
		public static string GetAttributeValue(System.Xml.XmlNode node, string attributeName)
		{
			// Attributes is null for non-element nodes such as text or comment nodes. Those nodes
			// return an empty string instead of throwing.
			if(node.Attributes == null)
			{
				return string.Empty;
			}

			// A missing attribute and an attribute with an empty value give the same result, so
			// callers cannot tell them apart.
			System.Xml.XmlAttribute foundAttribute = node.Attributes[attributeName];
			if(foundAttribute==null)
			{
				return string.Empty;
			}
			return foundAttribute.Value;
		}
	}
}
