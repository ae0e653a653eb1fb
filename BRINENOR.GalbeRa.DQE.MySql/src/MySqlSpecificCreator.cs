using System;
using System.Text;
using System.Data;
using System.Diagnostics;
using CoreLab.MySql;
using BRINENOR.GalbeRa.ORMSupportClasses;

namespace BRINENOR.GalbeRa.DQE.MySql
{
	/// <summary>
	/// For MySql DBMS specific code
	/// </summary>
	[Serializable]
	public class MySqlSpecificCreator : DbSpecificCreatorBase, IDbSpecificHintCreator
	{
		/// <summary>
		/// CTor
		/// </summary>
		public MySqlSpecificCreator()
		{
		}


		/// <summary>
		/// Creates the parameter given.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <param name="persistenceInfo">Persistence info of the field</param>
		/// <param name="direction">The direction.</param>
		/// <param name="valueToSet">The value to set.</param>
		/// <returns>
		/// IDbDataParameter instance ready for use with a database of the specific type.
		/// </returns>
		public override IDataParameter CreateParameter(IEntityFieldCore field, IFieldPersistenceInfo persistenceInfo, ParameterDirection direction, object valueToSet)
		{
			// Runs the field's type converter first so the stored value matches the column's .NET
			// type. A null result is sent as DBNull, since a null Value would not mark the
			// parameter as SQL NULL.
			object realValue = this.GetRealValue(valueToSet, persistenceInfo.TypeConverterToUse, persistenceInfo.ActualDotNetType);
			if(realValue == null)
			{
				realValue = DBNull.Value;
			}

			// The column's db type is stored as an int in persistence info and is cast straight to
			// MySqlType, so it must hold a valid MySqlType value. Length, nullability, precision
			// and scale all come from the same persistence info.
			return new MySqlParameter(this.CreateParameterName(field.Alias), (MySqlType)persistenceInfo.SourceColumnDbType, persistenceInfo.SourceColumnMaxLength, 
				direction, persistenceInfo.SourceColumnIsNullable, persistenceInfo.SourceColumnPrecision, persistenceInfo.SourceColumnScale,
				"", DataRowVersion.Default, realValue);
		}


		/// <summary>
		/// Creates the parameter given
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="direction">The direction.</param>
		/// <param name="value">The value.</param>
		/// <returns>
		/// IDbDataParameter instance ready for use with a database of the specific type.
		/// </returns>
		public override IDataParameter CreateParameter(string name, ParameterDirection direction, object value)
		{
			MySqlType parameterType = MySqlType.VarChar;
			// Switches on the full name of the runtime type. A null value makes the switch
			// expression null, which matches no case and falls to the default VarChar; the value
			// is then sent as DBNull.
			switch (value == null ? null : value.GetType().UnderlyingSystemType.FullName)
			{
				case "System.String":
					parameterType = MySqlType.VarChar;
					break;
				case "System.Byte":
					parameterType = MySqlType.UByte;
					break;
				case "System.Int32":
					parameterType = MySqlType.Int32;
					break;
				case "System.Int16":
					parameterType = MySqlType.Int16;
					break;
				case "System.Int64":
					parameterType = MySqlType.Int64;
					break;
				case "System.DateTime":
					parameterType = MySqlType.DateTime;
					break;
				case "System.Decimal":
					parameterType = MySqlType.Decimal;
					break;
				case "System.Double":
					parameterType = MySqlType.Double;
					break;
				case "System.Single":
					parameterType = MySqlType.Float;
					break;
				case "System.Boolean":
					// Boolean and Guid values throw here instead of producing a parameter, so
					// callers must convert such values before passing them in.
					throw new NotSupportedException("Booleans are not supported in MySql databases.");
				case "System.Byte[]":
					parameterType = MySqlType.Blob;
					break;
				case "System.Guid":
					throw new NotSupportedException("GUID variables are not supported in MySql databases.");
				default:
					parameterType = MySqlType.VarChar;
					break;
			}
			IDataParameter toReturn = new MySqlParameter(this.CreateParameterName(name), parameterType);
			if(value==null)
			{
				toReturn.Value = DBNull.Value;
			}
			else
			{
				toReturn.Value = value;
			}
			toReturn.Direction = direction;
			return toReturn;
		}


