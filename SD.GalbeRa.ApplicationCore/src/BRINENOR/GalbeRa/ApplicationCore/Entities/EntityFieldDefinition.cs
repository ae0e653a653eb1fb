using System;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.Serialization;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore.Entities
{
	/// <summary>
	/// Definition for an Entity subfield which can be accessed through it's Fields collection. 
	/// </summary>
	[Serializable()]
	public class EntityFieldDefinition : ISerializable
	{
		#region Class Member Declarations
		/// <summary>
		/// The mapped DB field is the source the constructor and SetNewMappedField derive the flags
		/// and .NET type from; the DB-type reset in SetTypeConverter and RemoveTypeConverter also
		/// reads it, so it must be set before either is called.
		/// </summary>
		private DBDriverCore.IEntityFieldMapTargetElement _mappedField;
		/// <summary>
		/// Each *SetManually flag, once true, makes the matching property setter ignore later
		/// writes, so values re-derived from the database cannot overwrite a user's choice. Only
		/// the SetXxxFlagManually methods set them, and nothing shown clears them.
		/// </summary>
		private bool _isReadOnly, _isIdentity, _isPrimaryKey, _pkFlagSetManually, _readOnlyFlagSetManually;
		private bool _overrides;
		private bool _isNullable, _nullableFlagSetManually;
		private bool _generateAsNullableOfT;
		private string _fieldName, _identityValueSequenceName, _friendlyName;
		private Type _dotNetType;
		/// <summary>
		/// _overridenCounter counts subtype fields overriding this one; IsOverriden is true only
		/// while it is above zero.
		/// </summary>
		private int _fieldIndex, _overridenCounter;
		private EntityDefinition _containingEntity;
		private CustomProperties _customProperties;
		private TypeConverterDefinition _typeConverter;
		private DBDriverCore.ElementVersion _version;
		/// <summary>
		/// Tag and the event-suppression flag are not persisted; after deserialization the tag is
		/// null and events are not suppressed.
		/// </summary>
		[field:NonSerialized()]
		private object _tag;
		[field:NonSerialized()]
		private bool _surpressEvents;
		#endregion


		#region Events
		/// <summary>
		/// Event thrown when the EntityFieldDefinition is changed.
		/// </summary>
		public event EventHandler EntityFieldDefinitionChanged;
		#endregion


		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedField">The DB field (EntityFieldMapLeafElement) which has to be mapped.</param>
		/// <param name="retrieveDBCustomProperties">if true, the custom properties of the
		/// db field mapped are copied as custom properties of this entity field definition, otherwise ignored</param>
		/// <remarks>
		/// This CTor is used when a new entityfield has to be created on it's own, so 
		/// not through a call of an EntityDefinition's AddNewEntityFieldDefinition() method. 
		/// <para>
		/// Note that this object needs to belong to an entity, or it will throw an exception
		/// upon collecting its target name.
		/// </para></remarks>
		public EntityFieldDefinition(DBDriverCore.IEntityFieldMapTargetElement mappedField, int fieldIndex, 
			string fieldName, bool retrieveDBCustomProperties)
		{
			_typeConverter = null;
			_tag = null;
			_surpressEvents = false;
			_pkFlagSetManually = false;
			_readOnlyFlagSetManually = false;
			// New fields default to generating Nullable(Of T); the deserialization constructor
			// uses the same default when the stored value is absent.
			_generateAsNullableOfT = true;		// default to yes.
			
			_mappedField = mappedField;
			// A field is read-only when the DB type needs no insert value, or the column is
			// identity or computed. For example, a computed column is read-only even if its type
			// requires an insert value.
			_isReadOnly = !_mappedField.TypeDefinition.RequiresInsertValue || mappedField.IsIdentity || mappedField.IsComputed;
			_identityValueSequenceName = "";
			if(_mappedField.SequenceToUse!=null)
			{
				_identityValueSequenceName = _mappedField.SequenceToUse.SequenceName;
			}
			_isIdentity = mappedField.IsIdentity;
			_fieldName = fieldName;
			// Reads the property, so FieldName must be assigned first or the friendly name would
			// start out null.
			_friendlyName = this.FieldName;
			_dotNetType = _mappedField.TypeDefinition.DBTypeAsNETType;
			_fieldIndex = fieldIndex;
			// The field starts detached; setting FieldName or reading ContainingEntityName throws
			// until ContainingEntity is assigned.
			_containingEntity = null;
			_customProperties = new CustomProperties();
			// Edits to the custom properties bump this field's version and raise
			// EntityFieldDefinitionChanged.
			_customProperties.ContentChanged += new EventHandler(_customProperties_ContentChanged);
			_isPrimaryKey = mappedField.IsPrimaryKey;
			_overrides = false;
			_overridenCounter = 0;
			_isNullable = mappedField.IsNullable;
			_version = new DBDriverCore.ElementVersion();
			if(retrieveDBCustomProperties)
			{
				// Copies each DB custom property entry into this field's own collection, and does
				// so only at construction.
				foreach(DictionaryEntry de in mappedField.CustomProperties)
				{
					_customProperties.Add(de.Key, de.Value);
				}
			}
		}

		
		/// <summary>
		/// Constructor used for serialization. 
		/// </summary>
		private EntityFieldDefinition ( SerializationInfo info, StreamingContext context )
		{
			_tag = null;
			_mappedField = (DBDriverCore.IEntityFieldMapTargetElement)GeneralUtils.InfoGetValue(info, "_mappedField", typeof(DBDriverCore.IEntityFieldMapTargetElement));
			// Stored data may lack the PK and nullable flags; if reading one fails, it falls back
			// to the mapped field's value, so _mappedField must be restored first.
			try
			{
				_isPrimaryKey = info.GetBoolean("_isPrimaryKey");
			}
			catch
			{
				_isPrimaryKey = _mappedField.IsPrimaryKey;
			}
			try
			{
				_isNullable = info.GetBoolean("_isNullable");
			}
			catch
			{
				_isNullable = _mappedField.IsNullable;
			}
			_isReadOnly = GeneralUtils.InfoGetBoolean( info, "_isReadOnly" );
			_isIdentity = GeneralUtils.InfoGetBoolean( info, "_isIdentity" );
			_fieldName = GeneralUtils.InfoGetString( info, "_fieldName" );
			_identityValueSequenceName = GeneralUtils.InfoGetString( info, "_identityValueSequenceName");
			_dotNetType = (Type)GeneralUtils.InfoGetValue( info, "_dotNetType", typeof(Type) );
			_fieldIndex = GeneralUtils.InfoGetInt32( info, "_fieldIndex" );
			_containingEntity = (EntityDefinition)GeneralUtils.InfoGetValue(info, "_containingEntity", typeof(EntityDefinition));
			_friendlyName = GeneralUtils.InfoGetString(info, "_friendlyName");
			_customProperties = (CustomProperties)GeneralUtils.InfoGetValue(info, "_customProperties", typeof(CustomProperties));
			_pkFlagSetManually = GeneralUtils.InfoGetBoolean(info, "_pkFlagSetManually");
			_readOnlyFlagSetManually = GeneralUtils.InfoGetBoolean(info, "_readOnlyFlagSetManually");
			_nullableFlagSetManually = GeneralUtils.InfoGetBoolean(info, "_nullableFlagSetManually");
			_overrides = GeneralUtils.InfoGetBoolean(info, "_overrides");
			_overridenCounter = GeneralUtils.InfoGetInt32(info, "_overridenCounter");
			_typeConverter = (TypeConverterDefinition)GeneralUtils.InfoGetValue(info, "_typeConverter", typeof(TypeConverterDefinition));
			_version = (DBDriverCore.ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(DBDriverCore.ElementVersion));
			// Stored data without a version gets a fresh one, so _version is never null after
			// loading.
			if(_version == null)
			{
				_version = new DBDriverCore.ElementVersion();
			}
			// A missing _generateAsNullableOfT entry yields null here, and the field then falls
			// back to the constructor default of true.
			object tempValue = GeneralUtils.InfoGetValue(info, "_generateAsNullableOfT", typeof(bool));
			if(tempValue == null)
			{
				_generateAsNullableOfT = true;
			}
			else
			{
				_generateAsNullableOfT = (bool)tempValue;
			}

			// The handler must be hooked up again after loading; otherwise custom property edits
			// would no longer mark this field as changed.
			if(_customProperties == null)
			{
				_customProperties = new CustomProperties();
			}
			_customProperties.ContentChanged += new EventHandler(_customProperties_ContentChanged);
		}
		#endregion


		#region ISerializable Members
		/// <summary>
		/// serialization
		/// </summary>
		public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// serialize bag
			info.AddValue("_mappedField", _mappedField, typeof(DBDriverCore.IEntityFieldMapTargetElement));
			info.AddValue("_isIdentity", _isIdentity );
			info.AddValue( "_isReadOnly", _isReadOnly );
			info.AddValue( "_isNullable", _isNullable );
			info.AddValue("_fieldIndex", _fieldIndex);
			info.AddValue("_fieldName", _fieldName);
			info.AddValue("_identityValueSequenceName", _identityValueSequenceName);
			info.AddValue("_dotNetType", _dotNetType );
			info.AddValue("_containingEntity", _containingEntity);
			info.AddValue("_friendlyName", _friendlyName);
			info.AddValue("_customProperties", _customProperties, typeof(CustomProperties));
			info.AddValue("_isPrimaryKey", _isPrimaryKey);
			info.AddValue("_pkFlagSetManually", _pkFlagSetManually);
			info.AddValue("_readOnlyFlagSetManually", _readOnlyFlagSetManually);
			info.AddValue("_overrides", _overrides);
			info.AddValue("_overridenCounter", _overridenCounter);
			info.AddValue("_nullableFlagSetManually", _nullableFlagSetManually);
			info.AddValue("_typeConverter", _typeConverter, typeof(TypeConverterDefinition));
			info.AddValue("_version", _version);
			info.AddValue("_generateAsNullableOfT", _generateAsNullableOfT);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// override
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Throws if _dotNetType is null.
			return string.Format("{0} ({1})", _fieldName, _dotNetType.ToString() );
		}
		#endregion
		

		#region Custom Property Related Code
		/// <summary>
		/// Sets the primary key flag for this specific entityfielddefinition object. If the flag is set manually, the
		/// injector will not change it's value.
		/// </summary>
		/// <param name="pkFlagValue">True if must be treated as PK, false otherwise</param>
		public void SetPkFlagManually(bool pkFlagValue)
		{
			// The flag is set before the value so that later writes through IsPrimaryKeyField are
			// ignored. This method always marks the field as changed, even when the value is the
			// same.
			_pkFlagSetManually = true;
			_isPrimaryKey = pkFlagValue;
			this.MarkEntityFieldDefinitionAsChanged();
		}


		/// <summary>
		/// Sets the readonly flag for this specific entityfielddefinition object. If the flag is set manually, the
		/// injector will not change it's value.
		/// </summary>
		/// <param name="readOnlyFlagValue">True if readonly value, otherwise false.</param>
		public void SetReadOnlyFlagManually(bool readOnlyFlagValue)
		{
			_readOnlyFlagSetManually = true;
			_isReadOnly = readOnlyFlagValue;
			this.MarkEntityFieldDefinitionAsChanged();
		}


		/// <summary>
		/// Sets the nullable flag for this specific entityfielddefinition object. If the flag is set manually, the
		/// injector will not change it's value.
		/// </summary>
		/// <param name="nullableFlagValue">True if must be tread as nullable, false otherwise</param>
		public void SetNullableFlagManually(bool nullableFlagValue)
		{
			_nullableFlagSetManually = true;
			_isNullable = nullableFlagValue;
			this.MarkEntityFieldDefinitionAsChanged();
		}


		/// <summary>
		/// Sets a new mapped DB field. It also initializes the received mapped field.
		/// </summary>
		/// <param name="mappedField">new mapped field</param>
		/// <param name="autoGeneratedIdentityFieldValues">If true, new values calculated using info from the database are
		/// Unconditionally set. If false, the values are set only if the property hasn't been changed yet</param>
		public void SetNewMappedField(DBDriverCore.IEntityFieldMapTargetElement mappedField, bool autoGeneratedIdentityFieldValues )
		{
			_mappedField = mappedField;
			// Only table-mapped fields re-derive the sequence, identity, PK, read-only and
			// nullable settings; views keep their current values and get only the type refresh
			// below.
			switch(mappedField.Parent.ElementType)
			{
				case DBDriverCore.EntityMapTargetElementType.Table:
					if(_mappedField.SequenceToUse!=null)
					{
						// An existing sequence name is kept; it is replaced only when empty.
						if(_identityValueSequenceName.Length <= 0)
						{
							_identityValueSequenceName = _mappedField.SequenceToUse.SequenceName;
						}
					}
					else
					{
						// When the new column has no sequence, the name is cleared only in auto
						// mode; otherwise the user's name stays.
						if(autoGeneratedIdentityFieldValues)
						{
							_identityValueSequenceName = "";
						}
					}
					if( autoGeneratedIdentityFieldValues )
					{
						_isIdentity = mappedField.IsIdentity;
					}
					else
					{
						// Outside auto mode, identity can only be switched on from the DB, never
						// off.
						if(_isIdentity == false)
						{
							// if it was false, set it, otherwise ignore it
							_isIdentity = mappedField.IsIdentity;
						}
					}
					// These go through the property setters, so any manually set flag is left
					// unchanged and the change event fires only when a value differs.
					IsPrimaryKeyField = _mappedField.IsPrimaryKey;
					IsReadOnly = !_mappedField.TypeDefinition.RequiresInsertValue || mappedField.IsIdentity || mappedField.IsComputed;
					IsNullable = mappedField.IsNullable;
					break;
				case DBDriverCore.EntityMapTargetElementType.View:
				default:
					break;
			}
			// The type converter's CoreType takes priority over the DB-derived type. This method
			// itself never marks the field as changed.
			_dotNetType = _mappedField.TypeDefinition.DBTypeAsNETType;
			// if a type converter is available, override the type
			if(_typeConverter!=null)
			{
				_dotNetType = _typeConverter.CoreType;
			}
		}


		/// <summary>
		/// Sets the new type converter to use for this entity field definition. This type converter will be used to convert the core type, (dbtype),
		/// to the specified .NET type in the type converter definition. This can be used to implement an enum wrapper, or to wrap dbType - myType bidirectional,
		/// type converters which are totally dependent on your own needs.
		/// </summary>
		/// <param name="converterDefinition">The converter definition.</param>
		/// <exception cref="InternalErrorException">Will be thrown when converterDefinition.CoreType is set to null.</exception>
		public void SetTypeConverter(TypeConverterDefinition converterDefinition)
		{
			// A null converter clears it and restores the DB-derived type without throwing, unlike
			// RemoveTypeConverter.
			if(converterDefinition==null)
			{
				_typeConverter = null;
				_dotNetType = _mappedField.TypeDefinition.DBTypeAsNETType;
			}
			else
			{
				if(converterDefinition.CoreType==null)
				{
					throw new InternalErrorException("SetTypeConverter", "EntityFieldDefinition", "converterDefinition.CoreType is set to null!");
				}
				// compare them, first, if one of them isn't available, we don't have to do anything
				if(_typeConverter!=null)
				{
					// An equal converter returns early, so neither the version nor the change
					// event is touched.
					if(_typeConverter.Equals(converterDefinition))
					{
						// exactly the same, no need to do anything
						return;
					}
				}
				_typeConverter = converterDefinition;
				_dotNetType = converterDefinition.CoreType;
			}
			this.MarkEntityFieldDefinitionAsChanged();
		}


		/// <summary>
		/// Removes the type converter definition from the current set, if any.
		/// </summary>
		/// <remarks>
		/// Using this method will reset the current TypeConverter to null and also will reset the .NET
		/// type to the original dbtype equivalent. It will throw an exception if no TypeConverter has
		/// been set.</remarks>
		/// <exception cref="InternalErrorException">Will be thrown when _typeConverter is null</exception>
		public void RemoveTypeConverter()
		{
			// Throws rather than silently doing nothing when there is no converter to remove.
			if(_typeConverter==null)
			{
				throw new InternalErrorException("RemoveTypeConverter", "EntityFieldDefinition", "This field already has no type converter set!");
			}
			_typeConverter = null;
			_dotNetType = _mappedField.TypeDefinition.DBTypeAsNETType;
			this.MarkEntityFieldDefinitionAsChanged();
		}
		#endregion
		
		
		#region Class Property Definitions
		/// <summary>
		/// Gets the CoreType converter definition (DBType), if set, otherwise it returns null
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TypeConverterDefinition TypeConverter
		{
			get {return _typeConverter;}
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

		/// <summary>
		/// The friendly name of the field, used for creation of skins for example
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string FriendlyName
		{
			get{return _friendlyName;}
			set{_friendlyName=value;this.MarkEntityFieldDefinitionAsChanged();}
		}

		/// <summary>
		/// The entitydefinition object which contains this field.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public EntityDefinition ContainingEntity
		{
			get{return _containingEntity;}		
			set{_containingEntity = value;}
		}

		/// <summary> Gets / sets if the field is a primary key  field or not. </summary>
		public bool IsPrimaryKeyField
		{
			get { return _isPrimaryKey; } 
			set 
			{ 
				// A manually set PK flag makes this setter a no-op, including writes from
				// SetNewMappedField.
				if(_pkFlagSetManually)
				{
					return;
				}
				if(_isPrimaryKey != value)
				{
					_isPrimaryKey = value; 
					this.MarkEntityFieldDefinitionAsChanged();
				}
			}
		}

		/// <summary> Gets the mapped field. If the entity has a TargetPerEntity physical object association, this is a table
		/// field, if it has a TargetPerEntity type mapping, this is a view field.</summary>
		[System.ComponentModel.Browsable(false)]
		public DBDriverCore.IEntityFieldMapTargetElement MappedField
		{
			get { return _mappedField; }
		}

		/// <summary> Gets / sets if the field is a read only element or not.</summary>
		public bool IsReadOnly
		{
			get { return _isReadOnly; } 
			set 
			{ 
				if(_readOnlyFlagSetManually)
				{
					return;
				}

				if(_isReadOnly != value)
				{
					_isReadOnly = value; 
					this.MarkEntityFieldDefinitionAsChanged();
				}
			}
		}

		/// <summary> Gets / sets if the field is nullable or not</summary>
		public bool IsNullable
		{
			get { return _isNullable; } 
			set 
			{
				if(_nullableFlagSetManually)
				{
					return;
				}
				if(_isNullable != value)
				{
					_isNullable = value; 
					this.MarkEntityFieldDefinitionAsChanged();
				}
			}
		}

		/// <summary> Gets / sets if the field is an identity / auto increment field or not.</summary>
		public bool IsIdentity
		{
			get { return _isIdentity; } 
			// Unlike the flags above, this always marks the field as changed, even when the value
			// is the same.
			set { _isIdentity = value; this.MarkEntityFieldDefinitionAsChanged(); }
		}

		/// <summary> Gets / sets the Fieldname to use</summary>
		public string FieldName
		{
			get { return _fieldName; } 
			set { 
				// Null is let through, but empty or all-whitespace names throw.
				if(value!=null && value.Trim().Length<=0)
				{
					throw new ArgumentException("FieldName can't be of zero length or just contain whitespace.", "FieldName");
				}
				// The supertype override counter is reset using the old name, so it must run
				// before _fieldName is assigned; it also throws when ContainingEntity is null.
				ResetOverrideFlagInSuperType(value); _fieldName = value; this.MarkEntityFieldDefinitionAsChanged(); }
		}

		/// <summary>
		/// Gets the containing entity name. If this object isn't added to an entity, an exception is thrown
		/// </summary>
		/// <exception cref="InternalErrorException">Thrown when this object isn't added to an Entity.</exception>
		public string ContainingEntityName
		{
			get
			{
				if(_containingEntity==null)
				{
					throw new InternalErrorException("ContainingEntityName::Get", "EntityFieldDefinition", "_containingEntity can't be null!");
				}
				return _containingEntity.Name;
			}
		}

		/// <summary> 
		/// Gets or sets the identity value sequence to use.
		/// </summary>
		public string IdentityValueSequenceName
		{
			get{return _identityValueSequenceName;}
			set{_identityValueSequenceName = value; this.MarkEntityFieldDefinitionAsChanged();}
		}

		/// <summary> 
		/// Get the .NET Type of the field. If a tyep converter is set, it will get the core type converter definition (the .NET Type) 
		/// </summary>
		public virtual Type DotNetType
		{
			get{return _dotNetType;}
		}

		/// <summary>
		/// Fieldindex of field. This should not be changed manually by anyone else than the system. 
		/// </summary>
		public int FieldIndex
		{
			get{return _fieldIndex;}
			// This setter does not mark the field as changed.
			set{_fieldIndex = value; }
		}

		/// <summary>
		/// The custom properties attached to this entity field definition.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public CustomProperties CustomProperties
		{
			get { return _customProperties; }
		}
		#endregion

		#region more properties
		/// <summary>
		/// Gets the name as used on the adapter/sql server level.
		/// </summary>
		public virtual string TargetName
		{
			get { return _mappedField.FieldName; }
		}

		/// <summary>
		/// Gets the ordinal position of the mapped DB field.
		/// </summary>
		public virtual int MappedFieldOrdinalPosition
		{
			get { return _mappedField.OrdinalPosition; }
		}


		/// <summary>Gets the db type name as string fully lowercased, like varchar</summary>
		public virtual string MappedFieldDBTypeAsString
		{
			get{return _mappedField.TypeDefinition.DBTypeAsString;}
		}


		/// <summary>Gets the length of the db type in the mapped field</summary>
		public virtual int MappedFieldLength
		{
			get{return _mappedField.TypeDefinition.Length;}
		}

		/// <summary>Gets the Precision value of the db type in the mapped field</summary>
		public virtual int MappedFieldPrecision
		{
			get{return _mappedField.TypeDefinition.Precision;}
		}

		/// <summary>Gets the Scale value of the db type in the mapped field</summary>
		public virtual int MappedFieldScale
		{
			get{return _mappedField.TypeDefinition.Scale;}
		}


		/// <summary>
		/// Gets a value indicating if the mapped field is Nullable.
		/// </summary>
		public virtual bool MappedFieldIsNullable
		{
			get { return _mappedField.IsNullable; }
		}


		/// <summary>
		/// Gets a value indicating if the mapped field is Computed.
		/// </summary>
		public virtual bool MappedFieldIsComputed
		{
			get { return _mappedField.IsComputed; }
		}


		/// <summary>
		/// Gets a value indicating if the mapped field is a timestamp field.
		/// </summary>
		public virtual bool MappedFieldIsTimeStamp
		{
			get { return _mappedField.IsTimeStamp; }
		}


		/// <summary>
		/// Sets SurpressEvents flag. Default is false.
		/// </summary>
		public bool SurpressEvents
		{
			set{_surpressEvents = value;}
		}


		/// <summary> Gets / sets a boolean value indicating wether this field overrides a supertype definition</summary>
		public bool Overrides
		{
			get{return _overrides;}
			set{_overrides = value;}
		}
		
		/// <summary> Gets a boolean value indicating wether this field overrides a subtype definition</summary>
		public bool IsOverriden
		{
			get{return _overridenCounter > 0;}
		}

		/// <summary> Gets the typename of the type converter attached, or empty string if no converter is attached. This is a property
		/// for the added 'properties' treeview field.</summary>
		public string TypeConverterTypeName
		{
			get
			{
				if(_typeConverter!=null)
				{
					return _typeConverter.TypeFullName;
				}
				else
				{
					return string.Empty;
				}
			}
		}


		/// <summary> Returns the version information for this field </summary>
		public DBDriverCore.ElementVersion Version
		{
			get { return _version; }
		}


		/// <summary>
		/// Gets or sets whether the generator should use Nullable(Of T) when needed for valuetype fields. 
		/// When set to false, DataRows will be used.
		/// </summary>
		public bool GenerateAsNullableOfT
		{
			get { return _generateAsNullableOfT; }
			set
			{
				bool hasChanged = (_generateAsNullableOfT != value);
				_generateAsNullableOfT = value;
				if(hasChanged)
				{
					MarkEntityFieldDefinitionAsChanged();
				}
			}
		}


		#endregion
		#region Custom Methods
		/// <summary>
		/// Directly marks the field definition as changed. This can be used after a non-silly way of messing with an entitydefinition, like
		/// removing or changing an field.
		/// </summary>
		public void MarkEntityFieldDefinitionAsChanged()
		{
			// The version is bumped even when events are suppressed, so suppression hides only the
			// notification and not the change itself.
			_version.MarkAsChanged();
			if(_surpressEvents)
			{
				return;
			}
			if(EntityFieldDefinitionChanged!=null)
			{
				EntityFieldDefinitionChanged(this, new EventArgs());
			}
		}


		/// <summary>
		/// Increases the overridencount of this field
		/// </summary>
		public void IncreaseOverridenCounter()
		{
			_overridenCounter++;
		}

		
		/// <summary> Decreases the overridencount of this subtype field
		/// </summary>
		public void DecreaseOverridenCounter()
		{
			_overridenCounter--;
			// The counter is clamped at zero, so extra decreases cannot make it negative.
			if(_overridenCounter<0)
			{
				_overridenCounter=0;
			}
		}


		/// <summary>
		/// Resets the overriden counter. Called by the injector.
		/// </summary>
		internal void ResetOverridenCounter()
		{
			_overridenCounter = 0;
		}
		#endregion


		#region Class Event handlers
		private void _customProperties_ContentChanged(object sender, EventArgs e)
		{
			this.MarkEntityFieldDefinitionAsChanged();
		}
		#endregion 
		#region Private class part
		/// <summary>
		/// Runs only for overriding fields in a TargetPerEntity hierarchy that are not the root. It
		/// clears this field's override state and decreases the counter of the matching supertype
		/// field, so the rename does not leave that field marked as overridden.
		/// </summary>
		private void ResetOverrideFlagInSuperType(string newName)
		{
			// This has to do with the target-per-subtype hierarchy for entities. In this hierarchy we
			// can't in fact override an entityfield since it's mapped onto the same table anyway. So if
			// this entity field (this), overrides a field in one of it's supertypes, we first have to reset
			// the flag, so it doesn't make a mess.
			
			// This implies furthermore that when changing the name of a field, we first have to reset the
			// possible flag in a supertype
			if(_containingEntity==null)
			{
				throw new InternalErrorException("ResetOverrideFlagInSuperType", "EntityFieldDefinition", "ContainingEntity is null!");
			}
			if(!_overrides)
			{
				return;
			}
			if(!_containingEntity.IsInHierarchy)
			{
				return;
			}
			if(_containingEntity.IsHierarchyRoot)
			{
				return;
			}
			if(_containingEntity.HierarchyType!=InheritanceHierarchyType.TargetPerEntity)
			{
				return;
			}
			// should be possible, reset our flag, and find the flag in supertype to decrease as well.
			_overrides = false;
			_overridenCounter = 0;
			ArrayList hierarchyFields = _containingEntity.SuperType.HierarchyFields;
			// Scans from the end and stops at the first supertype field with the current name, so
			// only one counter is decreased.
			for(int i=hierarchyFields.Count-1;i >=0;i--)
			{
				EntityFieldDefinition field = (EntityFieldDefinition)hierarchyFields[i];
				if(field.FieldName == _fieldName)
				{
					// found.
					field.DecreaseOverridenCounter();
					return;
				}
			}
		}
		#endregion

	}
}
