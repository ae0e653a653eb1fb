using System;
using System.Collections.Generic;
using System.Data;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// A filter of a query, rendered as the condition of a WHERE clause.
	/// </summary>
	public interface IPredicate
	{
		/// <summary>
		/// Creates the SQL text of the predicate, with the names and parameters made by the creator given.
		/// </summary>
		/// <param name="creator">The database specific creator of the query.</param>
		/// <param name="parameters">The parameters of the query, to which the parameters of the predicate are added.</param>
		/// <param name="uniqueMarker">For unique naming of parameters and aliases; advanced past the ones the predicate used.</param>
		/// <returns>the condition, or the empty string if the predicate has none</returns>
		string ToQueryText(DbSpecificCreatorBase creator, IList<IDataParameter> parameters, ref int uniqueMarker);
	}


	/// <summary>
	/// The sorting of a query, rendered as the list of an ORDER BY clause.
	/// </summary>
	public interface ISortExpression
	{
		/// <summary>
		/// Creates the SQL text of the sort expression, with the names made by the creator given.
		/// </summary>
		/// <param name="creator">The database specific creator of the query.</param>
		/// <param name="uniqueMarker">For unique naming of aliases.</param>
		/// <returns>the list of sorted fields, or the empty string if there are none</returns>
		string ToQueryText(DbSpecificCreatorBase creator, ref int uniqueMarker);
	}


	/// <summary>
	/// The grouping of a query, rendered as the list of a GROUP BY clause.
	/// </summary>
	public interface IGroupByCollection
	{
		/// <summary>
		/// Creates the SQL text of the grouping, with the names made by the creator given.
		/// </summary>
		/// <param name="creator">The database specific creator of the query.</param>
		/// <param name="uniqueMarker">For unique naming of aliases.</param>
		/// <returns>the list of grouped fields, or the empty string if there are none</returns>
		string ToQueryText(DbSpecificCreatorBase creator, ref int uniqueMarker);
	}


	/// <summary>
	/// The relations walked by a query, rendered as the joined objects of its FROM clause.
	/// </summary>
	public interface IRelationCollection
	{
		/// <summary>
		/// Creates the SQL text of the joins, with the names made by the creator given. The aliases of the joined objects are created
		/// in the creator's current alias scope.
		/// </summary>
		/// <param name="creator">The database specific creator of the query.</param>
		/// <param name="uniqueMarker">For unique naming of aliases; advanced past the ones the joins used.</param>
		/// <returns>the joined objects, or the empty string if there are no relations</returns>
		string ToQueryText(DbSpecificCreatorBase creator, ref int uniqueMarker);
	}


	/// <summary>
	/// A query ready for execution: its SQL text and its parameters.
	/// </summary>
	public interface IRetrievalQuery
	{
		/// <summary>
		/// Gets the connection to run the query on, or null if its caller supplies one.
		/// </summary>
		IDbConnection Connection { get; }
		/// <summary>
		/// Gets the SQL text of the query.
		/// </summary>
		string QueryText { get; }
		/// <summary>
		/// Gets the parameters of the query, in the order they appear in its text.
		/// </summary>
		IList<IDataParameter> Parameters { get; }
	}
}
