/*
 * Serializes image objects to XML by writing the VectorImage property as one child element that
 * holds the Base64 form of its UTF-8 text. On reading, the base serializer first rebuilds the
 * instance, then the vector text is decoded and set on it. Any other property, and an image with
 * no vector data, use the base property serialization.
 */
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Serialization;
using System;
using System.ComponentModel;
using System.Text;
using System.Xml;

namespace ILOG.Diagrammer.Design
{
    /// <summary>
    /// Image Serializer. The image serializer skips the Image property and serializes the vector format
    /// of the image if available. Otherwise, it will fallback on the base class implementation.
    /// </summary>
    class ImageObjectXmlSerializer : ObjectXmlSerializer
    {
        /// <summary>
        /// @exclude
        /// </summary>
        protected override void SerializeProperty(XmlSerializationManager manager,
            object instance, XmlDocument document, XmlElement parent,
                        PropertyDescriptor pdesc)
        {
            if (pdesc.Name == "VectorImage")
            {
                // Only one VectorImage child is written per parent, so a repeated call for the
                // same parent adds nothing.
                if (parent.GetElementsByTagName("VectorImage", parent.NamespaceURI).Count > 0)
                    return;

                Diagrammer.Graphic.Image image = instance as Diagrammer.Graphic.Image;
                if (image != null && image.VectorImage != null)
                {
                    // Base64 over the UTF-8 bytes keeps every character of the vector text intact
                    // inside an XML text node; for example "ab" becomes "YWI=".
                    string encodedString = Convert.ToBase64String(
                        Encoding.UTF8.GetBytes(image.VectorImage));

                    XmlText text = document.CreateTextNode(encodedString);
                    XmlElement vectorImageElement = document.CreateElement(
                        parent.Prefix, "VectorImage", parent.NamespaceURI);
                    vectorImageElement.AppendChild(text);
                    parent.AppendChild(vectorImageElement);

                    return;
                }
            }
            // Reached for every other property, and for VectorImage when the instance is not an
            // image or has no vector data.
            base.SerializeProperty(manager, instance, document, parent, pdesc);
        }

        /// <summary>
        /// @exclude
        /// </summary>
        public override object Deserialize(XmlSerializationManager manager,
             object instance, XmlDocument document, XmlElement element)
        {
            object result = base.Deserialize(manager, instance, document, element);
            
            if (result is Diagrammer.Graphic.Image)
            {
                // GetElementsByTagName searches all descendants, so the first VectorImage found
                // anywhere under the element is used.
                XmlNodeList nodeList = element.GetElementsByTagName(
                    "VectorImage", element.NamespaceURI);
                if (nodeList.Count > 0)
                {
                    XmlElement vectorImageElement = nodeList[0] as XmlElement;
                    if (vectorImageElement != null)
                    {
                        // Decoding reverses the serialization step; text that is not valid Base64
                        // makes Convert.FromBase64String throw a FormatException.
                        byte[] decodedString = Convert.FromBase64String(
                            vectorImageElement.InnerText);
                        string vectorImage = Encoding.UTF8.GetString(decodedString);
                        ((Diagrammer.Graphic.Image)result).VectorImage = vectorImage;
                    }
                }
            }
            return result;
        }

    }

}
