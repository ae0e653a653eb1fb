using ILOG.Diagrammer.GraphLayout.Internal.HLayout;
using ILOG.Diagrammer.Properties;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// Side by side layout of a HierarchicalNodeGroup.
	/// 
	/// Specification:
	/// <list type="bullet">
	/// <item><description>For each link on a node inside the group with other end outside the group, it must be
	/// representable as a straight line (neither bend, nor cross).</description></item>
	/// <item><description>For any 2 links on a node inside the group with other end in the group, those 2 links
	/// must be on the same side of the node.</description></item>
	/// <item><description>Any link starting or ending with a node in the group may cross multiple rows.</description></item>
	/// <item><description>No other constraint is enforced, use other constraints to control the number of rows.</description></item>
	/// <item><description>In particular, the group does not impose crossings between links (passing through each other).</description></item>
	/// </list>
	/// 
	/// Besides, by nature of the algorithm, all diagrams are drawn in the downward direction and nodes are never
	/// reordered (i.e. the model order is always strictly honored).
	/// </summary>
	public class HierarchicalSideBySideConstraint : HierarchicalConstraint, IGraphLayoutConstraint
	{
	  // The group of nodes subject to this constraint.
	  private HierarchicalNodeGroup _group;

	  /// <summary>
	  /// Creates a new side by side constraint specifying a group of nodes to be drawn together, the
	  /// constraint's priority. Priority can be specified as Undefined. In such a case, priorities will
	  /// be computed internally using available information such as the constraint type.
	  /// </summary>
	  public HierarchicalSideBySideConstraint(HierarchicalNodeGroup group, float priority)
	    : base(priority)
	  {
	    _group = group;
	  }

	  /// <summary>
	  /// Copy constructor, for <see cref="Copy()"/>
	  /// 
	  /// </summary>
	  public HierarchicalSideBySideConstraint(HierarchicalSideBySideConstraint source)
	    : base(source)
	  {
	    // The group is shared, not copied, so the copy and the original refer to the same group.
	    _group = source._group; // not editable ; no need to clone
	  }


	  public override HierarchicalConstraint Copy()
	  {
	    return new HierarchicalSideBySideConstraint(this);
	  }

	  /// <summary>
	  /// Returns the values of this constraint. The group has to remain immutable.
	  /// </summary>
	  public HierarchicalNodeGroup GetGroup()
	  {
	    return _group;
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
	    // The constraint is marked valid first, so that ValidateGroupForLayout can still clear it.
	    SetValidForLayout(true);
	    ValidateGroupForLayout(graph, GetGroup());
	  }

	  internal override void ActAfterAdd(ConstraintManager manager)
	  {
	    // The group is registered with the manager when this constraint is added to it.
	    manager.AddGroup(GetGroup());
	  }

	  /// <summary>
	  /// Parameterless constructor that starts with an empty group and a priority of 0.
	  /// </summary>
	  public HierarchicalSideBySideConstraint()
	    : this(new HierarchicalNodeGroup(), 0)
	  {
	  }

	  [System.ComponentModel.Browsable(false)]
	  string[] IGraphLayoutConstraint.SubjectDescriptions
	  {
	    get { return new string[] { Resources.ConstraintEditor_SideBySideGroup }; }
	  }
	}
}
