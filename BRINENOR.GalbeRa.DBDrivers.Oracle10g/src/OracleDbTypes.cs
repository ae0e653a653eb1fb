namespace BRINENOR.GalbeRa.DBDrivers.Oracle10g
{
	/// <summary>
	/// Defines all supported database datatypes for the Oracle 10g DataDriver object. Type numbers start at 0, but ascending order is under user control.
	/// Do not change the position of items within this enum or after those supported, add new ones. Also, enum values can not be negative and max value is 63.
	/// </summary>
	public enum OracleDbTypes
	{
		/// <summary>
		/// Oracle 10g BFile type
		/// </summary>
		BFile,

		/// <summary>
		/// Oracle 10g BinaryInteger type
		/// </summary>
		BinaryInteger,

		/// <summary>
		/// Oracle 10g Blob type
		/// </summary>
		Blob,

		/// <summary>
		/// Oracle 10g Boolean type
		/// </summary>
		Boolean,

		/// <summary>
		/// Oracle 10g Char type
		/// </summary>
		Char,

		/// <summary>
		/// Oracle 10g Character type
		/// </summary>
		Character,

		/// <summary>
		/// Oracle 10g Clob type
		/// </summary>
		Clob,

		/// <summary>
		/// Oracle 10g Date type
		/// </summary>
		Date,

		/// <summary>
		/// Oracle 10g Dec type
		/// </summary>
		Dec,

		/// <summary>
		/// Oracle 10g Decimal type
		/// </summary>
		Decimal,

		/// <summary>
		/// Oracle 10g DoublePrecision type
		/// </summary>
		DoublePrecision,

		/// <summary>
		/// Oracle 10g Float type
		/// </summary>
		Float,
		
		/// <summary>
		/// Oracle 10g Int type
		/// </summary>
		Int,

		/// <summary>
		/// Oracle 10g Integer type
		/// </summary>
		Integer,

		/// <summary>
		/// Oracle 10g IntervalDayToSecond type
		/// </summary>
		IntervalDayToSecond,

		/// <summary>
		/// Oracle 10g IntervalYearToMonth type
		/// </summary>
		IntervalYearToMonth,

		/// <summary>
		/// Oracle 10g Long type
		/// </summary>
		Long,

		/// <summary>
		/// Oracle 10g LongRaw type
		/// </summary>
		LongRaw,

		/// <summary>
		/// Oracle 10g Natural type
		/// </summary>
		Natural,

		/// <summary>
		/// Oracle 10g NaturalN type
		/// </summary>
		NaturalN,

		/// <summary>
		/// Oracle 10g NChar type
		/// </summary>
		NChar,

		/// <summary>
		/// Oracle 10g NClob type
		/// </summary>
		NClob,


		/// <summary>
		/// Oracle 10g Number type
		/// </summary>
		Number,

		/// <summary>
		/// Oracle 10g Numeric type
		/// </summary>
		Numeric,

		/// <summary>
		/// Oracle 10g NVarChar2 type
		/// </summary>
		NVarChar2,

		/// <summary>
		/// Oracle 10g PlsInteger type
		/// </summary>
		PlsInteger,

		/// <summary>
		/// Oracle 10g Positive type
		/// </summary>
		Positive,

		/// <summary>
		/// Oracle 10g PositiveN type
		/// </summary>
		PositiveN,

		/// <summary>
		/// Oracle 10g Raw type
		/// </summary>
		Raw,

		/// <summary>
		/// Oracle 10g Real type
		/// </summary>
		Real,

		/// <summary>
		/// Oracle 10g RefCursor type
		/// </summary>
		RefCursor,

		/// <summary>
		/// Oracle 10g RowId type
		/// </summary>
		RowId,

		/// <summary>
		/// Oracle 10g SignType type
		/// </summary>
		SignType,

		/// <summary>
		/// Oracle 10g SmallInt type
		/// </summary>
		SmallInt,

		/// <summary>
		/// Oracle 10g String type
		/// </summary>
		String,


		/// <summary>
		/// Oracle 10g TimeStamp type
		/// </summary>
		TimeStamp,

		/// <summary>
		/// Oracle 10g TimeStampWithLocalTimeZone type
		/// </summary>
		TimeStampWithLocalTimeZone,

		/// <summary>
		/// Oracle 10g TimeStampWithTimeZone type
		/// </summary>
		TimeStampWithTimeZone,

		/// <summary>
		/// Oracle 10g URowId type
		/// </summary>
		URowId,

		/// <summary>
		/// Oracle 10g VarChar type
		/// </summary>
		VarChar,

		/// <summary>
		/// Oracle 10g VarChar2 type
		/// </summary>
		VarChar2,

		/// <summary>
		/// Oracle 10g XmlType type
		/// </summary>
		XmlType,

		/// <summary>
		/// Oracle 10g Float(4) type
		/// </summary>
		Float4,

		/// <summary>
		/// Dummy value, indicating the amount of OracleDbTypes available
		/// </summary>
		AmountOfOracleDbTypes,

		/// <summary>
		/// Dummy value, indicating a user defined type was used, but not set to resolve. Has value 44.
		/// </summary>
		NotSupportedUserDefinedType

	}
}
