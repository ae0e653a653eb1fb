using System;

namespace ILOG.Diagrammer {
    /// <summary>
    /// Represents the event data for the GraphicContainer.QueryCollapsedAnchor event.
    /// </summary>
    public class QueryCollapsedAnchorEventArgs : EventArgs {

        private Anchor _originalAnchor;
        private Anchor _containerAnchor;

        /// <summary>
        /// ContainerAnchor keeps its default value until a handler sets it.
        /// </summary>
        internal QueryCollapsedAnchorEventArgs(Anchor originalAnchor) {
            _originalAnchor = originalAnchor;
        }

        /// <summary>
        /// Gets the orginal anchor used.
        /// </summary>
        public Anchor OriginalAnchor {
            get { return _originalAnchor; }
        }

        /// <summary>
        /// Gets or sets the container anchor to be used.
        /// </summary>
        public Anchor ContainerAnchor {
            get { return _containerAnchor; }
            // The value a handler sets here is what the raiser reads back after the event.
            set { _containerAnchor = value; }
        }
    }
}
