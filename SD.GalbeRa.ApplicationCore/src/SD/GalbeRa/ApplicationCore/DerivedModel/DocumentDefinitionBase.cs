using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using ExtensionMethods = BRINENOR.Tools.Algorithmia.GeneralDataStructures.ExtensionMethods;
using System.Text;
using ApplicationUtils = SD.GalbeRa.ApplicationCore.ApplicationUtils;
using ErrorContainer = BRINENOR.Tools.Algorithmia.GeneralDataStructures.ErrorContainer;
using IFieldElementCore = SD.GalbeRa.ApplicationCore.IFieldElementCore;
using IValidator = SD.GalbeRa.Core.IValidator<System.String>;
using MemberChangedEventArgs = BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<SD.GalbeRa.ApplicationCore.GroupableModelElementChangeType, System.String>;
using PropertyFilteringSupport = SD.GalbeRa.Core.Attributes.FilterPropertiesAttribute;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Base class for derived model elements: 'documents'. Provides core functionality for all derived models documents.
	/// </summary>
	[PropertyFilteringSupport]
	public abstract class DocumentDefinitionBase : ISerializableToXml, INotifyPropertyChanged, INotifyAsChanged, INotifyAsRemoved, IDataErrorInfo, IOutputSettingValuesTarget
	{
		#region Class Member Declarations
		private ReferencedElement _rootElement;
		private DocumentFieldDefinitionList _fields;
		private bool _deserializing, _eventsBound;
		private ValidatableMember<string, DocumentDefinitionChangeType> _name;
		private ErrorContainer _loggedErrors;
		private OutputSettingValuesContainer _outputSettingValues;
		#endregion


		/// <summary>
		/// Event signaling a change in the definition.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<DocumentDefinitionChangeType, DocumentDefinitionBase>> DocumentDefinitionChanged;
		/// <summary>
		/// Event raised when a property has been changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Event raised when one or more elements have been changed in the purpose tree of this instance.
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;
		/// <summary>
		/// Event raised when this instance has been removed
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		
		
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="rootElement">The root element.</param>
		/// <param name="targetElementType">Type of the target element.</param>
		protected DocumentDefinitionBase(string name, ReferencedElement rootElement, FrameworkSettingTargetElementType targetElementType)
		{
			ArgumentVerifier.CantBeNull(rootElement, nameof(rootElement));
			// Init has to run first, because the name member is given the _loggedErrors container
			// that Init creates.
			Init(targetElementType);
			_name = new ValidatableMember<string, DocumentDefinitionChangeType>(nameof(Name), DocumentDefinitionChangeType.Name, _loggedErrors, name);
			_rootElement = rootElement;
		}
		

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		protected DocumentDefinitionBase(FrameworkSettingTargetElementType targetElementType)
		{
			// This constructor leaves _name and _rootElement null until DeserializeFromReader sets
			// them. Until then the Name getter throws a NullReferenceException.
			Init(targetElementType);
		}


		/// <summary>
		/// Gets the display string for this instance
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			var toReturn = new StringBuilder();
			AppendToStringBuilder(toReturn, 0);
			return toReturn.ToString();
		}
		

		/// <summary>
		/// Clears the errors of this instance
		/// </summary>
		public void ClearErrors()
		{
			_loggedErrors.ClearErrors();
		}


		/// <summary>
		/// Determines whether the field given is also already present in the Fields list.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <returns>
		///   <b>true</b> if [contains same field] [the specified field]; otherwise, <b>false</b>.
		/// </returns>
		public bool ContainsSameField(DocumentFieldDefinition field)
		{
			// A null field never counts as present. Duplicates are detected by source, so two
			// distinct field instances with the same source are treated as the same field.
			return (field != null && _fields.Any(f => f.Source.IsSame(field.Source)));
		}


		/// <summary>
		/// Adds the specified field to the fields collection.
		/// </summary>
		/// <param name="field">The field.</param>
		public void AddField(DocumentFieldDefinition field)
		{
			// A null field is ignored silently, while a field whose source is already present
			// throws an exception.
			if(field == null)
			{
				return;
			}
			if(ContainsSameField(field))
			{
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), "There's already a field with the same source part of fields.");
			}
			_fields.Add(field);
		}
		
		
		/// <summary>
		/// Removes the specified field from the fields collection.
		/// </summary>
		/// <param name="field">The field.</param>
		public void RemoveField(DocumentFieldDefinition field)
		{
			_fields.Remove(field);
		}


		/// <summary>
		/// Gets the fields of the complete tree, flattened.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<DocumentFieldDefinition> GetFieldsOfCompleteTree()
		{
			// The walk is depth-first: each field comes before the fields of its embedded
			// document, and a document's additional fields come after all of its listed fields.
			// Nested embedded documents yield their own additional fields in the same way.
			foreach(var field in this.Fields)
			{
				yield return field;
				if(field.Source is EmbeddedDocumentDefinition embeddedDoc)
				{
					foreach(var innerField in embeddedDoc.GetFieldsOfCompleteTree())
					{
						yield return innerField;
					}
				}
			}
			foreach(var additionalField in GetAdditionalFields())
			{
				yield return additionalField;
			}
		}


		/// <summary>
		/// Updates the document shape of the specified document with the contents of this definition. The structure of this definition will be mimicked in the toUpdate definition, if
		/// fields are no longer existing, they will be removed, new ones will be created if not already part of that definition.
		/// </summary>
		/// <param name="toUpdate">The document to update.</param>
		/// <param name="currentFieldsOfToUpdate">The current fields of the updatable container.</param>
		public void UpdateDocumentShapeWithThisDocsContents(DocumentDefinitionBase toUpdate, List<DocumentFieldDefinition> currentFieldsOfToUpdate)
		{
			if(toUpdate == null)
			{
				return;
			}

			foreach(var field in this.Fields)
			{
				// Matching is by source (IsSame), not by instance. The same list is handed
				// unchanged to nested documents below, so it must also hold the fields of every
				// nested level for their matches to be found.
				var fieldToUpdate = currentFieldsOfToUpdate.FirstOrDefault(f => f.Source.IsSame(field.Source));

				// if it's not found, clone the field to add to document structure, it's a new field. If it's found, we can leave the instance as is: it's a field which we shouldn't
				// change. 
				if(fieldToUpdate == null)
				{
					// new field, clone it and add it.
					toUpdate.AddField(field.Clone());
				}
				else
				{
					// existing field. If the field is an embedded document, update the embedded document with the updates of the child document, they might have changed, though the name
					// of the field should be the same.
					if(field.Source is DocumentDefinitionBase fieldDoc)
					{
						// If the matching field's source isn't a document, the cast yields null
						// and the nested call returns at once.
						fieldDoc.UpdateDocumentShapeWithThisDocsContents(fieldToUpdate.Source as DocumentDefinitionBase, currentFieldsOfToUpdate);
					}
				}
			}
			// perform any container specific work
			PerformAdditionalUpdateDocumentShapeWithThisDocsContents(toUpdate as EmbeddedDocumentDefinition, currentFieldsOfToUpdate);
		}
		

		/// <summary>
		/// Creates the validators this definition uses, if any.
		/// </summary>
		public virtual void CreateValidators()
		{
			// base creates validator for name.
			_name.ValidatorToUse = GetNameValidator();
		}


		/// <summary>
		/// Serializes this instance to the destination specified by the serializer. 
		/// </summary>
		/// <param name="serializer">The serializer which has to process this instance.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// The write order is: the Name attribute, additional attributes, the root element,
			// Fields, additional elements, and then OutputSettingValues. The reader dispatches on
			// element name, but Fields still needs the root element read first.
			serializer.Writer.WriteStartElement("Document");
			serializer.Writer.WriteAttributeString("Name", this.Name);
			SerializeAdditionalAttributes(serializer);
			_rootElement.SerializeToWriter(serializer, "RootEntity", "RootValueType");
			_fields.SerializeToWriter(serializer, this);
			SerializeAdditionalElements(serializer);
			_outputSettingValues.SerializeToWriter(serializer);
			serializer.Writer.WriteEndElement();
		}
		
		
		/// <summary>
		/// Binds the events of this class' contained elements. This method should be called after the instance is fully prepared. If a fully prepared instance
		/// needs an update, first call UnbindEvents().
		/// </summary>
		public void BindEvents()
		{
			// The guard keeps repeated calls from subscribing the handlers twice, which would
			// raise every change event twice.
			if(_eventsBound)
			{
				return;
			}

			_name.ValueChanged += _name_ValueChanged;
			// fields, so we can update all fields if the entity field they're based on changes.
			_fields.ListChanged += _fields_ListChanged;
			_fields.ElementRemoved += _fields_ElementRemoved;
			_fields.BindEvents();
			_rootElement.BindEvents();
			_rootElement.HasBeenChanged += _rootElement_HasBeenChanged;
			_rootElement.HasBeenRemoved += _rootElement_HasBeenRemoved;
			_rootElement.EntityChanged += _rootEntity_EntityChanged;
			_rootElement.ValueTypeChanged += _rootElement_ValueTypeChanged;
			_rootElement.ContainedStringPropertyChanged += _rootElement_ContainedStringPropertyChanged;
			BindAdditionalEvents();
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds the events of this class' contained elements. This method should be called if a fully prepared instance needs an update, called before the update step(s).
		/// Call BindEvents() after the instance is prepared.
		/// </summary>
		public void UnbindEvents()
		{
			// Unbinding when nothing is bound is a no-op, so this can be called at any time, for
			// example at the start of DeserializeFromReader.
			if(!_eventsBound)
			{
				return;
			}

			_name.ValueChanged -= _name_ValueChanged;
			_fields.ListChanged -= _fields_ListChanged;
			_fields.ElementRemoved -= _fields_ElementRemoved;
			_fields.UnbindEvents();
			_rootElement.UnbindEvents();
			_rootElement.HasBeenChanged -= _rootElement_HasBeenChanged;
			_rootElement.HasBeenRemoved -= _rootElement_HasBeenRemoved;
			_rootElement.EntityChanged -= _rootEntity_EntityChanged;
			_rootElement.ValueTypeChanged -= _rootElement_ValueTypeChanged;
			_rootElement.ContainedStringPropertyChanged -= _rootElement_ContainedStringPropertyChanged;
			UnbindAdditionalEvents();
			_eventsBound = false;
		}


		/// <summary>
		/// Deserializes this instance from the reader passed in. 
		/// </summary>
		/// <param name="reader">The input source.</param>
		/// <param name="containingProject">The project this definition will be part of.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		/// <exception cref="ApplicationException">Thrown when an inner element is encountered, but has already been deserialized</exception>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			// first unbind the events, deserialization can fire a lot of events otherwise
			try
			{
				// The flag is raised before anything else so that MarkDocumentAsChanged stays
				// silent for the whole load, including any events fired while unbinding and
				// rebinding. The finally block always lowers it again, but if reading throws,
				// BindEvents below is never reached and the instance stays unbound.
				_deserializing = true;
				UnbindEvents();
				reader.PrepareReaderForFirstRead();
				using(var subReader = reader.GetSubtreeReader())
				{
					// first get all attributes we deserialize ourselves.
					_name = new ValidatableMember<string, DocumentDefinitionChangeType>(nameof(Name), DocumentDefinitionChangeType.Name, _loggedErrors, reader.GetMandatoryAttribute("Name"));
					DeserializeAdditionalAttributes(subReader);

					// now all inner elements.
					while(subReader.ReadNext())
					{
						switch(subReader.Name)
						{
							case "RootEntity":
								DeserializeRootEntity(subReader, containingProject, parentReferencedElement);
								break;
							case "RootValueType":
								DeserializeRootValueType(subReader, containingProject, parentReferencedElement);
								break;
							case "Fields":
								// Fields are resolved against RootElement, so RootEntity or
								// RootValueType has to appear before Fields in the XML, as
								// SerializeToWriter writes them. If they don't, only a warning is
								// dispatched and loading carries on with whatever root is present.
								if(this.RootElement == null || this.RootElement.NoEntity)
								{
									var warning = new WarningMessage(nameof(ReferencedElement) + "." + nameof(DeserializeFromReader), "DZ0031", false, "Derived Element doesn't have a fully specified root element. Fields likely didn't load properly.");
									MessageManagerSingleton.GetInstance().DispatchMessage(warning);
								}
								_fields.DeserializeFromReader(subReader, containingProject, this.RootElement);
								break;
							case "OutputSettingValues":
								_outputSettingValues.DeserializeFromReader(subReader);
								break;
							default:
								// Elements unknown to this class are passed to the subclass hook,
								// which is expected to at least read over them.
								DeserializeAdditionalData(subReader, containingProject, parentReferencedElement);
								break;
						}
					}
				}
				// perform any post deserialization work required.
				PerformPostDeserializationWork();
				// Events are rebound only after the post-deserialization hook, so that work fires
				// no change events. _deserializing is still true at this point.
				BindEvents();
			}
			finally
			{
				_deserializing = false;
			}
		}

		
		/// <summary>
		/// General routine to update the per-element base level OutputSettingValuesContainer instances with the matching default settings, e.g. when adding new settings to a target element.
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <param name="container">The framework settings to process.</param>
		/// <remarks>
		/// Allows for editing framework settings in the UI.
		/// This method is intended to use only by the framework itself as preparation step for the editor.
		/// </remarks>
		internal void UpdateContainedElementsOutputSettingValuesContainerWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container)
		{
			// the routine which is called is based on the type of the target element given. It's the most specific version of the element.

			switch(targetElementType)
			{
				// A root derived element updates only its own container. An embedded one updates
				// its own container and then its nested fields, and the field-level types update
				// only the nested fields. Any other target type does nothing.
				case FrameworkSettingTargetElementType.RootDerivedElement:
					this.OutputSettingValues.UpdateContainedDataWithDefaults(container);
					break;
				case FrameworkSettingTargetElementType.EmbeddedDerivedElement:
					this.OutputSettingValues.UpdateContainedDataWithDefaults(container);
					UpdateOutputSettingValuesContainerOfNestedElementsWithDefaults(targetElementType, container);
					break;
				case FrameworkSettingTargetElementType.DerivedElementFieldScalar:
				case FrameworkSettingTargetElementType.DerivedElementFieldSetOfElements:
				case FrameworkSettingTargetElementType.DerivedElementFieldSingleElement:
					UpdateOutputSettingValuesContainerOfNestedElementsWithDefaults(targetElementType, container);
					break;
			}
		}


		/// <summary>
		/// Determines the source type of a field based on this instance. This is determined by the root entity, in case of a collection the source type is List. Otherwise
		/// the type is specified as unknown.
		/// </summary>
		/// <returns></returns>
		internal DocumentFieldSourceType DetermineSourceType()
		{
			// This assumes the root element references an entity. Any path end cardinality other
			// than single or multi element yields Unknown.
			switch(_rootElement.ReferencedEntity.Path.PathEndCardinality)
			{
				case CardinalityType.SingleElement:
					return DocumentFieldSourceType.Document;
				case CardinalityType.MultiElement:
					return DocumentFieldSourceType.ListOfDocuments;
			}
			return DocumentFieldSourceType.Unknown;
		}


		/// <summary>
		/// Validates this instance
		/// </summary>
		/// <returns></returns>
		protected internal virtual bool Validate()
		{
			var toReturn = true;
			if(this.RootElement == null || this.RootElement.NoEntity)
			{
				toReturn = false;
				// The correction only raises HasBeenRemoved and returns true. Actually removing
				// the document is left to whoever handles that event.
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, $"The Derived Element '{this.FullName}' doesn't have a root element")
					.AddCorrection($"Remove '{Name}' from the project", 1, () =>
					{
						this.RaiseHasBeenRemoved();
						return true;
					}));
			}
			// The &= operator doesn't short-circuit, so every field is validated and dispatches
			// its own messages, even when the root is missing or an earlier field failed.
			foreach(var field in this.Fields.ToListSafe())
			{
				toReturn &= field.Validate();
			}
			return toReturn;
		}



		/// <summary>
		/// Does additional (container specific) work to update the toUpdate document container with respect to the contents of this instance.
		/// </summary>
		/// <param name="toUpdate">The document to update.</param>
		/// <param name="currentFieldsOfToUpdate">The current fields of the updatable container.</param>
		protected virtual void PerformAdditionalUpdateDocumentShapeWithThisDocsContents(EmbeddedDocumentDefinition toUpdate, List<DocumentFieldDefinition> currentFieldsOfToUpdate)
		{
		}


		/// <summary>
		/// Determines the full path to the root document.
		/// </summary>
		/// <returns></returns>
		protected internal virtual string DetermineFullPathToRootDocument()
		{
			// the default implementation returns an empty string as the name of the document itself isn't the full path.
			return string.Empty;
		}
		

		/// <summary>
		/// Gets the name validator to use for the Name member of this instance
		/// </summary>
		/// <returns></returns>
		protected virtual IValidator GetNameValidator()
		{
			// default returns no validator.
			return null;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of this document. The name can be modified by this instance.
		/// </summary>
		[AllowInSettingRule("Name")]
		[AllowInFilter(FilterOptions.Visible)]
		public string Name
		{
			get { return _name.MemberValue; }
			set { _name.MemberValue = value; }
		}
		

		/// <summary>
		/// Gets the cardinality of the element this definition represents. It's determined by the presence of fields containing a list of documents/elements.
		/// </summary>
		public virtual CardinalityType Cardinality
		{
			get
			{
				// Both Unknown and Document map to SingleElement. Only a list of documents is
				// treated as multi element.
				switch(DetermineSourceType())
				{
					case DocumentFieldSourceType.ListOfDocuments:
						return CardinalityType.MultiElement;
					default:
						return CardinalityType.SingleElement;
				}
			}
		}


		/// <summary>
		/// Gets a reference to the root element of this document. This element is the starting point for all fields in this document. Can be modified by this instance.
		/// </summary>
		public ReferencedElement RootElement
		{
			get { return _rootElement; }
		}


		/// <summary>
		/// Gets a string value which describes the root entity, including alias. This can be used for filtering elements.
		/// <remarks>Required for filtering purposes</remarks>
		/// </summary>
		[AllowInFilter(FilterOptions.Hidden)]
		public string ReferencedElementName
		{
			// The result is empty only when no root element has been set, as happens before a
			// parameterless-constructed instance is deserialized.
			get { return _rootElement != null ? _rootElement.ToString() : string.Empty; }
		}


		/// <summary>
		/// Gets the root element's referenced entity's group name
		/// </summary>
		[AllowInSettingRule("Root entity group name")]
		public string RootEntityGroupName
		{
			// There's no null check here, unlike the value type properties below, so this needs a
			// referenced entity.
			get { return _rootElement.ReferencedEntity.Entity.GroupName; }
		}


		/// <summary>
		/// Gets the root element's referenced entity's name
		/// </summary>
		[AllowInSettingRule("Root entity name")]
		public string RootEntityName
		{
			get { return _rootElement.ReferencedEntity.Entity.Name; }
		}

		
		/// <summary>
		/// Gets the root element's referenced valuetype's group name, if a valuetype is referenced
		/// </summary>
		[AllowInSettingRule("Root valuetype group name")]
		public string RootValueTypeGroupName
		{
			// Returns an empty string rather than null when no value type is referenced, so
			// filters and setting rules always get a string.
			get { return _rootElement.ReferencedValueType != null ? _rootElement.ReferencedValueType.ValueType.GroupName : string.Empty; }
		}


		/// <summary>
		/// Gets the root element's referenced valuetype's name, if a valuetype is referenced
		/// </summary>
		[AllowInSettingRule("Root valuetype name")]
		public string RootValueTypeName
		{
			get { return _rootElement.ReferencedValueType != null ? _rootElement.ReferencedValueType.ValueType.Name : string.Empty; }
		}


		/// <summary>
		/// Gets all fields of this document definition.
		/// </summary>
		public IEnumerable<DocumentFieldDefinition> Fields
		{
			get { return _fields; }
		}


		/// <summary>
		/// Gets the instance of the OutputSettingValuesContainer class which contains all user set output settings.
		/// </summary>
		public OutputSettingValuesContainer OutputSettingValues
		{
			get { return _outputSettingValues; }
		}


		/// <summary>
		/// Returns the framework settings level this instance is bound to
		/// </summary>
		public FrameworkSettingTargetElementType TargetElementType
		{
			// The target element type is fixed when Init creates the container and can't change
			// afterwards.
			get { return _outputSettingValues.ForTargetElementType; }
		}


		/// <summary>
		/// Gets the full name of this element.
		/// </summary>
		public virtual string FullName
		{
			// Validation messages use FullName, so subclasses that override this change how those
			// messages identify the document.
			get { return this.Name; }
		}


		/// <summary>
		/// Gets the container name of this element.
		/// </summary>
		public virtual string ContainerName
		{
			get { return string.Empty; }
		}


		/// <summary>
		/// Gets the name this target element type will have in generated output
		/// </summary>
		string IOutputSettingValuesTarget.TargetName
		{
			// Generated output uses the plain Name, even when a subclass overrides FullName.
			get { return this.Name; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is deserializing.
		/// </summary>
		protected bool Deserializing
		{
			get { return _deserializing; }
		}
		#endregion


		#region Class Member Methods
		/// <summary>
		/// Gets a reference to the containing derived model, if set.
		/// </summary>
		/// <returns></returns>
		protected internal abstract DerivedModelDefinition GetContainingDerivedModel();


		/// <summary>
		/// Renames this element if required based on a name change in the contained root element.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		/// <param name="originalValue">Original value of the referenced element property.</param>
		/// <param name="newValue">The new value of the name.</param>
		protected abstract void RenameOurselvesIfRequired(GroupableModelElementChangeType typeOfChange, string originalValue, string newValue);


		/// <summary>
		/// Adds the additional (container specific) interfaces to the base ones returned by this instance.
		/// </summary>
		/// <param name="frameworkHolder">The TargetFrameworkHolder instance which holds the settings to use.</param>
		/// <returns>IEnumerable&lt;string&gt; containing all namespaces for this element for this framework</returns>
		public virtual IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
		{
			// Macros are expanded with an empty first value, followed by this document's Name,
			// FullName and ContainerName. The same order is used by the namespace, attribute and
			// string setting methods.
			return ApplicationUtils.ConvertNameMacrosToRealValues(_outputSettingValues.GetRealAdditionalInterfaces(frameworkHolder), string.Empty, this.Name, this.FullName, this.ContainerName);
		}


		/// <summary>
		/// Adds the additional (container specific) namespaces to the base ones returned by this instance.
		/// </summary>
		/// <param name="frameworkHolder">The TargetFrameworkHolder instance which holds the settings to use.</param>
		/// <returns>IEnumerable&lt;string&gt; containing all namespaces for this element for this framework</returns>
		public virtual IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
		{
			return ApplicationUtils.ConvertNameMacrosToRealValues(_outputSettingValues.GetRealAdditionalNamespaces(frameworkHolder), string.Empty, this.Name, this.FullName, this.ContainerName);
		}
			   

		/// <summary>
		/// Gets all attributes to add to this instance in the generated code.
		/// </summary>
		/// <param name="frameworkHolder">The TargetFrameworkHolder instance which holds the settings to use.</param>
		/// <returns>IEnumerable&lt;string&gt; containing all attributes for this element for this framework</returns>
		public virtual IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
		{
			return ApplicationUtils.ConvertNameMacrosToRealValues(_outputSettingValues.GetRealAttributes(frameworkHolder), string.Empty, this.Name, this.FullName, this.ContainerName);
		}


		/// <summary>
		/// Gets a string value and expands all macro's in it with the values of this instance.
		/// </summary>
		/// <param name="settingName">Name of the setting to retrieve</param>
		/// <param name="frameworkHolder">The TargetFrameworkHolder instance which holds the settings to use.</param>
		/// <returns></returns>
		public virtual string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
		{
			// A missing setting value is turned into an empty string before the macros are
			// expanded, so the result is never null.
			return ApplicationUtils.ConvertNameMacrosToRealValuesForString(_outputSettingValues.GetRealStringSettingValue(settingName, frameworkHolder) ?? string.Empty, string.Empty, this.Name, this.FullName, this.ContainerName);
		}


		/// <summary>
		/// Serializes the additional XML attributes which are written when this instance is written to XML. These attributes are written inside the element started.
		/// </summary>
		/// <param name="serializer">The serializer which has to process this instance.</param>
		protected virtual void SerializeAdditionalAttributes(ISerializer serializer)
		{
		}


		/// <summary>
		/// Serializes the additional XML elements which are written when this instance is written to XML. These elements are written after the RootEntity element.
		/// </summary>
		/// <param name="serializer">The serializer which has to process this instance.</param>
		protected virtual void SerializeAdditionalElements(ISerializer serializer)
		{
		}


		/// <summary>
		/// Deserializes the additional attributes from the current position of the xmlreader passed in. The reader is already positioned on the Document element
		/// and this routine should not change the position of the reader. It can be used to read additional attributes from the Document element.
		/// </summary>
		/// <param name="reader">The input source.</param>
		protected virtual void DeserializeAdditionalAttributes(XmlReader reader)
		{
			// empty by default.
		}


		/// <summary>
		/// Deserializes additional data from the reader passed in. If the reader is positioned on a sub element which is unknown to the base DocumentDefinitionBase object,
		/// this method is called and should at least read over the element. Otherwise it's skipped.
		/// </summary>
		/// <param name="reader">The input source.</param>
		/// <param name="containingProject">The project this definition will be part of.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		protected virtual void DeserializeAdditionalData(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			// empty by default
		}


		/// <summary>
		/// Performs any post deserialization work which is required. Called after deserialization of an element.
		/// </summary>
		protected virtual void PerformPostDeserializationWork()
		{
		}


		/// <summary>
		/// Handles the removal of a field from the fields list. Called when a field is removed from the list.
		/// </summary>
		/// <param name="removedField">The removed field.</param>
		protected virtual void HandleFieldRemoved(DocumentFieldDefinition removedField)
		{
		}


		/// <summary>
		/// Updates the output setting values container of nested elements with defaults. 
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <param name="container">The container.</param>
		/// <remarks>
		/// Called by UpdateContainedElementsOutputSettingValuesContainerWithDefaults().
		/// </remarks>
		protected virtual void UpdateOutputSettingValuesContainerOfNestedElementsWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container)
		{
			foreach(var field in this.Fields)
			{
				field.UpdateContainedElementsOutputSettingValuesContainerWithDefaults(targetElementType, container);
			}
		}


		/// <summary>
		/// Appends this instance to the string builder passed in.
		/// </summary>
		/// <param name="sb">The sb.</param>
		/// <param name="indentLevel">Level of the indent. For fields.</param>
		protected internal virtual void AppendToStringBuilder(StringBuilder sb, int indentLevel)
		{
			// Example: indentLevel 1 with Name "Order" writes a tab, then "D: 'Order'. Root
			// entity: '...'" and a new line. Its fields are written one tab deeper with "F: ", and
			// an embedded document's lines are written two tabs deeper than this document.
			sb.AppendFormat("{0}D: '{1}'. Root entity: '{2}'{3}", new string('\t', indentLevel), this.Name, this.RootElement, Environment.NewLine);
			AppendAdditionalDocElementsToStringBuilder(sb, indentLevel);
			foreach(var field in this.Fields)
			{
				sb.AppendFormat("{0}F: {1}{2}", new string('\t', indentLevel+1), field, Environment.NewLine);
				
				if(field.Source is DocumentDefinitionBase fieldDoc)
				{
					// The nested document is indented two levels deeper, which places its lines
					// below its own field's "F: " line.
					fieldDoc.AppendToStringBuilder(sb, indentLevel + 2);
				}
			}
		}


		/// <summary>
		/// Appends the additional doc elements to string builder.
		/// </summary>
		/// <param name="sb">The sb.</param>
		/// <param name="indentLevel">Level of the indent.</param>
		protected virtual void AppendAdditionalDocElementsToStringBuilder(StringBuilder sb, int indentLevel)
		{
		}


		/// <summary>
		/// Retrieves the additional fields which are not contained in the Fields list. Called when a complete tree is enumerated over fields.
		/// </summary>
		/// <returns></returns>
		protected virtual IEnumerable<DocumentFieldDefinition> GetAdditionalFields()
		{
			// Returns an empty sequence, never null, so GetFieldsOfCompleteTree can iterate it
			// without a check.
			return new DocumentFieldDefinition[] { };
		}


		/// <summary>
		/// Gets the field in the Fields list which is based on the EntityField passed in.
		/// </summary>
		/// <param name="sourceField">The source field.</param>
		/// <returns></returns>
		protected DocumentFieldDefinition GetFieldDerivedFromEntityField(IFieldElementCore sourceField)
		{
			// Fields without a source are skipped. A fresh EntityFieldSource for the root element
			// is built for every comparison, and the first match wins.
			return Fields.FirstOrDefault(f => f.Source != null && f.Source.IsSame(new EntityFieldSource(RootElement, sourceField)));
		}


		/// <summary>
		/// Marks the document as changed and raises changed events.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		protected virtual void MarkDocumentAsChanged(DocumentDefinitionChangeType typeOfChange)
		{
			// While deserializing, no change events of any kind are raised, neither
			// DocumentDefinitionChanged, PropertyChanged nor HasBeenChanged.
			if(_deserializing)
			{
				return;
			}

			this.DocumentDefinitionChanged.RaiseEvent(this, new ElementChangedEventArgs<DocumentDefinitionChangeType, DocumentDefinitionBase>(typeOfChange, this));
			switch(typeOfChange)
			{
				// Both root-related change types are reported under the single property name
				// "RootElement" instead of their own enum names.
				case DocumentDefinitionChangeType.RootElementName:
				case DocumentDefinitionChangeType.RootEntityInheritance:
					// filtering requires this property to be raised when the underlying element changes in relevant ways.
					this.PropertyChanged.RaiseEvent(this, "RootElement");
					break;
				default:
					// The enum value's name doubles as the property name. For example,
					// DocumentDefinitionChangeType.Name raises PropertyChanged for "Name", which
					// matches the Name property.
					this.PropertyChanged.RaiseEvent(this, typeOfChange.ToString());
					break;
			}
			this.HasBeenChanged.RaiseEvent(this);
		}
		
		
		/// <summary>
		/// Handles the fields list changed event.
		/// </summary>
		/// <param name="e">The <see cref="ListChangedEventArgs"/> instance containing the event data.</param>
		protected virtual void HandleFieldsListChanged(ListChangedEventArgs e)
		{
			MarkDocumentAsChanged(DocumentDefinitionChangeType.Fields);
		}


		/// <summary>
		/// Handles the root element's fields changed event. This signals a change to the collection of fields of a valuetype which is represented by the root element, either the valuetype
		/// is switched or changed.
		/// </summary>
		protected virtual void HandleRootElementValueTypeFieldsChanged()
		{
		}
		
		
		/// <summary>
		/// Signals that this instance has been removed
		/// </summary>
		protected void RaiseHasBeenRemoved()
		{
			this.HasBeenRemoved.RaiseEvent(this);
		}
		
		
		/// <summary>
		/// Signals the contained element has changed. This signal should be forwarded to the RootElement instance to contain a triggered event in the process.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		/// <param name="originalValue">The original value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void SignalContainedElementChanged(GroupableModelElementChangeType typeOfChange, string originalValue, string newValue)
		{
		}
		

		/// <summary>
		/// bind any additional processing of events of any embedded definitions held by this instance.
		/// </summary>
		protected virtual void BindAdditionalEvents()
		{
		}


		/// <summary>
		/// unbind any additional processing of events of any embedded element definitinos held by this instance.
		/// </summary>
		protected virtual void UnbindAdditionalEvents()
		{
		}


		/// <summary>
		/// Deserializes the root entity.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The project this definition will be part of.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		private void DeserializeRootEntity(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			// The root element is created lazily here for instances built with the parameterless
			// constructor. RootEntity and RootValueType both fill this one shared instance.
			if(_rootElement == null)
			{
				_rootElement = new ReferencedElement();
			}
			_rootElement.DeserializeRootEntityFromReader(reader, containingProject, parentReferencedElement);
		}


		/// <summary>
		/// Deserializes the root value type.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The project this definition will be part of.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		private void DeserializeRootValueType(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			if(_rootElement == null)
			{
				_rootElement = new ReferencedElement();
			}
			_rootElement.DeserializeRootValueTypeFromReader(reader, containingProject, parentReferencedElement);
		}


		/// <summary>
		/// Performs the members initialization
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		private void Init(FrameworkSettingTargetElementType targetElementType)
		{
			_fields = new DocumentFieldDefinitionList(this);
			_loggedErrors = new ErrorContainer("This Derived Element definition contains one or more errors");
			_outputSettingValues = new OutputSettingValuesContainer(targetElementType) {ContainingElement = this};
		}
		#endregion
		

		#region Class Event handlers
		/// <summary>
		/// Handles the ValueChanged event of the name instance of the ValidatableMember class.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MemberChangedEventArgs{DocumentDefinitionChangeType, String}"/> instance containing the event data.</param>
		private void _name_ValueChanged(object sender, MemberChangedEventArgs<DocumentDefinitionChangeType, string> e)
		{
			MarkDocumentAsChanged(e.TypeOfChange);
		}


		/// <summary>
		/// Handles the ListChanged event of the _fields ctrl.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ListChangedEventArgs"/> instance containing the event data.</param>
		private void _fields_ListChanged(object sender, ListChangedEventArgs e)
		{
			HandleFieldsListChanged(e);
		}


		/// <summary>
		/// Handles the ElementRemoved event of the _fields instance of the DocumentFieldDefinitionCollection class.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="CollectionElementRemovedEventArgs{DocumentFieldDefinition}"/> instance containing the event data.</param>
		private void _fields_ElementRemoved(object sender, CollectionElementRemovedEventArgs<DocumentFieldDefinition> e)
		{
			HandleFieldRemoved(e.InvolvedElement);
		}
		

		/// <summary>
		/// Handles the HasBeenRemoved event of the _rootElement control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _rootElement_HasBeenRemoved(object sender, EventArgs e)
		{
			RaiseHasBeenRemoved();
		}
		

		/// <summary>
		/// Handles the HasBeenChanged event of the _rootElement control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _rootElement_HasBeenChanged(object sender, EventArgs e)
		{
			// A change in the root element is forwarded only as HasBeenChanged.
			// DocumentDefinitionChanged and PropertyChanged are not raised for it.
			this.HasBeenChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Handles the EntityChanged event of the _rootEntity instance.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ElementChangedEventArgs{GroupableModelElementChangeType, EntityDefinition}"/> instance containing the event data.</param>
		private void _rootEntity_EntityChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, EntityDefinition> e)
		{
			// slight mismatch between entity changed events and document changed events: the UI only knows about RootEntity so we signal this here as RootEntity.
			switch(e.TypeOfChange)
			{
				// Entity name and group name changes are both reported as RootElementName. The
				// inheritance changes are reported as RootEntityInheritance, and every other
				// change type is ignored.
				case GroupableModelElementChangeType.Name:
				case GroupableModelElementChangeType.GroupName:
					MarkDocumentAsChanged(DocumentDefinitionChangeType.RootElementName);
					break;
				case GroupableModelElementChangeType.InheritanceHierarchy:
				case GroupableModelElementChangeType.InheritanceType:
					MarkDocumentAsChanged(DocumentDefinitionChangeType.RootEntityInheritance);
					break;
			}
		}


		/// <summary>
		/// Handles the ValueTypeChanged event of the _rootElement control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ElementChangedEventArgs{GroupableModelElementChangeType, ValueTypeDefinition}"/> instance containing the event data.</param>
		private void _rootElement_ValueTypeChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, ValueTypeDefinition> e)
		{
			// slight mismatch between entity changed events and document changed events: the UI only knows about RootEntity so we signal this here as RootEntity.
			switch(e.TypeOfChange)
			{
				case GroupableModelElementChangeType.Name:
				case GroupableModelElementChangeType.GroupName:
					MarkDocumentAsChanged(DocumentDefinitionChangeType.RootElementName);
					break;
				// A change to the value type's fields doesn't mark the document as changed here.
				// It is left entirely to the overridable hook.
				case GroupableModelElementChangeType.Fields:
					HandleRootElementValueTypeFieldsChanged();
					break;
			}
		}
		

		/// <summary>
		/// Handles the ContainedStringPropertyChanged event instance of the ReferencedElement class.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MemberChangedEventArgs"/> instance containing the event data.</param>
		private void _rootElement_ContainedStringPropertyChanged(object sender, MemberChangedEventArgs e)
		{
			// Only navigator and field changes are forwarded to the contained-element hook. Rename
			// handling below still receives every change type.
			if((e.TypeOfChange == GroupableModelElementChangeType.Navigators) || (e.TypeOfChange==GroupableModelElementChangeType.Fields))
			{
				SignalContainedElementChanged(e.TypeOfChange, e.OriginalValue, e.NewValue);
			}

			// check if the derived element should refresh its name based on the new name of the referenced element: if a document with the original name is found
			// we rename it.
			var containingModel = GetContainingDerivedModel();
			// Renaming happens only when this document belongs to a derived model and that model
			// has name syncing turned on. Without a containing model, nothing is renamed.
			if(containingModel != null && containingModel.Settings.SyncDerivedElementNamesWithSourceElementNames)
			{
				RenameOurselvesIfRequired(e.TypeOfChange, e.OriginalValue, e.NewValue);
			}
		}
		#endregion


		#region Class Property Implementations
		/// <summary>
		/// Gets the error text for this element instance
		/// </summary>
		string IDataErrorInfo.Error
		{
			get { return _loggedErrors.Error; }
		}


		/// <summary>
		/// Gets the error text for the specified column / propertyname of this instance
		/// </summary>
		/// <param name="columnName">Name of the column.</param>
		string IDataErrorInfo.this[string columnName]
		{
			// Errors are looked up per property name. The name member logs its errors under
			// "Name", the name given to it when it was created.
			get { return _loggedErrors[columnName]; }
		}
		#endregion
	}
}
