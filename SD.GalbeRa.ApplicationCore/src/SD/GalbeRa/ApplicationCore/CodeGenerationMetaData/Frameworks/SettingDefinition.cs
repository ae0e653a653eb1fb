using System;
using System.ComponentModel;
using System.Xml;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks
{
    /// <summary>
    /// simple data class which describes a single setting for a framework. 
    /// </summary>
    public class SettingDefinition
    {
        #region Class Properties
        /// <summary>
        /// Name of the setting
        /// </summary>
        public string Name
        {
            get;
            set;
        }


        /// <summary>
        /// Description of the setting
        /// </summary>
        public string Description
        {
            get;
            set;
        }


        /// <summary>
        /// Type of the setting. Is any type used in .NET 
        /// </summary>
        public string Type
        {
            get;
            set;
        }


        /// <summary>
        /// Category of the setting
        /// </summary>
        public string Category
        {
            get;
            set;
        }


        /// <summary>
        /// Specifies what the setting can be set to. Is a series of flags.
        /// </summary>
        public FrameworkSettingTargetElementType TargetElement
        {
            get;
            set;
        }


        /// <summary>
        /// Default value of the setting as string. Has to be converted to the settingtype type.
        /// </summary>
        public string Default
        {
            get;
            set;
        }


        /// <summary>
        /// Legacy default value of the setting as string. Has to be converted to the settingtype type.
        /// </summary>
        public string LegacyDefault
        {
            get;
            set;
        }


        /// <summary>
        /// Source of the setting value, e.g. the config file which is configured by the configurator tool. Can be null if the value is 
        /// determined by the DefaultSource
        /// </summary>
        public string Source
        {
            get;
            set;
        }


        /// <summary>
        /// Source of the the Default value.
        /// </summary>
        public string DefaultSource
        {
            get;
            set;
        }


        /// <summary>
        /// Enumtype of the value, if the settingtype is enum. Otherwise will be null.
        /// </summary>
        public Type EnumType
        {
            get;
            set;
        }


        /// <summary>
        /// If true, an empty string is allowed for the Default value.
        /// </summary>
        public bool CanBeEmpty
        {
            get;
            set;
        }


        /// <summary>
        /// If true, the setting is visible to the user in the various respective places where the setting can be changed. If false, the
        /// setting is not visible to the user. In this case the setting has to be emebdding in the configuration strings as it can't be 
        /// changed by the user.
        /// </summary>
        public bool IsVisible
        {
            get;
            set;
        }
        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        public SettingDefinition()
        {
            // create defaults
            this.Name = string.Empty;
            this.Description = string.Empty;
            // Type must be one of "bool", "int", "string" or "enum"; GetSettingType and
            // GetDefaultAsRealValue return null for any other text.
            this.Type = "string";
            this.Category = "Misc";
            this.TargetElement = FrameworkSettingTargetElementType.None;
            this.Default = string.Empty;
            this.Source = string.Empty;
            this.DefaultSource = string.Empty;
            // Set here because CanBeEmpty would otherwise start as false, which is the language
            // default for bool.
            this.CanBeEmpty = true;
            this.IsVisible = true;
        }


        /// <summary>
        /// Returns the System.Type instance which represents the definition in Type
        /// </summary>
        /// <returns></returns>
        public Type GetSettingType()
        {
            Type toReturn = null;
            // The match is case-sensitive, so "Bool" or "Int" yields null.
            switch(this.Type)
            {
                case "bool":
                    toReturn = typeof(bool);
                    break;
                case "int":
                    toReturn = typeof(int);
                    break;
                case "string":
                    toReturn = typeof(string);
                    break;
                case "enum":
                    // For "enum" the result is only as good as EnumType, which stays null unless
                    // it is set.
                    toReturn = this.EnumType;
                    break;
            }
            return toReturn;
        }


        /// <summary>
        /// Returns Default as a real value, not just a string
        /// </summary>
        /// <returns>Default as a real .NET value</returns>
        public object GetDefaultAsRealValue()
        {
            object toReturn = null;
            // A null or empty Default always yields null, whatever the Type, so an empty string
            // setting comes back as null and not as "".
            if(!string.IsNullOrEmpty(this.Default))
            {
                switch(this.Type)
                {
                    case "bool":
                        // Lowered because XmlConvert accepts only "true", "false", "1" and "0";
                        // "True" becomes "true" and parses, while "yes" throws a FormatException.
                        toReturn = XmlConvert.ToBoolean(this.Default.ToLowerInvariant());
                        break;
                    case "int":
                        // Text that isn't a valid Int32, such as "12a" or "3000000000", throws
                        // rather than returning null.
                        toReturn = Convert.ToInt32(this.Default);
                        break;
                    case "string":
                        toReturn = this.Default;
                        break;
                    case "enum":
                        // Enum.Parse is case-sensitive here and throws when EnumType is null or
                        // the name isn't a member.
                        toReturn = Enum.Parse(this.EnumType, this.Default);
                        break;
                }
            }
            return toReturn;
        }
        

        /// <summary>
        /// Clones the current instance of this object and sets the Default member of the clone with the value of LegacyDefault
        /// if useLegacyDefaults is true. These should be used prior code generation time in the library core as that will work with the Default property
        /// as if it were the actual default.
        /// </summary>
        /// <param name="useLegacyDefaults">Flag to signal if the legacy default has to be used as Default.</param>
        /// <returns>Instance with the reworked Default member.</returns>
        internal SettingDefinition CloneWithRealDefaultSet(bool useLegacyDefaults)
        {
            // The clone is shallow: the strings and EnumType are shared, which is fine as they are
            // only replaced, never mutated.
            var toReturn = (SettingDefinition)this.MemberwiseClone();
            // With useLegacyDefaults true a null LegacyDefault becomes the Default, and
            // GetDefaultAsRealValue then gives null.
            toReturn.Default = useLegacyDefaults ? this.LegacyDefault : this.Default;
            return toReturn;
        }
    }
}
