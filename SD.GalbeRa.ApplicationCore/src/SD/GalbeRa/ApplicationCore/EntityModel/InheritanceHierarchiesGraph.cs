using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.Graphs.Algorithms;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using System.Xml;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Contains a Directed Graph consisting of EntityDefinition objects and InheritanceEdge instances. Per InheritanceHierarchyView, which is an induced subgraph of this class, the two input parameters
	/// of the InheritanceHierarchyView constructor are used to create two sets of linked lists, one for indexing edges and one for indexing vertices. This enables the view to return all direct vertices for a given
	/// vertex, with O(k+m) time, with k being the total number of vertices and m being the total number of edges. The number of vertices and edges per view is usually also low. The view is kept updated to changes made to
	/// this graph.
	/// </summary>
	/// <remarks>The view subscribes to this graph's events at construction to get updates. The construction is done so that the original parts of this class as used in GalbeRa v1 are unchanged so compatibility is optimal.</remarks>
	public class InheritanceHierarchiesGraph : DirectedGraph<EntityDefinition, InheritanceEdge>, ISerializableToXml
	{
		#region Class Member Declarations
		private readonly Dictionary<EntityDefinition, InheritanceHierarchyView> _hierarchyPerEntity;
		private bool _deserializing;
		private readonly Project _containingProject;
		#endregion

		/// <summary>CTor</summary>
		public InheritanceHierarchiesGraph(Project containingProject)
			: base(true, true)
		{
			_containingProject = containingProject;
			RemoveOrphanedVerticesOnEdgeRemoval = true;
			EdgeProducerFunc = (sn, en) => new InheritanceEdge(sn, en);
			_hierarchyPerEntity = new Dictionary<EntityDefinition, InheritanceHierarchyView>();
		}


		/// <summary>
		/// Gets all the names which are in use by owned elements for the given entity with all of its sub- and super-types for which they'll be in use when generating code.
		/// </summary>
		/// <param name="element">Element to get the involved element names of.</param>
		/// <returns>A list with all name strings of the owned elements for in the complete hierarchy of this entity.</returns>
		public List<string> GetAllNamesInUseByOwnedElementsInCompleteHierarchy(EntityDefinition element)
		{
			if(element == null)
			{
				return new List<string>();
			}
			var toReturn = new List<string>(element.GetAllNamesInUseByOwnedElements());
			// An entity with type None is not in any hierarchy, so only its own names count.
			if(element.InheritanceType == InheritanceHierarchyType.None)
			{
				// return early, there is no inheritance hierarchy.
				return toReturn;
			}

			// handle the super-types as well
			var superTypes = GetAllSuperTypesForEntities(new[] {element});
			var subTypes = GetAllSubtypesForEntity(element);
			// Union removes entities that are both supertypes and subtypes in the result, but
			// names repeated across entities are kept.
			foreach(var entityInHierarchy in superTypes.Union(subTypes))
			{
				toReturn.AddRange(entityInHierarchy.GetAllNamesInUseByOwnedElements());
			}
			return toReturn;
		}


		/// <summary>
		/// Gets all super types for the entities supplied and returns them.
		/// </summary>
		/// <param name="subTypes">entities to get the supertypes for</param>
		/// <returns>all supertypes of the entities supplied.</returns>
		public List<EntityDefinition> GetAllSuperTypesForEntities(IEnumerable<EntityDefinition> subTypes)
		{
			// Entities with inheritance type None are skipped; Distinct removes supertypes shared
			// by several inputs.
			return subTypes.Where(e=>e.InheritanceType != InheritanceHierarchyType.None).SelectMany(e=>GetAllEntitiesOnPathToHierarchyRoot(e), (e, s)=>s).Distinct().ToList();
		}
		

		/// <summary>
		/// Makes the passed in entity abstract or non abstract,
		/// depending on IsAbstract value of the object
		/// </summary>
		/// <param name="entity"></param>
		public void ToggleIsAbstractFlag(EntityDefinition entity)
		{
			if(base.Contains(entity))
			{
				entity.IsAbstract = !entity.IsAbstract;
			}
		}


		/// <summary>
		/// Serializes the content of the instance implementing this interface to the Xml writer passed in, using the serializer passed in.
		/// </summary>
		/// <param name="serializer">Serializer which can 'manage' the serialization process, at a higher level.</param>
		public void SerializeToWriter(Core.ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("InheritanceHierarchies");
			SerializeInheritanceEdges(serializer.Writer);
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes the content of the instance implementing this interface from the reader passed in, using the supplied settings object.
		/// </summary>
		/// <param name="reader">Xml reader to read from.</param>
		/// <param name="containingProject">the Project instance this InheritanceHierarchiesGraph is part of.</param>
		/// <exception cref="SD.GalbeRa.Core.Exceptions.XmlReadException">Thrown when reading was ok but validation of the read content failed.</exception>
		/// <exception cref="XmlException">Thrown when the content of node can't be read correctly. Wraps any actual Exception object which occurred.</exception>
		public void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			try
			{
				// Graph events and _deserializing are switched off so that loading edges doesn't
				// mark entities as changed or send hierarchy notifications; the finally block
				// restores both even when reading fails.
				base.SuppressEvents = true;
				_deserializing = true;
				reader.PrepareReaderForFirstRead();
				var sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
				// Entities are looked up by FullNameForXml, the same key SerializeInheritanceEdges
				// writes; a duplicate name makes ToDictionary throw before any edge is read.
				var entities = containingProject.EntityModel.Vertices.ToDictionary(e=>e.FullNameForXml);
				using(var subReader = reader.GetSubtreeReader())
				{
					try
					{
						while(subReader.ReadNext())
						{
							// get edge's super and sub type
							var superTypeString = subReader.GetMandatoryAttribute("SuperType");
							var subTypeString = subReader.GetMandatoryAttribute("SubType");
							var sourceEntity = entities.GetValue(superTypeString);
							if(sourceEntity == null)
							{
								throw new XmlException(string.Format("Entity '{0}' not found", superTypeString));
							}
							// announce entity to be silent.
							var oldSourceEntitySuppressEvents = sourceEntity.SuppressEvents;
							sourceEntity.SuppressEvents = true;

							var targetEntity = entities.GetValue(subTypeString);
							if(targetEntity == null)
							{
								throw new XmlException(string.Format("Entity '{0}' not found", subTypeString));
							}
							var oldTargetEntitySuppressEvents = targetEntity.SuppressEvents;
							targetEntity.SuppressEvents = true;
							// Edges run from subtype to supertype, so the XML SubType becomes the
							// start vertex and SuperType the end vertex, the reverse of the
							// attribute order read above.
							Add(new InheritanceEdge(targetEntity, sourceEntity));
							sourceEntity.SuppressEvents = oldSourceEntitySuppressEvents;
							targetEntity.SuppressEvents = oldTargetEntitySuppressEvents;
						}
					}
					catch(Exception ex)
					{
						// Any failure, including a missing entity, is wrapped with the source
						// position of the starting element.
						throw new XmlReadException(ex, sourceInfo);
					}
				}
			}
			finally
			{
				_deserializing = false;
				base.SuppressEvents = false;
			}
		}
		

		/// <summary>
		/// Determines whether the passed in entity is the hierarchy root of an inheritance hierarchy.
		/// </summary>
		/// <param name="entity">Entity.</param>
		/// <returns>
		/// 	<c>true</c> if [is hierarchy root] [the specified entity]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsHierarchyRoot(EntityDefinition entity)
		{
			return base.Contains(entity) && !IsSubType(entity);
		}
		

		/// <summary>
		/// Determines whether the passed in entity is a subtype. Returns true if there is a 'supertype' for the passed in instance.
		/// </summary>
		/// <param name="entity">Element to check. There is no check whether the argument in nonnull.</param>
		/// <returns>true if this instance is a subtype in another entity hierarchy, false otherwise</returns>
		public bool IsSubType(EntityDefinition entity)
		{
			return GetSupertypeForEntity(entity) != null;
		}


		/// <summary>
		/// Determines whether the passed in entity is part of an inheritance hierarchy.
		/// </summary>
		/// <param name="entity">Entity to use.</param>
		/// <returns>true if the entity is part of an inheritance hierarchy, false otherwise</returns>
		public bool IsInInheritanceHierarchy(EntityDefinition entity)
		{
			return base.Contains(entity);
		}
		

		/// <summary>
		/// Gets the full hierarchy for the entity passed in, which is the SG which contains the passed in entity. Can return null
		/// </summary>
		/// <param name="entity">Entity to get the hierarchy of. Can be the hierarchy root or a leaf.</param>
		/// <returns>the hierarchy (subgraph) containing the passed in entity or null if no hierarchy could be found.</returns>
		public InheritanceHierarchyView GetFullHierarchyOfEntity(EntityDefinition entity)
		{
			return _hierarchyPerEntity.GetValue(entity);
		}


		/// <summary>
		/// Gets the supertype for entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>The supertype or null if no supertype could be found.</returns>
		public EntityDefinition GetSupertypeForEntity(EntityDefinition entity)
		{
			ArgumentVerifier.CantBeNull(entity, "entity");
			var edge = GetEdgesFromStartVertex(entity).FirstOrDefault();
			EntityDefinition toReturn = null;
			if(edge != null)
			{
				// start vertex of this edge is the subtype so the supertype is the end vertex.
				toReturn = edge.EndVertex;
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the direct subtypes for entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>IEnumerable instance with the subtypes of the entity passed in if any subtypes are available</returns>
		/// <remarks>Throws ArgumentNullException if entity is null</remarks>
		public IEnumerable<EntityDefinition> GetDirectSubtypesForEntity(EntityDefinition entity)
		{
			ArgumentVerifier.CantBeNull(entity, "entity");
			// get edges to the end vertex and return their start vertex.
			return from r in GetEdgesToEndVertex(entity).OrderBy(r=>r.EndVertex.Name) select r.StartVertex;
		}
		

		/// <summary>
		/// Gets the subgraph for the specified entity. If the entity has no subtypes, a subgraph will be returned
		/// with only 'entity'. If the entity is not part of one of the contained subgraphs null is returned.
		/// </summary>
		/// <param name="entity">Entity.</param>
		/// <returns>The subgraph which contains all relationships for the passed in entity</returns>
		public SubHierarchyView GetSubHierarchyForEntity(EntityDefinition entity)
		{
			// A new finder runs over the whole graph on every call, so this costs a full hierarchy
			// scan each time.
			InheritanceHierarchiesFinder hierarchiesFinder = new InheritanceHierarchiesFinder(this);
			hierarchiesFinder.FindHierarchies();
			return hierarchiesFinder.SubHierarchyPerEntity.GetValue(entity);
		}


		/// <summary>
		/// Gets all the subtypes in the current full SubHierarchy for an entity, excl. the entity itself.
		/// </summary>
		/// <param name="entity">Entity</param>
		/// <returns>All subtypes in the sub-hierarchy for an entity, excl. the entity itself, even if it's the root of the entire hierarchy.</returns>
		public IEnumerable<EntityDefinition> GetAllSubtypesInSubHierarchyForEntity(EntityDefinition entity)
		{
			InheritanceHierarchiesFinder hierarchiesFinder = new InheritanceHierarchiesFinder(this);
			hierarchiesFinder.FindHierarchies();

			// A missing entry gives an empty set, never null.
			return (hierarchiesFinder.SubtypesPerSupertypeInSubHierarchy.TryGetValue(entity, out var subTypes) ? subTypes : null)
				?? new HashSet<EntityDefinition>();
		}


		/// <summary>
		/// Gets all the subtypes in the current entire hierarchy for an entity, excl. the entity itself.
		/// </summary>
		/// <param name="entity">Entity</param>
		/// <returns>All subtypes, excl. the entity itself.</returns>
		public HashSet<EntityDefinition> GetAllSubtypesForEntity(EntityDefinition entity)
		{
			// Entities of type None have no hierarchy, so the graph scan is skipped.
			if(entity.InheritanceType == InheritanceHierarchyType.None)
			{
				return new HashSet<EntityDefinition>();        // return early
			}
			InheritanceHierarchiesFinder hierarchiesFinder = new InheritanceHierarchiesFinder(this);
			hierarchiesFinder.FindHierarchies();

			return (hierarchiesFinder.SubtypesPerSupertype.TryGetValue(entity, out var subTypes) ? subTypes : null)
				?? new HashSet<EntityDefinition>();
		}


		/// <summary>
		/// Recursive method for collecting all entities on the path to subType to root of hierarchy. By definition root not included.
		/// </summary>
		/// <param name="subType">Subtype to use as starting point.</param>
		/// <returns>The entities on the path to the hierarchy root.</returns>
		public List<EntityDefinition> GetAllEntitiesOnPathToHierarchyRoot(EntityDefinition subType)
		{
			List<EntityDefinition> toReturn = new List<EntityDefinition>();
			GetAllEntitiesOnPathToHierarchyRoot(subType, toReturn);
			return toReturn;
		}


		/// <summary>
		/// Creates the transitive closure of this directed graph. The vertices are processed in topological order and for each edge
		/// the implied edges are added to a copy of this graph.
		/// </summary>
		/// <returns>DirectedGraph which is an extension of the current instance.</returns>
		/// <exception cref="InvalidOperationException">When the graph doesn't have its EdgeProducerFunc set.</exception>
		public override DirectedGraph<EntityDefinition, InheritanceEdge> TransitiveClosure()
		{
			// The copy is built before the null check, so a missing EdgeProducerFunc is only
			// reported after the copy exists.
			DirectedGraph<EntityDefinition, InheritanceEdge> transitiveClosure = new DirectedGraph<EntityDefinition, InheritanceEdge>(this, base.EdgeProducerFunc);
			if(base.EdgeProducerFunc == null)
			{
				throw new InvalidOperationException("To be able to produce a Transitive Closure of this graph, the graph has to have its EdgeProducerFunc set to produce new edges. It's currently not set (null).");
			}

			// Keyed on start vertex; ToDictionary throws on a duplicate key, so this relies on
			// every subtype having at most one supertype edge, which ValidateEdgeForAddition
			// enforces.
			var edgeToVertexMap = Edges.ToDictionary(e => e.StartVertex );

			var sorter = new TopologicalSorter<EntityDefinition, InheritanceEdge>(this, true);
			sorter.Sort();
			MultiValueDictionary<EntityDefinition, EntityDefinition> fromEdgeStart = new MultiValueDictionary<EntityDefinition, EntityDefinition>();

			// Topological order guarantees a vertex's own ancestors are already collected in
			// fromEdgeStart before its descendants are processed.
			foreach(var orderedVertex in sorter.SortResults)
			{
				var edge = edgeToVertexMap.GetValue(orderedVertex);
				if(edge == null)
				{
					continue;
				}
				// process the TO vertex first.
				fromEdgeStart.Add(edge.EndVertex, edge.StartVertex);
				// Every vertex already reachable below the subtype becomes reachable below the
				// supertype too; the bool argument lets a vertex with no entry yield an empty
				// sequence.
				foreach(var fromVertex in fromEdgeStart.GetValues(edge.StartVertex, true))
				{
					fromEdgeStart.Add(edge.EndVertex, fromVertex);
				}
			}

			// now create all edges which are in fromEdgeStart, which aren't in the TC yet.
			foreach(var startVertex in fromEdgeStart)
			{
				foreach(var endVertex in startVertex.Value)
				{
					// Closure edges run subtype to supertype, matching the direction of the
					// original edges, so the key (supertype) is the end vertex.
					if(!transitiveClosure.ContainsEdge(endVertex, startVertex.Key))
					{
						transitiveClosure.Add(base.EdgeProducerFunc(endVertex, startVertex.Key));
					}
				}
			}
			return transitiveClosure;
		}


		/// <summary>
		/// Removes the entity as subtype. This has to be performed prior to removing the entity as such, as we can't call on the entity itself, so we have to do it here
		/// in which we don't have any hint about which entity is the subtype (this is intended)
		/// </summary>
		/// <param name="subType">Type of the sub.</param>
		/// <exception cref="InternalErrorException">Thrown if more than one inheritance edge is present for the entity passed in. This is a programming error</exception>
		internal void RemoveEntityAsSubtype(EntityDefinition subType)
		{
			// get all edges for the startvertex
			HashSet<InheritanceEdge> edges = GetEdgesFromStartVertex(subType);
			// More than one outgoing edge would mean two supertypes, which ValidateEdgeForAddition
			// never allows.
			if(edges.Count > 1)
			{
				// programming error
				throw new InternalErrorException("RemoveEntityAsSubtype", "Project", string.Format("The entity '{0}' has two or more inheritance edges!", subType.FullName));
			}
			// remove all edges found (normally 1)
			foreach(var edge in edges)
			{
				base.Remove(edge);
			}
		}
		
		
		/// <summary>
		/// Validates the entire graph and all vertices.
		/// </summary>
		/// <returns>True if valid, false otherwise</returns>
		internal bool Validate()
		{
			bool toReturn = true;
			List<InheritanceEdge> edges = GetEdgesSyncedAsList();
			List<EntityDefinition> vertices = GetVerticesSyncedAsList();
			// first check all vertices which are subtypes.
			foreach(EntityDefinition subType in edges.Select( e => e.StartVertex ))
			{
				// A copy is iterated, since the correction may later change the collection.
				foreach(IIdentifyingField field in subType.IdentifyingFields.ToListSafe())
				{
					if( field.ContainingElement == subType )
					{
						// subtype shouldn't have a field in the identifying fields collection
						var fieldToReset = field;
						MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(subType.FullName, true, 
							"The field '{0}' is marked as an identifying field of entity '{1}', however '{1}' is a sub-type and should inherit its identifying fields from its super-type.", 
							field.FullName, subType.FullName)
							.AddCorrection("Un-mark field '{0}' as an identifying field for EntityDefinition '{1}'".AsFormatted(field.FullName, subType.FullName), 1, ()=> 
							{
								fieldToReset.IsPartOfIdentifyingFields = false;
								return true;
							}, CorrectionActionType.None));
						toReturn = false;
						// do not return now, but continue looking for problems
					}
				}

				// Discriminator checks run only while no error has been found so far, so later
				// errors may surface only after earlier ones are corrected.
				if(toReturn && subType.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy)
				{
					// check for correct config of discriminator field of the Hierarchy Root. This means: Corrcte field and discriminatority info is set into the field. Doesn't check for
					// duplicate values. Not needed, since sub-check stuff does care about it (and better)
					EntityDefinition hierarchyRoot = GetSubHierarchyForEntity(subType).HierarchyRoot;
					if(hierarchyRoot != null)
					{
						var sourceLocator = hierarchyRoot.CreateSourceLocationDataObject();
						sourceLocator.EditorHint = SourceLocationEditorHintType.InheritanceInfo;
						if(hierarchyRoot.DiscriminatorField == null)
						{
							toReturn = false;
							MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(hierarchyRoot.FullName, true, 
								"The entity definition '{0}' is in an inheritance hierarchy of type 'TargetPerEntityHierarchy' however no discriminator field has been set.", 
								hierarchyRoot.FullName)
								.AddCorrection("Open entity '{0}' in its editor and manually set a discriminator field in the Inheritance Info tab.".AsFormatted(hierarchyRoot.FullName), 1, ()=>
								{
									MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator);
								}, CorrectionActionType.None));
						}
						else
						{
							if(!hierarchyRoot.DiscriminatorField.IsReadOnly)
							{
								toReturn = false;
								// Captured before the closure so the correction marks the field
								// that was checked, even if the discriminator field changes later.
								IFieldElementCore fieldToMark = hierarchyRoot.DiscriminatorField;
								MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(hierarchyRoot.FullName, true, 
									"The entity definition '{0}' is in an inheritance hierarchy of type 'TargetPerEntityHierarchy' with the discriminator field '{1}' however the discriminator field isn't marked as read-only, which is required.", 
									hierarchyRoot.FullName, hierarchyRoot.DiscriminatorField.Name)
									.AddCorrection("Open entity '{0}' in its editor and manually set the field as read-only.".AsFormatted(hierarchyRoot.FullName), 1, ()=>
									{
										MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator);
									}, CorrectionActionType.None)
									.AddCorrection("Mark discriminator field '{0}' in entity '{1}' as read-only.".AsFormatted(hierarchyRoot.DiscriminatorField.Name, hierarchyRoot.FullName), 2, ()=> 
									{
										fieldToMark.IsReadOnly = true;
										return true;
									}, CorrectionActionType.None));
							}
						}
					}
				}
			}

			// check all entities with TargetPerEntityHierarchy as inheritance type, if they have a discriminator value. 
			if(toReturn)
			{
				// Only entities of the TargetPerEntityHierarchy type need a discriminator value;
				// this check also runs only when earlier checks passed.
				foreach(EntityDefinition entity in vertices.Where(e => e.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy && e.DiscriminatorValue == null))
				{
					if(entity.DiscriminatorValue == null)
					{
						toReturn = false;
						EntityDefinition entityToUseForSource = entity;
						MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(entity.FullName, true, 
							"The entity definition '{0}' is in an inheritance hierarchy of type 'TargetPerEntityHierarchy' however no discriminator value has been set.",
							entityToUseForSource.FullName)
							.AddCorrection("Open entity '{0}' in its editor and manually set a discriminator value for this entity in the Inheritance Info tab.".AsFormatted(entityToUseForSource.FullName), 1, ()=> 
							{
								var sourceLocationData = entityToUseForSource.CreateSourceLocationDataObject();
								sourceLocationData.EditorHint = SourceLocationEditorHintType.InheritanceInfo;
								MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocationData);
							}, CorrectionActionType.None));
					}
				}
			}
			// validate individual inheritance graphs
			foreach(InheritanceEdge edge in edges)
			{
				// Every edge is validated even after an earlier failure, so all edge errors are
				// reported in one pass.
				toReturn &= edge.Validate(_containingProject);
			}
			return toReturn;
		}


		/// <summary>
		/// A change to a TargetPerEntityHierarchy entity resets discriminator info of every subtype
		/// below it, but not of the entity itself.
		/// </summary>
		internal void CorrectTargetPerEntityHierarchyInfo(EntityDefinition changedEntity)
		{
			if(changedEntity.InheritanceType != InheritanceHierarchyType.TargetPerEntityHierarchy)
			{
				return;
			}

			// reset the information for all dependent entities:
			foreach(var e in GetAllSubtypesInSubHierarchyForEntity(changedEntity))
			{
				e.ResetDiscriminatorInfo();
			}
		}


		#region Base class overrides

		/// <summary>
		/// Validates the edge for addition to the graph.
		/// </summary>
		/// <param name="edgeToAdd">The edge to add.</param>
		/// <param name="startVertex">The start vertex.</param>
		/// <param name="endVertex">The end vertex.</param>
		/// <returns>bool value</returns>
		protected override bool ValidateEdgeForAddition(InheritanceEdge edgeToAdd, EntityDefinition startVertex, EntityDefinition endVertex)
		{
			bool toReturn = true;
			// starting vertex for a particular edge can be in only one inheritance graph.
			toReturn &= (GetEdgesFromStartVertex(startVertex).Count <= 0);
			// ending vertex for a particular edge can't be in a leaf of the inheritance graph
			toReturn &= !(ContainsEdge(endVertex, startVertex));

			if(toReturn)
			{
				#region Circular reference check
				// check for circular references.
				InheritanceHierarchyView inheritanceGraphStartVertex = GetFullHierarchyOfEntity(endVertex);
				// An end vertex without a hierarchy view isn't in the graph yet, so the edge is
				// refused.
				if(inheritanceGraphStartVertex == null)
				{
					// no such inheritance graph, get out of here, invalid edge.
					toReturn = false;
				}
				else
				{
					// Refuses the edge when the start vertex is the root of the end vertex's
					// hierarchy, since that would close a cycle.
					toReturn &= (inheritanceGraphStartVertex.HierarchyRoot != startVertex) || (!inheritanceGraphStartVertex.Contains(endVertex));
				}
				#endregion
			}
			return toReturn;
		}


		/// <summary>
		/// Called when [edge added].
		/// </summary>
		/// <param name="edgeAdded">The edge added.</param>
		protected override void OnEdgeAdded(InheritanceEdge edgeAdded)
		{
			// Hierarchy members are collected before the base call and the view update, because
			// afterwards both sides are merged into one view and the old membership is lost.
			List<EntityDefinition> entitiesToNotify = new List<EntityDefinition>();		// those which already were in a graph
			// Edges point from subtype to supertype, so the supertype's view is looked up through
			// EndVertex and the subtype's through StartVertex.
			InheritanceHierarchyView startVertexGraph = _hierarchyPerEntity.GetValue(edgeAdded.EndVertex);
			InheritanceHierarchyView endVertexGraph = _hierarchyPerEntity.GetValue(edgeAdded.StartVertex);
			if(startVertexGraph != null)
			{
				entitiesToNotify.AddRange(startVertexGraph.Vertices);
			}
			if(endVertexGraph != null)
			{
				entitiesToNotify.AddRange(endVertexGraph.Vertices);
			}
			entitiesToNotify.Add(edgeAdded.StartVertex);		// new one.

			// call base class to perform default operations
			base.OnEdgeAdded(edgeAdded);

			// add edge to appropriate inheritance graph
			AddEdgeToRightSubGraphView(edgeAdded);
			if(!_deserializing)
			{
				edgeAdded.StartVertex.MarkElementAsChanged(GroupableModelElementChangeType.SuperType);
				NotifyEntitiesInHierarchyOfHierarchyChanges(entitiesToNotify.Distinct());
			}
		}


		/// <summary>
		/// Called when [edge removed].
		/// </summary>
		/// <param name="edgeRemoved">The edge removed.</param>
		protected override void OnEdgeRemoved(InheritanceEdge edgeRemoved)
		{
			List<EntityDefinition> entitiesToNotify = new List<EntityDefinition>();
			// Members are read before base.OnEdgeRemoved, which may remove orphaned vertices and
			// so change the view.
			InheritanceHierarchyView inheritanceGraphStartVertex = _hierarchyPerEntity.GetValue(edgeRemoved.StartVertex);
			if(inheritanceGraphStartVertex != null)
			{
				entitiesToNotify.AddRange(inheritanceGraphStartVertex.Vertices);
			}
			// call base class to perform default operations
			base.OnEdgeRemoved(edgeRemoved);

			// set StartVertex of removed edge as hierarchy root
			SetAsHierarchyRoot(edgeRemoved.StartVertex);
			if(!_deserializing)
			{
				edgeRemoved.StartVertex.MarkElementAsChanged(GroupableModelElementChangeType.SuperType);
				NotifyEntitiesInHierarchyOfHierarchyChanges(entitiesToNotify);
			}
		}


		/// <summary>
		/// The view is created before the base call so the vertex already has a hierarchy when
		/// graph events fire.
		/// </summary>
		protected override void OnVertexAdded(EntityDefinition vertexAdded)
		{
			// create a dummy inheritance hierarchy for the new vertex
			GetOrCreateInheritanceHierarchyView(vertexAdded);
			base.OnVertexAdded(vertexAdded);

			// default the inheritance type to TPE if it's set to none
			if(vertexAdded.InheritanceType == InheritanceHierarchyType.None)
			{
				vertexAdded.InheritanceType = InheritanceHierarchyType.TargetPerEntity;
			}
		}


		protected override void OnVertexRemoved(EntityDefinition vertexRemoved)
		{
			// Removing an entity from the graph clears all its inheritance settings, including the
			// discriminator flag on its discriminator field.
			base.OnVertexRemoved(vertexRemoved);
			vertexRemoved.IsAbstract = false;
			vertexRemoved.InheritanceType = InheritanceHierarchyType.None;
			vertexRemoved.DiscriminatorValue = null;
			var df = vertexRemoved.DiscriminatorField;
			if(df != null)
			{
				df.IsDiscriminator = false;
			}
			_hierarchyPerEntity.Remove(vertexRemoved);
		}

		#endregion

		private void NotifyEntitiesInHierarchyOfHierarchyChanges(IEnumerable<EntityDefinition> entitiesToNotify)
		{
			// No notifications during loading, matching the suppressed graph events.
			if(_deserializing)
			{
				return;
			}
			foreach(EntityDefinition entity in entitiesToNotify)
			{
				entity.MarkElementAsChanged(GroupableModelElementChangeType.InheritanceHierarchy);
			}
		}


		/// <summary>
		/// Adds the TO and FROM entity of an edge to the linked lists of the SubGraph to which the EndVertex of the edge belongs to.
		/// </summary>
		/// <param name="edge">Edge to use</param>
		private void AddEdgeToRightSubGraphView(InheritanceEdge edge)
		{
			// Get the Inheritance Hierarchy in which the identityElement belongs and add the edge to it.
			InheritanceHierarchyView inheritanceHierarchy = GetOrCreateInheritanceHierarchyView(edge.EndVertex);
			// The subtype is added before the edge, so both its vertices are in the view when the
			// edge arrives.
			inheritanceHierarchy.Add(edge.StartVertex);
			inheritanceHierarchy.Add(edge);
		}


		/// <summary>
		/// Sets the passed in entity as the starting point of a new inheritance hierarchy. This is done when the entity is actually the root of an inheritance hierarchy
		/// but is added to this graph without edges, for example by dropping it on the tree view in the entity model singleton as we did in v1.
		/// </summary>
		/// <param name="entity">Entity.</param>
		private void SetAsHierarchyRoot(EntityDefinition entity)
		{
			// only add when the elements is part of this graph and hasn't inheritance type none
			if(!Contains(entity) || entity.InheritanceType == InheritanceHierarchyType.None)
			{
				return;
			}
			// check if the entity is already in a hierarchy view
			if(_hierarchyPerEntity.ContainsKey(entity))
			{
				// this entity should be set as a hierarchy root, to get it its own hierarchy view but it already is in a hierarchy view. This is a programming error.
				throw new InternalErrorException(System.Reflection.MethodBase.GetCurrentMethod(), 
										string.Format("The entity '{0}' should be set as a hierarchy root, to get it its own hierarchy view but it already is in a hierarchy view!", entity.FullName));

			}
			GetOrCreateInheritanceHierarchyView(entity).AddSubtypesForEntityToView(entity);
		}


		/// <summary>
		/// Gets or creates the inheritance hierarchy which contains the passed in entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>the inheritance graph which contains the entity. If the entity is not yet part of a graph, a new one is created and returned.</returns>
		private InheritanceHierarchyView GetOrCreateInheritanceHierarchyView(EntityDefinition entity)
		{
			var toReturn = _hierarchyPerEntity.GetValue(entity);
			if(toReturn == null)
			{
				// doesn't exist yet. create new one
				toReturn = new InheritanceHierarchyView(this);
				_hierarchyPerEntity.Add(entity, toReturn);
				// The entity is added to the view before it is made root, since SetAsHierarchyRoot
				// expects it to be a member.
				toReturn.Add(entity);
				// These subscriptions keep _hierarchyPerEntity in line with view membership and
				// dispose a view once it becomes empty.
				toReturn.IsEmpty += _inheritanceHierarchyView_IsEmpty;
				toReturn.VertexRemoved += _inheritanceHierarchyView_VertexRemoved;
				toReturn.VertexAdded += _inheritanceHierarchyView_VertexAdded;
				// as we're doing this just after adding the entity, we're sure that it's the hierarchy root as we're dealing with an newly created inheritance graph.
				toReturn.SetAsHierarchyRoot(entity);
			}
			return toReturn;
		}


		/// <summary>
		/// Serializes the inheritance edges.
		/// </summary>
		/// <param name="writer">The writer.</param>
		private void SerializeInheritanceEdges(XmlWriter writer)
		{
			// Edges are sorted by subtype then supertype names so the XML output stays the same
			// across saves of an unchanged model.
			foreach(InheritanceEdge edge in Edges.OrderBy(edge => edge.StartVertex.FullName).ThenBy(edge => edge.EndVertex.FullName))
			{
				writer.WriteStartElement("InheritanceHierarchy");
				writer.WriteAttributeString("SuperType", edge.EndVertex.FullNameForXml);
				writer.WriteAttributeString("SubType", edge.StartVertex.FullNameForXml);
				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Gets all entities on path to hierarchy root.
		/// </summary>
		/// <param name="subType">Type of the sub.</param>
		/// <param name="currentPath">The current path.</param>
		private void GetAllEntitiesOnPathToHierarchyRoot(EntityDefinition subType, ICollection<EntityDefinition> currentPath)
		{
			// Recursion ends at the root, which has no supertype, so the root is the last entity
			// added; the start entity itself is never included.
			EntityDefinition superType = GetSupertypeForEntity(subType);
			if(superType == null)
			{
				// root reached.
				return;
			}
			currentPath.Add(superType);
			GetAllEntitiesOnPathToHierarchyRoot(superType, currentPath);
		}


		private void _inheritanceHierarchyView_IsEmpty(object sender, EventArgs e)
		{
			InheritanceHierarchyView view = sender as InheritanceHierarchyView;
			if(view == null)
			{
				return;
			}
			view.IsEmpty -= _inheritanceHierarchyView_IsEmpty;
			// The handler is detached before disposal so a disposed view raises no further calls
			// here.
			view.MarkAsRemoved();
			view.Dispose();
		}


		private void _inheritanceHierarchyView_VertexRemoved(object sender, GraphChangeEventArgs<EntityDefinition> e)
		{
			_hierarchyPerEntity.Remove(e.InvolvedElement);
		}


		private void _inheritanceHierarchyView_VertexAdded(object sender, GraphChangeEventArgs<EntityDefinition> e)
		{
			// remove it first
			InheritanceHierarchyView oldView = _hierarchyPerEntity.GetValue(e.InvolvedElement);
			InheritanceHierarchyView senderView = (InheritanceHierarchyView)sender;
			// During a remove-then-re-add the element can still be listed in an older view; it is
			// taken out only when the view differs, since removing it from the same view would
			// undo the add.
			if((oldView != null) && (oldView != senderView))
			{
				// when just removing an edge, then adding it again (e.g. when changing a Many-To-One relationship, this code is run
				// however at VE sync first an edge removal occurs, then the re-add. So we have to remove the element from the old
				// hierarchy view first, but ONLY when not adding to the same view.
				oldView.Remove(e.InvolvedElement);
			}
			// The sender view becomes the owner of the element, overwriting any earlier mapping.
			_hierarchyPerEntity[e.InvolvedElement] = senderView;
		}
	}
}
