/*
 * Stacks the bitmaps from a filter effect's inputs onto one new bitmap in input order, so each
 * later input covers earlier ones. Apply sizes the result to this effect's region of interest and
 * places each input by its own region's offset from that one.
 */
using System;
using System.Drawing;
using ILOG.Diagrammer;
using System.Runtime.Serialization;

namespace ILOG.Diagrammer.Filters {
    /// <summary>
    /// Composite multiple inputs using porter-duff source over operator.
    /// </summary>
    [Serializable]
    public sealed class FeMerge : FilterEffect {

        /// <summary>
        /// Creates a new FeMerge.
        /// </summary>
        public FeMerge() : base() { }

        #region ISerializable Members
        internal FeMerge(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }
        #endregion

        /// <summary>
        /// Returns a string representation for this effect.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString() {
            return "Merge";
        }

        /// <summary>
        /// Reports no practical limit, so the merge takes any number of inputs.
        /// </summary>
        internal override int InputCount { get { return int.MaxValue; } }

        internal override Bitmap Apply(FilterPaintContext context, Bitmap[] inputs) {
            int n = inputs.Length;

            if (n == 0)
                return null;

            Rectangle rect = GetRegionOfInterest(context);
            if (rect.Width == 0 || rect.Height == 0)
                return null;

            int w = rect.Width;
            int h = rect.Height;

            // When this effect ends the filter chain and the context asks for the last source
            // graphic to be rendered on the merge, the final input is left out of the composite.
            if (Filter.LastFilterEffect == this && context.RenderLastSourceGraphicOnMerge())
                n--;

            if (n == 0)
                return null;

            // Premultiplied 32-bit ARGB keeps the gaps between inputs transparent.
            Bitmap result = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            Graphics graphics = Graphics.FromImage(result);

            for (int i = 0; i < n; i++) {

                Bitmap b = inputs[i];

                if (b != null) {
                    // A merge region at (10, 20) and an input region at (15, 20) draw that input
                    // at (5, 0) in the result.
                    Rectangle ri = Inputs[i].GetRegionOfInterest(context);
                    graphics.DrawImageUnscaled(b, ri.X - rect.X, ri.Y - rect.Y);
                }

            }

            graphics.Dispose();

            return result;
        }
    }
}
