using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Filters
{
	/// <summary>
	/// Blurs its input with a gaussian of the given standard deviations (in the space of the
	/// object), approximated by three successive box blurs in each direction.
	/// </summary>
	[Serializable]
	public sealed class FeGaussianBlur : FilterEffect
	{
		private float _deviationX;
		private float _deviationY;

		/// <summary>
		/// Creates a new FeGaussianBlur that does not blur.
		/// </summary>
		public FeGaussianBlur()
		{
		}

		internal FeGaussianBlur(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_deviationX = info.GetSingle("deviationX");
			_deviationY = info.GetSingle("deviationY");
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		internal override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviationX", _deviationX);
			info.AddValue("deviationY", _deviationY);
		}

		/// <summary>
		/// The standard deviation of the blur along the x axis.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[DefaultValue(0f)]
		public float DeviationX
		{
			get { return _deviationX; }
			set
			{
				if (_deviationX != value)
				{
					OnChanging(StyleChangeType.Bounds);
					_deviationX = value;
					OnChanged(StyleChangeType.Bounds);
				}
			}
		}

		/// <summary>
		/// The standard deviation of the blur along the y axis.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[DefaultValue(0f)]
		public float DeviationY
		{
			get { return _deviationY; }
			set
			{
				if (_deviationY != value)
				{
					OnChanging(StyleChangeType.Bounds);
					_deviationY = value;
					OnChanged(StyleChangeType.Bounds);
				}
			}
		}

		/// <summary>
		/// Each pixel takes the input pixels within three deviations around it.
		/// </summary>
		internal override Rectangle2D GetDependencyRegion(FilterPaintContext context, Rectangle2D outRegion, int index)
		{
			outRegion.Inflate(3 * Math.Abs(_deviationX), 3 * Math.Abs(_deviationY));
			outRegion.Intersect(GetUserSpaceBounds(context));
			return outRegion;
		}

		internal override Bitmap Apply(FilterPaintContext context, Bitmap[] sources)
		{
			Rectangle roi = GetRegionOfInterest(context);
			if (sources.Length < 1 || sources[0] == null || roi.Width == 0 || roi.Height == 0)
				return null;
			Rectangle sourceRect = context.GetInputRegion(this, 0);
			Bitmap result = CreateCompatibleBitmap(sources[0], ref sourceRect, roi);
			Point2D dx = context.ToFilterUnits(new Point2D(_deviationX, 0));
			Point2D dy = context.ToFilterUnits(new Point2D(0, _deviationY));
			float sx = (float)Math.Sqrt(dx.X * dx.X + dx.Y * dx.Y);
			float sy = (float)Math.Sqrt(dy.X * dy.X + dy.Y * dy.Y);
			Rectangle rect = new Rectangle(0, 0, result.Width, result.Height);
			BitmapData data = result.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppPArgb);
			try
			{
				int stride = data.Stride;
				byte[] pixels = new byte[stride * data.Height];
				Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
				int boxX = GetBoxSize(sx);
				int boxY = GetBoxSize(sy);
				if (boxX > 1)
				{
					for (int i = 0; i < 3; i++)
						BoxBlur(pixels, result.Width, result.Height, 4, stride, boxX, i);
				}
				if (boxY > 1)
				{
					for (int i = 0; i < 3; i++)
						BoxBlur(pixels, result.Height, result.Width, stride, 4, boxY, i);
				}
				Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
			}
			finally
			{
				result.UnlockBits(data);
			}
			return result;
		}

		/// <summary>
		/// The size of the box whose three passes approach a gaussian of deviation
		/// <paramref name="deviation"/> (in pixels).
		/// </summary>
		private static int GetBoxSize(float deviation)
		{
			return (int)Math.Floor(deviation * 3 * Math.Sqrt(2 * Math.PI) / 4 + 0.5);
		}

		/// <summary>
		/// One box blur pass along lines of <paramref name="length"/> pixels
		/// (<paramref name="step"/> bytes apart), for <paramref name="lines"/> lines
		/// (<paramref name="lineStep"/> bytes apart). An even box is centred half a pixel left on
		/// the first pass and half a pixel right on the second, and the third pass is one pixel
		/// wider.
		/// </summary>
		private static void BoxBlur(byte[] pixels, int length, int lines, int step, int lineStep, int box, int pass)
		{
			int before;
			int after;
			if (box % 2 == 1)
			{
				before = after = box / 2;
			}
			else if (pass == 0)
			{
				before = box / 2;
				after = box / 2 - 1;
			}
			else if (pass == 1)
			{
				before = box / 2 - 1;
				after = box / 2;
			}
			else
			{
				before = after = box / 2;
				box++;
			}
			int[] line = new int[length * 4];
			for (int l = 0; l < lines; l++)
			{
				int start = l * lineStep;
				for (int i = 0; i < length; i++)
				{
					for (int c = 0; c < 4; c++)
						line[i * 4 + c] = pixels[start + i * step + c];
				}
				int[] sum = new int[4];
				for (int i = -before; i <= after; i++)
				{
					if (i >= 0 && i < length)
					{
						for (int c = 0; c < 4; c++)
							sum[c] += line[i * 4 + c];
					}
				}
				for (int i = 0; i < length; i++)
				{
					for (int c = 0; c < 4; c++)
						pixels[start + i * step + c] = (byte)(sum[c] / box);
					int outIndex = i - before;
					int inIndex = i + after + 1;
					for (int c = 0; c < 4; c++)
					{
						if (outIndex >= 0)
							sum[c] -= line[outIndex * 4 + c];
						if (inIndex < length)
							sum[c] += line[inIndex * 4 + c];
					}
				}
			}
		}

		public override string ToString()
		{
			return "GaussianBlur(" + _deviationX + "," + _deviationY + ")";
		}
	}
}
