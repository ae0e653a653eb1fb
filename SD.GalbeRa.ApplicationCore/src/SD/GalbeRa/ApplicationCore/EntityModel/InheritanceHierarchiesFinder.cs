using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel {
	/// <summary>
	/// Class which finds the inheritance hierarchies in a given <see cref="InheritanceHierarchiesGraph"/></summary>
	public class InheritanceHierarchiesFinder {
		#region Members
		private readonly InheritanceHierarchiesGraph _graphToCrawl;
		private DirectedGraph<EntityDefinition, InheritanceEdge> _transitiveClosure;
	    #endregion

		#region Class Property Declarations
		/// <summary>
		/// Gets the hierarchy per entity dictionary. Key is an entity in a hierarchy, value is the hierarchy.
		/// </summary>
		public Dictionary<EntityDefinition, InheritanceHierarchyView> HierarchyPerEntity { get; private set; }
		/// <summary>
		/// Gets the subhierarchies per entity dictionary. Key is an entity in a sub hierarchy, value is the subcore. 
		/// </summary>
		public Dictionary<EntityDefinition, SubHierarchyView> SubHierarchyPerEntity { get; private set; }
		/// <summary>
		/// Gets the subtypes per supertype dictionary. All subtypes are included, regardless whether it shares the hierarchy type with the supertype.
		/// </summary>
		public MultiValueDictionary<EntityDefinition, EntityDefinition> SubtypesPerSupertype { get; private set; }
		/// <summary>
		/// Gets the subtypes per supertype dictionary. Only subtypes in a subcore hierarchy are included, as these are the only subtypes for which target per entity based actions apply.
		/// </summary>
		public MultiValueDictionary<EntityDefinition, EntityDefinition> SubtypesPerSupertypeInSubHierarchy { get; private set; }
		/// <summary>
		/// Gets the list of hierarchy roots found.
		/// </summary>
		/// <value>The hierarchy roots.</value>
		public List<EntityDefinition> HierarchyRoots { get; private set; }
		/// <summary>
		/// Gets the list of subcore hierarchy roots found.
		/// </summary>
		/// <value>The hierarchy roots.</value>
		public List<EntityDefinition> SubHierarchyRoots { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="InheritanceHierarchiesFinder"/> class.
		/// </summary>
		/// <param name="graphToCrawl">The graph to crawl.</param>
		public InheritanceHierarchiesFinder(InheritanceHierarchiesGraph graphToCrawl) {
			ArgumentVerifier.CantBeNull(graphToCrawl, "graphToCrawl");
			_graphToCrawl = graphToCrawl;
		}
		#endregion

		#region Class Methods

		/// <summary>
		/// Finds the hierarchies in the graph.
		/// </summary>
		public void FindHierarchies() {
			// Idea: find transitive closure edges which are added in g+ (transitive closure) and are not present in g. This will return the edges from every subtype in g/g+
			// 
			// to the direct supertype. Then remove edges where target hierarchytype != start hierarchype type (removes edges where subtype of the edge is actually the encompassing subtype
			// of a tph subcore
			// This results in a forest where the transitive closure edges which are present in g (and only those) are the start vertices in trees which have at least two vertices.
			// The end vertex in the edges we're interested in are then the hierarchy roots. So we find all closing edges in that manner, create trees of the hierarchies per root
			// and then we have all hierarchies we need.
			// 
			// Now the interesting part happens when we want to obtain subcores. Remember that a subcore is 2 levels, so the inheritance hierarchy views we can create using the above
			// methodology is not good enough. For this we use the resulting forest after the removal of edges with unequal hierarchy types, that is, start vertices must be part
			// of a higher-level forest (lower level forest vertices, btw are subtypes of the vertices in the higher level forest). With these trees we will have the subcore
			// hierarchies. Only subcore hierarchies are interesting for target per entity semantics, so we only take those with depth >= 2 but we also need all hierarchies with a level > 2
			// to get all subtypes next to the entities in the first level down for deciding the barriers in a query for example. So, we capture all higher level hierarchies, but for
			// the ones to which we need the target per entity semantics, we keep those in a separate hierarchy per entity dictionary.

            // first save the edge producer function set by the graph and replace it
            var originalEdgeProducerFunc = _graphToCrawl.EdgeProducerFunc;
            // The edge producer swap sits in a try so the graph's own producer is restored even
            // when building the closure throws; the closure then holds plain InheritanceEdges.
            try
            {
                // All four result dictionaries are replaced on each call, so calling
                // FindHierarchies again never mixes results from an earlier run.
                HierarchyPerEntity = new Dictionary<EntityDefinition, InheritanceHierarchyView>();
                SubHierarchyPerEntity = new Dictionary<EntityDefinition, SubHierarchyView>();
                SubtypesPerSupertype = new MultiValueDictionary<EntityDefinition, EntityDefinition>();
                SubtypesPerSupertypeInSubHierarchy = new MultiValueDictionary<EntityDefinition, EntityDefinition>();
                // set an edge producer func which creates default InheritanceEdges, for the transitive closure later on. We're looking for non-extended edges
                _graphToCrawl.EdgeProducerFunc = (subType, superType) => new InheritanceEdge(subType, superType);
                // The closure is taken under the graph's SyncRoot when the graph is synchronized,
                // so it reflects one consistent state of the graph.
                _transitiveClosure = GeneralUtils.PerformSyncedAction(() => _graphToCrawl.TransitiveClosure(), _graphToCrawl.SyncRoot, _graphToCrawl.IsSynchronized);
            }
            finally
            {
                // Restored before ProcessTransitiveClosure runs, so views created later see the
                // graph with its original producer.
                _graphToCrawl.EdgeProducerFunc = originalEdgeProducerFunc;
            }

			// process retrieved graph.
			ProcessTransitiveClosure();
		}


		/// <summary>
		/// Processes the retrieved transitive closure.
		/// </summary>
		private void ProcessTransitiveClosure() {
			// identify V' (vertices) and V'' (vertices which are end points in (x,y) in E' where E' is the set of edges in the transitive closure graph)
			var verticesInTransitiveClosure = new HashSet<EntityDefinition>();
			// Roots are entities that appear only as an end vertex (supertype), never as a start
			// vertex. An entity with no inheritance edges appears in neither set and is not in any
			// hierarchy.
			var endVerticesInTransitiveClosure = new HashSet<EntityDefinition>();
			// Keyed by subtype with a plain Dictionary, so Add throws if a subtype has two real
			// supertype edges. This relies on each entity having at most one direct supertype.
			var realClosureEdgesPerStartEntity = new Dictionary<EntityDefinition, InheritanceEdge>();
            var realClosureEdgesPerEndEntity = new MultiValueDictionary<EntityDefinition, InheritanceEdge>();
			// In the closure, a subtype C of B of A gives edges C->B, B->A and C->A. Only C->B and
			// B->A exist in the real graph, so only those two are kept as real edges.
			foreach(var edge in _transitiveClosure.Edges) {
				verticesInTransitiveClosure.Add(edge.StartVertex);
				endVerticesInTransitiveClosure.Add(edge.EndVertex);
				// find real edge, if any. We grab it manually to avoid an infinite loop if we utilize the real graph's transitive closure function.
				var realEdge = GeneralUtils.PerformSyncedAction(() => _graphToCrawl.GetEdges(edge.StartVertex, edge.EndVertex).FirstOrDefault(), _graphToCrawl.SyncRoot, _graphToCrawl.IsSynchronized);
				// GetEdges on the real graph finds only direct edges, so closure-only (transitive)
				// edges yield null here and are skipped.
				if(realEdge != null) {
					// an edge is present in the real graph. Keep it as an edge from the closure graph which is also part of the real graph. 
					realClosureEdgesPerStartEntity.Add(edge.StartVertex, realEdge);
					// Keyed by supertype, so this maps each entity to its direct subtype edges.
					// FindSubHierarchies walks down the tree with it.
					realClosureEdgesPerEndEntity.Add(edge.EndVertex, realEdge);
				}
				// save all subtypes in the subtypes per supertype dictionary
				SubtypesPerSupertype.Add(edge.EndVertex, edge.StartVertex);
			}
			// identify the roots of the inheritance hierarchies by calculating V''-V' = S where S is a subset of V.
			HierarchyRoots = endVerticesInTransitiveClosure.Except(verticesInTransitiveClosure).ToList();
			// for each root, find the part of the hierarchy which is rooted in that root, that contains the EDGES.
			// a hierarchy with its edges can then be used to create a graph / view in the main graph. We also
			// add edges to other vertices found in that hierarchy in the result for the dictionaries.
			// a subcore, which has 2 levels at most per hierarchy, will then require special treatment
			foreach(var hierarchyRoot in HierarchyRoots) {
				// get all vertices in the hierarchy.
				var currentHierarchyVertices = SubtypesPerSupertype[hierarchyRoot];
				// create the hierarchy. The root vertex is added to it when it's created.
				var hierarchy = GetOrCreateInheritanceHierarchyView(HierarchyPerEntity, hierarchyRoot, g => new InheritanceHierarchyView(g));
				// now process all the vertices for which we already have subtypes
				foreach(var vertex in currentHierarchyVertices) {
					// add the vertex to its own hierarchy.
					hierarchy.Add(vertex);
					// register the vertex in our HierarchyPerEntity dictionary
					HierarchyPerEntity[vertex] = hierarchy;
					// Every non-root vertex of a hierarchy has a real edge to its direct
					// supertype, so this adds exactly the tree edges of the hierarchy.
					var edgeInRealGraph = realClosureEdgesPerStartEntity.GetValue(vertex);
					if(edgeInRealGraph != null) {
						// edge for this vertex is present in the real graph, add it to the hierarchy as an edge already present in the real graph.
						hierarchy.Add(edgeInRealGraph);
					}
				}
			}

			// now determine the subcores. A subcore is rooted at a vertex with 2 edges going out from it, in directed mode, and at start point of these 2 edges
			// is a vertex of a parent subcore hierarchy.

			SubHierarchyRoots = new List<EntityDefinition>();
			// Sub hierarchies are built only after all full hierarchies exist, because
			// GetOrCreateInheritanceHierarchyView gives each view the main graph.
			foreach(var hierarchyRoot in HierarchyRoots) {
				// Every full hierarchy root is also a sub hierarchy root. Sub hierarchy roots
				// found while recursing are appended after it.
				SubHierarchyRoots.Add(hierarchyRoot);
				FindSubHierarchies(hierarchyRoot, realClosureEdgesPerStartEntity, realClosureEdgesPerEndEntity);
				// The indexer throws when the root has no sub hierarchy entry. FindSubHierarchies
				// creates one whenever the root has any direct subtype edge, and every root has at
				// least one, since it was found as an end vertex.
				SubHierarchyPerEntity[hierarchyRoot].SetAsHierarchyRoot(hierarchyRoot);
			}
		}


		/// <summary>
		/// Finds the sub hierarchies rooted at the super type given.
		/// </summary>
		/// <param name="superType">Type of the super.</param>
		/// <param name="realClosureEdgesPerStartEntity">The real closure edges per start entity.</param>
		/// <param name="realClosureEdgesPerEndEntity">The real closure edges per end entity.</param>
		private void FindSubHierarchies(EntityDefinition superType, Dictionary<EntityDefinition, InheritanceEdge> realClosureEdgesPerStartEntity, MultiValueDictionary<EntityDefinition, InheritanceEdge> realClosureEdgesPerEndEntity) {
			// this is a depth first search algorithm where for each level, all direct subtype edges are added to a subcore, and then the next level is determined.
			// in that level, the subtype edges are added to a subcore as well
			// determine the hierarchy which is next to the current one, which is the next higher subcore. Find the subtype edges for the superType.
			// Those are added if they're between entities with the same hierarchy type (not subcore -> sub hierarchy, which occurs when a subtype in a (higher level) subcore
			// is found at a lower level (sub) hierarchy.
			var subTypeEdges = realClosureEdgesPerEndEntity.GetValue(superType);
			// A leaf has no subtype edges. It gets no sub hierarchy view of its own unless a
			// parent registered one for it.
			if((subTypeEdges == null) || (subTypeEdges.Count <= 0)) {
				return;
			}
			// create the sub hierarchy and register it.
			var subCore = GetOrCreateInheritanceHierarchyView(SubHierarchyPerEntity, superType, g => new SubHierarchyView(g));
			// add all subtype edges to the subcore hierarchy.
			foreach(var subtypeEdge in subTypeEdges) {
				// A subtype with a different inheritance type does not join the supertype's sub
				// hierarchy. It instead starts its own sub hierarchy, registered as a root.
				if(subtypeEdge.StartVertex.InheritanceType == subtypeEdge.EndVertex.InheritanceType) {
					// same hierarchy type, add the edge and add the start vertex (the subtype) to the current subcore.
					subCore.Add(subtypeEdge);
					subCore.Add(subtypeEdge.StartVertex);
					// add the hierarchy to the list of subcores of the subtype for faster lookup later on.
					SubHierarchyPerEntity[subtypeEdge.StartVertex] = subCore;
					// also add the subtype to the list of direct subtypes per supertype for a faster lookup later on.
					SubtypesPerSupertypeInSubHierarchy.Add(subtypeEdge.EndVertex, subtypeEdge.StartVertex);
					// now descend into the supertype of the end vertex of the edge (superType) if there is an edge for that supertype. As the supertype is within
					// this subcore, we have to add the subtype to the list of subtype per supertype of that supertype as well, recursively, as the subtype is also
					// a distinct subtype of that super-supertype.
					AddSubTypeToSubTypesOfSuperSuperType(subtypeEdge.StartVertex, subtypeEdge.EndVertex, realClosureEdgesPerStartEntity);
				} else {
					// though, in the subcore, the startvertex can be a hierarchy root. In that case, create a sub hierarchy for this start vertex too, because we need it as same as
					// the subcore we've just created. 
					var subcoreOfStartVertex = GetOrCreateInheritanceHierarchyView(SubHierarchyPerEntity, subtypeEdge.StartVertex, g => new SubHierarchyView(g));
					// don't set the hierarchy per entity dictionary, it's already done the other way around as the start vertex will be in the subcore too
					// add the start vertex to the subcore hierarchies as a hierarchy root
					SubHierarchyRoots.Add(subtypeEdge.StartVertex);
					// GetOrCreate has already added the start vertex to the view, so the vertex
					// check in SetAsHierarchyRoot passes.
					subcoreOfStartVertex.SetAsHierarchyRoot(subtypeEdge.StartVertex);
				}
				// process the subtypes of the subtype for this supertype
				FindSubHierarchies(subtypeEdge.StartVertex, realClosureEdgesPerStartEntity, realClosureEdgesPerEndEntity);
			}
		}


		/// <summary>
		/// Walks upward from superType through real supertype edges. While each ancestor has the
		/// subtype's inheritance type, the subtype is recorded as an indirect subtype of that
		/// ancestor. The walk stops at the first ancestor with a different type, or at the root.
		/// </summary>
		private void AddSubTypeToSubTypesOfSuperSuperType(EntityDefinition subType, EntityDefinition superType, Dictionary<EntityDefinition, InheritanceEdge> realClosureEdgesPerStartEntity) {
			var superSuperTypeEdge = realClosureEdgesPerStartEntity.GetValue(superType);
			if(superSuperTypeEdge == null) {
				// no super-supertype => end of the hierarchy.
				return;
			}
			// check if the super-supertype has the same hierarchy type as the subtype. If that's true for each level, it will be true for
			// all subtypes under it for the same reason, so that guarantees that the present subtype is a relevant subtype in the subcore
			// for the super-supertype. If the hierarchy types are different, that means the subtype will encompass more subhierarchies and is also
			// involved in a subcore under it, and if something is done for the actual subtype in that subcore, which goes recursive, the stuff
			// will eventually end at the subtype through one of these hierarchies, resulting in 'DistinctEntityInheritanceFieldsThroughSubcores' being dealth with
			// appropriatly.
			if(superSuperTypeEdge.EndVertex.InheritanceType == subType.InheritanceType) {
				// same hierarchy type, add the subtype as relevant subtype for that super-super type, so add it to the list of subtypes
				// for that entity.
				SubtypesPerSupertypeInSubHierarchy.Add(superSuperTypeEdge.EndVertex, subType);
				// descend into the supertype of the end vertex in the super-supertype.
				AddSubTypeToSubTypesOfSuperSuperType(subType, superSuperTypeEdge.EndVertex, realClosureEdgesPerStartEntity);
			}
			// otherwise stop, the subtype is not relevant in the supertype's subcore.
		}


		/// <summary>
		/// Returns the view registered for entity, or creates one over the main graph under its
		/// sync lock. The entity is added as the view's first vertex. The returned view is never
		/// null.
		/// </summary>
		private T GetOrCreateInheritanceHierarchyView<T>(Dictionary<EntityDefinition, T> container, EntityDefinition entity, Func<GraphBase<EntityDefinition, InheritanceEdge>, T> creatorFunc) where T : InheritanceHierarchyView {
			var toReturn = container.GetValue(entity);
			if(toReturn == null) {
				toReturn = GeneralUtils.PerformSyncedAction(() => creatorFunc(_graphToCrawl), _graphToCrawl.SyncRoot, _graphToCrawl.IsSynchronized);
				// The entity is added only when the view is newly created, so a view that already
				// exists is not changed here.
				container.Add(entity, toReturn);
				// also add entity to the sub core.
				toReturn.Add(entity);
			}
			return toReturn;
		}
		#endregion
	}
}
