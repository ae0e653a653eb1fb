using System;
using System.Collections;

namespace BRINENOR.GalbeRa.ApplicationCore.Entities
{
	/// <summary>
	/// Collection class of <see cref="EntityRelation"/> objects.
	/// </summary>
	[Serializable()]
	public class EntityRelationCollection : CollectionBase, System.Runtime.Serialization.ISerializable
	{
		#region Class Member Declarations
		/// <summary>
		/// Maps a DB relation to an ArrayList of the entity relations based on it. Custom relations
		/// and relations without a DB relation are never entered.
		/// </summary>
		private Hashtable _dbRelationToEntityRelations;
		#endregion

		/// <summary>Empty ctor. Inits all members to zero or null. Used by the serializer and when empty lists of EntityRelation objects
		/// are required.</summary>
		public EntityRelationCollection()
		{
			_dbRelationToEntityRelations = new Hashtable(8);
		}


		
		/// <summary>CTor - Creates instance of the EntityRelationCollection, but deserializes itself using the
		/// datamembers passed in.</summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The serialization context.</param>
		private EntityRelationCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int amountEntityRelationsInList = info.GetInt32("AmountEntityRelationsInList");
			// Add rebuilds the lookup table, so it is not serialized. Only the count and the
			// relations themselves are stored.
			_dbRelationToEntityRelations = new Hashtable(amountEntityRelationsInList);
			for(int i = 0; i < amountEntityRelationsInList; i++)
			{
				// The names "EntityRelation0".."EntityRelationN-1" must match the keys written by
				// GetObjectData.
				EntityRelation relationToAdd = (EntityRelation)info.GetValue("EntityRelation"+i, typeof(EntityRelation));
				this.Add(relationToAdd);
			}
		}


		
		/// <summary>
		/// Implements ISerializable.GetObjectData.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// store amount of items in the list
			info.AddValue("AmountEntityRelationsInList", this.Count);
			
