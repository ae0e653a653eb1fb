/*
 * Supplies the arrow choices for link arrow properties and rebuilds an arrow from edited
 * sub-property values. LinkArrowConverter offers a fixed list: no arrow, two cap arrows and one
 * shape arrow per listed shape. CreateLinkArrowConverter picks the arrow class by which properties
 * were edited. It also takes the arrow's direction from the name of the property being edited.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Properties;

namespace ILOG.Diagrammer.Design
{
    internal class LinkArrowConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Returning true limits the choice to the Values list, so a property grid shows a
        /// drop-down without free text entry.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Values);
        }

        /// <summary>
        /// The null entry lets the user choose no arrow. The two CapArrow entries differ only in
        /// the boolean passed to the constructor.
        /// </summary>
        internal static readonly object[] Values =
            {
                null,
                new CapArrow(true),
                new CapArrow(false),
                new ShapeArrow(ArrowShape.Triangle),
                new ShapeArrow(ArrowShape.Open),
                new ShapeArrow(ArrowShape.Sunken),
                new ShapeArrow(ArrowShape.Curved),
                new ShapeArrow(ArrowShape.Circle),
                new ShapeArrow(ArrowShape.Square),
                new ShapeArrow(ArrowShape.Diamond),
                new ShapeArrow(ArrowShape.Star)
            };
    }

    internal class CreateLinkArrowConverter : ExpandableObjectConverter
    {
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            // A "Filled" key is taken to mean a CapArrow was being edited; any other dictionary is
            // read as ShapeArrow values. Every key read below is cast straight to its type, so
            // each must be present with a value of that type.
            if (propertyValues.Contains("Filled"))
            {
                // Start is true only when the edited property is named "StartArrow"; under any
                // other property name the rebuilt arrow is not a start arrow.
                return new CapArrow
                {
                    Start = context.PropertyDescriptor.Name == "StartArrow",
                    Size = (Size2D)propertyValues["Size"],
                    Filled = (bool)propertyValues["Filled"],
                };
            }
            else
            {
                return new ShapeArrow
                {
                    Start = context.PropertyDescriptor.Name == "StartArrow",
                    Size = (Size2D)propertyValues["Size"],
                    Fill = (Fill)propertyValues["Fill"],
                    Stroke = (Stroke)propertyValues["Stroke"],
                    Shape = (ArrowShape)propertyValues["Shape"],
                    Offset = (float)propertyValues["Offset"],
                };
            }
        }
    }
}
