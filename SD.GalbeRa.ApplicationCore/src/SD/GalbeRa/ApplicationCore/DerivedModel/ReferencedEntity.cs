using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Class which references an entity and has a path. This class is used to denote an entity and a path from a derived model 
	/// element to it, either by using a navigator, fieldcorecollection or multiple navigators.
	/// </summary>
	public class ReferencedEntity : INotifyAsChanged, INotifyAsRemoved
	{
		#region Class Members
		private EntityDefinition   _entity;
		private SourceNavigatorPath _path;
		private bool _eventsBound;
		private Navigator _lastNavigatorCached;
		#endregion



		#region Events
		/// <summary>
		/// Fired when the element referred to by this instance is subject to be changed (contents changed)
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;


		/// <summary>
		/// Fired when the element referred to by this instance is subject to be removed from the project
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;


		/// <summary>
		/// Fired when the referenced entity has changed, e.g. its properties or when the referenced entity itself is replaced.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, EntityDefinition>> EntityChanged;


		/// <summary>
		/// Fired when a string property of a referenced entity has changed, can be the name, codename or code link name.
		/// </summary>
		public event EventHandler<MemberChangedEventArgs<GroupableModelElementChangeType, string>> ContainedStringPropertyChanged;

		#endregion


		#region Class Constructors
		/// <summary>
		/// CTor, entity is set.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public ReferencedEntity(EntityDefinition entity) : this(entity, null)
		{
		}


		/// <summary>
		/// CTor, entity is set, path is set. 
		/// </summary>
		/// <param name="entity">Entity to set</param>
		/// <param name="pathElements">Path elements to build new path from. Can be null.</param>
		public ReferencedEntity(EntityDefinition entity, IEnumerable<Navigator> pathElements)
		{
			ArgumentVerifier.CantBeNull(entity, "entity");
			_entity = entity;
			_path = new SourceNavigatorPath(pathElements);
			// Cached so that the navigator whose name events are subscribed can later be
			// unsubscribed, even after the path has changed.
			_lastNavigatorCached = this.LastNavigator;
		}


		/// <summary>
		/// CTor, used for deserialization.
		/// </summary>
		internal ReferencedEntity()
		{
		}
		#endregion


		#region Public Methods
		/// <summary>
		/// Gets the first identifying field, ordered by the default ordering of the fields. Returns null if there are no identifying fields. 
		/// </summary>
		/// <returns></returns>
		public IFieldElementCore GetFirstIdentifyingField()
		{
			// Null when the entity has no identifying fields.
			return this.Entity.IdentifyingFields.ApplyFieldOrdering().FirstOrDefault();
		}


		/// <summary>
		/// Clone implementation
		/// </summary>
		/// <returns></returns>
		public ReferencedEntity Clone()
		{
			// Builds a fresh path from the same navigators; the clone starts with no events bound.
			return new ReferencedEntity(_entity, _path.PathElements);
		}


		/// <summary>
		/// Returns a nice description of this instance, which can be used for e.g. reporting purposes
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.Path.IsEmpty ? this.Entity.FullName : string.Format("{0} ({1})", this.Entity.FullName, this.Path);
		}


		/// <summary>
		/// Binds the events to the entity and the path. 
		/// </summary>
		public void BindEvents()
		{
			// The flag keeps handlers from being attached twice to the entity, the path and the
			// cached navigator.
			if(_eventsBound)
			{
				return;
			}
			_entity.GroupableModelElementChanged += _entity_GroupableModelElementChanged;
			_entity.HasBeenRemoved += _entity_HasBeenRemoved;
			_entity.ContainedStringPropertyChanged += _entity_ContainedStringPropertyChanged;

			_path.HasBeenRemoved += _path_HasBeenRemoved;
			_path.HasBeenChanged += _path_HasBeenChanged;
			// The path subscribes to its own elements only through this call; the handlers above
			// just forward its events.
			_path.BindEvents();

			if(_lastNavigatorCached != null)
			{
				_lastNavigatorCached.ContainedStringPropertyChanged += _lastNavigatorCached_ContainedStringPropertyChanged;
			}
			
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds all events
		/// </summary>
		public void UnbindEvents()
		{
			if(!_eventsBound)
			{
				return;
			}
			_entity.GroupableModelElementChanged -= _entity_GroupableModelElementChanged;
			_entity.HasBeenRemoved -= _entity_HasBeenRemoved;
			_entity.ContainedStringPropertyChanged -= _entity_ContainedStringPropertyChanged;

			_path.HasBeenRemoved -= _path_HasBeenRemoved;
			_path.HasBeenChanged -= _path_HasBeenChanged;
			_path.UnbindEvents();

			if(_lastNavigatorCached != null)
			{
				_lastNavigatorCached.ContainedStringPropertyChanged -= _lastNavigatorCached_ContainedStringPropertyChanged;
			}

			_eventsBound = false;
		}


		/// <summary>
		/// Serializes the current state of this instance into the writer of the serializer. 
		/// If startElementName is supplied with a non-empty, non-null name, it will be serialized 
		/// as a start element around the data of this instance.
		/// Entity is serialized as an attribute named 'Entity', the path is serialized by the path itself. 
		/// </summary>
		/// <param name="serializer">Serializer which serializes and keeps track of serialized identifiable elements for referral.</param>
		/// <param name="startElementName">Start element name of the element which is to be created for this ReferencedEntity instance.
		/// If null or string.Empty, no start element will be serialized</param>
		public void SerializeToWriter(ISerializer serializer, string startElementName)
		{
			if(!string.IsNullOrEmpty(startElementName))
			{
				serializer.Writer.WriteStartElement(startElementName);
			}

			// entity
			serializer.Writer.WriteAttributeString("Entity", _entity.FullNameForXml);

			// source navigator path
			_path.SerializeToWriter(serializer);

			// The same test as when opening, so an end element is written only when a start
			// element was.
			if(!string.IsNullOrEmpty(startElementName))
			{
				serializer.Writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="obj"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="obj">An object to compare with this object.</param>
		public override bool Equals(object obj)
		{
			var otherInstance = obj as ReferencedEntity;
			if(otherInstance == null)
			{
				return false;
			}
			// Entities compare by reference and paths by their element sequence.
			return (this.Entity == otherInstance.Entity) && (this.Path.Equals(otherInstance.Path));
		}


		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return this.Entity.GetHashCode() ^ this.Path.GetHashCode();
		}
		#endregion
		

		#region Internal methods
		/// <summary>
		/// Deserializes the current node of the reader into this instance. This means that the full entity name and the path of a ReferencedEntity
		/// is read from the reader and applied to this instance. 
		/// </summary>
		/// <param name="reader">Reader to read from</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedEntity">The parent referenced entity.</param>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject, ReferencedEntity parentReferencedEntity)
		{
			// Captured before reading so a failure can be reported at this element's position.
			var sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
			try
			{
				string fullEntityName = reader.GetOptionalAttribute("Entity", s => s, string.Empty);
				var parentEntity = parentReferencedEntity == null ? null : parentReferencedEntity.Entity;
				// No Entity attribute means the parent's entity is inherited; a name that isn't
				// found leaves _entity null and only warns.
				_entity = string.IsNullOrEmpty(fullEntityName) ? parentEntity : containingProject.DeserializationTempData.EntityPerFullName.GetValue(fullEntityName);
				if(_entity == null)
				{
					// not found, warn. Leave _entity empty.
					var msg = new WarningMessage("ReferencedEntity.DeserializeFromReader", "DZ0028",
						false, "Entity '{0}' wasn't found in the project. Ignored.", fullEntityName);
					MessageManagerSingleton.GetInstance().DispatchMessage(msg);
				}
				_path = new SourceNavigatorPath();
				// The path borrows from the parent only when the entity was inherited too, keeping
				// entity and path from the same source.
				_path.DeserializeFromReader(reader, containingProject, parentReferencedEntity, string.IsNullOrEmpty(fullEntityName));
				_lastNavigatorCached = this.LastNavigator;
			}
			catch(XmlReadException)
			{
				// Rethrown as is so an already wrapped exception keeps its original source
				// position instead of being wrapped again.
				throw;
			}
			catch(Exception ex)
			{
				// Every other failure is wrapped with the position captured at the start.
				throw new XmlReadException(ex, sourceInfo);
			}
		}
		#endregion
		
		
		#region Event handlers
		private void _path_HasBeenChanged(object sender, EventArgs e)
		{
			// The last navigator can change with the path, so the name subscription moves from the
			// old navigator to the new one before the change is passed on.
			if(_lastNavigatorCached != this.LastNavigator)
			{
				if(_lastNavigatorCached != null)
				{
					_lastNavigatorCached.ContainedStringPropertyChanged -= _lastNavigatorCached_ContainedStringPropertyChanged;
				}
				_lastNavigatorCached = this.LastNavigator;
				if(_lastNavigatorCached != null)
				{
					_lastNavigatorCached.ContainedStringPropertyChanged += _lastNavigatorCached_ContainedStringPropertyChanged;
				}
			}
			HasBeenChanged.RaiseEvent(this);
		}
		
		
		private void _path_HasBeenRemoved(object sender, EventArgs e)
		{
			HasBeenRemoved.RaiseEvent(this);
		}


		private void _entity_HasBeenRemoved(object sender, EventArgs e)
		{
			HasBeenRemoved.RaiseEvent(this);
		}


		private void _entity_ContainedStringPropertyChanged(object sender, MemberChangedEventArgs<GroupableModelElementChangeType, string> e)
		{
			// Only name changes are forwarded; other string changes of the entity are dropped.
			if(e.TypeOfChange == GroupableModelElementChangeType.Name)
			{
				this.ContainedStringPropertyChanged.RaiseEvent(sender, e);
			}
		}
		
		
		private void _lastNavigatorCached_ContainedStringPropertyChanged(object sender, MemberChangedEventArgs<NavigatorChangeType, string> e)
		{
			var localCopy = _lastNavigatorCached;
			if(localCopy != null)
			{
				// The navigator's change is passed on as a Navigators change of the entity, so
				// listeners handle a single argument type.
				this.ContainedStringPropertyChanged.RaiseEvent(sender, new MemberChangedEventArgs<GroupableModelElementChangeType, string>(GroupableModelElementChangeType.Navigators, e.OriginalValue, e.NewValue));
			}
		}


		private void _entity_GroupableModelElementChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// InvolvedElement becomes null in the forwarded args when it is not an
			// EntityDefinition.
			EntityChanged.RaiseEvent(this, new ElementChangedEventArgs<GroupableModelElementChangeType, EntityDefinition>(e.TypeOfChange, e.InvolvedElement as EntityDefinition));
			HasBeenChanged.RaiseEvent(this);
		}
		#endregion
		

		#region Properties

		/// <summary>
		/// Gets the entity.
		/// </summary>
		public EntityDefinition Entity
		{
			get { return _entity; }
		}


		/// <summary>
		/// Gets the path.
		/// </summary>
		public SourceNavigatorPath Path
		{
			get { return _path; }
		}


		/// <summary>
		/// Gets the last navigator, or null if the path is empty.
		/// </summary>
		public Navigator LastNavigator
		{
			// Null on an empty path, which the cached navigator handling relies on to skip
			// subscription.
			get { return this.Path.IsEmpty ? null : this.Path.PathElements.Last(); }
		}
		#endregion
	}
}
