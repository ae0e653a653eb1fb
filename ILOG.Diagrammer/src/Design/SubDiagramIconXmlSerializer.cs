/*
 * Customizes the XML form of a SubDiagramIcon. On writing, an image given as inline XML is stored
 * as base64 text in an <Image> element, so its markup is not mixed into the document. On reading,
 * the base serializer runs first, and then any <Image> text that decodes as base64 replaces the
 * Image value.
 */
using System;
using System.Text;
using System.Xml;
using System.ComponentModel;
using ILOG.Diagrammer.Serialization;

namespace ILOG.Diagrammer.Design
{
    internal class SubDiagramIconXmlSerializer : ObjectXmlSerializer
    {
        protected override void SerializeProperty(
            XmlSerializationManager manager,
            object instance,
            XmlDocument document,
            XmlElement parent,
            PropertyDescriptor pdesc)
        {
            if (pdesc.Name == "Image")
            {
                // GetElementsByTagName searches all descendants of parent. If any <Image> element
                // is already there, this property is written no further and no second element is
                // added.
                if (parent.GetElementsByTagName("Image", parent.NamespaceURI).Count > 0)
                {
                    return;
                }
                Diagrammer.Graphic.SubDiagramIcon icon = instance as Diagrammer.Graphic.SubDiagramIcon;
                // Only an image that was parsed as XML (inlineIvn true) is encoded. An image given
                // as an absolute URI goes to the base serializer and is written in the base
                // serializer's form.
                if (icon != null && icon.Image != null && icon.inlineIvn)
                {
                    // Write xml encoded string into <Image> element
                    string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(icon.Image));
                    XmlText text = document.CreateTextNode(base64);
                    // The new element takes the parent's prefix and namespace, which is the
                    // namespace that Deserialize searches for "Image".
                    XmlElement imageElement = document.CreateElement(parent.Prefix, "Image", parent.NamespaceURI);
                    imageElement.AppendChild(text);
                    parent.AppendChild(imageElement);
                    return;
                }
            }
            base.SerializeProperty(manager, instance, document, parent, pdesc);
        }

        public override object Deserialize(XmlSerializationManager manager, object instance, XmlDocument document, XmlElement element)
        {
            object obj = base.Deserialize(manager, instance, document, element);
            // Any <Image> element found here is decoded as base64. A URI written as plain text by
            // the base serializer fails this decoding and keeps the value read by the base serializer.
            if (obj is Diagrammer.Graphic.SubDiagramIcon)
            {
                XmlNodeList imageList = element.GetElementsByTagName("Image", element.NamespaceURI);
                if (imageList.Count > 0)
                {
                    // Only the first matching <Image> descendant is decoded.
                    XmlElement imageElement = imageList[0] as XmlElement;
                    if (imageElement != null)
                    {
                        try
                        {
                            byte[] bytes = Convert.FromBase64String(imageElement.InnerText);
                            // Assigning the decoded text runs the Image setter, which parses the
                            // XML again and sets inlineIvn to true when parsing succeeds.
                            string xml = Encoding.UTF8.GetString(bytes);
                            ((Diagrammer.Graphic.SubDiagramIcon)obj).Image = xml;
                        }
                        catch (FormatException)
                        {
                        }
                    }
                }
            }
            return obj;
        }
    }
}
