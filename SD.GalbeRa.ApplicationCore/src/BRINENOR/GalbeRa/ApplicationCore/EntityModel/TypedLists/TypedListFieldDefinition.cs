using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Linq;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;


namespace SD.GalbeRa.ApplicationCore.EntityModel.TypedLists
{
	/// <summary>
	/// Element which defines a FieldElement of a TypedListDefinition item and how that field maps to a (mandatory) source FieldElement instance. All metadata like name and
	/// field user type is retrieved through the mapped FieldElement so the User doesn't have to fill in this data. This is just a link between the TypedList field and the actual
	/// field which it shows. 
	/// </summary>
	[FilterProperties]
	public class TypedListFieldDefinition : IEditableObject, IDataErrorInfo, INotifyPropertyChanged, INotifyAsChanged, IEventBasedObserver, ISerializableToXml, IOutputSettingValuesTarget
	{
		#region Events
		/// <summary>
		/// event which is raised when a field inside this typedListfield instance was changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<TypedListFieldChangeType, TypedListFieldDefinition>> TypedListFieldChanged;
		/// <summary>Event raised when the value of a property is changed on a component.</summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Event raised when something was changed in this element.
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;
		#endregion
		
		#region Class Member Declarations
		private readonly MappableFieldWrapper _mappedField;
		private readonly EntityAlias _sourceEntityAlias;
		private readonly ValidatableMember<string, TypedListFieldChangeType> _fieldAlias;
		private readonly CommandifiedMember<string, TypedListFieldChangeType> _caption;
		private readonly CommandifiedMember<AggregateFunction, TypedListFieldChangeType> _aggregateFunction;
		private bool _eventsBound;
		/// <summary>
		/// Used only for self-removal when the referred field is removed or the alias moves to
		/// another entity; null means the field removes itself from nothing.
		/// </summary>
		private IList _containingList;
		private readonly ErrorContainer _loggedErrors;
		private readonly OutputSettingValuesContainer _outputSettingValues;
		private TypedListDefinition _containingTypedList;
		private readonly EditableObjectDataContainer _editableObjectContainer;
		#endregion
		
		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedField">field in an entity indirectly (or directly) mapped onto this element</param>
		/// <param name="sourceEntityAlias">Entity alias which functions as the source for the field mapped by mappedfield.</param>
		/// <param name="fieldAlias">fieldAlias to use</param>
		public TypedListFieldDefinition(MappableFieldWrapper mappedField, EntityAlias sourceEntityAlias, string fieldAlias)
			: this(mappedField, sourceEntityAlias, fieldAlias, fieldAlias, AggregateFunction.None)
		{
		}

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedField">field in an entity indirectly (or directly) mapped onto this element</param>
		/// <param name="sourceEntityAlias">Entity alias which functions as the source for the field mapped by mappedfield.</param>
		/// <param name="fieldAlias">fieldAlias to use</param>
		/// <param name="caption">caption to use</param>
		/// <param name="aggregateFunctionToUse">aggregate function to use</param>
		internal TypedListFieldDefinition(MappableFieldWrapper mappedField, EntityAlias sourceEntityAlias, string fieldAlias, string caption, AggregateFunction aggregateFunctionToUse)
		{
			ArgumentVerifier.CantBeNull(mappedField, "mappedField");
			ArgumentVerifier.CantBeNull(sourceEntityAlias, "sourceEntityAlias");
			// The error container is created before the members below, because the alias and
			// caption members log into it.
			_loggedErrors = new ErrorContainer("This TypedListField has some invalid properties");
			_editableObjectContainer = new EditableObjectDataContainer(this);
			_mappedField = mappedField;
			_sourceEntityAlias = sourceEntityAlias;
			// The alias starts without a validator; one is assigned later through
			// FieldAliasValidatorToUse.
			_fieldAlias = new ValidatableMember<string, TypedListFieldChangeType>("FieldAlias", TypedListFieldChangeType.FieldAlias, _loggedErrors, fieldAlias);
			_caption = new CommandifiedMember<string, TypedListFieldChangeType>("Caption", TypedListFieldChangeType.Caption, _loggedErrors, caption);
			// The aggregate function member gets no error container, so it never logs validation
			// errors.
			_aggregateFunction = new CommandifiedMember<AggregateFunction, TypedListFieldChangeType>("AggregateFunctionToUse", TypedListFieldChangeType.AggregateFunction, aggregateFunctionToUse);
			// Settings stored here are scoped to the TypedListField target type, matching
			// TargetElementType.
			_outputSettingValues = new OutputSettingValuesContainer(FrameworkSettingTargetElementType.TypedListField) {ContainingElement = this};
		}
		#endregion

