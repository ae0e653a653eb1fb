using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Filters;

using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;

namespace ILOG.Diagrammer.Serialization {
    /// <summary>
    /// Specifies a serializer for a class that derives from MemberDesignerSerializer.
    /// </summary>
    public sealed class PropertyDesignerSerializerAttribute : Attribute {

        /// <summary>
        /// Both types are stored exactly as passed to the constructor; null is not checked here.
        /// </summary>
        private Type _serializerType;
        private Type _baserSerializerType;

        /// <summary>
        /// Construct a new PropertyDesignerSerializerAttribute.
        /// </summary>
        /// <param name="serializerType">The type of serializer this attribute marks.</param>
        /// <param name="baseSerializerType">The base type of for the serializer.</param>
        public PropertyDesignerSerializerAttribute(Type serializerType, Type baseSerializerType) {
            // The attribute only records the pair; whatever reads it decides how the serializer
            // type and its base type are used.
            _serializerType = serializerType;
            _baserSerializerType = baseSerializerType;
        }

        /// <summary>
        /// Get the serializer type.
        /// </summary>
        public Type SerializerType {
            get {
                return _serializerType;
            }
        }

        /// <summary>
        /// Get the serializer's base type.
        /// </summary>
        public Type BaseSerializerType {
            get {
                return _baserSerializerType;
            }
        }
    }
}
