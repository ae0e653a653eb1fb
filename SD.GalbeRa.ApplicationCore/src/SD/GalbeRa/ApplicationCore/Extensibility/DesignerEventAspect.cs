using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility
{
	/// <summary>
	/// Class which represents a 'designer event' to which a plugin can subscribe. When a plugin is told to subscribe to a designer event, the DesignerEventController will
	/// hook into this DesignerEvent, and also into the AfterEvents value if present to make sure at which moment of the event the plugin is executed.
	/// </summary>
	[Serializable]
	public class DesignerEventAspect
	{
		#region Class Property Definitions

		/// <summary>
		/// Constructor. Initializes an instance of this class with the indicated DesignerEvent
		/// </summary>
		/// <param name="e">The event to wrap in this instance</param>
		public DesignerEventAspect(DesignerEvent e)
		{
			// The event is stored as passed; no check is made against a null or default value.
			this.Event = e;
			// By default every plugin that hooks into the event runs, not only the first one.
			this.SinglePlugin = false;
			// None means the aspect takes no part in plugin-to-plugin transformation unless
			// TargetTypes is set afterwards.
			this.TargetTypes = PluginTargetType.None;
		}

		/// <summary>
		/// Gets / sets Event
		/// </summary>
		public DesignerEvent Event { get; set; }

		/// <summary>
		/// Gets / sets SinglePlugin. If true, only a single plugin is allowed to hook into the event. The first plugin to hook onto the event will fire
		/// the event, the other plugins are omitted. 
		/// </summary>
		public bool SinglePlugin { get; set; }

		/// <summary>
		/// Gets / sets TargetTypes. This setting is only used by plugins which act as plugin to plugin transformers. This setting specifies which target types the event publishing
		/// transformer can transform. The plugins which are aspect of this aspect object are considered as source types for the event published by the transformer (of type
		/// TargetTypes) upon which source types are targettypes are others registered as aspects too. 
		/// </summary>
		public PluginTargetType TargetTypes { get; set; }

		#endregion
	}
}
