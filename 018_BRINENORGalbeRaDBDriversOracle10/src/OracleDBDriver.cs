using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Globalization;

using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;

using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle10g
{
	/// <summary>
	/// DBDriver implementation for Oracle 10g.
	/// </summary>
	public class OracleDBDriver : DBDriverBase, IDBConnectionDataControlProvider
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
		public OracleDBDriver() : base((int)OracleDbTypes.MaxValue)
		{
			// The base constructor receives OracleDbTypes.MaxValue before the tables are filled.
			// The DBType2* lookups accept only indexes below that value.
			FillDBTypeConvertArrays();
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
			DBTypesAsProviderType[(int)OracleDbTypes.TimeStampLTZ]			= OracleDbType.TimeStampLTZ.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.TimeStampTZ]			= OracleDbType.TimeStampTZ.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.URowId]				= OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Varchar]				= OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Varchar2]				= OracleDbType.Varchar2.ToString();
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
			DBTypesAsNETType[(int)OracleDbTypes.TimeStampLTZ]				= typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.TimeStampTZ]				= typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.URowId]						= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.Varchar]					= typeof(System.String);
			DBTypesAsNETType[(int)OracleDbTypes.Varchar2]					= typeof(System.String);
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
			DBTypesAsString[(int)OracleDbTypes.TimeStampLTZ]				= "TIMESTAMP WITH LOCAL TIME ZONE";
			DBTypesAsString[(int)OracleDbTypes.TimeStampTZ]					= "TIMESTAMP WITH TIME ZONE";
			DBTypesAsString[(int)OracleDbTypes.URowId]						= "UROWID";
			DBTypesAsString[(int)OracleDbTypes.Varchar]						= "VARCHAR";
			DBTypesAsString[(int)OracleDbTypes.Varchar2]					= "VARCHAR2";
			DBTypesAsString[(int)OracleDbTypes.XmlType]						= "XMLTYPE";
			// Float and Float4 share the name "FLOAT", so DBType2String returns the same text for
			// both. Only precision separates them, in String2DBType.
			DBTypesAsString[(int)OracleDbTypes.Float4]						= "FLOAT";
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
			// The value one past OracleDbTypes.MaxValue marks an unknown type name. It comes back
			// unchanged when neither the switch nor the substring checks below match, and the
			// DBType2* lookups reject it with ArgumentOutOfRangeException.
			int toReturn = (int)OracleDbTypes.MaxValue + 1;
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
					toReturn = (int)OracleDbTypes.TimeStampLTZ;
					break;
				case "TIMESTAMP WITH TIME ZONE":
					toReturn = (int)OracleDbTypes.TimeStampTZ;
					break;
				case "UROWID":
					toReturn = (int)OracleDbTypes.URowId;
					break;
				case "VARCHAR":
					toReturn = (int)OracleDbTypes.Varchar;
					break;
				case "VARCHAR2":
					toReturn = (int)OracleDbTypes.Varchar2;
					break;
				case "XMLTYPE":
					toReturn = (int)OracleDbTypes.XmlType;
					break;
				default:
					toReturn = (int)OracleDbTypes.MaxValue + 1;
					break;
			}
			// extra non-standard checks
			if(toReturn == (int)OracleDbTypes.MaxValue + 1)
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
							toReturn = (int)OracleDbTypes.TimeStampLTZ;
						}
						else
						{
							toReturn = (int)OracleDbTypes.TimeStampTZ;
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
		/// Populates a specified list of catalogs, synchroneous using meta-data calls. If fetchFlags is null, all catalog names are retrieved,
		/// without any further data like schema names / links. Otherwise fetchFlags is used to determine what exactly to fetch. If there are
		/// already catalogs in the catalog list, the ones specified are updated, if not found or no longer existent they're removed, if new
		/// catalogs are found (e.g. the db caused new catalogs to be created) they're added. Returns the catalogs which were selected and updated
		/// in an ArrayList. If the update failed, the list will contain zero elements, otherwise 1 element.
		/// Catalog properties as documented:
		/// "CatalogOwner"			-> catalog owner to use in the query. Default: server login name.
		/// "ObjectOwnerFilter"		-> Owners to filter for in the query. Default: not used.
		/// "ProcedurePackageName"	-> Package name of procedures to retrieve. Default: not used.
		/// </summary>
		/// <param name="callBacks">Hashtable containing the progress callbacks in supported progress callback sets. Maybe empty for no callback support.</param>
		/// <param name="connectionElements">Connection data from a ConnectionStringWizard dialog as a Hashtable.</param>
		/// <param name="fetchFlags">Flags which indicate what information to fetch. (note: DBProject ignores these value(s) and is fetching all info.)</param>
		/// <param name="properties">Various properties used by the driver, as documented.</param>
		/// <returns>ArrayList containing all catalogs updated as IDBCatalog objects. ArrayList will contain zero elements upon failure.</returns>
		public override ArrayList PopulateSelectedCatalogs(Hashtable callBacks, Hashtable connectionElements, 
			SchemaFetchFlags fetchFlags, Hashtable properties)
		{
			IDBCatalogRetriever ocr = this.CatalogRetrieverFactory();
			ocr.Properties = properties;
			// A key missing from callBacks yields a null handler, so an empty Hashtable runs
			// without progress reporting. A null callBacks throws NullReferenceException.
			ocr.SubTaskProgressInitHandler = (SubTaskProgressInitCallBack)callBacks[DBDriverCore.ProgressCallBack.SubTaskProgressInitCallBack];
			ocr.SubTaskProgressTaskCompletedHandler = (SubTaskProgressTaskCompletedCallBack)callBacks[DBDriverCore.ProgressCallBack.SubTaskProgressTaskCompletedCallBack];
			ocr.SubTaskProgressTaskStartHandler = (SubTaskProgressTaskStartCallBack)callBacks[DBDriverCore.ProgressCallBack.SubTaskProgressTaskStartCallBack];
			ocr.TaskProgressInitHandler = (TaskProgressInitCallBack)callBacks[DBDriverCore.ProgressCallBack.TaskProgressInitCallBack];
			ocr.TaskProgressTaskCompletedHandler = (TaskProgressTaskCompletedCallBack)callBacks[DBDriverCore.ProgressCallBack.TaskProgressTaskCompletedCallBack];
			ocr.TaskProgressTaskStartHandler = (TaskProgressTaskStartCallBack)callBacks[DBDriverCore.ProgressCallBack.TaskProgressTaskStartCallBack];
			ocr.SelectStoredProcsToRetrieveHandler = (SelectStoredProcsToRetrieveCallBack)callBacks[DBDriverCore.ProgressCallBack.SelectStoredProcsToRetrieveCallBack];
			ArrayList toReturn = new ArrayList();
			try
			{
				// in oracle, it doesn't make sense to retrieve multiple catalogs using one db connection. Retrieve the catalog name from the 
				// connectionelements and only retrieve information for this catalog. We rely on the ocr to correctly retrieve the necessary information
				string selectedCatalog = (string)connectionElements[ConnectionElement.Database];
				// Earlier contents of DBCatalogs are dropped. Exactly one catalog is then added,
				// named and owned by the Database connection element, so Add never meets a
				// duplicate key.
				DBCatalogs.Clear();
				IDBCatalog catalog = new DBCatalog();
				catalog.CatalogName = selectedCatalog;
				catalog.CatalogOwner = selectedCatalog;
				DBCatalogs.Add(selectedCatalog, catalog);
				// retrieve selected schema names
				ArrayList schemaNames = (ArrayList)connectionElements[ConnectionElement.SchemaNames];
				((OracleCatalogRetriever)ocr).SchemaNamesToRetrieve = schemaNames;
				string connectionString = ConstructConnectionString(connectionElements);
				ocr.RetrieveSchemas(connectionString, catalog, fetchFlags);
				// The catalog joins the result only after RetrieveSchemas returns. If that call
				// throws, the exception propagates and nothing is returned, but DBCatalogs already
				// holds only the new catalog.
				toReturn.Add(catalog);
			}
			finally
			{
				// set all callbacks to null, so the ConnectionStringProvider can be re-used in the same thread. If these will
				// not be reset, the object where this method was called in the thread listening to the event-source may not 
				// be reachable anymore, since it will be in a separate thread.
				ocr.SubTaskProgressInitHandler = null;
				ocr.SubTaskProgressTaskCompletedHandler = null;
				ocr.SubTaskProgressTaskStartHandler = null;
				ocr.TaskProgressInitHandler = null;
				ocr.TaskProgressTaskCompletedHandler = null;
				ocr.TaskProgressTaskStartHandler = null;
				ocr.SelectStoredProcsToRetrieveHandler = null;
			}

			return toReturn;
		}	
		

		/// <summary>
		/// Constructs a connectionstring using the given hashtable. The hashtable contains all connection string elements
		/// fetched from a connectionstring wizard dialog. The generated connectionstring is returned. The hashtable contains only
		/// information about the connection string itself, not about the database / catalog which is to be used.
		/// </summary>
		/// <param name="connectionElements">Hashtable with the connectionelements stored in indexes</param>
		/// <returns>The generated connectionstring</returns>
		public override string ConstructConnectionString(Hashtable connectionElements)
		{
			StringBuilder connectionString = new StringBuilder();

			// Only the presence of the WindowsSecurity key decides the branch, and its value is
			// never read. "user id=/" asks the provider for an operating-system-authenticated
			// login, so no password is sent. ServerName must still be present.
			if(connectionElements.ContainsKey(ConnectionElement.WindowsSecurity))                      //  uses windows security
			{
				connectionString.AppendFormat("data source={0};user id=/;persist security info=false;", 
						connectionElements[ConnectionElement.ServerName].ToString()
					);
			}
			else                                                       // uses database security
			{
				// ServerName, Username and Password must all be present, because a missing key
				// throws NullReferenceException on ToString. "persist security info=false" keeps
				// the password out of the connection's ConnectionString once it is open.
				connectionString.AppendFormat("data source={0};user id={1};password={2};persist security info=false;", 
						connectionElements[ConnectionElement.ServerName].ToString(),
						connectionElements[ConnectionElement.Username].ToString().Replace(";","';'"),
						connectionElements[ConnectionElement.Password].ToString().Replace(";","';'")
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
			// Valid indexes are 0 to MaxValue - 1. MaxValue itself and the unknown-type marker
			// from String2DBType both throw.
			if(dbType<0 || dbType >= (int)OracleDbTypes.MaxValue)
			{
				throw new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2DBNETProviderType: wrong DBType specified.");
			}

			return(DBTypesAsProviderType[dbType]);
		}
		

		/// <summary>
		/// Returns the .NET type of a value of the dbType. Only valid when a DBType is placed in
		/// the DataColumn.ExtendedProperties ("DBType").
		/// </summary>
		/// <param name="dbType">the DBType for which to return the .NET type</param>
		/// <returns>the .NET type of the DBType parameter</returns>
		public override Type DBType2NETType(int dbType)
		{
			if(dbType<0 || dbType >= (int)OracleDbTypes.MaxValue)
			{
				throw new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2NETType: wrong DBType specified.");
			}

			return(DBTypesAsNETType[dbType]);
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
					// All other types go through the range-checked overload, so an out-of-range
					// dbType throws there. Number and Float are resolved above without that check.
					toReturn = DBType2NETType(dbType);
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Returns the given dbType as a string for a value of the dbType. 
		/// Simply returns the table for the int constant (dbType)
		/// </summary>
		/// <param name="dbType">DBType for which to return the string representation</param>
		/// <returns>The string representation of the DBType requested.</returns>
		public override string DBType2String(int dbType)
		{
			if(dbType<0 || dbType >= (int)OracleDbTypes.MaxValue)
			{
				throw new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2String: wrong DBType specified.");
			}

			return(DBTypesAsString[dbType]);
		}


		/// <summary>
		/// creates and returns a new OracleCatalogRetriever object, default instance.
		/// </summary>
		/// <returns>default new instance.</returns>
		public override IDBCatalogRetriever CatalogRetrieverFactory()
		{
			return new OracleCatalogRetriever();
		}


		/// <summary>
		/// Retrieve All catalog names (list of DataBases both visible and not visible.).
		/// Clears DBCatalogs and fills it with newly fetched IDBCatalog instances (if succeeded).
		/// </summary>
		/// <param name="connectionString">connectionstring to use</param>
		/// <returns>true upon successfull retrieval, false otherwise. If false, DBCatalogs is empty.</returns>
		private bool RetrieveAllCatalogsBody(string connectionString)
		{
			using(OracleConnection testConnection = new OracleConnection(connectionString))
			{
				try
				{	
					// Every owner with at least one object visible to the connected user becomes a
					// catalog, and owners with no visible objects do not appear. DISTINCT keeps
					// DBCatalogs.Add from meeting duplicate keys.
					OracleCommand command = new OracleCommand("SELECT DISTINCT OWNER FROM ALL_OBJECTS", testConnection);
					command.CommandTimeout = OracleDBDriver.CommandTimeOut;
					DataTable dataTable = new DataTable();
					OracleDataAdapter schemasAdapter = new OracleDataAdapter(command);
					// Fill opens the closed connection and closes it again, and the using block
					// disposes it afterwards.
					schemasAdapter.Fill(dataTable); 

					// create each catalog
					DBCatalogs.Clear();
					// DBCatalogs was cleared just above, after Fill succeeded, so a failed query
					// leaves the earlier list in place.
					DBCatalogs.Capacity = dataTable.Rows.Count;	// speed gain
					for(int i=0;i<dataTable.Rows.Count;i++)
					{
						string catalogName = dataTable.Rows[i]["OWNER"].ToString();
						IDBCatalog dbCatalog = new DBCatalog();
						dbCatalog.CatalogName = catalogName;
						dbCatalog.CatalogOwner = catalogName;
						DBCatalogs.Add(catalogName, dbCatalog);
					}
					
					// Every failure below leaves by an exception, so a caller sees either true or
					// a thrown exception.
					return true;
				}
				catch(OracleException ExcSql)
				{
					// Each provider error adds three lines: the message, the Oracle error number
					// and the source. The Oracle exception is kept as the inner exception.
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
				catch(Exception exc)
				{
					// The ApplicationException thrown by the catch above does not reach this
					// clause, because a catch clause never handles exceptions thrown from a
					// sibling catch. Only non-Oracle exceptions get this prefix.
					throw new Exception("Fatal Exception caught in OracleDBDriver::RetrieveAllCatalogsBody. Exception: "+exc.Message, exc);
				}
			}
		}


		/// <summary>
		/// Fills the arraylist 'DBCatalogs' with all catalogs of the server where the parameter points to. The arraylist DBCatalogs is cleared
		/// before each retrieve etc. If the function returns false, no connection to the server could be made. The function uses trusted
		/// security to make the connection. This method uses ADO.NET to retrieve the catalogs.
		/// </summary>
		/// <param name="serverName">servername to use</param>
		/// <returns>true upon successfull retrieval, false on failure</returns>
		public override bool RetrieveCatalogs(string serverName)
		{
			// validate if connection with this servername can be made. If so, retrieve all visible databases.
			return RetrieveAllCatalogsBody("data source="+serverName+";user id=/;persist security info=false;");
		}


		/// <summary>
		/// Fills the arraylist 'DBCatalogs' with all catalogs of the server where the parameter points to. The arraylist DBCatalogs is cleared
		/// before each retrieve etc. If the function returns false, no connection to the server could be made. The function uses untrusted
		/// security to make the connection. This method uses ADO.NET to retrieve the catalogs.
		/// </summary>
		/// <param name="serverName">servername to use</param>
		/// <param name="userID">userid to use</param>
		/// <param name="password">password to use</param>
		/// <returns>true upon successfull retrieval, false on failure</returns>
		public override bool RetrieveCatalogs(string serverName, string userID, string password)
		{
			// validate if connection with this servername can be made. If so, retrieve all visible databases.
			return RetrieveAllCatalogsBody("data source="+serverName+";user id="+userID+";Password="+password+";persist security info=false;");
		}
		
		#region IConnectionDataControlProvider Members

		/// <summary>
		/// Creates a new instance of the BRINENOR.GalbeRa.DBDriverCore.IConnectionDataControl implementing object and returns it.
		/// </summary>
		/// <returns>new instance of BRINENOR.GalbeRa.DBDriverCore.IConnectionDataControl</returns>
		public IConnectionDataControl CreateConnectionDataControl(bool isForRefresh)
		{
			return new OracleConnectionData(this);
		}

		#endregion

		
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
