using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using INotifyAsChanged = BRINENOR.Tools.Algorithmia.GeneralInterfaces.INotifyAsChanged;
using INotifyAsRemoved = BRINENOR.Tools.Algorithmia.GeneralInterfaces.INotifyAsRemoved;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;


namespace SD.GalbeRa.ApplicationCore.EntityModel.TypedLists
{
	/// <summary>
	/// Class which represent a edge with an entity as start and end vertex. 
	/// </summary>
	/// <remarks>This edge is defined by an entity endpile and a relationship. With that information it's possible to decide how the relationship edge is used to create the join. </remarks>
	public class TypedListRelationshipEdge : DirectedEdge<EntityAlias>, ISerializableToXml, IRelationshipEdge, INotifyAsChanged, INotifyAsRemoved, INotifyPropertyChanged
	{
		#region Class Member Declarations
		/// <summary>
		/// The relationship is never replaced after construction, so Equals and GetHashCode stay
		/// stable while the edge is held in a hash-based collection.
		/// </summary>
		private readonly NormalRelationshipEdge _representedRelationship;			// the relationship represented by this edgte.
		private readonly CommandifiedMember<JoinHint, TypedListRelationshipEdgeChangeType> _hintForJoins;
		private readonly bool _startVertexIsRelationshipStartVertex;					// used in case of self relationships to determine if the startvertex is the relationship start vertex or not
		private bool _eventsBound;
		#endregion


	    #region Events

	    /// <summary>
	    /// Notifies listeners that a member of the object of type 'O' in a 'MemberValueContainer' has changed value.
	    /// </summary>
	    public event MemberValueElementChangedHandler HasBeenChanged;

	    /// <summary>
	    /// Notifies the listeners that this object instance has been removed from the collection. 
	    /// </summary>
	    public event MemberValueElementRemovedHandler HasBeenRemoved;
		
	    /// <summary>
        /// Event which is raised when a property of this edge has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Class Constructor

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="startVertex">If the start navigator in the relationship is visible. If it isn't could be a self relationship edges</param>
		/// <param name="endVertex"></param>
		/// <param name="representedRelationshipEdge">The represented relationship.</param>
		/// <param name="hintForJoins">The hint for joins.</param>
		/// <param name="startVertexIsRelationshipStartVertex">Used for edges from and to the same entities (self relationship).</param>
		public TypedListRelationshipEdge(EntityAlias startVertex, EntityAlias endVertex, NormalRelationshipEdge representedRelationshipEdge, JoinHint hintForJoins, bool startVertexIsRelationshipStartVertex) : base(startVertex, endVertex)
		{
			ArgumentVerifier.CantBeNull(startVertex, "startVertex");
			ArgumentVerifier.CantBeNull(endVertex, "endVertex");
			ArgumentVerifier.CantBeNull(representedRelationshipEdge, "representedRelationshipEdge");
			_representedRelationship = representedRelationshipEdge;
			// The change type given here comes back as e.TypeOfChange in HintForJoinsValueChanged.
			// MarkElementAsChanged only raises property notifications for JoinHint.
			_hintForJoins = new CommandifiedMember<JoinHint, TypedListRelationshipEdgeChangeType>("HintForJoins", TypedListRelationshipEdgeChangeType.JoinHint, hintForJoins);
			_startVertexIsRelationshipStartVertex = startVertexIsRelationshipStartVertex;
			// Subscribing to the relationship's HasBeenRemoved lets the relationship reach this
			// edge until UnbindEvents is called.
			BindEvents();
		}


