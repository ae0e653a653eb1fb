using System;
using System.Data;
using BRINENOR.GalbeRa.DQE.MySql;
using BRINENOR.GalbeRa.ORMSupportClasses;
using CoreLab.MySql;

namespace GalbeRa.Examples.MySqlQueryEngine
{
	/// <summary>
	/// Example of the MySql query engine: makes a MySql creator and the persistence info of two tables, Customers and Orders, and prints the
	/// parameters, names and sub-query the creator makes. Given a connection string as argument, it also runs the sub-query on that MySql /
	/// MariaDB database (schema.sql makes its tables).
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Runs the example.
		/// </summary>
		/// <param name="args">Optional: the connection string of a MySql / MariaDB database with the tables of schema.sql.</param>
		public static int Main(string[] args)
		{
			var creator = new MySqlSpecificCreator();
			var companyName = CreateInfo("Customers", "CompanyName", MySqlType.VarChar, 50, false, 0, 0, typeof(string));
			var country = CreateInfo("Customers", "Country", MySqlType.VarChar, 30, true, 0, 0, typeof(string));
			var orderId = CreateInfo("Orders", "OrderId", MySqlType.Int32, 0, false, 10, 0, typeof(int));
			var orderCustomerId = CreateInfo("Orders", "CustomerId", MySqlType.Int32, 0, false, 10, 0, typeof(int));
			var orderDate = CreateInfo("Orders", "OrderDate", MySqlType.DateTime, 0, false, 0, 0, typeof(DateTime));
			var total = CreateInfo("Orders", "Total", MySqlType.Decimal, 0, false, 10, 2, typeof(decimal));

			Console.WriteLine("Parameter for a field value:  {0}", Describe(creator.CreateParameter(new EntityField("Total", "Order"), total, ParameterDirection.Input, 125.50m)));
			Console.WriteLine("Parameter for a null:         {0}", Describe(creator.CreateParameter(new EntityField("Country", "Customer"), country, ParameterDirection.Input, null)));
			Console.WriteLine("LIKE parameter:               {0}", Describe(creator.CreateLikeParameter("Company Name", "%Trading%")));
			Console.WriteLine("Field name with an alias:     {0}", creator.CreateFieldName(companyName, "Name", "C", true, "Customer"));
			var totalSum = new EntityField("Total", "Order") { AggregateFunctionToApply = AggregateFunction.Sum };
			int uniqueMarker = 0;
			Console.WriteLine("Aggregate:                    {0}", creator.CreateFieldName(totalSum, total, totalSum.Name, null, ref uniqueMarker, true));

			// the three latest orders of customer 1
			var selectList = new IEntityFieldCore[] { CreateOrderField("OrderId"), CreateOrderField("OrderDate"), CreateOrderField("Total") };
			var persistenceInfos = new IFieldPersistenceInfo[] { orderId, orderDate, total };
			var filter = new FieldCompareValuePredicate(CreateOrderField("CustomerId"), orderCustomerId, ComparisonOperator.Equal, 1);
			var sort = new SortClause(CreateOrderField("OrderDate"), orderDate, SortOperator.Descending);
			IRetrievalQuery subQuery = creator.CreateSubQuery(selectList, persistenceInfos, filter, 3, sort, null, null, ref uniqueMarker);
			Console.WriteLine("Sub-query:                    {0}", subQuery.QueryText);
			foreach(IDataParameter parameter in subQuery.Parameters)
			{
				Console.WriteLine("  with                        {0}", Describe(parameter));
			}
			Console.WriteLine("Unique marker after it:       {0}", uniqueMarker);
			try
			{
				creator.CreateParameter("IsActive", ParameterDirection.Input, true);
			}
			catch(NotSupportedException ex)
			{
				Console.WriteLine("Boolean value refused:        {0}", ex.Message);
			}

			if(args.Length > 0)
			{
				RunQuery(args[0], subQuery);
			}
			return 0;
		}


		/// <summary>
		/// Runs the query on the database of the connection string through MySqlConnector and prints its rows.
		/// </summary>
		private static void RunQuery(string connectionString, IRetrievalQuery query)
		{
			Console.WriteLine();
			Console.WriteLine("Rows of the sub-query:");
			using(var connection = new MySqlConnector.MySqlConnection(connectionString))
			{
				connection.Open();
				using(IDbCommand command = connection.CreateCommand())
				{
					command.CommandText = query.QueryText;
					foreach(IDataParameter parameter in query.Parameters)
					{
						IDbDataParameter toAdd = command.CreateParameter();
						toAdd.ParameterName = parameter.ParameterName;
						toAdd.DbType = parameter.DbType;
						toAdd.Value = parameter.Value;
						command.Parameters.Add(toAdd);
					}
					using(IDataReader reader = command.ExecuteReader())
					{
						var values = new string[reader.FieldCount];
						for(int i = 0; i < reader.FieldCount; i++)
						{
							values[i] = reader.GetName(i);
						}
						Console.WriteLine("  {0}", string.Join(" | ", values));
						while(reader.Read())
						{
							for(int i = 0; i < reader.FieldCount; i++)
							{
								values[i] = Convert.ToString(reader.GetValue(i));
							}
							Console.WriteLine("  {0}", string.Join(" | ", values));
						}
					}
				}
			}
		}


		/// <summary>
		/// Creates the persistence info of a column of the example's tables.
		/// </summary>
		private static FieldPersistenceInfo CreateInfo(string tableName, string columnName, MySqlType dbType, int maxLength, bool isNullable, byte precision,
			byte scale, Type dotNetType)
		{
			return new FieldPersistenceInfo(tableName, columnName, (int)dbType, maxLength, isNullable, precision, scale, dotNetType, null);
		}


		/// <summary>
		/// Creates a field of the Order entity, in the query aliased "O".
		/// </summary>
		private static EntityField CreateOrderField(string name)
		{
			return new EntityField(name, "Order") { ObjectAlias = "O" };
		}


		/// <summary>
		/// Describes the parameter given: name, type, size, precision and scale, and value.
		/// </summary>
		private static string Describe(IDataParameter parameter)
		{
			var dataParameter = (IDbDataParameter)parameter;
			object value = parameter.Value;
			return string.Format("{0} {1} size {2} precision {3} scale {4} value {5}", parameter.ParameterName, parameter.DbType, dataParameter.Size,
				dataParameter.Precision, dataParameter.Scale, (value == DBNull.Value) ? "DBNull" : string.Format("'{0}'", value));
		}
	}
}
