/*
 * Holds the settings of a link layout that reroutes links, checks them, and hands the actual
 * routing to a ShortLinkAlgorithm that Init creates with a reference back to this layout. Global
 * settings live in private fields. Each setter checks the value, stores it only when it differs,
 * and then raises OnParameterChanged. Per-link and per-node overrides are stored through
 * LayoutParametersUtil under the string keys declared below, and the class constants serve as
 * their fallbacks. Global enum settings accept a Mixed value that the per-object setters reject;
 * when a global point mode is Mixed, IsFromPointFixed and IsToPointFixed read the per-link value.
 * Layout, StopImmediately, GetAuxiliaryLongLinkLayout and the LinkStyle setter use the algorithm
 * without a null check, so Init must have run first; Detach alone tolerates a missing algorithm.
 */
using System;
using System.ComponentModel;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.GraphLayout.Internal.SLLayout;

namespace ILOG.Diagrammer.GraphLayout {

    ///<exclude/>
    [ProvideProperty("ConnectorStyle", typeof(GraphicObject))]
    [ProvideProperty("IncrementalUnmodifiedLinkReshapeMode", typeof(ILink))]
    [ProvideProperty("Fixed", typeof(GraphicObject))]
    [ProvideProperty("LinkStyle", typeof(ILink))]
    [ProvideProperty("OriginPointMode", typeof(ILink))]
    [ProvideProperty("DestinationPointMode", typeof(ILink))]
    [ProvideProperty("IncrementalModifiedLinkReshapeMode", typeof(ILink))]
    public class ShortLinkLayout : GraphLayout {

        /// <summary>
        /// These constants have three roles: Init copies them into the fields, several DefaultValue
        /// attributes refer to them, and the per-object getters pass them as the value used when
        /// nothing is stored. Enum defaults are cast to int because the matching fields are ints.
        /// </summary>
        internal const int _defaultGlobalLinkStyle = (int) LinkLayoutLinkStyle.Orthogonal;

        /// <summary>
        /// Init assigns this literal straight to _globalSelfLinkStyle without going through the
        /// SelfLinkStyle setter. That setter admits only TwoBendsOrthogonal and
        /// ThreeBendsOrthogonal.
        /// </summary>
        internal const int _defaultGlobalSelfLinkStyle = 5;

        /// <summary>
        /// With Free as the global origin mode, IsFromPointFixed treats a link's origin as fixed
        /// only when the graph model reports a pinned connection point at that end.
        /// </summary>
        internal const int _defaultOriginPointMode = (int) ConnectionPointMode.Free;

        /// <summary>
        /// This is the destination-side counterpart of _defaultOriginPointMode. IsToPointFixed
        /// relies on it in the same way.
        /// </summary>
        internal const int _defaultDestinationPointMode = (int) ConnectionPointMode.Free;

        /// <summary>
        /// This is also the fallback that GetConnectorStyle returns for a node that has no stored
        /// connector style.
        /// </summary>
        internal const int _defaultGlobalConnectorStyle = (int)
            ShortLinkLayoutConnectorStyle.Automatic;

        /// <summary>
        /// Unmodified and modified links get different defaults, so in incremental mode untouched
        /// links keep their shape type while edited links may be reshaped freely.
        /// GetIncrementalUnmodifiedLinkReshapeMode also returns this value for a link with no
        /// stored value.
        /// </summary>
        internal const int _defaultIncrementalUnmodifiedLinkReshapeMode = (int)
            ShortLinkLayoutLinkReshapeMode.FixedShapeType;

        /// <summary>
        /// This is the fallback returned by GetIncrementalModifiedLinkReshapeMode for a link with
        /// no stored reshape mode.
        /// </summary>
        internal const int _defaultIncrementalModifiedLinkReshapeMode = (int)
            ShortLinkLayoutLinkReshapeMode.Free;

        /// <summary>
        /// The EvenlySpacedConnectorMarginRatio setter rejects only negative values, so zero and
        /// this default are both valid.
        /// </summary>
        internal const float _defaultEvenlySpacedPinsMarginRatio = 0.5f;

        internal const int _defaultLinkBundlesMode = (int)
            ShortLinkLayoutLinkBundlesMode.ImprovedFirstLastSegment;

        internal const float _defaultMinFinalSegment = 10f;

        /// <summary>
        /// The BypassDistance setter has no range check, so this negative default and any other
        /// float value can be stored.
        /// </summary>
        internal const float _defaultBypassDistance = -1.0f;

        internal const float _defaultLinkOffset = 2f;

        internal const float _defaultLinkNodePenalty = 1f;

        internal const float _defaultLinkLinkPenalty = 1f;

        /// <summary>
        /// The AllowedNumberOfIterations setter rejects negative values but accepts zero.
        /// </summary>
        internal const int _defaultNumberOfIterations = 3;

        internal const bool _defaultSameShapeForMultipleLinks = false;

        internal const bool _defaultIncrementalMode = false;

        internal const bool _defaultInterGraphLinksMode = true;

        internal const bool _defaultCombinedInterGraphLinksMode = true;

        internal const bool _defaultLinkOverlapNodesForbidden = false;

        /// <summary>
        /// Enum-valued settings are held as plain ints. The getters cast them back to the enum
        /// type, and the setters compare the new value with the stored one as ints.
        /// </summary>
        private int _globalLinkStyle;

        private int _globalSelfLinkStyle;

        private int _originPointMode;

        private int _destinationPointMode;

        private int _globalConnectorStyle;

        /// <summary>
        /// The ratio is always zero or more, because its setter throws on a negative value.
        /// </summary>
        private float _evenlySpacedPinsMarginRatio;

        private int _incrementalUnmodifiedLinkReshapeMode;

