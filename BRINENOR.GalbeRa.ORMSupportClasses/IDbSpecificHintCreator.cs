using System;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// Interface of the database specific creators which convert RDBMS hints into SQL.
	/// </summary>
	public interface IDbSpecificHintCreator
	{
		/// <summary>
		/// Creates the RdbmsHint sql code. If the implementation doesn't support the hint, String.Empty should be returned.
		/// </summary>
		/// <param name="hint">The hint to convert</param>
		/// <param name="values">possible input values to construct the hint. Can be null.</param>
		/// <returns>string representation of the query hint, or string.Empty if the hint isn't supported</returns>
		string CreateHintStatement(RdbmsHint hint, params object[] values);
	}
}
