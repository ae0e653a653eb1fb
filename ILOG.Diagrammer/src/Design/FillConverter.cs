/*
 * Converts fill objects into display text and into InstanceDescriptor values, so a designer can
 * show a fill and generate code that rebuilds it. FillConverter only dispatches: solid and hatch
 * fills go to shared static SolidFillConverter and HatchFillConverter instances, and any other
 * non-null fill is described by its parameterless constructor. Both specific converters choose a
 * constructor from the fill's state. A non-mutable fill maps to the parameterless constructor, a
 * fill whose opacity is not exactly 1 maps to the overload that takes opacity, and any other fill
 * maps to the shorter overload. SolidFillConverter also parses its text form back into a
 * SolidFill.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using ILOG.Diagrammer.Internal;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;


namespace ILOG.Diagrammer.Design
{
    class FillConverter : TypeConverter
    {
        /// <summary>
        /// Shared by every FillConverter call and keeps no per-call state, so one instance per type
        /// is enough; the hatch converter below works the same way.
        /// </summary>
        static SolidFillConverter _solidFillConverter = new SolidFillConverter();

        static HatchFillConverter _hatchFillConverter = new HatchFillConverter();

        public FillConverter() { }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override Object ConvertTo(ITypeDescriptorContext context,
                                           CultureInfo culture,
                                           Object value,
                                           Type destinationType)
        {
            // The type tests run in order, so solid and hatch fills get their specific
            // constructors and the generic fallback below sees only other fill types; a null value
            // skips this whole block and reaches base.ConvertTo.
            if (destinationType == typeof(InstanceDescriptor))
            {
                if (value is SolidFill)
                {
                    return _solidFillConverter.ConvertTo(context, culture, value, destinationType);
                }
                if (value is HatchFill)
                {
                    return _hatchFillConverter.ConvertTo(context, culture, value, destinationType);
                }
                else if (value != null)
                {
                    // Any other fill type is rebuilt through its own parameterless constructor.
                    // The false flag marks the descriptor incomplete, so a code serializer may
                    // still write the fill's properties after construction.
                    ConstructorInfo ctor = value.GetType().GetConstructor(new Type[0]);
                    return new InstanceDescriptor(ctor, null, false);
                }
            }
            if (destinationType == typeof(string))
            {
                if (value == null)
                {
                    // A missing fill is shown as "(none)" in the property grid.
                    return "(none)";
                }
                else if (value is SolidFill)
                {
                    // Only solid fills get custom text here; hatch and other fills fall through to
                    // base.ConvertTo.
                    return _solidFillConverter.ConvertTo(context, culture, value, destinationType);
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }




    }


    class HatchFillConverter : TypeConverter
    {
        public HatchFillConverter() { }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override Object ConvertTo(ITypeDescriptorContext context,
                                           CultureInfo culture,
                                           Object value,
                                           Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                // FillConverter sends only HatchFill instances here, so the cast holds on that
                // path.
                HatchFill hatchFill = (HatchFill)value;
                // A non-mutable hatch fill carries no per-instance settings to record, so it is
                // described by the bare constructor, marked incomplete.
                if (!hatchFill.Mutable)
                {
                    ConstructorInfo ctor = (typeof(HatchFill)).GetConstructor(new Type[] { });
                    if (ctor != null)
                    {
                        return new InstanceDescriptor(ctor, new Object[] { }, false);
                    }
                }
                else if (hatchFill.Opacity != 1f)
                {
                    ConstructorInfo ctor = (typeof(HatchFill)).GetConstructor(new Type[] { typeof(HatchStyle), typeof(Color), typeof(Color), typeof(float) });
                    if (ctor != null)
                    {
                        // True marks the descriptor complete, because these arguments alone
                        // rebuild the fill.
                        return new InstanceDescriptor(ctor, new Object[] { hatchFill.HatchStyle, hatchFill.ForeColor, hatchFill.BackColor, hatchFill.Opacity }, true);
                    }
                }
                else
                {
                    ConstructorInfo ctor = (typeof(HatchFill)).GetConstructor(new Type[] { typeof(HatchStyle), typeof(Color), typeof(Color) });
                    if (ctor != null)
                    {
                        return new InstanceDescriptor(ctor, new Object[] { hatchFill.HatchStyle, hatchFill.ForeColor, hatchFill.BackColor }, true);
                    }
                }
            }
            // Reached when the destination is not InstanceDescriptor or when the wanted
            // constructor overload is not found.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    class SolidFillConverter : TypeConverter
    {
        private static ColorConverter _ColorConverter = new ColorConverter();

        public SolidFillConverter() { }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override Boolean CanConvertFrom(ITypeDescriptorContext context,
                                                   Type sourceType)
        {
            if (sourceType == typeof(String))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override Object ConvertTo(ITypeDescriptorContext context,
                                           CultureInfo culture,
                                           Object value,
                                           Type destinationType)
        {
            // Any value that is not a SolidFill, null included, throws InvalidCastException before
            // the destination type is even checked.
            SolidFill solidFill = value as SolidFill;

            if (solidFill == null)
                throw new InvalidCastException("SolidFillConverter must be set on SolidFill objects.");

            if (destinationType == typeof(InstanceDescriptor))
            {
                if (solidFill != null)
                {
                    // The constructor rules mirror HatchFillConverter: non-mutable uses the bare
                    // constructor, opacity other than 1 uses (Color, float), and anything else
                    // uses (Color).
                    if (!solidFill.Mutable)
                    {
                        ConstructorInfo ctor = (typeof(SolidFill)).GetConstructor(new Type[] { });
                        if (ctor != null)
                        {
                            return new InstanceDescriptor(ctor, new Object[] { }, false);
                        }
                    }
                    else if (solidFill.Opacity != 1f)
                    {
                        ConstructorInfo ctor = (typeof(SolidFill)).GetConstructor(new Type[] { typeof(Color), typeof(float) });
                        if (ctor != null)
                        {
                            return new InstanceDescriptor(ctor, new Object[] { solidFill.Color, solidFill.Opacity }, true);
                        }
                    }
                    else
                    {
                        ConstructorInfo ctor = (typeof(SolidFill)).GetConstructor(new Type[] { typeof(Color) });
                        if (ctor != null)
                        {
                            return new InstanceDescriptor(ctor, new Object[] { solidFill.Color }, true);
                        }
                    }
                }
                else
                {
                    return null;
                }
            }
            else if (destinationType == typeof(string))
            {
                // At full opacity the text is only the color, for example "Red"; otherwise it
                // becomes "Red opacity=0.5". The opacity is written with the invariant culture, so
                // its decimal separator is always '.'.
                if (solidFill.Opacity == 1f)
                {
                    return _ColorConverter.ConvertToString(context,
                                                           culture,
                                                           solidFill.Color);
                }
                else
                {
                    return _ColorConverter.ConvertToString(context,
                                                           culture,
                                                           solidFill.Color) + " opacity=" + solidFill.Opacity.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context,
                                                 CultureInfo culture,
                                                 Object value)
        {
            if (value is string)
            {
                string str = value as string;
                // The last "opacity=" marker splits the text. Given "Red opacity=0.5", opacityStr
                // is "0.5" and str becomes "Red " with a trailing space, which is then handed to
                // ColorConverter.
                int index = str.LastIndexOf("opacity=");
                // Text without an opacity marker yields a fully opaque fill.
                float opacity = 1f;
                if (index != -1)
                {
                    string opacityStr = str.Substring(index + "opacity=".Length);
                    str = str.Substring(0, index); // Strip opacity
                    try
                    {
                        opacity = float.Parse(opacityStr, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        // Any float parse failure is reported as a FormatException rather than the
                        // parser's own exception type.
                        throw (new FormatException("The format is not valid"));
                    }
                }
                object color = _ColorConverter.ConvertFromString(context,
                                                                 culture,
                                                                 str);
                // A null color result is also rejected with FormatException, so the cast below
                // never unboxes null.
                if (color == null)
                {
                    throw (new FormatException("The format is not valid"));
                }

                // Opacity is applied after construction through the property, so parsed values of
                // both 1 and other numbers go the same way.
                return new SolidFill((Color)color) { Opacity = opacity };
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
