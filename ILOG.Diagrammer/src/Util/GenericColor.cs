using System;
using System.Drawing;

namespace ILOG.Diagrammer.Util
{
	/// <summary>
	/// A component of a <see cref="GenericColor"/>.
	/// </summary>
	internal enum ColorComponentType
	{
		Luminance
	}

	/// <summary>
	/// A color seen as hue, saturation and luminance (each 0..1) with an alpha, so that one of
	/// these can be changed alone.
	/// </summary>
	internal struct GenericColor
	{
		private float _alpha;
		private float _hue;
		private float _saturation;
		private float _luminance;

		internal static GenericColor FromColor(Color color)
		{
			GenericColor result = new GenericColor();
			result._alpha = color.A / 255f;
			float r = color.R / 255f, g = color.G / 255f, b = color.B / 255f;
			float max = Math.Max(r, Math.Max(g, b));
			float min = Math.Min(r, Math.Min(g, b));
			result._luminance = (max + min) / 2;
			// For a grey, max equals min, so hue and saturation stay 0. (128, 128, 128) gives
			// luminance 128/255, about 0.502.
			if (max == min)
				return result;
			float d = max - min;
			result._saturation = result._luminance > 0.5f ? d / (2 - max - min) : d / (max + min);
			float h;
			if (max == r)
				h = (g - b) / d + (g < b ? 6 : 0);
			else if (max == g)
				h = (b - r) / d + 2;
			else
				h = (r - g) / d + 4;
			// Dividing by 6 maps the sector value to 0..1. Pure green gives h = 2, so the hue is
			// 1/3.
			result._hue = h / 6;
			return result;
		}

		internal float GetColorComponent(ColorComponentType type)
		{
			return _luminance;
		}

		internal GenericColor SetColorComponent(ColorComponentType type, float value)
		{
			GenericColor result = this;
			// Values outside 0..1 are clamped. Every other component is copied from this instance
			// unchanged.
			result._luminance = Math.Max(0f, Math.Min(1f, value));
			return result;
		}

		internal Color ToColor()
		{
			float r, g, b;
			if (_saturation == 0)
			{
				r = g = b = _luminance;
			}
			else
			{
				float q = _luminance < 0.5f ? _luminance * (1 + _saturation) : _luminance + _saturation - _luminance * _saturation;
				float p = 2 * _luminance - q;
				r = HueToComponent(p, q, _hue + 1f / 3);
				g = HueToComponent(p, q, _hue);
				b = HueToComponent(p, q, _hue - 1f / 3);
			}
			return Color.FromArgb((int)Math.Round(_alpha * 255), (int)Math.Round(r * 255), (int)Math.Round(g * 255), (int)Math.Round(b * 255));
		}

		private static float HueToComponent(float p, float q, float t)
		{
			// The offsets of plus or minus 1/3 move t out of 0..1 by less than one period, so a
			// single wrap brings it back.
			if (t < 0)
				t += 1;
			if (t > 1)
				t -= 1;
			if (t < 1f / 6)
				return p + (q - p) * 6 * t;
			if (t < 0.5f)
				return q;
			if (t < 2f / 3)
				return p + (q - p) * (2f / 3 - t) * 6;
			return p;
		}
	}
}
