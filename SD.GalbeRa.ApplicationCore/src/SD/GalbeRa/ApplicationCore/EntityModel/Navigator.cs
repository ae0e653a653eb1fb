namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	using System;
    using System.Collections.Generic;
    using System.Linq;
    using SD.GalbeRa.ApplicationCore.Configuration;
    using SD.GalbeRa.ApplicationCore.Interfaces;
    using SD.GalbeRa.Core;
    using SD.GalbeRa.Core.Attributes;
    using SD.GalbeRa.Core.GeneralDataStructures;
    using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
    using BRINENOR.Tools.BCLExtensions.SystemRelated;
    using EventArgs = System.EventArgs;
    using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
    using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
    using BRINENOR.Tools.Algorithmia.UtilityClasses;
    using SD.GalbeRa.ApplicationCore.Attributes;

    /// <summary>
    /// Represents the navigator of an entity, which is an edge based on a normal relationship
    /// </summary>
    [FilterProperties]
	public class Navigator : INotifyAsRemoved, IOutputSettingValuesTarget
	{

		#region Class Members

        private readonly OutputSettingValuesContainer _outputSettingValues;
        private readonly ValidatableMember<string, NavigatorChangeType> _navigatorName;
        private readonly RelationshipEdge _containingEdge;
        private bool _isStartNavigator;
        private EventHandler<MemberChangedEventArgs<NavigatorChangeType, string>> _sharedNameValueChangedHandler;
        private MemberValueElementRemovedHandler _sharedEdgeRemovedHandler;
        private EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge>> _sharedEdgeChangedHandler;
		#endregion

		#region Events

        /// <summary>
        /// Event which is raised when one or more properties of this object has changed.
        /// </summary>
        public event EventHandler<ElementChangedEventArgs<NavigatorChangeType, Navigator>> NavigatorChanged;

        /// <summary>
        /// Event which is raised when a string based property, like names and code values, has changed
        /// </summary>
        public event EventHandler<MemberChangedEventArgs<NavigatorChangeType, string>> ContainedStringPropertyChanged;

        /// <summary>
        /// Event raised when this element has been removed. Is forwarded from the containing edge. 
        /// </summary>
        public event MemberValueElementRemovedHandler HasBeenRemoved;

		#endregion

		#region Constructors

        internal Navigator([NotNull] OutputSettingValuesContainer outputSettingValues, string initialNavigatorName, 
                            [NotNull] RelationshipEdge containingEdge, 
                            bool isStartNavigator, [NotNull] ErrorContainer loggedErrors)
        {
            ArgumentVerifier.CantBeNull(outputSettingValues, "outputSettingValues");
            ArgumentVerifier.CantBeNull(containingEdge, "containingEdge");
            this._outputSettingValues = outputSettingValues;
            // The settings container gets a back reference to this navigator, so one container
            // must not be shared between navigators; the last one constructed would own it.
            this._outputSettingValues.ContainingElement = this;
            // The validated name raises ValueChanged with NavigatorChangeType.NavigatorName, which
            // _navigatorName_ValueChanged turns into both NavigatorChanged and
            // ContainedStringPropertyChanged.
            this._navigatorName = new ValidatableMember<string, NavigatorChangeType>("StartEntityNavigator",
                                                                                    NavigatorChangeType.NavigatorName,
                                                                                    loggedErrors, initialNavigatorName);
            this._containingEdge = containingEdge;
            this._isStartNavigator = isStartNavigator;
            // Subscribes to the name wrapper and the containing edge. The edge then holds a
            // reference to this navigator through its event lists for as long as the edge lives.
            this.BindEvents();
        }

        #endregion
        
        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            Navigator toCompareTo = obj as Navigator;
            if(toCompareTo == null)
            {
                return false;
            }
            // Equality is by name, containing edge and which end of the edge this is, so the start
            // and end navigators of one edge with the same name are still different navigators.
            return (this.NavigatorName == toCompareTo.NavigatorName) && (this._containingEdge == toCompareTo.ContainingEdge)
                    && (this._isStartNavigator == toCompareTo._isStartNavigator);
        }

        /// <summary>
        /// Gets the hashcode for this object. 
        /// </summary>
        public override int GetHashCode()
        {
            // Combines the same three parts Equals compares, but hashes the name wrapper object
            // rather than the name string, so two navigators that compare equal are not guaranteed
            // the same hash unless that wrapper hashes by its value.
            return this._navigatorName.GetHashCode() ^ this._containingEdge.GetHashCode() ^ this._isStartNavigator.GetHashCode();
        }


        #region Class Property Definitions

        /// <summary>
        /// Gets or sets a value indicating whether the entity object is deserializing.
        /// </summary>
        internal bool Deserializing { get; set; }

        /// <summary>
        /// Gets / sets the validator to use for the name of this navigator
        /// </summary>
        internal IValidator<string> ValidatorToUse
        {
            get { return this._navigatorName.ValidatorToUse; }
            set { this._navigatorName.ValidatorToUse = value; }
		}

        /// <summary>
        /// Gets the target specific output settings
        /// </summary>
        public OutputSettingValuesContainer OutputSettingValues
        {
			get 
			{
                return this._outputSettingValues;
            }
        }
        
        /// <summary>
		/// Gets the type of target framework elements these output settings belong to.
		/// </summary>
		public FrameworkSettingTargetElementType TargetElementType
        {
            get { return this._outputSettingValues.ForTargetElementType;}
		}

        #region IOutputSettingValuesTarget exposure
        /// <summary>
        /// Gets the name of the target, as it should be in the settings definition as original name.
        /// </summary>
        string IOutputSettingValuesTarget.TargetName
        {
            // Settings definitions identify this target by its current navigator name, so renaming
            // the navigator changes the name used to find its settings.
            get { return this.NavigatorName; }
        }
        #endregion


		#region Class Property Definitions
		/// <summary>
		/// The name of the navigator to use
		/// </summary>
		[AllowInFilter(0)]
	    [AllowInSettingRule("Navigator name")]
	    public string NavigatorName
		{
			get { return this._navigatorName.MemberValue; }
            set { this._navigatorName.MemberValue = value; }
		}

		/// <summary>
		/// Full name of containing element
		/// </summary>
		[AllowInFilter(1)]
	    public string ContainingElementFullName
		{
            get { return this.DetermineContainingElementFullName(); }
		}
		
		/// <summary>
		/// The direct underlying relationship of this navigator
		/// </summary>
		[AllowInFilter(2)]
	    public RelationshipEdge ContainingEdge
		{
			get { return this._containingEdge; }
		}

		/// <summary>
		/// Indicates whether this navigator's opposite is optional.
		/// </summary>
		[AllowInSettingRule("Is optional")]
        public bool IsOptional
		{
			get { return this.DetermineIsOptional(); }
		}
		
		/// <summary>
		/// Type of edge / relationship
		/// </summary>
		[AllowInSettingRule("Relationship type")]
	    public EntityRelationshipType RelationshipType
		{
			get { return this.ContainingEdge.RelationshipType; }
		}

		/// <summary>
		/// Indicates whether the pk is on this navigator's side
		/// </summary>
		[AllowInSettingRule("Is on PK side")]
        public bool IsPkSide
		{
			get { return this.DetermineIsPkSide(); }
		}

		/// <summary>
		/// Indicates whether the fk is on this navigator's side
		/// </summary>
		[AllowInSettingRule("Is on FK side")]
        public bool IsFKSide
		{
			get { return this.DetermineIsFkSide(); }
		}

		/// <summary>
		/// Indicates the cardinality of this navigator.
		/// </summary>
		public CardinalityType Cardinality
		{
			get { return this.DetermineCardinality(); }
		}

		/// <summary>
		/// Gets the related entity.
		/// </summary>
		public EntityDefinition RelatedEntity
		{
			get { return this._isStartNavigator ? this._containingEdge.EndVertex : this._containingEdge.StartVertex; }
		}

		/// <summary>
		/// Gets the owning entity.
		/// </summary>
		public EntityDefinition OwningEntity
		{
			get { return this._isStartNavigator ? this._containingEdge.StartVertex : this._containingEdge.EndVertex; }
		}

		/// <summary>
		/// Indicates whether this navigator is the start navigator of the edge
		/// </summary>
		public bool IsStartNavigator
		{
			get { return this._isStartNavigator; }
		}
		#endregion

		#endregion

		#region Class Methods

        #region Misc methods

        /// <summary>
        /// Passes the name to the wrapper's SetInitialValue, which is separate from the
        /// NavigatorName setter.
        /// </summary>
        internal void SetInitialNavigatorName(string initialValue)
        {
            this._navigatorName.SetInitialValue(initialValue);
        }

		private bool DetermineIsOptional()
		{
		    NormalRelationshipEdge edgeToCheck = this.ContainingEdge as NormalRelationshipEdge;
		    if(edgeToCheck == null)
		    {
		        // Edges that are not normal relationship edges have no optional flags, so their
		        // navigators are always reported optional.
		        return true;
		    }

			bool toReturn;
            // The end navigator looks at the start entity and the start navigator looks at the end
            // entity. The opposite side also counts as optional when it is the many side of the
            // relationship: ManyToOne seen from the end navigator, OneToMany seen from the start
            // navigator.
            if(!this._isStartNavigator)
            {
                toReturn = edgeToCheck.StartEntityIsOptional ||
                                (edgeToCheck.RelationshipType == EntityRelationshipType.ManyToOne);
            }
            else
            {
                toReturn = edgeToCheck.EndEntityIsOptional ||
                                (edgeToCheck.RelationshipType == EntityRelationshipType.OneToMany);
            }
            return toReturn;
		}

		/// <summary>
		/// Returns false on both sides for non-normal edges, so such a navigator is neither FK side
		/// nor PK side. On a normal edge exactly one of the two navigators is the FK side.
		/// </summary>
		private bool DetermineIsFkSide()
		{
			bool toReturn = false;
            NormalRelationshipEdge edgeToCheck = this.ContainingEdge as NormalRelationshipEdge;
            if(edgeToCheck != null)
			{
				if(this._isStartNavigator)
				{
					toReturn = !edgeToCheck.StartEntityIsPkSide;
				}
				else
				{
					toReturn = edgeToCheck.StartEntityIsPkSide;
				}
            }
			return toReturn;
		}

		/// <summary>
		/// Mirror of DetermineIsFkSide. For a normal edge, IsPkSide is always the negation of
		/// IsFKSide.
		/// </summary>
		private bool DetermineIsPkSide()
		{
			bool toReturn = false;
            NormalRelationshipEdge edgeToCheck = this.ContainingEdge as NormalRelationshipEdge;
            if(edgeToCheck != null)
			{
				if(this._isStartNavigator)
				{
					toReturn = edgeToCheck.StartEntityIsPkSide;
				}
				else
				{
					toReturn = !edgeToCheck.StartEntityIsPkSide;
				}
			}
			return toReturn;
		}

        private string DetermineContainingElementFullName()
        {
            if(this.ContainingEdge == null)
            {
                return string.Empty;
            }
            // Uses the owning entity, the same choice OwningEntity makes, but returns an empty
            // string instead of failing when the edge or the vertex is missing.
            EntityDefinition entityToCheck = this._isStartNavigator ? this.ContainingEdge.StartVertex : this.ContainingEdge.EndVertex;
            if(entityToCheck == null)
            {
                return string.Empty;
            }
            return entityToCheck.FullName;
        }

		/// <summary>
		/// OneToMany and ManyToOne are resolved from the FK side. The FK side points at a single PK
		/// row, so it gets SingleElement. The PK side can see many FK rows, so it gets
		/// MultiElement. For example, with Customer as the PK side and Order as the FK side,
		/// Order's navigator is single and Customer's is multi.
		/// </summary>
		private CardinalityType DetermineCardinality()
		{
		    CardinalityType toReturn = CardinalityType.Unknown;
	        switch(this.RelationshipType)
	        {
	            case EntityRelationshipType.ManyToMany:
	                toReturn = CardinalityType.MultiElement;
	                break;
	            case EntityRelationshipType.OneToOne:
	                toReturn = CardinalityType.SingleElement;
	                break;
	            case EntityRelationshipType.OneToMany:
	            case EntityRelationshipType.ManyToOne:
	                if(this.IsFKSide)
	                {
		                toReturn = CardinalityType.SingleElement;
	                }
	                else
	                {
	                    toReturn = CardinalityType.MultiElement;
	                }
	                break;
	            // Any relationship type not listed here, including types added later, yields
	            // Unknown rather than throwing.
	            default:
	                toReturn = CardinalityType.Unknown;
	                break;
	        }
			return toReturn;
		}

        #endregion

        #region Notify Handling methods

        private void MarkNavigatorAsChanged(NavigatorChangeType typeOfChange)
        {
            // No NavigatorChanged events are raised while loading, so observers do not react to
            // half-built state.
            if(this.Deserializing)
            {
                return;
            }
            this.NavigatorChanged.RaiseEvent(this, new ElementChangedEventArgs<NavigatorChangeType, Navigator>(typeOfChange, this));
        }

        #endregion

        #endregion

        #region EventHandler Implementations

        /// <summary>
        /// Binds all events we need to handle
        /// </summary>
        private void BindEvents()
        {
            this._navigatorName.ValueChanged += this.SharedNameValueChangedHandler;
            this._containingEdge.HasBeenRemoved += this.SharedEdgeRemovedHandler;
            this._containingEdge.RelationEdgeChanged += this.SharedEdgeChangedHandler;
        }

        /// <summary>
        /// The handler delegate is cached so that the same delegate instance can later be
        /// unsubscribed. An event removal with a freshly created delegate of the same method would
        /// also match, but the cache keeps a single instance in use.
        /// </summary>
        private EventHandler<MemberChangedEventArgs<NavigatorChangeType, string>> SharedNameValueChangedHandler
        {
            get
            {
                if(this._sharedNameValueChangedHandler == null)
                {
                    this._sharedNameValueChangedHandler = this._navigatorName_ValueChanged;
                }
                return this._sharedNameValueChangedHandler;
            }
        }

        private MemberValueElementRemovedHandler SharedEdgeRemovedHandler
        {
            get
            {
                if(this._sharedEdgeRemovedHandler == null)
                {
                    this._sharedEdgeRemovedHandler = this._containingEdge_HasBeenRemoved;
                }
                return this._sharedEdgeRemovedHandler;
            }
        }

        private EventHandler<ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge>> SharedEdgeChangedHandler
        {
            get
            {
                if(this._sharedEdgeChangedHandler == null)
                {
                    this._sharedEdgeChangedHandler = this._containingEdge_RelationEdgeChanged;
                }
                return this._sharedEdgeChangedHandler;
            }
        }

        /// <summary>
        /// Removal of the edge means removal of both of its navigators. Here it is re-raised with
        /// this navigator as the sender, and it is suppressed while deserializing.
        /// </summary>
        private void _containingEdge_HasBeenRemoved(object sender, EventArgs e)
        {
            if(this.Deserializing)
            {
                return;
            }
            this.HasBeenRemoved.RaiseEvent(this);
        }

        /// <summary>
        /// Handles a changed relation type, which translates to a changed cardinality of a navigator
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ElementChangedEventArgs{T1, T2}"/> instance containing the event data.</param>
        private void _containingEdge_RelationEdgeChanged(object sender, ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge> e)
        {
            // pass the change as navigator change.
            if(e.TypeOfChange != RelationshipEdgeChangeType.RelationshipType)
            {
                // Only a relationship-type change on the edge affects this navigator, because
                // cardinality, IsOptional and the reported RelationshipType all derive from it.
                // Other edge changes are ignored here.
                return;
            }
            this.MarkNavigatorAsChanged(NavigatorChangeType.Cardinality);
        }

        private void _navigatorName_ValueChanged(object sender, MemberChangedEventArgs<NavigatorChangeType, string> e)
        {
            // The change is raised first as a general navigator change and then forwarded
            // unchanged as a string-property change, with this navigator as the sender.
            // ContainedStringPropertyChanged is not suppressed while deserializing, unlike
            // NavigatorChanged.
            this.MarkNavigatorAsChanged(e.TypeOfChange);
            // forward the event as ContainedStringValueChanged
            this.ContainedStringPropertyChanged.RaiseEvent(this, e);
        }

        #endregion

        #region IOutputSettingValuesTarget exposure
        /// <summary>
        /// Gets the additional interfaces of the target, as it should be put in the generated element. This is used to create / return
        /// the real value for the setting we're wrapping. 
        /// </summary>
        /// <returns>
        /// the additional interface(s) to implement by this object when implemented as a framework element
        /// </returns>
        public IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
        {
            // Navigators contribute no extra interfaces. A new empty list is returned on each
            // call, never null.
            return new List<string>();
        }

        /// <summary>
        /// Gets the additional namespaces of the target, as they should be put in the generated element. This is used to create / return
        /// the real value for the setting we're wrapping. 
        /// </summary>
        /// <returns>
        /// the additional namespace(s) to use for this object when implemented as a framework element
        /// </returns>
        public IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
        {
            return new List<string>();
        }

        /// <summary>
        /// Gets the attributes of the target, as they should be put in the generated element. This is used to create / return
        /// the real value for the setting we're wrapping. 
        /// </summary>
        /// <returns>
        /// The attribute(s) to add to this object if generated as a framework element
        /// </returns>
        public IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
        {
            // The name macros are resolved first, with only the navigator name supplied, and the
            // field macros are resolved afterwards. The field-level inputs are passed as empty
            // strings, false and zero because a navigator has no field data.
            return ApplicationUtils.ConvertFieldMacrosToRealValues(ApplicationUtils.ConvertNameMacrosToRealValues(
                                                    this._outputSettingValues.GetRealAttributes(frameworkHolder),
                                                    string.Empty, this.NavigatorName, string.Empty, string.Empty),
                                                    string.Empty, false, false, false, false, 0, 0, 0);
        }

        /// <summary>
        /// Gets the real string setting value with macros resolved.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <returns>the real value for that setting, which is a string, with all resolvable macros resolved. If the value
        /// can't be found in the settings or the value retrieved is not of type string, it will return String.Empty.</returns>
        public string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
        {
            // A missing setting, or one that is not a string, gives an empty string, so callers
            // never receive null.
            return ApplicationUtils.ConvertNameMacrosToRealValuesForString(this._outputSettingValues.GetRealStringSettingValue(settingName, frameworkHolder)??string.Empty,
                                                    string.Empty, this.NavigatorName, string.Empty, string.Empty);
        }
        #endregion
    }
}
