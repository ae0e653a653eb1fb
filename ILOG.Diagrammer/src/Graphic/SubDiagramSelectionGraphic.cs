/*
 * Selection graphic for sub-diagrams that changes which handles the user symbol selection shows.
 * The move handle disappears when the selection is small, rotation is never offered, and no
 * handles are shown while the sub-diagram is expanded with automatic bounds.
 */
namespace ILOG.Diagrammer.Graphic
{
    internal class SubDiagramSelectionGraphic : UserSymbolSelectionGraphic
    {
        public SubDiagramSelectionGraphic(GraphicObject obj) : base(obj)
        {
        }

        protected override bool ShowMoveHandle
        {
            get
            {
                return !this.HasSmallSize;
            }
        }

        /// <summary>
        /// The selected object cannot be rotated when using SubDiagramSelectionGraphic.
        /// </summary>
        protected override bool CanRotateSelectedObject
        {
            get
            {
                return false;
            }
        }

        protected override bool ShowHandles
        {
            get
            {
                // The cast assumes the selection is a SubDiagram; any other selected object throws
                // InvalidCastException here.
                SubDiagram subDiagram = (SubDiagram)this.SelectedObject;
                // Handles are hidden only when both AutoBounds and Expanded are true; in every
                // other case the base rules decide.
                if (subDiagram.AutoBounds && subDiagram.Expanded)
                {
                    return false;
                }
                return base.ShowHandles;
            }
        }
    }
}
