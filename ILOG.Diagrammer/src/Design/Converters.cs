using System;
using System.CodeDom;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Text;

namespace ILOG.Diagrammer.Design
{
	/// <summary>
	/// Converts an array of floats to and from a list of numbers separated by the list
	/// separator of the culture (e.g. "3, 1").
	/// </summary>
	internal class FloatArrayConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);
			culture = culture ?? CultureInfo.CurrentCulture;
			string[] parts = text.Split(new string[] { culture.TextInfo.ListSeparator }, StringSplitOptions.RemoveEmptyEntries);
			float[] result = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				result[i] = float.Parse(parts[i].Trim(), culture);
			return result;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			float[] values = value as float[];
			if (destinationType == typeof(string) && values != null)
			{
				culture = culture ?? CultureInfo.CurrentCulture;
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < values.Length; i++)
				{
					if (i > 0)
						sb.Append(culture.TextInfo.ListSeparator).Append(' ');
					sb.Append(values[i].ToString(culture));
				}
				return sb.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Converts a fraction to and from a percentage ("50%" is 0.5); a number written without
	/// the percent sign is taken as the fraction itself.
	/// </summary>
	internal class FloatPercentConverter : SingleConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);
			text = text.Trim();
			culture = culture ?? CultureInfo.CurrentCulture;
			if (text.EndsWith("%"))
				return float.Parse(text.Substring(0, text.Length - 1).Trim(), culture) / 100f;
			return float.Parse(text, culture);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is float)
			{
				culture = culture ?? CultureInfo.CurrentCulture;
				return ((float)value * 100f).ToString(culture) + "%";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Converts a zoom factor to and from a percentage.
	/// </summary>
	internal class ZoomConverter : FloatPercentConverter
	{
	}

	/// <summary>
	/// Shows a stroke in the property grid as its color and width, with its properties below.
	/// </summary>
	internal class StrokeConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Stroke stroke = value as Stroke;
			if (destinationType == typeof(string) && stroke != null)
			{
				SolidFill fill = stroke.Fill as SolidFill;
				string color = fill != null ? fill.Color.Name : (stroke.Fill != null ? stroke.Fill.GetType().Name : "");
				return color + "; " + stroke.Width.ToString(culture ?? CultureInfo.CurrentCulture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Shows a text appearance in the property grid as its font, with its properties below.
	/// </summary>
	internal class TextAppearanceTypeConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			TextAppearance appearance = value as TextAppearance;
			if (destinationType == typeof(string) && appearance != null && appearance.Font != null)
				return appearance.Font.Name + "; " + appearance.Font.SizeInPoints.ToString(culture ?? CultureInfo.CurrentCulture) + "pt";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Converts a rectangle to and from text, the invalid rectangle being written
	/// "Unspecified" (the layout then chooses the region itself).
	/// </summary>
	internal class Rectangle2DConverterWithUnspecified : Rectangle2DConverter
	{
		internal const string Unspecified = "Unspecified";

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null && (text.Trim().Length == 0 || text.Trim() == Unspecified))
				return Rectangle2D.Invalid;
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Rectangle2D && ((Rectangle2D)value).IsInvalid)
				return Unspecified;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Converts a point to and from text, the invalid point being written "Unspecified".
	/// </summary>
	internal class Point2DConverterWithUnspecified : Point2DConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null && (text.Trim().Length == 0 || text.Trim() == Rectangle2DConverterWithUnspecified.Unspecified))
				return Point2D.Invalid;
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Point2D && ((Point2D)value).IsInvalid)
				return Rectangle2DConverterWithUnspecified.Unspecified;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Shows a provider a graph layout is given (e.g. its link connection box provider) in the
	/// property grid by the name of its type, "(none)" when there is none.
	/// </summary>
	internal class GraphLayoutGenericProviderConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value == null ? "(none)" : value.GetType().Name;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// The code of a designer for the objects of a type: the code the serializer of its base
	/// type (<paramref name="baseType"/>) writes.
	/// </summary>
	internal abstract class BaseTypeCodeDomSerializer : CodeDomSerializer
	{
		private Type _baseType;

		protected BaseTypeCodeDomSerializer(Type baseType)
		{
			_baseType = baseType;
		}

		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)manager.GetSerializer(_baseType, typeof(CodeDomSerializer));
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			CodeDomSerializer serializer = GetBaseSerializer(manager);
			return serializer != null ? serializer.Serialize(manager, value) : null;
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			CodeDomSerializer serializer = GetBaseSerializer(manager);
			return serializer != null ? serializer.Deserialize(manager, codeObject) : null;
		}
	}

	/// <summary>
	/// Writes the code of a graphic object as that of a component.
	/// </summary>
	internal class GraphicObjectCodeDomSerializer : BaseTypeCodeDomSerializer
	{
		public GraphicObjectCodeDomSerializer()
			: base(typeof(Component))
		{
		}
	}

	/// <summary>
	/// Writes the code of a style as that of a plain object (made through its type converter).
	/// </summary>
	internal class StyleBaseCodeDomSerializer : BaseTypeCodeDomSerializer
	{
		public StyleBaseCodeDomSerializer()
			: base(typeof(object))
		{
		}
	}

	/// <summary>
	/// Writes the code of a stroke as that of a plain object.
	/// </summary>
	internal class StrokeCodeDomSerializer : BaseTypeCodeDomSerializer
	{
		public StrokeCodeDomSerializer()
			: base(typeof(object))
		{
		}
	}
}

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Converts an opacity (0 transparent, 1 opaque) to and from a percentage.
	/// </summary>
	internal class OpacityConverter : ILOG.Diagrammer.Design.FloatPercentConverter
	{
	}

	/// <summary>
	/// Shows a graphic object in the property grid by its name, with its properties below.
	/// </summary>
	internal class GraphicObjectConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			GraphicObject obj = value as GraphicObject;
			if (destinationType == typeof(string) && obj != null)
			{
				if (obj.Site != null && !string.IsNullOrEmpty(obj.Site.Name))
					return obj.Site.Name;
				return obj.GetType().Name;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Reads and writes a stroke in the XML of a diagram, as a style.
	/// </summary>
	internal class StrokeSerializer : StyleBaseSerializer
	{
	}
}
