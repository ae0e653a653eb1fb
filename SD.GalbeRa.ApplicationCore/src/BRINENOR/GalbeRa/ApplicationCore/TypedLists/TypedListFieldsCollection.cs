using System;
using System.Collections;
using System.ComponentModel;

namespace BRINENOR.GalbeRa.ApplicationCore.TypedLists
{
	/// <summary>
	/// Collection class which stores TypedListFieldDefinition objects.
	/// </summary>
	[Serializable()]
	public class TypedListFieldsCollection : System.Collections.CollectionBase, System.ComponentModel.IBindingList,
		System.Collections.IList, System.Collections.ICollection, System.Runtime.Serialization.ISerializable
	{
		/// <summary>Occurs when the list has been changed</summary>
		public event System.ComponentModel.ListChangedEventHandler	ListChanged;
		/// <summary>
		/// Back-reference to the owning typed list; Add, Remove, MoveUp and MoveDown call into it,
		/// so it must be set before any of them run.
		/// </summary>
		private TypedListDefinition		_containingTypedList;
		/// <summary>Array holding _contents. Only used during deserialization.</summary>
		[NonSerialized()]
		private ArrayList _contents = null;


		/// <summary>
		/// <see cref="TypedListFieldsCollection"/> constructor.
		/// </summary>
		/// <param name="containingTypedList">The TypedListDefinition instance which contains this collection.</param>
		public TypedListFieldsCollection(TypedListDefinition containingTypedList)
		{
			_containingTypedList = containingTypedList;
		}



		/// <summary>
		/// Private CTor. For deserialization purposes
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streamingcontext</param>
		private TypedListFieldsCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The deserialization constructor only restores the stored items into _contents;
			// PostDeserializationLogic must run afterwards to put them into the list, otherwise
			// the collection stays empty.
			_containingTypedList = (TypedListDefinition)GeneralUtils.InfoGetValue(info, "_containingTypedList", typeof(TypedListDefinition));
			// "Innerlist" is the key GetObjectData writes, so data saved by this class is found
			// here first.
			_contents = (System.Collections.ArrayList)GeneralUtils.InfoGetValue(info, "Innerlist", typeof(System.Collections.ArrayList));
			// A null result means the data was not written under "Innerlist", so the
			// CollectionBase field name is tried as a fallback.
			if(_contents==null)	// test with framework 2.0
			{
				// arraylist list of collection object
				_contents = (System.Collections.ArrayList)GeneralUtils.InfoGetValue(info, "CollectionBase+list", typeof(System.Collections.ArrayList));
			}
		}


