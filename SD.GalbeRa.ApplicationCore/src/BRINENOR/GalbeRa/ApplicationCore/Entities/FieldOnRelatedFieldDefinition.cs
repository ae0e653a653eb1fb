using System;

namespace BRINENOR.GalbeRa.ApplicationCore.Entities
{
	/// <summary>Simple class which stores the definition of a field on a field of another entity, used in the projection of an entity. It holds the field from the other entity, called the RelatedField, and the FieldName to use for the field on the type where this field definition is used in, the 'target' type.</summary>
	[Serializable]
	public class FieldOnRelatedFieldDefinition : System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Backing delegate for FieldOnRelatedFieldDefinitionChanged. It is a field, so it is
		/// neither in GetObjectData nor restored by the deserialization constructor, and listeners
		/// must subscribe again after loading.
		/// </summary>
		private System.EventHandler _fieldOnRelatedFieldDefinitionChanged;
		#region Class Member Declarations
		private BRINENOR.GalbeRa.ApplicationCore.EntityFieldDefinition _relatedField;
		private BRINENOR.GalbeRa.ApplicationCore.EntityRelation _relationUsed;
		private string _fieldName;
		private bool _isReadOnly;
		private BRINENOR.GalbeRa.DBDriverCore.ElementVersion _version;
		/// <summary>
		/// Not serialized. After deserialization the owner has to set ContainingEntity again; until
		/// then it stays null.
		/// </summary>
		[NonSerialized()]
		private BRINENOR.GalbeRa.ApplicationCore.EntityDefinition _containingEntity;
		#endregion
	
		#region Class Property Declarations
		/// <summary><b>Internal use only, not user methods!</b><br /><br />Version management object. If the property is changed and or updated, the value of the object returned by this property is 'marked' as the current changes bookmark.</summary>
		public BRINENOR.GalbeRa.DBDriverCore.ElementVersion Version 
		{
			get { return _version; }
		}

		/// <summary>The default setting for the Is Read only property of the field on the related field when the related field, via a relation is projected into the type where its related field belongs to. Initial value is RelatedField.IsReadOnly</summary>
		public bool IsReadOnly 
		{
			get { return _isReadOnly; }
			set { _isReadOnly = value; MarkFieldAsChanged(); }
		}
	
		/// <summary>The relation which is used to target the RelatedField</summary>
		public EntityRelation RelationUsed 
		{
			get { return _relationUsed; }
		}
	
		/// <summary>The fieldname of the field which is used for projection</summary>
		public string FieldName 
		{
			get { return _fieldName; }
			set { _fieldName = value; MarkFieldAsChanged(); }
		}

		/// <summary>Returns the relation used as full description, e.g. "EmployeeEntity.FK_OrdersEmployees.m:1.OrderEntity (OrdersEmployees)"</summary>
		public string RelationUsedFullDescription
		{
			// Throws if no relation is set, which is the state right after the parameterless
			// constructor.
			get { return _relationUsed.FullDescription; }
		}

		/// <summary>Full name of the field where this definition points at, e.g. "RelationUsed's PropertyName.RelatedField.FieldName"</summary>
		public string RelatedFieldFullName
		{
			// Joins the relation's property name and the related field's name with a dot, e.g.
			// "Orders" and "OrderId" give "Orders.OrderId". Both the relation and the related
			// field must be set.
			get { return _relationUsed.UtilizingPropertyName + "." + _relatedField.FieldName; }
		}

		/// <summary>The .NET type of the field.</summary>
		public Type DotNetType
		{
			// Mirrors the related field's type and keeps no copy, so it changes when
			// SetNewRelatedFieldAndRelation swaps the field.
			get { return _relatedField.DotNetType; }
		}

		/// <summary>The field where to the relation points at.</summary>
		public EntityFieldDefinition RelatedField 
		{
			get { return _relatedField; }
		}	
	
		/// <summary>The entity which contains this field definition. Not serialized.</summary>
		public BRINENOR.GalbeRa.ApplicationCore.EntityDefinition ContainingEntity 
		{
			get { return _containingEntity; }
			set { _containingEntity = value; }
		}
		#endregion
		
		/// <summary>The FieldOnRelatedFieldDefinitionChanged event.</summary>
		public event System.EventHandler FieldOnRelatedFieldDefinitionChanged
		{
			add { _fieldOnRelatedFieldDefinitionChanged += value; }
			remove { _fieldOnRelatedFieldDefinitionChanged -= value; }
		}
		#region Constructors
		/// <summary> CTor</summary>
		public FieldOnRelatedFieldDefinition()
		{
			// This constructor leaves the related field and relation null. Any member that reads
			// them throws until SetNewRelatedFieldAndRelation is called.
			_fieldName = String.Empty;
			_containingEntity = null;
			_version = new BRINENOR.GalbeRa.DBDriverCore.ElementVersion();
		}
		
