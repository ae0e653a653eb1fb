using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
    /// <summary>
    /// Derived model definition list.
    /// </summary>
    public class DerivedModelDefinitionList
        :CommandifiedList<DerivedModelDefinition>, ISerializableToXml
    {
        #region Events
        /// <summary>
        /// Event raised when a contained DerivedModelDefinition object has changed.
        /// </summary>
        public event EventHandler<ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModelDefinition>> DerivedModelDefinitionChanged;
        /// <summary>
        /// Event raised when a root document has been added, changed or removed to any model contained in this list
        /// </summary>
        public event EventHandler<ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition>> RootDocumentInModelChanged;		
		/// <summary>
		///  Called when a property has changed which belongs to the whole defaults set. 
		/// </summary>
		public event EventHandler DefaultsPerTargetElementTypeChanged;
        #endregion
		
        #region Class Member Declarations
        private Project _containingProject;
        private bool _deserializing;
        #endregion
        
        
        /// <summary>
        /// CTor. Initializes a new instance of the DerivedModelDefinitionList class.
        /// </summary>
        public DerivedModelDefinitionList():base(true)
        {
        }
        
        
        /// <summary>
        /// CTor. Initializes a new instance of the DerivedModelDefinitionList class.
        /// </summary>
        /// <param name="containingProject">The project containing this class.</param>
        public DerivedModelDefinitionList(Project containingProject)
        {
            ArgumentVerifier.CantBeNull(containingProject, "containingProject");
            _containingProject = containingProject;
        }


        /// <summary>
        /// Creates a new DerivedModelDefinition instance with the name specified and adds it to this list.
        /// </summary>
        /// <param name="name">Name of the derived model.</param>
        /// <returns>The created and added derived model definition.</returns>
        public DerivedModelDefinition CreateNewDerivedModelDefinition(string name)
        {
            DerivedModelDefinition toReturn = new DerivedModelDefinition(name);
            // Settings start from the current preferences, so a new model follows user defaults
            // rather than built-in ones.
            toReturn.Settings.InheritFromPreferences(Configuration.CoreStateSingleton.GetInstance().CurrentPreferences);
            // Validators get the containing project, which is null when the parameterless
            // constructor was used.
            toReturn.CreateValidators(_containingProject);
            this.Add(toReturn);
            return toReturn;
        }
        
        
        #region Class Method Implementations

        /// <summary>
        /// Serializes the contents of this instance to the writer specified.
        /// </summary>
        /// <param name="serializer">The serializer to use to serialize to XML.</param>
        public void SerializeToWriter(ISerializer serializer)
        {
            // An empty list writes no DerivedModels element at all, so a project without derived
            // models gets no empty element.
            if(!this.Any())
            {
                // nothing to do
                return;
            }
            serializer.Writer.WriteStartElement("DerivedModels");
            // Ordering by name keeps the written order the same between runs whatever the order in
            // the list.
            foreach(DerivedModelDefinition curEntity in from v in this 
                                                        orderby v.Name							// some ordering to ensure each run of the framework generator creates the same order in the copymodels.gen
                                                        select v)
            {
                curEntity.SerializeToWriter(serializer);
            }
            serializer.Writer.WriteEndElement();
        }

        
        /// <summary>
        /// Deserializes the contents of this element from the reader specified.
        /// </summary>
        /// <param name="reader">The reader to deserialize the data with.</param>
        /// <param name="containingProject">The project which contains the deduced model instances.</param>
        public void DeserializeFromReader(XmlReader reader, Project containingProject)
        {
            try
            {
                // The flag makes the three handlers below drop notifications from models added
                // here, and the finally block restores both the flag and list events even if
                // reading fails.
                _deserializing = true;
                base.SuppressEvents = true;
                reader.PrepareReaderForFirstRead();
                using(XmlReader subTreeReader = reader.GetSubtreeReader())
                {
                    while(subTreeReader.ReadNext())
                    {
                        // The name starts empty and is filled in by the model's own
                        // deserialization.
                        DerivedModelDefinition newModel = new DerivedModelDefinition(string.Empty);
                        newModel.DeserializeFromReader(subTreeReader, containingProject, null);
                        // Validators are created after reading, so they see the loaded state, and
                        // before Add, so the model is complete when it joins the list.
                        newModel.CreateValidators(containingProject);
                        this.Add(newModel);
					}
				}
			}
			finally
			{
				_deserializing = false;
                base.SuppressEvents = false;
            }
		}


        /// <summary>
        /// Adds new documents derived from entities. If no model with derivedModelName exists as target, it creates one using the helper parameters to
        /// initialize the new DerivedModelDefinition object. The derived documents are added to the target framework specified. 
        /// </summary>
        /// <param name="derivedModelName">Name of the new/existing derived model.</param>
        /// <param name="targetFramework">the target framework for the new documents</param>
        /// <param name="entities">Entities to add passed in. </param>
        internal void AddNewDocumentsDerivedFromEntitiesToDerivedModel(string derivedModelName, Framework targetFramework, IEnumerable<EntityDefinition> entities)
        {
            // Models are matched by exact, case-sensitive name; the target framework is only set
            // when the model is newly created, an existing model keeps its own.
            DerivedModelDefinition derivedModel = this.FirstOrDefault(m => m.Name == derivedModelName);
            if(derivedModel == null)
            {
                derivedModel = this.CreateNewDerivedModelDefinition(derivedModelName);
                derivedModel.SetTargetFramework(targetFramework);
            }
            derivedModel.AddNewDocumentsDerivedFromEntities(entities);
        }

        
        /// <summary>
        /// Validates all DerivedModelDefinition instances inside this list.
        /// </summary>
        /// <returns>True if this element pass the validation, false otherwise.</returns>
        internal bool Validate()
        {
            bool toReturn = true;
            // Iterating over a copy keeps the loop valid if validation changes the list.
            foreach(DerivedModelDefinition curModel in this.ToListSafe())
            {
                // Non-short-circuit &= so every model is validated, and reports its errors, even
                // after one has failed.
                toReturn &= curModel.Validate();
            }
            return toReturn;
        }
        

        /// <summary>
        /// Initializes the defaults for all documents, fields and sets/collections by calling InitializeDefaults() on each model.
        /// </summary>
        internal void InitializeDefaults()
        {
            foreach(DerivedModelDefinition curDerivedModel in this)
            {
                curDerivedModel.InitializeDefaults();
            }
		}
		

    	#endregion

    	#region Class Property Declarations
    	/// <summary>
    	/// Returns the project containing this list.
    	/// </summary>
    	internal Project ContainingProject
    	{
    	    get { return _containingProject; }
    	}
    	#endregion

        #region Event handling
        /// <summary>Performs actions needed before the specified item is added to the list</summary>
        /// <param name="item">TElement instance to add to the list</param>
        protected override void OnAddingItem(DerivedModelDefinition item)
        {
            // Every added model is wired to forward its three events through this list;
            // OnRemovingItem and OnClearing undo exactly these subscriptions.
            item.DerivedModelDefinitionChanged+= new EventHandler<ElementChangedEventArgs<DerivedModelDefinitionChangeType,DerivedModelDefinition>>(derivedModelDefinition_DerivedModelDefinitionChanged);
            item.RootDocumentInModelChanged += new EventHandler<ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition>>(item_RootDocumentInModelChanged);
            item.DefaultsPerTargetElementTypeChanged += new EventHandler(item_DefaultsPerTargetElementTypeChanged);
            item.BindEvents();
            // The back reference is set before base.OnAddingItem, so the model already knows its
            // list when list-level add notifications go out.
            item.ContainingList = this;
            // Any add, including loading from disk, marks the derived-model-created hint state.
            FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.DerivedModelCreated, true);
            base.OnAddingItem(item);
        }


        /// <summary>Performs actions needed before the list of data is to be cleared</summary>
        protected override void OnClearing()
        {
            // Handlers are detached from each model before the base clears the items, while they
            // can still be enumerated.
            foreach(DerivedModelDefinition curDerivedModel in this)
            {
                PerformEventBindingCleanupOnElementRemoval(curDerivedModel);
            }
            base.OnClearing();
        }


        /// <summary>Performs precessing needed before an item is removed from the list</summary>
        /// <param name="item">TElement instance which is to be removed from the list</param>
        protected override void OnRemovingItem(DerivedModelDefinition item)
        {
            PerformEventBindingCleanupOnElementRemoval(item);
            base.OnRemovingItem(item);
        }

        
        /// <summary>
        /// Performs event binding cleanup tasks on the DerivedModelDefinition instance specified
        /// </summary>
        /// <param name="item"></param>
        private void PerformEventBindingCleanupOnElementRemoval(DerivedModelDefinition item)
        {
            // A new delegate on the same instance method compares equal, so -= removes the handler
            // added in OnAddingItem.
            item.DerivedModelDefinitionChanged -= new EventHandler<ElementChangedEventArgs<DerivedModelDefinitionChangeType,DerivedModelDefinition>>(derivedModelDefinition_DerivedModelDefinitionChanged);
            item.RootDocumentInModelChanged -= new EventHandler<ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition>>(item_RootDocumentInModelChanged);
            item.DefaultsPerTargetElementTypeChanged -= new EventHandler(item_DefaultsPerTargetElementTypeChanged);
            // The back reference is cleared so a removed model no longer points at this list.
            item.ContainingList = null;
            item.UnbindEvents();
        }
        

        #endregion
        
        #region Class Event Handlers
        /// <summary>
        /// Called when a change has been made to a contained derived model definition object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;DerivedModelDefinitionChangeType,DerivedModelDefinition&gt;"/> instance containing the event data.</param>
        private void derivedModelDefinition_DerivedModelDefinitionChanged(object sender, ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModelDefinition> e)
        {
            // Changes raised during loading are swallowed so listeners don't react to a half-read
            // project.
            if(_deserializing)
            {
                // don't handle the event, since we're deserializing and we want no events in that phase.
                return;
            }
            this.DerivedModelDefinitionChanged.RaiseEvent(sender, e);
        }


        /// <summary>
        /// Forwards root document add, change and remove notifications from any contained model,
        /// except while loading.
        /// </summary>
        private void item_RootDocumentInModelChanged(object sender, ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition> e)
        {
            if(_deserializing)
            {
                // don't handle the event, since we're deserializing and we want no events in that phase.
                return;
            }
            this.RootDocumentInModelChanged.RaiseEvent(sender, e);
        }
        

		/// <summary>
		/// Forwards defaults changes from any contained model, except while loading; the EventArgs
		/// are not passed on.
		/// </summary>
		private void item_DefaultsPerTargetElementTypeChanged(object sender, EventArgs e)
		{
			if(_deserializing)
			{
				// don't handle the event, since we're deserializing and we want no events in that phase.
				return;
			}
            this.DefaultsPerTargetElementTypeChanged.RaiseEvent(sender);
        }
        #endregion

    }
}
