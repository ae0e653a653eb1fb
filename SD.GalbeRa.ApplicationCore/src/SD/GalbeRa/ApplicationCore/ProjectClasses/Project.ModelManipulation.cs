using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.WorkBroker;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Core;
using BRINENOR.Tools.Algorithmia;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// Contains all the Projectdata Entity classes defining a Project in the application.
	/// </summary>
	public partial class Project : ISerializableToXml, ITargetFrameworkHolder, IOutputSettingValuesTarget
	{
		#region Runtime related
		/// <summary>
		/// Method which creates a new TvfCallDefinition user-data object with the given name and a return type equal to returnElementName.
		/// Returns a matching one if it already exists. The new TvfCallDefinition is added to this project's TvfCallDefinition collection
		/// as well as the parent Tvfs collection element's TvfCallDefinition collection. When this method is invoked a full refresh of the
		/// complete tree is performed.
		/// </summary>
		/// <param name="groupName">The name of the TvfCall's group name</param>
		/// <param name="tvfCallName">The name of the new TvfCall, excluding the return type, e.g. 'GetSpecialEmployees', not 'EmployeeEntity GetSpecialEmployee'</param>
		/// <param name="returnElementName">The name of the element this procedure returns, e.g. EmployeeEntity</param>
		public TvfCallDefinition CreateNewTvfCallDefinition(string groupName, string tvfCallName, string returnElementName)
		{
			var tokens = (returnElementName??string.Empty).Split('.');
			GroupableModelElement element = FindGroupableModelElement(tokens.Length == 1 ? string.Empty : tokens[0], tokens.Length == 1 ? tokens[0] : tokens[1]);
			return CreateNewTvfCallDefinition(groupName, tvfCallName, element);
		}


		/// <summary>
		/// Adds the new entity definition specified to the model. Method makes sure the name is unique in the model.
		/// </summary>
		/// <param name="toAdd">The newly created entity</param>
		/// <remarks>Needed for undo/redo support by commands.</remarks>
		public void AddNewEntityToModel(EntityDefinition toAdd)
		{
			ArgumentVerifier.CantBeNull(toAdd, "toAdd");
			Command<EntityDefinition>.DoNow(() =>
																				{
																					EntityModel.Add(toAdd);
																				}, null, string.Format("Add new EntityDefinition '{0}.{1}'", toAdd.GroupName, toAdd.Name));
		}


		/// <summary>
		/// Adds the relationship specified to the model.
		/// </summary>
		/// <param name="newRelationship">The new relationship.</param>
		/// <exception cref="ArgumentNullException">when newRelationship is null</exception>
		public void AddRelationship(RelationshipEdge newRelationship)
		{
			ArgumentVerifier.CantBeNull(newRelationship, "newRelationship");
			newRelationship.CreateValidators(this);
			EntityModel.Add(newRelationship);
		}


		/// <summary>
		/// Removes the relationship specified from the EntityModelGraph. This method raises events which are raised by the removal methods called, like
		/// the RelationRemoved event. 
		/// </summary>
		public void RemoveRelationship(RelationshipEdge toRemove)
		{
			this.EntityModel.Remove(toRemove);
		}
		

		/// <summary>
		/// Removes the DerivedModelDefinition specified from the Project
		/// </summary>
		public void RemoveDerivedModel(DerivedModelDefinition toRemove)
		{
			// first remove all rootdocuments contained. This is done first because the treeview holding the derived models has a collection of rootdocumentdefinitions
			// as child, flattening a list and this gives problems when the model has to be removed first. 
			foreach(var toRemove2 in toRemove.ToList())
			{
				toRemove.Remove(toRemove2);
			}
			DerivedModels.Remove(toRemove);
		}


		/// <summary>
		/// Removes the RootDocument specified from the derived model it's contained in
		/// </summary>
		public void RemoveRootDocument(RootDocumentDefinition toRemove)
		{
			if (toRemove == null || toRemove.ContainingModel == null)
			{
				return;
			}
			toRemove.ContainingModel.Remove(toRemove);
		}


		/// <summary>
		/// Method which removes the specified EntityDefinition from the project. The
		/// method can raise events. 
		/// </summary>
		public void RemoveEntityDefinition(EntityDefinition toRemove)
		{
			// signal handlers the definition is removed
			if(!DesignerEventController.OnEntityBeforeDelete(toRemove))
			{
				return;
			}
			Command<EntityDefinition>.DoNow(() =>
			{
				// remove all inheritance relation edges it's involved in.
				this.InheritanceHierarchies.Remove(toRemove);
				// remove the element from the model. This also triggers removal of all related elements in the TreeView.
				this.EntityModel.Remove(toRemove);
				// remove mapping for this element if it's available.
				MappingData.RemoveGroupableModelElementMappings(toRemove);
			}, null, string.Format("Remove EntityDefinition '{0}'", toRemove.FullName));

			// signal subscribers the definition has been removed
			DesignerEventController.OnEntityAfterDelete(toRemove);
		}


		/// <summary>
		/// Removes the fields in the entity hierarchy and across entity mappings which have as field type the field type specified. Will affect
		/// not only fields defined in the model itself, but also fields mapped when the model has mappings. 
		/// </summary>
		/// <param name="fieldType">Type of the field.</param>
		public void RemoveFieldElementsBasedOnFieldType(IFieldType fieldType)
		{
			Command<EntityBaseElement>.DoNow(() =>
			{
				this.EntityModel.RemoveFieldElementsBasedOnFieldType(fieldType);
				this.ValueTypes.RemoveFieldElementsBasedOnFieldType(fieldType);
			}, null, string.Format("Remove one or more fields which have as field type '{0}'", fieldType.TypeName));
		}


		/// <summary>
		/// Method which removes the specified ValueTypeDefinition from the project. The
		/// method can raise events.
		/// </summary>
		public void RemoveValueTypeDefinition(ValueTypeDefinition toRemove)
		{
			this.ValueTypes.RemoveValueTypeDefinition(toRemove);
		}


		/// <summary>
		/// Method which removes the specified ModelView from the project. The
		/// method can raise events. 
		/// </summary>
		public void RemoveModelView(ModelView toRemove)
		{
			ModelViews.Remove(toRemove);
		}


		/// <summary>
		/// Method which removes the specified TypedListDefinition from the project. The
		/// method can raise events.
		/// </summary>
		public void RemoveTypedListDefinition(TypedListDefinition toRemove)
		{
			this.TypedLists.RemoveTypedListDefinition(toRemove);
		}


		/// <summary>
		/// Method which removes the specified TypedViewDefinition from the project. The
		/// method can raise events.
		/// </summary>
		public void RemoveTypedViewDefinition(TypedViewDefinition toRemove)
		{
			this.TypedViews.RemoveTypedViewDefinition(toRemove);
		}


		/// <summary>
		/// Method which removes the specified SPCallDefinition from the project. The
		/// method can raise events. 
		/// </summary>
		public void RemoveSPCallDefinition(SPCallDefinition toRemove)
		{
			this.SPCalls.RemoveSPCallDefinition(toRemove);
		}


		/// <summary>
		/// Method which removes the specified TvfCallDefinition from the project. The
		/// method can raise events.
		/// </summary>
		public void RemoveTvfCallDefinition(TvfCallDefinition toRemove)
		{
			TvfCalls.RemoveTvfCallDefinition(toRemove);
		}


		/// <summary>
		/// Replaces an existing relationship with the new relationship specified, which is a 1:1 replacement. The replacement has to be of the same type as the one being replaced
		/// </summary>
		public void ReplaceRelationship(RelationshipEdge toReplace, RelationshipEdge replacement)
		{
			this.EntityModel.ReplaceRelationship(toReplace, replacement);
		}

		
		/// <summary>
		/// Takes the entityDefinitions specified and sets the flag 'IsAbstract' to true.
		/// </summary>
		public void MakeEntitiesAbstract(IEnumerable<EntityDefinition> selectedElements)	
		{
			this.EntityModel.MakeEntitiesAbstract(selectedElements);
		}


		/// <summary>
		/// Method to toggle the IsModelOnly flag of the relationships specified. The flags are toggled. 
		/// </summary>
		public void MakeRelationshipsModelOnly(IEnumerable<RelationshipEdge> relationships)
		{
			foreach(var relationship in relationships)
			{
				relationship.ToggleModelOnlyFlag();
			}
		}


		/// <summary>
		/// Method to create a new target-per-entity hierarchy for every entity specified in the collection specified. 
		/// Will modify all unique system generated inheritance hierarchies the entities are involved in. 
		/// </summary>
		/// <param name="entities"></param>
		public void ConstructTargetPerEntityHierarchiesForEntities(IEnumerable<EntityDefinition> entities)
		{
			this.EntityModel.ConstructTargetPerEntityHierarchiesForEntities(entities);
		}


		/// <summary>
		/// Makes all entities subtypesOf the given supertype. Will modify the generated hierarchies all these entities are involved in, therefore the collection
		/// has to contain entities
		/// </summary>
		/// <param name="subtypes">Entities which will be subtype of supertype.</param>
		/// <param name="supertype">Entity which will be the supertype of the subtypes specified</param>
		/// <param name="hierarchyTypePreference"></param>
		public void MakeEntitiesSubtypeOf(IEnumerable<EntityDefinition> subtypes, EntityDefinition supertype, InheritanceHierarchyType hierarchyTypePreference)
		{
			foreach(var subtype in subtypes)
			{
				SetSuperTypeForEntity(subtype, supertype, hierarchyTypePreference);
			}
		}


		/// <summary>
		/// Automatically destroys existing hierarchies for the entities specified in the first parameter. 
		/// </summary>
		public void DestroyHierarchies(IEnumerable<EntityDefinition> entities)
		{
			this.EntityModel.DestroyHierarchies(entities);
		}


		/// <summary>
		/// Sets the new supertype for the subtype specified. If the subtype is already in a relation with another supertype it will first disable that. Might
		/// throw exceptions from the called methods, which will have to be catched.  
		/// </summary>
		/// <param name="subType">entity which will receive a new supertype</param>
		/// <param name="newSuperType">entity which will be the new supertype</param>
		/// <param name="hierarchyTypePreference">InheritanceHierarchyType specifying a choice in the target hierarchy. </param>
		public void SetSuperTypeForEntity(EntityDefinition subType, EntityDefinition newSuperType, InheritanceHierarchyType hierarchyTypePreference)
		{
			this.EntityModel.SetSuperTypeForEntity(subType, newSuperType, hierarchyTypePreference);
		}


		/// <summary>
		/// Gets the custom type shortcut clones. Creates clones of the custom type shortcut objects so they can be modified without impacting the
		/// actual objects in this project. 
		/// </summary>
		/// <returns>a set of clones of the custom type shortcut objects</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public List<TypeShortcut> GetCustomTypeShortcutClones()
		{
			return TypeShortcuts.Where(tcs => !tcs.IsSystemTypeShortcut).Select(toClone => toClone.Clone()).ToList();
		}


		/// <summary>
		/// Adds a new custom typeshortcut
		/// </summary>
		public void AddNewCustomTypeShortcut(TypeShortcut toAdd)
		{
			this.TypeShortcuts.AddNewCustomTypeShortcut(toAdd);
		}


		/// <summary>
		/// Manages the type shortcut collection to the provided new set specified. TypeShortcuts which aren't provided are deleted, new type shortcuts are
		/// added, changed type shortcuts are changed. The collection argument has to contain clones of real TypeShortcuts, so we can manipulate the clones
		/// without having an impact on the TypeShortcut in this project.
		/// </summary>
		public void ManageTypeShortcuts(IEnumerable<TypeShortcut> updatedTypeShortcuts)
		{
			TypeShortcuts.ManageTypeShortcuts(updatedTypeShortcuts, w => QueueWorkItemInWorkCollector(w));
			TypeShortcutsInvalidated.RaiseEvent(this);
		}


		/// <summary>
		/// Adds a new code generation cycle task based on the object passed in. 
		/// </summary>
		/// <param name="sourceObject">The source object to base on. Can be of type Project, DerivedModelDefinition and EntityModelGraph.</param>
		public void AddNewCodeGenerationCycleTaskForSource(object sourceObject)
		{
			if (sourceObject == null)
			{
				return;
			}

			if (sourceObject is Project)
			{
				var cyclePreferences = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.CreateNewInitializedCodeGenerationCyclePreferences(CodeGenerationCycleOutputType.SourceCode,
																																										Properties.RootNameSpace, this.ProjectName,
																																										ApplicationConstants.ProjectSourceFrameworkName);
				cyclePreferences.ForAdditionalCycleTask = true;
				AdditionalProjectCycleTaskPreferences.Add(cyclePreferences);
			}
			else if (sourceObject is EntityModelGraph)
			{
				var cyclePreferences = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.CreateNewInitializedCodeGenerationCyclePreferences(CodeGenerationCycleOutputType.SourceCode,
																																										Properties.RootNameSpace, this.ProjectName,
																																										this.TargetFrameworkName);
				cyclePreferences.ForAdditionalCycleTask = true;
				AdditionalEntityModelCycleTaskPreferences.Add(cyclePreferences);
			}
			else if (sourceObject is DerivedModelDefinition)
			{
				var dModel = (DerivedModelDefinition)sourceObject;
				dModel.AddNewAdditionalCodeGenerationCycleTask();
			}
		}

		
		/// <summary>
		/// Gets all code generation tasks for the type passed in, which is an output type. 
		/// </summary>
		/// <param name="outputType">Type of the output.</param>
		/// <returns>List with all tasks which match the type passed in</returns>
		public List<CodeGenerationTaskBase> GetAllCodeGenerationTasksForOutputType(CodeGenerationCycleOutputType outputType)
		{
			var result = new List<CodeGenerationTaskBase>();
			switch(outputType)
			{
				case CodeGenerationCycleOutputType.CreateDDLSQL:
				case CodeGenerationCycleOutputType.UpdateDDLSQL:
					{
						result.Add(new DDLSQLCodeGenerationTask(GetLastUsedCodeGenerationCyclePreferencesForOutput(outputType).Clone(), this));
					}
					break;
				case CodeGenerationCycleOutputType.SourceCode:
					{
						// main entity model
						result.Add(new EntityModelCodeGenerationTask(GetLastUsedCodeGenerationCyclePreferencesForOutput(outputType).Clone(), this));
						// all derived model main tasks
						result.AddRange(from derivedModel in DerivedModels
										select new DerivedModelCodeGenerationTask(derivedModel, this));
						// additional cycles for all derived models
						foreach(var dm in DerivedModels)
						{
							result.AddRange(from cyclePreferences in dm.AdditionalCycleTaskPreferences
											select new DerivedModelCodeGenerationTask(dm, dm.UpdateCodeGenerationCyclePreferencesWithObjects(cyclePreferences).Clone(), this)
											{
												IsAdditionalCycleTask = true
											});
						}
						// additional cycles for entity model
						result.AddRange(from cyclePreferences in AdditionalEntityModelCycleTaskPreferences
										select new EntityModelCodeGenerationTask(UpdateCodeGenerationCyclePreferencesWithObjects(cyclePreferences).Clone(), this, true));
						// additional cycles for project itself
						result.AddRange(from cyclePreferences in AdditionalProjectCycleTaskPreferences
										select new ProjectCodeGenerationTask(UpdateCodeGenerationCyclePreferencesWithObjects(cyclePreferences).Clone(), this)
										{
											IsAdditionalCycleTask = true
										});
					}
					break;
			}

			return result;
		}

		
		/// <summary>
		/// Gets the last used code generation cycle preferences for the specified outputType, or a new instance if there isn't any. 
		/// If it was found the metadatastore is queried to update the preferences with new data. 
		/// </summary>
		/// <param name="outputType">Type of the output.</param>
		/// <returns>an instance with codegeneration cycle preferences.</returns>
		public CodeGenerationCyclePreferences GetLastUsedCodeGenerationCyclePreferencesForOutput(CodeGenerationCycleOutputType outputType)
		{
			var cyclePreferences = CodeGenerationCyclePreferencesPerOutputType.GetValue(outputType);
			if(cyclePreferences == null)
			{
				cyclePreferences = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.CreateNewInitializedCodeGenerationCyclePreferences(outputType,
																																						Properties.RootNameSpace, this.ProjectName, this.TargetFrameworkName);
				CodeGenerationCyclePreferencesPerOutputType[outputType] = cyclePreferences;
			}
			else
			{
				// update data 
				CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.UpdateCodeGenerationCyclePreferencesForOutput(cyclePreferences, Properties.RootNameSpace, 
																																						this.ProjectName, this.TargetFrameworkName);
			}
			return cyclePreferences;
		}


		/// <summary>
		/// Updates the code generation cycle preferences with the set passed in. If an element exists for the type specified it's overwritten. If the cyclePreferences
		/// passed in is null or the one which is stored is different, the value is deleted from the collection. Method also returns if an update was needed, that is, didn't exist
		/// or had to be updated
		/// </summary>
		/// <param name="outputType">Type of the output to update.</param>
		/// <param name="cyclePreferences">The cycle preferences to add to the collection of cycle preferences. Can be null.</param>
		/// <returns>true if an update was needed, false otherwise (was identical/unavailable)</returns>
		public bool UpdateCodeGenerationCyclePreferences(CodeGenerationCycleOutputType outputType, CodeGenerationCyclePreferences cyclePreferences)
		{
			bool ProcessAdditionalCyclePreferences(List<CodeGenerationCyclePreferences> toProcess)
			{
				var updateNeededForSet = false;
				for(int i = 0; i < toProcess.Count; i++)
				{
					if(toProcess[i].Id == cyclePreferences.Id)
					{
						updateNeededForSet = !toProcess[i].Equals(cyclePreferences);
						toProcess[i] = cyclePreferences;
					}
				}
				return updateNeededForSet;
			}

			if((cyclePreferences != null) && (outputType != cyclePreferences.OutputType))
			{
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), "outputType specified is different from outputType in specified cyclePreferences!");
			}
			var updateNeeded = false;
			if((cyclePreferences != null) && cyclePreferences.ForAdditionalCycleTask)
			{
				// for additional task, not stored in dictionary for output type passed in. 
				// lookup task and update in collection if id matches.
				updateNeeded |= ProcessAdditionalCyclePreferences(this.AdditionalEntityModelCycleTaskPreferences);
				updateNeeded |= ProcessAdditionalCyclePreferences(this.AdditionalProjectCycleTaskPreferences);
			}
			else
			{
				var existingPreferences = CodeGenerationCyclePreferencesPerOutputType.GetValue(outputType);
				updateNeeded = ((existingPreferences == null) || !existingPreferences.Equals(cyclePreferences));
				CodeGenerationCyclePreferencesPerOutputType[outputType] = cyclePreferences;
			}

			return updateNeeded;
		}


		/// <summary>
		/// Makes the folder name specified an absolute path, by adding the path where the project file resides in. If the Folder Name specified
		/// doesn't start with .\ it's considered already absolute and is returned unchanged.
		/// </summary>
		public string MakeFolderAbsolute(string folderName)
		{
			return Properties.MakeFolderAbsolute(folderName);
		}


		/// <summary>
		/// Sets the new output setting values container specified, which will be assigned to this project.
		/// </summary>
		public void SetNewOutputSettingValuesContainer(OutputSettingValuesContainer newContainer)
		{
			this.OutputSettingValues = newContainer;
		}


		/// <summary>
		/// Sets the target framework specified. This triggers the TargetFrameworkChanged event. 
		/// </summary>
		public void SetTargetFramework(Framework targetFramework)
		{
			ArgumentVerifier.CantBeNull(targetFramework, "targetFramework");
			if(this.TargetFrameworkName == targetFramework.Name)
			{
				return;
			}

			// All Code generation cycle preferences have to be aligned with this new framework. 
			var cyclePreferences = this.CodeGenerationCyclePreferencesPerOutputType.Values.Where(p => p.FrameworkName == this.TargetFrameworkName).ToList();
			foreach(var p in cyclePreferences)
			{
				p.ResetForNewFramework(targetFramework.Name);
			}

			this.TargetFrameworkName = targetFramework.Name;
			this.UseLegacyDefaults = false;
			targetFramework.InitializeDefaults(_entityModelDefaultsPerTargetElementType);
			_entityModelDefaultsPerTargetElementType.UpdateContainedElementsOutputSettingValuesContainerWithDefaults();

			// reconfigure all drivers, so the default lists are set.
			CoreStateSingleton.GetInstance().LoadedDriverStore.ConfigureDriversForTargetFramework(this.TargetFrameworkName);
			CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
			MappingData.RemoveInvalidSystemTypeConverters();
			CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();

			TargetFrameworkChanged.RaiseEvent(this);
			this.IsChanged = true;
		}


		/// <summary>
		/// Gets the supported action combinations of the target framework.
		/// </summary>
		/// <returns>a list with supported action combinations, or an empty list if the target framework has no setting for them.</returns>
		public List<ActionCombinationType> GetSupportedActionCombinationsOfTargetFramework()
		{
			return ApplicationUtils.ConstructActionCombinationTypesFromDelimitedString(GetRealStringSettingValue("SupportedActionCombinations"));
		}


		/// <summary>
		/// Gets all target fields which aren't mapped for the mapping specified. The combined parameters and all their children are used to filter out the mapped
		/// fields in the mapping object. 
		/// </summary>
		/// <param name="mapping">The mapping object with the target elements which are mapped</param>
		/// <returns>a list of unmapped targets</returns>
		public IEnumerable<IProjectElementFieldMapTargetElement> GetAllUnmappedTargetFieldsForGroupableModelElementMapping(GroupableModelElementMapping mapping)
		{
			var mappedFields = new List<IProjectElementFieldMapTargetElement>();
			var entity = mapping.MappedElement as EntityDefinition;
			if((entity != null) && (entity.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy))
			{
				// get the whole hierarchy
				var hierarchy = GetSubHierarchyForEntity(entity);

				// hierarchy might contain entities which aren't in our own supertypes, remove those from the hierarchy with a intersect call.
				var involvedEntities = GetAllSuperTypesForEntities(new[] { entity }).Intersect(hierarchy.Vertices);

				var fieldMappings = new List<GroupableModelElementMapping>();
				foreach(var involvedEntity in involvedEntities)
				{
					var involvedMapping = GetGroupableModelElementMapping(involvedEntity, mapping.DriverID);
					if(involvedMapping != null)
					{
						fieldMappings.Add(involvedMapping);
					}
				}
				foreach(var fieldMapping in fieldMappings)
				{
					mappedFields.AddRange(fieldMapping.GetAllMappedFieldTargets());
				}
			}
			return mapping.GetAllUnmappedTargetElements().Except(mappedFields);
		}


		/// <summary>
		/// Replaces the specified, existing fields in the collection of fields for the element specified with a value type reference specified. It will transform the fields
		/// specified into a value type set, with the parent/child field independency intact. This method will not check if the mappings available for the fields to convert
		/// are predicated on the field being a FieldElement, it's therefore up to the caller to make sure the field elements to transform into a predicated value type set
		/// are no longer mapped. 
		/// </summary>
		/// <param name="containingElement">The containing element containing the fields to transform and replace with a reference to the value type.</param>
		/// <param name="fieldsToConvert">The fields to convert.</param>
		/// <param name="replacement">The value type definition which will hold derived type of the fields</param>
		internal void ReplaceFieldsInEntityWithValueType(EntityBaseElement containingElement, List<FieldElement> fieldsToConvert, ValueTypeDefinition replacement)
		{
			if(((containingElement == null) || (fieldsToConvert == null)) || ((fieldsToConvert.Count <= 0) || fieldsToConvert.Any(f => (f.ContainingElement != containingElement))))
			{
				return;
			}

			containingElement.ReplaceExistingFieldsInElementWithValueType(fieldsToConvert, replacement, this.ValueTypes, false);
		}


		/// <summary>
		/// Removes the groupableModelElementMapping object specified. For internal use only. 
		/// </summary>
		internal void RemoveGroupableModelElementMapping(GroupableModelElementMapping toRemove)
		{
			ArgumentVerifier.CantBeNull(toRemove, "toRemove");
			if((toRemove.MappedElement == null) || (toRemove.MappedTarget == null))
			{
				return;
			}

			Command<EntityDefinition>.DoNow(() =>
			{
				MappingData.RemoveGroupableModelElementMapping(toRemove);
			}, null, string.Format("Remove mapping for element '{0}' on target '{1}'.", toRemove.MappedElement.FullName, toRemove.MappedTarget.FullNameWithCatalog));
		}
		#endregion
	}
}
