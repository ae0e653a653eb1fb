using System;
using System.Data;
using System.Collections;
using System.Runtime.Serialization;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore.TypedViews
{
	#region Class TypedViewFieldDefinition

	/// <summary>
	/// Defines a field in a TypedView.</summary>
	[Serializable]
	public class TypedViewFieldDefinition : ISerializable
	{
		#region Class Member Declarations

		private IDBViewField _mappedField;
		private string _fieldName;
		private string _caption;
		private System.Type _dotNetType;
		private int _fieldIndex;
		private TypedViewDefinition _containingTypedView;
		private CustomProperties _customProperties;
		private TypeConverterDefinition _typeConverter;
		private ElementVersion _version;
		[NonSerialized]
		private object _tag;

		/// <summary> Public event.</summary>
		public event EventHandler TypedViewFieldDefinitionChanged;

		#endregion

		#region Class Constructors

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedField">Mapped field.</param>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <param name="fieldName">Name of the field.</param>
		public TypedViewFieldDefinition(IDBViewField mappedField, int fieldIndex, string fieldName)
		{
			Init(mappedField, fieldIndex, fieldName);
		}

		#endregion

		#region ISerialization Member

		/// <summary>
		/// Pseudo constructor for deserialization. Creates _customProperties if it wasn't stored and adds the change event on it.
		/// </summary>
		/// <param name="info">serialization info object.</param>
		/// <param name="context">serialization context object.</param>
		private TypedViewFieldDefinition(SerializationInfo info, StreamingContext context)
		{
			// _tag is not serialized, so a restored instance always starts without a tag.
			_tag = null;

			_mappedField = (IDBViewField)info.GetValue("_mappedField", typeof(IDBViewField));
			_fieldName = info.GetString("_fieldName");
			_dotNetType = (System.Type)info.GetValue("_dotNetType", typeof(System.Type));
			_fieldIndex = info.GetInt32("_fieldIndex");
			// _caption is optional in stored data. An empty caption falls back to the field name,
			// so the caption is never empty after loading unless the name is.
			_caption = GeneralUtils.InfoGetString(info, "_caption");
			if(_caption.Length <= 0)
			{
				_caption = _fieldName;
			}
			_containingTypedView = (TypedViewDefinition)info.GetValue("_containingTypedView", typeof(TypedViewDefinition));
			// The type converter and custom properties may be absent from the stored data. In that
			// case they come back as null.
			_typeConverter = (TypeConverterDefinition)GeneralUtils.InfoGetValue(info, "_typeConverter", typeof(TypeConverterDefinition));
			_customProperties = (CustomProperties)GeneralUtils.InfoGetValue(info, "_customProperties", typeof(CustomProperties));
			if(_customProperties == null)
			{
				_customProperties = new CustomProperties();
			}
			// Event subscriptions are not restored by this constructor, so the handler is attached
			// again here. Without it, edits to custom properties would not bump the version or
			// raise TypedViewFieldDefinitionChanged.
			_customProperties.ContentChanged += new EventHandler(this.OnCustomPropertiesContentChanged);
			_version = (ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(ElementVersion));
			// Version returns _version, so this checks the value just read. A missing version gets
			// a fresh instance, and later change marking never sees null.
			if((object)this.Version == null)
			{
				_version = new ElementVersion();
			}
		}


		/// <summary>
		/// Used by .NET serialization. This method serializes the to store data into the passed SerializationInfo object.
		/// </summary>
		/// <param name="info">SerializationInfo object to store serialized data in.</param>
		/// <param name="context">Context for serialization. Not used.</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_mappedField", _mappedField);
			info.AddValue("_fieldIndex", _fieldIndex);
			info.AddValue("_fieldName", _fieldName);
			info.AddValue("_dotNetType", _dotNetType);
			info.AddValue("_containingTypedView", _containingTypedView);
			// The declared type is passed so that a null value is still stored under this name
			// with a known type.
			info.AddValue("_customProperties", _customProperties, typeof(CustomProperties));
			info.AddValue("_caption", _caption);
			info.AddValue("_typeConverter", _typeConverter, typeof(TypeConverterDefinition));
			info.AddValue("_version", _version);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Sets a new IDBViewField mappedField as the field this field mimics.</summary>
		/// <param name="mappedField">The IDBViewField instance to set</param>
		public void SetNewMappedField(IDBViewField mappedField)
		{
			_mappedField = mappedField;
			// The database type applies first. An existing converter's CoreType then overrides it,
			// so DotNetType always reflects the converter when one is set. This method raises no
			// change event.
			_dotNetType = mappedField.TypeDefinition.DBTypeAsNETType;
			if(_typeConverter!=null)
			{
				_dotNetType = _typeConverter.CoreType;
			}
		}
		

		/// <summary>
		/// Sets a type converter for this particular field.</summary>
		/// <param name="converterDefinition">The type converter information.</param>
		/// <exception cref="InternalErrorException">If the coretype of the typeconverter in converterDefinition is not set.</exception>
		public void SetTypeConverter(TypeConverterDefinition converterDefinition)
		{
			// Null clears the converter and reverts DotNetType to the mapped field's database
			// type. This path always marks a change, even if no converter was set.
			if((converterDefinition == null))
			{
				_typeConverter = null;
				_dotNetType = _mappedField.TypeDefinition.DBTypeAsNETType;
			}
			else
			{
				// The check runs before any state is touched, so a throw leaves the field
				// unchanged.
				if((object)converterDefinition.CoreType == null)
				{
					throw new InternalErrorException("SetTypeConverter", "TypedViewFieldDefinition", "converterDefinition.CoreType is set to null!");
				}
				// check if this is a different converter, otherwise leave it unchanged
				if((_typeConverter!=null) && _typeConverter.Equals(converterDefinition))
				{
					return;
				}
				// a new one
				_typeConverter = converterDefinition; 
				_dotNetType = converterDefinition.CoreType;
			}
			MarkTypedViewFieldDefinitionAsChanged();
		}


		/// <summary>
		/// Removes the type converter currently in use with this field.</summary>
		/// <exception cref="InternalErrorException">If there is no type converter set currently.</exception>
		public void RemoveTypeConverter()
		{
			// Unlike SetTypeConverter(null), removing when none is set throws.
			if(_typeConverter == null)
			{
				throw new InternalErrorException("RemoveTypeConverter", "TypedViewFieldDefinition", "This field already has no type converter set!");
			}
			_typeConverter = null;
			// This requires _mappedField to be non-null. It reverts to the database type of the
			// currently mapped field.
			_dotNetType = _mappedField.TypeDefinition.DBTypeAsNETType;
			MarkTypedViewFieldDefinitionAsChanged();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="mappedField">The mapped field.</param>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <param name="fieldName">Name of the field.</param>
		private void Init(IDBViewField mappedField, int fieldIndex, string fieldName)
		{
			_typeConverter = null;
			_tag = null;
			_mappedField = mappedField;
			_dotNetType = mappedField.TypeDefinition.DBTypeAsNETType;
			_fieldIndex = fieldIndex;
			_fieldName = fieldName;
			_caption = fieldName;
			_containingTypedView = null;
			_customProperties = new CustomProperties();
			// The handler is attached before the mapped field's custom properties are copied in.
			// _version is created before the loop, so the handler always finds a non-null version
			// if Add raises ContentChanged.
			_customProperties.ContentChanged += new EventHandler(this.OnCustomPropertiesContentChanged);
			_version = new ElementVersion();
			// Custom properties are copied from the mapped field at construction only. Later
			// changes on the mapped field are not picked up.
			foreach(DictionaryEntry customProp in mappedField.CustomProperties)
			{
				_customProperties.Add(customProp.Key, customProp.Value);
			}
		}


		/// <summary>
		/// Marks the typed view field definition as changed.
		/// </summary>
		private void MarkTypedViewFieldDefinitionAsChanged()
		{
			// The version is marked before the event is raised, so listeners already see the
			// updated version.
			_version.MarkAsChanged();
			// The event is null when nobody subscribed. The check avoids a NullReferenceException.
			if(this.TypedViewFieldDefinitionChanged != null)
			{
				this.TypedViewFieldDefinitionChanged(this, new EventArgs());
			}
		}

		#endregion

		#region Event handlers

		private void OnCustomPropertiesContentChanged(object sender, EventArgs e)
		{
			MarkTypedViewFieldDefinitionAsChanged();
		}
		#endregion

		#region Class Properties

		/// <summary>
		/// Gets the version information instance for this field
		/// </summary>
		public ElementVersion Version
		{
			get
			{
				return _version;
			}
		}


		/// <summary>
		/// Gets the TypeConverter if set, for this specific field.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TypeConverterDefinition TypeConverter
		{
			get
			{
				return _typeConverter;
			}
		}


		/// <summary>
		/// Gets or sets an object to store a tag with this element (runtime)
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}


		/// <summary>
		/// Gets or sets the containing typed view.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TypedViewDefinition ContainingTypedView
		{
			get
			{
				return _containingTypedView;
			}
			set
			{
				_containingTypedView = value;
			}
		}


		/// <summary>
		/// Gets the mapped view field.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public IDBViewField MappedField
		{
			get
			{
				return _mappedField;
			}
		}


		/// <summary>
		/// Gets or sets the name of this new field.
		/// </summary>
		public string FieldName
		{
			get
			{
				return _fieldName;
			}
			set
			{
				if(value.Trim().Length<=0)
				{
					throw new ArgumentException("FieldName can't be of zero length or just contain whitespace.", "FieldName");
				}
				this._fieldName = value;
				MarkTypedViewFieldDefinitionAsChanged();
			}
		}


		/// <summary>
		/// Gets or sets the caption of the field.
		/// </summary>
		public string Caption
		{
			get
			{
				return _caption;
			}
			set
			{
				_caption = value;
				MarkTypedViewFieldDefinitionAsChanged();
			}
		}


		/// <summary>
		/// Gets the type of this field in .NET. If a type converter is set, this is the type converter's CoreType.
		/// </summary>
		public System.Type DotNetType
		{
			get
			{
				return _dotNetType;
			}
		}


		/// <summary>
		/// Gets or sets the index of the field. If not set to correct value, bindings will go wrong!
		/// </summary>
		public int FieldIndex
		{
			get
			{
				return _fieldIndex;
			}
			set
			{
				// Setting the index raises no change event and does not touch the version.
				this._fieldIndex = value;
			}
		}


		/// <summary>
		/// read-only custom properties of the field.</summary>
		[System.ComponentModel.Browsable(false)]
		public CustomProperties CustomProperties
		{
			get
			{
				return _customProperties;
			}
		}


		/// <summary>
		/// Returns the fieldname of the mapped field
		/// </summary>
		public string MappedFieldFieldName
		{
			get
			{
				// These mapped-field accessors read through _mappedField on each call. They
				// reflect whatever field was last set with SetNewMappedField.
				return _mappedField.FieldName;
			}
		}

		/// <summary>
		/// Returns the DBTypeAsString value of the mapped field
		/// </summary>
		public string MappedFieldDBTypeAsString
		{
			get
			{
				return _mappedField.TypeDefinition.DBTypeAsString;
			}
		}


		/// <summary>
		/// Returns the Length value of the mapped field
		/// </summary>
		public int MappedFieldLength
		{
			get
			{
				return _mappedField.TypeDefinition.Length;
			}
		}

		
		/// <summary>
		/// Returns the Precision value of the mapped field.
		/// </summary>
		public int MappedFieldPrecision
		{
			get
			{
				return _mappedField.TypeDefinition.Precision;
			}
		}


		/// <summary>
		/// Returns the Scale value of the mapped field
		/// </summary>
		public int MappedFieldScale
		{
			get
			{
				return _mappedField.TypeDefinition.Scale;
			}
		}


		/// <summary>
		/// Returns the Full Name of the type of the typeconverter.
		/// </summary>
		public string TypeConverterTypeName
		{
			get
			{
				// When no converter is set, this returns an empty string rather than null, so
				// callers can use the value directly for display.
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
		#endregion
	}
	#endregion
}
