using System;
using System.ComponentModel;
using System.Xml;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel.TypedLists
{
	/// <summary>
	/// Class which represents an EntityAlias element as stored in the project and typed lists. 
	/// </summary>
	public class EntityAlias : ISerializableToXml, INotifyPropertyChanged, INotifyAsChanged, INotifyAsRemoved, IDataErrorInfo, IEditableObject
	{
		#region Class Member Declarations
		public event EventHandler<ElementChangedEventArgs<EntityAliasChangeType, EntityAlias>> EntityAliasChanged;
		public event PropertyChangedEventHandler PropertyChanged;
		public event MemberValueElementChangedHandler HasBeenChanged;
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		private EntityDefinition _representedEntity;
		private ValidatableMember<string, EntityAliasChangeType> _alias;
		private ErrorContainer _loggedErrors;
		private EditableObjectDataContainer _editableObjectContainer;
		private bool _eventsBound;
		private bool _deserializing;
		#endregion

		/// <summary>
		/// CTor. Inits object with the alias and the entity it's aliassing.
		/// </summary>
		/// <param name="aliassedEntity"> </param>
		/// <param name="alias"> </param>
		/// <exception cref="ArgumentNullException">If <see cref="aliassedEntity"/> is null.</exception>
		public EntityAlias(EntityDefinition aliassedEntity, string alias)
		{
			ArgumentVerifier.CantBeNull(aliassedEntity, "aliassedEntity");
			InitClass(aliassedEntity, alias);
		}


		/// <summary>
		/// CTor. Inits object without an aliassed entity and with an empty alias.
		/// </summary>
		internal EntityAlias()
		{
			InitClass(null, string.Empty);
		}

		/// <summary>
		/// Returns the textual representation of this alias aliassed entity combination.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.TextualRepresentation;
		}

		/// <summary>
		/// Serializes this instance to xml using the specified xmlserializer.
		/// </summary>
		/// <param name="serializer">The final serializer to use.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("EntityAlias");
			// Written only when it has a value; DeserializeFromReader reads a missing Alias as
			// empty.
			serializer.Writer.WriteOptionalAttributeString("Alias", this.Alias);
			// Mandatory: DeserializeFromReader uses this name to look up the entity and fails
			// without it.
			serializer.Writer.WriteAttributeString("Entity", this.AliassedEntity.FullNameForXml);
			// end tag EntityAlias
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes the current element the reader is at from the reader specified. Element is already verified as the right one and contents can be read. 
		/// Implementor has to read until end of element. At exit the reader has to be at the EndElement tag of the current element.
		/// </summary>
		/// <param name="reader">Reader to read the data from.</param>
		/// <param name="containingProject">Project object which contains this element (tree), necessary for usage of e.g. deserialization temporary data.</param>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			// first derive from this element the source info object.
			XmlSourceInfo xsi = reader.GetXmlSourceInfoForCurrentElement();
			try
			{
				// While set, MarkElementAsChanged raises nothing, so building the alias member and
				// reading the entity reference fire no change events. The finally block clears it
				// again even when reading fails.
				_deserializing = true;
				// Unbind before _alias and _representedEntity are replaced. The handlers have to
				// be detached from the same instances they were attached to, or the old member and
				// entity keep calling into this object.
				this.UnbindEvents();
				// A missing Alias attribute reads as an empty string, which makes
				// TextualRepresentation fall back to the entity's full name. This new member
				// replaces any validator set earlier through SetAliasValidator.
				_alias = new ValidatableMember<string, EntityAliasChangeType>(
					"Alias",
					EntityAliasChangeType.Alias,
					_loggedErrors,
					reader.GetOptionalAttribute("Alias", s => s, string.Empty)
					);
				// reference to the entity, looked up by its full name.
				string refEntityName = reader.GetMandatoryAttribute("Entity");
				// The entity is matched by the full name written by SerializeToWriter. A null
				// result means the project holds no entity with that name.
				EntityDefinition refEntityObject = containingProject.DeserializationTempData.EntityPerFullName.GetValue(refEntityName);
				if (refEntityObject == null)
				{
					throw new XmlException(
						string.Format("In the typed list, the entity '{0}' with alias '{1}' wasn't found in the project.",
						              refEntityName, this.Alias));
				}
				_representedEntity = refEntityObject;
				// Rebinds only after the entity is known, so the entity events are attached to the
				// new entity.
				this.BindEvents();
			}
			catch(Exception ex)
			{
				// Every failure, including the XmlException above, is wrapped with the element's
				// source info from the reader.
				throw new XmlReadException(ex, xsi);
			}
			finally
			{
				_deserializing = false;
			}
		}


		/// <summary>
		/// Swaps the validator assigned here with the one specified. This call is made when the typed list this alias object is in gets deserialized,
		/// as the validator is root dependant.
		/// </summary>
		/// <param name="validator"></param>
		internal void SetAliasValidator(IValidator<string> validator)
		{
			// This acts on the current _alias member. DeserializeFromReader creates a new one, so
			// calling this before it would lose the validator.
			_alias.ValidatorToUse = validator;
		}


		/// <summary>
		/// Marks the element as changed.
		/// </summary>
		/// <param name="typeOfChange">Type of change.</param>
		private void MarkElementAsChanged(EntityAliasChangeType typeOfChange)
		{
			// Suppresses all change notifications while DeserializeFromReader is running.
			if(_deserializing)
			{
				return;
			}
			EntityAliasChanged.RaiseEvent(this, new ElementChangedEventArgs<EntityAliasChangeType, EntityAlias>(typeOfChange, this));
			this.HasBeenChanged.RaiseEvent(this);
			// An alias change alters both Alias and the displayed text. An entity change alters
			// only the displayed text, because the alias is unchanged.
			switch(typeOfChange)
			{
				case EntityAliasChangeType.Alias:
					PropertyChanged.RaiseEvent(this, "Alias");
					PropertyChanged.RaiseEvent(this, "TextualRepresentation");
					break;
				case EntityAliasChangeType.AliassedEntity:
					PropertyChanged.RaiseEvent(this, "TextualRepresentation");
					break;
			}
		}


		/// <summary>
		/// Gets the textual representation of this entityAlias
		/// </summary>
		/// <returns></returns>
		private string GetTextualRepresentation()
		{
			string toReturn = this.Alias;
			// An empty or null alias falls back to the entity's full name, so _representedEntity
			// must be set before this is read.
			if(string.IsNullOrEmpty(toReturn))
			{
				toReturn = _representedEntity.FullName;
			}
			return toReturn;
		}


		/// <summary>
		/// Initializes the members of this object.
		/// </summary>
		/// <param name="aliassedEntity"></param>
		/// <param name="alias"></param>
		private void InitClass(EntityDefinition aliassedEntity, string alias)
		{
			// Must exist before _alias is created, because the member logs its validation errors
			// into this container.
			_loggedErrors = new ErrorContainer("This EntityAlias has some invalid properties");
			_alias = new ValidatableMember<string, EntityAliasChangeType>(
				"Alias",
				EntityAliasChangeType.Alias,
				_loggedErrors,
				alias);
			_representedEntity = aliassedEntity;
			_editableObjectContainer = new EditableObjectDataContainer(this);
			// Subscribes to entity events only when an entity was given. The internal constructor
			// leaves it null until DeserializeFromReader assigns one.
			this.BindEvents();
		}


		/// <summary>
		/// Binds the events, if they're not bound yet.
		/// </summary>
		internal void BindEvents()
		{
			// The flag stops a second call from adding the handlers twice, which would raise every
			// change twice.
			if(!_eventsBound)
			{
				_alias.ValueChanged += new EventHandler<MemberChangedEventArgs<EntityAliasChangeType, string>>(_alias_ValueChanged);
				if(_representedEntity != null)
				{
					_representedEntity.GroupableModelElementChanged += new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(_representedEntity_GroupableModelElementChanged);
					_representedEntity.HasBeenRemoved += new MemberValueElementRemovedHandler(_representedEntity_ElementRemoved);
				}
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds the events.
		/// </summary>
		internal void UnbindEvents()
		{
			if(_eventsBound)
			{
				_alias.ValueChanged -= new EventHandler<MemberChangedEventArgs<EntityAliasChangeType, string>>(_alias_ValueChanged);
				if(_representedEntity != null)
				{
					_representedEntity.GroupableModelElementChanged -= new EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(_representedEntity_GroupableModelElementChanged);
					_representedEntity.HasBeenRemoved -= new MemberValueElementRemovedHandler(_representedEntity_ElementRemoved);
				}
				_eventsBound = false;
			}
		}


		#region Event handlers and Definitions
		/// <summary>
		/// Handles the event raised if the represented entity has been removed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void _representedEntity_ElementRemoved(object sender, EventArgs e)
		{
			// Removing the aliased entity is reported as removing this alias.
			this.HasBeenRemoved.RaiseEvent(this);
		}


		/// <summary>
		/// Handles the event raised when the member _alias's value changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _alias_ValueChanged(object sender, MemberChangedEventArgs<EntityAliasChangeType, string> e)
		{
			this.MarkElementAsChanged(EntityAliasChangeType.Alias);
		}


		/// <summary>
		/// Handles the event of the _representedEntity member: GroupableModelElementChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _representedEntity_GroupableModelElementChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// a name change is propagated down to us too.
			switch(e.TypeOfChange)
			{
				// Only these change types reach this alias as an entity change; other changes to
				// the entity are ignored.
				case GroupableModelElementChangeType.Name:
				case GroupableModelElementChangeType.GroupName:
				case GroupableModelElementChangeType.InheritanceHierarchy:
					this.MarkElementAsChanged(EntityAliasChangeType.AliassedEntity);
					break;
			}
		}
		#endregion

		#region IDataErrorInfo Members
		/// <summary>
		/// Gets a message that describes any validation errors for this object.
		/// </summary>
		/// <returns>The validation error on the object level</returns>
		public string Error
		{
			get { return _loggedErrors.Error; }
		}


		/// <summary>
		/// Gets the <see cref="System.String"/> with the specified column name.
		/// </summary>
		/// <value></value>
		public string this[string columnName]
		{
			get { return _loggedErrors[columnName]; }
		}
		#endregion

		#region IEditableObject Members
		/// <summary>
		/// Prepares the object for editing.
		/// </summary>
		public void BeginEdit()
		{
			_editableObjectContainer.BeginEdit();
		}
		/// <summary>
		/// Cancels the edit.
		/// </summary>
		public void CancelEdit()
		{
			_editableObjectContainer.CancelEdit();
		}


		/// <summary>
		/// Ends the edit.
		/// </summary>
		public void EndEdit()
		{
			_editableObjectContainer.EndEdit();
		}
		#endregion


		/// <summary>
		/// Gets / sets the alias
		/// </summary>
		public string Alias
		{
			get { return _alias.MemberValue; }
			set { _alias.MemberValue = value; }
		}


		/// <summary>
		/// Gets the aliassed entity for this alias
		/// </summary>
		public EntityDefinition AliassedEntity
		{
			get { return _representedEntity; }
		}


		/// <summary>
		/// Gets the textual representation
		/// </summary>
		public string TextualRepresentation
		{
			get { return this.GetTextualRepresentation(); }
		}


		/// <summary>
		/// Gets the name of the entity as specified in the project.
		/// </summary>
		/// <value>The name of the entity.</value>
		public string EntityName 
		{ 
			get
			{
				return _representedEntity.FullName;
			}
		}


		/// <summary>
		/// Gets the name for output used by the CodeGenerator.
		/// </summary>
		/// <value>The name for output.</value>
		public string NameForOutput 
		{ 
			get
			{
				// Dots are not kept in the generated name. For example, "Sales.Customer" becomes
				// "Sales_Customer".
				return this.TextualRepresentation.Replace(".", "_");
			}
		}
	}
}
