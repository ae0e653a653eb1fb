using System;
using System.Collections.Generic;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// The anchor of a link: a link connected to it meets the point of the polyline nearest to
	/// its reference point.
	/// </summary>
	public class PolylineAnchor : Anchor
	{
		public PolylineAnchor()
		{
		}

		public override void GetPoint(Point2D referencePoint, out Point2D connectionPoint, out Point2D originPoint)
		{
			IList<Point2D> points = ((PolyPoints)Owner).GetPoints();
			Point2D best = points.Count > 0 ? points[0] : Point2D.Empty;
			float bestDistance = float.MaxValue;
			for (int i = 0; i + 1 < points.Count; i++)
			{
				Point2D a = points[i];
				Point2D b = points[i + 1];
				float ex = b.X - a.X;
				float ey = b.Y - a.Y;
				float length = ex * ex + ey * ey;
				float k = length == 0 ? 0 : ((referencePoint.X - a.X) * ex + (referencePoint.Y - a.Y) * ey) / length;
				k = Math.Max(0f, Math.Min(1f, k));
				Point2D p = new Point2D(a.X + ex * k, a.Y + ey * k);
				float distance = GeometryUtil.GetDistance(p, referencePoint);
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = p;
				}
			}
			connectionPoint = originPoint = best;
		}

		public override bool NeedsReferencePoint()
		{
			return true;
		}

		/// <summary>
		/// Valid only for polylines.
		/// </summary>
		public override bool ValidFor(GraphicObject obj)
		{
			return obj is PolyPoints;
		}
	}
}
