using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.Graphs.Algorithms;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

#pragma warning disable 1591
namespace SD.GalbeRa.ApplicationCore.EntityModel.TypedLists
{
	/// <summary>
	/// A typed list kept as a directed graph. Vertices are entity aliases and edges are the
	/// relationships used to join them, directed from the FK side to the PK side.
	/// </summary>
	[FilterProperties]
	public class TypedListDefinition : DirectedGraph<EntityAlias, TypedListRelationshipEdge>, IDataErrorInfo, IGroupableElement, INotifyPropertyChanged, INotifyAsChanged, ISerializableToXml, IOutputSettingValuesTarget, ISuppressableEventsSupporter
	{
		#region Events
		/// <summary>Event which is thrown if a child element of this element (so a field) was changed and the change needs to be logged</summary>
		public event EventHandler<ElementChangedEventArgs<TypedListChangeType, TypedListDefinition>> TypedListChanged;
		/// <summary>Event which is thrown if the member has been changed</summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>Event which is thrown if the member has been changed</summary>
		public event MemberValueElementChangedHandler HasBeenChanged;
		#endregion

		#region Class Members
		private ValidatableMember<string, TypedListChangeType> _name, _groupName;
		private readonly ErrorContainer _loggedErrors;
		private bool _isChanged, _eventsBound, _deserializing;
		private Func<EntityAlias, EntityAliasValidator> _aliasValidatorCreatorFunc;
		private readonly Project _containingProject;
		private readonly TypedListFieldList _fields;
		private readonly OutputSettingValuesContainer _outputSettingValues;
		#endregion
		
		/// <summary>CTor</summary>
		public TypedListDefinition(string name, string groupName, Project containingProject) : base(true, true)
		{
			// A containing project is required. Naming settings, relationship lookups and
			// validators all come from it.
			ArgumentVerifier.CantBeNull(containingProject, nameof(containingProject));
			_loggedErrors = new ErrorContainer(@"This TypedList has some invalid properties");

			_name = new ValidatableMember<string, TypedListChangeType>(nameof(Name), TypedListChangeType.Name, _loggedErrors, name);
			_groupName = new ValidatableMember<string, TypedListChangeType>(nameof(Name), TypedListChangeType.GroupName, _loggedErrors, groupName);
			_fields = new TypedListFieldList(this);
			// Adding, removing or moving fields marks the typed list as changed.
			_fields.ListChanged += _fields_ListChanged;
			_containingProject = containingProject;
			_outputSettingValues = new OutputSettingValuesContainer(FrameworkSettingTargetElementType.TypedList) { ContainingElement = this };
		}
		
		/// <summary>Clones this typed list with the clone name and group specified. Returns the clone, without the project having knowledge of the new typedlist.</summary>
		/// <returns>Clone of this element.</returns>
		public TypedListDefinition Clone(string cloneName, string cloneGroup)
		{
			if(_containingProject == null)
			{
				return null;
			}

			// Building the clone is not recorded as undoable commands.
			CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
			TypedListDefinition toReturn;
			using(InMemorySerializerDeserializer serializerDeserializer = new InMemorySerializerDeserializer(_containingProject.Properties.EncodingToUse))
			{
				_containingProject.DeserializationTempData = new DeserializationTempDataContainer(_containingProject);
				// Writes the clone name and group into the XML, so the copy is read back under
				// them while this list keeps its own.
				SerializeToXml(serializerDeserializer, cloneName, cloneGroup);
				// The empty names are placeholders that are overwritten from the XML at the start
				// of DeserializeFromReader.
				toReturn = new TypedListDefinition(string.Empty, string.Empty, _containingProject);
				toReturn.DeserializeFromReader(serializerDeserializer.Reader);
				// Validators must be created after loading. While _aliasValidatorCreatorFunc is
				// still null, OnVertexAdded skips setting alias validators, so
				// PropagateValidatorsToLoadedObjects sets them afterwards.
				toReturn.CreateValidators(_containingProject);
				toReturn.PropagateValidatorsToLoadedObjects();
				// Cleared so later relationship lookups don't use this clone's temporary data.
				_containingProject.DeserializationTempData = null;
			}
			CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			return toReturn;
		}

		/// <summary>Serializes this element to the xml writer specified if applicable.</summary>
		/// <param name="serializer">Serializer to use to serialize.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			SerializeToXml(serializer, this.Name, this.GroupName);
			// Saving clears the changed flag. Cloning serializes through SerializeToXml and leaves
			// the flag untouched.
			this.IsChanged = false;
		}

		/// <summary>Deserializes this element from the xml reader specified if applicable</summary>
		/// <param name="reader">Reader to use to read serialized data</param>
		internal void DeserializeFromReader(XmlReader reader)
		{
			try
			{
				// Deserialization adds vertices and edges through base.Add, which fires
				// OnVertexAdded and OnEdgeAdded. This flag keeps those calls from marking the list
				// as changed or raising change events.
				_deserializing = true;
				// Handlers are detached while the subtree is read and are re-attached only after
				// the whole element has been read.
				this.UnbindEvents();
				reader.PrepareReaderForFirstRead();
				XmlSourceInfo sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
				using(XmlReader subTreeReader = reader.GetSubtreeReader())
				{
					try
					{
						// Name is mandatory. GroupName is optional and becomes an empty string
						// when absent.
						_name = new ValidatableMember<string, TypedListChangeType>(nameof(Name), TypedListChangeType.Name, _loggedErrors, subTreeReader.GetMandatoryAttribute(nameof(Name)));
						_groupName = new ValidatableMember<string, TypedListChangeType>(nameof(Name), TypedListChangeType.GroupName, _loggedErrors, subTreeReader.GetOptionalAttribute<string>(nameof(GroupName), s => s, string.Empty));
						while(subTreeReader.ReadNext())
						{
							switch(subTreeReader.LocalName)
							{
								case "EntityAliases":
									this.DeserializeEntityAliases(subTreeReader);
									break;
								case "Relationships":
									this.DeserializeRelationships(subTreeReader);
									break;
								case nameof(Fields):
									_fields.DeserializeFromReader(subTreeReader, this, _containingProject);
									break;
								case nameof(OutputSettingValues):
									_outputSettingValues.DeserializeFromReader(subTreeReader);
									break;
							}
						}
					}
					catch(XmlReadException) { throw; }
					catch(Exception ex) { throw new XmlReadException(ex, sourceInfo); }
				}
				this.BindEvents();
			}
			finally
			{
				_deserializing = false;
			}
		}
		
