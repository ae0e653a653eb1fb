using System.ComponentModel;
using System.Xml.Serialization;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
namespace ILOG.Diagrammer.Graphic
{
    /// <summary>
    /// GridPanel is a container that arranges its items in a grid. 
    /// Cells of the grid can be sized independently.
    /// Each item is placed in the cell located by the Row and Column properties.
    /// The RowSpan and ColumnSpan properties allow objects to
    /// span more than one cell.
    /// </summary>
    [Designer("ILOG.Diagrammer.Design.GridPanelDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(System.ComponentModel.Design.IDesigner)), ProvideProperty("Row", typeof(GraphicObject)), ProvideProperty("ColumnSpan", typeof(GraphicObject)), ProvideProperty("RowSpan", typeof(GraphicObject)), LocalizedDescription("GridPanelDescription"), ProvideProperty("Column", typeof(GraphicObject))]
    public class GridPanel : Panel
	{
        /// <summary>
        /// These keys identify the handlers in the Events list. Each event has a distinct key.
        /// </summary>
        private static readonly object EventClipCellsChanged = new object();
        private static readonly object EventHorizontalGridLinesChanged = new object();
        private static readonly object EventVerticalGridLinesChanged = new object();
        
        /// <summary>
        /// Creates a new GridPanel object with no columns and no rows.
        /// </summary>
        public GridPanel()
            : this(0, 0)
		{
		}

        /// <summary>
        /// Creates a new GridPanel object with the given number of columns
        /// and rows.
        /// </summary>
        /// <param name="columns">The number of columns.</param>
        /// <param name="rows">The number of rows.</param>
        public GridPanel(int columns, int rows)
            : base()
		{
			// Both collections hold this panel as owner, which lets ComputeAutoSize tell columns
			// from rows.
			_columns = new GridElementCollection(this, columns);
			_rows = new GridElementCollection(this, rows);
		}

		/// <summary>
		/// Executes tasks defined by applications when a Graphic object is disposed.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers on mutable strokes are removed so the strokes do not keep this panel alive
            // or call it after disposal.
            if (disposing)
            {
                // Unregister from the grid lines if there are mutable styles.
                if (this._horizontalGridLines != null && this._horizontalGridLines.Mutable)
                {
                    this._horizontalGridLines.Changed -= new StyleChangeEventHandler(this.HGridLinesHasChanged);
                }
                if (this._verticalGridLines != null && this._verticalGridLines.Mutable)
                {
                    this._verticalGridLines.Changed -= new StyleChangeEventHandler(this.VGridLinesHasChanged);
                }
            }
            base.Dispose(disposing);
        }

        private static readonly object _gridPanelRowProperty = new object();
        /// <summary>Returns the value of the row to which a specified Graphic object is assigned.</summary>
        /// <param name="obj">The specified Graphic object.</param>
        /// <returns>The row that obj is assigned to.</returns>
        [LocalizedCategory("Layout"), LocalizedDescription("GridPanel_RowDescription"), DisplayName("Row"), DefaultValue(-1), StyleProperty(true)]
        public int GetRow(GraphicObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // -1 means not placed in the grid. Such objects keep their own location and size.
            int row = obj.Properties.Contains(_gridPanelRowProperty) ? (int) obj.Properties[_gridPanelRowProperty] : -1;
            return row;
        }

        /// <summary>Specifies the row to which a Graphic object is assigned.</summary>
        /// <param name="obj">The Graphic object to which to assign a row.</param>
        /// <param name="row">The row to assign to the Graphic object.</param>
        public void SetRow(GraphicObject obj, int row)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            int oldValue = GetRow(obj);
            // The value is stored even when the object is not yet in a grid panel. It takes effect
            // when the object is added, through OnChildrenAdded.
            obj.Properties[_gridPanelRowProperty] = row;
            if (obj.Parent is GridPanel)
            {
                ((GridPanel)obj.Parent).OnRowChanged(obj, row, oldValue);
            }
        }

        /// <summary>
        /// Is called when the Row property has changed.
        /// </summary>
        /// <param name="obj">The object whose row property has changed.</param>
        /// <param name="newvalue">The new position.</param>
        /// <param name="oldvalue">The old position.</param>
        protected virtual void OnRowChanged(GraphicObject obj, int newvalue, int oldvalue)
        {
            obj.OnGraphicChanged("GridPanel.Row");
            // Collapsed objects take no part in layout. Only the change notification is raised.
            if (obj.IsCollapsed)
            {
                return;
            }
            // While layout is suspended or initializing, cache and placement work is skipped.
            // EndInit re-records every child.
            if (this.IsLayoutSuspended || this.IsInitializing)
            {
                return;
            }
            // Both the old and the new row count. Leaving an auto-sized row may shrink it, and
            // entering one may grow it.
            ObjectCellChanged(obj, false, AutoSizedRow(newvalue) || AutoSizedRow(oldvalue));
            // Grid lines depend on which cells are occupied, so a move repaints when lines are
            // shown.
            if (this._horizontalGridLines != null || this._verticalGridLines != null)
            {
                this.Invalidate();
            }
        }

        private static readonly object _gridPanelRowSpanProperty = new object();
        /// <summary>Returns the rowspan value of a specified Graphic object.</summary>
        /// <param name="obj">The specified Graphic object.</param>
        /// <returns>The rowspan value for obj.</returns>
        [StyleProperty(true), LocalizedDescription("GridPanel_RowSpanDescription"), DefaultValue(1), LocalizedCategory("Layout"), DisplayName("RowSpan")]
        public int GetRowSpan(GraphicObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // The default span is 1, so an object with no span set occupies a single cell.
            int span = obj.Properties.Contains(_gridPanelRowSpanProperty) ? (int)obj.Properties[_gridPanelRowSpanProperty] : 1;
            return span;
        }

        /// <summary>Sets a specifed Graphic object's rowspan value.</summary>
        /// <param name="obj">The Graphic object to which to assign a RowSpan value.</param>
        /// <param name="span">The rowspan value assigned to obj.</param>
        public void SetRowSpan(GraphicObject obj, int span)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // Spans below 1 are rejected here. The clamps elsewhere still guard values stored by
            // other means.
            if (span < 1)
            {
                throw new ArgumentOutOfRangeException("span", "span must be greater than 1");
            }
            int oldValue = GetRowSpan(obj);
            obj.Properties[_gridPanelRowSpanProperty] = span;
            if (obj.Parent is GridPanel)
            {
                ((GridPanel)(obj.Parent)).OnRowSpanChanged(obj, span, oldValue);
            }
        }
        /// <summary>
        /// Is called when the RowSpan property has changed.
        /// </summary>
        /// <param name="obj">The object whose position on span has changed.</param>
        /// <param name="newvalue">The new position.</param>
        /// <param name="oldvalue">The old position.</param>
        protected virtual void OnRowSpanChanged(GraphicObject obj, int newvalue, int oldvalue)
        {
            obj.OnGraphicChanged("GridPanel.RowSpan");
            if (obj.IsCollapsed)
            {
                return;
            }
            if (this.IsLayoutSuspended || this.IsInitializing)
            {
                return;
            }
            // A span change does not invalidate auto sizes. It only re-enters the object into the
            // cache and places it again.
            UnRecordLocation(obj);
            PlaceObject(obj);
            RecordLocation(obj);
            if (this._horizontalGridLines != null || this._verticalGridLines != null)
            {
                this.Invalidate();
            }
        }

