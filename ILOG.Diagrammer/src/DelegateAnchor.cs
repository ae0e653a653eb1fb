using System;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// An anchor of a container that stands for an anchor of one of its children: links
	/// connected to it meet the point of the child anchor.
	/// </summary>
	public class DelegateAnchor : Anchor
	{
		private Anchor _anchor;

		/// <summary>
		/// Creates an anchor standing for <paramref name="anchor"/>, whose owner lies in the
		/// container that owns this anchor.
		/// </summary>
		public DelegateAnchor(Anchor anchor)
		{
			if (anchor == null)
				throw new ArgumentNullException("anchor");
			_anchor = anchor;
			Name = anchor.Name;
			_anchor.Changing += DelegateChanging;
			_anchor.Changed += DelegateChanged;
		}

		/// <summary>
		/// The anchor this one stands for.
		/// </summary>
		public Anchor Anchor
		{
			get { return _anchor; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_anchor.Changing -= DelegateChanging;
				_anchor.Changed -= DelegateChanged;
			}
			base.Dispose(disposing);
		}

		private void DelegateChanging(object sender, AnchorChangeEventArgs args)
		{
			OnAnchorChanging();
		}

		private void DelegateChanged(object sender, AnchorChangeEventArgs args)
		{
			OnAnchorChanged();
		}

		/// <summary>
		/// The transform from the children of the owner to its geometry.
		/// </summary>
		private Transform ChildToGeometry
		{
			get { return ((GraphicContainer)Owner).ChildTransform; }
		}

		public override void GetPoint(Point2D referencePoint, out Point2D connectionPoint, out Point2D originPoint)
		{
			Transform t = ChildToGeometry;
			if (_anchor.IsReferencePointNeeded)
				referencePoint = t.Inverse().TransformPoint(referencePoint);
			_anchor.GetRelativePoint((GraphicContainer)Owner, referencePoint, out connectionPoint, out originPoint);
			connectionPoint = t.TransformPoint(connectionPoint);
			originPoint = t.TransformPoint(originPoint);
		}

		public override Rectangle2D GetConnectionBounds()
		{
			Rectangle2D bounds = _anchor.GetRelativeConnectionBounds((GraphicContainer)Owner);
			if (!bounds.IsEmpty)
				bounds = ChildToGeometry.TransformRectangle(bounds);
			return bounds;
		}

		public override bool NeedsReferencePoint()
		{
			return _anchor.IsReferencePointNeeded;
		}

		/// <summary>
		/// Valid only for containers, whose children hold the delegate anchors.
		/// </summary>
		public override bool ValidFor(GraphicObject obj)
		{
			return obj is GraphicContainer;
		}

		public override bool IsSame(Anchor anchor)
		{
			return base.IsSame(anchor) && ((DelegateAnchor)anchor)._anchor == _anchor;
		}

		public override string ToString()
		{
			return _anchor.ToString();
		}
	}
}
