using System;
using System.Collections;
using ILOG.Diagrammer.Windows.Forms;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// A link between two graphic objects, connected through anchors.
	/// </summary>
	public interface ILink
	{
		Anchor StartAnchor { get; set; }
		Anchor EndAnchor { get; set; }
		Point2D StartPoint { get; set; }
		Point2D EndPoint { get; set; }
	}

	/// <summary>
	/// What graphic objects and layers need from the view that shows them.
	/// </summary>
	public interface IDiagramView
	{
		GraphicContainer Content { get; }

		/// <summary>
		/// The transform from content coordinates to view coordinates.
		/// </summary>
		Transform Transform { get; set; }

		Size2D ViewSize { get; }

		/// <summary>
		/// True while the transform is being changed step by step (for example during a pan), so
		/// that one TransformChanged is raised at the end.
		/// </summary>
		bool AdjustingTransform { get; set; }

		/// <summary>
		/// Repaints an area given in view coordinates.
		/// </summary>
		void Invalidate(Rectangle2D rect);

		event EventHandler ContentBoundsChanged;
		event ContentChangeEventHandler ContentChanged;
		event TransformChangeEventHandler TransformChanged;
		event EventHandler ViewSizeChanged;
	}

	/// <summary>
	/// The management of the children of a container.
	/// </summary>
	public interface IManageChildren
	{
		bool SupportsChildManagement { get; }
		void AddChildren(GraphicObject[] children);
		void InsertChildren(int index, GraphicObject[] children);
		void RemoveChildren(GraphicObject[] children);
		ICollection LogicalChildren { get; }
		ICollection Children { get; }
		int GetChildZOrder(GraphicObject child);
		void SetChildZOrder(GraphicObject child, int zorder);
		Transform LogicalChildTransform { get; }
	}
}

namespace ILOG.Diagrammer.Graphic
{
	using System.Drawing.Drawing2D;

	/// <summary>
	/// An object that gives the outline of its shape (anchors and links clip against it).
	/// </summary>
	public interface IQueryOutlinePath
	{
		GraphicsPath GetOutlinePath(Transform t);
	}

	/// <summary>
	/// An object that gives the path it draws.
	/// </summary>
	public interface IQueryGraphicsPath
	{
		GraphicsPath GetGraphicsPath(Transform t);
	}

	/// <summary>
	/// A shape defined by a rectangle.
	/// </summary>
	public interface IRectangularShape
	{
	}

	public interface IArcShape
	{
		Rectangle2D Rectangle { get; set; }
		float StartAngle { get; set; }
		float SweepAngle { get; set; }
	}

	public interface ILineShape
	{
		Point2D StartPoint { get; set; }
		Point2D EndPoint { get; set; }
	}

	public interface IPolyPointsShape
	{
		Util.Collection<Point2D> Points { get; }
		bool IsClosed { get; }
		bool HasFixedNumberOfPoints { get; }
	}

	public interface IPathDataShape
	{
		ILOG.Diagrammer.PathData PathData { get; }
	}

	public interface IFillProvider
	{
		Fill Fill { get; set; }
	}

	public interface IStrokeProvider
	{
		Stroke Stroke { get; set; }
	}

	/// <summary>
	/// An object whose crossings with the other crossables of its container are computed, and
	/// drawn as the crossing style says.
	/// </summary>
	public interface ICrossable
	{
		bool CrossingsEnabled { get; }
		CrossingPoint[] CrossingPoints { get; set; }

		/// <summary>
		/// The points of the polyline the crossings are computed on.
		/// </summary>
		Point2D[] CrossingSegments { get; }
	}
}

namespace ILOG.Diagrammer.Design
{
	/// <summary>
	/// The services of the editor that hosts a view.
	/// </summary>
	public interface IDiagrammerEditorService
	{
		void SetStatusBarText(string text);
	}
}
