using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// The base class of the fills that blend from <see cref="StartColor"/> to
	/// <see cref="EndColor"/>, through the colors of <see cref="GradientStops"/>.
	/// </summary>
	[Serializable]
	public abstract class GradientFill : Fill
	{
		/// <summary>
		/// These defaults match the DefaultValue attributes on CoordinateSpace, BlendType and
		/// WrapMode.
		/// </summary>
		internal Color _startColor = Color.White;
		internal Color _endColor = Color.Black;
		internal GradientStopCollection _stops;
		private CoordinateSpace _coordinateSpace = CoordinateSpace.ObjectBBox;
		private BlendType _blendType = BlendType.Linear;
		private WrapMode _wrapMode = WrapMode.Clamp;

		protected GradientFill()
		{
			_stops = new GradientStopCollection(this);
		}

		protected GradientFill(Color startColor, Color endColor)
			: this()
		{
			_startColor = startColor;
			_endColor = endColor;
		}

		internal GradientFill(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The stops get a collection owned by this fill. The keys read here must match the
			// ones GetObjectData writes.
			_stops = new GradientStopCollection(this);
			_startColor = (Color)info.GetValue("startColor", typeof(Color));
			_endColor = (Color)info.GetValue("endColor", typeof(Color));
			_coordinateSpace = (CoordinateSpace)info.GetValue("coordinateSpace", typeof(CoordinateSpace));
			_blendType = (BlendType)info.GetValue("blendType", typeof(BlendType));
			_wrapMode = (WrapMode)info.GetValue("wrapMode", typeof(WrapMode));
			GradientStop[] stops = (GradientStop[])info.GetValue("stops", typeof(GradientStop[]));
			if (stops != null)
				_stops.AddRange(stops);
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		internal override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("startColor", _startColor);
			info.AddValue("endColor", _endColor);
			info.AddValue("coordinateSpace", _coordinateSpace);
			info.AddValue("blendType", _blendType);
			info.AddValue("wrapMode", _wrapMode);
			// Stops are written as an array. The serialization constructor reads them back into a
			// new collection.
			info.AddValue("stops", _stops.ToArray());
		}

		[LocalizedCategory("Colors"), Localizable(true)]
		public Color StartColor
		{
			get { return _startColor; }
			set
			{
				// Each setter checks mutability first, and notifies only on a real change:
				// Changing is raised before the field is written and Changed after.
				CheckMutable();
				if (_startColor != value)
				{
					StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
					OnChanging(args);
					_startColor = value;
					OnChanged(args);
				}
			}
		}

		[LocalizedCategory("Colors"), Localizable(true)]
		public Color EndColor
		{
			get { return _endColor; }
			set
			{
				CheckMutable();
				if (_endColor != value)
				{
					StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
					OnChanging(args);
					_endColor = value;
					OnChanged(args);
				}
			}
		}

		/// <summary>
		/// The colors between the start color (offset 0) and the end color (offset 1).
		/// </summary>
		[LocalizedCategory("Colors")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GradientStopCollection GradientStops
		{
			get { return _stops; }
		}

		/// <summary>
		/// Whether the geometry of the gradient is relative to the bounds of the filled object
		/// (0..1) or given in its space.
		/// </summary>
		[LocalizedCategory("Shape"), DefaultValue(CoordinateSpace.ObjectBBox)]
		public CoordinateSpace CoordinateSpace
		{
			get { return _coordinateSpace; }
			set
			{
				CheckMutable();
				if (_coordinateSpace != value)
				{
					StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
					OnChanging(args);
					_coordinateSpace = value;
					OnChanged(args);
				}
			}
		}

		[LocalizedCategory("Shape"), DefaultValue(BlendType.Linear)]
		public BlendType BlendType
		{
			get { return _blendType; }
			set
			{
				CheckMutable();
				if (_blendType != value)
				{
					StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
					OnChanging(args);
					_blendType = value;
					OnChanged(args);
				}
			}
		}

		[LocalizedCategory("Shape"), DefaultValue(WrapMode.Clamp)]
		public WrapMode WrapMode
		{
			get { return _wrapMode; }
			set
			{
				CheckMutable();
				if (_wrapMode != value)
				{
					StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
					OnChanging(args);
					_wrapMode = value;
					OnChanged(args);
				}
			}
		}

		/// <summary>
		/// The colors of the gradient with their positions: the start color at 0, the stops in
		/// the order of their offsets, the end color at 1.
		/// </summary>
		internal ColorBlend ComputeColorBlend()
		{
			// The sort works on a copy, so the list order, which Equals compares, stays as it is.
			// Among stops with equal offsets, List.Sort does not keep their order.
			List<GradientStop> stops = new List<GradientStop>(_stops);
			stops.Sort(delegate(GradientStop a, GradientStop b) { return a.Offset.CompareTo(b.Offset); });
			// Two extra slots hold the start and end colors. Stops at 0.7 and 0.2 give positions
			// [0, 0.2, 0.7, 1].
			ColorBlend blend = new ColorBlend(stops.Count + 2);
			Color[] colors = new Color[stops.Count + 2];
			float[] positions = new float[stops.Count + 2];
			colors[0] = GetTransparentColor(_startColor);
			positions[0] = 0f;
			for (int i = 0; i < stops.Count; i++)
			{
				colors[i + 1] = GetTransparentColor(stops[i].Color);
				// Offsets are clamped to 0..1. Clamping after sorting keeps the positions
				// ascending, so an offset of 1.5 is placed at 1.
				positions[i + 1] = Math.Max(0f, Math.Min(1f, stops[i].Offset));
			}
			colors[colors.Length - 1] = GetTransparentColor(_endColor);
			positions[positions.Length - 1] = 1f;
			blend.Colors = colors;
			blend.Positions = positions;
			return blend;
		}

		public override object Clone()
		{
			GradientFill clone = (GradientFill)base.Clone();
			// The clone's stops are new objects in a collection that reports to the clone. Editing
			// them neither changes nor notifies this fill.
			clone._stops = new GradientStopCollection(clone);
			foreach (GradientStop stop in _stops)
				clone._stops.Add(new GradientStop(stop.Color, stop.Offset));
			return clone;
		}

		public override int GetHashCode()
		{
			// Only base state and the two colors are hashed. Fills that are Equal always share
			// them, so equal fills hash alike.
			return base.GetHashCode() ^ _startColor.GetHashCode() ^ (_endColor.GetHashCode() << 3);
		}

		public override bool Equals(object obj)
		{
			GradientFill other = obj as GradientFill;
			if (other == null || !base.Equals(obj))
				return false;
			if (other._startColor != _startColor || other._endColor != _endColor || other._coordinateSpace != _coordinateSpace
				|| other._blendType != _blendType || other._wrapMode != _wrapMode || other._stops.Count != _stops.Count)
				return false;
			// Stops are compared by list position, so the same stops in another order make the
			// fills unequal.
			for (int i = 0; i < _stops.Count; i++)
			{
				if (!_stops[i].Equals(other._stops[i]))
					return false;
			}
			return true;
		}

		internal void OnStopsChanging()
		{
			// Every list edit passes here first, so an immutable fill is rejected before the list
			// changes.
			CheckMutable();
			OnChanging(new StyleChangeEventArgs(StyleChangeType.Appearance));
		}

		internal void OnStopsChanged()
		{
			OnChanged(new StyleChangeEventArgs(StyleChangeType.Appearance));
		}
	}

	/// <summary>
	/// A color of a gradient at an offset between 0 (the start) and 1 (the end).
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GradientStop
	{
		private Color _color;
		private float _offset;

		public GradientStop()
		{
		}

		public GradientStop(Color color, float offset)
		{
			_color = color;
			_offset = offset;
		}

		/// <summary>
		/// Setting Color or Offset on a stop raises no notification. Only changes to the collection
		/// notify the owning fill.
		/// </summary>
		public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}

		public float Offset
		{
			get { return _offset; }
			set { _offset = value; }
		}

		public override bool Equals(object obj)
		{
			GradientStop other = obj as GradientStop;
			return other != null && other._color == _color && other._offset == _offset;
		}

		public override int GetHashCode()
		{
			return _color.GetHashCode() ^ _offset.GetHashCode();
		}
	}

	/// <summary>
	/// The stops of a gradient fill; a change of the list is a change of the fill.
	/// </summary>
	public class GradientStopCollection : Util.Collection<GradientStop>
	{
		private GradientFill _owner;

		internal GradientStopCollection(GradientFill owner)
		{
			_owner = owner;
		}

		protected override void InsertItems(int index, IEnumerable<GradientStop> collection)
		{
			// Every edit is bracketed by the owner's Changing and Changed notifications.
			_owner.OnStopsChanging();
			base.InsertItems(index, collection);
			_owner.OnStopsChanged();
		}

		protected override void RemoveItems(int index, int count)
		{
			_owner.OnStopsChanging();
			base.RemoveItems(index, count);
			_owner.OnStopsChanged();
		}

		protected override void ClearItems()
		{
			_owner.OnStopsChanging();
			base.ClearItems();
			_owner.OnStopsChanged();
		}

		protected override void SetItem(int index, GradientStop item)
		{
			_owner.OnStopsChanging();
			base.SetItem(index, item);
			_owner.OnStopsChanged();
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			_owner.OnStopsChanging();
			base.MoveItem(oldIndex, newIndex);
			_owner.OnStopsChanged();
		}
	}
}
