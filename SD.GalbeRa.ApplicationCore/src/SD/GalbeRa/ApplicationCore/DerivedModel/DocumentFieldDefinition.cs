using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Class which represents the definition of a single field in a document.
	/// </summary>
	[FilterProperties]
	public class DocumentFieldDefinition : INotifyAsRemoved, IDataErrorInfo, IOutputSettingValuesTarget
	{
		#region Class Member Declarations
		private IDocumentFieldSource _source;
		private ValidatableMember<string, DocumentFieldDefinitionChangeType> _name;
		/// <summary>
		/// _eventsBound makes BindEvents and UnbindEvents safe to call twice. _deserializing
		/// suppresses change notifications while loading.
		/// </summary>
		private bool _eventsBound, _deserializing;
		private ErrorContainer _loggedErrors;
		private OutputSettingValuesContainer _outputSettingValues;
		private CommandifiedMember<string, GeneralPurposeChangeType> _generatedNameForRenameDetection;
		#endregion
		
		/// <summary>
		/// Occurs when this instance has been removed from its container
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;


		#region Class Constructor
		/// <summary>
		/// CTor. Using this CTor, the field name will be equal to the name of the source element
		/// </summary>
		/// <param name="source">The source.</param>
		public DocumentFieldDefinition(IDocumentFieldSource source)
			: this(source, string.Empty)
		{
		}


		/// <summary>
		/// CTor. Uses the specified name for the field
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="name">The name.</param>
		public DocumentFieldDefinition(IDocumentFieldSource source, string name)
		{
			ArgumentVerifier.CantBeNull(source, nameof(source));

			_source = source;
			// The source gets a back-link to its owning field.
			_source.ContainingField = this;
			// _source has to be assigned before Init, because Init builds the output setting
			// values container from the source type. Init also has to run before _name is created,
			// since _name needs _loggedErrors.
			Init();

			// A null, empty or whitespace-only name falls back to the source's element name.
			var nameToUse = string.IsNullOrWhiteSpace(name) ? _source.ElementName : name;
			_name = new ValidatableMember<string, DocumentFieldDefinitionChangeType>(nameof(Name), DocumentFieldDefinitionChangeType.Name, _loggedErrors, nameToUse);
			// This snapshot of the source's element name is what rename detection compares
			// against. If an explicit name differs from the source name, the field never follows
			// source renames.
			_generatedNameForRenameDetection = new CommandifiedMember<string, GeneralPurposeChangeType>(nameof(_generatedNameForRenameDetection), GeneralPurposeChangeType.None, _source.ElementName ?? string.Empty);
		}


		/// <summary>
		/// Internal ctor for deserialization
		/// </summary>
		internal DocumentFieldDefinition()
		{
			// _source and _name stay null until DeserializeFromReader fills them. BindEvents must
			// not be called before that.
			Init();
		}
		#endregion


		/// <summary>
		/// Returns a string that represents this instance.
		/// </summary>
		/// <returns>the name of this field and the type of its source</returns>
		public override string ToString()
		{
			return string.Format("{0}. Source: {1}", this.Name, (this.Source == null) ? "<null>" : this.Source.SourceElementTypeAsString);
		}


		#region INotify members
		/// <summary>
		/// Sets this instance to removed, via its HasBeenRemoved event and containing list
		/// </summary>
		public void MarkAsRemoved()
		{
			// The event is raised before removal, so handlers still see ContainingList and
			// ContainingDocument.
			HasBeenRemoved.RaiseEvent(this);
			if(ContainingList != null)
			{
				ContainingList.Remove(this);
			}
		}
		#endregion


		/// <summary>
		/// Clones this document field definition. Not for initial creation!
		/// </summary>
		/// <returns>clone of this instance</returns>
		public DocumentFieldDefinition Clone()
		{
			// The clone gets a cloned source, the copied name, a fresh output setting values
			// container and no containing list. Its events are not bound here.
			var toReturn = new DocumentFieldDefinition(this.Source.Clone()) { Name = this.Name };
			return toReturn;
		}


		/// <summary>
		/// Serializes this instance to the writer
		/// </summary>
		/// <param name="serializer">The serializer to use</param>
		/// <param name="activeDocument">The active document, since we have to serialize an EmbeddedDocumentDefinition child to a reference if it's a child of activeDocument which 
		/// references an entity of a subtype of the entity referenced by activeDocument.</param>
		public void SerializeToWriter(ISerializer serializer, DocumentDefinitionBase activeDocument)
		{
			// The element layout here is a Field element with a Name attribute, then the source
			// element, then the settings. It must match what DeserializeFromReader reads.
			serializer.Writer.WriteStartElement("Field");
			serializer.Writer.WriteAttributeString("Name", this.Name);
			// A field without a source writes only its name and its settings.
			if(_source != null)
			{
				_source.SerializeToWriter(serializer, activeDocument);
			}
			_outputSettingValues.SerializeToWriter(serializer);		
			serializer.Writer.WriteEndElement();
		}
		
		
		/// <summary>
		/// Deserializes from the reader
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project, for reference resolution of child elements.</param>
		/// <param name="parentReferencedElement">The parent referenced element, for reference resolution of child elements</param>
		internal void DeserializeFromReader(System.Xml.XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			try
			{
				// While set, MarkFieldAsChanged does nothing, so rebuilding the name and source
				// sends no change notifications.
				_deserializing = true;
				// Handlers are detached from the current name and source before they are replaced.
				// BindEvents then attaches to the new ones, so none stay hooked to stale members.
				this.UnbindEvents();
				// The target element type depends on the source, which is not read yet. Values are
				// parked here under the scalar type and merged once the real container exists.
				var tempContainer = new OutputSettingValuesContainer(FrameworkSettingTargetElementType.DerivedElementFieldScalar) { ContainingElement = this };
				using(var eleReader = reader.GetSubtreeReader())
				{
					_name = new ValidatableMember<string, DocumentFieldDefinitionChangeType>(nameof(Name), DocumentFieldDefinitionChangeType.Name, _loggedErrors, eleReader.GetMandatoryAttribute("Name"));
					while(eleReader.ReadNext())
					{
						// Element names other than these three are skipped. If several source
						// elements appear, the last one read becomes the source.
						switch(reader.LocalName)
						{
							case "EntityField":
								DeserializeEntityFieldSource(eleReader, containingProject, parentReferencedElement);
								break;
							case "Document":
								DeserializeEmbeddedDocument(eleReader, containingProject, parentReferencedElement);
								break;
							case "OutputSettingValues":
								tempContainer.DeserializeFromReader(eleReader);	
								break;
						}
					}
				}
				// BindEvents dereferences _source, so it runs only after the children have been
				// read.
				this.BindEvents();
				
				// create output setting values container now, we can now determine our target element type
				this.CreateOutputSettingValuesContainer();
				_outputSettingValues.MergeContainerWithThis(tempContainer);
				// The rename snapshot is taken from the loaded source's name, or is empty when no
				// source was read.
				_generatedNameForRenameDetection = new CommandifiedMember<string, GeneralPurposeChangeType>(nameof(_generatedNameForRenameDetection), GeneralPurposeChangeType.None, _source?.ElementName ?? string.Empty);
			}
			finally
			{
				// The flag is reset even when reading fails, so later edits still raise change
				// notifications.
				_deserializing = false;
			}
		}


		/// <summary>
		/// Binds member events with local handlers
		/// </summary>
		internal void BindEvents()
		{
			// Without this guard, a second call would subscribe the handlers again and every event
			// would be handled twice.
			if(_eventsBound)
			{
				return;
			}
			_name.ValueChanged += this._name_ValueChanged;
			if(_source != null)
			{
				_source.HasBeenChanged += this._source_HasBeenChanged;
				_source.HasBeenRemoved += this._source_HasBeenRemoved;
				_source.ContainedStringPropertyChanged += this._source_ContainedStringPropertyChanged;
				// The source binds its own inner events as well. UnbindEvents mirrors this call.
				_source.BindEvents();
			}
			
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds member events
		/// </summary>
		internal void UnbindEvents()
		{
			if(!_eventsBound)
			{
				return;
			}

			_name.ValueChanged -= this._name_ValueChanged;			
			if(_source != null)
			{
				_source.HasBeenChanged -= this._source_HasBeenChanged;
				_source.HasBeenRemoved -= this._source_HasBeenRemoved;
				_source.ContainedStringPropertyChanged -= this._source_ContainedStringPropertyChanged;
				_source.UnbindEvents();
			}
			
			_eventsBound = false;
		}


		/// <summary>
		/// Creates the validator objects which hold individual members in different ValidatableMember instances
		/// </summary>
		internal void CreateValidators()
		{
			// The validator is given this field.
			_name.ValidatorToUse = new Validation.DocumentFieldNameValidator(this);
			if(Source != null)
			{
				Source.CreateValidators();
			}
		}


		/// <summary>
		/// Validates this instance and all elements which are within this instance.
		/// </summary>
		/// <returns>true if all validations have succeeded, false otherwise</returns>
		internal bool Validate()
		{
			bool success = true;

			// A field without a source always fails validation. The offered correction removes the
			// field and reports success.
			if(Source == null)
			{
				// no source: error! Auto-correct is simple: remove ourselves.
				success = false;
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true,
						string.Format("The Derived Element Field '{0}' doesn't have source.", this.FullName)).AddCorrection(
						string.Format("Remove '{0}' from the containing Derived Element", this.FullName), 1,
						() => {
							MarkAsRemoved();
							return true;
							}));
			}
			else
			{
				// run validation on embedded docs too
				switch (this.Source)
				{
					case EmbeddedDocumentDefinition emb:
						success &= emb.Validate();
						break;
				}
			}
			return success;
		}

		
		/// <summary>
		/// Updates the contained elements (and child elements) output setting values container with the defaults for the elements which aren't yet overwritten.
		/// </summary>
		/// <param name="targetElementType">The target number of the element.</param>
		/// <param name="container">The container.</param>
		internal void UpdateContainedElementsOutputSettingValuesContainerWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container)
		{
			// For the three field types, both this field's container and the source's are updated.
			// For an embedded derived element only the source's is updated. Any other type changes
			// nothing.
			switch(targetElementType)
			{
				case FrameworkSettingTargetElementType.DerivedElementFieldScalar:
				case FrameworkSettingTargetElementType.DerivedElementFieldSingleElement:
				case FrameworkSettingTargetElementType.DerivedElementFieldSetOfElements:
					_outputSettingValues.UpdateContainedDataWithDefaults(container);
					UpdateSourceOutputSettingValuesContainerWithDefaults(targetElementType, container);
					break;
				case FrameworkSettingTargetElementType.EmbeddedDerivedElement:
					UpdateSourceOutputSettingValuesContainerWithDefaults(targetElementType, container);			// a child scalar element of an embedded derived element is part of the embedded derived element too.
					break;
			}
		}
		
		
		/// <summary>
		/// Updates the source output setting values container with defaults, including its children's
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <param name="container">The container.</param>
		private void UpdateSourceOutputSettingValuesContainerWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container)
		{
			if(this.Source == null)
			{
				return;
			}
			Source.UpdateOutputSettingValuesContainerWithDefaults(targetElementType, container);
		}

		
		/// <summary>
		/// Determines the containing root document for this field, if any.
		/// </summary>
		/// <returns></returns>
		internal RootDocumentDefinition DetermineContainingRootDocument()
		{
			var containingDocument = this.ContainingDocument;
			if(containingDocument == null)
			{
				return null;
			}

			// The chain is followed up through embedded documents until a root document is found.
			// Any other document type yields null.
			switch (containingDocument)
			{
				case RootDocumentDefinition rootDocument:
					return rootDocument;
				case EmbeddedDocumentDefinition embeddedDocument:
					return embeddedDocument.DetermineContainingRootDocument();
			}
			return null;
		}


		/// <summary>
		/// Determines the full path to root document for instance. The path includes self's name.
		/// </summary>
		/// <returns></returns>
		internal string DetermineFullPathToRootDocument()
		{
			if(this.ContainingDocument != null)
			{
				// If the containing document's path is "A.B" and this field is "City", the result
				// is "A.B.City".
				return string.Format("{0}.{1}", this.ContainingDocument.DetermineFullPathToRootDocument(), this.Name);
			}
			else
			{
				return this.Name;
			}
		}

		
		#region Private/protected methods		
		/// <summary>
		/// Deserializes an own source object, an embedded document, from the XmlReader
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project, for reference resolution of child elements.</param>
		/// <param name="parentReferencedElement">The parent referenced element, for reference resolution of child elements</param>
		private void DeserializeEmbeddedDocument(System.Xml.XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			var embeddedDoc = new EmbeddedDocumentDefinition();
			embeddedDoc.DeserializeFromReader(reader, containingProject, parentReferencedElement);
			// The back-link is set after the embedded document has been read. Any previous source
			// is replaced.
			embeddedDoc.ContainingField = this;

			_source = embeddedDoc;
		}


		/// <summary>
		/// Deserializes an own source object, an EntityFieldSource, from the XmlReader
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project, for reference resolution of child elements.</param>
		/// <param name="parentReferencedElement">The parent referenced element, for reference resolution of child elements</param>
		private void DeserializeEntityFieldSource(System.Xml.XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			var entityFieldSource = new EntityFieldSource();
			entityFieldSource.DeserializeFromReader(reader, containingProject, parentReferencedElement);
			// The back-link is set after the entity field source has been read. Any previous
			// source is replaced.
			entityFieldSource.ContainingField = this;

			_source = entityFieldSource;
		}


		/// <summary>
		/// Marks this field as changed
		/// </summary>
		private void MarkFieldAsChanged()
		{
			// Suppressed while deserializing.
			if(_deserializing)
			{
				return;
			}

			EventRedispatcherSingleton.GetInstance().RedispatchDocumentFieldChanged(this);
		}


		/// <summary>
		/// Determines the if can be denormalized.
		/// </summary>
		/// <returns></returns>
		private bool DetermineIfCanBeDenormalized()
		{
			// it can be denormalized if it has a source, the source is an EntityField, the parent is an embedded document, whose source is a document,
			// and the root of the document is subtype of parent of the rootdocument. This last part is determined by checking if a rootdocument is present.
			// if not, the entity of the derived document points to a subypte without having a rootdocument within this derived model definition.
			return !((Source == null) || 
				(Source.SourceType != DocumentFieldSourceType.EntityField) ||
				!(this.ContainingDocument is EmbeddedDocumentDefinition embeddedDocument) ||
				(embeddedDocument.SourceType != DocumentFieldSourceType.Document) ||
				(embeddedDocument.RootElement.ReferencedEntity.Entity.IsSubType &&
					(DetermineContainingRootDocument() == null)));

		}


		/// <summary>
		/// Initializes members
		/// </summary>
		private void Init()
		{
			// This must exist before any ValidatableMember for the name is created, because both
			// constructors and the deserializer pass it in.
			_loggedErrors = new ErrorContainer("This Derived Element Field contains one or more errors");
			// In the deserialization constructor Source is still null here, so this builds a
			// scalar container. It is replaced after the source has been read.
			CreateOutputSettingValuesContainer();
			_generatedNameForRenameDetection = new CommandifiedMember<string, GeneralPurposeChangeType>(nameof(_generatedNameForRenameDetection), GeneralPurposeChangeType.None, string.Empty);
		}
		

		/// <summary>
		/// Creates the output setting values container. Name has to be set already.
		/// </summary>
		private void CreateOutputSettingValuesContainer()
		{
			// determine which type. The container can be updated with defaults later in the codegen process.
			FrameworkSettingTargetElementType targetElementType = FrameworkSettingTargetElementType.DerivedElementFieldScalar;
			// A null source, or a source type not listed below, gives a scalar container.
			if(Source != null)
			{
				switch(Source.SourceType)
				{
					case DocumentFieldSourceType.Document:
						targetElementType = FrameworkSettingTargetElementType.DerivedElementFieldSingleElement;
						break;
					case DocumentFieldSourceType.EntityField:
						targetElementType = FrameworkSettingTargetElementType.DerivedElementFieldScalar;
						break;
					case DocumentFieldSourceType.ListOfDocuments:
						targetElementType = FrameworkSettingTargetElementType.DerivedElementFieldSetOfElements;
						break;
				}
			}
			// This replaces any existing container and drops its values. That is why
			// deserialization reads settings into a temporary container and merges them
			// afterwards.
			_outputSettingValues = new OutputSettingValuesContainer(targetElementType) { ContainingElement = this };
		}


		/// <summary>
		/// Handles the ValueChanged event of the name member.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void _name_ValueChanged(object sender, MemberChangedEventArgs<DocumentFieldDefinitionChangeType, string> e)
		{
			MarkFieldAsChanged();
		}


		/// <summary>
		/// Handles the HasBeenRemoved event of the source.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void _source_HasBeenRemoved(object sender, EventArgs e)
		{
			MarkAsRemoved();
		}


		/// <summary>
		/// Handles the ContainedStringPropertyChanged event of the source. If this field's name is still the generated name and the containing derived model
		/// is set to sync names with source element names, the name is updated to the new source element name.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void _source_ContainedStringPropertyChanged(object sender, MemberChangedEventArgs<IDocumentFieldSourceChangeType, string> e)
		{
			// The name follows the source only while it still equals the last name taken from the
			// source. For example, with source "CustomerId" and field name "CustomerId", renaming
			// the source to "ClientId" renames the field too. If the field was renamed to "Id" by
			// hand, it keeps "Id".
			if(_generatedNameForRenameDetection.MemberValue != this.Name)
			{
				return;
			}
			var containingDerivedModel = this.ContainingDocument.GetContainingDerivedModel();
			// Nothing changes when the field sits in no derived model or the model's sync setting
			// is off. In that case the snapshot stays as it was.
			if((containingDerivedModel == null) || !containingDerivedModel.Settings.SyncDerivedElementNamesWithSourceElementNames)
			{
				return;
			}
			// Setting Name raises ValueChanged, which marks the field as changed. The snapshot is
			// then moved to the new name so the next source rename is followed as well.
			this.Name = _source.ElementName;
			_generatedNameForRenameDetection.MemberValue = this.Name;
		}


		/// <summary>
		/// Handles the HasBeenChanged event of the source.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void _source_HasBeenChanged(object sender, EventArgs e)
		{
			MarkFieldAsChanged();
		}
		#endregion


		#region IDataErrorInfo Members

		/// <summary>
		/// The error message which applies to the object data as a whole
		/// </summary>
		string IDataErrorInfo.Error
		{
			get
			{
				return _loggedErrors.Error;
			}
		}


		/// <summary>
		/// Returns the error message that applies to the specified property of the object data
		/// </summary>
		/// <param name="columnName">Name of the column. Contains names of entity model member names, not database field names.</param>
		/// <returns></returns>
		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				return _loggedErrors[columnName];
			}
		}
		#endregion


		#region IOutputSettingValuesTarget Members

		/// <summary>
		/// Gets a collection with additional interfaces (e.g. "Authored.Interfaces.ILoggable" (without "Implements") or the name of a dependency which holds an interface, or an interface defined in raw code)
		/// for the target .NET framework. Additional interfaces which are generic will be formed into the correct generic types, e.g. ILoggable parameterized for the definition
		/// of this section (so an entity will be ILoggable(Of MyEntityClass))
		/// </summary>
		/// <param name="frameworkHolder">Framework holder, which holds the framework information for the framework to generate code for</param>
		/// <returns>
		/// Returns an enumerable to enumerate the list of additional namespaces for this object.
		/// </returns>
		public IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
		{
			// A new empty list is returned on each call.
			return new List<string>();
		}


		/// <summary>
		/// Gets a collection with additional namespaces (e.g. "System.Linq")
		/// </summary>
		/// <param name="frameworkHolder">Framework holder, which holds the framework information for the framework to generate code for</param>
		/// <returns>Returns an enumerable to enumerate the list of additional namespaces for this object.</returns>
		public IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
		{
			return new List<string>();
		}


		/// <summary>
		/// Gets the collection of attributes (like '[Obsolete]') which should be generated with the target object, from the settings inherited at framework level, target element level or 
		/// the OutputSettingContainer data
		/// </summary>
		/// <param name="frameworkHolder">Framework holder, which holds the framework information for the framework to generate code for</param>
		/// <returns>
		/// Returns an enumerable to enumerate the list of attributes
		/// </returns>
		public IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
		{
			var attributes = _outputSettingValues.GetRealAttributes(frameworkHolder);
			// Name macros are resolved first. Field macros are handled below, depending on the
			// source.
			attributes = ApplicationUtils.ConvertNameMacrosToRealValues(attributes, string.Empty, this.Name, this.FullName, this.ContainingDocumentName);
			
			// Only entity field sources can fill field macros. For every other source they become
			// empty strings.
			if(!(this.Source is EntityFieldSource entityFieldSource))
			{
				// no field: replace the macro's with empty strings
				return ApplicationUtils.ConvertFieldMacrosToEmptyStrings(attributes);
			}

			// This stays empty unless the source field belongs to an EntityDefinition.
			var fkNavigator = string.Empty;
			if(entityFieldSource.SourceField.ContainingElement is EntityDefinition ed)
			{
				fkNavigator = ed.GetFkNavigatorForFirstRelationshipContainingFkField(entityFieldSource.SourceField);
			}
			return ApplicationUtils.ConvertFieldMacrosToRealValues(attributes, fkNavigator, entityFieldSource.SourceField.IsPartOfIdentifyingFields, entityFieldSource.SourceField.IsForeignKeyField,
									entityFieldSource.SourceField.IsOptional, entityFieldSource.SourceField.IsReadOnly, entityFieldSource.SourceField.MaxLength, entityFieldSource.SourceField.Precision,
									entityFieldSource.SourceField.Scale);
		}


		/// <summary>
		/// Gets the real string setting value with the macros in the value already resolved, if the source is a string. If the setting is empty or not found, returned string is empty
		/// </summary>
		/// <param name="settingName">The name of the setting to get the value for</param>
		/// <param name="frameworkHolder">Framework holder, which holds the framework information for the framework to generate code for</param>
		/// <returns>
		/// string
		/// </returns>
		public string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
		{
			// A missing setting value becomes an empty string before macros are resolved, so the
			// result is never null.
			return ApplicationUtils.ConvertNameMacrosToRealValuesForString(_outputSettingValues.GetRealStringSettingValue(settingName, frameworkHolder) ?? string.Empty, string.Empty, 
																		   this.Name, this.FullName, this.ContainingDocumentName);
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the output setting values.
		/// </summary>
		/// <value>The output setting values.</value>
		public OutputSettingValuesContainer OutputSettingValues
		{
			get {return _outputSettingValues;}
		}


		/// <summary>
		/// Gets the type of the target element for this field, used by the codegenerator. Field can be scalar, single element, list or embedded derived element
		/// </summary>
		/// <value>The type of the target element.</value>
		public FrameworkSettingTargetElementType TargetElementType
		{
			// This comes from the container, so it reflects the source type at the time the
			// container was created.
			get { return _outputSettingValues.ForTargetElementType; }
		}


		/// <summary>
		/// Gets the target name.
		/// </summary>
		/// <value>The name of the target.</value>
		string IOutputSettingValuesTarget.TargetName
		{
			get	{ return this.Name;}
		}


		/// <summary>
		/// Gets or sets the containing list.
		/// </summary>
		/// <value>The containing list.</value>
		internal DocumentFieldDefinitionList ContainingList { get; set; }


		/// <summary>
		/// Gets the containing document, if present.
		/// </summary>
		/// <value>The containing document.</value>
		public DocumentDefinitionBase ContainingDocument
		{
			get
			{
				// A field that is not in a list has no containing document.
				if(ContainingList != null)
				{
					return ContainingList.ContainingDocument;
				}
				return null;
			}
		}


		/// <summary>
		/// Gets and sets the name of the field.
		/// </summary>
		/// <value>The name.</value>
		[AllowInFilter(1)]
		[AllowInSettingRule("Name")]
		public string Name
		{
			get {return _name.MemberValue;}
			set {_name.MemberValue = value;}
		}


		/// <summary>
		/// Gets the value indicating whether the source field is optional. Used in setting rules.
		/// </summary>
		/// <value>The source field is optional.</value>
		[AllowInSettingRule("Source field is optional", FrameworkSettingTargetElementType.DerivedElementFieldScalar)]
		public bool SourceFieldIsOptional
		{
			get
			{
				if(!(this.Source is EntityFieldSource entityFieldSource))
				{
					// Sources that are not entity fields report false.
					return false;
				}

				return entityFieldSource.SourceField.IsOptional;
			}
		}

		
		/// <summary>
		/// Gets the value indicating whether the source field is read-only.  Used in setting rules.
		/// </summary>
		/// <value>The source field is read-only.</value>
		[AllowInSettingRule("Source field is read-only", FrameworkSettingTargetElementType.DerivedElementFieldScalar)]
		public bool SourceFieldIsReadOnly
		{
			get
			{
				if(!(this.Source is EntityFieldSource entityFieldSource))
				{
					return false;
				}

				return entityFieldSource.SourceField.IsReadOnly;
			}
		}


		/// <summary>
		/// Gets the length of the source field. Used in setting rules
		/// </summary>
		/// <value>The source field length.</value>
		[AllowInSettingRule("Source field length", FrameworkSettingTargetElementType.DerivedElementFieldScalar)]
		public int SourceFieldLength
		{
			get
			{
				if(!(this.Source is EntityFieldSource entityFieldSource))
				{
					// Sources that are not entity fields report -1.
					return -1;
				}

				return entityFieldSource.SourceField.MaxLength;
			}
		}


		/// <summary>
		/// Gets the type of the source field. Used in setting rules
		/// </summary>
		/// <value>The type of the source field.</value>
		[AllowInSettingRule("Source field type", FrameworkSettingTargetElementType.DerivedElementFieldScalar)]
		public IFieldType SourceFieldType
		{
			get
			{
				if(!(this.Source is EntityFieldSource entityFieldSource))
				{
					// Sources that are not entity fields report null.
					return null;
				}

				return entityFieldSource.SourceField.FieldType;
			}
		}


		/// <summary>
		/// Gets a value indicating whether this field is the ID for this document.
		/// </summary>
		/// <value><c>true</c> if this instance is the ID field; otherwise, <c>false</c>.</value>
		[AllowInSettingRule("Is ID Field", FrameworkSettingTargetElementType.DerivedElementFieldScalar)]
		[AllowInFilter(2)]
		public bool IsIDField
		{
			get
			{
				// Only fields placed directly in a root document can be its ID field. The match is
				// by reference.
				if(!(this.ContainingDocument is RootDocumentDefinition rootDocument))
				{
					return false;
				}

				return rootDocument.IDField == this;
			}
		}


		/// <summary>
		/// Gets the source element of this field.
		/// </summary>
		/// <value>The source.</value>
		public IDocumentFieldSource Source
		{
			get { return _source; }
		}


		/// <summary>
		/// Gets a value indicating whether this instance can be denormalized.
		/// </summary>
		/// <value><c>true</c> if this instance can be denormalized; otherwise, <c>false</c>.</value>
		public bool CanBeDenormalized
		{
			get { return DetermineIfCanBeDenormalized(); }
		}
		
		
		/// <summary>
		/// Gets a value indicating whether this instance is denormalized, e.g. whether it references an entity-reference which isn't the same as the root document entity reference.
		/// We consider a field denormalized when the root document entity reference and the source reference are not the same, i.e. not SourceEntity == RootDocumentEntityReference
		/// </summary>
		/// <value><c>true</c> if this instance is denormalized; otherwise, <c>false</c>.</value>
		public bool IsDenormalized
		{
			get
			{
				// Only entity field sources inside a document with a root element can be
				// denormalized. Everything else reports false.
				if((ContainingDocument == null) || (ContainingDocument.RootElement == null) || (Source == null) || (Source.SourceType != DocumentFieldSourceType.EntityField))
				{
					return false;
				}

				if(!(Source is EntityFieldSource entityFieldSource))
				{
					return false;
				}
				// The field counts as denormalized when its source element is not Equal to the
				// document's root element.
				return !ContainingDocument.RootElement.Equals(entityFieldSource.SourceElement);
			}
		}


		/// <summary>
		/// Gets a value indicating whether this instance's source element has been renamed.
		/// </summary>
		/// <value><c>true</c> if this instance has been renamed; otherwise, <c>false</c>.</value>
		public bool HasBeenRenamed
		{
			// This compares against the source's current name, not the rename snapshot. Without a
			// source it is false.
			get { return (Source != null) && (Name != Source.ElementName); }
		}


		/// <summary>
		/// Gets the full path of this object by iterating over the full path of the parent plus the name of self, in the form of 'Root.List[0].Item'
		/// </summary>
		/// <value>The full name.</value>
		public string FullName
		{
			get
			{
				if(this.ContainingDocument != null)
				{
					// This uses the containing document's Name, not its FullName. With document
					// "Customer" and field "City" it gives "Customer.City".
					return string.Format("{0}.{1}", this.ContainingDocument.Name, this.Name);
				}
				else
				{
					return this.Name;
				}
			}
		}


		/// <summary>
		/// Gets the name of the containing document.
		/// </summary>
		/// <value>The name of the containing document.</value>
		public string ContainingDocumentName
		{
			get
			{
				if(this.ContainingDocument != null)
				{
					// Unlike FullName, this uses the document's FullName.
					return this.ContainingDocument.FullName;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets the name of the containing derived element. Used in the filtering process of settings.
		/// </summary>
		/// <value>The name of the containing derived element.</value>
		[AllowInSettingRule("Containing derived element name")]
		[AllowInFilter(1)]
		public string ContainingDerivedElementName
		{
			get
			{
				return this.ContainingDocumentName;
			}
		}

		
		
		/// <summary>
		/// Gets the full path to root. Used in the filtering process.
		/// </summary>
		/// <value>The full path to root.</value>
		[AllowInFilter(2)]
		public string FullPathToRoot
		{
			get
			{
				return this.DetermineFullPathToRootDocument();
			}
		}
		#endregion
	}
}
