using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel.Validation;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.Exceptions;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Class which represents an embedded document definition (Derived Element), which is contained in another document. Contains fields and sub-types.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Contains many elements.")]
	public class EmbeddedDocumentDefinition : DocumentDefinitionBase, IDocumentFieldSource
	{
		#region Class Member Declarations
		/// <summary>
		/// event to fire when one of the contained string properties has been changed
		/// </summary>
		public event EventHandler<MemberChangedEventArgs<IDocumentFieldSourceChangeType, string>> ContainedStringPropertyChanged;
		private DocumentSubtypesList _setOfSubtypes;
		// generatedNameForRenameDetection contains the name which we're expecting and NOT based on it. 
		// handling is independent of derived model generation properties.
		private CommandifiedMember<string, GeneralPurposeChangeType> _generatedNameForRenameDetection;
		private const string _subtypesElementName = "Subtypes";
		#endregion


		/// <summary>CTor</summary>
		/// <param name="name">Name.</param>
		/// <param name="rootEntity">The root entity.</param>
		public EmbeddedDocumentDefinition(string name, EntityDefinition rootEntity) : this(name, new ReferencedElement(new ReferencedEntity(rootEntity)))
		{
		}
		

		/// <summary>CTor</summary>
		/// <param name="name">Name.</param>
		/// <param name="rootElement">the element to base creation of this documentdefinition on</param>
		public EmbeddedDocumentDefinition(string name, ReferencedElement rootElement) : base(name, rootElement, FrameworkSettingTargetElementType.EmbeddedDerivedElement)
		{
			// populate field fields
			_setOfSubtypes = new DocumentSubtypesList(this) {XmlElementName = _subtypesElementName};
			// Seeds the rename baseline with the name the root element would generate, so a
			// document created with that generated name keeps following later source renames. A
			// null root element gives an empty baseline, so any non-empty name counts as
			// user-modified.
			_generatedNameForRenameDetection = new CommandifiedMember<string, GeneralPurposeChangeType>("_generatedNameForRenameDetection", GeneralPurposeChangeType.None, rootElement == null ? String.Empty : rootElement.CreateEmbeddedDocumentName());
		}


		/// <summary>CTor</summary>
		public EmbeddedDocumentDefinition() : base(FrameworkSettingTargetElementType.EmbeddedDerivedElement)
		{
			// populate field fields
			_setOfSubtypes = new DocumentSubtypesList(this) {XmlElementName = _subtypesElementName};
			_generatedNameForRenameDetection = new CommandifiedMember<string, GeneralPurposeChangeType>("_generatedNameForRenameDetection", GeneralPurposeChangeType.None, String.Empty);
		}
		
		
		/// <summary>Gets all the subtypes in the complete hierarchy of this document.</summary>
		/// <returns>List with all sub types.</returns>
		public List<EmbeddedDocumentDefinition> GetAllSubtypesInCompleteHierarchy()
		{
			// ToList copies the direct sub-types into a new list, so appending the deeper levels
			// never changes the live set. The result is breadth-first per level: direct sub-types
			// first, then each one's whole subtree.
			List<EmbeddedDocumentDefinition> toReturn = SetOfSubtypes.ToList();
			foreach(EmbeddedDocumentDefinition subType in SetOfSubtypes)
			{
				toReturn.AddRange(subType.GetAllSubtypesInCompleteHierarchy());
			}
			return toReturn;
		}


		/// <summary>
		/// Gets a list of all the inherited fields of this document, which are the fields inherited from the parent Derived Element.
		/// </summary>
		/// <returns>List with all the fields which are inherited from the parent Derived Element</returns>
		public List<DocumentFieldDefinition> GetAllInheritedFields()
		{
			if(ContainingSuperTypeDocument == null)
			{
				return new List<DocumentFieldDefinition>();
			}
			// Fields are ordered from the top of the hierarchy down. The topmost super type's
			// fields come first and the direct parent's fields come last.
			List<DocumentFieldDefinition> toReturn = ContainingSuperTypeDocument.GetAllInheritedFields();
			toReturn.AddRange(ContainingSuperTypeDocument.Fields);
			return toReturn;
		}


		/// <summary>
		/// Creates a deep clone of this instance.
		/// </summary>
		/// <returns>
		/// a deep clone of this instance
		/// </returns>
		public IDocumentFieldSource Clone()
		{
			EmbeddedDocumentDefinition toReturn = new EmbeddedDocumentDefinition(this.Name, this.RootElement.Clone());
			foreach(DocumentFieldDefinition fieldToClone in this.Fields)
			{
				toReturn.AddField(fieldToClone.Clone());
			}
			foreach(EmbeddedDocumentDefinition subTypeToClone in this._setOfSubtypes)
			{
				toReturn.AddSubtype(subTypeToClone.Clone() as EmbeddedDocumentDefinition);
			}
			return toReturn;
		}


		/// <summary>
		/// Returns true if the otherType instance is the same as this other document based on the entity they represent
		/// </summary>
		/// <param name="source"></param>
		/// <returns>true if this document type is the same as otherType, otherwise false</returns>
		public bool IsSame(IDocumentFieldSource source)
		{
			EmbeddedDocumentDefinition derivedDocument = source as EmbeddedDocumentDefinition;
			if(derivedDocument == null)
			{
				return false;
			}
			return this.RootElement.Equals(derivedDocument.RootElement);
		}
		

		/// <summary>
		/// Marks this document as removed
		/// </summary>
		public void MarkAsRemoved()
		{
			RaiseHasBeenRemoved();
		}


		/// <summary>
		/// Adds the subtype to the set of subtypes of this document. If subtype is not null, the subtype is added to the set of subtypes and 
		/// the event handlers are bound to the subtype. 
		/// </summary>
		/// <param name="subtype">The subtype to add</param>
		/// <exception cref="InternalErrorException">Thrown when subType is already in the set of subtypes, or there's another element in the set of subtypes which
		/// is the same as subtype</exception>
		public void AddSubtype(EmbeddedDocumentDefinition subtype)
		{
			if(subtype == null)
			{
				return;
			}
			// Containment is checked first for the exact instance, then for any sub-type with an
			// equal root element. A set may never hold two documents for the same source, which
			// PerformSubtypesMaintenance relies on.
			if(this._setOfSubtypes.Contains(subtype))
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "subType is already in this set");
			}
			if(this._setOfSubtypes.Any(a=>a.IsSame(subtype)))
			{
				throw new InternalErrorException(MethodInfo.GetCurrentMethod(), "there's already a sub-type which is the same as the one just added to this set");
			}
			// The sub-type is added before its events are bound, so the ListChanged raised by Add
			// runs while the new sub-type isn't yet wired to this document.
			this._setOfSubtypes.Add(subtype);

			// bind the event handlers to the added subtype
			PerformSetupOnAddedSubtype(subtype);
		}


		/// <summary>
		/// Removes the additional type which was specified. It will remove all event handler for the additional type, and will remove it from the set of additional types 
		/// </summary>
		/// <param name="additionalType">The additional type.</param>
		public void RemoveAdditionalType(EmbeddedDocumentDefinition additionalType)
		{
			if(additionalType == null)
			{
				return;
			}
			// Removing raises ListChanged, which may remove this document too if it now has no
			// fields and no sub-types. Handlers on the removed sub-type are unbound only
			// afterwards.
			this._setOfSubtypes.Remove(additionalType);
			// remove event handlers
			PerformCleanupOnRemovedSubtype(additionalType);
		}


		/// <summary>Determines the containing root document, if set, by visiting the containing parent documents and fields until a root document has been found.</summary>
		/// <returns>Root document if one was found, otherwise null</returns>
		internal RootDocumentDefinition DetermineContainingRootDocument()
		{
			if(this.ContainingField == null)
			{
				// no containing field, nothing else found.
				return null;
			}

			// go up the hierarchy until a root document is found.
			return this.ContainingField.DetermineContainingRootDocument();
		}


		/// <summary>
		/// Appends the string representation of this instance to the passed in StringBuilder.
		/// </summary>
		/// <param name="sb">StringBuilder to use as the string representation of this instance.</param>
		/// <param name="indentLevel">The indent level.</param>
		protected internal override void AppendToStringBuilder(StringBuilder sb, int indentLevel)
		{
			base.AppendToStringBuilder(sb, indentLevel);
			if(this.SetOfSubtypes.Any())
			{
				sb.AppendFormat("{0}Sub-types{1}", new string('\t', indentLevel+1), Environment.NewLine);
				foreach(EmbeddedDocumentDefinition subType in this.SetOfSubtypes)
				{
					subType.AppendToStringBuilder(sb, indentLevel+2);
				}
			}
		}


		/// <summary>
		/// Determines the full path till the root document of this instance, including this Derived Element name itself, with ., so
		/// a containing field named 'Foo' with this Derived Element named Bar for example returns 'Foo.Bar'. If this Embedded Document has
		/// no parent element (in which case it is invalid) it returns its own name.
		/// </summary>
		/// <returns>
		/// String with full path till root document (containing field and this derived element name)
		/// </returns>
		protected internal override string DetermineFullPathToRootDocument()
		{
			if(this.ContainingField == null)
			{
				// there is none, we can return our name.
				if(this.ContainingSuperTypeDocument == null)
				{
					// also ourselves. Whatever.
					return this.Name;
				}
				else
				{
					// traverse up the path.
					return this.ContainingSuperTypeDocument.DetermineFullPathToRootDocument();
				}
			}
			// With no containing field, the path comes from the super type, and this document's
			// own name is left out. For example, sub-type Baz of a document at 'Foo.Bar' returns
			// 'Foo.Bar'.
			return string.Format("{0}.{1}", this.ContainingField.DetermineFullPathToRootDocument(), this.Name);
		}


		/// <summary>
		/// Validates this instance and issues messages to it via the MessageManager instance passed in.
		/// </summary>
		/// <returns>True if all validations succeeded, otherwise false. </returns>
		protected internal override bool Validate()
		{
			bool toReturn = base.Validate();
			// A document with no fields of its own fails validation even when it has sub-types.
			// The sub-type check below then runs only if this check and the base checks passed.
			if(!this.Fields.Any())
			{
				// no fields
				toReturn = false;
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, 
												string.Format("The Derived Element '{0}' doesn't have any fields", this.FullName)).AddCorrection(
												string.Format("Remove '{0}' from the containing Derived Element", this.Name), 1,
												delegate() {this.RaiseHasBeenRemoved();return true;}));
			}

			// Check if the subtypes are subtypes of the root entity. Validation is order independent from overriding configuration. 
			// We can't use the OverridingConfigurationPhaseConcluded event handler, as that's a bad design which peeks into internals via event handlers.
			if(toReturn && this.SetOfSubtypes.Any())
			{
				// first check all entities, as an entity could have more than one document (same entity used as root and sub-type in another root), twice
				// the same will be discovered, causing the heap to cry.
				HashSet<EntityDefinition> allSubTypesOfRoot = RootElement.ReferencedEntity.Entity.GetAllSubTypes().ToHashSet();
				// ToList takes a snapshot so the error loop doesn't read the live set. Each
				// closure captures its own loop variable, so every correction removes the sub-type
				// it was reported for.
				foreach(EmbeddedDocumentDefinition subTypeForClosure in this.SetOfSubtypes.Where(s=>!allSubTypesOfRoot.Contains(s.RootElement.ReferencedEntity.Entity)).ToList())
				{
					toReturn = false;
					MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, 
						string.Format("The Derived Element '{0}' with root entity '{1}' contains a sub-type Derived Element '{2}' which root entity " +
						"'{3}' isn't a sub-type (direct or indirect) of '{1}'.", this.FullName, this.RootElement.ReferencedEntity.Entity.FullName, subTypeForClosure.FullName,
						subTypeForClosure.RootElement.ReferencedEntity.Entity.FullName)).AddCorrection(
						string.Format("Remove '{0}' as sub-type from the set of sub-types of '{1}'", subTypeForClosure.FullName, this.FullName), 1,
						delegate() {subTypeForClosure.RaiseHasBeenRemoved(); return true;}));
				}
			}

			return toReturn;
		}


		/// <summary>
		/// Gets the name validator to use for validating the name of this instance.
		/// </summary>
		/// <returns></returns>
		protected override IValidator<string> GetNameValidator()
		{
			return new EmbeddedDocumentNameValidator(this);
		}


		/// <summary>
		/// Renames the ourselves if required, assuming an element this instance depends on has been changed and the given type of change is something this instance
		/// is dependent on. 
		/// </summary>
		/// <param name="typeOfChange">Type of the change. This is used to determine if this method needs to perform work</param>
		/// <param name="originalValue">The original value of the member that has been changed</param>
		/// <param name="newValue">The new value of the member that has been changed</param>
		protected override void RenameOurselvesIfRequired(GroupableModelElementChangeType typeOfChange, string originalValue, string newValue)
		{
			// The stored generated name is the last name this document would have been given
			// automatically. If the current name differs, the user renamed it and automatic
			// renaming stops for good, because this baseline then is never updated.
			if(_generatedNameForRenameDetection.MemberValue != this.Name)
			{
				// user has modified name, don't apply name changing
				return;
			}
			// create a new name. As we're just a sub-entity, we need to contact our local root entity. The local root entity can't be null. Because of this we first
			// check if the containing root entity is there.
			// INotifyAsChanged event is used so another document can rely on the fact that another doc its fieldname has changed.
			string suggestedName = string.Empty;
			if(RootElement != null)
			{
				suggestedName = RootElement.CreateEmbeddedDocumentName();
				if(string.IsNullOrEmpty(suggestedName))
				{
					// local root problem
					return;
				}
			}
			// The baseline is updated before the model setting is checked, so it tracks the source
			// element even while name syncing is off. Once syncing is switched back on, a name
			// still equal to the old baseline is treated as user-modified.
			_generatedNameForRenameDetection.MemberValue = suggestedName;

			DerivedModelDefinition containingModel = GetContainingDerivedModel();
			if(containingModel == null || !containingModel.Settings.SyncDerivedElementNamesWithSourceElementNames)
			{
				// names aren't generated
				return;
			}

			// Name is assigned only after the baseline already holds the same value, so the next
			// rename check sees them equal and keeps syncing.
			Name = suggestedName;
			this.SignalContainedElementChanged(typeOfChange, originalValue, newValue);
		}


		/// <summary>
		/// Gets the derived model for which this documentdefinition was created. 
		/// </summary>
		/// <returns>The derived model instance for which this documentdefinition was created. Can be null, for example if it is written to xml (in the designer)</returns>
		protected internal override DerivedModelDefinition GetContainingDerivedModel()
		{
			RootDocumentDefinition localRootDocument = this.DetermineContainingRootDocument();
			if(localRootDocument == null)
			{
				return null;
			}
			return localRootDocument.ContainingModel;
		}


		/// <summary>
		/// Signals that a contained element has changed, by firing the appropriate events on the containing element and its containing elements. Should only be called by
		/// Rename methods.
		/// </summary>
		/// <param name="typeOfChange">Type of the change.</param>
		/// <param name="originalValue">The original value.</param>
		/// <param name="newValue">The new value.</param>
		protected override void SignalContainedElementChanged(GroupableModelElementChangeType typeOfChange, string originalValue, string newValue)
		{
			IDocumentFieldSourceChangeType changeType;
			switch(typeOfChange)
			{
				case GroupableModelElementChangeType.Fields:
					changeType = IDocumentFieldSourceChangeType.SourceLastFieldName;
					break;
				case GroupableModelElementChangeType.Navigators:
					changeType = IDocumentFieldSourceChangeType.SourceNavigatorName;
					break;
				default:
					// not something we care about.
					return;
			}
			// we're changed ourselves. Fire that event, to signal our subscribers.
			this.ContainedStringPropertyChanged.RaiseEvent(this, new MemberChangedEventArgs<IDocumentFieldSourceChangeType, string>(changeType, originalValue, newValue));
		}


		/// <summary>
		/// Updates the output setting values container of nested documents with default values for their target output elements.
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <param name="container">container to update</param>
		protected override void UpdateOutputSettingValuesContainerOfNestedElementsWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container)
		{
			base.UpdateOutputSettingValuesContainerOfNestedElementsWithDefaults(targetElementType, container);
			foreach(EmbeddedDocumentDefinition subType in this._setOfSubtypes)
			{
				subType.UpdateOutputSettingValuesContainerOfNestedElementsWithDefaults(targetElementType, container);
			}
		}
		

		/// <summary>
		/// Gets the additional fields  for this document, next to the fields in the Fields collection. Will gather the fields inside the subtypes.
		/// </summary>
		/// <returns>Enumerable with all additional DocumentFieldDefinition instances this document exposes.</returns>
		protected override IEnumerable<DocumentFieldDefinition> GetAdditionalFields()
		{
			return this.SetOfSubtypes.SelectMany(subType => subType.GetFieldsOfCompleteTree());
		}


		/// <summary>
		/// Updates documentshape of the specified document to the last attributres etc. SHOULD ONLY BE CALLED BY OPERATION COMMANDS.
		/// </summary>
		/// <param name="toUpdate">Document to update</param>
		/// <param name="currentFieldsOfToUpdate">Current fields of toUpdate. This set is needed because this class updates all fields in its Fields collection, next
		/// to other fields of the complete shape and toUpdate could have additional fields available (inherited, via sub-types or via fields)</param>
		protected override void PerformAdditionalUpdateDocumentShapeWithThisDocsContents(EmbeddedDocumentDefinition toUpdate, List<DocumentFieldDefinition> currentFieldsOfToUpdate)
		{
			if(toUpdate == null)
			{
				return;
			}
			foreach(EmbeddedDocumentDefinition subType in this.SetOfSubtypes)
			{
				// Sub-types are matched by IsSame, meaning an equal root element, not by
				// reference, because toUpdate is a separate tree. Unmatched ones are cloned
				// because a sub-type instance belongs to exactly one set.
				EmbeddedDocumentDefinition found = toUpdate.SetOfSubtypes.FirstOrDefault(s=>s.IsSame(subType));
				if(found == null)
				{
					// add it to the set. We have to clone it as it lives within our own set.
					toUpdate.AddSubtype(subType.Clone() as EmbeddedDocumentDefinition);
				}
				else
				{
					// found in the toUpdate set, update that set objects part
					subType.UpdateDocumentShapeWithThisDocsContents(found, currentFieldsOfToUpdate);
				}
			}
		}
		
		
		/// <summary>
		/// Handles the fields list changed event and updates the fields of the fieldset with the last value from the last elements
		/// </summary>
		/// <param name="e">The <see cref="T:System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		protected override void HandleFieldsListChanged(ListChangedEventArgs e)
		{
			base.HandleFieldsListChanged(e);
			// since this embedded doc has fields, removal of them should also trigger removal of this document. BaseClass will remove the fields from the
			// metaobject so this call will take care of everything else. If there are other subdocuments for this document, then this document won't be
			// removed.
			switch(e.ListChangedType)
			{
				case ListChangedType.Reset:
				case ListChangedType.ItemDeleted:
					// check if there are still fields , if not, remove this document
					if(!this.Fields.Any() && !SetOfSubtypes.Any())
					{
						RaiseHasBeenRemoved();
					}
					break;
			}
		}


		/// <summary>
		/// binds additional events needed for the type of elements of this document
		/// </summary>
		protected override void BindAdditionalEvents()
		{
			base.BindAdditionalEvents();
			// also listen to the SetOfSubtypes it self so if one is added/removed we can change it.
			this._setOfSubtypes.ListChanged += this._setOfSubtypes_ListChanged;
		}


		/// <summary>
		/// Unbinds additional events which allows this instance to work with the metaobject
		/// </summary>
		protected override void UnbindAdditionalEvents()
		{
			base.UnbindAdditionalEvents();
			this._setOfSubtypes.ListChanged -= this._setOfSubtypes_ListChanged;
		}


		/// <summary>
		/// Marks the document as changed.
		/// </summary>
		/// <param name="typeOfChange">Type of the change.</param>
		protected override void MarkDocumentAsChanged(DocumentDefinitionChangeType typeOfChange)
		{
			base.MarkDocumentAsChanged(typeOfChange);
			// Perform subtypes maintenance when the root entity has changed, since the applicable root entities for this subtype might have changed: one of the
			// inheritances might have been moved from one entity to another.
			if(Deserializing)
			{
				// no need
				return;
			}
			switch(typeOfChange)
			{
				case DocumentDefinitionChangeType.RootEntityInheritance:
					PerformSubtypesMaintenance();
					break;
			}
		}


		/// <summary>
		/// First serializes the sub types, then calls the base class.
		/// </summary>
		/// <param name="serializer">The serializer to use.</param>
		protected override void SerializeAdditionalElements(ISerializer serializer)
		{
			// Sub-types are written before the base elements. DeserializeAdditionalData reads them
			// back only when the reader is positioned on the Subtypes element, so the two methods
			// must stay in step.
			_setOfSubtypes.SerializeToWriter(serializer);
			base.SerializeAdditionalElements(serializer);
		}


		/// <summary>
		/// Performs post deserialization work. Called by Deserialize of BOTH base and derived instance. Used to setup different mechanisms, perform post load
		/// work and otherwise. Implementation should be empty if no attentional work has to be performed.	
		/// </summary>
		protected override void PerformPostDeserializationWork()
		{
			base.PerformPostDeserializationWork();
			// init _generatedNameForRenameDetection
			_generatedNameForRenameDetection.MemberValue = RootElement == null ? String.Empty : RootElement.CreateEmbeddedDocumentName();
		}


		/// <summary>
		/// Reads additonal data from the reader stream: reads element pending to be read of subtypes (in _subtypesElementName element). 
		/// Caller already determined elements are local, for the instance to be read into. 
		/// </summary>
		/// <param name="reader">XmlReader instance to read data from, is in Interactive state</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		/// <exception cref="DeserializationException">Thrown when while performing deserialization an exception occured. The inner exception will hold the real
		/// exception.</exception>
		protected override void DeserializeAdditionalData(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			if(reader.LocalName == _subtypesElementName)
			{
				this._setOfSubtypes.DeserializeFromReader(reader, containingProject, parentReferencedElement);
			}
			base.DeserializeAdditionalData(reader, containingProject, parentReferencedElement);
		}


		/// <summary>
		/// Handles the case that RootElement is changed if this document as we, if it has a value type on it, are then
		/// responsible for updating the value field fields.
		/// </summary>
		protected override void HandleRootElementValueTypeFieldsChanged()
		{
			EmbeddedDocumentDefinition newDocument = null;
			try
			{
				// The value-type document is built as a throwaway template, so building it must
				// not add entries to the undo queue. The finally block always closes the period,
				// even if building throws.
				CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
				var builder = new RootDocumentBuilder();
				newDocument = builder.HandleValueType(RootElement.ReferencedValueType.ValueType, Name, RootElement.Clone());
			}
			finally
			{
				CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			}
			
			// now update ourselves with all the data in the new document, we pass along all the fields so all fields are updated
			EmbeddedDocumentDefinition thisDocument = this;
			// The complete-tree field list is captured before the update runs, so
			// UpdateDocumentShapeWithThisDocsContents gets the fields this document had before the
			// change. These include inherited and sub-type fields, not only Fields.
			List<DocumentFieldDefinition> allFields = this.GetFieldsOfCompleteTree().ToList();
			var updateOperation = new UndoablePeriodCommand("Update embedded derived element for valuetype change");

			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(updateOperation, () => 
				{
					// Only this shape update is recorded as one undoable step, so a single undo
					// restores the whole value-type change.
					newDocument.UpdateDocumentShapeWithThisDocsContents(thisDocument, allFields);
				});
		}


		/// <summary>
		/// Removes all sub-types which root entity isn't a sub-type (direct or indirect) of the root entity of this document anymore.
		/// </summary>
		private void PerformSubtypesMaintenance()
		{
			if(!this._setOfSubtypes.Any())
			{
				return;
			}
			// ToDictionary throws on a duplicate key, which relies on the rule from AddSubtype
			// that no two sub-types represent the same root element. Two sub-types sharing an
			// entity by another route would make this throw.
			Dictionary<EntityDefinition, EmbeddedDocumentDefinition> subtypesPerRootEntity = this._setOfSubtypes.ToDictionary(s=>s.RootElement.ReferencedEntity.Entity);
			HashSet<EntityDefinition> allSubTypes = RootElement.ReferencedEntity.Entity.GetAllSubTypes().ToHashSet();
			// The selection is materialized with ToList because RemoveAdditionalType changes
			// _setOfSubtypes. That raises ListChanged and can remove this document, so it must not
			// run while the set is still being enumerated.
			foreach(EmbeddedDocumentDefinition toRemove in subtypesPerRootEntity.Where(kvp=>!allSubTypes.Contains(kvp.Key)).Select(kvp=>kvp.Value).ToList())
			{
				RemoveAdditionalType(toRemove);
			}
		}


		/// <summary>
		/// Binds the events of the added subtype and the event handlers of this document to the subtype.
		/// </summary>
		/// <param name="subtype">The subtype added.</param>
		private void PerformSetupOnAddedSubtype(EmbeddedDocumentDefinition subtype)
		{
			subtype.BindEvents();
			subtype.HasBeenRemoved += new MemberValueElementRemovedHandler(subtype_HasBeenRemoved);
			subtype.DocumentDefinitionChanged += new EventHandler<ElementChangedEventArgs<DocumentDefinitionChangeType, DocumentDefinitionBase>>(subtype_DocumentDefinitionChanged);
		}


		/// <summary>
		/// Unbinds the events of the removed subtype and the event handlers of this document from the subtype.
		/// </summary>
		/// <param name="subtype">The subtype removed.</param>
		private void PerformCleanupOnRemovedSubtype(EmbeddedDocumentDefinition subtype)
		{
			subtype.UnbindEvents();
			subtype.HasBeenRemoved -= new MemberValueElementRemovedHandler(subtype_HasBeenRemoved);
			subtype.DocumentDefinitionChanged -= new EventHandler<ElementChangedEventArgs<DocumentDefinitionChangeType, DocumentDefinitionBase>>(subtype_DocumentDefinitionChanged);
		}


		/// <summary>
		/// Handles the DocumentDefinitionChanged event of a subtype.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event data.</param>
		private void subtype_DocumentDefinitionChanged(object sender, ElementChangedEventArgs<DocumentDefinitionChangeType, DocumentDefinitionBase> e)
		{
			switch(e.TypeOfChange)
			{
				case DocumentDefinitionChangeType.RootEntityInheritance:
					PerformSubtypesMaintenance();
					break;
			}
		}


		/// <summary>
		/// Handles the ListChanged event of the set of subtypes. Removes this document if there are no subtypes and no fields left.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
		private void _setOfSubtypes_ListChanged(object sender, ListChangedEventArgs e)
		{
			switch(e.ListChangedType)
			{
				case ListChangedType.ItemDeleted:
				case ListChangedType.Reset:
					if(!this._setOfSubtypes.Any() && !this.Fields.Any())
					{
						RaiseHasBeenRemoved();
					}
					break;
			}
			// Every change to the set, additions included, marks the document as changed. This
			// runs even after RaiseHasBeenRemoved.
			MarkDocumentAsChanged(DocumentDefinitionChangeType.SetOfSubtypes);
		}


		/// <summary>
		/// Handles the HasBeenRemoved event of a subtype: removes the subtype from the set of subtypes.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event data.</param>
		private void subtype_HasBeenRemoved(object sender, EventArgs e)
		{
			EmbeddedDocumentDefinition subtype = sender as EmbeddedDocumentDefinition;
			if(subtype == null)
			{
				return;
			}
			// Handlers are unbound before removal so that the sub-type's own removal can't reach
			// this document through them again.
			PerformCleanupOnRemovedSubtype(subtype);
			this._setOfSubtypes.Remove(subtype);
		}


		/// <summary>
		/// Serializes this instance to the serializer specified.
		/// </summary>
		/// <param name="serializer">The serializer to use.</param>
		/// <param name="activeDocument">The active document.</param>
		void IDocumentFieldSource.SerializeToWriter(ISerializer serializer, DocumentDefinitionBase activeDocument)
		{
			SerializeToWriter(serializer);
		}


		/// <summary>
		/// Creates the validators for this instance.
		/// </summary>
		void IDocumentFieldSource.CreateValidators()
		{
			CreateValidators();
		}


		/// <summary>
		/// Updates the output setting values container of the contained elements with default values.
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <param name="container">container to update</param>
		void IDocumentFieldSource.UpdateOutputSettingValuesContainerWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container)
		{
			UpdateContainedElementsOutputSettingValuesContainerWithDefaults(targetElementType, container);
		}


		#region Class Property Declarations

		/// <summary>
		/// Gets / sets Subtype containing this document.
		/// </summary>
		internal DocumentSubtypesList ContainingSubtypesList
		{
			get; set;
		}


		/// <summary>
		/// Gets the super type document of this document. Is the one which is directly above this document in the document hierarchy chain. This can be null
		/// if the containing list isn't set (possible in serialization) or if the containing list is a list of fields (is this document is contained by a document field)
		/// </summary>
		internal EmbeddedDocumentDefinition ContainingSuperTypeDocument
		{
			get
			{
				if(ContainingSubtypesList == null)
				{
					return null;
				}

				return ContainingSubtypesList.ContainingDocument;
			}
		}


		/// <summary>
		/// Gets the name of the element to use for generating a shape.
		/// </summary>
		public string ElementName
		{
			get { return RootElement.ElementName; }
		}


		/// <summary>
		/// Gets / sets the containing field
		/// </summary>
		public DocumentFieldDefinition ContainingField
		{
			get; set;
		}
		
				
		/// <summary>
		/// Gets the type of the Source, as kind of enum.
		/// </summary>
		public DocumentFieldSourceType SourceType
		{
			get { return DetermineSourceType(); }
		}


		/// <summary>
		/// Gets the type of the source element as a string. Empty string if there's no source element (e.g. SingleValueType)
		/// </summary>
		public string SourceElementTypeAsString
		{
			get { return RootElement.SourceElementTypeAsString; }
		}


		/// <summary>
		/// Gets the subtypes.
		/// </summary>
		/// <value>The subtypes.</value>
		public IEnumerable<EmbeddedDocumentDefinition> SetOfSubtypes
		{
			get { return this._setOfSubtypes; }
		}


		/// <summary>
		/// Gets the full dot-separated path to our name including the containing field name if set. So a document named 'Bar' with field 'Foo' will return 'Foo.Bar'
		/// </summary>
		public override string FullName
		{
			get 
			{
				if(this.ContainingField != null)
				{
					// Only the direct containing field name is used, not the full path. A document
					// 'Bar' in field 'Foo' gives 'Foo.Bar' however deep 'Foo' itself is nested.
					return string.Format("{0}.{1}", this.ContainingField.Name, this.Name);
				}
				return base.FullName;
			}
		}


		/// <summary>
		/// Gets the containername of this document of what the field would be if there was a field used instead of this document
		/// </summary>
		[AllowInFilter(0)]
		public override string ContainerName
		{
			get 
			{
				if(this.ContainingField == null)
				{
					if(this.ContainingSuperTypeDocument == null)
					{
						// we don't have a container name
						return string.Empty;
					}
					return this.ContainingSuperTypeDocument.ContainerName;
				}
				return this.ContainingField.Name;
			}
		}


		/// <summary>
		/// Gets the cardinality of this fieldset
		/// </summary>
		[AllowInSettingRule("Cardinality")]
		[AllowInFilter(4)]
		public override CardinalityType Cardinality
		{
			get { return base.Cardinality; }
		}


		/// <summary>
		/// Gets the full path to root.
		/// </summary>
		/// <value>The full path to root.</value>
		[AllowInFilter(3)]
		public string FullPathToRoot { get { return DetermineFullPathToRootDocument(); } }
		#endregion
	}
}
