using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Filters;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// An image effect of a <see cref="Filter"/>: it computes an image (in device pixels) from
	/// the images of its inputs. An effect without input takes the image of the effect before it
	/// in the filter, or the drawn object for the first effect.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(FilterEffectConverter))]
	public abstract class FilterEffect : StyleBase, ISerializable
	{
		private InputCollection _inputs;
		[NonSerialized]
		private Filter _filter;

		protected FilterEffect()
		{
			_inputs = new InputCollection(this);
		}

		internal FilterEffect(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_inputs = new InputCollection(this);
			FilterEffect[] inputs = (FilterEffect[])info.GetValue("inputs", typeof(FilterEffect[]));
			if (inputs != null)
				_inputs.AddRange(inputs);
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		internal override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("inputs", _inputs.ToArray());
		}

		/// <summary>
		/// The filter the effect belongs to.
		/// </summary>
		internal Filter Filter
		{
			get { return _filter; }
			set { _filter = value; }
		}

		/// <summary>
		/// The effects whose images this one uses.
		/// </summary>
		[LocalizedCategory("Inputs")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual Collection<FilterEffect> Inputs
		{
			get { return _inputs; }
		}

		/// <summary>
		/// The first input (null: the image of the effect before this one).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual FilterEffect In
		{
			get { return _inputs.Count > 0 ? _inputs[0] : null; }
			set
			{
				if (value == In)
					return;
				if (value == null)
					_inputs.RemoveAt(0);
				else if (_inputs.Count > 0)
					_inputs[0] = value;
				else
					_inputs.Add(value);
			}
		}

		/// <summary>
		/// The most inputs the effect uses.
		/// </summary>
		internal virtual int InputCount
		{
			get { return 1; }
		}

		internal virtual bool HasValidInputCount()
		{
			return _inputs.Count <= InputCount;
		}

		/// <summary>
		/// Computes the image of the effect, over <see cref="GetRegionOfInterest"/>, from the
		/// images of its inputs (each over the region of interest of its input).
		/// </summary>
		internal abstract Bitmap Apply(FilterPaintContext context, Bitmap[] sources);

		/// <summary>
		/// The area (in the space of the object) of input <paramref name="index"/> the effect
		/// needs to compute <paramref name="outRegion"/>.
		/// </summary>
		internal virtual Rectangle2D GetDependencyRegion(FilterPaintContext context, Rectangle2D outRegion, int index)
		{
			return outRegion;
		}

		/// <summary>
		/// The area (in the space of the object) of the image of the effect that changes when
		/// <paramref name="outRegion"/> of its input changes.
		/// </summary>
		internal virtual Rectangle2D GetDirtyRegion(FilterPaintContext context, Rectangle2D outRegion)
		{
			return outRegion;
		}

		public override object Clone()
		{
			FilterEffect clone = (FilterEffect)base.Clone();
			clone._inputs = new InputCollection(clone);
			clone._inputs.AddRange(_inputs);
			return clone;
		}

		/// <summary>
		/// The pixels of the image of the effect.
		/// </summary>
		internal Rectangle GetRegionOfInterest(FilterPaintContext context)
		{
			return context.GetRegionOfInterest(this);
		}

		/// <summary>
		/// The pixels of the whole filter region.
		/// </summary>
		internal Rectangle GetBounds(FilterPaintContext context)
		{
			return context.Bounds;
		}

		/// <summary>
		/// The filter region, in the space of the object.
		/// </summary>
		internal Rectangle2D GetUserSpaceBounds(FilterPaintContext context)
		{
			return context.UserBounds;
		}

		/// <summary>
		/// A premultiplied ARGB bitmap of the size of <paramref name="destRect"/> holding the part
		/// of <paramref name="source"/> (whose pixels are <paramref name="sourceRect"/>) that
		/// falls in it; <paramref name="sourceRect"/> becomes the rectangle of
		/// <paramref name="destRect"/> in the result. A null source gives a transparent bitmap.
		/// </summary>
		internal static Bitmap CreateCompatibleBitmap(Bitmap source, ref Rectangle sourceRect, Rectangle destRect)
		{
			Bitmap result = new Bitmap(Math.Max(1, destRect.Width), Math.Max(1, destRect.Height), PixelFormat.Format32bppPArgb);
			if (source != null)
			{
				using (Graphics g = Graphics.FromImage(result))
				{
					g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
					g.DrawImageUnscaled(source, sourceRect.X - destRect.X, sourceRect.Y - destRect.Y);
				}
			}
			sourceRect = new Rectangle(0, 0, result.Width, result.Height);
			return result;
		}

		internal static void DisposeCompatibleBitmap(Bitmap bitmap, Bitmap source)
		{
			if (bitmap != null && bitmap != source)
				bitmap.Dispose();
		}

		internal static unsafe byte* GetRowStartData(BitmapData data, int y)
		{
			return (byte*)data.Scan0 + y * data.Stride;
		}

		internal static unsafe void memcpy(byte* dst, byte* src, int count)
		{
			for (int i = 0; i < count; i++)
				dst[i] = src[i];
		}

		internal static unsafe void memset(byte* dst, int value, int count)
		{
			byte b = (byte)value;
			for (int i = 0; i < count; i++)
				dst[i] = b;
		}

		/// <summary>
		/// The inputs of an effect; a change of the list is a change of the effect.
		/// </summary>
		private class InputCollection : Collection<FilterEffect>
		{
			private FilterEffect _owner;

			internal InputCollection(FilterEffect owner)
			{
				_owner = owner;
			}

			protected override void InsertItems(int index, IEnumerable<FilterEffect> collection)
			{
				_owner.OnChanging(StyleChangeType.Bounds);
				base.InsertItems(index, collection);
				_owner.OnChanged(StyleChangeType.Bounds);
			}

			protected override void RemoveItems(int index, int count)
			{
				_owner.OnChanging(StyleChangeType.Bounds);
				base.RemoveItems(index, count);
				_owner.OnChanged(StyleChangeType.Bounds);
			}

			protected override void ClearItems()
			{
				_owner.OnChanging(StyleChangeType.Bounds);
				base.ClearItems();
				_owner.OnChanged(StyleChangeType.Bounds);
			}

			protected override void SetItem(int index, FilterEffect item)
			{
				_owner.OnChanging(StyleChangeType.Bounds);
				base.SetItem(index, item);
				_owner.OnChanged(StyleChangeType.Bounds);
			}
		}
	}

}

