using System;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout;

namespace ILOG.Diagrammer.GraphLayout
{
  /// <summary>
  /// A Constraint to bound the minimum and maximum level of one node or groups of nodes.
  /// </summary>
  ///
  /// <remarks>
  /// Constraints of this type can only involve a single node or a single node group.
  /// The constraint defines that all nodes from the node or group of nodes must be contained
  /// in an interval of levels.
  ///
  ///
  /// In the following example, the nodes N1, N3 and N4 are assigned to the same level.
  /// The nodes N2, N5 and N6 are assigned to the same level as well,
  /// respectively lower than the level of N1, N3 and N4, due to the level range constraints
  /// assigned to the nodes N2, N5 and N6.
  /// 
  /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalLevelRangeConstraint.htm
  /// \image html graph_layout_sample32.jpg
  /// 
  /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalLevelRangeConstraint.cs.htm
  /// </remarks>
  ///
  public class HierarchicalLevelRangeConstraint : HierarchicalConstraint, IGraphLayoutConstraint
  {
    Object _nodeOrGroup;

    /// <summary>
    /// The value -1 means the bound is absent. Any negative input is stored as -1.
    /// </summary>
    int _minLevel;
    int _maxLevel;
    /// <summary>
    /// Constructs a HierarchicalLevelRangeConstraint.
    /// </summary>
    public HierarchicalLevelRangeConstraint()
      : this(new HierarchicalNodeGroup(), -1, -1)
    {
    }
    [System.ComponentModel.Browsable(false)]
    string[] IGraphLayoutConstraint.SubjectDescriptions
    {
      get
      {
        return new string[] {Properties.Resources.ConstraintEditor_LevelRangeGroup};
      }
    }

    /// <summary>
    /// Creates a HierarchicalLevelRangeConstraint.
    /// </summary>
    /// <param name="nodeOrGroup">the node or the group attached to this constraint.</param>
    /// <param name="minLevel">the minimum level of the node or group.</param>
    /// <param name="maxLevel">the maximum level of the node or group.</param>
    /// <remarks>
    /// In the example below, the groups G1 and G2 are used in the constraints,
    /// respectively enforcing that the nodes N1-N3 and N4-N6 are placed on the same 
    /// level exactly or less than 0.
    ///
    /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalLevelRangeConstraint2.htm
    /// \image html graph_layout_sample40.jpg
    /// 
    /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalLevelRangeConstraint2.cs.htm
    /// </remarks>
    public HierarchicalLevelRangeConstraint(Object nodeOrGroup, int minLevel, int maxLevel)
      : base(3.062541e+38f)
    {
      _nodeOrGroup = nodeOrGroup;
      // SetLevelRange swaps reversed bounds, so new(x, 5, 2) stores the range 2..5.
      SetLevelRange(minLevel, maxLevel);
    }


    /// <summary>
    /// Creates a copy of the constraint.
    /// </summary>
    /// <param name="source">the constraint to copy.</param>
    public HierarchicalLevelRangeConstraint(HierarchicalLevelRangeConstraint source)
      : base(source)
    {
      _nodeOrGroup = source._nodeOrGroup;
      _minLevel = source._minLevel;
      _maxLevel = source._maxLevel;
    }


    /// <summary>
    /// Returns a copy of the object of this object.
    /// </summary>
    /// <returns>a copy of the object of this object.</returns>
    public override HierarchicalConstraint Copy()
    {
      return new HierarchicalLevelRangeConstraint(this);
    }


    /// <summary>
    /// Returns the node or group this object is attached to.
    /// </summary>
    /// <returns>the node or group.</returns>
    public Object GetSubject()
    {
      return _nodeOrGroup;
    }

    /// <summary>
    /// Sets or gets the minimal level.
    /// </summary>
    /// <value>An positive integer, or -1 if there is no minimum.</value>
    [System.ComponentModel.Localizable(false)]
    [GraphLayoutDescription("HierarchicalLevelRangeConstraint_MinLevel_Description")]
    [System.ComponentModel.DefaultValue(-1)]
    [System.ComponentModel.Browsable(true)]
    public int MinLevel
    {
      get
      {
        return _minLevel;
      }
      set
      {
        // Any negative value clears the minimum. Otherwise, if a maximum exists, it is raised so
        // the range stays ordered. For example, with max 3, setting MinLevel = 7 gives the range
        // 7..7.
        if (value < 0)
          _minLevel = -1;
        else
        {
          _minLevel = value;
          if (_maxLevel >= 0)
          {
            _maxLevel = Math.Max(_maxLevel, value);
          }
        }
      }
    }

    /// <summary>
    /// Sets or gets the maximal range level.
    /// </summary>
    /// <value>An positive integer, or -1 if there is no maximum.</value>
    [GraphLayoutDescription("HierarchicalLevelRangeConstraint_MaxLevel_Description")]
    [System.ComponentModel.DefaultValue(-1)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Localizable(false)]
    public int MaxLevel
    {
      get
      {
        return _maxLevel;
      }
      set
      {
        // Any negative value clears the maximum. Otherwise, if a minimum exists, it is lowered so
        // the range stays ordered. For example, with min 5, setting MaxLevel = 2 gives the range
        // 2..2.
        if (value < 0)
          _maxLevel = -1;
        else
        {
          _maxLevel = value;
          if (_minLevel >= 0)
          {
            _minLevel = Math.Min(_minLevel, value);
          }
        }
      }
    }

    /// <summary>
    /// Sets the minimal and maximal ranges.
    /// </summary>
    /// <param name="minLevel">the minimal level, or -1 if no minimum.</param>
    /// <param name="maxLevel">the maximum level, or -1 if no maximum.</param>
    /// <remarks>
    /// If the minimal level is greater than the maximal level,
    /// the two values are exchanged.
    /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalLevelRangeConstraint3.cs.htm
    /// </remarks>
    public void SetLevelRange(int minLevel, int maxLevel)
    {
      // With no maximum, the minimum is stored as given. Unlike the MinLevel setter, a negative
      // minimum such as -5 is not normalized to -1 on this path.
      if (maxLevel < 0)
      {
        _minLevel = minLevel;
        _maxLevel = -1;
      }
      else if (minLevel <= maxLevel)
      {
        _minLevel = minLevel;
        _maxLevel = maxLevel;
      }
      else
      {
        // The bounds are reversed, so they are swapped. This branch is also reached when the
        // minimum is -1 and the maximum is non-negative.
        _minLevel = maxLevel;
        _maxLevel = minLevel;
      }
    }
    internal override object GetFirstSubject()
    {
      return _nodeOrGroup;
    }

    internal override void SetFirstSubject(object subject)
    {
      _nodeOrGroup = subject;
    }

    internal override bool Validate(IGraphModel model)
    {
      return ValidateNodeOrGroup(model, GetSubject());
    }

    internal override void ValidateForLayout(HGraph graph)
    {
      SetValidForLayout(true);
      ValidateNodeOrGroupForLayout(graph, GetSubject());
    }

    internal override void ActAfterAdd(ConstraintManager manager)
    {
      object subj = GetSubject();
      // Only a group is registered with the manager; a single node needs no registration.
      if (subj is HierarchicalNodeGroup)
      {
        manager.AddGroup((HierarchicalNodeGroup)subj);
      }
    }
  }
}
