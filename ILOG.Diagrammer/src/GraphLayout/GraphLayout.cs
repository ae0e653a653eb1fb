using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using ILOG.Diagrammer.GraphLayout.Internal;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// The base class of the layout algorithms. A layout is attached to a graph (an
	/// <see cref="IGraphModel"/>, or a <see cref="GraphicContainer"/> through a
	/// <see cref="GraphicContainerAdapter"/>) and places its nodes and links when
	/// <see cref="PerformLayout()"/> is called.
	/// </summary>
	/// <remarks>
	/// The parameters a layout keeps for each node or link are stored in the graph model under
	/// names that carry <see cref="GetInstanceId"/>, so that two layouts of the same graph keep
	/// their own.
	/// </remarks>
	[TypeConverter(typeof(ILOG.Diagrammer.Design.GraphLayoutConverter))]
	public abstract class GraphLayout : IComponent, INotifyPropertyChanged
	{
		private static int _instanceCounter;

		private const string FIXED_PROPERTY = "__GraphLayoutFixed";
		private const string TANGENTIAL_OFFSET_PROPERTY = "__GraphLayoutTangentialOffset";
		private const string RADIAL_OFFSET_PROPERTY = "__GraphLayoutRadialOffset";

		private readonly int _instanceId;
		private IGraphModel _graphModel;
		private GraphicContainerAdapter _ownAdapter;
		private GraphLayoutReport _report;
		private ISite _site;

		private long _allowedTime;
		private bool _preserveFixedNodes;
		private bool _preserveFixedLinks;
		private bool _layoutOfConnectedComponentsEnabled;
		private ILinkConnectionBoxProvider _linkConnectionBoxProvider;
		private bool _autoLayout;
		private IAutoLayoutHandler _autoLayoutHandler;
		private Rectangle2D _layoutRegion;
		private GraphLayoutRegionMode _layoutRegionMode;
		private bool _useSeedValueForRandomGenerator;
		private int _seedValueForRandomGenerator;
		private bool _linkClipping;

		private bool _parametersUpToDate;
		private bool _structureUpToDate;
		private bool _geometryUpToDate;
		private bool _layoutRunning;
		private bool _stoppedImmediately;
		private long _startTime;

		protected GraphLayout()
		{
			_instanceId = System.Threading.Interlocked.Increment(ref _instanceCounter);
			Init();
		}

		/// <summary>
		/// Makes a layout with the parameters of <paramref name="source"/>.
		/// </summary>
		protected GraphLayout(GraphLayout source)
			: this()
		{
			if (source != null)
				CopyParameters(source);
		}

		/// <summary>
		/// Sets the parameters to their defaults; derived layouts add their own.
		/// </summary>
		protected internal virtual void Init()
		{
			_allowedTime = 32000L;
			_preserveFixedNodes = false;
			_preserveFixedLinks = false;
			_layoutOfConnectedComponentsEnabled = false;
			_linkConnectionBoxProvider = null;
			_layoutRegion = Rectangle2D.Invalid;
			_layoutRegionMode = GraphLayoutRegionMode.ViewBounds;
			_useSeedValueForRandomGenerator = false;
			_seedValueForRandomGenerator = 0;
			_linkClipping = false;
		}

		/// <summary>
		/// Returns a new layout of the same kind with the same parameters.
		/// </summary>
		public abstract GraphLayout Copy();

		/// <summary>
		/// Takes the parameters of <paramref name="source"/>.
		/// </summary>
		public virtual void CopyParameters(GraphLayout source)
		{
			if (source == null)
				return;
			if (SupportsAllowedTime())
				AllowedTime = source.AllowedTime;
			if (SupportsPreserveFixedNodes())
				PreserveFixedNodes = source.PreserveFixedNodes;
			if (SupportsPreserveFixedLinks())
				PreserveFixedLinks = source.PreserveFixedLinks;
			if (SupportsLayoutOfConnectedComponents())
				LayoutOfConnectedComponentsEnabled = source.LayoutOfConnectedComponentsEnabled;
			if (SupportsLinkConnectionBox())
				LinkConnectionBoxProvider = source.LinkConnectionBoxProvider;
			if (SupportsLayoutRegion())
			{
				LayoutRegion = source.LayoutRegion;
				LayoutRegionMode = source.LayoutRegionMode;
			}
			if (SupportsRandomGenerator())
			{
				UseSeedValueForRandomGenerator = source.UseSeedValueForRandomGenerator;
				SeedValueForRandomGenerator = source.SeedValueForRandomGenerator;
			}
			LinkClipping = source.LinkClipping;
			AutoLayout = source.AutoLayout;
		}

		/// <summary>
		/// Places the nodes and the links of the attached graph.
		/// </summary>
		protected internal abstract void Layout();

		#region Attach, Detach

		/// <summary>
		/// Attaches the layout to the children of a container. A layout already attached to a
		/// model of that container (as when the container's own layout machinery attached it
		/// first) stays attached to it: re-attaching would detach it, and a detach drops what
		/// belongs to the old model, such as the constraints of a hierarchical layout.
		/// </summary>
		public void Attach(GraphicContainer container)
		{
			if (container == null)
				throw new ArgumentNullException("container");
			GraphicContainerAdapter current = _graphModel as GraphicContainerAdapter;
			if (current != null && current.GraphicContainer == container)
				return;
			GraphicContainerAdapter adapter = new GraphicContainerAdapter(container);
			Attach(adapter);
			_ownAdapter = adapter;
		}

		/// <summary>
		/// Attaches the layout to a graph model; a layout is attached to one graph at a time.
		/// </summary>
		public virtual void Attach(IGraphModel graphModel)
		{
			if (graphModel == null)
				throw new ArgumentNullException("graphModel");
			if (graphModel == _graphModel)
				return;
			if (_graphModel != null)
				Detach();
			_graphModel = graphModel;
			_graphModel.ContentsChanged += GraphModelContentsChanged;
			_structureUpToDate = false;
			_geometryUpToDate = false;
			_parametersUpToDate = false;
		}

		/// <summary>
		/// Detaches the layout from its graph.
		/// </summary>
		public virtual void Detach()
		{
			if (_graphModel == null)
				return;
			_graphModel.ContentsChanged -= GraphModelContentsChanged;
			_graphModel = null;
			if (_ownAdapter != null)
			{
				_ownAdapter.Dispose();
				_ownAdapter = null;
			}
		}

		public IGraphModel GetGraphModel()
		{
			return _graphModel;
		}

		/// <summary>
		/// The container the layout is attached to, or null.
		/// </summary>
		public GraphicContainer GetGraphicContainer()
		{
			GraphicContainerAdapter adapter = _graphModel as GraphicContainerAdapter;
			return adapter != null ? adapter.GraphicContainer : null;
		}

		internal void SetGraphModel(IGraphModel graphModel)
		{
			_graphModel = graphModel;
		}

		[Browsable(false)]
		public bool IsAttached
		{
			get { return _graphModel != null; }
		}

		private void GraphModelContentsChanged(object sender, GraphModelContentsChangedEventArgs e)
		{
			if (_layoutRunning)
				return;
			if (e.NodeOrLink != null && !e.IsEndUpdate())
				_structureUpToDate = false;
			_geometryUpToDate = false;
			if (_autoLayout && _autoLayoutHandler != null && !e.IsUpdating() && !e.IsBeginUpdate())
			{
				ArrayList objects = new ArrayList();
				if (e.NodeOrLink != null)
					objects.Add(e.NodeOrLink);
				_autoLayoutHandler.PerformAutoLayout(this, objects);
			}
		}

		/// <summary>
		/// Called when a node leaves the graph; the layout forgets what it kept for it.
		/// </summary>
		public virtual void CleanNode(IGraphModel graphModel, object node)
		{
			graphModel.SetProperty(node, FIXED_PROPERTY + _instanceId, null);
		}

		/// <summary>
		/// Called when a link leaves the graph; the layout forgets what it kept for it.
		/// </summary>
		public virtual void CleanLink(IGraphModel graphModel, object link)
		{
			graphModel.SetProperty(link, FIXED_PROPERTY + _instanceId, null);
		}

		#endregion

		#region PerformLayout

		/// <summary>
		/// Lays out the attached graph.
		/// </summary>
		public GraphLayoutReport PerformLayout()
		{
			return PerformLayout(true);
		}

		/// <summary>
		/// Lays out the attached graph. Without <paramref name="force"/>, nothing is done when
		/// neither the parameters nor the graph changed since the last layout.
		/// </summary>
		public virtual GraphLayoutReport PerformLayout(bool force)
		{
			if (_graphModel == null)
				throw new GraphLayoutException("The layout is not attached to a graph.");
			if (_layoutRunning)
				throw new GraphLayoutException("The layout is already running.");
			_report = CreateLayoutReport();
			if (!force && _parametersUpToDate && _structureUpToDate && _geometryUpToDate)
			{
				_report.Code = GraphLayoutReportCode.NotNeeded;
				return _report;
			}
			if (_graphModel.Nodes.Count == 0 && _graphModel.Links.Count == 0)
			{
				_report.Code = GraphLayoutReportCode.EmptyGraph;
				return _report;
			}
			_layoutRunning = true;
			_stoppedImmediately = false;
			_startTime = Stopwatch.GetTimestamp();
			_report.SetStartLayoutTime(Environment.TickCount);
			_report.Code = GraphLayoutReportCode.LayoutStarted;
			GraphicContainer container = GetGraphicContainer();
			if (container != null)
				container.BeginUpdate();
			try
			{
				OnLayoutStepPerformed(true, false);
				Layout();
				_parametersUpToDate = true;
				_structureUpToDate = true;
				_geometryUpToDate = true;
			}
			catch (GraphLayoutException)
			{
				_report.Code = GraphLayoutReportCode.ExceptionDuringLayout;
				throw;
			}
			finally
			{
				if (container != null)
					container.EndUpdate();
				_layoutRunning = false;
				_report.SetEndLayoutTime(Environment.TickCount);
				OnLayoutStepPerformed(false, true);
			}
			return _report;
		}

		protected virtual GraphLayoutReport CreateLayoutReport()
		{
			return new GraphLayoutReport();
		}

		public GraphLayoutReport GetLayoutReport()
		{
			if (_report == null)
				_report = CreateLayoutReport();
			return _report;
		}

		public bool IsLayoutRunning()
		{
			return _layoutRunning;
		}

		/// <summary>
		/// Asks the running layout to stop as soon as it can; returns whether it will.
		/// </summary>
		public virtual bool StopImmediately()
		{
			if (!SupportsStopImmediately() || !_layoutRunning)
				return false;
			_stoppedImmediately = true;
			return true;
		}

		protected bool IsStoppedImmediately()
		{
			return _stoppedImmediately;
		}

		/// <summary>
		/// True when the running layout took more than <see cref="AllowedTime"/> milliseconds.
		/// </summary>
		protected bool IsLayoutTimeElapsed()
		{
			if (!SupportsAllowedTime() || !_layoutRunning)
				return false;
			long elapsed = (Stopwatch.GetTimestamp() - _startTime) * 1000L / Stopwatch.Frequency;
			return elapsed > _allowedTime;
		}

		/// <summary>
		/// Sets the percentage of the layout done so far.
		/// </summary>
		protected internal void IncreasePercentageComplete(int percentage)
		{
			GraphLayoutReport report = GetLayoutReport();
			if (percentage > report.PercentageComplete)
				report.SetPercentageComplete(Math.Min(100, percentage));
		}

		protected internal void OnLayoutStepPerformedIfNeeded()
		{
			OnLayoutStepPerformed(false, false);
		}

		/// <summary>
		/// Raises <see cref="LayoutStepPerformed"/>.
		/// </summary>
		public virtual void OnLayoutStepPerformed(bool layoutStarted, bool layoutFinished)
		{
			EventHandler handler = LayoutStepPerformed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs at each step of a running layout, and when it starts and ends.
		/// </summary>
		public event EventHandler LayoutStepPerformed;

		[Browsable(false)]
		public bool ParametersUpToDate
		{
			get { return _parametersUpToDate; }
		}

		[Browsable(false)]
		public bool StructureUpToDate
		{
			get { return _structureUpToDate; }
		}

		[Browsable(false)]
		public bool GeometryUpToDate
		{
			get { return _geometryUpToDate; }
		}

		/// <summary>
		/// Tells that a parameter changed: the next layout must run.
		/// </summary>
		protected internal void OnParameterChanged(string parameterName)
		{
			_parametersUpToDate = false;
			OnPropertyChanged(parameterName);
			OnPropertyChanged("ParametersUpToDate");
		}

		/// <summary>
		/// Tells that a parameter of a node or link changed.
		/// </summary>
		protected internal void OnParameterChanged(object nodeOrLink, string parameterName)
		{
			OnParameterChanged(parameterName);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string name)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(name));
		}

		internal int GetInstanceId()
		{
			return _instanceId;
		}

		#endregion

		#region Supports

		public virtual bool SupportsPreserveFixedNodes() { return false; }
		public virtual bool SupportsPreserveFixedLinks() { return false; }
		public virtual bool SupportsAllowedTime() { return false; }
		public virtual bool SupportsStopImmediately() { return false; }
		public virtual bool SupportsPercentageComplete() { return false; }
		public virtual bool SupportsLayoutOfConnectedComponents() { return false; }
		public virtual bool SupportsLinkConnectionBox() { return false; }
		public virtual bool SupportsLayoutRegion() { return false; }
		public virtual bool SupportsRandomGenerator() { return false; }

		#endregion

		#region Parameters

		/// <summary>
		/// The time, in milliseconds, a layout may take before it stops.
		/// </summary>
		[DefaultValue(32000L)]
		public virtual long AllowedTime
		{
			get { return _allowedTime; }
			set
			{
				if (value < 0)
					throw new ArgumentException("negative allowed time: " + value);
				if (value != _allowedTime)
				{
					_allowedTime = value;
					OnParameterChanged("AllowedTime");
				}
			}
		}

		/// <summary>
		/// When set, the nodes marked fixed (<see cref="SetFixed"/>) are not moved.
		/// </summary>
		[DefaultValue(false)]
		public virtual bool PreserveFixedNodes
		{
			get { return _preserveFixedNodes; }
			set
			{
				if (value != _preserveFixedNodes)
				{
					_preserveFixedNodes = value;
					OnParameterChanged("PreserveFixedNodes");
				}
			}
		}

		/// <summary>
		/// When set, the links marked fixed are not reshaped.
		/// </summary>
		[DefaultValue(false)]
		public virtual bool PreserveFixedLinks
		{
			get { return _preserveFixedLinks; }
			set
			{
				if (value != _preserveFixedLinks)
				{
					_preserveFixedLinks = value;
					OnParameterChanged("PreserveFixedLinks");
				}
			}
		}

		[DefaultValue(false)]
		public virtual bool LayoutOfConnectedComponentsEnabled
		{
			get { return _layoutOfConnectedComponentsEnabled; }
			set
			{
				if (value != _layoutOfConnectedComponentsEnabled)
				{
					_layoutOfConnectedComponentsEnabled = value;
					OnParameterChanged("LayoutOfConnectedComponentsEnabled");
				}
			}
		}

		/// <summary>
		/// Gives the offsets of the connection points on the sides of the nodes; null means
		/// none.
		/// </summary>
		[DefaultValue(null)]
		public virtual ILinkConnectionBoxProvider LinkConnectionBoxProvider
		{
			get { return _linkConnectionBoxProvider; }
			set
			{
				if (value != _linkConnectionBoxProvider)
				{
					_linkConnectionBoxProvider = value;
					OnParameterChanged("LinkConnectionBoxProvider");
				}
			}
		}

		/// <summary>
		/// The region the layout places the nodes in; <see cref="Rectangle2D.Invalid"/> means the
		/// one <see cref="LayoutRegionMode"/> gives.
		/// </summary>
		public virtual Rectangle2D LayoutRegion
		{
			get { return _layoutRegion; }
			set
			{
				if (value != _layoutRegion)
				{
					_layoutRegion = value;
					OnParameterChanged("LayoutRegion");
				}
			}
		}

		[DefaultValue(GraphLayoutRegionMode.ViewBounds)]
		public virtual GraphLayoutRegionMode LayoutRegionMode
		{
			get { return _layoutRegionMode; }
			set
			{
				if (value != _layoutRegionMode)
				{
					_layoutRegionMode = value;
					OnParameterChanged("LayoutRegionMode");
				}
			}
		}

		/// <summary>
		/// The region the layout uses: <see cref="LayoutRegion"/> when set; otherwise the visible
		/// area of the view the graph is shown in, seen from the graph; otherwise the bounds of
		/// the graph, or a 1000 x 1000 square at the origin for a graph without extent.
		/// </summary>
		protected internal Rectangle2D GetCalcLayoutRegion()
		{
			if (!_layoutRegion.IsInvalid && _layoutRegionMode == GraphLayoutRegionMode.LayoutRegion)
				return _layoutRegion;
			if (!_layoutRegion.IsInvalid)
				return _layoutRegion;
			GraphicContainerAdapter adapter = _graphModel as GraphicContainerAdapter;
			if (adapter != null && _layoutRegionMode == GraphLayoutRegionMode.ViewBounds)
			{
				Rectangle2D r = adapter.GetViewBounds();
				if (!r.IsInvalid && !r.IsEmpty)
					return r;
			}
			Rectangle2D bounds = Rectangle2D.Invalid;
			if (_graphModel != null)
			{
				foreach (object node in _graphModel.Nodes)
					bounds = Rectangle2D.Union(bounds, _graphModel.BoundingBox(node));
			}
			if (bounds.IsInvalid || bounds.IsEmpty)
				return new Rectangle2D(0f, 0f, 1000f, 1000f);
			return bounds;
		}

		[DefaultValue(false)]
		public virtual bool UseSeedValueForRandomGenerator
		{
			get { return _useSeedValueForRandomGenerator; }
			set
			{
				if (value != _useSeedValueForRandomGenerator)
				{
					_useSeedValueForRandomGenerator = value;
					OnParameterChanged("UseSeedValueForRandomGenerator");
				}
			}
		}

		[DefaultValue(0)]
		public virtual int SeedValueForRandomGenerator
		{
			get { return _seedValueForRandomGenerator; }
			set
			{
				if (value != _seedValueForRandomGenerator)
				{
					_seedValueForRandomGenerator = value;
					OnParameterChanged("SeedValueForRandomGenerator");
				}
			}
		}

		/// <summary>
		/// When set, the links are clipped at the border of the nodes instead of ending at their
		/// centre.
		/// </summary>
		[DefaultValue(false)]
		public virtual bool LinkClipping
		{
			get { return _linkClipping; }
			set
			{
				if (value != _linkClipping)
				{
					_linkClipping = value;
					OnParameterChanged("LinkClipping");
				}
			}
		}

		/// <summary>
		/// When set, the layout runs again (through <see cref="AutoLayoutHandler"/>) each time its
		/// graph changes.
		/// </summary>
		[DefaultValue(false)]
		public virtual bool AutoLayout
		{
			get { return _autoLayout; }
			set
			{
				if (value != _autoLayout)
				{
					_autoLayout = value;
					OnPropertyChanged("AutoLayout");
				}
			}
		}

		[Browsable(false)]
		public IAutoLayoutHandler AutoLayoutHandler
		{
			get { return _autoLayoutHandler; }
			set { _autoLayoutHandler = value; }
		}

		#endregion

		#region Node and link parameters

		/// <summary>
		/// Tells whether a node or link is fixed (kept in place when
		/// <see cref="PreserveFixedNodes"/> or <see cref="PreserveFixedLinks"/> is set).
		/// </summary>
		public bool GetFixed(object nodeOrLink)
		{
			return LayoutParametersUtil.GetNodeOrLinkProperty(this, nodeOrLink, FIXED_PROPERTY) != null;
		}

		public void SetFixed(object nodeOrLink, bool fixedNodeOrLink)
		{
			LayoutParametersUtil.SetNodeOrLinkProperty(this, nodeOrLink, "nodeOrLink", true, true, FIXED_PROPERTY, fixedNodeOrLink ? (object)true : null);
		}

		/// <summary>
		/// Makes every node of the graph movable again.
		/// </summary>
		public void UnfixAllNodes()
		{
			if (_graphModel == null)
				return;
			foreach (object node in _graphModel.Nodes)
				LayoutParametersUtil.SetNodeOrLinkProperty(this, node, null, false, false, FIXED_PROPERTY, null);
		}

		/// <summary>
		/// The offsets kept between the connection points of the links and the corners, on each
		/// side of <paramref name="node"/>.
		/// </summary>
		public Margins GetTangentialOffset(object node)
		{
			object o = LayoutParametersUtil.GetNodeOrLinkProperty(this, node, TANGENTIAL_OFFSET_PROPERTY);
			return o != null ? (Margins)o : Margins.Empty;
		}

		public void SetTangentialOffset(object node, Margins offset)
		{
			LayoutParametersUtil.SetNodeOrLinkProperty(this, node, "node", true, false, TANGENTIAL_OFFSET_PROPERTY, offset == Margins.Empty ? null : (object)offset);
		}

		/// <summary>
		/// The space added around <paramref name="node"/> when the layout measures it.
		/// </summary>
		public Margins GetRadialOffset(object node)
		{
			object o = LayoutParametersUtil.GetNodeOrLinkProperty(this, node, RADIAL_OFFSET_PROPERTY);
			return o != null ? (Margins)o : Margins.Empty;
		}

		public void SetRadialOffset(object node, Margins offset)
		{
			LayoutParametersUtil.SetNodeOrLinkProperty(this, node, "node", true, false, RADIAL_OFFSET_PROPERTY, offset == Margins.Empty ? null : (object)offset);
		}

		#endregion

		#region IComponent

		[Browsable(false)]
		public virtual ISite Site
		{
			get { return _site; }
			set { _site = value; }
		}

		/// <summary>
		/// The name of the site, or the name of the layout class.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			get { return _site != null && _site.Name != null ? _site.Name : GetType().Name; }
		}

		public event EventHandler Disposed;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Detach();
				if (_site != null && _site.Container != null)
					_site.Container.Remove(this);
				EventHandler handler = Disposed;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		#endregion
	}

	/// <summary>
	/// Thrown when a layout cannot run, for example when it is not attached to a graph.
	/// </summary>
	[Serializable]
	public class GraphLayoutException : Exception
	{
		public GraphLayoutException()
		{
		}

		public GraphLayoutException(string message)
			: base(message)
		{
		}

		public GraphLayoutException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
