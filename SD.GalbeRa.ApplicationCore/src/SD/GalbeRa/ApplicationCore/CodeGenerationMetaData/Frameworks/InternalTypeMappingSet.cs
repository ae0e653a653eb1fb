using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks
{
	/// <summary>
	/// Typed collection for InternalTypeMapping instances, keyed by their InternalType
	/// </summary>
	public class InternalTypeMappingSet : KeyedCollection<Type, InternalTypeMapping>
	{
		/// <summary>
		/// Returns the key for the specified item. Override.
		/// </summary>
		/// <param name="item">InternalTypeMapping instance</param>
		/// <returns>InternalTypeMapping.InternalType, the Type</returns>
		protected override Type GetKeyForItem(InternalTypeMapping item)
		{
			// The key is read from the item, so InternalType must not change while the item is in
			// the set, or lookups by the new type miss it.
			return item.InternalType;
		}


		/// <summary>Will see if the key specified is available in the set, returns that dictionary entry if so.</summary>
		/// <param name="key">Key to search</param>
		/// <returns>The value for the key specified if the key is available, otherwise null</returns>
		public InternalTypeMapping Get(Type key)
		{
			// Checking first turns a missing key into null rather than the KeyNotFoundException
			// the indexer throws; a null key still throws here.
			if(!this.Contains(key))
			{
				return null;
			}
			return base[key];
		}
	}
}
