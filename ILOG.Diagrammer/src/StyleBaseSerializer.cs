/*
 * Stores a style's non-mutable state as an XML attribute and restores it on load. Serializing
 * writes Mutable="false" after the base properties when a StyleBase is not mutable. Deserializing
 * reads the base properties first and then calls Freeze when that attribute says false.
 */
using System;
using System.Xml;
using ILOG.Diagrammer.Serialization;

namespace ILOG.Diagrammer
{
    class StyleBaseSerializer : ObjectXmlSerializer
    {
        protected override void SerializeProperties(XmlSerializationManager manager, object instance, XmlDocument document, XmlElement parent)
        {
            base.SerializeProperties(manager, instance, document, parent);
            StyleBase sb = instance as StyleBase;
            if (sb != null && !sb.Mutable)
            {
                XmlAttribute att = document.CreateAttribute("Mutable");
                att.Value = "false";
                parent.Attributes.Append(att);
            }
        }

        protected override void DeserializeProperties(XmlSerializationManager manager, XmlDocument document, Object instance, XmlElement objectElement)
        {
            base.DeserializeProperties(manager, document, instance, objectElement);
            StyleBase sb = instance as StyleBase;
            if (sb != null)
            {
                XmlAttribute att = objectElement.Attributes["Mutable"];
                // Only "false", in any casing, freezes the style; a missing, empty or other value
                // leaves it unchanged. Freeze runs after the base properties are read, so the
                // values are applied before the style is frozen.
                if (att != null && !String.IsNullOrEmpty(att.Value) && att.Value.ToLower().Equals("false"))
                {
                    sb.Freeze();
                }
            }
        }
    }
}
