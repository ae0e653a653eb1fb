using System;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface used for plugin windows. By implementing this interface rather than inheriting from a frameworkclass, the plugin
	/// developer has more choice in what windows to inherit from. These windows can be both WinForms and WPF windows.
	/// Plugin windows are windows which are inside the core application but every plugin can call them. The windows are
	/// stored inside the core and when the user switches to a different project all plugin windows are closed which are
	/// not open during the open of another solution and when the pluginwindow is required during the next execution, 
	/// the cached window is reused with the newly loaded data.
	/// </summary>
	public interface IPluginWindow {
		#region Class Property Declarations
		/// <summary>
		/// Gets/sets the Formid.
		/// </summary>
		Guid FormID { get; set; }
		/// <summary>
		/// Gets/sets the pluginid.
		/// </summary>
		Guid PluginID { get; set; }
		/// <summary>
		/// Gets the value of the KeepOpenAfterProjectClose property, which is used by the core
		/// to check if the plugin has to be closed. If true it is closed, if false it's not.
		/// </summary>
		bool KeepOpenAfterProjectClose {get;}
		#endregion
	}
}
