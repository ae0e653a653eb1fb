using System;
using System.ComponentModel;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Class which represents a simple field object having a relation to another field in another entity. This class is not thread safe. 
	/// </summary>
	public class RelatedFieldElement : INotifyPropertyChanged, INotifyAsChanged, INotifyAsRemoved
	{
		private readonly IFieldElementCore _field;
		private readonly NormalRelationshipEdge _relationshipUsed;
		private readonly bool _viaStartNavigator;
		private readonly bool _removeWhenPkSideOnRelationFlips;
		private readonly bool _removeWhenPkFlagOnRelatedFieldChanges;


		#region	Events
		/// <summary>
		/// Event which is invoked whenever one of the events which are caught by this class are raised
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Event which is invoked whenever the element which is represented by this wrapper object has been changed
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;
		/// <summary>
		/// Event which is invoked whenever the element which is represented by this wrapper object has been removed
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		#endregion
		
		
		#region	Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="field">The field which is represented by this RelatedFieldElement instance</param>
		/// <param name="relationshipUsed">The relationship to follow to get to the parent entity containing the field</param>
		/// <param name="viaStartNavigator">If true, field is reached via the StartEntity, otherwise via the EndEntity</param>
		public RelatedFieldElement(IFieldElementCore field, NormalRelationshipEdge relationshipUsed, bool viaStartNavigator) : this(field, relationshipUsed, viaStartNavigator, false, false)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="field">The field which is represented by this RelatedFieldElement instance</param>
		/// <param name="relationshipUsed">The relationship to follow to get to the parent entity containing the field</param>
		/// <param name="viaStartNavigator">If true, field is reached via the StartEntity, otherwise via the EndEntity</param>
		/// <param name="removeWhenPkSideOnRelationFlips">flag to indicate that object should be removed when the PK flag is flipped on the relationship</param>
		/// <param name="removeWhenPkFlagOnRelatedFieldChanges">flag to indicate that object should be removed when the field becomes a pk field</param>
		public RelatedFieldElement(IFieldElementCore field, NormalRelationshipEdge relationshipUsed, bool viaStartNavigator, bool removeWhenPkSideOnRelationFlips, bool removeWhenPkFlagOnRelatedFieldChanges)
		{
			// Both are checked before any assignment, so Field and RelationshipUsed are never null
			// after construction.
			ArgumentVerifier.CantBeNull(field, "field");
			ArgumentVerifier.CantBeNull(relationshipUsed, "relationshipUsed");
			
			_field = field;
			_relationshipUsed = relationshipUsed;
			_viaStartNavigator = viaStartNavigator;
			this._removeWhenPkSideOnRelationFlips = removeWhenPkSideOnRelationFlips;
			this._removeWhenPkFlagOnRelatedFieldChanges = removeWhenPkFlagOnRelatedFieldChanges;
		}
		#endregion


		/// <summary>
		/// Binds the events this object is interested in. 
		/// </summary>
		public void BindEvents()
		{
			// The constructor does not subscribe, so callers must call this before any notices
			// flow. The field and relationship then hold references to this object until
			// UnbindEvents is called.
			_field.IFieldElementCoreChanged += _field_IFieldElementCoreChanged;
			_field.HasBeenRemoved += _field_ElementRemoved;
			_relationshipUsed.RelationEdgeChanged += _relationshipUsed_RelationEdgeChanged;
			_relationshipUsed.HasBeenRemoved += _relationshipUsed_ElementRemoved;
		}


		/// <summary>
		/// Unbinds the events this object is interested in. If already unbound, the call is ignored. 
		/// </summary>
		public void UnbindEvents()
		{
			_field.IFieldElementCoreChanged -= _field_IFieldElementCoreChanged;
			_field.HasBeenRemoved -= _field_ElementRemoved;
			_relationshipUsed.RelationEdgeChanged -= _relationshipUsed_RelationEdgeChanged;
			_relationshipUsed.HasBeenRemoved -= _relationshipUsed_ElementRemoved;
		}


		#region Class Overrides
		public override string ToString()
		{
			return this.FieldAsString;
		}

		
		public override bool Equals(object obj)
		{
			var toCompareWith = obj as RelatedFieldElement;
			if(toCompareWith == null)
			{
				return false;
			}
			// Equality is by reference on both the field and the relationship. The navigator side
			// and the two removal flags are ignored, so elements reaching the same field over the
			// same relationship from either side are equal.
			return (_field == toCompareWith.Field) && ReferenceEquals(_relationshipUsed, toCompareWith.RelationshipUsed);
		}


		public override int GetHashCode()
		{
			// Matches Equals by combining only the field and relationship hashes, so the navigator
			// side and flags never affect the hash.
			return ((_field == null) || ReferenceEquals(_relationshipUsed, null)) ? base.GetHashCode() : _field.GetHashCode() ^ _relationshipUsed.GetHashCode();
		}
		#endregion

		#region Private Eventhandler methods
		/// <summary>
		/// Handles the relation edge was changed
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs`2"/> instance containing the event data.</param>
		private void _relationshipUsed_RelationEdgeChanged(object sender, ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge> e)
		{
			switch(e.TypeOfChange)
			{
				// Listeners get FieldAsString first, so they can refresh the text before handling
				// the changed or removed notice.
				case RelationshipEdgeChangeType.EndEntityNavigator:
					//only raise for the end entity navigator if we don't have to use the start navigator
					if(!this._viaStartNavigator)
					{
						//possibly an alias was set, raise fieldasstring. Raise changed/remove
						this.PropertyChanged.RaiseEvent(this, "FieldAsString");
						// Only this element's own navigator matters. An empty navigator means the
						// field can no longer be reached, so this element is reported as removed
						// rather than changed.
						if(e.InvolvedElement.EndEntityNavigator.Length <= 0)
						{
							this.HasBeenRemoved.RaiseEvent(this);
						}
						else
						{
							this.HasBeenChanged.RaiseEvent(this);
						}
					}
					break;
				case RelationshipEdgeChangeType.StartEntityNavigator:
					//only raise for the start entity navigator if we have to use the start navigator
					if(this._viaStartNavigator)
					{
						this.PropertyChanged.RaiseEvent(this, "FieldAsString");
						//possibly an alias was set, raise fieldasstring. Raise changed/remove
						if(e.InvolvedElement.StartEntityNavigator.Length <= 0)
						{
							this.HasBeenRemoved.RaiseEvent(this);
						}
						else
						{
							this.HasBeenChanged.RaiseEvent(this);
						}
					}
					break;
				// Removal here does not depend on which side becomes the PK side. Any flip removes
				// the element when the flag is set.
				case RelationshipEdgeChangeType.StartEntityIsPkSide:
					if(this._removeWhenPkSideOnRelationFlips && this._field!=null)
					{
						//flip flag and field is not null: we should remove ourselves.
						this.HasBeenRemoved.RaiseEvent(this);
					}
					break;
				case RelationshipEdgeChangeType.InnerRelationship:
					//nothing special.
					break;
			}			
		}


		/// <summary>
		/// Handles the Field element was changed
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs`2"/> instance containing the event data.</param>
		private void _field_IFieldElementCoreChanged(object sender, ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore> e)
		{
			switch(e.TypeOfChange)
			{
				case IFieldElementCoreChangeType.Name:
					//raise fieldasstring
					this.PropertyChanged.RaiseEvent(this, "FieldAsString");
					this.HasBeenChanged.RaiseEvent(this);
					break;
				// Both type changes surface through the FieldType property, which reads the
				// field's current type.
				case IFieldElementCoreChangeType.FieldType:
				case IFieldElementCoreChangeType.FieldTypeContents:
					this.PropertyChanged.RaiseEvent(this, "FieldType");
					this.HasBeenChanged.RaiseEvent(this);
					break;
				// No property of this class exposes these values, so only HasBeenChanged is
				// raised.
				case IFieldElementCoreChangeType.MaxLength:
				case IFieldElementCoreChangeType.Precision:
				case IFieldElementCoreChangeType.Scale:
				case IFieldElementCoreChangeType.IsReadOnly:
					this.HasBeenChanged.RaiseEvent(this);
					break;
				// Removes only when the flag is set and the field has stopped being part of the
				// identifying fields. A field becoming identifying raises nothing.
				case IFieldElementCoreChangeType.IsPartOfIdentifyingFields:
					//remove if this flag is set AND the field isn't anymore a pk field
					if(this._removeWhenPkFlagOnRelatedFieldChanges && this._field!=null && !this._field.IsPartOfIdentifyingFields)
					{
						this.HasBeenRemoved.RaiseEvent(this);
					}
					break;
			}
		}


		/// <summary>
		/// Handles the Field element was removed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _field_ElementRemoved(object sender, EventArgs e)
		{
			// Removing the field removes this element, whichever navigator or flags it uses.
			this.HasBeenRemoved.RaiseEvent(this);
		}

		
		/// <summary>
		/// Handles the relationshipUsed was removed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _relationshipUsed_ElementRemoved(object sender, EventArgs e)
		{
			// Without the relationship the field can no longer be reached, so this element is
			// removed as well.
			this.HasBeenRemoved.RaiseEvent(this);
		}
		#endregion
								
		#region Class Property Definitions
		/// <summary>
		/// Gets the IFieldElementCore related to this object. 
		/// </summary>
		public IFieldElementCore Field
		{
			get
			{
				return _field;
			}
		}


		/// <summary>
		/// Gets the relationship edge which is used to get to the parent entity. 
		/// </summary>
		public NormalRelationshipEdge RelationshipUsed
		{
			get
			{
				return _relationshipUsed;
			}
		}


		/// <summary>
		/// Gets a flag which indicates if we reach the parent entity via the start navigator (true) or the end navigator (false).
		/// </summary>
		public bool ViaStartNavigator
		{
			get
			{
				return _viaStartNavigator;
			}
		}


		/// <summary>
		/// Gets the field type of the field
		/// </summary>
		public IFieldType FieldType
		{
			get
			{
				return this._field.FieldType;
			}
		}
	

		/// <summary>
		/// Gets the field as string, using the navigator, including any aliases.
		/// </summary>
		public string FieldAsString
		{
			get
			{
				// For example, navigator "Customer" and field "Name" give "Customer.Name". An
				// empty navigator gives ".Name".
				return string.Format("{0}.{1}", this.NavigatorUsed, _field.Name);
			}
		}


		/// <summary>
		/// Gets the navigator used to navigate to the parent entity (alias included).
		/// </summary>
		public string NavigatorUsed
		{
			get 
			{
				// Read from the relationship on each call, so a renamed navigator or alias shows
				// up at once. An empty navigator yields an empty string.
				string toReturn = _relationshipUsed.StartEntityNavigator;
				if(!_viaStartNavigator)
				{
					toReturn = _relationshipUsed.EndEntityNavigator;
				}
				return toReturn;
			}
		}


		/// <summary>
		/// Gets the field as string, using the entity FullNameForXml		
		/// </summary>
		public string FieldAsStringForXml
		{
			get
			{
				// Uses the containing element's XML name and a colon, not the navigator. For
				// example, element name "Order" and field "Id" give "Order:Id".
				return string.Format("{0}:{1}", _field.ContainingElement.FullNameForXml, _field.Name);
			}
		}
		#endregion
	}
}
