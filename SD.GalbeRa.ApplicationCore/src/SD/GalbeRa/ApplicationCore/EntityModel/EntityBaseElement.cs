using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.ApplicationCore.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Base class for all elements which have fields. 
	/// </summary>
	public abstract class EntityBaseElement : GroupableModelElement
	{
		#region Class Member Declarations
		private UniqueConstraintList _uniqueConstraints;
		private MultiValueDictionary<string, IFieldElementCore> _fieldCacheForLoad;
		#endregion


		/// <summary>CTor</summary>
		protected EntityBaseElement(string groupName, string name, FrameworkSettingTargetElementType targetElementType, FrameworkSettingTargetElementType fieldsTargetElementType)
			: base(groupName, name, targetElementType, fieldsTargetElementType)
		{
			// Every UC created through the list gets a fresh UniqueConstraint instance.
			_uniqueConstraints = new UniqueConstraintList() { NewUcFactoryFunc = () => new UniqueConstraint() };
			// Changes inside a UC and changes to the list itself both mark this element as changed
			// for its unique constraints.
			_uniqueConstraints.UniqueConstraintInListChanged += new EventHandler<SD.GalbeRa.ApplicationCore.EventArguments.UniqueConstraintListChangedEventArgs>(this._uniqueConstraints_UniqueConstraintInListChanged);
			_uniqueConstraints.ListChanged += new ListChangedEventHandler(this._uniqueConstraints_ListChanged);
		}


		#region Class Property Declarations
		/// <summary>Gets the unique constraints list.</summary>
		public UniqueConstraintList UniqueConstraints
		{
			get { return _uniqueConstraints; }
		}
		#endregion


		#region Class Method Declarations
		/// <summary>
		/// Checks if the passed in list of fields can be converted to a value type: none of the fields may be part of the identifying fields
		/// or be a discriminator.
		/// </summary>
		/// <param name="fields">The fields to check</param>
		/// <returns>True if the passed in list of fields can be cast to a single valuetype, otherwise false.</returns>
		public override bool CheckIfFieldsCanBeConvertedToValueType(List<FieldElement> fields)
		{
			// Empty or null input is never convertible. Identifying and discriminator fields can't
			// move into a value type.
			if(fields == null || fields.Count <= 0)
			{
				return false;
			}
			return !fields.Any(f => f.IsPartOfIdentifyingFields) && !fields.Any(f => f.IsDiscriminator);
		}
		
		
		/// <summary>
		/// Checks if the passed in list of fields can be bounced to local fields
		/// </summary>
		/// <param name="fields">The fields to check</param>
		/// <returns>True if the passed in list of fields can be bounced to local fields, otherwise false.</returns>
		public override bool CheckIfFieldsCanBeBouncedToLocalFields(List<FieldElement> fields)
		{
			if(fields == null || fields.Count <= 0)
			{
				return false;
			}
			// True when at least one field is value-type based; other fields in the list are
			// allowed and ignored by the bounce.
			return fields.Any(f => f.FieldType != null && f.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition);
		}


		/// <summary>
		/// Bounces all value type fields inside the list to new fields inside this container
		/// </summary>
		/// <param name="fieldsToConvert">Fields to convert</param>
		internal void BounceValueTypesInSelectedToLocalFields(List<FieldElement> fieldsToConvert)
		{
			if(fieldsToConvert == null || fieldsToConvert.Count <= 0)
			{
				return;
			}
			// Fields from another element are rejected as a whole group: the bounce only ever
			// edits this element's own field list, so mixing in foreign fields silently does
			// nothing.
			if(fieldsToConvert.Any(f => f.ContainingElement != this))
			{
				return;
			}
			
			List<FieldElement> fieldsToRemove = new List<FieldElement>();
			Dictionary<string, FieldElement> newFields = new Dictionary<string, FieldElement>();
			foreach(FieldElement fieldToBounce in fieldsToConvert)
			{
				ValueTypeDefinition valueType = fieldToBounce.FieldType as ValueTypeDefinition;
				if(valueType==null)
				{
					// Fields that aren't value-type based are skipped and stay in place; only
					// value-type fields are removed and replaced.
					continue;
				}
				
				foreach(FieldElement sourceFieldInNewValueType in valueType.Fields.ApplyFieldOrdering())
				{
					// Each new field is named by prefixing the old field's name to the value type
					// member's name, e.g. field "Address" with member "Street" gives
					// "AddressStreet". Dictionary.Add throws on a duplicate key, so two bounced
					// fields yielding the same combined name abort the whole bounce before any
					// change is made.
					newFields.Add(string.Format("{0}{1}", fieldToBounce.Name, sourceFieldInNewValueType.Name), sourceFieldInNewValueType);
				}
				// old field will be removed now. 
				fieldsToRemove.Add(fieldToBounce);
			}
			
			// clone all fields in the dictionary
			List<FieldElement> newFieldsToAdd = newFields.Select(kvp => kvp.Value.Clone(this, kvp.Key)).ToList();
			
			string oldFieldNames = string.Join(", ", fieldsToConvert.Select(f => f.FullName).ToArray());
			string newFieldNames = string.Join(", ", newFieldsToAdd.Select(f => f.FullName).ToArray());
			// All removals and additions run inside one command, so a single undo restores the
			// original value-type fields and drops the clones together. Names and clones are built
			// beforehand so the command body only mutates.
			Command<Project>.DoNow(() =>
									{
										// first remove all old fields, which are value type based
										foreach(FieldElement fieldToBounce in fieldsToRemove)
										{
											RemoveFieldElement(fieldToBounce);
										}
										// add all the cloned fields to us
										foreach(FieldElement newField in newFieldsToAdd)
										{
											this.Fields.Add(newField);
										}
									}, null, "Bounced field(s) '{0}' to field(s) '{1}'".AsFormatted(oldFieldNames, newFieldNames));
		}


		/// <summary>
		/// Finds the field specified by name, means only fields which come directly out of the entity, if <see cref="E:includeInherited"/> is true,
		/// includes inherited fields which aren't defined directly within the model.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="includeInherited">if set to <c>true</c> [include inherited].</param>
		/// <returns>field with specified name from direct fields or field with specified fieldname from value type. Returns null if not found</returns>
		internal IFieldElementCore FindFieldByName(string name, bool includeInherited = false)
		{
			// Without a load cache every lookup scans all fields. With a cache, the
			// includeInherited argument is ignored and the set captured when the cache was built
			// is used instead, and the first field added under a name wins.
			if(this._fieldCacheForLoad == null)
			{
				return this.GetAllFieldsInElement(includeInherited).FirstOrDefault(f => f.Name == name);
			}
			else
			{
				return this._fieldCacheForLoad.GetValues(name, true).FirstOrDefault();
			}
		}
		
		
		/// <summary>
		/// Builds a cache of fields for load purposes, to prevent strong scans. 
		/// </summary>
		/// <param name="includeInherited">if set to <c>true</c> [include inherited].</param>
		internal void CacheFieldsForLoad(bool includeInherited = false)
		{
			// Several fields may share a name, hence a multi-value dictionary. The cache is a
			// snapshot: fields added or removed after this call aren't seen by FindFieldByName
			// until the cache is cleaned.
			this._fieldCacheForLoad = new MultiValueDictionary<string, IFieldElementCore>();
			foreach(IFieldElementCore field in this.GetAllFieldsInElement(includeInherited))
			{
				this._fieldCacheForLoad.Add(field.Name, field);
			}
		}
		
		
		/// <summary>
		/// Cleans up the memory used for the field cache for load.
		/// </summary>
		internal void CleanFieldCachesForLoad()
		{
			// Must only be called after CacheFieldsForLoad; clearing a null cache throws. Setting
			// the field to null switches FindFieldByName back to scanning.
			this._fieldCacheForLoad.Clear();
			this._fieldCacheForLoad = null;
		}
		

		/// <summary>
		/// Replaces the existing field in entity with a new value type based field. By supplying a new valuetype and isNewValueType = true, the value type is added to
		/// the collection passed in, otherwise not.
		/// </summary>
		/// <param name="fieldsToConvert">fields to convert.</param>
		/// <param name="replacement">The replacement value type to use.</param>
		/// <param name="valueTypesContainer">ValueTypes container, the collection the replacement value type is added to</param>
		/// <param name="isNewValueType">if true, the new valueType is added to the valueTypesContainer collection.</param>
		internal void ReplaceExistingFieldsInElementWithValueType(List<FieldElement> fieldsToConvert, ValueTypeDefinition replacement, ValueTypeDefinitionList valueTypesContainer, bool isNewValueType)
		{
			// the order of fields in the ValueType will be the same as the order they were in the entity, so apply ordering based
			// on that. If all fields aren't part of the target framework, use defined order. 
			IEnumerable<FieldElement> fieldsToProcess = (fieldsToConvert.Any(f => f.FieldIndex >= 0))
															? fieldsToConvert.ApplyFieldOrdering()
															: fieldsToConvert;
			// create a new field based on the value type
			FieldElement newField = new FieldElement(this, string.Format("{0}{1}Field", replacement.GroupName, replacement.Name),
													 0, 0, 0, string.Empty, fieldsToConvert.All(f => f.IsOptional), false, replacement,
													 false, ParameterDirection.InputOutput, FrameworkSettingTargetElementType.NormalField);

			// The before-add event can veto a new value type; returning here happens before the
			// command is created, so nothing is changed and nothing lands on the undo stack.
			if(isNewValueType && !DesignerEventController.OnValueTypeBeforeAdd(replacement))
			{
				return;
			}

			string oldFieldNames = string.Join(", ", fieldsToConvert.Select(f => f.FullName).ToArray());
			// The replacement field is added before the old fields are removed, and for a new
			// value type each old field is moved into it and re-parented. For an existing value
			// type the old fields are only removed, not moved.
			Command<Project>.DoNow(() =>
									{
										// if the valueType is new, add it
										if(isNewValueType)
										{
											valueTypesContainer.Add(replacement);
										}
										// add the replacement field to us
										this.Fields.Add(newField);
										bool anyIndexWasSet = false;
										foreach(FieldElement fieldToChange in fieldsToProcess)
										{
											// remove the old field
											this.RemoveFieldElement(fieldToChange);
											// add it to the valueType, if it's new
											if(isNewValueType)
											{
												replacement.Fields.Add(fieldToChange);
												fieldToChange.SetNewContainingElement(replacement);
												anyIndexWasSet |= fieldToChange.FieldIndex >= 0;
											}
										}
										// Order fix-up only runs when at least one moved field
										// carried a framework index (FieldIndex >= 0); fields
										// without an index keep the order in which they were
										// added.
										if(anyIndexWasSet)
										{
											replacement.Fields.FixupFieldOrderIfNecessary();
										}
									}, null, "Converted the field(s) '{0}' of element '{1}' into value type '{2}'".AsFormatted(oldFieldNames, this.FullName, replacement.FullName));
		}


		/// <summary>
		/// De-serializes the unique constraint from the specified bucket.
		/// </summary>
		/// <param name="bucket">The bucket.</param>
		internal void DeserializeUniqueConstraintFromBucket(UniqueConstraintReadXmlBucket bucket)
		{
			// The previous flag is restored rather than reset to false, so nested calls during an
			// outer load keep Deserializing true. An exception in DeserializeFromBucket leaves the
			// flag set.
			bool wasDeserializing = Deserializing;
			Deserializing = true;
			
			UniqueConstraint uc = new UniqueConstraint();
			uc.DeserializeFromBucket(bucket, GetAllFieldsSuitableForUCs());
			this.UniqueConstraints.Add(uc);
			Deserializing = wasDeserializing;
		}
		

		/// <summary>
		/// Creates the validators for this entity.
		/// </summary>
		/// <param name="containingProject">containingProject.</param>
		protected internal override void CreateValidators(Project containingProject)
		{
			base.CreateValidators(containingProject);
			this.UniqueConstraints.NameValidatorToUse = new UniqueConstraintNameValidator(this, containingProject);
		}
		
		
		/// <summary>
		/// Propagates the validators to all loaded objects.
		/// </summary>
		protected internal override void PropagateValidatorsToLoadedObjects()
		{
			base.PropagateValidatorsToLoadedObjects();
			this.UniqueConstraints.PropagateValidatorsToLoadedObjects();
		}
		
		
		/// <summary>
		/// Validates this entity
		/// </summary>
		/// <param name="containingProject">Project this object is part of</param>
		/// <param name="silentValidation">If true, will not report errors to the user like message boxes. If false it's free to do that.</param>
		/// <returns>
		/// The result of the validation process.
		/// </returns>
		protected internal override bool Validate(Project containingProject, bool silentValidation)
		{
			bool validatedOk = true;
			// Each UC is validated even after a failure, so all problems get reported in one pass;
			// a copy of the list is iterated in case validation changes it.
			foreach(UniqueConstraint uc in UniqueConstraints.ToListSafe())
			{
				validatedOk &= uc.Validate(() =>
										   {
											   MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(CreateSourceLocationDataObject());
										   }, this);
			}
			
			// With groups as separate projects, a field may only use a value type from its own
			// group; this check only fails validation and never alters the fields.
			if(containingProject.Properties.GroupUsage == GroupUsageType.AsSeparateProjects)
			{
				var fieldsUsingValueTypesNotInContainingGroup = this.Fields.ToListSafe().Cast<IFieldElementCore>()
										.Where(f => f.FieldType != null &&
													f.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition &&
													((ValueTypeDefinition)f.FieldType).GroupName != this.GroupName);
				int fieldsFoundOfWrongGroup = fieldsUsingValueTypesNotInContainingGroup.Count();
				if(fieldsFoundOfWrongGroup > 0)
				{
					validatedOk = false;
					if(!silentValidation)
					{
						MessageManagerSingleton.GetInstance().DispatchMessage(
							new ErrorMessage(FullName, true, "The {0} '{1}' has one or more fields which have a ValueTypeDefinition as type which is in another group than the {0}. This isn't allowed as the GroupUsage setting in the project properties is set to 'AsSeparateProjects'.", GetElementNameForErrorReporting(), FullName)
							.AddCorrection(string.Format("Open '{0}' in its editor and manually correct the fields with the wrong types.", FullName), 
										   1, () =>
											   {
												   MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(CreateSourceLocationDataObject());
											   }, CorrectionActionType.None));
					}
				}
			}

			// This element's checks already ran, so base validation is still performed and reports
			// its own errors even when validatedOk is false.
			return base.Validate(containingProject, silentValidation) && validatedOk;
		}
		

		/// <summary>
		/// If the reader points at additional data which has to be imported, this method is called to import it.
		/// </summary>
		/// <param name="reader">Reader to read from</param>
		/// <param name="containingProject">Project containing this model element</param>
		protected override void DeserializeAdditionalData(XmlReader reader, Project containingProject)
		{
			// Only the UniqueConstraints element is read here; other additional data is left
			// untouched for the reader's caller.
			if(reader.LocalName == "UniqueConstraints")
			{
				this.UniqueConstraints.DeserializeFromReader(reader, this, containingProject);		
			}
		}
		
		
		/// <summary>
		/// Gets all containing unique constraints for fieldInPath and the complete path. 
		/// </summary>
		/// <param name="mappableField">field to search containing UCs for</param>
		/// <param name="indexInPath">index inside the path of mappablefield to start evaluating</param>
		/// <param name="alsoValueTypedUCs">if true, also the UCs containing valuetype fields are returned. if false, they're not.</param>
		/// <returns>list of found ucs containing that particual field inside the complete path</returns>
		protected List<UniqueConstraint> GetAllContainingUniqueConstraints(MappableFieldWrapper mappableField, int indexInPath, bool alsoValueTypedUCs)
		{
			// A positive index means the field sits inside a value type; those UCs are only
			// returned when explicitly asked for.
			if(indexInPath > 0 && !alsoValueTypedUCs)
			{
				// valuetype, we can't return any UCs as that would result in the wrong set of UCs being returned. 
				return new List<UniqueConstraint>();
			}
			// The last path element is the field itself, so the UCs of this element are matched
			// against the referred field by reference.
			if(indexInPath == mappableField.Path.Count - 1)
			{
				// we're looking in ourselves for UCs containing the target field.
				return
					this.UniqueConstraints.Where(uc => uc.Any(f=> f == (IFieldElementCore)mappableField.ReferredField)).ToList();
			}
			// not yet at the end, the field at indexInPath should be a valuetype. 
			ValueTypeDefinition currentValueType = mappableField.Path[indexInPath].FieldType as ValueTypeDefinition;
			// Every path element before the last must be value-type based, otherwise the path is
			// inconsistent and this is treated as an internal error.
			if(currentValueType == null)
			{
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), "The field '{0}' at index '{1}' of mappable field '{2}' isn't a value type!".AsFormatted(mappableField.Path[indexInPath].FullName, indexInPath, mappableField.PathAsStringForTargetFieldName));
			}
			// Recursion descends one path level per call into the value type, so the result comes
			// from the element that directly owns the field.
			return currentValueType.GetAllContainingUniqueConstraints(mappableField, indexInPath + 1, alsoValueTypedUCs);
		}

		
		/// <summary>
		/// Serializes this instance to the writer passed in.
		/// </summary>
		/// <param name="serializer">Serializer to use</param>
		protected override void SerializeAdditionalData(ISerializer serializer)
		{
			_uniqueConstraints.SerializeToWriter(serializer);
		}
		
		
		/// <summary>
		/// Gets the name of the element for XML.
		/// </summary>
		protected internal override string GetElementNameForXml()
		{
			return "EntityBaseElement";
		}


		/// <summary>
		/// Gets all fields subclasses can use for this entity which should be suitable for use in ucs. 
		/// </summary>
		/// <returns></returns>
		protected virtual HashSet<IFieldElementCore> GetAllFieldsSuitableForUCs()
		{
			// Subclasses override this to widen the set of fields a UC may reference; by default
			// only direct fields qualify.
			return new HashSet<IFieldElementCore>(this.Fields.Cast<IFieldElementCore>());
		}

		#region EventHandlers		
		private void _uniqueConstraints_ListChanged(object sender, ListChangedEventArgs e)
		{
			MarkElementAsChanged(GroupableModelElementChangeType.UniqueConstraints);
		}


		private void _uniqueConstraints_UniqueConstraintInListChanged(object sender, UniqueConstraintListChangedEventArgs e)
		{
			MarkElementAsChanged(GroupableModelElementChangeType.UniqueConstraints);
		}
		#endregion

		#endregion
	}
}
