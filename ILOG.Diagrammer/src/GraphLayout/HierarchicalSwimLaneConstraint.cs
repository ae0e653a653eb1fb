using System.ComponentModel;
using ILOG.Diagrammer.GraphLayout.Internal;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout;
using ILOG.Diagrammer.Properties;

namespace ILOG.Diagrammer.GraphLayout {
  /// <summary>
  /// A HierarchicalConstraint that constrains the relative placement of the
  /// nodes that belong to the same swimlane group.
  /// </summary>
  public class HierarchicalSwimLaneConstraint : HierarchicalConstraint, IGraphLayoutConstraint {

    /// <summary>
    /// Shared, not cloned, by the copy constructor, so a copied constraint refers to the same node
    /// group as its source.
    /// </summary>
    HierarchicalNodeGroup _group;
    private float _specSize;
    private float _minMargin;
    private int _specPositionIndex;
    private int _calcPositionIndex;
    private InternalRect _calcBBox;
      

    /// <summary>
    /// Constructs a new HierarchicalSwimLaneConstraint with the specified
    /// node group and default values for the other parameters.
    /// </summary>
    public HierarchicalSwimLaneConstraint(HierarchicalNodeGroup group) : 
      this(group, 0, -1) { }

    /// <summary>
    /// Constructs a new HierarchicalSwimLaneConstraint with the given node
    /// group, relative size and fixed position index and default margin.
    /// </summary>
    /// <param name="group">The node group that forms the swim lane.</param>
    /// <param name="relativeSize">The relative size of the swimlane.</param>
    /// <param name="positionIndex">The explicit position index of swimlane.
    /// Set to -1 for automatic computation or computation based on other constraints. 
    /// </param>
    public HierarchicalSwimLaneConstraint(HierarchicalNodeGroup group, float
      relativeSize, int positionIndex) : this(group, relativeSize, 
      positionIndex, 0) { }

