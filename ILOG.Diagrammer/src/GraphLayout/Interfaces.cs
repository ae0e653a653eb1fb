using System;
using System.Collections;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// The graph a layout works on: nodes and links given as plain objects, their geometry, the
	/// subgraphs (nested graphs) and a property store for the layouts' own data.
	/// </summary>
	public interface IGraphModel : IDisposable
	{
		ICollection Nodes { get; }
		ICollection Links { get; }

		/// <summary>
		/// The nodes that are themselves graphs; GetGraphModel gives their models.
		/// </summary>
		ICollection Subgraphs { get; }

		/// <summary>
		/// The links of this graph whose ends are not both in it.
		/// </summary>
		ICollection InterGraphLinks { get; }

		/// <summary>
		/// The model of the graph that holds this one, or null.
		/// </summary>
		IGraphModel Parent { get; }

		/// <summary>
		/// The topmost model of the nesting, or null for a model that is not nested.
		/// </summary>
		IGraphModel Root { get; }

		/// <summary>
		/// Returns the model of a subgraph (a node of this graph or of a nested one).
		/// </summary>
		IGraphModel GetGraphModel(object subgraph);

		ICollection GetLinksFrom(object node);
		ICollection GetLinksTo(object node);
		object GetFrom(object link);
		object GetTo(object link);
		bool IsNode(object obj);
		bool IsLink(object obj);

		void SetProperty(object nodeOrLink, string key, object val);
		object GetProperty(object nodeOrLink, string key);
		void SetProperty(string key, object val);
		object GetProperty(string key);

		/// <summary>
		/// Moves a node so that the top-left corner of its bounding box is (x, y).
		/// </summary>
		void MoveNode(object node, float x, float y);
		Rectangle2D BoundingBox(object nodeOrLink);
		Point2D[] GetLinkPoints(object link);
		void ReshapeLink(object link, ReshapeLinkStyle style, Point2D fromPoint, ReshapeLinkMode fromPointMode, Point2D[] points, int startIndex, int length, Point2D toPoint, ReshapeLinkMode toPointMode);
		bool HasMoveableConnectionPoint(object link, bool origin);
		bool HasPinnedConnectionPoint(object link, bool origin);
		float GetLinkWidth(object link);

		event EventHandler<GraphModelContentsChangedEventArgs> ContentsChanged;
	}

	/// <summary>
	/// The shape a reshaped link gets.
	/// </summary>
	public enum ReshapeLinkStyle
	{
		Polyline,
		Straight,
		Orthogonal
	}

	/// <summary>
	/// How the end point given for a reshaped link is used.
	/// </summary>
	public enum ReshapeLinkMode
	{
		/// <summary>The point is ignored; the anchor decides.</summary>
		Ignore,
		/// <summary>The point is taken as the connection point.</summary>
		Fixed,
		/// <summary>The point only gives the direction the link leaves the node.</summary>
		Direction
	}

	/// <summary>
	/// A constraint a layout takes into account.
	/// </summary>
	public interface IGraphLayoutConstraint
	{
		void Add(GraphLayout layout);
		void Remove(GraphLayout layout);
		bool SupportsNodeGroups();
		string[] SubjectDescriptions { get; }
	}

	/// <summary>
	/// Gives the offset of the connection points of the links on each side of a node.
	/// </summary>
	public interface ILinkConnectionBoxProvider
	{
		float GetTangentialOffset(IGraphModel graphModel, object node, NodeSide nodeSide);
	}

	/// <summary>
	/// Gives the box of a node that a layout uses instead of its bounding box.
	/// </summary>
	public interface INodeBoxProvider
	{
		Rectangle2D GetBox(IGraphModel graphModel, object node);
	}

	/// <summary>
	/// Gives the layout to apply to a graph model.
	/// </summary>
	public interface ILayoutProvider
	{
		GraphLayout GetGraphLayout(IGraphModel graphModel);
	}

	/// <summary>
	/// A node that holds a graph of its own.
	/// </summary>
	public interface INestedGraph
	{
		NestedGraphMode NestedGraphMode { get; }
		void CorrectSubgraph(GraphLayout layout);
	}

	/// <summary>
	/// Whether a nested graph is laid out as a graph or treated as a plain node.
	/// </summary>
	public enum NestedGraphMode
	{
		Subgraph,
		Node
	}

	/// <summary>
	/// Places a subgraph back after its own layout changed its bounds.
	/// </summary>
	public interface ISubgraphCorrection
	{
		void Correct(object subgraph, GraphLayout layout, Rectangle2D oldBounds);
	}

	/// <summary>
	/// Runs a layout again when the graph changes, for layouts in auto layout mode.
	/// </summary>
	public interface IAutoLayoutHandler
	{
		void PerformAutoLayout(object layout, ArrayList objects);
	}
}

namespace ILOG.Diagrammer.GraphLayout.Internal
{
	/// <summary>
	/// An enumeration in the style of a Java Enumeration.
	/// </summary>
	public interface IJavaStyleEnumerator
	{
		bool HasMoreElements();
		object NextElement();
	}

	internal interface IPropertyContainer
	{
		void SetProperty(string key, object val);
		object GetProperty(string key);
	}
}
