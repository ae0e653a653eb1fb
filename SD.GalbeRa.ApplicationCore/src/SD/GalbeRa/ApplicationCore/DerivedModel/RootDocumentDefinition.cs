using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.Core;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.DerivedModel.Validation;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Definition of a root document. A root document is a document which is the base of a DerivedModel tree. It embodies an entity as root element,
	/// which contains one ore more embedded document definitions. Contained in a derived model definition. 
	/// It is bound to a root entity and wraps that entity into the appropriate class.
	/// </summary>
	public class RootDocumentDefinition : DocumentDefinitionBase
	{
		#region Class Member Declarations
		private DerivedModelDefinition _containingModel;
		private DocumentFieldDefinition _cachedIdField;
		private bool _cacheIdFieldOnRequest;
		#endregion

		
		/// <summary>
		/// CTor
		/// </summary>
		/// <remarks>Please ensure that the rootEntity isn't an abstract entity!</remarks>
		/// <param name="name">Name of the document</param>
		/// <param name="rootEntity">Root entity for this root document</param>
		public RootDocumentDefinition(string name, EntityDefinition rootEntity) : this(name, new ReferencedElement(new ReferencedEntity(rootEntity))) { }

		/// <summary>
		/// CTor
		/// </summary>
		/// <remarks>Please ensure that the element contained in the referenced element is an entity and isn't an abstract entity!</remarks>
		/// <param name="name">Name of the document</param>
		/// <param name="rootElement">Element instance which is the root of this root document</param>
		public RootDocumentDefinition(string name, ReferencedElement rootElement) : base(name, rootElement, FrameworkSettingTargetElementType.RootDerivedElement)
		{
		}


		/// <summary>
		/// CTor for view binding
		/// </summary>
		public RootDocumentDefinition() : base(FrameworkSettingTargetElementType.RootDerivedElement)
		{
		}


		/// <summary>
		/// Gets all embedded documents in the root document
		/// </summary>
		/// <returns></returns>
		public List<EmbeddedDocumentDefinition> GetAllEmbeddedDocuments()
		{
			DocumentGatherer gatherer = new DocumentGatherer();
			gatherer.Visit(this);
			
			return gatherer.GatheredDocuments.OfType<EmbeddedDocumentDefinition>().ToList();
		}


		/// <summary>
		/// Updates the document shape, makes this document have the same shape as the new shape.
		/// </summary>
		/// <param name="newShape">The new shape.</param>
		public void UpdateDocumentShape(RootDocumentDefinition newShape)
		{
			// A null new shape gives an empty field list, so every current field is removed below.
			List<DocumentFieldDefinition> newFields = (newShape == null) ? new List<DocumentFieldDefinition>() : newShape.GetFieldsOfCompleteTree().ToList();
			List<DocumentFieldDefinition> currentFields = this.GetFieldsOfCompleteTree().ToList();

			// first remove all current fields which are not present in the new shape. 
			foreach(DocumentFieldDefinition currentField in currentFields.Where(currentField => newFields.FirstOrDefault(f=>f.Source.IsSame(currentField.Source))==null).ToList())
			{
				currentFields.Remove(currentField);
				currentField.MarkAsRemoved();
			}
			if(newShape != null)
			{
				// now remove all new fields which are already present in the current shape. What's left are the new fields which have to be cloned and added.
				foreach(DocumentFieldDefinition newField in newFields.Where(newField => currentFields.Any(f=>(f.Source != null) && (f.Source.SourceType == DocumentFieldSourceType.EntityField) && f.Source.IsSame(newField.Source))).ToList())
				{
					newFields.Remove(newField);
					newField.MarkAsRemoved();
				}

				// now all fields remaining in currentFields have to be updated with the shape inside new fields.
				newShape.UpdateDocumentShapeWithThisDocsContents(this, currentFields);
			}
		}


		/// <summary>
		/// Determines the full path to this root document. For root documents this is the same as FullName because those are contained in derived models
		/// by definition.
		/// </summary>
		/// <returns>Full path to this document based on the containing element's names</returns>
		protected internal override string DetermineFullPathToRootDocument()
		{
			// A root document lives directly in a derived model, so its path is its full name, for
			// example "Model.Doc".
			return this.FullName;
		}
		

		/// <summary>
		/// Validates this element
		/// </summary>
		/// <returns>True if succeeded, false otherwise</returns>
		protected internal override bool Validate()
		{
			bool toReturn = base.Validate();
			// A root document without fields fails validation even if the base validation passed.
			if(!this.Fields.Any())
			{
				toReturn = false;
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, string.Format("The Derived Element '{0}' doesn't have any fields", this.FullName))
													.AddCorrection(string.Format("Remove '{0}' from the containing Derived Model '{1}'", this.Name, this.ContainingModel.Name), 1,
																() => { RaiseHasBeenRemoved(); return true; })
													.AddCorrection(string.Format("Open '{0}' in its editor and add one or more fields", this.FullName), 2,
																() => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject()); }));
			}

			return toReturn;
		}


		/// <summary>
		/// Handles the field removed notification. This method is virtual so derived classes can handle special cases, for example the case
		/// where the ID field is removed.
		/// </summary>
		/// <param name="removedField">The removed field.</param>
		protected override void HandleFieldRemoved(DocumentFieldDefinition removedField)
		{
			base.HandleFieldRemoved(removedField);
			// Compare against IDField before the cache can change, so listeners learn that the ID
			// field itself went away.
			if(this.IDField == removedField)
			{
				this.MarkDocumentAsChanged(DocumentDefinitionChangeType.IDField);
			}
		}


		/// <summary>
		/// Returns the name validator to use for this element. 
		/// </summary>
		/// <returns>An IValidator instance targeting strings, using which the value is going to be validated. </returns>
		protected override IValidator<string> GetNameValidator()
		{
			return new RootDocumentNameValidator(this);
		}


		/// <summary>
		/// Retrieves the containing derived model of this element, when it's a root derived element.
		/// </summary>
		/// <returns>The containing DerivedModel, if any and if the element is a root element.</returns>
		protected internal override DerivedModelDefinition GetContainingDerivedModel()
		{
			return this.ContainingModel;
		}


		/// <summary>
		/// Base for the renaming code. If the current name of this instance equals the originalValue, the code which will rename this instance has to be 
		/// implemented inside this method using the newValue.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		/// <param name="originalValue">The original value.</param>
		/// <param name="newValue">The new value.</param>
		protected override void RenameOurselvesIfRequired(GroupableModelElementChangeType typeOfChange, string originalValue, string newValue)
		{
			// Only rename when the changed name is our own current name, and other renames in the
			// same notification are ignored.
			if(this.Name != originalValue)
			{
				return;
			}
			this.Name = newValue;
		}


		/// <summary>
		/// Factory method for the container of info required by the validation correction system to navigate to this document definition.
		/// </summary>
		/// <returns>SourceLocationData instance suitable for this document definition instance</returns>
		private SourceLocationData CreateSourceLocationDataObject()
		{
			return new RootDocumentDefinitionSourceLocationData(this);
		}


		/// <summary>
		/// Called when a DerivedModelDefinitionChanged is raised.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;TPassedEnumType, TLocalType&gt;"/> instance containing the event data.</param>
		private void _containingModel_DerivedModelDefinitionChanged(object sender, ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModelDefinition> e)
		{
			if(e.TypeOfChange != DerivedModelDefinitionChangeType.Name)
			{
				return;
			}
			// Both values are built from the model name, so a model rename changes them even
			// though this document's name is unchanged.
			this.MarkDocumentAsChanged(DocumentDefinitionChangeType.FullName);
			this.MarkDocumentAsChanged(DocumentDefinitionChangeType.ContainingModelName);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the field marked as the ID field of this document
		/// </summary>
		public DocumentFieldDefinition IDField
		{
			get
			{
				// A cached value is returned even after the tree changed, until CacheIDField is
				// set to false.
				if(_cachedIdField != null)
				{
					return _cachedIdField;
				}
				// The ID field is the document field derived from the root entity's first
				// identifying field, and it is null when the entity has none or no document field
				// derives from it.
				IFieldElementCore rootEntityField = this.RootElement.ReferencedEntity.GetFirstIdentifyingField();
				DocumentFieldDefinition toReturn = (rootEntityField==null) ? null : this.GetFieldDerivedFromEntityField(rootEntityField);
				// A null result is stored as well but is never served from the cache, since a null
				// cache means a new lookup.
				if(_cacheIdFieldOnRequest)
				{
					_cachedIdField = toReturn;
				}
				return toReturn;
			}
		}
		

		/// <summary>
		/// Returns true if an ID field was found, otherwise false
		/// </summary>
		[AllowInSettingRule("Has ID Field")]
		public bool HasIDField
		{
			get { return this.IDField!=null; }
		}


		/// <summary>
		/// Get / Set the DerivedModel containing this RootDocumentDefinition
		/// </summary>
		public DerivedModelDefinition ContainingModel
		{
			get { return _containingModel; }
			set 
			{
				// Unsubscribe from the previous model so a document moved between models doesn't
				// react to the old model's renames.
				if(_containingModel != null)
				{
					_containingModel.DerivedModelDefinitionChanged -= _containingModel_DerivedModelDefinitionChanged;
				}
				_containingModel = value;
				if(_containingModel != null)
				{
					_containingModel.DerivedModelDefinitionChanged += _containingModel_DerivedModelDefinitionChanged;
				}
			}
		}


		/// <summary>
		/// Gets the name of the containing DerivedModel of this instance
		/// </summary>
		[AllowInFilter(0)]
		public string ContainingModelName
		{
			get { return (this.ContainingModel != null) ? this.ContainingModel.Name : string.Empty; }
		}
		

		/// <summary>
		/// Gets the full name of the element to which this instance refers. Name should be unique in its scope. 
		/// </summary>
		public override string FullName
		{
			get 
			{
				// For example, model "Sales" and name "Order" give "Sales.Order", and without a
				// model the bare name is used.
				return (this.ContainingModel != null) ? string.Format("{0}.{1}", ContainingModel.Name, this.Name) : this.Name;
			}
		}


		/// <summary>
		/// Gets the name of the container of this element.
		/// </summary>
		public override string ContainerName
		{
			get { return this.ContainingModelName; }
		}


		/// <summary>
		/// Gets or sets a flag that indicates whether to cache the ID field when it's requested first. This will speed up designtime ID field requests,
		/// however every time the tree has changed, this setting should be turned to false, otherwise the cached id field isn't updated.
		/// </summary>
		public bool CacheIDField
		{
			get { return _cacheIdFieldOnRequest; }
			set 
			{ 
				_cacheIdFieldOnRequest = value;
				// Turning caching off clears the cached field so the next request recomputes it
				// from the current tree.
				if(!_cacheIdFieldOnRequest)
				{
					_cachedIdField = null;
				}
			}
		}
		#endregion
	}
}
