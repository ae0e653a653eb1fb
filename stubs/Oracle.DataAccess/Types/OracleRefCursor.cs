// Stand-in for Oracle.DataAccess.Types.OracleRefCursor of the Oracle Data Provider for .NET: the .NET type of the values of REF CURSOR
// parameters, which the Oracle driver (018) names as the .NET type of its REF CURSOR db type.
namespace Oracle.DataAccess.Types
{
	/// <summary>
	/// The value of a REF CURSOR parameter: a cursor over a resultset of a stored procedure.
	/// </summary>
	public sealed class OracleRefCursor
	{
	}
}
