using System;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Diagrammer.Util
{
	/// <summary>
	/// Drawing helpers for the views.
	/// </summary>
	internal static class DrawUtil
	{
		/// <summary>
		/// The smallest pixel rectangle that holds <paramref name="rect"/>, kept within the range
		/// GDI accepts.
		/// </summary>
		internal static Rectangle CropRectangle(Rectangle2D rect)
		{
			if (rect.IsInvalid)
				return Rectangle.Empty;
			const double limit = 1 << 22;
			double left = Math.Max(-limit, Math.Floor(rect.Left));
			double top = Math.Max(-limit, Math.Floor(rect.Top));
			double right = Math.Min(limit, Math.Ceiling(rect.Right));
			double bottom = Math.Min(limit, Math.Ceiling(rect.Bottom));
			if (right < left || bottom < top)
				return Rectangle.Empty;
			return Rectangle.FromLTRB((int)left, (int)top, (int)right, (int)bottom);
		}

		internal static Rectangle CropRectangle(RectangleF rect)
		{
			return CropRectangle((Rectangle2D)rect);
		}

		/// <summary>
		/// True when the system smooths fonts with ClearType.
		/// </summary>
		internal static bool HasClearType
		{
			get
			{
				try
				{
					return SystemInformation.FontSmoothingType == 2;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}
	}
}