		/// <summary>
		/// Creates a Like parameter for pattern matching. The pattern is passed as the parameter value as-is.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="pattern">The pattern.</param>
		/// <returns>ready to use parameter with the Like pattern, if DBMS specific.</returns>
		public override IDataParameter CreateLikeParameter(string fieldName, string pattern)
		{
			// The parameter size is the pattern length, e.g. "%ab%" gives size 4. The pattern is
			// used unchanged, so any wildcards must already be in it.
			return new MySqlParameter(this.CreateParameterName(fieldName), 
				MySqlType.VarChar, pattern.Length, ParameterDirection.Input, false, 0, 0, "", 
				DataRowVersion.Default, pattern);
		}





		/// <summary>
		/// Creates the fieldname ready for use with the DBMS, prefixed with the object name or alias.
		/// </summary>
		/// <param name="persistenceInfo">Persistence info of the field</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="objectAlias">The object alias.</param>
		/// <param name="appendAlias">if set to <c>true</c> [append alias].</param>
		/// <param name="containingObjectName">Name of the containing object.</param>
		/// <returns>
		/// String with the fieldname properly set for use with the DBMS
		/// </returns>
		public override string CreateFieldName(IFieldPersistenceInfo persistenceInfo, string fieldName, string objectAlias, 
			bool appendAlias, string containingObjectName)
		{
			StringBuilder toReturn = new StringBuilder(128);
			string realAlias = this.FindRealAlias(containingObjectName, objectAlias);
			// With no real alias the field is prefixed with the backtick-quoted table name, e.g.
			// `Orders`.`Id`; otherwise with the quoted alias, e.g. `O`.`Id`.
			if(realAlias.Length <= 0)
			{
				toReturn.AppendFormat("{0}.", this.CreateObjectName(persistenceInfo));
			}
			else
			{
				toReturn.AppendFormat("`{0}`.", realAlias);
			}
			toReturn.AppendFormat("`{0}`", persistenceInfo.SourceColumnName);
			// The AS clause is added only when it changes something: the field name must be
			// non-empty and differ from the column name.
			if(appendAlias && (fieldName != persistenceInfo.SourceColumnName) && (fieldName.Length > 0))
			{
				toReturn.AppendFormat(" AS `{0}`", fieldName);
			}
			return toReturn.ToString();
		}


		/// <summary>
		/// Creates an object name, ready for use with the DBMS to specify an object: a table name, view name or function name.
		/// </summary>
		/// <param name="persistenceInfo">The persistence info.</param>
		/// <returns>Ready for use tablename</returns>
		public override string CreateObjectName(IFieldPersistenceInfo persistenceInfo)
		{
			// The whole name returned by the base class is wrapped in one pair of backticks, e.g.
			// Orders becomes `Orders`.
			return string.Format("`{0}`", base.CreateObjectName(persistenceInfo));
		}


