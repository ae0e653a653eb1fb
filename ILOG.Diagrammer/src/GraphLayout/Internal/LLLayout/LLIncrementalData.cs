/*
 * Keeps one incremental record per node and per link of the long link layout, keyed by the model
 * objects themselves. Update rebuilds both tables from the current graph model, and until it has
 * run the getters return null. Prepare then lets each record whose object is still a node prepare
 * the grid and drops records for objects no longer in the model. Clear, CleanNode and CleanLink
 * act on single entries and do nothing while the tables are null.
 */
using System.Collections;
using ILOG.Diagrammer.GraphLayout.Internal.LLLayout;

namespace ILOG.Diagrammer.GraphLayout.Internal.LLLayout {
    /// <summary>
    /// Subcomponent of the internal layout graph of the <code>LongLinkLayout</code>.
    /// <code>LLIncrementalData</code> stores the incremental data of nodes and links of layout.
    /// </summary>
    internal sealed class LLIncrementalData {

        /// <summary>The incremental data of nodes.</summary>
        private Hashtable _nodeData; // objects as keys!
        /// <summary>The incremental data of links.</summary>
        private Hashtable _linkData; // objects as keys!
        
        /// <summary>
        /// Constructs the incremental data.
        /// </summary>
        internal LLIncrementalData() {
            _nodeData = null;
            _linkData = null;
        }

        /// <summary>Update after graph model changes.</summary>
        internal void Update(LongLinkLayout layout) {
            IGraphModel graphModel = layout.GetGraphModel();
            // Without a model the method returns early, so tables from an earlier Update stay as
            // they were.
            if (graphModel == null) {
                return;
            }
            
            int nNodes = graphModel.Nodes.Count;
            int nLinks = graphModel.Links.Count;
            // Capacity is about one and a half times the count plus one, e.g. 10 nodes give 10 + 5
            // + 1 = 16, so filling the table needs no regrowth.
            _nodeData = new Hashtable(nNodes + nNodes / 2 + 1);
            _linkData = new Hashtable(nLinks + nLinks / 2 + 1);
            
            object obj;
            
            // create nodes' incremental information
            IJavaStyleEnumerator nodeEnum =
                TranslateUtil.Collection2JavaStyleEnum(graphModel.Nodes);
            while (nodeEnum.HasMoreElements()) {
                obj = nodeEnum.NextElement();
                // Indexer assignment replaces any entry for the same object, so a repeated object
                // keeps only its last record; each record adds one step to the layout's progress
                // count.
                _nodeData[obj] = new LLIncrementalNode(layout, obj); // store node data
                layout.AddStepCount(1);
            }
            
            // create links' incremental information
            IJavaStyleEnumerator linkEnum =
                TranslateUtil.Collection2JavaStyleEnum(graphModel.Links);
            while (linkEnum.HasMoreElements()) {
                obj = linkEnum.NextElement();
                _linkData[obj] = new LLIncrementalLink(layout, obj); // store link data
                layout.AddStepCount(1);
            }
        }
        
        /// <summary>Node interface to node data.</summary>
        internal LLIncrementalNode GetNodeData(object node) {
            // Returns null both before the first Update and for an object with no stored record,
            // since the Hashtable indexer gives null for a missing key.
            if (_nodeData == null) {
                return null;
            }
            else {
                return (LLIncrementalNode)_nodeData[node];
            }
        }

        /// <summary>Link interface to link data.</summary>
        internal LLIncrementalLink GetLinkData(object link) {
            if (_linkData == null) {
                return null;
            }
            else {
                return (LLIncrementalLink)_linkData[link];
            }
        }
        
        /// <summary>Prepares the grid with respect to fixed nodes.</summary>
        internal void Prepare(LongLinkLayout layout, LLGrid grid) {
            IGraphModel graphModel = layout.GetGraphModel();
            if (graphModel == null) {
                return;
            }
            
            if (_nodeData != null) {
                ArrayList toBeRemoved = new ArrayList();
                IJavaStyleEnumerator nodeEnumeration = 
                    TranslateUtil.Collection2JavaStyleEnum(_nodeData.Values);
                LLIncrementalNode data;
                while (nodeEnumeration.HasMoreElements()) {
                    data = (LLIncrementalNode)nodeEnumeration.NextElement();
                    // Records whose object the model no longer reports as a node are not prepared
                    // but collected for removal.
                    if (graphModel.IsNode(data.GetNodeObject())) {
                        data.Prepare(layout, grid);
                    }
                    else {
                        toBeRemoved.Add(data);
                    }
                    // One step is counted per record, whether it was prepared or marked for
                    // removal.
                    layout.AddStepCount(1);
                }

                // Removal happens in a second pass so the table is not changed while its values
                // are being enumerated.
                nodeEnumeration =
                    TranslateUtil.Collection2JavaStyleEnum(toBeRemoved);
                while (nodeEnumeration.HasMoreElements()) {
                    data = (LLIncrementalNode)nodeEnumeration.NextElement();
                    _nodeData.Remove(data.GetNodeObject());
                }
            }
        }
        
        /// <summary>
        /// Resets the link's record in place and keeps its table entry; an unknown link is ignored.
        /// </summary>
        internal void Clear(object link) {
            LLIncrementalLink data = GetLinkData(link);
            if (data != null) {
                data.Clear();
            }
        }

        internal void CleanNode(object node) {
            if (_nodeData != null) {
                // Removing a key that is not present leaves the table unchanged.
                _nodeData.Remove(node);
            }
        }

        internal void CleanLink(object link) {
            if (_linkData != null) {
                _linkData.Remove(link);
            }
        }

    }
}
