using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// HatchFill defines the appearance of shape interiors as a rectangular array of
	/// background and foreground pixels defined using an array of colors and a style.
	/// </summary>
	[TypeConverter(typeof(HatchFillConverter))]
	[Serializable]
	public sealed class HatchFill : Fill, ISerializable
	{

		/// <summary>
		/// Constructs a 50% black and white hatch fill.
		/// </summary>
		public HatchFill()
			: this(HatchStyle.Percent50, Color.White, Color.Black, 1.0f)
		{
			// Do nothing more to construct
		}

		/// <summary>
		/// Constructs a hatch fill with a specified hatch style and colors.
		/// </summary>
		/// <param name="hatchStyle">The hatch style.</param>
		/// <param name="foreColor">The foreground color.</param>
		/// <param name="backColor">The background color.</param>
		public HatchFill(HatchStyle hatchStyle, Color foreColor, Color backColor)
			: this(hatchStyle, foreColor, backColor, 1.0f)
		{
			// Do nothing more to construct
		}

		/// <summary>
		/// Constructs a hatch fill with a specified hatch style and colors and opacity level.
		/// </summary>
		/// <param name="hatchStyle">The hatch style.</param>
		/// <param name="foreColor">The foreground color.</param>
		/// <param name="backColor">The background color.</param>
		/// <param name="opacity">The opacity level, which goes from 0 (transparent) to 1.0 (opaque)</param>
		public HatchFill(HatchStyle hatchStyle, Color foreColor, Color backColor, float opacity) : base(opacity)
		{
			_foreColor = foreColor;
			_backColor = backColor;
			_hatchStyle = hatchStyle;
		}

		/// <summary>
		/// Gets or sets the background color used by this fill.
		/// </summary>
		[Localizable(true)]
		[LocalizedCategory("Colors")]
		[LocalizedDescription("HatchFill_BackColorDescription")]
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				// The mutability check runs first. OnChanging fires before the field is assigned
				// and OnChanged after it, both with the same args. Assigning an equal value raises
				// neither event.
				CheckMutable();
				if (_backColor != value)
				{
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					OnChanging(e);
					_backColor = value;
					OnChanged(e);
				}
			}
		}

		/// <summary>
		/// Gets or sets the foreground color used by this fill.
		/// </summary>
		[Localizable(true)]
		[LocalizedCategory("Colors")]
		[LocalizedDescription("HatchFill_ForeColorDescription")]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				CheckMutable();
				if (_foreColor != value)
				{
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					OnChanging(e);
					_foreColor = value;
					OnChanged(e);
				}
			}
		}

		/// <summary>
		/// Gets or sets the hatch style used by this fill.
		/// </summary>
		[Localizable(true)]
		[LocalizedCategory("Style")]
		[LocalizedDescription("HatchFill_HatchStyleDescription")]
		public HatchStyle HatchStyle
		{
			get { return _hatchStyle; }
			set
			{
				CheckMutable();
				if (_hatchStyle != value)
				{
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					OnChanging(e);
					_hatchStyle = value;
					OnChanged(e);
				}
			}
		}

		/// <summary>
		/// Computes a hash code so instances of this class can be used as keys in hashtables.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			// XOR is symmetric, so swapping the fore and back colors gives the same hash; Equals
			// still tells the two apart. The base hash is included because Equals also requires
			// base equality.
			return (_foreColor.GetHashCode() ^ _backColor.GetHashCode() ^ _hatchStyle.GetHashCode() ^ base.GetHashCode());
		}

		/// <summary>
		/// Returns true if obj is equal to this hatch fill; false otherwise.
		/// </summary>
		/// <param name="obj">The other object to test for equality with this instance.</param>
		/// <returns>True if equal, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			// Equality needs both base.Equals and a HatchFill with the same colors and style. Any
			// other type gives false even if the base matches.
			bool b = base.Equals(obj);
			if (b && obj is HatchFill)
			{
				HatchFill sf = (HatchFill) obj;
				return ((sf._foreColor == _foreColor) && (sf._backColor == _backColor) && (sf._hatchStyle == _hatchStyle));
			}
			return false;
		}

		/// <summary>
		/// Returns the brush associated with this fill.
		/// </summary>
		/// <param name="bbox">The bounding box of the shape associated with this fill.</param>
		/// <param name="path">The path of the shape associated with this fill.</param>
		/// <returns>The brush.</returns>
		public override Brush GetBrush(Rectangle2D bbox, GraphicsPath path)
		{
			// A new HatchBrush is built on every call and handed to the caller. bbox and path are
			// not used, so the pattern is the same for any shape.
			Color color1 = GetTransparentColor(_foreColor);
			Color color2 = GetTransparentColor(_backColor);
			return new HatchBrush(_hatchStyle, color1, color2);
		}

		/// <summary>
		/// ToString returns the name of this hatch fill.
		/// </summary>
		/// <returns>This (HatchFill) will be returned.</returns>
		public override string ToString()
		{
			return "(HatchFill)";
		}

		#region Private members

		/* Constructor used for deserialization */
		private HatchFill(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Values are looked up by name, so read order doesn't matter. The keys must match
			// those written in GetObjectData.
			_hatchStyle = (HatchStyle)info.GetValue("hatchStyle", typeof(HatchStyle));
			_foreColor = (Color)info.GetValue("foreColor", typeof(Color));
			_backColor = (Color)info.GetValue("backColor", typeof(Color));
		}

		/// <summary>
		/// Callers without the SerializationFormatter permission fail the demand before any data is
		/// written.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		internal override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// These keys are read back by the private deserialization constructor. Renaming one
			// breaks reading of streams written before the change.
			info.AddValue("hatchStyle", HatchStyle);
			info.AddValue("foreColor", ForeColor);
			info.AddValue("backColor", BackColor);
		}

		private HatchStyle _hatchStyle;
		private Color _foreColor;
		private Color _backColor;
		#endregion
	}
}
