using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ILOG.Diagrammer.Properties;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// The resize handles of a <see cref="Panel"/>.
	/// </summary>
	public class PanelSelectionGraphic : ReshapeSelectionGraphic
	{
		public PanelSelectionGraphic(GraphicObject obj)
			: base(obj)
		{
		}

		protected override bool IsTypeSupported(Type type)
		{
			return typeof(Panel).IsAssignableFrom(type);
		}

		protected override Size2D GetMinimumSize()
		{
			return ((Panel)EditedObject).MinimumSize;
		}

		protected override Size2D GetMaximumSize()
		{
			return ((Panel)EditedObject).MaximumSize;
		}
	}

	/// <summary>
	/// The resize handles of a <see cref="Path"/>.
	/// </summary>
	public class PathSelectionGraphic : ReshapeSelectionGraphic
	{
		public PathSelectionGraphic(GraphicObject obj)
			: base(obj)
		{
		}

		protected override bool IsTypeSupported(Type type)
		{
			return typeof(Path).IsAssignableFrom(type);
		}
	}

	/// <summary>
	/// The selection graphic of a <see cref="Link"/>: a handle on each point of the link, after
	/// the handles of <see cref="DefaultSelectionGraphic"/>. The intermediate points can be
	/// dragged when the points of the link can be edited; an end that is not connected can be
	/// dragged too.
	/// </summary>
	public class LinkSelectionGraphic : DefaultSelectionGraphic
	{
		/// <summary>
		/// Handles below this index come from the base class; handle 3 + i stands for point i of
		/// the link, so the base list of handle points must hold exactly three entries.
		/// </summary>
		public const int FirstPointHandleIndex = 3;

		public LinkSelectionGraphic(GraphicObject obj)
			: base(obj)
		{
		}

		protected override bool IsTypeSupported(Type type)
		{
			return typeof(Link).IsAssignableFrom(type);
		}

		/// <summary>
		/// The edited link.
		/// </summary>
		internal Link Link
		{
			get { return (Link)EditedObject; }
		}

		protected override bool ShowBorder
		{
			get { return false; }
		}

		protected override bool CanRotateSelectedObject
		{
			get { return false; }
		}

		public override List<Point2D> GetHandlePoints()
		{
			List<Point2D> points = base.GetHandlePoints();
			Transform t = GetSelectedObjectToViewTransform();
			// Points are added in the order of GetPoints and in view coordinates, so a handle
			// index minus FirstPointHandleIndex maps back to its point.
			foreach (Point2D p in Link.GetPoints())
				points.Add(t.TransformPoint(p));
			return points;
		}

		public override SelectionHandleType GetHandleType(int index)
		{
			if (index >= FirstPointHandleIndex)
				return SelectionHandleType.Square;
			return base.GetHandleType(index);
		}

		private bool CanEditPoints
		{
			get
			{
				SelectionStyle style = SelectionStyle ?? SelectionStyle.DefaultSelectionStyle;
				return style.CanEditShape;
			}
		}

		protected override bool IsHandleVisible(int index)
		{
			if (index < FirstPointHandleIndex)
				return base.IsHandleVisible(index);
			// Handles past the last point of the link are hidden.
			return index - FirstPointHandleIndex < Link.GetPoints().Count;
		}

		/// <summary>
		/// Whether the point of a handle can be dragged.
		/// </summary>
		private bool CanMovePoint(int index)
		{
			int count = Link.GetPoints().Count;
			int i = index - FirstPointHandleIndex;
			// The first and last points are the ends, which can be dragged only while that end is
			// not connected. Inner points also need PointsEditable, and every point needs
			// CanEditShape on the style.
			if (i == 0)
				return CanEditPoints && Link.Start == null;
			if (i == count - 1)
				return CanEditPoints && Link.End == null;
			return CanEditPoints && Link.PointsEditable;
		}

		protected override Cursor GetHandleCursor(int index)
		{
			if (index >= FirstPointHandleIndex)
				return CanMovePoint(index) ? Cursors.Hand : Cursors.Default;
			return base.GetHandleCursor(index);
		}

		protected override string GetHandleDescription(int index, HandleDescriptionType type)
		{
			if (index >= FirstPointHandleIndex)
			{
				switch (type)
				{
					case HandleDescriptionType.ToolTip:
						return Resources.PolyPointsSelectionGraphic_MoveHandleToolTip;
					case HandleDescriptionType.Transaction:
						return Resources.PolyPointsSelectionGraphic_MoveHandleDescription;
					default:
						return Resources.PolyPointsSelectionGraphic_MoveHandleStatusBarText;
				}
			}
			return base.GetHandleDescription(index, type);
		}

		protected override void OnInteractionStarted()
		{
			base.OnInteractionStarted();
			// Changing is raised only for point drags, and is paired with Changed in
			// OnInteractionValidated.
			if (InteractiveHandle >= FirstPointHandleIndex)
				RaiseComponentChanging(null);
		}

		protected override void OnInteractionValidated()
		{
			if (InteractiveHandle >= FirstPointHandleIndex)
				RaiseComponentChanged(null);
			base.OnInteractionValidated();
		}

		protected override void MoveHandle(int index, Point2D startPoint, Point2D lastPoint, Point2D point)
		{
			if (index < FirstPointHandleIndex)
			{
				base.MoveHandle(index, startPoint, lastPoint, point);
				return;
			}
			if (!CanMovePoint(index))
				return;
			Link link = Link;
			int count = link.GetPoints().Count;
			int i = index - FirstPointHandleIndex;
			// The mouse point is in view coordinates, while the link stores its points in its own
			// coordinates.
			point = TransformViewToSelectedObjectPoint(point);
			// The ends go through StartPoint and EndPoint; inner points go straight into Points.
			if (i == 0)
				link.StartPoint = point;
			else if (i == count - 1)
				link.EndPoint = point;
			else
				link.Points[i] = point;
		}

		protected override void ValidateGhostGraphic(GraphicObject ghost)
		{
			base.ValidateGhostGraphic(ghost);
			Link link = (Link)SelectedObject;
			Link edited = (Link)ghost;
			// Only the unconnected ends and the inner points are copied from the ghost.
			if (link.Start == null)
				link.StartPoint = edited.StartPoint;
			if (link.End == null)
				link.EndPoint = edited.EndPoint;
			if (link.PointsEditable)
			{
				IList<Point2D> points = edited.GetPoints();
				// Starts at 1 and stops before the last index so the ends are not touched. It is
				// bounded by both lists, so differing point counts cannot index out of range.
				for (int i = 1; i + 1 < points.Count && i + 1 < link.Points.Count; i++)
					link.Points[i] = points[i];
			}
		}
	}
}
