/*
 * Reads an Oracle database's metadata into a catalog. It adds one schema per requested owner, has
 * OracleSchemaRetriever fill each schema's objects, then runs dictionary queries over one
 * OracleConnection to read unique constraints, foreign keys, and table, view and column comments.
 * Synonym tables reported per schema are kept in two per-owner maps. The constraint passes use
 * them to query each synonym's original owner and table, and attach the results to the synonym's
 * table object. Order matters: schemas must exist before schema retrieval, the synonym maps must
 * be filled before the constraint queries, and synonym tables join their schemas only after the
 * foreign key passes.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.OracleClient;

using BRINENOR.EldeRia.Pro.DBDriverCore;

namespace BRINENOR.EldeRia.Pro.DBDrivers.OracleMS
{
	/// <summary>
	/// OracleCatalogRetriever. Used to retrieve Oracle backends into a catalog.
	/// </summary>
	public class OracleCatalogRetriever : DBCatalogRetriever
	{
		/// <summary>
		/// Owner names, each turned into a new DBSchema at the start of RetrieveSchemas; it is read
		/// only there, so it must hold the names before that call.
		/// </summary>
		ArrayList	_schemaNamesToRetrieve;
		/// <summary>
		/// Maps each schema owner to the SortedList of SynonymDBTable objects the schema retriever
		/// reported for it; the unique constraint pass, both foreign key passes and the step that
		/// adds synonym tables to their schemas all read it.
		/// </summary>
		Hashtable	_synonymTablesInCatalog;
		/// <summary>
		/// Maps each schema owner to a SortedList keyed by "owner.table" names, with SynonymDBTable
		/// values; only the synonym foreign key pass reads it, to find the table a primary key
		/// belongs to.
		/// </summary>
		Hashtable	_tableNamesToSynonymNames;

		/// <summary>Constructor</summary>
		public OracleCatalogRetriever()
		{
			// RetrieveSchemas fills the two per-owner maps and nothing here clears them;
			// Hashtable.Add throws on a key already present, so each schema owner can be retrieved
			// only once per instance.
			_schemaNamesToRetrieve = new ArrayList();
			_synonymTablesInCatalog = new Hashtable();
			_tableNamesToSynonymNames = new Hashtable();
		}


		/// <summary>
		/// the workhorse method which retrieves the schemas for the catalog file, using the connectionstring passed and
		/// the options passed.
		/// </summary>
		/// <param name="connectionString">ConnectionString to use to connect to the database</param>
		/// <param name="catalogToRetrieve">Catalog to read schemas from</param>
		/// <param name="fetchFlags">SchemaFetchFlags which enumerate which option to use to retrieve the schemas.</param>
		/// <returns>true if the schemas were succesfully retrieved</returns>
		public override bool RetrieveSchemas(string connectionString, IDBCatalog catalogToRetrieve, SchemaFetchFlags fetchFlags)
		{
			// This connection is opened only after the per-schema pass, for the catalog-wide
			// dictionary queries; the finally block closes it only if it reached the Open state.
			OracleConnection connection = new OracleConnection(connectionString);
			// The same connection string prefixed with the MSDAORA OLE DB provider, handed to the
			// schema retriever as its OLE DB connection string.
			string oledbconn = @"Provider=MSDAORA;"+connectionString;

			try 
			{
				// add the schemas to retrieve to the catalog first.
				bool allSchemasSucceeded = true;

				// Each requested owner becomes an empty schema registered in the catalog under its
				// owner name; every later loop walks catalogToRetrieve.DBSchemas, so schemas
				// already in the catalog are processed as well.
				foreach(string schemaName in _schemaNamesToRetrieve)
				{
					IDBSchema currentSchema = new DBSchema();
					currentSchema.SchemaOwner = schemaName;
					catalogToRetrieve.DBSchemas.Add(currentSchema.SchemaOwner, currentSchema);
					currentSchema.ParentCatalog = catalogToRetrieve;
				}

				OracleSchemaRetriever schemaRetriever = new OracleSchemaRetriever();
				schemaRetriever.OleDbConnectionString = oledbconn;
				schemaRetriever.Properties = this.Properties;
				// Both option values are unboxed straight to bool, so Properties must hold boolean
				// entries for StoredProcedures and Views or the cast throws; procedure
				// preselection runs only when procedures are wanted and views are not.
				bool sprocRetrieval = (bool)this.Properties[CatalogElementRetrievalOption.StoredProcedures];
				sprocRetrieval &= !(bool)this.Properties[CatalogElementRetrievalOption.Views];
				// Example: with the Procedures flag set, StoredProcedures true and Views false,
				// every schema's procedures are fetched here and offered to the selection handler;
				// if any of these three conditions fails, this block is skipped.
				if((fetchFlags & SchemaFetchFlags.Procedures) == SchemaFetchFlags.Procedures)
				{
					if(sprocRetrieval)
					{
						ArrayList allSps = new ArrayList();
						foreach(IDBSchema schemaToUse in catalogToRetrieve.DBSchemas.Values)
						{
							// Fills each schema's StoredProcedures ahead of the main pass, so all
							// procedures across all schemas can be offered to the handler in one
							// list.
							schemaRetriever.RetrieveAllStoredProcedures(connection, schemaToUse);
							allSps.AddRange(schemaToUse.StoredProcedures.Values);
						}
						if(allSps.Count>0)
						{
							Hashtable chosenSps = new Hashtable(allSps.Count);
							// The handler gets every procedure found and fills chosenSps. Each
							// procedure it puts there is then removed from its schema, which is
							// found by its ContainingSchema owner name. When no procedure was
							// found, the handler isn't called.
							this.SelectStoredProcsToRetrieveHandler(catalogToRetrieve.CatalogName, false, allSps, false, ref chosenSps);
							foreach(IDBStoredProcedure sp in chosenSps.Values)
							{
								((IDBSchema)catalogToRetrieve.DBSchemas[sp.ContainingSchema.SchemaOwner]).StoredProcedures.Remove(sp.StoredProcedureName);
							}
						}
					}
				}

				// One progress step per schema plus three catalog steps: unique constraints, then
				// foreign keys with synonym tables and relations, then comments. Example: two
				// schemas give 5 steps, and each is closed by one TaskProgressTaskCompletedHandler
				// call below.
				this.TaskProgressInitHandler(catalogToRetrieve.DBSchemas.Count + 3);
				// The sub-task progress and procedure selection callbacks are forwarded so the
				// schema retriever reports through this retriever's handlers. They are set to null
				// again once the per-schema loop ends.
				schemaRetriever.SubTaskProgressInitHandler = base.SubTaskProgressInitHandler;
				schemaRetriever.SubTaskProgressTaskCompletedHandler = base.SubTaskProgressTaskCompletedHandler;
				schemaRetriever.SubTaskProgressTaskStartHandler = base.SubTaskProgressTaskStartHandler;
				schemaRetriever.SelectStoredProcsToRetrieveHandler = base.SelectStoredProcsToRetrieveHandler;

				foreach(IDBSchema schemaToUse in catalogToRetrieve.DBSchemas.Values)
				{
					this.TaskProgressTaskStartHandler("Retrieving schema '"+schemaToUse.SchemaOwner+"'");
					// The &= lets the loop go on after a failed schema: one failure makes the
					// method return false while the remaining schemas are still retrieved.
					allSchemasSucceeded &= schemaRetriever.RetrieveSchema(connectionString, schemaToUse, fetchFlags);

					// Stores what the schema retriever exposes after this schema. The constraint
					// passes look these lists up by owner, so every schema in the catalog must get
					// an entry here.
					_synonymTablesInCatalog.Add(schemaToUse.SchemaOwner, schemaRetriever.SynonymTables);
					_tableNamesToSynonymNames.Add(schemaToUse.SchemaOwner, schemaRetriever.TableNameToSynonym);
					if((fetchFlags & SchemaFetchFlags.Views) == SchemaFetchFlags.Views)
					{
						// Synonym views join the schema's Views under their view name, but only
						// when views are fetched.
						for(int i = 0; i< schemaRetriever.SynonymViews.Count; i++)
						{
							SynonymDBView synonymView = (SynonymDBView)schemaRetriever.SynonymViews.GetByIndex(i);
							schemaToUse.Views.Add(synonymView.ViewObject.ViewName, synonymView.ViewObject);
						}
					}
					this.TaskProgressTaskCompletedHandler();
				}
				schemaRetriever.SubTaskProgressInitHandler = null;
				schemaRetriever.SubTaskProgressTaskCompletedHandler = null;
				schemaRetriever.SubTaskProgressTaskStartHandler = null;
				schemaRetriever.SelectStoredProcsToRetrieveHandler = null;

				// The unique constraint, foreign key and comment queries below all share this one
				// open connection.
				connection.Open();
				this.TaskProgressTaskStartHandler("Retrieving all Unique Constraint definitions in schemas.");
				// Constraints are read only when relation data is requested, but the progress step
				// is started and completed either way, so the step count set above still matches.
				if((fetchFlags & SchemaFetchFlags.RelationData) == SchemaFetchFlags.RelationData)
				{
					DetermineUniqueConstraints(connection, catalogToRetrieve);
				}
				this.TaskProgressTaskCompletedHandler();

				this.TaskProgressTaskStartHandler("Retrieving all Foreign Key Constraints in schemas.");
				if((fetchFlags & SchemaFetchFlags.RelationData) == SchemaFetchFlags.RelationData)
				{
					DetermineForeignKeyConstraints(connection, catalogToRetrieve);
				}

				// add synonym tables to their schemas
				foreach(DictionaryEntry entry in _synonymTablesInCatalog)
				{
					// Synonym tables enter their schema's Tables only after both constraint
					// passes. The first query of each pass looks tables up by name in Tables, so
					// it sees only the schema's own tables, and synonyms get their constraints
					// from the separate synonym queries. This adding happens whatever the fetch
					// flags are.
					IDBSchema schema = (IDBSchema)catalogToRetrieve.DBSchemas[(string)entry.Key];
					for(int i = 0; i < ((SortedList)entry.Value).Count; i++)
					{
						SynonymDBTable sTable = (SynonymDBTable)((SortedList)entry.Value).GetByIndex(i);
						schema.Tables.Add(sTable.TableObject.TableName, sTable.TableObject);
					}
				}
				if((fetchFlags & SchemaFetchFlags.RelationData) == SchemaFetchFlags.RelationData)
				{
					// RetrieveRelations runs once synonym tables are in their schemas and the
					// foreign key constraints are attached.
					RetrieveRelations(catalogToRetrieve);
				}
				this.TaskProgressTaskCompletedHandler();

				this.TaskProgressTaskStartHandler("Retrieving all table and column comments in schema.");
				if((fetchFlags & SchemaFetchFlags.CustomProperties) == SchemaFetchFlags.CustomProperties)
				{
					RetrieveTableViewColumnComments(connection, catalogToRetrieve);
				}
				this.TaskProgressTaskCompletedHandler();

				return allSchemasSucceeded;
			}
			finally
			{
				if(connection.State == ConnectionState.Open)
				{
					connection.Close();
				}
			}
		}


		/// <summary>
		/// Retrieves the unique columns per table. Retrieves all unique constraints for all tables at once per schema
		/// </summary>
		/// <param name="connectionOracle">Open Oracle connection</param>
		/// <param name="catalogToRetrieve">Catalog to read from</param>
		private void DetermineUniqueConstraints(OracleConnection connectionOracle, IDBCatalog catalogToRetrieve)
		{
			// The join gives one row per column of each unique ('U') constraint owned by the
			// schema, so a constraint UQ_A on columns X and Y arrives as two rows sharing
			// CONSTRAINT_NAME. There is no ORDER BY, so columns are added in the order Oracle
			// returns the rows.
			string sqlQuery = "SELECT ALL_CONSTRAINTS.*, ALL_CONS_COLUMNS.COLUMN_NAME FROM\tALL_CONSTRAINTS, ALL_CONS_COLUMNS "+
							"WHERE ALL_CONSTRAINTS.CONSTRAINT_NAME = ALL_CONS_COLUMNS.CONSTRAINT_NAME "+
							"AND ALL_CONSTRAINTS.OWNER = ALL_CONS_COLUMNS.OWNER "+
							"AND ALL_CONSTRAINTS.CONSTRAINT_TYPE='U' "+
							"AND ALL_CONSTRAINTS.OWNER=:schemaOwner";

			OracleCommand command = new OracleCommand(sqlQuery);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			// The parameter name matches :schemaOwner. One command and one adapter serve all
			// schemas, and only the parameter value changes before each Fill.
			OracleParameter schemaOwnerParam = new OracleParameter("schemaOwner", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			command.Parameters.Add(schemaOwnerParam);

			OracleDataAdapter adapter = new OracleDataAdapter(command);
			command.Connection = connectionOracle;
			command.CommandType = CommandType.Text;
			foreach(IDBSchema schemaToUse in catalogToRetrieve.DBSchemas.Values)
			{
				// A fresh DataTable per schema, since Fill appends to the rows a table already
				// holds.
				DataTable resultTable = new DataTable();
				schemaOwnerParam.Value = schemaToUse.SchemaOwner;
				adapter.Fill(resultTable);

				for(int i = 0; i < resultTable.Rows.Count; i++)
				{
					// Rows for tables that aren't in the schema's Tables, including tables behind
					// synonyms, which are not added yet, give null and are skipped.
					IDBTable table = (IDBTable)schemaToUse.Tables[resultTable.Rows[i]["TABLE_NAME"].ToString()];
					if(table != null)
					{
						string constraintName = resultTable.Rows[i]["CONSTRAINT_NAME"].ToString();
						IDBTableField field = table.GetFieldByFieldName(resultTable.Rows[i]["COLUMN_NAME"].ToString());
						// Rows are grouped by constraint name: the first row creates the
						// constraint and later rows append their column. Trace UQ_A: row X creates
						// a constraint with fields [X], then row Y finds the key and the fields
						// become [X, Y].
						if(table.UniqueConstraints.ContainsKey(constraintName))
						{
							((IDBUniqueConstraint)table.UniqueConstraints[constraintName]).Fields.Add(field);
						}
						else
						{
							IDBUniqueConstraint uniqueConstraint = new DBUniqueConstraint();
							uniqueConstraint.Fields.Add(field);
							uniqueConstraint.ConstraintName = constraintName;
							uniqueConstraint.AppliesToTable = table;
							table.UniqueConstraints.Add(constraintName, uniqueConstraint);
						}
					}
				}
			}
	
			// now for synonyms
			sqlQuery = "SELECT ALL_CONSTRAINTS.*, ALL_CONS_COLUMNS.COLUMN_NAME FROM ALL_CONSTRAINTS, ALL_CONS_COLUMNS "+
				"WHERE ALL_CONSTRAINTS.CONSTRAINT_NAME = ALL_CONS_COLUMNS.CONSTRAINT_NAME "+
				"AND ALL_CONSTRAINTS.OWNER = ALL_CONS_COLUMNS.OWNER "+
				"AND ALL_CONSTRAINTS.CONSTRAINT_TYPE='U' "+
				"AND ALL_CONSTRAINTS.OWNER=:schemaOwner "+
				"AND ALL_CONSTRAINTS.TABLE_NAME=:tableName";

			// This query is narrowed to one table, so the constraints of each synonym's original
			// table can be fetched under its original owner.
			command = new OracleCommand(sqlQuery);
			command.Connection = connectionOracle;
			command.CommandType = CommandType.Text;
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			adapter = new OracleDataAdapter(command);
			schemaOwnerParam = new OracleParameter("schemaOwner", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			command.Parameters.Add(schemaOwnerParam);
			OracleParameter tableNameParam = new OracleParameter("tableName", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			command.Parameters.Add(tableNameParam);
			foreach(IDBSchema schemaToUse in catalogToRetrieve.DBSchemas.Values)
			{
				// RetrieveSchemas put an entry for every catalog schema into this map, so the
				// lookup finds this owner's list.
				SortedList synonymTables = (SortedList)_synonymTablesInCatalog[schemaToUse.SchemaOwner];
				for(int j = 0; j < synonymTables.Count; j++)
				{
					SynonymDBTable currentSynonymTable = (SynonymDBTable)synonymTables.GetByIndex(j);
					IDBTable table = currentSynonymTable.TableObject;
					// The query runs against the original owner and table behind the synonym. The
					// constraints it finds are attached to the synonym's own table object, whose
					// fields are looked up by the same column names.
					tableNameParam.Value = currentSynonymTable.OriginalTableName;
					schemaOwnerParam.Value = currentSynonymTable.OriginalSchema;
					DataTable resultTable = new DataTable();
					adapter.Fill(resultTable);
					for(int i = 0; i < resultTable.Rows.Count; i++)
					{
						string constraintName = resultTable.Rows[i]["CONSTRAINT_NAME"].ToString();
						IDBTableField field = table.GetFieldByFieldName(resultTable.Rows[i]["COLUMN_NAME"].ToString());
						if(table.UniqueConstraints.ContainsKey(constraintName))
						{
							((IDBUniqueConstraint)table.UniqueConstraints[constraintName]).Fields.Add(field);
						}
						else
						{
							IDBUniqueConstraint uniqueConstraint = new DBUniqueConstraint();
							uniqueConstraint.Fields.Add(field);
							uniqueConstraint.ConstraintName = constraintName;
							uniqueConstraint.AppliesToTable = table;
							table.UniqueConstraints.Add(constraintName, uniqueConstraint);
						}
					}
				}
			}
		}
	

		/// <summary>
		/// Retrieves the table,column, view and view column comments. Retrieves all comments for all tables at once per schema
		/// </summary>
		/// <param name="openOracleConnection">Open Oracle connection</param>
		/// <param name="catalogToRetrieve">Catalog to read from</param>
		private void RetrieveTableViewColumnComments(OracleConnection openOracleConnection, IDBCatalog catalogToRetrieve)
		{
			// One row per table or view owned by the schema; TABLE_TYPE says whether Tables or
			// Views is searched for it.
			string sqlQuery = "SELECT * FROM ALL_TAB_COMMENTS WHERE OWNER=:schemaOwner ORDER BY TABLE_TYPE ASC";
			OracleCommand command = new OracleCommand(sqlQuery);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			OracleParameter schemaOwnerParam = new OracleParameter("schemaOwner", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			command.Parameters.Add(schemaOwnerParam);
			OracleDataAdapter adapter = new OracleDataAdapter(command);
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;
			foreach(IDBSchema schemaToUse in catalogToRetrieve.DBSchemas.Values)
			{
				DataTable resultTable = new DataTable();
				schemaOwnerParam.Value = schemaToUse.SchemaOwner;
				adapter.Fill(resultTable);
				IDBTable objectTable = null;
				IDBView objectView = null;
				Hashtable tableOrViewCustomProperties = null;
				for(int i = 0; i < resultTable.Rows.Count; i++)
				{
					// A continue inside the switch continues the for loop, so rows whose table or
					// view isn't in the schema are skipped. On a match, the case picks the
					// CustomProperties that the line after the switch writes to.
					switch(resultTable.Rows[i]["TABLE_TYPE"].ToString().Trim())
					{
						case "TABLE":
							objectTable = (IDBTable)schemaToUse.Tables[resultTable.Rows[i]["TABLE_NAME"].ToString().Trim()];
							if(objectTable == null)
							{
								continue;
							}
							tableOrViewCustomProperties = objectTable.CustomProperties;
							break;
						case "VIEW":
							objectView = (IDBView)schemaToUse.Views[resultTable.Rows[i]["TABLE_NAME"].ToString().Trim()];
							if(objectView == null)
							{
								continue;
							}
							tableOrViewCustomProperties = objectView.CustomProperties;
							break;
					}
					// A NULL comment reads as DBNull, whose ToString gives an empty string, so an
					// object without a comment gets an empty "Description".
					tableOrViewCustomProperties["Description"] = resultTable.Rows[i]["COMMENTS"].ToString().Trim();
				}
			}

			// Joined to ALL_TAB_COMMENTS on owner and table name, so each column row carries the
			// TABLE_TYPE of its table or view.
			sqlQuery = "SELECT  ALL_COL_COMMENTS.*, ALL_TAB_COMMENTS.TABLE_TYPE FROM ALL_COL_COMMENTS, ALL_TAB_COMMENTS WHERE ALL_COL_COMMENTS.OWNER =:schemaOwner AND "+
						"ALL_COL_COMMENTS.TABLE_NAME=ALL_TAB_COMMENTS.TABLE_NAME AND ALL_COL_COMMENTS.OWNER = ALL_TAB_COMMENTS.OWNER ORDER BY ALL_COL_COMMENTS.TABLE_NAME ASC";

			command = new OracleCommand(sqlQuery);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			schemaOwnerParam = new OracleParameter("schemaOwner", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			command.Parameters.Add(schemaOwnerParam);
			adapter = new OracleDataAdapter(command);
			command.Connection = openOracleConnection;
			command.CommandType = CommandType.Text;

			foreach(IDBSchema schemaToUse in catalogToRetrieve.DBSchemas.Values)
			{
				DataTable resultTable = new DataTable();
				schemaOwnerParam.Value = schemaToUse.SchemaOwner;
				adapter.Fill(resultTable);
				string fieldName = string.Empty;
				IDBTable objectTable = null;
				IDBView objectView = null;
				Hashtable fieldCustomProperties = null;
				for(int i = 0; i < resultTable.Rows.Count; i++)
				{
					// Rows are routed as in the first query, and the field is found by its trimmed
					// COLUMN_NAME on the matching table or view.
					switch(resultTable.Rows[i]["TABLE_TYPE"].ToString().Trim())
					{
						case "TABLE":
							objectTable = (IDBTable)schemaToUse.Tables[resultTable.Rows[i]["TABLE_NAME"].ToString().Trim()];
							if(objectTable == null)
							{
								continue;
							}
							fieldName = resultTable.Rows[i]["COLUMN_NAME"].ToString().Trim();
							fieldCustomProperties = objectTable.GetFieldByFieldName(fieldName).CustomProperties;
							break;
						case "VIEW":
							objectView = (IDBView)schemaToUse.Views[resultTable.Rows[i]["TABLE_NAME"].ToString().Trim()];
							if(objectView == null)
							{
								continue;
							}
							fieldName = resultTable.Rows[i]["COLUMN_NAME"].ToString().Trim();
							fieldCustomProperties = objectView.GetFieldByFieldName(fieldName).CustomProperties;
							break;
					}
					// A column without a comment also gets an empty "Description", through
					// DBNull's empty ToString.
					fieldCustomProperties["Description"] = resultTable.Rows[i]["COMMENTS"].ToString().Trim();
				}
			}
		}


		/// <summary>
		/// Retrieves the foreign key constraints, Retrieves all foreignkey constraints for all
		/// tables in a schema at once.
		/// </summary>
		/// <param name="connectionOracle">Open Oracle connection</param>
		/// <param name="catalogToRetrieve">Catalog to read from</param>
		private void DetermineForeignKeyConstraints(OracleConnection connectionOracle, IDBCatalog catalogToRetrieve)
		{
			// For each foreign key constraint ('R') that references a primary key ('P'), the union
			// returns one row per foreign key column with PK_COLUMN null, and one row per primary
			// key column with FK_COLUMN null. Constraints that reference unique keys aren't
			// returned. Oracle sorts NULLs last in ascending order, so within one constraint the
			// foreign key rows come first by FK_POSITION, then the primary key rows by
			// PK_POSITION. The loop below relies on that order.
			string sqlQuery = @"SELECT * FROM
	(SELECT	CFK.OWNER					  AS FK_TABLE_SCHEMA,
			CFK.TABLE_NAME                AS FK_TABLE_NAME,
			CCFK.COLUMN_NAME              AS FK_COLUMN,
			CCFK.POSITION                 AS FK_POSITION,
			CPK.OWNER					  AS PK_TABLE_SCHEMA,
			CPK.TABLE_NAME				  AS PK_TABLE_NAME,
			NULL						  AS PK_COLUMN, 
			TO_NUMBER(NULL)				  AS PK_POSITION,
			CFK.CONSTRAINT_NAME			  AS FK_NAME
			FROM ALL_CONSTRAINTS CFK, ALL_CONSTRAINTS CPK, ALL_CONS_COLUMNS CCFK
			WHERE
				CFK.CONSTRAINT_TYPE='R' AND CPK.CONSTRAINT_TYPE='P' AND
				CFK.R_CONSTRAINT_NAME = CPK.CONSTRAINT_NAME AND CFK.R_OWNER = CPK.OWNER AND
				CFK.OWNER= :schemaOwner1 AND
				CFK.OWNER = CCFK.OWNER AND CFK.CONSTRAINT_NAME = CCFK.CONSTRAINT_NAME
		UNION ALL 
		SELECT	CFK.OWNER					  AS FK_TABLE_SCHEMA,
				CFK.TABLE_NAME				  AS FK_TABLE_NAME,
				NULL						  AS FK_COLUMN,
				TO_NUMBER(NULL)				  AS FK_POSITION,
				CPK.OWNER					  AS PK_TABLE_SCHEMA,
				CPK.TABLE_NAME				  AS PK_TABLE_NAME,
				CCPK.COLUMN_NAME			  AS PK_COLUMN,
				CCPK.POSITION				  AS PK_POSITION,
				CFK.CONSTRAINT_NAME			  AS FK_NAME
				FROM ALL_CONSTRAINTS CFK, ALL_CONSTRAINTS CPK, ALL_CONS_COLUMNS CCPK
			WHERE
				CFK.CONSTRAINT_TYPE='R' AND CPK.CONSTRAINT_TYPE='P' AND
				CFK.R_CONSTRAINT_NAME = CPK.CONSTRAINT_NAME AND CFK.R_OWNER = CPK.OWNER AND
				CFK.OWNER= :schemaOwner2 AND
				CPK.OWNER = CCPK.OWNER AND CPK.CONSTRAINT_NAME = CCPK.CONSTRAINT_NAME
	) ORDER BY FK_TABLE_NAME, FK_NAME, FK_POSITION, PK_POSITION";

			OracleCommand command = new OracleCommand(sqlQuery);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			// The owner appears twice in the query under two names, so both parameters get the
			// same value for each schema.
			OracleParameter schemaOwner1Param = new OracleParameter("schemaOwner1", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			OracleParameter schemaOwner2Param = new OracleParameter("schemaOwner2", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			command.Parameters.Add(schemaOwner1Param);
			command.Parameters.Add(schemaOwner2Param);
			
			OracleDataAdapter adapter = new OracleDataAdapter(command);
			command.Connection = connectionOracle;
			command.CommandType = CommandType.Text;

			foreach(IDBSchema schemaToUse in catalogToRetrieve.DBSchemas.Values)
			{
				DataTable resultTable = new DataTable();
				schemaOwner1Param.Value = schemaToUse.SchemaOwner;
				schemaOwner2Param.Value = schemaToUse.SchemaOwner;
				adapter.Fill(resultTable);
				// The initial "" differs from any "owner.table.constraint" key, so the first row
				// always opens a new constraint.
				string prevConstraintName = "";				// previously scanned constraint name
				string tableName;
				bool fkColFlag;
				string curConstraintName = prevConstraintName;
				// foundError marks the constraint now being read as failed. It is reset whenever
				// the key changes and, while set, makes the rest of that constraint's rows be
				// skipped.
				bool foundError = true;
				IDBForeignKeyConstraint currentFKConstraint = new DBForeignKeyConstraint();
				IDBSchema fkSchemaToUse, pkSchemaToUse;
				IDBTable fkTableToUse, pkTableToUse;
				fkSchemaToUse=null;
				fkTableToUse=null;
				pkSchemaToUse=null;
				pkTableToUse=null;
				foundError = true;
				for(int i = 0; i < resultTable.Rows.Count; i++)
				{
					string constraintName = resultTable.Rows[i]["FK_NAME"].ToString();
					string fkSchemaOwner = resultTable.Rows[i]["FK_TABLE_SCHEMA"].ToString();
					string fkTableName = resultTable.Rows[i]["FK_TABLE_NAME"].ToString();
					string fkColumnName2 = resultTable.Rows[i]["FK_COLUMN"].ToString();
					string pkSchemaOwner = resultTable.Rows[i]["PK_TABLE_SCHEMA"].ToString();
					string pkTableName = resultTable.Rows[i]["PK_TABLE_NAME"].ToString();
					string pkColumnName2 = resultTable.Rows[i]["PK_COLUMN"].ToString();
					// DBNull gives "" through ToString, so a row is a foreign key column row
					// exactly when FK_COLUMN is non-blank; otherwise it is a primary key column
					// row.
					fkColFlag = (fkColumnName2.Trim().Length > 0);
					try
					{
						// tableName holds the previous row's key before curConstraintName takes
						// this row's. Example: two rows for SALES.ORDERS.FK_CUST; the first
						// differs from "" and opens a new constraint, and the second has the same
						// key and extends it.
						tableName = curConstraintName;
						curConstraintName = string.Format("{0}.{1}.{2}", fkSchemaOwner, fkTableName, constraintName);
						if(tableName != curConstraintName)
						{
							foundError = false;
						}
						else
						{
							if(foundError)
							{
								// don't add this constraint, it caused an exception
								continue;
							}
						}
						if(fkColFlag)
						{
							// A foreign key table outside the catalog fails the constraint, and
							// its later rows are skipped.
							if(!catalogToRetrieve.DBSchemas.ContainsKey(fkSchemaOwner))
							{
								foundError = true;
								continue;
							}
							fkSchemaToUse = (IDBSchema)catalogToRetrieve.DBSchemas[fkSchemaOwner];
							if(!fkSchemaToUse.Tables.ContainsKey(fkTableName))
							{
								foundError = true;
								continue;
							}
							// use fk table name
							fkTableToUse = (IDBTable)fkSchemaToUse.Tables[fkTableName];
						}
						else
						{
							// When the referenced table lies outside the catalog's schemas, the
							// constraint built from the earlier foreign key rows is removed again
							// from fkTableToUse, which those rows set.
							if(!catalogToRetrieve.DBSchemas.ContainsKey(pkSchemaOwner))
							{
								foundError = true;
								if(fkTableToUse.ForeignKeyConstraints.Contains(constraintName))
								{
									fkTableToUse.ForeignKeyConstraints.Remove(constraintName);
								}
								continue;
							}
							pkSchemaToUse = (IDBSchema)catalogToRetrieve.DBSchemas[pkSchemaOwner];
							if(!pkSchemaToUse.Tables.ContainsKey(pkTableName))
							{
								foundError = true;
								if(fkTableToUse.ForeignKeyConstraints.Contains(constraintName))
								{
									fkTableToUse.ForeignKeyConstraints.Remove(constraintName);
								}
								continue;
							}
							// use pk table name
							pkTableToUse = (IDBTable)pkSchemaToUse.Tables[pkTableName];
						}
						// A new key marks a constraint's first row, which by the sort order is a
						// foreign key row, so fkTableToUse already points at the right table when
						// the constraint is registered under its name.
						if(tableName != curConstraintName)
						{
							// new constraint, setup constraint
							currentFKConstraint = new DBForeignKeyConstraint();
							fkTableToUse.ForeignKeyConstraints.Add(constraintName, currentFKConstraint);
						}
						currentFKConstraint.AppliesToTable = fkTableToUse;
						currentFKConstraint.ConstraintName = constraintName;
						// Both field lists are filled in position order, so the nth foreign key
						// field lines up with the nth primary key field it references.
						if(fkColFlag)
						{
							IDBTableField field = fkTableToUse.GetFieldByFieldName(fkColumnName2);
							field.IsForeignKey = true;
							currentFKConstraint.ForeignKeyFields.Add(field);
						}
						else
						{
							IDBTableField field = pkTableToUse.GetFieldByFieldName(pkColumnName2);
							currentFKConstraint.PrimaryKeyFields.Add(field); 
						}
						// Update and delete rules are set to Cascade for every constraint; the
						// query reads no rule from Oracle.
						currentFKConstraint.UpdateRuleAction = ForeignKeyRuleAction.Cascade;
						currentFKConstraint.DeleteRuleAction = ForeignKeyRuleAction.Cascade;
					}
					catch(Exception ex)
					{
						((DBSchema)schemaToUse).LogError(ex, "Normal FK retrieval: FK constraint '"+constraintName+"' caused an exception and is skipped.", "OracleCatalogRetriever.DetermineForeignKeyConstraints()");
						// Any exception while building a constraint is logged on the schema, which
						// must be a DBSchema for the cast. The constraint is then marked failed,
						// so its remaining rows are skipped, and the partly built constraint is
						// removed from the foreign key table.
						foundError = true;
						// clean up table constraint
						if(fkTableToUse.ForeignKeyConstraints.Contains(currentFKConstraint.ConstraintName))
						{
							fkTableToUse.ForeignKeyConstraints.Remove(currentFKConstraint.ConstraintName);
						}
					}
				}
			}

			// The same union narrowed to one foreign key table. It is run once per synonym with
			// the synonym's original owner and table, and its rows are attached to the synonym's
			// table object.
			sqlQuery = @"SELECT * FROM (
	SELECT	CFK.OWNER					  AS FK_TABLE_SCHEMA,
			CFK.TABLE_NAME                AS FK_TABLE_NAME,
			CCFK.COLUMN_NAME              AS FK_COLUMN,
			CCFK.POSITION                 AS FK_POSITION,
			CPK.OWNER					  AS PK_TABLE_SCHEMA,
			CPK.TABLE_NAME				  AS PK_TABLE_NAME,
			NULL						  AS PK_COLUMN,
			TO_NUMBER(NULL)				  AS PK_POSITION,
			CFK.CONSTRAINT_NAME			  AS FK_NAME
		FROM
			ALL_CONSTRAINTS CFK, ALL_CONSTRAINTS CPK, ALL_CONS_COLUMNS CCFK
		WHERE
			CFK.CONSTRAINT_TYPE='R' AND CPK.CONSTRAINT_TYPE='P' AND
			CFK.R_CONSTRAINT_NAME = CPK.CONSTRAINT_NAME AND CFK.R_OWNER = CPK.OWNER 
			AND CFK.OWNER= :realSchema1 AND CFK.TABLE_NAME=:realTable1
			AND CFK.OWNER = CCFK.OWNER AND CFK.CONSTRAINT_NAME = CCFK.CONSTRAINT_NAME
	UNION ALL
	SELECT	CFK.OWNER					  AS FK_TABLE_SCHEMA,
			CFK.TABLE_NAME                AS FK_TABLE_NAME,
			NULL						  AS FK_COLUMN,
			TO_NUMBER(NULL)				  AS FK_POSITION,
			CPK.OWNER                     AS PK_TABLE_SCHEMA,
			CPK.TABLE_NAME				  AS PK_TABLE_NAME,
			CCPK.COLUMN_NAME			  AS PK_COLUMN,
			CCPK.POSITION			      AS PK_POSITION,
			CFK.CONSTRAINT_NAME			  AS FK_NAME
		FROM
			ALL_CONSTRAINTS CFK, ALL_CONSTRAINTS CPK,  ALL_CONS_COLUMNS CCPK
		WHERE
			CFK.CONSTRAINT_TYPE='R' AND CPK.CONSTRAINT_TYPE='P' AND
			CFK.R_CONSTRAINT_NAME = CPK.CONSTRAINT_NAME AND CFK.R_OWNER = CPK.OWNER 
			AND CFK.OWNER= :realSchema2 AND CFK.TABLE_NAME=:realTable2
			AND CPK.OWNER = CCPK.OWNER AND CPK.CONSTRAINT_NAME = CCPK.CONSTRAINT_NAME) ORDER BY FK_TABLE_NAME, FK_NAME, FK_POSITION, PK_POSITION";
				
			command = new OracleCommand(sqlQuery);
			command.CommandTimeout = DBDriverBase.CommandTimeOut;
			OracleParameter realSchema1Param = new OracleParameter("realSchema1", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			OracleParameter realTable1Param = new OracleParameter("realTable1", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			OracleParameter realSchema2Param = new OracleParameter("realSchema2", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			OracleParameter realTable2Param = new OracleParameter("realTable2", OracleType.VarChar, 250, ParameterDirection.Input, false, 0, 0, string.Empty, DataRowVersion.Proposed, "");
			command.Parameters.Add(realSchema1Param);
			command.Parameters.Add(realTable1Param);
			command.Parameters.Add(realSchema2Param);
			command.Parameters.Add(realTable2Param);
			
			adapter = new OracleDataAdapter(command);
			command.Connection = connectionOracle;
			command.CommandType = CommandType.Text;

			foreach(IDBSchema fkSchemaToUse in catalogToRetrieve.DBSchemas.Values)
			{
				// tablesInCatalog lists the synonym tables whose foreign keys are read;
				// synonymNamesTable resolves a referenced "owner.table" to the synonym that stands
				// for it in this schema.
				SortedList tablesInCatalog = (SortedList)_synonymTablesInCatalog[fkSchemaToUse.SchemaOwner];
				SortedList synonymNamesTable = (SortedList)_tableNamesToSynonymNames[fkSchemaToUse.SchemaOwner];
				string prevConstraintName = "";				// previously scanned constraint name
				string tableName;
				string curConstraintName = prevConstraintName;
				bool foundError = true;
				IDBForeignKeyConstraint currentFKConstraint = new DBForeignKeyConstraint();
				foreach(SynonymDBTable currentSynonym in tablesInCatalog.Values)
				{
					DataTable resultTable = new DataTable();
					realTable1Param.Value = currentSynonym.OriginalTableName;
					realSchema1Param.Value = currentSynonym.OriginalSchema;
					realTable2Param.Value = currentSynonym.OriginalTableName;
					realSchema2Param.Value = currentSynonym.OriginalSchema;
					adapter.Fill(resultTable);
					// Tracking state is reset for each synonym, because each synonym's rows come
					// from their own result set.
					prevConstraintName = "";				// previously scanned constraint name
					curConstraintName = prevConstraintName;
					currentFKConstraint = null;
					SynonymDBTable pkSynonymTable = null;
					foundError = true;
					for(int i = 0; i < resultTable.Rows.Count; i++)
					{
						string constraintName = resultTable.Rows[i]["FK_NAME"].ToString();
						string fkSchemaOwner = resultTable.Rows[i]["FK_TABLE_SCHEMA"].ToString();
						string fkTableName = resultTable.Rows[i]["FK_TABLE_NAME"].ToString();
						string fkColumnName2 = resultTable.Rows[i]["FK_COLUMN"].ToString();
						string pkSchemaOwner = resultTable.Rows[i]["PK_TABLE_SCHEMA"].ToString();
						string pkTableName = resultTable.Rows[i]["PK_TABLE_NAME"].ToString();
						string pkColumnName2 = resultTable.Rows[i]["PK_COLUMN"].ToString();
						bool fkColFlag = (fkColumnName2.Trim().Length > 0);
						try
						{
							tableName = curConstraintName;
							curConstraintName = string.Format("{0}.{1}.{2}", fkSchemaOwner, fkTableName, constraintName);
							if(tableName != curConstraintName)
							{
								foundError = false;
							}
							else
							{
								if(foundError)
								{
									// don't add this constraint, it caused an exception
									continue;
								}
							}
							// A primary key row is kept only when the referenced table can be
							// reached through a synonym in this schema's map. Example:
							// PK_TABLE_SCHEMA HR and PK_TABLE_NAME DEPT are looked up as
							// "HR.DEPT". If it is missing, the constraint is dropped from the
							// synonym's table and marked failed.
							if(!fkColFlag)
							{
								string fullPKName = pkSchemaOwner+"."+pkTableName;
								if(!synonymNamesTable.ContainsKey(fullPKName))
								{
									foundError = true;
									if(currentSynonym.TableObject.ForeignKeyConstraints.Contains(constraintName))
									{
										currentSynonym.TableObject.ForeignKeyConstraints.Remove(constraintName);
									}
									continue;
								}
								pkSynonymTable = (SynonymDBTable)synonymNamesTable[fullPKName];
								if(pkSynonymTable == null)
								{
									foundError = true;
									continue;
								}
								if(currentSynonym.TableObject.ForeignKeyConstraints.Contains(curConstraintName))
								{
									continue;
								}
							}

							// use synonym name
							if(tableName != curConstraintName)
							{
								// new constraint, setup constraint
								currentFKConstraint = new DBForeignKeyConstraint();
								currentSynonym.TableObject.ForeignKeyConstraints.Add(constraintName, currentFKConstraint);
							}
							currentFKConstraint.AppliesToTable = currentSynonym.TableObject;
							currentFKConstraint.ConstraintName = constraintName;
							// Foreign key fields come from the synonym's own table object, and
							// primary key fields from the table object of the synonym found for
							// the referenced table, both by the original column names.
							if(fkColFlag)
							{
								IDBTableField field = currentSynonym.TableObject.GetFieldByFieldName(fkColumnName2);
								field.IsForeignKey = true;
								currentFKConstraint.ForeignKeyFields.Add(field);
							}
							else
							{
								IDBTableField field = pkSynonymTable.TableObject.GetFieldByFieldName(pkColumnName2);
								currentFKConstraint.PrimaryKeyFields.Add(field); 
							}
							currentFKConstraint.UpdateRuleAction = ForeignKeyRuleAction.Cascade;
							currentFKConstraint.DeleteRuleAction = ForeignKeyRuleAction.Cascade;
						}
						catch(Exception ex)
						{
							((DBSchema)fkSchemaToUse).LogError(ex, "Synonym FK retrieval: FK constraint '"+constraintName+"' caused an exception and is skipped.", "OracleCatalogRetriever.DetermineForeignKeyConstraints()");
							// The exception is logged on the schema, which must be a DBSchema for
							// the cast. The constraint is marked failed so its remaining rows are
							// skipped, and any partly built constraint is removed from the
							// synonym's table.
							foundError = true;
							// clean up table constraint
							if(currentSynonym.TableObject.ForeignKeyConstraints.Contains(currentFKConstraint.ConstraintName))
							{
								currentSynonym.TableObject.ForeignKeyConstraints.Remove(currentFKConstraint.ConstraintName);
							}
						}
					}
				}
			}

		}
	
		/// <summary>
		/// Gets / sets the schemas to retrieve
		/// </summary>
		public ArrayList SchemaNamesToRetrieve
		{
			// Setting replaces the whole list; RetrieveSchemas reads it only at its start.
			get { return _schemaNamesToRetrieve; }
			set { _schemaNamesToRetrieve = value; }
		}
	}
}
