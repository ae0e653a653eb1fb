using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.Extensibility
{
	/// <summary>
	/// Simple class which contains data binding a designer event to a plug-in. Designer events are events raised by
	/// the designer (Studio) on which a plug-in can act. 
	/// </summary>
	public class DesignerEventPluginBinding
	{
		#region Class Member Declarations
		/// <summary>
		/// Never null: the constructor rejects null and the setter ignores it, so ToString can
		/// dereference it without a check.
		/// </summary>
		private PluginBase _boundPlugin;
		#endregion


		#region Class Property Definitions

		/// <summary>
		/// Gets or sets the designer event to bind
		/// </summary>
		public DesignerEvent BoundEvent { get; set; }


		/// <summary>
		/// Gets or sets the plug-in which gets bind to the event
		/// </summary>
		public PluginBase BoundPlugin
		{
			get { return _boundPlugin; }
			set
			{
				// A null assignment is silently dropped and the previous plug-in is kept, rather
				// than throwing like the constructor does.
				if(value==null)
				{
					return;
				}
				_boundPlugin=value;
			}
		}
		

		/// <summary>
		/// Gets or sets if is enabled, i.e. it will be executed by the plug-in manager.
		/// </summary>
		public bool IsEnabled { get; set; }
		#endregion
		
		#region Class Constructor

		/// <summary>
		/// CTor
		/// </summary>
		public DesignerEventPluginBinding(DesignerEvent boundEvent, PluginBase boundPlugin, bool isEnabled)
		{
			// Throws on null here, unlike the property setter.
			ArgumentVerifier.CantBeNull(boundPlugin, "boundPlugin");
			this.BoundEvent=boundEvent;
			_boundPlugin=boundPlugin;
			this.IsEnabled=isEnabled;
		}


		/// <summary>
		/// Clones this instance
		/// </summary>
		/// <returns>a clone of this instance</returns>
		public DesignerEventPluginBinding Clone()
		{
			// Shallow copy: the clone shares the same event and plug-in instances; only the
			// binding itself is new.
			return new DesignerEventPluginBinding(this.BoundEvent, this.BoundPlugin, this.IsEnabled);
		}


		/// <summary>
		/// Returns the bound plugin's textual representation
		/// </summary>
		public override string ToString()
		{
			return _boundPlugin.ToString();
		}
		#endregion
	}
}
