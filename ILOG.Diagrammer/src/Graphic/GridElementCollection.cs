/*
 * Holds the rows or columns of a GridPanel, keeps each element's owner link in step with
 * membership, and lays the elements out along one axis. Every insert, remove, replace or clear is
 * bracketed by changing and changed calls to the grid with a flag of true, while edits to an
 * element's Size or UnitType reach the grid through the same path with false. Each changed call
 * resets the cached totals, so the next FixedSize read or ComputeSizes call first recomputes the
 * fixed and elastic totals and only then assigns positions.
 */
using System;
using System.Drawing;
using System.Collections.ObjectModel;

namespace ILOG.Diagrammer.Graphic
{
	class GridElementCollection: Collection<GridElement>
	{
		private GridPanel _grid;
		/// <summary>
		/// The -1 marks the cached totals as stale; ComputeFixedAndElasticSizes recomputes only
		/// while _elasticSize holds it, which is why InvalidateSizes resets only this field.
		/// </summary>
		private float _elasticSize = -1f; // an invalid value
		private float _fixedSize = -1f;

		internal GridElementCollection (GridPanel grid, int count)
		{
			this._grid = grid;
			for (int i = 0; i < count; i++)
			{
				Add(new GridElement ());
			}
		}

		internal GridPanel GridPanel
		{
			get
			{
				return _grid;
			}
		}

		protected override void ClearItems ()
		{
			OnGridElementCollectionChanging ();

			// Owner links are cut before the base clear, while the elements can still be
			// enumerated.
			foreach (GridElement ge in this)
				ge.SetGrid (null);

			base.ClearItems ();

			OnGridElementCollectionChanged ();
		}

		protected override void InsertItem (int index, GridElement item)
		{
			OnGridElementCollectionChanging ();
			item.SetGrid (this);
			base.InsertItem (index, item);
			OnGridElementCollectionChanged ();
		}

		protected override void RemoveItem (int index)
		{
			OnGridElementCollectionChanging ();
			this[index].SetGrid (null);
			base.RemoveItem (index);
			OnGridElementCollectionChanged ();
		}

		protected override void SetItem (int index, GridElement item)
		{
			// Putting an equal element back at the same index does nothing: no notifications and
			// no SetGrid, which would also drop the element's object set.
			if (object.Equals(item, this[index]))
			{
				return;
			}
			OnGridElementCollectionChanging ();
			this[index].SetGrid (null);
			item.SetGrid (this);
			base.SetItem (index, item);
			OnGridElementCollectionChanged ();
        }

		internal void InvalidateSizes ()
		{
			_elasticSize = -1f;
		}

		/// <summary>
		/// Reached from a GridElement whose Size or UnitType changed; false tells the grid that the
		/// element list itself is unchanged.
		/// </summary>
		internal void OnGridElementChanging()
		{
			OnGridElementCollectionChanging(false);
		}

		internal void OnGridElementChanged()
		{
			OnGridElementCollectionChanged(false);
		}

		private void OnGridElementCollectionChanging()
		{
			OnGridElementCollectionChanging(true);
		}

		private void OnGridElementCollectionChanging(bool collectionChanged)
		{
			if (_grid != null)
			{
				_grid.OnGridElementChanging(collectionChanged);
			}
		}

		private void OnGridElementCollectionChanged()
		{
			OnGridElementCollectionChanged(true);
		}

		private void OnGridElementCollectionChanged(bool collectionChanged)
		{
			// Sizes are invalidated before the grid is told, so any layout the grid runs in its
			// handler sees fresh totals.
			InvalidateSizes();
			if (_grid != null)
			{
				_grid.OnGridElementChanged(collectionChanged);
			}
		}

		internal float FixedSize
		{
			get
			{
				this.ComputeFixedAndElasticSizes();
				return _fixedSize;
			}
		}

		private void ComputeFixedAndElasticSizes()
		{
			if (_elasticSize == -1f)
			{
				_fixedSize = 0;
				_elasticSize = 0;
				foreach (GridElement ge in this)
				{
					// AutoSize elements are measured by the grid, which must be set, and the
					// result is stored through InternalSize, the same field Size reads, so
					// ComputeSizes later uses it as a fixed length.
					if (ge.UnitType == GridUnitType.AutoSize)
					{
						float autoSize = _grid.ComputeAutoSize (ge);
						ge.InternalSize = autoSize;
						_fixedSize += autoSize;
					}
					else if (ge.UnitType == GridUnitType.Fixed)
					{
						_fixedSize += ge.Size;
					}
					else
					{
						_elasticSize += ge.Size;
					}
				}
			}
		}

		internal void ComputeSizes (float position, float size)
		{
			ComputeFixedAndElasticSizes ();
			// Example: size 500, one Fixed element of 100 and Elastic elements of 1 and 3 give
			// freeSpace 400, so the elastic ones get 100 and 300. If fixed lengths exceed size, or
			// all elastic weights are 0, elastic elements get 0.
			float freeSpace = Math.Max (0, size - _fixedSize);
			foreach (GridElement ge in this)
			{
				float realSize = ge.Size;
				if (ge.UnitType == GridUnitType.Elastic)
					realSize = _elasticSize != 0 ? realSize / _elasticSize * freeSpace : 0;
				ge.SetLocation (position, realSize);
				position += realSize;
			}
		}

		internal void GetLocation (int index, int span, out float position, out float size)
		{
			GridElement ge = this [index];
			ge.GetLocation (out position, out size);
			// A span runs from the start of the first element to the end of the last: first at 0,
			// last at 120 with size 30 gives 30 + 120 - 0 = 150. ComputeSizes must have run and
			// index + span - 1 must be in range.
			if (span > 1)
			{
				index += span - 1;
				float temp;
				this [index].GetLocation (out temp, out size);
				size += temp - position;
			}
		}
	}
}
