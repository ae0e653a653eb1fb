using System;
using System.Collections;
using System.Runtime.Serialization;
using BRINENOR.GalbeRa.DBDriverCore;
using System.ComponentModel;
using System.Globalization;

namespace BRINENOR.GalbeRa.ApplicationCore.Entities
{
	/// <summary>
	/// This class is used for maintaining a collection of EntityDefinition objects. This class is used internally
	/// in the code, and isn't supposed to be used by client code in a normal way.
	/// </summary>
	[Serializable()]
	public class EntityContainer: CollectionBase, ISerializable, IBindingList
	{
		// member variables
		// For easy location of Entities by name, we need a list of Entities sorted by name. Collectionbase's list
		// is keeping the unsorted order, so we need to keep another list with entities sorted on name.
		// we use a hashtable with the DB object definition object as the key and the entitydefinition as the object.
		// The DB objects aren't unique however, so we use an ArrayList as the value in the hashtable, to hold more
		// than 1 entity definitions based on a DB definition. E.g. In case of Table per hierarchy, or Subtype per
		// entity hierarchy.
		private SortedList _entityDefinitionsByName;
		private bool _deserializing;
		[NonSerialized]
		private Project _containingProject;
		[NonSerialized]
		private object _tag;
		[NonSerialized]
		private bool _surpressEntityChangeEvents;
		[NonSerialized]
		private Hashtable _targetElementToEntityDefinitions;
		[NonSerialized]
		private UserConfiguration _preferences;
		
		/// <summary>
		/// Event which is fired when the contents of this EntityContainer changes, e.g., an entity is renamed or deleted
		/// or added.
		/// </summary>
		public event EventHandler EntityContainerChanged;
		/// <summary>
		/// Event which will be fired when a new Entity definition has been added. Currently used for
		/// the automatic editing of a recently added entity definition.
		/// </summary>
		public event EventHandler NewEntityAdded;

		/// <summary>
		/// CTor
		/// </summary>
		public EntityContainer()
		{
			_tag = null;
			// Keys are target elements, and each value is an ArrayList "bucket" of every
			// definition mapped on that target. A target can carry several definitions, for
			// example in a hierarchy that shares one target.
			_targetElementToEntityDefinitions = new Hashtable( ApplicationConstants.HashTableInitialSize );
			// Names are compared case-insensitively with the invariant culture, so lookups,
			// ContainsEntityBasedOnName and the duplicate check in Add all treat names that differ
			// only in case as equal, whatever the current UI culture is.
			_entityDefinitionsByName = new SortedList( new CaseInsensitiveComparer( CultureInfo.InvariantCulture ), 
				ApplicationConstants.HashTableInitialSize );
			_deserializing = false;
			_containingProject = null;
			_surpressEntityChangeEvents = false;
			_preferences = null;
		}


		/// <summary>
		/// CTor used for serializing. Don't call this manually.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private EntityContainer(SerializationInfo info, StreamingContext context)
		{
			_tag = null;
			// These key names must stay identical to the ones written in GetObjectData. Items are
			// read back in index order 0..count-1, so the list order is restored exactly.
			int itemcount = info.GetInt32("AmountEntityDefinitionsInList");
			_targetElementToEntityDefinitions = new Hashtable( itemcount );
			_entityDefinitionsByName = new SortedList( new CaseInsensitiveComparer( CultureInfo.InvariantCulture ), itemcount );
			// While this flag is set, Add skips relation construction, type converter assignment,
			// ListChanged and EntityContainerChanged. The relations are restored from the stream,
			// and no project is attached yet.
			_deserializing = true;
			for(int i = 0; i < itemcount; i++)
			{
				EntityDefinition entity = (EntityDefinition)info.GetValue("EntityDefinition" + i, typeof(EntityDefinition));
				// Add is used rather than filling List directly, so the name index, the target
				// buckets, the Container back-reference and the change-event wiring are rebuilt
				// for each restored definition.
				Add(entity);
			}
			// This field is NonSerialized, so it has to be given a value here. Deserialization
			// resets it to not suppressing.
			_surpressEntityChangeEvents = false;
			// Reset only after all items are added. From here on, Add and the change handler
			// behave normally again.
			_deserializing = false;
		}


		/// <summary>
		/// Does postdeserialization logic.
		/// </summary>
		internal void PostDeserializationLogic()
		{
			// This runs per definition in list order after the whole graph is deserialized, so
			// every definition can resolve references to the others.
			for(int i = 0; i < this.List.Count; i++)
			{
				EntityDefinition entity = (EntityDefinition)this.List[i];
				entity.PostDeserializationLogic();
			}
		}

		
		#region ISerializable Members
		/// <summary>
		/// Gets the object data.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The count is written even when it is zero, because the deserialization constructor
			// always reads it.
			info.AddValue("AmountEntityDefinitionsInList", this.Count);
			if(this.Count > 0)
			{
				for(int i = 0; i < this.Count; i++)
				{
					info.AddValue("EntityDefinition" + i, this.List[i]);
				}
			}
		}
		#endregion


		/// <summary>
		/// Creates a new Subtype entity, which is to be used in a Target per Entity hierarchy.
		/// </summary>
		/// <param name="superType">The super type entity.</param>
		/// <param name="subTypeName">The name of the subtype entity</param>
		/// <param name="subTypeDiscriminatorValue">The subtype discriminator value.</param>
		/// <returns></returns>
		public EntityDefinition CreateNewSubTypeTargetPerEntityHierarchy(EntityDefinition superType, string subTypeName,
															object subTypeDiscriminatorValue)
		{
			// This needs ContainingProject to be set. The subtype shares the supertype's target,
			// so it lands in the same target bucket as the supertype.
			EntityDefinition newEntityDef = new EntityDefinition(subTypeName, superType.Target, _containingProject.Properties);
			newEntityDef.SetSuperTypeEntity(superType, subTypeDiscriminatorValue);
			
			// Add runs while the inherited fields are still mapped, so relation construction can
			// find fields by their mapped table fields. The inherited fields are unmapped only
			// afterwards.
			this.Add(newEntityDef);
			// unmap all inherited fields
			newEntityDef.UnmapFieldsInheritedFromSuperType();

			return newEntityDef;
		}
		
		
		/// <summary>
		/// Add a new Entity to the entity container and construct the relations for this entity, based
		/// on the DB Catalog relations present. The target object is a database instance, and can be
		/// found via the project catalog database catalog instance.
		/// </summary>
		/// <param name="name">Name of the entity definition to add</param>
		/// <param name="target">The target. This is the database instance to construct a new entity definition
		/// for. The DB instance must be present in the project catalog.</param>
		/// <param name="properties">The project's properties object.</param>
		/// <param name="superType">The super type. (null of none applicable)</param>
		/// <param name="subTypeDiscriminatorValue">The sub type discriminator value.</param>
		/// <exception cref="ArgumentNullException">when the name is an empty string</exception>
		/// <exception cref="ArgumentException">when the target is null, or the entity container already contains
		/// an entity definition which is based on the target</exception>
		/// <exception cref="ArgumentNullException">when name is null or empty string</exception>
		/// <exception cref="InternalArgumentErrorException">when superType isn't null and 
		/// subTypeDiscriminatorValue is null</exception>
		public void AddNew(string name, IEntityMapTargetElement target, ProjectProperties properties,
						   EntityDefinition superType, object subTypeDiscriminatorValue)
		{
			// A subtype without a discriminator value is rejected before any definition is
			// created, so the container stays unchanged.
			if(subTypeDiscriminatorValue == null && superType != null)
			{
				throw new InternalArgumentErrorException("AddNew", "EntityContainer", "superType is set but no discriminatorvalue!", "subTypeDiscriminatorValue");
			}
			EntityDefinition newEntityDef = new EntityDefinition(name, target, properties);
			
			bool isSuperTypeSet = (superType != null);
			
			if(isSuperTypeSet)
			{
				newEntityDef.SetSuperTypeEntity(superType, subTypeDiscriminatorValue);
			}
			
			// Add runs after SetSuperTypeEntity, so relation construction already sees the entity
			// as part of its hierarchy.
			this.Add(newEntityDef);

			// Inherited fields are unmapped only after Add, for the same reason as in
			// CreateNewSubTypeTargetPerEntityHierarchy.
			if(isSuperTypeSet && (subTypeDiscriminatorValue != null))
			{
				// unmap all inherited fields
				newEntityDef.UnmapFieldsInheritedFromSuperType();
			}
		}


