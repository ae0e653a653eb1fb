namespace ILOG.Diagrammer.GraphLayout
{
	using System; 
	using System.Collections; 
	using System.ComponentModel;

	using ILOG.Diagrammer.GraphLayout.Internal;
	using ILOG.Diagrammer.GraphLayout.Internal.TLayout;
	using ILOG.Diagrammer.Design;

	/// <summary>
	/// A layout algorithm that presents a graph as a hierarchical layout with 
	/// the graph nodes positioned in levels and the links as trees.
	/// </summary>
	[
	ProvideProperty("LinkStyle", typeof(ILink)),
	ProvideProperty("Alignment", typeof(GraphicObject)),
	ProvideProperty("Fixed", typeof(GraphicObject)),
	ProvideProperty("RootPreference", typeof(GraphicObject))
	]
	public class TreeLayout : GraphLayout
	{
		internal string NODE_PROPERTY;
		internal string LINK_PROPERTY;

		private TreeLayoutLinkStyle _globalLinkStyle;
		private TreeLayoutConnectorStyle _connectorStyle;
		private TreeLayoutAlignment _globalAlignment;
		private TreeLayoutMode _layoutMode;
		private LayoutFlowDirection _flowDirection;
		private TreeLayoutLevelAlignment _levelAlignment;
		private float _siblingOffset;
		private float _parentChildOffset;
		private float _branchOffset;
		private float _tipOverBranchOffset;
		private float _aspectRatio;
		private float _overlapPercentage;
		private float _orthForkPercentage;
		private int _maxChildrenAngle;
		private bool _firstCircleEvenlySpacing;
		private bool _respectNodeSizes;
		private bool _incrementalMode;
		private bool _allLevelsAlternating;
		private bool _nonTreeLinksStraight;
		private InternalPoint _position;
		private bool _isRootPosition;
		private bool _isInvisibleRootUsed;
		private bool _allowStopImmediately;
		private bool _stoppedBeforeCompletion;

		private PercCompleteController _percCompleteControler;

		internal ArrayList _specRoots;
		internal ArrayList _calcRoots;
		internal ArrayList _calcForwardTreeLinks;
		internal ArrayList _calcBackwardTreeLinks;
		internal ArrayList _calcNonTreeLinks;

		private double[] _angleTransTable;

		/// <summary>
		/// The default LinkStyle. (Straight)
		/// </summary>
		internal const TreeLayoutLinkStyle _defaultLinkStyle = TreeLayoutLinkStyle.Straight;

		/// <summary>
		/// The default ConnectorStyle. (Automatic)
		/// </summary>
		internal const TreeLayoutConnectorStyle _defaultConnectorStyle = TreeLayoutConnectorStyle.Automatic;

		/// <summary>
		/// The default Alignment. (Center)
		/// </summary>
		internal const TreeLayoutAlignment _defaultAlignment = TreeLayoutAlignment.Center;

		/// <summary>
		/// The default LayoutMode. (Free)
		/// </summary>
		internal const TreeLayoutMode _defaultLayoutMode = TreeLayoutMode.Free;

		/// <summary>
		/// The default FlowDirection. (Right)
		/// </summary>
		internal const LayoutFlowDirection _defaultFlowDirection = LayoutFlowDirection.Right;

		/// <summary>
		/// The default LevelAlignment. (Center)
		/// </summary>
		internal const TreeLayoutLevelAlignment _defaultLevelAlignment = TreeLayoutLevelAlignment.Center;

		/// <summary>
		/// The default SiblingOffset. (40)
		/// </summary>
		internal const float _defaultSiblingOffset = 40;

		/// <summary>
		/// The default ParentChildOffset. (40)
		/// </summary>
		internal const float _defaultParentChildOffset = 40;

		/// <summary>
		/// The default BranchOffset. (40)
		/// </summary>
		internal const float _defaultBranchOffset = 40;

		/// <summary>
		/// The default TipOverBranchOffset. (40)
		/// </summary>
		internal const float _defaultTipOverBranchOffset = 40;

		/// <summary>
		/// The default AspectRatio. (1) 
		/// </summary>
		internal const float _defaultAspectRatio = 1;

		/// <summary>
		/// The default OverlapPercentage. (30) 
		/// </summary>
		internal const float _defaultOverlapPercentage = 30;

		/// <summary>
		/// The default OrthForkPercentage. (45) 
		/// </summary>
		internal const float _defaultOrthForkPercentage = 45;

		/// <summary>
		/// The default MaxChildrenAngle. (0) 
		/// </summary>
		internal const int _defaultMaxChildrenAngle = 0;

		/// <summary>
		/// The default FirstCircleEvenlySpacing. (false) 
		/// </summary>
		internal const bool _defaultFirstCircleEvenlySpacing = false;

		/// <summary>
		/// The default RespectNodeSizes. (true)
		/// </summary>
		internal const bool _defaultRespectNodeSizes = true;

		/// <summary>
		/// The default IncrementalMode. (true) 
		/// </summary>
		internal const bool _defaultIncrementalMode = true;

		/// <summary>
		/// The default AllLevelsAlternating. (false) 
		/// </summary>
		internal const bool _defaultAllLevelsAlternating = false;

		/// <summary>
		/// The default NonTreeLinksStraight. (false) 
		/// </summary>
		internal const bool _defaultNonTreeLinksStraight = false;

		#region Construction, Initialization

		/// <summary>
		/// Constructor of class TreeLayout.
		/// </summary>
		public TreeLayout() : base()
		{
		}

		/// <summary>
		/// Constructor of class TreeLayout.
		/// </summary>
		/// <param name="source">The instance that specifies the default state of the constructed object.</param>
		public TreeLayout(TreeLayout source) : base(source)
		{
		}

		/// <summary>
		/// Initialize a TreeLayout instance.
		/// </summary>
		protected internal override void Init()
		{
			base.Init();
			InitPropertiesNames();

			_globalLinkStyle = _defaultLinkStyle;
			_connectorStyle = _defaultConnectorStyle;
			_globalAlignment = _defaultAlignment;
			_layoutMode = _defaultLayoutMode;
			_flowDirection = _defaultFlowDirection;
			_levelAlignment = _defaultLevelAlignment;
			_siblingOffset = _defaultSiblingOffset;
			_parentChildOffset = _defaultParentChildOffset;
			_branchOffset = _defaultBranchOffset;
			_tipOverBranchOffset = _defaultTipOverBranchOffset;
			_aspectRatio = _defaultAspectRatio;
			_overlapPercentage = _defaultOverlapPercentage;
			_orthForkPercentage = _defaultOrthForkPercentage;
			_maxChildrenAngle = _defaultMaxChildrenAngle;
			_firstCircleEvenlySpacing = _defaultFirstCircleEvenlySpacing;
			_respectNodeSizes = _defaultRespectNodeSizes;
			_incrementalMode = _defaultIncrementalMode;
			_allLevelsAlternating = _defaultAllLevelsAlternating;
			_nonTreeLinksStraight = _defaultNonTreeLinksStraight;
			_isRootPosition = true;
			_position = null;
			_isInvisibleRootUsed = false;
			_allowStopImmediately = true;

			_specRoots = new ArrayList(3);
			_calcRoots = new ArrayList(3);
			_calcForwardTreeLinks = null;
			_calcBackwardTreeLinks = null;
			_calcNonTreeLinks = null;
		}

		private void InitPropertiesNames()
		{
			// Key names carry the instance id, so two TreeLayout instances attached to the same
			// graph keep separate per-node and per-link parameters.
			NODE_PROPERTY = "__zalmelixTreeLayoutNode" + GetInstanceId();
			LINK_PROPERTY = "__zalmelixTreeLayoutLink" + GetInstanceId();
		}

		#endregion


		/// <summary>
		/// Create and return a copy of this object.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public override GraphLayout Copy()
		{
			return new TreeLayout(this);
		}

		/// <summary>
		/// Copy this object's parameters from another object.
		/// </summary>
		/// <param name="source">The instance whose parameters are to be copied.</param>
		public override void CopyParameters(GraphLayout source)
		{
			base.CopyParameters(source);
			if (source is TreeLayout)
			{
				TreeLayout treeLayout = (TreeLayout) source;
				LinkStyle = treeLayout.LinkStyle;
				ConnectorStyle = treeLayout.ConnectorStyle;
				Alignment = treeLayout.Alignment;
				LayoutMode = treeLayout.LayoutMode;
				FlowDirection = treeLayout.FlowDirection;
				LevelAlignment = treeLayout.LevelAlignment;
				SiblingOffset = treeLayout.SiblingOffset;
				ParentChildOffset = treeLayout.ParentChildOffset;
				BranchOffset = treeLayout.BranchOffset;
				TipOverBranchOffset = treeLayout.TipOverBranchOffset;
				AspectRatio = treeLayout.AspectRatio;
				OverlapPercentage = treeLayout.OverlapPercentage;
				OrthForkPercentage = treeLayout.OrthForkPercentage;
				MaxChildrenAngle = treeLayout.MaxChildrenAngle;
				FirstCircleEvenlySpacing = treeLayout.FirstCircleEvenlySpacing;
				RespectNodeSizes = treeLayout.RespectNodeSizes;
				IncrementalMode = treeLayout.IncrementalMode;
				AllLevelsAlternating = treeLayout.AllLevelsAlternating;
				NonTreeLinksStraight = treeLayout.NonTreeLinksStraight;
				InvisibleRootUsed = treeLayout.InvisibleRootUsed;
				CategorizingLinks = treeLayout.CategorizingLinks;
			}
		}

		/// <summary>
		/// Refines the node positions and link routings of the attached graph.
		/// </summary>
		protected internal override void Layout()
		{
			bool attached = false;

			// Both flags are reset per run. MayContinue latches _stoppedBeforeCompletion once time
			// runs out or a stop is requested, so every later step is skipped.
			_stoppedBeforeCompletion = false;
			_allowStopImmediately = true;

			IGraphModel graphAcc = this.GetGraphModel();
			GraphLayoutReport report = GetLayoutReport();

			// Results from the previous run are cleared before the new run repopulates roots and
			// link categories.
			CleanCalcRoots();
			CleanCalcForwardTreeLinks();
			CleanCalcBackwardTreeLinks();
			CleanCalcNonTreeLinks();

			TGraph graph = new TGraph(this);
			OnLayoutStepPerformedIfNeeded();

			TransferLayoutOptions(graph);
			_percCompleteControler = graph.GetPercController();
			// The step estimate must be set before Attach and the algorithm steps, because those
			// steps report progress against it.
			_percCompleteControler.SetStepEstimation(graph.CalcInitPercParameter());

			graph.Attach(graphAcc);

			if (MayContinue())
			{
				TSpanTree spanningTreeAlgorithm = new TSpanTree(graph);
				spanningTreeAlgorithm.Run();
				spanningTreeAlgorithm.DisposeIt();
			}

			// With zero or one node there is nothing to arrange, but FinalPositionCorrection still
			// runs.
			if (graph.GetNumberOfNodes() > 1)
			{
				TreeLayoutMode layoutMode = LayoutMode;
				if (layoutMode == TreeLayoutMode.TipOver ||
					layoutMode == TreeLayoutMode.TipLeavesOver ||
					layoutMode == TreeLayoutMode.TipRootsOver ||
					layoutMode == TreeLayoutMode.TipRootsAndLeavesOver)
				{
					TAutoTipOver autoTipOver = new TAutoTipOver(graph);
					// The tip-over modes hand the whole coordinate pass to TAutoTipOver, which
					// receives the mode's numeric value.
					autoTipOver.Run((int)layoutMode);
					autoTipOver.DisposeIt();
				}
				else
				{
					// Each coordinate phase depends on the previous one. Once a stop is latched,
					// the remaining phases are skipped and the run is reported as
					// StoppedAndInvalid.
					if (MayContinue())
					{
						graph.CalcPrelimCoordInDirTowardsLeaves();
					}

					if (MayContinue())
					{
						graph.CalcCoords();
					}

					if (MayContinue())
					{
						graph.CalcFinalCoordInDirTowardsLeaves();
					}

					if (MayContinue())
					{
						graph.CalcFinalCoordRadial();
					}
				}
			}

			graph.FinalPositionCorrection();

			// StopImmediately is refused from here to the end of the run, so final correction,
			// detach and the final notifications cannot be cut short. It is re-enabled after the
			// report code is set.
			_allowStopImmediately = false;

			graph.Detach(attached);
			graph.Dispose();

			IncreasePercentageComplete(100);
			OnLayoutStepPerformed(false, false);
      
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

		private double _angleTransTableAspectRatio = 1;

		/// <summary>
		/// Updates the angle translation table used by the radial layout algorithm.
		/// </summary>
		/// <param name="graph">The internal graph.</param>
		private void UpdateAngleTransTable(TGraph graph)
		{
			double aspectRatio = graph.GetAspectRatio();
			// The table is rebuilt only for radial layouts and only when the ratio differs from
			// the cached one, and the cached table is pushed to each new graph. The cache starts
			// at 1, so until another ratio is used no table is pushed to the graph.
			if (graph.IsRadialLayout())
			{
				if (aspectRatio != _angleTransTableAspectRatio)
				{
					_angleTransTable = TRadial.GetEllipsoidTransTable(aspectRatio);
					_angleTransTableAspectRatio = aspectRatio;
				}
				if (_angleTransTable != null)
				{
					graph.SetAngleTranslationTable(_angleTransTable);
				}
			}
		}
    
		/// <summary>
		/// Detaches this layout algorithm from its graph.
		/// </summary>
		public override void Detach()
		{
			// Detaching drops both the user-chosen roots and all computed results, so nothing from
			// the old graph survives.
			CleanSpecRoots();
			CleanCalcRoots();
			CleanCalcForwardTreeLinks();
			CleanCalcBackwardTreeLinks();
			CleanCalcNonTreeLinks();
			base.Detach();
		}

		/// <summary>
		/// Notifies this layout algorithm that a node has been destroyed.
		/// </summary>
		/// <param name="graphModel">The underlying graph model.</param>
		/// <param name="node">The destroyed node.</param>
		public override void CleanNode(IGraphModel graphModel, object node)
		{
			base.CleanNode(graphModel, node);
			RemoveSpecRoot(node);
			RemoveCalcRoot(node);
			// Any parameters this instance still holds for the destroyed node are released, after
			// its root entries have been removed.
			TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
			if (nodeParameters != null)
			{
				nodeParameters.Dispose(this, node);
			}
		}

		/// <summary>
		/// Notifies this layout algorithm that a link has been destroyed.
		/// </summary>
		/// <param name="graphModel">The underlying graph model.</param>
		/// <param name="link">The destroyed link.</param>
		public override void CleanLink(IGraphModel graphModel, object link)
		{
			base.CleanLink(graphModel, link);
			// The link is taken out of every category list before its parameters are disposed,
			// because the removal reads those parameters' flags.
			RemoveCalcLinkFromCategory(link);
			TLinkParameters linkParameters = TLinkParameters.Get(this, link);
			if (linkParameters != null)
			{
				linkParameters.Dispose(this, link);
			}
		}

		/// <summary>
		/// Determines whether this GraphLayout instance supports the PreserveFixedNodes property.
		/// </summary>
		/// <returns>True if this GraphLayout instance supports the PreserveFixedNodes property, false otherwise.</returns>
		public override bool SupportsPreserveFixedNodes()
		{
			return true;
		}

		/// <summary>
		/// Returns true if this layout object supports the PreserveFixedLinks property, 
		/// false otherwise.
		/// </summary>
		/// <returns>True if this layout object supports the PreserveFixedLinks property, 
		/// false otherwise.</returns>
		public override bool SupportsPreserveFixedLinks()
		{
			return true;
		}

		/// <summary>
		/// Determines whether this GraphLayout instance supports the AllowedTime property.
		/// </summary>
		/// <returns>True if this GraphLayout instance supports the AllowedTime property, false otherwise.</returns>
		public override bool SupportsAllowedTime()
		{
			return true;
		}

		/// <summary>
		/// Determines whether this GraphLayout instance supports immediate stop.
		/// </summary>
		/// <returns>True if this GraphLayout instance supports immediate stop, false otherwise.</returns>
		public override bool SupportsStopImmediately()
		{
			return true;
		}

		/// <summary>
		/// Asks this GraphLayout instance to stop immediately and leave the layout in an invalid state.
		/// </summary>
		/// <returns>True if the GraphLayout instance stopped immediately, false otherwise.</returns>
		public override bool StopImmediately()
		{
			// A layout that has already stopped reports success even while stopping is currently
			// disallowed.
			if (IsStoppedImmediately())
			{
				return true;
			}
			if (!_allowStopImmediately)
			{
				return false;
			}
			return base.StopImmediately();
		}

		/// <summary>
		/// Returns true if this layout object supports the PercentageComplete property,
		/// false otherwise.
		/// </summary>
		/// <returns>True if this layout object supports the PercentageComplete property,
		/// false otherwise.</returns>
		public override bool SupportsPercentageComplete()
		{
			return true;
		}

		/// <summary>
		/// Returns true if this layout object supports the LayoutOfConnectedComponentsEnabled property, 
		/// false otherwise.
		/// </summary>
		/// <returns>True if this layout object supports the LayoutOfConnectedComponentsEnabled property, 
		/// false otherwise.</returns>
		public override bool SupportsLayoutOfConnectedComponents()
		{
			return true;
		}

		/// <summary>
		/// Returns true if this layout object supports the LinkConnectionBoxProvider property, 
		/// false otherwise.
		/// </summary>
		/// <returns>True if this layout object supports the LinkConnectionBoxProvider property, 
		/// false otherwise.</returns>
		public override bool SupportsLinkConnectionBox()
		{
			return true;
		}

		#region TreeLayout parameters

		/////////////////////////////////////////////////////////////////////////////////////
		// LinkStyle

		/// <summary>
		/// Gets/sets the default link style for links.
		/// <para>Sets the option for how a link connects to its nodes.</para>
		/// </summary>
		[ 
		Browsable(true), 
		DefaultValue(_defaultLinkStyle), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Layout_Category"), 
		GraphLayoutDescription("TreeLayout_LinkStyle_Description")
		]
		public TreeLayoutLinkStyle LinkStyle
		{
			get
			{
				return _globalLinkStyle;
			}
			set
			{
				if (!(value == TreeLayoutLinkStyle.Orthogonal ||
					value == TreeLayoutLinkStyle.Straight ||
					value == TreeLayoutLinkStyle.Mixed ||
					value == TreeLayoutLinkStyle.Automatic))
				{
					throw new ArgumentException("unsupported link style option: " + (int)value);
				}
				if (value != _globalLinkStyle)
				{
					_globalLinkStyle = value;
					OnParameterChanged("GlobalLinkStyle");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// ConnectorStyle

		/// <summary>
		/// Gets/sets the connector style option.
		/// <para>Sets the option for how a node connects to its ingoing and outgoing links.</para>
		/// </summary>
		[ 
		Browsable(true), 
		DefaultValue(_defaultConnectorStyle), 
		Localizable(false),
		GraphLayoutCategory("TreeLayout_Layout_Category"), 
		GraphLayoutDescription("TreeLayout_ConnectorStyle_Description")
		]
		public TreeLayoutConnectorStyle ConnectorStyle
		{
			get
			{
				return _connectorStyle;
			}
			set
			{  
				if (!(value == TreeLayoutConnectorStyle.Automatic ||
					value == TreeLayoutConnectorStyle.Centered ||
					value == TreeLayoutConnectorStyle.Clipped ||
					value == TreeLayoutConnectorStyle.EvenlySpaced))
				{
					throw new ArgumentException("unsupported style option: " + (int)value);
				}
				if (value != _connectorStyle)
				{
					_connectorStyle = value;
					OnParameterChanged("ConnectorStyle");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// FlowDirection

		/// <summary>
		/// Gets/sets the flow direction for this layout.
		/// <para>Sets the flow direction that the link tree graph is aligned along.</para>
		/// </summary>
		[ 
		Browsable(true), 
		DefaultValue(_defaultFlowDirection), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Layout_Category"), 
		GraphLayoutDescription("TreeLayout_FlowDirection_Description")
		]
		public LayoutFlowDirection FlowDirection
		{
			get
			{
				return _flowDirection;
			}
			set
			{
				if (!(value == LayoutFlowDirection.Left ||
					value == LayoutFlowDirection.Right ||
					value == LayoutFlowDirection.Top ||
					value == LayoutFlowDirection.Bottom))
				{
					throw new ArgumentException("unsupported flow direction option: " + (int)value);
				}
				if (value != _flowDirection)
				{
					_flowDirection = value;
					OnParameterChanged("FlowDirection");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// LayoutMode

		/// <summary>
		/// Gets/sets the layout mode for this layout.
		/// <para>Sets the mode by which nodes are positioned within the reachable part of the graph.</para>
		/// </summary>
		[ 
		Browsable(true), 
		DefaultValue(_defaultLayoutMode), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Layout_Category"), 
		GraphLayoutDescription("TreeLayout_LayoutMode_Description")
		]
		public TreeLayoutMode LayoutMode
		{
			get
			{
				return _layoutMode;
			}
			set
			{
				if (!(value == TreeLayoutMode.TipOver ||
					value == TreeLayoutMode.TipLeavesOver ||
					value == TreeLayoutMode.TipRootsOver ||
					value == TreeLayoutMode.TipRootsAndLeavesOver ||
					value == TreeLayoutMode.Free ||
					value == TreeLayoutMode.Level ||
					value == TreeLayoutMode.Radial ||
					value == TreeLayoutMode.AlternatingRadial))
				{
					throw new ArgumentException("unsupported layout mode: " + (int)value);
				}
				if (value != _layoutMode)
				{
					_layoutMode = value;
					OnParameterChanged("LayoutMode");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// IncrementalMode

		/// <summary>
		/// Gets/sets whether the layout operates in incremental mode.
		/// <para>Enables a partial layout of the attached graph so that parts
		/// that have been previously arranged using this layout are kept unchanged.</para>
		/// </summary>
		[ 
		Browsable(true), 
		DefaultValue(_defaultIncrementalMode), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Layout_Category"), 
		GraphLayoutDescription("TreeLayout_IncrementalMode_Description")
		]
		public bool IncrementalMode
		{
			get
			{
				return _incrementalMode;
			}
			set
			{
				if (value != _incrementalMode)
				{
					_incrementalMode = value;
					OnParameterChanged("IncrementalMode");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// AllLevelsAlternating

		/// <summary>
		/// Gets/sets whether all levels of a radial tree are arranged alternatingly.
		/// <para>Sets an option for a radial tree that allows nodes and children to alternate along 
		/// with links from parent to child in all levels of the tree.</para>
		/// </summary>
		[ 
		Browsable(true), 
		DefaultValue(_defaultAllLevelsAlternating), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Expert_Category"), 
		GraphLayoutDescription("TreeLayout_AllLevelsAlternating_Description")
		]
		public bool AllLevelsAlternating
		{
			get
			{
				return _allLevelsAlternating;
			}
			set
			{
				if (value != _allLevelsAlternating)
				{
					_allLevelsAlternating = value;
					OnParameterChanged("AllLevelsAlternating");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// RespectNodeSizes

		/// <summary>
		/// Gets/sets whether to use node sizes in computation or to ignore them and
    /// consider only the node positions.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(_defaultRespectNodeSizes),
		Localizable(false),
		GraphLayoutCategory("TreeLayout_Expert_Category"),
		GraphLayoutDescription("TreeLayout_RespectNodeSizes_Description")
		]
		public virtual bool RespectNodeSizes
		{
			get
			{
				return _respectNodeSizes;
			}
			set
			{
				if (value != _respectNodeSizes)
				{
					_respectNodeSizes = value;
					OnParameterChanged("RespectNodeSizes");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// LevelAlignment

		/// <summary>
		/// Gets/sets he level alignment option for this layout. Alignment along the borders
		/// or along the middle of the levels of the graph.
		/// </summary>
		[ 
		Browsable(true), 
		DefaultValue(_defaultLevelAlignment), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Layout_Category"), 
		GraphLayoutDescription("TreeLayout_LevelAlignment_Description")
		]
		public TreeLayoutLevelAlignment LevelAlignment
		{
			get
			{
				return _levelAlignment;
			}
			set
			{
				switch (value)
				{
					case TreeLayoutLevelAlignment.Center:
					case TreeLayoutLevelAlignment.North:
					case TreeLayoutLevelAlignment.South:
						break;
					default:
						throw new ArgumentException("unsupported level alignment option: " + (int)value);
				}
				if (value != _levelAlignment)
				{
					_levelAlignment = value;
					OnParameterChanged("LevelAlignment");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// Alignment

		/// <summary>
		/// Gets/sets the alignment option for this layout.
		/// <para>Sets the option for how nodes are aligned with respect to each other , with respect
		/// to their level and their parents.</para><br>&nbsp;</br>
		/// </summary>
		[
		Browsable(true),
		DefaultValue(_defaultAlignment),
		Localizable(false),
		GraphLayoutCategory("TreeLayout_Layout_Category"),
		GraphLayoutDescription("TreeLayout_Alignment_Description")
		]
		public TreeLayoutAlignment Alignment
		{
			get
			{
				return _globalAlignment;
			}
			set
			{
				switch (value)
				{
					case TreeLayoutAlignment.Center:
					case TreeLayoutAlignment.BorderCenter:
					case TreeLayoutAlignment.East:
					case TreeLayoutAlignment.West:
					case TreeLayoutAlignment.TipOver:
					case TreeLayoutAlignment.TipOverBothSides:
						break;
					default:
						// Mixed passes the check through the default branch, so the global setter
						// accepts the six per-node values plus Mixed and rejects everything else.
						if (value != TreeLayoutAlignment.Mixed)
						{
							throw new ArgumentException("unsupported alignment option: "
                + (int)value);
						}
						break;
				}
				if (value != _globalAlignment)
				{	
					_globalAlignment = value;
					OnParameterChanged("GlobalAlignment");
				}
			}
		}
		
		/////////////////////////////////////////////////////////////////////////////////////
		// SiblingOffset

		/// <summary>
		/// Gets/sets the minimum space between adjacent siblings in the same level.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(_defaultSiblingOffset),
		GraphLayoutCategory("TreeLayout_Layout_Category"),
		Localizable(false),
		GraphLayoutDescription("TreeLayout_SiblingOffset_Description")
		]
		public float SiblingOffset
		{
			get
			{
				return _siblingOffset;
			}
			set
			{
				// Zero is allowed and only negatives are rejected. AspectRatio is the exception,
				// because it must be strictly positive.
				if (value < 0)
				{
					throw new ArgumentException("negative sibling offset: " + value);
				}
				if (value != _siblingOffset)
				{
					_siblingOffset = value;
					OnParameterChanged("SiblingOffset");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// ParentChildOffset

		/// <summary>
		/// Gets/sets the minimum space between a node and its children in the next level.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(_defaultParentChildOffset),
		GraphLayoutCategory("TreeLayout_Layout_Category"),
		Localizable(false),
		GraphLayoutDescription("TreeLayout_ParentChildOffset_Description")
		]
		public float ParentChildOffset
		{
			get
			{
				return _parentChildOffset;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentException("negative parent child offset: " + value);
				}
				if (value != _parentChildOffset)
				{
					_parentChildOffset = value;
					OnParameterChanged("ParentChildOffset");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// BranchOffset

		/// <summary>
		/// Gets/sets the minimum space between adjacent branches.
		/// </summary>
		[
		Browsable(true), 
		DefaultValue(_defaultBranchOffset), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Layout_Category"), 
		GraphLayoutDescription("TreeLayout_BranchOffset_Description")
		]
		public float BranchOffset
		{
			get
			{
				return _branchOffset;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentException("negative branch offset: " + value);
				}
				if (value != _branchOffset)
				{
					_branchOffset = value;
					OnParameterChanged("BranchOffset");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// TipOverBranchOffset

		/// <summary>
		/// Gets/sets the offset between non-adjacent siblings for a TipOver layout.
		/// </summary>
		[
		Browsable(true), 
		DefaultValue(_defaultTipOverBranchOffset), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Layout_Category"), 
		GraphLayoutDescription("TreeLayout_TipOverBranchOffset_Description")
		]
		public float TipOverBranchOffset
		{
			get
			{
				return _tipOverBranchOffset;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentException("negative tip-over " +
						"branch offset: " + value);
				}
				if (value != _tipOverBranchOffset)
				{
					_tipOverBranchOffset = value;
					OnParameterChanged("TipOverBranchOffset");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// AspectRatio

		/// <summary>
		/// Gets/sets the aspect ratio of the bounding box of the graph.
		/// <para>Sets the ratio of width to height of the bounding box of the graph.
		/// This ratio is considered as a guideline for the algorithm.
		/// The resulting bounding box's ratio of width to height cannot be guaranteed to be equal to this value.</para>
		/// </summary>
		[
		Browsable(true), 
		DefaultValue(_defaultAspectRatio), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Layout_Category"), 
		GraphLayoutDescription("TreeLayout_AspectRatio_Description")
		]
		public float AspectRatio
		{
			get
			{
				return _aspectRatio;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentException("negative or zero aspect ratio: " + value);
				}
				if (value != _aspectRatio)
				{
					_aspectRatio = value;
					OnParameterChanged("AspectRatio");
				}
			}
		}

		/// <summary>
		/// Sets AspectRatio guided by a Rectangle2D. 
		/// </summary>
		/// <param name="rect">The input rectangle. If its width or height is zero,
		/// an aspect ratio of 1 is used.</param>
		public void SetAspectRatio(Rectangle2D rect)
		{
			float ratio = 1;
			// A zero width or height falls back to 1 instead of dividing by zero. A negative size
			// gives its absolute ratio, so the property's positive check always passes.
			if (rect.Height != 0 && rect.Width != 0)
			{
				ratio = rect.Width / rect.Height;
			}
			// For example, a 200 by -100 rectangle gives -2, which is stored as 2.
			AspectRatio = (ratio > 0 ? ratio : -ratio);
		}

		/// <summary>
		/// Sets AspectRatio guided by the IDiagramView. 
		/// </summary>
		/// <param name="view">The input view. If its width or height is zero,
		/// an aspect ratio of 1 is used.</param>
		public void SetAspectRatio(IDiagramView view)
		{
			float ratio = 1;
			Size2D rect = view.ViewSize;
			if (rect.Height != 0 && rect.Width != 0)
			{
				ratio = rect.Width / rect.Height;
			}
			AspectRatio = (ratio > 0 ? ratio : -ratio);
		}


		/////////////////////////////////////////////////////////////////////////////////////
		// OverlapPercentage

		/// <summary>
		/// Gets/sets the allowed amount of overlapping between subgraph boxes as a percentage, e.g.
		/// 30.0 for 30 percent.
		/// <para>Overlapping is used to make layouts more compact.
		/// Subgraphs of graphs that are separated from each other due to incoming or
		/// outgoing links to nodes of the subgraphs above are allowed to overlap each other.
		/// The overlap percentage is the maximum percentage that boxes around subgraphs are allowed to overlap</para>
		/// </summary>
		[
		Browsable(true), 
		DefaultValue(_defaultOverlapPercentage), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Expert_Category"), 
		GraphLayoutDescription("TreeLayout_OverlapPercentage_Description")
		]
		public float OverlapPercentage
		{
			get
			{
				return _overlapPercentage;
			}
			set
			{
				// The value is clamped to 0..100 instead of rejected. Out-of-range input is stored
				// as the nearest bound.
				if (value < 0)
				{
					value = 0;
				}
				if (value > 100)
				{
					value = 100;
				}
				if (value != _overlapPercentage)
				{
					_overlapPercentage = value;
					OnParameterChanged("OverlapPercentage");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// MaxChildrenAngle

		/// <summary>
		/// Gets/sets the restriction on the radial angular arrangement, in degrees,of child nodes with respect 
		/// to their parent given in degrees.
		/// <para>Use this to restrict the radial angle that is spanned by the children of each node.
		/// For instance, a value of 0 means that the angle has no restriction (360 degree), 
		/// 180 means the layout should be in a semicircle, and 360, 0 or a negative value means
		/// the restriction has no effect.</para>
		/// </summary>
		[
		Browsable(true), 
		DefaultValue(_defaultMaxChildrenAngle), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Expert_Category"), 
		GraphLayoutDescription("TreeLayout_MaxChildrenAngle_Description")
		]
		public int MaxChildrenAngle
		{
			get
			{
				return _maxChildrenAngle;
			}
			set
			{
				// Clamped to 0..360. A negative value becomes 0, which means no restriction.
				if (value < 0)
				{
					value = 0;
				}
				if (value > 360)
				{
					value = 360;
				}
				if (value != _maxChildrenAngle)
				{
					_maxChildrenAngle = value;
					OnParameterChanged("MaxChildrenAngle");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// FirstCircleEvenlySpacing

		/// <summary>
		/// Gets/sets the split of the child nodes be evenly spaced on the radial circles.
		/// </summary>
		[
		Browsable(true), 
		DefaultValue(_defaultFirstCircleEvenlySpacing), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Expert_Category"), 
		GraphLayoutDescription("TreeLayout_FirstCircleEvenlySpacing_Description")
		]
		public bool FirstCircleEvenlySpacing 
		{
			get
			{
				return _firstCircleEvenlySpacing;
			}
			set
			{
				if (value != _firstCircleEvenlySpacing)
				{
					_firstCircleEvenlySpacing = value;
					OnParameterChanged("FirstCircleEvenlySpacing");
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// OrthForkPercentage

		/// <summary>
		/// Gets/sets the percentage of the border-to-border distance of two adjacent nodes a link fork 
		/// can traverse when using orthogonal links.
		/// <para>Sets the percentage of the width or height of two adjacent nodes that
		/// a hierarchical link can shift to save space for other links with orthogonal routing.</para>
		/// </summary>
		[ 
		Browsable(true), 
		DefaultValue(_defaultOrthForkPercentage), 
		Localizable(false), 
		GraphLayoutCategory("TreeLayout_Expert_Category"), 
		GraphLayoutDescription("TreeLayout_OrthForkPercentage_Description")
		]
		public float OrthForkPercentage
		{
			get
			{
				return _orthForkPercentage;
			}
			set
			{
				// Clamped to 0..100, the same way as OverlapPercentage.
				if (value < 0)
				{
					value = 0;
				}
				if (value > 100)
				{
					value = 100;
				}
				if (value != _orthForkPercentage)
				{
					_orthForkPercentage = value;
					OnParameterChanged("OrthForkPercentage");
				}
			}
		}

		/// <summary>
		/// Gets/sets the link style for a given link.
		/// <para>Set the style for the link. If the given link is not in the
		/// attached graph, its link style is ignored by the layout process.</para>
		/// </summary>
		/// <param name="link">The input link.</param>
		/// <param name="style">Specifies the link style for the specified link.</param>
		public void SetLinkStyle(object link, TreeLayoutLinkStyle style)
		{
			LayoutParametersUtil.CheckInputLink(this, link, "input link");
			// Per-link styles accept only Orthogonal, Straight or Automatic. Mixed is valid only
			// as the global LinkStyle.
			if (!(style == TreeLayoutLinkStyle.Orthogonal ||
				style == TreeLayoutLinkStyle.Straight ||
				style == TreeLayoutLinkStyle.Automatic))
			{
				throw new ArgumentException("unsupported link style option: " + (int)style);
			}
			TLinkParameters.SetLinkStyle(this, link, (int)style);
		}

		/// <summary>
		/// Gets the link style of a link.
		/// </summary>
		/// <param name="link">The link to get the style of.</param>
		/// <returns>The link style of the link.</returns>
		[
		Browsable(true),
		DefaultValue(_defaultLinkStyle),
		Localizable(false),
		GraphLayoutCategory("GraphLayoutCategory"),
		GraphLayoutDescription("TreeLayout_LinkStyle_Link_Description")
		]
		public TreeLayoutLinkStyle GetLinkStyle(object link)
		{
			return (TreeLayoutLinkStyle)TLinkParameters.GetLinkStyle(this, link);
		}

		/// <summary>
		/// Sets the east-west arrangement of two nodes.
		/// </summary>
		/// <para>Set two nodes that should be in the same level of the tree graph, neighboring
		/// each other. The east node is positioned right of the west node, but need not 
		/// be in contact.</para>
		/// <param name="eastNode">The input node. Can be null, in which case the method has no effect on the node.</param>
		/// <param name="westNode">The input node. Can be null, in which case the method has no effect on the node.</param>
		public void SetEastWestNeighboring(object eastNode, object westNode)
		{
			if (eastNode != null) 
			{
				LayoutParametersUtil.CheckInputNode(this, eastNode, "input east node");
			}
			if (westNode != null) 
			{
				LayoutParametersUtil.CheckInputNode(this, westNode, "input west node");
			}
			// Passing the same node twice, or two nulls, changes nothing. This also stops a node
			// from becoming its own neighbour.
			if (eastNode == westNode)
			{
				return;
			}
			bool parameterChanged = false;
			if (westNode != null)
			{
				// The links are kept symmetric. If westNode's old east neighbour was some other
				// node, that node's west link is cleared so that no one-sided pair is left behind.
				object eastEast = GetEastNeighbor(westNode);
				SetEastNeighbor(westNode, eastNode);
				if (eastNode != eastEast && eastEast != null)
				{
					SetWestNeighbor(eastEast, null);
				}
				// An event is raised only when a neighbour actually changed, so reasserting an
				// existing pair stays silent.
				if (eastEast != GetEastNeighbor(westNode))
				{
					parameterChanged = true;
				}
			}
			if (eastNode != null)
			{
				object westWest = GetWestNeighbor(eastNode);
				SetWestNeighbor(eastNode, westNode);
				if (westNode != westWest && westWest != null)
				{
					SetEastNeighbor(westWest, null);
				}
				if (westWest != GetWestNeighbor(eastNode))
				{
					parameterChanged = true;
				}
			}
			if (parameterChanged)
			{
				OnParameterChanged("EastWestNeighoring");
			}
		}

		private void SetEastNeighbor(object node, object eastNeighbor)
		{
			TNodeParameters nodeParameters = TNodeParameters.GetOrAllocate(this, node);
			nodeParameters.SetEastNeighbor(eastNeighbor);
			// Per-node parameters are dropped as soon as nothing in them is needed any longer.
			// This keeps the property storage small once neighbours are cleared.
			if (!nodeParameters.IsNeeded())
			{
				nodeParameters.Dispose(this, node);
			}
		}

		private void SetWestNeighbor(object node, object westNeighbor)
		{
			TNodeParameters nodeParameters = TNodeParameters.GetOrAllocate(this, node);
			nodeParameters.SetWestNeighbor(westNeighbor);
			if (!nodeParameters.IsNeeded())
			{
				nodeParameters.Dispose(this, node);
			}
		}

		/// <summary>
		/// Set the west-to-east arrangement of two nodes, which is an equivalent of SetEastWestNeighboring.
		/// </summary>
		/// <para>Set two nodes that should be in the same level of the tree graph, neighboring
		/// each other. The east node is positioned right of the west node, but need not 
		/// be in contact.</para>
		/// <param name="westNode">The input node. Can be null, in which case the method has no effect on the node.</param>
		/// <param name="eastNode">The input node. Can be null, in which case the method has no effect on the node.</param>
		public void SetWestEastNeighboring(object westNode, object eastNode)
		{
			SetEastWestNeighboring(eastNode, westNode);
		}

		/// <summary>
		/// Gets the node that is positioned east of the given node.
		/// </summary>
		/// <param name="node">The node we are getting the east neighbor of.</param>
		/// <returns>The east neighbor or null, if no eastern neighbor determined.</returns>
		public object GetEastNeighbor(object node)
		{ 
			TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
			if (nodeParameters != null)
			{
				return nodeParameters.GetEastNeighbor();
			}
			return null;
		}

		/// <summary>
		/// Gets the node that is positioned west of the given node.
		/// </summary>
		/// <param name="node">The node we are getting the west neighbor of.</param>
		/// <returns>The west neighbor or null, if no western neighbor determined.</returns>
		public object GetWestNeighbor(object node)
		{ 
			TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
			if (nodeParameters != null)
			{
				return nodeParameters.GetWestNeighbor();
			}
			return null;
		}

		/// <summary>
		/// Specifies that the given node should be placed in the first level.
		/// </summary>
		/// <param name="node">The node to make the root.</param>
		public void SetRoot(object node)
		{
			if (node == null)
			{
				return;
			}
			// A root is a preference of 10000, the maximum. It must be set first because
			// SetRootPreference removes spec-root status for anything below 10000. It also
			// allocates the node parameters that the next line relies on.
			SetRootPreference(node, 10000);
			TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
			// Adding the same node again does not duplicate it in _specRoots or raise another
			// event.
			if (!nodeParameters.IsSpecRoot())
			{
				nodeParameters.SetSpecRoot(true);
				_specRoots.Add(node);
				OnParameterChanged("Root");
			}
		}

		/// <summary>
		/// Retrieves a collection of all nodes that have been set as roots for the link tree via the SetRoot method.
		/// </summary>
		/// <returns>A collection of all the spec roots.</returns>
		public ICollection GetSpecRoots()
		{
			// Returns a fresh collection built by enumerating _specRoots. CleanSpecRoots depends
			// on this to iterate while it clears the list.
			return TranslateUtil.JavaStyleEnum2Collection(TranslateUtil.Collection2JavaStyleEnum(_specRoots));
		}

		/// <summary>
		/// Returns wether a given node has been set to be a root of the link tree via the SetRoot method.
		/// </summary>
		/// <param name="node">The node to test.</param>
		/// <returns>True, if the given node has been set to be a spec. root, false otherwise.</returns>
		public bool IsSpecRoot(object node)
		{
			if (node == null) 
			{
				return false;
			}
			TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
			if (nodeParameters == null)
			{
				return false;
			}
			return nodeParameters.IsSpecRoot();
		}

		private void RemoveSpecRoot(object node)
		{
			TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
			if (nodeParameters != null && nodeParameters.IsSpecRoot())
			{
				nodeParameters.SetSpecRoot(false);
				_specRoots.Remove(node);
			}
		}

		private void CleanSpecRoots()
		{
			// Walks the roots through the GetSpecRoots collection rather than _specRoots, then
			// clears the list once at the end. Spec-root parameters are unflagged but not
			// disposed, so the root preference is kept.
			IJavaStyleEnumerator specRoots = TranslateUtil.Collection2JavaStyleEnum(GetSpecRoots());
			while (specRoots.HasMoreElements())
			{
				object node = specRoots.NextElement();
				TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
				if (nodeParameters != null && nodeParameters.IsSpecRoot())
				{
					nodeParameters.SetSpecRoot(false);
				}
			}
			_specRoots.Clear();
		}

		/// <summary>
		/// Guarded by the calc-root flag so that a node appears in _calcRoots at most once.
		/// </summary>
		internal void AddCalcRoot(object node)
		{
			TNodeParameters nodeParameters = TNodeParameters.GetOrAllocate(this, node);
			if (!nodeParameters.IsCalcRoot())
			{
				nodeParameters.SetCalcRoot(true);
				_calcRoots.Add(node);
			}
		}

		/// <summary>
		/// Retrieves a collection of all the nodes that have actually been set as roots in the link tree layout. 
		/// </summary>
		/// <returns>A collection of all the calc roots.</returns>
		public ICollection GetCalcRoots()
		{
			return TranslateUtil.JavaStyleEnum2Collection(TranslateUtil.Collection2JavaStyleEnum(_calcRoots));
		}

		/// <summary>
		/// This method returns whether a given node has actually been chosen to be a root of the link tree layout.
		/// </summary>
		/// <param name="node">The node to test.</param>
		/// <returns>True if the given node is a calc root, false otherwise.</returns>
		public bool IsCalcRoot(object node)
		{
			if (node == null) 
			{
				return false;
			}
			TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
			if (nodeParameters == null)
			{
				return false;
			}
			return nodeParameters.IsCalcRoot();
		}

		private void RemoveCalcRoot(object node)
		{
			TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
			if (nodeParameters != null && nodeParameters.IsCalcRoot())
			{
				nodeParameters.SetCalcRoot(false);
				_calcRoots.Remove(node);
			}
		}

		private void CleanCalcRoots()
		{
			IJavaStyleEnumerator calcRoots = TranslateUtil.Collection2JavaStyleEnum(GetCalcRoots());
			while (calcRoots.HasMoreElements())
			{
				object node = calcRoots.NextElement();
				TNodeParameters nodeParameters = TNodeParameters.Get(this, node);
				if (nodeParameters != null && nodeParameters.IsCalcRoot())
				{
					nodeParameters.SetCalcRoot(false);
					// Calc roots are flagged during a run. Their parameters are disposed here only
					// when nothing else, such as a preference or a neighbour, still needs them.
					if (!nodeParameters.IsNeeded())
					{
						nodeParameters.Dispose(this, node);
					}
				}
			}
			_calcRoots.Clear();
		}

		/// <summary>
		/// Assigns a root preference to the given node. 
		/// </summary>
		/// <para>The higher the preference value is an indication for the layout algorithm to make it a root
		/// of the tree.</para>
		/// <param name="node">The node to set the root preference for.</param>
		/// <param name="preference">The root preference for the given node.</param>
		public void SetRootPreference(object node, int preference)
		{
			LayoutParametersUtil.CheckInputNode(this, node, "root node");
			// Preferences are capped at 10000. Any lower value revokes an earlier SetRoot for the
			// node.
			if (preference > 10000)
			{
				preference = 10000;
			}
			if (preference < 10000)
			{
				RemoveSpecRoot(node);
			}
			TNodeParameters.SetRootPreference(this, node, preference);
		}

		/// <summary>
		/// Gets the root preference assigned to the given node.
		/// </summary>
		/// <param name="node">The node to the get the root preference of.</param>
		/// <returns>The root preference assigned pto the given node.</returns>
		[
		Browsable(true),
		DefaultValue(-1),
		Localizable(false),
		GraphLayoutCategory("GraphLayoutCategory"),
		GraphLayoutNodeProperty,
		GraphLayoutDescription("TreeLayout_RootPreference_Node_Description")
		]
		public int GetRootPreference(object node)
		{
			return TNodeParameters.GetRootPreference(this, node);
		}

		/// <summary>
		/// Specifies the position of the tree layout.
		/// </summary>
		/// <param name="point">The input point which specifies the position of the layout.</param>
		/// <param name="isRootPosition">Determines whether the root of the layout must be positioned at the specified point or not.</param>
		public void SetPosition(Point2D point, bool isRootPosition)
		{
			InternalPoint oldPosition = _position;
			bool oldIsRootPosition = _isRootPosition;
			// A position is always stored as a new point, and setting it always clears the default
			// null state. An event is raised when the point changes, when it is first set, or when
			// only the root flag changes.
			_position = new InternalPoint(point.X, point.Y);
			_isRootPosition = isRootPosition;
			if (oldPosition != null && !(point.Equals(oldPosition)))
			{
				OnParameterChanged("Position");
			} 
			else if (oldPosition == null)
			{
				OnParameterChanged("Position");
			} 
			else if (isRootPosition != oldIsRootPosition)
			{
				OnParameterChanged("Position");
			}
		}

		/// <summary>
		/// Specifies the position of the tree layout.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(typeof(Point2D), "-Infinity,Infinity"),
		Localizable(false),
		GraphLayoutCategory("TreeLayout_Layout_Category"),
		GraphLayoutDescription("TreeLayout_Position_Description")
		]
		public Point2D Position
		{
			get
			{
				// The getter returns a copy, so changing the returned value cannot alter the
				// stored position.
				return TranslateUtil.InternalPoint2Point2D(_position != null? new InternalPoint(_position.X, _position.Y) : null);
			}
			set
			{
				InternalPoint old = _position;
				_position = new InternalPoint(value.X, value.Y);
				if (old != null && !(value.Equals(old)))
				{
					OnParameterChanged("Position");
				} 
				else if (old == null)
				{
					OnParameterChanged("Position");
				}
			}
		}

		/// <summary>
		/// Determines whether the root of the layout must be positioned at the specified point or not.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(true),
		Localizable(false),
		GraphLayoutCategory("TreeLayout_Layout_Category"),
		GraphLayoutDescription("TreeLayout_RootPosition_Description")
		]
		public bool RootPosition
		{
			get
			{
				return _isRootPosition;
			}
			set
			{
				if (value != _isRootPosition)
				{
					_isRootPosition = value;
					OnParameterChanged("RootPosition");
				}
			}
		}

		/// <summary>
		/// Determines whether a simple root is used or not.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(false),
		Localizable(false),
		GraphLayoutCategory("TreeLayout_Expert_Category"),
		GraphLayoutDescription("TreeLayout_InvisibleRootUsed_Description")
		]
		public bool InvisibleRootUsed
		{
			get
			{
				return _isInvisibleRootUsed;
			}
			set
			{
				if (value != _isInvisibleRootUsed)
				{
					_isInvisibleRootUsed = value;
					OnParameterChanged("InvisibleRootUsed");
				}
			}
		}


		/// <summary>
		/// Gets/sets whether the layout algorithm should categorize the links of the network data.
		/// </summary>
		[
		Browsable(true),
		DefaultValue(false),
		Localizable(false),
		GraphLayoutCategory("TreeLayout_Expert_Category"),
		GraphLayoutDescription("TreeLayout_CategorizingLinks_Description")
		]
		public bool CategorizingLinks
		{
			get
			{
				// Categorizing is on exactly when the three category lists exist. They are always
				// created and nulled together.
				return _calcForwardTreeLinks != null;
			}
			set
			{
				if (value)
				{
					if (_calcForwardTreeLinks == null)
					{
						_calcForwardTreeLinks = new ArrayList(3);
						_calcBackwardTreeLinks = new ArrayList(3);
						_calcNonTreeLinks = new ArrayList(3);
						OnParameterChanged("CategorizingLinks");
					}
				}
				else
				{
					// Turning categorizing off first unflags and disposes the per-link parameters.
					// Nulling the lists alone would leave stale flags on the links.
					if (_calcForwardTreeLinks != null)
					{
						CleanCalcForwardTreeLinks();
						CleanCalcBackwardTreeLinks();
						CleanCalcNonTreeLinks();
						_calcForwardTreeLinks = null;
						_calcBackwardTreeLinks = null;
						_calcNonTreeLinks = null;
						OnParameterChanged("CategorizingLinks");
					}
				}
			}
		}

		internal void AddCalcForwardTreeLink(object link)
		{
			// While categorizing is off, this adds nothing and allocates no link parameters.
			if (_calcForwardTreeLinks != null)
			{
				TLinkParameters linkParameters = TLinkParameters.GetOrAllocate(this, link);
				linkParameters.SetCalcForwardTreeLink(true);
				_calcForwardTreeLinks.Add(link);
			}
		}
		
		/// <summary>
		/// Retrieves an Enumeration object containing all the link tree forward tree links
		/// from the computed categorization of the links in the attached graph.
		/// </summary>
		public ICollection GetCalcForwardTreeLinks()
		{
			if (_calcForwardTreeLinks == null)
			{
				return TranslateUtil.JavaStyleEnum2Collection(LayoutUtil.GetVoidEnumeration());
			}
			return TranslateUtil.JavaStyleEnum2Collection(TranslateUtil.Collection2JavaStyleEnum(_calcForwardTreeLinks));
		}

		private void CleanCalcForwardTreeLinks()
		{
			if (_calcForwardTreeLinks != null)
			{
				IJavaStyleEnumerator calcForwardTreeLinks = TranslateUtil.Collection2JavaStyleEnum(_calcForwardTreeLinks);
				while (calcForwardTreeLinks.HasMoreElements())
				{
					object link = calcForwardTreeLinks.NextElement();
					TLinkParameters linkParameters = TLinkParameters.Get(this, link);
					if (linkParameters != null && linkParameters.IsCalcForwardTreeLink())
					{
						linkParameters.SetCalcForwardTreeLink(false);
						if (!linkParameters.IsNeeded())
						{
							linkParameters.Dispose(this, link);
						}
					}
				}
				_calcForwardTreeLinks.Clear();
			}
		}

		internal void AddCalcBackwardTreeLink(object link)
		{
			if (_calcBackwardTreeLinks != null)
			{
				TLinkParameters linkParameters = TLinkParameters.GetOrAllocate(this, link);
				linkParameters.SetCalcBackwardTreeLink(true);
				_calcBackwardTreeLinks.Add(link);
			}
		}
		
		/// <summary>
		/// Retrieves an Enumeration object containing all the link tree backward tree links
		/// from the computed categorization of the links in the attached graph.
		/// </summary>
		public ICollection GetCalcBackwardTreeLinks()
		{
			if (_calcBackwardTreeLinks == null)
			{
				return TranslateUtil.JavaStyleEnum2Collection(LayoutUtil.GetVoidEnumeration());
			}
			return TranslateUtil.JavaStyleEnum2Collection(TranslateUtil.Collection2JavaStyleEnum(_calcBackwardTreeLinks));
		}

		private void CleanCalcBackwardTreeLinks()
		{
			if (_calcBackwardTreeLinks != null)
			{
				IJavaStyleEnumerator calcBackwardTreeLinks = TranslateUtil.Collection2JavaStyleEnum(_calcBackwardTreeLinks);
				while (calcBackwardTreeLinks.HasMoreElements())
				{
					object link = calcBackwardTreeLinks.NextElement();
					TLinkParameters linkParameters = TLinkParameters.Get(this, link);
					if (linkParameters != null && linkParameters.IsCalcBackwardTreeLink())
					{
						linkParameters.SetCalcBackwardTreeLink(false);
						if (!linkParameters.IsNeeded())
						{
							linkParameters.Dispose(this, link);
						}
					}
				}
				_calcBackwardTreeLinks.Clear();
			}
		}

		internal void AddCalcNonTreeLink(object link)
		{
			if (_calcNonTreeLinks != null)
			{
				TLinkParameters linkParameters = TLinkParameters.GetOrAllocate(this, link);
				linkParameters.SetCalcNonTreeLink(true);
				_calcNonTreeLinks.Add(link);
			}
		}
		
		/// <summary>
		/// Retrieves an Enumeration object containing all the link tree non-tree links
		/// from the computed categorization of the links in the attached graph.
		/// </summary>
		public ICollection GetCalcNonTreeLinks()
		{
			if (_calcNonTreeLinks == null)
			{
				return TranslateUtil.JavaStyleEnum2Collection(LayoutUtil.GetVoidEnumeration());
			}
			return TranslateUtil.JavaStyleEnum2Collection(TranslateUtil.Collection2JavaStyleEnum(_calcNonTreeLinks));
		}

		private void CleanCalcNonTreeLinks()
		{
			if (_calcNonTreeLinks != null)
			{
				IJavaStyleEnumerator calcNonTreeLinks = TranslateUtil.Collection2JavaStyleEnum(_calcNonTreeLinks);
				while (calcNonTreeLinks.HasMoreElements())
				{
					object link = calcNonTreeLinks.NextElement();
					TLinkParameters linkParameters = TLinkParameters.Get(this, link);
					if (linkParameters != null && linkParameters.IsCalcNonTreeLink())
					{
						linkParameters.SetCalcNonTreeLink(false);
						if (!linkParameters.IsNeeded())
						{
							linkParameters.Dispose(this, link);
						}
					}
				}
				_calcNonTreeLinks.Clear();
			}
		}

		private void RemoveCalcLinkFromCategory(object link)
		{
			// A null _calcNonTreeLinks means categorizing is off, so all three lists are null and
			// no link can carry a category flag.
			if (_calcNonTreeLinks != null)
			{
				TLinkParameters linkParameters = TLinkParameters.Get(this, link);
				if (linkParameters != null)
				{
					if (linkParameters.IsCalcForwardTreeLink())
					{
						linkParameters.SetCalcForwardTreeLink(false);
						_calcForwardTreeLinks.Remove(link);
					}
					if (linkParameters.IsCalcBackwardTreeLink())
					{
						linkParameters.SetCalcBackwardTreeLink(false);
						_calcBackwardTreeLinks.Remove(link);
					}
					if (linkParameters.IsCalcNonTreeLink())
					{
						linkParameters.SetCalcNonTreeLink(false);
						_calcNonTreeLinks.Remove(link);
					}
				}
			}
		}

		/// <summary>
		/// Gets/sets whether non-tree links will be routed straight without bending.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(_defaultNonTreeLinksStraight),
		Localizable(false),
		GraphLayoutCategory("TreeLayout_Expert_Category"),
		GraphLayoutDescription("TreeLayout_NonTreeLinksStraight_Description")
		]
		public bool NonTreeLinksStraight
		{
			get
			{
				return _nonTreeLinksStraight;
			}
			set
			{
				if (value != _nonTreeLinksStraight)
				{
					_nonTreeLinksStraight = value;
					OnParameterChanged("NonTreeLinksStraight");
				}
			}
		}

		/// <summary>
		/// Sets the node alignment to the constant alignment. This option is only valid if
		/// the Alignment option is set to Mixed.
		/// </summary>
		/// <param name="node">The node to set the Alignment for.</param>
		/// <param name="alignment">The ElementAlignment setting for the given node.</param>
		public void SetAlignment(object node, TreeLayoutAlignment alignment)
		{
			LayoutParametersUtil.CheckInputNode(this, node, "input node");
			switch (alignment)
			{
				case TreeLayoutAlignment.Center:
				case TreeLayoutAlignment.BorderCenter:
				case TreeLayoutAlignment.East:
				case TreeLayoutAlignment.West:
				case TreeLayoutAlignment.TipOver:
				case TreeLayoutAlignment.TipOverBothSides:
					break;
				default:
					throw new ArgumentException("unsupported alignment option: " + (int)alignment);
			}
			TNodeParameters.SetAlignment(this, node, (int)alignment);
		}

		/// <summary>
		/// Gets the alignment of a given node.
		/// </summary>
		/// <param name="node">The node to get the alignment of.</param>
		/// <returns>The alignment of the node.</returns>
		[
		Browsable(true),
		DefaultValue(_defaultAlignment),
		Localizable(false),
		GraphLayoutCategory("GraphLayoutCategory"),
		GraphLayoutNodeProperty,
		GraphLayoutDescription("TreeLayout_Alignment_Node_Description")
		]
		public TreeLayoutAlignment GetAlignment(object node)
		{
			return (TreeLayoutAlignment)TNodeParameters.GetAlignment(this, node);
		}

		#endregion

		/// <summary>
		/// Notifies this object that a step of the layout process is finished.
		/// </summary>
		public override void OnLayoutStepPerformed(bool layoutStarted, bool layoutFinished)
		{
			// The progress controller exists only after the first Layout call. Before that, only
			// the base notification runs.
			if (_percCompleteControler != null)
			{
				_percCompleteControler.NotifyPercentageComplete(this);
			}
			base.OnLayoutStepPerformed(layoutStarted, layoutFinished);
		}

		internal bool MayContinue()
		{
			// Once stopped, the flag is never recomputed within a run; only Layout resets it.
			if (!_stoppedBeforeCompletion)
			{
				_stoppedBeforeCompletion = IsLayoutTimeElapsed() || IsStoppedImmediately();
			}
			return !_stoppedBeforeCompletion;
		}

		private void TransferLayoutOptions(TGraph graph)
		{
			int layoutMode = (int)this.LayoutMode;
			// Radial modes imply level layout. AlternatingRadial is the only mode that allows
			// alternating.
			graph.SetRadialLayout(layoutMode == (int)TreeLayoutMode.Radial || layoutMode == (int)TreeLayoutMode.AlternatingRadial);
			graph.SetLevelLayout(layoutMode == (int)TreeLayoutMode.Level || graph.IsRadialLayout());
			graph.SetAllowAlternating(layoutMode == (int)TreeLayoutMode.AlternatingRadial);

			// Flow directions become graph codes: Right 0, Bottom 1, Left 2, Top 3. If a direction
			// is added to the setter check, a case must be added here too, or the graph keeps its
			// previous direction.
			switch (FlowDirection)
			{
				case LayoutFlowDirection.Left: graph.SetFlowDirection(2); break;
				case LayoutFlowDirection.Right: graph.SetFlowDirection(0); break;
				case LayoutFlowDirection.Top: graph.SetFlowDirection(3); break;
				case LayoutFlowDirection.Bottom: graph.SetFlowDirection(1); break;
			}

			switch (LevelAlignment)
			{
				// Level alignment codes are Center 0, North -1, South 1.
				case TreeLayoutLevelAlignment.Center: graph.SetLevelJustification(0); break;
				case TreeLayoutLevelAlignment.North: graph.SetLevelJustification(-1); break;
				case TreeLayoutLevelAlignment.South: graph.SetLevelJustification(1); break;
			}
			
			// Offsets map onto axes by flow direction. Horizontal flows put sibling and branch
			// spacing on axis 1 and parent-child and tip-over spacing on axis 0; vertical flows
			// swap the axes.
			switch(FlowDirection)
			{
				case LayoutFlowDirection.Left:
				case LayoutFlowDirection.Right:
					graph.SetMinDistBetweenNodes(1, SiblingOffset);
					graph.SetMinDistBetweenBranches(1, BranchOffset);
					graph.SetMinDistBetweenNodes(0, ParentChildOffset);
					graph.SetMinDistBetweenBranches(0, TipOverBranchOffset);
					break;
				case LayoutFlowDirection.Top:
				case LayoutFlowDirection.Bottom:
					graph.SetMinDistBetweenNodes(0, SiblingOffset);
					graph.SetMinDistBetweenBranches(0, BranchOffset);
					graph.SetMinDistBetweenNodes(1, ParentChildOffset);
					graph.SetMinDistBetweenBranches(1, TipOverBranchOffset);
					break;
			}

			int connectorStyle = (int) ConnectorStyle;
			// Connector style 0 (Automatic) is resolved here, not in the graph: 2 (Clipped) when
			// link clipping is enabled, otherwise 1 (Centered). The graph only ever receives a
			// concrete style.
			if (connectorStyle == 0)
			{
				if (IsClippingEnabled())
				{
					connectorStyle = 2;
				}
				else
				{
					connectorStyle = 1;
				}
			}
			graph.SetConnectorStyle(connectorStyle);
			// Percentages become fractions for the graph, for example 30 becomes 0.3. The setters
			// have already clamped them to 0..100.
			graph.SetOverlapFactor(OverlapPercentage/100);
			graph.SetOrthForkFactor(OrthForkPercentage/100);
      
			// For horizontal flows the ratio is inverted before it reaches the graph. With
			// AspectRatio 2 and FlowDirection Right, the graph gets 0.5, because the graph's tree
			// axis runs along x here.
			if (FlowDirection == LayoutFlowDirection.Left || FlowDirection == LayoutFlowDirection.Right)
			{
				graph.SetAspectRatio(1.0 / AspectRatio);
			} else 
			{
				graph.SetAspectRatio(AspectRatio);
			}

			// This must run after SetAspectRatio above, because it reads the graph's aspect ratio
			// rather than the property.
			UpdateAngleTransTable(graph);
		}

    internal virtual bool IsClippingEnabled()
    {
      return LinkClipping;
    }

		/// <summary>
		/// Gets/sets whether or not to preserve the position of fixed nodes.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(false),
		Localizable(false)
		]
		public override bool PreserveFixedNodes
		{
			get
			{
				return base.PreserveFixedNodes;
			}
			set
			{
				base.PreserveFixedNodes = value;
			}
		}

		/// <summary>
		/// Gets/sets whether or not to preserve the routing of fixed links.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(false),
		Localizable(false)
		]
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
		/// Gets/sets the time which is allowed for the layout process to run.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(32000L),
		Localizable(false)
		]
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
		/// Gets/sets whether this layout should treat different connected components of the graph separately.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(false),
		Localizable(false)
		]
		public override bool LayoutOfConnectedComponentsEnabled
		{
			get
			{
				return base.LayoutOfConnectedComponentsEnabled;
			}
			set
			{
				base.LayoutOfConnectedComponentsEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets an ILinkConnectionBoxProvider implementation that can be used to specify the
		/// size of the connection boxes of links.
		/// </summary>
		[
    Browsable(true),
		DefaultValue(null),
		Localizable(false)
		]
		[TypeConverter(typeof(ILOG.Diagrammer.Design.GraphLayoutGenericProviderConverter))]
		public override ILinkConnectionBoxProvider LinkConnectionBoxProvider
		{
			get
			{
				return base.LinkConnectionBoxProvider;
			}
			set
			{
				base.LinkConnectionBoxProvider = value;
			}
		}


    #region Constraints

		GraphLayoutConstraintCollection<TreeConstraint> constraints;

		/// <summary>
		/// Gets the collection of positioning constraints.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("TreeLayout_ConstraintsDescription"),
		LocalizedCategory("GraphLayout_ConstraintsCategory"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor("ILOG.Diagrammer.Design.GraphLayoutConstraintEditor, " +
					"ILOG.Diagrammer.Design, " +
					"Version=2.0.0.0, " +
					"Culture=neutral, " +
					"PublicKeyToken=7906592bc7cc7340", 
					typeof(System.Drawing.Design.UITypeEditor))
    ]
		public GraphLayoutConstraintCollection<TreeConstraint> Constraints 
    {
			get 
      {
				// The collection is created on first access. ShouldSerializeConstraints checks the
				// field, so merely reading the property does not make the designer serialize an
				// empty collection.
				if (constraints == null) 
        {
					constraints = new GraphLayoutConstraintCollection<TreeConstraint>(this);
				}
				return constraints;
			}
		}

		private bool ShouldSerializeConstraints() 
    {
			return (constraints != null && constraints.Count > 0);
		}


		/// <summary>
		/// Occurs when the value of the constraints property has changed.
		/// </summary>
		[ LocalizedCategory("PropertyChanged"),
		LocalizedDescription("TreeLayout_ConstraintsChangedDescription")]
		public event EventHandler ConstraintsChanged;
		/// <summary>
		/// Raises the ConstraintsChanged event.
		/// </summary>
		protected virtual void OnConstraintsChanged() 
    {
			if(ConstraintsChanged != null) ConstraintsChanged(this, EventArgs.Empty);
		}

    #endregion
  
  }
}
