using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using BRINENOR.GalbeRa.DQE.MySql;
using BRINENOR.GalbeRa.ORMSupportClasses;
using CoreLab.MySql;
using Xunit;

namespace MySqlQueryEngine.Tests
{
	public class MySqlSpecificCreatorTests
	{
		/// <summary>
		/// The arguments are max length 0, precision 10 and scale 2, so Total is DECIMAL(10,2).
		/// </summary>
		private static readonly FieldPersistenceInfo OrderIdInfo = CreateInfo("Orders", "OrderId", MySqlType.Int32, 0, 10, 0, typeof(int));
		private static readonly FieldPersistenceInfo OrderDateInfo = CreateInfo("Orders", "OrderDate", MySqlType.DateTime, 0, 0, 0, typeof(DateTime));
		private static readonly FieldPersistenceInfo TotalInfo = CreateInfo("Orders", "Total", MySqlType.Decimal, 0, 10, 2, typeof(decimal));

		[Fact]
		public void ParameterForAFieldIsTypedFromItsPersistenceInfoWithTheValueConverted()
		{
			var creator = new MySqlSpecificCreator();
			// Shipped is a nullable UByte column with precision 3, whose converter turns a bool
			// into a byte.
			var shippedInfo = new FieldPersistenceInfo("Orders", "Shipped", (int)MySqlType.UByte, 0, true, 3, 0, typeof(byte), new FlagConverter());

			var total = (IDbDataParameter)creator.CreateParameter(new EntityField("Total", "Order"), TotalInfo, ParameterDirection.Input, 12.5m);
			var shipped = creator.CreateParameter(new EntityField("Shipped", "Order") { Alias = "Is Shipped" }, shippedInfo, ParameterDirection.Output, true);
			var notShipped = creator.CreateParameter(new EntityField("Shipped", "Order"), shippedInfo, ParameterDirection.Input, null);

			Assert.Equal("@Total", total.ParameterName);
			Assert.Equal(DbType.Decimal, total.DbType);
			Assert.Equal(10, total.Precision);
			Assert.Equal(2, total.Scale);
			Assert.Equal(12.5m, total.Value);
			// The alias wins over the field name, and its space becomes '_'.
			Assert.Equal("@Is_Shipped", shipped.ParameterName);
			Assert.Equal(DbType.Byte, shipped.DbType);
			Assert.Equal(ParameterDirection.Output, shipped.Direction);
			Assert.True(shipped.IsNullable);
			// The value goes through the field's converter, so true becomes (byte)1.
			Assert.Equal((byte)1, shipped.Value);
			// A null value becomes DBNull.Value, without the converter.
			Assert.Equal(DBNull.Value, notShipped.Value);
		}

		/// <summary>
		/// The type is taken from the value: char maps to String, and so does null, which has no
		/// type.
		/// </summary>
		public static TheoryData<object, DbType> ValuesAndTheirParameterTypes()
		{
			return new TheoryData<object, DbType>
			{
				{ "Alfa", DbType.String },
				{ (byte)7, DbType.Byte },
				{ (short)7, DbType.Int16 },
				{ 7, DbType.Int32 },
				{ 7L, DbType.Int64 },
				{ new DateTime(2024, 3, 1), DbType.DateTime },
				{ 7.5m, DbType.Decimal },
				{ 7.5d, DbType.Double },
				{ 7.5f, DbType.Single },
				{ new byte[] { 1, 2 }, DbType.Binary },
				{ 'x', DbType.String },
				{ null, DbType.String },
			};
		}

		[Theory]
		[MemberData(nameof(ValuesAndTheirParameterTypes))]
		public void ParameterForAValueIsTypedFromTheValuesType(object value, DbType expectedType)
		{
			var parameter = new MySqlSpecificCreator().CreateParameter("Order Id", ParameterDirection.InputOutput, value);

			// The space in the name becomes '_'.
			Assert.Equal("@Order_Id", parameter.ParameterName);
			Assert.Equal(expectedType, parameter.DbType);
			Assert.Equal(ParameterDirection.InputOutput, parameter.Direction);
			Assert.Equal(value ?? DBNull.Value, parameter.Value);
		}

