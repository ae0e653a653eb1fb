using System;
using System.Collections.Generic;
using System.Data;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// Predicate which compares a field with a value, e.g. `Orders`.`CustomerId` = @CustomerId1.
	/// </summary>
	public class FieldCompareValuePredicate : IPredicate
	{
		private readonly IEntityFieldCore _field;
		private readonly IFieldPersistenceInfo _persistenceInfo;
		private readonly ComparisonOperator _operator;
		private readonly object _value;

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="field">The field to compare.</param>
		/// <param name="persistenceInfo">The persistence info of the field.</param>
		/// <param name="comparisonOperator">The operator to compare with.</param>
		/// <param name="value">The value to compare the field with.</param>
		public FieldCompareValuePredicate(IEntityFieldCore field, IFieldPersistenceInfo persistenceInfo, ComparisonOperator comparisonOperator, object value)
		{
			_field = field;
			_persistenceInfo = persistenceInfo;
			_operator = comparisonOperator;
			_value = value;
		}


		/// <summary>
		/// Creates the SQL text of the predicate. The value is passed as a parameter named after the field's alias and the unique marker, so
		/// that predicates on the same field in a query and its sub-queries have parameters of their own.
		/// </summary>
		/// <param name="creator">The database specific creator of the query.</param>
		/// <param name="parameters">The parameters of the query, to which the parameter of the value is added.</param>
		/// <param name="uniqueMarker">For unique naming of the parameter; advanced by one.</param>
		/// <returns>the comparison</returns>
		public string ToQueryText(DbSpecificCreatorBase creator, IList<IDataParameter> parameters, ref int uniqueMarker)
		{
			uniqueMarker++;
			object realValue = creator.GetRealValue(_value, _persistenceInfo.TypeConverterToUse, _persistenceInfo.ActualDotNetType);
			IDataParameter parameter = creator.CreateParameter(string.Format("{0}{1}", _field.Alias, uniqueMarker), ParameterDirection.Input, realValue);
			parameters.Add(parameter);
			string fieldName = creator.CreateFieldName(_field, _persistenceInfo, _field.Name, _field.ObjectAlias, ref uniqueMarker, false);
			return string.Format("{0} {1} {2}", fieldName, OperatorToString(_operator), parameter.ParameterName);
		}


		/// <summary>
		/// Converts the comparison operator to its SQL form.
		/// </summary>
		private static string OperatorToString(ComparisonOperator comparisonOperator)
		{
			switch(comparisonOperator)
			{
				case ComparisonOperator.NotEqual:
					return "<>";
				case ComparisonOperator.GreaterThan:
					return ">";
				case ComparisonOperator.GreaterEqual:
					return ">=";
				case ComparisonOperator.LesserThan:
					return "<";
				case ComparisonOperator.LesserEqual:
					return "<=";
				default:
					return "=";
			}
		}
	}
}
