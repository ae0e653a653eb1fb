namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Enum of field element core change types
	/// </summary>
	public enum IFieldElementCoreChangeType {
		/// <summary>
		/// The field type changed
		/// </summary>
		FieldType,
		/// <summary>
		/// The name of the field changed
		/// </summary>
		Name,
		/// <summary>
		/// The IsPartOfIdentifyingFields property has been changed.
		/// </summary>
		IsPartOfIdentifyingFields,

		/// <summary>
		/// The max length property of the field has been changed
		/// </summary>
		MaxLength,

		/// <summary>
		/// The precision property of the field has been changed
		/// </summary>
		Precision,

		/// <summary>
		/// The scale property of the field has been changed
		/// </summary>
		Scale,

		/// <summary>
		/// The readonly flag of the field has been changed.
		/// </summary>
		IsReadOnly,

		/// <summary>
		/// The IsDiscriminator flag of the field has been changed.
		/// </summary>
		IsDiscriminator,

		/// <summary>
		/// The IsForeignKeyField flag of the field has been changed.
		/// </summary>
		IsForeignKeyField,

		/// <summary>
		/// The FieldIndex property of the field has been changed
		/// </summary>
		FieldIndex,

		/// <summary>
		/// The Contents of the field type has changed.
		/// </summary>
		FieldTypeContents,

		/// <summary>
		/// The Kind of the field type has changed.
		/// </summary>
		FieldTypeKind,
		/// <summary>
		/// The virtuality of the field changed (raised by no element of this version; read by the diagram glyphs).
		/// </summary>
		Virtuality,
		/// <summary>
		/// A filter on the field changed (raised by no element of this version; read by the diagram glyphs).
		/// </summary>
		Filter,

	}

	/// <summary>
	/// Interface defining a Field Element for core elements.
	/// </summary>
	public interface IFieldElementCore : BRINENOR.Tools.Algorithmia.GeneralInterfaces.INotifyAsRemoved, Interfaces.IOutputSettingValuesTarget {
		/// <summary>
		/// Event which is raised when a core aspect of this field element is changed.
		/// </summary>
		event System.EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore>> IFieldElementCoreChanged;
		/// <summary>
		/// Event which is raised when a member (string member) is changed in some elements which are contained in this element.
		/// </summary>
		event System.EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<IFieldElementCoreChangeType, string>> ContainedStringPropertyChanged;
		/// <summary>
		/// Marks this instance as removed.
		/// </summary>
		void MarkAsRemoved();
		/// <summary>
		/// Clones this instance and all contained elements, recursively if necessary
		/// </summary>
		/// <param name="containingElement">The new containing element for the cloned element.</param>
		/// <param name="name">The name for the new element.</param>
		IFieldElementCore Clone(EntityModel.GroupableModelElement containingElement, string name);
		/// <summary>
		/// Gets the type of the field as string. This can be Simple or ValueType together with the defaulted length.
		/// </summary>
		string FieldTypeAsString { get; }
		/// <summary>
		/// Gets/sets the name of the field
		/// </summary>
		string Name { get; set; }
		/// <summary>
		/// Sets the contained string validator instance to use in the types a validator is required for.
		/// </summary>
		Core.IValidator<string> NameValidatorToUse { set; }
		/// <summary>
		/// Gets/sets the element which contains this element. Will be set when this element is added to a collection of elements in another element type.
		/// </summary>
		EntityModel.GroupableModelElement ContainingElement { get; }
		/// <summary>
		/// Gets/sets the field type.
		/// </summary>
		IFieldType FieldType { get; }
		/// <summary>
		/// Gets/sets a value indicating whether this field [is part of identifying fields].
		/// </summary>
		bool IsPartOfIdentifyingFields { get; set; }
		/// <summary>
		/// Gets/sets if the field is readonly.
		/// </summary>
		bool IsReadOnly { get; set; }
		/// <summary>
		/// Gets/sets if the field is a discriminator field in an entity.
		/// </summary>
		bool IsDiscriminator { get; set; }
			
		/// <summary>
		/// Gets/sets the field description.
		/// </summary>
		string Description { get; set; }
		/// <summary>
		/// Gets indication if this field is marked as a field which is part of the FK for another entity. It's a readonly property, and is set by setting the IsPartOfForeignKeyType property
		/// </summary>
		bool IsForeignKeyField { get; }
		/// <summary>
		/// Gets/sets the index of the field. Used for sorting the set of fields.
		/// </summary>
		int FieldIndex { get; set; }
		/// <summary>
		/// Gets the area qualified FieldName
		/// </summary>
		string FullName { get; }
		/// <summary>
		/// Gets the full name qualified with the name of the containing element
		/// </summary>
		string FullNameWithContainer { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is optional. Depends on the kind of type (nullable simple type or value type)
		/// </summary>
		bool IsOptional { get; }
		/// <summary>
		/// Gets the max length of the representable items inside the field. For strings this means length, for arrays length etc. 
		/// </summary>
		int MaxLength { get; }
		/// <summary>
		/// Gets the precision.
		/// </summary>
		int Precision { get; }
		/// <summary>
		/// Gets the scale.
		/// </summary>
		int Scale { get; }

		/// <summary>
		/// Gets/sets whether to suppress events of this instance and all child instances.
		/// </summary>
		bool SuppressEvents { get; set; }
	}
}