		/// <summary>
		/// Serializes the object (edge) to a given serializer.
		/// </summary>
		/// <param name="serializer">The store to use for storing the xml</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("Relationship");
			// Relationships and aliases are stored by name, so renaming either changes what a
			// saved file refers to.
			serializer.Writer.WriteAttributeString("Name", _representedRelationship.FullNameForXml);
			serializer.Writer.WriteAttributeString("StartAlias", this.StartVertex.TextualRepresentation);
			serializer.Writer.WriteAttributeString("EndAlias", this.EndVertex.TextualRepresentation);
			// The join hint is stored as its numeric enum value. Renumbering JoinHint members
			// changes the meaning of saved files.
			serializer.Writer.WriteAttributeString("JoinHint", XmlConvert.ToString((int)this.HintForJoins));
			serializer.Writer.WriteOptionalAttributeString("StartAliasIsStartVertex", _startVertexIsRelationshipStartVertex, XmlConvert.ToString(_startVertexIsRelationshipStartVertex));
			serializer.Writer.WriteEndElement();
		}
		

		#endregion

		#region Class Property Definitions

		/// <summary>
		/// Gets or sets the hint for joins.
		/// </summary>
		public JoinHint HintForJoins
		{
			get { return _hintForJoins.MemberValue; }
			set { _hintForJoins.MemberValue = value; }
		}


		/// <summary>
		/// Gets the represented relationship. 
		/// </summary>
		public NormalRelationshipEdge RepresentedRelationship
		{
			get { return _representedRelationship; }
		}

	    /// <summary>
	    /// Gets the relationship which is represented by this edge as a string.
	    /// </summary>
	    public string RepresentedRelationshipAsString
	    {
	        get
	        {
	            return GetRepresentedRelationshipAsString();
	        }
	    }


        /// <summary>
        /// Gets the full description.
        /// </summary>
        public string FullDescription
        {
            get
            {
                return GetFullDescription();
            }
        }

		/// <summary>
		/// Gets a value indicating whether <see cref="TypedListRelationshipEdge.StartVertex"/>
		/// is the start vertex of the represented 
		/// relationship.
		/// </summary>
		/// <value><c>true</c> if [start vertex is relationship start vertex]; otherwise, <c>false</c>.</value>
		public bool StartVertexIsRelationshipStartVertex
		{
			get { return _startVertexIsRelationshipStartVertex; }
		}


		#endregion

		#region Equals Method

		///<summary>
		///Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
		///</summary>
		///
		///<returns>
		///true if the specified object  is equal to the current object; otherwise, false.
		///</returns>
		///
		///<param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
		public override bool Equals(object obj)
		{
			// Two self-relationship edges over the same aliases and relationship differ only in
			// the direction flag, so the flag is part of equality.
			TypedListRelationshipEdge edgeToCompareWith = obj as TypedListRelationshipEdge;
			if(edgeToCompareWith==null)
			{
				return false;
			}

			// we only compare the endpoints and the represented relationship, same endpoints but different represented relationship means not the same
			// two edges can be different, even though they have the same endpoint pair and represented by the same relationship.
			// e.g. two self relationship edges.
			return ((this._representedRelationship == edgeToCompareWith.RepresentedRelationship) &&
					((this.StartVertex == edgeToCompareWith.StartVertex) && (this.EndVertex == edgeToCompareWith.EndVertex)) &&
					(_startVertexIsRelationshipStartVertex == edgeToCompareWith._startVertexIsRelationshipStartVertex));
		}

		#endregion

		#region GetHashCode Method

		///<summary>
		///Serves as a hash function for a particular type.
		///</summary>
		///
		///<returns>
		///A hash code for the current <see cref="T:System.Object"></see>.
		///</returns>
		///<filterpriority>2</filterpriority>
		public override int GetHashCode()
		{
			// The direction flag is left out of the hash. Edges that differ only in that flag
			// collide but still compare unequal. When StartVertex and EndVertex are the same
			// alias, their hashes cancel (h ^ h = 0), leaving only the relationship's hash.
			return base.StartVertex.GetHashCode() ^ base.EndVertex.GetHashCode() ^ this.RepresentedRelationship.GetHashCode();
		}

		#endregion

		#region Helping methods for typed list code generation

