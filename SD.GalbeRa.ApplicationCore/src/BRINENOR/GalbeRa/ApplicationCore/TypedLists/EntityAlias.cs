using System;
using System.Runtime.Serialization;

using BRINENOR.GalbeRa.ApplicationCore.Entities;

namespace BRINENOR.GalbeRa.ApplicationCore.TypedLists
{
	/// <summary>
	/// Class which represents an entity alias which is part of a typed list definition. Typed lists can refer to the same entity more than once
	/// with the mapping of the different fields to a typed list field therefore being in different sets of entity fields. To manage this situation
	/// we need to be able to create EntityAlias'es. These objects have an alias and are referencing 1 entity. Typed list fields use these objects
	/// as references to entities.
	/// </summary>
	[Serializable()]
	public class EntityAlias : System.Runtime.Serialization.ISerializable
	{
		#region Class Member Declarations
		/// <summary>
		/// Typed list fields refer to this alias object rather than to the entity, so one entity
		/// can appear several times under different aliases.
		/// </summary>
		private EntityDefinition				_aliassedEntity;
		/// <summary>
		/// An empty string means no alias has been given.
		/// </summary>
		private string							_alias;		// empty if no alias given
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="aliassedEntity"></param>
		/// <param name="alias"></param>
		public EntityAlias(EntityDefinition aliassedEntity, string alias)
		{
			_alias = alias;
			_aliassedEntity = aliassedEntity;
		}


		/// <summary>
		/// CTor. For deserialization purposes
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streamingcontext</param>
		public EntityAlias(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			_aliassedEntity = (EntityDefinition)GeneralUtils.InfoGetValue(info, "_aliassedEntity", typeof(EntityDefinition));
			// The key names must match the ones written in GetObjectData.
			_alias = GeneralUtils.InfoGetString(info, "_alias");
		}
		
		
		/// <summary>
		/// Implements the GetObjectData function of ISerializable.
		/// </summary>
		/// <param name="info">Serialization info object</param>
		/// <param name="context">streaming context</param>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("_alias", _alias);
			info.AddValue("_aliassedEntity", _aliassedEntity);
		}


		/// <summary>
		/// Sets a new alias, so doesn't check for duplicates in the collection of fields
		/// </summary>
		/// <param name="newAlias">The new alias</param>
		public void SetNewAlias(string newAlias)
		{
			// SetNewAlias and the Alias setter both assign without checking for duplicates;
			// callers must keep aliases unique themselves.
			_alias = newAlias;
		}


		#region Class Property Declarations

		/// <summary>
		/// Gets or sets the (new) alias for this object. Only to be used for syncing an alias with a typed list field it's referring to.
		/// </summary>
		public string Alias
		{
			get	{ return _alias;}
			set	{ _alias = value;}
		}

		/// <summary>
		/// Gets or sets the EntityDefinition object this EntityAlias refers to
		/// </summary>
		public EntityDefinition AliassedEntity
		{
			get	{ return _aliassedEntity;}
			set	{ _aliassedEntity = value;}
		}
		
		/// <summary>
		/// Gets the name of the entity this alias points to, or string.Empty if no _aliassedEntity was set
		/// </summary>
		public string EntityName
		{
			get	
			{
				// When no entity has been set, an empty string is returned instead of null.
				if(_aliassedEntity!=null)
				{
					return _aliassedEntity.Name;
				}
				else
				{
					return string.Empty;
				}
			}
		}
		#endregion
	}
}
