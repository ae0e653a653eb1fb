using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Globalization;

using Oracle.DataAccess.Client;

using SD.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle10g
{
	/// <summary>
	/// Oracle Schema Retriever Class. This class is used by the DBDriver components to retrieve
	/// a schema from an Oracle database. This class internally uses ODP.NET.
	/// In short, it retrieves Tables, views, table fields, view fields, 
	/// Stored procedures and existing stored procedures which are used to call stored procedures
	/// in Oracle. Synonyms have no place in the relational model and aren't retrieved.
	/// </summary>
	public class OracleSchemaRetriever
	{
		#region Class Member Declarations
		/// <summary>
		/// This is set by RetrieveSchema and read by every retrieval step. All queries filter on
		/// its SchemaOwner.
		/// </summary>
		private DBSchema _currentSchema;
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
		public bool RetrieveSchema( string connectionString, DBSchema schemaToRetrieve, SchemaFetchFlags fetchFlags)
		{
			this._currentSchema = schemaToRetrieve;
			this._fetchFlags = fetchFlags;
			OracleConnection openOracleConnection = new OracleConnection( connectionString);
			openOracleConnection.Open();

			// Six sub-tasks are announced, one for each start/completed pair below. Every pair
			// runs even when the fetch flags skip its work, so the progress count always reaches
			// six.
			this.SubTaskProgressInitHandler( 6);

			this.SubTaskProgressTaskStartHandler( "Retrieve all sequences.");
			if( ((fetchFlags & SchemaFetchFlags.Tables) == SchemaFetchFlags.Tables))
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
			if( ((fetchFlags & SchemaFetchFlags.Tables) == SchemaFetchFlags.Tables))
			{
				this.PopulateAllTableFields( openOracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all view field definitions.");
			// Now get all Oracle View definitions of all Oracle Views and store the result in the ViewFields of the different views
			if( ((fetchFlags & SchemaFetchFlags.Views) == SchemaFetchFlags.Views))
			{
				this.PopulateAllViewFields( openOracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler( "Retrieve all existing stored procedure definitions.");
			if( ((this._fetchFlags & SchemaFetchFlags.Procedures) == SchemaFetchFlags.Procedures))
			{
				// RetrieveAllStoredProcedures returns early if the schema already holds procedures.
				this.RetrieveAllStoredProcedures( openOracleConnection);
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


		/// <summary>
		/// Retrieves the names of the elements of the schema specified into it: its sequences, tables, views and stored procedures, without 
		/// their fields and parameters.
		/// </summary>
		/// <param name="connectionString">Connectionstring to use</param>
		/// <param name="schemaToRetrieve">the schema to fill with the elements, whose owner is the schema's name</param>
		public void RetrieveSchemaElementNames( string connectionString, DBSchema schemaToRetrieve)
		{
			this._currentSchema = schemaToRetrieve;
			this._fetchFlags = SchemaFetchFlags.Tables | SchemaFetchFlags.Views | SchemaFetchFlags.Procedures;
			using(OracleConnection openOracleConnection = new OracleConnection( connectionString))
			{
				openOracleConnection.Open();
				this.RetrieveAllSequences( openOracleConnection);
				this.RetrieveAllTablesViews( openOracleConnection);
				this.RetrieveAllStoredProcedures( openOracleConnection);
			}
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
			
			try
			{
				myAdapter.Fill( dataTable);
				for( int i=0;i<dataTable.Rows.Count;i++)
				{
					// create a new sequence. Its full name is the schema owner, a dot and the sequence name.
					DBSequence dbSequence = new DBSequence( this._currentSchema, dataTable.Rows[i]["SEQUENCE_NAME"].ToString());
					
					_currentSchema.Sequences.Add( dbSequence);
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
		/// This method will fill the Tables and Views lists of the current schema with all
		/// Tables and views in the current schema
		/// </summary>
		private void RetrieveAllTablesViews( OracleConnection openOracleConnection)
		{
			List<DBTable> resultsTables = new List<DBTable>();
			if( ((this._fetchFlags & SchemaFetchFlags.Tables) == SchemaFetchFlags.Tables))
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
						// set the info gathered
						DBTable newTable = new DBTable( dataTable.Rows[i]["TABLE_NAME"].ToString());
						resultsTables.Add( newTable);
					}
					catch( System.InvalidCastException invalidCastEx)
					{
						// log cast error
						this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::RetrieveSchema", "Table '"+dataTable.Rows[i]["TABLE_NAME"].ToString()+"' skipped due to cast exception.", false));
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
				// not required, provide an empty list so we can still execute the next part
				resultsTables = new List<DBTable>(0);
			}
	
			List<DBView> resultsViews = new List<DBView>();
			if( ((this._fetchFlags & SchemaFetchFlags.Views) == SchemaFetchFlags.Views))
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
						// set the info gathered
						DBView newView = new DBView( viewDataTable.Rows[i]["VIEW_NAME"].ToString());
						resultsViews.Add( newView);
					}
					catch( OracleException ex)
					{
						this.WrapAndThrowOracleException(ex);
					}
					catch( System.InvalidCastException invalidCastEx)
					{
						// log cast error
						this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::RetrieveSchema", "View '"+viewDataTable.Rows[i]["VIEW_NAME"].ToString()+"' skipped due to cast exception.", false));
					}
					catch( System.Exception ex)
					{
						throw new System.Exception( "Fatal Exception caught in OracleSchemaRetriever::RetrieveSchema: "+ex.Message, ex);
					}
				}
			}
			else
			{
				// not required, provide an empty list so we can still execute the next part
				resultsViews = new List<DBView>(0);
			}
			// now add the results to our schema
			foreach( DBTable table in resultsTables)
			{
				this._currentSchema.Tables.Add( table);
			}
			foreach( DBView view in resultsViews)
			{
				this._currentSchema.Views.Add( view);
			}
		}


		#region RetrieveAllStoredProcedures and friend routines
		/// <summary>
		/// Routine to fetch all stored procedures in the database. The source catalog given however is checked
		/// so only objects owned by that which owns that catalog are retrieved.
		/// </summary>
		/// <param name="openOracleConnection">the opened connection to use</param>
		/// <param name="schema">The schema to retrieve the stored procedures for.</param>
		internal void RetrieveAllStoredProcedures( OracleConnection openOracleConnection, DBSchema schema)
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
					// set the info gathered
					string procName = dataTable.Rows[i]["PROCEDURE_NAME"].ToString();
					string packageName = dataTable.Rows[i]["OBJECT_NAME"].ToString();

					// procedure name is created with packagename and procname, with '.' in between. If the procName is an empty string,
					// the procedure is a 'package internal' procedure with perhaps 0 parameters. So in that case name it packageName only.
					string storedProcedureName;
					if(procName.Length<=0)
					{
						storedProcedureName = packageName;
					}
					else
					{
						storedProcedureName = packageName + "." + procName;
					}

					// some may have the packagename present more than once.
					if(!resultProcs.ContainsKey(storedProcedureName))
					{
						resultProcs.Add( storedProcedureName, new DBStoredProcedure( storedProcedureName));
					}
				}
				catch( System.InvalidCastException invalidCastEx)
				{
					// log cast error
					this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::RetrieveAllStoredProcedures", "Stored procedure '"+dataTable.Rows[i]["PROCEDURE_NAME"].ToString()+"' skipped due to cast exception.", false));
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
			foreach( DBStoredProcedure storedProcedure in resultProcs.Values)
			{
				this._currentSchema.StoredProcedures.Add( storedProcedure);
			}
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
				DBTable table = this._currentSchema.Tables[i];
				tableNameParam.Value = table.Name;
				
				// first clear the datatable
				dataTable.Clear();

				// retrieve the records using fill
				try
				{
					adapter.Fill( dataTable);

					List<DBTableField> Fields =  new List<DBTableField>();
					Hashtable FieldCheckTable = new Hashtable();
					// iterate through the rows
					for( int j=0;j<dataTable.Rows.Count;j++)
					{	
						DBTableField newTableField = new DBTableField( dataTable.Rows[j]["COLUMN_NAME"].ToString(), new DBTypeDefinition());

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
						
						if( newTableField.TypeDefinition.DBType==(int)OracleDbTypes.NotSupportedUserDefinedType)
						{
							// UDT's aren't supported by this driver, skip table
							throw new System.ApplicationException("Table "+table.Name + " contains a user defined datatype which is not supported by the .NET driver: '"+dataTable.Rows[j]["DATA_TYPE"].ToString()+"'");
						}


						newTableField.TypeDefinition.DBTypeAsString = driver.ConvertDBTypeToString(newTableField.TypeDefinition.DBType);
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
						// Not computed, no identity. OrdinalPosition is 1-based in row order, and the query
						// orders rows by COLUMN_ID.
						newTableField.SetInitialValues( (dataTable.Rows[j]["NULLABLE"].ToString().ToUpper(CultureInfo.InvariantCulture)=="Y"), false, false, j+1);
						newTableField.DefaultValue = dataTable.Rows[j]["DATA_DEFAULT"].ToString();
						newTableField.TypeDefinition.UserDefinedTypeCatalog = "";
						newTableField.TypeDefinition.UserDefinedTypeOwner = "";
						newTableField.TypeDefinition.UserDefinedTypeName = "";

						// make sure length for blobs, longs long raws and xmltype fields are set correctly to Int32.MaxValue
						this.SetRealFieldLength( newTableField.TypeDefinition);
						// make sure precision never goes above 38, security measure, happens with funcion based indices.
						if( newTableField.TypeDefinition.Precision>38)
						{
							newTableField.TypeDefinition.Precision = 38;
						}
						
						// add it
						Fields.Add( newTableField);
						// Hashtable.Add throws ArgumentException on a repeated column name. That
						// exception ends in the fatal catch, not in the skip-table path.
						FieldCheckTable.Add( newTableField.FieldName, newTableField);
					}
					FieldCheckTable.Clear();

					foreach( DBTableField field in Fields)
					{
						table.Fields.Add( field);
					}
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
					this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::PopulateAllTableFields", "Table '"+table.Name+"' removed from list due to cast exception in Field population.", false));
					invalidTables.Add( table);
				}
				catch( System.ApplicationException appEx)
				{
					// log lack of info message
					this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::PopulateAllTableFields", "Table '"+table.Name+"' removed from list due to an internal exception in Field population: "+appEx.Message, false));
					invalidTables.Add( table);
				}
				catch( System.Exception ex)
				{
					throw new System.Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllTableFields: "+ex.Message+System.Environment.NewLine+"while processing table "+table.Name, ex);
				}
			}
			// remove tables which gave an error.
			for( int i=0;i<invalidTables.Count;i++)
			{
				this._currentSchema.Tables.Remove( (DBTable)invalidTables[i]);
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
					if( this._currentSchema.FindTableByName(currentTableName) != null)
					{
						// ok, get the table object.
						DBTable currentTable = this._currentSchema.FindTableByName( currentTableName);
						// now locate the field
						string currentPrimaryKeyFieldName = dataTable.Rows[k]["COLUMN_NAME"].ToString().Trim();
						// The column is expected to exist in a table that is still in the list.
						// The primary key fields are kept in the order of their OrdinalPosition.
						DBTableField currentPrimaryKeyField = (DBTableField)currentTable.FindFieldByName( currentPrimaryKeyFieldName);
						// add it, if not already present
						currentTable.SetPkFields( currentTable.PrimaryKeyFields.Concat( new[] { currentPrimaryKeyField }).OrderBy( f => f.OrdinalPosition).ToList());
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
				DBView view = this._currentSchema.Views[i];
				viewNameParam.Value = view.Name;
				
				// first clear the datatable
				dataTable.Clear();
				// retrieve the records using fill
				adapter.Fill( dataTable);
				try
				{
					List<DBViewField> Fields =  new List<DBViewField>();
					// iterate through the rows
					for( int j=0;j<dataTable.Rows.Count;j++)
					{	
						DBViewField newViewField = new DBViewField( dataTable.Rows[j]["COLUMN_NAME"].ToString(), new DBTypeDefinition(),
											(dataTable.Rows[j]["NULLABLE"].ToString().ToUpper(CultureInfo.InvariantCulture)=="Y"), j+1);
						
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
						if( newViewField.TypeDefinition.DBType==(int)OracleDbTypes.NotSupportedUserDefinedType)
						{
							// UDT's aren't supported by this driver, skip view
							throw new System.ApplicationException("View "+view.Name + " contains a user defined datatype which is not supported by the .NET driver: '"+dataTable.Rows[j]["DATA_TYPE"].ToString()+"'");
						}
						
						newViewField.TypeDefinition.DBTypeAsString = driver.ConvertDBTypeToString(newViewField.TypeDefinition.DBType);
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

						// make sure length for blobs and longs are set correctly to Int32.MaxValue
						this.SetRealFieldLength( newViewField.TypeDefinition);

						// make sure precision never goes above 38, security measure, happens with funcion based indices.
						if( newViewField.TypeDefinition.Precision>38)
						{
							newViewField.TypeDefinition.Precision = 38;
						}
						
						// add it
						Fields.Add( newViewField);
					}
					// Views only get fields. No primary key pass runs for views.
					foreach( DBViewField field in Fields)
					{
						view.Fields.Add( field);
					}
				}
				catch( OracleException ex)
				{
					this.WrapAndThrowOracleException(ex);
				}
				catch( System.InvalidCastException invalidCastEx)
				{
					// log lack of info message
					this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::PopulateAllViewFields", "View '"+view.Name+"' removed from list due to cast exception in Field population.", false));
					invalidViews.Add( view);
				}
				catch( System.ApplicationException appEx)
				{
					// log lack of info message
					this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::PopulateAllViewFields", "View '"+view.Name+"' removed from list due to an internal exception in Field population: "+appEx.Message, false));
					invalidViews.Add( view);
				}
				catch( System.Exception ex)
				{
					throw new System.Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllViewFields: "+ex.Message, ex);
				}
			}
			// remove views which gave an error.
			for( int i=0;i<invalidViews.Count;i++)
			{
				this._currentSchema.Views.Remove( (DBView)invalidViews[i]);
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
			DBStoredProcedure currentSP = null;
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
				if(this._currentSchema.FindStoredProcedureByName(parsedProcNames) != null)
				{
					// The procedure object is looked up, and its resultset count reset, only on
					// the first argument row of each procedure. The following rows of the same
					// procedure reuse currentSP, so ref cursor counts add up per procedure instead
					// of being reset on every row.
					if(oldProcName != parsedProcNames)
					{
						currentSP = this._currentSchema.FindStoredProcedureByName(parsedProcNames);
						// reset resultset count.
						currentSP.NumberOfResultsets = 0;
					}

					// found stored procedure, set up parameters
					// the parameter is created from these once they're all known.
					DBStoredProcedureParameter newParameter = null;
					string parameterName;
					int ordinalPosition;
					DBTypeDefinition typeDefinition = new DBTypeDefinition();
					ParameterDirection direction;
					try
					{
						// Set a number of properties through the DBInfo class interface
						string paramName = dataTable.Rows[i]["ARGUMENT_NAME"].ToString();
						if( paramName.Length > 0)
						{
							parameterName = paramName;
						}
						else
						{
							// Oracle reports a function's return value as an argument with no
							// name. It is given the name RETURN_VALUE so that every parameter has
							// a name.
							parameterName = "RETURN_VALUE";
						}
						ordinalPosition = Convert.ToInt32(dataTable.Rows[i]["POSITION"]);
						string dataTypeString = dataTable.Rows[i]["DATA_TYPE"].ToString().TrimEnd();
						// A row without a data type is not treated as a parameter. The continue
						// skips it, so it gets no direction, no parent and no entry in the list.
						if( dataTypeString.Length>0)
						{
							// there is a data type, so it's not a returning procedure: we can set the length and type
							if( dataTable.Rows[i]["DATA_PRECISION"].ToString().Length>0)
							{
								typeDefinition.Precision = Convert.ToInt32(dataTable.Rows[i]["DATA_PRECISION"]);
							}
							typeDefinition.DBType = OracleDBDriver.String2DBType(dataTypeString, typeDefinition.Precision);

							if( typeDefinition.DBType==(int)OracleDbTypes.NotSupportedUserDefinedType)
							{
                                // UDT parameters cannot be supported at the moment, as they have to be bindable. UDT parameters are therefore
                                // treated as errors.
								throw new System.ArgumentOutOfRangeException(parameterName, dataTable.Rows[i]["DATA_TYPE"].ToString(), "Parameter's type is seen as a UDT and therefore not supported.");
							}
							typeDefinition.DBTypeAsString = driver.ConvertDBTypeToString(typeDefinition.DBType);
							if( dataTable.Rows[i]["DATA_SCALE"].ToString().Length>0)
							{
								typeDefinition.Scale = Convert.ToInt32(dataTable.Rows[i]["DATA_SCALE"]);
								// A negative scale is stored as its absolute value. For example, a
								// scale of -2 becomes 2.
								if(typeDefinition.Scale<0)
								{
									// invert it: Oracle assumes
									typeDefinition.Scale = -typeDefinition.Scale;
								}
							}
							if( dataTable.Rows[i]["DATA_LENGTH"].ToString().Length>0)
							{
								// since float's and number's length aren't read from the db, but from the precision, set the length to the precision
								// for floats and numbers if precision == 0. Do this here, and not in string2dbtype because not all usages of that
								// method have a precision argument.
								if(typeDefinition.DBType == (int)OracleDbTypes.Number)
								{
									if(typeDefinition.Precision == 0)
									{
										typeDefinition.Precision = Convert.ToInt32(dataTable.Rows[i]["DATA_LENGTH"]);
									}
								}
								else
								{
									typeDefinition.Length = Convert.ToInt32(dataTable.Rows[i]["DATA_LENGTH"]);
								}
							}

							// for dbtypes for which a length/precision are mandatory, set them.
							switch(typeDefinition.DBType)
							{
								case (int)OracleDbTypes.Char:
									if(typeDefinition.Length <= 0)
									{
										typeDefinition.Length = 2000;		// char lengths might not always be present
									}
									break;
								case (int)OracleDbTypes.NChar:
								case (int)OracleDbTypes.NVarChar2:
								case (int)OracleDbTypes.VarChar:
								case (int)OracleDbTypes.VarChar2:
									if(typeDefinition.Length <= 0)
									{
										typeDefinition.Length = 4000;		// char lengths might not always be present
									}
									break;
								case (int)OracleDbTypes.Date:
									if(typeDefinition.Precision <= 0)
									{
										typeDefinition.Precision = 19;
									}
									break;
								case (int)OracleDbTypes.Number:
									if(typeDefinition.Precision == 0)
									{
										typeDefinition.Precision = 38;
									}
									break;
								case (int)OracleDbTypes.Float:
									if(typeDefinition.Precision <= 0)
									{
										typeDefinition.Precision = 15;
									}
									break;
							}

							this.SetRealFieldLength( typeDefinition);
							typeDefinition.DBTypeAsNETType = driver.DBType2NETType( typeDefinition.DBType, typeDefinition.Precision, typeDefinition.Scale);
							typeDefinition.UserDefinedTypeCatalog = "";
							typeDefinition.UserDefinedTypeOwner = "";
							typeDefinition.UserDefinedTypeName = "";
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
								direction = ParameterDirection.Input;
								break;
							case "OUT":
								// An OUT argument at position 0 is the function's return value.
								// OUT arguments at any other position are ordinary output
								// parameters.
								if(ordinalPosition == 0)
								{
									direction = ParameterDirection.ReturnValue;
								}
								else
								{
									direction = ParameterDirection.Output;
								}
								break;
							case "IN/OUT":
								direction = ParameterDirection.InputOutput;
								break;
							// Any IN_OUT value not matched above is treated as input/output.
							default:
								direction = ParameterDirection.InputOutput;
								break;
						}
						newParameter = new DBStoredProcedureParameter(parameterName, typeDefinition, direction, ordinalPosition);

						// With Oracle, we should check the precision. Out of the description: "precision can be no larger than 38.", so we check here
						// to make sure we won't blow it all up with huge values
						if(typeDefinition.Precision>38)
						{
							typeDefinition.Precision = 38;
						}

						// the data type of a resultset is ref cursor: OracleDbType.RefCursor, so check if the param type is a refcursor: if so, it's
						// a resultset and we have to count it.
						if(typeDefinition.DBType == (int)OracleDbTypes.RefCursor)
						{
							currentSP.NumberOfResultsets++;
							newParameter.IsResultsetParameter = true;
						}

						// fill in length of datatype.
						this.SetRealFieldLength(typeDefinition);

						// Overloaded package procedures share one qualified name, so their
						// arguments map to the same OrdinalPosition keys. Only the first argument
						// seen at each position is kept, and each later one is logged and skipped.
						if(!currentSP.Parameters.ContainsKey(newParameter.OrdinalPosition))
						{
							// add it to the list by ordinal position. The position the list adds it with is the same as the ordinal position, so
							// faster access afterwards.
							currentSP.AddParameter( newParameter);
						}
						else
						{
							// skip the param, it's probably because we've added more than one proc with the same name, but different parameters
							this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::PopulateAllStoredProcedureParameters", "Parameter '"+newParameter.ParameterName+"' at position "+newParameter.OrdinalPosition+" is already present in stored procedure '"+currentSP.Name+"', probably due to overload in package (not supported). Skipped", false));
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
						this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::PopulateAllStoredProcedureParameters", "Stored procedure '"+parsedProcNames+"' removed from list due to a parameter that has an invalid type.", false));
						// stored procedure is invalid: remove it from the list
						invalidSPs.Add( currentSP);
					}
					catch( System.InvalidCastException invalidCastEx)
					{
						// log lack of info message
						this._currentSchema.ErrorLog.Add( new DBErrorLogEntry( "OracleSchemaRetriever::PopulateAllStoredProcedureParameters", "Stored procedure '"+parsedProcNames+"' removed from list due to cast exception in Parameter population.", false));
						invalidSPs.Add( currentSP);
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
				this._currentSchema.StoredProcedures.Remove((DBStoredProcedure)invalidSPs[i]);
			}
		}
		#endregion


		#region Class Private Helpers
		/// <summary>
		/// Sets the length of a data type to Int32.MaxValue if the type is an Oracle Blob, Clob, NClob, Long, LongRaw, Raw or XmlType type. 
		/// </summary>
		/// <param name="typeDefinition">The type definition to adjust</param>
		private void SetRealFieldLength( DBTypeDefinition typeDefinition)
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
		/// Gets or sets the callback which sets the number of retrieval steps.
		/// </summary>
		public Action<int> SubTaskProgressInitHandler { get; set; }

		/// <summary>
		/// Gets or sets the callback which reports the start of a retrieval step, with its description.
		/// </summary>
		public Action<string> SubTaskProgressTaskStartHandler { get; set; }

		/// <summary>
		/// Gets or sets the callback which reports that a retrieval step is completed.
		/// </summary>
		public Action SubTaskProgressTaskCompletedHandler { get; set; }
		#endregion
	}
}
