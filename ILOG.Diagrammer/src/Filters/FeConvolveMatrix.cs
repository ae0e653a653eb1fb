/*
 * Implements a convolution filter effect that turns one input image into a new premultiplied ARGB
 * bitmap by weighting each pixel's neighbourhood with a kernel. Kernel, divisor, bias, edge mode
 * and alpha preservation are settable properties that raise change notifications. A divisor of
 * zero means it is computed from the kernel sum and then follows later kernel changes. Apply locks
 * the source and destination bits for the pixel loop, and GetRowData builds padded rows whose
 * borders depend on the edge mode. The dirty and dependency regions grow by half a kernel on each
 * side.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Filters
{
    /// <summary>
    /// The Convolution filter applies a matrix convolution against the RGBA color and alpha values
    /// of each input pixel value to compute a new RGBA color and alpha value. It can be used to
    /// achieve effects such as blurring, edge-detection, or sharpening.
    /// </summary>
    [Serializable]
    public sealed partial class FeConvolveMatrix: FilterEffect
    {

        //--- public members

        /// <summary>
        /// Constructs a new <seealso cref="FeConvolveMatrix"/> using a 3 by 3 matrix.
        /// </summary>
        public FeConvolveMatrix()
            : this(_defaultKernel, 0.0f, 0.0f)
        {
        }

        /// <summary>
        /// Constructs a new <seealso cref="FeConvolveMatrix"/> with the specified kernel.
        /// </summary>
        /// <param name="kernel">The kernel to use.</param>
        public FeConvolveMatrix(Kernel kernel)
            : this(kernel, 0.0f, 0.0f)
        {
        }

        /// <summary>
        /// Constructs a new <seealso cref="FeConvolveMatrix"/> with the specified kernel and parameters.
        /// </summary>
        /// <param name="kernel">The kernel to use.</param>
        /// <param name="divisor">The divisor.</param>
        /// <param name="bias">The bias.</param>
        public FeConvolveMatrix(Kernel kernel, float divisor, float bias)
        {
            // Order matters: _kernel must be stored before Divisor is set, because a zero divisor
            // is replaced by the kernel sum, and computing that sum reads _kernel.
            Bias = bias;
            _kernel = kernel;
            Divisor = divisor;
        }

        [LocalizedDescription("FeConvolveMatrix_KernelDescription")]
        [LocalizedCategory("Appearance")]
        public Kernel Kernel
        {
            get
            {
                return _kernel;
            }
            set
            {
                // A null kernel throws ArgumentException before any notification is raised.
                if (value == null)
                {
                    throw new ArgumentException("kernel cannot be null");
                }
                // An equal kernel is ignored, so assigning one raises no notification.
                if (!value.Equals(_kernel))
                {
                    OnChanging(StyleChangeType.Appearance);
                    _kernel = value;
                    // When the divisor is automatic, it is recomputed for the new kernel inside
                    // the same changing/changed pair. An explicit divisor is kept as it is.
                    if (_defaultDivisor)
                    {
                        ResetDivisor();
                    }
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        [LocalizedDescription("FeConvolveMatrix_DivisorDescription")]
        [LocalizedCategory("Appearance")]
        public float Divisor
        {
            get
            {
                return _divisor;
            }
            set
            {
                // Zero is a request for the automatic divisor: the kernel sum is stored instead,
                // and the flag is set so that later kernel changes recompute it. Any other value,
                // including a negative one, is kept as an explicit divisor.
                if (value == 0.0f)
                {
                    value = ComputeDefaultDivisor();
                    _defaultDivisor = true;
                }
                else
                {
                    _defaultDivisor = false;
                }
                // The flag above is updated even when the stored value stays the same. For
                // example, explicitly setting a value equal to the current automatic divisor turns
                // off automatic tracking without raising a notification.
                if (_divisor != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _divisor = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Sums the first width × height kernel values. For example, the kernel 1 2 1 / 2 4 2 / 1 2
        /// 1 sums to 16. A kernel whose values sum to zero, such as -1 0 1 in every row, gets 1
        /// instead, so the divisor is never zero.
        /// </summary>
        private float ComputeDefaultDivisor()
        {
            float divisor = 0;
            uint i;
            int width = _kernel.Width;
            int height = _kernel.Height;
            float[] kernelmatrix = _kernel.GetKernelValues();
            int n = width * height;
            for (i = 0; i < n; i++)
            {
                divisor += kernelmatrix[i];
            }
            if (divisor == 0.0)
            {
                divisor = 1.0f;
            }
            return divisor;
        }

        /// <summary>
        /// Designer serialization finds this method by name. It writes the divisor only when it was
        /// set explicitly, because an automatic divisor follows from the kernel.
        /// </summary>
        private bool ShouldSerializeDivisor()
        {
            return !_defaultDivisor;
        }

        private void ResetDivisor()
        {
            // Setting zero goes through the Divisor setter, which computes the kernel sum and
            // marks the divisor as automatic.
            Divisor = 0.0f;
        }

        [LocalizedDescription("FeConvolveMatrix_BiasDescription")]
        [LocalizedCategory("Appearance")]
        [DefaultValue(0.0f)]
        public float Bias
        {
            get
            {
                return _bias;
            }
            set
            {
                if (_bias != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _bias = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        [LocalizedDescription("FeConvolveMatrix_EdgeModeDescription")]
        [LocalizedCategory("Appearance")]
        [DefaultValue(EdgeMode.Duplicate)]
        public EdgeMode EdgeMode
        {
            get
            {
                return _edgemode;
            }
            set
            {
                if (_edgemode != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _edgemode = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        [LocalizedDescription("FeConvolveMatrix_PreserveAlphaDescription")]
        [LocalizedCategory("Appearance")]
        [DefaultValue(false)]
        public bool PreserveAlpha
        {
            get
            {
                return _preserveAlpha;
            }
            set
            {
                if (value != _preserveAlpha)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _preserveAlpha = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        internal unsafe override Bitmap Apply(FilterPaintContext context, Bitmap[] sources)
        {
            // A null or empty source array throws. Only sources[0] is read.
            if (sources == null || sources.Length < 1)
            {
                throw new ArgumentException("bad sources");
            }
            // Get parameters
            Rectangle destrect = GetRegionOfInterest(context);
            // An empty region of interest produces no bitmap, and the caller receives null.
            if (destrect.Width == 0 || destrect.Height == 0)
            {
                return null;
            }
            // The source rectangle comes from the input effect's region, which can differ from the
            // destination rectangle.
            Rectangle srcrect = In.GetRegionOfInterest(context);

            // srcrect is passed by reference, so the helper can adjust it to address pixels within
            // the bitmap it returns.
            Bitmap bitmap = CreateCompatibleBitmap(sources[0], ref srcrect, destrect);
            // The output has the size of the destination region and uses the same premultiplied
            // format in which the source bits are locked below.
            Bitmap p = new Bitmap(destrect.Width, destrect.Height, PixelFormat.Format32bppPArgb);

            // With PreserveAlpha set, the source is first drawn unscaled at the origin, so the
            // destination already holds the source pixels, alpha included, before the convolution
            // writes into it.
            if (_preserveAlpha)
            {
                Graphics graphics = Graphics.FromImage(p);
                graphics.DrawImageUnscaled(bitmap, 0, 0);
                graphics.Dispose();
            }

            // Get bits
            BitmapData dstdata = p.LockBits(new Rectangle(0, 0, p.Width, p.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppPArgb);
            // Both bitmaps are locked as premultiplied 32-bit ARGB, so the pixel loop sees the
            // same 4-byte layout on both sides.
            BitmapData srcdata = bitmap.LockBits(srcrect, ImageLockMode.ReadWrite, PixelFormat.Format32bppPArgb);
            // do actual work
            Apply(srcdata, dstdata, In is FeSourceAlpha);
            
            // Both locks are released before the source bitmap is passed to
            // DisposeCompatibleBitmap.
            p.UnlockBits(dstdata);
            bitmap.UnlockBits(srcdata);

            DisposeCompatibleBitmap(bitmap, sources[0]);

            return p;
        }

        /// <summary>
        /// Writes one padded row of 4-byte pixels into dst: borderw pixels of left border, then the
        /// width source pixels, then borderw pixels of right border. dst must hold at least width +
        /// 2 × borderw pixels. The edge mode decides what the borders contain, and also what is
        /// written for rows outside 0..height-1.
        /// </summary>
        private unsafe void GetRowData(int row, byte* dst, int dstwidth, int borderw, BitmapData src)
        {
            EdgeMode edgemode = _edgemode;
            int width = src.Width;
            int height = src.Height;
            byte* data;
            // For rows above the image, Duplicate repeats row 0, Wrap takes a row counted up from
            // the bottom, and None yields an all-zero row.
            if (row < 0)
            {
                switch (edgemode)
                {
                    case EdgeMode.Duplicate:
                        data = GetRowStartData(src, 0);
                        // The Duplicate border repeats the first pixel borderw times on the left,
                        // and further below repeats the last pixel on the right.
                        for (uint i = 0; i < borderw; i++, dst += 4)
                        {
                            memcpy(dst, data, 4);
                        }
                        memcpy(dst, data, 4 * width);
                        dst += 4 * width;
                        data += 4 * (width - 1);
                        for (uint i = 0; i < borderw; i++, dst += 4)
                        {
                            memcpy(dst, data, 4);
                        }
                        break;
                    case EdgeMode.Wrap:
                        // Wrap with height 10 maps row -1 to row 9 and row -2 to row 8, so the row
                        // is valid only while row is at least -height. The left border takes the
                        // last borderw pixels of that row; with width 5 and borderw 1, pixel 4 is
                        // copied.
                        data = GetRowStartData(src, height + row) + 4 * (width - borderw);
                        for (uint i = 0; i < borderw; i++, dst += 4, data += 4)
                        {
                            memcpy(dst, data, 4);
                        }
                        data = GetRowStartData(src, height + row);
                        memcpy(dst, data, 4 * width);
                        dst += 4 * width;
                        // The right border takes the first borderw pixels of the same row, so Wrap
                        // needs borderw to be no larger than width.
                        memcpy(dst, data, 4 * borderw);
                        break;
                    case EdgeMode.None:
                        // None clears the whole padded row of dstwidth pixels to zero, which is
                        // transparent black in premultiplied ARGB.
                        memset(dst, 0, dstwidth * 4);
                        break;
                }
            }
            else if (row >= height)
            {
                // Rows below the image mirror the case above: Duplicate repeats the last row, and
                // Wrap maps row 11 of a 10-row image to row 1.
                switch (edgemode)
                {
                    case EdgeMode.Duplicate:
                        data = GetRowStartData(src, height - 1);
                        for (uint i = 0; i < borderw; i++, dst += 4)
                        {
                            memcpy(dst, data, 4);
                        }
                        memcpy(dst, data, 4 * width);
                        dst += 4 * width;
                        data += 4 * (width - 1);
                        for (uint i = 0; i < borderw; i++, dst += 4)
                        {
                            memcpy(dst, data, 4);
                        }
                        break;
                    case EdgeMode.Wrap:
                        data = GetRowStartData(src, row - height) + 4 * (width - borderw);
                        for (uint i = 0; i < borderw; i++, dst += 4, data += 4)
                        {
                            memcpy(dst, data, 4);
                        }
                        data = GetRowStartData(src, row - height);
                        memcpy(dst, data, 4 * width);
                        dst += 4 * width;
                        memcpy(dst, data, 4 * borderw);
                        break;
                    case EdgeMode.None:
                        memset(dst, 0, dstwidth * 4);
                        break;
                }
            }
            else
            {
                // Rows inside the image use their real pixels, and only the borders depend on the
                // edge mode.
                switch (edgemode)
                {
                    case EdgeMode.Duplicate:
                        data = GetRowStartData(src, row);
                        for (uint i = 0; i < borderw; i++, dst += 4)
                        {
                            memcpy(dst, data, 4);
                        }
                        memcpy(dst, data, 4 * width);
                        dst += 4 * width;
                        data += 4 * (width - 1);
                        for (uint i = 0; i < borderw; i++, dst += 4)
                        {
                            memcpy(dst, data, 4);
                        }
                        break;
                    case EdgeMode.Wrap:
                        data = GetRowStartData(src, row) + 4 * (width - borderw);
                        for (uint i = 0; i < borderw; i++, dst += 4, data += 4)
                        {
                            memcpy(dst, data, 4);
                        }
                        data = GetRowStartData(src, row);
                        memcpy(dst, data, 4 * width);
                        dst += 4 * width;
                        memcpy(dst, data, 4 * borderw);
                        break;
                    case EdgeMode.None:
                        // None keeps the row pixels and zero-fills both borders of borderw pixels.
                        memset(dst, 0, 4 * borderw);
                        data = GetRowStartData(src, row);
                        memcpy(dst + 4 * borderw, data, 4 * width);
                        memset(dst + 4 * (borderw + width), 0, 4 * borderw);
                        break;
                }
            }
        }

        /// <summary>
        /// Grows the changed region by the kernel size on each axis, half on each side, then clips
        /// it to the filter's user-space bounds. The kernel size is in device pixels, so its
        /// extents go through the inverse context transform to give user units. For a pure scale of
        /// 2, a 3 × 3 kernel becomes 1.5 units, so X and Y drop by 0.75 and width and height grow
        /// by 1.5.
        /// </summary>
        internal override Rectangle2D GetDirtyRegion(FilterPaintContext context, Rectangle2D outRegion)
        {
            // Only the clone is inverted and disposed here, so the context's own Transform is left
            // untouched.
            Matrix m = context.Transform.Clone();
            m.Invert();
            Point2D px = new Point2D(Kernel.Width, 0);
            Point2D py = new Point2D(0, Kernel.Height);
            px = MatrixUtil.ApplyMatrixToVector(m, px);
            py = MatrixUtil.ApplyMatrixToVector(m, py);
            m.Dispose();
            // Both mapped vectors contribute to each axis, so a rotated or sheared transform still
            // widens the region along both axes.
            outRegion.X -= px.X / 2 + py.X / 2;
            outRegion.Y -= px.Y / 2 + py.Y / 2;
            outRegion.Width += px.X + py.X;
            outRegion.Height += px.Y + py.Y;
            outRegion.Intersect(GetUserSpaceBounds(context));
            return outRegion;
        }

        /// <summary>
        /// An output pixel depends on the same kernel-sized neighbourhood of the input, so the
        /// needed input region uses the same growth and clipping as GetDirtyRegion.
        /// </summary>
        internal override Rectangle2D GetDependencyRegion(FilterPaintContext context, Rectangle2D outRegion, int index)
        {
            Matrix m = context.Transform.Clone();
            m.Invert();
            Point2D px = new Point2D(Kernel.Width, 0);
            Point2D py = new Point2D(0, Kernel.Height);
            px = MatrixUtil.ApplyMatrixToVector(m, px);
            py = MatrixUtil.ApplyMatrixToVector(m, py);
            m.Dispose();
            outRegion.X -= px.X / 2 + py.X / 2;
            outRegion.Y -= px.Y / 2 + py.Y / 2;
            outRegion.Width += px.X + py.X;
            outRegion.Height += px.Y + py.Y;
            outRegion.Intersect(GetUserSpaceBounds(context));
            return outRegion;
        }

        /// <summary>
        /// The raw Inputs collection is hidden from the property grid and from designer
        /// serialization, and the single input is exposed through In instead.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Collection<FilterEffect> Inputs
        {
            get
            {
                return base.Inputs;
            }
        }

        /// <summary>
        /// Overridden to make it visible and editable at design time.
        /// </summary>
        /// <value>The output is has an input.</value>
        [LocalizedDescription("FeConvolveMatrix_InputsDescription")]
        [LocalizedCategory("Inputs")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("ILOG.Diagrammer.Design.InFilterEffectEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        [Browsable(true)]
        public override FilterEffect In
        {
            get
            {
                return base.In;
            }
            set
            {
                base.In = value;
            }
        }

        #region Serialization/Deserialization methods
        /// <summary>
        /// Reads the fields directly rather than through the property setters, so no change
        /// notifications fire and a stored divisor is restored as it is. The keys must match those
        /// written in GetObjectData.
        /// </summary>
        internal FeConvolveMatrix(SerializationInfo info, StreamingContext context):
            base(info, context)
        {
            _defaultDivisor = info.GetBoolean("defaultDivisor");
            _divisor = info.GetSingle("divisor");
            _bias = info.GetSingle("bias");
            _edgemode = (EdgeMode) info.GetValue("edgemode", typeof(EdgeMode));
            _kernel = (Kernel) info.GetValue("kernel", typeof(Kernel));
            _preserveAlpha = info.GetBoolean("preserveAlpha");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        internal override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // _defaultDivisor is stored so that a divisor that was automatic stays automatic after
            // deserialization.
            info.AddValue("defaultDivisor", _defaultDivisor);
            info.AddValue("divisor", _divisor);
            info.AddValue("bias", _bias);
            info.AddValue("edgemode", _edgemode);
            info.AddValue("kernel", _kernel);
            info.AddValue("preserveAlpha", _preserveAlpha);
        }

        #endregion

        #region IDuplicable Members

        /// <summary>
        /// Clone the current filter.
        /// </summary>
        public override object Clone()
        {
            // After the base clone, the clone gets its own Kernel object, built from the same
            // width, height and values, rather than sharing this filter's kernel instance.
            FeConvolveMatrix clone = (FeConvolveMatrix)base.Clone();
            clone._kernel = new Kernel(_kernel.Width, _kernel.Height, _kernel.Values);
            return clone;
        }

        public override string ToString()
        {
            return "ConvolveMatrix";
        }

        #endregion

        //--- private members

        private static readonly Kernel _defaultKernel = CreateDefaultKernel();

        private float _divisor;
        private float _bias;
        private EdgeMode _edgemode;
        private Kernel _kernel;
        private bool _preserveAlpha;

        /// <summary>
        /// Starts true, but the constructors set the divisor anyway, and the serialization
        /// constructor overwrites the flag with the stored one.
        /// </summary>
        private bool _defaultDivisor = true;

        /// <summary>
        /// Builds a 3 × 3 identity kernel: every value is zero except index 4, the centre, which is
        /// 1. Its sum is 1, so the automatic divisor of the default filter is 1.
        /// </summary>
        private static Kernel CreateDefaultKernel()
        {
            uint i;
            float[] kernelmatrix = new float[3 * 3];
            for (i = 0; i < kernelmatrix.Length; ++i)
            {
                kernelmatrix[i] = 0.0f;
            }
            kernelmatrix[4] = 1.0f;
            return new Kernel(3, 3, kernelmatrix);
        }

    }
}
