namespace ILOG.Diagrammer.GraphLayout
{
    using System;
    using System.ComponentModel;

    using ILOG.Diagrammer.Design;
    using ILOG.Diagrammer.GraphLayout.Internal;

    /// <summary>
    /// A GraphLayout subclass for computing graph layouts based on forces simulation:
    /// a force is calculated between each pair of connected nodes and between all
    /// nodes.
    /// </summary>
    [ProvideProperty("PreferredLength", typeof(ILink))]
    [ProvideProperty("Fixed", typeof(GraphicObject))]
    public class ForceDirectedLayout
        : GraphLayout
    {
        private const int ITER_SMALL_EPSILON = 20;
        private const int ITER_BIG_EPSILON = 60;

        internal const int _defaultNumberOfIterations = 1000;
        internal const float _defaultConvergenceThreshold = 1.0f;
        internal const float _defaultMaxAllowedMovePerIteration = 5;
        internal const float _defaultPreferredLinksLength = 60.0f;
        internal const float _defaultPreferredIndividualLinksLength = -1.0f;
        internal const float _defaultNodeDistanceThreshold = 30;
        internal const bool _defaultIsForceFitToLayoutRegion = false;
        internal const bool _defaultRespectNodeSizes = true;
        internal const float _defaultAdditionalNodeRepulsionWeight = 0.2f;
        internal const float _defaultLinkLengthWeight = 1.0f;
        internal const int _defaultLinkStyle = 1;

        // we check after how many iterations we should redraw during animation
        private const int ANIMATION_REDRAW_RATE = 8;

        private static readonly string NO_CONVERGENCE_MESSAGE = "Cannot reach convergence";
        private const int ALLOWED_NUMBER_OF_ITERATIONS_FOR_FINETUNING = 20;

        // intrinsic layout configuration parameters
        private int _numberOfIterations;
        private float _convergenceThreshold;
        private float _maxAllowedMovePerIteration;
        private float _preferredLinksLength;
        private float _nodeDistanceThreshold;
        private bool _isForceFitToLayoutRegion;
        private bool _respectNodeSizes;
        private float _linkLengthWeight;
        private float _additionalNodeRepulsionWeight;
        private int _linkStyle;

        private IGraphModel _graphModel;
        private ForceDirectedLayoutReport _layoutReport;
        private GraphLayoutData _layoutData;
        private TopologicalData _topologicalData;
        private PositionData _positionData;

        private float[] _vectNodesDx;
        private float[] _vectNodesDy;
        private int[] _vectFromId;
        private int[] _vectToId;
        private float[] _vectWishedLength;
        private float[] _vectHalfNodeDiag;
        private float _limitedValue;

        // for measuring layout quality
        private bool _hasConverged;
        private bool _nodesAlreadyPlaced;
        private float _maxMovement;
        private static string LINK_LENGTH_PROPERTY = "PreferredLength";

        ///<summary>
        /// Creates a new instance of the ForceDirectedLayout class.
        /// </summary>
        public ForceDirectedLayout()
        {
        }

        /// <summary>
        /// Internally used for initializing instances from their constructors.
        /// </summary>
        protected internal override void Init()
        {
            base.Init();
            this._numberOfIterations = _defaultNumberOfIterations;
            this._convergenceThreshold = _defaultConvergenceThreshold;
            this._maxAllowedMovePerIteration = _defaultMaxAllowedMovePerIteration;
            this._preferredLinksLength = _defaultPreferredLinksLength;
            this._nodeDistanceThreshold = _defaultNodeDistanceThreshold;
            this._isForceFitToLayoutRegion = _defaultIsForceFitToLayoutRegion;
            this._respectNodeSizes = _defaultRespectNodeSizes;
            this._linkLengthWeight = _defaultLinkLengthWeight;
            this._additionalNodeRepulsionWeight = _defaultAdditionalNodeRepulsionWeight;
            this._linkStyle = _defaultLinkStyle;
        }

        ///<summary>
        /// Initializes a new instance of the ForceDirectedLayout class by copying the values of the members of the given
        /// ForceDirectedLayout instance to the new instance.
        /// </summary>
        /// <param name="source">The ForceDirectedLayout instance to clone.</param>
        public ForceDirectedLayout(ForceDirectedLayout source)
            : base(source)
        {
        }

        /// <summary>
        /// Returns a new instance of ForceDirectedLayout that has the same values as this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public override GraphLayout Copy()
        {
            return new ForceDirectedLayout(this);
        }

        /// <summary>
        /// Copy all property values from a ForceDirectedLayout that is not running and belongs to the
        /// same class hierarchy.
        /// </summary>
        /// <param name="source">The layout whose parameters are copied.</param>
        public override void CopyParameters(GraphLayout source)
        {
            base.CopyParameters(source);
            if (source is ForceDirectedLayout)
            {
                ForceDirectedLayout sourceLayout = (ForceDirectedLayout)source;

                this.AllowedNumberOfIterations = sourceLayout.AllowedNumberOfIterations;
                this.ConvergenceThreshold = sourceLayout.ConvergenceThreshold;
                this.MaxAllowedMovePerIteration = sourceLayout.MaxAllowedMovePerIteration;
                this.PreferredLinksLength = sourceLayout.PreferredLinksLength;
                this.NodeDistanceThreshold = sourceLayout.NodeDistanceThreshold;
                this.ForceFitToLayoutRegion = sourceLayout.ForceFitToLayoutRegion;
                this.RespectNodeSizes = sourceLayout.RespectNodeSizes;
                this.LinkLengthWeight = sourceLayout.LinkLengthWeight;
                this.AdditionalNodeRepulsionWeight = sourceLayout.AdditionalNodeRepulsionWeight;
                this.LinkStyle = sourceLayout.LinkStyle;
            }
        }

        /// <summary>
        /// Clean-up called by the connected GraphView when a new layout is attached to the view.
        /// </summary>
        public override void Detach()
        {
            base.Detach();
            this._vectNodesDx = null;
            this._vectNodesDy = null;
            this._vectFromId = null;
            this._vectToId = null;
            this._vectWishedLength = null;
            this._vectHalfNodeDiag = null;
            this._layoutData = null;
            this._topologicalData = null;
            this._positionData = null;
        }

        /// <summary>
        /// Creates a a new GraphLayoutReport instance for logging the termination status of the layout actions.
        /// This method is called internally by the runtime and should not be called by the user.
        /// </summary>
        public override GraphLayoutReport CreateLayoutReport()
        {
            return new ForceDirectedLayoutReport();
        }

        // overriden
        protected internal override bool IsLayoutOfConnectedComponentsEnabledByDefault()
        {
            return true;
        }

        /// <summary>
        /// Returns true. This layout supports the PreserveFixedNodes property.
        /// </summary>
        public override bool SupportsPreserveFixedNodes()
        {
            return true;
        }

        /// <summary>
        /// Returns true. This layout supports the LayoutRegion property.
        /// </summary>
        public override bool SupportsLayoutRegion()
        {
            return true;
        }

        /// <summary>
        /// Returns true. This layout supports the AllowedTime property.
        /// </summary>
        public override bool SupportsAllowedTime()
        {
            return true;
        }

        /// <summary>
        /// Returns true. This layout supports the StopImmediately property.
        /// </summary>
        public override bool SupportsStopImmediately()
        {
            return true;
        }

        /// <summary>
        /// Returns true. This layout supports the LayoutOfConnectedComponentsEnabled property.
        /// </summary>
        public override bool SupportsLayoutOfConnectedComponents()
        {
            return true;
        }

        /// <summary>
        /// Returns true. This layout supports the LinkConnectionBoxProvider property.
        /// </summary>
        public override bool SupportsLinkConnectionBox()
        {
            return true;
        }

        // ==========

        /// <summary>
        /// Called from GraphLayout.DoLayout.
        /// </summary>
        protected internal override void Layout()
        {
            // for animation rendering optimization
            bool redraw = false;
            this._graphModel = this.GetGraphModel();
            this._layoutReport = (ForceDirectedLayoutReport)this.GetLayoutReport();

            //1) build (model agnostic) internal data structures for later fast access
            // of all graph elements  
            this._layoutData = new GraphLayoutData(this);

            // prepare data structures
            this._layoutData.BeforeLayout(true   /* positions */,
                                          false  /* connection points */,
                                          false  /* size */,
                                          false); /* orientation */
            this._topologicalData = this._layoutData.GetTopologicalData();
            this._positionData = this._layoutData.GetPositionData();

            // check if there is a data available or if layout is simply impossible on this graph

            // fixed or void
            if (this._topologicalData == null || this._positionData == null)
                throw new GraphLayoutException("Internal error");

            // no moveable nodes
            if (this._topologicalData.IsNoMoveableNode())
            {
                this._layoutReport.Code = GraphLayoutReportCode.LayoutDone;
                return;
            }

            // no link => no force
            if (this._topologicalData.GetNumberOfLinks() < 1)
            {
                this._layoutReport.Code = GraphLayoutReportCode.LayoutDone;
                return;
            }

            // we have a data available, we can actually build internal helper data structures     
            if (this._topologicalData == null || this._positionData == null)
                throw new GraphLayoutException("could not initialize internal data");

            // as most of the job is actually to identify the fixed/moveable nodes in the
            // topological data, this method should not be called too early
            this.InitializeDataStructures();

            // 2) actually run the layout
            try
            {
                DoLayout(redraw);
            }
            finally
            { // then get rid of internal data structures of this layer
                this._layoutData = null;
                this._topologicalData = null;
                this._positionData = null;
            }
        }

        /// <summary>
        /// Called from Layout.
        /// </summary>
        private void DoLayout(bool redraw)
        {
            InternalRect rect = null;

            bool forceFitToLayoutRegion = ForceFitToLayoutRegion;
            if (forceFitToLayoutRegion)
                rect = _topologicalData.GetModifiedLayoutRegion(TranslateUtil.Rectangle2D2InternalRect(GetCalcLayoutRegion()));

            // Straight style removes existing bend points before layout, since only node positions
            // are moved.
            if (this.LinkStyle == ForceDirectedLayoutLinkStyle.Straight)
                // straight line simply means : no intermediary points => remove the ones already existing
                GraphModelUtil.DeleteIntermediatePointsOnLinks(this._graphModel,
                                                               /* GraphLayout */ this);

            // Must run before ComputeWishedLength, which reads the endpoint indices filled here.
            ComputeFromToIds();

            bool respectNodeSizes = RespectNodeSizes;
            float maxWishedLength = ComputeWishedLength(respectNodeSizes);
            // The clamp bound scales with the longest wished link length but never drops below
            // 1000; for example a longest wished length of 60 gives 4800, while 10 would give 800
            // and is raised to 1000.
            this._limitedValue = maxWishedLength * 80;
            if (this._limitedValue < 1000)
                this._limitedValue = 1000;

            // The center point is only computed when no node is fixed; with fixed nodes it stays
            // null and the fixed nodes anchor the placement.
            InternalPoint centerPoint = null;
            if (this._positionData.GetNumberOfFixedNodes() == 0)
                centerPoint = forceFitToLayoutRegion
                              ? new InternalPoint(rect.X + rect.Width * 0.5f, rect.Y + rect.Height * 0.5f)
                              : this._positionData.GetNodesBarycenter();

            // A fixed seed makes the random nudges, and therefore the layout, repeatable for the
            // same input.
            System.Random random = new System.Random(0);
            float additionalNodeRepulsionWeight = 0;

            // 1ST pass to make a "nice" layout
            int allowedNumberOfIterations = AllowedNumberOfIterations;

            // Reset once before the first pass only, so the fine-tuning pass can still report
            // convergence reached in the first pass.
            InitBeforeIterations();

            int curNumberOfIterations = DoIterations(allowedNumberOfIterations, rect, centerPoint, forceFitToLayoutRegion,
                additionalNodeRepulsionWeight, respectNodeSizes, random, redraw);

            // 2ND pass to perform some fine-tuning (of even spread if user requests it)
            additionalNodeRepulsionWeight = AdditionalNodeRepulsionWeight;
            // The second pass adds overlap repulsion for at most 20 iterations; the reported
            // iteration count comes from the first pass only.
            if (additionalNodeRepulsionWeight > 0)
                DoIterations(ALLOWED_NUMBER_OF_ITERATIONS_FOR_FINETUNING, rect, centerPoint, forceFitToLayoutRegion,
                    additionalNodeRepulsionWeight, respectNodeSizes, random, redraw);

            // Positions are written back to the graph only if the last iteration did not already
            // place them during animation.
            if (!this._nodesAlreadyPlaced)
                if (!this._positionData.PlaceNodesAtPosition(redraw, centerPoint))
                    throw new GraphLayoutException(NO_CONVERGENCE_MESSAGE);

            // Running out of iterations, time, or being stopped without meeting the convergence
            // test reports LayoutIncomplete rather than an error.
            this._layoutReport.Code = _hasConverged ? GraphLayoutReportCode.LayoutDone : GraphLayoutReportCode.LayoutIncomplete;
            this._layoutReport.SetNumberOfIterations(curNumberOfIterations);
            this._layoutReport.SetMaxMovePerIteration(this._maxMovement);
        }

        private void InitBeforeIterations()
        {
            _maxMovement = 0;
            _nodesAlreadyPlaced = false;
            _hasConverged = false;
        }

        /// <summary>
        /// Called from DoLayout
        /// </summary>
        /// <returns>The number of iterations performed.</returns>
        private int DoIterations(int allowedNumberOfIterations, InternalRect rect,
                                 InternalPoint centerPoint, bool fitToLayoutRegion, float additionalNodeRepulsionWeight,
                                 bool respectNodeSizes, System.Random random, bool redraw)
        {
            float minNodeDist = NodeDistanceThreshold;
            // Animation redraw is never enabled here, so the block guarded by it never runs and
            // nodes are only placed after the iterations.
            bool redrawAnimationEnabled = false;
            float convergenceThreshold = this.ConvergenceThreshold;
            float convergenceThreshold2 = 2 * convergenceThreshold;
            float maxAllowedMove = MaxAllowedMovePerIteration;
            float linkLengthWeight = LinkLengthWeight;

            int remainingT = 0;
            int remainingT2 = 0;

            // OK - now it is time to let the fun begin
            int currentNumberOfIterations = 0;
            while (MayContinue(currentNumberOfIterations, allowedNumberOfIterations))
            {
                this._positionData.ResetMaxMovementCounter();

                PerformOneIteration(rect, minNodeDist, fitToLayoutRegion,
                    maxAllowedMove, linkLengthWeight, additionalNodeRepulsionWeight, convergenceThreshold,
                    respectNodeSizes, random);

                // Any new iteration makes a previous animation placement stale.
                this._nodesAlreadyPlaced = false;

                this._maxMovement = this._positionData.GetMaxMovement();

                if (redrawAnimationEnabled &&
                    this._maxMovement > convergenceThreshold &&
                    (currentNumberOfIterations % ANIMATION_REDRAW_RATE == 0))
                {
                    if (!this._positionData.PlaceNodesAtPositionInAnimation(redraw, centerPoint))
                        throw new GraphLayoutException(NO_CONVERGENCE_MESSAGE);
                    this._nodesAlreadyPlaced = true;
                }

                // The report is updated every iteration so a stop by time limit or stop request
                // still reports the progress made.
                this._layoutReport.SetNumberOfIterations(currentNumberOfIterations + 1);
                this._layoutReport.SetMaxMovePerIteration(this._maxMovement);

                OnLayoutStepPerformedIfNeeded();
                ++currentNumberOfIterations;

                // is it interesting to go on
                if (this._maxMovement <= convergenceThreshold)
                {
                    // Convergence needs the maximum movement to stay at or below the threshold for
                    // more than ITER_SMALL_EPSILON consecutive iterations (22 with the value 20,
                    // since the counter is checked before it is incremented); any larger move
                    // resets the count.
                    if (remainingT > ITER_SMALL_EPSILON)
                    {
                        _hasConverged = true;
                        break;
                    }
                    ++remainingT;
                }
                else
                {
                    remainingT = 0;
                }

                // A looser second test: movement at or below twice the threshold for more than
                // ITER_BIG_EPSILON consecutive iterations (62 with the value 60) also counts as
                // converged, which ends runs that settle into small oscillations.
                if (this._maxMovement <= convergenceThreshold2)
                {
                    if (remainingT2 > ITER_BIG_EPSILON)
                    {
                        _hasConverged = true;
                        break;
                    }
                    ++remainingT2;
                }
                else
                {
                    remainingT2 = 0;
                }
            } // end of while
            return currentNumberOfIterations;
        }

        /// <summary>
        /// Called from DoIterations
        /// </summary>
        private void PerformOneIteration(
            InternalRect rect,
            float minNodeDist,
            bool fitToLayoutRegion,
            float maxAllowedMove,
            float linkLengthWeight,
            float additionalNodeRepulsionWeight,
            float convergenceThreshold,
            bool respectNodeSizes,
            System.Random random)
        {
            ComputeLinkForces(linkLengthWeight, convergenceThreshold, random);
            ComputeNodeForces(minNodeDist, additionalNodeRepulsionWeight,
                convergenceThreshold, respectNodeSizes, random);
            ApplyNodeDeplacement(rect, fitToLayoutRegion, maxAllowedMove);
        }

        // ==========
        // data structures

        private void InitializeDataStructures()
        {
            if (this._positionData == null)
                throw new GraphLayoutException("internal error 1");

            // NOTE identifying fixed node must be be prior to the LinkConnectionBox provider as this latter use this information

            if (!this._positionData.IdentifyFixedAndMoveableNodes(     /* positions */  false,
                                                                       /* size */       true)) // fix node if width==0 || height==0
                throw new GraphLayoutException("internal error 2");

            int nNodes = this._topologicalData.GetNumberOfNodes();
            int nLinks = this._topologicalData.GetNumberOfLinks();

            // Arrays are reused when the node and link counts match; the force vectors must be
            // zeroed because the damping step leaves residual forces from the previous run.
            if (this._vectNodesDx == null || nNodes != this._vectNodesDx.Length)
            {
                this._vectNodesDx = new float[nNodes];
                this._vectNodesDy = new float[nNodes];
            }
            else
            {
                for (int i = 0; i < nNodes; ++i)
                {
                    this._vectNodesDx[i] = 0;
                    this._vectNodesDy[i] = 0;
                }
            }

            if (this._vectFromId == null || nLinks != this._vectFromId.Length)
            {
                this._vectFromId = new int[nLinks];
                this._vectToId = new int[nLinks];
            }

            if (this._vectWishedLength == null || nLinks != this._vectWishedLength.Length)
                this._vectWishedLength = new float[nLinks];

            // The half-diagonal array exists only when RespectNodeSizes is on, and it is read only
            // under the same condition.
            if (RespectNodeSizes)
            {
                if (this._vectHalfNodeDiag == null || nNodes != this._vectHalfNodeDiag.Length)
                    this._vectHalfNodeDiag = new float[nNodes];
            }
        }

        // ==========
        // forces computations

        /// <summary>
        /// Called from PerformOneIteration.
        /// </summary>
        private void ComputeLinkForces(
            float linkLengthWeight,
            float convergenceThreshold,
            System.Random random)
        {
            if (linkLengthWeight == 0)
                return;
            // The weight is divided by 3 on a local copy; the LinkLengthWeight property is
            // unchanged.
            linkLengthWeight /= 3;

            int nLinks = this._topologicalData.GetNumberOfLinks();

            float distX = 0;
            float distY = 0;
            double d = 0;

            int i;
            int idFrom;
            int idTo;

            float F;
            float fX;
            float fY;

            float c = convergenceThreshold * 2;
            float absDistX, absDistY;

            for (i = 0; i < nLinks; ++i)
            {
                idFrom = this._vectFromId[i];
                idTo = this._vectToId[i];

                // Self-loops carry no length force and are skipped both here and when computing
                // wished lengths.
                if (idTo != idFrom)
                {
                    distX = this._positionData.GetDistX(idTo, idFrom);
                    distY = this._positionData.GetDistY(idTo, idFrom);

                    absDistX = distX;
                    absDistY = distY;
                    if (absDistX < 0)
                        absDistX = -absDistX;
                    if (absDistY < 0)
                        absDistY = -absDistY;


                    // Two nodes at the same position give no direction; a small random offset
                    // within plus or minus the convergence threshold separates them instead of
                    // dividing by zero.
                    if (absDistX < 1e-20f &&
                        absDistY < 1e-20f)
                    {
                        distX = GetRandomValue(c, random);
                        distY = GetRandomValue(c, random);
                    }

                    d = Math.Sqrt(distX * distX + distY * distY);

                    // Guards the division below when the random offset still yields a zero length.
                    d = (d == 0) ? 0.0001 : d;

                    // Positive when the link is shorter than wished (nodes pushed apart), negative
                    // when longer (pulled together); dividing by d makes F * distX the signed
                    // fraction of the gap along each axis.
                    F = (float)(linkLengthWeight * (this._vectWishedLength[i] - d) / d);

                    fX = LimitedValue(F * distX, this._limitedValue);
                    fY = LimitedValue(F * distY, this._limitedValue);

                    // Equal and opposite forces on both endpoints keep the pair's net push at
                    // zero.
                    this._vectNodesDx[idTo] += fX;
                    this._vectNodesDy[idTo] += fY;
                    this._vectNodesDx[idFrom] -= fX;
                    this._vectNodesDy[idFrom] -= fY;
                }
            }
        }

        /// <summary>
        /// Called from DoLayout
        /// </summary>
        private float ComputeWishedLength(bool respectNodeSizes)
        {
            int nNodes;

            if (respectNodeSizes)
            {
                nNodes = this._topologicalData.GetNumberOfNodes();
                ComputeNodeHalfDiagonals(this._vectHalfNodeDiag, nNodes);
            }

            int nLinks = this._topologicalData.GetNumberOfLinks();

            int i;
            object link;

            int idFrom;
            int idTo;

            float maxLength = 0;

            float localPreferredLength;
            float globalPreferredLength = PreferredLinksLength;

            for (i = 0; i < nLinks; ++i)
            {
                link = this._topologicalData.GetLink(i);

                idFrom = this._vectFromId[i];
                idTo = this._vectToId[i];

                if (idTo != idFrom)
                {
                    localPreferredLength = GetPreferredLength(link);
                    // A per-link length of zero or more overrides the global length; the default
                    // of -1 means unset.
                    this._vectWishedLength[i] = (localPreferredLength >= 0) ? localPreferredLength : globalPreferredLength;

                    // Adds the half diagonals so the wished length is measured between node
                    // borders instead of centers; for example 60 plus half diagonals of 20 and 30
                    // gives 110.
                    if (respectNodeSizes)
                        this._vectWishedLength[i] += (this._vectHalfNodeDiag[idFrom] + this._vectHalfNodeDiag[idTo]);

                    if (this._vectWishedLength[i] > maxLength)
                        maxLength = this._vectWishedLength[i];
                }
            }

            OnLayoutStepPerformedIfNeeded();

            return maxLength;
        }

        /// <summary>
        /// Called from DoLayout.
        /// </summary>
        private void ComputeFromToIds()
        {
            int nLinks = this._topologicalData.GetNumberOfLinks();

            {
                object link;
                for (int i = 0; i < nLinks; ++i)
                {
                    link = this._topologicalData.GetLink(i);

                    this._vectFromId[i] = this._layoutData.GetIntIdentifier(this._graphModel.GetFrom(link));
                    this._vectToId[i] = this._layoutData.GetIntIdentifier(this._graphModel.GetTo(link));
                }
            }
            OnLayoutStepPerformedIfNeeded();
        }

        // ==========

        /// <summary>
        /// Called from ComputeWishedLength.
        /// </summary>
        private void ComputeNodeHalfDiagonals(float[] vectHalfNodeDiag, int nNodes)
        {
            for (int i = 0; i < nNodes; ++i)
                vectHalfNodeDiag[i] = 0.5f * LayoutUtil.GetDiagonal(this._topologicalData.GetNode(i), this._graphModel);
        }

        /// <summary>
        /// Computes node-node force.
        /// Called from PerformOneIteration
        /// </summary>
        private void ComputeNodeForces(
            float minNodeDist,
            float additionalNodeRepulsionWeight,
            float convergenceThreshold,
            bool respectNodeSizes,
            System.Random random)
        {
            // some temporary storage
            float distX = 0;
            float distY = 0;
            float fX = 0;
            float fY = 0;
            float F;

            // compute force between the node and all others
            float nx, ny;

            double dd;
            double d;
            double len;

            // The additional repulsion weight is scaled by 1/3 in the same way as the link weight;
            // a weight of 0 (the first pass) skips the square root and the overlap force entirely.
            float w = additionalNodeRepulsionWeight / 3;
            float theshold = minNodeDist;

            float c = convergenceThreshold * 2;

            int nNodes = this._topologicalData.GetNumberOfNodes();

            for (int i = 0; i < nNodes; ++i)
            {
                nx = 0;
                ny = 0;
                for (int j = 0; j < nNodes; ++j)
                {
                    if (i != j)
                    {
                        distX = this._positionData.GetDistX(i, j);
                        distY = this._positionData.GetDistY(i, j);

                        dd = distX * distX + distY * distY;

                        // if we use enforced force then root is useless for force computation
                        if (w > 0)
                        {
                            d = System.Math.Sqrt(dd);
                            d = (d == 0) ? 0.0001 : d;

                            // additionnal repulsion
                            if (respectNodeSizes)
                                theshold = minNodeDist + this._vectHalfNodeDiag[i] + this._vectHalfNodeDiag[j];

                            if (d < theshold)
                            {
                                // Both i and j are visited in the outer loop, so each overlapping
                                // pair receives this push twice per iteration.
                                F = (float)(w * ((theshold - d) / d));

                                fX = LimitedValue(F * distX, this._limitedValue);
                                fY = LimitedValue(F * distY, this._limitedValue);

                                this._vectNodesDx[i] += fX;
                                this._vectNodesDy[i] += fY;
                                this._vectNodesDx[j] -= fX;
                                this._vectNodesDy[j] -= fY;
                            }
                        }


                        //'normal' repulsion
                        if (dd <= 1e-20f)
                        {
                            nx += GetRandomValue(c, random);
                            ny += GetRandomValue(c, random);

                            nx += distX / 3;
                            ny += distY / 3;
                        }
                        else
                        {
                            nx += LimitedValue(distX / dd, this._limitedValue);
                            ny += LimitedValue(distY / dd, this._limitedValue);
                        }
                    }
                }

                // Only the direction of the summed repulsion matters: the vector is normalized to
                // length 2 (len is half its norm), so every node gets a repulsive step of about 2
                // px regardless of how many nodes there are.
                len = nx * nx + ny * ny;

                // A node whose repulsions cancel out is nudged randomly so it does not stay stuck
                // at an equilibrium point.
                if (len <= 1e-20f)
                {
                    this._vectNodesDx[i] += GetRandomValue(c, random);
                    this._vectNodesDy[i] += GetRandomValue(c, random);
                }
                else
                {
                    len = Math.Sqrt(len) / 2;
                    if (len > 1e-20f)
                    {
                        this._vectNodesDx[i] += LimitedValue(nx / len, this._limitedValue);
                        this._vectNodesDy[i] += LimitedValue(ny / len, this._limitedValue);
                    }
                }
            }
            OnLayoutStepPerformedIfNeeded();
        }

        /// <summary>
        /// Called from ComputeLinkForces and ComputeNodeForces.
        /// </summary>
        private float LimitedValue(double val, float limitValue)
        {
            if (val > limitValue)
                return limitValue;

            if (-val > limitValue)
                return -limitValue;

            return (float)val;
        }

        /// <summary>
        /// Called from PerformOneIteration.
        /// </summary>
        private void ApplyNodeDeplacement(InternalRect rect, bool fitToLayoutRegion, float maxAllowedMove)
        {
            float moveX;
            float moveY;

            float finalX;
            float finalY;

            int numNodes = this._topologicalData.GetNumberOfNodes();

            bool preserveFixedNodes = PreserveFixedNodes;

            for (int i = 0; i < numNodes; ++i)
            {
                if (!preserveFixedNodes || !this._positionData.HasBeenIdentifiedAsFixed(i))
                {
                    // Each axis is clamped independently, so a diagonal move can reach about 1.41
                    // times MaxAllowedMovePerIteration; with the default of 5 that is about 7.07
                    // px.
                    moveX = LimitedValue(this._vectNodesDx[i], maxAllowedMove);
                    moveY = LimitedValue(this._vectNodesDy[i], maxAllowedMove);

                    finalX = this._positionData.GetXofNode(i) + moveX;
                    finalY = this._positionData.GetYofNode(i) + moveY;

                    // Clamping to the region changes the actual move, so the recorded move is
                    // recomputed from the clamped position; recording moveX/moveY would overstate
                    // movement at the border and delay convergence.
                    if (fitToLayoutRegion)
                    {
                        if (finalX < rect.X)
                            finalX = rect.X;
                        else if (finalX > rect.X + rect.Width)
                            finalX = rect.X + rect.Width;

                        if (finalY < rect.Y)
                            finalY = rect.Y;
                        else if (finalY > rect.Y + rect.Height)
                            finalY = rect.Y + rect.Height;

                        this._positionData.RecordMove(finalX - this._positionData.GetXofNode(i), finalY - this._positionData.GetYofNode(i));
                    }
                    else
                        this._positionData.RecordMove(moveX, moveY);

                    this._positionData.SetNodePosition(i, finalX, finalY);
                }
                // Forces are halved rather than cleared, so half of this iteration's push carries
                // into the next one; fixed nodes that are not moved are still damped here.
                this._vectNodesDx[i] /= 2;
                this._vectNodesDy[i] /= 2;
            }

            OnLayoutStepPerformedIfNeeded();
        }

        /// <summary>
        /// Called from ComputeLinkForces and ComputeNodeForces.
        /// </summary>
        private float GetRandomValue(float range, System.Random random)
        {
            // Uniform in [-range/2, range/2); a value of exactly zero is redrawn so the nudge
            // always separates nodes.
            float res = (float)random.NextDouble() * range - range * 0.5f;

            return (res == 0) ? GetRandomValue(range, random) : res;
        }

        ///<summary>
        /// Called from DoIterations
        /// </summary>
        private bool MayContinue(int currentNumberOfIterations, int allowedNumberOfIterations)
        {
            // Checked before every iteration, so a time limit or stop request ends the loop
            // between iterations but never partway through one.
            return currentNumberOfIterations < allowedNumberOfIterations
                && (IsLayoutTimeElapsed() == false)
                && (IsStoppedImmediately() == false);
        }

        /// <summary>
        /// Gets or sets the convergence threshold.
        /// </summary>
        /// <value>
        /// The convergence threshold. The default is 1px.
        /// </value>
        [DefaultValue(_defaultConvergenceThreshold)]
        [Localizable(false)]
        [GraphLayoutDescription("ForceDirectedLayout_ConvergenceThreshold_Description")]
        [GraphLayoutCategory("ForceDirectedLayout_Expert_Category")]
        [Browsable(true)]		
        public float ConvergenceThreshold
        {
            get
            {
                return this._convergenceThreshold;
            }
            set
            {
                // Clamped to a tiny positive value so the convergence tests and the random nudge
                // ranges stay positive.
                value = (value < 1e-20f) ? 1e-20f : value;
                if (value != this._convergenceThreshold)
                {
                    this._convergenceThreshold = value;
                    OnParameterChanged("ConvergenceThreshold");
                }
            }
        }

        ///<summary>
        /// Gets or sets the maximum number of pixels a node is allowed to move each iteration.
        /// </summary>
        /// <value>
        /// The default is 5px.
        /// </value>
        [GraphLayoutCategory("ForceDirectedLayout_Expert_Category")]
        [Localizable(false)]
        [GraphLayoutDescription("ForceDirectedLayout_MaxAllowedMovePerIteration_Description")]
        [Browsable(true)]		
        [DefaultValue(_defaultMaxAllowedMovePerIteration)]	
        public float MaxAllowedMovePerIteration
        {
            get
            {
                return this._maxAllowedMovePerIteration;
            }

            set
            {
                // Kept positive so each clamped move still has a valid range.
                if (value < 1e-20f)
                    value = 1e-20f;

                if (value != this._maxAllowedMovePerIteration)
                {
                    this._maxAllowedMovePerIteration = value;
                    OnParameterChanged("MaxAllowedMovePerIteration");
                }
            }
        }

        [Browsable(true)]
        [Localizable(false)]
        [GraphLayoutDescription("ForceDirectedLayout_ForceFitToLayoutRegion_Description")]
        [GraphLayoutCategory("ForceDirectedLayout_Layout_Category")]
        [DefaultValue(_defaultIsForceFitToLayoutRegion)]
        public virtual bool ForceFitToLayoutRegion
        {
            get
            {
                return this._isForceFitToLayoutRegion;
            }
            set
            {
                if (value != this._isForceFitToLayoutRegion)
                {
                    this._isForceFitToLayoutRegion = value;
                    OnParameterChanged("ForceFitToLayoutRegion");
                }
            }
        }

        /// <summary>
        /// Gets or sets the preferred links length. The unit is pixels.
        /// </summary>
        /// <value>
        /// The default is 60px.
        /// </value>
        [Browsable(true)]
        [Localizable(false)]
        [GraphLayoutDescription("ForceDirectedLayout_PreferredLinksLength_Description")]
        [GraphLayoutCategory("ForceDirectedLayout_Layout_Category")]
        [DefaultValue(_defaultPreferredLinksLength)]
        public virtual float PreferredLinksLength
        {
            get
            {
                return this._preferredLinksLength;
            }
            set
            {
                // Negative global lengths are stored as zero; only per-link lengths use a negative
                // value to mean unset.
                if (value < 0)
                    value = 0;

                if (value != this._preferredLinksLength)
                {
                    this._preferredLinksLength = value;
                    OnParameterChanged("PreferredLinksLength");
                }
            }
        }

        /// <summary>
        /// Sets the preferred length for a link.
        /// </summary>
        /// <param name="link">The link whose length is to be set. This method has no effect if this is an IGate.</param>
        /// <param name="length">The preferred link length. A negative value removes a previously set value.</param>
        public virtual void SetPreferredLength(object link, float length)
        {
            // Any negative length is normalized to the unset marker, so the link falls back to the
            // global length.
            if (length < 0)
                length = _defaultPreferredIndividualLinksLength;

            LayoutParametersUtil.SetLinkParameter(this, link, LINK_LENGTH_PROPERTY, length, _defaultPreferredIndividualLinksLength);
        }

        [Localizable(false)]
        [DefaultValue(_defaultPreferredIndividualLinksLength)]
        [GraphLayoutDescription("ForceDirectedLayout_PreferredLength_Link_Description")]
        [GraphLayoutCategory("GraphLayoutCategory")]
        [Browsable(true)]
        public virtual float GetPreferredLength(object link)
        {
            return LayoutParametersUtil.GetLinkParameter(this, link, LINK_LENGTH_PROPERTY,
                _defaultPreferredIndividualLinksLength);
        }

        /// <summary>
        /// Gets or sets the minimum distance (in pixel) between two nodes.
        /// </summary>
        /// <value>
        /// The default is 30px.
        /// </value>
        [Browsable(true)]
        [Localizable(false)]
        [GraphLayoutDescription("ForceDirectedLayout_NodeDistanceThreshold_Description")]
        [GraphLayoutCategory("ForceDirectedLayout_Expert_Category")]
        [DefaultValue(_defaultNodeDistanceThreshold)]
        public virtual float NodeDistanceThreshold
        {
            get
            {
                return this._nodeDistanceThreshold;
            }
            set
            {
                if (value != this._nodeDistanceThreshold)
                {
                    this._nodeDistanceThreshold = value;
                    OnParameterChanged("NodeDistanceThreshold");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to respect node sizes. This means that the minimum distance
        /// between two nodes depends on the sizes of the nodes and not only on their center positions.
        /// </summary>
        /// <value>
        /// True if the layout should take node sizes into account; false otherwise. The default
        /// value is true.
        /// </value>
        [DefaultValue(_defaultRespectNodeSizes)]
        [Localizable(false)]
        [GraphLayoutDescription("ForceDirectedLayout_RespectNodeSizes_Description")]
        [GraphLayoutCategory("ForceDirectedLayout_Layout_Category")]
        [Browsable(true)]		
        public virtual bool RespectNodeSizes
        {
            get
            {
                return this._respectNodeSizes;
            }
            set
            {
                if (value != this._respectNodeSizes)
                {
                    this._respectNodeSizes = value;
                    OnParameterChanged("RespectNodeSizes");
                }
            }
        }

        /// <summary>
        /// Gets or sets the link length weight.
        /// </summary>
        /// <value>
        /// The default is 1.0.
        /// </value>
        [Browsable(true)]
        [Localizable(false)]
        [GraphLayoutDescription("ForceDirectedLayout_LinkLengthWeight_Description")]
        [GraphLayoutCategory("ForceDirectedLayout_Expert_Category")]
        [DefaultValue(_defaultLinkLengthWeight)]
        public virtual float LinkLengthWeight
        {
            get
            {
                return this._linkLengthWeight;
            }
            set
            {
                if (value != this._linkLengthWeight)
                {
                    this._linkLengthWeight = value;
                    OnParameterChanged("LinkLengthWeight");
                }
            }
        }

        /// <summary>
        /// Gets or sets the additionnal node repulsion weight.
        /// </summary>
        /// <value>
        /// The default is 0.2.
        /// </value>
        [DefaultValue(_defaultAdditionalNodeRepulsionWeight)]
        [Localizable(false)]
        [GraphLayoutDescription("ForceDirectedLayout_AdditionalNodeRepulsionWeight_Description")]
        [GraphLayoutCategory("ForceDirectedLayout_Expert_Category")]
        [Browsable(true)]
        public virtual float AdditionalNodeRepulsionWeight
        {
            get
            {
                return this._additionalNodeRepulsionWeight;
            }
            set
            {
                if (value != this._additionalNodeRepulsionWeight)
                {
                    this._additionalNodeRepulsionWeight = value;
                    OnParameterChanged("AdditionalNodeRepulsionWeight");
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of iterations allowed.
        /// </summary>
        /// <value>
        /// The default is 1000.
        /// </value>
        [DefaultValue(_defaultNumberOfIterations)]
        [Localizable(false)]
        [GraphLayoutDescription("ForceDirectedLayout_AllowedNumberOfIterations_Description")]
        [GraphLayoutCategory("ForceDirectedLayout_Expert_Category")]
        [Browsable(true)]
        public virtual int AllowedNumberOfIterations
        {
            get
            {
                return this._numberOfIterations;
            }
            set
            {
                // Zero is allowed and skips the first pass entirely, leaving the layout reported
                // as incomplete.
                if (value < 0)
                    throw new System.ArgumentException("number of iterations cannot be negative!");

                if (this._numberOfIterations != value)
                {
                    this._numberOfIterations = value;
                    OnParameterChanged("AllowedNumberOfIterations");
                }
            }
        }

        /// <summary>
        /// Gets or sets the link style.
        /// </summary>
        /// <value>
        /// The default is Straight.
        /// </value>
        [Localizable(false)]
        [Browsable(true)]
        [GraphLayoutDescription("ForceDirectedLayout_LinkStyle_Description")]
        [GraphLayoutCategory("ForceDirectedLayout_Layout_Category")]
        [DefaultValue(ForceDirectedLayoutLinkStyle.Straight)]
        public virtual ForceDirectedLayoutLinkStyle LinkStyle
        {
            get
            {
                return (ForceDirectedLayoutLinkStyle)this._linkStyle;
            }
            set
            {
                // Only Straight and the value 0 are accepted; any other style raises an exception.
                if (value != ForceDirectedLayoutLinkStyle.Straight && (int)value != 0)
                    throw new System.ArgumentException("unsupported style option: " + (int)value);

                if ((int)value != this._linkStyle)
                {
                    this._linkStyle = (int)value;
                    OnParameterChanged("LinkStyle");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to keep the nodes in place if their
        /// <see cref="ILOG.Diagrammer.IGraphicObject.Static">Static</see> or
        /// <see cref="ILOG.Diagrammer.ILink.HasFixedEndPoints">HasFixedEndPoints</see>
        /// property is set to true.
        /// </summary>
        /// <value>
        /// True if the nodes should be kept in place if their Static or HasFixedEndPoints property is true; false otherwise. The default
        /// value is false.
        /// </value>
        [Browsable(true)]
        [Localizable(false)]
        [DefaultValue(false)]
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
        /// The maximum time in milliseconds given to the layout algorithm to compute the new graph layout.
        /// </summary>
        /// <value>
        /// -1 means "no limit". The default is 32000.
        /// </value>
        [Browsable(true)]
        [DefaultValue(32000L)]
        [Localizable(false)]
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
        /// Gets or sets a boolean value indicating whether connected components should be laid out independently.
        /// You should always set this property to true and use LayoutRegion to specify the area that should be
        /// covered by all connected components after the layout. Yet, setting this property to false makes the
        /// layout algorithm handle the graph as a whole.
        /// </summary>
        /// <value>
        /// True if connected components should be laid out independently; false otherwise. The default is true
        /// </value>
        [Localizable(false)]
        [Browsable(true)]
        [DefaultValue(true)]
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
        /// Gets or sets the ILinkConnectionBoxProvider instance to query for
        /// determining the enclosing boxes for links to respect during
        /// the layout step. Notice that their related boxes are used for their
        /// endpoints, thus one can consider that link endpoints are respected.
        /// </summary>
        /// <value>
        /// A ILinkConnectionBoxProvider instance. The default value is null meaning
        /// that link endpoints are not taken into account for the layout.
        /// </value>
        [DefaultValue((string)null)]
        [Browsable(true)]
        [Localizable(false)]
        [TypeConverter(typeof(GraphLayoutGenericProviderConverter))]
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

        /// <summary>
        /// Sets the region of the referential in which the nodes should be laid out. See LayoutRegionMode
        /// for more details.
        /// </summary>
        /// <value>
        /// The layout region region can take one of the following mode:
        /// - The origin of the LayoutRegion rectangle indicates how the resulting layout is translated after processing it. Prior
        /// to this transformation, the first layout entity (node or link) is locate at the origin of the layout coordinate system.
        /// - Its width and height indicates how the size of the resulting layout is adapted after processing it.
        /// - If its width (or height) is -1, the width (or height) of the resulting layout is that of the related connected components.
        /// - If the LayoutRegion is null, the layout uses the current width and height of each connected components.
        /// Notice that the default value is {0,0;-1,-1}, and that this can generate error if graph to layout contains
        /// more than one connected component. In that case, this value should be adjusted.
        /// </value>
        [Browsable(true)]
        [DefaultValue(typeof(Rectangle2D), "0,0,-1,-1")]
        [Localizable(false)]
        [TypeConverter(typeof(Rectangle2DConverterWithUnspecified))]
        public override Rectangle2D LayoutRegion
        {
            get
            {
                return base.LayoutRegion;
            }
            set
            {
                base.LayoutRegion = value;
            }
        }

        /// <summary>
        /// Indicates how layout should interpret its LayoutRegion property.
        /// See the description of this property for further details.
        /// The default value is LayoutRegionMode.ViewBounds.
        /// </summary>
        [Localizable(false)]
        [Browsable(true)]
        [DefaultValue(GraphLayoutRegionMode.ViewBounds)]
        public override GraphLayoutRegionMode LayoutRegionMode
        {
            get
            {
                return base.LayoutRegionMode;
            }
            set
            {
                base.LayoutRegionMode = value;
            }
        }

        // ==========
    } // ForceDirectedLayout
}
