/*
 * Converts scale values, held as floats, to and from text for property editing. Text may be a
 * plain number, or a time or date that becomes seconds counted from the start of DateTime.
 * ConvertFrom and ConvertTo both use 10^7 ticks per second, so a time typed in comes back out as
 * the same time.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Globalization;
using ILOG.Diagrammer.Graphic;

namespace ILOG.Diagrammer.Design
{
    class ScaleValueConverter : TypeConverter
    {
        #region TypeConverter Overrides

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                float result;
                // Numbers are tried first, with the current culture, so text such as 2.5 gives 2.5
                // and never reaches the date parsing.
                if (float.TryParse((string)value, out result))
                {
                    return result;
                }
                else
                {
                    DateTime dtime;
                    // A long-time-pattern match keeps only the time of day, so 1 minute 30 seconds
                    // gives 900,000,000 ticks and the result 90.
                    if (DateTime.TryParseExact((string)value, "T", null, DateTimeStyles.None, out dtime))
                    {
                        dtime = new DateTime(1, 1, 1, dtime.Hour, dtime.Minute, dtime.Second, dtime.Millisecond, DateTimeKind.Unspecified);
                    }
                    else if (!DateTime.TryParse((string)value, out dtime))
                    {
                        // Text that is neither a number nor a time nor a date is rejected with a
                        // plain Exception.
                        throw new Exception("Could not parse scale value " + value);
                    }
                    return (float)(dtime.Ticks / 1e7);//CLR DateTime ticks are 100-nanosecond units
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Numeric label types, and a context whose instance is not a ScaleBase, use the base
            // conversion.
            if (destinationType == typeof(string) && context != null &&
                context.Instance is Graphic.ScaleBase &&
                ((Graphic.ScaleBase)context.Instance).LabelType == ScaleLabelType.DateTime)
            {
                // value must be a boxed float; 90 gives 900,000,000 ticks, a moment on 1 January
                // of year 1.
                DateTime dtime = new DateTime((long)((float)value * 1e7));
                // Any value under one day lands on 1 January of year 1 and is shown as a time
                // alone, the same form ConvertFrom accepts.
                if (dtime.Year == 1 && dtime.Month==1 && dtime.Day == 1)
                {
                    return dtime.ToString("T"); 
                }
                else
                {
                    return dtime.ToString();
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
     }
}
