namespace ILOG.Diagrammer.Properties
{
	/// <summary>
	/// The strings, images and cursors of the library, read from Resources.resx. The images and
	/// the cursors are blank placeholders.
	/// </summary>
	internal static class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new global::System.Resources.ResourceManager("ILOG.Diagrammer.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static global::System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string Anchor_BoundsAnchorFormat
		{
			get { return ResourceManager.GetString("Anchor_BoundsAnchorFormat", resourceCulture); }
		}

		internal static string Anchor_PolyPointsAnchorFormat
		{
			get { return ResourceManager.GetString("Anchor_PolyPointsAnchorFormat", resourceCulture); }
		}

		internal static string Anchor_ShapeAnchorFormat
		{
			get { return ResourceManager.GetString("Anchor_ShapeAnchorFormat", resourceCulture); }
		}

		internal static string ArcSelectionGraphic_MoveAngleHandleDescription
		{
			get { return ResourceManager.GetString("ArcSelectionGraphic_MoveAngleHandleDescription", resourceCulture); }
		}

		internal static string ArcSelectionGraphic_MoveAngleHandleStatusBarText
		{
			get { return ResourceManager.GetString("ArcSelectionGraphic_MoveAngleHandleStatusBarText", resourceCulture); }
		}

		internal static string ArcSelectionGraphic_MoveAngleHandleToolTip
		{
			get { return ResourceManager.GetString("ArcSelectionGraphic_MoveAngleHandleToolTip", resourceCulture); }
		}

		internal static string ConstraintEditor_EastNeighbor
		{
			get { return ResourceManager.GetString("ConstraintEditor_EastNeighbor", resourceCulture); }
		}

		internal static string ConstraintEditor_ExtremityNode
		{
			get { return ResourceManager.GetString("ConstraintEditor_ExtremityNode", resourceCulture); }
		}

		internal static string ConstraintEditor_FirstNode
		{
			get { return ResourceManager.GetString("ConstraintEditor_FirstNode", resourceCulture); }
		}

		internal static string ConstraintEditor_LevelRangeGroup
		{
			get { return ResourceManager.GetString("ConstraintEditor_LevelRangeGroup", resourceCulture); }
		}

		internal static string ConstraintEditor_LowerGroup
		{
			get { return ResourceManager.GetString("ConstraintEditor_LowerGroup", resourceCulture); }
		}

		internal static string ConstraintEditor_SecondNode
		{
			get { return ResourceManager.GetString("ConstraintEditor_SecondNode", resourceCulture); }
		}

		internal static string ConstraintEditor_SideBySideGroup
		{
			get { return ResourceManager.GetString("ConstraintEditor_SideBySideGroup", resourceCulture); }
		}

		internal static string ConstraintEditor_SpreadGroup
		{
			get { return ResourceManager.GetString("ConstraintEditor_SpreadGroup", resourceCulture); }
		}

		internal static string ConstraintEditor_SwimLaneGroup
		{
			get { return ResourceManager.GetString("ConstraintEditor_SwimLaneGroup", resourceCulture); }
		}

		internal static string ConstraintEditor_UpperGroup
		{
			get { return ResourceManager.GetString("ConstraintEditor_UpperGroup", resourceCulture); }
		}

		internal static string ConstraintEditor_WestNeighbor
		{
			get { return ResourceManager.GetString("ConstraintEditor_WestNeighbor", resourceCulture); }
		}

		internal static string CreateLinkInteractor_CreateLinkTransactionDescription
		{
			get { return ResourceManager.GetString("CreateLinkInteractor_CreateLinkTransactionDescription", resourceCulture); }
		}

		internal static string CreateLinkInteractor_MovableAnchorTooltipFormat
		{
			get { return ResourceManager.GetString("CreateLinkInteractor_MovableAnchorTooltipFormat", resourceCulture); }
		}

		internal static string CreateLinkInteractor_ReconnectLinkTransactionDescription
		{
			get { return ResourceManager.GetString("CreateLinkInteractor_ReconnectLinkTransactionDescription", resourceCulture); }
		}

		internal static string CreateLinkInteractor_Status_MovingAnchor
		{
			get { return ResourceManager.GetString("CreateLinkInteractor_Status_MovingAnchor", resourceCulture); }
		}

		internal static string CreateLinkInteractor_Status_OverAnchor
		{
			get { return ResourceManager.GetString("CreateLinkInteractor_Status_OverAnchor", resourceCulture); }
		}

		internal static string CreateLinkInteractor_Status_OverEmptySpace
		{
			get { return ResourceManager.GetString("CreateLinkInteractor_Status_OverEmptySpace", resourceCulture); }
		}

		internal static string CreateLinkInteractor_Status_OverMovableAnchor
		{
			get { return ResourceManager.GetString("CreateLinkInteractor_Status_OverMovableAnchor", resourceCulture); }
		}

		internal static string CreateLinkInteractor_Status_OverNode
		{
			get { return ResourceManager.GetString("CreateLinkInteractor_Status_OverNode", resourceCulture); }
		}

		internal static string CustomLineCapConverter_FilledFormat
		{
			get { return ResourceManager.GetString("CustomLineCapConverter_FilledFormat", resourceCulture); }
		}

		internal static string CustomLineCapConverter_OpenFormat
		{
			get { return ResourceManager.GetString("CustomLineCapConverter_OpenFormat", resourceCulture); }
		}

		internal static string EditAnchorsInteractor_AddAnchorTooltip
		{
			get { return ResourceManager.GetString("EditAnchorsInteractor_AddAnchorTooltip", resourceCulture); }
		}

		internal static string EditAnchorsInteractor_EditAnchorsTransactionDescription
		{
			get { return ResourceManager.GetString("EditAnchorsInteractor_EditAnchorsTransactionDescription", resourceCulture); }
		}

		internal static string EditAnchorsInteractor_MovableAnchorTooltipFormat
		{
			get { return ResourceManager.GetString("EditAnchorsInteractor_MovableAnchorTooltipFormat", resourceCulture); }
		}

		internal static string EditAnchorsInteractor_MovableDefaultAnchorTooltipFormat
		{
			get { return ResourceManager.GetString("EditAnchorsInteractor_MovableDefaultAnchorTooltipFormat", resourceCulture); }
		}

		internal static string EditAnchorsInteractor_Status_MovingAnchor
		{
			get { return ResourceManager.GetString("EditAnchorsInteractor_Status_MovingAnchor", resourceCulture); }
		}

		internal static string EditAnchorsInteractor_Status_OverEmptySpace
		{
			get { return ResourceManager.GetString("EditAnchorsInteractor_Status_OverEmptySpace", resourceCulture); }
		}

		internal static string EditAnchorsInteractor_Status_OverMovableAnchor
		{
			get { return ResourceManager.GetString("EditAnchorsInteractor_Status_OverMovableAnchor", resourceCulture); }
		}

		internal static string EditAnchorsInteractor_Status_OverMovableDefaultAnchor
		{
			get { return ResourceManager.GetString("EditAnchorsInteractor_Status_OverMovableDefaultAnchor", resourceCulture); }
		}

		internal static string EditAnchorsInteractor_Status_OverNode
		{
			get { return ResourceManager.GetString("EditAnchorsInteractor_Status_OverNode", resourceCulture); }
		}

		internal static string GraphicContainerDesigner_ConfigureGraphLayout_Description
		{
			get { return ResourceManager.GetString("GraphicContainerDesigner_ConfigureGraphLayout_Description", resourceCulture); }
		}

		internal static string GraphicContainerDesigner_ConfigureGraphLayout_MethodItem
		{
			get { return ResourceManager.GetString("GraphicContainerDesigner_ConfigureGraphLayout_MethodItem", resourceCulture); }
		}

		internal static string GraphicContainerDesigner_GraphLayoutCategory
		{
			get { return ResourceManager.GetString("GraphicContainerDesigner_GraphLayoutCategory", resourceCulture); }
		}

		internal static string GraphicContainerDesigner_PerformGraphLayout_Description
		{
			get { return ResourceManager.GetString("GraphicContainerDesigner_PerformGraphLayout_Description", resourceCulture); }
		}

		internal static string GraphicContainerDesigner_PerformGraphLayout_MethodItem
		{
			get { return ResourceManager.GetString("GraphicContainerDesigner_PerformGraphLayout_MethodItem", resourceCulture); }
		}

		internal static string GraphicObjectDesigner_AppearanceCategory
		{
			get { return ResourceManager.GetString("GraphicObjectDesigner_AppearanceCategory", resourceCulture); }
		}

		internal static string GraphicObjectDesigner_BehaviorCategory
		{
			get { return ResourceManager.GetString("GraphicObjectDesigner_BehaviorCategory", resourceCulture); }
		}

		internal static string GraphicObjectDesigner_EditAnchors_Description
		{
			get { return ResourceManager.GetString("GraphicObjectDesigner_EditAnchors_Description", resourceCulture); }
		}

		internal static string GraphicObjectDesigner_EditAnchors_MethodItem
		{
			get { return ResourceManager.GetString("GraphicObjectDesigner_EditAnchors_MethodItem", resourceCulture); }
		}

		internal static string GraphicObjectDesigner_EditFilters_Description
		{
			get { return ResourceManager.GetString("GraphicObjectDesigner_EditFilters_Description", resourceCulture); }
		}

		internal static string GraphicObjectDesigner_EditFilters_MethodItem
		{
			get { return ResourceManager.GetString("GraphicObjectDesigner_EditFilters_MethodItem", resourceCulture); }
		}

		internal static string GraphicObjectDesigner_Text_Description
		{
			get { return ResourceManager.GetString("GraphicObjectDesigner_Text_Description", resourceCulture); }
		}

		internal static string GraphicObjectDesigner_Text_PropertyItem
		{
			get { return ResourceManager.GetString("GraphicObjectDesigner_Text_PropertyItem", resourceCulture); }
		}

		internal static string PanInteractor_Status_InOp
		{
			get { return ResourceManager.GetString("PanInteractor_Status_InOp", resourceCulture); }
		}

		internal static string PanInteractor_Status_NoOp
		{
			get { return ResourceManager.GetString("PanInteractor_Status_NoOp", resourceCulture); }
		}

		internal static string PolyPointsSelectionGraphic_MoveHandleDescription
		{
			get { return ResourceManager.GetString("PolyPointsSelectionGraphic_MoveHandleDescription", resourceCulture); }
		}

		internal static string PolyPointsSelectionGraphic_MoveHandleStatusBarText
		{
			get { return ResourceManager.GetString("PolyPointsSelectionGraphic_MoveHandleStatusBarText", resourceCulture); }
		}

		internal static string PolyPointsSelectionGraphic_MoveHandleToolTip
		{
			get { return ResourceManager.GetString("PolyPointsSelectionGraphic_MoveHandleToolTip", resourceCulture); }
		}

		internal static string SelectInteractor_MoveObjectsTransactionDescription
		{
			get { return ResourceManager.GetString("SelectInteractor_MoveObjectsTransactionDescription", resourceCulture); }
		}

		internal static string SelectInteractor_Status_Copying
		{
			get { return ResourceManager.GetString("SelectInteractor_Status_Copying", resourceCulture); }
		}

		internal static string SelectInteractor_Status_CopyingReparenting
		{
			get { return ResourceManager.GetString("SelectInteractor_Status_CopyingReparenting", resourceCulture); }
		}

		internal static string SelectInteractor_Status_DragRect
		{
			get { return ResourceManager.GetString("SelectInteractor_Status_DragRect", resourceCulture); }
		}

		internal static string SelectInteractor_Status_Moving
		{
			get { return ResourceManager.GetString("SelectInteractor_Status_Moving", resourceCulture); }
		}

		internal static string SelectInteractor_Status_NoOp
		{
			get { return ResourceManager.GetString("SelectInteractor_Status_NoOp", resourceCulture); }
		}

		internal static string SelectInteractor_Status_Reparenting
		{
			get { return ResourceManager.GetString("SelectInteractor_Status_Reparenting", resourceCulture); }
		}

		internal static string ViewInteractor_CreateObjectTransactionDescription
		{
			get { return ResourceManager.GetString("ViewInteractor_CreateObjectTransactionDescription", resourceCulture); }
		}

		internal static string ViewInteractor_RemoveObjectTransactionDescription
		{
			get { return ResourceManager.GetString("ViewInteractor_RemoveObjectTransactionDescription", resourceCulture); }
		}

		internal static global::System.Drawing.Bitmap MultiplePagesHS
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MultiplePagesHS", resourceCulture); }
		}