		#region Class Property Declarations
		/// <summary>
		/// Returns the field in the related typed list entity to which the mapped field maps to, e.g. 'CustomerID'
		/// </summary>
		[AllowInSettingRule("Mapped field name")]
		public string MappedFieldAsString
		{
			get { return _mappedField.PathAsString; }
		}

		/// <summary>
		/// Returns the field in the related typed list entity to which the mapped field maps to, prefixed with the alias the entity has, e.g. 'DerivedCustomer.CustomerID'
		/// </summary>
		[AllowInFilter(FilterPropertyType.DisplayTemplate)]
		public string MappedFieldWithSourceEntityAliasAsString
		{
			get { return string.Format("{0}.{1}", _sourceEntityAlias.TextualRepresentation, _mappedField.PathAsString); }
		}
		
		/// <summary>
		/// Get / set the alias name of this typed list field
		/// </summary>
		[AllowInFilter(FilterPropertyType.FieldName)]
		[AllowInSettingRule("Field alias")]
		public string FieldAlias 
		{ 
			get { return _fieldAlias.MemberValue; }
			set { _fieldAlias.MemberValue = value; }
		}
		
		/// <summary>
		/// Gets the typedlist's full name (namespace+name) in which this field is contained. Used for filtering.
		/// </summary>
		[AllowInFilter(FilterPropertyType.TypedListName)]
		public string ContainingTypedListFullName
		{
			// Empty while the field isn't attached to a typed list, so filters on this name don't
			// match.
			get { return _containingTypedList != null ? _containingTypedList.FullName : string.Empty; }
		}
		
		/// <summary>
		/// Get / set the caption of this typed list field
		/// </summary>
		[AllowInFilter(FilterPropertyType.Caption)]
		[AllowInSettingRule("Caption")]
		public string Caption 
		{ 
			get { return _caption.MemberValue; }
			set { _caption.MemberValue = value; }
		}
		
		/// <summary>
		/// Get / set AggregateFunctionToUse. When set to none (typical) no aggregate function is specified for this field. Not used/supported by all targets.
		/// </summary>
		[AllowInFilter(FilterPropertyType.DisplayTemplate)]
		[AllowInSettingRule("Aggregate function")]
		public AggregateFunction AggregateFunctionToUse 
		{ 
			get { return _aggregateFunction.MemberValue; }
			set { _aggregateFunction.MemberValue = value; }
		}

		
		/// <summary>
		/// Returns the source entity alias which is the source for the metadata mapped by the mapping element. 
		/// Return string.empty if no alias is present (or MappedField isn't referring to a static mapping element)
		/// </summary>
		[AllowInSettingRule("Source entity alias")]
		public string SourceEntityAliasAsString
		{
			get { return _sourceEntityAlias.TextualRepresentation; }	
		}

		/// <summary>
		/// Gets the source entity alias of this typed list field. This value should not be null.
		/// </summary>
		public EntityAlias SourceEntityAlias
		{
			get { return _sourceEntityAlias; }
		}

		/// <summary>
		/// Returns the actual field this element maps to. 
		/// </summary>
		public IMappableField MappedFieldInstance
		{
			get { return _mappedField.ReferredField; }
		}
		
		/// <summary>
		/// Gets the type name of the mapped field, or an empty string if the mapped field has no type.
		/// </summary>
		[AllowInFilter(FilterPropertyType.TypeName)]
		public string MappedFieldTypeAsString
		{
			get { return MappedFieldInstance.FieldType == null ? string.Empty : MappedFieldInstance.FieldType.TypeName; }
		}

