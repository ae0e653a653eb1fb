using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace ILOG.Diagrammer.Filters
{
	/// <summary>
	/// The drawn object itself, as the input of other effects.
	/// </summary>
	[Serializable]
	public sealed class FeSourceGraphic : FilterEffect
	{
		/// <summary>
		/// Creates a new FeSourceGraphic.
		/// </summary>
		public FeSourceGraphic()
		{
		}

		internal FeSourceGraphic(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		internal override int InputCount
		{
			get { return 0; }
		}

		internal override Bitmap Apply(FilterPaintContext context, Bitmap[] sources)
		{
			return context.CropToRegionOfInterest(this, context.GetSourceGraphic());
		}

		public override string ToString()
		{
			return "SourceGraphic";
		}
	}

	/// <summary>
	/// The alpha channel of the drawn object (black where the object is opaque), as the input
	/// of other effects.
	/// </summary>
	[Serializable]
	public sealed class FeSourceAlpha : FilterEffect
	{
		/// <summary>
		/// Creates a new FeSourceAlpha.
		/// </summary>
		public FeSourceAlpha()
		{
		}

		internal FeSourceAlpha(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		internal override int InputCount
		{
			get { return 0; }
		}

		internal override Bitmap Apply(FilterPaintContext context, Bitmap[] sources)
		{
			return context.CropToRegionOfInterest(this, context.GetSourceAlpha());
		}

		public override string ToString()
		{
			return "SourceAlpha";
		}
	}
}