		/// <summary> CTor</summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="relatedField">The related field.</param>
		/// <param name="relationUsed">The relation used.</param>
		public FieldOnRelatedFieldDefinition(string fieldName, EntityFieldDefinition relatedField, EntityRelation relationUsed)
		{
			_fieldName = fieldName;
			_relatedField = relatedField;
			_relationUsed = relationUsed;
			// Subscribes so that changes on the source field flow into this definition. This makes
			// this object reachable from the related field for as long as the subscription exists.
			_relatedField.EntityFieldDefinitionChanged += new System.EventHandler(this.OnRelatedFieldEntityFieldDefinitionChanged);
			// Starts with the source field's read-only setting. After that it can be changed on
			// its own, except that a read-only source forces it back to true.
			_isReadOnly = relatedField.IsReadOnly;
			_containingEntity = null;
			_version = new BRINENOR.GalbeRa.DBDriverCore.ElementVersion();
		}

		/// <summary> CTor, used with serialization logic.</summary>
		/// <param name="info">Serialization info to retrieve values from</param>
		/// <param name="context">Serialization context to use.</param>
		public FieldOnRelatedFieldDefinition(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			_fieldName = GeneralUtils.InfoGetString(info, "_fieldName");
			_relatedField = (EntityFieldDefinition)GeneralUtils.InfoGetValue(info, "_relatedField", typeof(BRINENOR.GalbeRa.ApplicationCore.EntityFieldDefinition));
			_relationUsed = (EntityRelation)GeneralUtils.InfoGetValue(info, "_relationUsed", typeof(BRINENOR.GalbeRa.ApplicationCore.EntityRelation));
			_isReadOnly = GeneralUtils.InfoGetBoolean(info, "_isReadOnly");
			_containingEntity = null;
			// Streams written without a "_version" entry give null here, so a fresh version object
			// is created. MarkFieldAsChanged dereferences _version and would fail without it.
			_version = (BRINENOR.GalbeRa.DBDriverCore.ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(BRINENOR.GalbeRa.DBDriverCore.ElementVersion));
			if(_version == null)
			{
				_version = new BRINENOR.GalbeRa.DBDriverCore.ElementVersion();
			}
			// The event subscription is not part of the stream, so it is set up again on load. A
			// null "_relatedField" entry makes this line throw.
			_relatedField.EntityFieldDefinitionChanged += new System.EventHandler(this.OnRelatedFieldEntityFieldDefinitionChanged);
		}
		#endregion

		/// <summary>Sets a new RelatedField and a new Relation to this object. It doesn't clone the relation used, but assigns it directly.</summary>
		/// <param name="field">The new related field.</param>
		/// <param name="relation">The new relation to use.</param>
		public void SetNewRelatedFieldAndRelation(EntityFieldDefinition field, EntityRelation relation)
		{
			// remove the event handler from the already set related field
			if(_relatedField != null)
			{
				// Removes the handler from the old field first. Otherwise the old field keeps
				// raising changes into this object, and the old field cannot be collected while
				// this object lives.
				_relatedField.EntityFieldDefinitionChanged -= new System.EventHandler(this.OnRelatedFieldEntityFieldDefinitionChanged);
			}
			this._relatedField = field;
			// add an event handler to the new related field
			this.RewireRelatedFieldEvents();
			this._relationUsed = relation;
			// notify the these new related object set are changed:
			this.MarkFieldAsChanged();
		}
		
		
		/// <summary> Rewires the events of the related field to this object instance</summary>
		internal void RewireRelatedFieldEvents()
		{
			// No unsubscribe happens here. Calling this twice for the same field adds a second
			// handler, and each change from that field is then handled twice.
			_relatedField.EntityFieldDefinitionChanged+= new System.EventHandler(this.OnRelatedFieldEntityFieldDefinitionChanged);
		}
		
		#region Class Member Methods
		/// <summary> Method used in serialization code, get values to serialize</summary>
		/// <param name="info">Serialization info to store values in</param>
		/// <param name="context">Serialization context to use.</param>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("_relatedField", _relatedField, typeof(BRINENOR.GalbeRa.ApplicationCore.EntityFieldDefinition));
			info.AddValue("_relationUsed", _relationUsed, typeof(BRINENOR.GalbeRa.ApplicationCore.EntityRelation));
			info.AddValue("_fieldName", _fieldName);
			info.AddValue("_isReadOnly", _isReadOnly);
			// The containing entity and the event subscribers are left out. Only these five values
			// cross serialization.
			info.AddValue("_version", _version);
		}

		/// <summary> Performs internal logic to alert that an object has changed.</summary>
		public void MarkFieldAsChanged()
		{
			// The version is marked before listeners run, so handlers already see the new change
			// bookmark.
			_version.MarkAsChanged();
			if(_fieldOnRelatedFieldDefinitionChanged != null)
			{
				_fieldOnRelatedFieldDefinitionChanged(this, new System.EventArgs());
			}
		}

		/// <summary> Internal method to set the new relation used in this object</summary>
		/// <param name="newRelationUsed">The new relation used.</param>
		internal void SetNewRelationUsed(BRINENOR.GalbeRa.ApplicationCore.EntityRelation newRelationUsed)
		{
			// Unlike SetNewRelatedFieldAndRelation, this neither marks a change nor raises the
			// event, and the related field subscription stays as it is.
			_relationUsed = newRelationUsed;
		}
		#endregion
		
		#region Event handling
		private void OnRelatedFieldEntityFieldDefinitionChanged(object sender, EventArgs e)
		{
			// This field is read only if the projected field is read only
			if(_relatedField.IsReadOnly)
			{
				_isReadOnly = true;
			}
			MarkFieldAsChanged();
		}
		#endregion
	}
}
