using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ILOG.Diagrammer.Filters {
  using ILOG.Diagrammer.Design;
  using ILOG.Diagrammer.Util;

  /// <summary>
  /// Translates <see cref="ILOG.Diagrammer.Filters.FilterEffect">FilterEffect
  /// </see> output by a specified distance.
  /// </summary>
  [Serializable]
  public sealed class FeOffset : FilterEffect {
    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="ILOG.Diagrammer.Filters.FeOffset">FeOffset</see> class with
    /// the specified parameters.
    /// </summary>
    /// <param name="dx">X translation.</param>
    /// <param name="dy">Y translation.</param>
    public FeOffset(float dx, float dy) {
      this._dx = dx;
      this._dy = dy;
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="ILOG.Diagrammer.Filters.FeOffset">FeOffset</see> class with
    /// origin as the default translation vector.
    /// </summary>
    public FeOffset()
      : this(0f, 0f) {
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="ILOG.Diagrammer.Filters.FeOffset">FeOffset</see> class with
    /// the specified parameters. This constructor is used for serialization
    /// purpose.
    /// </summary>
    /// <param name="info">Information about the serialized object.</param>
    /// <param name="context">Serialization context.</param>
    internal FeOffset(SerializationInfo info, StreamingContext context)
      : base(info, context) {
      this._dx = info.GetSingle("dx");
      this._dy = info.GetSingle("dy");
    }

    /// <summary>
    /// Gets or sets the horizontal displacement of
    /// the <see cref="ILOG.Diagrammer.Filters.FilterEffect">FilterEffect</see>.
    /// </summary>
    [LocalizedDescription("FeOffset_DxDescription")]
    [LocalizedCategory("Appearance")]
    [DefaultValue(0f)]
    public float Dx {
      get {return this._dx;}
      set {
        if (this._dx != value) {
          OnChanging(StyleChangeType.Bounds);
          this._dx = value;
          OnChanged(StyleChangeType.Bounds);
        }
      }
    }

    /// <summary>
    /// Gets or sets the vertical displacement of
    /// the <see cref="ILOG.Diagrammer.Filters.FilterEffect">FilterEffect</see>.
    /// </summary>
    [LocalizedCategory("Appearance")]
    [LocalizedDescription("FeOffset_DyDescription")]
    [DefaultValue(0f)]
    public float Dy {
      get {return this._dy;}
      set {
        if (this._dy != value) {
          OnChanging(StyleChangeType.Bounds);
          this._dy = value;
          OnChanged(StyleChangeType.Bounds);
        }
      }
    }

    /// <internal />
    internal override Bitmap Apply(FilterPaintContext context,
      Bitmap[] sources) {
      // Only sources[0] is used; further bitmaps are ignored.
      if (sources == null || sources.Length < 1) {
        throw new ArgumentException("should have 1 source");
      }
      Rectangle regionOfInterest = GetRegionOfInterest(context);
      // An empty region gives a null result, as does a null source.
      if (regionOfInterest.Width == 0 || regionOfInterest.Height == 0) {
        return null;
      }
      Rectangle sourceROI = In.GetRegionOfInterest(context);
      Rectangle sourceBounds = In.GetBounds(context);
      Rectangle bounds = GetBounds(context);
      Bitmap srcBmp = sources[0];
      if (srcBmp == null) {
        return null;
      }
      Bitmap result = new Bitmap(regionOfInterest.Width,
        regionOfInterest.Height, PixelFormat.Format32bppPArgb);
      Point2D userDelta = new Point2D(this._dx, this._dy);
      Point2D filterDelta = context.ToFilterUnits(userDelta);
      // The shift is cut to whole filter pixels; for example 2.7 becomes 2 and -2.7 becomes -2.
      int x = (int)filterDelta.X;
      int y = (int)filterDelta.Y;
      Graphics g = Graphics.FromImage(result);
      // With rotation or shear the shifted user-space bounds are no longer an axis-aligned
      // rectangle, so drawing is clipped to their transformed outline.
      if (!MatrixUtil.IsScaleTranslate(context.Transform)) {
        Rectangle2D shownArea = GetUserSpaceBounds(context);
        shownArea.Offset(this._dx, this._dy);
        GraphicsPath path = new GraphicsPath();
        path.AddRectangle((RectangleF)shownArea);
        path.Transform(context.Transform);
        // Moves the clip path from device coordinates into the result bitmap, whose origin is the
        // region-of-interest corner.
        using(Matrix g2u = new Matrix(1, 0, 0, 1,
                 -regionOfInterest.X, -regionOfInterest.Y)) {
          path.Transform(g2u);
        }
        Region region = new Region(path);
        g.Clip = region;
      }
      // The source bitmap starts at its own region corner; drawing it relative to the output
      // corner plus the shift moves its contents.
      g.DrawImageUnscaled(srcBmp, sourceROI.X - regionOfInterest.X + x,
        sourceROI.Y - regionOfInterest.Y + y);
      g.Dispose();
      return result;
    }

    /// <internal />
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    internal override void GetObjectData(SerializationInfo info,
      StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("dx", this._dx);
      info.AddValue("dy", this._dy);
    }

    /// <summary>
    /// Returns a <see cref="System.String">String</see> containing the name of
    /// the primitive (e.g. "Offset(1,1)").
    /// </summary>
    /// <returns>Name of the primitive.</returns>
    public override string ToString() {
      return "Offset(" + this._dx + "," + this._dy + ")";
    }

    /// <summary>
    /// Output at a point comes from input at that point minus the offset, so the requested region
    /// moves back and is limited to the filter bounds.
    /// </summary>
    internal override Rectangle2D GetDependencyRegion(FilterPaintContext
      context, Rectangle2D outRegion, int index) {
      outRegion.X -= this._dx;
      outRegion.Y -= this._dy;
      outRegion.Intersect(GetUserSpaceBounds(context));
      return outRegion;
    }

    /// <summary>
    /// Gets a collection of inputs to the filter primitive.
    /// </summary>
    /// <remarks>
    /// Results are undefined if <see cref="Inputs"/> is modified while the
    /// <b>FilterEffect</b> is used.
    /// </remarks>
    [DesignerSerializationVisibilityAttribute(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override Collection<FilterEffect> Inputs {
      get {
        return base.Inputs;
      }
    }

    [LocalizedCategory("Inputs")]
    [DesignerSerializationVisibilityAttribute(
    System.ComponentModel.DesignerSerializationVisibility.Visible)]
    [LocalizedDescription("FeOffset_InDescription"),
    Browsable(true),
    Editor("ILOG.Diagrammer.Design.InFilterEffectEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
    public override FilterEffect In {
      get { 
        return base.In;
      }
      set {
        base.In = value;
      }
    }

    float _dx;
    float _dy;
  }
}
