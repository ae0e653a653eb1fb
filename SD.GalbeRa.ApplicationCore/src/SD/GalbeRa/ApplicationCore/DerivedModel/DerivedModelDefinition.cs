using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.ApplicationCore.DerivedModel.Validation;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Configuration;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using De=BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Definition for a DerivedModel. This is the goal of a project: to create one or more DerivedModels. Each Derived Model contains a list of Documents,
	/// with elements. These Documents describe the models as they're used with GalbeRa. The Derived Model is the resulting model which contains 
	/// all configuration and filling options for code to generate from this derived model.
	/// </summary>
	[FilterProperties]
	public class DerivedModelDefinition : DocumentDefinitionList<RootDocumentDefinition>, INotifyPropertyChanged, INotifyAsChanged, INotifyAsRemoved, IDataErrorInfo, ITargetFrameworkHolder, IOutputSettingValuesTarget
	{
		#region Events and delegates
		public event EventHandler<ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModelDefinition>> DerivedModelDefinitionChanged;
		public event EventHandler<ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition>> RootDocumentInModelChanged;		
		public event PropertyChangedEventHandler PropertyChanged;
		public event MemberValueElementChangedHandler HasBeenChanged;
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		public event EventHandler DefaultsPerTargetElementTypeChanged;
		#endregion

		#region class Member Declarations
		private ValidatableMember<string, DerivedModelDefinitionChangeType> _name;
		private Guid _objectID;
		private readonly ErrorContainer _loggedErrors;
		private readonly DefaultsPerTargetElementTypeContainer _defaultsPerTargetElementType;
		private OutputSettingValuesContainer _outputSettingValues;
		private CodeGenerationCyclePreferences _codeGenCyclePreferences;
		#endregion
	
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">name of this derived model</param>
		public DerivedModelDefinition(string name)
		{
			this.Settings = new DerivedModelSettings(this);
			// The error container has to exist before the name member, which logs into it.
			_loggedErrors = new ErrorContainer("This derived model definition contains one or more errors");
			_name = new ValidatableMember<string, DerivedModelDefinitionChangeType>("Name", DerivedModelDefinitionChangeType.Name, _loggedErrors, name);
			_objectID = Guid.NewGuid();
			// This container only accepts settings for the DerivedModel element type. The setter
			// of OutputSettingValues enforces the same rule.
			_outputSettingValues = new OutputSettingValuesContainer(FrameworkSettingTargetElementType.DerivedModel) {ContainingElement = this};
			// Changes to a defaults container are pushed down through this model to every
			// contained document.
			_defaultsPerTargetElementType = new DefaultsPerTargetElementTypeContainer() {UpdateContainedElementFunc = (k, v) => UpdateContainedElementsOutputSettingValuesContainerWithDefaults(k, v) };
			// Only these target element types have a container available in the container, at the model level, as the others are off lower level elements.
			// So they're also initialized.
			_defaultsPerTargetElementType.Init(new HashSet<FrameworkSettingTargetElementType>
											{
												FrameworkSettingTargetElementType.RootDerivedElement, FrameworkSettingTargetElementType.EmbeddedDerivedElement,
												FrameworkSettingTargetElementType.DerivedElementFieldSingleElement, FrameworkSettingTargetElementType.DerivedElementFieldScalar,
												FrameworkSettingTargetElementType.DerivedElementFieldSetOfElements
											});
			
			// A new model starts with legacy defaults until a framework is set through
			// SetTargetFramework.
			this.UseLegacyDefaults = true;
			this.AdditionalCycleTaskPreferences = new List<CodeGenerationCyclePreferences>();
		}


		/// <summary>
		/// Gets the sequence of values for the output setting specified using the retriever function specified. It will apply the
		/// default values found for the target element type specified and the ignored values and element-specific values specified.
		/// All these are combined with the values found for the setting in the global container.
		/// </summary>
		/// <param name="defaultsRetrieverFunc">The defaults retriever func.</param>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <param name="ignoredValues">The ignored values.</param>
		/// <param name="elementSpecificValues">The element specific values.</param>
		/// <returns></returns>
		public IEnumerable<string> GetOutputSettingValuesFilteredForTargetElementType(Func<OutputSettingValuesContainer, List<string>> defaultsRetrieverFunc, 
																						FrameworkSettingTargetElementType targetElementType, IEnumerable<string> ignoredValues, IEnumerable<string> elementSpecificValues)
		{
			OutputSettingValuesContainer targetElementTypeDefaults = GetDefaultsForTargetElementType(targetElementType);
			// Except and Union both yield distinct values, and the defaults come first in the
			// result. Example: defaults [A, B, C], ignored [B] and element-specific [C, D] give A,
			// C, D. If there is no defaults container for the type, the result is empty and the
			// element-specific values are not returned either. The query is deferred, so
			// ignoredValues and elementSpecificValues are read only when the caller enumerates the
			// result.
			return targetElementTypeDefaults == null ? new List<string>() : defaultsRetrieverFunc(targetElementTypeDefaults).Except(ignoredValues).Union(elementSpecificValues).Distinct();
		}



		/// <summary>
		/// Gets the defaults per targetelementtype by clone. This requires the target framework of the elements in the tree to be valid / available. 
		/// </summary>
		/// <param name="switchOffNotifications">if set to true notifications are not generated by the clone</param>
		/// <returns></returns>
		public Dictionary<FrameworkSettingTargetElementType, OutputSettingValuesContainer> GetDefaultsPerTargetElementTypeClone(bool switchOffNotifications)
		{
			return _defaultsPerTargetElementType.GetDefaultsPerTargetElementTypeClone(switchOffNotifications);
		}


		/// <summary>
		/// Gets the defaults for the target element type specified. The call will retrieve the right element from the defaults container which contains all target element types
		/// used in the model, with their respective OutputSettingValuesContainer instances. This container is the root filter to use to get the values which are to be used for the
		/// children of a given TargetElementType. 
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <returns>The OutputSettingValuesContainer instance for the targetelementtype specified, which is the 'most applicable default container' for that target element type</returns>
		public OutputSettingValuesContainer GetDefaultsForTargetElementType(FrameworkSettingTargetElementType targetElementType)
		{
			return _defaultsPerTargetElementType.GetValue(targetElementType);
		}


		/// <summary>
		/// Creates a new root document, with the name specified, to be deriving from the rootEntity specified. It will be added to this derived model and the name
		/// is checked to be unique within this derived model.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="rootEntity">The root entity.</param>
		/// <returns>
		/// The newly created RootDocumentDefinition
		/// </returns>
		public RootDocumentDefinition CreateNewRootDocument(string name, EntityDefinition rootEntity)
		{
			// The name is not checked here. Uniqueness is left to the validators of the document.
			ArgumentVerifier.CantBeNull(rootEntity, "rootEntity");
			var toReturn = new RootDocumentDefinition(name, rootEntity);
			// Validators are created before the document is added, so the add notifications
			// already see a validating document.
			toReturn.CreateValidators();
			this.Add(toReturn);
			return toReturn;
		}


		/// <summary>
		/// Gets the real bool setting value using the effective derived element and setting name specified. First it will look
		/// for a value in the global container to find the value for the derived element at the global level. If no value is found
		/// there, the hierarchy is walked towards the root of this document. The 'real' value is the first found value walking up the
		/// tree which can be used as a 'real' value, which means it's not set to use 'the system default'
		/// </summary>
		/// <param name="settingName">Name of the setting.</param>
		/// <returns>a boolean with the value of the requested setting. If no value is available, false is returned.</returns>
		public bool GetRealBoolSettingValue(string settingName)
		{
			return this.OutputSettingValues.GetRealBoolSettingValue(settingName, this);
		}

		/// <summary>
		/// Gets the real string setting value using the effective derived element and setting name specified. First it will look
		/// for a value in the global container to find the value for the derived element at the global level. If no value is found
		/// there, the hierarchy is walked towards the root of this document. The 'real' value is the first found value walking up the
		/// tree which can be used as a 'real' value, which means it's not set to use 'the system default'
		/// </summary>
		/// <param name="settingName">Name of the setting.</param>
		/// <returns>a string with the value of the requested setting. If no value is available, string.Empty is returned</returns>
		public string GetRealStringSettingValue(string settingName)
		{
			return this.OutputSettingValues.GetRealStringSettingValue(settingName, this);
		}


		/// <summary>
		/// Gets the real int setting value using the effective derived element and setting name specified. First it will look
		/// for a value in the global container to find the value for the derived element at the global level. If no value is found
		/// there, the hierarchy is walked towards the root of this document. The 'real' value is the first found value walking up the
		/// tree which can be used as a 'real' value, which means it's not set to use 'the system default'
		/// </summary>
		/// <param name="settingName">Name of the setting.</param>
		/// <returns>an int with the value of the requested setting. If no value is available, 0 is returned</returns>
		public int GetRealIntSettingValue(string settingName)
		{
			return this.OutputSettingValues.GetRealIntSettingValue(settingName, this);
		}


		/// <summary>
		/// Gets the real setting value.
		/// </summary>
		/// <param name="settingName">Name of the setting.</param>
		/// <returns></returns>
		public object GetRealSettingValue(string settingName)
		{
			return this.OutputSettingValues.GetRealSettingValue(settingName, this);
		}


		/// <summary>
		/// Sets the new output setting values container.
		/// </summary>
		/// <param name="newContainer">The new container.</param>
		public void SetNewOutputSettingValuesContainer(OutputSettingValuesContainer newContainer)
		{
			this.OutputSettingValues = newContainer;
		}


		/// <summary>
		/// Sets the target framework to generate code for. The framework name should be the name of a framework found in the 
		/// framework definitions file. 
		/// </summary>
		/// <param name="targetFramework">The target framework name.</param>
		public void SetTargetFramework(Framework targetFramework)
		{
			ArgumentVerifier.CantBeNull(targetFramework, "targetFramework");
			// Setting the framework that is already set is a no-op. The preferences are not reset,
			// the defaults are not re-initialized and no change is raised.
			if(this.TargetFrameworkName == targetFramework.Name)
			{
				return;
			}

			// The normal preferences are created lazily, so they can still be null here. They are
			// reset before the name changes so they are rebuilt for the new framework.
			if(_codeGenCyclePreferences != null)
			{
				// The preferences are reset with the framework name before this model's
				// TargetFrameworkName changes.
				_codeGenCyclePreferences.ResetForNewFramework(targetFramework.Name);
			}
			
			// Set the name.
			this.TargetFrameworkName = targetFramework.Name;
			// Once a framework has been set explicitly, the model uses the framework's defaults
			// instead of the legacy set. Nothing in this class sets the flag back to true.
			this.UseLegacyDefaults = false;

			// Now ask the framework to initialize the defaults object with the defaults it needs.
			targetFramework.InitializeDefaults(_defaultsPerTargetElementType);

			// Now all values from the tree have been moved to the new settings container, we call UpdateContainedElementsOutputSettingValuesContainerWithDefaults on the defaults object
			// so all contained elements add a new container for their settings, which contains copies of the settings from the global container. 
			_defaultsPerTargetElementType.UpdateContainedElementsOutputSettingValuesContainerWithDefaults();

			// Done. Mark as changed
			MarkElementAsChanged(DerivedModelDefinitionChangeType.TargetFramework);
		}


		/// <summary>
		/// This will retrieve for the user the last used code generation preferences for normal code generation cycles. This is typically
		/// called by the Single Cycle Executor Form to fill the settings controls. If the CodeGenerationPreferences instance has to be loaded,
		/// they will be loaded. After this call, the current instance of the codegen preferences in this model definition is used.  
		/// </summary>
		/// <returns>
		/// a clone of the last used code generation preferences, session specific.
		/// </returns>
		public CodeGenerationCyclePreferences GetLastUsedCodeGenerationCyclePreferencesForOutput()
		{
			// This needs the model to sit in a list owned by a project. Without one, the member
			// access throws NullReferenceException.
			string containingNameSpace = this.ContainingList.ContainingProject.Properties.RootNameSpace;
			if(_codeGenCyclePreferences == null)
			{
				// there aren't any preferences loaded so far. We need them, or better: create a new one from the current container.
				_codeGenCyclePreferences = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.CreateNewInitializedCodeGenerationCyclePreferences(CodeGenerationCycleOutputType.SourceCode, containingNameSpace, this.Name, this.TargetFrameworkName);
			}
			else
			{
				// there is an instance with preferences. We need to change the codegen performer and the output directory to the values requested. 
				CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.UpdateCodeGenerationCyclePreferencesForOutput(_codeGenCyclePreferences, containingNameSpace, this.Name, this.TargetFrameworkName);
			}
			// This returns the instance held by this model, so changes the caller makes to it are
			// visible here and are serialized.
			return _codeGenCyclePreferences;
		}


		/// <summary>
		/// Serializes the content of this setting for an import of a single setting
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeSettingContentsForImport(ISerializer serializer)
		{
			// The additional elements are wrapped in a single ImportData element.
			// DeserializeSettingContentsFromImport reads the same elements back.
			serializer.Writer.WriteStartElement("ImportData");
			this.SerializeAdditionalElements(serializer);
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Prepares this instance from the settingsFragment xml section found in a file (which has to be an XML file and a VS project file which can be deserialized)
		/// specified. This way a user can import a derivedmodel to reuse a Mapping from for example a legacy project.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void DeserializeSettingContentsFromImport(XmlReader reader)
		{
			reader.PrepareReaderForFirstRead();
			using(var subtreeReader = reader.GetSubtreeReader())
			{
				while(subtreeReader.ReadNext())
				{
					// This is called for every node in the subtree. Nodes with unknown element
					// names are skipped by the switch, and no containing project is passed.
					this.DeserializeAdditionalElements(subtreeReader, null, null);
				}
			}
		}


		/// <summary>
		/// Initializes the defaults for the target framework.
		/// </summary>
		internal void InitializeDefaults()
		{
			// If the named framework is not loaded, or the name is null, the defaults are left
			// unchanged and no error is reported.
			var framework = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey(this.TargetFrameworkName);
			if(framework != null)
			{
				framework.InitializeDefaults(_defaultsPerTargetElementType);
			}
		}


		/// <summary>
		/// Updates the code generation cycle preferences with the preferences passed in. The preferences has to be 'for this session' or 'for this cycle'. 
		/// This method is used by the single cycle execution form to update the preferences as they're seen by this derived model. 
		/// </summary>
		/// <param name="cyclePreferences">The cycle preferences.</param>
		/// <returns>true if the preference which was to be updated was actually different or didn't exist yet, false otherwise.</returns>
		internal bool UpdateCodeGenerationCyclePreferences(CodeGenerationCyclePreferences cyclePreferences)
		{
			bool toReturn = false;
			// A null argument takes the normal branch. It clears the normal preferences and
			// returns true.
			if(cyclePreferences != null && cyclePreferences.ForAdditionalCycleTask)
			{
				// for additional codegen tasks
				for(int i = 0; i < this.AdditionalCycleTaskPreferences.Count; i++)
				{
					// Matching is by Id only. An unknown Id adds nothing and returns false. If
					// several entries share the Id, each is replaced and the result reflects the
					// last one.
					if(this.AdditionalCycleTaskPreferences[i].Id == cyclePreferences.Id)
					{
						toReturn = !(this.AdditionalCycleTaskPreferences[i].Equals(cyclePreferences));
						this.AdditionalCycleTaskPreferences[i] = cyclePreferences;
					}
				}
			}
			else
			{
				// normal codegen task
				toReturn = (_codeGenCyclePreferences == null || !_codeGenCyclePreferences.Equals(cyclePreferences));
				// The new preferences are stored even when they are equal to the current ones.
				_codeGenCyclePreferences = cyclePreferences;
			}
			return toReturn;
		}


		/// <summary>
		/// Updates the code generation cycle preferences with the current generator selected and the default folder to set
		/// </summary>
		internal CodeGenerationCyclePreferences UpdateCodeGenerationCyclePreferencesWithObjects(CodeGenerationCyclePreferences toUpdate)
		{
			string containingNameSpace = this.ContainingList.ContainingProject.Properties.RootNameSpace;
			CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.UpdateCodeGenerationCyclePreferencesForOutput(toUpdate, containingNameSpace, this.Name, this.TargetFrameworkName);
			return toUpdate;
		}

		/// <summary>
		/// Adds a new additional code generation cycle task to this derived model.
		/// </summary>
		internal void AddNewAdditionalCodeGenerationCycleTask()
		{
			string containingNameSpace = this.ContainingList.ContainingProject.Properties.RootNameSpace;
			var toAdd = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.CreateNewInitializedCodeGenerationCyclePreferences(CodeGenerationCycleOutputType.SourceCode, containingNameSpace, this.Name, this.TargetFrameworkName);
			toAdd.ForAdditionalCycleTask = true;
			// The task is appended without any check on its Id.
			this.AdditionalCycleTaskPreferences.Add(toAdd);
		}


		/// <summary>
		/// Validates this instance and its children.
		/// </summary>
		internal bool Validate()
		{
			bool validated = true;
			// check if there are child documents
			List<RootDocumentDefinition> childDocs = this.ToListSafe();
			// A model that is not yet owned by a project counts as valid and reports nothing.
			var ownerProject = this.ContainingList == null ? null : this.ContainingList.ContainingProject;
			if(ownerProject == null)
			{
				return true;
			}
			// An empty model is an error. Its correction removes the model from the owning
			// project.
			if(childDocs.Count <= 0)
			{
				validated = false;
				CorrectableMessage toReport = new ErrorMessage(this.Name, true, "The Derived Model '{0}' has no Derived Elements.", this.Name);
				// The correction captures the owning project and this model, and it removes the
				// model when invoked.
				toReport.AddCorrection(string.Format("Remove '{0}' from the project", this.Name), 1, () => {ownerProject.RemoveDerivedModel(this); return true; });
				MessageManagerSingleton.GetInstance().DispatchMessage(toReport);
			}
			foreach(RootDocumentDefinition document in childDocs)
			{
				// The &= on bool does not short-circuit, so every document is validated and
				// reports its own messages even after an earlier one failed.
				validated &= document.Validate();
			}
			// The group check runs only when everything so far is valid, so it never adds to
			// earlier messages.
			if(validated && (ownerProject.Properties.GroupUsage == GroupUsageType.AsSeparateProjects))
			{
				// in this mode, we can't allow a DM with DE's deriving from entities in more than a single group.
				// we have to check this.
				List<string> groupNames = childDocs.Select(r => r.RootElement.ElementGroupName).Distinct().ToList();
				// A null group name counts as a group of its own here.
				if(groupNames.Count > 1)
				{
					validated = false;
					var toReport = new ErrorMessage(this.Name, false, 
											"The Derived Model '{0}' has Derived Elements which derive from entities from more than one group, while the Project's Grouping setting is set to 'AsSeparateProjects', which isn't supported: with that setting, all Derived Elements in a Derived Model have to derive from entities in the same group.",
											this.Name);
					// add corrections
					for(int i = 0; i < (groupNames.Count - 1); i++)
					{
						// One correction is offered for each group except the last. Example:
						// groups A, B and C give corrections for A and B, numbered 1 and 2, and
						// leave C in this model.
						string currentGroup = groupNames[i];
						toReport.AddCorrection(string.Format("Move (or delete) all Derived Elements deriving from entities in group '{0}' to another / new Derived Model", currentGroup), i + 1);
					}
					MessageManagerSingleton.GetInstance().DispatchMessage(toReport);
				}
			}
			// The framework is looked up only when the model is otherwise valid. A blank framework
			// name is handled like a name that is not loaded.
			if(validated)
			{
				Framework toUse = null;
				// A null or whitespace framework name skips the lookup, so toUse stays null.
				if(!string.IsNullOrWhiteSpace(this.TargetFrameworkName))
				{
					// use the name of the framework to find the framework validator.
					toUse = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey(this.TargetFrameworkName);
				}
				if(toUse == null)
				{
					// not found. We can't continue
					CorrectableMessage toReport = new ErrorMessage(MessageSourceConstants.ProjectValidation, false, "The defined target framework '{0}' is not present in the list of loaded framework definitions. Can't continue", this.TargetFrameworkName);
					MessageManagerSingleton.GetInstance().DispatchMessage(toReport);
					validated = false;
				}
				else
				{
					if(toUse.ValidatorInstance != null)
					{
						// The framework validator receives the whole owning project, not just this
						// model.
						validated &= toUse.ValidatorInstance.Validate(ownerProject);
					}
				}
			}
			return validated;
		}


		/// <summary>
		/// Sets the defaults per target element. This is called by UI code to change checkbox selections. This code changes the existing list of defaults
		/// which is already part of the existing tree with these settings. After that, an event is fired to notify the UI of the changes.
		/// </summary>
		internal void SetDefaultsPerTargetElement(Dictionary<FrameworkSettingTargetElementType, OutputSettingValuesContainer> newValues)
		{
			// Listeners are notified only when the container reports that something actually
			// changed.
			if(_defaultsPerTargetElementType.SetDefaultsPerTargetElementType(newValues))
			{
				this.DefaultsPerTargetElementTypeChanged.RaiseEvent(this);
			}
		}


		/// <summary>
		/// For all entities in te sequence specified, a new root DocumentDefinition is created and added to this model. 
		/// </summary>
		/// <param name="entities">The entities.</param>
		internal void AddNewDocumentsDerivedFromEntities(IEnumerable<EntityDefinition> entities)
		{
			// The list is seeded with the names already present, and each new name is added at
			// 465. This way two entities in one call whose flattened names collide still get
			// distinct names.
			var usedNames = this.Select(e => e.Name).ToList();
			foreach(var entity in entities)
			{
				// Dots are removed from the full name, so "Sales.Order" becomes "SalesOrder"
				// before it is made unique.
				var uniqueName = CoreUtils.MakeUniqueName(usedNames, entity.FullName.Replace(".", string.Empty), true);
				var builder = new RootDocumentBuilder();
				builder.HandleRootEntity(entity, uniqueName, true);
				foreach(var fieldElement in entity.GetAllFieldsInElement(true))
				{
					builder.HandleEntityField(fieldElement);
				}
				usedNames.Add(uniqueName);
				// Each built document goes through the list's add handling, which links it and
				// raises change events.
				this.Add(builder.DocumentBuilt);
			}
		}


		/// <summary>
		/// Create validators for this element instance, to be able to validate set values against validation rules set
		/// </summary>
		/// <param name="containingProject">The project owning this DerivedModel (grand parent)</param>
		internal void CreateValidators(Project containingProject)
		{
			_name.ValidatorToUse = new DerivedModelNameValidator(containingProject, this);
		}


		#region collection overrides
		/// <summary>
		/// Gets the ordered equivalent.
		/// </summary>
		/// <returns></returns>
		protected override IEnumerable<RootDocumentDefinition> GetOrderedEquivalent()
		{
			// Documents are ordered by name.
			return this.OrderBy(m => m.Name);
		}


		/// <summary>
		/// Hooks up additional events of sub classes. Base should be called first
		/// </summary>
		protected override void BindAdditionalEvents()
		{
			_name.ValueChanged += _name_ValueChanged;
			base.BindAdditionalEvents();
		}


		/// <summary>
		/// Unhook the additional events of sub classes. Baseshould be called first, unless the unhooking relies on the base
		/// unhooking to occur first.
		/// </summary>
		protected override void UnbindAdditionalEvents()
		{
			_name.ValueChanged -= _name_ValueChanged;
			base.UnbindAdditionalEvents();
		}


		/// <summary>
		/// Called after an item is added to the list and everything is set up to use it.
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnAddingItemComplete(RootDocumentDefinition item)
		{
			// The model is marked as changed before the base handling of the completed add runs.
			MarkElementAsChanged(DerivedModelDefinitionChangeType.ContainingDocuments);
			FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.DerivedElementCreated, true);
			base.OnAddingItemComplete (item);
		}


		/// <summary>
		/// Called after the list is cleared.
		/// </summary>
		protected override void OnClearingComplete()
		{
			MarkElementAsChanged(DerivedModelDefinitionChangeType.ContainingDocuments);
			base.OnClearingComplete();
		}


		/// <summary>
		/// Called after an item is removed from the list.
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnRemovingItemComplete(RootDocumentDefinition item)
		{
			MarkElementAsChanged(DerivedModelDefinitionChangeType.ContainingDocuments);
			base.OnRemovingItemComplete(item);
		}


		/// <summary>
		/// Called by the base after removing an item. Additional cleanup can be done in sub classes. 
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void PerformCleanupOnRemovedItem(RootDocumentDefinition item)
		{
			// The removal event is raised while the item is still linked to this model and still
			// subscribed, so listeners can inspect it. The unlinking happens afterwards.
			OnContainedDocumentsChanged(DerivedModelContainingDocumentsChangeType.RootDocumentRemoved, item);
			item.DocumentDefinitionChanged -= item_DocumentDefinitionChanged;
			item.ContainingModel = null;
			base.PerformCleanupOnRemovedItem(item);
		}


		/// <summary>
		/// Called by the base after adding an item. Additional setup can be done in sub classes
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void PerformSetupOnAddedItem(RootDocumentDefinition item)
		{
			// The item is linked and subscribed before the added event is raised, so listeners see
			// a fully attached document.
			item.DocumentDefinitionChanged += item_DocumentDefinitionChanged;
			item.ContainingModel = this;
			OnContainedDocumentsChanged(DerivedModelContainingDocumentsChangeType.RootDocumentAdded, item);
			base.PerformSetupOnAddedItem(item);
		}
		#endregion


		#region xml serialization methods
		/// <summary>
		/// Serializes the additional elements of this class, so each class derived from DefinitionBase can add additional XML elements to the 
		/// writer passed in.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		protected override void SerializeAdditionalElements(ISerializer serializer)
		{
			base.SerializeAdditionalElements(serializer);
			// override output  setting values
			_outputSettingValues.SerializeToWriter(serializer);
			// defaults for target element types
			_defaultsPerTargetElementType.SerializeToWriter(serializer);
			// settings
			this.Settings.SerializeToWriter(serializer);
			// codegen cycle preferences
			this.SerializeCodeGenerationCyclePreferences(serializer);
		}

		
		/// <summary>
		/// Deserializes the additional elements known to this class from the reader specified.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		protected override void DeserializeAdditionalElements(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			base.DeserializeAdditionalElements (reader, containingProject, parentReferencedElement);
			
			// Element names not listed here are left to the base handling and are otherwise
			// ignored.
			switch(reader.LocalName)
			{
				case "CodeGenerationMetaDataDefaults":
					// containskeyvaluestringpairs entries, one for each target element type
					_defaultsPerTargetElementType.DeserializeFromReader(reader);
					break;
				case "Settings":
					this.Settings.DeserializeFromReader(reader);
					break;
				case "CodeGenerationCyclePreferences":
					this.DeserializeCodeGenerationCyclePreferences(reader);
					break;
				case "AdditionalCodeGenerationCyclePreferences":
					this.DeserializeAdditionalCodeGenerationCyclePreferences(reader);
					break;
				case "OutputSettingValues":
					_outputSettingValues.DeserializeFromReader(reader);
					break;
			}
		}


		/// <summary>
		/// Serializes the additional attributes. instance with additional attributes specific for this class. 
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		protected override void SerializeAdditionalAttributes(ISerializer serializer)
		{
			serializer.Writer.WriteAttributeString("Name", this.Name);
			serializer.Writer.WriteAttributeString("ObjectID", XmlConvert.ToString(_objectID));
			serializer.Writer.WriteAttributeString("TargetFrameworkName", this.TargetFrameworkName);
			// The value is written as an optional attribute. On reading, an absent attribute means
			// true.
			serializer.Writer.WriteOptionalAttributeString("UseLegacyDefaults", this.UseLegacyDefaults, XmlConvert.ToString(this.UseLegacyDefaults), true);
			base.SerializeAdditionalAttributes(serializer);
		}


		/// <summary>
		/// Deserializes the additional attributes from the reader specified. 
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void DeserializeAdditionalAttributes(XmlReader reader)
		{
			// This replaces the member built in the constructor and gives it no error container
			// and no validator. CreateValidators has to run after deserialization before names are
			// validated.
			_name = new ValidatableMember<string, DerivedModelDefinitionChangeType>("Name", DerivedModelDefinitionChangeType.Name, null, reader.GetMandatoryAttribute("Name"));
			_objectID = XmlConvert.ToGuid(reader.GetMandatoryAttribute("ObjectID"));
			// A missing attribute leaves the framework name null, and InitializeDefaults then
			// finds no framework.
			this.TargetFrameworkName = reader.GetAttribute("TargetFrameworkName");
			// If the attribute is absent the model loads with legacy defaults. A model built in
			// code only loses them through SetTargetFramework.
			this.UseLegacyDefaults = reader.GetOptionalAttribute("UseLegacyDefaults", s => XmlConvert.ToBoolean(s), true);
			base.DeserializeAdditionalAttributes (reader);
		}


		/// <summary>
		/// Serializes the code generation cycle preferences to the writer specified.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		private void SerializeCodeGenerationCyclePreferences(ISerializer serializer)
		{
			// write the normal codegen cycle preferences
			if(_codeGenCyclePreferences != null)
			{
				serializer.Writer.WriteStartElement("CodeGenerationCyclePreferences");
				// The output type is written as its integer value.
				// DeserializeCodeGenerationCyclePreferences reads it back at 687.
				serializer.Writer.WriteAttributeString("OutputType", XmlConvert.ToString((int)_codeGenCyclePreferences.OutputType));
				_codeGenCyclePreferences.SerializeToWriter(serializer);
				serializer.Writer.WriteEndElement();
			}

			// write the preferences in case additional cycle tasks are used.
			if(this.AdditionalCycleTaskPreferences.Count > 0)
			{
				serializer.Writer.WriteStartElement("AdditionalCodeGenerationCyclePreferences");
				foreach(var cyclePreference in this.AdditionalCycleTaskPreferences)
				{
					cyclePreference.SerializeToWriter(serializer);
				}
				serializer.Writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Deserializes the code generation cycle preferences from the reader specified.
		/// </summary>
		/// <param name="reader">The reader.</param>
		private void DeserializeCodeGenerationCyclePreferences(XmlReader reader)
		{
			// A missing attribute falls back to a fixed default. A non-numeric value makes
			// XmlConvert.ToInt32 throw FormatException. The enum cast does not check the range, so
			// any integer is accepted.
			var toReturn = (CodeGenerationCycleOutputType)XmlConvert.ToInt32(reader.GetAttribute("OutputType") ?? "3");
			_codeGenCyclePreferences = new CodeGenerationCyclePreferences() {OutputType = toReturn};
			_codeGenCyclePreferences.DeserializeFromReader(reader);
		}


		/// <summary>
		/// Deserializes the additional code generation cycle preferences from the reader specified.
		/// </summary>
		/// <param name="reader">The reader.</param>
		private void DeserializeAdditionalCodeGenerationCyclePreferences(XmlReader reader)
		{
			// The source position is taken before the subtree reader advances, so errors point at
			// the start of this element.
			var sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
			using(var subtreeReader = reader.GetSubtreeReader())
			{
				try
				{
					while(subtreeReader.ReadNext())
					{
						try
						{
							// Only the normal preferences get an OutputType attribute when
							// written, so additional tasks always come back as SourceCode.
							var toAdd = new CodeGenerationCyclePreferences() {OutputType = CodeGenerationCycleOutputType.SourceCode};
							toAdd.DeserializeFromReader(subtreeReader);
							// Loaded entries are appended, and entries already in the list are
							// kept.
							this.AdditionalCycleTaskPreferences.Add(toAdd);
						}
						catch(Exception ex)
						{
							// Failures are wrapped with the source position of the enclosing
							// AdditionalCodeGenerationCyclePreferences element, not the position
							// of the entry that failed.
							throw new XmlReadException(ex, sourceInfo);
						}
					}
				}
				catch(Exception ex2)
				{
					throw new XmlReadException(ex2, sourceInfo);
				}
			}
		}
		#endregion


		#region change notification helpers
		/// <summary>
		/// Updates the output setting values containers of all contained elements with the defaults specified for the target element type specified.
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <param name="container">The container with the defaults.</param>
		private void UpdateContainedElementsOutputSettingValuesContainerWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container)
		{
			foreach(var document in this)
			{
				// Each document passes the defaults on to its own contained elements.
				document.UpdateContainedElementsOutputSettingValuesContainerWithDefaults(targetElementType, container);
			}
		}


		/// <summary>
		/// Raises the PropertyChanged event, if this instance isn't being deserialized.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void OnPropertyChanged(string propertyName)
		{
			// Notifications are suppressed while deserializing, so loading a project does not
			// report it as changed.
			if(!this.Deserializing)
			{
				this.PropertyChanged.RaiseEvent(this, propertyName);
			}
		}


		/// <summary>
		/// Marks this element as changed and raises the change events, if this instance isn't being deserialized.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		private void MarkElementAsChanged(DerivedModelDefinitionChangeType typeOfChange)
		{
			// The specific change event is raised before the generic property and HasBeenChanged
			// notifications.
			if(!this.Deserializing)
			{
				OnDerivedModelDefinitionChanged(typeOfChange);
				OnPropertyChanged(typeOfChange.ToString());
				this.HasBeenChanged.RaiseEvent(this);
			}
		}


		/// <summary>
		/// Raises the DerivedModelDefinitionChanged event.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		private void OnDerivedModelDefinitionChanged(DerivedModelDefinitionChangeType typeOfChange)
		{
			this.DerivedModelDefinitionChanged.RaiseEvent(this, new ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModelDefinition>(typeOfChange, this));
		}


		/// <summary>
		/// Handles the ValueChanged event of the name member.
		/// </summary>
		private void _name_ValueChanged(object sender, MemberChangedEventArgs<DerivedModelDefinitionChangeType, string> e)
		{
			MarkElementAsChanged(e.TypeOfChange);
		}


		/// <summary>
		/// Handles the DocumentDefinitionChanged event of a contained root document.
		/// </summary>
		private void item_DocumentDefinitionChanged(object sender, ElementChangedEventArgs<DocumentDefinitionChangeType, DocumentDefinitionBase> e)
		{
			MarkElementAsChanged(DerivedModelDefinitionChangeType.ContainingDocuments);
			// The as cast yields null when the changed element is not a root document, and
			// listeners then receive a null document.
			OnContainedDocumentsChanged(DerivedModelContainingDocumentsChangeType.RootDocumentChanged, e.InvolvedElement as RootDocumentDefinition);
		}


		/// <summary>
		/// Raises the RootDocumentInModelChanged event, if this instance isn't being deserialized.
		/// </summary>
		/// <param name="changeType">Type of the change.</param>
		/// <param name="rootDocument">The root document involved.</param>
		private void OnContainedDocumentsChanged(DerivedModelContainingDocumentsChangeType changeType, RootDocumentDefinition rootDocument)
		{
			// This is suppressed during deserialization, just as the other change events are.
			if(!this.Deserializing)
			{
				this.RootDocumentInModelChanged.RaiseEvent(this, new ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition>(changeType, rootDocument));
			}
		}
		#endregion


		#region Interface methods
		/// <summary>
		/// Gets the additional interfaces for this instance. A derived model has none.
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		/// <returns>an empty list</returns>
		public IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
		{
			return new List<string>();
		}


		/// <summary>
		/// Gets the additional namespaces for this instance. A derived model has none.
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		/// <returns>an empty list</returns>
		public IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
		{
			return new List<string>();
		}


		/// <summary>
		/// Gets the attributes for this instance. A derived model has none.
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		/// <returns>an empty list</returns>
		public IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
		{
			return new List<string>();
		}


		/// <summary>
		/// Gets the real string setting value with macros resolved. A derived model always returns an empty string.
		/// </summary>
		/// <param name="settingName">Name of the setting.</param>
		/// <param name="frameworkHolder">The framework holder.</param>
		/// <returns>string.Empty</returns>
		public string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
		{
			return string.Empty;
		}
		#endregion


		#region Class Property definitions
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[AllowInFilter(0)]
		public string Name
		{
			// Setting the name goes through the validatable member, whose ValueChanged raises the
			// change events.
			get { return _name.MemberValue; }
			set { _name.MemberValue = value; }
		}
		

		/// <summary>
		/// Gets or sets the name of the target framework. This is the name of a framework defined in the framework definitions XML file. 
		/// </summary>
		[AllowInFilter(1)]
		public string TargetFrameworkName { get; private set; }
		
		
		/// <summary>
		/// Gets or sets a boolean indicating whether the set of defaults is the 'legacy' set or the framework defined set. This will only be true
		/// for derived models created in version 3.1 prior to service pack 1. 
		/// </summary>
		public bool UseLegacyDefaults { get; private set; }
		
		
		/// <summary>
		/// The ContainingList is not exposed by design as it's not a sub DefinitionBase instance: the relationship is the other way around: this element is contained in that
		/// list.
		/// </summary>
		internal DerivedModelDefinitionList ContainingList { get; set; }


		/// <summary>
		///  Gets a value indicating the type of framework using model type we're, which is always a DerivedModel type instance
		/// </summary>
		public FrameworkUsingModelType ModelType
		{
			get { return FrameworkUsingModelType.DerivedModel; }
		}

	
		/// <summary>
		/// Gets the holder description.
		/// </summary>
		public string HolderDescription
		{
			// This text is shown to the user in messages that refer to this model.
			get { return string.Format("the Derived Model '{0}'", this.Name); }
		}
		

		#region Interface Properties
		/// <summary>
		/// Gets the target element type of this instance.
		/// The targetelementtype of derivedmodelsettings
		/// </summary>
		public FrameworkSettingTargetElementType TargetElementType
		{
			get { return FrameworkSettingTargetElementType.DerivedModel; }
		}
		
		
		/// <summary>
		/// Gets the target name of this instance. This is the element name for an entity, or the property/Field name for a field.
		/// </summary>
		string IOutputSettingValuesTarget.TargetName
		{
			// The target name is the model name, so renaming the model changes it.
			get { return this.Name; }
		}
	
		#endregion

		
		#region IDataErrorInfo members
		/// <summary>
		/// Gets an error message indicating what is wrong with this object.
		/// </summary>
		string IDataErrorInfo.Error
		{
			get { return _loggedErrors.Error; }
		}


		/// <summary>
		/// Gets the <see cref="System.String"/> at the specified column name. 
		/// </summary>
		string IDataErrorInfo.this[string columnName]
		{
			get { return _loggedErrors[columnName]; }
		}
		#endregion


		/// <summary>
		/// Gets / sets the name of the XML element in the xml file for a given DefinitionBase instance.
		/// </summary>
		protected internal override string XmlElementName
		{
			get { return "DerivedModel"; }
			set { base.XmlElementName = value; }
		}
		#endregion

		
		/// <summary>
		/// Gets or sets the overwriting output setting values for this file. These output setting values have precedence over the
		/// ConfigurationSettings, but if not set in this container, the settings from the ConfigurationSettings are used. 
		/// </summary>
		public OutputSettingValuesContainer OutputSettingValues
		{
			get { return _outputSettingValues; }
			set
			{ 
				// A null container, or a container for another target element type, is ignored
				// without notice.
				if(value != null && value.ForTargetElementType == FrameworkSettingTargetElementType.DerivedModel)
				{
					var oldValue = _outputSettingValues;
					_outputSettingValues = value; 
					// Only a change actually marks the settings as changed. This class never
					// resets the flag to false.
					if(!_outputSettingValues.Equals(oldValue))
					{
						this.SettingsHaveBeenChanged = true;
					}
				}
			}
		}


		/// <summary>
		/// Collection which contains all settings for this instance
		/// </summary>
		public DerivedModelSettings Settings { get; private set;}
	
		
		/// <summary>
		/// true if settings have been altered since the initial state in the BrandNew mode, or false
		/// </summary>
		public bool SettingsHaveBeenChanged { get; set; }
		
		
		/// <summary>
		/// Gets the object ID for this instance. 
		/// </summary>
		public Guid ObjectID { get { return _objectID; } }


		/// <summary>
		/// Gets the additional cycle task preferences. These are the settings which should be used for code generation cycles under the codename of these
		/// preferences. Each codegeneration cycle can have its own preferences, using a different output directory, file naem etc. E.g. a service interface
		/// can be generated during a different cycle from the entityclasses.
		/// </summary>
		public List<CodeGenerationCyclePreferences> AdditionalCycleTaskPreferences { get; private set; }
		

		/// <summary>
		/// Gets the code generation cycle preferences instance set for 'normal codegen cycle'. 
		/// </summary>
		public CodeGenerationCyclePreferences LastUsedNormalCodeGenerationCyclePreferences { get { return _codeGenCyclePreferences; } }
	}
}
