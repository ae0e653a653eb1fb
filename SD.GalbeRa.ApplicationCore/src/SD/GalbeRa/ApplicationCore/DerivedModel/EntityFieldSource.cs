using System;
using System.Linq;
using System.Xml;
using Microsoft.Win32;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Configuration;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Descriptor element for a reference to a field in an entity model element for use in document definitions. A reference is 
	/// the combination of a type reference (ReferencedElement) which describes the combination of entity and/or value type to work with and a field
	/// name which points to a field inside the element found in the ReferencedElement. ReferencedElement can be empty, in that
	/// case it denotes a reference to a project entity or value type instead.
	/// </summary>
	public class EntityFieldSource : IDocumentFieldSource, INotifyAsChanged, INotifyAsRemoved
	{
		#region Events + Class Member Declarations
		private ReferencedElement _sourceElement;
		private IFieldElementCore _sourceField;
		private bool _eventsBound = false;
		
		/// <summary>
		/// Event which will fire when the field's member value object has been changed.
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;

		/// <summary>
		/// Event which will fire when the field's member value object has been removed (via de-serialization by the factory or 
		/// directly).
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;

		/// <summary>
		/// Raised when a string property is changed.
		/// </summary>
		public event EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<IDocumentFieldSourceChangeType, string>> ContainedStringPropertyChanged;


		#endregion


        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="sourceElement">Reference to the type which contains the field which is referenced by sourceField</param>
        /// <param name="sourceField">Field reference to the field inside the type referenced by sourceElement. May not be null</param>
        public EntityFieldSource(ReferencedElement sourceElement, IFieldElementCore sourceField)
		{
			ArgumentVerifier.CantBeNull(sourceElement, "sourceElement");
			ArgumentVerifier.CantBeNull(sourceField, "sourceField");

			_sourceElement = sourceElement;
			_sourceField = sourceField;
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <remarks>Only to be used by the designtime environment. This CTor doesn't initialize fields and the instance MUST
		/// be initialized afterwards by the designer.</remarks>
		internal EntityFieldSource()
		{
		}


		/// <summary>
		/// Clones the current instance
		/// </summary>
		/// <returns>A new EntityFieldSource with the same values as 'this'</returns>
		public IDocumentFieldSource Clone()
		{
            // Only the source element is cloned. The field is shared with the original, and IsSame
            // compares fields by reference, so a clone still counts as the same as its original.
            return new EntityFieldSource(_sourceElement.Clone(), _sourceField);
		}


        /// <summary>
        /// Returns a string representation of the current instance.
        /// </summary>
        /// <returns>If the instance represents a valid field reference, the field name with its container, followed by the path
        /// of the SourceElement if that path is longer than the path of the containing document's root element, otherwise an empty string.</returns>
        public override string ToString()
		{
            // A field is null only when this instance came from the parameterless constructor, or
            // when deserialization could not resolve the field name.
            if(_sourceField == null)
            {
                return string.Empty;
            }

			// Without a containing document there is no root path to compare against, so only the
			// field name is shown.
			if((ContainingField == null) || (ContainingField.ContainingDocument == null))
			{
				return _sourceField.FullNameWithContainer;
			}
			else
			{
				// The path info is presented along with the field name if the source element's path is longer than the
				// path of the document's root element.
				if(ContainingField.ContainingDocument.RootElement.CombinedPathLength < SourceElement.CombinedPathLength)
				{
                    // For example, with a root path length of 1 and a source path length of 2, the
                    // output is "Customer.Name (path)". Equal path lengths show only the name.
                    return string.Format("{0} ({1})", _sourceField.FullNameWithContainer, SourceElement.CombinedPathAsString);
				}
				else
				{
					return _sourceField.FullNameWithContainer;
				}
			}
		}


		/// <summary>
		/// Determines if the passed in source is the same as the current instance, using a comparison between the tokens which identify
		/// the source.
		/// </summary>
		/// <param name="source">Source to compare with</param>
		/// <returns>True if they're basically the same, false otherwise.</returns>
		public bool IsSame(IDocumentFieldSource source)
		{
			var source2 = source as EntityFieldSource;
			if(source2 == null)
			{
				return false;
			}
            // The fields are compared by reference, the source elements by value.
			return ((SourceField == source2.SourceField) && SourceElement.Equals(source2.SourceElement));
		}
		

		/// <summary>
		/// Unbinds the event handlers which are hooked up in BindEvents(). Multiple calls are safe, though some processing is done for
		/// each call of UnbindEvents().
		/// </summary>
		public void UnbindEvents()
		{
			if(!_eventsBound)
			{
				return;
			}
			// The source element is unbound first, before this instance's own handlers are
			// detached, which mirrors the order in BindEvents.
			_sourceElement.UnbindEvents();

			_sourceElement.HasBeenChanged -= _sourceElement_HasBeenChanged;
			_sourceElement.HasBeenRemoved -= _sourceElement_HasBeenRemoved;
			_sourceField.HasBeenRemoved -= _sourceField_HasBeenRemoved;
            _sourceField.IFieldElementCoreChanged -= _sourceField_IFieldElementCoreChanged;
            // This works only because removing a delegate matches on target and method, not on
            // delegate instance. A new delegate therefore removes the one added in BindEvents.
            _sourceField.ContainedStringPropertyChanged -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<IFieldElementCoreChangeType, string>>(_sourceField_ContainedStringPropertyChanged);

			_eventsBound = false;
		}


		/// <summary>
		/// Binds to the events of the elements contained within this instance so we can forward these events to the outside world.
		/// Multiple calls are safe, though some processing is done for each call of BindEvents().
		/// </summary>
		public void BindEvents()
		{
			// The flag keeps handlers from being added twice. A duplicate subscription would
			// forward every notice twice.
			if(_eventsBound)
			{
				return;
			}
			// Both _sourceElement and _sourceField must be set by this point. An instance whose
			// field was not resolved throws a NullReferenceException here.
			_sourceElement.BindEvents();

			_sourceElement.HasBeenChanged += _sourceElement_HasBeenChanged;
			_sourceElement.HasBeenRemoved += _sourceElement_HasBeenRemoved;
			_sourceField.HasBeenRemoved += _sourceField_HasBeenRemoved;
            _sourceField.IFieldElementCoreChanged += _sourceField_IFieldElementCoreChanged;
            _sourceField.ContainedStringPropertyChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<IFieldElementCoreChangeType, string>>(_sourceField_ContainedStringPropertyChanged);

            _eventsBound = true;
		}


        /// <summary>
        /// Handles the ContainedStringPropertyChanged event of the _sourceField control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data holding the original and the new value.</param>
        private void _sourceField_ContainedStringPropertyChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<IFieldElementCoreChangeType, string> e)
        {
            // Every string change of the field is reported as a SourceFieldName change, whichever
            // string property of the field actually changed.
            this.ContainedStringPropertyChanged.RaiseEvent(sender, 
                new BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<IDocumentFieldSourceChangeType, string>(
                    IDocumentFieldSourceChangeType.SourceFieldName,
                    e.OriginalValue, e.NewValue));
        }


		/// <summary>
		/// Serializes this instance to writer. Writes it with the current element as parent. When method returns, the writer is positioned
		/// at the same 'parent' start element as when the method was called.
		/// </summary>
		/// <param name="serializer">Serializer to serialize to</param>
        /// <param name="activeDocument">The document which will contain the serialized document.</param>
        public void SerializeToWriter(ISerializer serializer, DocumentDefinitionBase activeDocument)
		{
            serializer.Writer.WriteStartElement("EntityField");
            serializer.Writer.WriteAttributeString("Name", _sourceField.Name);
			// Only write the model element reference if it's not pointing to the containing document.
            if(!this.SourceElement.Equals(activeDocument.RootElement))
			{
                // The nested element is written inside the EntityField element, so it has to come
                // after the Name attribute. An attribute cannot be written after child content.
                this._sourceElement.SerializeToWriter(serializer, string.Empty, string.Empty);
			}
            serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes this instance from the reader passed in. The reader has to point to an 'EntityField' start element and upon
		/// return the reader is positioned at the freshly read end-element instance
		/// </summary>
		/// <param name="reader">Reader to read from, positioned at an 'EntityField' start element</param>
		/// <param name="containingProject">The project instance containing all the model information, like stored projects.</param>
		/// <param name="parentReferencedElement">The parent referenced element, which serves as the source of the field to read.
		/// If the
		/// reader is positioned at an element which has a SourceElement child, the reference to the field will then be found there,
		/// otherwise, the field is expected to be a member of the parentReferencedElement, therefore parentReferencedElement therefore can't be null.</param>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			// The reference is deserialized first because the field name is resolved against it.
			// It is replaced even when the field lookup fails later.
			this._sourceElement = new ReferencedElement();
			this._sourceElement.DeserializeFromReader(reader, containingProject, parentReferencedElement);

            // This reads the attribute after the source element has been deserialized. It relies
            // on that call leaving the reader on the EntityField element.
            string fieldName = reader.GetMandatoryAttribute("Name");
			IFieldElementCore foundField = this._sourceElement.FindFieldByName(fieldName);
			if(foundField == null)
			{
				// field is not found. 
				string elementKindName = _sourceElement.NoValueType ? "Entity" : "ValueType";
				WarningMessage warning = new WarningMessage("EntityFieldSource.DeserializeFromReader", "DZ0029", false,
					"{0} '{1}' doesn't contain a field '{2}' nor does it inherit a field with that name. Ignored.",
					elementKindName, _sourceElement.OuterReferencedElementFullName, fieldName);
				MessageManagerSingleton.GetInstance().DispatchMessage(warning);
				// After this return, _sourceField keeps its earlier value, which is null for an
				// instance made with the parameterless constructor. Callers must allow for a
				// source without a field.
				return;
			}
			this._sourceField = foundField;
		}


		/// <summary>
		/// Acts upon the event that the field has been changed
		/// </summary>
		/// <param name="sender">The sender sending the event.</param>
        /// <param name="e">EventArgs instance holding the type of change and the changed element.</param>
		private void _sourceField_IFieldElementCoreChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore> e)
		{
            // A change of the field's type kind is reported as a removal rather than a change, so
            // listeners drop this source instead of keeping it.
            if(e.TypeOfChange == IFieldElementCoreChangeType.FieldTypeKind)
			{
                this.HasBeenRemoved.RaiseEvent(this);
			}
			else
			{
                this.HasBeenChanged.RaiseEvent(this);
			}
		}


		/// <summary>
		/// Called when the source field has become removed
		/// </summary>
		/// <param name="sender">The sender raising the event</param>
		/// <param name="e">EventArgs to use</param>
		private void _sourceField_HasBeenRemoved(object sender, EventArgs e)
		{
            this.HasBeenRemoved.RaiseEvent(this);
		}


        /// <summary>
        /// Handles the HasBeenRemoved event of the _sourceElement control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _sourceElement_HasBeenRemoved(object sender, EventArgs e)
		{
            this.HasBeenRemoved.RaiseEvent(this);
		}


        /// <summary>
        /// Handles the HasBeenChanged event of the _sourceElement control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _sourceElement_HasBeenChanged(object sender, EventArgs e)
		{
            this.HasBeenChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Creates the validators for this source. This source has no validators.
		/// </summary>
		void IDocumentFieldSource.CreateValidators()
		{
		}


		/// <summary>
		/// Updates the output setting values container with defaults. This source has no defaults to set.
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <param name="container">The container to update.</param>
		void IDocumentFieldSource.UpdateOutputSettingValuesContainerWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container)
		{
		}


		#region Class Property Definitions & related code
		/// <summary>
		/// Name of the referenced field.
		/// </summary>
		public string ElementName
		{
			get
            {
				// This throws if the field is not set, as with the parameterless constructor or an
				// unresolved name.
				return _sourceField.Name;
			}
		}


		/// <summary>
		/// The <see cref="DocumentFieldSourceType"/> which maps the source to an enum value.
		/// </summary>
		public DocumentFieldSourceType SourceType
		{
			get
			{
                return DocumentFieldSourceType.EntityField;
			}
		}


		/// <summary>
		/// The reference to the entity or valuetype on which the field is defined.
		/// </summary>
		public ReferencedElement SourceElement
		{
			get
			{
				return _sourceElement;
			}
            internal set
            {
                // A null value is ignored, so these setters can never clear a reference once it is
                // set.
                if(value != null)
                {
                    _sourceElement = value;
                }
            }
		}


		/// <summary>
		/// The reference to the field inside the element that is referenced by SourceElement. 
		/// </summary>
		public IFieldElementCore SourceField
		{
			get
			{
				return _sourceField;
			}
			internal set
			{
				if(value != null)
				{
					_sourceField = value;
				}
			}
        }


        /// <summary>
        /// Gets or sets the containing field.
        /// </summary>
        /// <value>The containing field.</value>
        public DocumentFieldDefinition ContainingField { get; set; }


        /// <summary>
        /// Returns the type name of the field referenced, or an empty string if there's no field.
        /// </summary>
        public string SourceElementTypeAsString
        {
            get
            {
                if(this.SourceField != null)
                {
                    // Unlike ElementName, this guards against a missing field and returns an empty
                    // string instead of throwing.
                    return this.SourceField.FieldType.TypeName;
                }
                return string.Empty;
            }
        }
		#endregion

	}
}
