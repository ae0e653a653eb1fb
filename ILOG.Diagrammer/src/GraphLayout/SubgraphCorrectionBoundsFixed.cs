using ILOG.Diagrammer;
using ILOG.Diagrammer.Util;
using System.Collections;
using System.Windows.Forms;
using IList = System.Collections.IList;

namespace ILOG.Diagrammer.GraphLayout
{
    /// <summary>
    /// Corrects the first position of subgraphs by setting the bounds of the
    ///        nested graph.
    /// </summary>
    /// <seealso cref="ILOG.Diagrammer.GraphLayout.DynamicOrthogonalGroupLayout"/>
    /// <threadsafety static="false" instance="false"/>
    public class SubgraphCorrectionBoundsFixed : SubgraphCorrectionBarycenterFixed
    {
        /// <summary>
        /// Constructs a subgraph corrector with default configuration.
        /// </summary>
        public SubgraphCorrectionBoundsFixed() : base() { }

        /// <summary>
        /// Corrects the first position of subgraphs by setting the position and
        ///        bounds of the nested graph.
        /// </summary>
        /// <param name="subgraph">the subgraph to be corrected</param>
        /// <param name="layout">the current graph layout handler</param>
        /// <param name="boundingBox">the new bounds</param>
        public override void Correct(object subgraph, GraphLayout layout, Rectangle2D boundingBox)
        {
            // A null subgraph is left untouched.
            if (subgraph != null)
            {
                IGraphModel owner = layout.GetGraphModel().Parent;
                // Nothing is corrected when the model has no parent, not even by the base class.
                if (owner != null)
                {
                    // For a container-adapter owner with a graphic subgraph, the bounds are set
                    // directly and the base correction is skipped. Any other pairing falls back to
                    // the base correction.
                    if (owner is GraphicContainerAdapter && subgraph is GraphicObject)
                    {
                        GraphicObject container = (GraphicObject)subgraph;
                        container.Bounds = boundingBox;
                        return;
                    }
                    base.Correct(subgraph, layout, boundingBox);
                }
            }
        }
    }
}
