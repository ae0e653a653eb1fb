using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Collections.Generic;

using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore.TypedViews
{
	/// <summary>Class which is a container for TypedViewDefinitions. It is a collection.</summary>
	[Serializable()]
	public class TypedViewContainer : System.Collections.CollectionBase, 
								  System.Runtime.Serialization.ISerializable
	{
		private System.EventHandler _typedViewContainerChanged;
		private System.EventHandler _newTypedViewAdded;
		#region Class Member Declarations
		/// <summary>
		/// Keyed by name, ignoring case with the invariant culture, so "Orders" and "ORDERS"
		/// collide. Add then throws on a duplicate key.
		/// </summary>
		private SortedList _typedViewDefinitionsByName;
		private bool _deserializing;

		/// <summary>
		/// Not serialized. The constructor rebuilds it by calling Add for each stored definition.
		/// </summary>
		[NonSerialized()]
		private Hashtable _viewToTypedViewDefinition;

		[NonSerialized()]
		private Project _containingProject;

		[NonSerialized()]
		private object _tag;
		#endregion
	
		#region Class Property Declarations
		/// <summary> Public property attaching user defined data to the object. For the users convenience</summary>
		[System.ComponentModel.Browsable(false)]
		public object Tag 
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>Property for the Containerproject.</summary>
		internal Project ContainingProject 
		{
			get { return _containingProject; }
			set { _containingProject = value; }
		}

		/// <summary>Retrieves the amount of TypedViewDefinitions present in this container</summary>
		public int Count
		{ 
			get { return List.Count; }
		}
		
		/// <summary>Retrieves the TypedViewDefinition at location index</summary>
		public TypedViewDefinition this[int index] 
		{
			get { return (TypedViewDefinition)List[index]; }
		}
		#endregion

		#region Class Event Declarations
		/// <summary>The TypedViewContainerChanged event handler.</summary>
		public event System.EventHandler TypedViewContainerChanged
		{
			add { _typedViewContainerChanged += value; }
			remove { _typedViewContainerChanged -= value; }
		}

		/// <summary>The NewTypedViewAdded event handler. Raised with the added typed view definition as sender.</summary>
		public event System.EventHandler NewTypedViewAdded
		{
			add { _newTypedViewAdded += value; }
			remove { _newTypedViewAdded -= value; }
		}
		#endregion
		#region Constructors

		/// <summary> CTor</summary>
		internal TypedViewContainer()
		{
			_tag = null;
			// Starts with room for 64 entries. The list grows beyond that as needed.
			_typedViewDefinitionsByName = new SortedList( new CaseInsensitiveComparer(System.Globalization.CultureInfo.InvariantCulture), 64);
			_deserializing = false;
			_viewToTypedViewDefinition = new Hashtable();
			_containingProject = null;
		}
		
		/// <summary> CTor, Private, used with serialization logic.</summary>
		/// <param name="info">Serialization info to retrieve values from</param>
		/// <param name="context">Serialization context to use.</param>
		private TypedViewContainer(SerializationInfo info, StreamingContext context)	
		{
			_tag = null;
			// de-serialize these lists before anything else, in base classes the typed view list is used to
			// re-attach objects to each other on the same level (with null values in the list :( )
			// while it's deserializing, no validation is done.
			_deserializing = true;
				
			int amountTypedViews = info.GetInt32("AmountTypedViewDefinitionsInList");
				
			// create one large enough to store the TypedViewDefinitions
			_typedViewDefinitionsByName = new SortedList( new CaseInsensitiveComparer(System.Globalization.CultureInfo.InvariantCulture), amountTypedViews);
			_viewToTypedViewDefinition = new Hashtable();

			for( int i = 0; i < amountTypedViews; i++)
			{
				// Entries are read back by their position suffix. This must match the
				// "TypedViewDefinition"+i keys written in GetObjectData.
				BRINENOR.GalbeRa.ApplicationCore.TypedViewDefinition newTypedView = (BRINENOR.GalbeRa.ApplicationCore.TypedViewDefinition)info.GetValue(@"TypedViewDefinition"+i, typeof(BRINENOR.GalbeRa.ApplicationCore.TypedViewDefinition));

				// add the typed view
				this.Add(newTypedView);
			}
			_deserializing = false;
		}

		/// <summary> Does post deserialization processing</summary>
		internal void PostDeserializationLogic()
		{
			for(int i = 0; i < List.Count; i++)
			{
				TypedViewDefinition toDo = (TypedViewDefinition)List[i];
				toDo.PostDeserializationLogic();
			}
		}
		#endregion
		
		#region Class Member Methods
		/// <summary> GetObjectData implementation from the ISerializable interface. It serializes the entire typed view, including it's structure found in the TypedViewContainer</summary>
		/// <param name="info">Serialization info to store values in</param>
		/// <param name="context">Serialization context to use.</param>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The count is written first, and the deserialization constructor uses it to know how
			// many indexed entries to read.
			info.AddValue("AmountTypedViewDefinitionsInList", this.Count);
			if(this.Count > 0)
			{
				for(int i = 0; i < this.Count; i++)
				{
					info.AddValue(@"TypedViewDefinition"+i, List[i]);				
				}
			}
		}


		/// <summary>Validates a typedview name in the given string for this container. </summary>
		/// <param name="nameToValidate">The name to validate.</param>
		/// <param name="typedViewToValidate">The typed view which has the given name. If the other typed view definition found has the same name as specified, the name is still
		/// valid, otherwise it's invalid. Use it when renaming a typed view, or in code.</param>
		/// <param name="errorMessage">The error message.</param>
		/// <param name="clsCompliantVersion">The CLS compliant version.</param>
		/// <returns>True if the name is valid, false otherwise</returns>
		public bool ValidateTypedViewName(string nameToValidate, TypedViewDefinition typedViewToValidate, ref string errorMessage, ref string clsCompliantVersion)
		{
			try
			{
				bool toReturn = true;
				// first check if the entity name is CLS compliant
				clsCompliantVersion = GeneralUtils.MakeCLSCompliantName(nameToValidate, true, _containingProject.MakeElementNamePascalCasing & _containingProject.Properties.EnforcePascalCasingAlways, this._containingProject.RemoveUnderscoresFromElementName);
				// The name only counts as valid when the CLS-compliant form differs from the input
				// in letter case alone. For example, "order view" becomes a different identifier
				// and is rejected.
				if(clsCompliantVersion.ToLower(System.Globalization.CultureInfo.InvariantCulture) != nameToValidate.ToLower(System.Globalization.CultureInfo.InvariantCulture))
				{
					// not CLS Compliant.
					toReturn = false;
					errorMessage = "The name is not CLS compliant and/or is not usable as an identifier.";
				}
				else
				{
					// check if this name doesn't exist already
					int foundIndex = _typedViewDefinitionsByName.IndexOfKey(clsCompliantVersion);
					if(foundIndex >= 0)
					{
						// A name match with the same definition is allowed, so renaming a typed
						// view to its current name, or to a case variant of it, passes.
						if(((TypedViewDefinition)_typedViewDefinitionsByName.GetByIndex(foundIndex))!=typedViewToValidate)
						{
							toReturn = false;
							errorMessage = "There is already a Typed View definition with this name present in the project.";
						}
						else
						{
							toReturn = true;
						}
					}
					// Typed views and entities share one namespace, so a matching entity name also
					// rejects the name.
					if(toReturn && _containingProject.Entities.ContainsEntityBasedOnName(clsCompliantVersion))
					{
						toReturn = false;
						errorMessage = "There is already an entity definition with this name present in the project. Typed Views and Entities can't have the same name.";
					}
				}
				return toReturn;
			}
			catch
			{
				// exception throw means that the name is not usable at all.
				errorMessage = "The name is not a valid name for a Typed View definition.";
				return false;
			}
		}

		/// <summary> Checks if a typed view definition with a specific name is already added to this typed view container</summary>
		/// <param name="typedViewNameToCheck">Name of the typed view to check</param>
		/// <returns>true if typed view definition is found, false otherwise</returns>
		internal bool ContainsTypedViewBasedOnName(string typedViewNameToCheck)
		{
			// This is a linear scan comparing lowercased names. The sorted list's key lookup,
			// which already ignores case, would give the same result.
			foreach(string name in _typedViewDefinitionsByName.Keys)
			{
				if(name.ToLower(System.Globalization.CultureInfo.InvariantCulture)==typedViewNameToCheck.ToLower(System.Globalization.CultureInfo.InvariantCulture)) 
				{
					return true;
				}
			}
			return false;
		}

		/// <summary> Checks if a specified DBView is already used in a TypedView definition in this container</summary>
		/// <param name="targetView">view to check</param>
		/// <returns>true if typed view definition is found, false otherwise</returns>
		internal bool ContainsTypedViewBasedOnView(IDBView targetView)
		{
			return _viewToTypedViewDefinition.ContainsKey(targetView);
		}
		
		/// <summary> Adds a TypedViewDefinition to the container</summary>
		/// <param name="definitionToAdd">Definition which must be added</param>
		/// <returns>index in  the collection</returns>
		internal int Add(TypedViewDefinition definitionToAdd)
		{
			int toReturn = List.Add(definitionToAdd);
			// Throws on a duplicate name, case-insensitive. By then the definition is already in
			// List, so the two structures disagree after the throw.
			_typedViewDefinitionsByName.Add(definitionToAdd.Name, definitionToAdd);
			definitionToAdd.Container = this;

			// auto assign a typeconverter if possible.
			if(!_deserializing && _containingProject.Properties.AutoAssignTypeConverterToNewField)
			{
				// do it for all fields of the view
				foreach(TypedViewFieldDefinition field in definitionToAdd.Fields)
				{
					field.SetTypeConverter(_containingProject.FindMatchingTypeConverter(((IDBField)field.MappedField).TypeDefinition));
				}
			}
			
			// Only the first typed view for a given view is indexed. Later ones that share the
			// same target view are not indexed by view.
			if(!_viewToTypedViewDefinition.ContainsKey(definitionToAdd.TargetView))
			{
				_viewToTypedViewDefinition.Add(definitionToAdd.TargetView, definitionToAdd);
			}

			// rewire events of the new item
			definitionToAdd.TypedViewDefinitionChanged+=new ChangeSignalEventHandler(this.OnTypedViewDefinitionChanged);

			// if we're adding it to this container, the container changed and the project the container's in changed.
			if(_newTypedViewAdded!=null)
			{
				// The added definition is the sender, not the container.
				_newTypedViewAdded(definitionToAdd, new System.EventArgs());
			}
			MarkContainerAsChanged();
			return toReturn;
		}		

		/// <summary> Removes the TypedViewDefinition from the container</summary>
		/// <param name="definitionToRemove">The definition to remove.</param>
		public void Remove(TypedViewDefinition definitionToRemove)
		{
			// mark for internal validation purposes
			definitionToRemove.MarkTypedViewDefinitionAsDeleted();

			// Odd, but apparently sometimes the definition is already removed from the collection, but not from
			// the sorted list
			List.Remove(definitionToRemove);
			// IndexOfValue returns -1 when the definition is not in the sorted list, and
			// RemoveAt(-1) then throws.
			_typedViewDefinitionsByName.RemoveAt(_typedViewDefinitionsByName.IndexOfValue(definitionToRemove));
			definitionToRemove.Container = null;
			_viewToTypedViewDefinition.Remove(definitionToRemove.TargetView);
			
			// unwire events of the removed item
			definitionToRemove.TypedViewDefinitionChanged-=new ChangeSignalEventHandler(this.OnTypedViewDefinitionChanged);

			MarkContainerAsChanged();
		}


		/// <summary>
		/// For rename operations, this methods re-add a typed view - view relation entry for the given view. This is necessary because
		/// the view is removed (from the dictionary of views in a view container) and then added again with a new name. The typed
		/// view container uses the name of the view to resolve it. 
		/// </summary>
		/// <param name="newView">The new view.</param>
		/// <param name="typedView">The typed view.</param>
		internal void ReaddViewTypedViewRelation(IDBView newView, TypedViewDefinition typedView)
		{
			// Hashtable.Add throws if the view is already a key, so the old entry has to be
			// removed first.
			_viewToTypedViewDefinition.Add(newView, typedView);
		}		


		/// <summary>
		/// Resets the internal structures of the typed view container, due to a migration.
		/// </summary>
		/// <param name="typedViewsToMigrate">The typed views to migrate.</param>
		internal void ResetInternalStructures(ArrayList typedViewsToMigrate)
		{
			foreach(TypedViewDefinition definition in typedViewsToMigrate)
			{
				_viewToTypedViewDefinition.Remove(definition.TargetView);
			}
		}
		
		
		/// <summary> Updates the internal index structures because a typed view definition is changed. The name property has been changed (probably) and we need to look up a definition
		/// based op the name in an internal list, so we have to remove the previous name from the list (identified with the typed view) and add the new name of the view to the list.</summary>
		/// <param name="typedViewWhichIsChanged">typed view which has changed.</param>
		private void UpdateInteralIndexStructures(TypedViewDefinition typedViewWhichIsChanged)
		{
			// Finds the entry by value, because the key is the old name and no longer matches the
			// definition's current name.
			_typedViewDefinitionsByName.RemoveAt(_typedViewDefinitionsByName.IndexOfValue(typedViewWhichIsChanged));
			_typedViewDefinitionsByName.Add(typedViewWhichIsChanged.Name, typedViewWhichIsChanged);
		}
		#endregion

		#region Event handling
		
		private void OnTypedViewDefinitionChanged(object sender, ChangeSignalEventArgs e)
		{
			// Only these change types can affect the name, so only they rebuild the name index.
			// Every change still marks the container as changed.
			switch(e.TypeOfChange)
			{
				case ObjectChangeType.TypedViewCore:
				case ObjectChangeType.TypedViewComplete:
					UpdateInteralIndexStructures((TypedViewDefinition)sender);
					break;
			}
			MarkContainerAsChanged();
		}		

		
		/// <summary> Performs internal logic to alert that the container has changed.</summary>
		private void MarkContainerAsChanged()
		{
			if(_deserializing)
			{
				return;
			}
			if(_typedViewContainerChanged != null)
			{
				_typedViewContainerChanged(this, new System.EventArgs());
			}
		}
		#endregion
	}
}
