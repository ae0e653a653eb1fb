using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.Graphs.Algorithms;
using Xunit;

namespace Algorithmia.Tests
{
	[Collection("CommandQueue")]
	public class GraphTests
	{
		/// <summary>
		/// Commandified graph operations go to the shared manager, so each test gets its own stack.
		/// </summary>
		public GraphTests()
		{
			CommandQueueManagerSingleton.GetInstance().ActivateCommandQueueStack(Guid.NewGuid());
		}


		[Fact]
		public void DirectedGraphRaisesEdgeEventsAndRemovesOrphans()
		{
			var graph = new DirectedGraph<string, DirectedEdge<string>>() { RemoveOrphanedVerticesOnEdgeRemoval = true };
			var log = new List<string>();
			graph.VertexAdded += (s, e) => log.Add("v+" + e.InvolvedElement);
			graph.VertexRemoved += (s, e) => log.Add("v-" + e.InvolvedElement);
			graph.EdgeAdding += (s, e) => log.Add("e?" + e.InvolvedElement.StartVertex);
			graph.EdgeAdded += (s, e) => log.Add("e+" + e.InvolvedElement.StartVertex + e.InvolvedElement.EndVertex);
			graph.EdgeRemoved += (s, e) => log.Add("e-" + e.InvolvedElement.StartVertex + e.InvolvedElement.EndVertex);

			var ab = new DirectedEdge<string>("A", "B");
			graph.Add(ab);
			graph.Add(new DirectedEdge<string>("B", "C"));
			// Vertices are added before the edge that uses them, and EdgeAdding comes before
			// EdgeAdded. B already exists when the second edge is added, so only C is added then.
			Assert.Equal(new[] { "v+A", "v+B", "e?A", "e+AB", "v+C", "e?B", "e+BC" }, log);
			Assert.True(graph.ContainsEdge("A", "B"));
			Assert.False(graph.ContainsEdge("B", "A"));
			Assert.Single(graph.GetEdgesFromStartVertex("B"));
			Assert.Single(graph.GetEdgesToEndVertex("B"));

			log.Clear();
			graph.Remove(ab);
			// A loses its only edge and is removed as an orphan. B keeps its edge to C.
			Assert.Equal(new[] { "e-AB", "v-A" }, log);
			Assert.Equal(new[] { "B", "C" }, graph.Vertices.OrderBy(v => v));
			Assert.True(graph.IsConnected());

			// With events suppressed, nothing is logged. Removing B also removes its edge to C,
			// which orphans C, so no vertices remain.
			graph.SuppressEvents = true;
			graph.Remove("B");
			Assert.Equal(2, log.Count);
			Assert.Empty(graph.Vertices);
		}


		[Fact]
		public void UndoOfCommandifiedVertexRemovalRestoresItsEdges()
		{
			var graph = new NonDirectedTestGraph();
			graph.Add(new Edge<string>("A", "B", false));
			graph.Add(new Edge<string>("C", "B", false));
			// Edges are non-directed: B has edges to both A and C, and the edge A-B is found by
			// asking for B-A.
			Assert.Equal(2, graph.GetEdgesFromStartVertex("B").Count);
			Assert.Single(graph.GetEdges("B", "A"));

			// Removing B removes both of its edges, which leaves A and C without edges.
			graph.Remove("B");
			Assert.Empty(graph.Edges);
			Assert.Equal(new[] { "A", "C" }, graph.GetOrphanedVertices().OrderBy(v => v));
			Assert.False(graph.IsConnected());

			// One undo restores the vertex and both of its edges.
			CommandQueueManagerSingleton.GetInstance().UndoLastCommand();
			Assert.Equal(3, graph.VertexCount);
			Assert.Equal(2, graph.Edges.Count());
			Assert.True(graph.IsConnected());
		}


		[Fact]
		public void EdgeRefusedByValidationIsNotAdded()
		{
			var graph = new NoSelfLoopGraph();
			// Add returns false when ValidateEdgeForAddition refuses the edge.
			Assert.False(graph.Add(new DirectedEdge<string>("A", "A")));
			Assert.Empty(graph.Edges);
			Assert.True(graph.Add(new DirectedEdge<string>("A", "B")));
		}


