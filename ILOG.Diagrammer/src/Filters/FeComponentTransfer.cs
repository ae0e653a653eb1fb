using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Filters
{
	/// <summary>
	/// The kind of a transfer function of an <see cref="FeComponentTransfer"/>.
	/// </summary>
	public enum FeComponentTransferFuncType
	{
		/// <summary>The component is left as it is.</summary>
		Identity,
		/// <summary>The component C becomes Slope * C.</summary>
		Linear
	}

	/// <summary>
	/// A transfer function of one color component.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class FeFunc
	{
		private FeComponentTransferFuncType _type;
		private float _slope = 1f;
		[NonSerialized]
		private FeComponentTransfer _owner;

		internal FeFunc(FeComponentTransfer owner)
		{
			_owner = owner;
		}

		internal FeComponentTransfer Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// The kind of the function.
		/// </summary>
		[DefaultValue(FeComponentTransferFuncType.Identity)]
		public FeComponentTransferFuncType Type
		{
			get { return _type; }
			set
			{
				if (_type != value)
				{
					_owner.OnFunctionChanging();
					_type = value;
					_owner.OnFunctionChanged();
				}
			}
		}

		/// <summary>
		/// The slope of a <see cref="FeComponentTransferFuncType.Linear"/> function.
		/// </summary>
		[DefaultValue(1f)]
		public float Slope
		{
			get { return _slope; }
			set
			{
				if (_slope != value)
				{
					_owner.OnFunctionChanging();
					_slope = value;
					_owner.OnFunctionChanged();
				}
			}
		}

		internal FeFunc Clone()
		{
			return (FeFunc)MemberwiseClone();
		}

		/// <summary>
		/// The value of the function for a component (0..1).
		/// </summary>
		internal float Apply(float c)
		{
			if (_type == FeComponentTransferFuncType.Linear)
				c = _slope * c;
			return Math.Max(0f, Math.Min(1f, c));
		}

		public override string ToString()
		{
			return _type == FeComponentTransferFuncType.Linear ? "Linear(" + _slope + ")" : _type.ToString();
		}
	}

	/// <summary>
	/// Changes the components of each pixel of its input through transfer functions.
	/// </summary>
	[Serializable]
	public sealed class FeComponentTransfer : FilterEffect
	{
		private FeFunc _funcA;

		/// <summary>
		/// Creates a new FeComponentTransfer whose functions are identities.
		/// </summary>
		public FeComponentTransfer()
		{
			_funcA = new FeFunc(this);
		}

		internal FeComponentTransfer(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_funcA = (FeFunc)info.GetValue("funcA", typeof(FeFunc));
			_funcA.Owner = this;
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		internal override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("funcA", _funcA);
		}

		/// <summary>
		/// The transfer function of the alpha component.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FeFunc FeFuncA
		{
			get { return _funcA; }
		}

		internal void OnFunctionChanging()
		{
			CheckMutable();
			OnChanging(StyleChangeType.Appearance);
		}

		internal void OnFunctionChanged()
		{
			OnChanged(StyleChangeType.Appearance);
		}

		public override object Clone()
		{
			FeComponentTransfer clone = (FeComponentTransfer)base.Clone();
			clone._funcA = _funcA.Clone();
			clone._funcA.Owner = clone;
			return clone;
		}

		internal override Bitmap Apply(FilterPaintContext context, Bitmap[] sources)
		{
			Rectangle roi = GetRegionOfInterest(context);
			if (sources.Length < 1 || sources[0] == null || roi.Width == 0 || roi.Height == 0)
				return null;
			Rectangle sourceRect = context.GetInputRegion(this, 0);
			Bitmap input = CreateCompatibleBitmap(sources[0], ref sourceRect, roi);
			Bitmap result = new Bitmap(input.Width, input.Height, PixelFormat.Format32bppPArgb);
			FeFunc func = _funcA;
			BitmapHelper.Map(input, result, delegate(ref byte b, ref byte g, ref byte r, ref byte a)
			{
				if (a == 0)
					return;
				float alpha = func.Apply(a / 255f);
				float k = alpha * 255f / a;
				b = (byte)Math.Min(255f, b * k + 0.5f);
				g = (byte)Math.Min(255f, g * k + 0.5f);
				r = (byte)Math.Min(255f, r * k + 0.5f);
				a = (byte)(alpha * 255f + 0.5f);
			});
			input.Dispose();
			return result;
		}

		public override string ToString()
		{
			return "ComponentTransfer";
		}
	}
}
