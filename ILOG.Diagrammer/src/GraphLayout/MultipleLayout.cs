using System;
using System.ComponentModel;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// Runs two layouts one after the other on the same graph: typically a layout of the nodes
	/// (the first) and a layout of the links (the second). Each can be switched off.
	/// </summary>
	public class MultipleLayout : GraphLayout
	{
		private GraphLayout _first;
		private GraphLayout _second;
		private bool _firstActive;
		private bool _secondActive;

		public MultipleLayout()
			: this(null, null)
		{
		}

		public MultipleLayout(GraphLayout firstGraphLayout, GraphLayout secondGraphLayout)
		{
			_first = firstGraphLayout;
			_second = secondGraphLayout;
		}

		public MultipleLayout(MultipleLayout source)
			: base(source)
		{
		}

		protected internal override void Init()
		{
			base.Init();
			_firstActive = true;
			_secondActive = true;
		}

		public override GraphLayout Copy()
		{
			return new MultipleLayout(this);
		}

		public override void CopyParameters(GraphLayout source)
		{
			base.CopyParameters(source);
			MultipleLayout ml = source as MultipleLayout;
			if (ml != null)
			{
				FirstGraphLayout = ml.FirstGraphLayout != null ? ml.FirstGraphLayout.Copy() : null;
				SecondGraphLayout = ml.SecondGraphLayout != null ? ml.SecondGraphLayout.Copy() : null;
				FirstGraphLayoutActive = ml.FirstGraphLayoutActive;
				SecondGraphLayoutActive = ml.SecondGraphLayoutActive;
			}
		}

		/// <summary>
		/// The layout run first (the layout of the nodes).
		/// </summary>
		[DefaultValue(null)]
		public GraphLayout FirstGraphLayout
		{
			get { return _first; }
			set
			{
				if (value != _first)
				{
					_first = value;
					AttachSubLayout(value);
					OnParameterChanged("FirstGraphLayout");
				}
			}
		}

		/// <summary>
		/// The layout run second (the layout of the links).
		/// </summary>
		[DefaultValue(null)]
		public GraphLayout SecondGraphLayout
		{
			get { return _second; }
			set
			{
				if (value != _second)
				{
					_second = value;
					AttachSubLayout(value);
					OnParameterChanged("SecondGraphLayout");
				}
			}
		}

		[DefaultValue(true)]
		public bool FirstGraphLayoutActive
		{
			get { return _firstActive; }
			set
			{
				if (value != _firstActive)
				{
					_firstActive = value;
					OnParameterChanged("FirstGraphLayoutActive");
				}
			}
		}

		[DefaultValue(true)]
		public bool SecondGraphLayoutActive
		{
			get { return _secondActive; }
			set
			{
				if (value != _secondActive)
				{
					_secondActive = value;
					OnParameterChanged("SecondGraphLayoutActive");
				}
			}
		}

		public override void Attach(IGraphModel graphModel)
		{
			base.Attach(graphModel);
			AttachSubLayout(_first);
			AttachSubLayout(_second);
		}

		/// <summary>
		/// A layout not attached yet is attached to the graph of this one.
		/// </summary>
		private void AttachSubLayout(GraphLayout layout)
		{
			if (layout != null && layout != this && !layout.IsAttached && GetGraphModel() != null)
				layout.Attach(GetGraphModel());
		}

		protected internal override void Layout()
		{
			Layout(_firstActive, _secondActive);
		}

		/// <summary>
		/// Runs the layouts that are switched on.
		/// </summary>
		internal void Layout(bool firstActive, bool secondActive)
		{
			if (firstActive && _first != null)
			{
				AttachSubLayout(_first);
				_first.PerformLayout(true);
				IncreasePercentageComplete(_second != null && secondActive ? 50 : 100);
			}
			if (secondActive && _second != null)
			{
				AttachSubLayout(_second);
				_second.PerformLayout(true);
			}
			IncreasePercentageComplete(100);
			GetLayoutReport().Code = GraphLayoutReportCode.LayoutDone;
		}

		public override bool SupportsPercentageComplete()
		{
			return true;
		}
	}

	/// <summary>
	/// Lays out a graph and its nested graphs (subgraphs), the innermost first, each with the
	/// layout an <see cref="ILayoutProvider"/> gives for it. After a subgraph is laid out, the
	/// <see cref="SubgraphCorrectionInterface"/> may place it back.
	/// </summary>
	public class RecursiveMultipleLayout : MultipleLayout
	{
		private ILayoutProvider _layoutProvider;
		private ISubgraphCorrection _subgraphCorrection;
		private RecursiveMultipleLayoutActivation _firstActivation;
		private RecursiveMultipleLayoutActivation _secondActivation;
		private RecursiveMultipleLayoutActivation _firstActivationAuto;
		private RecursiveMultipleLayoutActivation _secondActivationAuto;

		public RecursiveMultipleLayout(ILayoutProvider layoutProvider)
		{
			_layoutProvider = layoutProvider;
		}

		public RecursiveMultipleLayout(RecursiveMultipleLayout source)
			: base(source)
		{
			_layoutProvider = source._layoutProvider;
		}

		protected internal override void Init()
		{
			base.Init();
			_firstActivation = RecursiveMultipleLayoutActivation.Active;
			_secondActivation = RecursiveMultipleLayoutActivation.Active;
			_firstActivationAuto = RecursiveMultipleLayoutActivation.Inactive;
			_secondActivationAuto = RecursiveMultipleLayoutActivation.Inactive;
		}

		public override GraphLayout Copy()
		{
			return new RecursiveMultipleLayout(this);
		}

		public override void CopyParameters(GraphLayout source)
		{
			base.CopyParameters(source);
			RecursiveMultipleLayout rml = source as RecursiveMultipleLayout;
			if (rml != null)
			{
				SubgraphCorrectionInterface = rml.SubgraphCorrectionInterface;
				FirstGraphLayoutActive = rml.FirstGraphLayoutActive;
				SecondGraphLayoutActive = rml.SecondGraphLayoutActive;
				FirstGraphLayoutActiveDuringAutoLayout = rml.FirstGraphLayoutActiveDuringAutoLayout;
				SecondGraphLayoutActiveDuringAutoLayout = rml.SecondGraphLayoutActiveDuringAutoLayout;
			}
		}

		public ILayoutProvider GetLayoutProvider()
		{
			return _layoutProvider;
		}

		/// <summary>
		/// The layout of a graph of the nesting: <paramref name="subgraph"/> is the attached
		/// container or one of its nested containers.
		/// </summary>
		public GraphLayout GetLayout(object subgraph)
		{
			IGraphModel model = GetGraphModel();
			if (model == null)
				return null;
			IGraphModel sub = model.GetGraphModel(subgraph);
			return sub != null ? _layoutProvider.GetGraphLayout(sub) : null;
		}

		[DefaultValue(null)]
		public ISubgraphCorrection SubgraphCorrectionInterface
		{
			get { return _subgraphCorrection; }
			set { _subgraphCorrection = value; }
		}

		/// <summary>
		/// Whether the first layouts of the graphs run (Mixed: as each of them says).
		/// </summary>
		public new RecursiveMultipleLayoutActivation FirstGraphLayoutActive
		{
			get { return _firstActivation; }
			set { _firstActivation = value; }
		}

		public new RecursiveMultipleLayoutActivation SecondGraphLayoutActive
		{
			get { return _secondActivation; }
			set { _secondActivation = value; }
		}

		/// <summary>
		/// Whether the first layouts run when the layout is run by a change of the graph.
		/// </summary>
		public RecursiveMultipleLayoutActivation FirstGraphLayoutActiveDuringAutoLayout
		{
			get { return _firstActivationAuto; }
			set { _firstActivationAuto = value; }
		}

		public RecursiveMultipleLayoutActivation SecondGraphLayoutActiveDuringAutoLayout
		{
			get { return _secondActivationAuto; }
			set { _secondActivationAuto = value; }
		}

		protected internal override void Layout()
		{
			IGraphModel model = GetGraphModel();
			LayoutRecursively(model, model, null, false);
			IncreasePercentageComplete(100);
			GetLayoutReport().Code = GraphLayoutReportCode.LayoutDone;
		}

		/// <summary>
		/// Runs the layout when the graph changed, with the activations set for auto layout.
		/// </summary>
		internal void PerformAutoLayout()
		{
			IGraphModel model = GetGraphModel();
			if (model == null || IsLayoutRunning())
				return;
			LayoutRecursively(model, model, null, true);
		}

		private void LayoutRecursively(IGraphModel root, IGraphModel model, object subgraph, bool auto)
		{
			foreach (object sub in model.Subgraphs)
			{
				IGraphModel subModel = root.GetGraphModel(sub);
				if (subModel != null)
					LayoutRecursively(root, subModel, sub, auto);
			}
			MultipleLayout ml = _layoutProvider.GetGraphLayout(model) as MultipleLayout;
			if (ml == null)
				return;
			Rectangle2D oldBounds = subgraph != null && model.Parent != null ? model.Parent.BoundingBox(subgraph) : Rectangle2D.Invalid;
			bool first = IsActive(auto ? _firstActivationAuto : _firstActivation, ml.FirstGraphLayoutActive);
			bool second = IsActive(auto ? _secondActivationAuto : _secondActivation, ml.SecondGraphLayoutActive);
			if ((first && ml.FirstGraphLayout != null) || (second && ml.SecondGraphLayout != null))
			{
				if (!ml.IsAttached)
					ml.Attach(model);
				ml.Layout(first, second);
			}
			if (subgraph != null && _subgraphCorrection != null)
				_subgraphCorrection.Correct(subgraph, ml, oldBounds);
		}

		private static bool IsActive(RecursiveMultipleLayoutActivation activation, bool own)
		{
			switch (activation)
			{
				case RecursiveMultipleLayoutActivation.Active:
					return true;
				case RecursiveMultipleLayoutActivation.Inactive:
					return false;
				default:
					return own;
			}
		}
	}

	/// <summary>
	/// An <see cref="ILayoutProvider"/> that gives the layout set as preferred for each graph.
	/// </summary>
	public class DefaultLayoutProvider : ILayoutProvider
	{
		private const string PREFERRED_LAYOUT_PROPERTY = "__DefaultLayoutProviderPreferredLayout";

		public virtual GraphLayout GetGraphLayout(IGraphModel graphModel)
		{
			return GetPreferredLayout(graphModel);
		}

		public GraphLayout GetPreferredLayout(IGraphModel graphModel)
		{
			return graphModel.GetProperty(PREFERRED_LAYOUT_PROPERTY) as GraphLayout;
		}

		/// <summary>
		/// Sets the layout of a graph; the one it had is detached.
		/// </summary>
		public void SetPreferredLayout(IGraphModel graphModel, GraphLayout layout)
		{
			GraphLayout old = GetPreferredLayout(graphModel);
			if (old == layout)
				return;
			if (old != null && old.GetGraphModel() == graphModel)
				old.Detach();
			graphModel.SetProperty(PREFERRED_LAYOUT_PROPERTY, layout);
		}

		/// <summary>
		/// A copy of <paramref name="layout"/>, or null.
		/// </summary>
		protected static GraphLayout Copy(GraphLayout layout)
		{
			return layout != null ? layout.Copy() : null;
		}
	}
}
