/*
 * Runs a recursive depth-first search over an IGraphModel and records visits by setting a property
 * named propName on each node and link. Subclasses override hooks to observe discovery links,
 * links back to visited nodes, and the start and end of each node visit, and override IsDone to
 * stop descending. The mark methods are virtual, so subclasses can also collect what is visited.
 */
using System;
using ILOG.Diagrammer.GraphLayout;

namespace ILOG.Diagrammer.GraphLayout.Internal {
    internal abstract class GraphModelDFS {
        protected internal IGraphModel _graphModel;
        protected internal string _propName;
        
        internal GraphModelDFS(IGraphModel graphModel, string propName) {
            if (graphModel == null) {
                throw new ArgumentException("graphModel cannot be null");
            }
            if (propName == null) {
                throw new ArgumentException("propName cannot be null");
            }
            _graphModel = graphModel;
            _propName = propName;
        }

        /// <summary>
        /// With clean set, the marks are removed in finally, so a failing search leaves none
        /// behind; without it, they stay for a later search under the same property.
        /// </summary>
        public virtual void Execute(object startNode, bool clean) {
            if (startNode == null) {
                throw new ArgumentException("startNode cannot be null");
            }
            try {
                DfsVisit(startNode);
            }
            finally {
                if (clean) {
                    Clean();
                }
            }
        }
        
        private void DfsVisit(object node) {
            StartVisit(node);
            MarkNode(node);
            
            // Recurse on unvisitted children of node
            IJavaStyleEnumerator linkEnum = TranslateUtil.Collection2JavaStyleEnum
                (GraphModelUtil.GetLinks(_graphModel, node));
            while (linkEnum.HasMoreElements()) {
                object link = linkEnum.NextElement();
                if (!IsMarkedLink(link)) {
                    // The link is marked before its far end is examined, so each link is handled
                    // once and the link back to the parent is never seen as a back link.
                    MarkLink(link);
                    object neighbor = GraphModelUtil.GetOpposite(_graphModel, link, node);
                    if (!IsMarkedNode(neighbor)) {
                        TraverseDiscovery(link, node);
                        if (!IsDone()) {
                            DfsVisit(neighbor);
                        }
                    }
                    else {
                        TraverseBack(link, node);
                    }
                }
            }
            FinishVisit(node);
        }
        
        protected internal virtual void MarkNode(object node) {
            // The element itself is stored as the mark, so any non-null value means visited.
            _graphModel.SetProperty(node, _propName, node); // mark it
        }

        protected internal virtual bool IsMarkedNode(object node) {
            return _graphModel.GetProperty(node, _propName) != null;
        }

        protected internal virtual void MarkLink(object link) {
            _graphModel.SetProperty(link, _propName, link); // mark it
        }

        protected internal virtual bool IsMarkedLink(object link) {
            return _graphModel.GetProperty(link, _propName) != null;
        }

        /// <summary>
        /// Clears the property on every node and link of the model, not only on visited ones.
        /// </summary>
        protected internal virtual void Clean() {
            if (_graphModel != null) {
                IJavaStyleEnumerator nodesLinksEnum = TranslateUtil.Collection2JavaStyleEnum
                    (GraphModelUtil.GetNodesAndLinks(_graphModel));
                while (nodesLinksEnum.HasMoreElements()) {
                    _graphModel.SetProperty(nodesLinksEnum.NextElement(), _propName, null);
                }
            }
        }

        protected internal virtual void StartVisit(object node) {
            
        }

        protected internal virtual void FinishVisit(object node) {
            
        }
        
        protected internal virtual void TraverseDiscovery(object link, object fromNode) {
            
        }
        
        protected internal virtual void TraverseBack(object link, object fromNode) {
            
        }
        
        protected internal virtual bool IsDone() {
            return false;
        }
    }
}
