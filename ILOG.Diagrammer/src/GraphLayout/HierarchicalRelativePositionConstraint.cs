using System;

using ILOG.Diagrammer.GraphLayout.Internal.HLayout;

namespace ILOG.Diagrammer.GraphLayout
{
  /// <summary>
  /// Constraints that enforces the relative position of node or groups.
  /// </summary>
  /// <remarks>
  /// All nodes of the first constraint, the lower node or group, are 
  /// positioned at a level that is lower or equal to the level of all 
  /// nodes of the node group.
  /// 
  /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalRelativePositionConstraint.htm
  /// \image html graph_layout_sample33.jpg
  ///
  /// \htmlinclude NetDiagrammer/samples/graphlayout/ConstraintHierarchicalRelativePositionConstraint.cs.htm
  /// </remarks>
  public class HierarchicalRelativePositionConstraint : HierarchicalRelativeConstraint, IGraphLayoutConstraint
  {
    /// <summary>
    /// Constructs a HierarchicalRelativePositionConstraint.
    /// </summary>
    public HierarchicalRelativePositionConstraint()
      : this(new HierarchicalNodeGroup(), new HierarchicalNodeGroup(), 0f)
    {
    }
    [System.ComponentModel.Browsable(false)]
    string[] IGraphLayoutConstraint.SubjectDescriptions
    {
      get
      {
        // The entry order must match the constructor argument order: the lower subject comes first
        // and the higher subject second.
        return new string[] {
          Properties.Resources.ConstraintEditor_LowerGroup, 
          Properties.Resources.ConstraintEditor_UpperGroup
        };
      }
    }

    /// <summary>
    /// Creates a relative position constraint.
    /// </summary>
    /// <param name="lowerNodeOrGroup">the lower node or group.</param>
    /// <param name="higherNodeOrGroup">the higher node or group.</param>
    /// <param name="priority">the priory, which should be non-negative and less than System.Single.MaxValue</param>
    public HierarchicalRelativePositionConstraint(Object lowerNodeOrGroup, Object higherNodeOrGroup, float priority)
      : base(lowerNodeOrGroup, higherNodeOrGroup, priority)
    {
    }


    /// <summary>
    /// Creates a copy of the constraint.
    /// </summary>
    /// <param name="source">the constraint to copy.</param>
    public HierarchicalRelativePositionConstraint(HierarchicalRelativePositionConstraint source)
      : base(source)
    {
    }


    /// <summary>
    /// Returns a copy of the object of this object.
    /// </summary>
    /// <returns>a copy of the object of this object.</returns>
    public override HierarchicalConstraint Copy()
    {
      // Copy returns the derived type so that the lower and higher subjects, which the base copy
      // constructor handles, are carried over.
      return new HierarchicalRelativePositionConstraint(this);
    }


    /// <summary>
    /// Returns the node or the group used for determining the lowest levels in this constraint.
    /// </summary>
    /// <returns>the lower node or group.</returns>
    public Object GetLowerSubject()
    {
      // The fields read by GetLowerSubject and GetHigherSubject are inherited; they hold whatever
      // was passed to the constructor or set through the editor.
      return _lwNodeOrGroup;
    }

    /// <summary>
    /// Returns the node or the group used for determining the highest levels in this constraint.
    /// </summary>
    /// <returns>the higher node or group.</returns>
    public Object GetHigherSubject()
    {
      return _hgNodeOrGroup;
    }
  }
}
