using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.Configuration;

namespace SD.GalbeRa.ApplicationCore.Interfaces
{
	/// <summary>
	/// High level interface for target framework holders
	/// </summary>
	public interface ITargetFrameworkHolder : IOutputSettingValuesTarget
	{
        /// <summary>
        /// Gets the name of the target framework.
        /// </summary>
        /// <value>The name of the target framework.</value>
	    string TargetFrameworkName { get; }

        /// <summary>
        /// Gets the model type this framework is for
        /// </summary>
        FrameworkUsingModelType ModelType { get; }
        
        /// <summary>
        /// Gets the description of this holder.
        /// </summary>
        string HolderDescription { get; }

        /// <summary>
        /// Gets the default values for the target element type specified, with only those properties set which aren't already the same values as
        /// the ORM defaults passed in. The defaults are defaults on framework, not on target object type, as the real code generating step targets framework settings
        /// for each defined target object. 
        /// </summary>
        /// <param name="targetElementType">The target element type.</param>
        /// <returns>An OutputSettingValuesContainer with the values to use.</returns>
		OutputSettingValuesContainer GetDefaultsForTargetElementType(FrameworkSettingTargetElementType targetElementType);

        /// <summary>
        /// Sets the new target framework for the holder object. 
        /// </summary>
        /// <param name="newFramework">The new framework.</param>
		void SetTargetFramework(Framework newFramework);

        /// <summary>
        /// Sets the new output setting values container
        /// </summary>
        /// <param name="newContainer">The new container.</param>
		void SetNewOutputSettingValuesContainer(OutputSettingValuesContainer newContainer);

        /// <summary>
        /// Gets a bool output setting for calling code
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        bool GetRealBoolSettingValue(string settingName);
        
        /// <summary>
        /// Gets a string output setting for calling code, with macros resolved
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        string GetRealStringSettingValue(string settingName);

        /// <summary>
        /// Gets a int output setting for calling code
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        int GetRealIntSettingValue(string settingName);

        /// <summary>
        /// Returns a real setting value by checking the 'to be applied' setting with the name first. If that
        /// setting isn't set, it checks the default settings on the current framework and returns that value. If that value isn't
        /// present, it returns the ORM default setting value. If that isn't found, it returns NULL.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        object GetRealSettingValue(string settingName);

        /// <summary>
        /// Gets a value indicating whether this instance should use legacy defaults. Subtypes return it's value of it's underlying settings instance, 
        /// framework policies return it's policy value.<br/>
        /// If set to true, defaults are taken from the legacy settings, otherwise from the framework default settings files. 
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use legacy defaults]; otherwise, <c>false</c>.
        /// </value>
        bool UseLegacyDefaults { get; }

        /// <summary>
        /// Gets the output setting values filtered for target element type. 
        /// This method calls into the defaults retrieving function specified to get the OORM level defaults for the given target element type. 
        /// It will retrieve settings for the ignoredValues and elementSpecificValues from the local OutputSettingValues. If ignoredValues
        /// or elementSpecificValues is set to null, no settings are retrieved from these lists. All local output setting values are retrieved 
        /// if the target element type is FrameworkSettingTargetElementType.All.
        /// Values which are null for a given target element type setting (e.g. the setting is local to class level and not to schema level and
        /// targetElementType is Schema) are skipped. 
        /// </summary>
        /// <param name="defaultsRetrieverFunc">The defaults retriever function.</param>
        /// <param name="targetElementType">Type of the target element.</param>
        /// <param name="ignoredValues">The ignored values.</param>
        /// <param name="elementSpecificValues">The element specific values .</param>
        IEnumerable<string> GetOutputSettingValuesFilteredForTargetElementType(Func<OutputSettingValuesContainer,List<string>> defaultsRetrieverFunc, FrameworkSettingTargetElementType targetElementType,
            IEnumerable<string> ignoredValues, IEnumerable<string> elementSpecificValues);
    }
}
