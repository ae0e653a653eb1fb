using System;
using System.Text;
using System.Runtime.Serialization;
using System.ComponentModel;

using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore.Entities
{
	/// <summary>
	/// Class which contains the information for a relationship list, contains the relationEndPoint mappings to other entities
	/// </summary>
	[Serializable()]
	public class EntityRelation:ISerializable, IRelation
	{
		#region Class Member Declarations

		private EntityRelationType			_relationType;
		private EntityDefinition			_relationStartPoint;
		private EntityDefinition			_relationEndPoint;
		private EntityRelationCollection	_relationsToWalk;			// for the ManyToMany relations
		private FieldRelationCollection		_fieldRelations;			// for OneToMany, ManyToOne and OneToOne
		private IDBRelation				_basedOnDBRelation;
		private string						_utilizingPropertyName;
		private bool						_relationIsHidden;
		private bool						_utilizingPropertyIsHidden;
		private bool						_isCustomRelation;
		private bool						_isUsedForHierarchy;		// added version 1.1

		private ElementVersion				_version;					// added version 1.2

		[NonSerialized]
		private	object						_tag;					// tag object, used by the application instance only, at rt. RESERVED BY APPLICATION
		#endregion

		#region Class Constructors

		/// <summary>
		/// CTor. Constructor for one to one, one to many and many to one relationships.
		/// </summary>
		/// <param name="relationType">Type of relation. Can't be ManyToMany</param>
		/// <param name="relationStartPoint">Start point of the relationship</param>
		/// <param name="relationEndPoint">End point of the relationship</param>
		/// <param name="basedOnDBRelation">DBRelation object on which this relation is based</param>
		/// <param name="fieldRelations">Collection of field relations. The start point/end point relation is based on the order the fields are in this collection</param>
		public EntityRelation(EntityRelationType relationType, EntityDefinition relationStartPoint, EntityDefinition relationEndPoint, IDBRelation basedOnDBRelation, FieldRelationCollection fieldRelations)
		{
			if(relationType == EntityRelationType.ManyToMany)
			{
				throw new ArgumentException("relationType cannot be set to ManyToMany using this constructor.", "relationType");
			}
			
			InitClass(relationType, relationStartPoint, relationEndPoint, basedOnDBRelation, fieldRelations, false);
		}
		
		
		
		
		/// <summary>
		/// CTor. Constructor for one to one, one to many and many to one relationships. For custom relations.
		/// </summary>
		/// <param name="relationType">Type of relation. Can't be ManyToMany</param>
		/// <param name="relationStartPoint">Start point of the relationship</param>
		/// <param name="relationEndPoint">End point of the relationship</param>
		/// <param name="basedOnDBRelation">DBRelation object on which this relation is based</param>
		/// <param name="fieldRelations">Collection of field relations. The start point/end point relation is based on the order the fields are in this collection</param>
		/// <param name="isCustomRelation">True if the relation is a custom added one, otherwise false</param>
		public EntityRelation(EntityRelationType relationType, EntityDefinition relationStartPoint, EntityDefinition relationEndPoint, IDBRelation basedOnDBRelation, FieldRelationCollection fieldRelations, bool isCustomRelation)
		{
			if(relationType == EntityRelationType.ManyToMany)
			{
				throw new ArgumentException("relationType cannot be set to ManyToMany using this constructor.", "relationType");
			}
			
			InitClass(relationType, relationStartPoint, relationEndPoint, basedOnDBRelation, fieldRelations, isCustomRelation);
		}
		
		
		/// <summary>
		/// CTor. Constructor for many to many relationships.
		/// </summary>
		/// <param name="relationType">Type of relation. MUST be ManyToMany!</param>
		/// <param name="relationStartPoint">Start point of the relationship</param>
		/// <param name="relationEndPoint">End point of the relationship</param>
		/// <param name="basedOnDBRelation">DBRelation object on which this relation is based</param>
		/// <param name="relationsToWalk">Collection of relations to walk to come from the start point to the end point</param>
		public EntityRelation(EntityRelationType relationType, EntityDefinition relationStartPoint, EntityDefinition relationEndPoint, IDBRelation basedOnDBRelation, EntityRelationCollection relationsToWalk)
		{
			if(relationType != EntityRelationType.ManyToMany)
			{
				throw new ArgumentException("relationType is not set to ManyToMany.", "relationType");
			}

			InitClass(relationType, relationStartPoint, relationEndPoint, basedOnDBRelation, relationsToWalk, false);
		}
		
		
		/// <summary>
		/// CTor. Constructor for many to many relationships. For custom added relations.
		/// </summary>
		/// <param name="relationType">Type of relation. MUST be ManyToMany!</param>
		/// <param name="relationStartPoint">Start point of the relationship</param>
		/// <param name="relationEndPoint">End point of the relationship</param>
		/// <param name="basedOnDBRelation">DBRelation object on which this relation is based</param>
		/// <param name="relationsToWalk">Collection of relations to walk to come from the start point to the end point</param>
		/// <param name="isCustomRelation">True if the relation is a custom added one, otherwise false</param>
		public EntityRelation(EntityRelationType relationType, EntityDefinition relationStartPoint, EntityDefinition relationEndPoint, IDBRelation basedOnDBRelation, EntityRelationCollection relationsToWalk, bool isCustomRelation)
		{
			if(relationType != EntityRelationType.ManyToMany)
			{
				throw new ArgumentException("relationType is not set to ManyToMany.", "relationType");
			}

			InitClass(relationType, relationStartPoint, relationEndPoint, basedOnDBRelation, relationsToWalk, isCustomRelation);
		}
		
		
		/// <summary>
		/// Returns true if the field passed is used within the relation as participating field, otherwise false.
		/// </summary>
		/// <param name="field">Field to verify</param>
		/// <returns>True if the field is participating, otherwise false</returns>
		public bool ContainsField(EntityFieldDefinition field)
		{
			bool toReturn = false;
			if(_relationType == EntityRelationType.ManyToMany)
			{
				// Both relations to walk are searched.
				toReturn = _relationsToWalk[0].ContainsField(field) || _relationsToWalk[1].ContainsField(field);
			}
			else
			{
				foreach(EntityFieldRelation fieldRelation in _fieldRelations)
				{
					if((fieldRelation.RelationStartField == field) || (fieldRelation.RelationEndField == field))
					{
						toReturn = true;
						break;
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Returns the hashcode for this relation instance
		/// </summary>
		/// <returns>a hashcode</returns>
		public override int GetHashCode()
		{
			// Equals is overridden but the hash stays reference based, so two relations that
			// compare equal can still hash differently in a hashtable.
			return base.GetHashCode ();
		}
		

		/// <summary>
		/// Compares the current instance with another object. 
		/// </summary>
		/// <param name="obj">The objectto compare with the current instance </param>
		/// <returns>true if the instance passed in is an EntityRelation with the same relation type, the same start and end points and
		/// the same relations to walk or field relations, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			EntityRelation object2Compare = obj as EntityRelation;
			
			if(object2Compare == null)
			{
				// Object is of the wrong type
				return false;
			}

			// first check relationType
			if(object2Compare.RelationType !=_relationType)
			{
				return false;
			}
			
			// check the endpoints of the relation
			if((object2Compare.RelationStartPoint != _relationStartPoint) || (object2Compare.RelationEndPoint != _relationEndPoint))
			{
				return false;
			}
			bool equal = true;
			if(_relationType == EntityRelationType.ManyToMany)
			{
				// compare the relations to walk
				equal = (_relationsToWalk[0].Equals(object2Compare.RelationsToWalk[0]) && _relationsToWalk[1].Equals(object2Compare.RelationsToWalk[1]));
			}
			else
			{
				// compare the field relations
				for(int lLoop = 0; lLoop < _fieldRelations.Count; lLoop++)
				{
					EntityFieldRelation fieldRelation = _fieldRelations[lLoop];
					equal = (equal && (object2Compare.FieldRelations.IndexOf(fieldRelation) >= 0));
					if(!equal)
					{
						break;
					}
				}
			}
			return equal;
		}

		
		
		/// <summary>
		/// Replaces every reference to fieldToReplace in the collection of relations or in the collection of field-relations, with fieldtoReplaceWith
		/// </summary>
		/// <param name="fieldToReplace">Field to search</param>
		/// <param name="fieldToReplaceWith">Field to replace with</param>
		internal void ReplaceField(EntityFieldDefinition fieldToReplace, EntityFieldDefinition fieldToReplaceWith)
		{
			// search the fields to see which one we need to replace by the field fieldToReplaceWith.
			if(_relationType == EntityRelationType.ManyToMany)
			{
				// have to walk both collections, since we don't know to which field occurences
				// the field fieldToReplace refers
				_relationsToWalk[0].ReplaceField(fieldToReplace, fieldToReplaceWith);
				_relationsToWalk[1].ReplaceField(fieldToReplace, fieldToReplaceWith);
			}
			else
			{
				foreach(EntityFieldRelation fieldRelation in _fieldRelations)
				{
					// Start is tested before end, so a field used as both start and end field in
					// the same field relation (a self-relation) is replaced on the start side
					// only.
					if(fieldRelation.RelationStartField == fieldToReplace)
					{
						// The found is a relation start field.
						fieldRelation.RelationStartField = fieldToReplaceWith;
						// update the relation start point
						_relationStartPoint = fieldToReplaceWith.ContainingEntity;
					}
					else if(fieldRelation.RelationEndField == fieldToReplace)
					{
						// The found is a relation end field.
						fieldRelation.RelationEndField = fieldToReplaceWith;
						// update the relation end point
						_relationEndPoint = fieldToReplaceWith.ContainingEntity;
					}
				}
			}
		}
		#endregion

		#region ISerializable Member
		/// <summary>
		/// CTor used for serialization
		/// </summary>
		/// <param name="info">the object to read the data from</param>
		/// <param name="context">the context from which we're deserializing</param>
		private EntityRelation(SerializationInfo info, StreamingContext context)
		{
			_relationType = (EntityRelationType)info.GetValue("_relationType", typeof(EntityRelationType));
			_relationStartPoint = (EntityDefinition)info.GetValue("_relationStartPoint", typeof(EntityDefinition));
			_relationEndPoint = (EntityDefinition)info.GetValue("_relationEndPoint", typeof(EntityDefinition));
			_relationsToWalk = (EntityRelationCollection)info.GetValue("_relationsToWalk", typeof(EntityRelationCollection));
			_fieldRelations = (FieldRelationCollection)info.GetValue("_fieldRelations", typeof(FieldRelationCollection));
			_basedOnDBRelation = (IDBRelation)info.GetValue("_basedOnDBRelation", typeof(IDBRelation));
			_utilizingPropertyName = info.GetString("_utilizingPropertyName");
			// Booleans are read through the helper because "_isUsedForHierarchy" and other flags
			// may be absent in older serialized state.
			_utilizingPropertyIsHidden = GeneralUtils.InfoGetBoolean(info, "_utilizingPropertyIsHidden");
			_relationIsHidden = GeneralUtils.InfoGetBoolean(info, "_relationIsHidden");
			_isCustomRelation = GeneralUtils.InfoGetBoolean(info, "_isCustomRelation");
			_isUsedForHierarchy = GeneralUtils.InfoGetBoolean(info, "_isUsedForHierarchy");

			// Read through the helper rather than info.GetValue so that state without a "_version"
			// entry yields null instead of throwing.
			_version = (ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(ElementVersion));
			if(_version==null)
			{
				// _version property added in v1.2 so state can contain null if an older version is de-serialized
				_version = new ElementVersion();
			}
		}


		/// <summary>
		/// Fills SerializationInfo with the needed data.
		/// </summary>
		/// <param name="info">the objede to fill with data</param>
		/// <param name="context">the context to which we're serialzing</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_relationType", _relationType, typeof(EntityRelationType));
			info.AddValue("_relationStartPoint", _relationStartPoint, typeof(EntityDefinition));
			info.AddValue("_relationEndPoint", _relationEndPoint, typeof(EntityDefinition));
			info.AddValue("_relationsToWalk", _relationsToWalk, typeof(EntityRelationCollection));
			info.AddValue("_fieldRelations", _fieldRelations, typeof(FieldRelationCollection));
			info.AddValue("_basedOnDBRelation", _basedOnDBRelation, typeof(IDBRelation));
			info.AddValue("_utilizingPropertyName", _utilizingPropertyName);
			info.AddValue("_utilizingPropertyIsHidden", _utilizingPropertyIsHidden);
			info.AddValue("_relationIsHidden", _relationIsHidden);
			info.AddValue("_isCustomRelation", _isCustomRelation);
			info.AddValue("_isUsedForHierarchy", _isUsedForHierarchy);

			// The tag is not written, so a deserialized relation always has a null tag.
			info.AddValue("_version", _version, typeof(ElementVersion));
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a copy of this object
		/// </summary>
		/// <returns>new relation object copy of this instance</returns>
		internal EntityRelation CreateCopy()
		{
			EntityRelation toReturn = null;
			if(_relationType == EntityRelationType.ManyToMany)
			{
				EntityRelationCollection newRelationsToWalk = new EntityRelationCollection();
				// The walked relations are copied deeply, but the start and end entities and the
				// DB relation are shared with the original.
				newRelationsToWalk.Add(_relationsToWalk[0].CreateCopy());
				newRelationsToWalk.Add(_relationsToWalk[1].CreateCopy());
				toReturn = new EntityRelation(_relationType, _relationStartPoint, _relationEndPoint, _basedOnDBRelation, newRelationsToWalk, _isCustomRelation);
			}
			else
			{
				FieldRelationCollection newFieldRelations = new FieldRelationCollection();
				for(int i = 0; i < _fieldRelations.Count; i++)
				{
					// Field relation objects are new, but they point to the same field definitions
					// as the original.
					newFieldRelations.Add(new EntityFieldRelation(_fieldRelations[i].RelationStartField, _fieldRelations[i].RelationEndField));
				}
				toReturn = new EntityRelation(_relationType, _relationStartPoint, _relationEndPoint, _basedOnDBRelation, newFieldRelations, _isCustomRelation);
			}
			return toReturn;
		}


		/// <summary>
		/// Creates a relation object which is mirrored. This method can be used when a relation is not changeble in one way because the
		/// start and end points are fixed and all other information such as fields relations are known. Via this method a new relation can
		/// be created which is exactly the same as this relation object but with a few differences: The relation type
		/// mirrored (OneToMany will be ManyToOne and a ManyToOne will become a OneToMany relation) and the start and
		/// end points are switched. The catalog/schema/table/field names are kept the same.
		/// </summary>
		/// <returns>New relation with the start and end point etc. switched and the relation type set to the opposite
		/// 1:N or N:1 relation</returns>
		public EntityRelation CreateMirroredCopy()
		{
			EntityRelationType fkRelationType = EntityRelationType.OneToMany;
			EntityRelation result = null;

			switch(_relationType)
			{
				// 1:1 and M:N are symmetric, so only the direction flips and the type stays. 1:N
				// and N:1 swap.
				case EntityRelationType.OneToOne:
				case EntityRelationType.ManyToMany:
					fkRelationType = _relationType;
					break;
				case EntityRelationType.ManyToOne:
					fkRelationType = EntityRelationType.OneToMany;
					break;
				case EntityRelationType.OneToMany:
					fkRelationType = EntityRelationType.ManyToOne;
					break;
			}

			if(_relationType == EntityRelationType.ManyToMany)
			{
				// have walk the relations to walk and call copymirrored on all relations. In that copymirrored call
				// all start/end points are flipped so we only have to create two new EntityRelations: one based
				// on the passed in relation's end point and the other one based on this' relation start point
				EntityRelationCollection newCollection = new EntityRelationCollection();
				newCollection.Add(_relationsToWalk[1].CreateMirroredCopy());
				newCollection.Add(_relationsToWalk[0].CreateMirroredCopy());
				result = new EntityRelation(fkRelationType, this._relationEndPoint, this._relationStartPoint, this._basedOnDBRelation, newCollection, this._isCustomRelation);
			}
			else
			{
				FieldRelationCollection newFieldRelations = new FieldRelationCollection();
				for(int i = 0; i < _fieldRelations.Count; i++)
				{
					// The start and end fields swap in each pair, keeping the pairs in their
					// original order.
					newFieldRelations.Add(new EntityFieldRelation(_fieldRelations[i].RelationEndField, _fieldRelations[i].RelationStartField));
				}
				result = new EntityRelation(fkRelationType, this._relationEndPoint, this._relationStartPoint, this._basedOnDBRelation, newFieldRelations, this._isCustomRelation);
			}
			return result;
		}


		/// <summary>
		/// Creates the utilizing property description based on the relation's structure
		/// </summary>
		internal string CreateUtilizingPropertyDescription()
		{
			StringBuilder descriptionText = new StringBuilder();
			int loopCounter = 0;
			switch(_relationType)
			{
				case EntityRelationType.ManyToMany:
					descriptionText.AppendFormat("Returns a typed collection with one or more instances of the entity '{0}'", _relationEndPoint.Name);
					descriptionText.AppendFormat(" which are indirectly related to the instance of the entity '{0}'", _relationStartPoint.Name);
					// The intermediate entity is the end point of the first walked relation.
					descriptionText.AppendFormat(" via a relation with the intermediate entity '{0}'.", _relationsToWalk[0]._relationEndPoint.Name);
					break;
				case EntityRelationType.OneToMany:
					descriptionText.AppendFormat("Returns a typed collection with one or more instances of the entity '{0}'", _relationEndPoint.Name);
					descriptionText.AppendFormat(" which are directly related to the instance of the entity '{0}' where", _relationStartPoint.Name);
					loopCounter = 0;
					foreach(EntityFieldRelation fieldRelation in _fieldRelations)
					{
						if(loopCounter > 0)
						{
							descriptionText.Append(" AND");
						}
						// Produces text such as " Customer.Id=Order.CustomerId AND
						// Customer.Site=Order.Site".
						descriptionText.AppendFormat(" {0}.{1}={2}.{3}", 
							fieldRelation.RelationStartField.ContainingEntity.Name, fieldRelation.RelationStartField.FieldName,
							fieldRelation.RelationEndField.ContainingEntity.Name, fieldRelation.RelationEndField.FieldName);
						loopCounter++;
					}
					break;
				case EntityRelationType.OneToOne:
				case EntityRelationType.ManyToOne:
					descriptionText.AppendFormat("Returns one instance of the entity '{0}' which are directly related to the instance of the entity '{1}' where",
						_relationEndPoint.Name, _relationStartPoint.Name);
					loopCounter = 0;
					foreach(EntityFieldRelation fieldRelation in _fieldRelations)
					{
						// Pairs with a missing field or entity are skipped, and " AND" is only
						// placed between pairs that were written. In the 1:N branch above, a null
						// field would throw.
						if(fieldRelation.RelationStartField != null && fieldRelation.RelationStartField.ContainingEntity != null
							&& fieldRelation.RelationEndField != null && fieldRelation.RelationEndField.ContainingEntity != null)
						{
							if(loopCounter > 0)
							{
								descriptionText.Append(" AND");
							}
							descriptionText.AppendFormat(" {0}.{1}={2}.{3}", 
								fieldRelation.RelationStartField.ContainingEntity.Name, fieldRelation.RelationStartField.FieldName,
								fieldRelation.RelationEndField.ContainingEntity.Name, fieldRelation.RelationEndField.FieldName);
							loopCounter++;
						}
					}
					break;
			}
			return descriptionText.ToString();
		}


		/// <summary>
		/// Returns the description of this relation
		/// </summary>
		/// <returns>description</returns>
		public override string ToString()
		{
			if(_relationType != EntityRelationType.ManyToMany)
			{
				return string.Format("{0} - {1} {2}", _relationStartPoint.Name, _relationEndPoint.Name, EntityUtils.RelationType2String(_relationType));
			}
			else
			{
				return string.Format("{0} - {1} {2} (via {3})", _relationStartPoint.Name, _relationEndPoint.Name,
					EntityUtils.RelationType2String(_relationType), _relationsToWalk[0].RelationEndPoint.Name);
			}
		}


		/// <summary>
		/// Returns the description of this relation, with or without the fieldnames
		/// </summary>
		/// <param name="embedFieldNames">true if the fields should be included</param>
		/// <returns>description</returns>
		public string ToString(bool embedFieldNames)
		{
			// M:N relations have no field relations of their own, so they always fall back to the
			// short description.
			if(!embedFieldNames || (_relationType == EntityRelationType.ManyToMany))
			{
				return ToString();
			}
			StringBuilder toReturn = new StringBuilder();
			if(_relationType != EntityRelationType.ManyToMany)
			{
				toReturn.AppendFormat("{0}.", _relationStartPoint.Name);
				// The start fields and then the end fields are listed in collection order, so
				// position i on each side forms a pair. For example, "A.X/Y - B.P/Q 1:n" pairs X
				// with P and Y with Q.
				for(int i = 0; i < _fieldRelations.Count; i++)
				{
					if(i > 0)
					{
						toReturn.Append("/");
					}
					toReturn.Append(_fieldRelations[i].RelationStartField.FieldName);
				}
				toReturn.AppendFormat(" - {0}.", _relationEndPoint.Name);
				for(int i = 0; i < _fieldRelations.Count; i++)
				{
					if(i > 0)
					{
						toReturn.Append("/");
					}
					toReturn.Append(_fieldRelations[i].RelationEndField.FieldName);
				}
				toReturn.AppendFormat(" {0}", EntityUtils.RelationType2String(_relationType));
			}
			return toReturn.ToString();
		}

		#endregion
		
		#region Private Methods

		/// <summary>
		/// Initializes the class for use as a 11, 1M and M1 relationship
		/// </summary>
		/// <param name="relationType">Type of relation. Can't be ManyToMany</param>
		/// <param name="relationStartPoint">Start point of the relationship</param>
		/// <param name="relationEndPoint">End point of the relationship</param>
		/// <param name="basedOnDBRelation">DBRelation object on which this relation is based</param>
		/// <param name="fieldRelations">Collection of field relations. The start point/end point relation is based on the order the fields are in this collection</param>
		/// <param name="isCustomRelation">True if the relation is a custom (manually added) one</param>
		private void InitClass(EntityRelationType relationType, EntityDefinition relationStartPoint, EntityDefinition relationEndPoint, IDBRelation basedOnDBRelation, FieldRelationCollection fieldRelations, bool isCustomRelation)
		{
			// Only the 1:1/1:N/N:1 initializer clears the tag. The M:N initializer leaves it at
			// the field default, which is also null.
			_tag = null;
			_relationType = relationType;
			_relationsToWalk = null;		// not used for 1/N relations
			_relationStartPoint = relationStartPoint;
			_relationEndPoint = relationEndPoint;
			// The collection is stored by reference, so later changes to it by the caller show up
			// in this relation.
			_fieldRelations = fieldRelations;
			_basedOnDBRelation = basedOnDBRelation;

			if(_relationStartPoint == _relationEndPoint)
			{
				// Self-relation: the property name is the entity name plus the first end field's
				// name, so two self-relations over different fields get distinct names. This
				// requires at least one field relation; an empty collection throws here.
				_utilizingPropertyName = _relationStartPoint.Name + _fieldRelations[0].RelationEndField.FieldName;
			}
			else
			{
				_utilizingPropertyName = relationEndPoint.Name;
			}

			_utilizingPropertyIsHidden = false;
			_relationIsHidden = false;
			_isUsedForHierarchy = false;
			_isCustomRelation = isCustomRelation;
			_version = new ElementVersion();
		}


		/// <summary>
		/// Initializes the class for use as a M:N relationship
		/// </summary>
		/// <param name="relationType">Type of relation. MUST be ManyToMany!</param>
		/// <param name="relationStartPoint">Start point of the relationship</param>
		/// <param name="relationEndPoint">End point of the relationship</param>
		/// <param name="basedOnDBRelation">DBRelation object on which this relation is based</param>
		/// <param name="relationsToWalk">Collection of relations to walk to come from the start point to the end point</param>
		/// <param name="isCustomRelation">True if the relation is a custom (manually added) one, otherwise false</param>
		private void InitClass(EntityRelationType relationType, EntityDefinition relationStartPoint, EntityDefinition relationEndPoint, IDBRelation basedOnDBRelation, EntityRelationCollection relationsToWalk, bool isCustomRelation)
		{
			_relationType = relationType;
			// Stored by reference. Other members assume the collection holds at least two
			// relations.
			_relationsToWalk = relationsToWalk;
			_relationStartPoint = relationStartPoint;
			_relationEndPoint = relationEndPoint;
			_fieldRelations = null;		// not used for many to many relations
			// M:N names never get the self-relation suffix that the other initializer adds.
			_utilizingPropertyName = relationEndPoint.Name;
			_basedOnDBRelation = basedOnDBRelation;
			_utilizingPropertyIsHidden = false;
			_relationIsHidden = false;
			_isUsedForHierarchy = false;
			_isCustomRelation = isCustomRelation;
			_version = new ElementVersion();
		}
		#endregion
		
		#region Class Property Declarations
		/// <summary>Gets the reference to the relationships' version class member</summary>
		public ElementVersion Version
		{
			get {return _version;}
		}


		/// <summary>
		/// Gets/sets the tag object of this relation. This object is NOT included in the relation signature, nor saved to disk. It's 
		/// deserialized to nothing. This object can be used by the application instance for any purpose. 
		/// </summary>
		[Browsable(false)]
		public object Tag
		{
			get { return _tag; }
			set	{ _tag = value; }
		}
		

		/// <summary>
		/// Gets the description of the utilizing property, based on the relation's structure and the content of the relation
		/// </summary>
		[Browsable(false)]
		public string UtilizingPropertyDescription
		{
			get
			{
				return CreateUtilizingPropertyDescription();
			}
		}

		/// <summary>Gets/sets the relation's utilizing property name</summary>
		public string UtilizingPropertyName
		{
			get {return _utilizingPropertyName;}
			set 
			{
				if(_utilizingPropertyName != value)
				{
					_version.MarkAsChanged();
				}
				// The version is only marked when the value actually differs. Assigning an equal
				// value leaves it untouched.
				_utilizingPropertyName = value;
			}
		}

		/// <summary>Gets/sets the relation's type. Only if relation is marked as IsCustomRelation, else the relation type is unchangeable</summary>
		[Browsable(false)]
		public EntityRelationType RelationType
		{
			get {return _relationType;}
			set 
			{
				// Assignments to non-custom relations are silently ignored; no exception is
				// thrown.
				if(_isCustomRelation)
				{
					// can only change type if custom.
					if(_relationType != value)
					{
						_version.MarkAsChanged();
					}
					// Only the type changes. The field relation and relations-to-walk collections
					// are not rebuilt to match the new type.
					_relationType = value;
				}
			}
		}

		/// <summary>Gets the relation's start point (entity definition object)</summary>
		[Browsable(false)]
		public EntityDefinition RelationStartPoint
		{
			get {return _relationStartPoint;}
		}

		/// <summary>Gets the relation's end point (entity definition object)</summary>
		[Browsable(false)]
		public EntityDefinition RelationEndPoint
		{
			get {return _relationEndPoint;}
		}

		
		/// <summary>Gets the relation's walk path, only used for N:M relations</summary>
		[Browsable(false)]
		public EntityRelationCollection RelationsToWalk
		{
			get {return _relationsToWalk;}
		}


		/// <summary>Gets the relation's field relation mappings, used for 1:1, 1:n and n:1</summary>
		[Browsable(false)]
		public FieldRelationCollection FieldRelations
		{
			get {return _fieldRelations;}
		}


		/// <summary>Gets/sets the DBRelation object, the relation is based on.</summary>
		[Browsable(false)]
		public IDBRelation BasedOnDBRelation
		{
			get {return _basedOnDBRelation;}
			set 
			{
				_basedOnDBRelation = value;
			}
		}


		/// <summary>
		/// Gets the full description of the relation, including fieldnames.
		/// </summary>
		[Browsable(false)]
		public string FullDescriptionWithFieldNames
		{
			get {return ToString(true);}
		}


		/// <summary>
		/// Gets or sets the utilizing property is hidden or not. A utilizing property can be hidden by the user via the visual model
		/// </summary>
		public bool UtilizingPropertyIsHidden
		{
			get {return _utilizingPropertyIsHidden;}
			set 
			{
				// While the relation is hidden the utilizing property stays hidden, and
				// assignments here are ignored.
				if(!_relationIsHidden)
				{
					if(_utilizingPropertyIsHidden != value)
					{
						_version.MarkAsChanged();
					}
					_utilizingPropertyIsHidden = value;
				}
			}
		}


		/// <summary>
		/// Gets or sets if the relation is hidden or not
		/// </summary>
		[Browsable(false)]
		public bool RelationIsHidden
		{
			get {return _relationIsHidden;}
			set 
			{
				if(_relationIsHidden != value)
				{
					_version.MarkAsChanged();
				}
				_relationIsHidden = value;
				// if relation is hidden then the utilizing property is the same as the relation. If relation is visible then
				// the utilizing property gets to have its own visiblility preferences.
				_utilizingPropertyIsHidden = value;
			}
		}


		/// <summary>
		/// Gets / sets if the relation is a custom relation or not
		/// </summary>
		[Browsable(false)]
		public bool IsCustomRelation
		{
			get {return _isCustomRelation;}
			set 
			{
				if(_isCustomRelation != value)
				{
					_version.MarkAsChanged();
				}
				// Toggling this flag also decides whether RelationType can be changed afterwards.
				_isCustomRelation = value;
			}
		}


		/// <summary>Gets the relation's description</summary>
		public string FullDescription
		{
			get {return ToString();}
		}

		
		/// <summary>Gets the relation's start name</summary>
		public string RelationStartName
		{
			get {return _relationStartPoint.Name;}
		}

		/// <summary>Gets the relation's end name</summary>
		public string RelationEndName
		{
			get {return _relationEndPoint.Name;}
		}


		/// <summary>
		/// Gets / sets if the relation is to be used to determine a hierarchical type
		/// </summary>
		public bool IsUsedForHierarchy
		{
			get {return _isUsedForHierarchy;}
			set 
			{
				if(_isUsedForHierarchy != value)
				{
					_version.MarkAsChanged();
				}
				_isUsedForHierarchy = value;
			}
		}
		#endregion		
	}
}
