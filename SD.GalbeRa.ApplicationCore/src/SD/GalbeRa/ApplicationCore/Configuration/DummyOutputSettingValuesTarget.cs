using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.Interfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.Configuration
{
	/// <summary>
	/// Class to wrap a dummy object which provides output setting values. Normally it's expected that the OutputSettingValues container
	/// provided here is the defaults per target element type container, one per target element type. This is used in the UI configuration,
	/// where all containerholders are assembled into this dummy target, which uses the defaults container instead of the one which is comnig
	/// from the target. 
	/// </summary>
	public class DummyOutputSettingValuesTarget : IOutputSettingValuesTarget
	{
		#region Class Member Declarations
		private readonly string _description;
		private readonly OutputSettingValuesContainer _outputSettingValues;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="description">The description.</param>
		/// <param name="outputSettingValues">The output setting values.</param>
		public DummyOutputSettingValuesTarget(string description, OutputSettingValuesContainer outputSettingValues)
		{
			// Required because TargetElementType and OutputSettingValues both read from this
			// container.
			ArgumentVerifier.CantBeNull(outputSettingValues, "outputSettingValues");
			_outputSettingValues = outputSettingValues;
			// A null description becomes an empty string, so TargetName never returns null.
			_description = description ?? string.Empty;
		}

		#region Class Property Declarations
		/// <summary>
		/// Empty collection!
		/// </summary>
		/// <param name="frameworkHolder"></param>
		/// <returns></returns>
		public IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
		{
			// A new list per call, so callers can modify the result without affecting other calls.
			return new List<string>();
		}


		/// <summary>
		/// Empty collection!
		/// </summary>
		/// <param name="frameworkHolder"></param>
		/// <returns></returns>
		public IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
		{
			return new List<string>();
		}


		/// <summary>
		/// Empty collection!
		/// </summary>
		/// <param name="frameworkHolder"></param>
		/// <returns></returns>
		public IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
		{
			return new List<string>();
		}


		/// <summary>
		/// Returns string.empty always
		/// </summary>
		/// <param name="settingName"></param>
		/// <param name="frameworkHolder"></param>
		/// <returns></returns>
		public string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
		{
			// No setting is resolved, so every setting name, known or not, gives an empty string
			// rather than a value from the wrapped container.
			return string.Empty;
		}


		/// <summary>
		/// Gets the target element type this outputhandling is for. 
		/// </summary>
		/// <value>The type of the target element.</value>
		public FrameworkSettingTargetElementType TargetElementType
		{
			// The element type is taken from the wrapped container, so this target always reports
			// the same type as its settings.
			get { return _outputSettingValues.ForTargetElementType; }
		}


		/// <summary>
		/// Gets the output setting values.
		/// </summary>
		/// <value>The output setting values.</value>
		public OutputSettingValuesContainer OutputSettingValues
		{
			get { return _outputSettingValues; }
		}


		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The target name.</value>
		public string TargetName
		{
			get { return _description; }
		}
		#endregion
	}
}
