using ILOG.Diagrammer.GraphLayout.Internal.HLayout;

namespace ILOG.Diagrammer.GraphLayout
{
  /// <summary>
  /// A Constraint to separate member nodes of a group onto different levels.
  /// </summary>
  /// <remarks>
  /// Constraints of this type can only be that involve one node group.
  /// 
  /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalGroupSpreadConstraint.htm
  /// \image html graph_layout_sample37.jpg
  /// 
  /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalGroupSpread.cs.htm
  /// </remarks>
  public class HierarchicalGroupSpreadConstraint : HierarchicalConstraint, IGraphLayoutConstraint
  {
    /// <summary>
    /// The group is shared, not cloned; the copy constructor and Copy pass the same instance, so
    /// changes to its members affect every copy.
    /// </summary>
    HierarchicalNodeGroup _group;
    int _spreadSize;

    /// <summary>
    /// Constructs a HierarchicalGroupSpreadConstraint.
    /// </summary>
    public HierarchicalGroupSpreadConstraint()
      : this(new HierarchicalNodeGroup(), 0)
    {
    }
    [System.ComponentModel.Browsable(false)]
    string[] IGraphLayoutConstraint.SubjectDescriptions
    {
      get
      {
        return new string[] {Properties.Resources.ConstraintEditor_SpreadGroup};
      }
    }

    /// <summary>
    /// Creates a HierarchicalGroupSpreadConstraint.
    /// </summary>
    /// <param name="group">the node group this constraint is attached to.</param>
    /// <param name="spreadSize">the minimum difference in the level between two nodes within the group.</param>
    public HierarchicalGroupSpreadConstraint(HierarchicalNodeGroup group, int spreadSize)
      : base(float.MaxValue)
    {
      _group = group;
      // The value is assigned through the property so that a negative spread size is normalized to
      // int.MaxValue here as well.
      SpreadSize = spreadSize;
    }


    /// <summary>
    /// Creates a copy of the constraint.
    /// </summary>
    /// <param name="source">the constraint to copy.</param>
    public HierarchicalGroupSpreadConstraint(HierarchicalGroupSpreadConstraint source)
      : base(source)
    {
      _group = source._group;
      _spreadSize = source._spreadSize;
    }


    /// <summary>
    /// Returns a copy of the object of this object.
    /// </summary>
    /// <returns>a copy of the object of this object.</returns>
    public override HierarchicalConstraint Copy()
    {
      return new HierarchicalGroupSpreadConstraint(this);
    }


    /// <summary>
    /// Returns the group that this object is attached to.
    /// </summary>
    /// <returns>the group this object is attached to.</returns>
    public HierarchicalNodeGroup GetGroup()
    {
      return _group;
    }

    /// <summary>
    /// Sets or gets the size to spread the group.
    /// </summary>
    /// <value>a positive integer, or 0.</value>
    /// <remarks>
    /// If the value is 0, it is ignored.
    /// </remarks>
    [System.ComponentModel.DefaultValue(0)]
    [GraphLayoutDescription("HierarchicalGroupSpreadConstraint_SpreadSize_Description")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Localizable(false)]
    public int SpreadSize
    {
      get
      {
        return _spreadSize;
      }
      set
      {
        // A negative value means an unbounded spread and is stored as int.MaxValue, so any
        // negative input, for example -1, reads back as int.MaxValue rather than as the value that
        // was set. A value of 0 is kept as 0.
        if (value < 0)
          _spreadSize = int.MaxValue;
        else
          _spreadSize = value;
      }
    }

    internal override object GetFirstSubject()
    {
      return _group;
    }

    internal override void SetFirstSubject(object subject)
    {
      _group = (HierarchicalNodeGroup)subject;
    }

    internal override bool Validate(IGraphModel model)
    {
      return ValidateGroup(model, GetGroup());
    }

    internal override void ValidateForLayout(HGraph graph)
    {
      SetValidForLayout(true);
      ValidateGroupForLayout(graph, GetGroup());
    }

    internal override void ActAfterAdd(ConstraintManager manager)
    {
      // The group is registered with the manager once the constraint is added, so that its members
      // are known to the layout.
      manager.AddGroup(GetGroup());
    }
  }
}
