/*
 * Lets a designer property grid pick a line cap from a fixed dropdown of adjustable arrow caps and
 * write the chosen cap out again. The standard-values methods offer the static Values list and
 * mark it exclusive. GetProperties trims the cap's expandable sub-properties. ConvertTo turns an
 * arrow cap into constructor arguments for code generation, or into a localized display string.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using ILOG.Diagrammer.Properties;

namespace ILOG.Diagrammer.Design
{
    /// <summary>
    /// Custom line cap converter class.
    /// </summary>
    internal class CustomLineCapConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Returning true makes the list from GetStandardValues the only choices the grid offers
        /// for the property.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Each call wraps the same shared Values array, so every editor sees the same 15 entries
        /// in the same order, starting with the null entry.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Values);
        }

        /// <summary>
        /// Returns <see cref="PropertyDescriptorCollection"/> without the inherited properties.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection allProps = base.GetProperties(context, value, attributes);

            // Create an ArrayList and copy all of the descriptors
            // out of the PropertyDescriptorCollection. Properties
            // on AdjustableArrowCap that are inherited from CustomLineCap
            // are not useful for this serializer since we can't call them.
            ArrayList copy = new ArrayList(allProps);

            // Remove does nothing when the indexer returns null for a property name that is
            // absent, so these three lines are harmless for caps without those properties.
            copy.Remove(allProps["BaseCap"]);
            copy.Remove(allProps["BaseInset"]);
            copy.Remove(allProps["MiddleInset"]);

            // ToArray is given the element type because the collection constructor needs a typed
            // PropertyDescriptor array rather than object[].
            return new PropertyDescriptorCollection((PropertyDescriptor[])copy.ToArray(typeof(PropertyDescriptor)));
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // InstanceDescriptor support is what lets designer code generation emit a constructor
            // call for the cap.
            if (destinationType == typeof(InstanceDescriptor) || destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                // The instance descriptor points to the arrow cap constructor taking width, height
                // and fill, and the base class is used if the value is not an arrow cap.
                AdjustableArrowCap cap = value as AdjustableArrowCap;
                // The constructor is looked up by its float, float, bool signature, and its
                // parameter order must match the argument array built below (width, height,
                // filled).
                ConstructorInfo ctor = typeof(AdjustableArrowCap).GetConstructor(new Type[] { typeof(float), typeof(float), typeof(bool) });
                if (cap != null && ctor != null)
                {
                    // The final true marks the descriptor as complete, so the constructor call
                    // alone recreates the cap. For example, a filled 4 by 4 cap becomes the
                    // arguments 4, 4, true.
                    return new InstanceDescriptor(ctor, new Object[] { cap.Width, cap.Height, cap.Filled }, true);
                }
            }
            else if (destinationType == typeof(String)
                && value is AdjustableArrowCap)
            {
                // Filled and open caps use different resource format strings. Width is passed as
                // the first format argument and height as the second.
                string format = ((AdjustableArrowCap)value).Filled ? Resources.CustomLineCapConverter_FilledFormat : Resources.CustomLineCapConverter_OpenFormat;
                return String.Format(format, ((AdjustableArrowCap)value).Width, ((AdjustableArrowCap)value).Height);
            }
            // Null values, caps that are not arrow caps, and any other destination type fall
            // through to the base converter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
        
        /// <summary>
        /// Shared static instances: index 0 is null, followed by filled caps of sizes 2 through 8
        /// and then open caps of sizes 2 through 8, each with equal width and height.
        /// </summary>
        internal static readonly Object[] Values;

        static CustomLineCapConverter()
        {
            Values = new Object[] {
                null,
                new AdjustableArrowCap(2, 2,true),
                new AdjustableArrowCap(3, 3,true),
                new AdjustableArrowCap(4, 4,true),
                new AdjustableArrowCap(5, 5,true),
                new AdjustableArrowCap(6, 6,true),
                new AdjustableArrowCap(7, 7,true),
                new AdjustableArrowCap(8, 8,true),
                new AdjustableArrowCap(2, 2,false),
                new AdjustableArrowCap(3, 3,false),
                new AdjustableArrowCap(4, 4,false),
                new AdjustableArrowCap(5, 5,false),
                new AdjustableArrowCap(6, 6,false),
                new AdjustableArrowCap(7, 7,false),
                new AdjustableArrowCap(8, 8,false),
            };
        }
    }
}
