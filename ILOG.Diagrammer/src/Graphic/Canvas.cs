using System;
using System.ComponentModel;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// A panel whose children stay where they are put; <see cref="Layout"/> is raised each time
	/// the panel lays out its children (after its area or a child changed).
	/// </summary>
	public class Canvas : Panel
	{
		private static readonly object EventLayout = new object();

		public Canvas()
		{
		}

		/// <summary>
		/// Raised when the panel lays out its children.
		/// </summary>
		[LocalizedCategory("Layout")]
		public event EventHandler Layout
		{
			add { Events.AddHandler(EventLayout, value); }
			remove { Events.RemoveHandler(EventLayout, value); }
		}

		protected override void DoLayout(Rectangle2D rect)
		{
			base.DoLayout(rect);
			FireEvent(EventLayout, EventArgs.Empty);
		}
	}
}
