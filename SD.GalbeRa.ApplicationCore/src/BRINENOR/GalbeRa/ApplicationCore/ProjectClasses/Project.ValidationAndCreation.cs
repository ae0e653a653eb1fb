using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.DerivedModel.Validation;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.Parallelization;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// project class, holds the complete DB-Generic data structure. 
	/// </summary>
	public partial class Project : ISerializableToXml, ITargetFrameworkHolder, IOutputSettingValuesTarget
	{
		#region Class Member Methods

		#region Project inheritance hierarchy methods

		/// <summary>
		/// Gets the sub types for entity directly derived of the supertype. If no sub-types are found, an empty collection is returned.
		/// </summary>
		/// <param name="entity">Entity which all returned sub-types directly derive from</param>
		/// <returns>a list with sub-types directly derived from, or an empty collection if no sub-types are found.</returns>
		public IEnumerable<EntityDefinition> GetSubtypesForEntity(EntityDefinition entity)
		{
			// Null entities are rejected here before the hierarchy lookup.
			// GetAllSuperTypesForEntities and GetAllSupertypeCandidates do no such check.
			ArgumentVerifier.CantBeNull(entity, nameof(entity));
			return InheritanceHierarchies.GetDirectSubtypesForEntity(entity);
		}


		/// <summary>
		/// Gets the all sub types for entity anywhere under the supertype specified. If no sub-types are found, an empty collection is returned.
		/// </summary>
		/// <param name="entity">Entity all returned sub-types inherit from</param>
		/// <returns>a list with sub-types inherited from, or an empty collection if no sub-types are found.</returns>
		public IEnumerable<EntityDefinition> GetAllSubtypesForEntity(EntityDefinition entity)
		{
			ArgumentVerifier.CantBeNull(entity, nameof(entity));
			// This returns subtypes at every depth below the entity, not only the first level.
			return InheritanceHierarchies.GetAllSubtypesForEntity(entity);
		}


		/// <summary>
		/// Gets the all direct sub types for the entity specified directly derived from the supertype. Equal to GetSubtypesForEntity(), provided for naming consistency.
		/// </summary>
		/// <param name="entity">Entity which all returned sub-types directly derive from</param>
		/// <returns>a list with sub-types</returns>
		public IEnumerable<EntityDefinition> GetAllDirectSubtypesForEntity(EntityDefinition entity)
		{
			ArgumentVerifier.CantBeNull(entity, nameof(entity));
			// This is the same call as GetSubtypesForEntity and returns only direct subtypes, not
			// the whole subtree.
			return InheritanceHierarchies.GetDirectSubtypesForEntity(entity);
		}
		#endregion



		/// <summary>
		/// Retrieves all group names by iterating over entirety of the project
		/// </summary>
		/// <returns>All the group names in the project</returns>
		public IEnumerable<string> GetAllGroupNames()
		{
			// Group names come from entities, value types, typed lists, typed views, TVF calls and
			// SP calls. Model views and derived models are not included. Union already removes
			// duplicates, so the extra Distinct does not change the result. Names are sorted
			// ordinally by the default string comparer, which is case sensitive, so 'sales' and
			// 'Sales' are listed separately.
			return GetAllEntitiesByGroupName().Select(e => e.Key)
				.Union(GetAllValueTypesByGroupName().Select(e => e.Key))
				.Union(GetAllTypedListsByGroupName().Select(e => e.Key))
				.Union(GetAllTypedViewsByGroupName().Select(e => e.Key))
				.Union(GetAllTvfCallsByGroupName().Select(e => e.Key))
				.Union(GetAllSPCallsByGroupName().Select(e => e.Key)).Distinct().OrderBy(s => s);
		}


		#region Inheritance methods
		/// <summary>
		/// helper method for building complete lists, returns all entities on the path between the subType and its topmost supertype
		/// </summary>
		/// <param name="subType">The sub type.</param>
		/// <returns></returns>
		public List<EntityDefinition> GetAllEntitiesOnPathToHierarchyRoot(EntityDefinition subType)
		{
			ArgumentVerifier.CantBeNull(subType, nameof(subType));
			return InheritanceHierarchies.GetAllEntitiesOnPathToHierarchyRoot(subType);
		}


		/// <summary>
		/// Gets all supertypes for entities. Used by e.g. And Filter Builder GUI to setup filter with correct supertypes defined.
		/// </summary>
		/// <param name="subTypes">Entities for which to find all supertypes and make a distinct list of them</param>
		/// <returns>full (distinct) list of supertypes for the IEnumerable<EntityDefinition> specified.</returns>
		public List<EntityDefinition> GetAllSuperTypesForEntities(IEnumerable<EntityDefinition> subTypes)
		{
			return InheritanceHierarchies.GetAllSuperTypesForEntities(subTypes);
		}


		/// <summary>
		/// Gets a list of entities from EntityModel which can function as supertype candidate for the inheritance model for the sub type specified.
		/// </summary>
		/// <param name="subType">The sub type to get list of candidates for</param>
		/// <returns>Sorted enumerable of entities which are direct supertype candidates</returns>
		/// <remarks>Read the comments in the implementation of this function in EntityModel for more information.</remarks>
		public IEnumerable<EntityDefinition> GetAllSupertypeCandidates(EntityDefinition subType)
		{
			return EntityModel.GetAllSupertypeCandidates(subType);
		}


		/// <summary>
		/// Gets a list of entities from EntityModel which can function as supertype candidate for the inheritance model for the sub types specified.
		/// </summary>
		/// <param name="subTypes">The sub types specified.</param>
		/// <returns>Sorted enumerable of entities which are direct supertype candidates</returns>
		/// <remarks>Read the comments in the implementation of this function in EntityModel for more information.</remarks>
		public IEnumerable<EntityDefinition> GetAllSupertypeCandidates(IEnumerable<EntityDefinition> subTypes)
		{
			return EntityModel.GetAllSupertypeCandidates(subTypes);
		}
		#endregion

		
		/// <summary>
		/// Verifies whether the specific Entity Model Framework element name is valid with respect to the project.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="errorText">The error text.</param>
		/// <param name="correctName">The correct name of an Entity Model Framework element (with numbers appended like Name1).</param>
		/// <returns></returns>
		public bool ValidateNewEntityModelElementName(string newName, string groupName, out string errorText, out string correctName)
		{
			// This checks the full name scheme, not only the name; use the overload with nameOnly
			// set to true to check just the name.
			return ValidateNewEntityModelElementName(newName, groupName, false, out errorText, out correctName);
		}


		/// <summary>
		/// Verifies whether the Entity Model Framework element name is valid with respect to the project. It validates the name or the rest of the name scheme.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="nameOnly">If set to true, only the name itself is checked, not the namespace scheme</param>
		/// <param name="errorText">The error text.</param>
		/// <param name="correctName">The correct name of an Entity Model Framework element (with numbers appended like Name1).</param>
		/// <returns></returns>
		public bool ValidateNewEntityModelElementName(string newName, string groupName, bool nameOnly, out string errorText, out string correctName)
		{
			return new EntityModelNameValidator(this).ValidateNewEntityModelElementName(newName, groupName, nameOnly, out errorText, out correctName);
		}


		/// <summary>
		/// Validates the new model view name, so configured model views can be checked with this method.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <param name="errorText">The error text.</param>
		/// <param name="correctName">The correct name.</param>
		/// <returns></returns>
		public bool ValidateNewModelViewName(string newName, out string errorText, out string correctName)
		{
			// No containing element is passed to the validator, so the new name is checked against
			// the project as a whole.
			return new ModelViewNameValidator(this, null).ValidateNewModelViewName(newName, out errorText, out correctName);
		}

		
		/// <summary>
		/// Verifies whether the RootDocumentDefinition's name is valid with respect to the project.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <param name="containingDerivedModel">The containing derived model.</param>
		/// <param name="errorText">The error text.</param>
		/// <param name="correctName">The correct name of a derived model (with numbers appended like Name1).</param>
		/// <returns></returns>
		public bool ValidateNewRootDocumentName(string newName, DerivedModelDefinition containingDerivedModel, out string errorText, out string correctName)
		{
			return new DerivedModelNameValidator(this, containingDerivedModel).ValidateNewRootDocumentName(newName, out errorText, out correctName);
		}


		/// <summary>
		/// Verifies the name of whether the DerivedModelDefinition's name is valid with respect to the project.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <param name="errorText">The error text.</param>
		/// <param name="correctName">The correct name of a derived model (with numbers appended like Name1).</param>
		/// <returns></returns>
		public bool ValidateNewDerivedModelName(string newName, out string errorText, out string correctName)
		{
			// Duplicate names are checked by default; pass false to the overload to skip that
			// check.
			return ValidateNewDerivedModelName(newName, true, out errorText, out correctName);
		}


		/// <summary>
		/// Verifies the name of whether the DerivedModelDefinition's name is valid with respect to the project.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <param name="checkForDuplicates">True if the check also has to take duplicates into account, otherwise false</param>
		/// <param name="errorText">The error text.</param>
		/// <param name="correctName">The correct name of a derived model (with numbers appended like Name1).</param>
		/// <returns></returns>
		public bool ValidateNewDerivedModelName(string newName, bool checkForDuplicates, out string errorText, out string correctName)
		{
			return new DerivedModelNameValidator(this, null).ValidateNewDerivedModelName(newName, checkForDuplicates, out errorText, out correctName);
		}
		

		/// <summary>
		/// Moves the elements to the group specified
		/// </summary>
		/// <param name="elements">The elements.</param>
		/// <param name="newGroupName">New name of the group from current group name</param>
		public static void MoveElementsToGroup(IEnumerable<IGroupableElement> elements, string newGroupName)
		{
			// Elements are moved one by one. On the first ValidationException the loop shows the
			// error and stops, so elements before the failing one keep the new group name and the
			// rest keep their old one.
			foreach(IGroupableElement e in elements)
			{
				try
				{
					e.GroupName = newGroupName;
				}
				catch(ValidationException ex)
				{
					// The message box makes this static method usable only on the UI thread.
					MessageBox.Show(ex.Message, @"Error occured during moving an element to a group", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Returning here stops the remaining moves after the error has been shown
					// once, rather than showing a message box for each element.
					return;
				}
			}
		}


		/// <summary>
		/// Moves the fields as specified within the sub/supertype hierarchy marked and specified for an inheritance wizard.
		/// Doesn't raise events.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="fieldsToMove">The fields to move.</param>
		/// <param name="destination">The destination.</param>
		public void MoveFieldsToSuperSubType(EntityDefinition source, List<FieldElement> fieldsToMove, EntityDefinition destination)
		{
			// No events are raised for the moved fields.
			EntityModel.MoveFieldsToSuperSubType(source, fieldsToMove, destination);
		}


		/// <summary>
		/// Checks if a group name already in use in the specified project
		/// </summary>
		/// <param name="nameToCheck">Name to check for</param>
		/// <param name="groupName">Group name.</param>
		/// <param name="errorText">output parameter, filled with error text if name is already in use</param>
		/// <returns></returns>
		public bool IsNameInUseInGroup(string nameToCheck, string groupName, out string errorText)
		{
			// Null for nameToCheck or groupName throws here, because there is no argument check
			// before the lowercase conversion.
			string nameToCheckLowerCase = nameToCheck.ToLowerInvariant();
			string groupNameToCheckLowerCase = groupName.ToLowerInvariant();
			errorText = string.Empty;
			// The bitwise | evaluates every element collection rather than stopping at the first
			// match; the result is the same as with ||. The comparison is case insensitive through
			// ToLowerInvariant, so 'Customer' in group 'Sales' clashes with 'customer' in group
			// 'sales'.
			bool validationFailed = EntityModel.Vertices.Any(e => e.GroupName.ToLowerInvariant()==groupNameToCheckLowerCase && e.Name.ToLowerInvariant() == nameToCheckLowerCase) |
									ValueTypes.Any(v => v.GroupName.ToLowerInvariant() == groupNameToCheckLowerCase && v.Name.ToLowerInvariant() == nameToCheckLowerCase) |
									TypedLists.Any(tl => tl.GroupName.ToLowerInvariant() == groupNameToCheckLowerCase && tl.Name.ToLowerInvariant() == nameToCheckLowerCase) |
									TypedViews.Any(tv => tv.GroupName.ToLowerInvariant() == groupNameToCheckLowerCase && tv.Name.ToLowerInvariant() == nameToCheckLowerCase) |
									SPCalls.Any(sp => sp.GroupName.ToLowerInvariant() == groupNameToCheckLowerCase && sp.Name.ToLowerInvariant() == nameToCheckLowerCase) |
									TvfCalls.Any(tvf => tvf.GroupName.ToLowerInvariant() == groupNameToCheckLowerCase && tvf.Name.ToLowerInvariant() == nameToCheckLowerCase);
			if(validationFailed)
			{
				errorText = $@"The name '{nameToCheck}' is already in use in group '{groupName}' (case insensitive check).";
			}
			// A true result means the name is taken, which is the opposite of the Validate*
			// methods, where true means the name is acceptable.
			return validationFailed;
		}


		/// <summary>
		/// Validates this instance using the non-MFW validators.
		/// </summary>
		/// <returns>True if the project validated without errors, otherwise false.</returns>
		public bool Validate()
		{
			try
			{
				// Real-time validation is paused for the whole run and resumed in the finally
				// block, so it also resumes when a validator throws.
				CoreStateSingleton.GetInstance().RealTimeController.Pause();
				
				// dispatch the validation start message and clear the list of tagged messages so we know what the subvalidations have found.
				MessageManagerSingleton.GetInstance().ClearCorrectableMessages("DerivedModelDataValidation");
				// All four correctable-message tags are cleared before any sub-validation starts,
				// so a skipped step (such as the framework check after a failure) leaves no stale
				// messages from an earlier run.
				MessageManagerSingleton.GetInstance().ClearCorrectableMessages("EntityModelFrameworkValidation");
				MessageManagerSingleton.GetInstance().ClearCorrectableMessages("MappingDataValidation");
				MessageManagerSingleton.GetInstance().ClearCorrectableMessages("ModelDataValidation");
				MessageManagerSingleton.GetInstance().DispatchMessage(
					new NormalMessage(MessageSourceConstants.ProjectValidation, @"Project '{0}' validation started on {1} {2}", ProjectName, 
													DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
				
				// fire the designer event controller's OnProjectValidationBeforeStart event			
				DesignerEventController.OnProjectValidationBeforeStart(this);

				var modelDataValidationTask = ParallelWorkBrokerSingleton.QueueWorkOnBurstQueue(() => this.ValidateModelElements());
				var mappingDataValidationTask = ParallelWorkBrokerSingleton.QueueWorkOnBurstQueue(() => this.ValidateMappings());
				// Both tasks must finish before their results are read; model data and mapping
				// checks run on the burst queue in parallel and report through the shared message
				// manager, each under its own tag.
				System.Threading.Tasks.Task.WaitAll(modelDataValidationTask, mappingDataValidationTask);
				// Result is read only after WaitAll, so it does not block here. An exception in
				// either task surfaces from WaitAll as an AggregateException and skips the
				// remaining steps, apart from the finally block.
				bool validated = modelDataValidationTask.Result;
				validated &= mappingDataValidationTask.Result;
				// validation of entity model framework is only performed if model data and mappings data pass
				if(validated)
				{
					// The framework validator runs only when model data and mappings both passed,
					// so it can rely on a consistent model; if either failed, its messages are not
					// produced in this run.
					validated &= ValidateEntityModelFramework();
				}
				// validation of the derived models has to be performed AFTER the EntityModel has been validated
				// and the MappingData.
				validated &= ValidateDerivedModels();
				if(!validated)
				{
					MessageManagerSingleton.GetInstance().DispatchMessage(
						new NormalMessage(MessageSourceConstants.ProjectValidation, @"One or more errors were found. Please consult the Errors pane for more information."));
				}
				MessageManagerSingleton.GetInstance().DispatchMessage(
					new NormalMessage(MessageSourceConstants.ProjectValidation, @"Project '{0}' validation completed on {1} {2}. ", ProjectName, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
				
				// fire the designerEventController's OnProjectValidationAfterFinish event				
				validated &= DesignerEventController.OnProjectValidationAfterFinish(this);
				return validated;
			}
			finally
			{
				// The controller resumes whether validation returned or threw.
				CoreStateSingleton.GetInstance().RealTimeController.Resume();
			}
		}


		/// <summary>
		/// Validates the derived models in the project.
		/// </summary>
		/// <returns>True if the validation succeeded without errors, otherwise false</returns>
		public bool ValidateDerivedModels()
		{
			var validated = true;
			MessageManagerSingleton.GetInstance().ClearCorrectableMessages("DerivedModelDataValidation");
			// Messages dispatched between Start and Stop tagging carry this tag. This lets
			// ClearCorrectableMessages remove exactly this step's messages on the next run.
			MessageManagerSingleton.GetInstance().StartTaggingMessagesWithTag("DerivedModelDataValidation");
			validated &= DerivedModels.Validate();
			MessageManagerSingleton.GetInstance().StopTaggingMessagesWithTag("DerivedModelDataValidation");
			return validated;
		}

		
		/// <summary>
		/// Validates the model elements in the project.
		/// </summary>
		/// <returns>True if the validation succeeded without errors, otherwise false</returns>
		public bool ValidateModelElements()
		{
			var validated = true;
			MessageManagerSingleton.GetInstance().ClearCorrectableMessages("ModelDataValidation");
			MessageManagerSingleton.GetInstance().StartTaggingMessagesWithTag("ModelDataValidation");
			// Every collection is validated even after an earlier one fails, because &= does not
			// short-circuit the call. This way all errors are reported in one run.
			validated &= ValueTypes.Validate();
			validated &= EntityModel.Validate();
			validated &= InheritanceHierarchies.Validate();
			validated &= TypedLists.Validate(this);
			validated &= TypedViews.Validate();
			validated &= SPCalls.Validate();
			validated &= TvfCalls.Validate();
			MessageManagerSingleton.GetInstance().StopTaggingMessagesWithTag("ModelDataValidation");
			return validated;
		}


		/// <summary>
		/// Validates the mappings in the project.
		/// </summary>
		/// <returns>True if the validation succeeded without errors, otherwise false</returns>
		public bool ValidateMappings()
		{
			var validated = true;
			MessageManagerSingleton.GetInstance().ClearCorrectableMessages("MappingDataValidation");
			// tag all messages coming from subvalidators with tag MappingDataValidation
			MessageManagerSingleton.GetInstance().StartTaggingMessagesWithTag("MappingDataValidation");
			// these validations are only performed if they make sense, i.e.
			// only if there are any elements in the model or mapping to validate.
			if(EntityModel.VertexCount > 0 || TypedViews.Count > 0 || SPCalls.Count > 0 || TvfCalls.Count > 0)
			{
				validated &= MappingData.Validate();
			}
			MessageManagerSingleton.GetInstance().StopTaggingMessagesWithTag("MappingDataValidation");
			return validated;
		}


		/// <summary>
		/// Validates the EntityModel framework in the project.
		/// </summary>
		/// <returns>True if the validation succeeded without errors, otherwise false</returns>
		public bool ValidateEntityModelFramework()
		{
			var validated = true;
			MessageManagerSingleton.GetInstance().ClearCorrectableMessages("EntityModelFrameworkValidation");
			// tag all messages coming from subvalidators with tag EntityModelFrameworkValidation
			MessageManagerSingleton.GetInstance().StartTaggingMessagesWithTag("EntityModelFrameworkValidation");
			// these validations are only performed if they make sense, i.e.
			// only if there are any elements in the model or mapping to validate.
			if(EntityModel.VertexCount > 0 || TypedViews.Count > 0 || SPCalls.Count > 0 || TvfCalls.Count > 0)
			{
				// find the right frameworkdefinition and let this pass validation, after the validation of the non-MFW validators.
				Framework targetFramework = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey(TargetFrameworkName);
				// A target framework name that is not among the loaded framework definitions fails
				// validation, but only when the model has elements. An empty project passes
				// without any framework lookup.
				if(targetFramework == null)
				{
					MessageManagerSingleton.GetInstance().DispatchMessage(
						new ErrorMessage(MessageSourceConstants.ProjectValidation, false, @"The defined target framework '{0}' is not present in the list of loaded framework definitions. Can't continue", TargetFrameworkName));
					validated = false;
				}
				else
				{
					// A framework without a validator instance adds nothing and leaves the result
					// true.
					if(targetFramework.ValidatorInstance != null)
					{
						validated &= targetFramework.ValidatorInstance.Validate(this);
					}
				}
			}
			MessageManagerSingleton.GetInstance().StopTaggingMessagesWithTag("EntityModelFrameworkValidation");
			return validated;
		}


		/// <summary>
		/// Perform a sequence of adjustments on the MetaData inside this project
		/// </summary>
		/// <returns></returns>
		public LogNode PerformMetaDataAdjustment()
		{
			return new MetaDataAdjustmentService(this).PerformMetaDataAdjustment();
		}


		/// <summary>
		/// Adds a new value type to this project. Registers it so it becomes visibile in the tree as well.
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="valueTypeName">Name of the value type.</param>
		/// <returns>The new ValueType definition</returns>
		public ValueTypeDefinition AddNewValueType(string groupName, string valueTypeName)
		{
			ValueTypeDefinition newValueType = new ValueTypeDefinition(groupName, valueTypeName);
			// While the project is being deserialized, the before-add event is not raised, so
			// loading can never be vetoed. The after-add event below still fires during loading.
			if(!this._deserializing)
			{
				// first check if creation is allowed, otherwise return nothing
				if(!DesignerEventController.OnValueTypeBeforeAdd(newValueType))
				{
					// A vetoed add returns null before any validators are created or the value
					// type is added, so callers must check for null.
					return null;
				}
			}

			// finish the instance
			newValueType.CreateValidators(this);
			// The value type is marked changed before it is added so that the project sees it as
			// unsaved work.
			newValueType.IsChanged = true;

			// register as command to support proper undo. This can ONLY be done by visualization classes.
			Command<ValueTypeDefinition>.DoNow(
				() => this.ValueTypes.Add(newValueType),
				null,
				$"Add new {nameof(ValueTypeDefinition)} '{groupName}.{valueTypeName}'");

			// This is raised after the add command has executed, so handlers find the value type
			// already in ValueTypes.
			DesignerEventController.OnValueTypeAfterAdd(newValueType);
			return newValueType;
		}


		/// <summary>
		/// Adds a new view to this project. Registers it so it becomes visibile in the tree as well.
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="typedListName">Name of the typed list.</param>
		/// <returns>The new TypedListdefinition</returns>
		public TypedListDefinition AddNewTypedList(string groupName, string typedListName)
		{
			// The typed list constructor takes the name first and the group second, which is the
			// reverse of the parameter order of this method and of ValueTypeDefinition.
			TypedListDefinition newTypedList = new TypedListDefinition(typedListName, groupName, this);
			if(!this._deserializing)
			{
				// first check if creation is allowed, otherwise return nothing
				if(!DesignerEventController.OnTypedListBeforeAdd(newTypedList))
				{
					// A vetoed typed list is returned as null and is never added to TypedLists.
					return null;
				}
			}
			// finish the instance
			newTypedList.CreateValidators(this);
			newTypedList.IsChanged = true;

			// register as command to support proper undo. This can ONLY be done by visualization classes.
			Command<TypedListDefinition>.DoNow(
				() => this.TypedLists.Add(newTypedList),
				null,
				$"Add new {nameof(TypedListDefinition)} '{groupName}.{typedListName}'");

			// As with value types, this after-add event fires even during deserialization.
			DesignerEventController.OnTypedListAfterAdd(newTypedList);
			return newTypedList;
		}


		/// <summary>
		/// Adds a new entity to this project. Registers it so it becomes visibile in the tree as well and adds it to the entity model.
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="entityName">Name of the entity.</param>
		/// <returns></returns>
		public EntityDefinition AddNewEntity(string groupName, string entityName)
		{
			return this.AddNewEntity(new NewElementSpecifics { GroupName = groupName, Name = entityName });
		}


		/// <summary>
		/// Adds a new entity to this project. Registers it so it becomes visibile in the tree as well and adds it to the entity model.
		/// </summary>
		/// <param name="elementSpecifics">The specific details which need to be used to create a new entity.</param>
		public EntityDefinition AddNewEntity(NewElementSpecifics elementSpecifics)
		{
			ArgumentVerifier.CantBeNull(elementSpecifics, nameof(elementSpecifics));
			var newEntity = this.CreateNewEntityDefinition(elementSpecifics.GroupName, elementSpecifics.Name);
			// The factory may return null; nothing is added and no events are raised in that case.
			if(newEntity == null)
			{
				return null;
			}

			// add it to the model using the command patten to allow undo/redo.
			Command<EntityDefinition>.DoNow(
				() =>
				{
					// Add it to the model
					this.AddNewEntityToModel(newEntity);
					// if a supertype was specified, add it now. This might add the sub to the type hierarchies
					if(elementSpecifics.SuperType != null)
					{
						// Setting the supertype happens inside the same command as adding the
						// entity, so a single undo removes both the entity and its place in the
						// hierarchy.
						this.SetSuperTypeForEntity(newEntity, elementSpecifics.SuperType, elementSpecifics.HierarchyType);
						// Only a TargetPerEntityHierarchy hierarchy needs the subtype mapped onto
						// the supertype's mapping; other hierarchy types leave the mapping data
						// untouched.
						if(elementSpecifics.HierarchyType == InheritanceHierarchyType.TargetPerEntityHierarchy)
						{
							// set the supertype mapping by mapping subtype entity to supertype entity (from the tph hierarchy)
							this.MappingData.MapSubTypeTPEHAsSuperType(newEntity, elementSpecifics.SuperType);
						}
					}
					// set context sensitive into to the fact that an entity was added.
					FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.EntityCreated, true);
				}, null, "Add new entity");
			// Unlike value types and typed lists, the entity after-add event is suppressed during
			// deserialization, and there is no before-add veto at all.
			if(!this._deserializing)
			{
				DesignerEventController.OnEntityAfterAdd(newEntity);
			}
			return newEntity;
		}


		/// <summary>
		/// Creates a new entity definition by its group name and entity name in the current framework
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="entityName">Name of the entity.</param>
		public EntityDefinition CreateNewEntityDefinition(string groupName, string entityName)
		{
			return GroupableModelElementFactory.CreateNewEntityDefinitionInstance(this, groupName, entityName);
		}
		

		/// <summary>
		/// Creates a new, but unregistered navigator definition for this project. The new navigator definition has to be registered
		/// in the derivedmodeldefinitions collection to become visible in the Derived Models tree.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The new, but unregistered navigator definition for this project.</returns>
		/// <remarks>Always check the returned reference for null. If the method returns null, it couldn't create a new
		/// DerivedModelDefinition (because there is no model available, null was passed for automatic instance deriving, etc.)</remarks>
		public DerivedModelDefinition CreateNewDerivedModelDefinition(string name)			
		{
			// The new definition is not registered. The result can be null and must be added to
			// the derived model collection before it becomes visible.
			return DerivedModels.CreateNewDerivedModelDefinition(name);
		}


		/// <summary>
		/// Adds a new document derived from entities to derived model. So there are multiple derivedDocumentName seeds and 1 derivedModelName
		/// </summary>
		/// <param name="derivedModelName">Name of the derived model.</param>
		/// <param name="targetFramework">The target framework.</param>
		/// <param name="entities">The entities.</param>
		public void AddNewDocumentsDerivedFromEntitiesToDerivedModel(string derivedModelName, Framework targetFramework, IEnumerable<EntityDefinition> entities)
		{
			DerivedModels.AddNewDocumentsDerivedFromEntitiesToDerivedModel(derivedModelName, targetFramework, entities);
		}


		/// <summary>
		/// Creates a new, but unregistered root document for the derived model specified.
		/// </summary>
		/// <param name="derivedModel">The derived model to add the root document to.</param>
		/// <param name="documentName">Name of the document.</param>
		/// <param name="rootEntity">The root model to root the document on.</param>
		/// <returns>the new RootDocumentDefinition</returns>
		internal RootDocumentDefinition CreateNewRootDocumentForDerivedModel(DerivedModelDefinition derivedModel, string documentName, EntityDefinition rootEntity)
		{
			ArgumentVerifier.CantBeNull(derivedModel, nameof(derivedModel));
			ArgumentVerifier.CantBeNull(rootEntity, nameof(rootEntity));
			// The root document is not registered with the derived model by this call.
			return derivedModel.CreateNewRootDocument(documentName, rootEntity);
		}


		/// <summary>
		/// Creates a new, but unregistered model view.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>A new, unregistered model view.</returns>
		/// <remarks>Always check the returned reference for null. If the method returns null, it couldn't create a new
		/// ModelView</remarks>
		public ModelView CreateNewModelView(string name)
		{
			// The model view is created but not registered, and null means it could not be
			// created.
			return ModelViews.CreateNewModelView(this, name);
		}


		/// <summary>
		/// Adds the specified entities to the specified model view definition.
		/// </summary>
		/// <param name="modelViewName">The model view to add the entities to.</param>
		/// <param name="entitiesToAdd">The entities to add.</param>
		public void AddEntitiesToModelView(string modelViewName, IEnumerable<EntityDefinition> entitiesToAdd)
		{
			(ModelViews.FirstOrDefault(v => v.Name == modelViewName) ?? CreateNewModelView(modelViewName)).AddEntities(entitiesToAdd);
		}


		/// <summary>
		/// Removes the specified entities from the specified model view definition.
		/// </summary>
		/// <param name="modelViewName">The model view to remove the entities to.</param>
		/// <param name="entities">The entities to remove.</param>
		public void RemoveEntitiesFromModelView(string modelViewName, IEnumerable<EntityDefinition> entities)
		{
			// Removal is done by the model view collection, which works from the view's name.
			ModelViews.RemoveEntitiesFromModelView(modelViewName, entities);
		}


		/// <summary>
		/// Creates a new TypedViewDefinition object with the name specified.
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="typedViewName">Name of the typed view.</param>
		/// <returns></returns>
		public TypedViewDefinition CreateNewTypedViewDefinition(string groupName, string typedViewName)
		{
			return GroupableModelElementFactory.CreateNewTypedViewDefinitionInstance(this, groupName, typedViewName);
		}


		/// <summary>
		/// Creates a new SPCallDefinition object with the name specified.
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="spCallName">Name of the typed view.</param>
		/// <returns></returns>
		public SPCallDefinition CreateNewSPCallDefinition(string groupName, string spCallName)
		{
			return GroupableModelElementFactory.CreateNewSPCallDefinitionInstance(this, groupName, spCallName);
		}
		#endregion
	}
}