		/// <summary>Fetches all potential typed list fields which can be added to the typed list by enumerating all entities present in the typed list and returning the fields
		/// of all those entities segregated with the entityalias. </summary>
		/// <returns></returns>
		public IEnumerable<TypedListFieldDefinition> GetAllPotentialTypedListFields()
		{
			// Aliases and their fields are returned sorted by name so the order is stable between
			// calls.
			foreach(EntityAlias alias in this.Vertices.OrderBy(e => e.TextualRepresentation, ApplicationUtils.GetNameOrderingComparer()))
			{
				// Duplicates are removed per alias only. The same entity field reached through two
				// aliases yields two entries, one per alias.
				HashSet<string> fullFieldDescriptionsReturned = new HashSet<string>();
				foreach (MappableFieldWrapper samePathField in alias.AliassedEntity.GetAllMappableFields(true).OrderBy(f=>f.PathAsString, ApplicationUtils.GetNameOrderingComparer()))
				{
					TypedListFieldDefinition field = new TypedListFieldDefinition(samePathField, alias, samePathField.PathAsString);
					if(!fullFieldDescriptionsReturned.Contains(field.MappedFieldWithSourceEntityAliasAsString))
					{
						fullFieldDescriptionsReturned.Add(field.MappedFieldWithSourceEntityAliasAsString);
						yield return field;
					}
				}
			}
		}

		/// <summary>Moves the field in the field list to the new index specified.</summary>
		/// <param name="currentIndex">Index of the field to move.</param>
		/// <param name="newIndex">Index to move it to.</param>
		public void MoveFieldInFieldList(int currentIndex, int newIndex)
		{
			_fields.MoveElement(currentIndex, newIndex);
		}

		/// <summary>
		/// Adds the field specified to the list of fields. Will make sure the field alias of the passed in field is updated to make it CLS Compliant and unique.
		/// </summary>
		/// <param name="toAdd">To add.</param>
		public void AddField(TypedListFieldDefinition toAdd)
		{
			ArgumentVerifier.CantBeNull(toAdd, nameof(toAdd));
			// A field already in the list is ignored and its alias is left unchanged.
			if(this.Fields.Contains(toAdd))
			{
				return;
			}
			// The alias is first made CLS compliant using the project naming settings, then made
			// unique against the other field aliases.
			string alias = CoreUtils.MakeCLSCompliantName(toAdd.FieldAlias, _containingProject.Properties.Abbreviations, true, _containingProject.Properties.MakeElementNamePascalCasing,
													_containingProject.Properties.RemoveUnderscoresFromElementName);
			string uniqueName = CoreUtils.MakeUniqueName(_fields.FieldAliasValidatorToUse, alias);
			// The alias rename is not recorded as a separate undoable command.
			CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
			toAdd.FieldAlias = uniqueName;
			CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			this.Fields.Add(toAdd);
		}

		/// <summary>Removes the field specified</summary>
		/// <param name="toRemove">To remove.</param>
		public void RemoveField(TypedListFieldDefinition toRemove)
		{
			ArgumentVerifier.CantBeNull(toRemove, nameof(toRemove));
			this.Fields.Remove(toRemove);
		}

		/// <summary>Finds the first field in the field list which is equal to the specified field. If a field is not found, null is returned</summary>
		/// <param name="toFind">The field to find</param>
		/// <returns>the found field, or null if not found</returns>
		public TypedListFieldDefinition FindFieldEqualToSpecifiedField(TypedListFieldDefinition toFind)
		{
			return this.Fields.Where(f=>f.Equals(toFind)).FirstOrDefault();
		}

		/// <summary>Adds the entity to this typed list definition</summary>
		/// <param name="entityToAdd">The entity to add.</param>
		/// <param name="aliasString">The alias string.</param>
		public void AddEntity(EntityDefinition entityToAdd, string aliasString)
		{
			ArgumentVerifier.CantBeNull(entityToAdd, nameof(entityToAdd));
			ArgumentVerifier.CantBeNull(aliasString, nameof(aliasString));
			// An existing alias string, compared case-insensitively, silently skips the add. An
			// empty alias string never counts as present (see ContainsAliasString).
			if(ContainsAliasString(aliasString))
			{
				return;
			}
			AddEntityAlias(new EntityAlias(entityToAdd, aliasString));
		}

		/// <summary>Adds the EntityAlias specified, if a relationship is available (so there are multiple entities in the graph), tries to add also a relationship
		/// between APreviously existing EntityAlias and this EntityAlias.</summary>
		/// <remarks>In the deserialization code the vertices are added directly so it won't come here.</remarks>
		public void AddEntityAlias(EntityAlias toAdd)
		{
			ArgumentVerifier.CantBeNull(toAdd, nameof(toAdd));
			// The comparison ignores case, so "Order" and "order" count as a clash.
			if(this.Vertices.Any(v => v.TextualRepresentation.ToLowerInvariant() == toAdd.TextualRepresentation.ToLowerInvariant()))
			{
				// same textual representation, create new alias.
				string baseString = toAdd.Alias;
				if(toAdd.Alias.Length <= 0)
				{
					// make name of entity
					baseString = toAdd.AliassedEntity.Name;
				}
				// Requires CreateValidators to have run, because _aliasValidatorCreatorFunc is
				// null until then. When the new alias has no alias text of its own, the entity
				// name is the base. For example, a second unaliased Customer gets a unique alias
				// built from "Customer".
				toAdd.Alias = CoreUtils.MakeUniqueName(_aliasValidatorCreatorFunc(toAdd), baseString);
			}
			base.Add(toAdd);
			// Relationships need at least two vertices. A single entity stays unconnected.
			if(this.Vertices.Count() > 1)
			{
				// add relationship and any _previously_ orphaned vertex combination we can.
				this.AddRelationship(toAdd);
				foreach(EntityAlias vertex in this.GetOrphanedVertices())
				{
					// An AddRelationship call made earlier in this loop may already have connected
					// a vertex that was orphaned when the loop started, so it is checked again
					// before another edge is added for it.
					if(this.GetOrphanedVertices().Contains(vertex))
					{
						this.AddRelationship(vertex);
					}
				}
			}
		}

