/*
 * Configures and runs a layered graph layout over an IGraphModel. Global options sit in private
 * fields that Init resets. Properties validate these options and raise OnParameterChanged only
 * when a value really changes. Per-link and per-node settings are stored on model objects through
 * LayoutParametersUtil under the string keys below, with -1, Free or Unspecified meaning unset.
 * Layout builds a fresh HGraph, copies the options into it, attaches the model, runs a fixed chain
 * of internal algorithms each gated by MayContinue, then detaches and sets the report code.
 * Constraints go through a separate ConstraintManager, and SetQuickAndUgly saves and overrides
 * five tuning options.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.GraphLayout.Internal;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout;

namespace ILOG.Diagrammer.GraphLayout {

/// <summary>
/// Implementation of a standard hierarchical graph layout algorithm. This implementation
/// preserves the semantic information of the predecessor and successor links.
/// </summary>
/// <remarks>
/// <para>
/// This layout is one of the most frequently used layouts and is applicable to
/// graphs of moderate size (up to 1000 nodes). It is particularly suited for
/// directed graphs with a relatively small size of each connected component.
/// It arranges the nodes of a graph in well-separated levels, thereby visualizing
/// the direction and the mutual relations declared by the links.
/// </para>
/// <para>
/// This class supports a variety of layout styles, many configurable parameters
/// ranging from layout appearance modifications to layout control and report 
/// capabilities. So using this layout, one is able to get an appropriate 
/// layout for many different graph structures and sizes.
/// </para>
/// <para>
/// The layout algorithm of this layout implementation is based on the <b>sugiyama layout</b>. This approach
/// basically consists of fourteen different algorithms arising from scientific research. Actually, the
/// implementation combines all these algorithms. Especially this necessitates a sophisticated 
/// management and checking of the layout parameter in order to provide 
/// valid parameter values for the different internal algorithms.
/// </para>
/// </remarks>
[ProvideProperty( "NorthNumberOfPorts", typeof( GraphicObject ) )]
[ProvideProperty( "Fixed", typeof( GraphicObject ) )]
[ProvideProperty( "WestNumberOfPorts", typeof( GraphicObject ) )]
[ProvideProperty( "SouthNumberOfPorts", typeof( GraphicObject ) )]
[ProvideProperty( "SpecNodePositionIndex", typeof( GraphicObject ) )]
[ProvideProperty( "IncrementalNodeMovementMode", typeof( GraphicObject ) )]
[ProvideProperty( "EastNumberOfPorts", typeof( GraphicObject ) )]
[ProvideProperty( "SpecNodeLevelIndex", typeof( GraphicObject ) )]
[ProvideProperty( "IncrementalNodeBoxForExpand", typeof( GraphicObject ) )]
[ProvideProperty( "DestinationPointMode", typeof( ILink ) )]
[ProvideProperty( "ToPortIndex", typeof( ILink ) )]
[ProvideProperty( "OriginPointMode", typeof( ILink ) )]
[ProvideProperty( "ToPortSide", typeof( ILink ) )]
[ProvideProperty( "FromPortIndex", typeof( ILink ) )]
[ProvideProperty( "FromPortSide", typeof( ILink ) )]
[ProvideProperty( "LinkPriority", typeof( ILink ) )]
[ProvideProperty( "LinkStyle", typeof( ILink ) )]
public class HierarchicalLayout : GraphLayout {

    /// <summary>
    /// Constant value for indicating unspecified index values or dimensions.
    /// </summary>
    public const int Unspecificed = -1;

    /// <summary>
    /// Defaults used by Init to reset every option and by the DefaultValue attributes of the
    /// matching properties, so the designer can tell a default value from a changed one.
    /// </summary>
    internal const HierarchicalLayoutLinkStyle _defaultLinkStyle = HierarchicalLayoutLinkStyle.Polyline;
    internal const HierarchicalLayoutConnectorStyle _defaultConnectorStyle = HierarchicalLayoutConnectorStyle.Automatic;
    internal const bool _defaultFromFork = false;
    internal const bool _defaultToFork = false;
    /// <summary>
    /// One fork length serves as the initial value of both MinForkSegmentLength and
    /// PreferredForkAxisLength, which are then stored and changed independently.
    /// </summary>
    internal const float _defaultForkSegmentLength = 10.0f;
    internal const ConnectionPointMode _defaultOriginPointMode = ConnectionPointMode.Free;
    internal const ConnectionPointMode _defaultDestinationPointMode = ConnectionPointMode.Free;
    internal const LayoutFlowDirection _defaultFlowDirection = LayoutFlowDirection.Right;
    internal const HierarchicalLayoutLevelJustification _defaultLevelJustification = HierarchicalLayoutLevelJustification.Center;
    internal const float _defaultNodeOffsetX = 40.0f;
    internal const float _defaultNodeOffsetY = 40.0f;
    internal const float _defaultLinkOffsetX = 15.0f;
    internal const float _defaultLinkOffsetY = 15.0f;
    internal const float _defaultNodeLinkOffsetX = 20.0f;
    internal const float _defaultNodeLinkOffsetY = 20.0f;
    internal const float _defaultMaxInterLevelApertureAngle = 90.0f;
    internal const bool _defaultLinkWidthUsed = false;
    internal const bool _defaultIncrementalMode = false;
    internal const bool _defaultCrossingReductionDuringIncremental = false;
    internal const bool _defaultLinkCrossingReductionDuringIncremental = false;
    internal const bool _defaultIncrAbsLevelPosition = true;
    internal const float _defaultIncrAbsLevelPositionTendency = 70.0f;
    internal const float _defaultIncrAbsLevelPositionRange = 20.0f;
    internal const HierarchicalLayoutMovementMode _defaultIncrementalNodeMovementMode = HierarchicalLayoutMovementMode.Free;
    internal const float _defaultMinStartEndSegmentLength = 0.0f;
    internal const bool _defaultPolylineLinkOverlapReductionEnabled = true;
    internal const bool _defaultNeighborLinksAligned = true;
    internal const bool _defaultIntergraphLinkConnectivity = false;
    internal const bool _defaultLinkStraighteningEnabled = true;
    internal const bool _defaultBacktrackCrossingReductionEnabled = true;
    internal const bool _defaultMedianCrossingValueEnabled = true;
    /// <summary>
    /// The sweep count default; the NumberOfLinkCrossingSweeps setter raises anything below 1 to 1,
    /// and quick-and-ugly mode lowers the value to exactly 1.
    /// </summary>
    internal const int _defaultNumberOfLinkCrossingSweeps = 5;
    internal const bool _defaultLinkCrossingFineTuningEnabled = true;

    /// <summary>
    /// Keys under which per-link parameters are stored on each link; the names match the
    /// ProvideProperty attributes on the class, which pair each name with the GetX and SetX methods
    /// below.
    /// </summary>
    static readonly String LINK_PRIORITY_PROPERTY = "LinkPriority";
    static readonly String LINK_STYLE_PROPERTY = "LinkStyle";
    static readonly String LINK_FROM_PORT_INDEX_PROPERTY = "FromPortIndex";
    static readonly String LINK_TO_PORT_INDEX_PROPERTY = "ToPortIndex";
    static readonly String LINK_FROM_PORT_SIDE_PROPERTY = "FromPortSide";
    static readonly String LINK_TO_PORT_SIDE_PROPERTY = "ToPortSide";

    /// <summary>
    /// Node keys: the Spec keys hold requested level and position indices set through public
    /// setters, while the Calc keys are written only through the internal SetCalc methods and have
    /// no ProvideProperty entry.
    /// </summary>
    static readonly String SPEC_LEVEL_INDEX_PROPERTY = "SpecNodeLevelIndex";
    static readonly String CALC_LEVEL_INDEX_PROPERTY = "CalcNodeLevelIndex";
    static readonly String SPEC_POSITION_INDEX_PROPERTY = "SpecNodePositionIndex";
    static readonly String CALC_POSITION_INDEX_PROPERTY = "CalcNodePositionIndex";
    static readonly String NODE_BOX_INCR_EXPAND_PORPERTY = "IncrementalNodeBoxForExpand";
    static readonly String INCREMENTAL_MARK_PROPERTY = "MarkedForIncremental";
    static readonly String INCREMENTAL_MOVEMENT_MODE_PROPERTY = "IncrementalNodeMovementMode";
    static readonly String ORIGIN_POINT_MODE_PROPERTY = "OriginPointMode";
    static readonly String DESTINATION_POINT_MODE_PROPERTY = "DestinationPointMode";

    /// <summary>
    /// Underscore-prefixed keys are internal node slots: one holds the four-entry port count array,
    /// and three hold lists of constraints or groups addressed by slot number in
    /// AddConstraintOrGroupToSubjectNode.
    /// </summary>
    static readonly String NODE_PORT_NUMBER_PROPERTY = "_NodePortNumber";
    static readonly String NODE_CONSTRAINT0_PROPERTY = "_NodeConstraint0_";
    static readonly String NODE_CONSTRAINT1_PROPERTY = "_NodeConstraint1_";
    static readonly String NODE_CONSTRAINT2_PROPERTY = "_NodeConstraint2_";
    
    /// <summary>
    /// A single boxed value shared by every mark, so marking a node or link allocates nothing per
    /// object.
    /// </summary>
    static readonly Object MARK_FLAG = true;
    
    /// <summary>
    /// A null internal point means no position is requested; Init starts from it, and the Position
    /// getter converts it to the public type.
    /// </summary>
    internal static readonly InternalPoint _defaultPosition = null;
    public static readonly Point2D UnspecifiedPosition = Point2D.Invalid;
    public static readonly Rectangle2D UnspecifiedRectangle = Rectangle2D.Invalid;

    /// <summary>
    /// Backing fields for the global options; Init resets them all, and each setter stores here and
    /// raises a change event only when the new value differs from the stored one.
    /// </summary>
    private HierarchicalLayoutLinkStyle _globalLinkStyle;
    private HierarchicalLayoutConnectorStyle _connectorStyle;
    private bool _fromFork;
    private bool _toFork;
    private float _minForkSegmentLength;
    private float _preferredForkAxisLength;
    private ConnectionPointMode _globalOriginPointMode;
    private ConnectionPointMode _globalDestinationPointMode;
    private LayoutFlowDirection _flowDirection;
    private HierarchicalLayoutLevelJustification _levelJustification;
    private float _nodeOffsetX;
    private float _nodeOffsetY;
    private float _linkOffsetX;
    private float _linkOffsetY;
    private float _nodeLinkOffsetX;
    private float _nodeLinkOffsetY;
    private float _maxInterLevelApertureAngle;
    private bool _linkWidthUsed;
    private bool _incrementalMode;
    private bool _crossingReductionDuringIncremental;
    private bool _longLinkCrossingReductionDuringIncremental;
    private bool _incrAbsLevelPosition;
    private float _incrAbsLevelPositionTendency;
    private float _incrAbsLevelPositionRange;
    private HierarchicalLayoutMovementMode _globalIncrementalNodeMovementMode;
    private float _minStartSegmentLength;
    private float _minEndSegmentLength;
    private bool _polylineLinkOverlapReductionEnabled;
    private bool _neighborLinksAligned;
    private bool _intergraphLinkConnectivity;
    private bool _linkStraighteningEnabled;
    private bool _backtrackCrossingReductionEnabled;
    private bool _medianCrossingValueEnabled;
    private int _numberOfLinkCrossingSweeps;
    private bool _linkCrossingFineTuningEnabled;
    /// <summary>
    /// The requested layout position in internal form, null when unset; Position converts in both
    /// directions, and GetInternalPosition hands it out unconverted.
    /// </summary>
    private InternalPoint _position;
    /// <summary>
    /// Layout resets both flags at the start of each run; _stoppedBeforeCompletion latches inside
    /// MayContinue and decides the report code, while _allowStopImmediately is cleared only around
    /// detach and cleanup.
    /// </summary>
    private bool _allowStopImmediately;
    private bool _stoppedBeforeCompletion;
    /// <summary>
    /// Taken from the HGraph of the current run; it stays null until the first Layout call, so
    /// OnLayoutStepPerformed checks it before use.
    /// </summary>
    private PercCompleteController _percCompleteController;
    /// <summary>
    /// Created by Init and replaced wholesale by SetConstraintManager; Layout passes it to the
    /// leveling and relative-position steps and calls AfterLayout on it.
    /// </summary>
    private ILOG.Diagrammer.GraphLayout.Internal.HLayout.ConstraintManager _constraintManager;
    /// <summary>
    /// Quick-and-ugly state: the flag, plus the five option values saved when the mode was switched
    /// on and restored when it is switched off.
    /// </summary>
    private bool _quickAndUgly;
    private bool _qnuLinkStraighteningEnabled;
    private bool _qnuBacktrackCrossingReductionEnabled;
    private bool _qnuMedianCrossingValueEnabled;
    private bool _qnuLinkCrossingFineTuningEnabled;
    private int _qnuNumberOfLinkCrossingSweeps;

    /// <summary>
    /// Designer-facing constraint collection created on first access; it is a different object from
    /// _constraintManager, which the Add and Remove methods and Layout use.
    /// </summary>
    private GraphLayoutConstraintCollection<HierarchicalConstraint> constraints;
    [LocalizedDescription("HierarchicalLayout_ConstraintsDescription")]
    [NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor("ILOG.Diagrammer.Design.GraphLayoutConstraintEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
    [LocalizedCategory("GraphLayout_ConstraintsCategory")]
    public GraphLayoutConstraintCollection<HierarchicalConstraint> Constraints
    {
        get
        {
            // Lazy creation means that merely reading Constraints allocates an empty collection,
            // so ShouldSerializeConstraints checks the count as well as null.
            if (constraints == null) constraints = new GraphLayoutConstraintCollection<HierarchicalConstraint>(this);
            return constraints;
        }
    }

    /// <summary>
    /// Found by name through the designer's ShouldSerialize convention; it returns true only for a
    /// non-empty collection, so an untouched or emptied collection is not written out.
    /// </summary>
    private Boolean ShouldSerializeConstraints() {
        // The null test is evaluated first, so Count is read only on an existing collection.
        bool result = constraints == null || constraints.Count == 0 ? false : true;
        return result;
    }


    [LocalizedDescription("HierarchicalLayout_ConstraintsChangedDescription")]
    [LocalizedCategory("PropertyChanged")]
    public event EventHandler ConstraintsChanged;

    /// <summary>
    /// The delegate is copied to a local first, so a handler removed on another thread between the
    /// null test and the call cannot cause a null dereference.
    /// </summary>
    protected virtual void OnConstraintsChanged() {
        EventHandler handler = ConstraintsChanged;
        if (handler != null) handler(this, EventArgs.Empty);
    }


    /// <summary>
    /// Constructs an instance of this layout class. As default, the <code>LinkStyle</code>
    /// is <code>Polyline</code>, the <code>ConnectorStyle</code> is
    /// <code>Automatic</code>, the <code>FromFork</code> is <code>false</code>,
    /// the <code>ToFork</code> is <code>false</code>, the
    /// <code>MinForkSegmentLength</code> is <code>10f</code>, the 
    /// <code>PreferredForkAxisLength</code> is <code>10f</code>, 
    /// the <code>OriginPointMode</code> is <code>Free</code>, 
    /// the <code>DestinationPointMode</code> is <code>Free</code>, 
    /// the <code>FlowDirection</code> is <code>Direction.Right</code>, the
    /// <code>LevelJustification</code> is <code>Center</code>, the
    /// <code>HorizontalNodeOffset</code> is <code>40f</code>, the
    /// <code>VerticalNodeOffset</code> is <code>40f</code>, the
    /// <code>HorizontalLinkOffset</code> is <code>15f</code>, the
    /// <code>VerticalLinkOffset</code> is <code>15f</code>, the
    /// <code>HorizontalNodeLinkOffset</code> is <code>20f</code>, the
    /// <code>VerticalNodeLinkOffset</code> is <code>20f</code>, the
    /// <code>MaxInterLevelApertureAngle</code> is <code>90f</code>, the
    /// <code>LinkWidthUsed</code> is <code>false</code>,
    /// the <code>IncrementalMode</code> is <code>false</code>,
    /// the <code>CrossingReductionDuringIncremental</code> is <code>false</code>,
    /// the <code>LongLinkCrossingReductionDuringIncremental</code> is <code>false</code>,
    /// the <code>IncrementalAbsoluteLevelPositioning</code> is <code>true</code>,
    /// the <code>IncrementalAbsoluteLevelPositionTendency</code> is <code>70f</code>,
    /// the <code>IncrementalAbsoluteLevelPositionRange</code> is <code>20f</code>,
    /// the <code>IncrementalNodeMovementMode</code> is <code>Free</code>,
    /// the <code>MinStartSegmentLength</code> is <code>0f</code>,
    /// the <code>MinEndSegmentLength</code> is <code>0f</code>,
    /// the <code>PolylineLinkOverlapReductionEnabled</code> is <code>true</code>,
    /// the <code>NeighborLinksAligned</code> is <code>true</code>,
    /// the <code>IntergraphConnectivityMode</code> is <code>false</code>,
    /// the <code>LinkStraighteningEnabled</code> is <code>true</code>,
    /// the <code>BacktrackCrossingReductionEnabled</code> is <code>true</code>,
    /// the <code>MedianCrossingValueEnabled</code> is <code>true</code>,
    /// the <code>NumberOfLinkCrossingSweeps</code> is <code>5</code>,
    /// the <code>LinkCrossingFineTuningEnabled</code> is <code>true</code>,
    /// and the <code>AllowedTime</code> is <code>100 000 000</code>.
    /// The rest of the layout parameters are set to their defaults.
    /// <para><b>Implementation hints:</b><br/>
    /// A <code>HierarchicalLayout</code> instance is said to be in <i>Quick And Ugly Mode (QNU)</i> if and only if
    /// <code>quickAndUgly==true</code>. A marked <b>QNU-effective layout parameter</b> signifies that
    /// in the QNU mode the parameter value of <code>P</code> is overridden by its QNU value; see
    /// <code>SetQuickAndUgly(Boolean)</code>
    /// The values of the QNU-effective parameters are:
    /// <center>
    /// <table width="70%" border="1" cellspacing="0" bordercolor="#FFFFFF">
    /// <tr><td>LinkStraighteningEnabled</td><td><code>false</code></td></tr> 
    /// <tr><td>BacktrackCrossingReductionEnabled</td> <td><code>false</code></td></tr> 
    /// <tr><td>MedianCrossingValueEnabled</td> <td><code>false</code></td></tr> 
    /// <tr><td>NumberOfLinkCrossingSweeps</td> <td><code>1</code></td></tr> 
    /// <tr><td>LinkCrossingFineTuningEnabled</td> <td><code>false</code></td></tr> 
    /// </table>
    /// </center>
    /// </para>
    /// </summary>
    public HierarchicalLayout() : base() {}


    /// <summary>
    /// Constructs a <code>HierarchicalLayout</code> from another instance of this class,
    /// with all parameters having equal values.
    /// </summary>
    public HierarchicalLayout( HierarchicalLayout source ) : base(source) {}

    /// <summary>
    /// Resets every option to its default and also replaces the constraint manager, which drops any
    /// constraints added earlier. base.Init runs first, so the AllowedTime written at the end
    /// overrides whatever the base set.
    /// </summary>
    protected internal override void Init(){
      base.Init();
      _globalLinkStyle = _defaultLinkStyle;
      _connectorStyle = _defaultConnectorStyle;
      _fromFork = _defaultFromFork;
      _toFork = _defaultToFork;
      _minForkSegmentLength = _defaultForkSegmentLength;
      _preferredForkAxisLength = _defaultForkSegmentLength;
      _globalOriginPointMode = _defaultOriginPointMode;
      _globalDestinationPointMode = _defaultDestinationPointMode;
      _flowDirection = _defaultFlowDirection;
      _levelJustification = _defaultLevelJustification;
      _nodeOffsetX = _defaultNodeOffsetX;
      _nodeOffsetY = _defaultNodeOffsetY;
      _linkOffsetX = _defaultLinkOffsetX;
      _linkOffsetY = _defaultLinkOffsetY;
      _nodeLinkOffsetX = _defaultNodeLinkOffsetX;
      _nodeLinkOffsetY = _defaultNodeLinkOffsetY;
      _maxInterLevelApertureAngle = _defaultMaxInterLevelApertureAngle;
      _linkWidthUsed = _defaultLinkWidthUsed;
      _incrementalMode = _defaultIncrementalMode;
      _crossingReductionDuringIncremental = _defaultCrossingReductionDuringIncremental;
      _longLinkCrossingReductionDuringIncremental = _defaultLinkCrossingReductionDuringIncremental;
      _incrAbsLevelPosition = _defaultIncrAbsLevelPosition;
      _incrAbsLevelPositionTendency = _defaultIncrAbsLevelPositionTendency;
      _incrAbsLevelPositionRange = _defaultIncrAbsLevelPositionRange;
      _globalIncrementalNodeMovementMode = _defaultIncrementalNodeMovementMode;
      _minStartSegmentLength = _defaultMinStartEndSegmentLength;
      _minEndSegmentLength = _defaultMinStartEndSegmentLength;
      _polylineLinkOverlapReductionEnabled = _defaultPolylineLinkOverlapReductionEnabled;
      _neighborLinksAligned = _defaultNeighborLinksAligned;
      _intergraphLinkConnectivity = _defaultIntergraphLinkConnectivity;
      _linkStraighteningEnabled = _defaultLinkStraighteningEnabled;
      _backtrackCrossingReductionEnabled = _defaultBacktrackCrossingReductionEnabled;
      _medianCrossingValueEnabled = _defaultMedianCrossingValueEnabled;
      _numberOfLinkCrossingSweeps = _defaultNumberOfLinkCrossingSweeps;
      _linkCrossingFineTuningEnabled = _defaultLinkCrossingFineTuningEnabled;

      // The position returns to null, so the next Position read yields the converted unset value.
      _position = _defaultPosition;
      _allowStopImmediately = true;
      _constraintManager = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.ConstraintManager();
      base.AllowedTime = 100000000;
    }

    /// <summary>
    /// Returns an independent instance built by the copying constructor, typed as the base class.
    /// </summary>
    override public GraphLayout Copy() {
      return new HierarchicalLayout(this);
    }

    /// <summary>
    /// The base parameters are copied first. Then, only when the source is a HierarchicalLayout,
    /// each global option is copied through its public setter, so validation and change events
    /// apply. The list covers global options only; Position, constraints, per-node and per-link
    /// values and the quick-and-ugly saved values are left as they are.
    /// </summary>
    override public void CopyParameters(GraphLayout source) {
      base.CopyParameters( source);
      if (source is HierarchicalLayout) {
        HierarchicalLayout layout = (HierarchicalLayout)source;
        LinkStyle = layout.LinkStyle;
        ConnectorStyle = layout.ConnectorStyle;
        FromFork = layout.FromFork;
        ToFork = layout.ToFork;
        MinForkSegmentLength = layout.MinForkSegmentLength;
        PreferredForkAxisLength = layout.PreferredForkAxisLength;
        OriginPointMode = layout.OriginPointMode;
        DestinationPointMode = layout.DestinationPointMode;
        FlowDirection = layout.FlowDirection;
        LevelJustification = layout.LevelJustification;
        HorizontalNodeOffset = layout.HorizontalNodeOffset;
        VerticalNodeOffset = layout.VerticalNodeOffset;
        HorizontalLinkOffset = layout.HorizontalLinkOffset;
        VerticalLinkOffset = layout.VerticalLinkOffset;
        HorizontalNodeLinkOffset = layout.HorizontalNodeLinkOffset;
        VerticalNodeLinkOffset = layout.VerticalNodeLinkOffset;
        MaxInterLevelApertureAngle = layout.MaxInterLevelApertureAngle;
        LinkWidthUsed = layout.LinkWidthUsed;
        MinStartSegmentLength = layout.MinStartSegmentLength;
        MinEndSegmentLength = layout.MinEndSegmentLength;
        IncrementalMode = layout.IncrementalMode;
        CrossingReductionDuringIncremental = layout.CrossingReductionDuringIncremental;
        LongLinkCrossingReductionDuringIncremental = layout.LongLinkCrossingReductionDuringIncremental;
        IncrementalAbsoluteLevelPositioning = layout.IncrementalAbsoluteLevelPositioning;
        IncrementalAbsoluteLevelPositionTendency = layout.IncrementalAbsoluteLevelPositionTendency;
        IncrementalAbsoluteLevelPositionRange = layout.IncrementalAbsoluteLevelPositionRange;
        IncrementalNodeMovementMode = layout.IncrementalNodeMovementMode;
        PolylineLinkOverlapReductionEnabled = layout.PolylineLinkOverlapReductionEnabled;
        NeighborLinksAligned = layout.NeighborLinksAligned;
        IntergraphConnectivityMode = layout.IntergraphConnectivityMode;
        LinkStraighteningEnabled = layout.LinkStraighteningEnabled;
        BacktrackCrossingReductionEnabled = layout.BacktrackCrossingReductionEnabled;
        MedianCrossingValueEnabled = layout.MedianCrossingValueEnabled;
        NumberOfLinkCrossingSweeps = layout.NumberOfLinkCrossingSweeps;
        LinkCrossingFineTuningEnabled = layout.LinkCrossingFineTuningEnabled;
      }
    }

    /// <summary>
    /// Runs one layout pass. It builds a fresh HGraph, transfers options, attaches the model, runs
    /// the algorithm chain inside try/finally, then detaches and reports. A stop or time-out
    /// between steps skips the rest of the chain, but the graph is still detached and cleaned, and
    /// the report then says StoppedAndInvalid.
    /// </summary>
    override protected internal void Layout() {
        bool isIncremental = false;
        // Per-run reset: a stop from a previous run must not carry into this one, and stopping is
        // allowed again while the algorithms run.
        _stoppedBeforeCompletion = false;
        _allowStopImmediately = true;
        IGraphModel graphModel = GetGraphModel();
        GraphLayoutReport report = GetLayoutReport();
        // Each run works on a new HGraph bound to this layout; the graph is cleaned at the end and
        // not kept.
        HGraph graph = new HGraph(this);
        _percCompleteController = graph.GetPercController();
        // The step count must match the steps the controller later advances through; a mismatch
        // skews the reported percentage.
        _percCompleteController.SetStepEstimation(17);
        // Raises the first step notification after the controller is set, so the reported
        // percentage comes from it.
        OnLayoutStepPerformedIfNeeded();
        // Options are transferred before Attach so the graph is built with the current flow
        // direction, spacing and styles.
        TransferLayoutOptions(graph);
        // Attach reads the model into the HGraph; the node count below is taken from the graph
        // after attaching, not from the model.
        graph.Attach(graphModel, this);
        int numberOfNodes = graph.GetNumberOfNodes();
        // An empty graph skips every algorithm but still detaches, clears marks and reports
        // LayoutDone below.
        if (numberOfNodes>0) {
            // The same manager instance feeds the leveling and relative-position steps and
            // receives AfterLayout in the finally block.
            ILOG.Diagrammer.GraphLayout.Internal.HLayout.ConstraintManager mgr = GetConstraintManager();
            // The finally block guarantees the constraint manager sees AfterLayout even when a
            // step throws or the run stops early.
            try {
                // Converted intergraph links are created only in that mode, while
                // RemoveConvertedIntergraphLinks below runs unconditionally.
                if (IntergraphConnectivityMode) graph.CreateConvertedIntergraphLinks();
                // Step objects are held in reused locals: graphAlg for whole-graph steps and
                // levelAlg for per-level steps, which are wrapped in an HLevelAlgApplicator.
                ILOG.Diagrammer.GraphLayout.Internal.HLayout.HGraphAlgorithm graphAlg = null;
                ILOG.Diagrammer.GraphLayout.Internal.HLayout.HLevelAlgorithm levelAlg = null;
                ILOG.Diagrammer.GraphLayout.Internal.HLayout.CalcLevelingAlgorithm calcLevAlg = null;
                // Each step is guarded by MayContinue so a time-out or stop request skips all
                // later steps; once stopped, no step runs again.
                if (MayContinue()) {
                    // The level of each node is computed first, with the constraint manager taken
                    // into account, and every later step works on that result.
                    calcLevAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.CalcLevelingAlgorithm(graph, mgr);
                    calcLevAlg.Run();
                    // A reserved first level is requested by the leveling result before the levels
                    // are built, since building uses it.
                    if (calcLevAlg.NeedFirstBypassLevel()) graph.ReserveDummyFirstLevel();
                    // Step notification after leveling; later steps report progress mainly through
                    // the controller's StartStep calls.
                    OnLayoutStepPerformedIfNeeded();
                }
                if (MayContinue()) {
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.BuildLevelsAlgorithm(graph);
                    // The leveling algorithm is cleaned only after the level builder is
                    // constructed, so the builder may still read its results.
                    calcLevAlg.Clean();
                    calcLevAlg = null;
                    // Each whole-graph step follows the same pattern: construct, Run, then Clean
                    // before the next step is built.
                    graphAlg.Run();
                    graphAlg.Clean();
                }
                if (MayContinue()) {
                    // The BuildRelPosNetsAlgorithm step also receives the constraint manager and
                    // runs after the levels exist and before crossing reduction.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.BuildRelPosNetsAlgorithm(graph, mgr);
                    graphAlg.Run();
                    graphAlg.Clean();
                }
                if (MayContinue()) {
                    // Crossing reduction runs on every non-empty graph that has not been stopped;
                    // the swim lane and swap passes below depend on the graph content or a flag.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.CrossingReductionAlgorithm(graph);
                    graphAlg.Run();
                    graphAlg.Clean();
                }
                if (MayContinue() && graph.HasSwimLanes()) {
                    // An extra crossing pass that runs only for graphs with swim lanes.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.CrossRedSwimLaneAlgorithm(graph);
                    graphAlg.Run();
                    graphAlg.Clean();
                }
                // Fine-tuning is skipped when LinkCrossingFineTuningEnabled is false, which
                // quick-and-ugly mode sets.
                if (MayContinue() && LinkCrossingFineTuningEnabled) {
                    levelAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.CrossingReductionSwapAlgorithm();
                    // The per-level algorithm is not run directly; the HLevelAlgApplicator
                    // wrapping it is the step that gets Run and Clean.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.HLevelAlgApplicator(graph, levelAlg, false);
                    graphAlg.Run();
                    graphAlg.Clean();
                }
	            // When there are no port sides the expansion step is still booked in the progress
	            // controller, keeping the percentage consistent.
	            if (MayContinue() && graph.HasPortSides()) {
                    // East-west expansion runs only for graphs with port sides.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.EastWestExpansionAlgorithm(graph);
                    graphAlg.Run();
                    graphAlg.Clean();
                }else{
	                _percCompleteController.StartStep(graph._percForEastWestExpansion,1);
	            }
                // Converted intergraph links are removed here whether or not the earlier steps
                // ran, so they never reach placement or routing.
                graph.RemoveConvertedIntergraphLinks();
                if (MayContinue()) {
                    // Progress for this step is split into one unit per gap between levels, so N
                    // levels give N - 1 units.
                    _percCompleteController.StartStep(1.0f, graph.GetNumberOfLevels() - 1);
                    // The converted intergraph links were removed just before, so they are not
                    // present for link removal.
                    levelAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.EastWestLinkRemovalAlgorithm();
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.HLevelAlgApplicator(graph, levelAlg, false);
                    graphAlg.Run();
                    graphAlg.Clean();
                    // Node IDs are renumbered after east-west link removal because that step
                    // changes the node set.
                    graph.UpdateNodeIDs();
                }
                // The swim lane algorithm is created outside the guard because later branches and
                // the final Clean call use it unconditionally.
                ILOG.Diagrammer.GraphLayout.Internal.HLayout.SwimLanePlacementAlgorithm slAlgorithm = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.SwimLanePlacementAlgorithm(graph);
                if (MayContinue()) {
                    // Node placement is the first step that receives the shared swim lane
                    // algorithm object.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.NodePlacementAlgorithm(graph, slAlgorithm);
                    graphAlg.Run();
                    graphAlg.Clean();
                }
                if (MayContinue()) {
                    // Adjacency sorting runs after placement and before the connector step.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.SortAdjacenciesAlgorithm(graph);
                    graphAlg.Run();
                    graphAlg.Clean();
                }
                if (MayContinue()) {
                    // The connector algorithm is owned by the graph rather than built here, and
                    // this method does not clean it; it is used again for FixEastWestPorts near
                    // the end.
                    graph.GetConnectorAlgorithm().Run();
                    // From here on the swim lane bounds are computed from connection points, which
                    // exist only after the connector algorithm ran.
                    slAlgorithm.SetUseConnectionPoints(true);
                }
                // LinkStraighteningEnabled is tested before MayContinue, so when straightening is
                // off this guard checks neither the timer nor the stop state; quick-and-ugly mode
                // turns straightening off.
                if (LinkStraighteningEnabled && MayContinue()) {
                    // Borders and bounds are computed before straightening with the same false
                    // argument that the orthogonal branch passes.
                    slAlgorithm.CalcSwimLaneBorders(false);
                    slAlgorithm.CalcSwimLaneBounds();
                    // The swim lane mode toggle is applied in pairs around straightening; an
                    // unpaired toggle would leave the levels in the wrong mode.
                    if (graph.HasSwimLanes()) graph.ToggleLevelsSwimLaneMode();
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.StraightenChainAlgorithm(graph, true);
                    graphAlg.Run();
                    graphAlg.Clean();
                    if (graph.HasSwimLanes()) graph.ToggleLevelsSwimLaneMode();
                }
                if (MayContinue()) {
                    // Sorting by coordinates runs after placement and straightening have set
                    // coordinates.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.SortAdjByCoordAlgorithm(graph);
                    graphAlg.Run();
                    graphAlg.Clean();
                }
                // For orthogonal links the fork points are swapped with end points around
                // repositioning and routing; each swap is undone by the next, so the call count
                // must stay paired.
                if (graph.HasOrthogonalLinks() && MayContinue()) {
                    // The fork point object lives through the whole branch, because its swaps must
                    // be undone and its forks created before the branch ends.
                    ILOG.Diagrammer.GraphLayout.Internal.HLayout.ForkPointAlgorithm forkAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.ForkPointAlgorithm(graph);
                    forkAlg.Run();
                    forkAlg.SwapForkAndEndPoints();
                    slAlgorithm.CalcSwimLaneBorders(false);
                    slAlgorithm.CalcSwimLaneBounds();
                    // Progress for repositioning is booked as one unit per gap between levels,
                    // weighted by the graph's share for this step.
                    _percCompleteController.StartStep(graph._percForOrthLinkReposition, graph.GetNumberOfLevels() - 1);
                    if (graph.HasSwimLanes()) graph.ToggleLevelsSwimLaneMode();
                    levelAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.OrthLinkRepositionAlgorithm(graph);
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.HLevelAlgApplicator(graph, levelAlg, false);
                    graphAlg.Run();
                    graphAlg.Clean();
                    levelAlg.Clean();
                    if (graph.HasSwimLanes()) graph.ToggleLevelsSwimLaneMode();
                    // With swim lanes, final bounds are known only after repositioning, so fork
                    // points are recomputed against them.
                    if (graph.HasSwimLanes()) {
                        slAlgorithm.CalcFinalSwimLaneBounds();
                        forkAlg.SwapForkAndEndPoints();
                        forkAlg.Run();
                        forkAlg.SwapForkAndEndPoints();
                    }
                    // Routing runs with the points still swapped: one swap so far without swim
                    // lanes, three with them. The swap after routing makes the total even, two or
                    // four, which restores the original roles before CreateForks.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.OrthRoutingAlgorithm(graph);
                    graphAlg.Run();
                    graphAlg.Clean();
                    forkAlg.SwapForkAndEndPoints();
                    forkAlg.CreateForks();
                    forkAlg.Clean();
                } else if (_percCompleteController != null) {
                    // Without orthogonal links, or after a stop, both orthogonal steps are booked
                    // as single units. The final swim lane bounds are still computed here, since
                    // the orthogonal branch is the only other place that computes them.
                    _percCompleteController.StartStep(graph._percForOrthLinkReposition,1);
                    _percCompleteController.StartStep(graph._percForOrthRouting, 1);
                    slAlgorithm.CalcFinalSwimLaneBounds();
                }
                // The swim lane algorithm is cleaned after both branches, because each of them
                // uses it.
                slAlgorithm.Clean();               
                if (MayContinue() && PolylineLinkOverlapReductionEnabled) {
                    // Polyline overlap reduction is booked per level gap like the other per-level
                    // steps, and it is skipped when PolylineLinkOverlapReductionEnabled is false.
                    _percCompleteController.StartStep(graph._percForPolyLinkReposition, graph.GetNumberOfLevels() - 1);
                    levelAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.PolyLinkRepositionAlgorithm();
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.HLevelAlgApplicator(graph, levelAlg, false);
                    graphAlg.Run();
                    graphAlg.Clean();
                    levelAlg.Clean();
                }
                if (MayContinue()) {
                    // Link optimization, the east-west port fix and east-west routing follow in
                    // that order; each is guarded separately, so a stop can fall between them.
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.OptimizeLinksAlgorithm(graph);
                    graphAlg.Run();
                    graphAlg.Clean();
                }
                if (MayContinue()) graph.GetConnectorAlgorithm().FixEastWestPorts();
                if(MayContinue()){
                    graphAlg = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.EastWestLinkRoutingAlgorithm(graph);
                    graphAlg.Run();
                    graphAlg.Clean();
                }
                if (MayContinue()) {
                    // The final correction is the last step and, like the others, is skipped after
                    // a stop.
                    graph.FinalPositionCorrection();
                }
            } finally {
                mgr.AfterLayout(graph);
            }
        }
        // Stopping is blocked while the graph detaches and cleans, so the model is not left half
        // written back.
        _allowStopImmediately = false;
        // isIncremental is always false here.
        graph.Detach(isIncremental);
        // The graph is cleaned after Detach and is dropped when the method returns.
        graph.Clean();
        // Incremental marks are one-shot: they are cleared after every run in incremental mode.
        if (IncrementalMode) ClearAllMarksForIncremental();
        // Progress is forced to 100 before the final step event even after a stop, so listeners
        // see completion in every case.
        IncreasePercentageComplete(100);
        OnLayoutStepPerformed(false,false);

        // A run that hit the time limit or a stop request is reported as invalid even though
        // positions may already have been written.
        if (_stoppedBeforeCompletion) {
            report.Code = GraphLayoutReportCode.StoppedAndInvalid;
        } else {
            report.Code = GraphLayoutReportCode.LayoutDone;
        }
        // Stopping is allowed again, so StopImmediately forwards to the base between runs.
        _allowStopImmediately = true;
    }

    /// <summary>
    /// Capability flags: each of these overrides returns true, declaring support for the matching
    /// base feature.
    /// </summary>
    override public bool SupportsPreserveFixedNodes() {
        return true;
    }

    override public bool SupportsPreserveFixedLinks() {
        return true;
    }

    override public bool SupportsAllowedTime() {
        return true;
    }

    override public bool SupportsStopImmediately() {
        return true;
    }

    /// <summary>
    /// Returns false without forwarding while _allowStopImmediately is false, which Layout sets
    /// only during detach and cleanup.
    /// </summary>
    public override Boolean StopImmediately() {
        // A stop already in effect is reported as true even while new stop requests are blocked.
        if (IsStoppedImmediately()) return true;
        if (!_allowStopImmediately) return false;
        return base.StopImmediately();
    }

    override public bool SupportsPercentageComplete() {
        return true;
    }

    override public bool SupportsLayoutOfConnectedComponents() {
        return true;
    }

    override public bool SupportsLinkConnectionBox() {
        return true;
    }

    #region Layout properties
    /// <summary>
    /// FlowDirection sets the axis and sense of the levels; TransferLayoutOptions turns it into the
    /// graph's flow code and into the sign and axis used for level justification.
    /// </summary>
    [DefaultValue(LayoutFlowDirection.Right), Browsable(true), Localizable(false)]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_FlowDirection_Description")]
    public LayoutFlowDirection FlowDirection {
	    get {
	        return _flowDirection;
	    }
	    set {
	        // Only the four directions are accepted; any other value, such as one cast from an
	        // int, throws with its numeric value.
	        if (value != LayoutFlowDirection.Left && value != LayoutFlowDirection.Right
	             && value != LayoutFlowDirection.Top && value != LayoutFlowDirection.Bottom) {
	            throw new ArgumentException("unsupported flow direction option: " + (int)value);
	        }
	        if (value != _flowDirection) {
	            _flowDirection = value;
	            OnParameterChanged("FlowDirection");
	        }
	    }
    }
    
    [DefaultValue(HierarchicalLayoutLevelJustification.Center), Browsable(true), Localizable(false)]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_LevelJustification_Description")]
    public HierarchicalLayoutLevelJustification LevelJustification {
	    get {
	        return _levelJustification;
	    }
	    set {
	        // Five justifications pass. Top and Bottom are translated with the same codes as Left
	        // and Right, so with the default Right flow Top behaves like Left and Bottom like
	        // Right.
	        if (value != HierarchicalLayoutLevelJustification.Left 
	            && value != HierarchicalLayoutLevelJustification.Right
	             && value != HierarchicalLayoutLevelJustification.Top 
	             && value != HierarchicalLayoutLevelJustification.Bottom
	             && value != HierarchicalLayoutLevelJustification.Center) {
	            throw new ArgumentException("unsupported level justification option: "
	                 + (int)value);
	        }
	        if (value != _levelJustification) {
	            _levelJustification = value;
	            OnParameterChanged("LevelJustification");
	        }
	    }
    }

    [DefaultValue(HierarchicalLayoutConnectorStyle.Automatic), Browsable(true), Localizable(false)]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_ConnectorStyle_Description")]
    public HierarchicalLayoutConnectorStyle ConnectorStyle {
	    get {
	        return _connectorStyle;
	    }
	    set {
	        // Four styles are accepted; Automatic is resolved only in TransferLayoutOptions, based
	        // on the current LinkStyle.
	        if (value != HierarchicalLayoutConnectorStyle.Centered 
	            && value != HierarchicalLayoutConnectorStyle.Clipped 
	            && value != HierarchicalLayoutConnectorStyle.EvenlySpaced
	            && value != HierarchicalLayoutConnectorStyle.Automatic){
	            throw new ArgumentException("unsupported style option: " + (int)value);
	        }
	        if (value != _connectorStyle) {
	            _connectorStyle = value;
	            OnParameterChanged("ConnectorStyle");
	        }
	    }
    }

    [DefaultValue(false), Browsable(true), Localizable(false)]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_FromFork_Description")]
    public bool FromFork {
	    get {
	        return _fromFork;
	    }
	    set {
	        // The fork flags have no validation; a change event fires only when the flag actually
	        // flips.
	        if (_fromFork != value) {
	            _fromFork = value;
	            OnParameterChanged("FromFork");
	        }
	    }
    }   
    
    [DefaultValue(false), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_ToFork_Description")]
    public bool ToFork {
	    get {
	        return _toFork;
	    }
	    set {
	        if (_toFork != value) {
	            _toFork = value;
	            OnParameterChanged("ToFork");
	        }
	    }
    }

    [DefaultValue(_defaultForkSegmentLength), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_MinForkSegmentLength_Description")]
    public virtual float MinForkSegmentLength {
      get {
        return _minForkSegmentLength;
      }
      // There is no range check, so any float, negative ones included, is stored; the property is
      // virtual.
      set{
        if (_minForkSegmentLength != value) {
          _minForkSegmentLength = value;
          OnParameterChanged("MinForkSegmentLength");
            }
      }
    }   

    [DefaultValue(_defaultForkSegmentLength), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_PreferredForkAxisLength_Description")]
    public virtual float PreferredForkAxisLength {
      get {
        return _preferredForkAxisLength;
      }
      // Starts with the same value as MinForkSegmentLength but is stored and changed
      // independently.
      set {
        if (_preferredForkAxisLength != value) {
          _preferredForkAxisLength = value;
          OnParameterChanged("PreferredForkAxisLength");
        }
      }
    }   

    [DefaultValue(_defaultLinkStyle), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_LinkStyle_Description")]
    public HierarchicalLayoutLinkStyle LinkStyle {
	    get {
	        return _globalLinkStyle;
	    }
	    set {
	        // Undefined is accepted along with the four concrete styles; TransferLayoutOptions
	        // maps Undefined through its default branch.
	        if (value != HierarchicalLayoutLinkStyle.Polyline 
	            && value != HierarchicalLayoutLinkStyle.Orthogonal 
	            && value != HierarchicalLayoutLinkStyle.Straight
	            && value != HierarchicalLayoutLinkStyle.Mixed 
	            && value != HierarchicalLayoutLinkStyle.Undefined){
	            throw new ArgumentException("unsupported style option: " + (int)value);
	        }
	        if (value != _globalLinkStyle) {
	            _globalLinkStyle = value;
	            // The change notification uses the name "GlobalLinkStyle", not the property name.
	            OnParameterChanged("GlobalLinkStyle");
	        }
	    }
    }
   
    /// <summary>
    /// A per-link override of the style, validated against the same five values as the global
    /// LinkStyle.
    /// </summary>
    public void SetLinkStyle(object link, HierarchicalLayoutLinkStyle style) {
        if (style != HierarchicalLayoutLinkStyle.Polyline 
            && style != HierarchicalLayoutLinkStyle.Orthogonal 
            && style != HierarchicalLayoutLinkStyle.Straight
            && style != HierarchicalLayoutLinkStyle.Mixed 
            && style != HierarchicalLayoutLinkStyle.Undefined){
            throw new ArgumentException("unsupported style option: " + (int)style);
        }        
        // Polyline is the stored default, so setting Polyline on a link is treated as the unset
        // value.
        LayoutParametersUtil.SetLinkParameter(this,  link,
                                        LINK_STYLE_PROPERTY, (int)style,
                                        (int)HierarchicalLayoutLinkStyle.Polyline);
    }

    [DefaultValue(HierarchicalLayoutLinkStyle.Polyline), Browsable(true), Localizable(false)]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_LinkStyle_Link_Description")]
    public HierarchicalLayoutLinkStyle GetLinkStyle(object link) {
        // The stored int is cast back to the enum; a link with no stored value yields Polyline.
        return (HierarchicalLayoutLinkStyle)LayoutParametersUtil.GetLinkParameter(this,
                                                    link, LINK_STYLE_PROPERTY,
                                         (int)HierarchicalLayoutLinkStyle.Polyline);
    }


  [DefaultValue(_defaultNodeOffsetX), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
  [GraphLayoutDescription("HierarchicalLayout_HorizontalNodeOffset_Description")]
  public float HorizontalNodeOffset {
    get {
        return _nodeOffsetX;
    }
    set {
        // Negative offsets throw and zero is accepted; the X offset is passed to the graph as the
        // index 0 minimum distance between nodes.
        if(value < 0) {
            throw new ArgumentException("negative horizontal node offset: " + value);
        }
        if (value != _nodeOffsetX) {
            _nodeOffsetX = value;
            OnParameterChanged("HorizontalNodeOffset");
        }
    }
  }

  [DefaultValue(_defaultNodeOffsetY), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
  [GraphLayoutDescription("HierarchicalLayout_VerticalNodeOffset_Description")]
  public float VerticalNodeOffset {
    get {
        return _nodeOffsetY;
    }
    set {
        // The Y offset becomes the index 1 minimum node distance, with the same check and event
        // pattern.
        if(value < 0) {
            throw new ArgumentException("negative vertical node offset: " + value);
        }
        if (value != _nodeOffsetY) {
            _nodeOffsetY = value;
            OnParameterChanged("VerticalNodeOffset");
        }
    }
  }

  [DefaultValue(_defaultLinkOffsetX), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
  [GraphLayoutDescription("HierarchicalLayout_HorizontalLinkOffset_Description")]
  public float HorizontalLinkOffset {
    get {
        return _linkOffsetX;
    }
    set {
        // Link-to-link spacing, horizontal; it follows the same check and event pattern as the
        // node offsets and is passed to the graph with index 0.
        if(value < 0) {
            throw new ArgumentException("negative horizontal link offset: " + value);
        }
        if (value != _linkOffsetX) {
            _linkOffsetX = value;
            OnParameterChanged("HorizontalLinkOffset");
        }
    }
  }

  [DefaultValue(_defaultLinkOffsetY), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
  [GraphLayoutDescription("HierarchicalLayout_VerticalLinkOffset_Description")]
  public float VerticalLinkOffset {
    get {
        return _linkOffsetY;
    }
    set {
        // The vertical link spacing, passed to the graph with index 1.
        if(value < 0) {
            throw new ArgumentException("negative vertical link offset: " + value);
        }
        if (value != _linkOffsetY) {
      _linkOffsetY = value;
      OnParameterChanged("VerticalLinkOffset");
        }
    }
  }

  [DefaultValue(_defaultNodeLinkOffsetX), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
  [GraphLayoutDescription("HierarchicalLayout_HorizontalNodeLinkOffset_Description")]
  public float HorizontalNodeLinkOffset {
    get {
        return _nodeLinkOffsetX;
    }
    set {
        // Node-to-link spacing; on the justification axis TransferLayoutOptions may raise it to
        // just over the minimum start or end segment length.
        if(value < 0) {
            throw new ArgumentException("negative horizontal node link offset: " + value);
        }
        if (value != _nodeLinkOffsetX) {
            _nodeLinkOffsetX = value;
            OnParameterChanged("HorizontalNodeLinkOffset");
        }
    }
  }

  [DefaultValue(_defaultNodeLinkOffsetY), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
  [GraphLayoutDescription("HierarchicalLayout_VerticalNodeLinkOffset_Description")]
  public float VerticalNodeLinkOffset {
    get {
        return _nodeLinkOffsetY;
    }
    set {
        // The vertical node-to-link spacing, subject to the same raise when the flow is Top or
        // Bottom.
        if(value < 0) {
            throw new ArgumentException("negative vertical node link offset: " + value);
        }
        if (value != _nodeLinkOffsetY) {
            _nodeLinkOffsetY = value;
            OnParameterChanged("VerticalNodeLinkOffset");
        }
    }
  }

  [DefaultValue(_defaultMaxInterLevelApertureAngle), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
  [GraphLayoutDescription("HierarchicalLayout_MaxInterLevelApertureAngle_Description")]
  public float MaxInterLevelApertureAngle {
    get {
        return _maxInterLevelApertureAngle;
    }
    set {
        // The lower bound reuses the fork length constant, 10, and the upper bound the default
        // angle, 90, matching the message.
        if (value < _defaultForkSegmentLength || value > _defaultMaxInterLevelApertureAngle) {
            throw new  ArgumentException("aperture angle must be between 10 and 90");
        }
        // For example, 45 is stored, 5 or 95 throws, and the bounds 10 and 90 themselves are
        // accepted.
        if (value != _maxInterLevelApertureAngle) {
            _maxInterLevelApertureAngle = value;
            OnParameterChanged("MaxInterLevelApertureAngle");
        }
    }
  }

  [DefaultValue(_defaultLinkWidthUsed), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
  [GraphLayoutDescription("HierarchicalLayout_LinkWidthUsed_Description")]
  public bool LinkWidthUsed {
    get {
        return _linkWidthUsed;
    }
    set {
        // A plain toggle with no validation.
        if (value != _linkWidthUsed) {
            _linkWidthUsed = value;
            OnParameterChanged("LinkWidthUsed");
        }
    }
  }
    
  [DefaultValue(_defaultMinStartEndSegmentLength), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
  [GraphLayoutDescription("HierarchicalLayout_MinStartSegmentLength_Description")]
  public float MinStartSegmentLength {
    get {
        return _minStartSegmentLength;
    }
    set {
        // Also used by TransferLayoutOptions, where 1.01 times this value becomes a floor for the
        // node-link distance on the justification axis.
        if(value < 0) {
            throw new ArgumentException("Negative minimal start segment length: " + value);
        }
        if (value != _minStartSegmentLength) {
            _minStartSegmentLength = value;
            OnParameterChanged("MinStartSegmentLength");
        }
    }
  }

  [DefaultValue(_defaultMinStartEndSegmentLength), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
  [GraphLayoutDescription("HierarchicalLayout_MinEndSegmentLength_Description")]
  public float MinEndSegmentLength {
    get {
        return _minEndSegmentLength;
    }
    set {
        // Same rule as the start length; whichever of the two is larger sets the floor.
        if(value < 0) {
            throw new ArgumentException("Negative minimal end segment length: " + value);
        }
        if (value != _minEndSegmentLength) {
            _minEndSegmentLength = value;
            OnParameterChanged("MinEndSegmentLength");
        }
    }
  }

  [DefaultValue(typeof(Point2D), "-Infinity,Infinity")]
  [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
  [GraphLayoutDescription("HierarchicalLayout_Position_Description")]
  [TypeConverter(typeof(Point2DConverterWithUnspecified))]
  [Browsable(true), Localizable(false) ]
  public Point2D Position {
    // Converts the stored internal point, which is null when no position is set, to the public
    // type on every read.
    get {
        return TranslateUtil.InternalPoint2Point2D(_position);
    }
    set {
        InternalPoint oldPoint = _position;
        // The field is overwritten before the change checks, which compare against the saved old
        // point.
        InternalPoint newPoint = TranslateUtil.Point2D2InternalPoint(value);
        _position = newPoint;
        // The three checks raise a change when exactly one side is null or both are non-null and
        // differ; null to null raises nothing.
        if (newPoint != null && oldPoint!=null && !newPoint.Equals(oldPoint)) OnParameterChanged("Position");
        if (newPoint == null && oldPoint!=null) OnParameterChanged("Position");
        if (newPoint != null && oldPoint==null) OnParameterChanged("Position");
    }
  }

  /// <summary>
  /// Lets internal code read the point without the public conversion.
  /// </summary>
  internal InternalPoint GetInternalPosition() {
        return _position;
  }

  #endregion // Layout properties

  #region Link Parameters

  public void SetLinkPriority(object link, float priority) {
    // Priorities above 10000 are clamped to 10000; there is no lower bound.
    if (priority > 10000.0f) priority = 10000.0f;
    // Stored with 1.0 as the unset value, so GetLinkPriority returns 1 whether the priority was
    // set to 1 or never set. For example, 25000 is stored as 10000, while -3 is stored unchanged.
    LayoutParametersUtil.SetLinkParameter(this, link, LINK_PRIORITY_PROPERTY, priority,
                                          1.0f);
  }

  [DefaultValue(1.0f), Browsable(true), Localizable(false) ]
  [GraphLayoutCategory("GraphLayoutCategory")]
  [GraphLayoutDescription("HierarchicalLayout_LinkPriority_Link_Description")]
  public float GetLinkPriority(object link) {
    return LayoutParametersUtil.GetLinkParameter(this, link, LINK_PRIORITY_PROPERTY,
                                                 1.0f);
  }

  public void SetFromPortIndex(object link, int portIndex) {
        // Any negative index is stored as -1, the unset value.
        if (portIndex < 0) portIndex = -1;
        LayoutParametersUtil.SetLinkParameter(this, link, LINK_FROM_PORT_INDEX_PROPERTY,
                                        portIndex, -1);
    }   

    [DefaultValue(-1), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_FromPortIndex_Link_Description")]
    public int GetFromPortIndex(object link) {
        // Returns -1 for links with no stored index.
        return LayoutParametersUtil.GetLinkParameter(this, link, LINK_FROM_PORT_INDEX_PROPERTY,
                                        -1);
    }
   
    /// <summary>
    /// Same normalisation as SetFromPortIndex: a negative index becomes -1.
    /// </summary>
    public void SetToPortIndex(object link, int portIndex) {
        if (portIndex < 0) portIndex = -1;
        LayoutParametersUtil.SetLinkParameter(this, link, LINK_TO_PORT_INDEX_PROPERTY,
                                        portIndex, -1);
    }    

    [DefaultValue(-1), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_ToPortIndex_Link_Description")]
    public int GetToPortIndex(object link) {
        return LayoutParametersUtil.GetLinkParameter(this, link, LINK_TO_PORT_INDEX_PROPERTY,
                                        -1);
    }
    
    public void SetFromPortSide(object link, HierarchicalLayoutSide side) {
        // Unset is normalised to Unspecified, which is the stored default.
        if (side == HierarchicalLayoutSide.Unset) side = HierarchicalLayoutSide.Unspecified;
        LayoutParametersUtil.SetLinkParameter(this, link, LINK_FROM_PORT_SIDE_PROPERTY,
                                        (int)side,
                                        (int)HierarchicalLayoutSide.Unspecified);
    }   

    [DefaultValue(HierarchicalLayoutSide.Unspecified), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_FromPortSide_Link_Description")]
    public HierarchicalLayoutSide GetFromPortSide(object link) {
        // Cast back to the enum; Unspecified when nothing is stored.
        return (HierarchicalLayoutSide)
                LayoutParametersUtil.GetLinkParameter(this, link, LINK_FROM_PORT_SIDE_PROPERTY,
                                        (int)HierarchicalLayoutSide.Unspecified);
    }  
   
    public void SetToPortSide(object link, HierarchicalLayoutSide side) {
        // Same Unset-to-Unspecified normalisation for the destination side.
        if (side == HierarchicalLayoutSide.Unset) side = HierarchicalLayoutSide.Unspecified;
        LayoutParametersUtil.SetLinkParameter(this, link, LINK_TO_PORT_SIDE_PROPERTY,
                                        (int)side,
                                        (int)HierarchicalLayoutSide.Unspecified);
    }   

    [DefaultValue(HierarchicalLayoutSide.Unspecified), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_ToPortSide_Link_Description")]
    public HierarchicalLayoutSide GetToPortSide(object link) {
        return (HierarchicalLayoutSide)
                LayoutParametersUtil.GetLinkParameter(this, link, LINK_TO_PORT_SIDE_PROPERTY,
                                        (int)HierarchicalLayoutSide.Unspecified);
    }   
  #endregion

  #region Node Parameters

  /// <summary>
  /// The per-node array is ordered North, East, South, West at indices 0 to 3, with -1 meaning
  /// unset on that side.
  /// </summary>
  public void SetNumberOfPorts(object node, HierarchicalLayoutSide side, int numberOfPorts) {
        // Unspecified passes validation alongside the four compass sides; any other side, Unset
        // included, throws.
        if (side != HierarchicalLayoutSide.Unspecified && side!=HierarchicalLayoutSide.East && side!=HierarchicalLayoutSide.West && 
            side!=HierarchicalLayoutSide.North && side!=HierarchicalLayoutSide.South) {
            throw new ArgumentException("unsupported side option: " + (int)side);
        }
        int oldNumberOfPorts = GetNumberOfPorts(node, side);
        int[] numberOfPortsArray = GetNumberOfPorts(node);
        if (numberOfPortsArray == null) {
            // A node without an array starts with all four sides unset; for example, setting East
            // to 3 yields {-1, 3, -1, -1}.
            numberOfPortsArray = new int[4];
            numberOfPortsArray[0] = numberOfPortsArray[1]
                                  = numberOfPortsArray[2]
                                  = numberOfPortsArray[3] = -1; 
        }
        string propertyName = "";
        // Unspecified passes validation but matches no case, so nothing changes and propertyName
        // stays empty.
        switch (side) {
            case HierarchicalLayoutSide.East:  { numberOfPortsArray[1] = numberOfPorts; propertyName = "East"; }; break;
            case HierarchicalLayoutSide.West:  { numberOfPortsArray[3] = numberOfPorts; propertyName = "West"; }; break;
            case HierarchicalLayoutSide.North: { numberOfPortsArray[0] = numberOfPorts; propertyName = "North"; }; break;
            case HierarchicalLayoutSide.South: { numberOfPortsArray[2] = numberOfPorts; propertyName = "South"; }; break;
        }
        // When all four sides are unset the array is dropped, so the node carries no port property
        // at all.
        if (numberOfPortsArray[0] < 0 && numberOfPortsArray[1] < 0 &&
             numberOfPortsArray[2] < 0 && numberOfPortsArray[3] < 0) {
            // For example, setting East back to -1 on {-1, 3, -1, -1} leaves every entry negative,
            // so null is stored and the node loses the property. Negative counts other than -1
            // also count as unset here.
            numberOfPortsArray = null;
        }
        LayoutParametersUtil.SetNodeParameter(this, node, NODE_PORT_NUMBER_PROPERTY,
                                        numberOfPortsArray);
        // The old value is read before the array is modified, since the same array instance may be
        // updated in place.
        if (oldNumberOfPorts != GetNumberOfPorts(node, side)) {
            // The event name is the side plus NumberOfPorts, for example EastNumberOfPorts,
            // matching a ProvideProperty name. For Unspecified, the values before and after are
            // both -1, so no event with the bare suffix can fire.
            OnParameterChanged(node, propertyName + "NumberOfPorts");
        }
    }  

    /// <summary>
    /// Same side validation as the setter; the index follows the North, East, South, West order.
    /// </summary>
    public int GetNumberOfPorts(object node, HierarchicalLayoutSide side) {
        if (side != HierarchicalLayoutSide.Unspecified && side!=HierarchicalLayoutSide.East && side!=HierarchicalLayoutSide.West && 
            side!=HierarchicalLayoutSide.North && side!=HierarchicalLayoutSide.South) {
            throw new ArgumentException("unsupported side option: " + (int)side);
        }
        int[] numberOfPortsArray = GetNumberOfPorts(node);
        if (numberOfPortsArray != null) {
            switch (side) {
                case HierarchicalLayoutSide.East:  return numberOfPortsArray[1];
                case HierarchicalLayoutSide.West:  return numberOfPortsArray[3];
                case HierarchicalLayoutSide.North: return numberOfPortsArray[0];
                case HierarchicalLayoutSide.South: return numberOfPortsArray[2];
            }   
        }
        // Returns -1 when the node has no array or the side is Unspecified.
        return -1;
    }

    /// <summary>
    /// The side-specific pairs below exist for the ProvideProperty entries, which need one getter
    /// and setter per property name.
    /// </summary>
    public void SetEastNumberOfPorts(object node, int numberOfPorts) {
        SetNumberOfPorts(node, HierarchicalLayoutSide.East, numberOfPorts);
    }

    [DefaultValue(-1), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_EastNumberOfPorts_Node_Description")]
    [GraphLayoutNodeProperty]
    public int GetEastNumberOfPorts(object node) {
        return GetNumberOfPorts(node, HierarchicalLayoutSide.East);
    } 
    
    public void SetWestNumberOfPorts(object node, int numberOfPorts) {
        SetNumberOfPorts(node, HierarchicalLayoutSide.West, numberOfPorts);
    }  

    [DefaultValue(-1), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_WestNumberOfPorts_Node_Description")]
    [GraphLayoutNodeProperty]
    public int GetWestNumberOfPorts(object node) {
        return GetNumberOfPorts(node, HierarchicalLayoutSide.West);
    }  

    public void SetNorthNumberOfPorts(object node, int numberOfPorts) {
        SetNumberOfPorts(node, HierarchicalLayoutSide.North, numberOfPorts);
    }

    [DefaultValue(-1), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_NorthNumberOfPorts_Node_Description")]
    [GraphLayoutNodeProperty]
    public int GetNorthNumberOfPorts(object node) {
        return GetNumberOfPorts(node, HierarchicalLayoutSide.North);
    } 
    
    public void SetSouthNumberOfPorts(object node, int numberOfPorts) {
        SetNumberOfPorts(node, HierarchicalLayoutSide.South, numberOfPorts);
    }   

    [DefaultValue(-1), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_SouthNumberOfPorts_Node_Description")]
    [GraphLayoutNodeProperty]
    public int GetSouthNumberOfPorts(object node) {
        return GetNumberOfPorts(node, HierarchicalLayoutSide.South);
    }

    /// <summary>
    /// Returns the stored array itself, or null when the node has no port counts.
    /// </summary>
    internal int[] GetNumberOfPorts(object node) {
        return (int[])LayoutParametersUtil.GetNodeParameter(this, node, NODE_PORT_NUMBER_PROPERTY);
    }

    /// <summary>
    /// Negative requests are normalised to -1, the unset value, so -5 and -1 both clear the
    /// requested level.
    /// </summary>
    public void SetSpecNodeLevelIndex(object node, int index) {
        if (index < 0) index = -1;
        LayoutParametersUtil.SetNodeParameter(this, node, SPEC_LEVEL_INDEX_PROPERTY,
                                        index, -1);
    }

    [DefaultValue(-1), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_SpecNodeLevelIndex_Node_Description")]
    [GraphLayoutNodeProperty]
    public int GetSpecNodeLevelIndex(object node) {
        return LayoutParametersUtil.GetNodeParameter(this, node, SPEC_LEVEL_INDEX_PROPERTY,
                                        -1);
    }

    /// <summary>
    /// Calc indices are stored without a default value, so absence shows up as null and is mapped
    /// to -1 here.
    /// </summary>
    public int GetCalcNodeLevelIndex(object node) {
        Object index = LayoutParametersUtil.GetNodeParameter(this, node, CALC_LEVEL_INDEX_PROPERTY);
        if (index != null) return (int)index;
        return -1;
    }
 
    /// <summary>
    /// The calculated indices are boxed ints read back by GetCalcNodeLevelIndex, which returns -1
    /// when none was stored.
    /// </summary>
    internal void SetCalcNodeLevelIndex(object node, int index) {
        LayoutParametersUtil.SetNodeParameter(this, node, CALC_LEVEL_INDEX_PROPERTY,
                                        (object)index);
    }    

    /// <summary>
    /// Same normalisation for the requested position within a level.
    /// </summary>
    public void SetSpecNodePositionIndex(object node, int index) {
        if (index < 0) index = -1;
        LayoutParametersUtil.SetNodeParameter(this, node, SPEC_POSITION_INDEX_PROPERTY,
                                        index, -1);
    }

    [DefaultValue(-1), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_SpecNodePositionIndex_Node_Description")]
    [GraphLayoutNodeProperty]
    public int GetSpecNodePositionIndex(object node) {
        return LayoutParametersUtil.GetNodeParameter(this, node, SPEC_POSITION_INDEX_PROPERTY,
                                        -1);
    }

    /// <summary>
    /// Mirrors GetCalcNodeLevelIndex for the position index.
    /// </summary>
    public int GetCalcNodePositionIndex(object node) {
        Object index = LayoutParametersUtil.GetNodeParameter(this, node,CALC_POSITION_INDEX_PROPERTY);
        if (index != null) return (int)index;
        return -1;
    }

    /// <summary>
    /// Counterpart of SetCalcNodeLevelIndex for position indices, read back by
    /// GetCalcNodePositionIndex.
    /// </summary>
    internal void SetCalcNodePositionIndex(object node, int index) {
        LayoutParametersUtil.SetNodeParameter(this, node,CALC_POSITION_INDEX_PROPERTY,
                                        (object)index);
    }    

    /// <summary>
    /// Global origin mode; with Mixed, IsFromPointFixed also consults each link's own mode.
    /// </summary>
    [DefaultValue(_defaultOriginPointMode), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_OriginPointMode_Description")]
    public ConnectionPointMode  OriginPointMode {
        get {
	        return _globalOriginPointMode;
	    }
	    set {
	        // Only Free, Fixed and Mixed are accepted, so Default, the per-link unset value, is
	        // rejected here. The change event is named GlobalOriginPointMode.
	        switch (value) {
	            case ConnectionPointMode.Free: case ConnectionPointMode.Fixed: case ConnectionPointMode.Mixed: {
	                if (value != _globalOriginPointMode) {
	                    _globalOriginPointMode = value;
	                    OnParameterChanged("GlobalOriginPointMode");
	                }
	                break;
	            }
	            default: { 
	                throw new ArgumentException("Unsupported mode: " + (int)value); 
	            }
	        }
	    }
    }

    [DefaultValue(_defaultDestinationPointMode), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_DestinationPointMode_Description")]
    public ConnectionPointMode  DestinationPointMode {
        get {
	        return _globalDestinationPointMode;
	    }
	    set {
	        // Same three values and rule as OriginPointMode; the event is named
	        // GlobalDestinationPointMode.
	        switch (value) {
	            case ConnectionPointMode.Free: case ConnectionPointMode.Fixed: case ConnectionPointMode.Mixed: {
	                if (value != _globalDestinationPointMode) {
	                    _globalDestinationPointMode = value;
	                    OnParameterChanged("GlobalDestinationPointMode");
	                }
	                break;
	            }
	            default: { 
	                throw new ArgumentException("Unsupported mode: " + (int)value); 
	            }
	        }
	    }
    }

    /// <summary>
    /// A link accepts the same three modes, stored with Default as the unset value;
    /// IsFromPointFixed reads the per-link value only while the global mode is Mixed.
    /// </summary>
    public void SetOriginPointMode(object link, ConnectionPointMode mode) {
        switch (mode) {
            case ConnectionPointMode.Free: case ConnectionPointMode.Fixed: case ConnectionPointMode.Mixed: {
                LayoutParametersUtil.SetLinkParameter(this, link, ORIGIN_POINT_MODE_PROPERTY,
                                        (int)mode, (int)ConnectionPointMode.Default);
                break;
            }
            default: { 
                throw new ArgumentException("Unsupported mode: " + (int)mode); 
            }
        }
    }

    [DefaultValue(_defaultOriginPointMode), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_OriginPointMode_Link_Description")]
    public virtual ConnectionPointMode GetOriginPointMode(object link) {
        // Returns Default for links that were never set, so in Mixed mode they count as fixed only
        // when the model pins the point.
        return (ConnectionPointMode)LayoutParametersUtil.GetLinkParameter(this, link, ORIGIN_POINT_MODE_PROPERTY,
                                        (int)ConnectionPointMode.Default);
    }

    /// <summary>
    /// Destination counterpart with the same validation and the same Default unset value.
    /// </summary>
    public void SetDestinationPointMode(object link, ConnectionPointMode mode) {
        switch (mode) {
            case ConnectionPointMode.Free: case ConnectionPointMode.Fixed: case ConnectionPointMode.Mixed: {
                LayoutParametersUtil.SetLinkParameter(this, link, DESTINATION_POINT_MODE_PROPERTY,
                                        (int)mode, (int)ConnectionPointMode.Default);
                break;
            }
            default: { 
                throw new ArgumentException("Unsupported mode: " + (int)mode); 
            }
        }
    }

    /// <summary>
    /// This attribute names the origin default constant; both defaults are Free.
    /// </summary>
    [DefaultValue(_defaultOriginPointMode), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_DestinationPointMode_Link_Description")]
    public virtual ConnectionPointMode GetDestinationPointMode(object link) {
        // Returns Default when nothing was stored for the link.
        return (ConnectionPointMode)LayoutParametersUtil.GetLinkParameter(this, link, DESTINATION_POINT_MODE_PROPERTY,
                                        (int)ConnectionPointMode.Default);
    }

    [DefaultValue(_defaultIncrementalMode), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_IncrementalMode_Description")]
    public bool IncrementalMode {
        get {
	        return _incrementalMode;
	    }
	    set {
	        // Besides being copied into the graph, this flag makes Layout clear all incremental
	        // marks at the end of each run.
	        if (value != _incrementalMode) {
	            _incrementalMode = value;
	            OnParameterChanged("IncrementalMode");
	        }
	    }
    }

    public void MarkForIncremental(object nodeOrLink)  {
        // The marker value only needs to be non-null; IsMarkedForIncremental tests for presence.
        LayoutParametersUtil.SetNodeOrLinkProperty(this, nodeOrLink,
            "The input node or link", true, true, INCREMENTAL_MARK_PROPERTY, MARK_FLAG);
    }

    /// <summary>
    /// Walks every node and link of the attached model and removes its mark; without a model it
    /// does nothing.
    /// </summary>
    internal void ClearAllMarksForIncremental() {
       IGraphModel graph = GetGraphModel();
       if (graph != null) {
            IJavaStyleEnumerator enumer = TranslateUtil.Collection2JavaStyleEnum(
                                                        GraphModelUtil.GetNodesAndLinks(graph));
    	    while (enumer.HasMoreElements()) {
                Object nodeOrLink = enumer.NextElement();
                LayoutParametersUtil.SetNodeOrLinkProperty(this, nodeOrLink,
                    null, false, false, INCREMENTAL_MARK_PROPERTY, null);
            }
        }
    }

    /// <summary>
    /// A presence test: any stored value counts as marked.
    /// </summary>
    internal bool IsMarkedForIncremental(object nodeOrLink) {
        return (LayoutParametersUtil.GetNodeOrLinkProperty(this, nodeOrLink, INCREMENTAL_MARK_PROPERTY) != null);
    }


    [DefaultValue(_defaultCrossingReductionDuringIncremental), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_CrossingReductionDuringIncremental_Description")]
    public bool CrossingReductionDuringIncremental {
        get {
	        return _crossingReductionDuringIncremental;
	    }
	    set {
	        // A toggle copied into the graph by TransferLayoutOptions, together with
	        // IncrementalMode.
	        if (value != _crossingReductionDuringIncremental) {
	            _crossingReductionDuringIncremental = value;
	            OnParameterChanged("CrossingReductionDuringIncremental");
	        }
	    }
    }

    [DefaultValue(_defaultLinkCrossingReductionDuringIncremental), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_LongLinkCrossingReductionDuringIncremental_Description")]
    public bool LongLinkCrossingReductionDuringIncremental {
        get {
	        return _longLinkCrossingReductionDuringIncremental;
	    }
	    set {
	        // Also copied into the graph by TransferLayoutOptions.
	        if (value != _longLinkCrossingReductionDuringIncremental) {
	            _longLinkCrossingReductionDuringIncremental = value;
	            OnParameterChanged("LongLinkCrossingReductionDuringIncremental");
	        }
	    }
    }

    [DefaultValue(_defaultIncrAbsLevelPosition), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_IncrementalAbsoluteLevelPositioning_Description")]
    public bool IncrementalAbsoluteLevelPositioning {
        get {
            return _incrAbsLevelPosition;
        }
        set {
            // Also copied into the graph by TransferLayoutOptions.
            if (value != _incrAbsLevelPosition) {
                _incrAbsLevelPosition = value;
                OnParameterChanged("IncrementalAbsoluteLevelPositioning");
            }
        }
    }

    [DefaultValue(_defaultIncrAbsLevelPositionTendency), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_IncrementalAbsoluteLevelPositionTendency_Description")]
    public float IncrementalAbsoluteLevelPositionTendency {
        get {
            return _incrAbsLevelPositionTendency;
        }
        set {
            // A percentage: 0 and 100 are accepted, while 101 or -1 throws.
            if (value < 0 || value > 100) {
                throw new ArgumentException("illegal percentage value: " + value);
            }
            if (value != _incrAbsLevelPositionTendency) {
                _incrAbsLevelPositionTendency = value;
                OnParameterChanged("IncrementalAbsoluteLevelPositionTendency");
            }
        }
    }

    [DefaultValue(_defaultIncrAbsLevelPositionRange), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_IncrementalAbsoluteLevelPositionRange_Description")]
    public float IncrementalAbsoluteLevelPositionRange {
        get {
            return _incrAbsLevelPositionRange;
        }
        set {
            // Zero is allowed; only negative ranges throw.
            if (value < 0) {
                throw new ArgumentException("illegal negative range: " + value);
            }
            if (value != _incrAbsLevelPositionRange) {
                _incrAbsLevelPositionRange = value;
                OnParameterChanged("IncrementalAbsoluteLevelPositionRange");
            }
        }
    }

    /// <summary>
    /// Stores the box in internal form under the node key, without raising a parameter change event
    /// as most setters do.
    /// </summary>
    public void SetIncrementalNodeBoxForExpand(Object expandedNode, Rectangle2D rect) {
        InternalRect iRect = TranslateUtil.Rectangle2D2InternalRect(rect);
        LayoutParametersUtil.SetNodeParameter(this, expandedNode, NODE_BOX_INCR_EXPAND_PORPERTY, iRect);
    }

    [DefaultValue(typeof(Rectangle2D), "0,0,-1,-1")]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_IncrementalNodeBoxForExpand_Node_Description")]
    [GraphLayoutNodeProperty]
    [TypeConverter(typeof(Rectangle2DConverterWithUnspecified))]
    [Browsable(true), Localizable(false) ]
    public Rectangle2D GetIncrementalNodeBoxForExpand(Object expandedNode) {
        // Converts the stored internal rectangle to the public type.
        return TranslateUtil.InternalRect2Rectangle2D(GetInternalIncrementalNodeBoxForExpand(expandedNode));
    }

    internal InternalRect GetInternalIncrementalNodeBoxForExpand(Object expandedNode) {
        return (InternalRect)LayoutParametersUtil.GetNodeParameter(this, expandedNode, NODE_BOX_INCR_EXPAND_PORPERTY);
    }

    /// <summary>
    /// Removes the stored box from every node of the attached model without raising a change event;
    /// without a model it does nothing.
    /// </summary>
    internal void ClearAllIncrementalNodeBoxesForExpand() {
        IGraphModel graph = GetGraphModel();
       if (graph != null) {
            IJavaStyleEnumerator enumer = 
            TranslateUtil.Collection2JavaStyleEnum(graph.Nodes);
    	    while (enumer.HasMoreElements()) {
                Object node = enumer.NextElement();
                LayoutParametersUtil.SetNodeParameter(this, node, NODE_BOX_INCR_EXPAND_PORPERTY, null);
            }
        }
    }

    [DefaultValue(_defaultIncrementalNodeMovementMode), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Layout_Category")]
    [GraphLayoutDescription("HierarchicalLayout_IncrementalNodeMovementMode_Description")]
    public HierarchicalLayoutMovementMode IncrementalNodeMovementMode {
        get {
	        return _globalIncrementalNodeMovementMode;
	    }
	    set {
	        // Five movement modes are accepted; the change event is named
	        // GlobalIncrementalNodeMovementMode.
	        if (value != HierarchicalLayoutMovementMode.Free && value != HierarchicalLayoutMovementMode.FixedInX 
	             && value != HierarchicalLayoutMovementMode.FixedInY  && value != HierarchicalLayoutMovementMode.Fixed 
	             && value != HierarchicalLayoutMovementMode.Mixed) {
	            throw new ArgumentException("unsupported mode: " + (int)value);
	        }
	        if (value != _globalIncrementalNodeMovementMode) {
	            _globalIncrementalNodeMovementMode = value;
	            OnParameterChanged("GlobalIncrementalNodeMovementMode");
	        }
	    }
    }

    
    /// <summary>
    /// The same five modes are accepted per node and stored with Free as the unset value.
    /// </summary>
    public void SetIncrementalNodeMovementMode(object node, HierarchicalLayoutMovementMode mode) {
        if (mode != HierarchicalLayoutMovementMode.Free && mode != HierarchicalLayoutMovementMode.FixedInX 
             && mode != HierarchicalLayoutMovementMode.FixedInY && mode != HierarchicalLayoutMovementMode.Fixed 
             && mode != HierarchicalLayoutMovementMode.Mixed) {
            throw new ArgumentException("unsupported mode: " + (int)mode);
        }
        LayoutParametersUtil.SetNodeParameter(this, node, INCREMENTAL_MOVEMENT_MODE_PROPERTY,
                                        (int)mode, (int)HierarchicalLayoutMovementMode.Free);
    }

    [DefaultValue(_defaultIncrementalNodeMovementMode), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("GraphLayoutCategory")]
    [GraphLayoutDescription("HierarchicalLayout_IncrementalNodeMovementMode_Node_Description")]
    [GraphLayoutNodeProperty]
    public HierarchicalLayoutMovementMode GetIncrementalNodeMovementMode(object node) {
        // Returns Free when nothing is stored for the node.
        return (HierarchicalLayoutMovementMode)LayoutParametersUtil.GetNodeParameter(this, node, INCREMENTAL_MOVEMENT_MODE_PROPERTY,
                                (int)HierarchicalLayoutMovementMode.Free);
    }

    /// <summary>
    /// Returns the current manager; Init creates one and SetConstraintManager replaces null with a
    /// new one.
    /// </summary>
    internal ILOG.Diagrammer.GraphLayout.Internal.HLayout.ConstraintManager GetConstraintManager() {
      return _constraintManager;
    }

    internal void SetConstraintManager(ILOG.Diagrammer.GraphLayout.Internal.HLayout.ConstraintManager mgr) {
        if (mgr != null)
        {
            _constraintManager = mgr;
        }
        else
        {
            _constraintManager = new ILOG.Diagrammer.GraphLayout.Internal.HLayout.ConstraintManager();
        }
    }
  
    /// <summary>
    /// The Constraints event is raised after the manager is updated.
    /// </summary>
    public void AddConstraint(HierarchicalConstraint constraint) {
        GetConstraintManager().AddConstraint(constraint);
        OnParameterChanged("Constraints");
    }

    public void RemoveAllConstraints() {
        // Passing null makes SetConstraintManager install a fresh empty manager instead of
        // clearing the old one.
        SetConstraintManager(null);
        OnParameterChanged("Constraints");
    }

    /// <summary>
    /// Delegates to the manager and raises the Constraints event whatever the manager did.
    /// </summary>
    public void RemoveConstraint(HierarchicalConstraint constraint) {
        GetConstraintManager().RemoveConstraint(constraint);
        OnParameterChanged("Constraints");
    }

    /// <summary>
    /// Removes only the manager's next constraint, not all of them.
    /// </summary>
    public void RemoveConstraint() {
        // Passes null to the manager and raises the event unconditionally.
        GetConstraintManager().RemoveNextConstraint(null);
        OnParameterChanged("Constraints");
    }

    /// <summary>
    /// Wraps the manager's enumeration in a collection.
    /// </summary>
    public ICollection GetConstraints() {
      return 
        TranslateUtil.JavaStyleEnum2Collection(GetConstraintManager().GetConstraints());
    }

    public void ValidateConstraints() {
        int hadConstraints = GetConstraintManager().GetNumberOfConstraints();
        // With no constraints there is nothing to validate, and no change is reported.
        if (hadConstraints == 0) return;
        IGraphModel graph = GetGraphModel();
        // Without a model or with no nodes no constraint can refer to a node, so all are dropped.
        if (graph == null || graph.Nodes.Count == 0){
            RemoveAllConstraints();
            return;
        }
        // Constraints are validated before groups, both against the current model.
        GetConstraintManager().ValidateConstraints(graph);
        GetConstraintManager().ValidateGroups(graph);
        // A change is raised only when validation actually removed constraints.
        if (hadConstraints != GetConstraintManager().GetNumberOfConstraints())
            OnParameterChanged("Constraints");
    }

    /// <summary>
    /// Virtual; returns the manager's groups as a collection.
    /// </summary>
    public virtual ICollection GetNodeGroups() {
      return 
        TranslateUtil.JavaStyleEnum2Collection(GetConstraintManager().GetGroups());
    }

    /// <summary>
    /// Slots 0 and 1 have their own property; every other i shares the third slot.
    /// </summary>
    internal void AddConstraintOrGroupToSubjectNode(object node, int i, object constraintOrGroup) {
        string propertyName;
        switch (i) {
            // For example, i = 5 and i = -1 both use the third slot.
            case 0: propertyName = NODE_CONSTRAINT0_PROPERTY; break;
            case 1: propertyName = NODE_CONSTRAINT1_PROPERTY; break;
            default: propertyName = NODE_CONSTRAINT2_PROPERTY; break;
        }
        // Each slot holds one ArrayList, which the first add creates with room for two entries.
        ArrayList list = (ArrayList)LayoutParametersUtil.GetNodeProperty(this, node, propertyName);
        if (list == null) {
            // The list is created lazily and registered before the first add, so later adds reuse
            // the same list.
            list = new ArrayList(2);
            LayoutParametersUtil.SetNodeProperty(this, node, null, false, propertyName, list);
        }
        list.Add(constraintOrGroup);
    }

    internal ArrayList GetAndRemoveConstraintOrGroupVector(object node, int i) {
        string propertyName;
        switch (i) {
            case 0: propertyName = NODE_CONSTRAINT0_PROPERTY; break;
            // Uses the same slot mapping as AddConstraintOrGroupToSubjectNode, so any i other than
            // 0 or 1 reads the third slot.
            case 1: propertyName = NODE_CONSTRAINT1_PROPERTY; break;
            default: propertyName = NODE_CONSTRAINT2_PROPERTY; break;
        }
        ArrayList list = (ArrayList)LayoutParametersUtil.GetNodeProperty(this, node, propertyName);
        // The property is cleared while the list is handed back, so each list is consumed once.
        LayoutParametersUtil.SetNodeProperty(this, node, null, false, propertyName, null);
        // Returns null when nothing was added for that slot.
        return list;
    }

    [DefaultValue(true), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_PolylineLinkOverlapReductionEnabled_Description")]
    public bool PolylineLinkOverlapReductionEnabled {
        get {
	        return _polylineLinkOverlapReductionEnabled;
	    }
	    set {
	        // Layout runs the polyline repositioning step only when this is true.
	        if (value != _polylineLinkOverlapReductionEnabled) {
	            _polylineLinkOverlapReductionEnabled = value;
	            OnParameterChanged("PolylineLinkOverlapReductionEnabled");
	        }
	    }
    }

    [DefaultValue(true), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_NeighborLinksAligned_Description")]
    public bool NeighborLinksAligned {
        get {
	        return _neighborLinksAligned;
	    }
	    set {
	        if (value != _neighborLinksAligned) {
	            _neighborLinksAligned = value;
	            OnParameterChanged("NeighborLinksAligned");
	        }
	    }
    }

    [DefaultValue(false), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_IntergraphConnectivityMode_Description")]
    public bool IntergraphConnectivityMode {
        get {
	        return _intergraphLinkConnectivity;
	    }
	    set {
	        // Layout creates converted intergraph links only when this is true.
	        if (value != _intergraphLinkConnectivity) {
	            _intergraphLinkConnectivity = value;
	            OnParameterChanged("IntergraphConnectivityMode");
	        }
	    }
    }

    [DefaultValue(true), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_LinkStraighteningEnabled_Description")]
    public bool LinkStraighteningEnabled {
        get {
	        return _linkStraighteningEnabled;
	    }
	    set {
	        // Gates StraightenChainAlgorithm in Layout; quick-and-ugly mode switches it off.
	        if (value != _linkStraighteningEnabled) {
	            _linkStraighteningEnabled = value;
	            OnParameterChanged("LinkStraighteningEnabled");
	        }
	    }
    }

    [DefaultValue(true), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_BacktrackCrossingReductionEnabled_Description")]
    public bool BacktrackCrossingReductionEnabled {
        get {
	        return _backtrackCrossingReductionEnabled;
	    }
	    set {
	        // Quick-and-ugly mode switches this off and later restores the saved value.
	        if (value != _backtrackCrossingReductionEnabled) {
	            _backtrackCrossingReductionEnabled = value;
	            OnParameterChanged("BacktrackCrossingReductionEnabled");
	        }
	    }
    }

    [DefaultValue(true), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_MedianCrossingValueEnabled_Description")]
    public bool MedianCrossingValueEnabled {
        get {
	        return _medianCrossingValueEnabled;
	    }
	    set {
	        // Quick-and-ugly mode switches this off and later restores the saved value.
	        if (value != _medianCrossingValueEnabled) {
	            _medianCrossingValueEnabled = value;
	            OnParameterChanged("MedianCrossingValueEnabled");
	        }
	    }
    }

    [DefaultValue(_defaultNumberOfLinkCrossingSweeps), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_NumberOfLinkCrossingSweeps_Description")]
    public int NumberOfLinkCrossingSweeps {
        get {
	        return _numberOfLinkCrossingSweeps;
	    }
	    set {
	        // Values below 1 are raised to 1, so at least one sweep always runs.
	        if (value < 1)
	            value = 1;
	        // For example, 0 or -4 is stored as 1, which is also the value quick-and-ugly mode
	        // sets.
	        if (value != _numberOfLinkCrossingSweeps) {
	            _numberOfLinkCrossingSweeps = value;
	            OnParameterChanged("NumberOfLinkCrossingSweeps");
	        }
	    }
    }

    [DefaultValue(true), Browsable(true), Localizable(false) ]
    [GraphLayoutCategory("HierarchicalLayout_Expert_Category")]
    [GraphLayoutDescription("HierarchicalLayout_LinkCrossingFineTuningEnabled_Description")]
    public bool LinkCrossingFineTuningEnabled {
        get {
	        return _linkCrossingFineTuningEnabled;
	    }
	    set {
	        // Gates the swap-based crossing reduction step in Layout.
	        if (value != _linkCrossingFineTuningEnabled) {
	            _linkCrossingFineTuningEnabled = value;
	            OnParameterChanged("LinkCrossingFineTuningEnabled");
	        }
	    }
    }
    
    #endregion


    #region Mode Settings

    // QuickAndUgly Mode
    /// <summary>
    /// Enables or disables so called quick and ugly mode (QNU) (see <see cref="HierarchicalLayout"/>
    /// for details).
    /// </summary>
    /// <remarks> If enabled (<code>true</code>),
    /// runtime is usually reduced. Depending on the complexity of the given graph, the
    /// result may not be as aesthetically pleasing as it would normally be.
    /// Disabling the mode restores the parameter values saved when it was enabled.
    /// </remarks>
    public void SetQuickAndUgly(bool flag) {
        // Repeated calls with the same flag do nothing, so the saved values are never overwritten
        // with the reduced ones.
        if (flag != _quickAndUgly) {
            if (flag) {
                // The current values are saved before being overridden so disabling restores them.
                _qnuLinkStraighteningEnabled = LinkStraighteningEnabled;
                _qnuBacktrackCrossingReductionEnabled = BacktrackCrossingReductionEnabled;
                _qnuMedianCrossingValueEnabled = MedianCrossingValueEnabled;
                _qnuNumberOfLinkCrossingSweeps = NumberOfLinkCrossingSweeps;
                _qnuLinkCrossingFineTuningEnabled = LinkCrossingFineTuningEnabled;
                
                // Each override goes through the public setter, so a change event fires for every
                // option whose value actually changes.
                LinkStraighteningEnabled = false;
                BacktrackCrossingReductionEnabled = false;
                MedianCrossingValueEnabled = false;
                NumberOfLinkCrossingSweeps = 1;
                LinkCrossingFineTuningEnabled = false;
            } else {
                // Restores the values saved when the mode was switched on, overwriting any changes
                // made to these options in between.
                LinkStraighteningEnabled = _qnuLinkStraighteningEnabled;
                BacktrackCrossingReductionEnabled = _qnuBacktrackCrossingReductionEnabled;
                MedianCrossingValueEnabled = _qnuMedianCrossingValueEnabled;
                NumberOfLinkCrossingSweeps = _qnuNumberOfLinkCrossingSweeps;
                LinkCrossingFineTuningEnabled = _qnuLinkCrossingFineTuningEnabled;
            }
            // The flag is set only after the parameters change, so the setters above see the
            // previous mode.
            _quickAndUgly = flag;
        }
    }

    #endregion

    public override void Detach() {
        // Constraints refer to nodes of the attached model, so they are dropped before detaching.
        RemoveAllConstraints();
        // RemoveAllConstraints, called just before, also raises a Constraints change event before
        // the base detaches.
        base.Detach();
    }

    /// <summary>
    /// Forwards to the base unchanged.
    /// </summary>
    public override void CleanNode(IGraphModel graphModel, object node) {
        base.CleanNode(graphModel, node);
    }

    /// <summary>
    /// Forwards to the base unchanged.
    /// </summary>
    public override void CleanLink(IGraphModel graphModel, object link) {
        base.CleanLink(graphModel, link);
    }

    #region Methods for internal use
    // Methods for internal use

    private void TransferLayoutOptions(ILOG.Diagrammer.GraphLayout.Internal.HLayout.HGraph graph) {
        // Left and Top flows invert the justification sign, so Left or Top justification maps to
        // the opposite side there.
        int factor = 1;
        // 0 selects the horizontal distance index and 1 the vertical one, matching the first
        // argument of the distance setters.
        int levelJustificationDirection = 0;
        // Each case sets the graph's flow code together with the factor and axis used by the later
        // switches; for example, a Top flow gives factor -1 and axis 1.
        switch(FlowDirection) {
            case LayoutFlowDirection.Left: {
                graph.SetFlowDirection(2);
                factor = -1;
                levelJustificationDirection = 0;
                break;
            };
            case LayoutFlowDirection.Right: {
                graph.SetFlowDirection(0);
                levelJustificationDirection = 0;
                break;
            };
            case LayoutFlowDirection.Top: {
                graph.SetFlowDirection(3);
                factor = -1;
                levelJustificationDirection = 1;
                break;
            };
            case LayoutFlowDirection.Bottom: {
                graph.SetFlowDirection(1);
                levelJustificationDirection = 1;
                break;
            };
        }
        // Center sends 0. For example, Left justification in a Left flow sends -1 * -1 = 1, the
        // same code that Right justification sends in a Right flow.
        switch(LevelJustification) {
            case HierarchicalLayoutLevelJustification.Center: {
                graph.SetLevelJustification(0);
                break;
            };
            case HierarchicalLayoutLevelJustification.Left: {
                graph.SetLevelJustification(-1*factor);
                break;
            };
            case HierarchicalLayoutLevelJustification.Right: {
                graph.SetLevelJustification(factor);
                break;
            };
            case HierarchicalLayoutLevelJustification.Top: {
                graph.SetLevelJustification(-1*factor);
                break;
            };
            case HierarchicalLayoutLevelJustification.Bottom: {
                graph.SetLevelJustification(factor);
                break;
            };
        }
        // Link styles map onto the graph's own codes; Undefined reaches the default branch.
        switch(LinkStyle) {
            case HierarchicalLayoutLinkStyle.Polyline: {
                graph.SetGlobalLinkStyle(99);
                break;
            };
            case HierarchicalLayoutLinkStyle.Orthogonal: {
                graph.SetGlobalLinkStyle(100);
                break;
            };
            case HierarchicalLayoutLinkStyle.Mixed: {
                graph.SetGlobalLinkStyle(98);
                break;
            };
            case HierarchicalLayoutLinkStyle.Straight: {
                graph.SetGlobalLinkStyle(101);
                break;
            };
            default: {
                graph.SetGlobalLinkStyle(102);
                break;
            }
        };
        // Explicit connector styles map onto the graph's codes; Automatic falls to the default
        // branch.
        switch(ConnectorStyle) {
            case HierarchicalLayoutConnectorStyle.Centered: {
                graph.SetConnectorStyle(99);
                break;
            };
            case HierarchicalLayoutConnectorStyle.Clipped: {
                graph.SetConnectorStyle(100);
                break;
            };
            case HierarchicalLayoutConnectorStyle.EvenlySpaced: {
                graph.SetConnectorStyle(101);
                break;
            };
            default: {
                // Automatic picks by link style: Orthogonal gives 101, Straight 99, and Mixed,
                // Polyline or Undefined give 100.
                if (LinkStyle == HierarchicalLayoutLinkStyle.Orthogonal) 
                    graph.SetConnectorStyle(101);
                else if (LinkStyle == HierarchicalLayoutLinkStyle.Mixed) 
                    graph.SetConnectorStyle(100);
                else if (LinkStyle == HierarchicalLayoutLinkStyle.Straight) 
                    graph.SetConnectorStyle(99);
                else 
                    graph.SetConnectorStyle(100);
                break;
            }
        }
        // The incremental toggles are copied unchanged.
        graph.SetIncrementalMode(IncrementalMode);
        graph.SetCrossingReductionDuringIncremental(CrossingReductionDuringIncremental);
        graph.SetLongLinkCrossingReductionDuringIncremental(LongLinkCrossingReductionDuringIncremental);
        graph.SetIncrementalAbsoluteLevelPositioning(IncrementalAbsoluteLevelPositioning);
        // Both axes receive all three spacings before the segment-length floors are applied, so
        // the floors compare against the user offsets.
        graph.SetMinDistBetweenNodes(0, HorizontalNodeOffset);
        graph.SetMinDistBetweenLinks(0, HorizontalLinkOffset);
        graph.SetMinDistBetweenNodeAndLink(0, HorizontalNodeLinkOffset);
        graph.SetMinDistBetweenNodes(1, VerticalNodeOffset);
        graph.SetMinDistBetweenLinks(1, VerticalLinkOffset);
        graph.SetMinDistBetweenNodeAndLink(1, VerticalNodeLinkOffset);
        // The node-link distance along the justification axis is raised to just over the minimum
        // start segment length, e.g. 10 gives 10.1.
        float minNodeLinkDist = 1.01f*MinStartSegmentLength;
        if (graph.GetMinDistBetweenNodeAndLink(levelJustificationDirection) < minNodeLinkDist) graph.SetMinDistBetweenNodeAndLink(levelJustificationDirection, minNodeLinkDist);
        // The same raise is applied for the end segment; the larger of the two minimums wins.
        minNodeLinkDist = 1.01f*MinEndSegmentLength; 
        // For example, with a Right flow (axis 0), HorizontalNodeLinkOffset 20,
        // MinStartSegmentLength 10 and MinEndSegmentLength 20: 10.1 is below 20, so nothing
        // changes, then 20.2 exceeds 20 and replaces it.
        if (graph.GetMinDistBetweenNodeAndLink(levelJustificationDirection) < minNodeLinkDist) graph.SetMinDistBetweenNodeAndLink(levelJustificationDirection, minNodeLinkDist);

    }

    /// <summary>
    /// Decides whether a link's origin connection point must stay put, with the global mode
    /// choosing how.
    /// </summary>
    internal virtual bool IsFromPointFixed(object link) {
        switch (OriginPointMode) {
            case ConnectionPointMode.Free:
                // In Free mode a link's origin counts as fixed only when the model has pinned its
                // connection point.
                return GetGraphModel().HasPinnedConnectionPoint(link, true);
            case ConnectionPointMode.Fixed:
                // In Fixed mode every origin counts as fixed, without consulting the link or the
                // model.
                return true;
            case ConnectionPointMode.Mixed:
                // In Mixed mode either the per-link setting or a pinned point makes the origin
                // fixed.
                return GetOriginPointMode(link) == ConnectionPointMode.Fixed 
                || GetGraphModel().HasPinnedConnectionPoint(link, true);
            default:                        // can not happen
                throw new Exception("unsupported mode: " + (int)OriginPointMode);
        }
    }

    /// <summary>
    /// Destination counterpart with the same three cases, passing false to HasPinnedConnectionPoint
    /// where IsFromPointFixed passes true.
    /// </summary>
    internal virtual bool IsToPointFixed(object link) {
        switch (DestinationPointMode) {
            case ConnectionPointMode.Free:
                return GetGraphModel().HasPinnedConnectionPoint(link, false);
            case ConnectionPointMode.Fixed:
                return true;
            case ConnectionPointMode.Mixed:
                return GetDestinationPointMode(link) == ConnectionPointMode.Fixed 
                || GetGraphModel().HasPinnedConnectionPoint(link, false);
            default:                        // can not happen
                throw new Exception("unsupported mode: " + (int)DestinationPointMode);
        }
    }

    /// <summary>
    /// Overriden to provide step-wised percentage complete estimation
    /// and invocation of <code>LayoutStepped</code> actions.
    /// </summary>
    public override void OnLayoutStepPerformed(bool layoutStarted, bool layoutFinished) {
        // The controller's percentage is pushed before the base raises the step event, so handlers
        // see the updated value.
        if (_percCompleteController != null) _percCompleteController.NotifyPercentageComplete(this);
        base.OnLayoutStepPerformed(layoutStarted, layoutFinished);
    }

    /// <summary>
    /// Layout checks this before each step; it returns false for the rest of the run once the time
    /// limit has passed or a stop was requested.
    /// </summary>
    internal bool MayContinue() {
        // Once stopped, the flag stays set for the rest of the run and the timer and stop checks
        // are not repeated.
        if (!_stoppedBeforeCompletion) {
            _stoppedBeforeCompletion = IsLayoutTimeElapsed() || IsStoppedImmediately();
        }
        return !_stoppedBeforeCompletion;
    }
    #endregion

    /// <summary>
    /// Overrides only to attach designer attributes; the DefaultValue matches the 100000000 that
    /// Init sets.
    /// </summary>
    [DefaultValue(100000000L), Browsable(true), Localizable(false) ]
    public override long AllowedTime {
      get {
	      return base.AllowedTime;
	  }
      set {
	      base.AllowedTime = value;
	  }
    }

    /// <summary>
    /// A pass-through to the base with designer attributes and a converter.
    /// </summary>
    [DefaultValue((string)null), Browsable(true), Localizable(false) ]
    [TypeConverter(typeof(GraphLayoutGenericProviderConverter))]
    public override ILinkConnectionBoxProvider LinkConnectionBoxProvider {
      get {
	      return base.LinkConnectionBoxProvider;
	  }
      set {
	      base.LinkConnectionBoxProvider = value;
	  }
    }

    /// <summary>
    /// A pass-through to the base; SupportsPreserveFixedNodes returns true for this layout.
    /// </summary>
    [DefaultValue(false), Browsable(true), Localizable(false) ]
    public override bool PreserveFixedNodes {
      get {
	      return base.PreserveFixedNodes;
	  }
      set {
	      base.PreserveFixedNodes = value;
	  }
    }

    /// <summary>
    /// A pass-through to the base; SupportsPreserveFixedLinks returns true for this layout.
    /// </summary>
    [DefaultValue(false), Browsable(true), Localizable(false) ]
    public override bool PreserveFixedLinks {
      get {
	      return base.PreserveFixedLinks;
	  }
        set {
	      base.PreserveFixedLinks = value;
	  }
    }    

    /// <summary>
    /// A pass-through to the base; SupportsLayoutOfConnectedComponents returns true for this
    /// layout.
    /// </summary>
    [DefaultValue(false), Browsable(true), Localizable(false) ]
    public override bool LayoutOfConnectedComponentsEnabled {
      get {
	      return base.LayoutOfConnectedComponentsEnabled;
	  }
      set {
	      base.LayoutOfConnectedComponentsEnabled = value;
	  }
    }    

  }
}