		/// <summary>
		/// Implements custom actions to perform after deserialization.
		/// </summary>
		internal void PostDeserializationLogic()
		{
			// here we add all serialized items to the list.
			if(_contents!=null)
			{
				// Adding through base.List skips this class's Add, so items are not re-linked, no
				// ListChanged fires and the typed list is not marked as changed while it is being
				// restored.
				foreach(object fieldToAdd in _contents)
				{
					base.List.Add(fieldToAdd);
				}
			}
		}


		
		/// <summary>
		/// Implements the GetObjectData function of ISerializable.
		/// </summary>
		/// <param name="info">Serialization info object</param>
		/// <param name="context">streaming context</param>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The key names written here must match the ones read in the deserialization
			// constructor.
			info.AddValue("_containingTypedList", _containingTypedList);
			// The inner list is written as one ArrayList under "Innerlist", which the
			// deserialization constructor reads back.
			info.AddValue("Innerlist", base.InnerList, typeof(System.Collections.ArrayList));
		}


		/// <summary>
		/// Add an existing field to our collection, link it to the TypedListDefinition which references us.
		/// </summary>
		/// <param name="fieldToAdd">Field to Add</param>
		/// <returns>the index to newly added item</returns>
		internal int Add(TypedListFieldDefinition fieldToAdd)
		{
			// The field is linked to this typed list before insertion, so it always refers to the
			// list that owns it.
			fieldToAdd.ContainingTypedList = _containingTypedList;
			// The typed list is marked as changed before the item is inserted; if the insert
			// throws, the mark has already been made.
			_containingTypedList.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListFields);
			int indexOfNewField = base.List.Add(fieldToAdd);
			// ItemAdded is raised with the index returned by the insert, so bound views receive
			// the field's actual position.
			this.OnListChanged(indexOfNewField, ListChangedType.ItemAdded);
			return indexOfNewField;
		}


		/// <summary>
		/// Fires the ListChanged event, with the param typeOfChange
		/// </summary>
		/// <param name="newIndex">the new index</param>
		/// <param name="typeOfChange">The type of change.</param>
		public void OnListChanged(int newIndex, ListChangedType typeOfChange)
		{
			// Without subscribers ListChanged is null, so this check prevents a
			// NullReferenceException.
			if(this.ListChanged!=null)
			{
				this.ListChanged(this, new ListChangedEventArgs(typeOfChange, newIndex));
			}
		}


		/// <summary>
		/// Fires the ListChanged event, with the param typeOfChange
		/// </summary>
		/// <param name="oldIndex">the old index</param>
		/// <param name="newIndex">the new index</param>
		/// <param name="typeOfChange">The type of change.</param>
		public void OnListChanged(int oldIndex, int newIndex, ListChangedType typeOfChange)
		{
			if(this.ListChanged!=null)
			{
				// ListChangedEventArgs takes the new index before the old one, which is the
				// reverse of this method's parameter order.
				this.ListChanged(this, new ListChangedEventArgs(typeOfChange, newIndex, oldIndex));
			}
		}


		/// <summary>
		/// Searches for a field inside the collection of fields with field and entityAlias as specified
		/// </summary>
		/// <param name="entityField">Field to look for.</param>
		/// <param name="alias">Alias to look for</param>
		/// <returns>null if not found, otherwise an TypedListFieldDefinition object</returns>
		public TypedListFieldDefinition GetByEntityFieldEntityAlias(BRINENOR.GalbeRa.ApplicationCore.Entities.EntityFieldDefinition entityField, EntityAlias alias)
		{
			// loop through our collection to see if we can find the begin for that
			// entity in this collection.
			foreach(TypedListFieldDefinition field in this.List)
			{
				// Alias and field are both compared by reference, so one entity field used under
				// two aliases yields two separate typed list fields.
				if(field.AliasOfEntity==alias)
				{
					if(field.Field==entityField)
					{
						return field;
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Moves the field at index up 1.
		/// </summary>
		/// <param name="index">Index of the field to move.</param>
		public void MoveUp(int index)
		{
			// Index 0 cannot move up and out-of-range indexes are ignored, so this method never
			// throws on a bad index. Example: with 3 fields, only indexes 1 and 2 move.
			if((index <= 0) ||(index >= this.List.Count))
			{
				// nothing to do. either field can't be moved up because it's at the first position
				// now, or field can't be moved up because the index parameter is out of range.
				return;
			}
			// The item is read before RemoveAt so it can be reinserted one position earlier;
			// swapping these two steps would lose the reference.
			TypedListFieldDefinition field = this[index];
			this.List.RemoveAt(index);
			this.List.Insert(index-1, field);
			// One ItemMoved notice is raised for the remove and insert pair, so bound views see a
			// single move instead of a delete followed by an add.
			this.OnListChanged(index, index-1, ListChangedType.ItemMoved);
			_containingTypedList.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListFields);
			// A move only changes the order of the fields, but the designer still has to redraw
			// them, so a redraw is requested in addition to the change mark.
			_containingTypedList.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListFields);
		}


		/// <summary>
		/// Moves the field at index down 1.
		/// </summary>
		/// <param name="index">Index of the field to move down.</param>
		public void MoveDown(int index)
		{
			// The last index (Count-1) cannot move down; an empty list gives Count-1 = -1, so
			// every index is rejected.
			if((index >= this.List.Count-1) ||(index < 0))
			{
				// nothing to do. either field can't be moved down because it's at the end position
				// now, or field can't be moved down because the index parameter was out of range
				return;
			}
			TypedListFieldDefinition field = this[index];
			this.List.RemoveAt(index);
			this.List.Insert(index+1, field);
			// Example: moving index 1 in a list of 3 places the field at index 2 and reports the
			// move as old 1, new 2.
			this.OnListChanged(index, index+1, ListChangedType.ItemMoved);
			_containingTypedList.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListFields);
			_containingTypedList.MarkTypedListRequiresRedraw(ObjectChangeType.TypedListFields);
		}


		/// <summary>
		/// Returns the index of the field in this collection.
		/// </summary>
		/// <param name="field">Field which index has to be returned.</param>
		/// <returns>An index if the field was in this collection, otherwise -1.</returns>
		public int IndexOf(TypedListFieldDefinition field)
		{
			return base.List.IndexOf(field);
		}

		
		/// <summary>
		/// Removes the passed in field from our collection.
		/// </summary>
		/// <param name="fieldToRemove">Field to remove.</param>
		internal void Remove(TypedListFieldDefinition fieldToRemove)
		{
			// remove our link to the typed list
			fieldToRemove.ContainingTypedList = null;
			// The link is cleared before the membership check, so a field that is not in this
			// collection still loses its ContainingTypedList.
			int index = this.IndexOf(fieldToRemove);
			if(index < 0)
			{
				return;
			}
			base.List.Remove(fieldToRemove);
			// The index is captured before the removal, because after Remove it no longer points
			// to the deleted field.
			this.OnListChanged(index, ListChangedType.ItemDeleted);
			_containingTypedList.MarkTypedListDefinitionAsChanged(ObjectChangeType.TypedListFields);
		}

		#region IBindingList Members

		/// <summary>
		/// not supported
		/// </summary>
		public void AddIndex(System.ComponentModel.PropertyDescriptor property)
		{
			// Sorting, searching, indexing and AddNew are not supported; the matching Supports and
			// Allow flags below report this so binders do not call these members.
			throw new Exception("The method or operation is not implemented.");
		}


		/// <summary>
		/// not supported
		/// </summary>
		public object AddNew()
		{
			throw new Exception("The method or operation is not implemented.");
		}


		/// <summary>
		/// yes
		/// </summary>
		public  bool AllowEdit
		{
			get	{ return true; }
		}


		/// <summary>
		/// no
		/// </summary>
		public  bool AllowNew
		{
			get	{ return false; }
		}


		/// <summary>
		/// no
		/// </summary>
		public bool AllowRemove
		{
			// AllowRemove is false, so bound grids cannot delete rows; removal only happens
			// through the internal Remove method.
			get	{ return false; }			
		}


		/// <summary>
		/// not supported
		/// </summary>
		public void ApplySort(System.ComponentModel.PropertyDescriptor property, ListSortDirection direction)
		{
			throw new Exception("The method or operation is not implemented.");
		}


		/// <summary>
		/// not supported
		/// </summary>
		public int Find(System.ComponentModel.PropertyDescriptor property, object key)
		{
			throw new Exception("The method or operation is not implemented.");
		}

	
		/// <summary>
		/// Always false.
		/// </summary>
		public bool IsSorted
		{
			get	{ return false; }
		}


		/// <summary>
		/// not supported
		/// </summary>
		public void RemoveIndex(System.ComponentModel.PropertyDescriptor property)
		{
			throw new Exception("The method or operation is not implemented.");
		}


		/// <summary>
		/// not supported
		/// </summary>
		public void RemoveSort()
		{
			throw new Exception("The method or operation is not implemented.");
		}


		/// <summary>
		/// ascending
		/// </summary>
		public ListSortDirection SortDirection
		{
			get	{ return ListSortDirection.Ascending; }
		}


		/// <summary>
		/// null (n/a)
		/// </summary>
		public PropertyDescriptor SortProperty
		{
			get	{ return null; }
		}


		/// <summary>
		/// always true
		/// </summary>
		public bool SupportsChangeNotification
		{
			// Add, Remove, MoveUp and MoveDown raise ListChanged; edits made inside a field raise
			// nothing here.
			get     { return true; }
		}


		/// <summary>
		/// Always false.
		/// </summary>
		public bool SupportsSearching
		{
			get	{ return false; }
		}


		/// <summary>
		/// Always false.
		/// </summary>
		public bool SupportsSorting
		{
			get	{ return false; }
		}

		#endregion


		#region Class Property Declarations
		/// <summary>
		/// A Reference to the TypedListDefinition containing this collection.
		/// </summary>
		public TypedListDefinition ContainingTypedList
		{
			get	{ return _containingTypedList;}
			set	{ _containingTypedList = value;}
		}


		/// <summary>
		/// Returns the item contained in this collection at the specified index.
		/// </summary>
		public TypedListFieldDefinition this[int index] 
		{
			// This is a read-only typed indexer; it throws if the index is out of range or if the
			// item is not a TypedListFieldDefinition.
			get	{ return (TypedListFieldDefinition)base.List[index]; }
		}

		#endregion
	}
}
