using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// View onto the main graph which contains an inheritance hierarchy
	/// </summary>
	public class InheritanceHierarchyView : SubGraphView<EntityDefinition, InheritanceEdge>
	{
		public EntityDefinition HierarchyRoot { get; private set; }


		/// <summary>
		/// Creates a new inheritance hierarchy view
		/// </summary>
		public InheritanceHierarchyView(GraphBase<EntityDefinition, InheritanceEdge> mainGraph) : base(mainGraph) { }

		/// <summary>
		/// specifies the given entity as the hierarchy root. This function checks if the entity is actually part of this view
		/// </summary>
		public void SetAsHierarchyRoot(EntityDefinition newRoot)
		{
			ArgumentVerifier.CantBeNull(newRoot, "newRoot");
			// Throws when newRoot is not a vertex of this view, so the root must be added before
			// it is set.
			ArgumentVerifier.ShouldBeTrue(e => this.Vertices.Contains(e), newRoot, string.Format("The entity '{0}' is set as the hierarchy root of this view, but it's not part of this view", newRoot.FullName));
			this.HierarchyRoot = newRoot;
		}


		/// <summary>
		/// Adds all subtypes for the entity given to this view, if that entity is a supertype 
		/// </summary>
		internal void AddSubtypesForEntityToView(EntityDefinition superType)
		{
			// Subtypes are pulled in only for supertypes already in the view, so a view only grows
			// downward from vertices it holds.
			if(!this.Contains(superType))
			{
				return;
			}
			// retrieve all edges to the supertype and add those and the subtypes involved to the hierarchy.
			var edges = this.MainGraph.GetEdgesToEndVertex(superType);
			foreach(var edge in edges)
			{
				this.Add(edge.StartVertex);
				// The subtype is added before its edge, so the view holds both endpoints when the
				// edge goes in. Adding the edge calls OnEdgeAdded, which recurses into that
				// subtype's own subtypes, so a whole subtree is pulled in.
				this.Add(edge);
			}
		}


		#region Class Overrides
		/// <summary>
		/// Handles the edge added to main graph.
		/// </summary>
		/// <param name="edgeAdded">The edge added.</param>
		protected override void HandleEdgeAddedToMainGraph(InheritanceEdge edgeAdded) {
			base.HandleEdgeAddedToMainGraph(edgeAdded);
			// if the end vertex of the edge is already in the inheritance hierarchy in this view, add the start vertex and the edge.
			if(this.Vertices.Contains(edgeAdded.EndVertex)) {
				// The start vertex is added before the edge, so the view holds both endpoints when
				// the edge goes in.
				Add(edgeAdded.StartVertex);
				Add(edgeAdded);
			}
		}


		/// <summary>
		/// When an edge is added to this view, this method is called. It adds the subtypes of the start vertex of the edge,
		/// found in the main graph (<see cref="SubGraphView{TVertex,TEdgeType}.MainGraph"/>), to this view.</summary>
		/// <param name="edge">The edge.</param>
		protected override void OnEdgeAdded(InheritanceEdge edge) {
			base.OnEdgeAdded(edge);
			// Each added edge pulls in the full subtree below its subtype from the main graph, so
			// adding one edge can add many vertices.
			AddSubtypesForEntityToView(edge.StartVertex);
		}


		/// <summary>
		/// When a vertex is removed from this view, this method is called. It removes all edges for the end vertex specified, which are in this view, recursively.</summary>
		/// <param name="vertex">The vertex.</param>
		protected override void OnVertexRemoved(EntityDefinition vertex)
		{
			base.OnVertexRemoved(vertex);
			// as the removed entity is a supertype, all edges to this supertype and the subtypes themselves will have to be removed
			RemoveEdgesForSupertype(vertex);
		}


		/// <summary>
		/// Handles the removal of the edge given from the main graph
		/// </summary>
		/// <param name="edgeRemoved"></param>
		protected override void HandleEdgeRemovedFromMainGraph(InheritanceEdge edgeRemoved)
		{
			// if a hierarchy edge is removed from the main graph, this view has to drop the subject containted in it as well. Note that this can
			// lead to orphan edges, e.g. S -> X and A -> B, X -> B. If X -> B is removed, S is also dropped, but A->B stays. This is an edge-case which
			// won't occur when we setup the graph. At most A -> B would have stayed in the view but not in the main graph (if it was just an edge from the transitive
			// closure, this is an edge case too in the finder and won't occur)
			this.Remove(edgeRemoved.StartVertex);
		}
		#endregion


		#region Class Private Methods


		/// <summary>
		/// Removes edges when a vertex is removed to prevent orphans
		/// </summary>
		/// <param name="superType">The vertex that was removed.</param>
		private void RemoveEdgesForSupertype(EntityDefinition superType)
		{
			// as we're dealing with small hierarchies, a temporary dictionary is okay, we don't need a helper dictionary/field in this class to prevent
			// performance issues. We look for edges ending at an entity and we need the start vertex.
			var edgesPerSuperType = new MultiValueDictionary<EntityDefinition, InheritanceEdge>();
			// Edges are grouped by supertype before any removal, because the removals below change
			// this.Edges.
			foreach(var edge in this.Edges) {
				edgesPerSuperType.Add(edge.EndVertex, edge);
			}
			// remove edges
			RemoveEdgesForSupertype(edgesPerSuperType, superType);
		}


		/// <summary>
		/// Removes the subtypes and their edges for super type.
		/// </summary>
		/// <param name="edgesPerSuperType">The edges per super type dictionary.</param>
		/// <param name="superType">Type of the vertex which was removed as supertype.</param>
		private void RemoveEdgesForSupertype(MultiValueDictionary<EntityDefinition, InheritanceEdge> edgesPerSuperType, EntityDefinition superType)
		{
			// The entries for this supertype are removed from the lookup as they are fetched, so
			// each supertype's edges are handled once during the recursion.
			var edgesFound = edgesPerSuperType.GetValues(superType, true);
			if(edgesFound.Count <= 0) {
				return;
			}
			foreach(var edge in edgesFound) {
				// first remove edge from this view. We don't use DisconnectFromAll as we know for sure the subtype is removed from the hierarchy:
				// it's part of it.
				this.Remove(edge);
				// remove the subtype
				this.Remove(edge.StartVertex);
				// descend with the subtype as supertype
				RemoveEdgesForSupertype(edgesPerSuperType, edge.StartVertex);
			}
		}
		#endregion
	}
}
