using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Path helpers for the path segments.
	/// </summary>
	internal static class PathUtilities
	{
		/// <summary>
		/// Adds the elliptical arc of the SVG "A" command from (x0, y0) to (x, y): radii rx and
		/// ry, the x axis of the ellipse turned by <paramref name="xRotation"/> degrees,
		/// <paramref name="largeArc"/> and <paramref name="sweep"/> choosing one of the four
		/// possible arcs. The arc is added as Bezier curves.
		/// </summary>
		internal static void AddArc(GraphicsPath path, float x0, float y0, float rx, float ry, double xRotation, bool largeArc, bool sweep, float x, float y)
		{
			// Equal end points draw nothing, as SVG asks.
			if (x0 == x && y0 == y)
				return;
			rx = Math.Abs(rx);
			ry = Math.Abs(ry);
			// A zero radius turns the arc into a straight line.
			if (rx == 0f || ry == 0f)
			{
				path.AddLine(x0, y0, x, y);
				return;
			}
			double phi = xRotation * Math.PI / 180.0;
			double cos = Math.Cos(phi);
			double sin = Math.Sin(phi);
			double dx2 = (x0 - x) / 2.0;
			double dy2 = (y0 - y) / 2.0;
			double x1p = cos * dx2 + sin * dy2;
			double y1p = -sin * dx2 + cos * dy2;
			double rxs = (double)rx * rx;
			double rys = (double)ry * ry;
			double lambda = x1p * x1p / rxs + y1p * y1p / rys;
			// Lambda above 1 means the ellipse cannot reach the end point, so both radii are
			// scaled by its square root; lambda 4 doubles them.
			if (lambda > 1.0)
			{
				double k = Math.Sqrt(lambda);
				rx = (float)(rx * k);
				ry = (float)(ry * k);
				rxs = (double)rx * rx;
				rys = (double)ry * ry;
			}
			double num = rxs * rys - rxs * y1p * y1p - rys * x1p * x1p;
			double den = rxs * y1p * y1p + rys * x1p * x1p;
			// Max keeps a slightly negative ratio, left by rounding once the radii are scaled up,
			// from reaching Sqrt.
			double coef = den == 0.0 ? 0.0 : Math.Sqrt(Math.Max(0.0, num / den));
			if (largeArc == sweep)
				coef = -coef;
			double cxp = coef * rx * y1p / ry;
			double cyp = -coef * ry * x1p / rx;
			double cx = cos * cxp - sin * cyp + (x0 + x) / 2.0;
			double cy = sin * cxp + cos * cyp + (y0 + y) / 2.0;
			double theta1 = Angle(1.0, 0.0, (x1p - cxp) / rx, (y1p - cyp) / ry);
			double dtheta = Angle((x1p - cxp) / rx, (y1p - cyp) / ry, (-x1p - cxp) / rx, (-y1p - cyp) / ry);
			// Turns the sweep the way the flag asks.
			if (!sweep && dtheta > 0)
				dtheta -= 2 * Math.PI;
			else if (sweep && dtheta < 0)
				dtheta += 2 * Math.PI;
			// Each curve covers at most a quarter turn. The 1e-9 keeps exactly π/2 at one curve,
			// while π gives two.
			int n = (int)Math.Ceiling(Math.Abs(dtheta) / (Math.PI / 2) - 1e-9);
			if (n < 1)
				n = 1;
			double delta = dtheta / n;
			double t = 4.0 / 3.0 * Math.Tan(delta / 4);
			double a = theta1;
			PointF start = new PointF(x0, y0);
			for (int i = 0; i < n; i++)
			{
				double a2 = a + delta;
				double ca = Math.Cos(a), sa = Math.Sin(a), ca2 = Math.Cos(a2), sa2 = Math.Sin(a2);
				PointF c1 = Point(cx, cy, rx, ry, cos, sin, ca - t * sa, sa + t * ca);
				PointF c2 = Point(cx, cy, rx, ry, cos, sin, ca2 + t * sa2, sa2 - t * ca2);
				// The last curve ends on the exact end point, so rounding leaves no gap.
				PointF end = i == n - 1 ? new PointF(x, y) : Point(cx, cy, rx, ry, cos, sin, ca2, sa2);
				path.AddBezier(start, c1, c2, end);
				start = end;
				a = a2;
			}
		}

		private static PointF Point(double cx, double cy, double rx, double ry, double cos, double sin, double ux, double uy)
		{
			double px = rx * ux;
			double py = ry * uy;
			return new PointF((float)(cx + cos * px - sin * py), (float)(cy + sin * px + cos * py));
		}

		private static double Angle(double ux, double uy, double vx, double vy)
		{
			double a = Math.Atan2(uy, ux);
			double b = Math.Atan2(vy, vx);
			double d = b - a;
			// Returns the signed angle from u to v, within −π to π.
			while (d > Math.PI)
				d -= 2 * Math.PI;
			while (d < -Math.PI)
				d += 2 * Math.PI;
			return d;
		}
	}
}
