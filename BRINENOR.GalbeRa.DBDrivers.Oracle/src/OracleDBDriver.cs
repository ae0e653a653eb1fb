using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using System.Text;

using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle
{
	using Oracle = global::Oracle.DataAccess.Client;

	/// <summary> DBDriver implementation for Oracle using the Oracle Data Provider for .NET.</summary>
	public class OracleDBDriver : BRINENOR.GalbeRa.DBDriverCore.DBDriverBase, IDBConnectionDataControlProvider
	{
		#region Class Member Declarations
		private const string																	driverType				= "Oracle DBDriver";			// does NOT change.
		private const string																	driverVersion			= "2.0.07282006";				// does NOT change.
		private const string																	driverVendor			= "Example Vendor";			// does NOT change.
		private const string																	driverCopyright			= "(c)2002-2006 Example Vendor, all rights reserved."; // does NOT change.
		#endregion

		/// <summary>CTor</summary>
		public OracleDBDriver() : base((int)OracleDbTypes.LastDummyElement)
		{
			// The base receives LastDummyElement as the number of types. The three tables filled
			// here are indexed by OracleDbTypes values, and the DBType2* methods only accept
			// indexes from 0 up to LastDummyElement minus 1.
			FillDBTypeConvertArrays();
			FillRdbmsFunctionalityAspectList();
		}


		#region Class Private Methods

		/// <summary>Fill rdbms functionality aspect list</summary>
		private void FillRdbmsFunctionalityAspectList()
		{
			this.RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.StoredProcedures);
			this.RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.CatalogConcept1);
			this.RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.BinaryLargeObjects);
			this.RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.CharacterLargeObjects);
		}


		/// <summary>Fills the type convert arrays.</summary>
		private void FillDBTypeConvertArrays()
		{
			// mappings from the OracleDbTypes enum to the provider type, the .NET type and the string equivalents of the type. 

			// Convert the DBTypes to their OracleDbType equivalents (string values to enforce tight coupling)
			DBTypesAsProviderType[(int)OracleDbTypes.BFile] = Oracle.OracleDbType.BFile.ToString();
			// The provider types are stored as OracleDbType enum names. Renaming a member of that
			// enum changes the stored string. All the PL/SQL integer subtypes (BINARY_INTEGER,
			// NATURAL, POSITIVE, SIGNTYPE and so on) collapse onto Int32.
			DBTypesAsProviderType[(int)OracleDbTypes.BinaryInteger] = Oracle.OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Blob] = Oracle.OracleDbType.Blob.ToString();
			// Boolean is bound as Byte and surfaces as .NET byte further down, not as bool. The
			// provider entry and the .NET entry have to stay in step.
			DBTypesAsProviderType[(int)OracleDbTypes.Boolean] = Oracle.OracleDbType.Byte.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Char] = Oracle.OracleDbType.Char.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Character] = Oracle.OracleDbType.Char.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Clob] = Oracle.OracleDbType.Clob.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Date] = Oracle.OracleDbType.Date.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Dec] = Oracle.OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Decimal] = Oracle.OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.DoublePrecision] = Oracle.OracleDbType.Double.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Float] = Oracle.OracleDbType.Double.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Int] = Oracle.OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Integer] = Oracle.OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.IntervalDayToSecond] = Oracle.OracleDbType.IntervalDS.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.IntervalYearToMonth] = Oracle.OracleDbType.IntervalYM.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Long] = Oracle.OracleDbType.Long.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.LongRaw] = Oracle.OracleDbType.LongRaw.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Natural] = Oracle.OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.NaturalN] = Oracle.OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.NChar] = Oracle.OracleDbType.NChar.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.NClob] = Oracle.OracleDbType.NClob.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Number] = Oracle.OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Numeric] = Oracle.OracleDbType.Decimal.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.NVarChar2] = Oracle.OracleDbType.NVarchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.PlsInteger] = Oracle.OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Positive] = Oracle.OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.PositiveN] = Oracle.OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Raw] = Oracle.OracleDbType.Raw.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Real] = Oracle.OracleDbType.Single.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.RefCursor] = Oracle.OracleDbType.RefCursor.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.RowId] = Oracle.OracleDbType.Varchar2.ToString();		// type not supported otherwise
			DBTypesAsProviderType[(int)OracleDbTypes.SignType] = Oracle.OracleDbType.Int32.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.SmallInt] = Oracle.OracleDbType.Int16.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.String] = Oracle.OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.TimeStamp] = Oracle.OracleDbType.TimeStamp.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.TimeStampLTZ] = Oracle.OracleDbType.TimeStampLTZ.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.TimeStampTZ] = Oracle.OracleDbType.TimeStampTZ.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Urowid] = Oracle.OracleDbType.Varchar2.ToString();	// type not supported otherwise
			DBTypesAsProviderType[(int)OracleDbTypes.Varchar] = Oracle.OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Varchar2] = Oracle.OracleDbType.Varchar2.ToString();
			DBTypesAsProviderType[(int)OracleDbTypes.Xmltype] = Oracle.OracleDbType.XmlType.ToString();

			// Convert the DBTypes to their .NET type equivalents
			DBTypesAsNETType[(int)OracleDbTypes.BFile] = typeof(byte[]);
			DBTypesAsNETType[(int)OracleDbTypes.BinaryInteger] = typeof(int);
			DBTypesAsNETType[(int)OracleDbTypes.Blob] = typeof(byte[]);
			DBTypesAsNETType[(int)OracleDbTypes.Boolean] = typeof(byte);
			DBTypesAsNETType[(int)OracleDbTypes.Char] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.Character] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.Clob] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.Date] = typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.Dec] = typeof(decimal);
			DBTypesAsNETType[(int)OracleDbTypes.Decimal] = typeof(decimal);
			DBTypesAsNETType[(int)OracleDbTypes.DoublePrecision] = typeof(double);
			DBTypesAsNETType[(int)OracleDbTypes.Float] = typeof(double);
			DBTypesAsNETType[(int)OracleDbTypes.Int] = typeof(int);
			DBTypesAsNETType[(int)OracleDbTypes.Integer] = typeof(int);
			DBTypesAsNETType[(int)OracleDbTypes.IntervalDayToSecond] = typeof(System.TimeSpan);
			// Year-to-month intervals come out as a 64-bit integer, while day-to-second intervals
			// come out as a TimeSpan.
			DBTypesAsNETType[(int)OracleDbTypes.IntervalYearToMonth] = typeof(System.Int64);
			DBTypesAsNETType[(int)OracleDbTypes.Long] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.LongRaw] = typeof(byte[]);
			DBTypesAsNETType[(int)OracleDbTypes.Natural] = typeof(int);
			DBTypesAsNETType[(int)OracleDbTypes.NaturalN] = typeof(int);
			DBTypesAsNETType[(int)OracleDbTypes.NChar] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.NClob] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.Number] = typeof(decimal);
			DBTypesAsNETType[(int)OracleDbTypes.Numeric] = typeof(decimal);
			DBTypesAsNETType[(int)OracleDbTypes.NVarChar2] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.PlsInteger] = typeof(int);
			DBTypesAsNETType[(int)OracleDbTypes.Positive] = typeof(int);
			DBTypesAsNETType[(int)OracleDbTypes.PositiveN] = typeof(int);
			DBTypesAsNETType[(int)OracleDbTypes.Raw] = typeof(byte[]);
			DBTypesAsNETType[(int)OracleDbTypes.Real] = typeof(float);
			// This is the only entry whose .NET type is a provider type. Code using it needs the
			// Oracle.DataAccess assembly.
			DBTypesAsNETType[(int)OracleDbTypes.RefCursor] = typeof(global::Oracle.DataAccess.Types.OracleRefCursor);
			DBTypesAsNETType[(int)OracleDbTypes.RowId] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.SignType] = typeof(int);
			DBTypesAsNETType[(int)OracleDbTypes.SmallInt] = typeof(short);
			DBTypesAsNETType[(int)OracleDbTypes.String] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.TimeStamp] = typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.TimeStampLTZ] = typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.TimeStampTZ] = typeof(System.DateTime);
			DBTypesAsNETType[(int)OracleDbTypes.Urowid] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.Varchar] = typeof(string);
			DBTypesAsNETType[(int)OracleDbTypes.Varchar2] = typeof(string);
			// XMLTYPE is handled as plain string on the .NET side, while the provider binding
			// stays XmlType.
			DBTypesAsNETType[(int)OracleDbTypes.Xmltype] = typeof(string);

			// Convert the DBTypes to their string representations
			DBTypesAsString[(int)OracleDbTypes.BFile] = "BFILE";							
			// These names must match the case labels in String2DBType exactly, so that a type
			// written out by DBType2String maps back to the same OracleDbTypes value.
			DBTypesAsString[(int)OracleDbTypes.BinaryInteger] = "BINARY_INTEGER";				
			DBTypesAsString[(int)OracleDbTypes.Blob] = "BLOB";							
			DBTypesAsString[(int)OracleDbTypes.Boolean] = "BOOLEAN";						
			DBTypesAsString[(int)OracleDbTypes.Char] = "CHAR";							
			DBTypesAsString[(int)OracleDbTypes.Character] = "CHARACTER";						
			DBTypesAsString[(int)OracleDbTypes.Clob] = "CLOB";							
			DBTypesAsString[(int)OracleDbTypes.Date] = "DATE";							
			DBTypesAsString[(int)OracleDbTypes.Dec] = "DEC";							
			DBTypesAsString[(int)OracleDbTypes.Decimal] = "DECIMAL";						
			DBTypesAsString[(int)OracleDbTypes.DoublePrecision] = "DOUBLE PRECISION";			
			DBTypesAsString[(int)OracleDbTypes.Float] = "FLOAT";							
			DBTypesAsString[(int)OracleDbTypes.Int] = "INT";							
			DBTypesAsString[(int)OracleDbTypes.Integer] = "INTEGER";						
			DBTypesAsString[(int)OracleDbTypes.IntervalDayToSecond] = "INTERVAL DAY TO SECOND";		
			DBTypesAsString[(int)OracleDbTypes.IntervalYearToMonth] = "INTERVAL YEAR TO MONTH";	
			DBTypesAsString[(int)OracleDbTypes.Long] = "LONG";							
			DBTypesAsString[(int)OracleDbTypes.LongRaw] = "LONG RAW";					
			DBTypesAsString[(int)OracleDbTypes.Natural] = "NATURAL";						
			DBTypesAsString[(int)OracleDbTypes.NaturalN] = "NATURALN";					
			DBTypesAsString[(int)OracleDbTypes.NChar] = "NCHAR";						
			DBTypesAsString[(int)OracleDbTypes.NClob] = "NCLOB";						
			DBTypesAsString[(int)OracleDbTypes.Number] = "NUMBER";						
			DBTypesAsString[(int)OracleDbTypes.Numeric] = "NUMERIC";						
			DBTypesAsString[(int)OracleDbTypes.NVarChar2] = "NVARCHAR2";					
			DBTypesAsString[(int)OracleDbTypes.PlsInteger] = "PLS_INTEGER";				
			DBTypesAsString[(int)OracleDbTypes.Positive] = "POSITIVE";					
			DBTypesAsString[(int)OracleDbTypes.PositiveN] = "POSITIVEN";					
			DBTypesAsString[(int)OracleDbTypes.Raw] = "RAW";							
			DBTypesAsString[(int)OracleDbTypes.Real] = "REAL";							
			DBTypesAsString[(int)OracleDbTypes.RefCursor] = "REF CURSOR";					
			DBTypesAsString[(int)OracleDbTypes.RowId] = "ROWID";						
			DBTypesAsString[(int)OracleDbTypes.SignType] = "SIGNTYPE";					
			DBTypesAsString[(int)OracleDbTypes.SmallInt] = "SMALLINT";					
			DBTypesAsString[(int)OracleDbTypes.String] = "STRING";						
			DBTypesAsString[(int)OracleDbTypes.TimeStamp] = "TIMESTAMP";					
			DBTypesAsString[(int)OracleDbTypes.TimeStampLTZ] = "TIMESTAMP WITH LOCAL TIME ZONE";		
			DBTypesAsString[(int)OracleDbTypes.TimeStampTZ] = "TIMESTAMP WITH TIME ZONE";			
			DBTypesAsString[(int)OracleDbTypes.Urowid] = "UROWID";						
			DBTypesAsString[(int)OracleDbTypes.Varchar] = "VARCHAR";						
			DBTypesAsString[(int)OracleDbTypes.Varchar2] = "VARCHAR2";					
			DBTypesAsString[(int)OracleDbTypes.Xmltype] = "XMLTYPE";
		}


		/// <summary>Maps an Oracle type (decltype) in string form to an DBType.</summary>
		/// <param name="oracleType">Oracle type in string form.</param>
		/// <returns>DBType enum value for the oracle type passed in, or DBType.UnknownType if not found</returns>
		internal static int String2DBType(string oracleType)
		{
			int toReturn = (int)OracleDbTypes.UnknownType;
			// Invariant culture keeps the upper-casing independent of the machine's locale. Under
			// a Turkish culture, "interval" would otherwise become "İNTERVAL" and match nothing. A
			// null oracleType throws here.
			string upperCaseType = oracleType.ToUpper(CultureInfo.InvariantCulture);
			// start with exact match
			switch(upperCaseType)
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
				// Both spellings map to Boolean. DBType2String always gives back "BOOLEAN", so
				// "PL/SQL BOOLEAN" does not round-trip.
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
					toReturn = (int) OracleDbTypes.DoublePrecision;
					break;
				case "FLOAT":
					toReturn = (int)OracleDbTypes.Float;
					break;
				case "INT":
					toReturn = (int) OracleDbTypes.Int;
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
					toReturn = (int)OracleDbTypes.Urowid;
					break;
				case "VARCHAR":
					toReturn = (int)OracleDbTypes.Varchar;
					break;
				case "VARCHAR2":
					toReturn = (int)OracleDbTypes.Varchar2;
					break;
				case "XMLTYPE":
					toReturn = (int)OracleDbTypes.Xmltype;
					break;
				default:
					toReturn = (int)OracleDbTypes.UnknownType;
					break;
			}
			// Exact matching misses type names with embedded sizes, such as "TIMESTAMP(6) WITH
			// LOCAL TIME ZONE" or "INTERVAL DAY(2) TO SECOND(6)". These are resolved by keyword
			// search instead. INTERVAL is tested before TIMESTAMP, so a string containing both
			// becomes an interval type.
			if(toReturn == (int)OracleDbTypes.UnknownType)
			{
				// match could be made using only the start, i.e. 'INTERVAL DAY' == 'INTERVAL DAY TO SECOND'
				// TIMESTAMP, TIMESTAMP WITH LOCAL TIME ZONE, TIMESTAMP WITH TIME ZONE
				if(upperCaseType.IndexOf("INTERVAL")>=0)
				{
					// Any INTERVAL string without DAY becomes YearToMonth, not only strings that
					// contain YEAR.
					if(upperCaseType.IndexOf("DAY")>=0)
					{
						toReturn = (int)OracleDbTypes.IntervalDayToSecond;
					}
					else
					{
						// YEAR TO MONTH
						toReturn = (int)OracleDbTypes.IntervalYearToMonth;
					}
				}
				else if(upperCaseType.IndexOf("TIMESTAMP")>=0)
				{
					// LOCAL is only looked at once ZONE is found. "WITH LOCAL TIME ZONE" also
					// contains ZONE, so the two checks can't be flattened into one level without
					// changing the result.
					if(upperCaseType.IndexOf("ZONE")>=0)
					{
						// WITH [LOCAL] TIME ZONE
						if(upperCaseType.IndexOf("LOCAL")>=0)
						{
							toReturn =(int) OracleDbTypes.TimeStampLTZ;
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
			// Names matched neither exactly nor by keyword come back as UnknownType. Callers must
			// handle that value.
			return toReturn;
		}

		#endregion


		#region Class Property Definitions

		/// <summary>Returns the type of this driver</summary>
		public override string DBDriverType
		{
			get { return driverType;	}
		}
		

		/// <summary>Returns the vendor of this driver.</summary>
		public override string DBDriverVendor
		{
			get { return	driverVendor;	}
		}


		/// <summary>Returns the version of this driver</summary>
		public override string DBDriverVersion
		{
			get { return	driverVersion;	}
		}


		/// <summary>Returns the copyright of this driver.</summary>
		public override string DBDriverCopyright
		{
			get { return	driverCopyright;}
		}


		/// <summary>Returns the unique GUID of this driver.</summary>
		public override string DBDriverID
		{
			get { return "FBAE9964-8A54-4955-921B-827EDD41FFB4";}
		}

		#endregion
		

		#region Class Methods

		/// <summary>
		/// Indicates if a insert parameter with the type specified should provide a value to function properly. Used by generic data layer code. 
		/// </summary>
		/// <remarks>Overridden to always return true.</remarks>
		/// <param name="dbType">DBType enum value of the parameter to check for.</param>
		/// <returns> true if parameters of type needs a value in the insert query/stored procedure. 
		/// Otherwise false.
		/// </returns>
		public override bool DBTypeRequiresInsertValue(int dbType)
		{
			bool typeRequiresValue = true;
			// Casting an int to the enum never throws. Values outside OracleDbTypes also reach the
			// default branch and return true.
			switch((OracleDbTypes)dbType)
			{
				default:
					// only the autoincrements require no value, realized by explicetely specifying it
					typeRequiresValue = true;
					break;
			}
			return typeRequiresValue;
		}

		
		/// <summary>
		/// Indicates if the DbType specified is a numeric type. 
		/// </summary>
		/// <param name="dbType"> DBType enum value indicating the type in the db</param>
		/// <returns>true if type is numberic, otherwise false
		/// </returns>
		public override bool DBTypeIsNumeric(int dbType)
		{
			bool typeIsNumeric = false;
			switch((OracleDbTypes)dbType)
			{
				// Only these twelve types count as numeric. The rule is independent of the .NET
				// type tables, so types such as Real, PlsInteger, BinaryInteger, Dec or SignType
				// return false here even though they map to numeric .NET types.
				case OracleDbTypes.Number:
				case OracleDbTypes.Integer:
				case OracleDbTypes.Float:
				case OracleDbTypes.Int:
				case OracleDbTypes.Decimal:
				case OracleDbTypes.DoublePrecision:
				case OracleDbTypes.Numeric:
				case OracleDbTypes.Natural:
				case OracleDbTypes.NaturalN:
				case OracleDbTypes.Positive:
				case OracleDbTypes.PositiveN:
				case OracleDbTypes.SmallInt:
					typeIsNumeric = true;
					break;
				default:
					typeIsNumeric = false;
					break;
			}
			return typeIsNumeric;
		}


		/// <summary>Populate a local list of all selected catalogs and the objects within. </summary>
		/// <param name="callBacks">Holds handles to methods to use for progress indication.</param>
		/// <param name="connectionElements">Hashtable which holds all the connection elements needed to build a conection string. This method uses
		/// the following elements from the table: <see cref="BRINENOR.GalbeRa.DBDriverCore.ConnectionElement"/>ServerSelected, <see cref="BRINENOR.GalbeRa.DBDriverCore.ConnectionElement"/>DatabaseSelected,
		/// <see cref="BRINENOR.GalbeRa.DBDriverCore.ConnectionElement"/>AuthenticationMode, <see cref="BRINENOR.GalbeRa.DBDriverCore.ConnectionElement"/>UserID and <see cref="BRINENOR.GalbeRa.DBDriverCore.ConnectionElement"/>Password.</param>
		/// <param name="fetchFlags">SchemaFetchFlags enum flags value which functionality to use when retrieving schemas.</param>
		/// <param name="properties">List of key-value pairs holding properties. See <see cref="BRINENOR.GalbeRa.DBDriverCore.PropertyName"/> for the allowable key values which are supported for this method.</param>
		/// <returns>ArrayList with selected catalog objects with underlying object information.</returns>
		public override System.Collections.ArrayList PopulateSelectedCatalogs(Hashtable callBacks, Hashtable connectionElements, SchemaFetchFlags fetchFlags, Hashtable properties)
		{
			// call the OracleCatalogRetriever
			IDBCatalogRetriever retriever = this.CatalogRetrieverFactory();
			retriever.Properties = properties;
			// A callback missing from the table reads back as null from the Hashtable, which casts
			// to a null handler. A value of the wrong delegate type throws InvalidCastException.
			retriever.SubTaskProgressInitHandler = (SubTaskProgressInitCallBack)callBacks[ProgressCallBack.SubTaskProgressInitMethod];
			retriever.SubTaskProgressTaskCompletedHandler = (SubTaskProgressTaskCompletedCallBack)callBacks[ProgressCallBack.SubTaskProgressTaskCompletedMethod];
			retriever.SubTaskProgressTaskStartHandler = (SubTaskProgressTaskStartCallBack)callBacks[ProgressCallBack.SubTaskProgressTaskStartMethod];
			retriever.TaskProgressInitHandler = (TaskProgressInitCallBack)callBacks[ProgressCallBack.TaskProgressInitMethod];
			retriever.TaskProgressTaskCompletedHandler = (TaskProgressTaskCompletedCallBack)callBacks[ProgressCallBack.TaskProgressTaskCompletedMethod];
			retriever.TaskProgressTaskStartHandler = (TaskProgressTaskStartCallBack)callBacks[ProgressCallBack.TaskProgressTaskStartMethod];
			retriever.SelectStoredProcsToRetrieveHandler = (SelectStoredProcsToRetrieveCallBack)callBacks[ProgressCallBack.SelectStoredProceduresToRetrieveCallBackMethod];
			ArrayList catalogs = new ArrayList();
			try
			{
				// construct the catalog
				string connString = (string)connectionElements[ConnectionElement.SelectedDatabase];
				// Clearing first means that after this call DBCatalogs holds only this one
				// catalog. Any list built earlier by RetrieveCatalogs is dropped.
				this.DBCatalogs.Clear();
				IDBCatalog toReturn = new DBCatalog();
				toReturn.CatalogName = connString;
				// the catalog owner is the same as the catalogname in Oracle. So no need to use another string. 
				toReturn.CatalogOwner = connString;
				this.DBCatalogs.Add(connString, toReturn);
				
				// setup the schemas in the catalog, therefore the retriever
				ArrayList selectedSchemas = (ArrayList)connectionElements[ConnectionElement.SelectedDatabaseObjectOwners];
				((OracleCatalogRetriever)retriever).SchemaNamesToRetrieve = selectedSchemas;

				// create the connection string (generic method)
				string actualConnString = this.ConstructConnectionString(connectionElements);

				// call the retriever for the catalog
				retriever.RetrieveSchemas(actualConnString, toReturn, fetchFlags);

				// This is reached only when RetrieveSchemas returns normally. If it throws, the
				// exception propagates and the catalog stays in DBCatalogs without being returned.
				catalogs.Add(toReturn);
			}
			finally
			{
				// remove the callbacks, so the driver's references aren't fogotten
				retriever.SubTaskProgressInitHandler = null;
				retriever.SubTaskProgressTaskCompletedHandler = null;
				retriever.SubTaskProgressTaskStartHandler = null;
				retriever.TaskProgressInitHandler = null;
				retriever.TaskProgressTaskCompletedHandler = null;
				retriever.TaskProgressTaskStartHandler = null;
				retriever.SelectStoredProcsToRetrieveHandler = null;
			}
			return catalogs;
		}


		/// <summary>Constructs a connection string suitable for the generic data layer bootstrapper for the RD-BMS for which this driver is made.</summary>
		/// <param name="connectionElements">ConnectionElements enum values which describe the connection.</param>
		/// <returns>A Connectionstring to use at runtime to connect to the database with the data specified in the connectionElements parameters.</returns>
		public override string ConstructConnectionString(Hashtable connectionElements)
		{
			StringBuilder toReturn = new StringBuilder();
			// Only the presence of the key is tested, not its value, so any entry under
			// SelectedAuthenticationMode selects OS authentication. "user id=/" is Oracle's form
			// for an externally authenticated login.
			if(connectionElements.ContainsKey(ConnectionElement.SelectedAuthenticationMode))
			{
				// OS_Authentication
				toReturn.AppendFormat("data source={0};user id=/;persist security info=false;",
					connectionElements[ConnectionElement.SelectedServer].ToString());
			}
			else
			{
				// database authentication
				toReturn.AppendFormat("data source={0};user id={1};password={2};persist security info=false;",
					connectionElements[ConnectionElement.SelectedServer].ToString(),
					connectionElements[ConnectionElement.SelectedCredentials].ToString().Replace(";","';'"),
					connectionElements[ConnectionElement.PasswordForSelectedCredentials].ToString().Replace(";","';'"));
			}
			return toReturn.ToString();
		}
		

		/// <summary>Returns the native .NET provider datatype for the DBType specified. This is the datatype you need in the DbParameter.DBType
		/// property. You're offered a generic DbType suited for the RDBMS to bind to.</summary>
		/// <param name="dbType">DBType enum value describing the database specific type.</param>
		/// <returns> Value indicating the DBType to bind a DbParameter to the relevant database 
		/// specific datatype. Example: For Oracle BLOB types, this method should return OracleDbType.Blob.
		/// </returns>
		public override string DBType2DBNETProviderType(int dbType)
		{
			// LastDummyElement is the count of real types, not a type of its own, so it is
			// rejected along with negative values.
			if((dbType<0)||(dbType>=(int)OracleDbTypes.LastDummyElement))
			{
				throw new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2DBNETProviderType: wrong DBType specified.");
			}
			return DBTypesAsProviderType[dbType];
		}


		/// <summary> Returns the matching .NET type from the RD-BMS specific type</summary>
		/// <param name="dbType"> database datatype id.</param>
		/// <returns> .NET type classhandle. Example: For Oracle BLOB types, this returns typeof(byte[]).
		/// </returns>
		public override System.Type DBType2NETType(int dbType)
		{
			if((dbType<0)||(dbType>=(int)OracleDbTypes.LastDummyElement))
			{
				throw new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2NETType: wrong DBType specified.");
			}
			return DBTypesAsNETType[dbType];
		}


		/// <summary>Converts a DBType value to its .NET equivalent, based on the info passed in the parameters. Precision and scale can be 0 which should result in
		/// default behavior, for example when a type is numeric but without those values.</summary>
		/// <param name="dbType">The DBType value describing the type in the database.</param>
		/// <param name="precision">The precision of the type in the database, used when the type is numeric.</param>
		/// <param name="scale">The scale of the type in the database, used when the type is numeric.</param>
		/// <returns>'best' matching .NET Framework  type, suited for the database type, precision and scale specified. </returns>
		public System.Type DBType2NETType(int dbType, int precision, int scale)
		{
			// special handling for numeric type: we might need to refine the type.
			if((dbType != (int)OracleDbTypes.Number) && (dbType != (int)OracleDbTypes.Float))
			{
				// not a numeric type, use fallback
				return this.DBType2NETType(dbType);
			}
			// Only Number and Float get here. Other numeric types such as Integer or SmallInt keep
			// the fixed .NET type from the table, whatever precision and scale are passed.
			int usePrecision = (int)precision;

			// A precision of 0 is read as 38, Oracle's largest NUMBER precision, so an
			// unconstrained NUMBER always becomes decimal. This holds whatever the scale is, since
			// 38 passes every threshold below.
			if(precision==0)
			{
				// precision not retrieved. It's a numeric type in this case.
				// we have to assume maximal precision to be sure we don't loose data.
				usePrecision = 38;
			}

			// Scale 0 means a whole number, so the smallest integer type that holds every value of
			// that many digits is chosen: NUMBER(4) gives short (max 32767), NUMBER(9) gives int,
			// NUMBER(18) gives long, and NUMBER(19) or more falls through to decimal.
			if(scale==0)
			{
				if(usePrecision<5)
				{
					return typeof(short);
				}
				else if(usePrecision<10)
				{
					return typeof(int);
				}
				else if(usePrecision<19)
				{
					return typeof(long);
				}
			}
			else
			{
				// s.scale differs from defaul (0). There's a point.
				// for floats, doubles and decimals, we do a simple match for precision
				if(usePrecision<8)
				{
					return typeof(float);
				}
				else if(usePrecision<16)
				{
					return typeof(double);
				}
			}
			return typeof(decimal);
		}


		/// <summary> Returns the database specific datatype as a string. This method will return the name of a RD-BMS datatype 
		/// based on the databaseType passed in. So 'VARCHAR2' for example, not OracleDbType.Varchar2.</summary>
		/// <param name="dbType"> DBType enum value indicating the type in the db</param>
		/// <returns>string with the database specific typename matching the dbType.
		/// </returns>
		public override string DBType2String(int dbType)
		{
			if((dbType<0)||(dbType >=(int)OracleDbTypes.LastDummyElement))
			{
				throw new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2String: wrong DBType specified.");
			}
			return DBTypesAsString[dbType];
		}

		
		/// <summary>
		/// Creates and returns a new CatalogRetriever class instance suitable for the RD-BMS for which this DBDriver implementation is made. 
		/// Is used in a RAD scenario when the user builds a DataAccessAdapter data layer.
		/// </summary>
		/// <returns>A new IDBCatalogRetriever implementation.</returns>
		public override IDBCatalogRetriever CatalogRetrieverFactory()
		{
			return new OracleCatalogRetriever();
		}


		/// <summary>
		/// This never returns false. A failure surfaces as an ApplicationException for provider
		/// errors or an Exception otherwise, with the original error as the inner exception.
		/// </summary>
		private bool RetrieveAllCatalogsBody(string connectionString)
		{
			using(Oracle.OracleConnection connection = new Oracle.OracleConnection(connectionString))
			{
				try
				{

					// ALL_OBJECTS only lists objects the connecting user can see, so owners with
					// no visible objects are not offered.
					Oracle.OracleCommand cmd = new Oracle.OracleCommand("SELECT DISTINCT OWNER FROM ALL_OBJECTS", connection);
					// The timeout comes from the shared constant in DBDriverBase, so every driver
					// query uses the same limit.
					cmd.CommandTimeout = BRINENOR.GalbeRa.DBDriverCore.DBDriverBase.CommandTimeOut;
					DataTable dbschemaTable = new System.Data.DataTable();
					Oracle.OracleDataAdapter dbAdapter = new Oracle.OracleDataAdapter(cmd);
					// Fill opens the closed connection itself and closes it again afterwards, so
					// no explicit Open is needed.
					dbAdapter.Fill(dbschemaTable);
					// The old list is cleared only after the query has succeeded. A failing query
					// therefore leaves the previous DBCatalogs contents in place.
					this.DBCatalogs.Clear();
					this.DBCatalogs.Capacity = dbschemaTable.Rows.Count;
					// one row per schema owner is retrieved by the query
					for(int i=0;i<dbschemaTable.Rows.Count;i++)
					{
						string catName = dbschemaTable.Rows[i]["OWNER"].ToString();
						IDBCatalog cat = new DBCatalog();
						cat.CatalogName = catName;
						// the catalog owner is the same as the catalogname in Oracle. So no need to use another string. 
						cat.CatalogOwner = catName;
						// DISTINCT in the query returns each owner once, so each key is added only
						// once.
						this.DBCatalogs.Add(catName, cat);
					}
					return true;
				}
				catch(Oracle.OracleException er)
				{
					// catch oracle specific error, display all errors reported by the Oracle provider
					StringBuilder errorStr = new StringBuilder();
					// An OracleException can carry several errors. All of them are joined into one
					// message, one block per error.
					for(int i=0;i<er.Errors.Count;i++)
					{
						errorStr.AppendFormat("Error message: {0}{1}Oracle error: {2}{1}Provider used: {3}{1}", 
							((Oracle.OracleError)er.Errors[i]).Message, 
							Environment.NewLine, 
							((Oracle.OracleError)er.Errors[i]).Number.ToString(), 
							((Oracle.OracleError)er.Errors[i]).Source);
					}
					// rethrow
					throw new ApplicationException(errorStr.ToString(), er);
				}
				catch(Exception ex)
				{
					// Catch any other exception in a general catch all. Rethrow.
					throw new Exception("Fatal Exception caught in OracleDBDriver::RetrieveAllCatalogsBody. Exception: "+ex.Message, ex);
				}
			}
		}
	

		/// <summary>Retrieves the available catalogs on the server supplied. OS authentication will be used.</summary>
		/// <param name="serverName">Oracle data source name</param>
		/// <returns>true if succeeded. Otherwise false.</returns>
		public override bool RetrieveCatalogs(string serverName)
		{
			// "user id=/" asks Oracle for OS authentication, so no credentials are sent.
			return this.RetrieveAllCatalogsBody("data source="+serverName+";user id=/;persist security info=false;");
		}
	

		/// <summary>Retrieves the available catalogs on the server supplied. This method must be used when database authentication is used.</summary>
		/// <param name="serverName">Oracle data source name</param>
		/// <param name="userID">UserID to login to server</param>
		/// <param name="password">Password to login to server with supplied UserID.</param>
		/// <returns>true if succeeded. Otherwise false.</returns>
		public override bool RetrieveCatalogs(string serverName, string userID, string password)
		{
			return this.RetrieveAllCatalogsBody("data source="+serverName+";user id="+userID+";Password="+password+";persist security info=false;");
		}



		#region IDBConnectionDataControlProvider Members

		/// <summary>Creates a new OracleConnectionData instance</summary>
		/// <param name="isForRefresh">If true, the panel is meant for refreshing the schema, otherwise the panel is meant for creating a new schema definition.</param>
		/// <returns>A new OracleConnectionData instance</returns>
		public IConnectionDataControl CreateConnectionDataControl(bool isForRefresh)
		{
			return new OracleConnectionData(this);
		}

		#endregion
		#endregion
	}
}