		/// <summary>
		/// Gets the type of the field.
		/// </summary>
		[AllowInSettingRule("Mapped field type")]
		public IFieldType MappedFieldType
		{
			get
			{
				if(this.MappedFieldInstance == null || this.MappedFieldInstance.FieldType == null)
				{
					return null;
				}
				return this.MappedFieldInstance.FieldType;
			}
		}

		/// <summary>
		/// Gets the mapped field wrapper
		/// </summary>
		public MappableFieldWrapper MappedFieldWrapper
		{
			get { return _mappedField; }
		}

		/// <summary>
		/// Sets the containing list, of this field; this field is usually a member of a list of fields having the same field name within a containing object, this
		/// is enforced by setting the containing list of a field instance. This containing list is intented to hold the potentional list of containing elements, 
		/// e.g. this object is part of a list of fields within a typedlistdefinition. It's important that the generator doesn't have to worry about potentional 
		/// errors resulting from invalid fields being present in a list of objects, e.g. having 2 or more fields with the same name in a list of fields
		/// within a typedlistdefinition. To be able to check that an instance of this type is unique within the containing object proper error reports can be setup.
		/// For this purpose we link the actual field such a list of similar fields, so we can tell the full antecedent of a field to the user. Pass in null if
		/// the field isn't containing within a list. 
		/// </summary>
		internal IList ContainingList
		{
			set { _containingList = value; }
		}

		/// <summary>
		/// Used internally. Gets or sets the containing typed list.
		/// </summary>
		internal TypedListDefinition ContainingTypedList
		{
			get { return _containingTypedList; }
			set { _containingTypedList = value; }
		}

		/// <summary>
		/// set the validator to use for validation the FieldAlias
		/// </summary>
		internal IValidator<string> FieldAliasValidatorToUse
		{
			set { _fieldAlias.ValidatorToUse = value; }
		}


		/// <summary>
		/// Container of the output setting values. 
		/// </summary>
		public OutputSettingValuesContainer OutputSettingValues
		{
			get { return _outputSettingValues; }
		}


		/// <summary>Gets the type of the target element.</summary>
		public FrameworkSettingTargetElementType TargetElementType
		{
			get { return FrameworkSettingTargetElementType.TypedListField; }
		}


		/// <summary>Gets the name of the target object.</summary>
		string IOutputSettingValuesTarget.TargetName
		{
			// Output settings identify this field by its alias, so renaming the alias changes the
			// target name.
			get { return this.FieldAlias; }
		}
		#endregion
		

		#region Class Method Implementations
		/// <summary>
		/// Returns a string which represents this object.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("FieldAlias: {0}. EntityAlias: {1}. RealEntityName: {2}", FieldAlias, SourceEntityAliasAsString, SourceEntityAlias == null ? "<null>" : SourceEntityAlias.AliassedEntity.FullName);
		}
		
