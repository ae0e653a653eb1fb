namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	using SD.GalbeRa.ApplicationCore;
	using System;
	using System.ComponentModel;
	using BRINENOR.Tools.Algorithmia;
	using BRINENOR.Tools.BCLExtensions.SystemRelated;
	using SD.GalbeRa.Core;
	using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
	using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
	using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

	//////////////////////////////////////////////////////////////
	/// <summary>
	/// Entity model class describing the relationships between 2 fields based on matching value
	/// </summary>
	public class FieldRelationship : INotifyPropertyChanged, INotifyAsChanged, INotifyAsRemoved, ISerializableToXml
	{
		#region Class Member Declarations
		private readonly IIdentifyingField _pkField;
		private readonly CommandifiedFieldElementMember<FieldRelationshipChangeType> _fkField;
		private readonly NormalRelationshipEdge _owningRelationship;

		//this change is required to avoid re-adding the event handlers when recreating references, as this could
		//lead to duplicate events being fired.
		private bool _eventsBound;
		// A reference to the collection in which this type is contained.
		private IList _containingList;
		private MemberValueElementRemovedHandler _sharedPkFieldHasBeenRemovedHandler;
		private MemberValueElementRemovedHandler _sharedOwningRelationshipHasBeenRemovedHandler;
		private EventHandler<MemberChangedEventArgs<FieldRelationshipChangeType, FieldElement>> _sharedFkFieldValueChangedHandler;
		private EventHandler<ElementChangedEventArgs<FieldElementChangeType, FieldElement>> _sharedFkFieldFieldElementChangedHandler;
		private EventHandler _sharedFkFieldValueElementRemovedHandler;
		private EventHandler<ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore>> _sharedPkFieldFieldElementCoreChangedHandler;
		#endregion

		#region Events

		/// <summary>
		/// Event which is raised when the value of a property has changed. Notifies bindings. 
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised when this instance has been changed
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;

		/// <summary>
		/// Raised when this instance has been removed
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;

		/// <summary>
		/// Raised when the optionality of the Fk field has been changed.
		/// </summary>
		public event EventHandler FkFieldOptionalityChanged;
		#endregion

		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="pkField">The pk field - cannot be null.</param>
		/// <param name="owningRelationship">The relationship on which the Pk side is based. cannot be null.</param>
		/// <exception cref="ArgumentNullException">If either the pk field or owning relationship is null.</exception>
		public FieldRelationship(IIdentifyingField pkField, NormalRelationshipEdge owningRelationship)
			: this(pkField, owningRelationship, null)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="pkField">The pk field - cannot be null</param>
		/// <param name="owningRelationship">The relationship on which the Pk side is based. cannot be null.</param>
		/// <param name="fkField">The fk field. can be null, which means it's unset.</param>
		/// <exception cref="ArgumentNullException">If either the pk field or  owning relationship is null.</exception>
		/// If the fkField is not null, it will be marked using <see cref="FieldElement.MarkAsAssignedToFieldFieldRelationship"/>.
		public FieldRelationship(IIdentifyingField pkField, NormalRelationshipEdge owningRelationship, FieldElement fkField)
		{
			ArgumentVerifier.CantBeNull(pkField, "pkField");
			ArgumentVerifier.CantBeNull(owningRelationship, "owningRelationship");

			_pkField = pkField;
			_owningRelationship = owningRelationship;
			// The member must exist before FkField is assigned below, because the setter reads and
			// writes through it.
			_fkField = new CommandifiedFieldElementMember<FieldRelationshipChangeType>("FkField", FieldRelationshipChangeType.ForeignKeyField);
			FkField = fkField;
			// Events are bound only after the initial fk is assigned, so any change event from
			// that assignment is not handled by this instance.
			BindEvents();
		}
		#endregion


		/// <summary>
		/// Serializes the element to the writer passed in. Uses the IXmlSerializable implementation so it can be imported
		/// again when imported by a Serializable constructor.
		/// Uses the serializer object to do the actual work.
		/// </summary>
		/// <param name="serializer">The serializer to use for serialization of this element.</param>
		/// <remarks>Must not serialize referenced objects.</remarks>
		/// <remarks>Don't 'close' the wrapping xml element.</remarks>
		public virtual void SerializeToWriter(ISerializer serializer)
		{
			if (PkField == null)
			{
				// no use to continue: we can't persist it.
				return;
			}
			// The element is opened and closed here and holds only field names, never the
			// referenced field objects.
			serializer.Writer.WriteStartElement("FieldFieldRelationship");
			// An unset fk is written without the FkField attribute, so a reader must treat a
			// missing attribute as unset.
			if (FkField != null)
			{
				serializer.Writer.WriteAttributeString("FkField", FkField.Name);
			}
			serializer.Writer.WriteAttributeString("PkField", PkField.Name);
			serializer.Writer.WriteEndElement();
		}
		

		#region Private methods
		/// <summary>
		/// Returns a string in the form of <i>EntityName.FieldName (FK) - EntityName2.FieldName2 (PK)</i>. 
		/// </summary>
		/// <returns>a string in the form of <i>EntityName.FieldName (FK) - EntityName2.FieldName2 (PK)</i></returns>
		public override string ToString()
		{
			string fkFieldName = FkField == null ? "<Empty>" : FkField.Name;
			// PkField is not null-checked because the constructor rejects a null pk field and the
			// member is readonly.
			string pkFieldName = PkField.Name;
			// For example, "Order.CustomerId (FK) - Customer.Id (PK)", or "Order.<Empty> (FK) -
			// Customer.Id (PK)" when no fk is set.
			return string.Format("{0}.{1} (FK) - {2}.{3} (PK)", _owningRelationship.EntityFkSide.FullName, fkFieldName, _owningRelationship.EntityPkSide.FullName,  pkFieldName);
		}


		/// <summary>
		/// Returns a string in the form of <i>EntityName.FieldName (PK) - EntityName2.FieldName2 (FK)</i>. 
		/// </summary>
		/// <returns>a string in the form of <i>EntityName.FieldName (PK) - EntityName2.FieldName2 (FK)</i></returns>
		private string ToStringReverse()
		{
			string fkFieldName = FkField == null ? "<Empty>" : FkField.Name;
			string pkFieldName = PkField.Name;
			// This uses the same parts as ToString, with the pk side first, for example
			// "Customer.Id (PK) - Order.CustomerId (FK)".
			return string.Format("{0}.{1} (PK) - {2}.{3} (FK)", _owningRelationship.EntityPkSide.FullName, pkFieldName, _owningRelationship.EntityFkSide.FullName, fkFieldName);
		}


		/// <summary>
		/// Marks this instance as removed and fires the appropriate event.
		/// </summary>
		/// <remarks>Not public, as only the owner TypeDefinition object can decide whether this object is to be marked as removed</remarks>
		internal void MarkAsRemoved()
		{
			// unlink it from the children if they reference it.
			FkField = null;

			if (!SuppressEvents)
			{
				// Listeners are notified before the handlers are unbound and before this instance
				// leaves its list.
				HasBeenRemoved.RaiseEvent(this);
			}

			// unbind events
			UnbindEvents();

			// Remove ourselves from the containing list
			if (_containingList != null)
			{
				// A null list means this instance was never placed in one, and only the events and
				// unbinding apply.
				_containingList.Remove(this);
			}
		}


		/// <summary>
		/// Binds the events.
		/// </summary>
		internal void BindEvents()
		{
			// A second call would subscribe every handler again, and each event would then be
			// handled twice.
			if (_eventsBound)
			{
				return;
			}

			_pkField.HasBeenRemoved += SharedPkFieldHasBeenRemovedHandler;
			_owningRelationship.HasBeenRemoved += SharedOwningRelationshipHasBeenRemovedHandler;
			_fkField.ValueChanged += SharedFkFieldValueChangedHandler;
			_fkField.FieldElementChanged += SharedFkFieldFieldElementChangedHandler;
			_fkField.ValueElementRemoved += SharedFkFieldValueElementRemovedHandler;
			_pkField.IFieldElementCoreChanged += SharedPkFieldFieldElementCoreChangedHandler;
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds the events.
		/// </summary>
		internal void UnbindEvents()
		{
			if (!_eventsBound)
			{
				return;
			}
			_pkField.HasBeenRemoved -= SharedPkFieldHasBeenRemovedHandler;
			_owningRelationship.HasBeenRemoved -= SharedOwningRelationshipHasBeenRemovedHandler;
			_fkField.ValueChanged -= SharedFkFieldValueChangedHandler;
			_fkField.FieldElementChanged -= SharedFkFieldFieldElementChangedHandler;
			_fkField.ValueElementRemoved -= SharedFkFieldValueElementRemovedHandler;
			_pkField.IFieldElementCoreChanged -= SharedPkFieldFieldElementCoreChangedHandler;
			_eventsBound = false;
		}


		/// <summary>
		/// Marks this instance as changed and raises the appropriate events
		/// </summary>
		private void MarkAsChanged()
		{
			if (SuppressEvents)
			{
				// don't fire events.
				return;
			}
			HasBeenChanged.RaiseEvent(this);
			// properties are bound to this event
			PropertyChanged.RaiseEvent(this, "FullDescription");
		}
		#endregion

		#region Class Event handlers
		/// <summary>
		/// Handles the IFieldElementCoreChanged event of the _pkField control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;IfieldElementCoreChangeType,IfieldElementCore&gt;"/> instance containing the event data.</param>
		private void _pkField_IFieldElementCoreChanged(object sender, ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore> e)
		{
			// This is raised even when no fk is set, so the description bindings still refresh
			// after a pk rename.
			this.MarkAsChanged();
			if(this.FkField == null)
			{
				// nothing to do
				return;
			}

			// branch accordingly
			switch(e.TypeOfChange)
			{
				// Only the single changed attribute is copied to the fk. The setter copies all
				// four attributes when an fk is first assigned.
				case IFieldElementCoreChangeType.FieldType:
					FkField.FieldType = PkField.FieldType;
					break;
				case IFieldElementCoreChangeType.MaxLength:
					FkField.MaxLength = PkField.MaxLength;
					break;
				case IFieldElementCoreChangeType.Precision:
					FkField.Precision = PkField.Precision;
					break;
				case IFieldElementCoreChangeType.Scale:
					FkField.Scale = PkField.Scale;
					break;
				// A pk field that stops being identifying ends this relationship, and the fk is
				// dereferenced through MarkAsRemoved.
				case IFieldElementCoreChangeType.IsPartOfIdentifyingFields:
					// if not part of pk anymore, it should be removed now
					if(!_pkField.IsPartOfIdentifyingFields)
					{
						this.MarkAsRemoved();
					}
					break;
				case IFieldElementCoreChangeType.Name:
					// the fk field keeps its own name, so nothing to do.
					break;
			}
		}


		/// <summary>
		/// Handles the HasBeenRemoved event of the _owningRelationship control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _owningRelationship_HasBeenRemoved(object sender, EventArgs e)
		{
			// Removing the relationship removes this field pairing with it.
			this.MarkAsRemoved();
		}


		/// <summary>
		/// Handles the HasBeenRemoved event of the _pkField control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _pkField_HasBeenRemoved(object sender, EventArgs e)
		{
			// Without a pk field the pairing has no target, so it is removed.
			this.MarkAsRemoved();
		}


		/// <summary>
		/// Handles the ValueChanged event of the _fkField control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs&lt;FieldRelationshipChangeType,FieldElement&gt;"/> instance containing the event data.</param>
		private void _fkField_ValueChanged(object sender, MemberChangedEventArgs<FieldRelationshipChangeType, FieldElement> e)
		{
			this.MarkAsChanged();
		}


		/// <summary>
		/// Handles the ValueElementRemoved event of the _fkField control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _fkField_ValueElementRemoved(object sender, EventArgs e)
		{
			// This sets the member directly instead of going through FkField. The removed field is
			// therefore not marked as dereferenced, and no pk values are copied.
			this._fkField.MemberValue = null;
			this.MarkAsChanged();
		}


		/// <summary>
		/// Handles the FieldElementChanged event of the _fkField control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;FieldElementChangeType,FieldElement&gt;"/> instance containing the event data.</param>
		private void _fkField_FieldElementChanged(object sender, ElementChangedEventArgs<FieldElementChangeType, FieldElement> e)
		{
			// This checks the flag itself because it raises its own event rather than going
			// through MarkAsChanged.
			if (SuppressEvents)
			{
				// don't fire events.
				return;
			}

			// raise the FkFieldOptionalityChanged: we don't have to update coloring except when the type of change is IsOptional. The other changes don't have influence on cardinality.
			if (e.TypeOfChange == FieldElementChangeType.IsOptional)
			{
				FkFieldOptionalityChanged.RaiseEvent(this);
			}
		}
		#endregion

		#region Class Properties
		/// <summary>
		/// Each handler is created once and then reused, so BindEvents and UnbindEvents add and
		/// remove the same delegate instance.
		/// </summary>
		private MemberValueElementRemovedHandler SharedPkFieldHasBeenRemovedHandler
		{
			get { return _sharedPkFieldHasBeenRemovedHandler ?? (_sharedPkFieldHasBeenRemovedHandler = new MemberValueElementRemovedHandler(_pkField_HasBeenRemoved)); }
		}

		private MemberValueElementRemovedHandler SharedOwningRelationshipHasBeenRemovedHandler
		{
			get { return _sharedOwningRelationshipHasBeenRemovedHandler ?? (_sharedOwningRelationshipHasBeenRemovedHandler = new MemberValueElementRemovedHandler(_owningRelationship_HasBeenRemoved)); }
		}

		private EventHandler<MemberChangedEventArgs<FieldRelationshipChangeType, FieldElement>> SharedFkFieldValueChangedHandler
		{
			get { return _sharedFkFieldValueChangedHandler ?? (_sharedFkFieldValueChangedHandler = _fkField_ValueChanged); }
		}

		private EventHandler<ElementChangedEventArgs<FieldElementChangeType, FieldElement>> SharedFkFieldFieldElementChangedHandler
		{
			get { return _sharedFkFieldFieldElementChangedHandler ?? (_sharedFkFieldFieldElementChangedHandler = _fkField_FieldElementChanged); }
		}

		private EventHandler SharedFkFieldValueElementRemovedHandler
		{
			get { return _sharedFkFieldValueElementRemovedHandler ?? (_sharedFkFieldValueElementRemovedHandler = _fkField_ValueElementRemoved); }
		}

		/// <summary>
		/// Gets the shared handler for the IFieldElementCoreChanged event of the Pk field.
		/// </summary>
		/// <value>The shared handler for the IFieldElementCoreChanged event of the Pk field.</value>
		public EventHandler<ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore>> SharedPkFieldFieldElementCoreChangedHandler
		{
			get { return _sharedPkFieldFieldElementCoreChangedHandler ?? (_sharedPkFieldFieldElementCoreChangedHandler = _pkField_IFieldElementCoreChanged); }
		}

		/// <summary>
		/// Gets the pk field.
		/// </summary>
		/// <value>The pk field.</value>
		public IIdentifyingField PkField
		{
			get { return _pkField; }
		}


		/// <summary>
		/// Gets or sets the Fk field. can be null, which means unset. If null, the old field is dereferenced
		/// through the call <see cref="FieldElement.MarkAsDereferencedFromFieldFieldRelationship"/> on that object.
		/// If the new value is not null, it will be marked using <see cref="FieldElement.MarkAsAssignedToFieldFieldRelationship"/>.
		/// </summary>
		/// <value>The fk field.</value>
		public FieldElement FkField
		{
			get
			{
				return _fkField.MemberValue;
			}
			set
			{
				// The getter still returns the old value here, so the name is misleading: this
				// flag is true whenever the new value differs from the current one, not only when
				// it becomes null. Reassigning the same field leaves all marks untouched.
				bool hasBecomeNull = (FkField != value);
				if (FkField != null && hasBecomeNull)
				{
					FkField.MarkAsDereferencedFromFieldFieldRelationship();
				}
				_fkField.MemberValue = value;

				// the fk field will get the types etc. of the pk field, so update those members to be re-readable 
				// from this object. Only do this when the fk gets assigned (new value isn't null) only if the fk has changed. This doesn't have to
				// be undone when it's set to null
				if((FkField != null) && hasBecomeNull && (PkField != null))
				{
					// Copying is skipped while the fk field is being deserialized, so the stored
					// type, length, precision and scale are kept as loaded. It is also skipped
					// when the fk field is the pk field itself.
					if(!FkField.Deserializing && !ReferenceEquals(FkField, this.PkField))
					{
						FkField.FieldType = PkField.FieldType;
						FkField.MaxLength = PkField.MaxLength;
						FkField.Precision = PkField.Precision;
						FkField.Scale = PkField.Scale;
					}
					// Every newly assigned fk is marked, even when the copy above was skipped.
					FkField.MarkAsAssignedToFieldFieldRelationship();
				}
			}
		}


		/// <summary>
		/// Property to set/get containing list.
		/// </summary>	
		internal IList ContainingList
		{
			set { _containingList = value; }
		}


		/// <summary>
		/// Simple binding example: property which returns the full, textual description of this object, so <see cref="FieldElement.ToString"/> for both the Pk
		/// and the Fk field.
		/// </summary>
		public string FullDescription
		{
			get { return this.ToString(); }
		}


		/// <summary>
		/// Simple binding example: property which returns the full, textual description of this object in reversed order, so <see cref="FieldElement.ToString"/> for both the Pk
		/// and the Fk field.
		/// </summary>
		public string FullDescriptionReverse
		{
			get { return this.ToStringReverse(); }
		}


		/// <summary>
		/// Gets or sets a value indicating whether events following a change (for example of pk/fk fields) should be suppressed or not. Default is false.
		/// This property is usable by multithreaded applications dealing with overlapping model objects.
		/// </summary>
		internal bool SuppressEvents
		{
			// When true, HasBeenChanged, HasBeenRemoved, PropertyChanged and
			// FkFieldOptionalityChanged are not raised. Fk value copying and cleanup on removal
			// still happen.
			get;
			set;
		}
		#endregion
	}
}