		/// <summary>Gets all relationships for query construction which has to be made from this typed list. Typically these are all the edges in the relationship graph
		/// but we have to make sure the returned collection can be sorted into hierarchical order so we can use the same code we use in the query designer. If the graph
		/// isn't a simple relationship graph but a complex one, we have to make sure it is later on.</summary>
		public IEnumerable<TypedListRelationshipEdge> GetAllRelationshipsForQueryConstruction()
		{
			// make sure we return the edges in the right sets. If we have more than 2 vertices in our graph we can have cycles so we have to cut those. 
			// Skip graphs with 2 vertices
			// The relationship collection has to be sorted on entity hierarchical order, so if the GetRelationshipList() method in the EntityAlias/EntityDefinition
			// is called, the relationship is created which causes all joins to be optimal. Therefore we first have to place all relationships we have next to each other
			// according to the hierarchy. If we have a real graph, we have to cut the cycles so the join is optimal.
			if(!this.IsConnected() || this.VertexCount < 3)
			{
				return this.Edges;
			}
			
			List<TypedListRelationshipEdge> toReturn = new List<TypedListRelationshipEdge>();
			List<EntityAlias> traversedVertices = new List<EntityAlias>() { this.Root };
			// Maps each join hint to a sort rank so that, per vertex, Right edges are emitted
			// first, then Left, Cross, Inner and None. Because this is a LINQ join, an edge whose
			// hint has no entry here is never emitted.
			List<Pair<int, JoinHint>> sortDictionary = new List<Pair<int, JoinHint>>() { new Pair<int, JoinHint>(0, JoinHint.Right), new Pair<int, JoinHint>(1, JoinHint.Left),
																							new Pair<int, JoinHint>(2, JoinHint.Cross), new Pair<int, JoinHint>(3, JoinHint.Inner), new Pair<int, JoinHint>(4, JoinHint.None) };
			// Walks outward from the root. For each vertex in the current set, the edges that end
			// at it are emitted, and their start vertices are queued for the next pass. The loop
			// ends once no new start vertices are added.
			while(traversedVertices.Count > 0)
			{
				// Iterates over a copy because the loop body adds vertices to traversedVertices
				// and removes them from it.
				foreach(EntityAlias vertex in new List<EntityAlias>(traversedVertices))
				{
					// from root go outwards first to higher entities, such as subtypes. 
					foreach(TypedListRelationshipEdge edge in from ed in this.GetEdgesToEndVertex(vertex)
															  join sd in sortDictionary on ed.HintForJoins equals sd.Value2
															  orderby sd.Value1
															  select ed)
					{
						traversedVertices.Add(edge.StartVertex);
						toReturn.Add(edge);
					}
					traversedVertices.Remove(vertex);
				}
			}
			return toReturn;
		}


		/// <summary>Gets all entity definitions used by the alias definitions in this typed list definition.</summary>
		/// <returns>All EntityDefinition instances which are used by the EntityAlias instances in this TypedListDefinition. </returns>
		public IEnumerable<EntityDefinition> GetAllContainedEntityDefinitions()
		{
			// An entity aliased more than once is returned once.
			return this.Vertices.Select(ea => ea.AliassedEntity).Distinct();
		}


		/// <summary>Sets the Alternative relationship specified for the EntityAlias specified for the edge which is already created for the alias. Take serializing into account.
		/// Leaves join hints and startliastisstartvertex intact</summary>
		/// <param name="alias">The alias for which an alternative connection has to be chosen.</param>
		/// <param name="alternativeRelationship">The alternative relationship.</param>
		public void SetAlternativeConnectionRelationshipForEntityAlias(EntityAlias alias, TypedListRelationshipEdge alternativeRelationship)
		{
			// A null alias or null relationship makes this a no-op.
			if((alias == null) || (alternativeRelationship == null))
			{
				return;
			}
			// Edges built for an alias always have that alias as the start vertex, so its first
			// outgoing edge is the one being replaced. When the alias has no outgoing edge, only
			// the new edge is added.
			TypedListRelationshipEdge oldEdge = this.GetEdgesFromStartVertex(alias).FirstOrDefault();
			if(oldEdge != null)
			{
				this.Remove(oldEdge);
			}

			// Check to see if there's an edge already between the two vertices, and if so, drop it when it exists
			TypedListRelationshipEdge oldCycleCreatingEdge = this.GetEdges(alternativeRelationship.EndVertex, alternativeRelationship.StartVertex).FirstOrDefault();
			if(oldCycleCreatingEdge != null)
			{
				this.Remove(oldCycleCreatingEdge);
			}
			this.Add(alternativeRelationship);
		}


		/// <summary>Gets the alternative relationships for the EntityAlias specified. If there are no alternatives this method returns an empty collection</summary>
		/// <param name="alias">The alias for which to get alternatives.</param>
		/// <returns>Relationships which can be used to connect the entity specified to another entity in the typed list, by mirroring the direction in the original relationship. Takes the original
		/// endpoints of the relationship in mind. Removes any alternative which would create a cycle in a directed graph if this edge was added. 
		/// Ignores the existing edge which uses the passed in alias</returns>
		public List<TypedListRelationshipEdge> GetAlternativeConnectingEdgesForEntityAlias(EntityAlias alias)
		{
			// replacing the edges with alternatives is very simple: look for all possible relationships between these entities which aren't used by other EntityAliases (except the other
			// alias in the relationship) and which aren't already used by the relationship. For all of those options, we'll create a relationship between 'alias' and one of the vertices 
			// already in the graph according to the same edge direction rules as for AddRelationship. To prevent cycles, we make sure that with any of these alternative, no cycle appears.
			// For this we create a copy of our edges in the graph, add the to-check edge and check if a cycle is there.
			List<TypedListRelationshipEdge> toReturn = new List<TypedListRelationshipEdge>();
			// Each candidate starts at alias and uses the same direction rules as AddRelationship.
			List<TypedListRelationshipEdge> possibleRelationships = this.GetAllPossibleRelationshipsWithOtherEntityAliases(alias);

			foreach(TypedListRelationshipEdge possibleEdge in possibleRelationships)
			{
				// remove any possible edge which creates a cycle. 
				DirectedGraph<EntityAlias, DirectedEdge<EntityAlias>> twinGraph = new DirectedGraph<EntityAlias, DirectedEdge<EntityAlias>>((a, b) => new DirectedEdge<EntityAlias>(a, b));
				foreach(EntityAlias v in this.Vertices)
				{
					twinGraph.Add(v);
				}
				foreach(TypedListRelationshipEdge baseEdge in this.Edges)
				{
					// don't add edges which are in the opposite direction of our edge we want to check; this is neccesary because otherwise the cycle issue will be there as we want to mirror
					// the edge actually. So copy all original edges, except the ones which are exactly mirrored on the edge we want to check.
					if((baseEdge.StartVertex != possibleEdge.EndVertex) || (baseEdge.EndVertex != possibleEdge.StartVertex))
					{
						twinGraph.Add(baseEdge);
					}
				}
				// If the end vertex can already reach the start vertex, adding this edge would
				// close a cycle, so the candidate is dropped. For example, with existing edges A→B
				// and B→C, a candidate C→A is rejected because the closure contains A→C.
				if(!twinGraph.TransitiveClosure().ContainsEdge(possibleEdge.EndVertex, possibleEdge.StartVertex))
				{
					toReturn.Add(possibleEdge);
				}
			}
			return toReturn;
		}


