using System;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface for configuration control, i.e., a windows forms control which is loaded by the core and shown inside
	/// a dialog to setup the plugin before execution. Only required if a plugin has configuration properties and the forms
	/// usercontrol is specified in the constructor.
	/// </summary>
	public interface IPluginConfigurationControl {
		/// <summary>
		/// Occurs when the data in the configuration control is valid and the dialog can close through the OK button.
		/// </summary>
		event EventHandler DataIsValid;

		/// <summary>
		/// Occurs when the data in the configuration control is invalid and the dialog can not close through the OK button.
		/// </summary>
		event EventHandler DataIsInvalid;
	}
}
