using System;
using System.Text;
using System.Runtime.Serialization;

using BRINENOR.GalbeRa.ApplicationCore.Entities;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore.TypedLists
{
	/// <summary>
	/// This class contains the actual definition of the relation which is to be used in the
	/// typed list. It wraps an entity relation to satisfy two requirements. First of all in a typed list,
	/// the same entity can be used more than once, so the same relation has to be allowed more than
	/// once. This relation is wrapped in an TypedListRelation object to allow the same entity relation to be
	/// defined more than once. The TypedListRelation object wraps the entity relation with aliases attached
	/// to the startpoint entity and the endpoint entity and a Join hint to be used in the typed list.
	/// <para>
	/// In a typed list the relations are defined in such a way that the startpoint of any relation defined
	/// is a part of the original selection collection in the typed list, or the endpoint of a previously
	/// defined relation.
	/// </para></summary>
	[Serializable()]
	public class TypedListRelation : IRelation, ISerializable
	{
		/// <summary>
		/// The same entity relation may be wrapped several times with different aliases, which is
		/// why equality is checked through Compare rather than by the relation alone.
		/// </summary>
		private EntityRelation _wrappedRelation;		
		private EntityAlias _aliasStartEntity, _aliasEndEntity;
		private JoinHint _hint;
		private DBDriverCore.ElementVersion _version;
		/// <summary>
		/// The tag is not persisted and is null after deserialization.
		/// </summary>
		[field:NonSerialized()]
		private object _tag;


		#region Events
		/// <summary>
		/// Event thrown when the typedlist relation object is changed.
		/// </summary>
		public event EventHandler TypedListRelationChanged;
		#endregion


		#region Class Constructors
		/// <summary>
		/// CTor</summary>
		/// <param name="wrappedRelation">Relation to wrap, needed to wrap the entity relation in an EntityTypedListRelation object.</param>
		/// <param name="aliasStartEntity">Entityalias object for the startpoint part of the relation object (entity)</param>
		/// <param name="aliasEndEntity">Entityalias object for the endpoint part of the relation object (entity)</param>
		/// <param name="hint">Join hint for join execution plan in database.</param>
		public TypedListRelation(EntityRelation wrappedRelation, EntityAlias aliasStartEntity, EntityAlias aliasEndEntity, JoinHint hint)
		{
			_tag = null;
			_wrappedRelation = wrappedRelation;
			_aliasEndEntity = aliasEndEntity;
			_aliasStartEntity = aliasStartEntity;
			_hint = hint;
			_version = new DBDriverCore.ElementVersion();
		}


		/// <summary>
		/// Constructor used for serialization. 
		/// </summary>
		public TypedListRelation ( SerializationInfo info, StreamingContext context )
		{
			_tag = null;
			_wrappedRelation = (EntityRelation)GeneralUtils.InfoGetValue( info, "_wrappedRelation", typeof(EntityRelation));
			_aliasStartEntity = (EntityAlias)GeneralUtils.InfoGetValue( info, "_aliasStartEntity", typeof(EntityAlias));
			_aliasEndEntity = (EntityAlias)GeneralUtils.InfoGetValue( info, "_aliasEndEntity", typeof(EntityAlias));
			_hint = (JoinHint)GeneralUtils.InfoGetValue( info, "_hint", typeof(JoinHint));
			_version = (DBDriverCore.ElementVersion)GeneralUtils.InfoGetValue( info, "_version", typeof(DBDriverCore.ElementVersion));
			// Stored data without a version gets a fresh one, so _version is never null after
			// loading.
			if(_version==null)
			{
				_version = new DBDriverCore.ElementVersion();
			}
		}
		#endregion


		#region ISerializable Members
		/// <summary>
		/// serialization
		/// </summary>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AddValue( "_wrappedRelation", _wrappedRelation, typeof(EntityRelation));
			info.AddValue( "_aliasStartEntity", _aliasStartEntity, typeof(EntityAlias));
			info.AddValue( "_aliasEndEntity", _aliasEndEntity, typeof(EntityAlias));
			info.AddValue( "_hint",_hint, typeof(JoinHint));
			info.AddValue( "_version", _version );
		}
		#endregion


		#region Class Methods
		/// <summary>
		/// Compares this TypedListRelation with the received one and returns true if equal, false otherwise. If ignoreJoinHint is set to false, the function also uses
		/// the hint to decide upon equalness of the two objects. 
		/// </summary>
		/// <param name="toCompare">TypedListRelation class to compare with.</param>
		/// <param name="ignoreJoinHint">When set to true, the join hint is not used to decide upon equalness.</param>
		/// <returns>True if the two compared objects are the same, false otherwise. </returns>
		public bool Compare(TypedListRelation toCompare, bool ignoreJoinHint)
		{
			// Aliases and the wrapped relation are compared by reference, not by value.
			bool equal = true;

			// first check if the aliases are equal
			equal &= (toCompare.AliasStartEntity == _aliasStartEntity); 
			equal &= (toCompare.AliasEndEntity == _aliasEndEntity); 

			// tne check if the underlying relation is the same
			equal &= toCompare.WrappedRelation == _wrappedRelation;
	
			// With ignoreJoinHint true, two relations that differ only in their join hint count as
			// equal.
			if(!ignoreJoinHint)
			{
				// join hints are important, so check them as well.
				equal &= toCompare.Hint == _hint;
			}
			return equal; 
		}

		
		/// <summary>
		/// override
		/// </summary>
		public override string ToString()
		{
			// Many-to-many relations throw here, so any caller that displays a description, such
			// as FullDescription, must not hold an m:n relation.
			if(_wrappedRelation.RelationType==EntityRelationType.ManyToMany)
			{
				throw new NotSupportedException("m:n relations in typed lists are not supported");
			}
				
			// Produces text like "Customer - Order 1:n", using the alias when one is set and the
			// entity name otherwise.
			return string.Format("{0} - {1} {2}", 
				this.RelationStartName, this.RelationEndName, EntityUtils.RelationType2String(_wrappedRelation.RelationType));
		}


		/// <summary>
		/// Returns a string representation of this typelistrelation. If embedFieldNames is true, the
		/// field mapping is embedded, otherwise the string representation doesn't contain the fieldnames
		/// being mapped onto each other. The latter is equal to the ToString().
		/// </summary>
		public string ToString(bool embedFieldNames)
		{
			if(_wrappedRelation.RelationType==EntityRelationType.ManyToMany)
			{
				throw new NotSupportedException("m:n relations in typed lists are not supported");
			}
				
			if(!embedFieldNames)
			{
				return this.ToString();
			}
			StringBuilder sb = new StringBuilder();
			// With field names the text looks like "A.Id - B.AId/BId 1:n", with multiple fields
			// per side joined by '/'.
			sb.AppendFormat("{0}.", this.RelationStartName);
			for(int i=0;i<_wrappedRelation.FieldRelations.Count;i++)
			{
				if(i>0)
				{
					sb.Append("/");
				}
				sb.Append(_wrappedRelation.FieldRelations[i].RelationStartField.FieldName);
			}
			sb.AppendFormat(" - {0}.", this.RelationEndName);
			for(int i=0;i<_wrappedRelation.FieldRelations.Count;i++)
			{
				if(i>0)
				{
					sb.Append("/");
				}
				sb.Append(_wrappedRelation.FieldRelations[i].RelationEndField.FieldName);
			}
			sb.AppendFormat(" {0}", EntityUtils.RelationType2String(_wrappedRelation.RelationType));
			return sb.ToString();
		}
		#endregion


		#region Custom Property Related Methods
		/// <summary>
		/// Directly marks the element as changed. This can be used after a non-silly way of messing with an entitydefinition, like
		/// removing or changing an field.
		/// </summary>
		public void MarkTypedListRelationAsChanged()
		{
			_version.MarkAsChanged();
			if(TypedListRelationChanged!=null)
			{
				TypedListRelationChanged(this, new EventArgs());
			}
		}


		/// <summary>
		/// Sets a new relation to this typedlist relation object. This relation does not to be the same as
		/// the current one. It's used when an entity bindview transformation for the underlying graph is
		/// done and all relations in entities are swapped with relations in views. 
		/// This Method doesn't basically raise an 'TypedListRelationChanged' although implicit changes
		/// are done since the version information isn't changed. This is needed since otherwise the
		/// graph has been changed, so an update connection to the adapter is established.
		/// This method doesn't check for circularity for example since that's the responsibility of
		/// the caller of this method. It should be used only by the graph transformation code to swap
		/// relations in a typedlist graph. 
		/// <remarks>This method bypasses the standard checks due a typed list graphobject.</remarks>
		/// </summary>
		internal void SetNewWrappedRelation(EntityRelation newRelation)
		{
			// Neither the version nor the change event is touched here, unlike the WrappedRelation
			// setter.
			_wrappedRelation = newRelation;
		}

		#endregion 


		#region Class Properties
		/// <summary> Returns the version information for this field </summary>
		public DBDriverCore.ElementVersion Version
		{
			get { return _version; }
		}
		
		/// <summary>
		/// Tag object, not serialized.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary> Gets / sets the entity alias object which has an alias assigned to the startpoint entity</summary>
		public EntityAlias AliasStartEntity
		{
			get{return _aliasStartEntity;}
			set
			{
				_aliasStartEntity = value;
				this.MarkTypedListRelationAsChanged();
			}
		}

		/// <summary> Gets / sets the entity alias object which has an alias assigned to the endpoint entity</summary>
		public EntityAlias AliasEndEntity
		{
			get{return _aliasEndEntity;}
			set 
			{
				_aliasEndEntity = value;
				this.MarkTypedListRelationAsChanged();
			}
		}

		/// <summary> Gets / sets the join hint to used in the typed list for this relation.</summary>
		public JoinHint Hint
		{
			get{return _hint;}
			set 
			{
				_hint = value;
				this.MarkTypedListRelationAsChanged();
			}
		}
		
		/// <summary> Gets the wrapped relation object (Entity relation).
		/// </summary>
		public EntityRelation WrappedRelation
		{
			get{return _wrappedRelation;}
			set
			{
				_wrappedRelation = value;
				this.MarkTypedListRelationAsChanged();
			}
		}


		/// <summary>
		/// Relation description with field mappings embedded.
		/// </summary>
		public string FullDescriptionWithFieldNames
		{
			get{return this.ToString(true);}
		}

		/// <summary>
		/// Relation description without field mappings embedded.
		/// </summary>
		public string FullDescription
		{
			get{return this.ToString();}
		}


		/// <summary>
		/// Gets the relation stype. With TypedLists this can't be m:n.
		/// </summary>
		public EntityRelationType RelationType
		{
			get{return _wrappedRelation.RelationType;}
		}
		
		
		/// <summary>
		/// Gets the startpoint entity. 
		/// </summary>
		public EntityDefinition RelationStartPoint
		{
			get{return _aliasStartEntity.AliassedEntity;}
		}


		/// <summary>
		/// Gets the endpoint entity. 
		/// </summary>
		public EntityDefinition RelationEndPoint
		{
			get{return _aliasEndEntity.AliassedEntity;}
		}

		/// <summary>
		/// Returns the relation walk collection for this relation object. This is a collection of one item, the same
		/// object of this object, since that's needed for methods like GetRelationStringForEntity, etc.
		/// </summary>
		public EntityRelationCollection RelationsToWalk
		{
			get{return _wrappedRelation.RelationsToWalk;}
		}

		/// <summary>
		/// Gets the collection of entity field mappings. The startpoint field's containing object is always the same
		/// as the startpoint entity of this relation object (which can be derived by using RelationStartPoint). 
		/// Likewise the endpoint field's containing object is always the same as the endpoint entity of this
		/// relation object (which can be derived by using RelationEndPoint).
		/// </summary>
		public FieldRelationCollection FieldRelations
		{
			get{return _wrappedRelation.FieldRelations;}
		}

		/// <summary>
		/// Returns true if the relation is hidden, otherwise false.
		/// </summary>
		public bool RelationIsHidden
		{
			get{return _wrappedRelation.RelationIsHidden;}
		}

		/// <summary>
		/// Returns true if the relation is a custom relation, false otherwise.
		/// </summary>
		public bool IsCustomRelation
		{
			get { return _wrappedRelation.IsCustomRelation; }
		}

		/// <summary>
		/// Returns the name of the relationstart, either the alias, or if that is empty - the entity's name.
		/// </summary>
		public string RelationStartName
		{
			get
			{
				string name = _aliasStartEntity.Alias;
				// Alias must be non-null; an empty alias falls back to the entity name.
				if(name.Length <= 0)
				{
					name = _aliasStartEntity.EntityName;
				}
				return name;
			}
		}

		/// <summary>
		/// Returns the name of the relationend, either the alias, or if that is empty - the entity's name.
		/// </summary>
		public string RelationEndName
		{
			get
			{
				string name = _aliasEndEntity.Alias;
				// Alias must be non-null; an empty alias falls back to the entity name.
				if(name.Length <= 0)
				{
					name = _aliasEndEntity.EntityName;
				}
				return name;
			}
		}
		#endregion
	}
}
