using System;

namespace ILOG.Diagrammer.GraphLayout
{
	public enum GraphLayoutReportCode
	{
		InitialCode,
		LayoutStarted,
		LayoutFinished,
		LayoutDone,
		LayoutIncomplete,
		StoppedAndValid,
		StoppedAndInvalid,
		NotNeeded,
		EmptyGraph,
		ExceptionDuringLayout
	}

	/// <summary>
	/// How the space given to a layout is taken: the bounds of the view, or the region set.
	/// </summary>
	public enum GraphLayoutRegionMode
	{
		ViewBounds,
		LayoutRegion
	}

	public enum CoordinatesMode
	{
		ViewCoordinates,
		ManagerCoordinates
	}

	[Flags]
	public enum GraphModelContentsChangedEventAction
	{
		Updating = 1,
		BeginUpdate = 2,
		EndUpdate = 4
	}

	public enum RecursiveMultipleLayoutActivation
	{
		Inactive,
		Active,
		Mixed
	}

	public enum ConnectionPointMode
	{
		Default,
		Free,
		Fixed,
		Mixed
	}

	public enum LinkLayoutLinkStyle
	{
		Unspecified,
		Direct,
		Orthogonal,
		Mixed
	}

	/// <summary>
	/// The direction in which a layout lays the nodes from the roots.
	/// </summary>
	public enum LayoutFlowDirection
	{
		Right,
		Left,
		Bottom,
		Top,
		TopToBottom = Bottom,
		Vertical = Bottom
	}

	public enum NodeSide
	{
		Left,
		Right,
		Top,
		Bottom
	}

	public enum TreeLayoutMode
	{
		Free,
		Level,
		TipOver,
		TipLeavesOver,
		TipRootsOver,
		TipRootsAndLeavesOver,
		Radial,
		AlternatingRadial,
		Directed = Free,
		EqualHeight = Level
	}

	public enum TreeLayoutAlignment
	{
		Center,
		West,
		East,
		BorderCenter,
		TipOver,
		TipOverBothSides,
		Mixed
	}

	public enum TreeLayoutLevelAlignment
	{
		Center,
		North,
		South
	}

	public enum TreeLayoutLinkStyle
	{
		Automatic,
		Straight,
		Orthogonal,
		Mixed,
		TwoSegment = Orthogonal,
		Crossing = Straight
	}

	public enum TreeLayoutConnectorStyle
	{
		Automatic,
		Centered,
		Clipped,
		EvenlySpaced,
		BothMidpoint = Centered,
		Elbow = Centered
	}

	public enum HierarchicalLayoutSide
	{
		Unspecified,
		North,
		South,
		East,
		West,
		Unset
	}

	public enum HierarchicalLayoutLinkStyle
	{
		Undefined,
		Polyline,
		Orthogonal,
		Straight,
		Mixed
	}

	public enum HierarchicalLayoutConnectorStyle
	{
		Automatic,
		Centered,
		Clipped,
		EvenlySpaced
	}

	public enum HierarchicalLayoutLevelJustification
	{
		Center,
		Top,
		Bottom,
		Left,
		Right
	}

	public enum HierarchicalLayoutMovementMode
	{
		Free,
		Fixed,
		FixedInX,
		FixedInY,
		Mixed
	}

	public enum RandomLayoutLinkStyle
	{
		None,
		Straight
	}
}