		/// <summary>
		/// Gets the fieldname given.
		/// </summary>
		/// <param name="fieldCore">The field core.</param>
		/// <param name="persistenceInfo">The persistence info.</param>
		/// <param name="fieldName">The name of the field directly.</param>
		/// <param name="objectAlias">The alias object of the object containing the field (if any).</param>
		/// <param name="uniqueMarker">For unique naming of needed aliases</param>
		/// <param name="applyAggregateFunction">If true it will consider the aggregate function on fieldCore</param>
		/// <returns>The fieldname properly set for use with the DBMS</returns>
		public override string CreateFieldName(IEntityFieldCore fieldCore, IFieldPersistenceInfo persistenceInfo, string fieldName, string objectAlias, 
			ref int uniqueMarker, bool applyAggregateFunction)
		{
			// The raw name is built first; it is wrapped in an aggregate function only when
			// applyAggregateFunction is true.
			string toReturn = this.ConvertFieldToRawName(fieldCore, persistenceInfo, fieldName, objectAlias, ref uniqueMarker, applyAggregateFunction);

			if(applyAggregateFunction)
			{
				StringBuilder aggregateBuilder = new StringBuilder(128);
				switch(fieldCore.AggregateFunctionToApply)
				{
					case AggregateFunction.Avg:
						aggregateBuilder.AppendFormat("AVG({0})", toReturn);
						break;
					case AggregateFunction.Count:
						aggregateBuilder.AppendFormat("COUNT({0})", toReturn);
						break;
					case AggregateFunction.CountDistinct:
						aggregateBuilder.AppendFormat("COUNT(DISTINCT {0})", toReturn);
						break;
					case AggregateFunction.CountRow:
						// COUNT(*) ignores the field name and counts rows, including rows where
						// the field is NULL.
						aggregateBuilder.Append("COUNT(*)");
						break;
					case AggregateFunction.Max:
						aggregateBuilder.AppendFormat("MAX({0})", toReturn);
						break;
					case AggregateFunction.Min:
						aggregateBuilder.AppendFormat("MIN({0})", toReturn);
						break;
					case AggregateFunction.StDev:
						aggregateBuilder.AppendFormat("STDDEV({0})", toReturn);
						break;
					case AggregateFunction.Sum:
						aggregateBuilder.AppendFormat("SUM({0})", toReturn);
						break;
					case AggregateFunction.Var:
						aggregateBuilder.AppendFormat("VARIANCE({0})", toReturn);
						break;
					case AggregateFunction.None:
					default:
						// None, and any value not listed above, returns the raw name unwrapped.
						aggregateBuilder.Append(toReturn);
						break;
				}
				return aggregateBuilder.ToString();
			}
			return toReturn;
		}

		/// <summary>
		/// Creates the fieldname ready for use with the DBMS, simple version, for internal use. Constructs the fieldname based on the information
		/// given. Only used by the DynamicQuery Engine.
		/// </summary>
		/// <param name="persistenceInfo">Persistence info of the field</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="appendAlias">if set to <c>true</c> An alias is appended to the fieldname.</param>
		/// <returns>ready to use fieldname</returns>
		public override string CreateFieldNameSimple(IFieldPersistenceInfo persistenceInfo, string fieldName, bool appendAlias)
		{
			// Without appendAlias only the quoted column name is returned, whatever fieldName
			// holds.
			if(appendAlias)
			{
				// should an alias be appended, if the alias is different from the fieldname
				if((fieldName != persistenceInfo.SourceColumnName) && (fieldName.Length > 0))
				{
					return string.Format("`{0}` AS `{1}`", persistenceInfo.SourceColumnName, fieldName);
				}
				// fall through: if the fieldname and the alias are the same the alias can be discarded. 
				return string.Format("`{0}`", persistenceInfo.SourceColumnName);
			}

			return string.Format("`{0}`", persistenceInfo.SourceColumnName);
		}


		/// <summary>
		/// Converts the expression operator to a string
		/// </summary>
		/// <param name="operatorToConvert">The expression operator to convert.</param>
		/// <returns>
		/// String representing the enum value
		/// </returns>
		public override string ConvertExpressionOperator(ExOp operatorToConvert)
		{
			string toReturn = String.Empty;
			switch(operatorToConvert)
			{
				case ExOp.BitwiseAnd:
					toReturn="&";
					break;
				case ExOp.BitwiseOr:
					toReturn="|";
					break;
				case ExOp.BitwiseXOr:
					toReturn="^";
					break;
				case ExOp.Mod:
					toReturn = "%";
					break;
				default:
					// Every operator not handled above is rendered by the base class.
					toReturn = base.ConvertExpressionOperator(operatorToConvert);
					break;
			}
			return toReturn;
		}



		/// <summary>
		/// Creates a valid alias from the given raw alias. Converts the raw alias into a valid DBMS alias. No logic to cache
		/// various raw aliases to maintain uniqueness.
		/// </summary>
		/// <param name="rawAlias">The raw alias.</param>
		/// <returns>the alias quoted for use with the DBMS</returns>
		public override string CreateValidAlias(string rawAlias)
		{
			// The raw alias is quoted as it stands; uniqueness must be ensured by the caller.
			return string.Format("`{0}`", rawAlias);
		}


