/*
 * Converts a graph layout to its display text for property grids and other type-descriptor users.
 * A layout shows as its Name, and any other value, null included, shows as the localized "none"
 * string from the resources.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Properties;

namespace ILOG.Diagrammer.Design
{
    internal class GraphLayoutConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                GraphLayout.GraphLayout layout = value as GraphLayout.GraphLayout;
                if (layout != null)
                {
                    return layout.Name;
                }
                else
                {
                    // Reached for null and for any value that is not a GraphLayout, so both share
                    // the culture-specific resource text.
                    return Resources.ResourceManager.GetString("GraphLayoutConverter_None", culture);
                }
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
