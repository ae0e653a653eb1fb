/*
 * Pairs an object with the XML element or attribute node that holds one of its properties;
 * construction rejects every other node type.
 */
using System;

namespace ILOG.Diagrammer.Serialization {

   internal class ExtendedPropertyBinding {
      public object extendee;
      public System.Xml.XmlNode propertyNode;

      public ExtendedPropertyBinding(object extendee, System.Xml.XmlNode propertyNode) {
         // A null propertyNode fails here with NullReferenceException, not ArgumentException.
         if (propertyNode.NodeType != System.Xml.XmlNodeType.Element && propertyNode.NodeType != System.Xml.XmlNodeType.Attribute)
            throw new ArgumentException("propertyNode must be either an XmlAttribute or an XmlElement.");
         this.extendee = extendee;
         this.propertyNode = propertyNode;
      }
   }

}
