using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using BRINENOR.GalbeRa.ApplicationCore.Entities;
using System.Globalization;

namespace BRINENOR.GalbeRa.ApplicationCore.TypedLists
{
    /// <summary>
    /// TypedListContainer class. Contains all the Project elements which are TypedListDefinition. This class allows for easier
    /// re-generation of source code. 
    /// </summary>
    [Serializable()]
    public class TypedListContainer : CollectionBase, ISerializable
    {
        #region Class Member Declarations
        private bool _deserializing;
        /// <summary>
        /// Name index kept alongside List, with case-insensitive invariant-culture keys. The two
        /// have to stay in sync on every add, remove and rename.
        /// </summary>
        private SortedList _typedListDefinitionsByName;
        [NonSerialized()]
        private Project _containingProject;
        [NonSerialized()]
        private object _tag;
        #endregion

        public event EventHandler TypedListContainerChanged;

        /// <summary>
        /// CTor
        /// </summary>
        public TypedListContainer()
        {
            _tag = null;
            _deserializing = false;
            // 64 is only the starting capacity. The list grows as needed.
            _typedListDefinitionsByName = new SortedList(new CaseInsensitiveComparer(CultureInfo.InvariantCulture), 64);
            _containingProject = null;
        }

        
        private TypedListContainer(SerializationInfo info, StreamingContext context)
        {
            _tag = null;
            int amountTypedListDefinitions = info.GetInt32("AmountTypedListDefinitionsInList");
            // The deserializing flag stays on while the definitions are re-added, so Add raises no
            // container-changed events during load.
            _typedListDefinitionsByName = new SortedList(new CaseInsensitiveComparer(CultureInfo.InvariantCulture), amountTypedListDefinitions);
            _deserializing = true;
            // The items are read back by the keys TypedListDefinition0 through
            // TypedListDefinitionN-1 that GetObjectData writes.
            for(int i=0;i<amountTypedListDefinitions; i++)
            {
                TypedListDefinition definition = (TypedListDefinition)info.GetValue("TypedListDefinition"+i, typeof(TypedListDefinition));
                Add(definition);
            }
            _deserializing = false;
        }

        
        /// <summary>
        /// Runs after the whole graph has loaded, so each definition can resolve its references.
        /// </summary>
        internal void PostDeserializationLogic()
        {
            for(int i =0;i<this.List.Count;i++)
            {
                TypedListDefinition toProcess = (TypedListDefinition)this.List[i];
                toProcess.PostDeserializationLogic();
            }
        }


        /// <summary>
        /// Returs true if the received entity is used within a Typed List, false otherwise
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool ContainsTypedListWithEntity(EntityDefinition entity)
        {
            bool isEntityUsedWithinTypedList = false;

            for(int i=0; i<this.Count;i++)
            {
                TypedListDefinition typedList = this[i];
                // The alias map is checked first. The relations are scanned only if the entity has
                // no alias.
                if(typedList.EntityToEntityAliases.ContainsKey(entity))
                {
                    isEntityUsedWithinTypedList = true;
                    break;
                }
                else
                {
                    foreach(TypedListRelation typedListRelation in typedList.RelationsInTypedList)
                    {
                        // Reference comparison of both relation ends. The flag is overwritten on
                        // each pass, so the break is needed to keep a true result.
                        isEntityUsedWithinTypedList = (typedListRelation.RelationStartPoint == entity || typedListRelation.RelationEndPoint == entity);
                        if(isEntityUsedWithinTypedList)
                        {
                            break;
                        }
                    }
                    if(isEntityUsedWithinTypedList)
                    {
                        break;
                    }
                }
            }
            return isEntityUsedWithinTypedList;
        }


        #region Class Overrides

