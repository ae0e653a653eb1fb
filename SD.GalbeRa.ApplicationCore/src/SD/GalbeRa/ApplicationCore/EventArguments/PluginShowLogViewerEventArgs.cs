using System;
using SD.GalbeRa.Core.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore.EventArguments
{
	/// <summary>
	/// EventArgs class for the ShowLogRequested event in IGuiPluginHostService
	/// </summary>
	public class PluginShowLogViewerEventArgs : EventArgs
	{
		#region Class Property Declarations
		/// <summary>
		/// Property which holds the description to show in the log viewer
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Property which holds the title of the LogViewer form
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Property which holds the caption of the tab page of the view node in which this log will be
		/// </summary>
		public string Caption { get; set; }
		
		/// <summary>
		/// Property which holds the LogViewerContext to show in the LogViewer form on open
		/// </summary>
		public LogViewerContext Context { get; set; }

		/// <summary>
		/// Property which holds the root log node with all data and possible child nodes belonging to the log to show
		/// </summary>
		public LogNode ToView { get; set; }
		#endregion
		
		
		/// <summary>
		/// CTor for PluginShowLogViewerEventArgs which accepts a LogViewerContext instance and a text to display above the log viewer.
		/// </summary>
		/// <param name="toView">The LogNode to visualize in the view</param>
		/// <param name="description">Description to place above the log viewer</param>
		/// <param name="caption">The caption to show on the tab page, if the DisplayOption is LogViewerDisplayOption.ViewInNewTab</param>
		/// <param name="title">Title of the LogViewer form</param>
		/// <param name="context">LogViewerContext instance which will be called to manage pre viewing (when the form is initialized)
		/// and post viewing (when the form is being closed) actions</param>
		public PluginShowLogViewerEventArgs(LogNode toView, string description, string caption, string title,
											LogViewerContext context)
		{
			// Stored as given; no argument is checked, so any of them can be null.
			this.ToView = toView;
			this.Description = description;
			this.Caption = caption;
			this.Title = title;
			// The context handles actions when the viewer form opens and when it closes.
			this.Context = context;
		}
	}
}
