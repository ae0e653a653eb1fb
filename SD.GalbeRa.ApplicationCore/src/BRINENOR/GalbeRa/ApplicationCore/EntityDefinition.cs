using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Resources;
using BRINENOR.GalbeRa.DBDriverCore;
using System.Globalization;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	namespace Entities
	{
		/// <summary>
		/// Serializable class which contains all information about a definition of an entity.
		/// </summary>
		[Serializable]
		public class EntityDefinition : ISerializable, IProjectElement
		{
			#region Events, public indexer
			/// <summary>
			/// Event will fire if one or more of the properties of EntityDefinition changes.
			/// </summary>
			public event ChangeSignalEventHandler EntityDefinitionChanged;

			/// <summary>
			/// Event will fire when the entity is marked for deletion. 
			/// </summary>
			public event EventHandler EntityMarkedForDeletion;

			/// <summary>
			/// Event will fire if one or more of the properties of EntityDefinition changes which requires a redraw.
			/// </summary>
			public event BRINENOR.GalbeRa.ApplicationCore.ChangeSignalEventHandler RedrawRequired;

			/// <summary>
			/// Event will fire when the element is marked for deletion. 
			/// </summary>
			public event EventHandler ElementMarkedForDeletion;
			#endregion

			#region Class Member Declarations
			private EntityFieldsCollection _fields;							// collection of fields containing definition data for fields defined in entity
			private string _name;											// name of the entity
			private IEntityMapTargetElement _target;		// target table/view
			private EntityRelationCollection _relations;					// Collection of relations between this table and other tables and vice versa
			private SortedList _uniqueConstraints;							// lists of unique constraints
			private CustomProperties _customProperties;						// Custom properties set for this entity using a .map file or the GUI
			private FieldsOnRelatedFieldsCollection _fieldsMappedOnRelatedFields;
			private EntityDefinition _superTypeEntity;						// if present, this entity is a subtype of 'superTypeEntity'
			private EntityRelation _relationToSuperTypeEntity;				// if present, the relation to the super type entity
			private Object _discriminatorValue;								// if present, the value used to discriminate TargetPerEntityHierarchy subtypes
			private EntityFieldDefinition _discriminatorField;				// if present, the shared field between all entities in the hierarchy used to discriminate TargetPerEntityHierarchy entities
			private InheritanceHierarchyType _hierarchyType;				// only used by TargetPerEntityHierarchyEntities and TargetPerEntity entities. Indicates the kind of inheritance hierarchy this entity (-tree) is part of.
			private ArrayList _unmappedTargetFields;
			private bool _isAbstract;										// indicates whether hte entity has the IsAbstract state or not.
			private ElementVersion _version;
			private List<string> _additionalNamespaces;
			private List<string> _additionalInterfaces;

			// member variables which don't need serialization
			[NonSerialized]
			private EntityContainer _container;								// container of the definition. Read only through property 'Container'
			[NonSerialized]
			private bool _isChanged;										// if true, some fields within the definition have been changed and the def. has to be saved
			[NonSerialized]
			private Object _tag;											// placeholder. Can be used by anyone for any purpose using the untyped property 'Tag'
			[NonSerialized]
			private Hashtable _relatedEntitiesAndRelations;
			[NonSerialized]
			private bool _dontSetOverrideFlags;
			#endregion

			#region Constructors
			/// <summary>
			/// CLR required constructor for serialization
			/// </summary>
			/// <param name="info">The information.</param>
			/// <param name="context">The context.</param>
			private EntityDefinition(SerializationInfo info, StreamingContext context)
			{
				// Fields that are not serialized are rebuilt here. The related-entity lookup stays
				// empty until PostDeserializationLogic runs.
				_tag = null;
				_relatedEntitiesAndRelations = new Hashtable();

				_fields =(EntityFieldsCollection) info.GetValue("_fields", typeof(EntityFieldsCollection));

				_fieldsMappedOnRelatedFields = (FieldsOnRelatedFieldsCollection)GeneralUtils.InfoGetValue(info, "_fieldsMappedOnRelatedFields", typeof(FieldsOnRelatedFieldsCollection));
				if(_fieldsMappedOnRelatedFields == null)
				{
					_fieldsMappedOnRelatedFields = new FieldsOnRelatedFieldsCollection();
				}
				// The back-reference is not serialized, so it is restored whether the collection
				// was loaded or newly created.
				_fieldsMappedOnRelatedFields.ContainingEntity = this;

				// differences between v1.2 2006 final and 1.2 2007 alpha begins here
				_target = (IEntityMapTargetElement)GeneralUtils.InfoGetValue(info, "_target", typeof(IEntityMapTargetElement));
				// Files without the "_target" entry store the target under "_targetTable" as an
				// IDBTable. It is read from there instead.
				if(_target == null)
				{
					// try to read the table from the 1.2 file.
					_target = (IEntityMapTargetElement)(IDBTable)GeneralUtils.InfoGetValue(info, "_targetTable", typeof(IDBTable));
				}
				// end differences

				_relations = (EntityRelationCollection)info.GetValue("_relations", typeof(EntityRelationCollection));
				_uniqueConstraints = (SortedList)info.GetValue("_uniqueConstraints", typeof(SortedList));
				_name = info.GetString("_name");
				_customProperties = (CustomProperties)GeneralUtils.InfoGetValue(info, "_customProperties", typeof(CustomProperties));
				if(_customProperties == null)
				{
					_customProperties = new CustomProperties();
				}

				// A freshly loaded entity is not dirty. A new entity (see the other constructor)
				// starts dirty.
				_isChanged = false;

				_superTypeEntity = (EntityDefinition)GeneralUtils.InfoGetValue(info, "_superTypeEntity", typeof(EntityDefinition));
				_relationToSuperTypeEntity = (EntityRelation)GeneralUtils.InfoGetValue(info, "_relationToSuperTypeEntity", typeof(EntityRelation));
				_discriminatorValue = GeneralUtils.InfoGetValue(info, "_discriminatorValue", typeof(Object));
				_discriminatorField = (EntityFieldDefinition)GeneralUtils.InfoGetValue(info, "_discriminatorField", typeof(EntityFieldDefinition));
				_hierarchyType = (InheritanceHierarchyType)GeneralUtils.InfoGetInt32(info, "_hierarchyType");
				_unmappedTargetFields = (ArrayList)GeneralUtils.InfoGetValue(info, "_unmappedTargetFields", typeof(ArrayList));
				if(_unmappedTargetFields == null)
				{
					_unmappedTargetFields = new ArrayList();
				}

				_isAbstract = GeneralUtils.InfoGetBoolean(info, "_isAbstract");
				_dontSetOverrideFlags = false;	// don't serialize this one, it's temp only.
				_version = (ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(ElementVersion));
				if(_version == null)
				{
					_version = new ElementVersion();
				}
				_additionalNamespaces = (List<string>)GeneralUtils.InfoGetValue(info, "_additionalNamespaces", typeof(List<string>));
				if(_additionalNamespaces == null)
				{
					_additionalNamespaces = new List<string>();
				}
				_additionalInterfaces = (List<string>)GeneralUtils.InfoGetValue(info, "_additionalInterfaces", typeof(List<string>));
				if(_additionalInterfaces == null)
				{
					_additionalInterfaces = new List<string>();
				}

				// initialize this event, which can't be serialized
				_customProperties.ContentChanged+=new EventHandler(_customProperties_ContentChanged);
			}


			/// <summary>
			/// Initializes a new instance of the <see cref="EntityDefinition"/> class.
			/// </summary>
			/// <param name="name">The name.</param>
			/// <param name="target">The target.</param>
			/// <param name="properties">The properties.</param>
			public EntityDefinition(string name, IEntityMapTargetElement target, ProjectProperties properties)
			{
				_tag = null;

				_fields = new EntityFieldsCollection(this);
				_fieldsMappedOnRelatedFields = new FieldsOnRelatedFieldsCollection(this);
				_fieldsMappedOnRelatedFields.ContentsChanged+=new EventHandler(_fieldsMappedOnRelatedFields_ContentsChanged);
				_target = target;
				_name = name;
				_relations = new EntityRelationCollection();
				_uniqueConstraints = new SortedList();
				_customProperties = new CustomProperties();
				_customProperties.ContentChanged+=new EventHandler(_customProperties_ContentChanged);
				_container = null;
				_isChanged = true;
				_superTypeEntity = null;
				_relationToSuperTypeEntity = null;
				_discriminatorValue = null;
				_discriminatorField = null;
				_hierarchyType = InheritanceHierarchyType.None;
				_unmappedTargetFields = new ArrayList();
				_relatedEntitiesAndRelations = new Hashtable();
				_isAbstract = false;
				_dontSetOverrideFlags = false;
				_version = new ElementVersion();
				_additionalInterfaces = new System.Collections.Generic.List<string>();
				_additionalNamespaces = new System.Collections.Generic.List<string>();
				// populate based on passed in target
				PopulateUsingTargetElement(properties);
			}
			#endregion

			#region Class Methods

			#region Util/Event Handling methods

			public void RecalculateRelatedEntitiesAndRelations()
			{
				_relatedEntitiesAndRelations.Clear();

				// now tie them together and adorn the entities with a feature to update the relation and the entity once it's changed
				foreach(EntityRelation relation in _relations)
				{
					// see if we already have added that entity
					EntityRelationCollection container = null;
					// Relations are grouped by endpoint entity, so a self-relation is grouped
					// under this entity itself.
					if(_relatedEntitiesAndRelations.ContainsKey(relation.RelationEndPoint))
					{
						container = (EntityRelationCollection)_relatedEntitiesAndRelations[relation.RelationEndPoint];
					}
					else
					{
						// ok so far, so create a new container which will hold all relations
						container = new EntityRelationCollection();
						_relatedEntitiesAndRelations.Add(relation.RelationEndPoint, container);
					}
					container.Add(relation);
				}
			}


			/// <summary>
			/// Destructs the hierarchy this entity is part of, if applicable.
			/// </summary>
			public void DestructHierarchy()
			{
				if(!IsInHierarchy)
				{
					return;
				}
				// remove the hierarchy. Call RemoveFromHierarchy on each entity which is a subtype. Note that as dewiring of the events
				// is done, it's NOT the 'IsSubType' status, which will give us the correct list of subtypes. Instead we have to use GetSubTypes()
				ArrayList subTypes = GetSubTypes();
				// Subtypes are dismantled depth first, so leaves leave the hierarchy before their
				// supertypes. GetSubTypes scans the container for entities whose SuperType is this
				// one, so the list is correct even while events are being unwired.
				foreach(EntityDefinition subType in subTypes)
				{
					subType.DestructHierarchy();
				}
				// This runs after the subtypes are handled. While this entity clears its own
				// supertype, its subtypes still see it as in the hierarchy.
				RemoveFromHierarchy();
			}
			
			
			/// <summary>
			/// Gets a list of fields which are good candidates to be used as a hierarchy descriminator field.
			/// </summary>
			/// <returns>An arraylist with EntityFieldDefinition instances which are possible discriminator field candidates.</returns>
			public ArrayList GetDescriminatorFieldCandidates()
			{
				ArrayList toReturn = new ArrayList();

				// An entity already in a hierarchy may only use the root's discriminator, and only
				// in a TargetPerEntityHierarchy. Other hierarchy types give an empty list.
				if(IsInHierarchy)
				{
					// start the hierarchy first. Search for the discriminator field in the hierarchy tree.
					EntityDefinition rootEntity = this.GetRootOfHierarchy();
					if(rootEntity.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy)
					{
						toReturn.Add(rootEntity.DiscriminatorField);
					}
					// return this list.
					return toReturn;
				}
				foreach(EntityFieldDefinition field in _fields)
				{
					// Only non-nullable fields with integral, string, Guid or decimal types
					// qualify. Other types, such as DateTime or Boolean, are never offered.
					if(!field.IsNullable)
					{
						switch(field.DotNetType.UnderlyingSystemType.Name)
						{
							case "Int64":
							case "Int32":
							case "Int16":
							case "Byte":
							case "String":
							case "Guid":
							case "Decimal":
								toReturn.Add(field);
								break;
						}
					}
				}
				// return the list
				return toReturn;
			}

			/// <summary>
			/// Gets all combinations of EntityName/DiscriminatorValue tuples for this hierarchy. 
			/// </summary>
			/// <returns>A hashtable with keys of type string and contains a EntityName/DiscriminatorValue, or null
			/// if this entity isn't part of a hierarchy, or the hierarchy type isn't TargetPerEntityHierarchy</returns>
			public Hashtable GetDiscriminatorValuesForHierarchy()
			{
				if(!IsHierarchyRoot)
				{
					return null;
				}
				// Discriminator values exist only for TargetPerEntityHierarchy, and only the root
				// asks the container. This needs _container to be set.
				if(this.HierarchyType != InheritanceHierarchyType.TargetPerEntityHierarchy)
				{
					return null;
				}
				// get all entities which have this entity as a parent.
				return _container.GetDiscriminatorValuesForTarget(_target);
			}

			/// <summary>
			/// Sets the hide flag for this entity to the value supplied for the specified relation. It also sets the hide flag for the 
			/// mirrored relation in the related entity, if applicable
			/// </summary>
			/// <param name="relation">The relation to set</param>
			/// <param name="thisSideOnly">if true: the relation state will be flipped on this side only.</param>
			/// <param name="doNotSignalRedraw">if true signals of redraw or changed status are not sent.</param>
			/// <param name="value">the new value</param>
			/// <param name="signalOtherSide">Should the other side also have its relation hide flag set</param>
			public void SetHideFlagForRelation(EntityRelation relation, bool thisSideOnly, bool doNotSignalRedraw, bool value, bool signalOtherSide)
			{
				relation.RelationIsHidden = value;
				// Hiding a relation removes fields on related fields that navigate through it,
				// because they can no longer be reached.
				if(value)
				{
					// relation is now hidden. Delete FieldsOnRelatedFields which use this relation
					this.FieldsMappedOnRelatedFields.RemoveFieldsUsingRelation(relation);
				}

				// now mirror. Find the mirrored partner and set the hide flags to the entities there
				EntityRelation realMirroredPartner = null;
				// Partners are found by value equality with a mirrored copy. Here IndexOf is -1
				// when the other entity has no matching relation, and then nothing is mirrored.
				EntityRelation mirroredCopy = relation.CreateMirroredCopy();
				int indexOf = relation.RelationEndPoint.Relations.IndexOf(mirroredCopy);
				if(indexOf >= 0)
				{
					realMirroredPartner = relation.RelationEndPoint.Relations[indexOf];
					if(signalOtherSide)
					{
						// now call the mirror so that its entity sets the right values also, if needed.
						bool field2ValueTemp = realMirroredPartner.RelationIsHidden;
						// With thisSideOnly the partner's value is passed back unchanged, so only
						// this side flips. Otherwise the partner's current value is inverted.
						if(!thisSideOnly)
						{
							// realMirroredPartner is also flipped
							field2ValueTemp = !realMirroredPartner.RelationIsHidden;
						}
						// SignalOtherSide is false on the partner call, so the partner does not
						// call back here. Without that the two sides would recurse without end.
						relation.RelationEndPoint.SetHideFlagForRelation(realMirroredPartner, thisSideOnly, false, field2ValueTemp, false);
					}
				}

				// now check if we have a many:many present which uses this relation. In that case we should also toggle
				// the mirrored many:many one.
				if(relation.RelationType == EntityRelationType.OneToMany)
				{
					for(int i = 0;i<this._relations.Count;i++)
					{
						if(_relations[i].RelationType == EntityRelationType.ManyToMany)
						{
							// many : many! Is relation present in the walk?
							EntityRelation manyToManyinThis = _relations[i];
							int index = manyToManyinThis.RelationsToWalk.IndexOf(relation);
							if(index >= 0)
							{
								// yes, so set the hideflag to the many:many as well.
								if(relation.RelationIsHidden)
								{
									// if hidden, the many:many should be hidden as well.
									manyToManyinThis.RelationIsHidden = true;
								}
								manyToManyinThis.RelationsToWalk[index].RelationIsHidden = relation.RelationIsHidden;

								// now update the mirrored many:many in the other entity
								EntityRelation mirroredManyToManyInOtherEntity = manyToManyinThis.CreateMirroredCopy();
								indexOf = manyToManyinThis.RelationEndPoint.Relations.IndexOf(mirroredManyToManyInOtherEntity);
								// The mirrored many:many is touched only when the direct partner
								// was found, because its new value is taken from that partner's
								// hide state.
								if(indexOf >= 0 && realMirroredPartner != null)
								{
									// found the many:many mirrored in the other entity. also update the flag there, so call the entity 
									// in that many:many's endpoint
									EntityRelation m2mRealPartner = manyToManyinThis.RelationEndPoint.Relations[indexOf];
									bool newValue = m2mRealPartner.RelationIsHidden;
									// The other side's many:many is only ever forced to hidden
									// here and is never unhidden. The walked leg is synced
									// separately below.
									if(!m2mRealPartner.RelationIsHidden && realMirroredPartner.RelationIsHidden)
									{
										// set it hidden as well. Note that we don't test for relation hidden status. This is tested in the called method.
										// it isn't possible to flip the behavior of an entity which is reached through a hidden entity, therefore we can
										// simply test if the mirroredPartner is hidden
										newValue = true;
									}
									// we pass true for 'thisSideOnly' because we're calling the other entity with it.
									manyToManyinThis.RelationEndPoint.SetHideFlagForRelation(m2mRealPartner, true, false, newValue, false);

									// now as well sync the hideflags itself, so walk the relations in each many:many and sync them
									indexOf = m2mRealPartner.RelationsToWalk.IndexOf(realMirroredPartner);
									if(indexOf >= 0)
									{
										m2mRealPartner.RelationsToWalk[indexOf].RelationIsHidden = realMirroredPartner.RelationIsHidden;
										manyToManyinThis.RelationEndPoint.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
									}
								}
							}
						}
					}
				}

				if(!doNotSignalRedraw)
				{
					this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityRelations);
					this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
				}
			}


			/// <summary>
			/// Toggles the hide flag for the specified relations.
			/// </summary>
			/// <param name="relations">The relations.</param>
			/// <param name="thisSideOnly">if true, only this side of the relation will be toggled</param>
			public void ToggleHideFlagForRelations(EntityRelationCollection relations, bool thisSideOnly)
			{
				// create an array with the current hideflags. Toggle if the current hideflags match with the array states. 
				// by doing a flipfest we won't get the correct results, due to the relations between many:many and one:many.
				bool[] currentStates = new bool[relations.Count];
				for(int i = 0;i<relations.Count;i++)
				{
					currentStates[i] = relations[i].RelationIsHidden;
				}

				for(int i = 0;i<relations.Count;i++)
				{
					if(relations[i].RelationIsHidden == currentStates[i])
					{
						// flip it.
						if((relations[i].RelationType != EntityRelationType.ManyToMany) || relations[i].RelationType == EntityRelationType.ManyToMany && !relations[i].RelationIsHidden ||
							(relations[i].RelationType == EntityRelationType.ManyToMany && (!relations[i].RelationsToWalk[0].RelationIsHidden && !relations[i].RelationsToWalk[1].RelationIsHidden)))
						{
							// prevent illegal combinations which will render the ManyToMany null or unusable as a join structure to fetch data.
							SetHideFlagForRelation(relations[i], thisSideOnly,true, !relations[i].RelationIsHidden, true);
						}
					}
				}
				
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityRelations);
				this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
			}

			/// <summary>
			/// Posts the deserialization logic: 
			/// 1. Wire the fields events.
			/// 2. make the fields that did not have a mapping registered
			/// </summary>
			public void PostDeserializationLogic()
			{
				this._fields.PostDeserializationLogic();

				// make UtilizingPropertyNames which are not unique, unique. Do it fi needed
				Hashtable parsedNames = new Hashtable();
				// Loaded utilizing property names are made unique by appending "_" until no
				// earlier relation has the name. For example, two "Orders" become "Orders" and
				// "Orders_". The check is case-sensitive, and relations earlier in the collection
				// keep their names.
				foreach(EntityRelation relation in this._relations)
				{
					string newName = relation.UtilizingPropertyName;
					// make unique. Append '_' until it's unique
					while(parsedNames.ContainsKey(newName))
					{
						newName += "_";
					}
					relation.UtilizingPropertyName = newName;
					parsedNames.Add(newName, null);
				}

				// Field change handlers are not serialized, so each loaded field is subscribed
				// again.
				for(int i = 0;i<this._fields.Count;i++)
				{
					// it's not serialized, so rewire all field's events
					this._fields[i].EntityFieldDefinitionChanged+=new EventHandler(this.OnEntityFieldDefinitionChanged);
				}

				// serialize
				this._fieldsMappedOnRelatedFields.PostDeserializationLogic();
				this._fieldsMappedOnRelatedFields.ContentsChanged += new EventHandler(_fieldsMappedOnRelatedFields_ContentsChanged);

				// Deserialize: ok, this is not serialized, so we'll have to rewire the events internal to this project
				WireRelatedEntityEvents(true, true);

				// This must run after the relations are loaded and their names are made unique,
				// because it groups them by endpoint entity.
				RecalculateRelatedEntitiesAndRelations();
			}


			/// <summary>
			/// GetObjectData for the ISerializable interface
			/// </summary>
			/// <param name="info">The info object</param>
			/// <param name="context">The streaming context</param>
			public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				// _fields
				info.AddValue("_fields", _fields, typeof(EntityFieldsCollection));
				info.AddValue("_target", _target, typeof(IEntityMapTargetElement));
				info.AddValue("_relations", _relations, typeof(EntityRelationCollection));
				info.AddValue("_uniqueConstraints", _uniqueConstraints, typeof(SortedList));
				info.AddValue("_name", _name);
				info.AddValue("_customProperties", _customProperties, typeof(CustomProperties));
				info.AddValue("_fieldsMappedOnRelatedFields", _fieldsMappedOnRelatedFields, typeof(FieldsOnRelatedFieldsCollection));
				info.AddValue("_superTypeEntity", _superTypeEntity, typeof(EntityDefinition));
				info.AddValue("_relationToSuperTypeEntity", _relationToSuperTypeEntity, typeof(EntityRelation));
				info.AddValue("_discriminatorField", _discriminatorField, typeof(EntityFieldDefinition));
				info.AddValue("_discriminatorValue", _discriminatorValue, typeof(Object));
				info.AddValue("_hierarchyType", _hierarchyType, typeof(InheritanceHierarchyType));
				info.AddValue("_unmappedTargetFields", _unmappedTargetFields, typeof(ArrayList));
				info.AddValue("_isAbstract", _isAbstract);
				info.AddValue("_version", _version);
				info.AddValue("_additionalInterfaces", _additionalInterfaces, typeof(System.Collections.Generic.List<string>));
				info.AddValue("_additionalNamespaces", _additionalNamespaces, typeof(System.Collections.Generic.List<string>));
				// 
				_isChanged = false;
			}

			/// <summary>
			/// Called by a subtype to signal this entity (the supertype) has changed
			/// </summary>
			/// <param name="subtype">The subtype which fired the event.</param>
			/// <param name="typeOfChange">The type of change.</param>
			internal void OnSubTypeChanged(EntityDefinition subtype, ObjectChangeType typeOfChange)
			{
				// Only the root has the outside handlers connected, so each change climbs to the
				// root before any event is fired. That event always reports EntityHierarchyData,
				// whatever type of change came in.
				if(this.IsHierarchyRoot)
				{
					// no need to go to a higher level parent, as the root is the one which has the event connected
					this.FireChangedEvent(ObjectChangeType.EntityHierarchyData);
					this.FireRedrawEvent(ObjectChangeType.EntityHierarchyData);
					return;
				}
				try
				{
					_superTypeEntity.OnSubTypeChanged(this, typeOfChange);
				}
				catch
				{
					throw;	// next in line to handle this.
				}
			}


			/// <summary>
			/// Called by a supertype to signal this entity (the subtype) has changed
			/// </summary>
			/// <param name="typeOfChange">The type of change.</param>
			internal void OnSuperTypeChanged(ObjectChangeType typeOfChange)
			{
				// for change types: SetOverrideFlagsForFields, see if we shouldn't do what we're doing here in the field set.
				switch(typeOfChange)
				{
					// In TargetPerEntityHierarchy, fields of this entity that map onto a target
					// field the supertypes already map are unmapped, so that no table column is
					// mapped twice in the tree.
					case ObjectChangeType.EntityFields:
						// update inherited fields if the hierarchy type is targetperentityhierarchy only if they are still
						// the same
						if(this.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy)
						{
							// get the hierarchy target fields of the supertype
							ArrayList superTypeHierarchyTargetFields = this.SuperType.MappedHierarchyTargetFields;
							// get the target fields of our own using MapppedTargetFields and examine these targets and in case the names are
							// the same and not equal in their type, unmap
							ArrayList targetFields = this.MappedTargetFields;
							foreach(IEntityFieldMapTargetElement targetField in targetFields)
							{
								if(superTypeHierarchyTargetFields.Contains(targetField))
								{
									// conflict: unmap the field
									EntityFieldDefinition tempField =  _fields.GetByMappedField(targetField);
									// Events are suppressed because the events fired below cover
									// the whole change.
									UnmapField(tempField, false);
								}
							}
						}
						// set the override flags
						SetOverrideFlagsForFields();
						break;
					case ObjectChangeType.EntityHierarchyData:
						// set the override flags
						SetOverrideFlagsForFields();
						break;
				}

				// After firing its own events, each level passes the change to its direct
				// subtypes, so one call reaches the whole subtree.
				this.FireChangedEvent(ObjectChangeType.EntityHierarchyData);
				this.FireRedrawEvent(ObjectChangeType.EntityHierarchyData);
				// pass it on to my subtypes
				ArrayList subTypes = GetSubTypes();
				foreach(EntityDefinition subtype in subTypes)
				{
					subtype.OnSuperTypeChanged(typeOfChange);
				}
			}


			/// <summary>
			/// Wires the related entiy events. Is called after deserialization
			/// </summary>
			/// <param name="inDeserializationProcess">Set to true if executed as part of the deserialization process</param>
			/// <param name="wireCustomRelationsAlso">Set to true if also custom relations should be wired</param>
			internal void WireRelatedEntityEvents(bool inDeserializationProcess, bool wireCustomRelationsAlso)
			{
				foreach(EntityRelation relation in _relations)
				{
					// Self-relations are never wired, because an entity does not handle its own
					// deletion. CleanUp skips them for the same reason.
					if(relation.RelationEndPoint != this)
					{
						// no custom relation, or custom relation with argument to wire custom relations also to true
						if(!relation.IsCustomRelation || wireCustomRelationsAlso)
						{
							relation.RelationEndPoint.EntityMarkedForDeletion += new EventHandler(OnRelatedEntityMarkedForDeletion);
							// After deserialization both sides are rewired by this call on each
							// entity. Otherwise the related entity is asked to subscribe back to
							// this one.
							if(!inDeserializationProcess)
							{
								// if not in deserialization process, an event isn't wired, within relatedEntity which isn't serialized, so
								// call the rewire method in the relation.RelationEndPoint instance
								relation.RelationEndPoint.RewireEventsWithRelatedEntity(this);
							}
						}
					}
				}
			}


			/// <summary>
			/// Removes the event handler for the passed in relatedEntity
			/// </summary>
			/// <param name="relatedEntity"></param>
			internal void DewireRelatedEntity(EntityDefinition relatedEntity)
			{
				// remove it from our events as well, if it's not the same
				if(relatedEntity != this)
				{
					relatedEntity.EntityMarkedForDeletion -= new EventHandler(OnRelatedEntityMarkedForDeletion);
				}
			}


			/// <summary>
			/// Removes the event handlers for all related entities
			/// </summary>
			/// <param name="preserveCustomRelations">if true, entities related through custom relations stay wired</param>
			internal void DewireAllRelatedEntities(bool preserveCustomRelations)
			{
				// remove it from our events as well, if it's not the same
				for(int i = 0; i < _relations.Count; i++)
				{
					// With preserveCustomRelations, entities reached only through custom relations
					// stay subscribed to deletion events.
					if(!_relations[i].IsCustomRelation || !preserveCustomRelations)
					{
						DewireRelatedEntity(_relations[i].RelationEndPoint);
					}
				}
			}


			/// <summary>
			/// Rewires the events of the containing entities for this instance. REwiring is necessary after a copy cycle of one or more entity
			/// definition instances is send through the .net binary formatter. 
			/// </summary>
			/// <param name="relatedEntity">The related entity.</param>
			private void RewireEventsWithRelatedEntity(EntityDefinition relatedEntity)
			{
				// rewire it
				if(relatedEntity != this)
				{
					relatedEntity.EntityMarkedForDeletion += new EventHandler(OnRelatedEntityMarkedForDeletion);
				}
			}

			#endregion


			#region Field, constraint, custom properties handling methods
			/// <summary>
			/// field mapping routine used by populate s
			/// </summary>
			/// <param name="targetFields">the targetfields to map</param>
			public void MapFields(ArrayList targetFields, ProjectProperties properties)
			{
				// An empty list returns before any signal is sent, so mapping nothing does not
				// mark the entity as changed.
				if(targetFields.Count == 0)
				{
					return;
				}
				foreach(IEntityFieldMapTargetElement currentTargetField in targetFields) 
				{
					// create and add new fielddefinition object for the target field
					MapField(currentTargetField, properties);
				}

				// indicate the mapping has occurred
				this.MarkEntityDefinitionAsChangedToSubTypes(ObjectChangeType.EntityFields);
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityFields);
				this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityFields);
			}


			/// <summary>
			/// Creates an EntityFieldDefinition instance for the targetfield and adds it to the EntityFieldDefinitions collection,
			/// as well as creates the unique constraints entries.
			/// </summary>
			/// <param name="targetField">Target field to map</param>
			/// <param name="properties">The properties.</param>
			/// <returns>the created EntityFieldDefinition instance after it's added to the collection already</returns>
			public EntityFieldDefinition MapField(IEntityFieldMapTargetElement targetField, ProjectProperties properties)
			{
				// Fallback position when no existing field has an ordinal position at or above the
				// new one. It is the zero-based ordinal, so it can go past the current count. For
				// example, with two fields and ordinal 7 it becomes 6, which is at least Count, so
				// the field is appended.
				int iJ = targetField.OrdinalPosition-1;
				// determind the place in the collection where to map the field. This is determined by the ordinal position
				// of the field.
				for(int i = 0; i<_fields.Count;i++)
				{
					EntityFieldDefinition def = _fields[i];
					// The new field goes before the first field whose target ordinal is the same
					// or higher. For example, with fields at ordinals 1, 2 and 5, a new ordinal 3
					// is inserted at index 2. This keeps _fields in database column order.
					if(def.MappedField.OrdinalPosition>=targetField.OrdinalPosition)
					{
						// this is the right position based on the targetfield ordinal position
						iJ = i;
						// exit loop
						break;
					}
				}

				// if the position is lower than 0, assume position 0.
				if(iJ<0)
				{
					iJ = 0;
				}
				// if the position is larger than the field count, append.
				bool appendAtTheEnd = false;
				if(iJ >= _fields.Count)
				{
					appendAtTheEnd = true;
				}

				// create the new entity field
				EntityFieldDefinition newField = CreateNewField(targetField, iJ, properties);

				// append if necessary, otherwise insert at computed position
				if(appendAtTheEnd)
				{
					_fields.Add(newField);
				}
				else
				{
					_fields.Insert(iJ, newField);
				}
				// Insert and Add shift later fields, so each field's stored index is renumbered to
				// match its position in the collection.
				_fields.FixIndexes();

				// add these field object to the container class which handles unique constraints:
				// see if there are unique constraints for this field. If so, add it to 
				// the table's container as well and update the entry in the _uniqueConstraints hashtable as well
				AddFieldToUniqueConstraint(newField);

				// also fire the entity changed event, so subscribers subscribed to change events of this entity instance are kept up-to-date.
				newField.EntityFieldDefinitionChanged+=new EventHandler( OnEntityFieldDefinitionChanged);

				// If a field that was unmapped earlier is mapped again, it must leave the unmapped
				// list, or it would show as both mapped and unmapped.
				if(_unmappedTargetFields.Contains(targetField))
				{
					this._unmappedTargetFields.Remove(targetField);
				}

				// if we have a parent container, scan the container again for new constructed relations because of this
				// new column in the mapping
				if(_container!=null)
				{
					// construct the relations for this entity again
					_container.ConstructRelations(this, 0);

					// if auto-assigning type converters is on, assign a type converter now
					if(properties.AutoAssignTypeConverterToNewField)
					{
						newField.SetTypeConverter(_container.ContainingProject.FindMatchingTypeConverter(targetField.TypeDefinition));
					}

					// set the override flags for fields, as we could have alter the status of the entity
					this.SetOverrideFlagsForFields();
				}

				// set GenerateAsNullableOfT flag
				newField.GenerateAsNullableOfT = properties.GenerateNullableFieldsAsNullableTypes;
				return newField;
			}


			/// <summary>
			/// Maps a new targetfield on an existing field
			/// </summary>
			/// <param name="targetField">the new target field</param>
			/// <param name="existingField">the existing field to use for remapping</param>
			/// <param name="autoGeneratedIdentityFieldValues">true if the field definition instance should be flagged as requiring autogenerated identity values
			/// is this field is an identity field or child of one</param>
			/// <returns>the entityFieldDefinition with the mapping</returns>
			public EntityFieldDefinition MapField(IEntityFieldMapTargetElement targetField, EntityFieldDefinition existingField, bool autoGeneratedIdentityFieldValues)
			{
				// this is sufficent
				existingField.SetNewMappedField(targetField, autoGeneratedIdentityFieldValues);

				// if auto-assigning type converters is on, assign a type converter now
				if(_container.ContainingProject.Properties.AutoAssignTypeConverterToNewField)
				{
					existingField.SetTypeConverter(_container.ContainingProject.FindMatchingTypeConverter(targetField.TypeDefinition));
				}
				return existingField;
			}



			/// <summary>
			/// Checks if the hierarchy can be destructed
			/// </summary>
			/// <returns>true if the hierarchy can be destructed, false otherwise</returns>
			public bool CheckIfHierarchyCanBeDestructedFromThisEntity()
			{
				// for each candidate target, we have to check if a destruction would yield to typed lists being

				// not valid anymore. We therefore check if currently this entity is used in a typed list. If that's the
				// case, we don't have to search further, as that typed list is invalidated.
				if(!this.IsInHierarchy)
				{
					return true;
				}

				// first get the list of all subtypes. If this list returns 0 items, there is no need to continue as
				// it results in the same check as above, but with the candidate as this entity.
				ArrayList subTypes = GetSubTypes();
				// The check fails if this entity or any subtype at any depth is used in a typed
				// list. Each subtype repeats the check for its own subtypes.
				bool ok = !_container.ContainingProject.TypedLists.ContainsTypedListWithEntity(this);
				if(ok)
				{
					// for each subType in this hierarchy, check if the hierarchy can be destructed from that subtype as well
					foreach(EntityDefinition subType in subTypes)
					{
						// combine the results: as soon as one of the subtypes fails, the result is false
						ok &= subType.CheckIfHierarchyCanBeDestructedFromThisEntity();
						if(!ok)
						{
							break;
						}
					}
				}
				// we're done
				return ok;
			}


			/// <summary>
			/// Determines whether the passed in field can be unmapped, without the database structure
			/// making the mapping unfunctional
			/// </summary>
			/// <param name="field">The field.</param>
			/// <returns>true if the field can be safely de-mapped, false otherwise</returns>
			public bool CheckIfFieldCanBeUnmapped(EntityFieldDefinition field)
			{
				bool ok = true;

				// if field is pk field, do not unmap
				if(field.IsPrimaryKeyField)
				{
					// can't unmap pk
					return false;
				}

				// look up if the field is the discriminator field of a hierarchy
				if(this.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy)
				{
					EntityDefinition theRoot = this.GetRootOfHierarchy();
					// In TargetPerEntityHierarchy only the root may hold the discriminator field.
					// Finding it on a non-root entity is an internal inconsistency, and an
					// exception is thrown.
					if(_discriminatorField == field && theRoot != this)
					{
						throw new InternalErrorException("CheckIfFieldCanBeUnmapped", "EntityDefinition", "Discriminator field has been set but this entity (" + _name + ") isn't the root of a hierarchy!");
					}
					// The discriminator field of the hierarchy can never be unmapped.
					if(theRoot.DiscriminatorField == field)
					{
						return false;
					}
				}

				// get the list of subtypes, we need a list of instances in the collection.
				ArrayList subTypes = this.GetSubTypes();

				// get a list of relations this field is mapped onto
				EntityRelationCollection relations = _container.GetRelationsFieldParticipatesIn(field);

				foreach(EntityRelation relation in relations)
				{
					// if one of the sides are a subtype of this entity, exit, we can't. Regardless of utilizing properties which are visible / hidden
					// because they're mapped on this field!
					if((relation.RelationStartPoint != this && subTypes.Contains(relation.RelationStartPoint)) ||
						(relation.RelationEndPoint != this && subTypes.Contains(relation.RelationEndPoint)))
					{
						ok = false;
						break;
					}
				}

				EntityRelationCollection relationsToDelete = new EntityRelationCollection();
				EntityRelationCollection referencingTypedLists = new EntityRelationCollection();
				// check if one or more of the relations cause a typed list to be corrupt when they're deleted, as they're used by the list. If
				// that's the case, don't allow field removal, as it will cause the destruction of the relation, which will break a list
				_container.ContainingProject.TypedLists.DetermineRelationsInTypedLists(relations, ref relationsToDelete, ref referencingTypedLists);
				// Unmapping a field removes every relation it takes part in. Any such relation
				// used by a typed list therefore blocks the unmap.
				if(relationsToDelete.Count > 0)
				{
					return false;
				}
				// additional check. If hierarchy is type-per-entity, we can't unmap all fields as entities have to map
				// onto dbtable fields. 
				if(this.HierarchyType == InheritanceHierarchyType.TargetPerEntity)
				{
					// check if we're not going to unmap a field which is used within a hierarchy in the related entity.
					// If we do, ok is false.
					foreach(EntityRelation relation in relations)
					{
						// In TargetPerEntity, a field in a relation that carries the inheritance
						// link must stay mapped, or the subtype could not join to its supertype.
						if(relation.IsUsedForHierarchy)
						{
							ok = false;
							break;
						}
					}
					// we're done, ok will be returned.
				}
				return ok;
			}

			/// <summary>
			/// Removes the specified field from the entity definition, including all relations in the container.
			/// </summary>
			/// <param name="field">Field to unmap</param>
			public void UnmapField(EntityFieldDefinition field)
			{
				UnmapField(field, true);
			}
			
			
			/// <summary>
			/// Removes the specified field from the entity definition, including all relations in the container.
			/// </summary>
			/// <param name="field">Field to unmap</param>
			/// <param name="fireEvents">If true, the relevant events are fired within this call, otherwise not.</param>
			private void UnmapField(EntityFieldDefinition field, bool fireEvents)
			{
				// field : remove all fields in all relations in which 'field' participates and all unique constraints using the field
				// and finally removing the field from _fields.
				// get all relations
				Hashtable collectedRelations = null;
				// Relations are gathered from the container for this entity and each related
				// entity. Relations on both sides that use the field can then be removed.
				_container.GetRelatedEntities(this, out collectedRelations);
				// now all relations are present in EntityRelationCollection objects in the hashtable.
				// create a singular EntityRelationCollection to hold all of them
				EntityRelationCollection allRelations = new EntityRelationCollection();
				foreach(EntityRelationCollection container in collectedRelations.Values)
				{
					allRelations.AddRange(container);
				}

				// select the relations that contain the field
				EntityRelationCollection relationsWithField = allRelations.GetRelationsWithField(field, true);

				// next, examine the unique constraints to see if the field is member of them.
				ArrayList constraintListsWithField = new ArrayList();
				// Constraint keys are collected first and removed later. Removing inside the loop
				// would change the SortedList while it is being enumerated.
				foreach(DictionaryEntry entry in _uniqueConstraints)
				{
					if(((ArrayList)entry.Value).Contains(field))
					{
						constraintListsWithField.Add(entry.Key);
					}
				}

				// register the target field as unmapped
				_unmappedTargetFields.Add(field.MappedField);
				// Remove the field from thef ields collection
				_fields.Remove(field);
				_fields.FixIndexes();

				// create a list of entities for which fields are needed to be removed
				ArrayList entitiesToFireEventAt = new ArrayList();
				// remove the relations with this field in it
				// ( by design we never remove the fields only, remove the complete relation)
				foreach(EntityRelation relation in relationsWithField)
				{
					// first remove all FieldsMappedOnRelatedFields which are mapped on this relation, the removal routine checks
					// whether the NavigatorMember relation isn't being used by another fieldonrelatedfield.
					relation.RelationStartPoint.FieldsMappedOnRelatedFields.RemoveFieldsUsingRelation(relation);

					// now remove the relation
					_container.RemoveEntityRelation(relation, ref entitiesToFireEventAt);
				}

				foreach(object uniqueConstraint in constraintListsWithField)
				{
					// Any unique constraint that contains the field is dropped as a whole, even
					// when it has other fields.
					_uniqueConstraints.Remove(uniqueConstraint);
				}

				// remove the FieldsOnRelatedFields which use this field as the RelatedEntityField
				foreach(EntityDefinition entity in collectedRelations.Keys)
				{
					entity.FieldsMappedOnRelatedFields.RemoveFieldsMappedOnRelatedField(field);
				}

				// ok done
				if(fireEvents)
				{
					// also fire that the editing has changed
					this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityComplete);
					this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityComplete);

					// fire relation updates to the indicated entities
					foreach(EntityDefinition entity in entitiesToFireEventAt)
					{
						entity.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityRelations);
						entity.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
					}
				}
			}

			#endregion
	

			/// <summary>
			/// Cleans up this instance by removing events and internal objects used within its methods.
			/// </summary>
			public void CleanUp()
			{
				// break events of the fields with this instance
				for(int i = 0; i<_fields.Count;i++)
				{
					_fields[i].EntityFieldDefinitionChanged-=new EventHandler(this.OnEntityFieldDefinitionChanged);
				}

				// clean up all relations
				for(int i = 0; i < _relations.Count; i++)
				{
					// Self-relations were never subscribed (see WireRelatedEntityEvents), so they
					// are skipped.
					if(_relations[i].RelationStartPoint != _relations[i].RelationEndPoint)
					{
						_relations[i].RelationEndPoint.EntityMarkedForDeletion -= new EventHandler(OnRelatedEntityMarkedForDeletion);
					}
				}

				// clear the unique contraints list
				_uniqueConstraints.Clear();

				// destroy the field internal structures
				_fields.ResetInternalStructures();

				// clear relations
				_relations.Clear();

				// clear fields
				_fields.Clear();
				
				// remove the reference to the target
				_target = null;
			}
			

			/// <summary>
			/// Checks if there is a unique onstraint in the target formed by the fields passed in. The order of the fields
			/// is not taken into consideration, though. If a hierarchy is present, the fields can come from other entities
			/// in the hierarchy. 
			/// </summary>
			/// <param name="fields">List with EntityFieldDefinition instances</param>
			/// <returns>true if there's an unique constraint in the target made up of the fields passed in, false otherwise</returns>
			public bool HasUniqueConstraintFormedByFields(ArrayList fields)
			{
				// check if it's legal that we're searching the collection
				if(fields.Count<=0)
				{
					return false;
				}
				// The first field's owning entity decides the search. When it belongs to another
				// entity in the hierarchy, that entity is searched, and every field must also
				// belong to this entity's hierarchy fields.
				EntityDefinition parentEntity = ((EntityFieldDefinition)(fields[0])).ContainingEntity;
				if(IsInHierarchy && parentEntity != this)
				{
					// if parentEntity isn't equal to this, see if we're dealing with a hierarchy, and if so, search the parent
					// with the full list of fields in the hierarchy.
					bool ok = parentEntity.HasUniqueConstraintFormedByFields(fields);
					// check if the fields are known to us, if not, exit the loop because it's obvious that the fields don't belong to the
					// complete hierarchy.
					ArrayList hierarchyFields = this.HierarchyFields;
					foreach(EntityFieldDefinition field in fields)
					{
						ok &= hierarchyFields.Contains(field);
						if(!ok)
						{
							break;
						}
					}
					return ok;
				}
				else
				{
					bool found = false;
					// _uniqueConstraints contains list of lists of fields, where each list is a unique constraint.
					// iterate over all available lists 
					for(int i = 0; i<this._uniqueConstraints.Count;i++)
					{
						ArrayList currentConstraintList = (ArrayList)this._uniqueConstraints.GetByIndex(i);
						// examine list if count is equal to given count, we don't have to search further if
						// the lists are not of the same size
						if(currentConstraintList.Count == fields.Count)
						{
							// same amount of fields, so now examine if all the list items are the same as the fields passed in
							// fields count should be > 0 to prevent dirty comparison issues, as we allow null lists as input.
							bool examineListResult = fields.Count>0;
							for(int j = 0; j<fields.Count;j++)
							{
								// every field passed in has to be part of the constraint list
								examineListResult &= currentConstraintList.Contains(fields[j]);
							}
							// check if the result started out with an empty list or not
							if(examineListResult)
							{
								// ok, we've got input and it's found.
								found = true;
								break;
							}
						}
					}
					return found;
				}
			}


			/// <summary>
			/// Checks if the passed in fieldname is valid, unique and CLS compliant and otherwise returns an apt error message. It adheres to 
			/// the global project settings.
			/// </summary>
			/// <param name="nameToValidate">Field name to validate</param>
			/// <param name="errorMessage">In case of an error, a more verbose description is placed here.</param>
			/// <param name="clsCompliantVersion">a cls compliant version of the input.</param>
			/// <returns>true if ok, false otherwise</returns>
			public bool ValidateFieldName(string nameToValidate, ref string errorMessage, ref string clsCompliantVersion)
			{
				// This overload needs _container to be set, because it reads the project
				// properties through it.
				return this.ValidateFieldName(nameToValidate, ref errorMessage, ref clsCompliantVersion, _container.ContainingProject.Properties);
			}
			
			
			/// <summary>
			/// Checks if the passed in fieldname is valid, unique and CLS compliant and otherwise returns an apt error message.
			/// </summary>
			/// <param name="nameToValidate">Field name to validate</param>
			/// <param name="errorMessage">In case of an error, a more verbose description is placed here.</param>
			/// <param name="clsCompliantVersion">a cls compliant version of the input.</param>
			/// <param name="properties">The properties.</param>
			/// <returns>true if ok, false otherwise</returns>
			public bool ValidateFieldName(string nameToValidate, ref string errorMessage, ref string clsCompliantVersion, ProjectProperties properties)
			{
				// check the fieldname and do it with try/catch because the exception might not have an error message we want to show as it's a 
				// standard error message, which is constructed for visual studio.net. We want to show a more user usable version
				try
				{
					bool ok = true;

					// check if the name is CLS compliantized to the project settings
					clsCompliantVersion = GeneralUtils.MakeCLSCompliantName(nameToValidate, true, properties.MakeElementNamePascalCasing && properties.EnforcePascalCasingAlways, properties.RemoveUnderscoresFromElementName);

					// this should be ok (syntax) . now see if the name is usable at the caller's codepoint
					string clsCompliantNameLower = clsCompliantVersion.ToLower(CultureInfo.InvariantCulture);
					// The check is case-insensitive, so a name passes when compliantizing changes
					// only its casing. Any other change, such as a removed underscore or space,
					// rejects the name instead of silently renaming it.
					if(clsCompliantVersion.ToLower(CultureInfo.InvariantCulture) != nameToValidate.ToLower(CultureInfo.InvariantCulture))
					{
						// cls compliant version differs from the original, so not good name.
						ok = false;

						// Don't report back the create error, as we can't report both. Previous implementation reported back the compliantized version
						// but this resulted in often surprising results, as often the compliantized version was checked but the error showed the
						// compliantized version and not the original (as it's desired, to avoid going back and forth between 
						// compliantized/noncomp.). Options could an additional out param which is filled with the compliantized version, in the case
						// of the EntityPanel, but as we don't want to alter the interfaces right now, we leave it for now.
						errorMessage = "The name is not CLS compliant and/or is not usable as an identifier.\nThis can be caused by the fact RemoveUnderscoresFromElementName is set to true in the project properties.";
					}
					else
					{
						bool nameContainsField = false;
						// loop through all identifier lists to see if this name is already taken in the context of this entity
						foreach(EntityFieldDefinition field in this._fields)
						{
							// Field names, relation utilizing property names and fields on related
							// fields share one namespace. A clash with any of them rejects the
							// name, and comparisons ignore case.
							nameContainsField |= (field.FieldName.ToLower(CultureInfo.InvariantCulture) == clsCompliantNameLower);
						}
						foreach(EntityRelation relation in this._relations)
						{
							nameContainsField |= (relation.UtilizingPropertyName.ToLower(CultureInfo.InvariantCulture) == clsCompliantNameLower);
						}
						foreach(FieldOnRelatedFieldDefinition fieldOnRelatedField in this._fieldsMappedOnRelatedFields)
						{
							nameContainsField |= (fieldOnRelatedField.FieldName.ToLower(CultureInfo.InvariantCulture) == clsCompliantNameLower);
						}

						if(nameContainsField)
						{
							ok = false;
							errorMessage = "There is already a field defined with this name present in the Entity.";
						}
					}
					return ok;
				}
				catch
				{
					// doesn't matter what's happening, it failed so do not use this name.
					errorMessage = "The name is not a valid name for a field definition.";
					return false;
				}
			}

			/// <summary>
			/// Creates a unique utilizing property name for the new relation passed in. This call does not
			/// add the relation to a collection, as it would cause the underlying name to be unique for ever.
			/// </summary>
			/// <param name="newRelation">Relation to create the name utilizing property for.</param>
			/// <param name="properties">The properties.</param>
			/// <returns>A valid unique utilizing property name for the new relation</returns>
			public string CreateUniqueUtilizingPropertyName(EntityRelation newRelation, ProjectProperties properties)
			{
				Hashtable takenNames = new Hashtable();
				return CreateUniqueUtilizingPropertyName(newRelation, properties, ref takenNames);
			}
			
			
			/// <summary>
			/// Creates a unique utilizing property name for the new relation passed in. This call does not
			/// add the relation to a collection, as it would cause the underlying name to be unique for ever.
			/// </summary>
			/// <param name="newRelation">Relation to create the name utilizing property for.</param>
			/// <param name="properties">The properties.</param>
			/// <param name="takenNames">Hashtable which contains names already taken: if a new name for a relation is generated, it should not equal any of the
			/// names already used by other utilizing properties. Hashtable key is the name regardless of case</param>
			/// <returns>A valid unique utilizing property name for the new relation</returns>
			public string CreateUniqueUtilizingPropertyName(EntityRelation newRelation, ProjectProperties properties, ref Hashtable takenNames)
			{
				string baseForRelation = GeneralUtils.CreateUtilizingPropertyName(newRelation, properties);

				string error="", clsCompliantVersion="";

				// test it: it could be existing, do it in a while, so indexing happens until it's unique
				bool ok = ValidateFieldName(baseForRelation, ref error, ref clsCompliantVersion);
				baseForRelation = clsCompliantVersion;
				// The loop ends only when the name validates and is not taken yet. Each pass
				// appends one underscore to the last compliant form, so "Orders" becomes
				// "Orders_", then "Orders__", and so on. TakenNames is an ordinary Hashtable, so
				// its keys match case-sensitively. When underscores are removed from names, a
				// number is appended to the first compliant form instead.
				string baseName = clsCompliantVersion;
				int counter = 1;
				while((!ok) || ((ok)&&(takenNames.ContainsKey(clsCompliantVersion))))
				{
					baseForRelation = properties.RemoveUnderscoresFromElementName ? baseName + (counter++).ToString(CultureInfo.InvariantCulture) : clsCompliantVersion+"_";
					ok = ValidateFieldName(baseForRelation, ref error, ref clsCompliantVersion);
				}

				// add the name to taken name list, so if called again, we don't get the same name.
				takenNames.Add(baseForRelation, null);
				return baseForRelation;
			}

			#region Become root/subtype/etc. of hierarchy methods

			/// <summary>
			/// Marks the entity definition as changed.
			/// </summary>
			/// <param name="typeOfChange">The type of change.</param>
			public void MarkEntityDefinitionAsChanged(ObjectChangeType typeOfChange)
			{
				_isChanged = true;

				// when an entitydefinition is changed, it's mark as changed, a compilation should follow
				_version.MarkAsChanged();

				// fire the entitydefinitionchanged event
				FireChangedEvent(typeOfChange);

				// also mark the super type as changed, so the supertype is aware of its subtype status!
				MarkEntityDefinitionAsChangedToSuperType(typeOfChange);

				// also mark the subtypes as changed
				MarkEntityDefinitionAsChangedToSubTypes(typeOfChange);
			}
			
			
			/// <summary>
			/// Makes this entity a root of a new TargetPerEntity hierarchy. 
			/// </summary>
			public void MakeRootOfHierarchy()
			{
				// A TargetPerEntity root has no supertype, so an existing inheritance relation is
				// released on both sides first.
				if(_relationToSuperTypeEntity != null)
				{
					RemoveRelationFromHierarchy(_relationToSuperTypeEntity);
					_relationToSuperTypeEntity = null;
				}
				_superTypeEntity = null;

				_discriminatorField = null;
				_discriminatorValue = null;
				_hierarchyType = InheritanceHierarchyType.TargetPerEntity;
				
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityHierarchyData);
			}

			
			/// <summary>
			/// Makes this entity a root of a new TargetPerEntityHierarchyHierarchy
			/// </summary>
			/// <param name="discriminatorValue">The discriminator value which is used in the query predicate if using this entity or a subtype for data retrieval</param>
			/// <param name="discriminatorField">The discriminator field. This field has to be an existing field in this entity definition.</param>
			public void MakeRootOfHierarchy(Object discriminatorValue, EntityFieldDefinition discriminatorField)
			{
				// check typelegality of discriminator field and value
				// get the value of the field and see if that matches in type with the object passed in
				// As the event handlers are not yet setup, use the contained field's type instead of 
				// determining the target field's type.
				if(!discriminatorField.DotNetType.Equals(discriminatorValue.GetType()))
				{
					throw new InternalArgumentErrorException("MakeRootOfHierarchy", "EntityDefinition", "discriminatorValue is not of the type of the DiscriminatorField: '" + discriminatorField.DotNetType.ToString()+"'", "discriminatorValue");
				}
				// end of type check

				// first make sure we remove ourselves from the relation/entity we are a subtype of in the super type entity.
				if(_relationToSuperTypeEntity != null)
				{
					this.RemoveRelationFromHierarchy(_relationToSuperTypeEntity);
					_relationToSuperTypeEntity = null;
				}
				_superTypeEntity = null;

				// now we are sure we won't break things there, proceed with initializing ourselves as the root of a new hierarchy.
				_discriminatorField = discriminatorField;
				// The discriminator field is set read-only once the entity becomes a root.
				discriminatorField.IsReadOnly = true;
				_discriminatorValue = discriminatorValue;
				_hierarchyType = InheritanceHierarchyType.TargetPerEntityHierarchy;

				// As we're now the root, unmap all fields in our entity which are mapped initially, as the subtypes will take over that role
				// see which fields qualify.
				ArrayList fieldsToUnmap = new ArrayList();
				// Nullable fields that take part in no relation are collected first and unmapped
				// afterwards, because UnmapField changes _fields. Non-nullable and relation fields
				// stay on the root.
				foreach(EntityFieldDefinition field in _fields)
				{
					if(field.MappedFieldIsNullable && this._relations.GetRelationsWithField(field, true).Count <= 0)
					{
						fieldsToUnmap.Add(field);
					}
				}

				foreach(EntityFieldDefinition field in fieldsToUnmap)
				{
					UnmapField(field, false);
				}
				_fields.FixIndexes();

				// signal we've changed
				MarkEntityDefinitionAsChanged(ObjectChangeType.EntityHierarchyData);
			}

			
			/// <summary>
			/// Removes the defined entity fromthe hierarchy it's a member of. Also fixes its subtypes hierarchy (if available) by unmapping fields which were unmapped by
			/// the supertype, but are still defined in the 1:1 subtypes.
			/// </summary>
			public void RemoveFromHierarchy()
			{
				if(this._relationToSuperTypeEntity != null)
				{
					this.RemoveRelationFromHierarchy(this._relationToSuperTypeEntity);
					this._relationToSuperTypeEntity = null;
				}
				EntityDefinition oldParent = this._superTypeEntity;
				this._superTypeEntity = null;
				this._discriminatorField = null;
				this._discriminatorValue = null;
				this._hierarchyType = InheritanceHierarchyType.None;

				// Override state is reset, because outside a hierarchy there is nothing to
				// override.
				foreach(EntityFieldDefinition field in _fields)
				{
					field.ResetOverridenCounter();
					field.Overrides = false;
				}
				this._isAbstract = false;
				
				// fix the subtypes in the hierarchy. This is done by synching this entity with its (new status)
				this.MarkEntityDefinitionAsChangedToSubTypes(ObjectChangeType.EntityHierarchyData);
				// fix the supertype in the hierarchy. This is done by synching the super type with this entity (new status)
				this.MarkEntityDefinitionAsChangedToSuperType(ObjectChangeType.EntityHierarchyData, oldParent);

				// and change the complete entity
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityComplete);
				MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityComplete);
			}

			
			/// <summary>
			/// Sets the super type for a TargetPerEntityHierarchy hierarchy.
			/// </summary>
			/// <param name="supertype">The supertype to make the super type entity.</param>
			/// <param name="discriminatorFieldValue">The discriminator field value to use for logic in a hierarchy member fetch.</param>
			public void SetSuperTypeEntity(EntityDefinition supertype, Object discriminatorFieldValue)
			{
				if(this.IsInHierarchy)
				{
					// this entity is already in a hierarchy, so exit nicely
					throw new InternalErrorException("SetSuperTypeEntity", "EntityDefinition", "This entity is already in a hierarchy and can't be made a subtype of an entity using this routine.");
				}
				// check typelegality of discriminator field and value
				if(supertype == null)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "supertype can't be null", "supertype");
				}

				// GetRootOfHierarchy returns null for an entity that is not in a hierarchy. This
				// rejects a supertype that has no hierarchy yet.
				EntityDefinition rootEntity = supertype.GetRootOfHierarchy();
				if(rootEntity == null)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "supertype isn't part of a hierarchy", "supertype");
				}

				if(discriminatorFieldValue == null)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "discriminatorFieldValue can't be null", "discriminatorFieldValue");
				}

				if(rootEntity.HierarchyType != InheritanceHierarchyType.TargetPerEntityHierarchy)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "The hierarchy type supertype is in is not TargetPerEntityHierarchy", "supertype");
				}

				if(supertype == this)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "supertype can't be this entity ("+this._name+")", "supertype");
				}

				// get the value of the field and see if that matches in type with the object passed in
				// As the event handlers are not yet setup, use the contained field's type instead of 
				// determining the target field's type.
				if(!rootEntity.DiscriminatorField.DotNetType.Equals(discriminatorFieldValue.GetType()))
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", String.Format("discriminatorFieldValue is of a different type ({0}) than the discriminator field of this hierarchy ({1}, {2})", discriminatorFieldValue.GetType().ToString(), rootEntity.DiscriminatorField.FieldName, rootEntity.DiscriminatorField.DotNetType.ToString()), "discriminatorFieldValue");
				}
				// end of the type checks
				this._hierarchyType = InheritanceHierarchyType.None;
				this._relationToSuperTypeEntity = null;
				this._discriminatorField = null;
				this._discriminatorValue = discriminatorFieldValue;
				this._superTypeEntity = supertype;
				// This blocks SetOverrideFlagsForFields until UnmapFieldsInheritedFromSuperType
				// clears the flag. Override counting must wait until the fields inherited from the
				// shared table are unmapped, or every duplicate would count as an override.
				this._dontSetOverrideFlags = true;

				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityHierarchyData);
				this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityHierarchyData);
			}


			/// <summary>
			/// Sets the super type and the relation to the super type entity for a TargetPerEntity hierarchy hierarchy.
			/// </summary>
			/// <param name="supertype">The supertype to make the super type entity.</param>
			/// <param name="relationToSuperType">The relation to super type.</param>
			public void SetSuperTypeEntity(EntityDefinition supertype, EntityRelation relationToSuperType)
			{
				if(supertype == null)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "supertype can't be null", "supertype");
				}

				EntityDefinition rootEntity = supertype.GetRootOfHierarchy();
				if(rootEntity ==null)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "supertype isn't part of a hierarchy", "supertype");
				}
				if(relationToSuperType == null)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "relationToSuperType can't be null", "relationToSuperType");
				}
				if(rootEntity.HierarchyType != InheritanceHierarchyType.TargetPerEntity)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "The hierarchy type supertype is in is not TargetPerEntity", "supertype");
				}
				if(supertype != relationToSuperType.RelationEndPoint)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "supertype is not equal to relationToSuperType.RelationEndPoint", "supertype");
				}
				if(this != relationToSuperType.RelationStartPoint)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "this entity ("+this._name+") is not equal to relationToSuperType.RelationStartPoint", "relationToSuperType");
				}
				if(relationToSuperType.RelationIsHidden || relationToSuperType.UtilizingPropertyIsHidden)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "relationToSuperType is hidden or Field mapped onto relationToSuperType is hidden.", "relationToSuperType");
				}

				if(relationToSuperType.IsUsedForHierarchy)
				{
					// this relation is already used within a hierarchy: not eligible
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "relationToSuperType is already used for a hierarchy.", "relationToSuperType");
				}

				if(supertype==this)
				{
					throw new InternalArgumentErrorException("SetSuperTypeEntity", "EntityDefinition", "supertype can't be this entity ("+this._name+")", "supertype");
				}

				this._superTypeEntity = supertype;
				this._relationToSuperTypeEntity = relationToSuperType;
				// The relation is flagged on both sides, so the mirror in the supertype also
				// counts as used. This stops it from being offered as a candidate again.
				this._relationToSuperTypeEntity.IsUsedForHierarchy = true;
				// find the partner in the collection in the supertype.
				EntityRelation mirroredCopy = _relationToSuperTypeEntity.CreateMirroredCopy();
				// The mirror is found by value equality with a mirrored copy. If there is no
				// mirror, only this side is flagged.
				int index = _superTypeEntity.Relations.IndexOf(mirroredCopy);
				if(index>=0)
				{
					_superTypeEntity.Relations[index].IsUsedForHierarchy = true;
					_superTypeEntity.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityRelations);
					_superTypeEntity.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
				}

				_discriminatorField = null;
				_discriminatorValue = null;
				_hierarchyType = InheritanceHierarchyType.None;

				// set the overridden status of our own fields
				SetOverrideFlagsForFields();

				// fix ourselves
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityHierarchyData);
				this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityHierarchyData);
			}
			
			/// <summary>
			/// Gets a list of entities which are subtypes of this entity.
			/// </summary>
			/// <returns>A collection of EntityDefinition instances.</returns>
			public ArrayList GetSubTypes()
			{
				if(!this.IsInHierarchy)
				{
					return new ArrayList();
				}
				return GetSubTypes(GetRootOfHierarchy(), false);
			}
			
			
			/// <summary>
			/// Gets a list of entities which are subtypes of this entity.
			/// </summary>
			/// <param name="completeHierarchy">if set to true, the complete hierarchy tree is examined, otherwise only its direct subtypes.</param>
			/// <returns>A collection of EntityDefinition instances.</returns>
			public ArrayList GetSubTypes(bool completeHierarchy)
			{
				if(!this.IsInHierarchy)
				{
					return new ArrayList();
				}
				return GetSubTypes(GetRootOfHierarchy(), completeHierarchy);
			}
			
			
			/// <summary>
			/// Gets a list of entities which are subtypes of this entity.
			/// </summary>
			/// <param name="hierarchyRoot">The root of the hierarchy.</param>
			/// <param name="completeHierarchy">if set to true, the complete hierarchy tree is examined, otherwise only its direct subtypes.</param>
			/// <returns>A collection of EntityDefinition instances.</returns>
			internal ArrayList GetSubTypes(EntityDefinition hierarchyRoot, bool completeHierarchy)
			{
				ArrayList toReturn = new ArrayList();
				// An entity outside a hierarchy, or a null root, always gets an empty list. A root
				// whose hierarchy type is None is an internal inconsistency and throws.
				if(!IsInHierarchy || hierarchyRoot == null)
				{
					// not in a hierarchy, or no root of a hierarchy, there're no sb types
					return toReturn;
				}

				ArrayList subTypes = null;
				switch(hierarchyRoot.HierarchyType)
				{
					case InheritanceHierarchyType.None:
						throw new ApplicationException("Root entity '"+hierarchyRoot.Name+"' has hierarchtype 'None'!");
					case InheritanceHierarchyType.TargetPerEntityHierarchy:
					case InheritanceHierarchyType.TargetPerEntity:
						// search the subtype structure through the _parentEntity reference located in this entity and also in the complete hierarchy
						subTypes = GetSubTypesInternal();
						break;
					default:
						return new ArrayList();
				}

				// subtypes now contains the subtypes. For each item found in the then, search also for subtypes of that entity and add it's to te result as well
				toReturn.AddRange(subTypes);
				if(completeHierarchy)
				{
					foreach(EntityDefinition def in subTypes)
					{
						// The full tree is collected depth first: each direct subtype's own
						// subtypes follow all the direct subtypes at this level.
						ArrayList tempSubTypes = def.GetSubTypes(hierarchyRoot, completeHierarchy);
						toReturn.AddRange(tempSubTypes);
					}
				}
				return toReturn;
			}

			/// <summary>
			/// Gets a list of relations which are valid candidates to be inheritance relations
			/// between this entity and another entity. The conditions for candidacy are described
			/// at the RelationToSuperType property in the EntityDefinition class.
			/// </summary>
			/// <returns>An arraylist with candidate relations</returns>
			public ArrayList GetSuperTypeCandidates()
			{
				ArrayList toReturn = new ArrayList();
				// if they have a relation which is of type 1:1 , and not hidden, to which this entity
				// maps with a fk field and where both sides are not targetperentityhierarchy-owned, we've found
				// a candidate for a 'is-a' relation.

				EntityDefinition thisRoot;
				// A TargetPerEntityHierarchy entity, or a TargetPerEntity entity that is not the
				// root, never gets supertype candidates.
				if(this.IsInHierarchy)
				{
					thisRoot = this.GetRootOfHierarchy();
					// this entity is in a hierarchy, exit if it's not a targetperentity hierarchy, because
					// targetperentityhierarchy-member entities can't this way be used in a hierarchy.
					if(thisRoot.HierarchyType != InheritanceHierarchyType.TargetPerEntity)
					{
						return toReturn;
					}

					// as we're in a targetperentity hierarchy, if not root exit
					if(!this.IsHierarchyRoot)
					{
						return toReturn;
					}
				}

				// loop through all relations to see if we have a candidate
				foreach(EntityRelation relation in this.Relations)
				{
					// 1:1 with fields as pk, where they're both not hidden, they're mapped
					// on a non-hidden utilizing field.
					if(relation.RelationType == EntityRelationType.OneToOne &&
						!relation.RelationIsHidden && !relation.UtilizingPropertyIsHidden &&
						relation.FieldRelations[0].RelationStartField.IsPrimaryKeyField &&
						relation.FieldRelations[0].RelationEndField.IsPrimaryKeyField &&
						relation.RelationStartPoint != relation.RelationEndPoint)
					{
						// we have a 1:1. verify the other end, it shouldn't be hidden
						EntityRelation mirroredRelation = relation.CreateMirroredCopy();
						int index = relation.RelationEndPoint.Relations.IndexOf(mirroredRelation);
						// If the mirror is missing, the relation is still treated as visible on
						// the other side.
						if((index >= 0) && 
							(relation.RelationEndPoint.Relations[index].RelationIsHidden ||
							 relation.RelationEndPoint.Relations[index].UtilizingPropertyIsHidden))
						{
							// relation is hidden
							continue;
						}
						else
						{
							// ok, 1:1 , not hidden, fk of the other is pk, check if relation endpoint isn't targetperentityhierarchy owned
							if(relation.RelationEndPoint.HierarchyType != InheritanceHierarchyType.TargetPerEntityHierarchy)
							{
								if(relation.IsCustomRelation)
								{
									// if it is a custom relation, current logic requires the left hand side field to be the fk field. This is checked in 
									// the FieldRelations collection which is checked with the first two conditions of the if containing pk constraints on both sides (which are enough to
									// determine candidacy). The left hand therefore has to be the fk field
									if(relation.FieldRelations[0].RelationStartFieldIsFkSide)
									{
										toReturn.Add(relation);
									}
								}
								else
								{
									// For relations from the database, the foreign key must sit on
									// this entity's own target.
									if(relation.BasedOnDBRelation.Table1Table2FK.AppliesToTable == this._target)
									{
										toReturn.Add(relation);
									}
								}
							}
						}
					}
				}
				// we're done
				return toReturn;
			}

			/// <summary>
			/// Gets the root of hierarchy
			/// </summary>
			/// <returns>The parent entity containing the hierarchy top in TargetPerEntity hierarchies or the parent containing the hierarchy top in TargetPerEntityHierarchy hierarchies</returns>
			public EntityDefinition GetRootOfHierarchy()
			{
				return GetRootOfHierarchy(_superTypeEntity);
			}


			/// <summary>
			/// Checks the abstract status. You can only set the abstract status of an entity when no subtypes
			/// use this entity as a base.
			/// </summary>
			/// <param name="value">bool the abstract status of this entity will get, if true.</param>
			/// <returns>true if the abstract status can be set to the value passed in, false otherwise.</returns>
			public bool CheckIfEntityCanHaveAbstractState(bool value)
			{
				if(value)
				{
					// resulting value is 'true'
					if(!this.IsInHierarchy)
					{
						// not in a hierarchy which is legal to have this status
						return false;
					}
					// if it's the hierarchy root, subtypes should be in the hierarchy. If it's not the hierarchy root, it should
					// be subtype and superType's isabstract should be false, which requires a result of true.
					if(this.IsHierarchyRoot)
					{
						// A root may be abstract only when it has subtypes. A subtype may be
						// abstract only when it also has subtypes and its supertype is abstract
						// too.
						return this.GetSubTypes().Count>0;
					}
					else
					{
						return this.GetSubTypes().Count>0 && this._superTypeEntity.IsAbstract;
					}
				}
				else
				{
					// resulting status is not abstract (false). In this case, there are no restrictions, unless
					// this entity is a member of a hierarchy and any of its subtypes has the abstract status set to 'true'. 
					if(!this.IsInHierarchy)
					{
						return true;
					}
					// get all subtypes. If one of those has abstract status set to 'true', don't allow it, as in that
					// case the current entity also has to remain abstract
					ArrayList subtypes = this.GetSubTypes();
					bool childStillAbstract = false;
					// An entity may drop the abstract state only when no direct subtype is still
					// abstract.
					foreach(EntityDefinition subType in subtypes)
					{
						if(subType.IsAbstract)
						{
							// ok, if one of them is still abstract, don't continue.
							childStillAbstract = true;
							break;
						}
					}
					// true if all subtypes don't have an abstract status.
					return !childStillAbstract;
				}
			}
			/// <summary>
			/// Gets the root of hierarchy
			/// </summary>
			/// <param name="parent">The parent.</param>
			/// <returns>The parent entity containing the hierarchy top in TargetPerEntity hierarchies or the parent containing the hierarchy top in TargetPerEntityHierarchy hierarchies</returns>
			public EntityDefinition GetRootOfHierarchy(EntityDefinition parent)
			{
				if(parent==null)
				{
					// When there is no parent, the answer is this entity if it is a root, and null
					// if it is outside any hierarchy.
					if(IsHierarchyRoot)
					{
						return this;
					}
					else
					{
						return null;
					}
				}
				else
				{
					// The chain is followed through each supertype until an entity without a
					// supertype is reached.
					return parent.GetRootOfHierarchy();
				}
			}
			#endregion
			#endregion

			#region helper methods
			/// <summary>
			/// Marks the entity definition as deleted.
			/// </summary>
			internal void MarkEntityDefinitionAsDeleted()
			{
				if(EntityMarkedForDeletion!=null)
				{
					EntityMarkedForDeletion(this, new EventArgs());
				}
				if(ElementMarkedForDeletion!=null)
				{
					ElementMarkedForDeletion(this, new EventArgs());
				}
			}

			/// <summary>
			/// Marks the entity definition as changed and requiring a redraw.
			/// </summary>
			public void MarkEntityDefinitionRequiresRedraw(ObjectChangeType typeOfChange)
			{
				// If nothing listens to this entity, no redraw reaches related entities either.
				if(RedrawRequired!=null)
				{
					FireRedrawEvent(typeOfChange);
					switch(typeOfChange)
					{
						case ObjectChangeType.EntityCore:
						case ObjectChangeType.EntityFields:
							// go for each relation and call the method to redraw the related entities.
							foreach(EntityRelation relation in this._relations)
							{
								// relations pointing to self are skipped
								if(relation.RelationEndPoint != this)
								{
									// Related entities get EntityRelations, which is not in this
									// switch, so redraws go only one step and cannot bounce back.
									relation.RelationEndPoint.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
								}
							}
							break;
					}
				}
			}

			/// <summary>
			/// Determines if this entity has the ability to support the feature 'FieldOnRelatedField'. This is done by examining the
			/// relations this entity has and checking if there's a 'to one' relation (1:1, M:1) . 
			/// </summary>
			/// <returns>true if there's a valid relation for this entity, false otherwise.</returns>
			public bool CanHaveFieldMappedOnRelatedField()
			{
				bool hasValidRelation = false;
				foreach(EntityRelation relation in _relations)
				{
					if(relation.RelationType==EntityRelationType.ManyToOne || relation.RelationType == EntityRelationType.OneToOne)
					{
						// The first visible to-one relation is enough. A hidden one leaves the
						// result false, so the search goes on.
						hasValidRelation = !relation.RelationIsHidden && !relation.UtilizingPropertyIsHidden;
						if(hasValidRelation)
						{
							break;
						}
					}
				}
				return hasValidRelation;
			}

			/// <summary>
			/// Unmaps all fields which are inherited from the 1:1 supertype in the hierarchy. This is called when the targetperentity
			/// hierarchy is changed into a targetperentityhierarchy hierarchy. 
			/// </summary>
			public void UnmapFieldsInheritedFromSuperType()
			{
				if(!IsInHierarchy)
				{
					throw new InternalErrorException("SetContainedObjectsToParentObjects", "EntityDefinition", "This entity isn't in a hierarchy.");
				}
				if(_superTypeEntity == null)
				{
					throw new InternalErrorException("SetContainedObjectsToParentObjects", "EntityDefinition", "There is no parent defined for this entity.");
				}
				EntityDefinition root = GetRootOfHierarchy();
				// The root has nothing inherited to unmap. This check runs before the root is
				// checked for null.
				if(this == root)
				{
					// nothing to do here
					return;
				}
				if(root == null)
				{
					throw new InternalErrorException("SetContainedObjectsToParentObjects", "EntityDefinition", "There is no root in this hierarchy.");
				}
				if(root.HierarchyType != InheritanceHierarchyType.TargetPerEntityHierarchy)
				{
					throw new InternalErrorException("SetContainedObjectsToParentObjects", "EntityDefinition", "The hierarchy this entity is in, is not of the type TargetPerEntityHierarchy");
				}

				// conflict logic here: find the fields to unmap by walking the list of supertype's fields
				ArrayList targetFieldsToUnmap = _superTypeEntity.MappedHierarchyTargetFields;

				// A copy is iterated because UnmapField removes items from _fields.
				ArrayList fieldsToUnmap = new ArrayList(_fields);
				foreach(EntityFieldDefinition field in fieldsToUnmap)
				{
					if(targetFieldsToUnmap.Contains(field.MappedField))
					{
						UnmapField(field, false);
					}
				}
				// The inherited duplicates have now been unmapped, so override flags can be
				// computed, and from here on they stay computed.
				_dontSetOverrideFlags = false;
				this.SetOverrideFlagsForFields();
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityHierarchyData);
				this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityHierarchyData);
			}

			/// <summary>
			/// Special removefield call for generation classes. 
			/// </summary>
			/// <param name="field">Field to remove from the collection.</param>
			internal void RemoveField(EntityFieldDefinition field)
			{
				this._fields.Remove(field);
				field.EntityFieldDefinitionChanged -= new EventHandler(this.OnEntityFieldDefinitionChanged);
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityFields);
			}


			/// <summary>
			/// Special addfield call for generation classes. 
			/// </summary>
			/// <param name="field">Field to add to the collection.</param>
			[Obsolete("Use MapField instead", true)]
			internal void AddField(EntityFieldDefinition field)
			{
				this._fields.Add(field);
				field.EntityFieldDefinitionChanged+=new EventHandler( OnEntityFieldDefinitionChanged);
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityFields);
			}


			/// <summary>
			/// Special field insert for generation classes
			/// </summary>
			/// <param name="index">Location to insert the field to within the fields collection</param>
			/// <param name="field">Field to insert in the collection.</param>
			[Obsolete("Use MapField instead", true)]
			internal void InsertField(int index, EntityFieldDefinition field)
			{
				_fields.Insert(index, field);
				field.EntityFieldDefinitionChanged += new EventHandler( OnEntityFieldDefinitionChanged);
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityFields);
			}


			/// <summary>
			/// Migrates unmapped target fields from the old target field to the new target field.
			/// </summary>
			/// <param name="oldUnmappedTargetField">The old unmapped target field.</param>
			/// <param name="newUnmappedTargetField">The new unmapped target field.</param>
			internal void MigrateUnmappedTargetField(IEntityFieldMapTargetElement oldUnmappedTargetField, IEntityFieldMapTargetElement newUnmappedTargetField)
			{
				_unmappedTargetFields.Remove(oldUnmappedTargetField);
				_unmappedTargetFields.Add(newUnmappedTargetField);
			}


			/// <summary>
			/// Migrates the passed relation to the 'relation to super type' property. The relation passed in is a different
			/// instance but is already present in the _relations collection. This method is called to make the '_relationToSuperTypeEntity'
			/// property point at the correct instance of the relation.
			/// </summary>
			/// <param name="newRelation">The new relation, which has to be present in relations of this entity</param>
			internal void MigrateRelationToSuperTypeEntity(EntityRelation newRelation)
			{
				// test if relation is indeed in the relations collection of this entity
				if(!this._relations.Contains(newRelation))
				{
					throw new InternalArgumentErrorException("MigrateRelationToSuperTypeEntity", "EntityDefinition", "Passed in newRelation isn't part of the Relations collection of this entity", "newRelation");
				}
				if(this.HierarchyType != InheritanceHierarchyType.TargetPerEntity)
				{
					throw new InternalErrorException("MigrateRelationToSuperTypeEntity", "EntityDefinition", "This entity isn't part of a TargetPerEntity hierarchy");
				}
				if(this.IsHierarchyRoot)
				{
					throw new InternalErrorException("MigrateRelationToSuperTypeEntity", "EntityDefinition", "This entity is the root, and therefore shouldn't have a relation to supertype to migrate");
				}
				this._relationToSuperTypeEntity = newRelation;
			}


			/// <summary>
			/// Removes the unmapped target field.
			/// </summary>
			/// <param name="oldUnmappedTargetField">The old unmapped target field.</param>
			internal void RemoveUnmappedTargetField(IEntityFieldMapTargetElement oldUnmappedTargetField)
			{
				_unmappedTargetFields.Remove(oldUnmappedTargetField);
			}


			/// <summary>
			/// Adds the unmapped target field.
			/// </summary>
			/// <param name="newUnmappedTargetField">The new unmapped target field.</param>
			internal void AddUnmappedTargetField(IEntityFieldMapTargetElement newUnmappedTargetField)
			{
				_unmappedTargetFields.Add(newUnmappedTargetField);
			}


			/// <summary>
			/// Adds the field to unique constraint.
			/// </summary>
			/// <param name="field">EntityFieldDefinition instance to add to unique constraint</param>
			internal void AddFieldToUniqueConstraint(EntityFieldDefinition field)
			{
				// remove/add unique contraint entitydefinitions. the primary keys are added to the collection as well as they're examined as well.
				for(int i = 0; i < _target.UniqueConstraints.Count; i++)
				{
					// Primary key constraints are included too. A field can join several
					// constraints, and each constraint's list gets the field at most once.
					IDBUniqueConstraint uc = (IDBUniqueConstraint)_target.UniqueConstraints.GetByIndex(i);
					if(uc.Fields.Contains(field.MappedField))
					{
						ArrayList ucFields = null;
						if(_uniqueConstraints.ContainsKey(uc.ConstraintName))
						{
							ucFields = (ArrayList)_uniqueConstraints[uc.ConstraintName];
						}
						else
						{
							// create a new instance with a starting capacity of the field's count, so we don't have to resize later.
							ucFields = new ArrayList(uc.Fields.Count);
							_uniqueConstraints.Add(uc.ConstraintName, ucFields);
						}
						if(!ucFields.Contains(field))
						{
							ucFields.Add(field);
						}
					}
				}
			}

			/// <summary>
			/// Populates the entity definition instance using the passed in TargetedTable. Call only once per instance.
			/// </summary>
			/// <param name="properties">ProjectProperties instance to use which define how the definition should be constructed</param>
			internal void PopulateUsingTargetElement(ProjectProperties properties)
			{
				if(this._target==null)
				{
					throw new InternalArgumentErrorException("PopulateUsingTargetElement", "EntityDefinition","Specified target table can't be null", "TargetedTable");
				}
				
				// an already populated instance can't be populated again.
				if(this._fields.Count>0)
				{
					throw new InvalidOperationException("This entity definition is already populated.");
				}
				
				// Define entity fields, using the targetfields defined in the table object
				for(int i = 0; i<_target.Fields.Count; i++)
				{
					IEntityFieldMapTargetElement currentTargetField = (IEntityFieldMapTargetElement)_target.Fields.GetByIndex(i);
					// this call will create a new instance of the fielddefinition and add it to the _fields collection
					MapField(currentTargetField, properties);
				}

				// if the custom properties of the database tables should be retrieved from the dbms, they're
				// copied to this instance as well.
				if(properties.RetrieveDBCustomProperties)
				{
					foreach(System.Collections.DictionaryEntry customProp in _target.CustomProperties)
					{
						// This uses Add, so if a key already exists in this entity's custom
						// properties, this step can fail.
						_customProperties.Add(customProp.Key, customProp.Value);
					}
				}
			}

			/// <summary>
			/// Creates a new EntityFieldDefinition object based on the field specified by the targetfield. The field will be inserted in the fields collection at given position.
			/// </summary>
			/// <param name="targetField">Field to use as targetfield for the new field</param>
			/// <param name="index">Position (one based) to insert the field to</param>
			/// <param name="properties">Project properties instance which influence how the new field is created</param>
			/// <returns>The created field</returns>
			private EntityFieldDefinition CreateNewField(IEntityFieldMapTargetElement targetField, int index, ProjectProperties properties)
			{
				// This version uses MakeElementNamePascalCasing alone. ValidateFieldName
				// compliantizes with that setting combined with EnforcePascalCasingAlways.
				string fieldName = GeneralUtils.MakeCLSCompliantName(GeneralUtils.StripName(targetField.FieldName, properties.EntityFieldNameStripPattern), true, properties.MakeElementNamePascalCasing, properties.RemoveUnderscoresFromElementName);
				string uselessIP=string.Empty, potentiallyCompliantString=string.Empty;
				// Field names are made unique here the same way as utilizing property names, by
				// appending underscores until ValidateFieldName accepts the name. For example, a
				// second "Id" becomes "Id_". When underscores are removed from names, a number is
				// appended instead.
				string baseFieldName = fieldName;
				int counter = 1;
				while(!ValidateFieldName(fieldName, ref uselessIP, ref potentiallyCompliantString, properties))
				{
					if(properties.RemoveUnderscoresFromElementName)
					{
						fieldName = baseFieldName + counter.ToString(CultureInfo.InvariantCulture);
						counter++;
					}
					else
					{
						// append an underscore and try again
						fieldName+="_";
					}
				}
				return new EntityFieldDefinition(targetField, index, fieldName, properties.RetrieveDBCustomProperties);
			}


			/// <summary>
			/// Removes the relation from hierarchy.
			/// </summary>
			/// <param name="relation">The relation.</param>
			private void RemoveRelationFromHierarchy(EntityRelation relation)
			{
				if(!relation.IsUsedForHierarchy)
				{
					throw new InternalArgumentErrorException("RemoveRelationFromHierarchy", "EntityDefinition","Relation has to be removed from hierarchy but it's not part of a hierarchy.","relation");
				}

				relation.IsUsedForHierarchy = false;
				// find the relation in the supertype's entity collection and update its value with this one.
				EntityRelation mirroredCopy = relation.CreateMirroredCopy();
				int index = _superTypeEntity.Relations.IndexOf(mirroredCopy);
				if(index>=0)
				{
					_superTypeEntity.Relations[index].IsUsedForHierarchy = false;
					_superTypeEntity.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityRelations);
					_superTypeEntity.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);
				}
			}


			/// <summary>
			/// Walks the hierarchy of entities and matches up entityfields in this entity with fields in 
			/// entities higher up the hierarchy.
			/// </summary>
			private void SetOverrideFlagsForFields()
			{
				// This stays true between SetSuperTypeEntity(supertype, value) and
				// UnmapFieldsInheritedFromSuperType. In that window no override flags are set.
				if(_dontSetOverrideFlags)
				{
					return;
				}

				// if 'this' isn't in a hierarchy, there's nothing to do here.
				if(!IsInHierarchy)
				{
					return;
				}
				if(IsHierarchyRoot)
				{
					return;
				}

				if(_superTypeEntity == null)
				{
					throw new InternalErrorException("SetOverrideFlagsForFields", "EntityDefinition", "_superTypeEntity is null while this entity is in a hierarchy and not the root!");
				}
				ArrayList parentFields = _superTypeEntity.HierarchyFields;
				Hashtable fieldsHashtable = new Hashtable();

				// use a hashtable with the names of the parent fields, so the lookup of a child field's name in the parent fields is O(1)
				foreach(EntityFieldDefinition field in parentFields)
				{
					if(!fieldsHashtable.ContainsKey(field.FieldName))
					{
						fieldsHashtable.Add(field.FieldName, null);
					}
				}

				// eveything is equal. Now see if all fields are equal to the parent's. If not all match (also the owner), it's a 
				// field which overrides the parent field's name
				for(int i = 0; i<_fields.Count;i++)
				{
					EntityFieldDefinition currentField = _fields[i];
					bool overrideOldStatus = currentField.Overrides;
					// set it. 'true' will increase the count of the parent fields with the field name, if the field was present.
					currentField.Overrides = fieldsHashtable.ContainsKey(currentField.FieldName);
					// if set to true, and previously it's false , iterate the parent fields to find the right field and call
					// increaseoverridencounter
					if(currentField.Overrides && !overrideOldStatus)
					{
						// HierarchyFields lists root fields first and this level last. Walking
						// backwards finds the nearest supertype's field with that name, and only
						// that field's counter is raised, and only on a false-to-true change. For
						// example, if the root and the middle type both have "Name", only the
						// middle type's "Name" is counted.
						for(int j = parentFields.Count - 1; j>= 0; j--)
						{
							EntityFieldDefinition parentField = (EntityFieldDefinition)parentFields[j];
							if(parentField.FieldName == currentField.FieldName)
							{
								parentField.IncreaseOverridenCounter();
								break;
							}
						}
					}
				}
			}
			#endregion

			#region Event firing methods
			/// <summary>
			/// Called by a child EntityFieldDefinition instance when it's changed.
			/// </summary>
			/// <param name="sender">Sender of the event</param>
			/// <param name="e">EventArguments of the event</param>
			private void OnEntityFieldDefinitionChanged(object sender, EventArgs e)
			{
				this.SetOverrideFlagsForFields();
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityFields);
				this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityFields);
			}


			/// <summary>
			/// Called by a related entity when it's marked for deletion
			/// </summary>
			/// <param name="sender">Sender of the event</param>
			/// <param name="e">EventArguments of the event</param>
			private void OnRelatedEntityMarkedForDeletion(object sender, EventArgs e)
			{
				// got a message from one of our related entities which is about to be deleted, so delete all relations the entity is a part of. We also
				// unwire the event handler
				
				// first get the relations relating to this entity
				EntityDefinition entity = (EntityDefinition)sender;

				ArrayList relationsToGo = new ArrayList();
				foreach(EntityRelation relation in _relations)
				{
					EntityRelationType typeOfRelation = relation.RelationType;
					switch(typeOfRelation)
					{
						case EntityRelationType.ManyToMany:
							// A many:many also goes when the deleted entity is the far end of its
							// first walked relation, which is the intermediate entity.
							if((relation.RelationEndPoint == entity) || (relation.RelationsToWalk[0].RelationEndPoint == entity))
							{
								// this entity is the other end in the relationship, so mark it for deletion
								relationsToGo.Add(relation);
							}
							break;
						default:
							if(relation.RelationEndPoint == entity)
							{
								// this entity is the other end in the relationship, so mark it for deletion
								relationsToGo.Add(relation);
							}
							break;
					}
				}

				// now actually delete all relations to go
				for(int amount = 0; amount < relationsToGo.Count; amount++)
				{
					// Matches are collected first and removed afterwards, because the relations
					// collection is being enumerated above.
					_relations.Remove((EntityRelation)relationsToGo[amount]);
				}
				// this is done. Entities are not to be rewired, the marked for deletion event has changed. So we should 
				// deassociate the event with the xmldefinition.
				entity.EntityMarkedForDeletion -= new EventHandler(OnRelatedEntityMarkedForDeletion);

				// The lookup of related entities must match the relations that are left.
				RecalculateRelatedEntitiesAndRelations();

				// remove the fields mapped on fields of the entity which is about to be deleted
				_fieldsMappedOnRelatedFields.RemoveFieldsMappedOnFieldsInEntity(entity);

				// mark the entity as changed and requiring a redraw.
				MarkEntityDefinitionAsChanged(ObjectChangeType.EntityRelations);
				MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityRelations);

				// also send a change event to the hierarchy from this instance, which will take us up in hierarchy if needed 
				// or send the message to the xmldefopen window, in the case this is root.
				FireRedrawEvent(ObjectChangeType.EntityHierarchyData);
			}


			/// <summary>
			/// Called by the CustomProperties instance contained in this instance if the contents have changed
			/// </summary>
			/// <param name="sender">Sender of the event.</param>
			/// <param name="e">EventArgs</param>
			private void _customProperties_ContentChanged(object sender, EventArgs e)
			{
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityCustomProperties);
				this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityCore);
			}


			/// <summary>
			/// Called by the FieldsMappedOnRelatedFields collection if its contents has changed.
			/// </summary>
			/// <param name="sender">Sender of the event.</param>
			/// <param name="e">EventArgs</param>
			private void _fieldsMappedOnRelatedFields_ContentsChanged(object sender, EventArgs e)
			{
				this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityFieldsOnRelatedEntityFields);
				this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityFieldsOnRelatedEntityFields);
			}


			/// <summary>
			/// Creates the hierarchy fields collection
			/// </summary>
			/// <returns>An ArrayList with the parent fileds first, then this entity's own fields</returns>
			private ArrayList CreateHierarchyFieldsCollection()
			{
				ArrayList toReturn = null;
				if(_superTypeEntity  == null)
				{
					toReturn = new ArrayList();
				}
				else
				{
					// Each level gets a new ArrayList, which is created at the root and then
					// extended on the way down. Appending here changes no supertype's own
					// collections. Order is root fields first, then each level down to this
					// entity.
					toReturn = _superTypeEntity.HierarchyFields;
				}
				toReturn.AddRange(_fields);
				return toReturn;
			}


			/// <summary>
			/// Creates the hierarchy relations collection
			/// </summary>
			/// <returns>An ArrayList with the parent relations first, then this entity's own relations</returns>
			private ArrayList CreateHierarchyRelationsCollection()
			{
				ArrayList toReturn = null;
				if(_superTypeEntity  == null)
				{
					toReturn = new ArrayList();
				}
				else
				{
					// The order is the same as for HierarchyFields: the root's relations first,
					// then this entity's own relations.
					toReturn = _superTypeEntity.HierarchyRelations;
				}
				toReturn.AddRange(_relations);
				return toReturn;
			}


			/// <summary>
			/// Gets a list of entities which are subtypes of this entity. Doesn't look at hierarchies, but only at subtypes. Private method
			/// called by other subtype methods
			/// </summary>
			/// <returns>A collection of EntityDefinition instances.</returns>
			private ArrayList GetSubTypesInternal()
			{
				ArrayList toReturn = new ArrayList();
				if(_container == null)
				{
					return toReturn;
				}
				// This scans every entity in the container, so each call costs time in proportion
				// to the container size. Without a container the result is empty.
				foreach(EntityDefinition definition in _container)
				{
					if(definition.SuperType == this)
					{
						toReturn.Add(definition);
					}
				}
				return toReturn;
			}


			/// <summary>
			/// Creates the hierarchy for collection
			/// </summary>
			/// <returns>Arraylist which merges the for collection of the up-hierarchy parent and the own for collection</returns>
			private ArrayList CreateHierarchyForfCollection()
			{
				ArrayList toReturn = null;
				if(_superTypeEntity  == null)
				{
					toReturn = new ArrayList();
				}
				else
				{
					// The list comes from the supertype chain and is built fresh, so appending
					// here leaves the supertype's collection untouched.
					toReturn = _superTypeEntity.HierarchyFieldsMappedOnRelatedFields;
				}
				toReturn.AddRange(_fieldsMappedOnRelatedFields);
				return toReturn;
			}

			/// <summary>
			/// Marks the entity definition to the subtypes as changed.
			/// </summary>
			/// <param name="typeOfChange">The type of change.</param>
			private void MarkEntityDefinitionAsChangedToSubTypes(ObjectChangeType typeOfChange)
			{
				// first get subtype entities
				ArrayList subTypes = this.GetSubTypes();
				foreach(EntityDefinition subType in subTypes)
				{
					subType.OnSuperTypeChanged(typeOfChange);
				}
			}
			
			
			/// <summary>
			/// Marks the entity definition to the supertype as changed.
			/// </summary>
			/// <param name="typeOfChange">The type of change.</param>
			private void MarkEntityDefinitionAsChangedToSuperType(ObjectChangeType typeOfChange)
			{
				if(_superTypeEntity == null)
				{
					return;
				}
				if(!this.IsHierarchyRoot)
				{
					_superTypeEntity.OnSubTypeChanged(this, typeOfChange);
				}
			}

			/// <summary>
			/// Marks the entity definition to the supertype as changed.
			/// </summary>
			/// <param name="typeOfChange">The type of change.</param>
			/// <param name="parentEntity">The parent entity.</param>
			private void MarkEntityDefinitionAsChangedToSuperType(ObjectChangeType typeOfChange, EntityDefinition parentEntity)
			{
				if(parentEntity == null)
				{
					return;
				}
				parentEntity.OnSubTypeChanged(this, typeOfChange);
			}
			

			/// <summary>
			/// Fires the changed event.
			/// </summary>
			/// <param name="typeOfChange">The type of change.</param>
			private void FireChangedEvent(ObjectChangeType typeOfChange)
			{
				if(EntityDefinitionChanged!=null)
				{
					EntityDefinitionChanged(this, new ChangeSignalEventArgs(typeOfChange));
				}
			}


			/// <summary>
			/// Fires the redraw event
			/// </summary>
			/// <param name="typeOfChange"></param>
			private void FireRedrawEvent(ObjectChangeType typeOfChange)
			{
				if(RedrawRequired!=null)
				{
					RedrawRequired(this, new ChangeSignalEventArgs(typeOfChange));
				}
			}



			#endregion

			#region Properties
			/// <summary>
			/// Get/Set indication if the entity should be or is already marked as the abstract entity in a hierarchy.
			/// if set to false after having 'true', the setting is not applied.
			/// </summary>
			public bool IsAbstract
			{
				get { return _isAbstract; }
				set 
				{ 
					bool oldValue = _isAbstract;
					if(oldValue != value)
					{
						if(CheckIfEntityCanHaveAbstractState(value))
						{
							_isAbstract = value;
							// The supertype is signalled directly. MarkEntityDefinitionAsChanged
							// then signals it again, together with the subtypes.
							this.MarkEntityDefinitionAsChangedToSuperType(ObjectChangeType.EntityHierarchyData);
							this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityHierarchyData);
							this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityHierarchyData);
						}
					}
				}
			}


			/// <summary>
			/// Gets the FullTargetName of the original table this definition is based on 
			/// </summary>
			public string FullTargetName
			{
				get
				{ 
					// This needs a non-null target, unlike TargetName and ElementTargetName. The
					// format is catalog.schemaOwner.targetName.
					return string.Format(@"{0}.{1}.{2}", _target.ContainingSchema.ParentCatalog.CatalogName, _target.ContainingSchema.SchemaOwner, _target.Name);
				}
			}

			/// <summary>
			/// Gets the target name.
			/// </summary>
			public string TargetName
			{
				get
				{
					if(_target!=null)
					{
						return _target.Name;
					}
					return string.Empty;
				}
			}


			/// <summary>
			/// Gets the type of the target.
			/// </summary>
			public EntityMapTargetElementType TargetType
			{
				get
				{
					if(_target!=null)
					{
						return _target.ElementType;
					}
					return EntityMapTargetElementType.Unknown;
				}
			}



			/// <summary>
			/// Gets the supertype name.
			/// </summary>
			/// <value>The name of the supertype.</value>
			public string SuperTypeName
			{
				get
				{
					if(IsSubType)
					{
						return _superTypeEntity.Name;
					}
					else
					{
						return string.Empty;
					}
				}
			}

			
			/// <summary>
			/// Gets the name of the discriminator field.
			/// </summary>
			/// <value>The name of the discriminator field.</value>
			public string DiscriminatorFieldName
			{
				get
				{
					if(this.HierarchyType != InheritanceHierarchyType.TargetPerEntityHierarchy)
					{
						return string.Empty;
					}
					EntityDefinition rootEntity = this.GetRootOfHierarchy();
					return rootEntity.DiscriminatorField.FieldName;
				}
			}

			/// <summary>
			/// Gets a collection of IEntityFieldMapTargetElement elements, which is an aggregation of the target fields in this
			/// instance including those of the supertype's entity if applicable.Read-only.
			/// </summary>
			/// <value>The mapped hierarchy target fields.</value>
			public ArrayList MappedHierarchyTargetFields
			{
				get
				{
					ArrayList toReturn = new ArrayList();
					ArrayList superTypeHierarchyFields = new ArrayList();
					if(this.IsInHierarchy && !this.IsHierarchyRoot)
					{
						superTypeHierarchyFields = _superTypeEntity.HierarchyFields;
						// add the target fields of the supertype's hierarchy fields first
						foreach(EntityFieldDefinition field in superTypeHierarchyFields)
						{
							toReturn.Add(field.MappedField);
						}
					}
					toReturn.AddRange(MappedTargetFields);
					return toReturn;
				}
			}
			
			
			/// <summary>
			/// Gets a collecion of EntityFieldDefinition instances which is an Aggregation of the Fields of this instance including
			/// those of the supertype's entity if applicable. Read-only.
			/// </summary>
			/// <value>The hierarchy fields.</value>
			public ArrayList HierarchyFields
			{
				get { return CreateHierarchyFieldsCollection(); }
			}
			
			
			/// <summary>
			/// Gets RelationCollection which is an aggregation of this instance's Relations collection including those of the
			/// supertype's entity if applicable. Read only.
			/// </summary>
			/// <value>The hierarchy relations.</value>
			public ArrayList HierarchyRelations
			{
				get {return CreateHierarchyRelationsCollection(); }
			}

			/// <summary>
			/// Gets the collection containing FieldsMappedOnRelatedFields defined in this instance.
			/// </summary>
			/// <value>The fields mapped on related fields.</value>
			[Browsable(false)]
			public FieldsOnRelatedFieldsCollection FieldsMappedOnRelatedFields
			{
				get {return _fieldsMappedOnRelatedFields; }
			}

			
			/// <summary>
			/// Gets this instance's for collection merged with the parent entity's for collection, if applicable. Read only.
			/// </summary>
			/// <value>The hierarchy fields mapped on related fields.</value>
			[Browsable(false)]
			public ArrayList HierarchyFieldsMappedOnRelatedFields
			{
				get { return CreateHierarchyForfCollection();}
			}


			/// <summary>
			/// Get the type of ProjectElement. Read-only
			/// </summary>
			/// <value>The type of the element.</value>
			public ProjectElementType TypeOfElement
			{
				get { return ProjectElementType.Entity; }
			}


			/// <summary>
			/// Placeholder used fro any purpose. Set/Get for construction software.
			/// </summary>
			/// <value>The tag.</value>
			[Browsable(false)]
			public Object Tag
			{
				get { return _tag; }
				set { _tag = value;}
			}
			

			/// <summary>
			/// Get or set a bool value indicating whether this entitydefinition has been changed since the last save op.
			/// </summary>
			/// <value><c>true</c> if this instance is changed; otherwise, <c>false</c>.</value>
			public bool IsChanged
			{
				get { return _isChanged;}
				set { _isChanged = value;}
			}


			/// <summary>
			/// Get or set the EntityContainer instance containing this entity definition.
			/// </summary>
			/// <value>The container.</value>
			public EntityContainer Container
			{
				get { return _container;}
				set { _container = value;}
			}


			/// <summary>
			/// Gets the primary key fields, for you can't do without those.
			/// </summary>
			/// <value>ArrayList with 0 or more EntityFieldDefinition objects</value>
			public ArrayList PrimaryKeyFields
			{
				get { return _fields.PrimaryKeyFields;}
			}


			/// <summary>
			/// Gets the unique constraints. The key is the name of the unique constraint (usually!) the value is an
			/// arraylist containing the fields part of the unique constraint
			/// </summary>
			public SortedList UniqueConstraints
			{
				get { return _uniqueConstraints;}
			}


			/// <summary>
			/// Get or set the relations collection.
			/// </summary>
			/// <value>The relations.</value>
			public EntityRelationCollection Relations
			{
				get { return (_relations);}
				set { _relations = value;}
			}


			/// <summary>
			/// Gets the fields collection.
			/// </summary>
			/// <value>The fields.</value>
			public EntityFieldsCollection Fields
			{
				get { return _fields;}
			}


			/// <summary>
			/// Get or set the name of the entity. The name also has to be unique in the container where this definition is located.
			/// </summary>
			/// <value>The name.</value>
			public string Name
			{
				get { return _name;}
				set
				{
					_name = value;
					MarkEntityDefinitionAsChanged(ObjectChangeType.EntityCore);
					MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityCore);
				}
			}


			/// <summary>
			/// Get or set the target element on which the entity is based. Don't use this property to set the class' member
			/// variable directly. Used for testing purposes, as these table objects came from a source, which isn't a database connection, 
			/// but rather an SQL Script, the script tables are set to their match o the database tableobjects.
			/// </summary>
			/// <value>The target.</value>
			public IEntityMapTargetElement Target
			{
				get { return _target;}
				set { _target = value;}
			}


			/// <summary>
			/// Gets the CustomProperties
			/// </summary>
			public CustomProperties CustomProperties
			{
				get { return _customProperties; }
			}

			/// <summary>
			/// Gets the super type of this entity. Only filled for TargetPerEntity entities and the subtypes part of a hierarchy.
			/// Read-only
			/// </summary>
			/// <value>The super type.</value>
			public EntityDefinition SuperType
			{
				get { return _superTypeEntity; }
			}

						
			/// <summary>
			/// Gets the the relation to the supertype's EntityDefinition. Read-only.
			/// </summary>
			public EntityRelation RelationToSuperTypeEntity
			{
				get { return _relationToSuperTypeEntity; }
			}

			/// <summary>
			/// Gets or sets the discriminator value.
			/// The discriminator value is the value in the fetch predicate of one or more EntityFields if
			/// using TargetPerEntityHierarchy hierarchies, on the field as indicated with DiscriminatorField in the root of the hierarchy. 
			/// For example, a type PersonEmployee has a discriminator value of '1' and maps to the fields Login and Level (field mapping comes
			/// from the hierarchy root). The predicate would looks like: FieldCompareValuePredicate: [FieldOfRoot] == 1 AND ([LoginFieldOfThisEntity] == "value" AND [LevelFieldOfThisEntity] == "value")
			/// </summary>
			/// <value>The discriminator value.</value>
			public Object DiscriminatorValue
			{
				get { return _discriminatorValue;}
				set
				{
					if(this.HierarchyType != InheritanceHierarchyType.TargetPerEntityHierarchy)
					{
						// This checks the hierarchy through the root, so it works on subtypes,
						// whose own stored type is None.
						throw new InternalErrorException("DiscriminatorValue_set", "EntityDefinition", "DiscriminatorValue can't be set on an entity which isn't in a TargetPerEntityHierarchy hierarchy");
					}
					// The values are compared by reference, so a newly boxed value equal to the
					// current one still counts as a change and fires events.
					bool valueChanged = !((_discriminatorValue == value));
					if(valueChanged)
					{
						_discriminatorValue = value;
						this.MarkEntityDefinitionAsChanged(ObjectChangeType.EntityHierarchyData);
						this.MarkEntityDefinitionRequiresRedraw(ObjectChangeType.EntityHierarchyData);
					}
				}
			}


			/// <summary>
			/// Gets the discriminator field: the shared field between all hierarchy entities used to discriminate entities of this entity (sub-)type. 
			/// EntityName/DiscriminatorValue/DiscriminatorField tuples are used to check which type an entity in the resultset is of, and which fields in the tuple
			/// are also in the resultset, besides the discriminator field. 
			/// Read-only.
			/// </summary>
			/// <value>The discriminator field.</value>
			public EntityFieldDefinition DiscriminatorField
			{
				get {return _discriminatorField;}
			}


			/// <summary>
			/// Gets whether this instance is a hierarchy root or not. Read only.
			/// </summary>
			public bool IsHierarchyRoot
			{
				// An entity is the root only when it has no supertype and its own stored type is
				// not None. Subtypes always store None (see SetSuperTypeEntity), so a subtype can
				// never count as a root, and the real hierarchy type lives only on the root.
				get { return ((_superTypeEntity == null) && (_hierarchyType != InheritanceHierarchyType.None));}
			}


			/// <summary>
			/// Gets whether this instance is a subtype of a hierarchy tree. Read only.
			/// </summary>
			public bool IsSubType
			{
				get { return (IsInHierarchy && !IsHierarchyRoot);}
			}


			/// <summary>
			/// Gets whether this instance is part of a hierarchy tree. Read only.
			/// </summary>
			public bool IsInHierarchy
			{
				get { return ((_superTypeEntity != null) || (IsHierarchyRoot));}
			}

			
			/// <summary>
			/// Gets the type of hierarchy.
			/// </summary>
			/// <value>The type of the hierarchy.</value>
			public InheritanceHierarchyType HierarchyType
			{
				get
				{
					if(!IsInHierarchy)
					{
						return InheritanceHierarchyType.None;
					}
					else if(IsHierarchyRoot)
					{
						return _hierarchyType;
					}
					else
					{
						// Subtypes store None, so their hierarchy type is always read from the
						// root. A chain of supertypes leads to one GetRootOfHierarchy call per
						// level.
						return this.GetRootOfHierarchy().HierarchyType;
					}
				}
				set {_hierarchyType = value;}
			}


			/// <summary>
			/// Gets the collection of all IEntityFieldMapTargetElement instances mapped on EntityFieldDefinition instances present within this
			/// instance. Read-only
			/// </summary>
			public ArrayList MappedTargetFields
			{
				get { return _fields.MappedTargetFields; }
			}

			
			/// <summary>
			/// Gets the unmapped target fields.
			/// </summary>
			/// <value>The unmapped target fields.</value>
			public ArrayList UnmappedTargetFields
			{
				get 
				{
					// In a TargetPerEntityHierarchy subtype, target fields mapped anywhere up the
					// hierarchy are filtered out of the unmapped list. The root and other entities
					// get the live list itself.
					if(this.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy && !IsHierarchyRoot)
					{
						// in this hierarchy (TargetPerEntityHiearchy, and there is a root both are a shared responsibily-type
						// therefore, the 'unmapped' in the root defines which fields are unmapped in sub-entities. 
						ArrayList toReturn = new ArrayList();
						// we need to compare target fields for that.
						ArrayList targetFieldsMappedInHierarchy = this.MappedHierarchyTargetFields;
						foreach(IEntityFieldMapTargetElement targetField in this._unmappedTargetFields)
						{
							if(!targetFieldsMappedInHierarchy.Contains(targetField))
							{
								toReturn.Add(targetField);
							}
						}
						return toReturn;
					}
					else
					{
						return _unmappedTargetFields;
					}
				}
			}


			/// <summary>
			/// Gets whether this instance is a hierarchy leaf or not. Read only.
			/// </summary>
			public bool IsHierarchyLeaf
			{
				// This is true for any entity outside a hierarchy, because GetSubTypes then
				// returns an empty list.
				get { return GetSubTypes().Count<=0;}
			}


			/// <summary>
			/// Gets the related entities and their relations associated with this entity entity. 
			/// Hashtable contains Key=entityDefinitionInstance, Value=relationCollection. The RelationCollection instance
			/// contains the EntityRelations between this and the entity definition instance key and also the entity itself.
			/// </summary>
			[Browsable(false)]
			public Hashtable RelatedEntitiesAndRelations
			{
				get { return _relatedEntitiesAndRelations;}
			}

			#region IProjectElement Members

			/// <summary>
			/// Get the name of the project element object
			/// </summary>
			public string ElementName
			{
				get{return _name;}
			}

			/// <summary>
			/// Get the target name of the project element object (table or view)
			/// </summary>
			public string ElementTargetName
			{
				get { 					
					if(_target!=null)
					{
						return _target.ContainingSchema.SchemaOwner+"."+_target.Name;
					}
					return string.Empty;
				}
			}

			#endregion

			/// <summary>
			/// Gets the version number of this object. 
			/// </summary>
			public ElementVersion Version
			{
				get { return _version;}
			}

			/// <summary>
			/// Additional namespaces to use in the generated classes for this entity.
			/// </summary>
			public List<string> AdditionalNamespaces
			{
				get { return _additionalNamespaces;}
			}

			/// <summary>
			/// Additional interfaces to attach to the generated classes for this entity.
			/// </summary>
			public List<string> AdditionalInterfaces
			{
				get { return _additionalInterfaces;}
			}
			#endregion
		}
	}
}
