using System;
using System.Collections.Generic;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace SD.GalbeRa.ApplicationCore.EntityModel.ModelViews
{
	/// <summary>
	/// View class of a graph of InheritanceInfo objects
	/// </summary>
	internal class InheritanceModelView : SubGraphView<EntityDefinition, InheritanceEdge>
	{
		internal event EventHandler<ContainerEventArgs<InheritanceEdge>> EdgeAddedToMainGraph;

		/// <summary>
		/// Initializes a new instance of the <see cref="InheritanceModelView"/> class.
		/// </summary>
		/// <param name="mainGraph">The main graph.</param>
		public InheritanceModelView(GraphBase<EntityDefinition, InheritanceEdge> mainGraph)
			: base(mainGraph, true)
		{
		}


		/// <summary>
		/// Adds the entities specified to this view.
		/// </summary>
		/// <param name="entitiesToInclude"></param>
		internal void AddEntities(IEnumerable<EntityDefinition> entitiesToInclude)
		{
			// A null sequence is ignored rather than rejected.
			if (entitiesToInclude == null)
			{
				return;
			}

			foreach (var entity in entitiesToInclude)
			{
				Add(entity);
			}
		}


		protected override void HandleEdgeAddedToMainGraph(InheritanceEdge edgeAdded)
		{
			base.HandleEdgeAddedToMainGraph(edgeAdded);
			// The base handling runs first, so subscribers see the view after it has processed the
			// new edge.
			EdgeAddedToMainGraph.RaiseEvent(this, new ContainerEventArgs<InheritanceEdge>(edgeAdded));
		}


		/// <summary>
		/// Hook in to OnVertexAdded to check if edges are present which have as start or end vertex the added vertex which have as the other end an existing vertex,
		/// and include those
		/// </summary>
		/// <param name="vertex"></param>
		protected override void OnVertexAdded(EntityDefinition vertex)
		{
			base.OnVertexAdded(vertex);
			// fetch all edges in the main graph so we can find edges we can auto-add
			var edgesWithVertexAsStartVertex = MainGraph.GetEdgesFromStartVertex(vertex);
			// The edge list is the one returned for start-vertex edges, with the end-vertex edges
			// appended, so incoming and outgoing inheritance links are checked in one pass.
			edgesWithVertexAsStartVertex.AddRange(MainGraph.GetEdgesToEndVertex(vertex));
			// check the edges for edges whose both vertices exist in the view so we can auto-add them
			foreach (var currentEdge in edgesWithVertexAsStartVertex)
			{
				// An edge is only pulled into the view once both of its entities are in it; the
				// edge is added when its second entity arrives.
				if (Contains(currentEdge.StartVertex) && Contains(currentEdge.EndVertex))
				{
					// add the edge
					Add(currentEdge);
				}
			}
		}
	}
}
