using System;
using ILOG.Diagrammer.GraphLayout.Internal;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// <code>LongLinkLayout</code> is a <code>GraphLayout</code>
	/// designed to route long box connections efficiently.
	/// Its inputs consist of a collection of node bounding boxes and a collection
	/// of node indices for each link. 
	/// Its output consists of routing points for the links and  layout time.
	///
	/// <p> Routes from source node to target node
	/// preferably directly or orthogonally.
	/// </p>
	/// <p> If some links should be fixed, an incremental route generation
	/// can be applied.
	/// </p>
	/// </summary>
	///
	/// <remarks>
	/// <ul>
	/// <li> The nodes are represented by rectangles (bounding boxes).
	/// <li> Obstacles are considered in the routing path.
	/// </ul>
	/// </remarks>
	///
	/// <seealso cref="GraphLayout"/>
	/// <seealso cref="SymmetricCircularLayout"/>
	/// <seealso cref="CircularLayout"/>
	/// <seealso cref="SeriesLayout"/>
	/// <seealso cref="SimpleSeriesLayout"/>
	/// <seealso cref="OptimalObjectsLayout"/>
	/// <seealso cref="GridLayout"/>
	/// <seealso cref="HierarchicalLayout"/>
	/// <seealso cref="TreeLayout"/>
	/// <seealso cref="ILOG.Diagrammer.GraphModel"/>
	[System.ComponentModel.ProvideProperty("DestinationPointMode", typeof(ILink))]
	[System.ComponentModel.ProvideProperty("OriginPointMode", typeof(ILink))]
	[System.ComponentModel.ProvideProperty("LinkStyle", typeof(ILink))]
	[System.ComponentModel.ProvideProperty("Fixed", typeof(GraphicObject))]
	public class LongLinkLayout:GraphLayout
	{
		/// <summary>
		/// Default value is 0.
		/// </summary>
		internal const int _defaultLinkStyle	= (int)LinkLayoutLinkStyle.Orthogonal;

		/// <summary>
		/// Default value is 0.
		/// </summary>
		internal const int _defaultOriginPointMode	= (int)ConnectionPointMode.Free;

		/// <summary>
		/// Default value is 0.
		/// </summary>
		internal const int _defaultDestinationPointMode	= (int)ConnectionPointMode.Free;


		/// <summary>
		/// Default value is 0.
		/// </summary>
		internal const float _defaultGridXBase	= 0.0F;

		/// <summary>
		/// Default value is 0.
		/// </summary>
		internal const float _defaultGridYBase	= 0.0F;

		/// <summary>
		/// Default value is 5.
		/// </summary>
		internal const float _defaultGridXOffset	= 5.0F;

		/// <summary>
		/// Default value is 5.
		/// </summary>
		internal const float _defaultGridYOffset	= 5.0F;

		/// <summary>
		/// Default value is 3.
		/// </summary>
		internal const float _defaultMinXOffset	= 3.0F;

		/// <summary>
		/// Default value is 3.
		/// </summary>
		internal const float _defaultMinYOffset	= 3.0F;

		/// <summary>
		/// Default value is 3.
		/// </summary>
		internal const float _defaultMinNodeCornerOffset	= 3.0F;

		/// <summary>
		/// Default value is 10.
		/// </summary>
		internal const float _defaultMinStartEndSegmentLength	= 10.0F;

		/// <summary>
		/// Default value is 30000.
		/// </summary>
		internal const int _defaultMaxBacktrack	= 30000;

		/// <summary>
		/// Default value is 2.
		/// </summary>
		internal const int _defaultNumberCrossingReductionIterations	= 2;

		/// <summary>
		/// Default value is 2000.
		/// </summary>
		internal const long _defaultAllowedTimePerLink = 2000L;

		/// <summary>
		/// Default value is false.
		/// </summary>
		internal const bool _defaultExhaustiveSearching = false;

		/// <summary>
		/// Default value is true.
		/// </summary>
		internal const bool _defaultCrossingReduction = true;
		/// <summary>
		/// Default value is true.
		/// </summary>
		internal const bool _defaultStraightRoute	= true;
		/// <summary>
		/// Default value is true.
		/// </summary>
		internal const bool _defaultInterGraphLinksMode = true;
		/// <summary>
		/// Default value is true.
		/// </summary>
		internal const bool _defaultCombinedInterGraphLinksMode = true;


		private static readonly string LINK_STYLE_PROPERTY = "LinkStyle";
		private static readonly string ORIGIN_POINT_MODE_PROPERTY = "OriginPointMode";
		private static readonly string DESTINATION_POINT_MODE_PROPERTY = "DestinationPointMode";

		internal static readonly INodeBoxProvider _defaultNodeBoxInterface = null;
		internal static readonly INodeSideFilter _defaultNodeSideFilter = null;
		internal static readonly ILongLinkTerminationPointFilter _defaultTerminationPointFilter = null;

		// all private members initialized in Init()
		private int _globalLinkStyle;

		private float _gridXBase;
		private float _gridYBase;
		private float _gridXOffset;
		private float _gridYOffset;

		private float _minXOffset;
		private float _minYOffset;
		private float _minNodeCornerOffset;
		private float _minStartSegmentLength;
		private float _minEndSegmentLength;
		private int _numberCrossingReductionIterations;

		private long _allowedTimePerLink;
		private bool _exhaustiveSearching;
		private bool _crossingReduction;
		private bool _straightRoute;
		private int _maxBackTrack;

		private int _originPointMode;
		private int _destinationPointMode;

		private bool _nodeObstacleEnabled;
		private bool _linkObstacleEnabled;

		private bool _interGraphLinksMode;
		private bool _combinedInterGraphLinksMode;
		private SubgraphData _interGraphLinksRoutingModel;

		private System.Collections.ArrayList _rectObstacles;
		private System.Collections.ArrayList _lineObstacles;
		private System.Collections.ArrayList _lineFromObstacles;
		private System.Collections.ArrayList _lineToObstacles;

		/// <summary>
		/// A null value means all links are routed. A non-null list restricts attachment and step
		/// counting to those links.
		/// </summary>
		private System.Collections.ArrayList _linksToBeRouted; // null means unrestricted
		private System.Collections.ArrayList _fallbackLinks;
		private bool _fallbackRouteEnabled;

		private Internal.LLLayout.LLIncrementalData _incrementalData;
		private bool _incrementalConnectionPreserving;

		private INodeBoxProvider _nodeBoxInterfaceForObstacle;
		private INodeSideFilter _nodeSideFilter;
		private ILongLinkTerminationPointFilter _terminationPointFilter;

		/// <summary>
		/// This is true except while results are being written back, when StopImmediately must
		/// refuse to interrupt.
		/// </summary>
		internal bool _allowStopImmediately;

		// semaphor to signal termination
		private bool _stoppedBeforeCompletion;

		private int _numberOfSteps;
		private int _stepCount;

		/// <summary>
		/// Creates a <code>LongLinkLayout</code> instance
		/// with default parameter values.
		/// </summary>
		public LongLinkLayout():base()
		{
		}

		public LongLinkLayout(LongLinkLayout source):base( source )
		{
			// done by base class
		}

		/// <summary>
		/// See <see cref="GraphLayout.Init"/>
		/// </summary>
		protected internal override void Init()
		{
			// The base Init runs first so the defaults below are not overwritten by base
			// initialization.
			base.Init();

			_globalLinkStyle		= _defaultLinkStyle;

			_originPointMode		= _defaultOriginPointMode;
			_destinationPointMode	= _defaultDestinationPointMode;

			_gridXBase			= _defaultGridXBase;
			_gridYBase			= _defaultGridYBase;
			_gridXOffset		= _defaultGridXOffset;
			_gridYOffset		= _defaultGridYOffset;

			_minXOffset			= _defaultMinXOffset;
			_minYOffset			= _defaultMinYOffset;
			_minNodeCornerOffset	= _defaultMinNodeCornerOffset;
			_minStartSegmentLength	= _defaultMinStartEndSegmentLength;
			_minEndSegmentLength	= _defaultMinStartEndSegmentLength;

			_numberCrossingReductionIterations = _defaultNumberCrossingReductionIterations;

			_allowedTimePerLink	= _defaultAllowedTimePerLink;
			_exhaustiveSearching= _defaultExhaustiveSearching;
			_crossingReduction	= _defaultCrossingReduction;
			_straightRoute		= _defaultStraightRoute;

			_maxBackTrack		= _defaultMaxBacktrack;

			_nodeObstacleEnabled	= true;
			_linkObstacleEnabled	= true;
			_interGraphLinksMode	= _defaultInterGraphLinksMode;
			_combinedInterGraphLinksMode = _defaultCombinedInterGraphLinksMode;

			// These lists are created here and never replaced later, so their getters return live
			// lists that persist across runs.
			_rectObstacles		= new System.Collections.ArrayList(3);
			_lineObstacles		= new System.Collections.ArrayList(3);
			_lineFromObstacles	= new System.Collections.ArrayList(3);
			_lineToObstacles	= new System.Collections.ArrayList(3);

			_fallbackLinks			= new System.Collections.ArrayList(3);
			_fallbackRouteEnabled	= true;

			// The null defaults mean no provider or filter is used, so plain bounding boxes are
			// used and every side is accepted unless set.
			_nodeBoxInterfaceForObstacle = (INodeBoxProvider)_defaultNodeBoxInterface;
			_nodeSideFilter	= (INodeSideFilter)_defaultNodeSideFilter;
			_terminationPointFilter = (ILongLinkTerminationPointFilter)_defaultTerminationPointFilter;
			_incrementalConnectionPreserving = false;
			_allowStopImmediately = true;
		}

		/// <summary>
		/// See <see cref="GraphLayout.Copy"/>
		/// </summary>
		public override GraphLayout Copy()
		{
			return new LongLinkLayout(this);
		}

		/// <summary>
		/// See <see cref="GraphLayout.CopyParameters"/>
		/// </summary>
		public override void CopyParameters(GraphLayout source)
		{
			base.CopyParameters(source);

			// Settings specific to this layout are copied only from another LongLinkLayout. For
			// other sources only the base settings are copied.
			if (source is LongLinkLayout)
			{
				LongLinkLayout lSource = (LongLinkLayout)source;

				this.LinkStyle					= lSource.LinkStyle;
				this.OriginPointMode			= lSource.OriginPointMode;
				this.DestinationPointMode		= lSource.DestinationPointMode;
				this.HorizontalGridBase			= lSource.HorizontalGridBase;
				this.VerticalGridBase			= lSource.VerticalGridBase;
				this.HorizontalGridOffset		= lSource.HorizontalGridOffset;
				this.VerticalGridOffset			= lSource.VerticalGridOffset;
				this.HorizontalMinOffset		= lSource.HorizontalMinOffset;
				this.VerticalMinOffset			= lSource.VerticalMinOffset;
				this.MinNodeCornerOffset		= lSource.MinNodeCornerOffset;
				this.MinStartSegmentLength		= lSource.MinStartSegmentLength;
				this.MinEndSegmentLength		= lSource.MinEndSegmentLength;
				this.NumberCrossingReductionIterations		= lSource.NumberCrossingReductionIterations;
				this.AllowedTimePerLink			= lSource.AllowedTimePerLink;
				this.ExhaustiveSearching		= lSource.ExhaustiveSearching;
				this.CrossingReductionEnabled	= lSource.CrossingReductionEnabled;
				this.StraightRouteEnabled		= lSource.StraightRouteEnabled;
				this.MaxBacktrack				= lSource.MaxBacktrack;
				this.NodeObstacleEnabled		= lSource.NodeObstacleEnabled;
				this.LinkObstacleEnabled		= lSource.LinkObstacleEnabled;
				this.InterGraphLinksMode		= lSource.InterGraphLinksMode;
				this.CombinedInterGraphLinksMode	= lSource.CombinedInterGraphLinksMode;
				this.FallbackRouteEnabled		= lSource.FallbackRouteEnabled;
				// Copying IncrementalMode creates a fresh store for this instance; the source's
				// stored routes are not shared.
				this.IncrementalMode			= lSource.IncrementalMode;
				this.IncrementalConnectionPreserving = lSource.IncrementalConnectionPreserving;
				this.NodeBoxProvider				= lSource.NodeBoxProvider;
				this.NodeSideFilter				= lSource.NodeSideFilter;
				this.TerminationPointFilter		= lSource.TerminationPointFilter;
			}
		}

		public override void Detach()
		{
			// State is released only while a model is attached. The cached subgraph, the
			// restriction list and the fallback results all refer to that model.
			if (GetGraphModel() != null)
			{
				_interGraphLinksRoutingModel = null;
				_linksToBeRouted = null;
				_fallbackLinks.Clear();

				// incremental bounding boxes may now point to outdated nodes
				ClearIncrementalData();
			}
			base.Detach();
		}

		public override void CleanNode(IGraphModel graphModel, object node)
		{
			base.CleanNode(graphModel, node);
			// This is forwarded only in incremental mode, so the store drops entries for removed
			// nodes.
			if (this._incrementalData != null)
				_incrementalData.CleanNode(node);
		}

		public override void CleanLink(IGraphModel graphModel, object link)
		{
			base.CleanLink(graphModel, link);
			// This is forwarded only in incremental mode, so the store drops entries for removed
			// links.
			if (this._incrementalData != null)
				_incrementalData.CleanLink(link);
		}

		/// <summary>
		///
		/// See <see cref="GraphLayout.Layout"/>
		/// </summary>
		protected internal override void Layout()
		{
			// The redraw flag is always false here and is passed unchanged to the routing graph.
			bool redraw = false;

			// Unspecified as the global style disables this layout entirely. It returns without
			// touching the report code.
			if (((LinkLayoutLinkStyle)LinkStyle) == LinkLayoutLinkStyle.Unspecified)
			{
				return;
			}

			IGraphModel originalGraphModel = GetGraphModel();

			if (InterGraphLinksMode)
			{
				// determine if we would need to route inter-graph links
				if (TranslateUtil.Collection2JavaStyleEnum(originalGraphModel.InterGraphLinks).HasMoreElements())
				{
					_interGraphLinksRoutingModel = new SubgraphData();
					_interGraphLinksRoutingModel.CollectData(GetGraphModel());
					// If combined mode is off, normal links are fixed in the substitute model, so
					// only inter-graph links get rerouted.
					_interGraphLinksRoutingModel.SetNormalLinksFixed(!CombinedInterGraphLinksMode);
					SetGraphModel(_interGraphLinksRoutingModel);
				} // if InterGraphLinks.hasMoreElements()
				else // optimization by leaving
					if (!CombinedInterGraphLinksMode)
				{
					GetLayoutReport().Code = GraphLayoutReportCode.LayoutDone;
					return;
				}
			} // if (InterGraphLinksMode)

			try
			{
				LayoutInternal(redraw);
			}
			finally
			{
				if (_interGraphLinksRoutingModel != null)
				{
					_interGraphLinksRoutingModel.Clean();
				}
				SetGraphModel(originalGraphModel);
				_interGraphLinksRoutingModel = null;
			}
		}

		/// <summary>
		/// Runs one routing pass on whatever model is current, which may be the inter-graph
		/// substitute installed by Layout. The report code is always set before returning, whether
		/// the pass completed or was stopped.
		/// </summary>
		private void LayoutInternal(bool redraw)
		{
			_stoppedBeforeCompletion = false;
			_allowStopImmediately = true;

			IGraphModel graphModel = GetGraphModel();

			LongLinkLayoutReport report = (LongLinkLayoutReport)GetLayoutReport();

			report.SetNumberOfFallbackLinks(0);

			// initialization not considered
			_numberOfSteps = 1;
			// The initial step counts as one, so the step total is at least 1.
			_stepCount = 0;

			if (_linksToBeRouted == null)
			{
				// attach links, route segments
				_numberOfSteps += 13 * graphModel.Links.Count;

				// straigth routing
				if (StraightRouteEnabled)
				{
					_numberOfSteps += 2 * graphModel.Links.Count;
				}

				// crossing reduction
				if (CrossingReductionEnabled)
				{
					// Each crossing-reduction iteration is budgeted as two steps per link after
					// the first. For example, 10 links and 2 iterations give 2 * 9 * 2 = 36 steps.
					_numberOfSteps += 2 * (graphModel.Links.Count - 1) * NumberCrossingReductionIterations;
				}
			}
			else
			{
				// attach links, route segments
				_numberOfSteps += 13 * _linksToBeRouted.Count;

				// straigth routing
				if (StraightRouteEnabled)
				{
					_numberOfSteps += 2 * _linksToBeRouted.Count;
				}

				// crossing reduction
				if (CrossingReductionEnabled)
				{
					_numberOfSteps += 2 * (_linksToBeRouted.Count - 1) * NumberCrossingReductionIterations;
				}
			}

			// Incremental bookkeeping is counted only when routing the real model. Inter-graph
			// routing works on a temporary SubgraphData, so updating the stored boxes from it
			// would record nodes of that temporary model.
			if (IncrementalMode && (_interGraphLinksRoutingModel == null))
			{
				_numberOfSteps += graphModel.Links.Count;
				_numberOfSteps += 2 * graphModel.Nodes.Count;
			}

			_stoppedBeforeCompletion = false;
			// Results from a previous run are discarded before routing starts.
			_fallbackLinks.Clear();

			Internal.LLLayout.LLGraph graph = new Internal.LLLayout.LLGraph(this, redraw);

			OnLayoutStepPerformedIfNeeded();

			graph.Attach(graphModel, this);

			// Each phase runs only while MayContinue reports no timeout or stop request. Once a
			// stop is seen, all later phases are skipped, but cleanup below still runs.
			if (MayContinue())
			{
				if (_linksToBeRouted == null)
				{
					graph.AttachAllLinks();
				}
				else
				{
					graph.AttachLinks(_linksToBeRouted);
				}
			}

			if (MayContinue())
			{
				graph.CreateCompleteGrid();
			}

			if (MayContinue())
			{
				graph.PrepareIncrementalLinks();
			}

			if (MayContinue())
			{
				graph.RouteAttachedLinks();
			}

			// update the incremental data
			if (IncrementalMode && (_interGraphLinksRoutingModel == null))
			{
				GetIncrementalData().Update(this);
			}

			// too late to interrupt the routing
			_allowStopImmediately = false;

			// The graph is always detached and disposed, even when routing stopped early.
			graph.Detach();
			graph.Dispose();

			IncreasePercentageComplete(100);

			OnLayoutStepPerformed(false, false);

			// A stop or timeout at any MayContinue check makes the result invalid, even if routing
			// had mostly finished.
			if (_stoppedBeforeCompletion)
			{
				report.Code = GraphLayoutReportCode.StoppedAndInvalid;
			}
			else
			{
				report.Code = GraphLayoutReportCode.LayoutDone;
			}

			_allowStopImmediately = true;
		}


		/// <summary>
		/// See <see cref="GraphLayout.CreateLayoutReport"/>
		/// </summary>
		public override GraphLayoutReport CreateLayoutReport()
		{
			return new LongLinkLayoutReport();
		}

		/// <summary>
		/// See <see cref="GraphLayout.SupportsPreserveFixedLinks"/>
		/// </summary>
		public override bool SupportsPreserveFixedLinks()
		{
			return true;
		}

		/// <summary>
		/// See <see cref="GraphLayout.SupportsAllowedTime"/>
		/// </summary>
		public override bool SupportsAllowedTime()
		{
			return true;
		}

		/// <summary>
		/// See <see cref="GraphLayout.SupportsStopImmediately"/>
		/// </summary>
		public override bool SupportsStopImmediately()
		{
			return true;
		}

		/// <summary>
		/// See <see cref="GraphLayout.StopImmediately"/>
		/// </summary>
		public override bool StopImmediately()
		{
			// no change
			if (IsStoppedImmediately())
			{
				// A stop that was already requested is reported as accepted again, even inside the
				// non-interruptible section.
				return true;
			}

			// may not stop
			if (!_allowStopImmediately)
			{
				return false;
			}

			return base.StopImmediately();
		}

		/// <summary>
		/// See <see cref="GraphLayout.SupportsPercentageComplete"/>
		/// </summary>
		public override bool SupportsPercentageComplete()
		{
			return true;
		}


		/// <summary>
		/// See <see cref="GraphLayout.SupportsLinkConnectionBox"/>
		/// </summary>
		public override bool SupportsLinkConnectionBox()
		{
			return true;
		}

		#region Public methods and properties

		/// <summary>
		/// This resets only when incremental mode is on. Replacing the store with an empty one
		/// drops all remembered boxes and routes but keeps IncrementalMode true, because that
		/// property is derived from the field being non-null.
		/// </summary>
		private void ClearIncrementalData()
		{
			if (_incrementalData != null)
			{
				_incrementalData = new Internal.LLLayout.LLIncrementalData();
			}
		}

		/// <summary>
		/// Returns an <tt>InternalRect</tt> representing
		/// the node's box used for link connections.
		/// </summary>
		internal InternalRect GetNodeBoxForConnection(object node)
		{
			IGraphModel graphModel	= GetGraphModel();

			// The connection box provider wins over the obstacle box provider, and both win over
			// the plain bounding box. For a SubgraphData model, the box is obtained through that
			// model so its own node lookup is used.
			if (LinkConnectionBoxProvider != null)
			{
				return ((graphModel is SubgraphData)==false)	?
					TranslateUtil.GetBox(LinkConnectionBoxProvider,
					graphModel,
					node)	:
					TranslateUtil.Rectangle2D2InternalRect(
					((SubgraphData)graphModel).GetNodeBox
					(LinkConnectionBoxProvider,node));
			}
			else if (_nodeBoxInterfaceForObstacle != null)
			{
				return ((graphModel is SubgraphData)==false)	?
					TranslateUtil.GetBox(_nodeBoxInterfaceForObstacle,
					graphModel,
					node)	:
					TranslateUtil.Rectangle2D2InternalRect(
					((SubgraphData)graphModel).GetNodeBox
					(_nodeBoxInterfaceForObstacle,node));
			}
			else
			{
				return GetNodeBox(node);
			}
		}

		/// <summary>
		/// Returns an <tt>InternalRect</tt> representing
		/// the node's box used as obstacle.
		/// </summary>
		internal InternalRect GetNodeBoxForObstacle(object node)
		{
			IGraphModel graphModel	= GetGraphModel();

			// Obstacle boxes ignore the connection box provider, so links may attach to a box that
			// differs from the one they are routed around.
			if (_nodeBoxInterfaceForObstacle != null)
			{
				return ((graphModel is SubgraphData)==false)	?
					TranslateUtil.GetBox(_nodeBoxInterfaceForObstacle,
					graphModel,
					node)	:
					TranslateUtil.Rectangle2D2InternalRect(
					((SubgraphData)graphModel).GetNodeBox
					(_nodeBoxInterfaceForObstacle,node));
			}
			else
			{
				return GetNodeBox(node);
			}
		}

		/// <summary>
		/// Returns an <tt>InternalRect</tt> representing
		/// the node's bounding box.
		/// </summary>
		private InternalRect GetNodeBox(object node)
		{
			IGraphModel graphModel	= GetGraphModel();
			return GraphModelUtil.BoundingBox(graphModel,node);
		}

		/// <summary>
		/// Returns the model for inter-graph links routing
		/// </summary>
		/// <remarks>
		/// For internal use only
		/// </remarks>
		internal SubgraphData GetInterGraphLinksRoutingModel()
		{
			return _interGraphLinksRoutingModel;
		}

		/// <summary>
		/// Gets the penalty
		/// </summary>
		/// <remarks>
		/// For internal use only
		/// </remarks>
		internal int GetTerminationPointPenalty(object link, object node, bool origin, float startX, float startY, int side, int proposedPenalty)
		{
			// A termination point filter takes precedence. When it is set, the node side filter is
			// never consulted.
			ILongLinkTerminationPointFilter filter = TerminationPointFilter;
			if (filter != null)
			{
				InternalPoint test = new InternalPoint(startX,startY);
				IGraphModel testGraphModel = GetGraphModel();
				// Inside inter-graph routing the filter must see the user's own model, node and
				// link. The translation happens only when both node and link have originals;
				// otherwise the substitute objects are passed unchanged.
				if (testGraphModel is SubgraphData)
				{
					object testOriginalNode = ((SubgraphData)testGraphModel).GetOriginal(node);
					object testOriginalLink = ((SubgraphData)testGraphModel).GetOriginal(link);
					if (testOriginalNode != null &&
						testOriginalLink != null)
					{
						testGraphModel = ((SubgraphData)testGraphModel).GetOriginalGraphModel(node);
						node = testOriginalNode;
						link = testOriginalLink;
					}
				} // if this a Subgraph
				return TranslateUtil.GetPenalty(filter,
					testGraphModel,
					link,
					origin,
					node,
					test,
					(NodeSide)side,
					proposedPenalty);
			} // if (getTerminationPointFilter() != null)

			// otherwise
			INodeSideFilter nodeSideFilter = NodeSideFilter;
			if (nodeSideFilter != null)
			{
				IGraphModel testGraphModel = GetGraphModel();
				if (testGraphModel is SubgraphData)
				{
					object testOriginalNode = ((SubgraphData)testGraphModel).GetOriginal(node);
					object testOriginalLink = ((SubgraphData)testGraphModel).GetOriginal(link);
					if (testOriginalNode != null &&
						testOriginalLink != null)
					{
						testGraphModel = ((SubgraphData)testGraphModel).GetOriginalGraphModel(node);
						node = testOriginalNode;
						link = testOriginalLink;
					}
				} // if this a Subgraph
				if (nodeSideFilter.Accept(testGraphModel,
					link,
					origin,
					node,
					(NodeSide)side) == true)
					return proposedPenalty;
				else
					return int.MaxValue;
			} // if (getNodeSideFilter != null)
			return proposedPenalty;
		}

		internal void AddStepCount(int x)
		{
			_stepCount += x;
		}


		public override void OnLayoutStepPerformed(bool layoutStarted, bool layoutFinished)
		{
			// This guard avoids division by zero when the step total has not been set.
			if (_numberOfSteps > 0)
			{
				IncreasePercentageComplete(_stepCount / _numberOfSteps);
			}
			base.OnLayoutStepPerformed(layoutStarted, layoutFinished);
		}

		/// <summary>
		/// The first positive check latches. After a timeout or stop, every later call returns
		/// false without checking the clock again.
		/// </summary>
		internal bool MayContinue()
		{
			if (!_stoppedBeforeCompletion)
			{
				_stoppedBeforeCompletion = IsLayoutTimeElapsed() ||
					IsStoppedImmediately();
			}
			return !_stoppedBeforeCompletion;
		}


		public System.Collections.ICollection GetCalcFallbackLinks()
		{
			// This returns a new collection built from the fallback list, so callers do not hold
			// the internal list.
			return TranslateUtil.JavaStyleEnum2Collection(TranslateUtil.Collection2JavaStyleEnum(_fallbackLinks));
		}
		#endregion

		#region Properties

		/// <summary>
		/// If true, route fixed (pinned) links which are assigned to the
		/// layout first.
		/// </summary>
		/// <remarks>
		/// Default is false. Setting the value triggers one time a
		/// ParameterChanged-event.
		/// </remarks>
		/// <seealso cref="GraphLayout.PreserveFixedLinks"/>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(false),
		System.ComponentModel.Localizable(false)]
		public override bool PreserveFixedLinks
		{
			get
			{
				return base.PreserveFixedLinks;
			}
			set
			{
				base.PreserveFixedLinks = value;
			}
		}

		/// <summary>
		/// Horizontal grid offset, default is <code>_defaultGridXOffset</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultGridXOffset),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_HorizontalGridOffset_Description")]
		public float HorizontalGridOffset
		{
			get
			{
				return _gridXOffset;
			}
			set
			{
				// Zero is rejected along with negatives, since the grid offset is a spacing
				// between grid lines.
				if (value <= 0)
				{
					throw new System.ArgumentException("negative or zero grid offset: " + value);
				}
				else if (value != _gridXOffset)
				{
					_gridXOffset = value;
					OnParameterChanged("HorizontalGridOffset");
				}
			}
		}

		/// <summary>
		/// Vertical grid offset, default is <code>_defaultGridYOffset</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultGridYOffset),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_VerticalGridOffset_Description")]
		public float VerticalGridOffset
		{
			get
			{
				return _gridYOffset;
			}
			set
			{
				if (value <= 0)
				{
					throw new System.ArgumentException("negative or zero grid offset: " + value);
				}
				else if (value != _gridYOffset)
				{
					_gridYOffset = value;
					OnParameterChanged("VerticalGridOffset");
				}
			}
		}

		/// <summary>
		/// Horizontal grid base coordinate, default is <code>_defaultGridXBase</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultGridXBase),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_HorizontalGridBase_Description")]
		public float HorizontalGridBase
		{
			get
			{
				return _gridXBase;
			}
			set
			{
				// Zero is a valid base; only negative coordinates are rejected.
				if (value < 0)
				{
					throw new System.ArgumentException("negative grid coordinate: " + value);
				}
				else if (value != _gridXBase)
				{
					_gridXBase = value;
					OnParameterChanged("HorizontalGridBase");
				}
			}
		}

		/// <summary>
		/// Vertical grid base coordinate, default is <code>_defaultGridYBase</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultGridYBase),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_VerticalGridBase_Description")]
		public float VerticalGridBase
		{
			get
			{
				return _gridYBase;
			}
			set
			{
				if (value < 0)
				{
					throw new System.ArgumentException("negative grid coordinate: " + value);
				}
				else if (value != _gridYBase)
				{
					_gridYBase = value;
					OnParameterChanged("VerticalGridBase");
				}
			}
		}

		/// <summary>
		/// Minimal horizontal offset, default is <code>_defaultMinXOffset</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultMinXOffset),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_HorizontalMinOffset_Description")]
		public float HorizontalMinOffset
		{
			get
			{
				return _minXOffset;
			}
			set
			{
				if (value < 0)
				{
					throw new System.ArgumentException("negative minimal offset: " + value);
				}
				else if (value != _minXOffset)
				{
					_minXOffset = value;
					OnParameterChanged("HorizontalMinOffset");
				}
			}
		}

		/// <summary>
		/// Minimal vertical offset, default is <code>_defaultMinYOffset</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultMinYOffset),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_VerticalMinOffset_Description")]
		public float VerticalMinOffset
		{
			get
			{
				return _minYOffset;
			}
			set
			{
				if (value < 0)
				{
					throw new System.ArgumentException("negative minimal offset: " + value);
				}
				else if (value != _minYOffset)
				{
					_minYOffset = value;
					OnParameterChanged("VerticalMinOffset");
				}
			}
		}

		/// <summary>
		/// Minimal offset from node corners, default is <code>_defaultMinNodeCornerOffset</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultMinNodeCornerOffset),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_MinNodeCornerOffset_Description")]
		public float MinNodeCornerOffset
		{
			get
			{
				return _minNodeCornerOffset;
			}
			set
			{
				if (value < 0)
				{
					throw new System.ArgumentException("Negative minimal node corner offset: " + value);
				}
				else if (value != _minNodeCornerOffset)
				{
					_minNodeCornerOffset = value;
					OnParameterChanged("MinNodeCornerOffset");
				}
			}
		}

		/// <summary>
		/// Minimal length of the start segment, default is <code>_defaultMinStartEndSegmentLength</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultMinStartEndSegmentLength),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_MinStartSegmentLength_Description")]
		public float MinStartSegmentLength
		{
			get
			{
				return _minStartSegmentLength;
			}
			set
			{
				if (value < 0)
				{
					throw new System.ArgumentException("Negative minimal start segment length: " + value);
				}
				else if (value != _minStartSegmentLength)
				{
					_minStartSegmentLength = value;
					// Changing the start segment length invalidates every stored route, because
					// existing routes no longer satisfy the new length.
					ClearIncrementalData();
					OnParameterChanged("MinStartSegmentLength");
				}
			}
		}

		/// <summary>
		/// Minimal length of the end segment, default is <code>_defaultMinStartEndSegmentLength</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultMinStartEndSegmentLength),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_MinEndSegmentLength_Description")]
		public float MinEndSegmentLength
		{
			get
			{
				return _minEndSegmentLength;
			}
			set
			{
				if (value < 0)
				{
					throw new System.ArgumentException("Negative minimal end segment length: " + value);
				}
				else if (value != _minEndSegmentLength)
				{
					_minEndSegmentLength = value;
					ClearIncrementalData();
					OnParameterChanged("MinEndSegmentLength");
				}
			}
		}

		/// <summary>
		/// Allowed layout time for one link in milliseconds, default is <code>_defaultAllowedTimePerLink</code>
		/// </summary>
		/// <remarks>
		/// The maximum time used for layout is calculated as this value multiplied by the number of links to route. This means that the same amount of time is used for layouting every link, whether it is attached alone or together with other links.
		/// </remarks>
		[System.ComponentModel.Browsable(true),System.ComponentModel.DefaultValue(_defaultAllowedTimePerLink),
		System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_AllowedTimePerLink_Description")]
		public long AllowedTimePerLink
		{
			get
			{
				return _allowedTimePerLink;
			}
			set
			{
				// Zero is rejected as well, since this value multiplied by the link count gives
				// the time limit.
				if (value <= 0)
				{
					throw new System.ArgumentException("Allowed time cannot be negativ or zero!");
				}
				else if (value != _allowedTimePerLink)
				{
					_allowedTimePerLink = value;
					OnParameterChanged("AllowedTimePerLink");
				}
			}
		}

		/// <summary>
		/// See <see cref="GraphLayout.AllowedTime"/>
		/// </summary>
		/// <remarks>
		/// Default is 32000 milliseconds. Setting this property
		/// triggers a ParameterChanged-event (if the value is different
		/// from the old one).
		/// </remarks>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(32000L),
		System.ComponentModel.Localizable(false)]
		public override long AllowedTime
		{
			get
			{
				return base.AllowedTime;
			}
			set
			{
				base.AllowedTime = value;
			}
		}

		/// <summary>
		/// Defines a maximum number of backtrack steps to avoid
		/// intensive waiting, default is <code>_defaultMaxBacktrack</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultMaxBacktrack),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_MaxBacktrack_Description")]
		public int MaxBacktrack
		{
			get
			{
				return _maxBackTrack;
			}
			set
			{
				// Zero is accepted by this setter.
				if (value < 0)
				{
					throw new System.ArgumentException("Negative maximal number of backtrack steps: " + value);
				}
				else if (value != _maxBackTrack)
				{
					_maxBackTrack = value;
					OnParameterChanged("MaxBacktrack");
				}
			}
		}


		/// <summary>
		/// The link style
		/// </summary>
		/// <seealso cref="LinkLayoutLinkStyle"/>
		/// <remarks>
		/// Default is the member <code>_defaultLinkStyle</code>.
		/// Note that modifying this property triggers a
		/// <code>FireParameterChanged-Event("GlobalLinkStyle")</code>
		/// </remarks>
		[System.ComponentModel.DefaultValue(LinkLayoutLinkStyle.Orthogonal),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
	    GraphLayoutDescription("LongLinkLayout_LinkStyle_Description")]
		public LinkLayoutLinkStyle LinkStyle
		{
			get
			{
				return (LinkLayoutLinkStyle)_globalLinkStyle;
			}
			set
			{
				if (value != LinkLayoutLinkStyle.Direct &&
					value != LinkLayoutLinkStyle.Orthogonal &&
					value != LinkLayoutLinkStyle.Mixed &&
					value != LinkLayoutLinkStyle.Unspecified)
				{
					throw new System.ArgumentException("unsupported link style: " + (int)value);
				}
				else if (((int)value) != _globalLinkStyle)
				{
					_globalLinkStyle = (int)value;
					// Stored routes were computed for the old style, so all of them are discarded.
					// The event uses the name GlobalLinkStyle, not LinkStyle.
					ClearIncrementalData();
					OnParameterChanged("GlobalLinkStyle");
				}
			}
		}



		/// <summary>
		/// Sets the link style for the <tt>link</tt>.
		/// Overrides the value of the
		/// {@link #LinkStyle} property.
		/// </summary>
		/// <remarks>
		/// Valid values are
		/// Unspecified
		/// Orthogonal
		/// Direct.
		/// </remarks>
		/// <param name="link">the link which shall be modified</param>
		/// <param name="style"> the link style </param>
		/// <exception cref="System.ArgumentException"> if the style is
		/// not supported </exception>
		///
		/// <seealso cref="LinkLayoutLinkStyle"/>
		public void SetLinkStyle(object link, LinkLayoutLinkStyle style)
		{
			// The per-link setter accepts only Direct, Orthogonal and Unspecified. The global
			// LinkStyle setter also accepts Mixed.
			if (style != LinkLayoutLinkStyle.Direct &&
				style != LinkLayoutLinkStyle.Orthogonal &&
				style != LinkLayoutLinkStyle.Unspecified)
			{
				throw new System.ArgumentException("unsupported link style: " + (int)style);
			}

			bool modified = LayoutParametersUtil.SetLinkParameter(this,
				link,
				LINK_STYLE_PROPERTY,
				(int)style,
				_defaultLinkStyle);
			if (modified)
			{
				// A per-link style change invalidates only that link's incremental data, not the
				// whole store.
				MarkForIncremental(link);
			}
		}


		/// <summary>
		/// Returns the link style for the link.
		/// </summary>
		/// <remarks>
		/// If the link style hasn't been set explicitly,
		/// the default link style is returned.
		/// </remarks>
		[System.ComponentModel.DefaultValue(LinkLayoutLinkStyle.Orthogonal),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("GraphLayoutCategory"),
		GraphLayoutDescription("LongLinkLayout_LinkStyle_Link_Description")]
		public virtual LinkLayoutLinkStyle GetLinkStyle(object link)
		{
			return(LinkLayoutLinkStyle)LayoutParametersUtil.GetLinkParameter(this,
				link,
				LINK_STYLE_PROPERTY,
				(int)_defaultLinkStyle);
		}


		/// <summary>
		/// Defines whether the layout searches routings exhaustively.
		/// Note that in this case, the <code>StraightRouteEnabled</code>
		/// must be false.
		/// </summary>
		/// <remarks>
		/// The default is the member <code>defaultExhaustiveSearching</code>.
		/// Note that modifying this property triggers a
		/// <code>FireParameterChanged-Event("ExhaustiveSearching")</code>
		/// </remarks>
		[System.ComponentModel.DefaultValue(_defaultExhaustiveSearching),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_ExhaustiveSearching_Description")]
		public bool ExhaustiveSearching
		{
			set
			{
				if (value != _exhaustiveSearching)
				{
					_exhaustiveSearching = value;
					OnParameterChanged("ExhaustiveSearching");
				}
			}
			get
			{
				return _exhaustiveSearching;
			}
		}


		/// <summary>
		/// If false, don't try to route a link with a straight connection before calling the layout routine to determine whether obstacles are blocking the way.
		/// Note that if true, <code>ExhaustiveSearching</code> must be false.
		/// </summary>
		/// <remarks>
		/// Default is the member <code>_defaultStraightRoute</code>.
		/// Note that modifying this property triggers a
		/// <code>FireParameterChanged-Event("StraightRouteEnabled")</code>
		/// </remarks>
		[System.ComponentModel.DefaultValue(true),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
			   GraphLayoutDescription("LongLinkLayout_StraightRouteEnabled_Description")]
		public bool StraightRouteEnabled
		{
			set
			{
				if (value != this._straightRoute)
				{
					this._straightRoute = value;
					OnParameterChanged("StraightRouteEnabled");
				}
			}
			get
			{
				return this._straightRoute;
			}
		}

		/// <summary>
		/// Defines whether the layout should shorten the routing.
		/// </summary>
		/// <remarks>
		/// Default is the member <code>_defaultCrossingReduction</code>.
		/// Note that modifying this property triggers a
		/// <code>FireParameterChanged-Event("CrossingReductionEnabled")</code>
		/// </remarks>
		[System.ComponentModel.DefaultValue(true),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_CrossingReductionEnabled_Description")]
		public bool CrossingReductionEnabled
		{
			set
			{
				if (value != this._crossingReduction)
				{
					this._crossingReduction = value;
					OnParameterChanged("CrossingReductionEnabled");
				}
			}
			get
			{
				return this._crossingReduction;
			}
		}


		/// <summary>
		/// Number of iterations for crossing reduction, default is <code>_defaultNumberCrossingReductionIterations</code>
		/// </summary>
		[System.ComponentModel.DefaultValue(_defaultNumberCrossingReductionIterations),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_NumberCrossingReductionIterations_Description")]
		public int NumberCrossingReductionIterations
		{
			get
			{
				return _numberCrossingReductionIterations;
			}
			set
			{
				// Zero is accepted by this setter.
				if (value < 0)
				{
					throw new System.ArgumentException("Negative number of crossing iterations: " + value);
				}
				else if (value != _numberCrossingReductionIterations)
				{
					_numberCrossingReductionIterations = value;
					OnParameterChanged("NumberCrossingReductionIterations");
				}
			}
		}


		/// <summary>
		/// Returns the connection point mode for the link's origin (link may be null).
		/// </summary>
		/// <remarks>
		/// Connection point mode <code>Mixed</code> means that pinned
		/// origins must be left fixed, other origins may be modified.
		/// The default setting is the member <code>_defaultOriginPointMode</code>.
		/// </remarks>
		[System.ComponentModel.DefaultValue(ConnectionPointMode.Free),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_OriginPointMode_Description")]
		public ConnectionPointMode OriginPointMode
		{
			get
			{
				return (ILOG.Diagrammer.GraphLayout.ConnectionPointMode)_originPointMode;
			}
			set
			{
				switch (value)
				{
					case ConnectionPointMode.Free:
					case ConnectionPointMode.Fixed:
					case ConnectionPointMode.Mixed:
						if (((int)value) != _originPointMode)
						{
							_originPointMode = (int)value;
							// The event name GlobalOriginPointMode differs from the property name.
							// Listeners must match on that string.
							OnParameterChanged("GlobalOriginPointMode");
						}
						return;
					default:
						throw new System.ArgumentException("Unsupported mode: " + (int)value);
				}
			}
		}

		/// <summary>
		/// Sets the connection point mode for the link's origin.
		/// </summary>
		/// <remarks>
		/// Connection point mode <code>Mixed</code> means that pinned
		/// origins must be left fixed, other origins may be modified.
		///
		/// <p>The point mode is retrieved first from the link itself.
		/// If the mode is not set until now, the connection point
		/// mode format of this layout object is considered.
		/// </p>
		/// </remarks>
		/// <param name="link">the <tt>Link</tt> object</param>
		/// <param name="mode">the connection point mode</param>
		/// <exception cref="System.ArgumentException"> if the <tt>mode</tt>
		/// is not supported </exception>
		public void SetOriginPointMode(object link, ConnectionPointMode mode)
		{
			// Per-link point modes accept only Free and Fixed. Mixed is a global mode that defers
			// to these per-link values.
			switch (mode)
			{
				case ConnectionPointMode.Free:
				case ConnectionPointMode.Fixed:
					LayoutParametersUtil.SetLinkParameter(this, link, ORIGIN_POINT_MODE_PROPERTY, (int)mode, _defaultOriginPointMode);
					return;
				default:
					throw new System.ArgumentException("Unsupported mode: " + (int)mode);
			}
		}

		/// <summary>
		/// Returns the origin point mode for the link.
		/// </summary>
		/// <remarks>
		/// Connection point mode <code>Mixed</code> means that
		/// pinned origins must be left fixed, other origins may be modified.
		/// Note that the property <code>OriginPointMode</code>
		/// is associated with each link (for details see class documentation).
		/// If a certain link origin point mode isn't set the
		/// <code>OriginPointMode</code> property is taken
		/// as a valid default value.
		/// </remarks>
		[System.ComponentModel.DefaultValue(ConnectionPointMode.Free),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("GraphLayoutCategory"),
		GraphLayoutDescription("LongLinkLayout_OriginPointMode_Link_Description")]
		public virtual ConnectionPointMode GetOriginPointMode(object link)
		{
			return(ConnectionPointMode)LayoutParametersUtil.GetLinkParameter(this,
				link,
				ORIGIN_POINT_MODE_PROPERTY,
				_defaultOriginPointMode);
		}


		/// <summary>
		/// Returns the connection point mode for the link's destination (link may be null).
		/// </summary>
		/// <remarks>
		/// Connection point mode <code>Mixed</code> means that pinned
		/// destinations must be left fixed, other destinations may be modified.
		///
		/// The default value is the member <code>defaultDestinationPointMode</code>.
		/// </remarks>
		[System.ComponentModel.DefaultValue(ConnectionPointMode.Free),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_DestinationPointMode_Description")]
		public ConnectionPointMode DestinationPointMode
		{
			get
			{
				return (ILOG.Diagrammer.GraphLayout.ConnectionPointMode)_destinationPointMode;
			}
			set
			{
				switch (value)
				{
					case ConnectionPointMode.Free:
					case ConnectionPointMode.Fixed:
					case ConnectionPointMode.Mixed:
						if (((int)value) != _destinationPointMode)
						{
							_destinationPointMode = (int)value;
							// The event name GlobalDestinationPointMode differs from the property
							// name.
							OnParameterChanged("GlobalDestinationPointMode");
						}
						return;
					default:
						throw new System.ArgumentException("Unsupported mode: " + (int)value);
				}
			}
		}

		/// <summary>
		/// Sets the connection point mode for the link's destination.
		/// </summary>
		/// <remarks>
		/// Connection point mode <code>Mixed</code> means that pinned
		/// destinations must be left fixed, other destinations may be modified.
		/// The point mode is retrieved first from the link itself.
		/// If the mode is not set until now, the connection point
		/// mode format of this layout object is considered.
		/// </remarks>
		/// <param name="link">the <tt>Link</tt> object</param>
		/// <param name="mode">the connection point mode</param>
		/// <exception cref="System.ArgumentException"> if the <tt>mode</tt>
		/// is not supported </exception>
		public void SetDestinationPointMode(object link, ConnectionPointMode mode)
		{
			switch (mode)
			{
				case ConnectionPointMode.Free:
				case ConnectionPointMode.Fixed:
					LayoutParametersUtil.SetLinkParameter(this, link, DESTINATION_POINT_MODE_PROPERTY, (int)mode, _defaultDestinationPointMode);
					return;
				default:
					throw new System.ArgumentException("Unsupported mode: " + (int)mode);
			}
		}


		/// <summary>
		/// Returns the destination point mode for the link.
		/// </summary>
		/// <remarks>
		/// Connection point mode <code>Mixed</code> means that
		/// pinned destinations must be left fixed, other destinations may be modified.
		/// Note that the property <code>DestinationPointMode</code>
		/// is associated with each link (for details see class documentation).
		/// If a certain link destination point mode isn't set the
		/// <code>DestinationPointMode</code> property is taken
		/// as a valid default value.
		/// </remarks>
		[System.ComponentModel.DefaultValue(ConnectionPointMode.Free),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("GraphLayoutCategory"),
		GraphLayoutDescription("LongLinkLayout_DestinationPointMode_Link_Description")]
		public virtual ConnectionPointMode GetDestinationPointMode(object link)
		{
			return(ConnectionPointMode)LayoutParametersUtil.GetLinkParameter(this,
				link,
				DESTINATION_POINT_MODE_PROPERTY,
				_defaultDestinationPointMode);
		}


		internal bool IsFromPointFixed(object link)
		{
			// The global mode decides how an endpoint is treated. Free still respects a pin in the
			// model, Fixed always fixes the endpoint, and Mixed fixes it when either the per-link
			// mode is Fixed or the endpoint is pinned.
			switch (OriginPointMode)
			{
				case ILOG.Diagrammer.GraphLayout.ConnectionPointMode.Free:
					return GetGraphModel().HasPinnedConnectionPoint(link, true);
				case ILOG.Diagrammer.GraphLayout.ConnectionPointMode.Fixed:
					return true;
				case ILOG.Diagrammer.GraphLayout.ConnectionPointMode.Mixed:
					return (GetOriginPointMode(link) ==
							ILOG.Diagrammer.GraphLayout.ConnectionPointMode.Fixed)
						|| GetGraphModel().HasPinnedConnectionPoint(link, true);
				default:
					// This is reachable only if the backing field holds a value outside the three
					// modes that the setter allows.
					throw new System.Exception("unsupported mode: " + (int)OriginPointMode);
			}
		}

		internal bool IsToPointFixed(object link)
		{
			switch (DestinationPointMode)
			{
				case ILOG.Diagrammer.GraphLayout.ConnectionPointMode.Free:
					return GetGraphModel().HasPinnedConnectionPoint(link, false);
				case ILOG.Diagrammer.GraphLayout.ConnectionPointMode.Fixed:
					return true;
				case ILOG.Diagrammer.GraphLayout.ConnectionPointMode.Mixed:
					return (GetDestinationPointMode(link) ==
							ILOG.Diagrammer.GraphLayout.ConnectionPointMode.Fixed)
						|| GetGraphModel().HasPinnedConnectionPoint(link, false);
				default:
					throw new System.Exception("unsupported mode: " + (int)DestinationPointMode);
			}
		}


		/// <summary>
		/// Defines whether incremental mode is turned on or not.
		/// In incremental mode, <code>LongLinkLayout</code> stores
		/// node bounding boxes and normal link segments in an internal
		/// data structure, which allows incremental routing with little
		/// overhead.
		/// </summary>
		/// <remarks>
		/// The default setting is false. For further details see the main
		/// class description.
		/// </remarks>
		[System.ComponentModel.DefaultValue(false),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_IncrementalMode_Description")]
		public bool IncrementalMode
		{
			get
			{
				// Incremental mode has no separate flag. It is on exactly when the incremental
				// store exists.
				return _incrementalData != null;
			}
			set
			{
				if (value)
				{
					if (_incrementalData == null)
					{
						// The event fires before Update, so listeners see the mode as on while the
						// store is still empty. Update then captures the current model.
						_incrementalData = new Internal.LLLayout.LLIncrementalData();
						OnParameterChanged("IncrementalMode");
						_incrementalData.Update(this);
					}
				}
				else
				{
					if (_incrementalData != null)
					{
						_incrementalData = null;
						OnParameterChanged("IncrementalMode");
					}
				}
			}
		}

		internal Internal.LLLayout.LLIncrementalData GetIncrementalData()
		{
			return _incrementalData;
		}

		[System.ComponentModel.DefaultValue(false),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_IncrementalConnectionPreserving_Description")]
		public bool IncrementalConnectionPreserving
		{
			get
			{
				return _incrementalConnectionPreserving;
			}
			set
			{
				if (value != _incrementalConnectionPreserving)
				{
					_incrementalConnectionPreserving = value;
					OnParameterChanged("IncrementalConnectionPreserving");
				}
				// Update runs on every assignment while incremental mode is on, even when the
				// value is unchanged.
				if (_incrementalData != null)
				{
					_incrementalData.Update(this);
				}
			}
		}


		/// <summary>
		/// Marks this link for re-layout suppressing the incremental mode.
		/// </summary>
		/// <remarks>
		/// This can be used before any fixed parts of the diagram are modified
		/// such that these fixed parts not for incremental mode.
		/// (e.g. <code>setLinkStyle(link)</code> on some fixed link, or moving a node in incremental mode).
		/// </remarks>
		public void MarkForIncremental(object link)
		{
			// This has no effect outside incremental mode. Clearing the link's stored data and
			// marking parameters as stale forces that link to be rerouted on the next run.
			if (GetIncrementalData() != null)
			{
				GetIncrementalData().Clear(link);
				this.ParametersUpToDate = false;
			}
		}

		/// <summary>
		/// Defines whether inter-graph links are considered as obstacles
		/// during layout
		/// </summary>
		/// <remarks>
		/// The default setting is <code>_defaultInterGraphLinksMode</code>.
		/// </remarks>
		[System.ComponentModel.DefaultValue(_defaultInterGraphLinksMode),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_InterGraphLinksMode_Description")]
		public bool InterGraphLinksMode
		{
			get
			{
				return _interGraphLinksMode;
			}
			set
			{
				if (value != _interGraphLinksMode)
				{
					_interGraphLinksMode = value;
					OnParameterChanged("InterGraphLinksMode");
				}
			}
		}

		/// <summary>
		/// Defines whether combined inter-graph links routing is turned on or not
		/// </summary>
		/// <remarks>
		/// The default setting is <code>_defaultCombinedInterGraphLinksMode</code>.
		/// </remarks>
		[System.ComponentModel.DefaultValue(_defaultCombinedInterGraphLinksMode),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_CombinedInterGraphLinksMode_Description")]
		public bool CombinedInterGraphLinksMode
		{
			get
			{
				return _combinedInterGraphLinksMode;
			}
			set
			{
				if (value != _combinedInterGraphLinksMode)
				{
					_combinedInterGraphLinksMode = value;
					OnParameterChanged("CombinedInterGraphLinksMode");
				}
			}
		}


		/// <summary>
		/// Defines whether node bounding boxes should be considered as obstacles during layout,
		/// default is true
		/// </summary>
		/// <remarks>
		/// Note that only node obstacles are not considered anymore, so the algorithm will
		/// not route around nodes, but they will still be covered.
		/// </remarks>
		[System.ComponentModel.DefaultValue(true),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_NodeObstacleEnabled_Description")]
		public bool NodeObstacleEnabled
		{
			get
			{
				return _nodeObstacleEnabled;
			}
			set
			{
				if (value != _nodeObstacleEnabled)
				{
					_nodeObstacleEnabled = value;
					OnParameterChanged("NodeObstacleEnabled");
				}
			}
		}

		/// <summary>
		/// Defines whether links should be considered as obstacles during layout,
		/// default is true
		/// </summary>
		/// <remarks>
		/// Note that only link obstacles are not considered anymore, so the algorithm will
		/// not route around other links, but they will still be covered.
		/// </remarks>
		[System.ComponentModel.DefaultValue(true),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Layout_Category"),
		GraphLayoutDescription("LongLinkLayout_LinkObstacleEnabled_Description")]
		public bool LinkObstacleEnabled
		{
			get
			{
				return _linkObstacleEnabled;
			}
			set
			{
				if (value != _linkObstacleEnabled)
				{
					_linkObstacleEnabled = value;
					OnParameterChanged("LinkObstacleEnabled");
				}
			}
		}

		/// <summary>
		/// Adds a new rectangular box as layout obstacle.
		/// </summary>
		public void AddRectObstacle(Rectangle2D obstacleBoundingBox)
		{
			_rectObstacles.Add(obstacleBoundingBox);
			OnParameterChanged("Obstacles");
		}


		/// <summary>
		/// Removes all rectangular obstacles.
		/// </summary>
		public void RemoveAllRectObstacles()
		{
			_rectObstacles.Clear();
			OnParameterChanged("Obstacles");
		}

		internal System.Collections.ArrayList GetRectObstacles()
		{
			return _rectObstacles;
		}


		/// <summary>
		/// Adds a line obstacle, which is represented by its bounding box.
		/// </summary>
		/// <remarks>
		/// Because the obstacle must have at least height 0, the bounding box must have
		/// either width 0 or height 0; otherwise an exception is thrown.
		/// </remarks>
		/// <exception cref="System.ArgumentException">
		/// invalid obstacle representation
		/// </exception>
		public void AddLineObstacle(Rectangle2D obstacleBoundingBox)
		{
			// The check requires at least one of width and height to be zero. A box with both
			// zero, which is a point, is also accepted.
			if (obstacleBoundingBox.Width != 0 && obstacleBoundingBox.Height != 0)
			{
				throw new System.ArgumentException("line obstacle must have zero width or zero height");
			}
			_lineObstacles.Add(obstacleBoundingBox);
			OnParameterChanged("Obstacles");
		}

		/// <summary>
		/// Adds a line obstacle, which is defined by its end points.
		/// This method is called a helper method
		/// to avoid use of an ArrayList of ArrayLists
		/// </summary>
		/// <remarks>
		/// The values are stored in parallel lists (representing end points).
		/// </remarks>
		public void AddLineObstacle(Point2D p1, Point2D p2)
		{
			// The two lists are parallel: the entry at an index in the start list pairs with the
			// same index in the end list. They must always be added and cleared together.
			_lineFromObstacles.Add(p1);
			_lineToObstacles.Add(p2);
			OnParameterChanged("Obstacles");
		}

		public void RemoveAllLineObstacles()
		{
			// The rectangle-form and point-form line obstacles are cleared together.
			_lineObstacles.Clear();
			_lineFromObstacles.Clear();
			_lineToObstacles.Clear();
			OnParameterChanged("Obstacles");
		}

		internal System.Collections.ArrayList GetLineObstacles()
		{
			return _lineObstacles;
		}

		internal System.Collections.ArrayList GetFromLineObstacles()
		{
			return _lineFromObstacles;
		}

		internal System.Collections.ArrayList GetToLineObstacles()
		{
			return _lineToObstacles;
		}

		[System.ComponentModel.DefaultValue(true),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_FallbackRouteEnabled_Description")]
		public bool FallbackRouteEnabled
		{
			get
			{
				return _fallbackRouteEnabled;
			}
			set
			{
				if (value != _fallbackRouteEnabled)
				{
					_fallbackRouteEnabled = value;
					OnParameterChanged("FallbackRouteEnabled");
				}
			}
		}

		internal void AddCalcFallbackLink(object link)
		{
			((LongLinkLayoutReport)GetLayoutReport()).IncrNumberOfFallbackLinks();
			_fallbackLinks.Add(link);
		}


		/// <summary>
		/// Returns the node box provider for obstacle calculation  purposes
		/// </summary>
		/// <remarks>
		/// The default value is null.
		/// </remarks>
		[System.ComponentModel.DefaultValue((string)null),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_NodeBoxProvider_Description")]
		public virtual INodeBoxProvider NodeBoxProvider
		{
			get
			{
				return _nodeBoxInterfaceForObstacle;
			}
			set
			{
				if ((object)value != (object)_nodeBoxInterfaceForObstacle)
				{
					_nodeBoxInterfaceForObstacle = value;
					// Listeners receive the name NodeBoxInterface, not NodeBoxProvider. Obstacle
					// boxes change, so stored incremental data is discarded.
					OnParameterChanged("NodeBoxInterface");
					ClearIncrementalData();
				}
			}
		}

        [System.ComponentModel.TypeConverterAttribute(typeof(ILOG.Diagrammer.Design.GraphLayoutGenericProviderConverter))]
		[System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue((string)null),
		System.ComponentModel.Localizable(false)]
		public override ILinkConnectionBoxProvider LinkConnectionBoxProvider
		{
			get
			{
				return base.LinkConnectionBoxProvider;
			}
			set
			{
				ILinkConnectionBoxProvider newLinkConnectionBoxProvider = value;
				// The comparison is by reference, so assigning the same provider instance keeps
				// the incremental data.
				if ((object)newLinkConnectionBoxProvider != (object)LinkConnectionBoxProvider)
				{
					// The store is cleared before the base setter runs, so anything triggered by
					// the base setter already sees empty incremental data.
					ClearIncrementalData();
					base.LinkConnectionBoxProvider = newLinkConnectionBoxProvider;
				}
			}
		}

		/// <summary>
		/// Returns the node side filter
		/// </summary>
		/// <seealso cref="ILOG.Diagrammer.GraphLayout.INodeSideFilter"/>
		/// <remarks>
		/// Default is null.
		/// </remarks>
		[System.ComponentModel.DefaultValue((string)null),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_NodeSideFilter_Description")]
        public INodeSideFilter NodeSideFilter
		{
			get
			{
				return this._nodeSideFilter;
			}
			set
			{
				if ((object)value != (object)this._nodeSideFilter)
				{
					this._nodeSideFilter = value;
					OnParameterChanged("NodeSideFilter");
					// Side acceptance affects endpoints of stored routes, so those routes are
					// discarded.
					ClearIncrementalData();
				}
			}
		}

		/// <summary>
		/// Returns the termination point filter
		/// </summary>
		/// <remarks>
		/// Default is null.
		/// </remarks>
		[System.ComponentModel.DefaultValue((string)null),
		System.ComponentModel.Browsable(true), System.ComponentModel.Localizable(false),
		GraphLayoutCategory("LongLinkLayout_Expert_Category"),
		GraphLayoutDescription("LongLinkLayout_TerminationPointFilter_Description")]
		public ILongLinkTerminationPointFilter TerminationPointFilter
		{
			get
			{
				return this._terminationPointFilter;
			}
			set
			{
				if ((object)value != (object)this._terminationPointFilter)
				{
					this._terminationPointFilter = value;
					OnParameterChanged("TerminationPointFilter");
					// Penalties for termination points change, so stored routes are discarded.
					ClearIncrementalData();
				}
			}
		}

		#endregion properties
	}

}