    /// <summary>
    /// Constructs a new HierarchicalSwimLaneConstraint with the specified
    /// node group and configuration of other parameters.
    /// </summary>
    /// <param name="group">The node group that forms the swim lane.</param>
    /// <param name="relativeSize">The relative size of the swimlane.</param>
    /// <param name="positionIndex">The explicit position index of swimlane.
    /// Set to -1 for automatic computation or computation based on other constraints. 
    /// </param>
    /// <param name="minMargin">The minimum margin of the swimlane.</param>
    public HierarchicalSwimLaneConstraint(HierarchicalNodeGroup group, float 
      relativeSize, int positionIndex, float minMargin) : base(float.MaxValue)
    {
      _group = group;
      // An empty box and index 0 stand until the layout stores calculated values through the
      // internal setters.
      _calcBBox = new InternalRect(0, 0, 0, 0);
      _calcPositionIndex = 0;
      // Assigned through the properties so that out-of-range arguments are clamped: a relative
      // size of -5 becomes 0 and a position index of -3 becomes -1.
      RelativeSize = relativeSize;
      SpecPositionIndex = positionIndex;
      MinMargin = minMargin;
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="source">The source object to clone.</param>
    public HierarchicalSwimLaneConstraint(HierarchicalSwimLaneConstraint source) :
      base(source)
    {
      _group = source._group;
      // A new rectangle, so later changes to the source's calculated box are not seen through the
      // copy.
      _calcBBox = new InternalRect(source._calcBBox.X, source._calcBBox.Y,
        source._calcBBox.Width, source._calcBBox.Height);
      // Fields are copied directly, bypassing the clamping setters; the source's values were
      // already clamped by them.
      _specSize = source._specSize;
      _specPositionIndex = source._specPositionIndex;
      _calcPositionIndex = source._calcPositionIndex;
      _minMargin = source._minMargin;
    }

    override public HierarchicalConstraint Copy() {
      return new HierarchicalSwimLaneConstraint(this);
    }
    
    /// <summary>
    /// The node group contained by this constraint.
    /// </summary>
    public HierarchicalNodeGroup GetGroup() {
      return _group;
    }

    /// <summary>
    /// The relative size of this swimlane. Negative values are replaced by 0.
    /// </summary>
    [DefaultValue(0f)]
    [GraphLayoutDescription("HierarchicalSwimLaneConstraint_RelativeSize_Description")]
    [Localizable(false)]
    [Browsable(true)]
    public float RelativeSize {
      get {
        return _specSize;
      }
      set {
        // Every negative value, not only -1, is stored as 0.
        if (value < 0) {
          _specSize = 0;
        } else {
          _specSize = value;
        }
      }
    }

    /// <summary>
    /// Specifies the minimum margin of the swimlane. Negative values are replaced by 0.
    /// </summary>
    [DefaultValue(0f)]
    [GraphLayoutDescription("HierarchicalSwimLaneConstraint_MinMargin_Description")]
    [Localizable(false)]
    [Browsable(true)]
    public float MinMargin {
      get {
        return _minMargin;
      }
      set {
        if (value < 0)
          _minMargin = 0;
        else
          _minMargin = value;
      }
    }

    /// <summary>
    ///  Gets the calculated size and position of this constraint determined
    ///  by the last layout computation.
    /// </summary>
    /// <returns>The compressed size and position in a rectangle.</returns>
    public Rectangle2D GetCalcBoundingBox() {
      // Translates a fresh copy, so the stored box itself is not passed on.
      return TranslateUtil.InternalRect2Rectangle2D
        (new InternalRect(_calcBBox.X, _calcBBox.Y, _calcBBox.Width,
                          _calcBBox.Height));
    }
    
    internal void SetCalcBoundingBox(InternalRect box) {
      // Keeps the caller's rectangle as is, without copying it.
      _calcBBox = box;
    }

    /// <summary>
    /// The specified explicit precedence position of this swim lane relatively to the 
    /// other swim lanes. Negative values are replaced by -1.
    /// </summary>
    [DefaultValue(-1)]
    [GraphLayoutDescription("HierarchicalSwimLaneConstraint_SpecPositionIndex_Description")]
    [Localizable(false)]
    [Browsable(true)]
    public int SpecPositionIndex {
      get {
        return _specPositionIndex;
      }
      set {
        // Every negative value is stored as -1, so -1 is the only negative index ever held.
        if (value < 0) {
          _specPositionIndex = -1;
        } else {
          _specPositionIndex = value;
        }
      }
    }

    /// <summary>
    /// The calculated precedence position of this swim lane relatively to the 
    /// other swim lanes.
    /// </summary>
    public int GetCalcPositionIndex() {
      return _calcPositionIndex;
    }

    internal void SetCalcPositionIndex(int pos) {
      _calcPositionIndex = pos;
    }

    internal override object GetFirstSubject () {
      return _group;
    }

    internal override void SetFirstSubject (object subject) {
      // The cast throws InvalidCastException if the subject is not a HierarchicalNodeGroup.
      _group = (HierarchicalNodeGroup)subject;
    }

    internal override bool Validate (IGraphModel model) {
      return ValidateGroup (model, GetGroup ());
    }

    internal override void ValidateForLayout (HGraph graph) {
      // The valid flag is set unconditionally before the group is checked against the graph.
      SetValidForLayout (true);
      ValidateGroupForLayout (graph, GetGroup ());
    }

    internal override void ActAfterAdd (ConstraintManager manager) {
      // Registers the group with the manager once this constraint has been added to it.
      manager.AddGroup (GetGroup ());
    }

    /// <summary>
    /// Constructs a new HierarchicalSwimLaneConstraint with a new empty node group.
    /// </summary>
    public HierarchicalSwimLaneConstraint() : this(new HierarchicalNodeGroup()) { }

    [Browsable (false)]
    string[] IGraphLayoutConstraint.SubjectDescriptions {
      get {
        // A new array on each read, so callers cannot alter a shared one.
        return new string[] { Resources.ConstraintEditor_SwimLaneGroup };
      }
    }
  }
}
