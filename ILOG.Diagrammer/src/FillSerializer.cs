/*
 * Stores a solid fill as one color attribute on an XML element instead of a full object element,
 * and reads that attribute back into a new SolidFill. Both directions get the attribute name from
 * the property descriptor of the XmlSerializerContext on the manager's context stack. When there
 * is no such context, no descriptor or no matching attribute, the work passes to
 * StyleBaseSerializer.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Resources;
using System.Xml;
using ILOG.Diagrammer.Properties;
using ILOG.Diagrammer.Serialization;

namespace ILOG.Diagrammer {
  class FillSerializer : StyleBaseSerializer {
    public override void Serialize(XmlSerializationManager manager, object instance,
      XmlDocument document, XmlElement parent) {
      SolidFill solidFill = instance as SolidFill;
      // Only a SolidFill that is mutable and not shared takes the attribute form; any other fill
      // or object goes to base.Serialize.
      if (solidFill != null && solidFill.Mutable && !solidFill.IsShared) {
        XmlSerializerContext context =
          (XmlSerializerContext)((IDesignerSerializationManager)manager).Context[typeof(
          XmlSerializerContext)];
        if (context != null && context.PropertyDescriptor != null) {
          string propertyName = context.PropertyDescriptor.Name;
          XmlAttribute attribute = document.CreateAttribute(propertyName);
          // Writing the invariant string keeps the text culture-independent, matching
          // ConvertFromInvariantString in DeserializeDeclaration.
          attribute.Value = this._ColorConverter.ConvertToInvariantString(
            solidFill.Color);
          parent.Attributes.Append(attribute);
          // Returning here skips base.Serialize, so the attribute is the fill's only output.
          return;
        }
      }
      base.Serialize(manager, instance, document, parent);
    }

    protected override object DeserializeDeclaration(XmlSerializationManager manager,
      XmlDocument document, XmlElement objectElement) {
      XmlSerializerContext context =
        (XmlSerializerContext)((IDesignerSerializationManager)manager).Context[typeof(
        XmlSerializerContext)];
      if (context != null && context.PropertyDescriptor != null) {
        string propertyName = context.PropertyDescriptor.Name;
        // Without an attribute of that property's name, the element is read by the base
        // declaration logic.
        if (objectElement.HasAttribute(propertyName)) {
          string value = objectElement.GetAttribute(propertyName);
          return new SolidFill((Color)this._ColorConverter.
            ConvertFromInvariantString(value));
        }
      }
      return base.DeserializeDeclaration(manager, document, objectElement);
    }

    ColorConverter _ColorConverter = new ColorConverter();
  }
}
