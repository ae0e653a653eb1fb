namespace ILOG.Diagrammer.GraphLayout.Internal {
	using System;

	/// <summary>
	/// Stores all graph-related layout data, which are computed by layout layout supporting
	/// such graphs.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Except id data associated to nodes and links, this object does not directly stores actual
	/// data, it stores a set of "related objects" which store actual data.
	/// </para>
	/// <para>
	/// The design issue: all data must be effectively computed only once for simple and sucessive
	/// layout operations, even if required several back-ends. All data must be invalidate if the
	/// graph changes to ensure updated results are computed. This class computes and validates
	/// data, and provides methods to invalidate data when the graphs structure changes.
	/// </para>
	/// </remarks>
	internal sealed class GraphLayoutData {

		// Overall layout
		private GraphLayout                                          _layout;

		// Position and geometry data of the graph
		private PositionData                                         _positionData;

		// Topological data of the graph
		private TopologicalData                                      _topologicalData;

		// Fixed node interface.
		private FixedNodeInterface                                   _fixedNodeInterface;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="layout">Related graph layout.</param>
		internal GraphLayoutData(GraphLayout layout)
			: this(layout, null) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="layout">Related graph layout.</param>
		/// <param name="fixedNodeInterface">The interface used to access graph node fixed flag.</param>
		internal GraphLayoutData(GraphLayout layout, FixedNodeInterface fixedNodeInterface) {
			// A null fixedNodeInterface makes IsFixed fall back to the layout's own fixed-node
			// property.
			_layout = layout;
			_fixedNodeInterface = fixedNodeInterface;
		}

		public PositionData GetPositionData() {
			return _positionData;
		}

		public TopologicalData GetTopologicalData() {
			return _topologicalData;
		}

		//------------------------------------------------------------------------------------
		// Interface to layout method to invalidate and compute data
		//------------------------------------------------------------------------------------

		public void BeforeLayout(
			bool needsLinksBetweenNodes,
			bool needsNeighbours,
			bool oneConnectedComp,
			bool memorySavings) {
			// Update topology if needed
			if (!_layout.StructureUpToDate || _topologicalData == null) {
				// Topology is rebuilt when the structure changed or was never computed.
				UpdateTopologicalData(oneConnectedComp);
			}
			// Update needed outputs if they are required, also when the topology is unchanged;
			// once computed they are not deleted.
			if (needsLinksBetweenNodes) {
				_topologicalData.ComputeWhatLinkBetweenTwoNodes(memorySavings);
			}
			if (needsNeighbours) {
				_topologicalData.InitializeNeighbours();
			}
			// Update positions if needed
			if (!_layout.StructureUpToDate || !_layout.GeometryUpToDate || _positionData == null) {
				// A structure change also forces a position refresh, because positions are indexed
				// against the topology.
				UpdatePositionData();
			}
		}

		//------------------------------------------------------------------------------------
		// Data computation methods
		//------------------------------------------------------------------------------------

		private void UpdateTopologicalData(bool oneConnectedComp) {
			if (_topologicalData == null) {
				// The data objects are created once and then reinitialized, so references handed
				// out by the getters stay the same across layouts.
				_topologicalData = new TopologicalData(_layout, this, oneConnectedComp);
			}
			else {
				_topologicalData.Initialize(oneConnectedComp);
			}
		}

		private void UpdatePositionData() {
			if (_positionData == null) {
				_positionData = new PositionData(_layout, this);
			}
			else {
				_positionData.Initialize();
			}
		}

		//------------------------------------------------------------------------------------
		// Data associated with graph nodes and links
		//------------------------------------------------------------------------------------

		private static readonly string NUMBER_PROPERTY = "__GraphLayoutNumber";

		/// <summary>
		/// Saves an identifier (an integer >=0) associated to a node or a link.
		/// </summary>
		/// <param name="nodeOrLink">The node or the link.</param>
		/// <param name="id">Its ID, which must be >=0.</param>
		/// <remarks>
		/// <para>
		/// We use here a "semantic attribute" and not an animation attribute to memorize
		/// ID of data nodes.
		/// </para>
		/// </remarks>
		public void SetIntIdentifier(object nodeOrLink, int id) {
			// Every negative id is normalized to -1, which stores null and so removes the
			// property; GetIntIdentifier then reports -1.
			if (id<0) id = -1;
				LayoutParametersUtil.SetNodeOrLinkProperty(_layout, nodeOrLink, null,
					false, false,
					NUMBER_PROPERTY,
					id<0 ? null : (Object)id);
		}

		/// <summary>
		/// Returns the ID associated to a node or a link, or -1 if there is no
		/// ID associated.
		/// </summary>
		/// <param name="nodeOrLink">The node or the link.</param>
		/// <returns>The ID associated to node or link, or -1 if there is none.</returns>
		public int GetIntIdentifier(object nodeOrLink) {
			object n = LayoutParametersUtil.GetNodeOrLinkProperty(_layout, nodeOrLink,
				NUMBER_PROPERTY);
			if (n == null) return -1;
			// The property only ever holds a boxed int written by SetIntIdentifier, so the
			// unboxing cast matches.
			return (int)n;
		}

		//------------------------------------------------------------------------------------
		// Fixed Nodes Access
		//------------------------------------------------------------------------------------

		/// <summary>
		/// This method, used by the algorithm to query fixed node flag, actually manages both
		/// fixed node flag from FixedNodeInterface and GetFixed/SetFixed property name.
		/// </summary>
		/// <param name="nodeId">The node ID to query.</param>
		/// <returns>True if the node is fixed, false otherwise.</returns>
		public bool IsFixed(int nodeId) {
			if (_topologicalData == null) {
				return false;
			}
			// Ids outside the current node range, including -1 for unnumbered nodes, count as not
			// fixed.
			if (nodeId < 0 || nodeId >= _topologicalData.GetNumberOfNodes()) {
				return false;
			}
			object node = _topologicalData.GetNode(nodeId);
			if (_fixedNodeInterface == null) {
				// Without an interface, a node is fixed only when the layout preserves fixed nodes
				// and the node carries the fixed flag.
				return _layout.PreserveFixedNodes && _layout.GetFixed(node);
			} else {
				return _fixedNodeInterface.IsFixed(node);
			}
		}
	}
}
