namespace ILOG.Diagrammer.Graphic
{
  using System;
  using System.ComponentModel;
  using System.Collections.Generic;
  using ILOG.Diagrammer;
  using ILOG.Diagrammer.Util;
  using EventHandler = System.EventHandler;
  using EventArgs = System.EventArgs;
  using Design;

  /// <summary>
  /// Represents a <see cref="Panel"/> that arranges its children in a stack, either vertically or horizontally.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A stack panel arranges its children either one beneath another or left-to-right in
  /// a column or row arrangement, depending on the
  /// <see cref="Orientation"/> property.
  /// </para>
  /// <para>
  /// You can control the size and alignment of a child by setting the associated
  /// <see cref="Panel.HorizontalAlignment"/> and <see cref="Panel.VerticalAlignment"/>.
  /// For example, if the stack panel is vertically oriented, setting the <c>Stretch</c> horizontal alignment
  /// makes the child occupy the full width of the stack panel.
  /// Unscaled children are always arranged according to their size.
  /// </para>
  /// <para>
  /// If you set the <see cref="FlowLayout"/> property to <c>true</c>,
  /// the children are arranged in as many columns or rows as needed
  /// in order to remain in the bounds of the panel,
  /// just like lines in a text document.
  /// When wrapping the children, their alignment is determined by
  /// their max size, such that each column has the same width.
  /// Any automatically resized child has a width or height equal
  /// to its row or column's width or height, respectively.
  /// </para>
  /// </remarks>
  [LocalizedDescription("StackPanelDescription")]
  public class StackPanel : Panel
  {    
    /// <summary>
    /// Initializes a new instance of the <see cref="StackPanel"/> class.
    /// </summary>
    public StackPanel()
    {
    }

    #region Orientation

