using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// Base class of the database specific creators, which make the parameters, names and sub-queries of their database for the query engine.
	/// Keeps a stack of alias scopes: the aliases created for the objects of a query are recorded in the current scope, and a sub-query gets
	/// a scope of its own on top of its outer query's.
	/// </summary>
	[Serializable]
	public abstract class DbSpecificCreatorBase
	{
		private readonly Stack<Dictionary<string, string>> _aliasScopes;

		/// <summary>
		/// CTor
		/// </summary>
		protected DbSpecificCreatorBase()
		{
			_aliasScopes = new Stack<Dictionary<string, string>>();
			_aliasScopes.Push(new Dictionary<string, string>());
		}


		/// <summary>
		/// Creates the parameter for the value of the field given, typed from the field's persistence info.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <param name="persistenceInfo">Persistence info of the field</param>
		/// <param name="direction">The direction.</param>
		/// <param name="valueToSet">The value to set.</param>
		/// <returns>IDbDataParameter instance ready for use with a database of the specific type.</returns>
		public abstract IDataParameter CreateParameter(IEntityFieldCore field, IFieldPersistenceInfo persistenceInfo, ParameterDirection direction, object valueToSet);

		/// <summary>
		/// Creates the parameter given, typed from the value's type.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="direction">The direction.</param>
		/// <param name="value">The value.</param>
		/// <returns>IDbDataParameter instance ready for use with a database of the specific type.</returns>
		public abstract IDataParameter CreateParameter(string name, ParameterDirection direction, object value);

		/// <summary>
		/// Creates a Like parameter for pattern matching.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="pattern">The pattern.</param>
		/// <returns>ready to use parameter with the Like pattern.</returns>
		public abstract IDataParameter CreateLikeParameter(string fieldName, string pattern);

		/// <summary>
		/// Creates the fieldname ready for use with the DBMS, prefixed with the object name or alias.
		/// </summary>
		/// <param name="persistenceInfo">Persistence info of the field</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="objectAlias">The object alias.</param>
		/// <param name="appendAlias">if set to <c>true</c> the field name is appended as alias.</param>
		/// <param name="containingObjectName">Name of the containing object.</param>
		/// <returns>String with the fieldname properly set for use with the DBMS</returns>
		public abstract string CreateFieldName(IFieldPersistenceInfo persistenceInfo, string fieldName, string objectAlias, bool appendAlias, string containingObjectName);

		/// <summary>
		/// Creates the fieldname of the field given, with its aggregate function applied if asked.
		/// </summary>
		/// <param name="fieldCore">The field core.</param>
		/// <param name="persistenceInfo">The persistence info.</param>
		/// <param name="fieldName">The name of the field directly.</param>
		/// <param name="objectAlias">The alias object of the object containing the field (if any).</param>
		/// <param name="uniqueMarker">For unique naming of needed aliases</param>
		/// <param name="applyAggregateFunction">If true the aggregate function of fieldCore is applied</param>
		/// <returns>The fieldname properly set for use with the DBMS</returns>
		public abstract string CreateFieldName(IEntityFieldCore fieldCore, IFieldPersistenceInfo persistenceInfo, string fieldName, string objectAlias,
			ref int uniqueMarker, bool applyAggregateFunction);

		/// <summary>
		/// Creates the fieldname ready for use with the DBMS without object name or alias, for the query engine.
		/// </summary>
		/// <param name="persistenceInfo">Persistence info of the field</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="appendAlias">if set to <c>true</c> the field name is appended as alias.</param>
		/// <returns>ready to use fieldname</returns>
		public abstract string CreateFieldNameSimple(IFieldPersistenceInfo persistenceInfo, string fieldName, bool appendAlias);

		/// <summary>
		/// Creates a valid alias for the DBMS from the given raw alias.
		/// </summary>
		/// <param name="rawAlias">The raw alias.</param>
		/// <returns>the alias ready for use with the DBMS</returns>
		public abstract string CreateValidAlias(string rawAlias);

		/// <summary>
		/// Returns the function which converts an expression's value to upper case.
		/// </summary>
		/// <returns>to-upper function string</returns>
		public abstract string ToUpperFunctionName();

		/// <summary>
		/// Creates the query of a sub-query, built by a nested query engine of the database which shares this creator's alias scopes.
		/// </summary>
		/// <param name="selectList">The select list.</param>
		/// <param name="fieldPersistenceInfos">The persistence infos of the fields in the select list.</param>
		/// <param name="selectFilter">Optional selection filter.</param>
		/// <param name="maxNumberOfItemsToReturn">The max number of items to return, 0 for all.</param>
		/// <param name="sortClauses">Optional sorting clauses</param>
		/// <param name="relationsToWalk">The relations to walk.</param>
		/// <param name="groupByClause">The group by clause, if any.</param>
		/// <param name="uniqueMarker">For unique naming of needed aliases</param>
		/// <returns>A ready for execution IRetrievalQuery object</returns>
		public abstract IRetrievalQuery CreateSubQuery(IEntityFieldCore[] selectList, IFieldPersistenceInfo[] fieldPersistenceInfos, IPredicate selectFilter,
			long maxNumberOfItemsToReturn, ISortExpression sortClauses, IRelationCollection relationsToWalk, IGroupByCollection groupByClause, ref int uniqueMarker);


		/// <summary>
		/// Creates an object name: the name of the table, view or function the persistence info names. Derived creators quote it for their DBMS.
		/// </summary>
		/// <param name="persistenceInfo">The persistence info.</param>
		/// <returns>the object name</returns>
		public virtual string CreateObjectName(IFieldPersistenceInfo persistenceInfo)
		{
			return persistenceInfo.SourceObjectName;
		}


		/// <summary>
		/// Converts the expression operator to a string. The operators have no form common to all databases: each creator converts the ones
		/// its DBMS has, and the others are refused here.
		/// </summary>
		/// <param name="operatorToConvert">The expression operator to convert.</param>
		/// <returns>String representing the enum value</returns>
		public virtual string ConvertExpressionOperator(ExOp operatorToConvert)
		{
			throw new NotSupportedException(string.Format("The operator '{0}' isn't supported by this database.", operatorToConvert));
		}


		/// <summary>
		/// Creates the alias under which the object with the alias given is named in the query being built, and records it in the current alias
		/// scope. The alias is made unique with the unique marker; an object which already has an alias in the current scope keeps it.
		/// </summary>
		/// <param name="containingObjectName">Name of the object (entity) aliased.</param>
		/// <param name="objectAlias">The alias given to the object.</param>
		/// <param name="uniqueMarker">For unique naming of the alias; advanced by one if an alias is created.</param>
		/// <returns>the alias to use in the query</returns>
		public string CreateRealAlias(string containingObjectName, string objectAlias, ref int uniqueMarker)
		{
			Dictionary<string, string> currentScope = _aliasScopes.Peek();
			string key = CreateAliasKey(containingObjectName, objectAlias);
			string realAlias;
			if(!currentScope.TryGetValue(key, out realAlias))
			{
				uniqueMarker++;
				realAlias = string.Format("{0}_{1}", objectAlias, uniqueMarker);
				currentScope.Add(key, realAlias);
			}
			return realAlias;
		}


		/// <summary>
		/// Finds the alias under which the object with the alias given is named in the query: the alias created for it in the current scope or,
		/// for a sub-query referring to its outer query, in the nearest scope below it. An alias created in no scope is used as it is.
		/// </summary>
		/// <param name="containingObjectName">Name of the object (entity) aliased.</param>
		/// <param name="objectAlias">The alias given to the object, or null / empty if it has none.</param>
		/// <returns>the alias to use, or the empty string if the object has no alias</returns>
		protected string FindRealAlias(string containingObjectName, string objectAlias)
		{
			if(string.IsNullOrEmpty(objectAlias))
			{
				return string.Empty;
			}
			string key = CreateAliasKey(containingObjectName, objectAlias);
			string realAlias;
			foreach(Dictionary<string, string> scope in _aliasScopes)
			{
				if(scope.TryGetValue(key, out realAlias))
				{
					return realAlias;
				}
			}
			return objectAlias;
		}


		/// <summary>
		/// Opens a new alias scope on top of the current one, e.g. for a sub-query.
		/// </summary>
		protected void CreateNewAliasScope()
		{
			_aliasScopes.Push(new Dictionary<string, string>());
		}


		/// <summary>
		/// Closes the current alias scope: the aliases created in it are no longer found.
		/// </summary>
		protected void DestroyCurrentAliasScope()
		{
			_aliasScopes.Pop();
		}


		/// <summary>
		/// Gets the value to store for the value given: the value converted to the column's .NET type by the field's type converter, if it has one.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="typeConverterToUse">The field's type converter, or null.</param>
		/// <param name="actualDotNetType">The .NET type of the column.</param>
		/// <returns>the value to store; null if value is null</returns>
		protected internal object GetRealValue(object value, TypeConverter typeConverterToUse, Type actualDotNetType)
		{
			if((typeConverterToUse == null) || (value == null) || (value == DBNull.Value))
			{
				return value;
			}
			return typeConverterToUse.ConvertTo(value, actualDotNetType);
		}


		/// <summary>
		/// Converts the field to its name in the query, prefixed with the (real) alias or the name of its object, without aggregate function.
		/// </summary>
		/// <param name="fieldCore">The field core.</param>
		/// <param name="persistenceInfo">The persistence info.</param>
		/// <param name="fieldName">The name of the field directly.</param>
		/// <param name="objectAlias">The alias of the object containing the field (if any).</param>
		/// <param name="uniqueMarker">For unique naming of needed aliases</param>
		/// <param name="applyAggregateFunction">If true the caller applies the aggregate function of the field to the name.</param>
		/// <returns>the name of the field</returns>
		protected string ConvertFieldToRawName(IEntityFieldCore fieldCore, IFieldPersistenceInfo persistenceInfo, string fieldName, string objectAlias,
			ref int uniqueMarker, bool applyAggregateFunction)
		{
			return this.CreateFieldName(persistenceInfo, fieldName, objectAlias, false, fieldCore.ContainingObjectName);
		}


		/// <summary>
		/// Sets this creator in the query engine given, so that the queries the engine builds share this creator's alias scopes.
		/// </summary>
		/// <param name="dqe">The query engine.</param>
		protected void SetCreatorInDQE(DynamicQueryEngineBase dqe)
		{
			dqe.Creator = this;
		}


		/// <summary>
		/// Creates the key of an aliased object in an alias scope.
		/// </summary>
		private static string CreateAliasKey(string containingObjectName, string objectAlias)
		{
			return string.Format("{0}:{1}", containingObjectName, objectAlias);
		}
	}
}
