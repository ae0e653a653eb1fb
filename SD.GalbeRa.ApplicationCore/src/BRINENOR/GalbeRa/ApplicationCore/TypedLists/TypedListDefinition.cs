using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Security.Permissions;
using System.Runtime.Serialization;
using BRINENOR.GalbeRa.DBDriverCore;
using BRINENOR.GalbeRa.ApplicationCore.Entities;

namespace BRINENOR.GalbeRa.ApplicationCore.TypedLists
{
	/// <summary>Class which represents a typed list definition inside a typed list container.</summary>
	[Serializable]
	public class TypedListDefinition : ISerializable, IProjectElement
	{
		#region Class Member Declarations
		private TypedListFieldsCollection _fields;
		private ArrayList _relationsInTypedList;
		private string _name;
		private CustomProperties _customProperties;
		private Hashtable _entityAliases;
		private Hashtable _entityToEntityAliases;
		private ElementVersion _version;

		[field:NonSerialized]
		private bool _surpressEventFiring;
		[field:NonSerialized]
		private TypedListContainer _container;
		[field:NonSerialized]
		private bool _isChanged;
		[field:NonSerialized]
		private Hashtable _entityAliasToStartEndPointCounters;
		[field:NonSerialized]
		private System.Collections.ArrayList _entities;
		[field:NonSerialized]
		private EntityRelationCollection _relationsForGenerator;		// relations used to generate typed list collections
		[field:NonSerialized]
		private object _tag;
		#endregion
		
		#region Events
		/// <summary>Event which will be raised when the typed list definition has changed. As this definition is not run-time critical, the TypeOfChange property of
		/// the event args will be set to ObjectChangeType.TypedListCore.</summary>
		public event ChangeSignalEventHandler TypedListDefinitionChanged;			

		/// <summary>Event which will be raised when this typed list definition has been marked for deletion.</summary>
		public event EventHandler TypedListMarkedForDeletion;
		
		/// <summary>Event which will be raised when the typed list from which this entity definition class is part of, should be
		/// redrawn due to a change in a multi-field</summary>
		public event ChangeSignalEventHandler RedrawRequired;
		
		/// <summary>Event which will be raised when this element has been marked for removal</summary>
		public event EventHandler ElementMarkedForDeletion;
		#endregion


		#region Class Constructor
		/// <summary>Inits the TypedListDefinition class.</summary>
		/// <param name="name">Name of the new typed list definition</param>
		public TypedListDefinition(string name)
		{
			_tag = null;
			_fields = new TypedListFieldsCollection(this);
			_relationsInTypedList = new ArrayList();
			_name = name;
			_entityAliases = new Hashtable();
			_entityToEntityAliases = new Hashtable();
			_customProperties = new CustomProperties();
			_customProperties.ContentChanged += new EventHandler(_customProperties_ContentChanged);
			_surpressEventFiring=false;
			_container = null;
			_isChanged = true;
			_entities = null;
			_relationsForGenerator = null;
			_entityAliasToStartEndPointCounters = new Hashtable();
			_version = new ElementVersion();
		}


		/// <summary>Private constructor. Used by runtime serialization.</summary>
		/// <param name="info">Serialization info object where serialized fields are stored.</param>
		/// <param name="context">Context information.</param>
		[ReflectionPermission(SecurityAction.LinkDemand, Unrestricted=true)]
		private TypedListDefinition(SerializationInfo info, StreamingContext context)
		{
			_tag = null;
			_fields = (TypedListFieldsCollection)info.GetValue("_fields", typeof(TypedListFieldsCollection));
			_name = info.GetString("_name");

			// previous versions of this file didn't contain customproperties, hence this extra code.
			_customProperties = (CustomProperties)GeneralUtils.InfoGetValue(info, "_customProperties", typeof(CustomProperties));
			_surpressEventFiring = false;
			if(_customProperties==null)
			{
				_customProperties = new CustomProperties();
			}
			_customProperties.ContentChanged += new EventHandler(_customProperties_ContentChanged);
			// These legacy fields are read only for conversion in PostDeserializationLogic.
			// GetObjectData never writes them back, so once the data has been saved again they
			// come back as null.
			_entities = (System.Collections.ArrayList)GeneralUtils.InfoGetValue(info, "_entities", typeof(System.Collections.ArrayList));
			_relationsForGenerator = (EntityRelationCollection)GeneralUtils.InfoGetValue(info, "_relationsForGenerator", typeof(EntityRelationCollection));
			_entityAliases = (Hashtable)GeneralUtils.InfoGetValue(info, "_entityAliases", typeof(Hashtable));
			_entityToEntityAliases = (Hashtable)GeneralUtils.InfoGetValue(info, "_entityToEntityAliases", typeof(Hashtable));
			// For data saved in the old format, _entityAliases, _entityToEntityAliases and
			// _relationsInTypedList are null at this point. PostDeserializationLogic rebuilds
			// them, so it must run before this object is used.
			_relationsInTypedList = (ArrayList)GeneralUtils.InfoGetValue(info, "_relationsInTypedList", typeof(ArrayList));
			_entityAliasToStartEndPointCounters = new Hashtable();
			// A freshly loaded definition counts as unchanged, whereas the public constructor
			// starts it as changed.
			_isChanged = false;
			_version = (ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(ElementVersion));
			if(_version==null)
			{
				_version = new ElementVersion();
			}
		}
		#endregion


