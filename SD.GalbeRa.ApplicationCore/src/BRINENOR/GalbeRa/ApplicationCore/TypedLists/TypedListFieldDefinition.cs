using System;
using BRINENOR.GalbeRa.DBDriverCore;
using BRINENOR.GalbeRa.ApplicationCore.Entities;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace BRINENOR.GalbeRa.ApplicationCore.TypedLists
{
	/// <summary>
	/// Represents a field of a TypedListDefinition instance.
	/// </summary>
	[Serializable()]
	public class TypedListFieldDefinition : ISerializable, System.ComponentModel.IEditableObject
	{
		#region Class Member Declarations
        /// <summary>
        /// Runtime-only attachment; it is not written by GetObjectData and is reset to null on both
        /// construction paths.
        /// </summary>
        [NonSerialized()] private object _tag;

		/// <summary>
		/// Edit-cycle state is never persisted; a deserialized instance always starts outside an
		/// edit cycle.
		/// </summary>
		[NonSerialized()] private bool _inEditCycle;
		private bool _changeInEditCycle;

		/// <summary>
		/// Only assigned in the constructors, so DotNetType, SourceEntityName and the AliasOfEntity
		/// check always refer to the field given at creation.
		/// </summary>
		private EntityFieldDefinition _field;			// readonly!
		private string _alias;
		private string _caption;
		private TypedListDefinition _containingTypedList;	
		private CustomProperties _customProperties;
		private EntityAlias _aliasOfEntity;
        private AggregateFunction _aggregateFunctionToUse;
        private Expression _expressionToUse;
        private ElementVersion _version;
                
		#endregion

        /// <summary>
        /// Event declarations
        /// </summary>
        public event EventHandler TypedListFieldDefinitionChanged;

        /// <summary>
        /// CTor. Creates a new TypedListFieldDefinition instance.
        /// </summary>
        public TypedListFieldDefinition(EntityFieldDefinition field, string alias, EntityAlias aliasOfEntity, string caption)
		{
			_tag = null;
			_field = field;
			_alias = alias;
			_caption = caption;
			_aliasOfEntity = aliasOfEntity;
			_containingTypedList = null;	// will become known later.
			_customProperties = new CustomProperties();
			// Any change inside the custom properties counts as a change of this field, bumping
			// the version and raising TypedListFieldDefinitionChanged.
			_customProperties.ContentChanged += new EventHandler(OnCustomPropertiesContentChanged);
			_aggregateFunctionToUse = AggregateFunction.None;
			_expressionToUse = null;

			_inEditCycle = false;
			_changeInEditCycle = false;
			_version = new ElementVersion();
        }

        
		/// <summary>
		/// CTor. Constructor for the deserialization of this instance
		/// </summary>
		/// <param name="info">SerializationInfo instance with serialization data</param>
		/// <param name="context">StreamingContext with serialization data</param>
		private TypedListFieldDefinition(SerializationInfo info, StreamingContext context)
		{
            _tag = null;
			_field = (EntityFieldDefinition)info.GetValue("_field", typeof(EntityFieldDefinition));
			_alias = info.GetString("_alias");
			// The containing typed list is stored with the field, so the serializer has to resolve
			// this back-reference when a whole typed list is saved.
			_containingTypedList = (TypedListDefinition)info.GetValue("_containingTypedList", typeof(TypedListDefinition));
			_customProperties = (CustomProperties)GeneralUtils.InfoGetValue(info, "_customProperties", typeof(CustomProperties));
			_caption = GeneralUtils.InfoGetString(info, "_caption");
			// An empty caption, whether stored that way or absent from the stream, falls back to
			// the alias, e.g. alias "CustName" gives caption "CustName".
			if(_caption.Length <= 0)
			{
				// in case the caption field wasn't serialized, default it to be equal to its' alias.
				_caption = _alias;
			}
			object aliasOfEntity = GeneralUtils.InfoGetValue(info, "_aliasOfEntity", typeof(EntityAlias));
			// When the stream holds no entity alias, _aliasOfEntity stays null; AliasNameOfEntity
			// copes with that, but FieldName would throw.
			if(aliasOfEntity != null)
			{
				_aliasOfEntity = (EntityAlias)aliasOfEntity;
			}
			// check fields read from stream
			if(_customProperties == null)
			{
				// older version, add it.
				_customProperties = new CustomProperties();
			}
			// Subscribed after the null check so that the handler is wired on the collection that
			// is actually used, including one created here.
			_customProperties.ContentChanged += new EventHandler(OnCustomPropertiesContentChanged);

			// Stored as an int; if the reader gives 0 for a missing entry, it converts to
			// whichever AggregateFunction member has the value 0.
			_aggregateFunctionToUse = (AggregateFunction)GeneralUtils.InfoGetInt32(info, "_aggregateFunctionToUse");
			_expressionToUse = (Expression)GeneralUtils.InfoGetValue(info, "_expressionToUse", typeof(Expression));
			_version = (ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(ElementVersion));
            // Cast to object so that the null test is a reference comparison, even if
            // ElementVersion overloads ==.
            if((object)_version == null)
            {
                // not found, add it.
                _version = new ElementVersion();
            }
			_inEditCycle = false;
			_changeInEditCycle = false;
		}
		

		#region IEditableObject Members
		
		/// <summary>
		/// Implementation for IEditableObject.
		/// </summary>
		public void EndEdit()
		{
			// Without a preceding BeginEdit this call does nothing, so pending state is only
			// processed once.
			if(_inEditCycle)
			{
				_inEditCycle = false;
				// Changes made during the cycle were buffered, and one change event is raised now
				// for all of them together.
				if(_changeInEditCycle)
				{
					// cache changed, outside the edit cycle this is a change event.
					MarkTypedListFieldDefinitionAsChanged();
				}	
				_changeInEditCycle = false;
			}
		}
		

		/// <summary>
		/// Implementation for IEditableObject. Cancels the edit cycle
		/// </summary>
		public void CancelEdit()
		{
			// Only the buffered notification is discarded; the edited values themselves are not
			// restored.
			if(_inEditCycle)
			{
				_inEditCycle = false;
				_changeInEditCycle = false;
			}
		}

		
		/// <summary>
		/// Implementation for IEditableObject, starts an edit cycle.
		/// </summary>
		public void BeginEdit()
		{
			// A second BeginEdit before EndEdit keeps any change already buffered.
			_inEditCycle = true;
		}

		#endregion
		
		#region ISerializable Members

		/// <summary>
		/// Required by ISerializable, populates the passed in SerializationInfo instance with data from this object
		/// </summary>
		/// <param name="info">SerializationInfo instance with serialization data</param>
		/// <param name="context">StreamingContext with serialization data</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_field", _field);
			info.AddValue("_alias", _alias);
			info.AddValue("_caption", _caption);
			info.AddValue("_containingTypedList", _containingTypedList);
			info.AddValue("_customProperties", _customProperties, typeof(CustomProperties));
			info.AddValue("_aliasOfEntity", _aliasOfEntity, typeof(EntityAlias));
			
			// Written as an int to match the InfoGetInt32 read in the deserialization constructor.
			info.AddValue("_aggregateFunctionToUse", (int)_aggregateFunctionToUse);
			info.AddValue("_expressionToUse", _expressionToUse, typeof(Expression));
			info.AddValue("_version", _version);
		}

		#endregion

		/// <summary>
		/// marks the typedlistfielddefinition as changed.
		/// </summary>
		private void MarkTypedListFieldDefinitionAsChanged()
		{
			// The version is bumped right away even inside an edit cycle; only the event is
			// deferred until EndEdit.
			_version.MarkAsChanged();
			if(!_inEditCycle)
			{
				if(TypedListFieldDefinitionChanged!=null)
				{
					TypedListFieldDefinitionChanged(this, new EventArgs());
				}
			}
			else
			{
				_changeInEditCycle = true;
			}
		}

		
		/// <summary>
		/// called when the customproperties collection content changes in any way
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCustomPropertiesContentChanged(object sender, EventArgs e)
		{
			MarkTypedListFieldDefinitionAsChanged();
		}
		

		#region Properties
		/// <summary>
        /// Returns the version information of this element.
        /// </summary>
        public ElementVersion Version
        {
            get {return _version;}
        }


        /// <summary>
        /// Gets/Sets the Tag field
        /// </summary>
        [Browsable(false)]
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }


		/// <summary>gets / sets the alias of the StructureField field object</summary>
		public string Alias
		{
			get {return _alias;}
			set 
			{
				_alias = value;
				MarkTypedListFieldDefinitionAsChanged();
			}
		}
		
		
		/// <summary>Gets / sets the caption of the StructureField field object</summary>
		public string Caption
		{
			get {return _caption;}
			set
			{
				_caption = value;
				MarkTypedListFieldDefinitionAsChanged();
			}
		}

		
		/// <summary>gets / sets the EntityAlias value of the StructureField field object</summary>
		public EntityAlias AliasOfEntity
		{
			get {return _aliasOfEntity;}
			set
			{	
				// Rejects an alias of a different entity; a null value throws
				// NullReferenceException here, not ArgumentException. This setter raises no change
				// event.
				if(value.AliassedEntity != _field.ContainingEntity)
				{
					throw new System.ArgumentException(
						string.Format("The entity '{0}' in the passed in EntityAlias doesn't match the entity '{1}' containing the field '{2}' of this TypedListFieldDefinition instance '{3}'",
						value.AliassedEntity.Name, _field.ContainingEntity.Name, _field.FieldName, _alias), "value");
				}
				_aliasOfEntity = value;
			}
		}
	
		
		/// <summary>Returns the name of the EntityAlias, not the entity, the name of the alias itself.</summary>
		public string AliasNameOfEntity
		{
			get 
			{
				if(_aliasOfEntity == null)
				{
					return string.Empty;
				}
				return _aliasOfEntity.Alias;
			}
		}

		
		/// <summary>
		/// Returns the dot.net type of the StructureField field object
		/// </summary>
		public Type DotNetType
		{
			get {return _field.DotNetType;}
		}


		/// <summary>
		/// Returns the name of the source entity. (it is ReadOnly!)
		/// </summary>
		public string SourceEntityName
		{
			get {return _field.ContainingEntity.Name;}
		}

		
		/// <summary>
		/// Returns the name of the source field. By reference! (it is ReadOnly!)
		/// </summary>
		public string FieldName
		{
			get 
			{
				// An empty alias means the entity was not aliased, so the entity name qualifies
				// the field, e.g. "Customer.CompanyName" instead of "C1.CompanyName".
				if(_aliasOfEntity.Alias.Length > 0)
				{
					return _aliasOfEntity.Alias + "." + _field.FieldName;
				}
				else
				{
					return _aliasOfEntity.EntityName + "." + _field.FieldName;
				}
			}
		}
		
		
		/// <summary>
		/// Returns the EntityFieldDefinition assoicated with this typedlistfielddeifinition. By reference!
		/// </summary>
		[Browsable(false)]
		public EntityFieldDefinition Field
		{
			get {return _field;}
		}


		/// <summary>
		/// gets / sets the containing TypedListDefinition instance.
		/// </summary>
		[Browsable(false)]
		public TypedListDefinition ContainingTypedList
		{
			get {return _containingTypedList;}
			set
			{
				_containingTypedList = value;
			}
		}
			

		/// <summary>
		/// gets the custom properties collection object, to store private data in the field object
		/// </summary>
		[Browsable(false)]
		public CustomProperties CustomProperties
		{
			get {return _customProperties;}
		}

        
        /// <summary>
        /// gets / sets the aggregate function to use when this typedlist field is used as an aggregate in a group by
        /// </summary>
        public AggregateFunction AggregateFunctionToUse
        {
            get {return _aggregateFunctionToUse;}
            set
            {
                _aggregateFunctionToUse = value;
                MarkTypedListFieldDefinitionAsChanged();
            }
        }

        /// <summary>
        /// gets / sets the expression to be used for this typedlist field. If null, field (as set with EntityAlias) is used.
        /// </summary>
        [Browsable(false)]
        public Expression ExpressionToUse
        {
            get {return _expressionToUse;}
            set
            {
                // This setter neither marks the version nor raises the change event.
                _expressionToUse = value;
            }
        }
        #endregion
	}
}
