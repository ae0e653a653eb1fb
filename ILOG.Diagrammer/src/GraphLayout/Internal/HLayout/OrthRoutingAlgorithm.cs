using System;


namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout
{
    /// <summary>
    /// Implements the orthogonal routing of links. This routing is done <b>after</b>
    /// the hierarchical layout structure is built because the hierarchical layout structure
    /// computes the global link length and therefore gives links a very special orthogonal geometry
    /// (that minimize undesired lengths or number of segments)
    /// </summary>
    internal sealed class OrthRoutingAlgorithm : HGraphAlgorithm
    {
        OrthRoutingLevelAlgorithm _levelAlg;

        internal OrthRoutingAlgorithm(HGraph graph)
        {
            base.Init(graph);
            _levelAlg = new OrthRoutingLevelAlgorithm(graph);
        }

        internal override void Clean()
        {
            base.Clean();
            if (_levelAlg != null)
            {
                _levelAlg.Clean();
            }
            _levelAlg = null;
        }

        public override void Run()
        {
            HGraph graph = this.GetGraph();
            this.GetPercController().StartStep(graph._percForOrthRouting, graph.GetNumberOfLevels() - 1);

            // The percentage step is started before this early return, so progress reporting stays
            // consistent when there is nothing to route.
            if (graph.GetNumberOfSegments() == 0)
            {
                // Special case if all the links span only one level
                return;
            }

            HLevelAlgApplicator levelAlgApplicator = new HLevelAlgApplicator(graph, _levelAlg, false);
            levelAlgApplicator.Run();

            // The level algorithm is released here because only CreateOrthogonalLinkShapes
            // remains, which does not use it; Clean checks for null, so a later Clean stays
            // harmless.
            _levelAlg.Clean();
            _levelAlg = null; // release memory

            CreateOrthogonalLinkShapes();
        }

        private void CreateOrthogonalLinkShapes()
        {
            HGraph graph = this.GetGraph();

            HSegmentIterator iter = graph.GetSegments();
            HSegment seg;
            HSegment last = graph.GetLastSegment();

            HLink link;
            HNode dummyNode;
            float bend, from, to;

            int edgeFlow = graph.GetEdgeFlow();
            int levelFlow = graph.GetLevelFlow();

            while (iter.HasNext())
            {
                seg = iter.Next();
                bend = seg.GetOrthogonalBend();
                // float.MaxValue marks a segment with no orthogonal bend, so it gets no dummy
                // nodes.
                if (bend != float.MaxValue)
                {
                    from = seg.GetFromPoint()[levelFlow];
                    to = seg.GetToPoint()[levelFlow];
                    link = seg.GetOwnerLink();
                    // Create a dummy node on the original segment
                    dummyNode = link.AddDummyNode(seg);
                    // Two dummy nodes at the bend coordinate turn the segment into an orthogonal
                    // step: one at the to level and one at the from level, swapped when the
                    // segment is reversed. For example, from=0, to=100, bend=40 gives nodes (40,
                    // 100) and then (40, 0).
                    dummyNode.SetCoord(edgeFlow, bend);
                    if (seg.IsReversed())
                    {
                        dummyNode.SetCoord(levelFlow, from);
                    }
                    else
                    {
                        dummyNode.SetCoord(levelFlow, to);
                    }
                    // Create an other dummy node on the copy
                    // segment
                    dummyNode = link.AddDummyNode(seg);
                    dummyNode.SetCoord(edgeFlow, bend);
                    if (seg.IsReversed())
                    {
                        dummyNode.SetCoord(levelFlow, to);
                    }
                    else
                    {
                        dummyNode.SetCoord(levelFlow, from);
                    }
                }

                // Iteration stops at the segment that was last before dummy nodes were added, so
                // segments created by AddDummyNode during this loop are not processed again.
                if (Object.ReferenceEquals(seg, last))
                {
                    break;
                }
            }
            LayoutStepPerformed();
        }
    }
}
