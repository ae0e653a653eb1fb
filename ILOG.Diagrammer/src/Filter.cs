using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Filters;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// A chain of image effects (<see cref="Effects"/>) applied to a graphic object when it is
	/// painted, as SVG filters are: the object is drawn into a bitmap covering
	/// <see cref="FilterRegion"/>, each effect computes its image from its inputs (by default the
	/// result of the effect before it, or the drawn object for the first one), and the image of
	/// the last effect is painted in place of the object.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(FilterConverter))]
	public class Filter : StyleBase, ISerializable
	{
		private static readonly Rectangle2D _defaultFilterRegion = new Rectangle2D(-0.1f, -0.1f, 1.2f, 1.2f);

		private FilterEffectCollection _effects;
		private Rectangle2D _filterRegion = _defaultFilterRegion;
		private CoordinateSpace _filterUnits = CoordinateSpace.ObjectBBox;

		public Filter()
		{
			_effects = new FilterEffectCollection(this);
		}

		internal Filter(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_effects = new FilterEffectCollection(this);
			_filterRegion = (Rectangle2D)info.GetValue("filterRegion", typeof(Rectangle2D));
			_filterUnits = (CoordinateSpace)info.GetValue("filterUnits", typeof(CoordinateSpace));
			FilterEffect[] effects = (FilterEffect[])info.GetValue("effects", typeof(FilterEffect[]));
			if (effects != null)
				_effects.AddRange(effects);
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		internal override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("filterRegion", _filterRegion);
			info.AddValue("filterUnits", _filterUnits);
			info.AddValue("effects", _effects.ToArray());
		}

		/// <summary>
		/// The effects, in the order they are computed.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Collection<FilterEffect> Effects
		{
			get { return _effects; }
		}

		/// <summary>
		/// The area the filter paints, relative to the bounds of the object (0..1) when
		/// <see cref="FilterUnits"/> is ObjectBBox, in the space of the object otherwise.
		/// </summary>
		[LocalizedCategory("Appearance")]
		public Rectangle2D FilterRegion
		{
			get { return _filterRegion; }
			set
			{
				CheckMutable();
				if (value != _filterRegion)
				{
					OnChanging(StyleChangeType.Bounds);
					_filterRegion = value;
					OnChanged(StyleChangeType.Bounds);
				}
			}
		}

		[LocalizedCategory("Appearance"), DefaultValue(CoordinateSpace.ObjectBBox)]
		public CoordinateSpace FilterUnits
		{
			get { return _filterUnits; }
			set
			{
				CheckMutable();
				if (value != _filterUnits)
				{
					OnChanging(StyleChangeType.Bounds);
					_filterUnits = value;
					OnChanged(StyleChangeType.Bounds);
				}
			}
		}

		/// <summary>
		/// The effect whose image is painted.
		/// </summary>
		internal FilterEffect LastFilterEffect
		{
			get { return _effects.Count > 0 ? _effects[_effects.Count - 1] : null; }
		}

		/// <summary>
		/// True when the filter can be applied: it has effects with the inputs they need, and a
		/// region that is not empty.
		/// </summary>
		public bool IsWellSpecified()
		{
			if (_effects.Count == 0 || _filterRegion.IsInvalid || _filterRegion.IsEmpty)
				return false;
			foreach (FilterEffect effect in _effects)
			{
				if (!effect.HasValidInputCount())
					return false;
			}
			return true;
		}

		/// <summary>
		/// The area the filter paints for <paramref name="obj"/>, in the space of its geometry.
		/// </summary>
		public Rectangle2D GetBounds(GraphicObject obj)
		{
			if (_filterUnits == CoordinateSpace.UserSpaceOnUse)
				return _filterRegion;
			Rectangle2D bbox = obj.GetBoundsForFilter();
			return new Rectangle2D(bbox.X + _filterRegion.X * bbox.Width, bbox.Y + _filterRegion.Y * bbox.Height,
				_filterRegion.Width * bbox.Width, _filterRegion.Height * bbox.Height);
		}

		/// <summary>
		/// Paints <paramref name="obj"/> through the filter.
		/// </summary>
		public void Draw(GraphicObject obj, DrawingContext context)
		{
			Transform t = obj.Transform * context.Transform;
			Rectangle2D userBounds = GetBounds(obj);
			Rectangle region = Util.DrawUtil.CropRectangle(t.TransformRectangle(userBounds));
			Rectangle clip;
			using (Matrix m = context.Graphics.Transform)
			{
				// The visible clip is in the current world space; the region is in device space.
				RectangleF visible = context.Graphics.VisibleClipBounds;
				PointF[] pts = new PointF[] { new PointF(visible.Left, visible.Top), new PointF(visible.Right, visible.Bottom) };
				m.TransformPoints(pts);
				clip = Rectangle.FromLTRB((int)Math.Floor(Math.Min(pts[0].X, pts[1].X)), (int)Math.Floor(Math.Min(pts[0].Y, pts[1].Y)),
					(int)Math.Ceiling(Math.Max(pts[0].X, pts[1].X)), (int)Math.Ceiling(Math.Max(pts[0].Y, pts[1].Y)));
			}
			region.Intersect(clip);
			if (region.Width <= 0 || region.Height <= 0)
				return;
			using (FilterPaintContext filterContext = new FilterPaintContext(this, obj, context, t, userBounds, region))
			{
				Bitmap result = filterContext.Evaluate(LastFilterEffect);
				GraphicsState state = context.Graphics.Save();
				try
				{
					context.Graphics.ResetTransform();
					if (result != null)
					{
						Rectangle roi = LastFilterEffect.GetRegionOfInterest(filterContext);
						context.Graphics.DrawImageUnscaled(result, roi.X, roi.Y);
					}
				}
				finally
				{
					context.Graphics.Restore(state);
				}
				if (filterContext.SourceDrawnOnTop)
				{
					context.PushGraphicObject(obj);
					try
					{
						obj.InternalPaint(context);
					}
					finally
					{
						context.PopGraphicObject();
					}
				}
			}
		}

		public override object Clone()
		{
			Filter clone = (Filter)base.Clone();
			clone._effects = new FilterEffectCollection(clone);
			foreach (FilterEffect effect in _effects)
				clone._effects.Add(effect);
			return clone;
		}

		internal void OnEffectsChanging()
		{
			CheckMutable();
			OnChanging(StyleChangeType.Bounds);
		}

		internal void OnEffectsChanged()
		{
			OnChanged(StyleChangeType.Bounds);
		}

		internal void EffectChanging(object sender, StyleChangeEventArgs e)
		{
			OnChanging(e.ChangeType);
		}

		internal void EffectChanged(object sender, StyleChangeEventArgs e)
		{
			OnChanged(e.ChangeType);
		}

		public override string ToString()
		{
			return "Filter (" + _effects.Count + ")";
		}

		/// <summary>
		/// The effects of a filter; they tell the filter of their changes.
		/// </summary>
		private class FilterEffectCollection : Collection<FilterEffect>
		{
			private Filter _owner;

			internal FilterEffectCollection(Filter owner)
			{
				_owner = owner;
			}

			protected override void InsertItems(int index, IEnumerable<FilterEffect> collection)
			{
				List<FilterEffect> effects = new List<FilterEffect>(collection);
				_owner.OnEffectsChanging();
				base.InsertItems(index, effects);
				foreach (FilterEffect effect in effects)
				{
					effect.Filter = _owner;
					effect.Changing += _owner.EffectChanging;
					effect.Changed += _owner.EffectChanged;
				}
				_owner.OnEffectsChanged();
			}

			protected override void RemoveItems(int index, int count)
			{
				_owner.OnEffectsChanging();
				for (int i = index; i < index + count; i++)
				{
					this[i].Changing -= _owner.EffectChanging;
					this[i].Changed -= _owner.EffectChanged;
				}
				base.RemoveItems(index, count);
				_owner.OnEffectsChanged();
			}

			protected override void ClearItems()
			{
				if (Count > 0)
					RemoveItems(0, Count);
			}

			protected override void SetItem(int index, FilterEffect item)
			{
				RemoveItems(index, 1);
				InsertItems(index, new FilterEffect[] { item });
			}
		}
	}
}
