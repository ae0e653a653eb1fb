using System;

using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Collections;
using System.Globalization;
using BRINENOR.GalbeRa.DBDriverCore;



namespace BRINENOR.GalbeRa.DBDrivers.OracleMS
{
	/// <summary>
	/// SchemaRetriever class for supporting retrieval of an oracle database schema.
	/// </summary>
	public class OracleSchemaRetriever : DBSchemaRetriever
	{
		// __GALBERA_USER_CODE_REGION_START PrivateMembers
		private IDBSchema _currentSchema;
		private SortedList _synonymTables;
		private SortedList _synonymViews;
		private SortedList _tableNameToSynonym;
		private SortedList _viewNameToSynonym;
		private SchemaFetchFlags _fetchFlags;
		private string _oleDbConnectionString;
		private int _serverVersion;

		// __GALBERA_USER_CODE_REGION_END

		/// <summary> CTor</summary>
		public OracleSchemaRetriever()
		{
			_currentSchema = null;

			// __GALBERA_USER_CODE_REGION_START CodeInConstructor
			_serverVersion = 9;	// latest version of oracle supported by this class
			// __GALBERA_USER_CODE_REGION_END
		}


		/// <summary>
		/// Retrieves the structure of the selected schema.
		/// </summary>
		/// <param name="connectionString">The connection string to use.</param>
		/// <param name="schemaToRetrieve">The Schema object to store the schema structure in.</param>
		/// <param name="fetchFlags">what to retrieve: sequences, tables, views and/or procs etc.</param>
		/// <returns>true if succeeded, false otherwise</returns>
		/// <exception cref="System.Exception">when retrieval fails. Inspect usererror property</exception>
		public override bool RetrieveSchema(string connectionString, IDBSchema schemaToRetrieve, SchemaFetchFlags fetchFlags)
		{
			// The synonym lists are reset per run so that a reused retriever doesn't carry
			// synonyms over from a previous schema. The name-to-synonym maps are reset later, in
			// RetrieveAllTablesViewsSynonyms.
			_synonymTables = new SortedList();
			_synonymViews = new SortedList();
			_currentSchema = schemaToRetrieve;
			_fetchFlags = fetchFlags;
			// We don't want the OracleDriver to retrieve information about
			// system objects. It's impossible to do a task like generating
			// code based upon system objects so they're filtered in the
			// queries below. If you need user definable filters, you might
			// consider adding a read/write field to the class and use a
			// property to allow the user of this class to use his filter.

			
			OracleConnection	oracleConnection = new OracleConnection(connectionString);
			oracleConnection.Open();
			string [] VersionToken = oracleConnection.ServerVersion.Split('.');
			if(VersionToken.Length > 0)
			{
				// If the first part isn't numeric, the parse error is swallowed and _serverVersion
				// keeps the default of 9 set in the constructor. The newer query paths are then
				// used.
				try	{ _serverVersion = Convert.ToInt32(VersionToken[0]); } 
				catch { }
			}
			// we first want to harvest sequences.			
			SubTaskProgressInitHandler(9);
			SubTaskProgressTaskStartHandler("Retrieve all sequences.");
			if((fetchFlags & SchemaFetchFlags.TableDefinitions) == SchemaFetchFlags.TableDefinitions)
			{
				RetrieveAllSequences(oracleConnection);
			}
			SubTaskProgressTaskCompletedHandler();

			// We now want to harvest all tables and views.
			SubTaskProgressTaskStartHandler("Retrieve all table and view definitions.");
			// This is called regardless of the flags because it always assigns Tables and Views,
			// empty when not wanted. The field population loops below iterate those lists and rely
			// on them being set.
			RetrieveAllTablesViews(oracleConnection);
			SubTaskProgressTaskCompletedHandler();
			
			SubTaskProgressTaskStartHandler("Retrieve all table field definitions.");
			// Now we have all tables and views in memory. The next piece of 
			// schema information we want is all fields for each table/view.
			if((fetchFlags & SchemaFetchFlags.TableDefinitions) == SchemaFetchFlags.TableDefinitions)
			{
				// This must run after RetrieveAllTablesViews, because it queries columns per table
				// already in _currentSchema.Tables. It also removes tables whose fields failed to
				// load.
				PopulateAllTableFields(oracleConnection);
			}
			SubTaskProgressTaskCompletedHandler();

			SubTaskProgressTaskStartHandler("Retrieve all view field definitions.");
			if((fetchFlags & SchemaFetchFlags.ViewDefinitions) == SchemaFetchFlags.ViewDefinitions)
			{
				PopulateAllViewFields(oracleConnection);
			}
			SubTaskProgressTaskCompletedHandler();

			SubTaskProgressTaskStartHandler("Retrieve all table and view synonym definitions.");
			// next, retrieve all synonyms, that are pointing to a table or a view
			RetrieveAllTablesViewsSynonyms(oracleConnection);
			SubTaskProgressTaskCompletedHandler();

			SubTaskProgressTaskStartHandler("Retrieve all synonym table field definitions.");
			if((fetchFlags & SchemaFetchFlags.TableDefinitions) == SchemaFetchFlags.TableDefinitions)
			{
				PopulateAllSynonymTableFields(oracleConnection);
			}
			SubTaskProgressTaskCompletedHandler();

			SubTaskProgressTaskStartHandler("Retrieve all synonym view field definitions.");
			if((fetchFlags & SchemaFetchFlags.ViewDefinitions) == SchemaFetchFlags.ViewDefinitions)
			{
				PopulateAllSynonymViewFields(oracleConnection);
			}
			SubTaskProgressTaskCompletedHandler();
			// We should now have all tables, views and their fields. The final
			// pieces are the stored procedures, functions and their parameters
			// and the description (if needed).

			SubTaskProgressTaskStartHandler("Retrieve all existing stored procedure definitions.");
			if((_fetchFlags & SchemaFetchFlags.StoredProcedureDefinitions)
				 == SchemaFetchFlags.StoredProcedureDefinitions)
			{
				// Procedures are read when package procedures are wanted, or when standalone
				// procedures are wanted. Both option values must be present in
				// Properties as bools, or the unboxing cast throws.
				if((bool)Properties[CatalogElementRetrievalOption.StoredProceduresFromLibrariesOrPackages] ||
					(bool)Properties[CatalogElementRetrievalOption.StandaloneStoredProcedures])
				{
					RetrieveAllStoredProcedures(oracleConnection);
				}
			}
			SubTaskProgressTaskCompletedHandler();

			SubTaskProgressTaskStartHandler("Retrieve all existing stored procedure parameter definitions.");
			if((fetchFlags & SchemaFetchFlags.StoredProcedureDefinitions)
				 == SchemaFetchFlags.StoredProcedureDefinitions)
			{
				// This does nothing if no procedures were loaded above, so it is safe to run when
				// the previous step was skipped.
				PopulateAllStoredProcedureParameters(oracleConnection);
			}
			SubTaskProgressTaskCompletedHandler();
			// The connection is closed only on the normal path. An exception from any step leaves
			// this method before this point.
			if(oracleConnection.State == ConnectionState.Open)
			{
				oracleConnection.Close();
			}
			return(true);
		}


		/// <summary>
		/// Retrieves all sequences and puts them into the provided IDBSchema object
		/// </summary>
		/// <param name="openOracleConnection">Oracle connection to use</param>
		private void RetrieveAllSequences(OracleConnection openOracleConnection)
		{
			// :schemaOwner is bound by name through OracleClient, so the owner string is never
			// spliced into the SQL text.
			string	query = "SELECT * FROM ALL_SEQUENCES WHERE SEQUENCE_OWNER=:schemaOwner";
			OracleCommand dbCommand = new OracleCommand(query, openOracleConnection);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			dbCommand.CommandType = CommandType.Text;
			dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;
			OracleDataAdapter	myCommand = new OracleDataAdapter(dbCommand);

			DataTable schemaTable = new DataTable();

			OracleDBDriver oracleDriver = new OracleDBDriver();

			try
			{
				// retrieve all sequences created under the given schema
				myCommand.Fill(schemaTable);
				for (int i=0;i<schemaTable.Rows.Count;i++)
				{
					IDBSequence seq = new DBSequence();
					// Sequences carry no type in the catalog, so every sequence is described as
					// NUMBER with length 38 and precision 0, exposed as System.Object.
					seq.TypeDefinition.DBType = (int)OracleDbTypes.Number;		// Number
					seq.TypeDefinition.DBTypeAsString = oracleDriver.DBType2String((int)OracleDbTypes.Number);
					seq.TypeDefinition.DBTypeAsNETType = typeof(System.Object);
					seq.TypeDefinition.Length=38;
					seq.TypeDefinition.Precision=0;
					// Names are owner-qualified. For example, owner HR and sequence ORDERS_SEQ
					// give "HR.ORDERS_SEQ". A duplicate key in Sequences makes Add throw, which
					// ends up in the general catch and aborts retrieval.
					seq.SequenceName = _currentSchema.SchemaOwner + "." + schemaTable.Rows[i]["SEQUENCE_NAME"].ToString();
					_currentSchema.Sequences.Add(seq.SequenceName, seq);
				}
			}
			catch (OracleException ex) 
			{
				// send user code a friendly description of any Oracle errors				
				WrapAndThrowOracleException(ex);
			}
			catch (Exception e) 
			{
                throw new Exception("Fatal Exception caught in OracleDBDriver::RetrieveAllSequences. Exception: " + e.Message, e);
			}

			// This second pass adds synonyms owned by the schema owner that point at sequences,
			// under the synonym name. They are qualified with the schema owner, not the sequence's
			// real owner.
			query = @"SELECT * FROM ALL_SYNONYMS WHERE TABLE_NAME IN 
			(SELECT SEQUENCE_NAME FROM ALL_SEQUENCES WHERE SEQUENCE_OWNER = ALL_SYNONYMS.TABLE_OWNER AND SEQUENCE_NAME=ALL_SYNONYMS.TABLE_NAME)
			AND OWNER=:schemaOwner";
			// The same command and adapter are reused. Only the text changes, and :schemaOwner
			// stays bound.
			dbCommand.CommandText = query;

			// The table is cleared so the sequence rows from the first query aren't processed
			// again as synonyms.
			schemaTable.Clear();
			try
			{
				// retrieve all sequence synonyms created under the given schema
				myCommand.Fill(schemaTable);
				for (int i=0;i<schemaTable.Rows.Count;i++)
				{
					IDBSequence seq = new DBSequence();
					seq.TypeDefinition.DBType = (int)OracleDbTypes.Number;		// Number
					seq.TypeDefinition.DBTypeAsString = oracleDriver.DBType2String((int)OracleDbTypes.Number);
					seq.TypeDefinition.DBTypeAsNETType = typeof(System.Object);
					seq.TypeDefinition.Length=38;
					seq.TypeDefinition.Precision = 0;
					// Synonym sequences share the Sequences list with real ones. A synonym whose
					// name equals a sequence name of the same owner would collide on Add.
					seq.SequenceName = _currentSchema.SchemaOwner + "." + schemaTable.Rows[i]["SYNONYM_NAME"].ToString();
					_currentSchema.Sequences.Add(seq.SequenceName, seq);
				}
			}
			catch (OracleException ex) 
			{
				// send user code a friendly description of any Oracle errors				
				WrapAndThrowOracleException(ex);
			}
			catch (Exception e) 
			{
                throw new Exception("Fatal Exception caught in OracleDBDriver::RetrieveAllSequences. Exception: " + e.Message, e);
			}
		}


