using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// A container whose children are the objects of its <see cref="Objects"/> list, painted
	/// in that order. Its geometry is the union of the bounds of its children, seen through
	/// <see cref="GraphicContainer.ChildTransform"/>.
	/// </summary>
	public abstract class Composite : GraphicContainer
	{
		private GraphicObjectCollection _objects;
		private bool _inChildChange;

		protected Composite()
		{
			_objects = new GraphicObjectCollection(this);
		}

		/// <summary>
		/// The children, in painting order.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("Composite_ObjectsDescription")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GraphicObjectCollection Objects
		{
			get { return _objects; }
		}

		protected virtual bool ShouldSerializeObjects()
		{
			return _objects.Count != 0;
		}

		/// <summary>
		/// True while this object is the root component of a designer (it is itself being
		/// designed rather than used).
		/// </summary>
		internal bool IsBeingDesigned
		{
			get
			{
				ISite site = Site;
				if (site == null || !site.DesignMode)
					return false;
				IDesignerHost host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				return host != null && host.RootComponent == this;
			}
		}

		#region Children management

		protected internal override ICollection Children
		{
			get { return _objects.ToArray(); }
		}

		protected internal override bool SupportsChildManagement
		{
			get { return true; }
		}

		protected internal override void AddChildren(GraphicObject[] children)
		{
			_objects.AddRange(children);
		}

		protected internal override void InsertChildren(int index, GraphicObject[] children)
		{
			_objects.InsertRange(index, children);
		}

		protected internal override void RemoveChildren(GraphicObject[] children)
		{
			foreach (GraphicObject child in children)
				_objects.Remove(child);
		}

		protected internal override int GetChildZOrder(GraphicObject child)
		{
			return _objects.IndexOf(child);
		}

		protected internal override void SetChildZOrder(GraphicObject child, int zorder)
		{
			int index = _objects.IndexOf(child);
			if (index < 0)
				throw new ArgumentException("The object is not a child of this container.");
			zorder = Math.Max(0, Math.Min(_objects.Count - 1, zorder));
			if (zorder != index)
				_objects.Move(index, zorder);
		}

		/// <summary>
		/// Called after the list of children changed; <paramref name="args"/> describes the
		/// change of this object.
		/// </summary>
		internal virtual void OnObjectsChanged(GraphicChangeEventArgs args)
		{
			if (IsInitializing)
				return;
			OnGraphicChanged(args);
		}

		/// <summary>
		/// A change of the bounds of a child changes the bounds of this object.
		/// </summary>
		protected internal override void OnChildChanged(GraphicChangeEventArgs args)
		{
			base.OnChildChanged(args);
			if (_inChildChange || IsUpdating || IsInitializing || args.Source == null || args.Source.Parent != this || !args.IsBoundsChangeEvent)
				return;
			if (!ChildBoundsDefineGeometry)
				return;
			_inChildChange = true;
			try
			{
				OnGraphicChanged(new GraphicChangeEventArgs(this, GraphicChange.ActualGeometryBounds));
			}
			finally
			{
				_inChildChange = false;
			}
		}

		/// <summary>
		/// True when the geometry of this object is the union of its children (false for the
		/// controls, whose geometry is a rectangle of their own).
		/// </summary>
		internal virtual bool ChildBoundsDefineGeometry
		{
			get { return true; }
		}

		#endregion

		#region Geometry

		/// <summary>
		/// The union of the bounds of the visible children, in the space of the children, or
		/// <see cref="Rectangle2D.Empty"/> when there is none.
		/// </summary>
		protected Rectangle2D GetChildrenBounds()
		{
			Rectangle2D bounds = Rectangle2D.Invalid;
			foreach (GraphicObject child in _objects)
			{
				if (child.IsCollapsed)
					continue;
				bounds = Rectangle2D.Union(bounds, child.Bounds);
			}
			return bounds.IsInvalid ? Rectangle2D.Empty : bounds;
		}

		protected override Rectangle2D GetGeometryBounds()
		{
			return ChildTransform.TransformRectangle(GetChildrenBounds());
		}

		protected override void SetGeometryBounds(Rectangle2D rect)
		{
			ResizeChildren(ChildTransform.Inverse().TransformRectangle(rect));
		}

		/// <summary>
		/// Moves and resizes the children so that their union fills <paramref name="rect"/>
		/// (in the space of the children).
		/// </summary>
		protected void ResizeChildren(Rectangle2D rect)
		{
			Rectangle2D bounds = GetChildrenBounds();
			if (bounds == rect || _objects.Count == 0)
				return;
			Transform t = Util.GeometryUtil.ComputeNonNullTransform(bounds, rect);
			BeginUpdate();
			try
			{
				foreach (GraphicObject child in _objects.ToArray())
				{
					if (child is ILink)
						continue;
					child.Bounds = t.TransformRectangle(child.Bounds);
				}
			}
			finally
			{
				EndUpdate();
			}
		}

		public override Rectangle2D GetBounds(Transform t)
		{
			Rectangle2D bounds = Rectangle2D.Invalid;
			Transform ct = ChildTransform * t;
			foreach (GraphicObject child in _objects)
			{
				if (child.IsCollapsed)
					continue;
				bounds = Rectangle2D.Union(bounds, child.GetBounds(child.Transform * ct));
			}
			return bounds.IsInvalid ? t.TransformRectangle(Rectangle2D.Empty) : bounds;
		}

		public override Rectangle2D GetStyledBounds(Transform t)
		{
			Rectangle2D bounds = Rectangle2D.Invalid;
			Transform ct = ChildTransform * t;
			foreach (GraphicObject child in _objects)
			{
				if (child.IsCollapsed)
					continue;
				bounds = Rectangle2D.Union(bounds, child.GetRenderBounds(ct));
			}
			return bounds.IsInvalid ? GetBounds(t) : bounds;
		}

		#endregion

		#region Painting, hit testing

		protected override void PaintChildren(DrawingContext context)
		{
			Rectangle2D clip = (Rectangle2D)context.Graphics.ClipBounds;
			foreach (GraphicObject child in _objects.ToArray())
			{
				if (context.IsVisible(child, clip))
					child.Paint(context);
			}
		}

		protected override GraphicObject HitTestChildren(Point2D point, DrawingContext context)
		{
			GraphicObject[] children = _objects.ToArray();
			Rectangle2D clip = (Rectangle2D)context.Graphics.ClipBounds;
			for (int i = children.Length - 1; i >= 0; i--)
			{
				GraphicObject child = children[i];
				if (!context.IsHitTestable(child, clip))
					continue;
				GraphicObject hit = child.HitTest(point, context);
				if (hit != null)
					return hit;
			}
			return null;
		}

		protected override bool IntersectsChildren(Region region, DrawingContext context)
		{
			Rectangle2D clip = (Rectangle2D)context.Graphics.ClipBounds;
			foreach (GraphicObject child in _objects.ToArray())
			{
				if (context.IsHitTestable(child, clip) && child.Intersects(region, context))
					return true;
			}
			return false;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (GraphicObject child in _objects.ToArray())
					child.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
