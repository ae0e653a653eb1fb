using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore.Entities
{
    /// <summary>
    /// RawEntityDefinition class. A RawEntityDefinition contains all the information which is extracted
    /// from Entity Mapping DLLs. It is the low-level data store class for Entities inside the application.
    /// The RawEntityDefinition is to be transformed into an EntityDefinition and finalized with information from
    /// the user. 
    /// 
    /// This class does not support serialization, use the EntityDefinition class instead for this.
    /// </summary>
    public class RawEntityDefinition : IRawCatalogElement
    {
        #region Class Member Declarations
        private IEntityMapTargetElement _target;
        private string _entityName;
        private string _catalogName;
        private bool _addToProject;
        private bool _includeCatalogName;
        /// <summary>
        /// Set by whoever creates this instance. It is only reported back through
        /// TargetHasAlreadyElementMapped.
        /// </summary>
        private bool _targetHasAlreadyElementMapped;				// indicates a previous mapping for target has already been found
        private IList _containingList;
        /// <summary>
        /// Keys are lower-cased names, and values are the elements that own them.
        /// </summary>
        private Hashtable _namesAlreadyTaken;				    	// hashtable with the names already given to other elements
        #endregion

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="target">Target element which is mapped on by this RawEntityDefinition</param>
        /// <param name="entityName">Name of the entity</param>
        /// <param name="catalogName">name of catalog which has been mapped</param>
        /// <param name="includeCatalogName">if true, it will include the catalog name in the catalog element name</param>
        /// <param name="targetHasAlreadyElementMapped">indicates if a previous mapping is already used for the target</param>
        public RawEntityDefinition(IEntityMapTargetElement target, string entityName, string catalogName, bool includeCatalogName, bool targetHasAlreadyElementMapped)
        {
            _target = target;
            _entityName = entityName;
            _addToProject = true;
            _containingList = null;
            _includeCatalogName = includeCatalogName;
            _catalogName = catalogName;
            _namesAlreadyTaken = new Hashtable();
            _targetHasAlreadyElementMapped = targetHasAlreadyElementMapped;
        }

        #region Class Private Methods
        /// <summary>
        /// Method Validates Name locally
        /// </summary>
        /// <param name="nameToValidate">Entity name to validate</param>
        private void ValidateName(string nameToValidate)
        {
            int i;
            RawEntityDefinition definitionToValidateAgainst;
            
            // Requires ContainingList to be set, and all of its items have to be
            // RawEntityDefinition instances, otherwise the cast throws.
            for(i=0; i < _containingList.Count; i++)
            {
                definitionToValidateAgainst = (RawEntityDefinition)_containingList[i];
                // The instance itself is skipped, so keeping the current name again is allowed.
                if(!definitionToValidateAgainst.Equals(this))
                {
                    // CompareTo is culture-sensitive and case-sensitive, so a sibling named
                    // Customer does not block customer here. The lower-cased lookup below catches
                    // that case.
                    if(definitionToValidateAgainst.EntityName.CompareTo(nameToValidate) == 0)
                    {
                        throw new ArgumentException("The name '"+nameToValidate+"' is already present. There is already an entity with that name.","nameToValidate");
                    }
                }
            }

            // now check if it's present in the internal list of used names			
            if(_namesAlreadyTaken[nameToValidate.ToLower(CultureInfo.InvariantCulture)] != null)
            {
                // A name entry owned by this instance is allowed. Only a different owner makes the
                // name a duplicate.
                if(_namesAlreadyTaken[nameToValidate.ToLower(CultureInfo.InvariantCulture)] != this)
                {
                    throw new ArgumentException("The name '"+nameToValidate+"' is already present. There is already an entity or typed view with that name.","nameToValidate");
                }
            }
        }
        
        #endregion
                
        #region Class help methods

        /// <summary>
        /// Sets the name of this entity in a raw way, without validation.
        /// </summary>
        /// <param name="newName">New name.</param>
        internal void SetRawEntityName(string newName)
        {
            // Skips ValidateName, so sibling and name-table checks are bypassed. The caller has to
            // ensure the name is unique.
            _entityName = newName;
        }

        #endregion


        #region Class Property Definitions
        /// <summary>
        /// Sets the Hashtable with the names already taken (so that uniqueness among the elemnmts can be preserved)
        /// </summary>
        [Browsable(false)]
        internal Hashtable NamesAlreadyTaken
        {
            set 
            {
                // The table is replaced by reference, so several definitions can share one table
                // of taken names.
                _namesAlreadyTaken = value;
            }
        }


        /// <summary>
        /// Gets the Target the EntityDefinition targets
        /// </summary>
        [Browsable(false)]
        public IEntityMapTargetElement Target
        {
            get { return _target; }
        }

        /// <summary>
        /// Gets creates a string which represents the fully qualified name of the
        /// target element, and is usable in a query.
        /// </summary>
        public string TargetName
        {
            get 
            {
                if(_includeCatalogName)
                {
                    // Example: catalog Sales, owner dbo, target Orders gives Sales.dbo.Orders.
                    // Without the catalog it is dbo.Orders.
                    return _catalogName + "." + _target.ContainingSchema.SchemaOwner + "." + _target.Name;
                }
                else
                {
                    return _target.ContainingSchema.SchemaOwner + "."+ _target.Name;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the Name of the Entity. 
        /// Will throw an exception if user enters the same name twice
        /// </summary>
        public string EntityName
        {
            get { return _entityName; }
            set
            {
                // Validation comes before assignment, so a rejected name leaves the current name
                // unchanged.
                ValidateName(value);
                _entityName = value;
            }
        }
    
        public bool AddToProject
        {
            get { return _addToProject; }
            set { _addToProject = value; }
        }

          /// <summary>
        /// Gets the containing list for this RawEntityDefinition
        /// </summary>
        [Browsable(false)]
        public IList ContainingList
        {
            get{return _containingList;}
            set {_containingList = value;}
        }

        #endregion
        #region IRawCatalogElement Members


        /// <summary>
        /// Name of the RawElement
        /// </summary>
        public string ElementName
        {
            get
            {
                return this.EntityName;
            }
            set
            {
                // Goes through EntityName, so the same duplicate checks and exceptions apply.
                this.EntityName=value;
            }
        }

        /// <summary>
        /// Name of the mapped element
        /// </summary>
        public string MappedCatalogElementName
        {
            get
            {
                return this.TargetName;
            }
        }

        /// <summary>
        /// Returns true if the target has already an element mapped, false if it hasn't yet.
        /// </summary>
        public bool TargetHasAlreadyElementMapped
        {
            get
            {
                return _targetHasAlreadyElementMapped;
            }
        }

        #endregion
    }
}