		private static readonly object _gridPanelColumnProperty = new object();
        /// <summary>Returns a specified Graphic object's column.</summary>
        /// <param name="obj">The specified Graphic object.</param>
        /// <returns>The column to which obj is assigned.</returns>
        [DefaultValue(-1), StyleProperty(true), DisplayName("Column"), LocalizedDescription("GridPanel_ColumnDescription"), LocalizedCategory("Layout")]
        public int GetColumn(GraphicObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            int column = obj.Properties.Contains(_gridPanelColumnProperty) ? (int)obj.Properties[_gridPanelColumnProperty] : -1;
            return column;
        }

        /// <summary>Sets a specified Graphic object's column.</summary>
        /// <param name="obj">The Graphic object to which to assign a column.</param>
        /// <param name="column">The column to which to assign obj.</param>
        public void SetColumn(GraphicObject obj, int column)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            int oldValue = GetColumn(obj);
            obj.Properties[_gridPanelColumnProperty] = column;
            if (obj.Parent is GridPanel)
            {
                ((GridPanel)(obj.Parent)).OnColumnChanged(obj, column, oldValue);
            }
        }
        /// <summary>
        /// Is called when the Column property has changed.
        /// </summary>
        /// <param name="obj">The object whose column has changed.</param>
        /// <param name="newvalue">The new column.</param>
        /// <param name="oldvalue">The old column.</param>
        protected virtual void OnColumnChanged(GraphicObject obj, int newvalue, int oldvalue)
        {
            obj.OnGraphicChanged("GridPanel.Column");
            if (obj.IsCollapsed)
            {
                return;
            }
            if (this.IsLayoutSuspended || this.IsInitializing)
            {
                return;
            }
            ObjectCellChanged(obj, AutoSizedColumn(newvalue) || AutoSizedColumn(oldvalue), false);
            if (this._horizontalGridLines != null || this._verticalGridLines != null)
            {
                this.Invalidate();
            }
        }

		private static readonly object _gridPanelColumnSpanProperty = new object();
        /// <summary>Returns a specified Graphic object's column span.</summary>
        /// <param name="obj">The specified Graphic object.</param>
        /// <returns>The column span for obj.</returns>
        [DefaultValue(1), DisplayName("ColumnSpan"), LocalizedCategory("Layout"), LocalizedDescription("GridPanel_ColumnSpanDescription"), StyleProperty(true)]
        public int GetColumnSpan(GraphicObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            int span = obj.Properties.Contains(_gridPanelColumnSpanProperty) ? (int)obj.Properties[_gridPanelColumnSpanProperty] : 1;
            return span;
        }

        /// <summary>Sets a specified Graphic object's column span.</summary>
        /// <param name="obj">The Graphic object to which to assign a column span.</param>
        /// <param name="span">The column span to assign to obj.</param>
        public void SetColumnSpan(GraphicObject obj, int span)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (span < 1)
            {
                throw new ArgumentOutOfRangeException("span", "span must be greater than 1");
            }
            int oldValue = GetColumnSpan(obj);
            obj.Properties[_gridPanelColumnSpanProperty] = span;
            if (obj.Parent is GridPanel)
            {
                ((GridPanel) obj.Parent).OnColumnSpanChanged(obj, span, oldValue);
            }
        }
        /// <summary>
        /// Is called when the ColumnSpan property has changed.
        /// </summary>
        /// <param name="obj">The object whose column span has changed.</param>
        /// <param name="newvalue">The new column span.</param>
        /// <param name="oldvalue">The old column span.</param>
        protected virtual void OnColumnSpanChanged(GraphicObject obj, int newvalue, int oldvalue)
        {
            obj.OnGraphicChanged("GridPanel.ColumnSpan");
            if (obj.IsCollapsed)
            {
                return;
            }
            if (this.IsLayoutSuspended || this.IsInitializing)
            {
                return;
            }
            UnRecordLocation(obj);
            PlaceObject(obj);
            RecordLocation(obj);
            if (this._horizontalGridLines != null || this._verticalGridLines != null)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Determines whether a column is sized automatically.
        /// If the column number is -1, false is returned.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns>true if the specified object is sized automatically.</returns>
        private bool AutoSizedColumn(int column)
        {
            if (column == -1 || column >= this._columns.Count)
            {
                return false;
            }
            return (this._columns[column].UnitType == GridUnitType.AutoSize);
        }

        /// <summary>
        /// Determines whether the column to which a specified Graphic object 
        /// is assigned is sized automatically.
        /// </summary>
        /// <param name="obj">The Graphic object to check.</param>
        /// <returns>true if the column of the specified object is sized automatically.</returns>
        private bool AutoSizedColumn(GraphicObject obj)
        {
            return AutoSizedColumn(GetColumn(obj));
        }

       /// <summary>
        /// Determines whether a row is sized automatically.
        /// If the row number is -1, false is returned.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>true if the specified row is sized automatically;
        /// otherwise, false.</returns>
        private bool AutoSizedRow(int row)
        {
            if ((row == -1) || (row >= this._rows.Count))
            {
                return false;
            }
            return (this._rows[row].UnitType == GridUnitType.AutoSize);
        }

        /// <summary>
        /// Determines whether the row to which a specified Graphic object 
        /// is assigned is sized automatically.
        /// </summary>
        /// <param name="obj">The Graphic object to check.</param>
        /// <returns>true if the row of the specified object is sized automatically.</returns>
        private bool AutoSizedRow(GraphicObject obj)
        {
            return AutoSizedRow(GetRow(obj));
        }

        private void ObjectCellChanged(GraphicObject obj, bool invalidateColumns, bool invalidateRows)
        {
            if (invalidateColumns)
            {
                this._columns.InvalidateSizes();
            }
            if (invalidateRows)
            {
                this._rows.InvalidateSizes();
            }
            // When no auto-sized row or column is involved, the cell sizes cannot change. Only
            // this object is re-entered and placed, without a full layout.
            if (!(invalidateColumns || invalidateRows))
            {
                UnRecordLocation(obj);
                PlaceObject(obj);
                RecordLocation(obj);
                return;
            }
            // Auto sizes changed, so every object may move. The cache is refreshed and a complete
            // layout is requested.
            UpdateLocation(obj);
            this.InvalidateLayout(true);
        }

        private void ValidateColumnRowCache()
        {
            if (_columnRowCache != null)
            {
                return;
            }
            // The cache is rebuilt lazily from scratch at the current grid dimensions, then every
            // child is re-entered.
            _columnRowCache = new HashSet[_columns.Count, _rows.Count];
            foreach (GraphicObject obj in Objects)
            {
                RecordLocation(obj);
            }
        }

        internal float ComputeAutoSize(GridElement element)
        {
            ValidateColumnRowCache();
            // With no objects in the element, an auto-sized row or column collapses to 0.
            if (element.Objects == null)
            {
                return 0;
            }
            float size = 0;
            // A GridElement belongs either to the columns or to the rows collection. Its owner
            // tells whether widths or heights are being measured.
            bool isColumn = _columns == element.Owner;
            foreach(GraphicObject obj in element.Objects)
            {
                if (obj.IsCollapsed)
                {
                    continue;
                }
                if (isColumn)
                {
                    // A stretched object takes its size from the cell, so letting it feed the auto
                    // size would make the cell size depend on itself.
                    if (GetHorizontalAlignment(obj) == HorizontalAlignment.Stretch)
                    {
                        continue;
                    }
                }
                else
                {
                    if (GetVerticalAlignment(obj) == VerticalAlignment.Stretch)
                    {
                        continue;
                    }
                }
                Margins margins = GetWholeMargins(obj);
                Size2D preferredSize = obj.GetAutoSize();
                // The margins are added to the preferred size. For example, a width of 50 with
                // margins of 5 on each side contributes 60 to the column.
                preferredSize = margins.Inflate(preferredSize);
                if (isColumn)
                {
                    size = Math.Max(size, preferredSize.Width);
                }
                else
                {
                    size = Math.Max(size, preferredSize.Height);
                }
            }
            return size;
        }

        private void InvalidateColumnRowCache()
        {
            if (_columnRowCache == null)
            {
                return;
            }
            // Recorded locations are dropped with the cache. Otherwise they would still name cells
            // of the old grid dimensions, and UnRecordLocation would act on a rebuilt cache they
            // no longer match.
            _columnRowCache = null;
            foreach (GraphicObject obj in Objects)
            {
                obj.Properties.Remove(_previouslocationProperty);
            }
            // Each row and column also keeps its own object list, which must be emptied together
            // with the cell cache to stay consistent.
            foreach (GridElement element in _columns)
            {
                element.InvalidateObjects();
            }
            foreach (GridElement element in _rows)
            {
                element.InvalidateObjects();
            }
        }

        internal void OnGridElementChanging(bool collectionChanged)
        {
            // With AutoSize the panel's own bounds may change, so a geometry change is announced.
            // Otherwise only the appearance changes.
            if (AutoSize)
            {
                OnGraphicChanging(GraphicChange.GeometryBounds);
            }
            else
            {
                OnGraphicChanging(GraphicChange.AppearanceMask);
            }
        }

        internal void OnGridElementChanged(bool collectionChanged)
        {
            // Adding or removing rows or columns changes the cache dimensions, so the cache is
            // discarded. Size changes alone keep it.
            if (collectionChanged)
            {
                InvalidateColumnRowCache();
            }
            InvalidateLayout(true);
        }
        /// <summary>Signals the object that initialization is starting.</summary>
        /// <remarks>This method is automatically called by the form when the form
        /// initializes the container.
        /// </remarks>
        public override void BeginInit()
        {
            base.BeginInit();
            // Layout stays suspended until EndInit, so properties set in any order during
            // initialization do not trigger partial layouts.
            this.SuspendLayout();
        }

        /// <summary>Signals the object that initialization is complete.</summary>
        /// <remarks>This method is automatically called by the form when the form
        /// completes the initialization of the shape.
        /// </remarks>
        public override void EndInit()
        {
            base.EndInit();
            foreach (GraphicObject obj in Objects)
            {
                // Children were added while initializing. They are recorded now that the grid is
                // complete, then sizes are recomputed once.
                RecordLocation(obj);
            }
            this._columns.InvalidateSizes();
            this._rows.InvalidateSizes();
            // This matches the SuspendLayout in BeginInit.
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Specifies the row and column to which a Graphic object is assigned.
        /// This method assigns a row and a column to a Graphic object in one operation.
        /// </summary>
        /// <param name="obj">The Graphic object to assign a row and a column.</param>
        /// <param name="row">The row to assign obj to.</param>
        /// <param name="column">The column to assign obj to.</param>
        /// <remarks>Use <see cref="ILOG.Diagrammer.Graphic.GridPanel.SetRow"/> and 
        /// <see cref="ILOG.Diagrammer.Graphic.GridPanel.SetColumn"/> to assign 
        /// a row and a column to a Graphic object in two operations.</remarks>
        public void SetObjectAt(GraphicObject obj, int row, int column)
        {
            SetRow(obj, row);
            SetColumn(obj, column);
        }

        /// <summary>
        /// Specifies the row, column, rowspan, and columnspan to a specified object is assigned.
        /// </summary>
        /// <param name="obj">The Graphic object being assigned a row, column, rowspan, and columnspan.</param>
        /// <param name="row">The row to assign obj to.</param>
        /// <param name="column">The column to assign obj to.</param>
        /// <param name="rowSpan">The rowspan to assign obj to.</param>
        /// <param name="columnSpan">The columnspan to assign obj to.</param>
        public void SetObjectAt(GraphicObject obj, int row, int column, int rowSpan, int columnSpan)
        {
            SetRow(obj, row);
            SetColumn(obj, column);
            SetRowSpan(obj, rowSpan);
            SetColumnSpan(obj, columnSpan);
        }

        /// <summary>Removes the specifed objects from the parent's children.</summary>
        /// <param name="children">The list of children objects to the removed from the children collection of this group.</param>
        /// <remarks>This method must call OnChildrenRemoved().</remarks>
        protected internal override void OnChildrenRemoved(System.Collections.Generic.IEnumerable<GraphicObject> children)
        {
            foreach (GraphicObject obj in children)
            {
                // Objects are taken out of the cache before the base removes them, while their
                // recorded locations are still available.
                UnRecordLocation(obj);
            }
            this._columns.InvalidateSizes();
            this._rows.InvalidateSizes();
            base.OnChildrenRemoved(children);
        }

        /// <summary>Adds the specifed objects to the parent's children.
        /// </summary>
        /// <param name="children">The list of children objects to be added to the children collection of this group.</param>
        /// <remarks>This method must call OnChildrenAdded().</remarks>
        protected internal override void OnChildrenAdded(IEnumerable<GraphicObject> children)
        {
            foreach (GraphicObject obj in children)
            {
                // New children may already carry Row and Column values, so they are entered into
                // the cache right away.
                RecordLocation(obj);
            }
            this._columns.InvalidateSizes();
            this._rows.InvalidateSizes();
            base.OnChildrenAdded(children);
        }

        /// <summary>Is called after the bounds of a child have changed.</summary>
        /// <param name="args">The event data indicating what aspects of the object changed.</param>
        /// <remarks>Updates the location of the child in the grid unless the layout
        /// is suspended or the panel is initializing.</remarks>
        protected override void OnChildBoundsChanged(GraphicChangeEventArgs args)
        {
            if (this.IsLayoutSuspended || this.IsInitializing)
            {
                return;
            }
            // A child's bounds only affect cell sizes through an auto-sized row or column.
            ObjectCellChanged(args.Source, AutoSizedColumn(args.Source), AutoSizedRow(args.Source));
        }

        /// <summary>Is called when the z-order of a child has changed.</summary>
        /// <param name="child">The child which has moved to another position within the list of children.</param>
        protected internal override void OnChildZOrderChanged(GraphicObject child)
        {
            if (child.IsVisible)
            {
                child.Invalidate();
            }
            base.OnChildZOrderChanged(child);
        }

        /// <summary>
        /// Computes the preferred size of this grid panel using the
        /// specified proposed size. 
        /// </summary>
        /// <param name="proposedSize">A size that acts as a proposal: for unspecified
        /// dimensions, use the 0 size. A dimension is unspecified if it has an infinite size or a NaN value.
        /// To check, use the method HasFixedSize.</param>
        /// <returns>A value that represents the preferred size of this object.</returns>
        protected override Size2D GetPreferredSizeCore(Size2D proposedSize)
        {
            // A proposed dimension of 0 means unspecified. The fixed total of the rows or columns
            // is used for it.
            proposedSize = CheckProposedSize(proposedSize);
            Size2D size = proposedSize;
            if (proposedSize.Width == 0)
            {
                size.Width = this._columns.FixedSize;
            }
            if (proposedSize.Height == 0)
            {
                size.Height = this._rows.FixedSize;
            }
            // Borders are added around the grid size to get the panel's preferred size.
            size = this.BorderMargins.Inflate(size);
            return CheckPreferredSize(size);
        }

        /// <summary>
        /// Indicates whether this panel has a well defined preferred height.
        /// </summary>
        /// <remarks>
        /// It is true if AutoSize is true and either no row is defined
        /// or at least one of the rows is not sized elastically.
        /// </remarks>
        public override bool HasPreferredHeight
        {
            get
            {
                if (!this.AutoSize)
                {
                    return false;
                }
                // An empty grid has a defined height, the fixed size of 0 plus borders.
                if (_rows.Count == 0)
                {
                    return true;
                }
                foreach (GridElement element in _rows)
                {
                    // One non-elastic row is enough to give the panel a defined height.
                    if (element.UnitType != GridUnitType.Elastic)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Indicates whether this panel has a well defined preferred width.
        /// </summary>
        /// <remarks>
        /// It is true if AutoSize is true and either no column is defined
        /// or at least one of the columns is not sized elastically.
        /// </remarks>
        public override bool HasPreferredWidth
        {
            get
            {
                if (!this.AutoSize)
                {
                    return false;
                }
                if (_columns.Count == 0)
                {
                    return true;
                }
                foreach (GridElement element in _columns)
                {
                    if (element.UnitType != GridUnitType.Elastic)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Indicates whether it makes sense to let the user change the child's height or width.
        /// </summary>
        /// <param name="obj">The child.</param>
        /// <param name="orientation">The orientation: Horizontal or Vertical.</param>
        /// <returns>true if the shape can be resized; false otherwise.</returns>
        public override bool CanResizeChild(GraphicObject obj, Orientation orientation)
        {
            if (!base.CanResizeChild(obj, orientation))
            {
                return false;
            }
            int column = GetColumn(obj);
            int row = GetRow(obj);
            // Objects outside the grid can be resized along an axis unless they dictate their own
            // size on it.
            if (column == -1 || row == -1)
            {
                if (orientation != Orientation.Horizontal)
                {
                    return !obj.HasPreferredHeight;
                }
                else
                {
                    return !obj.HasPreferredWidth;
                }
            }
            // Rotated objects in a cell cannot be resized, because their bounds are set by
            // alignment in the cell.
            bool isNotARotation = ILOG.Diagrammer.Util.GeometryUtil.IsNotARotation(obj.Transform);
            if (!isNotARotation)
            {
                return false;
            }
            bool horizontalStretch = GetHorizontalAlignment(obj) == HorizontalAlignment.Stretch;
            bool verticalStretch = GetVerticalAlignment(obj) == VerticalAlignment.Stretch;
            // A stretched axis is sized by the cell, and a preferred size is sized by the object,
            // so neither can be resized by the user.
            if ((((verticalStretch || obj.HasPreferredHeight) && (orientation == Orientation.Vertical)) || (((horizontalStretch || obj.HasPreferredWidth) && (orientation == Orientation.Horizontal)))))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method checks whether a child can be moved.
        /// </summary>
        /// <param name="obj">The child.</param>
        /// <returns>Whether the object can be moved.</returns>
        public override bool CanMoveChild(GraphicObject obj)
        {
            if (!base.CanMoveChild(obj))
            {
                return false;
            }
            int column = GetColumn(obj);
            int row = GetRow(obj);
            // Only objects outside the grid can be moved. Placed objects get their position from
            // their cell.
            if (column == -1 || row == -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method checks whether a child can be rotated.
        /// </summary>
        /// <param name="obj">The child.</param>
        /// <returns>Whether the object can be rotated.</returns>
        public override bool CanRotateChild(GraphicObject obj)
        {
            if (!base.CanRotateChild(obj))
            {
                return false;
            }
            int column = GetColumn(obj);
            int row = GetRow(obj);
            if (column == -1 || row == -1)
            {
                return true;
            }
            bool horizontalStretch = GetHorizontalAlignment(obj) == HorizontalAlignment.Stretch;
            bool verticalStretch = GetVerticalAlignment(obj) == VerticalAlignment.Stretch;
            // Rotation is refused for stretched objects, because stretching sets their bounds from
            // the unrotated cell.
            return !horizontalStretch && !verticalStretch;
        }

        /// <summary>
        /// Calculates the bounds of a specified cell.
        /// </summary>
        /// <param name="column">The specified column.</param>
        /// <param name="row">The specified row.</param>
        /// <returns>The bounds of the specified cell.</returns>
        public Rectangle2D GetCellBounds(int column, int row)
        {
            return GetCellBounds(column, row, 1, 1);
        }

        /// <summary>
        /// Calculates the bounds of a specified cell with a row and column span.
        /// </summary>
        /// <param name="column">The starting column.</param>
        /// <param name="row">The starting row.</param>
        /// <param name="columnSpan">The column span.</param>
        /// <param name="rowSpan">The row span.</param>
        /// <returns>The bounds of the specified cell.</returns>
        public Rectangle2D GetCellBounds(int column, int row, int columnSpan, int rowSpan)
        {
            GridElement columnObj =  _columns[column];
            GridElement rowObj = _rows[row];
            float x;
            float width;
            // The location is computed across the span. Start and extent come from the
            // collections' computed sizes.
            this._columns.GetLocation(column, columnSpan, out x, out width);
            float y;
            float height;
            this._rows.GetLocation(row, rowSpan, out y, out height);
            Rectangle2D rect = new Rectangle2D(x, y, width, height);
            return rect;
        }

        private void CheckCellsBounds()
        {
            ValidateColumnRowCache();
            Rectangle2D bounds = ClientRectangle;
            // The cache is validated before sizing, because auto sizes read the objects of each
            // row and column.
            this._rows.ComputeSizes(bounds.Y, bounds.Height);
            this._columns.ComputeSizes(bounds.X, bounds.Width);
        }

        /// <summary>
        /// Implements the layout arrangement of the grid panel's elements.
        /// </summary>
        /// <param name="rect">The area within the grid panel where
        /// child elements should be arranged.</param> 
		protected override void DoLayout(Rectangle2D rect)
		{
            // Cell sizes are computed once, before any object is placed.
            CheckCellsBounds();
            foreach (GraphicObject obj in Objects)
            {
                PlaceObject(obj);
            }
        }

        /// <summary>
        /// Returns the graphic object or set of objects at the specific cell.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="row">The row.</param>
        /// <returns>An array containing the object located in the specified cell
        /// or an empty array if the cell doesn't contain any object.</returns>
        public GraphicObject[] GetObjectsAtCell(int column, int row)
        {
            // Arguments are checked here because InternalGetObjectsAt indexes the cache without
            // checking.
            if (column < 0 || column >= this._columns.Count)
            {
                throw new ArgumentOutOfRangeException("column");
            }
            if (row < 0 || row >= this._rows.Count)
            {
                throw new ArgumentOutOfRangeException("row");
            }
            // The cache is built first so the cell's object set is filled.
            ValidateColumnRowCache();
            ICollection objs = InternalGetObjectsAt(column, row);
            if (objs == null)
            {
                return new GraphicObject[0];
            }
            GraphicObject[] array = new GraphicObject[objs.Count];
            objs.CopyTo(array, 0);
            return array;
        }

        /// <summary>
        /// Returns the graphic object or set of objects at the specific row index.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>An array containing the object located in the specified row.
        /// </returns>
        public GraphicObject[] GetObjectsAtRow(int row)
        {
            if (row < 0 || row >= this._rows.Count)
            {
                throw new ArgumentOutOfRangeException("row");
            }
            // Unlike GetObjectsAtCell, this builds the cache first so the row's object list is
            // filled.
            ValidateColumnRowCache();
            ICollection objs = _rows[row].Objects;
            if (objs == null)
            {
                return new GraphicObject[0];
            }
            GraphicObject[] array = new GraphicObject[objs.Count];
            objs.CopyTo(array, 0);
            return array;
        }

        /// <summary>
        /// Returns the graphic object or set of objects at the specific column index.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns>An array containing the object located in the specified column.
        /// </returns>
        public GraphicObject[] GetObjectsAtColumn(int column)
        {
            if (column < 0 || column >= this._columns.Count)
            {
                throw new ArgumentOutOfRangeException("column");
            }
            // The cache is built first so the column's object list is filled.
            ValidateColumnRowCache();
            ICollection objs = _columns[column].Objects;
            if (objs == null)
            {
                return new GraphicObject[0];
            }
            GraphicObject[] array = new GraphicObject[objs.Count];
            objs.CopyTo(array, 0);
            return array;
        }

        // objs may be null
        private ICollection InternalGetObjectsAt(int column, int row)
        {
            // Null when the cache is not built, or when no object covers the cell.
            if (_columnRowCache == null)
            {
                return null;
            }
            return _columnRowCache[column, row];
        }

        private void UpdateLocation(GraphicObject obj)
        {
            UnRecordLocation(obj);
            RecordLocation(obj);
        }

        private static readonly object _previouslocationProperty = new object();
        private void UnRecordLocation(GraphicObject obj)
        {
            // A missing entry means the object was never recorded: the cache was not built, or the
            // object was outside the grid. Then there is nothing to remove.
            object q = obj.Properties[_previouslocationProperty];
            if (q == null)
            {
                return;
            }
            System.Drawing.Rectangle previousLocation = (System.Drawing.Rectangle) q;
            int column = previousLocation.X;
            if (column == -1 || column >= _columns.Count)
            {
                return;
            }
            int row = previousLocation.Y;
            if (row == -1 || row >= _rows.Count)
            {
                return;
            }
            int columnSpan = previousLocation.Width;
            // The span is clamped to the columns left from the start column. For example, column 2
            // with span 5 in a 4-column grid gives span 2. A span that ends exactly at the last
            // column keeps its value.
            if (columnSpan < 0 || column + columnSpan >= _columns.Count)
            {
                columnSpan = _columns.Count - column;
            }
            int rowSpan = previousLocation.Height;
            if (rowSpan < 0 || row + rowSpan >= _rows.Count)
            {
                rowSpan = _rows.Count - row;
            }
            UnRecordLocation(obj, column, row, columnSpan, rowSpan);            
        }

        private void UnRecordLocation(GraphicObject obj, int column, int row, int columnSpan, int rowSpan)
        {
            if (_columnRowCache == null)
            {
                return;
            }
            // The recorded location is cleared first so a later UnRecordLocation without a new
            // RecordLocation returns early instead of removing the object twice.
            obj.Properties.Remove(_previouslocationProperty);
            _columns[column].RemoveObject(obj);
            _rows[row].RemoveObject(obj);
            // The recorded span was already clamped when recorded, so these loops stay inside the
            // cache.
            for (int i = column; i < column + columnSpan; i++)
            {
                for (int j = row; j < row + rowSpan; j++)
                {
                    HashSet cell = this._columnRowCache[i, j];
                    if (cell != null)
                    {
                        cell.Remove(obj);
                        if (cell.Count == 0)
                        {
                            this._columnRowCache[i, j] = null;
                        }
                    }
                }
            }
        }

        private void RecordLocation(GraphicObject obj)
        {
            int column = GetColumn(obj);
            if (column == -1 || column >= _columns.Count)
            {
                return;
            }
            int row = GetRow(obj);
            if (row == -1 || row >= _rows.Count)
            {
                return;
            }
            int columnSpan = GetColumnSpan(obj);
            if (columnSpan < 0 || column + columnSpan >= _columns.Count)
            {
                columnSpan = _columns.Count - column;
            }
            int rowSpan = GetRowSpan(obj);
            if (rowSpan < 0 || row + rowSpan >= _rows.Count)
            {
                rowSpan = _rows.Count - row;
            }
            RecordLocation(obj, column, row, columnSpan, rowSpan);
        }

        private void RecordLocation(GraphicObject obj, int column, int row, int columnSpan, int rowSpan)
        {
            if (_columnRowCache == null)
            {
                return;
            }
            // The recorded rectangle holds the cells the object was entered into. UnRecordLocation
            // later uses it instead of the current Row/Column/Span values, which may already hold
            // new values when a setter runs.
            obj.Properties[_previouslocationProperty] = new System.Drawing.Rectangle(column, row, columnSpan, rowSpan);
            _columns[column].AddObject(obj);
            _rows[row].AddObject(obj);
            // The bounds are clamped again here so a caller passing an unclamped span cannot index
            // past the cache.
            for (int i = column; i < Math.Min(column + columnSpan, _columns.Count); i++)
            {
                for (int j = row; j < Math.Min(row + rowSpan, _rows.Count); j++)
                {
                    HashSet cell = this._columnRowCache[i, j];
                    if (cell == null)
                    {
                        cell = new HashSet();
                        this._columnRowCache[i, j] = cell;
                    }
                    cell.Add(obj);
                }
            }
        }
		
		/// <summary>
		/// An object outside the grid keeps its location and is only resized to its preferred size.
		/// </summary>
		private void PlaceObject(GraphicObject obj)
		{
            if (obj.IsCollapsed)
            {
                return;
            }
            int column = GetColumn(obj);
            int row = GetRow(obj);
            // Indexes past the current count are treated like -1, so objects stay valid when rows
            // or columns are removed.
            if (column == -1 || row == -1 || column >= _columns.Count || row >= _rows.Count)
            {
                obj.ResizeToPreferredSize();
                return;
            }
            int columnSpan = GetColumnSpan(obj);
            if (columnSpan < 0 || column + columnSpan >= _columns.Count)
            {
                columnSpan = _columns.Count - column;
            }
            int rowSpan = GetRowSpan(obj);
            if (rowSpan < 0 || row + rowSpan >= _rows.Count)
            {
                rowSpan = _rows.Count - row;
            }
            PlaceObject(obj, column, row, columnSpan, rowSpan);
		}

        private void PlaceObject(GraphicObject obj, int column, int row, int columnSpan, int rowSpan)
        {
            Rectangle2D cellBounds = GetCellBounds(column, row, columnSpan, rowSpan);
            HorizontalAlignment horizontalAlignment = GetHorizontalAlignment(obj);
            VerticalAlignment verticalAlignment = GetVerticalAlignment(obj);
            // The start is the auto size at the current location. Only the axes that are not
            // stretched keep this size.
            Rectangle2D bounds = new Rectangle2D(obj.Location, obj.GetAutoSize());
            bounds = GetWholeMargins(obj).Inflate(bounds);
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    bounds.X = cellBounds.X;
                    break;
                case HorizontalAlignment.Right:
                    // If the object is wider than the cell, a negative offset is allowed, so the
                    // object overflows to the left.
                    bounds.X = cellBounds.Right - bounds.Width;
                    break;
                case HorizontalAlignment.Center:
                    // Centring example: a cell at x 10 with width 100 and a bounds width of 40
                    // gives x = 10 + 60 / 2 = 40.
                    bounds.X = cellBounds.X + (cellBounds.Width - bounds.Width) / 2;
                    break;
                default: // Stretch
                    bounds.X = cellBounds.X;
                    bounds.Width = cellBounds.Width;
                    break;
            }
            switch (verticalAlignment)
            {
                case VerticalAlignment.Top:
                    bounds.Y = cellBounds.Y;
                    break;
                case VerticalAlignment.Bottom:
                    bounds.Y = cellBounds.Bottom - bounds.Height;
                    break;
                case VerticalAlignment.Center:
                    bounds.Y = cellBounds.Y + (cellBounds.Height - bounds.Height) / 2;
                    break;
                default: // Stretch
                    bounds.Y = cellBounds.Y;
                    bounds.Height = cellBounds.Height;
                    break;
            }
            SetChildBounds(obj, bounds);
        }

        /// <summary>
        /// Performs the work of setting the specified horizontal alignment to the specified value.
        /// </summary>
        /// <param name="obj">The object whose property has changed.</param>
        /// <param name="newvalue">The new value.</param>
        /// <param name="oldvalue">The old value.</param>
        protected override void OnHorizontalAlignmentChanged(GraphicObject obj, HorizontalAlignment newvalue, HorizontalAlignment oldvalue)
        {
            base.OnHorizontalAlignmentChanged(obj, newvalue, oldvalue);
            if (this.IsLayoutSuspended || this.IsInitializing)
            {
                return;
            }
            ObjectCellChanged(obj, AutoSizedColumn(obj), AutoSizedRow(obj));
        }

        /// <summary>
        /// Performs the work of setting the specified vertical alignment to the specified value.
        /// </summary>
        /// <param name="obj">The object whose property has changed.</param>
        /// <param name="newvalue">The new value.</param>
        /// <param name="oldvalue">The old value.</param>
        protected override void OnVerticalAlignmentChanged(GraphicObject obj, VerticalAlignment newvalue, VerticalAlignment oldvalue)
        {
            base.OnVerticalAlignmentChanged(obj, newvalue, oldvalue);
            if (this.IsLayoutSuspended || this.IsInitializing)
            {
                return;
            }
            ObjectCellChanged(obj, AutoSizedColumn(obj), AutoSizedRow(obj));
        }

        /// <summary>
        /// Performs the work of setting the specified Margins property to the specified value.
        /// </summary>
        /// <param name="obj">The object whose property has changed.</param>
        /// <param name="newvalue">The new value.</param>
        /// <param name="oldvalue">The old value.</param>
        protected override void OnMarginsChanged(GraphicObject obj, Margins newvalue, Margins oldvalue)
        {
            base.OnMarginsChanged(obj, newvalue, oldvalue);
            if (this.IsLayoutSuspended || this.IsInitializing)
            {
                return;
            }
            ObjectCellChanged(obj, AutoSizedColumn(obj), AutoSizedRow(obj));
        }

        /// <summary>
        /// Performs the work of setting the specified ItemsMargins property to the specified value.
        /// </summary>
        /// <param name="newvalue">The new value.</param>
        /// <param name="oldvalue">The old value.</param>
        protected override void OnItemsMarginsChanged(Margins newvalue, Margins oldvalue)
        {
            base.OnItemsMarginsChanged(newvalue, oldvalue);
            // Item margins change every object's padded size, so auto sizes must be computed
            // again.
            _columns.InvalidateSizes();
            _rows.InvalidateSizes();
        }

        private void PaintGrid(DrawingContext context, int column, int row, System.Drawing.Pen horPen, System.Drawing.Pen verPen)
        {
            Rectangle2D cellBounds = GetCellBounds(column, row);
            // Cell bounds are in child coordinates, so they are transformed before drawing lines
            // in panel space.
            cellBounds = ChildTransform.TransformRectangle(cellBounds);
            ICollection objs = InternalGetObjectsAt(column, row);
            int firstColumn = column;
            int firstRow = row;
            int lastColumn = column;
            int lastRow = row;
            if (objs != null)
            {
                foreach (GraphicObject obj in objs)
                {
                    int objColumn = GetColumn(obj);
                    int objRow = GetRow(obj);
                    int objColumnSpan = GetColumnSpan(obj);
                    int objRowSpan = GetRowSpan(obj);
                    if (objColumnSpan < 0 || objColumn + objColumnSpan >= _columns.Count)
                    {
                        objColumnSpan = _columns.Count - objColumn;
                    }
                    if (objRowSpan < 0 || objRow + objRowSpan >= _rows.Count)
                    {
                        objRowSpan = _rows.Count - objRow;
                    }
                    firstColumn = Math.Min(firstColumn, objColumn);
                    firstRow = Math.Min(firstRow, objRow);
                    // The covered area is widened by the spans of all objects in the cell. A line
                    // is drawn only at the far edge of that area, so lines never cross an object
                    // spanning several cells. For example, an object at column 1 with span 2 gives
                    // lastColumn 2, and no vertical line is drawn right of column 1.
                    lastColumn = Math.Max(lastColumn, objColumn + objColumnSpan - 1);
                    lastRow = Math.Max(lastRow, objRow + objRowSpan - 1);
                }
            }
            // No line is drawn after the last column, because the panel border closes the grid
            // there.
            if (verPen != null && column != _columns.Count - 1)
            {
                if (column == lastColumn)
                {
                    context.Graphics.DrawLine(verPen, cellBounds.Right, cellBounds.Top, cellBounds.Right, cellBounds.Bottom);
                }
            }
            // No line is drawn below the last row, for the same reason.
            if (horPen != null && row != _rows.Count - 1)
            {
                if (row == lastRow)
                {
                    context.Graphics.DrawLine(horPen, cellBounds.Left, cellBounds.Bottom, cellBounds.Right, cellBounds.Bottom);
                }
            }
        }
            

        /// <summary>Paints the grid lines on the drawing surface.</summary>
        /// <param name="context">The context of the current drawing that indicates where to paint.</param>
        protected virtual void PaintGridLines(DrawingContext context)
        {
            if (_columns.Count == 0 || _rows.Count == 0)
            {
                return;
            }
            // The pens are created per paint from the strokes and disposed in the finally block
            // below.
            System.Drawing.Pen horPen = this.HorizontalGridLines !=null ? this.HorizontalGridLines.GetPen(Rectangle, context.Transform) : null;
            System.Drawing.Pen verPen = this.VerticalGridLines != null ? this.VerticalGridLines.GetPen(Rectangle, context.Transform) : null;
            if (horPen == null && verPen == null)
            {
                return;
            }
            // Lines are clipped to the panel outline. Without an outline, nothing is drawn.
            if (this.Path == null)
            {
                return;
            }
            // This push is matched by the PopClip in the finally block, so an exception while
            // drawing cannot leave the clip on the context.
            context.PushClip(this.Path);
            try
            {
                for (int c = 0; c < this._columns.Count; c++)
                {
                    for (int r = 0; r < this._rows.Count; r++)
                    {
                        PaintGrid(context, c, r, horPen, verPen);
                    }
                }
            }
            finally
            {
                context.PopClip();
                if (horPen != null)
                {
                    horPen.Dispose();
                }
                if (verPen != null)
                {
                    verPen.Dispose();
                }
            }
        }

        /// <summary>
        /// Paints the grid panel, its children and its grid lines.
        /// </summary>
        /// <param name="context">The current drawing context.</param>
        protected override void PaintCore(DrawingContext context)
        {
            // The layout is brought up to date before painting, so children and grid lines use
            // current cell bounds.
            CheckLayout();
            base.PaintCore(context);
            // Grid lines are painted after the children, so they appear above them.
            PaintGridLines(context);
        }

        #region ClipCells

        /// <summary>
        /// Called to paint a child. 
        /// </summary>
        /// <param name="obj">The child to paint.</param>
        /// <param name="context">The current drawing context.</param>
        protected override void PaintChild(GraphicObject obj, DrawingContext context)
        {
            // Only objects placed in a row and a column are clipped. The same flag decides whether
            // the clip is popped, which keeps each push paired with one pop.
            bool clip = this.ClipCells;
            if (clip)
            {
                int column = GetColumn(obj);
                if (column == -1 || column >= _columns.Count)
                {
                    clip = false;
                }
                else
                {
                    int row = GetRow(obj);
                    if (row == -1 || row >= _rows.Count)
                    {
                        clip = false;
                    }
                    else
                    {
                        int rowSpan = Math.Min(GetRowSpan(obj), _rows.Count - row);
                        int columnSpan = Math.Min(GetColumnSpan(obj), _columns.Count - column);
                        // The clip uses the full spanned area, so an object spanning cells is not
                        // cut at inner cell edges.
                        Rectangle2D clipCell = GetCellBounds(column, row, columnSpan, rowSpan);
                        context.PushClip(clipCell);
                    }
                }
            }
            try
            {
                base.PaintChild(obj, context);
            }
            finally
            {
                if (clip)
                {
                    context.PopClip();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether clipping must be enabled when painting the cells
        /// of the grid panel.
        /// True when the children must be clipped to their cells (default value is false).
        /// </summary>
        /// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.ClipCellsChanged"/>
        [DefaultValue(false), Localizable(true), LocalizedCategory("Appearance"), LocalizedDescription("GridPanel_ClipCellsDescription")]
        public bool ClipCells
        {
            get
            {
                return _clipCells;
            }
            set
            {
                if (_clipCells != value)
                {
                    // The same event data is used for the changing and changed notifications,
                    // bracketing the assignment.
                    GraphicChangeEventArgs e = new GraphicChangeEventArgs(this, GraphicChange.AppearanceMask, "ClipCells");
                    OnGraphicChanging(e);
                    _clipCells = value;
                    // For a bool that has just changed, the old value is always the negation of
                    // the new one.
                    OnClipCellsChanged(value, !value);
                    OnGraphicChanged(e);
                }
            }
        }

        private bool _clipCells = false;

        /// <summary>
        /// Is called when the ClipCells property has changed.
        /// </summary>
        /// <param name="newvalue">The new value.</param>
        /// <param name="oldvalue">The old value.</param>
        protected virtual void OnClipCellsChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventClipCellsChanged, EventArgs.Empty);
        }
        #endregion

        #region Grid Style

        /// <summary>
        /// Occurs after the ClipCells property is changed.
        /// </summary>
        /// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.ClipCells"/>
        [LocalizedDescription("GridPanel_ClipCellsChangedDescription"), LocalizedCategory("PropertyChanged")]
        public event System.EventHandler ClipCellsChanged
        {
            add
            {
                this.Events.AddHandler(EventClipCellsChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventClipCellsChanged, value);
            }
        }

        #region HorizontalGridLines

        /// <summary>
        /// Specifies how the grid lines should be drawn between two horizontal
        /// adjacent cells. A grid line is drawn only if there is at least
        /// one object located in the <b>spanned</b> area at the left border of the grid line.
        /// If the value is null, no grid lines are drawn. (default value is null).
        /// </summary>
        /// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.HorizontalGridLinesChanged"/>
        /// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.VerticalGridLines"/>
        [LocalizedCategory("Appearance"), DefaultValue(null), LocalizedDescription("GridPanel_HorizontalGridLinesDescription"), Localizable(true)]
        public Stroke HorizontalGridLines
        {
            get
            {
                return this._horizontalGridLines;
            }
            set
            {
                // The casts force a reference comparison, so assigning an equal but distinct
                // stroke still rebinds the Changed handler.
                if ((object)this._horizontalGridLines != (object)value)
                {
                    Stroke oldvalue = this._horizontalGridLines;
                    GraphicChangeEventArgs e = new GraphicChangeEventArgs(this, GraphicChange.AppearanceMask, "HorizontalGridLines");
                    OnGraphicChanging(e);
                    // The handler is removed from the old stroke before the new one is attached.
                    // Only mutable strokes raise Changed, so only they are subscribed.
                    if (this._horizontalGridLines != null && this._horizontalGridLines.Mutable)
                    {
                        this._horizontalGridLines.Changed -= new StyleChangeEventHandler(this.HGridLinesHasChanged);
                    }
                    this._horizontalGridLines = value;
                    // Subscription mirrors the condition used in Dispose and in the unsubscribe
                    // above, so every handler added here is later removed.
                    if (this._horizontalGridLines != null && this._horizontalGridLines.Mutable)
                    {
                        this._horizontalGridLines.Changed += new StyleChangeEventHandler(this.HGridLinesHasChanged);
                    }
                    OnHorizontalGridLinesChanged(value, oldvalue);
                    OnGraphicChanged(e);
                }
            }
        }

        /// <summary>
        /// Is called when the HorizontalGridLines property has changed.
        /// </summary>
        /// <param name="newvalue">The new stroke.</param>
        /// <param name="oldvalue">The old stroke.</param>
        protected virtual void OnHorizontalGridLinesChanged(Stroke newvalue, Stroke oldvalue)
        {
            FireEvent(EventHorizontalGridLinesChanged, EventArgs.Empty);
        }
        #endregion
        #region VerticalGridLines

        /// <summary>
        /// Specifies how the grid lines should be drawn between two adjacent cells.
        /// A grid line is drawn only if there is at least one object located
        /// in the <b>spanned</b> area at the left border of the grid line.
        /// If the value is null, no grid lines are drawn. (default value is null). </summary>
        /// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.VerticalGridLinesChanged"/>
        /// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.HorizontalGridLines"/>
        [LocalizedCategory("Appearance"), DefaultValue(null), Localizable(true), LocalizedDescription("GridPanel_VerticalGridLinesDescription")]
        public Stroke VerticalGridLines
        {
            get
            {
                return this._verticalGridLines;
            }
            set
            {
                if ((object)this._verticalGridLines != (object)value)
                {
                    Stroke oldvalue = this._verticalGridLines;
                    GraphicChangeEventArgs e = new GraphicChangeEventArgs(this, GraphicChange.AppearanceMask, "VerticalGridLines");
                    OnGraphicChanging(e);
                    if (this._verticalGridLines != null && this._verticalGridLines.Mutable)
                    {
                        this._verticalGridLines.Changed -= new StyleChangeEventHandler(this.VGridLinesHasChanged);
                    }
                    this._verticalGridLines = value;
                    if (this._verticalGridLines != null && this._verticalGridLines.Mutable)
                    {
                        this._verticalGridLines.Changed += new StyleChangeEventHandler(this.VGridLinesHasChanged);
                    }
                    OnVerticalGridLinesChanged(value, oldvalue);
                    OnGraphicChanged(e);
                }
            }
        }

        /// <summary>
        /// Is called when the VerticalGridLines property has changed.
        /// </summary>
        /// <param name="newvalue">The new stroke.</param>
        /// <param name="oldvalue">The old stroke.</param>
        protected virtual void OnVerticalGridLinesChanged(Stroke newvalue, Stroke oldvalue)
        {
            FireEvent(EventVerticalGridLinesChanged, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Occurs after HorizontalGridLines property is set to a different value.
        /// </summary>
        /// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.HorizontalGridLines"/>
        [LocalizedDescription("GridPanel_HorizontalGridLinesChangedDescription"), LocalizedCategory("PropertyChanged")]
        public event System.EventHandler HorizontalGridLinesChanged
        {
            add
            {
                this.Events.AddHandler(EventHorizontalGridLinesChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventHorizontalGridLinesChanged, value);
            }
        }

        /// <summary>
        /// Occurs when the VerticalGridLines property is set to a new value.
        /// </summary>
        /// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.VerticalGridLines"/>
        [LocalizedDescription("GridPanel_VerticalGridLinesChangedDescription"), LocalizedCategory("PropertyChanged")]
        public event System.EventHandler VerticalGridLinesChanged
        {
            add
            {
                this.Events.AddHandler(EventVerticalGridLinesChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventVerticalGridLinesChanged, value);
            }
        }

        /// <summary>Is called when the properties of the shape's HorizontalGridLines style have changed.</summary>
        protected virtual void OnHorizontalGridLinesChanged()
        {
            FireEvent(EventHorizontalGridLinesChanged, EventArgs.Empty);
        }

        /// <summary>
        /// A change inside the stroke is reported like a new stroke value, and as an appearance
        /// change so the panel repaints.
        /// </summary>
        private void HGridLinesHasChanged(object source, StyleChangeEventArgs args)
        {
            this.OnHorizontalGridLinesChanged();
            this.OnGraphicChanged(GraphicChange.AppearanceMask);
        }

        /// <summary>Is called when the properties of the shape's VerticalGridLines style have changed.</summary>
        protected virtual void OnVerticalGridLinesChanged()
        {
            FireEvent(EventVerticalGridLinesChanged, EventArgs.Empty);
        }

        private void VGridLinesHasChanged(object source, StyleChangeEventArgs args)
        {
            this.OnVerticalGridLinesChanged();
            this.OnGraphicChanged(GraphicChange.AppearanceMask);
        }
        #endregion

        #region RowsAndColumns
        /// <summary>
        /// Gets the rows definition collection.
        /// </summary>
        /// <value>The available collection of rows.</value>
        /// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.Columns"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), LocalizedCategory("Appearance"), LocalizedDescription("GridPanel_RowsDescription")]
        public Collection<GridElement> Rows
		{
			get
			{
				return this._rows;
			}
		}
		/// <summary>
		/// The collections are serialized only when they hold elements.
		/// </summary>
		private bool ShouldSerializeRows()
		{
			return this._rows.Count != 0;
		}
		/// <summary>
		/// Resetting clears the collection itself. The property has no setter to replace it.
		/// </summary>
		private void ResetRows()
		{
			this.Rows.Clear();
		}

		/// <summary>
		/// Gets the columns definition collection.
		/// </summary>
		/// <value>The available collection of columns.</value>
		/// <seealso cref="ILOG.Diagrammer.Graphic.GridPanel.Rows"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), LocalizedCategory("Appearance"), LocalizedDescription("GridPanel_ColumnsDescription")]
		public Collection<GridElement> Columns
		{
			get
			{
				return this._columns;
			}
		}
		private bool ShouldSerializeColumns()
		{
			return this._columns.Count != 0;
		}
		private void ResetColumns()
		{
			this.Columns.Clear();
		}
        #endregion

        /// <summary>
        /// Lookup of which objects cover each cell, indexed [column, row]. A null array means the
        /// cache is not built. A null entry means no object covers that cell, because emptied sets
        /// are replaced by null.
        /// </summary>
        private HashSet[,] _columnRowCache;

        private GridElementCollection _rows;
        private GridElementCollection _columns;

        private Stroke _horizontalGridLines;
        private Stroke _verticalGridLines;
	}
}