		[Fact]
		public void BooleanAndGuidValuesAreRefused()
		{
			var creator = new MySqlSpecificCreator();

			var booleanRefused = Assert.Throws<NotSupportedException>(() => creator.CreateParameter("IsActive", ParameterDirection.Input, true));
			var guidRefused = Assert.Throws<NotSupportedException>(() => creator.CreateParameter("Key", ParameterDirection.Input, Guid.NewGuid()));

			Assert.Equal("Booleans are not supported in MySql databases.", booleanRefused.Message);
			Assert.Equal("GUID variables are not supported in MySql databases.", guidRefused.Message);
		}

		[Fact]
		public void LikeParameterHoldsThePatternAsItIs()
		{
			var parameter = (IDbDataParameter)new MySqlSpecificCreator().CreateLikeParameter("Company Name", "%Trad_ng%");

			Assert.Equal("@Company_Name", parameter.ParameterName);
			Assert.Equal(DbType.String, parameter.DbType);
			// The size is the pattern length: "%Trad_ng%" has 9 characters, and its wildcards are
			// kept.
			Assert.Equal(9, parameter.Size);
			Assert.Equal("%Trad_ng%", parameter.Value);
		}

		[Fact]
		public void NamesAndAliasesAreBackQuoted()
		{
			var creator = new MySqlSpecificCreator();

			Assert.Equal("`Orders`", creator.CreateObjectName(TotalInfo));
			Assert.Equal("`Orders`.`Total`", creator.CreateFieldName(TotalInfo, "Amount", null, false, "Order"));
			// An AS clause is written only when asked and when the alias differs from the field
			// name. An empty alias counts as none.
			Assert.Equal("`O`.`Total` AS `Amount`", creator.CreateFieldName(TotalInfo, "Amount", "O", true, "Order"));
			Assert.Equal("`O`.`Total`", creator.CreateFieldName(TotalInfo, "Total", "O", true, "Order"));
			Assert.Equal("`O`.`Total`", creator.CreateFieldName(TotalInfo, string.Empty, "O", true, "Order"));
			Assert.Equal("`Total` AS `Amount`", creator.CreateFieldNameSimple(TotalInfo, "Amount", true));
			Assert.Equal("`Total`", creator.CreateFieldNameSimple(TotalInfo, "Total", true));
			// Without the flag, the alias is dropped.
			Assert.Equal("`Total`", creator.CreateFieldNameSimple(TotalInfo, "Amount", false));
			// The alias is back-quoted with its space kept.
			Assert.Equal("`Order Totals`", creator.CreateValidAlias("Order Totals"));
			Assert.Equal("UPPER", creator.ToUpperFunctionName());
			Assert.Equal(string.Empty, creator.CreateHintStatement(new RdbmsHint()));
		}

		[Theory]
		[InlineData(AggregateFunction.None, "`O`.`Total`")]
		[InlineData(AggregateFunction.Avg, "AVG(`O`.`Total`)")]
		[InlineData(AggregateFunction.Count, "COUNT(`O`.`Total`)")]
		[InlineData(AggregateFunction.CountDistinct, "COUNT(DISTINCT `O`.`Total`)")]
		[InlineData(AggregateFunction.CountRow, "COUNT(*)")]
		[InlineData(AggregateFunction.Max, "MAX(`O`.`Total`)")]
		[InlineData(AggregateFunction.Min, "MIN(`O`.`Total`)")]
		[InlineData(AggregateFunction.StDev, "STDDEV(`O`.`Total`)")]
		[InlineData(AggregateFunction.Sum, "SUM(`O`.`Total`)")]
		[InlineData(AggregateFunction.Var, "VARIANCE(`O`.`Total`)")]
		public void AggregateFunctionIsAppliedOnlyWhenAsked(AggregateFunction function, string expected)
		{
			var creator = new MySqlSpecificCreator();
			var field = new EntityField("Total", "Order") { AggregateFunctionToApply = function };
			int uniqueMarker = 0;

			// The aggregate is applied only when the last argument is true. Otherwise the plain
			// field name comes back.
			Assert.Equal(expected, creator.CreateFieldName(field, TotalInfo, "Total", "O", ref uniqueMarker, true));
			Assert.Equal("`O`.`Total`", creator.CreateFieldName(field, TotalInfo, "Total", "O", ref uniqueMarker, false));
		}