		/// <summary>
		/// Returns a function to use in a query to get the to-upper value of an expression expression given as parameter.
		/// </summary>
		/// <returns>to-upper function string</returns>
		public override string ToUpperFunctionName()
		{
			return "UPPER";
		}


		/// <summary>
		/// Creates a IRetrievalQuery object which represents a query in the representation used by the specific DynamicQueryEngine implementation. It creates
		/// a DynamicQuery for use with the MySql DQE for SELECT queries.
		/// </summary>
		/// <param name="selectList">The select list.</param>
		/// <param name="fieldPersistenceInfos">The field persistence infos: contains all persisence info for the fields in the select list.</param>
		/// <param name="selectFilter">Optional selection filter.</param>
		/// <param name="maxNumberOfItemsToReturn">The max number of items to return.</param>
		/// <param name="sortClauses">Optional sorting clauses</param>
		/// <param name="relationsToWalk">The relations to walk.</param>
		/// <param name="groupByClause">The group by clause, if any.</param>
		/// <param name="uniqueMarker">For unique naming of needed aliases</param>
		/// <returns>A ready for execution IRetrievalQuery object</returns>
		public override IRetrievalQuery CreateSubQuery(IEntityFieldCore[] selectList, IFieldPersistenceInfo[] fieldPersistenceInfos, IPredicate selectFilter,
			long maxNumberOfItemsToReturn, ISortExpression sortClauses, IRelationCollection relationsToWalk, IGroupByCollection groupByClause, ref int uniqueMarker)
		{
			TraceHelper.WriteLineIf(DynamicQueryEngineBase.Switch.TraceInfo, "CreateSubQuery", "Method Enter");

			DynamicQueryEngine dqe = new DynamicQueryEngine();
			// The unique marker is passed into the nested engine and read back afterwards, so
			// aliases created inside the subquery keep counting from the outer query's value and
			// stay unique across both.
			dqe.UniqueMarker = uniqueMarker;
			this.SetCreatorInDQE(dqe);
			// A fresh alias scope is opened before the subquery is built and closed after it, so
			// aliases resolved inside the subquery are kept apart from the outer query's aliases.
			base.CreateNewAliasScope();
			// The boolean argument is true only when maxNumberOfItemsToReturn is 0 or 1.
			IRetrievalQuery toReturn = dqe.CreateSelectDQ(selectList, fieldPersistenceInfos, null, selectFilter, maxNumberOfItemsToReturn,
				sortClauses, relationsToWalk, (maxNumberOfItemsToReturn < 2), groupByClause);

			base.DestroyCurrentAliasScope();
			// Copies the advanced marker back to the caller's ref parameter so the outer query
			// continues from it.
			uniqueMarker = dqe.UniqueMarker;
			TraceHelper.WriteLineIf(DynamicQueryEngineBase.Switch.TraceInfo, "CreateSubQuery", "Method Exit");
			return toReturn;
		}

		#region IDbSpecificHintCreator Members
		/// <summary>
		/// Creates the RdbmsHint sql code. If the implementation doesn't support the hint, String.Empty should be returned.
		/// </summary>
		/// <param name="hint">The hint to convert</param>
		/// <param name="values">possible input values to construct the hint, stored in ActiveValues member of the hint. Can be null.</param>
		/// <returns>string representation of the query hint, or string.Empty if the hint isn't supported</returns>
		public string CreateHintStatement(RdbmsHint hint, params object[] values)
		{
			// in the creator we only convert not produce hint SQL with the specific creator used. This is usually done in a derived class of HintCreator. 
			// We return string.Empty because that's the default.
			return string.Empty;
		}

		#endregion

		/// <summary>
		/// Creates the parameter name given, using the fieldName as the foundation
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns>
		/// name for a parameter for use with the DBMS
		/// </returns>
		private string CreateParameterName(string fieldName)
		{
			// Spaces become underscores so the name is a single token after the @ prefix, e.g.
			// "Order Id" becomes "@Order_Id". No other characters are changed.
			return "@" + fieldName.Replace(" ", "_");
		}
	}
}
