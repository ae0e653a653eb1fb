using System;
using System.Data;
using System.Data.OracleClient;
using System.Collections;
using System.Text;
using System.Globalization;
using System.Data.SqlTypes;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.DBDrivers.OracleMS
{
	/// <summary>
	/// DBDriver using MS Oracle .NET Data Provider.
	/// </summary>
	public class OracleDBDriver : DBDriverBase, IDBConnectionDataControlProvider
	{
		#region Class Member Declarations
		private const string driverType = "Oracle DBDriver using MS Oracle";
		private const string driverVersion = "2.0.10062006";
		private const string driverVendor = "Northwind Tools";
		private const string driverCopyright = "(c)2002-2006 Northwind Tools, all rights reserved.";
		#endregion
		
		/// <summary>CTor</summary>
		public OracleDBDriver() : base((int)OracleDbTypes.Count)
		{
			// The base constructor has already sized the conversion arrays to OracleDbTypes.Count,
			// so every enum value below Count is a valid index when they are filled here.
			FillDBTypeConvertArrays();
			FillRdbmsFunctionalityAspectList();
		}


		/// <summary>
		/// Fills the rdbms functionality aspect list.
		/// </summary>
		private void FillRdbmsFunctionalityAspectList()
		{
			this.RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.FetchCatalogNames);
			this.RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.FetchSchemaNames);
			this.RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.FetchStoredProcedureNames);
			this.RdbmsFunctionalityAspects.Add(RdbmsFunctionalityAspect.FetchTableNames);
		}


		/// <summary>
		/// Fills the DBType Convert arrays
		/// </summary>
		private void FillDBTypeConvertArrays()
		{
			// Each OracleDbTypes value gets one slot in each of the three arrays, and a value left
			// out keeps the array's default entry. Several Oracle types share a provider type; for
			// example, Natural, Positive and SignType all map to Int32.
			this.DBTypesAsProviderType[(int)OracleDbTypes.BFile] = OracleType.BFile.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.BinaryInteger] = OracleType.Int32.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Blob] = OracleType.Blob.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Boolean] = OracleType.Byte.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Char] = OracleType.Char.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Character] = OracleType.Char.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Clob] = OracleType.Clob.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Date] = OracleType.DateTime.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Dec] = OracleType.Number.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Decimal] = OracleType.Number.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.DoublePrecision] = OracleType.Double.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Float] = OracleType.Double.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Int] = OracleType.Int32.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Integer] = OracleType.Int32.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.IntervalDayToSecond] = OracleType.IntervalDayToSecond.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.IntervalYearToMonth] = OracleType.IntervalYearToMonth.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Long] = OracleType.LongVarChar.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.LongRaw] = OracleType.LongRaw.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Natural] = OracleType.Int32.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.NaturalN] = OracleType.Int32.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.NChar] = OracleType.NChar.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.NClob] = OracleType.NClob.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Number] = OracleType.Number.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Numeric] = OracleType.Number.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.NVarChar2] = OracleType.NVarChar.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.PlsInteger] = OracleType.Int32.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.PositiveN] = OracleType.Int32.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Positive] = OracleType.Int32.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Raw] = OracleType.Raw.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Real] = OracleType.Float.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.RefCursor] = OracleType.Cursor.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.RowID] = OracleType.VarChar.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.SignType] = OracleType.Int32.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.SmallInt] = OracleType.Int16.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.String] = OracleType.VarChar.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.Timestamp] = OracleType.Timestamp.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.TimestampWithLocalTZ] = OracleType.TimestampLocal.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.TimestampWithTZ] = OracleType.TimestampWithTZ.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.URowID] = OracleType.VarChar.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.VarChar] = OracleType.VarChar.ToString();
			this.DBTypesAsProviderType[(int)OracleDbTypes.VarChar2] = OracleType.VarChar.ToString();

			this.DBTypesAsNETType[(int)OracleDbTypes.BFile] = typeof(byte[]);
			this.DBTypesAsNETType[(int)OracleDbTypes.BinaryInteger] = typeof(int);
			this.DBTypesAsNETType[(int)OracleDbTypes.Blob] = typeof(byte[]);
			this.DBTypesAsNETType[(int)OracleDbTypes.Boolean] = typeof(Byte);
			this.DBTypesAsNETType[(int)OracleDbTypes.Char] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.Character] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.Clob] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.Date] = typeof(DateTime);
			this.DBTypesAsNETType[(int)OracleDbTypes.Dec] = typeof(decimal);
			this.DBTypesAsNETType[(int)OracleDbTypes.Decimal] = typeof(decimal);
			this.DBTypesAsNETType[(int)OracleDbTypes.DoublePrecision] = typeof(double);
			this.DBTypesAsNETType[(int)OracleDbTypes.Float] = typeof(decimal);
			this.DBTypesAsNETType[(int)OracleDbTypes.Int] = typeof(int);
			this.DBTypesAsNETType[(int)OracleDbTypes.Integer] = typeof(int);
			this.DBTypesAsNETType[(int)OracleDbTypes.IntervalDayToSecond] = typeof(TimeSpan);
			// INTERVAL YEAR TO MONTH is carried as a long in .NET, while INTERVAL DAY TO SECOND
			// uses TimeSpan.
			this.DBTypesAsNETType[(int)OracleDbTypes.IntervalYearToMonth] = typeof(long);
			this.DBTypesAsNETType[(int)OracleDbTypes.Long] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.LongRaw] = typeof(byte[]);
			this.DBTypesAsNETType[(int)OracleDbTypes.Natural] = typeof(int);
			this.DBTypesAsNETType[(int)OracleDbTypes.NaturalN] = typeof(int);
			this.DBTypesAsNETType[(int)OracleDbTypes.NChar] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.NClob] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.Number] = typeof(decimal);
			this.DBTypesAsNETType[(int)OracleDbTypes.Numeric] = typeof(decimal);
			this.DBTypesAsNETType[(int)OracleDbTypes.NVarChar2] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.PlsInteger] = typeof(int);
			this.DBTypesAsNETType[(int)OracleDbTypes.PositiveN] = typeof(int);
			this.DBTypesAsNETType[(int)OracleDbTypes.Positive] = typeof(int);
			this.DBTypesAsNETType[(int)OracleDbTypes.Raw] = typeof(byte[]);
			this.DBTypesAsNETType[(int)OracleDbTypes.Real] = typeof(float);
			this.DBTypesAsNETType[(int)OracleDbTypes.RefCursor] = typeof(object);
			this.DBTypesAsNETType[(int)OracleDbTypes.RowID] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.SignType] = typeof(int);
			this.DBTypesAsNETType[(int)OracleDbTypes.SmallInt] = typeof(Int16);
			this.DBTypesAsNETType[(int)OracleDbTypes.String] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.Timestamp] = typeof(DateTime);
			this.DBTypesAsNETType[(int)OracleDbTypes.TimestampWithLocalTZ] = typeof(DateTime);
			this.DBTypesAsNETType[(int)OracleDbTypes.TimestampWithTZ] = typeof(DateTime);
			this.DBTypesAsNETType[(int)OracleDbTypes.URowID] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.VarChar] = typeof(string);
			this.DBTypesAsNETType[(int)OracleDbTypes.VarChar2] = typeof(string);

			this.DBTypesAsString[(int)OracleDbTypes.BFile] = "BFILE";
			this.DBTypesAsString[(int)OracleDbTypes.BinaryInteger] = "BINARY_INTEGER";
			this.DBTypesAsString[(int)OracleDbTypes.Blob] = "BLOB";
			this.DBTypesAsString[(int)OracleDbTypes.Boolean] = "BOOLEAN";
			this.DBTypesAsString[(int)OracleDbTypes.Char] = "CHAR";
			this.DBTypesAsString[(int)OracleDbTypes.Character] = "CHARACTER";
			this.DBTypesAsString[(int)OracleDbTypes.Clob] = "CLOB";
			this.DBTypesAsString[(int)OracleDbTypes.Date] = "DATE";
			this.DBTypesAsString[(int)OracleDbTypes.Dec] = "DEC";
			this.DBTypesAsString[(int)OracleDbTypes.Decimal] = "DECIMAL";
			this.DBTypesAsString[(int)OracleDbTypes.DoublePrecision] = "DOUBLE PRECISION";
			this.DBTypesAsString[(int)OracleDbTypes.Float] = "FLOAT";
			this.DBTypesAsString[(int)OracleDbTypes.Int] = "INT";
			this.DBTypesAsString[(int)OracleDbTypes.Integer] = "INTEGER";
			this.DBTypesAsString[(int)OracleDbTypes.IntervalDayToSecond] = "INTERVAL DAY TO SECOND";
			this.DBTypesAsString[(int)OracleDbTypes.IntervalYearToMonth] = "INTERVAL YEAR TO MONTH";
			this.DBTypesAsString[(int)OracleDbTypes.Long] = "LONG";
			this.DBTypesAsString[(int)OracleDbTypes.LongRaw] = "LONG RAW";
			this.DBTypesAsString[(int)OracleDbTypes.Natural] = "NATURAL";
			this.DBTypesAsString[(int)OracleDbTypes.NaturalN] = "NATURALN";
			this.DBTypesAsString[(int)OracleDbTypes.NChar] = "NCHAR";
			this.DBTypesAsString[(int)OracleDbTypes.NClob] = "NCLOB";
			this.DBTypesAsString[(int)OracleDbTypes.Number] = "NUMBER";
			this.DBTypesAsString[(int)OracleDbTypes.Numeric] = "NUMERIC";
			this.DBTypesAsString[(int)OracleDbTypes.NVarChar2] = "NVARCHAR2";
			this.DBTypesAsString[(int)OracleDbTypes.PlsInteger] = "PLS_INTEGER";
			this.DBTypesAsString[(int)OracleDbTypes.Positive] = "POSITIVE";
			this.DBTypesAsString[(int)OracleDbTypes.PositiveN] = "POSITIVEN";
			this.DBTypesAsString[(int)OracleDbTypes.Raw] = "RAW";
			this.DBTypesAsString[(int)OracleDbTypes.Real] = "REAL";
			this.DBTypesAsString[(int)OracleDbTypes.RefCursor] = "REF CURSOR";
			this.DBTypesAsString[(int)OracleDbTypes.RowID] = "ROWID";
			this.DBTypesAsString[(int)OracleDbTypes.SignType] = "SIGNTYPE";
			this.DBTypesAsString[(int)OracleDbTypes.SmallInt] = "SMALLINT";
			this.DBTypesAsString[(int)OracleDbTypes.String] = "STRING";
			this.DBTypesAsString[(int)OracleDbTypes.Timestamp] = "TIMESTAMP";
			this.DBTypesAsString[(int)OracleDbTypes.TimestampWithLocalTZ] = "TIMESTAMP WITH LOCAL TIME ZONE";
			this.DBTypesAsString[(int)OracleDbTypes.TimestampWithTZ] = "TIMESTAMP WITH TIME ZONE";
			this.DBTypesAsString[(int)OracleDbTypes.URowID] = "UROWID";
			this.DBTypesAsString[(int)OracleDbTypes.VarChar] = "VARCHAR";
			this.DBTypesAsString[(int)OracleDbTypes.VarChar2] = "VARCHAR2";
		}


		/// <summary>
		/// Translates a DBTypeName (as a string) to an integer value
		/// </summary>
		/// <param name="oracleType">The string which contains the type to translate to a dbType.</param>
		/// <returns>the translated dbType-identifying-constant</returns>
		internal static int String2DBType(string oracleType)
		{
			int toReturn= (int)OracleDbTypes.Unknown;
			// Upper-casing with the invariant culture keeps matching independent of the machine's
			// culture, so "integer" matches "INTEGER" everywhere. A null oracleType throws here.
			string upperTypeString = oracleType.ToUpper(CultureInfo.InvariantCulture);
			switch(upperTypeString)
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
				// Both spellings map to Boolean, whose provider type and .NET type are both Byte.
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
					toReturn = (int)OracleDbTypes.Float;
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
					toReturn = (int)OracleDbTypes.RowID;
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
					toReturn = (int)OracleDbTypes.Timestamp;
					break;
				case "TIMESTAMP WITH LOCAL TIME ZONE":
					toReturn = (int)OracleDbTypes.TimestampWithLocalTZ;
					break;
				case "TIMESTAMP WITH TIME ZONE":
					toReturn = (int)OracleDbTypes.TimestampWithTZ;
					break;
				case "UROWID":
					toReturn = (int)OracleDbTypes.URowID;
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
					toReturn = (int)OracleDbTypes.Unknown;
					break;
			}

			// check if it's a type with a parameter, like INTERVAL DAY(n) TO SECOND(n) or TIMESTAMP(n) WITH (LOCAL) TIME ZONE
			if(toReturn == (int)OracleDbTypes.Unknown)
			{
				// INTERVAL is tested before TIMESTAMP. Example: "INTERVAL DAY(2) TO SECOND(6)"
				// contains DAY and becomes IntervalDayToSecond, and any other INTERVAL text, such
				// as "INTERVAL YEAR(2) TO MONTH", becomes IntervalYearToMonth.
				if(upperTypeString.IndexOf("INTERVAL") >=0)
				{
					if(upperTypeString.IndexOf("DAY") >=0)
					{
						toReturn = (int)OracleDbTypes.IntervalDayToSecond;
					}
					else
					{
						// assume year to month
						toReturn = (int)OracleDbTypes.IntervalYearToMonth;
					}
				}
				else if(upperTypeString.IndexOf("TIMESTAMP") >=0)
				{
					// Example: "TIMESTAMP(6) WITH LOCAL TIME ZONE" becomes TimestampWithLocalTZ,
					// "TIMESTAMP(6) WITH TIME ZONE" becomes TimestampWithTZ, and "TIMESTAMP(6)"
					// becomes Timestamp.
					if(upperTypeString.IndexOf("ZONE") >= 0)
					{
						// zone, either with local time zone or plain with time zone
						if(upperTypeString.IndexOf("LOCAL") >= 0)
						{
							toReturn=(int)OracleDbTypes.TimestampWithLocalTZ;
						}
						else
						{
							toReturn = (int)OracleDbTypes.TimestampWithTZ;
						}
					}
					else
					{
						// assume plain timestamp
						toReturn = (int)OracleDbTypes.Timestamp;
					}
				}
			}
			// Other sized types, such as "NUMBER(10,2)" or "VARCHAR2(30)", match neither the
			// switch nor the keyword checks and come back as Unknown.
			return toReturn;
		}


		/// <summary>
		/// Determines whether a dbType requires an Insert value. This is the DBType value as it is returned from the IDBCatalogRetrieving code.
		/// </summary>
		/// <param name="dbType">Type of the db.</param>
		/// <returns>
		/// True if the specified DB type is a requires insert value, otherwise false.
		/// </returns>
		public override bool DBTypeRequiresInsertValue(int dbType)
		{
			bool toReturn = true;
			// The result is true for every dbType; the argument is never read.
			toReturn = true;
			return toReturn;
		}


		/// <summary>
		/// Determines whether [the specified DB type is numeric.]
		/// </summary>
		/// <param name="dbType">Type of the db.</param>
		/// <returns>
		/// True if the specified DB type is numeric.
		/// </returns>
		public override bool DBTypeIsNumeric(int dbType)
		{
			bool toReturn = false;
			// Types not listed here, among them Dec, Real, BinaryInteger and PlsInteger, return
			// false. Integers outside the enum also fall through to false, so this cast needs no
			// range check.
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
					toReturn = true;
					break;
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Populates the selected catalogs.
		/// </summary>
		/// <param name="callBacks">The call backs.</param>
		/// <param name="connectionElements">The connection elements.</param>
		/// <param name="fetchFlags">The fetch flags.</param>
		/// <param name="properties">The properties.</param>
		/// <returns>
		/// an ArrayList containing the filled information of the catalogs with the specified flag set.
		/// </returns>
		public override ArrayList PopulateSelectedCatalogs(Hashtable callBacks, Hashtable connectionElements, SchemaFetchFlags fetchFlags, Hashtable properties)
		{
			IDBCatalogRetriever retriever = this.CatalogRetrieverFactory();
			retriever.Properties = properties;

			// hookup the callbacks with the retriever, so the callback mechanism is working.
			retriever.SubTaskProgressInitHandler = (SubTaskProgressInitCallBack)callBacks[ProgressCallBack.SubTaskProgressInit];
			// A callback missing from callBacks reads as null and leaves that handler unset. An
			// entry of the wrong delegate type throws InvalidCastException here, before the try
			// block is entered.
			retriever.SubTaskProgressTaskCompletedHandler = (SubTaskProgressTaskCompletedCallBack)callBacks[ProgressCallBack.SubTaskProgressTaskCompleted];
			retriever.SubTaskProgressTaskStartHandler = (SubTaskProgressTaskStartCallBack)callBacks[ProgressCallBack.SubTaskProgressTaskStart];
			retriever.TaskProgressInitHandler = (TaskProgressInitCallBack)callBacks[ProgressCallBack.TaskProgressInit];
			retriever.TaskProgressTaskCompletedHandler = (TaskProgressTaskCompletedCallBack)callBacks[ProgressCallBack.TaskProgressTaskCompleted];
			retriever.TaskProgressTaskStartHandler = (TaskProgressTaskStartCallBack)callBacks[ProgressCallBack.TaskProgressTaskStart];
			retriever.SelectStoredProcsToRetrieveHandler = (SelectStoredProcsToRetrieveCallBack)callBacks[ProgressCallBack.SelectStoredProcsToRetrieve];
			
			ArrayList catalogsToReturn = new ArrayList();
			// The finally below unhooks every handler set above, even when retrieval throws, so
			// the retriever keeps no reference to the caller's delegates.
			try
			{
				string catalogName = (string)connectionElements[ConnectionElement.CatalogName];
				
				// set up the DBCatalogs hashtable in each driver for the other functions in order to work ok 
				this.DBCatalogs.Clear();
				IDBCatalog catalog=new DBCatalog();
				catalog.CatalogName = catalogName;
				catalog.CatalogOwner = catalogName;	// just set the same owner as name.
				// DBCatalogs is cleared first, so afterwards it holds exactly this one catalog,
				// keyed by the catalog name that also serves as owner.
				this.DBCatalogs.Add(catalogName, catalog);
				
				// pass to the retriever the names of the user-schema's to retrieve.
				ArrayList userSchemaNamesToRetrieve = (ArrayList)connectionElements[ConnectionElement.CatalogSchemas];
				((OracleCatalogRetriever)retriever).SchemaNamesToRetrieve = userSchemaNamesToRetrieve;
				
				// execute the call to the retriever to fill the catalog
				string connectionString = this.ConstructConnectionString(connectionElements);
				// The catalog registered in DBCatalogs and the one added to the returned list are
				// the same instance.
				retriever.RetrieveSchemas(connectionString, catalog, fetchFlags);
				
				catalogsToReturn.Add(catalog);
			}
			finally
			{
				// unhook retriever from driver.
				retriever.SubTaskProgressInitHandler = null;
				retriever.SubTaskProgressTaskCompletedHandler = null;
				retriever.SubTaskProgressTaskStartHandler = null;
				retriever.TaskProgressInitHandler = null;
				retriever.TaskProgressTaskCompletedHandler = null;
				retriever.TaskProgressTaskStartHandler = null;
				retriever.SelectStoredProcsToRetrieveHandler = null;
			}
			return catalogsToReturn;
		}
		
		
		/// <summary>
		/// Constructs a connection string.
		/// </summary>
		/// <param name="connectionElements">The connection elements.</param>
		/// <returns>
		/// the constructed connection string
		/// </returns>
		public override string ConstructConnectionString(Hashtable connectionElements)
		{
			// A missing ServerName entry, or a missing UserName or Password entry on the password
			// path, throws NullReferenceException from ToString.
			StringBuilder stringBuilder = new StringBuilder();

			// Only the presence of the BooleanFlags key selects OS authentication; its value is
			// never read. "user id=/" asks Oracle for external authentication, so no password is
			// sent. With persist security info=false, ADO.NET keeps the password out of the
			// connection's ConnectionString once it is opened.
			if(connectionElements.ContainsKey(ConnectionElement.BooleanFlags))
			{
				// use windows authentication
				stringBuilder.AppendFormat("data source={0};user id=/;persist security info=false;", connectionElements[ConnectionElement.ServerName].ToString());
			}
			else
			{
				// Single Quotes all ';' within name/passwords of users. 
				stringBuilder.AppendFormat("data source={0};user id={1};password={2};persist security info=false;", 
																	connectionElements[ConnectionElement.ServerName].ToString(),
																	connectionElements[ConnectionElement.UserName].ToString().Replace(";", "';'"),
																	connectionElements[ConnectionElement.Password].ToString().Replace(";", "';'"));
			}
			// Example: server "srv", user "a;b" and password "x" give "data source=srv;user
			// id=a';'b;password=x;persist security info=false;".
			return stringBuilder.ToString();
		}



		
		/// <summary>
		/// Converts the specified "internal" dbType-identifying constant to a .NET DbType enum value as string.
		/// </summary>
		/// <param name="dbType">the DBType-identifying-constant which represents the type to convert to a valid NET DbType enum value as string</param>
		/// <returns>the passed-in dbType as a .NET DbType enum value as a string</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// If the specified dbType-identifying-constant isn't valid or unknown to the system.
		/// </exception>
		public override string DBType2DBNETProviderType(int dbType)
		{
			// Valid constants run from 0 to Count - 1. Count is the size passed to the base
			// constructor, so it is the first index outside the arrays.
			if(dbType < 0 || dbType >= (int)OracleDbTypes.Count)
			{
				throw(new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2DBNETProviderType: wrong DBType specified."));
			}

			return base.DBTypesAsProviderType[ dbType];
		}
		


		
		/// <summary>
		/// Converts the specified "internal" dbType-identifying constant to a .NET Type.
		/// </summary>
		/// <param name="dbType">the dbType-identifying-constant which represents the type to convert to a .NET Type object</param>
		/// <returns>the passed-in dbType as .NET Type object</returns>
		/// <exception cref="ArgumentOutOfRangeException">If the specified dbType-identifying-constant isn't valid or unknown to the 
		/// system.</exception>
		public override Type DBType2NETType(int dbType)
		{
			// Same bound as in DBType2DBNETProviderType.
			if(dbType < 0 || dbType >= (int)OracleDbTypes.Count)
			{
				throw(new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2NETType: wrong DBType specified."));
			}
			return base.DBTypesAsNETType[dbType];
		}
		
		
		/// <summary>
		/// Converts the specified "internal" dbType-identifying constant to a string representation as it's defined in the
		/// database. This output is used to render new statements in the RDBMS specific dialect
		/// </summary>
		/// <param name="dbType">the DBType-identifying-constant which represents the type to convert to a .NET Type object.</param>
		/// <returns>The passed-in dbType as a string</returns>
		/// <exception cref="ArgumentOutOfRangeException">If the specified dbType-identifying-constant isn't valid or unknown to the system.</exception>
		public override string DBType2String(int dbType)
		{
			// Same bound as in DBType2DBNETProviderType.
			if(dbType < 0 || dbType >= (int)OracleDbTypes.Count)
			{
				throw(new ArgumentOutOfRangeException("dbType", dbType, "OracleDBDriver::DBType2String: wrong DBType specified."));
			}
			return this.DBTypesAsString[dbType];
		}


		/// <summary>
		/// Creates a new IDBCatalogRetriever object which can be used to create new IDBCatalog objects
		/// </summary>
		/// <returns>Ready to use IDBCatalogRetrieving object</returns>
		public override IDBCatalogRetriever CatalogRetrieverFactory()
		{
			return new OracleCatalogRetriever();
		}



		/// <summary>
		/// Body of the functions RetrieveAllCatalogs(string serverName) and RetrieveAllCatalogs(string serverName, string userID, string password)
		/// </summary>
		/// <param name="connectionString">String with the connection-string for the database</param>
		/// <returns>True if everything went well, false otherwise</returns>
		private bool RetrieveAllCatalogsBody(string connectionString)
		{
			OracleConnection connection = new OracleConnection(connectionString);
			// ALL_OBJECTS lists only objects the connecting user can see, so owners with no
			// visible objects never appear as catalogs.
			try
			{
				// generate command to retrieve all catalogs
				OracleCommand command = new OracleCommand("SELECT DISTINCT OWNER FROM ALL_OBJECTS", connection);
				command.CommandTimeout = DBDriverBase.CommandTimeOut;

				// generate table to store the datatable in
				DataTable schemaDataTable = new DataTable();

				// generate data adapter and fill the datatable
				OracleDataAdapter dataAdapter = new OracleDataAdapter(command);

				// Fill opens the closed connection itself and closes it again, so no explicit Open
				// is needed. The finally block still disposes the connection when the query fails.
				dataAdapter.Fill(schemaDataTable);

				// clear current content of DBCatalogs
				this.DBCatalogs.Clear();
				// DBCatalogs is emptied only after Fill has succeeded, so a failed query leaves
				// the previous list untouched.
				this.DBCatalogs.Capacity = schemaDataTable.Rows.Count;

				for(int i = 0;i < schemaDataTable.Rows.Count;i++)
				{
					string owner = schemaDataTable.Rows[i]["OWNER"].ToString();
					IDBCatalog catalog = new DBCatalog();
					catalog.CatalogName = owner;
					catalog.CatalogOwner = owner;
					// DISTINCT in the query keeps owner names unique, which this keyed Add relies
					// on.
					this.DBCatalogs.Add(owner, catalog);
				}

				// This method only ever returns true; every failure path throws instead, so
				// RetrieveCatalogs never passes false to its caller.
				return true;
			}
			catch(OracleException e)
			{
				StringBuilder strBuilder = new StringBuilder();
				strBuilder.AppendFormat("Error message: {0}Oracle error: {1}", e.Message, e.Code.ToString());
				// The ApplicationException thrown here is not caught by the general catch below,
				// because catch clauses of one try never handle each other's exceptions. Callers
				// therefore see it as is, with the Oracle error code in its message.
				throw(new ApplicationException(strBuilder.ToString(), e));
			}
			catch(Exception ex)
			{
				throw(new Exception("Fatal Exception caught in OracleDBDriver::RetrieveAllCatalogsBody. Exception: " + ex.Message, ex));
			}
			finally
			{
				connection.Dispose();
			}
		}
		
		
		/// <summary>
		/// Retrieves the catalogs.
		/// </summary>
		/// <param name="serverName">Name of the server.</param>
		/// <returns></returns>
		public override bool RetrieveCatalogs(string serverName)
		{
			// This is the same OS-authenticated form that ConstructConnectionString builds when
			// BooleanFlags is present.
			return RetrieveAllCatalogsBody("data source=" + serverName + ";user id=/;persist security info=false;");
		}
		
		
		/// <summary>
		/// Retrieves the catalogs.
		/// </summary>
		/// <param name="serverName">Name of the server.</param>
		/// <param name="userID">The user ID.</param>
		/// <param name="password">The password.</param>
		/// <returns></returns>
		public override bool RetrieveCatalogs(string serverName, string userID, string password)
		{
			return RetrieveAllCatalogsBody("data source=" + serverName + ";user id=" + userID + ";Password=" + password + ";persist security info=false;");
		}
		
		

		/// <summary>
		/// Creates a new IConnectionData instance with the driver ready to use.
		/// </summary>
		/// <param name="isForRefresh">flag which signals whether the control is used for a refresh; not used by this driver.</param>
		/// <returns>
		/// An IConnectionData instance
		/// </returns>
		public IConnectionDataControl CreateConnectionDataControl(bool isForRefresh)
		{
			// isForRefresh is ignored, and each call returns a new control bound to this driver.
			return new OracleConnectionData(this);
		}
		


		/// <summary>
		/// Gets the type of the driver, like Oracle, Generic, etc.
		/// </summary>
		/// <value></value>
		public override string DBDriverType
		{
			get
			{
				return driverType;
			}
		}


		/// <summary>
		/// Gets the vendor of the driver
		/// </summary>
		/// <value></value>
		public override string DBDriverVendor
		{
			get
			{
				return driverVendor;
			}
		}


		/// <summary>
		/// Gets the version of the driver.
		/// </summary>
		/// <value></value>
		public override string DBDriverVersion
		{
			get
			{
				return driverVersion;
			}
		}


		/// <summary>
		/// Gets the copyright info of the driver.
		/// </summary>
		/// <value></value>
		public override string DBDriverCopyright
		{
			get
			{
				return driverCopyright;
			}
		}


		/// <summary>
		/// Gets the globally unique ID (as string) of this driver, which is used by the
		/// driver selector dialog. The ID should be GUID/UUID and hence of the form
		/// "39A01F31-C65D-4948-9131-3B4C14F71818"
		/// </summary>
		/// <value></value>
		public override string DBDriverID
		{
			get
			{
				// Keep this value unchanged, since the driver selector dialog identifies the
				// driver by it.
				return ("DE158D99-1B10-4d88-8DEA-888E7930FF40");
			}
		}
	}
}
