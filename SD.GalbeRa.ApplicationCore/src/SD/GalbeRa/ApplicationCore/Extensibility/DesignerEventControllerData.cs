using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.Extensibility
{
	/// <summary>
	/// Implements the data the DesignerEventController needs. It holds the list of DesignerEventPluginBindings and a RunPluginAction to run the plugin.
	/// </summary>
	internal class DesignerEventControllerData
	{
		#region Class Constructor
		/// <summary>Default ctor</summary>
		internal DesignerEventControllerData()
		{
			// The list is created once here and the setter is private, so callers add and remove
			// bindings on this same instance rather than replacing it.
			this.DesignerEventPluginBindings = new List<DesignerEventPluginBinding>();
		}
		#endregion


		#region Class Property Definitions
		/// <summary>
		/// Gets the list of DesignerEventPluginBindings
		/// </summary>
		internal List<DesignerEventPluginBinding> DesignerEventPluginBindings
		{
			get; private set;
		}


		/// <summary>
		/// Gets / sets the RunPluginAction.
		/// </summary>
		internal System.Action<PluginBase, SD.GalbeRa.ApplicationCore.EventArguments.RunPluginEventArgs> RunPluginFunc
		{
			// Left null until assigned, so anything invoking it has to assign it first or check
			// for null.
			get; set;
		}
		#endregion
	}
}