namespace ILOG.Diagrammer.Filters
{
	/// <summary>
	/// What the effects of a filter share while the filter paints an object: the transform
	/// from the space of the object to device pixels, the filter region, the image of the drawn
	/// object, and the images and regions of the effects computed so far.
	/// </summary>
	internal sealed class FilterPaintContext : IDisposable
	{
		private Filter _filter;
		private GraphicObject _object;
		private DrawingContext _drawingContext;
		private Transform _transform;
		private System.Drawing.Drawing2D.Matrix _matrix;
		private Rectangle2D _userBounds;
		private Rectangle _bounds;
		private Bitmap _source;
		private Bitmap _sourceAlpha;
		private Dictionary<FilterEffect, Bitmap> _results = new Dictionary<FilterEffect, Bitmap>();
		private Dictionary<FilterEffect, Rectangle> _regions;
		private bool _sourceDrawnOnTop;

		internal FilterPaintContext(Filter filter, GraphicObject obj, DrawingContext drawingContext, Transform transform, Rectangle2D userBounds, Rectangle bounds)
		{
			_filter = filter;
			_object = obj;
			_drawingContext = drawingContext;
			_transform = transform;
			_matrix = transform.ToMatrix();
			_userBounds = userBounds;
			_bounds = bounds;
		}

		/// <summary>
		/// The transform from the space of the object to device pixels.
		/// </summary>
		internal System.Drawing.Drawing2D.Matrix Transform
		{
			get { return _matrix; }
		}

		internal Rectangle Bounds
		{
			get { return _bounds; }
		}

