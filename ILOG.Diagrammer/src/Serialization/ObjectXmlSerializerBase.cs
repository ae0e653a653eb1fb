using System.Xml;
using System.ComponentModel.Design.Serialization;
using ILOG.Diagrammer.Serialization;

namespace ILOG.Diagrammer.Serialization {
    /// <summary>
    /// Base class for <see cref="ObjectXmlSerializerBase"/> implementation.
    /// </summary>
    /// <exclude/>
    [DefaultSerializationProvider(typeof(XmlSerializationProvider))]
    public abstract class ObjectXmlSerializerBase {
        /// <summary>
        /// The overall entry point for serialization.
        /// </summary>
        /// <param name="manager">The serialization manager</param>
        /// <param name="instance">The object to serialize</param>
        /// <param name="document">The target XML document</param>
        /// <param name="parent">The XML parent element</param>
        public abstract void Serialize(ILOG.Diagrammer.Serialization.XmlSerializationManager manager,
                                       object instance,
                                       XmlDocument document,
                                       XmlElement parent);

        /// <summary>
        /// The overall entry point for deserializing.
        /// </summary>
        /// <param name="manager">The serialization manager</param>
        /// <param name="instance">If passed, this instance is deserialized into,
        /// else a new instance is created.</param>
        /// <param name="document">The XML document</param>
        /// <param name="element">The XML element that represents the object</param>
        /// <returns>The deserialized instance</returns>
        public abstract object Deserialize(ILOG.Diagrammer.Serialization.XmlSerializationManager manager,
                                           object instance,
                                           XmlDocument document,
                                           XmlElement element);

    }
}