        private int _incrementalModifiedLinkReshapeMode;

        private int _linkBundlesMode;

        private float _minFinalSegment;

        private float _bypassDistance;

        private float _linkOffset;

        private float _linkNodePenalty;

        private float _linkLinkPenalty;

        /// <summary>
        /// This field is never negative, because AllowedNumberOfIterations throws on a value below
        /// zero.
        /// </summary>
        private int _numberOfIterations;

        private bool _sameShapeForMultipleLinks;

        private bool _incrementalMode;

        private bool _interGraphLinksMode;

        private bool _combinedInterGraphLinksMode;

        private bool _linkOverlapNodesForbidden;

        /// <summary>
        /// This is null until set. CopyParameters copies the reference, so two layouts copied this
        /// way share the same filter object.
        /// </summary>
        private INodeSideFilter _nodeSideFilter;

        /// <summary>
        /// This is exposed as NodeBoxProvider. It is null by default and, like the side filter,
        /// shared by reference when parameters are copied.
        /// </summary>
        private INodeBoxProvider _nodeBoxInterface;

        /// <summary>
        /// Created only in Init. Layout, StopImmediately, GetAuxiliaryLongLinkLayout and the
        /// LinkStyle setter dereference it directly; Detach is the only member that checks it for
        /// null.
        /// </summary>
        private ShortLinkAlgorithm _shortLinkAlgorithm;

        // Stores the link style for one link
        private static readonly String LINK_STYLE_PROPERTY = "LinkStyle";

        // Stores the origin point mode for one link
        private static readonly String ORIGIN_POINT_MODE_PROPERTY = "OriginPointMode";

        // Stores the destination point mode for one link
        private static readonly String DESTINATION_POINT_MODE_PROPERTY = "DestinationPointMode";

        // Stores the connector style for one node
        private static readonly String CONNECTOR_STYLE_PROPERTY = "ConnectorStyle";

        // Stores the reshape mode for one unmodified link in incremental mode
        private static readonly String INCREMENTAL_UNMODIFIED_LINK_RESHAPE_MODE_PROPERTY = "IncrementalUnmodifiedLinkReshapeMode";

        // Stores the reshape mode for one modified link in incremental mode
        private static readonly String INCREMENTAL_MODIFIED_LINK_RESHAPE_MODE_PROPERTY = "IncrementalModifiedLinkReshapeMode";

        /// <summary>
        /// This constructor does no setup of its own. The fields get their default values only when
        /// Init runs.
        /// </summary>
        public ShortLinkLayout():
            base() {
        }

        /// <summary>
        /// Resets every global setting to its class default and builds a new algorithm bound to
        /// this layout. Any algorithm created earlier is replaced without being detached here.
        /// </summary>
        protected internal override void Init() {
            // Base initialisation runs first. The assignments below then overwrite whatever values
            // the fields held before.
            base.Init();
            // Assigning the fields directly skips the setter checks and raises no change
            // notifications during initialisation.
            this._globalLinkStyle = _defaultGlobalLinkStyle;
            this._globalSelfLinkStyle = _defaultGlobalSelfLinkStyle;
            this._originPointMode = _defaultOriginPointMode;
            this._destinationPointMode = _defaultDestinationPointMode;
            this._globalConnectorStyle = _defaultGlobalConnectorStyle;
            this._incrementalUnmodifiedLinkReshapeMode = _defaultIncrementalUnmodifiedLinkReshapeMode;
            this._incrementalModifiedLinkReshapeMode = _defaultIncrementalModifiedLinkReshapeMode;
            this._evenlySpacedPinsMarginRatio = _defaultEvenlySpacedPinsMarginRatio;
            this._linkBundlesMode = _defaultLinkBundlesMode;
            this._minFinalSegment = _defaultMinFinalSegment;
            this._bypassDistance = _defaultBypassDistance;
            this._linkOffset = _defaultLinkOffset;
            this._linkNodePenalty = _defaultLinkNodePenalty;
            this._linkLinkPenalty = _defaultLinkLinkPenalty;
            this._numberOfIterations = _defaultNumberOfIterations;
            this._sameShapeForMultipleLinks = _defaultSameShapeForMultipleLinks;
            this._incrementalMode = _defaultIncrementalMode;
            this._interGraphLinksMode = _defaultInterGraphLinksMode;
            this._combinedInterGraphLinksMode = _defaultCombinedInterGraphLinksMode;
            this._linkOverlapNodesForbidden = _defaultLinkOverlapNodesForbidden;
            // The algorithm is created only after every parameter has its default, so any read of
            // this layout's settings during its construction sees those defaults.
            this._shortLinkAlgorithm = new ShortLinkAlgorithm(this);
        }

        /// <summary>
        /// Copying is left to the base constructor. Copy relies on this constructor to produce the
        /// new instance.
        /// </summary>
        public ShortLinkLayout(ShortLinkLayout source):
            base(source) {
        }

        /// <summary>
        /// Returns a new ShortLinkLayout built from this instance through the copying constructor.
        /// </summary>
        public override GraphLayout Copy() {
            return new ShortLinkLayout(this);
        }

