using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;

using ILOG.Diagrammer.Internal;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
    /// <summary>
    /// A Composite whose children cannot be connected to other child GraphicObjects.
    /// 
    /// The GraphicSymbol provides a convenient base class to create graphic objects.
    /// </summary>
    [LocalizedDescriptionAttribute("GraphicSymbolDescription")]
    [SelectionGraphic(typeof(GraphicSymbolSelectionGraphic))]
    public class GraphicSymbol : Composite
    {
        /// <summary>
        /// Initializes a new instance of the GraphicSymbol class
        /// </summary>
        public GraphicSymbol() { }

        /// <inheritdoc/>
        public override bool CanConnectChild(GraphicObject obj, ILink link, bool start)
        {
            // No link may attach to any child, whichever end or link is involved. This is what
            // makes the symbol behave as one unit.
            return false;
        }

        /// <inheritdoc/>
        protected internal override bool SupportsChildSelection
        {
            get
            {
                // With child selection disabled, clicks select the whole symbol and never one of
                // its parts.
                return false;
            }
        }

    }

    /// <exclude />
    public class GraphicSymbolSelectionGraphic : ReshapeSelectionGraphic
    {
        public GraphicSymbolSelectionGraphic(GraphicObject obj)
            : base(obj) { }

        protected override bool KeepAspectRatio
        {
            get
            {
                // Reshaping keeps the aspect ratio by default. Holding Shift allows free
                // stretching, which is the reverse of the usual convention.
                return (Control.ModifierKeys & Keys.Shift) == 0;
            }
        }
    }

}
