using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Exceptions;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using ExtensionMethods=BRINENOR.Tools.Algorithmia.GeneralDataStructures.ExtensionMethods;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Class which maps a field in an element of the model to a field in a target object ModelMapping.DBField. Contains the name/type of the field when
	/// mapped to the DB, the sequence to use and the type converter to use.
	/// Both XML serializable and databindable.
	/// </summary>
	public class FieldMapping : IEditableObject, IDataErrorInfo, INotifyPropertyChanged, INotifyAsChanged, ISerializableToXml
	{
		#region Class Member Declarations
		private readonly MappableFieldWrapper _mappedField;
		private readonly CommandifiedMember<IProjectElementFieldMapTargetElement, FieldMappingChangeType> _mappedTarget;
		private readonly CommandifiedMember<DBSequence, FieldMappingChangeType> _sequenceToUse;
		private readonly CommandifiedMember<TypeConverterDefinition, FieldMappingChangeType> _typeConverterToUse;
		private readonly ErrorContainer _loggedErrors;
		private readonly EditableObjectDataContainer _editableObjectContainer;
		private bool _eventsBound;
		private bool _deserializing;
		private FieldMappingList _containingList;
		#endregion

		#region Events
		/// <summary>
		/// Event which is raised after a componentmember has changed. 
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<FieldMappingChangeType, FieldMapping>> FieldMappingChanged;
		/// <summary>
		/// Event which is raised after a property in this field mapping has changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Event which is raised after this instance has changed.
        /// </summary>
        public event MemberValueElementChangedHandler HasBeenChanged;
		#endregion

		#region Constructors
		/// <summary>
		/// Public constructor for databinding purposes
		/// </summary>
		public FieldMapping(MappableFieldWrapper mappedFieldWrapper, IProjectElementFieldMapTargetElement mappedTarget) : this(mappedFieldWrapper, mappedTarget, null, null)
		{
		}

		/// <summary>
		/// Public constructor
		/// </summary>
		/// <param name="mappedFieldWrapper">The mapped field wrapper.</param>
		/// <param name="mappedTarget">The mapped target.</param>
		/// <param name="sequenceToUse">The sequence to use.</param>
		/// <param name="typeConverterToUse">The type converter to use.</param>
		public FieldMapping(MappableFieldWrapper mappedFieldWrapper, IProjectElementFieldMapTargetElement mappedTarget, DBSequence sequenceToUse, TypeConverterDefinition typeConverterToUse)
		{
			// The wrapper must be non-null because BindEvents dereferences it and its
			// ReferredField.
			ArgumentVerifier.CantBeNull(mappedFieldWrapper, "mappedField");

			// create containers
			_loggedErrors = new ErrorContainer("This field mapping has some invalid properties.");
			_editableObjectContainer = new EditableObjectDataContainer(this);

			// store references to objects
			_mappedField = mappedFieldWrapper;

			// initialize commandified members
			_mappedTarget		= new CommandifiedMember<IProjectElementFieldMapTargetElement,FieldMappingChangeType>("MappedFieldTarget", FieldMappingChangeType.MappedTarget, _loggedErrors, mappedTarget);
			// All members share _loggedErrors, so their errors and Validate's show up through
			// Error and the indexer.
			_sequenceToUse		= new CommandifiedMember<DBSequence,FieldMappingChangeType>("SequenceToUse", FieldMappingChangeType.SequenceToUse, _loggedErrors, sequenceToUse);
			_typeConverterToUse	= new CommandifiedMember<TypeConverterDefinition,FieldMappingChangeType>("TypeConverterToUse", FieldMappingChangeType.TypeConverterToUse, _loggedErrors, typeConverterToUse);

			// This must be false, or the guard in BindEvents skips the subscriptions.
			_eventsBound = false;

			// Bind events at last.
			BindEvents();
		}
		#endregion

        #region Class Property Definitions
		/// <summary>
		/// Gets the error information about any invalid property of the current object.
		/// </summary>
		public string Error
		{
			get { return _loggedErrors.Error; }
		}

		/// <summary>
		/// Gets the error information about the specific member specified by columnName
		/// </summary>
		public string this[string columnName]
		{
			// Keys are property names such as "MappedTarget", "SequenceToUse",
			// "TypeConverterToUse" or "MappedFieldTypeAsString".
			get { return _loggedErrors[columnName]; }
		}

		/// <summary>
		/// Begins the edit transaction
		/// </summary>
		public void BeginEdit()
		{
			_editableObjectContainer.BeginEdit();
		}

		
		/// <summary>
		/// Cancels the edit transaction
		/// </summary>
		public void CancelEdit()
		{
			_editableObjectContainer.CancelEdit();
		}

		
		/// <summary>
		/// Ends the edit transaction
		/// </summary>
		public void EndEdit()
		{
			_editableObjectContainer.EndEdit();
		}
		
		
		/// <summary>
		/// internal databindingcontainer setter. Used after indexer deserialization fixups
		/// </summary>
		internal IList DatabindingContainer
		{
			set { _editableObjectContainer.DatabindingContainer = value; }
		}

		/// <summary>
		/// Gets the mapped field wrapper instance.
		/// </summary>
		public MappableFieldWrapper MappedFieldWrapper
		{
			get { return _mappedField; }
		}

		
		/// <summary>
		/// Gets the mapped field instance.
		/// </summary>
		public IMappableField MappedFieldInstance
		{
			get { return _mappedField.ReferredField; }
		}
		

		/// <summary>
		/// Gets the mapped field type as string.
		/// </summary>
		public string MappedFieldTypeAsString
		{
			get
			{ 
				// An unset field type gives an empty string, so bound controls show a blank
				// instead of throwing.
				if(MappedFieldInstance.FieldType == null)
				{
					return string.Empty;
				}
				return MappedFieldInstance.FieldType.TypeName;
			}
		}


		/// <summary>
		/// Gets or sets the mapped target.
		/// </summary>
		/// <value>The mapped target.</value>
		public IProjectElementFieldMapTargetElement MappedTarget
		{
			get { return _mappedTarget.MemberValue; }
			set { _mappedTarget.MemberValue = value; }
		}


		/// <summary>
		/// Gets or sets the sequence to use.
		/// </summary>
		/// <value>The sequence to use.</value>
		public DBSequence SequenceToUse
		{
			get { return _sequenceToUse.MemberValue; }
			set 
			{
				// only set a value when field type is numeric type or value is set to null
				if((value == null) || ((MappedFieldInstance.FieldType != null) && (CoreUtils.CheckIfTypeIsNumericType(MappedFieldInstance.FieldType.RepresentedType))))
				{
					_sequenceToUse.MemberValue = value;
				}
			}
		}


		/// <summary>
		/// Gets or sets the type converter to use.
		/// </summary>
		/// <value>The type converter to use.</value>
		public TypeConverterDefinition TypeConverterToUse
		{
			get { return _typeConverterToUse.MemberValue; }
			set { _typeConverterToUse.MemberValue = value; }
		}


		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public bool IsValid
		{
			// Each read runs a full Validate, which clears and refills the errors behind Error.
			get { return Validate(); }
		}


		/// <summary>
		/// Gets the mapped field name in a string, in the form of ident.ident.*...
		/// </summary>
		public string MappedFieldName
		{
			get { return MappedFieldWrapper.PathAsString; }
		}

		/// <summary>
		/// Returns the mapped field name, meant for TargetFieldName handling (in case of name clashes)
		/// </summary>
		internal string MappedFieldNameForTargetFieldName
		{
			get
			{
				// the string can be very long for longer paths, in that case we use the field name by itself. We use the end string because
				// for paths we want to show the real field name. We do it for the xml fields because the name clash is important for the db.
				string fieldName = MappedFieldWrapper.GetPathAsString(string.Empty);
				// A path longer than 27 characters is replaced by the shorter target-field-name
				// form. For example, a 30-character path uses PathAsStringForTargetFieldName.
				if(fieldName.Length > 27)
				{
					fieldName = MappedFieldWrapper.PathAsStringForTargetFieldName;
				}
				return fieldName;
			}
		}

		
		/// <summary>
		/// Returns the mapped field name, meant for xml.
		/// </summary>
		public string MappedFieldNameForXml
		{
			get { return MappedFieldWrapper.PathAsStringForXml; }
		}


		/// <summary>
		/// Gets the containermapping for this instance.
		/// </summary>
		public GroupableModelElementMapping ContainingMapping
		{
			// This stays null until the owning list sets ContainingList.
			get { return (_containingList != null) ? _containingList.ContainingMapping : null; }
		}


		/// <summary>
		/// Sets the ContainingList reference in this field mapping. Internal to allow objects to set this.
		/// </summary>
		internal FieldMappingList ContainingList
		{
			set { _containingList = value; }
		}


		/// <summary>
		/// Gets the field index for the mappedfield, which is used to visualize this instance in a list element.
		/// </summary>
		public int MappedFieldFieldIndex
		{
			get { return (_mappedField == null) ? -1 : _mappedField.FieldIndexForVisualization; }
		}


		/// <summary>
		/// Gets a value indicating whether the mappedfield/targetfield pair of this instance requires an implicit numeric conversion
		/// for the target framework, and will fail on this framework without user intervention. If so, callers are required to make sure
		/// a typeconverter is setup in the mapping during save operations.
		/// </summary>
		public bool RequiresImplicitNumericConversionAtRuntime
		{
			// This is true only when the types differ, both are numeric and no converter is set.
			// It ignores framework support, so callers must set a converter before saving.
			get { return CheckIfThisInstanceRequiresImplicitNumericConversion() && (this.TypeConverterToUse == null); }
		}
		#endregion

		#region Class Method Definitions
		/// <summary>
		/// Synchronizes the model field with target field, meaning the model field will be modified to match the specified target field. 
		/// </summary>
		/// <param name="availableTypeShortcuts">List of typeshortcuts available to fetch .net types from</param>
		public void SyncModelFieldWithTargetField(IEnumerable<TypeShortcut> availableTypeShortcuts)
		{
			if((MappedTarget == null) || (MappedFieldWrapper == null))
			{
				return;
			}

			FieldElement element = this.MappedFieldInstance as FieldElement;
			if(element == null)
			{
				// only applicable for fields.
				return;
			}
			// FieldType becomes null when no shortcut represents the column's .NET type. Length,
			// precision and scale are copied regardless.
			element.FieldType = availableTypeShortcuts.FirstOrDefault(tsc => tsc.RepresentedType == MappedTarget.TypeDefinition.DBTypeAsNETType);
			element.MaxLength = MappedTarget.Length;
			element.Precision = MappedTarget.Precision;
			element.Scale = MappedTarget.Scale;
		}


		/// <summary>
		/// Syncs the target field with the model field. This will change the target field to a type that represents the .net type set for this field
		/// and will clone the length, precision and scale settings.
		/// </summary>
		/// <param name="driverInstance">The driver instance.</param>
		public void SyncTargetFieldWithModelField(DBDriverBase driverInstance)
		{
			SyncTargetFieldWithModelField(driverInstance, false);
		}


		/// <summary>
		/// Syncs the target field with the model field. This will change the target field to a type that represents the .net type set for this field
		/// and will clone the length, precision and scale settings. When onlyWhenMatchingNetTypes is set to true, the target field is only synced if
		/// the target .net type matches the source .net type (so .net type is preserved, but db type not)
		/// </summary>
		/// <param name="driverInstance">The driver instance.</param>
		/// <param name="onlyWhenMatchingNetTypes"></param>
		public void SyncTargetFieldWithModelField(DBDriverBase driverInstance, bool onlyWhenMatchingNetTypes)
		{
			if((MappedTarget == null) || (MappedFieldWrapper == null))
			{
				return;
			}

			FieldElement element = this.MappedFieldInstance as FieldElement;
			if(element == null)
			{
				// only applicable for fields.
				return;
			}
			IFieldType netType = element.FieldType;
			bool isNetTypeMatch = (netType != null) &&
										(netType.KindOfType == FieldTypeKind.DotNetType) &&
										(netType.RepresentedType == MappedTarget.TypeDefinition.DBTypeAsNETType);
			
			// With the flag set, syncing happens only when the .NET types already match, so the
			// .NET type is kept and only the DB type is picked again.
			if(onlyWhenMatchingNetTypes && !isNetTypeMatch)
			{
				return;
			}
			
			// try to find a matching db type for the .net type chosen.
			string preferredSchemaTypeName = (isNetTypeMatch && (MappedTarget.TypeDefinition != null)) ? MappedTarget.DbTypeAsString : string.Empty;
			// The current DB type name is passed as a preference only when the .NET types already
			// match, so the driver can keep that DB type. Otherwise an empty name is passed.
			IEnumerable<DBTypeDefinition> dbTypedefs = driverInstance.GetCompatibleDBTypeDefinitionsForNetType(netType==null ? null : netType.RepresentedType, element.Precision, element.Scale, element.MaxLength, preferredSchemaTypeName);
			// The first compatible definition returned by the driver is used, so the driver's
			// order decides the choice.
			DBTypeDefinition preferredDBTypeDefinition = dbTypedefs.FirstOrDefault();
			if(preferredDBTypeDefinition == null)
			{
				// no compatible type found, ignore.
				return;
			}
			// Length, precision and scale come from the chosen definition as the driver returned
			// it.
			this.MappedTarget.TypeDefinition.SetDBType(preferredDBTypeDefinition.DBType, driverInstance, preferredDBTypeDefinition.Length, preferredDBTypeDefinition.Precision, preferredDBTypeDefinition.Scale);
		}


		/// <summary>
		/// Serializes to writer.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// FieldName is always written. Other attributes are written only when set, and loading
			// treats a missing attribute as an empty string, meaning not set.
			serializer.Writer.WriteStartElement("FieldMapping");
			serializer.Writer.WriteAttributeString("FieldName", this.MappedFieldNameForXml);
			if(MappedTarget != null)
			{
				serializer.Writer.WriteAttributeString("TargetFieldName", MappedTarget.FieldName);
			}
			if(SequenceToUse != null)
			{
				serializer.Writer.WriteAttributeString("SequenceToUse", SequenceToUse.FullNameForXml);
			}
			if(TypeConverterToUse != null)
			{
				serializer.Writer.WriteAttributeString("TypeConverterToUse", TypeConverterToUse.TypeFullName);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes from reader.
		/// </summary>
		/// <param name="localReader">The local reader.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="containingMapping">The containing mapping.</param>
		public void DeserializeFromReader(XmlReader localReader, Project containingProject, GroupableModelElementMapping containingMapping)
		{
			string targetFieldName;
			string sequenceName;
			string typeConverterName;

			try
			{
				// BEGIN: block all events during deserialization
				_deserializing = true;
				// While _deserializing is set and events are unbound, SetInitialValue calls
				// trigger no validation, no change events and no resets of the sequence or type
				// converter.
				this.UnbindEvents();

				XmlSourceInfo sourceInfo = localReader.GetXmlSourceInfoForCurrentElement();

				// TargetFieldName first, after that the sequence/typeconverter so mismatches are corrected.
				targetFieldName = localReader.GetOptionalAttribute("TargetFieldName", s => s, string.Empty);
				// When the containing mapping has no target, the target field name is ignored and
				// the target stays as constructed.
				if((targetFieldName.Length > 0) && (containingMapping.MappedTarget != null))
				{
					// find field.
					IProjectElementFieldMapTargetElement targetFieldInstance = containingMapping.MappedTarget.FindFieldByName(targetFieldName);
					if(targetFieldInstance == null)
					{
						// An unresolved target field stops the load and reports the XML line and
						// position.
						throw new XmlException(string.Format("The target field '{0}' wasn't found in mapped target '{1}'. Line {2}, Position {3}", targetFieldName, containingMapping.MappedTarget.FullName,
							sourceInfo.LineNumber, sourceInfo.LinePosition));
					}

					_mappedTarget.SetInitialValue(targetFieldInstance);
				}
				sequenceName = localReader.GetOptionalAttribute("SequenceToUse", s => s, string.Empty);
				if(sequenceName.Length > 0)
				{
					// find sequence and link to it.
					DBSequence sequenceToUse = containingProject.MetaData.FindSequence(sequenceName, containingMapping.DriverID);
					if(sequenceToUse == null)
					{
						throw new XmlException(string.Format("The sequence '{0}' wasn't found in the relational model data for driver '{1}'. Line {2}, Position {3}", sequenceName, containingMapping.DriverID,
							sourceInfo.LineNumber, sourceInfo.LinePosition));
					}
					// SetInitialValue skips the SequenceToUse setter, so a sequence loaded for a
					// non-numeric field is kept here. It is reported by Validate later, not
					// dropped.
					_sequenceToUse.SetInitialValue(sequenceToUse);
				}
				typeConverterName = localReader.GetOptionalAttribute("TypeConverterToUse", s => s, string.Empty);
				if(typeConverterName.Length > 0)
				{
					// find typeconverter and link to it.
					TypeConverterDefinition typeConverterToUse = containingProject.GetTypeConverterDefinition(typeConverterName);
					if(typeConverterToUse == null)
					{
						// not found
						string logLine = string.Format("A reference to the type converter '{0}' was found, however this typeconverter wasn't loaded / found", typeConverterName);
						// The message is logged before the throw, so it is recorded even if the
						// exception is caught higher up.
						MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.ProjectIO, logLine);
						throw new TypeConverterMissingException(typeConverterName, logLine);
					}
					_typeConverterToUse.SetInitialValue(typeConverterToUse);
				}
				this.BindEvents();
			}
			finally
			{
				// The flag is reset in finally, so a failed load does not leave change events
				// suppressed.
				_deserializing = false;
			}
		}


		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns><b>true</b> if valid, false if not</returns>
		public bool Validate()
		{
			// Only a stored procedure call definition is passed on; any other element becomes
			// null. Because no callback is passed either, this overload never dispatches messages.
			GroupableModelElement mappedElement = (this.ContainingMapping != null) ? this.ContainingMapping.MappedElement : null;
			if((mappedElement != null) && !(mappedElement is SPCallDefinition))
			{
				mappedElement = null;
			}
			return Validate(null, string.Empty, mappedElement);
		}


		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns><b>true</b> if valid, false if not</returns>
		public bool Validate(Action goLocationFunc, string dbDescription, GroupableModelElement mappedElement)
		{
			bool toReturn = true;
			// Errors are cleared first, so Error and the indexer always reflect the most recent
			// run only.
			_loggedErrors.ClearErrors();
			if(MappedTarget == null)
			{
				toReturn = false;
				_loggedErrors.AppendPropertyError("MappedTarget", "There's no target field defined for this mapping");
			}
			else
			{
				if(MappedTarget.MarkedForDeletion)
				{
					toReturn = false;
					_loggedErrors.AppendPropertyError("MappedTarget", string.Format("The mapped target '{0}' is marked for deletion and can't be used as a mapping target for a field", MappedTarget.FullName));
				}
				if((MappedTarget.Parent != null) && (MappedTarget.Parent.MarkedForDeletion))
				{
					toReturn = false;
					_loggedErrors.AppendPropertyError("MappedTarget", string.Format("The parent '{0}' of mapped target '{1}' is marked for deletion and can't be used as a mapping target for a field", MappedTarget.Parent.FullName, 
						MappedTarget.FullName));
					
				}
				if(this.SequenceToUse != null)
				{
					if(this.SequenceToUse.MarkedForDeletion)
					{
						toReturn = false;
						_loggedErrors.AppendPropertyError("SequenceToUse", string.Format("The sequence '{0}' is marked for deletion and can't be used as a sequence for a mapped field", this.SequenceToUse.FullName));
					}
					// The foreign key check only runs while no earlier error was logged. So a
					// sequence marked for deletion hides the foreign key error until it is
					// resolved.
					if(toReturn && MappedFieldInstance.IsForeignKeyField)
					{
						// sequence isn't allowed on FK fields
						toReturn = false;
						_loggedErrors.AppendPropertyError("SequenceToUse", string.Format("The field '{0}' is a foreign key field and foreign key fields can't have a sequence mapped, as they recieve their value from the associated identifying field.", MappedFieldInstance.FullName));
					}
				}

				// check the type of the mapped field
				Type mappedFieldNetType = null;
				if(MappedFieldInstance.FieldType != null)
				{
					// set type to the type of the mapped field
					mappedFieldNetType = MappedFieldInstance.FieldType.RepresentedType;
					// error if it's a valuetype definition
					if(mappedFieldNetType == typeof(ValueTypeDefinition))
					{
						// A ValueTypeDefinition field type is a state that must not occur here, so
						// it throws instead of logging an error. HandleMappedFieldElementChanged
						// removes mappings whose field turns into one.
						throw new InternalErrorException(MethodBase.GetCurrentMethod(), "MappedField can't be of type 'ValueTypeDefinition'");
					}
				}
				// Without a .NET type, the converter, sequence-type and size checks are all
				// skipped.
				if(mappedFieldNetType == null)
				{
					toReturn = false;
					_loggedErrors.AppendPropertyError("MappedFieldTypeAsString", "The .NET type for the mapped field isn't set to a valid value.");
				}
				else
				{
					// check typeconverter and typeshortcut .net types.
					if(CheckIfThisInstanceRequiresTypeConverter())
					{
						// conversion needed, yet no typeconverter specified. Error.
						if(this.TypeConverterToUse == null)
						{
							toReturn = false;
							_loggedErrors.AppendPropertyError("TypeConverterToUse", "The .NET types of the mapped element field and the target field aren't the same/compatible and no implicit conversion is defined by the target framework for these types, so a type converter is needed. ");
						}
						else
						{
							// typeconverter is assigned, but doesn't have the right underlying type
							if(this.TypeConverterToUse.CoreType != mappedFieldNetType) 
							{
								_loggedErrors.AppendPropertyError("TypeConverterToUse", string.Format("The type converter '{0}' doesn't have the .NET type '{1}' of the mapped field '{2}' as its core type.", this.TypeConverterToUse.GetType().FullName, mappedFieldNetType.FullName, this.MappedFieldInstance.FullName));
								toReturn = false;
							}
						}
					}
					else if((this.TypeConverterToUse != null) && (this.TypeConverterToUse.CoreType != mappedFieldNetType))
					{
						// typeconverter is assigned, but doesn't have the right underlying type
						_loggedErrors.AppendPropertyError("TypeConverterToUse", string.Format("The type converter '{0}' doesn't have the .NET type '{1}' of the mapped field '{2}' as its core type.", this.TypeConverterToUse.GetType().FullName, mappedFieldNetType.FullName, this.MappedFieldInstance.FullName));
						toReturn = false;
					}

					// Sequence can only be set on fields which are numeric
					if((this.SequenceToUse != null) && !CoreUtils.CheckIfTypeIsNumericType(mappedFieldNetType))
					{
						_loggedErrors.AppendPropertyError("SequenceToUse", string.Format("The field '{0}' has a sequence defined, however the field isn't of a numeric type.", this.MappedTarget.FullName));
						toReturn = false;
					}
					// The size, precision and nullability checks run only when every check above
					// passed and no type converter is set, because a converter hides the real
					// runtime type.
					if(toReturn && (this.TypeConverterToUse == null))
					{
						// we can only do the following somewhat accurate checks when we don't have a typeconverter. 
						if(this.MappedTarget.TypeDefinition.Length < 8192 && this.MappedTarget.TypeDefinition.Length > 0)
						{
							// The length check only runs when the target length is between 1 and
							// 8191; a length of 0 or one of 8192 and up skips it. For example, a
							// target length of 50 fails against a field MaxLength of 100. A string
							// or byte[] field with MaxLength 0 also fails against a target length
							// of 50, because 0 means no limit on the field side.
							if(((this.MappedFieldInstance.MaxLength == 0) && (new Type[] { typeof(string), typeof(byte[]) }).Contains(this.MappedFieldInstance.FieldType.RepresentedType)) ||
								(this.MappedFieldInstance.MaxLength > MappedTarget.TypeDefinition.Length))
							{
								toReturn = false;
								_loggedErrors.AppendPropertyError("MappedTarget", string.Format("The maximum length '{0}' of the target field '{1}' is less than the maximum length '{2}' set for the mapped field '{3}'",
									this.MappedTarget.TypeDefinition.Length, this.MappedTarget.FullName, this.MappedFieldInstance.MaxLength, this.MappedFieldInstance.FullName));
							}
						}
						// Precision and scale are compared only for decimal fields. For example, a
						// field with precision 18 and scale 4 on a target with precision 10 and
						// scale 2 logs both errors.
						if(this.MappedFieldInstance.FieldType.RepresentedType == typeof(decimal))
						{
							if(this.MappedFieldInstance.Precision > this.MappedTarget.TypeDefinition.Precision)
							{
								toReturn = false;
								_loggedErrors.AppendPropertyError("MappedTarget", string.Format("The precision '{0}' of the target field '{1}' is less than the precision '{2}' set for the mapped field '{3}'",
									this.MappedTarget.TypeDefinition.Precision, this.MappedTarget.FullName, this.MappedFieldInstance.Precision, this.MappedFieldInstance.FullName));
							}
							if(this.MappedFieldInstance.Scale > this.MappedTarget.TypeDefinition.Scale)
							{
								toReturn = false;
								_loggedErrors.AppendPropertyError("MappedTarget", string.Format("The scale '{0}' of the target field '{1}' is less than the scale '{2}' set for the mapped field '{3}'",
									this.MappedTarget.TypeDefinition.Scale, this.MappedTarget.FullName, this.MappedFieldInstance.Scale, this.MappedFieldInstance.FullName));
							}
						}
						// The nullability mismatch gives only a warning and never changes the
						// result. It is skipped for stored procedure call mappings and needs a
						// callback, an element and a containing mapping with a target.
						if(!(mappedElement is SPCallDefinition))
						{
							// IsNullable mismatch
							if((this.MappedFieldInstance.IsOptional != this.MappedTarget.IsNullable) && (this.ContainingMapping != null) &&
								(this.ContainingMapping.MappedTarget != null) && (goLocationFunc != null) && (mappedElement != null))
							{
								MessageManagerSingleton.GetInstance().DispatchMessage(new WarningMessage(
									"{0} mapping".AsFormatted(mappedElement.FullName),
									"DZ0009",
									true, 
									"The mapping of sub-element '{0}' of {1} '{2}' for the target database with the driver '{3}' has the following issue:\n{4}", 
									this.MappedFieldInstance.Name, mappedElement.GetElementNameForErrorReporting().ToLowerInvariant(), mappedElement.FullName, dbDescription, 
									string.Format("The IsNullable flag on target field '{0}' is set to '{1}' while the IsOptional flag of the mapped field '{2}' is set to '{3}'", this.MappedTarget.FullName, this.MappedTarget.IsNullable, this.MappedFieldInstance.FullName, this.MappedFieldInstance.IsOptional))
									.AddCorrection("Open containing element '{0}' in its editor and manually correct the errors.".AsFormatted(mappedElement.FullName), (int)CorrectionID.OpenGroupableContainerEditor, goLocationFunc, CorrectionActionType.None)
									);

							}
						}
					}
				}
			}
			// One error message listing all logged errors is dispatched only when the caller
			// passes a location callback and an element. The parameterless overload never
			// dispatches it and only fills _loggedErrors.
			if(!toReturn && (goLocationFunc != null) && (mappedElement != null))
			{
				// errors added, generate message
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(
				   "{0} mapping".AsFormatted(mappedElement.FullName),
				   true,
				   "The mapping of sub-element '{0}' of {1} '{2}' for the target database with the driver '{3}' has the following errors:\n{4}",
				   this.MappedFieldInstance.Name, mappedElement.GetElementNameForErrorReporting().ToLowerInvariant(), mappedElement.FullName, dbDescription, this._loggedErrors.ConvertToNewLineDelimitedList(true))
				            .AddCorrection("Open containing element '{0}' in its editor and manually correct the errors.".AsFormatted(mappedElement.FullName), (int)CorrectionID.OpenGroupableContainerEditor, goLocationFunc, CorrectionActionType.None)
					);
			}

			return toReturn;
		}


		/// <summary>
		/// Checks if this instance requires a type converter. Static per instance. 
		/// </summary>
		/// <returns>true if we require a type converter at runtime, false otherwise</returns>
		internal bool CheckIfThisInstanceRequiresTypeConverter()
		{
			bool dummy;
			return CheckIfThisInstanceRequiresTypeConverter(out dummy);
		}


		/// <summary>
		/// Checks if this instance requires a type converter. Static per instance. Whether or not the currently
		/// configured type mapping of the mapping (.net/database type) is covered by implicit conversion
		/// is returned in coveredByImplicitConversion, which refers to the conversions defined on the
		/// .net framework target.
		/// </summary>
		/// <param name="coveredByImplicitConversion">bool which will get a value which indicates whether or not the conversion from field type to target
		/// type in this mapping is covered by an implicit conversion defined by the .net framework target</param>
		/// <returns>
		/// true if we require a type converter at runtime, false otherwise
		/// </returns>
		internal bool CheckIfThisInstanceRequiresTypeConverter(out bool coveredByImplicitConversion)
		{
			coveredByImplicitConversion = false;
			// This returns false, meaning no converter is needed, whenever data is missing or a
			// converter is already set. So false does not mean the types match, and callers that
			// need the type check must not rely on it alone.
			if((MappedTarget == null) || (MappedFieldWrapper == null) || (MappedFieldWrapper.ReferredField == null) ||
				(MappedFieldWrapper.ReferredField.FieldType == null) || (TypeConverterToUse != null) || (MappedTarget.TypeDefinition == null))
			{
				return false;
			}

			Type elementFieldType = this.MappedFieldInstance.FieldType.RepresentedType;
			Type targetFieldType = MappedTarget.TypeDefinition.DBTypeAsNETType;

			// the types of the input mapping. They do *not* have to match, but if the destination type doesn't accept their values
			// without a type converter, it has to be registered. Otherwise it will fail at runtime.
			if(elementFieldType != targetFieldType)
			{
				if(this.TypeConverterToUse != null)
				{
					// don't need to check anymore as we've already got a valid typeconverter
					return false;
				}
				else
				{
					// first extension: if the element field type is an enum, it's always OK, as enums will be converted to int/long etc.
					if(elementFieldType.IsEnum)
					{
						// instead of casting the database type to an enum, we will get the type of the database type and do a Convert on the value coming from the 
						// data component, for example Convert.ToInt32(...) etc using the underlying type of the enum as the type to convert the value to.
						Type enumUnderlyingType = targetFieldType;
						// An enum field needs a converter only when the target .NET type is
						// outside the framework's accepted enum target types. With no current
						// project or framework that set is empty, so any resolved target type then
						// needs a converter.
						if(enumUnderlyingType == null)
						{
							// can't be resolved so return no typeconverter required, as this is handled by the Convert.ChangeType fallback mechanism which allows enum to be changed to number.
							return false;
						}

						// check the accepted types, which are available through the target framework
						return !GetAcceptedEnumTargetTypesForTargetFramework().Contains(enumUnderlyingType);
					}

					// second extension: if the element field type is numeric and the target field type is numeric and the target framework
					// supports implicit conversions, it's OK, as those conversions are all implicitly supported.
					if(CheckIfThisInstanceRequiresImplicitNumericConversion())
					{
						// check wether the target framework supports implicit numeric conversions.
						bool frameworkSupportsImplicitConversion = this.CheckIfTargetFrameworkSupportsImplicitNumericConversions();
						// coveredByImplicitConversion is set to true only on this path. For
						// example, an int field on a long column returns false with covered set to
						// true when the framework supports implicit conversions, and returns true
						// when it does not.
						coveredByImplicitConversion = frameworkSupportsImplicitConversion;
						return (!frameworkSupportsImplicitConversion);
					}

					// third extension: spatial type to spatial type of different kind target framework: if the target framework doesn't support the conversion,
					//                  the typeconverter is always needed.
					bool isGeographyTargetFieldType = typeof(SpatialTypeBase).IsAssignableFrom(elementFieldType);
					bool isGeometryElementFieldType = typeof(SpatialTypeBase).IsAssignableFrom(targetFieldType);
					// When both types are spatial, only a geography/geometry pairing needs a
					// converter. Any other pair of spatial types passes.
					if(isGeographyTargetFieldType && isGeometryElementFieldType)
					{
						// both spatial types. If geography target + geometry source or vice versa, it's an issue. Otherwise it's not.
						if(((elementFieldType == typeof(SpatialGeography)) && (targetFieldType == typeof(SpatialGeometry))) ||
							((elementFieldType == typeof(SpatialGeometry)) && (targetFieldType == typeof(SpatialGeography))))
						{
							return true;
						}
						else
						{
							return false;
						}
					}

					// for all other cases, we will need a type converter now.
					return true;

				}
			}
			// Equal types never need a converter.
			return false;
		}


		/// <summary>
		/// Checks if this instance requires length / precision / scale syncing. True if the mapped field has a length mapped and the
		/// size of the element's field (and all its sub fields) differs from the target field's size. Static per instance. False if a typeconverter is used,
		/// as we can't reliably determine the output type at runtime.
		/// </summary>
		/// <returns>
		/// true if we require length / precision / scale syncing, false otherwise
		/// </returns>
		internal bool CheckIfThisInstanceRequiresLengthPrecisionScaleSyncing()
		{
			if((MappedTarget == null) || (MappedFieldWrapper == null) || (MappedFieldWrapper.ReferredField == null) ||
				(MappedFieldWrapper.ReferredField.FieldType == null) || (TypeConverterToUse != null))
			{
				return false;
			}
			// check types first. If they're not the same, we don't have to check anymore.
			if(MappedFieldInstance.FieldType.RepresentedType != MappedTarget.TypeDefinition.DBTypeAsNETType)
			{
				// When the types differ, sizes are not compared.
				return false;
			}
			
			// check size. If the size is other than what the mapping says, we will have to sync up the size.
			return (MappedFieldWrapper.ReferredField.MaxLength != MappedTarget.Length) || 
					(MappedFieldWrapper.ReferredField.Precision != MappedTarget.Precision) ||
					(MappedFieldWrapper.ReferredField.Scale != MappedTarget.Scale);
		}


		/// <summary>
		/// Match if this instance has no typeconverter yet will match against the typeconversions in the passed in project, if found, the found typeconverter is
		/// set on this instance. If this instance requires the automatched typeconverter (e.g. because the .net types aren't the same) then this method will
		/// set the match found in the passed in project, if any, on this instance. If no typeconverter match is found, nothing is set. 
		/// </summary>
		/// <param name="containingProject">The project the typeconversions have to be obtained from.</param>
		internal void SetTypeConverterFromMatchingTypeConversionIfRequired(Project containingProject)
		{
			if(containingProject == null)
			{
				return;
			}

			Type fieldType = this.MappedFieldInstance.FieldType == null ? null : this.MappedFieldInstance.FieldType.RepresentedType;

			// check if there's a typeconverter already and if it's still okay. If so, done.
			if(TypeConverterToUse != null)
			{
				// valid as .net source type is still the same.
				if(TypeConverterToUse.CoreType == fieldType)
				{
					// An existing converter is kept whenever its core type still equals the field
					// type, whatever the target type is. Otherwise it is removed before the lookup
					// below, so it stays null when no match is found.
					return;
				}
				else
				{
					// invalid, remove it.
					TypeConverterToUse = null;
				}
			}

			// check if we need a type converter at all, if we don't, stop now.
			if(!this.CheckIfThisInstanceRequiresTypeConverter() && (!containingProject.Properties.AutoAssignTypeConverterToFieldMapping))
			{
				// When the project auto-assigns converters, the lookup runs even if no converter
				// is required.
				return;
			}

			// sanity checks. If not valid, bail out.
			if((MappedFieldInstance == null) || (MappedFieldInstance.FieldType == null) || (this.MappedTarget == null) || (ContainingMapping == null))
			{
				return;
			}

			// The match depends on the field's .NET type, the target type definition and the
			// driver of the containing mapping.
			TypeConversionDefinition potentialMatch = containingProject.FindMatchingTypeConversion(MappedFieldInstance.FieldType.RepresentedType, MappedTarget.TypeDefinition,
				this.ContainingMapping.DriverID);
			if(potentialMatch != null)
			{
				// convert match.
				TypeConverterToUse = potentialMatch.ConverterToUse;
			}
		}


		/// <summary>
		/// Binds the events so change events are propagated to the container objects.
		/// </summary>
		internal void BindEvents()
		{
			// The guard makes repeated calls do nothing, so handlers are never subscribed twice
			// and changes are never reported twice.
			if(!_eventsBound)
			{
				_mappedTarget.ValueChanged += _member_ValueChanged;
				_mappedTarget.ValueElementRemoved += _mappedTarget_ValueElementRemoved;
				_sequenceToUse.ValueChanged += _member_ValueChanged;
				_sequenceToUse.ValueElementRemoved += _sequenceToUse_ValueElementRemoved;
				_typeConverterToUse.ValueChanged += _member_ValueChanged;

				// Binding reads ReferredField, so it must be non-null at this point.
				_mappedField.ReferredField.HasBeenRemoved += _mappedField_ElementRemoved;
				_mappedField.ReferredField.HasBeenChanged += _mappedField_ElementChanged;
				_mappedField.PropertyChanged += _mappedField_PropertyChanged;

				// The target member also watches the referenced element. Its removal clears
				// MappedTarget through the ValueElementRemoved handler.
				_mappedTarget.BindToElementChanged();
				_mappedTarget.BindToElementRemoved();
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Method to unbind all events bound.
		/// </summary>
		internal void UnbindEvents()
		{
			if(_eventsBound)
			{
				_mappedTarget.ValueChanged -= _member_ValueChanged;
				_mappedTarget.ValueElementRemoved -= _mappedTarget_ValueElementRemoved;
				_sequenceToUse.ValueChanged -= _member_ValueChanged;
				_typeConverterToUse.ValueChanged -= _member_ValueChanged;

				_mappedField.ReferredField.HasBeenRemoved -= _mappedField_ElementRemoved;
				_mappedField.ReferredField.HasBeenChanged -= _mappedField_ElementChanged;
				_mappedField.PropertyChanged -= _mappedField_PropertyChanged;

				_mappedTarget.UnbindFromElementChanged();
				_mappedTarget.UnbindFromElementRemoved();
				_eventsBound = false;
			}
		}


		/// <summary>
		/// Copies the value of typeOfChange to the local container and subsequently calls OnElementChanged with the right params.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		private void MarkElementAsChanged(FieldMappingChangeType typeOfChange)
		{
			// No validation, events or resets happen while deserializing.
			if(!_deserializing)		// don't raise events when deserializing.
			{
				// Validate runs before any event is raised, so listeners that read Error or the
				// indexer see the state after this change.
				Validate();
				this.FieldMappingChanged.RaiseEvent(this, new ElementChangedEventArgs<FieldMappingChangeType, FieldMapping>(typeOfChange, this));
                this.HasBeenChanged.RaiseEvent(this);
				switch(typeOfChange)
				{
					case FieldMappingChangeType.MappedField:
						// A target change resets the type converter first and then the sequence.
						// Both resets go through the commandified members, so clearing a value can
						// raise a nested change notification of its own inside this one.
						ResetTypeConverterToUseIfNecessary();
						ResetSequenceToUseIfNecessary();
						OnPropertyChanged("MappedFieldName");
						OnPropertyChanged("MappedFieldTypeAsString");
						break;
					case FieldMappingChangeType.MappedTarget:
						ResetTypeConverterToUseIfNecessary();
						ResetSequenceToUseIfNecessary();
						OnPropertyChanged("MappedTarget");
						break;
					case FieldMappingChangeType.SequenceToUse:
						OnPropertyChanged("SequenceToUse");
						break;
					case FieldMappingChangeType.TypeConverterToUse:
						OnPropertyChanged("TypeConverterToUse");
						break;
				}

				// redispatch
				EventRedispatcherSingleton.GetInstance().RedispatchFieldMappingChanged(typeOfChange, this);
			}
		}


		/// <summary>
		/// Checks if this instance requires an implicit conversion between mappedfield and targetfield which is defined by the target framework.
		/// It will return false if a typeconverter is set, as typeconverter is always more 'dominant' than implicit conversions.
		/// </summary>
		/// <returns></returns>
		private bool CheckIfThisInstanceRequiresImplicitNumericConversion()
		{
			// A set converter takes precedence, so this returns false. For example, int to decimal
			// returns true and int to string returns false.
			if((MappedTarget == null) || (MappedFieldWrapper == null) || (MappedFieldWrapper.ReferredField == null) ||
				(MappedFieldWrapper.ReferredField.FieldType == null) || (TypeConverterToUse != null) || (MappedTarget.TypeDefinition == null))
			{
				return false;
			}

			Type mappedFieldType = this.MappedFieldInstance.FieldType.RepresentedType;
			Type targetFieldType = MappedTarget.TypeDefinition.DBTypeAsNETType;
			if(mappedFieldType == targetFieldType)
			{
				return false;
			}

			// check if both are numeric.
			if(!CoreUtils.CheckIfTypeIsNumericType(mappedFieldType))
			{
				return false;
			}
			if(!CoreUtils.CheckIfTypeIsNumericType(targetFieldType))
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Resets the sequence to use if necessary because the mapped field changed or the target changed.
		/// </summary>
		private void ResetSequenceToUseIfNecessary()
		{
			if(MappedFieldInstance.FieldType == null)
			{
				return;
			}
			Type mappedFieldType = MappedFieldInstance.FieldType.RepresentedType;

			bool needClear = false;

			// A numeric field with no target keeps its sequence. A non-numeric field always loses
			// it.
			if(CoreUtils.CheckIfTypeIsNumericType(mappedFieldType))
			{
				// needclear if the target field type isn't a numeric type
				if(this.MappedTarget != null)
				{
					needClear = !CoreUtils.CheckIfTypeIsNumericType(MappedTarget.TypeDefinition.DBTypeAsNETType);
				}
			}
			else
			{
				// not a numeric .net type, no sequence should be set, so clear it.
				needClear = true;
			}
			if(needClear)
			{
				// This writes to the member directly, not through the SequenceToUse setter. It
				// also removes the sequence error that Validate logged just before this reset.
				_sequenceToUse.MemberValue = null;
				_loggedErrors.SetPropertyError("SequenceToUse", string.Empty);
			}
		}



        /// <summary>
        /// This reads the globally current project, not the mapping's own project.
        /// </summary>
        private HashSet<Type> GetAcceptedEnumTargetTypesForTargetFramework()
        {
			Project currentProject = CoreStateSingleton.GetInstance().CurrentProject;
			if (currentProject == null)
			{
				return new HashSet<Type>();
			}
            var fw = currentProject.TargetFrameworkInstance;
            return fw == null ? new HashSet<Type>() : fw.AcceptedEnumTargetTypes;
        }


		/// <summary>
		/// Gets whether the target framework for the current project supports implicit numeric conversions.
		/// </summary>
		/// <returns>If supported, then true, otherwise false.</returns>
		private bool CheckIfTargetFrameworkSupportsImplicitNumericConversions()
		{
			// With no project or framework this returns false, so numeric type mismatches then
			// need a converter.
			Project currentProject = CoreStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return false;
			}
			var fw = currentProject.TargetFrameworkInstance;
			return (fw != null && fw.SupportsImplicitNumericConversions);
		}


		/// <summary>
		/// Resets the type converter to use if necessary because the mapped field changed, the mapped target changed or a property changed.
		/// </summary>
		private void ResetTypeConverterToUseIfNecessary()
		{
			if(MappedFieldInstance.FieldType == null)
			{
				return;
			}
			Type mappedFieldType = MappedFieldInstance.FieldType.RepresentedType;
			Type targetFieldType = null;
			if(this.MappedTarget != null)
			{
				targetFieldType = MappedTarget.TypeDefinition.DBTypeAsNETType;
			}
			bool needClear=false;
			
			if(TypeConverterToUse != null)
			{
				// first check if the .net .type of the mapped type wasn't changed.
				if(mappedFieldType == TypeConverterToUse.CoreType)
				{
					// .net field type is equal, so check the target. If the typeconverter can't convert from/to the targettype, clear it.
					if(targetFieldType != null)
					{
						// With an unchanged field type, the converter is cleared only when it
						// cannot convert from the target's .NET type. It is kept when there is no
						// target.
						if(!TypeConverterToUse.ConverterInstance.CanConvertFrom(targetFieldType))
						{
							needClear = true;
						}
					}
				}
				else
				{
					needClear = true;
				}
			}

			if(needClear)
			{
				TypeConverterToUse = null;
				_loggedErrors.SetPropertyError("TypeConverterToUse", string.Empty);
			}
		}


		/// <summary>
		/// Handles the element changed event of the mapped field.
		/// </summary>
		private void HandleMappedFieldElementChanged()
		{
			// A field that is gone or has become a value type definition cannot be mapped, so the
			// mapping removes itself instead of raising a change.
			if((_mappedField.ReferredField == null) || ((_mappedField.ReferredField.FieldType != null) && (_mappedField.ReferredField.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition)))
			{
				// mapping is no longer valid, the mapped field has to be removed. We will attempt this automatically and immediately
				RemoveOurselves();
				return;
			}
			this.MarkElementAsChanged(FieldMappingChangeType.MappedField);
		}


		/// <summary>
		/// Removes this instance from the containerlist and so removes itself from the TargetMapping.
		/// </summary>
		private void RemoveOurselves()
		{
			if(_containingList != null)
			{
				// The mapping is removed from the list before events are unbound. A mapping that
				// is not in a list stays bound.
				_containingList.Remove(this);
				UnbindEvents();
			}
		}


		/// <summary>
		/// Used to trigger the PropertyChanged event so databinding works.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged.RaiseEvent(this, propertyName);
		}


        /// <summary>
		/// Event handler for the ValueChanged event of a commandified member.
		/// Used to propagate notifications as a result of calling the element's
		/// ValueChanged event handler
		/// 
		/// If an inner member has been changed, then lazy evaluate to see if the container
		/// has been changed by this inner member being changed. If so propagate.
		/// 
		/// Other implementations may not require this step. Classes with inner
		/// member should use the shortcut version when appropriate.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs"/> instance containing the event data.</param>
		private void _member_ValueChanged<TValue>(object sender, MemberChangedEventArgs<FieldMappingChangeType, TValue> e)
		{
			this.MarkElementAsChanged(e.TypeOfChange);
		}

        /// <summary>
        /// Handles the ElementRemoved event of the _mappedTarget control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _mappedTarget_ValueElementRemoved(object sender, EventArgs e)
		{
			// This goes through the setter, so the usual change handling and resets run.
			this.MappedTarget = null;
		}


        /// <summary>
        /// Handles the ElementRemoved event of the _sequenceToUse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _sequenceToUse_ValueElementRemoved(object sender, EventArgs e)
		{
			this.SequenceToUse = null;
		}


		/// <summary>
		/// Handles the PropertyChanged event of the _mappedField control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void _mappedField_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// propagate the change
			this.MarkElementAsChanged(FieldMappingChangeType.MappedField);
		}


        /// <summary>
        /// Handles the ElementRemoved event of the _mappedField control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _mappedField_ElementRemoved(object sender, EventArgs e)
		{
			RemoveOurselves();
		}


		/// <summary>
		/// Handles the ElementChanged event of the _mappedField control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		void _mappedField_ElementChanged(object sender, EventArgs e)
		{
			HandleMappedFieldElementChanged();
		}
		#endregion
	}
}
