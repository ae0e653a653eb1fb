using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Validation;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using ExtensionMethods = BRINENOR.Tools.BCLExtensions.CollectionsRelated.ExtensionMethods;
#pragma warning disable 1591
namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>Baseclass for all Groupable Model Elements.</summary>
	[FilterPropertiesAttribute]
	public abstract class GroupableModelElement : INotifyPropertyChanged, ISerializableToXml, IDataErrorInfo, IGroupableElement, INotifyAsChanged, ISuppressableEventsSupporter, INotifyAsRemoved, IOutputSettingValuesTarget
	{
		#region Class Member Declarations
		private ValidatableMember<string, GroupableModelElementChangeType> _name, _groupName;
		private readonly FieldList<FieldElement> _fields;

		private bool _deserializing;
		private bool _isChanged;
		private bool _eventsBound;
		private readonly ErrorContainer _loggedErrors;
		private readonly CommandifiedMember<bool, GroupableModelElementChangeType> _suppressEvents;
		private string _lastChangedProperty;
		private readonly OutputSettingValuesContainer _outputSettingValues;
		private readonly FrameworkSettingTargetElementType _fieldsTargetElementType;
		private readonly EventHandler<MemberChangedEventArgs<GroupableModelElementChangeType, string>> _sharedStringMemberValueChanged;
		private Guid _objectID;

		/// <summary>Occurs when this groupable model element is changed</summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>> GroupableModelElementChanged;
		/// <summary>Occurs when a defined string property in the class of the element is changed.</summary>
		/// <remarks>To be used by AbstractQueryableMock classes to be able to detect changes to the automatically injected SQL of a query.</remarks>
		public event EventHandler<MemberChangedEventArgs<GroupableModelElementChangeType, string>> ContainedStringPropertyChanged;
		/// <summary>occurs when a property has been changed</summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>Event which is raised when the element has been changed.</summary>
		public event MemberValueElementChangedHandler HasBeenChanged;
		/// <summary>Event which is raised when the element has been removed.</summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		#endregion


		#region Public Methods
		/// <summary>CTor</summary>
		/// <param name="name">name of this new Groupable Model Element instance</param>
		/// <param name="groupName">Name of the group this Groupable Model Element instance resides in</param>
		/// <param name="targetElementType">the target element type for this instance : will be used to derive element type specific settings, like the OutputSettings container</param>
		/// <param name="fieldsTargetElementType">the target element type to use for the fields in this groupable model element</param>
		protected GroupableModelElement(string groupName, string name, FrameworkSettingTargetElementType targetElementType,
										FrameworkSettingTargetElementType fieldsTargetElementType)
		{
			_loggedErrors = new ErrorContainer("This element has some invalid properties");
			_fieldsTargetElementType = fieldsTargetElementType;
			_name = new ValidatableMember<string, GroupableModelElementChangeType>("Name", GroupableModelElementChangeType.Name, _loggedErrors, name);
			_groupName = new ValidatableMember<string, GroupableModelElementChangeType>("GroupName", GroupableModelElementChangeType.GroupName, _loggedErrors, groupName);
			_fields = new FieldList<FieldElement>(this)
			{
				NewElementFactoryFunc = () => new FieldElement(this, _fieldsTargetElementType),
				FieldRootNameForXml = "Fields"
			};
			// Field list events are subscribed here for the lifetime of the element. The Name and
			// GroupName handlers are attached only later, through BindEvents.
			_fields.ListChanged += ListHasChanged;
			_fields.FieldInListChanged += _fields_FieldInListChanged;
			_fields.ElementRemoved += _fields_ElementRemoved;
			_fields.FieldIndexesUpdated += _fields_FieldIndexesUpdated;
			// Created with GroupableModelElementChangeType.None and false, so events are not
			// suppressed on a new element.
			_suppressEvents = new CommandifiedMember<bool, GroupableModelElementChangeType>("SuppressEvents", GroupableModelElementChangeType.None, false);
			_lastChangedProperty = String.Empty;
			_outputSettingValues = new OutputSettingValuesContainer(targetElementType) {ContainingElement=this};
			_objectID = Guid.NewGuid();

			// One delegate instance is used for both the Name and GroupName subscriptions. Besides
			// marking the element changed, this handler also raises
			// ContainedStringPropertyChanged.
			_sharedStringMemberValueChanged = new EventHandler<MemberChangedEventArgs<GroupableModelElementChangeType,string>>(_member_ValueChangedString);
		}


		/// <summary>
		/// Clears the errors.
		/// </summary>
		public void ClearErrors()
		{
			_loggedErrors.ClearErrors();
		}


		/// <summary>
		/// Overridden to give back the fullname
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return FullName;
		}


		/// <summary>
		/// Gets all output settings target objects in this element, including it self, and the fields. Ordered by name from fields
		/// </summary>
		/// <returns></returns>
		public virtual List<IOutputSettingValuesTarget> GetAllContainedOutputSettingValuesTargets()
		{
			// The element itself always comes first. The fields follow sorted by name, not in
			// field order.
			var toReturn = new List<IOutputSettingValuesTarget>() { this };
			toReturn.AddRange(GetAllFieldsInElement(false).OrderBy(f=>f.Name, ApplicationUtils.GetNameOrderingComparer()));
			return toReturn;
		}


		/// <summary>
		/// Sets the new field order for the elements fields to the collection provided. Use this method to adjust the fields ordering. 
		/// Only the fields contained in the node will be taken into account for the change, the other fields will be appended at the end in 
		/// alphabetical order.
		/// </summary>
		/// <param name="fieldsInCorrectFieldOrder">The fields in correct field order. If null, the fields will be ordered alphabetically.</param>
		public void SetNewFieldOrder(IEnumerable<FieldElement> fieldsInCorrectFieldOrder)
		{
			List<FieldElement> toProcess = null;
			if(fieldsInCorrectFieldOrder == null)
			{
				// With null, fields are sorted by name using the application's name comparer.
				toProcess = Fields.OrderBy(f => f.Name, ApplicationUtils.GetNameOrderingComparer()).ToList();
			}
			else
			{
				// The input is copied into a list first, so the order passed to the command is
				// fixed and later changes to the caller's sequence have no effect.
				toProcess = new List<FieldElement>(fieldsInCorrectFieldOrder);
			}
			// The reordering runs as an Algorithmia command named "Set new field order". The
			// second action raises a list reset and a field-indexes-updated notification so that
			// listeners refresh.
			Command<GroupableModelElement>.DoNow(
				() => Fields.SetNewFieldOrder(toProcess),
				() =>
					{
						Fields.RaiseReset();
						Fields.RaiseFieldIndexesUpdated();
					}, "Set new field order");
		}

		/// <summary>
		/// Removes the field element passed in if it's present in one of the lists managed by this element.
		/// </summary>
		/// <param name="toRemove">The field element to remove.</param>
		public void RemoveFieldElement(IFieldElementCore toRemove)
		{
			// Anything that is not a FieldElement cannot be in Fields and is passed to the
			// subclass hook instead.
			FieldElement fieldElement = toRemove as FieldElement;
			if(fieldElement == null)
			{
				// NOT a field element in the Fields list. Check on other containers
				this.RemoveFieldElementFromAdditionalContainers(toRemove);
				return;
			}
			Fields.Remove(fieldElement);
		}

		/// <summary>Serializes this object to the passed in Serializer instance</summary>
		/// <param name="serializer">serializer to use</param>
		public virtual void SerializeToWriter(ISerializer serializer)
		{
			// Attributes must be written before any child element. The XmlWriter rejects
			// attributes once child content has been written, so SerializeAdditionalAttributes
			// must stay ahead of the fields.
			serializer.Writer.WriteStartElement(GetElementNameForXml());
			serializer.Writer.WriteAttributeString("Name", this.Name);
			// Omitted when the group name is empty. Loading then falls back to String.Empty.
			serializer.Writer.WriteOptionalAttributeString("GroupName", this.GroupName);
			serializer.Writer.WriteAttributeString("ObjectID", XmlConvert.ToString(_objectID));
			this.SerializeAdditionalAttributes(serializer);
			_fields.SerializeToWriter(serializer);
			this.SerializeAdditionalData(serializer);
			_outputSettingValues.SerializeToWriter(serializer);
			serializer.Writer.WriteEndElement();		// Root tag
			// Saving is what clears the changed flag. MarkElementAsChanged sets it again on the
			// next tracked change.
			this.IsChanged = false;
		}


		/// <summary>Deserializes data from the xml selected by the passed in reader</summary>
		/// <param name="reader">reader to use</param>
		/// <param name="containingProject">project the element to deserialize is in. Necessary to use the correct converterCore while building the links</param>		
		public virtual void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			try
			{
				_deserializing = true;
				// Must run before the members are replaced. Otherwise the shared handler stays
				// attached to the old Name and GroupName objects and is never attached to the new
				// ones.
				this.UnbindEvents();
				reader.PrepareReaderForFirstRead();
				XmlSourceInfo info = reader.GetXmlSourceInfoForCurrentElement();
				using(var subReader = reader.GetSubtreeReader())
				{
					try
					{
						// Name and GroupName are replaced by new member objects instead of being
						// assigned, so no change events fire for the loaded values. Handlers on
						// the old objects were detached by UnbindEvents above and are attached to
						// the new ones by BindEvents below. Validators set earlier through
						// NameValidatorToUse or CreateValidators are not copied here, so
						// validators must be assigned again after loading.
						_name = new ValidatableMember<string, GroupableModelElementChangeType>("Name", GroupableModelElementChangeType.Name, _loggedErrors, subReader.GetMandatoryAttribute("Name"));
						_groupName = new ValidatableMember<string, GroupableModelElementChangeType>("GroupName", GroupableModelElementChangeType.GroupName, _loggedErrors, 
																									subReader.GetOptionalAttribute("GroupName", s=>s, String.Empty));
						string objectID = subReader.GetAttribute("ObjectID") ?? String.Empty;
						// A missing or empty ObjectID attribute gets a fresh Guid. A malformed
						// value makes XmlConvert throw, and that exception is wrapped below with
						// the element's source location.
						_objectID = String.IsNullOrEmpty(objectID) ? Guid.NewGuid() : XmlConvert.ToGuid(objectID);
						this.DeserializeAdditionalAttributes(subReader, containingProject);
						while(subReader.ReadNext())
						{
							if(subReader.LocalName == _fields.FieldRootNameForXml)
							{
								var originalFactoryFunc = Fields.NewElementFactoryFunc;
								// Fields read from XML are created through the deserialization
								// factory, which builds FieldElements with the extra false
								// argument. The normal factory is put back right after the Fields
								// block.
								Fields.NewElementFactoryFunc = this.DeserializationNewElementFactoryFunc;
								_fields.DeserializeFromReader(subReader, containingProject);
								Fields.NewElementFactoryFunc = originalFactoryFunc;
							}
							else if (subReader.LocalName == "OutputSettingValues")
							{
								_outputSettingValues.DeserializeFromReader(subReader);
							}
							else
							{
								// Every child element other than Fields and OutputSettingValues is
								// passed to the subclass hook, whatever its name.
								this.DeserializeAdditionalData(subReader, containingProject);
							}
						}
					}
					catch(XmlReadException) { throw; }		// rethrow
					catch (Exception ex)
					{
						// Any other failure is wrapped with the position of the element's start
						// tag, captured before the subtree reader was created.
						throw new XmlReadException(ex, info);
					}
				}

				// Attaches the handler to the new Name and GroupName members. It runs even if
				// events were never bound before loading, so a loaded element always reports name
				// changes.
				this.BindEvents();
			}
			finally
			{
				// Cleared even when loading fails, so later changes are tracked again.
				_deserializing = false;
			}
		}

		/// <summary>Gets all fields in this element, non-recursively but including inherited fields if includeInherited is true</summary>
		/// <param name="includeInherited">if true, inherited fields are included.</param>
		/// <returns>List with with all fields</returns>
		/// <remarks>It's up to the caller of this method to filter out identifying or complementing fields from the result, if needed.</remarks>
		public IEnumerable<IFieldElementCore> GetAllFieldsInElement(bool includeInherited)
		{
			return this.GetAllFieldsInElement(includeInherited, true); 
		}
		
		/// <summary>Gets all fields in this element, non-recursively but including inherited fields if includeInherited is true. If this element is a supertype
		/// in an inheritance hierarchy, IdentifyingFields can be included (and will be)</summary>
		/// <param name="includeInherited">if true, inherited fields are included.</param>
		/// <param name="includeIdentifyingFieldsForSubtypes">if true, if this element is a supertype in an inheritance hierarchy, identifying fields for the subtypes are
		/// added to the set of fields returned, if such fields exist</param>
		/// <returns>List with with all fields</returns>
		/// <remarks>It's up to the caller of this method to filter out identifying or complementing fields from the result, if needed.</remarks>
		public virtual IEnumerable<IFieldElementCore> GetAllFieldsInElement(bool includeInherited, bool includeIdentifyingFieldsForSubtypes)
		{
			// get all fields (includes predefined fields) as well as the new fields added and apply the correct ordering: in the correct order.
			return this.Fields.Cast<IFieldElementCore>().ApplyFieldOrdering();

		}


		/// <summary>Gets all mappable fields within this model element, including fields in value-type definitions</summary>
		public IEnumerable<MappableFieldWrapper> GetAllMappableFields()
		{
			return this.GetAllMappableFields(false);
		}


		/// <summary>Gets all the mappable fields within this model element, including fields in value-type definitions, optionally including inherited fields.</summary>
		/// <param name="includeInheritedFields">If true, fields which aren't originally defined in this element, but in one of the supertypes of this element are
		/// also included. Otherwise, only locally defined fields are included.</param>
		public IEnumerable<MappableFieldWrapper> GetAllMappableFields(bool includeInheritedFields)
		{
			// This is an iterator, so nothing runs until it is enumerated. Inherited fields come
			// first, then local fields, then additional fields.
			if(includeInheritedFields)
			{
				foreach(var inheritedField in this.GetInheritedMappableFields())
				{
					yield return inheritedField;
				}
			}
			foreach(var field in this.Fields)
			{
				// A field with no type, or whose type is not a value type definition, is returned
				// as one wrapper of its own.
				if((field.FieldType == null) || (field.FieldType.KindOfType != FieldTypeKind.ValueTypeDefinition))
				{
					yield return new MappableFieldWrapper(field);
				}
				else
				{
					// valuetype definition
					ValueTypeDefinition fieldVtDef = field.FieldType as ValueTypeDefinition;
					if(fieldVtDef == null)
					{
						continue;		// shouldn't be the case
					}
					// A value-typed field is expanded into one wrapper per mappable field of the
					// value type, each paired with the owning field. The owning field itself gets
					// no wrapper.
					foreach(var vtField in fieldVtDef.GetAllMappableFields())
					{
						// wrap the vt field into the field itself
						yield return new MappableFieldWrapper(field, vtField);
					}
				}
			}
			// virtual call at the end to get additional mappable fields e.g. from related model elements which have an eventual relation with this model element.
			foreach(var additionalField in this.GetAdditionalMappableFields(!includeInheritedFields))
			{
				yield return additionalField;
			}
		}


		/// <summary>
		/// Gets all names of the fields and additional names, non recursively.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<string> GetAllNamesInUseByOwnedElements()
		{
			foreach(var field in this.Fields)
			{
				yield return field.Name;
			}
			foreach(var additionalName in this.GetAdditionalNamesInUseByOwnedElements())
			{
				yield return additionalName;
			}
		}

		/// <summary>
		/// Creates a ProjectElementSourceLocationData object.
		/// </summary>
		/// <returns>a new ProjectElementSourceLocationData instance.</returns>
		public virtual SourceLocationData CreateSourceLocationDataObject()
		{
			return new SourceLocationData(SourceLocationDataType.Unknown);
		}

		/// <summary>
		/// If defined returns the settings for 'Additional Interfaces' for this element, for the passed framework holder, with all macros resolved. If not defined, 
		/// return an empty sequence.
		/// </summary>
		/// <param name="frameworkHolder">Holder for the target framework settings</param>
		/// <returns>
		/// List of strings with the complete interface declarations
		/// </returns>
		public virtual IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
		{
			return ApplicationUtils.ConvertNameMacrosToRealValues(_outputSettingValues.GetRealAdditionalInterfaces(frameworkHolder),
																	this.GroupName, this.Name, this.FullName, String.Empty);
		}

		/// <summary>
		/// If defined returns the settings for 'Additional Namespaces' for this element, for the passed framework holder, with all macros resolved. If not defined, 
		/// return an empty sequence.
		/// </summary>
		/// <param name="frameworkHolder">Holder for the target framework settings</param>
		/// <returns>
		/// List of strings with the namespaces to include into the using declaration using newlines as delimiters
		/// </returns>
		public virtual IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
		{
			return ApplicationUtils.ConvertNameMacrosToRealValues(_outputSettingValues.GetRealAdditionalNamespaces(frameworkHolder),
																	this.GroupName, this.Name, this.FullName, String.Empty);
		}

		/// <summary>
		/// If defined returns the settings for 'Attributes' for this element, for the passed framework holder, with all macros resolved. If not defined, 
		/// return an empty sequence.
		/// </summary>
		/// <param name="frameworkHolder">Holder for the target framework settings</param>
		/// <returns>
		/// List of strings with the attributes to use
		/// </returns>
		public virtual IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
		{
			return ApplicationUtils.ConvertNameMacrosToRealValues(_outputSettingValues.GetRealAttributes(frameworkHolder),
																	this.GroupName, this.Name, this.FullName, String.Empty);
		}

		/// <summary>
		/// Gets the passed in setting, as string and resolves all macros embedded
		/// </summary>
		/// <param name="settingName">Name of the setting</param>
		/// <param name="frameworkHolder">Holder for the target framework settings</param>
		/// <returns>setting value or null if not found.</returns>
		public virtual string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
		{
			// A setting that isn't found is treated as an empty string before macros are resolved.
			return ApplicationUtils.ConvertNameMacrosToRealValuesForString(_outputSettingValues.GetRealStringSettingValue(settingName, frameworkHolder) ?? String.Empty,
								this.GroupName, this.Name, this.FullName, String.Empty);
		}
		

		/// <summary>
		/// Default implementation. Returns false. Element types which support inheritance should override this method and determine if the given fields can be moved.
		/// </summary>
		/// <param name="fields">field set to check</param>
		/// <returns>True if these fields can be bounced back to local fields</returns>
		public virtual bool CheckIfFieldsCanBeMovedToSuperSubType(List<FieldElement> fields)
		{
			return false;
		}

		/// <summary>
		/// Default implementation. Returns false. Element types which can be converted to a field type should override this method and determine if the given fields can be converted.
		/// </summary>
		/// <param name="fields">field set to check</param>
		/// <returns>True if these fields can be bounced back to local fields</returns>
		public virtual bool CheckIfFieldsCanBeBouncedToLocalFields(List<FieldElement> fields)
		{
			return false;
		}

		/// <summary>
		/// Default implementation. Returns false.Element types which can be converted to a value type should override this method and determine if the given fields can be converted.
		/// </summary>
		/// <param name="fields">field set to check</param>
		/// <returns>True if these fields can be converted to a valuetype</returns>
		public virtual bool CheckIfFieldsCanBeConvertedToValueType(List<FieldElement> fields)
		{
			return false;
		}

		/// <summary>Populates this element with the data provided in the fieldsToMap parameter which are poco methodNames. The result is a fully initialized
		/// groupable model element with root layer data. If you upgraded an existing object, you'll have to run a Reset()</summary>
		/// <param name="fieldsToMap">Fields to map on the new element.</param>
		/// <param name="mapping">Mapping object to store the fieldmappings in</param>
		/// <param name="givenNames">names already in use</param>
		/// <param name="typeShortcutsPerType">dictionary with link from type to type shortcut, which is used as it's own type. Needed to perform backmappings so
		/// optimized linq providers can map expressions using UDT's found in the database (which re-use for example array). As this lookup needs to be fast,
		/// we can't use the framework settings object for this which is configured in C# code.</param>
		/// <param name="mapFKFields">if set to true, field from related tables are mapped as well, otherwise they are skipped</param>
		public void PopulateAndMap(IEnumerable<IProjectElementFieldMapTargetElement> fieldsToMap, GroupableModelElementMapping mapping, HashSet<string> givenNames,
								   MultiValueDictionary<Type, TypeShortcut> typeShortcutsPerType, bool mapFKFields)
		{
			foreach(var targetField in fieldsToMap)
			{
				CreateAndMapField(targetField, this.ContainingProject, givenNames, typeShortcutsPerType, mapping, mapFKFields);
			}
		}

		///<summary>Returns the element name, to be used for e.g. error reporting</summary>
		///<returns></returns>
		public virtual string GetElementNameForErrorReporting()
		{
			return "GroupableModelElement";
		}
		#endregion
		#region Class Property Definitions

		/// <summary>Gets or sets the name of the element. Validator can be set with NameValidatorToUse property</summary>
		[AllowInFilter(1)]
		[AllowInSettingRule("Name")]
		public string Name
		{
			get { return _name.MemberValue; }
			set { _name.MemberValue = value; }
		}

		/// <summary>Gets or sets the name of the group this entity resides in.</summary>
		[AllowInFilter(0)]
		[AllowInSettingRule("Group name")]
		public string GroupName
		{
			get { return _groupName.MemberValue; }
			set { _groupName.MemberValue = value; }
		}

		/// <summary>Gets or sets the field list.</summary>
		/// <value>The fields.</value>
		public FieldList<FieldElement> Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Gets the field count.
		/// </summary>
		[AllowInSettingRule("Field count")]
		public int FieldCount
		{
			get { return this.Fields.Count; }
		}

		/// <summary>
		/// Gets the target element type of the fields of this element (normal fields for entities, value type fields for value types, ...), 
		/// used when creating a new field for this element.
		/// </summary>
		internal FrameworkSettingTargetElementType FieldsTargetElementType
		{
			get { return _fieldsTargetElementType; }
		}


		/// <summary>Gets the full name.</summary>
		/// <value>The full name.</value>
		public string FullName
		{
			get
			{
				// Uses GroupName.Length, so GroupName must not be null. With group "Sales" and
				// name "Customer" this gives "Sales.Customer", and with an empty group just
				// "Customer".
				return this.GroupName.Length <= 0 ? this.Name : String.Format("{0}.{1}", this.GroupName, this.Name);
			}
		}
		
		/// <summary>
		/// Gets the full name, as Xml, i.e. GroupName:Name
		/// </summary>
		public string FullNameForXml
		{
			// The separator is always written: an empty group gives ":Customer".
			get { return String.Format("{0}:{1}", this.GroupName, this.Name); }
		}

		/// <summary>Gets or sets a value indicating whether this instance is changed.</summary>
		public bool IsChanged
		{
			get { return _isChanged; }
			set { _isChanged = value; }
		}

		/// <summary>Gets or sets the name validator to use if the validator from the parent doesn't need to be used. This can be used to set a project unique validator for entity names.
		/// If the value set is null, the validator isn't used</summary>
		/// <value>The name validator to use.</value>
		public IValidator<string> NameValidatorToUse
		{
			get { return _name.ValidatorToUse; }
			set { _name.ValidatorToUse = value; }
		}

		/// <summary>Gets the public name of the member last changed</summary>
		public string LastChangedProperty
		{
			get {  return _lastChangedProperty; }
		}

		/// <summary>Gets the output setting values.</summary>
		/// <value>The default.</value>
		public OutputSettingValuesContainer OutputSettingValues
		{
			get { return _outputSettingValues; }
		}

		/// <summary>Gets the target element type for this instance</summary>
		public FrameworkSettingTargetElementType TargetElementType
		{
			get { return _outputSettingValues.ForTargetElementType; }
		}

		string IOutputSettingValuesTarget.TargetName
		{
			get { return this.Name; }
		}


		/// <summary>Gets or sets the unique object id of this object instance. This ID is set during object construction. Don't change it.</summary>
		public Guid ObjectID
		{
			get { return _objectID; }
			set { _objectID = value; }
		}
		
		/// <summary>
		/// Gets or sets a bool which if set to true, suppresses events being raised.
		/// </summary>
		protected internal bool SuppressEvents
		{
			get { return _suppressEvents.MemberValue; }
			set { _suppressEvents.MemberValue = value;}
		}

		#endregion
		#region Class Property Definitions (Explicit Interface)
		/// <summary>Gets an error message indicating what is wrong with this object.</summary>
		public string Error
		{
			get { return _loggedErrors.Error; }
		}


		/// <summary>Gets the error message for the property with the given name.</summary>
		public string this[string columnName]
		{
			get { return _loggedErrors[columnName]; }
		}


		/// <summary>
		/// If the names of fields are already in use in the passed in list because of refreshing, these fields are renamed to have unique names and new nodes
		/// are added to the passed in parentLogNode.
		/// </summary>
		void IGroupableElement.FixDuplicateNamesAfterRefresh(LogNode parentLogNode)
		{
			this.PerformFixDuplicateNamesAfterRefresh(parentLogNode);
		}

		/// <summary>
		/// Gets the element type name.
		/// </summary>
		string IGroupableElement.ElementTypeName
		{
			get { return this.GetElementNameForErrorReporting(); }
		}
		
		/// <summary>
		/// Gets the type of the element.
		/// </summary>
		FrameworkSettingTargetElementType IGroupableElement.ElementType
		{
			get { return this.TargetElementType; }
		}
		#endregion
		#region Class Property Definitions (Internal)
		/// <summary>Gets or sets the function to create a model element for deserialization. Specialized in subclasses if necessary. Set to the normal func after
		/// deserialization to restore to the original state.</summary>
		protected internal virtual Func<FieldElement> DeserializationNewElementFactoryFunc
		{
			get 
			{ 
				// This factory passes false where the normal factory in the constructor passes no
				// such argument.
				return () => new FieldElement(this, _fieldsTargetElementType, false);		// don't add phantom
			}
		}
		
		/// <summary>Gets or sets the containing project of this element.</summary>
		protected internal virtual Project ContainingProject { get; set; }

		/// <summary>Gets or sets a bool which if set to true, suppresses events being raised.</summary>
		bool ISuppressableEventsSupporter.SuppressEvents
		{
			get { return this.SuppressEvents; }
			set { this.SuppressEvents = value;}
		}
		
		/// <summary>Gets or sets a bool which if set to true, suppresses events being raised. Can be used to supress event notifications while deserializing</summary>
		internal bool Deserializing
		{
			get { return _deserializing; }
			set	{ _deserializing = value; }
		}
		#endregion


		#region Class Event Handlers
		private void BindEvents()
		{
			// Guarded by _eventsBound so repeated calls don't attach the handlers twice.
			if(!_eventsBound)
			{
				_name.ValueChanged += _sharedStringMemberValueChanged;
				_groupName.ValueChanged += _sharedStringMemberValueChanged;
				this.Fields.BindEventHandlers();
				_eventsBound = true;
			}
		}

		private void UnbindEvents()
		{
			if(_eventsBound)
			{
				// Name and GroupName are both replaced together during deserialization, so
				// checking Name covers both.
				if(_name != null)
				{
					_name.ValueChanged -= _sharedStringMemberValueChanged;
					_groupName.ValueChanged -= _sharedStringMemberValueChanged;
					this.Fields.UnbindEventHandlers();
				}
				_eventsBound = false;
			}
		}
		
		/// <summary>Called when the fields list has items added or other operations.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		private void ListHasChanged(object sender, ListChangedEventArgs e)
		{
			this.HandleFieldsListChanged(e);
		}

		/// <summary>Called when a change occurs in a field in the field list.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		void _fields_FieldInListChanged(object sender, ElementInListChangedEventArgs<FieldElementChangeType, FieldElement> e)
		{
			this.HandleFieldInFieldsChanged(e);
		}

		/// <summary>Called when a field is removed from the field list.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		void _fields_ElementRemoved(object sender, CollectionElementRemovedEventArgs<FieldElement> e)
		{
			this.HandleFieldRemoved(e);
		}

		/// <summary>
		/// Called when the fields have had their indexes updated.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void _fields_FieldIndexesUpdated(object sender, EventArgs e)
		{
			this.HandleFieldIndexesUpdated();
		}
		#endregion


		#region Class Member Methods


		/// <summary>
		/// Populates and maps the passed in target element. Element level field names and namespaces are copied and custom properties are merged. Root 
		/// object should call this method recursively and also call phase 2 of the initialization for its objects.
		/// </summary>
		/// <param name="mapping">Mapping object to store the fieldmappings in</param>
		/// <param name="target">Target element to map the current model element to</param>
		/// <param name="typeShortcutsPerType">dictionary with link from type to all type shortcuts for 1 specific type, which is used as it's own type. Needed to perform backmappings 
		/// so optimized linq providers can map expressions using UDT's found in the database. As this lookup needs to be fast, we can't use the framework settings 
		/// object for this which is configured in C# code.</param>
		/// <param name="mapFKFields">if set to true, field from related tables are mapped as well, otherwise they are skipped</param>
		internal void PopulateAndMap(GroupableModelElementMapping mapping, IProjectElementMapTargetElement target, MultiValueDictionary<Type, TypeShortcut> typeShortcutsPerType, bool mapFKFields)
		{
			// Starts empty for every call. Only names created during this call are checked for
			// collisions, not the names of fields already in Fields.
			var namesAlreadyInUse = new HashSet<string>();
			this.PopulateAndMap(target.Fields.Cast<IProjectElementFieldMapTargetElement>(), mapping, namesAlreadyInUse, typeShortcutsPerType, mapFKFields);
			// Custom properties from the database object are merged only when the project is set
			// to retrieve them, and the same rule applies per field below.
			if(this.ContainingProject.Properties.RetrieveDBCustomProperties)
			{
				_outputSettingValues.CustomProperties.MergeCustomProperties(target.CustomProperties);
			}
		}
		

		/// <summary>Creates the and map field.</summary>
		/// <param name="targetField">The target field.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="namesAlreadyInUse">The names already in use.</param>
		/// <param name="typeShortcutsPerType">dictionary with link from type to all type shortcuts for 1 specific type, which is used as it's own type. Needed to perform backmappings 
		/// so optimized linq providers can map expressions using UDT's found in the database. As this lookup needs to be fast, we can't use the framework settings 
		/// object for this which is configured in C# code.</param>
		/// <param name="mapping">The mapping.</param>
		/// <param name="mapFKFields">if set to true, field from related tables are mapped as well, otherwise they are skipped</param>
		/// <returns>Newly created field element</returns>
		internal IFieldElementCore CreateAndMapField(IProjectElementFieldMapTargetElement targetField, Project containingProject, 
													 HashSet<string> namesAlreadyInUse, MultiValueDictionary<Type, TypeShortcut> typeShortcutsPerType, GroupableModelElementMapping mapping, bool mapFKFields)
		{
			// FK columns yield no field when mapFKFields is false. Callers get null back, and the
			// public PopulateAndMap ignores the result.
			if(targetField.IsForeignKey && !mapFKFields)
			{
				return null;
			}
			ProjectProperties properties = containingProject.Properties;
			// strip the fields in the targetElement
			string fieldName = targetField.FieldName.StripName(this.GetFieldNameStripPattern(properties)).MakeCLSCompliantName(properties.Abbreviations,
						true, properties.MakeElementNamePascalCasing, properties.RemoveUnderscoresFromElementName);
			// Collisions are checked case-sensitively here, unlike the duplicate fix after
			// refresh. Underscores are appended until the name is free, e.g. "Order" in use gives
			// "Order_", then "Order__".
			while(namesAlreadyInUse.Contains(fieldName))
			{
				fieldName += "_";
			}
			// The field type starts as the column's .NET type. When auto-assignment finds a
			// matching type conversion, it is replaced by the converter's core type, and the
			// converter is stored in the mapping.
			Type netType = targetField.TypeDefinition.DBTypeAsNETType;
			TypeConverterDefinition converterToUse = null;
			// feature: if set to yes, automatically set the converter to use if the type conversion set here defines one for
			// the framework settings type to converterCore type which is used.
			if(containingProject.Properties.AutoAssignTypeConverterToFieldMapping)
			{
				// Passes null as the first argument and takes the first matching conversion for
				// this column type and driver. When none matches, the raw DB type is kept and no
				// converter is set.
				var typeConversionToUse = containingProject.FindMatchingTypeConversion(null, targetField.TypeDefinition, mapping.DriverID);		// just get the first matching type conversion
				if(typeConversionToUse != null)
				{
					netType = typeConversionToUse.ConverterCoreType;
					converterToUse = typeConversionToUse.ConverterToUse;
				}
			}
			// choose type shortcut if available
			var shortcut = (netType == null ? new HashSet<TypeShortcut>() : typeShortcutsPerType.GetValues(netType, true)).FirstOrDefault();
			IFieldType fieldTypeToSet = shortcut;
			var fieldToCreate = this.CreateFieldElement(fieldName, targetField, fieldTypeToSet);
			this.Fields.Add(fieldToCreate);
			mapping.CreateNewFieldMapping(fieldToCreate, targetField, this.ContainingProject, converterToUse);
			// Recorded only after the field has been added and mapped, so later columns in the
			// same run see this name as taken.
			namesAlreadyInUse.Add(fieldName);
			if(containingProject.Properties.RetrieveDBCustomProperties)
			{
				fieldToCreate.OutputSettingValues.CustomProperties.MergeCustomProperties(targetField.CustomProperties);
			}
			return fieldToCreate;
		}

		/// <summary>
		/// Populates the passed in OutputSettingValuesContainer with the output setting values based the defaults set in the passed in parameter, which is of a certain kind.
		/// The parameter value is applicable for the instance it is set into, and that's determined by the passed in Container's target type.
		/// </summary>
		/// <param name="defaultsContainer">The defaults container.</param>
		protected internal virtual void UpdateOutputSettingValuesContainersWithDefaults(OutputSettingValuesContainer defaultsContainer)
		{
			FrameworkSettingTargetElementType setterType = defaultsContainer.ForTargetElementType; 
			// Element-level defaults go to this element's container, and field-level defaults go
			// to every field's container. Defaults for any other target type are ignored here.
			switch(setterType)
			{
				case FrameworkSettingTargetElementType.Entity:
				case FrameworkSettingTargetElementType.ValueType:
				case FrameworkSettingTargetElementType.TypedView:
				case FrameworkSettingTargetElementType.SPCall:
				case FrameworkSettingTargetElementType.TvfCall:
					_outputSettingValues.UpdateContainedDataWithDefaults(defaultsContainer);
					break;
				case FrameworkSettingTargetElementType.NormalField:
				case FrameworkSettingTargetElementType.TypedViewField:
					foreach(var field in _fields)
					{
						field.OutputSettingValues.UpdateContainedDataWithDefaults(defaultsContainer);
					}
					break;
			}
		}


		/// <summary>
		/// Creates and initializes the mapping object to use to store the actual field mappings in.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>mapping object to use in PopulateAndMap method</returns>
		internal virtual GroupableModelElementMapping CreateMappingObjectForThisInstance(string driverID)
		{
			return null;
		}


		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <param name="containingProject">The containing project of this instance</param>
		/// <param name="silentValidation">If true, messages aren't send to the message form</param>
		/// <returns>true if all valid, false otherwise</returns>
		protected internal virtual bool Validate(Project containingProject, bool silentValidation)
		{
			bool valid = true;
			// Works on a copy of the field list. The &= operator does not short-circuit, so every
			// field is validated and reports its errors even after an earlier one fails.
			foreach(FieldElement field in Fields.ToListSafe())
			{
				// When a field's error is selected, the go-to request points at this element's
				// location.
				valid &= field.Validate(() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject()), silentValidation);
			}
			return valid;
		}
		
		/// <summary>Creates the field element to use in the PopulateAndMap method.</summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="targetField">The target field.</param>
		/// <param name="fieldType">the field type, which is either a framework setting element or a valuetype definition</param>
		/// <returns>Element to be added to the Fields collection</returns>
		protected virtual FieldElement CreateFieldElement(string fieldName, IProjectElementFieldMapTargetElement targetField, IFieldType fieldType)
		{
			return new FieldElement(this, fieldName, targetField, fieldType, _fieldsTargetElementType);
		}


		/// <summary>
		/// Virtual method to get the fieldname strip pattern to use for CreateAndMapField.
		/// </summary>
		/// <param name="properties">project properties to use to derive the strip pattern from</param>
		/// <returns>Fieldname strip pattern to use for this element</returns>
		protected virtual string GetFieldNameStripPattern(ProjectProperties properties)
		{
			return String.Empty;
		}
		

		/// <summary>Gets all mappable fields of all the local fields within this model element, including all fields within all value type.
		/// Specialized in descending classes to call base.GetAllMappableFields and add the fields of the inherited element(s), if any.
		/// </summary>
		/// <returns>List with MappableFieldWrappers</returns>
		protected virtual IEnumerable<MappableFieldWrapper> GetInheritedMappableFields()
		{
			return new List<MappableFieldWrapper>();
		}


		/// <summary>Gets the additional mappable fields, which aren't directly part of the element itself, but are related to the element. We need to map the FK
		/// fields as part of relation insert</summary>
		/// <param name="includeIdentifyingFields">if true, includes any additional data which would add inherited fields to the set of mappable fields.</param>
		/// <returns>List with MappableFieldWrappers objects.</returns>
		/// <remarks>default implementation returns empty list.</remarks>
		protected virtual IEnumerable<MappableFieldWrapper> GetAdditionalMappableFields(bool includeIdentifyingFields)
		{
			return new List<MappableFieldWrapper>();
		}


		/// <summary>
		/// Gets the names of any additional objects contained in this object, which also occur in the name space of this object, excluding any fields.
		/// </summary>
		/// <returns></returns>
		protected virtual IEnumerable<string> GetAdditionalNamesInUseByOwnedElements()
		{
			return new List<string>();
		}
		

		/// <summary>
		/// Creates the validators and assigns the validators to the Member objects
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		protected internal virtual void CreateValidators(Project containingProject)
		{
			this.Fields.NameValidatorToUse = new FieldNameValidator(this, containingProject);
			// Field index values are valid only when they are 0 or greater.
			this.Fields.NumericValidatorToUse = new FuncBasedValidator<int>(v => v >= 0);
			_name.ValidatorToUse = new GroupableElementNameValidator(this, containingProject);
			_groupName.ValidatorToUse = new GroupNameValidator(this, containingProject);
		}
		

		/// <summary>
		/// Binds the event handlers. Done by calling BindEvents() 
		/// </summary>
		protected internal virtual void BindEventHandlers()
		{
			this.BindEvents();
		}


		/// <summary>
		/// Unbinds the event handlers. Done by calling UnbindEvents()
		/// </summary>
		protected internal virtual void UnbindEventHandlers()
		{
			this.UnbindEvents();
		}


		/// <summary>
		/// Propagates the validators to loaded objects. This method should be called after deserialization or after creation of loaded objects
		/// the element instance encapsules. The default implementation propagates the validators to the fields.
		/// </summary>
		protected internal virtual void PropagateValidatorsToLoadedObjects()
		{
			this.Fields.PropagateValidatorsToLoadedObjects();
		}
		
		/// <summary>That method should remove the Field Element passed in from any additional container, it's not part of (e.g. lists in the element different from Fields)</summary>
		/// <param name="toRemove">The field to remove.</param>
		protected virtual void RemoveFieldElementFromAdditionalContainers(IFieldElementCore toRemove)
		{}
		

		/// <summary>Method which is called before the element's attributes are read. This method is called from within the main element's subtreereader, so ReadNext()
		/// can be used to process XML inside the main element</summary>
		/// <param name="reader">XmlReader which is ready to read available additional xml.</param>
		/// <param name="containingProject">The containing project.</param>
		protected virtual void DeserializeAdditionalData(XmlReader reader, Project containingProject)
		{}

		/// <summary>Method to serialize additional data before the closing tag is written.</summary>
		protected virtual void SerializeAdditionalData(ISerializer serializer)
		{}

		/// <summary>Method to serialize additional data in attributes.</summary>
		protected virtual void SerializeAdditionalAttributes(ISerializer serializer)
		{}

		/// <summary>Method which is called when extra attributes are available to read. </summary>
		/// <param name="reader">XmlReader which is ready to read the available attributes in the main element.</param>
		/// <param name="containingProject">The containing project.</param>
		protected virtual void DeserializeAdditionalAttributes(XmlReader reader, Project containingProject)
		{}

		/// <summary>Called when a change occurs in a field in the field-list.</summary>
		/// <param name="e">The instance containing the event data.</param>
		protected virtual void HandleFieldInFieldsChanged(ElementInListChangedEventArgs<FieldElementChangeType, FieldElement> e)
		{

		}


		/// <summary>Called when a field is removed from the field-list.</summary>
		/// <param name="e">The instance containing the event data.</param>
		protected virtual void HandleFieldRemoved(CollectionElementRemovedEventArgs<FieldElement> e)
		{

		}
		
		/// <summary>
		/// Handles the field indexes updated.
		/// </summary>
		protected virtual void HandleFieldIndexesUpdated()
		{
			// Field reordering counts as a change to the element, so it sets IsChanged and raises
			// the change events.
			this.MarkElementAsChanged(GroupableModelElementChangeType.FieldIndexes);
		}
		

		/// <summary>Called when [groupable model element changed].</summary>
		/// <param name="typeOfChange">Type of the change.</param>
		protected virtual void OnGroupableModelElementChanged(GroupableModelElementChangeType typeOfChange)
		{
			this.GroupableModelElementChanged.RaiseEvent(this, new ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>(typeOfChange, this));
		}


		/// <summary>
		/// Marks the element as removed.
		/// </summary>
		protected internal virtual void MarkElementAsRemoved()
		{
			this.HasBeenRemoved.RaiseEvent(this);
		}


		/// <summary>
		/// Marks the element as changed.
		/// </summary>
		/// <param name="typeOfChange">Type of the change.</param>
		protected internal virtual void MarkElementAsChanged(GroupableModelElementChangeType typeOfChange)
		{
			// No change tracking or notifications while loading or while events are suppressed.
			// Changes made in those states are not reported afterwards either.
			if(_deserializing || this.SuppressEvents)
			{
				return;
			}
			// A change to the inheritance hierarchy still raises all events but does not set
			// IsChanged, so it alone does not make the element need saving.
			if(typeOfChange != GroupableModelElementChangeType.InheritanceHierarchy)
			{
				this.IsChanged = true;
			}

			// Order of notification: the typed GroupableModelElementChanged event first, then
			// PropertyChanged for the affected properties, then HasBeenChanged last.
			this.OnGroupableModelElementChanged(typeOfChange);
			switch (typeOfChange)
			{
				case GroupableModelElementChangeType.GroupName:
					this.OnPropertyChanged("GroupName");
					this.OnPropertyChanged("FullName");
					break;
				case GroupableModelElementChangeType.Name:
					this.OnPropertyChanged("FullName");
					this.OnPropertyChanged("Name");
					break;
				case GroupableModelElementChangeType.Fields:
					this.OnPropertyChanged("Fields");
					break;
				// Every change type except GroupName, Name and Fields, including FieldIndexes, is
				// passed to HandleUnhandledMarkElementAsChanged for subclasses.
				default:
					this.HandleUnhandledMarkElementAsChanged(typeOfChange);
					break;
			}
			this.HasBeenChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Method which determines if this groupableModelElement, based on it's type, should have field ordering. Default implementation
		/// returns false. Specialize if descending classes should behave differently.
		/// </summary>
		/// <returns>true if this element should have field ordering, false otherwise.</returns>
		protected internal virtual bool DetermineIfElementShouldHaveFieldOrdering()
		{
			return false;
		}		
		

		/// <summary>
		/// Handles the type of the unhandled group type mark element as changed.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		protected virtual void HandleUnhandledMarkElementAsChanged(GroupableModelElementChangeType typeOfChange)
		{
		}
		

		/// <summary>Raises the PropertyChanged event.</summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			// Matches MarkElementAsChanged: no property notifications while loading.
			// LastChangedProperty is not updated then either.
			if(_deserializing)
			{
				return;
			}
			_lastChangedProperty = propertyName;
			this.PropertyChanged.RaiseEvent(this, propertyName);
		}

		/// <summary>Called when [fields list has changed].</summary>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		protected virtual void HandleFieldsListChanged(ListChangedEventArgs e)
		{
			this.MarkElementAsChanged(GroupableModelElementChangeType.Fields);
		}

		/// <summary>
		/// Gets the name of the root element for Xml. Must be overriden in subclasses.
		/// </summary>
		/// <returns></returns>
		protected internal virtual string GetElementNameForXml()
		{
			return "GroupableModelElement";
		}


		/// <summary>
		/// Called by the FixDuplicateNamesAfterRefresh method. Implement in descending classes. Default implementation works on the fieldelements of the
		/// descendent class. If the names of fields are already in use in the passed in list because of refreshing, these fields are renamed to have unique names
		/// and new nodes are added to the passed in parentLogNode.
		/// </summary>
		protected virtual void PerformFixDuplicateNamesAfterRefresh(LogNode parentLogNode)
		{
			// Duplicates are matched on the lower-invariant name, so "Id", "ID" and "id" collide.
			// The first field keeps its name. Each later field gets underscores until its lowered
			// name is free: "Id", "ID_", "id__". The renamed field keeps its own casing.
			HashSet<string> namesInUse = new HashSet<string>();
			var fieldsToCheck = this.Fields.Cast<IFieldElementCore>();
			bool oldSuppress = this.SuppressEvents;
			// Renames run with events suppressed so each one doesn't mark the element changed. The
			// previous flag value is restored afterwards rather than forced to false, so an outer
			// suppression stays in effect.
			this.SuppressEvents = true;
			foreach(var field in fieldsToCheck)
			{
				string fieldName = field.Name.ToLowerInvariant();
				string nameSuffix = String.Empty;
				while(namesInUse.Contains(fieldName+nameSuffix))
				{
					nameSuffix += "_";
				}
				if(nameSuffix.Length > 0)
				{
					var logNodeForRenamedField = new LogNode("Field '{0}.{1}' has been renamed to '{2}' because its name was already in use by another element in its containing element".AsFormatted(FullName, field.Name, field.Name+nameSuffix), LogNodeType.Warning);
					parentLogNode.Nodes.Add(Guid.NewGuid(), logNodeForRenamedField);
					field.Name = field.Name + nameSuffix;
				}
				// The suffixed name is recorded, not the original, so a third duplicate moves on
				// to two underscores.
				namesInUse.Add(fieldName + nameSuffix);
			}
			this.SuppressEvents = oldSuppress;
		}
		
		/// <summary>
		/// Reference handling event handler
		/// </summary>
		/// <typeparam name="TValue">value type of shared member</typeparam>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MemberChangedEventArgs{GroupableModelElementChangeType,TValue}"/> instance containing the event data.</param>
		protected void _member_ValueChanged<TValue>(object sender, MemberChangedEventArgs<GroupableModelElementChangeType, TValue> e)
		{
			// Generic counterpart of the string handler, for other member types. It only marks the
			// element changed and raises no ContainedStringPropertyChanged event.
			this.MarkElementAsChanged(e.TypeOfChange);
		}

		/// <summary>
		/// Specialized event handler for strings. Used to be able to raise the contained string property changed event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		protected void _member_ValueChangedString(object sender, MemberChangedEventArgs<GroupableModelElementChangeType, string> e)
		{
			this.MarkElementAsChanged(e.TypeOfChange);
			this.ContainedStringPropertyChanged.RaiseEvent(this, e);
		}
		#endregion
	}
}
#pragma warning restore 1591
