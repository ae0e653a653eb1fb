using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Element which represents a field mapped onto a related field in a designer-defined entity definition.
	/// </summary>
	[FilterPropertiesAttribute]
	public class FieldMappedOntoRelatedField:INotifyPropertyChanged, ISerializableToXml, IDataErrorInfo, IEditableObject, IOutputSettingValuesTarget
	{
		#region Events

		/// <summary>
		/// Event which is raised when this element has been changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<ForfChangeType, FieldMappedOntoRelatedField>> ForfChanged;

		/// <summary>
		/// INotifyPropertyChanged Members
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Class Member Declarations

		private bool _eventsBound;
		private readonly ValidatableMember<string, ForfChangeType> _name;
		private readonly CommandifiedMember<bool, ForfChangeType> _isReadOnly;
		private readonly CommandifiedMember<RelatedFieldElement, ForfChangeType> _mappedField;
		private readonly ErrorContainer _loggedErrors;
		private readonly EditableObjectDataContainer _editableObjectContainer;
		private IList _containingList;
		private readonly EntityDefinition _containingEntity;
		private readonly OutputSettingValuesContainer _outputSettingValues;

		#endregion


		#region Constructor

		/// <summary>CTor</summary>
		public FieldMappedOntoRelatedField(EntityDefinition containingEntity):this(containingEntity, string.Empty, null, false, null)
		{
		}


		/// <summary>CTor</summary>
		internal FieldMappedOntoRelatedField(EntityDefinition containingEntity, string name, RelatedFieldElement mappedField, bool isReadOnly):this(containingEntity, name, mappedField, isReadOnly, null)
		{
		}


		/// <summary>CTor</summary>
		internal FieldMappedOntoRelatedField(EntityDefinition containingEntity, string name, RelatedFieldElement mappedField, bool isReadOnly, OutputSettingValuesContainer outputSettingValues)
		{
			// _loggedErrors must exist before the three members are built, because each member
			// takes it. BindEvents comes last because it subscribes to those members.
			_containingEntity = containingEntity;
			_editableObjectContainer = new EditableObjectDataContainer(this);
			_loggedErrors = new ErrorContainer("This field mapped onto a related field has some invalid properties");
			_name = new ValidatableMember<string, ForfChangeType>("Name", ForfChangeType.Name, _loggedErrors, name);
			_isReadOnly = new CommandifiedMember<bool, ForfChangeType>("IsReadOnly", ForfChangeType.IsReadOnly, _loggedErrors, isReadOnly);
			_mappedField = new CommandifiedMember<RelatedFieldElement, ForfChangeType>("MappedField", ForfChangeType.MappedField, _loggedErrors, mappedField);
			// A container passed in is reused as it is, not copied. It is then pointed at this
			// element, so one container cannot serve two fields.
			_outputSettingValues = outputSettingValues ?? new OutputSettingValuesContainer(FrameworkSettingTargetElementType.FieldMappedOntoRelatedField);
			_outputSettingValues.ContainingElement = this;
			BindEvents();
		}

		#endregion


		#region Class Property Definitions

		/// <summary>
		/// Gets or sets a value indicating whether event handling is suppressed.
		/// </summary>
		internal bool SuppressEvents
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		public bool IsValid
		{
			// This is computed on every read and is never cached.
			get { return Validate(); }
		}

		/// <summary>
		/// Gets the FieldType of the mapped onto field. Will return null if no mapped field is set.
		/// </summary>
		[AllowInFilter(1)]
		[AllowInSettingRule("Field type")]
		public IFieldType FieldType
		{
			get
			{
				// With no mapped field there is no type to report, so this returns null rather
				// than throwing.
				if(_mappedField.MemberValue==null)
				{
					return null;
				}
				return _mappedField.MemberValue.FieldType;
			}
		}
	
		/// <summary>
		/// Gets or sets the name of this field mapped onto related field
		/// </summary>
		[AllowInSettingRule("Name")]
		public string Name
		{
			get
			{
				return _name.MemberValue;
			}
			set
			{
				_name.MemberValue = value;
			}
		}

		/// <summary>
		/// Gets the name including the containing entity.
		/// </summary>
		[AllowInFilter(0)]
		public string FullNameWithContainer
		{
			// For example, a containing entity with FullName "Sales.Order" and Name "CustomerName"
			// gives "Sales.Order.CustomerName". ContainingElement must not be null.
			get { return string.Format("{0}.{1}", ContainingElement.FullName, Name); }
		}

		/// <summary>
		/// Gets or sets the mapped field.
		/// </summary>
		[AllowInFilter(2)]
		public RelatedFieldElement MappedField
		{
			get { return _mappedField.MemberValue; }
			set { _mappedField.MemberValue = value; }
		}

		/// <summary>
		/// Gets the mapped field as string, meant for UI display, which will show without entity name
		/// entity namespace etc. this field. If no field is mapped, the empty string is returned.
		/// </summary>
		[AllowInSettingRule("Mapped field name")]
		public string MappedFieldAsString
		{
			// With no mapped field this returns an empty string rather than null, so display code
			// can use it directly.
			get { return _mappedField.MemberValue!=null ? _mappedField.MemberValue.FieldAsString : string.Empty; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether field is read-only or not
		/// </summary>
		[AllowInFilter(3)]
		[AllowInSettingRule("Is read-only")]
		public bool IsReadOnly
		{
			get { return _isReadOnly.MemberValue; }
			set { _isReadOnly.MemberValue = value; }
		}

		/// <summary>
		/// Sets the validator object to use to validate the name.
		/// </summary>
		public IValidator<string> NameValidatorToUse
		{
			set { _name.ValidatorToUse = value; }
		}

		/// <summary>
		/// Gets the containing element.
		/// </summary>
		public EntityDefinition ContainingElement
		{
			get { return _containingEntity; }
		}

		/// <summary>
		/// Sets the databinding container.
		/// </summary>
		internal IList DatabindingContainer
		{
			set
			{
				// This is separate from ContainingList. It feeds only the edit/cancel container,
				// and removing the element does not use it.
				_editableObjectContainer.DatabindingContainer = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this element has any changes which haven't been saved yet
		/// </summary>
		public bool IsChanged { get; set; }

		/// <summary>
		/// Sets the containing list.
		/// </summary>
		internal IList ContainingList
		{
			set
			{
				_containingList = value;
			}
		}

		/// <summary>
		/// Gets the output setting values for this element type. If no custom settings are specified, all settings
		/// returned by this object are global settings for the target framework.
		/// </summary>
		public OutputSettingValuesContainer OutputSettingValues
		{
			get
			{
				return _outputSettingValues;
			}
		}

		/// <summary>
		/// Gets the target element type. Is used by IOutputSettingValuesTarget implementing objects.
		/// </summary>
		public FrameworkSettingTargetElementType TargetElementType
		{
			get { return _outputSettingValues.ForTargetElementType; }
		}
		
		/// <summary>
		/// Gets the name of the outputsettingvaluestarget.
		/// </summary>
		string IOutputSettingValuesTarget.TargetName
		{
			get { return Name; }
		}

		#endregion


		#region Class Method Definitions

		/// <summary>
		/// Serializes this instance as xml code with an xmltextwriter
		/// </summary>
		/// <param name="serializer">Serializer used for serialization.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// MappedField must be set before this runs, because its value is read without a null
			// check.
			serializer.Writer.WriteStartElement("Forf");
			serializer.Writer.WriteAttributeString("Name", _name.MemberValue);
			serializer.Writer.WriteAttributeString("MappedField", _mappedField.MemberValue.FieldAsStringForXml);
			// The serializer must be a ProjectSerializer, or the cast throws InvalidCastException.
			// The relationship is written by the name that call returns.
			serializer.Writer.WriteAttributeString("RelationshipName", ((ProjectSerializer)serializer).AddNormalRelationshipEdgeToDictionaries(_mappedField.MemberValue.RelationshipUsed));
			serializer.Writer.WriteOptionalAttributeString("ViaStartNavigator", _mappedField.MemberValue.ViaStartNavigator, XmlConvert.ToString(_mappedField.MemberValue.ViaStartNavigator));
			serializer.Writer.WriteOptionalAttributeString("IsReadOnly", IsReadOnly, XmlConvert.ToString(_isReadOnly.MemberValue));
			_outputSettingValues.SerializeToWriter(serializer);
			serializer.Writer.WriteEndElement();
			// A successful write counts as a save, so the element no longer has unsaved changes.
			IsChanged = false;
		}
		
		/// <summary>
		/// Removes this element from the container it's in. If the container is not set, the method does nothing.
		/// </summary>
		internal void RemoveFromContainer()
		{
			if(_containingList!=null)
			{
				_containingList.Remove(this);
			}
		}

		/// <summary>
		/// Binds the events of the members of this element.
		/// </summary>
		internal void BindEvents()
		{
			// The flag keeps handlers from being attached twice, so repeated calls raise each
			// change event only once.
			if(!_eventsBound)
			{
				_name.ValueChanged+=new EventHandler<MemberChangedEventArgs<ForfChangeType, string>>(_member_ValueChanged<string>);
				_isReadOnly.ValueChanged+=new EventHandler<MemberChangedEventArgs<ForfChangeType, bool>>(_member_ValueChanged<bool>);
				_mappedField.ValueChanged+=new EventHandler<MemberChangedEventArgs<ForfChangeType, RelatedFieldElement>>(_member_ValueChanged<RelatedFieldElement>);
				_mappedField.ValueElementRemoved+=new EventHandler(_mappedField_ValueElementRemoved);
				_mappedField.BindToElementChanged();
				_mappedField.BindToElementRemoved();
				// The related field element binds its own events only when one is set. A value
				// assigned later is not bound here.
				if(_mappedField.MemberValue!=null)
				{
					_mappedField.MemberValue.BindEvents();
				}
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds the events of the members of this element.
		/// </summary>
		internal void UnbindEvents()
		{
			if(_eventsBound)
			{
				// Removing a new delegate for the same method and target detaches the handler
				// added in BindEvents, because delegates compare equal by target and method.
				_name.ValueChanged -=new EventHandler<MemberChangedEventArgs<ForfChangeType, string>>(_member_ValueChanged<string>);
				_isReadOnly.ValueChanged -=new EventHandler<MemberChangedEventArgs<ForfChangeType, bool>>(_member_ValueChanged<bool>);
				_mappedField.ValueChanged -=new EventHandler<MemberChangedEventArgs<ForfChangeType, RelatedFieldElement>>(_member_ValueChanged<RelatedFieldElement>);
				_mappedField.ValueElementRemoved -=new EventHandler(_mappedField_ValueElementRemoved);
				_mappedField.UnbindFromElementChanged();
				_mappedField.UnbindFromElementRemoved();
				// The related field element is unbound only if it is still set. A value that was
				// replaced after binding is not unbound here.
				if(_mappedField.MemberValue!=null)
				{
					_mappedField.MemberValue.UnbindEvents();
				}
				_eventsBound = false;
			}
		}


		/// <summary>
		/// Validates this element and collects errors
		/// </summary>
		internal bool Validate(Action goLocationFunc)
		{
			// Name validation writes any error into _loggedErrors, which is the container that
			// Error and the indexer read. The IsValid getter runs this too, so reading IsValid
			// refreshes the reported errors.
			bool toReturn = _name.MemberValue.Validate(_name.MemberValue, _name.ValidatorToUse, false, false, "Name", _loggedErrors, false);
			if(_mappedField!=null)
			{
				if(_mappedField.MemberValue==null)
				{
					_loggedErrors.SetPropertyError("MappedField", "The field mapped onto a related field has no target field.");
					toReturn = false;
				}
				else
				{
					// A read-only related field cannot be written through this field, so this
					// field must be read-only as well. Each rule that fails sets toReturn to
					// false.
					if(_mappedField.MemberValue.Field.IsReadOnly && !this.IsReadOnly)
					{
						_loggedErrors.SetPropertyError("IsReadOnly", "The related field is marked as ReadOnly so this field also should be marked as ReadOnly");
						toReturn = false;
					}
				}
			}

			// The error message and its two corrections are sent only when a navigation callback
			// is given. Validate() passes null, so IsValid only logs property errors and sends no
			// message.
			if(!toReturn && goLocationFunc != null)
			{
				MessageManagerSingleton.GetInstance().DispatchMessage(
					new ErrorMessage(FullNameWithContainer, true,
									"The field-mapped-onto-related-field '{0}' has the following errors:\n{1}",
									new object[] { FullNameWithContainer, _loggedErrors.ConvertToNewLineDelimitedList(true) })
					.AddCorrection(string.Format("Open containing element '{0}' in its editor and manually correct the errors.", ContainingElement.FullName), 1, goLocationFunc)
					.AddCorrection("Remove field-mapped-onto-related-field '{0}' from containing element '{1}'.".AsFormatted(new object[] { Name, ContainingElement.FullName }), 2, () => ContainingElement.FieldsMappedOntoRelatedFields.Remove(this)));
			}
			return toReturn;
		}


		/// <summary>
		/// Invokes all handlers of the change event, and sets the IsChanged flag to true
		/// </summary>
		/// <param name="typeOfChange">Specification of the type of change for the registered event handlers.</param>
		protected virtual void MarkElementAsChanged(ForfChangeType typeOfChange)
		{
			// While events are suppressed, a change is not recorded in IsChanged and no event is
			// raised.
			if(!SuppressEvents)
			{
				IsChanged = true;
				ForfChanged.RaiseEvent(this, new ElementChangedEventArgs<ForfChangeType, FieldMappedOntoRelatedField>(typeOfChange, this));
				switch(typeOfChange)
				{
					case ForfChangeType.FieldType:
						OnPropertyChanged("FieldType");
						break;
					case ForfChangeType.IsReadOnly:
						OnPropertyChanged("IsReadOnly");
						break;
					// FieldType and MappedFieldAsString are derived from MappedField, so bound
					// views are told to refresh all three.
					case ForfChangeType.MappedField:
						OnPropertyChanged("MappedField");
						OnPropertyChanged("FieldType");
						OnPropertyChanged("MappedFieldAsString");
						break;
					case ForfChangeType.Name:
						OnPropertyChanged("Name");
						break;
				}
			}
		}


		/// <summary>
		/// INotifyPropertyChanged implementation
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			// This repeats the suppression check because it can be called without going through
			// MarkElementAsChanged.
			if(!SuppressEvents)
			{
				PropertyChanged.RaiseEvent(this, propertyName);
			}
		}



		/// <summary>
		/// Validates this instance. Internal
		/// </summary>
		/// <returns>True if the instance is valid, false otherwise.</returns>
		private bool Validate()
		{
			return Validate(null);
		}
		

		/// <summary>
		/// Generic event handler for value changed events of members in this class.
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The <see cref="MemberChangedEventArgs{ForfChangeType, TValue}"/> instance containing the event data.</param>
		private void _member_ValueChanged<TValue>(object sender, MemberChangedEventArgs<ForfChangeType, TValue> e)
		{
			MarkElementAsChanged(e.TypeOfChange);
		}


		/// <summary>
		/// Event handler for the event of the mapped field element which is raised when the element will be removed
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">Event arguments.</param>
		private void _mappedField_ValueElementRemoved(object sender, EventArgs e)
		{
			// This runs only while the element is in a list. It removes itself first and then
			// clears MappedField. Clearing it raises MappedField change events unless events are
			// suppressed. With no containing list, the mapped field is left as it is.
			if(_containingList!=null)
			{
				_containingList.Remove(this);
				// Clearing MappedField goes through the property, so the change is recorded in
				// IsChanged.
				MappedField = null;
			}
		}
		#endregion
		
		#region Class Interface Implementation
		/// <summary>
		/// Gets the error message for this object
		/// </summary>
		public string Error
		{
			get
			{
				return _loggedErrors.Error;
			}
		}

		
		/// <summary>
		/// Gets the error message for the property with the given name
		/// </summary>
		public string this[string columnName]
		{
			get
			{ 
				return _loggedErrors[columnName];
			}
		}


		/// <summary>
		/// Begins an edit on an object.
		/// </summary>
		public void BeginEdit()
		{
			_editableObjectContainer.BeginEdit();
		}


		/// <summary>
		/// Discards changes since the last <see cref="M:IEditableObject.BeginEdit"/> call.
		/// </summary>
		public void CancelEdit()
		{
			_editableObjectContainer.CancelEdit();
		}



		/// <summary>
		/// Pushes changes since the last BeginEdit or IBindingList.AddNew call into the underlying object.
		/// </summary>
		public void EndEdit()
		{
			_editableObjectContainer.EndEdit();
		}
		
		#endregion

		#region Class IOutputSettingValuesTarget Member Implementation

		/// <summary>
		/// Gets a list of real attributes to emit for the custom element type specified. These attributes should be
		/// resolved with macros with available global settings, for which macro A-1 should be used (as macro's are not supported
		/// in custom setting values)
		/// </summary>
		/// <param name="frameworkHolder">The framework holder that the output framework settings are associated with.</param>
		/// <returns>Enumerable containing all the attributes.</returns>
		public IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
		{
			var toReturn = _outputSettingValues.GetRealAttributes(frameworkHolder);

			// With no containing entity, the group and entity names fall back to empty strings
			// rather than throwing.
			var groupName = _containingEntity==null ? string.Empty : _containingEntity.GroupName;
			var entityTypeName = _containingEntity==null ? string.Empty : _containingEntity.Name;

			// Name is passed for two separate macro parameters.
			var withoutNameMacrosResolved = ApplicationUtils.ConvertNameMacrosToRealValues(toReturn, groupName, Name, Name, entityTypeName);
			var maxLength = 0;
			var precision = 0;
			var scale = 0;
			var fkNavigator = string.Empty;
			var isPartOfIdentifyingFields = false;
			var isForeignKeyField = false;
			var isReadOnly = false;
			var isOptional = false;
			// With no mapped field, or a mapped field without a Field, the field macros resolve
			// with 0 for the sizes, false for the flags and an empty navigator.
			if(MappedField!=null && MappedField.Field!=null)
			{
				maxLength = MappedField.Field.MaxLength;
				precision = MappedField.Field.Precision;
				scale = MappedField.Field.Scale;
				// The containing element of the related field is cast to EntityDefinition. Any
				// other type throws InvalidCastException.
				fkNavigator = ((EntityDefinition)MappedField.Field.ContainingElement).GetFkNavigatorForFirstRelationshipContainingFkField(MappedField.Field);
				isPartOfIdentifyingFields = MappedField.Field.IsPartOfIdentifyingFields;
				isForeignKeyField = MappedField.Field.IsForeignKeyField;
				isReadOnly = MappedField.Field.IsReadOnly;
				isOptional = MappedField.Field.IsOptional;
			}
			return ApplicationUtils.ConvertFieldMacrosToRealValues(withoutNameMacrosResolved, fkNavigator, isPartOfIdentifyingFields, isForeignKeyField, isOptional, isReadOnly, maxLength, precision, scale);
		}


		/// <summary>
		/// Gets the additional interfaces to implement for the element. These interfaces should be exact names, including namespaces.
		/// </summary>
		/// <param name="frameworkHolder">The framework holder that the output framework settings are associated with.</param>
		/// <returns>Enumerable containing all the additional interfaces to implement for the element.</returns>
		public IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
		{
			// None, ignored. 
			return new List<string>();
		}


		/// <summary>
		/// Gets the additional namespaces to use for the element. These namespaces will often point to other projects
		/// from the solution the project with the code is in.
		/// </summary>
		/// <param name="frameworkHolder">The framework holder that the output framework settings are associated with.</param>
		/// <returns>Enumerable containing all the additional namespaces to use for the element.</returns>
		public IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
		{
			// None, ignored
			return new List<string>();
		}
		

		/// <summary>
		/// Gets a string setting value with macro's resolved to their real values
		/// </summary>
		/// <param name="settingName">Name of the setting.</param>
		/// <param name="frameworkHolder">The framework holder that the output framework settings are associated with.</param>
		/// <returns>
		/// string with value for the setting with name settingName with macro's resolved. If a macro is not resolving, the macro itself is returned.
		/// </returns>
		/// <exception cref="KeyNotFoundException">When the framework settings don't define a setting with name settingName.</exception>
		/// <exception cref="InvalidCastException">When the setting isn't a string type.</exception>
		public string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
		{
			// A null setting value becomes an empty string before macros are resolved. Unlike
			// GetAttributes, this reads ContainingElement without a null check, so it must be set.
			return ApplicationUtils.ConvertNameMacrosToRealValuesForString(_outputSettingValues.GetRealStringSettingValue(settingName, frameworkHolder) ?? string.Empty, ContainingElement.GroupName, Name, Name, ContainingElement.Name);
		}

		#endregion
	}
}
