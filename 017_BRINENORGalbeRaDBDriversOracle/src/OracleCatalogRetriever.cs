#region Class OracleCatalogRetriever, supports the retrieval of schemas
using System;
using System.Collections;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle
{
    /// <summary>
    /// Database catalog retriever class for Oracle. Retrieves all schemas of a catalog using all kinds of schema retrievers, for now ADO Schema and direct SQL
    /// </summary>
    public class OracleCatalogRetriever : DBCatalogRetriever
    {
        /// <summary>
        /// Schema owner names to turn into DBSchema entries. Each name is used as a dictionary key,
        /// so a duplicate name makes the Add in RetrieveSchemas throw.
        /// </summary>
        private ArrayList _schemaNamesToRetrieve;
        /// <summary>
        /// Keyed by schema owner. Each value is the SortedList of SynonymDBTable objects from the
        /// schema retriever for that owner. The table objects are only added to the schema's Tables
        /// after foreign keys have been read.
        /// </summary>
        private Hashtable _synonymTablesInCatalog;
        /// <summary>
        /// Keyed by schema owner. Each value is a SortedList from "OWNER.TABLE" to the
        /// SynonymDBTable for it. The synonym FK pass uses it to resolve the PK side of a relation.
        /// </summary>
        private Hashtable _tableNamesToSynonymNames;

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleCatalogRetriever() : base()
        {
            // All three collections are created empty here and only ever filled. A second
            // RetrieveSchemas call on the same instance hits the same owner keys again, and the
            // Hashtable.Add calls there then throw.
            _schemaNamesToRetrieve = new ArrayList();
            _synonymTablesInCatalog = new Hashtable();	
            _tableNamesToSynonymNames = new Hashtable();
        }


        /// <summary>
        /// sets the schemanamestoretrieve list, which are the single owners of the schemas the user wants to retrieve
        /// </summary>
        public ArrayList SchemaNamesToRetrieve
        {
            get { return _schemaNamesToRetrieve; } 
            set { _schemaNamesToRetrieve=value; }
        }

	
		/// <summary>
		/// Retrieves the schemas which names are in the list supplied with SchemaNamesToRetrieve and stores it into
		/// catalogToRetrieve. This routine should only try to retrieve metadata, no data. This routine is called with the interface as parameter
		/// so the user can supply his/her own IDBCatalog implementation. 
		/// </summary>
		/// <param name="connectionString">connection string with which a connection can be made to a db and open it. Could be discarded, is for 
		/// convenience to retrieve the metadata</param>
		/// <param name="catalogToRetrieve">Catalog to retrieve, to store into</param>
		/// <param name="fetchFlags">SchemaFetchFlag values, one or more</param>
        /// <returns>true if ok, false otherwise</returns>
		public override bool RetrieveSchemas(string connectionString, IDBCatalog catalogToRetrieve, SchemaFetchFlags fetchFlags)
		{
            // the oracle checkConnection object, we need it a lot, always the same, we need ODP.NET
			Oracle.DataAccess.Client.OracleConnection connectionOracle = new Oracle.DataAccess.Client.OracleConnection(connectionString);
            // Each schema retriever gets the same connection details through the MSDAORA OLE DB
            // provider. The ODP.NET connection above serves the direct dictionary queries.
            string oleDbConnectionString = "Provider=MSDAORA;" + connectionString;

            // The finally block only closes the ODP.NET connection, and only if it has been
            // opened. That happens after the per-schema retrieval, so an exception thrown earlier
            // leaves nothing to close.
            try
            {
				// Starts true and is ANDed with each schema's result, so one failing schema makes
				// the whole call return false while the other schemas are still processed.
				bool retValue = true;

				// first create a new IDBSchema for each schema we need to retrieve
				foreach(string schemaName in _schemaNamesToRetrieve)
				{
					// One DBSchema per owner name, keyed by SchemaOwner. Later steps look schemas
					// up by owner, using the names that come back from the data dictionary.
					IDBSchema schemaToRetrieve = new DBSchema();
					schemaToRetrieve.SchemaOwner=schemaName;
					catalogToRetrieve.DBSchemas.Add(schemaToRetrieve.SchemaOwner, schemaToRetrieve);
					schemaToRetrieve.ParentCatalog = catalogToRetrieve;
				}

				// Now an adapter, we need it to get .NET Data Types AND Native DB Types.
				OracleSchemaRetriever sr = new OracleSchemaRetriever();

				// Both settings are passed to the retriever once and then reused for every schema
				// in the loop below.
				sr.OleDbConnectionString = oleDbConnectionString;
                sr.Properties = this.Properties;

                // Stored procedures are only offered when tables and views are retrieved and the
                // "only tables and views" option is off. For example, RetrieveTablesViews = true
                // with RetrieveOnlyTablesViews = false gives true. Either option in the other
                // state gives false.
                bool effRecordsOnly = (bool)this.Properties[CatalogElementRetrievalOption.RetrieveTablesViews];
                effRecordsOnly &= !((bool)this.Properties[CatalogElementRetrievalOption.RetrieveOnlyTablesViews]);

				// RetrieveAllStoredProcedures fills each schema's StoredProcedures before the user
				// is asked. The handler then fills selectedStoredProcedures, and every procedure
				// in it is removed from its schema by owner and name.
				if((fetchFlags & SchemaFetchFlags.RetrieveStoredProcedures)==SchemaFetchFlags.RetrieveStoredProcedures)
				{
					// check if the user want to retrieve stored procedure defs at all.
					if(effRecordsOnly)
					{
						// Gathers procedures from every selected schema so the user picks from one
						// combined list.
						ArrayList storedProceduresToConsider = new ArrayList();
						// get all sprocs in the selected schemas and ask the user to select the sprocs
						foreach(IDBSchema schemaToRetrieve in catalogToRetrieve.DBSchemas.Values)
						{
							// Uses the ODP.NET connection, which has not been opened explicitly at
							// this point.
							sr.RetrieveAllStoredProcedures(connectionOracle, schemaToRetrieve);
							storedProceduresToConsider.AddRange(schemaToRetrieve.StoredProcedures.Values);
						}
						// ask the user to select stored procedures
						if(storedProceduresToConsider.Count > 0)
						{
							// Sized to the candidate count. The handler fills it by ref.
							Hashtable selectedStoredProcedures = new Hashtable(storedProceduresToConsider.Count);
							// Looked up by the containing schema's owner, so a procedure from a
							// schema outside the catalog would fail the cast or dereference.
							this.SelectStoredProcsToRetrieveHandler(catalogToRetrieve.CatalogName, false, storedProceduresToConsider, false, ref selectedStoredProcedures);
							// from each schema, remove all deselected stored procedures
							foreach(IDBStoredProcedure storedProcedureToConsider in selectedStoredProcedures.Values)
							{
								((IDBSchema)catalogToRetrieve.DBSchemas[storedProcedureToConsider.ContainingSchema.SchemaOwner]).StoredProcedures.Remove(storedProcedureToConsider.StoredProcedureName);
							}
						}
					}
				}

                // One progress step per schema, plus three more: unique constraints, foreign keys
                // and relations, and comments. Every branch below calls start/completed for each
                // step so the count stays exact. With 2 schemas the total is 5.
                TaskProgressInitHandler(catalogToRetrieve.DBSchemas.Count + 3);

                // we also have now a set of schemas to which we need to retrieve schema data for, by providing ownernames
                sr.SubTaskProgressInitHandler = this.SubTaskProgressInitHandler;
                // These handlers are forwarded only while the per-schema retrieval runs and are
                // detached right after it.
                sr.SubTaskProgressTaskCompletedHandler = this.SubTaskProgressTaskCompletedHandler;
                sr.SubTaskProgressTaskStartHandler = this.SubTaskProgressTaskStartHandler;
                sr.SelectStoredProcsToRetrieveHandler = this.SelectStoredProcsToRetrieveHandler;

				// The same retriever instance is reused for every schema. SynonymTables,
				// TableNameToSynonym and SynonymViews are read right after each RetrieveSchema
				// call so they belong to the schema just retrieved.
				foreach(IDBSchema schemaToRetrieve in catalogToRetrieve.DBSchemas.Values)
				{
                    // RetrieveSchema receives the plain connection string, not the ODP.NET
                    // connection.
                    TaskProgressTaskStartHandler("Retrieving schema '" + schemaToRetrieve.SchemaOwner + "'");
					// &= keeps looping after a failure, and the final result is false if any
					// schema failed.
					retValue &= sr.RetrieveSchema(connectionString, schemaToRetrieve, fetchFlags);
                    // Hashtable.Add throws on a repeated owner, and the owners come from the
                    // DBSchemas keys.
                    _synonymTablesInCatalog.Add(schemaToRetrieve.SchemaOwner, sr.SynonymTables);
                    _tableNamesToSynonymNames.Add(schemaToRetrieve.SchemaOwner, sr.TableNameToSynonym);

                    // Synonym views go into the schema's Views right away. Synonym tables are held
                    // back until foreign keys have been read, because the synonym FK pass looks up
                    // their columns through the synonym tables instead.
                    if ((fetchFlags & SchemaFetchFlags.RetrieveViews) == SchemaFetchFlags.RetrieveViews)
                    {
                        // synonyms to views, copy them to the main tree.
                        for(int i=0;i<sr.SynonymViews.Count;i++)
                        {
                            // GetByIndex walks the SortedList in key order. Views.Add throws if a
                            // view with the same name already exists in the schema.
                            SynonymDBView viewToBeAdded = (SynonymDBView)sr.SynonymViews.GetByIndex(i);
                            schemaToRetrieve.Views.Add(viewToBeAdded.ViewObject.ViewName, viewToBeAdded.ViewObject);
                        }
                    }
                    // Marks the step for this schema as done.
                    TaskProgressTaskCompletedHandler();
				}

                // clear the schemaretriever handlers
                sr.SubTaskProgressInitHandler = null;
                // Detached so the retriever holds no reference to this object's handlers after
                // retrieval.
                sr.SubTaskProgressTaskCompletedHandler = null;
                sr.SubTaskProgressTaskStartHandler = null;
                sr.SelectStoredProcsToRetrieveHandler = null;

                // Opened here, after the schema retriever has finished. The dictionary queries
                // below all run on this open connection, and the finally block closes it.
                connectionOracle.Open();
				
				// determine the relations between the tables, now all fields should be accounted for, if not retrieved by schema retriever, 
				// now again open the checkConnection
				TaskProgressTaskStartHandler("Retrieving all Unique Constraint definitions in schemas.");
				// Constraint columns are matched against fields, so without field retrieval there
				// is nothing to attach them to. The progress step is still started and completed
				// so the step count matches.
				if((fetchFlags & SchemaFetchFlags.RetrieveFields)==SchemaFetchFlags.RetrieveFields)
				{
					// Must run after the schema loop: it needs the tables and fields, and the
					// synonym lists stored in _synonymTablesInCatalog.
					DetermineUniqueConstraints(connectionOracle, catalogToRetrieve);
				}
                // Closes the unique constraint step.
                TaskProgressTaskCompletedHandler();

                // Foreign keys, synonym table merge and relations share one progress step.
                TaskProgressTaskStartHandler("Retrieving all Foreign Key Constraints in schemas.");
                // Skipped without fields for the same reason as unique constraints.
                if ((fetchFlags & SchemaFetchFlags.RetrieveFields) == SchemaFetchFlags.RetrieveFields)
                {
                    // Runs before the synonym tables are merged into the schemas. The normal FK
                    // pass only sees real tables, and the synonym pass handles the synonym table
                    // objects directly.
                    DetermineForeignKeyConstraints(connectionOracle, catalogToRetrieve);
                    // add synonyms combined with tables to table collections of schemas of synonym owners.
                    foreach (DictionaryEntry synonimLocationGroup in _synonymTablesInCatalog)
                    {
                        // The owner came from the DBSchemas keys, so the lookup finds the schema.
                        IDBSchema destinationSchema = (IDBSchema)catalogToRetrieve.DBSchemas[(string)synonimLocationGroup.Key];
                        // Each entry is a SortedList of SynonymDBTable, indexed by position.
                        for (int i = 0; i < ((SortedList)synonimLocationGroup.Value).Count; i++)
                        {
                            SynonymDBTable tableToBeAdded = (SynonymDBTable)((SortedList)synonimLocationGroup.Value).GetByIndex(i);
                            // Added under the wrapped table object's TableName. A real table with
                            // the same name already in the schema makes Add throw.
                            destinationSchema.Tables.Add(tableToBeAdded.TableObject.TableName, tableToBeAdded.TableObject);
                        }
                    }

                    // Runs after synonym tables are merged, so relations can also include the
                    // foreign keys placed on synonym table objects.
                    RetrieveRelations(catalogToRetrieve);
                }
                // Closes the foreign key step, whether or not it ran.
                TaskProgressTaskCompletedHandler();

                // The comments step always counts toward progress, even when comments are not
                // fetched.
                TaskProgressTaskStartHandler("Retrieving all table and column comments in schema.");
                // Needs the tables, views and their fields to already exist. Comments are written
                // into CustomProperties["Description"].
                if ((fetchFlags & SchemaFetchFlags.RetrieveComments) == SchemaFetchFlags.RetrieveComments)
                {
                    // Uses the already open connection.
                    RetrieveTableViewColumnComments(connectionOracle, catalogToRetrieve);
                }
                // Closes the last of the three extra progress steps.
                TaskProgressTaskCompletedHandler();

				// Only reflects the per-schema retrieval results. The constraint and comment steps
				// throw instead of changing this value.
				return retValue;
			}
			finally
			{
				// Only close if Open was reached. An exception before the Open call leaves the
				// connection closed.
				if(connectionOracle.State == System.Data.ConnectionState.Open)
				{
					// Closing the connection is all the cleanup done here.
					connectionOracle.Close();
				}
			}
		}


		/// <summary>
		/// Determines unique constraints from table fields, not retrieved using the schema retriever.
		/// </summary>
		/// <param name="connectionOracle">Already opened checkConnection. No new will be opened</param>
		/// <param name="catalogToRetrieve">Catalog to store the unique contraints in</param>
		private void DetermineUniqueConstraints(Oracle.DataAccess.Client.OracleConnection connectionOracle, IDBCatalog catalogToRetrieve)
		{
			// Retrieve Unique constraints in the current schema of the user. No relations to other users table will be found (just the user doesn't 
			// have to have access to those tables)

            string tempString = "SELECT ALL_CONSTRAINTS.*, ALL_CONS_COLUMNS.COLUMN_NAME FROM" +
                            "\tALL_CONSTRAINTS, ALL_CONS_COLUMNS" +
                            " WHERE ALL_CONSTRAINTS.CONSTRAINT_NAME = ALL_CONS_COLUMNS.CONSTRAINT_NAME" +
                            " AND ALL_CONSTRAINTS.OWNER = ALL_CONS_COLUMNS.OWNER" +
                            " AND ALL_CONSTRAINTS.CONSTRAINT_TYPE='U'" +
                            " AND ALL_CONSTRAINTS.OWNER=:schemaOwner";

            // This command, its parameter and the adapter are built once and reused for every
            // schema, with only the parameter value changing.
            Oracle.DataAccess.Client.OracleCommand commandOracle = new Oracle.DataAccess.Client.OracleCommand(tempString);
            // Uses the driver-wide timeout for every dictionary query.
            commandOracle.CommandTimeout = DBDriverBase.CommandTimeOut;

            // Binds by name to :schemaOwner, so the owner name is never concatenated into the SQL.
            Oracle.DataAccess.Client.OracleParameter param = new Oracle.DataAccess.Client.OracleParameter("schemaOwner", Oracle.DataAccess.Client.OracleDbType.Varchar2, 250,
                System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
            // The only parameter in this first query.
            commandOracle.Parameters.Add(param);

			// Fill opens and closes the connection itself when it is closed. Here the connection
			// is already open, so it stays open.
			Oracle.DataAccess.Client.OracleDataAdapter oda = new Oracle.DataAccess.Client.OracleDataAdapter(commandOracle);
			// Attached after the adapter is created. The adapter uses the command instance, so
			// this still takes effect.
			commandOracle.Connection = connectionOracle;
			commandOracle.CommandType = System.Data.CommandType.Text;

			// Pass 1 covers only tables that exist by name in the schema's own Tables. Synonym
			// tables are not in Tables yet, so they are handled in pass 2.
			foreach(IDBSchema schemaToRetrieve in catalogToRetrieve.DBSchemas.Values)
			{
				// A fresh DataTable per schema, so rows from the previous owner are not mixed in.
				System.Data.DataTable contypes = new System.Data.DataTable();
				// Owners are used exactly as stored as keys, and the dictionary holds names in
				// their stored case.
				param.Value = schemaToRetrieve.SchemaOwner;
				// Each row holds one column of one unique constraint, so a constraint over N
				// columns gives N rows with the same CONSTRAINT_NAME.
				oda.Fill(contypes);
				// Rows are not ordered, so a constraint's columns can arrive in any order. The
				// ContainsKey check below groups them by name.
				for (int i=0;i<contypes.Rows.Count;i++)
				{
					// fill tables with uqName and column. If the uq exists already, store it
					IDBTable tableToConsider = (IDBTable)schemaToRetrieve.Tables[contypes.Rows[i]["TABLE_NAME"].ToString()];
					// Constraints on tables that were not retrieved are ignored.
					if(tableToConsider!=null)
					{
						// The constraint name is the key. Two rows with the same name on the same
						// table merge into one constraint.
						string uqName = contypes.Rows[i]["CONSTRAINT_NAME"].ToString();
						// The field lookup result is added as is, with no null check.
						IDBTableField fieldContainedIn = tableToConsider.GetFieldByFieldName(contypes.Rows[i]["COLUMN_NAME"].ToString());
						// A repeat of the name means another column of the same constraint.
						if(tableToConsider.UniqueConstraints.ContainsKey(uqName))
						{
							// add just the field to the list
							((IDBUniqueConstraint)tableToConsider.UniqueConstraints[uqName]).Fields.Add(fieldContainedIn);
						}
						else
						{
							// add the name to the list
							IDBUniqueConstraint uqToBeAdded = new DBUniqueConstraint();
							// The first column of this constraint creates the object, and further
							// rows only add fields.
							uqToBeAdded.Fields.Add(fieldContainedIn);
							// Set before the Add so the key and the ConstraintName always match.
							uqToBeAdded.ConstraintName = uqName;
							// The back reference lets consumers reach the owning table from the
							// constraint.
							uqToBeAdded.AppliesToTable = tableToConsider;
							// Keyed by constraint name, which is unique per owner in Oracle.
							tableToConsider.UniqueConstraints.Add(uqName, uqToBeAdded);
						}
					}
				}
			}

            // Pass 2 uses the real owner and table behind each synonym, and also filters by
            // TABLE_NAME because the real owner can hold many tables.
            tempString = "SELECT ALL_CONSTRAINTS.*, ALL_CONS_COLUMNS.COLUMN_NAME FROM ALL_CONSTRAINTS, ALL_CONS_COLUMNS " +
                    "WHERE ALL_CONSTRAINTS.CONSTRAINT_NAME = ALL_CONS_COLUMNS.CONSTRAINT_NAME AND ALL_CONSTRAINTS.OWNER = ALL_CONS_COLUMNS.OWNER " +
                    "AND ALL_CONSTRAINTS.CONSTRAINT_TYPE='U' AND ALL_CONSTRAINTS.OWNER=:schemaOwner AND ALL_CONSTRAINTS.TABLE_NAME=:tableName";

            // A new command with its own two parameters, bound to the connection at creation.
            commandOracle = new Oracle.DataAccess.Client.OracleCommand(tempString, connectionOracle);
            // Same driver timeout as the first query.
            commandOracle.CommandTimeout = DBDriverBase.CommandTimeOut;
            // Plain SQL text with named binds.
            commandOracle.CommandType = System.Data.CommandType.Text;

            // The new adapter wraps the second command.
            oda = new Oracle.DataAccess.Client.OracleDataAdapter(commandOracle);

            // add schema owner parameter.
            param = new Oracle.DataAccess.Client.OracleParameter("schemaOwner", Oracle.DataAccess.Client.OracleDbType.Varchar2, 250,
                System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
            // Filled with the synonym's original schema, not the schema being iterated.
            commandOracle.Parameters.Add(param);

            // add tablename parameter.
            Oracle.DataAccess.Client.OracleParameter tableNameParam = new Oracle.DataAccess.Client.OracleParameter("tableName", Oracle.DataAccess.Client.OracleDbType.Varchar2, 250,
                System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
            // Filled with the synonym's original table name.
            commandOracle.Parameters.Add(tableNameParam);
            
            // cycle now trough all schemas, retrieve synonyms. Add all unique constraints from those tables to the table objects of the synonyms
            // in the _synonymTablesInCatalog field for later processing.
            foreach (IDBSchema schemaToRetrieve in catalogToRetrieve.DBSchemas.Values)
            {
                // Every schema in the catalog has an entry here, because RetrieveSchemas adds one
                // per schema before this runs.
                SortedList synonymTablesInSchema = (SortedList)_synonymTablesInCatalog[schemaToRetrieve.SchemaOwner];
                // Walks by index in the SortedList's key order.
                for (int j = 0; j < synonymTablesInSchema.Count; j++)
                {
                    // The SynonymDBTable wraps the table object held by the synonym's schema.
                    // Constraints are attached to that object, not to the original table.
                    SynonymDBTable synonymTable = (SynonymDBTable)synonymTablesInSchema.GetByIndex(j);
                    // Fields are looked up on this object, so the synonym's columns must carry the
                    // original column names.
                    IDBTable tableObject = synonymTable.TableObject;
                    // Both parameter values are reset for every synonym before Fill.
                    tableNameParam.Value = synonymTable.OriginalTableName;
                    // The original owner may not be among the retrieved schemas. The query still
                    // runs as long as the connecting user can see that owner's constraints.
                    param.Value = synonymTable.OriginalSchema;

                    // A fresh DataTable per synonym, so rows from the previous synonym are not
                    // mixed in.
                    System.Data.DataTable contypes = new System.Data.DataTable();
                    // Same per-column row shape as pass 1.
                    oda.Fill(contypes);
                    // The same name-based grouping as pass 1, applied to the synonym's table
                    // object.
                    for (int i = 0; i < contypes.Rows.Count; i++)
                    {
                        // fill tables with uqName and column. If the uq exists already, store it
                        string uqName = contypes.Rows[i]["CONSTRAINT_NAME"].ToString();
                        // The field is looked up on the synonym's table object, not the original
                        // table.
                        IDBTableField fieldContainedIn = tableObject.GetFieldByFieldName(contypes.Rows[i]["COLUMN_NAME"].ToString());
                        // A repeat of the name means another column of the same constraint.
                        if (tableObject.UniqueConstraints.ContainsKey(uqName))
                        {
                            // add just the field to the list
                            ((IDBUniqueConstraint)tableObject.UniqueConstraints[uqName]).Fields.Add(fieldContainedIn);
                        }
                        else
                        {
                            // add the name to the list
                            IDBUniqueConstraint uqToBeAdded = new DBUniqueConstraint();
                            // The first column creates the constraint.
                            uqToBeAdded.Fields.Add(fieldContainedIn);
                            // Set before the Add so the key and the ConstraintName always match.
                            uqToBeAdded.ConstraintName = uqName;
                            // The back reference points at the synonym's table object.
                            uqToBeAdded.AppliesToTable = tableObject;
                            // Keyed by name on the synonym's table object.
                            tableObject.UniqueConstraints.Add(uqName, uqToBeAdded);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Retrieves comments of tables and of columns of tables in the schemas specified in catalogToRetrieve.
        /// </summary>
        /// <param name="openOracleConnection">Open oracle connection object</param>
        /// <param name="catalogToRetrieve">Catalog. For every schemaowner listed, the comments will be retrieved.</param>
        private void RetrieveTableViewColumnComments(Oracle.DataAccess.Client.OracleConnection openOracleConnection, IDBCatalog catalogToRetrieve)
        {
            // Ordered by TABLE_TYPE, so all TABLE rows come before all VIEW rows. The code below
            // does not depend on this order.
            string oracleQueryForComments = "SELECT * FROM ALL_TAB_COMMENTS WHERE OWNER=:schemaOwner ORDER BY TABLE_TYPE ASC";
            // Command, parameter and adapter are reused for every schema, with only the owner
            // value changing.
            Oracle.DataAccess.Client.OracleCommand commandOracle = new Oracle.DataAccess.Client.OracleCommand(oracleQueryForComments);
            // Same driver timeout as the other queries.
            commandOracle.CommandTimeout = DBDriverBase.CommandTimeOut;

            // Bound to :schemaOwner by name.
            Oracle.DataAccess.Client.OracleParameter parameterSchemaOwner = new Oracle.DataAccess.Client.OracleParameter("schemaOwner", Oracle.DataAccess.Client.OracleDbType.Varchar2,
                                250, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
            // The only parameter in the table comments query.
            commandOracle.Parameters.Add(parameterSchemaOwner);

            // The connection is already open, so Fill leaves it open.
            Oracle.DataAccess.Client.OracleDataAdapter oda = new Oracle.DataAccess.Client.OracleDataAdapter(commandOracle);
            // Set after the adapter is created. The adapter uses the command instance, so this
            // still takes effect.
            commandOracle.Connection = openOracleConnection;
            // Plain SQL text.
            commandOracle.CommandType = System.Data.CommandType.Text;

            // Retrieve comments on tables and views.
            // cycle trough catalogToRetrieve. Get for each schema we have the comments from the result set and set the comment on the 
            // appropriate table or view object.
            foreach (IDBSchema schemaToRetrieve in catalogToRetrieve.DBSchemas.Values)
            {
                // A fresh DataTable per schema.
                System.Data.DataTable tableComments = new System.Data.DataTable();
                // The owner name is bound as stored.
                parameterSchemaOwner.Value = schemaToRetrieve.SchemaOwner;
                // One row per table or view of the owner, even when COMMENTS is null. A null
                // comment becomes an empty Description through ToString.
                oda.Fill(tableComments);

                // Declared outside the row loop, so customProperties keeps its value from the
                // previous row.
                IDBTable tableObject = null;
                // Declared outside the row loop, like the table object above.
                IDBView viewObject = null;
                // Any TABLE_TYPE other than TABLE or VIEW matches no case and writes to the
                // previous row's properties, or throws if there was none.
                Hashtable customProperties = null;
                // continue inside the switch skips the Description write for objects that were not
                // retrieved.
                for (int i = 0; i < tableComments.Rows.Count; i++)
                {
                    // Trimmed, because the TABLE_TYPE value is compared exactly as "TABLE" or
                    // "VIEW".
                    switch (tableComments.Rows[i]["TABLE_TYPE"].ToString().Trim())
                    {
                        // Matched case-sensitively against the trimmed TABLE_TYPE.
                        case "TABLE":
                            // get table object
                            tableObject = (IDBTable)schemaToRetrieve.Tables[tableComments.Rows[i]["TABLE_NAME"].ToString().Trim()];
                            // Tables that were not retrieved are skipped.
                            if(tableObject==null)
                            {
                                // continue moves on to the next row and skips the write below.
                                continue;
                            }
                            // Comments go to the "Description" custom property.
                            customProperties = tableObject.CustomProperties;
                            // Falls through to the shared write below the switch.
                            break;
                        // Views are looked up in Views, which also holds synonym views.
                        case "VIEW":
                            // get view object
                            viewObject = (IDBView)schemaToRetrieve.Views[tableComments.Rows[i]["TABLE_NAME"].ToString().Trim()];
                            // Views that were not retrieved are skipped.
                            if(viewObject==null)
                            {
                                // continue moves on to the next row and skips the write below.
                                continue;
                            }
                            // The view's custom properties receive the comment.
                            customProperties = viewObject.CustomProperties;
                            // Falls through to the shared write below the switch.
                            break;
                    }

                    // Overwrites any existing Description. A null comment gives an empty string.
                    customProperties["Description"] = tableComments.Rows[i]["COMMENTS"].ToString().Trim();
                }
            }

            // retrieve comments on columns of tables and views.
            oracleQueryForComments = "SELECT  ALL_COL_COMMENTS.*, ALL_TAB_COMMENTS.TABLE_TYPE FROM ALL_COL_COMMENTS, ALL_TAB_COMMENTS " +
                "WHERE ALL_COL_COMMENTS.OWNER =:schemaOwner AND ALL_COL_COMMENTS.TABLE_NAME=ALL_TAB_COMMENTS.TABLE_NAME AND ALL_COL_COMMENTS.OWNER = ALL_TAB_COMMENTS.OWNER ORDER BY ALL_COL_COMMENTS.TABLE_NAME ASC";

            // Joined with ALL_TAB_COMMENTS only to get TABLE_TYPE, so each column row says whether
            // it belongs to a table or a view.
            commandOracle = new Oracle.DataAccess.Client.OracleCommand(oracleQueryForComments);
            // Same driver timeout as the other queries.
            commandOracle.CommandTimeout = DBDriverBase.CommandTimeOut;

            // A new parameter, because the previous one belongs to the previous command.
            parameterSchemaOwner = new Oracle.DataAccess.Client.OracleParameter("schemaOwner", Oracle.DataAccess.Client.OracleDbType.Varchar2,
                                250, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
            // The only parameter in the column comments query.
            commandOracle.Parameters.Add(parameterSchemaOwner);

            // The new adapter wraps the column comments command.
            oda = new Oracle.DataAccess.Client.OracleDataAdapter(commandOracle);
            // Runs on the already open connection.
            commandOracle.Connection = openOracleConnection;
            // Plain SQL text.
            commandOracle.CommandType = System.Data.CommandType.Text;

            // Same per-schema pattern as the table comments.
            foreach (IDBSchema schemaToRetrieve in catalogToRetrieve.DBSchemas.Values)
            {
                // A fresh DataTable per schema.
                System.Data.DataTable columnComments = new System.Data.DataTable();
                // The owner name is bound as stored.
                parameterSchemaOwner.Value = schemaToRetrieve.SchemaOwner;
                // One row per column of every table or view of the owner.
                oda.Fill(columnComments);

                // Declared outside the row loop and overwritten on every matched row.
                string columnName = string.Empty;
                // Reassigned on every TABLE row.
                IDBTable tableObject = null;
                // Reassigned on every VIEW row.
                IDBView viewObject = null;
                // Held over from the previous row for unmatched TABLE_TYPE values, as in the table
                // comments loop.
                Hashtable customProperties = null;
                // The field lookup result is used without a null check.
                IDBField fieldObject = null;

                // Get the comments of the columns in the schema:
                for (int i = 0; i < columnComments.Rows.Count; i++)
                {
                    // Trimmed before the exact match.
                    switch (columnComments.Rows[i]["TABLE_TYPE"].ToString().Trim())
                    {
                        // Column rows of tables.
                        case "TABLE":
                            // get table object
                            tableObject = (IDBTable)schemaToRetrieve.Tables[columnComments.Rows[i]["TABLE_NAME"].ToString().Trim()];
                            // Tables that were not retrieved are skipped.
                            if(tableObject==null)
                            {
                                // continue moves on to the next row and skips the write below.
                                continue;
                            }
                            // Trimmed before the lookup by column name.
                            columnName = columnComments.Rows[i]["COLUMN_NAME"].ToString().Trim();
                            // The result is not checked for null.
                            fieldObject = tableObject.GetFieldByFieldName(columnName);
                            // This dereferences the field returned by the lookup.
                            customProperties = fieldObject.CustomProperties;
                            // Falls through to the shared write below the switch.
                            break;
                        // Column rows of views.
                        case "VIEW":
                            // get view object
                            viewObject = (IDBView)schemaToRetrieve.Views[columnComments.Rows[i]["TABLE_NAME"].ToString().Trim()];
                            // Views that were not retrieved are skipped.
                            if(viewObject==null)
                            {
                                // continue moves on to the next row and skips the write below.
                                continue;
                            }
                            // Trimmed before the lookup by column name.
                            columnName = columnComments.Rows[i]["COLUMN_NAME"].ToString().Trim();
                            // Looked up on the view object.
                            fieldObject = viewObject.GetFieldByFieldName(columnName);
                            // This dereferences the field returned by the lookup.
                            customProperties = fieldObject.CustomProperties;
                            // Falls through to the shared write below the switch.
                            break;
                    }

                    // Overwrites any existing Description. A null comment becomes an empty string.
                    customProperties["Description"] = columnComments.Rows[i]["COMMENTS"].ToString().Trim();
                }
            }
        }

		
		/// <summary>
		/// Determines the relations between tables/views
		/// </summary>
		/// <param name="connectionOracle">Already opened checkConnection. No new will be opened</param>
		/// <param name="catalogToRetrieve">Catalog to store the foreign key constraints in</param>
		private void DetermineForeignKeyConstraints(Oracle.DataAccess.Client.OracleConnection connectionOracle, IDBCatalog catalogToRetrieve)
		{
            // First retrieve normal FK constraints. They are split in 2 parts. First the foreign key fields, then the primary key fields. 
		    string oracleQueryForFKConstraintsInNormalSchemas = "SELECT * FROM " +
				"(SELECT CFK.OWNER AS FK_TABLE_SCHEMA, CFK.TABLE_NAME AS FK_TABLE_NAME, CCFK.COLUMN_NAME AS FK_COLUMN, CCFK.POSITION AS FK_POSITION, CPK.OWNER AS PK_TABLE_SCHEMA, CPK.TABLE_NAME AS PK_TABLE_NAME, NULL AS PK_COLUMN, TO_NUMBER(NULL) AS PK_POSITION, CFK.CONSTRAINT_NAME AS FK_NAME FROM" +
				" ALL_CONSTRAINTS CFK, ALL_CONSTRAINTS CPK, ALL_CONS_COLUMNS CCFK WHERE " +
				"CFK.CONSTRAINT_TYPE='R' AND CPK.CONSTRAINT_TYPE='P' AND " +
				"CFK.R_CONSTRAINT_NAME = CPK.CONSTRAINT_NAME AND CFK.R_OWNER = CPK.OWNER AND CFK.OWNER= :schemaOwner1 AND CFK.OWNER = CCFK.OWNER AND CFK.CONSTRAINT_NAME = CCFK.CONSTRAINT_NAME " +
				"UNION ALL " +
				"SELECT CFK.OWNER AS FK_TABLE_SCHEMA, CFK.TABLE_NAME AS FK_TABLE_NAME, NULL AS FK_COLUMN, TO_NUMBER(NULL) AS FK_POSITION, CPK.OWNER AS PK_TABLE_SCHEMA, CPK.TABLE_NAME AS PK_TABLE_NAME, CCPK.COLUMN_NAME AS PK_COLUMN, CCPK.POSITION AS PK_POSITION, CFK.CONSTRAINT_NAME AS FK_NAME"+
				" FROM ALL_CONSTRAINTS CFK, ALL_CONSTRAINTS CPK, ALL_CONS_COLUMNS CCPK WHERE " +
				"CFK.CONSTRAINT_TYPE='R' AND CPK.CONSTRAINT_TYPE='P' AND " +
				"CFK.R_CONSTRAINT_NAME = CPK.CONSTRAINT_NAME AND CFK.R_OWNER = CPK.OWNER AND CFK.OWNER= :schemaOwner2 AND CPK.OWNER = CCPK.OWNER AND CPK.CONSTRAINT_NAME = CCPK.CONSTRAINT_NAME) " +
				"ORDER BY FK_TABLE_NAME, FK_NAME, FK_POSITION, PK_POSITION";

            // The UNION ALL gives each FK column as a row with FK_COLUMN set and PK_COLUMN null,
            // and each referenced PK column as a row the other way round. The ORDER BY puts all
            // rows of one constraint together, with FK rows first because Oracle sorts null
            // PK_POSITION last. For example, a 2-column FK gives 4 consecutive rows: FK1, FK2,
            // PK1, PK2.
            Oracle.DataAccess.Client.OracleCommand commandOracle = new Oracle.DataAccess.Client.OracleCommand(oracleQueryForFKConstraintsInNormalSchemas);
            // Same driver timeout as the other queries.
            commandOracle.CommandTimeout = DBDriverBase.CommandTimeOut;

			// add the schema params
			Oracle.DataAccess.Client.OracleParameter schemaOwnerParam1 = new Oracle.DataAccess.Client.OracleParameter("schemaOwner1", Oracle.DataAccess.Client.OracleDbType.Varchar2,
				250, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
			// Both halves of the union filter on the same owner, so two binds are needed, each set
			// to the same value.
			commandOracle.Parameters.Add(schemaOwnerParam1);

			Oracle.DataAccess.Client.OracleParameter schemaOwnerParam2 = new Oracle.DataAccess.Client.OracleParameter("schemaOwner2", Oracle.DataAccess.Client.OracleDbType.Varchar2,
				250, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
			// Second bind for the PK half of the union.
			commandOracle.Parameters.Add(schemaOwnerParam2);


			// Reused for every schema, with only the two owner values changing.
			Oracle.DataAccess.Client.OracleDataAdapter oda = new Oracle.DataAccess.Client.OracleDataAdapter(commandOracle);
			// Runs on the already open connection.
			commandOracle.Connection = connectionOracle;
			// Plain SQL text.
			commandOracle.CommandType = System.Data.CommandType.Text;
			
			// Only foreign keys owned by the retrieved schemas are read, but the PK side may be in
			// another owner.
			foreach(IDBSchema schemaToRetrieve in catalogToRetrieve.DBSchemas.Values)
			{
				// A fresh DataTable per schema.
				System.Data.DataTable contypes = new System.Data.DataTable();
				// Both binds receive the same owner.
				schemaOwnerParam1.Value = schemaToRetrieve.SchemaOwner;
				schemaOwnerParam2.Value = schemaToRetrieve.SchemaOwner;
				// Rows are grouped per constraint by the ORDER BY, which the change detection
				// below depends on.
				oda.Fill(contypes);
				// "OWNER.TABLE.FKNAME" of the current row. A change between rows marks the start
				// of a new constraint.
				string relationToLookFor="";
				string lastRelationToLookFor="";
				// Replaced when a new constraint starts. This initial object is never added to a
				// table.
				IDBForeignKeyConstraint relationToFill = new DBForeignKeyConstraint();
                // Kept between rows, because PK rows reuse fkTable from the FK rows of the same
                // constraint.
                IDBSchema fkSchema=null;
                IDBSchema pkSchema=null;
                IDBTable fkTable=null;
                // Set by the PK rows of each constraint.
                IDBTable pkTable=null;
                // Cleared when a table lookup fails or an exception occurs. The remaining rows of
                // that constraint are then skipped until the key changes.
                bool thisFKIsOk = true;
				// Sequential and stateful. The correctness depends on the ORDER BY, so FK rows
				// must come before PK rows.
				for(int i=0;i<contypes.Rows.Count;i++)
				{
					// fill tables with fkName and column. If the fk exists already, store it
                    string fkName = contypes.Rows[i]["FK_NAME"].ToString();
                    string fxTableSchema = contypes.Rows[i]["FK_TABLE_SCHEMA"].ToString();
					string fkTableName = contypes.Rows[i]["FK_TABLE_NAME"].ToString();
					string fkField = contypes.Rows[i]["FK_COLUMN"].ToString();
					string pkTableSchema = contypes.Rows[i]["PK_TABLE_SCHEMA"].ToString();
					string pkTableName = contypes.Rows[i]["PK_TABLE_NAME"].ToString();
					string pkField = contypes.Rows[i]["PK_COLUMN"].ToString();
                    // An empty FK_COLUMN, which is null in the union, marks a PK row.
                    bool isForeignKeyField = fkField.Trim().Length>0;

                    // Errors are contained per row: the constraint is logged, removed and skipped,
                    // and the loop continues.
                    try
                    {
                        // Kept so that a new constraint can be detected below.
                        lastRelationToLookFor = relationToLookFor;
                        // The owner is part of the key, so same-named constraints of different
                        // owners are never merged.
                        relationToLookFor = string.Format(@"{0}.{1}.{2}", fxTableSchema, fkTableName, fkName);

                        // if relationToLookFor == lastRelationToLookFor, no new FK has to be created, just add fields to the relation. 
                        // If the FK is set bad, don't handle the extra fields either.
                        if (lastRelationToLookFor != relationToLookFor)
                        {
                            // A new constraint starts valid again.
                            thisFKIsOk = true;
                        }

                        // The remaining rows of a rejected constraint are skipped.
                        if (!thisFKIsOk)
                        {
                            // bad fk
                            continue;
                        }

                        // An FK row needs the FK table, and a PK row needs the PK table. Both must
                        // be in the retrieved catalog, or the whole constraint is dropped.
                        if (isForeignKeyField)
                        {
                            // get FK table first.
                            if (!catalogToRetrieve.DBSchemas.ContainsKey(fxTableSchema))
                            {
                                // The FK owner is not in the catalog.
                                thisFKIsOk = false;
                                continue;
                            }
                            fkSchema = (IDBSchema)catalogToRetrieve.DBSchemas[fxTableSchema];
                            // Only tables already in Tables count. Synonym tables are merged
                            // later, so they never match here.
                            if (!fkSchema.Tables.ContainsKey(fkTableName))
                            {
                                // The FK table was not retrieved.
                                thisFKIsOk = false;
                                continue;
                            }
                            // Reused by the PK rows of the same constraint.
                            fkTable = (IDBTable)fkSchema.Tables[fkTableName];
                        }
                        else
                        {
                            // get PK table first
                            if (!catalogToRetrieve.DBSchemas.ContainsKey(pkTableSchema))
                            {
                                // A reference into an owner that was not retrieved drops the whole
                                // relation.
                                thisFKIsOk = false;
                                continue;
                            }
                            // Looked up by the owner reported for the PK side.
                            pkSchema = (IDBSchema)catalogToRetrieve.DBSchemas[pkTableSchema];

                            // The PK table must be among the retrieved tables.
                            if (!pkSchema.Tables.ContainsKey(pkTableName))
                            {
                                // The PK table was not retrieved.
                                thisFKIsOk = false;
                                continue;
                            }
                            // Used only by the PK branch below.
                            pkTable = (IDBTable)pkSchema.Tables[pkTableName];
                        }
					
                        // A new constraint is created only on its first row, which is an FK row
                        // because of the sort order.
                        if (lastRelationToLookFor != relationToLookFor)
                        {
                            // new tablename encountered, make a new relation, add it to the table
                            relationToFill = new DBForeignKeyConstraint();
                            // Added right away. If a later row throws, the catch block takes it
                            // out again by name.
                            fkTable.ForeignKeyConstraints.Add(fkName, relationToFill);
                        }
						
						// fill relation
						relationToFill.AppliesToTable = fkTable;
						// Set on every row, which is harmless because the value stays the same
						// within a constraint.
						relationToFill.ConstraintName = fkName;
						if(isForeignKeyField)
						{
							// add this field as a FK field, use GetFieldByFieldName to retrieve the right one for this table
							IDBTableField fieldToAddToRelation = fkTable.GetFieldByFieldName(fkField);
							// Marks the column as a foreign key field. This flag is not cleared if
							// the constraint is removed later.
							fieldToAddToRelation.IsForeignKey = true;
							// FK fields are added in POSITION order.
							relationToFill.ForeignKeyFields.Add(fieldToAddToRelation);
						}
						else
						{
							// add this field as a PK field, use GetFieldByFieldName to retrieve the right one for this table
							IDBTableField fieldToAddToRelation = pkTable.GetFieldByFieldName(pkField);
                            // fields must be added to the PK list
							relationToFill.PrimaryKeyFields.Add(fieldToAddToRelation);
						}
						// set defaults for rule actions, is not retrieve by oracle meta data.
						relationToFill.UpdateRuleAction = ForeignKeyRuleAction.None;
						// Oracle has no update rule, and the delete rule is not read, so both
						// actions are None.
						relationToFill.DeleteRuleAction = ForeignKeyRuleAction.None;
					}
                    catch(Exception ex)
                    {
                        ((DBSchema)schemaToRetrieve).LogError(ex, "Normal FK retrieval: FK constraint '" + fkName + "' caused an exception and is skipped.", 
                                    "OracleCatalogRetriever.DetermineForeignKeyConstraints()");
                        // Rejects the remaining rows of this constraint.
                        thisFKIsOk = false;
                        // remove the FK from the table object, which could have been added already
                        if (fkTable.ForeignKeyConstraints.Contains(relationToFill.ConstraintName))
                        {
                            // Takes out the partly filled constraint so no FK without PK fields is
                            // left behind.
                            fkTable.ForeignKeyConstraints.Remove(relationToFill.ConstraintName);
                        }
                    }
				}
			}
			
            // Now retrieve FK constraints for synonyms pointing to tables. They are split in 2 parts. First the foreign key fields, then the primary key fields. 
            oracleQueryForFKConstraintsInNormalSchemas = "SELECT * FROM " +
                "(SELECT CFK.OWNER AS FK_TABLE_SCHEMA, CFK.TABLE_NAME AS FK_TABLE_NAME, CCFK.COLUMN_NAME AS FK_COLUMN, CCFK.POSITION AS FK_POSITION, CPK.OWNER AS PK_TABLE_SCHEMA, CPK.TABLE_NAME AS PK_TABLE_NAME, NULL AS PK_COLUMN, TO_NUMBER(NULL) AS PK_POSITION, CFK.CONSTRAINT_NAME AS FK_NAME FROM" +
                " ALL_CONSTRAINTS CFK, ALL_CONSTRAINTS CPK, ALL_CONS_COLUMNS CCFK WHERE " +
                "CFK.CONSTRAINT_TYPE='R' AND CPK.CONSTRAINT_TYPE='P' AND " +
                "CFK.R_CONSTRAINT_NAME = CPK.CONSTRAINT_NAME AND CFK.R_OWNER = CPK.OWNER  AND CFK.OWNER= :realSchema1 "+
                "AND CFK.TABLE_NAME=:realTable1 AND CFK.OWNER = CCFK.OWNER AND CFK.CONSTRAINT_NAME = CCFK.CONSTRAINT_NAME " +
                "UNION ALL " +
                "SELECT CFK.OWNER AS FK_TABLE_SCHEMA, CFK.TABLE_NAME AS FK_TABLE_NAME, NULL AS FK_COLUMN, TO_NUMBER(NULL) AS FK_POSITION, CPK.OWNER AS PK_TABLE_SCHEMA, CPK.TABLE_NAME AS PK_TABLE_NAME, CCPK.COLUMN_NAME AS PK_COLUMN, CCPK.POSITION AS PK_POSITION, CFK.CONSTRAINT_NAME AS FK_NAME" +
                " FROM ALL_CONSTRAINTS CFK, ALL_CONSTRAINTS CPK, ALL_CONS_COLUMNS CCPK WHERE " +
                "CFK.CONSTRAINT_TYPE='R' AND CPK.CONSTRAINT_TYPE='P' AND " +
                "CFK.R_CONSTRAINT_NAME = CPK.CONSTRAINT_NAME AND CFK.R_OWNER = CPK.OWNER AND CFK.OWNER= :realSchema2 "+
                "AND CFK.TABLE_NAME=:realTable2 AND CPK.OWNER = CCPK.OWNER AND CPK.CONSTRAINT_NAME = CCPK.CONSTRAINT_NAME) " +
                "ORDER BY FK_TABLE_NAME, FK_NAME, FK_POSITION, PK_POSITION";

            // The same union, restricted to one real table per synonym by owner and table name.
            commandOracle = new Oracle.DataAccess.Client.OracleCommand(oracleQueryForFKConstraintsInNormalSchemas);
            // Same driver timeout as the other queries.
            commandOracle.CommandTimeout = DBDriverBase.CommandTimeOut;

            // add the schema params
            Oracle.DataAccess.Client.OracleParameter realSchemaParam1 = new Oracle.DataAccess.Client.OracleParameter("realSchema1", Oracle.DataAccess.Client.OracleDbType.Varchar2,
                250, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
            // Four binds: the real owner and real table, once for each half of the union.
            commandOracle.Parameters.Add(realSchemaParam1);
            Oracle.DataAccess.Client.OracleParameter realTableParam1 = new Oracle.DataAccess.Client.OracleParameter("realTable1", Oracle.DataAccess.Client.OracleDbType.Varchar2,
                250, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
            // Real table name for the FK half.
            commandOracle.Parameters.Add(realTableParam1);
            Oracle.DataAccess.Client.OracleParameter realSchemaParam2 = new Oracle.DataAccess.Client.OracleParameter("realSchema2", Oracle.DataAccess.Client.OracleDbType.Varchar2,
                250, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
            // Real owner for the PK half.
            commandOracle.Parameters.Add(realSchemaParam2);
            Oracle.DataAccess.Client.OracleParameter realTableParam2 = new Oracle.DataAccess.Client.OracleParameter("realTable2", Oracle.DataAccess.Client.OracleDbType.Varchar2,
                250, System.Data.ParameterDirection.Input, false, 0, 0, "", System.Data.DataRowVersion.Proposed, "");
            // Real table name for the PK half.
            commandOracle.Parameters.Add(realTableParam2);

            // Reused for every synonym, with only the four bind values changing.
            oda = new Oracle.DataAccess.Client.OracleDataAdapter(commandOracle);
            // Runs on the already open connection.
            commandOracle.Connection = connectionOracle;
            // Plain SQL text.
            commandOracle.CommandType = System.Data.CommandType.Text;

            // cycle now trough all schemas, retrieve synonyms. Add all foreign key constraints of the tables the synonyms point to
            // to the table objects of those synonyms.
            foreach (IDBSchema schemaToRetrieve in catalogToRetrieve.DBSchemas.Values)
            {
                // There is one entry for every schema, and both lists come from the same retriever
                // call.
                SortedList synonymTablesInSchema = (SortedList)_synonymTablesInCatalog[schemaToRetrieve.SchemaOwner];
                // Maps "OWNER.TABLE" of a real table to its synonym entry, so the referenced table
                // has to be reachable through a synonym.
                SortedList tableNamesToSynonymNames = (SortedList)_tableNamesToSynonymNames[schemaToRetrieve.SchemaOwner];

                string relationToLookFor = "";
                string lastRelationToLookFor="";
                IDBForeignKeyConstraint relationToFill = new DBForeignKeyConstraint();
                bool thisFKIsOk = true;
                // Enumerates in the SortedList's key order.
                foreach (SynonymDBTable synonymTable in synonymTablesInSchema.Values)
                {
                    // A fresh DataTable per synonym.
                    System.Data.DataTable contypes = new System.Data.DataTable();
                    // All four binds come from the synonym's original object.
                    realTableParam1.Value = synonymTable.OriginalTableName;
                    realSchemaParam1.Value = synonymTable.OriginalSchema;
                    realTableParam2.Value = synonymTable.OriginalTableName;
                    realSchemaParam2.Value = synonymTable.OriginalSchema;
                    // Returns the foreign keys of the original table, grouped per constraint.
                    oda.Fill(contypes);
                    // The grouping state is reset for each synonym.
                    relationToLookFor="";
                    lastRelationToLookFor="";
                    // Stays null until the first FK row of a constraint. If a PK row arrives
                    // before any FK row, the catch block dereferences this null.
                    relationToFill=null;
                    // Set on each PK row.
                    SynonymDBTable pkSynonymEntry = null;
                    // Each synonym starts in the valid state.
                    thisFKIsOk = true;
                    // Same FK-then-PK row stream as the normal pass.
                    for (int i = 0; i < contypes.Rows.Count; i++)
                    {
                        // fill tables with fkName and column. If the fk exists already, store it
                        string fkName = contypes.Rows[i]["FK_NAME"].ToString();
                        string fkTableSchema = contypes.Rows[i]["FK_TABLE_SCHEMA"].ToString();
                        string fkTableName = contypes.Rows[i]["FK_TABLE_NAME"].ToString();
                        string fkField = contypes.Rows[i]["FK_COLUMN"].ToString();
                        string pkTableSchema = contypes.Rows[i]["PK_TABLE_SCHEMA"].ToString();
                        string pkTableName = contypes.Rows[i]["PK_TABLE_NAME"].ToString();
                        string pkField = contypes.Rows[i]["PK_COLUMN"].ToString();
                        // An empty FK_COLUMN marks a PK row.
                        bool isForeignKeyField = fkField.Trim().Length > 0;

                        // Each row's errors are contained here, as in the normal pass.
                        try
                        {
                            // Kept so that a new constraint can be detected below.
                            lastRelationToLookFor = relationToLookFor;
                            // Uses the real owner and table, so the key matches across rows of one
                            // constraint.
                            relationToLookFor = string.Format(@"{0}.{1}.{2}", fkTableSchema, fkTableName, fkName);

                            // if relationToLookFor == lastRelationToLookFor, no new FK has to be created, just add fields to the relation. 
                            // If the FK is set bad, don't handle the extra fields either.
                            if (lastRelationToLookFor != relationToLookFor)
                            {
                                // A new constraint starts valid again.
                                thisFKIsOk = true;
                            }

                            // The remaining rows of a rejected constraint are skipped.
                            if (!thisFKIsOk)
                            {
                                continue;
                            }

                            // The FK side is the synonym itself, so only PK rows need a lookup.
                            if (!isForeignKeyField)
                            {
                                // PK only field: make sure the PK table is available!
                                string pkTableAndSchema = pkTableSchema + "." + pkTableName;
                                // The referenced table must be reachable through a synonym in this
                                // same schema's map.
                                if (!tableNamesToSynonymNames.ContainsKey(pkTableAndSchema))
                                {
                                    // No synonym found for the referenced table.
                                    thisFKIsOk = false;
                                    continue;
                                }
                                // Looked up as "OWNER.TABLE" in the synonym map.
                                pkSynonymEntry = (SynonymDBTable)tableNamesToSynonymNames[pkTableAndSchema];
                                // A null value in the map is treated like a missing key.
                                if (pkSynonymEntry == null)
                                {
                                    // The constraint is rejected.
                                    thisFKIsOk = false;
                                    continue;
                                }
                                // The constraint is keyed by fkName, but the check uses
                                // "OWNER.TABLE.FKNAME", so the two only match if the names happen
                                // to be equal.
                                if (synonymTable.TableObject.ForeignKeyConstraints.Contains(relationToLookFor))
                                {
                                    // already relation in there, with more fields, skip.
                                    continue;
                                }
                            }

                            // A new constraint is created on its first row.
                            if (lastRelationToLookFor != relationToLookFor)
                            {
                                // new tablename encountered, make a new relation, add it to the table
                                relationToFill = new DBForeignKeyConstraint();
                                // Added immediately, and taken out again by the catch block on
                                // failure.
                                synonymTable.TableObject.ForeignKeyConstraints.Add(fkName, relationToFill);
                            }
						
                            // fill relation
                            relationToFill.AppliesToTable = synonymTable.TableObject;
                            // The value stays the same within a constraint.
                            relationToFill.ConstraintName = fkName;
                            if (isForeignKeyField)
                            {
                                // add this field as a FK field, use GetFieldByFieldName to retrieve the right one for this table
                                IDBTableField fieldToAddToRelation = synonymTable.TableObject.GetFieldByFieldName(fkField);
                                // Marks the synonym's column as a foreign key field. This is not
                                // undone if the constraint is removed later.
                                fieldToAddToRelation.IsForeignKey = true;
                                // FK fields are added in POSITION order.
                                relationToFill.ForeignKeyFields.Add(fieldToAddToRelation);
                            }
                            else
                            {
                                // add this field as a PK field, use GetFieldByFieldName on the table object of the pk synonym
                                // to retrieve the right one for this table
                                IDBTableField fieldToAddToRelation = pkSynonymEntry.TableObject.GetFieldByFieldName(pkField);
                                // PK fields are added in POSITION order.
                                relationToFill.PrimaryKeyFields.Add(fieldToAddToRelation);
                            }
                            // set defaults for rule actions, is not retrieve by oracle meta data.
                            relationToFill.UpdateRuleAction = ForeignKeyRuleAction.None;
                            // Both actions default to None, as in the normal pass.
                            relationToFill.DeleteRuleAction = ForeignKeyRuleAction.None;
                        }
                        catch (Exception ex)
                        {
                            ((DBSchema)schemaToRetrieve).LogError(ex, "Synonym FK retrieval: FK constraint '" + fkName + "' caused an exception and is skipped.", "OracleCatalogRetriever.DetermineForeignKeyConstraints()");
                            // Rejects the remaining rows of this constraint.
                            thisFKIsOk = false;
                            // remove the FK from the table object, which could have been added already
                            if (synonymTable.TableObject.ForeignKeyConstraints.Contains(relationToFill.ConstraintName))
                            {
                                // Takes out the partly built constraint by name.
                                synonymTable.TableObject.ForeignKeyConstraints.Remove(relationToFill.ConstraintName);
                            }
                        }
                    }
                }
            }
		}
		
	}		// class OracleCatalogRetriever
}		// namespace
#endregion
