/*
 * Lets a property grid edit a SubDiagramIcon as a group of sub-properties and rebuild it after one
 * of them changes. CreateInstance builds a new icon from the edited values, and ConvertTo shows
 * the icon as its type name in parentheses.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Serialization;
using ILOG.Diagrammer.Properties;

namespace ILOG.Diagrammer.Design
{
    internal class SubDiagramIconConverter : ExpandableObjectConverter
    {
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The initializer runs in written order, so Image is assigned first. Its setter parses the
        /// graphic and derives the default color before Color and the layout values are applied.
        /// Every key is cast directly, so each must be present in propertyValues.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            return new SubDiagramIcon
            {
                Image = (string)propertyValues["Image"],
                Dock = (DockStyle)propertyValues["Dock"],
                HorizontalAlignment = (HorizontalAlignment)propertyValues["HorizontalAlignment"],
                VerticalAlignment = (VerticalAlignment)propertyValues["VerticalAlignment"],
                Margins = (Margins)propertyValues["Margins"],
                Size = (Size2D)propertyValues["Size"],
                Visible = (bool)propertyValues["Visible"],
                Color = (System.Drawing.Color)propertyValues["Color"],
            };
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // String conversion is announced here so that ConvertTo below is used for the grid's
            // summary text.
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
                    // Any non-null icon, such as a SubDiagramIcon, shows as "(SubDiagramIcon)",
                    // whatever its image or layout values.
                    return "(" + value.GetType().Name + ")";
                }
                else
                {
                    // An empty string is shown when no icon is set.
                    return "";
                }
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
