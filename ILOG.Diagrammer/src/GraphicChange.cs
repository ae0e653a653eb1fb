using System;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Tells what a change of a graphic object affects.
	/// </summary>
	/// <remarks>
	/// The values named ...Mask are the effects: a change needs a repaint (AppearanceMask),
	/// changes the styled bounds (StyledBoundsMask) or the geometry bounds (BoundsMask), moves
	/// the object's space (TransformMask), concerns visibility, collapsing, the hierarchy, the
	/// z-order, a plain property, or a Begin/EndUpdate cycle. The other values are changes, each
	/// made of the effects it has; Position, Size and Rotation also mark a change that can move
	/// the anchors of the object.
	/// </remarks>
	[Flags]
	public enum GraphicChange
	{
		None = 0,
		AppearanceMask = 0x1,
		StyledBoundsMask = 0x2,
		BoundsMask = 0x4,
		TransformMask = 0x8,
		VisibilityMask = 0x10,
		CollapseMask = 0x20,
		HierarchyMask = 0x40 | TransformMask | VisibilityMask | CollapseMask,
		ZOrderMask = 0x80 | AppearanceMask,
		PropertyMask = 0x100,
		UpdateMask = 0x200,
		EndUpdateMask = 0x400,
		BeginUpdate = 0x800,
		Position = 0x1000,
		Size = 0x2000,
		Rotation = 0x4000,
		AppearanceAndBoundsMask = AppearanceMask | StyledBoundsMask | BoundsMask,
		Render = AppearanceMask | 0x8000,
		Style = AppearanceMask | 0x10000,
		Property = PropertyMask,
		Geometry = AppearanceAndBoundsMask | Position | Size | 0x20000,
		GeometryBounds = AppearanceAndBoundsMask | Position | Size | 0x40000,
		Bounds = AppearanceAndBoundsMask | Position | Size | 0x80000,
		StyledBounds = AppearanceMask | StyledBoundsMask | 0x100000,
		Transform = AppearanceAndBoundsMask | TransformMask | Position | Size | Rotation,
		LogicalChildTransform = AppearanceAndBoundsMask | TransformMask | 0x200000,
		StyledChildrenBounds = AppearanceMask | StyledBoundsMask | 0x400000,
		ActualGeometryBounds = AppearanceAndBoundsMask | Position | Size | 0x800000,
		RenderingBounds = AppearanceMask | StyledBoundsMask | 0x1000000,
		ChildrenChange = AppearanceMask | 0x2000000
	}
}
