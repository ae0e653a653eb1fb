using System;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle
{
	/// <summary>
	/// Enum class for the various oracle db driver types, required to support all types for stored procedure resultsets.
	/// </summary>
	public enum OracleDbTypes
	{
		/// <summary>
		/// Values must stay contiguous from BFile as the first, because the count below is computed
		/// as (XmlType - BFile) + 1, which gives 42 here. A gap or reordering would make that count
		/// wrong.
		/// </summary>
		BFile = 0,
		BinaryInteger = 1,
		Blob = 2,
		Boolean = 3,
		Char = 4,
		Character = 5,
		Clob = 6,
		Date = 7,
		Dec = 8,
		Decimal = 9,
		DoublePrecision = 10,
		Float = 11,
		Int = 12,
		Integer = 13,
		IntervalDayToSecond = 14,
		IntervalYearToMonth = 15,
		Long = 16,
		LongRaw = 17,
		Natural = 18,
		NaturalN = 19,
		NChar = 20,
		NClob = 21,
		Number = 22,
		Numeric = 23,
		NVarChar2 = 24,
		PlsInteger = 25,
		Positive = 26,
		PositiveN = 27,
		Raw = 28,
		Real = 29,
		RefCursor = 30,
		RowId = 31,
		SignType = 32,
		SmallInt = 33,
		String = 34,
		TimeStamp = 35,
		TimeStampWithLocalTimeZone = 36,
		TimeStampWithTimeZone = 37,
		URowId = 38,
		VarChar = 39,
		VarChar2 = 40,
		/// <summary>
		/// Keep XmlType as the highest value. New types go before the count, which derives from
		/// XmlType. That count is 42, so NotSupportedUserDefinedType is 43.
		/// </summary>
		XmlType = 41,

		/// <summary>
		/// Leave at the end of list. Amount of DbTypes supported
		/// </summary>
		AmountOfOracleDbTypes = (XmlType - BFile) + 1,

		/// <summary>
		/// Index of the notsupported user defined type in the lookup table
		/// </summary>
		NotSupportedUserDefinedType = (AmountOfOracleDbTypes + 1)
	}
}