		internal Rectangle2D UserBounds
		{
			get { return _userBounds; }
		}

		/// <summary>
		/// True when the drawn object is to be painted over the image of the filter (instead of
		/// being merged into it as a bitmap).
		/// </summary>
		internal bool SourceDrawnOnTop
		{
			get { return _sourceDrawnOnTop; }
		}

		/// <summary>
		/// A vector (a length) in the space of the object, in device pixels.
		/// </summary>
		internal Point2D ToFilterUnits(Point2D vector)
		{
			return _transform.TransformVector(vector);
		}

		/// <summary>
		/// True when the last effect merges the drawn object last: the object is then painted
		/// over the merged image rather than merged as a bitmap.
		/// </summary>
		internal bool RenderLastSourceGraphicOnMerge()
		{
			FilterEffect last = _filter.LastFilterEffect;
			if (last == null || last.Inputs.Count == 0 || !(last.Inputs[last.Inputs.Count - 1] is FeSourceGraphic))
				return false;
			_sourceDrawnOnTop = true;
			return true;
		}

		/// <summary>
		/// The pixels an effect must compute: those its consumers need, within the filter
		/// region.
		/// </summary>
		internal Rectangle GetRegionOfInterest(FilterEffect effect)
		{
			if (_regions == null)
				ComputeRegions();
			Rectangle r;
			if (_regions.TryGetValue(effect, out r))
				return r;
			return _bounds;
		}

		private void ComputeRegions()
		{
			_regions = new Dictionary<FilterEffect, Rectangle>();
			Dictionary<FilterEffect, Rectangle2D> user = new Dictionary<FilterEffect, Rectangle2D>();
			FilterEffect last = _filter.LastFilterEffect;
			if (last != null)
				Propagate(last, _userBounds, user);
			foreach (KeyValuePair<FilterEffect, Rectangle2D> pair in user)
			{
				Rectangle r = Util.DrawUtil.CropRectangle(_transform.TransformRectangle(pair.Value));
				r.Intersect(_bounds);
				_regions[pair.Key] = r;
			}
		}

		private void Propagate(FilterEffect effect, Rectangle2D region, Dictionary<FilterEffect, Rectangle2D> user)
		{
			Rectangle2D old;
			if (user.TryGetValue(effect, out old))
			{
				Rectangle2D union = Rectangle2D.Union(old, region);
				if (union == old)
					return;
				region = union;
			}
			user[effect] = region;
			FilterEffect[] inputs = GetInputs(effect);
			for (int i = 0; i < inputs.Length; i++)
			{
				if (inputs[i] != null)
					Propagate(inputs[i], effect.GetDependencyRegion(this, region, i), user);
			}
		}

		/// <summary>
		/// The inputs of an effect, the implicit one included (the effect before it, or null for
		/// the drawn object).
		/// </summary>
		private FilterEffect[] GetInputs(FilterEffect effect)
		{
			if (effect is FeSourceGraphic || effect is FeSourceAlpha)
				return new FilterEffect[0];
			if (effect.Inputs.Count > 0)
				return effect.Inputs.ToArray();
			int index = _filter.Effects.IndexOf(effect);
			return new FilterEffect[] { index > 0 ? _filter.Effects[index - 1] : null };
		}

		/// <summary>
		/// The pixels of the image of input <paramref name="index"/> of an effect.
		/// </summary>
		internal Rectangle GetInputRegion(FilterEffect effect, int index)
		{
			FilterEffect[] inputs = GetInputs(effect);
			if (index >= inputs.Length || inputs[index] == null)
				return _bounds;
			return GetRegionOfInterest(inputs[index]);
		}

		/// <summary>
		/// The part of <paramref name="image"/> (over the filter region) in the region of
		/// interest of <paramref name="effect"/>.
		/// </summary>
		internal Bitmap CropToRegionOfInterest(FilterEffect effect, Bitmap image)
		{
			Rectangle roi = GetRegionOfInterest(effect);
			if (roi.Width == 0 || roi.Height == 0)
				return null;
			Rectangle sourceRect = _bounds;
			return FilterEffect.CreateCompatibleBitmap(image, ref sourceRect, roi);
		}

