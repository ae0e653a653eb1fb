/*
 * Builds a bitmap for the filter's region of interest by repeating the first input bitmap across
 * the filter bounds. Apply sizes a premultiplied ARGB bitmap to that region and fills the bounds
 * with a texture brush anchored at the input's own region. GetDependencyRegion asks for the whole
 * user-space bounds whatever output region is requested. Only the In input is shown to property
 * editors.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Xml.Serialization;

using ILOG.Diagrammer;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Filters
{
    /// <summary>
    /// FeTile implements the feTile filter primitive.
    /// </summary>
    /// <remarks>
    /// This filter primitive tiles a subregion by first repeating
    /// the subregion in x and y to cover the whole filter primitive subregion,
    /// then clipping to the filter primitive subregion.
    /// </remarks>
    /// <exclude/>
    [Serializable()]
    public sealed class FeTile : FilterEffect
    {
        /// <summary>
        /// Initializes a new FeTile instance.
        /// </summary>
        public FeTile() { }

        internal FeTile(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        internal override System.Drawing.Bitmap Apply(FilterPaintContext context,
            System.Drawing.Bitmap[] sources)
        {
            if (sources == null || sources.Length < 1)
                throw new ArgumentException("should have 1 source");

            Rectangle dstRegion = GetRegionOfInterest(context);
            // An empty destination returns null before a Bitmap is built, since Bitmap rejects a
            // zero width or height.
            if (dstRegion.Width == 0 || dstRegion.Height == 0)
                return null;

            // A null input leaves nothing to tile, so the result is null too.
            if (sources[0] == null)
                return null;

            Rectangle srcRegion = In.GetRegionOfInterest(context);
            System.Drawing.Bitmap dst = new System.Drawing.Bitmap(dstRegion.Width,
                dstRegion.Height, PixelFormat.Format32bppPArgb);
            TextureBrush br = new TextureBrush(sources[0]);
            // The brush offset puts tile corners at the input's origin: an input region at (10,
            // 20) that is 30 wide repeats at x = 10, 40, 70 and so on.
            br.TranslateTransform(srcRegion.X, srcRegion.Y);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(dst);
            // With this shift, filter point (dstRegion.X, dstRegion.Y) lands on pixel (0, 0);
            // anything filled outside dst is simply dropped.
            g.TranslateTransform(-dstRegion.X, -dstRegion.Y);
            g.FillRectangle(br, GetBounds(context));
            g.Dispose();
            br.Dispose();
            return dst;
        }

        internal override Rectangle2D GetDependencyRegion(FilterPaintContext context,
            Rectangle2D outRegion, int index)
        {
            // The incoming outRegion is ignored.
            outRegion = GetUserSpaceBounds(context);
            return outRegion;
        }

        /// <inheritdoc/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ILOG.Diagrammer.Util.Collection<FilterEffect> Inputs
        {
            get { return base.Inputs; }
        }

        /// <inheritdoc/>
        [Editor("ILOG.Diagrammer.Design.InFilterEffectEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedCategory("Inputs")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [LocalizedDescription("FeTile_InDescription")]
        public override FilterEffect In
        {
            get { return base.In; }
            set { base.In = value; }
        }

        /// <exclude/>
        public override string ToString()
        {
            return "Tile";
        }
    }
}
