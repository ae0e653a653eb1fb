using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
    /// <summary>
    /// Base class for RelationshipEdges
    /// </summary>
    [FilterProperties]
    public abstract class RelationshipEdge : Edge<EntityDefinition>, IDataErrorInfo, ISerializableToXml, IRelationshipEdge, INotifyAsChanged, INotifyAsRemoved, IComparable
    {
        #region Class Member Declarations
        private readonly CommandifiedMember<EntityRelationshipType, RelationshipEdgeChangeType> _relationshipType;
        private readonly ErrorContainer _loggedErrors;
        private readonly Guid _uniqueNameGuid;
        private OutputSettingValuesContainer _startNavigatorOutputSettingValues, _endNavigatorOutputSettingValues;
        private Navigator _startEntityNavigator, _endEntityNavigator;
        private bool _deserializing;
        #endregion


        #region Events Declaration

        /// <summary>
        /// Raised when a relation has changed.
        /// </summary>
        public event EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge>> RelationEdgeChanged;

        /// <summary>
        /// Raised when the element has been changed
        /// </summary>
        public event MemberValueElementChangedHandler HasBeenChanged;

        /// <summary>
        /// Raised when the element has been marked as removed
        /// </summary>
        public  event MemberValueElementRemovedHandler HasBeenRemoved;
        #endregion


        /// <summary>
        /// CTor. A cardinality is by default EntityRelationshipType.Undefined
        /// </summary>
        /// <param name="startEntity">EntityDefinition object which is the start of the relation</param>
        /// <param name="endEntity">EntityDefinition object which is the end of the relation</param>
        protected RelationshipEdge(EntityDefinition startEntity, EntityDefinition endEntity) : this(startEntity, endEntity, EntityRelationshipType.Undefined, string.Empty, string.Empty)
        {
        }
        

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="startEntity">EntityDefinition object which is the start of the relation</param>
        /// <param name="endEntity">EntityDefinition object which is the end of the relation</param>
        /// <param name="relationType">Cardinality type of the relation</param>
        protected RelationshipEdge(EntityDefinition startEntity, EntityDefinition endEntity, EntityRelationshipType relationType) : this(startEntity, endEntity, relationType, string.Empty, string.Empty)
        {
        }


        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="startEntity">EntityDefinition object which is the start of the relation</param>
        /// <param name="endEntity">EntityDefinition object which is the end of the relation</param>
        /// <param name="relationType">Cardinality type of the relation</param>
        /// <param name="startEntityNavigator">Text of the start entity navigator property</param>
        /// <param name="endEntityNavigator">Text of the end entity navigator property</param>
        protected RelationshipEdge(EntityDefinition startEntity, EntityDefinition endEntity, EntityRelationshipType relationType, string startEntityNavigator, string endEntityNavigator) : base(startEntity, endEntity, false)
        {
            this._uniqueNameGuid = Guid.NewGuid();
            this._loggedErrors = new ErrorContainer("This relationship has some invalid properties");
            this._relationshipType = new CommandifiedMember<EntityRelationshipType, RelationshipEdgeChangeType>("RelationshipType",
                                                                                                               RelationshipEdgeChangeType.RelationshipType, relationType);
            // The containers must exist before the navigators are built, because each navigator is
            // handed its container here. On this first call the previous containers are null, so
            // no custom properties are copied. The navigator fields are still null at this point,
            // so ContainingElement is set from a null field.
            CreateNavigatorOutputSettingContainers();
            this._startEntityNavigator = new Navigator(_startNavigatorOutputSettingValues, startEntityNavigator, this, true, _loggedErrors);
            this._endEntityNavigator = new Navigator(_endNavigatorOutputSettingValues, endEntityNavigator, this, false, _loggedErrors);
            BindEvents();
        }
        

        #region Class Property Declarations

        /// <summary>
        /// Gets or sets a value indicating whether we're deserializing or not
        /// </summary>
        internal bool Deserializing
        {
            get { return this._deserializing; }
            set
            {
                // The flag is passed on to both navigators so their name changes during loading
                // are treated as load-time changes too. They also go through MarkElementAsChanged,
                // which returns early here.
                this._deserializing = value;
                this._startEntityNavigator.Deserializing = value;
                this._endEntityNavigator.Deserializing = value;
            }
        }


        /// <summary>
        /// Gets or sets the Navigator for the StartEntity
        /// </summary>
        public string StartEntityNavigator
        {
            get { return this._startEntityNavigator.NavigatorName; }
            set { this._startEntityNavigator.NavigatorName = value; }
        }


        /// <summary>
        /// Gets or sets the Navigator for the EndEntity
        /// </summary>
        public string EndEntityNavigator
        {
            get { return this._endEntityNavigator.NavigatorName; }
            set { this._endEntityNavigator.NavigatorName = value; }
        }


        /// <summary>
        /// Gets / sets the relation type
        /// </summary>
        public EntityRelationshipType RelationshipType
        {
            get { return _relationshipType.MemberValue; }
            set { _relationshipType.MemberValue = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this relationship is only present in the model
        /// </summary>
        public abstract bool ModelOnly { get; set; }
        #endregion

        #region Class Method Implementations

        /// <summary>
        /// Determines whether the passed in entity equals either the start or end point of the relationship, taking into account the sub type nature of the entity passed in. 
        /// </summary>
        /// <param name="toCheck">EntityDefinition to check.</param>
        /// <param name="superTypesToCheck">All super type entities which are a subtype of toCheck (recursive!)</param>
        /// <param name="isEqualToStartEntity">Output value of the check whether the entity passed in equals the start point (or presents a sub/super type of that point)</param>
        /// <param name="isEqualToEndEntity">Output value of the check whether the entity passed in equals the end point (or presents a sub/super type of that point)</param>
        public void DetermineIfEntityIsEqualToEndPoints(EntityDefinition toCheck, HashSet<EntityDefinition> superTypesToCheck, out bool isEqualToStartEntity, out bool isEqualToEndEntity)
        {
            isEqualToStartEntity = false;
            isEqualToEndEntity = false;
            // Both outputs stay false when any input is missing. Callers cannot tell "no match"
            // apart from "incomplete data".
            if((toCheck == null) || (StartVertex == null) || (EndVertex == null) || (superTypesToCheck == null))
            {
                // not all data present, return
                return;
            }
            // if toCheck is a subtype, we also need to check the other supertypes. 
            isEqualToEndEntity = (EndVertex == toCheck);
            // An exact match is checked first. The supertype set is consulted only for subtypes
            // and only for sides that did not already match.
            isEqualToStartEntity = (StartVertex == toCheck);
            if(toCheck.IsSubType)
            {
                if(!isEqualToEndEntity)
                {
                    // superTypesToCheck is supplied by the caller and is not derived here. A match
                    // means the end entity is one of toCheck's supertypes.
                    isEqualToEndEntity = superTypesToCheck.Contains(this.EndVertex);
                }
                if(!isEqualToStartEntity)
                {
                    isEqualToStartEntity = superTypesToCheck.Contains(this.StartVertex);
                }
            }
        }


        /// <summary>
        /// Toggles the flag which marks this relationship as model only.
        /// </summary>
        public abstract void ToggleModelOnlyFlag();
        #endregion


        #region ISerializableToXml Members
        /// <summary>
        /// Output to a XmlWriter plus the current GalbeRaDesigner version
        /// </summary>
        /// <param name="serializer">The XML Writer.</param>
        public abstract void SerializeToWriter(ISerializer serializer);
        #endregion


        #region INotifyAsRemoved Members
        /// <summary>
        /// Marks this element as removed.
        /// </summary>
        public void MarkElementAsRemoved()
        {
            // This only raises the event. It does not detach the edge from its vertices or from
            // the project.
            HasBeenRemoved.RaiseEvent(this);
        }
        #endregion


        #region IIntrospectionEdgeInfo Members
        /// <summary>
        /// Returns a list of all navigators in this edge which represent collections, i.e. navigate to collections
        /// </summary>
        /// <returns>List of navigators which present collections</returns>
        public List<Navigator> GetCollectionNavigators()
        {
            List<Navigator> toReturn = new List<Navigator>();
            // OneToOne and Undefined fall outside the switch and give an empty list. Hidden,
            // meaning empty, navigators are never included.
            switch(RelationshipType)
            {
                case EntityRelationshipType.ManyToMany:
                    // both navigators are collections
                    if(!string.IsNullOrEmpty(StartEntityNavigator))
                    {
                        toReturn.Add(GetStartNavigatorAsObject());
                    }
                    if(!string.IsNullOrEmpty(EndEntityNavigator))
                    {
                        toReturn.Add(GetEndNavigatorAsObject());
                    }
                    break;
                case EntityRelationshipType.OneToMany:
                    // only the start navigator navigates to a collection
                    if(!string.IsNullOrEmpty(StartEntityNavigator))
                    {
                        toReturn.Add(GetStartNavigatorAsObject());
                    }
                    break;
                case EntityRelationshipType.ManyToOne:
                    // only the end navigator navigates to a collection
                    if(!string.IsNullOrEmpty(EndEntityNavigator))
                    {
                        toReturn.Add(GetEndNavigatorAsObject());
                    }
                    break;
            }
            return toReturn;
        }


        /// <summary>
        /// Returns a list of all navigators in this edge which navigate to a single element
        /// </summary>
        /// <returns>list of navigators which navigate to single elements</returns>
        public List<Navigator> GetSingleElementNavigators()
        {
            List<Navigator> toReturn = new List<Navigator>();
            // Undefined gives an empty list here as well, so an Undefined edge reports neither
            // collection nor single-element navigators.
            switch(RelationshipType)
            {
                case EntityRelationshipType.ManyToMany:
                    // both navigators are collections, no 1:1's. 
                    break;
                case EntityRelationshipType.OneToOne:
                    // both navigators are 1:1
                    if(!string.IsNullOrEmpty(StartEntityNavigator))
                    {
                        toReturn.Add(GetStartNavigatorAsObject());
                    }
                    if(!string.IsNullOrEmpty(EndEntityNavigator))
                    {
                        toReturn.Add(GetEndNavigatorAsObject());
                    }
                    break;
                case EntityRelationshipType.ManyToOne:
                    // start navigator returns 1
                    if(!string.IsNullOrEmpty(StartEntityNavigator))
                    {
                        toReturn.Add(GetStartNavigatorAsObject());
                    }
                    break;
                case EntityRelationshipType.OneToMany:
                    // end navigator returns 1
                    if(!string.IsNullOrEmpty(EndEntityNavigator))
                    {
                        toReturn.Add(GetEndNavigatorAsObject());
                    }
                    break;
            }
            return toReturn;
        }
        


        /// <summary>
        /// Returns the start navigator as an object.
        /// </summary>
        /// <returns>The start navigator</returns>
        public Navigator GetStartNavigatorAsObject()
        {
            return this._startEntityNavigator;
        }


        /// <summary>
        /// Gets the end navigator as object.
        /// </summary>
        /// <returns>The end navigator</returns>
        public Navigator GetEndNavigatorAsObject()
        {
            return this._endEntityNavigator;
        }
        #endregion


        /// <summary>
        /// Gets the full description of this relationship BASED on the containing entity, FullDescription if the start vertex = containingEntity, FullDescriptionReverse otherwise
        /// </summary>
        /// <param name="containingEntity">The containing entity.</param>
        /// <returns></returns>
        public string GetFullDescription(EntityDefinition containingEntity)
        {
            // The check uses reference identity. Any entity that is not the start vertex,
            // including null or the end vertex, gets the reverse description.
            return ReferenceEquals(StartVertex, containingEntity) ? this.FullDescription : this.FullDescriptionReverse;
        }


        /// <summary>
        /// Handles producing unique names for the navigators. Adds the names of additional navigators that also will be present 
        /// in the entities to the initial suggestions before producing unique name. 
        /// </summary>
        /// <param name="additionalNavigatorsStartEntity">The additional navigators at the start entity.</param>
        /// <param name="additionalNavigatorsEndEntity">The additional navigators at the end entity.</param>
        /// <param name="containingProject">The containing project.</param>
        internal void ProduceUniqueNavigatorNames(HashSet<string> additionalNavigatorsStartEntity, HashSet<string> additionalNavigatorsEndEntity, Project containingProject)
        {
            string initialSuggestionStartSide, initialSuggestionEndSide;
            // The initial names come from the project properties. They are only suggestions until
            // they pass the uniqueness steps below.
            ApplicationUtils.CreateNavigatorNames(this, containingProject.Properties, out initialSuggestionStartSide, out initialSuggestionEndSide);
            
            // validate for uniqueness:
            var validatorStartSide = new FieldNameValidator(this.StartVertex, containingProject) { AdditionalNavigatorsToCheck = additionalNavigatorsStartEntity };
            var validatorEndSide = new FieldNameValidator(this.EndVertex, containingProject) { AdditionalNavigatorsToCheck = additionalNavigatorsEndEntity };
            initialSuggestionStartSide = CoreUtils.MakeUniqueName(validatorStartSide, initialSuggestionStartSide);
            initialSuggestionEndSide = CoreUtils.MakeUniqueName(validatorEndSide, initialSuggestionEndSide);

            // if they're still the same, change values slightly, this is to make the contents of startnavignameprop and endnavignameprop
            // unique. This name is used with sub-type generation to produce sub-entity members as this end so it must be unique. 
            if(initialSuggestionStartSide == initialSuggestionEndSide)
            {
                // MakeUniqueName only checks each side against its own entity, so both sides can
                // get the same name. This is most likely in a relationship with self. An
                // underscore keeps the two names apart. For example, "Parent" and "Parent" become
                // "Parent" and "Parent_". The suffix is added after the uniqueness check, so it is
                // not run through the validator again.
                initialSuggestionEndSide += "_";
            }
            // The initial setter is used instead of the NavigatorName property. Only changes of
            // type NavigatorName are forwarded as edge changes.
            this._startEntityNavigator.SetInitialNavigatorName(initialSuggestionStartSide);
            this._endEntityNavigator.SetInitialNavigatorName(initialSuggestionEndSide);
        }


        /// <summary>
        /// Deserializes the contents of the passed in reader into an OutputSettingValuesContainer if the xml element indicates it.
        /// </summary>
        /// <param name="reader">The reader.</param>
        internal void DeserializeOutputSettingValues(XmlReader reader)
        {
            // A match on the start container returns at once, so a reader element is deserialized
            // into one container at most. An element that matches neither container is left
            // untouched.
            if(reader.LocalName == this._startNavigatorOutputSettingValues.XmlElementName)
            {
                this._startNavigatorOutputSettingValues.DeserializeFromReader(reader);
                return;
            }
            if(reader.LocalName == this._endNavigatorOutputSettingValues.XmlElementName)
            {
                this._endNavigatorOutputSettingValues.DeserializeFromReader(reader);
            }
        }


        /// <summary>
        /// Creates the validators used by the contained navigators. These validators aren't deserialized because they're different per end. Called by project after deserialize.
        /// </summary>
        /// <param name="containingProject">The containing project.</param>
        internal void CreateValidators(Project containingProject)
        {
            // The validators depend on the entity at each end, so they are rebuilt after loading
            // rather than read from the stored data. The vertices must be set by then.
            this._startEntityNavigator.ValidatorToUse = new FieldNameValidator(this.StartVertex, containingProject, true);
            this._endEntityNavigator.ValidatorToUse = new FieldNameValidator(this.EndVertex, containingProject, true);
        }


        /// <summary>
        /// Updates the output setting values containers with defaults, which are contained in the passed in container. These are the defaults for the element types
        /// the value containers present, e.g. the property defaults.
        /// </summary>
        /// <param name="defaultsContainer">The defaults container to load the data from.</param>
        internal void UpdateOutputSettingValuesContainersWithDefaults(OutputSettingValuesContainer defaultsContainer)
        {
            var elementType = defaultsContainer.ForTargetElementType;
            // Defaults meant for other element types, such as fields, are ignored. A navigator
            // default is applied to both containers. Each container decides what matches its own
            // element type.
            if(elementType != FrameworkSettingTargetElementType.NavigatorSingleValue && elementType != FrameworkSettingTargetElementType.NavigatorCollection)
            {
                return;
            }
            // Both containers receive the same defaults container, whatever the cardinality of
            // this edge.
            this._startNavigatorOutputSettingValues.UpdateContainedDataWithDefaults(defaultsContainer);
            this._endNavigatorOutputSettingValues.UpdateContainedDataWithDefaults(defaultsContainer);
        }


        /// <summary>
        /// Serializes the output setting values of this container to the passed in the XmlWriter.
        /// </summary>
        /// <param name="serializer">The XML Writer.</param>
        protected void SerializeOutputSettingValues(ISerializer serializer)
        {
            this._startNavigatorOutputSettingValues.SerializeToWriter(serializer);
            this._endNavigatorOutputSettingValues.SerializeToWriter(serializer);
        }


        #region Validate

        /// <summary>
        /// Validates this relationship and its related elements. Logs and dispatches error information to the MessageManagerSingleton if an error is found. 
        /// </summary>
        /// <param name="containingProject">The project containing this relationship.</param>
        /// <returns>True if the validation succeeded, otherwise false</returns>
        protected internal virtual bool Validate(Project containingProject)
        {
            bool toReturn = true;

            // if groupusage is 'as separate projects', both entities have to be in the same group. 
            if((containingProject.Properties.GroupUsage == GroupUsageType.AsSeparateProjects) && (StartVertex != null) && (EndVertex != null) && (StartVertex.GroupName != EndVertex.GroupName))
            {
                toReturn = false;
                MessageManager messageManager = MessageManagerSingleton.GetInstance();
                ErrorMessage errorMessage = new ErrorMessage(this.FullDescription, true, "The entities at both sides of the relationship '{0}' are not in the same group. This isn't allowed as the GroupUsage setting in the project properties is set to 'AsSeparateProjects'.", this.FullDescription);
                // The correction removes the whole relationship from the project and returns true
                // from the action.
                errorMessage.AddCorrection("Remove '{0}' from the project".AsFormatted(this.FullDescription), 3, () =>
                {
                    containingProject.RemoveRelationship(this);
                    return true;
                }, CorrectionActionType.None);
                messageManager.DispatchMessage(errorMessage);
            }

            // Both navigators of a relationship with self become members of the same class, so
            // equal names would clash. An empty start navigator skips this check, so two hidden
            // navigators do not count as equal.
            if((StartVertex != null) && (EndVertex != null) && (StartVertex == EndVertex) && !string.IsNullOrEmpty(this.StartEntityNavigator) && (this.StartEntityNavigator.Equals(EndEntityNavigator)))
            {
                // this is a 'Relationship with self' situation, both start and end vertex refer to the same entity. In this situation the end and start navigator
                // can't be the same as will lead to 2 members with the same name in the same class (which is an error in the target language (C#, VB.NET)
                toReturn = false;
                MessageManager messageManager = MessageManagerSingleton.GetInstance();
                ErrorMessage errorMessage = new ErrorMessage(this.FullDescription, true, "The navigators of the relationship '{0}' are equal, while the relationship is a relationship 'with self', i.e. both sides of the relationship are the same entity. Having the same name for both navigators in this situation isn't allowed.", this.FullDescription);
                errorMessage.AddCorrection("Open relationship '{0}' in its editor and redefine the relationship's primary key side.".AsFormatted(FullDescription), 1, () =>
                {
                    MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RelationshipSourceLocationData(this));
                }, CorrectionActionType.None);
                messageManager.DispatchMessage(errorMessage);
            }

            // The non-short-circuit &= makes both navigators run even after an earlier failure, so
            // every problem is dispatched in a single pass rather than one per validation run.
            toReturn &= ValidateNavigator(containingProject, true);
            toReturn &= ValidateNavigator(containingProject, false);
            return toReturn;
        }
        #endregion


        #region Internal Methods and Event Handlers for internal events

        /// <summary>
        /// Raises the RelationEdgeChanged event of this class
        /// </summary>
        /// <param name="typeOfChange">Type of the change.</param>
        protected virtual void MarkElementAsChanged(RelationshipEdgeChangeType typeOfChange)
        {
            // While events are suppressed or the edge is deserializing, the containers are not
            // rebuilt and no notifications go out. State loaded in that window therefore does not
            // trigger rebuilds or change events.
            if((SuppressEvents) || (Deserializing))
            {
                return;
            }
            
            // nav containers contain defaults used by the start and end navigators which depend on the relationship type
            switch(typeOfChange)
            {
                case RelationshipEdgeChangeType.RelationshipType:
                    // A cardinality change alters which navigator side points to a collection, so
                    // both containers are rebuilt with the element type that fits the new
                    // cardinality. Their custom properties are deep-copied from the old
                    // containers, so user-set values carry over while the defaults follow the new
                    // type. This runs before OnRelationshipTypeChanged, so overrides already see
                    // the new containers.
                    CreateNavigatorOutputSettingContainers();
                    OnRelationshipTypeChanged();
                    break;
                case RelationshipEdgeChangeType.StartEntityIsPkSide:
                    OnStartEntityIsPkSideChanged();
                    break;
            }
            // Both events fire for every change type, including types that did not trigger a
            // rebuild above.
            RelationEdgeChanged.RaiseEvent(this, new ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge>(typeOfChange, this));
            HasBeenChanged.RaiseEvent(this);
        }


        /// <summary>
        /// Called when [start entity is pk side changed].
        /// </summary>
        protected virtual void OnStartEntityIsPkSideChanged()
        {
        }


        /// <summary>
        /// Called when [relationship type changed]
        /// </summary>
        protected virtual void OnRelationshipTypeChanged()
        {
        }


        /// <summary>
        /// Handles the ValueChanged event of a commandified member of this edge
        /// </summary>
        protected void _member_ValueChanged<TValue>(object sender, MemberChangedEventArgs<RelationshipEdgeChangeType, TValue> e)
        {
            MarkElementAsChanged(e.TypeOfChange);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents this object.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/> in reverse order</returns>
        protected virtual string ToStringReverse()
        {
            return string.Empty;
        }
        #endregion


        #region IDataErrorInfo Members
        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error
        {
            get { return this._loggedErrors.Error; }
        }


        /// <summary>
        /// Gets the <see cref="System.String"/> with the specified column name.
        /// </summary>
        public string this[string columnName]
        {
            get { return this._loggedErrors[columnName]; }
        }
        #endregion
        

        #region IComparable Members
        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current 
        /// instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            RelationshipEdge relationEdge = obj as RelationshipEdge;
            if(relationEdge == null)
            {
                // Any object that is not an edge, including null, is treated as following this
                // instance. Edges are ordered by their descriptions using ordinal comparison.
                return -1;
            }
            // Two edges with equal descriptions compare as 0, even when they are different
            // instances.
            return string.Compare(FullDescription, relationEdge.FullDescription, StringComparison.Ordinal);
        }
        #endregion


        #region IRelationshipEdge Members
        bool IRelationshipEdge.StartNavigatorIsHidden
        {
            get { return this.StartNavigatorIsHidden; }
        }


        bool IRelationshipEdge.EndNavigatorIsHidden
        {
            get { return this.EndNavigatorIsHidden; }
        }


        string IRelationshipEdge.LeftVertexFullName
        {
            // StartVertex is not null-checked here, so this throws when the start entity is not
            // set. The same applies to the end side below.
            get { return StartVertex.FullName; }
        }


        string IRelationshipEdge.RightVertexFullName
        {
            get { return EndVertex.FullName; }
        }


        string IRelationshipEdge.LeftNavigator
        {
            get { return this.StartEntityNavigator; }
        }


        string IRelationshipEdge.RightNavigator
        {
            get { return this.EndEntityNavigator; }
        }

        
        string IRelationshipEdge.FullDescription
        {
            get { return this.FullDescription; }
        }


        EntityRelationshipType IRelationshipEdge.RelationshipType
        {
            get { return this.RelationshipType; }
        }



        string IRelationshipEdge.LeftQuantifierString
        {
            get { return this.DetermineQuantifierString(true); }
        }


        string IRelationshipEdge.RightQuantifierString
        {
            get { return this.DetermineQuantifierString(false); }
        }
        #endregion

        #region Class Property Declarations

        /// <summary>
        /// Gets the full description of this relationship
        /// </summary>
        [AllowInFilter]
        public string FullDescription
        {
            get { return this.ToString(); }
        }


        /// <summary>
        /// Gets the full description of this relationship
        /// </summary>
        public string FullDescriptionReverse
        {
            get { return ToStringReverse(); }
        }


        /// <summary>
        /// Gets the start entity navigator validator in use.
        /// </summary>
        public IValidator<string> StartEntityNavigatorValidator
        {
            get { return this._startEntityNavigator.ValidatorToUse; }
        }


        /// <summary>
        /// Gets the end entity navigator validator in use.
        /// </summary>
        public IValidator<string> EndEntityNavigatorValidator
        {
            get { return this._endEntityNavigator.ValidatorToUse; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether SuppressEvents is active or not.
        /// </summary>
        internal bool SuppressEvents { get; set; }


        /// <summary>
        /// Gets the unique association name for the association represented by this relationship.
        /// </summary>
        public string UniqueAssociationName
        {
            get
            {
                string navigatorPart = string.Empty;
                if(string.IsNullOrWhiteSpace(this.StartEntityNavigator) && string.IsNullOrWhiteSpace(this.EndEntityNavigator))
                {
                    // start navigator end end navigators are both not defined. Therefore generate a 
                    // unique name based on our guid. 
                    navigatorPart = this._uniqueNameGuid.ToString("N");
                }
                else
                {
                    // Only one side may be set, which gives names such as "Orders_" or
                    // "_Customer". The null checks guard against null navigator names.
                    navigatorPart = string.Format("{0}_{1}", (this.StartEntityNavigator ?? string.Empty), (this.EndEntityNavigator ?? string.Empty));
                }
                // For example, with start "Customer", end "Order" and navigators "Orders" and
                // "Customer", this gives "Customer_Order_Orders_Customer". Both vertices must be
                // non-null, or FullName throws.
                return string.Format("{0}_{1}_{2}", StartVertex.FullName, EndVertex.FullName, navigatorPart);
            }
        }


        /// <summary>
        /// Gets a value which indicates if the start navigator is hidden
        /// </summary>
        public bool StartNavigatorIsHidden
        {
            // Hidden means null or empty. A name made only of whitespace counts as visible here,
            // unlike in UniqueAssociationName.
            get { return string.IsNullOrEmpty(StartEntityNavigator); }
        }


        /// <summary>
        /// Gets a value which indicates if the end navigator is hidden
        /// </summary>
        public bool EndNavigatorIsHidden
        {
            get { return string.IsNullOrEmpty(EndEntityNavigator); }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Creates the output setting value containers which hold the defaults for the two navigators.
        /// </summary>
        private void CreateNavigatorOutputSettingContainers()
        {
            // OneToOne and Undefined keep the single-value type on both sides. Only the cases
            // below switch a side to a collection.
            FrameworkSettingTargetElementType startType = FrameworkSettingTargetElementType.NavigatorSingleValue;
            FrameworkSettingTargetElementType endType = FrameworkSettingTargetElementType.NavigatorSingleValue;
            switch(this.RelationshipType)
            {
                case EntityRelationshipType.ManyToMany:
                    startType = endType = FrameworkSettingTargetElementType.NavigatorCollection;
                    break;
                case EntityRelationshipType.ManyToOne:
                    // In ManyToOne the end side's navigator points back to many start entities, so
                    // the end container uses collection defaults. This matches
                    // GetCollectionNavigators.
                    endType = FrameworkSettingTargetElementType.NavigatorCollection;
                    break;
                case EntityRelationshipType.OneToMany:
                    startType = FrameworkSettingTargetElementType.NavigatorCollection;
                    break;
            }
            CustomProperties startProperties = null, endProperties = null;
            if(_startNavigatorOutputSettingValues != null)
            {
                startProperties = _startNavigatorOutputSettingValues.CustomProperties.CreateDeepCopy();
            }
            if(_endNavigatorOutputSettingValues != null)
            {
                endProperties = _endNavigatorOutputSettingValues.CustomProperties.CreateDeepCopy();
            }
            this._startNavigatorOutputSettingValues = new OutputSettingValuesContainer(startType, "StartNavigatorOutputSettingValues") { CustomProperties = startProperties, ContainingElement = this._startEntityNavigator};
            this._endNavigatorOutputSettingValues = new OutputSettingValuesContainer(endType, "EndNavigatorOutputSettingValues") { CustomProperties = endProperties, ContainingElement = this._endEntityNavigator};
        }


        /// <summary>
        /// Binds the events of the involved members.
        /// </summary>
        private void BindEvents()
        {
            _startEntityNavigator.NavigatorChanged += _navigator_NavigatorChanged;
            _endEntityNavigator.NavigatorChanged += _navigator_NavigatorChanged;
            // The relationship type member routes its changes through MarkElementAsChanged.
            // BindEvents runs once, from the constructor.
            _relationshipType.ValueChanged += _member_ValueChanged<EntityRelationshipType>;
        }


        /// <summary>
        /// Determines the cardinality string, either * or 1 to indicate the right quantifier or the left
        /// </summary>
        /// <param name="forStartVertex">if set to true [for start vertex]. Otherwise for end vertex</param>
        /// <returns>"*", "1" or an empty string</returns>
        private string DetermineQuantifierString(bool forStartVertex)
        {
            string leftPart = string.Empty;
            string rightPart = string.Empty;
            switch(this.RelationshipType)
            {
                case EntityRelationshipType.ManyToMany:
                    leftPart = rightPart = "*";
                    break;
                case EntityRelationshipType.ManyToOne:
                    leftPart = "*";
                    rightPart = "1";
                    break;
                case EntityRelationshipType.OneToMany:
                    leftPart = "1";
                    rightPart = "*";
                    break;
                case EntityRelationshipType.OneToOne:
                    leftPart = rightPart = "1";
                    break;
            }
            // Undefined matches no case, so both quantifiers are empty strings.
            return forStartVertex ? leftPart : rightPart;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Handles the NavigatorChanged event of the Navigator instance contained by this edge
        /// </summary>
        private void _navigator_NavigatorChanged(object sender, ElementChangedEventArgs<NavigatorChangeType, Navigator> e)
        {
            // The only change we're interested in is the name change:
            if(e.TypeOfChange != NavigatorChangeType.NavigatorName)
            {
                return;
            }
            // The navigator reports its side itself, so one handler serves both navigators.
            MarkElementAsChanged(e.InvolvedElement.IsStartNavigator ? RelationshipEdgeChangeType.StartEntityNavigator : RelationshipEdgeChangeType.EndEntityNavigator);
        }
        #endregion

        /// <summary>
        /// Validates the given navigator. The navigator has to be unique in the entity/typehierarchy
        /// </summary>
        /// <param name="containingProject">The project containing this relationship.</param>
        /// <param name="startEntity">if set to true, the start vertex will be used for validation</param>
        /// <returns>True if the navigator is unique, false if not</returns>
        private bool ValidateNavigator(Project containingProject, bool startEntity)
        {
            var navigatorName = startEntity ? StartEntityNavigator : EndEntityNavigator;
            var affectedEntity = startEntity ? base.StartVertex : base.EndVertex;
            // if navigator is empty or entity isn't set, it's valid by default.
            if((string.IsNullOrEmpty(navigatorName)) || affectedEntity == null)
            {
                return true;
            }

            // retrieve per entity hierarchy all names in use, and count how many times that name is used. If a name is being used more
            // than once, we have a non-unique name
            var usedNameCollection = containingProject.GetAllNamesInUseByOwnedElementsInCompleteHierarchy(affectedEntity);

            bool toReturn = true;

            // check if name is in use
            var nameCountsPerName = from s in usedNameCollection // usedNameCollection is IEnumerable so no ToList() is needed here
                                    group s by s into g
                                            select new { Key = g.Key, Amount = g.Count() };
            // The complete set of names used in the hierarchy is assumed to include this navigator
            // itself, so a count of 1 is the navigator's own entry. Only a count above 1 means
            // another member shares the name. If there are no duplicates, the list is empty and
            // Contains returns false.
            if(nameCountsPerName.Where(g => g.Amount > 1).Select(g => g.Key).ToList().Contains(navigatorName))
            {
                toReturn = false;
                MessageManager messageManager = MessageManagerSingleton.GetInstance();
                ErrorMessage errorMessage = new ErrorMessage(this.FullDescription, true, "The navigator '{0}' of the relationship '{1}' is not unique. The navigator has to be unique in the entity and super/subtypes.", navigatorName, this.FullDescription);
                // The correction opens the editor at this relationship. It does not rename
                // anything automatically.
                errorMessage.AddCorrection("Open relationship '{0}' in its editor and rename the navigator '{1}' to a unique value.".AsFormatted(FullDescription, navigatorName), 1, () =>
                {
                    MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RelationshipSourceLocationData(this));
                }, CorrectionActionType.None);
                messageManager.DispatchMessage(errorMessage);
            }
            return toReturn;
        }
    }
}
