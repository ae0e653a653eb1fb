using System;
using System.Collections;

namespace ILOG.Diagrammer.GraphLayout.Internal
{
	/// <summary>
	/// Conversions between the public types (collections, Point2D, Rectangle2D) and the ones
	/// the layout algorithms work with (enumerators, InternalPoint, InternalRect).
	/// </summary>
	internal static class TranslateUtil
	{
		internal static IJavaStyleEnumerator Collection2JavaStyleEnum(ICollection collection)
		{
			return new JavaStyleEnumerator(collection);
		}

		internal static IJavaStyleEnumerator Collection2JavaStyleEnum(IEnumerable enumerable)
		{
			ICollection collection = enumerable as ICollection;
			if (collection != null)
				return new JavaStyleEnumerator(collection);
			return new JavaStyleEnumerator(enumerable.GetEnumerator());
		}

		/// <summary>
		/// Gives the elements still to come in the enumeration as a collection (the collection
		/// it was made from, when it has not been read yet).
		/// </summary>
		internal static ICollection JavaStyleEnum2Collection(IJavaStyleEnumerator enumerator)
		{
			JavaStyleEnumerator e = enumerator as JavaStyleEnumerator;
			if (e != null && e.IsCreatedFromCollection() && e.GetCollection() != null)
			{
				ICollection c = e.GetCollection();
				if (c.Count == 0 || e.HasMoreElements())
					return c;
			}
			ArrayList list = new ArrayList();
			while (enumerator.HasMoreElements())
				list.Add(enumerator.NextElement());
			return list;
		}

		/// <summary>
		/// A null point stands for <see cref="Point2D.Invalid"/>.
		/// </summary>
		internal static Point2D InternalPoint2Point2D(InternalPoint point)
		{
			return point != null ? new Point2D(point.X, point.Y) : Point2D.Invalid;
		}

		internal static InternalPoint Point2D2InternalPoint(Point2D point)
		{
			return point.IsInvalid ? null : new InternalPoint(point.X, point.Y);
		}

		/// <summary>
		/// A null rectangle stands for <see cref="Rectangle2D.Invalid"/>.
		/// </summary>
		internal static Rectangle2D InternalRect2Rectangle2D(InternalRect rect)
		{
			return rect != null ? new Rectangle2D(rect.X, rect.Y, rect.Width, rect.Height) : Rectangle2D.Invalid;
		}

		internal static InternalRect Rectangle2D2InternalRect(Rectangle2D rect)
		{
			return rect.IsInvalid ? null : new InternalRect(rect.X, rect.Y, rect.Width, rect.Height);
		}
	}

	/// <summary>
	/// Helpers over <see cref="IGraphModel"/>.
	/// </summary>
	internal static class GraphModelUtil
	{
		internal static InternalRect BoundingBox(IGraphModel model, object nodeOrLink)
		{
			Rectangle2D r = model.BoundingBox(nodeOrLink);
			return new InternalRect(r.X, r.Y, r.Width, r.Height);
		}

		/// <summary>
		/// The links that start or end at <paramref name="node"/> (a self link once).
		/// </summary>
		internal static ICollection GetLinks(IGraphModel model, object node)
		{
			ArrayList list = new ArrayList(model.GetLinksFrom(node));
			foreach (object link in model.GetLinksTo(node))
			{
				if (model.GetFrom(link) != node)
					list.Add(link);
			}
			return list;
		}

		/// <summary>
		/// The other end of <paramref name="link"/>.
		/// </summary>
		internal static object GetOpposite(IGraphModel model, object link, object node)
		{
			object from = model.GetFrom(link);
			return from == node ? model.GetTo(link) : from;
		}

		internal static ICollection GetNodesAndLinks(IGraphModel model)
		{
			ArrayList list = new ArrayList(model.Nodes);
			list.AddRange(model.Links);
			return list;
		}

		/// <summary>
		/// Makes every link of the graph straight, keeping its end points.
		/// </summary>
		internal static void DeleteIntermediatePointsOnLinks(IGraphModel model, GraphLayout layout)
		{
			bool preserveFixed = layout.PreserveFixedLinks;
			foreach (object link in new ArrayList(model.Links))
			{
				if (preserveFixed && layout.GetFixed(link))
					continue;
				Point2D[] points = model.GetLinkPoints(link);
				if (points == null || points.Length <= 2)
					continue;
				model.ReshapeLink(link, ReshapeLinkStyle.Straight, points[0], ReshapeLinkMode.Ignore, null, 0, 0, points[points.Length - 1], ReshapeLinkMode.Ignore);
			}
		}
	}

	internal static class LayoutUtil
	{
		/// <summary>
		/// An enumeration of nothing.
		/// </summary>
		internal static IJavaStyleEnumerator GetVoidEnumeration()
		{
			return new JavaStyleEnumerator(new object[0]);
		}
	}
}
