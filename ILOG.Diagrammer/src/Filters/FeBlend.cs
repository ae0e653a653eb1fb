/*
 * Combines two source bitmaps pixel by pixel into a new premultiplied 32-bit ARGB bitmap sized to
 * this filter's region of interest, using the formula selected by Mode. Apply makes each source
 * compatible with its input's region and locks the source bits, then runs one per-pixel loop
 * chosen by a switch. It then unlocks everything and hands the compatible bitmaps back for
 * disposal. Changing Mode is wrapped in change notifications, and the mode travels through
 * serialization under the "mode" key that GetObjectData writes and the serialization constructor
 * reads.
 */
namespace ILOG.Diagrammer.Filters {
  using System;
  using System.ComponentModel;
  using System.Security.Permissions;
  using System.Runtime.Serialization;
  using System.Drawing;
  using System.Drawing.Imaging;
  using Design;

  /// <include file="examples.xml" path='docs/class[@name="FeBlend"]/doc/*'/>
  [Serializable]
  public sealed class FeBlend : FilterEffect {
    /// <include file="examples.xml" path='docs/constructors/constructor[1]/*'/>
    public FeBlend() : this(BlendMode.Normal) {
    }

    /// <include file="examples.xml" path='docs/constructors/constructor[3]/*'/>
    public FeBlend(BlendMode mode) {
      _mode = mode;
    }

    /// <summary>
    /// The base constructor restores the shared filter state; only the blend mode is read here,
    /// under the same key GetObjectData writes.
    /// </summary>
    internal FeBlend(SerializationInfo info, StreamingContext context) : base(info, context) {
      _mode = (BlendMode)info.GetValue("mode", typeof(BlendMode));
    }

    /// <summary>
    /// Gets or sets the blend mode.
    /// </summary>
    [
    LocalizedDescription("FeBlend_ModeDescription"),
    LocalizedCategory("Appearance"),
    DefaultValue(BlendMode.Normal)
    ]
    public BlendMode Mode {
      get { return _mode; }
      set {
        // Assigning the current value raises no OnChanging or OnChanged notification.
        if (_mode != value) {
          OnChanging(StyleChangeType.Appearance);
          _mode = value;
          OnChanged(StyleChangeType.Appearance);
        }
      }
    }

