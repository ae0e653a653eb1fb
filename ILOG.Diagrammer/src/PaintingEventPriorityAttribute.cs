using System;

namespace ILOG.Diagrammer {
    /// <summary>
    /// PaintingEventPriority allows you to specify if a diagram listener intends
    /// for its methods to be executed before the calls to the main
    /// painting methods, or after. If the attribute is not specified,
    /// the default is to assume that the listener should be handled after.
    /// This attribute is used to arrange the order in which diagram events
    /// are raised to listeners when a painting event occurs.
    /// </summary>
    internal sealed class PaintingEventPriorityAttribute : System.Attribute {

        /// <summary>
        /// When the attribute is absent, the listener is treated as running after painting.
        /// </summary>
        private bool _before;

        /// <summary>
        /// Creates a new PaintingEventPriorityAttribute object.
        /// </summary>
        /// <param name="before">true if the associated method should be called
        /// before the painting operation; false if the associated method should
        /// be called after the painting operation.</param>
        internal PaintingEventPriorityAttribute(bool before) {
            _before = before;
        }

        /// <summary>
        /// Describes whether to trigger the event handler
        /// before the painting operation.
        /// </summary>
        internal bool Before {
            get { return _before; }
        }

        /// <summary>
        /// Tests for equality between this PaintingEventPriorityAttribute
        /// and another PaintingEventPriorityAttribute object.
        /// </summary>
        /// <param name="obj">The object against which this instance should be tested.</param>
        public override bool Equals(Object obj) {
            // Same reference is a fast path.
            if (obj == this) return true;

            PaintingEventPriorityAttribute attr = obj as PaintingEventPriorityAttribute;
            // Null and other types give false. Equality depends only on the before flag.
            return attr != null && attr._before == _before;
        }

        /// <summary>
        /// Returns the hash code for this PaintingEventPriorityAttribute object.
        /// </summary>
        public override int GetHashCode() {
            // This agrees with Equals: the two possible flag values map to two hash codes.
            return _before ? 1 : 0;
        }
    }
}
