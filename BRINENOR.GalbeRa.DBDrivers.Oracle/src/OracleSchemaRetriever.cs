using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;
using Oracle.DataAccess.Client;
using BRINENOR.GalbeRa.DBDriverCore;
using System.Data.OleDb;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle
{
	/// <summary>
	/// This class is used to retrieve the metadata related to Oracle schemas. An Oracle 'schema' is the same as an 'owner',
	/// the driver will open the connection and will use that connection string directly, because it contains the owner/catalog/schema to
	/// load a schema for. 
	/// </summary>
	public class OracleSchemaRetriever : DBSchemaRetriever
	{
		private IDBSchema				_currentSchema;
		private SortedList				_synonymTables = null;			// contains the tables which are synonyms to other tables (owner is different).
		private SortedList				_synonymViews = null;				// contains the views which are synonyms to other objects (owner is different).
		private SortedList				_tableNameToSynonym = null;		// for use when retrieving PK's, contains table names of the original table name, synonyms at location.
		private SortedList				_viewNameToSynonym = null;			// for use when retrieving PK's, contains view names of the original view name, synonyms at location.
		private SchemaFetchFlags	_fetchFlags;		
		private string _oleDbConnectionString = string.Empty;
		private int _serverVersion = 9;


		/// <summary>
		/// CTor
		/// </summary>
		public OracleSchemaRetriever()
		{
			_currentSchema = null;
		}


		/// <summary>
		/// Retrieves the complete schema of a Oracle database. The catalog to construct a schema for is specified in connectionString. The catalogs present according to this instance of OracleSchemaRetriever instance is retrieved using the connection passed in the CTOR.
		/// </summary>
		/// <param name="connectionString">the connection string to use to connect to a catalog.</param>
		/// <param name="schemaToRetrieve">the schema target which will receive all information read from the catalog.</param>
		/// <param name="fetchFlags">flags defining what to fetch</param>
		/// <returns>true if succeeded, false otherwise</returns>
		/// <exception cref="ArgumentNullException">Thrown when connectionString or schemaToRetrieve is null.</exception>
		/// <exception cref="ArgumentException">Thrown when connectionString or schemaToRetrieve is an empty string (""), or used of illegal format, specific to the concrete driver.</exception>
		/// <exception cref="Exception">Thrown when a retrieval exception is caught.</exception>
		public override bool RetrieveSchema(string connectionString, IDBSchema schemaToRetrieve, SchemaFetchFlags fetchFlags)
		{
			// The synonym lists are reset for every call, so a retriever instance can be reused
			// for another schema.
			this._synonymTables = new SortedList();
			this._synonymViews = new SortedList();

			this._currentSchema = schemaToRetrieve;
			this._fetchFlags	= fetchFlags;
			var oracleConnection = new OracleConnection(connectionString);
			oracleConnection.Open();

			// get the type of server we're accessing
			string oracleVersionString = oracleConnection.ServerVersion;
			string [] versionInfo = oracleVersionString.Split('.');
			if(versionInfo.Length > 0)
			{
				// If the major part cannot be parsed, the empty catch keeps the default of 9. That
				// default makes the field queries include CHAR_LENGTH.
				try
				{
					this._serverVersion = Convert.ToInt32(versionInfo[0]);
				}
				catch
				{
				}
			}

			// first the sequences
			this.SubTaskProgressInitHandler(9);
			this.SubTaskProgressTaskStartHandler("Retrieve all sequences.");
			if((fetchFlags & SchemaFetchFlags.TableDefinitions)==SchemaFetchFlags.TableDefinitions)
			{
				RetrieveAllSequences(oracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			// then the table/view definitions
			this.SubTaskProgressTaskStartHandler("Retrieve all table and view definitions.");
			// Always runs, even when both flags are off, because it is what assigns the schema's
			// Tables and Views lists. It assigns empty lists in that case, so the field steps
			// below always find collections to iterate.
			RetrieveAllTablesViews(oracleConnection);
			this.SubTaskProgressTaskCompletedHandler();

			// field definitions
			this.SubTaskProgressTaskStartHandler("Retrieve all table field definitions.");
			if((fetchFlags & SchemaFetchFlags.TableDefinitions)==SchemaFetchFlags.TableDefinitions)
			{
				// Must come after RetrieveAllTablesViews, because it iterates the table list that
				// method stores in the schema.
				PopulateAllTableFields(oracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			this.SubTaskProgressTaskStartHandler("Retrieve all view field definitions.");
			if((fetchFlags & SchemaFetchFlags.ViewDefinitions)==SchemaFetchFlags.ViewDefinitions)
			{
				PopulateAllViewFields(oracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			// Synonyms
			this.SubTaskProgressTaskStartHandler("Retrieve all table and view synonym definitions.");
			// Runs after the plain tables and views have been read, and fills the local synonym
			// lists that the two synonym field steps below depend on.
			RetrieveAllTablesViewsSynonyms(oracleConnection);
			this.SubTaskProgressTaskCompletedHandler();
			this.SubTaskProgressTaskStartHandler("Retrieve all synonym table field definitions.");

			if((fetchFlags & SchemaFetchFlags.TableDefinitions)==SchemaFetchFlags.TableDefinitions)
			{
				// table definitions
				PopulateAllSynonymTableFields(oracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();
			this.SubTaskProgressTaskStartHandler("Retrieve all synonym view field definitions.");
			if((fetchFlags & SchemaFetchFlags.ViewDefinitions)==SchemaFetchFlags.ViewDefinitions)
			{
				// view definitions
				PopulateAllSynonymViewFields(oracleConnection);
			}
			this.SubTaskProgressTaskCompletedHandler();

			// SP's
			this.SubTaskProgressTaskStartHandler("Retrieve all existing stored procedure definitions.");
			if((this._fetchFlags & SchemaFetchFlags.StoredProcedureDefinitions) == SchemaFetchFlags.StoredProcedureDefinitions)
			{
				// Procedures are read when they are explicitly included, or when they are not
				// explicitly excluded.
				if((bool)this.Properties[CatalogElementRetrievalOption.IncludeStoredProcedures] || !(bool)this.Properties[CatalogElementRetrievalOption.ExcludeStoredProcedures])
				{
					this.RetrieveAllStoredProcedures(oracleConnection);
				}
			}
			this.SubTaskProgressTaskCompletedHandler();
			this.SubTaskProgressTaskStartHandler("Retrieve all existing stored procedure parameter definitions.");
			if((fetchFlags & SchemaFetchFlags.StoredProcedureDefinitions)==SchemaFetchFlags.StoredProcedureDefinitions)
			{
				// stored procedure definitions
				PopulateAllStoredProcedureParameters(oracleConnection);
			}

			this.SubTaskProgressTaskCompletedHandler();
			// The connection is closed only on the success path.
			if(oracleConnection.State == ConnectionState.Open)
			{
				oracleConnection.Close();
			}
			return true;
		}


		#region Private schema retrieval methods
		/// <summary>
		/// Retrieves all sequences of the catalog as specified by the owner name of the current schema. 
		/// </summary>
		/// <param name="openOracleConnection">the open connection to use</param>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		private void RetrieveAllSequences(OracleConnection openOracleConnection)
		{
			// query must be:
			// SELECT * FROM ALL_SEQUENCES WHERE SEQUENCE_OWNER='[owner name]'
			string queryTables = "SELECT * FROM ALL_SEQUENCES WHERE SEQUENCE_OWNER=:schemaOwner";

			// The same command and adapter are reused for the second query below. Only CommandText
			// changes; the schemaOwner parameter stays bound.
			OracleCommand	selectCommand = new OracleCommand(queryTables, openOracleConnection);
			selectCommand.CommandType = CommandType.Text;
			selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			selectCommand.Parameters.Add(new OracleParameter("schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));

			OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);
			DataTable viewDescribingTable = new DataTable();
			OracleDBDriver driver = new OracleDBDriver();
			try
			{
				adapter.Fill(viewDescribingTable);

				for(int i=0;i<viewDescribingTable.Rows.Count; i++)
				{
					IDBSequence sequence = new DBSequence();
					// The sequence type is fixed as NUMBER with length 38 and precision 0. The
					// real .NET type is left as object and taken from the resultset at run time.
					sequence.TypeDefinition.DBType = (int)OracleDbTypes.Number;
					sequence.TypeDefinition.DBTypeAsString = driver.DBType2String(sequence.TypeDefinition.DBType);
					sequence.TypeDefinition.DBTypeAsNETType = typeof(object);				// no concrete type available, get it from the resultset.
					sequence.TypeDefinition.Length = 38;
					sequence.TypeDefinition.Precision = 0;

					// Sequence names are qualified with the schema owner, for example "OWNER" and
					// "SEQ" give "OWNER.SEQ".
					sequence.SequenceName = this._currentSchema.SchemaOwner + "." + viewDescribingTable.Rows[i]["SEQUENCE_NAME"];

					// SortedList.Add throws on a duplicate key. This lands in the generic catch
					// and ends the retrieval as fatal.
					this._currentSchema.Sequences.Add(sequence.SequenceName, sequence);
				}
			}
			catch(OracleException ex)
			{
				WrapAndThrowOracleException(ex);
			}
			catch(Exception ex)
			{
				throw new Exception("Fatal Exception caught in OracleDBDriver::RetrieveAllSequences. Exception: " + ex.Message, ex);
			}
			
			// now find all synonyms to sequences
			queryTables = "SELECT * FROM ALL_SYNONYMS WHERE TABLE_NAME IN (SELECT SEQUENCE_NAME FROM ALL_SEQUENCES WHERE SEQUENCE_OWNER = ALL_SYNONYMS.TABLE_OWNER AND SEQUENCE_NAME=ALL_SYNONYMS.TABLE_NAME) AND OWNER=:schemaOwner";
			selectCommand.CommandText = queryTables;

			// reset datatable
			viewDescribingTable.Clear();
			try
			{
				adapter.Fill(viewDescribingTable);

				for(int i=0;i<viewDescribingTable.Rows.Count; i++)
				{
					IDBSequence sequence = new DBSequence();
					sequence.TypeDefinition.DBType = (int)OracleDbTypes.Number;
					sequence.TypeDefinition.DBTypeAsString = driver.DBType2String(sequence.TypeDefinition.DBType);
					sequence.TypeDefinition.DBTypeAsNETType = typeof(object);				// no concrete type available, get it from the resultset.
					sequence.TypeDefinition.Length = 38;
					sequence.TypeDefinition.Precision = 0;

					// A synonym is named by the schema owner plus the synonym name, not by its
					// target's owner. Because of this it can collide with a sequence of the same
					// name added above.
					sequence.SequenceName = this._currentSchema.SchemaOwner + "." + viewDescribingTable.Rows[i]["SYNONYM_NAME"];

					this._currentSchema.Sequences.Add(sequence.SequenceName, sequence);
				}
			}
			catch(OracleException ex)
			{
				WrapAndThrowOracleException(ex);
			}
			catch(Exception ex)
			{
				throw new Exception("Fatal Exception caught in OracleDBDriver::RetrieveAllSequences. Exception: " + ex.Message, ex);
			}
		}


		/// <summary>
		/// Retrieves all tables of the catalog as specified by the owner name of the current schema. This method only retrieves the tables and Views
		/// NOT their fields, SP's, etc. Use the other Retrieve methods to retrieve those.
		/// </summary>
		/// <param name="openOracleConnection">the open connection to use</param>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		private void RetrieveAllTablesViews(OracleConnection openOracleConnection)
		{
			// Tables and views are built in local lists and assigned to the schema only at the
			// end.
			SortedList tables = new SortedList();
			if((this._fetchFlags & SchemaFetchFlags.TableDefinitions)==SchemaFetchFlags.TableDefinitions)
			{
				// query must be:
				// SELECT TABLE_NAME FROM ALL_TABLES WHERE OWNER='[owner name]'
				string queryTables = "SELECT TABLE_NAME FROM ALL_TABLES WHERE OWNER=:schemaOwner";

				OracleCommand	selectCommand = new OracleCommand(queryTables);
				selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
				selectCommand.Parameters.Add(new OracleParameter("schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
				DataTable viewDescribingTable = new DataTable();
				OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);

				selectCommand.Connection = openOracleConnection;
				selectCommand.CommandType = System.Data.CommandType.Text;
				adapter.Fill(viewDescribingTable);

				for(int i=0;i<viewDescribingTable.Rows.Count; i++)
				{
					try
					{
						IDBTable tableToAdd = new DBTable();
						tableToAdd.CreationDate = DateTime.Now;
						tableToAdd.TableName = viewDescribingTable.Rows[i]["TABLE_NAME"].ToString();
						tableToAdd.ContainingSchema = this._currentSchema;
						// Table names are unique per owner, so this key is the plain table name.
						// Later lookups by TABLE_NAME depend on that.
						tables.Add(tableToAdd.TableName, tableToAdd);
					}
					catch(InvalidCastException cex)		// this shouldn't happen with system views, but it's possible with user generated views
					{
						((DBSchema)this._currentSchema).LogError(cex, "Table '" + viewDescribingTable.Rows[i]["TABLE_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveSchema");
					}
					catch(OracleException ex)
					{
						WrapAndThrowOracleException(ex);
					}
					catch(Exception ex)
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveSchema: " + ex.Message, ex);
					}
				}
			}
			else
			{
				// With table definitions not requested, an empty list is still assigned. Code that
				// later iterates Tables then simply does nothing.
				tables = new SortedList(0);
			}
			// query must be:
			// SELECT VIEW_NAME FROM ALL_VIEWS WHERE OWNER='[owner name]'
			SortedList views = new SortedList();
			if((this._fetchFlags & SchemaFetchFlags.ViewDefinitions)==SchemaFetchFlags.ViewDefinitions)
			{
				string queryTable = "SELECT VIEW_NAME FROM ALL_VIEWS WHERE OWNER=:schemaOwner";

				OracleCommand	selectCommand = new OracleCommand(queryTable);
				selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
				selectCommand.Parameters.Add(new OracleParameter("schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));

				DataTable viewDescribingTable = new DataTable();
				OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);

				selectCommand.Connection = openOracleConnection;
				selectCommand.CommandType = System.Data.CommandType.Text;
				adapter.Fill(viewDescribingTable);

				for(int i=0;i<viewDescribingTable.Rows.Count; i++)
				{
					try
					{
						IDBView viewToAdd = new DBView();
						viewToAdd.CreationDate = DateTime.Now;
						viewToAdd.IsSystemView = false;
						viewToAdd.ViewName = viewDescribingTable.Rows[i]["VIEW_NAME"].ToString();
						viewToAdd.ContainingSchema = this._currentSchema;
						views.Add(viewToAdd.ViewName, viewToAdd);
					}
					catch(OracleException ex)
					{
						WrapAndThrowOracleException(ex);
					}
					catch(InvalidCastException cex)		// this shouldn't happen with system views, but it's possible with user generated views
					{
						((DBSchema)this._currentSchema).LogError(cex, "View '" + viewDescribingTable.Rows[i]["VIEW_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveSchema");
					}
					catch(Exception ex)
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveSchema: " + ex.Message, ex);
					}
				}
			}
			else
			{
				views = new SortedList(0);
			}
			// Replaces any lists the schema held before rather than merging into them.
			this._currentSchema.Tables = tables;
			this._currentSchema.Views = views;
		}


		/// <summary>
		/// Retrieves database synonyms which have tables or views as the original object. The synonyms are stored in
		/// the local lists, not in the specified schema target. The local lists will first be re-initialized in this method.
		/// </summary>
		/// <param name="openOracleConnection">Open oracle connection.</param>
		/// <exception cref="Exception">Thrown when the fetch failed.</exception>
		private void RetrieveAllTablesViewsSynonyms(OracleConnection openOracleConnection)
		{
			// init local lists
			this._synonymTables = new SortedList();
			// All four synonym maps are recreated here. TableNameToSynonym and ViewNameToSynonym
			// stay null until this method has run.
			this._synonymViews = new SortedList();
			this._tableNameToSynonym = new SortedList();
			this._viewNameToSynonym = new SortedList();

			// first all synonyms for views and tables
			string query = "SELECT * FROM ALL_SYNONYMS WHERE TABLE_NAME IN (SELECT TABLE_NAME FROM ALL_TABLES WHERE OWNER=ALL_SYNONYMS.TABLE_OWNER AND TABLE_NAME=ALL_SYNONYMS.TABLE_NAME) AND OWNER=:schemaOwner";

			OracleCommand	selectCommand = new OracleCommand(query);
			selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			selectCommand.Parameters.Add(new OracleParameter("schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			DataTable viewDescribingTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);

			selectCommand.Connection = openOracleConnection;
			selectCommand.CommandType = System.Data.CommandType.Text;
			// One fetch serves the table branch. The view branch below reuses the command with a
			// different query.
			adapter.Fill(viewDescribingTable);

			// we should generate table descriptions if we have to generate objects from table views or from both
			if((this._fetchFlags & SchemaFetchFlags.TableDefinitions)==SchemaFetchFlags.TableDefinitions)
			{
				for(int i=0;i<viewDescribingTable.Rows.Count; i++)
				{
					try
					{
						SynonymDBTable synToAdd = new SynonymDBTable();

						DBTable tableToAdd = new DBTable();
						synToAdd.TableObject = tableToAdd;
						tableToAdd.CreationDate = DateTime.Now;
						// The synonym's name, not the target's name, becomes the table name that
						// the generator sees.
						tableToAdd.TableName = viewDescribingTable.Rows[i]["SYNONYM_NAME"].ToString();	// the name of the Synonym becomes the name of the table object.
						tableToAdd.ContainingSchema = this._currentSchema;
						synToAdd.OriginalSchema = viewDescribingTable.Rows[i]["TABLE_OWNER"].ToString();
						synToAdd.OriginalTableName = viewDescribingTable.Rows[i]["TABLE_NAME"].ToString();		// the name of the original table, in case of orcle the owner + '.' + table name
						// Map key in "OWNER.TABLE" form, for example "HR" and "EMP" give "HR.EMP".
						// The primary key pass in PopulateAllSynonymTableFields builds the same
						// form.
						string originalName = synToAdd.OriginalSchema + "." + synToAdd.OriginalTableName;
						// Only the first synonym returned for a given target is kept; further
						// synonyms to the same table are dropped without a log entry. Which one
						// comes first depends on the row order of the query, which has no ORDER
						// BY.
						if(!this._tableNameToSynonym.ContainsKey(originalName))
						{
							// only one synonym per original table, for now. 
							this._synonymTables.Add(tableToAdd.TableName, synToAdd);
							this._tableNameToSynonym.Add(originalName, synToAdd);
						}
					}
					catch(InvalidCastException cex)		// this shouldn't happen with system views, but it's possible with user generated views
					{
						((DBSchema)this._currentSchema).LogError(cex, "Synonym '" + viewDescribingTable.Rows[i]["SYNONYM_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms");
					}
					catch(OracleException ex)
					{
						WrapAndThrowOracleException(ex);
					}
					catch(Exception ex)
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms: " + ex.Message, ex);
					}
				}
			}

			// now do the views
			if((this._fetchFlags & SchemaFetchFlags.ViewDefinitions)==SchemaFetchFlags.ViewDefinitions)
			{
				// Same filter as for tables, but the target must be a view.
				query = "SELECT * FROM ALL_SYNONYMS WHERE TABLE_NAME IN (SELECT VIEW_NAME FROM ALL_VIEWS WHERE OWNER=ALL_SYNONYMS.TABLE_OWNER AND VIEW_NAME=ALL_SYNONYMS.TABLE_NAME) AND OWNER=:schemaOwner";
				selectCommand.CommandText = query;

				DataTable viewDescribingTable2 = new DataTable();
				adapter.Fill(viewDescribingTable2);
			
				for(int i=0;i<viewDescribingTable2.Rows.Count; i++)
				{
					try
					{
						SynonymDBView synToAdd = new SynonymDBView();
						DBView viewToAdd = new DBView();
						synToAdd.ViewObject = viewToAdd;
						viewToAdd.CreationDate = DateTime.Now;
						viewToAdd.IsSystemView = false;
						viewToAdd.ViewName = viewDescribingTable2.Rows[i]["SYNONYM_NAME"].ToString();	// the name of the Synonym becomes the name of the table object.
						viewToAdd.ContainingSchema = this._currentSchema;
						synToAdd.OriginalSchema = viewDescribingTable2.Rows[i]["TABLE_OWNER"].ToString();
						synToAdd.OriginalViewName = viewDescribingTable2.Rows[i]["TABLE_NAME"].ToString();		// the name of the original Synonym, in case of orcle the owner + '.' + view name
						// Key in "OWNER.VIEW" form. The failure cleanup in
						// PopulateAllSynonymViewFields removes by the same form.
						string originalName = synToAdd.OriginalSchema + "." + synToAdd.OriginalViewName;
						// As for tables, only the first synonym per target view is kept.
						if(!this._viewNameToSynonym.ContainsKey(originalName))
						{	
							// only one synonym per original table, for now. 
							this._synonymViews.Add(viewToAdd.ViewName, synToAdd);
							this._viewNameToSynonym.Add(originalName, synToAdd);
						}
					}
					catch(InvalidCastException cex)		// this shouldn't happen with system views, but it's possible with user generated views
					{
						((DBSchema)this._currentSchema).LogError(cex, "Synonym '" + viewDescribingTable2.Rows[i]["TABLE_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms");
					}
					catch(OracleException ex)
					{
						WrapAndThrowOracleException(ex);
					}
					catch(Exception ex)
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveAllTablesViewsSynonyms: " + ex.Message, ex);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Retrieves all stored procedures of the catalog as specified by the combination of the properties OwnerName and CatalogName. This method only retrieves the stored procedures,
		/// not their parameters. Use the other Retrieve methods to retrieve those.
		/// </summary>
		/// <param name="openOracleConnection">the openOracleConnection to use to retrieve the data with, as opened by the caller.</param>
		/// <param name="schema">IDBSchema object to use to return the SP data in</param>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		internal void RetrieveAllStoredProcedures(OracleConnection openOracleConnection, IDBSchema schema)
		{
			// create a local schema context so we don't have to pass around our current schema reference.
			this._currentSchema = schema;
			// The schema is only borrowed for this call and is reset to null afterwards, even when
			// an exception is thrown.
			try
			{
				this.RetrieveAllStoredProcedures(openOracleConnection);
			}
			finally
			{
				this._currentSchema = null;
			}
		}
		
		
		/// <summary>
		/// Retrieves all stored procedures of the catalog as specified by the combination of the properties OwnerName and CatalogName. This method only retrieves the stored procedures,
		/// not their parameters. Use the other Retrieve methods to retrieve those.
		/// </summary>
		/// <param name="openOracleConnection">the openOracleConnection to use to retrieve the data with, as opened by the caller.</param>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		private void RetrieveAllStoredProcedures(OracleConnection openOracleConnection)
		{
			//Only do this work if the schema isn't already filled. A retrieve schema could already have fethed the SPs
			if(this._currentSchema.StoredProcedures.Count>0)
			{
				return;
			}

			// see if the version of your database is >=9 or not.	
			bool closeConnection = false;
			string serverVersion = string.Empty;
			try
			{
				// The connection is opened only when it is not open yet, just to read
				// ServerVersion, and is closed again only in that case.
				if(openOracleConnection.State != System.Data.ConnectionState.Open)
				{
					openOracleConnection.Open();
					closeConnection = true;
				}
				serverVersion = openOracleConnection.ServerVersion;
			}
			finally
			{
				if(closeConnection)
				{
					openOracleConnection.Close();
				}
			}
			
			// A server version string starting with "8" takes the OLE DB path, which needs
			// OleDbConnectionString to have been set.
			if(serverVersion.StartsWith("8"))
			{
				// call the workarounded method
				this.RetrieveAllStoredProcedures();
			}
			else
			{	
				// query must be:
				// SELECT OBJECT_NAME, PROCEDURE_NAME FROM ALL_PROCEDURES WHERE OWNER='[owner name]'
				string queryStoredProcs = "SELECT OBJECT_NAME, PROCEDURE_NAME FROM ALL_PROCEDURES WHERE OWNER=:schemaOwner";

				OracleCommand selectCommand = new OracleCommand(queryStoredProcs);
				selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
				selectCommand.Parameters.Add(new OracleParameter("schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
				DataTable viewDescribingTable = new DataTable();
				OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);

				selectCommand.Connection = openOracleConnection;
				selectCommand.CommandType = System.Data.CommandType.Text;
				adapter.Fill(viewDescribingTable);

				SortedList procedures = new SortedList(viewDescribingTable.Rows.Count);
				for(int i=0;i<viewDescribingTable.Rows.Count; i++)
				{
					try
					{
						IDBStoredProcedure toAdd = new DBStoredProcedure();
						toAdd.IsSystemStoredProcedure = false;
						toAdd.IsExternal = false;
						string procedureName = viewDescribingTable.Rows[i]["PROCEDURE_NAME"].ToString();
						string objectName = viewDescribingTable.Rows[i]["OBJECT_NAME"].ToString();
						// Standalone procedures and functions have no PROCEDURE_NAME and are keyed
						// by OBJECT_NAME alone. Packaged members become "PACKAGE.MEMBER".
						if (procedureName.Length <= 0)
						{
							toAdd.StoredProcedureName = objectName;
						}
						else
						{
							toAdd.StoredProcedureName = objectName + "." + procedureName;
						}
						toAdd.ContainingSchema = this._currentSchema;
						// Overloads share one name, so only the first is kept. Their parameters
						// are merged by position later on.
						if(!procedures.ContainsKey(toAdd.StoredProcedureName))
						{
							// Procedures can contain overloaded methods, therefore we need to check if 
							// the proc is already present. If so, we don't add it, so we do end up having
							// the right SP names
							procedures.Add(toAdd.StoredProcedureName, toAdd);
						}
					}
					catch(InvalidCastException cex)
					{
						((DBSchema)this._currentSchema).LogError(cex, "Stored procedure '" + viewDescribingTable.Rows[i]["PROCEDURE_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllStoredProcedures");
					}
					catch(OracleException ex)
					{
						WrapAndThrowOracleException(ex);
					}
					catch(Exception ex)
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveAllStoredProcedures: " + ex.Message, ex);
					}
				}
				// Assigned after the loop. A fatal exception therefore leaves the schema's
				// procedure list unchanged.
				this._currentSchema.StoredProcedures = procedures;
			}
		}


		/// <summary>
		/// Retrieves all stored procedures of the catalog as specified by the combination of the properties OwnerName and CatalogName. This method only retrieves the stored procedures,
		/// not their parameters. Use the other Retrieve methods to retrieve those.
		/// </summary>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		/// <remarks>This is a work-around for Oracle8 which lacks the ALL_PROCEDURES so we have to use the driver.</remarks>
		private void RetrieveAllStoredProcedures()
		{							   
			// A separate OLE DB connection is used on this path and is always closed in the
			// finally below.
			OleDbConnection storedProcQueryingConnection = new OleDbConnection(this._oleDbConnectionString);
			try
			{
				storedProcQueryingConnection.Open();
				// The restriction array is catalog, schema, procedure name, procedure type. Only
				// the schema owner is restricted.
				DataTable viewDescribingTable = storedProcQueryingConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Procedures, 
					new object[] {null, this._currentSchema.SchemaOwner, null, null});

				// initialize the procedures list only if the catalog has at least 1 proc.
				SortedList procedures = new SortedList(viewDescribingTable.Rows.Count);
				for(int i=0;i<viewDescribingTable.Rows.Count; i++)
				{
					try
					{
						IDBStoredProcedure toAdd = new DBStoredProcedure();
						toAdd.IsSystemStoredProcedure = false;
						toAdd.IsExternal = false;

						// always a procedure name per row
						toAdd.StoredProcedureName = viewDescribingTable.Rows[i]["PROCEDURE_NAME"].ToString();

						// add it to the procedures list
						toAdd.ContainingSchema = this._currentSchema;
						// Overloads returned under the same name collapse to one entry.
						if(!procedures.ContainsKey(toAdd.StoredProcedureName))
						{
							// Procedures can contain overloaded methods, therefore we need to check if 
							// the proc is already present. If so, we don't add it, so we do end up having
							// the right SP names
							procedures.Add(toAdd.StoredProcedureName, toAdd);
						}
					}
					catch(InvalidCastException cex)
					{
						((DBSchema)this._currentSchema).LogError(cex, "Stored procedure '" + viewDescribingTable.Rows[i]["PROCEDURE_NAME"].ToString() + "' skipped due to cast exception.", "OracleSchemaRetriever::RetrieveAllStoredProcedures");
					}
					catch(OleDbException rex)
					{
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						for(int j=0;j<rex.Errors.Count;j++)
						{
							sb.Append("Index #" + j + "\n" +
								"Message: " + rex.Errors[j].Message + "\n" +
								"Native: " + rex.Errors[j].NativeError.ToString() + "\n" +
								"Source: " + rex.Errors[j].Source + "\n" +
								"SQL: " + rex.Errors[j].SQLState + "\n");
						}
						// All OLE DB errors are gathered into one message, with one block per
						// error, so none of them is lost.
						throw new ApplicationException(sb.ToString(), rex);
					}
					catch(Exception ex)
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::RetrieveAllStoredProcedures: " + ex.Message, ex);
					}
				}
				this._currentSchema.StoredProcedures = procedures;
			}
			finally
			{
				storedProcQueryingConnection.Close();
			}
		}
			

		/// <summary>
		/// Retrieves all columns of all tables in the current schema. These columns are stored
		/// in the instances of table in the current schema.
		/// </summary>
		/// <param name="openOracleConnection">the open connection to use</param>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		private void PopulateAllTableFields(OracleConnection openOracleConnection)
		{
			// CHAR_LENGTH is only requested when the major version is above 8. The column check
			// further down handles its absence.
			string queryColumns = "SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT";

			if(this._serverVersion > 8)
			{
				queryColumns += ", CHAR_LENGTH";
			}

			// COLUMN_ID order makes r+1 below the column's 1-based position in the table.
			queryColumns	+= " FROM ALL_TAB_COLUMNS WHERE OWNER=:schemaOwner AND TABLE_NAME=:tableName ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";


			OracleCommand	selectCommand = new OracleCommand(queryColumns);
			selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			// The parameters are created once. Only the table name value changes per iteration.
			OracleParameter schemaOwner = new OracleParameter("schemaOwner", OracleDbType.Varchar2, 250, System.Data.ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			schemaOwner.Value = this._currentSchema.SchemaOwner;
			selectCommand.Parameters.Add(schemaOwner);
			OracleParameter tableName = new OracleParameter("tableName", OracleDbType.Varchar2, 250, System.Data.ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			selectCommand.Parameters.Add(tableName);

			DataTable viewDescribingTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);

			selectCommand.Connection = openOracleConnection;
			selectCommand.CommandType = System.Data.CommandType.Text;


			// map specific types of the given dbdriver to .NET types. 
			OracleDBDriver driver = new OracleDBDriver();

			// create an exception list of failed attempts to instantiate the metadata for
			// a specific table. Table's which fail are removed from the list of tables.
			ArrayList failedRetrieval = new ArrayList();

			for(int i = 0; i < this._currentSchema.Tables.Count; i++)
			{
				IDBTable tableInList = (IDBTable)this._currentSchema.Tables.GetByIndex(i);
				tableName.Value = tableInList.TableName;
				// Fill appends, so the previous table's rows must be cleared first.
				viewDescribingTable.Clear();
				
				// found table's field specifications
				try
				{
					adapter.Fill(viewDescribingTable);

					// setup list of primary key fields, of the current table
					SortedList tableFields = new SortedList();
					Hashtable fieldNames = new Hashtable();

					// get the tabledefinition of the table specified.
					for(int r=0;r<viewDescribingTable.Rows.Count;r++)
					{
						IDBTableField fieldToAdd = new DBTableField();
						fieldToAdd.FieldName = viewDescribingTable.Rows[r]["COLUMN_NAME"].ToString();
						// The 1-based ordinal is the key of the Fields list and of
						// PrimaryKeyFields.
						fieldToAdd.OrdinalPosition = r+1;

						fieldToAdd.TypeDefinition.DBType = OracleDBDriver.String2DBType(viewDescribingTable.Rows[r]["DATA_TYPE"].ToString().TrimEnd());
						// map field to .NET type. 
						if(fieldToAdd.TypeDefinition.DBType == (int)SystemDBTypes.UserDefinedType)
						{
							// Thrown as ApplicationException so the catch below removes only this
							// table and lets the loop continue.
							throw new ApplicationException("Table " + tableInList.TableName + " contains a user defined datatype which is not supported by the .NET driver: '" + viewDescribingTable.Rows[r]["DATA_TYPE"].ToString() + "'");
						}
						fieldToAdd.TypeDefinition.DBTypeAsString = driver.DBType2String(fieldToAdd.TypeDefinition.DBType);
						// DATA_LENGTH is the byte length. It is overwritten below by CHAR_LENGTH
						// when that is positive, and by Int32.MaxValue for LOB and raw types.
						fieldToAdd.TypeDefinition.Length = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_LENGTH"]);
						fieldToAdd.TypeDefinition.RequiresInsertValue = driver.DBTypeRequiresInsertValue(fieldToAdd.TypeDefinition.DBType);

						if(viewDescribingTable.Rows[r]["DATA_PRECISION"].ToString().Length > 0)
						{
							fieldToAdd.TypeDefinition.Precision = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_PRECISION"]);
						}
						if(viewDescribingTable.Rows[r]["DATA_SCALE"].ToString().Length > 0)
						{
							fieldToAdd.TypeDefinition.Scale = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_SCALE"]);
						}

						// in oracle NUMBER types don't have a precision, but for the generator we need a default length. We default to 38. Not to 22 because oracle itself
						// supports 9.99999999999999999999999999999999999999E+125. 
						if(fieldToAdd.TypeDefinition.DBType == (int)OracleDbTypes.Number && fieldToAdd.TypeDefinition.Precision == 0)
						{
							fieldToAdd.TypeDefinition.Precision = 38;
						}

						// The .NET type is chosen here, before the CHAR_LENGTH override and
						// SetRealFieldLength. Length changes below therefore do not affect it.
						fieldToAdd.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType(fieldToAdd.TypeDefinition.DBType, fieldToAdd.TypeDefinition.Precision, fieldToAdd.TypeDefinition.Scale);

						if(viewDescribingTable.Columns.Contains("CHAR_LENGTH") && viewDescribingTable.Rows[r].ToString().Length > 0)
						{
							// CHAR_LENGTH can be null or 0 for non-character columns. In that case
							// the byte length is kept.
							if (!viewDescribingTable.Rows[r].IsNull("CHAR_LENGTH") && Convert.ToInt32(viewDescribingTable.Rows[r]["CHAR_LENGTH"]) > 0)
							{
								fieldToAdd.TypeDefinition.Length = Convert.ToInt32(viewDescribingTable.Rows[r]["CHAR_LENGTH"]);
							}
						}

						fieldToAdd.IsComputed = false;
						fieldToAdd.IsIdentity = false;
						fieldToAdd.IsRowGUID = false;
						fieldToAdd.IsNullable = viewDescribingTable.Rows[r]["NULLABLE"].ToString().ToUpper(CultureInfo.InvariantCulture)=="Y";
						fieldToAdd.DefaultValue = viewDescribingTable.Rows[r]["DATA_DEFAULT"].ToString();
						fieldToAdd.TypeDefinition.UserDefinedTypeCatalog = "";	// unsupported in oracle
						fieldToAdd.TypeDefinition.UserDefinedTypeOwner = "";	// unsupported in oracle
						fieldToAdd.TypeDefinition.UserDefinedTypeName = "";		// unsupported in oracle
						fieldToAdd.IsTimeStamp = false;		// unsupported in oracle in general
						fieldToAdd.ParentTable = tableInList;
						// no foreign key is known by this query, so we can safely set default now
						fieldToAdd.IsForeignKey = false;
						fieldToAdd.IsPrimaryKey = false;	// is set in the PK fetch method. It's easier to do so by executing the PK retrieval query.
						// LOB, LONG, RAW and XMLType columns get Int32.MaxValue as their length.
						SetRealFieldLength(fieldToAdd.TypeDefinition);
						// example CLASS_NO has data_precision 10 and data_length 22. The .net driver quits when all actual data doesn't fit in the decimal type.
						if(fieldToAdd.TypeDefinition.Precision > 38)
						{
							fieldToAdd.TypeDefinition.Precision = 38;
						}
						// Ordinals are unique within a table, so this Add does not collide.
						tableFields.Add(fieldToAdd.OrdinalPosition, fieldToAdd);
						// Used only to detect duplicate column names. Hashtable.Add throws
						// ArgumentException, which is not an ApplicationException and so reaches
						// the fatal catch.
						fieldNames.Add(fieldToAdd.FieldName, fieldToAdd);
					}
					fieldNames.Clear();
					// Fields are assigned only when every column of the table succeeded.
					tableInList.Fields = tableFields;
				}
				catch(OracleException ex)
				{
					WrapAndThrowOracleException(ex);
				}
				catch(InvalidCastException ex)
				{
					((DBSchema)this._currentSchema).LogError(ex, "Table '" + tableInList.TableName + "' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllTableFields");
					// Failed tables are only collected here. Removing them while iterating by
					// index would shift the indices of the tables not yet visited.
					failedRetrieval.Add(tableInList.TableName);
				}
				catch(ApplicationException ex)
				{
					((DBSchema)this._currentSchema).LogError(ex, "Table '" + tableInList.TableName + "' removed from list due to an internal exception in Field population: " + ex.Message, "OracleSchemaRetriever::PopulateAllTableFields");
					failedRetrieval.Add(tableInList.TableName);
				}
				catch(Exception ex)
				{
					throw new Exception(	"Fatal Exception caught in OracleSchemaRetriever::PopulateAllTableFields: " 
										  + ex.Message 
										  + Environment.NewLine
										  + "while processing table "
										  + tableInList.TableName, ex);
				}
			}

			// remove all failed tables
			for(int i=0;i<failedRetrieval.Count;i++)
			{
				// Removal after the loop. The primary key pass below therefore only sees tables
				// that kept their fields.
				this._currentSchema.Tables.Remove((string)failedRetrieval[i]);
			}

			// find all primary key fields, apply it to the metadata. We'll do that separately to make the code clearer.
			queryColumns = "SELECT ALL_CONS_COLUMNS.TABLE_NAME, ALL_CONS_COLUMNS.COLUMN_NAME, ALL_CONS_COLUMNS.POSITION ";
			queryColumns += "FROM ";
			queryColumns += " ALL_CONS_COLUMNS, ALL_CONSTRAINTS ";
			queryColumns += "WHERE ";
			queryColumns += " ALL_CONS_COLUMNS.CONSTRAINT_NAME = ALL_CONSTRAINTS.CONSTRAINT_NAME ";
			queryColumns += " AND ALL_CONS_COLUMNS.OWNER = ALL_CONSTRAINTS.OWNER ";
			// Constraint type 'P' selects primary keys only. This covers all tables of the owner,
			// and the ContainsKey check below filters them against the table list.
			queryColumns += " AND ALL_CONSTRAINTS.CONSTRAINT_TYPE='P'";
			queryColumns += " AND ALL_CONSTRAINTS.OWNER=:schemaOwner";
			queryColumns += " ORDER BY ALL_CONS_COLUMNS.TABLE_NAME, ALL_CONS_COLUMNS.COLUMN_NAME, ALL_CONS_COLUMNS.POSITION ";

			selectCommand = new OracleCommand(queryColumns);
			selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			selectCommand.Parameters.Add(new OracleParameter("schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			viewDescribingTable = new DataTable();
			adapter = new OracleDataAdapter(selectCommand);

			selectCommand.Connection = openOracleConnection;
			selectCommand.CommandType = System.Data.CommandType.Text;

			adapter.Fill(viewDescribingTable);
			if (viewDescribingTable.Rows.Count > 0)
			{
				string pkTableName = string.Empty;

				for (int i = 0; i < viewDescribingTable.Rows.Count; i++)
				{
					pkTableName = viewDescribingTable.Rows[i]["TABLE_NAME"].ToString().Trim();

					// find the existent table in the table list
					if (this._currentSchema.Tables.ContainsKey(pkTableName))
					{
						IDBTable toUse = (IDBTable)this._currentSchema.Tables[pkTableName];

						// now find the field and update the IsPrimaryKey flag, and place it in the PK collection. 
						string fieldName = viewDescribingTable.Rows[i]["COLUMN_NAME"].ToString().Trim();

						// The column name must match a field of the table as loaded above.
						IDBTableField field = toUse.GetFieldByFieldName(fieldName);

						field.IsPrimaryKey = true;
						// Keyed by ordinal, so primary key fields come out in column order rather
						// than in constraint position order.
						if (!toUse.PrimaryKeyFields.ContainsKey(field.OrdinalPosition))
						{
							toUse.PrimaryKeyFields.Add(field.OrdinalPosition, field);
						}
					}
				}
			}
		}


		/// <summary>
		/// Retrieves all columns of all table synonyms in the current schema. These columns are stored
		/// in the table objects of the synonyms. 
		/// </summary>
		/// <param name="openOracleConnection">the open connection to use</param>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		private void PopulateAllSynonymTableFields(OracleConnection openOracleConnection)
		{
			string queryColumns = "SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT";

			if(this._serverVersion > 8)
			{
				queryColumns += ", CHAR_LENGTH";
			}

			queryColumns	+= " FROM ALL_TAB_COLUMNS WHERE OWNER=:schemaOwner AND TABLE_NAME=:tableName ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";


			OracleCommand	selectCommand = new OracleCommand(queryColumns);
			selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			OracleParameter schemaOwner = new OracleParameter("schemaOwner", OracleDbType.Varchar2, 250, System.Data.ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			// No value is set here. The owner is set per synonym, because each target can belong
			// to a different schema.
			selectCommand.Parameters.Add(schemaOwner);
			OracleParameter tableName = new OracleParameter("tableName", OracleDbType.Varchar2, 250, System.Data.ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			selectCommand.Parameters.Add(tableName);

			DataTable viewDescribingTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);

			selectCommand.Connection = openOracleConnection;
			selectCommand.CommandType = System.Data.CommandType.Text;


			// map specific types of the given dbdriver to .NET types. 
			OracleDBDriver driver = new OracleDBDriver();

			// create an exception list of failed attempts to instantiate the metadata for
			// a specific table. Table's which fail are removed from the list of tables.
			ArrayList failedRetrieval = new ArrayList();
			 
			for(int i = 0; i < this._synonymTables.Count; i++)
			{
				SynonymDBTable currentSynonymTable = (SynonymDBTable)this._synonymTables.GetByIndex(i);
				IDBTable tableInList = currentSynonymTable.TableObject;
				tableName.Value = currentSynonymTable.OriginalTableName;
				// Both parameters are bound to the synonym's target, not to the synonym itself.
				schemaOwner.Value = currentSynonymTable.OriginalSchema;

				viewDescribingTable.Clear();
				// Fill sits outside the try. Its exceptions therefore bypass the per-table
				// handlers below.
				adapter.Fill(viewDescribingTable);
				
				// found table's field specifications
				try
				{
					// setup list of primary key fields, of the current table
					SortedList tableFields = new SortedList();
					Hashtable fieldNames = new Hashtable();

					// get the tabledefinition of the table specified.
					for(int r=0;r<viewDescribingTable.Rows.Count;r++)
					{
						IDBTableField fieldToAdd = new DBTableField();
						fieldToAdd.FieldName = viewDescribingTable.Rows[r]["COLUMN_NAME"].ToString();
						fieldToAdd.OrdinalPosition = r+1;
						fieldToAdd.TypeDefinition.DBType = OracleDBDriver.String2DBType(viewDescribingTable.Rows[r]["DATA_TYPE"].ToString().TrimEnd());
						// map field to .NET type. 
						if(fieldToAdd.TypeDefinition.DBType == (int)SystemDBTypes.UserDefinedType)
						{
							// Reports the target table's name. The catch below logs under the
							// synonym's name.
							throw new ApplicationException("Table " + currentSynonymTable.OriginalTableName + " contains a user defined datatype which is not supported by the .NET driver: '" + viewDescribingTable.Rows[r]["DATA_TYPE"].ToString() + "'");
						}
						fieldToAdd.TypeDefinition.DBTypeAsString = driver.DBType2String(fieldToAdd.TypeDefinition.DBType);
						fieldToAdd.TypeDefinition.Length = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_LENGTH"]);
						fieldToAdd.TypeDefinition.RequiresInsertValue = driver.DBTypeRequiresInsertValue(fieldToAdd.TypeDefinition.DBType);

						if(viewDescribingTable.Rows[r]["DATA_PRECISION"].ToString().Length > 0)
						{
							fieldToAdd.TypeDefinition.Precision = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_PRECISION"]);
						}
						if(viewDescribingTable.Rows[r]["DATA_SCALE"].ToString().Length > 0)
						{
							fieldToAdd.TypeDefinition.Scale = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_SCALE"]);
						}

						// in oracle NUMBER types don't have a precision, but for the generator we need a default length. We default to 38. Not to 22 because oracle itself
						// supports 9.99999999999999999999999999999999999999E+125. 
						if(fieldToAdd.TypeDefinition.DBType == (int)OracleDbTypes.Number && fieldToAdd.TypeDefinition.Precision == 0)
						{
							fieldToAdd.TypeDefinition.Precision = 38;
						}

						fieldToAdd.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType(fieldToAdd.TypeDefinition.DBType, fieldToAdd.TypeDefinition.Precision, fieldToAdd.TypeDefinition.Scale);

						if(viewDescribingTable.Columns.Contains("CHAR_LENGTH") && viewDescribingTable.Rows[r].ToString().Length > 0)
						{
							if (!viewDescribingTable.Rows[r].IsNull("CHAR_LENGTH") && Convert.ToInt32(viewDescribingTable.Rows[r]["CHAR_LENGTH"]) > 0)
							{
								fieldToAdd.TypeDefinition.Length = Convert.ToInt32(viewDescribingTable.Rows[r]["CHAR_LENGTH"]);
							}
						}

						fieldToAdd.IsComputed = false;
						fieldToAdd.IsIdentity = false;
						fieldToAdd.IsRowGUID = false;
						fieldToAdd.IsNullable = viewDescribingTable.Rows[r]["NULLABLE"].ToString().ToUpper(CultureInfo.InvariantCulture)=="Y";
						fieldToAdd.DefaultValue = viewDescribingTable.Rows[r]["DATA_DEFAULT"].ToString();
						fieldToAdd.TypeDefinition.UserDefinedTypeCatalog = "";	// unsupported in oracle
						fieldToAdd.TypeDefinition.UserDefinedTypeOwner = "";	// unsupported in oracle
						fieldToAdd.TypeDefinition.UserDefinedTypeName = "";		// unsupported in oracle
						fieldToAdd.IsTimeStamp = false;		// unsupported in oracle in general
						fieldToAdd.ParentTable = currentSynonymTable.TableObject;
						// no foreign key is known by this query, so we can safely set default now
						fieldToAdd.IsForeignKey = false;
						fieldToAdd.IsPrimaryKey = false;	// is set in the PK fetch method. It's easier to do so by executing the PK retrieval query.
						SetRealFieldLength(fieldToAdd.TypeDefinition);
						// example CLASS_NO has data_precision 10 and data_length 22. The .net driver quits when all actual data doesn't fit in the decimal type.
						if(fieldToAdd.TypeDefinition.Precision > 38)
						{
							fieldToAdd.TypeDefinition.Precision = 38;
						}
						tableFields.Add(fieldToAdd.OrdinalPosition, fieldToAdd);
						fieldNames.Add(fieldToAdd.FieldName, fieldToAdd);
					}
					fieldNames.Clear();
					tableInList.Fields = tableFields;
				}
				catch(OracleException ex)
				{
					WrapAndThrowOracleException(ex);
				}
				catch(InvalidCastException ex)
				{
					((DBSchema)this._currentSchema).LogError(ex, "Synonym '" + tableInList.TableName + "' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllSynonymTableFields");
					// The whole synonym object is collected, because removal needs both the
					// synonym name and the target key.
					failedRetrieval.Add(currentSynonymTable);
				}
				catch(ApplicationException ex)
				{
					((DBSchema)this._currentSchema).LogError(ex, "Table '" + tableInList.TableName + "' removed from list due to an internal exception in Field population: " + ex.Message, "OracleSchemaRetriever::PopulateAllSynonymTableFields");
					failedRetrieval.Add(currentSynonymTable);
				}
				catch(Exception ex)
				{
					throw new Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllSynonymTableFields: " + ex.Message, ex);
				}
			}

			// remove all failed tables
			for(int i=0;i<failedRetrieval.Count;i++)
			{
				SynonymDBTable toRemove = (SynonymDBTable)failedRetrieval[i];
				// Both maps are cleaned, so the primary key lookup below no longer finds a removed
				// synonym.
				this._synonymTables.Remove(toRemove.TableObject.TableName);
				this._tableNameToSynonym.Remove(toRemove.OriginalSchema + "." + toRemove.OriginalTableName);
			}

			// find all primary key fields, apply it to the metadata. We'll do that separately to make the code clearer.
			queryColumns = "SELECT CC.OWNER, CC.TABLE_NAME, CC.COLUMN_NAME, CC.POSITION ";
			queryColumns += "FROM ";
			queryColumns += " ALL_CONS_COLUMNS CC, ALL_CONSTRAINTS C ";
			queryColumns += "WHERE ";
			queryColumns += " CC.CONSTRAINT_NAME = C.CONSTRAINT_NAME ";
			queryColumns += " AND CC.OWNER = C.OWNER ";
			queryColumns += " AND C.CONSTRAINT_TYPE='P'";
			// Restricts constraints to tables that are the target of a synonym owned by the schema
			// owner.
			queryColumns += " AND EXISTS (SELECT * FROM ALL_SYNONYMS S WHERE OWNER=:schemaOwner AND CC.TABLE_NAME=S.TABLE_NAME AND CC.OWNER = S.TABLE_OWNER)";
			queryColumns += " ORDER BY CC.TABLE_NAME, CC.COLUMN_NAME ";

			selectCommand = new OracleCommand(queryColumns);
			selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			selectCommand.Parameters.Add(new OracleParameter("schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			viewDescribingTable = new DataTable();
			adapter = new OracleDataAdapter(selectCommand);

			selectCommand.Connection = openOracleConnection;
			selectCommand.CommandType = System.Data.CommandType.Text;

			adapter.Fill(viewDescribingTable);
			if (viewDescribingTable.Rows.Count > 0)
			{
				string lookupName = string.Empty;

				for (int i = 0; i < viewDescribingTable.Rows.Count; i++)
				{
					// Builds the same "OWNER.TABLE" key as RetrieveAllTablesViewsSynonyms, for
					// example "HR.EMP".
					lookupName = viewDescribingTable.Rows[i]["OWNER"].ToString().Trim() + "." + viewDescribingTable.Rows[i]["TABLE_NAME"].ToString().Trim();

					// find the existent table in the table list
					if (this._tableNameToSynonym.ContainsKey(lookupName))
					{
						// When a target has several synonyms, the primary key goes to the single
						// synonym that was kept for it.
						SynonymDBTable synonym = (SynonymDBTable)this._tableNameToSynonym[lookupName];
						IDBTable toUse = synonym.TableObject;

						// now find the field and update the IsPrimaryKey flag, and place it in the PK collection. 
						string fieldName = viewDescribingTable.Rows[i]["COLUMN_NAME"].ToString().Trim();
						IDBTableField field = toUse.GetFieldByFieldName(fieldName);

						field.IsPrimaryKey = true;
						if (!toUse.PrimaryKeyFields.ContainsKey(field.OrdinalPosition))
						{
							toUse.PrimaryKeyFields.Add(field.OrdinalPosition, field);
						}
					}
				}
			}
		}


		/// <summary>
		/// Retrieves all columns of all Views in the current schema. These columns are stored
		/// in the instances of View in the current schema.
		/// </summary>
		/// <param name="openOracleConnection">the open connection to use</param>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		private void PopulateAllViewFields(OracleConnection openOracleConnection)
		{
			string queryColumns = "SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT";

			if(this._serverVersion > 8)
			{
				queryColumns += ", CHAR_LENGTH";
			}

			queryColumns	+= " FROM ALL_TAB_COLUMNS WHERE OWNER=:schemaOwner AND TABLE_NAME=:viewName ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";


			OracleCommand	selectCommand = new OracleCommand(queryColumns);
			selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			OracleParameter schemaOwner = new OracleParameter("schemaOwner", OracleDbType.Varchar2, 250, System.Data.ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			// The owner stays fixed for all plain views. Only the view name changes per iteration.
			schemaOwner.Value = this._currentSchema.SchemaOwner;
			selectCommand.Parameters.Add(schemaOwner);
			OracleParameter viewName = new OracleParameter("viewName", OracleDbType.Varchar2, 250, System.Data.ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			selectCommand.Parameters.Add(viewName);

			OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);

			selectCommand.Connection = openOracleConnection;
			selectCommand.CommandType = System.Data.CommandType.Text;
			// map specific types of the given dbdriver to .NET types. 
			OracleDBDriver driver = new OracleDBDriver();
			DataTable viewDescribingTable = new DataTable();
			// create an exception list of failed attempts to instantiate the metadata for
			// a specific Table. View's which fail are removed from the list of tables.
			ArrayList failedRetrieval = new ArrayList();
			for(int i = 0; i < this._currentSchema.Views.Count; i++)
			{
				IDBView viewInList = (IDBView)this._currentSchema.Views.GetByIndex(i);
				viewName.Value = viewInList.ViewName;
				viewDescribingTable.Clear();
				// Fill is outside the try, as for synonym tables.
				adapter.Fill(viewDescribingTable);
				// found View's field specifications
				try
				{
					// setup list of primary key fields, of the current View
					SortedList viewFields = new SortedList();
					// get the tabledefinition of the View specified.
					for(int r=0;r<viewDescribingTable.Rows.Count;r++)
					{
						// View fields get no nullability, default value or key flags; only type
						// information is set.
						IDBViewField viewColumnToAdd = new DBViewField();
						viewColumnToAdd.FieldName = viewDescribingTable.Rows[r]["COLUMN_NAME"].ToString();
						viewColumnToAdd.OrdinalPosition = r+1;
						viewColumnToAdd.TypeDefinition.DBType = OracleDBDriver.String2DBType(viewDescribingTable.Rows[r]["DATA_TYPE"].ToString().TrimEnd());
						// map field to .NET type. 
						if(viewColumnToAdd.TypeDefinition.DBType == (int)SystemDBTypes.UserDefinedType)
						{
							// Thrown as ApplicationException so only this view is dropped.
							throw new ApplicationException("View " + viewInList.ViewName + " contains a user defined datatype which is not supported by the .NET driver: '" + viewDescribingTable.Rows[r]["DATA_TYPE"].ToString() + "'");
						}
						viewColumnToAdd.TypeDefinition.DBTypeAsString = driver.DBType2String(viewColumnToAdd.TypeDefinition.DBType);
						viewColumnToAdd.TypeDefinition.Length = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_LENGTH"]);
						viewColumnToAdd.TypeDefinition.RequiresInsertValue = driver.DBTypeRequiresInsertValue(viewColumnToAdd.TypeDefinition.DBType);

						if(viewDescribingTable.Rows[r]["DATA_PRECISION"].ToString().Length > 0)
						{
							viewColumnToAdd.TypeDefinition.Precision = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_PRECISION"]);
						}
						if(viewDescribingTable.Rows[r]["DATA_SCALE"].ToString().Length > 0)
						{
							viewColumnToAdd.TypeDefinition.Scale = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_SCALE"]);
						}

						// in oracle NUMBER types don't have a precision, but for the generator we need a default length. We default to 38. Not to 22 because oracle itself
						// supports 9.99999999999999999999999999999999999999E+125. 
						if(viewColumnToAdd.TypeDefinition.DBType == (int)OracleDbTypes.Number && viewColumnToAdd.TypeDefinition.Precision == 0)
						{
							viewColumnToAdd.TypeDefinition.Precision = 38;
						}

						viewColumnToAdd.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType(viewColumnToAdd.TypeDefinition.DBType, viewColumnToAdd.TypeDefinition.Precision, viewColumnToAdd.TypeDefinition.Scale);

						if(viewDescribingTable.Columns.Contains("CHAR_LENGTH") && viewDescribingTable.Rows[r].ToString().Length > 0)
						{
							if (!viewDescribingTable.Rows[r].IsNull("CHAR_LENGTH") && Convert.ToInt32(viewDescribingTable.Rows[r]["CHAR_LENGTH"]) > 0)
							{
								viewColumnToAdd.TypeDefinition.Length = Convert.ToInt32(viewDescribingTable.Rows[r]["CHAR_LENGTH"]);
							}
						}

						viewColumnToAdd.TypeDefinition.UserDefinedTypeCatalog = "";	// unsupported in oracle
						viewColumnToAdd.TypeDefinition.UserDefinedTypeOwner = "";	// unsupported in oracle
						viewColumnToAdd.TypeDefinition.UserDefinedTypeName = "";		// unsupported in oracle

						viewColumnToAdd.ParentView = viewInList;
						SetRealFieldLength(viewColumnToAdd.TypeDefinition);
						// example CLASS_NO has data_precision 10 and data_length 22. The .net driver quits when all actual data doesn't fit in the decimal type.
						if(viewColumnToAdd.TypeDefinition.Precision > 38)
						{
							viewColumnToAdd.TypeDefinition.Precision = 38;
						}
						viewFields.Add(viewColumnToAdd.OrdinalPosition, viewColumnToAdd);
					}
					viewInList.Fields = viewFields;
				}
				catch(OracleException ex)
				{
					WrapAndThrowOracleException(ex);
				}
				catch(InvalidCastException ex)
				{
					((DBSchema)this._currentSchema).LogError(ex, "View '" + viewInList.ViewName + "' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllViewFields");
					// Removal is deferred until after the loop, as for tables.
					failedRetrieval.Add(viewInList.ViewName);
				}
				catch(ApplicationException ex)
				{
					((DBSchema)this._currentSchema).LogError(ex, "View '" + viewInList.ViewName + "' removed from list due to an internal exception in Field population: " + ex.Message, "OracleSchemaRetriever::PopulateAllViewFields");
					failedRetrieval.Add(viewInList.ViewName);
				}
				catch(Exception ex)
				{
					throw new Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllViewFields: " + ex.Message, ex);
				}
			}
			// remove all failed Views
			for(int i=0;i<failedRetrieval.Count;i++)
			{
				this._currentSchema.Views.Remove((string)failedRetrieval[i]);
			}
		}


		/// <summary>
		/// Retrieves all columns of all view synonyms in the current schema. These columns are stored
		/// in the local lists of synonyms.
		/// </summary>
		/// <param name="openOracleConnection">the open connection to use</param>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		private void PopulateAllSynonymViewFields(OracleConnection openOracleConnection)
		{
			string queryColumns = "SELECT COLUMN_NAME, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, DATA_DEFAULT";

			if(this._serverVersion > 8)
			{
				queryColumns += ", CHAR_LENGTH";
			}

			queryColumns	+= " FROM ALL_TAB_COLUMNS WHERE OWNER=:schemaOwner AND TABLE_NAME=:viewName ORDER BY TABLE_NAME ASC, COLUMN_ID ASC";


			OracleCommand	selectCommand = new OracleCommand(queryColumns);
			selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			// Owner and view name are set per synonym, from the target view.
			OracleParameter schemaOwner = new OracleParameter("schemaOwner", OracleDbType.Varchar2, 250, System.Data.ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			selectCommand.Parameters.Add(schemaOwner);
			OracleParameter viewName = new OracleParameter("viewName", OracleDbType.Varchar2, 250, System.Data.ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, "");
			selectCommand.Parameters.Add(viewName);

			OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);

			selectCommand.Connection = openOracleConnection;
			selectCommand.CommandType = System.Data.CommandType.Text;
			// map specific types of the given dbdriver to .NET types. 
			OracleDBDriver driver = new OracleDBDriver();
			DataTable viewDescribingTable = new DataTable();
			// create an exception list of failed attempts to instantiate the metadata for
			// a specific Table. View's which fail are removed from the list of tables.
			ArrayList failedRetrieval = new ArrayList();
			for(int i = 0; i < this._synonymViews.Count; i++)
			{
				SynonymDBView currentSynonymView = (SynonymDBView)this._synonymViews.GetByIndex(i);
				IDBView viewInList = currentSynonymView.ViewObject;
				viewName.Value = currentSynonymView.OriginalViewName;
				schemaOwner.Value = currentSynonymView.OriginalSchema;
				viewDescribingTable.Clear();
				adapter.Fill(viewDescribingTable);
				// found View's field specifications
				try
				{
					// setup list of primary key fields, of the current View
					SortedList viewFields = new SortedList();
					// get the tabledefinition of the View specified.
					for(int r=0;r<viewDescribingTable.Rows.Count;r++)
					{
						IDBViewField viewColumnToAdd = new DBViewField();
						viewColumnToAdd.FieldName = viewDescribingTable.Rows[r]["COLUMN_NAME"].ToString();
						viewColumnToAdd.OrdinalPosition = r+1;
						viewColumnToAdd.TypeDefinition.DBType = OracleDBDriver.String2DBType(viewDescribingTable.Rows[r]["DATA_TYPE"].ToString().TrimEnd());
						// map field to .NET type. 
						if(viewColumnToAdd.TypeDefinition.DBType == (int)SystemDBTypes.UserDefinedType)
						{
							throw new ApplicationException("View " + currentSynonymView.OriginalViewName + " contains a user defined datatype which is not supported by the .NET driver: '" + viewDescribingTable.Rows[r]["DATA_TYPE"].ToString() + "'");
						}
						viewColumnToAdd.TypeDefinition.DBTypeAsString = driver.DBType2String(viewColumnToAdd.TypeDefinition.DBType);
						viewColumnToAdd.TypeDefinition.Length = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_LENGTH"]);
						viewColumnToAdd.TypeDefinition.RequiresInsertValue = driver.DBTypeRequiresInsertValue(viewColumnToAdd.TypeDefinition.DBType);

						if(viewDescribingTable.Rows[r]["DATA_PRECISION"].ToString().Length > 0)
						{
							viewColumnToAdd.TypeDefinition.Precision = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_PRECISION"]);
						}
						if(viewDescribingTable.Rows[r]["DATA_SCALE"].ToString().Length > 0)
						{
							viewColumnToAdd.TypeDefinition.Scale = Convert.ToInt32(viewDescribingTable.Rows[r]["DATA_SCALE"]);
						}

						// in oracle NUMBER types don't have a precision, but for the generator we need a default length. We default to 38. Not to 22 because oracle itself
						// supports 9.99999999999999999999999999999999999999E+125. 
						if(viewColumnToAdd.TypeDefinition.DBType == (int)OracleDbTypes.Number && viewColumnToAdd.TypeDefinition.Precision == 0)
						{
							viewColumnToAdd.TypeDefinition.Precision = 38;
						}

						viewColumnToAdd.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType(viewColumnToAdd.TypeDefinition.DBType, viewColumnToAdd.TypeDefinition.Precision, viewColumnToAdd.TypeDefinition.Scale);

						viewColumnToAdd.TypeDefinition.UserDefinedTypeCatalog = "";	// unsupported in oracle
						viewColumnToAdd.TypeDefinition.UserDefinedTypeOwner = "";	// unsupported in oracle
						viewColumnToAdd.TypeDefinition.UserDefinedTypeName = "";		// unsupported in oracle

						// Character length is applied only when the column exists, is not null and
						// is positive.
						if(viewDescribingTable.Columns.Contains("CHAR_LENGTH") && !viewDescribingTable.Rows[r].IsNull("CHAR_LENGTH") && Convert.ToInt32(viewDescribingTable.Rows[r]["CHAR_LENGTH"]) > 0)
						{
							if (Convert.ToInt32(viewDescribingTable.Rows[r]["CHAR_LENGTH"]) > 0)
							{
								viewColumnToAdd.TypeDefinition.Length = Convert.ToInt32(viewDescribingTable.Rows[r]["CHAR_LENGTH"]);
							}
						}

						viewColumnToAdd.ParentView = viewInList;
						SetRealFieldLength(viewColumnToAdd.TypeDefinition);
						// example CLASS_NO has data_precision 10 and data_length 22. The .net driver quits when all actual data doesn't fit in the decimal type.
						if(viewColumnToAdd.TypeDefinition.Precision > 38)
						{
							viewColumnToAdd.TypeDefinition.Precision = 38;
						}
						viewFields.Add(viewColumnToAdd.OrdinalPosition, viewColumnToAdd);
					}
					viewInList.Fields = viewFields;
				}
				catch(OracleException ex)
				{
					WrapAndThrowOracleException(ex);
				}
				catch(InvalidCastException ex)
				{
					((DBSchema)this._currentSchema).LogError(ex, "View '" + currentSynonymView.ViewObject.ViewName + "' removed from list due to cast exception in Field population.", "OracleSchemaRetriever::PopulateAllSynonymViewFields");
					failedRetrieval.Add(currentSynonymView);
				}
				catch(ApplicationException ex)
				{
					((DBSchema)this._currentSchema).LogError(ex, "View '" + currentSynonymView.ViewObject.ViewName + "' removed from list due to an internal exception in Field population: " + ex.Message, "OracleSchemaRetriever::PopulateAllSynonymViewFields");
					failedRetrieval.Add(currentSynonymView);
				}
				catch(Exception ex)
				{
					throw new Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllSynonymViewFields: " + ex.Message, ex);
				}
			}

			// remove all failed Views
			for(int i=0;i<failedRetrieval.Count;i++)
			{
				SynonymDBView toRemove = (SynonymDBView)failedRetrieval[i];
				// Removes the entry under the synonym name and the one under the "OWNER.VIEW"
				// target key.
				this._synonymViews.Remove(toRemove.ViewObject.ViewName);
				this._viewNameToSynonym.Remove(toRemove.OriginalSchema + "." + toRemove.OriginalViewName);
			}
		}


		/// <summary>
		/// Retrieves all parameters of all stored procedures specified in the current schema. These parameters are added to the storedprocedure instance in the schema.
		/// </summary>
		/// <param name="openOracleConnection">the open connection to use</param>
		/// <exception cref="Exception">Thrown when an unrecoverable exception was caught.</exception>
		private void PopulateAllStoredProcedureParameters(OracleConnection openOracleConnection)
		{
			// Only do this work if there are stored procedures to process.
			if(this._currentSchema.StoredProcedures.Count<=0)
			{
				// Parameters are only attached to procedures that are already listed, so with an
				// empty list the query is not run at all.
				return;
			}
			// DATA_LEVEL 0 keeps only top-level arguments and leaves out the attributes of
			// composite types.
			string queryStoredProcedures = "SELECT OBJECT_NAME AS PROC_NAME, PACKAGE_NAME, ARGUMENT_NAME, POSITION, DATA_TYPE, IN_OUT, DATA_LENGTH, DATA_PRECISION, DATA_SCALE FROM ALL_ARGUMENTS WHERE OWNER=:schemaOwner AND DATA_LEVEL =0 ORDER BY PACKAGE_NAME, OBJECT_NAME, POSITION";

			OracleCommand	selectCommand	= new OracleCommand(queryStoredProcedures);
			selectCommand.CommandTimeout = DBDriverBase.CommandTimeOut;
			selectCommand.Parameters.Add(new OracleParameter("schemaOwner", OracleDbType.Varchar2, this._currentSchema.SchemaOwner, ParameterDirection.Input));
			DataTable viewDescribingTable = new DataTable();
			OracleDataAdapter adapter = new OracleDataAdapter(selectCommand);

			selectCommand.Connection = openOracleConnection;
			selectCommand.CommandType = System.Data.CommandType.Text;
			adapter.Fill(viewDescribingTable);

			// map specific types of the given dbdriver to .NET types. 
			OracleDBDriver driver = new OracleDBDriver();

			// create an exception list of failed attempts to instantiate the metadata for
			// a specific stored procedure. 
			ArrayList failedRetrieval = new ArrayList();

			// track the sp names.
			string prevSPName = string.Empty;
			
			// the stored procedure currently processed
			IDBStoredProcedure sp = null;

			// the names of the sps present in the db.
			for(int i=0;i<viewDescribingTable.Rows.Count; i++)
			{
				// Remembers the previous row's procedure key so a change of key marks the start of a
				// new procedure. This works only because the query orders by PACKAGE_NAME,
				// OBJECT_NAME, POSITION, which keeps all arguments of one procedure on adjacent
				// rows. The compared key includes the package name.
				string temp = prevSPName;
				prevSPName = (string)viewDescribingTable.Rows[i]["PROC_NAME"];

				// retrieve the package and the procedure name
				string packageName = viewDescribingTable.Rows[i]["PACKAGE_NAME"].ToString();
				string procedureName = prevSPName;
				// For packaged routines the key becomes "PACKAGE.PROC". This matches the
				// "OBJECT_NAME.PROCEDURE_NAME" keys that RetrieveAllStoredProcedures builds, so
				// the lookup below finds the packaged entry.
				if(packageName.Length > 0)
				{
					procedureName = packageName + "." + (string)viewDescribingTable.Rows[i]["PROC_NAME"];
				}
				prevSPName = procedureName;

				// Rows for procedures that are not in StoredProcedures are ignored. That covers
				// procedures filtered out earlier, removed because they failed, or skipped as
				// overloads.
				if(this._currentSchema.StoredProcedures.ContainsKey(procedureName))
				{
					if(temp != prevSPName)
					{
						// a new SP retrieved
						// In Oracle, the ResultSet type is a new type, we need to simulate that this is a SP
						// with resultsets
						sp = (IDBStoredProcedure)this._currentSchema.StoredProcedures[procedureName];
						// The resultset count restarts at zero for each new procedure and is
						// raised below once per REF CURSOR parameter.
						sp.AmountResultsets = 0;
					}
					IDBStoredProcedureParameter parameterToAdd = new DBStoredProcedureParameter();

					try
					{
						string parameterName = viewDescribingTable.Rows[i]["ARGUMENT_NAME"].ToString();
						if(parameterName.Length > 0)
						{
							parameterToAdd.ParameterName = parameterName;
						}
						else
						{
							// A row with an empty ARGUMENT_NAME describes a function's return
							// value, so it gets the fixed name RETURN_VALUE.
							parameterToAdd.ParameterName = "RETURN_VALUE";
						}
						// POSITION 0 is the return value slot. The OUT case in the direction
						// switch below relies on this.
						parameterToAdd.OrdinalPosition = Convert.ToInt32(viewDescribingTable.Rows[i]["POSITION"]);
						string dbTypeString = viewDescribingTable.Rows[i]["DATA_TYPE"].ToString().TrimEnd();
						// A row with no DATA_TYPE carries no real parameter, for example the
						// single row a procedure without arguments can produce. Such a row is
						// skipped before anything is added.
						if(dbTypeString.Length <= 0)
						{
							// no type, skip the parameter
							continue;
						}
						parameterToAdd.TypeDefinition.DBType = OracleDBDriver.String2DBType(dbTypeString);

						if(parameterToAdd.TypeDefinition.DBType == (int)SystemDBTypes.UserDefinedType)
						{
							// Thrown as ArgumentOutOfRangeException so the matching catch below
							// drops only this procedure instead of ending the whole retrieval.
							throw new ArgumentOutOfRangeException(parameterToAdd.ParameterName, viewDescribingTable.Rows[i]["DATA_TYPE"].ToString(), "Parameter's type is seen as a UDT and therefore not supported.");
						}
						parameterToAdd.TypeDefinition.DBTypeAsString = driver.DBType2String(parameterToAdd.TypeDefinition.DBType);

						if(viewDescribingTable.Rows[i]["DATA_PRECISION"].ToString().Length > 0)
						{
							parameterToAdd.TypeDefinition.Precision = Convert.ToInt32(viewDescribingTable.Rows[i]["DATA_PRECISION"]);
						}
						if(viewDescribingTable.Rows[i]["DATA_SCALE"].ToString().Length > 0)
						{
							parameterToAdd.TypeDefinition.Scale = Convert.ToInt32(viewDescribingTable.Rows[i]["DATA_SCALE"]);
							// A negative scale is stored as its absolute value. For example, a
							// scale of -2 becomes 2.
							if(parameterToAdd.TypeDefinition.Scale < 0)
							{
								parameterToAdd.TypeDefinition.Scale = -parameterToAdd.TypeDefinition.Scale;
							}
						}
						if(viewDescribingTable.Rows[i]["DATA_LENGTH"].ToString().Length > 0)
						{
							// For NUMBER parameters without a precision, DATA_LENGTH is used as
							// the precision. For example, DATA_LENGTH 22 with no DATA_PRECISION
							// gives precision 22, so the 38 default below is not reached in that
							// case.
							if(parameterToAdd.TypeDefinition.DBType == (int)OracleDbTypes.Number)
							{
								if(parameterToAdd.TypeDefinition.Precision == 0)
								{
									parameterToAdd.TypeDefinition.Precision = Convert.ToInt32(viewDescribingTable.Rows[i]["DATA_LENGTH"]);
								}
							}
							else
							{
								// For every type other than NUMBER, DATA_LENGTH is the parameter's
								// length.
								parameterToAdd.TypeDefinition.Length = Convert.ToInt32(viewDescribingTable.Rows[i]["DATA_LENGTH"]);
							}
						}

						// go over the default length etc. settings for the specific field types and set them if they're not set yet.
						switch((OracleDbTypes)parameterToAdd.TypeDefinition.DBType)
						{
							case OracleDbTypes.Char:
								if(parameterToAdd.TypeDefinition.Length <= 0)
								{
									// unspecified, resultset field
									parameterToAdd.TypeDefinition.Length = 2000;	// for now, a safe length. This might need changing.
								}
								break;
							case OracleDbTypes.Date:
								if(parameterToAdd.TypeDefinition.Precision <= 0)
								{
									parameterToAdd.TypeDefinition.Precision = 19;
								}
								break;
							case OracleDbTypes.Float:
								if(parameterToAdd.TypeDefinition.Precision <= 0)
								{
									parameterToAdd.TypeDefinition.Precision = 15;
								}
								break;
							case OracleDbTypes.Number:
								if(parameterToAdd.TypeDefinition.Precision == 0)
								{
									parameterToAdd.TypeDefinition.Precision = 38;
								}
								break;
							case OracleDbTypes.NVarChar2:
							case OracleDbTypes.VarChar:
							case OracleDbTypes.VarChar2:
								if(parameterToAdd.TypeDefinition.Length <= 0)
								{
									parameterToAdd.TypeDefinition.Length = 4000;
								}
								break;
							case OracleDbTypes.NChar:
								if(parameterToAdd.TypeDefinition.Length <= 0)
								{
									parameterToAdd.TypeDefinition.Length = 4000;
								}
								break;
						}
						SetRealFieldLength(parameterToAdd.TypeDefinition);

						// map field to .NET type. 
						parameterToAdd.TypeDefinition.DBTypeAsNETType = driver.DBType2NETType(parameterToAdd.TypeDefinition.DBType, parameterToAdd.TypeDefinition.Precision, parameterToAdd.TypeDefinition.Scale);

						// The System.Data.SqlTypes are also enabled in Oracle, we therefore also test for UDT and UDDT definitions. These UDT
						// parameters require extra work and therefore aren't supported by the generator.
						parameterToAdd.TypeDefinition.UserDefinedTypeCatalog = "";	// unsupported in oracle
						parameterToAdd.TypeDefinition.UserDefinedTypeOwner = "";	// unsupported in oracle
						parameterToAdd.TypeDefinition.UserDefinedTypeName = "";		// unsupported in oracle

						// IN/OUT parameters can break the generator if they aren't specified
						// as OUTPUT type parameters. An OUT parameter at position 0 is the return
						// value. If we find a different type, we'll default to INPUT/OUTPUT type.
						string direction = (string)viewDescribingTable.Rows[i]["IN_OUT"];
						switch(direction)
						{
							case "IN":
								parameterToAdd.Direction = StoredProcedureParameterDirection.Input;
								break;
							case "IN/OUT":
								parameterToAdd.Direction = StoredProcedureParameterDirection.InputOutput;
								break;
							case "OUT":
								// An OUT argument at position 0 is the function result. At any
								// other position it is a plain output parameter.
								if(parameterToAdd.OrdinalPosition == 0)
								{
									parameterToAdd.Direction = StoredProcedureParameterDirection.ReturnValue;
								}
								else
								{
									parameterToAdd.Direction = StoredProcedureParameterDirection.Output;
								}
								break;
							// Any IN_OUT value other than the three known ones is treated as
							// input/output.
							default:
								parameterToAdd.Direction = StoredProcedureParameterDirection.InputOutput;
								break;
						}
						// sp is the procedure found when the name last changed. It is never null
						// here, because a row only gets this far after
						// StoredProcedures.ContainsKey succeeded for it.
						parameterToAdd.ParentStoredProcedure = sp;
						// example CLASS_NO has data_precision 10 and data_length 22. The .net driver quits when all actual data doesn't fit in the decimal type.
						if(parameterToAdd.TypeDefinition.Precision > 38)
						{
							parameterToAdd.TypeDefinition.Precision = 38;
						}

						// Each REF CURSOR parameter counts as one resultset of the procedure and
						// is flagged as a resultset parameter.
						if(parameterToAdd.TypeDefinition.DBType == (int)OracleDbTypes.RefCursor)
						{
							// a resultset
							sp.AmountResultsets++;
							parameterToAdd.IsResultsetParameter = true;
						}
						SetRealFieldLength(parameterToAdd.TypeDefinition);

						// Overloads in a package share positions. Only the first parameter seen at
						// each position is kept; later ones are logged and skipped.
						if(!sp.Parameters.Contains(parameterToAdd.OrdinalPosition))
						{
							sp.Parameters.Add(parameterToAdd.OrdinalPosition, parameterToAdd);
						}
						else
						{
							((DBSchema)this._currentSchema).LogError(null, "Parameter '" + parameterToAdd.ParameterName + "' at position " + parameterToAdd.OrdinalPosition + " is already present in stored procedure '" + sp.StoredProcedureName + "', probably due to overload in package (not supported). Skipped", "OracleSchemaRetriever::PopulateAllStoredProcedureParameters");
						}
					}
					catch(OracleException ex)
					{
						WrapAndThrowOracleException(ex);
					}
					catch(ArgumentOutOfRangeException ex)
					{
						((DBSchema)this._currentSchema).LogError(ex, "Stored procedure '" + procedureName + "' removed from list due to a parameter that has an invalid type.", "OracleSchemaRetriever::PopulateAllStoredProcedureParameters");
						// The failing procedure's name is only collected here. Removal happens
						// after the loop, and later rows of the same procedure still run through
						// this loop.
						failedRetrieval.Add(sp.StoredProcedureName);
					}
					catch(InvalidCastException ex)
					{
						((DBSchema)this._currentSchema).LogError(ex, "Stored procedure '" + procedureName + "' removed from list due to cast exception in Parameter population.", "OracleSchemaRetriever::PopulateAllStoredProcedureParameters");
						failedRetrieval.Add(sp.StoredProcedureName);
					}
					catch(Exception ex)
					{
						throw new Exception("Fatal Exception caught in OracleSchemaRetriever::PopulateAllStoredProcedureParameters: " + ex.Message, ex);
					}
				}
			}

			// remove all failed SPs
			for(int i=0;i<failedRetrieval.Count;i++)
			{
				// SortedList.Remove does nothing for a missing key, so a procedure collected twice
				// is harmless here.
				this._currentSchema.StoredProcedures.Remove((string)failedRetrieval[i]);
			}
		}
		
		
		/// <summary>
		/// Overrides the length of large and raw types to Int32.MaxValue. The result is the same
		/// however often it is called, so calling it twice on one parameter has no further effect.
		/// </summary>
		private void SetRealFieldLength(IDBTypeDefinition typeDefinition)
		{
			switch((OracleDbTypes)typeDefinition.DBType)
			{
				case OracleDbTypes.Blob:
				case OracleDbTypes.Clob:
				case OracleDbTypes.Long:
				case OracleDbTypes.LongRaw:
				case OracleDbTypes.NClob:
				case OracleDbTypes.Raw:
				case OracleDbTypes.XmlType:
					typeDefinition.Length = Int32.MaxValue;
					break;
			}
		}


		/// <summary>
		/// Wraps and rethrows OracleException s, 
		/// as they can contain more than 1 error.
		/// </summary>
		/// <param name="ex">OracleException instance</param>
		private void WrapAndThrowOracleException(OracleException ex)
		{
			StringBuilder sb = new StringBuilder();
			// OracleException can carry several errors. Each one contributes message, number and
			// source.
			for(int i=0;i<((ArrayList)ex.Errors).Count;i++)
			{
				sb.AppendFormat( "Error message: {0}{1}Oracle error: {2}{1}Provider used: {3}{1}", 
							   ex.Errors[i].Message, 
							   Environment.NewLine, 
							   ex.Errors[i].Number.ToString(), 
							   ex.Errors[i].Source);
			}
			// This method always throws. Code that follows its calls in a catch block never runs.
			throw new ApplicationException(sb.ToString(), ex);
		}
		#endregion


		#region Class Property Definition
		/// <summary>
		/// Contains synonym tables for a single schema.
		/// </summary>
		public SortedList SynonymTables
		{
			get
			{
				// Created on first read, so callers get an empty list instead of null before any
				// retrieval.
				if(this._synonymTables == null)
				{
					this._synonymTables = new SortedList();
				}
				return this._synonymTables;
			}
		}


		/// <summary>
		/// Contains synonym views for a single schema.
		/// </summary>
		public SortedList SynonymViews
		{
			get
			{
				if(this._synonymViews == null)
				{
					this._synonymViews = new SortedList();
				}
				return this._synonymViews;
			}
		}

		
		/// <summary>
		/// Contains a sorted list with tablenames as the keys and in the values the Synonym names
		/// for table + owner name of the original tables. Only set when synonyms were fetched.
		/// </summary>
		public SortedList TableNameToSynonym
		{
			// Null until synonyms have been retrieved.
			get { return this._tableNameToSynonym;}
		}
		

		/// <summary>
		/// Contains a sorted list with viewnames as the keys and in the values the Synonym names
		/// for view + owner name of the original views. Only set when synonyms were fetched.
		/// </summary>
		public SortedList ViewNameToSynonym
		{
			get { return this._viewNameToSynonym;}
		}
		#endregion


		internal string OleDbConnectionString
		{
			// Write-only. It is read only by the OLE DB path that is used for version 8 servers.
			set { this._oleDbConnectionString = value; } 
		}
	}
}