    /// <summary>
    /// Gets or sets the orientation the panel lays out its children in.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If the orientation is <c>Vertical</c>, the panel
    /// places children one beneath another.
    /// If the orientation is <c>Horizontal</c>,
    /// the panel places children one beside another.
    /// </para>
    /// <para>
    /// You can control the size and alignment of a child by setting the associated
    /// <see cref="Panel.HorizontalAlignment"/> and <see cref="Panel.VerticalAlignment"/>.
    /// For example, if the stack panel is vertically oriented, setting the <c>Stretch</c> horizontal alignment
    /// makes the child occupy the full width of the stack panel.
    /// </para>
    /// </remarks>
    /// <defaultvalue>
    /// Orientation.Vertical
    /// </defaultvalue>
    [Localizable(true)]
    [LocalizedCategory("Appearance")]
    [DefaultValue(Orientation.Vertical)]
    [LocalizedDescription("StackPanel_OrientationDescription")]
    public Orientation Orientation
    {
      get
      {
        return _orientation;
      }
      set
      {
        if (_orientation != value)
        {
          Orientation oldvalue = _orientation;
          // GeometryBounds is reported because a new orientation rearranges children and can
          // change the panel's preferred size. The changing notice is raised before the field is
          // set, so listeners still see the old value.
          GraphicChangeEventArgs e = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "Orientation");
          OnGraphicChanging(e);

          _orientation = value;
          OnOrientationChanged(value, oldvalue);

          OnGraphicChanged(e);
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="OrientationChanged"/> event.
    /// </summary>
    /// <param name="newvalue">The new value of the <see cref="Orientation"/> property.</param>
    /// <param name="oldvalue">The old value of the <see cref="Orientation"/> property.</param>
    protected virtual void OnOrientationChanged(Orientation newvalue, Orientation oldvalue)
    {
      FireEvent(EventOrientationChanged,
                EventArgs.Empty);
      // The children must be laid out again along the new axis.
      InvalidateLayout();
    }

    /// <summary>
    /// Occurs when the value of the <see cref="Orientation"/> property has changed.
    /// </summary>
    [LocalizedCategory("PropertyChanged")]
    [LocalizedDescription("StackPanel_OrientationChangedDescription")]
    public event EventHandler OrientationChanged
    {
      add
      {
        Events.AddHandler(EventOrientationChanged,
                          value);
      }
      remove
      {
        Events.RemoveHandler(EventOrientationChanged,
                             value);
      }
    }

    #endregion

    #region FlowLayout

    /// <summary>
    /// Gets or sets a value controlling whether the children are arranged 
    /// in as many rows or columns as needed in order to remain in the bounds of the stack panel, 
    /// just like lines in a text document.
    /// </summary>
    /// <remarks>
    /// When wrapping the children, their alignment is determined by
    /// their max size, such that each column has the same width.
    /// Any automatically resized child has a width or height equal
    /// to its row or column's width or height, respectively.
    /// </remarks>
    /// <defaultvalue>
    /// <c>false</c>
    /// </defaultvalue>
    [Localizable(true)]
    [LocalizedCategory("Appearance")]
    [LocalizedDescription("StackPanel_FlowLayoutDescription")]
    [DefaultValue(false)]
    public bool FlowLayout
    {
      get
      {
        return _flowLayout;
      }
      set
      {
        if (_flowLayout != value)
        {
          bool oldvalue = _flowLayout;
          // Wrapping changes the children's positions and the preferred size, hence
          // GeometryBounds.
          GraphicChangeEventArgs e = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "FlowLayout");
          OnGraphicChanging(e);

          _flowLayout = value;
          OnFlowLayoutChanged(value, oldvalue);

          OnGraphicChanged(e);
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="FlowLayoutChanged"/> event.
    /// </summary>
    /// <param name="newvalue">The new value of the <see cref="FlowLayout"/> property.</param>
    /// <param name="oldvalue">The old value of the <see cref="FlowLayout"/> property.</param>
    protected virtual void OnFlowLayoutChanged(bool newvalue, bool oldvalue)
    {
      FireEvent(EventFlowLayoutChanged,
                EventArgs.Empty);
      // The children must be laid out again with or without wrapping.
      InvalidateLayout();
    }

    /// <summary>
    /// Occurs when the value of the <see cref="FlowLayout"/> property has changed.
    /// </summary>
    [LocalizedCategory("PropertyChanged")]
    [LocalizedDescription("StackPanel_FlowLayoutChangedDescription")]
    public event EventHandler FlowLayoutChanged
    {
      add
      {
        Events.AddHandler(EventFlowLayoutChanged,
                          value);
      }
      remove
      {
        Events.RemoveHandler(EventFlowLayoutChanged,
                             value);
      }
    }

    #endregion
    
    #region EventHandling

    /// <summary>
    /// Keys for the handler list in Events. Each key is unique because it is a distinct object
    /// instance.
    /// </summary>
    private static readonly object EventOrientationChanged = new object();
    private static readonly object EventFlowLayoutChanged = new object();
    #endregion

    #region Flow Layout

    /// <summary>
    /// Positions and sizes the children within the given rectangle.
    /// </summary>
    /// <param name="rect">Rectangle (in the coordinate system of its parent) 
    /// that indicates the available bounds of the layout panel.</param>
    protected override void DoLayout(Rectangle2D rect)
    {
      // cpt counts columns (or rows) with no fixed cross size. maxsize sums the cross sizes of the
      // fixed ones. fmax tracks the largest cross size in the current column, with -1 meaning none
      // yet.
      int cpt = 0;

      float maxsize = 0;
      float fmax = -1;
      float x = rect.X;
      float y = rect.Y;
      bool first = true;
      // One StackPanelElement per column (or row), holding its children and its cross size. The
      // list starts with one element so the first child has a column to go into.
      List<StackPanelElement> stackElemList = new List<StackPanelElement>();
      stackElemList.Add(new StackPanelElement());

      foreach (GraphicObject child in this.Objects)
      {
        if (!child.IsCollapsed)
        {
          // The size includes the child's margins. A stretched child reports -1 across the stack
          // direction until its column size is known.
          Size2D size = this.ComputeChildSize(rect, child);
          if (FlowLayout)
          {
            // A child wraps to a new column or row only when its end passes the panel edge by more
            // than 0.001, so float rounding does not push out a child that fits exactly. The first
            // visible child never wraps, so no column is left empty even when that child is larger
            // than the panel.
            if (!first && ((this.Orientation == Orientation.Vertical && y + size.Height - 0.001 > rect.Y + rect.Height)
              || (this.Orientation == Orientation.Horizontal && x + size.Width - 0.001 > rect.X + rect.Width)))
            {
              // fmax stays -1 while the closing column holds only stretched children, whose cross
              // size is reported as -1. Those columns are counted in cpt and later share the
              // leftover space. Columns with a fixed size add to maxsize instead.
              if (fmax != -1)
                maxsize += fmax;
              else
                ++cpt;

              // The closing column keeps its widest cross size, or -1 if it holds only stretched
              // children. The wrapping child then opens a new column, and its own cross size seeds
              // fmax.
              stackElemList[stackElemList.Count - 1].Size = fmax;
              stackElemList.Add(new StackPanelElement());

              if (this.Orientation == Orientation.Vertical)
              { y = rect.Y; fmax = Math.Max(-1, size.Width); }
              else
              { x = rect.X; fmax = Math.Max(-1, size.Height); }
            }
            else
              if (this.Orientation == Orientation.Vertical)
                fmax = Math.Max(fmax, size.Width);
              else
                fmax = Math.Max(fmax, size.Height);
          }

          // Each child is recorded with the size measured in this first pass. Positions are set
          // only in the second pass, once every column's cross size is known.
          stackElemList[stackElemList.Count-1].Geometries.Add(new ObjectGeometry(child, size));

          if (this.Orientation == Orientation.Vertical)
            y += size.Height;
          else
            x += size.Width;

          first = false;
        }
      }
      // This closes the last column. If no column before it lacked a fixed size, cpt becomes 1 so
      // the division below never divides by zero.
      if (fmax != -1)
      {
        if (cpt == 0)
          ++cpt;
        else
          maxsize += fmax;
      }
      else
        ++cpt;

      stackElemList[stackElemList.Count-1].Size = fmax;

      // Cross extent of the panel: its width for a vertical stack, its height for a horizontal
      // one.
      float size1 = this.Orientation == Orientation.Vertical ? rect.Width:rect.Height;

      // Columns of size -1 share what is left of the cross extent equally. For example, a 100-wide
      // panel with one fixed column of 30 and two stretch-only columns gives each of those two
      // columns 35. The Math.Max keeps this at 0 or more when the fixed columns already overflow.
      float bigsize = Math.Max(0, size1 - maxsize);
      float excessiveSize = cpt != 0 ? bigsize / cpt : -1;
      x = rect.X; y = rect.Y;
      foreach (StackPanelElement elem in stackElemList)
      {
        // Only an element that received no children is empty, which happens only when there are no
        // visible children. Nothing further would be laid out.
        if (elem.Geometries.Count == 0)
          break;
        float elemMaxsize = elem.Size;
        if (elemMaxsize == -1)
          elemMaxsize = excessiveSize;
        
        foreach (ObjectGeometry geo in elem.Geometries)
        {

          Size2D size = geo.Size;
          Point2D pos = new Point2D(x, y);
          if (this.Orientation == Orientation.Vertical)
          {
            HorizontalAlignment horauto = GetHorizontalAlignment(geo.Object);
            switch (horauto)
            {
              case HorizontalAlignment.Left:
                break;
              case HorizontalAlignment.Center:
                pos.X += (elemMaxsize - size.Width) / 2;
                break;
              case HorizontalAlignment.Right:
                pos.X += (elemMaxsize - size.Width);
                break;
              // Stretch takes the full cross size of the column, which replaces the -1 marker set
              // by ComputeChildSize.
              default:
                size.Width = elemMaxsize;
                break;
            }
          }
          else
          {
            VerticalAlignment verauto = GetVerticalAlignment(geo.Object);
            switch (verauto)
            {
              case VerticalAlignment.Center:
                pos.Y += (elemMaxsize - size.Height) / 2;
                break;
              case VerticalAlignment.Bottom:
                pos.Y += (elemMaxsize - size.Height);
                break;
              case VerticalAlignment.Top:
                break;
              default:
                size.Height = elemMaxsize;
                break;
            }
          }

          // If a -1 marker is still present here, the child keeps its current extent rather than
          // getting a negative size.
          if (size.Width == -1)
            size.Width = geo.Object.Width;

          if (size.Height == -1)
            size.Height = geo.Object.Height;

          SetChildBounds(geo.Object, new Rectangle2D(pos, size));

          if (this.Orientation == Orientation.Vertical)
            y += size.Height;
          else
            x += size.Width;
        }
        // Moves on to the next column by the width of this one and restarts at the top (or, for
        // rows, at the left).
        if (this.Orientation == Orientation.Vertical)
        {
          x += elemMaxsize; y = rect.Y;
        }
        else
        {
          y += elemMaxsize; x = rect.X;
        }
      }
    }

    /// <summary>
    /// Computes the size that the given child would have
    /// if it were arranged in the given rectangle.
    /// </summary>
    private Size2D ComputeChildSize(Rectangle2D rect, GraphicObject obj)
    {
      // Whole margins are added to the auto size, so every size used by the layout is an outer
      // size.
      Margins margins = GetWholeMargins(obj);
      Size2D size = Size2D.Empty;
      if (this.Orientation == Orientation.Vertical)
      {
        HorizontalAlignment horauto = GetHorizontalAlignment(obj);
        if (horauto != HorizontalAlignment.Stretch)
        {
          size = obj.GetAutoSize();
          size = margins.Inflate(size);
        }
        else
        {
          // A stretched child is measured against the available width less its margins. The floor
          // of 0.1 avoids passing zero or a negative width when the margins fill or exceed the
          // rectangle.
          Size2D horsize = new Size2D(Math.Max(0.1f, rect.Width - margins.Horizontal), 0);
          size = obj.GetAutoSize(horsize);
          size = margins.Inflate(size);
          // -1 marks the width as not yet known. DoLayout replaces it with the column width.
          size.Width = -1;
        }
      }
      else
      {
        VerticalAlignment verauto = GetVerticalAlignment(obj);
        if (verauto != VerticalAlignment.Stretch)
        {
          size = obj.GetAutoSize();
          size = margins.Inflate(size);
        }
        else
        {
          Size2D versize = new Size2D(0, Math.Max(0.1f, rect.Height - margins.Vertical));
          size = obj.GetAutoSize(versize);
          size = margins.Inflate(size);
          // -1 marks the height as not yet known. DoLayout replaces it with the row height.
          size.Height = -1;
        }
      }
      return size;
    }

    /// <summary>
    /// A child paired with its measured outer size, kept between the two passes of DoLayout.
    /// </summary>
    private class ObjectGeometry
    {
      public Size2D Size;
      public GraphicObject Object;
      public ObjectGeometry(GraphicObject obj, Size2D size)
      {
        this.Size = size;
        this.Object = obj;
      }
    }

    /// <summary>
    /// One column (or row) of a flow layout. A Size of -1 means its cross size comes from the
    /// shared leftover space.
    /// </summary>
    private class StackPanelElement
    {
      public float Size = -1;
      public List<ObjectGeometry> Geometries = new List<ObjectGeometry>();
    }

    #endregion

    #region Object alignment

    /// <summary>
    /// Called when an object's horizontal alignment has changed.
    /// </summary>
    /// <remarks>
    /// <para>If the stack panel is vertical, the layout is invalidated.</para>
    /// </remarks>
    protected override void OnHorizontalAlignmentChanged(GraphicObject obj,
                                                         HorizontalAlignment newvalue, 
                                                         HorizontalAlignment oldvalue)
    {
      base.OnHorizontalAlignmentChanged(obj,newvalue,oldvalue);

      // Only the alignment across the stack direction affects layout. A collapsed child is not
      // laid out, so changes to it are ignored.
      if (obj.IsCollapsed || this.Orientation == Orientation.Horizontal)
        return;

      this.InvalidateLayout(true);
    }

    /// <summary>
    /// Called when an object's vertical alignment has changed.
    /// </summary>
    /// <remarks>
    /// <para>If the stack panel is horizontal, the layout is invalidated.</para>
    /// </remarks>
    protected override void OnVerticalAlignmentChanged(GraphicObject obj,
                                                       VerticalAlignment newvalue, 
                                                       VerticalAlignment oldvalue)
    {
      base.OnVerticalAlignmentChanged(obj,newvalue,oldvalue);

      // Only the alignment across the stack direction affects layout. A collapsed child is not
      // laid out, so changes to it are ignored.
      if (obj.IsCollapsed ||this.Orientation == Orientation.Vertical)
        return;

      this.InvalidateLayout(true);
    }

    /// <summary>
    /// Called when an object's margins have changed.
    /// </summary>
    /// <remarks>
    /// <para>The layout is invalidated.</para>
    /// </remarks>
    protected override void OnMarginsChanged(GraphicObject obj,
                                             Margins newvalue,
                                             Margins oldvalue)
    {
      base.OnMarginsChanged(obj,newvalue,oldvalue);

      // Margins of a collapsed child take no part in layout.
      if (obj.IsCollapsed)
        return;

      this.InvalidateLayout(true);
    }

    #endregion

    /// <summary>
    /// Called when a child's Z-order has changed.
    /// </summary>
    /// <param name="child">The child whose Z-order has changed.</param>
    protected internal override void OnChildZOrderChanged(GraphicObject child)
    {
      // Children are stacked in the order of Objects, so a change in Z-order changes their
      // position in the stack.
      if (!child.IsCollapsed)
        this.InvalidateLayout();

      base.OnChildZOrderChanged(child);
    }

    #region Extensibility
    /// <summary>
    /// Gets a value indicating whether this panel has a preferred width.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If the panel is not autosized, this property is <c>false</c>.
    /// Otherwise, if the orientation is horizontal, or if the flow layout is enabled,
    /// or if there is at least one visible child that does not stretch horizontally,
    /// the panel has a preferred width, and this property is <c>true</c>.
    /// </para>
    /// </remarks>
    public override bool HasPreferredWidth
    {
      get
      {
        // Without AutoSize the panel keeps its own size and reports no preferred width.
        if (!this.AutoSize)
          return false;

        if (this.Orientation == Orientation.Horizontal)
          return true;

        if (FlowLayout)
          return true;

        // A vertical stack whose visible children all stretch takes its width from its parent. It
        // has no width of its own.
        foreach (GraphicObject child in this.Objects)
        {
          if (!child.IsCollapsed)
          {
            HorizontalAlignment horauto = GetHorizontalAlignment(child);
            if (horauto != HorizontalAlignment.Stretch)
              return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this panel has a preferred height.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If the panel is not autosized, this property is <c>false</c>.
    /// Otherwise, if the orientation is vertical, or if the flow layout is enabled,
    /// or if there is at least one visible child that does not stretch vertically,
    /// the panel has a preferred height, and this property is <c>true</c>.
    /// </para>
    /// </remarks>
    public override bool HasPreferredHeight
    {
      get
      {
        if (!this.AutoSize)
          return false;

        if (this.Orientation == Orientation.Vertical)
          return true;

        if (FlowLayout)
          return true;

        // A horizontal stack whose visible children all stretch takes its height from its parent.
        // It has no height of its own.
        foreach (GraphicObject child in this.Objects)
        {
          if (!child.IsCollapsed)
          {
            VerticalAlignment verauto = GetVerticalAlignment(child);
            if (verauto != VerticalAlignment.Stretch)
              return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Retrieves the preferred size of this panel,
    /// given a proposed size.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If the orientation is vertical, the desired width
    /// is computed based on the largest child width, by
    /// taking into account the horizontal alignment.
    /// The desired height is computed by adding the heights of each
    /// child, taking into account the vertical margins.
    /// </para>
    /// <para>
    /// If the orientation is horizontal, the desired height
    /// is computed based on the largest child height, by
    /// taking into account the vertical alignment.
    /// The desired width is computed by adding the widths of each
    /// child, taking into account the horizontal margins.
    /// </para>
    /// <para>
    /// If the proposed size has 0 as one of its dimension,
    /// it is extended using the desired size that would fit
    /// all children.</para>
    /// </remarks>
    /// <param name="proposedSize">
    /// The size proposed by the parent.
    /// </param>
    protected override Size2D GetPreferredSizeCore(Size2D proposedSize)
    {
      // FlowLayout wraps only against a known extent. See GetFlowLayoutPreferredSize for how a
      // zero extent falls back.
      proposedSize = CheckProposedSize(proposedSize);
      Size2D result = FlowLayout ? this.GetFlowLayoutPreferredSize(proposedSize) : GetNonFlowLayoutPreferredSize(proposedSize);

      // inflate for the margins
      result = BorderMargins.Inflate(result);
      
      // check min/max
      return CheckPreferredSize(result);
    }

    /// <summary>
    /// Computes the preferred size of this panel with the FlowLayout
    /// activated.
    /// </summary>
    private Size2D GetFlowLayoutPreferredSize(Size2D proposedSize)
    {

      // With no extent along the stack direction there is nothing to wrap against, so the measure
      // falls back to a single column or row.
      if (this.Orientation == Orientation.Vertical && proposedSize.Height == 0 ||
          this.Orientation == Orientation.Horizontal && proposedSize.Width == 0)
        return GetNonFlowLayoutPreferredSize(proposedSize);

      if (this.Orientation == Orientation.Vertical)
      {
        float width = 0.0f;
        bool first = true;
        float max = 0.0f, y = 0.0f;

        foreach (GraphicObject child in this.Objects)
        {
          if (!child.IsCollapsed)
          {
            // Measured against an empty rectangle, so a stretched child is measured at the 0.1
            // floor and adds only its height along the stack.
            Size2D size = ComputeChildSize(Rectangle2D.Empty, child);

            // This uses the same wrap rule as DoLayout, without the tolerance. The preferred width
            // is the sum of the widest child in each column.
            if (!first && y + size.Height > proposedSize.Height)
            {
              width += max;
              max = size.Width;
              y = size.Height;
            }
            else
            {
              y += size.Height;
              max = Math.Max(max, size.Width);
            }
            first = false;
          }
        }

        width += max;
        return new Size2D(width, proposedSize.Height);
      }
      else
      {
        float height = 0.0f;
        bool first = true;
        float max = 0.0f, x = 0.0f;

        foreach (GraphicObject child in this.Objects)
        {
          if (!child.IsCollapsed)
          {
            Size2D size = ComputeChildSize(Rectangle2D.Empty, child);

            if (!first && x + size.Width > proposedSize.Width)
            {
              height += max;
              max = size.Height;
              x = size.Width;
            }
            else
            {
              x += size.Width;
              max = Math.Max(max, size.Height);
            }
            first = false;
          }
        }

        height += max;
        return new Size2D(proposedSize.Width, height);
      }
    }

    /// <summary>
    /// Computes the preferred size of this panel
    /// with the FlowLayout disabled.
    /// </summary>
    private Size2D GetNonFlowLayoutPreferredSize(Size2D proposedSize)
    {

      float prefWidth = proposedSize.Width;
      float prefHeight = proposedSize.Height;

      if (this.Orientation == Orientation.Vertical)
      {
        if (proposedSize.Width == 0)
        {
          if (proposedSize.Height == 0)
          {
            // With no proposed size at all, the width is taken from the widest non-stretched
            // child. Stretched children then fill that width.
            foreach (GraphicObject child in this.Objects)
            {
              if (!child.IsCollapsed)
              {
                HorizontalAlignment horauto = GetHorizontalAlignment(child);
                if (horauto != HorizontalAlignment.Stretch)
                {
                  Margins margins = GetWholeMargins(child);
                  Size2D size = child.GetAutoSize();
                  size = margins.Inflate(size);
                  proposedSize.Width = Math.Max(proposedSize.Width, size.Width);
                }
              }
            }

            // If every visible child stretches, or there are none, the current client width is
            // used so stretched children still have a width to measure against.
            if (proposedSize.Width == 0)
            {
              Rectangle2D clientR = this.ClientRectangle;
              proposedSize.Width = clientR.Width;
            }

            prefWidth = proposedSize.Width;
            // Heights are measured at the width just chosen, because a stretched child's auto
            // height can depend on its width.
            foreach (GraphicObject child in this.Objects)
            {
              if (!child.IsCollapsed)
              {
                Margins margins = GetWholeMargins(child);
                HorizontalAlignment horauto = GetHorizontalAlignment(child);
                Size2D horsize = new Size2D(Math.Max(0.1f, proposedSize.Width - margins.Horizontal), 0);
                Size2D size = horauto != HorizontalAlignment.Stretch ? child.GetAutoSize() : child.GetAutoSize(horsize);
                size = margins.Inflate(size);
                prefHeight += size.Height;
              }
            }
          }
          else
          {
            // With only a height proposed, only the width is measured. The proposed height is kept
            // as it is.
            foreach (GraphicObject child in this.Objects)
            {
              if (!child.IsCollapsed)
              {
                HorizontalAlignment horauto = GetHorizontalAlignment(child);
                if (horauto != HorizontalAlignment.Stretch)
                {
                  Margins margins = GetWholeMargins(child);
                  Size2D size = child.GetAutoSize();
                  size = margins.Inflate(size);
                  prefWidth = Math.Max(prefWidth, size.Width);
                }
              }
            }
          }
        }
        else
        {
          // With a width proposed, stretched children are measured at that width less their
          // margins, and their heights are added up.
          foreach (GraphicObject child in this.Objects)
          {
            if (!child.IsCollapsed)
            {
              Margins margins = GetWholeMargins(child);
              HorizontalAlignment horauto = GetHorizontalAlignment(child);
              Size2D horsize = new Size2D(Math.Max(0.1f, proposedSize.Width - margins.Horizontal), 0);
              Size2D size = horauto != HorizontalAlignment.Stretch ? child.GetAutoSize() : child.GetAutoSize(horsize);
              size = margins.Inflate(size);
              prefHeight += size.Height;
            }
          }
        }
      }
      else // (this.Orientation == Orientation.Horizontal)
      {
        if (proposedSize.Height == 0)
        {
          if (proposedSize.Width == 0)
          {
            // This mirrors the vertical case. The height comes from the tallest non-stretched
            // child and falls back to the client height.
            foreach (GraphicObject child in this.Objects)
            {
              if (!child.IsCollapsed)
              {
                VerticalAlignment verauto = GetVerticalAlignment(child);
                if (verauto != VerticalAlignment.Stretch)
                {
                  Margins margins = GetWholeMargins(child);
                  Size2D size = child.GetAutoSize();
                  size = margins.Inflate(size);
                  proposedSize.Height = Math.Max(proposedSize.Height, size.Height);
                }
              }
            }
            if (proposedSize.Height == 0)
            {
              proposedSize.Height = this.ClientRectangle.Height;
            }

            prefHeight = proposedSize.Height;
            foreach (GraphicObject child in this.Objects)
            {
              if (!child.IsCollapsed)
              {
                Margins margins = GetWholeMargins(child);
                VerticalAlignment verauto = GetVerticalAlignment(child);
                Size2D versize = new Size2D(0, Math.Max(0.1f, proposedSize.Height - margins.Vertical));
                Size2D size = verauto != VerticalAlignment.Stretch ? child.GetAutoSize() : child.GetAutoSize(versize);
                size = margins.Inflate(size);
                prefWidth += size.Width;
              }
            }
          }
          else
          {
            foreach (GraphicObject child in this.Objects)
            {
              if (!child.IsCollapsed)
              {
                VerticalAlignment verauto = GetVerticalAlignment(child);
                if (verauto != VerticalAlignment.Stretch)
                {
                  Margins margins = GetWholeMargins(child);
                  Size2D size = child.GetAutoSize();
                  size = margins.Inflate(size);
                  prefHeight = Math.Max(prefHeight, size.Height);
                }
              }
            }
          }
        }
        else
        {
          foreach (GraphicObject child in this.Objects)
          {
            if (!child.IsCollapsed)
            {
              Margins margins = GetWholeMargins(child);
              VerticalAlignment verauto = GetVerticalAlignment(child);
              Size2D versize = new Size2D(0, Math.Max(0.1f, proposedSize.Height - margins.Vertical));
              Size2D size = verauto != VerticalAlignment.Stretch ? child.GetAutoSize() : child.GetAutoSize(versize);
              size = margins.Inflate(size);
              prefWidth += size.Width;
            }
          }
        }
      }

      return new Size2D(prefWidth, prefHeight);
    }

    /// <summary>
    /// Gets a value indicating whether the given object can be resized in the
    /// given orientation by the user.
    /// </summary>
    /// <param name="obj">The object to be resized.</param>
    /// <param name="orientation">The orientation of the resizing.</param>
    /// <remarks>
    /// <para>If the stack panel has a horizontal orientation,
    /// an object can be only resized vertically if it does not stretch
    /// vertically already.</para>
    /// <para>
    /// If the stack panel has a vertical orientation,
    /// an object can be only resized horizontally if it does not stretch
    /// horizontally already.</para>
    /// </remarks>
    public override bool CanResizeChild(GraphicObject obj, Orientation orientation)
    {
      if (!base.CanResizeChild(obj, orientation))
        return false;

      // Cannot be resized if it is rotated
      bool rotated = GeometryUtil.IsNotARotation(obj.Transform);
      // GeometryUtil.IsNotARotation returns true when the transform has no rotation, so a rotated
      // child cannot be resized.
      if (!rotated)
        return false;

      if (this.Orientation == Orientation.Vertical)
      {
        if (orientation == Orientation.Horizontal)
        {
          HorizontalAlignment horauto = GetHorizontalAlignment(obj);
          // A stretched child's width is set by the panel, and a child with a preferred width is
          // sized by itself. Neither can be resized by hand.
          return horauto != HorizontalAlignment.Stretch && !obj.HasPreferredWidth;
        }
        else
          return !obj.HasPreferredHeight;
      }
      else
      {
        if (orientation == Orientation.Vertical)
        {
          VerticalAlignment verauto = GetVerticalAlignment(obj);
          // A stretched child's height is set by the panel, and a child with a preferred height is
          // sized by itself. Neither can be resized by hand.
          return verauto != VerticalAlignment.Stretch && !obj.HasPreferredHeight;
        }
        else
          return !obj.HasPreferredWidth;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the given object can be moved by the user.
    /// </summary>
    /// <param name="obj">The object to be moved.</param>
    /// <remarks>
    /// <para>An object can never be moved by the user in a stack panel.
    /// This limitation holds no matter what is the orientation of the stack panel.
    /// </para>
    /// </remarks>
    public override bool CanMoveChild(GraphicObject obj)
    {
      // Positions always come from the stack order, so a move would be undone by the next layout.
      return false;
    }

    /// <summary>
    /// Gets a value indicating whether the given object can be rotated by the user.
    /// </summary>
    /// <param name="obj">The object to be rotated.</param>
    /// <remarks>
    /// <para>An object can never be rotated by the user in a stack panel.
    /// This limitation holds no matter what is the orientation of the stack panel.
    /// </para>
    /// </remarks>
    public override bool CanRotateChild(GraphicObject obj)
    {
      return false;
    }

    /// <summary>
    /// Gets a value indicating whether this container can serve as reparenting target
    /// for links using this container's boundaries.
    /// </summary>
    /// <remarks>
    /// A stack panel does not serve as a link container.
    /// </remarks>
    protected internal override bool SupportsLinkReparenting
    {
      get
      {
        return false;
      }
    }
    
    #endregion

    #region Fields

    private bool _flowLayout;
    private Orientation _orientation = Orientation.Vertical;

    #endregion
  }
}
