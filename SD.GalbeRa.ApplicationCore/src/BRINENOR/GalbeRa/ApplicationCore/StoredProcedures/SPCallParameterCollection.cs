using System;
using System.Collections;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore.StoredProcedures
{
    /// <summary>
    /// SPCallParameterCollection class. Contains SPCallParameterDefinition objects
    /// </summary>
    [Serializable()]
    public class SPCallParameterCollection : CollectionBase
    {
        #region Class Member Declarations
        private SPCallDefinition _containingSPCall;
        private Hashtable _dbParameterToSPCallParameter;					// mapping from DBParameters to SPCallParameters
        #endregion

        /// <summary>
        /// CTor
        /// </summary>
        public SPCallParameterCollection(SPCallDefinition containingSPCall)
        {
            _dbParameterToSPCallParameter = new Hashtable();
            _containingSPCall = containingSPCall;
        }


        #region Class Public Method Member

        /// <summary>
        /// Adds a SPCallParameterDefinition object to the collection,
        /// </summary>
        /// <param name="parameterToAdd">SPCallParameterDefinition object to add</param>
        public int Add(SPCallParameterDefinition parameterToAdd)
        {
            // A related DB parameter that is already present is not added twice. The index of the
            // existing entry is returned instead.
            if(_dbParameterToSPCallParameter.ContainsKey(parameterToAdd.RelatedParameter))
            {
                // A parameter in the map but not in List yields -1.
                return List.IndexOf(_dbParameterToSPCallParameter[parameterToAdd.RelatedParameter]);
            }
            // The parameter is attached to this call before it is stored in the map and the list.
            parameterToAdd.ContainingSPCall = _containingSPCall;
            _dbParameterToSPCallParameter.Add(parameterToAdd.RelatedParameter, parameterToAdd);
            return List.Add(parameterToAdd);
        }


        /// <summary>
        /// Inserts a parameter into the List
        /// </summary>
        /// <param name="index">Index at which the SPCallParameterDefinition object has to be inserted into the List.</param>
        /// <param name="parameterToAdd">SPCallParameterDefinition object to add to the List at index</param>
        public void Insert(int index, SPCallParameterDefinition parameterToAdd)
        {
            parameterToAdd.ContainingSPCall = _containingSPCall;
            List.Insert(index, parameterToAdd);
            // There is no duplicate guard here. A related parameter that is already mapped makes
            // Hashtable.Add throw after the list insert has already happened.
            _dbParameterToSPCallParameter.Add(parameterToAdd.RelatedParameter, parameterToAdd);
        }

        /// <summary>
        /// Returns the SPCallParameterDefinition object in a SPCall with the IDBInputParameterDefinition object
        /// supplied as it's related DB Parameter.
        /// </summary>
        /// <param name="relatedParameter">DB parameter to search the SPCallParameter for</param>
        /// <returns>
        /// SPCallParameterDefinition object which has a related 'IDBInputParameterDefinition',
        /// or null if none was found.
        /// </returns>
        public SPCallParameterDefinition GetByRelatedParameter(IDBStoredProcedureParameter relatedParameter)
        {
            if(_dbParameterToSPCallParameter.ContainsKey(relatedParameter))
            {
                return (SPCallParameterDefinition)_dbParameterToSPCallParameter[relatedParameter];
            }
            return null;
        }


        /// <summary>
        /// Removes a SPCallParameterDefinition object from the collection
        /// </summary>
        /// <param name="parameterToRemove">SPCallParameterDefinition object to remove from the collection</param>
        public void Remove(SPCallParameterDefinition parameterToRemove)
        {
            // Detaching happens even when the parameter is not in this collection. Removing an
            // absent item is ignored by both structures.
            parameterToRemove.ContainingSPCall = null;
            List.Remove(parameterToRemove);
            _dbParameterToSPCallParameter.Remove(parameterToRemove.RelatedParameter);
        }


        /// <summary>
        /// Gets the index of the SPCallParamterDefinition in the List
        /// </summary>
        /// <param name="parameter">SPCallParameterDefinition object to look for</param>
        /// <returns>index in this list, -1 if not found</returns>
        public int IndexOf(SPCallParameterDefinition parameter)
        {
            return List.IndexOf(parameter);
        }
        #endregion

        #region Class Property Definitions
        /// <summary>
        /// Gets the ContainingSPCall for thi SpCallParameterCollection
        /// </summary>
        public SPCallDefinition ContainingSPCall
        {
            get { return _containingSPCall; }
            // Only the collection's own field changes here. Parameters already added keep their
            // existing ContainingSPCall.
            set { _containingSPCall = value; }
        }

        /// <summary>
        /// This definition defines an indexed property for supplying access to an SPCallParameterDefinition object
        /// from this collection with an index specified. 
        /// </summary>
        public SPCallParameterDefinition this[int index]
        {
            get {return (SPCallParameterDefinition)List[index];}
        }
       #endregion
    }
}
