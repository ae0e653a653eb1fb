using System;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// Sorts a query on one field, e.g. `Orders`.`OrderDate` DESC.
	/// </summary>
	public class SortClause : ISortExpression
	{
		private readonly IEntityFieldCore _field;
		private readonly IFieldPersistenceInfo _persistenceInfo;
		private readonly SortOperator _sortOperator;

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="field">The field to sort on.</param>
		/// <param name="persistenceInfo">The persistence info of the field.</param>
		/// <param name="sortOperator">The direction to sort in.</param>
		public SortClause(IEntityFieldCore field, IFieldPersistenceInfo persistenceInfo, SortOperator sortOperator)
		{
			_field = field;
			_persistenceInfo = persistenceInfo;
			_sortOperator = sortOperator;
		}


		/// <summary>
		/// Creates the SQL text of the sort clause: the field's name and the direction.
		/// </summary>
		/// <param name="creator">The database specific creator of the query.</param>
		/// <param name="uniqueMarker">For unique naming of aliases.</param>
		/// <returns>the sorted field</returns>
		public string ToQueryText(DbSpecificCreatorBase creator, ref int uniqueMarker)
		{
			string fieldName = creator.CreateFieldName(_field, _persistenceInfo, _field.Name, _field.ObjectAlias, ref uniqueMarker, false);
			return string.Format("{0} {1}", fieldName, (_sortOperator == SortOperator.Descending) ? "DESC" : "ASC");
		}
	}
}
