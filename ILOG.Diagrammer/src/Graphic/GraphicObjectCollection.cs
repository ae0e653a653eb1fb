using System;
using System.Collections.Generic;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// The children of a container that keeps them in a list: adding, removing and reordering
	/// the list adds, removes and reorders the children, with the container's notifications.
	/// The order of the list is the painting order.
	/// </summary>
	public class GraphicObjectCollection : Util.Collection<GraphicObject>
	{
		private Composite _owner;

		internal GraphicObjectCollection(Composite owner)
		{
			_owner = owner;
		}

		protected override void InsertItems(int index, IEnumerable<GraphicObject> collection)
		{
			// All items are checked before any change, so a null, a cycle or a duplicate throws
			// with both the list and the parents untouched.
			List<GraphicObject> children = new List<GraphicObject>();
			foreach (GraphicObject child in collection)
			{
				if (child == null)
					throw new ArgumentNullException("child");
				if (child == _owner || (child is GraphicContainer && ((GraphicContainer)child).IsAncestorOf(_owner)))
					throw new ArgumentException("A container cannot hold itself or one of its ancestors.");
				// This also rejects the same object appearing twice in one batch.
				if (child.Parent == _owner || children.Contains(child))
					throw new ArgumentException("The object is already a child of this container.");
				children.Add(child);
			}
			// An empty batch raises no notifications.
			if (children.Count == 0)
				return;
			// An object has one parent: it leaves the one it had.
			foreach (GraphicObject child in children)
			{
				// The child is taken from its old parent before insertion. It was never in this
				// list, so the index stays valid.
				if (child.Parent != null)
					child.Parent.RemoveChildren(new GraphicObject[] { child });
			}
			GraphicChangeEventArgs args = new GraphicChangeEventArgs(_owner, GraphicChange.ActualGeometryBounds);
			_owner.OnChildrenAdding(children);
			base.InsertItems(index, children);
			_owner.OnChildrenAdded(children);
			foreach (GraphicObject child in children)
				child.Invalidate();
			_owner.OnObjectsChanged(args);
		}

		protected override void RemoveItems(int index, int count)
		{
			List<GraphicObject> children = new List<GraphicObject>(count);
			for (int i = index; i < index + count; i++)
				children.Add(this[i]);
			// Children are invalidated while still in place, so the area they covered gets
			// repainted.
			foreach (GraphicObject child in children)
				child.Invalidate();
			GraphicChangeEventArgs args = new GraphicChangeEventArgs(_owner, GraphicChange.ActualGeometryBounds);
			_owner.OnChildrenRemoving(children);
			base.RemoveItems(index, count);
			_owner.OnChildrenRemoved(children);
			_owner.OnObjectsChanged(args);
		}

		protected override void ClearItems()
		{
			// Clearing goes through RemoveItems, so it raises the same notifications.
			if (Count > 0)
				RemoveItems(0, Count);
		}

		protected override void SetItem(int index, GraphicObject item)
		{
			if (item == this[index])
				return;
			// A replacement is a removal plus an insertion, with both rounds of notifications.
			RemoveItems(index, 1);
			InsertItems(index, new GraphicObject[] { item });
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			GraphicObject child = this[oldIndex];
			// A move only changes painting order, so z-order notifications are raised instead of
			// add and remove.
			_owner.OnChildZOrderChanging(child);
			base.MoveItem(oldIndex, newIndex);
			_owner.OnChildZOrderChanged(child);
		}
	}
}
