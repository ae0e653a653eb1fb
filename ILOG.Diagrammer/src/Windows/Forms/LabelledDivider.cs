/*
 * A Label that draws an etched horizontal line beside its text. OnPaint draws the line first and
 * then lets the label paint its text. DrawLine measures the text and places the line on the side
 * or sides not taken by the text, keeping Gap pixels of space. The line's height follows the row
 * of TextAlign, and GetHorizontalAlignment swaps left and right when RightToLeft is Yes.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Windows.Forms
{
	/// <summary>
	/// LabelledDivider is a control in the form of a line with a label embedded in it.
	/// </summary>
	class LabelledDivider : Label
	{
		private int m_gap = 0;
		/// <summary>
		/// The width of the line before and after the text.
		/// </summary>
		[LocalizedCategory("Appearance"),
		DefaultValue(0),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Gap
		{
			get { return m_gap; }
			set
			{
				// Invalidate repaints the control so the new gap takes effect.
				m_gap = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			DrawLine(e.Graphics);
			base.OnPaint(e);
		}

		#region Drawing methods 

		protected void DrawLine(Graphics g)
		{
			SizeF sz = g.MeasureString(this.Text, this.Font);

			// With Width 200, text width 60 and Gap 5: left alignment draws 65–200. Centre
			// alignment draws 0–65 here and 135–200 further down.
			int x1  = 0, x2 = Width;
			switch (GetHorizontalAlignment())
			{
				case HorizontalAlignment.Left: x1 = (int)sz.Width + m_gap; break;
				case HorizontalAlignment.Right: x2 = Width - (int)sz.Width - m_gap; break;
				case HorizontalAlignment.Center: x2 = ((Width - (int)sz.Width) / 2) - m_gap; break;
			}

			// A top row centres the line on the text height, a middle row on the control, and a
			// bottom row half a text height above the bottom edge.
			int y = (int)sz.Height/2;
			if (TextAlign == ContentAlignment.MiddleLeft || TextAlign == ContentAlignment.MiddleCenter ||
				TextAlign == ContentAlignment.MiddleRight)
				y = Height / 2;
			if (TextAlign == ContentAlignment.BottomLeft || TextAlign == ContentAlignment.BottomCenter ||
				TextAlign == ContentAlignment.BottomRight)
				y = Height - (int)(sz.Height / 2) - 2;
				
			Draw3DLine(g, x1, y, x2, y);
			
			// Almost equal in the center, add line at the right
			if (TextAlign == ContentAlignment.TopCenter || TextAlign == ContentAlignment.MiddleCenter ||
				TextAlign == ContentAlignment.BottomCenter) 
			{
				x1 = (Width + (int)sz.Width) / 2 + m_gap;
				x2 = Width;
				Draw3DLine(g, x1, y, x2, y);
			}
		}

		protected HorizontalAlignment GetHorizontalAlignment()
		{
			if (TextAlign == ContentAlignment.TopLeft || TextAlign == ContentAlignment.MiddleLeft ||
				TextAlign == ContentAlignment.BottomLeft)
			{
				if (RightToLeft == RightToLeft.Yes)
					return HorizontalAlignment.Right;
				return HorizontalAlignment.Left;
			}
			else if (TextAlign == ContentAlignment.TopRight || TextAlign == ContentAlignment.MiddleRight ||
				TextAlign == ContentAlignment.BottomRight)
			{
				if (RightToLeft == RightToLeft.Yes)
					return HorizontalAlignment.Left;
				return HorizontalAlignment.Right;
			}
			else
				return HorizontalAlignment.Center;
		}

		protected void Draw3DLine(Graphics g, int x1, int y1, int x2, int y2)
		{
			// A dark line with a light line one pixel below gives the etched look.
			g.DrawLine(SystemPens.ControlDark,            x1,     y1,       x2,    y2);
			g.DrawLine(SystemPens.ControlLightLight, x1, y1+1, x2, y2+1);
		}

		#endregion Drawing methods 

	}
}