		[Theory]
		[InlineData(ExOp.BitwiseAnd, "&")]
		[InlineData(ExOp.BitwiseOr, "|")]
		[InlineData(ExOp.BitwiseXOr, "^")]
		[InlineData(ExOp.Mod, "%")]
		public void ExpressionOperatorsHaveTheirMySqlForm(ExOp operatorToConvert, string expected)
		{
			Assert.Equal(expected, new MySqlSpecificCreator().ConvertExpressionOperator(operatorToConvert));
		}

		[Fact]
		public void SubQueryCountsOnFromTheUniqueMarkerInAnAliasScopeOfItsOwn()
		{
			var creator = new MySqlSpecificCreator();
			var selectList = new IEntityFieldCore[] { CreateOrderField("OrderId"), CreateOrderField("OrderDate"), CreateOrderField("Total") };
			// The third entry is replaced by a field aliased Amount, so the select list gets AS
			// `Amount`.
			selectList[2] = new EntityField("Total", "Order") { ObjectAlias = "O", Alias = "Amount" };
			var infos = new IFieldPersistenceInfo[] { OrderIdInfo, OrderDateInfo, TotalInfo };
			var filter = new FieldCompareValuePredicate(CreateOrderField("Total"), TotalInfo, ComparisonOperator.GreaterEqual, 100m);
			var sort = new SortClause(CreateOrderField("OrderDate"), OrderDateInfo, SortOperator.Descending);
			// The marker starts at 4. The first sub-query takes 5 for its alias O_5 and 6 for
			// parameter @Total6. The second takes 7 for O_7.
			int uniqueMarker = 4;

			IRetrievalQuery subQuery = creator.CreateSubQuery(selectList, infos, filter, 5, sort, null, null, ref uniqueMarker);
			int markerAfterFirst = uniqueMarker;
			IRetrievalQuery singleRow = creator.CreateSubQuery(new IEntityFieldCore[] { CreateOrderField("OrderId") }, new IFieldPersistenceInfo[] { OrderIdInfo },
				null, 1, null, null, null, ref uniqueMarker);

			Assert.Equal("SELECT DISTINCT `O_5`.`OrderId`, `O_5`.`OrderDate`, `O_5`.`Total` AS `Amount` FROM `Orders` AS `O_5` " +
				"WHERE `O_5`.`Total` >= @Total6 ORDER BY `O_5`.`OrderDate` DESC LIMIT 5", subQuery.QueryText);
			var parameter = Assert.Single(subQuery.Parameters);
			Assert.Equal("@Total6", parameter.ParameterName);
			Assert.Equal(100m, parameter.Value);
			Assert.Equal(6, markerAfterFirst);
			Assert.Equal("SELECT `O_7`.`OrderId` FROM `Orders` AS `O_7` LIMIT 1", singleRow.QueryText);
			Assert.Equal(7, uniqueMarker);
			// the sub-queries' aliases were created in scopes of their own, which are gone: outside them the alias is used as it is
			Assert.Equal("`O`.`OrderId`", creator.CreateFieldName(OrderIdInfo, "OrderId", "O", false, "Order"));
		}

		/// <summary>
		/// Infos built here are not nullable and have no converter.
		/// </summary>
		private static FieldPersistenceInfo CreateInfo(string tableName, string columnName, MySqlType dbType, int maxLength, byte precision, byte scale,
			Type dotNetType)
		{
			return new FieldPersistenceInfo(tableName, columnName, (int)dbType, maxLength, false, precision, scale, dotNetType, null);
		}

		private static EntityField CreateOrderField(string name)
		{
			return new EntityField(name, "Order") { ObjectAlias = "O" };
		}

		/// <summary>
		/// Type converter of a boolean field stored in a TINYINT UNSIGNED column as 1 / 0.
		/// </summary>
		private class FlagConverter : TypeConverter
		{
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				// Culture and destination type are ignored: true gives 1 and false gives 0. The
				// value must be a bool.
				return (byte)((bool)value ? 1 : 0);
			}
		}
	}
}
