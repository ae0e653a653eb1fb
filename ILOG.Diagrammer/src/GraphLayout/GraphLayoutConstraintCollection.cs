using System;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// The constraints of a layout: a constraint added to the collection is added to the
	/// layout, and removed from it when it leaves the collection.
	/// </summary>
	public class GraphLayoutConstraintCollection<T> : System.Collections.ObjectModel.Collection<T>
		where T : IGraphLayoutConstraint
	{
		private GraphLayout _layout;

		public GraphLayoutConstraintCollection(GraphLayout layout)
		{
			_layout = layout;
		}

		protected override void InsertItem(int index, T item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			base.InsertItem(index, item);
			item.Add(_layout);
		}

		protected override void RemoveItem(int index)
		{
			T item = this[index];
			base.RemoveItem(index);
			item.Remove(_layout);
		}

		protected override void SetItem(int index, T item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			T old = this[index];
			base.SetItem(index, item);
			old.Remove(_layout);
			item.Add(_layout);
		}

		protected override void ClearItems()
		{
			T[] items = new T[Count];
			CopyTo(items, 0);
			base.ClearItems();
			foreach (T item in items)
				item.Remove(_layout);
		}
	}
}
