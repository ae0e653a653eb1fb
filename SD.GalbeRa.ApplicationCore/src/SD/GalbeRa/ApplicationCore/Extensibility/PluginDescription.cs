using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SD.GalbeRa.ApplicationCore.Extensibility
{
	/// <summary>
	/// Class which describes a plugin, its name, version, type, cursor type to apply when executed etc. Can be overridden to customize the way
	/// the IDE uses the plugin, for example by adding specific actions like undo. If you don't provide an Id, the Id becomes Guid.Empty. 
	/// </summary>
	public class PluginDescription
	{
		#region Class Member Declarations
		private Guid _id;
		private readonly List<DesignerEvent> _autoSubscribedEvents;
		#endregion


		#region Class Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public PluginDescription()
		{
			this.Name = string.Empty;
			this.Description = string.Empty;
			this.Vendor = string.Empty;
			this.Version = string.Empty;
			this.Build = string.Empty;
			this.TypeOfPlugin = PluginType.SingleAndMultiElementPlugin;
			this.TargetType = PluginTargetType.None;
			// Guid.Empty stays the Id unless a subclass sets a real one.
			_id = Guid.Empty;
			// The defaults below give a plugin assumed to change the project: show progress, wait
			// cursor, redraw both explorers, back up the project, log feedback.
			this.ShowProgressViewerDuringExecution=true;
			this.ExecutionCursor=Cursors.WaitCursor;
			this.SuppressProjectExplorerRedraw=false;
			this.SuppressCatalogExplorerRedraw=false;
			this.RequiresProjectBackup=true;
			// Readonly and exposed only through a getter, so subscribers add events to this one
			// list and cannot replace it.
			_autoSubscribedEvents = new List<DesignerEvent>();
			this.LogExecutionFeedback = true;
		}
		#endregion
	

		#region Class Property Definitions
		/// <summary>
		/// Indicates whether execution feedback should be logged to the designer log viewer.
		/// </summary>
		public bool LogExecutionFeedback { get; set; }

		/// <summary>
		/// If true, the project the plugin targets will be backed up upon execution. If false, it's not backed up. Default: true.
		/// </summary>
		public bool RequiresProjectBackup { get; set; }


		/// <summary>
		/// If true, the project explorer won't be redrawn if the plugin was executed without an exception. Otherwise (default) the project explorer will be redrawn
		/// by calling DrawProject when the plugin was executed without the designer throwing an exception. Set it to true if the plugin doesn't modify the
		/// project. By default false. 
		/// </summary>
		public bool SuppressProjectExplorerRedraw { get; set; }


		/// <summary>
		/// If true, the catalog explorer won't be redrawn if the plugin was executed without an exception. Otherwise (default) the catalog explorer will be redrawn
		/// when the plugin was executed without the designer throwing an exception. Set it to true if the plugin doesn't modify the
		/// project. By default false. 
		/// </summary>
		public bool SuppressCatalogExplorerRedraw { get; set; }


		/// <summary>
		/// Gets or sets the execution cursor. Should contain the cursor which should be shown when the plugin is executed. By default Cursors.WaitCursor
		/// </summary>
		public Cursor ExecutionCursor { get; set; }


		/// <summary>
		/// Gets or sets the show progress viewer during execution flag. If true, the progress viewer will be shown during the execute, otherwise it won't be shown. By default true. 
		/// </summary>
		public bool ShowProgressViewerDuringExecution { get; set; }
		
		
		/// <summary>
		/// Gets or sets the plugin Id. This should be a truely unique Guid, which must always be the same for this version of the plugin (!). 
		/// So, if you update the plugin, this Id has to be the same, otherwise it's a different plugin. Tip: use a newly generated Guid as the Id. 
		/// </summary>
		public virtual Guid Id { get { return _id; } set {_id = value; } }
		

		/// <summary>
		/// Gets or sets the name of this plugin.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the description of this plugin.
		/// </summary>
		public string Description { get; set; }
		

		/// <summary>
		/// Gets or sets the name of the vendor of this plugin.
		/// </summary>
		public string Vendor { get; set; }


		/// <summary>
		/// Gets or sets the version of this plugin.
		/// </summary>
		public string Version { get; set; }


		/// <summary>
		/// Gets or sets the build number of this plugin.
		/// </summary>
		public string Build { get; set; }
		

		/// <summary>
		/// Gets or sets the type of plugin.
		/// </summary>
		public PluginType TypeOfPlugin { get; set; }


		/// <summary>
		/// Gets or sets the target type. In case of type EventPluginToPluginTransformer, it's used to specify the target type of the plugin which hooks into the same event as this plugin.
		/// </summary>
		public PluginTargetType TargetType { get; set; }

		
		/// <summary>
		/// Gets the list of auto subscribed events. Only used when the plugin is wrapped by the DesignerEventController. Aspects listed in this list are added to the DesignerEventController to subscribe events
		/// automatically.
		/// </summary>
		public List<DesignerEvent> AutoSubscribedEvents
		{
			get { return _autoSubscribedEvents; }
		}
		#endregion


		#region Class Public Method
		/// <summary>
		/// Override of ToString()
		/// </summary>
		/// <returns>string representation of the description</returns>
		public override string ToString()
		{
			// Fields that are left empty show as blanks; for example Name "X", Version "1", Build
			// "2", Vendor "V" gives "X v1, build 2 by V".
			return string.Format("{0} v{1}, build {2} by {3}", this.Name, this.Version, this.Build, this.Vendor);
		}
		#endregion
	}
}