		/// <summary>
		/// Serializes the current field to the supplied writer.
		/// </summary>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("Field");
			serializer.Writer.WriteAttributeString("FieldAlias", this.FieldAlias);
			// Caption is written only when it differs from FieldAlias, so a missing Caption
			// attribute means the caption equals the alias. This matches the three-argument
			// constructor.
			if(this.FieldAlias != this.Caption)
			{
				serializer.Writer.WriteAttributeString("Caption", this.Caption);
			}
			// Stored as alias plus field path, e.g. 'DerivedCustomer.CustomerID'. It depends on
			// the alias' textual representation at save time.
			serializer.Writer.WriteAttributeString("TargetField", this.MappedFieldWithSourceEntityAliasAsString);
			// The aggregate function is stored as its integer value, so renumbering
			// AggregateFunction members changes how stored files read back.
			serializer.Writer.WriteOptionalAttributeString("AggregateFunction", (int)this.AggregateFunctionToUse, XmlConvert.ToString((int)this.AggregateFunctionToUse));
			// All attributes must be written before this child output, because an XmlWriter can't
			// add attributes once element content has started.
			_outputSettingValues.SerializeToWriter(serializer);
			serializer.Writer.WriteEndElement();
		}
		
		
		/// <summary>
		/// Clone the current element. The bound observers are not cloned. The clone is unbound and has to be inserted into a structure belonging to a 
		/// TypedListDefinition.
		/// </summary>
		public TypedListFieldDefinition Clone()
		{
			// The clone shares this field's wrapper and alias instances, so it is Equal to the
			// original. It gets a new output settings container and carries over no containing
			// list, containing typed list, validator or event bindings.
			return new TypedListFieldDefinition(this.MappedFieldWrapper, this.SourceEntityAlias, this.FieldAlias, this.Caption, this.AggregateFunctionToUse);
		}
		
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		/// <param name="obj">The object to compare with the current object. </param>
		public override bool Equals(object obj)
		{
			TypedListFieldDefinition toCompare = obj as TypedListFieldDefinition;
			if(toCompare == null)
			{
				return false;
			}
			// Don't compare alias,the target name and the target entity have to be equal. 
			return this.MappedFieldWrapper.Equals(toCompare.MappedFieldWrapper) && (object)this.SourceEntityAlias == (object)toCompare.SourceEntityAlias;
		}
		
		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			// This agrees with Equals: a reference-equal alias gives the same hash, and equal
			// wrappers are assumed to hash alike.
			return MappedFieldWrapper.GetHashCode() ^ SourceEntityAlias.GetHashCode();
		}
		
		/// <summary>
		/// Validates the current object. goLocationFunc is an Action supplied to the HandleMessage call
		/// as the location-invoking function. containingElement is the typed list the current object is in.
		/// </summary>
		internal bool Validate(Action goLocationFunc, TypedListDefinition containingElement)
		{
			// The location is the typed list's full name plus the alias, e.g. 'Sales.OrderList'
			// and 'Total' give 'Sales.OrderList.Total'. It serves as both message location and
			// message text.
			var actualLocation = "{0}.{1}".AsFormatted(containingElement.FullName, this.FieldAlias);
			// The result and its messages go to _loggedErrors, which also feeds Error and the
			// indexer. While no validator has been set through FieldAliasValidatorToUse,
			// ValidatorToUse is whatever the member holds by default.
			bool toReturn = _fieldAlias.MemberValue.Validate(_fieldAlias.MemberValue, _fieldAlias.ValidatorToUse, false, false, "FieldAlias", _loggedErrors, false);
			// A message with corrections is dispatched only when goLocationFunc is given;
			// otherwise the caller sees only the returned false.
			if((!toReturn) && (goLocationFunc != null))
			{
				// field alias error
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(actualLocation, true, "The typed list field '{0}' has the following errors:\n{1}", actualLocation, _loggedErrors.ConvertToNewLineDelimitedList(true))
								.AddCorrection("Open containing element '{0}' in its editor and manually correct the errors.".AsFormatted(containingElement.FullName), 1, goLocationFunc)
								.AddCorrection("Remove field '{0}' from containing element '{1}'.".AsFormatted(this.FieldAlias, containingElement.FullName), 2, ()=> containingElement.Fields.Remove(this)));
			}
			return toReturn;
		}
		
		/// <summary>
		/// Binds the events of this instance.
		/// </summary>
		internal void BindEvents()
		{
			// The flag keeps repeated calls from subscribing the handlers twice, which would raise
			// every change event twice.
			if(!_eventsBound)
			{
				_fieldAlias.ValueChanged += _member_ValueChanged;
				_caption.ValueChanged += _member_ValueChanged;
				_aggregateFunction.ValueChanged += _member_ValueChanged;
				// Each subscription here needs a matching removal in UnbindEvents on the same
				// object. ReferredField is read again there, at unbind time.
				_mappedField.ReferredField.HasBeenRemoved += _mappedField_ElementRemoved;
				_mappedField.ReferredField.HasBeenChanged += _mappedField_ElementChanged;
				_mappedField.PropertyChanged += _mappedField_PropertyChanged;
				_sourceEntityAlias.PropertyChanged += _sourceEntityAlias_PropertyChanged;
				_sourceEntityAlias.EntityAliasChanged += _sourceEntityAlias_EntityAliasChanged;
				_eventsBound = true;
			}
		}
		

		/// <summary>
		/// Unbinds the events of this instance
		/// </summary>
		internal void UnbindEvents()
		{
			// Unbinding when not bound is a no-op, so callers may call this unconditionally.
			if(_eventsBound)
			{
				_fieldAlias.ValueChanged -= _member_ValueChanged;
				_caption.ValueChanged -= _member_ValueChanged;
				_aggregateFunction.ValueChanged -= _member_ValueChanged;
				_mappedField.ReferredField.HasBeenRemoved -= _mappedField_ElementRemoved;
				_mappedField.ReferredField.HasBeenChanged -= _mappedField_ElementChanged;
				_mappedField.PropertyChanged -= _mappedField_PropertyChanged;
				_sourceEntityAlias.PropertyChanged -= _sourceEntityAlias_PropertyChanged;
				_sourceEntityAlias.EntityAliasChanged -= _sourceEntityAlias_EntityAliasChanged;
				_eventsBound = false;
			}
		}


		/// <summary>
		/// Deserializes the output setting values saved for this field. Called from the deserialization framework in PersistenceSetterQueue
		/// </summary>
		/// <param name="reader">The reader, positioned at the OutputSettingValues element.</param>
		internal void DeserializeOutputSettingValues(XmlReader reader)
		{
			// An empty element has no subtree, and the subtree reader is skipped for it.
			if(!reader.IsEmptyElement)
			{
				using (var xtr = reader.GetSubtreeReader())
				{
					while(xtr.ReadNext())
					{
						// The subtree reader walks every descendant; only OutputSettingValues
						// elements are handed to the container and everything else is skipped.
						if(xtr.LocalName != "OutputSettingValues")
						{
							continue;
						}
						this._outputSettingValues.DeserializeFromReader(xtr);
					} 
				}
			}
		}
		
		/// <summary>
		/// Marks the current element as having changed
		/// </summary>
		/// <param name="typeOfChange"></param>
		private void MarkElementAsChanged(TypedListFieldChangeType typeOfChange)
		{
			// The typed event is raised first, then HasBeenChanged, then PropertyChanged for the
			// affected property names.
			this.TypedListFieldChanged.RaiseEvent(this, new ElementChangedEventArgs<TypedListFieldChangeType, TypedListFieldDefinition>(typeOfChange, this));
			HasBeenChanged.RaiseEvent(this);
			// AggregateFunction has no case here, so changing it raises no PropertyChanged.
			switch(typeOfChange)
			{
				// A mapped field change alters both strings built from the field path.
				case TypedListFieldChangeType.MappedField:
					PropertyChanged.RaiseEvent(this, "MappedFieldAsString");
					PropertyChanged.RaiseEvent(this, "MappedFieldWithSourceEntityAliasAsString");
					break;
				// An alias change alters both strings built from the alias' textual
				// representation.
				case TypedListFieldChangeType.SourceEntityAlias:
					PropertyChanged.RaiseEvent(this, "MappedFieldWithSourceEntityAliasAsString");
					PropertyChanged.RaiseEvent(this, "SourceEntityAliasAsString");
					break;
				case TypedListFieldChangeType.FieldAlias:
					PropertyChanged.RaiseEvent(this, "FieldAlias");
					break;
				case TypedListFieldChangeType.Caption:
					PropertyChanged.RaiseEvent(this, "Caption");
					break;
			}
		}
		#endregion


		#region IDataErrorInfo Members

		/// <summary>
		/// Gets a message that describes any validation errors for this object.
		/// </summary>
		/// <returns>
		/// The validation error on the current property. The default is an empty string ("").
		/// </returns>
		public string Error
		{
			get { return _loggedErrors.Error; }
		}

		/// <summary>
		/// Gets the error message for the property with the given name.
		/// </summary>
		/// <returns>
		/// The validation error on the property with the given name. The default is an empty string ("").
		/// </returns>
		///<param name="columnName">The name of the property whose error message to get. </param>
		public string this[string columnName]
		{
			get { return _loggedErrors[columnName]; }
		}

		#endregion


		#region IEditableObject Members

		/// <summary>
		/// Begins an edit on an object.
		/// </summary>
		public void BeginEdit()
		{
			_editableObjectContainer.BeginEdit();
		}

		/// <summary>
		/// Discards changes since the last <see cref="M:System.ComponentModel.IEditableObject.BeginEdit"/> call.
		/// </summary>
		public void CancelEdit()
		{
			_editableObjectContainer.CancelEdit();
		}

		/// <summary>
		/// Pushes changes since the last <see cref="M:System.ComponentModel.IEditableObject.BeginEdit"/> or 
		/// <see cref="M:System.ComponentModel.IBindingList.AddNew"/> call into the underlying object.
		/// </summary>
		public void EndEdit()
		{
			_editableObjectContainer.EndEdit();
		}

		#endregion


		#region IEventBasedObserver Members

		/// <summary>
		/// Binds the events of this instance.
		/// </summary>
		void IEventBasedObserver.BindEvents()
		{
			BindEvents();
		}

		/// <summary>
		/// Unbinds the events of this instance.
		/// </summary>
		void IEventBasedObserver.UnbindEvents()
		{
			UnbindEvents();
		}

		#endregion


		#region Event handlers
		/// <summary>
		/// Member on which a change event has been triggered
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _member_ValueChanged<T>(object sender, MemberChangedEventArgs<TypedListFieldChangeType, T> e)
		{
			// All three members share this handler; the change type carried in the event args
			// picks the PropertyChanged names.
			MarkElementAsChanged(e.TypeOfChange);
		}


		/// <summary>
		/// Called when the referred field signals a change event.
		/// </summary>
		private void _mappedField_ElementChanged(object sender, EventArgs e)
		{
			MarkElementAsChanged(TypedListFieldChangeType.MappedField);
		}


		/// <summary>
		/// Called when the referred field signals a removed event.
		/// </summary>
		private void _mappedField_ElementRemoved(object sender, EventArgs e)
		{
			// The field removes itself only when a containing list was set; otherwise a removed
			// referred field leaves this instance bound and in place.
			if(_containingList != null)
			{
				_containingList.Remove(this);
				this.UnbindEvents();
			}
		}


		/// <summary>
		/// Called when the referred field signals a PropertyChanged event.
		/// </summary>
		private void _mappedField_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			MarkElementAsChanged(TypedListFieldChangeType.MappedField);
		}


		/// <summary>
		/// Called when the referred entityalias signals a PropertyChanged event.
		/// </summary>
		private void _sourceEntityAlias_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			MarkElementAsChanged(TypedListFieldChangeType.SourceEntityAlias);
		}


		/// <summary>
		/// Called when the referred entityalias signals an EntityAliasChanged event.
		/// </summary>
		private void _sourceEntityAlias_EntityAliasChanged(object sender, ElementChangedEventArgs<EntityAliasChangeType, EntityAlias> e)
		{
			// Without a containing list there is nothing to remove the field from, so the field
			// stays and keeps its event bindings.
			if(_containingList == null || MappedFieldInstance == null || MappedFieldInstance.ContainingElement == null)
			{
				return;
			}
				
			if(SourceEntityAlias == null || SourceEntityAlias.AliassedEntity == null)
			{
				return;
			}

			// Only a change of the aliased entity can make this field invalid. Other alias changes
			// are surfaced through _sourceEntityAlias_PropertyChanged.
			if(e.TypeOfChange != EntityAliasChangeType.AliassedEntity)
			{
				return;
			}

			// The alias already points at the entity that owns the mapped field, so this field
			// stays in the list and nothing is removed.
			if(MappedFieldInstance.ContainingElement == SourceEntityAlias.AliassedEntity)
			{
				// the field is still contained in the new entity. This can be the case when the alias change is done already to the 
				// replacement entity in a generator global refactor. Since the alias change (between entities) is done to be able to re-use
				// the typed lists in the new entity (if one with the same names are already present) we accept the state and don't delete 
				// the absolete field from the list, as it's still usable. 
				return;
			}

			// Reached only when the alias now points to a different entity. If that entity's full
			// field list, complex type fields included, still holds the mapped field, the field
			// stays usable and is kept. The cast yields null for a field that isn't an
			// IFieldElementCore, and then the check fails.
			if(SourceEntityAlias.AliassedEntity.GetAllFieldsInElement(true).ToList().Contains(MappedFieldInstance as IFieldElementCore))
			{
				// the field is still contained in the entity which is now aliased by the alias. This means that the field is still valid.
				// This can be the case when traversing a complex type: the mapped field can then be contained in a different complex type.
				return;
			}
			
			// the alias points to a different entity now: that means this typed list field isn't a sensible object anymore. 
			_containingList.Remove(this);
			// Removal comes before unbinding. After this the instance no longer reacts to its
			// field or alias, and nothing here rebinds it.
			this.UnbindEvents();
		}
		#endregion


		#region IOutputSettingValuesTarget Members

		/// <summary>
		/// Gets the additional interfaces this target supports.
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		public IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
		{
			// currently not used, not supported
			return new List<string>();
		}


		/// <summary>
		/// Gets additional namespaces relevant to the element, e.g. Telerik needs to register custom property descriptions which
		/// is needed by the Telerik UI code. This namespaces should be added to the generated code if the element is used (and thus
		/// present in the generated code).
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		public IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
		{
			// currently not used, not supported
			return new List<string>();
		}


		/// <summary>
		/// Gets the real attributes to use for the target, which are resolved against the rest of the object values stored, e.g. %FullName% are converted
		/// to real strings and so forth.
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		public IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
		{
			var attributes = _outputSettingValues.GetRealAttributes(frameworkHolder);
			var groupname = string.Empty;
			var containingObjectname = string.Empty;
			// Outside a typed list, the group and containing object names resolve to empty
			// strings.
			if(_containingTypedList != null)
			{
				groupname = _containingTypedList.GroupName;
				containingObjectname = _containingTypedList.Name;
			}
			// FieldAlias fills both name slots of the macro conversion.
			var nameAndFieldProcessedAttributes = attributes.ConvertNameMacrosToRealValues(groupname, this.FieldAlias, this.FieldAlias, containingObjectname);
			// These defaults are used when there is no mapped field instance.
			int maxLen = 0, precision = 0, scale = 0;
			var relationshipNavigator = string.Empty;
			bool isIdField = false, isFkField = false, isRo = false, isOptional = false;
			if(MappedFieldInstance != null)
			{
				maxLen = MappedFieldInstance.MaxLength;
				precision = MappedFieldInstance.Precision;
				scale = MappedFieldInstance.Scale;
				relationshipNavigator = string.Empty;
				// A relationship navigator is looked up only for fields owned by an entity. The
				// cast gives null for a field that isn't a FieldElement.
				if(MappedFieldInstance.ContainingElement is EntityDefinition containingElement)
				{
					relationshipNavigator = containingElement.GetFkNavigatorForFirstRelationshipContainingFkField((MappedFieldInstance as FieldElement));
				}
				isIdField = MappedFieldInstance.IsPartOfIdentifyingFields;
				isFkField = MappedFieldInstance.IsForeignKeyField;
				isRo = MappedFieldInstance.IsReadOnly;
				isOptional = MappedFieldInstance.IsOptional;
			}
			
			return nameAndFieldProcessedAttributes.ConvertFieldMacrosToRealValues(relationshipNavigator, isIdField, isFkField, isOptional, isRo, maxLen, precision, scale);
		}


		/// <summary>
		/// Gets the real string setting value with macros converted to their real values, to be used for code generation.
		/// </summary>
		/// <param name="settingName">The setting name.</param>
		/// <param name="frameworkHolder">The framework holder.</param>
		public string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
		{
			// A setting with no value resolves as an empty string before the macros are applied.
			string toReturn = _outputSettingValues.GetRealStringSettingValue(settingName, frameworkHolder) ?? string.Empty;
			// Requires ContainingTypedList to be set; this line reads its members directly.
			return toReturn.ConvertNameMacrosToRealValuesForString(_containingTypedList.GroupName, this.FieldAlias, this.FieldAlias, _containingTypedList.Name);
		}
		#endregion
	}
}
