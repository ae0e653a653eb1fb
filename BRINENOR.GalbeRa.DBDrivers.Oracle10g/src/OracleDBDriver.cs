using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;

using SD.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle10g
{
	/// <summary>
	/// DBDriver implementation for Oracle 10g.
	/// </summary>
	public class OracleDBDriver : DBDriverBase
	{
		#region Class code
		#region Class Constants
		private const string driverType		= "Oracle 10g DBDriver";
		private const string driverVersion	= "2.0.01232007";
		private const string driverVendor	= "Example Vendor";
		private const string driverCopyright = "(c)2002-2007 Example Vendor, all rights reserved.";
		#endregion

		#region Class constructor(s)
		/// <summary>
		/// CTor.
		/// </summary>
		public OracleDBDriver() : base((int)OracleDbTypes.AmountOfOracleDbTypes)
		{
			// The base constructor receives OracleDbTypes.AmountOfOracleDbTypes before the tables are filled.
			// The DBType lookups accept only indexes below that value.
			FillDBTypeConvertArrays();
			FillNETToDBTypeConversions();
			FillRdbmsFunctionalityAspectList();
		}
		#endregion

		#region Class private methods
		/// <summary>
		/// Fills the rdbms functionality aspect list with the supported RDBMS functionality aspects.
		/// </summary>
		private void FillRdbmsFunctionalityAspectList()
		{
			// Each aspect added here is reported as supported by this driver.
			RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.RetrieveFieldInfoFromEvaluatedQuerySQLServerOnly);
			RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.TransactionsManagement);
			RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.StoredProcedureSupport);
			RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.BatchUpdatesOracleOnly);
		}


		/// <summary>
		/// Fills the property arrays which resolve the DBTypes into types used by the Oracle.DataAccess.Client and .NET.
		/// The OracleDbType and .NET types are taken from Oracle.DataAccess.Client.OracleDbType.
		/// The DBTypes are in the same order as the OracleDbTypes enumeration.
		/// </summary>
		private void FillDBTypeConvertArrays()
		{
			// DBTypesAsProviderType
			DBTypesAsProviderType[(int)OracleDbTypes.BFile]					= OracleDbType.BFile.ToString();
			// The three tables are indexed by the OracleDbTypes value. A type added to the
			// enumeration needs an entry in each table and a case in String2DBType.
			DBTypesAsProviderType[(int)OracleDbTypes.BinaryInteger]			= OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Blob]					= OracleDbType.Blob.ToString();
			// Boolean travels as a single Byte, matched by System.Byte in the .NET table.
			DBTypesAsProviderType[(int)OracleDbTypes.Boolean]				= OracleDbType.Byte.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Char]					= OracleDbType.Char.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Character]				= OracleDbType.Char.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Clob]					= OracleDbType.Clob.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Date]					= OracleDbType.Date.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Dec]					= OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Decimal]				= OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.DoublePrecision]		= OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Float]					= OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Int]					= OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Integer]				= OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.IntervalDayToSecond]	= OracleDbType.IntervalDS.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.IntervalYearToMonth]	= OracleDbType.IntervalYM.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Long]					= OracleDbType.Long.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.LongRaw]				= OracleDbType.LongRaw.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Natural]				= OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.NaturalN]				= OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.NChar]					= OracleDbType.NChar.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.NClob]					= OracleDbType.NClob.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Number]				= OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Numeric]				= OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.NVarChar2]				= OracleDbType.NVarchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.PlsInteger]			= OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Positive]				= OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.PositiveN]				= OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Raw]					= OracleDbType.Raw.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Real]					= OracleDbType.Single.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.RefCursor]				= OracleDbType.RefCursor.ToString();
			// ROWID and UROWID are passed as Varchar2 and read as strings.
			DBTypesAsProviderType[(int)OracleDbTypes.RowId]					= OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.SignType]				= OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.SmallInt]				= OracleDbType.Int16.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.String]				= OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.TimeStamp]				= OracleDbType.TimeStamp.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.TimeStampWithLocalTimeZone]			= OracleDbType.TimeStampLTZ.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.TimeStampWithTimeZone]			= OracleDbType.TimeStampTZ.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.URowId]				= OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.VarChar]				= OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.VarChar2]				= OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.XmlType]				= OracleDbType.XmlType.ToString();
			// Float4 is the FLOAT with precision below 50 and uses Double, while Float stays
			// Decimal.
			DBTypesAsProviderType[(int)OracleDbTypes.Float4]				= OracleDbType.Double.ToString();

			// DBTypesAsNetType

			DBTypesAsNETType[(int)OracleDbTypes.BFile]						= typeof(System.Byte[]);
			DBTypesAsNETType[(int)OracleDbTypes.BinaryInteger]				= typeof(System.Int32);
			DBTypesAsNETType[(int)OracleDbTypes.Blob]						= typeof(System.Byte[]);
			DBTypesAsNETType[(int)OracleDbTypes.Boolean]					= typeof(System.Byte);
			DBTypesAsNETType[(int)OracleDbTypes.Char]						= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.Character]					= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.Clob]						= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.Date]						= typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.Dec]						= typeof(System.Decimal);
			DBTypesAsNETType[(int)OracleDbTypes.Decimal]					= typeof(System.Decimal);
			DBTypesAsNETType[(int)OracleDbTypes.DoublePrecision]			= typeof(System.Decimal);
			DBTypesAsNETType[(int)OracleDbTypes.Float]						= typeof(System.Decimal);
			DBTypesAsNETType[(int)OracleDbTypes.Int]						= typeof(System.Int32);
			DBTypesAsNETType[(int)OracleDbTypes.Integer]					= typeof(System.Int32);
			// INTERVAL DAY TO SECOND maps to TimeSpan, and INTERVAL YEAR TO MONTH (next line) maps
			// to Int64.
			DBTypesAsNETType[(int)OracleDbTypes.IntervalDayToSecond]		= typeof(System.TimeSpan);
			DBTypesAsNETType[(int)OracleDbTypes.IntervalYearToMonth]		= typeof(System.Int64);
			DBTypesAsNETType[(int)OracleDbTypes.Long]						= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.LongRaw]					= typeof(System.Byte[]);
			DBTypesAsNETType[(int)OracleDbTypes.Natural]					= typeof(System.Int32);
			DBTypesAsNETType[(int)OracleDbTypes.NaturalN]					= typeof(System.Int32);
			DBTypesAsNETType[(int)OracleDbTypes.NChar]						= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.NClob]						= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.Number]						= typeof(System.Decimal);
			DBTypesAsNETType[(int)OracleDbTypes.Numeric]					= typeof(System.Decimal);
			DBTypesAsNETType[(int)OracleDbTypes.NVarChar2]					= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.PlsInteger]					= typeof(System.Int32);
			DBTypesAsNETType[(int)OracleDbTypes.Positive]					= typeof(System.Int32);
			DBTypesAsNETType[(int)OracleDbTypes.PositiveN]					= typeof(System.Int32);
			DBTypesAsNETType[(int)OracleDbTypes.Raw]						= typeof(System.Byte[]);
			DBTypesAsNETType[(int)OracleDbTypes.Real]						= typeof(System.Single);
			// RefCursor maps to the provider's OracleRefCursor, not to a framework type.
			DBTypesAsNETType[(int)OracleDbTypes.RefCursor]					= typeof(Oracle.DataAccess.Types.OracleRefCursor);
			DBTypesAsNETType[(int)OracleDbTypes.RowId]						= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.SignType]					= typeof(System.Int32);
			DBTypesAsNETType[(int)OracleDbTypes.SmallInt]					= typeof(System.Int16);
			DBTypesAsNETType[(int)OracleDbTypes.String]						= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.TimeStamp]					= typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.TimeStampWithLocalTimeZone]				= typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.TimeStampWithTimeZone]				= typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.URowId]						= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.VarChar]					= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.VarChar2]					= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.XmlType]					= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.Float4]						= typeof(System.Double);

			// DBTypesAsString
			DBTypesAsString[(int)OracleDbTypes.BFile]						= "BFILE";
			DBTypesAsString[(int)OracleDbTypes.BinaryInteger]				= "BINARY_INTEGER";
			DBTypesAsString[(int)OracleDbTypes.Blob]						= "BLOB";
			DBTypesAsString[(int)OracleDbTypes.Boolean]						= "BOOLEAN";
			DBTypesAsString[(int)OracleDbTypes.Char]						= "CHAR";
			DBTypesAsString[(int)OracleDbTypes.Character]					= "CHARACTER";
			DBTypesAsString[(int)OracleDbTypes.Clob]						= "CLOB";
			DBTypesAsString[(int)OracleDbTypes.Date]						= "DATE";
			DBTypesAsString[(int)OracleDbTypes.Dec]							= "DEC";
			DBTypesAsString[(int)OracleDbTypes.Decimal]						= "DECIMAL";
			DBTypesAsString[(int)OracleDbTypes.DoublePrecision]				= "DOUBLE PRECISION";
			DBTypesAsString[(int)OracleDbTypes.Float]						= "FLOAT";
			DBTypesAsString[(int)OracleDbTypes.Int]							= "INT";
			DBTypesAsString[(int)OracleDbTypes.Integer]						= "INTEGER";
			DBTypesAsString[(int)OracleDbTypes.IntervalDayToSecond]			= "INTERVAL DAY TO SECOND";
			DBTypesAsString[(int)OracleDbTypes.IntervalYearToMonth]			= "INTERVAL YEAR TO MONTH";
			DBTypesAsString[(int)OracleDbTypes.Long]						= "LONG";
			DBTypesAsString[(int)OracleDbTypes.LongRaw]						= "LONG RAW";
			DBTypesAsString[(int)OracleDbTypes.Natural]						= "NATURAL";
			DBTypesAsString[(int)OracleDbTypes.NaturalN]					= "NATURALN";
			DBTypesAsString[(int)OracleDbTypes.NChar]						= "NCHAR";
			DBTypesAsString[(int)OracleDbTypes.NClob]						= "NCLOB";
			DBTypesAsString[(int)OracleDbTypes.Number]						= "NUMBER";
			DBTypesAsString[(int)OracleDbTypes.Numeric]						= "NUMERIC";
			DBTypesAsString[(int)OracleDbTypes.NVarChar2]					= "NVARCHAR2";
			DBTypesAsString[(int)OracleDbTypes.PlsInteger]					= "PLS_INTEGER";
			DBTypesAsString[(int)OracleDbTypes.Positive]					= "POSITIVE";
			DBTypesAsString[(int)OracleDbTypes.PositiveN]					= "POSITIVEN";
			DBTypesAsString[(int)OracleDbTypes.Raw]							= "RAW";
			DBTypesAsString[(int)OracleDbTypes.Real]						= "REAL";
			DBTypesAsString[(int)OracleDbTypes.RefCursor]					= "REF CURSOR";
			DBTypesAsString[(int)OracleDbTypes.RowId]						= "ROWID";
			DBTypesAsString[(int)OracleDbTypes.SignType]					= "SIGNTYPE";
			DBTypesAsString[(int)OracleDbTypes.SmallInt]					= "SMALLINT";
			DBTypesAsString[(int)OracleDbTypes.String]						= "STRING";
			DBTypesAsString[(int)OracleDbTypes.TimeStamp]					= "TIMESTAMP";
			DBTypesAsString[(int)OracleDbTypes.TimeStampWithLocalTimeZone]				= "TIMESTAMP WITH LOCAL TIME ZONE";
			DBTypesAsString[(int)OracleDbTypes.TimeStampWithTimeZone]					= "TIMESTAMP WITH TIME ZONE";
			DBTypesAsString[(int)OracleDbTypes.URowId]						= "UROWID";
			DBTypesAsString[(int)OracleDbTypes.VarChar]						= "VARCHAR";
			DBTypesAsString[(int)OracleDbTypes.VarChar2]					= "VARCHAR2";
			DBTypesAsString[(int)OracleDbTypes.XmlType]						= "XMLTYPE";
			// Float and Float4 share the name "FLOAT", so ConvertDBTypeToString returns the same text for
			// both. Only precision separates them, in String2DBType.
			DBTypesAsString[(int)OracleDbTypes.Float4]						= "FLOAT";
		}
		

		/// <summary>
		/// Fills the conversions from .NET types to DBTypes, with which the fields of entities get a type in relational model data created
		/// from the entity model. Per .NET type the DBTypes a column of it can have, in the order of preference: where one exists, a type
		/// the driver reads as that .NET type at any precision and scale (DBType2NETType), otherwise a NUMBER with the precision of the .NET type.
		/// </summary>
		private void FillNETToDBTypeConversions()
		{
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.String), (int)OracleDbTypes.VarChar2) { LengthFilter = l => (l > 0) && (l <= 4000) });
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.String), (int)OracleDbTypes.NVarChar2) { LengthFilter = l => (l > 0) && (l <= 2000), SortOrder = 1 });
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.String), (int)OracleDbTypes.Clob) { SortOrder = 2 });
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Int32), (int)OracleDbTypes.Integer));
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Int16), (int)OracleDbTypes.SmallInt));
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Int64), (int)OracleDbTypes.Number) { PrecisionOverride = 18, ScaleOverride = 0 });
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Byte), (int)OracleDbTypes.Number) { PrecisionOverride = 3, ScaleOverride = 0 });
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Boolean), (int)OracleDbTypes.Number) { PrecisionOverride = 1, ScaleOverride = 0 });
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Decimal), (int)OracleDbTypes.Decimal));
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Double), (int)OracleDbTypes.Float4));
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Single), (int)OracleDbTypes.Real));
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.DateTime), (int)OracleDbTypes.Date));
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.DateTime), (int)OracleDbTypes.TimeStamp) { SortOrder = 1 });
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.TimeSpan), (int)OracleDbTypes.IntervalDayToSecond));
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Byte[]), (int)OracleDbTypes.Raw) { LengthFilter = l => (l > 0) && (l <= 2000) });
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Byte[]), (int)OracleDbTypes.Blob) { SortOrder = 1 });
			NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(System.Guid), (int)OracleDbTypes.Raw) { LengthOverride = 16 });
		}


		/// <summary>
		/// Converts a string to one of the DBTypes, using an input string which resembles a non-standard DBType. The symbols
		/// used are from Oracle's PL/SQL language and converted to the one placed in the DBTypes array. In this method the
		/// non-standard oracle types are mapped to the corresponding DBType.
		/// </summary>
		/// <param name="oracleType">Type as string to convert to DBType</param>
		/// <param name="precision">Number's precision</param>
		/// <returns>The int value of the enum type</returns>
		internal static int String2DBType(string oracleType, int precision)
		{
			// OracleDbTypes.NotSupportedUserDefinedType, one past AmountOfOracleDbTypes, marks an unknown
			// type name. It comes back unchanged when neither the switch nor the substring checks below
			// match, and the DBType lookups know no type for it.
			int toReturn = (int)OracleDbTypes.NotSupportedUserDefinedType;
			// Upper-casing with the invariant culture makes matching independent of the thread
			// culture, so lower- or mixed-case names still hit the cases. A null oracleType throws
			// NullReferenceException here.
			string oracleTypeUppered = oracleType.ToUpper(CultureInfo.InvariantCulture);
			switch (oracleTypeUppered)
			{
				case "BFILE":
					toReturn = (int)OracleDbTypes.BFile;
					break;
				case "BINARY_INTEGER":
					toReturn = (int)OracleDbTypes.BinaryInteger;
					break;
				case "BLOB":
					toReturn = (int)OracleDbTypes.Blob;
					break;
				case "BOOLEAN":
				// "PL/SQL BOOLEAN" is accepted as an alias and maps to the same Boolean type.
				case "PL/SQL BOOLEAN":
					toReturn = (int)OracleDbTypes.Boolean;
					break;
				case "CHAR":
					toReturn = (int)OracleDbTypes.Char;
					break;
				case "CHARACTER":
					toReturn = (int)OracleDbTypes.Character;
					break;
				case "CLOB":
					toReturn = (int)OracleDbTypes.Clob;
					break;
				case "DATE":
					toReturn = (int)OracleDbTypes.Date;
					break;
				case "DEC":
					toReturn = (int)OracleDbTypes.Dec;
					break;
				case "DECIMAL":
					toReturn = (int)OracleDbTypes.Decimal;
					break;
				case "DOUBLE PRECISION":
					toReturn = (int)OracleDbTypes.DoublePrecision;
					break;
				case "FLOAT":
					// FLOAT is split on precision. Below 50 it becomes Float4 (provider Double,
					// .NET Double), and 50 or more becomes Float (provider Decimal, .NET Decimal).
					// FLOAT(49) gives Float4 and FLOAT(126) gives Float.
					if(precision<50)
					{
						toReturn = (int)OracleDbTypes.Float4;
					}
					else
					{
						toReturn = (int)OracleDbTypes.Float;
					}
					break;
				case "INT":
					toReturn = (int)OracleDbTypes.Int;
					break;
				case "INTEGER":
					toReturn = (int)OracleDbTypes.Integer;
					break;
				case "INTERVAL DAY TO SECOND":
					toReturn = (int)OracleDbTypes.IntervalDayToSecond;
					break;
				case "INTERVAL YEAR TO MONTH":
					toReturn = (int)OracleDbTypes.IntervalYearToMonth;
					break;
				case "LONG":
					toReturn = (int)OracleDbTypes.Long;
					break;
				case "LONG RAW":
					toReturn = (int)OracleDbTypes.LongRaw;
					break;
				case "NATURAL":
					toReturn = (int)OracleDbTypes.Natural;
					break;
				case "NATURALN":
					toReturn = (int)OracleDbTypes.NaturalN;
					break;
				case "NCHAR":
					toReturn = (int)OracleDbTypes.NChar;
					break;
				case "NCLOB":
					toReturn = (int)OracleDbTypes.NClob;
					break;
				case "NUMBER":
					toReturn = (int)OracleDbTypes.Number;
					break;
				case "NUMERIC":
					toReturn = (int)OracleDbTypes.Numeric;
					break;
				case "NVARCHAR2":
					toReturn = (int)OracleDbTypes.NVarChar2;
					break;
				case "PLS_INTEGER":
					toReturn = (int)OracleDbTypes.PlsInteger;
					break;
				case "POSITIVE":
					toReturn = (int)OracleDbTypes.Positive;
					break;
				case "POSITIVEN":
					toReturn = (int)OracleDbTypes.PositiveN;
					break;
				case "RAW":
					toReturn = (int)OracleDbTypes.Raw;
					break;
				case "REF CURSOR":
					toReturn = (int)OracleDbTypes.RefCursor;
					break;
				case "ROWID":
					toReturn = (int)OracleDbTypes.RowId;
					break;
				case "SIGNTYPE":
					toReturn = (int)OracleDbTypes.SignType;
					break;
				case "SMALLINT":
					toReturn = (int)OracleDbTypes.SmallInt;
					break;
				case "STRING":
					toReturn = (int)OracleDbTypes.String;
					break;
				case "TIMESTAMP":
					toReturn = (int)OracleDbTypes.TimeStamp;
					break;
				case "TIMESTAMP WITH LOCAL TIME ZONE":
					toReturn = (int)OracleDbTypes.TimeStampWithLocalTimeZone;
					break;
				case "TIMESTAMP WITH TIME ZONE":
					toReturn = (int)OracleDbTypes.TimeStampWithTimeZone;
					break;
				case "UROWID":
					toReturn = (int)OracleDbTypes.URowId;
					break;
				case "VARCHAR":
					toReturn = (int)OracleDbTypes.VarChar;
					break;
				case "VARCHAR2":
					toReturn = (int)OracleDbTypes.VarChar2;
					break;
				case "XMLTYPE":
					toReturn = (int)OracleDbTypes.XmlType;
					break;
				default:
					toReturn = (int)OracleDbTypes.NotSupportedUserDefinedType;
					break;
			}
			// extra non-standard checks
			if(toReturn == (int)OracleDbTypes.NotSupportedUserDefinedType)
			{
				// This runs only when no exact name matched. It catches names that carry
				// precision, such as "INTERVAL DAY(2) TO SECOND(6)". Any INTERVAL name without DAY
				// is taken as year-to-month.
				if(oracleTypeUppered.IndexOf("INTERVAL")>=0)
				{
					if(oracleTypeUppered.IndexOf("DAY")>=0)
					{
						toReturn = (int)OracleDbTypes.IntervalDayToSecond;
					}
					else
					{
						toReturn = (int)OracleDbTypes.IntervalYearToMonth;
					}
				}
				else if(oracleTypeUppered.IndexOf("TIMESTAMP")>=0)
				{
					// LOCAL is tested inside the ZONE branch because "TIMESTAMP(3) WITH LOCAL TIME
					// ZONE" contains both words and maps to TimeStampLTZ. "TIMESTAMP(3) WITH TIME
					// ZONE" maps to TimeStampTZ, and plain "TIMESTAMP(3)" maps to TimeStamp.
					if(oracleTypeUppered.IndexOf("ZONE")>=0)
					{
						if(oracleTypeUppered.IndexOf("LOCAL")>=0)
						{
							toReturn = (int)OracleDbTypes.TimeStampWithLocalTimeZone;
						}
						else
						{
							toReturn = (int)OracleDbTypes.TimeStampWithTimeZone;
						}
					}
					else
					{
						toReturn = (int)OracleDbTypes.TimeStamp;
					}
				}
			}
			
			return toReturn;
		}
		#endregion

		#region Class Property Definitions
		/// <summary>
		///	Returns flag which indicates the DBDriver needs a value for the parameter which is about to be generated. Most driver can
		/// deal with NULL values in InsertParameters, however there are some who need an initial value when NULL values are in the insert value set.
		/// for those drivers (like DB2?) a value is needed (like a typed NULL to indicate the NULL value).
		/// </summary>
		/// <param name="dbType">the parameter type which value has to be generated and may be inserted in an sql parameter object.</param>
		/// <returns>true if the parameter value has to be calculated/generated by the TypeDefaultValue implementation, false otherwise</returns>
		public override bool DBTypeRequiresInsertValue(int dbType)
		{
			// Every DBType reports that it needs an insert value. dbType is never read, so
			// out-of-range values also return true.
			bool toReturn = true;

			toReturn = true;
						
			return toReturn;
		}


		/// <summary>
		/// Returns true if the column with the given DBType is numeric.
		/// </summary>
		/// <param name="dbType">DBType of the column to check</param>
		/// <returns>true or false</returns>
		public override bool DBTypeIsNumeric(int dbType)
		{
			bool toReturn = false;

			// Only the listed types count as numeric. Any other value, including one outside the
			// enumeration, returns false without throwing.
			switch((OracleDbTypes)dbType)
			{
				case OracleDbTypes.Decimal:
				case OracleDbTypes.DoublePrecision:
				case OracleDbTypes.Float:
				case OracleDbTypes.Int:
				case OracleDbTypes.Integer:
				case OracleDbTypes.Natural:
				case OracleDbTypes.NaturalN:
				case OracleDbTypes.Number:
				case OracleDbTypes.Numeric:
				case OracleDbTypes.Positive:
				case OracleDbTypes.PositiveN:
				case OracleDbTypes.SmallInt:
				case OracleDbTypes.Float4:
					toReturn = true;
					break;
				default:
					break;
			}

			return toReturn;
		}


		/// <summary>
		/// Populates the schema specified with the elements specified, synchroneous using meta-data calls. What to fetch is determined by 
		/// the elements specified: the tables with their fields, primary keys and the sequences of the schema if tables are specified, the
		/// views with their fields if views are specified, the stored procedures with their parameters if stored procedures are specified.
		/// Elements retrieved which aren't specified are removed again.
		/// </summary>
		/// <param name="schemaToPopulate">The schema to populate. Its name is the owner of the elements.</param>
		/// <param name="elementsToRetrieve">The names of the elements to retrieve.</param>
		protected override void PopulateSchema(DBSchema schemaToPopulate, DBSchemaElementNameContainer elementsToRetrieve)
		{
			OracleSchemaRetriever sr = new OracleSchemaRetriever();
			// the progress of the schema retrieval is reported as subtasks of the catalog's task.
			sr.SubTaskProgressInitHandler = this.SubTaskProgressInitHandler;
			sr.SubTaskProgressTaskCompletedHandler = this.SubTaskProgressTaskCompletedHandler;
			sr.SubTaskProgressTaskStartHandler = this.SubTaskProgressTaskStartHandler;
			string connectionString = this.GetConnectionStringToUse();
			sr.RetrieveSchema(connectionString, schemaToPopulate, DetermineFetchFlags(new[] { elementsToRetrieve }));
			// only the elements selected are kept, as with the stored procedures the user selected.
			RemoveElementsNotSelected(schemaToPopulate.Tables, elementsToRetrieve.TableNames);
			RemoveElementsNotSelected(schemaToPopulate.Views, elementsToRetrieve.ViewNames);
			RemoveElementsNotSelected(schemaToPopulate.StoredProcedures, elementsToRetrieve.StoredProcedureNames);
		}


		/// <summary>
		/// Populates what spans the schemas of the catalog specified, after its schemas have been populated: the unique constraints, the 
		/// foreign key constraints (also those which refer to a table in another schema of the catalog) and the comments of the tables, views 
		/// and their fields. In oracle, it doesn't make sense to retrieve multiple catalogs using one db connection: the catalog is the database
		/// connected to, its schemas are the owners of the elements.
		/// </summary>
		/// <param name="catalogToPopulate">The catalog, with its populated schemas.</param>
		/// <param name="elementsRetrieved">The names of the elements retrieved, per schema.</param>
		protected override void PopulateCatalogAfterSchemas(DBCatalog catalogToPopulate, List<DBSchemaElementNameContainer> elementsRetrieved)
		{
			OracleCatalogRetriever ocr = this.CatalogRetrieverFactory();
			ocr.TaskProgressTaskCompletedHandler = this.TaskProgressTaskCompletedHandler;
			ocr.TaskProgressTaskStartHandler = this.TaskProgressTaskStartHandler;
			string connectionString = this.GetConnectionStringToUse();
			ocr.RetrieveSchemas(connectionString, catalogToPopulate, DetermineFetchFlags(elementsRetrieved));
		}


		/// <summary>
		/// Determines what to fetch for the elements specified: tables, views and stored procedures if any of them is specified, and the 
		/// comments of the tables and views.
		/// </summary>
		private static SchemaFetchFlags DetermineFetchFlags(IEnumerable<DBSchemaElementNameContainer> elementsToRetrieve)
		{
			SchemaFetchFlags toReturn = 0;
			foreach(var elements in elementsToRetrieve)
			{
				toReturn |= (elements.TableNames.Count > 0) ? SchemaFetchFlags.Tables | SchemaFetchFlags.Comments : 0;
				toReturn |= (elements.ViewNames.Count > 0) ? SchemaFetchFlags.Views | SchemaFetchFlags.Comments : 0;
				toReturn |= (elements.StoredProcedureNames.Count > 0) ? SchemaFetchFlags.Procedures : 0;
			}
			return toReturn;
		}


		/// <summary>
		/// Removes the elements whose name isn't in the names specified (case insensitive) from the elements specified.
		/// </summary>
		private static void RemoveElementsNotSelected<TElement>(BRINENOR.Tools.Algorithmia.GeneralDataStructures.CommandifiedList<TElement> elements, List<DBElementName> selectedNames)
			where TElement : DBSchemaElement
		{
			var namesToKeep = new HashSet<string>(selectedNames.Select(n => n.Name), StringComparer.OrdinalIgnoreCase);
			foreach(var element in elements.Where(e => !namesToKeep.Contains(e.Name)).ToList())
			{
				elements.Remove(element);
			}
		}


		/// <summary>
		/// Constructs a connectionstring using the given connection elements. The connection elements are all connection string elements
		/// fetched from a connection data collector. The generated connectionstring is returned. The connection elements contain only
		/// information about the connection string itself, not about the database / catalog which is to be used.
		/// </summary>
		/// <param name="connectionElements">The connection elements</param>
		/// <returns>The generated connectionstring</returns>
		public override string ConstructConnectionString(Dictionary<ConnectionElement, string> connectionElements)
		{
			StringBuilder connectionString = new StringBuilder();
			// A connection element which isn't there is empty, e.g. for a database the project has no relational model data of, which starts
			// without connection elements until the user specifies them.
			Func<ConnectionElement, string> getElement = e => connectionElements.TryGetValue(e, out string value) ? value : string.Empty;

			// Only the presence of the WindowsSecurity key decides the branch, and its value is
			// never read. "user id=/" asks the provider for an operating-system-authenticated
			// login, so no password is sent.
			if(connectionElements.ContainsKey(ConnectionElement.WindowsSecurity))                      //  uses windows security
			{
				connectionString.AppendFormat("data source={0};user id=/;persist security info=false;", 
						getElement(ConnectionElement.ServerName)
					);
			}
			else                                                       // uses database security
			{
				// "persist security info=false" keeps the password out of the connection's ConnectionString once it is open.
				connectionString.AppendFormat("data source={0};user id={1};password={2};persist security info=false;", 
						getElement(ConnectionElement.ServerName),
						getElement(ConnectionElement.UserName).Replace(";","';'"),
						getElement(ConnectionElement.Password).Replace(";","';'")
					);
			}

			return(connectionString.ToString());
		}
	
		
		/// <summary>
		/// Returns the .NET provider type for a value of the dbType. Only valid when a DBType is placed in
		/// the DataColumn.ExtendedProperties ("DBType"). Default .NET types are returned for different drivers to maintain support
		/// if for some reason using the .NET provider's enumeration values isn't desireable or required. If specific enumeration values are 
		/// required, use this for the conversion.
		/// </summary>
		/// <param name="dbType">the DBType for which to return the .NET provider type enumeration value as string</param>
		/// <returns>string representation of the .NET provider type</returns>
		public override string DBType2DBNETProviderType(int dbType)
		{
			// Valid indexes are 0 to AmountOfOracleDbTypes - 1. AmountOfOracleDbTypes itself and the unknown-type marker
			// from String2DBType both throw.
			if(dbType<0 || dbType >= (int)OracleDbTypes.AmountOfOracleDbTypes)
			{
				throw new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2DBNETProviderType: wrong DBType specified.");
			}

			return(DBTypesAsProviderType[dbType]);
		}
		

		/// <summary>
		/// Converts the db type specified to the .NET type its values are read as, for a field with the precision and scale specified.
		/// </summary>
		/// <param name="dbType">Type of database field</param>
		/// <param name="precision">Number of fields before separator</param>
		/// <param name="scale">Number of fields after the separator</param>
		/// <returns>System.Type instance of .NET type</returns>
		public override Type ConvertDBTypeToNETType(int dbType, int precision, int scale)
		{
			return DBType2NETType(dbType, precision, scale);
		}


		/// <summary>
		/// Method which resolves the type of the .NET variable which matches the given dbtype. For
		/// number types with their length & scale info this method considers this info. For smallints it returns
		/// a short, a double for a float with precision < 50, etc.
		/// </summary>
		/// <param name="dbType">Type of database field</param>
		/// <param name="precision">Number of fields before separator</param>
		/// <param name="scale">Number of fields after the separator</param>
		/// <returns>System.Type instance of .NET type</returns>
		public Type DBType2NETType(int dbType, int precision, int scale)
		{
			Type toReturn = null;
			switch((OracleDbTypes)dbType)
			{
				case OracleDbTypes.Number:		// numeric type with the correct setting for conversion
					// Precision 0 is read as 38, so a NUMBER without a declared precision and with
					// scale 0 ends up as Decimal.
					int realPrecision = precision;
					if(precision==0)
					{ 
						realPrecision=38;
					}
					// With scale 0 the integer type is chosen by digit count. Under 5 digits fits
					// Int16 (max 32767), under 10 fits Int32 (max 2147483647) and under 19 fits
					// Int64 (max 9223372036854775807). NUMBER(4) gives Int16, NUMBER(9) gives
					// Int32, NUMBER(18) gives Int64 and NUMBER(19) gives Decimal.
					if(scale==0)
					{
						if(realPrecision<5)
						{
							toReturn = typeof(System.Int16);
						}
						else if(realPrecision<10)
						{
							toReturn = typeof(System.Int32);
						}
						else if(realPrecision<19)
						{
							toReturn = typeof(System.Int64);
						}
						else
						{
							toReturn = typeof(System.Decimal);	// numbers up to 38 places
						}
					}
					else
					{
						// Any nonzero scale, including a negative one, comes here. Precision under
						// 8 gives Single, under 16 gives Double, and anything else gives Decimal.
						// NUMBER(7,2) gives Single, NUMBER(15,2) gives Double and NUMBER(16,2)
						// gives Decimal.
						if(realPrecision < 8)
						{
							toReturn = typeof(System.Single);
						}
						else if(realPrecision < 16)
						{
							toReturn = typeof(System.Double);
						}
						else
						{
							toReturn = typeof(System.Decimal);
						}
					}
					break;
				// This uses the same cutoff of 50 as FLOAT in String2DBType, but it is decided
				// here from the precision argument and not from the tables.
				case OracleDbTypes.Float:		// use precision as size
					if(precision < 50)
					{
						toReturn = typeof(System.Double);
					}
					else
					{
						toReturn = typeof(System.Decimal);
					}
					break;
				default:
					// All other types go through the table, so an out-of-range dbType gives null
					// there. Number and Float are resolved above without the table.
					toReturn = this.ConvertDBTypeToNETType(dbType);
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// creates and returns a new OracleCatalogRetriever object, default instance.
		/// </summary>
		/// <returns>default new instance.</returns>
		public OracleCatalogRetriever CatalogRetrieverFactory()
		{
			return new OracleCatalogRetriever();
		}


		/// <summary>
		/// Reads the names of the elements the database holds. In oracle, the catalog is the database connected to, named as the catalog 
		/// made in the designer (GetDefaultEmptyCatalog): after the InitialCatalog connection element or, if that's not set, Default. Not after
		/// the server (data source): a project refers to an element as catalog:schema:element, and a data source host:port/service has a ':'.
		/// Its schemas are the owners of the objects visible to the connected user, each with the names of its tables, views, stored procedures
		/// and sequences.
		/// </summary>
		/// <returns>the names of the elements, per schema, of the one catalog</returns>
		public override Dictionary<string, List<DBSchemaElementNameContainer>> RetrieveAllElementNames()
		{
			string catalogName = this.GetDefaultEmptyCatalog().CatalogName;
			string connectionString = this.GetConnectionStringToUse();
			DataTable dataTable = new DataTable();
			using(OracleConnection testConnection = new OracleConnection(connectionString))
			{
				try
				{	
					// Every owner with at least one object visible to the connected user becomes a schema, and owners with no visible 
					// objects do not appear.
					OracleCommand command = new OracleCommand("SELECT DISTINCT OWNER FROM ALL_OBJECTS", testConnection);
					command.CommandTimeout = OracleDBDriver.CommandTimeOut;
					OracleDataAdapter schemasAdapter = new OracleDataAdapter(command);
					schemasAdapter.Fill(dataTable); 
				}
				catch(OracleException ExcSql)
				{
					// Each provider error adds three lines: the message, the Oracle error number and the source. The Oracle exception 
					// is kept as the inner exception.
					StringBuilder exceptionMessageBuilder = new StringBuilder();
					for (int j=0; j<ExcSql.Errors.Count; j++)
						{
							exceptionMessageBuilder.AppendFormat("Error message: {0}{2}Oracle error: {1}{2}Provider used: {3}{2}",
								ExcSql.Errors[j].Message,
								ExcSql.Errors[j].Number.ToString(),
								Environment.NewLine,
								ExcSql.Errors[j].Source);
						}
					throw new ApplicationException(exceptionMessageBuilder.ToString(),ExcSql);
				}
			}
			// the elements read only carry the names: they're no change to the relational model of a project.
			BRINENOR.Tools.Algorithmia.Commands.CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
			try
			{
				DBCatalog catalog = new DBCatalog(this.DBDriverID, catalogName);
				OracleSchemaRetriever sr = new OracleSchemaRetriever();
				foreach(DataRow row in dataTable.Rows)
				{
					DBSchema schema = new DBSchema(row["OWNER"].ToString());
					catalog.Schemas.Add(schema);
					sr.RetrieveSchemaElementNames(connectionString, schema);
				}
				return new Dictionary<string, List<DBSchemaElementNameContainer>> { { catalogName, catalog.GetAllElementNames() } };
			}
			finally
			{
				BRINENOR.Tools.Algorithmia.Commands.CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			}
		}


		/// <summary>
		/// Gets the ADO.NET provider factory to connect to the database with: ODP.NET's.
		/// </summary>
		protected override DbProviderFactory GetDbProviderFactory()
		{
			return OracleClientFactory.Instance;
		}


		/// <summary>
		/// Gets the name of the default schema: in Oracle the schema of the user connected with, whose name Oracle keeps in upper case. 
		/// SYSTEM if no user name is known.
		/// </summary>
		public override string GetDefaultSchemaName()
		{
			string userName;
			if(this.ConnectionElements.TryGetValue(ConnectionElement.UserName, out userName) && !string.IsNullOrEmpty(userName))
			{
				return userName.ToUpper(CultureInfo.InvariantCulture);
			}
			return "SYSTEM";
		}

		
		#region IDBDriver Members

		/// <summary>
		///	the type of the DBDriver. E.g: SQL Server 2000 DBDriver (include the term DBDriver in the name please)
		/// </summary>
		public override string DBDriverType{ get{ return driverType;} }

		/// <summary>
		/// the vendor (or driver developer name)
		/// </summary>
		public override string DBDriverVendor{ get{ return driverVendor;} }

		/// <summary>
		/// the version of the DBDriver. e.g: 1.0, B15, RTM1234.
		/// </summary>
		public override string DBDriverVersion{ get{ return driverVersion;} }

		/// <summary>
		/// the copyright message of the driver. Get's shown in the GUI
		/// </summary>
		public override string DBDriverCopyright{ get{ return driverCopyright;} }

		/// <summary>
		/// ID of the driver using a Guid.
		/// </summary>
		public override string DBDriverID
		{
			get
			{
				return "A8034CB0-319D-4cdd-BC7D-1E7CFDBA3B74";
			}
		}

		#endregion

		#endregion
		#endregion
	}
}
