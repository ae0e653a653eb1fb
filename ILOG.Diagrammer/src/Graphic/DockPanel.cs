using System;
using System.ComponentModel;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// A panel that places each child against a side of the space left by the children before
	/// it (<see cref="SetDock"/>); a child docked Fill takes the space left.
	/// </summary>
	[LocalizedDescription("DockPanelDescription")]
	public class DockPanel : Panel
	{
		private static readonly object _dockProperty = new object();

		public DockPanel()
		{
		}

		/// <summary>
		/// The side a child is docked to (None when not set: the child is placed in the whole
		/// area).
		/// </summary>
		[DisplayName("Dock")]
		[LocalizedCategory("Layout"), StyleProperty(true)]
		[DefaultValue(DockStyle.None)]
		public DockStyle GetDock(GraphicObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");
			object o = obj.Properties[_dockProperty];
			return o != null ? (DockStyle)o : DockStyle.None;
		}

		public void SetDock(GraphicObject obj, DockStyle dock)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");
			if (GetDock(obj) == dock)
				return;
			if (dock == DockStyle.None)
				obj.Properties.Remove(_dockProperty);
			else
				obj.Properties[_dockProperty] = dock;
			if (obj.Parent == this && !obj.IsCollapsed)
				InvalidateLayout(true);
		}

		protected override void OnHorizontalAlignmentChanged(GraphicObject obj, HorizontalAlignment newvalue, HorizontalAlignment oldvalue)
		{
			base.OnHorizontalAlignmentChanged(obj, newvalue, oldvalue);
			if (!obj.IsCollapsed)
				InvalidateLayout(true);
		}

		protected override void OnVerticalAlignmentChanged(GraphicObject obj, VerticalAlignment newvalue, VerticalAlignment oldvalue)
		{
			base.OnVerticalAlignmentChanged(obj, newvalue, oldvalue);
			if (!obj.IsCollapsed)
				InvalidateLayout(true);
		}

		protected override void OnMarginsChanged(GraphicObject obj, Margins newvalue, Margins oldvalue)
		{
			base.OnMarginsChanged(obj, newvalue, oldvalue);
			if (!obj.IsCollapsed)
				InvalidateLayout(true);
		}

		protected internal override void OnChildZOrderChanged(GraphicObject child)
		{
			if (!child.IsCollapsed)
				InvalidateLayout();
			base.OnChildZOrderChanged(child);
		}

		public override bool CanMoveChild(GraphicObject obj)
		{
			return false;
		}

		/// <summary>
		/// Gives each child, in order, a slot against its side of the space still free, sized to
		/// the child along the docking axis; the child is then aligned in its slot.
		/// </summary>
		protected override void DoLayout(Rectangle2D rect)
		{
			float left = rect.Left;
			float top = rect.Top;
			float right = rect.Right;
			float bottom = rect.Bottom;
			foreach (GraphicObject child in Objects.ToArray())
			{
				if (child.IsCollapsed)
					continue;
				Margins margins = GetWholeMargins(child);
				float width = Math.Max(0f, right - left);
				float height = Math.Max(0f, bottom - top);
				DockStyle dock = GetDock(child);
				Rectangle2D slot;
				switch (dock)
				{
					case DockStyle.Top:
					{
						Size2D size = margins.Inflate(child.GetAutoSize(new Size2D(Math.Max(0.1f, width - margins.Horizontal), 0f)));
						float h = Math.Min(height, size.Height);
						slot = new Rectangle2D(left, top, width, h);
						top += h;
						break;
					}
					case DockStyle.Bottom:
					{
						Size2D size = margins.Inflate(child.GetAutoSize(new Size2D(Math.Max(0.1f, width - margins.Horizontal), 0f)));
						float h = Math.Min(height, size.Height);
						slot = new Rectangle2D(left, bottom - h, width, h);
						bottom -= h;
						break;
					}
					case DockStyle.Left:
					{
						Size2D size = margins.Inflate(child.GetAutoSize(new Size2D(0f, Math.Max(0.1f, height - margins.Vertical))));
						float w = Math.Min(width, size.Width);
						slot = new Rectangle2D(left, top, w, height);
						left += w;
						break;
					}
					case DockStyle.Right:
					{
						Size2D size = margins.Inflate(child.GetAutoSize(new Size2D(0f, Math.Max(0.1f, height - margins.Vertical))));
						float w = Math.Min(width, size.Width);
						slot = new Rectangle2D(right - w, top, w, height);
						right -= w;
						break;
					}
					default:
						slot = new Rectangle2D(left, top, width, height);
						break;
				}
				SetChildBounds(child, Align(child, slot, margins));
			}
		}

		/// <summary>
		/// Places a child in its slot (margins included) as its alignments say: stretched, or at
		/// its own size on the side or in the centre.
		/// </summary>
		private Rectangle2D Align(GraphicObject child, Rectangle2D slot, Margins margins)
		{
			HorizontalAlignment h = GetHorizontalAlignment(child);
			VerticalAlignment v = GetVerticalAlignment(child);
			if (h == HorizontalAlignment.Stretch && v == VerticalAlignment.Stretch)
				return slot;
			Size2D inner = margins.Deflate(slot.Size);
			Size2D size = margins.Inflate(child.GetAutoSize(new Size2D(h == HorizontalAlignment.Stretch ? inner.Width : 0f, v == VerticalAlignment.Stretch ? inner.Height : 0f)));
			float x = slot.X;
			float y = slot.Y;
			float w = slot.Width;
			float hh = slot.Height;
			if (h != HorizontalAlignment.Stretch)
			{
				w = Math.Min(slot.Width, size.Width);
				if (h == HorizontalAlignment.Center)
					x += (slot.Width - w) / 2f;
				else if (h == HorizontalAlignment.Right)
					x += slot.Width - w;
			}
			if (v != VerticalAlignment.Stretch)
			{
				hh = Math.Min(slot.Height, size.Height);
				if (v == VerticalAlignment.Center)
					y += (slot.Height - hh) / 2f;
				else if (v == VerticalAlignment.Bottom)
					y += slot.Height - hh;
			}
			return new Rectangle2D(x, y, w, hh);
		}

		/// <summary>
		/// The size the docked children need: those docked left and right side by side, those
		/// docked top and bottom one above the other, the filling one in the middle.
		/// </summary>
		protected override Size2D GetPreferredSizeCore(Size2D proposedSize)
		{
			proposedSize = CheckProposedSize(proposedSize);
			GraphicObject[] children = Objects.ToArray();
			float width;
			float height;
			Measure(children, 0, out width, out height);
			if (proposedSize.Width > 0)
				width = proposedSize.Width;
			if (proposedSize.Height > 0)
				height = proposedSize.Height;
			return CheckPreferredSize(BorderMargins.Inflate(new Size2D(width, height)));
		}

		private void Measure(GraphicObject[] children, int index, out float width, out float height)
		{
			width = 0f;
			height = 0f;
			if (index >= children.Length)
				return;
			GraphicObject child = children[index];
			float restWidth;
			float restHeight;
			Measure(children, index + 1, out restWidth, out restHeight);
			if (child.IsCollapsed)
			{
				width = restWidth;
				height = restHeight;
				return;
			}
			Size2D size = GetWholeMargins(child).Inflate(child.GetAutoSize());
			switch (GetDock(child))
			{
				case DockStyle.Top:
				case DockStyle.Bottom:
					width = Math.Max(size.Width, restWidth);
					height = size.Height + restHeight;
					break;
				case DockStyle.Left:
				case DockStyle.Right:
					width = size.Width + restWidth;
					height = Math.Max(size.Height, restHeight);
					break;
				default:
					width = Math.Max(size.Width, restWidth);
					height = Math.Max(size.Height, restHeight);
					break;
			}
		}
	}
}