		/// <summary>
		/// Retrieves all tables and views of the current schema and stores them in the schema.
		/// </summary>
        /// <param name="openOracleConnection">Oracle connection to use</param>
		private void RetrieveAllTablesViews(OracleConnection openOracleConnection)
		{
			// The list is keyed by table name and sorted. Later code reads tables by index and by
			// name from this same list once it is assigned to the schema.
			SortedList tables = new SortedList();

			// we begin with tables
			if((_fetchFlags & SchemaFetchFlags.TableDefinitions) == SchemaFetchFlags.TableDefinitions)
			{
				string	query = "SELECT TABLE_NAME FROM ALL_TABLES " + 
					"WHERE OWNER=:schemaOwner";

				OracleCommand	dbCommand = new OracleCommand(query);
				dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
				DataTable		schemaTable = new DataTable();
				OracleDataAdapter	myCommand = new OracleDataAdapter(dbCommand);

				dbCommand.Connection = openOracleConnection;
				dbCommand.CommandType = CommandType.Text;
				dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;
  
				// open the cursor
				myCommand.Fill(schemaTable);

				for(int i=0;i<schemaTable.Rows.Count;i++)
				{
					try
					{
						IDBTable table = new DBTable();
						table.CreationDate = DateTime.Now;
						// table names are in the schema of the user
						table.TableName = schemaTable.Rows[i]["TABLE_NAME"].ToString();
						table.ContainingSchema = _currentSchema;

						// A duplicate TABLE_NAME makes SortedList.Add throw ArgumentException,
						// which is caught by the general handler and rethrown as fatal.
						tables.Add(table.TableName, table);
					}
					catch(InvalidCastException e)
					{
						// exception occured while processing a particular table. This particular table will be skipped
						((DBSchema)_currentSchema).LogError(e, "Table '" + schemaTable.Rows[i]["TABLE_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveSchema");
					}
					catch(OracleException ex) 
					{
						WrapAndThrowOracleException(ex);
					}
					catch (Exception e) 
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveSchema: " + e.Message, e);
					}
				}
			}
			else
			{
				// no table definitions wanted
				tables = new SortedList(0);
			}		

			// next, the views
			SortedList views = new SortedList();

			if((_fetchFlags & SchemaFetchFlags.ViewDefinitions) == SchemaFetchFlags.ViewDefinitions)
			{
				string	query = "SELECT VIEW_NAME FROM ALL_VIEWS " + 
					"WHERE OWNER=:schemaOwner";

				OracleCommand dbCommand = new OracleCommand(query);
				dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;

				DataTable		schemaTable = new DataTable();
				OracleDataAdapter	myCommand = new OracleDataAdapter(dbCommand);

				dbCommand.Connection = openOracleConnection;
				dbCommand.CommandType = CommandType.Text;
				dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;
  
				// open the cursor
				myCommand.Fill(schemaTable);

				for(int i=0;i<schemaTable.Rows.Count;i++)
				{
					try
					{
						IDBView view = new DBView();
						view.CreationDate = DateTime.Now;
						// Views owned by the user are never marked as system views.
						view.IsSystemView = false;
						// view names are in the schema of the user
						view.ViewName = schemaTable.Rows[i]["VIEW_NAME"].ToString();
						view.ContainingSchema = _currentSchema;

						views.Add(view.ViewName, view);
					}
					catch(OracleException ex) 
					{
						WrapAndThrowOracleException(ex);
					}
					catch(InvalidCastException e)
					{
						// exception occured while processing a particular view. This particular view will be skipped
						((DBSchema)_currentSchema).LogError(e, "View '" + schemaTable.Rows[i]["VIEW_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveSchema");
					}
					catch (Exception e) 
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveSchema: " + e.Message, e);
					}
				}
			}
			else
			{
				// no views wanted
				views = new SortedList(0);
			}

			// Tables and Views are replaced as a whole here. Anything previously in them for this
			// schema is dropped.
			_currentSchema.Tables = tables;
			_currentSchema.Views = views;
		}


		/// <summary>
		/// Retrieves all synonyms defined pointing to tables/views under the current schema
		/// </summary>
		/// <param name="openOracleConnection">Oracle connection to use</param>
		private void RetrieveAllTablesViewsSynonyms(OracleConnection openOracleConnection)
		{
			_synonymTables = new SortedList();
			_synonymViews = new SortedList();
			_tableNameToSynonym = new SortedList();
			_viewNameToSynonym = new SortedList();

			// This selects only synonyms owned by the schema owner whose target really is a table,
			// by checking ALL_TABLES with the synonym's target owner and name.
			string	query = @"SELECT * FROM ALL_SYNONYMS WHERE TABLE_NAME IN 
			(SELECT TABLE_NAME FROM ALL_TABLES WHERE OWNER=ALL_SYNONYMS.TABLE_OWNER AND TABLE_NAME=ALL_SYNONYMS.TABLE_NAME)
			AND OWNER=:schemaOwner";

			OracleCommand dbCommand = new OracleCommand(query);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;

			DataTable schemaTable = new DataTable();
			OracleDataAdapter myCommand = new OracleDataAdapter(dbCommand);

			dbCommand.Connection = openOracleConnection;
			dbCommand.CommandType = CommandType.Text;
			dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;

			// open the cursor
			myCommand.Fill(schemaTable);

			if((_fetchFlags & SchemaFetchFlags.TableDefinitions) == SchemaFetchFlags.TableDefinitions)
			{
				// process tables
				for(int i=0;i<schemaTable.Rows.Count;i++)
				{
					try
					{
						SynonymDBTable synonymTable = new SynonymDBTable();
						IDBTable table = new DBTable();
						synonymTable.TableObject = table;
						table.CreationDate = DateTime.Now;

						// table names are in the schema of the user
						table.TableName = schemaTable.Rows[i]["SYNONYM_NAME"].ToString();
						table.ContainingSchema = _currentSchema;
						synonymTable.OriginalSchema = schemaTable.Rows[i]["TABLE_OWNER"].ToString();
						synonymTable.OriginalTableName = schemaTable.Rows[i]["TABLE_NAME"].ToString();
						// The key is "owner.table", for example "SCOTT.EMP". The synonym primary
						// key lookup builds the same form from the OWNER and TABLE_NAME columns.
						string originalTableName = synonymTable.OriginalSchema + "." + synonymTable.OriginalTableName;

						// Only the first synonym seen for a target is kept, so two synonyms to the
						// same table yield one synonym table. A second synonym with a different
						// name is silently dropped.
						if(!_tableNameToSynonym.ContainsKey(originalTableName))
						{
							// add entry only if it doesn't already exists. This is done to avoid synonyms with
							// private synonyms, which are harder to filter out in the SQL statements. 
							_synonymTables.Add(table.TableName, synonymTable);
							_tableNameToSynonym.Add(originalTableName, synonymTable);
						}
					}
					catch(InvalidCastException e)
					{
						// exception occured while processing a particular table. This particular table will be skipped
						((DBSchema)_currentSchema).LogError(e, "Synonym '" + schemaTable.Rows[i]["SYNONYM_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms");
					}
					catch(OracleException ex) 
					{
						WrapAndThrowOracleException(ex);
					}
					catch (Exception e) 
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms: " + e.Message, e);
					}
				}
			}
			
			// process views
			if((_fetchFlags & SchemaFetchFlags.ViewDefinitions) == SchemaFetchFlags.ViewDefinitions)
			{
				// The table-synonym query result is replaced, so table synonyms must be processed
				// before the text changes here.
				query = @"SELECT * FROM ALL_SYNONYMS WHERE TABLE_NAME IN 
				(SELECT VIEW_NAME FROM ALL_VIEWS WHERE OWNER=ALL_SYNONYMS.TABLE_OWNER AND VIEW_NAME=ALL_SYNONYMS.TABLE_NAME) 
				AND OWNER=:schemaOwner";
  				
				dbCommand.CommandText = query;

				// A fresh DataTable is used instead of Clear, so columns from the earlier result
				// don't carry over.
				schemaTable = new DataTable();
				myCommand.Fill(schemaTable);
				for(int i=0;i<schemaTable.Rows.Count;i++)
				{
					try
					{
						SynonymDBView synonymView = new SynonymDBView();
						IDBView view = new DBView();
						synonymView.ViewObject = view;
						view.CreationDate = DateTime.Now;
						view.IsSystemView = false;
						// view names are in the schema of the user
						view.ViewName = schemaTable.Rows[i]["SYNONYM_NAME"].ToString();
						view.ContainingSchema = _currentSchema;
						synonymView.OriginalSchema = schemaTable.Rows[i]["TABLE_OWNER"].ToString();
						synonymView.OriginalViewName = schemaTable.Rows[i]["TABLE_NAME"].ToString();
						string originalTableName = synonymView.OriginalSchema + "." + synonymView.OriginalViewName;

						// The same first-wins rule as for tables applies, keyed by "owner.view".
						if(!_viewNameToSynonym.ContainsKey(originalTableName))
						{
							// add entry only if it doesn't already exists. This is done to avoid synonyms with
							// private synonyms, which are harder to filter out in the SQL statements. 
							_synonymViews.Add(view.ViewName, synonymView);
							_viewNameToSynonym.Add(originalTableName, synonymView);
						}
					}
					catch(InvalidCastException e)
					{
						// exception occured while processing a particular view. This particular view will be skipped
						((DBSchema)_currentSchema).LogError(e, "Synonym '" + schemaTable.Rows[i]["TABLE_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms");
					}
					catch(OracleException ex) 
					{
						WrapAndThrowOracleException(ex);
					}
					catch (Exception e) 
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms: " + e.Message, e);
					}
				}
			}
		}


