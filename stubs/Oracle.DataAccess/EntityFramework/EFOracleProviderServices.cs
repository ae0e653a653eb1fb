// Stand-in for the Entity Framework 6 provider services of the Oracle Data Provider for .NET: the members Entity Framework calls to load a
// storage model (SSDL) of an Oracle database, which the EDMX importer (021) does. Registered for the provider invariant name
// "Oracle.DataAccess.Client" in the program's configuration (entityFramework section). Queries and database creation aren't done.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;

namespace Oracle.DataAccess.EntityFramework
{
	/// <summary>
	/// The provider services of the Oracle provider: they hand Entity Framework the provider manifest of the Oracle store types.
	/// </summary>
	public sealed class EFOracleProviderServices : DbProviderServices
	{
		/// <summary>
		/// The instance of the provider services, which Entity Framework reads from the type registered in the configuration.
		/// </summary>
		public static readonly EFOracleProviderServices Instance = new EFOracleProviderServices();

		private readonly Lazy<EFOracleProviderManifest> _manifest = new Lazy<EFOracleProviderManifest>(() => new EFOracleProviderManifest());


		private EFOracleProviderServices()
		{
		}


		/// <summary>
		/// Gets the provider manifest for the manifest token of a storage model (the version of the Oracle database, e.g. "11.2"). The Oracle 
		/// store types are the same for each version.
		/// </summary>
		/// <param name="manifestToken">The manifest token.</param>
		protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
		{
			if(string.IsNullOrEmpty(manifestToken))
			{
				throw new ArgumentException("A provider manifest token (the version of the Oracle database) is required.", "manifestToken");
			}
			return _manifest.Value;
		}


		/// <summary>
		/// Not done by the stand-in: storage models name their manifest token.
		/// </summary>
		protected override string GetDbProviderManifestToken(DbConnection connection)
		{
			throw new NotSupportedException("The stand-in's Entity Framework provider only loads storage models which specify a ProviderManifestToken.");
		}


		/// <summary>
		/// Not done by the stand-in: it only loads storage models, it doesn't run queries.
		/// </summary>
		protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
		{
			throw new NotSupportedException("The stand-in's Entity Framework provider doesn't run queries.");
		}
	}
}