        /// <summary>
        /// Gets the object data used by this serializable model object
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The count is written first because the deserialization constructor reads it to know
            // how many indexed entries to load.
            info.AddValue("AmountTypedListDefinitionsInList", Count);
            if(Count>0)
            {
                for(int i=0;i<Count; i++)
                {
                    info.AddValue("TypedListDefinition"+i, List[i]);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns true if the name is correct for a TypedList, false if it's not. 
        /// </summary>
        /// <param name="nameToValidate">The name to validate</param>
        /// <param name="typedListToValidate">TypedList which is being validated. When a rename operation is done,
        /// the container will still have the original name in his internal structure thus the occurance of the 
        /// TypedList to validate has to be removed from the coll</param>
        /// <param name="errorMessage">out param to get the error message explaining why the name is rejected</param>
        /// <param name="clsCompliantVersion"></param>
        /// <returns></returns>
        public bool ValidateTypedListName(string nameToValidate, TypedListDefinition typedListToValidate, ref string errorMessage, ref string clsCompliantVersion)
        {
            try
            {
                bool toReturn = true;
                // Throws if no containing project is set. The catch below turns that into a
                // rejection.
                clsCompliantVersion = GeneralUtils.MakeCLSCompliantName(nameToValidate, true, _containingProject.MakeElementNamePascalCasing & _containingProject.Properties.EnforcePascalCasingAlways, _containingProject.RemoveUnderscoresFromElementName);
                // A case-only difference from the compliant form is accepted. Any other adjustment
                // rejects the name.
                if(clsCompliantVersion.ToLower(CultureInfo.InvariantCulture) != nameToValidate.ToLower(CultureInfo.InvariantCulture))
                {
                    toReturn = false;
                    errorMessage = "The name is not CLS compliant and/or is not usable as an identifier.";
                }
                else
                {
                    // valid. Is it present in another typed list ?
                    int ok = _typedListDefinitionsByName.IndexOfKey(clsCompliantVersion);
                    // The lookup is case-insensitive, so MyList collides with mylist.
                    if(ok >= 0)
                    {
                        // present, test if it's not the same one (a rename operation might occur)
                        if(((TypedListDefinition)_typedListDefinitionsByName.GetByIndex(ok)) == typedListToValidate)
                        {
                            // valid
                            toReturn = true;
                        }
                        else
                        {
                            toReturn=false;
                            errorMessage = "There is already a Typed List definition with this name present in the project.";
                        }
                    }
                }
                return toReturn;
            }
            catch
            {
                errorMessage = "The name is not a valid name for a Typed List definition.";
                return false;
            }
        }

        /// <summary>
        /// returns true if a TypedList is present with name TypedListNameToCheck inside this container,
        /// false otherwise.
        /// </summary>
        /// <param name="TypedListNameToCheck"></param>
        /// <returns></returns>
        public bool ContainsTypedListBasedOnName(string TypedListNameToCheck)
        {
            return _typedListDefinitionsByName.ContainsKey(TypedListNameToCheck);
        }


        /// <summary>
        /// Accepts an EntityRelationCollection and tries to match the EntityRelations against the current set of 
        /// relations which are contained in TypedLists. These relations are added to relationsInTypedLists. When a relation 
        /// is not found in a Typed List, it is added to relationsNotInTypedLists.
        /// </summary>
        /// <param name="relationsToExamine"></param>
        /// <param name="relationsInTypedLists"></param>
        /// <param name="relationsNotInTypedLists"></param>
        public void DetermineRelationsInTypedLists(EntityRelationCollection relationsToExamine, ref EntityRelationCollection relationsInTypedLists, ref EntityRelationCollection relationsNotInTypedLists)
        {
            for(int i=0;i<relationsToExamine.Count;i++)
            {
                EntityRelation relation = relationsToExamine[i];
                bool added = false;
                bool foundInCurrentTypedList = false;
                // Stops at the first typed list that holds the relation, so a relation is added to
                // relationsInTypedLists at most once.
                for(int j =0;j<Count && !added;j++)
                {
                    TypedListDefinition typedList = this[j];
                    if(typedList.ContainsRelation(relation))
                    {
                        relationsInTypedLists.Add(relation);
                        added = true;
                        foundInCurrentTypedList = true;
                    }
                }
                // Each relation ends up in exactly one of the two output collections.
                if(!foundInCurrentTypedList)
                {
                    relationsNotInTypedLists.Add(relation);
                }
            }
        }
        #region Class Helper methods
        
        internal int Add(TypedListDefinition definitionToAdd)
        {
            int toReturn = -1;
            
            // first actually add it to the internal structure
            toReturn = List.Add(definitionToAdd);
            definitionToAdd.Container = this;
            MarkContainerAsChanged();
            // Definitions with the same name, ignoring case, cannot both be indexed.
            _typedListDefinitionsByName.Add(definitionToAdd.Name, definitionToAdd);

            // wire OnTypedListDefinitionChanged
            definitionToAdd.TypedListDefinitionChanged += new ChangeSignalEventHandler(OnTypedListDefinitionChanged);
            return toReturn;
        }

        /// <summary>
        /// Remves a definition from the internal coll. Also dewires events. 
        /// </summary>
        /// <param name="definitionToRemove">Typed list to remove</param>
        public void Remove(TypedListDefinition definitionToRemove)
        {
            // dewire, and mark the definition is deleted
            definitionToRemove.DewireEventHandlers();
            definitionToRemove.MarkTypedListDefinitionAsDeleted();
            
            // remove from internal structures
            List.Remove(definitionToRemove);
            definitionToRemove.Container = null;
            // Looked up by value, because the name may no longer match the key. Throws if the
            // definition is not indexed.
            _typedListDefinitionsByName.RemoveAt(_typedListDefinitionsByName.IndexOfValue(definitionToRemove));
            MarkContainerAsChanged();
        }

        private void MarkContainerAsChanged()
        {
            // Suppressed while loading, so reconstruction is not reported as a user change.
            if(_deserializing)
            {
                return;
            }
            if(this.TypedListContainerChanged!=null)
            {
                this.TypedListContainerChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Updates the internal collections with the supplied collection
        /// </summary>
        /// <param name="typedListWhichIsChanged">Typed list for which the internal collections have to be changed</param>
        private void UpdateInteralIndexStructures(TypedListDefinition typedListWhichIsChanged)
        {
            // Removed by value and re-added under the current name so the index follows renames. A
            // clash with another list's name throws.
            _typedListDefinitionsByName.RemoveAt(_typedListDefinitionsByName.IndexOfValue(typedListWhichIsChanged));
            _typedListDefinitionsByName.Add(typedListWhichIsChanged.Name, typedListWhichIsChanged);
        }
        

        #endregion

        #region Class Event handlers

        private void OnTypedListDefinitionChanged(object sender, ChangeSignalEventArgs e)
        {
            switch(e.TypeOfChange)
            {
                // Only these change kinds can alter the name, so other kinds skip re-indexing.
                case ObjectChangeType.TypedListCore:
                case ObjectChangeType.TypedListComplete:
                    UpdateInteralIndexStructures((TypedListDefinition)sender);
                    break;
            }
            MarkContainerAsChanged();
        }

        #endregion

        #region Class Property Definitions

        /// <summary>
        /// Gets or sets the Tag property.
        /// </summary>
        [Browsable(false)]
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        
        /// <summary>
        /// Gets/sets the containingProject for this TypedListContainer instance.
        /// </summary>
        internal Project ContainingProject
        {
            get { return _containingProject; }
            set { _containingProject = value; }
        }

        /// <summary>
        /// Gets the amount of definitions in this container
        /// </summary>
        public int Count
        {
            // Hides CollectionBase.Count with the same value.
            get { return this.List.Count; }
        }

        /// <summary>
        /// Gets indexed access to a TypedList by numerical index.
        /// </summary>
        public TypedListDefinition this[int index]
        {
            get { return (TypedListDefinition)this.List[index]; }
        }
       #endregion
    }
}
