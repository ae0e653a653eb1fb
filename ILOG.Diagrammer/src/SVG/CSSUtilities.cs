using System;
using System.Globalization;

namespace ILOG.Diagrammer.SVG {

  /// <summary>
  /// Utility methods
  /// </summary>
  internal sealed class CSSUtilities
  {
        static private readonly NumberFormatInfo _format = CultureInfo.InvariantCulture.NumberFormat;

    private CSSUtilities()
    {
    }

    /// <summary>
    /// Converts the passed string to a float (number) that can be used as an
    /// opacity value or a ratio (for conversion from a valid SVG number to
    /// a number valid for .NET classes)
    /// </summary>
    /// <param name="v">The string value to convert</param>
    /// <returns>The converted value. Will not return negative numbers or
    /// numbers greater than 1.0</returns>
    /// <throws>A FormatException on a bad number conversion</throws>
    static public float ConvertRatio(string v) {
      // For example, "50%" becomes 0.5 and "0.5" stays 0.5. The result is clamped to the range 0
      // to 1.
      float div = 1.0f;
      if (v.EndsWith("%")) {
        v = v.Substring(0, v.Length - 1);
        div = 100f;
      }
      // The invariant culture makes "0.5" parse the same way whatever the user's locale is. A null
      // string throws before this line, at EndsWith.
      float f = float.Parse(v, _format) / div;
      if (f < 0) {
        f = 0;
      } else if (f > 1) {
        f = 1;
      }
      return f;
    }
  }
}