		/// <summary>
		/// Get all relations a field definition participates in.
		/// </summary>
		/// <param name="field">The field definition to check.</param>
		/// <returns>EntityRelationCollection filled with all relations where the field participates in. The object
		/// pointers are read-only copies, NEVER use them to Set/write to an existing entity, which will fail.</returns>
		public EntityRelationCollection GetRelationsFieldParticipatesIn(EntityFieldDefinition field)
		{
			EntityRelationCollection toReturn = new EntityRelationCollection();
			EntityRelationCollection retrievedRelations;
			
			// get all relations in which the field participates from all entity definitions in this container
			foreach(EntityDefinition entity in this.List)
			{
				// The second argument is passed as true for every entity. Relations from all
				// entities are concatenated, so the same relation seen from both ends can appear
				// more than once.
				retrievedRelations = entity.Relations.GetRelationsWithField(field, true);
				if(retrievedRelations.Count > 0)
				{
					// field participates in one or more relations
					toReturn.AddRange(retrievedRelations);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Retrieves all Entities and the relations they're in with the passed in entityDefinition, from the whole
		/// container.
		/// </summary>
		/// <param name="entity">Entity to get the list of related entities For.</param>
		/// <param name="relatedEntitiesAndRelations">the collection of related entities with possibly multiple
		/// relations</param>
		public void GetRelatedEntities(EntityDefinition entity, out Hashtable relatedEntitiesAndRelations)
		{
			relatedEntitiesAndRelations = new Hashtable();

			EntityRelationCollection relatedRelations = null;
			Hashtable perEntityRelations;

			foreach(EntityDefinition entityDefinition in this.List)
			{
				// check if entityDefinition is not the entity to check
				if((object)entityDefinition != (object)entity)
				{
					// check the entitydefinition's related entities and their relations if it has one to the target.
					perEntityRelations = entityDefinition.RelatedEntitiesAndRelations;
					// This is the reverse direction: other entities that list 'entity' as related.
					// The result is keyed by that other entity.
					if(perEntityRelations.ContainsKey(entity))
					{
						relatedRelations = null;
						// found entity, check its relations. If a relation to 'entity' is already in relatedEntitiesAndRelations, 
						// add new relations to entity to the existing collection entry for 'entity'
						if(relatedEntitiesAndRelations.ContainsKey(entityDefinition))
						{
							// An entity can contribute several relations. They are merged into a
							// single collection per key rather than replacing one another.
							relatedRelations = (EntityRelationCollection)relatedEntitiesAndRelations[entityDefinition];
						}
						else
						{
							// add new one
							relatedRelations = new EntityRelationCollection();
							relatedEntitiesAndRelations.Add(entityDefinition, relatedRelations);
						}

						// add the relations
						relatedRelations.AddRange((EntityRelationCollection)perEntityRelations[entity]);
					}
				}
			}

			// get the relations defined for the passed in entity itself
			Hashtable ownRelations = entity.RelatedEntitiesAndRelations;

			// The entity's own outgoing relations are merged into the same table. A related entity
			// found in both directions gets one entry holding both sets.
			foreach(DictionaryEntry relationEntry in ownRelations)
			{
				if(relatedEntitiesAndRelations.ContainsKey((EntityDefinition)relationEntry.Key))
				{
					relatedRelations = (EntityRelationCollection)relatedEntitiesAndRelations[(EntityDefinition)relationEntry.Key];
				}
				else
				{
					// add new one
					relatedRelations = new EntityRelationCollection();
					relatedEntitiesAndRelations.Add((EntityDefinition)relationEntry.Key, relatedRelations);
				}

				// add the relations
				relatedRelations.AddRange((EntityRelationCollection)relationEntry.Value);
			}
		}


		/// <summary>
		/// Prepares the entity container for a new catalog. This means that internal structures using database objects, are cleaned up.
		/// </summary>
		/// <param name="refreshedCatalog">The refreshed catalog. Only the entity targets which are parented to this catalog are cleaned up.</param>
		internal void ResetInternalStructures(IDBCatalog refreshedCatalog)
		{
			// Keys are collected first and removed afterwards, because removing from a Hashtable
			// while enumerating its Keys throws InvalidOperationException.
			ArrayList targetsForRemoval = new ArrayList();
			// remove all map bucket entries from _targetElementToEntityDefinitions which point to a table element which has been refreshed, e.g. 
			// which is member of refreshedCatalog.
			if(_containingProject.Catalogs.Count >= 1)
			{
				// compare catalogs of targets with the refreshed catalog.
				foreach(IEntityMapTargetElement target in _targetElementToEntityDefinitions.Keys)
				{
					// Catalogs are matched by reference, so the exact catalog instance passed in
					// must be the one the targets are parented to.
					if(target.ContainingSchema.ParentCatalog == refreshedCatalog)
					{
						// kill this one.
						targetsForRemoval.Add(target);
					}
				}
			}
			else
			{
				// no catalogs, so no checks needed, just remove all targets from all buckets
				targetsForRemoval.AddRange(_targetElementToEntityDefinitions.Keys);
			}
			
			// remove the targets
			foreach(object targetToRemove in targetsForRemoval)
			{
				// Only the index is cleared. The definitions stay in the list and in the name
				// index until their buckets are refilled, for example through
				// ReaddTargetEntityRelation.
				_targetElementToEntityDefinitions.Remove(targetToRemove);
			}
		}


		/// <summary>
		/// Gets the map bucket defined for a given target. A bucket is a collection of entities based on a target.
		/// </summary>
		/// <param name="target">The target to get the discriminatorvalues for.</param>
		/// <returns>A hashtable with the discriminator value as the key and the related entity definition as the value</returns>
		/// <exception cref="ArgumentException">When target is null.</exception>
		internal Hashtable GetDiscriminatorValuesForTarget(IEntityMapTargetElement target)
		{
			if(target == null)
			{
				throw new ArgumentException("target can't be null", "target");
			}

			// An unknown target yields an empty table, never null.
			if(!_targetElementToEntityDefinitions.ContainsKey(target))
			{
				return new Hashtable();
			}
			
			Hashtable foundEntities = new Hashtable();
			ArrayList bucket = (ArrayList)_targetElementToEntityDefinitions[target];
			foreach(EntityDefinition entityDef in bucket)
			{
				// Definitions outside a hierarchy carry no discriminator, so they are left out of
				// the result.
				if(entityDef.IsInHierarchy)
				{
					// Hashtable.Add throws when two definitions in the bucket share a
					// discriminator value, and also when the value is null. The values must
					// therefore be unique and non-null per target.
					foundEntities.Add(entityDef.DiscriminatorValue, entityDef);
				}
			}
			return foundEntities;
		}


		/// <summary>
		/// Readds the target entityrelation for the entitydefinition entity. This is needed when converting
		/// the project to a newer format. The project conversion will destroy the project structures but not
		/// the entity containers meta data, so the entities have valid map bucket numbers. The conversion calls
		/// this method to repopulate the map buckets.
		/// </summary>
		/// <param name="newTarget">The new target.</param>
		/// <param name="entity">The entity.</param>
		internal void ReaddTargetEntityRelation(IEntityMapTargetElement newTarget, EntityDefinition entity)
		{
			ArrayList entitiesInBucket = null;
			// A missing bucket is created on demand. This lets the buckets be rebuilt from scratch
			// after ResetInternalStructures.
			if(_targetElementToEntityDefinitions.ContainsKey(newTarget))
			{
				entitiesInBucket = (ArrayList)_targetElementToEntityDefinitions[newTarget];
			}
			else
			{
				entitiesInBucket = new ArrayList();
				_targetElementToEntityDefinitions.Add(newTarget, entitiesInBucket);
			}
			
			// check if the entity isn't present in the bucket already, if so, throw argument exepction
			if(entitiesInBucket.Contains(entity))
			{
				throw new ArgumentException("Entity '" + entity.Name + "' is already added to this entity collection.", "entity");
			}

			// entity not present in bucket: add it
			entitiesInBucket.Add(entity);
		}


		/// <summary>
		/// Validate if the entity name given could be used as a valid entity name. 
		/// </summary>
		/// <param name="nameToValidate">The name to validate.</param>
		/// <param name="entityToValidate">The entity to validate</param>
		/// <param name="errorMessage">The error message that be used to show the user what the error is</param>
		/// <param name="clsCompliantVersion">The cls compliant version of the name to validate </param>
		/// <returns>
		/// True if the name could be used for an entity with the given name
		/// </returns>
		public bool ValidateEntityName(string nameToValidate, EntityDefinition entityToValidate, ref string errorMessage, ref string clsCompliantVersion)
		{
			try
			{
				bool toReturn = true;

				// first convert the new name to a CLS Compliant version of it. Check if the converted name is the same as the
				// name to validate afterwards. If not, the name is illegal.
				clsCompliantVersion = GeneralUtils.MakeCLSCompliantName(nameToValidate, true, (_containingProject.MakeElementNamePascalCasing & _containingProject.Properties.EnforcePascalCasingAlways), _containingProject.RemoveUnderscoresFromElementName);
				// The comparison ignores case, so a name counts as valid when the converter
				// changes only its casing. clsCompliantVersion then holds the cased form the
				// caller can use.
				if(clsCompliantVersion.ToLower(CultureInfo.InvariantCulture) != nameToValidate.ToLower(CultureInfo.InvariantCulture))
				{
					// not valid
					toReturn = false;
					errorMessage = "The name is not CLS compliant and/or is not usable as an identifier.";
				}
				else
				{
					// also check if another entity already has the name to validate
					int indexOfName = _entityDefinitionsByName.IndexOfKey(clsCompliantVersion);
					if(indexOfName >= 0)
					{
						// This name is in use
						if((EntityDefinition)_entityDefinitionsByName.GetByIndex(indexOfName) != entityToValidate)
						{
							// this is another entity definition than the one we're renaming, so name not valid
							toReturn = false;
							errorMessage = "There is already an Entity definition with this name present in the project.";
						}
						else
						{
							// it's the same entity, name doesn't matter for valid or not
							toReturn = true;	
						}
					}
					
					// also check if the name is not already in use with a typedview
					if(toReturn && _containingProject.TypedViews.ContainsTypedViewBasedOnName(clsCompliantVersion))
					{
						toReturn = false;
						errorMessage = "There is already a Typed View definition with this name present in the project. Typed Views and Entities can't have the same name.";
					}

				}
				return toReturn;
			}
			catch
			{
				errorMessage = "The name is not a valid name for an Entity definition.";
				return false;
			}
		}


		/// <summary>
		/// Constructs all target per entity hierarchies for all entities in this entity container. This means that
		/// the relations over a key field pointing to the PK of a table are converted to super type/ sub type
		/// relations.
		/// </summary>
		public void ConstructTargetPerEntityHierarchies()
		{
			// A for loop over the live list is used. SetSuperTypeEntity changes hierarchy state
			// but does not add to or remove from the container.
			for(int i = 0; i < this.List.Count; i++)
			{
				EntityDefinition entity = this[i];
				// only check if the entity isn't in a hierarchy or is the root of a hierarchy
				if(!entity.IsInHierarchy || (entity.IsHierarchyRoot))
				{
					// if the relation at the PK is a 1:1 one, it's supertype/subtype, otherwise it isn't.
					// we look at the source side of the 1:1 as it's the PK side
					for(int j = 0; j < entity.Relations.Count; j++)
					{
						EntityRelation relation = entity.Relations[j];
						// Both fields of the first field relation must be primary key fields, and
						// the two ends must be different entities. A 1:1 from PK to PK is read as
						// a subtype pointing at its supertype.
						if(relation.RelationType == EntityRelationType.OneToOne && !relation.RelationIsHidden && !relation.UtilizingPropertyIsHidden &&
							relation.FieldRelations[0].RelationStartField.IsPrimaryKeyField && relation.FieldRelations[0].RelationEndField.IsPrimaryKeyField &&
							(object)relation.RelationStartPoint != (object)relation.RelationEndPoint)
						{
							// To be sure, test the underlying fks, which have to be equal. If not, it could be we're dealing with a 
							// database where the FK is 'FK_Customer_Customer'. However, in case of a normal FK_Employee_Person, the
							// Employee side has to be 'n' (manytoone)
							if(!relation.IsCustomRelation && 
								(object)relation.BasedOnDBRelation.Table1Table2FK.AppliesToTable != (object)entity.Target)
							{
								// This also filters out FKs that join a table to itself, where
								// both ends map on the same target.
								continue;
							}

							// construct a mirrored relation to test the situation to look at endpoints as startpoints and
							// vice versa. If the mirrored copy can't be found and it's hidden, it's ok, otherwise we're
							// dealing with a 1:1. In case of a custom relation, the relation to test has to have its
							// start field on the fk side.
							if(relation.IsCustomRelation && !relation.FieldRelations[0].RelationStartFieldIsFkSide)
							{
								continue;
							}
							
							EntityRelation mirroredRelation = relation.CreateMirroredCopy();
							int indexOfMirroredRelation = relation.RelationEndPoint.Relations.IndexOf(mirroredRelation);
							// The relation counts as supertype/subtype when the mirrored relation
							// is absent at the end point, or present and visible with a visible
							// navigator. A hidden mirror disqualifies it.
							if( indexOfMirroredRelation < 0 || (!relation.RelationEndPoint.Relations[indexOfMirroredRelation].RelationIsHidden && 
								!relation.RelationEndPoint.Relations[indexOfMirroredRelation].UtilizingPropertyIsHidden))
							{
								// found supertype sub type relation. Set supertype. Call makeRootOfHierarchy to the 
								// supertype-to-be if it isn't in a hierarchy
								EntityDefinition superTypeEntity = relation.RelationEndPoint;
								if(superTypeEntity.IsInHierarchy)
								{
									// A supertype that already belongs to a hierarchy of another
									// type is skipped for this relation. The loop then tries
									// the entity's next relation.
									if(superTypeEntity.GetRootOfHierarchy().HierarchyType != InheritanceHierarchyType.TargetPerEntityHierarchy)
									{
										// supertype already in a hierarchy of another type, skip
										continue;
									}
								}
								else
								{
									// A supertype outside any hierarchy first becomes a root, so
									// that SetSuperTypeEntity has a hierarchy to attach to.
									superTypeEntity.MakeRootOfHierarchy();
								}
								entity.SetSuperTypeEntity(superTypeEntity, relation);
								// An entity gets at most one supertype, so the search stops at the
								// first match.
								break;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Determines whether the entity container contains an entity based on the specified name.
		/// </summary>
		/// <param name="entityNameToCheck">The entity name to check.</param>
		/// <returns>
		/// 	<c>true</c> if the entity container contains an entity based on the specified name; otherwise, <c>false</c>.
		/// </returns>
		internal bool ContainsEntityBasedOnName(string entityNameToCheck)
		{
			// The lookup ignores case, following the comparer of the name index.
			return _entityDefinitionsByName.ContainsKey(entityNameToCheck);
		}


		/// <summary>
		/// Adds an existing entity definition to the end of the EntityContainer. Doesn't do any integrity checks.
		/// </summary>
		/// <param name="definitionToAdd">EntityDefinition to add to the list</param>
		/// <returns>index of the new element</returns>
		public int Add(EntityDefinition definitionToAdd)
		{
			// This is overwritten on every path: with the new list index, or with the existing
			// index when the definition is already in its bucket.
			int toReturn = -1;
			// add the new entity
			bool addToList = true;
			ArrayList entitiesForTarget = null;
			// All new additions should be sorted on name. To do that we use a form of index
			// to the existing collection of entities, named entityDefinitionsByName.
			// The new entity is added, also we add it to the hashtable which holds
			// the definition pointer, keyed by the target definition object pointer.
			// The entity is added into this list of entities as an index to it, and the list
			// is placed in the hashtable.

			// check if the mapping to the target already exists, if it does, check if this added entity is
			// already in the list. If not present, add it. If present, don't add it
			if(_targetElementToEntityDefinitions.Contains(definitionToAdd.Target))
			{
				entitiesForTarget = (ArrayList)_targetElementToEntityDefinitions[definitionToAdd.Target];
				// During deserialization the duplicate check is skipped, so every stored
				// definition reaches the list even when its bucket already holds it. Outside
				// deserialization a definition already in its target's bucket is not added again,
				// and its current list index is returned.
				if(!_deserializing && entitiesForTarget.Contains(definitionToAdd))
				{
					// element already present in the bucket, no add needed.
					toReturn = this.List.IndexOf(definitionToAdd);
					addToList = false;
				}
			}
			else
			{
				// create new arraylist to hold the entities
				entitiesForTarget = new ArrayList();
				// The bucket is registered before the definition goes into it. Later lookups
				// through this target, including those in ConstructRelations, then find the
				// definition.
				_targetElementToEntityDefinitions.Add(definitionToAdd.Target, entitiesForTarget);
			}

			if(addToList)
			{
				// The order of updates is bucket, list, name index, then back-reference. If the
				// name index Add throws on a duplicate name, the bucket and the list already
				// contain the definition.
				entitiesForTarget.Add(definitionToAdd);
				toReturn = this.List.Add(definitionToAdd);
				// The name index is a SortedList, so Add throws ArgumentException when a
				// definition with the same name is already present. The comparer ignores case, so
				// "Customer" and "customer" count as the same name. Callers should run
				// ValidateEntityName first.
				_entityDefinitionsByName.Add(definitionToAdd.Name, definitionToAdd);
				// The back-reference is set before relation construction and event wiring, which
				// can reach the container through the definition.
				definitionToAdd.Container = this;

				// also add all fields in the given entity TC.
				if(!_deserializing && _containingProject.Properties.AutoAssignTypeConverterToNewField)
				{
					foreach(EntityFieldDefinition fieldDef in definitionToAdd.Fields)
					{
						fieldDef.SetTypeConverter(_containingProject.FindMatchingTypeConverter(fieldDef.MappedField.TypeDefinition));
					}
				}
				
				// wire up this EntityDefinition's events
				definitionToAdd.EntityDefinitionChanged += new ChangeSignalEventHandler(OnEntityDefinitionChanged);
				// if we're deserializing the entity container, the relations have been restored, so there are no
				// construct relations to do.
				if(!_deserializing)
				{
					// and construct the relations for this definition
					this.ConstructRelations(definitionToAdd, 0);
					//wire up the related entities which hold a relation to the added definition
					definitionToAdd.WireRelatedEntityEvents(_deserializing, false);
				}
				// update related entities and relations hashtable
				definitionToAdd.RecalculateRelatedEntitiesAndRelations();

				// after construction, update the related entities and relations of all related entities	
				Hashtable relatedEntities = definitionToAdd.RelatedEntitiesAndRelations;
				foreach(EntityDefinition entityDef in relatedEntities.Keys)
				{
					// A self-reference lists the entity as its own neighbour. It is skipped
					// because it was recalculated just above.
					if((object)entityDef != (object)definitionToAdd)
					{
						entityDef.RecalculateRelatedEntitiesAndRelations();
					}
				}

				// signal new entity addition if present. NOTE: this is done before the EntityContainerChanged event
				// is fired on purpose. This way, the attached events of NewEntityAdded are executed before the project's
				// change event is executed. This is critical for, in this case the mainform's reacting on the event.
				if(NewEntityAdded != null)
				{
					NewEntityAdded(definitionToAdd, new EventArgs());
				}

				// notify new entity add to listeners
				if((!_deserializing) && (ListChanged != null))
				{
					ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, toReturn, toReturn));
				}

				// project changed, notify.
				MarkContainerAsChanged();
			}

			return toReturn;
		}


		/// <summary>
		/// Determines whether the entity container contains a given entity. 
		/// </summary>
		/// <param name="target">The database catalog descendent instance to test.</param>
		/// <returns><c>true</c> if the entity container contains an entity based on the specified target object; 
		/// otherwise, <c>false</c>.</returns>
		internal bool ContainsEntityBasedOnTargetElement(IEntityMapTargetElement target)
		{
			return _targetElementToEntityDefinitions.ContainsKey(target);
		}


		/// <summary>
		/// Determines whether the entity container contains a given entity. 
		/// </summary>
		/// <param name="entity">The entity to check.</param>
		/// <returns>
		/// 	<c>true</c> if the entity is present in the entity container; otherwise, <c>false</c>.
		/// </returns>
		internal bool Contains(EntityDefinition entity)
		{
			return this.List.Contains(entity);
		}


		/// <summary>
		/// Removes an EntityDefinition item from the collection.
		/// </summary>
		/// <param name="definitionToRemove">EntityDefinition object to remove</param>
		/// <exception cref="InternalArgumentErrorException">when definitionToRemove isn't present in the entity container</exception>
		public void Remove(EntityDefinition definitionToRemove)
		{
			// check if definition is present
			if(!this.Contains(definitionToRemove))
			{
				// Concatenating definitionToRemove into the message calls its ToString. A null
				// argument would already have failed in the Contains check above.
				throw new InternalArgumentErrorException("Remove", "EntityContainer", "Entity '" + definitionToRemove + "' isn't part of this project.", "definitionToRemove");
			}
			
			// retrieve bucket and check if the entity is present in the bucket as well
			ArrayList entities = null;
			// An empty target index, for example right after ResetInternalStructures, skips the
			// bucket consistency check. The entity is then removed from the list only.
			if(_targetElementToEntityDefinitions.Count > 0)
			{
				entities = (ArrayList)_targetElementToEntityDefinitions[definitionToRemove.Target];
				// A missing bucket (null) is tolerated. A bucket that exists without this entity
				// means the indexes disagree, so nothing is changed and an exception is thrown.
				if((entities != null) && (!entities.Contains(definitionToRemove)))
				{
					// the entity isn't part of the bucket, so it shouldn't be part of the entity container, an
					// error has occured.
					throw new InternalArgumentErrorException("Remove", "EntityContainer", "Entity '" + definitionToRemove + "' isn't part of its target's map bucket!", "definitionToRemove");
				}
			}
			
			// The index is captured before removal, because ListChanged has to report the position
			// the item had.
			int indexOfEntity = this.List.IndexOf(definitionToRemove);
			
			// kill the relations this definitionToRemove has with the rest of the entity definitions
			// ------------------ let definition mark itself as deleted, then its entityname stays intact
			definitionToRemove.MarkEntityDefinitionAsDeleted();

			// If entity is in a hierarchy, do things a bit differently
			if(definitionToRemove.IsInHierarchy)
			{
				EntityDefinition rootOfRemovableEntity = definitionToRemove.GetRootOfHierarchy();
				ArrayList subTypes = rootOfRemovableEntity.GetSubTypes();
				// Depending on the subtypes GetSubTypes returns, the entity being removed may not
				// be among them. It is added, so that a count of 1 means it is the only subtype.
				if(!subTypes.Contains(definitionToRemove))
				{
					subTypes.Add(definitionToRemove);
				}
				
				// if the root of the hierarchy is the supertype of the entity to remove, and it has 1 subtype, the supertype
				// and this entity aren't used anywhere else anymore, so destruct the hierarchy for the supertype, otherwise
				// just this entity.
				if((object)rootOfRemovableEntity == (object)definitionToRemove.SuperType && subTypes.Count == 1)
				{
					definitionToRemove.SuperType.DestructHierarchy();
				}
				else
				{
					definitionToRemove.DestructHierarchy();
				}
			}

			// remove it from the list
			this.List.Remove(definitionToRemove);

			// now we update the hashtable which holds the mapping of database to entitymapper entities
			if(entities != null)
			{
				// An emptied bucket is dropped, so ContainsEntityBasedOnTargetElement returns
				// false for a target with no entities left.
				entities.Remove(definitionToRemove);
				if(entities.Count == 0)
				{
					// last entity for this target, remove the key from the hashtable
					_targetElementToEntityDefinitions.Remove(definitionToRemove.Target);
				}
			}

			// remove the item from the sorted index
			_entityDefinitionsByName.RemoveAt(_entityDefinitionsByName.IndexOfValue(definitionToRemove));

			// Unwire events
			definitionToRemove.Container = null;

			// Cleanup the underlying objects, to make sure that no circular references remain.
			definitionToRemove.CleanUp();
			// The handler is detached with a new delegate instance. That works because delegate
			// removal compares target and method, not the delegate instance.
			definitionToRemove.EntityDefinitionChanged -= new ChangeSignalEventHandler(OnEntityDefinitionChanged);

			// if the indexOfEntity is valid, notify listeners
			if((indexOfEntity >= 0) && (ListChanged != null))
			{
				ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, indexOfEntity, indexOfEntity));
			}

			// project changed, notify.
			MarkContainerAsChanged();
		}


		/// <summary>
		/// Create 1 or 2 MN relations as defined for the newCustomRelation, if possible. If no MN relation
		/// is possible, false is returned and the method should return empty lists. If at least 1 MN relation could be
		/// created, true is returned.
		/// </summary>
		/// <param name="newCustomRelation">relation which will be used as the basis for the new relations</param>
		/// <param name="newCustomMNRelations">the new custom mn relations.</param>
		/// <param name="newOppositeCustomMNRelations">the new opposite custom mn relations.</param>
		/// <param name="createOppositeRelationAlso">if true, also the opposite mn's are created</param>
		/// <returns>
		/// False if not even 1 mn could be created, true if at least one MN could be created.
		/// </returns>
		public bool CreateCustomMNRelations(EntityRelation newCustomRelation, ref ArrayList newCustomMNRelations, 
									ref ArrayList newOppositeCustomMNRelations, bool createOppositeRelationAlso)
		{
			EntityRelationType typeToSearchForInReverse = EntityRelationType.ManyToOne;
			EntityRelation customRelationToUse = newCustomRelation;

			// Only 1:n and m:1 inputs can form an m:n. An m:1 is swapped for its stored 1:n
			// mirror, and the method returns false when that mirror is not present.
			switch(newCustomRelation.RelationType)
			{
				case EntityRelationType.ManyToOne:
					// create mirrored copy of the relation so the 1:n part is in the correct spot, if this copy 
					// doesn't exist in the startpoint - endpoint, abort.
					typeToSearchForInReverse = EntityRelationType.ManyToOne;
					EntityRelation mirroredCopy = newCustomRelation.CreateMirroredCopy();
					if(!mirroredCopy.RelationStartPoint.Relations.Contains(mirroredCopy))
					{
						return false;
					}
					// The instance stored in the start point's relation list is used rather than
					// the fresh mirror, so the copies made below carry that instance's state.
					customRelationToUse = mirroredCopy.RelationStartPoint.Relations[mirroredCopy.RelationStartPoint.Relations.IndexOf(mirroredCopy)];
					break;
				case EntityRelationType.OneToMany:			// only need to take the 1:n relation and use it
					typeToSearchForInReverse = EntityRelationType.ManyToOne;
					break;
				default:
					return false;
			}
			
			// If the relation type is other than matched above or the new custom relation is a relation from an entity towards itself,
			// abort.
			if((object)newCustomRelation.RelationStartPoint == (object)newCustomRelation.RelationEndPoint)
			{
				return false;
			}
			
			// One table is shared by every call below, so property names stay unique across all
			// m:n relations and their opposites created in this run.
			Hashtable alreadyCreatedPropertyNames = new Hashtable();
			for(int i = 0; i < customRelationToUse.RelationEndPoint.Relations.Count; i++)
			{
				EntityRelation crtRelation = customRelationToUse.RelationEndPoint.Relations[i];
				// find a m:1 first.
				if(crtRelation.RelationType == typeToSearchForInReverse)
				{
					// see if the relationend -> relationstart doesn't have a reflexive relation. If so, skip it, we don't
					// create reflexive MN relations.
					if((object)crtRelation.RelationEndPoint == (object)customRelationToUse.RelationStartPoint)
					{
						continue;
					}

					// create a new n:m relation using both relations
					EntityRelationCollection newFieldRelations = new EntityRelationCollection();
					// Copies are stored, so the new m:n does not share relation instances with the
					// entities' relation lists.
					newFieldRelations.Add(customRelationToUse.CreateCopy());
					newFieldRelations.Add(crtRelation.CreateCopy());

					// create relation with no backing target. This means that the relation has to be custom created, but
					// it's know what colums are involved
					EntityRelation newCustomMNRelation = new EntityRelation(EntityRelationType.ManyToMany, 
										customRelationToUse.RelationStartPoint,
										crtRelation.RelationEndPoint,
										null,
										newFieldRelations,
										true);

					// mark the relation as hidden if crtRelation is hidden.
					if(crtRelation.RelationIsHidden)
					{
						newCustomMNRelation.RelationIsHidden = true;
					}

					// set a unique utilizingPropertyName
					newCustomMNRelation.UtilizingPropertyName = customRelationToUse.RelationStartPoint.CreateUniqueUtilizingPropertyName(newCustomMNRelation, _containingProject.Properties, ref alreadyCreatedPropertyNames);
					
					newCustomMNRelations.Add(newCustomMNRelation);
					
					if(createOppositeRelationAlso)
					{
						// add the opposite relation as well, e.g. a relation from crtRelation.RelationEndPoint towards customRelationToUse.RelationStartPoint
						// this is to allow navigation from either end to the other.
						EntityRelation oppositeRelationToAdd = newCustomMNRelation.CreateMirroredCopy();
						oppositeRelationToAdd.UtilizingPropertyName = oppositeRelationToAdd.RelationEndPoint.CreateUniqueUtilizingPropertyName(oppositeRelationToAdd, _containingProject.Properties, ref alreadyCreatedPropertyNames);

						newOppositeCustomMNRelations.Add(oppositeRelationToAdd);
					}
				}
			}
			// check if the arraylist is filled with something.
			return (newCustomMNRelations.Count > 0);
		}


		/// <summary>
		/// Removes the relation which matches the relationToRemove definition and also the mirrored relation of it and adds all
		/// entity definitions involved to the changedEntities arraylist.
		/// </summary>
		/// <param name="relationToRemove">The relation to remove.</param>
		/// <param name="changedEntities">The changed entities.</param>
		public void RemoveEntityRelation(EntityRelation relationToRemove, ref ArrayList changedEntities)
		{
			// get the start point entitydef. If it doesn't have the relation, return right away.
			EntityDefinition startPointEntityDef = relationToRemove.RelationStartPoint;
			
			// A relation that is not present is ignored silently, and changedEntities is left
			// untouched.
			if(!startPointEntityDef.Relations.Contains(relationToRemove))
			{
				return;
			}

			startPointEntityDef.Relations.Remove(relationToRemove);
			// remove the relations from the list of the related entities of the start point
			startPointEntityDef.DewireRelatedEntity(relationToRemove.RelationEndPoint);

			// check before adding, to prevent adding duplicate entries as MN relations are added double.
			// the entities are also for other relations, so we have to do the check here.
			if(!changedEntities.Contains(startPointEntityDef))
			{
				changedEntities.Add(startPointEntityDef);
			}
			
			// now for both provided entities, find all entity relations which could include the relation we have to remove and remove
			// them as well. If we're removing a 1:1 or an n:1, we don't have to search for other relations which should be removed as
			// those have to be removed/selected explicitly.
			EntityDefinition endPointEntityDef = relationToRemove.RelationEndPoint;

			ArrayList relationsInEntityDefinition = null;
			int i;
			EntityRelation crtRelationInTable, crtRelation, mirroredRelation;
			// if the relation is n:m, also look for the 1:n relation and remove it, and remove the 1:n mirror in the end table
			switch(relationToRemove.RelationType)
			{
				case EntityRelationType.OneToMany:
					// this is 1:n: See if there are any n:m relations which use this relation. If there are any,
					// remove both relations (from the other tables) and clean up the 1:n relation.
					relationsInEntityDefinition = new ArrayList(startPointEntityDef.Relations);
					for(i = 0; i < relationsInEntityDefinition.Count; i++)
					{
						if(((EntityRelation)relationsInEntityDefinition[i]).RelationType == EntityRelationType.ManyToMany)
						{
							crtRelationInTable = (EntityRelation)relationsInEntityDefinition[i];
							// check it's m:n part. we have to remove that part too.
							if(crtRelationInTable.RelationsToWalk[0].Equals(relationToRemove))
							{
								startPointEntityDef.Relations.Remove(crtRelationInTable);
								startPointEntityDef.DewireRelatedEntity(crtRelationInTable.RelationEndPoint);
								
								// remove the reverse relation from the end point
								crtRelation = crtRelationInTable.CreateMirroredCopy();
								// The opposite m:n at the far end is removed only when it exists.
								// When it is missing, that entity is not recorded as changed.
								if(crtRelationInTable.RelationEndPoint.Relations.Contains(crtRelation))
								{
									crtRelationInTable.RelationEndPoint.Relations.Remove(crtRelation);
									crtRelationInTable.RelationEndPoint.DewireRelatedEntity(startPointEntityDef);
									// check before adding entities to avoid double entries.
									if(!changedEntities.Contains(crtRelationInTable.RelationEndPoint))
									{
										changedEntities.Add(crtRelationInTable.RelationEndPoint);
									}
								}
							}						
						}

					}
					break;
				case EntityRelationType.ManyToOne:		// same as 1:n reverted
					// For an m:1 the m:n relations live on the end point and start with the
					// mirrored 1:n, so that mirror is what is compared.
					relationsInEntityDefinition = new ArrayList(endPointEntityDef.Relations);
					mirroredRelation = relationToRemove.CreateMirroredCopy();
					for(i = 0; i < relationsInEntityDefinition.Count; i++)
					{
						if(((EntityRelation)relationsInEntityDefinition[i]).RelationType == EntityRelationType.ManyToMany)
						{
							crtRelationInTable = (EntityRelation)relationsInEntityDefinition[i];
							// check it's m:n part. we have to remove that part too.
							if(crtRelationInTable.RelationsToWalk[0].Equals(mirroredRelation))
							{
								endPointEntityDef.Relations.Remove(crtRelationInTable);
								endPointEntityDef.DewireRelatedEntity(crtRelationInTable.RelationEndPoint);
								if(!changedEntities.Contains(endPointEntityDef))
								{
									changedEntities.Add(endPointEntityDef);
								}

								// remove the reverse relation from the other end point
								crtRelation = crtRelationInTable.CreateMirroredCopy();
								if(crtRelationInTable.RelationEndPoint.Relations.Contains(crtRelation))
								{
									crtRelationInTable.RelationEndPoint.Relations.Remove(crtRelation);
									crtRelationInTable.RelationEndPoint.DewireRelatedEntity(endPointEntityDef);
									if(!changedEntities.Contains(crtRelationInTable.RelationEndPoint))
									{
										changedEntities.Add(crtRelationInTable.RelationEndPoint);
									}
								}
							}						
						}
					}
					break;
				case EntityRelationType.ManyToMany:
					// Removing an m:n also removes its mirror at the end point. The 1:n relations
					// it walks are left in place.
					mirroredRelation = relationToRemove.CreateMirroredCopy();
					relationsInEntityDefinition = new ArrayList(endPointEntityDef.Relations);
					foreach(EntityRelation crtRelationEndEntity in relationsInEntityDefinition)
					{
						if(crtRelationEndEntity.Equals(mirroredRelation))
						{
							endPointEntityDef.Relations.Remove(crtRelationEndEntity);
							endPointEntityDef.DewireRelatedEntity(crtRelationEndEntity.RelationEndPoint);
							if(!changedEntities.Contains(endPointEntityDef))
							{
								changedEntities.Add(endPointEntityDef);
							}
						}						
					}
					break;
			}
			
			// now recalculate relations for all changed entities
			foreach(EntityDefinition entity in changedEntities)
			{
				// first the container as a whole:
				entity.RecalculateRelatedEntitiesAndRelations();
				
				// mark entity changed, except that the startpoint has already been changed by MarkRelationsAsRemoved
				if((object)entity != (object)startPointEntityDef)
				{
					entity.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityRelations);
					entity.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
				}
			}
		}
		
		
		/// <summary>
		/// Removes the entity relations, passed in as a set of available relations.
		/// </summary>
		/// <param name="removableRelations">The relations to remove.</param>
		public void RemoveEntityRelations(EntityRelationCollection removableRelations)
		{
			ArrayList changedEntities = new ArrayList();
			for(int i = 0; i < removableRelations.Count; i++)
			{
				// One changedEntities list collects entities across all removals. Each entity is
				// then recalculated inside every call, and marked once per call.
				this.RemoveEntityRelation(removableRelations[i], ref changedEntities);
				// remove all predicated relations on fields
				removableRelations[i].RelationStartPoint.FieldsMappedOnRelatedFields.RemoveFieldsUsingRelation(removableRelations[i]);
			}
			
			// set entities to changed.
			for(int i = 0; i < changedEntities.Count; i++)
			{
				((EntityDefinition)changedEntities[i]).MarkEntityDefinitionAsChanged(ObjectChangeType.EntityRelations);
				((EntityDefinition)changedEntities[i]).MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
			}
		}


		/// <summary>
		/// Constructs the relations the newly added EntityDefinition has with the entities already present in the
		/// EntityContainer.
		/// </summary>
		/// <param name="entityToUpdate">EntityDefinition to update with relation information from the dbTable and its field information</param>
		/// <param name="recursionDepth">The recursion depth. If the recursiondepth is other than 0 or 1, declare it complete.</param>
		internal void ConstructRelations(EntityDefinition entityToUpdate, int recursionDepth)
		{
			// Depth 0 is the added entity and depth 1 its direct neighbours. Deeper calls return
			// at once, which also ends cycles between related entities.
			if(recursionDepth > 1)
			{
				// we stop the construction after 1 level
				return;
			}

			EntityRelationCollection relations = entityToUpdate.Relations;

			// Iterate over the relations defined for this target definition.
			for(int i = 0; i < entityToUpdate.Target.Relations.Count; i++)
			{
				IDBRelation crtRel = (IDBRelation)entityToUpdate.Target.Relations[i];

				// Construct the relations of the DB table to construct instance, based on the dependent and principal relations
				ArrayList newRelations = new ArrayList();
				switch(crtRel.Type)
				{
					case RelationType.OneToOne:
						this.CreateOneToOneRelations(entityToUpdate, crtRel, ref newRelations);
						break;

					case RelationType.OneToMany:
						this.CreateOneToManyRelations(entityToUpdate, crtRel, ref newRelations);
						break;
					
					case RelationType.ManyToMany:
						this.CreateManyToManyRelations(entityToUpdate, crtRel, ref newRelations);
						break;
				}

				// When 1 or more relations are created, do some processing on it.
				if(newRelations.Count > 0)
				{
					foreach(EntityRelation rel in newRelations)
					{
						// new relation, now check first if it wasn't already a
						// member in the relation collection, if so, don't add and
						// surpress events
						if(!relations.Contains(rel))
						{
							EntityDefinition refersToEntity = rel.RelationEndPoint;
							// create utilizing property name
							rel.UtilizingPropertyName = entityToUpdate.CreateUniqueUtilizingPropertyName(rel, _containingProject.Properties);

							// add the relation to the list
							relations.Add(rel);
							
							// mark entities as changed. Only do when not surpressing change events.
							if(!_surpressEntityChangeEvents)
							{
								entityToUpdate.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityRelations);
								entityToUpdate.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
							}

							// construct relations for the entity to relate.
							// check if it's a self reference or an entity in a target per entity hierarchy with the same
							// typed entity as the root (e.g. Person -> Employee and Person -> Company if they have the same
							// typed entity as the root (Person)
							bool definitionsInSameTablePerEntityHierarchy = (entityToUpdate.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy) && 
								(refersToEntity.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy) &&
								((object)refersToEntity.GetRootOfHierarchy() == (object)entityToUpdate.GetRootOfHierarchy());
							
							if(((object)refersToEntity == (object)entityToUpdate) || (definitionsInSameTablePerEntityHierarchy))
							{
								// self reference, the reference will be present already in the list of relations.
								EntityRelation otherRelationToAdd = null;
								switch(rel.RelationType)
								{
									// A self-referencing 1:1 gets a second relation with start and
									// end fields swapped. The entity then has one navigator in
									// each direction.
									case EntityRelationType.OneToOne:
										// self reference: create 2 relations one pointing in and one pointing
										// out of Itself.
										FieldRelationCollection newFieldRelations = new FieldRelationCollection();
										for(int k = 0; k < rel.FieldRelations.Count; k++)
										{
											EntityFieldRelation mirroredFieldRelation = new EntityFieldRelation(rel.FieldRelations[k].RelationEndField, rel.FieldRelations[k].RelationStartField);
											newFieldRelations.Add(mirroredFieldRelation);
										}

										otherRelationToAdd = new EntityRelation(EntityRelationType.OneToOne,
											rel.RelationEndPoint, rel.RelationStartPoint, crtRel,
											newFieldRelations);

										// create utilizing property name
										otherRelationToAdd.UtilizingPropertyName = entityToUpdate.CreateUniqueUtilizingPropertyName(otherRelationToAdd, _containingProject.Properties);

										relations.Add(otherRelationToAdd);
										break;

									case EntityRelationType.ManyToOne:
										// construct mirrored relation if entity in target per entity hierarchy
	
										// test if rel is a self reference.
										if(definitionsInSameTablePerEntityHierarchy && (object)entityToUpdate != (object)refersToEntity)
										{
											EntityRelation mirroredRelation = rel.CreateMirroredCopy();
											// this construction is a bit hoied since we have to find a name for the current entity and the 
											// refersToEntity as it's na n side of the relation expression: at least 1 is a many
											mirroredRelation.UtilizingPropertyName = refersToEntity.CreateUniqueUtilizingPropertyName(mirroredRelation, _containingProject.Properties);

											// add the mirrored relation only if it isn't present yet. For example HourlyEmployee -> Person and ContractEmployee -> Person need to have the
											// 1:n only added once.
											if(!refersToEntity.Relations.Contains(mirroredRelation))
											{
												refersToEntity.Relations.Add(mirroredRelation);
												refersToEntity.RecalculateRelatedEntitiesAndRelations();
												
												// construct relations for the refersToEntity. We need to check the refersToEntity
												// and construct relations for it if it's not a self ref and within same table per 
												// entity hierarchy.
												this.ConstructRelations(refersToEntity, recursionDepth + 1);
											}
										}
										else
										{
											// create a manytoone relation at the receiving end, to the entity created.
											otherRelationToAdd = this.CreateOneToManyRelation(entityToUpdate, 
													refersToEntity, (IDBForeignKeyConstraint)crtRel.Table1Table2FK, 
													EntityRelationType.OneToMany, crtRel);
											
											// create utilizing property name
											otherRelationToAdd.UtilizingPropertyName = entityToUpdate.CreateUniqueUtilizingPropertyName(otherRelationToAdd, _containingProject.Properties);

											relations.Add(otherRelationToAdd);
										}
										break;
								}
							}
							else
							{
								// not a self reference, so we have to construct the relations for the entity at the endpoint of this relation
								// to let the construct up not be left or right handed.
								this.ConstructRelations(refersToEntity, recursionDepth + 1);
							}
						}
					}
				}
			}
			// This recalculation runs even when nothing was added, so the table always matches the
			// relation list.
			entityToUpdate.RecalculateRelatedEntitiesAndRelations();			
		}


		/// <summary>
		/// Create a set of relations for relations between entityToRelate and other entities in the entity collection,
		/// where foreignkeyfields are referring to primarykeyfields in other tables and must be represented as 1:1 relations.
		/// </summary>
		/// <param name="entityToRelate">EntityDefinition to relate to other entity definitions</param>
		/// <param name="dbRelationToUse">DBRelation to use to determine entitie's primary keys and entitytorelate's foreign keys</param>
		/// <param name="newRelations">Arraylist of new relations, returned to the caller.</param>
		private void CreateOneToOneRelations(EntityDefinition entityToRelate, IDBRelation dbRelationToUse, ref ArrayList newRelations)
		{
			// Clear the arraylist: leave no garbage around
			newRelations.Clear();
			
			// there is already a relation, but make sure it's known who is pk table and who is fk table.
			bool useRev = false;
			ArrayList entityDefs = null;
			// Table1 is treated as the PK side. A missing bucket means no entity maps the other
			// table, and no relation is made.
			if(((object)dbRelationToUse.Table1).Equals(entityToRelate.Target))
			{
				// Table 1 is primary key side
				entityDefs = (ArrayList)_targetElementToEntityDefinitions[dbRelationToUse.Table2];
			}
			else
			{
				// Table2 is primary key side and Table2 is equal to entitytorelate's target
				entityDefs = (ArrayList)_targetElementToEntityDefinitions[dbRelationToUse.Table1];
				useRev = true;
			}

			// might happen no entities are present, no need to create relations, get out of here.
			if(entityDefs == null)
			{
				return;
			}
			
			// for all entities in the hashtable item, create a new relation 1:1
			FieldRelationCollection fieldRels;
			IDBForeignKeyConstraint fkToUse;
			bool referToEntityInvalid;
			foreach(EntityDefinition refersToEntity in entityDefs)
			{
				// create bucket for field realations
				fieldRels = new FieldRelationCollection();

				// get the fk to use from the dbrelation
				fkToUse = dbRelationToUse.Table1Table2FK;
				referToEntityInvalid = false;
				// PK and FK fields are paired by position. For a composite key of three columns,
				// FK field i is matched with PK field i for i = 0..2.
				for(int i = 0; i < fkToUse.PrimaryKeyFields.Count; i++)
				{
					// create field relation, find the right fields, use the correct side of the relation.
					EntityFieldDefinition startFieldDef=null, endFieldDef=null;

					if(useRev)
					{
						startFieldDef = entityToRelate.Fields.GetByMappedField((IDBTableField)fkToUse.ForeignKeyFields[i]);
						endFieldDef = refersToEntity.Fields.GetByMappedField((IDBTableField)fkToUse.PrimaryKeyFields[i]);
					}
					else
					{
						startFieldDef = entityToRelate.Fields.GetByMappedField((IDBTableField)fkToUse.PrimaryKeyFields[i]);
						endFieldDef = refersToEntity.Fields.GetByMappedField((IDBTableField)fkToUse.ForeignKeyFields[i]);
					}
					// When any key column is unmapped in either entity, that target entity is
					// skipped entirely. A partial field relation is never created.
					if((startFieldDef == null) || (endFieldDef == null))
					{
						referToEntityInvalid = true;
						break;
					}
					fieldRels.Add(new EntityFieldRelation(startFieldDef, endFieldDef));
				}
				if(!referToEntityInvalid)
				{
					newRelations.Add(new EntityRelation(EntityRelationType.OneToOne, entityToRelate, refersToEntity, dbRelationToUse, fieldRels));
				}
			}			
		}


		/// <summary>
		/// Create a set of relations for relations between entityToRelate and other entities in the entity collection,
		/// where primarykeyfields are referred to by foreignkeyfields in other tables and must be represented as 1:n relations.
		/// </summary>
		/// <param name="entityToRelate">EntityDefinition to relate to other entity definitions</param>
		/// <param name="dbRelationToUse">DBRelation to use to determine entitie's primary keys and entitytorelate's foreign keys</param>
		/// <param name="newRelations">Arraylist of new relations, returned to the caller.</param>
		private void CreateOneToManyRelations(EntityDefinition entityToRelate, IDBRelation dbRelationToUse, ref ArrayList newRelations)
		{
			// Clear the arraylist: leave no garbage around
			newRelations.Clear();
			
			// there is already a relation, but make sure it's known who is pk table and who is fk table.
			ArrayList entityDefs = new ArrayList();
			EntityRelationType typeOfRelation = EntityRelationType.OneToMany;
			// When both tables are the same instance, the FK joins a table to itself. This side is
			// then built as m:1 using the same bucket.
			if(((object)dbRelationToUse.Table1).Equals(entityToRelate.Target))
			{
				// Table 1 is primary key side
				if(((object)dbRelationToUse.Table2).Equals(entityToRelate.Target))
				{
					// self joined table, since both tables are pointers to the same table instance, from entityToRelate's viewpoint,
					// Table2 is part of a manytoone relation, to build the 1:n we have to dig in _targetElementToEntityDefinitons
					// using dbRelationObj.Table2 as the key and fetch an entitydefinition which will receive the 1:n relation to
					// walk to entityToRelate's entity.
					entityDefs = (ArrayList)_targetElementToEntityDefinitions[dbRelationToUse.Table2];
					typeOfRelation = EntityRelationType.ManyToOne;
				}
				else
				{
					entityDefs = (ArrayList)_targetElementToEntityDefinitions[dbRelationToUse.Table2];
					typeOfRelation = EntityRelationType.OneToMany;
				}
			}
			else
			{
				// Table2 is primary key side and Table2 is equal to entitytorelate's target
				entityDefs = (ArrayList)_targetElementToEntityDefinitions[dbRelationToUse.Table1];
				typeOfRelation = EntityRelationType.ManyToOne;
			}

			// might happen no entities are present, no need to create relations, get out of here.
			if((entityDefs == null) || (entityDefs.Count <= 0))
			{
				return;
			}
			
			// for all entities in the hashtable item, create a new relation 1:n where entityToRelate is the PK side
			EntityRelation newRel;
			// for all entities as collected, construct 1:n relations.
			foreach(EntityDefinition refersToEntity in entityDefs)
			{
				newRel = this.CreateOneToManyRelation(entityToRelate, refersToEntity, dbRelationToUse.Table1Table2FK, typeOfRelation, dbRelationToUse);
				if(newRel != null)
				{
					newRelations.Add(newRel);
				}
			}			
		}


		/// <summary>
		/// Creates a single 1:n relation.
		/// </summary>
		/// <param name="entityToRelate">The entity to relate.</param>
		/// <param name="entityToRelateTo">The entity to relate to.</param>
		/// <param name="fkToUse">The fk to use.</param>
		/// <param name="typeOfRelation">The type of relation to construct. Has to be EntityRelationType.OneToMany or EntityRelationType.ManyToOne</param>
		/// <param name="dbRelationBase">The dbRelationBase.</param>
		/// <returns></returns>
		private EntityRelation CreateOneToManyRelation(EntityDefinition entityToRelate, EntityDefinition entityToRelateTo, IDBForeignKeyConstraint fkToUse, EntityRelationType typeOfRelation, IDBRelation dbRelationBase)
		{
			FieldRelationCollection fieldRelations = new FieldRelationCollection();

			for(int i = 0; i < fkToUse.PrimaryKeyFields.Count; i++)
			{
				// create field relation, find the right fields, use the correct side of the relation.
				EntityFieldDefinition startFieldDef = null, endFieldDef = null;
				// For 1:n the start entity holds the PK fields. For m:1 it holds the FK fields.
				// The field pairs always follow that orientation.
				if(typeOfRelation == EntityRelationType.OneToMany)
				{
					startFieldDef = entityToRelate.Fields.GetByMappedField((IDBTableField)fkToUse.PrimaryKeyFields[i]);
					endFieldDef = entityToRelateTo.Fields.GetByMappedField((IDBTableField)fkToUse.ForeignKeyFields[i]);
				}
				else
				{
					startFieldDef = entityToRelate.Fields.GetByMappedField((IDBTableField)fkToUse.ForeignKeyFields[i]);
					endFieldDef = entityToRelateTo.Fields.GetByMappedField((IDBTableField)fkToUse.PrimaryKeyFields[i]);
				}
				// we might have encountered a relationship in the Table1/Table2 perspective, however there's no
				// use of this relationship in this entity. Therefore we just exit here: no new entity is added
				if((startFieldDef == null) || (endFieldDef == null))
				{
					// no good return
					return null;
				}
				fieldRelations.Add(new EntityFieldRelation(startFieldDef, endFieldDef));
			}

			// relation construction done
			return new EntityRelation(typeOfRelation, entityToRelate, entityToRelateTo, dbRelationBase, fieldRelations);
		}


		/// <summary>
		/// Create a set of relations for relations between entityToRelate and other entities in the entity collection,
		/// where both tables have foreignkeyfields which are pointing to a n:m intermediate table
		/// </summary>
		/// <param name="entityToRelate">EntityDefinition to relate to other entity definitions</param>
		/// <param name="dbRelationToUse">DBRelation to use to determine table structures.</param>
		/// <param name="newRelations">Arraylist of new relations, returned to the caller.</param>
		private void CreateManyToManyRelations(EntityDefinition entityToRelate, IDBRelation dbRelationToUse, ref ArrayList newRelations)
		{
			// Clear the arraylist: leave no garbage around
			newRelations.Clear();
			
			// we have two foreign keys, one to source (when entitydefinition contains Table1's target instance)and
			// one to destination table. Once we determine those 2 FK's we can create the 2 1:n relations and mark them
			// as being a 'hidden' relation. The n:m relation, which is present as an FK
			ArrayList intermediateEntityDefs = (ArrayList)_targetElementToEntityDefinitions[dbRelationToUse.TableIntermediate];
			
			// no entities based on the intermediate table, no need to construct relations,
			// return right away
			if(!((intermediateEntityDefs == null)))
			{
				IDBForeignKeyConstraint constraint1 = null, constraint2 = null;
				ArrayList entityDefs = null;
				// table intermediate is present with relations, so we're going to construct n:m relations over
				// this intermediate table.
				if(((object)dbRelationToUse.Table1).Equals(entityToRelate.Target))
				{
					// there are entities to construct n:m relations with, they're entities bound to table2
					entityDefs = (ArrayList)_targetElementToEntityDefinitions[dbRelationToUse.Table2];
					constraint1 = dbRelationToUse.Table1TableIntermediateFK;
					constraint2 = dbRelationToUse.TableIntermediateTable2FK;
				}
				else
				{
					// The entity is based on table2, so we're going to create n:m's with table 1
					entityDefs = (ArrayList)_targetElementToEntityDefinitions[dbRelationToUse.Table1];
					// When the entity sits on Table2 the constraints are swapped. The first hop
					// always leaves entityToRelate, and the second always reaches the other side.
					constraint1 = dbRelationToUse.TableIntermediateTable2FK;
					constraint2 = dbRelationToUse.Table1TableIntermediateFK;
				}
				
				// check if table 1 or table 2 dbtable instances are actually included in the entitycontainer.
				if(entityDefs == null)
				{
					// none included, no n:m relation possible. get out
					return;
				}

				EntityRelation relToAdd = null;
				// for all entities in the intermediate table bound entity definitions, create the 2 1:n relations.
				// take every combination of entity pairs and use the relation table bases pointing out of the
				// intermediate target instance.
				foreach(EntityDefinition intermediateDef in intermediateEntityDefs)
				{
					foreach(EntityDefinition relationToBreakDef in entityDefs)
					{
						bool hasCustomRelation = false;

						// all EntityDefinitions are known to be in the container. Use them in the constructors to create
						// the relations. Also we have to mark the relations as being part of a MN
						EntityRelationCollection hiddenRelations = new EntityRelationCollection();
						
						// first create 1:n from entityToRelate to intermediatedef
						relToAdd = this.CreateOneToManyRelation(entityToRelate, intermediateDef, constraint1, EntityRelationType.OneToMany, null);

						// check if the relation added is already present in entityToRelate, if so and it's a custom relation, we have 
						// to create a copy of it and use that as the relation, since the relation we create here would be
						// simply dropped as they're the same except the 'iscustomrelation'. If it's not a custom relation, we
						// can add relToAdd, since its the 1:n defined by a target.
						if(relToAdd != null)
						{
							int indexOfExistingRel = entityToRelate.Relations.IndexOf(relToAdd);
							if(indexOfExistingRel >= 0)
							{
								// A custom relation that equals the generated 1:n would make the
								// generated one a duplicate. The custom one is copied so the m:n
								// walks it.
								if(entityToRelate.Relations[indexOfExistingRel].IsCustomRelation)
								{
									hasCustomRelation = true;
									// custom relation, make a copy
									hiddenRelations.Add(entityToRelate.Relations[indexOfExistingRel].CreateCopy());
								}
								else
								{
									// add exisiting relation
									hiddenRelations.Add(relToAdd);
								}
							}
							else
							{
								// not present
								hiddenRelations.Add(relToAdd);
							}
							
							// now create 1:n from intermediatedef to entityToBreakDef
							relToAdd = this.CreateOneToManyRelation(intermediateDef, relationToBreakDef, constraint2, EntityRelationType.ManyToOne, null);

							// check if the relation added is already present in intermediateDef, if so and it's a custom relation, we have 
							// to create a copy of it and use that as the relation, since the relation we create here would be
							// simply dropped as they're the same except the 'iscustomrelation'. If it's not a custom relation, we
							// can add relToAdd, since its the 1:n defined by a target.
							if(relToAdd != null)
							{
								int indexOfExistingRel = intermediateDef.Relations.IndexOf(relToAdd);
								if(indexOfExistingRel >= 0)
								{
									if(intermediateDef.Relations[indexOfExistingRel].IsCustomRelation)
									{
										hasCustomRelation = true;
										// custom relation, make a copy
										hiddenRelations.Add(intermediateDef.Relations[indexOfExistingRel].CreateCopy());
									}
									else
									{
										// add exisiting relation
										hiddenRelations.Add(relToAdd);
									}
								}
								else
								{
									// not present
									hiddenRelations.Add(relToAdd);
								}

								// before we construct the n:m relation, we have to check if the 1:n's aren't custom relations, e.g. already present
								// and custom made. If so, we can't use the 'relation' parameter in the constructor as we SHOULD NOT re-create the
								// 1:n's, hence the relation parameter is again null, but isCustomMNRelation is now true. The EntityDefinition will
								// use the 1:n's present in the set isntead of creating new ones
								DBDriverCore.IDBRelation relationRetriever = dbRelationToUse;
								// Passing no database relation marks the m:n as custom-built from
								// the given hops. The constructor then does not rebuild the 1:n
								// relations from the FKs.
								if(hasCustomRelation)
								{
									// custom mn, don't re-create the 1:n relations
									relationRetriever = null;
								}

								// The 1:n's are constructed. The n:m can now be constructed with the 2 1:n's passed in.
								EntityRelation relToAddN2M = new EntityRelation(EntityRelationType.ManyToMany,
									entityToRelate, relationToBreakDef, 
									relationRetriever, hiddenRelations, hasCustomRelation);

								// are we hiding the new relation or not?
								if(this._preferences != null)
								{
									relToAddN2M.RelationIsHidden = this._preferences.HideManyToManyRelationsOnCreation;
								}

								newRelations.Add(relToAddN2M);
							}
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Updates the interal index structures by removing, renaming and adding EntityDefinition entries, on behalf of the stuff done in the entitydefinition
		/// in the entityWhichIsChanged parameter.
		/// </summary>
		/// <param name="entityWhichIsChanged">The entity which is changed.</param>
		private void UpdateInteralIndexStructures(EntityDefinition entityWhichIsChanged)
		{
			// no immediate action needed if the name didn't change
			if(_entityDefinitionsByName.ContainsKey(entityWhichIsChanged.Name))
			{
				return;
			}
			// The old key is unknown at this point, so the entry is found by value, a linear
			// reference search, and then added again under the new name.
			_entityDefinitionsByName.RemoveAt(_entityDefinitionsByName.IndexOfValue(entityWhichIsChanged));
			_entityDefinitionsByName.Add(entityWhichIsChanged.Name, entityWhichIsChanged);
		}


		/// <summary>
		/// Method which is called when an EntityDefinition fires its EntityDefinitionChanged event, so it can be reflected by the EntityContainer
		/// </summary>
		/// <param name="sender">EntityDefinition which fired the event</param>
		/// <param name="e">Details about the event</param>
		private void OnEntityDefinitionChanged(object sender, ChangeSignalEventArgs e)
		{
			switch(e.TypeOfChange)
			{
				// Only core or complete changes can alter the name. Other change types leave the
				// name index alone.
				case ObjectChangeType.EntityCore:
				case ObjectChangeType.EntityComplete:
					// update internal index structures if needed
					UpdateInteralIndexStructures((EntityDefinition)sender);
					break;
			}
			
			// notify consumer
			if(!_deserializing)
			{
				// An entity no longer in the list, for example during removal, is not reported to
				// bound views. The container is still marked changed.
				int index = this.List.IndexOf(sender);
				if((index >= 0) && (ListChanged != null))
				{
					ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemChanged, index, index));
				}
			}

			// project changed, notify.
			MarkContainerAsChanged();
		}
	

		/// <summary>
		/// Marks the container as changed by firing the ContainerChanged event.
		/// </summary>
		private void MarkContainerAsChanged()
		{
			// No container-changed event fires while deserializing, so loading a project does not
			// mark it modified.
			if(_deserializing)
				return;
			// notify that container changed
			if(EntityContainerChanged != null)
			{
				EntityContainerChanged(this, new EventArgs());
			}
		}


		/// <summary>
		/// Sets the user preferences. Internal use only, use if you know what you're doing.
		/// </summary>
		public UserConfiguration Preferences
		{
			set
			{
				_preferences = value;
			}
		}

		#region Class Property Declarations
		/// <summary>
		/// Gets/Sets the Tag property object of this instance.
		/// </summary>
		[Browsable(false)]
		public object Tag
		{
			get{ return _tag;}
			set{ _tag = value;}
		}

		/// <summary>
		/// Gets/Sets the containing project reference. This class requires the connectiondefinition obtained
		/// from the project to connect to an underlying database
		/// </summary>
		public Project ContainingProject
		{
			get { return _containingProject;}
			set	{ _containingProject = value;}
		}

		/// <summary>
		/// Gives read access to the EntityContainer, per index
		/// </summary>
		public EntityDefinition this[int index]
		{
			get
			{
				return (EntityDefinition)this.List[index];
			}
		}


		/// <summary>
		/// Gives read access to the EntityContainer, per Entity name (sorted on name)
		/// </summary>
		public EntityDefinition this[string entityName]
		{
			get
			{
				// An unknown name yields null instead of an exception. The lookup ignores case.
				if(_entityDefinitionsByName.ContainsKey(entityName))
				{
					return (EntityDefinition)_entityDefinitionsByName[entityName];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Set entity change event surpressing
		/// </summary>
		internal bool SurpressEntityChangeEvents
		{
			// This only affects the change marks in ConstructRelations. Relations are still
			// created while events are suppressed.
			set { _surpressEntityChangeEvents = value;}
		}
		#endregion


		#region Class Event handlers
		/// <summary>
		/// Event for changes in the list. Notify the client of this entity container
		/// </summary>
		public event ListChangedEventHandler ListChanged;
		#endregion


		#region IBindingList Members

		/// <summary>
		/// This class is never to support sorting
		/// </summary>
		/// <param name="property">property to sort on</param>
		public void AddIndex(PropertyDescriptor property)
		{
		}


		/// <summary>
		/// Never supports items being added through the IBindingList interface.
		/// </summary>
		public bool AllowNew
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// This class is never to support sorting
		/// </summary>
		/// <param name="property"></param>
		/// <param name="direction"></param>
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
		}


		/// <summary>
		/// Not supported
		/// </summary>
		public PropertyDescriptor SortProperty
		{
			get
			{
				return null;
			}
		}


		/// <summary>
		/// This class is never to support sorting
		/// </summary>
		/// <param name="property"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		public int Find(PropertyDescriptor property, object key)
		{
			// Searching is not supported, and this always returns 0 whatever the key.
			return 0;
		}


		/// <summary>
		/// Never supports sorting
		/// </summary>
		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// never supports sorting
		/// </summary>
		public bool IsSorted
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Never supports item removal through IBindingList interface.
		/// </summary>
		public bool AllowRemove
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// never supports searching through the IBindingList interface.
		/// </summary>
		public bool SupportsSearching
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Not supported
		/// </summary>
		public ListSortDirection SortDirection
		{
			get
			{
				return ListSortDirection.Ascending;
			}
		}


		/// <summary>
		/// From IBindingList. Always supported
		/// </summary>
		public bool SupportsChangeNotification
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// From IBindingList. Not supported.
		/// </summary>
		public void RemoveSort()
		{
		}


		/// <summary>
		/// From IBindingList. Not supported.
		/// </summary>
		object IBindingList.AddNew()
		{
			// Adding through the binding interface is disabled, consistent with AllowNew returning
			// false.
			return null;			
		}


		/// <summary>
		/// From IBindingList, unsupported
		/// </summary>
		public bool AllowEdit
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// From IBindingList, unsupported
		/// </summary>
		/// <param name="property">property</param>
		public void RemoveIndex(PropertyDescriptor property)
		{
		}
		#endregion
	}
}
