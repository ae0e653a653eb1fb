using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// The set of selected objects of a view, with its primary selection (the object the
	/// properties and the alignment commands act on).
	/// </summary>
	public class SelectionService : IEnumerable<GraphicObject>
	{
		private List<GraphicObject> _selected = new List<GraphicObject>();
		private GraphicObject _primary;

		/// <summary>
		/// Raised after objects have been selected or deselected, or after the primary
		/// selection has changed.
		/// </summary>
		public event SelectionChangedEventHandler SelectionChanged;

		/// <summary>
		/// The number of selected objects.
		/// </summary>
		public int SelectedCount
		{
			get { return _selected.Count; }
		}

		/// <summary>
		/// The primary selection: the first selected object unless another selected object was
		/// made primary. Setting an object that is not selected selects it.
		/// </summary>
		public GraphicObject PrimarySelection
		{
			get { return _primary; }
			set
			{
				if (value == _primary)
					return;
				if (value != null && !_selected.Contains(value))
				{
					AddSelectedObject(value);
				}
				_primary = value;
				OnSelectionChanged(new SelectionChangedEventArgs(new GraphicObject[0], new GraphicObject[0]));
			}
		}

		public bool IsSelected(GraphicObject obj)
		{
			return obj != null && _selected.Contains(obj);
		}

		public GraphicObject[] GetSelectedObjects()
		{
			return _selected.ToArray();
		}

		/// <summary>
		/// Adds an object to the selection (nothing happens if it is already selected).
		/// </summary>
		public void AddSelectedObject(GraphicObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");
			if (_selected.Contains(obj))
				return;
			Attach(obj);
			if (_primary == null)
				_primary = obj;
			OnSelectionChanged(new SelectionChangedEventArgs(new GraphicObject[] { obj }, new GraphicObject[0]));
		}

		/// <summary>
		/// Removes an object from the selection; the primary selection passes to the first
		/// object still selected.
		/// </summary>
		public void RemoveSelectedObject(GraphicObject obj)
		{
			if (obj == null || !_selected.Contains(obj))
				return;
			Detach(obj);
			if (_primary == obj)
				_primary = _selected.Count > 0 ? _selected[0] : null;
			OnSelectionChanged(new SelectionChangedEventArgs(new GraphicObject[0], new GraphicObject[] { obj }));
		}

		/// <summary>
		/// Deselects all objects.
		/// </summary>
		public void ClearSelection()
		{
			if (_selected.Count == 0)
				return;
			GraphicObject[] deselected = _selected.ToArray();
			foreach (GraphicObject obj in deselected)
				Detach(obj);
			_primary = null;
			OnSelectionChanged(new SelectionChangedEventArgs(new GraphicObject[0], deselected));
		}

		/// <summary>
		/// Makes <paramref name="objects"/> the selection; the first of them becomes the primary
		/// selection.
		/// </summary>
		public void SetSelectedObjects(ICollection<GraphicObject> objects)
		{
			List<GraphicObject> deselected = new List<GraphicObject>();
			foreach (GraphicObject obj in _selected.ToArray())
			{
				if (!objects.Contains(obj))
				{
					Detach(obj);
					deselected.Add(obj);
				}
			}
			List<GraphicObject> selected = new List<GraphicObject>();
			foreach (GraphicObject obj in objects)
			{
				if (obj != null && !_selected.Contains(obj))
				{
					Attach(obj);
					selected.Add(obj);
				}
			}
			GraphicObject primary = null;
			foreach (GraphicObject obj in objects)
			{
				if (obj != null)
				{
					primary = obj;
					break;
				}
			}
			bool primaryChanged = primary != _primary;
			_primary = primary;
			if (selected.Count > 0 || deselected.Count > 0 || primaryChanged)
				OnSelectionChanged(new SelectionChangedEventArgs(selected.ToArray(), deselected.ToArray()));
		}

		protected virtual void OnSelectionChanged(SelectionChangedEventArgs args)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, args);
		}

		private void Attach(GraphicObject obj)
		{
			_selected.Add(obj);
			obj.Disposed += SelectedObjectDisposed;
			obj.ParentChanged += SelectedObjectParentChanged;
		}

		private void Detach(GraphicObject obj)
		{
			_selected.Remove(obj);
			obj.Disposed -= SelectedObjectDisposed;
			obj.ParentChanged -= SelectedObjectParentChanged;
		}

		/// <summary>
		/// A disposed object leaves the selection.
		/// </summary>
		private void SelectedObjectDisposed(object sender, EventArgs e)
		{
			RemoveSelectedObject((GraphicObject)sender);
		}

		/// <summary>
		/// An object removed from its container leaves the selection.
		/// </summary>
		private void SelectedObjectParentChanged(object sender, GraphicChangeEventArgs e)
		{
			GraphicObject obj = (GraphicObject)sender;
			if (obj.Parent == null)
				RemoveSelectedObject(obj);
		}

		public IEnumerator<GraphicObject> GetEnumerator()
		{
			return _selected.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
