// Stand-in for Oracle.DataAccess.Client.OracleDataAdapter of the Oracle Data Provider for .NET: fills a DataTable with the resultset of a
// select command, opening and closing the command's connection if it's closed.
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
	/// <summary>
	/// Fills DataTables with the resultsets of a command.
	/// </summary>
	public sealed class OracleDataAdapter : DbDataAdapter
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="selectCommand">The command which selects the rows to fill with.</param>
		public OracleDataAdapter(OracleCommand selectCommand)
		{
			this.SelectCommand = selectCommand;
		}
	}
}
