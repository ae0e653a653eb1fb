using System;
using System.ComponentModel;
using System.Collections;

namespace BRINENOR.GalbeRa.ApplicationCore.Entities
{
	/// <summary>
	/// Collection class of <see cref="FieldOnRelatedFieldDefinition"/> objects.
	/// </summary>
	[Serializable()]
	public class FieldsOnRelatedFieldsCollection : CollectionBase, System.Runtime.Serialization.ISerializable, IBindingList
	{
		#region Events
		/// <summary>
		/// Event which is fired when the content of this collection has (possibly) changed and a refresh is needed
		/// of controls being show the contents of this collection.
		/// </summary>
		public event EventHandler ContentsChanged;
		public event ListChangedEventHandler ListChanged;
		#endregion

		#region Class Member Declarations
		/// <summary>
		/// The owner is not persisted. After deserialization it must be set again through
		/// ContainingEntity and then PostDeserializationLogic.
		/// </summary>
		[NonSerialized()]
		private EntityDefinition _containingEntity;
		#endregion

		/// <summary>Empty ctor. Inits all members to zero or null. Used by the serializer and when empty
		/// collections are required.</summary>
		public FieldsOnRelatedFieldsCollection()
		{
			_containingEntity = null;
			return;
		}

		/// <summary>
		/// Initialzies object with a specific fields containing entity. 
		/// </summary>
		/// <param name="containingEntity">
		/// The containing entity.
		/// </param>
		public FieldsOnRelatedFieldsCollection(EntityDefinition containingEntity)
		{
			_containingEntity = containingEntity;
		}


		/// <summary>CTor - Creates instance of the FieldsOnRelatedFieldsCollection, but deserializes itself using the
		/// datamembers passed in.</summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The serialization context.</param>
		public FieldsOnRelatedFieldsCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			_containingEntity = null;  // not serialized
			int amountFields = GeneralUtils.InfoGetInt32(info, "amountFields");
			for(int i = 0; i < amountFields; i++)
			{
				FieldOnRelatedFieldDefinition field = (FieldOnRelatedFieldDefinition)GeneralUtils.InfoGetValue(info, "field_"+i, typeof(FieldOnRelatedFieldDefinition));
				// Added through List directly, so no change handler or owner is wired here.
				// PostDeserializationLogic does that later.
				this.List.Add(field);
			}
			return;
		}


		/// <summary>
		/// Returns true if the given field is present in the collection.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <returns>True if present, false otherwise</returns>
		public bool Contains(FieldOnRelatedFieldDefinition field)
		{
			return this.List.Contains(field);
		}


		/// <summary>
		/// Called after deserialization, when the extended object is read. Wires the event handlers to the internal fields.
		/// </summary>
		internal void PostDeserializationLogic()
		{
			for(int i = 0; i < this.Count; i++)
			{
				FieldOnRelatedFieldDefinition field = ((FieldOnRelatedFieldDefinition)this.List[i]);
				// Must run once after deserialization. Running it again attaches the handler twice
				// and fires double change notifications.
				field.FieldOnRelatedFieldDefinitionChanged +=new EventHandler(field_FieldOnRelatedFieldDefinitionChanged);
				field.RewireRelatedFieldEvents();
				field.ContainingEntity = this._containingEntity;
			}
		}


