using System.Collections;
namespace ILOG.Diagrammer.GraphLayout.Internal.SLLayout
{
	/// <summary> Orthogonal variant of incident links refiner.
	/// <p>
	/// This only uses "true" right angles. It must take into
	/// account that links can be both horizontally or vertically
	/// oriented at the same time.
	/// 
    /// </summary>
    sealed internal class OrthogonalIncidentLinksRefiner : IncidentLinksRefiner
	{
        internal OrthogonalIncidentLinksRefiner(ShortLinkAlgorithm layout)
            : base(layout)
		{
		}
		
		/// <summary> Refines the ordering of incident links by taking care of
		///           angular distortions. This method considers links whose
		///           intersection point is already defined (typically links with
		///           known intersections in the initial layout).
		/// </summary>
		/// <param name="vectLinks">    list of links
		/// </param>
		/// <param name="nodeData">     node annotated with position, size, ...
		/// </param>
		/// <param name="nodeSide">     node side for refinement (north, south, ...)
		/// </param>
		/// <param name="linkOffset">   the current link offset for the node side
		/// </param>
		/// <param name="minFinalSegmentLength">   the minimum final segment lengh taking into account link threshold
		/// </param>
		/// <param name="reversedOrder">if the links are in reversed order for this node side
		/// </param>
		/// <param name="withFixedConnectionPoints">if refining link orders has to be done only on links
		///              with fixed connection points
		/// </param>
		internal override void  Refine(ArrayList vectLinks, NodeData nodeData, SLNodeSide nodeSide, float linkOffset, float minFinalSegmentLength, bool reversedOrder, bool withFixedConnectionPoints)
		{
			// A null or single-element list has no pair to reorder, so nothing is done.
			int size = vectLinks != null ? vectLinks.Count : 0;
			if (size < 2)
				return ;
			int end = size - 1;
			
			LinkData refLink, refinedLink;
			bool successful;

            // With fixed connection points only, constrained links are refined too and a failed
            // pair does not stop the pass.
            bool refineConstrainedLinks = !withFixedConnectionPoints;
			
			// First, go downwards taking *any* link which can be made orthogonal
			for (int i = 0; i < end; i++)
			{
				// Pairs are read through ElementAt so that reversedOrder flips the traversal
				// without copying the list.
				refLink = (LinkData) LayoutUtil.ElementAt(vectLinks, i, size, reversedOrder);
				refinedLink = (LinkData) LayoutUtil.ElementAt(vectLinks, i + 1, size, reversedOrder);
				// A fixed link keeps its position; only the second link of each pair is moved.
				if (refinedLink.IsFixed()) 
					continue;
				// The downward pass passes true and the upward pass false for the direction flag;
				// both passes are needed so a link can be aligned against either neighbour.
				successful = RefineLinksOrthogonal(refLink, refinedLink, refLink.IsOrigin(nodeData, nodeSide), refinedLink.IsOrigin(nodeData, nodeSide), nodeSide, true, linkOffset, refineConstrainedLinks);
				if (!successful && refineConstrainedLinks)
				{
					// we can skip refinement of constrained links because we use
					// segment shifting which will take care of constrained links
					break;
				}
			}
			
			// then,: go upwards with a *direct* orthogonalization
			for (int i = end; i > 0; i--)
			{
				refLink = (LinkData) LayoutUtil.ElementAt(vectLinks, i, size, reversedOrder);
				refinedLink = (LinkData) LayoutUtil.ElementAt(vectLinks, i - 1, size, reversedOrder);
				if (refinedLink.IsFixed()) 
					continue;
				successful = RefineLinksOrthogonal(refLink, refinedLink, refLink.IsOrigin(nodeData, nodeSide), refinedLink.IsOrigin(nodeData, nodeSide), nodeSide, false, linkOffset, refineConstrainedLinks);
				if (!successful && refineConstrainedLinks)
				{
					// we can skip refinement of constrained links because we use
					// segment shifting which will take care of constrained links
					break;
				}
			}
		}
    }
}
