using System;
using System.Collections.Generic;
using System.Data;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// A query ready for execution, as made by a DynamicQueryEngine.
	/// </summary>
	public class RetrievalQuery : IRetrievalQuery
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="connection">The connection to run the query on, or null.</param>
		public RetrievalQuery(IDbConnection connection)
		{
			this.Connection = connection;
			this.QueryText = string.Empty;
			this.Parameters = new List<IDataParameter>();
		}

		/// <summary>Gets the connection to run the query on, or null if its caller supplies one.</summary>
		public IDbConnection Connection { get; private set; }
		/// <summary>Gets or sets the SQL text of the query.</summary>
		public string QueryText { get; set; }
		/// <summary>Gets the parameters of the query, in the order they appear in its text.</summary>
		public IList<IDataParameter> Parameters { get; private set; }
	}
}
