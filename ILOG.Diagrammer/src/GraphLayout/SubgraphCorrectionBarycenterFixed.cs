using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.GraphLayout.Internal;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace ILOG.Diagrammer.GraphLayout {
    /// <summary>
    /// A subgraph correction that keeps the barycenter of a subgraph fixed.
    /// </summary>
	public class SubgraphCorrectionBarycenterFixed : ISubgraphCorrection {
        /// <summary>
        /// Constructs a default SubgraphCorrectionBarycenterFixed.
        /// </summary>
        public SubgraphCorrectionBarycenterFixed() { }

	    /// <summary>
        ///  Corrects the subgraph with the fixed barycenter mode activated.
	    /// </summary>
	    /// <param name="subgraph">The subgraph to correct.</param>
	    /// <param name="layout">The layout.</param>
	    /// <param name="boundingBox">The new position where the subgraph should be moved.</param>
        public virtual void Correct(object subgraph, GraphLayout layout, Rectangle2D boundingBox) {
            // The redraw flag is passed through but is not read by CorrectImpl.
            CorrectImpl(subgraph, layout, boundingBox, true);
	    }

	    private void CorrectImpl(object subgraph, GraphLayout layout, Rectangle2D boundingBox, bool redraw) {
            if (subgraph != null) {
                // The move is applied to the parent model, which contains the subgraph node;
                // without a parent nothing is moved.
                IGraphModel model = layout.GetGraphModel().Parent;
                if (model != null) {
                    InternalRect boundingBoxOld = GraphModelUtil.BoundingBox(model, subgraph);
                    // Centres the subgraph's current box inside boundingBox. For example, a 20x10
                    // box placed into (0,0,100,50) moves to (40,20).
                    model.MoveNode(subgraph, boundingBox.X + 0.5f * (boundingBox.Width - boundingBoxOld.Width), boundingBox.Y + 0.5f * (boundingBox.Height - boundingBoxOld.Height));
                }
            }
        }
    }
}
