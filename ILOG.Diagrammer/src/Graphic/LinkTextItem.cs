using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// A text shown along a <see cref="Link"/>: where on the link (<see cref="Position"/>,
	/// <see cref="PositionType"/>), on which side and how far from it, and whether it turns
	/// with the segment it stands on (<see cref="AutoRotate"/>). The link places and draws it
	/// through a text graphic of its own.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class LinkTextItem
	{
		private Link _owner;
		private string _text;
		private TextAppearance _textAppearance;
		private bool _autoRotate;
		private float _rotation;
		private float _position = 0.5f;
		private LinkTextPositionType _positionType = LinkTextPositionType.Relative;
		private float _distance;
		private LinkTextOrthogonalAlignment _orthogonalAlignment = LinkTextOrthogonalAlignment.Center;
		private LinkTextParallelAlignment _parallelAlignment = LinkTextParallelAlignment.Middle;
		private GraphicObject _textGraphic;
		private Rectangle2D _textBounds = Rectangle2D.Empty;
		private Point2D[] _textCorners;

		public LinkTextItem()
		{
		}

		public LinkTextItem(string text)
		{
			_text = text;
		}

		/// <summary>
		/// The link the item is shown on.
		/// </summary>
		internal Link Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		private void OnChanging()
		{
			if (_owner != null)
				_owner.OnGraphicChangingInternal(ILOG.Diagrammer.GraphicChange.StyledBounds);
		}

		private void OnChanged()
		{
			if (_owner != null)
			{
				_owner.OnTextItemsChanged(ILOG.Diagrammer.GraphicChange.StyledBounds);
				_owner.OnGraphicChangedInternal(ILOG.Diagrammer.GraphicChange.StyledBounds);
			}
		}

		[LocalizedCategory("Text")]
		[DefaultValue(null)]
		[Localizable(true)]
		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					OnChanging();
					_text = value;
					OnChanged();
				}
			}
		}

		[LocalizedCategory("Text")]
		[DefaultValue(null)]
		public TextAppearance TextAppearance
		{
			get { return _textAppearance; }
			set
			{
				if (_textAppearance != value)
				{
					OnChanging();
					_textAppearance = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Whether the text turns with the segment it stands on.
		/// </summary>
		[LocalizedCategory("Layout")]
		[DefaultValue(false)]
		public bool AutoRotate
		{
			get { return _autoRotate; }
			set
			{
				if (_autoRotate != value)
				{
					OnChanging();
					_autoRotate = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The angle of the text (added to the angle of the segment when it turns with it).
		/// </summary>
		[LocalizedCategory("Layout")]
		[DefaultValue(0f)]
		public float Rotation
		{
			get { return _rotation; }
			set
			{
				if (_rotation != value)
				{
					OnChanging();
					_rotation = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Where the text stands along the link: a fraction of its length, or a length, as
		/// <see cref="PositionType"/> tells.
		/// </summary>
		[LocalizedCategory("Layout")]
		[DefaultValue(0.5f)]
		public float Position
		{
			get { return _position; }
			set
			{
				if (_position != value)
				{
					OnChanging();
					_position = value;
					OnChanged();
				}
			}
		}

		[LocalizedCategory("Layout")]
		[DefaultValue(LinkTextPositionType.Relative)]
		public LinkTextPositionType PositionType
		{
			get { return _positionType; }
			set
			{
				if (_positionType != value)
				{
					OnChanging();
					_positionType = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The distance between the text and the link, when it stands beside it.
		/// </summary>
		[LocalizedCategory("Layout")]
		[DefaultValue(0f)]
		public float Distance
		{
			get { return _distance; }
			set
			{
				if (_distance != value)
				{
					OnChanging();
					_distance = value;
					OnChanged();
				}
			}
		}

		[LocalizedCategory("Layout")]
		[DefaultValue(LinkTextOrthogonalAlignment.Center)]
		public LinkTextOrthogonalAlignment OrthogonalAlignment
		{
			get { return _orthogonalAlignment; }
			set
			{
				if (_orthogonalAlignment != value)
				{
					OnChanging();
					_orthogonalAlignment = value;
					OnChanged();
				}
			}
		}

		[LocalizedCategory("Layout")]
		[DefaultValue(LinkTextParallelAlignment.Middle)]
		public LinkTextParallelAlignment ParallelAlignment
		{
			get { return _parallelAlignment; }
			set
			{
				if (_parallelAlignment != value)
				{
					OnChanging();
					_parallelAlignment = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The graphic the link draws the text with (made by the link).
		/// </summary>
		internal GraphicObject TextGraphic
		{
			get { return _textGraphic; }
			set { _textGraphic = value; }
		}

		/// <summary>
		/// The bounds of the text graphic, without its rotation, centred where it stands.
		/// </summary>
		internal Rectangle2D TextBounds
		{
			get { return _textBounds; }
		}

		/// <summary>
		/// The corners of the text graphic, in the geometry of the link.
		/// </summary>
		internal Point2D[] TextCorners
		{
			get { return _textCorners; }
		}

		/// <summary>
		/// Measures the text graphic where it stands.
		/// </summary>
		internal void ComputeBounds()
		{
			if (_textGraphic == null)
			{
				_textBounds = Rectangle2D.Empty;
				_textCorners = null;
				return;
			}
			Rectangle2D geometry = _textGraphic.GeometryBounds;
			Point2D center = _textGraphic.Transform.TransformPoint(Util.GeometryUtil.GetCenter(geometry));
			_textBounds = new Rectangle2D(center.X - geometry.Width / 2, center.Y - geometry.Height / 2, geometry.Width, geometry.Height);
			_textCorners = Util.GeometryUtil.GetPointsFromRectangle(geometry);
			_textGraphic.Transform.TransformPoints(_textCorners);
		}

		/// <summary>
		/// Whether <paramref name="point"/> (in the geometry of the link) is inside the text.
		/// </summary>
		internal bool TextContains(Point2D point)
		{
			if (_textCorners == null)
				return false;
			using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
			{
				path.AddPolygon(Util.GeometryUtil.ConvertToPointF(_textCorners, Transform.Identity));
				return path.IsVisible((PointF)point);
			}
		}

		/// <summary>
		/// Drops the text graphic (the item has no text to show).
		/// </summary>
		internal void Clear()
		{
			if (_textGraphic != null)
			{
				_textGraphic.Dispose();
				_textGraphic = null;
			}
			_textBounds = Rectangle2D.Empty;
			_textCorners = null;
		}

		public override string ToString()
		{
			return _text ?? "";
		}
	}

	/// <summary>
	/// The text items of a link; adding or removing one changes the link.
	/// </summary>
	internal class LinkTextItemCollection : Collection<LinkTextItem>
	{
		private Link _owner;

		internal LinkTextItemCollection(Link owner)
		{
			_owner = owner;
		}

		private void Changing()
		{
			_owner.OnGraphicChangingInternal(ILOG.Diagrammer.GraphicChange.StyledBounds);
		}

		private void Changed()
		{
			_owner.OnTextItemsCollectionChanged();
			_owner.OnGraphicChangedInternal(ILOG.Diagrammer.GraphicChange.StyledBounds);
		}

		protected override void InsertItem(int index, LinkTextItem item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			Changing();
			item.Owner = _owner;
			base.InsertItem(index, item);
			Changed();
		}

		protected override void SetItem(int index, LinkTextItem item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			Changing();
			this[index].Clear();
			this[index].Owner = null;
			item.Owner = _owner;
			base.SetItem(index, item);
			Changed();
		}

		protected override void RemoveItem(int index)
		{
			Changing();
			this[index].Clear();
			this[index].Owner = null;
			base.RemoveItem(index);
			Changed();
		}

		protected override void ClearItems()
		{
			Changing();
			foreach (LinkTextItem item in this)
			{
				item.Clear();
				item.Owner = null;
			}
			base.ClearItems();
			Changed();
		}
	}
}
