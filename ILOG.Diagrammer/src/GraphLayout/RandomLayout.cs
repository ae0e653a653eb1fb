using System;
using ILOG.Diagrammer.GraphLayout.Internal;
using System.ComponentModel;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// A RandomLayouter places the nodes randomly for a certain set of nodes and links.
	/// </summary>
	[ProvideProperty("Fixed", typeof(Diagrammer.GraphicObject))]
	public class RandomLayout : GraphLayout
	{
		internal const RandomLayoutLinkStyle _defaultLinkStyle = RandomLayoutLinkStyle.Straight;
        
		private RandomLayoutLinkStyle _linksStyle;
        
		/// <summary>
		/// Constructs the default RandomLayout.
		/// </summary>
		public RandomLayout() {}

		/// <summary>
		/// Initializes default values for non-primitive parameters.
		/// </summary>
		protected internal override void Init() {
			base.Init ();
            _linksStyle = RandomLayoutLinkStyle.Straight;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">the source RandomLayout to copy.</param>
		public RandomLayout(RandomLayout source) : base (source) { }

        /// <summary>
        /// Copies the parameters of this layout.
        /// </summary>
        /// <returns>a new GraphLayout instance with the same parameter values as this layout.</returns>
        public override GraphLayout Copy() {
			return new RandomLayout(this);
		}

        /// <summary>
        /// Copies parameter values from the given source layout.
        /// </summary>
        /// <param name="source">source layout.</param>
        public override void CopyParameters(GraphLayout source) {
			base.CopyParameters (source);
			if (source is RandomLayout) {
				RandomLayout src = (RandomLayout) source;
                this.LinkStyle = src.LinkStyle;
			}
		}

 		protected internal override void Layout() {
            IGraphModel model = GetGraphModel();
            GraphLayoutReport report = GetLayoutReport();
            // Used as the divisor for progress. With no nodes the loop body never runs, so no
            // division by zero happens.
            int nrOfNodes = model.Nodes.Count;
            int count = 1;
            GraphLayoutReportCode reportCode = GraphLayoutReportCode.LayoutDone;

            InternalRect layoutBounds = TranslateUtil.Rectangle2D2InternalRect(this.GetCalcLayoutRegion());
            float left = layoutBounds.X;
            float top = layoutBounds.Y;
            float right =  layoutBounds.X + layoutBounds.Width;
            float bottom = layoutBounds.Y  + layoutBounds.Height;
            // A seeded generator gives the same placement on every run; otherwise each run is
            // different.
            System.Random r = this.UseSeedValueForRandomGenerator ? new System.Random(this.SeedValueForRandomGenerator) : new System.Random();
 
            IJavaStyleEnumerator e = TranslateUtil.Collection2JavaStyleEnum(model.Nodes);
            bool innerPreserveFixedNodes = this.PreserveFixedNodes;
            while (e.HasMoreElements()) 
            {
                object n = e.NextElement();
                if (n == null) 
                    throw new Exception("null node retrieved from graph model");
                // Fixed nodes are skipped only when PreserveFixedNodes is on; they keep their
                // position and do not count toward progress.
                if (!innerPreserveFixedNodes || !GetFixed(n)) {
                    
                    InternalRect b = GraphModelUtil.BoundingBox(model, n);
                    
                    // The top-left corner is drawn so that the node fits in the region. For
                    // example, with a region 0 to 100 and a node 30 wide, x is in 0 to 70. A node
                    // wider than the region is placed at the left edge.
                    float x = left + Math.Max(0, right - b.Width - left) * (float)r.NextDouble();
                    float y = top + Math.Max(0, bottom - b.Height - top) * (float)r.NextDouble();
                    model.MoveNode(n, x, y);

                    // Progress rises with each moved node toward 100, using integer percent. For
                    // example, the 3rd of 4 nodes reports 75.
                    IncreasePercentageComplete((count++ * 100) / nrOfNodes);

                    OnLayoutStepPerformedIfNeeded();
                    
                    // Running out of time or an immediate stop leaves only some nodes moved, so
                    // the result is reported as invalid.
                    if (IsLayoutTimeElapsed() || IsStoppedImmediately()) {
                        reportCode = GraphLayoutReportCode.StoppedAndInvalid;
                        break;
                    }
                }
            }

            // Link bends are removed even when the layout stops early.
            if (this.LinkStyle == RandomLayoutLinkStyle.Straight) 
                GraphModelUtil.DeleteIntermediatePointsOnLinks(model, this);

            // Progress ends at 100 even when some nodes were skipped or the loop stopped early.
            IncreasePercentageComplete(100);
			OnLayoutStepPerformed(false, false);
            report.Code = reportCode;
		}

        /// <summary>
        /// Determines if this layout supports the PreserveFixedNodes property.
        /// </summary>
        /// <returns>true.</returns>
        public override bool SupportsPreserveFixedNodes() {
            return true;
        }

        /// <summary>
        /// Determines if this layout supports the layout region parameters.
        /// </summary>
        /// <returns>true.</returns>
        public override bool SupportsLayoutRegion() {
            return true;
        }

        /// <summary>
        /// Determines if this layout supports the PercentageComplete property.
        /// </summary>
        /// <returns>true.</returns>
        public override bool SupportsPercentageComplete() {
            return true;
        }

        /// <summary>
        /// Determines if this layout supports the UseRandomSeedValue property.
		/// </summary>
        /// <returns>true.</returns>
        public override bool SupportsRandomGenerator() {
            return true;
        }

        /// <summary>
        /// Determines if this layout supports the AllowedTime property.
		/// </summary>
        /// <returns>true.</returns>
        public override bool SupportsAllowedTime() {
            return true;
        }

        /// <summary>
        /// Determines if this layout supports the StopImmediatly method.
     		/// </summary>
        /// <returns>true.</returns>
        public override bool SupportsStopImmediately() {
            return true;
        }

        /// <summary>
        /// Gets/Sets the Preserve Fixed Nodes property of this algorithm.
        /// </summary>
        /// <value>If true, preserves the fixed node positions.</value>
        /// <remarks>
        /// <para>Default: false.</para>
        /// </remarks>
        [DefaultValue(false),Localizable(false), Browsable(true)]
        public override bool PreserveFixedNodes {
            get { return base.PreserveFixedNodes; }
            set { base.PreserveFixedNodes = value; }
        }

        /// <summary>
        /// Gets / Sets the layout time.
        /// </summary>
        /// <value>layout approximative computation time.</value>
        /// <remarks>
        /// 0 means no limit.
        /// Default: on the .NET framework, 32.000 (32s).
        /// </remarks>
        [DefaultValue(32000L),Browsable(true), Localizable(false)]
        public override long AllowedTime {
            get { return base.AllowedTime; }
            set { base.AllowedTime = value; }
        }

        /// <summary>
        /// Gets / Sets the layout area.
        /// </summary>
        /// <value>The layout area.</value>
        [DefaultValue(typeof(Rectangle2D), "0,0,-1,-1"),
         TypeConverter(typeof(Diagrammer.Design.Rectangle2DConverterWithUnspecified)),
         Browsable(true), Localizable(false)]
        public override Rectangle2D LayoutRegion {
            get { return base.LayoutRegion; }
            set {  base.LayoutRegion = value; }
        }
        
        /// <summary>
		/// Gets / Sets the layout area computation mode.
		/// </summary>
		/// <value>the current layout area computation mode.</value>
		[DefaultValue(GraphLayoutRegionMode.ViewBounds),
		Browsable(true), Localizable(false)]
		public override GraphLayoutRegionMode LayoutRegionMode {
			get {
				return base.LayoutRegionMode;
			}
			set {
				base.LayoutRegionMode = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the layout should use a deterministic random generator.
		/// </summary>
		/// <value>The layout should use a deterministic random generator.</value>
		[DefaultValue(false), Localizable(false), Browsable(true)]
		public override bool UseSeedValueForRandomGenerator {
			get { return base.UseSeedValueForRandomGenerator; }
			set { base.UseSeedValueForRandomGenerator = value; }
		}
		 
		#region -- For Type RandomLayoutLinkStyle --
        
		/// <summary>
		/// Gets / Sets the link style.
		/// </summary>
		/// <value>the link style.</value>
		/// <remarks>
		/// Options:<br></br>
		/// <ul>
		/// <li>Straight: the links do not have intermediate points.</li>
        /// <li>None: no change is applied to the links.</li>
		/// </ul>
		/// Default: Straight.
		/// </remarks>
        [DefaultValue(RandomLayoutLinkStyle.Straight), Browsable(true), Localizable(false)]
        [GraphLayoutDescription("RandomLayout_LinkStyle_Description")]
        [GraphLayoutCategory("RandomLayout_Layout_Category")]        
        public virtual RandomLayoutLinkStyle LinkStyle {
			get { return this._linksStyle;}
			set {
                // Only Straight and None are accepted; any other value, such as an out-of-range
                // cast, throws.
                if (value != RandomLayoutLinkStyle.Straight && value != RandomLayoutLinkStyle.None) 
                    throw new ArgumentException("unsupported style option: " + (int)value);
                if (value != this._linksStyle) {
				    this._linksStyle = value;
                    // Notification fires only on an actual change, so setting the same style again
                    // is silent.
                    OnParameterChanged("LinkStyle");
                }
			}
		}
		#endregion
	}
}