		/// <summary>
		/// The image of an effect (null input: the drawn object).
		/// </summary>
		internal Bitmap Evaluate(FilterEffect effect)
		{
			if (effect == null)
				return GetSourceGraphic();
			Bitmap result;
			if (_results.TryGetValue(effect, out result))
				return result;
			FilterEffect[] inputs = GetInputs(effect);
			Bitmap[] sources = new Bitmap[inputs.Length];
			for (int i = 0; i < inputs.Length; i++)
				sources[i] = Evaluate(inputs[i]);
			result = effect.Apply(this, sources);
			_results[effect] = result;
			return result;
		}

		/// <summary>
		/// The drawn object, over the filter region.
		/// </summary>
		internal Bitmap GetSourceGraphic()
		{
			if (_source == null)
			{
				_source = new Bitmap(Math.Max(1, _bounds.Width), Math.Max(1, _bounds.Height), PixelFormat.Format32bppPArgb);
				using (Graphics g = Graphics.FromImage(_source))
				{
					g.SmoothingMode = _drawingContext.Graphics.SmoothingMode;
					g.TextRenderingHint = _drawingContext.Graphics.TextRenderingHint;
					g.TranslateTransform(-_bounds.X, -_bounds.Y);
					using (System.Drawing.Drawing2D.Matrix m = _drawingContext.Transform.ToMatrix())
					{
						g.MultiplyTransform(m);
					}
					using (DrawingContext context = new DrawingContext(g))
					{
						context.Root = _drawingContext.Root;
						context.PushGraphicObject(_object);
						try
						{
							_object.InternalPaint(context);
						}
						finally
						{
							context.PopGraphicObject();
						}
					}
				}
			}
			return _source;
		}

		/// <summary>
		/// The alpha channel of the drawn object (black where it is opaque).
		/// </summary>
		internal Bitmap GetSourceAlpha()
		{
			if (_sourceAlpha == null)
			{
				Bitmap source = GetSourceGraphic();
				_sourceAlpha = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppPArgb);
				BitmapHelper.Map(source, _sourceAlpha, delegate(ref byte b, ref byte g, ref byte r, ref byte a)
				{
					b = 0;
					g = 0;
					r = 0;
				});
			}
			return _sourceAlpha;
		}

		public void Dispose()
		{
			foreach (Bitmap b in _results.Values)
			{
				if (b != null && b != _source && b != _sourceAlpha)
					b.Dispose();
			}
			if (_source != null)
				_source.Dispose();
			if (_sourceAlpha != null)
				_sourceAlpha.Dispose();
			_matrix.Dispose();
		}
	}

	/// <summary>
	/// Pixel loops over premultiplied ARGB bitmaps.
	/// </summary>
	internal static class BitmapHelper
	{
		internal delegate void PixelFunction(ref byte b, ref byte g, ref byte r, ref byte a);

		/// <summary>
		/// Copies <paramref name="source"/> into <paramref name="result"/> (of the same size),
		/// applying <paramref name="function"/> to each pixel.
		/// </summary>
		internal static void Map(Bitmap source, Bitmap result, PixelFunction function)
		{
			Rectangle rect = new Rectangle(0, 0, source.Width, source.Height);
			BitmapData src = source.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
			BitmapData dst = result.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
			try
			{
				int length = Math.Abs(src.Stride) * src.Height;
				byte[] pixels = new byte[length];
				System.Runtime.InteropServices.Marshal.Copy(src.Scan0, pixels, 0, length);
				for (int i = 0; i + 3 < length; i += 4)
					function(ref pixels[i], ref pixels[i + 1], ref pixels[i + 2], ref pixels[i + 3]);
				System.Runtime.InteropServices.Marshal.Copy(pixels, 0, dst.Scan0, length);
			}
			finally
			{
				source.UnlockBits(src);
				result.UnlockBits(dst);
			}
		}
	}
}
