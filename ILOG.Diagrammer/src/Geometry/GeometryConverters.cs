using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Converts a value made of a few floats to and from text ("1,2,3,4" under the invariant
	/// culture; a single number gives every float the same value), and to an InstanceDescriptor
	/// over its constructor with one float per part.
	/// </summary>
	internal abstract class FloatListConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Create always receives exactly Count floats. GetValues must return them in the order
		/// Create takes them, so text written by ConvertTo reads back the same.
		/// </summary>
		protected abstract int Count { get; }
		protected abstract object Create(float[] values);
		protected abstract float[] GetValues(object value);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Text is split on the first character of the culture's list separator. One part fills
		/// every float, and exactly Count parts fill them in order; any other count throws. Under
		/// the invariant culture, "5" gives a Size2D of (5, 5), and "1,2,3" for a Rectangle2D
		/// throws.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null)
			{
				if (culture == null)
					culture = CultureInfo.InvariantCulture;
				string[] parts = s.Split(culture.TextInfo.ListSeparator[0]);
				float[] values = new float[Count];
				if (parts.Length == 1)
				{
					// Single.Parse throws a FormatException on a part that is not a number,
					// including an empty one such as "1,,2,3".
					float v = Single.Parse(parts[0], culture.NumberFormat);
					for (int i = 0; i < values.Length; i++)
						values[i] = v;
				}
				else if (parts.Length == Count)
				{
					for (int i = 0; i < values.Length; i++)
						values[i] = Single.Parse(parts[i], culture.NumberFormat);
				}
				else
				{
					throw new ArgumentException("Expected " + Count + " numbers: " + s);
				}
				return Create(values);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Strings and values of another type (for which GetValues returns null) fall through
			// to the base converter.
			if (value != null && value.GetType() != typeof(string))
			{
				float[] values = GetValues(value);
				if (values != null)
				{
					if (destinationType == typeof(string))
					{
						if (culture == null)
							culture = CultureInfo.InvariantCulture;
						string[] parts = new string[values.Length];
						for (int i = 0; i < values.Length; i++)
							parts[i] = values[i].ToString(culture.NumberFormat);
						// Under the invariant culture, a Size2D of (3, 4) becomes "3,4".
						return String.Join(culture.TextInfo.ListSeparator, parts);
					}
					if (destinationType == typeof(InstanceDescriptor))
					{
						Type[] types = new Type[values.Length];
						object[] args = new object[values.Length];
						for (int i = 0; i < values.Length; i++)
						{
							types[i] = typeof(float);
							args[i] = values[i];
						}
						// This needs a public constructor taking exactly one float per value.
						// Without one, the base converter handles the InstanceDescriptor request.
						ConstructorInfo ctor = value.GetType().GetConstructor(types);
						if (ctor != null)
							return new InstanceDescriptor(ctor, args);
					}
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	internal class Size2DConverter : FloatListConverter
	{
		protected override int Count { get { return 2; } }
		protected override object Create(float[] v) { return new Size2D(v[0], v[1]); }
		protected override float[] GetValues(object value)
		{
			if (!(value is Size2D)) return null;
			Size2D s = (Size2D)value;
			return new float[] { s.Width, s.Height };
		}
	}

	internal class Rectangle2DConverter : FloatListConverter
	{
		protected override int Count { get { return 4; } }
		protected override object Create(float[] v) { return new Rectangle2D(v[0], v[1], v[2], v[3]); }
		protected override float[] GetValues(object value)
		{
			if (!(value is Rectangle2D)) return null;
			Rectangle2D r = (Rectangle2D)value;
			return new float[] { r.X, r.Y, r.Width, r.Height };
		}
	}

	internal class MarginsConverter : FloatListConverter
	{
		protected override int Count { get { return 4; } }
		protected override object Create(float[] v) { return new Margins(v[0], v[1], v[2], v[3]); }
		protected override float[] GetValues(object value)
		{
			if (!(value is Margins)) return null;
			Margins m = (Margins)value;
			// The order is Left, Right, Top, Bottom, the same order Create passes to the
			// constructor.
			return new float[] { m.Left, m.Right, m.Top, m.Bottom };
		}
	}

	internal class CornerRadiusConverter : FloatListConverter
	{
		protected override int Count { get { return 4; } }
		protected override object Create(float[] v) { return new CornerRadius(v[0], v[1], v[2], v[3]); }
		protected override float[] GetValues(object value)
		{
			if (!(value is CornerRadius)) return null;
			CornerRadius c = (CornerRadius)value;
			// Clockwise from the top-left corner, the same order Create uses.
			return new float[] { c.TopLeft, c.TopRight, c.BottomRight, c.BottomLeft };
		}
	}

	internal class TransformConverter : FloatListConverter
	{
		protected override int Count { get { return 6; } }
		protected override object Create(float[] v) { return new Transform(v[0], v[1], v[2], v[3], v[4], v[5]); }
		protected override float[] GetValues(object value)
		{
			Transform t = value as Transform;
			if (t == null) return null;
			return new float[] { t.M11, t.M12, t.M21, t.M22, t.DX, t.DY };
		}
	}
}