		internal static global::System.Drawing.Bitmap OnePageHS
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("OnePageHS", resourceCulture); }
		}

		internal static global::System.Drawing.Bitmap PageDownHS
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PageDownHS", resourceCulture); }
		}

		internal static global::System.Drawing.Bitmap PageLeftHS
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PageLeftHS", resourceCulture); }
		}

		internal static global::System.Drawing.Bitmap PageRightHS
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PageRightHS", resourceCulture); }
		}

		internal static global::System.Drawing.Bitmap PageUpHS
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PageUpHS", resourceCulture); }
		}

		internal static global::System.Drawing.Bitmap PrintHS
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PrintHS", resourceCulture); }
		}

		internal static global::System.Drawing.Bitmap PrintSetupHS
		{
			get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PrintSetupHS", resourceCulture); }
		}

		internal static byte[] addanchor
		{
			get { return (byte[])ResourceManager.GetObject("addanchor", resourceCulture); }
		}

		internal static byte[] addremovesel
		{
			get { return (byte[])ResourceManager.GetObject("addremovesel", resourceCulture); }
		}

		internal static byte[] copysel
		{
			get { return (byte[])ResourceManager.GetObject("copysel", resourceCulture); }
		}

		internal static byte[] duplicate
		{
			get { return (byte[])ResourceManager.GetObject("duplicate", resourceCulture); }
		}

		internal static byte[] move
		{
			get { return (byte[])ResourceManager.GetObject("move", resourceCulture); }
		}

		internal static byte[] reparent
		{
			get { return (byte[])ResourceManager.GetObject("reparent", resourceCulture); }
		}

		internal static byte[] reparentcopy
		{
			get { return (byte[])ResourceManager.GetObject("reparentcopy", resourceCulture); }
		}

		internal static string DefaultSelectionGraphic_MoveHandleToolTip
		{
			get { return ResourceManager.GetString("DefaultSelectionGraphic_MoveHandleToolTip", resourceCulture); }
		}

		internal static string DefaultSelectionGraphic_MoveHandleDescription
		{
			get { return ResourceManager.GetString("DefaultSelectionGraphic_MoveHandleDescription", resourceCulture); }
		}

		internal static string DefaultSelectionGraphic_MoveHandleStatusBarText
		{
			get { return ResourceManager.GetString("DefaultSelectionGraphic_MoveHandleStatusBarText", resourceCulture); }
		}

		internal static string DefaultSelectionGraphic_RotateHandleToolTip
		{
			get { return ResourceManager.GetString("DefaultSelectionGraphic_RotateHandleToolTip", resourceCulture); }
		}

		internal static string DefaultSelectionGraphic_RotateHandleDescription
		{
			get { return ResourceManager.GetString("DefaultSelectionGraphic_RotateHandleDescription", resourceCulture); }
		}

		internal static string DefaultSelectionGraphic_RotateHandleStatusBarText
		{
			get { return ResourceManager.GetString("DefaultSelectionGraphic_RotateHandleStatusBarText", resourceCulture); }
		}

		internal static string ReshapeSelectionGraphic_ResizeHandleToolTip
		{
			get { return ResourceManager.GetString("ReshapeSelectionGraphic_ResizeHandleToolTip", resourceCulture); }
		}

		internal static string ReshapeSelectionGraphic_ResizeHandleDescription
		{
			get { return ResourceManager.GetString("ReshapeSelectionGraphic_ResizeHandleDescription", resourceCulture); }
		}

		internal static string ReshapeSelectionGraphic_ResizeHandleStatusBarText
		{
			get { return ResourceManager.GetString("ReshapeSelectionGraphic_ResizeHandleStatusBarText", resourceCulture); }
		}
	}
}