		/// <summary>Gets all EntityAlias instances 'in the source set'. In other words: the start aliases of relationships with a left join hint and the end aliases of
		/// relationships with a right join hint.</summary>
		/// <returns>All EntityAlias instances which are encountered as a source to a join from the relationship collection</returns>
		public HashSet<EntityAlias> GetAllNullableEntityAliasesInSourceSet()
		{
			IEnumerable<TypedListRelationshipEdge> specificEdges = this.Edges.Where(r => (r.HintForJoins == JoinHint.Left) || (r.HintForJoins == JoinHint.Right));
			// Left joins contribute their start vertex and Right joins their end vertex. Inner,
			// Cross and None edges contribute nothing.
			return new HashSet<EntityAlias>(specificEdges.Where(r => r.HintForJoins == JoinHint.Left).Select(r => r.StartVertex).Union(specificEdges.Where(r => r.HintForJoins == JoinHint.Right).Select(r => r.EndVertex)));
		}

		/// <summary>Handles the needed checks to see if this element is consistent</summary>
		/// <returns>true if this element is validated and consistent, false otherwise.</returns>
		internal bool Validate()
		{
			bool toReturn = true;

			// Every check runs even after a failure, so all problems are reported in one pass.
			if(this.VertexCount <= 0)
			{
				toReturn = false;
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The typed list '{0}' contains no entities.", this.FullName)
																			.AddCorrection(string.Format("Open '{0}' in its editor and manually add 1 or more entities.", this.FullName), 1,
																						() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new TypedListDefinitionSourceLocationData(this)))
																			.AddCorrection(string.Format("Remove '{0}' from the project", this.FullName), 2, () => _containingProject.TypedLists.Remove(this), CorrectionActionType.None));
			}
			if(!this.IsConnected())
			{
				toReturn = false;
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The typed list '{0}' isn't a connected graph.", this.FullName)
																			.AddCorrection(string.Format("Open '{0}' in its editor and manually correct the problem by making sure that all entities are connected as a single graph.", this.FullName), 1,
																						() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new TypedListDefinitionSourceLocationData(this)))
																			.AddCorrection(string.Format("Remove '{0}' from the project", this.FullName), 2, () => _containingProject.TypedLists.Remove(this), CorrectionActionType.None));
			}
			if(this.Fields.Count <= 0)
			{
				toReturn = false;
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The typed list '{0}' contains no fields.", this.FullName)
																			.AddCorrection(string.Format("Open '{0}' in its editor and manually select and add 1 or more fields to the typed list from the list of combined fields from the entities in the typed list.", this.FullName), 1,
																						() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new TypedListDefinitionSourceLocationData(this)))
																			.AddCorrection(string.Format("Remove '{0}' from the project", this.FullName), 2, () => _containingProject.TypedLists.Remove(this), CorrectionActionType.None));
			}
			HashSet<string> textualRepresentationsOfEntityAliasesFound = new HashSet<string>();
			List<EntityAlias> aliases = this.GetVerticesSyncedAsList();
			foreach(EntityAlias entityAlias in aliases)
			{
				// This duplicate check is case-sensitive, while AddEntityAlias compares
				// case-insensitively.
				if(textualRepresentationsOfEntityAliasesFound.Contains(entityAlias.TextualRepresentation))
				{
					toReturn = false;
					MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The typed list '{0}' contains more than one entity with the textual representation '{1}'. Textual representation is either the alias or if none given, the entity definition name.",
																		this.FullName, entityAlias.TextualRepresentation)
																			.AddCorrection(string.Format("Open '{0}' in its editor and manually correct the entity aliases so any entity definition which is present multiple times in the typed list has a unique alias.", this.FullName), 1,
																						() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new TypedListDefinitionSourceLocationData(this))));
				}
				textualRepresentationsOfEntityAliasesFound.Add(entityAlias.TextualRepresentation);
			}

			foreach(TypedListFieldDefinition field in this.Fields.ToListSafe())
			{
				// The result is combined with &= so a failing field doesn't stop the remaining
				// fields from being validated.
				toReturn &= field.Validate(() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new TypedListDefinitionSourceLocationData(this)), this);
			}

			// With AsSeparateProjects, every aliased entity must be in the typed list's own group.
			if(_containingProject.Properties.GroupUsage == GroupUsageType.AsSeparateProjects && aliases.Count(v => v.AliassedEntity.GroupName != this.GroupName) > 0)
			{
				toReturn = false;
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The typed list '{0}' contains one or more entities which are located in other groups than the typed list itself, which isn't allowed as the GroupUsage setting in project is set to 'AsSeparateProjects'.",
																	this.FullName)
																		.AddCorrection(string.Format("Open '{0}' in its editor and manually remove the entities which are not in the same group as the typed list.", this.FullName), 1,
																						() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new TypedListDefinitionSourceLocationData(this))));
			}
		
			return toReturn;
		}

		/// <summary>Creates the validators needed for this instance and the members it'll hold</summary>
		internal void CreateValidators(Project containingProject)
		{
			_name.ValidatorToUse = new GroupableElementNameValidator(this, containingProject);
			_groupName.ValidatorToUse = new GroupNameValidator(this, containingProject);
			_aliasValidatorCreatorFunc = e => new EntityAliasValidator(e, this, containingProject);
			_fields.FieldAliasValidatorToUse = new TypedListFieldAliasValidator(this, containingProject);
		}

		/// <summary>Makes sure the loaded objects therein which don't have themselves as validator objects get themselves linked to the original validator objects. This method is for example
		/// called after a deserialize call has been done.</summary>
		internal void PropagateValidatorsToLoadedObjects()
		{
			foreach(EntityAlias alias in this.Vertices)
			{
				alias.SetAliasValidator(_aliasValidatorCreatorFunc(alias));
			}
			_fields.PropagateValidatorsToLoadedObjects();
		}
		

		/// <summary>Binds the events of this object graph into a certain delegate so they're active</summary>
		internal void BindEvents()
		{
			// The guard makes binding idempotent, so handlers are never attached twice.
			if(!_eventsBound)
			{
				_name.ValueChanged += this._member_ValueChanged;
				_groupName.ValueChanged += _member_ValueChanged;
				foreach(EntityAlias alias in this.Vertices)
				{
					alias.BindEvents();
				}
				foreach(TypedListRelationshipEdge edge in this.Edges)
				{
					edge.BindEvents();
				}
				foreach(TypedListFieldDefinition field in this.Fields)
				{
					field.BindEvents();
				}
				_eventsBound = true;
			}
		}

		/// <summary>Unbinds the events of this object graph into a certain delegate so they're active</summary>
		internal void UnbindEvents()
		{
			// The guard makes unbinding a no-op when nothing is bound.
			if(_eventsBound)
			{
				_name.ValueChanged -= this._member_ValueChanged;
				_groupName.ValueChanged -= this._member_ValueChanged;
				foreach(EntityAlias alias in this.Vertices)
				{
					alias.UnbindEvents();
				}
				foreach(TypedListRelationshipEdge edge in this.Edges)
				{
					edge.UnbindEvents();
				}
				foreach(TypedListFieldDefinition field in this.Fields)
				{
					field.UnbindEvents();
				}
				_eventsBound = false;
			}
		}
		
		/// <summary>Updates the output setting values container of this element and its child elements with the container passed in with the default values.</summary>
		/// <param name="defaultsContainer">The container containing the default values.</param>
		internal void UpdateOutputSettingValuesContainersWithDefaults(OutputSettingValuesContainer defaultsContainer)
		{
			// Defaults for any other target element type are ignored.
			switch(defaultsContainer.ForTargetElementType)
			{
				case FrameworkSettingTargetElementType.TypedList:
					_outputSettingValues.UpdateContainedDataWithDefaults(defaultsContainer);
					break;
				case FrameworkSettingTargetElementType.TypedListField:
					foreach(var field in this.Fields)
					{
						field.OutputSettingValues.UpdateContainedDataWithDefaults(defaultsContainer);
					}
					break;
			}
		}
		#region Class Property Definitions
		/// <summary>Gets or sets the Name for this TypedList</summary>
		[AllowInFilter(1), Attributes.AllowInSettingRule("Name")]
		public string Name
		{
			get { return _name.MemberValue; }
			set { _name.MemberValue = value; }
		}
		
		/// <summary>Gets or sets the group name for this TypedList</summary>
		[AllowInFilter(0), Attributes.AllowInSettingRule("Group name")]
		public string GroupName
		{
			get { return _groupName.MemberValue; }
			set { _groupName.MemberValue = value; }
		}

		/// <summary>Gets the display name for this element. It's a combination of the group name and the element name, for easy multi-group identification</summary>
		public string FullName
		{
			// Example: group "Sales" and name "Orders" give "Sales.Orders". An empty or null group
			// gives just "Orders".
			get { return !string.IsNullOrEmpty(this.GroupName) ? $"{this.GroupName}.{this.Name}" : this.Name; }
		}

		/// <summary>Gets the display name for this element in the format for use in xml serialization. It's a combination of the group name and the element name, for easy multi-group identification</summary>
		public string FullNameForXml {  get { return $"{this.GroupName}:{this.Name}"; } }

		/// <summary>Returns whether this typed list is marked as changed. Meaning that one or more of the properties
		/// in this element have been changed.</summary>
		public bool IsChanged
		{
			get { return _isChanged; }
			set { _isChanged = value; }
		}

		/// <summary>Returns the error string representing the errors on this object</summary>
		public string Error { get { return _loggedErrors.Error; } }

		/// <summary>Returns validation errors for the property specified by name</summary>
		public string this[string columnName] { get { return _loggedErrors[columnName]; } }

		/// <summary>Returns the FieldList of this type</summary>
		public TypedListFieldList Fields { get { return _fields; } }

		/// <summary>Gets the field count.</summary>
		[Attributes.AllowInSettingRule("Field count")]
		public int FieldCount { get { return this.Fields.Count; } }

		/// <summary>Returns the settings object containing all output set values/settings per target framework</summary>
		public OutputSettingValuesContainer OutputSettingValues {  get { return _outputSettingValues; } }

		/// <summary>Should return the FrameworkSettingTargetElementType set for this element</summary>
		public FrameworkSettingTargetElementType TargetElementType { get { return FrameworkSettingTargetElementType.TypedList; } }
		
		string IOutputSettingValuesTarget.TargetName { get { return this.Name; } }

		/// <summary>Finds the root EntityAlias for this typed list. The root is used to start the pulling through of joins, using a top down approach. This guarantees
		/// the joins will be created with the most optimal join scheme possible. If no root could be found, null is returned. The root is the most high-level alias,
		/// meaning an alias which other aliases are connected to (in the entity hierarchy) directly or indirectly. If multiple hierarchies are available, the first
		/// high-level hierarchy is selected and one of these entity aliases located in the hierarchy is fetched.</summary>
		public EntityAlias Root { get { return this.DetermineRootEntityAlias(); } }
		#endregion

		#region IGroupableElement Members

		void IGroupableElement.FixDuplicateNamesAfterRefresh(LogNode parentLogNode)
		{
			// empty on purpose 
		}
		/// <summary>Gets the type of the element type name.</summary>
		string IGroupableElement.ElementTypeName { get { return "Typed List"; } }
		FrameworkSettingTargetElementType IGroupableElement.ElementType { get { return TargetElementType; } }

		#endregion

		#region IOutputSettings implementation

		/// <summary>Gets the additional interfaces for the value of the setting passed in, from the framework holder passed in.</summary>
		public IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
		{
			return ApplicationUtils.ConvertNameMacrosToRealValues(_outputSettingValues.GetRealAdditionalInterfaces(frameworkHolder), this.GroupName, this.Name, this.FullName, string.Empty);
		}

		/// <summary>Gets the additional namespaces for the value of the setting passed in, from the framework holder passed in.</summary>
		public IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
		{
			return ApplicationUtils.ConvertNameMacrosToRealValues(_outputSettingValues.GetRealAdditionalNamespaces(frameworkHolder), this.GroupName, this.Name, this.FullName, string.Empty);
		}

		/// <summary>Gets the attributes for the value of the setting passed in, from the framework holder passed in.</summary>
		public IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
		{
			return ApplicationUtils.ConvertNameMacrosToRealValues(_outputSettingValues.GetRealAttributes(frameworkHolder), this.GroupName, this.Name, this.FullName, string.Empty);
		}

		/// <summary>Gets the real string setting value with macros resolved.</summary>
		public string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
		{
			// A missing setting value becomes an empty string before macros are resolved.
			return ApplicationUtils.ConvertNameMacrosToRealValuesForString(_outputSettingValues.GetRealStringSettingValue(settingName, frameworkHolder) ?? string.Empty, this.GroupName, this.Name, this.FullName, string.Empty);
		}

		#endregion

		#region ISuppressableEventsObject Members

		/// <summary>Gets/sets whether or not to suppress events to be propagated by this object.</summary>
		bool ISuppressableEventsSupporter.SuppressEvents
		{
			get { return base.SuppressEvents; }
			set { base.SuppressEvents = value; }
		}

		#endregion

		#region Private member methods

		/// <summary>Serializes this typed list to the serializer specified, using the name and group name specified.</summary>
		/// <param name="serializer">The serializer.</param>
		/// <param name="name">The name to write.</param>
		/// <param name="groupName">The group name to write.</param>
		private void SerializeToXml(ISerializer serializer, string name, string groupName)
		{
			serializer.Writer.WriteStartElement("TypedListDefinition");
			serializer.Writer.WriteAttributeString("Name", name);
			serializer.Writer.WriteOptionalAttributeString("GroupName", groupName);
			// The write order matters for reading back. Relationships are resolved against the
			// aliases already loaded, so EntityAliases must be written before Relationships.
			SerializeEntityAliases(serializer);
			_fields.SerializeToWriter(serializer);
			SerializeRelationships(serializer);
			_outputSettingValues.SerializeToWriter(serializer);
			serializer.Writer.WriteEndElement();
		}

		/// <summary>Removes all fields whose source entity alias is no longer present in this typed list.</summary>
		private void RemoveOrphanedFields()
		{
			HashSet<EntityAlias> aliases = new HashSet<EntityAlias>(this.Vertices);
			// Materialized with ToList because fields are removed from the same list while
			// iterating.
			foreach(TypedListFieldDefinition field in _fields.Where(f => !aliases.Contains(f.SourceEntityAlias)).ToList())
			{
				_fields.Remove(field);
			}
		}
		
		/// <summary>Deserializes the relationships found in the reader specified</summary>
		/// <param name="reader">Reader to use for the deserialization.</param>
		private void DeserializeRelationships(XmlReader reader)
		{
			// Relationship endpoints are looked up by textual representation with exact,
			// case-sensitive keys. Two aliases with the same representation make ToDictionary
			// throw, and the caller then reports this as an XmlReadException.
			Dictionary<string, EntityAlias> aliasesPerTextualRepresentation = this.Vertices.ToDictionary(ea => ea.TextualRepresentation);
			XmlSourceInfo sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
			using(XmlReader subTreeReader = reader.GetSubtreeReader())
			{
				while(subTreeReader.ReadNext())
				{
					try
					{
						string edgeName = subTreeReader.GetMandatoryAttribute("Name");
						string startAliasText = subTreeReader.GetMandatoryAttribute("StartAlias");
						string endAliasText = subTreeReader.GetMandatoryAttribute("EndAlias");
						// The join hint is stored as its integer enum value.
						JoinHint joinHint = (JoinHint)XmlConvert.ToInt32(subTreeReader.GetMandatoryAttribute("JoinHint"));
						// Older data without this attribute reads as false.
						bool startAliasIsStartVertex = subTreeReader.GetOptionalAttribute<bool>("StartAliasIsStartVertex", s => XmlConvert.ToBoolean(s), false);
						// Requires _containingProject.DeserializationTempData to be set while
						// loading. Clone sets it before deserializing and clears it afterwards.
						NormalRelationshipEdge representedEdge = _containingProject.DeserializationTempData.NormalRelationshipPerName.GetValue(edgeName);
						if(representedEdge == null)
						{
							throw new XmlException(string.Format("In the typed list '{0}', the relationship '{1}' is specified but that relationship wasn't found in the project.", this.FullName, edgeName));
						}
						EntityAlias startVertex = aliasesPerTextualRepresentation.GetValue(startAliasText);
						if(startVertex == null)
						{
							throw new XmlException(string.Format("In the typed list '{0}', the relationship '{1}' refers to an EntityAlias with textual representation '{2}' but that entity wasn't found in the TypedList.", this.FullName, edgeName, startAliasText));
						}
						EntityAlias endVertex = aliasesPerTextualRepresentation.GetValue(endAliasText);
						if(endVertex == null)
						{
							throw new XmlException(string.Format("In the typed list '{0}', the relationship '{1}' refers to an EntityAlias with textual representation '{2}' but that entity wasn't found in the TypedList.", this.FullName, edgeName, endAliasText));
						}

						base.Add(new TypedListRelationshipEdge(startVertex, endVertex, representedEdge, joinHint, startAliasIsStartVertex));
					}
					catch(Exception ex) { throw new XmlReadException(ex, sourceInfo); }
				}
			}
		}


		/// <summary>Deserializes the entity aliases into the vertices of this graph. Doesn't add relationships but only the vertices.</summary>
		/// <param name="reader">Reader to deserialize from.</param>
		private void DeserializeEntityAliases(XmlReader reader)
		{
			using(XmlReader subTreeReader = reader.GetSubtreeReader())
			{
				while(subTreeReader.ReadNext())
				{
					EntityAlias toAdd = new EntityAlias();
					toAdd.DeserializeFromReader(subTreeReader, _containingProject);
					base.Add(toAdd);
				}
			}
		}
		
		/// <summary>Checks if the aliasstring specified is already present in the collection</summary>
		/// <param name="aliasString">The alias string.</param>
		/// <returns></returns>
		private bool ContainsAliasString(string aliasString)
		{
			// An empty alias is treated as absent, so several unaliased entities can be added and
			// their clashes are resolved in AddEntityAlias.
			return (aliasString.Length > 0) && this.Vertices.Any(aliasToCheck => (aliasToCheck.Alias.ToLowerInvariant() == aliasString.ToLowerInvariant()));
		}
		
		/// <summary>Tries to add a relationship between the EntityAlias passed in and any of the previously existing aliases. It keeps the edge direction strict: the relationships are added
		/// with the direction of the FK side to the PK side. This means that if the relationship is based on that FK, the aliasAdded side will be added as the FK side. This is to support
		/// relationships as 'SELF'. Edge direction is the same as the left-to-right direction of the relationship</summary>
		/// <param name="addedAlias">The alias to add a relationship for.</param>
		private void AddRelationship(EntityAlias addedAlias)
		{
			if(this.Vertices.Count() <= 1)
			{
				return;
			}
			List<TypedListRelationshipEdge> possibleAddedRelationships = this.GetAllPossibleRelationshipsWithOtherEntityAliases(addedAlias);

			// No relationship between the alias and the existing aliases leaves the new vertex
			// unconnected, which Validate later reports.
			if(possibleAddedRelationships.Count <= 0)
			{
				// no suitable relationship found
				return;
			}
			// return first, which gives us a sort of deterministic behavior: in any situation, the query is always constructed the same way for repeated attempts on the same
			// data.
			this.Add(possibleAddedRelationships.First());
		}



		/// <summary>Gets the all possible relationships between the EntityAlias instance passed in and the EntityAlias instances present in the graph. If no entity alias is found
		/// which has a relationship to the entity definition of the alias passed in, an empty list is returned.</summary>
		/// <param name="alias">The alias to return all possible relationships for</param>
		/// <returns>A List with all possible existing edges between the passed in alias and any other alias. If the entity alias passed in isn't present in the graph, it will
		/// return all possible relationships between the alias and any alias present in the graph. <strong>Hint: takes the edge direction strictness rule into account.</strong></returns>
		private List<TypedListRelationshipEdge> GetAllPossibleRelationshipsWithOtherEntityAliases(EntityAlias alias)
		{
			List<TypedListRelationshipEdge> toReturn = new List<TypedListRelationshipEdge>();

			MultiValueDictionary<EntityDefinition, RelationshipEdge> relatedEntitiesWithRelationships = _containingProject.GetAllRelatedEntitiesWithRelationshipOfEntity(
																				alias.AliassedEntity, true, false, false);

			MultiValueDictionary<EntityDefinition, EntityAlias> aliasesPerContainedEntity = this.Vertices.ToMultiValueDictionary(ea => ea.AliassedEntity);
			// we also need to check for an already existing edge between the alias and any other alias already in the graph as in the direct relationship set per vertex
			// we don't have a direction checker.
			TypedListRelationshipEdge potentiallyAlreadyExistingEdge = this.GetEdgesFromStartVertex(alias).FirstOrDefault();

			// if the entity for which we loop the hierarchy for isn't a subtype, this list is empty.
			HashSet<EntityDefinition> entitiesInPath = alias.AliassedEntity.IsSubType ? new HashSet<EntityDefinition>(_containingProject.GetAllEntitiesOnPathToHierarchyRoot(alias.AliassedEntity)) : new HashSet<EntityDefinition>();
			foreach(KeyValuePair<EntityDefinition, HashSet<EntityAlias>> p in aliasesPerContainedEntity.Where(p => relatedEntitiesWithRelationships.ContainsKey(p.Key)))
			{
				// for all aliases of this entity, we create a relationship with that alias. 
				foreach(EntityAlias containedAlias in p.Value)
				{
					// don't relate the alias with itself
					if(containedAlias != alias)
					{
						foreach(NormalRelationshipEdge relationship in relatedEntitiesWithRelationships.GetValues(p.Key, true).Cast<NormalRelationshipEdge>())
						{
							// determine which endpoint of the relationship the entity of the alias is. That determines whether the relationship is joinable from the
							// start vertex to the end vertex. If the entity is neither endpoint, the relationship is skipped.
							bool entityIsEndPoint1 = false;
							bool entityIsEndPoint2 = false;
							bool joinableFromStartVertexToEndVertex = false;
							// For subtypes, entitiesInPath holds the entities on the path to the
							// hierarchy root. This lets a relationship defined on a supertype
							// count as one of the alias's endpoints. Endpoint 1 makes the edge
							// joinable from start to end, and endpoint 2 makes it joinable the
							// other way.
							relationship.DetermineIfEntityIsEqualToEndPoints(alias.AliassedEntity, entitiesInPath, out entityIsEndPoint1, out entityIsEndPoint2);
							if(entityIsEndPoint1)
							{
								joinableFromStartVertexToEndVertex = true;
							}
							else if(entityIsEndPoint2)
							{
								joinableFromStartVertexToEndVertex = false;
							}
							else
							{
								// neither of the endpoint entities is equal to the entity we want to relate from. Skip this relationship.
								continue;
							}

							// we have all we need to create the relationship.
							TypedListRelationshipEdge newRelationship = new TypedListRelationshipEdge(alias, containedAlias, relationship, JoinHint.Inner, joinableFromStartVertexToEndVertex);
							// check that the alias passed in isn't already involved in an existing TL edge, as it's possible to find the already existing edge still.
							if(!newRelationship.Equals(potentiallyAlreadyExistingEdge))
							{
								toReturn.Add(newRelationship);
							}

							// A relationship from an entity to itself can be joined in either
							// direction. Both orientations are therefore offered, with the flag
							// inverted against whether the relationship starts at the alias's own
							// entity.
							if(relationship.StartVertex == relationship.EndVertex)
							{
								// relationship of an entity with itself: also add the mirrored variant.
								newRelationship = new TypedListRelationshipEdge(alias, containedAlias, relationship, JoinHint.Inner, !(relationship.StartVertex == alias.AliassedEntity));
								if(!newRelationship.Equals(potentiallyAlreadyExistingEdge))
								{
									toReturn.Add(newRelationship);
								}
							}
						}
					}
				}
			}
			return toReturn;
		}
		

		/// <summary>Serializes the entity aliases.</summary>
		/// <param name="serializer">The serializer.</param>
		private void SerializeEntityAliases(ISerializer serializer)
		{
			HashSet<EntityAlias> aliases = new HashSet<EntityAlias>(this.Vertices);
			if(aliases.Count > 0)
			{
				serializer.Writer.WriteStartElement("EntityAliases");
				// Sorted by textual representation for stable output.
				foreach(EntityAlias alias in aliases.OrderBy(a => a.TextualRepresentation, ApplicationUtils.GetNameOrderingComparer()))
				{
					alias.SerializeToWriter(serializer);
				}
				serializer.Writer.WriteEndElement();
			}
		}


		/// <summary>Serializes all relationships.</summary>
		/// <param name="serializer">The serializer.</param>
		private void SerializeRelationships(ISerializer serializer)
		{
			HashSet<TypedListRelationshipEdge> relationships = new HashSet<TypedListRelationshipEdge>(this.Edges);
			if(relationships.Count > 0)
			{
				serializer.Writer.WriteStartElement("Relationships");
				// Sorted by relationship name so repeated saves of the same data produce identical
				// XML.
				foreach(TypedListRelationshipEdge edge in relationships.OrderBy(e => e.RepresentedRelationship.FullNameForXml, ApplicationUtils.GetNameOrderingComparer()))
				{
					edge.SerializeToWriter(serializer);
				}
				serializer.Writer.WriteEndElement();
			}
		}

		/// <summary>Determines the root entity alias for this typed list</summary>
		/// <returns>Root of the graph, if it's connected. Null otherwise.</returns>
		private EntityAlias DetermineRootEntityAlias()
		{
			// A disconnected graph has no single root. The topological sort ignores edges that
			// would create a cycle, and the first sorted alias is the root. Root recomputes this
			// on every access.
			if(!this.IsConnected())
			{
				return null;
			}
			TopologicalSorter<EntityAlias, TypedListRelationshipEdge> sorter = new TopologicalSorter<EntityAlias, TypedListRelationshipEdge>(this) {SeeCycleCreatingEdgesAsNonExistend = true};
			sorter.Sort();
			return sorter.SortResults.FirstOrDefault();
		}


		/// <summary>Marks the element to have changes and also throws the ElementChanged event. </summary>
		/// <param name="typeOfChange">The type of change for the event raising.</param>
		private void MarkElementAsChanged(TypedListChangeType typeOfChange)
		{
			// Changes made while loading never mark the list as changed.
			if(_deserializing)
			{
				return;
			}
			this.IsChanged = true;
			// With events suppressed the list is still flagged as changed, but no events are
			// raised.
			if(base.SuppressEvents)
			{
				return;
			}
			TypedListChanged.RaiseEvent(this, new ElementChangedEventArgs<TypedListChangeType, TypedListDefinition>(typeOfChange, this));
			HasBeenChanged.RaiseEvent(this);
			switch(typeOfChange)
			{
				// FullName is derived from both Name and GroupName, so it is announced for either
				// change.
				case TypedListChangeType.Name:
					PropertyChanged.RaiseEvent(this, "Name");
					PropertyChanged.RaiseEvent(this, "FullName");
					break;
				case TypedListChangeType.GroupName:
					PropertyChanged.RaiseEvent(this, "GroupName");
					PropertyChanged.RaiseEvent(this, "FullName");
					break;
			}
		}


		#region Event handlers
		/// <summary>Event handler for the field's ValueChanged event.</summary>
		private void _member_ValueChanged<T>(object sender, MemberChangedEventArgs<TypedListChangeType, T> e)
		{
			this.MarkElementAsChanged(e.TypeOfChange);
		}

		/// <summary>Handles the ElementRemoved event of the _entityAlias Object. We receive this event if it raised it and we always should remove it from the valueset</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The e.</param>
		private void _entityAlias_ElementRemoved(object sender, EventArgs e)
		{
			// Senders that aren't an EntityAlias are ignored.
			EntityAlias aliasToRemove = sender as EntityAlias;
			if (aliasToRemove == null)
				return;
			base.Remove(aliasToRemove);
		}


		/// <summary>Handles the TypedListRelationshipEdge ElementRemoved event. This causes the edge specified to be removed from the TypedListDefinition</summary>
		private void _typedListRelationshipEdge_ElementRemoved(object sender, EventArgs e)
		{
			// Senders that aren't a TypedListRelationshipEdge are ignored.
			TypedListRelationshipEdge relationshipToRemove = sender as TypedListRelationshipEdge;
			if(relationshipToRemove == null)
			{
				return;
			}
			base.Remove(relationshipToRemove);
		}


		/// <summary>Handles the TypedListRelationshipEdge HasBeenChanged event. This is used when a property in an edge instance is changed. It raises our own HasBeenChanged event
		/// and marks this instance as changed.</summary>
		private void _typedListRelationshipEdge_HasBeenChanged(object sender, EventArgs e)
		{
			HasBeenChanged.RaiseEvent(this);
			MarkElementAsChanged(TypedListChangeType.Relationships);
		}
		/// <summary>Handles the ListChanged event of the _fields control, meaning a field was added or removed to that list.</summary>
		private void _fields_ListChanged(object sender, ListChangedEventArgs e)
		{
			MarkElementAsChanged(TypedListChangeType.Fields);
		}

		#endregion

		#endregion

		#region Class Overrides
		/// <summary>
		/// Allows derived classes to perform actions when an edge is added. This method also gets called when undoing/redoing.
		/// </summary>
		/// <param name="edgeAdded">The edge that was added to the graph.</param>
		protected override void OnEdgeAdded(TypedListRelationshipEdge edgeAdded)
		{
			// Handlers attached here are detached in OnEdgeRemoved. Undo and redo go through both
			// methods as well.
			base.OnEdgeAdded(edgeAdded);
			edgeAdded.HasBeenRemoved += _typedListRelationshipEdge_ElementRemoved;
			edgeAdded.HasBeenChanged += _typedListRelationshipEdge_HasBeenChanged;
			this.MarkElementAsChanged(TypedListChangeType.Relationships);
		}

		/// <summary>
		/// Allows derived classes to perform actions when an edge is removed. This method also gets called when undoing/redoing.
		/// </summary>
		/// <param name="edgeRemoved">The edge that was removed from the graph.</param>
		protected override void OnEdgeRemoved(TypedListRelationshipEdge edgeRemoved)
		{
			base.OnEdgeRemoved(edgeRemoved);
			edgeRemoved.HasBeenRemoved -= _typedListRelationshipEdge_ElementRemoved;
			edgeRemoved.HasBeenChanged -= _typedListRelationshipEdge_HasBeenChanged;
			this.MarkElementAsChanged(TypedListChangeType.Relationships);
		}

		
		/// <summary>
		/// Allows derived classes to perform actions when a vertex is added. This method also gets called when undoing/redoing.
		/// </summary>
		/// <param name="vertexAdded">The vertex that was added to the graph.</param>
		protected override void OnVertexAdded(EntityAlias vertexAdded)
		{
			base.OnVertexAdded(vertexAdded);
			vertexAdded.HasBeenRemoved += _entityAlias_ElementRemoved;

			// Null until CreateValidators runs, as during deserialization, in which case the
			// validator is set later by PropagateValidatorsToLoadedObjects.
			if(_aliasValidatorCreatorFunc != null)
			{
				vertexAdded.SetAliasValidator(_aliasValidatorCreatorFunc(vertexAdded));
			}
			MarkElementAsChanged(TypedListChangeType.EntityAliasesSet);
		}

		/// <summary>
		/// Allows derived classes to perform actions when a vertex is removed. This method also gets called when undoing/redoing.
		/// </summary>
		/// <param name="vertexRemoved">The vertex that was removed from the graph.</param>
		protected override void OnVertexRemoved(EntityAlias vertexRemoved)
		{
			// Detaches the handler attached in OnVertexAdded.
			base.OnVertexRemoved(vertexRemoved);
			vertexRemoved.HasBeenRemoved -= _entityAlias_ElementRemoved;
			// Fields whose source alias was just removed are dropped with it.
			RemoveOrphanedFields();
			MarkElementAsChanged(TypedListChangeType.EntityAliasesSet);
		}
		#endregion
	}
}
#pragma warning restore 1591