			if(this.Count > 0)
			{
				for(int i = 0; i < this.Count; i++)
				{
					// The keys pair with the count stored above. Renaming either one breaks
					// loading of existing serialized data.
					info.AddValue("EntityRelation"+i, this.List[i]);
				}
			}
		}


		/// <summary>
		/// Returns a new collection with all relations which have the given field as one of the aggregate elements. The collection returned
		/// contains all relations which are 1:1, 1:n and ultimately / optionally m:n.
		/// </summary>
		/// <param name="field">Field to check if it appears in a relation's aggregate element list</param>
		/// <param name="includeMNRelations">when set to true, the m:n relations are included in the set of relations returned</param>
		/// <returns>
		/// A new EntityRelationCollection instance with all relations found which have the given field in its list of relations.
		/// </returns>
		public EntityRelationCollection GetRelationsWithField(EntityFieldDefinition field, bool includeMNRelations)
		{
			EntityRelationCollection toReturn = new EntityRelationCollection();
			foreach(EntityRelation relation in this.List)
			{
				if((includeMNRelations) || (relation.RelationType!= EntityRelationType.ManyToMany))
				{
					if(relation.ContainsField(field))
					{
						toReturn.Add(relation);
					}
				}
			}
			
			return toReturn;
		}


		/// <summary>Adds the EntityRelation passed to the add to the current EntityRelationCollection</summary>
		/// <param name="relationToAdd">EntityRelation to add to the list</param>
		/// <returns>relationToAdd</returns>
		public int Add(EntityRelation relationToAdd)
		{
			// The lookup is updated before the list. If List.Add throws, the lookup already holds
			// the relation.
			AddRelationToDbRelationCollection(relationToAdd);
			return List.Add(relationToAdd);
		}


		/// <summary>Adds the EntityRelation objects in the passed collection to this collection.
		/// If the passed collection contains EntityRelation objects which are already in this collection, they will
		/// be added anyway. So first check for overlaps in this collection!</summary>
		/// <param name="c">The collection to append to this collection</param>
		public void AddRange(ICollection c)
		{
			foreach(EntityRelation element in c)
			{
				this.Add(element);
			}
		}

		
		/// <summary>
		/// Inserts an EntityRelation in the current Collection at the passed index
		/// </summary>
		/// <param name="index">Index to insert element at</param>
		/// <param name="relationToInsert">Object to insert</param>
		public void Insert(int index, EntityRelation relationToInsert)
		{
			AddRelationToDbRelationCollection(relationToInsert);
			List.Insert(index, relationToInsert);
		}


		
		/// <summary>Removes the passed EntityRelation from the current collection</summary>
		/// <param name="relationToRemove">EntityRelation to remove</param>
		public void Remove(EntityRelation relationToRemove)
		{
			// The lookup bucket is touched even when the relation was not in the list. A missing
			// bucket then throws.
			List.Remove(relationToRemove);
			// remove it from the lookup table _dbRelationToEntityRelations, if it was a relation based on a db relation
			if(!relationToRemove.IsCustomRelation && relationToRemove.BasedOnDBRelation!=null)
			{
				ArrayList entityRelations = (ArrayList)_dbRelationToEntityRelations[relationToRemove.BasedOnDBRelation];
				if(entityRelations==null)
				{
					throw new InternalErrorException("Remove", "EntityRelationCollection", "An empty bucket was found in _dbRelationToEntityRelations");
				}
				
				entityRelations.Remove(relationToRemove);
				// Empty buckets are dropped, so a null bucket in the table always means an
				// inconsistent state.
				if(entityRelations.Count <= 0)
				{
					_dbRelationToEntityRelations.Remove(relationToRemove.BasedOnDBRelation);
				}
			}
		}


		/// <summary>
		/// Returns the index in the collection of the passed item or -1 if not found in the collection.
		/// </summary>
		/// <param name="relationToFind"></param>
		/// <returns>Returns the index in the collection of the passed item or -1 if not found in the collection.</returns>
		public int IndexOf(EntityRelation relationToFind)
		{
			return List.IndexOf(relationToFind);
		}


		/// <summary>
		/// Returns wether the collection contains the passed item.
		/// </summary>
		/// <param name="relationToCheck"></param>
		/// <returns>Returns wether the collection contains the passed item.</returns>
		public bool Contains(EntityRelation relationToCheck)
		{
			return List.Contains(relationToCheck);
		}


		/// <summary>
		/// Adds the passed relationToAdd to the _dbRelationToEntityRelations lookup hash
		/// </summary>
		/// <param name="relationToAdd">EntityRelation to add</param>
		private void AddRelationToDbRelationCollection(EntityRelation relationToAdd)
		{
			// only real db relations are added to the lookup table _dbRelationToEntityRelations
			if(!(relationToAdd.BasedOnDBRelation==null || relationToAdd.IsCustomRelation))
			{
				ArrayList bucket = null;
				// A key that is present but mapped to null is treated as corruption rather than
				// replaced.
				if(_dbRelationToEntityRelations.ContainsKey(relationToAdd.BasedOnDBRelation))
				{
					bucket = (ArrayList)_dbRelationToEntityRelations[relationToAdd.BasedOnDBRelation];
					if(bucket==null)
					{
						throw new InternalErrorException("AddRelationToDbRelationCollection", "EntityRelationCollection", "No bucket defined in _dbRelationToEntityRelations for dbRelation");
					}
				}
				else
				{
					// add bucket
					bucket = new ArrayList();
					_dbRelationToEntityRelations.Add(relationToAdd.BasedOnDBRelation, bucket);
				}
				bucket.Add(relationToAdd);	// add the entityrelation to the bucket
			}
		}


		/// <summary>
		/// Amount of entityrelations in the collection
		/// </summary>
		public int Count
		{
			get
			{
				return List.Count;
			}
		}

		
		/// <summary>
		/// EntityRelation item in the Collection at the index passed.
		/// </summary>
		public EntityRelation this[int index]
		{
			get
			{
				return (EntityRelation)List[index];
			}
			set
			{
				// remove current item at index, so it's removed from the lookup hash. after that
				// insert new item.
				EntityRelation oldRelation = (EntityRelation)List[index];
				// Remove before Insert keeps the lookup buckets balanced. Setting List[index]
				// directly would leave the old relation in its bucket.
				Remove(oldRelation);
				Insert(index, value);
			}
		}
	}
}