		#region ISerializable Member
		/// <summary>Gets the object data for serialization.</summary>
		/// <param name="info">Serialization info object where serialized fields are to be stored.</param>
		/// <param name="context">Context information.</param>
		[ReflectionPermission(SecurityAction.LinkDemand, Unrestricted=true)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_fields", _fields, typeof(TypedListFieldsCollection));
			info.AddValue("_relationsInTypedList", _relationsInTypedList, typeof(ArrayList));
			info.AddValue("_name", _name);
			info.AddValue("_customProperties", _customProperties, typeof(CustomProperties));
			info.AddValue("_entityAliases", _entityAliases, typeof(Hashtable));
			info.AddValue("_entityToEntityAliases", _entityToEntityAliases, typeof(Hashtable));
			info.AddValue("_version", _version);
			// Saving clears the changed flag, so IsChanged means "changed since the last save".
			_isChanged = false;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>Returns true if the current entity is changed since the last save action, false otherwise</summary>
		public bool IsChanged
		{
			get { return _isChanged; }
			set { _isChanged = value; }
		}

		
		/// <summary>Get/sets the container the entity definition class is contained in.</summary>
		public TypedListContainer Container
		{
			get { return _container; }
			set { _container = value; }
		}


		/// <summary>Gets the field infos used for this definition</summary>
		public TypedListFieldsCollection Fields
		{
			get { return _fields; }
		}


		/// <summary>Gets a mapping between an EntityDefinition object and the entity alias objects the Entity object has to its definition</summary>
		public Hashtable EntityToEntityAliases
		{
			get { return _entityToEntityAliases; }
		}


		/// <summary>Gets an ArrayList instance which contains EntityRelation objects which represent the relations between the entities in the
		/// typed list.</summary>
		public ArrayList RelationsInTypedList
		{
			get { return _relationsInTypedList; }
		}


		/// <summary>Gets or sets the name of the typed list definition.</summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				// Renaming notifies listeners of both a definition change and a redraw.
				this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListCore);
				this.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListCore);
			}
		}


		/// <summary>Gets the custom properties collection for this element</summary>
		public CustomProperties CustomProperties
		{
			get { return _customProperties; }
		}


		/// <summary>Gets the EntityAliasToStartEndPointCounters value.</summary>
		public System.Collections.Hashtable EntityAliasToStartEndPointCounters
		{
			get { return _entityAliasToStartEndPointCounters; }
		}


		/// <summary>Gets the EntityAliases value.</summary>
		public System.Collections.Hashtable EntityAliases
		{
			get { return _entityAliases; }
		}


		/// <summary>Gets the element version object, which contains the version information about this element</summary>
		public ElementVersion Version
		{
			get { return _version; }
		}
		#endregion


		#region IProjectElement Property Implementations
		/// <summary>Gets the project element type which is specified by this element class.</summary>
		public ProjectElementType TypeOfElement
		{
			get	{ return ProjectElementType.TypedList; }
		}


		/// <summary>Returns the current setting of surpresseventfiring, false by default. Used by dialog/form classes
		/// to surpress events from being fired when they change selected tag data.</summary>
		public bool SurpressEventFiring
		{
			get { return _surpressEventFiring; }
			set { _surpressEventFiring = value; }
		}


		/// <summary>Gets or sets the custom user tag object for this element.</summary>
		[Browsable(false)]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}


		/// <summary>Gets the name of the element itself, be that the packaged name or the full file name.</summary>
		public string ElementName
		{ 
			get { return string.Empty; }
		}


		/// <summary>Gets the name of the element as the stand-alone generator needs to generate code for it. For typedlists this is either the name for the root
		/// directory or the name with .cs added</summary>
		public string ElementTargetName
		{
			get { return string.Empty; }
		}
		#endregion


		#region Class Public Methods
		/// <summary>Returns true if the typedlistdefinition contains a relation which compares equal to the relation passed in</summary>
		/// <param name="relation">Relation to be checked</param>
		/// <returns>true if typedlist contains an equal relation, false otherwise</returns>
		public bool ContainsRelation(TypedListRelation relation)
		{
			bool toReturn = false;
			foreach(TypedListRelation typedListRelation in _relationsInTypedList)
			{
				// Compare is called with true for every stored relation. The first match ends the
				// search.
				toReturn = typedListRelation.Compare(relation, true);
				if(toReturn)
				{
					break;
				}
			}
			return toReturn;
		}


		/// <summary>Renames the alias/objectalias using the newvalue given
		/// </summary>
		/// <param name="aliasObject">Alias to rename</param>
		/// <param name="newValue">new value for the alias</param>
		public void RenameAlias(EntityAlias aliasObject, string newValue)
		{
			aliasObject.Alias = newValue;

			// mark the element as changed and requiring redraw
			this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListEntityAlias);
			this.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListEntityAlias);
		}


		/// <summary>Deserialization code. Sets the entityaliases and entities to entityalias member (both not serialized) and will set them up
		/// using serialized structures: _entities/_relationsForGenerator and the fields themselves (which were serialized)</summary>
		internal void PostDeserializationLogic()
		{
			_fields.PostDeserializationLogic();
			// _entities is only read from older saved data. Each entity becomes one alias with an
			// empty name, and that alias is also used for every field of that entity.
			if(_entities!=null)
			{
				// convert to new structures
				_entityAliases = new Hashtable();
				_entityToEntityAliases = new Hashtable();
				EntityAlias alias;
				ArrayList aliasesForEntityInstance;
				foreach(EntityDefinition eDef in _entities)
				{
					alias = new EntityAlias(eDef, string.Empty);
					_entityAliases.Add(alias, null);
					aliasesForEntityInstance = new ArrayList();
					aliasesForEntityInstance.Add(alias);
					_entityToEntityAliases.Add(eDef, aliasesForEntityInstance);
				}
				// set the alias objects which belong to each field, by using the field's containing entity. As no relations
				// are redundant, we're safe to do so, as no entity can be referred to by more than one alias object
				foreach(TypedListFieldDefinition fieldInfo in _fields)
				{
					// Looking up [0] assumes that every field's containing entity is present in
					// _entities. If it is not, the lookup yields null and this line throws.
					fieldInfo.AliasOfEntity = (EntityAlias)((System.Collections.ArrayList)_entityToEntityAliases[fieldInfo.Field.ContainingEntity])[0];
				}
			}
			// _relationsForGenerator is only read from older saved data. Each relation is rebuilt
			// as a TypedListRelation between the single aliases of its start and end entities.
			if(_relationsForGenerator!=null)
			{
				_relationsInTypedList = new ArrayList();
				TypedListRelation relation;
				foreach(EntityRelation eRel in _relationsForGenerator)
				{
					relation = new TypedListRelation(eRel, 
						(EntityAlias)((ArrayList)_entityToEntityAliases[eRel.RelationStartPoint])[0],
						(EntityAlias)((ArrayList)_entityToEntityAliases[eRel.RelationEndPoint])[0],
						JoinHint.None);
					_relationsInTypedList.Add(relation);
				}
			}
			// wire up event handlers
			int i;
			for(i=0;i<_fields.Count;i++)
			{
				_fields[i].TypedListFieldDefinitionChanged += new EventHandler(OnTypedListFieldDefinitionChanged);
			}
			foreach(EntityDefinition entity in _entityToEntityAliases.Keys)
			{
				entity.EntityDefinitionChanged +=new ChangeSignalEventHandler(OnEntityDefinitionChanged);
				entity.EntityMarkedForDeletion +=new EventHandler(OnEntityMarkedForDeletion);
			}
			foreach(TypedListRelation relation in _relationsInTypedList)
			{
				relation.TypedListRelationChanged += new EventHandler(OnTypedListRelationChanged);
			}
			// _entityAliasToStartEndPointCounters is not saved, so it is recalculated here.
			this.CalculateEntityStartEndpointCounters();
		}


		/// <summary>Calculates the number of time each entityalias object has two endpoint of a relation joined and stored in 
		/// _entityAliasToStartEndPointCounters</summary>
		internal void CalculateEntityStartEndpointCounters()
		{
			// Counts, for each alias, how many relations in the list use it as a start point or an
			// end point. CheckIfEntityCanBeRemoved(EntityAlias) reads these counts, so they must
			// be recalculated after every change to _relationsInTypedList. An alias with no
			// relations gets no key at all.
			_entityAliasToStartEndPointCounters.Clear();
			int counter;
			foreach(TypedListRelation relation in _relationsInTypedList)
			{
				if(!_entityAliasToStartEndPointCounters.ContainsKey(relation.AliasStartEntity))
				{
					// A relation that starts and ends at the same alias adds 2 to that alias's
					// count.
					_entityAliasToStartEndPointCounters.Add(relation.AliasStartEntity, 0);
				}
				counter = (int)_entityAliasToStartEndPointCounters[relation.AliasStartEntity];
				counter++;
				_entityAliasToStartEndPointCounters[relation.AliasStartEntity] = counter;
				if(!_entityAliasToStartEndPointCounters.ContainsKey(relation.AliasEndEntity))
				{
					_entityAliasToStartEndPointCounters.Add(relation.AliasEndEntity, 0);
				}
				counter = (int)_entityAliasToStartEndPointCounters[relation.AliasEndEntity];
				counter++;
				_entityAliasToStartEndPointCounters[relation.AliasEndEntity] = counter;
			}
		}


		/// <summary>Checks if removing the entityDefinition object from the typed list is allowed. If the entity definition object is part of the
		/// typed list multiple times, then every alias of it has to be removable. Returns true if so, false otherwise.</summary>
		/// <param name="entityToRemove">The entity definition object to check.</param>
		/// <returns>True if the entity can be removed, false otherwise.</returns>
		public bool CheckIfEntityCanBeRemoved(EntityDefinition entityToRemove)
		{
			// An entity that is not in the list returns false, as does an entity where any one of
			// its aliases would split the list. It is all or nothing.
			bool toReturn = _entityToEntityAliases.ContainsKey(entityToRemove);
			if(!toReturn)
			{
				return false;
			}
			ArrayList entityAliases = (ArrayList)_entityToEntityAliases[entityToRemove];
			foreach(EntityAlias alias in entityAliases)
			{
				toReturn &= this.CheckIfEntityCanBeRemoved(alias);
			}
			return toReturn;
		}

		
		/// <summary>Checks if removing the EntityAlias is allowed. This is the case if the typed list has no relations, or if the alias
		/// is the endpoint of at most one relation, so removing it doesn't split the typed list.
		/// Used by Designer</summary>
		/// <param name="alias">Alias to check</param>
		/// <returns>true if removal is allowed, false otherwise</returns>
		public bool CheckIfEntityCanBeRemoved(EntityAlias alias)
		{
			if(alias==null)
			{
				return false;
			}
			if(!_entityAliases.ContainsKey(alias))
			{
				return false;
			}
			// With no relations every alias is isolated and can always be removed. This check must
			// come before the counter lookup, because an alias that is in no relation has no
			// counter key and the unboxing cast would fail.
			if(_entityAliases.ContainsKey(alias) && (_relationsInTypedList.Count <= 0 || !_entityAliasToStartEndPointCounters.ContainsKey(alias)))
			{
				return true;
			}
			// An alias in the middle of a chain, used by two or more relations, would split the
			// joined list into parts if removed. An end alias, used by only one relation, can be
			// taken away. Example: in A-B, B-C, alias B has a count of 2 and cannot be removed,
			// while A and C have a count of 1 and can.
			int endPointcounter = (int)_entityAliasToStartEndPointCounters[alias];
			return (endPointcounter<2);
		}
		
		
		/// <summary>Returns true if the typedlistdefinition currently contains this relation</summary>
		/// <param name="relation">Relation to be checked</param>
		/// <returns>true if typedlist contains this relation, false otherwise</returns>
		internal bool ContainsRelation(EntityRelation relation)
		{
			return (this.GetTypedListRelationUsingEntityRelation(relation)!=null);
		}


		/// <summary>Checks whether this typedlist contains the entity toCheck, usable for inhierarchy check as well.</summary>
		/// <param name="toCheck">Entity definition object to check.</param>
		/// <returns>true if the entity definition object is part of the typed list (in instance or as inheritance), false otherwise</returns>
		public bool ContainsEntity(EntityDefinition toCheck)
		{
			if(_entityToEntityAliases.ContainsKey(toCheck))
			{
				return true;
			}
			else
			{
				// not found in instances, check inheritance
				if(!toCheck.IsInHierarchy)
				{
					return false;
				}
				// all sub types of the entity have to be checked as well, if one of those found, toCheck is found.
				ArrayList subTypes = toCheck.GetSubTypes();
 				foreach(EntityDefinition subEntity in subTypes)
				{
					if(this.ContainsEntity(subEntity))
					{
						return true;
					}
				}
				return false;
			}
		}


		/// <summary>Returns all entityalias objects which link to the entity definition object specified or to one of its subtypes. If
		/// none are found, an empty arraylist is returned.</summary>
		/// <param name="entity">the entitydefinition object of which one wishes the alias objects for</param>
		/// <returns>an arraylist with alias objects referring to the entitydefinition object</returns>
		public ArrayList GetEntityAliasesForEntity(EntityDefinition entity)
		{
			ArrayList toReturn = new ArrayList();

			// Get the entity alias objects for the given entity instance
			ArrayList aliasesForEntityInstance = (ArrayList)_entityToEntityAliases[entity];
			// An entity that is not in the list gives an empty list, not null.
			if(aliasesForEntityInstance==null)
			{
				aliasesForEntityInstance = new ArrayList();
			}
			toReturn.AddRange(aliasesForEntityInstance);
			
			// Results from subtypes are merged in with duplicates removed. The aliases of the
			// entity itself come first.
			if(entity.IsInHierarchy)
			{
				// add the alias objects of all subtypes of the entity specified. If Employee is asked and we have a relation Customer-Employee,
				// this has to be mapped to Employee using the alias of the Employee.
				ArrayList subTypes = entity.GetSubTypes();
				foreach(EntityDefinition subType in subTypes)
				{
					aliasesForEntityInstance = this.GetEntityAliasesForEntity(subType);
					if(aliasesForEntityInstance!=null && aliasesForEntityInstance.Count>0)
					{
						foreach(EntityAlias alias in aliasesForEntityInstance)
						{
							if(!toReturn.Contains(alias))
							{
								toReturn.Add(alias);
							}
						}
					}
				}
			}
			return toReturn;
		}


		/// <summary>Will return the TypedListRelation which links to the passed EntityRelation object. If the relation isn't part of the typedlist,
		/// null is returned.</summary>
		/// <param name="relation">EntityRelation object to search by.</param>
		/// <returns>shared TypedListRelation object</returns>
		public TypedListRelation GetTypedListRelationUsingEntityRelation(EntityRelation relation)
		{
			foreach(TypedListRelation typedListRelation in _relationsInTypedList)
			{
				// Matches on the wrapped EntityRelation, so the first alias pair found that uses
				// this relation is returned.
				if(typedListRelation.WrappedRelation.Equals(relation))
				{
					return typedListRelation;
				}
			}
			return null;
		}
		

		/// <summary>Dewires this typedlistdefinition instance's event handlers from the subscribed entityDefinition objects and itself</summary>
		internal void DewireEventHandlers()
		{
			// Relation handlers are left attached. Only entity and field subscriptions are removed
			// here.
			foreach(EntityDefinition entity in _entityToEntityAliases.Keys)
			{
				entity.EntityDefinitionChanged -=new ChangeSignalEventHandler(OnEntityDefinitionChanged);
				entity.EntityMarkedForDeletion -=new EventHandler(OnEntityMarkedForDeletion);
			}
			for(int i=0;i<_fields.Count;i++)
			{
				_fields[i].TypedListFieldDefinitionChanged -= new EventHandler(OnTypedListFieldDefinitionChanged);
			}
		}
		

		/// <summary>Will mark the element as deleted, through raising an event</summary>
		internal void MarkTypedListDefinitionAsDeleted()
		{
			if(TypedListMarkedForDeletion!=null)
			{
				TypedListMarkedForDeletion(this, new EventArgs());
			}
			if(ElementMarkedForDeletion!=null)
			{
				ElementMarkedForDeletion(this, new EventArgs());
			}
		}


		/// <summary>
		/// Replaces an existing relation which is part of the typed list with another EntityRelation object. This method is used when changing an EntityRelation object to
		/// another direction, type or non hidden -> hidden relation (which shares the relation wrapped). The new instance should point to the same entities but in possible
		/// different cardinality (if the relations direction was changed), therefore we can reset the endpoint counters.
		/// </summary>
		/// <param name="oldRelation">Relation which has to be replaced</param>
		/// <param name="alternativeRelation">The new/alternative TypedListRelation object</param>
		public void ReplaceRelationWithAlternative(TypedListRelation oldRelation, TypedListRelation alternativeRelation)
		{
			if(!_relationsInTypedList.Contains(oldRelation))
			{
				return;
			}
			// The old relation is unsubscribed so that it no longer marks this definition as
			// changed.
			oldRelation.TypedListRelationChanged -= new EventHandler(this.OnTypedListRelationChanged);
			alternativeRelation.TypedListRelationChanged += new EventHandler(this.OnTypedListRelationChanged);
			_relationsInTypedList.Remove(oldRelation);
			// The replacement is appended at the end, and SortRelations then moves it to a
			// position where it joins the others.
			_relationsInTypedList.Add(alternativeRelation);
			this.CalculateEntityStartEndpointCounters();
			this.SortRelations();
			this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListCore);
		}


		/// <summary>Marks the typedlistdefinition as changed, raises an event.</summary>
		/// <param name="typeOfChange">Type of change event to raise.</param>
		public void MarkTypedListDefinitionAsChanged(ObjectChangeType typeOfChange)
		{
			// The version is bumped every time, but _isChanged is only set when at least one
			// listener is subscribed to TypedListDefinitionChanged. With no listener, IsChanged
			// stays as it was.
			_version.MarkAsChanged();
			if(TypedListDefinitionChanged!=null)
			{
				_isChanged = true;
				// When events are suppressed, the object is still flagged as changed and its
				// version still goes up; only the notification is held back.
				if(!_surpressEventFiring)
				{
					TypedListDefinitionChanged(this, new ChangeSignalEventArgs(typeOfChange));
				}
			}
		}


		/// <summary>Marks the typedlistdefinition as change and drawingcanvas to be redrawn, raises an event.</summary>
		/// <param name="typeOfChange">Type of change event to raise.</param>
		public void MarkTypedListRequiresRedraw(ObjectChangeType typeOfChange)
		{
			if(RedrawRequired!=null)
			{
				RedrawRequired(this, new ChangeSignalEventArgs(typeOfChange));
			}
		}


		/// <summary>Removes all aliased instances of the entitydefinition passed in and all fields referring to these. Validation
		/// has to be done by the client.</summary>
		/// <param name="entityToRemove">Entity to remove, with the specified fields.</param>
		public void RemoveEntity(EntityDefinition entityToRemove)
		{
			if(!this.CheckIfEntityCanBeRemoved(entityToRemove))
			{
				return;
			}
			// The alias list is copied first, because RemoveEntity(EntityAlias) removes entries
			// from the stored list while this loop is walking through it.
			ArrayList aliases = new ArrayList((ArrayList)_entityToEntityAliases[entityToRemove]);
			foreach(EntityAlias alias in aliases)
			{
				// Each removal recalculates the counters, so whether a later alias can be removed
				// is judged against the list as it is after the earlier removals.
				this.RemoveEntity(alias);
			}
		}


		/// <summary>Removes an entityDefinition object with an specific alias repsesented by the aliasObject from the typed list. All
		/// fields referring to this alias will be removed too. Validation has to be done by the client. A  check is performed using
		/// the CheckIfEntitycanBeRemoved method, so no unallowed removals will occur.</summary>
		/// <param name="alias">Alias object representing the specific alias used in this typed list for the entity to remove</param>
		public void RemoveEntity(EntityAlias alias)
		{
			if(!this.CheckIfEntityCanBeRemoved(alias))
			{
				return;
			}
			// Matching fields are collected first and removed afterwards, because removing from
			// _fields while enumerating it would invalidate the enumerator. The same reason
			// applies to relsToRemove.
			ArrayList fieldsToRemove = new ArrayList();
			foreach(TypedListFieldDefinition field in _fields)
			{
				if(field.AliasOfEntity == alias)
				{
					fieldsToRemove.Add(field);
					field.TypedListFieldDefinitionChanged -= new EventHandler(OnTypedListFieldDefinitionChanged);
				}
			}
			foreach(TypedListFieldDefinition field in fieldsToRemove)
			{
				_fields.Remove(field);
			}
			ArrayList relsToRemove = new ArrayList();
			foreach(TypedListRelation typedListRelation in _relationsInTypedList)
			{
				if(typedListRelation.AliasStartEntity == alias || typedListRelation.AliasEndEntity == alias)
				{
					relsToRemove.Add(typedListRelation);
				}
			}
			foreach(TypedListRelation typedListRelation in relsToRemove)
			{
				_relationsInTypedList.Remove(typedListRelation);
				typedListRelation.TypedListRelationChanged -= new EventHandler(OnTypedListRelationChanged);
			}
			ArrayList aliasesForEntityInstance = (ArrayList)_entityToEntityAliases[alias.AliassedEntity];
			aliasesForEntityInstance.Remove(alias);
			_entityAliases.Remove(alias);
			// The entity events are only unhooked when the last alias of that entity is gone.
			// Other aliases still need the change and deletion notifications.
			if(aliasesForEntityInstance.Count<=0)
			{
				// remove entityinstance from the mapping as well and the mapping from the existentityInstances
				_entityToEntityAliases.Remove(alias.AliassedEntity);
				alias.AliassedEntity.EntityDefinitionChanged -=new ChangeSignalEventHandler(OnEntityDefinitionChanged);
				alias.AliassedEntity.EntityMarkedForDeletion -=new EventHandler(OnEntityMarkedForDeletion);
			}
			// The counters are recalculated before SortRelations, so that a later check on whether
			// something can be removed sees the relations that remain.
			this.CalculateEntityStartEndpointCounters();
			this.SortRelations();
			this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListComplete);
			this.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListComplete);
		}


		/// <summary>Adds an entityDefinition object to the typed list with an alias. If a relation to an earlier entitydefinition object can be found, a relation
		/// is added to the typedlist as well. Validation has to be done by the client.</summary>
		/// <param name="entityToAdd">Entity to add</param>
		/// <param name="alias">Alias to use for the entity added</param>
		public void AddEntity(EntityDefinition entityToAdd, string alias)
		{
			// Aliases are compared without regard to case. An empty alias never counts as a
			// duplicate, so several aliases with an empty name can exist side by side.
			if(this.ContainsAlias(alias))
			{
				throw new ArgumentException(string.Format("The alias '{0}' is already in use for this typed list.", alias), "alias");
			}
			EntityAlias aliasObject = new EntityAlias(entityToAdd, alias);
			_entityAliases.Add(aliasObject, null);
			// The entity events are subscribed only once, when the first alias of the entity is
			// added. This matches the unhooking in RemoveEntity, which only happens when the last
			// alias is removed.
			if(_entityToEntityAliases.ContainsKey(entityToAdd))
			{
				ArrayList aliasesForEntityInstance = (ArrayList)_entityToEntityAliases[entityToAdd];
				aliasesForEntityInstance.Add(aliasObject);
			}
			else
			{
				ArrayList freshAliasesForEntityInstance = new ArrayList();
				freshAliasesForEntityInstance.Add(aliasObject);
				_entityToEntityAliases.Add(entityToAdd, freshAliasesForEntityInstance);
				entityToAdd.EntityDefinitionChanged +=new ChangeSignalEventHandler(OnEntityDefinitionChanged);
				entityToAdd.EntityMarkedForDeletion +=new EventHandler(OnEntityMarkedForDeletion);
			}
			// The very first alias has nothing to join to, so a relation is only looked for once
			// there are two or more aliases.
			if(_entityAliases.Count>1)
			{
				this.AddRelation(aliasObject);
			}
			// The counters and the sort order must be refreshed after any relation has been added,
			// and before listeners are notified.
			this.CalculateEntityStartEndpointCounters();
			this.SortRelations();
			this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListComplete);
			this.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListComplete);
		}


		/// <summary>Adds a new field definition to the typed list</summary>
		/// <param name="entityField">Entity field to add, is a real entity field, of an aliassed entity</param>
		/// <param name="aliasToUse">Alias to use in the definition for this field</param>
		/// <param name="aliasOfEntity">Alias of the entity the field comes from. May be null.</param>
		/// <returns>The created TypedListFieldDefinition object</returns>
		public TypedListFieldDefinition AddNewField(EntityFieldDefinition entityField, string aliasToUse, EntityAlias aliasOfEntity)
		{
			TypedListFieldDefinition toReturn = new TypedListFieldDefinition(entityField, aliasToUse, aliasOfEntity, aliasToUse);
			_fields.Add(toReturn);
			toReturn.TypedListFieldDefinitionChanged += new EventHandler(OnTypedListFieldDefinitionChanged);
			
			// only mark the typedlist definition as changed and requiring redraw if surppresseventfiring is false. This is done because when we add a new field
			// through a helper builder method, surpresseventfiring is set to true. This is done to avoid an event storm.
			if(!_surpressEventFiring)
			{
				this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListFields);
				this.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListFields);
			}
			return toReturn;
		}


		/// <summary>Removes a field from the typed list</summary>
		/// <param name="fieldToRemove">Field to remove</param>
		public void RemoveField(TypedListFieldDefinition fieldToRemove)
		{
			fieldToRemove.TypedListFieldDefinitionChanged -= new EventHandler(OnTypedListFieldDefinitionChanged);
			_fields.Remove(fieldToRemove);
			if(!_surpressEventFiring)
			{
				this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListFields);
				this.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListFields);
			}
		}
		#endregion

		
		#region Class Private Methods
		/// <summary>Creates a unique entity alias name based on initialValue. It will check on other occurences of the value, if they occur,
		/// it will append a _ after which it will check again.</summary>
		/// <param name="initialValue">Value to start with</param>
		/// <param name="originalValue">Current alias value, which is allowed to be returned</param>
		public string CreateUniqueEntityAliasName(string initialValue, string originalValue)
		{
			// A name that is blank after trimming is returned trimmed, and no uniqueness check is
			// done on it.
			if(initialValue.Trim().Length <= 0)
			{
				return initialValue.Trim();
			}
			// This needs _container and its project to be set. With no container it throws.
			string toReturn = GeneralUtils.MakeCLSCompliantName(initialValue, true, 
				_container.ContainingProject.MakeElementNamePascalCasing, _container.ContainingProject.RemoveUnderscoresFromElementName);
			// Underscores are appended until the name is free, ignoring case. The current alias,
			// originalValue, is accepted as it is, so renaming an alias to its own name does not
			// grow a suffix. Example: if "Order" is taken, the next try is "Order_", then
			// "Order__".
			while(this.ContainsAlias(toReturn) && toReturn != originalValue)
			{
				toReturn = toReturn + "_";
			}
			return toReturn;
		}


		/// <summary>Validates a fieldalias name by checking if it produces a clsaware value and if it already exists within the entity.
		/// The mapping goes by value, so if the target mapping is affected, it is checked. CLS Compliance is enforced.</summary>
		/// <param name="nameToValidate">Name to validate</param>
		/// <param name="errorMessage">If validation fails, this string contains the error message</param>
		/// <param name="clsCompliantVersion">If validation fails, this string contains a valid/cls compliant version of the given name.</param>
		/// <returns>true if validation succeeds, false otherwise</returns>
		public bool ValidateFieldAliasName(string nameToValidate, ref string errorMessage, ref string clsCompliantVersion)
		{
			bool toReturn = true;
			try
			{
				clsCompliantVersion = GeneralUtils.MakeCLSCompliantName(nameToValidate, true, 
					_container.ContainingProject.MakeElementNamePascalCasing, _container.ContainingProject.RemoveUnderscoresFromElementName);

				// Check for CLS-compliance by comparing the translated input with the input.
				string nameToValidateLower = clsCompliantVersion.ToLower(CultureInfo.InvariantCulture);
				// The name is rejected if the CLS-compliant form differs from the input in
				// anything other than letter case.
				if(clsCompliantVersion.ToLower(CultureInfo.InvariantCulture) != nameToValidate.ToLower(CultureInfo.InvariantCulture))
				{
					toReturn = false;
					errorMessage = "The name is not CLS compliant and/or is not usable as an identifier.";
				}
				else
				{
					// Check if the name is already used in another field:
					bool fieldWasFound = false;
					foreach(TypedListFieldDefinition field in _fields)
					{
						// The comparison includes every field, so the name of a field being
						// renamed counts as taken even when it is unchanged.
						fieldWasFound |= (field.Alias.ToLower(CultureInfo.InvariantCulture)==nameToValidateLower);
					}

					if(fieldWasFound)
					{
						toReturn = false;
						errorMessage = "There is already a field defined with this alias present in the entity.";
					}
				}
			}
			catch
			{
				errorMessage = "The name is not a valid name for a field definition.";
				toReturn = false;
			}
			return toReturn;
		}


		/// <summary>Adds a relation to the typed list based on the overlapping entity alias, called after an entityalias is added to the typed list. 
		/// The function searches the passed in aliasobject's source entity and matches that with the other entities inheritance map. When an overlap is found, a link
		/// is added between this entity and the entity the aliasobject refers to. This is done so user doesn't have to drag-n-drop individual elements in the entities to
		/// set up the initial typed list. Entity A -> Entity B relations are excluded.</summary>
		private void AddRelation(EntityAlias alias)
		{
			// find the entitydefinition for this alias object. 
			foreach(EntityDefinition entityDef in _entityToEntityAliases.Keys)
			{
				// go through the relations (where the entityalias object refers to in endpoint)
				ArrayList relationsWhichLinkToAliasObject = entityDef.HierarchyRelations;
				foreach(EntityRelation eRel in relationsWhichLinkToAliasObject)
				{
					// skip m:n relations as we can't put these in one typed list.
					if(eRel.RelationType==EntityRelationType.ManyToMany)
					{
						continue;
					}
					if(eRel.IsUsedForHierarchy)
					{
						continue;
					}
					if(eRel.RelationIsHidden)
					{
						continue;
					}
					// The relation must end at the new alias's entity or at one of its subtypes.
					// Relations whose end point is some other entity are ignored.
					if(eRel.RelationEndPoint!=alias.AliassedEntity && !eRel.RelationEndPoint.GetSubTypes(true).Contains(alias.AliassedEntity))
					{
						continue;
					}
					// the endpoint of the relation eRel is the same as the AliassedEntity of the EntityAlias object 'alias', so we've
					// found a relation which points to the the EntityAlias alias which can be used to create a relation from the
					// entitydefinition instance which contains the alias with the same name in its array to this alias.
					// Find an alias of the same entity in _relationsInTypedList.
					// First get the alias objects which refer to the entity, also via inheritance
					ArrayList otherAliases = this.GetEntityAliasesForEntity(entityDef);
					EntityAlias otherAlias = null;
					// find an alias which is NOT our newly added alias object!
					foreach(EntityAlias anOtherAlias in otherAliases)
					{
						if(anOtherAlias!=alias)
						{
							otherAlias = anOtherAlias;
							break;
						}
					}
					// found an other alias, use this to create a typedListRelation
					if(otherAlias!=null)
					{
						TypedListRelation newRelation = new TypedListRelation(eRel, otherAlias, alias, JoinHint.None);
						_relationsInTypedList.Add(newRelation);
						newRelation.TypedListRelationChanged += new EventHandler(OnTypedListRelationChanged);
						// only add one relation, no more is needed
						return;
					}
				}
			}
		}


		/// <summary>Resorts the relations in typedlist, so they're sorted in such way, that no item has overlap with an earlier item in the list.</summary>
		private void SortRelations()
		{
			// build a map of all entities in entity aliases, initially empty, and fill it while going through the relations.
			// the first two lines however are always OK to pass as they're the first two entities to use.
			Hashtable overlapTable = new Hashtable(2 * _relationsInTypedList.Count);

			bool breakHere = false;
			int indexToBreakAt = -1;
			
			// Walks the relations in order and grows a set of aliases already reachable from the
			// first relation. Any relation that shares no alias with that set breaks the chain,
			// and the repair pass below starts at that index. Example: with A-B, C-D, B-C the set
			// after A-B is {A,B}; C-D touches neither, so index 1 becomes the break point.
			for(int i = 0; i < _relationsInTypedList.Count; i++)
			{
				TypedListRelation currentRelation = (TypedListRelation)_relationsInTypedList[i];
				// The first relation seeds the set with both of its aliases. An empty relation
				// list never enters the loop and leaves the order as it is.
				if(i==0)
				{
					// first run, just add both entities in the typed list in the map
					overlapTable.Add(currentRelation.AliasStartEntity, null);
					overlapTable.Add(currentRelation.AliasEndEntity, null);
					continue;
				}
				
				// for the other lines, check if the endpoint of the current relation has overlap with the map we're building
				bool startEntityAliasInMap = overlapTable.ContainsKey(currentRelation.AliasStartEntity);
				bool endEntityAliasInMap = overlapTable.ContainsKey(currentRelation.AliasEndEntity);
				
				// if none is in the entity map, we've found a potential breaking point and we should resort. We break here and
				// continue the resorting after the loop.
				breakHere = !startEntityAliasInMap && !endEntityAliasInMap;
				
				if(breakHere)
				{
					indexToBreakAt = i;
					break;
				}
				// no break, which means that we always have overlap, and can therefore add one of the two entities in the typedlistrelation
				// to the map.
				if(!startEntityAliasInMap)
				{
					overlapTable.Add(currentRelation.AliasStartEntity, null);
				}
				else
				{
					overlapTable.Add(currentRelation.AliasEndEntity, null);
				}
			}
			if(breakHere)
			{
				// we need to resort. Walk through the list starting at the index we found as 'out of sync', and resort to find the next one to
				// insert into the map, so the next element we can insert has overlap with the map.
				int indexToStartSearch = indexToBreakAt;
				// The bound is Count-1, so the last relation is never checked itself. It can only
				// be moved by a swap from an earlier index.
				while(indexToStartSearch < _relationsInTypedList.Count-1)
				{
					TypedListRelation currentRelation = (TypedListRelation)_relationsInTypedList[indexToStartSearch];
					// check if this one is OK, if so, move it onward with 1
					bool startEntityAliasInMap = overlapTable.ContainsKey(currentRelation.AliasStartEntity);
					bool endEntityAliasInMap = overlapTable.ContainsKey(currentRelation.AliasEndEntity);
					// A relation at this position that already links to the set stays in place,
					// and the walk moves on by one.
					if(startEntityAliasInMap || endEntityAliasInMap)
					{
						// found the next one, add the one which is not present in the map to the map and go onward with the next one.
						if(!startEntityAliasInMap)
						{
							overlapTable.Add(currentRelation.AliasStartEntity, null);
						}
						else
						{
							overlapTable.Add(currentRelation.AliasEndEntity, null);
						}
						indexToStartSearch++;
						continue;
					}
					else
					{
						// search down the list to find a matching item (ON SWAPWISE) which has overlap with the one in the list. If found, swap the two so
						// the now resorted item is added to the map.
						bool swapped = false;
						for(int searchDownTheList = indexToStartSearch + 1; searchDownTheList < _relationsInTypedList.Count; searchDownTheList++)
						{
							TypedListRelation wannabeRelation = (TypedListRelation)_relationsInTypedList[searchDownTheList];
							// check if this one is OK, if so, switch the elements in _relationsInTypedList so they're in order now.
							startEntityAliasInMap = overlapTable.ContainsKey(wannabeRelation.AliasStartEntity);
							endEntityAliasInMap = overlapTable.ContainsKey(wannabeRelation.AliasEndEntity);
							if(startEntityAliasInMap || endEntityAliasInMap)
							{
								// Found it. Swap the elements, add the found element's entityAliasinstance not in the map in the map and exit the search down the list.
								_relationsInTypedList[indexToStartSearch]=wannabeRelation;
								_relationsInTypedList[searchDownTheList]=currentRelation;
								if(!startEntityAliasInMap)
								{
									overlapTable.Add(wannabeRelation.AliasStartEntity, null);
								}
								else
								{
									overlapTable.Add(wannabeRelation.AliasEndEntity, null);
								}
								// we're done with the currentrelation so we can continue on the other one.
								indexToStartSearch++;
								// If nothing further down links to the set, the remaining
								// relations cannot be joined to it and the search stops.
								swapped = true;
								break;
							}
						}
						if(!swapped)
						{
							break;
						}
					}
				}
			}
		}


		/// <summary>Returns true if the alias exists within the entityalias list, false otherwise</summary>
		/// <param name="alias">alias to check</param>
		/// <returns>true if alias is in the list of entityaliases, false otherwise</returns>
		private bool ContainsAlias(string alias)
		{
			if(alias.Length<=0)
			{
				return false;
			}
			
			bool toReturn = false;
			// EntityAlias is used as key, so we have to check mannually.
			foreach(EntityAlias databaseAlias in _entityAliases.Keys)
			{
				if(databaseAlias.Alias.ToLower(CultureInfo.InvariantCulture)==alias.ToLower(CultureInfo.InvariantCulture))
				{
					toReturn = true;
					break;
				}
			}
			return toReturn;
		}
		

		/// <summary>Checks if every field of the compositionentity is still used somewhere in the typed list. If not, the fields which aren't in use anymore are removed.
		/// This should be called if an entity has been changed.</summary>
		private void CheckFields(EntityDefinition changedEntity)
		{
			// The previous setting is saved and restored afterwards, so a caller who had already
			// suppressed events keeps that suppression. Each RemoveField call here stays silent,
			// and the caller sends a single change notification afterwards.
			bool originalSetting = _surpressEventFiring;
			_surpressEventFiring = true;
			List<TypedListFieldDefinition> toRemove = new List<TypedListFieldDefinition>();
			foreach(TypedListFieldDefinition tlField in _fields)
			{
				// Removes fields of the changed entity whose entity field is no longer in that
				// entity's field collection.
				if(tlField.AliasOfEntity.AliassedEntity==changedEntity && (!changedEntity.Fields.Contains(tlField.Field)))
				{
					toRemove.Add(tlField);
				}
			}
			foreach(TypedListFieldDefinition removeMe in toRemove)
			{
				this.RemoveField(removeMe);
			}
			_surpressEventFiring = originalSetting;
		}
		#endregion
	
	
		#region Event Handling Code
		/// <summary>Event handler hook for when a field has changed.</summary>
		private void OnTypedListFieldDefinitionChanged(object sender, EventArgs e)
		{
			if(!_surpressEventFiring)
			{
				this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListFields);
				this.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListFields);
			}
		}


		/// <summary>Event handler hook for when an entity definition object has  been changed.</summary>
		private void OnEntityDefinitionChanged(object sender, ChangeSignalEventArgs e)
		{
			EntityDefinition changedEntity = (EntityDefinition)sender;
			switch(e.TypeOfChange)
			{
				// Only EntityComplete and EntityFields trigger a field cleanup. Other types of
				// change only update the flag, version and events.
				case ObjectChangeType.EntityComplete:
					// part of an entity changed, check fields
					this.CheckFields(changedEntity);
					this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListComplete);
					break;
				case ObjectChangeType.EntityCore:
					// entity name changed, mark as changed definition and requires redraw.
					this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListCore);
					this.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListCore);
					break;
				case ObjectChangeType.EntityFields:
					this.CheckFields(changedEntity);
					this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListFields);
					break;
				case ObjectChangeType.EntityRelations:
					this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListComplete);
					break;
			}
		}


		/// <summary>Eventhandler hook for when an entitydefinition object we're using in this typed list has been deleted.</summary>
		private void OnEntityMarkedForDeletion(object sender, EventArgs e)
		{
			// Only aliases that can be removed are taken away. If any alias of the entity sits
			// between two relations, RemoveEntity does nothing and the deleted entity stays in the
			// list.
			this.RemoveEntity((EntityDefinition)sender);
		}
	

		/// <summary>Event handler hook for when another custom property is added/removed/changed</summary>
		private void _customProperties_ContentChanged(object sender, EventArgs e)
		{
			this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListCustomProperties);
			this.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListCore);
		}
		
	
		/// <summary>Event handler hook for when a typed list relation is changed</summary>
		private void OnTypedListRelationChanged(object sender, EventArgs e)
		{
			this.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListComplete);
		}
		#endregion
	}
}
