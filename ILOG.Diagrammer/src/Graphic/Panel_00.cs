/*
 * Holds the panel's fields and its shared frozen defaults. The static constructor builds the
 * default border, the default background and the dashed design-time border before any instance
 * exists, and each new panel then takes on the defaults. The static keys index event handlers and
 * the values the panel stores on each child.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
namespace ILOG.Diagrammer.Graphic
{
	public abstract partial class Panel
	{
		private Margins _borderMargins;
		private CornerRadius _cornerRadius;
		/// <summary>
		/// Outline cache built on demand by Path; property changes that move the bounds dispose it
		/// and set it to null.
		/// </summary>
		private GraphicsPath _path;
	    private Stroke _border;
		private Margins _itemsMargins = Margins.Empty;
	    private static readonly Stroke _DefaultBorder;
	    private static readonly Fill _DefaultBackground;
	    private static readonly Stroke _DesignBorder;

		private static readonly object EventItemsMarginsChanged = new object();
		private static readonly object EventCornerRadiusChanged = new object();
		private static readonly object EventBorderChanged = new object();
		private static readonly object EventBorderMarginsChanged = new object();

		/// <summary>
		/// Keys into each child's Properties; a missing entry makes the getter return Margins.Empty
		/// or Stretch.
		/// </summary>
		private static readonly object _panelMarginsProperty = new object();
		private static readonly object _panelHAlignProperty = new object();
		private static readonly object _flowPanelVAlignProperty = new object();

		static Panel()
		{
		    _DefaultBorder = new Stroke(SystemColors.WindowFrame);
		    _DefaultBorder.Freeze();
		    _DefaultBackground = new SolidFill(SystemColors.Window);
		    _DefaultBackground.Freeze();
		    _DesignBorder = new Stroke(SystemColors.WindowFrame, 0);
		    _DesignBorder.DashStyle = DashStyle.Dash;
		    _DesignBorder.Freeze();
		}
		
		
		protected Panel()
		{
	        Background = _DefaultBackground;
	        Border = _DefaultBorder;
		}
	}
}