        /// <summary>
        /// Copies the base parameters, and then, only when the source is also a ShortLinkLayout,
        /// the settings specific to this class. Per-link and per-node values stored through
        /// LayoutParametersUtil are not handled here.
        /// </summary>
        public override void CopyParameters(GraphLayout source) {
            base.CopyParameters(source);
            // For a source of any other GraphLayout type, only the base parameters are copied and
            // the settings below keep their current values.
            if(source is ShortLinkLayout) {
                ShortLinkLayout src = (ShortLinkLayout) source;

                // Values go through the public setters rather than the fields, so each one is
                // checked again and raises OnParameterChanged only where it differs from this
                // instance's current value.
                this.LinkStyle = src.LinkStyle;
                this.SelfLinkStyle = src.SelfLinkStyle;
                this.OriginPointMode = src.OriginPointMode;
                this.DestinationPointMode = src.DestinationPointMode;
                this.ConnectorStyle = src.ConnectorStyle;
                this.IncrementalUnmodifiedLinkReshapeMode = src.IncrementalUnmodifiedLinkReshapeMode;
                this.IncrementalModifiedLinkReshapeMode = src.IncrementalModifiedLinkReshapeMode;
                this.EvenlySpacedConnectorMarginRatio = src.EvenlySpacedConnectorMarginRatio;
                this.LinkBundlesMode = src.LinkBundlesMode;
                this.MinFinalSegmentLength = src.MinFinalSegmentLength;
                this.BypassDistance = src.BypassDistance;
                this.LinkOffset = src.LinkOffset;
                this.LinkToNodeCrossingPenalty = src.LinkToNodeCrossingPenalty;
                this.LinkToLinkCrossingPenalty = src.LinkToLinkCrossingPenalty;
                this.AllowedNumberOfIterations = src.AllowedNumberOfIterations;
                this.SameShapeForMultipleLinks = src.SameShapeForMultipleLinks;
                this.IncrementalMode = src.IncrementalMode;
                this.InterGraphLinksMode = src.InterGraphLinksMode;
                this.CombinedInterGraphLinksMode = src.CombinedInterGraphLinksMode;
                // Both provider references are copied as they are, so the source and this layout
                // then share the same filter and box provider objects.
                this.NodeSideFilter = src.NodeSideFilter;
                this.NodeBoxProvider = src.NodeBoxProvider;
                this.LinkOverlapNodesForbidden = src.LinkOverlapNodesForbidden;
            }
        }

        /// <summary>
        /// Detaches the algorithm before the base layout. The null check covers the case where Init
        /// never ran and no algorithm exists.
        /// </summary>
        public override void Detach() {
            if(this._shortLinkAlgorithm != null) {
                this._shortLinkAlgorithm.Detach();
            }
            // The base detach runs last, so the algorithm is already released when the base state
            // is cleared.
            base.Detach();
        }

        /// <summary>
        /// Computes the layout for the attached graph by running the algorithm, unless the global
        /// link style is the raw value 0, which the LinkStyle setter accepts.
        /// </summary>
        protected internal override void Layout() {
            // A stored link style of 0 makes Layout return at once without touching any link.
            if((int) this.LinkStyle == 0) {
                return;
            }
            // Every other accepted link style goes to the algorithm's Layout with a false
            // argument.
            this._shortLinkAlgorithm.Layout(false);
        }

        [Localizable(false), DefaultValue(_defaultLinkOverlapNodesForbidden)]
        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        [Browsable(true)]
        [GraphLayoutDescription("ShortLinkLayout_LinkOverlapNodesForbidden_Description")]
        public virtual bool LinkOverlapNodesForbidden {
            get {
                return this._linkOverlapNodesForbidden;
            }

            // This setter follows the same pattern as every other setter here: store the value and
            // notify listeners only when it actually changes, so assigning the current value
            // raises no event.
            set {
                if(value != this._linkOverlapNodesForbidden) {
                    this._linkOverlapNodesForbidden = value;
                    this.OnParameterChanged("LinkOverlapNodesForbidden");
                }
            }
        }

        /// <summary>
        /// Passes the request straight to the algorithm, so it needs Init to have run.
        /// </summary>
        public LongLinkLayout GetAuxiliaryLongLinkLayout() {
            return this._shortLinkAlgorithm.GetAuxiliaryLongLinkLayout();
        }

        [Browsable(true)]
        [GraphLayoutDescription("ShortLinkLayout_NodeBoxProvider_Description")]
        [DefaultValue(null), Localizable(false)]
        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        public virtual INodeBoxProvider NodeBoxProvider {
            get {
                return this._nodeBoxInterface;
            }
            set {
                // The value has an interface type, so != is a reference comparison. Assigning a
                // different object, even an equal one, counts as a change.
                if(this._nodeBoxInterface != value) {
                    this._nodeBoxInterface = value;
                    // Listeners receive the name "NodeBoxInterface" here, not the property name
                    // NodeBoxProvider.
                    this.OnParameterChanged("NodeBoxInterface");
                }
            }
        }

        [DefaultValue(null)]
        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        [Browsable(true)]
        [Localizable(false)]
        [GraphLayoutDescription("ShortLinkLayout_NodeSideFilter_Description")]
        public virtual INodeSideFilter NodeSideFilter {
            get {
                return this._nodeSideFilter;
            }
            set {
                if(value != this._nodeSideFilter) {
                    this._nodeSideFilter = value;
                    this.OnParameterChanged("NodeSideFilter");
                }
            }
        }

