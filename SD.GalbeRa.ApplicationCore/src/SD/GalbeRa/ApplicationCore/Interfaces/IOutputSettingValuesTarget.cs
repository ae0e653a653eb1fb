using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.Configuration;

namespace SD.GalbeRa.ApplicationCore.Interfaces
{
    /// <summary>
    /// Interface for objects which hold an OutputSettingValuesContainer and are target objects for one or more output settings.
    /// </summary>
    public interface IOutputSettingValuesTarget
    {
        /// <summary>
        /// Gets the real attributes to add to the given target framework holder container. Returns empty collection if there are no attributes. Applied at schema element level.
        /// Use this method after calling ResolveInternalValues
        /// </summary>
        /// <param name="frameworkHolder">The framework holder.</param>
        IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder);

        /// <summary>
        /// Gets the additional interfaces to implement for targetFramework. This applies to schema elements only. Targets schema element
        /// type only, and represents a class or class member which supports interface implementation. Resolved macros from all macro holders on any applicable target element.
        /// Use this method after calling ResolveInternalValues. Returns an empty list if no interfaces are specified. 
        /// </summary>
        /// <param name="frameworkHolder">The framework holder.</param>
        IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder);

        /// <summary>
        /// Returns the additional namespaces for the given target framework holder.
        /// Use this method after calling ResolveInternalValues. Returns an empty list if no namespaces are specified. 
        /// </summary>
        /// <param name="frameworkHolder">The framework holder.</param>
        IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder);

        /// <summary>
        /// Gets the real string setting value for the setting with the name passed in: if the value is a macro, it's replaced with the real value. 
        /// If that value isn't found, the default is retrieved. A more general macro replacement is given: %setting-name% will be replaced with the value of the setting specified, e.g. %Language%
        /// The macro replacing is done 5 times to allow users to refer to settings which themselves reference macros. 
        /// </summary>
        /// <returns>The resulting value, or null if no such value is present and no default is registered</returns>
        string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder);
        
        /// <summary>
        /// Gets the type of the target element.
        /// </summary>
        /// <value>The type of the target element.</value>
        FrameworkSettingTargetElementType TargetElementType { get; }

        /// <summary>
        /// Gets the output setting values. 
        /// </summary>
        OutputSettingValuesContainer OutputSettingValues { get;         }

        /// <summary>
        /// Gets the name of the target (e.g. class name, class member name, function name etc.). Used in error messages.
        /// </summary>
        string TargetName { get; }
    }
}
