/*
 * Draws a graphic object with partial opacity by painting it into an offscreen bitmap that covers
 * only its visible part, then drawing that bitmap onto the target through a color matrix whose
 * alpha factor is the object's Opacity. The target's transform is saved first and restored in the
 * finally block, so callers see it unchanged even when drawing returns early or fails.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer 
{
	internal sealed class OpacityRenderer {

		/// <summary>
		/// Starts as the identity color matrix; each draw sets only Matrix33, the alpha scale, so
		/// colors pass through unchanged.
		/// </summary>
		private static readonly ColorMatrix _opacityMatrix = new ColorMatrix();

		public static void Draw(GraphicObject obj, DrawingContext context) {
			Graphics g = context.Graphics;

			Rectangle2D objectBounds = obj.GetRenderBounds(context.Transform);
			Matrix tmpMatrix = g.Transform;
			// The transform is cleared to read the visible clip in device pixels, then put back
			// before it is copied into the bitmap's transform.
			g.ResetTransform();

			try {
				Rectangle2D viewBounds = (Rectangle2D) g.VisibleClipBounds;
				g.Transform = tmpMatrix;
				// The clip is widened by 2 pixels on each side and the object bounds cut to it, so
				// the bitmap never covers far off-screen pixels.
				viewBounds.Inflate(2, 2);
				objectBounds.Intersect(viewBounds);
				// Moves the top-left of the cropped bounds to the bitmap origin; it is inverted
				// later to place the bitmap back at those bounds.
				using(Matrix translation = new Matrix(1, 0, 0, 1, -objectBounds.X, -objectBounds.Y)){
					// Rounding is necessary to avoid changin the transformation
				    // matrix, since it may cause a change in the rendering
					Rectangle r = DrawUtil.CropRectangle((RectangleF) objectBounds);
					int bitmapWidth = r.Width;
					int bitmapHeight = r.Height;
					// A zero width or height means nothing of the object is visible, so no bitmap
					// is created.
					if (bitmapWidth == 0 || bitmapHeight == 0) {
						return;
					}

					using (Bitmap bitmap = new Bitmap (bitmapWidth, bitmapHeight))
					{
						using (Graphics bitmapGraph = Graphics.FromImage (bitmap))
						{
							bitmapGraph.SetClip(new Rectangle(0, 0, bitmapWidth, bitmapHeight));
							// MultiplyTransform prepends by default, so object coordinates pass
							// through the object's own transform, then the target transform, then
							// this translation into bitmap space.
							bitmapGraph.MultiplyTransform(translation);
							bitmapGraph.MultiplyTransform(g.Transform);
							// The object's transform is applied only when it is invertible.
							if (obj.Transform.IsInvertible) {
								Matrix graphicTransformMatrix = obj.Transform.ToMatrix();
								try {
									bitmapGraph.MultiplyTransform(graphicTransformMatrix); 
								} finally {
									if (graphicTransformMatrix != null)
										graphicTransformMatrix.Dispose ();
								}
							}
							ClipPath clip = obj.Clip;
							if (clip != null) {
									Region clipRegion = clip.GetClipRegion();
								try {
								    bitmapGraph.IntersectClip(clipRegion);
								} finally {
									if (clipRegion != null)
										clipRegion.Dispose ();
								}
							}
							// Copies the target's pixel offset and smoothing modes so the
							// offscreen rendering matches what direct painting would produce.
							bitmapGraph.PixelOffsetMode = g.PixelOffsetMode;
							bitmapGraph.SmoothingMode = g.SmoothingMode;
							using (DrawingContext bitmapContext = new
									DrawingContext(bitmapGraph)) {
								obj.InternalPaint(bitmapContext);
							}

							ImageAttributes attributes = new ImageAttributes();
							_opacityMatrix.Matrix33 = obj.Opacity;
							attributes.SetColorMatrix(_opacityMatrix);
							// With the transform cleared and the inverted translation applied, the
							// bitmap lands at the cropped bounds in device pixels.
							g.ResetTransform();
							translation.Invert();
							g.MultiplyTransform(translation);
							g.DrawImage(bitmap, new Rectangle(0, 0, bitmapWidth, bitmapHeight), 0, 0, bitmapWidth, bitmapHeight, GraphicsUnit.Pixel, attributes);
						}
					}
				}
			} finally {
				g.Transform = tmpMatrix;
			}
		}
	}

}