    internal override unsafe Bitmap Apply(FilterPaintContext context, Bitmap[] sources) {
      // Only the first two sources are used; any further entries are ignored.
      if (sources == null || sources.Length < 2)
        throw new ArgumentException("should have 2 sources");
      Rectangle roi = GetRegionOfInterest(context);
      // An empty region yields null instead of a bitmap, since a Bitmap cannot be created with
      // zero width or height.
      if (roi.Width == 0 || roi.Height == 0)
        return null;
      Rectangle inputRect = In.GetRegionOfInterest(context);
      Rectangle inputRect2 = Inputs[1].GetRegionOfInterest(context);
      // Each rectangle is passed by ref, so the rectangle locked below is whatever
      // CreateCompatibleBitmap leaves in it.
      Bitmap compatSrc0 = CreateCompatibleBitmap(sources[0], ref inputRect, roi);
      Bitmap compatSrc1 = CreateCompatibleBitmap(sources[1], ref inputRect2, roi);

      Bitmap result = new Bitmap(roi.Width, roi.Height, PixelFormat.Format32bppPArgb);
      BitmapData data0 = compatSrc0.LockBits(inputRect, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
      BitmapData data1 = null;
      // When both inputs resolve to the same bitmap object it is locked once and the data is
      // shared, because a bitmap cannot be locked twice at the same time.
      if (!object.ReferenceEquals(compatSrc1, compatSrc0))
        data1 = compatSrc1.LockBits(inputRect2, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
      else
        data1 = data0;
      // The loop bounds come from the result, so each locked input must cover at least width by
      // height pixels.
      BitmapData dataresult = result.LockBits(new Rectangle(0, 0, roi.Width, roi.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
      int width = dataresult.Width;
      int height = dataresult.Height;

      switch (_mode) {
        case BlendMode.Normal:
          for (int y = 0; y < height; y++) {
            // Row pointers are fetched anew for every row instead of running on from the end of
            // the previous row.
            byte* pdata0 = GetRowStartData(data0, y);
            byte* pdata1 = GetRowStartData(data1, y);
            byte* presult = GetRowStartData(dataresult, y);
            // Each pixel is four bytes, and in this pixel format the byte at offset 3 is alpha.
            for (int x = 0; x < width; x ++) {
              // Per channel, src0 * (255 - b1) / 255 + src1, where b1 is the alpha (last) byte of the
              // second input's pixel. Example: 200 * 200 / 255 = 156, plus 55 gives 211. Integer
              // division truncates.
              int o0 = 255 - pdata1[3];
              *presult = (byte) (*pdata0 * o0 / 255 + *pdata1);
              presult[1] = (byte) (pdata0[1] * o0 / 255 + pdata1[1]);
              presult[2] = (byte) (pdata0[2] * o0 / 255 + pdata1[2]);
              presult[3] = (byte) (pdata0[3] * o0 / 255 + pdata1[3]);
              pdata0 += 4;
              pdata1 += 4;
              presult += 4;
            }
          }
          break;
        case BlendMode.Multiply:
          for (int y = 0; y < height; y++) {
            byte* pdata0 = GetRowStartData(data0, y);
            byte* pdata1 = GetRowStartData(data1, y);
            byte* presult = GetRowStartData(dataresult, y);
            for (int x = 0; x < width; x ++) {
              // Per channel, (c0 * (255 - b1) + c1 * (255 - b0) + c0 * c1) / 255, where b0 and b1
              // are the alpha (last) bytes of each pixel.
              int o0 = 255 - pdata0[3];
              int o1 = 255 - pdata1[3];
              *presult = (byte) ((*pdata0 * o1 + *pdata1 * o0 + *pdata0 * *pdata1) /255);
              presult[1] = (byte) ((pdata0[1] * o1 + pdata1[1] * o0 + pdata0[1] * pdata1[1]) /255);
              presult[2] = (byte) ((pdata0[2] * o1 + pdata1[2] * o0 + pdata0[2] * pdata1[2]) /255);
              presult[3] = (byte) ((pdata0[3] * o1 + pdata1[3] * o0 + pdata0[3] * pdata1[3]) /255);
              pdata0 += 4;
              pdata1 += 4;
              presult += 4;
            }
          }
          break;
        case BlendMode.Screen:
          for (int y = 0; y < height; y++) {
            byte* pdata0 = GetRowStartData(data0, y);
            byte* pdata1 = GetRowStartData(data1, y);
            byte* presult = GetRowStartData(dataresult, y);
            for (int x = 0; x < width; x ++) {
              *presult = (byte) ((255 - *pdata1) * *pdata0 / 255 + *pdata1);
              presult[1] = (byte) (pdata0[1] + pdata1[1] - pdata0[1] * pdata1[1] / 255);
              presult[2] = (byte) (pdata0[2] + pdata1[2] - pdata0[2] * pdata1[2] / 255);
              presult[3] = (byte) (pdata0[3] + pdata1[3] - pdata0[3] * pdata1[3] / 255);
              pdata0 += 4;
              pdata1 += 4;
              presult += 4;
            }
          }
          break;
        case BlendMode.Darken:
          for (int y = 0; y < height; y++) {
            byte* pdata0 = GetRowStartData(data0, y);
            byte* pdata1 = GetRowStartData(data1, y);
            byte* presult = GetRowStartData(dataresult, y);
            for (int x = 0; x < width; x ++) {
              int o0 = 255 - pdata0[3];
              int o1 = 255 - pdata1[3];
              // opa is the first input laid over the second (c0 plus the second's channel scaled
              // by the first's transparency), and opb is the reverse; Darken keeps the smaller per
              // channel. Example: c0 = 100 with alpha 255 gives opa = 100; c1 = 50 with alpha 128
              // gives o1 = 127 and opb = 127 * 100 / 255 + 50 = 99, so 99 is written.
              int opa0 = o0 * pdata1[1] / 255 + pdata0[1];
              int opa1 = o0 * pdata1[2] / 255 + pdata0[2];
              int opa2 = o0 * pdata1[3] / 255 + pdata0[3];
              int opb0 = o1 * pdata0[1] / 255 + pdata1[1];
              int opb1 = o1 * pdata0[2] / 255 + pdata1[2];
              int opb2 = o1 * pdata0[3] / 255 + pdata1[3];
              *presult = (byte) Math.Min(o0 * *pdata1 / 255 + *pdata0, o1 * *pdata0 / 255 + *pdata1);
              presult[1] = opa0 < opb0 ? (byte) opa0 : (byte) opb0;
              presult[2] = opa1 < opb1 ? (byte) opa1 : (byte) opb1;
              presult[3] = opa2 < opb2 ? (byte) opa2 : (byte) opb2;
              pdata0 += 4;
              pdata1 += 4;
              presult += 4;
            }
          }
          break;
        case BlendMode.Lighten:
          for (int y = 0; y < height; y++) {
            byte* pdata0 = GetRowStartData(data0, y);
            byte* pdata1 = GetRowStartData(data1, y);
            byte* presult = GetRowStartData(dataresult, y);
            for (int x = 0; x < width; x ++) {
              int o0 = 255 - pdata0[3];
              int o1 = 255 - pdata1[3];
              // Same two composites as Darken, but Lighten keeps the larger of each pair.
              int opa0 = o0 * pdata1[1] / 255 + pdata0[1];
              int opa1 = o0 * pdata1[2] / 255 + pdata0[2];
              int opa2 = o0 * pdata1[3] / 255 + pdata0[3];
              int opb0 = o1 * pdata0[1] / 255 + pdata1[1];
              int opb1 = o1 * pdata0[2] / 255 + pdata1[2];
              int opb2 = o1 * pdata0[3] / 255 + pdata1[3];
              *presult = (byte) Math.Max(o0 * *pdata1 / 255 + *pdata0, o1 * *pdata0 / 255 + *pdata1);
              presult[1] = opa0 >= opb0 ? (byte) opa0 : (byte) opb0;
              presult[2] = opa1 >= opb1 ? (byte) opa1 : (byte) opb1;
              presult[3] = opa2 >= opb2 ? (byte) opa2 : (byte) opb2;
              pdata0 += 4;
              pdata1 += 4;
              presult += 4;
            }
          }
          break;
      }

      // Unlocking mirrors the locking above: the second input is unlocked only when it was locked
      // separately.
      compatSrc0.UnlockBits(data0);
      if (!object.ReferenceEquals(compatSrc1, compatSrc0))
        compatSrc1.UnlockBits(data1);
      result.UnlockBits(dataresult);
      // Each compatible bitmap is handed back together with the source it was made from.
      DisposeCompatibleBitmap(compatSrc0, sources[0]);
      DisposeCompatibleBitmap(compatSrc1, sources[1]);
      return result;
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
    internal override void GetObjectData(SerializationInfo info, StreamingContext context) {
      // The base state is written first; the "mode" key must match the one read in the
      // serialization constructor.
      base.GetObjectData(info, context);
      info.AddValue("mode", _mode);
    }

    internal override bool HasValidInputCount() {
      // Apply reads In and Inputs[1], so at least two inputs are needed.
      return Inputs.Count >= 2;
    }

    internal override int InputCount {
      get { return 2; }
    }

    /// <include file="examples.xml" path='docs/methods/method[@name="ToString (*)"]/doc/*'/>
    public override string ToString() {
      // The enum name is appended, e.g. "Blend (Multiply)".
      return "Blend (" + _mode + ")";
    }

    /// <summary>
    /// Normal unless set otherwise, through the parameterless constructor.
    /// </summary>
    BlendMode _mode;
  }
}
