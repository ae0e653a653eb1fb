using System;
using System.Collections;

namespace BRINENOR.GalbeRa.ApplicationCore.TypedViews
{
	/// <summary>
	/// Collection class for TypedViewFieldDefinition objects.
	/// </summary>
	[Serializable()]
	public class TypedViewFieldsCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Every field added or inserted here gets this typed view as its ContainingTypedView.
		/// </summary>
		private TypedViewDefinition _containingTypedView;
		
		/// <summary>Hashtable which maps IDBViewField objects to TypedViewFieldDefinition objects.</summary>
		private Hashtable _dbFieldToTypedViewField;


		/// <summary>CTor</summary>
		public TypedViewFieldsCollection(TypedViewDefinition containingTypedView)
		{
			_containingTypedView = containingTypedView;
			_dbFieldToTypedViewField = new Hashtable();
		}


		/// <summary>Resets contents which are build to rapidly find out if a field is in the collection.</summary>
		internal void ResetInternalStructures()
		{
			// Only the index is cleared, the list keeps its fields; GetByMappedField returns null
			// and Add no longer sees duplicates until entries are readded via
			// ReaddFieldFieldRelation.
			_dbFieldToTypedViewField.Clear();
		}


		/// <summary>
		/// To readd a typedviewfield to the collection, after it has been removed. 
		/// </summary>
		/// <param name="dbField">The IDBViewField object by which the typedviewfield is mapped onto the view</param>
		/// <param name="typedViewField">The typedviewfield readded</param>
		internal void ReaddFieldFieldRelation(Pro.DBDriverCore.IDBViewField dbField, TypedViewFieldDefinition typedViewField)
		{
			// Hashtable.Add throws ArgumentException if dbField is already a key, so readd only
			// fields whose entry is absent, for example after ResetInternalStructures.
			_dbFieldToTypedViewField.Add(dbField, typedViewField);
		}



		/// <summary>
		/// Add a new typed view field to the collection
		/// </summary>
		/// <param name="fieldToAdd">TypedViewField to add</param>
		/// <returns>the index in the list</returns>
		internal int Add(TypedViewFieldDefinition fieldToAdd)
		{
			// A duplicate mapped field is not added a second time; the index of the field already
			// mapped on it is returned, and fieldToAdd's ContainingTypedView is left unchanged.
			if(_dbFieldToTypedViewField.ContainsKey(fieldToAdd.MappedField))
			{
				// already in.
				return List.IndexOf(_dbFieldToTypedViewField[fieldToAdd.MappedField]);
			}
			// Ownership is set before the field enters the index and the list.
			fieldToAdd.ContainingTypedView = _containingTypedView;
			_dbFieldToTypedViewField.Add(fieldToAdd.MappedField, fieldToAdd);
			return List.Add(fieldToAdd);
		}
		

		
		/// <summary>
		/// Insert a new field into the list at position index
		/// </summary>
		/// <param name="index">the index where the field has to go</param>
		/// <param name="fieldToAdd">the field to add to the list</param>
		internal void Insert(int index, TypedViewFieldDefinition fieldToAdd)
		{
			// Unlike Add there is no duplicate check: the list insert happens first, so if
			// MappedField is already a key the Hashtable.Add below throws and leaves the field in
			// the list but not in the index.
			fieldToAdd.ContainingTypedView = _containingTypedView;
			List.Insert(index, fieldToAdd);
			_dbFieldToTypedViewField.Add(fieldToAdd.MappedField, fieldToAdd);
		}

		
		/// <summary>
		/// Gets the TypedViewField in the collection which is mapped onto the IDBViewField instance specified by mappedField. 
		/// </summary>
		/// <param name="mappedField">The IDBViewField object the TypedViewField should be found in</param>
		/// <returns>Found TypedViewField or a null reference</returns>
		public TypedViewFieldDefinition GetByMappedField(Pro.DBDriverCore.IDBViewField mappedField)
		{
			// Returns null both for an unknown field and after ResetInternalStructures has emptied
			// the index.
			if(_dbFieldToTypedViewField.ContainsKey(mappedField))
			{
				return (TypedViewFieldDefinition)_dbFieldToTypedViewField[mappedField];
			}
			return null;
		}


		/// <summary>
		/// Remove a field from this collection
		/// </summary>
		/// <param name="fieldToRemove">field to remove</param>
		internal void Remove(TypedViewFieldDefinition fieldToRemove)
		{
			// The field is detached from its typed view first, and is removed by its MappedField
			// key from the index even if it was not in the list.
			fieldToRemove.ContainingTypedView = null;
			List.Remove(fieldToRemove);
			_dbFieldToTypedViewField.Remove(fieldToRemove.MappedField);
		}


		/// <summary>
		/// Returns the index in the internal list of the field passed in.
		/// </summary>
		/// <param name="field">field to search for</param>
		/// <returns>index of the field in the list</returns>
		public int IndexOf(TypedViewFieldDefinition field)
		{
			return List.IndexOf(field);
		}


		/// <summary>
		/// Keeps the index in sync when the list is cleared.
		/// </summary>
		protected override void OnClearComplete()
		{
			_dbFieldToTypedViewField.Clear();
		}


		/// <summary>
		/// Keeps the index in sync when a field is removed from the list.
		/// </summary>
		/// <param name="index">index the field was at</param>
		/// <param name="value">the field removed</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			TypedViewFieldDefinition field = (TypedViewFieldDefinition)value;
			if(_dbFieldToTypedViewField[field.MappedField] == value)
			{
				_dbFieldToTypedViewField.Remove(field.MappedField);
			}
		}
		
		#region Class Properties

		/// <summary>Gets / sets typedview this collection is part of</summary>
		public TypedViewDefinition ContainingTypedView
		{
			get {return _containingTypedView;}
			set {_containingTypedView = value;}
		}
		
		/// <summary>
		/// Gets an TypedViewFieldDefinition object from the list
		/// </summary>
		/// <param name="index">index of field to get</param>
		/// <returns>Found TypedViewFieldDeginitionObject</returns>
		public TypedViewFieldDefinition this[int index] 
		{ 
			get 
			{ 
				return (TypedViewFieldDefinition)List[index];
			} 
		}
		#endregion
	}
}
