using System;

namespace SD.GalbeRa.Gui.Classes
{
    /// <summary>
    /// Provides a custom formatter for formatting field indexes more deterministically. Either the indexed value, or Empty.
    /// </summary>
    internal class FieldIndexFormatter : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldIndexFormatter"/> class.
        /// </summary>
        public FieldIndexFormatter()
        {
        }


        /// <summary>
        /// Returns an object that provides formatting services for the specified type.
        /// </summary>
        /// <param name="type">An object that specifies the type of format object to
        /// return.</param>
        /// <returns>An instance of the object specified by <i>formatType</i>, if the <see cref="IFormatProvider"/> implementation can supply that type of object; otherwise, <b>null</b>.</returns>
        public object GetFormat(Type type)
        {
            // Returns itself for every requested type, so all arguments formatted with this
            // provider go through Format below.
            return this;
        }


        /// <summary>
        /// Converts the value of a specified object to an equivalent string representation using a specified format and culture-specific formatting information.
        /// </summary>
        /// <param name="formatString">A format string containing formatting specifications.</param>
        /// <param name="arg">An object to format.</param>
        /// <param name="formatProvider">An object that supplies format information about the current instance.</param>
        /// <returns>The string representation of the value of <i>arg</i>, formatted as specified by <i>format</i> and <i>provider</i>.</returns>
        public string Format(string formatString, object arg, IFormatProvider formatProvider)
        {
            // A negative value means there is no index and is shown as empty: 3 gives "3", while
            // -1 gives "". Convert.ToInt32 maps null to 0, which shows as "0", and throws
            // OverflowException for values outside the int range. The format string is ignored.
            var indexValue = Convert.ToInt32(arg);
            return indexValue >= 0 ? indexValue.ToString() : string.Empty;
        }
    }
}
