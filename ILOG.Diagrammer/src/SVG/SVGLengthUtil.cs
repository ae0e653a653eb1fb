/*
 * Turns SVG and CSS length strings such as "12pt", "50%" or "2em" into plain numbers scaled for
 * the reader. The three public directional methods only choose a direction and pass the string to
 * the string overload of GetLength. That overload parses the number, finds a unit name in the text
 * and hands both to the private numeric overload. The numeric overload scales the number by the
 * reader's horizontal or vertical resolution, the element's font metrics or the current viewport.
 */
using System;
using System.Xml;
using System.Globalization;

namespace ILOG.Diagrammer.SVG {
    
    /// <summary>
    /// Length units.
    /// </summary>
    internal sealed class SVGLengthUtil {
        #region Constructor.

        /// <summary>
        /// Only static members are used, so the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private SVGLengthUtil() {}

        #endregion

        #region Static fields.
        
        /// <summary>
        /// The invariant culture is used so that "1.5" parses the same on every machine, whatever
        /// its decimal separator.
        /// </summary>
        private static readonly NumberFormatInfo _format = CultureInfo.InvariantCulture.NumberFormat;
        /// <summary>
        /// Used to scale the viewport diagonal for percentages that belong to neither axis.
        /// </summary>
        private static readonly float SQRT2 = (float)System.Math.Sqrt(2);
        /// <summary>The SVG length unit names.</summary>
        public static readonly string[] CSSUNITNAMES =
        {"%","em","ex","px","cm","mm","in","pt","pc"};
        #endregion

        #region Static members.

        /// <summary>Return the X length after conversion.</summary>
        public static float GetXLength(XmlElement element, string value,
            SVGReader context) {
            return GetLength(element, value, LengthDirections.Horizontal, context);
        }

        /// <summary>Return the Y length after conversion.</summary>
        public static float GetYLength(XmlElement element, string value,
            SVGReader context) {
            return GetLength(element, value, LengthDirections.Vertical, context);
        }

        /// <summary>Return a non-directional length after conversion.</summary>
        public static float GetXYLength(XmlElement element, string value,
            SVGReader context) {
            return GetLength(element, value, LengthDirections.Other, context);
        }

        /// <summary>
        /// Scales a number that has already been stripped of its unit. Any type without a case
        /// below, such as Number, keeps the number as given.
        /// </summary>
        private static float GetLength(XmlElement element, float val,
            LengthTypes type, LengthDirections direction, SVGReader context) {
            // Each direction case below replaces this value: vertical lengths use DpiY, and
            // horizontal and other lengths use DpiX.
            float dpi = 96;
            switch (direction) {
                case LengthDirections.Horizontal:
                    dpi = context.DpiX;
                    break;
                case LengthDirections.Vertical:
                    dpi = context.DpiY;
                    break;
                case LengthDirections.Other:
                    dpi = context.DpiX;
                    break;
            }
            switch (type) {
                case LengthTypes.Ems:
                    val = val * context.GetFontSize(element);
                    break;
                case LengthTypes.Exs:
                    // The x-height is multiplied by the font size, so 2ex with an x-height of 0.5
                    // and a 16 font size gives 2 * 0.5 * 16 = 16.
                    val = val * context.GetXHeight(element)
                        * context.GetFontSize(element);
                    break;
                case LengthTypes.In:
                    val = val * dpi;
                    break;
                case LengthTypes.Percentage: {
                    Rectangle2D bbox = context.CurrentViewPort;
                    switch (direction) {
                        case LengthDirections.Horizontal:
                            val = val * bbox.Width / 100.0f;
                            break;
                        case LengthDirections.Vertical:
                            val = val * bbox.Height / 100.0f;
                            break;
                        case LengthDirections.Other:
                            // For a 300 by 400 viewport the diagonal is 500; divided by SQRT2 that
                            // is about 353.55, so 50% gives about 176.78.
                            val = val * ((float)Math.Sqrt(
                                bbox.Width * bbox.Width + bbox.Height * bbox.Height) / SQRT2) / 100.0f;
                            break;
                    }
                    }
                    break;
                case LengthTypes.Cm:
                    // At 96 dpi, 2.54cm gives 2.54 * 96 / 2.54 = 96.
                    val = val * dpi / 2.54f;
                    break;
                case LengthTypes.Mm:
                    val = val * dpi / 25.4f;
                    break;
                case LengthTypes.Pt:
                    // At 96 dpi, 12pt gives 12 * 96 / 72 = 16. The same resolution gives 16 for
                    // 1pc as well, since 96 / 6 = 16.
                    val = val * dpi / 72.0f;
                    break;
                case LengthTypes.Pc:
                    val = val * dpi / 6.0f;
                    break;
                case LengthTypes.Number:
                    break;
            }
            return val;
        }

        /// <summary>Convert a CSS string value into the equivalent
        /// numeric value using the unit specified by the value.</summary>
        public static float GetLength(XmlElement element, string value,
            LengthDirections dir, SVGReader context) {
            float width = 0;            //parsed width value
            // A plain number such as "10" parses here and is returned unscaled. When parsing
            // fails, width is left at 0, so text with no known unit name yields 0.
            if (!float.TryParse(value, NumberStyles.Float, _format, out width)) {
                for (short i = 0; i < CSSUNITNAMES.Length; i++) {
                    int unitIndex = value.IndexOf(CSSUNITNAMES[i]);
                    if (unitIndex != -1) {
                        string widthString = value.Substring(0, unitIndex);
                        // Throws if the text before the unit name is not a number in invariant
                        // format.
                        width = float.Parse(widthString, _format);
                        // Relies on the LengthTypes values following the order of CSSUNITNAMES,
                        // shifted by one, so "%" at index 0 maps to the value 1.
                        LengthTypes type = (LengthTypes)(short)(i + 1);
                        width = GetLength(element, width, type, dir, context);
                    }
                }
            }
            return width;
        }

        #endregion
    }

}
