/*
 * Shows the Image property of a SubDiagramIcon in a property grid. The text names the type of the
 * graphic parsed from the image, not the raw string, which may be a URI or a long XML document.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ILOG.Diagrammer.Graphic;

namespace ILOG.Diagrammer.Design
{
    internal class SubDiagramIconImageConverter : TypeConverter
    {
        /// <summary>
        /// Only string output is added here; other conversions defer to TypeConverter.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value != null)
                {
                    // The name comes from the parsed graphic of the context's SubDiagramIcon rather
                    // than from the string; without such a context the value shows as empty.
                    SubDiagramIcon icon = context != null ? context.Instance as SubDiagramIcon : null;
                    GraphicObject obj = icon != null ? icon.GraphicObject : null;
                    if (obj != null)
                    {
                        // An icon whose Image is an absolute URI holds an Image graphic and so
                        // shows "(Image)". An inline XML image shows the type name of the object
                        // parsed from that XML.
                        return "(" + obj.GetType().Name + ")";
                    }
                }
                // Also reached when the value is null or the icon's string failed to parse and
                // left no graphic.
                return "";
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
