using System;

using ILOG.Diagrammer.GraphLayout.Internal.HLayout;

namespace ILOG.Diagrammer.GraphLayout
{
  /// <summary>
  /// Constraints that forces two nodes to be on the same level.
  /// </summary>
  /// <remarks>
  /// Constraints of this type can only be between two individual nodes 
  /// and cannot involve groups.
  ///
  /// In the following example, the nodes N1 and N2 are assigned to the same level.
  /// 
  /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalSameLevel.htm
  /// \image html graph_layout_sample36.jpg
  /// 
  /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalSameLevel.cs.htm
  /// </remarks>
  public class HierarchicalSameLevelConstraint : HierarchicalConstraint, IGraphLayoutConstraint
  {
    /// <summary>
    /// The two nodes are stored exactly as given; nothing here checks that they are non-null,
    /// distinct or part of any graph until Validate or ValidateForLayout runs.
    /// </summary>
    object _node1;
    object _node2;

    /// <summary>
    /// Constructs a HierarchicalSameLevelConstraint.
    /// </summary>
    public HierarchicalSameLevelConstraint()
      : this(null, null)
    {
    }
    [System.ComponentModel.Browsable(false)]
    string[] IGraphLayoutConstraint.SubjectDescriptions
    {
      get
      {
        // The array order matches the subject order: the first entry describes GetFirstSubject,
        // the second GetSecondSubject.
        return new string[] {
          Properties.Resources.ConstraintEditor_FirstNode, 
          Properties.Resources.ConstraintEditor_SecondNode
        };
      }
    }

    /// <summary>
    /// Returning false tells the constraint editor that only individual nodes, not node groups, may
    /// be picked as subjects.
    /// </summary>
    bool IGraphLayoutConstraint.SupportsNodeGroups()
    { 
      return false; 
    }

    /// <summary>
    /// Creates a new constraint.
    /// </summary>
    /// <param name="node1">the first node.</param>
    /// <param name="node2">the second node.</param>
    /// <remarks>
    /// In the example below, the Constraint that is created is the
    /// same as that in the first example above.
    ///
    /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalSameLevel.htm
    /// \image html graph_layout_sample39.jpg
    /// 
    /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalSameLevel2.cs.htm
    /// </remarks>
    public HierarchicalSameLevelConstraint(Object node1, Object node2)
      : base(float.MaxValue)
    {
      _node1 = node1;
      _node2 = node2;
    }

    /// <summary>
    /// Creates a copy of the constraint.
    /// </summary>
    /// <param name="source">the constraint to copy.</param>
    public HierarchicalSameLevelConstraint(HierarchicalSameLevelConstraint source)
      : base(source)
    {
      _node1 = source._node1;
      _node2 = source._node2;
    }


    /// <summary>
    /// Returns a copy of the object of this object.
    /// </summary>
    /// <returns>a copy of the object of this object.</returns>
    public override HierarchicalConstraint Copy()
    {
      return new HierarchicalSameLevelConstraint(this);
    }


    /// <summary>
    /// Returns the first node.
    /// </summary>
    /// <returns>the first node.</returns>
    public Object GetFirstNode()
    {
      return _node1;
    }

    /// <summary>
    /// Returns the second node.
    /// </summary>
    /// <returns>the second node.</returns>
    public Object GetSecondNode()
    {
      return _node2;
    }

    internal override object GetFirstSubject()
    {
      return _node1;
    }

    internal override void SetFirstSubject(object subject)
    {
      _node1 = subject;
    }

    internal override object GetSecondSubject()
    {
      return _node2;
    }

    internal override void SetSecondSubject(object subject)
    {
      _node2 = subject;
    }

    /// <summary>
    /// Both nodes must pass; the second node is not checked when the first one fails.
    /// </summary>
    internal override bool Validate(IGraphModel model)
    {
      if (!ValidateNode(model, GetFirstNode()))
        return false;
      if (!ValidateNode(model, GetSecondNode()))
        return false;
      return true;
    }

    internal override void ValidateForLayout(HGraph graph)
    {
      // The flag is set to true before the node checks so that ValidateNodeForLayout can clear it
      // when a node is not in the layout graph.
      SetValidForLayout(true);
      ValidateNodeForLayout(graph, GetFirstNode());
      ValidateNodeForLayout(graph, GetSecondNode());
    }

    /// <summary>
    /// Nothing is registered with the manager because this constraint never holds a group.
    /// </summary>
    internal override void ActAfterAdd(ConstraintManager manager)
    {
    }
  }
}
