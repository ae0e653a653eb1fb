using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using BRINENOR.GalbeRa.ORMSupportClasses;

namespace BRINENOR.GalbeRa.DQE.MySql
{
	/// <summary>
	/// DynamicQueryEngine for MySql: builds the SELECT queries of MySql with the names and parameters of its MySqlSpecificCreator.
	/// </summary>
	public class DynamicQueryEngine : DynamicQueryEngineBase
	{
		/// <summary>
		/// CTor
		/// </summary>
		public DynamicQueryEngine() : base(new MySqlSpecificCreator())
		{
		}


		/// <summary>
		/// Creates a SELECT query of the fields in the select list, from the objects which hold them or the relations to walk.
		/// </summary>
		/// <param name="selectList">The select list.</param>
		/// <param name="fieldsPersistenceInfo">The persistence infos of the fields in the select list.</param>
		/// <param name="connectionToUse">The connection to run the query on, or null.</param>
		/// <param name="selectFilter">Optional selection filter.</param>
		/// <param name="maxNumberOfItemsToReturn">The max number of rows to return, 0 for all.</param>
		/// <param name="sortClauses">Optional sorting clauses</param>
		/// <param name="relationsToWalk">The relations to walk, or null. If it has joins, they are the FROM clause.</param>
		/// <param name="allowDuplicates">if set to <c>false</c> duplicate rows are filtered out with DISTINCT.</param>
		/// <param name="groupByClause">The group by clause, if any.</param>
		/// <returns>A ready for execution IRetrievalQuery object</returns>
		public IRetrievalQuery CreateSelectDQ(IEntityFieldCore[] selectList, IFieldPersistenceInfo[] fieldsPersistenceInfo, IDbConnection connectionToUse,
			IPredicate selectFilter, long maxNumberOfItemsToReturn, ISortExpression sortClauses, IRelationCollection relationsToWalk, bool allowDuplicates,
			IGroupByCollection groupByClause)
		{
			TraceHelper.WriteLineIf(Switch.TraceInfo, "CreateSelectDQ", "Method Enter");
			DbSpecificCreatorBase creator = this.Creator;
			int uniqueMarker = this.UniqueMarker;
			RetrievalQuery toReturn = new RetrievalQuery(connectionToUse);

			// The FROM clause is made first: it creates the aliases of the aliased objects in the current alias scope, which the names of
			// the fields then use.
			string fromClause = string.Empty;
			if(relationsToWalk != null)
			{
				fromClause = relationsToWalk.ToQueryText(creator, ref uniqueMarker);
			}
			if(fromClause.Length <= 0)
			{
				List<string> objects = new List<string>();
				for(int i = 0; i < selectList.Length; i++)
				{
					string objectName = creator.CreateObjectName(fieldsPersistenceInfo[i]);
					if(!string.IsNullOrEmpty(selectList[i].ObjectAlias))
					{
						string realAlias = creator.CreateRealAlias(selectList[i].ContainingObjectName, selectList[i].ObjectAlias, ref uniqueMarker);
						objectName = string.Format("{0} AS {1}", objectName, creator.CreateValidAlias(realAlias));
					}
					if(!objects.Contains(objectName))
					{
						objects.Add(objectName);
					}
				}
				fromClause = string.Join(", ", objects.ToArray());
			}

			StringBuilder query = new StringBuilder(256);
			query.Append(allowDuplicates ? "SELECT " : "SELECT DISTINCT ");
			for(int i = 0; i < selectList.Length; i++)
			{
				IEntityFieldCore field = selectList[i];
				IFieldPersistenceInfo persistenceInfo = fieldsPersistenceInfo[i];
				if(i > 0)
				{
					query.Append(", ");
				}
				query.Append(creator.CreateFieldName(field, persistenceInfo, field.Name, field.ObjectAlias, ref uniqueMarker, true));
				// the column is named after the field's alias where that isn't the column's name, or where an aggregate replaces the name
				if((field.Alias != persistenceInfo.SourceColumnName) || (field.AggregateFunctionToApply != AggregateFunction.None))
				{
					query.AppendFormat(" AS {0}", creator.CreateValidAlias(field.Alias));
				}
			}
			query.AppendFormat(" FROM {0}", fromClause);
			if(selectFilter != null)
			{
				string whereClause = selectFilter.ToQueryText(creator, toReturn.Parameters, ref uniqueMarker);
				if(whereClause.Length > 0)
				{
					query.AppendFormat(" WHERE {0}", whereClause);
				}
			}
			if(groupByClause != null)
			{
				string groupByList = groupByClause.ToQueryText(creator, ref uniqueMarker);
				if(groupByList.Length > 0)
				{
					query.AppendFormat(" GROUP BY {0}", groupByList);
				}
			}
			if(sortClauses != null)
			{
				string orderByList = sortClauses.ToQueryText(creator, ref uniqueMarker);
				if(orderByList.Length > 0)
				{
					query.AppendFormat(" ORDER BY {0}", orderByList);
				}
			}
			if(maxNumberOfItemsToReturn > 0)
			{
				query.AppendFormat(" LIMIT {0}", maxNumberOfItemsToReturn);
			}
			toReturn.QueryText = query.ToString();
			this.UniqueMarker = uniqueMarker;
			TraceHelper.WriteLineIf(Switch.TraceInfo, "CreateSelectDQ", "Method Exit");
			return toReturn;
		}
	}
}
