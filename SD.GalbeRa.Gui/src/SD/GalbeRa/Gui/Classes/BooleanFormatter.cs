using System;

namespace SD.GalbeRa.Gui.Classes
{
    /// <summary>
    /// Simple formatter class which provides the option to use your own strings for formatting the bool and an integer
    /// </summary>
    public class BooleanFormatter : IFormatProvider, ICustomFormatter
    {
        private readonly string _trueString;
        private readonly string _falseString;
        
        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="trueString">String to use when bool is true</param>
        /// <param name="falseString">String to use when bool is false</param>
        public BooleanFormatter(string trueString, string falseString)
        {
            _trueString = trueString;
            _falseString = falseString;
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>this.</returns>
        public object GetFormat(Type type)
        {
            // Returns itself for every requested type, so String.Format with this provider routes
            // every argument through Format below.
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
            // The format string is ignored. Convert.ToBoolean maps null to false and any nonzero
            // number to true, so 0 gives _falseString and 5 gives _trueString. A string other than
            // "True" or "False" throws FormatException.
            var b = Convert.ToBoolean(arg);
            return b ? _trueString : _falseString;
        }
    }
}