		/// <summary>
		/// Implements ISerializable.GetObjectData.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int amountFields = this.Count;
			for(int i = 0; i < this.Count; i++)
			{
				info.AddValue("field_"+i, this.List[i], typeof(FieldOnRelatedFieldDefinition));
			}
			// The count is written after the items. The deserializing constructor reads by name,
			// so order does not matter, but the names "field_i" and "amountFields" must match.
			info.AddValue("amountFields", amountFields);
			return;
		}


		/// <summary>
		/// Mark contents as being changed. Will nevertheless be called when some other thing changes.
		/// </summary>
		public void MarkContentsAsChanged(ListChangedType changeType, int index)
		{
			// ListChanged is raised first for bound controls, then ContentsChanged for other
			// listeners.
			if(ListChanged != null)
				ListChanged(this, new ListChangedEventArgs(changeType, index));
			if(ContentsChanged != null)
			{
				ContentsChanged(this, new EventArgs());
			}
		}


		/// <summary>Adds the FieldOnRelatedFieldDefinition passed to the add to the current FieldsOnRelatedFieldsCollection</summary>
		/// <param name="value">FieldOnRelatedFieldDefinition to add to the list</param>
		/// <returns>index of the value added</returns>
		public int Add(FieldOnRelatedFieldDefinition value)
		{
			FieldOnRelatedFieldDefinition field = (value);
			// The handler is attached before the add. Remove and OnClear detach it, but the
			// indexer setter neither attaches nor detaches.
			field.FieldOnRelatedFieldDefinitionChanged +=new EventHandler(field_FieldOnRelatedFieldDefinitionChanged);
			int newIndex = this.List.Add(value);
			field.ContainingEntity = this._containingEntity;
			this.MarkContentsAsChanged(ListChangedType.ItemAdded, newIndex);
			
			return newIndex;
		}
		

		/// <summary>Removes the passed FieldOnRelatedFieldDefinition from the current collection</summary>
		/// <param name="obj">FieldOnRelatedFieldDefinition to remove</param>
		public void Remove(FieldOnRelatedFieldDefinition obj)
		{
			FieldOnRelatedFieldDefinition field = (obj);
			// The index is taken before removal, because ItemDeleted must report the position the
			// item had.
			int index = List.IndexOf(obj);
			// Unknown items are ignored. No event is raised and no handler is touched.
			if(index < 0)
				return;
			List.Remove(obj);
			field.FieldOnRelatedFieldDefinitionChanged -=new EventHandler(field_FieldOnRelatedFieldDefinitionChanged);
			this.MarkContentsAsChanged(ListChangedType.ItemDeleted, index);
		}


		/// <summary>Called before the collection is cleared.</summary>
		protected override void OnClear()
		{
			// unbind the event from the elements inside
			for(int i = 0; i < Count; i++)
			{
				FieldOnRelatedFieldDefinition field = (FieldOnRelatedFieldDefinition)(this.List[i]);
				field.FieldOnRelatedFieldDefinitionChanged -=new EventHandler(field_FieldOnRelatedFieldDefinitionChanged);
			}
			base.OnClear();
		}
		
		
		/// <summary>Called after the collection is cleared.</summary>
		protected override void OnClearComplete()
		{
			// mark contents as changed
			this.MarkContentsAsChanged(ListChangedType.Reset, 0);
			base.OnClearComplete();
		}

		
		/// <summary>
		/// Returns true if the collection contains an entry which has a RelatedField which is equal to the relatedField passed in
		/// </summary>
		/// <param name="relatedField">Field to check</param>
		public bool ContainsFieldMappedOnRelatedField(EntityFieldDefinition relatedField)
		{
			bool found = false;
			for(int i = 0; i < List.Count; i++)
			{
				FieldOnRelatedFieldDefinition fieldDef  = ((FieldOnRelatedFieldDefinition)List[i]);
				found = (fieldDef.RelatedField == relatedField);
				if(found)
					break;
			}
			return found;
		}

		/// <summary>
		/// Returns true if the collection contains an entry which has a RelationUsed member which is equal to the relation passed in. 
		/// </summary>
		/// <param name="relation">The relation that might be in the collection.</param>
		/// <returns></returns>
		public bool ContainsFieldUsingRelation(EntityRelation relation)
		{
			bool found = false;
			for(int i = 0; i < List.Count; i++)
			{
				FieldOnRelatedFieldDefinition fieldDef  = ((FieldOnRelatedFieldDefinition)List[i]);
				found = fieldDef.RelationUsed == relation;
				if(found)
				{
					break;
				}
			}
			return found;
		}
		

		/// <summary>
		/// Remove all FieldOnRelatedFieldDefinition objects from the collection which have a fields which are present in the
		/// entity passed in.
		/// </summary>
		/// <param name="entity">Entity with the fields to remove</param>
		public void RemoveFieldsMappedOnFieldsInEntity(EntityDefinition entity)
		{
			ArrayList fieldsToRemove = new ArrayList();
			for(int i = 0; i < List.Count; i++)
			{
				FieldOnRelatedFieldDefinition fieldDef  = ((FieldOnRelatedFieldDefinition)List[i]);
				// Throws if any entry's RelatedField is null.
				if(fieldDef.RelatedField.ContainingEntity == entity)
				{
					fieldsToRemove.Add(fieldDef);
				}
			}

			// Removal is done in a second pass, because removing while indexing forward over List
			// would skip items.
			foreach(FieldOnRelatedFieldDefinition field in fieldsToRemove)
			{
				this.Remove(field);
			}
		}


		/// <summary>
		/// Remove all FieldOnRelatedFieldDefinition objects from the collection which have the RelatedField object equal to the relatedField
		/// object passed in.
		/// </summary>
		/// <param name="relatedField">Field which has to be found in the RelatedField field</param>
		public void RemoveFieldsMappedOnRelatedField(EntityFieldDefinition relatedField)
		{
			ArrayList fieldsToRemove = new ArrayList();
			for(int i = 0; i < List.Count; i++)
			{
				FieldOnRelatedFieldDefinition fieldDef  = ((FieldOnRelatedFieldDefinition)List[i]);
				if(fieldDef.RelatedField == relatedField)
				{
					fieldsToRemove.Add(fieldDef);
				}
			}

			foreach(FieldOnRelatedFieldDefinition field in fieldsToRemove)
			{
				this.Remove(field);
			}
		}


		/// <summary>
		/// Remove all FieldOnRelatedFieldDefinition objects from the collection which have the RelationUsed field equal to the relation
		/// passed in. 
		/// </summary>
		/// <param name="relation">The entity relation that is in the list.</param>
		public void RemoveFieldsUsingRelation(EntityRelation relation)
		{
			ArrayList fieldsToRemove = new ArrayList();
			for(int i = 0; i < List.Count; i++)
			{
				FieldOnRelatedFieldDefinition fieldDef  = ((FieldOnRelatedFieldDefinition)List[i]);
				if(fieldDef.RelationUsed == relation)
				{
					fieldsToRemove.Add(fieldDef);
				}
			}

			foreach(FieldOnRelatedFieldDefinition field in fieldsToRemove)
			{
				this.Remove(field);
			}
		}


		/// <summary>
		/// Handles the event of a FieldOnRelatedFieldDefinition item
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void field_FieldOnRelatedFieldDefinitionChanged(object sender, System.EventArgs e)
		{
			// A change inside one item is reported as a full Reset, because the item's index is
			// not known here.
			MarkContentsAsChanged(ListChangedType.Reset, 0);
		}


		/// <summary>
		/// Method to determine if items that are child objects of this collection can be edited in a datagrid for example.
		/// </summary>
		public bool AllowEdit
		{
			get { return false; }
		}


		/// <summary>
		/// Method to return whether a new item can be added to the collection. Return false always since we don't support this.
		/// </summary>
		public bool AllowNew
		{
			get { return false; }
		}


		/// <summary>
		/// Method to return whether an item can be removed from the collection. Return false always since we don't support this.
		/// </summary>
		public bool AllowRemove
		{
			get { return false; }
		}


		/// <summary>
		/// Method to add a new index to search on. Not supported. Does nothing.
		/// </summary>
		/// <param name="property">
		/// The property.
		/// </param>
		public void AddIndex(System.ComponentModel.PropertyDescriptor property)
		{
		}


		/// <summary>
		/// Method to apply a sort. Not supported. Does nothing.
		/// </summary>
		/// <param name="property">
		/// The property.
		/// </param>
		/// <param name="direction">
		/// The direction.
		/// </param>
		public void ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
		{
		}


		/// <summary>
		/// The sortproperty
		/// </summary>
		public System.ComponentModel.PropertyDescriptor SortProperty
		{
			// Consistent with SupportsSorting being false, since sorting is never applied.
			get { return null; }
		}


		/// <summary>
		/// Method to find an item for the specified property. Will always return 0 since we don't support this feature.
		/// </summary>
		/// <param name="property">
		/// The property.
		/// </param>
		/// <param name="key">
		/// The key.
		/// </param>
		/// <returns>
		/// 0
		/// </returns>
		public int Find(System.ComponentModel.PropertyDescriptor property, object key)
		{
			// Returns 0, the first index, not -1, so a caller cannot tell "not found" from the
			// first item.
			return 0;
		}


		/// <summary>
		/// Method to return whether this collection supports the sort. Will always return false as we don't support this feature.
		/// </summary>
		public bool SupportsSorting
		{
			get { return false; }
		}


		/// <summary>
		/// Method to return whether this collection is sorted or not. Will always return false as we don't support this feature.
		/// </summary>
		public bool IsSorted
		{
			get { return false; }
		}


		/// <summary>
		/// Method to remove a sort. Does nothing.
		/// </summary>
		public void RemoveSort()
		{
		}


		/// <summary>
		/// Method to return whether the collection supports searching against specified properties. Will always return false since we don't support this feature.
		/// </summary>
		public bool SupportsSearching
		{
			get { return false; }
		}


		/// <summary>
		/// Method to return the current sort direction. Will always return ListSortDirection.Ascending since we don't support this feature.
		/// </summary>
		public System.ComponentModel.ListSortDirection SortDirection
		{
			get { return System.ComponentModel.ListSortDirection.Ascending; }
		}


		/// <summary>
		/// Returns null. AllowNew is false, so bound grids should not call it.
		/// </summary>
		public object AddNew()
		{
			return null;
		}

		/// <summary>
		/// Method to return whether the collection supports notifying the databound clients with changes.
		/// </summary>
		public bool SupportsChangeNotification
		{
			get { return true; }
		}


		/// <summary>
		/// Method to remove an index from the list of searchable columns. Does nothing since it's not supported.
		/// </summary>
		/// <param name="property">
		/// The property.
		/// </param>
		public void RemoveIndex(System.ComponentModel.PropertyDescriptor property)
		{
		}


		/// <summary>
		/// Item at the index specified in the collection.
		/// </summary>
		public FieldOnRelatedFieldDefinition this[int index]
		{
			get
			{
				return (FieldOnRelatedFieldDefinition)this.List[index];
			}
			set
			{
				// Replaces the item without moving the change handler, setting the owner or
				// raising ListChanged.
				this.List[index] = value;
			}
		}


		/// <summary>
		/// The containing entityobject of this collection.
		/// </summary>
		internal EntityDefinition ContainingEntity
		{
			set { _containingEntity = value;}
		}
	}
}
