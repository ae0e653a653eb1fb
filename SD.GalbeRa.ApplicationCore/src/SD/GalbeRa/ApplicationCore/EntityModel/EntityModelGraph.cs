using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.Algorithmia.Graphs.Algorithms;
using System.Xml;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Class which represents the entity model, will all entities (and views) and will all relationships as a graph.
	/// </summary>
	public class EntityModelGraph : GraphBase<EntityDefinition, RelationshipEdge>, ISerializableToXml
	{
		#region Class Member Declarations
		private readonly Project _containingProject;
		private bool _deserializing;
		private Func<Project, bool> _modelValidator;
		private InheritanceHierarchiesGraph _inheritanceHierarchies;
		private EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge>> _sharedRelationEdgeChangedHandler;
		private EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>> _sharedVertexGroupableModelElementChangedHandler;
		private MemberValueElementRemovedHandler _sharedEdgeHasBeenRemovedHandler;
		#endregion

		#region events
		/// <summary>
		/// Event raised when an entity definition is changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>> EntityDefinitionChanged;
		
		/// <summary>
		/// Event raised when a relationship is changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge>> RelationshipChanged;
		#endregion

		#region Class Constructor
		/// <summary>
		/// The base flags configure the graph. The inheritance hierarchy graph shares the
		/// containing project, which may be null.
		/// </summary>
		public EntityModelGraph(Project containingProject) : base(false, true, true)
		{
			this._containingProject = containingProject;
			this._inheritanceHierarchies = new InheritanceHierarchiesGraph(containingProject);
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Serializes this entity model graph by writing it into an xml formatted document through the serializer specified.
		/// </summary>
		/// <param name="serializer">The serializer that should be used to serialize this entity model graph.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("EntityDefinitions");
			// Entities are written ordered by group, then name, so file output doesn't depend on
			// graph insertion order.
			foreach(EntityDefinition entityDef in this.Vertices.OrderBy(e=>e.GroupName, ApplicationUtils.GetNameOrderingComparer()).ThenBy(e=>e.Name, ApplicationUtils.GetNameOrderingComparer()))
			{
				entityDef.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();	// end EntityDefinitions	

			serializer.Writer.WriteStartElement("Relationships");
			// A serializer that isn't a ProjectSerializer produces null here, and the
			// Relationships element is then written empty.
			SerializeRelationships(serializer as ProjectSerializer);
			serializer.Writer.WriteEndElement();	// end Relationships

			// Inheritance hierarchies are written last because they refer to entities written
			// above.
			this._inheritanceHierarchies.SerializeToWriter(serializer);
		}


		/// <summary>
		/// Does the initial workload for deserialization: it deserializes the entities and its members.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="project">The project.</param>
		/// <exception cref="XmlReadException">Can be thrown when a structural problem or an invalid value for a member is found inside the xml.</exception>
		/// <exception cref="ObjectDeserializationFailedException">Can be thrown during deserialization if an object can't be found.</exception>
		public void DeserializeEntitiesFromReader(XmlReader reader, Project project)
		{
			try
			{
				// _deserializing and SuppressEvents are reset in finally, so a failing read never
				// leaves the graph muting change events.
				this._deserializing = true;
				this.SuppressEvents = true;
				reader.PrepareReaderForFirstRead();
				using(XmlReader innerReader = reader.GetSubtreeReader())
				{
					while(innerReader.ReadNext())
					{
						// Each child element of the subtree is one entity. Validators are created
						// and propagated before the entity is added, so OnVertexAdded sees a fully
						// initialised entity.
						EntityDefinition newEntityDef = new EntityDefinition(this);
						newEntityDef.DeserializeFromReader(innerReader, project);
						newEntityDef.CreateValidators(project);
						newEntityDef.PropagateValidatorsToLoadedObjects();
						// base.Add is used with events suppressed, so no EntityDefinitionChanged
						// events are raised while loading.
						base.Add(newEntityDef);
					}
				}
			}
			finally
			{
				this.SuppressEvents = false;
				this._deserializing = false;
			}
		}

		
		/// <summary>
		/// Deserializes the relationships from reader, given the data so far collected for references. This should be invoked after entity deserialization
		/// has taken place. It creates the graph of relationships
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="project">The project.</param>
		/// <exception cref="ObjectDeserializationFailedException">Can be thrown during deserialization if an object can't be found.</exception>
		public void DeserializeRelationshipsFromReader(XmlReader reader, Project project)
		{
			// A missing or differently named element means the project has no relationships
			// section, which is not an error.
			if((reader == null) || (reader.LocalName != "Relationships"))
			{
				return;
			}
			try
			{
				this._deserializing = true;
				this.SuppressEvents = true;
				using(XmlReader innerReader = reader.GetSubtreeReader())
				{
					while(innerReader.ReadNext())
					{
						// Unknown element names are skipped silently.
						switch(innerReader.LocalName)
						{
							case "NormalRelationship":
								// Entities must already be in EntityPerFullName, so this runs only
								// after DeserializeEntitiesFromReader. Indirect relationships
								// resolve their two normal relationships by name, so the normal
								// relationships must come first in the XML. SerializeRelationships
								// writes them in that order.
								this.DeserializeNormalRelationship(innerReader, project.DeserializationTempData.NormalRelationshipPerName, 
																   project.DeserializationTempData.EntityPerFullName, project);
								break;
							case "IndirectRelationship":
								this.DeserializeIndirectRelationship(innerReader, project.DeserializationTempData.NormalRelationshipPerName, 
																	 project.DeserializationTempData.EntityPerFullName, project);
								break;
						}
					}
				}
			}
			finally
			{
				this.SuppressEvents = false;
				this._deserializing = false;
			}
		}

		
		/// <summary>
		/// Gets all the entities defined in this entity model
		/// </summary>
		/// <returns></returns>
		public IEnumerable<EntityDefinition> GetAllEntities()
		{
			IEnumerable<EntityDefinition> allEntities = this.GetVerticesSyncedAsList();
			if(CoreStateSingleton.GetInstance().IsLiteLicense())
			{
				allEntities = allEntities.Take(8);
			}
			return allEntities;
		}
		

		/// <summary>
		/// Gets all vertices, grouped by the groupname as keys.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IGrouping<string, EntityDefinition>> GetAllEntitiesByGroupName()
		{
			// Entities are ordered by name before grouping, so the entities within each group come
			// out in name order.
			return this.Vertices.OrderBy(e=>e.Name).GroupBy(e=>e.GroupName).Select(g=>g);
		}
		
		
		/// <summary>
		/// Gets the all the relationships of specific types (1:1, 1:n etc.), for the entity specified. Will only return relationships of the specific types specified. Use
		/// wisely when you need code view / model navigator / etc. related information. The returned boolean value is only valid in the context of a
		/// specific pair, it's value will be flipped when the orientation is mirrored. therefore, only use it with the 4 arguments collided. If the boolean is false, the
		/// entity argument is on the endpoint of the relationship, otherwise it's on the start point of the relationship.
		/// </summary>
		/// <param name="entity">Entity for which the relationships are needed.</param>
		/// <param name="includeInheritedRelationships">Include inherited relationships. This means relationships found with an entity on the path to the
		/// hierarchy root.</param>
		/// <param name="relationshipTypes">Types of the relationships which should get returned.</param>
		/// <returns>The enumerated relationships found of the specified types.</returns>
		public IEnumerable<Pair<RelationshipEdge, bool>> GetAllRelationshipsOfSpecificTypesForEntity(EntityDefinition entity, bool includeInheritedRelationships,
																									  HashSet<EntityRelationshipType> relationshipTypes)
		{
			ArgumentVerifier.CantBeNull(entity, "entity");
			MultiValueDictionary<EntityDefinition, RelationshipEdge> relationshipsPerEntity = new MultiValueDictionary<EntityDefinition, RelationshipEdge>();

			// setup entity list
			if(includeInheritedRelationships)
			{
				// get all entities in the path up to the root entity, including the entity passed in. Get the relationships for each entity. 
				foreach(EntityDefinition currentEntity in this._inheritanceHierarchies.GetAllEntitiesOnPathToHierarchyRoot(entity))
				{
					// A relationship of a supertype is keyed under that supertype, so the
					// orientation check below compares against the supertype, not the entity
					// passed in.
					foreach(RelationshipEdge relationship in this.GetEdgesFromStartVertex(currentEntity))
					{
						relationshipsPerEntity.Add(currentEntity, relationship);
					}
				}
			}
			// add the entity itself as well
			foreach(RelationshipEdge relationship in this.GetEdgesFromStartVertex(entity))
			{
				relationshipsPerEntity.Add(entity, relationship);
			}

			// collect all relationships per entity per given relationship type. Normal relationships are returned as (r, true) or (r, false) depending
			// on whether the entry vertex was the start point or the end point of the relationship.
			foreach(KeyValuePair<EntityDefinition, HashSet<RelationshipEdge>> kvp in relationshipsPerEntity)
			{
				foreach(RelationshipEdge relationship in kvp.Value)
				{
					// The opposite type is needed to match an entity at the end of a 1:n or m:1
					// against the requested types.
					EntityRelationshipType oppositeRelationshipType = ApplicationUtils.GetOppositeRelationshipType(relationship.RelationshipType);

					switch(relationship.RelationshipType)
					{
						case EntityRelationshipType.OneToOne:
						case EntityRelationshipType.ManyToMany:
							if(relationshipTypes.Contains(relationship.RelationshipType))
							{
								// this is a case of a 1:1 or an m:n relationship. Since the orientation on such a relationship doesn't matter, we have to return
								// this relationship twice, one with an 'entry point' at the entity at the start of the relationship and once with an entry point at 
								// the entity at the end. In case of a 1:1 relationship, which is unidirectional, the start and end points are the same. We're 
								// returning this relationship tuple twice in that case, and therefore relationship with an 'fk' on itself can't be differentiated 
								// when calling e.g. GetNavigatorName()
								if(relationship.StartVertex == relationship.EndVertex)
								{
									// return os or end from orientation booleans. Since it's a self-reflecting relationship, we have to return it twice, one
									// time with one orientation and one time with the other.
									yield return new Pair<RelationshipEdge, bool>(relationship, true);
									yield return new Pair<RelationshipEdge, bool>(relationship, false);
								}
								else
								{
									// return if it's match with the start of the relationship: if no match the entity is on the end of the relationship.
									yield return new Pair<RelationshipEdge, bool>(relationship, relationship.StartVertex == kvp.Key);
								}
							}
							break;
						case EntityRelationshipType.OneToMany:
						case EntityRelationshipType.ManyToOne:
							// For 1:n and m:1 the orientation matters. The entity gets true when
							// it is at the start and the requested type matches the stored type.
							// Otherwise it is at the end and is matched against the opposite type,
							// e.g. a 1:n seen from its end is requested as m:1.
							if(relationshipTypes.Contains(relationship.RelationshipType) && (relationship.StartVertex== kvp.Key))
							{
								// this is a case of a 1:n of a n:1 relationship and the key is pointing at the entity at the start of the relationship. The returned
								// boolean is set to true, meaning the entity is pointed at itself, at the start of the relationship.
								yield return new Pair<RelationshipEdge, bool>(relationship, true);
								// this is for the case that this is a self-reflecting relationship, in that case we have to return it twice, one time with
								// the key at the start and the other time with the key at the end, simulating a relationship which is bidirectional.
								if((relationship.StartVertex == relationship.EndVertex) && relationshipTypes.Contains(oppositeRelationshipType))
								{
									yield return new Pair<RelationshipEdge, bool>(relationship, false);
								}
							}
							else if(relationshipTypes.Contains(oppositeRelationshipType) && (relationship.EndVertex == kvp.Key))
							{
								// this is a case of a 1:n of a n:1 relationship and the key is pointing at the entity at the end of the relationship. The returned
								// boolean is set to false, meaning the entity is pointed at itself, at the end of the relationship.
								yield return new Pair<RelationshipEdge, bool>(relationship, false);
								// Mirrors the start-side case: the self-reference is returned
								// again with the start orientation if its own type was requested.
								if((relationship.StartVertex == relationship.EndVertex) && relationshipTypes.Contains(relationship.RelationshipType))
								{
									yield return new Pair<RelationshipEdge, bool>(relationship, true);
								}
							}
							break;
					}
				}
			}
		}


		/// <summary>
		/// Gets all normal relationships in the EntityModelGraph
		/// </summary>
		/// <returns></returns>
		public IEnumerable<NormalRelationshipEdge> GetAllNormalRelationships()
		{
			// Everything that isn't m:n or undefined is assumed to be a NormalRelationshipEdge.
			// The cast throws otherwise.
			return this.GetEdgesSyncedAsList().Where(r => (r.RelationshipType != EntityRelationshipType.ManyToMany) && (r.RelationshipType != EntityRelationshipType.Undefined)).Cast<NormalRelationshipEdge>();
		}

		/// <summary>
		/// Gets all indirect relationships in the EntityModelGraph
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IndirectRelationshipEdge> GetAllIndirectRelationships()
		{
			return this.GetEdgesSyncedAsList().Where(r => (r.RelationshipType == EntityRelationshipType.ManyToMany)).Cast<IndirectRelationshipEdge>();
		}
		
		
		/// <summary>
		/// Gets all the relationships the entity specified inherits from its supertypes up to the hierarchy root, but not
		/// the entity itself. It groups the relationships per contributing super type. The enumeration of this method will
		/// enumerate first the relationships of the hierarchy root.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>The inherited relationships for the entity specified. Contain a tuple (superType, relationship edge) with as superType
		/// the entity which contributes the first relationship in a list of relationships to the entity specified.</returns>
		public IEnumerable<IGrouping<EntityDefinition, RelationshipEdge>> GetAllInheritedRelationshipsForEntityGroupedBySuperType(EntityDefinition entity)
		{
			// The path list runs from the entity to the root and includes the entity itself.
			// Reverse puts the root first. The entity's own edges also appear in the result,
			// despite the summary.
			return this._inheritanceHierarchies.GetAllEntitiesOnPathToHierarchyRoot(entity).AsEnumerable().Reverse().
						SelectMany(superType => this.GetEdgesFromStartVertex(superType), (superType, relationship) => new { superType, relationship }).
						GroupBy(a => a.superType, a => a.relationship).Select(g => g);	// select() to avoid modification
		}


		/// <summary>
		/// Gets all the fields for the element specified. If the element is an entity, and the project has an inheritance setup defined, inherited fields 
		/// from root down are included into the enumeration.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns></returns>
		public IEnumerable<FieldElement> GetAllFieldsForGroupableModelElement(GroupableModelElement element)
		{
			EntityDefinition entity = element as EntityDefinition;
			if((entity != null) && this._inheritanceHierarchies.IsInInheritanceHierarchy(entity))
			{
				// entity is in a hierarchy. See what fields reside on the path to the entity root.
				foreach(EntityDefinition entityOnPath in this._inheritanceHierarchies.GetAllEntitiesOnPathToHierarchyRoot(entity).AsEnumerable().Reverse())
				{
					foreach(FieldElement inheritedField in entityOnPath.Fields)
					{
						yield return inheritedField;
					}
				}
			}
			IEnumerable<FieldElement> ownedFields = new List<FieldElement>();
			if(element != null)
			{
				ownedFields = element.Fields;
			}

			foreach(FieldElement field in ownedFields)
			{
				yield return field;
			}
		}

		/// <summary>
		/// Makes a selection of entities abstract based on their current IsAbstract property. In fact, it toggles IsAbstract
		/// for each selected element in the collection passed in.
		/// </summary>
		/// <param name="selectedElements">The selected elements.</param>
		public void MakeEntitiesAbstract(IEnumerable<EntityDefinition> selectedElements)
		{
			if(selectedElements == null)
			{
				return;
			}

			foreach(EntityDefinition currentEntity in selectedElements)
			{
				// Each element's flag is toggled, so entities with mixed IsAbstract values don't
				// all end up abstract.
				this._inheritanceHierarchies.ToggleIsAbstractFlag(currentEntity);
			}
		}


		/// <summary>
		/// Replaces the relationship specified with the new relationship specified as a command.
		/// </summary>
		/// <param name="toReplace">The relationship to replace.</param>
		/// <param name="replacement">The replacement.</param>
		/// <exception cref="ArgumentNullException">If toReplace or replacement is null.</exception>
		public void ReplaceRelationship(RelationshipEdge toReplace, RelationshipEdge replacement)
		{
			ArgumentVerifier.CantBeNull(toReplace, "toReplace");
			ArgumentVerifier.CantBeNull(replacement, "replacement");

			CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(new Command<RelationshipEdge>(
				() =>
				{
					// do
					this.Remove(toReplace);
					this.Add(replacement);
				},
				() =>
				{
					// undo
					this.Remove(replacement);
					this.Add(toReplace);
				}, "Replace relationship with new one"));
		}


		/// <summary>
		/// Removes all fields from all entities which have a fieldtype of the type passed in.
		/// </summary>
		/// <param name="fieldType">Type of the field.</param>
		public void RemoveFieldElementsBasedOnFieldType(IFieldType fieldType)
		{
			// ToList() materialises the matches before removal, because removing fields while
			// enumerating Fields would invalidate the enumeration.
			foreach(FieldElement field in this.Vertices.SelectMany(e => e.Fields.Where(x => x.FieldType == fieldType), (e, f) => f).ToList())
			{
				field.ContainingElement.Fields.Remove(field);
			}
		}
		
		
		/// <summary>
		/// Moves the fields in the fieldsToMove collection from the source entity to the destination entity, which has to be
		/// in the same supertype-subtype tree. The functionality of this method is to move fields to a supertype.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="fieldsToMove">The fields to move.</param>
		/// <param name="destination">The destination.</param>
		public void MoveFieldsToSuperSubType(EntityDefinition source, List<FieldElement> fieldsToMove, EntityDefinition destination)
		{
			if((source == null) || (destination==null) || (fieldsToMove==null) || (fieldsToMove.Count <= 0))
			{
				return;
			}

			// Fields are only moved within one hierarchy. Anything else is ignored without error.
			if(!this._inheritanceHierarchies.GetFullHierarchyOfEntity(source).Contains(destination))
			{
				return;
			}

			foreach(FieldElement field in fieldsToMove)
			{
				// The field is removed from the source before being added to the destination, so
				// it never exists in both entities at once. The containing element is updated
				// last.
				source.RemoveFieldElement(field);
				destination.Fields.Add(field);
				field.SetNewContainingElement(destination);
			}
		}


		/// <summary>
		/// Cleans up all relationship based fkfields which are marked as orphaned fields: they have a relationship based association which is invalid, 
		/// e.g. because the inheritance edge specified passed in is about to be removed. 
		/// </summary>
		/// <param name="inheritanceEdgeToRemove">The inheritance edge to remove.</param>
		public void CleanUpOrphanedInheritanceBasedForfs(InheritanceEdge inheritanceEdgeToRemove)
		{
			EntityDefinition startVertex = inheritanceEdgeToRemove.StartVertex;
			// The set of supertypes includes the start vertex itself, as returned by the path to
			// the root.
			HashSet<EntityDefinition> superTypes = new HashSet<EntityDefinition>(this._inheritanceHierarchies.GetAllEntitiesOnPathToHierarchyRoot(startVertex));
			HashSet<IFieldElementCore> superTypeFields = new HashSet<IFieldElementCore>(superTypes.SelectMany(st => st.Fields, (e, f) => f).Cast<IFieldElementCore>());
			// Selects fields mapped onto related fields that point at a field of the subtype or
			// its supertypes. Those are kept only if the relationship they go through still ends
			// in that chain. If the far endpoint lies outside the chain after the inheritance edge
			// is gone, the mapping is orphaned. ToList() is needed because RemoveFromContainer
			// changes the collections being queried.
			foreach(FieldMappedOntoRelatedField forf in 
							this.Vertices.SelectMany(e => e.FieldsMappedOntoRelatedFields, (e, forf) => new {e, forf}).Where(a => superTypeFields.Contains(a.forf.MappedField.Field)).Select(a => a.forf).Where(forf => 
								(forf.MappedField.ViaStartNavigator && (forf.MappedField.RelationshipUsed.EndVertex != forf.MappedField.Field.ContainingElement) && 
								!superTypes.Contains(forf.MappedField.RelationshipUsed.EndVertex))
							||
								(!forf.MappedField.ViaStartNavigator && (forf.MappedField.RelationshipUsed.StartVertex != forf.MappedField.Field.ContainingElement) && 
								!superTypes.Contains(forf.MappedField.RelationshipUsed.StartVertex)))
								.ToList())
			{
				// remove from model
				forf.RemoveFromContainer();
			}
		}
		
		/// <summary>
		/// Gets all entities which qualify as a candidate supertype for the entity specified.
		/// </summary>
		/// <param name="subType">Type of the sub.</param>
		/// <returns></returns>
		public IEnumerable<EntityDefinition> GetAllSupertypeCandidates(EntityDefinition subType)
		{
			// The transitive closure includes indirect inheritance. An entity that already
			// inherits, directly or indirectly, from the subtype is excluded because making it a
			// supertype would create a cycle.
			DirectedGraph<EntityDefinition, InheritanceEdge> closure = this._inheritanceHierarchies.TransitiveClosure();
			return this.Vertices.Where(e => (e != subType) && (!closure.ContainsEdge(e, subType)));
		}
		
		/// <summary>
		/// Gets all entities which qualify as a candidate supertype for the entities specified.
		/// </summary>
		/// <param name="subTypes">Type of the sub.</param>
		/// <returns></returns>
		public IEnumerable<EntityDefinition> GetAllSupertypeCandidates(IEnumerable<EntityDefinition> subTypes)
		{
			DirectedGraph<EntityDefinition, InheritanceEdge> closure = this._inheritanceHierarchies.TransitiveClosure();
			// Same rule for a set of subtypes. A candidate must not be one of them or inherit from
			// any of them.
			return this.Vertices.Except(subTypes).Where(e=> !subTypes.Any(st => closure.ContainsEdge(e,st)));
		}


		/// <summary>
		/// Gets the unique constraints formed by the fk side of the 1:1 relationships in which the entity specified is the fk side and the fk fields don't form its pk.
		/// </summary>	
		public IEnumerable<UniqueConstraint> GetAllRelationshipBasedUniqueConstraintsForEntity(EntityDefinition entity)
		{
			// Only 1:1 relationships where this entity holds the FK and the FK fields aren't its
			// PK form a unique constraint. A null constraint is dropped.
			return GetAllRelationshipsForEntity(entity, false).Where(r => r.RelationshipType == EntityRelationshipType.OneToOne).Cast<NormalRelationshipEdge>().
					Where(r => (r.EntityFkSide == entity) && (!r.FkFieldsFormPkOfFkSide)).Select(relationship => relationship.GetUniqueConstraintFormedByFkSide()).Where(toReturn => toReturn != null);
		}

		/// <summary>
		/// Obtains for all entities all UCs in it and for each entity it returns the mappable fields for each UC. Only the UCs with mappable fields are returned. 
		/// </summary>
		/// <param name="alsoValueTypedUCs"></param>
		/// <returns>Per entity definition a list of UCs with elements in it. The UCs with only valuetype / or no mappable fields are not returned</returns>
		public Dictionary<EntityDefinition, MultiValueDictionary<UniqueConstraint, MappableFieldWrapper>> ObtainUCsWithMappableFieldsPerEntity(bool alsoValueTypedUCs)
		{
			Dictionary<EntityDefinition, MultiValueDictionary<UniqueConstraint, MappableFieldWrapper>> returnedList = new Dictionary<EntityDefinition, MultiValueDictionary<UniqueConstraint, MappableFieldWrapper>>();
			foreach(EntityDefinition actEntity in this.Vertices)
			{
				MultiValueDictionary<UniqueConstraint, MappableFieldWrapper> ucsForEntity = actEntity.GetAllUCsWithMappableFields(alsoValueTypedUCs);
				// Entities with no unique constraints having mappable fields are left out of the
				// result entirely.
				if(ucsForEntity.Count > 0)
				{
					returnedList.Add(actEntity,ucsForEntity);
				}
			}		
			return returnedList;
		}

		/// <summary>
		/// Gets all the relationships the entity participates in. This method takes inheritance into account and returns all relationships the entity inherits,
		/// if the boolean is true.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="includeInheritedRelationships">if set to true, the inherited relationships are included as well.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">Thrown when the entity is null.</exception>
		public IEnumerable<RelationshipEdge> GetAllRelationshipsForEntity(EntityDefinition entity, bool includeInheritedRelationships)
		{
			ArgumentVerifier.CantBeNull(entity, "entity");
			HashSet<RelationshipEdge> alreadyProcessed = new HashSet<RelationshipEdge>();
			if(includeInheritedRelationships)
			{
				// include inherited relationships as well
				foreach(EntityDefinition ed in this._inheritanceHierarchies.GetAllEntitiesOnPathToHierarchyRoot(entity))
				{
					foreach(RelationshipEdge relationship in this.GetEdgesFromStartVertex(ed))
					{
						alreadyProcessed.Add(relationship);
						yield return relationship;
					}
				}
			}
			// Except removes edges already yielded through the inheritance path, so each
			// relationship is returned once.
			foreach(RelationshipEdge relationship in this.GetEdgesFromStartVertex(entity).Except(alreadyProcessed))
			{
				yield return relationship;
			}
		}


		/// <summary>
		/// Gets all related entities for the entity specified and returns a multi-value dictionary with for every possible related entity the relationship(s)
		/// it has with the entity passed in. This method also takes inheritance into account. Relationships with entities which have supertypes / subtypes or are
		/// related to supertypes or subtypes of the entity is returned as well, depending on the flags passed in. The values of type relationship in the dictionary returned
		/// are always from the root entity passed in, e.g. if a Supertype x has a relationship with an entity named Dog, and the relationship is a relationship from X to Dog,
		/// the relationship edge in the dictionary will be returned with as start point the entity passed in and as end vertex Dog.
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="includeSubtypes"></param>
		/// <param name="includeSuperTypes"></param>
		/// <param name="includeManyToManyRelationships"></param>
		/// <returns></returns>
		public MultiValueDictionary<EntityDefinition, RelationshipEdge> GetAllRelatedEntitiesWithRelationshipOfEntity(EntityDefinition entity, bool includeSubtypes, 
																														bool includeSuperTypes, bool includeManyToManyRelationships)
		{
			MultiValueDictionary<EntityDefinition, RelationshipEdge> toReturn = new MultiValueDictionary<EntityDefinition, RelationshipEdge>();
			// collect all relationships the inherited entities have. We need this later for relationship type determination. All relationships of the entity passed in
			// are included as we need this to find out what the relationships of the parent entities are, with it when matching with entities and their group.
			IEnumerable<RelationshipEdge> relationships = this.GetAllRelationshipsForEntity(entity, true);
			if(!includeManyToManyRelationships)
			{
				relationships = relationships.Where(r => r.RelationshipType != EntityRelationshipType.ManyToMany);
			}
			// do slow-ish calcs outside loop, for performance.
			HashSet<EntityDefinition> subTypeHierarchy = entity.IsSubType ? 
														new HashSet<EntityDefinition>(this._inheritanceHierarchies.GetAllEntitiesOnPathToHierarchyRoot(entity)) 
														: new HashSet<EntityDefinition>();
			
			foreach(RelationshipEdge currentRelationship in relationships)
			{
				// determine if the start point or the end points of the relationship are equal to the entity passed in, or an inheritance related
				// entity of the entity passed in.
				bool endMatches = false;
				bool startMatches = false;
				// An endpoint matching the entity or one of its supertypes means the other
				// endpoint is the related entity. endMatches here means the related entity is the
				// end vertex. When both match, e.g. a self-reference, only the end vertex is
				// recorded.
				currentRelationship.DetermineIfEntityIsEqualToEndPoints(entity, subTypeHierarchy, out endMatches, out startMatches);

				if(endMatches)
				{
					toReturn.Add(currentRelationship.EndVertex, currentRelationship);
				}
				else if(startMatches)
				{
					toReturn.Add(currentRelationship.StartVertex, currentRelationship);
				}
			}

			// Additions are collected separately and merged afterwards, because adding to toReturn
			// while enumerating it would break the enumeration.
			MultiValueDictionary<EntityDefinition, RelationshipEdge> inheritanceRelatedAdditions = new MultiValueDictionary<EntityDefinition, RelationshipEdge>();
			// the above call has established all direct relationships the entity has, but we have to add the relationships for the subtype as well as the supertypes.
			// we could use GetEdgesFromStartVertex() call but then we miss out on reverse relationships with inheritance involved. so we iterate over every key in the
			// result dictionary and add the inheritance related entity if the key entity has a type != none, to the dictionary as well.
			foreach(KeyValuePair<EntityDefinition, HashSet<RelationshipEdge>> kvp  in toReturn)
			{
				// Entities outside any hierarchy have no supertypes or subtypes to add.
				if(kvp.Key.InheritanceType !=InheritanceHierarchyType.None)
				{
					// type of inheritance, so check if we have to include supertypes or subtypes
					if(includeSuperTypes)
					{
						foreach(EntityDefinition p in this._inheritanceHierarchies.GetAllEntitiesOnPathToHierarchyRoot(kvp.Key))
						{
							// Each supertype or subtype of the related entity gets the same
							// relationship set as the related entity, since it takes part in those
							// relationships through inheritance.
							inheritanceRelatedAdditions.AddRange(p, kvp.Value);
						}
					}
					if(includeSubtypes)
					{
						foreach(EntityDefinition s in this._inheritanceHierarchies.GetAllSubtypesForEntity(kvp.Key))
						{
							inheritanceRelatedAdditions.AddRange(s, kvp.Value);
						}
					}
				}
			}
			toReturn.Merge(inheritanceRelatedAdditions);
			return toReturn;
		}


		/// <summary>
		/// Gets all Entities which can be used as related entities for entities already in the typed list passed in
		/// </summary>
		/// <param name="typedList">The typed list.</param>
		/// <returns></returns>
		public IEnumerable<EntityDefinition> GetAllAddableEntitiesForTypedList(TypedListDefinition typedList)
		{
			HashSet<EntityDefinition> allEntities = new HashSet<EntityDefinition>();
			// Subtypes are included and supertypes and m:n relationships are excluded. Duplicates
			// across entities collapse in the set.
			foreach(EntityDefinition currentEntity in typedList.GetAllContainedEntityDefinitions())
			{
				MultiValueDictionary<EntityDefinition, RelationshipEdge> relatedEntities = this.GetAllRelatedEntitiesWithRelationshipOfEntity(currentEntity, 
																																			true, false, false);
				allEntities.AddRange(relatedEntities.Keys);
			}
			return allEntities;
		}


		/// <summary>
		/// Gets the entities topologically sorted based on their inheritance properties. The list returned will be sorted in such a way
		/// that inheritance hierarchy roots will be before inheriting entities.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<EntityDefinition> GetEntitiesTopologicalSortedBasedOnInheritance()
		{
			// A graph not attached to a project yields an empty list.
			if(this._containingProject == null)
			{
				return new List<EntityDefinition>();
			}
			// construct a directed graph out of the relationships. We do this because we don't want the original graph to transform.
			DirectedGraph<EntityDefinition, InheritanceEdge> graph = new DirectedGraph<EntityDefinition, InheritanceEdge>();
			foreach(InheritanceEdge edge in this._inheritanceHierarchies.Edges)
			{
				graph.Add(edge);
			}

			// add all disconnected vertices of the model graph to this graph, to make sure that all entities are evaluated
			foreach(EntityDefinition vertex in this.Vertices)
			{
				graph.Add(vertex);
			}

			TopologicalSorter<EntityDefinition, InheritanceEdge> sorter = new TopologicalSorter<EntityDefinition, InheritanceEdge>(graph);
			sorter.Sort();
			return sorter.SortResults;
		}


		/// <summary>
		/// Gets the entities topologically sorted based on their normal relationships. The list returned will be sorted in such a way
		/// that entities which are referenced will be sorted before entities with a fk in the relationship.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<EntityDefinition> GetEntitiesTopologicalSortedBasedOnNormalRelationships()
		{
			// construct simple directed graph with startpoint at fk entity and endpoints a pk entity. Only normal relationships. No m:n relationships
			// (ideally there is no pkpk normal relationship, just m:1, 1:1 and 1:n normal relationships, but we are open to unexpected problems)
			DirectedGraph<EntityDefinition, DirectedEdge<EntityDefinition>> graph = new DirectedGraph<EntityDefinition, DirectedEdge<EntityDefinition>>();
			// Edges point from FK side to PK side, so referenced entities end up before the
			// entities holding an FK to them.
			foreach(NormalRelationshipEdge edge in this.Edges.OfType<NormalRelationshipEdge>())
			{
				graph.Add(new DirectedEdge<EntityDefinition>(edge.EntityFkSide, edge.EntityPkSide));
			}

			// add all disconnected vertices of this model graph to the the graph too, to make sure all entities are evaluated
			foreach(EntityDefinition vertex in this.Vertices)
			{
				graph.Add(vertex);
			}

			TopologicalSorter<EntityDefinition, DirectedEdge<EntityDefinition>> sorter =
								new TopologicalSorter<EntityDefinition, DirectedEdge<EntityDefinition>>(graph) {SeeCycleCreatingEdgesAsNonExistend = true};
			sorter.Sort();
			return sorter.SortResults;
		}


		/// <summary>
		/// Sets the super type for subType specified. Initializes and refits the entirely model so it fits in with the new super type.
		/// </summary>
		/// <param name="subType">Type of the sub.</param>
		/// <param name="newSuperType">New type of the super.</param>
		/// <param name="hierarchyTypePreference">Preferred inheritance type for the supertype and the subtype. Ignored when the supertype and
		/// subtype already have an inheritance type defined.</param>
		/// <exception cref="ArgumentNullException">if subtype is null.</exception>
		/// <exception cref="InvalidOperationException">When the orientation of the relationship used for 1:1 inheritance relationship couldn't be determined.</exception>
		public void SetSuperTypeForEntity(EntityDefinition subType, EntityDefinition newSuperType, InheritanceHierarchyType hierarchyTypePreference)
		{
			ArgumentVerifier.CantBeNull(subType, "subType");

			// set supertype property on Entity
			if(newSuperType == null)
			{
				// the supertype is set to null: no supertype exists for the entity, so we have to 'unlink' the super type, if there is a supertype. This basically
				// means we have to remove the inheritance edge between the supertype and the subtype.
				if(this._inheritanceHierarchies.IsSubType(subType))
				{
					// unlink.
					Command<EntityDefinition>.DoNow(
						() =>
						{
							// done
							this._inheritanceHierarchies.RemoveEntityAsSubtype(subType);
						}, 
						null, string.Format("Remove entity '{0}' as subtype of its current supertype", subType.FullName));
				}
			}
			else
			{
				EntityDefinition currentSuperType = this._inheritanceHierarchies.GetSupertypeForEntity(subType);
				// Setting the current supertype again does nothing and records no command.
				if(newSuperType == currentSuperType)
				{
					// no change: done.
					return;
				}

				// The switch runs as a command with no undo action.
				Command<EntityDefinition>.DoNow(
						() =>
						{
							// done
							SwitchSuperTypeForEntity(subType, newSuperType, hierarchyTypePreference);
						},
						null, string.Format("Set entity '{0}' as a subtype of supertype '{1}'", subType.FullName, newSuperType.FullName));
			}
		}


		/// <summary>
		/// Constructs one or more target per entity hierarchies based on the entities collected. The process is hierarchical. If an  entity has an entity related that
		/// is a subtype of that related entity, and the other relationship is a candidate, the inheritance hierarchy between the two is made. If the subtype is
		/// then related to other entities as well having a candidate relaitonship, they're made subtypes as well etc.
		/// </summary>
		/// <param name="entities">The entities.</param>
		public void ConstructTargetPerEntityHierarchiesForEntities(IEnumerable<EntityDefinition> entities)
		{
			// gather all entities which are not in a hierarchy at all!
			HashSet<EntityDefinition> entitiesNotInHierarchies = new HashSet<EntityDefinition>(entities.Except(this.InheritanceHierarchies.Vertices));

			// All requested entities are already in a hierarchy, so there is nothing to build.
			if(entitiesNotInHierarchies.Count <= 0)
			{
				return;
			}

			// gather all candidates
			List<NormalRelationshipEdge> candidates = GetAllOneToOnePkPkRelationships(entitiesNotInHierarchies);
			// ToDictionary throws when one FK side has more than one pk:pk candidate.
			Dictionary<EntityDefinition, NormalRelationshipEdge> candidatesPerFkSide = candidates.ToDictionary(r => r.EntityFkSide);

			// create dependency graph based on the candidates: the FkSide depends on the PkSide.
			DirectedGraph<EntityDefinition, DirectedEdge<EntityDefinition>> dependencyGraph = new DirectedGraph<EntityDefinition, DirectedEdge<EntityDefinition>>();
			foreach(NormalRelationshipEdge candidateRelationship in candidates)
			{
				dependencyGraph.Add(new DirectedEdge<EntityDefinition>(candidateRelationship.EntityFkSide, candidateRelationship.EntityPkSide));
			}

			// topologically sort the graph so we 'walk' from the 'top' to the 'bottom' with our inheritance
			TopologicalSorter<EntityDefinition, DirectedEdge<EntityDefinition>> sorter = new TopologicalSorter<EntityDefinition, DirectedEdge<EntityDefinition>>(dependencyGraph);
			sorter.Sort();

			foreach(EntityDefinition entityToProcess in sorter.SortResults)
			{
				NormalRelationshipEdge relationshipCausingInheritance = candidatesPerFkSide.GetValue(entityToProcess);
				if(relationshipCausingInheritance != null)
				{
					// create inheritance hierarchy between entity and relationship.FkSide
					this.SetSuperTypeForEntity(relationshipCausingInheritance.EntityFkSide, relationshipCausingInheritance.EntityPkSide, InheritanceHierarchyType.TargetPerEntity);
				}
			}

			// all done.
			// target per entity hierarchies constructed.
		}


		/// <summary>
		/// Gets the normal relationships which are 1:1, pk:pk (so 1-1), are candidate for the TgtPerEntity inheritance option. Method can accept entities
		/// as filter. If none are passed in, a filter of all entities is used.
		/// </summary>
		/// <param name="entitiesToConsider">The entities to consider. If null or empty, all entities in the model are used as consideration.</param>
		/// <returns></returns>
		public List<NormalRelationshipEdge> GetAllOneToOnePkPkRelationships(HashSet<EntityDefinition> entitiesToConsider = null)
		{
			// only consider entity candidates between the fk and pk side entity candidates.
			HashSet<EntityDefinition> entitiesToUse = entitiesToConsider;
			// An empty or null filter means all entities. Candidates are filtered on their FK side
			// only.
			if((entitiesToUse == null) || (!entitiesToConsider.Any()))
			{
				entitiesToUse = new HashSet<EntityDefinition>(this.GetVerticesSyncedAsList());
			}

			// gather all the relationships which are candidates for inheritance hierarchies during fixup and generation.
			List<NormalRelationshipEdge> candidates = this.GetEdgesSyncedAsList().Where(r => r.RelationshipType == EntityRelationshipType.OneToOne).Cast<NormalRelationshipEdge>()
																.Where(relationship => relationship.IsTargetPerEntityCandidate && entitiesToUse.Contains(relationship.EntityFkSide)).ToList();
			return candidates;
		}


		/// <summary>
		/// Destroys inheritance hierarchies by unlinking the entities enumerated and removing inheritance from their (temporarily) related entities.
		/// </summary>
		/// <param name="entities">The entities.</param>
		public void DestroyHierarchies(IEnumerable<EntityDefinition> entities)
		{
			HashSet<EntityDefinition> allEntitiesToUpdate = new HashSet<EntityDefinition>();
			foreach(EntityDefinition entity in entities)
			{
				allEntitiesToUpdate.Add(entity);
				// Subtypes are included because unlinking a supertype alone would leave its
				// subtypes attached to it. Unlinking goes through SetSuperTypeForEntity, so each
				// step runs as a command.
				allEntitiesToUpdate.AddRange(this._inheritanceHierarchies.GetAllSubtypesForEntity(entity));
			}
			foreach(EntityDefinition entity in allEntitiesToUpdate)
			{
				// un-set the supertype. This will make sure the associated fields are removed as well. 
				this.SetSuperTypeForEntity(entity, null, InheritanceHierarchyType.None);
			}
		}
		#endregion

		#region Class Property Definitions
		/// <summary>
		/// Gets the containing project. Can be null
		/// </summary>
		internal Project ContainingProject
		{
			get { return this._containingProject; }
		}

		/// <summary>
		/// Gets the inheritance hierarchies.
		/// </summary>
		internal InheritanceHierarchiesGraph InheritanceHierarchies
		{
			get { return this._inheritanceHierarchies; }
		}

		/// <summary>
		/// Gets the shared vertex groupable model element changed handler.
		/// </summary>
		/// <value>The shared vertex groupable model element changed handler.</value>
		public EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>> SharedVertexGroupableModelElementChangedHandler
		{
			// The handler is created lazily once and cached, so each += and -= uses the same
			// delegate instance. A fresh method-group delegate would still unsubscribe by
			// equality, but caching avoids an allocation per vertex.
			get { return this._sharedVertexGroupableModelElementChangedHandler ?? (this._sharedVertexGroupableModelElementChangedHandler = this.vertex_GroupableModelElementChanged); }
		}

		/// <summary>
		/// Gets the shared edge has been removed handler.
		/// </summary>
		private MemberValueElementRemovedHandler SharedEdgeHasBeenRemovedHandler
		{
			get { return this._sharedEdgeHasBeenRemovedHandler ?? (this._sharedEdgeHasBeenRemovedHandler = this.edge_HasBeenRemoved); }
		}

		/// <summary>
		/// Gets the shared relation edge changed handler.
		/// </summary>
		/// <value>The shared relation edge changed handler.</value>
		private EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge>> SharedRelationEdgeChangedHandler
		{
			get { return this._sharedRelationEdgeChangedHandler ?? (this._sharedRelationEdgeChangedHandler = this.edge_RelationEdgeChanged); }
		}
		#endregion

		#region Class Event Definitions for Graph

		/// <summary>
		/// Called when an edge has been added to the graph
		/// </summary>
		/// <param name="edgeAdded">The edge added.</param>
		protected override void OnEdgeAdded(RelationshipEdge edgeAdded)
		{
			base.OnEdgeAdded(edgeAdded);
			// The shared handler instances are created once and reused, so the -= in OnEdgeRemoved
			// detaches exactly the delegate attached here.
			edgeAdded.RelationEdgeChanged += this.SharedRelationEdgeChangedHandler;
			edgeAdded.HasBeenRemoved += this.SharedEdgeHasBeenRemovedHandler;

			// During deserialization the FK fields and indirect edge bindings are already present
			// in the XML or are set up later. Adding them here would duplicate fields.
			if(!this._deserializing)
			{
				if(edgeAdded.RelationshipType == EntityRelationshipType.ManyToMany)
				{
					((IndirectRelationshipEdge)edgeAdded).BindEvents();
				}
				else
				{
					// normal relationship
					NormalRelationshipEdge relationship = (NormalRelationshipEdge)edgeAdded;
					relationship.EntityFkSide.AddForeignKeyFieldsForRelationship(relationship);
				}
			}
		}


		/// <summary>
		/// Called when a vertex has been added to the graph
		/// </summary>
		/// <param name="vertexAdded">The vertex added.</param>
		protected override void OnVertexAdded(EntityDefinition vertexAdded)
		{
			base.OnVertexAdded(vertexAdded);
			vertexAdded.BindEventHandlers();
			vertexAdded.GroupableModelElementChanged += this.SharedVertexGroupableModelElementChangedHandler;
		}


		/// <summary>
		/// Called when a vertex has been removed from the graph
		/// </summary>
		/// <param name="vertexRemoved">The vertex removed.</param>
		protected override void OnVertexRemoved(EntityDefinition vertexRemoved)
		{
			base.OnVertexRemoved(vertexRemoved);
			vertexRemoved.UnbindEventHandlers();
			vertexRemoved.GroupableModelElementChanged -= this.SharedVertexGroupableModelElementChangedHandler;
			vertexRemoved.MarkElementAsRemoved();
		}
		
		
		/// <summary>
		/// Called when an edge has been removed from the graph
		/// </summary>
		/// <param name="edgeRemoved">The edge removed.</param>
		protected override void OnEdgeRemoved(RelationshipEdge edgeRemoved)
		{
			base.OnEdgeRemoved(edgeRemoved);

			// The end vertices are marked changed because their relationship set changed, even
			// though the vertices themselves stay in the graph.
			edgeRemoved.MarkElementAsRemoved();
			edgeRemoved.StartVertex.MarkElementAsChanged(GroupableModelElementChangeType.Relationships);
			edgeRemoved.EndVertex.MarkElementAsChanged(GroupableModelElementChangeType.Relationships);
			edgeRemoved.RelationEdgeChanged -= this.SharedRelationEdgeChangedHandler;
			edgeRemoved.HasBeenRemoved -= this.SharedEdgeHasBeenRemovedHandler;

			// Anything not a NormalRelationshipEdge is treated as an indirect edge, and the cast
			// throws for any other edge type.
			NormalRelationshipEdge normalEdge = (edgeRemoved as NormalRelationshipEdge);
			if(normalEdge == null)
			{
				// indirect
				((IndirectRelationshipEdge)edgeRemoved).UnbindEvents();
				return;
			}
			// remove any indirect relationship edge with this edge in it.
			foreach(IndirectRelationshipEdge relationshipToRemove in this.FindIndirectEdgesContainingRemovedEdge(normalEdge))
			{
				// no shortcut notification, as we don't call InheritanceAndRelationshipBasedShortcutCouldBeInvalid.
				this.Remove(relationshipToRemove);
			}
		}
		#endregion

		#region Class Member Methods
		private void SerializeRelationships(ISerializer serializer)
		{
			if(serializer == null)
			{
				return;
			}

			// An exact type match, not OfType, keeps derived edge types out of this section.
			// Normal relationships are written before indirect ones because reading an indirect
			// relationship resolves its normal pair by name.
			foreach(NormalRelationshipEdge edge in this.Edges.Where(r => r.GetType() == typeof(NormalRelationshipEdge)).
					OrderBy(r => r.StartVertex.FullName).ThenBy(r => r.StartEntityNavigator).ThenBy(r => r.EndVertex.FullName).ThenBy(r => r.EndEntityNavigator))
			{
				edge.SerializeToWriter(serializer);
			}
				
			foreach(IndirectRelationshipEdge edge in this.Edges.Where(r => r.GetType() == typeof(IndirectRelationshipEdge)).
					OrderBy(r => r.StartVertex.FullName).ThenBy(r => r.StartEntityNavigator).ThenBy(r => r.EndVertex.FullName).ThenBy(r => r.EndEntityNavigator))
			{
				edge.SerializeToWriter(serializer);
			}
		}


		private void DeserializeIndirectRelationship(XmlReader reader, Dictionary<string, NormalRelationshipEdge> normalRelationshipPerName, 
													 Dictionary<string, EntityDefinition> entityPerFullName, Project containingProject)
		{
			XmlSourceInfo info = reader.GetXmlSourceInfoForCurrentElement();
			try
			{
				using(XmlReader innerReader = reader.GetSubtreeReader())
				{
					string startFullName = innerReader.GetMandatoryAttribute("Start");
					string endFullName = innerReader.GetMandatoryAttribute("End");

					EntityDefinition startEntity = entityPerFullName.GetValue(startFullName);
					if(startEntity == null)
					{
						throw new XmlException(string.Format("Entity '{0}' not found.", startFullName));
					}
					EntityDefinition endEntity = entityPerFullName.GetValue(endFullName);
					if(endEntity == null)
					{
						throw new XmlException(string.Format("Entity '{0}' not found", endFullName));
					}

					string pair1Name = innerReader.GetMandatoryAttribute("Relationship1");
					string pair2Name = innerReader.GetMandatoryAttribute("Relationship2");
					NormalRelationshipEdge pair1 = normalRelationshipPerName.GetValue(pair1Name);
					if(pair1 == null)
					{
						throw new XmlException(string.Format("Normal relationship '{0}' not found", pair1Name));
					}
					NormalRelationshipEdge pair2 = normalRelationshipPerName.GetValue(pair2Name);
					if(pair2 == null)
					{
						throw new XmlException(string.Format("Normal relationship '{0}' not found", pair2Name));
					}

					// A navigator that is absent in the XML becomes an empty string, not null.
					string startNavigator = innerReader.GetOptionalAttribute("StartNavigator", s => s, string.Empty);
					string endNavigator = innerReader.GetOptionalAttribute("EndNavigator", s => s, string.Empty);

					// Both referenced normal relationships must already be deserialized. A missing
					// name throws and aborts the load with location info.
					IndirectRelationshipEdge newRelationship = new IndirectRelationshipEdge(startEntity, endEntity, 
																							new NormalRelationshipPair(pair1, pair2));
					newRelationship.Deserializing = true;
					newRelationship.CreateValidators(containingProject);
					newRelationship.StartEntityNavigator = startNavigator;
					newRelationship.EndEntityNavigator = endNavigator;
					newRelationship.DeserializeInnerElements(innerReader, containingProject);
					base.Add(newRelationship);
					newRelationship.Deserializing = false;

					// The source position is kept per edge so later validation can report where in
					// the file the relationship came from.
					containingProject.DeserializationTempData.XmlSourcePerRelationshipEdge[newRelationship] = info;
				}
				// done
			}
			catch(Exception ex)
			{
				// couldn't deserialize. Insert element information and re-throw. 
				throw new XmlReadException(ex, info);
			}
		}


		private void DeserializeNormalRelationship(XmlReader reader, Dictionary<string, NormalRelationshipEdge> normalRelationshipPerName, 
												   Dictionary<string, EntityDefinition> entityPerFullName, Project containingProject)
		{
			XmlSourceInfo info = reader.GetXmlSourceInfoForCurrentElement();
			try
			{
				using(XmlReader innerReader = reader.GetSubtreeReader())
				{
					string startFullName = innerReader.GetMandatoryAttribute("Start");
					string endFullName = innerReader.GetMandatoryAttribute("End");

					EntityDefinition startEntity = entityPerFullName.GetValue(startFullName);
					if(startEntity == null)
					{
						throw new XmlException(string.Format("Entity '{0}' not found.", startFullName));
					}
					EntityDefinition endEntity = entityPerFullName.GetValue(endFullName);
					if(endEntity == null)
					{
						throw new XmlException(string.Format("Entity '{0}' not found", endFullName));
					}

					string startNavigator = innerReader.GetOptionalAttribute("StartNavigator", s => s, string.Empty);
					string endNavigator = innerReader.GetOptionalAttribute("EndNavigator", s => s, string.Empty);
					EntityRelationshipType relType = (EntityRelationshipType)XmlConvert.ToInt32(innerReader.GetMandatoryAttribute("Type"));
					bool startIsOptional = innerReader.GetOptionalAttribute("StartIsOptional", s=>XmlConvert.ToBoolean(s));
					bool endIsOptional = innerReader.GetOptionalAttribute("EndIsOptional", s=>XmlConvert.ToBoolean(s));
					bool startIsPkSide = innerReader.GetOptionalAttribute("StartIsPkSide", s=>XmlConvert.ToBoolean(s));
					bool modelOnlyRelationship = innerReader.GetOptionalAttribute("ModelOnly", s=>XmlConvert.ToBoolean(s));
					ForeignKeyRuleAction updateRuleAction = (ForeignKeyRuleAction)innerReader.GetOptionalAttribute("UpdateRuleAction", s => XmlConvert.ToInt32(s));
					ForeignKeyRuleAction deleteRuleAction = (ForeignKeyRuleAction)innerReader.GetOptionalAttribute("DeleteRuleAction", s => XmlConvert.ToInt32(s));

					// For 1:n and m:1 the PK side is implied by the type: 1:n has the PK at the
					// start, m:1 at the end. The stored StartIsPkSide value is only used for 1:1.
					if(relType != EntityRelationshipType.OneToOne)
					{
						startIsPkSide = (relType == EntityRelationshipType.OneToMany);
					}
					
					NormalRelationshipEdge newRelationship = new NormalRelationshipEdge(startEntity, endEntity, relType, startNavigator, endNavigator, startIsPkSide, 
																						startIsOptional, endIsOptional, modelOnlyRelationship,
																						updateRuleAction, deleteRuleAction);
					// Deserializing stays true while inner elements are read and the edge is
					// added. It is reset only on success; on an exception the edge is discarded
					// anyway.
					newRelationship.Deserializing = true;
					newRelationship.CreateValidators(containingProject);

					string relationName = innerReader.GetMandatoryAttribute("Name");
					// The name is registered before the inner elements are read so later indirect
					// relationships can refer to it. Add throws on a duplicate name, and that is
					// rethrown as XmlReadException with the element's location.
					normalRelationshipPerName.Add(relationName, newRelationship);

					newRelationship.DeserializeInnerElements(innerReader, containingProject);
					// base.Add still triggers OnEdgeAdded, which skips FK field creation because
					// _deserializing is set by the caller.
					base.Add(newRelationship);
					newRelationship.Deserializing = false;

					containingProject.DeserializationTempData.XmlSourcePerRelationshipEdge[newRelationship] = info;
				}
				// done
			}
			catch(Exception ex)
			{
				// couldn't deserialize. Insert element information and re-throw. 
				throw new XmlReadException(ex, info);
			}
		}

		/// <summary>
		/// Gets the pk:pk relationship between superType and subType specified which is a candidate for target per entity inheritance.
		/// </summary>
		/// <param name="subType">Type of the sub.</param>
		/// <param name="superType">New type of the super.</param>
		/// <returns>The pkside relationship edge between the two entities if present, otherwise null.</returns>
		private NormalRelationshipEdge GetPkPkRelationshipBetweenSuperAndSubType(EntityDefinition subType, EntityDefinition superType)
		{
			// find normal relationships between superType and subType. 
			return this.GetEdges(subType, superType).Where(r => r.RelationshipType == EntityRelationshipType.OneToOne).Cast<NormalRelationshipEdge>().
				   FirstOrDefault(relationship => relationship.IsTargetPerEntityCandidate);
		}


		/// <summary>
		/// Finds all indirect relationships in the graph which have the edge passed in in it as one of its two normal relationships. 
		/// </summary>
		/// <param name="edge">The edge.</param>
		/// <returns></returns>
		private List<IndirectRelationshipEdge> FindIndirectEdgesContainingRemovedEdge(NormalRelationshipEdge edge)
		{
			return this.Edges.OfType<IndirectRelationshipEdge>().Where(currentEdgeAsIndirectRelation =>
									((currentEdgeAsIndirectRelation.Relationships.Value1 == edge) || (currentEdgeAsIndirectRelation.Relationships.Value2 == edge))).ToList();
		}


		private void vertex_GroupableModelElementChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// Change notifications are swallowed while loading, because every loaded element would
			// otherwise report itself as changed.
			if(!this._deserializing)
			{
				EntityDefinitionChanged.RaiseEvent(sender, e);
			}
		}
        
		
		private void edge_RelationEdgeChanged(object sender, ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge> e)
		{
			if(!this._deserializing)
			{
				RelationshipChanged.RaiseEvent(sender, e);
			}
		}


		private void edge_HasBeenRemoved(object sender, EventArgs e)
		{
			// this happens when the relationship is flipped, so it's removed in one go.
			base.Remove((RelationshipEdge)sender);
		}

		#endregion

		#region Misc
		/// <summary>
		/// Cleans up outputsetting values containers (stored in the fields and the relationships) with defaults.
		/// Used to propagate settings for backwards compatibilty. Doesn't mark elements as changed. 
		/// </summary>
		/// <param name="defaultsContainer">The defaults container.</param>
		internal void UpdateOutputSettingValuesContainersWithDefaults(OutputSettingValuesContainer defaultsContainer)
		{
			switch(defaultsContainer.ForTargetElementType)
			{
				// Entity and normal-field settings both live on entities, so they are pushed
				// through the same per-entity call.
				case FrameworkSettingTargetElementType.Entity:
				case FrameworkSettingTargetElementType.NormalField:
					foreach(EntityDefinition entity in this.Vertices)
					{
						entity.UpdateOutputSettingValuesContainersWithDefaults(defaultsContainer);
					}
					break;
				case FrameworkSettingTargetElementType.NavigatorSingleValue:
				case FrameworkSettingTargetElementType.NavigatorCollection:
					foreach(RelationshipEdge relationship in this.Edges)
					{
						relationship.UpdateOutputSettingValuesContainersWithDefaults(defaultsContainer);
					}
					break;
				case FrameworkSettingTargetElementType.FieldMappedOntoRelatedField:
					foreach(EntityDefinition entity in this.Vertices)
					{
						entity.UpdateOutputSettingValuesContainersWithDefaults(defaultsContainer);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Retrieves the automatically created navigator names for all relationships.
		/// </summary>
		internal Dictionary<RelationshipEdge, Pair<string, string>> RetrieveAutomaticNavigatorNamesForRelationships()
		{
			Dictionary<RelationshipEdge, Pair<string, string>> returnValues = new Dictionary<RelationshipEdge, Pair<string, string>>();
			foreach(RelationshipEdge relationship in this.Edges)
			{
				string namedCollection, namedSingle;
				// ContainingProject must not be null here, because its properties drive navigator
				// naming.
				ApplicationUtils.CreateNavigatorNames(relationship, this.ContainingProject.Properties, out namedCollection, out namedSingle);
				returnValues.Add(relationship, new Pair<string, string>(namedCollection, namedSingle));
			}
			return returnValues;
		}

		
		/// <summary>
		/// Gets the preferred supertype for entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		internal EntityDefinition GetPreferredSuperTypeForEntity(EntityDefinition entity)
		{
			// Entities already in a hierarchy get no suggestion. The suggestion is the PK side of
			// the first 1:1 candidate relationship where the entity is the FK side.
			if((entity == null) || (entity.InheritanceType != InheritanceHierarchyType.None))
			{
				return null;
			}

			// find 1-1 (pkpk) relationship not defined as m:n relationship. Entity is FK site.
			NormalRelationshipEdge relationship = this.GetAllRelationshipsForEntity(entity, false).Where(r => r.RelationshipType == EntityRelationshipType.OneToOne).Cast<NormalRelationshipEdge>().
				   FirstOrDefault(r => r.IsTargetPerEntityCandidate && (entity == r.EntityFkSide));
			return (relationship == null) ? null : relationship.EntityPkSide;
		}
		
		
		/// <summary>
		/// Switches the super type for subType, wihout notifying changes to model (this method is Command driven)
		/// </summary>
		/// <param name="subType">Type of the sub.</param>
		/// <param name="newSuperType">New type of the super.</param>
		/// <param name="hierarchyTypePreference">The hierarchy type preference.</param>
		/// <exception cref="InvalidOperationException">When the orientation of the relationship used for 1:1 inheritance relationship couldn't be determined.</exception>
		internal void SwitchSuperTypeForEntity(EntityDefinition subType, EntityDefinition newSuperType, InheritanceHierarchyType hierarchyTypePreference)
		{
			// The subtype is detached from any current supertype first, so it never ends up with
			// two inheritance edges.
			this._inheritanceHierarchies.RemoveEntityAsSubtype(subType);

			// get candidate pk:pk relationship, if any.
			NormalRelationshipEdge candidateRelationship = this.GetPkPkRelationshipBetweenSuperAndSubType(subType, newSuperType);

			// The preference only fills in an inheritance type that is None. An entity already in
			// a hierarchy keeps its existing type.
			if(newSuperType.InheritanceType == InheritanceHierarchyType.None)
			{
				newSuperType.InheritanceType = hierarchyTypePreference;
			}
			if(subType.InheritanceType == InheritanceHierarchyType.None)
			{
				subType.InheritanceType = hierarchyTypePreference;
			}
							
			// add new inheritance edge in graph
			this.InheritanceHierarchies.Add(new InheritanceEdge(subType, newSuperType));

			// if there's a candidate, set foreignkey fields on the subtype with the fields in the relationship. Afterwards, remove the relationship from
			// this entity model graph as it is replaced by an inheritance edge in the graph. We use the relationship to copy the fk fields from for the subtype.
			// These fields will thereafter become pk fields.
			if(candidateRelationship != null)
			{
				// Field relationships of other edges are rewired before the pk:pk relationship is
				// removed, while its FK to PK field pairs are still readable.
				this.UpdateFkSideFieldsInFieldRelationships(candidateRelationship);
				// Removal goes through this.Remove, so OnEdgeRemoved also drops any indirect
				// relationship built on this edge.
				this.Remove(candidateRelationship);
			}

			// call final code  in entity definition: remove all fks not pks
			subType.FinalizeSupertypeSwitch(candidateRelationship);
		}

		/// <summary>
		/// Gets all entities in the TargetPerEntityHierarchy hierarchy the entity passed in is part of. If excludeDirectInherited is true, the entity itself,
		/// the entities on its path to the hierarchy root and its subtypes are left out.
		/// </summary>
		/// <param name="entity">The entity to get the siblings for</param>
		/// <param name="excludeDirectInherited">set to true to exclude the directly inherited parents and child</param>
		/// <returns>The entities in the sblibing TPE hierarachy or null if the entity isn't in a TPE hierarchy</returns>
		internal List<EntityDefinition> GetAllEntitiesInSameTPEHInheritanceGraph(EntityDefinition entity, bool excludeDirectInherited)
		{
			// Returns null, not an empty list, for entities outside a TargetPerEntityHierarchy
			// hierarchy, and also when no sub-hierarchy is found.
			if(entity.InheritanceType != InheritanceHierarchyType.TargetPerEntityHierarchy)
			{
				return null;
			}

			// We could use IHG.GetAllEntitiesOnPathToHierarchyRoot(), however that methods is rather slow. This algo should be faster. 
			SubHierarchyView entitiesInHierarchy =  InheritanceHierarchies.GetSubHierarchyForEntity(entity);

			if(entitiesInHierarchy == null)
			{
				return null;
			}
			else
			{
				var entities = entitiesInHierarchy.Vertices;

				// Excluding all directly inherited
				if(excludeDirectInherited)
				{
					List<EntityDefinition> inheritedEntities = this._inheritanceHierarchies.GetAllEntitiesOnPathToHierarchyRoot(entity);
					HashSet<EntityDefinition> subTypes = this._inheritanceHierarchies.GetAllSubtypesForEntity(entity);

					// The entity itself is added separately because the exclusion list is built
					// from the path to the root and the subtypes.
					List<EntityDefinition> entitiesToExclude = inheritedEntities.Union(subTypes).ToList();
					entitiesToExclude.Add(entity);

					entities = entities.Except(entitiesToExclude);
				}

				return entities.ToList();
			}
		}

		/// <summary>
		/// Caches the fields for load on a per entity basis, for improved performance.
		/// </summary>
		internal void CacheFieldsForLoad()
		{
			foreach(EntityDefinition ed in this.Vertices)
			{
				ed.CacheFieldsForLoad(true);
			}
		}

		
		/// <summary>
		/// Cleans the field caches for all entities in the graph.
		/// </summary>
		internal void CleanFieldCachesForLoad()
		{
			foreach(EntityDefinition ed in this.Vertices)
			{
				ed.CleanFieldCachesForLoad();
			}
		}


		/// <summary>
		/// Checks model integrity. Returns true if valid, otherwise false
		/// </summary>
		/// <returns></returns>
		internal bool Validate()
		{
			// _modelValidator must have been set through SetModelValidator before Validate is
			// called.
			bool toReturn = this._modelValidator(this._containingProject);
			List<RelationshipEdge> edges = this.GetEdgesSyncedAsList();
			List<EntityDefinition> vertices = this.GetVerticesSyncedAsList();
			foreach(EntityDefinition entity in vertices)
			{
				// &= evaluates every entity and relationship even after a failure, so all messages
				// are reported, not only the first.
				toReturn &= entity.Validate(this._containingProject, false);
			}
			foreach(RelationshipEdge relations in edges)
			{
				toReturn &= relations.Validate(this._containingProject);
			}

			// Validate for every overlaping entity with an pk fk or pk and a pk relationship if it will lead to unsynchable objects for load actions.
			// We do this by passing it to a toposort which will bring an exception if it has cycles.
			DirectedGraph<EntityDefinition, DirectedEdge<EntityDefinition>> mappingInvalidGraph = new DirectedGraph<EntityDefinition, DirectedEdge<EntityDefinition>>(false);

			// for create actioncombination mapping
			HashSet<ActionCombinationType> createActionCombinations = new HashSet<ActionCombinationType>()
			{
				ActionCombinationType.CreateRetrieve, ActionCombinationType.CreateRetrieveDelete, ActionCombinationType.CreateRetrieveUpdate,
				ActionCombinationType.CreateRetrieveUpdateDelete
			};

			foreach(NormalRelationshipEdge relationship in edges.Where(e => e.RelationshipType != EntityRelationshipType.ManyToMany))
			{
				// Self-referencing relationships are skipped, because a single-entity loop would
				// always count as a cycle.
				if(relationship.EntityFkSide != relationship.EntityPkSide)
				{
					// Check if there are any mappings concerning Create ActionCombinations
					List<GroupableModelElementMapping> pkEntityMappings = this.ContainingProject.GetAllMappingsForGroupableModelElement(relationship.EntityFkSide, false);
					List<GroupableModelElementMapping> fkEntityMappings = this.ContainingProject.GetAllMappingsForGroupableModelElement(relationship.EntityPkSide, false);

					if(pkEntityMappings.Cast<EntityMapping>().Any(m => createActionCombinations.Contains(m.ActionCombination)))
					{
						if(fkEntityMappings.Cast<EntityMapping>().Any(m => createActionCombinations.Contains(m.ActionCombination)))
						{
							// Both needs to be conatined in the graph and there is a fkside because there must be a way to sync it
							mappingInvalidGraph.Add(new DirectedEdge<EntityDefinition>(relationship.EntityFkSide, relationship.EntityPkSide));
						}
					}
				}
			}
			try
			{
				TopologicalSorter<EntityDefinition, DirectedEdge<EntityDefinition>> sorter =
						new TopologicalSorter<EntityDefinition, DirectedEdge<EntityDefinition>>(mappingInvalidGraph);
				sorter.Sort();
			}
			catch(InvalidOperationException ex)
			{
				CorrectableMessage message = new WarningMessage("Project", "DZ0007", false, "A cycle was been detected between two or more entities, caused by cyclic references through relationships. These " +
						"cycles aren't recommended and should be removed. Please see the following exception message for details about this cycle: {0}", ex.Message).
							AddCorrection("Examine the exception details to manually remove the foreign key field from the galberaj file or by removing the relationship from the model in the designer and" +
							" re-model the entities inside the designer.", 1, CorrectionActionType.None);

				MessageManagerSingleton.GetInstance().DispatchMessage(message);
			}

			// if project.properties.GroupUsage == GroupUsageType.AsVisualGroupingMechanism, check for duplicate use of names
			if(this._containingProject.Properties.GroupUsage == GroupUsageType.AsVisualGroupingMechanism)
			{
				var entityDuplicateCandidates = from v in vertices
								group v by v.Name into g
								where g.Count()>1
								select g;

				foreach(var entityCandidates in entityDuplicateCandidates)
				{
					toReturn = false;
					string theName = entityCandidates.Key;
					ErrorMessage message = new ErrorMessage("The name '{0}'".AsFormatted(theName), true, "The name '{0}' is used by multiple entities across different groups. This isn't allowed as the " +
									"project's GroupUsage setting is set to 'AsVisualGroupingMechanism'.", theName);
					int correctionIndex = 1;
					foreach(EntityDefinition violatedEntity in entityCandidates)
					{
						// The loop variable is copied so each correction lambda navigates to its
						// own entity.
						EntityDefinition involvedElementTmpVariable = violatedEntity;
						message.AddCorrection(string.Format("Open '{0}' in its editor and manually correct the name into a unique name.", involvedElementTmpVariable.FullName),
							correctionIndex,
							() =>
							{
								MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(involvedElementTmpVariable.CreateSourceLocationDataObject());
							},
							CorrectionActionType.None);
						correctionIndex++;
					}
					MessageManagerSingleton.GetInstance().DispatchMessage(message);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Sets the validator for this model
		/// </summary>
		internal void SetModelValidator()
		{
			this._modelValidator = CoreStateSingleton.GetInstance().GetModelValidator();
		}


		/// <summary>
		/// Auto-creates missing foreign key fields for all normal relationships in the model. Fields are only added to the entity actually
		/// representing the FK side of the relationship, not to its related entity. 
		/// </summary>
		internal void AutoCreateMissingForeignKeyFields()
		{
			// ToList() takes a snapshot of the edges, because adding foreign key fields can raise
			// change events that modify the edge set during enumeration.
			foreach(NormalRelationshipEdge normalRelation in this.Edges.Where(r => r.RelationshipType != EntityRelationshipType.ManyToMany).ToList())
			{
				if(normalRelation.FieldRelationships.Any(fr => fr.FkField == null)&& (null != normalRelation.EntityFkSide))
				{
					normalRelation.EntityFkSide.AddForeignKeyFieldsForRelationship(normalRelation);
				}
			}
		}


		/// <summary>
		/// Finds all relationships starting in entities which have a 1:1 relationship (pk:pk) with the given edge and have a singular fk  field contained in the field relationship for that edge.
		/// Any found fk field is replaced in the FieldRelationship found with the pk field of the link, and the fk field is removed. 
		/// This is required to sync several databases, as GalbeRa assumes that the hierarchy edge is the most 'permanent' one when removing the pkpk relationship.
		/// </summary>
		/// <param name="pkPkRelationship">The pk pk relationship.</param>
		internal void UpdateFkSideFieldsInFieldRelationships(NormalRelationshipEdge pkPkRelationship)
		{
			// Nothing to do for a null, non-1:1 or field-less relationship. A relationship with no
			// field relationships carries no FK to PK field mapping to transfer.
			if((pkPkRelationship == null) || (pkPkRelationship.RelationshipType != EntityRelationshipType.OneToOne) || (pkPkRelationship.FieldRelationships.Count <= 0))
			{
				return;
			}

			// Collects the relationships that point at the subtype as their PK side. Their field
			// relationships still reference the subtype's FK fields, which are about to be
			// replaced by the supertype's PK fields once the pk:pk relationship is removed.
			List<NormalRelationshipEdge> edges = this.GetEdgesToEndVertex(pkPkRelationship.EntityFkSide).
													Where(r => r.RelationshipType != EntityRelationshipType.ManyToMany).Cast<NormalRelationshipEdge>().
													Where(r => r.EntityPkSide == pkPkRelationship.EntityFkSide).ToList();												 

			// Maps each FK field of the pk:pk relationship to the PK field it references. Field
			// relationships with a null FK field are skipped, so the map can hold fewer entries
			// than FieldRelationships.
			Dictionary<IIdentifyingField, IIdentifyingField> oldPkFieldToNewPkField = new Dictionary<IIdentifyingField, IIdentifyingField>();
			foreach(FieldRelationship fieldRelationshipInKeyEdge in pkPkRelationship.FieldRelationships)
			{
				// if the fk field is null, skip it.
				if(fieldRelationshipInKeyEdge.FkField != null)
				{
					oldPkFieldToNewPkField.Add(fieldRelationshipInKeyEdge.FkField, fieldRelationshipInKeyEdge.PkField);
				}
			}

			foreach(NormalRelationshipEdge edge in edges)
			{
				// Indexes the field relationships of this edge whose PK field is not being
				// replaced. ToDictionary throws if two of them share a PK field.
				Dictionary<IIdentifyingField, FieldRelationship> pkFieldToFieldRelationship = edge.FieldRelationships.Where(fr => !oldPkFieldToNewPkField.ContainsKey(fr.PkField)).
																						ToDictionary(fr => fr.PkField);
				// ToList() fixes the set before FkField values are reassigned below, so the filter
				// isn't re-evaluated against changed state.
				foreach(FieldRelationship fieldRelationshipInEdge in edge.FieldRelationships.Where(fr => oldPkFieldToNewPkField.ContainsKey(fr.PkField)).ToList())
				{
					IIdentifyingField newPkField = oldPkFieldToNewPkField.GetValue(fieldRelationshipInEdge.PkField);
					if(newPkField != null)
					{
						// Only rewires when this edge also has a field relationship keyed on the
						// replacement PK field. Otherwise the FK field is left as is.
						FieldRelationship relationship = pkFieldToFieldRelationship.GetValue(newPkField);
						if(relationship != null)
						{
							relationship.FkField = fieldRelationshipInEdge.FkField;
						}
					}
				}
			}
		}
		#endregion
	}
}