		/// <summary>Retrieves all stored procedures from the current database</summary>
		private void RetrieveAllStoredProcedures()
		{
			// This is the Oracle 8 path. It needs OleDbConnectionString set beforehand, because
			// the shown code never derives it from the Oracle connection string.
			OleDbConnection connection = new OleDbConnection(_oleDbConnectionString);
			try
			{
				connection.Open();

				DataTable			schemaTable;
				// restriction to use is procedure catalog, procedure schema, procedure name
				object[] restrictions = new object[4] {null,null,null,null};
				// Index 1 of the Procedures restriction array is the schema, so only procedures of
				// the schema owner are returned. Catalog and name stay unrestricted.
				restrictions[1] = _currentSchema.SchemaOwner;	// restrict on procedures with the schema owner name '%DBNAME%'
				
				schemaTable = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Procedures, restrictions);
				
				SortedList	procs = new SortedList(schemaTable.Rows.Count);
			
				for(int i=0; i<schemaTable.Rows.Count;i++)
				{
					try
					{
						IDBStoredProcedure proc = new DBStoredProcedure();

						proc.IsSystemStoredProcedure = false; // filtered out
						proc.IsExternal = false;

						// This path takes PROCEDURE_NAME as given by the OLE DB provider. It does
						// not build the "Package.Proc" form used by the ALL_PROCEDURES path.
						proc.StoredProcedureName = schemaTable.Rows[i]["PROCEDURE_NAME"].ToString();

						proc.ContainingSchema = _currentSchema;
						// Repeated names are skipped, so the first row wins for overloaded
						// routines.
						if(!procs.ContainsKey(proc.StoredProcedureName))
						{
							procs.Add(proc.StoredProcedureName, proc);
						}
						else 
						{
							// it already exists, this can happen when a procedure is overloaded in a package
						}
					}
					catch(InvalidCastException e)
					{
						// exception occured while processing a particular stored procedure. This particular one will be skipped
						((DBSchema)_currentSchema).LogError(e, "Stored procedure '" + schemaTable.Rows[i]["PROCEDURE_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllStoredProcedures");
					}
					catch (OleDbException ex)
					{
						StringBuilder errorReport = new StringBuilder();

						for (int j=0; j < ex.Errors.Count; j++)
						{
							errorReport.Append("Index #" + j + "\n" +
											   "Message: " + ex.Errors[j].Message + "\n" +
											   "Native: " + ex.Errors[j].NativeError.ToString() + "\n" +
											   "Source: " + ex.Errors[j].Source + "\n" +
											   "SQL: " + ex.Errors[j].SQLState + "\n");
						}
						throw new ApplicationException(errorReport.ToString(), ex);
					}
					catch (Exception e) 
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveAllStoredProcedures: " + e.Message, e);
					}
				}

				// The procedures list is replaced even when empty.
				_currentSchema.StoredProcedures = procs;
			}
			finally
			{
				// The OLE DB connection is closed in finally, so it doesn't stay open when a row
				// fails fatally.
				connection.Close();
			}
		}
    
    
        /// <summary>Retrieves all stored procedures from the schema currently being analyzed</summary>
        internal void RetrieveAllStoredProcedures(OracleConnection openOracleConnection, IDBSchema schema)
        {
            // _currentSchema is set only for this call and cleared afterwards. A retriever used
            // this way keeps no reference to the caller's schema.
            _currentSchema = schema;
            try 
            {
                RetrieveAllStoredProcedures(openOracleConnection);
            }
            finally
            {
                _currentSchema = null;
            }
        }
    
    
		/// <summary>Retrieves all stored procedures from the current database</summary>
		/// <param name="openOracleConnection">Oracle connection to use</param>
		private void RetrieveAllStoredProcedures(OracleConnection openOracleConnection)
		{
			// We should now have all tables and views with their fields. The next step is to retrieve all 
			// stored procedures for this database. Only stored procedures with an owner equal to the 
			// ownername are taken, system stored procedures are filtered out at the same time.
			if(_currentSchema.StoredProcedures.Count > 0)
			{
			    // they've been retrieved already (could be from an OleDBSchema)
			    return;
			}
			
			// use a different query for Oracle 8i, because Oracle 8i has a different internal structure
			if(_serverVersion == 8)
			{
				RetrieveAllStoredProcedures();
				return;
			}

			// ALL_PROCEDURES returns one row per package member with OBJECT_NAME as the package. A
			// standalone routine has an empty PROCEDURE_NAME.
			string	query = @"SELECT OBJECT_NAME, PROCEDURE_NAME FROM ALL_PROCEDURES 
WHERE OWNER=:schemaOwner";

			OracleCommand	dbCommand = new OracleCommand(query);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			DataTable		schemaTable = new DataTable();
			OracleDataAdapter	myCommand = new OracleDataAdapter(dbCommand);

			dbCommand.Connection = openOracleConnection;
			dbCommand.CommandType = CommandType.Text;
			dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;
  
			// open the cursor
			myCommand.Fill(schemaTable);

			SortedList	procs = new SortedList(schemaTable.Rows.Count);
			
			for(int i=0; i<schemaTable.Rows.Count;i++)
			{
				try
				{
					IDBStoredProcedure proc = new DBStoredProcedure();

					proc.IsSystemStoredProcedure = false; // filtered out
					proc.IsExternal = false;

					string procName = schemaTable.Rows[i]["PROCEDURE_NAME"].ToString();
					string packageName = schemaTable.Rows[i]["OBJECT_NAME"].ToString();

					// if procName is empty, then we're dealing with a standalone proc. In that case
					// the object name is used as the stored proc name. Otherwise, the combination objectname + procname is
					// the stored proc name (Package.ProcName).
					if(procName.Length > 0)
					{
						// For example, package PKG_ORDERS with member GET_ORDER gives
						// "PKG_ORDERS.GET_ORDER". The parameter step builds the same key from
						// PACKAGE_NAME and OBJECT_NAME and must stay in step with this.
						proc.StoredProcedureName = packageName + "." + procName;
					}
					else
					{
						proc.StoredProcedureName = packageName;
					}

					proc.ContainingSchema = _currentSchema;
					// Overloads in a package produce repeated rows with the same name. Only one
					// entry is kept.
					if(!procs.ContainsKey(proc.StoredProcedureName))
					{
						procs.Add(proc.StoredProcedureName, proc);
					}
					else 
					{
						// it already exists, this can happen when a procedure is overloaded in a package
					}
				}
				catch(OracleException ex) 
				{
					WrapAndThrowOracleException(ex);
				}
				catch(InvalidCastException e)
				{
					// exception occured while processing a particular stored procedure. This particular one will be skipped
					((DBSchema)_currentSchema).LogError(e, "Stored procedure '" + schemaTable.Rows[i]["PROCEDURE_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllStoredProcedures");
				}
				catch (Exception e) 
				{
					throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveAllStoredProcedures: " + e.Message, e);
				}
			}
			_currentSchema.StoredProcedures = procs;
		}


		/// <summary>
		/// Retrieves all table fields for all tables in the schema.
		/// </summary>
		/// <param name="openOracleConnection">Oracle connection to use</param>
		private void PopulateAllTableFields(OracleConnection openOracleConnection)
		{
			// CHAR_LENGTH is asked for only when the major version is above 8. The field loops
			// detect its presence by column, not by version.
			string	query = @"SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT";
            if(_serverVersion > 8)
            {
                query += ", CHAR_LENGTH";
            }
            // The rows must come back in COLUMN_ID order, because OrdinalPosition is derived from
            // the row index below.
            query += @" FROM ALL_TAB_COLUMNS 
WHERE OWNER=:schemaOwner AND TABLE_NAME=:tableName
ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";

			OracleCommand	dbCommand = new OracleCommand(query);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;

			dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;
			// The parameter is created once with size 250, and only its Value changes per table.
			// Names longer than 250 would not be bound in full.
			OracleParameter	prm = new OracleParameter("tableName", System.Data.OracleClient.OracleType.VarChar, 250, 
				ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			dbCommand.Parameters.Add(prm);
			DataTable		schemaTable = new DataTable();
			OracleDataAdapter	myCommand = new OracleDataAdapter(dbCommand);

			dbCommand.Connection = openOracleConnection;
			dbCommand.CommandType = CommandType.Text;
			OracleDBDriver oracleDriver = new OracleDBDriver();

			// store all tables for which an error has occured. These will be removed from the
			// table list implicitly by this routine (no post to the database)
			ArrayList	tablesWithError = new ArrayList();
			
			for(int i=0;i<_currentSchema.Tables.Count;i++)
			{
				// The loop reads by index and doesn't remove anything. Failed tables are only
				// queued, so indexes stay valid.
				IDBTable table = (IDBTable)_currentSchema.Tables.GetByIndex(i);
				prm.Value = table.TableName;

				// this is a clear and fill which will result in new rowsets
				schemaTable.Clear();
  
				// the given data should be loaded into tables. 
				try
				{
					myCommand.Fill(schemaTable);
					SortedList fields = new SortedList();
					Hashtable fieldNameLookup = new Hashtable();
					for(int j=0; j < schemaTable.Rows.Count; j++)
					{
						IDBTableField field = new DBTableField();
						
						field.FieldName = schemaTable.Rows[j]["COLUMN_NAME"].ToString();
						// This is 1-based and follows the COLUMN_ID order of the query. For
						// example, the third column returned gets position 3, and it is the key in
						// the fields list.
						field.OrdinalPosition = j+1;
						field.TypeDefinition.DBType = OracleDBDriver.String2DBType(schemaTable.Rows[j]["DATA_TYPE"].ToString().TrimEnd()); // is trailed with null characters.
						// A user-defined type throws ApplicationException, which is caught below.
						// The whole table is dropped from the list, not just the column.
						if (field.TypeDefinition.DBType == (int)OracleDbTypes.UserDefined) // can happen with synonyms
						{
						    throw new ApplicationException("Table " + table.TableName 
						        + " contains a user defined datatype which is not supported by the .NET driver: '" 
						        + schemaTable.Rows[j]["DATA_TYPE"].ToString() + "'");
						}
						field.TypeDefinition.DBTypeAsString = oracleDriver.DBType2String(field.TypeDefinition.DBType);
						// DATA_LENGTH is in bytes. For character columns with CHAR_LENGTH
						// available, it is replaced further down.
						field.TypeDefinition.Length = Convert.ToInt32(schemaTable.Rows[j]["DATA_LENGTH"]);
						field.TypeDefinition.RequiresInsertValue = oracleDriver.DBTypeRequiresInsertValue(field.TypeDefinition.DBType);
						// when type is number for example, the precision and scale will be DBNULL
						// causing an InvalidCastException.
						if(schemaTable.Rows[j]["DATA_PRECISION"].ToString().Length > 0)
						{
							field.TypeDefinition.Precision = Convert.ToInt32(schemaTable.Rows[j]["DATA_PRECISION"]);
						}
						if(schemaTable.Rows[j]["DATA_SCALE"].ToString().Length > 0)
						{
							field.TypeDefinition.Scale = Convert.ToInt32(schemaTable.Rows[j]["DATA_SCALE"]);
						}
						if((OracleDbTypes)field.TypeDefinition.DBType == OracleDbTypes.Number)
						{
							if(field.TypeDefinition.Precision == 0)
							{
								// For example, a plain NUMBER column with no precision in the
								// catalog becomes precision 38.
								field.TypeDefinition.Precision=38;  //oracle returns 0 for precision of Numeric and which should result in 38.
							}
						}

						// check for text with variable no. of bytes/char. Due to data dictionary with character sets,
						// the amount of chars of the data isn't read from the data dictionary, but from the DATA_LENGTH,
						// which could have a value which is too large, so we better check for these column types. 
						// (CHAR_LENGTH contains the amount of chars in the column when there's no character length semantic set at table/column level
						// we should check during setting a column's char length semantic on the char length parameter as the char length
						// columns then has to be filled.
                        if(schemaTable.Columns.Contains("CHAR_LENGTH"))
                        {
						    // The row's ToString is the type name, never empty, so in effect only
						    // the IsNull test decides.
						    if(schemaTable.Rows[j].ToString().Length > 0 && !schemaTable.Rows[j].IsNull("CHAR_LENGTH"))
						    {
							    int CharNoOfChars = Convert.ToInt32(schemaTable.Rows[j]["CHAR_LENGTH"]);
							    // A CHAR_LENGTH of zero is returned for non-character types. The
							    // byte length from DATA_LENGTH is kept then. For example, a
							    // VARCHAR2(10 CHAR) column in a multibyte charset may show
							    // DATA_LENGTH 40 and CHAR_LENGTH 10, and the length becomes 10.
							    if(CharNoOfChars > 0)
							    {
								    field.TypeDefinition.Length = Convert.ToInt32(schemaTable.Rows[j]["CHAR_LENGTH"]);
							    }
						    }
                        }

						field.TypeDefinition.DBTypeAsNETType = oracleDriver.DBType2NETType(field.TypeDefinition.DBType);
						field.IsComputed = false;
						field.IsIdentity = false;
						field.IsRowGUID = false;
						// NULLABLE is 'Y' or 'N'. Anything other than Y counts as not nullable.
						field.IsNullable = (schemaTable.Rows[j]["NULLABLE"].ToString().ToUpper(CultureInfo.InvariantCulture)=="Y");
						// oracle puts the default in the same string
						field.DefaultValue = schemaTable.Rows[j]["DATA_DEFAULT"].ToString();
						// unneeded, always empty string.
						field.TypeDefinition.UserDefinedTypeCatalog = "";
						field.TypeDefinition.UserDefinedTypeOwner = "";
						field.TypeDefinition.UserDefinedTypeName = "";
						field.IsTimeStamp = false;
						field.ParentTable = table;
						field.IsForeignKey = false;
						field.IsPrimaryKey = false;
						// This runs after the CHAR_LENGTH step, so LOB and raw types end up at
						// Int32.MaxValue whatever the catalog length was.
						SetRealFieldLength(field.TypeDefinition);
						// Precision is clamped to 38 here, so catalog values above 38 never reach
						// the model.
						if(field.TypeDefinition.Precision > 38)
						{
							field.TypeDefinition.Precision = 38;		// fixes .precision > 38 problems not completely though
						}

						fields.Add(field.OrdinalPosition, field);
						// A repeated column name makes Hashtable.Add throw ArgumentException. It
						// isn't an ApplicationException, so it reaches the general catch and
						// aborts the run.
						fieldNameLookup.Add(field.FieldName, field);
					}	// for
					// The lookup is used only for the duplicate check above and is emptied per
					// table.
					fieldNameLookup.Clear();

					// fields are now properly ordered by ordinal position.
					table.Fields = fields;
				}
				catch(OracleException ex) 
				{
					WrapAndThrowOracleException(ex);
				}
				catch(InvalidCastException e)
				{
					// exception occured while processing a particular table. This particular table will be skipped
					((DBSchema)_currentSchema).LogError(e, "Table '" + table.TableName + "' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllTableFields");

					// add entry name of table to the (explicit) list of tables to delete, because it
					// can't be deleted in this foreach loop
					tablesWithError.Add(table.TableName);
				}
				catch(ApplicationException ex)
				{
					// exception occured while processing a particular table. This particular table will be skipped
					((DBSchema)_currentSchema).LogError(ex, "Table '" + table.TableName + "' removed from list due to an internal exception in Field population: " + ex.Message, "OracleSchemaRetriever::PopulateAllTableFields");

					// add entry name of table to the (explicit) list of tables to delete, because it
					// can't be deleted in this foreach loop
					tablesWithError.Add(table.TableName);
				}
				catch (Exception e) 
				{
					throw new Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllTableFields: " + e.Message + Environment.NewLine 
						+ "while processing table " + table.TableName , e);
				}
			}

			// now we have to remove the values which were queued in the tablesWithError ArrayList.
			// Otherwise it wouldn't be possible to retrieve the table's fields. The table is still
			// in the list but doesn't have any Field objects.
			for(int i=0;i<tablesWithError.Count;i++)
			{
				// The tables are removed after the loop because removing from the SortedList while
				// walking it by index would skip entries.
				_currentSchema.Tables.Remove((string)tablesWithError[i]);
			}

			// Now we have to retrieve all the primary keys for all tables
			// and update the Primary key flag of each Field of a found Table.

			query = @"SELECT 
ALL_CONS_COLUMNS.TABLE_NAME,
ALL_CONS_COLUMNS.COLUMN_NAME,
ALL_CONS_COLUMNS.POSITION
FROM  ALL_CONS_COLUMNS,
ALL_CONSTRAINTS
WHERE ALL_CONS_COLUMNS.CONSTRAINT_NAME = ALL_CONSTRAINTS.CONSTRAINT_NAME
AND   ALL_CONS_COLUMNS.OWNER = ALL_CONSTRAINTS.OWNER 
AND   ALL_CONSTRAINTS.CONSTRAINT_TYPE='P' 
AND   ALL_CONSTRAINTS.OWNER=:schemaOwner
ORDER BY ALL_CONS_COLUMNS.TABLE_NAME, ALL_CONS_COLUMNS.COLUMN_NAME, ALL_CONS_COLUMNS.POSITION";

			dbCommand = new OracleCommand(query);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			schemaTable = new DataTable();
			myCommand = new OracleDataAdapter(dbCommand);

			dbCommand.Connection = openOracleConnection;
			dbCommand.CommandType = CommandType.Text;
			dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;
  
			// open the cursor
			myCommand.Fill(schemaTable);

			if(schemaTable.Rows.Count > 0)
			{
				string currentTableName = String.Empty;

				for(int i=0;i<schemaTable.Rows.Count;i++)
				{
					// Trim is needed because the lookup into Tables is an exact string match on
					// the key.
					currentTableName = schemaTable.Rows[i]["TABLE_NAME"].ToString().Trim();
					if(_currentSchema.Tables.ContainsKey(currentTableName))
					{
						IDBTable table = (IDBTable)(_currentSchema.Tables[currentTableName]);
						// we now have found the right table in our tables variable.
						string fieldName = schemaTable.Rows[i]["COLUMN_NAME"].ToString().Trim();
						
						// we now get the specific Field object from the table to update
						// the isPrimaryKey property.
						
						IDBTableField field = table.GetFieldByFieldName(fieldName);
						
						field.IsPrimaryKey = true;

						// Each field is added at most once. The key is the field's ordinal
						// position, so PrimaryKeyFields is ordered by column position, not by
						// constraint position.
						if(!table.PrimaryKeyFields.ContainsKey(field.OrdinalPosition))
						{
							table.PrimaryKeyFields.Add(field.OrdinalPosition, field);
						}
					}
				}
			}
		}


		/// <summary>
		/// Retrieves all synonym table fields for all synonyms pointing to tables in the schema.
		/// </summary>
		/// <param name="openOracleConnection">Oracle connection to use</param>
		private void PopulateAllSynonymTableFields(OracleConnection openOracleConnection)
		{
			string	query = @"SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT";
            if(_serverVersion > 8)
            {
                query += ", CHAR_LENGTH";
            }
            query += @" FROM ALL_TAB_COLUMNS 
WHERE OWNER=:schemaOwner AND TABLE_NAME=:tableName
ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";

			OracleCommand	dbCommand = new OracleCommand(query);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;

			// Unlike the plain table path, the owner here is each synonym's target schema and is
			// set per iteration. It is not always the schema owner.
			OracleParameter prm1 = new OracleParameter("schemaOwner", System.Data.OracleClient.OracleType.VarChar, 250, 
				ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			dbCommand.Parameters.Add(prm1);
			OracleParameter	prm = new OracleParameter("tableName", System.Data.OracleClient.OracleType.VarChar, 250, 
				ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			dbCommand.Parameters.Add(prm);
			DataTable		schemaTable = new DataTable();
			OracleDataAdapter	myCommand = new OracleDataAdapter(dbCommand);

			dbCommand.Connection = openOracleConnection;
			dbCommand.CommandType = CommandType.Text;
			OracleDBDriver oracleDriver = new OracleDBDriver();

			// store all tables for which an error has occured. These will be removed from the
			// table list implicitly by this routine (no post to the database)
			ArrayList	tablesWithError = new ArrayList();
			
			for(int i=0; i < _synonymTables.Count; i++)
			{
				SynonymDBTable synonymTable = (SynonymDBTable)(_synonymTables.GetByIndex(i));
				IDBTable synonymTableObject = synonymTable.TableObject;
				// Columns are read from the target object under its real owner and name. The
				// synonym name is used only as the table name in the model.
				prm.Value = synonymTable.OriginalTableName;
				prm1.Value = synonymTable.OriginalSchema;

				// this is a clear and fill which will result in new rowsets
				schemaTable.Clear();
				// This Fill is outside the try, so an OracleException here is not wrapped and is
				// not logged per synonym.
				myCommand.Fill(schemaTable);
  
				// the given data should be loaded into tables. 
				try
				{
					SortedList fields = new SortedList();
					Hashtable fieldNameLookup = new Hashtable();

					for(int j=0; j < schemaTable.Rows.Count; j++)
					{
						IDBTableField field = new DBTableField();
						
						field.FieldName = schemaTable.Rows[j]["COLUMN_NAME"].ToString();
						field.OrdinalPosition = j +1;
						field.TypeDefinition.DBType = OracleDBDriver.String2DBType(schemaTable.Rows[j]["DATA_TYPE"].ToString().TrimEnd()); // is trailed with null characters.
						if (field.TypeDefinition.DBType == (int)OracleDbTypes.UserDefined) // can happen with synonyms
						{
						    throw new ApplicationException("Table " + synonymTable.OriginalTableName 
						        + " contains a user defined datatype which is not supported by the .NET driver: '" 
						        + schemaTable.Rows[j]["DATA_TYPE"].ToString() + "'");
						}
						field.TypeDefinition.DBTypeAsString = oracleDriver.DBType2String(field.TypeDefinition.DBType);
						field.TypeDefinition.Length = Convert.ToInt32(schemaTable.Rows[j]["DATA_LENGTH"]);
						field.TypeDefinition.RequiresInsertValue = oracleDriver.DBTypeRequiresInsertValue(field.TypeDefinition.DBType);
						// when type is number for example, the precision and scale will be DBNULL
						// causing an InvalidCastException.
						if(schemaTable.Rows[j]["DATA_PRECISION"].ToString().Length > 0)
						{
							field.TypeDefinition.Precision = Convert.ToInt32(schemaTable.Rows[j]["DATA_PRECISION"]);
						}
						if(schemaTable.Rows[j]["DATA_SCALE"].ToString().Length > 0)
						{
							field.TypeDefinition.Scale = Convert.ToInt32(schemaTable.Rows[j]["DATA_SCALE"]);
						}
						if((OracleDbTypes)field.TypeDefinition.DBType == OracleDbTypes.Number)
						{
							if(field.TypeDefinition.Precision == 0)
							{
								field.TypeDefinition.Precision=38;  //oracle returns 0 for precision of Numeric and which should result in 38.
							}
						}

						// check for text with variable no. of bytes/char. Due to data dictionary with character sets,
						// the amount of chars of the data isn't read from the data dictionary, but from the DATA_LENGTH,
						// which could have a value which is too large, so we better check for these column types. 
						// (CHAR_LENGTH contains the amount of chars in the column when there's no character length semantic set at table/column level
						// we should check during setting a column's char length semantic on the char length parameter as the char length
						// columns then has to be filled.
                        if(schemaTable.Columns.Contains("CHAR_LENGTH"))
                        {
                        	if(schemaTable.Rows[j].ToString().Length > 0 && !schemaTable.Rows[j].IsNull("CHAR_LENGTH"))
						    {
							    int CharNoOfChars = Convert.ToInt32(schemaTable.Rows[j]["CHAR_LENGTH"]);
							    if(CharNoOfChars > 0)
							    {
								    field.TypeDefinition.Length = Convert.ToInt32(schemaTable.Rows[j]["CHAR_LENGTH"]);
							    }
						    }
                        }

						field.TypeDefinition.DBTypeAsNETType = oracleDriver.DBType2NETType(field.TypeDefinition.DBType);
						field.IsComputed = false;
						field.IsIdentity = false;
						field.IsRowGUID = false;
						field.IsNullable = (schemaTable.Rows[j]["NULLABLE"].ToString().ToUpper(CultureInfo.InvariantCulture)=="Y");
						// oracle puts the default in the same string
						field.DefaultValue = schemaTable.Rows[j]["DATA_DEFAULT"].ToString();
						// unneeded, always empty string.
						field.TypeDefinition.UserDefinedTypeCatalog = "";
						field.TypeDefinition.UserDefinedTypeOwner = "";
						field.TypeDefinition.UserDefinedTypeName = "";
						field.IsTimeStamp = false;
						// The fields belong to the model table held by the synonym, not to any
						// table in _currentSchema.Tables.
						field.ParentTable = synonymTable.TableObject;
						field.IsForeignKey = false;
						field.IsPrimaryKey = false;
						SetRealFieldLength(field.TypeDefinition);
						if(field.TypeDefinition.Precision > 38)
						{
							field.TypeDefinition.Precision = 38;		// fixes .precision > 38 problems not completely though
						}

						fields.Add(field.OrdinalPosition, field);
						fieldNameLookup.Add(field.FieldName, field);
					}
					fieldNameLookup.Clear();
					// fields are now properly ordered by ordinal position.
					synonymTableObject.Fields = fields;
				}
				catch(OracleException ex)
				{
					WrapAndThrowOracleException(ex);
				}
				catch(InvalidCastException e)
				{
					// exception occured while processing a particular table. This particular table will be skipped
					((DBSchema)_currentSchema).LogError(e, "Synonym '" + synonymTable.TableObject.TableName + "' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllSynonymTableFields");

					// add entry name of table to the (explicit) list of tables to delete, because it
					// can't be deleted in this foreach loop
					tablesWithError.Add(synonymTable);
				}
				catch(ApplicationException e)
				{
					// exception occured while processing a particular table. This particular table will be skipped
					((DBSchema)_currentSchema).LogError(e, "Table '" + synonymTable.TableObject.TableName + "' removed from list due to an internal exception in Field population: " + e.Message, "OracleSchemaRetriever::PopulateAllSynonymTableFields");

					// add entry name of table to the (explicit) list of tables to delete, because it
					// can't be deleted in this foreach loop
					tablesWithError.Add(synonymTable);
				}
				catch (Exception e) 
				{
					throw new Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllSynonymTableFields: " + e.Message, e);
				}
			}

			// now we have to remove the values which were queued in the tablesWithError ArrayList.
			// Otherwise it wouldn't be possible to retrieve the table's fields. The table is still
			// in the list but doesn't have any Field objects.
			for(int i=0;i<tablesWithError.Count;i++)
			{
				SynonymDBTable synonymTable = (SynonymDBTable)tablesWithError[i];
				_synonymTables.Remove(synonymTable.TableObject.TableName);
				// Both maps are cleaned up, so the primary key lookup below can't find a synonym
				// whose fields failed to load.
				_tableNameToSynonym.Remove(synonymTable.OriginalSchema + "." + synonymTable.OriginalTableName);
			}

			// Now we have to retrieve all the primary keys for all tables
			// and update the Primary key flag of each Field of a found Table.

			query = @"SELECT CC.OWNER, CC.TABLE_NAME, CC.COLUMN_NAME, CC.POSITION 
FROM ALL_CONS_COLUMNS CC, ALL_CONSTRAINTS C
WHERE CC.CONSTRAINT_NAME = C.CONSTRAINT_NAME
AND   CC.OWNER = C.OWNER 
AND   C.CONSTRAINT_TYPE='P' 
AND EXISTS (SELECT * FROM ALL_SYNONYMS S WHERE OWNER=:schemaOwner AND CC.TABLE_NAME=S.TABLE_NAME AND CC.OWNER = S.TABLE_OWNER)
ORDER BY CC.TABLE_NAME, CC.COLUMN_NAME";

			dbCommand = new OracleCommand(query);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			schemaTable = new DataTable();
			myCommand = new OracleDataAdapter(dbCommand);

			dbCommand.Connection = openOracleConnection;
			dbCommand.CommandType = CommandType.Text;
			dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;
  
			// open the cursor
			myCommand.Fill(schemaTable);

			if(schemaTable.Rows.Count > 0)
			{
				string currentTableName = String.Empty;

				for(int i=0;i<schemaTable.Rows.Count;i++)
				{
					// The key is built as "OWNER.TABLE_NAME" to match the keys of
					// _tableNameToSynonym. For example, "SCOTT.EMP".
					currentTableName = schemaTable.Rows[i]["OWNER"].ToString().Trim() 
						+ "." +schemaTable.Rows[i]["TABLE_NAME"].ToString().Trim();
					if(_tableNameToSynonym.ContainsKey(currentTableName))
					{
						SynonymDBTable synonymTable = (SynonymDBTable)(_tableNameToSynonym[currentTableName]);
						IDBTable table = synonymTable.TableObject;
						// we now have found the right table in our tables variable.
						string fieldName = schemaTable.Rows[i]["COLUMN_NAME"].ToString().Trim();
						
						// we now get the specific Field object from the table to update
						// the isPrimaryKey property.
						
						IDBTableField field = table.GetFieldByFieldName(fieldName);
						
						field.IsPrimaryKey = true;

						if(!table.PrimaryKeyFields.ContainsKey(field.OrdinalPosition))
						{
							table.PrimaryKeyFields.Add(field.OrdinalPosition, field);
						}
					}
				}
			}
		}



		/// <summary>
		/// Retrieves all view fields for all views in the schema.
		/// </summary>
		/// <param name="openOracleConnection">Oracle connection to use</param>
		private void PopulateAllViewFields(OracleConnection openOracleConnection)
		{
			// This follows the same column query as for tables, with views looked up in
			// ALL_TAB_COLUMNS under their own names.
			string query = @"SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT";
			if(_serverVersion > 8)
			{
                query += ", CHAR_LENGTH";
			}
			query += @" FROM ALL_TAB_COLUMNS 
WHERE OWNER=:schemaOwner AND TABLE_NAME=:viewName
ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";

			OracleCommand	dbCommand = new OracleCommand(query);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			
			dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;
			OracleParameter prm = new OracleParameter("viewName", System.Data.OracleClient.OracleType.VarChar, 250, 
				ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			dbCommand.Parameters.Add(prm);
			OracleDataAdapter	myCommand = new OracleDataAdapter(dbCommand);

			dbCommand.Connection = openOracleConnection;
			dbCommand.CommandType = CommandType.Text;
			OracleDBDriver oracleDriver = new OracleDBDriver();

			DataTable schemaTable = new DataTable();

			// store all views for which an error has occured. These will be removed from the
			// view list implicitly by this routine (no post to the database)
			ArrayList viewsWithError = new ArrayList();

			for(int i=0;i<_currentSchema.Views.Count;i++)
			{
				IDBView view = (IDBView)_currentSchema.Views.GetByIndex(i);
				prm.Value = view.ViewName;

				// this is a clear and fill which will result in new rowsets
				schemaTable.Clear();
				// Here the Fill happens before the try, so Oracle errors during the fetch of a
				// view's columns propagate unwrapped.
				myCommand.Fill(schemaTable);
  
				// the given data should be loaded into views. 
				try
				{
					SortedList fields = new SortedList();
					for(int j=0; j < schemaTable.Rows.Count; j++)
					{
						IDBViewField field = new DBViewField();
						
						field.FieldName = schemaTable.Rows[j]["COLUMN_NAME"].ToString();
						field.OrdinalPosition = j+1;
						field.TypeDefinition.DBType = OracleDBDriver.String2DBType(schemaTable.Rows[j]["DATA_TYPE"].ToString().TrimEnd()); // is trailed with null characters.
						if (field.TypeDefinition.DBType == (int)OracleDbTypes.UserDefined) // can happen with synonyms
						{
							throw new ApplicationException("View " + view.ViewName 
								+ " contains a user defined datatype which is not supported by the .NET driver: '" 
								+ schemaTable.Rows[j]["DATA_TYPE"].ToString() + "'");
						}
						field.TypeDefinition.DBTypeAsString = oracleDriver.DBType2String(field.TypeDefinition.DBType);
						field.TypeDefinition.Length = Convert.ToInt32(schemaTable.Rows[j]["DATA_LENGTH"]);
						field.TypeDefinition.RequiresInsertValue = oracleDriver.DBTypeRequiresInsertValue(field.TypeDefinition.DBType);
						// when type is number for example, the precision and scale will be DBNULL
						// causing an InvalidCastException.
						if(schemaTable.Rows[j]["DATA_PRECISION"].ToString().Length > 0)
						{
							field.TypeDefinition.Precision = Convert.ToInt32(schemaTable.Rows[j]["DATA_PRECISION"]);
						}
						if(schemaTable.Rows[j]["DATA_SCALE"].ToString().Length > 0)
						{
							field.TypeDefinition.Scale = Convert.ToInt32(schemaTable.Rows[j]["DATA_SCALE"]);
						}
						if((OracleDbTypes)field.TypeDefinition.DBType == OracleDbTypes.Number)
						{
							if(field.TypeDefinition.Precision == 0)
							{
								field.TypeDefinition.Precision=38;  //oracle returns 0 for precision of Numeric and which should result in 38.
							}
						}

						// check for text with variable no. of bytes/char. Due to data dictionary with character sets,
						// the amount of chars of the data isn't read from the data dictionary, but from the DATA_LENGTH,
						// which could have a value which is too large, so we better check for these column types. 
						// (CHAR_LENGTH contains the amount of chars in the column when there's no character length semantic set at table/column level
						// we should check during setting a column's char length semantic on the char length parameter as the char length
						// columns then has to be filled.
						if(schemaTable.Columns.Contains("CHAR_LENGTH"))
						{
							if(schemaTable.Rows[j].ToString().Length > 0 && !schemaTable.Rows[j].IsNull("CHAR_LENGTH"))
							{
								int CharNoOfChars = Convert.ToInt32(schemaTable.Rows[j]["CHAR_LENGTH"]);
								if(CharNoOfChars > 0)
								{
									field.TypeDefinition.Length = Convert.ToInt32(schemaTable.Rows[j]["CHAR_LENGTH"]);
								}
							}
						}

						field.TypeDefinition.DBTypeAsNETType = oracleDriver.DBType2NETType(field.TypeDefinition.DBType);
						// unneeded, always empty string.
						field.TypeDefinition.UserDefinedTypeCatalog = "";
						field.TypeDefinition.UserDefinedTypeOwner = "";
						field.TypeDefinition.UserDefinedTypeName = "";
						// View fields get no nullability, default or key flags. Only type data and
						// the parent view are set.
						field.ParentView = view;
						SetRealFieldLength(field.TypeDefinition);
						if(field.TypeDefinition.Precision > 38)
						{
							field.TypeDefinition.Precision = 38;		// fixes .precision > 38 problems not completely though
						}

						fields.Add(field.OrdinalPosition, field);
					}	// for
					// fields are now properly ordered by ordinal position.
					view.Fields = fields;
				}
				catch(OracleException ex) 
				{
					WrapAndThrowOracleException(ex);
				}
				catch(InvalidCastException e)
				{
					// exception occured while processing a particular view. This particular view will be skipped
					((DBSchema)_currentSchema).LogError(e, "View '" + view.ViewName + "' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllViewFields");

					// add entry name of view to the (explicit) list of views to delete, because it
					// can't be deleted in this foreach loop
					viewsWithError.Add(view.ViewName);
				}
				catch(ApplicationException e)
				{
					// exception occured while processing a particular view. This particular view will be skipped
					((DBSchema)_currentSchema).LogError(e, "View '" + view.ViewName + "' removed from list due to an internal exception in Field population: " + e.Message, "OracleSchemaRetriever::PopulateAllViewFields");

					// add entry name of view to the (explicit) list of views to delete, because it
					// can't be deleted in this foreach loop
					viewsWithError.Add(view.ViewName);
				}
				catch (Exception e) 
				{
					throw new Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllViewFields: " + e.Message, e);
				}
			}

			// now we have to remove the values which were queued in the viewsWithError ArrayList.
			// Otherwise the view would still be in the list but wouldn't have any Field objects.
			for(int i=0;i<viewsWithError.Count;i++)
			{
				// Failed views are removed by name after the loop, for the same index-shifting
				// reason as for tables.
				_currentSchema.Views.Remove((string)viewsWithError[i]);
			}
		}
		

		/// <summary>
		/// Retrieves all view fields for all synonym views in the schema.
		/// </summary>
		/// <param name="openOracleConnection">Oracle connection to use</param>
		private void PopulateAllSynonymViewFields(OracleConnection openOracleConnection)
		{
			string	query = @"SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT";
			if(_serverVersion > 8)
			{
                query += ", CHAR_LENGTH";
			}
			query += @" FROM ALL_TAB_COLUMNS 
WHERE OWNER=:schemaOwner AND TABLE_NAME=:viewName
ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";

			OracleCommand dbCommand = new OracleCommand(query);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;

			OracleParameter prm1 = new OracleParameter("schemaOwner", System.Data.OracleClient.OracleType.VarChar, 250, 
				ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			dbCommand.Parameters.Add(prm1);
			OracleParameter	prm = new OracleParameter("viewName", System.Data.OracleClient.OracleType.VarChar, 250, 
				ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			dbCommand.Parameters.Add(prm);
			DataTable schemaTable = new DataTable();
			OracleDataAdapter myCommand = new OracleDataAdapter(dbCommand);

			dbCommand.Connection = openOracleConnection;
			dbCommand.CommandType = CommandType.Text;
			OracleDBDriver oracleDriver = new OracleDBDriver();

			// store all views for which an error has occured. These will be removed from the
			// view list implicitly by this routine (no post to the database)
			ArrayList viewsWithError = new ArrayList();

			for(int i=0;i<_synonymViews.Count;i++)
			{
				SynonymDBView synonymView = (SynonymDBView)_synonymViews.GetByIndex(i);
				IDBView synonymViewObject = synonymView.ViewObject;
				// Columns come from the target view under its original schema and name.
				prm.Value = synonymView.OriginalViewName;
				prm1.Value = synonymView.OriginalSchema;

				// this is a clear and fill which will result in new rowsets
				schemaTable.Clear();
				myCommand.Fill(schemaTable);
  
				// the given data should be loaded into views. 
				try
				{
					SortedList fields = new SortedList();
					for(int j=0; j < schemaTable.Rows.Count; j++)
					{
						IDBViewField field = new DBViewField();
						
						field.FieldName = schemaTable.Rows[j]["COLUMN_NAME"].ToString();
						field.OrdinalPosition = j+1;
						field.TypeDefinition.DBType = OracleDBDriver.String2DBType(schemaTable.Rows[j]["DATA_TYPE"].ToString().TrimEnd()); // is trailed with null characters.
						if (field.TypeDefinition.DBType == (int)OracleDbTypes.UserDefined) // can happen with synonyms
						{
							throw new ApplicationException("View " + synonymView.OriginalViewName
								+ " contains a user defined datatype which is not supported by the .NET driver: '"
								+ schemaTable.Rows[j]["DATA_TYPE"].ToString() + "'");
						}
						field.TypeDefinition.DBTypeAsString = oracleDriver.DBType2String(field.TypeDefinition.DBType);
						field.TypeDefinition.Length = Convert.ToInt32(schemaTable.Rows[j]["DATA_LENGTH"]);
						field.TypeDefinition.RequiresInsertValue = oracleDriver.DBTypeRequiresInsertValue(field.TypeDefinition.DBType);
						// when type is number for example, the precision and scale will be DBNULL
						// causing an InvalidCastException.
						if(schemaTable.Rows[j]["DATA_PRECISION"].ToString().Length > 0)
						{
							field.TypeDefinition.Precision = Convert.ToInt32(schemaTable.Rows[j]["DATA_PRECISION"]);
						}
						if(schemaTable.Rows[j]["DATA_SCALE"].ToString().Length > 0)
						{
							field.TypeDefinition.Scale = Convert.ToInt32(schemaTable.Rows[j]["DATA_SCALE"]);
						}
						if((OracleDbTypes)field.TypeDefinition.DBType == OracleDbTypes.Number)
						{
							if(field.TypeDefinition.Precision == 0)
							{
								field.TypeDefinition.Precision=38;  //oracle returns 0 for precision of Numeric and which should result in 38.
							}
						}

						// check for text with variable no. of bytes/char. Due to data dictionary with character sets,
						// the amount of chars of the data isn't read from the data dictionary, but from the DATA_LENGTH,
						// which could have a value which is too large, so we better check for these column types. 
						// (CHAR_LENGTH contains the amount of chars in the column when there's no character length semantic set at table/column level
						// we should check during setting a column's char length semantic on the char length parameter as the char length
						// columns then has to be filled.
						if(schemaTable.Columns.Contains("CHAR_LENGTH"))
						{
							if(schemaTable.Rows[j].ToString().Length > 0 && !schemaTable.Rows[j].IsNull("CHAR_LENGTH"))
							{
								int CharNoOfChars = Convert.ToInt32(schemaTable.Rows[j]["CHAR_LENGTH"]);
								if(CharNoOfChars > 0)
								{
									field.TypeDefinition.Length = Convert.ToInt32(schemaTable.Rows[j]["CHAR_LENGTH"]);
								}
							}
						}

						field.TypeDefinition.DBTypeAsNETType = oracleDriver.DBType2NETType(field.TypeDefinition.DBType);
						// unneeded, always empty string.
						field.TypeDefinition.UserDefinedTypeCatalog = "";
						field.TypeDefinition.UserDefinedTypeOwner = "";
						field.TypeDefinition.UserDefinedTypeName = "";
						field.ParentView = synonymViewObject;
						SetRealFieldLength(field.TypeDefinition);
						if(field.TypeDefinition.Precision > 38)
						{
							field.TypeDefinition.Precision = 38;		// fixes .precision > 38 problems not completely though
						}

						fields.Add(field.OrdinalPosition, field);
					}
					// fields are now properly ordered by ordinal position.
					synonymViewObject.Fields = fields;
				}
				catch(OracleException ex) 
				{
					WrapAndThrowOracleException(ex);
				}
				catch(InvalidCastException e)
				{
					// exception occured while processing a particular view. This particular view will be skipped
					((DBSchema)_currentSchema).LogError(e, "View '" + synonymView.ViewObject.ViewName + "' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllSynonymViewFields");

					// add entry name of view to the (explicit) list of views to delete, because it
					// can't be deleted in this foreach loop
					viewsWithError.Add(synonymView);
				}
				catch(ApplicationException e)
				{
					// exception occured while processing a particular view. This particular view will be skipped
					((DBSchema)_currentSchema).LogError(e, "View '" + synonymView.ViewObject.ViewName + "' removed from list due to an internal exception in Field population: " + e.Message, "OracleSchemaRetriever::PopulateAllSynonymViewFields");

					// add entry name of view to the (explicit) list of views to delete, because it
					// can't be deleted in this foreach loop
					viewsWithError.Add(synonymView);
				}
				catch (Exception e) 
				{
					throw new Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllSynonymViewFields: " + e.Message, e);
				}
			}

			// now we have to remove the values which were queued in the viewsWithError ArrayList.
			// Otherwise the view would still be in the list but wouldn't have any Field objects.
			for(int i=0;i<viewsWithError.Count;i++)
			{
				SynonymDBView synonymView = (SynonymDBView)viewsWithError[i];
				_synonymViews.Remove(synonymView.ViewObject.ViewName);
				// Both maps are kept in step, as for table synonyms.
				_viewNameToSynonym.Remove(synonymView.OriginalSchema + "." + synonymView.OriginalViewName);
			}
		}


		/// <summary>
		/// For each stored procedure in the toProcess storedProcedureTable
		/// the parameters are retrieved and they're put in the storedSchema 
		/// storedProcedureTable.
		/// </summary>
		/// <param name="openOracleConnection">Oracle connection to use</param>
		private void PopulateAllStoredProcedureParameters(OracleConnection openOracleConnection)
		{
			// quit when the stored procedures weren't read yet (either not available or option not chosen).
			if(_currentSchema.StoredProcedures.Count<=0)
			{
				// There are no procedures to attach parameters to, so the ALL_ARGUMENTS query is
				// skipped.
				return;
			}

			// DATA_LEVEL 0 keeps only top-level arguments and leaves out the members of composite
			// types. The sort groups rows per package and routine, in position order.
			string query = @"SELECT OBJECT_NAME AS PROC_NAME, PACKAGE_NAME, ARGUMENT_NAME, POSITION, DATA_TYPE, IN_OUT, DATA_LENGTH, DATA_PRECISION, DATA_SCALE
FROM ALL_ARGUMENTS 
WHERE OWNER=:schemaOwner AND DATA_LEVEL =0 
ORDER BY PACKAGE_NAME, OBJECT_NAME, POSITION";

			OracleCommand dbCommand = new OracleCommand(query);
			dbCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			
			DataTable schemaTable = new DataTable();
			OracleDataAdapter myCommand = new OracleDataAdapter(dbCommand);

			dbCommand.Connection = openOracleConnection;
			dbCommand.CommandType = CommandType.Text;
			dbCommand.Parameters.Add("schemaOwner", System.Data.OracleClient.OracleType.VarChar).Value = _currentSchema.SchemaOwner;
			// open the cursor
			myCommand.Fill(schemaTable);

			OracleDBDriver oracleDriver = new OracleDBDriver();
			// store all stored procedures for which an error has occured. These will be removed from the
			// stored procedure list implicitly by this routine (no post to the database)
			ArrayList	procsWithError = new ArrayList();

			// current stored procedure name, to prevent switching to another stored procedure (because of sorting, each following
			// parameter will have the same proc name)
			string	currentStoredProcedureNameNew = String.Empty;	
			string	currentStoredProcedureNameOld = String.Empty;
			IDBStoredProcedure currentStoredProcedure = null;
			
			for(int i=0; i < schemaTable.Rows.Count; i++)
			{
				currentStoredProcedureNameOld = currentStoredProcedureNameNew;
				// The direct string cast throws InvalidCastException if PROC_NAME is DBNull. That
				// is not caught here, because it sits outside the try.
				currentStoredProcedureNameNew = (string)schemaTable.Rows[i]["PROC_NAME"];
				string packageName = schemaTable.Rows[i]["PACKAGE_NAME"].ToString();
				string procName = currentStoredProcedureNameNew;
				if(packageName.Length > 0)
				{
					// For example, PACKAGE_NAME PKG and OBJECT_NAME GET_X give "PKG.GET_X", the
					// same key built when the procedures were read.
					procName = packageName + "." + (string)schemaTable.Rows[i]["PROC_NAME"];
				}
				currentStoredProcedureNameNew = procName;
				// Arguments of routines not in the list are ignored. That covers routines filtered
				// out earlier, removed for errors, or overloads folded into one entry.
				if(_currentSchema.StoredProcedures.ContainsKey(procName))
				{
					// only switch if the current proc name differs from the old one.
					if(currentStoredProcedureNameOld != currentStoredProcedureNameNew)
					{
						currentStoredProcedure = (IDBStoredProcedure)_currentSchema.StoredProcedures[procName];
						currentStoredProcedure.AmountResultsets = 0;
					}
					IDBStoredProcedureParameter procParam = new DBStoredProcedureParameter();

					try
					{
						string parameterName = schemaTable.Rows[i]["ARGUMENT_NAME"].ToString();
						if(parameterName.Length > 0)
						{
							procParam.ParameterName = parameterName;
						}
						else
						{
							// for return value, there's an empty anonymous arg
							procParam.ParameterName = "RETURN_VALUE";
						}
						procParam.OrdinalPosition = Convert.ToInt32(schemaTable.Rows[i]["POSITION"]);
						string oracleTypeAsString = schemaTable.Rows[i]["DATA_TYPE"].ToString().TrimEnd();
						// The argument is skipped entirely, so the procedure keeps a gap at that
						// position.
						if(oracleTypeAsString.Length <= 0)
						{
							// empty type can be returned when package type is used as arg
							continue;
						}
						procParam.TypeDefinition.DBType = OracleDBDriver.String2DBType(oracleTypeAsString); // is trailed with null characters.
						if (procParam.TypeDefinition.DBType == (int)OracleDbTypes.UserDefined)
						{
							// This exception is caught below, and the whole procedure is removed,
							// not just this parameter.
							throw new ArgumentOutOfRangeException(procParam.ParameterName, schemaTable.Rows[i]["DATA_TYPE"].ToString(), "Parameter's type is seen as a UDT and therefore not supported.");
						}
						procParam.TypeDefinition.DBTypeAsString = oracleDriver.DBType2String(procParam.TypeDefinition.DBType);

						if(schemaTable.Rows[i]["DATA_PRECISION"].ToString().Length > 0)
						{
							procParam.TypeDefinition.Precision = Convert.ToInt32(schemaTable.Rows[i]["DATA_PRECISION"]);
						}
						if(schemaTable.Rows[i]["DATA_SCALE"].ToString().Length > 0)
						{
							procParam.TypeDefinition.Scale = Convert.ToInt32(schemaTable.Rows[i]["DATA_SCALE"]);
							// data dictionary returns negative scale!
							if(procParam.TypeDefinition.Scale < 0)
							{
								// For example, a scale of -2 from the dictionary is stored as 2.
								procParam.TypeDefinition.Scale = -procParam.TypeDefinition.Scale;
							}
						}
						if(schemaTable.Rows[i]["DATA_LENGTH"].ToString().Length > 0)
						{
							// data length has different meaning depending on the type. varchar2 for example has a max bound. Numerics
							// can use the DATA_PRECISION field. For all other types this field maps to Length
							if((OracleDbTypes)procParam.TypeDefinition.DBType == OracleDbTypes.Number)
							{
								// For NUMBER without precision, DATA_LENGTH is used as the
								// precision. For example, DATA_LENGTH 22 gives precision 22. The
								// 38 default below applies only when that is zero too.
								if(procParam.TypeDefinition.Precision == 0)
								{
									procParam.TypeDefinition.Precision = Convert.ToInt32(schemaTable.Rows[i]["DATA_LENGTH"]);
								}
							}
							else
							{
								procParam.TypeDefinition.Length = Convert.ToInt32(schemaTable.Rows[i]["DATA_LENGTH"]);						
							}
						}
						// These are fallback sizes for arguments whose catalog entry gives no
						// size: CHAR 2000, DATE precision 19, FLOAT precision 15, NUMBER precision
						// 38, and the varchar and national types 4000.
						switch((OracleDbTypes)procParam.TypeDefinition.DBType)
						{
							case OracleDbTypes.Char:
								if(procParam.TypeDefinition.Length <= 0)
								{
									procParam.TypeDefinition.Length = 2000;
								}
								break;
							case OracleDbTypes.Date:
								if(procParam.TypeDefinition.Precision <= 0)
								{
									procParam.TypeDefinition.Precision = 19;
								}
								break;
							case OracleDbTypes.Float:
								if(procParam.TypeDefinition.Precision <= 0)
								{
									procParam.TypeDefinition.Precision = 15;
								}
								break;
							case OracleDbTypes.Number:
								if(procParam.TypeDefinition.Precision == 0)
								{
									procParam.TypeDefinition.Precision = 38;
								}
								break;
							case OracleDbTypes.NVarChar2:
							case OracleDbTypes.VarChar:
							case OracleDbTypes.VarChar2:
								if(procParam.TypeDefinition.Length <= 0)
								{
									procParam.TypeDefinition.Length = 4000;
								}
								break;
							case OracleDbTypes.NChar:
								if(procParam.TypeDefinition.Length <= 0)
								{
									procParam.TypeDefinition.Length = 4000;
								}
								break;
						}

						SetRealFieldLength(procParam.TypeDefinition);

						procParam.TypeDefinition.DBTypeAsNETType = oracleDriver.DBType2NETType(procParam.TypeDefinition.DBType);
						// unneeded, always empty string.
						procParam.TypeDefinition.UserDefinedTypeCatalog = "";
						procParam.TypeDefinition.UserDefinedTypeOwner = "";
						procParam.TypeDefinition.UserDefinedTypeName = "";

						// determine the direction of the param.
						switch((string)schemaTable.Rows[i]["IN_OUT"])
						{
							case "IN":
								procParam.Direction = StoredProcedureParameterDirection.Input;
								break;
							case "OUT":
								// if ordinalposition = 0, it's a return value, an out parameter otherwise.
								if(procParam.OrdinalPosition == 0)
								{
									procParam.Direction = StoredProcedureParameterDirection.ReturnValue;
								}
								else
								{
									procParam.Direction = StoredProcedureParameterDirection.Output;
								}
								break;
							case "IN/OUT":
							// Any value other than IN or OUT, including IN/OUT itself, maps to
							// InputOutput.
							default:
								procParam.Direction = StoredProcedureParameterDirection.InputOutput;
								break;
						}

						procParam.ParentStoredProcedure = currentStoredProcedure;
						if(procParam.TypeDefinition.Precision > 38)
						{
							procParam.TypeDefinition.Precision = 38;		// fixes .precision > 38 problems not completely though
						}

						// check if parameter is a resultset code. We will determine the amount of resultsets by
						// these values in a param container. We will also set the IsResultsetParameter flag so code
						// knows this resultset is an out param.
						if((OracleDbTypes)procParam.TypeDefinition.DBType == OracleDbTypes.RefCursor)
						{
							// Each REF CURSOR argument counts as one result set. For example, two
							// cursor OUT parameters give AmountResultsets 2.
							currentStoredProcedure.AmountResultsets += 1;
							// set the IsResultSetParameter flag for .NET/code.
							procParam.IsResultsetParameter = true;
						}

						SetRealFieldLength(procParam.TypeDefinition);

						// add the found field to the collection.
						if(!currentStoredProcedure.Parameters.Contains(procParam.OrdinalPosition))
						{
							currentStoredProcedure.Parameters.Add(procParam.OrdinalPosition, procParam);
						}
						else
						{
							// this can happen when a package procedure is overloaded with different
							// signature (function (x)). As there isn't a clean way to represent this
							// then to provide overloaded functions in .NET with the same signature,
							// which take the same name variation with different no. of parameters,
							// we will skip the overloaded verion of the routine
							((DBSchema)_currentSchema).LogError(null, "Parameter '" + procParam.ParameterName 
								+ "' at position " + procParam.OrdinalPosition 
								+ " is already present in stored procedure '" + currentStoredProcedure.StoredProcedureName + "'"
								+ ", probably due to overload in package (not supported). Skipped", "OracleSchemaRetriever::PopulateAllStoredProcedureParameters");
						}
					}
					catch(OracleException ex) 
					{
						WrapAndThrowOracleException(ex);
					}
					catch(ArgumentOutOfRangeException e)
					{
						// exception occured while processing a particular stored procedure, a parameter with an invalid type was found. 
						// This particular one will be skipped
						((DBSchema)_currentSchema).LogError(e, "Stored procedure '" + procName + "' removed from list due to a parameter that has an invalid type.", "OracleSchemaRetriever::PopulateAllStoredProcedureParameters");
						// add entry name of the procedure to the (explicit) list of procedures to delete, because it
						// can't be deleted in this foreach loop
						
						procsWithError.Add(currentStoredProcedure.StoredProcedureName);
					}
					catch(InvalidCastException e)
					{
						// exception occured while processing a particular stored procedure. This particular one will be skipped
						((DBSchema)_currentSchema).LogError(e, "Stored procedure '" + procName + "' removed from list due to cast exception in Parameter population.", "OracleSchemaRetriever::PopulateAllStoredProcedureParameters");
							
						// add entry name of the procedure to the (explicit) list of procedures to delete, because it
						// can't be deleted in this foreach loop
						procsWithError.Add(currentStoredProcedure.StoredProcedureName);
					}
					catch (Exception e) 
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllStoredProcedureParameters: " + e.Message, e);
					}
				}
			}

			// now we have to remove the values which were queued in the procsWithError ArrayList.
			for(int i=0;i<procsWithError.Count;i++)
			{
				// Removal is by the stored procedure's name, which is the same key used in
				// StoredProcedures.
				_currentSchema.StoredProcedures.Remove(((string)procsWithError[i]));
			}			
		}


		/// <summary>
		/// Sets the type definition's actual length according to the retrieved length + if it is a blob, longraw etc
		/// </summary>
		/// <param name="typeDefinition">Type definition.</param>
		private void SetRealFieldLength(IDBTypeDefinition typeDefinition)
		{
			// The switch only widens LOB, LONG and RAW types. All other types keep the length set
			// by the caller.
			switch((OracleDbTypes)typeDefinition.DBType)
			{
				case OracleDbTypes.Blob:
				case OracleDbTypes.Clob:
				case OracleDbTypes.Long:
				case OracleDbTypes.LongRaw:
				case OracleDbTypes.NClob:
				case OracleDbTypes.Raw:
					// Int32.MaxValue stands for unbounded length, so generated code doesn't take a
					// size from the catalog for these types.
					typeDefinition.Length = Int32.MaxValue;
					break;
			}
		}


		/// <summary>
		/// Wraps and throws an oracle exception, which can be used in the Retriever methods.
		/// </summary>
		private void WrapAndThrowOracleException(OracleException ex)
		{
			StringBuilder errorTextBuilder = new StringBuilder();
		    // For example, Message "ORA-00942: table or view does not exist" and Code 942 give
		    // "Error message: ORA-00942: table or view does not existOracle error: 942". The
		    // original exception is kept as the inner exception.
		    errorTextBuilder.AppendFormat("Error message: {0}Oracle error: {1}", ex.Message, ex.Code.ToString());
		    throw new ApplicationException(errorTextBuilder.ToString(), ex);
		}
		
		#region Class Property Definitions
		public SortedList SynonymTables
		{
			get
			{
				// The list is created on first read, so callers get an empty list rather than null
				// before any retrieval.
				if(_synonymTables == null)
				{
					_synonymTables = new SortedList();
				}
				return _synonymTables;
			}
		}
		public SortedList SynonymViews
		{
			get
			{
				if(_synonymViews == null)
				{
					_synonymViews = new SortedList();
				}
				return _synonymViews;
			}
		}
		public SortedList TableNameToSynonym
		{
			// This returns null until RetrieveAllTablesViewsSynonyms has run, since neither the
			// constructor nor RetrieveSchema's start sets it.
			get { return _tableNameToSynonym; }
		}
		public SortedList ViewNameToSynonym
		{
			get { return _viewNameToSynonym; }
		}
		/// <summary>
		/// This is write-only and must be set before the Oracle 8 procedure path runs, which opens
		/// an OleDbConnection with it.
		/// </summary>
		internal string OleDbConnectionString
		{
			set { _oleDbConnectionString = value; }
		}
		#endregion
	}
}
