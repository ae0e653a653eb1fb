using System;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Extensibility;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Class representing a referenced entity data object or value type data object. One may or may not be specified, however both cannot be assigned.
	/// </summary>
	public class ReferencedElement
	{
		#region Events
		/// <summary>
		/// Event raised when the modelelement represented by this Element is changed.
		/// </summary>
		public event EventHandler HasBeenChanged;

		/// <summary>
		/// Event raised when the modelelement represented by this Element is removed from the project, or the parents being removed from the project
		/// </summary>
		public event EventHandler HasBeenRemoved;

		/// <summary>
		/// Event raised when the entityModelElement property changes.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityDefinition>> EntityChanged;

		/// <summary>
		/// Event raised when the valueTypeModelElement property changes.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, ValueTypeDefinition>> ValueTypeChanged;

		/// <summary>
		/// Event raised when a string property of one of the members contained by this node has been changed. Forwards the event the caught change event raised.
		/// </summary>
		public event EventHandler<MemberChangedEventArgs<GroupableModelElementChangeType, String>> ContainedStringPropertyChanged;
		#endregion

		#region Class Member Declarations
		/// <summary>
		/// Tracks whether the handlers in BindEvents are currently subscribed, so that BindEvents
		/// and UnbindEvents are each applied only once.
		/// </summary>
		private bool _eventsBound;
		#endregion

		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="entity">The entity to create the referenced element for</param>
		public ReferencedElement(ReferencedEntity entity)
			: this(entity, null)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="entity">the entity to create the referenced element for</param>
		/// <param name="valueType">the value type to create the referenced element for</param>
		public ReferencedElement(ReferencedEntity entity, ReferencedValueType valueType)
		{
			// An entity reference is required. The value type reference may be null.
			ArgumentVerifier.CantBeNull(entity, "entity");
            ReferencedEntity=entity;
			ReferencedValueType = valueType;
			// The comparison field source points back to this instance. It is created here and
			// again after deserialization, because the internal constructor leaves it null.
			this.FieldSourceForComparison = new EntityFieldSource();
			this.FieldSourceForComparison.SourceElement = this;
		}


		/// <summary>
		/// CTor specifically to facilitate deserialization so it is not publically visible
		/// </summary>
		internal ReferencedElement()
		{
		}
		#endregion
		
        #region Properties

        /// <summary>
        /// Gets the referenced entity. 
        /// </summary>
        public ReferencedEntity ReferencedEntity { get; private set; }

		
		/// <summary>
		/// Gets the referenced value type. 
		/// </summary>
		public ReferencedValueType ReferencedValueType { get; private set; }
		
		/// <summary>
		/// Used to create the name for an embedded object. Uses the elementname to create the target object name
		/// </summary>
		public string CreateEmbeddedDocumentName()
		{
			// For an entity, the name is the last navigator's name, made singular when the
			// navigator is multi-element. For a subtype entity, the entity's full name without
			// dots is appended. E.g. with a converted name "Order" and FullName
			// "Sales.SpecialOrder", the result is "OrderSalesSpecialOrder".
			string toReturn = string.Empty;
			if(this.NoValueType)
			{
				Navigator lastNavigator = this.ReferencedEntity.LastNavigator;
				// An empty navigator path yields an empty name rather than the entity name.
				if(lastNavigator == null)
				{
					return string.Empty;
				}
				toReturn = lastNavigator.NavigatorName;
				if(lastNavigator.Cardinality == CardinalityType.MultiElement)
				{
					toReturn = DesignerEventController.OnNamePluralToSingularConversion(lastNavigator.NavigatorName);
				}
				if(this.ReferencedEntity.Entity.IsSubType)
				{
					toReturn += this.ReferencedEntity.Entity.FullName.Replace(".", "");
				}
			}
			else
			{
				// referencing a valuetype
				IFieldElementCore lastField = this.ReferencedValueType.LastField;
				// An empty field path yields an empty name rather than the value type name.
				if(lastField == null)
				{
					return string.Empty;
				}
				toReturn = lastField.Name;
			}
			// Never returns null, even if the source name was null.
			return toReturn??string.Empty;
		}
		
		
		/// <summary>
		/// Checks if this instance of the element isn't pointing to a valid entity. Returns true if it isn't. 
		/// </summary>
		public bool NoEntity
		{
			// The reference object and the entity it wraps must both be set for this to be false.
			get { return ((this.ReferencedEntity==null) || (this.ReferencedEntity.Entity==null)); }
		}


		/// <summary>
		/// Checks if this instance of the element isn't pointing to a valid valuetype. Returns true if it isn't. 
		/// </summary>
		public bool NoValueType
		{
			// The reference object and the value type it wraps must both be set for this to be
			// false.
			get { return ((this.ReferencedValueType == null) || (this.ReferencedValueType.ValueType == null)); }
		}

		
		/// <summary>
		/// Returns the amount of Navigator objects and field objects contained in the path, i.e. combined length of the path.
		/// </summary>
		public int CombinedPathLength
		{
			get
			{
				// Counts navigators plus value type fields. E.g. 2 navigators and 1 field give 3.
				// ReferencedEntity must be set here.
				if(!this.NoValueType)
				{
					// valuetype
					return this.ReferencedEntity.Path.Length + this.ReferencedValueType.Path.Length;
				}
				else
				{
					// entity
					return this.ReferencedEntity.Path.Length;
				}
			}
		}


		/// <summary>
		/// Gets this ReferencedElement as a path as string. The path consists of the whole path of the referenced entity combined with the path (if specified) of the
		/// referenced field in a value type.
		/// </summary>
		public string CombinedPathAsString
		{
			get
			{
				// No start path is excluded, so this is the full path from the root entity.
				return this.GetCombinedPathAsStringExcludingStartPath(null);
			}
		}
		
		/// <summary>
		/// Gets the full name of the referenced data object type, which is either the full name of the entity or the full name of the value type, as they are exclusive.
		/// Not null.
		/// </summary>
		public string OuterReferencedElementFullName
		{
			get
			{
				if(this.NoValueType)
				{
					return this.ReferencedEntity.Entity.FullName;
				}
				return this.ReferencedValueType.ValueType.FullName;
			}
		}


		/// <summary>
		/// ElementName is the last element in the path, so if a ReferencedValueType is specified, it's the Name of the last field in the path, otherwise it's the
		/// last navigator in the path. This can be used to form a new element name for a parent element for example
		/// </summary>
		public string ElementName
		{
			get
			{
				if(this.NoValueType)
				{
					// entity
					Navigator lastNavigator = this.ReferencedEntity.LastNavigator;
					// With an empty navigator path, the entity's own name is used instead.
					if(lastNavigator != null)
					{
						return lastNavigator.NavigatorName;
					}
					return this.ReferencedEntity.Entity.Name;
				}
				else
				{
					// value type
					IFieldElementCore lastField = this.ReferencedValueType.LastField;
					// With an empty field path, the value type's own name is used instead.
					if(lastField != null)
					{
						return lastField.Name;
					}
					return this.ReferencedValueType.ValueType.Name;
				}
			}
		}
		

		/// <summary>
		/// Returns the fullname of the referenced datatype, either an entity or a valuetype.
		/// </summary>
		public string SourceElementTypeAsString
		{
			get
			{
				if(this.NoValueType)
				{
					// entity
					return this.ReferencedEntity.Entity.FullName;
				}
				else
				{
					return this.ReferencedValueType.ValueType.FullName;
				}
			}
		}


		/// <summary>
		/// Gets the name of the group to which the element the ReferencedElement instance points to belongs to.
		/// </summary>
		public string ElementGroupName
		{
			get
			{
				if(!this.NoValueType)
				{
					return this.ReferencedValueType.ValueType.GroupName;
				}
				return this.ReferencedEntity.Entity.GroupName;
			}
		}


		/// <summary>
		/// Gets the referenced element as a full path element as string by calling PathAsString on both the ReferencedEntity object and
		/// the ReferencedValueType object, if specified, and concatenating the two strings with a path character (if valuetype object specified)
		/// </summary>
		public string PathAsString
		{
			get
			{
				string toReturn = this.ReferencedEntity.Path.ToString();
				if(this.NoValueType)
				{
					return toReturn;
				}
				// valuetype
				if(!string.IsNullOrEmpty(toReturn))
				{
					return string.Format("{0}.{1}", toReturn, this.ReferencedValueType.Path);
				}
				return this.ReferencedValueType.Path.ToString();
			}
		}
		

		/// <summary>
		/// Gets or sets the field source for comparison.
		/// </summary>
		/// <value>The field source for comparison.</value>
		internal EntityFieldSource FieldSourceForComparison { get; private set; }
		#endregion
		
		#region Class Methods
		/// <summary>
		/// Clones this element and its contained member copies of the same as well.
		/// </summary>
		/// <returns> A new clone of this instance.</returns>
		public ReferencedElement Clone()
		{
			// Goes through the public constructor, so the clone has no events bound and gets its
			// own comparison field source. A value type reference that points to no value type is
			// not carried over.
			return new ReferencedElement(this.ReferencedEntity.Clone(), this.NoValueType ? null : this.ReferencedValueType.Clone());
		}


		/// <summary>
		/// Method which is used to do comparison of two referenced elements
		/// </summary>
		/// <param name="obj">Object to compare to.</param>
		/// <returns><b>True</b> if this instance is equal to the passed in other object, <b>False</b> otherwise</returns>
		public override bool Equals(object obj)
		{
			ReferencedElement toCompareTo = obj as ReferencedElement;
			if(toCompareTo==null)
			{
				return false;
			}
			// An element without an entity is never equal to anything. This matches GetHashCode,
			// which then falls back to the identity hash.
			if(this.NoEntity)
			{
				return false;
			}
			bool toReturn = this.ReferencedEntity.Equals(toCompareTo.ReferencedEntity) && (this.NoValueType == toCompareTo.NoValueType);
			// Both elements must point to a value type, or neither. The value type is compared
			// only when they do.
			if(!this.NoValueType)
			{
				toReturn &= this.ReferencedValueType.Equals(toCompareTo.ReferencedValueType);
			}
			return toReturn;
		}
		
		

		/// <summary>
		/// Returns a value which is used to compare ReferencedElements, consisting of the hashCode combined of the ReferenceEntity instance 
		/// and the ReferenceValueType instance when specified. Neccessary to overload otherwise the compiler generates a warning which could result
		/// in unexpected behavior when objects are stored in hashtables. 
		/// </summary>
		/// <returns>Hashcode because hashtables use hashcodes to reduce key lookup time</returns>
		public override int GetHashCode()
		{
			// Without an entity there is nothing to hash by value, so the reference identity hash
			// is used.
			if(this.NoEntity)
			{
				return base.GetHashCode();
			}
			int toReturn = this.ReferencedEntity.GetHashCode();
			if(!this.NoValueType)
			{
				// The entity and value type hashes are combined with XOR.
				toReturn = toReturn ^= this.ReferencedValueType.GetHashCode();
			}
			return toReturn;
		}


		/// <summary>
		/// Serializes the content of this instance to the passed in serializer. The current position of the serializer will be the outer element in which
		/// the referenced element should be serialized. When the function retuns, the serializer will be placed right after the closing element of the
		/// type of the element represented by the referenced element instance, e.g. if this reference element represents a reference to a valuetype (the referencedValueType
		/// member is not null) the serializer's position will be at the end of the closing element of valueType (non-inclusive)
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		/// <param name="referencedEntityStartElementName">Name of the start element of the entity referenced.</param>
		/// <param name="referencedValueTypeStartElementName">Name of the start element of the value type referenced.</param>
		public void SerializeToWriter(ISerializer serializer, string referencedEntityStartElementName, string referencedValueTypeStartElementName)
		{
			this.ReferencedEntity.SerializeToWriter(serializer, referencedEntityStartElementName);
			// This tests for the reference object, not NoValueType. A value type reference without
			// a value type is still written.
			if(this.ReferencedValueType!=null)
			{
				this.ReferencedValueType.SerializeToWriter(serializer, referencedValueTypeStartElementName);
			}
		}
		


		/// <summary>
		/// Binds events to the model objects referenced by this referenced element object. 
		/// </summary>
		public void BindEvents()
		{
			// The guard keeps handlers from being subscribed twice, which would make every
			// forwarded event fire twice. It also makes repeated calls harmless.
			if(_eventsBound)
			{
				// events already bound
				return;
			}
			// first call BindEvents on contained referenced elements
			this.ReferencedEntity.BindEvents();
			if(!this.NoValueType)
			{
				this.ReferencedValueType.BindEvents();
			}
			// now start binding to the events raised by the non-period member, containing pointers to the model objects.
			this.ReferencedEntity.HasBeenChanged += Entity_HasBeenChanged;
			this.ReferencedEntity.EntityChanged += Entity_EntityChanged;
			this.ReferencedEntity.HasBeenRemoved += Entity_HasBeenRemoved;
			this.ReferencedEntity.ContainedStringPropertyChanged += Entity_ContainedStringPropertyChanged;
			// This tests the reference object itself, not NoValueType. A value type reference that
			// points to no value type still gets these handlers, even though its own BindEvents
			// above was skipped.
			if(this.ReferencedValueType!=null)
			{
				this.ReferencedValueType.ValueTypeChanged += ValueType_ValueTypeChanged;
				this.ReferencedValueType.HasBeenChanged += ValueType_HasBeenChanged;
				this.ReferencedValueType.HasBeenRemoved += ValueType_HasBeenRemoved;
				this.ReferencedValueType.ContainedStringPropertyChanged += ValueType_ContainedStringPropertyChanged;
			}
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds events to the model objects referenced by this referenced element object 
		/// </summary>
		public void UnbindEvents()
		{
			if(!_eventsBound)
			{
				// events not bound so not unbound
				return;
			}
			// first call unbind on contained referenced elements
			this.ReferencedEntity.UnbindEvents();
			if(!this.NoValueType)
			{
				this.ReferencedValueType.UnbindEvents();
			}
			// now start unbinding to the events raised by the non-period member, containing pointers to the model objects.
			this.ReferencedEntity.HasBeenChanged -= Entity_HasBeenChanged;
			this.ReferencedEntity.EntityChanged -= Entity_EntityChanged;
			this.ReferencedEntity.HasBeenRemoved -= Entity_HasBeenRemoved;
			this.ReferencedEntity.ContainedStringPropertyChanged -= Entity_ContainedStringPropertyChanged;
			// This uses the same test as BindEvents, so exactly the handlers added there are
			// removed.
			if(this.ReferencedValueType!=null)
			{
				this.ReferencedValueType.ValueTypeChanged -= ValueType_ValueTypeChanged;
				this.ReferencedValueType.HasBeenChanged -= ValueType_HasBeenChanged;
				this.ReferencedValueType.HasBeenRemoved -= ValueType_HasBeenRemoved;
				this.ReferencedValueType.ContainedStringPropertyChanged -= ValueType_ContainedStringPropertyChanged;
			}
			_eventsBound = false;
		}
		

		/// <summary>
		/// Returns this instance as a string
		/// </summary>
		/// <returns>A string representing this instance. </returns>
		public override string ToString()
		{
			// Entity references use the entity reference's own text. Value type references show
			// the value type full name followed by the path in parentheses.
			return this.NoValueType ? this.ReferencedEntity.ToString() : string.Format("{0} ({1})", this.OuterReferencedElementFullName, this.PathAsString);
		}


		/// <summary>
		/// Gets a string representation of the combined path as defined with the ReferencedElement, excluding the part of the path defined by the parameter startPath, which is a path
		/// defining the start of the current path defined by this element. If the path defined by the parameter startPath is contained in the path defined by this
		/// ReferencedElement, the resulting path defined here is only the 'remainder' of the path defined by this ReferencedElement. 
		/// </summary>
		/// <param name="startPath">The start path.</param>
		/// <returns>path as string representing the combined path as defined with the ReferencedElement, excluding the part of the path defined by the parameter startPath.</returns>
		public string GetCombinedPathAsStringExcludingStartPath(SourceNavigatorPath startPath)
		{
			// excluding the start path is how this path is defined, the entire path starting at the root entity.
			string entityPath = this.ReferencedEntity.Path.ToString(startPath);
			if(this.NoValueType)
			{
				// result is indeed the entity path
				return entityPath;
			}
			else
			{
				// This uses IsNullOrWhiteSpace, unlike PathAsString, so a whitespace-only entity
				// path is dropped along with its dot.
				if(string.IsNullOrWhiteSpace(entityPath))
				{
					return this.ReferencedValueType.Path.ToString();
				}
				else
				{
					return entityPath + "." + this.ReferencedValueType.Path.ToString();
				}
			}
		}


		/// <summary>
		/// Deserializes this instance from the passed in reader. 
		/// </summary>
		/// <param name="reader">The reader to read the serialized data from. The reader is expected to be positioned at the start of the outer
		/// element actually BEFORE the outer element (!), thus is in turn expected to start the element itself.</param>
		/// <param name="containingProject">The project instance containing this instance</param>
		/// <param name="parentReferencedElement">The (optional) parent referenced element to set into the ReferencedEntity and
		/// ReferencedValueType (if valuetype is deserialized) as their parents</param>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			// The entity part is read before the value type part because the reader moves forward
			// through the XML in that order.
			this.DeserializeRootEntityFromReader(reader, containingProject, parentReferencedElement);
			this.DeserializeRootValueTypeFromReader(reader, containingProject, parentReferencedElement);
			// A value type reference is always created while reading. It is dropped here when it
			// resolved to no value type, so NoValueType and the null checks elsewhere agree.
			if(this.NoValueType)
			{
				// it can be the case that there was an unknown valuetype, which has been translated into a data field. If found, remove it, cleanuo is for free
				this.ReferencedValueType = null;
			}

			// The deserialization constructor leaves this property unset, so it is created here
			// with the back-reference to this instance.
			this.FieldSourceForComparison = new EntityFieldSource();
			this.FieldSourceForComparison.SourceElement = this;
		}
		
		
		/// <summary>
		/// Deserializes the root entity from reader. Only used in serialization.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		internal void DeserializeRootEntityFromReader(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			this.ReferencedEntity = new ReferencedEntity();
			// The child entity reference gets the parent's entity reference as its parent, or null
			// when there is no parent element.
			this.ReferencedEntity.DeserializeFromReader(reader, containingProject, parentReferencedElement == null ? null : parentReferencedElement.ReferencedEntity);
		}


		/// <summary>
		/// Deserializes the root value type from reader. Only used in serialization
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		internal void DeserializeRootValueTypeFromReader(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			this.ReferencedValueType = new ReferencedValueType();
			// Unlike the entity part, the value type reference receives the whole parent
			// referenced element.
			this.ReferencedValueType.DeserializeFromReader(reader, containingProject, parentReferencedElement);
		}


		/// <summary>
		/// Finds a field with the name specified. Searches on either the entity (primary key fields and datafields) or on valuetype, if this instance points to a valuetype as well, depending
		/// on the root entity set in the Entity member
		/// </summary>
		/// <param name="fieldName">Name of the field to search.</param>
		/// <returns>
		/// An instance of IFieldElementCore implemented object if a field with the specified name was found, otherwise null
		/// </returns>
		internal IFieldElementCore FindFieldByName(string fieldName)
		{
			if(this.NoValueType)
			{
				// Entity fields are searched with true and value type fields with false as the
				// second argument.
				return this.ReferencedEntity.Entity.FindFieldByName(fieldName, true);
			}
			return this.ReferencedValueType.ValueType.FindFieldByName(fieldName, false);
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Handles the HasBeenRemoved event of the valueTypeModelElement object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void ValueType_HasBeenRemoved(object sender, EventArgs e)
		{
			// HasBeenChanged and HasBeenRemoved are re-raised with this instance as sender.
			// Listeners therefore see the referenced element, not the inner reference.
			this.HasBeenRemoved.RaiseEvent(this);
		}


		/// <summary>
		/// Handles the HasBeenChanged event of the of the valueTypeModelElement object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void ValueType_HasBeenChanged(object sender, EventArgs e)
		{
			this.HasBeenChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Handles the ValueTypeChanged event of the ReferencedValueType object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ElementChangedEventArgs&lt;GroupableModelElementChangeType, ValueTypeDefinition&gt;"/> instance containing the event data.</param>
		private void ValueType_ValueTypeChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, ValueTypeDefinition> e)
		{
			// Typed events are forwarded with the original sender and arguments unchanged.
			this.ValueTypeChanged.RaiseEvent(sender, e);
		}


		/// <summary>
		/// Handles the HasBeenRemoved event of the entityModelElement object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void Entity_HasBeenRemoved(object sender, EventArgs e)
		{
			this.HasBeenRemoved.RaiseEvent(this);
		}


		/// <summary>
		/// Handles the EntityChanged event of the ReferencedEntity object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ElementChangedEventArgs&lt;GroupableModelElementChangeType, EntityDefinition&gt;"/> instance containing the event data.</param>
		private void Entity_EntityChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, EntityDefinition> e)
		{
			this.EntityChanged.RaiseEvent(sender, e);
		}


		/// <summary>
		/// Handles the HasBeenChanged event of the of the entityModelElement object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void Entity_HasBeenChanged(object sender, EventArgs e)
		{
			this.HasBeenChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Handles the ContainedStringPropertyChanged event of the of the entityModelElement object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MemberChangedEventArgs&lt;GroupableModelElementChangeType, System.String&gt;"/> instance containing the event data.</param>
		private void Entity_ContainedStringPropertyChanged(object sender, MemberChangedEventArgs<GroupableModelElementChangeType, String> e)
		{
			this.ContainedStringPropertyChanged.RaiseEvent(sender, e);
		}


		/// <summary>
		/// Handles the ContainedStringPropertyChanged event of the of the valueTypeModelElement object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MemberChangedEventArgs&lt;GroupableModelElementChangeType, System.String&gt;"/> instance containing the event data.</param>
		private void ValueType_ContainedStringPropertyChanged(object sender, MemberChangedEventArgs<GroupableModelElementChangeType, String> e)
		{
			this.ContainedStringPropertyChanged.RaiseEvent(sender, e);
		}
		#endregion
	}
}
