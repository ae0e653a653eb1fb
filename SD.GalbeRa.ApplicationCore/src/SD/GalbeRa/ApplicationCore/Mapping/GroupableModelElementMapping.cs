using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.MessageReporting;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Class to map a GroupableModelElement instance onto a given dbms object.
	/// </summary>
	public abstract class GroupableModelElementMapping : IDataErrorInfo, IDetailedNotifyElementChanged<GroupableModelElementMappingChangeType, GroupableModelElementMapping>, ISerializableToXml, INotifyAsRemoved
	{
		#region Class Member Declarations
		private readonly CommandifiedMember<IProjectElementMapTargetElement, GroupableModelElementMappingChangeType> _mappedTarget;
		private readonly GroupableModelElement _mappedElement;
		private readonly FieldMappingList _fieldMappings;
		private readonly ErrorContainer _loggedErrors;
		private readonly MappingType _typeOfMapping;
		private bool _eventsBound;
		private bool _deserializing;
		private readonly CommandifiedMember<bool, GroupableModelElementMappingChangeType> _suppressEvents;
		private readonly string _driverID;
		private CommandifiedMember<ActionCombinationType, GroupableModelElementMappingChangeType> _actionCombination;
		#endregion

		/// <summary>
		/// Occurs when the element mapping has its properties by the user changed.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping>> DetailedElementChanged;
		/// <summary>
		/// Occurs when the value item managed by this element is removed. This means that any reference to it cannot be used anymore and will lead to logic errors. 
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;

		#region Constructor
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedElement">GroupableModelElement instance this mapping maps. </param>
		/// <param name="driverID">Driver ID of the driver which holds the element mapped on</param>
		/// <param name="typeOfMapping">Type of mapping of this mapping object</param>
		protected GroupableModelElementMapping(GroupableModelElement mappedElement, string driverID, MappingType typeOfMapping)
			: this(mappedElement, null, driverID, true, typeOfMapping, ActionCombinationType.CreateRetrieveUpdateDelete)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedElement">GroupableModelElement instance this mapping maps. </param>
		/// <param name="mappedTarget">Mapping target of the mapping </param>
		/// <param name="driverID">Driver ID of the driver which holds the element mapped on</param>
		/// <param name="initFieldMappings">if true, the fields mappings are initialized based on the mapped element, which is normally preferred.</param>
		/// <param name="typeOfMapping">Type of mapping of this mapping object</param>
		/// <param name="defaultActionCombination">Default value for action combination flags</param>
		protected GroupableModelElementMapping(GroupableModelElement mappedElement, IProjectElementMapTargetElement mappedTarget, string driverID, bool initFieldMappings, MappingType typeOfMapping, ActionCombinationType defaultActionCombination)
		{
			// The mapped element is required. The target and driver ID may be null at this point.
			ArgumentVerifier.CantBeNull(mappedElement, "mappedElement");
			_driverID = driverID;
			// The error container is created first because the target member below is given it for
			// logging.
			_loggedErrors = new ErrorContainer("The element mapping has one or more errors");
			_mappedElement = mappedElement;
			_typeOfMapping = typeOfMapping;
			_mappedTarget = new CommandifiedMember<IProjectElementMapTargetElement, GroupableModelElementMappingChangeType>("MappedTarget", GroupableModelElementMappingChangeType.MappedTarget, _loggedErrors, mappedTarget);
			_actionCombination = new CommandifiedMember<ActionCombinationType, GroupableModelElementMappingChangeType>("ActionCombination", GroupableModelElementMappingChangeType.ActionCombination, defaultActionCombination);
			// The field mapping list must exist before CreateFieldMappingsForMappedElement adds to
			// it.
			_fieldMappings = new FieldMappingList(this);
			_suppressEvents = new CommandifiedMember<bool, GroupableModelElementMappingChangeType>("SuppressEvents", GroupableModelElementMappingChangeType.None, false);
			SuppressValidation = false;
			IsAutoCreated = false;
			if(initFieldMappings)
			{
				CreateFieldMappingsForMappedElement();
			}
			// Handlers are attached last, so initial setup raises no change events or validations.
			BindEvents();
		}
		#endregion


		/// <summary>
		/// Serializes this object to the writer specified
		/// </summary>
		/// <param name="serializer">Serializer to use</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// Attributes are written before the FieldMappings child element because XmlWriter
			// accepts attributes only until content is written on the element. MappedTarget must
			// be set at this point, since its name is written unconditionally.
			serializer.Writer.WriteStartElement(GetElementNameForXml());
			serializer.Writer.WriteAttributeString(GetMappedElementAttributeNameForXml(), MappedElement.FullNameForXml);
			serializer.Writer.WriteAttributeString("TargetName", MappedTarget.FullNameForXmlWithCatalog);
			serializer.Writer.WriteOptionalAttributeString("IsAutoCreated", IsAutoCreated, XmlConvert.ToString(IsAutoCreated), false);
			// Derived classes add their attributes here, before any child element is written, for
			// the same reason.
			SerializeAdditionalAttributes(serializer);

			// serialize FieldMappings
			_fieldMappings.SerializeToWriter(serializer);

			SerializeAdditionalData(serializer);
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes this object from the reader specified
		/// </summary>
		/// <param name="reader">XML reader to use</param>
		/// <param name="containingProject">The project which contains this element</param>
		/// <exception cref="XmlException">Thrown when a problem was found during the deserialization process</exception>
		public void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			try
			{
				// While this flag is set, change notifications are not raised and the
				// target-changed handler skips Validate, which would otherwise log errors for a
				// half-loaded mapping.
				_deserializing = true;
				// Handlers are detached for the whole read so that filling MappedTarget and the
				// field mappings does not trigger revalidation, type converter assignment or
				// change events. They are bound again only after the subtree has been read.
				UnbindEvents();

				using(var localReader = reader.GetSubtreeReader())
				{
					// TargetName is mandatory. IsAutoCreated is optional and falls back to false
					// when absent.
					var mappedTargetName = localReader.GetMandatoryAttribute("TargetName");
					IsAutoCreated = localReader.GetOptionalAttribute("IsAutoCreated", s => XmlConvert.ToBoolean(s), false);

					// find mapped target, which is required.
					var mappedTarget = containingProject.MetaData.FindMapTargetElement(mappedTargetName, _driverID);
					// The target is looked up per driver, so the same name can resolve differently
					// for another driver. A missing target is fatal, and the message reports the
					// XML line and position.
					if(mappedTarget == null)
					{
						XmlSourceInfo xsi = localReader.GetXmlSourceInfoForCurrentElement();
						throw new XmlException(string.Format("The target '{0}' for the mapping of {1} '{2}' wasn't found in the "
																 +"relational model data for driver '{3}'. Line {4}, Position {5}",
																 mappedTargetName, ((IGroupableElement)MappedElement).ElementTypeName, MappedElement.FullName, _driverID,
																 xsi.LineNumber, xsi.LinePosition));
					}
					// Assigning through the property also clears field targets that are not in
					// this target. Field mappings are read afterwards, so their targets come from
					// the XML.
					MappedTarget = mappedTarget;
					DeserializeAdditionalAttributes(localReader);

					// Any child element other than FieldMappings is passed to the derived class.
					// The base class ignores it.
					while(localReader.ReadNext())
					{
						switch(localReader.LocalName)
						{
							case "FieldMappings":
								_fieldMappings.DeserializeFromReader(localReader, containingProject, this);
								break;
							default:
								DeserializeAdditionalData(localReader, containingProject);
								break;
						}
					}
				}
				// Reached only when the whole subtree was read without an exception.
				BindEvents();
			}
			finally
			{
				// Reset in finally so that a failed read does not leave the mapping permanently
				// silent.
				_deserializing = false;
			}
		}



		/// <summary>
		/// Checks if automapping to new fields of the current mapped target is necessary
		/// </summary>
		/// <returns>true if automapping is necessary, false otherwise</returns>
		public bool CheckIfAutoMapToNewFieldsIsNecessary()
		{
			// Without a target or without field mappings there is nothing to auto-map to.
			if(MappedTarget == null || FieldMappings.Count <= 0)
			{
				return false;
			}

			// Only table targets qualify. Views never trigger auto-mapping here.
			if(MappedTarget.ElementType == ProjectElementMapTargetElementType.Table)
			{
				// check if there is any field mapping that hasn't a target to map to assigned
				if(FieldMappings.Any(efm => efm.MappedTarget == null))
				{
					// check if the targetschema has a sync source which allows automapping to new fields
					return new[] { SyncSourceType.Model, SyncSourceType.Mixed }.Contains(MappedTarget.ContainingSchema.EffectiveSyncSource);
				}
			}
			return false;
		}


		/// <summary>
		/// Gets all fields wrapped in MappableFieldWrappers which are mapped onto the targets specified in the collection.
		/// </summary>
		/// <param name="targets">The targets to search for</param>
		/// <returns>A list with all fields of this element mapping which are mapped onto the target fields specified in the targets collection provided</returns>
		public IEnumerable<MappableFieldWrapper> GetAllMappedFieldsForGivenTargets(IEnumerable<IProjectElementFieldMapTargetElement> targets)
		{
			// A HashSet gives constant-time lookups. Duplicate targets in the input collapse into
			// one entry.
			var targetFields = new HashSet<IProjectElementFieldMapTargetElement>(targets);
			// Mappings without a target are skipped, so virtual fields are never returned.
			return FieldMappings.ToListSafe().Where(efm => efm.MappedTarget != null && targetFields.Contains(efm.MappedTarget)).
				                     Select(fieldMapping => fieldMapping.MappedFieldWrapper);
		}


		/// <summary>
		/// Gets all the identifying FieldMapping objects. Identifying fields are fields which are part of the
		/// primary key and fields which are marked as identifying fields.
		/// </summary>
		/// <param name="includeNullTargets">if set to <c>true</c> all identifying fields which are mapped A) onto fields or B) onto nothing (e.g. no target assigned, so field is virtual). If set to false only identifying fields mapped onto other fields are returned.</param>
		/// <returns>
		/// FieldMapping objects which map onto identifying fields. Only these identifying fields which are mapped onto fields
		/// are returned.
		/// </returns>
		public IEnumerable<FieldMapping> GetAllIdentifyingFieldMappings(bool includeNullTargets = false)
		{
			// For example, with includeNullTargets false, an identifying field that has no target
			// is left out. With true it is included.
			return _fieldMappings.ToListSafe().Where(efm => (includeNullTargets || (efm.MappedTarget != null)) && efm.MappedFieldInstance.IsPartOfIdentifyingFields);
		}



		/// <summary>
		/// Gets the field mapping of the given field if it's mappable, otherwise returns null.
		/// </summary>
		/// <param name="field">Field which maps onto the database.</param>
		/// <returns>field mapping of the given field if the field is mappable and mapped to a field in the target, otherwise null</returns>
		public FieldMapping GetFieldMappingOfField(IFieldElementCore field)
		{
			// Fields that are not IMappableField can never have a field mapping, so the result is
			// null rather than a failed lookup.
			var mappableField = field as IMappableField;
			if(mappableField == null)
			{
				return null;
			}
			return GetFieldMappingOfMappableField(new MappableFieldWrapper(mappableField));
		}



		/// <summary>
		/// Gets all fields of the target mentioned in the fieldMappings list
		/// </summary>
		/// <returns>All fields mentioned in the field mappings list</returns>
		public IEnumerable<IProjectElementFieldMapTargetElement> GetAllMappedFieldTargets()
		{
			// With no target, this yields nothing even if field mappings still hold targets.
			if(MappedTarget == null)
			{
				yield break;
			}
			foreach(var fieldMapping in FieldMappings.ToListSafe())
			{
				if(fieldMapping.MappedTarget != null)
				{
					yield return fieldMapping.MappedTarget;
				}
			}
		}
		

		/// <summary>
		/// Gets the field mapping fields of the target.
		/// </summary>
		/// <returns>MappedTarget.Fields</returns>
		public IEnumerable<IProjectElementFieldMapTargetElement> GetAllFieldMapTargetElements()
		{
			if(MappedTarget == null)
			{
				yield break;
			}
			foreach(var target in MappedTarget.Fields)
			{
				// Target fields marked for deletion are hidden from callers.
				if(!target.MarkedForDeletion)
				{
					yield return target;
				}
			}
		}


		/// <summary>
		/// Gets all fields of the target mapped target which aren't mentioned in the fieldMappings list.
		/// </summary>
		/// <returns>All fields with are in MappedTarget.Fields which are not mapped onto an element field</returns>
		public IEnumerable<IProjectElementFieldMapTargetElement> GetAllUnmappedTargetElements()
		{
			if(MappedTarget == null)
			{
				yield break;
			}
			// Except returns distinct target fields whose reference is not used by any mapping. A
			// null MappedTarget in the excluded set matches nothing. Unlike
			// GetAllFieldMapTargetElements, fields marked for deletion are not filtered out.
			foreach(var target in MappedTarget.Fields.Cast<IProjectElementFieldMapTargetElement>().Except(FieldMappings.ToListSafe().Select(fm => fm.MappedTarget)))
			{
				yield return target;
			}
		}



		/// <summary>
		/// Checks the mapping of the element for validity. If the mapping is not valid, an error is logged in the Error property, and any other
		/// invalid fields specified with an Error[column name] won't be empty. This method also logs all Typed List Column Mappings' errors. Only performed
		/// Errors logged are not cleared when a Validate() call is made, so even if the errors are corrected, IsValid etc. can return false.
		/// Mapping element is not valid if:
		/// - MappedTarget isn't set
		/// - MappedTarget is marked for deletion
		/// - InitEntityTypes is marked with incorrect or unknown type name.
		/// - Field mappings are incorrect or not valid (see FieldMapping.Validate), for all fields in the field mappings collection.
		/// </summary>
		/// <returns>Whether the mapping is valid or not</returns>
		/// <remarks>Note:  this method should /not/ be called during deserialization, as it will cast an exception. Validate
		/// is called during deserialization from the fields which are assigned values during deserialization, e.g. MappedTarget.</remarks>
		public bool Validate()
		{
			return Validate(null, string.Empty);
		}


		/// <summary>
		/// Checks the mapping of the element for validity. If the mapping is not valid, an error is logged in the Error property, and any other
		/// invalid fields specified with an Error[column name] won't be empty. This method also logs all Typed List Column Mappings' errors. Only performed
		/// Errors logged are not cleared when a Validate() call is made, so even if the errors are corrected, IsValid etc. can return false.
		/// Mapping element is not valid if:
		/// - MappedTarget isn't set
		/// - MappedTarget is marked for deletion
		/// - InitEntityTypes is marked with incorrect or unknown type name.
		/// - Field mappings are incorrect or not valid (see FieldMapping.Validate), for all fields in the field mappings collection.
		/// </summary>
		/// <param name="goLocationFunc">The go location func to use.</param>
		/// <param name="dbDescription">The db description to use in messages</param>
		/// <returns>
		/// Whether the mapping is valid or not
		/// </returns>
		/// <remarks>
		/// Note:  this method should /not/ be called during deserialization, as it will cast an exception. Validate
		/// is called during deserialization from the fields which are assigned values during deserialization, e.g. MappedTarget.
		/// </remarks>
		public virtual bool Validate(Action goLocationFunc, string dbDescription)
		{
			// The result starts as valid. Each check below can only turn it false, never back to
			// true.
			bool toReturn = true;
			// While validation is suppressed, the mapping always reports valid and no errors are
			// logged.
			if(SuppressValidation)
			{
				// leave it
				return true;
			}

			// The loop works on a snapshot so that validation side effects cannot change the
			// enumeration. &= still runs every field validation after the first failure, so all
			// field errors are logged.
			foreach(var fieldMapping in _fieldMappings.ToList())
			{
				toReturn &= fieldMapping.Validate(goLocationFunc, dbDescription, MappedElement);
			}
			// check SequenceToUse. These can only be set once in a group of fieldmappings
			var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(_driverID, false);
			// With no cached driver instance, the list stays empty and the system sequence check
			// below never fails.
			var systemSequences = new List<DBSequence>();
			if(driver != null)
			{
				systemSequences.AddRange(driver.GetAllSystemSequences());
			}
			// At most one field mapping may use a system sequence. For example, two fields that
			// both use the same or different system sequences produce one error that names both
			// fields.
			var fieldMappingsWithSystemSequencesSet = FieldMappings.Where(fm => fm.SequenceToUse != null && systemSequences.Contains(fm.SequenceToUse)).ToList();
			if(fieldMappingsWithSystemSequencesSet.Count > 1)
			{
				toReturn = false;
				var mappedFieldNames = fieldMappingsWithSystemSequencesSet.Select(fm => fm.MappedFieldName);
				string mappedFieldNamesConcatenated = string.Join(", ", mappedFieldNames.ToArray());
				// Errors are appended to the container and never cleared here, so repeated calls
				// (including via IsValid) accumulate them until ClearLoggedErrors.
				_loggedErrors.AppendPropertyError("SequenceToUse",
												 "The fields '{0}' have a system sequence assigned to it however there can be only one field with a system sequence assigned to it".AsFormatted(mappedFieldNamesConcatenated));
			}
			// perform extra checks, like check if the target is set.
			if(MappedTarget == null)
			{
				toReturn = false;
				_loggedErrors.AppendPropertyError("MappedTarget", "No mapping target has been specified");
			}
			else
			{
				// A target marked for deletion is still set, so the checks below also run for it.
				if(MappedTarget.MarkedForDeletion)
				{
					toReturn = false;
					_loggedErrors.AppendPropertyError("MappedTarget", "The target '{0}' is marked for deletion and can't be used as a mapping target".AsFormatted(MappedTarget.FullName));
				}
				// identifying fields not mapped onto one table
				if(FieldMappings.Where(efm => efm.MappedFieldInstance.IsPartOfIdentifyingFields && efm.MappedTarget!=null).Select(efm => efm.MappedTarget.Parent).Distinct().Count() > 1)
				{
					toReturn = false;
					_loggedErrors.AppendPropertyError("FieldMappings", "The identifying fields are mapped onto more than one table");
				}

				// Derived checks run only when a target is set.
				toReturn &= AdditionalValidations(goLocationFunc, dbDescription);
			}

			// we could use FindAllPropertiesWithErrors here, but then we end up with an unneeded list for all invalid properties,
			// by using our Any test we're sure that we only construct the correction one at the cause that its needed.
			if(!toReturn && goLocationFunc != null && _loggedErrors.GetAllPropertyNamesWithErrors().Any())
			{
				// A user-facing message is dispatched only when a location callback was supplied.
				// The parameterless Validate therefore only logs the errors.
				MessageManagerSingleton.GetInstance().DispatchMessage(
					new ErrorMessage("{0} mapping".AsFormatted(MappedElement.FullName), true,
					                 "The mapping of {0} '{1}' for the target database with the driver '{2}' has the following errors:\n{3}",
					                 MappedElement.GetElementNameForErrorReporting().ToLowerInvariant(), MappedElement.FullName, dbDescription,
					                 _loggedErrors.ConvertToNewLineDelimitedList(true)).
						AddCorrection("Open containing element '{0}' in its editor and manually correct the errors.".AsFormatted(MappedElement.FullName), (int)CorrectionID.OpenGroupableContainerEditor, goLocationFunc,
						              CorrectionActionType.None));
			}
			return toReturn;
		}

		#region Class Property Definitions
		/// <summary>
		/// Gets the logged errors. Protected: only outsiders should access the LoggedErrors.Error property, which holds all logged errors
		/// in a new-line delimited list.
		/// </summary>
		protected ErrorContainer LoggedErrors
		{
			get { return _loggedErrors; }
		}


		/// <summary>
		/// Gets the error message associated with this table mapping type, if there is any. If not, null is returned.
		/// </summary>
		public string Error
		{
			get { return _loggedErrors.Error; }
		}


		/// <summary>
		/// Gets the error message associated with the property specified, if there is any. If not, null is returned.
		/// </summary>
		/// <param name="columnName">The property name for which the error message should be returned</param>
		/// <returns>Error message for the property specified</returns>
		public string this[string columnName]
		{
			get { return _loggedErrors[columnName]; }
		}


		/// <summary>
		/// Gets the mapped element.
		/// </summary>
		public GroupableModelElement MappedElement
		{
			get { return _mappedElement; }
		}


		/// <summary>
		/// Gets / sets the field mappings for this element mapping.
		/// </summary>
		public FieldMappingList FieldMappings
		{
			get { return _fieldMappings; }
		}


		/// <summary>
		/// Gets / sets the target the mapped element is mapped onto.
		/// </summary>
		public IProjectElementMapTargetElement MappedTarget
		{
			get { return _mappedTarget.MemberValue; }
			// Setting the target through the property always clears field targets that do not
			// belong to the new target.
			set { SetNewMappedTarget(value, true); }
		}


		/// <summary>
		/// Check if the object is valid.
		/// </summary>
		public bool IsValid
		{
			// Reading this property runs a full validation, which appends errors each time it is
			// read.
			get { return Validate(); }
		}


		/// <summary>
		/// Returns the set DriverID.
		/// </summary>
		public string DriverID
		{
			get { return _driverID; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether to suppress events. 
		/// </summary>
		/// <value><c>true</c> if events are to be suppressed; otherwise, <c>false</c>.</value>
		internal bool SuppressEvents
		{
			get { return _suppressEvents.MemberValue; }
			// Backed by a commandified member, so changes to this flag take part in the same
			// command handling as the other members.
			set { _suppressEvents.MemberValue = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether this element should suppress validation (e.g. Validate() calls).
		/// </summary>
		internal bool SuppressValidation { get; set; }


		/// <summary>
		/// Gets the type of the mapping
		/// </summary>
		public MappingType TypeOfMapping
		{
			get { return _typeOfMapping; }
		}

		/// <summary>
		/// Gets or sets a value indicating if mapping was created automatically rather then being defined in a template.
		/// </summary>
		public bool IsAutoCreated { get; set; }
		/// <summary>
		/// Gets / sets the action combination for the element, which could be a CRUD combination.
		/// </summary>
		public ActionCombinationType ActionCombination
		{
			get { return _actionCombination.MemberValue; }
			set { _actionCombination.MemberValue = value; }
		}
		#endregion

		#region Class Property Definitions (abstract)
		/// <summary>
		/// When implemented in a derived class, returns a list with ProjectElementMapTargetElementTypes which are used as 
		/// the mapping targets for this element mapping type. E.g. an EntityMapping uses only targets of type Table and View.
		/// </summary>
		public abstract List<ProjectElementMapTargetElementType> UsableTargetTypes { get; }
		#endregion

		#region Class Member Method Definitions
		/// <summary>
		/// Gets the target the given field is mapped onto.
		/// </summary>
		/// <param name="field">The field to find the mapped target for.</param>
		/// <returns>the target field the given field is mapped onto, or null if not found</returns>
		internal IProjectElementFieldMapTargetElement GetMappedTargetOfField(IFieldElementCore field)
		{
			// Matching is done by reference on the field instance. The first match wins, and the
			// result is null when no mapping exists or the mapping has no target.
			return FieldMappings.Where(efm => efm.MappedFieldInstance == field).Select(efm => efm.MappedTarget).FirstOrDefault();
		}


		/// <summary>
		/// Gets the target the given mappable field is mapped onto.
		/// </summary>
		/// <param name="mappableField">The mappable field to find the mapped target for.</param>
		/// <returns>the target field the given field is mapped onto, or null if not found</returns>
		internal IProjectElementFieldMapTargetElement GetMappedTargetOfMappableField(MappableFieldWrapper mappableField)
		{
			return FieldMappings.Where(efm => efm.MappedFieldWrapper.Equals(mappableField)).Select(efm => efm.MappedTarget).FirstOrDefault();
		}


		/// <summary>
		/// Gets the field mapping of the given mappable field.
		/// </summary>
		/// <param name="mappableField">The mappable field to find the field mapping for.</param>
		/// <returns>the field mapping of the given field, or null if not found</returns>
		internal FieldMapping GetFieldMappingOfMappableField(MappableFieldWrapper mappableField)
		{
			return FieldMappings.Where(efm => efm.MappedFieldWrapper.Equals(mappableField)).FirstOrDefault();
		}


		/// <summary>
		/// Gets the pairs of field and the target the field is mapped onto for the fields specified.
		/// </summary>
		/// <param name="fields">The fields to get the pairs for.</param>
		/// <returns>dictionary with per field the target it's mapped onto</returns>
		internal Dictionary<IFieldElementCore, IProjectElementFieldMapTargetElement> GetFieldTargetMappingPairs(IEnumerable<IFieldElementCore> fields)
		{
			var toReturn = new Dictionary<IFieldElementCore, IProjectElementFieldMapTargetElement>();
			// Distinct prevents Dictionary.Add from throwing on a field that is passed twice. Null
			// entries are skipped.
			foreach(var field in fields.Distinct())
			{
				if(field != null)
				{
					toReturn.Add(field, GetMappedTargetOfField(field));
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the pairs of mappable field and the target the field is mapped onto for the mappable fields specified.
		/// </summary>
		/// <param name="mappableFields">The mappable fields to get the pairs for.</param>
		/// <returns>dictionary with per mappable field the target it's mapped onto</returns>
		internal Dictionary<MappableFieldWrapper, IProjectElementFieldMapTargetElement> GetMappableFieldTargetMappingPairs(IEnumerable<MappableFieldWrapper> mappableFields)
		{
			var toReturn = new Dictionary<MappableFieldWrapper, IProjectElementFieldMapTargetElement>();
			// Distinct uses the wrapper's equality, so equal wrappers for the same field become
			// one key.
			foreach(var mappableField in mappableFields.Distinct())
			{
				if(mappableField != null)
				{
					toReturn.Add(mappableField, GetMappedTargetOfMappableField(mappableField));
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Sets the target of the field mapping of the given field to the target specified.
		/// </summary>
		/// <param name="field">The field which field mapping has to be updated.</param>
		/// <param name="target">The new target.</param>
		internal void SetNewTargetFieldForMappableField(IMappableField field, IProjectElementFieldMapTargetElement target)
		{
			var fieldMapping = FieldMappings.FirstOrDefault(efm => efm.MappedFieldInstance == field);
			if(fieldMapping != null)
			{
				fieldMapping.MappedTarget = target;
			}
		}


		/// <summary>
		/// Sets the target of the field mapping of the given wrapped field to the target specified.
		/// </summary>
		/// <param name="wrappedField">The wrapped field which field mapping has to be updated.</param>
		/// <param name="target">The new target.</param>
		/// <returns>the field mapping updated, or null if no field mapping was found</returns>
		internal FieldMapping SetNewTargetFieldForWrappedField(MappableFieldWrapper wrappedField, IProjectElementFieldMapTargetElement target)
		{
			var fieldMapping = FieldMappings.FirstOrDefault(efm => efm.MappedFieldWrapper == wrappedField);
			if(fieldMapping != null)
			{
				fieldMapping.MappedTarget = target;
			}
			return fieldMapping;
		}


		/// <summary>
		/// Adds a new field mapping for the wrapped field specified, or updates the existing one if there's already one for the wrapped field.
		/// </summary>
		/// <param name="wrappedField">The wrapped field to map.</param>
		/// <param name="target">The target to map the field onto.</param>
		/// <param name="sequenceToUse">The sequence to use.</param>
		/// <param name="typeConverterToUse">The type converter to use.</param>
		/// <returns>the new or updated field mapping</returns>
		internal FieldMapping AddNewFieldMapping(MappableFieldWrapper wrappedField, IProjectElementFieldMapTargetElement target, DBSequence sequenceToUse, TypeConverterDefinition typeConverterToUse)
		{
			// An existing mapping is reused, so each wrapped field keeps a single mapping.
			var fieldMapping = SetNewTargetFieldForWrappedField(wrappedField, target);
			if(fieldMapping == null)
			{
				fieldMapping = new FieldMapping(wrappedField, target);
				FieldMappings.Add(fieldMapping);
			}
			// The sequence and converter are always overwritten, also on an existing mapping.
			// Passing null clears them.
			fieldMapping.SequenceToUse = sequenceToUse;
			fieldMapping.TypeConverterToUse = typeConverterToUse;
			return fieldMapping;
		}


		/// <summary>
		/// Removes fields which are not in the newly assigned mapped target. If not called after having assigned a new mapped target
		/// the fieldmapping list will have m:n mappings.
		/// </summary>
		/// <param name="value">New mapped target for this mapping.</param>
		/// <param name="performCleanup">if set to true, performs a cleanup of NO longer mapped targets, otherwise the field mappings aren't touched.</param>
		internal void SetNewMappedTarget(IProjectElementMapTargetElement value, bool performCleanup)
		{
			// The new target is stored first, so that the cleanup below compares against the new
			// target's fields.
			_mappedTarget.MemberValue = value;
			if(performCleanup)
			{
				// Without this cleanup, field mappings could keep pointing at fields of the
				// previous target.
				RemoveFieldTargetsNotInMappedTarget();
			}
		}



		/// <summary>
		/// Clears the logged errors in the error container.
		/// </summary>
		internal void ClearLoggedErrors()
		{
			_loggedErrors.ClearErrors();
		}


		/// <summary>
		/// Removes the invalid system type converters from all field mappings.
		/// </summary>
		/// <param name="systemTypeConverters">The list with valid system type converters.</param>
		internal void RemoveInvalidSystemTypeConverters(Dictionary<TypeConverterDefinition, string> systemTypeConverters)
		{
			// first remove all system type converters which aren't in the collection of system typeconverters.
			foreach(var fm in FieldMappings.Where(fm => fm.TypeConverterToUse != null && fm.TypeConverterToUse.DesignOnly).ToList())
			{
				if(!systemTypeConverters.ContainsKey(fm.TypeConverterToUse))
				{
					fm.TypeConverterToUse = null;
				}
			}
		}


		/// <summary>
		/// Sets all type converters in the field mappings to type converters with matching property types / column data types and mappable field data types.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		internal void AutoAssignTypeConverters(Project containingProject)
		{
			// check if we have to auto assign at all
			if(!containingProject.Properties.AutoAssignTypeConverterToFieldMapping)
			{
				return;
			}
			foreach(var fm in this.FieldMappings)
			{
				fm.SetTypeConverterFromMatchingTypeConversionIfRequired(containingProject);
			}
		}
		#endregion

		#region Class Member methods (virtual)
		/// <summary>
		/// Serializes additional data to the writer passed in. Called after the base object has serialized all known data into
		/// the xmlrwriter. Must be overriden by derived classes. Don't serialize attributes, these should be serialized in
		/// the virtual function SerializeAdditionalAttributes.
		/// </summary>
		/// <param name="serializer">Serializer to use.</param>
		protected virtual void SerializeAdditionalData(ISerializer serializer)
		{
		}


		/// <summary>
		/// Serializes additional attributes to the writer passed in. Called after the base object has serialized all known data into
		/// the xmlrwriter in the XmlElement passed in. Must be overriden by derived classes
		/// </summary>
		/// <param name="serializer">Serializer to use.</param>
		protected virtual void SerializeAdditionalAttributes(ISerializer serializer)
		{
		}


		/// <summary>
		/// Deserializes additional data from the reader passed in instead of the base object. Called after the base object
		/// has deserialized all known data from the reader. Must be overriden by derived classes.
		/// </summary>
		/// <param name="localReader">Xml reader which contains the xml to read the additional data from.</param>
		/// <param name="containingProject">Project instance which contains this element</param>
		protected virtual void DeserializeAdditionalData(XmlReader localReader, Project containingProject)
		{
		}


		/// <summary>
		/// Deserializes additional data from the XmlElement passed in instead of the base object. Called after the base object
		/// has deserialized all known data from the XmlElement. Must be overriden by derived classes.
		/// </summary>
		/// <param name="localReader">Xml reader which contains the xml to read the additional data from.</param>
		protected virtual void DeserializeAdditionalAttributes(XmlReader localReader)
		{
		}


		/// <summary>
		/// Override this method to perform additional validations on the mapping specified. Should return true
		/// if the mapping is valid with regards to the rules of the mapping which are tested, false otherwise.
		/// If this method returns false the mapping is assumed to be invalid.
		/// </summary>
		/// <param name="goLocationFunc">A function pointer to a function which takes one parameter of a ValidationMessage.
		/// This function is called by the validator to locate the place where the error occured in the element.</param>
		/// <param name="dbDescription">The dB description, which is used in the error message to indicate what driver is being used</param>
		/// <returns>true if the mapping is valid false otherwise</returns>
		protected virtual bool AdditionalValidations(Action goLocationFunc, string dbDescription)
		{
			return true;
		}


		/// <summary>
		/// Gets the field strip pattern to use for stripping a field's name before it's added as a new field in the target.
		/// </summary>
		/// <param name="properties">The project's runtime properties.</param>
		/// <returns>the pattern to use for FieldMapping instances which map onto this target</returns>
		protected internal virtual string GetFieldStripPatternForMappedElement(ProjectProperties properties)
		{
			return string.Empty;
		}


		/// <summary>
		/// Binds the events.
		/// </summary>
		protected internal virtual void BindEvents()
		{
			// This guard makes binding idempotent, so a second call cannot attach the handlers
			// twice and double every notification.
			if(_eventsBound)
			{
				return;
			}

			_mappedElement.GroupableModelElementChanged += _mappedElement_GroupableModelElementChanged;
			_mappedElement.HasBeenRemoved += _mappedElement_HasBeenRemoved;
			_mappedTarget.ValueChanged += _mappedTarget_ValueChanged;
			_mappedTarget.ValueElementRemoved += _mappedTarget_ValueElementRemoved;
			_fieldMappings.FieldMappingInListChanged += _fieldMappings_FieldMappingInListChanged;
			_fieldMappings.ListChanged += _fieldMappings_ListChanged;
			_fieldMappings.BindEvents();
			_actionCombination.ValueChanged += _actionCombination_ValueChanged;
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds the events.
		/// </summary>
		protected internal virtual void UnbindEvents()
		{
			// This guard makes unbinding safe to call when nothing is bound, for example at the
			// start of deserialization.
			if(!_eventsBound)
			{
				return;
			}
			_mappedElement.GroupableModelElementChanged -= _mappedElement_GroupableModelElementChanged;
			_mappedElement.HasBeenRemoved -= _mappedElement_HasBeenRemoved;
			_mappedTarget.ValueChanged -= _mappedTarget_ValueChanged;
			_mappedTarget.ValueElementRemoved -= _mappedTarget_ValueElementRemoved;
			_fieldMappings.FieldMappingInListChanged -= _fieldMappings_FieldMappingInListChanged;
			_fieldMappings.ListChanged -= _fieldMappings_ListChanged;
			_fieldMappings.UnbindEvents();
			_actionCombination.ValueChanged -= _actionCombination_ValueChanged;
			_eventsBound = false;
		}


		/// <summary>
		/// Creates the new field mapping instance for the combination of given field element and target element. This is mainly used for the 
		/// deserialization processes
		/// </summary>
		/// <param name="field">Field mapped by this mapping</param>
		/// <param name="targetField">Target field of the field to map to. Can be null, but hardly usefull</param>
		/// <param name="containingProject">The project containing this field mapping</param>
		/// <param name="converterToUse">converter to use for this field mapping</param>
		/// <returns>
		/// new field mappping with given instances assigned
		/// </returns>
		protected internal virtual FieldMapping CreateNewFieldMapping(IMappableField field, IProjectElementFieldMapTargetElement targetField, Project containingProject, TypeConverterDefinition converterToUse)
		{
			// Both the field and its target are required here, even though field mappings
			// elsewhere may have a null target.
			ArgumentVerifier.CantBeNull(field, "field");
			ArgumentVerifier.CantBeNull(targetField, "targetField");
			// Check if the field-field mapping already exists. If so, don't add the instances to InnerList manually, but use
			// DeserializeFromReader for these object, so serialization events are called as well: the field-targetfield mapping
			// already exists, but the serialization method uses the serializing events to set the given property of the mapping
			var existingMapping = GetFieldMappingOfMappableField(new MappableFieldWrapper(field));
			// A new mapping is added only when none exists for this field. Otherwise the existing
			// one is updated, so there is never more than one mapping per field.
			if(existingMapping == null)
			{
				existingMapping = new FieldMapping(new MappableFieldWrapper(field), targetField, null, converterToUse);
				_fieldMappings.Add(existingMapping);
			}
			else
			{
				// re-set target field. This will prevent that for example FieldNameEditor of FieldMapping will log the Type Conversion error.
				SetNewTargetFieldForMappableField(field, targetField);
				// set converter explicitly.
				existingMapping.TypeConverterToUse = converterToUse;
			}
			return existingMapping;
		}


		/// <summary>
		/// Handles the groupable model element changed event, by updating fieldmappings if it was possible they changed.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		protected virtual void HandleGroupableModelElementChanged(GroupableModelElementChangeType typeOfChange)
		{
			switch(typeOfChange)
			{
				case GroupableModelElementChangeType.Fields:
					CheckAndCorrectFieldMappings();
					break;
				// An index change leaves the set of fields unchanged, so only a list reset is
				// raised to refresh the display order.
				case GroupableModelElementChangeType.FieldIndexes:
					// triggers a reset at the field list, to get the GUI updated with the new ordering.
					_fieldMappings.RaiseReset();
					break;
			}
		}
		#endregion

		#region Class Member methods (protected)
		/// <summary>
		/// Gets the name of the element for XML.
		/// </summary>
		/// <returns>"ElementMapping"</returns>
		protected virtual string GetElementNameForXml()
		{
			return "ElementMapping";
		}


		/// <summary>
		/// Gets the name of the mapped element attribute name for XML.
		/// </summary>
		/// <returns>"ElementName"</returns>
		protected virtual string GetMappedElementAttributeNameForXml()
		{
			return "ElementName";
		}


		/// <summary>
		/// Marks the GroupableModelElementMapping as changed, with the type of change as specified. If the mapping object is being deserialized, or events are suppressed, no events are raised.
		/// </summary>
		/// <param name="typeOfChange">The type of change for the event.</param>
		protected void MarkGroupableModelElementMappingAsChanged(GroupableModelElementMappingChangeType typeOfChange)
		{
			// Notifications are swallowed while deserializing or while SuppressEvents is true.
			// They are not queued for later.
			if(!_deserializing && !SuppressEvents)
			{
				DetailedElementChanged.RaiseEvent(this, new ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping>(typeOfChange, this));
			}
		}


		/// <summary>
		/// Checks and corrects the field mappings based on the current field list in the mapped element.
		/// </summary>
		protected void CheckAndCorrectFieldMappings()
		{
			// remove all field mappings of fields not in the fields-list
			var allFields = _mappedElement.GetAllMappableFields();

			// convert FieldMappings to a dictionary for speed, to see which ones are unset
			var mappedFieldsDictionary = FieldMappings.ToDictionary(efm => efm.MappedFieldWrapper);
			// now we have the sets, we can start the search for the difference sets.
			var mappableFieldsAsHashSet = new HashSet<MappableFieldWrapper>(allFields);

			// remove all of them which not in _mappedElement.Fields
			foreach(var fieldMapping in mappedFieldsDictionary.Where(pair => !mappableFieldsAsHashSet.Contains(pair.Key)).Select(pair => pair.Key).ToList())
			{
				var mappingToRemove = mappedFieldsDictionary.GetValue(fieldMapping);
				if(mappingToRemove != null)
				{
					FieldMappings.Remove(mappingToRemove);
				}
			}

			// removed all added, for fields which don't map onto any target.
			foreach(var newMappedField in allFields.Except(FieldMappings.Select(efm=>efm.MappedFieldWrapper)))
			{
				FieldMappings.Add(new FieldMapping(newMappedField, null));
			}
			
			// re-run the automapping, to auto map targets to newly added fields or if the target was renamed
			MapperCore.AutoMapUnmappedFieldsToExistingFieldsInMapping(this, null);
		}
		#endregion

		#region Class Member Methods (private)
		/// <summary>
		/// Every mappable field starts with a mapping that has no target. This runs before
		/// BindEvents in the constructor, so no change events are raised for it.
		/// </summary>
		private void CreateFieldMappingsForMappedElement()
		{
			foreach(var field in _mappedElement.GetAllMappableFields())
			{
				_fieldMappings.Add(new FieldMapping(field, null));
			}
		}


		/// <summary>
		/// Removes the target fields which aren't in the mapped target's Fields collection but are assigned to a field mapping.
		/// </summary>
		private void RemoveFieldTargetsNotInMappedTarget()
		{
			// With a null target the set stays empty, so every field mapping loses its target.
			var targetSet = new HashSet<IProjectElementFieldMapTargetElement>();
			if(MappedTarget != null)
			{
				targetSet.AddRange(MappedTarget.Fields as IEnumerable<IProjectElementFieldMapTargetElement>);
			}

			foreach(var fm in FieldMappings)
			{
				// Any field target that is not a field of the current target is reset to null.
				if(!targetSet.Contains(fm.MappedTarget))
				{
					fm.MappedTarget = null;
				}
			}
		}


		/// <summary>
		/// Handles the ValueChanged event of the _actionCombination field. 
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs{SD.GalbeRa.ApplicationCore.Mapping.GroupableModelElementMappingChangeType, ActionCombinationType}" /> instance containing the event data.</param>
		private void _actionCombination_ValueChanged(object sender, MemberChangedEventArgs<GroupableModelElementMappingChangeType, ActionCombinationType> e)
		{
			MarkGroupableModelElementMappingAsChanged(GroupableModelElementMappingChangeType.ActionCombination);
		}


		private void _mappedElement_GroupableModelElementChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			HandleGroupableModelElementChanged(e.TypeOfChange);
		}


		/// <summary>
		/// This handler validates and notifies only when not deserializing. During loading the
		/// handler is also unbound.
		/// </summary>
		private void _mappedTarget_ValueChanged(object sender, MemberChangedEventArgs<GroupableModelElementMappingChangeType, IProjectElementMapTargetElement> e)
		{
			if(!_deserializing)
			{
				Validate();
				MarkGroupableModelElementMappingAsChanged(GroupableModelElementMappingChangeType.MappedTarget);
			}
		}


		private void _fieldMappings_FieldMappingInListChanged(object sender, ElementInListChangedEventArgs<FieldMappingChangeType, FieldMapping> e)
		{
			// The change is reported before the early return, so it is raised even without a
			// target or project. Converter assignment below needs both.
			MarkGroupableModelElementMappingAsChanged(GroupableModelElementMappingChangeType.FieldMappings);
			if(_deserializing || MappedTarget == null || MappedElement == null || MappedElement.ContainingProject == null)
			{
				return;
			}
			// Only a new target or an index change can alter which type conversion applies.
			if(e.TypeOfChange == FieldMappingChangeType.MappedTarget || e.TypeOfChange == FieldMappingChangeType.MappedField)
			{
				// convert the field mapping to a correct type mapping, if possible
				e.InvolvedElement.SetTypeConverterFromMatchingTypeConversionIfRequired(MappedElement.ContainingProject);
			}
		}


		private void _fieldMappings_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Unlike the handler above, list changes are reported only when a target and a
			// containing project exist.
			if(_deserializing || MappedTarget == null || MappedElement == null || MappedElement.ContainingProject == null)
			{
				return;
			}
			MarkGroupableModelElementMappingAsChanged(GroupableModelElementMappingChangeType.FieldMappings);
		}


		/// <summary>
		/// Going through the property setter also clears all field targets, because the new target
		/// has no fields.
		/// </summary>
		private void _mappedTarget_ValueElementRemoved(object sender, EventArgs e)
		{
			// if the map target element is removed, remove the target from this element mapping instance.
			MappedTarget = null;
		}


		/// <summary>
		/// Removal of the mapped element is forwarded as removal of this mapping, since a mapping
		/// cannot outlive its element.
		/// </summary>
		private void _mappedElement_HasBeenRemoved(object sender, EventArgs e)
		{
			// rethrow
			HasBeenRemoved.RaiseEvent(this);
		}
		#endregion
	}
}