        [Localizable(false), Browsable(true), GraphLayoutDescription("ShortLinkLayout_LinkStyle_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        [DefaultValue(LinkLayoutLinkStyle.Orthogonal)]
        public LinkLayoutLinkStyle LinkStyle {
            // The stored int is cast back without any check. Only the setter and Init write to it.
            get {
                return (LinkLayoutLinkStyle) this._globalLinkStyle;
            }
            set {
                // Allowed values are Direct, Orthogonal, Mixed and the raw value 0. For example,
                // passing (LinkLayoutLinkStyle)0 succeeds, and Layout then does nothing.
                if(value != LinkLayoutLinkStyle.Direct && value != LinkLayoutLinkStyle.Orthogonal &&
                   value != LinkLayoutLinkStyle.Mixed && (int) value != 0) {
                    throw new ArgumentException("unsupported link style: " + (int) value);
                }
                // Comparing the new value with the stored int means reassigning the current style
                // neither notifies the algorithm nor raises an event.
                if((int) value != this._globalLinkStyle) {
                    this._globalLinkStyle = (int) value;
                    // The algorithm is told about this one stored value before OnParameterChanged
                    // fires, so it already knows of the switch when listeners react.
                    if(this._globalLinkStyle == 99) {
                        this._shortLinkAlgorithm.NotifyMixedLinkStyle();
                    }
                    // Listeners see the name "GlobalLinkStyle", not "LinkStyle". Several setters
                    // here use event names that differ from their property names.
                    this.OnParameterChanged("GlobalLinkStyle");
                }
            }
        }

        /// <summary>
        /// Stores a style for one link. Unlike the global setter, this one rejects Mixed, so the
        /// per-link value can only be Orthogonal, Direct or the raw value 0.
        /// </summary>
        public void SetLinkStyle(object link, LinkLayoutLinkStyle style) {
            if(style != LinkLayoutLinkStyle.Orthogonal && (int) style != 0 &&
               style != LinkLayoutLinkStyle.Direct) {
                throw new ArgumentException("unsupported link style: " + (int) style);
            }
            // The constant default is passed, not the current global LinkStyle, so
            // LayoutParametersUtil works against the same fixed fallback that GetLinkStyle uses.
            LayoutParametersUtil.SetLinkParameter(this, link, LINK_STYLE_PROPERTY,
                (int)style, _defaultGlobalLinkStyle);
        }

        [DefaultValue(LinkLayoutLinkStyle.Orthogonal), Localizable(false)]
        [Browsable(true), GraphLayoutCategory("GraphLayoutCategory")]
        [GraphLayoutDescription("ShortLinkLayout_LinkStyle_Link_Description")]
        public virtual LinkLayoutLinkStyle GetLinkStyle(object link) {
            // For a link with no stored style, this returns the constant default, whatever the
            // global LinkStyle is currently set to.
            return (LinkLayoutLinkStyle) LayoutParametersUtil.
                GetLinkParameter(this, link, LINK_STYLE_PROPERTY, _defaultGlobalLinkStyle);
        }

        [Browsable(true), Localizable(false), GraphLayoutDescription("ShortLinkLayout_SelfLinkStyle_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        [DefaultValue(ShortLinkLayoutSelfLinkStyle.TwoBendsOrthogonal)]
        public ShortLinkLayoutSelfLinkStyle SelfLinkStyle {
            get {
                return (ShortLinkLayoutSelfLinkStyle) this._globalSelfLinkStyle;
            }
            set {
                // Only the two orthogonal self-link styles are accepted; any other value throws
                // before anything is stored.
                if(value != ShortLinkLayoutSelfLinkStyle.TwoBendsOrthogonal &&
                   value != ShortLinkLayoutSelfLinkStyle.ThreeBendsOrthogonal) {
                    throw new ArgumentException("unsupported self-link style: " + (int) value);
                }
                if((int) value != this._globalSelfLinkStyle) {
                    this._globalSelfLinkStyle = (int) value;
                    this.OnParameterChanged("GlobalSelfLinkStyle");
                }
            }
        }

        [Browsable(true), Localizable(false)]
        [DefaultValue(ConnectionPointMode.Free)]
        [GraphLayoutDescription("ShortLinkLayout_OriginPointMode_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        public ConnectionPointMode OriginPointMode {
            get {
                return (ConnectionPointMode) this._originPointMode;
            }

            set {
                // All three modes are valid for the global setting. The return statement skips the
                // default branch, so a valid value never reaches the throw.
                switch(value) {
                    case ConnectionPointMode.Free:
                    case ConnectionPointMode.Fixed:
                    case ConnectionPointMode.Mixed:
                        if((int) value != this._originPointMode) {
                            this._originPointMode = (int) value;
                            this.OnParameterChanged("GlobalOriginPointMode");
                        }
                        return;
                    default:
                        // The exception names the raw int, because an invalid value may have no
                        // enum name.
                        throw new ArgumentException("Unsupported mode: " + (int) value);
                }
            }
        }

        [Browsable(true), Localizable(false)]
        [DefaultValue(ConnectionPointMode.Free)]
        [GraphLayoutDescription("ShortLinkLayout_DestinationPointMode_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        public ConnectionPointMode DestinationPointMode {
            get {
                return (ConnectionPointMode) this._destinationPointMode;
            }

            set {
                // This mirrors the OriginPointMode setter, including its acceptance of Mixed for
                // the global setting.
                switch(value) {
                    case ConnectionPointMode.Free:
                    case ConnectionPointMode.Fixed:
                    case ConnectionPointMode.Mixed:
                        if((int) value != this._destinationPointMode) {
                            this._destinationPointMode = (int) value;
                            this.OnParameterChanged("GlobalDestinationPointMode");
                        }
                        return;
                    default:
                        throw new ArgumentException("Unsupported mode: " + (int) value);
                }
            }
        }

        /// <summary>
        /// Per-link origin modes are limited to Free and Fixed. Mixed is meaningful only globally,
        /// where it makes IsFromPointFixed read this per-link value.
        /// </summary>
        public void SetOriginPointMode(object link, ConnectionPointMode mode) {
            switch(mode) {
                case ConnectionPointMode.Free:
                case ConnectionPointMode.Fixed:
                    LayoutParametersUtil.SetLinkParameter(this, link, ORIGIN_POINT_MODE_PROPERTY,
                        (int) mode, _defaultOriginPointMode);
                    break;
                default:
                    throw new ArgumentException("Unsupported mode: " + (int) mode);
            }
        }

        [DefaultValue(ConnectionPointMode.Free), Localizable(false)]
        [Browsable(true), GraphLayoutCategory("GraphLayoutCategory")]
        [GraphLayoutDescription("ShortLinkLayout_OriginPointMode_Link_Description")]
        public virtual ConnectionPointMode GetOriginPointMode(object link) {
            // A link with no stored mode yields Free. Under a global Mixed mode, such a link
            // counts as fixed only when its origin point is pinned.
            return (ConnectionPointMode) LayoutParametersUtil.
                GetLinkParameter(this, link, ORIGIN_POINT_MODE_PROPERTY, _defaultOriginPointMode);
        }

        /// <summary>
        /// Like SetOriginPointMode, this accepts only Free and Fixed and stores the value under the
        /// destination key.
        /// </summary>
        public void SetDestinationPointMode(object link, ConnectionPointMode mode) {
            switch(mode) {
                case ConnectionPointMode.Free:
                case ConnectionPointMode.Fixed:
                    LayoutParametersUtil.SetLinkParameter(this, link, DESTINATION_POINT_MODE_PROPERTY,
                        (int) mode, _defaultDestinationPointMode);
                    break;
                default:
                    throw new ArgumentException("Unsupported mode: " + (int) mode);
            }
        }

        [DefaultValue(ConnectionPointMode.Free), Localizable(false)]
        [Browsable(true), GraphLayoutCategory("GraphLayoutCategory")]
        [GraphLayoutDescription("ShortLinkLayout_DestinationPointMode_Link_Description")]
        public virtual ConnectionPointMode GetDestinationPointMode(object link) {
            // Returns Free for a link with no stored destination mode, because the constant
            // default is passed as the fallback.
            return (ConnectionPointMode) LayoutParametersUtil.
                GetLinkParameter(this, link, DESTINATION_POINT_MODE_PROPERTY, _defaultDestinationPointMode);
        }

        // Returns the actual from-point fixedness or freedom
        private bool IsFromPointFixed(object link) {
            // The global mode decides first. For example, with the global mode set to Mixed and a
            // link whose stored origin mode is Fixed, the result is true even if nothing is
            // pinned; with no stored mode, the link falls back to Free, and the pin test decides.
            switch(this.OriginPointMode) {
                case ConnectionPointMode.Free:
                    // The true argument selects the origin end; IsToPointFixed passes false for
                    // the destination end.
                    return this.GetGraphModel().HasPinnedConnectionPoint(link, true);
                case ConnectionPointMode.Fixed:
                    return true;
                case ConnectionPointMode.Mixed:
                    return this.GetOriginPointMode(link) == ConnectionPointMode.Fixed ||
                        this.GetGraphModel().HasPinnedConnectionPoint(link, true);
                default:
                    // The OriginPointMode setter and Init store only the three handled modes.
                    throw new Exception("unsupported mode: " + (int) this.OriginPointMode);
            }
        }

        // Returns the actual to-point fixedness or freedom
        private bool IsToPointFixed(object link) {
            // This follows the same decision order as IsFromPointFixed, using the destination
            // mode, the per-link destination value, and the pin test with false.
            switch(this.DestinationPointMode) {
                case ConnectionPointMode.Free:
                    return this.GetGraphModel().HasPinnedConnectionPoint(link, false);
                case ConnectionPointMode.Fixed:
                    return true;
                case ConnectionPointMode.Mixed:
                    // A per-link Fixed value or a pinned destination point makes the end fixed;
                    // either condition alone is enough.
                    return this.GetDestinationPointMode(link) == ConnectionPointMode.Fixed ||
                        this.GetGraphModel().HasPinnedConnectionPoint(link, false);
                default:
                    throw new Exception("unsupported mode: " + (int) this.DestinationPointMode);
            }
        }

        [Localizable(false), Browsable(true)]
        [DefaultValue(ShortLinkLayoutConnectorStyle.Automatic)]
        [GraphLayoutDescription("ShortLinkLayout_ConnectorStyle_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        public ShortLinkLayoutConnectorStyle ConnectorStyle {
            get {
                return (ShortLinkLayoutConnectorStyle) this._globalConnectorStyle;
            }
            set {
                // The global setting accepts Mixed in addition to the three concrete styles;
                // anything else throws.
                switch(value) {
                    case ShortLinkLayoutConnectorStyle.Automatic:
                    case ShortLinkLayoutConnectorStyle.FixedOffset:
                    case ShortLinkLayoutConnectorStyle.EvenlySpaced:
                    case ShortLinkLayoutConnectorStyle.Mixed:
                        if((int) value != this._globalConnectorStyle) {
                            this._globalConnectorStyle = (int) value;
                            this.OnParameterChanged("GlobalConnectorStyle");
                        }
                        break;
                    default:
                        throw new ArgumentException("unsupported connector style: " + (int) value);
                }
            }
        }

        /// <summary>
        /// Stores a connector style for one node. Mixed is rejected here, so a node can hold only
        /// Automatic, FixedOffset or EvenlySpaced.
        /// </summary>
        public void SetConnectorStyle(object node, ShortLinkLayoutConnectorStyle style) {
            switch(style) {
                case ShortLinkLayoutConnectorStyle.Automatic:
                case ShortLinkLayoutConnectorStyle.FixedOffset:
                case ShortLinkLayoutConnectorStyle.EvenlySpaced:
                    LayoutParametersUtil.SetNodeParameter(this, node, CONNECTOR_STYLE_PROPERTY,
                        (int) style, _defaultGlobalConnectorStyle);
                    break;
                default:
                    throw new ArgumentException("unsupported connector style: " + (int) style);
            }
        }

        [GraphLayoutDescription("ShortLinkLayout_ConnectorStyle_Node_Description")]
        [DefaultValue(ShortLinkLayoutConnectorStyle.Automatic), Localizable(false)]
        [Browsable(true), GraphLayoutCategory("GraphLayoutCategory")]
        [GraphLayoutNodeProperty]
        public ShortLinkLayoutConnectorStyle GetConnectorStyle(object node) {
            // Nodes with no stored style report Automatic, the constant default, rather than the
            // current global ConnectorStyle.
            return (ShortLinkLayoutConnectorStyle) LayoutParametersUtil.
                GetNodeParameter(this, node, CONNECTOR_STYLE_PROPERTY, _defaultGlobalConnectorStyle);
        }

        [Localizable(false), Browsable(true)]
        [DefaultValue(_defaultEvenlySpacedPinsMarginRatio)]
        [GraphLayoutDescription("ShortLinkLayout_EvenlySpacedConnectorMarginRatio_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        public float EvenlySpacedConnectorMarginRatio {
            get {
                return this._evenlySpacedPinsMarginRatio;
            }
            set {
                // Only negative values are rejected. Zero is accepted, and so is any positive
                // ratio, including values above 1.
                if(value < 0f) {
                    throw new ArgumentException("ratio cannot be negative: " + value);
                }
                if(value != this._evenlySpacedPinsMarginRatio) {
                    this._evenlySpacedPinsMarginRatio = value;
                    this.OnParameterChanged("EvenlySpacedPinsMarginRatio");
                }
            }
        }

        [GraphLayoutDescription("ShortLinkLayout_LinkBundlesMode_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        [DefaultValue(ShortLinkLayoutLinkBundlesMode.ImprovedFirstLastSegment)]
        [Browsable(true)]
        [Localizable(false)]
        public ShortLinkLayoutLinkBundlesMode LinkBundlesMode {
            get {
                return (ShortLinkLayoutLinkBundlesMode) this._linkBundlesMode;
            }

            set {
                // Allowed values are the raw value 0, FirstLastSegment and
                // ImprovedFirstLastSegment; any other value throws before the field changes.
                if((int) value != 0
                   && value != ShortLinkLayoutLinkBundlesMode.FirstLastSegment
                   && value != ShortLinkLayoutLinkBundlesMode.ImprovedFirstLastSegment) {
                    throw new ArgumentException("unsupported link bundles mode: " + (int) value);
                }
                if((int) value != this._linkBundlesMode) {
                    this._linkBundlesMode = (int) value;
                    this.OnParameterChanged("LinkBundlesMode");
                }
            }
        }

        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        [DefaultValue(_defaultIncrementalMode), Browsable(true)]
        [Localizable(false), GraphLayoutDescription("ShortLinkLayout_IncrementalMode_Description")]
        public bool IncrementalMode {
            get {
                return this._incrementalMode;
            }
            set {
                if(value != this._incrementalMode) {
                    this._incrementalMode = value;
                    this.OnParameterChanged("IncrementalMode");
                }
            }
        }

        [Localizable(false)]
        [DefaultValue(ShortLinkLayoutLinkReshapeMode.FixedShapeType)]
        [Browsable(true)]
        [GraphLayoutDescription("ShortLinkLayout_IncrementalUnmodifiedLinkReshapeMode_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        public ShortLinkLayoutLinkReshapeMode IncrementalUnmodifiedLinkReshapeMode {
            get {
                return (ShortLinkLayoutLinkReshapeMode) this._incrementalUnmodifiedLinkReshapeMode;
            }
            set {
                // All six reshape modes, including Mixed, are valid for the global setting of
                // unmodified links.
                switch(value) {
                    case ShortLinkLayoutLinkReshapeMode.Free:
                    case ShortLinkLayoutLinkReshapeMode.FixedShapeType:
                    case ShortLinkLayoutLinkReshapeMode.FixedNodeSides:
                    case ShortLinkLayoutLinkReshapeMode.FixedConnectionPoints:
                    case ShortLinkLayoutLinkReshapeMode.Fixed:
                    case ShortLinkLayoutLinkReshapeMode.Mixed:
                        if((int) value != this._incrementalUnmodifiedLinkReshapeMode) {
                            this._incrementalUnmodifiedLinkReshapeMode = (int) value;
                            this.OnParameterChanged("GlobalIncrementalUnmodifiedLinkReshapeMode");
                        }
                        break;
                    default:
                        throw new ArgumentException("unsupported mode: " + (int) value);
                }
            }
        }

        /// <summary>
        /// Per-link reshape modes exclude Mixed; the five concrete modes are stored under the
        /// unmodified-link key with FixedShapeType as the fallback.
        /// </summary>
        public void SetIncrementalUnmodifiedLinkReshapeMode(object link,
            ShortLinkLayoutLinkReshapeMode mode) {
            switch(mode) {
                case ShortLinkLayoutLinkReshapeMode.Free:
                case ShortLinkLayoutLinkReshapeMode.FixedShapeType:
                case ShortLinkLayoutLinkReshapeMode.FixedNodeSides:
                case ShortLinkLayoutLinkReshapeMode.FixedConnectionPoints:
                case ShortLinkLayoutLinkReshapeMode.Fixed:
                    LayoutParametersUtil.SetLinkParameter(this, link,
                        INCREMENTAL_UNMODIFIED_LINK_RESHAPE_MODE_PROPERTY,
                        (int) mode, _defaultIncrementalUnmodifiedLinkReshapeMode);
                    break;
                default:
                    throw new ArgumentException("unsupported mode: " + (int) mode);
            }
        }

        [DefaultValue(ShortLinkLayoutLinkReshapeMode.FixedShapeType), Localizable(false)]
        [Browsable(true), GraphLayoutCategory("GraphLayoutCategory")]
        [GraphLayoutDescription("ShortLinkLayout_IncrementalUnmodifiedLinkReshapeMode_Link_Description")]
        public ShortLinkLayoutLinkReshapeMode GetIncrementalUnmodifiedLinkReshapeMode(object link) {
            // A link with no stored value reports FixedShapeType, not the current global setting.
            return (ShortLinkLayoutLinkReshapeMode) LayoutParametersUtil.
                GetLinkParameter(this, link, INCREMENTAL_UNMODIFIED_LINK_RESHAPE_MODE_PROPERTY,
                    _defaultIncrementalUnmodifiedLinkReshapeMode);
        }

        [Localizable(false)]
        [DefaultValue(ShortLinkLayoutLinkReshapeMode.Free)]
        [Browsable(true)]
        [GraphLayoutDescription("ShortLinkLayout_IncrementalModifiedLinkReshapeMode_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        public ShortLinkLayoutLinkReshapeMode IncrementalModifiedLinkReshapeMode {
            get {
                return (ShortLinkLayoutLinkReshapeMode) this._incrementalModifiedLinkReshapeMode;
            }
            set {
                // This takes the same six modes as the unmodified-link setter, but stores them in
                // a separate field and raises its own event name.
                switch(value) {
                    case ShortLinkLayoutLinkReshapeMode.Free:
                    case ShortLinkLayoutLinkReshapeMode.FixedShapeType:
                    case ShortLinkLayoutLinkReshapeMode.FixedNodeSides:
                    case ShortLinkLayoutLinkReshapeMode.FixedConnectionPoints:
                    case ShortLinkLayoutLinkReshapeMode.Fixed:
                    case ShortLinkLayoutLinkReshapeMode.Mixed:
                        if((int) value != this._incrementalModifiedLinkReshapeMode) {
                            this._incrementalModifiedLinkReshapeMode = (int) value;
                            this.OnParameterChanged("GlobalIncrementalModifiedLinkReshapeMode");
                        }
                        break;
                    default:
                        throw new ArgumentException("unsupported mode: " + (int) value);
                }
            }
        }

        /// <summary>
        /// Like its unmodified counterpart, this rejects Mixed for a single link; the fallback here
        /// is Free.
        /// </summary>
        public void SetIncrementalModifiedLinkReshapeMode(object link, ShortLinkLayoutLinkReshapeMode mode) {
            switch(mode) {
                case ShortLinkLayoutLinkReshapeMode.Free:
                case ShortLinkLayoutLinkReshapeMode.FixedShapeType:
                case ShortLinkLayoutLinkReshapeMode.FixedNodeSides:
                case ShortLinkLayoutLinkReshapeMode.FixedConnectionPoints:
                case ShortLinkLayoutLinkReshapeMode.Fixed:
                    LayoutParametersUtil.SetLinkParameter(this, link,
                        INCREMENTAL_MODIFIED_LINK_RESHAPE_MODE_PROPERTY,
                        (int) mode, _defaultIncrementalModifiedLinkReshapeMode);
                    break;
                default:
                    throw new ArgumentException("unsupported mode: " + (int) mode);
            }
        }

        [Browsable(true)]
        [GraphLayoutDescription("ShortLinkLayout_IncrementalModifiedLinkReshapeMode_Link_Description")]
        [Localizable(false), GraphLayoutCategory("GraphLayoutCategory")]
        [DefaultValue(ShortLinkLayoutLinkReshapeMode.Free)]
        public ShortLinkLayoutLinkReshapeMode GetIncrementalModifiedLinkReshapeMode(object link) {
            // A link with no stored value reports Free, the constant default.
            return (ShortLinkLayoutLinkReshapeMode) LayoutParametersUtil.
                GetLinkParameter(this, link, INCREMENTAL_MODIFIED_LINK_RESHAPE_MODE_PROPERTY,
                    _defaultIncrementalModifiedLinkReshapeMode);
        }

        [Browsable(true), GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        [GraphLayoutDescription("ShortLinkLayout_InterGraphLinksMode_Description")]
        [DefaultValue(_defaultInterGraphLinksMode)]
        [Localizable(false)]
        public bool InterGraphLinksMode {
            get {
                return this._interGraphLinksMode;
            }
            set {
                if(value != this._interGraphLinksMode) {
                    this._interGraphLinksMode = value;
                    this.OnParameterChanged("InterGraphLinksMode");
                }
            }
        }

        [DefaultValue(_defaultCombinedInterGraphLinksMode)]
        [Localizable(false)]
        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        [Browsable(true)]
        [GraphLayoutDescription("ShortLinkLayout_CombinedInterGraphLinksMode_Description")]
        public bool CombinedInterGraphLinksMode {
            get {
                return this._combinedInterGraphLinksMode;
            }
            set {
                if(value != this._combinedInterGraphLinksMode) {
                    this._combinedInterGraphLinksMode = value;
                    this.OnParameterChanged("CombinedInterGraphLinksMode");
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(_defaultSameShapeForMultipleLinks)]
        [Localizable(false)]
        [GraphLayoutDescription("ShortLinkLayout_SameShapeForMultipleLinks_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        public bool SameShapeForMultipleLinks {
            get {
                return this._sameShapeForMultipleLinks;
            }

            set {
                if(value != this._sameShapeForMultipleLinks) {
                    this._sameShapeForMultipleLinks = value;
                    this.OnParameterChanged("SameShapeForMultipleLinks");
                }
            }
        }

        [Localizable(false), Browsable(true)]
        [DefaultValue(_defaultLinkNodePenalty)]
        [GraphLayoutDescription("ShortLinkLayout_LinkToNodeCrossingPenalty_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        public float LinkToNodeCrossingPenalty {
            get {
                return this._linkNodePenalty;
            }
            // This setter has no range check, so negative or zero penalties are stored as given.
            set {
                if(this._linkNodePenalty != value) {
                    this._linkNodePenalty = value;
                    this.OnParameterChanged("LinkToNodeCrossingPenalty");
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(_defaultLinkLinkPenalty)]
        [Localizable(false)]
        [GraphLayoutDescription("ShortLinkLayout_LinkToLinkCrossingPenalty_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        public float LinkToLinkCrossingPenalty {
            get {
                return this._linkLinkPenalty;
            }
            set {
                // Any float is accepted here as well. The only test is whether the value differs
                // from the stored one.
                if(this._linkLinkPenalty != value) {
                    this._linkLinkPenalty = value;
                    this.OnParameterChanged("LinkToLinkCrossingPenalty");
                }
            }
        }

        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        [GraphLayoutDescription("ShortLinkLayout_MinFinalSegmentLength_Description")]
        [DefaultValue(_defaultMinFinalSegment)]
        [Browsable(true)]
        [Localizable(false)]
        public float MinFinalSegmentLength {
            get {
                return this._minFinalSegment;
            }

            set {
                // Unvalidated, like the other float settings except the margin ratio.
                if(this._minFinalSegment != value) {
                    this._minFinalSegment = value;
                    this.OnParameterChanged("MinFinalSegmentLength");
                }
            }
        }

        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        [DefaultValue(_defaultBypassDistance)]
        [Browsable(true)]
        [Localizable(false)]
        [GraphLayoutDescription("ShortLinkLayout_BypassDistance_Description")]
        public float BypassDistance {
            get {
                return this._bypassDistance;
            }

            set {
                // No range check; negative values, such as the default, are accepted.
                if(this._bypassDistance != value) {
                    this._bypassDistance = value;
                    this.OnParameterChanged("BypassDistance");
                }
            }
        }

        [Localizable(false)]
        [DefaultValue(_defaultLinkOffset)]
        [Browsable(true)]
        [GraphLayoutDescription("ShortLinkLayout_LinkOffset_Description")]
        [GraphLayoutCategory("ShortLinkLayout_Layout_Category")]
        public float LinkOffset {
            get {
                return this._linkOffset;
            }
            set {
                // Any offset is stored, including zero or a negative value.
                if(this._linkOffset != value) {
                    this._linkOffset = value;
                    this.OnParameterChanged("LinkOffset");
                }
            }
        }

        [Localizable(false), DefaultValue(_defaultNumberOfIterations)]
        [GraphLayoutCategory("ShortLinkLayout_Expert_Category")]
        [Browsable(true)]
        [GraphLayoutDescription("ShortLinkLayout_AllowedNumberOfIterations_Description")]
        public int AllowedNumberOfIterations {
            get {
                return this._numberOfIterations;
            }
            set {
                // This throws on a negative value, so the stored count is always zero or more.
                if(value < 0) {
                    throw new ArgumentException("iterations number cannot be negative!");
                }
                if(this._numberOfIterations != value) {
                    this._numberOfIterations = value;
                    this.OnParameterChanged("AllowedNumberOfIterations");
                }
            }
        }

        /// <summary>
        /// This can switch AutoLayout on but never off. With AutoLayout already true, the result
        /// stays true whatever enable is; with AutoLayout false, it becomes the value of enable.
        /// </summary>
        internal void SetAutoLayoutDuringRead(bool enable) {
            this.AutoLayout = this.AutoLayout ? true : enable;
        }

        /// <summary>
        /// The algorithm is told to stop first, and the base result is then returned unchanged.
        /// </summary>
        public override bool StopImmediately() {
            this._shortLinkAlgorithm.StopImmediately();
            return base.StopImmediately();
        }

        /// <summary>
        /// These capability answers are constant true, so callers that query them always treat this
        /// layout as supporting preserved fixed links, allowed time, immediate stop and link
        /// connection boxes.
        /// </summary>
        public override bool SupportsPreserveFixedLinks() {
            return true;
        }

        public override bool SupportsAllowedTime() {
            return true;
        }

        public override bool SupportsStopImmediately() {
            return true;
        }

        public override bool SupportsLinkConnectionBox() {
            return true;
        }

        ///<exclude/>
        [DefaultValue(false), Browsable(true), Localizable(false)]
        public override bool PreserveFixedLinks {
            // Both accessors only delegate to the base property; the override serves to attach the
            // designer attributes above it.
            get {
                return base.PreserveFixedLinks;
            }
            set {
                base.PreserveFixedLinks = value;
            }
        }

        ///<exclude/>
        [Localizable(false), DefaultValue(32000L), Browsable(true)]
        public override long AllowedTime {
            // Reads and writes go straight to the base AllowedTime; only the attributes differ
            // from the base member.
            get {
                return base.AllowedTime;
            }
            set {
                base.AllowedTime = value;
            }
        }

        ///<exclude/>
        [TypeConverter(typeof(ILOG.Diagrammer.Design.GraphLayoutGenericProviderConverter))]
        [DefaultValue(null), Browsable(true), Localizable(false)]
        public override ILinkConnectionBoxProvider LinkConnectionBoxProvider {
            // This also delegates to the base member. The override adds the type converter and
            // designer attributes.
            get {
                return base.LinkConnectionBoxProvider;
            }
            set {
                // The value is passed to the base setter unchanged.
                ILinkConnectionBoxProvider boxProvider = value;
                base.LinkConnectionBoxProvider = boxProvider;
            }
        }

        /// <summary>
        /// Makes IsLayoutTimeElapsed callable from other code in the same assembly through an
        /// internal method that returns its result as it is.
        /// </summary>
        internal bool IsLayoutTimeElapsedPackage() {
            return IsLayoutTimeElapsed();
        }
    }
}