		/// <summary>
		/// Determines what side of the relationship the start entity side is and returns the fields of it.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IFieldElementCore> GetRelationshipFieldsFromStartEntityAlias()
		{
			// With the flag set and the relationship's start entity on the PK side, the start
			// alias gets the PK fields. Clearing the flag swaps the sides. The queries are lazy,
			// so the fields are read when enumerated.
			IEnumerable<IFieldElementCore> pkFields = RepresentedRelationship.EntityPkSide.IdentifyingFields.Cast<IFieldElementCore>();
			IEnumerable<IFieldElementCore> fkFields = this.RepresentedRelationship.GetFkFieldsFromFkSide().Cast<IFieldElementCore>();
			if (this.StartVertexIsRelationshipStartVertex)
			{
				return this.RepresentedRelationship.StartEntityIsPkSide ? pkFields : fkFields;
			}
			return this.RepresentedRelationship.StartEntityIsPkSide ? fkFields : pkFields;
		}


		/// <summary>
		/// Determines what side of the relationship the end entity side is and returns the fields of it.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IFieldElementCore> GetRelationshipFieldsFromEndEntityAlias()
		{
			// This is the mirror of GetRelationshipFieldsFromStartEntityAlias. For the same edge,
			// the two methods always return opposite sides.
			IEnumerable<IFieldElementCore> pkFields = RepresentedRelationship.EntityPkSide.IdentifyingFields.Cast<IFieldElementCore>();
			IEnumerable<IFieldElementCore> fkFields = this.RepresentedRelationship.GetFkFieldsFromFkSide().Cast<IFieldElementCore>();
			if (this.StartVertexIsRelationshipStartVertex)
			{
				return this.RepresentedRelationship.StartEntityIsPkSide ? fkFields : pkFields;
			}
			return this.RepresentedRelationship.StartEntityIsPkSide ? pkFields : fkFields;
		}

		#endregion

		#region Event registration

