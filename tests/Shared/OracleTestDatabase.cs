using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using SD.GalbeRa.DBDriverCore;
using Xunit;

namespace Tests.Shared
{
	/// <summary>
	/// Test scaffolding of the tests which read the Oracle driver's test database (tests/OracleDriver.Tests/OracleTestSchema.sql over the
	/// Oracle stand-in's dictionary views in PostgreSQL), whose connection the environment variable GALBERA_ORACLE_TEST_DB gives in Oracle's 
	/// form: 'data source=host:port/database;user id=...;password=...'. .ci/run starts the database and sets it.
	/// </summary>
	internal static class OracleTestDatabase
	{
		internal const string ConnectionVariableName = "GALBERA_ORACLE_TEST_DB";
		internal const string OracleDriverID = "A8034CB0-319D-4cdd-BC7D-1E7CFDBA3B74";

		/// <summary>
		/// Gets the connection elements of the test database, read from the environment variable. Fails the test if it isn't set.
		/// </summary>
		/// <param name="catalogName">The name of the catalog: the database of the data source, in upper case.</param>
		internal static Dictionary<ConnectionElement, string> GetConnectionElements(out string catalogName)
		{
			string connection = Environment.GetEnvironmentVariable(ConnectionVariableName);
			Assert.False(string.IsNullOrEmpty(connection), ConnectionVariableName + " isn't set: it has to name the test database which .ci/run starts, " +
																					"'data source=host:port/database;user id=...;password=...'");
			var builder = new DbConnectionStringBuilder { ConnectionString = connection };
			string dataSource = (string)builder["data source"];
			catalogName = dataSource.Substring(dataSource.IndexOf('/') + 1).ToUpperInvariant();
			return new Dictionary<ConnectionElement, string>
					{
						{ ConnectionElement.ServerName, dataSource },
						{ ConnectionElement.UserName, (string)builder["user id"] },
						{ ConnectionElement.Password, (string)builder["password"] },
						{ ConnectionElement.InitialCatalog, catalogName }
					};
		}


		/// <summary>
		/// Executes the SQL specified on the database of the driver specified, through the driver.
		/// </summary>
		internal static void ExecuteOnDatabase(DBDriverBase driver, string sql)
		{
			var result = driver.ExecuteSqlString(null, sql, string.Empty, false, false);
			Assert.Null(result.ExceptionCaughtDuringExecution);
			Assert.All(result.QueryResults, r => Assert.Null(r.ExceptionCaughtDuringExecution));
		}


		/// <summary>
		/// Gets the application folder of the build: bin/, which holds the programs and the Drivers folder with the Oracle driver. The tests
		/// run from bin/tests/&lt;project&gt;/.
		/// </summary>
		internal static string GetBuildApplicationFolder()
		{
			return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
		}
	}
}
