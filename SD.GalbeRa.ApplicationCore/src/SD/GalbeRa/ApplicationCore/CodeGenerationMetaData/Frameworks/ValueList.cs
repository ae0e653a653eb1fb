using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks
{
    /// <summary>
    /// Class which represents values for settings which can be anything. The values can be assigned to a setting with type string only,
    /// were the setting value is the value, not the DisplayText. 
    /// </summary>
    public class ValueList : List<ValueListValue>
    {
        /// <summary>
        /// CTor. 
        /// </summary>
        /// <param name="name">Name of the valuelist</param>
        public ValueList(string name)
            : base()
        {
            this.Name = name;
        }


        /// <summary>
        /// Name of the value list. 
        /// </summary>
        public string Name
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Class to define a single value in a valuelist
    /// </summary>
    public class ValueListValue
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="displayText">The representation of the value in the valuelist</param>
        /// <param name="valueText">The value in the value list</param>
        public ValueListValue(string displayText, string valueText)
        {
            // A setting that uses this list stores ValueText; DisplayText is only what is shown.
            this.DisplayText = displayText;
            this.ValueText = valueText;
        }


        /// <summary>
        /// Representation of the value (a human readable string)
        /// </summary>
        public string DisplayText
        {
            get;
            private set;
        }

        /// <summary>
        /// The value
        /// </summary>
        public string ValueText
        {
            get;
            private set;
        }
    }
}
