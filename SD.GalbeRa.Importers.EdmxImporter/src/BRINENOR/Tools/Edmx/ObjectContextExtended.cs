using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;

namespace BRINENOR.Tools.Edmx
{
	/// <summary>
	/// Extends the ObjectContext of EF with some methods to interact with the metadata. 
	/// </summary>
	public class ObjectContextExtended : ObjectContext
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectContextExtended"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string to use to make the connection work. This connection string has to contain METADATA information.</param>
		/// <param name="ssdlFileName">Name of the ssdl file which describes the storage layout of the db.</param>
		public ObjectContextExtended(string connectionString, string ssdlFileName)
			: base(connectionString)
		{
			System.Data.Entity.Core.Metadata.Edm.ItemCollection itemCollection;
			// The connection string's metadata may not cover the storage space; only when no
			// SSpace collection is registered yet is one loaded from the ssdl file, since
			// registering a second collection for the same space would clash.
			bool success = this.MetadataWorkspace.TryGetItemCollection(DataSpace.SSpace, out itemCollection);
			if(!success)
			{
				this.MetadataWorkspace.RegisterItemCollection(new StoreItemCollection(new []{ssdlFileName}));
			}

		}
	}
}