		/// <summary>
		/// Binds to the events.
		/// </summary>
		internal void BindEvents()
		{
			// The guard keeps a second call from subscribing twice, which would run each handler
			// twice per event.
			if(!_eventsBound)
			{
				_hintForJoins.ValueChanged += HintForJoinsValueChanged;
				_representedRelationship.HasBeenRemoved += RepresentedRelationshipRemoved;
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds to the events.
		/// </summary>
		internal void UnbindEvents()
		{
			// The guard makes repeated calls harmless, and also calls made before any binding.
			if(_eventsBound)
			{
				_hintForJoins.ValueChanged -= HintForJoinsValueChanged;
				_representedRelationship.HasBeenRemoved -= RepresentedRelationshipRemoved;
				_eventsBound = false;
			}
		}

		#endregion

		#region Private Method declarations

		/// <summary>
		/// Gets the represented relationship as string.
		/// </summary>
		/// <returns></returns>
		private string GetRepresentedRelationshipAsString()
		{
			string startVertex = this.StartVertex.TextualRepresentation;
			string endVertex = this.EndVertex.TextualRepresentation;
			string pkFields = this._representedRelationship.GetPkFieldsAsStringFromPkSide(true);
			string fkFields = this._representedRelationship.GetFkFieldsAsStringFromFkSide(true);
			EntityRelationshipType relationshipType = this._representedRelationship.RelationshipType;
			string fieldsInStartVertex, fieldsInEndVertex;
			if (this._startVertexIsRelationshipStartVertex)
			{
				if (this._representedRelationship.StartEntityIsPkSide)
				{
					fieldsInStartVertex = pkFields;
					fieldsInEndVertex = fkFields;
				}
				else
				{
					fieldsInStartVertex = fkFields;
					fieldsInEndVertex = pkFields;
				}
			}
			else
			{
				// The edge runs against the relationship, so the type is flipped to read from this
				// edge's start alias.
				relationshipType = ApplicationUtils.GetOppositeRelationshipType(relationshipType);
				if (this._representedRelationship.StartEntityIsPkSide)
				{
					fieldsInStartVertex = fkFields;
					fieldsInEndVertex = pkFields;
				}
				else
				{
					fieldsInStartVertex = pkFields;
					fieldsInEndVertex = fkFields;
				}
			}
			// With start alias A on fields Id and end alias B on AId, this gives "A.Id - B.AId
			// (type)".
			string output = string.Format("{0}.{1} - {2}.{3} ({4})", startVertex, fieldsInStartVertex, endVertex, fieldsInEndVertex, relationshipType);
			return output;
		}

        /// <summary>
        /// Marks the element as changed.
        /// </summary>
        /// <param name="typeOfChange">The type of change.</param>
        private void MarkElementAsChanged(TypedListRelationshipEdgeChangeType typeOfChange)
        {
            // HasBeenChanged fires for every change type. FullDescription is notified with
            // HintForJoins because it includes the hint text.
            this.HasBeenChanged.RaiseEvent(this);
            if (typeOfChange == TypedListRelationshipEdgeChangeType.JoinHint)
            {
                this.OnPropertyChanged("HintForJoins");
                this.OnPropertyChanged("FullDescription");
            }
        }


        /// <summary>
        /// Notifies the change of a property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged.RaiseEvent(this, propertyName);
        }


        /// <summary>
        /// Gets the full description.
        /// </summary>
        /// <returns></returns>
        private string GetFullDescription()
        {
            // The end alias comes first: "B - {hint} Join - A {type}". The relationship type is
            // therefore read from the end alias.
            return string.Format("{0} - {1} Join - {2} {3}", this.EndVertex.TextualRepresentation, this.HintForJoins, this.StartVertex.TextualRepresentation, 
                                ApplicationUtils.RelationshipType2String(this.GetRelationshipType(), true));
        }

	    /// <summary>
	    /// Returns the relationship type from the represented relationship, but in the right direction, as this edge
	    /// might have the start and end entity swapped.
	    /// </summary>
	    /// <returns>EntityRelationshipType</returns>
	    private EntityRelationshipType GetRelationshipType()
	    {
	        // The flip happens when the flag is set, the opposite of
	        // GetRepresentedRelationshipAsString. That text starts at the start alias, while this
	        // one matches FullDescription and the Left (end) side.
	        if (this._startVertexIsRelationshipStartVertex)
	        {
	            return ApplicationUtils.GetOppositeRelationshipType(this._representedRelationship.RelationshipType);
	        }
	        return this._representedRelationship.RelationshipType;
	    }


	    #endregion
		#region Event Handlers

		/// <summary>
		/// Handles the ValueChanged event of the _hintForJoins control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs&lt;TypedListRelationshipEdgeChangeType,JoinHint&gt;"/> instance containing the event data.</param>
		private void HintForJoinsValueChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<TypedListRelationshipEdgeChangeType, JoinHint> e)
		{
			this.MarkElementAsChanged(e.TypeOfChange);
		}


		/// <summary>
		/// Handles the represented relationship Removed event
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void RepresentedRelationshipRemoved(object sender, EventArgs e)
		{
			// With no subscribers, nothing is raised.
			if(this.HasBeenRemoved!=null)
			{
				this.HasBeenRemoved(this, EventArgs.Empty);
			}
		}

		#endregion	

        #region IRelationshipEdge Members

        /// <summary>
        /// Gets a value indicating whether to hide the left (start) navigator label in a UI.
        /// </summary>
        /// <value><c>true</c> if [left navigator is hidden]; otherwise, <c>false</c>.</value>
        bool IRelationshipEdge.StartNavigatorIsHidden
        {
            get { return ((_representedRelationship != null) && _representedRelationship.StartNavigatorIsHidden); }
        }


        /// <summary>
        /// Gets a value indicating whether to hide the right (end) navigator label in a UI.
        /// </summary>
        /// <value><c>true</c> if [right navigator is hidden]; otherwise, <c>false</c>.</value>
        bool IRelationshipEdge.EndNavigatorIsHidden
        {
            get { return ((_representedRelationship != null) && _representedRelationship.EndNavigatorIsHidden); }
        }


