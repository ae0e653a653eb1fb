/*
 * Names Oracle and PL/SQL data types as enum members, followed by a count member and a marker for
 * unsupported user-defined types.
 */
#region Using directives

using System;
using System.Data.SqlTypes;

using BRINENOR.GalbeRa.DBDriverCore;

#endregion

namespace BRINENOR.GalbeRa.DBDrivers.OracleMS
{
	/// <summary>
	/// Enum
	/// </summary>
	public enum OracleDbTypes
	{
		/// <summary>
		/// Values are implicit, from 0 in declaration order, so inserting or reordering members
		/// renumbers the members after them.
		/// </summary>
		BFile,
		BinaryInteger,
		Blob,
		Boolean,
		Char,
		Character,
		Clob,
		Date,
		Dec,
		Decimal,
		DoublePrecision,
		Float,
		Int,
		Integer,
		IntervalDayToSecond,
		IntervalYearToMonth,
		Long,
		LongRaw,
		Natural,
		NaturalN,
		NChar,
		NClob,
		Number,
		Numeric,
		NVarChar2,
		PlsInteger,
		Positive,
		PositiveN,
		Raw,
		Real,
		RefCursor,
		RowId,
		SignType,
		SmallInt,
		String,
		TimeStamp,
		TimeStampWithLocalTimeZone,
		TimeStampWithTimeZone,
		URowId,
		VarChar,
		VarChar2,
		XmlType,
		/// <summary>
		/// Its value equals the number of members above it (42 here), so adding a type above it
		/// raises it.
		/// </summary>
		AmountOfOracleDbTypes,
		/// <summary>
		/// User defined db type.
		/// </summary>
		NotSupportedUserDefinedType
	}
}
