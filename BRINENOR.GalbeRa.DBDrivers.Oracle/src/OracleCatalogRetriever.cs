#region Class OracleCatalogRetriever, supports the retrieval of schemas
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle10g
{
    /// <summary>
    /// Database catalog retriever class for Oracle. Determines what spans the schemas of a catalog, after its schemas have been retrieved with the
    /// schema retriever: unique constraints, foreign key constraints and comments. Synonyms have no place in the relational model and aren't
    /// retrieved.
    /// </summary>
    public class OracleCatalogRetriever
    {
		/// <summary>
		/// Retrieves what spans the schemas of catalogToRetrieve, after the schemas have been retrieved by the schema retriever, and stores it into
		/// catalogToRetrieve: the unique constraints, the foreign key constraints and the comments. This routine should only try to retrieve 
		/// metadata, no data.
		/// </summary>
		/// <param name="connectionString">connection string with which a connection can be made to a db and open it. Could be discarded, is for 
		/// convenience to retrieve the metadata</param>
		/// <param name="catalogToRetrieve">Catalog to retrieve, to store into, with its retrieved schemas</param>
		/// <param name="fetchFlags">SchemaFetchFlag values, one or more</param>
        /// <returns>true if ok, false otherwise</returns>
		public bool RetrieveSchemas(string connectionString, DBCatalog catalogToRetrieve, SchemaFetchFlags fetchFlags)
		{
            // the oracle checkConnection object, we need it a lot, always the same, we need ODP.NET
			Oracle.DataAccess.Client.OracleConnection connectionOracle = new Oracle.DataAccess.Client.OracleConnection(connectionString);

            // The finally block only closes the ODP.NET connection, and only if it has been
            // opened.
            try
            {
				// The schemas have been retrieved by the schema retriever, each reported as a
				// subtask; the three steps below are reported as tasks.
                // Opened here, after the schema retriever has finished. The dictionary queries
                // below all run on this open connection, and the finally block closes it.
                connectionOracle.Open();
				
				// determine the relations between the tables, now all fields should be accounted for, if not retrieved by schema retriever, 
				// now again open the checkConnection
				TaskProgressTaskStartHandler("Retrieving all Unique Constraint definitions in schemas.");
				// Constraint columns are matched against fields, so without field retrieval there
				// is nothing to attach them to. The progress step is still started and completed
				// so the step count matches.
				if((fetchFlags & SchemaFetchFlags.Tables)==SchemaFetchFlags.Tables)
				{
					// Must run after the schemas are retrieved: it needs the tables and fields.
					DetermineUniqueConstraints(connectionOracle, catalogToRetrieve);
				}
                // Closes the unique constraint step.
                TaskProgressTaskCompletedHandler();

                // Foreign keys share one progress step.
                TaskProgressTaskStartHandler("Retrieving all Foreign Key Constraints in schemas.");
                // Skipped without fields for the same reason as unique constraints.
                if ((fetchFlags & SchemaFetchFlags.Tables) == SchemaFetchFlags.Tables)
                {
                    // The relations between the tables follow from the foreign keys in the
                    // relational model.
                    DetermineForeignKeyConstraints(connectionOracle, catalogToRetrieve);
                }
                // Closes the foreign key step, whether or not it ran.
                TaskProgressTaskCompletedHandler();

                // The comments step always counts toward progress, even when comments are not
                // fetched.
                TaskProgressTaskStartHandler("Retrieving all table and column comments in schema.");
                // Needs the tables, views and their fields to already exist. Comments are written
                // into CustomProperties["Description"].
                if ((fetchFlags & SchemaFetchFlags.Comments) == SchemaFetchFlags.Comments)
                {
                    // Uses the already open connection.
                    RetrieveTableViewColumnComments(connectionOracle, catalogToRetrieve);
                }
                // Closes the last of the three extra progress steps.
                TaskProgressTaskCompletedHandler();

				// The constraint and comment steps throw instead of returning false.
				return true;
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
		private void DetermineUniqueConstraints(Oracle.DataAccess.Client.OracleConnection connectionOracle, DBCatalog catalogToRetrieve)
		{
			// Retrieve Unique constraints in the current schema of the user. No relations to other users table will be found (just the user doesn't 
			// have to have access to those tables)

            string oracleQueryForUniqueConstraints = "SELECT ALL_CONSTRAINTS.*, ALL_CONS_COLUMNS.COLUMN_NAME FROM" +
                            "\tALL_CONSTRAINTS, ALL_CONS_COLUMNS" +
                            " WHERE ALL_CONSTRAINTS.CONSTRAINT_NAME = ALL_CONS_COLUMNS.CONSTRAINT_NAME" +
                            " AND ALL_CONSTRAINTS.OWNER = ALL_CONS_COLUMNS.OWNER" +
                            " AND ALL_CONSTRAINTS.CONSTRAINT_TYPE='U'" +
                            " AND ALL_CONSTRAINTS.OWNER=:schemaOwner";

            // This command, its parameter and the adapter are built once and reused for every
            // schema, with only the parameter value changing.
            Oracle.DataAccess.Client.OracleCommand commandOracle = new Oracle.DataAccess.Client.OracleCommand(oracleQueryForUniqueConstraints);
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

			// Only tables that exist by name in the schema's own Tables are covered.
			foreach(DBSchema schemaToRetrieve in catalogToRetrieve.Schemas)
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
					DBTable tableToConsider = schemaToRetrieve.FindTableByName(contypes.Rows[i]["TABLE_NAME"].ToString());
					// Constraints on tables that were not retrieved are ignored.
					if(tableToConsider!=null)
					{
						// The constraint name is the key. Two rows with the same name on the same
						// table merge into one constraint.
						string uqName = contypes.Rows[i]["CONSTRAINT_NAME"].ToString();
						// The field lookup result is added as is, with no null check.
						DBTableField fieldContainedIn = (DBTableField)tableToConsider.FindFieldByName(contypes.Rows[i]["COLUMN_NAME"].ToString());
						// A repeat of the name means another column of the same constraint.
						if(tableToConsider.UniqueConstraints.Any(uc => uc.ConstraintName == uqName))
						{
							// add just the field to the list
							tableToConsider.UniqueConstraints.First(uc => uc.ConstraintName == uqName).Fields.Add(fieldContainedIn);
						}
						else
						{
							// add the name to the list
							DBUniqueConstraint uqToBeAdded = new DBUniqueConstraint(uqName);
							// The first column of this constraint creates the object, and further
							// rows only add fields.
							uqToBeAdded.Fields.Add(fieldContainedIn);
							// Added to the table it applies to, which consumers reach from the
							// constraint. Its name is unique per owner in Oracle.
							tableToConsider.UniqueConstraints.Add(uqToBeAdded);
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
        private void RetrieveTableViewColumnComments(Oracle.DataAccess.Client.OracleConnection openOracleConnection, DBCatalog catalogToRetrieve)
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
            foreach (DBSchema schemaToRetrieve in catalogToRetrieve.Schemas)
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
                DBTable tableObject = null;
                // Declared outside the row loop, like the table object above.
                DBView viewObject = null;
                // Any TABLE_TYPE other than TABLE or VIEW matches no case and writes to the
                // previous row's properties, or throws if there was none.
                Dictionary<string, string> customProperties = null;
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
                            tableObject = schemaToRetrieve.FindTableByName(tableComments.Rows[i]["TABLE_NAME"].ToString().Trim());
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
                        // Views are looked up in Views.
                        case "VIEW":
                            // get view object
                            viewObject = schemaToRetrieve.FindViewByName(tableComments.Rows[i]["TABLE_NAME"].ToString().Trim());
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
            foreach (DBSchema schemaToRetrieve in catalogToRetrieve.Schemas)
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
                DBTable tableObject = null;
                // Reassigned on every VIEW row.
                DBView viewObject = null;
                // Held over from the previous row for unmatched TABLE_TYPE values, as in the table
                // comments loop.
                Dictionary<string, string> customProperties = null;
                // The field lookup result is used without a null check.
                DBElementBase fieldObject = null;

                // Get the comments of the columns in the schema:
                for (int i = 0; i < columnComments.Rows.Count; i++)
                {
                    // Trimmed before the exact match.
                    switch (columnComments.Rows[i]["TABLE_TYPE"].ToString().Trim())
                    {
                        // Column rows of tables.
                        case "TABLE":
                            // get table object
                            tableObject = schemaToRetrieve.FindTableByName(columnComments.Rows[i]["TABLE_NAME"].ToString().Trim());
                            // Tables that were not retrieved are skipped.
                            if(tableObject==null)
                            {
                                // continue moves on to the next row and skips the write below.
                                continue;
                            }
                            // Trimmed before the lookup by column name.
                            columnName = columnComments.Rows[i]["COLUMN_NAME"].ToString().Trim();
                            // The result is not checked for null.
                            fieldObject = (DBElementBase)tableObject.FindFieldByName(columnName);
                            // This dereferences the field returned by the lookup.
                            customProperties = fieldObject.CustomProperties;
                            // Falls through to the shared write below the switch.
                            break;
                        // Column rows of views.
                        case "VIEW":
                            // get view object
                            viewObject = schemaToRetrieve.FindViewByName(columnComments.Rows[i]["TABLE_NAME"].ToString().Trim());
                            // Views that were not retrieved are skipped.
                            if(viewObject==null)
                            {
                                // continue moves on to the next row and skips the write below.
                                continue;
                            }
                            // Trimmed before the lookup by column name.
                            columnName = columnComments.Rows[i]["COLUMN_NAME"].ToString().Trim();
                            // Looked up on the view object.
                            fieldObject = (DBElementBase)viewObject.FindFieldByName(columnName);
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
		private void DetermineForeignKeyConstraints(Oracle.DataAccess.Client.OracleConnection connectionOracle, DBCatalog catalogToRetrieve)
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
			foreach(DBSchema schemaToRetrieve in catalogToRetrieve.Schemas)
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
				DBForeignKeyConstraint relationToFill = new DBForeignKeyConstraint(string.Empty);
                // Kept between rows, because PK rows reuse fkTable from the FK rows of the same
                // constraint.
                DBSchema fkSchema=null;
                DBSchema pkSchema=null;
                DBTable fkTable=null;
                // Set by the PK rows of each constraint.
                DBTable pkTable=null;
                // Cleared when a table lookup fails or an exception occurs. The remaining rows of
                // that constraint are then skipped until the key changes.
                bool thisFKIsOk = true;
				// Sequential and stateful. The correctness depends on the ORDER BY, so FK rows
				// must come before PK rows.
				for(int i=0;i<contypes.Rows.Count;i++)
				{
					// fill tables with fkName and column. If the fk exists already, store it
                    string fkName = contypes.Rows[i]["FK_NAME"].ToString();
                    string fkTableSchema = contypes.Rows[i]["FK_TABLE_SCHEMA"].ToString();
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
                            // bad fk
                            continue;
                        }

                        // An FK row needs the FK table, and a PK row needs the PK table. Both must
                        // be in the retrieved catalog, or the whole constraint is dropped.
                        if (isForeignKeyField)
                        {
                            // get FK table first.
                            if (catalogToRetrieve.FindSchemaByName(fkTableSchema) == null)
                            {
                                // The FK owner is not in the catalog.
                                thisFKIsOk = false;
                                continue;
                            }
                            fkSchema = catalogToRetrieve.FindSchemaByName(fkTableSchema);
                            // Only tables already in Tables count.
                            if (fkSchema.FindTableByName(fkTableName) == null)
                            {
                                // The FK table was not retrieved.
                                thisFKIsOk = false;
                                continue;
                            }
                            // Reused by the PK rows of the same constraint.
                            fkTable = fkSchema.FindTableByName(fkTableName);
                        }
                        else
                        {
                            // get PK table first
                            if (catalogToRetrieve.FindSchemaByName(pkTableSchema) == null)
                            {
                                // A reference into an owner that was not retrieved drops the whole
                                // relation, also the part added with its FK rows.
                                thisFKIsOk = false;
                                fkTable.ForeignKeyConstraints.Remove(relationToFill);
                                continue;
                            }
                            // Looked up by the owner reported for the PK side.
                            pkSchema = catalogToRetrieve.FindSchemaByName(pkTableSchema);

                            // The PK table must be among the retrieved tables.
                            if (pkSchema.FindTableByName(pkTableName) == null)
                            {
                                // The PK table was not retrieved.
                                thisFKIsOk = false;
                                fkTable.ForeignKeyConstraints.Remove(relationToFill);
                                continue;
                            }
                            // Used only by the PK branch below.
                            pkTable = pkSchema.FindTableByName(pkTableName);
                        }
					
                        // A new constraint is created only on its first row, which is an FK row
                        // because of the sort order.
                        if (lastRelationToLookFor != relationToLookFor)
                        {
                            // new tablename encountered, make a new relation, add it to the table
                            relationToFill = new DBForeignKeyConstraint(fkName);
                            // Added right away, to the table it applies to. If a later row throws,
                            // the catch block takes it out again.
                            fkTable.ForeignKeyConstraints.Add(relationToFill);
                        }
						
						// fill relation
						if(isForeignKeyField)
						{
							// add this field as a FK field, use FindFieldByName to retrieve the right one for this table
							DBTableField fieldToAddToRelation = (DBTableField)fkTable.FindFieldByName(fkField);
							// FK fields are added in POSITION order.
							relationToFill.ForeignKeyFields.Add(fieldToAddToRelation);
						}
						else
						{
							// add this field as a PK field, use FindFieldByName to retrieve the right one for this table
							DBTableField fieldToAddToRelation = (DBTableField)pkTable.FindFieldByName(pkField);
							// the PK table is the table the relation refers to
							if(relationToFill.PKSide != pkTable)
							{
								relationToFill.SetNewPkSide(pkTable);
							}
                            // fields must be added to the PK list
							relationToFill.PrimaryKeyFields.Add(fieldToAddToRelation);
						}
						// set defaults for rule actions, is not retrieve by oracle meta data.
						relationToFill.UpdateRuleAction = ForeignKeyRuleAction.NoAction;
						// Oracle has no update rule, and the delete rule is not read, so both
						// actions are NoAction.
						relationToFill.DeleteRuleAction = ForeignKeyRuleAction.NoAction;
					}
                    catch(Exception ex)
                    {
                        schemaToRetrieve.ErrorLog.Add(new DBErrorLogEntry("OracleCatalogRetriever.DetermineForeignKeyConstraints()", 
                                    "Normal FK retrieval: FK constraint '" + fkName + "' caused an exception and is skipped.", false));
                        // Rejects the remaining rows of this constraint.
                        thisFKIsOk = false;
                        // remove the FK from the table object, which could have been added already
                        if (fkTable.ForeignKeyConstraints.Contains(relationToFill))
                        {
                            // Takes out the partly filled constraint so no FK without PK fields is
                            // left behind.
                            fkTable.ForeignKeyConstraints.Remove(relationToFill);
                        }
                    }
				}
			}
		}


		/// <summary>
		/// Gets or sets the callback which reports the start of a retrieval step, with its description.
		/// </summary>
		public Action<string> TaskProgressTaskStartHandler { get; set; }

		/// <summary>
		/// Gets or sets the callback which reports that a retrieval step is completed.
		/// </summary>
		public Action TaskProgressTaskCompletedHandler { get; set; }
		
	}		// class OracleCatalogRetriever
}		// namespace
#endregion
