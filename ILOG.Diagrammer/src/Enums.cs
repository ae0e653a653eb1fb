using System;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// What a change of a style affects.
	/// </summary>
	public enum StyleChangeType
	{
		Appearance,
		Bounds
	}

	public enum Visibility
	{
		Visible,
		Hidden,
		Collapsed
	}

	public enum HorizontalTextAlignment
	{
		Left,
		Center,
		Right
	}

	public enum VerticalTextAlignment
	{
		Top,
		Center,
		Bottom,
		Baseline
	}

	/// <summary>
	/// How an object reacts when it is resized.
	/// </summary>
	public enum ResizeMode
	{
		/// <summary>The object cannot be resized.</summary>
		None,
		/// <summary>The geometry is changed.</summary>
		Resize,
		/// <summary>The transform is scaled.</summary>
		Zoom,
		/// <summary>The geometry is changed, each axis on its own.</summary>
		Arbitrary,
		/// <summary>The behavior depends on the object.</summary>
		ResizeShape,
		NoResize = None
	}

	public enum Orientation
	{
		Horizontal,
		Vertical
	}

	/// <summary>
	/// Where a <see cref="BoundsAnchor"/> sits on the bounds of its owner. The values are sets
	/// of bits that the anchor tests as masks: Left, CenterH (the inner bits of Top and Bottom)
	/// or neither (right) across; Top, CenterV (the inner bits of Left and Right) or neither
	/// (bottom) up and down.
	/// </summary>
	public enum AnchorPosition
	{
		Automatic = 0,
		Left = 1 | 2,
		Right = 4 | 8,
		Top = 16 | 32,
		Bottom = 64 | 128,
		TopLeft = 1 | 16,
		TopRight = 8 | 16,
		BottomLeft = 1 | 64,
		BottomRight = 8 | 64,
		CenterV = 2 | 4,
		CenterH = 32 | 128 | 256,
		Center = 4 | 256,
		TopCenter = Top,
		BottomCenter = Bottom,
		MiddleLeft = Left,
		MiddleRight = Right
	}

	[Flags]
	public enum AnchorConnectionType
	{
		Input = 1,
		Output = 2,
		InputOutput = Input | Output
	}

	public enum AnchorChange
	{
		Graphic,
		Anchor
	}

	public enum ChildrenHierarchyChangeAction
	{
		Add,
		Remove
	}

	/// <summary>
	/// The space a fill or a filter is given in: the bounding box of the object (0..1) or the
	/// space of the object itself.
	/// </summary>
	public enum CoordinateSpace
	{
		ObjectBBox,
		UserSpaceOnUse
	}

	public enum LinkShapeType
	{
		Straight,
		Orthogonal,
		Oblique,
		Free,
		RectilinearRounded = Orthogonal
	}

	public enum LinkFillEffect
	{
		None,
		Pipe,
		Neon
	}

	/// <summary>
	/// Which links of a node are asked for.
	/// </summary>
	public enum LinkType
	{
		Starting,
		Ending,
		StartingOrEnding
	}

	public enum LinkCrossingsStyle
	{
		Default,
		None,
		Tunnel,
		Bridge,
		Cut,
		Gap = Cut,
		SolidWhite = Bridge
	}

	public enum LinkCrossingsEnableMode
	{
		False,
		True,
		Enabled = True
	}

	public enum CrossingPointType
	{
		Intersection,
		Left,
		Right
	}

	public enum GridStyle
	{
		Dots,
		Lines
	}

	public enum GridLineStyle
	{
		None,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}

	public enum PathGradientShape
	{
		Ellipse,
		Circle,
		Rectangle,
		CurrentShape
	}

	public enum BlendType
	{
		Linear,
		SigmaBell
	}

	public enum ScrollBarVisibility
	{
		AsNeeded,
		Visible,
		Hidden
	}

	public enum PrimarySelectionPolicy
	{
		FirstSelected,
		LastSelected
	}

	/// <summary>
	/// What a description of a selection handle is for.
	/// </summary>
	public enum HandleDescriptionType
	{
		StatusBarText,
		ToolTip,
		Transaction
	}

	public enum SelectionHandleType
	{
		Square,
		Circle
	}

	public enum LinkTextOrthogonalAlignment
	{
		Center,
		Left,
		Right
	}

	public enum LinkTextParallelAlignment
	{
		Middle,
		Start,
		End
	}

	public enum LinkTextPositionType
	{
		Relative,
		AbsoluteFromStart,
		AbsoluteFromMiddle,
		AbsoluteFromEnd
	}

	public enum ArrowShape
	{
		Triangle,
		Open,
		Sunken,
		Curved,
		Diamond,
		Square,
		Circle,
		Star
	}
}

namespace ILOG.Diagrammer.Graphic
{
	public enum HorizontalAlignment
	{
		Stretch,
		Left,
		Center,
		Right
	}

	public enum VerticalAlignment
	{
		Stretch,
		Top,
		Center,
		Bottom
	}

	public enum DockStyle
	{
		None,
		Top,
		Bottom,
		Left,
		Right,
		Fill
	}

	/// <summary>
	/// The side of a linear scale its ticks are drawn on: Left or Right of the direction from
	/// its start point to its end point. The ruler values name the side for a ruler scale
	/// running left to right (ToLeft, ToRight) or top to bottom (ToTop, ToBottom), whose ticks
	/// start from the top or left edge (ToLeft, ToTop) or from the bottom or right edge
	/// (ToRight, ToBottom) of the ruler.
	/// </summary>
	public enum LinearScaleTickDirection
	{
		Left,
		Right,
		ToLeft = Right,
		ToRight = Left,
		ToTop = Left,
		ToBottom = Right
	}

	/// <summary>
	/// The side of a circular scale its ticks are drawn on.
	/// </summary>
	public enum CircularScaleTickDirection
	{
		Outside,
		Inside
	}

	/// <summary>
	/// How the values of a scale are written in its labels.
	/// </summary>
	public enum ScaleLabelType
	{
		Numeric,
		DateTime,
		Discrete
	}
}

namespace ILOG.Diagrammer.Windows.Forms
{
	public enum RulerVisibility
	{
		Visible,
		Hidden
	}

	public enum RulerUnit
	{
		Pixels,
		Centimers,
		Inchs
	}
}
