// Stand-in for Oracle.DataAccess.Client.OracleClientFactory of the Oracle Data Provider for .NET: the ADO.NET provider factory the Oracle
// driver (018) hands out, which creates the stand-in's connections.
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
	/// <summary>
	/// Creates the provider's objects.
	/// </summary>
	public sealed class OracleClientFactory : DbProviderFactory
	{
		/// <summary>
		/// The instance of the factory.
		/// </summary>
		public static readonly OracleClientFactory Instance = new OracleClientFactory();


		private OracleClientFactory()
		{
		}


		/// <summary>
		/// Creates a connection.
		/// </summary>
		public override DbConnection CreateConnection()
		{
			return new OracleConnection();
		}
	}
}
