using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

using Oracle.DataAccess.Client;

using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle10g
{
	/// <summary>
	/// Oracle Schema Retriever Class. This class is used by the DBDriver components to retrieve
	/// a schema from an Oracle database. This class internally uses ODP.NET.
	/// In short, it retrieves Tables, views, table fields, view fields, 
	/// synonyms, Stored procedures and existing stored procedures which are used to call stored procedures
	/// in Oracle. 
	/// </summary>
	public class OracleSchemaRetriever : DBSchemaRetriever
	{
		#region Class Member Declarations
		/// <summary>
		/// This is set by RetrieveSchema and read by every retrieval step. All queries filter on
		/// its SchemaOwner.
		/// </summary>
		private IDBSchema _currentSchema;
		/// <summary>
		/// These are keyed by synonym name and hold synonyms of tables. They are rebuilt on each
		/// synonym retrieval.
		/// </summary>
		private SortedList _synonymTables;
		private SortedList _synonymViews;
		/// <summary>
		/// These are keyed by "OWNER.TABLE" of the synonym's target. The synonym table PK pass uses
		/// this key.
		/// </summary>
		private SortedList _tableNameToSynonym;
		private SortedList _viewNameToSynonym;
		/// <summary>
		/// This is a copy of the flags passed to RetrieveSchema, read by the private steps.
		/// </summary>
		private SchemaFetchFlags _fetchFlags;	// will be merged with the properties.
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public OracleSchemaRetriever() : base()
		{
			this._currentSchema = null;
		}


		
		/// <summary>
		/// Retrieves a catalog from the database. The catalog will be merged with schemaToRetrieve
		/// </summary>
		/// <param name="connectionString">Connectionstring to use</param>
		/// <param name="schemaToRetrieve">the catalog to fill with the retrieved elements</param>
		/// <param name="fetchFlags">What to fetch</param>
		/// <returns>true</returns>
		public override bool RetrieveSchema( string connectionString, IDBSchema schemaToRetrieve, SchemaFetchFlags fetchFlags)
		{
			// the synonym tables are reset 
			this._synonymTables = new SortedList();
			this._synonymViews = new SortedList();
			this._currentSchema = schemaToRetrieve;
			this._fetchFlags = fetchFlags;
			OracleConnection openOracleConnection = new OracleConnection( connectionString);
			openOracleConnection.Open();

			// Nine sub-tasks are announced, one for each start/completed pair below. Every pair
			// runs even when the fetch flags skip its work, so the progress count always reaches
			// nine.
			this.SubTaskProgressInitHandler( 9);

			this.SubTaskProgressTaskStartHandler( "Retrieve all sequences.");
			if( ((fetchFlags & BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables) == BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables))
			{
				this.RetrieveAllSequences( openOracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all table and view definitions.");
			// get all tables and all views and put it in the list. The list will be cleared first.
			this.RetrieveAllTablesViews( openOracleConnection);
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all table field definitions.");
			// now retrieve all field definitions of all tables: add the results to the tables
			// already present in the schema object.
			if( ((fetchFlags & BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables) == BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables))
			{
				this.PopulateAllTableFields( openOracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all view field definitions.");
			// Now get all Oracle View definitions of all Oracle Views and store the result in the ViewFields of the different views
			if( ((fetchFlags & BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Views) == BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Views))
			{
				this.PopulateAllViewFields( openOracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all table and view synonym definitions.");
			// Now get all synonyms of tables and views from the database and put it in the SynonymTables and SynonymViews lists.
			this.RetrieveAllTablesViewsSynonyms( openOracleConnection);
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all synonym table field definitions.");
			// now retrieve all field definitions of all tables synonyms: add the results to the synonym tables
			// already present in the _synonymTables list.
			if( ((fetchFlags & BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables) == BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables))
			{
				this.PopulateAllSynonymTableFields( openOracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all synonym view field definitions.");
			// Now get all view synonyms definitions of all Oracle synonyms and store the result in the ViewFields of the different synonymed views
			if( ((fetchFlags & BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Views) == BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Views))
			{
				this.PopulateAllSynonymViewFields( openOracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all existing stored procedure definitions.");
			if( ((this._fetchFlags & SchemaFetchFlags.Procedures) == SchemaFetchFlags.Procedures))
			{
				// Standalone procedures are fetched when the StoredProcedures option is on, or
				// when the PackageObjects option is off. RetrieveAllStoredProcedures also returns
				// early if the schema already holds procedures.
				if( (bool)this.Properties[ CatalogElementRetrievalOption.StoredProcedures] ||
					!(bool)this.Properties[ CatalogElementRetrievalOption.PackageObjects])
				{
					this.RetrieveAllStoredProcedures( openOracleConnection);
				}
			}
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all existing stored procedure parameter definitions.");
			if( ((fetchFlags & SchemaFetchFlags.Procedures) == SchemaFetchFlags.Procedures))
			{
				this.PopulateAllStoredProcedureParameters( openOracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			if( openOracleConnection != null &&  openOracleConnection.State == ConnectionState.Open)
			{
				openOracleConnection.Close();
			}
			return true;
		}


		#region Class Private Methods
		/// <summary>
		/// Retrieves all sequences in this database into the schema's Sequences list
		/// </summary>
		/// <param name="openOracleConnection">Open connection</param>
		private void RetrieveAllSequences( OracleConnection openOracleConnection)
		{
			OracleCommand cmd = new OracleCommand("SELECT * FROM ALL_SEQUENCES WHERE SEQUENCE_OWNER=:schemaOwner", openOracleConnection);
			cmd.CommandTimeout = DBDriverBase.CommandTimeOut;
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			OracleDataAdapter myAdapter = new OracleDataAdapter(cmd);
			DataTable dataTable = new DataTable();
			OracleDBDriver driver = new OracleDBDriver();
			
			try
			{
				myAdapter.Fill( dataTable);
				for( int i=0;i<dataTable.Rows.Count;i++)
				{
					// create a new sequence.
					IDBSequence dbSequence = new DBSequence();
					dbSequence.TypeDefinition.DBType = (int)OracleDbTypes.Number;
					dbSequence.TypeDefinition.DBTypeAsString = driver.DBType2String( dbSequence.TypeDefinition.DBType);
					dbSequence.TypeDefinition.DBTypeAsNETType = typeof( object);
					// Sequences are typed as Number with length 38 and precision 0. The .NET type
					// is left as object rather than derived.
					dbSequence.TypeDefinition.Length = 38 ;
					dbSequence.TypeDefinition.Precision = 0;
					// The key is the schema owner, a dot and the sequence name. The same key is
					// used when adding the entry to Sequences.
					dbSequence.SequenceName = this._currentSchema.SchemaOwner+"."+dataTable.Rows[i]["SEQUENCE_NAME"].ToString();
					
					_currentSchema.Sequences.Add( dbSequence.SequenceName, dbSequence);
				}
			}
			catch( OracleException ex)
			{
				this.WrapAndThrowOracleException(ex);
			}
			catch( System.Exception ex)
			{
				throw new System.Exception( "Fatal Exception caught in OracleDBDriver::RetrieveAllSequences. Exception: "+ex.Message, ex);
			}

			// now get all synonyms which refer to sequences and add them too.
			cmd.CommandText = "SELECT * FROM ALL_SYNONYMS WHERE TABLE_NAME IN (SELECT SEQUENCE_NAME FROM ALL_SEQUENCES WHERE SEQUENCE_OWNER = ALL_SYNONYMS.TABLE_OWNER AND SEQUENCE_NAME=ALL_SYNONYMS.TABLE_NAME) AND OWNER=:schemaOwner";
			// Clear removes the rows but keeps the columns from the first query. Fill then adds
			// the synonym rows, with their new columns, to the same table.
			dataTable.Clear();
			try
			{
				myAdapter.Fill( dataTable);
				for( int i=0;i<dataTable.Rows.Count;i++)
				{
					// create a new sequence.
					IDBSequence dbSequence = new DBSequence();
					dbSequence.TypeDefinition.DBType = (int)OracleDbTypes.Number;
					dbSequence.TypeDefinition.DBTypeAsString = driver.DBType2String( dbSequence.TypeDefinition.DBType);
					dbSequence.TypeDefinition.DBTypeAsNETType = typeof( object);
					dbSequence.TypeDefinition.Length = 38 ;
					dbSequence.TypeDefinition.Precision = 0;
					// A synonym is registered under the schema owner plus the synonym name, not
					// under the target sequence's name. This way it appears as a sequence of this
					// schema. For example, owner HR and synonym S1 give the name "HR.S1".
					dbSequence.SequenceName = this._currentSchema.SchemaOwner+"."+dataTable.Rows[i]["SYNONYM_NAME"].ToString();
					
					_currentSchema.Sequences.Add( dbSequence.SequenceName, dbSequence);
				}
			}
			catch( OracleException ex)
			{
				this.WrapAndThrowOracleException(ex);
			}
			catch( System.Exception ex)
			{
				throw new System.Exception( "Fatal Exception caught in OracleDBDriver::RetrieveAllSequences. Exception: "+ex.Message, ex);
			}
		}


		/// <summary>
		/// This method will fill the _tables and _views de facto SortedLists with all
		/// Tables and views in the current schema
		/// </summary>
		private void RetrieveAllTablesViews( OracleConnection openOracleConnection)
		{
			SortedList resultsTables = new SortedList();
			if( ((this._fetchFlags & BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables) == BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables))
			{
				string commandString = "SELECT TABLE_NAME FROM ALL_TABLES WHERE OWNER=:schemaOwner";
				OracleCommand command = new OracleCommand( commandString);
				command.CommandTimeout = DBDriverBase.CommandTimeOut;
				command.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
				DataTable dataTable = new DataTable();
				OracleDataAdapter adapter = new OracleDataAdapter( command);
				
				// Set OracleCommand properties
				command.Connection = openOracleConnection;
				command.CommandType = CommandType.Text;

				// now fill the datatable
				adapter.Fill( dataTable);

				for( int i=0;i<dataTable.Rows.Count;i++)
				{	
					try
					{					
						IDBTable newTable = new DBTable();

						// set the info gathered
						newTable.CreationDate = DateTime.Now;
						newTable.TableName = dataTable.Rows[i]["TABLE_NAME"].ToString();
						newTable.ContainingSchema = this._currentSchema;
						// Tables are keyed by name. A duplicate key makes SortedList.Add throw
						// ArgumentException, which ends in the fatal catch below.
						resultsTables.Add( newTable.TableName, newTable);
					}
					catch( System.InvalidCastException invalidCastEx)
					{
						// log cast error
						((DBSchema)this._currentSchema).LogError( invalidCastEx, "Table '"+dataTable.Rows[i]["TABLE_NAME"].ToString()+"' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveSchema");
					}
					catch( OracleException ex)
					{
						this.WrapAndThrowOracleException(ex);
					}
					catch( System.Exception ex)
					{
						throw new System.Exception( "Fatal Exception caught in OracleSchemaRetriever::RetrieveSchema: "+ex.Message, ex);
					}
				}
			}
			else
			{
				// not required, provide a list with the same sorting so we can still execute the next part
				resultsTables = new SortedList(0);
			}
	
			SortedList resultsViews = new SortedList();
			if( ((this._fetchFlags & BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Views) == BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Views))
			{
				string viewCommandString = "SELECT VIEW_NAME FROM ALL_VIEWS WHERE OWNER=:schemaOwner";
				OracleCommand viewCommand = new OracleCommand( viewCommandString);
				viewCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
				viewCommand.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
				DataTable viewDataTable = new DataTable();
				OracleDataAdapter viewAdapter = new OracleDataAdapter( viewCommand);
				
				// Set OracleCommand properties
				viewCommand.Connection = openOracleConnection;
				viewCommand.CommandType = CommandType.Text;
				viewAdapter.Fill( viewDataTable);

				// iterate through the results and create the list
				for( int i=0;i<viewDataTable.Rows.Count;i++)
				{	
					try
					{					
						IDBView newView = new DBView();
						// set the info gathered
						newView.CreationDate = DateTime.Now;
						newView.IsSystemView = false;
						newView.ViewName = viewDataTable.Rows[i]["VIEW_NAME"].ToString();
						newView.ContainingSchema = this._currentSchema;
						resultsViews.Add( newView.ViewName, newView);
					}
					catch( OracleException ex)
					{
						this.WrapAndThrowOracleException(ex);
					}
					catch( System.InvalidCastException invalidCastEx)
					{
						// log cast error
						((DBSchema)this._currentSchema).LogError( invalidCastEx, "View '"+viewDataTable.Rows[i]["VIEW_NAME"].ToString()+"' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveSchema");
					}
					catch( System.Exception ex)
					{
						throw new System.Exception( "Fatal Exception caught in OracleSchemaRetriever::RetrieveSchema: "+ex.Message, ex);
					}
				}
			}
			else
			{
				// not required, provide a list with the same sorting so we can still execute the next part
				resultsViews = new SortedList(0);
			}
			// now assign the result lists to our catalog
			this._currentSchema.Tables = resultsTables;
			this._currentSchema.Views = resultsViews;
		}


		/// <summary>
		/// This method will fill the _synonymTables and _synonymViews SortedList with all
		/// synonyms for all tables and views in the current schema.
		/// </summary>
		private void RetrieveAllTablesViewsSynonyms( OracleConnection openOracleConnection)
		{
			// first reset the lists
			this._synonymTables = new SortedList();
			this._synonymViews = new SortedList();
			this._tableNameToSynonym = new SortedList();
			this._viewNameToSynonym = new SortedList();

			// get all synonyms of tables and views.
			string commandString = "SELECT * FROM ALL_SYNONYMS WHERE TABLE_NAME IN (SELECT TABLE_NAME FROM ALL_TABLES WHERE OWNER=ALL_SYNONYMS.TABLE_OWNER AND TABLE_NAME=ALL_SYNONYMS.TABLE_NAME) AND OWNER=:schemaOwner";
			OracleCommand command = new OracleCommand( commandString);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			command.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			DataTable dataTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter( command);
				
			// Set OracleCommand properties
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;
			adapter.Fill( dataTable);

			// The query above always runs, but its rows are only turned into synonyms when tables
			// are requested.
			if( ((this._fetchFlags & BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables) == BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Tables))
			{
				for( int i=0;i<dataTable.Rows.Count;i++)
				{
					try
					{					
						SynonymDBTable newSynonymTable = new SynonymDBTable();
						IDBTable newTable = new DBTable();
						newSynonymTable.TableObject = newTable;
						// set the info gathered
						newTable.CreationDate = DateTime.Now;
						newTable.TableName = dataTable.Rows[i]["SYNONYM_NAME"].ToString();
						newTable.ContainingSchema = this._currentSchema;
						newSynonymTable.OriginalSchema = dataTable.Rows[i]["TABLE_OWNER"].ToString();
						newSynonymTable.OriginalTableName = dataTable.Rows[i]["TABLE_NAME"].ToString();
						
						// add this synonym to the list, but also add a reference from the table name to the synonym, so we can find
						// it again when we need to set the PK field.
						string tableID = newSynonymTable.OriginalSchema+"."+newSynonymTable.OriginalTableName;
						// Only the first synonym found for a given target table is kept. Later
						// synonyms of the same table are dropped silently, so each target maps to
						// exactly one synonym.
						if(!this._tableNameToSynonym.ContainsKey(tableID))
						{
							// add it
							this._synonymTables.Add( newSynonymTable.TableObject.TableName, newSynonymTable);
							this._tableNameToSynonym.Add( tableID, newSynonymTable);
						}
					}
					catch( System.InvalidCastException invalidCastEx)
					{
						// log cast error
						((DBSchema)this._currentSchema).LogError( invalidCastEx, "Synonym '"+dataTable.Rows[i]["SYNONYM_NAME"].ToString()+"' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms");
					}
					catch( OracleException ex)
					{
						this.WrapAndThrowOracleException(ex);
					}
					catch( System.Exception ex)
					{
						throw new System.Exception( "Fatal Exception caught in OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms: "+ex.Message, ex);
					}
				}
			}
			if( ((this._fetchFlags & BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Views) == BRINENOR.GalbeRa.DBDriverCore.SchemaFetchFlags.Views))
			{
				commandString = "SELECT * FROM ALL_SYNONYMS WHERE TABLE_NAME IN (SELECT VIEW_NAME FROM ALL_VIEWS WHERE OWNER=ALL_SYNONYMS.TABLE_OWNER AND VIEW_NAME=ALL_SYNONYMS.TABLE_NAME) AND OWNER=:schemaOwner";
				// The command still carries the :schemaOwner parameter, so only the text changes.
				// A new DataTable is used because the earlier table already holds the
				// table-synonym rows.
				command.CommandText = commandString;
				dataTable = new DataTable();
				adapter.Fill( dataTable);
				for( int i=0;i<dataTable.Rows.Count;i++)
				{	
					try
					{					
						SynonymDBView newSynonymView = new SynonymDBView();
						IDBView newView = new DBView();
						newSynonymView.ViewObject = newView;
						// set the info gathered
						newView.CreationDate = DateTime.Now;
						newView.IsSystemView = false;
						newView.ViewName = dataTable.Rows[i]["SYNONYM_NAME"].ToString();
						newView.ContainingSchema = this._currentSchema;
						newSynonymView.OriginalSchema = dataTable.Rows[i]["TABLE_OWNER"].ToString();
						newSynonymView.OriginalViewName = dataTable.Rows[i]["TABLE_NAME"].ToString();
						// add this synonym to the list, but also add a reference from the view name to the synonym, so we can find
						// it again when we need to set the PK field.
						string viewID = newSynonymView.OriginalSchema+"."+newSynonymView.OriginalViewName;
						// As with tables, only the first synonym per target view is kept.
						if(!this._viewNameToSynonym.ContainsKey(viewID))
						{
							this._synonymViews.Add( newView.ViewName, newSynonymView);
							this._viewNameToSynonym.Add( viewID, newSynonymView);
						}
					}
					catch( System.InvalidCastException invalidCastEx)
					{
						// log cast error
						((DBSchema)this._currentSchema).LogError( invalidCastEx, "Synonym '"+dataTable.Rows[i]["TABLE_NAME"].ToString()+"' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms");
					}
					catch( OracleException ex)
					{
						this.WrapAndThrowOracleException(ex);
					}
					catch( System.Exception ex)
					{
						throw new System.Exception( "Fatal Exception caught in OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms: "+ex.Message, ex);
					}
				}
			}
		}

		
		#region RetrieveAllStoredProcedures and friend routines
		/// <summary>
		/// Routine to fetch all stored procedures in the database. The source catalog given however is checked
		/// so only objects owned by that which owns that catalog are retrieved.
		/// </summary>
		/// <param name="openOracleConnection">the opened connection to use</param>
		/// <param name="schema">The schema to retrieve the stored procedures for.</param>
		internal void RetrieveAllStoredProcedures( OracleConnection openOracleConnection, IDBSchema schema)
		{
			// This overload lets a caller retrieve procedures for a given schema outside
			// RetrieveSchema. The finally block sets _currentSchema back to null whether or not
			// retrieval fails.
			this._currentSchema = schema;
			try
			{
				this.RetrieveAllStoredProcedures( openOracleConnection);
			}
			finally
			{
				// clear schema
				this._currentSchema = null;
			}
		}


		/// <summary>
		/// This method will fill the current schema's StoredProcedures list with a list of all stored
		/// procedures owned by the schema owner.
		/// </summary>
		private void RetrieveAllStoredProcedures( OracleConnection openOracleConnection)
		{
			// if the  package objects have already been retrieved, we're done as we'll get package procedures too.
			if( this._currentSchema.StoredProcedures.Count > 0)
			{
				return;
			}
			
			// PROCEDURE_NAME is empty for standalone procedures and for the package row itself.
			// OBJECT_NAME then holds the procedure name or the package name.
			string commandString = "SELECT OBJECT_NAME, PROCEDURE_NAME FROM ALL_PROCEDURES WHERE OWNER=:schemaOwner";
			OracleCommand command = new OracleCommand( commandString);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			command.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			DataTable dataTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter( command);
				
			// Set OracleCommand properties
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;

			// retrieve in datatable
			adapter.Fill( dataTable);
			
			// now fill it
			SortedList resultProcs = new SortedList( dataTable.Rows.Count);
			for( int i=0;i<dataTable.Rows.Count;i++)
			{	
				try
				{					
					IDBStoredProcedure newStoredProcedure = new DBStoredProcedure();

					// set the info gathered
					newStoredProcedure.IsSystemStoredProcedure = false;
					newStoredProcedure.IsExternal = false;
					string procName = dataTable.Rows[i]["PROCEDURE_NAME"].ToString();
					string packageName = dataTable.Rows[i]["OBJECT_NAME"].ToString();

					// procedure name is created with packagename and procname, with '.' in between. If the procName is an empty string,
					// the procedure is a 'package internal' procedure with perhaps 0 parameters. So in that case name it packageName only.
					if(procName.Length<=0)
					{
						newStoredProcedure.StoredProcedureName = packageName;
					}
					else
					{
						newStoredProcedure.StoredProcedureName = packageName + "." + procName;
					}
					newStoredProcedure.ContainingSchema = this._currentSchema;

					// some may have the packagename present more than once.
					if(!resultProcs.ContainsKey(newStoredProcedure.StoredProcedureName))
					{
						resultProcs.Add( newStoredProcedure.StoredProcedureName, newStoredProcedure);
					}
				}
				catch( System.InvalidCastException invalidCastEx)
				{
					// log cast error
					((DBSchema)this._currentSchema).LogError( invalidCastEx, "Stored procedure '"+dataTable.Rows[i]["PROCEDURE_NAME"].ToString()+"' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllStoredProcedures");
				}
				catch( OracleException ex)
				{
					this.WrapAndThrowOracleException(ex);
				}
				catch( System.Exception ex)
				{
					throw new System.Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveAllStoredProcedures: "+ex.Message, ex);
				}
			}
			this._currentSchema.StoredProcedures = resultProcs;
		}
		#endregion


		/// <summary>
		/// Populates all _tables SortedList's Tables objects with Fields
		/// </summary>
		private void PopulateAllTableFields( OracleConnection openOracleConnection)
		{
			// construct the query which is used to retrieve all field definitions for a certain table.
			string commandString = "SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT, CHAR_LENGTH FROM ALL_TAB_COLUMNS WHERE OWNER=:schemaOwner AND TABLE_NAME=:tableName ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";
			OracleCommand command = new OracleCommand( commandString);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			command.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			// The table name parameter is created once with size 250, and its value is set before
			// each Fill.
			OracleParameter tableNameParam = new OracleParameter( "tableName", OracleDbType.Varchar2, 250, ParameterDirection.Input, false, 0,0, "", DataRowVersion.Proposed, "");
			command.Parameters.Add( tableNameParam);

			DataTable dataTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter( command);
				
			// Set OracleCommand properties
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;
			OracleDBDriver driver = new OracleDBDriver();
			
			ArrayList invalidTables = new ArrayList();

			// Failing tables are collected and removed after the loop. Removing them inside the
			// loop would shift the indices used by GetByIndex.
			for( int i=0;i<this._currentSchema.Tables.Count;i++)
			{
				IDBTable table = (IDBTable)this._currentSchema.Tables.GetByIndex(i);
				tableNameParam.Value = table.TableName;
				
				// first clear the datatable
				dataTable.Clear();

				// retrieve the records using fill
				try
				{
					adapter.Fill( dataTable);

					SortedList Fields =  new SortedList();
					Hashtable FieldCheckTable = new Hashtable();
					// iterate through the rows
					for( int j=0;j<dataTable.Rows.Count;j++)
					{	
						IDBTableField newTableField = new DBTableField();
						// Set a number of properties through the DBInfo class interface
						newTableField.FieldName = dataTable.Rows[j]["COLUMN_NAME"].ToString();
						// OrdinalPosition is 1-based in row order, and the query orders rows by
						// COLUMN_ID. It is the key of Fields and of PrimaryKeyFields.
						newTableField.OrdinalPosition = j+1;

						// check first if precision set, if so, we can retrieve it. We have to do this first, otherwise the String2DBType method won't work
						if( dataTable.Rows[j]["DATA_PRECISION"].ToString().Length>0)
						{
							newTableField.TypeDefinition.Precision = Convert.ToInt32(dataTable.Rows[j]["DATA_PRECISION"]);
						}
						if( dataTable.Rows[j]["DATA_SCALE"].ToString().Length>0)
						{
							newTableField.TypeDefinition.Scale = Convert.ToInt32(dataTable.Rows[j]["DATA_SCALE"]);
						}
						newTableField.TypeDefinition.DBType = OracleDBDriver.String2DBType(dataTable.Rows[j]["DATA_TYPE"].ToString().TrimEnd(), newTableField.TypeDefinition.Precision);
						
						if( newTableField.TypeDefinition.DBType==(int)OracleDbTypes.UDT)
						{
							// UDT's aren't supported by this driver, skip table
							throw new System.ApplicationException("Table "+table.TableName + " contains a user defined datatype which is not supported by the .NET driver: '"+dataTable.Rows[j]["DATA_TYPE"].ToString()+"'");
						}


						newTableField.TypeDefinition.DBTypeAsString = driver.DBType2String(newTableField.TypeDefinition.DBType);
						newTableField.TypeDefinition.Length = Convert.ToInt32(dataTable.Rows[j]["DATA_LENGTH"]);
						newTableField.TypeDefinition.RequiresInsertValue = driver.DBTypeRequiresInsertValue(newTableField.TypeDefinition.DBType);

						// A Number with no precision is given precision 38 before DBType2NETType
						// runs, so the .NET type is derived from 38 and not from 0.
						if( (newTableField.TypeDefinition.DBType == (int)OracleDbTypes.Number) &&
							(newTableField.TypeDefinition.Precision == 0))
						{
							// set to 38
							newTableField.TypeDefinition.Precision = 38;
						}

						// CHAR_LENGTH replaces the byte length DATA_LENGTH when it is positive.
						// For example, a VARCHAR2(10 CHAR) column with DATA_LENGTH 40 gets Length
						// 10.
						if( (dataTable.Rows[j].ToString().Length>0) &&
							!dataTable.Rows[j].IsNull("CHAR_LENGTH") &&
							(Convert.ToInt32(dataTable.Rows[j]["CHAR_LENGTH"])>0))
						{
							newTableField.TypeDefinition.Length = Convert.ToInt32(dataTable.Rows[j]["CHAR_LENGTH"]);
						}

						newTableField.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType( newTableField.TypeDefinition.DBType, newTableField.TypeDefinition.Precision, newTableField.TypeDefinition.Scale);
						newTableField.IsComputed = false;
						newTableField.IsIdentity = false;
						newTableField.IsRowGUID = false;
						newTableField.IsNullable = (dataTable.Rows[j]["NULLABLE"].ToString().ToUpper(CultureInfo.InvariantCulture)=="Y");
						newTableField.DefaultValue = dataTable.Rows[j]["DATA_DEFAULT"].ToString();
						newTableField.TypeDefinition.UserDefinedTypeCatalog = "";
						newTableField.TypeDefinition.UserDefinedTypeOwner = "";
						newTableField.TypeDefinition.UserDefinedTypeName = "";
						newTableField.IsTimeStamp = false;
						newTableField.ParentTable = table;
						newTableField.IsForeignKey = false;
						newTableField.IsPrimaryKey = false;

						// make sure length for blobs, longs long raws and xmltype fields are set correctly to Int32.MaxValue
						this.SetRealFieldLength( newTableField.TypeDefinition);
						// make sure precision never goes above 38, security measure, happens with funcion based indices.
						if( newTableField.TypeDefinition.Precision>38)
						{
							newTableField.TypeDefinition.Precision = 38;
						}
						
						// add it
						Fields.Add( newTableField.OrdinalPosition, newTableField);
						// Hashtable.Add throws ArgumentException on a repeated column name. That
						// exception ends in the fatal catch, not in the skip-table path.
						FieldCheckTable.Add( newTableField.FieldName, newTableField);
					}
					FieldCheckTable.Clear();

					table.Fields = Fields;
				}
				catch( OracleException ex)
				{
					// WrapAndThrowOracleException throws from inside this catch clause. The
					// sibling ApplicationException catch does not see it, so the exception leaves
					// the method.
					this.WrapAndThrowOracleException(ex);
				}
				catch( System.InvalidCastException invalidCastEx)
				{
					// log lack of info message
					((DBSchema)this._currentSchema).LogError( invalidCastEx, "Table '"+table.TableName+"' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllTableFields");
					invalidTables.Add( table.TableName);
				}
				catch( System.ApplicationException appEx)
				{
					// log lack of info message
					((DBSchema)this._currentSchema).LogError( appEx, "Table '"+table.TableName+"' removed from list due to an internal exception in Field population: "+appEx.Message, "OracleSchemaRetriever::PopulateAllTableFields");
					invalidTables.Add( table.TableName);
				}
				catch( System.Exception ex)
				{
					throw new System.Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllTableFields: "+ex.Message+System.Environment.NewLine+"while processing table "+table.TableName, ex);
				}
			}
			// remove tables which gave an error.
			for( int i=0;i<invalidTables.Count;i++)
			{
				this._currentSchema.Tables.Remove( (string)invalidTables[i]);
			}
			
			// retrieve the primary key fields
			commandString = "SELECT ALL_CONS_COLUMNS.TABLE_NAME, ALL_CONS_COLUMNS.COLUMN_NAME, ALL_CONS_COLUMNS.POSITION FROM "+
							" ALL_CONS_COLUMNS, ALL_CONSTRAINTS WHERE "+
							"ALL_CONS_COLUMNS.CONSTRAINT_NAME = ALL_CONSTRAINTS.CONSTRAINT_NAME AND "+ 
							" ALL_CONS_COLUMNS.OWNER = ALL_CONSTRAINTS.OWNER AND "+
							"ALL_CONSTRAINTS.CONSTRAINT_TYPE='P' AND "+
							"ALL_CONSTRAINTS.OWNER=:schemaOwner "+
							"ORDER BY ALL_CONS_COLUMNS.TABLE_NAME, ALL_CONS_COLUMNS.COLUMN_NAME, ALL_CONS_COLUMNS.POSITION";
			command = new OracleCommand( commandString);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			command.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			dataTable = new DataTable();
			adapter = new OracleDataAdapter( command);
				
			// Set OracleCommand properties
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;

			// now retrieve the PK fields in this datatable
			adapter.Fill( dataTable);
			
			// now iterate through the _tables sortedlist. Each table has a name, find the column names
			// using the tablename inside them
			if( dataTable.Rows.Count>0)
			{
				string currentTableName = string.Empty;
	
				for( int k=0;k<dataTable.Rows.Count;k++)
				{
					currentTableName = dataTable.Rows[k]["TABLE_NAME"].ToString().Trim();
					
					// check if the table exists in the Tables sortedlist
					if( this._currentSchema.Tables.ContainsKey(currentTableName))
					{
						// ok, get the table object. It's the value of the item in the sortedlist
						IDBTable currentTable = (IDBTable)this._currentSchema.Tables[ currentTableName];
						// now locate the field
						string currentPrimaryKeyFieldName = dataTable.Rows[k]["COLUMN_NAME"].ToString().Trim();
						// The column is expected to exist in a table that is still in the list.
						// Its OrdinalPosition becomes the PrimaryKeyFields key.
						IDBTableField currentPrimaryKeyField = currentTable.GetFieldByFieldName( currentPrimaryKeyFieldName);
						currentPrimaryKeyField.IsPrimaryKey = true;
						// add it, if not already present
						if( !currentTable.PrimaryKeyFields.ContainsKey( currentPrimaryKeyField.OrdinalPosition))
						{
							currentTable.PrimaryKeyFields.Add( currentPrimaryKeyField.OrdinalPosition, currentPrimaryKeyField);
						}
					}
				}
			}
		}
		

		/// <summary>
		/// This method will iterate over all tables in the list, and for each table, it will iterate over the found synonyms. 
		/// In a second stage it will retrieve all fields for each synonymed database table and set the _synonymTables list up.
		/// </summary>
		private void PopulateAllSynonymTableFields( OracleConnection openOracleConnection)
		{
			// construct the query which is used to retrieve all field definitions for a certain synonymed table.
			string commandString = "SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT, CHAR_LENGTH FROM ALL_TAB_COLUMNS WHERE OWNER=:schemaOwner AND TABLE_NAME=:tableName ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";
			OracleCommand command = new OracleCommand( commandString);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			OracleParameter schemaOwnerParam = new OracleParameter( "schemaOwner", OracleDbType.Varchar2, 250, ParameterDirection.Input, false, 0,0, "", DataRowVersion.Proposed, "");
			command.Parameters.Add( schemaOwnerParam);
			OracleParameter tableNameParam = new OracleParameter( "tableName", OracleDbType.Varchar2, 250, ParameterDirection.Input, false, 0,0, "", DataRowVersion.Proposed, "");
			command.Parameters.Add( tableNameParam);
			DataTable dataTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter( command);
				
			// Set OracleCommand properties
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;
			OracleDBDriver driver = new OracleDBDriver();
			
			ArrayList invalidTables = new ArrayList();

			for( int i=0;i<this._synonymTables.Count;i++)
			{
				SynonymDBTable synonymTable = (SynonymDBTable)this._synonymTables.GetByIndex(i);
				IDBTable table = synonymTable.TableObject;
				// Columns are read from the synonym's target owner and table, not from the schema
				// owner. That is why the owner parameter is set for each synonym.
				tableNameParam.Value = synonymTable.OriginalTableName;
				schemaOwnerParam.Value = synonymTable.OriginalSchema;
				
				// first clear the datatable
				dataTable.Clear();

				// retrieve the records using fill
				adapter.Fill( dataTable);
				try
				{
					SortedList Fields =  new SortedList();
					Hashtable FieldCheckTable = new Hashtable();
					// iterate through the rows
					for( int j=0;j<dataTable.Rows.Count;j++)
					{	
						IDBTableField newTableField = new DBTableField();
						// Set a number of properties through the DBInfo class interface
						newTableField.FieldName = dataTable.Rows[j]["COLUMN_NAME"].ToString();
						newTableField.OrdinalPosition = j+1;
						
						// check first if precision set, if so, we can retrieve it. We have to do this first, otherwise the String2DBType method won't work
						if( dataTable.Rows[j]["DATA_PRECISION"].ToString().Length>0)
						{
							newTableField.TypeDefinition.Precision = Convert.ToInt32(dataTable.Rows[j]["DATA_PRECISION"]);
						}
						if( dataTable.Rows[j]["DATA_SCALE"].ToString().Length>0)
						{
							newTableField.TypeDefinition.Scale = Convert.ToInt32(dataTable.Rows[j]["DATA_SCALE"]);
						}
						newTableField.TypeDefinition.DBType = OracleDBDriver.String2DBType(dataTable.Rows[j]["DATA_TYPE"].ToString().TrimEnd(), newTableField.TypeDefinition.Precision);

						if( newTableField.TypeDefinition.DBType==(int)OracleDbTypes.UDT)
						{
							// UDT's aren't supported by this driver, skip table
							throw new System.ApplicationException("Table "+synonymTable.OriginalTableName + " contains a user defined datatype which is not supported by the .NET driver: '"+dataTable.Rows[j]["DATA_TYPE"].ToString()+"'");
						}
						
						newTableField.TypeDefinition.DBTypeAsString = driver.DBType2String(newTableField.TypeDefinition.DBType);
						newTableField.TypeDefinition.Length = Convert.ToInt32(dataTable.Rows[j]["DATA_LENGTH"]);
						newTableField.TypeDefinition.RequiresInsertValue = driver.DBTypeRequiresInsertValue(newTableField.TypeDefinition.DBType);

						if( (newTableField.TypeDefinition.DBType == (int)OracleDbTypes.Number) &&
							(newTableField.TypeDefinition.Precision == 0))
						{
							// set to 38
							newTableField.TypeDefinition.Precision = 38;
						}
						
						if( (dataTable.Rows[j].ToString().Length>0) &&
							!dataTable.Rows[j].IsNull("CHAR_LENGTH") &&
							(Convert.ToInt32(dataTable.Rows[j]["CHAR_LENGTH"])>0))
						{
							newTableField.TypeDefinition.Length = Convert.ToInt32(dataTable.Rows[j]["CHAR_LENGTH"]);
						}

						newTableField.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType( newTableField.TypeDefinition.DBType, newTableField.TypeDefinition.Precision, newTableField.TypeDefinition.Scale);
						newTableField.IsComputed = false;
						newTableField.IsIdentity = false;
						newTableField.IsRowGUID = false;
						newTableField.IsNullable = (dataTable.Rows[j]["NULLABLE"].ToString().ToUpper(CultureInfo.InvariantCulture)=="Y");
						newTableField.DefaultValue = dataTable.Rows[j]["DATA_DEFAULT"].ToString();
						newTableField.TypeDefinition.UserDefinedTypeCatalog = "";
						newTableField.TypeDefinition.UserDefinedTypeOwner = "";
						newTableField.TypeDefinition.UserDefinedTypeName = "";
						newTableField.IsTimeStamp = false;
						newTableField.ParentTable = synonymTable.TableObject;
						newTableField.IsForeignKey = false;
						newTableField.IsPrimaryKey = false;

						// make sure length for blobs and longs are set correctly to Int32.MaxValue
						this.SetRealFieldLength( newTableField.TypeDefinition);
						// make sure precision never goes above 38, security measure, happens with funcion based indices.
						if( newTableField.TypeDefinition.Precision>38)
						{
							newTableField.TypeDefinition.Precision = 38;
						}
						
						// add it
						Fields.Add( newTableField.OrdinalPosition, newTableField);
						FieldCheckTable.Add( newTableField.FieldName, newTableField);
					}
					FieldCheckTable.Clear();

					table.Fields = Fields;
				}
				catch( OracleException ex)
				{
					this.WrapAndThrowOracleException(ex);
				}
				catch( System.InvalidCastException invalidCastEx)
				{
					// log lack of info message
					((DBSchema)this._currentSchema).LogError( invalidCastEx, "Synonym '"+synonymTable.TableObject.TableName+"' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllSynonymTableFields");
					invalidTables.Add( synonymTable);
				}
				catch( System.ApplicationException appEx)
				{
					// log lack of info message
					((DBSchema)this._currentSchema).LogError( appEx, "Table '"+synonymTable.TableObject.TableName+"' removed from list due to an internal exception in Field population: "+appEx.Message, "OracleSchemaRetriever::PopulateAllSynonymTableFields");
					invalidTables.Add( synonymTable);
				}
				catch( System.Exception ex)
				{
					throw new System.Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllSynonymTableFields: "+ex.Message, ex);
				}
			}
			// remove tables which gave an error.
			for( int i=0;i<invalidTables.Count;i++)
			{
				// A failing synonym is removed from both the name list and the target lookup, so
				// the PK pass below cannot reach a synonym without fields.
				this._synonymTables.Remove( ((SynonymDBTable)invalidTables[i]).TableObject.TableName);
				this._tableNameToSynonym.Remove( ((SynonymDBTable)invalidTables[i]).OriginalSchema+"."+((SynonymDBTable)invalidTables[i]).OriginalTableName);
			}

			// Now get the PK field definitions
			commandString = "SELECT CC.OWNER, CC.TABLE_NAME, CC.COLUMN_NAME, CC.POSITION "+
							"FROM ALL_CONS_COLUMNS CC, ALL_CONSTRAINTS C "+
							"WHERE CC.CONSTRAINT_NAME = C.CONSTRAINT_NAME AND "+ 
							"CC.OWNER = C.OWNER AND "+ 
							"C.CONSTRAINT_TYPE='P' AND "+
							"EXISTS (SELECT * FROM ALL_SYNONYMS S WHERE OWNER=:schemaOwner AND CC.TABLE_NAME=S.TABLE_NAME AND CC.OWNER = S.TABLE_OWNER) "+
							"ORDER BY CC.TABLE_NAME, CC.COLUMN_NAME";
			command = new OracleCommand( commandString);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			command.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			dataTable = new DataTable();
			adapter = new OracleDataAdapter( command);
				
			// Set OracleCommand properties
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;

			// now retrieve the PK fields in this datatable
			adapter.Fill( dataTable);
			
			// now iterate through the _tables sortedlist. Each table has a name, find the syn pointer using the original tablename inside them
			if( dataTable.Rows.Count>0)
			{
				string spkKey = string.Empty;
	
				for( int k=0;k<dataTable.Rows.Count;k++)
				{
					// The key is built the same way as tableID in RetrieveAllTablesViewsSynonyms.
					// For example, OWNER SCOTT and TABLE_NAME EMP give "SCOTT.EMP".
					spkKey = dataTable.Rows[k]["OWNER"].ToString().Trim()+"."+dataTable.Rows[k]["TABLE_NAME"].ToString().Trim();
					
					// check if the table exists in the _tableNameToSynonym SortedList
					if( this._tableNameToSynonym.ContainsKey(spkKey))
					{
						// ok, get the synonymed table object. It's the value of the item in the sortedlist
						SynonymDBTable synonym = (SynonymDBTable)this._tableNameToSynonym[spkKey];
						IDBTable currentTable = synonym.TableObject;
						// now locate the field
						string currentPrimaryKeyFieldName = dataTable.Rows[k]["COLUMN_NAME"].ToString().Trim();
						IDBTableField currentPrimaryKeyField = currentTable.GetFieldByFieldName( currentPrimaryKeyFieldName);
						currentPrimaryKeyField.IsPrimaryKey = true;
						// add it, if not already present
						if( !currentTable.PrimaryKeyFields.ContainsKey( currentPrimaryKeyField.OrdinalPosition))
						{
							currentTable.PrimaryKeyFields.Add( currentPrimaryKeyField.OrdinalPosition, currentPrimaryKeyField);
						}
					}
				}
			}
		}
	
	
		/// <summary>
		/// Populates all _views SortedList's Views objects with Views
		/// </summary>
		private void PopulateAllViewFields( OracleConnection openOracleConnection)
		{
			// construct the query which is used to retrieve all field definitions for a certain View.
			string commandString = "SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT, CHAR_LENGTH FROM ALL_TAB_COLUMNS WHERE OWNER=:schemaOwner AND TABLE_NAME=:viewName ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";
			OracleCommand command = new OracleCommand( commandString);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			command.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			OracleParameter viewNameParam = new OracleParameter( "viewName", OracleDbType.Varchar2, 250, ParameterDirection.Input, false, 0,0, "", DataRowVersion.Proposed, "");
			command.Parameters.Add( viewNameParam);
			DataTable dataTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter( command);
				
			// Set OracleCommand properties
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;
			OracleDBDriver driver = new OracleDBDriver();
			
			ArrayList invalidViews = new ArrayList();

			// Failing views are collected and removed after the loop, so the indices used by
			// GetByIndex stay valid.
			for( int i=0;i<this._currentSchema.Views.Count;i++)
			{
				IDBView view = (IDBView)this._currentSchema.Views.GetByIndex(i);
				viewNameParam.Value = view.ViewName;
				
				// first clear the datatable
				dataTable.Clear();
				// retrieve the records using fill
				adapter.Fill( dataTable);
				try
				{
					SortedList Fields =  new SortedList();
					// iterate through the rows
					for( int j=0;j<dataTable.Rows.Count;j++)
					{	
						IDBViewField newViewField = new DBViewField();
						// Set a number of properties through the DBInfo class interface
						newViewField.FieldName = dataTable.Rows[j]["COLUMN_NAME"].ToString();
						newViewField.OrdinalPosition = j+1;
						
						// check first if precision set, if so, we can retrieve it. We have to do this first, otherwise the String2DBType method won't work
						if( dataTable.Rows[j]["DATA_PRECISION"].ToString().Length>0)
						{
							newViewField.TypeDefinition.Precision = Convert.ToInt32(dataTable.Rows[j]["DATA_PRECISION"]);
						}
						if( dataTable.Rows[j]["DATA_SCALE"].ToString().Length>0)
						{
							newViewField.TypeDefinition.Scale = Convert.ToInt32(dataTable.Rows[j]["DATA_SCALE"]);
						}
						newViewField.TypeDefinition.DBType = OracleDBDriver.String2DBType(dataTable.Rows[j]["DATA_TYPE"].ToString().TrimEnd(), newViewField.TypeDefinition.Precision);
						if( newViewField.TypeDefinition.DBType==(int)OracleDbTypes.UDT)
						{
							// UDT's aren't supported by this driver, skip view
							throw new System.ApplicationException("View "+view.ViewName + " contains a user defined datatype which is not supported by the .NET driver: '"+dataTable.Rows[j]["DATA_TYPE"].ToString()+"'");
						}
						
						newViewField.TypeDefinition.DBTypeAsString = driver.DBType2String(newViewField.TypeDefinition.DBType);
						newViewField.TypeDefinition.Length = Convert.ToInt32(dataTable.Rows[j]["DATA_LENGTH"]);
						newViewField.TypeDefinition.RequiresInsertValue = driver.DBTypeRequiresInsertValue(newViewField.TypeDefinition.DBType);

						// For views, CHAR_LENGTH is applied before the Number precision default.
						// The two steps touch different properties, so their order does not
						// matter.
						if( (dataTable.Rows[j].ToString().Length>0) &&
							!dataTable.Rows[j].IsNull("CHAR_LENGTH") &&
							(Convert.ToInt32(dataTable.Rows[j]["CHAR_LENGTH"])>0))
						{
							newViewField.TypeDefinition.Length = Convert.ToInt32(dataTable.Rows[j]["CHAR_LENGTH"]);
						}

						if( (newViewField.TypeDefinition.DBType == (int)OracleDbTypes.Number) &&
							(newViewField.TypeDefinition.Precision == 0))
						{
							// set to 38
							newViewField.TypeDefinition.Precision = 38;
						}

						newViewField.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType( newViewField.TypeDefinition.DBType, newViewField.TypeDefinition.Precision, newViewField.TypeDefinition.Scale);
						newViewField.TypeDefinition.UserDefinedTypeCatalog = "";
						newViewField.TypeDefinition.UserDefinedTypeOwner = "";
						newViewField.TypeDefinition.UserDefinedTypeName = "";
						newViewField.ParentView = view;

						// make sure length for blobs and longs are set correctly to Int32.MaxValue
						this.SetRealFieldLength( newViewField.TypeDefinition);

						// make sure precision never goes above 38, security measure, happens with funcion based indices.
						if( newViewField.TypeDefinition.Precision>38)
						{
							newViewField.TypeDefinition.Precision = 38;
						}
						
						// add it
						Fields.Add( newViewField.OrdinalPosition, newViewField);
					}
					// Views only get fields. No primary key pass runs for views or view synonyms.
					view.Fields = Fields;
				}
				catch( OracleException ex)
				{
					this.WrapAndThrowOracleException(ex);
				}
				catch( System.InvalidCastException invalidCastEx)
				{
					// log lack of info message
					((DBSchema)this._currentSchema).LogError( invalidCastEx, "View '"+view.ViewName+"' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllViewFields");
					invalidViews.Add( view.ViewName);
				}
				catch( System.ApplicationException appEx)
				{
					// log lack of info message
					((DBSchema)this._currentSchema).LogError( appEx, "View '"+view.ViewName+"' removed from list due to an internal exception in Field population: "+appEx.Message, "OracleSchemaRetriever::PopulateAllViewFields");
					invalidViews.Add( view.ViewName);
				}
				catch( System.Exception ex)
				{
					throw new System.Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllViewFields: "+ex.Message, ex);
				}
			}
			// remove views which gave an error.
			for( int i=0;i<invalidViews.Count;i++)
			{
				this._currentSchema.Views.Remove( (string)invalidViews[i]);
			}
			
		}


		/// <summary>
		/// This method will iterate over all Views in the _synonymViews list and will retrieve for each view its fields and add it to the list. 
		/// </summary>
		private void PopulateAllSynonymViewFields( OracleConnection openOracleConnection)
		{
			// construct the query which is used to retrieve all field definitions for a certain synonymed view.
			string commandString = "SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT, CHAR_LENGTH FROM ALL_TAB_COLUMNS WHERE OWNER=:schemaOwner AND TABLE_NAME=:viewName ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";
			OracleCommand command = new OracleCommand( commandString);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			OracleParameter schemaOwnerParam = new OracleParameter( "schemaOwner", OracleDbType.Varchar2, 250, ParameterDirection.Input, false, 0,0, "", DataRowVersion.Proposed, "");
			command.Parameters.Add( schemaOwnerParam);
			OracleParameter viewNameParam = new OracleParameter( "viewName", OracleDbType.Varchar2, 250, ParameterDirection.Input, false, 0,0, "", DataRowVersion.Proposed, "");
			command.Parameters.Add( viewNameParam);
			DataTable dataTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter( command);
				
			// Set OracleCommand properties
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;
			OracleDBDriver driver = new OracleDBDriver();
			
			ArrayList invalidViews = new ArrayList();

			for( int i=0;i<this._synonymViews.Count;i++)
			{
				SynonymDBView synonymView = (SynonymDBView)this._synonymViews.GetByIndex(i);
				IDBView view = synonymView.ViewObject;
				// Columns are read from the synonym's target owner and view, so both parameters
				// are set for each synonym.
				viewNameParam.Value = synonymView.OriginalViewName;
				schemaOwnerParam.Value = synonymView.OriginalSchema;
				
				// first clear the datatable
				dataTable.Clear();

				// retrieve the records using fill
				adapter.Fill( dataTable);
				try
				{
					SortedList Fields =  new SortedList();
					// iterate through the rows
					for( int j=0;j<dataTable.Rows.Count;j++)
					{	
						IDBViewField newViewField = new DBViewField();
						// Set a number of properties through the DBInfo class interface
						newViewField.FieldName = dataTable.Rows[j]["COLUMN_NAME"].ToString();
						newViewField.OrdinalPosition = j+1;
						
						// check first if precision set, if so, we can retrieve it. We have to do this first, otherwise the String2DBType method won't work
						if( dataTable.Rows[j]["DATA_PRECISION"].ToString().Length>0)
						{
							newViewField.TypeDefinition.Precision = Convert.ToInt32(dataTable.Rows[j]["DATA_PRECISION"]);
						}
						if( dataTable.Rows[j]["DATA_SCALE"].ToString().Length>0)
						{
							newViewField.TypeDefinition.Scale = Convert.ToInt32(dataTable.Rows[j]["DATA_SCALE"]);
						}
						newViewField.TypeDefinition.DBType = OracleDBDriver.String2DBType(dataTable.Rows[j]["DATA_TYPE"].ToString().TrimEnd(), newViewField.TypeDefinition.Precision);
						
						if( newViewField.TypeDefinition.DBType==(int)OracleDbTypes.UDT)
						{
							// UDT's aren't supported by this driver, skip view
							throw new System.ApplicationException("View "+synonymView.OriginalViewName + " contains a user defined datatype which is not supported by the .NET driver: '"+dataTable.Rows[j]["DATA_TYPE"].ToString()+"'");
						}

						newViewField.TypeDefinition.DBTypeAsString = driver.DBType2String(newViewField.TypeDefinition.DBType);
						newViewField.TypeDefinition.Length = Convert.ToInt32(dataTable.Rows[j]["DATA_LENGTH"]);
						newViewField.TypeDefinition.RequiresInsertValue = driver.DBTypeRequiresInsertValue(newViewField.TypeDefinition.DBType);

						if( (dataTable.Rows[j].ToString().Length>0) &&
							!dataTable.Rows[j].IsNull("CHAR_LENGTH") &&
							(Convert.ToInt32(dataTable.Rows[j]["CHAR_LENGTH"])>0))
						{
							newViewField.TypeDefinition.Length = Convert.ToInt32(dataTable.Rows[j]["CHAR_LENGTH"]);
						}

						if( (newViewField.TypeDefinition.DBType == (int)OracleDbTypes.Number) &&
							(newViewField.TypeDefinition.Precision == 0))
						{
							// set to 38
							newViewField.TypeDefinition.Precision = 38;
						}

						newViewField.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType( newViewField.TypeDefinition.DBType, newViewField.TypeDefinition.Precision, newViewField.TypeDefinition.Scale);
						newViewField.TypeDefinition.UserDefinedTypeCatalog = "";
						newViewField.TypeDefinition.UserDefinedTypeOwner = "";
						newViewField.TypeDefinition.UserDefinedTypeName = "";
						newViewField.ParentView = synonymView.ViewObject;

						// make sure length for blobs and longs are set correctly to Int32.MaxValue
						this.SetRealFieldLength( newViewField.TypeDefinition);
						// make sure precision never goes above 38, security measure, happens with funcion based indices.
						if( newViewField.TypeDefinition.Precision>38)
						{
							newViewField.TypeDefinition.Precision = 38;
						}
						
						// add it
						Fields.Add( newViewField.OrdinalPosition, newViewField);
					}
					view.Fields = Fields;
				}
				catch( OracleException ex)
				{
					this.WrapAndThrowOracleException(ex);
				}
				catch( System.InvalidCastException invalidCastEx)
				{
					// log lack of info message
					((DBSchema)this._currentSchema).LogError( invalidCastEx, "View '"+synonymView.ViewObject.ViewName+"' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllSynonymViewFields");
					invalidViews.Add( synonymView);
				}
				catch( System.ApplicationException appEx)
				{
					// log lack of info message
					((DBSchema)this._currentSchema).LogError( appEx, "View '"+synonymView.ViewObject.ViewName+"' removed from list due to an internal exception in Field population: "+appEx.Message, "OracleSchemaRetriever::PopulateAllSynonymViewFields");
					invalidViews.Add( synonymView);
				}
				catch( System.Exception ex)
				{
					throw new System.Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllSynonymViewFields: "+ex.Message, ex);
				}
			}
			// remove views which gave an error.
			for( int i=0;i<invalidViews.Count;i++)
			{
				// A failing synonym view is removed from both the name list and the target lookup.
				this._synonymViews.Remove( ((SynonymDBView)invalidViews[i]).ViewObject.ViewName);
				this._viewNameToSynonym.Remove( ((SynonymDBView)invalidViews[i]).OriginalSchema+"."+((SynonymDBView)invalidViews[i]).OriginalViewName);
			}
		}


		/// <summary>
		/// Populates all stored procedures in _storedProcedures for their stored procedure parameters
		/// </summary>
		private void PopulateAllStoredProcedureParameters( OracleConnection openOracleConnection)
		{
			// no storedprocs, no params.
			if( this._currentSchema.StoredProcedures.Count<=0)
			{
				return;
			}
			
			// DATA_LEVEL = 0 keeps only top-level arguments, because Oracle lists the attributes
			// of composite argument types at deeper levels. The ORDER BY is what the
			// change-of-procedure detection in the loop relies on.
			string commandString = "SELECT OBJECT_NAME AS PROC_NAME, PACKAGE_NAME, ARGUMENT_NAME, POSITION, DATA_TYPE, IN_OUT, DATA_LENGTH, DATA_PRECISION, DATA_SCALE "+
									"FROM ALL_ARGUMENTS WHERE OWNER=:schemaOwner AND DATA_LEVEL =0 ORDER BY PACKAGE_NAME, OBJECT_NAME, POSITION";
			OracleCommand command = new OracleCommand( commandString);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			command.Parameters.Add( new OracleParameter( "schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			DataTable dataTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter( command);
				
			// Set OracleCommand properties
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;

			// retrieve in datatable
			adapter.Fill( dataTable);

			// now construct the parameters. Parameters are in random order, however are ordered per sproc. First find sproc, than create param
			OracleDBDriver driver = new OracleDBDriver();
			ArrayList invalidSPs = new ArrayList();

			string currentProcName = string.Empty;
			string oldProcName = string.Empty;
			string packageName = string.Empty;
			string parsedProcNames = string.Empty;
			IDBStoredProcedure currentSP = null;
			for( int i=0;i<dataTable.Rows.Count;i++)
			{
				// The previous row's qualified name is carried over, so a change of procedure is
				// detected by comparing it with this row's name. This works because the query
				// orders rows by package, object and position, which keeps all arguments of one
				// procedure together.
				oldProcName = parsedProcNames;
				// The direct string cast assumes PROC_NAME is never DBNull. PACKAGE_NAME is read
				// through ToString instead, so for a standalone procedure it becomes an empty
				// string.
				currentProcName = (string)dataTable.Rows[i]["PROC_NAME"];
				packageName = dataTable.Rows[i]["PACKAGE_NAME"].ToString();
				parsedProcNames = currentProcName;
				if(packageName.Length>0)
				{
					parsedProcNames = packageName + "." + currentProcName;
				}

				// overloaded package procs are very bad! We won't add the params, which are different for each overloaded proc, to the
				// proc. These parameters are a mess.
				if(this._currentSchema.StoredProcedures.ContainsKey(parsedProcNames))
				{
					// The procedure object is looked up, and its resultset count reset, only on
					// the first argument row of each procedure. The following rows of the same
					// procedure reuse currentSP, so ref cursor counts add up per procedure instead
					// of being reset on every row.
					if(oldProcName != parsedProcNames)
					{
						currentSP = (IDBStoredProcedure)this._currentSchema.StoredProcedures[parsedProcNames];
						// reset resultset count.
						currentSP.AmountResultsets = 0;
					}

					// found stored procedure, set up parameters
					IDBStoredProcedureParameter newParameter = new DBStoredProcedureParameter();
					try
					{
						// Set a number of properties through the DBInfo class interface
						string paramName = dataTable.Rows[i]["ARGUMENT_NAME"].ToString();
						if( paramName.Length > 0)
						{
							newParameter.ParameterName = paramName;
						}
						else
						{
							// Oracle reports a function's return value as an argument with no
							// name. It is given the name RETURN_VALUE so that every parameter has
							// a name.
							newParameter.ParameterName = "RETURN_VALUE";
						}
						newParameter.OrdinalPosition = Convert.ToInt32(dataTable.Rows[i]["POSITION"]);
						string dataTypeString = dataTable.Rows[i]["DATA_TYPE"].ToString().TrimEnd();
						// A row without a data type is not treated as a parameter. The continue
						// skips it, so it gets no direction, no parent and no entry in the list.
						if( dataTypeString.Length>0)
						{
							// there is a data type, so it's not a returning procedure: we can set the length and type
							if( dataTable.Rows[i]["DATA_PRECISION"].ToString().Length>0)
							{
								newParameter.TypeDefinition.Precision = Convert.ToInt32(dataTable.Rows[i]["DATA_PRECISION"]);
							}
							newParameter.TypeDefinition.DBType = OracleDBDriver.String2DBType(dataTypeString, newParameter.TypeDefinition.Precision);

							if( newParameter.TypeDefinition.DBType==(int)OracleDbTypes.UDT)
							{
                                // UDT parameters cannot be supported at the moment, as they have to be bindable. UDT parameters are therefore
                                // treated as errors.
								throw new System.ArgumentOutOfRangeException(newParameter.ParameterName, dataTable.Rows[i]["DATA_TYPE"].ToString(), "Parameter's type is seen as a UDT and therefore not supported.");
							}
							newParameter.TypeDefinition.DBTypeAsString = driver.DBType2String(newParameter.TypeDefinition.DBType);
							if( dataTable.Rows[i]["DATA_SCALE"].ToString().Length>0)
							{
								newParameter.TypeDefinition.Scale = Convert.ToInt32(dataTable.Rows[i]["DATA_SCALE"]);
								// A negative scale is stored as its absolute value. For example, a
								// scale of -2 becomes 2.
								if(newParameter.TypeDefinition.Scale<0)
								{
									// invert it: Oracle assumes
									newParameter.TypeDefinition.Scale = -newParameter.TypeDefinition.Scale;
								}
							}
							if( dataTable.Rows[i]["DATA_LENGTH"].ToString().Length>0)
							{
								// since float's and number's length aren't read from the db, but from the precision, set the length to the precision
								// for floats and numbers if precision == 0. Do this here, and not in string2dbtype because not all usages of that
								// method have a precision argument.
								if(newParameter.TypeDefinition.DBType == (int)OracleDbTypes.Number)
								{
									if(newParameter.TypeDefinition.Precision == 0)
									{
										newParameter.TypeDefinition.Precision = Convert.ToInt32(dataTable.Rows[i]["DATA_LENGTH"]);
									}
								}
								else
								{
									newParameter.TypeDefinition.Length = Convert.ToInt32(dataTable.Rows[i]["DATA_LENGTH"]);
								}
							}

							// for dbtypes for which a length/precision are mandatory, set them.
							switch(newParameter.TypeDefinition.DBType)
							{
								case (int)OracleDbTypes.Char:
									if(newParameter.TypeDefinition.Length <= 0)
									{
										newParameter.TypeDefinition.Length = 2000;		// char lengths might not always be present
									}
									break;
								case (int)OracleDbTypes.NChar:
								case (int)OracleDbTypes.NVarChar2:
								case (int)OracleDbTypes.VarChar:
								case (int)OracleDbTypes.VarChar2:
									if(newParameter.TypeDefinition.Length <= 0)
									{
										newParameter.TypeDefinition.Length = 4000;		// char lengths might not always be present
									}
									break;
								case (int)OracleDbTypes.Date:
									if(newParameter.TypeDefinition.Precision <= 0)
									{
										newParameter.TypeDefinition.Precision = 19;
									}
									break;
								case (int)OracleDbTypes.Number:
									if(newParameter.TypeDefinition.Precision == 0)
									{
										newParameter.TypeDefinition.Precision = 38;
									}
									break;
								case (int)OracleDbTypes.Float:
									if(newParameter.TypeDefinition.Precision <= 0)
									{
										newParameter.TypeDefinition.Precision = 15;
									}
									break;
							}

							this.SetRealFieldLength( newParameter.TypeDefinition);
							newParameter.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType( newParameter.TypeDefinition.DBType, newParameter.TypeDefinition.Precision, newParameter.TypeDefinition.Scale);
							newParameter.TypeDefinition.UserDefinedTypeCatalog = "";
							newParameter.TypeDefinition.UserDefinedTypeOwner = "";
							newParameter.TypeDefinition.UserDefinedTypeName = "";
						}
						else
						{
							// data type not available: this row doesn't describe a usable parameter, so it's skipped.
							continue;
						}

						// set direction
						switch( (string)dataTable.Rows[i]["IN_OUT"])
						{
							case "IN":
								newParameter.Direction = StoredProcedureParameterDirection.InputParameter;
								break;
							case "OUT":
								// An OUT argument at position 0 is the function's return value.
								// OUT arguments at any other position are ordinary output
								// parameters.
								if(newParameter.OrdinalPosition == 0)
								{
									newParameter.Direction = StoredProcedureParameterDirection.ReturnValue;
								}
								else
								{
									newParameter.Direction = StoredProcedureParameterDirection.OutputParameter;
								}
								break;
							case "IN/OUT":
								newParameter.Direction = StoredProcedureParameterDirection.InputOutputParameter;
								break;
							// Any IN_OUT value not matched above is treated as input/output.
							default:
								newParameter.Direction = StoredProcedureParameterDirection.InputOutputParameter;
								break;
						}
						newParameter.ParentStoredProcedure = currentSP;

						// With Oracle, we should check the precision. Out of the description: "precision can be no larger than 38.", so we check here
						// to make sure we won't blow it all up with huge values
						if(newParameter.TypeDefinition.Precision>38)
						{
							newParameter.TypeDefinition.Precision = 38;
						}

						// the data type of a resultset is ref cursor: OracleDbType.RefCursor, so check if the param type is a refcursor: if so, it's
						// a resultset and we have to count it.
						if(newParameter.TypeDefinition.DBType == (int)OracleDbTypes.RefCursor)
						{
							currentSP.AmountResultsets++;
							newParameter.IsResultsetParameter = true;
						}

						// fill in length of datatype.
						this.SetRealFieldLength(newParameter.TypeDefinition);

						// Overloaded package procedures share one qualified name, so their
						// arguments map to the same OrdinalPosition keys. Only the first argument
						// seen at each position is kept, and each later one is logged and skipped.
						if(!currentSP.Parameters.Contains(newParameter.OrdinalPosition))
						{
							// add it to the list by ordinal position. The position the list adds it with is the same as the ordinal position, so
							// faster access afterwards.
							currentSP.Parameters.Add( newParameter.OrdinalPosition, newParameter);
						}
						else
						{
							// skip the param, it's probably because we've added more than one proc with the same name, but different parameters
							((DBSchema)this._currentSchema).LogError( null,  "Parameter '"+newParameter.ParameterName+"' at position "+newParameter.OrdinalPosition+" is already present in stored procedure '"+currentSP.StoredProcedureName+"', probably due to overload in package (not supported). Skipped", "OracleSchemaRetriever::PopulateAllStoredProcedureParameters");
						}
					}
					catch( OracleException ex)
					{
						// WrapAndThrowOracleException throws from inside this catch clause. The
						// sibling catch clauses therefore never see that exception, and it leaves
						// the method.
						this.WrapAndThrowOracleException(ex);
					}
					catch( System.ArgumentOutOfRangeException invalidParamTypeEx)
					{
						((DBSchema)this._currentSchema).LogError( invalidParamTypeEx, "Stored procedure '"+parsedProcNames+"' removed from list due to a parameter that has an invalid type.", "OracleSchemaRetriever::PopulateAllStoredProcedureParameters");
						// stored procedure is invalid: remove it from the list
						invalidSPs.Add( currentSP.StoredProcedureName);
					}
					catch( System.InvalidCastException invalidCastEx)
					{
						// log lack of info message
						((DBSchema)this._currentSchema).LogError( invalidCastEx, "Stored procedure '"+parsedProcNames+"' removed from list due to cast exception in Parameter population.", "OracleSchemaRetriever::PopulateAllStoredProcedureParameters");
						invalidSPs.Add( currentSP.StoredProcedureName);
					}
					catch( System.Exception ex)
					{
						throw new System.Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllStoredProcedureParameters: "+ex.Message, ex);
					}
				}
			}
			
			// remove SP's which have errors. We don't have to convert the indices in the string, they're already in the proper format for the list.
			for( int i=0;i<invalidSPs.Count;i++)
			{
				this._currentSchema.StoredProcedures.Remove((string)invalidSPs[i]);
			}
		}
		#endregion


		#region Class Private Helpers
		/// <summary>
		/// Sets the length of a data type to Int32.MaxValue if the type is an Oracle Blob, Clob, NClob, Long, LongRaw, Raw or XmlType type. 
		/// </summary>
		/// <param name="typeDefinition">The type definition to adjust</param>
		private void SetRealFieldLength( IDBTypeDefinition typeDefinition)
		{
			// check if the DBType is a blob or long. If so, length is set to Int32.MaxValue, to indicate that an unlimited
			// amount of storage is available for this field
			switch( (OracleDbTypes)typeDefinition.DBType)
			{
				case OracleDbTypes.Blob:
				case OracleDbTypes.Clob:
				case OracleDbTypes.Long:
				case OracleDbTypes.LongRaw:
				case OracleDbTypes.NClob:
				case OracleDbTypes.Raw:
				case OracleDbTypes.XmlType:
					// Int32.MaxValue marks these types as having no fixed size limit. Callers run
					// this after setting Length, so it overrides DATA_LENGTH and CHAR_LENGTH.
					typeDefinition.Length = System.Int32.MaxValue;
					break;
				default:
					// do nothing
					break;
			}
		}

		
		/// <summary>
		/// Wraps an Oracle Exception into a .NET exception. It fills a stringbuilder with information about the
		/// exception like it is issued by the Oracle Client Provider and will embed that in the exception object 
		/// </summary>
		/// <param name="ex">The exception caught</param>
		private void WrapAndThrowOracleException( OracleException ex)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for( int i=0;i<ex.Errors.Count;i++)
			{
				// Each error in the collection adds three lines: its message, its Oracle error
				// number and its source.
				sb.AppendFormat("Error message: {0}{1}Oracle error: {2}{1}Provider used: {3}{1}",
								ex.Errors[i].Message,
								System.Environment.NewLine,
								ex.Errors[i].Number.ToString(),
								ex.Errors[i].Source);
			}

			// The original OracleException is kept as the inner exception.
			throw new System.ApplicationException( sb.ToString(), ex);
		}
		#endregion

		#region Class Property Definitions
		/// <summary>
		/// Read-only property for retrieving the Synonym tables. There is no SynonymTables property in the main Interface;
		/// add it in the application that uses these methods and cast to this driver if you need the SynonymTables. 
		/// </summary>
		public SortedList SynonymTables
		{
			get
			{
				// Before any retrieval runs, this returns an empty list instead of null.
				if( this._synonymTables==null)
				{
					this._synonymTables = new SortedList();
				}
				return this._synonymTables;
			}
		}


		/// <summary>
		/// Read-only property for retrieving the Synonym views. There is no SynonymViews property in the main Interface;
		/// add it in the application that uses these methods and cast to this driver if you need the SynonymViews. 
		/// </summary>
		public SortedList SynonymViews
		{
			get
			{
				if( this._synonymViews==null)
				{
					this._synonymViews = new SortedList();
				}
				return this._synonymViews;
			}
		}


		/// <summary>
		///  Read-only property for retrieving the TableNameToSynonym list which allows to look up a synonym using its
		///  OriginalSchema.OriginalTableName as lookup key.
		/// </summary>
		public SortedList TableNameToSynonym
		{
			// This is null until the synonym step of RetrieveSchema has run.
			get { return this._tableNameToSynonym; }
		}


		/// <summary>
		///  Read-only property for retrieving the ViewNameToSynonym list which allows to look up a synonym using its
		///  OriginalSchema.OriginalViewName as lookup key.
		/// </summary>
		public SortedList ViewNameToSynonym
		{
			// This is null until the synonym step of RetrieveSchema has run.
			get { return this._viewNameToSynonym; }
		}
		#endregion
	}
}