		[Fact]
		public void SubGraphViewFollowsRemovalsFromMainGraph()
		{
			var main = new DirectedGraph<string, DirectedEdge<string>>();
			var ab = new DirectedEdge<string>("A", "B");
			main.Add(ab);
			main.Add(new DirectedEdge<string>("B", "C"));
			var view = new SubGraphView<string, DirectedEdge<string>>(main);
			bool isEmptyRaised = false;
			view.IsEmpty += (s, e) => isEmptyRaised = true;
			view.Add("A");
			view.Add("B");
			view.Add(ab);

			// The view drops the edges and vertices that the main graph removes, and it raises
			// IsEmpty when its last vertex is gone.
			main.Remove(ab);
			Assert.Empty(view.Edges);
			main.Remove("A");
			Assert.Equal(new[] { "B" }, view.Vertices);
			main.Remove("B");
			Assert.True(isEmptyRaised);

			// After Dispose, the view stays empty while the main graph changes.
			view.Dispose();
			main.Add(new DirectedEdge<string>("C", "D"));
			Assert.Empty(view.Vertices);
		}


		[Fact]
		public void TopologicalSorterOrdersAlongEdges()
		{
			// edges point from the dependent vertex to the vertex it depends on
			var graph = new DirectedGraph<string, DirectedEdge<string>>();
			graph.Add(new DirectedEdge<string>("Order", "Customer"));
			graph.Add(new DirectedEdge<string>("OrderLine", "Order"));
			graph.Add(new DirectedEdge<string>("OrderLine", "Product"));
			graph.Add("Loose");

			var sorter = new TopologicalSorter<string, DirectedEdge<string>>(graph);
			sorter.Sort();
			var result = sorter.SortResults;
			// All five vertices are sorted, including Loose, which has no edges.
			Assert.Equal(5, result.Count);
			// The vertex that is depended on comes first: Customer before Order, and Order before
			// OrderLine.
			Assert.True(result.IndexOf("Customer") < result.IndexOf("Order"));
			Assert.True(result.IndexOf("Order") < result.IndexOf("OrderLine"));
			Assert.True(result.IndexOf("Product") < result.IndexOf("OrderLine"));

			// Passing true reverses the order, so dependents come first.
			var reversed = new TopologicalSorter<string, DirectedEdge<string>>(graph, true);
			reversed.Sort();
			Assert.True(reversed.SortResults.IndexOf("OrderLine") < reversed.SortResults.IndexOf("Order"));
			Assert.True(reversed.SortResults.IndexOf("Order") < reversed.SortResults.IndexOf("Customer"));
		}


		[Fact]
		public void TopologicalSorterThrowsOnCycleUnlessCycleEdgesAreIgnored()
		{
			var graph = new DirectedGraph<string, DirectedEdge<string>>();
			graph.Add(new DirectedEdge<string>("A", "B"));
			graph.Add(new DirectedEdge<string>("B", "C"));
			graph.Add(new DirectedEdge<string>("C", "A"));
			Assert.Throws<InvalidOperationException>(() => new TopologicalSorter<string, DirectedEdge<string>>(graph).Sort());

			// With cycle edges ignored, the sort succeeds; here the result is C, B, A.
			var sorter = new TopologicalSorter<string, DirectedEdge<string>>(graph) { SeeCycleCreatingEdgesAsNonExistend = true };
			sorter.Sort();
			Assert.Equal(new[] { "C", "B", "A" }, sorter.SortResults);
		}


		[Fact]
		public void TransitiveClosureAddsEdgesToAllReachableVertices()
		{
			// TransitiveClosure creates new edges with this factory; a graph without one throws.
			var graph = new DirectedGraph<string, DirectedEdge<string>>((s, e) => new DirectedEdge<string>(s, e));
			graph.Add(new DirectedEdge<string>("A", "B"));
			graph.Add(new DirectedEdge<string>("B", "C"));
			var closure = graph.TransitiveClosure();
			Assert.True(closure.ContainsEdge("A", "C"));
			// The closure holds A->B, B->C and the added A->C. It is a new graph, so the source
			// keeps two edges.
			Assert.Equal(3, closure.Edges.Count());
			Assert.Equal(2, graph.Edges.Count());
			Assert.Throws<InvalidOperationException>(() => new DirectedGraph<string, DirectedEdge<string>>().TransitiveClosure());
		}


		private class NonDirectedTestGraph : GraphBase<string, Edge<string>>
		{
			public NonDirectedTestGraph() : base(false, true, true)
			{
			}
		}


		private class NoSelfLoopGraph : DirectedGraph<string, DirectedEdge<string>>
		{
			protected override bool ValidateEdgeForAddition(DirectedEdge<string> edgeToAdd, string startVertex, string endVertex)
			{
				return startVertex != endVertex;
			}
		}
	}
}
