namespace SD.GalbeRa.ApplicationCore.EntityModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Xml;
    using SD.GalbeRa.ApplicationCore.Attributes;
    using SD.GalbeRa.ApplicationCore.Configuration;
    using SD.GalbeRa.ApplicationCore.Interfaces;
    using SD.GalbeRa.ApplicationCore.MessageReporting;
    using SD.GalbeRa.Core;
    using SD.GalbeRa.Core.Attributes;
    using SD.GalbeRa.Core.Exceptions;
    using SD.GalbeRa.Core.Xml;
    using SD.GalbeRa.DBDriverCore;
    using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
    using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
    using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
    using BRINENOR.Tools.Algorithmia.UtilityClasses;
    using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
    using BRINENOR.Tools.BCLExtensions.SystemRelated;
    using System.ComponentModel;
    using SD.GalbeRa.Core.GeneralDataStructures;

    /// <summary>
    /// Class which represents a single field as part of an entity, a value type, another field or a typed list (list element)
    /// </summary>
	[FilterProperties]
    public class FieldElement : IIdentifyingField, IFieldElementCore, INotifyAsRemoved, IOutputSettingValuesTarget, IMappableField, INotifyPropertyChanged, INotifyAsChanged, ISerializableToXml, IDataErrorInfo, IEditableObject
    {
		#region Class Member Declarations
        private CommandifiedMember<string, FieldElementChangeType> _description;
        private CommandifiedMember<IFieldType, FieldElementChangeType> _fieldType;
        private CommandifiedMember<bool, FieldElementChangeType> _isReadOnly;
        private CommandifiedMember<bool, FieldElementChangeType> _isOptional;
        private CommandifiedMember<bool, FieldElementChangeType> _isPartOfIdentifyingFields;
        private CommandifiedMember<bool, FieldElementChangeType> _isDiscriminator;
        private CommandifiedMember<ParameterDirection, FieldElementChangeType> _direction;
        private ValidatableMember<string, FieldElementChangeType> _name;
        private ValidatableMember<Int32, FieldElementChangeType> _maxLength;
        private ValidatableMember<Int32, FieldElementChangeType> _precision;
        private ValidatableMember<Int32, FieldElementChangeType> _scale;
        /// <summary>
        /// While true, change handling and PropertyChanged are skipped.
        /// </summary>
        private bool _deserializing;
        private bool _eventsBound;
        /// <summary>
        /// Set for fields created by CreateCloneAsFkField and persisted as IsAutoCreated. Only such
        /// fields remove themselves when their last relationship goes.
        /// </summary>
        private bool _isAutoCreatedFkField;
        private CommandifiedMember<GroupableModelElement, GeneralPurposeChangeType> _containingElement;
        private CommandifiedMember<bool, GeneralPurposeChangeType> _suppressEvents;
        private ErrorContainer _loggedErrors;
        private EditableObjectDataContainer _editableObjectContainer;
        
        private OutputSettingValuesContainer _outputSettingValues;
        /// <summary>
        /// Number of field-field relationships that use this field. A value above 0 makes it an FK
        /// field.
        /// </summary>
        private CommandifiedMember<int, GeneralPurposeChangeType> _fieldFieldRelationshipRefCounter;
        /// <summary>
        /// Only used to remove an auto-created FK field from its list after its last relationship
        /// is gone. When it is null, only the removal event is raised.
        /// </summary>
        private IList _containingList;
        private CommandifiedMember<int, FieldElementChangeType> _fieldIndex;
        private EventHandler<MemberChangedEventArgs<FieldElementChangeType, Int32>> _sharedIntMemberValueChangedHandler;
        private EventHandler<MemberChangedEventArgs<FieldElementChangeType, bool>> _sharedBoolMemberValueChangedHandler;
        private EventHandler<MemberChangedEventArgs<FieldElementChangeType, string>> _sharedStringMemberValueChangedHandler;

        /// <summary>
        /// Occurs when [field element changed].
        /// </summary>
        public event EventHandler<ElementChangedEventArgs<FieldElementChangeType, FieldElement>> FieldElementChanged;

        /// <summary>
        /// Occurs when [contained string property changed].
        /// </summary>
        public event EventHandler<MemberChangedEventArgs<IFieldElementCoreChangeType, string>> ContainedStringPropertyChanged;
        /// <summary>
        /// Occurs when [field element changed].
        /// </summary>
        public event EventHandler<ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore>> IFieldElementCoreChanged;
		#endregion

		#region Class Property Declarations
		/// <summary>
        /// Gets the containing element.
        /// </summary>
        public GroupableModelElement ContainingElement
        {
            get { return _containingElement.MemberValue; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [AllowInSettingRule("Field name")]
        public string Name
        {
            get { return _name.MemberValue; }
            set { _name.MemberValue = value; }
        }

        /// <summary>
        /// Gets the name and the is FK indicator, if this field is an FK field
        /// </summary>
        [AllowInFilter(0)]
        public string FullName
        {
            get
            {
                // For example, a field "CustomerId" referenced by a relationship shows as
                // "CustomerId (FK)".
                return IsForeignKeyField ? Name + " (FK)" : Name;
            }
        }
        
        /// <summary>
        /// Gets the full name of the containing element of this field
        /// </summary>
        [AllowInFilter(1)]
        public string ContainingElementFullName
        {
            get
            {
                return ContainingElement != null ? ContainingElement.FullName : string.Empty;
            }
        }

        /// <summary>
        /// Gets the full name w/ container.
        /// </summary>
        public string FullNameWithContainer
        {
            // For example, "Order.CustomerId (FK)", using the container's FullName.
            get { return string.Format("{0}.{1}", ContainingElement.FullName, FullName); }
        }
        /// <summary>
        /// Gets the full name w/ container and type name.
        /// </summary>
        public string FullNameWithContainerAndTypeName
        {
            get
            {
                // Placeholder for a field without a type, giving for example "Order.Total
                // (<null>)".
                string typeName = "<null>";
                if(FieldType != null)
                {
                    typeName = FieldType.ToString();
                }
                return string.Format("{0} ({1})", FullNameWithContainer, typeName);
            }
        }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [AllowInFilter(11)]
        public string Description
        {
            get { return _description.MemberValue; }
            set { _description.MemberValue = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a read only field.
        /// </summary>
        [AllowInFilter(4)]
        [AllowInSettingRule("Is read-only")]
        public bool IsReadOnly
        {
            get { return _isReadOnly.MemberValue; }
            set { _isReadOnly.MemberValue = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is optional.
        /// </summary>
        [AllowInFilter(3)]
        [AllowInSettingRule("Is optional")]
        public bool IsOptional
        {
            get { return _isOptional.MemberValue; }
            set { _isOptional.MemberValue = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is part of PK/CK.
        /// </summary>
        [AllowInFilter(8)]
        [AllowInSettingRule("Is part of PK")]
        public bool IsPartOfIdentifyingFields
        {
            get { return _isPartOfIdentifyingFields.MemberValue; }
            set { _isPartOfIdentifyingFields.MemberValue = value; }
        }

	    /// <summary>
	    /// Gets or sets a value indicating whether this instance is a discriminator field.
	    /// </summary>
		[AllowInFilter(9)]
        [AllowInSettingRule("Is discriminator")]
	    public bool IsDiscriminator
	    {
            get { return _isDiscriminator.MemberValue; }
            set { _isDiscriminator.MemberValue = value; }
	    }
	    /// <summary>
        /// Gets or sets the length.
        /// </summary>
        [AllowInFilter(5)]
        [AllowInSettingRule("Length")]
        public int MaxLength
        {
            get { return _maxLength.MemberValue; }
            set { _maxLength.MemberValue = value; }
        }

        /// <summary>
        /// Gets or sets the precision.
        /// </summary>
        [AllowInFilter(6)]
        [AllowInSettingRule("Precision")]
        public int Precision
        {
            get { return _precision.MemberValue; }
            set { _precision.MemberValue = value; }
        }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        [AllowInFilter(7)]
        [AllowInSettingRule("Scale")]
        public int Scale
        {
            get { return _scale.MemberValue; }
            set { _scale.MemberValue = value; }
        }

        /// <summary>
        /// Gets or sets the type of the field.
        /// </summary>
        /// <value>The type of the field.</value>
        [AllowInFilter(2)]
        [AllowInSettingRule("Field type")]
        public IFieldType FieldType
        {
            get { return _fieldType.MemberValue; }
            set
            {
                // The type is stored before the defaults are applied. Listeners of the FieldType
                // change therefore see the new type while MaxLength, Precision and Scale still
                // hold the old values. Each assignment below raises its own change.
                _fieldType.MemberValue = value;
                // Clearing the type zeroes all three sizes, so a field without a type never keeps
                // the sizes of its previous type.
                if(value == null)
                {
                    MaxLength = 0;
                    Precision = 0;
                    Scale = 0;
                }
                else
                {
                    // A negative default means the type gives no value, so the current one is
                    // kept. For example, DefaultLength -1 leaves MaxLength 50 unchanged, while
                    // DefaultLength 0 sets it to 0.
                    if(value.DefaultLength >= 0)
                    {
                        MaxLength = value.DefaultLength;
                    }
                    if(value.DefaultPrecision >= 0)
                    {
                        Precision = value.DefaultPrecision;
                    }
                    if(value.DefaultScale >= 0)
                    {
                        Scale = value.DefaultScale;
                    }
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether :
        /// <br/>
        /// the current fieldelement is changed. This doesn't mean that the fieldelement will be exported, just that data which is relevant for
        /// saving has been changed. 
        /// </summary>
        public bool IsChanged { get; set; }

        /// <summary>
        /// Gets or sets the name validator to use when verifying the name of this field 
        /// </summary>
        public IValidator<string> NameValidatorToUse
        {
            // Validate passes the name to this validator.
            set { _name.ValidatorToUse = value; }
        }

        /// <summary>
        /// Gets or sets the numeric validator to use when verifying the Length/Precision/Scale of this field
        /// </summary>
        public IValidator<int> NumericValidatorToUse
        {
            // One validator checks all three sizes. Validate reads it from each member.
            set
            {
                _precision.ValidatorToUse = value;
                _maxLength.ValidatorToUse = value;
                _scale.ValidatorToUse = value;
            }
        }


        /// <summary>
        /// Gets a value indicating whether the current field is valid or not (available for binding)
        /// </summary>
        public bool IsValid
        {
            // Each read runs the full validation and updates the logged errors that Error and the
            // indexer return.
            get { return Validate(); }
        }

        /// <summary>
        /// List to bind the current instance to, used when IEditableObject is implemented. Leave to null to disable databinding functionality.
        /// </summary>
        internal IList DatabindingContainer
        {
            set { _editableObjectContainer.DatabindingContainer = value;}
        }

        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>The direction.</value>
        [TypeConverter(typeof(EnumConverter))]
        [AllowInFilter(10)]
        public ParameterDirection Direction
        {
            get { return _direction.MemberValue; }
            set { _direction.MemberValue = value; }
        }




        /// <summary>
        /// Gets the output setting values.
        /// </summary>
        public OutputSettingValuesContainer OutputSettingValues
        {
            get { return _outputSettingValues; }
            internal set { _outputSettingValues = value; }
        }



        /// <summary>
        /// Gets the type of the target element.
        /// </summary>
        /// <value>The type of the target element.</value>
        public FrameworkSettingTargetElementType TargetElementType
        {
            // The target element type is owned by the output setting values container given at
            // construction.
            get { return _outputSettingValues.ForTargetElementType; }
        }

        string IOutputSettingValuesTarget.TargetName
        {
            get { return Name; }
        }


        /// <summary>
        /// Gets a value indicating whether this field is a FK field or not
        /// </summary>
        [AllowInFilter(12)]
        [AllowInSettingRule("Is FK field")]
        public bool IsForeignKeyField
        {
            // A field counts as an FK field while at least one field-field relationship references
            // it. MarkAsAssignedToFieldFieldRelationship raises the counter and
            // MarkAsDereferencedFromFieldFieldRelationship lowers it.
            get { return _fieldFieldRelationshipRefCounter.MemberValue > 0; }
        }


		/// <summary>
        /// Gets the index in the mapped query projection (select list) for this field. If the field isn't mapped to anything, it is -1.
        /// </summary>
        [AllowInFilter(12)]
		public int FieldIndex
		{
			get { return _fieldIndex.MemberValue; }
			set 
			{
			    int newFieldIndex = value;
			    // Anything below -1 is clamped to -1, the "not mapped" value. For example, -7 is
			    // stored as -1, while 0 and higher are kept.
			    if (newFieldIndex < -1)
			    {
			        newFieldIndex = -1;
			    }
			    _fieldIndex.MemberValue = newFieldIndex;
			}
        }

        /// <summary>
        /// The list this field belongs to. Used to remove a field from the containing list when all relationships it's part of get deleted and it's a fk-field.
        /// </summary>
        internal IList ContainingList
        {
            set { _containingList = value; }
        }

	    internal bool Deserializing
	    {
	        get { return _deserializing; }
	        set { _deserializing = value; }
	    }

	    bool IFieldElementCore.SuppressEvents
	    {
		    get
		    {
			    return this.SuppressEvents;
		    }
		    set
		    {
			    this.SuppressEvents = value;
		    }
	    }

	    internal bool SuppressEvents
	    {
		    get
		    {
				return _suppressEvents.MemberValue;
		    }
		    set
		    {
				_suppressEvents.MemberValue = value;
		    }
	    }

        /// <summary>
        /// The handler delegates are created once and cached. BindEvents and UnbindEvents then add
        /// and remove the same instance for every member that shares it.
        /// </summary>
        private EventHandler<MemberChangedEventArgs<FieldElementChangeType, Int32>> SharedIntMemberValueChangedHandler
        {
            get { return _sharedIntMemberValueChangedHandler ?? (_sharedIntMemberValueChangedHandler = new EventHandler<MemberChangedEventArgs<FieldElementChangeType, Int32>>(this._member_ValueChanged)); }
        }

        private EventHandler<MemberChangedEventArgs<FieldElementChangeType, bool>> SharedBoolMemberValueChangedHandler
        {
            get { return _sharedBoolMemberValueChangedHandler ?? (_sharedBoolMemberValueChangedHandler = new EventHandler<MemberChangedEventArgs<FieldElementChangeType, bool>>(this._member_ValueChanged)); }
        }

        private EventHandler<MemberChangedEventArgs<FieldElementChangeType, string>> SharedStringMemberValueChangedHandler
        {
            get { return _sharedStringMemberValueChangedHandler ?? (_sharedStringMemberValueChangedHandler = _member_ValueChangedString); }
        }
		#endregion

		#region Event delegates & declarations
        /// <summary>
        /// Occurs when [has been changed].
        /// </summary>
        public event MemberValueElementChangedHandler HasBeenChanged;

        /// <summary>
        /// Occurs when [has been removed].
        /// </summary>
        public event MemberValueElementRemovedHandler HasBeenRemoved;

        #region Class IEditableObject member event handlers
        /// <summary>
        /// Occurs when this instance has been changed. This event is raised when using IEditableObject implementation as well.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
		#endregion

		#region Enums
		#endregion

		#region Class Constructor/Destructor
        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="containingElement">The containing element.</param>
        /// <param name="targetElementType">Element type likely to own the current field element instance.</param>
        public FieldElement(GroupableModelElement containingElement, FrameworkSettingTargetElementType targetElementType)
        {
            InitClass(containingElement, string.Empty, 0, 0, 0, string.Empty, false, false, null, false, ParameterDirection.Input, targetElementType);
        }


        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="containingElement">The containing element.</param>
        /// <param name="targetElementType">Element type likely to own the current field element instance.</param>
        /// <param name="bindEvents">Passed on to the initialization of this instance.</param>
        internal FieldElement(GroupableModelElement containingElement, FrameworkSettingTargetElementType targetElementType, bool bindEvents)
        {
            InitClass(containingElement, string.Empty, 0, 0, 0, string.Empty, false, false, null, false, ParameterDirection.Input, targetElementType, bindEvents);
        }

	    /// <summary>
        /// CTor. Creates a new FieldElement based on the parameters. For use by generator for reverse engineering.
        /// </summary>
        /// <param name="containingElement">The containing element.</param>
        /// <param name="fieldName"> </param>
        /// <param name="target">The target.</param>
        /// <param name="fieldType">Type of the field.</param>
        /// <param name="targetElementType">Element type likely to own the current field element instance.</param>
        internal FieldElement(GroupableModelElement containingElement, string fieldName, IProjectElementFieldMapTargetElement target, IFieldType fieldType, FrameworkSettingTargetElementType targetElementType)
        {
		    // The field is read-only when the target needs no value on insert or is an identity or
		    // computed column. Optional follows the target's nullability, and identifying-field
		    // membership follows its primary key flag.
		    InitClass(containingElement, fieldName, target.TypeDefinition.Length, target.TypeDefinition.Precision, target.TypeDefinition.Scale, 
                        String.Empty, target.IsNullable, !target.TypeDefinition.RequiresInsertValue || target.IsIdentity || target.IsComputed, fieldType, target.IsPrimaryKey, 
                        target.Direction, targetElementType);
        }
        
        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="containingElement">The containing element.</param>
        /// <param name="name">Name of the element.</param>
        /// <param name="maxLength">Length of the MAX.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="scale">The scale.</param>
        /// <param name="description">The description.</param>
        /// <param name="isOptional">IF true, optional else notnull.</param>
        /// <param name="isReadOnly">IF true, value generated by db.</param>
        /// <param name="fieldType">Type of the field.</param>
        /// <param name="isPartOfIdentifyingFields">if set to <c>true</c> [is part of identifying fields].</param>
        /// <param name="direction">The direction of the field</param>
        /// <param name="targetElementType">Element type likely to own the current field element instance.</param>
        internal FieldElement(GroupableModelElement containingElement, string name, int maxLength, int precision, int scale, 
            string description, bool isOptional, bool isReadOnly, IFieldType fieldType, bool isPartOfIdentifyingFields, 
            ParameterDirection direction, FrameworkSettingTargetElementType targetElementType)
        {
		    InitClass(containingElement, name, maxLength, precision, scale, description, isOptional, isReadOnly, fieldType, isPartOfIdentifyingFields, direction, targetElementType);
		}
		#endregion

		#region Class Public Methods
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return FullName;
        }


        /// <summary>
        /// Serializes this instance to the XmlWriter stream specified
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        public void SerializeToWriter(ISerializer serializer)
        {
            // Save the element. 
            serializer.Writer.WriteStartElement(GetElementNameForXml());
            serializer.Writer.WriteAttributeString("Name", Name);

            // type isn't optional.
            var typeAsString = string.Empty;
            if(_fieldType.MemberValue != null)
            {
                typeAsString = _fieldType.MemberValue.FieldTypeForXml;
            }
            serializer.Writer.WriteAttributeString("Type", typeAsString);

            serializer.Writer.WriteOptionalAttributeString("IsReadOnly", IsReadOnly, XmlConvert.ToString(IsReadOnly));
            serializer.Writer.WriteOptionalAttributeString("IsOptional", IsOptional, XmlConvert.ToString(IsOptional));

            // other attribs
            serializer.Writer.WriteOptionalAttributeString("MaxLength", MaxLength, XmlConvert.ToString(MaxLength));
            serializer.Writer.WriteOptionalAttributeString("Precision", Precision, XmlConvert.ToString(Precision));
            serializer.Writer.WriteOptionalAttributeString("Scale", Scale, XmlConvert.ToString(Scale));

            serializer.Writer.WriteOptionalAttributeString("IsPrimaryKey", IsPartOfIdentifyingFields, XmlConvert.ToString(IsPartOfIdentifyingFields));
            serializer.Writer.WriteOptionalAttributeString("IsDiscriminator", IsDiscriminator, XmlConvert.ToString(IsDiscriminator));
            serializer.Writer.WriteOptionalAttributeString("IsAutoCreated", _isAutoCreatedFkField, XmlConvert.ToString(_isAutoCreatedFkField));
            // FieldIndex is written with -1 as its default, matching the value the loader uses
            // when the attribute is missing.
            serializer.Writer.WriteOptionalAttributeString("FieldIndex", FieldIndex, XmlConvert.ToString(FieldIndex), -1);
            // Input is the default the loader falls back to, so only other directions are stored,
            // as their integer value.
            if (Direction != ParameterDirection.Input)
            {
                // optional, but only store if not Input direction.
                serializer.Writer.WriteOptionalAttributeString("Direction", (int) Direction, XmlConvert.ToString((int) Direction));
            }

            // The description is only written when it isn't empty. It goes into a CDATA element so
            // its text is kept as entered.
            if(!string.IsNullOrEmpty(_description.MemberValue))
            {
                serializer.Writer.WriteCDataElement("Description", Description);
            }
            _outputSettingValues.SerializeToWriter(serializer);

            // finish up
            serializer.Writer.WriteEndElement();
            // Saving clears the changed state. The next change that passes through
            // MarkElementAsChanged sets it again.
            IsChanged = false;
        }


        /// <summary>
        /// Deserializes this instance from the XmlReader stream specified
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void DeserializeFromReader(XmlReader reader, SD.GalbeRa.ApplicationCore.ProjectClasses.Project containingProject)
        {
            // The source position is taken before anything is read, so any failure below is
            // reported as an XmlReadException pointing at the start of this field element.
            var sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
            try
            {
                // The flag is set before any member is replaced, so no change events, IsChanged
                // updates or PropertyChanged notifications occur while the field is loaded. The
                // finally block resets it, also when reading fails.
                _deserializing = true;
                // Handlers must come off the current member instances before the members are
                // replaced below. Otherwise the old instances would still call into this field.
                // The BindEvents call after loading attaches the handlers to the new instances.
                UnbindEvents();
                _name = new ValidatableMember<string, FieldElementChangeType>("Name", FieldElementChangeType.Name, _loggedErrors, reader.GetMandatoryAttribute("Name"));
                string entityFieldType = reader.GetMandatoryAttribute("Type");
                IFieldType fieldTypeInstance = containingProject.GetFieldTypeInstance(entityFieldType);
                // An unknown type name doesn't stop loading. A warning is dispatched with a
                // correction that opens the containing element, and the field is loaded with a
                // null type, which Validate reports as an error afterwards.
                if(fieldTypeInstance == null)
                {
                    var warning = new WarningMessage(FullNameWithContainer, "DZ0013", true, 
                        "Type '{0}' specified as FieldType for field '{1}' in element '{2}' couldn't be found: no ValueTypeDefinition nor TypeShortcut are known under this name.", entityFieldType, Name, ContainingElement.FullName);
                    warning.AddCorrection(string.Format("Open containing element '{0}' in its editor and manually correct the field type of this field.", ContainingElement.FullName),
                                             1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(ContainingElement.CreateSourceLocationDataObject()), CorrectionActionType.None);
                    MessageManagerSingleton.GetInstance().DispatchMessage(warning);
                }

                _fieldType = new CommandifiedMember<IFieldType, FieldElementChangeType>("FieldType", FieldElementChangeType.FieldType, _loggedErrors, fieldTypeInstance);
                _isReadOnly = new CommandifiedMember<bool, FieldElementChangeType>("IsReadOnly", FieldElementChangeType.IsReadOnly, _loggedErrors, reader.GetOptionalAttribute("IsReadOnly", s=> XmlConvert.ToBoolean(s)));
                _isOptional = new CommandifiedMember<bool, FieldElementChangeType>("IsOptional", FieldElementChangeType.IsOptional, _loggedErrors, reader.GetOptionalAttribute("IsOptional", s => XmlConvert.ToBoolean(s)));
                _maxLength = new ValidatableMember<int, FieldElementChangeType>("MaxLength", FieldElementChangeType.MaxLength, _loggedErrors, reader.GetOptionalAttribute("MaxLength", s => XmlConvert.ToInt32(s)));
                _precision = new ValidatableMember<int, FieldElementChangeType>("Precision", FieldElementChangeType.Precision, _loggedErrors, reader.GetOptionalAttribute("Precision", s => XmlConvert.ToInt32(s)));
                _scale = new ValidatableMember<int, FieldElementChangeType>("Scale", FieldElementChangeType.Scale, _loggedErrors, reader.GetOptionalAttribute("Scale", s => XmlConvert.ToInt32(s)));
                _isPartOfIdentifyingFields = new CommandifiedMember<bool, FieldElementChangeType>("IsPartOfIdentifyingFields", FieldElementChangeType.IsPartOfIdentifyingFields, _loggedErrors, reader.GetOptionalAttribute("IsPrimaryKey", s => XmlConvert.ToBoolean(s)));
                _isDiscriminator = new CommandifiedMember<bool, FieldElementChangeType>("IsDiscriminator", FieldElementChangeType.IsDiscriminator, _loggedErrors, reader.GetOptionalAttribute("IsDiscriminator", s => XmlConvert.ToBoolean(s)));
                // Direction is stored as its integer value and falls back to Input when the
                // attribute is absent. FieldIndex below falls back to -1 (not mapped). These
                // mirror what SerializeToWriter leaves out.
                _direction = new CommandifiedMember<ParameterDirection, FieldElementChangeType>("Direction", FieldElementChangeType.Direction, reader.GetOptionalAttribute("Direction", s => (ParameterDirection)XmlConvert.ToInt32(s), ParameterDirection.Input));
                _isAutoCreatedFkField = reader.GetOptionalAttribute("IsAutoCreated", s => XmlConvert.ToBoolean(s));
                _fieldIndex = new CommandifiedMember<int, FieldElementChangeType>("FieldIndex", FieldElementChangeType.FieldIndex, _loggedErrors, reader.GetOptionalAttribute("FieldIndex", s => XmlConvert.ToInt32(s), -1));
                
                // A self-closing element has no child elements. Without a Description child, the
                // description member created by the constructor is kept as it is.
                if (!reader.IsEmptyElement)
                {
                    using(var subtreeReader = reader.GetSubtreeReader())
                    {
                        while(subtreeReader.ReadNext())
                        {
                            switch(subtreeReader.LocalName)
                            {
                                case "Description":
                                    _description = new CommandifiedMember<string, FieldElementChangeType>("Description", FieldElementChangeType.Description, subtreeReader.ReadCDataElement());
                                    break;
                                case "OutputSettingValues":
                                    _outputSettingValues.DeserializeFromReader(subtreeReader);
                                    break;
                            }
                        }
                    }
                }
                BindEvents();
            }
            catch(Exception ex)
            {
                throw new XmlReadException(ex, sourceInfo);
            }
            finally
            {
                _deserializing = false;
            }
        }


        /// <summary>
        /// Clones this instance, using the name/containingelement specified (assumingly different values from the current values)
        /// </summary>
        /// <param name="containingElement">The containing element.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public FieldElement Clone(GroupableModelElement containingElement, string name)
        {
            // The clone takes the sizes, flags, type, direction and target element type.
            // IsDiscriminator, FieldIndex, output setting values and the auto-created flag aren't
            // copied, so the clone starts as a non-discriminator with index -1 and empty output
            // settings.
            return new FieldElement(containingElement, name, MaxLength, Precision, Scale, Description, IsOptional, IsReadOnly, FieldType, IsPartOfIdentifyingFields, 
                    Direction, TargetElementType);
        }



		/// <summary>
		/// Raises the HasBeenRemoved event
		/// </summary>
		public void MarkAsRemoved()
		{
			// call the event, someone removed this instance.
            HasBeenRemoved.RaiseEvent(this);
		}
		#endregion

		#region Class Protected Methods
        /// <summary>
        /// Sets the new containing element. This method does not update the list in which this field should exist, for that use ForceChangeOfContainer() method.
        /// </summary>
        /// <param name="newContainingElement">The new containing element.</param>
        internal void SetNewContainingElement(GroupableModelElement newContainingElement)
        {
            // A null container is ignored. The field list of the old or new container isn't
            // touched here.
            if(newContainingElement == null)
            {
                return;
            }
            _containingElement.MemberValue = newContainingElement;
        }


	    /// <summary>
	    /// Creates a clone of this instance as a FK field.
	    /// </summary>
	    /// <param name="containingElement"></param>
	    /// <param name="name"></param>
	    /// <returns></returns>
	    internal FieldElement CreateCloneAsFkField(GroupableModelElement containingElement, string name)
	    {
            // clone and set to IsReadOnly = false, IsPrimaryKey=false, IsAutoCreated=true
	        FieldElement toReturn = this.Clone(containingElement, name);
	        // Marking the clone as auto-created lets MarkAsDereferencedFromFieldFieldRelationship
	        // remove it once its last relationship goes. Clearing the identifying-field flag
	        // matters for the same reason, since a field in the identifying fields is never
	        // removed that way.
	        toReturn._isAutoCreatedFkField = true;
            toReturn.IsPartOfIdentifyingFields = false;
            toReturn.IsReadOnly = false;
			return toReturn;
	    }

	    /// <summary>
        /// Binds the events.
        /// </summary>
        internal void BindEvents()
        {
            // The flag keeps handlers from being attached twice, which would raise every change
            // notification twice for one change.
            if(_eventsBound)
            {
                return;
            }
            _name.ValueChanged += SharedStringMemberValueChangedHandler;
            _description.ValueChanged += SharedStringMemberValueChangedHandler;
            _fieldType.ValueChanged += this._member_ValueChanged;
            _fieldType.ValueElementRemoved += _fieldType_ValueElementRemoved;
            _isOptional.ValueChanged += SharedBoolMemberValueChangedHandler;
            _isReadOnly.ValueChanged += SharedBoolMemberValueChangedHandler;
            _maxLength.ValueChanged += SharedIntMemberValueChangedHandler;
            _precision.ValueChanged += SharedIntMemberValueChangedHandler;
            _scale.ValueChanged += SharedIntMemberValueChangedHandler;
            _isPartOfIdentifyingFields.ValueChanged += SharedBoolMemberValueChangedHandler;
			_isDiscriminator.ValueChanged += SharedBoolMemberValueChangedHandler;
			_direction.ValueChanged += this._member_ValueChanged;
            _fieldIndex.ValueChanged += SharedIntMemberValueChangedHandler;
            _fieldFieldRelationshipRefCounter.ValueChanged += _fieldFieldRelationshipRefCounter_ValueChanged;
            _eventsBound = true;
        }


        /// <summary>
        /// Unbinds the events.
        /// </summary>
        internal void UnbindEvents()
        {
            // Same guard as BindEvents: unbinding a field whose events aren't bound does nothing.
            if(!_eventsBound)
            {
                return;
            }
            _name.ValueChanged -= SharedStringMemberValueChangedHandler;
            _description.ValueChanged -= SharedStringMemberValueChangedHandler;
            _fieldType.ValueChanged -= this._member_ValueChanged;
            _fieldType.ValueElementRemoved -= _fieldType_ValueElementRemoved;
            _isOptional.ValueChanged -= SharedBoolMemberValueChangedHandler;
            _isReadOnly.ValueChanged -= SharedBoolMemberValueChangedHandler;
            _maxLength.ValueChanged -= SharedIntMemberValueChangedHandler;
            _precision.ValueChanged -= SharedIntMemberValueChangedHandler;
            _scale.ValueChanged -= SharedIntMemberValueChangedHandler;
            _isPartOfIdentifyingFields.ValueChanged -= SharedBoolMemberValueChangedHandler;
			_isDiscriminator.ValueChanged -= SharedBoolMemberValueChangedHandler;
			_direction.ValueChanged -= this._member_ValueChanged;
            _fieldIndex.ValueChanged -= SharedIntMemberValueChangedHandler;
            _fieldFieldRelationshipRefCounter.ValueChanged -= _fieldFieldRelationshipRefCounter_ValueChanged;
            _eventsBound = false;
        }

        /// <summary>
        /// Marks this field as 'assigned to a new field field relationship'. 
        /// </summary>
        internal void MarkAsAssignedToFieldFieldRelationship()
        {
            _fieldFieldRelationshipRefCounter.MemberValue++;
        }

        /// <summary>
        /// Marks as dereferenced from field field relationship. Checks if this field has been assigned to a field field relationship yet and if
        /// not, and if this field is an autogenerated field, this field will mark itself as removed and removes itself from the field list it's part of.
        /// </summary>
        internal void MarkAsDereferencedFromFieldFieldRelationship()
        {
            // Each relationship that drops this field lowers the reference count by one. The count
            // is clamped at 0 below, so extra dereferences can't make it negative and
            // IsForeignKeyField stays correct for later assignments.
            _fieldFieldRelationshipRefCounter.MemberValue--;
            if(_fieldFieldRelationshipRefCounter.MemberValue < 0)
            {
                _fieldFieldRelationshipRefCounter.MemberValue = 0;
            }
            // Removal only happens when the last reference goes, only for fields created
            // automatically as FK fields, and never for a field that is part of the identifying
            // fields.
            if(_fieldFieldRelationshipRefCounter.MemberValue == 0)
            {
                // remove auto generated fk field from the list it's part of.
                if(_isAutoCreatedFkField)
                {
                    // check if this is a PK. If not, it can be deleted.
                    if(!IsPartOfIdentifyingFields)
                    {
                        // Listeners are told of the removal before the field leaves its list. When
                        // no containing list was set, only the event is raised and the field stays
                        // where it is.
                        this.MarkAsRemoved();
                        if(_containingList != null)
                        {
                            _containingList.Remove(this);
                        }
                    }
                }
            }
        }


		/// <summary>
		/// Sets the field index without raising events.
		/// </summary>
		/// <param name="newFieldIndex">New index of the field.</param>
		internal void SetFieldIndexSilently(int newFieldIndex)
        {
		    // The previous suppression state is restored rather than set to false, so a call made
		    // inside an already suppressed block leaves suppression on. Because events are
		    // suppressed, IsChanged isn't set by this change either.
		    var oldSuppressEvents = this.SuppressEvents;
		    this.SuppressEvents = true;
            this.FieldIndex = newFieldIndex;
            this.SuppressEvents = oldSuppressEvents;
        }
		#endregion

		#region Class Private Methods
        /// <summary>
        /// Validates this instance
        /// </summary>
        /// <returns>true if the current instance is valid, false otherwise</returns>
        protected bool Validate()
        {
            // No go-location callback and not silent: property errors are logged for Error and the
            // indexer, but no message is dispatched.
            return Validate(null, false);
        }


        /// <summary>
        /// Validates this instance with the option to specify a Go! Location callback. 
        /// </summary>
        /// <param name="goLocationFunc">The go location func.</param>
        /// <param name="silentValidation">IF true, no errors are logged, only the return value indicates whether the field is correct or not</param>
        /// <returns>
        /// true if the current instance is valid, false otherwise
        /// </returns>
        protected internal virtual bool Validate(Action goLocationFunc, bool silentValidation)
        {
            // Name and the three sizes are checked by the validators set through
            // NameValidatorToUse and NumericValidatorToUse. Results are combined with &= so every
            // check runs and all errors are collected, rather than stopping at the first one.
            bool toReturn = CoreUtils.Validate(_name.MemberValue, _name.MemberValue, _name.ValidatorToUse, false, false, "Name", _loggedErrors, false);
            toReturn &= CoreUtils.Validate(_maxLength.MemberValue, _maxLength.MemberValue, _maxLength.ValidatorToUse, false, false, "MaxLength", _loggedErrors, false);
            toReturn &= CoreUtils.Validate(_precision.MemberValue, _precision.MemberValue, _precision.ValidatorToUse, false, false, "Precision",  _loggedErrors, false);
            toReturn &= CoreUtils.Validate(_scale.MemberValue, _scale.MemberValue, _scale.ValidatorToUse, false, false, "Scale", _loggedErrors, false);
            // An identifying field must have a value, so the combination with IsOptional is
            // invalid regardless of the order in which the flags were set.
            if(this.IsPartOfIdentifyingFields && this.IsOptional)
            {
                toReturn = false;
                if(!silentValidation)
                {
                    _loggedErrors.SetPropertyError("IsOptional", "A field which is part of the identifying fields can't be optional");
                }
            }
            if(_fieldType.MemberValue == null)
            {
                if(!silentValidation)
                {
                    _loggedErrors.SetPropertyError("FieldType", "FieldType is empty");
                }
                toReturn = false;
            }
            else
            {
                // A field typed with a value type definition can only be optional when every field
                // of that definition is optional.
                var valueTypeDefinition = _fieldType.MemberValue as ValueTypeDefinition;
                if(valueTypeDefinition != null)
                {
                    // check if the field is optional
                    if(!valueTypeDefinition.Fields.All(f => f.IsOptional) && IsOptional)
                    {
                        if(!silentValidation)
                        {
                            _loggedErrors.SetPropertyError("IsOptional", "IsOptional is true, however at least one of the fields in the ValueTypeDefinition set as FieldType isn't optional, so this field can't be optional either");
                        }
                        toReturn = false;
                    }
                }
            }
            // A discriminator field is only valid inside an entity definition, and only if the
            // entity lists it among its potential discriminator fields.
            if(_isDiscriminator.MemberValue)
            {
                var entityDefinition = _containingElement.MemberValue as EntityDefinition;
                if (entityDefinition == null)
                {
                    toReturn = false;
                    if (!silentValidation)
                    {
                        _loggedErrors.SetPropertyError("IsDiscriminator", "A field can only be marked as a discriminator field if it's part of an entity definition");
                    }
                }
                else
                {
                    if (!entityDefinition.GetPotentialDiscriminatorFields().Contains(this))
                    {
                        toReturn = false;
                        if (!silentValidation)
                        {
                            _loggedErrors.SetPropertyError("IsDiscriminator", "The field is marked as a discriminator field for its containing entity however it's type or other properties (IsOptional, IsReadOnly) conflict with this.");
                        }
                    }
                }
	            if(!_isReadOnly.MemberValue)
	            {
					// go-location not possible.
					if (goLocationFunc == null)
					{
						toReturn = false;
						if (!silentValidation)
						{
							_loggedErrors.SetPropertyError("IsReadOnly", "A field which is a discriminator field has to be marked as read-only");
						}
					}
	            }
            }
            // A combined error message is dispatched only when a go-location callback is given and
            // validation isn't silent. It offers two corrections: open the containing element's
            // editor, or remove this field from its Fields. Otherwise only the return value and
            // the logged property errors report the result.
            if(!toReturn)
            {
                if(goLocationFunc != null && !silentValidation)
                {
                    MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(FullNameWithContainer, true,
                                                                        "The {0} '{1}' has the following errors:\n{2}", GetElementNameForXml().ToLowerInvariant(), FullNameWithContainer, _loggedErrors.ConvertToNewLineDelimitedList(true)).
                                                                            AddCorrection("Open containing element '{0}' in its editor and manually correct the errors.".AsFormatted(ContainingElement.FullName), 1, goLocationFunc).
                                                                            AddCorrection("Remove {0} '{1}' from containing element '{2}'.".AsFormatted(GetElementNameForXml().ToLowerInvariant(), this.FullName, ContainingElement.FullName), 2, ()=>ContainingElement.Fields.Remove(this)));
                }
            }
            return toReturn;
        }



        /// <summary>
        /// Gets the name of the element for XML.
        /// </summary>
        /// <returns></returns>
        protected internal virtual string GetElementNameForXml()
        {
            return "Field";
        }

		#endregion

		#region Class Event Handlers
	    /// <summary>
	    /// Called when [property changed].
	    /// </summary>
	    /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged isn't raised while the field is loaded from XML.
            if(_deserializing)
            {
                return;
            }
            this.PropertyChanged.RaiseEvent(this, propertyName);
        }
        
		/// <summary>
		/// Marks the element as changed.
		/// </summary>
		/// <typeparam name="TValue">The type of the value.</typeparam>
		/// <param name="eventArgs">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs{FieldElementChangeType, TValue}"/> instance containing the event data.</param>
        private void MarkElementAsChanged<TValue>(MemberChangedEventArgs<FieldElementChangeType, TValue> eventArgs)
        {
            // While deserializing or with events suppressed, nothing is raised and IsChanged keeps
            // its value. The follow-up steps in the switch below are skipped as well, such as
            // clearing IsOptional for identifying fields.
            if(_deserializing || this.SuppressEvents)
            {
                return;
            }
            // IsChanged is set before any listener runs. Only SerializeToWriter clears it again.
            IsChanged = true;
            this.FieldElementChanged.RaiseEvent(this, new ElementChangedEventArgs<FieldElementChangeType, FieldElement>(eventArgs.TypeOfChange, this));
            HasBeenChanged.RaiseEvent(this);
            switch(eventArgs.TypeOfChange)
            {
                case FieldElementChangeType.Description:
                    OnPropertyChanged("Description");
                    break;
                case FieldElementChangeType.FieldType:
                    IFieldType oldValue = eventArgs.OriginalValue as IFieldType;
                    IFieldType newValue = eventArgs.NewValue as IFieldType;
                    var changeType = IFieldElementCoreChangeType.FieldType;
                    // The change is only refined when both old and new types are known. If either
                    // is null, it is reported as a plain FieldType change.
                    if(oldValue != null && newValue != null)
                    {
                        // Equal old and new values mean the type itself stayed but its contents
                        // changed. This is reported as FieldTypeContents instead of FieldType.
                        if(oldValue.Equals(newValue))
                        {
                            changeType = IFieldElementCoreChangeType.FieldTypeContents;
                        }
                        // A different KindOfType raises an extra FieldTypeKind notification before
                        // the main IFieldElementCoreChanged notification.
                        if(oldValue.KindOfType != newValue.KindOfType)
                        {
                            // raise event as well, the type changed but not it's contents.
							IFieldElementCoreChanged.RaiseEvent(this, new ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore>(IFieldElementCoreChangeType.FieldTypeKind, this));
                        }
                    }
					MarkElementAsChangedForIFieldElementCore(changeType);
                    // check if the change is a 'secondary' change, like the contents of the value type definition changed or the ValueTypedefintion is resolved from
                    // a new project instance (during a new import). In these cases we only raise the propertychanged event with the fieldtype if the name or the fields changed. 
                    if(oldValue != null && GeneralUtils.ValuesAreEqual(oldValue, newValue))
                    {
                        if(new[] { "Name", "Fields" }.Contains(oldValue.LastChangedProperty))
                        {
                            OnPropertyChanged("FieldType");
                        }
                    }
                    else
                    {
                        OnPropertyChanged("FieldType");
                    }
                    break;
				case FieldElementChangeType.IsForeignKeyField:
					MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType.IsForeignKeyField);
					OnPropertyChanged("IsForeignKeyField");
					// Name is signalled as well because FullName and ToString add " (FK)"
					// depending on the reference count, so bound displays of the name have to
					// refresh.
					OnPropertyChanged("Name");
					break;
                case FieldElementChangeType.IsOptional:
                    OnPropertyChanged("IsOptional");
                    break;
                case FieldElementChangeType.IsReadOnly:
                    MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType.IsReadOnly);
                    OnPropertyChanged("IsReadOnly");
                    break;
                case FieldElementChangeType.Name:
                    MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType.Name);
                    OnPropertyChanged("Name");
                    break;
                case FieldElementChangeType.MaxLength:
                    MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType.MaxLength);
                    OnPropertyChanged("MaxLength");
                    break;
                case FieldElementChangeType.Precision:
                    MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType.Precision);
                    OnPropertyChanged("Precision");
                    break;
                case FieldElementChangeType.Scale:
                    MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType.Scale);
                    OnPropertyChanged("Scale");
                    break;
				case FieldElementChangeType.IsDiscriminator:
					MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType.IsDiscriminator);
					OnPropertyChanged("IsDiscriminator");
					break;
				case FieldElementChangeType.Direction:
					OnPropertyChanged("Direction");
					break;
                case FieldElementChangeType.IsPartOfIdentifyingFields:
                    MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType.IsPartOfIdentifyingFields);
                    OnPropertyChanged("IsPartOfIdentifyingFields");
                    // A field in the identifying fields can't be optional. Assigning IsOptional
                    // here raises a second change through this method. When this step is skipped
                    // because events were suppressed, Validate reports the combination as an
                    // error.
                    if (this.IsPartOfIdentifyingFields)
                    {
                        IsOptional = false;
                    }
                    break;
		        case FieldElementChangeType.FieldIndex:
		            MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType.FieldIndex);
		            OnPropertyChanged("FieldIndex");
                    break;
            }
        }

		/// <summary>
		/// Marks the element as changed.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		private void MarkElementAsChangedForIFieldElementCore(IFieldElementCoreChangeType typeOfChange)
		{
			this.IFieldElementCoreChanged.RaiseEvent(this, new ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore>(typeOfChange, this));
		}
		
		/// <summary>
		/// Inits the class.
		/// </summary>
		/// <param name="containingElement">The containing element.</param>
		/// <param name="name">The name.</param>
		/// <param name="maxLength">MaxLength</param>
		/// <param name="precision">The precision.</param>
		/// <param name="scale">The scale.</param>
		/// <param name="description">The description.</param>
		/// <param name="isOptional">if set to <c>true</c> [is optional].</param>
		/// <param name="isReadOnly">if set to <c>true</c> [is read-only].</param>
		/// <param name="fieldType">Type of the field.</param>
		/// <param name="isPartOfIdentifyingFields">if set to <c>true</c> [is part of identifying fields].</param>
		/// <param name="direction">The direction.</param>
		/// <param name="targetElementType">Element type likely to own the current field element instance.</param>
		/// <param name="bindEvents">Bind events flag.</param>
		private void InitClass(GroupableModelElement containingElement, string name, int maxLength, int precision, int scale, 
                                string description, bool isOptional, bool isReadOnly, IFieldType fieldType, bool isPartOfIdentifyingFields, ParameterDirection direction, FrameworkSettingTargetElementType targetElementType,
                                bool bindEvents = true)
		{
		    // A containing element is required. SetNewContainingElement ignores null as well, so
		    // this field always has a container to name in messages.
		    ArgumentVerifier.CantBeNull(containingElement, "containingElement");
		    _containingElement = new CommandifiedMember<GroupableModelElement, GeneralPurposeChangeType>("ContainingElement", 0, containingElement);
			_loggedErrors = new ErrorContainer("This field has some invalid properties");
            _editableObjectContainer = new EditableObjectDataContainer(this);

            _name = new ValidatableMember<string, FieldElementChangeType>("Name", FieldElementChangeType.Name, _loggedErrors, name);
            _maxLength = new ValidatableMember<int, FieldElementChangeType>("MaxLength", FieldElementChangeType.MaxLength, _loggedErrors, maxLength);
            _precision = new ValidatableMember<int, FieldElementChangeType>("Precision", FieldElementChangeType.Precision, _loggedErrors, precision);
            _scale = new ValidatableMember<int, FieldElementChangeType>("Scale", FieldElementChangeType.Scale, _loggedErrors, scale);
            _description = new CommandifiedMember<string, FieldElementChangeType>("Description", FieldElementChangeType.Description, description);
            _isOptional = new CommandifiedMember<bool, FieldElementChangeType>("IsOptional", FieldElementChangeType.IsOptional, _loggedErrors, isOptional);
            _isReadOnly = new CommandifiedMember<bool, FieldElementChangeType>("IsReadOnly", FieldElementChangeType.IsReadOnly, _loggedErrors, isReadOnly);
            _fieldType = new CommandifiedMember<IFieldType, FieldElementChangeType>("FieldType", FieldElementChangeType.FieldType, _loggedErrors, fieldType);
            _isPartOfIdentifyingFields = new CommandifiedMember<bool, FieldElementChangeType>("IsPartOfIdentifyingFields", FieldElementChangeType.IsPartOfIdentifyingFields, _loggedErrors, isPartOfIdentifyingFields);
            // A new field is never a discriminator. Only the IsDiscriminator property or
            // deserialization sets it.
            _isDiscriminator = new CommandifiedMember<bool, FieldElementChangeType>("IsDiscriminator", FieldElementChangeType.IsDiscriminator, _loggedErrors, false);
            _direction = new CommandifiedMember<ParameterDirection, FieldElementChangeType>("Direction", FieldElementChangeType.Direction, direction);
            _outputSettingValues = new OutputSettingValuesContainer(targetElementType) {ContainingElement = this};
            // The reference count starts at 0, so a new field isn't an FK field until a
            // relationship is assigned to it.
            _fieldFieldRelationshipRefCounter = new CommandifiedMember<int, GeneralPurposeChangeType>("FieldFieldrelationshipRefCounter", 0, 0);
            // FieldIndex starts at -1, meaning the field isn't mapped to a projection column.
            _fieldIndex = new CommandifiedMember<int, FieldElementChangeType>("FieldIndex", FieldElementChangeType.FieldIndex, _loggedErrors, -1);
			_suppressEvents = new CommandifiedMember<bool, GeneralPurposeChangeType>("SuppressEvents", 0, false);
            _isAutoCreatedFkField = false;
            // When bindEvents is false, member changes aren't reported until BindEvents is called.
            if(bindEvents)
            {
                BindEvents();
            }
        }
        
        /// <summary>
        /// Called when [value changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs{FieldElementChangeType, TValue}"/> instance containing the event data.</param>
        private void _fieldFieldRelationshipRefCounter_ValueChanged(object sender, MemberChangedEventArgs<GeneralPurposeChangeType, int> e)
        {
            // The counter uses a general purpose change type, so its change is re-raised here as
            // an IsForeignKeyField change of this field. Its integer values are passed on as the
            // original and new values.
            this.MarkElementAsChanged(new MemberChangedEventArgs<FieldElementChangeType, int>(FieldElementChangeType.IsForeignKeyField,
                                                                                                e.OriginalValue, e.NewValue));
        }


        /// <summary>
        /// Called when [value changed].
        /// </summary>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs{FieldElementChangeType, TValue}"/> instance containing the event data.</param>
        private void _member_ValueChanged<TValue>(object sender, MemberChangedEventArgs<FieldElementChangeType, TValue> e)
        {
            // Used for FieldType and Direction changes. String members use
            // _member_ValueChangedString instead.
            MarkElementAsChanged(e);
            if(typeof(TValue) == typeof(string))
            {
                // special case, we have to signal a rename
                if(e.TypeOfChange == FieldElementChangeType.Name)
                {
                    // name change.
                    if(ContainedStringPropertyChanged != null)
                    {
                        ContainedStringPropertyChanged(this, new MemberChangedEventArgs<IFieldElementCoreChangeType, string>(IFieldElementCoreChangeType.Name, e.OriginalValue as string, e.NewValue as string));
                    }
                }
            }
        }


        /// <summary>
        /// Called when [value changed string].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs{FieldElementChangeType, TValue}"/> instance containing the event data.</param>
        private void _member_ValueChangedString(object sender, MemberChangedEventArgs<FieldElementChangeType, string> e)
        {
            // The general change notification runs first. A rename then also raises
            // ContainedStringPropertyChanged with the old and new name.
            MarkElementAsChanged(e);
            // special case, we have to signal a rename
            if(e.TypeOfChange == FieldElementChangeType.Name)
            {
                // name change.
                if(ContainedStringPropertyChanged != null)
                {
                    ContainedStringPropertyChanged(this, new MemberChangedEventArgs<IFieldElementCoreChangeType, string>(IFieldElementCoreChangeType.Name, e.OriginalValue, e.NewValue));
                }
            }
        }


        /// <summary>
        /// Called when [value element removed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _fieldType_ValueElementRemoved(object sender, EventArgs e)
        {
            // When the referenced type is removed, the field drops it through the FieldType
            // setter, which also zeroes MaxLength, Precision and Scale.
            FieldType = null;
        }
		#endregion

		#region Class overrides
		#endregion

	    #region Class IOutputSettingValuesTarget Members

	    /// <summary>
	    /// Gets the additional interfaces which should be set by all elements depending on this instance using this FieldElement instance'ss target framework
	    /// </summary>
	    /// <param name="frameworkHolder">The framework holder.</param>
	    /// <returns></returns>
	    public IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
	    {
	        // A field adds no interfaces of its own. A new empty list is returned on each call.
	        return new List<string>();
	    }

	    /// <summary>
	    /// Gets the additional namespaces which should be set by all elements depending on this instance using this FieldElement instance's target framework
	    /// </summary>
	    /// <param name="frameworkHolder">The framework holder.</param>
	    /// <returns></returns>
	    public IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
	    {
	        return new List<string>();
	    }


	    /// <summary>
	    /// Gets the attributes which should be set by items depending on this instance, using the current target framework and which are specific to all
	    /// target elements.
	    /// </summary>
	    /// <param name="frameworkHolder">The framework holder.</param>
	    /// <returns></returns>
	    public IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
	    {
	        IEnumerable<string> attributes = _outputSettingValues.GetRealAttributes(frameworkHolder);
	        string groupName = ContainingElement == null ? string.Empty : ContainingElement.GroupName;
	        string containingElementName = ContainingElement == null ? string.Empty : ContainingElement.Name;

	        // Resolve macro's like $$FIELD.NAME$$ and $$FIELD.LENGTH$$ first, then E/VTD macro's (via convert to real values)
	        IEnumerable<string> attributesAfterNameMacros = attributes.ConvertNameMacrosToRealValues(groupName, Name, FullName, containingElementName);
	        
	        // now resolve FieldElement macro's like IsPartOfIdfFields and IsOptional, if this is a FieldElement instance
	        string fkNavigator = string.Empty;
	        EntityDefinition entityDefinition = ContainingElement as EntityDefinition;
	        if(entityDefinition != null)
	        {
	            // The FK navigator is only looked up for fields of an entity definition. Other
	            // containers pass an empty string to the field macros.
	            fkNavigator = entityDefinition.GetFkNavigatorForFirstRelationshipContainingFkField(this);
	        }
	        return attributesAfterNameMacros.ConvertFieldMacrosToRealValues(fkNavigator, IsPartOfIdentifyingFields, IsForeignKeyField, IsOptional, IsReadOnly, MaxLength, Precision, Scale);
	    }

	    /// <summary>
	    /// Gets the real version of the setting specified by the settingname. If not found, string.Empty is returned.
	    /// THis overload resolves $$-placeholders for the field and ENTITY / VTD in which is resides in the current target framework.
	    /// </summary>
	    /// <param name="settingName">Name of the setting.</param>
	    /// <param name="frameworkHolder">The framework holder.</param>
	    /// <returns></returns>
	    public string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
	    {
	        // A missing setting becomes an empty string before the macros are resolved.
	        return (_outputSettingValues.GetRealStringSettingValue(settingName, frameworkHolder) ?? string.Empty).ConvertNameMacrosToRealValuesForString(ContainingElement.GroupName, Name, FullName, ContainingElement.Name);
	    }


	    #region Class IEditableObject/IDataErrorInfo Member interface implementation
        /// <summary>
        /// Gets an error message indicating what is wrong with this object. 
        /// </summary>
        /// <returns><see cref="System.String.Empty"/></returns>
        public string Error
        {
            get { return _loggedErrors.Error; }
        }

        /// <summary>
        /// Gets the <see cref="System.String"/> with the specified column name.
        /// </summary>
        /// <value></value>
        public string this[string columnName]
        {
            get { return _loggedErrors[columnName]; }
        }

        /// <summary>
        /// Begins the edit session of this instance
        /// </summary>
        public void BeginEdit()
        {
            this._editableObjectContainer.BeginEdit();
        }

        /// <summary>
        /// Cancels the edit session of this instance
        /// </summary>
        public void CancelEdit()
        {
            this._editableObjectContainer.CancelEdit();
        }

        /// <summary>
        /// Ends the edit session of this instance
        /// </summary>
        public void EndEdit()
        {
            this._editableObjectContainer.EndEdit();
        }
		#endregion

        #endregion

        #region Class IMappableField members
        void IMappableField.SetNewFieldType(IFieldType newFieldType)
        {
            // This goes through the FieldType setter, so the new type's default length, precision
            // and scale replace the current values.
            this.FieldType = newFieldType;
        }

        void IMappableField.SetNewFieldTypeProperties(int length, int precision, int scale)
        {
            // Each assignment raises its own change. Calling this after SetNewFieldType keeps
            // these values, because the FieldType setter overwrites the sizes with the type's
            // defaults.
            this.MaxLength = length;
            this.Precision = precision;
            this.Scale = scale;
        }

        void IMappableField.MarkAsRemoved()
        {
            this.MarkAsRemoved();
        }


        GroupableModelElement IMappableField.ContainingElement
        {
            get { return this.ContainingElement; }
        }

        string IMappableField.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        string IMappableField.FullName
        {
            get { return this.FullName; }
        }

        string IMappableField.Description
        {
            get { return this.Description; }
        }

        bool IMappableField.IsReadOnly
        {
            get { return this.IsReadOnly; }
            set { this.IsReadOnly = value; }
        }

        bool IMappableField.IsOptional
        {
            get { return this.IsOptional; }
            set { this.IsOptional = value; }
        }

        bool IMappableField.IsPartOfIdentifyingFields
        {
            get { return this.IsPartOfIdentifyingFields; }
            set { this.IsPartOfIdentifyingFields = value; }
        }

        bool IMappableField.IsDiscriminator
        {
            get { return this.IsDiscriminator; }
        }

        int IMappableField.MaxLength
        {
            get { return this.MaxLength; }
        }

        int IMappableField.Precision
        {
            get { return this.Precision; }
        }

        int IMappableField.Scale
        {
            get { return this.Scale; }
        }

        IFieldType IMappableField.FieldType
        {
            get { return this.FieldType; }
        }

        MappableFieldType IMappableField.TypeOfMappableField
        {
            get { return MappableFieldType.FieldElement; }
        }

        bool IMappableField.CanSetNewFieldType
        {
            get { return true; }
        }

        OutputSettingValuesContainer IMappableField.OutputSettingValues
        {
            get { return this.OutputSettingValues; }
        }

        int IMappableField.FieldIndex
        {
            get { return this.FieldIndex; }
        }
        #endregion

        #region Class IFieldElementCore members
        IFieldElementCore IFieldElementCore.Clone(GroupableModelElement containingElement, string name)
        {
            return this.Clone(containingElement, name);
        }


        GroupableModelElement IFieldElementCore.ContainingElement
        {
            get { return this.ContainingElement; }
        }

        string IFieldElementCore.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        string IFieldElementCore.FieldTypeAsString
        {
            get
            {
                if(this.FieldType != null)
                {
                    return this.FieldType.TypeName;
                }
                return string.Empty;
            }
        }

        IFieldType IFieldElementCore.FieldType
        {
            get { return this.FieldType; }
        }


        bool IFieldElementCore.IsPartOfIdentifyingFields
        {
            get { return this.IsPartOfIdentifyingFields; }
            set { this.IsPartOfIdentifyingFields = value; }
        }


        string IFieldElementCore.FullName
        {
            get { return this.FullName; }
        }


        int IFieldElementCore.MaxLength
        {
            get { return this.MaxLength; }
        }


        int IFieldElementCore.Precision
        {
            get { return this.Precision; }
        }


        int IFieldElementCore.Scale
        {
            get { return this.Scale; }
        }

        bool IFieldElementCore.IsDiscriminator
        {
            get { return this.IsDiscriminator; }
            set { this.IsDiscriminator = value; }
        }

        bool IFieldElementCore.IsReadOnly
        {
            get { return this.IsReadOnly; }
            set { this.IsReadOnly = value; }
        }

        bool IFieldElementCore.IsOptional
        {
            get { return this.IsOptional; }
        }

        /// <summary>
        /// Used for IFieldElementCore
        /// </summary>
        public bool IsAutoCreatedFkField
        {
            get { return _isAutoCreatedFkField; }
            internal set { _isAutoCreatedFkField = value; }
        }
        #endregion
    }
}