        /// <summary>
        /// Gets the name of the left vertex.
        /// </summary>
        /// <value>The name of the left vertex.</value>
        string IRelationshipEdge.LeftVertexFullName
        {
            // Left is this edge's end alias and Right its start alias. Navigators and quantifiers
            // follow the same mapping.
            get { return this.EndVertex.TextualRepresentation; }
        }


        /// <summary>
        /// Gets the name of the right vertex.
        /// </summary>
        /// <value>The name of the right vertex.</value>
        string IRelationshipEdge.RightVertexFullName
        {
            get { return this.StartVertex.TextualRepresentation; }
        }

        
        /// <summary>
        /// Gets the left navigator.
        /// </summary>
        /// <value>The left navigator.</value>
        string IRelationshipEdge.LeftNavigator
        {
            get
            {
                // With the flag set, the left (end) alias is also the relationship's end, so it
                // takes the relationship's end-side navigator.
                if(this._startVertexIsRelationshipStartVertex)
                {
                    return _representedRelationship.EndEntityNavigator;
                }

                return _representedRelationship.StartEntityNavigator;
            }
        }


        /// <summary>
        /// Gets the right navigator.
        /// </summary>
        /// <value>The right navigator.</value>
        string IRelationshipEdge.RightNavigator
        {
            get
            {
                if(this._startVertexIsRelationshipStartVertex)
                {
                    return _representedRelationship.StartEntityNavigator;
                }

                return _representedRelationship.EndEntityNavigator;
            }
        }

        
        /// <summary>
        /// Gets a value indicating whether this relationship is model only
        /// </summary>
        /// <value></value>
        bool IRelationshipEdge.ModelOnly
        {
            get { return this.RepresentedRelationship.ModelOnly; }
        }


        /// <summary>
        /// Gets the full description.
        /// </summary>
        /// <value></value>
        string IRelationshipEdge.FullDescription
        {
            get { return this.FullDescription; }
        }


        /// <summary>
        /// Gets the type of the relationship.
        /// </summary>
        /// <value>The type of the relationship.</value>
        EntityRelationshipType IRelationshipEdge.RelationshipType
        {
            get
            {
                return GetRelationshipType();
            }
        }
        

        /// <summary>
        ///  Gets the left quantifier string.
        /// </summary>
        /// <value>The left quantifier string.</value>
        string IRelationshipEdge.LeftQuantifierString
        {
            get { return DetermineQuantifierString(true); }
        }


        /// <summary>
        /// Determines the quantifier string, taking into account if we're using a pairquantifier or not.
        /// </summary>
        /// <param name="forStartVertex">if set to <c>true</c> returns the quantifier for the start vertex,
        /// otherwise for the end vertex.</param>
        /// <returns></returns>
        private string DetermineQuantifierString(bool forStartVertex)
        {
            string startQuantifier, endQuantifier;

            // The quantifiers are read through IRelationshipEdge. When the flag is set they are
            // taken swapped. LeftQuantifierString asks with true and RightQuantifierString with
            // false.
            IRelationshipEdge represented = _representedRelationship;
            if (_startVertexIsRelationshipStartVertex)
            {
                startQuantifier = represented.RightQuantifierString;
                endQuantifier = represented.LeftQuantifierString;
            }
            else
            {
                startQuantifier = represented.LeftQuantifierString;
                endQuantifier = represented.RightQuantifierString;
            }
            return forStartVertex ? startQuantifier : endQuantifier;
        }


        /// <summary>
        /// Gets the right quantifier string.
        /// </summary>
        /// <value>The right quantifier string.</value>
        string IRelationshipEdge.RightQuantifierString
        {
            get { return DetermineQuantifierString(false); }
        }

        #endregion
    }
}
